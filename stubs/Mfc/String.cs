// Stand-in for ATL's CString (ATL.CStringT, with its base ATL.CSimpleStringT): a 4-byte handle to
// characters kept in the arena, with the length and capacity in the 8 bytes before them. A zero
// handle is the empty string, so a zeroed record holds empty strings.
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

	internal static CStringT* CStringInit(CStringT* s) { *(int*)s = 0; return s; }
	internal static CStringT* CStringInit(CStringT* s, CStringT* src) { *(int*)s = 0; SetStr(s, Str(src)); return s; }
	internal static CStringT* CStringInit(CStringT* s, char* src) { *(int*)s = 0; SetStr(s, new string(src)); return s; }

	internal static void CStringDestroy(CStringT* s) {
		if (*(int*)s != 0) delete((void*)(*(int*)s - 8));
		*(int*)s = 0;
	}

	internal static char* CStringGetString(CSimpleStringT* s) {
		if (*(int*)s != 0) return (char*)*(int*)s;
		if (nilString == null) nilString = (char*)@new(2);
		return nilString;
	}
	internal static char* CStringGetString(CStringEx* s) => CStringGetString((CSimpleStringT*)s);

	internal static void CStringEmpty(CSimpleStringT* s) => SetStr(s, "");
	internal static int CStringGetLength(CSimpleStringT* s) => *(int*)s == 0 ? 0 : *(int*)(*(int*)s - 8);
	internal static bool CStringIsEmpty(CSimpleStringT* s) => CStringGetLength(s) == 0;
	internal static bool CStringIsEmpty(CStringEx* s) => CStringGetLength((CSimpleStringT*)s) == 0;

	internal static CStringT* CStringAssign(CStringT* s, CStringT* src) { SetStr(s, Str(src)); return s; }
	internal static CStringT* CStringAssign(CStringT* s, char* src) { SetStr(s, src == null ? "" : new string(src)); return s; }
	internal static CStringEx* CStringAssign(CStringEx* s, CStringEx* src) { SetStr(s, Str(src)); return s; }

	internal static CStringT* CStringAppend(CStringT* s, char c) { SetStr(s, Str(s) + c); return s; }
	internal static CStringT* CStringAppend(CStringT* s, CSimpleStringT* src) { SetStr(s, Str(s) + Str(src)); return s; }

	internal static int CStringFind(CStringT* s, char c, int start) => start < 0 || start > CStringGetLength((CSimpleStringT*)s) ? -1 : Str(s).IndexOf(c, start);
	internal static int CStringReverseFind(CStringT* s, char c) => Str(s).LastIndexOf(c);

	// Format with one string argument: each %s (or %ls) takes it, %% gives '%'.
	internal static void CStringFormat(CStringT* s, char* format, ushort* arg) {
		string f = new string(format), a = new string((char*)arg), r = "";
		for (int i = 0; i < f.Length; i++) {
			if (f[i] != '%' || i + 1 == f.Length) { r += f[i]; continue; }
			if (f[i + 1] == 'l' && i + 2 < f.Length && f[i + 2] == 's') i++;
			// Any conversion other than s yields its own letter, so %d gives "d". CString::Format
			// instead formats the argument by that conversion.
			r += f[++i] == 's' ? a : f[i].ToString();
		}
		SetStr(s, r);
	}

	internal static char CStringGetAt(CSimpleStringT* s, int i) {
		if (i < 0 || i >= CStringGetLength(s)) AfxThrowInvalidArgException();
		return ((char*)*(int*)s)[i];
	}
	internal static void CStringSetAt(CSimpleStringT* s, int i, char c) {
		if (i < 0 || i >= CStringGetLength(s)) AfxThrowInvalidArgException();
		((char*)*(int*)s)[i] = c;
	}

	internal static int CStringDelete(CStringT* s, int index, int count) {
		string v = Str(s);
		if (index < 0) index = 0;
		if (index < v.Length && count > 0) SetStr(s, v.Remove(index, System.Math.Min(count, v.Length - index)));
		return CStringGetLength((CSimpleStringT*)s);
	}
	internal static int CStringInsert(CStringT* s, int index, char c) => CStringInsert(s, index, c.ToString());
	internal static int CStringInsert(CStringT* s, int index, char* text) => CStringInsert(s, index, new string(text));
	static int CStringInsert(CStringT* s, int index, string text) {
		string v = Str(s);
		SetStr(s, v.Insert(index < 0 ? 0 : index > v.Length ? v.Length : index, text));
		return CStringGetLength((CSimpleStringT*)s);
	}

	internal static int CStringCompare(CStringT* s, char* other) => System.Math.Sign(string.CompareOrdinal(Str(s), new string(other)));
	internal static int CStringCompare(CStringEx* s, char* other) => CStringCompare((CStringT*)s, other);
}
