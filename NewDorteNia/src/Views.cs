using System;
using System.Collections.Generic;

// The document, the views, their frames and the main frame.
// CDorteNiaDoc beyond the offsets the first commit fixes: the athletes (a CAthlete array) +296,
// the athletes as they were before the last paste +316, and +336 set while those can be restored.
internal unsafe partial class Module1 {
	internal static CAthleteView* AthleteViewInit(CAthleteView* view) {
		*(int*)view = Vtable(RuntimeClass("CAthleteView", FormViewClass()), (delegate*<CAthleteView*, CDataExchange*, void>)&AthleteViewDoDataExchange,
			(delegate*<CAthleteView*, CView*, int, CObject*, void>)&AthleteViewOnUpdate);
		GridConstruct(&view->m_Grid);
		return view;
	}

	/// <summary>
	/// A filter of 0 takes every athlete. Type 1 is an individual athlete, type 2 a relay team (a
	/// record that holds relay athletes).
	/// </summary>
	static bool AthletePasses(CAthlete* ath, int gender, int type) =>
		(gender == 0 || ath->Gender == gender) && (type == 0 || type == (ath->RecentItems.m_nSize > 0 ? 2 : 1));

	/// <summary>
	/// Fills the grid below its header row with the bib, names and affiliation code of each athlete
	/// that passes the frame's filters (AthleteViewOnUpdate has set the row count).
	/// </summary>
	internal static void AthleteViewFillGrid(CAthleteView* view) {
		CGridCtrl* grid = &view->m_Grid;
		var frame = (CAthleteViewFrm*)CWndGetParentFrame((CWnd*)view);
		int gender = (int)GetAthleteGenderFilter(frame), type = (int)GetAthleteTypeFilter(frame), row = 1;
		GridSetColumnCount(grid, 4);
		GridSetFixedCounts(grid, 1, 0);
		GridSetRow(grid, 0, "Bib", "Last name", "First name", "Affiliation");
		AthleteArray* athletes = (AthleteArray*)((nint)view->m_dorteNiaDoc + 296);
		for (int i = 0; i < *(int*)((nint)athletes + 8); i++) {
			CAthlete* ath = AthleteArrayGetAt(athletes, i);
			if (AthletePasses(ath, gender, type)) GridSetRow(grid, row++, Str(&ath->Bib), Str(&ath->LastName), Str(&ath->FirstName), Str(&ath->Affils.AffiliationCode));
		}
	}

	static void GridSetRow(CGridCtrl* grid, int row, params string[] texts) {
		for (int col = 0; col < texts.Length; col++) GridSetItemText(grid, row, col, texts[col]);
	}

	internal static CAthleteViewFrm* AthleteViewFrmInit(CAthleteViewFrm* frame) {
		*(int*)frame = Vtable(RuntimeClass("CAthleteViewFrm", MDIChildWndClass()));
		return frame;
	}

	internal static CEventView* EventViewInit(CEventView* view) {
		*(int*)view = Vtable(RuntimeClass("CEventView", FormViewClass()), (delegate*<CEventView*, CDataExchange*, void>)&EventViewDoDataExchange,
			(delegate*<CEventView*, CView*, int, CObject*, void>)&EventViewOnUpdate);
		GridConstruct((CGridCtrl*)((nint)view + 192));
		return view;
	}

	/// <summary>
	/// Fills the rows of the events from index on (only that one when single), each below the header
	/// row with its number and its count of rounds. The third argument, 0 from every caller, is not
	/// used.
	/// </summary>
	internal static void EventViewFillGrid(CEventView* view, ushort index, int unused, bool single) {
		var grid = (CGridCtrl*)((nint)view + 192);
		var doc = (CDorteNiaDoc*)*(int*)((nint)view + 116);
		int last = single ? index : DorteNiaDocGetEventCount(doc) - 1;
		GridSetColumnCount(grid, 2);
		GridSetFixedCounts(grid, 1, 0);
		GridSetRow(grid, 0, "Event", "Rounds");
		if (*(int*)((nint)grid + 268) < last + 2) GridSetRowCount(grid, last + 2);
		for (int i = index; i <= last; i++) {
			CLEvent* e = EventArrayGetAt((EventArray*)((nint)doc + 256), i);
			GridSetRow(grid, i + 1, GetEventNumber(e).ToString(), GetEventRoundCount(e).ToString());
		}
	}

	internal static CEventViewFrm* EventViewFrmInit(CEventViewFrm* frame) {
		*(int*)frame = Vtable(RuntimeClass("CEventViewFrm", MDIChildWndClass()));
		return frame;
	}

