// Stand-in for the Win32 clipboard that the document's copy and paste use: it holds one text
// (CF_UNICODETEXT, 13). A handle is the text's address in the arena, as GMEM_FIXED memory is, and
// the clipboard owns it once set. It is open to one window at a time.
internal unsafe partial class Module1 {
	static bool clipboardOpen;
	static void* clipboardText;

	internal static int OpenClipboard(int h) {
		if (clipboardOpen) return 0;
		clipboardOpen = true;
		return 1;
	}
	internal static int CloseClipboard() {
		bool was = clipboardOpen;
		clipboardOpen = false;
		return was ? 1 : 0;
	}
	internal static int EmptyClipboard() {
		if (!clipboardOpen) return 0;
		delete(clipboardText);
		clipboardText = null;
		return 1;
	}
	internal static void* SetClipboardData(uint format, void* mem) {
		if (!clipboardOpen || format != 13) return null;
		if (clipboardText != mem) delete(clipboardText);
		return clipboardText = mem;
	}
	internal static void* GetClipboardData(uint format) => clipboardOpen && format == 13 ? clipboardText : null;
}
