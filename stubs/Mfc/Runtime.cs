// Stand-in for the C runtime, the MFC exceptions and the Win32 kernel calls that the module makes.
// The module keeps every pointer in 32 bits, so the heap is one arena mapped below 2 GB with libc's
// mmap; new/delete and malloc/free hand out blocks from it and reuse freed ones by size.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

// Thrown by the AfxThrow... functions: Kind names the MFC exception class, Cause its cause code.
internal class MfcException : Exception {
	public readonly string Kind;
	public readonly int Cause;
	public MfcException(string kind, int cause = 0) : base(kind + " " + cause) { Kind = kind; Cause = cause; }
}

internal unsafe partial class Module1 {
	[DllImport("libc")] static extern IntPtr mmap(IntPtr addr, UIntPtr length, int prot, int flags, int fd, IntPtr offset);

	const int ArenaSize = 256 << 20;
	static byte* arena, arenaTop;
	static readonly Dictionary<int, Stack<IntPtr>> freeBlocks = new Dictionary<int, Stack<IntPtr>>();
	static readonly object heapLock = new object();

	// Each block carries its rounded size in the 8 bytes before it.
	internal static void* @new(uint size) {
		lock (heapLock) {
			if (arena == null) {
				for (long hint = 0x10000000; arena == null && hint < 0x70000000; hint += 0x8000000) {
					IntPtr p = mmap((IntPtr)hint, (UIntPtr)ArenaSize, 3, 0x4022, -1, IntPtr.Zero);
					if ((long)p > 0 && (long)p + ArenaSize < int.MaxValue) arena = arenaTop = (byte*)p;
				}
				if (arena == null) AfxThrowMemoryException();
			}
			int rounded = (int)((size + 7) & ~7u);
			byte* block;
			if (freeBlocks.TryGetValue(rounded, out var stack) && stack.Count > 0) {
				block = (byte*)stack.Pop();
			} else {
				if (arenaTop + rounded + 8 > arena + ArenaSize) AfxThrowMemoryException();
				*(int*)arenaTop = rounded;
				block = arenaTop + 8;
				arenaTop = block + rounded;
			}
			for (int i = 0; i < rounded; i += 8) *(long*)(block + i) = 0;
			return block;
		}
	}

	internal static void delete(void* p) {
		if (p == null) return;
		lock (heapLock) {
			int size = *(int*)((byte*)p - 8);
			if (!freeBlocks.TryGetValue(size, out var stack)) freeBlocks[size] = stack = new Stack<IntPtr>();
			stack.Push((IntPtr)p);
		}
	}

	internal static void* malloc(uint size) => @new(size);
	internal static void free(void* p) => delete(p);

	// A destructor run on an unwind frees the block that the failed constructor received.
	internal static void ___CxxCallUnwindDelDtor(delegate*<void*, void> dtor, void* p) => dtor(p);
	internal static void _atexit_m(delegate*<void> func) => AppDomain.CurrentDomain.ProcessExit += (s, e) => func();

	internal static void* memmove(void* dst, void* src, uint n) {
		// Mono's MemoryCopy runs forward, so a block moving up over itself is copied from its end.
		if (dst > src && (byte*)dst < (byte*)src + n) for (uint i = n; i-- > 0;) ((byte*)dst)[i] = ((byte*)src)[i];
		else Buffer.MemoryCopy(src, dst, n, n);
		return dst;
	}

	static readonly Random crand = new Random(1);
	internal static int rand() => crand.Next(32768);
	internal static double ceil(double x) => Math.Ceiling(x);
	internal static int tolower(int c) => char.ToLowerInvariant((char)c);
	internal static int iswalnum(int c) => char.IsLetterOrDigit((char)c) ? 1 : 0;
	internal static int iswalpha(int c) => char.IsLetter((char)c) ? 1 : 0;
	internal static int lstrlenW(char* s) { int n = 0; if (s != null) while (s[n] != 0) n++; return n; }
	internal static char* lstrcpyW(char* dst, char* src) {
		int n = lstrlenW(src);
		for (int i = 0; i <= n; i++) dst[i] = src[i];
		return dst;
	}

	internal static void AfxThrowArchiveException(int cause, char* archiveName) => throw new MfcException("CArchiveException", cause);
	internal static void AfxThrowArchiveException(int cause, int archiveName) => throw new MfcException("CArchiveException", cause);
	internal static void AfxThrowInvalidArgException() => throw new MfcException("CInvalidArgException");
	internal static void AfxThrowMemoryException() => throw new MfcException("CMemoryException");
	internal static void AfxThrowNotSupportedException() => throw new MfcException("CNotSupportedException");
	internal static void AfxThrowOleException(int sc) => throw new MfcException("COleException", sc);

	internal static uint GetTickCount() => (uint)Environment.TickCount;
	internal static int AttachThreadInput(uint idAttach, uint idAttachTo, int attach) => 1;

	// Kernel handles (mutexes) are indices into this table.
	static readonly List<Mutex> mutexes = new List<Mutex> { null };
	internal static int CreateMutexA(int attributes, int initialOwner, int name) {
		lock (mutexes) { mutexes.Add(new Mutex(initialOwner != 0)); return mutexes.Count - 1; }
	}
	internal static uint WaitForSingleObject(int handle, uint milliseconds) {
		try { return mutexes[handle].WaitOne(milliseconds == uint.MaxValue ? -1 : (int)milliseconds) ? 0u : 258u; }
		catch (AbandonedMutexException) { return 128; }
	}
	internal static int ReleaseMutex(int handle) {
		try { mutexes[handle].ReleaseMutex(); return 1; } catch (ApplicationException) { return 0; }
	}
	internal static int CloseHandle(uint handle) {
		lock (mutexes) {
			if (handle == 0 || handle >= mutexes.Count || mutexes[(int)handle] == null) return 0;
			mutexes[(int)handle].Dispose();
			mutexes[(int)handle] = null;
			return 1;
		}
	}

	internal static int CreateDirectoryW(char* path, _SECURITY_ATTRIBUTES* attributes) {
		string dir = new string(path);
		if (System.IO.Directory.Exists(dir)) return 0;
		System.IO.Directory.CreateDirectory(dir);
		return 1;
	}

	// Sockets are never opened here; closing one that was never opened does nothing.
	internal static int closesocket(uint s) => 0;
	internal static int WSACleanup() => 0;
}