	internal static CHeatView* HeatViewInit(CHeatView* view) {
		*(int*)view = Vtable(RuntimeClass("CHeatView", FormViewClass()), (delegate*<CHeatView*, CDataExchange*, void>)&HeatViewDoDataExchange);
		GridConstruct((CGridCtrl*)((nint)view + 192));
		return view;
	}

	/// <summary>
	/// Sorts the heat's rows by the grid column that the code names, always ascending; the sort
	/// handlers pick the column by the toolbar's mode (mode 1 has the place column, the others not).
	/// </summary>
	internal static void HeatViewSortByColumn(CHeatView* view, int sortBy) {
		var grid = (CGridCtrl*)((nint)view + 192);
		var cell = (CCellID*)@new(8);
		*(int*)((nint)cell + 4) = sortBy;
		GridSetSortColumn(grid, -1);
		GridSortByColumn(grid, cell);
		delete(cell);
	}

	internal static CHeatViewFrm* HeatViewFrmInit(CHeatViewFrm* frame) {
		*(int*)frame = Vtable(RuntimeClass("CHeatViewFrm", MDIChildWndClass()));
		return frame;
	}

	internal static CDorteNiaDoc* DorteNiaDocInit(CDorteNiaDoc* doc) {
		*(int*)doc = Vtable(RuntimeClass("CDorteNiaDoc", DocumentClass()));
		return doc;
	}

	internal static int DorteNiaDocCountAthletes(CDorteNiaDoc* doc, ushort gender, ushort type) {
		int n = 0;
		for (int i = 0; i < *(int*)((nint)doc + 304); i++) if (AthletePasses(AthleteArrayGetAt((AthleteArray*)((nint)doc + 296), i), gender, type)) n++;
		return n;
	}

	internal static void DorteNiaDocCopyAthletes(CDorteNiaDoc* doc) => DorteNiaDocCopyAthletesWithSeparator(doc, '\t');

	/// <summary>
	/// Puts the athletes on the clipboard, a line each: bib, last name, first name, affiliation code
	/// and gender, split by the separator.
	/// </summary>
	internal static void DorteNiaDocCopyAthletesWithSeparator(CDorteNiaDoc* doc, char separator) {
		string text = "";
		for (int i = 0; i < *(int*)((nint)doc + 304); i++) {
			CAthlete* ath = AthleteArrayGetAt((AthleteArray*)((nint)doc + 296), i);
			text += string.Join(separator.ToString(), Str(&ath->Bib), Str(&ath->LastName), Str(&ath->FirstName), Str(&ath->Affils.AffiliationCode), ath->Gender) + "\r\n";
		}
		if (OpenClipboard(0) == 0) return;
		var mem = (char*)@new((uint)(2 * text.Length + 2));
		for (int i = 0; i < text.Length; i++) mem[i] = text[i];
		EmptyClipboard();
		SetClipboardData(13, mem);
		CloseClipboard();
	}

