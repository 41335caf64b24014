// Stand-in for the Win32 window manager and the MFC window, dialog, view and frame members that
// the module calls. Nothing is drawn: a window handle is an index into a table of plain records
// (class, text, parent, control id, style, enabled and visible state, check state, list items and
// selection, position), and the messages the module sends act on those records. Every sent or
// posted message is also logged on its window.
using System;
using System.Collections.Generic;

internal class Wnd {
	public string Class, Text = "";
	public int Parent, Id, Object, Style, Check, Font, Timer, Invalidated, X, Y, Cx, Cy;
	public int Sel = -1, Lower, Upper = 100, Pos, Step = 10, DialogResult;
	public bool Enabled = true, Alive = true;
	public readonly List<string> Items = new List<string>();
	public readonly HashSet<int> Selected = new HashSet<int>();
	public readonly List<int[]> Log = new List<int[]>();
	public bool Visible => (Style & 0x10000000) != 0;
}

internal unsafe partial class Module1 {
	internal static readonly List<Wnd> windows = new List<Wnd> { null };
	static readonly Queue<int[]> posted = new Queue<int[]>();
	internal static int captureWnd, focusWnd, waitCursor, lastBeep;
	static uint cursor;

	internal static Wnd W(int h) => h > 0 && h < windows.Count && windows[h].Alive ? windows[h] : null;

	/// <summary>
	/// No creation message such as WM_CREATE is sent, unlike CreateWindowEx. The record only takes
	/// the next handle, with the given class, text, style, parent and id.
	/// </summary>
	internal static int CreateWindowExW(uint exStyle, string className, string text, uint style, int parent, int id) {
		lock (windows) {
			windows.Add(new Wnd { Class = className, Text = text, Style = (int)style, Parent = parent, Id = id });
			return windows.Count - 1;
		}
	}

	// CWnd::Attach: the object keeps the handle at +32 and the table points back at the object.
	internal static void CWndAttach(CWnd* wnd, int h) {
		*(int*)((byte*)wnd + 32) = h;
		W(h).Object = (int)wnd;
	}

	static int H(CWnd* wnd) => wnd == null ? 0 : *(int*)((byte*)wnd + 32);

	internal static int IsWindow(int h) => W(h) != null ? 1 : 0;
	internal static int GetParent(int h) => W(h)?.Parent ?? 0;
	internal static int EnableWindow(int h, int enable) {
		var w = W(h);
		if (w == null) return 0;
		bool wasDisabled = !w.Enabled;
		w.Enabled = enable != 0;
		return wasDisabled ? 1 : 0;
	}
	internal static int InvalidateRect(int h, void* rect, int erase) => InvalidateRect(h, 0, erase);
	internal static int InvalidateRect(int h, int rect, int erase) {
		var w = W(h);
		if (w != null) w.Invalidated++;
		return w != null ? 1 : 0;
	}
	/// <summary>
	/// The flags, rectangle and region are ignored, and every call counts one invalidation.
	/// RedrawWindow invalidates only when RDW_INVALIDATE is among its flags.
	/// </summary>
	internal static int RedrawWindow(int h, int rect, int region, uint flags) => InvalidateRect(h, 0, 1);

	internal static int PostMessageW(int h, uint msg, uint wParam, int lParam) {
		if (W(h) == null) return 0;
		lock (posted) posted.Enqueue(new[] { h, (int)msg, (int)wParam, lParam });
		return 1;
	}

	// CWinApp::Run: delivers the posted messages until none is left.
	internal static int RunMessageLoop() {
		// The loop returns 0 as soon as the queue is empty, where CWinApp::Run would wait for
		// further messages until WM_QUIT.
		for (;;) {
			int[] m;
			lock (posted) {
				if (posted.Count == 0) return 0;
				m = posted.Dequeue();
			}
			SendMessageW(m[0], (uint)m[1], (uint)m[2], m[3]);
		}
	}

