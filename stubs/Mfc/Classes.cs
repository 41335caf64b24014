// Stand-in for MFC's run-time classes, message maps, the objects' vtables, data exchange and the
// two MFC arrays the module calls. A CRuntimeClass holds its name (+0), object size (+4) and base
// class (+12); an object's +0 points to its vtable, whose +0 is its run-time class and whose next
// slots index the functions DoDataExchange (1) and OnUpdate (2) in a managed table, because a
// function's address does not fit the module's 32-bit pointers. A message map holds its base map
// (+0) and its entries (+4, ended by a zero entry).
using System;
using System.Collections.Generic;
using ATL;

internal unsafe partial class Module1 {
	static readonly Dictionary<string, int> classes = new Dictionary<string, int>();
	static readonly List<IntPtr> vfuncs = new List<IntPtr> { IntPtr.Zero };

	internal static CRuntimeClass* RuntimeClass(string name, CRuntimeClass* baseClass, int size = 0) {
		lock (classes) {
			if (!classes.TryGetValue(name, out int c)) {
				c = (int)@new(16);
				var n = (CStringT*)@new(4);
				SetStr(n, name);
				*(int*)c = *(int*)n;
				*(int*)(c + 4) = size;
				*(int*)(c + 12) = (int)baseClass;
				classes[name] = c;
			}
			return (CRuntimeClass*)c;
		}
	}

	internal static CRuntimeClass* ObjectClass() => RuntimeClass("CObject", null);
	static CRuntimeClass* CmdTargetClass() => RuntimeClass("CCmdTarget", ObjectClass());
	static CRuntimeClass* WndClass() => RuntimeClass("CWnd", CmdTargetClass());
	internal static CRuntimeClass* FrameWndClass() => RuntimeClass("CFrameWnd", WndClass());
	internal static CRuntimeClass* DialogClass() => RuntimeClass("CDialog", WndClass());
	internal static CRuntimeClass* WinThreadClass() => RuntimeClass("CWinThread", CmdTargetClass());
	internal static CRuntimeClass* ProgressCtrlClass() => RuntimeClass("CProgressCtrl", WndClass());
	internal static CRuntimeClass* FormViewClass() => RuntimeClass("CFormView", RuntimeClass("CView", WndClass()));
	internal static CRuntimeClass* MDIChildWndClass() => RuntimeClass("CMDIChildWnd", FrameWndClass());
	internal static CRuntimeClass* MDIFrameWndClass() => RuntimeClass("CMDIFrameWnd", FrameWndClass());
	internal static CRuntimeClass* DocumentClass() => RuntimeClass("CDocument", CmdTargetClass());
	internal static CRuntimeClass* PropertyPageClass() => RuntimeClass("CPropertyPage", DialogClass());
	internal static CRuntimeClass* PropertySheetClass() => RuntimeClass("CPropertySheet", WndClass());

	internal static bool IsKindOf(CObject* obj, CRuntimeClass* cls) {
		if (obj == null || *(int*)obj == 0) return false;
		for (int c = *(int*)*(int*)obj; c != 0; c = *(int*)(c + 12)) if (c == (int)cls) return true;
		return false;
	}
	internal static CObject* AfxDynamicDownCast(CRuntimeClass* cls, CObject* obj) => IsKindOf(obj, cls) ? obj : null;

	static readonly Dictionary<int, int> vtables = new Dictionary<int, int>();
	// The vtable of a class: one per class, kept for the program's life.
	internal static int Vtable(CRuntimeClass* cls, void* doDataExchange = null, void* onUpdate = null) {
		lock (vtables) {
			if (!vtables.TryGetValue((int)cls, out int v)) {
				v = (int)@new(12);
				*(int*)v = (int)cls;
				vfuncs.Add((IntPtr)doDataExchange);
				*(int*)(v + 4) = vfuncs.Count - 1;
				vfuncs.Add((IntPtr)onUpdate);
				*(int*)(v + 8) = vfuncs.Count - 1;
				vtables[(int)cls] = v;
			}
			return v;
		}
	}
	static IntPtr VirtualOf(CObject* obj, int slot) => *(int*)obj == 0 ? IntPtr.Zero : vfuncs[*(int*)(*(int*)obj + 4 * slot)];

	static readonly Dictionary<string, int> maps = new Dictionary<string, int>();
	internal static AFX_MSGMAP* MessageMap(string owner, AFX_MSGMAP* baseMap) {
		lock (maps) {
			if (!maps.TryGetValue(owner, out int m)) {
				m = (int)@new(8);
				*(int*)m = (int)baseMap;
				*(int*)(m + 4) = (int)@new(24);
				maps[owner] = m;
			}
			return (AFX_MSGMAP*)m;
		}
	}
	// The MFC classes' own maps, each chained to its base class's.
	internal static AFX_MSGMAP* MfcMessageMap(string mfcClass) {
		string baseClass;
		switch (mfcClass) {
			case "CCmdTarget": return MessageMap(mfcClass, null);
			case "CWnd": case "CDocument": case "CWinThread": baseClass = "CCmdTarget"; break;
			case "CWinApp": baseClass = "CWinThread"; break;
			case "CFormView": baseClass = "CView"; break;
			case "CPropertyPage": baseClass = "CDialog"; break;
			case "CMDIChildWnd": case "CMDIFrameWnd": baseClass = "CFrameWnd"; break;
			default: baseClass = "CWnd"; break;
		}
		return MessageMap(mfcClass, MfcMessageMap(baseClass));
	}

