/*
 * Exercises the grid control module through raw pointers. Each test builds a grid with Grid, which
 * allocates and constructs the object, attaches a newly created window, sets the column and row
 * counts with one fixed row, and fills every cell with its "row,col" text. Assertions read fields
 * directly at byte offsets through At, the row order through Order, and a column's texts through
 * Column, so any change to the object layout must be mirrored here. Window maps the handle stored
 * at offset 32 back to its window record, which shows invalidation counts, styles and posted
 * messages.
 */
using System.Linq;
using Xunit;

public unsafe class GridTests
{
	// A grid in a window of the stand-in's table: rows x cols with one fixed row, texts "r,c".
	static CGridCtrl* Grid(int rows, int cols, int fixedCols = 0)
	{
		var g = Module1.GridConstruct((CGridCtrl*)Module1.@new(1104));
		Module1.CWndAttach((CWnd*)g, Module1.CreateWindowExW(0, "MFCGridCtrl", "", 0x50000000, 0, 0));
		// Column and row counts are both set before any text is written, so every GridSetItemText
		// call targets a cell that already exists.
		Module1.GridSetColumnCount(g, cols);
		Module1.GridSetRowCount(g, rows);
		Module1.GridSetFixedCounts(g, 1, fixedCols);
		for (int r = 0; r < rows; r++)
			for (int c = 0; c < cols; c++) Module1.GridSetItemText(g, r, c, r + "," + c);
		return g;
	}
	/// <summary>
	/// Returns a reference, so the same helper reads a field and, as an assignment target, writes
	/// it; the offset is in bytes from p.
	/// </summary>
	static ref int At(void* p, int offset) => ref *(int*)((nint)p + offset);
	static Wnd Window(void* p) => Module1.W(At(p, 32));
	/// <summary>
	/// The row order is an int vector embedded at offset 1064, and its first word is the data
	/// pointer, so Size entries are read from there. Example: after a 3-row grid grows to 5 rows,
	/// this yields 0 1 2 3 4.
	/// </summary>
	static int[] Order(CGridCtrl* g) => Enumerable.Range(0, (int)Module1.IntVectorSize((std.vector*)((nint)g + 1064))).Select(i => ((int*)At(g, 1064))[i]).ToArray();
	/// <summary>
	/// The row range comes from the field at offset 268, so the result follows that field rather
	/// than any count the grid reports.
	/// </summary>
	static string Column(CGridCtrl* g, int c) => string.Join(" ", Enumerable.Range(0, At(g, 268)).Select(r => Module1.GridGetItemText(g, r, c)));
	/// <summary>
	/// Builds an 8-byte cell id with the row at offset 0 and the column at offset 4, which is the
	/// form the fixed-column click handler takes.
	/// </summary>
	static CCellID* Cell(int row, int col)
	{
		var c = (CCellID*)Module1.@new(8);
		At(c, 0) = row;
		At(c, 4) = col;
		return c;
	}

	[Fact]
	public void RowCountKeepsHeightsAndRowOrderInStep()
	{
		var g = Grid(3, 2);
		// Growing from 3 to 5 rows returns 1, moves the fields at 268 and 292 together, and
		// extends the order with 3 and 4.
		Assert.Equal(1, Module1.GridSetRowCount(g, 5));
		Assert.Equal(new[] { 5, 5 }, new[] { At(g, 268), At(g, 292) });
		Assert.Equal(new[] { 0, 1, 2, 3, 4 }, Order(g));
		// New rows get height 20 and columns keep width 64; row 5, one past the last row, reports
		// -1.
		Assert.Equal(new[] { 20, 64, -1 }, new[] { Module1.GridGetRowHeight(g, 4), Module1.GridGetColumnWidth(g, 1), Module1.GridGetRowHeight(g, 5) });
		// Shrinking to 2 rows cuts the tail of the order and drops the texts of rows 2 to 4.
		Module1.GridSetRowCount(g, 2);
		Assert.Equal(new[] { 0, 1 }, Order(g));
		Assert.Equal("0,0 1,0", Column(g, 0));
		// A negative count is refused with 0; a count of 0 is accepted and sets the field at 272
		// to 0.
		Assert.Equal(0, Module1.GridSetRowCount(g, -1));
		Module1.GridSetRowCount(g, 0);
		Assert.Equal(0, At(g, 272));
	}

