/*
 * Low-level helpers that work on raw object layouts through fixed byte offsets. CArchive-style
 * serialization of int, uint and ElemPos arrays moves data in capped chunks, and the array helpers
 * write or read the count before the elements. A file wrapper keeps its line-ending and format
 * settings in four-bit fields. It derives name, extension and folder from the path string at
 * offset 24, all from the same last-backslash and last-dot positions. The rest covers signed
 * 48-bit comparisons built on unsigned primitives, an owner-checked singly linked list, a Win32
 * mutex, a linear congruential generator, settings-node factories, and comma-separated serial and
 * UDP settings text. Socket cleanup clears the shared globals gWinsockStarted, agt and agg.
 */
using System.Runtime.InteropServices;
using ATL;

internal partial class Module1 {
	/// <summary>
	/// Only the single HRESULT value tested below goes to the memory exception. Every other code
	/// goes to the OLE exception carrying hr, so callers can pass any failing result straight
	/// through.
	/// </summary>
	internal static void AtlThrow(int hr) {
		if (hr == -2147024882) {
			AfxThrowMemoryException();
		}
		AfxThrowOleException(hr);
	}

	internal static unsafe void CObjectDestroy(CObject* self) { }

	internal static unsafe void CObjectSerialize(CObject* self, CArchive* ar) { }

	internal static unsafe void CObjectOperatorDelete(void* p) {
		delete(p);
	}

	internal static unsafe void CObjectAssertValid(CObject* self) { }

	internal static unsafe void CObjectDump(CObject* self, CDumpContext* dc) { }

	internal static unsafe void RegisterSocketCleanup() {
		_atexit_m(&CleanupSocketsAtExit);
	}

	/// <summary>
	/// Serializes nCount raw 4-byte values in place, with no per-element conversion. A null buffer
	/// is accepted only when nCount is 0.
	/// </summary>
	internal static unsafe void SerializeUIntElements(CArchive* ar, uint* pElements, int nCount) {
		uint remaining;
		uint bytes;
		uint chunk;
		uint* cursor;
		if (nCount != 0 && pElements == null) {
			AfxThrowInvalidArgException();
		}
		// Bit 1 of m_nMode picks the loading direction, where the buffer is filled by
		// CArchiveRead. Otherwise the same bytes are sent with CArchiveWrite.
		if ((ar->m_nMode & 1) != 0) {
			remaining = (uint)nCount;
			cursor = pElements;
			if ((uint)nCount > 0) {
				do {
					// A pass moves at most 536870911 elements, so chunk * 4 stays at or below
					// 2147483644 bytes. For example, 600000000 elements go as 536870911 and then
					// 63129089.
					if (remaining < 536870911) {
						chunk = remaining;
					} else {
						chunk = 536870911;
					}
					bytes = chunk * 4;
					// A short read means the archive ran out before the block was filled, and it
					// is turned into an archive exception.
					if (CArchiveRead(ar, cursor, bytes) != bytes) {
						AfxThrowArchiveException(3, 0);
						break;
					}
					remaining = remaining - chunk;
					cursor = (uint*)((byte*)cursor + bytes);
				} while (remaining > 0);
			}
		} else {
			remaining = (uint)nCount;
			cursor = pElements;
			if ((uint)nCount > 0) {
				do {
					if (remaining < 536870911) {
						chunk = remaining;
					} else {
						chunk = 536870911;
					}
					bytes = chunk * 4;
					CArchiveWrite(ar, cursor, bytes);
					remaining = remaining - chunk;
					cursor = (uint*)((byte*)cursor + bytes);
				} while (remaining > 0);
			}
		}
	}

	/// <summary>
	/// Same chunked scheme as SerializeUIntElements; only the element type differs, and the byte
	/// layout on disk is identical.
	/// </summary>
	internal static unsafe void SerializeIntElements(CArchive* ar, int* pElements, int nCount) {
		uint remaining;
		uint bytes;
		uint chunk;
		int* cursor;
		if (nCount != 0 && pElements == null) {
			AfxThrowInvalidArgException();
		}
		if ((ar->m_nMode & 1) != 0) {
			remaining = (uint)nCount;
			cursor = pElements;
			if ((uint)nCount > 0) {
				do {
					if (remaining < 536870911) {
						chunk = remaining;
					} else {
						chunk = 536870911;
					}
					bytes = chunk * 4;
					if (CArchiveRead(ar, cursor, bytes) != bytes) {
						AfxThrowArchiveException(3, 0);
						break;
					}
					remaining = remaining - chunk;
					cursor = (int*)((byte*)cursor + bytes);
				} while (remaining > 0);
			}
		} else {
			remaining = (uint)nCount;
			cursor = pElements;
			if ((uint)nCount > 0) {
				do {
					if (remaining < 536870911) {
						chunk = remaining;
					} else {
						chunk = 536870911;
					}
					bytes = chunk * 4;
					CArchiveWrite(ar, cursor, bytes);
					remaining = remaining - chunk;
					cursor = (int*)((byte*)cursor + bytes);
				} while (remaining > 0);
			}
		}
	}

	internal static unsafe void ReleaseIntArray(IntList* self) {
		IntArrayDestroy((IntArray*)self);
	}