	internal static int SendMessageW(HWND__* h, uint msg, uint wParam, int lParam) => SendMessageW((int)h, msg, wParam, lParam);
	internal static int SendMessageW(int h, uint msg, uint wParam, int lParam) {
		var w = W(h);
		if (w == null) return 0;
		w.Log.Add(new[] { (int)msg, (int)wParam, lParam });
		int old;
		switch (msg) {
			case 16: DestroyWindow(h); return 0;                               // WM_CLOSE
			case 48: w.Font = (int)wParam; if (lParam != 0) w.Invalidated++; return 0; // WM_SETFONT
			case 0xF0: return w.Check;                                          // BM_GETCHECK
			case 0xF1: w.Check = (int)wParam; return 0;                         // BM_SETCHECK
			case 0x143: case 0x180: w.Items.Add(new string((char*)lParam)); return w.Items.Count - 1; // CB_/LB_ADDSTRING
			case 0x146: case 0x18B: return w.Items.Count;                       // CB_/LB_GETCOUNT
			case 0x147: case 0x188: return w.Sel;                               // CB_/LB_GETCURSEL
			case 0x14E: case 0x186:                                             // CB_/LB_SETCURSEL
				w.Sel = wParam < w.Items.Count ? (int)wParam : -1;
				return w.Sel;
			case 0x14B: case 0x184: w.Items.Clear(); w.Selected.Clear(); w.Sel = -1; return 0; // CB_/LB_RESETCONTENT
			case 0x100C:                                                        // LVM_GETNEXTITEM, LVNI_SELECTED
				for (int i = (int)wParam + 1; i < w.Items.Count; i++) if (w.Selected.Contains(i)) return i;
				return -1;
			case 0x1032: return w.Selected.Count;                               // LVM_GETSELECTEDCOUNT
			case 1026: old = w.Pos; w.Pos = Math.Max(w.Lower, Math.Min(w.Upper, (int)wParam)); return old; // PBM_SETPOS, kept in the range
			case 1028: old = w.Step; w.Step = (int)wParam; return old;          // PBM_SETSTEP
			case 1029:                                                          // PBM_STEPIT
				old = w.Pos;
				w.Pos += w.Step;
				if (w.Pos > w.Upper) w.Pos = w.Lower + (w.Pos - w.Upper);
				return old;
			case 1030: w.Lower = (int)wParam; w.Upper = lParam; return 0;      // PBM_SETRANGE32
			case 1127: w.Text = new string((char*)lParam); return 0;            // BFFM_SETSELECTIONW
		}
		// Any other message is only logged and gives 0, where a real window's procedure would
		// handle it.
		return 0;
	}

	internal static int GetCapture() => captureWnd;
	internal static int ReleaseCapture() { captureWnd = 0; return 1; }
	internal static uint SetCursor(uint c) { uint old = cursor; cursor = c; return old; }
	/// <summary>
	/// No key ever reads as down or toggled here, while the real call reports the keyboard state.
	/// </summary>
	internal static short GetKeyState(int key) => 0;
	/// <summary>
	/// Only the id is kept, and no WM_TIMER is ever posted, unlike Win32, which sends one each time
	/// the elapse runs out.
	/// </summary>
	internal static uint SetTimer(int h, uint id, uint elapse, void* proc) { W(h).Timer = (int)id; return id; }
	internal static int KillTimer(int h, uint id) {
		var w = W(h);
		if (w == null || w.Timer != (int)id) return 0;
		w.Timer = 0;
		return 1;
	}
	internal static int MessageBeep(uint type) { lastBeep = (int)type; return 1; }
	// No one answers a message box here: it is logged on the owner and taken as OK.
	internal static int MessageBoxW(HWND__* owner, char* text, char* caption, uint type) {
		W((int)owner)?.Log.Add(new[] { -1, (int)text, (int)caption });
		return 1;
	}

