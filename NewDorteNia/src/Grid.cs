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
	internal static CGridCtrl* GridConstruct(CGridCtrl* grid) {
		*(int*)grid = Vtable(RuntimeClass("CGridCtrl", WndClass()), null, null);
		*(int*)((nint)grid + 168) = 3;
		*(int*)((nint)grid + 172) = 1;
		*(int*)((nint)grid + 196) = 1;
		*(int*)((nint)grid + 700) = *(int*)((nint)grid + 704) = -1;
		*(int*)((nint)grid + 736) = 3;
		*(int*)((nint)grid + 1020) = -1;
		*(int*)((nint)grid + 1024) = 1;
		return grid;
	}

	static bool GridValid(CGridCtrl* grid, int nRow, int nCol) =>
		nRow >= 0 && nRow < *(int*)((nint)grid + 268) && nCol >= 0 && nCol < *(int*)((nint)grid + 276);

	/// <summary>GetCell: null outside the grid and in virtual mode, which keeps no cells.</summary>
	internal static CGridCellBase* GridCell(CGridCtrl* grid, int nRow, int nCol) {
		if (*(int*)((nint)grid + 156) != 0 || !GridValid(grid, nRow, nCol)) return null;
		int row = ((int*)*(int*)((nint)grid + 328))[nRow];
		return (CGridCellBase*)((int*)*(int*)(row + 4))[nCol];
	}

	// The fixed state of a cell: 0x10 fixed, 0x20 in a fixed row, 0x40 in a fixed column.
	static uint GridFixedBits(CGridCtrl* grid, int nRow, int nCol) =>
		(nRow < *(int*)((nint)grid + 272) ? 0x30u : 0) | (nCol < *(int*)((nint)grid + 280) ? 0x50u : 0);

	static CGridCellBase* GridNewCell(CGridCtrl* grid, int nRow, int nCol) {
		var cell = (CGridCellBase*)@new(16);
		GridCellSetState(cell, GridFixedBits(grid, nRow, nCol));
		*(uint*)((nint)cell + 12) = 0xFF000000;
		return cell;
	}

	static int GridFreeCells(CGridCtrl* grid, int nRow, int fromCol) {
		int row = ((int*)*(int*)((nint)grid + 328))[nRow];
		for (int col = fromCol; col < *(int*)((nint)grid + 276); col++) {
			int cell = ((int*)*(int*)(row + 4))[col];
			CStringDestroy((ATL.CStringT*)(cell + 8));
			delete((void*)cell);
		}
		return row;
	}

	static void GridFreeRow(CGridCtrl* grid, int nRow) {
		int row = GridFreeCells(grid, nRow, 0);
		delete((void*)*(int*)(row + 4));
		delete((void*)row);
	}

	internal static int GridSetItemText(CGridCtrl* grid, int nRow, int nCol, string text) {
		var cell = GridCell(grid, nRow, nCol);
		if (cell == null) return 0;
		SetStr((void*)((nint)cell + 8), text);
		GridSetModified(grid, 1, nRow, nCol);
		return 1;
	}

	internal static string GridGetItemText(CGridCtrl* grid, int nRow, int nCol) {
		var cell = GridCell(grid, nRow, nCol);
		return cell == null ? "" : Str((void*)((nint)cell + 8));
	}

	/// <summary>SetColumnCount: new columns get cells and the default width.</summary>
	internal static int GridSetColumnCount(CGridCtrl* grid, int nCols) {
		int old = *(int*)((nint)grid + 276);
		if (nCols < 0) return 0;
		if (nCols == old) return 1;
		if (nCols < *(int*)((nint)grid + 280)) *(int*)((nint)grid + 280) = nCols;
		if (*(int*)((nint)grid + 704) >= nCols) *(int*)((nint)grid + 700) = *(int*)((nint)grid + 704) = -1;
		for (int row = 0; *(int*)((nint)grid + 156) == 0 && row < *(int*)((nint)grid + 268); row++) {
			var r = (GridRow*)GridFreeCells(grid, row, nCols);
			if (nCols < old) CUIntArraySetSize((CUIntArray*)r, nCols, -1);
			for (int col = old; col < nCols; col++) CellArrayInsertAt(r, col, GridNewCell(grid, row, col), 1);
		}
		CUIntArraySetSize((CUIntArray*)((nint)grid + 304), nCols, -1);
		for (int col = old; col < nCols; col++) ((int*)*(int*)((nint)grid + 308))[col] = GridColumnWidth;
		*(int*)((nint)grid + 276) = nCols;
		GridSetModified(grid, 1, -1, -1);
		GridResetScrollBars(grid);
		GridRefresh(grid);
		return 1;
	}

	/// <summary>
	/// Sets the fixed rows and columns, growing the grid to hold them, and marks their cells.
	/// </summary>
	internal static int GridSetFixedCounts(CGridCtrl* grid, int nFixedRows, int nFixedCols) {
		if (nFixedRows < 0 || nFixedCols < 0) return 0;
		GridResetSelectedRange(grid);
		if (nFixedRows > *(int*)((nint)grid + 268)) GridSetRowCount(grid, nFixedRows);
		if (nFixedCols > *(int*)((nint)grid + 276)) GridSetColumnCount(grid, nFixedCols);
		*(int*)((nint)grid + 272) = nFixedRows;
		*(int*)((nint)grid + 280) = nFixedCols;
		for (int row = 0; row < *(int*)((nint)grid + 268); row++)
			for (int col = 0; col < *(int*)((nint)grid + 276); col++)
				GridSetItemState(grid, row, col, (GridGetItemState(grid, row, col) & ~0x70u) | GridFixedBits(grid, row, col));
		GridRefresh(grid);
		return 1;
	}

	internal static int GridIsValidCell(CGridCtrl* grid, CCellID* cell) => GridValid(grid, *(int*)cell, *(int*)((nint)cell + 4)) ? 1 : 0;

	/// <summary>
	/// SetSelectedRange: fixed cells are never selected, so a bound inside them moves to the first
	/// other row or column. Selecting first unselects every cell outside the range; unselecting
	/// touches the range only. A range with a -1, reversed or past the grid selects nothing.
	/// </summary>
	internal static void GridSetSelectedRange(CGridCtrl* grid, int minRow, int minCol, int maxRow, int maxCol, int forceRepaint, int selectCells) {
		int fixedRows = *(int*)((nint)grid + 272), fixedCols = *(int*)((nint)grid + 280);
		if (minRow >= 0 && minRow < fixedRows) minRow = fixedRows;
		if (maxRow >= 0 && maxRow < fixedRows) maxRow = fixedRows;
		if (minCol >= 0 && minCol < fixedCols) minCol = fixedCols;
		if (maxCol >= 0 && maxCol < fixedCols) maxCol = fixedCols;
		bool range = minRow >= 0 && minCol >= 0 && minRow <= maxRow && minCol <= maxCol && GridValid(grid, maxRow, maxCol);
		for (int row = 0; row < *(int*)((nint)grid + 268); row++)
			for (int col = 0; col < *(int*)((nint)grid + 276); col++) {
				uint state = GridGetItemState(grid, row, col);
				bool selected = range && row >= minRow && row <= maxRow && col >= minCol && col <= maxCol
					? selectCells != 0 : selectCells == 0 && (state & 2) != 0;
				// Drawing now (forceRepaint) or later is the same to the stand-in: the cell is
				// invalidated.
				if (selected != ((state & 2) != 0) && GridSetItemState(grid, row, col, selected ? state | 2 : state & ~2u) != 0) GridRedrawCell(grid, row, col);
			}
	}

	/// <summary>
	/// The header click's sort: the rows below the fixed ones by the column's text, ascending unless
	/// that column is sorted ascending already. Numbers compare as numbers and come before other text,
	/// which compares without regard to case. Cells, heights and row-order entries move together.
	/// </summary>
	internal static void GridSortByColumn(CGridCtrl* grid, CCellID* cell) {
		int col = *(int*)((nint)cell + 4), fixedRows = *(int*)((nint)grid + 272), n = *(int*)((nint)grid + 268) - fixedRows;
		int ascending = col == *(int*)((nint)grid + 1020) && *(int*)((nint)grid + 1024) != 0 ? 0 : 1;
		GridResetSelectedRange(grid);
		var keys = new string[n];
		for (int i = 0; i < n; i++) keys[i] = GridGetItemText(grid, fixedRows + i, col);
		var rows = Enumerable.Range(0, n);
		var compare = Comparer<string>.Create(GridCompareCells);
		int[] order = (ascending != 0 ? rows.OrderBy(i => keys[i], compare) : rows.OrderByDescending(i => keys[i], compare)).ToArray();
		if (*(int*)((nint)grid + 156) == 0) GridPermute((int*)*(int*)((nint)grid + 328) + fixedRows, order);
		GridPermute((int*)*(int*)((nint)grid + 288) + fixedRows, order);
		GridPermute((int*)*(int*)((nint)grid + 1064) + fixedRows, order);
		*(int*)((nint)grid + 1024) = ascending;
		GridSetSortColumn(grid, col);
		GridRefresh(grid);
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
	internal static void GridResetSelectedRange(CGridCtrl* grid) {
		GridSetSelectedRange(grid, -1, -1, -1, -1, 0, 1);
		int row = *(int*)((nint)grid + 700), col = *(int*)((nint)grid + 704);
		GridSetItemState(grid, row, col, GridGetItemState(grid, row, col) & ~1u);
		*(int*)((nint)grid + 700) = *(int*)((nint)grid + 704) = -1;
	}

	/// <summary>
	/// ResetScrollBars: a scroll bar shows (its style bit) while the rows or columns outrun the
	/// client area; its range is the extent of the part that scrolls, less one.
	/// </summary>
	internal static void GridResetScrollBars(CGridCtrl* grid) {
		if (*(int*)((nint)grid + 196) == 0 || GetClientRect(*(int*)((nint)grid + 32), out CSize client) == 0 || client.cx == 0 || client.cy == 0) return;
		int height = 0, width = 0;
		for (int row = 0; row < *(int*)((nint)grid + 268); row++) height += GridGetRowHeight(grid, row);
		for (int col = 0; col < *(int*)((nint)grid + 276); col++) width += GridGetColumnWidth(grid, col);
		*(int*)((nint)grid + 344) = height > client.cy ? height - GridGetFixedRowHeight(grid) - 1 : 0;
		*(int*)((nint)grid + 348) = width > client.cx ? width - GridGetFixedColumnWidth(grid) - 1 : 0;
		CWndModifyStyle((CWnd*)grid, 0x300000, (height > client.cy ? 0x200000u : 0) | (width > client.cx ? 0x100000u : 0), 0);
	}

	/// <summary>
	/// SetRowCount: fewer rows lose their cells; new rows get cells, the default height and their
	/// own index in the row order. The fixed rows shrink with the grid.
	/// </summary>
	internal static int GridSetRowCount(CGridCtrl* grid, int nRows) {
		int old = *(int*)((nint)grid + 268);
		bool cells = *(int*)((nint)grid + 156) == 0;
		if (nRows < 0) return 0;
		if (nRows == old) return 1;
		if (nRows < *(int*)((nint)grid + 272)) *(int*)((nint)grid + 272) = nRows;
		if (*(int*)((nint)grid + 700) >= nRows) *(int*)((nint)grid + 700) = *(int*)((nint)grid + 704) = -1;
		for (int row = nRows; cells && row < old; row++) GridFreeRow(grid, row);
		if (cells && nRows < old) CUIntArraySetSize((CUIntArray*)((nint)grid + 324), nRows, -1);
		CUIntArraySetSize((CUIntArray*)((nint)grid + 284), nRows, -1);
		IntVectorResize((std.vector*)((nint)grid + 1064), (uint)nRows);
		for (int row = old; row < nRows; row++) {
			((int*)*(int*)((nint)grid + 288))[row] = GridRowHeight;
			((int*)*(int*)((nint)grid + 1064))[row] = row;
			if (!cells) continue;
			var r = (GridRow*)@new(20);
			for (int col = 0; col < *(int*)((nint)grid + 276); col++) CellArrayInsertAt(r, col, GridNewCell(grid, row, col), 1);
			RowArrayInsertAt((GridRowArray*)((nint)grid + 324), row, r, 1);
		}
		*(int*)((nint)grid + 268) = nRows;
		GridSetModified(grid, 1, -1, -1);
		GridResetScrollBars(grid);
		GridRefresh(grid);
		return 1;
	}

	/// <summary>
	/// DeleteRow: 0 for a row outside the grid. The row leaves the cells, heights and row order; a
	/// fixed row lowers the fixed count.
	/// </summary>
	internal static int GridDeleteRow(CGridCtrl* grid, int nRow) {
		int n = *(int*)((nint)grid + 268);
		if (nRow < 0 || nRow >= n) return 0;
		GridResetSelectedRange(grid);
		if (*(int*)((nint)grid + 156) == 0) {
			GridFreeRow(grid, nRow);
			ArrayRemoveAt((void*)((nint)grid + 324), nRow, 1, 4, null);
		}
		ArrayRemoveAt((void*)((nint)grid + 284), nRow, 1, 4, null);
		int* order = (int*)*(int*)((nint)grid + 1064);
		*(int*)((nint)grid + 1068) = (int)CopyInts(order + nRow + 1, order + n, order + nRow);
		*(int*)((nint)grid + 268) = n - 1;
		if (nRow < *(int*)((nint)grid + 272)) *(int*)((nint)grid + 272) -= 1;
		GridResetScrollBars(grid);
		GridSetModified(grid, 1, -1, -1);
		return 1;
	}

	internal static int GridSetItemState(CGridCtrl* grid, int nRow, int nCol, uint state) {
		var cell = GridCell(grid, nRow, nCol);
		if (cell == null) return 0;
		GridCellSetState(cell, state);
		return 1;
	}

	internal static uint GridGetItemState(CGridCtrl* grid, int nRow, int nCol) {
		var cell = GridCell(grid, nRow, nCol);
		return cell == null ? 0 : GridCellGetState(cell);
	}

	internal static void GridSetItemBkColour(CGridCtrl* grid, int nRow, int nCol, uint colour) {
		var cell = GridCell(grid, nRow, nCol);
		if (cell != null) *(uint*)((nint)cell + 12) = colour;
	}

	internal static int GridGetRowHeight(CGridCtrl* grid, int nRow) =>
		nRow < 0 || nRow >= *(int*)((nint)grid + 268) ? -1 : ((int*)*(int*)((nint)grid + 288))[nRow];

	internal static int GridGetColumnWidth(CGridCtrl* grid, int nCol) =>
		nCol < 0 || nCol >= *(int*)((nint)grid + 276) ? -1 : ((int*)*(int*)((nint)grid + 308))[nCol];

	// A cell's extent: its text with a margin of 4 pixels across and 2 down on each side.
	static CSize GridCellExtent(CGridCellBase* cell, int dc) {
		var size = GetTextExtent(dc, (ATL.CSimpleStringT*)((nint)cell + 8));
		size.cx += 8;
		size.cy += 4;
		return size;
	}

	/// <summary>
	/// AutoSizeColumn: the widest cell of the rows the style picks (1 the fixed rows, 2 the others,
	/// 0 both) gives the width. A hidden (zero-width) column stays hidden.
	/// </summary>
	internal static int GridAutoSizeColumn(CGridCtrl* grid, int nCol, uint autoSizeStyle, int resetScroll) {
		if (GridGetColumnWidth(grid, nCol) <= 0) return 0;
		if (autoSizeStyle == 0) autoSizeStyle = 3;
		int h = *(int*)((nint)grid + 32), dc = GetDC(h), width = 0, fixedRows = *(int*)((nint)grid + 272);
		int last = (autoSizeStyle & 2) != 0 ? *(int*)((nint)grid + 268) - 1 : fixedRows - 1;
		for (int row = (autoSizeStyle & 1) != 0 ? 0 : fixedRows; row <= last; row++) {
			var cell = GridCell(grid, row, nCol);
			if (cell != null) width = Math.Max(width, GridCellExtent(cell, dc).cx);
		}
		ReleaseDC(h, dc);
		((int*)*(int*)((nint)grid + 308))[nCol] = width;
		if (resetScroll != 0) GridResetScrollBars(grid);
		return 1;
	}

	/// <summary>AutoSizeRow: the tallest cell gives the height. A hidden row stays hidden.</summary>
	internal static int GridAutoSizeRow(CGridCtrl* grid, int nRow, int resetScroll) {
		if (GridGetRowHeight(grid, nRow) <= 0) return 0;
		int h = *(int*)((nint)grid + 32), dc = GetDC(h), height = 0;
		for (int col = 0; col < *(int*)((nint)grid + 276); col++) {
			var cell = GridCell(grid, nRow, col);
			if (cell != null) height = Math.Max(height, GridCellExtent(cell, dc).cy);
		}
		ReleaseDC(h, dc);
		((int*)*(int*)((nint)grid + 288))[nRow] = height;
		if (resetScroll != 0) GridResetScrollBars(grid);
		return 1;
	}

	/// <summary>IsCellSelected: the cell's state bit 2.</summary>
	internal static int GridIsCellSelected(CGridCtrl* grid, int nRow, int nCol) => (GridGetItemState(grid, nRow, nCol) & 2) != 0 ? 1 : 0;

	/// <summary>RedrawCell: 0 when drawing is off or the cell is outside the grid.</summary>
	internal static int GridRedrawCell(CGridCtrl* grid, int nRow, int nCol) =>
		*(int*)((nint)grid + 196) == 0 || !GridValid(grid, nRow, nCol) ? 0 : InvalidateRect(*(int*)((nint)grid + 32), 0, 1);

	/// <summary>resize: new elements are 0.</summary>
	internal static void IntVectorResize(std.vector* vec, uint newSize) {
		uint size = IntVectorSize(vec);
		if (newSize > (uint)(*(int*)((nint)vec + 8) - *(int*)vec) >> 2) IntVectorMakeRoom(vec, newSize - size);
		for (uint i = size; i < newSize; i++) ((int*)*(int*)vec)[i] = 0;
		*(int*)((nint)vec + 4) = *(int*)vec + 4 * (int)newSize;
	}

	/// <summary>
	/// Makes room for count more elements: a new buffer of half as much again, or of just enough
	/// when that is short, takes the elements over.
	/// </summary>
	internal static void IntVectorMakeRoom(std.vector* vec, uint count) {
		uint size = IntVectorSize(vec), capacity = (uint)(*(int*)((nint)vec + 8) - *(int*)vec) >> 2;
		if (capacity - size >= count) return;
		uint n = Math.Max(capacity + capacity / 2, size + count);
		int* p = (int*)@new(4 * n);
		CopyInts((int*)*(int*)vec, (int*)*(int*)((nint)vec + 4), p);
		delete((void*)*(int*)vec);
		*(int*)vec = (int)p;
		*(int*)((nint)vec + 4) = (int)(p + size);
		*(int*)((nint)vec + 8) = (int)(p + n);
	}

	/// <summary>
	/// EndEdit: tells the owner (WM_NOTIFY, GVN_ENDLABELEDIT -176) the cell (+116 row, +120 column),
	/// the text and the last key (+128), then closes the edit.
	/// </summary>
	internal static void InPlaceEditEndEdit(CInPlaceEdit* edit) {
		int h = *(int*)((nint)edit + 32);
		var info = @new(148);
		*(int*)info = h;
		*(int*)((nint)info + 4) = GetDlgCtrlID(h);
		*(int*)((nint)info + 8) = -176;
		*(int*)((nint)info + 12) = *(int*)((nint)edit + 116);
		*(int*)((nint)info + 16) = *(int*)((nint)edit + 120);
		*(int*)((nint)info + 44) = *(int*)((nint)edit + 128);
		CWndGetWindowText((CWnd*)edit, (ATL.CStringT*)((nint)info + 144));
		SendMessageW(GetParent(h), 78, (uint)GetDlgCtrlID(h), (int)info);
		if (IsWindow(h) != 0) SendMessageW(h, 16, 0, 0);
		CStringDestroy((ATL.CStringT*)((nint)info + 144));
		delete(info);
	}
}