	[Fact]
	public void DeleteNonFixedRowsKeepsTheHeaderInBothModes()
	{
		var g = Grid(4, 2);
		// With the field at 700 set to 2, the call returns 1, keeps only the fixed header row, and
		// resets that field to -1.
		At(g, 700) = 2;
		Assert.Equal(1, Module1.GridDeleteNonFixedRows(g));
		Assert.Equal("0,0", Column(g, 0));
		Assert.Equal(new[] { 1, 1, -1 }, new[] { At(g, 292), Order(g).Length, At(g, 700) });
		g = Grid(4, 2);
		// Second mode: 156 is set and 176 cleared. Rows, order and the fields at 700 and 704 end
		// up the same as before, and 176 reads 1.
		At(g, 156) = 1;
		At(g, 176) = 0;
		Module1.GridDeleteNonFixedRows(g);
		Assert.Equal(new[] { 1, 1, 1, -1, -1, 1 }, new[] { At(g, 268), At(g, 292), Order(g).Length, At(g, 700), At(g, 704), At(g, 176) });
	}

	[Fact]
	public void DeleteRowMovesTheRestUp()
	{
		var g = Grid(4, 1);
		// Row 4 is out of range in a 4-row grid, so 0 is returned. Deleting row 1 shifts rows 2
		// and 3 up, and the order keeps their original indices.
		Assert.Equal(0, Module1.GridDeleteRow(g, 4));
		Assert.Equal(1, Module1.GridDeleteRow(g, 1));
		Assert.Equal("0,0 2,0 3,0", Column(g, 0));
		Assert.Equal(new[] { 0, 2, 3 }, Order(g));
		// The fixed row 0 can be deleted as well: the count falls to 2 and the field at 272 to 0.
		Module1.GridDeleteRow(g, 0);
		Assert.Equal(new[] { 0, 2 }, new[] { At(g, 272), At(g, 268) });
	}

	[Fact]
	public void FixedSizesAutoSizeAndScrollBars()
	{
		var g = Grid(3, 3, 2);
		// With two fixed columns of width 64, the fixed width is 128; the one fixed row gives a
		// fixed height of 20.
		Assert.Equal(new[] { 20, 128 }, new[] { Module1.GridGetFixedRowHeight(g), Module1.GridGetFixedColumnWidth(g) });
		Module1.GridSetFixedCounts(g, 0, 0);
		Assert.Equal(new[] { 0, 0 }, new[] { Module1.GridGetFixedRowHeight(g), Module1.GridGetFixedColumnWidth(g) });
		Module1.GridSetItemText(g, 2, 1, "a longer text");
		((int*)At(g, 308))[2] = 0;
		Module1.GridAutoSizeColumns(g, 0);
		Assert.Equal(new[] { 32, 112, 0 }, new[] { Module1.GridGetColumnWidth(g, 0), Module1.GridGetColumnWidth(g, 1), Module1.GridGetColumnWidth(g, 2) });
		Module1.GridSetFixedCounts(g, 1, 0);
		Module1.GridAutoSizeColumn(g, 1, 1, 0);
		Assert.Equal(32, Module1.GridGetColumnWidth(g, 1));
		// Column 3 does not exist in a 3-column grid, so auto-sizing it returns 0.
		Assert.Equal(0, Module1.GridAutoSizeColumn(g, 3, 0, 0));
		Module1.GridSetItemText(g, 1, 0, "");
		((int*)At(g, 288))[0] = 50;
		((int*)At(g, 288))[2] = 0;
		Module1.GridAutoSizeRows(g);
		Assert.Equal(new[] { 20, 20, 0 }, new[] { Module1.GridGetRowHeight(g, 0), Module1.GridGetRowHeight(g, 1), Module1.GridGetRowHeight(g, 2) });
		var w = Window(g);
		// In a 100 by 30 window, auto-sizing row 1 sets only the 0x200000 bit of the 0x300000
		// pair. The field at 344 becomes 19 (39 minus 20) and 348 stays 0.
		w.Cx = 100;
		w.Cy = 30;
		Module1.GridAutoSizeRow(g, 1, 1);
		Assert.Equal(new[] { 0x200000, 39 - 20, 0 }, new[] { w.Style & 0x300000, At(g, 344), At(g, 348) });
	}