	// Device contexts and palettes: the display has no palette, so realizing one changes nothing.
	static readonly Dictionary<int, int> dcPalettes = new Dictionary<int, int>();
	static int lastDc;
	internal static int GetDC(int h) => ++lastDc;
	internal static int ReleaseDC(int h, int dc) {
		dcPalettes.Remove(dc);
		return 1;
	}
	internal static uint RealizePalette(int dc) => 0;
	internal static CDC* CDCFromHandle(int dc) {
		// Each call makes a new object holding the handle at +4, unlike MFC, which gives back the
		// one CDC mapped to that handle.
		var p = (CDC*)@new(8);
		*(int*)((byte*)p + 4) = dc;
		return p;
	}
	internal static CPalette* CDCSelectPalette(CDC* dc, CPalette* palette, int forceBackground) {
		int h = *(int*)((byte*)dc + 4);
		dcPalettes.TryGetValue(h, out int old);
		dcPalettes[h] = (int)palette;
		return (CPalette*)old;
	}
	internal static int CGdiObjectDeleteObject(CGdiObject* obj) {
		int had = *(int*)((byte*)obj + 4);
		*(int*)((byte*)obj + 4) = 0;
		return had != 0 ? 1 : 0;
	}

	// CWnd members.
	internal static int CWndDefault(CWnd* wnd) => 0;
	internal static CWnd* CWndFromHandle(int h) {
		var w = W(h);
		if (w == null) return null;
		if (w.Object == 0) {
			var temp = (CWnd*)@new(64);
			CWndAttach(temp, h);
		}
		return (CWnd*)w.Object;
	}
	internal static void CWndGetWindowText(CWnd* wnd, ATL.CStringT* text) => SetStr(text, W(H(wnd))?.Text ?? "");
	internal static CWnd* CWndSetFocus(CWnd* wnd) {
		int old = focusWnd;
		// Focus only moves in this field: no WM_KILLFOCUS or WM_SETFOCUS is sent, as Win32 sends
		// them.
		focusWnd = H(wnd);
		return CWndFromHandle(old);
	}
	internal static int CWndPreTranslateMessage(CWnd* wnd, tagMSG* msg) => 0;
	internal static int DestroyWindow(int h) {
		var w = W(h);
		if (w == null) return 0;
		// Only this window is marked dead and its children stay alive here, while Win32 also
		// destroys the child windows and sends WM_DESTROY.
		w.Alive = false;
		if (w.Object != 0) *(int*)(w.Object + 32) = 0;
		return 1;
	}
	internal static int CWndDestroyWindow(CWnd* wnd) => DestroyWindow(H(wnd));
	internal static void CWndDestroy(CWnd* wnd) => DestroyWindow(H(wnd));
	internal static void CWndMoveWindow(CWnd* wnd, int x, int y, int cx, int cy, int repaint) {
		var w = W(H(wnd));
		if (w == null) return;
		// Only the record's fields change here, while Win32's MoveWindow also sends WM_MOVE and
		// WM_SIZE.
		w.X = x; w.Y = y; w.Cx = cx; w.Cy = cy;
		if (repaint != 0) w.Invalidated++;
	}
	// SWP_NOSIZE 1 and SWP_NOMOVE 2 keep the size or the position.
	internal static int CWndSetWindowPos(CWnd* wnd, CWnd* insertAfter, int x, int y, int cx, int cy, uint flags) {
		var w = W(H(wnd));
		if (w == null) return 0;
		if ((flags & 2) == 0) { w.X = x; w.Y = y; }
		if ((flags & 1) == 0) { w.Cx = cx; w.Cy = cy; }
		return 1;
	}
	// Centers the window over its parent, or over a 1024 x 768 screen.
	internal static void CWndCenterWindow(CWnd* wnd, CWnd* alternate) {
		var w = W(H(wnd));
		if (w == null) return;
		var p = W(alternate != null ? H(alternate) : w.Parent);
		int pw = p?.Cx ?? 1024, ph = p?.Cy ?? 768;
		w.X = (p?.X ?? 0) + (pw - w.Cx) / 2;
		w.Y = (p?.Y ?? 0) + (ph - w.Cy) / 2;
	}
	// SW_HIDE is 0; any other command shows the window. Returns whether it was visible.
	internal static int CWndShowWindow(CWnd* wnd, void* showCommand) {
		var w = W(H(wnd));
		if (w == null) return 0;
		bool was = w.Visible;
		w.Style = showCommand == null ? w.Style & ~0x10000000 : w.Style | 0x10000000;
		return was ? 1 : 0;
	}
	internal static int CWndModifyStyle(CWnd* wnd, uint remove, uint add, uint flags) {
		var w = W(H(wnd));
		if (w == null) return 0;
		int old = w.Style;
		w.Style = (int)(((uint)w.Style & ~remove) | add);
		return old != w.Style ? 1 : 0;
	}
	static int DlgItem(int dialog, int id) {
		for (int h = 1; h < windows.Count; h++) if (W(h) != null && windows[h].Parent == dialog && windows[h].Id == id) return h;
		return 0;
	}
	internal static CWnd* CWndGetDlgItem(CWnd* wnd, int id) => CWndFromHandle(DlgItem(H(wnd), id));
	internal static int CWndEnableWindow(CWnd* wnd, int enable) => EnableWindow(H(wnd), enable);
	internal static int CWndIsWindowEnabled(CWnd* wnd) => W(H(wnd))?.Enabled == true ? 1 : 0;
	internal static int CWndIsDlgButtonChecked(CWnd* wnd, int id) => W(DlgItem(H(wnd), id))?.Check ?? 0;
	internal static int CWndOnCommand(CWnd* wnd, uint wParam, int lParam) => 0;
	internal static CFrameWnd* CWndGetParentFrame(CWnd* wnd) {
		for (int h = W(H(wnd))?.Parent ?? 0; W(h) != null; h = windows[h].Parent) {
			var o = (CObject*)windows[h].Object;
			if (o != null && IsKindOf(o, FrameWndClass())) return (CFrameWnd*)o;
		}
		return null;
	}

