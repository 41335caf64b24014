// Stand-in for the shell's ShellExecuteW and the few Win32 window and bitmap calls that the splash
// screen, the hyperlink and the progress bar make. Nothing is launched: ShellExecuteW answers as
// the shell does from its input. A bitmap is loaded from a .bmp file's header (the program
// carries no resources here).
using System;
using System.Collections.Generic;
using System.IO;

internal unsafe partial class Module1 {
	// A URL, or a local file or folder that exists, counts as opened (above 32); a local path that
	// does not exist gives SE_ERR_FNF (2).
	internal static int ShellExecuteW(int owner, char* verb, char* file, char* parameters, char* directory, int showCmd) {
		string target = new string(file), path = target.Replace('\\', Path.DirectorySeparatorChar);
		bool url = Uri.TryCreate(target, UriKind.Absolute, out Uri uri) && !uri.IsFile;
		return url || File.Exists(path) || Directory.Exists(path) ? 33 : 2;
	}

	internal static int IsWindowVisible(int h) => W(h)?.Visible == true ? 1 : 0;
	internal static int SetWindowTextW(int h, char* text) {
		var w = W(h);
		if (w != null) w.Text = new string(text);
		return w != null ? 1 : 0;
	}

	static readonly List<int[]> bitmaps = new List<int[]> { null };
	// LR_LOADFROMFILE (0x10) reads the file; a bitmap's width and height stand at 18 and 22.
	internal static int LoadImageW(int instance, char* name, uint type, int cx, int cy, uint flags) {
		if ((flags & 0x10) == 0 || (int)name < 65536 || !File.Exists(new string(name))) return 0;
		var b = File.ReadAllBytes(new string(name));
		if (b.Length < 26 || b[0] != 'B' || b[1] != 'M') return 0;
		lock (bitmaps) {
			bitmaps.Add(new[] { System.BitConverter.ToInt32(b, 18), System.Math.Abs(System.BitConverter.ToInt32(b, 22)) });
			return bitmaps.Count - 1;
		}
	}
	// A BITMAP: type +0, width +4, height +8.
	internal static int GetObjectW(int h, int size, void* buffer) {
		if (h <= 0 || h >= bitmaps.Count || size < 12) return 0;
		*(int*)buffer = 0;
		((int*)buffer)[1] = bitmaps[h][0];
		((int*)buffer)[2] = bitmaps[h][1];
		return 12;
	}
}