	[Fact]
	public void GridLinesListModeAndSortColumnRedraw()
	{
		var g = Grid(2, 3);
		var w = Window(g);
		// Invalidations are counted from what construction already caused.
		int seen = w.Invalidated;
		// The value is stored at 168 and the window is invalidated once; with 196 cleared, the
		// next change stores but does not invalidate.
		Module1.GridSetGridLines(g, 1);
		Assert.Equal(new[] { 1, seen + 1 }, new[] { At(g, 168), w.Invalidated });
		At(g, 196) = 0;
		Module1.GridSetGridLines(g, 2);
		Assert.Equal(seen + 1, w.Invalidated);
		At(g, 196) = 1;
		// With 196 set again, choosing sort column 2 stores it at 1020 and invalidates.
		Module1.GridSetSortColumn(g, 2);
		Assert.Equal(new[] { 2, seen + 2 }, new[] { At(g, 1020), w.Invalidated });
		At(g, 204) = 1;
		Module1.GridSetSelectedRange(g, 1, 0, 1, 2, 0, 1);
		// List mode stores 1 at 184, clears 204, resets the sort column to -1 and drops the
		// selection made just before.
		Module1.GridSetListMode(g, 1);
		Assert.Equal(new[] { 1, 0, -1, 0 }, new[] { At(g, 184), At(g, 204), At(g, 1020), Module1.GridIsCellSelected(g, 1, 1) });
	}

	[Fact]
	public void HeaderClickSortsRowsAndTogglesTheOrder()
	{
		var g = Grid(4, 2);
		Module1.GridSetItemText(g, 1, 1, "+1.2");
		Module1.GridSetItemText(g, 2, 1, "+2.1");
		Module1.GridSetItemText(g, 3, 1, "-0.4");
		((int*)At(g, 288))[3] = 30;
		// While the field at 204 is 0 the click does nothing, and 656 stays 0.
		Module1.GridOnFixedColumnClick(g, Cell(0, 1));
		Assert.Equal(0, At(g, 656));
		At(g, 204) = 1;
		// Once 204 is set, a click sorts the data rows into -0.4, +1.2, +2.1. The order becomes 0
		// 3 1 2, and the height 30 follows its row to index 1.
		Module1.GridOnFixedColumnClick(g, Cell(0, 1));
		Assert.Equal("0,1 -0.4 +1.2 +2.1", Column(g, 1));
		Assert.Equal(new[] { 0, 3, 1, 2 }, Order(g));
		Assert.Equal(new[] { 1, 1, 30 }, new[] { At(g, 656), At(g, 1020), Module1.GridGetRowHeight(g, 1) });
		// A second click on the same column reverses the order to descending, and 656 becomes 3.
		Module1.GridOnFixedColumnClick(g, Cell(2, 1));
		Assert.Equal("0,1 +2.1 +1.2 -0.4", Column(g, 1));
		Assert.Equal(3, At(g, 656));
		// A click on row 4, past the last row, leaves the rows as they are.
		Module1.GridOnFixedColumnClick(g, Cell(4, 1));
		Assert.Equal("0,1 +2.1 +1.2 -0.4", Column(g, 1));
	}

	[Fact]
	public void ModifiedFlags()
	{
		var g = Grid(2, 2);
		Module1.GridSetSortColumn(g, 1);
		// Clearing with -1,-1 clears the flag at 176 and cell (1,1)'s bit, and resets the sort
		// column to -1.
		Module1.GridSetModified(g, 0, -1, -1);
		Assert.Equal(new[] { 0, 0, -1 }, new[] { At(g, 176), Module1.GridCellIsModified(Module1.GridCell(g, 1, 1)), At(g, 1020) });
		Module1.GridSetSortColumn(g, 1);
		// Marking cell (1,0) sets the flag and that cell's 128 bit; sort column 1, set just
		// before, is kept.
		Module1.GridSetModified(g, 1, 1, 0);
		Assert.Equal(new[] { 1, 128, 1 }, new[] { At(g, 176), Module1.GridCellIsModified(Module1.GridCell(g, 1, 0)), At(g, 1020) });
		// Unmarking a single cell clears its 128 bit but leaves the flag at 1, and this time the
		// sort column is reset.
		Module1.GridSetModified(g, 0, 1, 1);
		Assert.Equal(new[] { 1, 0, -1 }, new[] { At(g, 176), (int)Module1.GridGetItemState(g, 1, 1) & 128, At(g, 1020) });
	}

