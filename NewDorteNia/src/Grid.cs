// The grid control, its in-place edit and its row-order vector.
// CGridCtrl beyond the offsets the first commit fixes: column widths CUIntArray +304, the rows
// CObArray +324 (each row a CObArray of cell pointers), scroll ranges +344 (rows) and +348
// (columns), sort ascending +1024. A cell (16 bytes): state +4, text CString +8, background +12.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

internal unsafe partial class Module1 {
	const int GridRowHeight = 20, GridColumnWidth = 64;

	/// <summary>
	/// The constructor: no rows or columns, both grid lines, editable, drawing allowed, no sort
	/// column (ascending next), no current cell, 3 lines a wheel notch.
	/// </summary>
	internal static CGridCtrl* GridConstruct(CGridCtrl* a) {
		*(int*)a = Vtable(RuntimeClass("CGridCtrl", WndClass()), null, null);
		*(int*)((nint)a + 168) = 3;
		*(int*)((nint)a + 172) = 1;
		*(int*)((nint)a + 196) = 1;
		*(int*)((nint)a + 700) = *(int*)((nint)a + 704) = -1;
		*(int*)((nint)a + 736) = 3;
		*(int*)((nint)a + 1020) = -1;
		*(int*)((nint)a + 1024) = 1;
		return a;
	}

	static bool GridValid(CGridCtrl* a, int nRow, int nCol) =>
		nRow >= 0 && nRow < *(int*)((nint)a + 268) && nCol >= 0 && nCol < *(int*)((nint)a + 276);

	/// <summary>GetCell: null outside the grid and in virtual mode, which keeps no cells.</summary>
	internal static CGridCellBase* GridCell(CGridCtrl* a, int nRow, int nCol) {
		if (*(int*)((nint)a + 156) != 0 || !GridValid(a, nRow, nCol)) return null;
		int row = ((int*)*(int*)((nint)a + 328))[nRow];
		return (CGridCellBase*)((int*)*(int*)(row + 4))[nCol];
	}

	// The fixed state of a cell: 0x10 fixed, 0x20 in a fixed row, 0x40 in a fixed column.
	static uint GridFixedBits(CGridCtrl* a, int nRow, int nCol) =>
		(nRow < *(int*)((nint)a + 272) ? 0x30u : 0) | (nCol < *(int*)((nint)a + 280) ? 0x50u : 0);

	static CGridCellBase* GridNewCell(CGridCtrl* a, int nRow, int nCol) {
		var c = (CGridCellBase*)@new(16);
		GridCellSetState(c, GridFixedBits(a, nRow, nCol));
		*(uint*)((nint)c + 12) = 0xFF000000;
		return c;
	}

	static int GridFreeCells(CGridCtrl* a, int nRow, int fromCol) {
		int row = ((int*)*(int*)((nint)a + 328))[nRow];
		for (int col = fromCol; col < *(int*)((nint)a + 276); col++) {
			int c = ((int*)*(int*)(row + 4))[col];
			CStringDestroy((ATL.CStringT*)(c + 8));
			delete((void*)c);
		}
		return row;
	}

	static void GridFreeRow(CGridCtrl* a, int nRow) {
		int row = GridFreeCells(a, nRow, 0);
		delete((void*)*(int*)(row + 4));
		delete((void*)row);
	}

	internal static int GridSetItemText(CGridCtrl* a, int nRow, int nCol, string text) {
		var c = GridCell(a, nRow, nCol);
		if (c == null) return 0;
		SetStr((void*)((nint)c + 8), text);
		GridSetModified(a, 1, nRow, nCol);
		return 1;
	}

	internal static string GridGetItemText(CGridCtrl* a, int nRow, int nCol) {
		var c = GridCell(a, nRow, nCol);
		return c == null ? "" : Str((void*)((nint)c + 8));
	}

