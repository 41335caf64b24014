// The dialogs, the options sheet and its pages, the splash screen, the hyperlink and the progress bar.
internal unsafe partial class Module1 {
	// CSplashThread: its CSplashWnd is embedded at +68, whose version, release and copyright
	// strings the thread sets at +200, +204 and +208.
	internal static CSplashThread* SplashThreadInit(CSplashThread* thread) {
		*(int*)thread = Vtable(RuntimeClass("CSplashThread", WinThreadClass(), 368));
		*(int*)((nint)thread + 68) = Vtable(RuntimeClass("CSplashWnd", WndClass()));
		CStringInit((ATL.CStringT*)((nint)thread + 200));
		CStringInit((ATL.CStringT*)((nint)thread + 204));
		CStringInit((ATL.CStringT*)((nint)thread + 208));
		CStringInit((ATL.CStringT*)((nint)thread + 364));
		return thread;
	}

	/// <summary>
	/// Creates the borderless topmost splash window the size of its bitmap, which is read from the
	/// file set at +296 (flag +288); without one there is no bitmap and no window.
	/// </summary>
	internal static int SplashWndCreate(CSplashWnd* wnd) {
		int bitmap = *(int*)((nint)wnd + 288) != 0 ? LoadImageW(0, CStringGetString((ATL.CSimpleStringT*)((nint)wnd + 296)), 0, 0, 0, 0x10) : 0;
		if (bitmap == 0) return 0;
		*(int*)((nint)wnd + 152) = bitmap;
		int* size = (int*)@new(24);
		GetObjectW(bitmap, 24, size);
		CWndAttach((CWnd*)wnd, CreateWindowExW(0x88, "SplashWnd", "", 0x90000000, 0, 0));
		CWndMoveWindow((CWnd*)wnd, 0, 0, size[1], size[2], 0);
		delete(size);
		return SplashWndOnCreate(wnd, null) == 0 ? 1 : 0;
	}

	// Sizes the link to its text (+140 asks for it), keeping its place.
	internal static void HyperLinkPositionWindow(CHyperLink* link) {
		int h = *(int*)((nint)link + 32);
		if (IsWindow(h) == 0 || *(int*)((nint)link + 140) == 0) return;
		var text = (ATL.CStringT*)@new(4);
		CWndGetWindowText((CWnd*)link, text);
		int dc = GetDC(h);
		CSize extent = GetTextExtent(dc, (ATL.CSimpleStringT*)text);
		ReleaseDC(h, dc);
		CStringDestroy(text);
		delete(text);
		CWndSetWindowPos((CWnd*)link, null, 0, 0, extent.cx, extent.cy, 6);
	}

	// Tells the user why the shell could not open the link.
	internal static void HyperLinkReportError(CHyperLink* link, int error) {
		var text = (ATL.CStringT*)@new(4);
		switch (error) {
			case 0: SetStr(text, "The operating system is out of memory or resources."); break;
			case 2: case 3: SetStr(text, "The link's file or path was not found."); break;
			case 31: SetStr(text, "No application is associated with this link."); break;
			default: SetStr(text, "The link could not be opened (error " + error + ")."); break;
		}
		MessageBoxW((HWND__*)*(int*)((nint)link + 32), CStringGetString((ATL.CSimpleStringT*)text), null, 0x30);
		CStringDestroy(text);
		delete(text);
	}

	internal static int HyperLinkGotoUrl(CHyperLink* link, char* url, int showCmd) => ShellExecuteW(0, null, url, null, null, showCmd);

	// CProgressBar: message +124, size in percent of the pane +128, last placed rectangle +132.
	internal static CProgressBar* ProgressBarInit(CProgressBar* bar) {
		*(int*)bar = Vtable(RuntimeClass("CProgressBar", ProgressCtrlClass(), 148));
		CStringInit((ATL.CStringT*)((nint)bar + 124));
		*(int*)((nint)bar + 128) = 100;
		return bar;
	}

	/// <summary>
	/// Shows the message in the status bar (the bar's parent) while the bar is visible, and places
	/// the bar after the message over the given share of the bar's width, 10% in from top and bottom.
	/// </summary>
	internal static int ProgressBarResize(CProgressBar* bar) {
		int h = bar == null ? 0 : *(int*)((nint)bar + 32), statusBar = GetParent(h);
		if (IsWindow(h) == 0 || IsWindow(statusBar) == 0) return 0;
		var message = (ATL.CSimpleStringT*)((nint)bar + 124);
		int length = CStringGetLength(message);
		if (IsWindowVisible(h) != 0) SetWindowTextW(statusBar, CStringGetString(message));
		int dc = GetDC(statusBar);
		int width = GetTextExtent(dc, message).cx;
		ReleaseDC(statusBar, dc);
		GetClientRect(statusBar, out CSize client);
		int left = length > 0 ? width + 2 * width / length : 0, top = client.cy / 10, bottom = client.cy - top;
		int right = System.Math.Max(left, client.cx - (client.cx - left) * (100 - *(int*)((nint)bar + 128)) / 100);
		int* rc = (int*)((nint)bar + 132);
		if (rc[0] != left || rc[1] != top || rc[2] != right || rc[3] != bottom) {
			rc[0] = left;
			rc[1] = top;
			rc[2] = right;
			rc[3] = bottom;
			CWndMoveWindow((CWnd*)bar, left, top, right - left, bottom - top, 1);
		}
		return 1;
	}

