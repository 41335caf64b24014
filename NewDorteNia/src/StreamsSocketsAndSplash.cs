/*
 * Low-level helpers that read and write native objects through raw pointers at fixed byte offsets.
 * They cover stream base fields and the UDP and TCP sockets built on them, a 48-bit unsigned
 * number stored as three 16-bit words, a list-backed menu and sparse array, markup element
 * navigation, string helpers over CStringEx, a splash-screen thread and window, and grid cell
 * state flags. The socket clone methods reuse StreamCopyTo for the shared base fields and then
 * copy their own extra fields. Several creators allocate raw memory, run an init function and free
 * the block only if that init throws.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal partial class Module1
{
	/// <summary>
	/// When target is null, allocates an 88-byte block and builds a new UDP socket from the
	/// source's ints at +76 and +84, returning null if the allocation gave null. Then, with a new
	/// or caller-supplied target, it copies only the base stream fields through StreamCopyTo and
	/// returns the target.
	/// </summary>
	internal static unsafe KStream* UdpSocketClone(KUDPSocket* socket, KStream* target)
	{
		if (target == null)
		{
			KUDPSocket* clone;
			KUDPSocket* memory = (KUDPSocket*)@new(88u);
			bool constructed = false;
			// The flag turns true only after init returns, so the finally block frees the raw
			// block just when init throws; on the normal path the block belongs to clone.
			try
			{
				clone = (memory != null) ? UdpSocketInit(memory, *(int*)((nint)socket + 76), *(int*)((nint)socket + 84)) : null;
				constructed = true;
			}
			finally
			{
				if (!constructed)
				{
					delete((void*)memory);
				}
			}
			target = (KStream*)clone;
			if (clone == null)
			{
				return null;
			}
		}
		// The target is non-null here, so StreamCopyTo never allocates and only copies base
		// fields.
		StreamCopyTo((KStream*)socket, target);
		return target;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool UdpSocketIsReady(KUDPSocket* socket)
	{
		// Ready needs four conditions at once: a positive int at +76, +56 not -1 (+56 lies in the
		// KSocket embedded at +52), a nonzero int at +64 and a nonzero 16-bit value at +68.
		return *(int*)((nint)socket + 76) > 0 && *(int*)((nint)socket + 56) != -1 && *(int*)((nint)socket + 64) != 0 && *(ushort*)((nint)socket + 68) != 0;
	}

	internal static unsafe void UdpSocketReset(KUDPSocket* socket)
	{
		// Resets the embedded socket at +52 first, then zeroes +64, the 16-bit +68 and +80.
		// Because +64 ends at 0, UdpSocketIsReady returns false afterwards.
		SocketReset((KSocket*)((nint)socket + 52));
		*(int*)((nint)socket + 64) = 0;
		*(short*)((nint)socket + 68) = 0;
		*(int*)((nint)socket + 80) = 0;
	}

	/// <summary>
	/// Clears only +80. The embedded socket and the fields UdpSocketIsReady checks are left as they
	/// are.
	/// </summary>
	internal static unsafe void UdpSocketClearState(KUDPSocket* socket)
	{
		*(int*)((nint)socket + 80) = 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool FormatSocketAddress(CStringEx* text, int kind, uint address, ushort port)
	{
		// Appends to whatever text already holds, without clearing it, giving kind, a comma, the
		// address text, a comma and the port text; for kind 2 the text gains "2," followed by the
		// address and port parts, and the result is always true.
		AppendNumber(text, kind);
		CStringAppend((ATL.CStringT*)text, ',');
		SocketAppendAddress(text, address);
		CStringAppend((ATL.CStringT*)text, ',');
		SocketAppendPort(text, port);
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool TcpSocketIsError(KTCPSocket* socket, int result)
	{
		// Only -1 and -2 count as errors. Any other value, including other negatives, does not.
		return result == -1 || result == -2;
	}

	/// <summary>
	/// Same pattern as UdpSocketClone, but with a 96-byte block and a single init argument, the
	/// source's int at +68.
	/// </summary>
	internal static unsafe KStream* TcpSocketClone(KTCPSocket* socket, KStream* target)
	{
		if (target == null)
		{
			KTCPSocket* clone;
			KTCPSocket* memory = (KTCPSocket*)@new(96u);
			bool constructed = false;
			try
			{
				clone = (memory != null) ? TcpSocketInit(memory, *(int*)((nint)socket + 68)) : null;
				constructed = true;
			}
			finally
			{
				if (!constructed)
				{
					delete((void*)memory);
				}
			}
			target = (KStream*)clone;
			if (clone == null)
			{
				return null;
			}
		}
		// After the base copy, the TCP-only fields are copied for both new and caller-supplied
		// targets: the bytes at +72, +82 and +92 and the int at +84.
		StreamCopyTo((KStream*)socket, target);
		*(byte*)((nint)target + 72) = *(byte*)((nint)socket + 72);
		*(byte*)((nint)target + 82) = *(byte*)((nint)socket + 82);
		*(int*)((nint)target + 84) = *(int*)((nint)socket + 84);
		*(byte*)((nint)target + 92) = *(byte*)((nint)socket + 92);
		return target;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool TcpSocketValidate(KTCPSocket* socket)
	{
		// Delegates entirely to TcpSocketIsReady.
		return TcpSocketIsReady(socket);
	}

	internal static unsafe void TcpSocketReset(KTCPSocket* socket)
	{
		// Mirrors UdpSocketReset with the TCP layout: resets the embedded socket at +52, then
		// zeroes ints +64 and +76 and the 16-bit +80.
		SocketReset((KSocket*)((nint)socket + 52));
		*(int*)((nint)socket + 64) = 0;
		*(int*)((nint)socket + 76) = 0;
		*(short*)((nint)socket + 80) = 0;
	}

	internal static unsafe void TcpSocketCloseHandle(KTCPSocket* socket)
	{
		// +88 holds the socket handle, and -1 (read as uint.MaxValue) means none. Storing -1 after
		// closing makes a second call do nothing; for example, handle 300 is closed once and the
		// field becomes -1.
		uint handle = (uint)(*(int*)((nint)socket + 88));
		if (handle != uint.MaxValue)
		{
			closesocket(handle);
		}
		*(int*)((nint)socket + 88) = -1;
	}

	internal static unsafe void TcpSocketSetNoDelay(KTCPSocket* socket, [MarshalAs(UnmanagedType.U1)] bool enabled)
	{
		// The stored flag at +72 is compared first, so TcpSocketApplyNoDelay runs only when the
		// value actually changes; repeated calls with the same value do nothing.
		if (enabled != (*(byte*)((nint)socket + 72) != 0))
		{
			*(bool*)((nint)socket + 72) = enabled;
			TcpSocketApplyNoDelay(socket);
		}
	}

	internal static unsafe int SparseArrayGetItemValue(KSparseArray* array, KListItem* item)
	{
		// Both value getters read the int at +16 of the item.
		return *(int*)((nint)item + 16);
	}

	internal static unsafe int SparseArrayItemGetValue(KSparseArrayItem* item)
	{
		return *(int*)((nint)item + 16);
	}

	internal static unsafe void SparseArrayAttach(KSparseArray* array, KList* list)
	{
	}

	internal static unsafe KListItem* SparseArrayRemove(KSparseArray* array, KListItem* item)
	{
		// If the removed item is the remembered position, that position moves to the item's
		// previous link, or to the list's tail when the item is null, before unlinking so it never
		// points at a removed item.
		if ((nint)(nuint)(uint)(*(int*)((nint)array + 16)) == (nint)item)
		{
			*(int*)((nint)array + 16) = ((!(item == null)) ? (*(int*)((nint)item + 12)) : (*(int*)((nint)array + 12)));
		}
		// Once the remembered position at +16 is adjusted, the actual unlinking and the returned
		// item come from ListRemove.
		return ListRemove((KList*)array, item);
	}

	/// <summary>
	/// The remembered position is cleared before ListReset, so it cannot refer to an item of the
	/// emptied list.
	/// </summary>
	internal static unsafe void SparseArrayClear(KSparseArray* array)
	{
		*(int*)((nint)array + 16) = 0;
		ListReset((KList*)array);
	}

	internal static unsafe KStreamMenu* StreamMenuInit(KStreamMenu* menu)
	{
		// The menu is used as a KList from offset 0, so initializing it means initializing that
		// list.
		ListInit((KList*)menu);
		return menu;
	}

	internal static unsafe void StreamMenuDestroy(KStreamMenu* menu)
	{
		ListDestroy((KList*)menu);
	}

	/// <summary>
	/// Wraps the stream in a new 20-byte entry, stores the stream pointer as a 32-bit int at the
	/// entry's +16 and inserts the entry at position 0 of the list.
	/// </summary>
	internal static unsafe void StreamMenuAdd(KStreamMenu* menu, KStream* stream)
	{
		KStreamMenu.Stream* item;
		KStreamMenu.Stream* memory = (KStreamMenu.Stream*)@new(20u);
		bool constructed = false;
		try
		{
			item = (memory != null) ? StreamMenuStreamInit(memory) : null;
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete((void*)memory);
			}
		}
		// If allocation or init gave null, the stream is not added and nothing reports it.
		if (item != null)
		{
			*(int*)((nint)item + 16) = (int)stream;
			ListInsert((KList*)menu, (KListItem*)item, 0);
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool StreamIsSuccess(KStream* stream, int result)
	{
		// Only 0 counts as success.
		return result == 0;
	}

	/// <summary>
	/// When target is null, a 52-byte stream is allocated and initialized, and the method returns
	/// null if that fails. The copy takes the 16-bit value at +4 that StreamSetReadMode sets, the
	/// read word +12, the write word +16, status +24 and the timeouts at +28 and +32. It does not
	/// copy +6 or +10.
	/// </summary>
	internal static unsafe KStream* StreamCopyTo(KStream* source, KStream* target)
	{
		if (target == null)
		{
			KStream* created;
			KStream* memory = (KStream*)@new(52u);
			bool constructed = false;
			try
			{
				created = (memory != null) ? StreamInit(memory) : null;
				constructed = true;
			}
			finally
			{
				if (!constructed)
				{
					delete((void*)memory);
				}
			}
			target = created;
			if (created == null)
			{
				return null;
			}
		}
		*(short*)((nint)target + 4) = *(short*)((nint)source + 4);
		*(int*)((nint)target + 12) = *(int*)((nint)source + 12);
		*(int*)((nint)target + 16) = *(int*)((nint)source + 16);
		*(int*)((nint)target + 24) = *(int*)((nint)source + 24);
		*(int*)((nint)target + 28) = *(int*)((nint)source + 28);
		*(int*)((nint)target + 32) = *(int*)((nint)source + 32);
		return target;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool StreamIsOpen(KStream* stream)
	{
		return false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool StreamGetName(KStream* stream, CStringEx* name)
	{
		return false;
	}

	/// <summary>
	/// Zeroes the 16-bit +6, the status at +24 and the byte at +10. Modes, formats and timeouts
	/// stay as they are.
	/// </summary>
	internal static unsafe void StreamReset(KStream* stream)
	{
		*(short*)((nint)stream + 6) = 0;
		*(int*)((nint)stream + 24) = 0;
		*(sbyte*)((nint)stream + 10) = 0;
	}

	internal static unsafe int StreamGetReadMode(KStream* stream)
	{
		// The word at +12 packs the read mode in bits 0–3 and the read format in bits 4–7; the
		// word at +16 packs the write side the same way.
		return *(int*)((nint)stream + 12) & 0xF;
	}

	/// <summary>
	/// Mask -16 clears only bits 0–3 before OR-ing in mode, so callers must pass 0–15 or the format
	/// bits change too. The method then clears +6 and +4 before choosing a new +4 below.
	/// </summary>
	internal static unsafe void StreamSetReadMode(KStream* stream, int mode)
	{
		*(int*)((nint)stream + 12) = (*(int*)((nint)stream + 12) & -16) | mode;
		*(short*)((nint)stream + 6) = 0;
		*(short*)((nint)stream + 4) = 0;
		// The switch reads the stored 4-bit mode back. Modes 2 and 4 set +4 to 13, modes 3 and 5
		// set it to 10, and any other mode leaves it 0.
		switch (StreamGetReadMode(stream))
		{
		case 2:
		case 4:
			*(short*)((nint)stream + 4) = 13;
			break;
		case 3:
		case 5:
			*(short*)((nint)stream + 4) = 10;
			break;
		}
	}

	internal static unsafe int StreamGetWriteMode(KStream* stream)
	{
		return *(int*)((nint)stream + 16) & 0xF;
	}

	/// <summary>
	/// Same bit layout as the read mode, but +4 and +6 are not touched.
	/// </summary>
	internal static unsafe void StreamSetWriteMode(KStream* stream, int mode)
	{
		*(int*)((nint)stream + 16) = (*(int*)((nint)stream + 16) & -16) | mode;
	}

	internal static unsafe int StreamGetReadFormat(KStream* stream)
	{
		// The format is bits 4–7; for example a word of 0x35 gives read mode 5 and format 3.
		return *(int*)((nint)stream + 12) >> 4 & 0xF;
	}

	/// <summary>
	/// Mask -241 clears bits 4–7 only. The format is shifted left by 4 and must be 0–15 to stay in
	/// that field.
	/// </summary>
	internal static unsafe void StreamSetReadFormat(KStream* stream, int format)
	{
		*(int*)((nint)stream + 12) = (*(int*)((nint)stream + 12) & -241) | (format << 4);
	}

	internal static unsafe int StreamGetWriteFormat(KStream* stream)
	{
		return *(int*)((nint)stream + 16) >> 4 & 0xF;
	}

	/// <summary>
	/// Same layout as StreamSetReadFormat, applied to the write word at +16.
	/// </summary>
	internal static unsafe void StreamSetWriteFormat(KStream* stream, int format)
	{
		*(int*)((nint)stream + 16) = (*(int*)((nint)stream + 16) & -241) | (format << 4);
	}

	/// <summary>
	/// Returns the value it stored, so a caller can set the status and return it in one step.
	/// </summary>
	internal static unsafe int StreamSetStatus(KStream* stream, int status)
	{
		*(int*)((nint)stream + 24) = status;
		return status;
	}

	internal static unsafe void StreamSetReadTimeout(KStream* stream, int timeout)
	{
		*(int*)((nint)stream + 28) = timeout;
	}

	internal static unsafe void StreamSetWriteTimeout(KStream* stream, int timeout)
	{
		*(int*)((nint)stream + 32) = timeout;
	}

	internal static unsafe void StreamFlush(KStream* stream)
	{
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool StreamIsAvailable(KStream* stream)
	{
		return true;
	}

	internal static unsafe void StreamClose(KStream* stream)
	{
	}

	internal static unsafe int StreamWriteString(KStream* stream, CStringEx* src)
	{
		// Sums the counts StreamWriteChar returns, one call per character, and the length is read
		// again on every pass. An empty string writes nothing and returns 0.
		int total = 0;
		for (int i = 0; i < CStringGetLength((ATL.CSimpleStringT*)src); i++)
		{
			total += StreamWriteChar(stream, StringGetAt(src, i));
		}
		return total;
	}

	/// <summary>
	/// A uint48 is three 16-bit words with the lowest first. Here 0x12345678 becomes the words
	/// 0x5678, 0x1234 and 0.
	/// </summary>
	internal unsafe static uint48* Uint48Assign(uint48* value, uint source)
	{
		*(short*)value = (short)source;
		*(short*)((nint)value + 2) = (short)(source >> 16);
		*(short*)((nint)value + 4) = 0;
		return value;
	}

	[SpecialName]
	internal unsafe static uint48* Uint48Assign(uint48* value, uint48* source)
	{
		// Copies all three words, including the top one that the uint overload zeroes.
		Uint48Copy(value, source);
		return value;
	}

	internal static unsafe uint Uint48ToUInt32(uint48* value)
	{
		// Keeps only the two low words and drops the top word; for example the words 0x5678,
		// 0x1234, 0x0001 give 0x12345678.
		return (uint)(*(ushort*)((nint)value + 2)) << 16 | *(ushort*)value;
	}

	internal unsafe static uint48* Uint48Copy(uint48* value, uint48* source)
	{
		*(short*)value = *(short*)source;
		*(short*)((nint)value + 2) = *(short*)((nint)source + 2);
		*(short*)((nint)value + 4) = *(short*)((nint)source + 4);
		return value;
	}

	/// <summary>
	/// Copies value into result first and then inverts each 16-bit word of result, so value itself
	/// is left unchanged unless it is the same storage as result.
	/// </summary>
	internal unsafe static uint48* Uint48Complement(uint48* value, uint48* result)
	{
		Uint48Assign(result, value);
		*(short*)result = (short)(~*(ushort*)result);
		*(short*)((nint)result + 2) = (short)(~*(ushort*)((nint)result + 2));
		*(short*)((nint)result + 4) = (short)(~*(ushort*)((nint)result + 4));
		return result;
	}

	/// <summary>
	/// Compares word by word from offset 0 and returns 0 at the first mismatch, or 1 when all three
	/// words match.
	/// </summary>
	internal unsafe static int Uint48Equals(uint48* x, uint48* y)
	{
		uint48* yWord = y;
		for (int i = 0; i < 3; i++)
		{
			if (*(short*)x != *(short*)yWord)
			{
				return 0;
			}
			x = (uint48*)((nint)x + 2);
			yWord = (uint48*)((nint)yWord + 2);
		}
		return 1;
	}

	internal unsafe static int Uint48Greater(uint48* x, uint48* y)
	{
		// Compares from the most significant word at +4 down to +0, and the first differing word
		// decides. Equal numbers give 0; for example (top 1, rest 0) beats (top 0, rest 0xFFFF).
		for (int offset = 4; offset >= 0; offset -= 2)
		{
			ushort left = *(ushort*)((nint)x + offset);
			ushort right = *(ushort*)((nint)y + offset);
			if (left > right)
			{
				return 1;
			}
			if (left < right)
			{
				return 0;
			}
		}
		return 0;
	}

	internal unsafe static int Uint48Less(uint48* x, uint48* y)
	{
		// Less is Greater with the operands swapped, so equal numbers give 0 here as well.
		return Uint48Greater(y, x);
	}

	internal unsafe static int Uint48GreaterOrEqual(uint48* x, uint48* y)
	{
		// The negation of Less, so equal numbers give 1.
		return (Uint48Less(x, y) == 0) ? 1 : 0;
	}

	/// <summary>
	/// sum must not be the same storage as x or y, because it is zeroed before they are read. Each
	/// word sum carries bit 16 into the next word, and the carry out of the top word is dropped, so
	/// the result wraps modulo 2^48. For example, low words 0xFFFF + 0x0001 give 0 with a carry of
	/// 1 into word 2.
	/// </summary>
	internal unsafe static uint48* Uint48Add(uint48* sum, uint48* x, uint48* y)
	{
		Uint48Assign(sum, 0u);
		uint low = (uint)(*(ushort*)sum) + (uint)(*(ushort*)x) + *(ushort*)y;
		*(short*)sum = (short)low;
		ushort lowCarry = (ushort)(low >> 16);
		*(ushort*)((nint)sum + 2) = lowCarry;
		uint middle = (uint)(*(ushort*)((nint)x + 2)) + (uint)(*(ushort*)((nint)y + 2)) + lowCarry;
		*(short*)((nint)sum + 2) = (short)middle;
		ushort middleCarry = (ushort)(middle >> 16);
		*(ushort*)((nint)sum + 4) = middleCarry;
		*(short*)((nint)sum + 4) = (short)(*(ushort*)((nint)x + 4) + *(ushort*)((nint)y + 4) + middleCarry);
		return sum;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool MarkupIntoElement(CMarkup* markup)
	{
		// Goes into the current element (+36) only when there is one and the node type at +48 is
		// 1, an element: it becomes the parent (+32), its child (+40) becomes current, and the
		// node type records whether there is a child.
		int current = *(int*)((nint)markup + 36);
		if (current != 0 && *(int*)((nint)markup + 48) == 1)
		{
			int child = *(int*)((nint)markup + 40);
			*(int*)((nint)markup + 32) = current;
			*(int*)((nint)markup + 36) = child;
			*(int*)((nint)markup + 40) = 0;
			(*(int*)((nint)markup + 48)) = ((child != 0) ? 1 : 0);
			return true;
		}
		// On this path none of the position fields have been changed.
		return false;
	}

	/// <summary>
	/// +44 counts the ElemPos slots in use, and +20 is the element count of the ElemPosArray at +12
	/// (its +8). When they are equal the array grows by half, the new slots filled with -1. For
	/// example, a count of 8 grows to 12, the count becomes 9 and slot 8 is returned.
	/// </summary>
	internal static unsafe int MarkupAllocateElement(CMarkup* markup)
	{
		int size = *(int*)((nint)markup + 44);
		if (size == *(int*)((nint)markup + 20))
		{
			ElemPosArraySetSize((ElemPosArray*)((nint)markup + 12), size / 2 + size, -1);
		}
		(*(int*)((nint)markup + 44)) = *(int*)((nint)markup + 44) + 1;
		return *(int*)((nint)markup + 44) - 1;
	}

	internal static unsafe int MarkupReleaseElement(CMarkup* markup)
	{
		(*(int*)((nint)markup + 44)) = *(int*)((nint)markup + 44) + -1;
		return 0;
	}

	/// <summary>
	/// Stores the message in the string at +8, formatted with szName when one is given. It then
	/// gives back the last allocated element and returns -1 so callers can pass the failure
	/// straight up.
	/// </summary>
	internal static unsafe int MarkupParseError(CMarkup* markup, char* szError, char* szName)
	{
		if (szName != null)
		{
			CStringFormat((ATL.CStringT*)((nint)markup + 8), szError, (ushort*)szName);
		}
		else
		{
			CStringAssign((ATL.CStringT*)((nint)markup + 8), szError);
		}
		MarkupReleaseElement(markup);
		return -1;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool MarkupFindChar(char* szDoc, int* nChar, [MarshalAs(UnmanagedType.U2)] char c)
	{
		char* pChar = szDoc + *nChar;
		while (*pChar != '\0' && *pChar != c)
		{
			pChar++;
		}
		*nChar = (int)(pChar - szDoc);
		return *pChar != '\0';
	}

	/// <summary>
	/// Each ElemPos is 32 bytes from the base pointer at +4, and the index is checked against the
	/// count at +8. An index out of range goes to AfxThrowInvalidArgException.
	/// </summary>
	internal static unsafe CMarkup.ElemPos* ElemPosArrayGetAt(ElemPosArray* array, int nIndex)
	{
		if (nIndex >= 0 && nIndex < *(int*)((nint)array + 8))
		{
			return (CMarkup.ElemPos*)(nIndex * 32 + *(int*)((nint)array + 4));
		}
		AfxThrowInvalidArgException();
		return null;
	}

	internal static unsafe void* AllocateMemory(uint nSize)
	{
		return @new(nSize);
	}

	internal static unsafe CWinApp* AfxGetApp()
	{
		// The module state's int at +4 is read as the application object pointer.
		return (CWinApp*)(*(int*)((nint)AfxGetModuleState() + 4));
	}

	internal static unsafe int WndOnCreate(CWnd* window, tagCREATESTRUCTW* lpCreateStruct)
	{
		return CWndDefault(window);
	}

	internal static unsafe void WndDoDataExchange(CWnd* window, CDataExchange* pDX)
	{
	}

	internal static unsafe void WndDisable(CWnd* window)
	{
		// +32 holds the window handle that both WndDisable and WndEnable pass to EnableWindow.
		EnableWindow(*(int*)((nint)window + 32), 0);
	}

	internal static unsafe void WndEnable(CWnd* window)
	{
		EnableWindow(*(int*)((nint)window + 32), 1);
	}

	internal static unsafe AFX_MSGMAP* SplashThreadGetMessageMap(CSplashThread* thread)
	{
		return GetSplashThreadThisMessageMap();
	}

	/// <summary>
	/// Allocates 368 bytes and runs SplashThreadInit. If init throws, the block is released through
	/// CObjectOperatorDelete; if the allocation gives null, the result is null.
	/// </summary>
	internal static unsafe CObject* SplashThreadCreateObject()
	{
		CSplashThread* memory = (CSplashThread*)@new(368u);
		bool constructed = false;
		CSplashThread* result;
		try
		{
			result = (memory != null) ? SplashThreadInit(memory) : null;
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				___CxxCallUnwindDelDtor((delegate*<void*, void>)(&CObjectOperatorDelete), (void*)memory);
			}
		}
		return (CObject*)result;
	}

	internal static unsafe CRuntimeClass* GetSplashThreadBaseClass()
	{
		return WinThreadClass();
	}

	internal static unsafe int SplashThreadInitInstance(CSplashThread* thread)
	{
		CWinApp* app = (CWinApp*)(*(int*)((nint)AfxGetModuleState() + 4));
		// Joins the input of this thread (id at +48) to the application's thread (its +48) before
		// the splash window is created.
		AttachThreadInput((uint)(*(int*)((nint)thread + 48)), (uint)(*(int*)((nint)app + 48)), 1);
		// The splash window is embedded at +68. Its address is stored at +32 after creation, and
		// the create result is returned either way.
		CSplashWnd* splash = (CSplashWnd*)((nint)thread + 68);
		int result = SplashWndCreate(splash);
		*(int*)((nint)thread + 32) = (int)splash;
		return result;
	}

	internal static unsafe void SplashThreadHideSplash(CSplashThread* thread)
	{
		CSplashWnd* splash = (CSplashWnd*)((nint)thread + 68);
		if (splash != null)
		{
			// The window handle at splash +32 is the same int as thread +100, the target of the
			// send below.
			int handle = *(int*)((nint)splash + 32);
			if (handle != 0)
			{
				*(int*)((nint)thread + 212) = 1;
				SendMessageW(*(int*)((nint)thread + 100), 16u, 0u, 0);
			}
		}
	}

	internal static unsafe void SplashThreadSetBitmapFile(CSplashThread* thread, ATL.CStringT* sFilename)
	{
		SplashWndSetBitmapFile((CSplashWnd*)((nint)thread + 68), sFilename);
	}

	internal static unsafe void SplashThreadSetVersion(CSplashThread* thread, ATL.CStringT* version)
	{
		CStringAssign((ATL.CStringT*)((nint)thread + 200), version);
	}

	internal static unsafe void SplashThreadSetRelease(CSplashThread* thread, ATL.CStringT* release)
	{
		CStringAssign((ATL.CStringT*)((nint)thread + 204), release);
	}

	internal static unsafe void SplashThreadSetCopyright(CSplashThread* thread, ATL.CStringT* copyright)
	{
		CStringAssign((ATL.CStringT*)((nint)thread + 208), copyright);
	}

	internal static unsafe AFX_MSGMAP* SplashWndGetMessageMap(CSplashWnd* window)
	{
		return GetSplashWndThisMessageMap();
	}

	internal static unsafe int SplashWndOnCreate(CSplashWnd* window, tagCREATESTRUCTW* lpCreateStruct)
	{
		// A default creation result of -1 is passed back unchanged; otherwise the window is
		// centered and creation reports 0.
		if (CWndDefault((CWnd*)window) == -1)
		{
			return -1;
		}
		CWndCenterWindow((CWnd*)window, null);
		return 0;
	}

	internal static unsafe void SplashWndOnLButtonDown(CSplashWnd* window, uint nFlags, CPoint point)
	{
		// Sends message 514 and then message 274 with parameter 61458 to the window's own handle,
		// in that order.
		SendMessageW(*(int*)((nint)window + 32), 514u, 0u, 0);
		SendMessageW(*(int*)((nint)window + 32), 274u, 61458u, 0);
	}

	internal static unsafe void SplashWndOnClose(CSplashWnd* window)
	{
		// Default handling runs only after SplashThreadHideSplash has set this int (thread +212);
		// otherwise the message is dropped.
		if (*(int*)((nint)window + 144) != 0)
		{
			CWndDefault((CWnd*)window);
		}
	}

	internal static unsafe int SplashWndRealizePalette(CSplashWnd* window, int bForceBkgnd)
	{
		// Selects the palette at +156 into a window DC, realizes it and keeps the number of
		// changed entries. It then restores the old palette, realizes again and releases the DC.
		// The whole window is repainted when entries changed or bForceBkgnd is set.
		CDC* dc = CDCFromHandle(GetDC(*(int*)((nint)window + 32)));
		CPalette* pOldPalette = CDCSelectPalette(dc, (CPalette*)((nint)window + 156), bForceBkgnd);
		uint changed = RealizePalette(*(int*)((nint)dc + 4));
		CDCSelectPalette(dc, pOldPalette, 1);
		RealizePalette(*(int*)((nint)dc + 4));
		ReleaseDC(*(int*)((nint)window + 32), *(int*)((nint)dc + 4));
		if (changed != 0 || bForceBkgnd != 0)
		{
			InvalidateRect(*(int*)((nint)window + 32), null, 1);
		}
		return (int)changed;
	}

	internal static unsafe int SplashWndOnQueryNewPalette(CSplashWnd* window)
	{
		// Realizes with bForceBkgnd 0, so the window is repainted only when palette entries
		// changed.
		return SplashWndRealizePalette(window, 0);
	}

	internal static unsafe void SplashWndSetBitmapFile(CSplashWnd* window, ATL.CStringT* sFilename)
	{
		*(int*)((nint)window + 288) = 1;
		CStringAssign((ATL.CStringT*)((nint)window + 296), sFilename);
	}

	[return: MarshalAs(UnmanagedType.U2)]
	internal static unsafe char StringGetAt(CStringEx* text, int index)
	{
		// An out-of-range index, or an empty string, yields 0 rather than reaching CStringGetAt,
		// so loops can read past the end.
		return (char)((index >= 0 && index < CStringGetLength((ATL.CSimpleStringT*)text) && CStringGetLength((ATL.CSimpleStringT*)text) > 0) ? CStringGetAt((ATL.CSimpleStringT*)text, index) : 0);
	}

	/// <summary>
	/// Removes one character at position length per pass until the excess is gone; "hello" with
	/// length 2 becomes "he" and returns 2. A negative length, or one not shorter than the string,
	/// changes nothing. Either way the current length is returned.
	/// </summary>
	internal static unsafe int StringTruncate(CStringEx* text, int length)
	{
		if (length >= 0 && length < CStringGetLength((ATL.CSimpleStringT*)text))
		{
			int excess = CStringGetLength((ATL.CSimpleStringT*)text) - length;
			if (0 < excess)
			{
				int remaining = excess;
				do
				{
					CStringDelete((ATL.CStringT*)text, length, 1);
					remaining--;
				}
				while ((uint)remaining > 0u);
			}
		}
		return CStringGetLength((ATL.CSimpleStringT*)text);
	}

	/// <summary>
	/// Reverses in place the range from start of n characters, clipped to the end of the string.
	/// For "abcdef" with start 1 and n 10, count is 5 and the text becomes "afedcb". If n is below
	/// 2 or start is out of range, nothing changes.
	/// </summary>
	internal static unsafe CStringEx* StringReverse(CStringEx* text, int start, int n)
	{
		if (start >= 0 && start < CStringGetLength((ATL.CSimpleStringT*)text))
		{
			int count = ((n < CStringGetLength((ATL.CSimpleStringT*)text) - start) ? n : (CStringGetLength((ATL.CSimpleStringT*)text) - start));
			int half = count / 2;
			if (0 < half)
			{
				int front = start;
				int back = start + count - 1;
				uint swaps = (uint)half;
				do
				{
					char frontChar = StringGetAt(text, front);
					CStringSetAt((ATL.CSimpleStringT*)text, front, StringGetAt(text, back));
					CStringSetAt((ATL.CSimpleStringT*)text, back, frontChar);
					front++;
					back--;
					swaps--;
				}
				while (swaps > 0);
			}
		}
		return text;
	}

	/// <summary>
	/// Appends to dst without clearing it. The range is clipped to the end of text, so "abcdef"
	/// with start 2 and n 3 appends "cde", and an invalid start or n of 0 or less appends nothing.
	/// </summary>
	internal static unsafe void StringCopyRange(CStringEx* text, CStringEx* dst, int start, int n)
	{
		if (start >= 0 && start < CStringGetLength((ATL.CSimpleStringT*)text))
		{
			int count = ((n < CStringGetLength((ATL.CSimpleStringT*)text) - start) ? n : (CStringGetLength((ATL.CSimpleStringT*)text) - start));
			n = count;
			if (count > 0)
			{
				do
				{
					n--;
					CStringAppend((ATL.CStringT*)dst, StringGetAt(text, start));
					start++;
				}
				while (n > 0);
			}
		}
	}

	internal static unsafe void StringInsert(CStringEx* text, CStringEx* src, int start)
	{
		// A start at or past the end appends src, a negative start does nothing, and any other
		// start inserts before that index.
		if (start >= CStringGetLength((ATL.CSimpleStringT*)text))
		{
			CStringAppend((ATL.CStringT*)text, (ATL.CSimpleStringT*)src);
		}
		else if (start >= 0)
		{
			CStringInsert((ATL.CStringT*)text, start, CStringGetString((ATL.CSimpleStringT*)src));
		}
	}

	internal static unsafe void StringInsert(CStringEx* text, [MarshalAs(UnmanagedType.U2)] char c, int start, int n)
	{
		// Clamps start to the length so a large start inserts at the end; a negative start does
		// nothing. Each copy goes at position + offset, so "ab" with 'x', start 5 and n 2 becomes
		// "abxx".
		int position = ((start < CStringGetLength((ATL.CSimpleStringT*)text)) ? start : CStringGetLength((ATL.CSimpleStringT*)text));
		if (position >= 0)
		{
			if (0 < n)
			{
				int offset = 0;
				do
				{
					CStringInsert((ATL.CStringT*)text, position + offset, c);
					offset++;
				}
				while (offset < n);
			}
		}
	}

	internal static unsafe int StringCompare(CStringEx* text, CStringEx* other, int n)
	{
		int otherLength = CStringGetLength((ATL.CSimpleStringT*)other);
		int longest = ((CStringGetLength((ATL.CSimpleStringT*)text) > otherLength) ? CStringGetLength((ATL.CSimpleStringT*)text) : otherLength);
		int limit = ((n < longest) ? n : longest);
		// A negative n compares whole strings: first the characters of the shorter length, then
		// the lengths. Otherwise the first limit characters are compared, where limit is n capped
		// at the longer length.
		int textLimit = ((limit < 0) ? CStringGetLength((ATL.CSimpleStringT*)text) : ((limit < CStringGetLength((ATL.CSimpleStringT*)text)) ? limit : CStringGetLength((ATL.CSimpleStringT*)text)));
		otherLength = CStringGetLength((ATL.CSimpleStringT*)other);
		int count = ((textLimit < otherLength) ? textLimit : otherLength);
		for (int i = 0; i < count; i++)
		{
			char textChar = StringGetAt(text, i);
			char otherChar = StringGetAt(other, i);
			if (textChar != otherChar)
			{
				return (textChar <= otherChar) ? (-1) : 1;
			}
		}
		if (limit < 0)
		{
			if (CStringGetLength((ATL.CSimpleStringT*)text) == CStringGetLength((ATL.CSimpleStringT*)other))
			{
				return 0;
			}
			return (CStringGetLength((ATL.CSimpleStringT*)text) <= CStringGetLength((ATL.CSimpleStringT*)other)) ? (-1) : 1;
		}
		// All limit characters were compared and matched: "abc" against "abd" with n 2 gives 0,
		// while n 3 gives -1 at 'c' < 'd'.
		if (limit == count)
		{
			return 0;
		}
		// One string ended before limit. The shorter string is less, so "ab" against "abc" with n
		// 3 gives -1.
		return (CStringGetLength((ATL.CSimpleStringT*)text) <= CStringGetLength((ATL.CSimpleStringT*)other)) ? (-1) : 1;
	}

	/// <summary>
	/// Same result rules as StringCompare, against a terminator-ended buffer. Each character is
	/// lowered with tolower and compared as a signed byte.
	/// </summary>
	internal static unsafe int StringCompareNoCase(CStringEx* text, char* lpsz, int n)
	{
		int otherLength = 0;
		while (lpsz[otherLength] != '\0')
		{
			otherLength++;
		}
		int textLength = CStringGetLength((ATL.CSimpleStringT*)text);
		int longest = ((textLength > otherLength) ? textLength : otherLength);
		int limit = ((n < longest) ? n : longest);
		int textLimit = ((limit < 0) ? textLength : ((limit < textLength) ? limit : textLength));
		int count = ((textLimit >= otherLength) ? otherLength : textLimit);
		for (int i = 0; i < count; i++)
		{
			sbyte lower = (sbyte)tolower(StringGetAt(text, i));
			sbyte otherLower = (sbyte)tolower(*(ushort*)(lpsz + i));
			if (lower != otherLower)
			{
				return (lower <= otherLower) ? (-1) : 1;
			}
		}
		if (limit < 0)
		{
			if (textLength == otherLength)
			{
				return 0;
			}
			return (textLength > otherLength) ? 1 : (-1);
		}
		if (limit == count)
		{
			return 0;
		}
		return (textLength > otherLength) ? 1 : (-1);
	}

	/// <summary>
	/// With a null dst, the method allocates length + 1 bytes with malloc, uses the length as the
	/// limit, and returns null if malloc fails. It copies up to dstSize characters, keeping the low
	/// byte of each, and then writes a terminator at dst[index]. A supplied buffer therefore needs
	/// dstSize + 1 bytes; "abc" with dstSize 2 gives "ab".
	/// </summary>
	internal static unsafe sbyte* StringToAnsi(CStringEx* text, sbyte* dst, int dstSize)
	{
		if (dst == null)
		{
			dstSize = CStringGetLength((ATL.CSimpleStringT*)text);
			dst = (sbyte*)malloc((uint)(dstSize + 1));
			if (dst == null)
			{
				return null;
			}
		}
		int index = 0;
		if (0 < CStringGetLength((ATL.CSimpleStringT*)text))
		{
			while (index < dstSize)
			{
				dst[index] = (sbyte)StringGetAt(text, index);
				index++;
				if (index >= CStringGetLength((ATL.CSimpleStringT*)text))
				{
					break;
				}
			}
		}
		dst[index] = 0;
		return dst;
	}

	internal static unsafe void StringAppendAnsi(CStringEx* text, sbyte* src)
	{
		sbyte ch = *src;
		if (ch != 0)
		{
			do
			{
				// Going through byte widens 128–255 to characters 128–255 instead of negative
				// values. An empty source appends nothing.
				CStringAppend((ATL.CStringT*)text, (char)(byte)ch);
				src = (sbyte*)((nint)src + 1);
				ch = *src;
			}
			while (ch != 0);
		}
	}

	internal static unsafe void GridCellSetState(CGridCellBase* cell, uint nState)
	{
		*(int*)((nint)cell + 4) = (int)nState;
	}

	internal static unsafe uint GridCellGetState(CGridCellBase* cell)
	{
		return (uint)(*(int*)((nint)cell + 4));
	}

	/// <summary>
	/// Each flag getter returns the masked bit, not 0 or 1: focused 1, selected 2, read-only 8,
	/// fixed 0x10, fixed row 0x20, fixed column 0x40 and modified 0x80. Test for nonzero; for
	/// example IsModified returns 0x80 when that bit is set.
	/// </summary>
	internal static unsafe int GridCellIsFocused(CGridCellBase* cell)
	{
		return *(int*)((nint)cell + 4) & 1;
	}

	internal static unsafe int GridCellIsFixed(CGridCellBase* cell)
	{
		return *(int*)((nint)cell + 4) & 0x10;
	}

	internal static unsafe int GridCellIsFixedCol(CGridCellBase* cell)
	{
		return *(int*)((nint)cell + 4) & 0x40;
	}

	internal static unsafe int GridCellIsFixedRow(CGridCellBase* cell)
	{
		return *(int*)((nint)cell + 4) & 0x20;
	}

	internal static unsafe int GridCellIsSelected(CGridCellBase* cell)
	{
		return *(int*)((nint)cell + 4) & 2;
	}

	internal static unsafe int GridCellIsReadOnly(CGridCellBase* cell)
	{
		return *(int*)((nint)cell + 4) & 8;
	}

	internal static unsafe int GridCellIsModified(CGridCellBase* cell)
	{
		return *(int*)((nint)cell + 4) & 0x80;
	}
}