	/// <summary>SetColumnCount: new columns get cells and the default width.</summary>
	internal static int GridSetColumnCount(CGridCtrl* a, int nCols) {
		int old = *(int*)((nint)a + 276);
		if (nCols < 0) return 0;
		if (nCols == old) return 1;
		if (nCols < *(int*)((nint)a + 280)) *(int*)((nint)a + 280) = nCols;
		if (*(int*)((nint)a + 704) >= nCols) *(int*)((nint)a + 700) = *(int*)((nint)a + 704) = -1;
		for (int row = 0; *(int*)((nint)a + 156) == 0 && row < *(int*)((nint)a + 268); row++) {
			var r = (GridRow*)GridFreeCells(a, row, nCols);
			if (nCols < old) CUIntArraySetSize((CUIntArray*)r, nCols, -1);
			for (int col = old; col < nCols; col++) CellArrayInsertAt(r, col, GridNewCell(a, row, col), 1);
		}
		CUIntArraySetSize((CUIntArray*)((nint)a + 304), nCols, -1);
		for (int col = old; col < nCols; col++) ((int*)*(int*)((nint)a + 308))[col] = GridColumnWidth;
		*(int*)((nint)a + 276) = nCols;
		GridSetModified(a, 1, -1, -1);
		GridResetScrollBars(a);
		GridRefresh(a);
		return 1;
	}

	/// <summary>
	/// Sets the fixed rows and columns, growing the grid to hold them, and marks their cells.
	/// </summary>
	internal static int GridSetFixedCounts(CGridCtrl* a, int nFixedRows, int nFixedCols) {
		if (nFixedRows < 0 || nFixedCols < 0) return 0;
		GridResetSelectedRange(a);
		if (nFixedRows > *(int*)((nint)a + 268)) GridSetRowCount(a, nFixedRows);
		if (nFixedCols > *(int*)((nint)a + 276)) GridSetColumnCount(a, nFixedCols);
		*(int*)((nint)a + 272) = nFixedRows;
		*(int*)((nint)a + 280) = nFixedCols;
		for (int row = 0; row < *(int*)((nint)a + 268); row++)
			for (int col = 0; col < *(int*)((nint)a + 276); col++)
				GridSetItemState(a, row, col, (GridGetItemState(a, row, col) & ~0x70u) | GridFixedBits(a, row, col));
		GridRefresh(a);
		return 1;
	}

	internal static int GridIsValidCell(CGridCtrl* a, CCellID* cell) => GridValid(a, *(int*)cell, *(int*)((nint)cell + 4)) ? 1 : 0;

	/// <summary>
	/// SetSelectedRange: fixed cells are never selected, so a bound inside them moves to the first
	/// other row or column. Selecting first unselects every cell outside the range; unselecting
	/// touches the range only. A range with a -1, reversed or past the grid selects nothing.
	/// </summary>
	internal static void GridSetSelectedRange(CGridCtrl* a, int minRow, int minCol, int maxRow, int maxCol, int forceRepaint, int selectCells) {
		int fixedRows = *(int*)((nint)a + 272), fixedCols = *(int*)((nint)a + 280);
		if (minRow >= 0 && minRow < fixedRows) minRow = fixedRows;
		if (maxRow >= 0 && maxRow < fixedRows) maxRow = fixedRows;
		if (minCol >= 0 && minCol < fixedCols) minCol = fixedCols;
		if (maxCol >= 0 && maxCol < fixedCols) maxCol = fixedCols;
		bool range = minRow >= 0 && minCol >= 0 && minRow <= maxRow && minCol <= maxCol && GridValid(a, maxRow, maxCol);
		for (int row = 0; row < *(int*)((nint)a + 268); row++)
			for (int col = 0; col < *(int*)((nint)a + 276); col++) {
				uint state = GridGetItemState(a, row, col);
				bool selected = range && row >= minRow && row <= maxRow && col >= minCol && col <= maxCol
					? selectCells != 0 : selectCells == 0 && (state & 2) != 0;
				// Drawing now (forceRepaint) or later is the same to the stand-in: the cell is
				// invalidated.
				if (selected != ((state & 2) != 0) && GridSetItemState(a, row, col, selected ? state | 2 : state & ~2u) != 0) GridRedrawCell(a, row, col);
			}
	}