	[Theory]
	[InlineData(0, 0, 1, 2, 1, "1,1 1,2")]               // fixed row and column clamp
	[InlineData(2, 1, 2, 2, 1, "2,1 2,2")]               // a new range drops the old one
	[InlineData(2, 1, 2, 1, 0, "1,1 1,2 2,2")]          // unselecting touches the range only
	[InlineData(-1, -1, -1, -1, 1, "")]
	public void SelectedRange(int minRow, int minCol, int maxRow, int maxCol, int select, string selected)
	{
		// Every case starts from cells (1,1) to (2,2) selected in a 3x3 grid with one fixed row
		// and one fixed column.
		var g = Grid(3, 3, 1);
		Module1.GridSetSelectedRange(g, 1, 1, 2, 2, 0, 1);
		var w = Window(g);
		int seen = w.Invalidated;
		Module1.GridSetSelectedRange(g, minRow, minCol, maxRow, maxCol, 1, select);
		var cells = from r in Enumerable.Range(0, 3) from c in Enumerable.Range(0, 3) where Module1.GridIsCellSelected(g, r, c) != 0 select r + "," + c;
		Assert.Equal(selected, string.Join(" ", cells));
		// Every call, the empty -1 range included, must invalidate the window.
		Assert.True(w.Invalidated > seen);
	}

	[Theory]
	[InlineData(3, 240, 6, 0)]
	[InlineData(3, -120, 3, 1)]
	[InlineData(-1, 240, 2, 2)]
	[InlineData(-1, -360, 3, 3)]
	[InlineData(-1, 60, 0, 0)]
	public void MouseWheelPostsScrolls(int lines, short delta, int count, int code)
	{
		var g = Grid(2, 1);
		// With 3 at 736, each 120 of delta posts three 277 messages, so 240 gives 6 with code 0
		// and -120 gives 3 with code 1. With -1, each 120 posts one message with code 2 or 3 by
		// sign. A delta of 60 posts nothing.
		At(g, 736) = lines;
		Module1.GridOnMouseWheel(g, 0, delta, default);
		// The messages are posted, so the loop has to run before they appear in the window's log.
		Module1.RunMessageLoop();
		var log = Window(g).Log.Where(m => m[0] == 277).ToList();
		Assert.Equal(count, log.Count);
		Assert.All(log, m => Assert.Equal(code, m[1]));
	}

	[Fact]
	public void RowOrderVector()
	{
		var v = (std.vector*)Module1.@new(12);
		var x = (int*)Module1.@new(4);
		for (*x = 10; *x < 14; (*x)++) Module1.IntVectorPushBack(v, x);
		// After four pushes the words at 4 and 8 are equal. The next push, which takes its value
		// from inside the full buffer, must still append 11.
		Assert.Equal(At(v, 8), At(v, 4));
		Module1.IntVectorPushBack(v, (int*)At(v, 0) + 1);
		// Resizing to 7 fills the two new slots with 0.
		Module1.IntVectorResize(v, 7);
		int* p = (int*)At(v, 0);
		Assert.Equal("10 11 12 13 11 0 0", string.Join(" ", Enumerable.Range(0, (int)Module1.IntVectorSize(v)).Select(i => p[i])));
		// The first three ints are copied so they end at p+5, and the new start p+2 is returned:
		// 10 11 10 11 12. Filling two slots from p+2 with the loop's final 14 then gives 10 11 14
		// 14 12 and returns p+4.
		Assert.True(p + 2 == Module1.CopyIntsBackward(p, p + 3, p + 5, default));
		Assert.True(p + 4 == Module1.FillInts(p + 2, 2, x));
		Assert.Equal("10 11 14 14 12 0 0", string.Join(" ", Enumerable.Range(0, 7).Select(i => p[i])));
		// Clear empties the vector but keeps the buffer address; Destroy zeroes all three words.
		Module1.IntVectorClear(v);
		Assert.Equal(new[] { 0, (int)p }, new[] { (int)Module1.IntVectorSize(v), At(v, 0) });
		Module1.IntVectorDestroy(v);
		Assert.Equal(new[] { 0, 0, 0 }, new[] { At(v, 0), At(v, 4), At(v, 8) });
	}