	// Data exchange: +0 is the save flag (controls to fields), +4 the dialog.
	static Wnd DxControl(CDataExchange* dx, int id) {
		var w = W(DlgItem(H((CWnd*)*(int*)((byte*)dx + 4)), id));
		if (w == null) AfxThrowNotSupportedException();
		return w;
	}
	static bool Saving(CDataExchange* dx) => *(int*)dx != 0;
	// CDataExchange::Fail: the user is told, and the exchange stops.
	static void DxFail(CDataExchange* dx, string message) {
		W(H((CWnd*)*(int*)((byte*)dx + 4)))?.Log.Add(new[] { -1, 0, 0 });
		throw new MfcException("CUserException", message.Length);
	}

	internal static void DDX_Control(CDataExchange* dx, int id, CWnd* control) {
		if (H(control) != 0) return;
		DxControl(dx, id);
		CWndAttach(control, DlgItem(H((CWnd*)*(int*)((byte*)dx + 4)), id));
	}
	internal static void DDX_Text(CDataExchange* dx, int id, CStringT* value) {
		var w = DxControl(dx, id);
		if (Saving(dx)) SetStr(value, w.Text); else w.Text = Str(value);
	}
	internal static void DDX_Text(CDataExchange* dx, int id, CString* value) => DDX_Text(dx, id, (CStringT*)value);
	internal static void DDX_Text(CDataExchange* dx, int id, int* value) {
		var w = DxControl(dx, id);
		if (!Saving(dx)) w.Text = (*value).ToString();
		else if (!int.TryParse(w.Text.Trim(), out *value)) DxFail(dx, "Enter an integer.");
	}
	internal static void DDX_Check(CDataExchange* dx, int id, int* value) {
		var w = DxControl(dx, id);
		if (Saving(dx)) *value = w.Check; else w.Check = *value;
	}
	// A radio group runs from its first button through the following siblings until the next
	// button with WS_GROUP (0x20000).
	internal static void DDX_Radio(CDataExchange* dx, int id, int* value) {
		int first = DlgItem(H((CWnd*)*(int*)((byte*)dx + 4)), id);
		DxControl(dx, id);
		if (Saving(dx)) *value = -1;
		int index = 0;
		for (int h = first; h < windows.Count; h++) {
			var w = W(h);
			if (w == null || w.Parent != windows[first].Parent) continue;
			if (h != first && (w.Style & 0x20000) != 0) break;
			if (Saving(dx)) { if (w.Check != 0) *value = index; } else w.Check = index == *value ? 1 : 0;
			index++;
		}
	}
	internal static void DDV_MaxChars(CDataExchange* dx, CStringT* value, int count) {
		if (Saving(dx) && CStringGetLength((CSimpleStringT*)value) > count) DxFail(dx, "Enter no more than " + count + " characters.");
	}
	internal static void DDV_MaxChars(CDataExchange* dx, CString* value, int count) => DDV_MaxChars(dx, (CStringT*)value, count);
	internal static void DDV_MinMaxInt(CDataExchange* dx, int value, int min, int max) {
		if (Saving(dx) && (value < min || value > max)) DxFail(dx, "Enter an integer between " + min + " and " + max + ".");
	}
	internal static void DDV_MinMaxLong(CDataExchange* dx, int value, int min, int max) => DDV_MinMaxInt(dx, value, min, max);
	internal static void DDV_MinMaxDWord(CDataExchange* dx, uint value, uint min, uint max) {
		if (Saving(dx) && (value < min || value > max)) DxFail(dx, "Enter a number between " + min + " and " + max + ".");
	}

	// CObArray::InsertAt and CUIntArray::SetSize over the CArray layout (data +4, size +8,
	// capacity +12, grow step +16).
	internal static void CObArrayInsertAt(CObArray* array, int index, CObject* element, int count) {
		int size = *(int*)((byte*)array + 8);
		if (index < 0 || count < 0) AfxThrowInvalidArgException();
		int newSize = (index >= size ? index : size) + count;
		CUIntArraySetSize((CUIntArray*)array, newSize, -1);
		int* data = (int*)*(int*)((byte*)array + 4);
		if (index < size) memmove(data + index + count, data + index, (uint)(4 * (size - index)));
		for (int i = 0; i < count; i++) data[index + i] = (int)element;
	}
	internal static void CUIntArraySetSize(CUIntArray* array, int newSize, int growBy) {
		if (newSize < 0) AfxThrowInvalidArgException();
		if (growBy >= 0) *(int*)((byte*)array + 16) = growBy;
		int capacity = *(int*)((byte*)array + 12), size = *(int*)((byte*)array + 8);
		// MFC's SetSize frees the buffer and sets the capacity to 0 when the new size is 0; this
		// stub keeps the buffer and only sets the size.
		if (newSize > capacity) {
			int step = *(int*)((byte*)array + 16);
			if (step <= 0) step = Math.Min(1024, Math.Max(4, size / 8));
			int newCapacity = Math.Max(newSize, capacity + step);
			int* data = (int*)@new((uint)(4 * newCapacity));
			if (size > 0) memmove(data, (void*)*(int*)((byte*)array + 4), (uint)(4 * size));
			delete((void*)*(int*)((byte*)array + 4));
			*(int*)((byte*)array + 4) = (int)data;
			*(int*)((byte*)array + 12) = newCapacity;
		} else if (newSize > size) {
			// MFC zeroes every added element; here only growth within the capacity is zeroed, and
			// after a reallocation the slots from the old size on stay as the new allocation gives
			// them.
			for (int i = size; i < newSize; i++) ((int*)*(int*)((byte*)array + 4))[i] = 0;
		}
		*(int*)((byte*)array + 8) = newSize;
	}

	/// <summary>
	/// MFC's destructor releases the held dispatch interface when auto-release is set; this stub
	/// only zeroes the first field.
	/// </summary>
	internal static void COleDispatchDriverDestroy(COleDispatchDriver* driver) => *(int*)driver = 0;
	internal static void ContainerOrphanAll(std._Container_base0* container) { }
}
