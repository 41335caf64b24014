// Stand-in for the Win32 members the grid control and its in-place edit call beyond Windows.cs:
// text extents in the stand-in's one fixed-pitch font (8 x 16 pixels a character), a window's
// client size (its Cx x Cy) and its control id.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CSize { public int cx, cy; }

internal unsafe partial class Module1 {
	internal static CSize GetTextExtent(int dc, ATL.CSimpleStringT* text) => new CSize { cx = 8 * CStringGetLength(text), cy = 16 };
	internal static int GetClientRect(int h, out CSize size) {
		var w = W(h);
		size = new CSize { cx = w?.Cx ?? 0, cy = w?.Cy ?? 0 };
		return w != null ? 1 : 0;
	}
	internal static int GetDlgCtrlID(int h) => W(h)?.Id ?? 0;
}
