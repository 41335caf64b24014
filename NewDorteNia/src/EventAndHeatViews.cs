/*
 * Supports the athlete, event and heat windows and several dialogs of an MFC application, reaching
 * each object's data through raw pointers at fixed byte offsets. The serialize helpers share one
 * pattern: bit 1 of the archive mode selects loading, the element count travels first, and the raw
 * element bytes follow in bounded chunks. Views reach their document through the pointer at offset
 * 116, and scoreboard commands go through the global gScoreboards, doing nothing while it is null.
 * The heat sort commands read the selection of a toolbar combo box and map it to a grid column.
 * Heat copying and counting walk an array of 376-byte athlete records held at offset 64 of the
 * heat.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{

	/// <summary>
	/// Stores or loads nCount raw 152-byte round records. A null buffer with a nonzero count throws
	/// first. Bit 1 clear in m_nMode means storing, and set means loading.
	/// </summary>
	internal static unsafe void SerializeRoundElements(CArchive* ar, CLRound* pElements, int nCount)
	{
		if (nCount != 0 && pElements == null)
		{
			AfxThrowInvalidArgException();
		}
		if ((ar->m_nMode & 1) == 0)
		{
			// The count is treated as unsigned, so a negative nCount becomes a very large value
			// rather than a skipped loop.
			uint remaining = (uint)nCount;
			CLRound* current = pElements;
			if ((uint)nCount > 0U)
			{
				do
				{
					// Each chunk holds at most 14128181 records, because 14128181 * 152 =
					// 2147483512 bytes, which is just under int.MaxValue. This keeps the (int)
					// cast used for the pointer step positive. For example, 20000000 records are
					// sent as 14128181 and then 5871819.
					uint chunk = (remaining >= 14128181U) ? 14128181U : remaining;
					uint byteCount = chunk * 152U;
					CArchiveWrite(ar, (void*)current, byteCount);
					remaining = remaining - chunk;
					current = (CLRound*)((nint)current + (int)byteCount);
				}
				while (remaining > 0U);
			}
		}
		else
		{
			uint remaining = (uint)nCount;
			CLRound* current = pElements;
			if ((uint)nCount > 0U)
			{
				do
				{
					uint chunk = (remaining >= 14128181U) ? 14128181U : remaining;
					uint byteCount = chunk * 152U;
					// A short read means the archive ended before all records arrived, so an
					// archive exception is raised. The break only matters if that call returns.
					if (CArchiveRead(ar, (void*)current, byteCount) != byteCount)
					{
						AfxThrowArchiveException(3, 0);
						break;
					}
					remaining = remaining - chunk;
					current = (CLRound*)((nint)current + (int)byteCount);
				}
				while (remaining > 0U);
			}
		}
	}

	internal static unsafe int GetChildFrameState(CMDIChildWnd* frame)
	{
		return 0;
	}

	/// <summary>
	/// Allocates 748 bytes for the athlete frame and runs its initializer. When the allocation
	/// itself yields null, the result is null and nothing is freed.
	/// </summary>
	internal static unsafe CObject* CreateAthleteViewFrm()
	{
		// If construction throws, the finally block frees the raw 748-byte allocation so it does
		// not leak; constructed is set only once construction has returned.
		CAthleteViewFrm* frame = (CAthleteViewFrm*)@new(748U);
		bool constructed = false;
		CAthleteViewFrm* result;
		try
		{
			if (frame != null)
			{
				result = AthleteViewFrmInit(frame);
				constructed = true;
			}
			else
			{
				result = null;
				constructed = true;
			}
		}
		finally
		{
			if (!constructed)
			{
				___CxxCallUnwindDelDtor((delegate*<void*, void>)(&CObjectOperatorDelete), (void*)frame);
			}
		}
		return (CObject*)result;
	}

	internal static unsafe CRuntimeClass* GetAthleteViewFrmBaseClass()
	{
		return MDIChildWndClass();
	}

	internal static unsafe void CMDIChildWndDestroy(CMDIChildWnd* frame)
	{
		CFrameWndDestroy((CFrameWnd*)frame);
	}

	internal static unsafe AFX_MSGMAP* GetAthleteViewFrmMessageMap(CAthleteViewFrm* frame)
	{
		return GetAthleteViewFrmThisMessageMap();
	}

	/// <summary>
	/// Sends message 327 to the window whose handle is stored at offset 540 and folds the result
	/// into 0, 1 or 2. A result of 1 gives code 32799, which returns 1. A result of 2 gives 32800,
	/// which returns 2. Any other result, such as -1, returns 0.
	/// </summary>
	internal static unsafe uint GetAthleteGenderFilter(CAthleteViewFrm* frame)
	{
		uint code = (uint)(SendMessageW(*(int*)((nint)frame + 540), 327U, 0U, 0) + 32798);
		if (code == 32799U)
		{
			return 1U;
		}
		return (uint)((code == 32800U) ? 2 : 0);
	}

	/// <summary>
	/// Is the inverse of GetAthleteGenderFilter. Gender 1 and 2 pass through as the index, and
	/// every other value sends index 0 with message 334 to the same window at offset 540.
	/// </summary>
	internal static unsafe void SetAthleteGenderFilter(CAthleteViewFrm* frame, int gender)
	{
		uint index = 0U;
		if (gender == 1)
		{
			index = 1U;
		}
		else
		{
			index = (gender == 2) ? 2U : index;
		}
		SendMessageW(*(int*)((nint)frame + 540), 334U, index, 0);
	}

	/// <summary>
	/// Follows the same scheme as the gender filter but uses the window handle at offset 656 and
	/// the base 32802. A message result of 1 gives 32803, which returns 1. A result of 2 returns 2,
	/// and anything else returns 0.
	/// </summary>
	internal static unsafe uint GetAthleteTypeFilter(CAthleteViewFrm* frame)
	{
		uint code = (uint)(SendMessageW(*(int*)((nint)frame + 656), 327U, 0U, 0) + 32802);
		if (code == 32803U)
		{
			return 1U;
		}
		return (uint)((code == 32804U) ? 2 : 0);
	}

	/// <summary>
	/// Maps type 1 to index 1 and type 2 to index 2, and any other type to 0, then sends message
	/// 334 to the window at offset 656.
	/// </summary>
	internal static unsafe void SetAthleteTypeFilter(CAthleteViewFrm* frame, int type)
	{
		uint index = 0U;
		if (type == 1)
		{
			index = 1U;
		}
		else
		{
			index = (type == 2) ? 2U : index;
		}
		SendMessageW(*(int*)((nint)frame + 656), 334U, index, 0);
	}

	internal static unsafe void AthleteViewFrmAssertValid(CAthleteViewFrm* frame)
	{
	}

	/// <summary>
	/// Clears bit 32768 of the style word at offset 32 of the creation structure before the MDI
	/// child base sees it. The base call's result is returned unchanged.
	/// </summary>
	internal static unsafe int AthleteViewFrmPreCreateWindow(CAthleteViewFrm* frame, tagCREATESTRUCTW* cs)
	{
		*(int*)((nint)cs + 32) = *(int*)((nint)cs + 32) & -32769;
		return CMDIChildWndPreCreateWindow((CMDIChildWnd*)frame, cs);
	}

	internal static unsafe void BreakTiesDlgDoDataExchange(CBreakTiesDlg* dlg, CDataExchange* pDX)
	{
		// Binds control 1306 to the window object embedded at offset 148 of the dialog.
		DDX_Control(pDX, 1306, (CWnd*)((nint)dlg + 148));
	}

	internal static unsafe AFX_MSGMAP* GetBreakTiesDlgMessageMap(CBreakTiesDlg* dlg)
	{
		return GetBreakTiesDlgThisMessageMap();
	}

	/// <summary>
	/// Copies the path into the wide-character buffer at offset 180, which
	/// FolderDialogOnInitialized later reads. Returns 1 when lstrcpyW returns a non-null pointer.
	/// The buffer has no length check here, so the source must fit in it.
	/// </summary>
	internal static unsafe int FolderDialogSetInitialPath(CFolderDialog* dlg, char* lpszPath)
	{
		return ((nint)lstrcpyW((char*)((nint)dlg + 180), lpszPath) != 0) ? 1 : 0;
	}

	/// <summary>
	/// Exchanges the dialog's fields with their controls: a control binding at offset 148, three
	/// strings at offsets 264, 268 and 276, and a check state at offset 272.
	/// </summary>
	internal static unsafe void CompetitionDlgDoDataExchange(CCompetitionDlg* dlg, CDataExchange* pDX)
	{
		DDX_Control(pDX, 1029, (CWnd*)((nint)dlg + 148));
		DDX_Text(pDX, 1006, (ATL.CStringT*)((nint)dlg + 264));
		DDX_Text(pDX, 1005, (ATL.CStringT*)((nint)dlg + 268));
		DDX_Check(pDX, 1250, (int*)((nint)dlg + 272));
		DDX_Text(pDX, 1286, (ATL.CStringT*)((nint)dlg + 276));
	}

	internal static unsafe AFX_MSGMAP* GetCompetitionDlgMessageMap(CCompetitionDlg* dlg)
	{
		return GetCompetitionDlgThisMessageMap();
	}

	internal static unsafe CRuntimeClass* GetCompetitionDlgBaseClass()
	{
		return DialogClass();
	}

	internal static unsafe void CreateLoadCompetitionDlgDoDataExchange(CCreateLoadCompetitionDlg* dlg, CDataExchange* pDX)
	{
		// The radio group starting at control 1459 is stored at offset 276, and control 1482 is
		// bound to the window at offset 148. CreateLoadCompetitionDlgOnOK and the two select
		// handlers rely on both.
		DDX_Radio(pDX, 1459, (int*)((nint)dlg + 276));
		DDX_Control(pDX, 1482, (CWnd*)((nint)dlg + 148));
	}

	internal static unsafe AFX_MSGMAP* GetCreateLoadCompetitionDlgMessageMap(CCreateLoadCompetitionDlg* dlg)
	{
		return GetCreateLoadCompetitionDlgThisMessageMap();
	}

	internal static unsafe void CreateLoadCompetitionDlgOnOK(CCreateLoadCompetitionDlg* dlg)
	{
		// With argument 1, UpdateData moves control contents into the member fields, so the radio
		// value at offset 276 is current before it is read.
		CWndUpdateData((CWnd*)dlg, 1);
		// The radio choice is copied to a second field before the dialog ends, so it can be read
		// once the dialog has closed.
		int choice = *(int*)((nint)dlg + 276);
		*(int*)((nint)dlg + 268) = choice;
		// Only the second radio choice (value 1) needs the text of control 1482, which is then
		// saved into the string at offset 272. Choice 0 leaves that string untouched.
		if (choice == 1)
		{
			CWndGetWindowText((CWnd*)((nint)dlg + 148), (ATL.CStringT*)((nint)dlg + 272));
		}
		CDialogOnOK((CDialog*)dlg);
	}

	/// <summary>
	/// Disables control 1482 when the first radio option is picked. This matches OnOK, which
	/// ignores that control for choice 0.
	/// </summary>
	internal static unsafe void CreateLoadCompetitionDlgSelectFirst(CCreateLoadCompetitionDlg* dlg)
	{
		CWndEnableWindow(CWndGetDlgItem((CWnd*)dlg, 1482), 0);
	}

	/// <summary>
	/// Re-enables control 1482 for the second radio option, whose text OnOK then reads.
	/// </summary>
	internal static unsafe void CreateLoadCompetitionDlgSelectSecond(CCreateLoadCompetitionDlg* dlg)
	{
		CWndEnableWindow(CWndGetDlgItem((CWnd*)dlg, 1482), 1);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsDateAfter(ATL.COleDateTime* date1, ATL.COleDateTime* date2)
	{
		if (*(int*)((nint)date1 + 8) == 0 && 0 == *(int*)((nint)date2 + 8))
		{
			double value1 = *(double*)date1;
			double linear1;
			// Values above the small negative threshold are compared as stored. Below it, the
			// fraction is mirrored around the whole part so the value rises with time. For
			// example, -1.25 gives ceil = -1 and linear = -1 - (-0.25) = -0.75.
			if (value1 > -5.787037037037037e-06)
			{
				linear1 = value1;
			}
			else
			{
				double whole = ceil(value1);
				linear1 = whole - (value1 - whole);
			}
			double value2 = *(double*)date2;
			double linear2;
			if (value2 > -5.787037037037037e-06)
			{
				linear2 = value2;
			}
			else
			{
				double whole = ceil(value2);
				linear2 = whole - (value2 - whole);
			}
			return linear1 > linear2;
		}
		return false;
	}

	internal static unsafe CRuntimeClass* GetRuntimeBaseClass()
	{
		return ObjectClass();
	}

	internal static unsafe void DestructArray(jr* array)
	{
		AffiliationArrayDestroy((AffiliationArray*)array);
	}

	/// <summary>
	/// Two events count as equal when the integers at offset 4 match; no other field is compared.
	/// </summary>
	internal static unsafe int EventsEqual(CLEvent* evt1, CLEvent* evt2)
	{
		return (*(int*)((nint)evt1 + 4) == *(int*)((nint)evt2 + 4)) ? 1 : 0;
	}

	/// <summary>
	/// Zeroes the byte at offset 22 and empties the affiliation array at offset 72. The array's
	/// buffer is released because the grow argument is -1 with size 0.
	/// </summary>
	internal static unsafe void ResetEvent(CLEvent* evt)
	{
		*(sbyte*)((nint)evt + 22) = 0;
		AffiliationArraySetSize((AffiliationArray*)((nint)evt + 72), 0, -1);
	}

	internal static unsafe int GetEventRoundCount(CLEvent* evt)
	{
		// Reads offset 56, which is the count field of the round array that starts at offset 48,
		// the same array RemoveEventItem edits.
		return *(int*)((nint)evt + 56);
	}

	internal static unsafe void RemoveEventItem(CLEvent* evt, int pos)
	{
		// Removes exactly one element at pos from the round array at offset 48. Any bounds check
		// is left to RoundArrayRemoveAt.
		RoundArrayRemoveAt((RoundArray*)((nint)evt + 48), pos, 1);
	}

	internal static unsafe void UpdateEventTick(CLEvent* evt)
	{
		*(int*)((nint)evt + 40) = (int)GetTickCount();
	}

	/// <summary>
	/// Orders events by the integer at offset 4, giving -1, 0 or 1 for a sort callback. For
	/// example, numbers 3 and 7 give -1.
	/// </summary>
	internal static unsafe int CompareEventNumbers(CLEvent* evt1, CLEvent* evt2, int other, void* pData)
	{
		int number1 = *(int*)((nint)evt1 + 4);
		int number2 = *(int*)((nint)evt2 + 4);
		if (number1 < number2)
		{
			return -1;
		}
		return (number1 > number2) ? 1 : 0;
	}

	/// <summary>
	/// Uses the same guarded construction as the athlete frame, with 1300 bytes for the event view.
	/// </summary>
	internal static unsafe CObject* CreateEventView()
	{
		CEventView* view = (CEventView*)@new(1300U);
		bool constructed = false;
		CEventView* result;
		try
		{
			if (view != null)
			{
				result = EventViewInit(view);
				constructed = true;
			}
			else
			{
				result = null;
				constructed = true;
			}
		}
		finally
		{
			if (!constructed)
			{
				___CxxCallUnwindDelDtor((delegate*<void*, void>)(&CObjectOperatorDelete), (void*)view);
			}
		}
		return (CObject*)result;
	}

	internal static unsafe CRuntimeClass* GetEventViewBaseClass()
	{
		return FormViewClass();
	}

	internal static unsafe AFX_MSGMAP* GetEventViewMessageMap(CEventView* view)
	{
		return GetEventViewThisMessageMap();
	}

	internal static unsafe void EventViewDoDataExchange(CEventView* view, CDataExchange* pDX)
	{
		// Binds control 1041 to the grid control embedded at offset 192 of the view.
		// EventViewOnUpdate works on the same grid.
		DDX_Control(pDX, 1041, (CWnd*)((nint)view + 192));
	}

	internal static unsafe void EventViewOnDraw(CEventView* view, CDC* pDC)
	{
	}

	internal static unsafe int EventViewOnPreparePrinting(CEventView* view, CPrintInfo* pInfo)
	{
		return CViewDoPreparePrinting((CView*)view, pInfo);
	}

	internal static unsafe void EventViewOnBeginPrinting(CEventView* view, CDC* pDC, CPrintInfo* pInfo)
	{
	}

	internal static unsafe void EventViewOnEndPrinting(CEventView* view, CDC* pDC, CPrintInfo* pInfo)
	{
	}

	/// <summary>
	/// Hints 2, 3 and 8 rebuild the whole grid. Hint 1 refills starting from the last event of the
	/// document. Every other hint leaves the grid as it is.
	/// </summary>
	internal static unsafe void EventViewOnUpdate(CEventView* view, CView* pSender, int lHint, CObject* pHint)
	{
		switch (lHint)
		{
		case 2:
		case 3:
		case 8:
			// The grid's non-fixed rows are deleted before the repaint and refill, so stale rows
			// are not shown alongside the new ones.
			GridDeleteNonFixedRows((CGridCtrl*)((nint)view + 192));
			// The handle at offset 224 is used as the grid's window. Erase is requested (last
			// argument 1) so cleared rows do not leave traces.
			InvalidateRect(*(int*)((nint)view + 224), 0, 1);
			EventViewFillGrid(view, 0, 0, false);
			break;
		case 1:
		{
			CDorteNiaDoc* doc = (CDorteNiaDoc*)*(int*)((nint)view + 116);
			// The index is the event count minus 1, cast to ushort. With 5 events this is 4. With
			// 0 events it wraps to 65535, which EventViewFillGrid receives as given.
			EventViewFillGrid(view, (ushort)(DorteNiaDocGetEventCount(doc) - 1), 0, true);
			break;
		}
		}
	}

	internal static unsafe uint EventViewOnDragEnter(CEventView* view, COleDataObject* pDataObject, uint dwKeyState, CPoint point)
	{
		return CViewOnDragEnter((CView*)view, pDataObject, dwKeyState, point);
	}

	internal static unsafe int EventViewOnDrop(CEventView* view, COleDataObject* pDataObject, uint dropEffect, CPoint point)
	{
		return CViewOnDrop((CView*)view, pDataObject, dropEffect, point);
	}

	internal static unsafe void EventViewUndo(CEventView* view)
	{
		// Each edit command below passes the view's document, read from offset 116, to a document
		// routine, so every view of that document works on the same data.
		DorteNiaDocUndoPaste((CDorteNiaDoc*)*(int*)((nint)view + 116));
	}

	internal static unsafe void EventViewCopy(CEventView* view)
	{
		DorteNiaDocCopyAthletes((CDorteNiaDoc*)*(int*)((nint)view + 116));
	}

	internal static unsafe void EventViewCopySemicolon(CEventView* view)
	{
		// Copies athletes using a semicolon as the field separator. The comma variant differs only
		// in this character.
		DorteNiaDocCopyAthletesWithSeparator((CDorteNiaDoc*)*(int*)((nint)view + 116), ';');
	}

	internal static unsafe void EventViewCopyComma(CEventView* view)
	{
		DorteNiaDocCopyAthletesWithSeparator((CDorteNiaDoc*)*(int*)((nint)view + 116), ',');
	}

	internal static unsafe void EventViewPaste(CEventView* view)
	{
		DorteNiaDocPasteAthletes((CDorteNiaDoc*)*(int*)((nint)view + 116));
	}

	internal static unsafe void ReleaseUIntArray(UIntList* list)
	{
		UIntArrayDestroy((UIntArray*)list);
	}

	internal static unsafe void ReleaseShortArray(ShortList* list)
	{
		ShortArrayDestroy((ShortArray*)list);
	}

	internal static unsafe void EventViewToggleOvertimes(CEventView* view)
	{
		// Flips the flag that controls whether the GoSoonShown part of the scoreboard is
		// displayed. Nothing happens when no scoreboard object exists.
		if (gScoreboards != null)
		{
			ScoreboardsSetGoSoonShown(gScoreboards, gScoreboards->GoSoonShown == 0);
		}
	}

	internal static unsafe void EventViewToggleNextEvent(CEventView* view)
	{
		if (gScoreboards != null)
		{
			// Flips the StandardShown flag through its setter, which lets the scoreboard act on
			// the change instead of having the field written directly.
			ScoreboardsSetStandardShown(gScoreboards, gScoreboards->StandardShown == 0);
		}
	}

	internal static unsafe void EventViewScoreboardRefresh(CEventView* view)
	{
		if (gScoreboards != null)
		{
			ScoreboardsRequestRefresh(gScoreboards);
		}
	}

	internal static unsafe void EventViewScoreboardClear(CEventView* view)
	{
		if (gScoreboards != null)
		{
			// Passes null for all three heat arguments, so this call differs from any caller that
			// supplies a specific heat.
			ScoreboardsClearHeat(gScoreboards, null, null, null);
		}
	}

	/// <summary>
	/// Writes the count from offset 8 when storing. When loading, it reads the count and resizes
	/// the array first. The element pointer at offset 4 is read only after that resize, so a load
	/// fills the newly sized buffer.
	/// </summary>
	internal static unsafe void SerializeShortArray(ShortArray* array, CArchive* ar)
	{
		if ((ar->m_nMode & 1) == 0)
		{
			CArchiveWriteCount(ar, (uint)(*(int*)((nint)array + 8)));
		}
		else
		{
			uint count = CArchiveReadCount(ar);
			ShortArraySetSize(array, (int)count, -1);
		}
		SerializeShortElements(ar, (short*)*(int*)((nint)array + 4), *(int*)((nint)array + 8));
	}

	/// <summary>
	/// Uses the same count-then-elements order as SerializeShortArray, applied to 32-bit unsigned
	/// elements.
	/// </summary>
	internal static unsafe void SerializeUIntArray(UIntArray* array, CArchive* ar)
	{
		if ((ar->m_nMode & 1) == 0)
		{
			CArchiveWriteCount(ar, (uint)(*(int*)((nint)array + 8)));
		}
		else
		{
			uint count = CArchiveReadCount(ar);
			UIntArraySetSize(array, (int)count, -1);
		}
		SerializeUIntElements(ar, (uint*)*(int*)((nint)array + 4), *(int*)((nint)array + 8));
	}

	internal static unsafe void SerializeShortElements(CArchive* ar, short* pElements, int nCount)
	{
		if (nCount != 0 && pElements == null)
		{
			AfxThrowInvalidArgException();
		}
		if ((ar->m_nMode & 1) == 0)
		{
			uint remaining = (uint)nCount;
			short* current = pElements;
			if ((uint)nCount > 0U)
			{
				do
				{
					// The chunk cap of 1073741823 shorts is 2147483646 bytes, which keeps the byte
					// count positive when cast to int for the pointer step.
					uint chunk = (remaining >= 1073741823U) ? 1073741823U : remaining;
					CArchiveWrite(ar, (void*)current, chunk * 2U);
					remaining = remaining - chunk;
					current = (short*)((nint)current + (int)(chunk * 2U));
				}
				while (remaining > 0U);
			}
		}
		else
		{
			uint remaining = (uint)nCount;
			short* current = pElements;
			if ((uint)nCount > 0U)
			{
				do
				{
					uint chunk = (remaining >= 1073741823U) ? 1073741823U : remaining;
					uint byteCount = chunk * 2U;
					// A read that returns fewer bytes than requested throws an archive exception,
					// matching the round and double readers.
					if (CArchiveRead(ar, (void*)current, byteCount) != byteCount)
					{
						AfxThrowArchiveException(3, 0);
						break;
					}
					remaining = remaining - chunk;
					current = (short*)((nint)current + (int)byteCount);
				}
				while (remaining > 0U);
			}
		}
	}

	/// <summary>
	/// Builds the event frame in a 624-byte block. A failing initializer frees the block in the
	/// finally clause before the exception propagates.
	/// </summary>
	internal static unsafe CObject* CreateEventViewFrm()
	{
		CEventViewFrm* frame = (CEventViewFrm*)@new(624U);
		bool constructed = false;
		CEventViewFrm* result;
		try
		{
			if (frame != null)
			{
				result = EventViewFrmInit(frame);
				constructed = true;
			}
			else
			{
				result = null;
				constructed = true;
			}
		}
		finally
		{
			if (!constructed)
			{
				___CxxCallUnwindDelDtor((delegate*<void*, void>)(&CObjectOperatorDelete), (void*)frame);
			}
		}
		return (CObject*)result;
	}

	internal static unsafe CRuntimeClass* GetEventViewFrmBaseClass()
	{
		return MDIChildWndClass();
	}

	internal static unsafe AFX_MSGMAP* GetEventViewFrmMessageMap(CEventViewFrm* frame)
	{
		return GetEventViewFrmThisMessageMap();
	}

	internal static unsafe void EventViewFrmAssertValid(CEventViewFrm* frame)
	{
	}

	/// <summary>
	/// Clears the same style bit 32768 as the athlete frame before MDI child creation continues.
	/// </summary>
	internal static unsafe int EventViewFrmPreCreateWindow(CEventViewFrm* frame, tagCREATESTRUCTW* cs)
	{
		*(int*)((nint)cs + 32) = *(int*)((nint)cs + 32) & -32769;
		return CMDIChildWndPreCreateWindow((CMDIChildWnd*)frame, cs);
	}

	internal static unsafe void FieldSeriesDlgDoDataExchange(CFieldSeriesDlg* dlg, CDataExchange* pDX)
	{
		// Binds control 1038 to the window object embedded at offset 148 of the field series
		// dialog.
		DDX_Control(pDX, 1038, (CWnd*)((nint)dlg + 148));
	}

	internal static unsafe AFX_MSGMAP* GetFieldSeriesDlgMessageMap(CFieldSeriesDlg* dlg)
	{
		return GetFieldSeriesDlgThisMessageMap();
	}

	internal static unsafe void NotificationDlgDoDataExchange(CTelretraDatabaseNotificationDlg* dlg, CDataExchange* pDX)
	{
	}

	internal static unsafe AFX_MSGMAP* GetNotificationDlgMessageMap(CTelretraDatabaseNotificationDlg* dlg)
	{
		return GetTelretraDatabaseNotificationDlgThisMessageMap();
	}

	internal static unsafe CRuntimeClass* GetNotificationDlgBaseClass()
	{
		return DialogClass();
	}

	internal static unsafe AFX_MSGMAP* GetFolderDialogMessageMap(CFolderDialog* dlg)
	{
		return GetFolderDialogThisMessageMap();
	}

	/// <summary>
	/// The buffer at offset 180 is filled by FolderDialogSetInitialPath. When it is not empty,
	/// message 1127 is sent with wParam 1 and the buffer address to the handle stored at offset
	/// 1220. An empty path sends nothing.
	/// </summary>
	internal static unsafe void FolderDialogOnInitialized(CFolderDialog* dlg)
	{
		char* path = (char*)((nint)dlg + 180);
		if (lstrlenW(path) > 0)
		{
			SendMessageW(*(int*)((nint)dlg + 1220), 1127U, 1U, (int)path);
		}
	}

	internal static unsafe int FolderDialogOnValidateFailed(CFolderDialog* dlg, char* path)
	{
		// Beeps with type 16 and returns 1 after a failed validation.
		MessageBeep(16U);
		return 1;
	}

	internal static unsafe void FolderDialogOnIUnknown(CFolderDialog* dlg, IUnknown* unknown)
	{
	}

	/// <summary>
	/// Copies only the Time, SplitTime and Place of rt into the athlete's SEvtFinish. Any other
	/// field of SEvtFinish keeps its value.
	/// </summary>
	internal static unsafe void SetAthleteResultTime(CAthlete* athlete, LTime* rt)
	{
		LTime* target = &athlete->SEvtFinish;
		Int48Copy(&target->Time, &rt->Time);
		Int48Copy(&target->SplitTime, &rt->SplitTime);
		target->Place = rt->Place;
	}

	internal static unsafe void ReleaseBarHeights(BarHeightList* list)
	{
		DoubleArrayDestroy((DoubleArray*)list);
	}

	internal static unsafe void ReleaseMarkList(lo* list)
	{
		DoubleArrayDestroy((DoubleArray*)list);
	}

	/// <summary>
	/// Copies a heat field by field, and copying a heat onto itself does nothing. The athlete array
	/// at offset 64 is emptied first, then each source athlete is appended and deep-copied, one
	/// 376-byte record per step. Returns heat so calls can be chained.
	/// </summary>
	internal static unsafe CLHeat* CopyHeat(CLHeat* heat, CLHeat* src)
	{
		if (heat != src)
		{
			*(int*)((nint)heat + 4) = *(int*)((nint)src + 4);
			AthleteArraySetSize((AthleteArray*)((nint)heat + 64), 0, -1);
			int i = 0;
			if (0 < *(int*)((nint)src + 72))
			{
				int srcOffset = 0;
				do
				{
					// The slot is appended before the copy, so index is normally the destination
					// count minus 1. Both bounds checks throw instead of writing outside either
					// array.
					int index = HeatAddAthlete(heat);
					if (i < 0 || i >= *(int*)((nint)src + 64 + 8))
					{
						AfxThrowInvalidArgException();
						break;
					}
					if (index < 0 || index >= *(int*)((nint)heat + 64 + 8))
					{
						AfxThrowInvalidArgException();
						break;
					}
					// The destination address is index * 376 plus the data pointer at offset 68.
					// It is recomputed on each pass because HeatAddAthlete may move the buffer.
					CopyAthlete((CAthlete*)(index * 376 + *(int*)((nint)heat + 64 + 4)), (CAthlete*)(*(int*)((nint)src + 64 + 4) + srcOffset));
					i++;
					srcOffset += 376;
				}
				while (i < *(int*)((nint)src + 72));
			}
			CopyDoubleArray((DoubleArray*)((nint)heat + 40), (DoubleArray*)((nint)src + 40));
			*(int*)((nint)heat + 8) = *(int*)((nint)src + 8);
			*(int*)((nint)heat + 12) = *(int*)((nint)src + 12);
			CStringAssign((ATL.CStringT*)((nint)heat + 16), (ATL.CStringT*)((nint)src + 16));
			CStringAssign((ATL.CStringT*)((nint)heat + 20), (ATL.CStringT*)((nint)src + 20));
			*(byte*)((nint)heat + 24) = *(byte*)((nint)src + 24);
			// The value at offset 28 is copied only when it is nonzero. A zero in the source keeps
			// the destination's existing value.
			uint markFieldSize = (uint)(*(int*)((nint)src + 28));
			if (markFieldSize != 0)
			{
				*(int*)((nint)heat + 28) = (int)markFieldSize;
			}
		}
		return heat;
	}

	/// <summary>
	/// Counts the athletes that have a result. When any of bits 13 to 15 (mask 57344) are set in
	/// eventType, a result means a field mark. Otherwise it means a valid time at offset 144 of the
	/// athlete record. An empty heat returns 0.
	/// </summary>
	internal static unsafe int CountHeatAthletesWithResults(CLHeat* heat, int eventType)
	{
		int result = 0;
		int i = 0;
		if (0 < *(int*)((nint)heat + 72))
		{
			int offset = 0;
			// For example, eventType 8192 has bit 13 set, so field marks are counted. An eventType
			// of 4096 has none of these bits, so times are counted.
			int fieldEventBits = eventType & 57344;
			do
			{
				if (fieldEventBits != 0)
				{
					if (i < 0 || i >= *(int*)((nint)heat + 64 + 8))
					{
						AfxThrowInvalidArgException();
						break;
					}
					if (AthleteHasFieldMark((CAthlete*)(*(int*)((nint)heat + 64 + 4) + offset)))
					{
						result++;
					}
				}
				else
				{
					if (i < 0 || i >= *(int*)((nint)heat + 64 + 8))
					{
						AfxThrowInvalidArgException();
						break;
					}
					if (TimeIsValid((LTime*)(*(int*)((nint)heat + 64 + 4) + offset + 144)) != 0)
					{
						result++;
					}
				}
				i++;
				offset += 376;
			}
			while (i < *(int*)((nint)heat + 72));
		}
		return result;
	}

	/// <summary>
	/// Scans the athlete's HistoricResults from the last index down to 0 and stops at the first one
	/// where HeatAttemptHasCode reports code 3. That index is written out and 1 is returned. If no
	/// index matches, or the list is empty, the output stays 0 and the result is 0.
	/// </summary>
	internal static unsafe int FindBestHeightIndex(CLHeat* heat, CAthlete* thisAthlete, ushort* bestHeightIndex)
	{
		int result = 0;
		*(short*)bestHeightIndex = 0;
		int i = thisAthlete->HistoricResults.m_nSize - 1;
		if (i >= 0)
		{
			while (HeatAttemptHasCode(heat, thisAthlete, (ushort)i, -1, 3) == 0)
			{
				i--;
				if (i < 0)
				{
					return result;
				}
			}
			*(short*)bestHeightIndex = (short)i;
			result = 1;
		}
		return result;
	}

	internal static unsafe void ReleaseAthleteArray(AthleteList* list)
	{
		AthleteArrayDestroy((AthleteArray*)list);
	}

	/// <summary>
	/// Orders heats by the integer at offset 4 and returns -1, 0 or 1 for a sort callback.
	/// </summary>
	internal static unsafe int CompareHeatNumbers(CLHeat* heat1, CLHeat* heat2, int other, void* pData)
	{
		int number1 = *(int*)((nint)heat1 + 4);
		int number2 = *(int*)((nint)heat2 + 4);
		if (number1 < number2)
		{
			return -1;
		}
		return (number1 > number2) ? 1 : 0;
	}

	/// <summary>
	/// Orders bar heights ascending. A NaN value fails both tests and compares equal to everything.
	/// </summary>
	internal static unsafe int CompareBarHeights(double* bh1, double* bh2, int other, void* pData)
	{
		double height1 = *bh1;
		double height2 = *bh2;
		if (height1 < height2)
		{
			return -1;
		}
		if (height1 > height2)
		{
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Makes array an element-by-element copy of src after resizing it to src's size. Self-copy is
	/// skipped. A nonzero count with a missing buffer throws.
	/// </summary>
	internal static unsafe void CopyDoubleArray(DoubleArray* array, DoubleArray* src)
	{
		if (array != src)
		{
			DoubleArraySetSize(array, src->m_nSize, -1);
			int count = src->m_nSize;
			double* from = src->m_pData;
			double* to = array->m_pData;
			if (count != 0)
			{
				if (to == null || from == null)
				{
					AfxThrowInvalidArgException();
				}
				do
				{
					count--;
					*to = *from;
					to++;
					from++;
				}
				while (count != 0);
			}
		}
	}

	/// <summary>
	/// Writes the count before the elements. On load, the array is resized before m_pData is read,
	/// so the elements land in the new buffer.
	/// </summary>
	internal static unsafe void SerializeDoubleArray(DoubleArray* array, CArchive* ar)
	{
		if ((ar->m_nMode & 1) == 0)
		{
			CArchiveWriteCount(ar, (uint)array->m_nSize);
		}
		else
		{
			uint count = CArchiveReadCount(ar);
			DoubleArraySetSize(array, (int)count, -1);
		}
		SerializeDoubleElements(ar, array->m_pData, array->m_nSize);
	}

	/// <summary>
	/// Writes newElement at nIndex and grows the array to nIndex + 1 when needed. For example,
	/// index 5 in a 3-element array resizes it to 6 before the copy. Negative indexes throw. Each
	/// CSplit occupies 12 bytes.
	/// </summary>
	internal static unsafe void SetSplitAtGrow(SplitArray* array, int nIndex, CSplit* newElement)
	{
		if (nIndex < 0)
		{
			AfxThrowInvalidArgException();
		}
		if (nIndex >= array->m_nSize)
		{
			SplitArraySetSize(array, nIndex + 1, -1);
		}
		CopySplit((CSplit*)(nIndex * 12 + *(int*)((nint)array + 4)), newElement);
	}

	internal static unsafe void SerializeDoubleElements(CArchive* ar, double* pElements, int nCount)
	{
		if (nCount != 0 && pElements == null)
		{
			AfxThrowInvalidArgException();
		}
		if ((ar->m_nMode & 1) == 0)
		{
			uint remaining = (uint)nCount;
			double* current = pElements;
			if ((uint)nCount > 0U)
			{
				do
				{
					// The cap of 268435455 doubles is 2147483640 bytes, just below int.MaxValue,
					// so each byte count stays positive when cast.
					uint chunk = (remaining >= 268435455U) ? 268435455U : remaining;
					CArchiveWrite(ar, (void*)current, chunk * 8U);
					remaining = remaining - chunk;
					current = (double*)((nint)current + (int)(chunk * 8U));
				}
				while (remaining > 0U);
			}
		}
		else
		{
			uint remaining = (uint)nCount;
			double* current = pElements;
			if ((uint)nCount > 0U)
			{
				do
				{
					uint chunk = (remaining >= 268435455U) ? 268435455U : remaining;
					uint byteCount = chunk * 8U;
					if (CArchiveRead(ar, (void*)current, byteCount) != byteCount)
					{
						AfxThrowArchiveException(3, 0);
						break;
					}
					remaining = remaining - chunk;
					current = (double*)((nint)current + (int)byteCount);
				}
				while (remaining > 0U);
			}
		}
	}

	/// <summary>
	/// Builds the heat view in 1300 bytes using the guarded construction pattern.
	/// </summary>
	internal static unsafe CObject* CreateHeatView()
	{
		CHeatView* view = (CHeatView*)@new(1300U);
		bool constructed = false;
		CHeatView* result;
		try
		{
			if (view != null)
			{
				result = HeatViewInit(view);
				constructed = true;
			}
			else
			{
				result = null;
				constructed = true;
			}
		}
		finally
		{
			if (!constructed)
			{
				___CxxCallUnwindDelDtor((delegate*<void*, void>)(&CObjectOperatorDelete), (void*)view);
			}
		}
		return (CObject*)result;
	}

	internal static unsafe CRuntimeClass* GetHeatViewBaseClass()
	{
		return FormViewClass();
	}

	internal static unsafe AFX_MSGMAP* GetHeatViewMessageMap(CHeatView* view)
	{
		return GetHeatViewThisMessageMap();
	}

	internal static unsafe void HeatViewDoDataExchange(CHeatView* view, CDataExchange* pDX)
	{
		// Binds control 1020 to the grid embedded at offset 192 of the heat view.
		DDX_Control(pDX, 1020, (CWnd*)((nint)view + 192));
	}

	internal static unsafe int HeatViewOnCreate(CHeatView* view, tagCREATESTRUCTW* cs)
	{
		return CViewOnCreate((CView*)view, cs);
	}

	internal static unsafe void HeatViewOnDraw(CHeatView* view, CDC* pDC)
	{
	}

	internal static unsafe int HeatViewOnPreparePrinting(CHeatView* view, CPrintInfo* pInfo)
	{
		return CViewDoPreparePrinting((CView*)view, pInfo);
	}

	internal static unsafe void HeatViewOnBeginPrinting(CHeatView* view, CDC* pDC, CPrintInfo* pInfo)
	{
	}

	internal static unsafe void HeatViewOnEndPrinting(CHeatView* view, CDC* pDC, CPrintInfo* pInfo)
	{
	}

	internal static unsafe uint HeatViewOnDragOver(CHeatView* view, COleDataObject* pDataObject, uint dwKeyState, CPoint point)
	{
		return CViewOnDragOver((CView*)view, pDataObject, dwKeyState, point);
	}

	internal static unsafe int HeatViewOnDrop(CHeatView* view, COleDataObject* pDataObject, uint dropEffect, CPoint point)
	{
		return CViewOnDrop((CView*)view, pDataObject, dropEffect, point);
	}

	/// <summary>
	/// Each sort command brackets its work with a wait cursor and reads the selection of the combo
	/// in the parent frame's heat toolbar, using the handle at offset 32 of the combo. Selection 1
	/// picks one column, and any larger selection picks the column one lower. Selection 0 or -1
	/// sorts nothing.
	/// </summary>
	internal static unsafe void HeatViewSortByMark(CHeatView* view)
	{
		CFrameWnd* frame = CWndGetParentFrame((CWnd*)view);
		CCmdTargetBeginWaitCursor((CCmdTarget*)view);
		int selection = SendMessageW(*(int*)((nint)GetHeatToolBarCombo(HeatViewFrmGetToolBar((CHeatViewFrm*)frame)) + 32), 327U, 0U, 0);
		if (selection == 1)
		{
			HeatViewSortByColumn(view, 6);
		}
		else if (selection > 1)
		{
			HeatViewSortByColumn(view, 5);
		}
		CCmdTargetEndWaitCursor((CCmdTarget*)view);
	}

	internal static unsafe void HeatViewSortByName(CHeatView* view)
	{
		CFrameWnd* frame = CWndGetParentFrame((CWnd*)view);
		CCmdTargetBeginWaitCursor((CCmdTarget*)view);
		int selection = SendMessageW(*(int*)((nint)GetHeatToolBarCombo(HeatViewFrmGetToolBar((CHeatViewFrm*)frame)) + 32), 327U, 0U, 0);
		if (selection == 1)
		{
			HeatViewSortByColumn(view, 4);
		}
		else if (selection > 1)
		{
			HeatViewSortByColumn(view, 3);
		}
		CCmdTargetEndWaitCursor((CCmdTarget*)view);
	}

	internal static unsafe void HeatViewSortByPlace(CHeatView* view)
	{
		CFrameWnd* frame = CWndGetParentFrame((CWnd*)view);
		CCmdTargetBeginWaitCursor((CCmdTarget*)view);
		// Sorting by place happens only for selection 1. There is no column for higher selections,
		// so they leave the order unchanged.
		if (SendMessageW(*(int*)((nint)GetHeatToolBarCombo(HeatViewFrmGetToolBar((CHeatViewFrm*)frame)) + 32), 327U, 0U, 0) == 1)
		{
			HeatViewSortByColumn(view, 1);
		}
		CCmdTargetEndWaitCursor((CCmdTarget*)view);
	}

	internal static unsafe void HeatViewSortByLane(CHeatView* view)
	{
		CFrameWnd* frame = CWndGetParentFrame((CWnd*)view);
		CCmdTargetBeginWaitCursor((CCmdTarget*)view);
		int selection = SendMessageW(*(int*)((nint)GetHeatToolBarCombo(HeatViewFrmGetToolBar((CHeatViewFrm*)frame)) + 32), 327U, 0U, 0);
		if (selection == 1)
		{
			HeatViewSortByColumn(view, 3);
		}
		else if (selection > 1)
		{
			HeatViewSortByColumn(view, 2);
		}
		CCmdTargetEndWaitCursor((CCmdTarget*)view);
	}

	internal static unsafe void HeatViewSortByBib(CHeatView* view)
	{
		CFrameWnd* frame = CWndGetParentFrame((CWnd*)view);
		CCmdTargetBeginWaitCursor((CCmdTarget*)view);
		int selection = SendMessageW(*(int*)((nint)GetHeatToolBarCombo(HeatViewFrmGetToolBar((CHeatViewFrm*)frame)) + 32), 327U, 0U, 0);
		if (selection == 1)
		{
			HeatViewSortByColumn(view, 2);
		}
		else if (selection > 1)
		{
			HeatViewSortByColumn(view, 1);
		}
		CCmdTargetEndWaitCursor((CCmdTarget*)view);
	}

	internal static unsafe void HeatViewSortByTeam(CHeatView* view)
	{
		CFrameWnd* frame = CWndGetParentFrame((CWnd*)view);
		CCmdTargetBeginWaitCursor((CCmdTarget*)view);
		int selection = SendMessageW(*(int*)((nint)GetHeatToolBarCombo(HeatViewFrmGetToolBar((CHeatViewFrm*)frame)) + 32), 327U, 0U, 0);
		if (selection == 1)
		{
			HeatViewSortByColumn(view, 5);
		}
		else if (selection > 1)
		{
			HeatViewSortByColumn(view, 4);
		}
		CCmdTargetEndWaitCursor((CCmdTarget*)view);
	}

	internal static unsafe void HeatViewSortByTime(CHeatView* view)
	{
		CFrameWnd* frame = CWndGetParentFrame((CWnd*)view);
		CCmdTargetBeginWaitCursor((CCmdTarget*)view);
		int selection = SendMessageW(*(int*)((nint)GetHeatToolBarCombo(HeatViewFrmGetToolBar((CHeatViewFrm*)frame)) + 32), 327U, 0U, 0);
		if (selection == 1)
		{
			HeatViewSortByColumn(view, 8);
		}
		else if (selection > 1)
		{
			HeatViewSortByColumn(view, 7);
		}
		CCmdTargetEndWaitCursor((CCmdTarget*)view);
	}

	internal static unsafe void HeatViewSortDefault(CHeatView* view)
	{
		CFrameWnd* frame = CWndGetParentFrame((CWnd*)view);
		CCmdTargetBeginWaitCursor((CCmdTarget*)view);
		// Both selection branches sort on column 0, so the combo only decides whether a sort
		// happens at all.
		int selection = SendMessageW(*(int*)((nint)GetHeatToolBarCombo(HeatViewFrmGetToolBar((CHeatViewFrm*)frame)) + 32), 327U, 0U, 0);
		if (selection == 1)
		{
			HeatViewSortByColumn(view, 0);
		}
		else if (selection > 1)
		{
			HeatViewSortByColumn(view, 0);
		}
		CCmdTargetEndWaitCursor((CCmdTarget*)view);
	}

	internal static unsafe void HeatViewSortByWind(CHeatView* view)
	{
		CFrameWnd* frame = CWndGetParentFrame((CWnd*)view);
		CCmdTargetBeginWaitCursor((CCmdTarget*)view);
		// For example, selection 1 sorts on column 11 and selection 2 sorts on column 10.
		int selection = SendMessageW(*(int*)((nint)GetHeatToolBarCombo(HeatViewFrmGetToolBar((CHeatViewFrm*)frame)) + 32), 327U, 0U, 0);
		if (selection == 1)
		{
			HeatViewSortByColumn(view, 11);
		}
		else if (selection > 1)
		{
			HeatViewSortByColumn(view, 10);
		}
		CCmdTargetEndWaitCursor((CCmdTarget*)view);
	}

	internal static unsafe void HeatViewSortByPoints(CHeatView* view)
	{
		CFrameWnd* frame = CWndGetParentFrame((CWnd*)view);
		CCmdTargetBeginWaitCursor((CCmdTarget*)view);
		int selection = SendMessageW(*(int*)((nint)GetHeatToolBarCombo(HeatViewFrmGetToolBar((CHeatViewFrm*)frame)) + 32), 327U, 0U, 0);
		if (selection == 1)
		{
			HeatViewSortByColumn(view, 10);
		}
		else if (selection > 1)
		{
			HeatViewSortByColumn(view, 9);
		}
		CCmdTargetEndWaitCursor((CCmdTarget*)view);
	}

	internal static unsafe void HeatViewUndo(CHeatView* view)
	{
		// Like the event view commands, these edit commands pass the document pointer at offset
		// 116 to the shared document routines.
		DorteNiaDocUndoPaste((CDorteNiaDoc*)*(int*)((nint)view + 116));
	}

	internal static unsafe void HeatViewCopy(CHeatView* view)
	{
		DorteNiaDocCopyAthletes((CDorteNiaDoc*)*(int*)((nint)view + 116));
	}

	internal static unsafe void HeatViewCopySemicolon(CHeatView* view)
	{
		DorteNiaDocCopyAthletesWithSeparator((CDorteNiaDoc*)*(int*)((nint)view + 116), ';');
	}

	internal static unsafe void HeatViewCopyComma(CHeatView* view)
	{
		DorteNiaDocCopyAthletesWithSeparator((CDorteNiaDoc*)*(int*)((nint)view + 116), ',');
	}

	internal static unsafe void HeatViewPaste(CHeatView* view)
	{
		DorteNiaDocPasteAthletes((CDorteNiaDoc*)*(int*)((nint)view + 116));
	}

	internal static unsafe void HeatViewToggleOvertimes(CHeatView* view)
	{
		// These scoreboard commands match the event view ones and do nothing while gScoreboards is
		// null.
		if (gScoreboards != null)
		{
			ScoreboardsSetGoSoonShown(gScoreboards, gScoreboards->GoSoonShown == 0);
		}
	}

	internal static unsafe void HeatViewToggleNextEvent(CHeatView* view)
	{
		if (gScoreboards != null)
		{
			ScoreboardsSetStandardShown(gScoreboards, gScoreboards->StandardShown == 0);
		}
	}

	internal static unsafe void HeatViewScoreboardRefresh(CHeatView* view)
	{
		if (gScoreboards != null)
		{
			ScoreboardsRequestRefresh(gScoreboards);
		}
	}

	internal static unsafe void HeatViewScoreboardClear(CHeatView* view)
	{
		if (gScoreboards != null)
		{
			ScoreboardsClearHeat(gScoreboards, null, null, null);
		}
	}

	/// <summary>
	/// Returns the address of the combo box embedded at offset 220 of the toolbar, not a separate
	/// object. It is valid only as long as the toolbar exists.
	/// </summary>
	internal static unsafe CComboBox* GetHeatToolBarCombo(CHeatToolBar* toolBar)
	{
		return (CComboBox*)((nint)toolBar + 220);
	}

	/// <summary>
	/// Builds the heat frame in 624 bytes, freeing the block if the initializer throws.
	/// </summary>
	internal static unsafe CObject* CreateHeatViewFrm()
	{
		CHeatViewFrm* frame = (CHeatViewFrm*)@new(624U);
		bool constructed = false;
		CHeatViewFrm* result;
		try
		{
			if (frame != null)
			{
				result = HeatViewFrmInit(frame);
				constructed = true;
			}
			else
			{
				result = null;
				constructed = true;
			}
		}
		finally
		{
			if (!constructed)
			{
				___CxxCallUnwindDelDtor((delegate*<void*, void>)(&CObjectOperatorDelete), (void*)frame);
			}
		}
		return (CObject*)result;
	}

	internal static unsafe CRuntimeClass* GetHeatViewFrmBaseClass()
	{
		return MDIChildWndClass();
	}

	internal static unsafe AFX_MSGMAP* GetHeatViewFrmMessageMap(CHeatViewFrm* frame)
	{
		return GetHeatViewFrmThisMessageMap();
	}
}