	/// <summary>
	/// Adds the clipboard's lines as athletes after the others (fields as
	/// DorteNiaDocCopyAthletesWithSeparator writes them, split by tab, else ';', else ','), keeping
	/// the athletes from before for undo; hint 4 tells the views.
	/// </summary>
	internal static void DorteNiaDocPasteAthletes(CDorteNiaDoc* doc) {
		if (OpenClipboard(0) == 0) return;
		var mem = (char*)GetClipboardData(13);
		string text = mem == null ? "" : new string(mem);
		CloseClipboard();
		AthleteArray* athletes = (AthleteArray*)((nint)doc + 296), saved = (AthleteArray*)((nint)doc + 316);
		AthleteArrayDestroy(saved);
		CopyAthleteArray(saved, athletes);
		*(int*)((nint)doc + 336) = 1;
		foreach (string line in text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)) {
			string[] f = line.Split(line.IndexOf('\t') >= 0 ? '\t' : line.IndexOf(';') >= 0 ? ';' : ',');
			int n = *(int*)((nint)athletes + 8);
			AthleteArraySetSize(athletes, n + 1, -1);
			CAthlete* ath = AthleteArrayGetAt(athletes, n);
			var fields = new[] { &ath->Bib, &ath->LastName, &ath->FirstName, &ath->Affils.AffiliationCode };
			for (int i = 0; i < fields.Length && i < f.Length; i++) SetStr(fields[i], f[i]);
			if (f.Length > 4) int.TryParse(f[4], out ath->Gender);
		}
		CDocumentSetModifiedFlag((CDocument*)doc, 1);
		DocumentUpdateAllViews((CDocument*)doc, null, 4, null);
	}

	/// <summary>Brings back the athletes from before the last paste, once.</summary>
	internal static void DorteNiaDocUndoPaste(CDorteNiaDoc* doc) {
		if (*(int*)((nint)doc + 336) == 0) return;
		// The two arrays trade their data, size and capacity; the pasted athletes are then freed.
		for (int o = 300; o < 316; o += 4) {
			int t = *(int*)((nint)doc + o);
			*(int*)((nint)doc + o) = *(int*)((nint)doc + o + 20);
			*(int*)((nint)doc + o + 20) = t;
		}
		AthleteArrayDestroy((AthleteArray*)((nint)doc + 316));
		*(int*)((nint)doc + 336) = 0;
		DocumentUpdateAllViews((CDocument*)doc, null, 4, null);
	}

	/// <summary>Tells every view to rebuild (hint 3, on which the athlete and event views both do).</summary>
	internal static void DorteNiaDocRebuildViews(CDorteNiaDoc* doc) => DorteNiaDocUpdateViews(doc, 3);

	/// <summary>Tells every view of a change by its hint (DorteNiaDocNotifyEventAdded passes 1: the event view refreshes its last event).</summary>
	internal static void DorteNiaDocUpdateViews(CDorteNiaDoc* doc, int hint) => DocumentUpdateAllViews((CDocument*)doc, null, hint, null);

	/// <summary>
	/// Tells the views other than the sender (the argument) that the time at +392 changes (hint 5); no
	/// view of the program acts on it.
	/// </summary>
	internal static void nab(CDorteNiaDoc* doc, int sender) => DocumentUpdateAllViews((CDocument*)doc, (CView*)sender, 5, null);

	/// <summary>The same for the time at +398 (hint 6).</summary>
	internal static void nad(CDorteNiaDoc* doc, int sender) => DocumentUpdateAllViews((CDocument*)doc, (CView*)sender, 6, null);

	/// <summary>
	/// The main frame's arrangements of its live child frames in id order (ids from 0xFF00 on, as
	/// the MDI client numbers them) over its client area: MainFrameArrangeStacked one above
	/// another, MainFrameArrangeSideBySide side by side.
	/// </summary>
	internal static void MainFrameArrangeStacked(CMainFrame* frame) => ArrangeFrames(frame, false);
	internal static void MainFrameArrangeSideBySide(CMainFrame* frame) => ArrangeFrames(frame, true);

	static void ArrangeFrames(CMainFrame* frame, bool sideBySide) {
		var children = new List<int>();
		for (int id = 0xFF00; id <= 0xFFFF; id++) {
			var child = CWndGetDlgItem((CWnd*)frame, id);
			if (child != null) children.Add((int)child);
		}
		int n = children.Count;
		GetClientRect(*(int*)((nint)frame + 32), out CSize size);
		for (int i = 0; i < n; i++) {
			var child = (CMDIChildWnd*)children[i];
			if (sideBySide) MainFrameMoveChildFrame(frame, child, i * size.cx / n, 0, size.cx / n, size.cy);
			else MainFrameMoveChildFrame(frame, child, 0, i * size.cy / n, size.cx, size.cy / n);
		}
	}

	static CDorteNiaDoc* PurgeDoc(CPurgeMeetDlg* dlg) => (CDorteNiaDoc*)*(int*)((nint)dlg + 148);

	// The purge of one gender (1 men, 2 women): PurgeMeetDlgClearTeamPoints,
	// PurgeMeetDlgRemoveRelayTeams, PurgeMeetDlgRemoveIndividualAthletes in that order, then
	// PurgeMeetDlgOnPurgeAll removes the events.
	/// <summary>Zeroes that gender's team points in every affiliation (men +16, women +24).</summary>
	internal static void PurgeMeetDlgClearTeamPoints(CPurgeMeetDlg* dlg, int gender) {
		AffiliationArray* affiliations = (AffiliationArray*)((nint)PurgeDoc(dlg) + 276);
		for (int i = 0; i < *(int*)((nint)affiliations + 8); i++) *(double*)((nint)AffiliationArrayGetAt(affiliations, i) + 8 + 8 * gender) = 0;
	}

	/// <summary>Removes that gender's relay teams.</summary>
	internal static void PurgeMeetDlgRemoveRelayTeams(CPurgeMeetDlg* dlg, int gender) => RemoveAthletes(PurgeDoc(dlg), gender, 2);

	/// <summary>Removes that gender's individual athletes.</summary>
	internal static void PurgeMeetDlgRemoveIndividualAthletes(CPurgeMeetDlg* dlg, int gender) => RemoveAthletes(PurgeDoc(dlg), gender, 1);

	static void RemoveAthletes(CDorteNiaDoc* doc, int gender, int type) {
		AthleteArray* athletes = (AthleteArray*)((nint)doc + 296);
		for (int i = *(int*)((nint)athletes + 8) - 1; i >= 0; i--)
			if (AthletePasses(AthleteArrayGetAt(athletes, i), gender, type)) ArrayRemoveAt(athletes, i, 1, 376, &DestroyAthlete);
	}
}