	/// <summary>
	/// Returns a value from min to max inclusive and expects max &gt;= min. Example: min 3 (offset
	/// 20) and max 5 (offset 24) give a divisor of 1 - 3 + 5 = 3, so the result is 3 + rand() % 3,
	/// one of 3, 4 or 5.
	/// </summary>
	internal static unsafe int EasyRandomNext(EasyRandom* self) {
		return EasyRandomGetMin(self) + rand() % (1 - EasyRandomGetMin(self) + EasyRandomGetMax(self));
	}

	internal static unsafe int EasyRandomGetMax(EasyRandom* self) {
		return *(int*)((byte*)self + 24);
	}

	internal static unsafe int EasyRandomGetMin(EasyRandom* self) {
		return *(int*)((byte*)self + 20);
	}

	/// <summary>
	/// The word at offset 4 holds the element buffer and the word at offset 8 holds the count.
	/// </summary>
	internal static unsafe void SerializeIntArray(IntArray* self, CArchive* ar) {
		if ((ar->m_nMode & 1) != 0) {
			// On load, the array is resized to the stored count first, so that the buffer and
			// count read below already describe room for the incoming elements.
			IntArraySetSize(self, (int)CArchiveReadCount(ar), -1);
		} else {
			CArchiveWriteCount(ar, (uint)(*(int*)((byte*)self + 8)));
		}
		// This runs after the count step in both directions, so the stream always holds the count
		// followed by exactly that many elements.
		SerializeIntElements(ar, (int*)*(int*)((byte*)self + 4), *(int*)((byte*)self + 8));
	}

	/// <summary>
	/// A null name raises an invalid-argument exception and leaves the stored name at offset 12
	/// unchanged.
	/// </summary>
	internal static unsafe void CFileSetFilePath(CFile* self, char* lpszNewName) {
		if (lpszNewName == null) {
			AfxThrowInvalidArgException();
			return;
		}
		CStringAssign((CStringT*)((byte*)self + 12), lpszNewName);
	}

	internal static unsafe CStringEx* StringInit(CStringEx* self) {
		CStringInit((CStringT*)self);
		return self;
	}

	internal static unsafe CStringEx* StringInit(CStringEx* self, CStringT* stringSrc) {
		CStringInit((CStringT*)self, stringSrc);
		return self;
	}

	internal static unsafe char StringCharAt(CStringEx* self, int i) {
		return StringGetAt(self, i);
	}

	internal static unsafe void StringDestroy(CStringEx* self) {
		CStringDestroy((CStringT*)self);
	}

	/// <summary>
	/// The low four bits of the word at offset 36 hold the read mode. The read format shares the
	/// same word in bits 4–7.
	/// </summary>
	internal static unsafe int FileGetReadMode(CFileEx* self) {
		return *(int*)((byte*)self + 36) & 15;
	}

	/// <summary>
	/// Setting a mode also rebuilds the two 16-bit slots at offsets 28 and 30. Both are cleared
	/// first, so modes outside 2–5 leave them at 0.
	/// </summary>
	internal static unsafe void FileSetReadMode(CFileEx* self, int lineEnding) {
		*(int*)((byte*)self + 36) = *(int*)((byte*)self + 36) & -16 | lineEnding;
		*(short*)((byte*)self + 30) = 0;
		*(short*)((byte*)self + 28) = 0;
		// Subtracting 2 maps modes 2 and 4 to a value of 13 in the slot at offset 28, and modes 3
		// and 5 to a value of 10.
		switch (FileGetReadMode(self) - 2) {
			case 0:
			case 2: {
				*(short*)((byte*)self + 28) = 13;
				break;
			}
			case 1:
			case 3: {
				*(short*)((byte*)self + 28) = 10;
				break;
			}
		}
	}

	internal static unsafe int FileGetWriteMode(CFileEx* self) {
		return *(int*)((byte*)self + 40) & 15;
	}

	/// <summary>
	/// Only bits 0–3 of the word at offset 40 are replaced. The write format in bits 4–7 is kept.
	/// </summary>
	internal static unsafe void FileSetWriteMode(CFileEx* self, int value) {
		*(int*)((byte*)self + 40) = *(int*)((byte*)self + 40) & -16 | value;
	}

	internal static unsafe int FileGetReadFormat(CFileEx* self) {
		return *(int*)((byte*)self + 36) >> 4 & 15;
	}

	/// <summary>
	/// Masking with -241 clears bits 4–7 and keeps the rest. Example: a word of 0x25 with value 3
	/// becomes 0x05 | 0x30 = 0x35, and FileGetReadFormat then returns 3 while FileGetReadMode still
	/// returns 5.
	/// </summary>
	internal static unsafe void FileSetReadFormat(CFileEx* self, int value) {
		*(int*)((byte*)self + 36) = *(int*)((byte*)self + 36) & -241 | value << 4;
	}

	internal static unsafe int FileGetWriteFormat(CFileEx* self) {
		return *(int*)((byte*)self + 40) >> 4 & 15;
	}

	internal static unsafe void FileSetWriteFormat(CFileEx* self, int value) {
		*(int*)((byte*)self + 40) = *(int*)((byte*)self + 40) & -241 | value << 4;
	}