	// A new choice in the event's combo is an edit like any other: it enables button 3 (as lja).
	internal static void ljd(CAddEditEventDlg* self) {
		CWndEnableWindow(CWndGetDlgItem((CWnd*)self, 3), 1);
	}

	// A click in the legs grid (+0x284) selects the clicked row whole; forceRepaint repaints it at
	// once.
	internal static void AddEditRelayDlgSelectGridRow(CAddEditRelayDlg* self, int item, int subItem, int forceRepaint) {
		CGridCtrl* grid = (CGridCtrl*)((nint)self + 0x284);
		if (item >= *(int*)((nint)grid + 272) && item < *(int*)((nint)grid + 268))
			GridSetSelectedRange(grid, item, 0, item, *(int*)((nint)grid + 276) - 1, forceRepaint, 1);
	}

	// The options pages: each sets its class and data exchange.
	internal static COptionsAthletePage* OptionsAthletePageInit(COptionsAthletePage* page) {
		*(int*)page = Vtable(RuntimeClass("COptionsAthletePage", PropertyPageClass(), 180), (void*)(delegate*<COptionsAthletePage*, CDataExchange*, void>)&OptionsAthletePageDoDataExchange);
		return page;
	}
	internal static COptionsDatabasePage* OptionsDatabasePageInit(COptionsDatabasePage* page) {
		*(int*)page = Vtable(RuntimeClass("COptionsDatabasePage", PropertyPageClass(), 1296), (void*)(delegate*<COptionsDatabasePage*, CDataExchange*, void>)&OptionsDatabasePageDoDataExchange);
		return page;
	}
	internal static COptionsGeneralPage* OptionsGeneralPageInit(COptionsGeneralPage* page) {
		*(int*)page = Vtable(RuntimeClass("COptionsGeneralPage", PropertyPageClass(), 424), (void*)(delegate*<COptionsGeneralPage*, CDataExchange*, void>)&OptionsGeneralPageDoDataExchange);
		return page;
	}
	internal static COptionsPrintingPage* OptionsPrintingPageInit(COptionsPrintingPage* page) {
		*(int*)page = Vtable(RuntimeClass("COptionsPrintingPage", PropertyPageClass(), 296), (void*)(delegate*<COptionsPrintingPage*, CDataExchange*, void>)&OptionsPrintingPageDoDataExchange);
		return page;
	}
	internal static COptionsResultsPage* OptionsResultsPageInit(COptionsResultsPage* page) {
		*(int*)page = Vtable(RuntimeClass("COptionsResultsPage", PropertyPageClass(), 292), (void*)(delegate*<COptionsResultsPage*, CDataExchange*, void>)&OptionsResultsPageDoDataExchange);
		return page;
	}
	internal static COptionsScoringPage* OptionsScoringPageInit(COptionsScoringPage* page) {
		*(int*)page = Vtable(RuntimeClass("COptionsScoringPage", PropertyPageClass(), 1316), (void*)(delegate*<COptionsScoringPage*, CDataExchange*, void>)&OptionsScoringPageDoDataExchange);
		return page;
	}
	internal static COptionsSeedingPage* OptionsSeedingPageInit(COptionsSeedingPage* page) {
		*(int*)page = Vtable(RuntimeClass("COptionsSeedingPage", PropertyPageClass(), 196), (void*)(delegate*<COptionsSeedingPage*, CDataExchange*, void>)&OptionsSeedingPageDoDataExchange);
		return page;
	}

	// The scoreboard page edits the scoreboard of the grid's selected row:
	// OptionsScoreboardPageStoreSettings takes the controls' values,
	// OptionsScoreboardPageShowSettings shows them and applies the enabling rules.
	internal static void OptionsScoreboardPageStoreSettings(COptionsScoreboardPage* page) => CWndUpdateData((CWnd*)page, 1);
	internal static void OptionsScoreboardPageShowSettings(COptionsScoreboardPage* page) {
		CWndUpdateData((CWnd*)page, 0);
		OptionsScoreboardPageEnableLinkFields(page);
		OptionsScoreboardPageEnableCheckedFields(page);
	}