	// Accessibility: the window's children are its accessible children, named by their text.
	internal static int CWndGetAccChildCount(CWnd* wnd) {
		int n = 0;
		for (int h = 1; h < windows.Count; h++) if (W(h)?.Parent == H(wnd)) n++;
		return n;
	}
	internal static int CWndGetAccChild(CWnd* wnd, tagVARIANT child, IDispatch** dispatch) { *dispatch = null; return 1; }
	internal static int CWndGetAccName(CWnd* wnd, tagVARIANT child, char** name) {
		var text = (ATL.CStringT*)@new(4);
		SetStr(text, W(H(wnd))?.Text ?? "");
		*name = CStringGetString((ATL.CSimpleStringT*)text);
		return 0;
	}
	internal static int CWndAccLocation(CWnd* wnd, tagVARIANT child, int* left, int* top, int* width, int* height) {
		var w = W(H(wnd));
		*left = w?.X ?? 0; *top = w?.Y ?? 0; *width = w?.Cx ?? 0; *height = w?.Cy ?? 0;
		return w != null ? 0 : 1;
	}
	// The hit is the window itself (VT_I4, CHILDID_SELF) when the point lies inside it.
	internal static int CWndAccHitTest(CWnd* wnd, int x, int y, tagVARIANT* hit) {
		var w = W(H(wnd));
		bool inside = w != null && x >= w.X && x < w.X + w.Cx && y >= w.Y && y < w.Y + w.Cy;
		*(short*)hit = (short)(inside ? 3 : 0);
		*(int*)((byte*)hit + 8) = 0;
		return inside ? 0 : 1;
	}
	internal static void* CWndGetControlUnknown(CWnd* wnd) => null;
	internal static void CCmdTargetBeginWaitCursor(CCmdTarget* target) => waitCursor++;
	internal static void CCmdTargetEndWaitCursor(CCmdTarget* target) => waitCursor--;

	// UpdateData runs the window's DoDataExchange (vtable slot 1); a failed validation gives 0.
	internal static int CWndUpdateData(CWnd* wnd, int save) {
		var dx = (CDataExchange*)@new(8);
		*(int*)dx = save;
		*(int*)((byte*)dx + 4) = (int)wnd;
		try {
			var fn = VirtualOf((CObject*)wnd, 1);
			if (fn != IntPtr.Zero) ((delegate*<CWnd*, CDataExchange*, void>)fn)(wnd, dx);
			return 1;
		} catch (MfcException e) when (e.Kind == "CUserException") {
			return 0;
		} finally {
			delete(dx);
		}
	}

