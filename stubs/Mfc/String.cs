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

	internal static bb* oez(bb* s) { *(int*)s = 0; return s; }
	internal static bb* oez(bb* s, bb* src) { *(int*)s = 0; SetStr(s, Str(src)); return s; }
	internal static bb* oez(bb* s, char* src) { *(int*)s = 0; SetStr(s, new string(src)); return s; }

	internal static void ofa(bb* s) {
		if (*(int*)s != 0) delete((void*)(*(int*)s - 8));
		*(int*)s = 0;
	}

	internal static char* ofj(bd* s) {
		if (*(int*)s != 0) return (char*)*(int*)s;
		if (nilString == null) nilString = (char*)@new(2);
		return nilString;
	}
	internal static char* ofj(CStringEx* s) => ofj((bd*)s);

	internal static void ofk(bd* s) => SetStr(s, "");
	internal static int ofl(bd* s) => *(int*)s == 0 ? 0 : *(int*)(*(int*)s - 8);
	internal static bool ofw(bd* s) => ofl(s) == 0;
	internal static bool ofw(CStringEx* s) => ofl((bd*)s) == 0;

	internal static bb* ofm(bb* s, bb* src) { SetStr(s, Str(src)); return s; }
	internal static bb* ofm(bb* s, char* src) { SetStr(s, src == null ? "" : new string(src)); return s; }
	internal static CStringEx* ofm(CStringEx* s, CStringEx* src) { SetStr(s, Str(src)); return s; }

	internal static bb* ofn(bb* s, char c) { SetStr(s, Str(s) + c); return s; }
	internal static bb* ofn(bb* s, bd* src) { SetStr(s, Str(s) + Str(src)); return s; }

	internal static int ofq(bb* s, char c, int start) => start < 0 || start > ofl((bd*)s) ? -1 : Str(s).IndexOf(c, start);
	internal static int ofr(bb* s, char c) => Str(s).LastIndexOf(c);

	// Format with one string argument: each %s (or %ls) takes it, %% gives '%'.
	internal static void ofz(bb* s, char* format, ushort* arg) {
		string f = new string(format), a = new string((char*)arg), r = "";
		for (int i = 0; i < f.Length; i++) {
			if (f[i] != '%' || i + 1 == f.Length) { r += f[i]; continue; }
			if (f[i + 1] == 'l' && i + 2 < f.Length && f[i + 2] == 's') i++;
			r += f[++i] == 's' ? a : f[i].ToString();
		}
		SetStr(s, r);
	}

	internal static char ogx(bd* s, int i) {
		if (i < 0 || i >= ofl(s)) AfxThrowInvalidArgException();
		return ((char*)*(int*)s)[i];
	}
	internal static void ogy(bd* s, int i, char c) {
		if (i < 0 || i >= ofl(s)) AfxThrowInvalidArgException();
		((char*)*(int*)s)[i] = c;
	}

	internal static int ogz(bb* s, int index, int count) {
		string v = Str(s);
		if (index < 0) index = 0;
		if (index < v.Length && count > 0) SetStr(s, v.Remove(index, System.Math.Min(count, v.Length - index)));
		return ofl((bd*)s);
	}
	internal static int oha(bb* s, int index, char c) => oha(s, index, c.ToString());
	internal static int oha(bb* s, int index, char* text) => oha(s, index, new string(text));
	static int oha(bb* s, int index, string text) {
		string v = Str(s);
		SetStr(s, v.Insert(index < 0 ? 0 : index > v.Length ? v.Length : index, text));
		return ofl((bd*)s);
	}

	internal static int oin(bb* s, char* other) => System.Math.Sign(string.CompareOrdinal(Str(s), new string(other)));
	internal static int oin(CStringEx* s, char* other) => oin((bb*)s, other);
}