	/// <summary>
	/// The header click's sort: the rows below the fixed ones by the column's text, ascending unless
	/// that column is sorted ascending already. Numbers compare as numbers and come before other text,
	/// which compares without regard to case. Cells, heights and row-order entries move together.
	/// </summary>
	internal static void GridSortByColumn(CGridCtrl* a, CCellID* cell) {
		int col = *(int*)((nint)cell + 4), fixedRows = *(int*)((nint)a + 272), n = *(int*)((nint)a + 268) - fixedRows;
		int ascending = col == *(int*)((nint)a + 1020) && *(int*)((nint)a + 1024) != 0 ? 0 : 1;
		GridResetSelectedRange(a);
		var keys = new string[n];
		for (int i = 0; i < n; i++) keys[i] = GridGetItemText(a, fixedRows + i, col);
		var rows = Enumerable.Range(0, n);
		var compare = Comparer<string>.Create(GridCompareCells);
		int[] order = (ascending != 0 ? rows.OrderBy(i => keys[i], compare) : rows.OrderByDescending(i => keys[i], compare)).ToArray();
		if (*(int*)((nint)a + 156) == 0) GridPermute((int*)*(int*)((nint)a + 328) + fixedRows, order);
		GridPermute((int*)*(int*)((nint)a + 288) + fixedRows, order);
		GridPermute((int*)*(int*)((nint)a + 1064) + fixedRows, order);
		*(int*)((nint)a + 1024) = ascending;
		GridSetSortColumn(a, col);
		GridRefresh(a);
	}

	static int GridCompareCells(string x, string y) {
		bool xNumber = double.TryParse(x, NumberStyles.Float, CultureInfo.InvariantCulture, out double dx);
		bool yNumber = double.TryParse(y, NumberStyles.Float, CultureInfo.InvariantCulture, out double dy);
		if (xNumber && yNumber) return dx.CompareTo(dy);
		return xNumber != yNumber ? (xNumber ? -1 : 1) : string.Compare(x, y, StringComparison.OrdinalIgnoreCase);
	}

	static void GridPermute(int* p, int[] order) {
		var old = new int[order.Length];
		for (int i = 0; i < old.Length; i++) old[i] = p[i];
		for (int i = 0; i < old.Length; i++) p[i] = old[order[i]];
	}

	/// <summary>ResetSelectedRange: no cell selected, no current (focus) cell.</summary>
	internal static void GridResetSelectedRange(CGridCtrl* a) {
		GridSetSelectedRange(a, -1, -1, -1, -1, 0, 1);
		int row = *(int*)((nint)a + 700), col = *(int*)((nint)a + 704);
		GridSetItemState(a, row, col, GridGetItemState(a, row, col) & ~1u);
		*(int*)((nint)a + 700) = *(int*)((nint)a + 704) = -1;
	}

	/// <summary>
	/// ResetScrollBars: a scroll bar shows (its style bit) while the rows or columns outrun the
	/// client area; its range is the extent of the part that scrolls, less one.
	/// </summary>
	internal static void GridResetScrollBars(CGridCtrl* a) {
		if (*(int*)((nint)a + 196) == 0 || GetClientRect(*(int*)((nint)a + 32), out CSize client) == 0 || client.cx == 0 || client.cy == 0) return;
		int height = 0, width = 0;
		for (int row = 0; row < *(int*)((nint)a + 268); row++) height += GridGetRowHeight(a, row);
		for (int col = 0; col < *(int*)((nint)a + 276); col++) width += GridGetColumnWidth(a, col);
		*(int*)((nint)a + 344) = height > client.cy ? height - GridGetFixedRowHeight(a) - 1 : 0;
		*(int*)((nint)a + 348) = width > client.cx ? width - GridGetFixedColumnWidth(a) - 1 : 0;
		CWndModifyStyle((CWnd*)a, 0x300000, (height > client.cy ? 0x200000u : 0) | (width > client.cx ? 0x100000u : 0), 0);
	}

