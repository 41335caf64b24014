// Stand-in for MFC's CFile/CStdioFile and CArchive, working on real files. A CFile keeps the
// index of its open stream at +4 and its path at +12; a CArchive keeps its mode at +24 (bit 0 set
// means loading) and its CFile at +28.
using System.Collections.Generic;
using System.IO;

internal unsafe partial class Module1 {
	internal static readonly List<FileStream> files = new List<FileStream> { null };

	static FileStream FileOf(CFile* f) => files[*(int*)((byte*)f + 4)];

	// Mode bits: 0-1 access (read, write, read/write), 0x1000 create, 0x2000 no truncate.
	internal static int CStdioFileOpen(CStdioFile* self, char* name, uint mode, CFileException* error) {
		string path = new string(name).Replace('\\', Path.DirectorySeparatorChar);
		FileMode open = (mode & 0x1000) == 0 ? FileMode.Open : (mode & 0x2000) != 0 ? FileMode.OpenOrCreate : FileMode.Create;
		FileAccess access = (mode & 3) == 0 ? FileAccess.Read : (mode & 3) == 1 ? FileAccess.Write : FileAccess.ReadWrite;
		try {
			var stream = new FileStream(path, open, access, FileShare.ReadWrite);
			lock (files) { files.Add(stream); *(int*)((byte*)self + 4) = files.Count - 1; }
			SetStr((byte*)self + 12, Path.GetFullPath(path));
			return 1;
		} catch (IOException) {
			return 0;
		} catch (System.UnauthorizedAccessException) {
			return 0;
		}
	}

	internal static void CFileWrite(CFile* f, void* buffer, uint count) {
		var s = FileOf(f);
		for (uint i = 0; i < count; i++) s.WriteByte(((byte*)buffer)[i]);
	}

	internal static uint CFileRead(CFile* f, void* buffer, uint count) {
		var s = FileOf(f);
		uint n = 0;
		for (int b; n < count && (b = s.ReadByte()) >= 0; n++) ((byte*)buffer)[n] = (byte)b;
		return n;
	}

	static CFile* ArchiveFile(CArchive* ar) => (CFile*)*(int*)((byte*)ar + 28);

	internal static uint CArchiveRead(CArchive* ar, void* buffer, uint count) => CFileRead(ArchiveFile(ar), buffer, count);
	internal static void CArchiveWrite(CArchive* ar, void* buffer, uint count) => CFileWrite(ArchiveFile(ar), buffer, count);

	// A count below 0xFFFF takes one word; a larger one is 0xFFFF followed by a double word.
	internal static uint CArchiveReadCount(CArchive* ar) {
		var r = new BinaryReader(FileOf(ArchiveFile(ar)));
		try {
			uint count = r.ReadUInt16();
			return count == 0xFFFF ? r.ReadUInt32() : count;
		} catch (EndOfStreamException) {
			AfxThrowArchiveException(3, 0);
			return 0;
		}
	}

	internal static void CArchiveWriteCount(CArchive* ar, uint count) {
		var w = new BinaryWriter(FileOf(ArchiveFile(ar)));
		w.Write(count < 0xFFFF ? (ushort)count : (ushort)0xFFFF);
		if (count >= 0xFFFF) w.Write(count);
		w.Flush();
	}
}
