/*
 * Helpers for an MFC document/view application. Most methods read or write fields at fixed byte
 * offsets inside native objects, return runtime-class or message-map data, or heap-allocate an
 * object and free the block if its constructor throws. The main logic is in two places.
 * CalculateMultiEventPoints turns a time or a mark into combined-event points.
 * MultiEventSelectionDlgOnOK stores one of the event codes that function accepts. Main-frame
 * commands act on the global gScoreboards object only when it is non-null.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

internal partial class Module1
{
	/// <summary>
	/// Returns the address of the toolbar embedded 280 bytes into the frame. Nothing is read, so
	/// the toolbar shares the frame's lifetime.
	/// </summary>
	internal static unsafe CHeatToolBar* HeatViewFrmGetToolBar(CHeatViewFrm* frame)
	{
		return (CHeatToolBar*)((nint)frame + 280);
	}

	/// <summary>
	/// Only control 0 is queried: message 327 goes to the window handle stored at offset 532, and
	/// the reply is returned. Any other control value yields 0. The unchecked cast keeps the bits,
	/// so a reply of -1 comes back as 0xFFFFFFFF.
	/// </summary>
	internal static unsafe uint HeatViewFrmGetComboSelection(CHeatViewFrm* frame, uint control)
	{
		int selection = 0;
		if (control == 0)
		{
			selection = SendMessageW(*(int*)((nint)frame + 532), 327u, 0u, 0);
		}
		return unchecked((uint)selection);
	}

	internal static unsafe void HeatViewFrmAssertValid(CHeatViewFrm* frame)
	{
	}

	/// <summary>
	/// -32769 is ~0x8000, so this clears bit 0x8000 of the int at offset 32 of the create struct
	/// (the style field in the 32-bit CREATESTRUCTW layout). The MDI child base handler then sees
	/// the changed struct, and its result is passed through.
	/// </summary>
	internal static unsafe int HeatViewFrmPreCreateWindow(CHeatViewFrm* frame, tagCREATESTRUCTW* cs)
	{
		*(int*)((nint)cs + 32) &= -32769;
		return CMDIChildWndPreCreateWindow((CMDIChildWnd*)frame, cs);
	}

	internal static unsafe CRuntimeClass* GetImportResultsDlgBaseClass()
	{
		return DialogClass();
	}

	/// <summary>
	/// Binds control 1328 to the CWnd member at offset 168, so that member is attached to the
	/// dialog's control during data exchange.
	/// </summary>
	internal static unsafe void ImportResultsDlgDoDataExchange(CImportResultsDlg* dlg, CDataExchange* pDX)
	{
		DDX_Control(pDX, 1328, (CWnd*)((nint)dlg + 168));
	}

	/// <summary>
	/// Message-map getters ignore the instance and return the class's static map.
	/// </summary>
	internal static unsafe AFX_MSGMAP* GetImportResultsDlgMessageMap(CImportResultsDlg* dlg)
	{
		return GetImportResultsDlgThisMessageMap();
	}

	/// <summary>
	/// Empties the short array embedded at offset 4 by setting its size to 0. The -1 grow value
	/// keeps the array's current grow step.
	/// </summary>
	internal static unsafe void msd(CLaneOrder* order)
	{
		ShortArraySetSize((ShortArray*)((nint)order + 4), 0, -1);
	}

	internal static void msy()
	{
	}

	/// <summary>
	/// The four LTime comparisons treat both pointers as int48 and forward to the int48 overloads.
	/// Each returns nonzero when the relation holds.
	/// </summary>
	internal static unsafe int IsEqual(LTime* x, LTime* y)
	{
		return IsEqual((int48*)x, (int48*)y);
	}

	internal static unsafe int IsNotEqual(LTime* x, LTime* y)
	{
		return IsNotEqual((int48*)x, (int48*)y);
	}

	internal static unsafe int IsLess(LTime* x, LTime* y)
	{
		return IsLess((int48*)x, (int48*)y);
	}

	internal static unsafe int IsGreater(LTime* x, LTime* y)
	{
		return IsGreater((int48*)x, (int48*)y);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsTimeSeparator([MarshalAs(UnmanagedType.U2)] char c)
	{
		int isSeparator;
		// True only for the three characters gTimeSeparator, gDecimalComma and gDecimalPoint.
		if (c != gTimeSeparator && c != gDecimalComma && c != gDecimalPoint)
		{
			isSeparator = 0;
		}
		else
		{
			isSeparator = 1;
		}
		return (byte)isSeparator != 0;
	}

	/// <summary>
	/// Passes the arguments unchanged to the wide-character Win32 call and returns its BOOL, which
	/// is nonzero on success.
	/// </summary>
	internal static unsafe int CreateDirectory(char* lpPathName, _SECURITY_ATTRIBUTES* lpSecurityAttributes)
	{
		return CreateDirectoryW(lpPathName, lpSecurityAttributes);
	}

	/// <summary>
	/// Returns the identifier of the button the user pressed, as MessageBoxW reports it.
	/// </summary>
	internal static unsafe int MessageBox(HWND__* hWnd, char* lpText, char* lpCaption, uint uType)
	{
		return MessageBoxW(hWnd, lpText, lpCaption, uType);
	}

	/// <summary>
	/// The six flag getters each test one bit of the int at offset 172: 1, 2, 4, 8, 0x10 and 0x20.
	/// They return the masked bit itself, not 1, so CWinAppSupportsAutosaveAtInterval yields 8 when
	/// its bit is set. Callers must test for nonzero.
	/// </summary>
	internal static unsafe int CWinAppSupportsRestartManager(CWinApp* app)
	{
		return *(int*)((nint)app + 172) & 1;
	}

	internal static unsafe int CWinAppSupportsApplicationRecovery(CWinApp* app)
	{
		return *(int*)((nint)app + 172) & 2;
	}

	internal static unsafe int CWinAppSupportsAutosaveAtRestart(CWinApp* app)
	{
		return *(int*)((nint)app + 172) & 4;
	}

	internal static unsafe int CWinAppSupportsAutosaveAtInterval(CWinApp* app)
	{
		return *(int*)((nint)app + 172) & 8;
	}

	internal static unsafe int CWinAppReopenPreviousFilesAtRestart(CWinApp* app)
	{
		return *(int*)((nint)app + 172) & 0x10;
	}

	internal static unsafe int CWinAppRestoreAutosavedFilesAtRestart(CWinApp* app)
	{
		return *(int*)((nint)app + 172) & 0x20;
	}

	/// <summary>
	/// Unlike the bit getters above, the restart flags, recovery parameter and ping interval never
	/// read the application object. They always return 0, null and 5000.
	/// </summary>
	internal static unsafe uint CWinAppGetApplicationRestartFlags(CWinApp* app)
	{
		return 0u;
	}

	internal static unsafe void* CWinAppGetApplicationRecoveryParameter(CWinApp* app)
	{
		return null;
	}

	internal static unsafe uint CWinAppGetApplicationRecoveryPingInterval(CWinApp* app)
	{
		return 5000u;
	}

	internal static unsafe void RandomDestroy(KRandom* random)
	{
	}

	internal static unsafe AFX_MSGMAP* GetDorteNiaAppMessageMap(CDorteNiaApp* app)
	{
		return GetDorteNiaAppThisMessageMap();
	}

	/// <summary>
	/// Tears the object down through the COleDispatchDriver destructor applied to its base part.
	/// </summary>
	internal static unsafe void XceedZipDestroy(CXceedZip* zip)
	{
		COleDispatchDriverDestroy((COleDispatchDriver*)zip);
	}

	/// <summary>
	/// Exchanges five string members, four bytes apart from offset 148 to 164. The control ids do
	/// not rise in step with the offsets, so each offset pairs only with the id on its own line.
	/// </summary>
	internal static unsafe void AboutDlgDoDataExchange(CAboutDlg* dlg, CDataExchange* pDX)
	{
		DDX_Text(pDX, 525, (ATL.CStringT*)((nint)dlg + 148));
		DDX_Text(pDX, 526, (ATL.CStringT*)((nint)dlg + 152));
		DDX_Text(pDX, 528, (ATL.CStringT*)((nint)dlg + 156));
		DDX_Text(pDX, 527, (ATL.CStringT*)((nint)dlg + 160));
		DDX_Text(pDX, 1229, (ATL.CStringT*)((nint)dlg + 164));
	}

	internal static unsafe AFX_MSGMAP* GetAboutDlgMessageMap(CAboutDlg* dlg)
	{
		return GetAboutDlgThisMessageMap();
	}

	/// <summary>
	/// Atomically raises the reference count at offset 4 and returns the new count. Concurrent
	/// callers therefore each receive a distinct value.
	/// </summary>
	internal static unsafe int IDocumentAddRef(ATL.IDocument* document)
	{
		return Interlocked.Increment(ref *(int*)((nint)document + 4));
	}

	/// <summary>
	/// Reads the 32-bit value at offset 8 and returns it as the container pointer.
	/// </summary>
	internal static unsafe void* CDocumentAdapterGetContainer(CDocument.CDocumentAdapter* adapter)
	{
		return (void*)*(int*)((nint)adapter + 8);
	}

	/// <summary>
	/// mxn through mxs each take a document and have empty bodies.
	/// </summary>
	internal static unsafe void mxn(CDocument* doc)
	{
	}

	internal static unsafe void mxo(CDocument* doc)
	{
	}

	internal static unsafe void mxp(CDocument* doc)
	{
	}

	internal static unsafe void mxq(CDocument* doc)
	{
	}

	internal static unsafe void mxr(CDocument* doc)
	{
	}

	internal static unsafe void mxs(CDocument* doc)
	{
	}

	/// <summary>
	/// The modified flag is a plain int at offset 72, shared with CDocumentSetModifiedFlag. Any
	/// nonzero value counts as modified.
	/// </summary>
	internal static unsafe int CDocumentIsModified(CDocument* doc)
	{
		return *(int*)((nint)doc + 72);
	}

	/// <summary>
	/// Stores bModified without normalizing it, so a stored 2 reads back as 2 from
	/// CDocumentIsModified.
	/// </summary>
	internal static unsafe void CDocumentSetModifiedFlag(CDocument* doc, int bModified)
	{
		*(int*)((nint)doc + 72) = bModified;
	}

	internal static unsafe CObject* CreateDorteNiaDoc()
	{
		// If the constructor throws, constructed stays false and the finally block frees the raw
		// allocation. If the allocation returns null, the method returns null without constructing
		// anything.
		CDorteNiaDoc* memory = (CDorteNiaDoc*)@new(444u);
		bool constructed = false;
		CDorteNiaDoc* result;
		try
		{
			if (memory == null)
			{
				result = null;
				constructed = true;
			}
			else
			{
				result = DorteNiaDocInit(memory);
				constructed = true;
			}
		}
		finally
		{
			if (!constructed)
			{
				___CxxCallUnwindDelDtor((delegate*<void*, void>)(&CObjectOperatorDelete), memory);
			}
		}
		return (CObject*)result;
	}

	/// <summary>
	/// The document's base runtime class is the document class, which MFC's runtime-class chain
	/// walks for kind-of checks.
	/// </summary>
	internal static unsafe CRuntimeClass* GetDorteNiaDocBaseClass()
	{
		return DocumentClass();
	}

	internal static unsafe AFX_MSGMAP* GetDorteNiaDocMessageMap(CDorteNiaDoc* doc)
	{
		return GetDorteNiaDocThisMessageMap();
	}

	/// <summary>
	/// Both release helpers treat the list pointer as the array itself and destroy that array in
	/// place.
	/// </summary>
	internal static unsafe void ReleaseEventArray(EventList* list)
	{
		EventArrayDestroy((EventArray*)list);
	}

	internal static unsafe void ReleasePlacePointsArray(PlacePointsList* list)
	{
		PlacePointsArrayDestroy((PlacePointsArray*)list);
	}

	internal static unsafe void DorteNiaDocSerialize(CDorteNiaDoc* doc, CArchive* ar)
	{
	}

	/// <summary>
	/// Offset 264 is the size field of the event array at offset 256, since these arrays keep their
	/// data pointer at +4 and their size at +8. The count therefore matches the array
	/// DorteNiaDocRemoveEvent removes from.
	/// </summary>
	internal static unsafe int DorteNiaDocGetEventCount(CDorteNiaDoc* doc)
	{
		return *(int*)((nint)doc + 264);
	}

	/// <summary>
	/// Removes exactly one event at pos. Any range check is left to EventArrayRemoveAt.
	/// </summary>
	internal static unsafe void DorteNiaDocRemoveEvent(CDorteNiaDoc* doc, int pos)
	{
		EventArrayRemoveAt((EventArray*)((nint)doc + 256), pos, 1);
	}

	/// <summary>
	/// Passes 1 to DorteNiaDocUpdateViews after an event is added.
	/// </summary>
	internal static unsafe void DorteNiaDocNotifyEventAdded(CDorteNiaDoc* doc)
	{
		DorteNiaDocUpdateViews(doc, 1);
	}

	/// <summary>
	/// Calls nab with 0 before touching the time, then brings the int48 at offset 392 in line with
	/// time. ori does the same with nad and the int48 at offset 398, six bytes further on.
	/// </summary>
	internal static unsafe void orh(CDorteNiaDoc* doc, int48* time)
	{
		nab(doc, 0);
		int48* storedTime = (int48*)((nint)doc + 392);
		// The stored time at offset 392 is replaced only when IsNotEqual reports it differs from
		// the new one.
		if (IsNotEqual(storedTime, time) != 0)
		{
			Int48Copy(storedTime, time);
		}
	}

	internal static unsafe void ori(CDorteNiaDoc* doc, int48* time)
	{
		nad(doc, 0);
		int48* storedTime = (int48*)((nint)doc + 398);
		if (IsNotEqual(storedTime, time) != 0)
		{
			Int48Copy(storedTime, time);
		}
	}

	internal static unsafe void nar(CDorteNiaDoc* doc)
	{
		DorteNiaDocRebuildViews(doc);
	}

	/// <summary>
	/// Only s1 and s2 are compared, ignoring case. The sign of StringCompareNoCase's result orders
	/// the pair.
	/// </summary>
	internal unsafe static int CompareStrings(CStringEx* s1, CStringEx* s2, int other, void* pData)
	{
		return StringCompareNoCase(s1, CStringGetString((ATL.CSimpleStringT*)s2), -1);
	}

	/// <summary>
	/// Appends all of src after the current elements and returns the old size, which is the index
	/// of the first appended string. Appending an array to itself throws, because growing it can
	/// move the buffer being copied from.
	/// </summary>
	internal unsafe static int AppendStringArray(StringArray* array, StringArray* src)
	{
		if ((nint)array == (nint)src)
		{
			AfxThrowInvalidArgException();
		}
		int result;
		int oldSize = (result = array->m_nSize);
		StringArraySetSize(array, oldSize + src->m_nSize, -1);
		// The destination is the data pointer at offset 4 plus 4 bytes per existing string. The
		// pointer is read after SetSize, because growing may move the buffer.
		CopyStringElements((CStringEx*)(oldSize * 4 + *(int*)((nint)array + 4)), src->m_pData, src->m_nSize);
		return result;
	}

	/// <summary>
	/// Works like AppendStringArray but with 376-byte athletes. With 3 existing athletes, copying
	/// starts 1128 bytes into the grown buffer, and 3 is returned.
	/// </summary>
	internal unsafe static int AppendAthleteArray(AthleteArray* array, AthleteArray* src)
	{
		if ((nint)array == (nint)src)
		{
			AfxThrowInvalidArgException();
		}
		int result;
		int oldSize = (result = *(int*)((nint)array + 8));
		AthleteArraySetSize(array, oldSize + *(int*)((nint)src + 8), -1);
		CopyAthleteElements((CAthlete*)(oldSize * 376 + *(int*)((nint)array + 4)), (CAthlete*)*(int*)((nint)src + 4), *(int*)((nint)src + 8));
		return result;
	}

	internal unsafe static void SerializePlacePointsArray(PlacePointsArray* array, CArchive* ar)
	{
		// Bit 1 of m_nMode is CArchive's load bit. When storing, the count is written before the
		// elements. When loading, the count is read and the array resized first, so the elements
		// have room to be read into.
		if ((ar->m_nMode & 1) == 0)
		{
			CArchiveWriteCount(ar, *(uint*)((nint)array + 8));
		}
		else
		{
			PlacePointsArraySetSize(array, (int)CArchiveReadCount(ar), -1);
		}
		SerializePlacePointsElements(ar, (CPlacePoints*)*(int*)((nint)array + 4), *(int*)((nint)array + 8));
	}

	/// <summary>
	/// Writes newElement at nIndex, and a negative index throws. If nIndex is past the end, the
	/// array first grows to nIndex + 1. For example, with 2 rounds, nIndex 4 grows the array to 5
	/// and copies into the slot 608 bytes (4 × 152) past the data pointer; slots 2 and 3 hold
	/// whatever SetSize gives new elements.
	/// </summary>
	internal unsafe static void SetRoundAtGrow(RoundArray* array, int nIndex, CLRound* newElement)
	{
		if (nIndex < 0)
		{
			AfxThrowInvalidArgException();
		}
		if (nIndex >= array->m_nSize)
		{
			RoundArraySetSize(array, nIndex + 1, -1);
		}
		CopyRound((CLRound*)(nIndex * 152 + *(int*)((nint)array + 4)), newElement);
	}

	/// <summary>
	/// Same grow-then-copy rule for 92-byte events, with the size read from offset 8.
	/// </summary>
	internal unsafe static void SetEventAtGrow(EventArray* array, int nIndex, CLEvent* newElement)
	{
		if (nIndex < 0)
		{
			AfxThrowInvalidArgException();
		}
		if (nIndex >= *(int*)((nint)array + 8))
		{
			EventArraySetSize(array, nIndex + 1, -1);
		}
		CopyEvent((CLEvent*)(nIndex * 92 + *(int*)((nint)array + 4)), newElement);
	}

	/// <summary>
	/// Same rule for 12-byte place points, copied through PlacePointsAssign.
	/// </summary>
	internal unsafe static void SetPlacePointsAtGrow(PlacePointsArray* array, int nIndex, CPlacePoints* newElement)
	{
		if (nIndex < 0)
		{
			AfxThrowInvalidArgException();
		}
		if (nIndex >= *(int*)((nint)array + 8))
		{
			PlacePointsArraySetSize(array, nIndex + 1, -1);
		}
		PlacePointsAssign((CPlacePoints*)(nIndex * 12 + *(int*)((nint)array + 4)), newElement);
	}

	/// <summary>
	/// Moves place points as raw 12-byte records with no per-field conversion. A null buffer is
	/// accepted only when nCount is 0.
	/// </summary>
	internal unsafe static void SerializePlacePointsElements(CArchive* ar, CPlacePoints* pElements, int nCount)
	{
		if (nCount != 0 && pElements == null)
		{
			AfxThrowInvalidArgException();
		}
		uint remaining = (uint)nCount;
		CPlacePoints* current = pElements;
		if ((ar->m_nMode & 1) == 0)
		{
			while (remaining > 0u)
			{
				// 178956970 × 12 = 2147483640, the largest multiple of 12 that fits in an int.
				// Each chunk's byte count therefore survives the (int) cast used to advance
				// current.
				uint chunk = (remaining >= 178956970u) ? 178956970u : remaining;
				uint size = chunk * 12u;
				CArchiveWrite(ar, (void*)current, size);
				remaining -= chunk;
				current = (CPlacePoints*)((nint)current + (int)size);
			}
		}
		else
		{
			while (remaining > 0u)
			{
				uint chunk = (remaining >= 178956970u) ? 178956970u : remaining;
				uint size = chunk * 12u;
				// A read that returns fewer bytes than requested throws through
				// AfxThrowArchiveException, so the rest of the buffer is not filled.
				if (CArchiveRead(ar, (void*)current, size) != size)
				{
					AfxThrowArchiveException(3, 0);
					break;
				}
				remaining -= chunk;
				current = (CPlacePoints*)((nint)current + (int)size);
			}
		}
	}

	/// <summary>
	/// Returns true at the first character that passes iswalpha. For "12a" the loop skips '1' and
	/// '2' and stops at 'a'. An empty string, or one with no letters, returns false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CheckStringForAlphas(ATL.CStringT* s)
	{
		int i = 0;
		if (0 < CStringGetLength((ATL.CSimpleStringT*)s))
		{
			while (iswalpha((ushort)CStringGetAt((ATL.CSimpleStringT*)s, i)) == 0)
			{
				i++;
				if (i >= CStringGetLength((ATL.CSimpleStringT*)s))
				{
					return false;
				}
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns false at the first character that fails iswalnum and true if every character passes.
	/// An empty string returns true, unlike CheckStringForAlphas. So "A1" and "" pass, while "A 1"
	/// fails at the space.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CheckStringForAlphanumerics(ATL.CStringT* s)
	{
		int i = 0;
		if (0 < CStringGetLength((ATL.CSimpleStringT*)s))
		{
			while (iswalnum((ushort)CStringGetAt((ATL.CSimpleStringT*)s, i)) != 0)
			{
				i++;
				if (i >= CStringGetLength((ATL.CSimpleStringT*)s))
				{
					return true;
				}
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// Returns combined-event points for one performance. Timed events read the time and score
	/// A*(B-T)^C. Measured events read the mark and score A*(M-B)^C. The result is truncated to
	/// int. It returns 0 when there is no valid performance, when it falls short of B, when the
	/// event type is not listed, or when the gender has no coefficients for that event.
	/// </summary>
	internal unsafe static int CalculateMultiEventPoints(double mark, LTime* time, int meType, int gender)
	{
		bool isHeightInCm = false;
		int result = 0;
		double coefC = 0.0;
		double coefB = 0.0;
		double coefA = 0.0;
		// calcType 0, 1 and 2 mark time-based scoring and 3 mark-based scoring. Every branch that
		// gets past its guard sets it.
		int calcType;
		if (meType == 4118)
		{
			// Every timed event returns 0 before any coefficient is chosen when TimeIsValid reports no
			// usable time.
			if (TimeIsValid(time) == 0)
			{
				return result;
			}
			if (gender == 1)
			{
				coefA = 25.1955;
				coefB = 14.25;
				coefC = 1.92;
			}
			else
			{
				coefA = 25.5966;
				coefB = 15.5;
				coefC = 1.835;
			}
			calcType = 0;
		}
		else if (meType == 4119)
		{
			if (TimeIsValid(time) == 0)
			{
				return result;
			}
			if (gender == 1)
			{
				coefA = 20.5173;
				coefB = 15.5;
				coefC = 1.92;
			}
			else
			{
				coefA = 20.0479;
				coefB = 17.0;
				coefC = 1.835;
			}
			calcType = 0;
		}
		else if (meType == 4120)
		{
			if (TimeIsValid(time) == 0)
			{
				return result;
			}
			// Some codes set coefficients for only one gender: 4120 and 4115 for gender 2, and
			// 4121, 4113, 4114, 4116, 4117 and 8194 for gender 1. For the other gender A, B and C
			// stay 0, and the positive-coefficient check leaves the result at 0.
			if (gender == 2)
			{
				coefA = 9.23076;
				coefB = 26.7;
				coefC = 1.835;
			}
			calcType = 0;
		}
		else if (meType == 4121)
		{
			if (TimeIsValid(time) == 0)
			{
				return result;
			}
			if (gender == 1)
			{
				coefA = 5.74352;
				coefB = 28.5;
				coefC = 1.92;
			}
			calcType = 0;
		}
		else if (meType == 4107)
		{
			if (TimeIsValid(time) == 0)
			{
				return result;
			}
			if (gender == 1)
			{
				coefA = 72.7291;
				coefB = 10.0;
				coefC = 1.81;
			}
			else
			{
				coefA = 66.6476;
				coefB = 11.0;
				coefC = 1.81;
			}
			calcType = 0;
		}
		else if (meType == 4108)
		{
			if (TimeIsValid(time) == 0)
			{
				return result;
			}
			if (gender == 1)
			{
				coefA = 65.372;
				coefB = 10.75;
				coefC = 1.81;
			}
			else
			{
				coefA = 56.3662;
				coefB = 12.0;
				coefC = 1.81;
			}
			calcType = 0;
		}
		else if (meType == 4109)
		{
			if (TimeIsValid(time) == 0)
			{
				return result;
			}
			if (gender == 1)
			{
				coefA = 58.015;
				coefB = 11.5;
				coefC = 1.81;
			}
			else
			{
				coefA = 46.0849;
				coefB = 13.0;
				coefC = 1.81;
			}
			calcType = 0;
		}
		else if (meType == 4110)
		{
			if (TimeIsValid(time) == 0)
			{
				return result;
			}
			if (gender == 1)
			{
				coefA = 42.71;
				coefB = 13.8;
				coefC = 1.81;
			}
			else
			{
				coefA = 33.4188;
				coefB = 15.7;
				coefC = 1.81;
			}
			calcType = 0;
		}
		else if (meType == 4111)
		{
			if (TimeIsValid(time) == 0)
			{
				return result;
			}
			if (gender == 1)
			{
				coefA = 25.4347;
				coefB = 18.0;
				coefC = 1.81;
			}
			else
			{
				coefA = 17.857;
				coefB = 21.0;
				coefC = 1.81;
			}
			calcType = 0;
		}
		else if (meType == 4112)
		{
			if (TimeIsValid(time) == 0)
			{
				return result;
			}
			if (gender == 1)
			{
				coefA = 5.8425;
				coefB = 38.0;
				coefC = 1.81;
			}
			else
			{
				coefA = 4.99087;
				coefB = 42.5;
				coefC = 1.81;
			}
			calcType = 0;
		}
		else if (meType == 4113)
		{
			if (TimeIsValid(time) == 0)
			{
				return result;
			}
			if (gender == 1)
			{
				coefA = 2.58503;
				coefB = 60.1;
				coefC = 1.81;
			}
			calcType = 0;
		}
		else if (meType == 4114)
		{
			if (TimeIsValid(time) == 0)
			{
				return result;
			}
			if (gender == 1)
			{
				coefA = 1.53775;
				coefB = 82.0;
				coefC = 1.81;
			}
			calcType = 1;
		}
		else if (meType == 4115)
		{
			if (TimeIsValid(time) == 0)
			{
				return result;
			}
			if (gender == 2)
			{
				coefA = 0.11193;
				coefB = 254.0;
				coefC = 1.88;
			}
			calcType = 2;
		}
		else if (meType == 4116)
		{
			if (TimeIsValid(time) == 0)
			{
				return result;
			}
			if (gender == 1)
			{
				coefA = 0.08713;
				coefB = 305.5;
				coefC = 1.85;
			}
			calcType = 2;
		}
		else if (meType == 4117)
		{
			if (TimeIsValid(time) == 0)
			{
				return result;
			}
			if (gender == 1)
			{
				coefA = 0.03768;
				coefB = 480.0;
				coefC = 1.85;
			}
			calcType = 2;
		}
		else if (meType == 8193)
		{
			// Mark events check mark > 0 instead of the time. The negated form also rejects NaN.
			if (!(mark > 0.0))
			{
				return result;
			}
			if (gender == 1)
			{
				coefA = 0.8465;
				coefB = 75.0;
				coefC = 1.42;
			}
			else
			{
				coefA = 1.84523;
				coefB = 75.0;
				coefC = 1.348;
			}
			calcType = 3;
			// isHeightInCm scales the mark by 100 before B is subtracted. For example, a mark of
			// 2.00 for 8193 with gender 1 gives 200 - 75 = 125, and 125^1.42 × 0.8465 ≈ 803.97,
			// which is truncated to 803.
			isHeightInCm = true;
		}
		else if (meType == 8194)
		{
			if (!(mark > 0.0))
			{
				return result;
			}
			if (gender == 1)
			{
				coefA = 0.2797;
				coefB = 100.0;
				coefC = 1.35;
			}
			calcType = 3;
			isHeightInCm = true;
		}
		else if (meType == 16387)
		{
			if (!(mark > 0.0))
			{
				return result;
			}
			if (gender == 1)
			{
				coefA = 0.14354;
				coefB = 220.0;
				coefC = 1.4;
			}
			else
			{
				coefA = 0.188807;
				coefB = 210.0;
				coefC = 1.41;
			}
			calcType = 3;
			isHeightInCm = true;
		}
		else if (meType == 32777)
		{
			if (!(mark > 0.0))
			{
				return result;
			}
			if (gender == 1)
			{
				coefA = 51.39;
				coefB = 1.5;
				coefC = 1.05;
			}
			else
			{
				coefA = 56.0211;
				coefB = 1.5;
				coefC = 1.05;
			}
			calcType = 3;
		}
		else if (meType == 32778)
		{
			if (!(mark > 0.0))
			{
				return result;
			}
			if (gender == 1)
			{
				coefA = 47.8338;
				coefB = 1.5;
				coefC = 1.05;
			}
			else
			{
				coefA = 52.1403;
				coefB = 1.5;
				coefC = 1.05;
			}
			calcType = 3;
		}
		else if (meType == 32773)
		{
			if (!(mark > 0.0))
			{
				return result;
			}
			if (gender == 1)
			{
				coefA = 12.91;
				coefB = 4.0;
				coefC = 1.1;
			}
			else
			{
				coefA = 12.3311;
				coefB = 3.0;
				coefC = 1.1;
			}
			calcType = 3;
		}
		else if (meType == 32774)
		{
			if (!(mark > 0.0))
			{
				return result;
			}
			if (gender == 1)
			{
				coefA = 13.0449;
				coefB = 7.0;
				coefC = 1.05;
			}
			else
			{
				coefA = 17.5458;
				coefB = 6.0;
				coefC = 1.05;
			}
			calcType = 3;
		}
		else
		{
			// Any code not matched above, and 32775 without a positive mark, return 0 here.
			if (meType != 32775 || !(mark > 0.0))
			{
				return result;
			}
			if (gender == 1)
			{
				coefA = 10.14;
				coefB = 7.0;
				coefC = 1.08;
			}
			else
			{
				coefA = 15.9803;
				coefB = 3.8;
				coefC = 1.04;
			}
			calcType = 3;
		}
		// A zero coefficient means the gender had none for this event, so scoring is skipped and
		// result stays 0.
		if (coefA > 0.0 && coefB > 0.0 && coefC > 0.0)
		{
			double performance;
			if (calcType == 0 || calcType == 1 || calcType == 2)
			{
				// The time is cut to whole hundredths before scoring. If TimeGetMilliseconds
				// returns 12345, then 12345/10 is truncated to 1234, which gives 12.34.
				performance = (int)(TimeGetMilliseconds(time) / 10.0) / 100.0;
				// All three time types compute B minus the time, so calcType 1 and 2 score the
				// same as 0. For example, 4107 with gender 1 and 8000 ms gives 10 - 8.00 = 2.00,
				// and 2^1.81 × 72.7291 ≈ 255.02, which is truncated to 255.
				performance = ((calcType == 0) ? (coefB - performance) : ((calcType != 1) ? (coefB - performance) : (coefB - performance)));
			}
			else
			{
				performance = mark;
				if (isHeightInCm)
				{
					performance = mark * 100.0;
				}
				performance -= coefB;
			}
			// A time slower than B, or a mark short of B, scores 0.
			if (performance > 0.0)
				result = (int)(Math.Pow(performance, coefC) * coefA);
		}
		return result;
	}

	/// <summary>
	/// Returns the int at offset 200 of the frame, reinterpreted as unsigned.
	/// </summary>
	internal static unsafe uint nbm(CFrameWnd* frame)
	{
		return (uint)(*(int*)((nint)frame + 200));
	}

	internal static unsafe CRuntimeClass* GetMainFrameBaseClass()
	{
		return MDIFrameWndClass();
	}

	internal static unsafe AFX_MSGMAP* GetMainFrameMessageMap(CMainFrame* frame)
	{
		return GetMainFrameThisMessageMap();
	}

	internal static unsafe void CMDIFrameWndDestroy(CMDIFrameWnd* frame)
	{
		CFrameWndDestroy((CFrameWnd*)frame);
	}

	/// <summary>
	/// Clears bit 0x8000 of the style int, as HeatViewFrmPreCreateWindow does. It then reduces the
	/// MDI frame base result to exactly 1 or 0.
	/// </summary>
	internal static unsafe int MainFramePreCreateWindow(CMainFrame* frame, tagCREATESTRUCTW* cs)
	{
		*(int*)((nint)cs + 32) &= -32769;
		int result;
		if (CMDIFrameWndPreCreateWindow((CMDIFrameWnd*)frame, cs) != 0)
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return result;
	}

	internal static unsafe void MainFrameOnArrangeStacked(CMainFrame* frame)
	{
		MainFrameArrangeStacked(frame);
	}

	internal static unsafe void MainFrameOnArrangeSideBySide(CMainFrame* frame)
	{
		MainFrameArrangeSideBySide(frame);
	}

	/// <summary>
	/// Moves and resizes the child with no insert-after window. The flag value 20 is passed to
	/// SetWindowPos unchanged.
	/// </summary>
	internal static unsafe void MainFrameMoveChildFrame(CMainFrame* frame, CMDIChildWnd* pWnd, int x, int y, int cx, int cy)
	{
		CWndSetWindowPos((CWnd*)pWnd, null, x, y, cx, cy, 20u);
	}

	/// <summary>
	/// Flips GoSoonShown on the global scoreboards: a nonzero flag becomes false and zero becomes
	/// true. Nothing happens while gScoreboards is null.
	/// </summary>
	internal static unsafe void MainFrameToggleOvertimes(CMainFrame* frame)
	{
		if (gScoreboards != null)
		{
			byte show = ((gScoreboards->GoSoonShown != 0) ? ((byte)0) : ((byte)1));
			ScoreboardsSetGoSoonShown(gScoreboards, show != 0);
		}
	}

	/// <summary>
	/// Same flip as the overtimes toggle, applied to StandardShown.
	/// </summary>
	internal static unsafe void MainFrameToggleNextEvent(CMainFrame* frame)
	{
		if (gScoreboards != null)
		{
			byte show = ((gScoreboards->StandardShown != 0) ? ((byte)0) : ((byte)1));
			ScoreboardsSetStandardShown(gScoreboards, show != 0);
		}
	}

	/// <summary>
	/// Guarded by the same null check as the toggles, so the refresh is skipped while no scoreboard
	/// object exists.
	/// </summary>
	internal static unsafe void MainFrameScoreboardRefresh(CMainFrame* frame)
	{
		if (gScoreboards != null)
		{
			ScoreboardsRequestRefresh(gScoreboards);
		}
	}

	internal static unsafe void ndk(CMainFrame* frame)
	{
	}

	internal static unsafe void ndl(CMainFrame* frame)
	{
	}

	internal static unsafe void MainFrameScoreboardClear(CMainFrame* frame)
	{
		if (gScoreboards != null)
		{
			// Calls ScoreboardsClearHeat on the scoreboards with all-zero arguments. Nothing
			// happens when no scoreboard object exists.
			ScoreboardsClearHeat(gScoreboards, null, null, null);
		}
	}

	/// <summary>
	/// Returns the pointer unchanged and writes nothing, so the object keeps whatever its memory
	/// already held.
	/// </summary>
	internal static unsafe CMultiEvent* MultiEventInit(CMultiEvent* multiEvent)
	{
		return multiEvent;
	}

	internal static unsafe void MultiEventDestroy(CMultiEvent* multiEvent)
	{
	}

	internal static unsafe CRuntimeClass* GetMultiEventSelectionDlgBaseClass()
	{
		return DialogClass();
	}

	internal static unsafe void MultiEventSelectionDlgDoDataExchange(CMultiEventSelectionDlg* dlg, CDataExchange* pDX)
	{
		// Binds control 1451 to the CWnd member at offset 148.
		DDX_Control(pDX, 1451, (CWnd*)((nint)dlg + 148));
	}

	internal static unsafe AFX_MSGMAP* GetMultiEventSelectionDlgMessageMap(CMultiEventSelectionDlg* dlg)
	{
		return GetMultiEventSelectionDlgThisMessageMap();
	}

	/// <summary>
	/// UpdateData(1) runs first, so members are refreshed from the controls before the choice is
	/// read. The int at offset 268 selects one of two lists. The list's selected index, obtained by
	/// sending message 327 to the handle at offset 180, becomes an event code stored at offset 264
	/// that CalculateMultiEventPoints accepts.
	/// </summary>
	internal static unsafe void MultiEventSelectionDlgOnOK(CMultiEventSelectionDlg* dlg)
	{
		CWndUpdateData((CWnd*)dlg, 1);
		// With 0 here, indices 0 to 20 map to 21 codes, including the gender-1-only codes 4113,
		// 4114, 4116, 4117, 4121 and 8194. Otherwise indices 0 to 16 map to 17 codes, including
		// the gender-2-only codes 4115 and 4120.
		if (*(int*)((nint)dlg + 268) == 0)
		{
			// The message is sent again for each comparison. An index that matches no entry, such
			// as -1, leaves offset 264 as it was.
			if (SendMessageW(*(int*)((nint)dlg + 180), 327u, 0u, 0) == 0)
			{
				*(int*)((nint)dlg + 264) = 4107;
			}
			else if (SendMessageW(*(int*)((nint)dlg + 180), 327u, 0u, 0) == 1)
			{
				*(int*)((nint)dlg + 264) = 4108;
			}
			else if (SendMessageW(*(int*)((nint)dlg + 180), 327u, 0u, 0) == 2)
			{
				*(int*)((nint)dlg + 264) = 4109;
			}
			else if (SendMessageW(*(int*)((nint)dlg + 180), 327u, 0u, 0) == 3)
			{
				*(int*)((nint)dlg + 264) = 4110;
			}
			else if (SendMessageW(*(int*)((nint)dlg + 180), 327u, 0u, 0) == 4)
			{
				*(int*)((nint)dlg + 264) = 4111;
			}
			else if (SendMessageW(*(int*)((nint)dlg + 180), 327u, 0u, 0) == 5)
			{
				*(int*)((nint)dlg + 264) = 4112;
			}
			else if (SendMessageW(*(int*)((nint)dlg + 180), 327u, 0u, 0) == 6)
			{
				*(int*)((nint)dlg + 264) = 4113;
			}
			else if (SendMessageW(*(int*)((nint)dlg + 180), 327u, 0u, 0) == 7)
			{
				*(int*)((nint)dlg + 264) = 4114;
			}
			else if (SendMessageW(*(int*)((nint)dlg + 180), 327u, 0u, 0) == 8)
			{
				*(int*)((nint)dlg + 264) = 4116;
			}
			else if (SendMessageW(*(int*)((nint)dlg + 180), 327u, 0u, 0) == 9)
			{
				*(int*)((nint)dlg + 264) = 4117;
			}
			else if (SendMessageW(*(int*)((nint)dlg + 180), 327u, 0u, 0) == 10)
			{
				*(int*)((nint)dlg + 264) = 4118;
			}
			else if (SendMessageW(*(int*)((nint)dlg + 180), 327u, 0u, 0) == 11)
			{
				*(int*)((nint)dlg + 264) = 4119;
			}
			else if (SendMessageW(*(int*)((nint)dlg + 180), 327u, 0u, 0) == 12)
			{
				*(int*)((nint)dlg + 264) = 4121;
			}
			else if (SendMessageW(*(int*)((nint)dlg + 180), 327u, 0u, 0) == 13)
			{
				*(int*)((nint)dlg + 264) = 8193;
			}
			else if (SendMessageW(*(int*)((nint)dlg + 180), 327u, 0u, 0) == 14)
			{
				*(int*)((nint)dlg + 264) = 8194;
			}
			else if (SendMessageW(*(int*)((nint)dlg + 180), 327u, 0u, 0) == 15)
			{
				*(int*)((nint)dlg + 264) = 16387;
			}
			else if (SendMessageW(*(int*)((nint)dlg + 180), 327u, 0u, 0) == 16)
			{
				*(int*)((nint)dlg + 264) = 32777;
			}
			else if (SendMessageW(*(int*)((nint)dlg + 180), 327u, 0u, 0) == 17)
			{
				*(int*)((nint)dlg + 264) = 32778;
			}
			else if (SendMessageW(*(int*)((nint)dlg + 180), 327u, 0u, 0) == 18)
			{
				*(int*)((nint)dlg + 264) = 32773;
			}
			else if (SendMessageW(*(int*)((nint)dlg + 180), 327u, 0u, 0) == 19)
			{
				*(int*)((nint)dlg + 264) = 32774;
			}
			else if (SendMessageW(*(int*)((nint)dlg + 180), 327u, 0u, 0) == 20)
			{
				*(int*)((nint)dlg + 264) = 32775;
			}
		}
		else if (SendMessageW(*(int*)((nint)dlg + 180), 327u, 0u, 0) == 0)
		{
			*(int*)((nint)dlg + 264) = 4107;
		}
		else if (SendMessageW(*(int*)((nint)dlg + 180), 327u, 0u, 0) == 1)
		{
			*(int*)((nint)dlg + 264) = 4108;
		}
		else if (SendMessageW(*(int*)((nint)dlg + 180), 327u, 0u, 0) == 2)
		{
			*(int*)((nint)dlg + 264) = 4109;
		}
		else if (SendMessageW(*(int*)((nint)dlg + 180), 327u, 0u, 0) == 3)
		{
			*(int*)((nint)dlg + 264) = 4110;
		}
		else if (SendMessageW(*(int*)((nint)dlg + 180), 327u, 0u, 0) == 4)
		{
			*(int*)((nint)dlg + 264) = 4111;
		}
		else if (SendMessageW(*(int*)((nint)dlg + 180), 327u, 0u, 0) == 5)
		{
			*(int*)((nint)dlg + 264) = 4112;
		}
		else if (SendMessageW(*(int*)((nint)dlg + 180), 327u, 0u, 0) == 6)
		{
			*(int*)((nint)dlg + 264) = 4115;
		}
		else if (SendMessageW(*(int*)((nint)dlg + 180), 327u, 0u, 0) == 7)
		{
			*(int*)((nint)dlg + 264) = 4118;
		}
		else if (SendMessageW(*(int*)((nint)dlg + 180), 327u, 0u, 0) == 8)
		{
			*(int*)((nint)dlg + 264) = 4119;
		}
		else if (SendMessageW(*(int*)((nint)dlg + 180), 327u, 0u, 0) == 9)
		{
			*(int*)((nint)dlg + 264) = 4120;
		}
		else if (SendMessageW(*(int*)((nint)dlg + 180), 327u, 0u, 0) == 10)
		{
			*(int*)((nint)dlg + 264) = 8193;
		}
		else if (SendMessageW(*(int*)((nint)dlg + 180), 327u, 0u, 0) == 11)
		{
			*(int*)((nint)dlg + 264) = 16387;
		}
		else if (SendMessageW(*(int*)((nint)dlg + 180), 327u, 0u, 0) == 12)
		{
			*(int*)((nint)dlg + 264) = 32777;
		}
		else if (SendMessageW(*(int*)((nint)dlg + 180), 327u, 0u, 0) == 13)
		{
			*(int*)((nint)dlg + 264) = 32778;
		}
		else if (SendMessageW(*(int*)((nint)dlg + 180), 327u, 0u, 0) == 14)
		{
			*(int*)((nint)dlg + 264) = 32773;
		}
		else if (SendMessageW(*(int*)((nint)dlg + 180), 327u, 0u, 0) == 15)
		{
			*(int*)((nint)dlg + 264) = 32774;
		}
		else if (SendMessageW(*(int*)((nint)dlg + 180), 327u, 0u, 0) == 16)
		{
			*(int*)((nint)dlg + 264) = 32775;
		}
		// CDialogOnOK runs whether or not an index matched, so the dialog ends even when offset
		// 264 was not updated.
		CDialogOnOK((CDialog*)dlg);
	}

	/// <summary>
	/// Uses the same guarded allocate-then-construct pattern as CreateDorteNiaDoc, with a 180-byte
	/// block.
	/// </summary>
	internal static unsafe CObject* CreateOptionsAthletePage()
	{
		COptionsAthletePage* memory = (COptionsAthletePage*)@new(180u);
		bool constructed = false;
		COptionsAthletePage* result;
		try
		{
			if (memory == null)
			{
				result = null;
				constructed = true;
			}
			else
			{
				result = OptionsAthletePageInit(memory);
				constructed = true;
			}
		}
		finally
		{
			if (!constructed)
			{
				___CxxCallUnwindDelDtor((delegate*<void*, void>)(&CObjectOperatorDelete), memory);
			}
		}
		return (CObject*)result;
	}

	internal static unsafe CRuntimeClass* GetOptionsAthletePageBaseClass()
	{
		return PropertyPageClass();
	}

	/// <summary>
	/// DDX_Radio stores the zero-based index of the chosen button, in the group starting at 1187,
	/// in the int at 168. Check box 1481 maps to the int at 172.
	/// </summary>
	internal static unsafe void OptionsAthletePageDoDataExchange(COptionsAthletePage* page, CDataExchange* pDX)
	{
		DDX_Radio(pDX, 1187, (int*)((nint)page + 168));
		DDX_Check(pDX, 1481, (int*)((nint)page + 172));
	}

	internal static unsafe AFX_MSGMAP* GetOptionsAthletePageMessageMap(COptionsAthletePage* page)
	{
		return GetOptionsAthletePageThisMessageMap();
	}

	/// <summary>
	/// Same guarded creation, with a 1296-byte block.
	/// </summary>
	internal static unsafe CObject* CreateOptionsDatabasePage()
	{
		COptionsDatabasePage* memory = (COptionsDatabasePage*)@new(1296u);
		bool constructed = false;
		COptionsDatabasePage* result;
		try
		{
			if (memory == null)
			{
				result = null;
				constructed = true;
			}
			else
			{
				result = OptionsDatabasePageInit(memory);
				constructed = true;
			}
		}
		finally
		{
			if (!constructed)
			{
				___CxxCallUnwindDelDtor((delegate*<void*, void>)(&CObjectOperatorDelete), memory);
			}
		}
		return (CObject*)result;
	}

	internal static unsafe CRuntimeClass* GetOptionsDatabasePageBaseClass()
	{
		return PropertyPageClass();
	}

	/// <summary>
	/// The radio group starting at 1204 maps to the int at 168, and control 1283 is bound to the
	/// CWnd at 172.
	/// </summary>
	internal static unsafe void OptionsDatabasePageDoDataExchange(COptionsDatabasePage* page, CDataExchange* pDX)
	{
		DDX_Radio(pDX, 1204, (int*)((nint)page + 168));
		DDX_Control(pDX, 1283, (CWnd*)((nint)page + 172));
	}

	internal static unsafe AFX_MSGMAP* GetOptionsDatabasePageMessageMap(COptionsDatabasePage* page)
	{
		return GetOptionsDatabasePageThisMessageMap();
	}

	/// <summary>
	/// Same guarded creation, with a 424-byte block.
	/// </summary>
	internal static unsafe CObject* CreateOptionsGeneralPage()
	{
		COptionsGeneralPage* memory = (COptionsGeneralPage*)@new(424u);
		bool constructed = false;
		COptionsGeneralPage* result;
		try
		{
			if (memory == null)
			{
				result = null;
				constructed = true;
			}
			else
			{
				result = OptionsGeneralPageInit(memory);
				constructed = true;
			}
		}
		finally
		{
			if (!constructed)
			{
				___CxxCallUnwindDelDtor((delegate*<void*, void>)(&CObjectOperatorDelete), memory);
			}
		}
		return (CObject*)result;
	}

	internal static unsafe CRuntimeClass* GetOptionsGeneralPageBaseClass()
	{
		return PropertyPageClass();
	}

	/// <summary>
	/// Binds two controls at offsets 168 and 284, three strings at 400, 404 and 408, and two check
	/// boxes at 412 and 416.
	/// </summary>
	internal static unsafe void OptionsGeneralPageDoDataExchange(COptionsGeneralPage* page, CDataExchange* pDX)
	{
		DDX_Control(pDX, 1029, (CWnd*)((nint)page + 168));
		DDX_Control(pDX, 1002, (CWnd*)((nint)page + 284));
		DDX_Text(pDX, 1093, (ATL.CStringT*)((nint)page + 400));
		DDX_Text(pDX, 1035, (ATL.CStringT*)((nint)page + 404));
		DDX_Text(pDX, 1092, (ATL.CStringT*)((nint)page + 408));
		DDX_Check(pDX, 1185, (int*)((nint)page + 412));
		DDX_Check(pDX, 1186, (int*)((nint)page + 416));
	}

	internal static unsafe AFX_MSGMAP* GetOptionsGeneralPageMessageMap(COptionsGeneralPage* page)
	{
		return GetOptionsGeneralPageThisMessageMap();
	}

	/// <summary>
	/// Marks the page modified, then finds the parent from the window handle at offset 32 and
	/// downcasts it. OptionsSheetDisableControl is called with 1 only when the parent is a
	/// COptionsSheet. In any other sheet the page is marked modified and nothing more happens.
	/// </summary>
	internal static unsafe void OptionsGeneralPageOnChange(COptionsGeneralPage* page)
	{
		CPropertyPageSetModified((CPropertyPage*)page, 1);
		CPropertySheet* parent = (CPropertySheet*)CWndFromHandle(GetParent(*(int*)((nint)page + 32)));
		COptionsSheet* sheet = (COptionsSheet*)AfxDynamicDownCast(OptionsSheetGetThisClass(), (CObject*)parent);
		if (sheet != null)
		{
			OptionsSheetDisableControl(sheet, 1u);
		}
	}

	/// <summary>
	/// Same guarded creation, with a 296-byte block.
	/// </summary>
	internal static unsafe CObject* CreateOptionsPrintingPage()
	{
		COptionsPrintingPage* memory = (COptionsPrintingPage*)@new(296u);
		bool constructed = false;
		COptionsPrintingPage* result;
		try
		{
			if (memory == null)
			{
				result = null;
				constructed = true;
			}
			else
			{
				result = OptionsPrintingPageInit(memory);
				constructed = true;
			}
		}
		finally
		{
			if (!constructed)
			{
				___CxxCallUnwindDelDtor((delegate*<void*, void>)(&CObjectOperatorDelete), memory);
			}
		}
		return (CObject*)result;
	}

	/// <summary>
	/// The printing page's base runtime class is the property-page class, like the other options
	/// pages.
	/// </summary>
	internal static unsafe CRuntimeClass* GetOptionsPrintingPageBaseClass()
	{
		return PropertyPageClass();
	}
}