	/// <summary>
	/// SetRowCount: fewer rows lose their cells; new rows get cells, the default height and their
	/// own index in the row order. The fixed rows shrink with the grid.
	/// </summary>
	internal static int GridSetRowCount(CGridCtrl* a, int nRows) {
		int old = *(int*)((nint)a + 268);
		bool cells = *(int*)((nint)a + 156) == 0;
		if (nRows < 0) return 0;
		if (nRows == old) return 1;
		if (nRows < *(int*)((nint)a + 272)) *(int*)((nint)a + 272) = nRows;
		if (*(int*)((nint)a + 700) >= nRows) *(int*)((nint)a + 700) = *(int*)((nint)a + 704) = -1;
		for (int row = nRows; cells && row < old; row++) GridFreeRow(a, row);
		if (cells && nRows < old) CUIntArraySetSize((CUIntArray*)((nint)a + 324), nRows, -1);
		CUIntArraySetSize((CUIntArray*)((nint)a + 284), nRows, -1);
		IntVectorResize((std.vector*)((nint)a + 1064), (uint)nRows);
		for (int row = old; row < nRows; row++) {
			((int*)*(int*)((nint)a + 288))[row] = GridRowHeight;
			((int*)*(int*)((nint)a + 1064))[row] = row;
			if (!cells) continue;
			var r = (GridRow*)@new(20);
			for (int col = 0; col < *(int*)((nint)a + 276); col++) CellArrayInsertAt(r, col, GridNewCell(a, row, col), 1);
			RowArrayInsertAt((GridRowArray*)((nint)a + 324), row, r, 1);
		}
		*(int*)((nint)a + 268) = nRows;
		GridSetModified(a, 1, -1, -1);
		GridResetScrollBars(a);
		GridRefresh(a);
		return 1;
	}

	/// <summary>
	/// DeleteRow: 0 for a row outside the grid. The row leaves the cells, heights and row order; a
	/// fixed row lowers the fixed count.
	/// </summary>
	internal static int GridDeleteRow(CGridCtrl* a, int nRow) {
		int n = *(int*)((nint)a + 268);
		if (nRow < 0 || nRow >= n) return 0;
		GridResetSelectedRange(a);
		if (*(int*)((nint)a + 156) == 0) {
			GridFreeRow(a, nRow);
			ArrayRemoveAt((void*)((nint)a + 324), nRow, 1, 4, null);
		}
		ArrayRemoveAt((void*)((nint)a + 284), nRow, 1, 4, null);
		int* order = (int*)*(int*)((nint)a + 1064);
		*(int*)((nint)a + 1068) = (int)CopyInts(order + nRow + 1, order + n, order + nRow);
		*(int*)((nint)a + 268) = n - 1;
		if (nRow < *(int*)((nint)a + 272)) *(int*)((nint)a + 272) -= 1;
		GridResetScrollBars(a);
		GridSetModified(a, 1, -1, -1);
		return 1;
	}

	internal static int GridSetItemState(CGridCtrl* a, int nRow, int nCol, uint state) {
		var c = GridCell(a, nRow, nCol);
		if (c == null) return 0;
		GridCellSetState(c, state);
		return 1;
	}

	internal static uint GridGetItemState(CGridCtrl* a, int nRow, int nCol) {
		var c = GridCell(a, nRow, nCol);
		return c == null ? 0 : GridCellGetState(c);
	}

	internal static void GridSetItemBkColour(CGridCtrl* a, int nRow, int nCol, uint colour) {
		var c = GridCell(a, nRow, nCol);
		if (c != null) *(uint*)((nint)c + 12) = colour;
	}

	internal static int GridGetRowHeight(CGridCtrl* a, int nRow) =>
		nRow < 0 || nRow >= *(int*)((nint)a + 268) ? -1 : ((int*)*(int*)((nint)a + 288))[nRow];

	internal static int GridGetColumnWidth(CGridCtrl* a, int nCol) =>
		nCol < 0 || nCol >= *(int*)((nint)a + 276) ? -1 : ((int*)*(int*)((nint)a + 308))[nCol];

	// A cell's extent: its text with a margin of 4 pixels across and 2 down on each side.
	static CSize GridCellExtent(CGridCellBase* c, int dc) {
		var size = GetTextExtent(dc, (ATL.CSimpleStringT*)((nint)c + 8));
		size.cx += 8;
		size.cy += 4;
		return size;
	}

	/// <summary>
	/// AutoSizeColumn: the widest cell of the rows the style picks (1 the fixed rows, 2 the others,
	/// 0 both) gives the width. A hidden (zero-width) column stays hidden.
	/// </summary>
	internal static int GridAutoSizeColumn(CGridCtrl* a, int nCol, uint autoSizeStyle, int resetScroll) {
		if (GridGetColumnWidth(a, nCol) <= 0) return 0;
		if (autoSizeStyle == 0) autoSizeStyle = 3;
		int h = *(int*)((nint)a + 32), dc = GetDC(h), width = 0, fixedRows = *(int*)((nint)a + 272);
		int last = (autoSizeStyle & 2) != 0 ? *(int*)((nint)a + 268) - 1 : fixedRows - 1;
		for (int row = (autoSizeStyle & 1) != 0 ? 0 : fixedRows; row <= last; row++) {
			var c = GridCell(a, row, nCol);
			if (c != null) width = Math.Max(width, GridCellExtent(c, dc).cx);
		}
		ReleaseDC(h, dc);
		((int*)*(int*)((nint)a + 308))[nCol] = width;
		if (resetScroll != 0) GridResetScrollBars(a);
		return 1;
	}