	/// <summary>
	/// A value of 3 in the field read by FileGetWriteFormat is resolved before writing: it takes
	/// FileGetReadFormat's value, or 1 when FileGetReadFormat is also 3. Only 1 writes the U+FEFF
	/// byte-order mark, and the result is what FileWriteChar returns for it. Every other value
	/// writes nothing and returns 0.
	/// </summary>
	internal static unsafe int FileWriteByteOrderMark(CFileEx* self) {
		int result;
		if (FileGetWriteFormat(self) == 3) {
			if (FileGetReadFormat(self) != 3) {
				result = FileGetReadFormat(self);
			} else {
				result = 1;
			}
			FileSetWriteFormat(self, result);
		}
		if (FileGetWriteFormat(self) == 1) {
			result = FileWriteChar(self, '\uFEFF');
		} else {
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Writes each character through FileWriteChar and returns the sum of FileWriteChar's results.
	/// An empty string writes nothing and returns 0.
	/// </summary>
	internal static unsafe int FileWriteString(CFileEx* self, CStringEx* src) {
		int index;
		int ch;
		int total;
		index = 0;
		total = 0;
		if (CStringGetLength((CSimpleStringT*)src) > 0) {
			do {
				ch = StringGetAt(src, index);
				total = FileWriteChar(self, (char)ch) + total;
				index = index + 1;
			} while (index < CStringGetLength((CSimpleStringT*)src));
		}
		return total;
	}

	/// <summary>
	/// Start of the file name: one past the last backslash in the path at offset 24. With no
	/// backslash, CStringReverseFind's result plus one gives 0 when CStringReverseFind returns -1.
	/// </summary>
	internal static unsafe int FileGetNameStart(CFileEx* self) {
		return CStringReverseFind((CStringT*)((byte*)self + 24), '\\') + 1;
	}

	internal static unsafe CStringEx* StringAssign(CStringEx* self, CStringEx* other) {
		CStringAssign((CStringT*)self, (CStringT*)other);
		return self;
	}

	/// <summary>
	/// Copies the file name from the stored path. With getExtension false, the dot and extension
	/// are dropped when FileGetExtensionStart finds one. The length starts at int.MaxValue and is
	/// narrowed only in that case.
	/// </summary>
	internal static unsafe void FileGetName(CFileEx* self, CStringEx* name, bool getExtension) {
		int length;
		int extension;
		length = int.MaxValue;
		if (!getExtension) {
			extension = FileGetExtensionStart(self);
			if (extension >= 0) {
				// The minus one drops the dot. For "C:\dir\a.txt", the name starts at 7 and the
				// extension at 9, giving length 1 and the name "a".
				length = extension - FileGetNameStart(self) - 1;
			}
		}
		StringCopyRange((CStringEx*)((byte*)self + 24), name, FileGetNameStart(self), length);
	}

	/// <summary>
	/// Returns the index just past the last dot, or -1. A dot that is missing, that is followed by
	/// more than three characters, or that lies inside a folder name all give -1.
	/// </summary>
	internal static unsafe int FileGetExtensionStart(CFileEx* self) {
		int position;
		CStringT* path = (CStringT*)((byte*)self + 24);
		position = CStringReverseFind(path, '.');
		if (position >= 0) {
			position = position + 1;
		}
		// This keeps extensions of at most three characters. "a.txt" (length 5) has its extension
		// start at 2, and 2 < 2 is false, so it is kept. "a.html" gives 2 < 3, so it becomes -1.
		if (position < CStringGetLength((CSimpleStringT*)path) - 3) {
			position = -1;
		}
		// A dot before the name start lies in a folder, as in "C:\my.dir\file", so it is not an
		// extension.
		if (position < FileGetNameStart(self)) {
			position = -1;
		}
		return position;
	}

	internal static unsafe void FileGetExtension(CFileEx* self, CStringEx* ext) {
		int position;
		position = FileGetExtensionStart(self);
		if (position >= 0) {
			StringCopyRange((CStringEx*)((byte*)self + 24), ext, position, int.MaxValue);
		} else {
			StringTruncate(ext, 0);
		}
	}

	/// <summary>
	/// When create is set, bit 4096 is ORed into the open flags, which are passed with the stored
	/// path to CStdioFileOpen. The result is true when that call returns nonzero.
	/// </summary>
	internal static unsafe bool FileOpen(CFileEx* self, int mode, bool create, CFileException* pError) {
		if (create) {
			mode = mode | 4096;
		}

		return CStdioFileOpen((CStdioFile*)self, CStringGetString((CSimpleStringT*)((byte*)self + 24)), (uint)mode, pError) != 0;
	}

	internal static unsafe int FileGetLastBackslash(CFileEx* self) {
		return FileGetNameStart(self) - 1;
	}

	/// <summary>
	/// Cuts what FileGetPath wrote at the last backslash, which is excluded. "C:\dir\a.txt" becomes
	/// "C:\dir", and a path with no backslash becomes empty.
	/// </summary>
	internal static unsafe void FileGetFolder(CFileEx* self, CStringEx* folder) {
		int length;
		FileGetPath(self, folder);
		if (0 > FileGetLastBackslash(self)) {
			length = 0;
		} else {
			length = FileGetLastBackslash(self);
		}
		StringTruncate(folder, length);
	}

	/// <summary>
	/// Emptying before appending makes this a full replacement of self's path by other's, not a
	/// concatenation.
	/// </summary>
	internal static unsafe void FileCopyPath(CFileEx* self, CFileEx* other) {
		CStringEmpty((CSimpleStringT*)((byte*)self + 24));
		CStringAppend((CStringT*)((byte*)self + 24), (CSimpleStringT*)((byte*)other + 24));
	}

	internal static unsafe void SetFlag(int* flags, int flag, bool set) {
		if (set) {
			*flags = *flags | flag;
			return;
		}
		*flags = *flags & ~flag;
	}

	/// <summary>
	/// The low 32 bits are stored as two 16-bit halves. Int48SignExtend is then called with 31.
	/// </summary>
	internal static unsafe int48* Int48Assign(int48* self, int value) {
		// Clearing all 48 bits first makes sure the top 16 bits hold nothing stale before the low
		// 32 bits and the sign extension are written.
		Uint48Assign((uint48*)self, 0);
		*(short*)self = (short)value;
		*(short*)((byte*)self + 2) = (short)(value >> 16);
		Int48SignExtend(self, 31);
		return self;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe int48* Int48Assign(int48* self, int48* value) {
		Uint48Assign((uint48*)self, 0);
		Int48Copy(self, value);
		return self;
	}

	internal static unsafe int48* Int48Assign(int48* self, uint48* value) {
		Uint48Assign((uint48*)self, 0);
		Uint48Copy((uint48*)self, value);
		return self;
	}

	/// <summary>
	/// Reads the top 16-bit word at offset 4 and shifts out its highest bit, which is bit 47 of the
	/// value. The result is 1 for negative and 0 otherwise.
	/// </summary>
	internal static unsafe int Int48IsNegative(int48* self) {
		return *(ushort*)((byte*)self + 4) >> 15;
	}

	internal static unsafe int Int48ToInt32(int48* self) {
		return (int)Uint48ToUInt32((uint48*)self);
	}

	internal static unsafe int48* Int48Copy(int48* self, int48* other) {
		Uint48Copy((uint48*)self, (uint48*)other);
		return self;
	}

	internal static unsafe int IsEqual(int48* x, int48* y) {
		return Uint48Equals((uint48*)x, (uint48*)y);
	}

	internal static unsafe int IsNotEqual(int48* x, int48* y) {
		int result;
		if (IsEqual(x, y) != 0) {
			result = 0;
		} else {
			result = 1;
		}
		return result;
	}

	/// <summary>
	/// Signed ordering built from the unsigned compare. When the signs differ, the non-negative
	/// value is greater. When they match, the unsigned order agrees with the signed one.
	/// </summary>
	internal static unsafe int IsGreater(int48* x, int48* y) {
		bool xNegative = Int48IsNegative(x) != 0;
		bool yNegative = Int48IsNegative(y) != 0;
		if (xNegative) {
			if (!yNegative) {
				return 0;
			}
			// Both are negative here. For -1 and -2, all ones is unsigned-greater than all ones
			// but the last bit, so -1 > -2 holds.
			return Uint48Greater((uint48*)x, (uint48*)y);
		}
		if (yNegative) {
			return 1;
		}
		return Uint48Greater((uint48*)x, (uint48*)y);
	}

	internal static unsafe int IsLess(int48* x, int48* y) {
		return IsGreater(y, x);
	}

	/// <summary>
	/// Defined as the negation of IsLess, so equal values give 1. IsLessOrEqual likewise negates
	/// IsGreater.
	/// </summary>
	internal static unsafe int IsGreaterOrEqual(int48* x, int48* y) {
		int result;
		if (IsLess(x, y) == 0) {
			result = 1;
		} else {
			result = 0;
		}
		return result;
	}

	internal static unsafe int IsLessOrEqual(int48* x, int48* y) {
		int result;
		if (IsGreater(x, y) != 0) {
			result = 0;
		} else {
			result = 1;
		}
		return result;
	}

	internal static unsafe CStringEx* StringInit(CStringEx* self, char* lpsz) {
		CStringInit((CStringT*)self, lpsz);
		return self;
	}

	internal static unsafe void PersistentLoad(KPersistent* self, CFileEx* file) { }

	internal static unsafe void PersistentSave(KPersistent* self, CFileEx* file) { }

	internal static unsafe int ListAdd(KList* list, KListItem* item) {
		return ListInsert(list, item, -1);
	}

	/// <summary>
	/// Counts links from the head (list offset 8) through each item's next word (offset 8) until
	/// item is met. For example, the third node gives 2.
	/// </summary>
	internal static unsafe int ListIndexOf(KList* list, KListItem* item) {
		int index;
		KListItem* current;
		// An item whose owner word at offset 4 is not this list, or a null item, returns -1
		// without any walk.
		if (item != null && *(int*)((byte*)item + 4) == (int)list) {
			current = null;
			for (index = 0; ; index = index + 1) {
				if (current == null) {
					current = (KListItem*)*(int*)((byte*)list + 8);
				} else {
					current = (KListItem*)*(int*)((byte*)current + 8);
				}
				if (current == null || current == item) {
					break;
				}
			}
		} else {
			index = -1;
		}
		return index;
	}

	/// <summary>
	/// Indices outside 0 to count-1 (count at offset 4) give null. Otherwise the walk follows index
	/// next-links from the head, so index 2 is head, then next, then next.
	/// </summary>
	internal static unsafe KListItem* ListGetAt(KList* list, int index) {
		KListItem* current;
		if (index >= 0 && index < *(int*)((byte*)list + 4)) {
			current = (KListItem*)*(int*)((byte*)list + 8);
			if (index > 0) {
				do {
					index = index - 1;
					if (current == null) {
						current = (KListItem*)*(int*)((byte*)list + 8);
					} else {
						current = (KListItem*)*(int*)((byte*)current + 8);
					}
				} while (index > 0);
			}
			return current;
		}
		return null;
	}

	/// <summary>
	/// Removes the head repeatedly until the count at offset 4 reaches zero. ListDeleteItem must
	/// lower that count, or the loop never ends.
	/// </summary>
	internal static unsafe void ListDeleteAll(KList* list) {
		if (*(int*)((byte*)list + 4) > 0) {
			int* head = (int*)((byte*)list + 8);
			do {
				ListDeleteItem(list, (KListItem*)*head);
			} while (*(int*)((byte*)list + 4) > 0);
		}
	}

	/// <summary>
	/// Only zeroes the count, head and the word at offset 12. The nodes themselves are not visited.
	/// </summary>
	internal static unsafe void ListReset(KList* list) {
		*(int*)((byte*)list + 4) = 0;
		*(int*)((byte*)list + 8) = 0;
		*(int*)((byte*)list + 12) = 0;
	}

	internal static unsafe void delete(void* memory, void* place) { }

	/// <summary>
	/// Zeroes all 32 bytes, the same element size that SerializeElemPosElements uses.
	/// </summary>
	internal static unsafe void ElemPosClear(CMarkup.ElemPos* pos) {
		*(int*)pos = 0;
		*(int*)((byte*)pos + 4) = 0;
		*(int*)((byte*)pos + 8) = 0;
		*(int*)((byte*)pos + 12) = 0;
		*(int*)((byte*)pos + 16) = 0;
		*(int*)((byte*)pos + 20) = 0;
		*(int*)((byte*)pos + 24) = 0;
		*(int*)((byte*)pos + 28) = 0;
	}

	/// <summary>
	/// Same count-then-elements order as SerializeIntArray, with 32-byte ElemPos elements.
	/// </summary>
	internal static unsafe void SerializeElemPosArray(ElemPosArray* self, CArchive* ar) {
		if ((ar->m_nMode & 1) != 0) {
			ElemPosArraySetSize(self, (int)CArchiveReadCount(ar), -1);
		} else {
			CArchiveWriteCount(ar, (uint)(*(int*)((byte*)self + 8)));
		}
		SerializeElemPosElements(ar, (CMarkup.ElemPos*)*(int*)((byte*)self + 4), *(int*)((byte*)self + 8));
	}

	internal static unsafe void SerializeElemPosElements(CArchive* ar, CMarkup.ElemPos* pElements, int nCount) {
		uint remaining;
		uint bytes;
		uint chunk;
		CMarkup.ElemPos* cursor;
		if (nCount != 0 && pElements == null) {
			AfxThrowInvalidArgException();
		}
		if ((ar->m_nMode & 1) != 0) {
			remaining = (uint)nCount;
			cursor = pElements;
			if ((uint)nCount > 0) {
				do {
					// The cap keeps chunk * 32 at or below 2147483616 bytes. For example, 70000000
					// elements go as 67108863 and then 2891137.
					if (remaining < 67108863) {
						chunk = remaining;
					} else {
						chunk = 67108863;
					}
					bytes = chunk * 32;
					if (CArchiveRead(ar, cursor, bytes) != bytes) {
						AfxThrowArchiveException(3, 0);
						return;
					}
					remaining = remaining - chunk;
					cursor = (CMarkup.ElemPos*)((byte*)cursor + bytes);
				} while (remaining > 0);
			}
		} else {
			remaining = (uint)nCount;
			cursor = pElements;
			if ((uint)nCount > 0) {
				do {
					if (remaining < 67108863) {
						chunk = remaining;
					} else {
						chunk = 67108863;
					}
					bytes = chunk * 32;
					CArchiveWrite(ar, cursor, bytes);
					remaining = remaining - chunk;
					cursor = (CMarkup.ElemPos*)((byte*)cursor + bytes);
				} while (remaining > 0);
			}
		}
	}

	/// <summary>
	/// CreateMutexA with default security, not initially owned and no name. The handle lands in the
	/// first word, and a failed call stores 0.
	/// </summary>
	internal static unsafe KMutex* MutexInit(KMutex* self) {
		*(int*)self = CreateMutexA(0, 0, 0);
		return self;
	}

	internal static unsafe void MutexDestroy(KMutex* self) {
		uint handle = (uint)(*(int*)self);
		if (handle != 0) {
			CloseHandle(handle);
			*(int*)self = 0;
		}
	}

	internal static unsafe bool MutexLock(KMutex* self, int timeout, int thread) {
		int wait;
		bool acquired;
		// Any negative timeout becomes -1, which as a uint is the Win32 infinite wait.
		if (timeout < 0) {
			wait = -1;
		} else {
			wait = timeout;
		}
		// WaitForSingleObject returns 0 when the mutex is signalled and 128 when it is abandoned.
		// Both count as ownership gained, while a timeout or failure gives false.
		switch (WaitForSingleObject(*(int*)self, (uint)wait)) {
			case 0:
			case 128: {
				acquired = true;
				break;
			}
			default: {
				acquired = false;
				break;
			}
		}
		return acquired;
	}

	internal static unsafe bool MutexUnlock(KMutex* self, int thread) {
		return ReleaseMutex(*(int*)self) == 1;
	}

	/// <summary>
	/// State layout is seed at offset 0, increment at 4 and multiplier at 8.
	/// </summary>
	internal static unsafe KRandom* RandomInit(KRandom* self, uint seed, uint @add, uint mul) {
		*(int*)self = (int)seed;
		*(int*)((byte*)self + 4) = (int)@add;
		*(int*)((byte*)self + 8) = (int)mul;
		return self;
	}

	/// <summary>
	/// The next state is add + mul * state, wrapping at 32 bits. Bits 16–30 are returned as
	/// 0–32767. Example: state 2, add 131072 and mul 3 give 131078, which returns 2.
	/// </summary>
	internal static unsafe short RandomNext(KRandom* self) {
		uint state = (uint)(*(int*)((byte*)self + 4) + *(int*)((byte*)self + 8) * *(int*)self);
		*(int*)self = (int)state;
		return (short)(state >> 16 & 32767);
	}

	/// <summary>
	/// Sets or clears bit 4 in the word at offset 28 of the node.
	/// </summary>
	internal static unsafe void jxx(KRNode* self, bool set) {
		SetFlag((int*)((byte*)self + 28), 4, set);
	}

	/// <summary>
	/// Allocates 56 bytes and runs RegistryGroupInit on them. A null allocation yields null.
	/// </summary>
	internal static unsafe KRNode* RegistryGroupNewInstance(KRGroup* self) {
		KRGroup* group;
		KRGroup* memory = (KRGroup*)@new(56);
		bool constructed = false;
		try {
			if (memory != null) {
				group = RegistryGroupInit(memory);
			} else {
				group = null;
			}
			constructed = true;
		} finally {
			if (!constructed) {
				delete(memory);
			}
		}
		return (KRNode*)group;
	}

	internal static unsafe KRNode* RegistryBoolNewInstance(KRBool* self) {
		KRBool* node;
		KRBool* memory = (KRBool*)@new(36);
		bool constructed = false;
		try {
			if (memory != null) {
				node = RegistryBoolInit(memory);
			} else {
				node = null;
			}
			constructed = true;
		} finally {
			if (!constructed) {
				delete(memory);
			}
		}
		return (KRNode*)node;
	}

	internal static unsafe KRNode* RegistryIntNewInstance(KRInt* self) {
		KRInt* node;
		KRInt* memory = (KRInt*)@new(52);
		bool constructed = false;
		try {
			if (memory != null) {
				node = RegistryIntInit(memory);
			} else {
				node = null;
			}
			constructed = true;
		} finally {
			if (!constructed) {
				delete(memory);
			}
		}
		return (KRNode*)node;
	}

	internal static unsafe KRNode* RegistryFloatNewInstance(KRFloat* self) {
		KRFloat* node;
		KRFloat* memory = (KRFloat*)@new(56);
		bool constructed = false;
		try {
			if (memory != null) {
				node = RegistryFloatInit(memory);
			} else {
				node = null;
			}
			constructed = true;
		} finally {
			if (!constructed) {
				delete(memory);
			}
		}
		return (KRNode*)node;
	}

	internal static unsafe KRNode* RegistryStringNewInstance(KRString* self) {
		KRString* node;
		KRString* memory = (KRString*)@new(44);
		bool constructed = false;
		try {
			if (memory != null) {
				node = RegistryStringInit(memory);
			} else {
				node = null;
			}
			constructed = true;
		} finally {
			if (!constructed) {
				delete(memory);
			}
		}
		return (KRNode*)node;
	}

	internal static unsafe KRNode* jyq(KRNode* self, CStringEx* text, int* flags) {
		return null;
	}

	internal static unsafe void jys(KRNode* self, CStringEx* text) { }

	internal static unsafe void jyu(KRNode* self, CStringEx* text) { }

	internal static unsafe void RegistryNodeSave(KRNode* self, CFileEx* file, CStringEx* text) { }

	internal static unsafe bool jyy(KRNode* self, CStringEx* text) {
		return false;
	}

	/// <summary>
	/// True when text starts with this value's name (offset 20), compared without case, and the
	/// character right after the name ends the identifier.
	/// </summary>
	internal static unsafe bool RegistryValueMatchesKey(KRValue* self, CStringEx* text) {
		CSimpleStringT* name = (CSimpleStringT*)((byte*)self + 20);
		char next = StringGetAt(text, CStringGetLength(name));
		bool identifierChar = iswalnum(next) != 0 || next == '_';
		// The name must end at a non-identifier character that is not a backslash. With name
		// "Speed", "speed=5" matches, while "Speedy" and "Speed\x" do not.
		return !identifierChar && next != '\\' && StringCompareNoCase(text, CStringGetString(name), CStringGetLength(name)) == 0;
	}

	internal static unsafe bool RegistryGroupIsNamed(KRGroup* self, CStringEx* name) {
		return RegistryNodeHasName((KRNode*)self, name);
	}

	internal static unsafe void jzw(KRGroup* self, CStringEx* name) { }

	/// <summary>
	/// Builds a group the same way as RegistryGroupNewInstance, then links it to self.
	/// </summary>
	internal static unsafe KRNode* RegistryGroupNewSubgroup(KRGroup* self, CStringEx* name) {
		KRGroup* group;
		KRGroup* memory = (KRGroup*)@new(56);
		bool constructed = false;
		try {
			if (memory != null) {
				group = RegistryGroupInit(memory);
			} else {
				group = null;
			}
			constructed = true;
		} finally {
			if (!constructed) {
				delete(memory);
			}
		}
		// Only a successfully built group gets self stored in its word at offset 16.
		if (group != null) {
			*(int*)((byte*)group + 16) = (int)self;
		}
		return (KRNode*)group;
	}

	/// <summary>
	/// Groups match only when a backslash follows the name. With name "Port", "port\Baud" matches,
	/// while "Port" alone or "PortX" does not.
	/// </summary>
	internal static unsafe bool RegistryGroupMatchesPrefix(KRGroup* self, CStringEx* text) {
		CSimpleStringT* name = (CSimpleStringT*)((byte*)self + 20);
		return StringGetAt(text, CStringGetLength(name)) == '\\' && StringCompareNoCase(text, CStringGetString(name), CStringGetLength(name)) == 0;
	}

	internal static unsafe void RegistryLoad(KRegistry* self, CFileEx* file) {
		RegistryNodeLoad((KRNode*)self, file);
	}

	internal static unsafe void RegistrySave(KRegistry* self, CFileEx* file) {
		RegistryNodeSave((KRNode*)self, file);
	}

	internal static unsafe void RegistryBoolReset(KRBool* self) {
		RegistryValueReset((KRValue*)self);
	}

	internal static unsafe bool RegistryBoolSetText(KRBool* self, CStringEx* value) {
		return RegistryValueSetFromText((KRValue*)self, value);
	}

	internal static unsafe void RegistryBoolGetText(KRBool* self, CStringEx* value) {
		RegistryValueAppendText((KRValue*)self, value);
	}

	internal static unsafe void RegistryIntReset(KRInt* self) {
		RegistryValueReset((KRValue*)self);
	}

	/// <summary>
	/// Stores the value at offset 32 and always reports success.
	/// </summary>
	internal static unsafe bool RegistryIntSetValue(KRInt* self, int value, void* context) {
		*(int*)((byte*)self + 32) = value;
		return true;
	}

	internal static unsafe void RegistryFloatReset(KRFloat* self) {
		RegistryValueReset((KRValue*)self);
	}

	internal static unsafe bool RegistryStringSetText(KRString* self, CStringEx* value) {
		return RegistryValueSetFromText((KRValue*)self, value);
	}

	internal static unsafe void RegistryStringGetText(KRString* self, CStringEx* value) {
		RegistryValueAppendText((KRValue*)self, value);
	}

	internal static unsafe void RegistryStringAppendValue(KRString* self, CStringEx* value) {
		CStringAppend((CStringT*)value, (CSimpleStringT*)((byte*)self + 32));
	}

	/// <summary>
	/// Replaces the text at offset 32 with a copy of value, emptying it first, and always reports
	/// success.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool RegistryStringSetValue(KRString* self, CStringEx* value, void* context) {
		CStringEmpty((CSimpleStringT*)((byte*)self + 32));
		CStringAppend((CStringT*)((byte*)self + 32), (CSimpleStringT*)value);
		return true;
	}

	internal static unsafe bool SerialPortParseField(CStringEx* text, int* values, int field) {
		return ParseNumberField(text, values, field);
	}

	internal static unsafe bool SerialPortAppendPort(CStringEx* text, int value) {
		return AppendNumber(text, value);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SerialPortAppendDataBits(CStringEx* text, int dataBits) {
		// Codes 0–4 append '8' down to '4'. Any other code appends nothing, but true is still
		// returned.
		switch (dataBits) {
			case 0: {
				CStringAppend((CStringT*)text, '8');
				break;
			}
			case 1: {
				CStringAppend((CStringT*)text, '7');
				break;
			}
			case 2: {
				CStringAppend((CStringT*)text, '6');
				break;
			}
			case 3: {
				CStringAppend((CStringT*)text, '5');
				break;
			}
			case 4: {
				CStringAppend((CStringT*)text, '4');
				break;
			}
		}
		return true;
	}

	internal static unsafe bool SerialPortAppendParity(CStringEx* text, int parity) {
		// Codes 0–4 append N, O, E, M or S. Other codes append nothing.
		switch (parity) {
			case 0: {
				CStringAppend((CStringT*)text, 'N');
				break;
			}
			case 1: {
				CStringAppend((CStringT*)text, 'O');
				break;
			}
			case 2: {
				CStringAppend((CStringT*)text, 'E');
				break;
			}
			case 3: {
				CStringAppend((CStringT*)text, 'M');
				break;
			}
			case 4: {
				CStringAppend((CStringT*)text, 'S');
				break;
			}
		}
		return true;
	}

	/// <summary>
	/// Builds "port,baud,databits,parity,stopbits" onto text. For example, port 1, dataBits 0 and
	/// parity 2 give "1,&lt;baud&gt;,8,E,&lt;stop&gt;". The helper results are not checked, so this
	/// always returns true.
	/// </summary>
	internal static unsafe bool SerialPortFormatSettings(CStringEx* text, int port, int baud, int dataBits, int parity, int stopBits, int repeatPeriod) {
		SerialPortAppendPort(text, port);
		CStringAppend((CStringT*)text, ',');
		SerialPortAppendBaud(text, baud);
		CStringAppend((CStringT*)text, ',');
		SerialPortAppendDataBits(text, dataBits);
		CStringAppend((CStringT*)text, ',');
		SerialPortAppendParity(text, parity);
		CStringAppend((CStringT*)text, ',');
		SerialPortAppendStopBits(text, stopBits);
		// A zero repeatPeriod leaves out the sixth field. A nonzero one is formatted with
		// SerialPortAppendBaud.
		if (repeatPeriod != 0) {
			CStringAppend((CStringT*)text, ',');
			SerialPortAppendBaud(text, repeatPeriod);
		}
		return true;
	}

	/// <summary>
	/// True only for a positive count.
	/// </summary>
	internal static unsafe bool kcr(KSerialPort* self, int count) {
		return count > 0;
	}

	/// <summary>
	/// Fills clone from self. When clone is null, a new 152-byte port is first built from self's
	/// words at offsets 76, 84 and 128.
	/// </summary>
	internal static unsafe KStream* SerialPortClone(KSerialPort* self, KStream* clone) {
		KSerialPort* port;
		// If the allocation gives null, null is returned and StreamCopyTo is not reached.
		if (clone == null) {
			KSerialPort* memory = (KSerialPort*)@new(152);
			bool constructed = false;
			try {
				if (memory != null) {
					port = SerialPortInit(memory, *(int*)((byte*)self + 76), *(int*)((byte*)self + 84), *(int*)((byte*)self + 128));
				} else {
					port = null;
				}
				constructed = true;
			} finally {
				if (!constructed) {
					delete(memory);
				}
			}
			clone = (KStream*)port;
			if (port == null) {
				return null;
			}
		}
		// Runs for both a caller-supplied and a freshly built clone.
		StreamCopyTo((KStream*)self, clone);
		return clone;
	}

	internal static unsafe void SerialPortClose(KSerialPort* self) {
		SerialPortCloseHandle(self);
	}

	internal static unsafe void SerialPortReset(KSerialPort* self) {
		SerialPortCloseAndReset(self);
	}

	/// <summary>
	/// Swaps bytes 0↔3 and 1↔2 in place, so 0x11223344 becomes 0x44332211.
	/// </summary>
	internal static unsafe void ReverseEndian(uint* value) {
		byte* bytes = (byte*)value;
		byte second;
		byte first = bytes[0];
		bytes[0] = bytes[3];
		bytes[3] = first;
		second = bytes[1];
		bytes[1] = bytes[2];
		bytes[2] = second;
	}

	/// <summary>
	/// WSACleanup runs only while gWinsockStarted is set. Because the flag is then cleared, a
	/// second call skips it, and freeing agg after it is set to 0 passes a null pointer, which free
	/// ignores.
	/// </summary>
	internal static unsafe void SocketCleanup() {
		if (gWinsockStarted) {
			WSACleanup();
		}
		gWinsockStarted = false;
		agt = 0;
		free((void*)agg);
		agg = 0;
	}

	internal static unsafe bool SocketAppendAddress(CStringEx* text, uint address) {
		return SocketAppendDottedAddress(text, address);
	}

	/// <summary>
	/// Closes the socket in the word at offset 4 unless it holds all ones, then stores -1 there and
	/// sets the byte at offset 8 to 1, so repeated calls close nothing more.
	/// </summary>
	internal static unsafe void SocketReset(KSocket* self) {
		uint handle = (uint)(*(int*)((byte*)self + 4));
		if (handle != uint.MaxValue) {
			closesocket(handle);
		}
		*(int*)((byte*)self + 4) = -1;
		*(sbyte*)((byte*)self + 8) = 1;
	}

	/// <summary>
	/// Produces "index,address,port", with the address written by SocketAppendAddress and the port
	/// by SocketAppendPort. It always returns true.
	/// </summary>
	internal static unsafe bool FormatUdpSocketAddress(CStringEx* text, int index, uint address, ushort port) {
		AppendNumber(text, index);
		CStringAppend((CStringT*)text, ',');
		SocketAppendAddress(text, address);
		CStringAppend((CStringT*)text, ',');
		SocketAppendPort(text, port);
		return true;
	}

	/// <summary>
	/// True only when the word at offset 76 is positive and error is exactly -3.
	/// </summary>
	internal static unsafe bool kel(KUDPSocket* self, int error) {
		return *(int*)((byte*)self + 76) > 0 && error == -3;
	}
}
