/*
 * Calls Module1's dialog, property page and helper routines directly on raw memory laid out like
 * MFC objects, with windows made through CreateWindowExW and looked up by parent handle and
 * control id. Each test builds an object with Dlg, Window, Sheet or GridDlg, writes member fields
 * at fixed byte offsets, and runs UpdateData or a handler. It then reads back either the controls'
 * state or the fields. UpdateData with 0 pushes fields into controls and with 1 pulls them back,
 * returning 0 when validation rejects the input.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Xunit;
using static Module1;

// The dialogs, the options sheet, the print dialogs and preview, the splash screen, the hyperlink
// and the progress bar, driven as MFC would drive them on the stand-in's window table.
public unsafe class DialogsTests {
	/// <summary>
	/// Reads the int at byte 32 of a window object as its handle; every lookup below keys on it, so
	/// an object must be attached through Window first.
	/// </summary>
	static int HandleOf(void* o) => *(int*)((byte*)o + 32);
	/// <summary>
	/// FindLast with the Alive check picks the newest live child with that id, so a recreated
	/// control wins over a destroyed one; null when nothing matches.
	/// </summary>
	static Wnd ControlOf(void* d, int id) => windows.FindLast(w => w != null && w.Alive && w.Parent == HandleOf(d) && w.Id == id);
	/// <summary>
	/// Finds a non-public static method of Module1 by name, for use as a vtable entry or through a
	/// function-pointer call; a misspelt name leaves GetMethod null and throws here.
	/// </summary>
	static void* FunctionPointer(string name) => (void*)typeof(Module1).GetMethod(name, BindingFlags.Static | BindingFlags.NonPublic).MethodHandle.GetFunctionPointer();
	static int UpdateData(void* d, int save) => CWndUpdateData((CWnd*)d, save);
	static System.Collections.Generic.List<int> SheetPages(CPropertySheet* sheet) => sheetPages[(int)sheet];
	static bool IsPageModified(CPropertyPage* page) => modifiedPages.Contains((int)page);
	/// <summary>
	/// Copies s as UTF-16 into a buffer sized for one more char than the text.
	/// </summary>
	static char* Chars(string s) {
		var p = (char*)@new((uint)(2 * s.Length + 2));
		for (int i = 0; i < s.Length; i++) p[i] = s[i];
		return p;
	}
	/// <summary>
	/// A four-byte CStringT holder filled by SetStr, for routines that take string objects.
	/// </summary>
	static ATL.CStringT* Text(string s) {
		var p = (ATL.CStringT*)@new(4);
		SetStr(p, s);
		return p;
	}

	// A dialog as MFC makes one: the object with its class's vtable (DoDataExchange ddx), its window
	// and a child for each control id; a negative id starts a radio group.
	static byte* Dlg(string cls, string ddx, params int[] ids) {
		// 8192 bytes reach past the furthest member used below, 0xba4 in the relay dialog.
		var d = (byte*)@new(8192);
		*(int*)d = Vtable(RuntimeClass(cls, DialogClass()), ddx == null ? null : FunctionPointer(ddx));
		return Window(d, 0, ids);
	}
	static byte* Window(byte* d, int parent, params int[] ids) {
		// 0x10000000 is WS_VISIBLE; a negative id sets WS_GROUP (0x20000) on its control, so a
		// radio group runs from it to the next control with the flag.
		CWndAttach((CWnd*)d, CreateWindowExW(0, "Dialog", "", 0x10000000, parent, 0));
		foreach (int id in ids) CreateWindowExW(0, "Control", "", id < 0 ? 0x20000u : 0, HandleOf(d), Math.Abs(id));
		return d;
	}

	[Theory]
	[InlineData("CAboutDlg", "AboutDlgDoDataExchange", 148, 525, 526, 528, 527, 1229)]
	[InlineData("CCompetitionDlg", "CompetitionDlgDoDataExchange", 264, 1006, 1029, 1005, 1250, 1286)]
	[InlineData("CAddEditAthleteDlg", "AddEditAthleteDlgDoDataExchange", 1864, 1259, 1274, 1084, 1273, 1257, 1262, 1270, 1275)]
	[InlineData("CAddEditRelayDlg", "AddEditRelayDlgDoDataExchange", 0xb98, 0x522, 0x529, 0x52e, 0x52a, 0x524, 0x525, 0x527)]
	[InlineData("CAdvancementSelectionDlg", "AdvancementSelectionDlgDoDataExchange", 0x108, 0x409, 0x4c2)]
	[InlineData("CRenumberingMessageBox", "RenumberingMessageBoxDoDataExchange", 152, 1463, 1462)]
	public void TextsGoBothWays(string cls, string ddx, int offset, params int[] ids) {
		// offset is the CString member each class exchanges with the control ids[0].
		var d = Dlg(cls, ddx, ids);
		SetStr(d + offset, "Meet 1");
		Assert.Equal(1, UpdateData(d, 0));
		Assert.Equal("Meet 1", ControlOf(d, ids[0]).Text);
		ControlOf(d, ids[0]).Text = "Meet 2";
		Assert.Equal(1, UpdateData(d, 1));
		Assert.Equal("Meet 2", Str(d + offset));
	}

	[Fact]
	public void NumberingRadiosAndStarter() {
		// Groups are 1302–1303 and 1136–1138, with 1299 alone as the starter edit; +148 and +152
		// hold the two radio indexes and +156 the starter number.
		var d = Dlg("CAthleteNumberingDlg", "AthleteNumberingDlgDoDataExchange", -1302, 1303, -1136, 1137, 1138, -1299);
		*(int*)(d + 148) = 1;
		*(int*)(d + 152) = 2;
		*(int*)(d + 156) = 100;
		UpdateData(d, 0);
		// Index 1 checks the second button of the first group, and index 2 the third button of the
		// second group.
		Assert.Equal(new[] { 0, 1, 0, 0, 1 }, new[] { 1302, 1303, 1136, 1137, 1138 }.Select(id => ControlOf(d, id).Check));
		Assert.Equal("100", ControlOf(d, 1299).Text);
		ControlOf(d, 1302).Check = 1;
		ControlOf(d, 1303).Check = 0;
		ControlOf(d, 1299).Text = "one";
		// "one" is no integer, so the save fails; with "7" it passes, the first group reads back
		// index 0 and the starter 7.
		Assert.Equal(0, UpdateData(d, 1));
		ControlOf(d, 1299).Text = "7";
		Assert.Equal(1, UpdateData(d, 1));
		Assert.Equal(0, *(int*)(d + 148));
		Assert.Equal(7, *(int*)(d + 156));
	}

	[Fact]
	public void BreakTiesAndFieldSeriesAttachTheirControls() {
		var ties = Dlg("CBreakTiesDlg", "BreakTiesDlgDoDataExchange", 1306);
		var series = Dlg("CFieldSeriesDlg", "FieldSeriesDlgDoDataExchange", 1038);
		UpdateData(ties, 0);
		UpdateData(series, 0);
		// Each control ends up bound to the member object at +148 of its own dialog.
		Assert.Equal(ControlOf(ties, 1306).Object, (int)(ties + 148));
		Assert.Equal(ControlOf(series, 1038).Object, (int)(series + 148));
	}

	[Fact]
	public void CreateLoadKeepsTheChoice() {
		var d = Dlg("CCreateLoadCompetitionDlg", "CreateLoadCompetitionDlgDoDataExchange", -1459, 1460, -1482);
		int h = HandleOf(d);
		UpdateData(d, 0);
		CreateLoadCompetitionDlgSelectFirst((CCreateLoadCompetitionDlg*)d);
		Assert.False(ControlOf(d, 1482).Enabled);
		CreateLoadCompetitionDlgSelectSecond((CCreateLoadCompetitionDlg*)d);
		Assert.True(ControlOf(d, 1482).Enabled);
		ControlOf(d, 1459).Check = 0;
		ControlOf(d, 1460).Check = 1;
		ControlOf(d, 1482).Text = "Indoor.mdb";
		// OnOK stores the checked radio's index at +268 and the edit's text at +272, then ends the
		// dialog with 1.
		CreateLoadCompetitionDlgOnOK((CCreateLoadCompetitionDlg*)d);
		Assert.Equal(1, *(int*)(d + 268));
		Assert.Equal("Indoor.mdb", Str(d + 272));
		Assert.Equal(1, windows[h].DialogResult);
	}

	[Fact]
	public void FolderDialogPathAndValidation() {
		var d = Dlg("CFolderDialog", null);
		var browse = (byte*)@new(64);
		Window(browse, 0);
		*(int*)(d + 1220) = HandleOf(browse);
		FolderDialogOnInitialized((CFolderDialog*)d);
		// Without an initial path the browse window gets no message; after SetInitialPath the same
		// call puts the path in its text.
		Assert.Empty(W(HandleOf(browse)).Log);
		Assert.Equal(1, FolderDialogSetInitialPath((CFolderDialog*)d, Chars("C:\\Meets")));
		FolderDialogOnInitialized((CFolderDialog*)d);
		Assert.Equal("C:\\Meets", W(HandleOf(browse)).Text);
		// A failed validation is answered with 1 and a beep of 16, MB_ICONHAND.
		Assert.Equal(1, FolderDialogOnValidateFailed((CFolderDialog*)d, Chars("Q:\\")));
		Assert.Equal(16, lastBeep);
	}

	/// <summary>
	/// Twenty standalone controls, control 3 among them, with no radio groups.
	/// </summary>
	static byte* EventDlg() => Dlg("CAddEditEventDlg", "AddEditEventDlgDoDataExchange", 0x3f0, 0x3f1, 0x3ed, 0x3eb, 0x3ee, 0x3ea, 0x3ef, 0x3f2, 0x3f3, 0x3ec,
		0x436, 0x435, 0x430, 0x431, 0x482, 0x483, 0x4dc, 0x4dd, 0x489, 3);

	/// <summary>
	/// Rows pin the upper bounds: heats 32767 with distance 500000 pass, while 32768 heats or a
	/// distance of 500001 fail, as does the all-zero row.
	/// </summary>
	[Theory]
	[InlineData("0", "0", 0)]
	[InlineData("32768", "0", 0)]
	[InlineData("32767", "500000", 1)]
	[InlineData("5", "500001", 0)]
	public void EventLimits(string heats, string distance, int ok) {
		var d = EventDlg();
		ControlOf(d, 0x435).Text = heats;
		ControlOf(d, 0x430).Text = distance;
		Assert.Equal(ok, UpdateData(d, 1));
	}

	[Fact]
	public void EventCommandsAndCombos() {
		var d = EventDlg();
		UpdateData(d, 0);
		var ids = new[] { 0x489, 0x3ee, 0x430 };
		// Command 0x41c disables the three ids, and 0x416 enables them again.
		AddEditEventDlgOnCommand((CAddEditEventDlg*)d, 0x41c, 0);
		Assert.All(ids, id => Assert.False(ControlOf(d, id).Enabled));
		AddEditEventDlgOnCommand((CAddEditEventDlg*)d, 0x416, 0);
		Assert.All(ids, id => Assert.True(ControlOf(d, id).Enabled));
		// ljb enables the 0x430 edit for selection 15 of combo 0x3ee but not for 3; ljc enables
		// control 3 and copies the 0x3eb selection to +0x934; ljh makes 0x483 follow check box
		// 0x4dc.
		ControlOf(d, 0x3ee).Sel = 3;
		ljb((CAddEditEventDlg*)d);
		Assert.False(ControlOf(d, 0x430).Enabled);
		ControlOf(d, 0x3ee).Sel = 15;
		ljb((CAddEditEventDlg*)d);
		Assert.True(ControlOf(d, 0x430).Enabled);
		ControlOf(d, 3).Enabled = false;
		ControlOf(d, 0x3eb).Sel = 2;
		ljc((CAddEditEventDlg*)d);
		Assert.True(ControlOf(d, 3).Enabled);
		Assert.Equal(2, *(int*)(d + 0x934));
		ControlOf(d, 0x4dc).Check = 1;
		ljh((CAddEditEventDlg*)d);
		Assert.True(ControlOf(d, 0x483).Enabled);
		ControlOf(d, 0x4dc).Check = 0;
		ljh((CAddEditEventDlg*)d);
		Assert.False(ControlOf(d, 0x483).Enabled);
	}

	[Fact]
	public void AthleteAndRelayKeepTheirComboChoice() {
		var athlete = Dlg("CAddEditAthleteDlg", "AddEditAthleteDlgDoDataExchange", 1274, 1084, 1273, 1259, 1257, 1262, 1270, 1275);
		var relay = Dlg("CAddEditRelayDlg", "AddEditRelayDlgDoDataExchange", 0x529, 0x52e, 0x52a, 0x524, 0x522, 0x525, 0x527);
		UpdateData(athlete, 0);
		UpdateData(relay, 0);
		ControlOf(athlete, 1274).Sel = 4;
		ControlOf(relay, 0x529).Sel = 1;
		// Each selection-change handler copies its combo's selection into a field: +1996 for the
		// athlete and +0xba4 for the relay.
		AddEditAthleteDlgOnComboSelChange((CAddEditAthleteDlg*)athlete);
		AddEditRelayDlgOnComboSelChange((CAddEditRelayDlg*)relay);
		Assert.Equal(4, *(int*)(athlete + 1996));
		Assert.Equal(1, *(int*)(relay + 0xba4));
	}

	[Fact]
	public void AdvancementAndAffiliationLists() {
		var adv = Dlg("CAdvancementSelectionDlg", "AdvancementSelectionDlgDoDataExchange", 0x4c2, 0x409, 0x3fe);
		UpdateData(adv, 0);
		// CArray-style arrays at +304 and +324 keep their counts 8 bytes in, at +312 and +332;
		// OnClear must zero both, empty list 0x4c2 and re-enable 0x3fe.
		IntArraySetSize((IntArray*)(adv + 304), 3, -1);
		IntArraySetSize((IntArray*)(adv + 324), 2, -1);
		ControlOf(adv, 0x4c2).Items.Add("Heat 1");
		ControlOf(adv, 0x3fe).Enabled = false;
		AdvancementSelectionDlgOnClear((CAdvancementSelectionDlg*)adv);
		Assert.Equal(0, *(int*)(adv + 312) + *(int*)(adv + 332));
		Assert.Empty(ControlOf(adv, 0x4c2).Items);
		Assert.True(ControlOf(adv, 0x3fe).Enabled);

		var aff = Dlg("CAffiliationSetupDlg", "AffiliationSetupDlgDoDataExchange", 0x4d7, 0x4d5, 0x4d3, 0x4d0, 0x4d8);
		ControlOf(aff, 0x4d5).Text = "OSLOS";
		// The 0x4d5 field takes at most four characters: five fail, while four pass and are stored
		// at +0x108.
		Assert.Equal(0, UpdateData(aff, 1));
		ControlOf(aff, 0x4d5).Text = "OSLO";
		Assert.Equal(1, UpdateData(aff, 1));
		Assert.Equal("OSLO", Str(aff + 0x108));
		ControlOf(aff, 0x4d0).Enabled = ControlOf(aff, 0x4d8).Enabled = false;
		// lnh enables 0x4d0 and disables 0x4d8, and lni enables 0x4d8 again once item 0 of list
		// 0x4d7 is selected.
		lnh((CAffiliationSetupDlg*)aff);
		Assert.True(ControlOf(aff, 0x4d0).Enabled);
		Assert.False(ControlOf(aff, 0x4d8).Enabled);
		ControlOf(aff, 0x4d7).Selected.Add(0);
		lni((CAffiliationSetupDlg*)aff);
		Assert.True(ControlOf(aff, 0x4d8).Enabled);
		// A 28-byte MSG whose message at +4 is WM_KEYDOWN and wParam at +8 the key; Escape (0x1b)
		// is swallowed with 1, Enter (0x0d) passes with 0.
		var msg = (tagMSG*)@new(28);
		*(int*)((byte*)msg + 4) = 0x100;
		*(int*)((byte*)msg + 8) = 0x1b;
		Assert.Equal(1, AffiliationSetupDlgPreTranslateMessage((CAffiliationSetupDlg*)aff, msg));
		*(int*)((byte*)msg + 8) = 0x0d;
		Assert.Equal(0, AffiliationSetupDlgPreTranslateMessage((CAffiliationSetupDlg*)aff, msg));
	}

	/// <summary>
	/// Field +264 starts at 7, and OnOK replaces it with a code chosen by the table flag at +268
	/// and the list selection; with no selection (-1) the 7 stays, and the dialog closes with 1
	/// either way.
	/// </summary>
	[Theory]
	[InlineData(0, 6, 4113)]
	[InlineData(1, 6, 4115)]
	[InlineData(1, 16, 32775)]
	[InlineData(0, -1, 7)]
	public void MultiEventCodes(int table, int selection, int code) {
		var d = Dlg("CMultiEventSelectionDlg", "MultiEventSelectionDlgDoDataExchange", 1451);
		int h = HandleOf(d);
		*(int*)(d + 264) = 7;
		*(int*)(d + 268) = table;
		ControlOf(d, 1451).Sel = selection;
		MultiEventSelectionDlgOnOK((CMultiEventSelectionDlg*)d);
		Assert.Equal(code, *(int*)(d + 264));
		Assert.Equal(1, windows[h].DialogResult);
	}

	// The options sheet with its eight pages at their offsets; the scoreboard page has no
	// constructor of its own, so it gets its class here.
	static byte* Sheet() {
		var s = (byte*)@new(6792);
		*(int*)s = Vtable(OptionsSheetGetThisClass());
		// The sheet's single child has id 1, IDOK, which a page change disables below.
		Window(s, 0, 1);
		OptionsGeneralPageInit((COptionsGeneralPage*)(s + 204));
		OptionsDatabasePageInit((COptionsDatabasePage*)(s + 628));
		OptionsAthletePageInit((COptionsAthletePage*)(s + 1924));
		OptionsSeedingPageInit((COptionsSeedingPage*)(s + 2104));
		OptionsResultsPageInit((COptionsResultsPage*)(s + 2300));
		OptionsPrintingPageInit((COptionsPrintingPage*)(s + 2592));
		OptionsScoringPageInit((COptionsScoringPage*)(s + 2888));
		*(int*)(s + 4204) = Vtable(RuntimeClass("COptionsScoreboardPage", PropertyPageClass()), FunctionPointer("OptionsScoreboardPageDoDataExchange"));
		return s;
	}
	/// <summary>
	/// Scoreboard page controls: -1334 and -1350 open two-button radio groups, and -1 adds a
	/// control with id 1 as a group of its own.
	/// </summary>
	static readonly int[] Board = { 1083, 1333, 1346, 1345, 1347, 1341, 1354, 1342, 1343, 1344, 1336, 1337, 1339, 1338, 1340, 1349, 1348, -1334, 1335, -1350, 1351, -1 };
	static byte* ScoreboardPage() {
		var s = Sheet();
		var p = Window(s + 4204, HandleOf(s), Board);
		// Entry counts are 8 ports, 14 baud rates, 5 data bits, 5 parities and 3 stop bits.
		foreach (var (id, n) in new[] { (1336, 8), (1337, 14), (1339, 5), (1338, 5), (1340, 3) })
			ControlOf(p, id).Items.AddRange(Enumerable.Repeat("", n));
		*(int*)(p + 1280) = 5;
		UpdateData(p, 0);
		return p;
	}

	[Fact]
	public void OptionsSheetPagesInOrder() {
		var s = Sheet();
		OptionsSheetAddPages((COptionsSheet*)s);
		var pages = SheetPages((CPropertySheet*)s);
		// AddPages adds the scoring page (2888) ahead of the printing page (2592), so the page
		// order is not the memory order.
		Assert.Equal(new[] { 204, 628, 1924, 2104, 2300, 2888, 2592, 4204 }, pages.Select(p => p - (int)s));
		Assert.All(pages, p => Assert.True(IsKindOf((CObject*)p, PropertyPageClass())));
		var general = Window(s + 204, HandleOf(s), 1029, 1002, 1093, 1035, 1092, 1185, 1186);
		// A change on the general page marks it modified and disables the sheet's id 1 control.
		OptionsGeneralPageOnChange((COptionsGeneralPage*)general);
		Assert.True(IsPageModified((CPropertyPage*)general));
		Assert.False(ControlOf(s, 1).Enabled);
	}

	/// <summary>
	/// Limits are a number of at most 999, a first text of at most three characters and a second of
	/// at most four.
	/// </summary>
	[Theory]
	[InlineData("999", "ABC", "ABCD", 1)]
	[InlineData("1000", "A", "A", 0)]
	[InlineData("5", "ABCD", "A", 0)]
	[InlineData("5", "A", "ABCDE", 0)]
	public void ScoreboardPageValidation(string number, string first, string second, int ok) {
		var p = ScoreboardPage();
		ControlOf(p, 1342).Text = number;
		ControlOf(p, 1343).Text = first;
		ControlOf(p, 1344).Text = second;
		Assert.Equal(ok, UpdateData(p, 1));
	}

	[Fact]
	public void ScoreboardPageCombos() {
		var p = ScoreboardPage();
		var page = (COptionsScoreboardPage*)p;
		// 9600 sits at index 6 of the 14 baud entries; 9601 matches none and clears the selection.
		OptionsScoreboardPageSetBaudRate(page, 9600);
		Assert.Equal(6, ControlOf(p, 1337).Sel);
		OptionsScoreboardPageSetBaudRate(page, 9601);
		Assert.Equal(-1, ControlOf(p, 1337).Sel);
		OptionsScoreboardPageSetDataBits(page, 3);
		OptionsScoreboardPageSetParity(page, 4);
		OptionsScoreboardPageSetStopBits(page, 3);
		// Data bits 3 and parity 4 land at those indexes, while stop bits 3 ends with no
		// selection.
		Assert.Equal(new[] { 3, 4, -1 }, new[] { 1339, 1338, 1340 }.Select(id => ControlOf(p, id).Sel));
		// Port -2 shows as entry 6 and reads back as -2; it enables address 1349 and field 1348
		// and disables baud 1337, while entry 0 disables both 1349 and 1337.
		OptionsScoreboardPageSetPort(page, -2);
		Assert.Equal(6, ControlOf(p, 1336).Sel);
		int port;
		OptionsScoreboardPageGetPort(page, &port);
		Assert.Equal(-2, port);
		Assert.True(ControlOf(p, 1349).Enabled && ControlOf(p, 1348).Enabled && !ControlOf(p, 1337).Enabled);
		ControlOf(p, 1336).Sel = 0;
		OptionsScoreboardPageOnPortChanged(page);
		Assert.False(ControlOf(p, 1349).Enabled || ControlOf(p, 1337).Enabled);

		// The setting reads port, address and network port: -1 selects entry 5, the address fills
		// 1349, and 1950 becomes the network port; the page stays modified until OnOK.
		OptionsScoreboardPageApplyLinkSetting(page, (CStringEx*)Text("-1,192.168.1.20,1950"), 1);
		Assert.Equal(5, ControlOf(p, 1336).Sel);
		Assert.Equal("192.168.1.20", ControlOf(p, 1349).Text);
		ushort number;
		OptionsScoreboardPageGetNetworkPort(page, &number);
		Assert.Equal(1950, number);
		Assert.True(IsPageModified((CPropertyPage*)p));
		OptionsScoreboardPageOnOK(page);
		Assert.False(IsPageModified((CPropertyPage*)p));
	}

	[Fact]
	public void ScoreboardPageCheckEnablesItsFields() {
		var p = ScoreboardPage();
		ControlOf(p, 1341).Enabled = false;
		ControlOf(p, 1341).Check = 1;
		// With 1341 checked, nhg enables the check box itself and its three fields;
		// OnCheckBoxChanged with the box cleared disables the fields.
		nhg((COptionsScoreboardPage*)p);
		Assert.All(new[] { 1341, 1342, 1343, 1344 }, id => Assert.True(ControlOf(p, id).Enabled));
		ControlOf(p, 1341).Check = 0;
		OptionsScoreboardPageOnCheckBoxChanged((COptionsScoreboardPage*)p);
		Assert.All(new[] { 1342, 1343, 1344 }, id => Assert.False(ControlOf(p, id).Enabled));
	}

	// A dialog with a grid: its first two radio groups have five and three buttons, each other control
	// stands alone; the grid at +grid (if any) has 4 rows and 3 columns, one of each fixed.
	static byte* GridDlg(string cls, string ddx, int grid, params int[] ids) {
		// With a single id, ElementAtOrDefault gives 0, so the second group starts at a control
		// with id 0, which gets no group flag because -0 is 0.
		var d = Dlg(cls, ddx, new[] { -ids[0], 1, 2, 3, 4, -ids.ElementAtOrDefault(1), 5, 6 }.Concat(ids.Skip(2).Select(id => -id)).ToArray());
		if (grid != 0) GridConstruct((CGridCtrl*)(d + grid));
		UpdateData(d, 0);
		if (grid != 0) {
			GridSetColumnCount((CGridCtrl*)(d + grid), 3);
			GridSetRowCount((CGridCtrl*)(d + grid), 4);
			// One fixed row and one fixed column leave 3 × 2 = 6 selectable cells.
			GridSetFixedCounts((CGridCtrl*)(d + grid), 1, 1);
		}
		return d;
	}
	/// <summary>
	/// Counts selected cells over rows 0–3 and columns 0–3.
	/// </summary>
	static int Selected(byte* g) => Enumerable.Range(0, 16).Count(i => GridIsCellSelected((CGridCtrl*)g, i / 4, i % 4) != 0);

	[Theory]
	[InlineData("CPrintEntriesDlg", "PrintEntriesDlgDoDataExchange", 168, "PrintEntriesDlgOnSelectAll", "PrintEntriesDlgOnSelectNone", 1144, 1140, 1468, 1387, 1388, 1279)]
	[InlineData("CPrintEventsDlg", "PrintEventsDlgDoDataExchange", 168, "PrintEventsDlgOnSelectAll", "PrintEventsDlgOnSelectNone", 1132, 1136, 1414, 1424, 1425, 1130)]
	[InlineData("CPrintFieldScoreSheetsDlg", "PrintFieldScoreSheetsDlgDoDataExchange", 164, "PrintFieldScoreSheetsDlgOnSelectAll", "PrintFieldScoreSheetsDlgOnSelectNone", 1164, 1168, 1173, 1479, 1162)]
	[InlineData("CPrintFinishLineSheetsDlg", "PrintFinishLineSheetsDlgDoDataExchange", 164, "PrintFinishLineSheetsDlgOnSelectAll", "PrintFinishLineSheetsDlgOnSelectNone", 1122, 1126, 1134, 1135, 1120)]
	[InlineData("CPrintMeetProgramDlg", "PrintMeetProgramDlgDoDataExchange", 172, "PrintMeetProgramDlgOnSelectAll", "PrintMeetProgramDlgOnSelectNone", 1395, 1406, 1417, 1409, 1410, 1411, 1390)]
	[InlineData("CPrintMultiResultsDlg", "PrintMultiResultsDlgDoDataExchange", 148, "PrintMultiResultsDlgOnSelectAll", "PrintMultiResultsDlgOnSelectNone", 1452)]
	[InlineData("CPrintResultsDlg", "PrintResultsDlgDoDataExchange", 168, "PrintResultsDlgOnSelectAll", "PrintResultsDlgOnSelectNone", 1111, 1115, 1121, 1125, 1128, 1109, 1192, 1193, 1194, 1195, 1197, 1198, 1199, 1200, 1201)]
	public void PrintDialogSelectAllAndNone(string cls, string ddx, int grid, string all, string none, params int[] ids) {
		// grid is the byte offset of each class's grid; select all must mark 6 cells and select
		// none must clear them all.
		var d = GridDlg(cls, ddx, grid, ids);
		((delegate*<void*, void>)FunctionPointer(all))(d);
		Assert.Equal(6, Selected(d + grid));
		((delegate*<void*, void>)FunctionPointer(none))(d);
		Assert.Equal(0, Selected(d + grid));
	}

	[Fact]
	public void PrintEntriesKinds() {
		var d = GridDlg("CPrintEntriesDlg", "PrintEntriesDlgDoDataExchange", 168, 1144, 1140, 1468, 1387, 1388, 1279, 1289, 1290, 1467, 1469);
		// Each tuple gives the kind at +148, the second group at +152, and whether cell (3,2) is
		// white. After select all, nkt (or nkw for kind 2) must clear the selection and enable
		// 1279 and 1289–1388 only for kind 1, and 1467–1469 otherwise. It must also paint the
		// background word at +12 of that cell 0xFFFFFF, or light grey 0xD3D3D3 for kind 0 with
		// second 0.
		foreach (var (kind, second, white) in new[] { (1, 2, true), (0, 0, false), (2, 2, true) }) {
			*(int*)(d + 148) = kind;
			*(int*)(d + 152) = second;
			UpdateData(d, 0);
			PrintEntriesDlgOnSelectAll((CPrintEntriesDlg*)d);
			((delegate*<void*, void>)FunctionPointer(kind == 2 ? "nkw" : "nkt"))(d);
			Assert.All(new[] { 1289, 1290, 1279, 1387, 1388 }, id => Assert.Equal(kind == 1, ControlOf(d, id).Enabled));
			Assert.All(new[] { 1467, 1468, 1469 }, id => Assert.Equal(kind != 1, ControlOf(d, id).Enabled));
			Assert.Equal(white ? 0xFFFFFFu : 0xD3D3D3u, *(uint*)((byte*)GridCell((CGridCtrl*)(d + 168), 3, 2) + 12));
			Assert.Equal(0, Selected(d + 168));
		}
	}

	// The radio handlers read the kind (first group) and the second group, then enable the grid
	// for the second group's third choice and the options by the kind.
	[Theory]
	[InlineData("CPrintEventsDlg", "PrintEventsDlgDoDataExchange", "nll", 1130, 1424, 1132, 1136, 1414, 1424, 1425, 1130)]
	[InlineData("CPrintResultsDlg", "PrintResultsDlgDoDataExchange", "nqg", 1109, 1192, 1111, 1115, 1121, 1125, 1128, 1109, 1192, 1193, 1194, 1195, 1197, 1198, 1199, 1200, 1201)]
	public void PrintDialogRadios(string cls, string ddx, string handler, int grid, int option, params int[] ids) {
		// Grid offset 0 skips the grid object; here grid is the id of the control the handler
		// enables.
		var d = GridDlg(cls, ddx, 0, ids);
		var run = (delegate*<void*, void>)FunctionPointer(handler);
		foreach (var (kind, second) in new[] { (0, 2), (1, 0) }) {
			*(int*)(d + 148) = kind;
			*(int*)(d + 152) = second;
			UpdateData(d, 0);
			run(d);
			Assert.Equal(second == 2, ControlOf(d, grid).Enabled);
			Assert.Equal(kind == 0, ControlOf(d, option).Enabled);
		}
	}

	[Fact]
	public void PrintPreviewHostsTheReportControl() {
		var d = Dlg("CPrintPreviewDlg", "PrintPreviewDlgDoDataExchange", 1466);
		UpdateData(d, 0);
		// The data exchange binds control 1466 to the CWinFormsControl at +148.
		var control = (CWinFormsControl*)(d + 148);
		// OnSize with 640 × 480 stretches the control over the client area from 0,0.
		PrintPreviewDlgOnSize((CPrintPreviewDlg*)d, 0, 640, 480);
		Assert.Equal(new[] { 0, 0, 640, 480 }, new[] { ControlOf(d, 1466).X, ControlOf(d, 1466).Y, ControlOf(d, 1466).Cx, ControlOf(d, 1466).Cy });
		// The site pointer lives at +108 of the control; the site's managed control is a
		// CrystalControl whose Handle the control reports.
		var site = (CWinFormsControlSite*)*(int*)((byte*)control + 108);
		var shown = WinFormsControlSiteGetControl(site);
		Assert.IsType<CrystalReportsPreview.CrystalControl>(shown);
		Assert.Equal(shown.Handle, (IntPtr)WinFormsControlGetControlHandle(control));

		var info = (CControlCreationInfoEx*)@new(8);
		var handle = GCHandle.Alloc(typeof(CrystalReportsPreview.CrystalControl));
		*(int*)((byte*)info + 4) = (int)GCHandle.ToIntPtr(handle);
		// FreeHandle frees the GCHandle stored at +4 of the creation info and zeroes that word.
		ControlCreationInfoExFreeHandle(info);
		Assert.Equal(0, *(int*)((byte*)info + 4));

		*(int*)((byte*)site + 240) = (int)GCHandle.ToIntPtr(GCHandle.Alloc(null));
		Assert.Equal("CInvalidArgException", Assert.Throws<MfcException>(() => WinFormsControlGetControlHandle(control)).Kind);
		*(int*)((byte*)control + 108) = 0;
		Assert.True(WinFormsControlGetControlHandle(control) == null);
	}

	[Fact]
	public void SplashScreen() {
		// Gives AfxGetApp an object to return when the module state holds no application.
		if (AfxGetApp() == null) *(int*)((byte*)AfxGetModuleState() + 4) = (int)@new(64);
		var bmp = Path.GetTempFileName();
		// A 54-byte BMP header with 'BM', width 320 at byte 18 and height 200 at byte 22.
		var header = new byte[54];
		header[0] = (byte)'B';
		header[1] = (byte)'M';
		BitConverter.GetBytes(320).CopyTo(header, 18);
		BitConverter.GetBytes(200).CopyTo(header, 22);
		File.WriteAllBytes(bmp, header);
		var bare = (CSplashThread*)SplashThreadCreateObject();
		// With no bitmap file, InitInstance fails with 0 and HideSplash leaves the word at +212 at
		// 0.
		Assert.Equal(0, SplashThreadInitInstance(bare));
		SplashThreadHideSplash(bare);
		Assert.Equal(0, *(int*)((byte*)bare + 212));

		var t = (CSplashThread*)SplashThreadCreateObject();
		SplashThreadSetVersion(t, Text("2.1"));
		SplashThreadSetBitmapFile(t, Text(bmp));
		Assert.Equal(1, SplashThreadInitInstance(t));
		File.Delete(bmp);
		// The splash window is embedded at +68 of the thread, and the thread's word at +32 points
		// at it; it takes the bitmap's 320 × 200 size and keeps the version at +132.
		var splash = (byte*)t + 68;
		Assert.Equal((int)splash, *(int*)((byte*)t + 32));
		var w = W(HandleOf(splash));
		Assert.Equal(new[] { 352, 284, 320, 200 }, new[] { w.X, w.Y, w.Cx, w.Cy });
		Assert.Equal("2.1", Str(splash + 132));
		// A click logs 514 then 274 on the splash window; HideSplash then destroys it and sets
		// +212 to 1.
		SplashWndOnLButtonDown((CSplashWnd*)splash, 0, default);
		Assert.Equal(new[] { 514, 274 }, w.Log.Select(m => m[0]));
		SplashThreadHideSplash(t);
		Assert.False(w.Alive);
		Assert.Equal(1, *(int*)((byte*)t + 212));
	}

	[Fact]
	public void HyperlinkSizesAndOpens() {
		var link = (CHyperLink*)@new(320);
		Window((byte*)link, 0);
		var w = W(HandleOf(link));
		w.Text = "Results online";
		string file = Path.GetTempFileName();
		// The target at +144 is a real temp file, and +312 holds the timer id, 7.
		SetStr((byte*)link + 144, file);
		*(int*)((byte*)link + 312) = 7;
		HyperLinkSetAutoSize(link, 1);
		Assert.Equal(new[] { 112, 16 }, new[] { w.Cx, w.Cy });
		HyperLinkOnMouseMove(link, 0, default);
		Assert.Equal(7, w.Timer);
		// Opening an existing file sets +132 to 1; once the file is gone, a click sets it to 0,
		// beeps 48 (MB_ICONEXCLAMATION) and reports the not-found text.
		HyperLinkOnClicked(link);
		Assert.Equal(1, *(int*)((byte*)link + 132));
		File.Delete(file);
		HyperLinkOnClicked(link);
		Assert.Equal(0, *(int*)((byte*)link + 132));
		Assert.Equal(48, lastBeep);
		Assert.Equal("The link's file or path was not found.", new string((char*)w.Log.Last()[1]));
		// Destroying the link kills timer 7 as well as the window.
		HyperLinkDestroyWindow(link);
		Assert.Equal(0, w.Timer);
		Assert.False(w.Alive);
	}

	[Fact]
	public void ProgressBarInTheStatusBar() {
		var bar = (byte*)@new(64);
		Window(bar, 0);
		W(HandleOf(bar)).Text = "Ready";
		W(HandleOf(bar)).Cx = 400;
		W(HandleOf(bar)).Cy = 20;
		var p = (CProgressBar*)CreateProgressBar();
		// Before the progress control has a window, the four calls add up to 0.
		Assert.Equal(0, ProgressBarSetRange(p, 0, 50, 5) + ProgressBarSetPos(p, 1) + ProgressBarStepIt(p) + ProgressBarResize(p));
		// 0x40000000 is WS_CHILD, placing the progress window inside the status bar window.
		CWndAttach((CWnd*)p, CreateWindowExW(0, "msctls_progress32", "", 0x40000000, HandleOf(bar), 0));
		var w = W(HandleOf(p));
		Assert.Equal(1, ProgressBarSetText(p, Chars("Saving")));
		// The first SetText returns 1 yet leaves the bar's Ready text; after the range is set, the
		// same call replaces it.
		Assert.Equal("Ready", W(HandleOf(bar)).Text);
		Assert.Equal(1, ProgressBarSetRange(p, 0, 50, 5));
		// SetPos and StepIt return the previous position: 0, then 10 while stepping by 5 to 15.
		Assert.Equal(0, ProgressBarSetPos(p, 10));
		Assert.Equal(10, ProgressBarStepIt(p));
		Assert.Equal(15, w.Pos);
		ProgressBarSetRange(p, 10, 110, 5);
		// Positions outside 10–110 are clamped: 500 goes to 110 and 0 to 10.
		ProgressBarSetPos(p, 500);
		Assert.Equal(110, w.Pos);
		ProgressBarSetPos(p, 0);
		Assert.Equal(10, w.Pos);
		Assert.Equal(1, ProgressBarSetText(p, Chars("Saving")));
		Assert.Equal("Saving", W(HandleOf(bar)).Text);
		// 64 + 336 = 400 reaches the bar's right edge, and y 2 with height 16 leaves 2 pixels
		// below in the 20-pixel bar.
		Assert.Equal(new[] { 64, 2, 336, 16 }, new[] { w.X, w.Y, w.Cx, w.Cy });
	}

	[Fact]
	public void GridRowsPickedByClick() {
		var relay = GridDlg("CAddEditRelayDlg", "AddEditRelayDlgDoDataExchange", 0x284, 0x529, 0x52e, 0x52a, 0x524, 0x522, 0x525, 0x527);
		// The notification holds the row at +12 and the column at +16.
		var click = (tagNMHDR*)@new(20);
		*(int*)((byte*)click + 12) = 2;
		*(int*)((byte*)click + 16) = 1;
		// Clicking a cell in row 2 selects that row's two non-fixed cells; a click in the fixed
		// row 0 leaves the selection as it was.
		AddEditRelayDlgOnGridClick((CAddEditRelayDlg*)relay, click, null);
		Assert.Equal(2, Selected(relay + 0x284));
		Assert.Equal(1, GridIsCellSelected((CGridCtrl*)(relay + 0x284), 2, 2));
		*(int*)((byte*)click + 12) = 0;
		AddEditRelayDlgOnGridClick((CAddEditRelayDlg*)relay, click, null);
		Assert.Equal(2, Selected(relay + 0x284));

		var p = ScoreboardPage();
		var grid = (CGridCtrl*)(p + 168);
		GridSetColumnCount(grid, 3);
		GridSetRowCount(grid, 4);
		GridSetFixedCounts(grid, 1, 0);
		ControlOf(p, 1349).Text = "10.0.0.9";
		ControlOf(p, 1336).Sel = 0;
		// With one fixed row and no fixed column, SelectRow(3) selects all three cells of row 3,
		// copies the 1349 address to +2580 and disables 1349.
		Assert.True(OptionsScoreboardPageSelectRow((COptionsScoreboardPage*)p, 3));
		Assert.Equal(new[] { 1, 1, 1 }, new[] { 0, 1, 2 }.Select(col => GridIsCellSelected(grid, 3, col)));
		Assert.Equal("10.0.0.9", Str(p + 2580));
		Assert.False(ControlOf(p, 1349).Enabled);
	}
}