	/// <summary>
	/// Applies a link setting: "port,baud,data,parity,stop[,repeat]" for a serial port (data bits
	/// 8..4, parity N O E M S, stop bits 1 1.5 2) or "index,address,port" for a network link
	/// (index below 0); modified is the page's new modified flag.
	/// </summary>
	internal static void OptionsScoreboardPageApplyLinkSetting(COptionsScoreboardPage* page, CStringEx* setting, int modified) {
		string[] f = Str(setting).Split(',');
		if (!int.TryParse(f[0], out int port)) return;
		OptionsScoreboardPageSetPort(page, port);
		if (port >= 0 && f.Length >= 5 && int.TryParse(f[1], out int baud)) {
			OptionsScoreboardPageSetBaudRate(page, baud);
			OptionsScoreboardPageSetDataBits(page, "87654".IndexOf(f[2]));
			OptionsScoreboardPageSetParity(page, "NOEMS".IndexOf(f[3]));
			OptionsScoreboardPageSetStopBits(page, System.Array.IndexOf(new[] { "1", "1.5", "2" }, f[4]));
		} else if (port < 0 && f.Length == 3 && ushort.TryParse(f[2], out ushort number)) {
			SetStr((ATL.CStringT*)((nint)page + 2580), f[1]);
			OptionsScoreboardPageSetNetworkPort(page, number);
		}
		CPropertyPageSetModified((CPropertyPage*)page, modified);
	}

	// The serial settings are for a serial port (selections 1 up to the count at +1280), the
	// address and port number for the network entries after them; entry 0 uses neither.
	internal static void OptionsScoreboardPageEnableLinkFields(COptionsScoreboardPage* page) {
		int selection = SendMessageW(*(int*)((nint)page + 2032), 327u, 0u, 0), count = *(int*)((nint)page + 1280);
		int serial = selection > 0 && selection < count ? 1 : 0, network = selection >= count && count > 0 ? 1 : 0;
		foreach (int id in new[] { 1337, 1339, 1338, 1340 }) CWndEnableWindow(CWndGetDlgItem((CWnd*)page, id), serial);
		CWndEnableWindow(CWndGetDlgItem((CWnd*)page, 1349), network);
		CWndEnableWindow(CWndGetDlgItem((CWnd*)page, 1348), network);
	}

	internal static CRuntimeClass* OptionsSheetGetThisClass() => RuntimeClass("COptionsSheet", PropertySheetClass());

	// The print dialogs' radio handlers: the entries dialog has one enabling set per kind.
	internal static void PrintEntriesDlgEnableControls(CPrintEntriesDlg* dlg, int kind) {
		switch (kind) {
			case 0: PrintEntriesDlgApplyFirstKind(dlg); break;
			case 1: PrintEntriesDlgApplySecondKind(dlg); break;
			case 2: PrintEntriesDlgApplyThirdKind(dlg); break;
		}
	}

	// The others: the grid is for the third choice of the second group (the chosen items, as the
	// entries dialog's grid is editable only then); their options are for the first kind only.
	static void PrintChoice(CWnd* dlg, int grid, int second, int kind, params int[] options) {
		CWndEnableWindow(CWndGetDlgItem(dlg, grid), second == 2 ? 1 : 0);
		foreach (int id in options) CWndEnableWindow(CWndGetDlgItem(dlg, id), kind == 0 ? 1 : 0);
	}
	internal static void PrintEventsDlgEnableControls(CPrintEventsDlg* dlg, int kind, int second) => PrintChoice((CWnd*)dlg, 1130, second, kind, 1414, 1424, 1425);
	internal static void PrintFieldScoreSheetsDlgEnableControls(CPrintFieldScoreSheetsDlg* dlg, int kind, int second) => PrintChoice((CWnd*)dlg, 1162, second, kind, 1173, 1479);
	internal static void PrintFinishLineSheetsDlgEnableControls(CPrintFinishLineSheetsDlg* dlg, int kind, int second) => PrintChoice((CWnd*)dlg, 1120, second, kind, 1134, 1135);
	internal static void PrintMeetProgramDlgEnableControls(CPrintMeetProgramDlg* dlg, int kind, int second) => PrintChoice((CWnd*)dlg, 1390, second, kind, 1417, 1409, 1410, 1411);
	// The results dialog has an enabling set for each of its five kinds.
	internal static void PrintResultsDlgEnableControls(CPrintResultsDlg* dlg, int kind, int second) {
		PrintChoice((CWnd*)dlg, 1109, second, kind);
		switch (kind) {
			case 0: PrintResultsDlgApplyFirstKind(dlg); break;
			case 1: PrintResultsDlgApplySecondKind(dlg); break;
			case 2: PrintResultsDlgApplyThirdKind(dlg); break;
			case 3: PrintResultsDlgApplyFourthKind(dlg); break;
			case 4: PrintResultsDlgApplyFifthKind(dlg); break;
		}
	}
}