	// Dialogs end with their result kept on the window, which is then destroyed.
	internal static void EndDialog(CDialog* dlg, int result) {
		var w = W(H((CWnd*)dlg));
		if (w != null) w.DialogResult = result;
		DestroyWindow(H((CWnd*)dlg));
	}
	internal static void CDialogOnOK(CDialog* dlg) { if (CWndUpdateData((CWnd*)dlg, 1) != 0) EndDialog(dlg, 1); }
	internal static void CDialogOnCancel(CDialog* dlg) => EndDialog(dlg, 2);
	internal static int CDialogPreTranslateMessage(CDialog* dlg, tagMSG* msg) => 0;
	internal static void CDialogDestroy(CDialog* dlg) => DestroyWindow(H((CWnd*)dlg));

	// Views, frames and the document.
	internal static int CViewDoPreparePrinting(CView* view, CPrintInfo* info) => 0;
	internal static int CMDIChildWndPreCreateWindow(CMDIChildWnd* frame, tagCREATESTRUCTW* cs) => 1;
	internal static int CMDIFrameWndPreCreateWindow(CMDIFrameWnd* frame, tagCREATESTRUCTW* cs) => 1;
	internal static void CFrameWndDestroy(CFrameWnd* frame) => DestroyWindow(H((CWnd*)frame));
	internal static uint CViewOnDragEnter(CView* view, COleDataObject* data, uint keyState, CPoint point) => 0;
	internal static uint CViewOnDragOver(CView* view, COleDataObject* data, uint keyState, CPoint point) => 0;
	internal static int CViewOnDrop(CView* view, COleDataObject* data, uint dropEffect, CPoint point) => 0;
	internal static int CViewOnCreate(CView* view, tagCREATESTRUCTW* cs) => 0;

	static readonly Dictionary<int, List<int>> docViews = new Dictionary<int, List<int>>();
	// CDocument::AddView: the view's document pointer is at +116.
	internal static void DocumentAddView(CDocument* doc, CView* view) {
		if (!docViews.TryGetValue((int)doc, out var views)) docViews[(int)doc] = views = new List<int>();
		views.Add((int)view);
		*(int*)((byte*)view + 116) = (int)doc;
	}
	// CDocument::UpdateAllViews: OnUpdate is vtable slot 2.
	internal static void DocumentUpdateAllViews(CDocument* doc, CView* sender, int hint, CObject* hintObject) {
		if (!docViews.TryGetValue((int)doc, out var views)) return;
		foreach (int v in views.ToArray()) {
			var fn = VirtualOf((CObject*)v, 2);
			if (v != (int)sender && fn != IntPtr.Zero) ((delegate*<CView*, CView*, int, CObject*, void>)fn)((CView*)v, sender, hint, hintObject);
		}
	}

	// Property sheets keep their pages; a page keeps its modified flag.
	internal static readonly Dictionary<int, List<int>> sheetPages = new Dictionary<int, List<int>>();
	internal static readonly HashSet<int> modifiedPages = new HashSet<int>();
	internal static void CPropertySheetAddPage(CPropertySheet* sheet, CPropertyPage* page) {
		if (!sheetPages.TryGetValue((int)sheet, out var pages)) sheetPages[(int)sheet] = pages = new List<int>();
		pages.Add((int)page);
	}
	internal static void CPropertyPageSetModified(CPropertyPage* page, int modified) {
		if (modified != 0) modifiedPages.Add((int)page); else modifiedPages.Remove((int)page);
	}
	internal static void CPropertyPageOnOK(CPropertyPage* page) => CPropertyPageSetModified(page, 0);

	// The module state keeps the running application at +4.
	static void* moduleState;
	internal static void* AfxGetModuleState() => moduleState != null ? moduleState : moduleState = @new(8);
}
