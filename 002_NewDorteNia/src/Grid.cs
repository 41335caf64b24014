// The grid control, its in-place edit and its row-order vector.
internal unsafe partial class Module1 {
	internal static int kvm(CGridCtrl* a, CCellID* cell) => throw new System.NotImplementedException();
	internal static int kvp(CGridCtrl* a, int minRow, int minCol, int maxRow, int maxCol, int forceRepaint, int selectCells) => throw new System.NotImplementedException();
	internal static void kvu(CGridCtrl* a, CCellID* cell) => throw new System.NotImplementedException();
	internal static void kwe(CGridCtrl* a) => throw new System.NotImplementedException();
	internal static void kwi(CGridCtrl* a) => throw new System.NotImplementedException();
	internal static int kwq(CGridCtrl* a, int nRows) => throw new System.NotImplementedException();
	internal static int kxc(CGridCtrl* a, int nRow) => throw new System.NotImplementedException();
	internal static int kxp(CGridCtrl* a, int nRow, int nCol, uint state) => throw new System.NotImplementedException();
	internal static uint kxq(CGridCtrl* a, int nRow, int nCol) => throw new System.NotImplementedException();
	internal static void kxs(CGridCtrl* a, int nRow, int nCol, uint colour) => throw new System.NotImplementedException();
	internal static int kxx(CGridCtrl* a, int nRow) => throw new System.NotImplementedException();
	internal static int kxy(CGridCtrl* a, int nCol) => throw new System.NotImplementedException();
	internal static int kyd(CGridCtrl* a, int nCol, uint autoSizeStyle, int resetScroll) => throw new System.NotImplementedException();
	internal static int kye(CGridCtrl* a, int nRow, int resetScroll) => throw new System.NotImplementedException();
	internal static int kyr(CGridCtrl* a, int nRow, int nCol) => throw new System.NotImplementedException();
	internal static int kyt(CGridCtrl* a, int nRow, int nCol) => throw new System.NotImplementedException();
	internal static void kzv(std.fx* a, uint newSize) => throw new System.NotImplementedException();
	internal static void lab(std.fx* a, uint count) => throw new System.NotImplementedException();
	internal static void lcd(CInPlaceEdit* a) => throw new System.NotImplementedException();
}
