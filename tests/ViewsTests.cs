/*
 * Tests the athlete, event and heat views and the main frame by driving their handlers directly on
 * a program built with Module1.Start(). The helpers reach the grid, document and arrays through
 * fixed byte offsets and read and write ints there. Each test fills the document or a grid, sends
 * the view an update hint or command, and then reads the grid's cells back as space-joined
 * strings. The last test also runs the built executable under mono and expects it to exit with 0.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

public unsafe class ViewsTests
{
	// The program as its start makes it: child frame n (0 athletes, 1 events, 2 heats), its view
	// and the document they share.
	readonly CMainFrame* main = Module1.Start();
	CWnd* Frame(int n) => Module1.CWndGetDlgItem((CWnd*)main, 0xFF00 + n);
	CWnd* View(int n) => Module1.CWndGetDlgItem(Frame(n), 0xE900);
	CDorteNiaDoc* Doc => (CDorteNiaDoc*)At(View(0), 116);
	/// <summary>
	/// Returns a ref, so callers can also assign through it, as AddEvent and the purge test do.
	/// </summary>
	static ref int At(void* p, int offset) => ref *(int*)((nint)p + offset);
	/// <summary>
	/// Only adds to the address and reads nothing, so the grid lies inside the view's own memory.
	/// </summary>
	static CGridCtrl* Grid(CWnd* view) => (CGridCtrl*)((nint)view + 192);
	/// <summary>
	/// Starts at row 1 to skip the header row, and stops one below the int at grid offset 268. For
	/// example, a value of 3 yields the texts of rows 1 and 2.
	/// </summary>
	static string Column(CWnd* view, int c) => string.Join(" ", Enumerable.Range(1, At(Grid(view), 268) - 1).Select(r => Module1.GridGetItemText(Grid(view), r, c)));
	AthleteArray* Athletes => (AthleteArray*)((nint)Doc + 296);

	CAthlete* AddAthlete(string bib, string last, int gender, bool relay = false)
	{
		// The int at offset 8 of the array is used as its current length, so the new athlete takes
		// index n.
		int n = At(Athletes, 8);
		Module1.AthleteArraySetSize(Athletes, n + 1, -1);
		var a = Module1.AthleteArrayGetAt(Athletes, n);
		Module1.SetStr(&a->Bib, bib);
		Module1.SetStr(&a->LastName, last);
		a->Gender = gender;
		// Giving RecentItems one entry is what makes the athlete pass the relay type filter in the
		// first test.
		if (relay) Module1.RelayAthleteArraySetSize(&a->RecentItems, 1, -1);
		return a;
	}

	void AddEvent(int number)
	{
		var events = (EventArray*)((nint)Doc + 256);
		int n = At(events, 8);
		Module1.EventArraySetSize(events, n + 1, -1);
		// Column 0 of the event grid later shows this number.
		At(Module1.EventArrayGetAt(events, n), 4) = number;
	}

	static string Clipboard()
	{
		Module1.OpenClipboard(0);
		// Reads the clipboard data as null-terminated UTF-16 text.
		string text = new string((char*)Module1.GetClipboardData(13));
		Module1.CloseClipboard();
		return text;
	}

	[Fact]
	public void AthleteViewShowsTheAthletesThatPassTheFiltersOnItsHints()
	{
		var view = (CAthleteView*)View(0);
		AddAthlete("7", "Berg", 1);
		AddAthlete("8", "Ahl", 2);
		AddAthlete("9", "Relay", 1, true);
		Module1.SetAthleteGenderFilter((CAthleteViewFrm*)Frame(0), 1);
		// The type filter goes 0, 1, 2, 2 for hints 3, 4, 7, 8. Under gender filter 1, type 0
		// gives a count of 3: the header plus Berg and Relay. Each of the other types gives 2.
		foreach (int hint in new[] { 3, 4, 7, 8 })
		{
			Module1.SetAthleteTypeFilter((CAthleteViewFrm*)Frame(0), hint == 3 ? 0 : hint == 4 ? 1 : 2);
			Module1.AthleteViewOnUpdate(view, null, hint, null);
			Assert.Equal(hint == 3 ? 3 : 2, At(Grid(View(0)), 268));
		}
		Assert.Equal("Relay", Column(View(0), 1));
		Assert.Equal("Bib", Module1.GridGetItemText(Grid(View(0)), 0, 0));
		Module1.SetAthleteTypeFilter((CAthleteViewFrm*)Frame(0), 0);
		// These hints do not rebuild the grid, so the relay row shown last stays in place.
		foreach (int hint in new[] { 0, 1, 2, 5, 6 }) Module1.AthleteViewOnUpdate(view, null, hint, null);
		Assert.Equal("Relay", Column(View(0), 1));
		Assert.Equal(1, Module1.DorteNiaDocCountAthletes(Doc, 2, 0));
	}

	[Fact]
	public void EventViewRebuildsOnHints238AndRefreshesTheLastEventOnHint1()
	{
		var view = (CEventView*)View(1);
		AddEvent(11);
		AddEvent(12);
		Module1.EventViewOnUpdate(view, null, 2, null);
		Assert.Equal("11 12", Column(View(1), 0));
		AddEvent(13);
		// Hint 1 adds only the last event, 13, to the rows already shown.
		Module1.EventViewOnUpdate(view, null, 1, null);
		Assert.Equal("11 12 13", Column(View(1), 0));
		Assert.Equal("0 0 0", Column(View(1), 1));
		Module1.DorteNiaDocRemoveEvent(Doc, 0);
		// Hint 5 leaves the grid showing the removed event 11. Hints 3 and 8 rebuild the grid from
		// the document.
		Module1.EventViewOnUpdate(view, null, 5, null);
		Assert.Equal("11 12 13", Column(View(1), 0));
		foreach (int hint in new[] { 3, 8 })
		{
			Module1.EventViewOnUpdate(view, null, hint, null);
			Assert.Equal("12 13", Column(View(1), 0));
		}
	}

	[Fact]
	public void HeatSortsPickTheColumnByTheToolbarsModeWithTheWaitCursorBalanced()
	{
		var view = (CHeatView*)View(2);
		var grid = Grid(View(2));
		Module1.GridSetColumnCount(grid, 12);
		Module1.GridSetRowCount(grid, 5);
		Module1.GridSetFixedCounts(grid, 1, 0);
		string[] names = { "Moe", "Berg", "Aas", "berg" }, bibs = { "130", "5", "12", "7" }, lanes = { "2", "3", "1", "4" }, places = { "3", "1", "2", "4" };
		for (int r = 1; r < 5; r++)
		{
			Module1.GridSetItemText(grid, r, 0, r.ToString());
			Module1.GridSetItemText(grid, r, 1, places[r - 1]);
			Module1.GridSetItemText(grid, r, 2, bibs[r - 1]);
			Module1.GridSetItemText(grid, r, 3, lanes[r - 1]);
			Module1.GridSetItemText(grid, r, 4, names[r - 1]);
		}
		// The wait-cursor counter is saved so the test can check at the end that the four sorts
		// leave it where it began.
		int combo = At(Module1.GetHeatToolBarCombo(Module1.HeatViewFrmGetToolBar((CHeatViewFrm*)Frame(2))), 32), wait = Module1.waitCursor;
		Module1.HeatViewSortByName(view);
		// Names sort without regard to case ("Berg" before "berg"), and bibs sort by number: 5 7
		// 12 130, not 12 130 5 7.
		Assert.Equal("Aas Berg berg Moe", Column(View(2), 4));
		Module1.HeatViewSortByBib(view);
		Assert.Equal("5 7 12 130", Column(View(2), 2));
		Module1.HeatViewSortDefault(view);
		Assert.Equal("1 2 3 4", Column(View(2), 0));
		Module1.HeatViewSortByPlace(view);
		Assert.Equal("1 2 3 4", Column(View(2), 1));
		// After combo item 2 is selected, sorting by name orders the rows by lane instead. After
		// item 0 is selected, sorting by bib also orders them by lane.
		Module1.SendMessageW(combo, 334, 2, 0);
		Assert.Equal(2u, Module1.HeatViewFrmGetComboSelection((CHeatViewFrm*)Frame(2), 0));
		Module1.HeatViewSortByName(view);
		Assert.Equal("1 2 3 4", Column(View(2), 3));
		Module1.SendMessageW(combo, 334, 0, 0);
		Module1.HeatViewSortByBib(view);
		Assert.Equal("1 2 3 4", Column(View(2), 3));
		Assert.Equal(wait, Module1.waitCursor);
	}

	[Fact]
	public void EditCommandsOfTheViewsCopyPasteAndUndoTheDocumentsAthletes()
	{
		var view = (CAthleteView*)View(0);
		AddAthlete("7", "Berg", 1);
		Module1.AthleteViewCopy(view);
		Assert.Equal("7\tBerg\t\t\t1\r\n", Clipboard());
		// The copy commands of the event and heat views copy the document's athletes too, with ';'
		// and ',' as separators.
		Module1.EventViewCopySemicolon((CEventView*)View(1));
		Assert.Equal("7;Berg;;;1\r\n", Clipboard());
		Module1.HeatViewCopyComma((CHeatView*)View(2));
		Assert.Equal("7,Berg,,,1\r\n", Clipboard());
		Module1.AthleteViewPaste(view);
		Module1.AthleteViewCopySemicolon(view);
		Assert.Equal("7;Berg;;;1\r\n7;Berg;;;1\r\n", Clipboard());
		// After the paste there are two athletes, the document is marked modified, and the grid
		// count is 3.
		Assert.Equal(new[] { 2, 1, 3 }, new[] { At(Athletes, 8), Module1.CDocumentIsModified((CDocument*)Doc), At(Grid(View(0)), 268) });
		Module1.HeatViewUndo((CHeatView*)View(2));
		Assert.Equal(new[] { 1, 2 }, new[] { At(Athletes, 8), At(Grid(View(0)), 268) });
		Module1.AthleteViewUndo(view);
		Assert.Equal(1, At(Athletes, 8));
	}

	[Fact]
	public void DocumentRemovesEventsAndPurgesTheMeet()
	{
		AddEvent(1);
		AddEvent(2);
		Module1.DorteNiaDocRemoveEvent(Doc, 0);
		Assert.Equal(1, Module1.DorteNiaDocGetEventCount(Doc));

		AddAthlete("1", "Man", 1);
		AddAthlete("2", "Woman", 2, true);
		AddAthlete("3", "Nobody", 0);
		var affiliations = (AffiliationArray*)((nint)Doc + 276);
		Module1.AffiliationArraySetSize(affiliations, 1, -1);
		var points = (double*)((nint)Module1.AffiliationArrayGetAt(affiliations, 0) + 16);
		// Only the third of the three points survives the purge. The first two are reset to 0.
		points[0] = points[1] = points[2] = 5;
		var dlg = (CPurgeMeetDlg*)Module1.@new(152);
		At(dlg, 148) = (int)Doc;
		// The purge removes every event and the athletes of gender 1 and 2, including the relay
		// athlete. Only "Nobody", of gender 0, is left.
		Module1.PurgeMeetDlgOnPurgeAll(dlg);
		Assert.Equal(new[] { 0, 1 }, new[] { Module1.DorteNiaDocGetEventCount(Doc), At(Athletes, 8) });
		Assert.Equal("Nobody", Module1.Str(&Module1.AthleteArrayGetAt(Athletes, 0)->LastName));
		Assert.Equal(new[] { 0.0, 0, 5 }, new[] { points[0], points[1], points[2] });
		Module1.PurgeMeetDlgOnPurgeAffiliations(dlg);
		Assert.Equal(0, At(affiliations, 8));
	}

	[Fact]
	public void MainFrameDropsTheTitleStyleAndArrangesItsChildFrames()
	{
		var cs = (tagCREATESTRUCTW*)Module1.@new(48);
		// Preparing the window clears bit 0x8000: 0x10CF8000 becomes 0x10CF0000.
		At(cs, 32) = 0x10CF8000;
		Assert.Equal(1, Module1.MainFramePreCreateWindow(main, cs));
		Assert.Equal(0x10CF0000, At(cs, 32));
		var frames = Enumerable.Range(0, 3).Select(n => Module1.W(At(Frame(n), 32))).ToArray();
		string Places(params int[] n) => string.Join(" ", n.Select(i => string.Join(",", frames[i].X, frames[i].Y, frames[i].Cx, frames[i].Cy)));
		Module1.MainFrameOnArrangeStacked(main);
		// With three frames in a 1024-by-768 area, stacking gives each frame a height of 256. Side
		// by side gives each a width of 341 (1024 / 3), so the third frame starts at x = 682.
		Assert.Equal("0,512,1024,256", Places(2));
		Module1.MainFrameOnArrangeSideBySide(main);
		Assert.Equal("682,0,341,768", Places(2));
		// After the event frame closes, the frames that are left share the area.
		Module1.SendMessageW(At(Frame(1), 32), 16, 0, 0);
		Module1.MainFrameOnArrangeStacked(main);
		// Two frames split the area into halves: a height of 384 each when stacked, a width of 512
		// each side by side.
		Assert.Equal("0,0,1024,384 0,384,1024,384", Places(0, 2));
		Module1.MainFrameOnArrangeSideBySide(main);
		Assert.Equal("0,0,512,768 512,0,512,768", Places(0, 2));
	}

	[Fact]
	public void StartsAndEndsWithZero()
	{
		Assert.Equal(new[] { 1091, 1041, 1020 }, Enumerable.Range(0, 3).Select(n => Module1.W(At(View(n), 224)).Id));
		// All three views hold the same document pointer at offset 116.
		Assert.Equal(new[] { At(View(0), 116), At(View(0), 116) }, new[] { At(View(1), 116), At(View(2), 116) });
		// Goes four directories up from the test output folder so that the relative path to the
		// executable resolves.
		string root = Path.GetFullPath(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
		var start = new ProcessStartInfo("mono", "NewDorteNia/bin/Debug/net48/NewDorteNia.exe") { WorkingDirectory = root, UseShellExecute = false };
		using (var p = Process.Start(start))
		{
			Assert.True(p.WaitForExit(60000));
			Assert.Equal(0, p.ExitCode);
		}
	}
}