	[Theory]
	[InlineData(6, 4, "4 5 0 1 2 3", 2)]
	[InlineData(5, 2, "2 3 4 0 1", 3)]
	[InlineData(4, 0, "0 1 2 3", 4)]
	public void Rotate(int n, int mid, string result, int firstAt)
	{
		var p = (int*)Module1.@new((uint)(4 * n));
		for (int i = 0; i < n; i++) p[i] = i;
		// The block [mid, n) moves in front of [0, mid), and the returned pointer is where the old
		// first element lands, n - mid. For 6 and 4 that is 2; with mid 0 nothing moves and n is
		// returned.
		Assert.Equal(firstAt, Module1.RotateInts(p, p + mid, p + n) - p);
		Assert.Equal(result, string.Join(" ", Enumerable.Range(0, n).Select(i => p[i])));
	}

	[Fact]
	public void InPlaceEditAndTitleTip()
	{
		var grid = Module1.CreateWindowExW(0, "MFCGridCtrl", "", 0, 0, 0);
		var edit = (CInPlaceEdit*)Module1.@new(160);
		// An edit window created as child 7 of a grid window is attached to a 160-byte editor.
		int h = Module1.CreateWindowExW(0, "Edit", "9.87", 0, grid, 7);
		Module1.CWndAttach((CWnd*)edit, h);
		// With the field at 132 clear, key 40 is not recorded. Once 132 is set, the key is stored
		// at 128 and focus moves to the grid window.
		Module1.InPlaceEditOnKeyDown(edit, 40, 1, 0);
		Assert.Equal(0, At(edit, 128));
		At(edit, 132) = 1;
		Module1.InPlaceEditOnKeyDown(edit, 40, 1, 0);
		Assert.Equal(new[] { 40, grid }, new[] { At(edit, 128), Module1.focusWnd });
		// With 116 set to 3, losing focus leaves a message with 78 and 7 at the end of the grid's
		// log and destroys the edit window, so its handle maps to no record.
		At(edit, 116) = 3;
		Module1.InPlaceEditOnKillFocus(edit, null);
		Assert.Equal(new[] { 78, 7 }, Module1.W(grid).Log.Last().Take(2));
		Assert.Null(Module1.W(h));
		var msg = (tagMSG*)Module1.@new(28);
		At(msg, 4) = 262;
		// The dialog code is 4, and PreTranslateMessage returns 1 for a message carrying 262 at
		// offset 4.
		Assert.Equal(new[] { 4, 1 }, new[] { (int)Module1.InPlaceEditOnGetDlgCode(edit), Module1.InPlaceEditPreTranslateMessage(edit, msg) });

		var tip = (CTitleTip*)Module1.@new(200);
		Module1.CWndAttach((CWnd*)tip, Module1.CreateWindowExW(0, "TitleTip", "", 0x10000000, 0, 0));
		// Hiding leaves capture with the grid, but drops it to 0 when the tip's own handle from
		// offset 32 holds it.
		Module1.captureWnd = grid;
		Module1.TitleTipHide(tip);
		Assert.Equal(grid, Module1.captureWnd);
		Assert.False(Window(tip).Visible);
		Module1.captureWnd = At(tip, 32);
		Module1.TitleTipHide(tip);
		Assert.Equal(0, Module1.captureWnd);
		// Destroying the tip clears both the field at 160 and the handle at 32.
		At(tip, 160) = 5;
		Module1.TitleTipDestroyWindow(tip);
		Assert.Equal(new[] { 0, 0 }, new[] { At(tip, 160), At(tip, 32) });
	}
}