	/// <summary>AutoSizeRow: the tallest cell gives the height. A hidden row stays hidden.</summary>
	internal static int GridAutoSizeRow(CGridCtrl* a, int nRow, int resetScroll) {
		if (GridGetRowHeight(a, nRow) <= 0) return 0;
		int h = *(int*)((nint)a + 32), dc = GetDC(h), height = 0;
		for (int col = 0; col < *(int*)((nint)a + 276); col++) {
			var c = GridCell(a, nRow, col);
			if (c != null) height = Math.Max(height, GridCellExtent(c, dc).cy);
		}
		ReleaseDC(h, dc);
		((int*)*(int*)((nint)a + 288))[nRow] = height;
		if (resetScroll != 0) GridResetScrollBars(a);
		return 1;
	}

	/// <summary>IsCellSelected: the cell's state bit 2.</summary>
	internal static int GridIsCellSelected(CGridCtrl* a, int nRow, int nCol) => (GridGetItemState(a, nRow, nCol) & 2) != 0 ? 1 : 0;

	/// <summary>RedrawCell: 0 when drawing is off or the cell is outside the grid.</summary>
	internal static int GridRedrawCell(CGridCtrl* a, int nRow, int nCol) =>
		*(int*)((nint)a + 196) == 0 || !GridValid(a, nRow, nCol) ? 0 : InvalidateRect(*(int*)((nint)a + 32), 0, 1);

	/// <summary>resize: new elements are 0.</summary>
	internal static void IntVectorResize(std.vector* a, uint newSize) {
		uint size = IntVectorSize(a);
		if (newSize > (uint)(*(int*)((nint)a + 8) - *(int*)a) >> 2) IntVectorMakeRoom(a, newSize - size);
		for (uint i = size; i < newSize; i++) ((int*)*(int*)a)[i] = 0;
		*(int*)((nint)a + 4) = *(int*)a + 4 * (int)newSize;
	}

	/// <summary>
	/// Makes room for count more elements: a new buffer of half as much again, or of just enough
	/// when that is short, takes the elements over.
	/// </summary>
	internal static void IntVectorMakeRoom(std.vector* a, uint count) {
		uint size = IntVectorSize(a), capacity = (uint)(*(int*)((nint)a + 8) - *(int*)a) >> 2;
		if (capacity - size >= count) return;
		uint n = Math.Max(capacity + capacity / 2, size + count);
		int* p = (int*)@new(4 * n);
		CopyInts((int*)*(int*)a, (int*)*(int*)((nint)a + 4), p);
		delete((void*)*(int*)a);
		*(int*)a = (int)p;
		*(int*)((nint)a + 4) = (int)(p + size);
		*(int*)((nint)a + 8) = (int)(p + n);
	}

	/// <summary>
	/// EndEdit: tells the owner (WM_NOTIFY, GVN_ENDLABELEDIT -176) the cell (+116 row, +120 column),
	/// the text and the last key (+128), then closes the edit.
	/// </summary>
	internal static void InPlaceEditEndEdit(CInPlaceEdit* a) {
		int h = *(int*)((nint)a + 32);
		var info = @new(148);
		*(int*)info = h;
		*(int*)((nint)info + 4) = GetDlgCtrlID(h);
		*(int*)((nint)info + 8) = -176;
		*(int*)((nint)info + 12) = *(int*)((nint)a + 116);
		*(int*)((nint)info + 16) = *(int*)((nint)a + 120);
		*(int*)((nint)info + 44) = *(int*)((nint)a + 128);
		CWndGetWindowText((CWnd*)a, (ATL.CStringT*)((nint)info + 144));
		SendMessageW(GetParent(h), 78, (uint)GetDlgCtrlID(h), (int)info);
		if (IsWindow(h) != 0) SendMessageW(h, 16, 0, 0);
		CStringDestroy((ATL.CStringT*)((nint)info + 144));
		delete(info);
	}
}
