// The program's start: what MFC's start-up and the document template do for this program.
internal unsafe partial class Module1 {
	static int Main() {
		Start();
		return RunMessageLoop();
	}

	/// <summary>
	/// Creates the main frame, the document, the scoreboards and the three views in their frames, and
	/// gives each view its first update (the heat view has no OnUpdate: its default sort fills it).
	/// </summary>
	internal static CMainFrame* Start() {
		// The code gives no size for the main frame; MFC's frame members (to +204) fit in 256 bytes.
		var main = (CMainFrame*)@new(256);
		*(int*)main = Vtable(RuntimeClass("CMainFrame", MDIFrameWndClass()));
		var cs = (tagCREATESTRUCTW*)@new(48);
		*(int*)((nint)cs + 32) = 0x10CF8000; // WS_VISIBLE | WS_OVERLAPPEDWINDOW | FWS_ADDTOTITLE
		MainFramePreCreateWindow(main, cs);
		CWndAttach((CWnd*)main, CreateWindowExW(0, "MDIFrame", "NewDorteNia", (uint)*(int*)((nint)cs + 32), 0, 0));
		CWndMoveWindow((CWnd*)main, 0, 0, 1024, 768, 0);
		var doc = (CDocument*)CreateDorteNiaDoc();
		// The one scoreboards record (its mutex at +188) and the scoreboard text setting.
		gScoreboards = (CScoreboards*)@new(220);
		MutexInit((KMutex*)((nint)gScoreboards + 188));
		gBufferScoreboardOutput = RegistryBoolInit((KRBool*)@new(36));

		var athletes = CreateAthleteView();
		var frame = CreateAthleteViewFrm();
		int h = ChildFrame(main, frame, 0, "Athletes", doc, athletes, 1091);
		Combo(h, (CWnd*)((nint)frame + 508), "All", "Men", "Women");
		Combo(h, (CWnd*)((nint)frame + 624), "All", "Individuals", "Relays");
		var events = CreateEventView();
		ChildFrame(main, CreateEventViewFrm(), 1, "Events", doc, events, 1041);
		var heats = CreateHeatView();
		frame = CreateHeatViewFrm();
		h = ChildFrame(main, frame, 2, "Heats", doc, heats, 1020);
		var toolBar = (CWnd*)HeatViewFrmGetToolBar((CHeatViewFrm*)frame);
		CWndAttach(toolBar, CreateWindowExW(0, "ToolbarWindow32", "", 0x50000000, h, 0xE800));
		SendMessageW(Combo(H(toolBar), (CWnd*)GetHeatToolBarCombo((CHeatToolBar*)toolBar), "Unsorted", "Results", "Start list"), 334, 1, 0);

		AthleteViewOnUpdate((CAthleteView*)athletes, null, 3, null);
		EventViewOnUpdate((CEventView*)events, null, 2, null);
		HeatViewSortDefault((CHeatView*)heats);
		return main;
	}

	// A child frame of the main frame (ids from 0xFF00 on, as the MDI client gives them) holding
	// the view, whose grid window the view's data exchange attaches.
	static int ChildFrame(CMainFrame* main, CObject* frame, int n, string title, CDocument* doc, CObject* view, int gridId) {
		int h = CreateWindowExW(0, "MDIChild", title, 0x50CF0000, H((CWnd*)main), 0xFF00 + n);
		CWndAttach((CWnd*)frame, h);
		DocumentAddView(doc, (CView*)view);
		CWndAttach((CWnd*)view, CreateWindowExW(0, "View", "", 0x50000000, h, 0xE900));
		CreateWindowExW(0, "MFCGridCtrl", "", 0x50000000, H((CWnd*)view), gridId);
		CWndUpdateData((CWnd*)view, 0);
		return h;
	}

	// A drop-down list with its items, the first one selected.
	static int Combo(int parent, CWnd* combo, params string[] items) {
		int h = CreateWindowExW(0, "ComboBox", "", 0x50000003, parent, 0);
		CWndAttach(combo, h);
		var text = (ATL.CStringT*)@new(4);
		foreach (string item in items) {
			SetStr(text, item);
			SendMessageW(h, 0x143, 0, (int)CStringGetString((ATL.CSimpleStringT*)text));
		}
		CStringDestroy(text);
		delete(text);
		SendMessageW(h, 334, 0, 0);
		return h;
	}
}
