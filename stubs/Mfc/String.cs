// Stand-in for ATL's CString (ATL.bb, with its base ATL.bd): a 4-byte handle to characters kept
// in the arena, with the length and capacity in the 8 bytes before them. A zero handle is the empty
// string, so a zeroed record holds empty strings.
using ATL;

internal unsafe partial class Module1 {
	static char* nilString;

	internal static string Str(void* s) {
		int h = *(int*)s;
		return h == 0 ? "" : new string((char*)h, 0, *(int*)(h - 8));
	}

	internal static void SetStr(void* s, string v) {
		int h = *(int*)s;
		if (h == 0 && v.Length == 0) return;
		if (h == 0 || *(int*)(h - 4) < v.Length) {
			if (h != 0) delete((void*)(h - 8));
			int capacity = v.Length < 8 ? 8 : v.Length * 2;
			byte* block = (byte*)@new((uint)(8 + 2 * capacity + 2));
			*(int*)(block + 4) = capacity;
			h = (int)(block + 8);
			*(int*)s = h;
		}
		for (int i = 0; i < v.Length; i++) ((char*)h)[i] = v[i];
		((char*)h)[v.Length] = '\0';
		*(int*)(h - 8) = v.Length;
	}

	internal static bb* CStringInit(bb* s) { *(int*)s = 0; return s; }
	internal static bb* CStringInit(bb* s, bb* src) { *(int*)s = 0; SetStr(s, Str(src)); return s; }
	internal static bb* CStringInit(bb* s, char* src) { *(int*)s = 0; SetStr(s, new string(src)); return s; }

	internal static void CStringDestroy(bb* s) {
		if (*(int*)s != 0) delete((void*)(*(int*)s - 8));
		*(int*)s = 0;
	}

	internal static char* CStringGetString(bd* s) {
		if (*(int*)s != 0) return (char*)*(int*)s;
		if (nilString == null) nilString = (char*)@new(2);
		return nilString;
	}
	internal static char* CStringGetString(CStringEx* s) => CStringGetString((bd*)s);

	internal static void CStringEmpty(bd* s) => SetStr(s, "");
	internal static int CStringGetLength(bd* s) => *(int*)s == 0 ? 0 : *(int*)(*(int*)s - 8);
	internal static bool CStringIsEmpty(bd* s) => CStringGetLength(s) == 0;
	internal static bool CStringIsEmpty(CStringEx* s) => CStringGetLength((bd*)s) == 0;

	internal static bb* CStringAssign(bb* s, bb* src) { SetStr(s, Str(src)); return s; }
	internal static bb* CStringAssign(bb* s, char* src) { SetStr(s, src == null ? "" : new string(src)); return s; }
	internal static CStringEx* CStringAssign(CStringEx* s, CStringEx* src) { SetStr(s, Str(src)); return s; }

	internal static bb* CStringAppend(bb* s, char c) { SetStr(s, Str(s) + c); return s; }
	internal static bb* CStringAppend(bb* s, bd* src) { SetStr(s, Str(s) + Str(src)); return s; }

	internal static int CStringFind(bb* s, char c, int start) => start < 0 || start > CStringGetLength((bd*)s) ? -1 : Str(s).IndexOf(c, start);
	internal static int CStringReverseFind(bb* s, char c) => Str(s).LastIndexOf(c);

	// Format with one string argument: each %s (or %ls) takes it, %% gives '%'.
	internal static void CStringFormat(bb* s, char* format, ushort* arg) {
		string f = new string(format), a = new string((char*)arg), r = "";
		for (int i = 0; i < f.Length; i++) {
			if (f[i] != '%' || i + 1 == f.Length) { r += f[i]; continue; }
			if (f[i + 1] == 'l' && i + 2 < f.Length && f[i + 2] == 's') i++;
			r += f[++i] == 's' ? a : f[i].ToString();
		}
		SetStr(s, r);
	}

	internal static char CStringGetAt(bd* s, int i) {
		if (i < 0 || i >= CStringGetLength(s)) AfxThrowInvalidArgException();
		return ((char*)*(int*)s)[i];
	}
	internal static void CStringSetAt(bd* s, int i, char c) {
		if (i < 0 || i >= CStringGetLength(s)) AfxThrowInvalidArgException();
		((char*)*(int*)s)[i] = c;
	}

	internal static int CStringDelete(bb* s, int index, int count) {
		string v = Str(s);
		if (index < 0) index = 0;
		if (index < v.Length && count > 0) SetStr(s, v.Remove(index, System.Math.Min(count, v.Length - index)));
		return CStringGetLength((bd*)s);
	}
	internal static int CStringInsert(bb* s, int index, char c) => CStringInsert(s, index, c.ToString());
	internal static int CStringInsert(bb* s, int index, char* text) => CStringInsert(s, index, new string(text));
	static int CStringInsert(bb* s, int index, string text) {
		string v = Str(s);
		SetStr(s, v.Insert(index < 0 ? 0 : index > v.Length ? v.Length : index, text));
		return CStringGetLength((bd*)s);
	}

	internal static int CStringCompare(bb* s, char* other) => System.Math.Sign(string.CompareOrdinal(Str(s), new string(other)));
	internal static int CStringCompare(CStringEx* s, char* other) => CStringCompare((bb*)s, other);
}
