/*
 * Backs several print, purge and renumbering dialogs, heat and round storage, and scoreboard
 * output, all reading and writing native objects through fixed byte offsets. The dialog routines
 * copy control values into fields with DDX calls, then enable, disable, select or resize controls
 * from those fields. The purge routines clear team points, relay teams, athletes, events and
 * affiliations on the document the dialog points to. Scoreboard routines lock the object's mutex
 * before changing shared flags. The checksum routines fold the low byte of each character into
 * XOR, sum or CRC values for scoreboard messages.
 */
#nullable disable
using ATL;
using Microsoft.VisualC.MFC;
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;


partial class Module1
{
/// <summary>
/// Selects every non-header cell of the grid embedded at offset 148: from the values at 420 and 428
/// up to one less than the values at 416 and 424, so a grid with 1 header row and 10 rows selects
/// rows 1 to 9.
/// </summary>
internal static unsafe void PrintMultiResultsDlgOnSelectAll(CPrintMultiResultsDlg* dlg)
{
  GridSetSelectedRange((CGridCtrl*) ((nint) dlg + 148L), *(int*) ((nint) dlg + 420L), *(int*) ((nint) dlg + 428L), *(int*) ((nint) dlg + 416L) - 1, *(int*) ((nint) dlg + 424L) - 1, 1, 1);
}

/// <summary>
/// Passing -1 for all four corners selects no cell.
/// </summary>
internal static unsafe void PrintMultiResultsDlgOnSelectNone(CPrintMultiResultsDlg* dlg)
{
  GridSetSelectedRange((CGridCtrl*) ((nint) dlg + 148L), -1, -1, -1, -1, 1, 1);
}

/// <summary>
/// Leaves clipboard sizing to the window's default processing; the clipboard window and rectangle
/// arguments are not read.
/// </summary>
internal static unsafe void WndOnSizeClipboard(CWnd* wnd, CWnd* pClipAppWnd, void* hRect)
{
  CWndDefault(wnd);
}

/// <summary>
/// Reads the events helper from the gcroot slot at offset 240 and throws
/// AfxThrowInvalidArgException when the handle has no target or the helper holds no control, so
/// callers never get null back.
/// </summary>
internal static unsafe Control WinFormsControlSiteGetControl(CWinFormsControlSite* site)
{
  gcroot* helper = (gcroot*) ((nint) site + 240L);
  if (GcRootGetTarget(helper) == null || GcRootDereference(helper).m_pControl == null)
    AfxThrowInvalidArgException();
  return GcRootDereference(helper).m_pControl;
}

/// <summary>
/// The 32-bit value at offset 4 is a GCHandle; after it is freed the slot is zeroed so the stale
/// value cannot be turned back into a handle.
/// </summary>
internal static unsafe void ControlCreationInfoExFreeHandle(CControlCreationInfoEx* info)
{
  GCHandle handle = (GCHandle) (IntPtr) (*(int*) ((nint) info + 4L));
  handle.Free();
  *(int*) ((nint) info + 4L) = 0;
}

/// <summary>
/// Turns the 32-bit value stored in the gcroot into a GCHandle and returns its Target cast to the
/// helper type; a null target yields null.
/// </summary>
[SecuritySafeCritical]
internal static unsafe CWinFormsEventsHelper GcRootGetTarget(gcroot* handle)
{
  GCHandle gcHandle = (GCHandle) new IntPtr(*(int*) handle);
  return (CWinFormsEventsHelper) gcHandle.Target;
}

/// <summary>
/// Does the same as GcRootGetTarget; the site code calls both on one slot.
/// </summary>
[SecuritySafeCritical]
internal static unsafe CWinFormsEventsHelper GcRootDereference(gcroot* handle)
{
  GCHandle gcHandle = (GCHandle) new IntPtr(*(int*) handle);
  return (CWinFormsEventsHelper) gcHandle.Target;
}

/// <summary>
/// Reports the dialog runtime class as the base class.
/// </summary>
internal static unsafe CRuntimeClass* GetPrintPreviewDlgBaseClass()
{
  return DialogClass();
}

internal static unsafe void WinFormsControlDestroy(CWinFormsControl* control)
{
  CWndDestroy((CWnd*) control);
}

/// <summary>
/// Binds dialog item 1466 to the managed control embedded at offset 148, creating it on first
/// exchange through DDX_ManagedControl.
/// </summary>
internal static unsafe void PrintPreviewDlgDoDataExchange(CPrintPreviewDlg* dlg, CDataExchange* pDX)
{
  DDX_ManagedControl(pDX, 1466, (CWinFormsControl*) ((nint) dlg + 148L));
}

internal static unsafe AFX_MSGMAP* GetPrintPreviewDlgMessageMap(CPrintPreviewDlg* dlg)
{
  return GetPrintPreviewDlgThisMessageMap();
}

/// <summary>
/// Default processing runs first; the embedded control is stretched to the new client size only
/// when the field at 180 is non-zero, so a resize before that field is set moves nothing.
/// </summary>
internal static unsafe void PrintPreviewDlgOnSize(CPrintPreviewDlg* dlg, uint nType, int cx, int cy)
{
  CWndDefault((CWnd*) dlg);
  if (*(int*) ((nint) dlg + 180L) != 0)
    CWndMoveWindow((CWnd*) ((nint) dlg + 148L), 0, 0, cx, cy, 1);
}

/// <summary>
/// Creates the managed control only when the field at offset 32 is zero and the window has no
/// control IUnknown yet, so repeated data exchanges create it once; a failed creation throws
/// AfxThrowNotSupportedException.
/// </summary>
internal static unsafe void DDX_ManagedControl(CDataExchange* pDX, int nIDC, CWinFormsControl* control)
{
  if (*(int*) ((nint) control + 32L) == 0 && CWndGetControlUnknown((CWnd*) control) == null && (CWinFormsControlCreateManagedControl(control, 0U, nIDC, *(int*) ((nint) pDX + 4L)) == 0))
    AfxThrowNotSupportedException();
}

/// <summary>
/// The site pointer lives at offset 108; with no site or no control the result is null, otherwise
/// reading Control.Handle gives the native window handle.
/// </summary>
internal static unsafe HWND__* WinFormsControlGetControlHandle(CWinFormsControl* control)
{
  CWinFormsControlSite* site = (CWinFormsControlSite*) (*(int*) ((nint) control + 108L));
  Control ctrl = null;
  if (site != null)
    ctrl = WinFormsControlSiteGetControl(site);
  return ctrl == null ? null : (HWND__*) (void*) ctrl.Handle;
}

/// <summary>
/// The five radio groups store the index of their checked button in the ints at 148 to 164, the
/// grid at 168 is subclassed, and the nine check boxes map to the ints from 1272 to 1304 in steps
/// of 4.
/// </summary>
internal static unsafe void PrintResultsDlgDoDataExchange(CPrintResultsDlg* dlg, CDataExchange* pDX)
{
  DDX_Radio(pDX, 1111, (int*) ((nint) dlg + 148L));
  DDX_Radio(pDX, 1115, (int*) ((nint) dlg + 152L));
  DDX_Radio(pDX, 1121, (int*) ((nint) dlg + 156L));
  DDX_Radio(pDX, 1125, (int*) ((nint) dlg + 160L));
  DDX_Radio(pDX, 1128, (int*) ((nint) dlg + 164L));
  DDX_Control(pDX, 1109, (CWnd*) ((nint) dlg + 168L));
  DDX_Check(pDX, 1192, (int*) ((nint) dlg + 1272L));
  DDX_Check(pDX, 1193, (int*) ((nint) dlg + 1276L));
  DDX_Check(pDX, 1194, (int*) ((nint) dlg + 1280L));
  DDX_Check(pDX, 1195, (int*) ((nint) dlg + 1284L));
  DDX_Check(pDX, 1197, (int*) ((nint) dlg + 1288L));
  DDX_Check(pDX, 1198, (int*) ((nint) dlg + 1292L));
  DDX_Check(pDX, 1199, (int*) ((nint) dlg + 1296L));
  DDX_Check(pDX, 1200, (int*) ((nint) dlg + 1300L));
  DDX_Check(pDX, 1201, (int*) ((nint) dlg + 1304L));
}

internal static unsafe AFX_MSGMAP* GetPrintResultsDlgMessageMap(CPrintResultsDlg* dlg)
{
  return GetPrintResultsDlgThisMessageMap();
}

/// <summary>
/// Pulls control values into the fields first, so the two radio selections at 148 and 152 passed to
/// PrintResultsDlgEnableControls match what the user just clicked; nqh through nqm do exactly the
/// same.
/// </summary>
internal static unsafe void nqg(CPrintResultsDlg* dlg)
{
  CWndUpdateData((CWnd*) dlg, 1);
  PrintResultsDlgEnableControls(dlg, *(int*) ((nint) dlg + 148L), *(int*) ((nint) dlg + 152L));
}

internal static unsafe void nqh(CPrintResultsDlg* dlg)
{
  CWndUpdateData((CWnd*) dlg, 1);
  PrintResultsDlgEnableControls(dlg, *(int*) ((nint) dlg + 148L), *(int*) ((nint) dlg + 152L));
}

internal static unsafe void nqi(CPrintResultsDlg* dlg)
{
  CWndUpdateData((CWnd*) dlg, 1);
  PrintResultsDlgEnableControls(dlg, *(int*) ((nint) dlg + 148L), *(int*) ((nint) dlg + 152L));
}

internal static unsafe void nqj(CPrintResultsDlg* dlg)
{
  CWndUpdateData((CWnd*) dlg, 1);
  PrintResultsDlgEnableControls(dlg, *(int*) ((nint) dlg + 148L), *(int*) ((nint) dlg + 152L));
}

internal static unsafe void nqk(CPrintResultsDlg* dlg)
{
  CWndUpdateData((CWnd*) dlg, 1);
  PrintResultsDlgEnableControls(dlg, *(int*) ((nint) dlg + 148L), *(int*) ((nint) dlg + 152L));
}

internal static unsafe void nql(CPrintResultsDlg* dlg)
{
  CWndUpdateData((CWnd*) dlg, 1);
  PrintResultsDlgEnableControls(dlg, *(int*) ((nint) dlg + 148L), *(int*) ((nint) dlg + 152L));
}

internal static unsafe void nqm(CPrintResultsDlg* dlg)
{
  CWndUpdateData((CWnd*) dlg, 1);
  PrintResultsDlgEnableControls(dlg, *(int*) ((nint) dlg + 148L), *(int*) ((nint) dlg + 152L));
}

/// <summary>
/// Enables the option check boxes and radio group controls together; PrintResultsDlgApplySecondKind
/// and PrintResultsDlgApplyThirdKind disable the same set.
/// </summary>
internal static unsafe void PrintResultsDlgApplyFirstKind(CPrintResultsDlg* dlg)
{
  CWndEnableWindow(CWndGetDlgItem((CWnd*) dlg, 1192), 1);
  CWndEnableWindow(CWndGetDlgItem((CWnd*) dlg, 1193), 1);
  CWndEnableWindow(CWndGetDlgItem((CWnd*) dlg, 1195), 1);
  CWndEnableWindow(CWndGetDlgItem((CWnd*) dlg, 1197), 1);
  CWndEnableWindow(CWndGetDlgItem((CWnd*) dlg, 1200), 1);
  CWndEnableWindow(CWndGetDlgItem((CWnd*) dlg, 1201), 1);
  CWndEnableWindow(CWndGetDlgItem((CWnd*) dlg, 1124), 1);
  CWndEnableWindow(CWndGetDlgItem((CWnd*) dlg, 1125), 1);
  CWndEnableWindow(CWndGetDlgItem((CWnd*) dlg, 1126), 1);
}

internal static unsafe void PrintResultsDlgApplySecondKind(CPrintResultsDlg* dlg)
{
  CWndEnableWindow(CWndGetDlgItem((CWnd*) dlg, 1192), 0);
  CWndEnableWindow(CWndGetDlgItem((CWnd*) dlg, 1193), 0);
  CWndEnableWindow(CWndGetDlgItem((CWnd*) dlg, 1195), 0);
  CWndEnableWindow(CWndGetDlgItem((CWnd*) dlg, 1197), 0);
  CWndEnableWindow(CWndGetDlgItem((CWnd*) dlg, 1200), 0);
  CWndEnableWindow(CWndGetDlgItem((CWnd*) dlg, 1201), 0);
  CWndEnableWindow(CWndGetDlgItem((CWnd*) dlg, 1124), 0);
  CWndEnableWindow(CWndGetDlgItem((CWnd*) dlg, 1125), 0);
  CWndEnableWindow(CWndGetDlgItem((CWnd*) dlg, 1126), 0);
}

internal static unsafe void PrintResultsDlgApplyThirdKind(CPrintResultsDlg* dlg)
{
  CWndEnableWindow(CWndGetDlgItem((CWnd*) dlg, 1192), 0);
  CWndEnableWindow(CWndGetDlgItem((CWnd*) dlg, 1193), 0);
  CWndEnableWindow(CWndGetDlgItem((CWnd*) dlg, 1195), 0);
  CWndEnableWindow(CWndGetDlgItem((CWnd*) dlg, 1197), 0);
  CWndEnableWindow(CWndGetDlgItem((CWnd*) dlg, 1200), 0);
  CWndEnableWindow(CWndGetDlgItem((CWnd*) dlg, 1201), 0);
  CWndEnableWindow(CWndGetDlgItem((CWnd*) dlg, 1124), 0);
  CWndEnableWindow(CWndGetDlgItem((CWnd*) dlg, 1125), 0);
  CWndEnableWindow(CWndGetDlgItem((CWnd*) dlg, 1126), 0);
}

/// <summary>
/// Unlike the first three kinds, this touches only check boxes 1192 and 1193 and leaves the other
/// seven controls as they were.
/// </summary>
internal static unsafe void PrintResultsDlgApplyFourthKind(CPrintResultsDlg* dlg)
{
  CWndEnableWindow(CWndGetDlgItem((CWnd*) dlg, 1192), 0);
  CWndEnableWindow(CWndGetDlgItem((CWnd*) dlg, 1193), 0);
}

/// <summary>
/// Re-enables only check boxes 1192 and 1193, undoing PrintResultsDlgApplyFourthKind.
/// </summary>
internal static unsafe void PrintResultsDlgApplyFifthKind(CPrintResultsDlg* dlg)
{
  CWndEnableWindow(CWndGetDlgItem((CWnd*) dlg, 1192), 1);
  CWndEnableWindow(CWndGetDlgItem((CWnd*) dlg, 1193), 1);
}

/// <summary>
/// Same selection rule as the multi-results dialog, but the grid sits at offset 168 and its bounds
/// come from offsets 436 to 448.
/// </summary>
internal static unsafe void PrintResultsDlgOnSelectAll(CPrintResultsDlg* dlg)
{
  GridSetSelectedRange((CGridCtrl*) ((nint) dlg + 168L), *(int*) ((nint) dlg + 440L), *(int*) ((nint) dlg + 448L), *(int*) ((nint) dlg + 436L) - 1, *(int*) ((nint) dlg + 444L) - 1, 1, 1);
}

internal static unsafe void PrintResultsDlgOnSelectNone(CPrintResultsDlg* dlg)
{
  GridSetSelectedRange((CGridCtrl*) ((nint) dlg + 168L), -1, -1, -1, -1, 1, 1);
}

internal static unsafe CRuntimeClass* GetPrintStandingsDlgBaseClass()
{
  return DialogClass();
}

/// <summary>
/// Subclasses three controls embedded at 152, 268 and 384; the 116-byte spacing between them is the
/// size each embedded control takes in the dialog.
/// </summary>
internal static unsafe void PrintStandingsDlgDoDataExchange(CPrintStandingsDlg* dlg, CDataExchange* pDX)
{
  DDX_Control(pDX, 1376, (CWnd*) ((nint) dlg + 152L));
  DDX_Control(pDX, 1197, (CWnd*) ((nint) dlg + 268L));
  DDX_Control(pDX, 1198, (CWnd*) ((nint) dlg + 384L));
}

internal static unsafe AFX_MSGMAP* GetPrintStandingsDlgMessageMap(CPrintStandingsDlg* dlg)
{
  return GetPrintStandingsDlgThisMessageMap();
}

internal static unsafe CRuntimeClass* GetPurgeMeetDlgBaseClass()
{
  return DialogClass();
}

internal static unsafe void PurgeMeetDlgDoDataExchange(CPurgeMeetDlg* dlg, CDataExchange* pDX)
{
}

internal static unsafe AFX_MSGMAP* GetPurgeMeetDlgMessageMap(CPurgeMeetDlg* dlg)
{
  return GetPurgeMeetDlgThisMessageMap();
}

/// <summary>
/// Clears team points, relay teams and individual athletes for both sides 1 and 2 before removing
/// events.
/// </summary>
internal static unsafe void PurgeMeetDlgOnPurgeAll(CPurgeMeetDlg* dlg)
{
  PurgeMeetDlgClearTeamPoints(dlg, 1);
  PurgeMeetDlgClearTeamPoints(dlg, 2);
  PurgeMeetDlgRemoveRelayTeams(dlg, 1);
  PurgeMeetDlgRemoveRelayTeams(dlg, 2);
  PurgeMeetDlgRemoveIndividualAthletes(dlg, 1);
  PurgeMeetDlgRemoveIndividualAthletes(dlg, 2);
  int remaining;
  // The event count is read once; event 0 is removed count times so every removal shifts the next
  // event to index 0, e.g. with 3 events index 0 is removed three times. A count of 0 or less
  // removes nothing.
  int count = DorteNiaDocGetEventCount((CDorteNiaDoc*) *(int*) ((nint) dlg + 148L));
  if (0 < count)
  {
    remaining = count;
    do
    {
      DorteNiaDocRemoveEvent((CDorteNiaDoc*) *(int*) ((nint) dlg + 148L), 0);
      remaining = remaining - 1;
    }
    while ((uint) remaining > 0U);
  }
}

/// <summary>
/// The document pointer at offset 148 plus 276 is its affiliation array; setting the size to 0
/// drops every entry.
/// </summary>
internal static unsafe void PurgeMeetDlgOnPurgeAffiliations(CPurgeMeetDlg* dlg)
{
  AffiliationArraySetSize((AffiliationArray*) (*(int*) ((nint) dlg + 148L) + 276), 0, -1);
}

/// <summary>
/// Empties the three strings and zeroes the two shorts; the int at offset 24 is left as it was.
/// </summary>
internal static unsafe void ClearRelayAthlete(CRelayAthlete* athlete)
{
  CStringEmpty((CSimpleStringT*) ((nint) athlete + 4L));
  *(short*) ((nint) athlete + 8L) = (short) 0;
  CStringEmpty((CSimpleStringT*) ((nint) athlete + 12L));
  CStringEmpty((CSimpleStringT*) ((nint) athlete + 16L));
  *(short*) ((nint) athlete + 20L) = (short) 0;
}

[return: MarshalAs(UnmanagedType.U1)]
internal static unsafe bool IsRelayAthleteEmpty(CRelayAthlete* athlete)
{
  // Reports true only when all three string fields pass CStringIsEmpty.
  return CStringIsEmpty((CSimpleStringT*) ((nint) athlete + 4L)) && CStringIsEmpty((CSimpleStringT*) ((nint) athlete + 12L)) && CStringIsEmpty((CSimpleStringT*) ((nint) athlete + 16L));
}

/// <summary>
/// Skips all work on self-assignment so a string is never assigned onto itself.
/// </summary>
internal static unsafe CRelayAthlete* CopyRelayAthlete(CRelayAthlete* athlete, CRelayAthlete* source)
{
  if (athlete != source)
  {
    CStringAssign((CStringT*) ((nint) athlete + 4L), (CStringT*) ((nint) source + 4L));
    *(ushort*) ((nint) athlete + 8L) = *(ushort*) ((nint) source + 8L);
    CStringAssign((CStringT*) ((nint) athlete + 12L), (CStringT*) ((nint) source + 12L));
    CStringAssign((CStringT*) ((nint) athlete + 16L), (CStringT*) ((nint) source + 16L));
    *(ushort*) ((nint) athlete + 20L) = *(ushort*) ((nint) source + 20L);
    // A zero in the source's offset-24 field keeps the destination's current value instead of
    // overwriting it.
    int value = *(int*) ((nint) source + 24L);
    if (value != 0)
      *(int*) ((nint) athlete + 24L) = value;
  }
  return athlete;
}

internal static unsafe CRuntimeClass* GetRenumberingMessageBoxBaseClass()
{
  return DialogClass();
}

/// <summary>
/// Exchanges the text at offset 152 with item 1463 and subclasses item 1462 into the window at 160.
/// </summary>
internal static unsafe void RenumberingMessageBoxDoDataExchange(CRenumberingMessageBox* box, CDataExchange* pDX)
{
  DDX_Text(pDX, 1463, (CStringT*) ((nint) box + 152L));
  DDX_Control(pDX, 1462, (CWnd*) ((nint) box + 160L));
}

internal static unsafe AFX_MSGMAP* GetRenumberingMessageBoxMessageMap(CRenumberingMessageBox* box)
{
  return GetRenumberingMessageBoxThisMessageMap();
}

/// <summary>
/// Both buttons fall through to CDialog's default handling, closing the box with IDOK or IDCANCEL.
/// </summary>
internal static unsafe void RenumberingMessageBoxOnOK(CRenumberingMessageBox* box)
{
  CDialogOnOK((CDialog*) box);
}

internal static unsafe void RenumberingMessageBoxOnCancel(CRenumberingMessageBox* box)
{
  CDialogOnCancel((CDialog*) box);
}

/// <summary>
/// Rounds derive from CObject rather than a dialog class.
/// </summary>
internal static unsafe CRuntimeClass* GetRoundBaseClass()
{
  return ObjectClass();
}

internal static unsafe void nsw(qr* list)
{
  HeatArrayDestroy((HeatArray*) list);
}

internal static unsafe void nsz(lq* list)
{
  HeatArrayDestroy((HeatArray*) list);
}

/// <summary>
/// Orders rounds by the int at offset 8 and returns -1, 0 or 1 in the shape a sort callback needs;
/// the last two arguments are not read.
/// </summary>
internal static unsafe int CompareRoundNumbers(CLRound* rnd1, CLRound* rnd2, int other, void* pData)
{
  int first = *(int*) ((nint) rnd1 + 8L);
  int second = *(int*) ((nint) rnd2 + 8L);
  if (first < second)
    return -1;
  return first > second ? 1 : 0;
}

/// <summary>
/// Orders rounds by the date-time at offset 116; two equal times, neither before nor after, compare
/// as 0.
/// </summary>
internal static unsafe int CompareRoundDateTime(CLRound* rnd1, CLRound* rnd2, int other, void* pData)
{
  COleDateTime* first = (COleDateTime*) ((nint) rnd1 + 116L);
  COleDateTime* second = (COleDateTime*) ((nint) rnd2 + 116L);
  if (IsDateBefore(first, second))
    return -1;
  return IsDateAfter(first, second) ? 1 : 0;
}

/// <summary>
/// Bit 1 of m_nMode set means loading; when storing, the count at offset 8 is written first, and
/// when loading the array is resized to the stored count first.
/// </summary>
internal static unsafe void SerializeHeatArray(HeatArray* list, CArchive* ar)
{
  if ((ar->m_nMode & 1) == 0)
    CArchiveWriteCount(ar, (uint) (*(int*) ((nint) list + 8L)));
  else
    HeatArraySetSize(list, (int) CArchiveReadCount(ar), -1);
  // Data and count are read only after any resize, so a load reads into the freshly sized buffer
  // at offset 4 with the new count.
  SerializeHeatElements(ar, (CLHeat*) (*(int*) ((nint) list + 4L)), *(int*) ((nint) list + 8L));
}

/// <summary>
/// Elements are copied as raw 88-byte blocks; a non-zero count with no buffer throws before any
/// I/O.
/// </summary>
internal static unsafe void SerializeHeatElements(CArchive* ar, CLHeat* pElements, int nCount)
{
  if (nCount != 0 && pElements == null)
    AfxThrowInvalidArgException();
  if ((ar->m_nMode & 1) == 0)
  {
    uint remaining = (uint) nCount;
    CLHeat* cursor = pElements;
    while (remaining > 0U)
    {
      uint chunk;
      // Chunks cap at 24403223 elements because 24403223 × 88 = 2147483624 bytes, just under
      // int.MaxValue, so the (int) size cast used to advance the cursor stays positive.
      if (remaining >= 24403223U)
        chunk = 24403223U;
      else
        chunk = remaining;
      uint size = chunk * 88U;
      CArchiveWrite(ar, cursor, size);
      remaining -= chunk;
      cursor = (CLHeat*) ((nint) cursor + (int) size);
    }
  }
  else
  {
    uint remaining = (uint) nCount;
    CLHeat* cursor = pElements;
    while (remaining > 0U)
    {
      uint chunk;
      if (remaining >= 24403223U)
        chunk = 24403223U;
      else
        chunk = remaining;
      uint size = chunk * 88U;
      // A short read throws AfxThrowArchiveException, which leaves the method before the cursor
      // advances.
      if (CArchiveRead(ar, cursor, size) != size)
      {
        AfxThrowArchiveException(3, 0);
        return;
      }
      remaining -= chunk;
      cursor = (CLHeat*) ((nint) cursor + (int) size);
    }
  }
}

/// <summary>
/// Dropping both heads to 0 makes the walkers below see empty lists.
/// </summary>
internal static unsafe void ClearScoreboardSettingsLists()
{
  nvn();
  gFirstScoreboardString = 0;
  gFirstScoreboardGroup = 0;
}

internal static unsafe int CountScoreboardSettingsGroups()
{
  int count = 0;
  // Walks the list by passing null to get the first group and each group to get the next, so an
  // empty list counts 0.
  for (KRGroup* group = GetNextScoreboardSettingsGroup(null); group != null; group = GetNextScoreboardSettingsGroup(group))
    ++count;
  return count;
}

/// <summary>
/// Returns the group at a zero-based position: for index 2 the loop fetches the first, second and
/// third group and stops once previousIndex reaches 0. A negative index or one past the end gives
/// null.
/// </summary>
internal static unsafe KRGroup* GetScoreboardSettingsGroupAt(int index)
{
  KRGroup* group = null;
  if (index >= 0)
  {
    int previousIndex;
    do
    {
      group = GetNextScoreboardSettingsGroup(group);
      if (group == null)
        break;
      previousIndex = index;
      index = index - 1;
    }
    while (previousIndex > 0);
  }
  return group;
}

/// <summary>
/// Same positional walk as GetScoreboardSettingsGroupAt, applied to the string list.
/// </summary>
internal static unsafe KRString* GetScoreboardSettingsStringAt(int index)
{
  KRString* str = null;
  if (index >= 0)
  {
    int previousIndex;
    do
    {
      str = GetNextScoreboardSettingsString(str);
      if (str == null)
        break;
      previousIndex = index;
      index = index - 1;
    }
    while (previousIndex > 0);
  }
  return str;
}

/// <summary>
/// Initialises the three times at offsets 0, 24 and 44, zeroes the int at 16, and clears the byte
/// flag that follows each time at 20, 40 and 60.
/// </summary>
internal static unsafe CScoreboards.State* ScoreboardsStateInit(CScoreboards.State* state)
{
  TimeInit((LTime*) state);
  TimeInit((LTime*) ((nint) state + 24L));
  TimeInit((LTime*) ((nint) state + 44L));
  *(int*) ((nint) state + 16L) = 0;
  *(sbyte*) ((nint) state + 20L) = (sbyte) 0;
  *(sbyte*) ((nint) state + 40L) = (sbyte) 0;
  *(sbyte*) ((nint) state + 60L) = (sbyte) 0;
  return state;
}

internal static unsafe void ScoreboardsClearHeat(CScoreboards* boards, CLEvent* evt, CLRound* round, CLHeat* heat)
{
  // The mutex at offset 188 guards the board fields, so the reset of the fields from 152 to 184 is
  // seen whole by other threads.
  KMutex* mutex = (KMutex*) ((nint) boards + 188L);
  MutexLock(mutex, -1, 0);
  *(int*) ((nint) boards + 160L) = 0;
  *(int*) ((nint) boards + 164L) = 0;
  *(int*) ((nint) boards + 168L) = 0;
  *(int*) ((nint) boards + 172L) = 0;
  *(int*) ((nint) boards + 176L) = 0;
  *(int*) ((nint) boards + 180L) = 0;
  *(sbyte*) ((nint) boards + 184L) = (sbyte) 0;
  *(int*) ((nint) boards + 152L) = 0;
  MutexUnlock(mutex, 0);
}

/// <summary>
/// Changes the flag at 192 under the same mutex that guards the other board fields.
/// </summary>
internal static unsafe void ScoreboardsSetStandardShown(CScoreboards* boards, [MarshalAs(UnmanagedType.U1)] bool shown)
{
  KMutex* mutex = (KMutex*) ((nint) boards + 188L);
  MutexLock(mutex, -1, 0);
  *(bool*) ((nint) boards + 192L) = shown;
  MutexUnlock(mutex, 0);
}

internal static unsafe void ScoreboardsSetGoSoonShown(CScoreboards* boards, [MarshalAs(UnmanagedType.U1)] bool shown)
{
  KMutex* mutex = (KMutex*) ((nint) boards + 188L);
  MutexLock(mutex, -1, 0);
  *(bool*) ((nint) boards + 193L) = shown;
  MutexUnlock(mutex, 0);
}

/// <summary>
/// Passing null returns the head of the message list at offset 208; any other message returns its
/// next pointer at offset 8, and null marks the end.
/// </summary>
internal static unsafe MessageText* ScoreboardsGetNextMessage(CScoreboards* boards, MessageText* message)
{
  int next;
  if (message == null)
    next = *(int*) ((nint) boards + 208L);
  else
    next = *(int*) ((nint) message + 8L);
  return (MessageText*) next;
}

/// <summary>
/// Sets the refresh flag at 216 to 1 under the mutex; this code never clears it.
/// </summary>
internal static unsafe void ScoreboardsRequestRefresh(CScoreboards* boards)
{
  KMutex* mutex = (KMutex*) ((nint) boards + 188L);
  MutexLock(mutex, -1, 0);
  *(sbyte*) ((nint) boards + 216L) = (sbyte) 1;
  MutexUnlock(mutex, 0);
}

internal static void nvn()
{
}

/// <summary>
/// Stores the new setting text and then closes the board's connection; returns true in every case.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
internal static unsafe bool ScoreboardOnConnectionChange(KRString* source, CStringEx* text, void* context)
{
  RegistryStringSetValue(source, text, null);
  ScoreboardCloseConnection((CScoreboard*) context);
  return true;
}

/// <summary>
/// When the global output buffer flag at offset 32 is set, text is appended character by character
/// to the board's buffer at 132; otherwise it goes straight to the stream at 124, and a zero stream
/// drops it.
/// </summary>
internal static unsafe void ScoreboardWriteText(CScoreboard* board, CStringEx* text)
{
  uint handle;
  if (*(int*) ((nint) gBufferScoreboardOutput + 32L) != 0)
  {
    int index = 0;
    // The length is re-read on each pass, so an empty string appends nothing.
    if (0 < CStringGetLength((CSimpleStringT*) text))
    {
      CStringT* buffer = (CStringT*) ((nint) board + 132L);
      do
      {
        CStringAppend(buffer, StringGetAt(text, index));
        ++index;
      }
      while (index < CStringGetLength((CSimpleStringT*) text));
    }
  }
  else
  {
    handle = (uint) (*(int*) ((nint) board + 124L));
    if (handle != 0U)
      StreamWriteString((KStream*)handle, text);
  }
}

/// <summary>
/// Stores the new setting text and resets the board layout; returns true in every case.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
internal static unsafe bool ScoreboardOnLayoutChange(KRString* source, CStringEx* text, void* context)
{
  RegistryStringSetValue(source, text, null);
  ScoreboardResetLayout((CScoreboard*) context);
  return true;
}

/// <summary>
/// The 23 section slots start at offset 28, and several slots may hold the same section.
/// </summary>
internal static unsafe void ScoreboardFreeSections(CScoreboard* board)
{
  *(int*) ((nint) board + 344L) = 0;
  int* slot = (int*) ((nint) board + 28L);
  int position = 1;
  for (uint remaining = 23U; remaining > 0U; --remaining)
  {
    // Before a section is freed, every later slot holding the same pointer is zeroed, so a section
    // shared by slots 0 and 5 is destroyed once, while handling slot 0, and slot 5 is then
    // skipped.
    if (*slot != 0)
    {
      int current = position;
      if (current < 23)
      {
        int* later = (int*) ((nint) slot + 4L);
        for (int count = 23 - current; count > 0; --count)
        {
          if (*later == *slot)
            *later = 0;
          later = (int*) ((nint) later + 4L);
        }
      }
      CScoreboard.LSSSection* section = (CScoreboard.LSSSection*) (*slot);
      if (section != null)
      {
        SparseArrayDestroy((KSparseArray*) section);
        delete((void*) section);
      }
      *slot = 0;
    }
    slot = (int*) ((nint) slot + 4L);
    position = position + 1;
  }
}

internal static unsafe CScoreboard.LSSSection* ScoreboardLssSectionInit(CScoreboard.LSSSection* section)
{
  SparseArrayInit((KSparseArray*) section);
  return section;
}

internal static unsafe void nwf(CScoreboard* board, bool* dataSent, bool* noDelay)
{
}

internal static unsafe void nwg(CScoreboard* board, bool* dataSent, bool* noDelay)
{
}

/// <summary>
/// Under the board mutex at offset 24, zeroes the fields at 172 and 340.
/// </summary>
internal static unsafe void nwi(CScoreboard* board)
{
  KMutex* mutex = (KMutex*) ((nint) board + 24L);
  MutexLock(mutex, -1, 0);
  *(int*) ((nint) board + 172L) = 0;
  *(int*) ((nint) board + 340L) = 0;
  MutexUnlock(mutex, 0);
}

/// <summary>
/// The int48 at 12 is zeroed before ScoreboardSsiClear; the page comes from the section's offset-8
/// field, or 0 with no section.
/// </summary>
internal static unsafe CScoreboard.SSI* ScoreboardSsiInit(CScoreboard.SSI* item, CScoreboard.LSSSection* section, int index)
{
  Int48Assign((int48*) ((nint) item + 12L), 0);
  ScoreboardSsiClear(item);
  nint page;
  if (section != null)
    page = *(int*) ((nint) section + 8L);
  else
    page = 0;
  *(int*) item = (int) page;
  *(int*) ((nint) item + 4L) = index;
  return item;
}

/// <summary>
/// Pointers are kept as 32-bit ints in the item, so the time pointer goes at offset 8 and the
/// precision value is copied into offset 12.
/// </summary>
internal static unsafe CScoreboard.SSI* ScoreboardSsiInit(CScoreboard.SSI* item, CScoreboard.LSSSection* section, int index, LTime* time, int48* precision)
{
  Int48Assign((int48*) ((nint) item + 12L), 0);
  ScoreboardSsiClear(item);
  nint page;
  if (section != null)
    page = *(int*) ((nint) section + 8L);
  else
    page = 0;
  *(int*) item = (int) page;
  *(int*) ((nint) item + 4L) = index;
  *(int*) ((nint) item + 8L) = (int) time;
  Int48Copy((int48*) ((nint) item + 12L), precision);
  return item;
}

/// <summary>
/// Unlike the section overloads, the page is given directly, and event, round, heat and athlete
/// fill offsets 20 to 32.
/// </summary>
internal static unsafe CScoreboard.SSI* ScoreboardSsiInit(
  CScoreboard.SSI* item,
  CScoreboard.LSSPage* page,
  int index,
  CLEvent* evt,
  CLRound* round,
  CLHeat* heat,
  CAthlete* ath)
{
  Int48Assign((int48*) ((nint) item + 12L), 0);
  ScoreboardSsiClear(item);
  *(int*) item = (int) page;
  *(int*) ((nint) item + 4L) = index;
  *(int*) ((nint) item + 20L) = (int) evt;
  *(int*) ((nint) item + 24L) = (int) round;
  *(int*) ((nint) item + 28L) = (int) heat;
  *(int*) ((nint) item + 32L) = (int) ath;
  return item;
}

/// <summary>
/// Stores the message pointer at offset 36; all other fields are left as cleared.
/// </summary>
internal static unsafe CScoreboard.SSI* ScoreboardSsiInit(CScoreboard.SSI* item, CScoreboard.LSSSection* section, int index, MessageText* message)
{
  Int48Assign((int48*) ((nint) item + 12L), 0);
  ScoreboardSsiClear(item);
  nint page;
  if (section != null)
    page = *(int*) ((nint) section + 8L);
  else
    page = 0;
  *(int*) item = (int) page;
  *(int*) ((nint) item + 4L) = index;
  *(int*) ((nint) item + 36L) = (int) message;
  return item;
}

/// <summary>
/// Copies the board's current event from offset 144 into the item's event slot, the same slot the
/// event overload of ScoreboardSsiInit fills.
/// </summary>
internal static unsafe void ScoreboardSetItemEvent(CScoreboard* board, CScoreboard.SSI* item)
{
  *(int*) ((nint) item + 20L) = *(int*) ((nint) board + 144L);
}

/// <summary>
/// Formats the time into text, but only when TimeIsValid reports a value; otherwise text is left
/// untouched. If the separator is missing it is appended first, so the padding below always has a
/// position to work from.
/// </summary>
internal static unsafe void ScoreboardFormatTime(CScoreboard* board, CStringEx* text, LTime* time, int48* precision)
{
  if (TimeIsValid(time) == 0)
    return;
  // A string with no separator, once it has been appended, ends in the separator, so the find on
  // the next step cannot miss.
  TimeFormat(time, text, precision, 0, 0);
  char separator = gDecimalSeparator;
  int position = CStringFind((CStringT*) text, separator, 0);
  if (position == -1)
  {
    CStringAppend((CStringT*) text, separator);
    position = CStringFind((CStringT*) text, separator, 0);
  }
  if (position < 0)
    return;
  // The last argument is position − length + 4; for "12.3" (length 4, separator at 2) it is 2.
  StringInsert(text, ' ', CStringGetLength((CSimpleStringT*) text), position - CStringGetLength((CSimpleStringT*) text) + 4);
}

/// <summary>
/// Brackets the offset and count between two attributes stored at 96 and 100 and passes the value
/// at 104 to the four-argument overload.
/// </summary>
internal static unsafe void ScoreboardWriteOffsetAndCount(CScoreboard* board, int offset, int count)
{
  ScoreboardWriteAttribute(board, *(int*) ((nint) board + 96L));
  ScoreboardWriteOffsetAndCount(board, offset, count, *(int*) ((nint) board + 104L));
  ScoreboardWriteAttribute(board, *(int*) ((nint) board + 100L));
}

/// <summary>
/// Runs eight shift steps over the value's low byte placed in the high byte, XORing in 4129
/// whenever the top bit was set before the shift. Example: value 1 starts as 0x0100, shifts clear
/// seven times to 0x8000, and the eighth step gives 0 XOR 4129 = 4129.
/// </summary>
internal static unsafe ushort ScoreboardCrc16Byte(CScoreboard* board, int value)
{
  ushort crc1 = (ushort) ((int) (ushort) value << 8);
  int tap1;
  if (((int) crc1 & (int) short.MinValue) == 0)
    tap1 = 0;
  else
    tap1 = 4129;
  ushort crc2 = (ushort) ((int) crc1 << 1 ^ tap1);
  int tap2;
  if (((int) crc2 & (int) short.MinValue) == 0)
    tap2 = 0;
  else
    tap2 = 4129;
  ushort crc3 = (ushort) ((int) crc2 << 1 ^ tap2);
  int tap3;
  if (((int) crc3 & (int) short.MinValue) == 0)
    tap3 = 0;
  else
    tap3 = 4129;
  ushort crc4 = (ushort) ((int) crc3 << 1 ^ tap3);
  int tap4;
  if (((int) crc4 & (int) short.MinValue) == 0)
    tap4 = 0;
  else
    tap4 = 4129;
  ushort crc5 = (ushort) ((int) crc4 << 1 ^ tap4);
  int tap5;
  if (((int) crc5 & (int) short.MinValue) == 0)
    tap5 = 0;
  else
    tap5 = 4129;
  ushort crc6 = (ushort) ((int) crc5 << 1 ^ tap5);
  int tap6;
  if (((int) crc6 & (int) short.MinValue) == 0)
    tap6 = 0;
  else
    tap6 = 4129;
  ushort crc7 = (ushort) ((int) crc6 << 1 ^ tap6);
  int tap7;
  if (((int) crc7 & (int) short.MinValue) == 0)
    tap7 = 0;
  else
    tap7 = 4129;
  ushort crc8 = (ushort) ((int) crc7 << 1 ^ tap7);
  int tap8;
  if (((int) crc8 & (int) short.MinValue) == 0)
    tap8 = 0;
  else
    tap8 = 4129;
  return (ushort) ((int) crc8 << 1 ^ tap8);
}

/// <summary>
/// MSB-first CRC-16 over the first n characters, starting from 0. Each step mixes one byte with the
/// high byte of the running CRC, looks up the shifted entry through ScoreboardCrc16Byte and folds
/// in the low byte moved up by 8. If n is 0 or less the result is 0.
/// </summary>
internal static unsafe int ScoreboardCrc16(CScoreboard* board, CStringEx* text, int n)
{
  int index = 0;
  ushort crc = 0;
  if (0 < n)
  {
    do
    {
      // Only the low 8 bits of each character count; XORing with the CRC's high byte keeps value
      // in 0 to 255.
      int value = (byte) StringGetAt(text, index) ^ (int) crc >> 8;
      crc = (ushort) ((uint) ScoreboardCrc16Byte(board, value) ^ (uint) crc << 8);
      ++index;
    }
    while (index < n);
  }
  return (int) crc;
}

/// <summary>
/// XORs the low byte of each of the first n characters into seed, e.g. seed 0 with "AB" gives 0x41
/// ^ 0x42 = 3; n of 0 or less returns seed unchanged.
/// </summary>
internal static unsafe int ScoreboardXorChecksum(CScoreboard* board, CStringEx* text, int n, int seed)
{
  int index = 0;
  if (0 < n)
  {
    do
    {
      seed ^= (byte) StringGetAt(text, index);
      ++index;
    }
    while (index < n);
  }
  return seed;
}

/// <summary>
/// Adds the low byte of each of the first n characters to seed with no masking, so seed 0 with "AB"
/// gives 131 and long text can exceed 255.
/// </summary>
internal static unsafe int ScoreboardSumChecksum(CScoreboard* board, CStringEx* text, int n, int seed)
{
  int index = 0;
  if (0 < n)
  {
    do
    {
      seed = (byte) StringGetAt(text, index) + seed;
      ++index;
    }
    while (index < n);
  }
  return seed;
}

/// <summary>
/// Only the low 16 bits of seed and poly are used. Each character's low byte is XORed into the
/// bottom of the register, followed by eight right shifts that XOR in poly whenever the bit shifted
/// out was 1.
/// </summary>
internal static unsafe int ScoreboardReflectedCrc16(CScoreboard* board, CStringEx* text, int n, int seed, int poly)
{
  ushort crc = (ushort) seed;
  int index = 0;
  if (0 < n)
  {
    do
    {
      crc ^= (ushort) (byte) StringGetAt(text, index);
      crc = (ushort) (((int) crc & 1) == 0 ? crc >> 1 : (int) crc >> 1 ^ (ushort) poly);
      crc = (ushort) (((int) crc & 1) == 0 ? crc >> 1 : (int) crc >> 1 ^ (ushort) poly);
      crc = (ushort) (((int) crc & 1) == 0 ? crc >> 1 : (int) crc >> 1 ^ (ushort) poly);
      crc = (ushort) (((int) crc & 1) == 0 ? crc >> 1 : (int) crc >> 1 ^ (ushort) poly);
      crc = (ushort) (((int) crc & 1) == 0 ? crc >> 1 : (int) crc >> 1 ^ (ushort) poly);
      crc = (ushort) (((int) crc & 1) == 0 ? crc >> 1 : (int) crc >> 1 ^ (ushort) poly);
      crc = (ushort) (((int) crc & 1) == 0 ? crc >> 1 : (int) crc >> 1 ^ (ushort) poly);
      crc = (ushort) (((int) crc & 1) == 0 ? crc >> 1 : (int) crc >> 1 ^ (ushort) poly);
      ++index;
    }
    while (index < n);
  }
  return (int) crc;
}

/// <summary>
/// Same reflected CRC as ScoreboardReflectedCrc16, but the register is 32 bits wide, so poly and
/// seed keep all 32 bits.
/// </summary>
internal static unsafe int ScoreboardReflectedCrc32(CScoreboard* board, CStringEx* text, int n, int seed, int poly)
{
  uint crc = (uint) seed;
  int index = 0;
  if (0 < n)
  {
    do
    {
      crc ^= (uint) (byte) StringGetAt(text, index);
      crc = (((int) crc & 1) == 0 ? crc >> 1 : (crc >> 1 ^ (uint) poly));
      crc = (((int) crc & 1) == 0 ? crc >> 1 : (crc >> 1 ^ (uint) poly));
      crc = (((int) crc & 1) == 0 ? crc >> 1 : (crc >> 1 ^ (uint) poly));
      crc = (((int) crc & 1) == 0 ? crc >> 1 : (crc >> 1 ^ (uint) poly));
      crc = (((int) crc & 1) == 0 ? crc >> 1 : (crc >> 1 ^ (uint) poly));
      crc = (((int) crc & 1) == 0 ? crc >> 1 : (crc >> 1 ^ (uint) poly));
      crc = (((int) crc & 1) == 0 ? crc >> 1 : (crc >> 1 ^ (uint) poly));
      crc = (((int) crc & 1) == 0 ? crc >> 1 : (crc >> 1 ^ (uint) poly));
      ++index;
    }
    while (index < n);
  }
  return (int) crc;
}

/// <summary>
/// Returns the dialog runtime class.
/// </summary>
internal static unsafe CRuntimeClass* nxi()
{
  return DialogClass();
}
}
