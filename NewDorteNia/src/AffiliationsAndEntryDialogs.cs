/*
 * Provides raw-pointer helpers over fixed-layout records for a meet program: bounds-checked
 * element access, grow-on-set, element-wise copying and archive serialization for arrays that keep
 * their data pointer at offset 4 and their count at offset 8. A serialization call on an array
 * writes or reads the count first, resizes on load, then hands the data pointer to an element
 * serializer that moves raw bytes in chunks no larger than about 2 GB. Affiliation records are
 * reset, copied, compared for equality and ordered by one of three point totals. Two date helpers
 * compare COleDateTime values with a small tolerance and with negative-day handling. The rest
 * binds dialog controls through DDX/DDV and enables or disables controls in response to commands,
 * selections and check boxes.
 */
using System;
using System.Windows.Forms;

    internal unsafe partial class Module1    
    {
        /// <summary>
        /// Checks nIndex against the count at offset 8 and returns the data pointer at offset 4
        /// plus nIndex times the 376-byte record size; index 2 gives data + 752. An index out of
        /// range goes to AfxThrowInvalidArgException, and the null return after it is reached only
        /// if that call returns.
        /// </summary>
        internal static CAthlete* AthleteArrayGetAt(AthleteArray* self, int nIndex)
        {
            if (nIndex >= 0 && nIndex < *((int*)((int)self + 8)))
            {
                return (CAthlete*)(nIndex * 376 + *((int*)((int)self + 4)));
            }
            AfxThrowInvalidArgException();
            return null;
        }

        /// <summary>
        /// Grows the array when nIndex is at or past the end, then copies newElement into the slot.
        /// With a count of 3 and nIndex 5, the array is resized to 6, and slots 3 and 4 keep
        /// whatever AthleteArraySetSize leaves in them.
        /// </summary>
        internal static void SetAthleteAtGrow(AthleteArray* self, int nIndex, CAthlete* newElement)
        {
            if (nIndex < 0)
            {
                AfxThrowInvalidArgException();
            }
            if (nIndex >= *((int*)((int)self + 8)))
            {
                // The element address below is computed after this call, so it uses the data
                // pointer as it stands after any reallocation.
                AthleteArraySetSize(self, nIndex + 1, -1);
            }
            CopyAthlete((CAthlete*)(nIndex * 376 + *((int*)((int)self + 4))), newElement);
        }

        /// <summary>
        /// Same bounds rule as the athlete accessor, for records 88 bytes wide.
        /// </summary>
        internal static CLHeat* HeatArrayGetAt(HeatArray* self, int nIndex)
        {
            if (nIndex >= 0 && nIndex < *((int*)((int)self + 8)))
            {
                return (CLHeat*)(nIndex * 88 + *((int*)((int)self + 4)));
            }
            AfxThrowInvalidArgException();
            return null;
        }

        /// <summary>
        /// Reads the count through the m_nSize field instead of a raw offset; the records are 152
        /// bytes wide.
        /// </summary>
        internal static CLRound* RoundArrayElementAt(RoundArray* self, int nIndex)
        {
            if (nIndex >= 0 && nIndex < self->m_nSize)
            {
                return (CLRound*)(nIndex * 152 + *((int*)((int)self + 4)));
            }
            AfxThrowInvalidArgException();
            return null;
        }

        /// <summary>
        /// Same bounds rule for 56-byte affiliation records, which match the 56-byte stride used by
        /// the copy and serialize helpers below.
        /// </summary>
        internal static CAffiliation* AffiliationArrayGetAt(AffiliationArray* self, int nIndex)
        {
            if (nIndex >= 0 && nIndex < *((int*)((int)self + 8)))
            {
                return (CAffiliation*)(nIndex * 56 + *((int*)((int)self + 4)));
            }
            AfxThrowInvalidArgException();
            return null;
        }

        /// <summary>
        /// Same grow-then-copy rule as SetAthleteAtGrow: a negative index goes to the
        /// invalid-argument path, and an index at or past the end grows the array to nIndex + 1
        /// before the record is copied.
        /// </summary>
        internal static void SetAffiliationAtGrow(AffiliationArray* self, int nIndex, CAffiliation* newElement)
        {
            if (nIndex < 0)
            {
                AfxThrowInvalidArgException();
            }
            if (nIndex >= *((int*)((int)self + 8)))
            {
                AffiliationArraySetSize(self, nIndex + 1, -1);
            }
            CopyAffiliation((CAffiliation*)(nIndex * 56 + *((int*)((int)self + 4))), newElement);
        }

        /// <summary>
        /// Copies nCount records from pSrc to pDest through CopyAffiliation, so strings are
        /// assigned and not shared byte for byte. A count of 0 returns before the null check, so
        /// null pointers pass when nothing is copied.
        /// </summary>
        internal static void CopyAffiliationElements(CAffiliation* pDest, CAffiliation* pSrc, int nCount)
        {
            if (nCount != 0)
            {
                if (pDest == null || pSrc == null)
                {
                    AfxThrowInvalidArgException();
                }
                // The distance between the two buffers is fixed, so each target is found by adding
                // it to the advancing source pointer instead of keeping a second pointer.
                int offset = (int)pDest - (int)pSrc;
                do
                {
                    nCount--;
                    CopyAffiliation((CAffiliation*)(offset + (int)pSrc), pSrc);
                    pSrc = (CAffiliation*)((int)pSrc + 56);
                }
                while (nCount != 0);
            }
        }

        /// <summary>
        /// Moves nCount 56-byte records as raw bytes, writing when bit 1 of the archive mode is
        /// clear and reading when it is set. A chunk is capped at 0x2492492 records, which is
        /// 2,147,483,632 bytes, so each single read or write stays under 2^31 bytes.
        /// </summary>
        internal static void SerializeAffiliationElements(CArchive* ar, CAffiliation* pElements, int nCount)
        {
            if ((nCount != 0) && (pElements == null))
            {
                AfxThrowInvalidArgException();
            }
            uint remaining = (uint)nCount;
            CAffiliation* current = pElements;
            if ((ar->m_nMode & 1) == 0)
            {
                while (remaining > 0)
                {
                    uint chunk;
                    if (remaining >= 0x2492492)
                    {
                        chunk = 0x2492492;
                    }
                    else
                    {
                        chunk = remaining;
                    }
                    uint size = chunk * 0x38;
                    CArchiveWrite(ar, current, size);
                    remaining -= chunk;
                    current = (CAffiliation*)((int)size + (int)current);
                }
            }
            else
            {
                while (remaining > 0)
                {
                    uint chunk;
                    if (remaining >= 0x2492492)
                    {
                        chunk = 0x2492492;
                    }
                    else
                    {
                        chunk = remaining;
                    }
                    uint size = chunk * 0x38;
                    // A short read stops the loop and raises an archive exception with cause 3,
                    // leaving earlier chunks already filled.
                    if (CArchiveRead(ar, current, size) != size)
                    {
                        AfxThrowArchiveException(3, null);
                        return;
                    }
                    remaining -= chunk;
                    current = (CAffiliation*)((int)size + (int)current);
                }
            }
        }

        /// <summary>
        /// Same bounds rule for event records 92 bytes wide.
        /// </summary>
        internal static CLEvent* EventArrayGetAt(EventArray* self, int nIndex)
        {
            if (nIndex >= 0 && nIndex < *((int*)((int)self + 8)))
            {
                return (CLEvent*)(nIndex * 92 + *((int*)((int)self + 4)));
            }
            AfxThrowInvalidArgException();
            return null;
        }

        /// <summary>
        /// Copies event records one by one through CopyEvent, using the fixed distance between the
        /// two buffers; a count of 0 does nothing.
        /// </summary>
        internal static void CopyEventElements(CLEvent* pDest, CLEvent* pSrc, int nCount)
        {
            if (nCount != 0)
            {
                if (pDest == null || pSrc == null)
                {
                    AfxThrowInvalidArgException();
                }
                int offset = (int)pDest - (int)pSrc;
                do
                {
                    nCount--;
                    CopyEvent((CLEvent*)(offset + (int)pSrc), pSrc);
                    pSrc = (CLEvent*)((int)pSrc + 92);
                }
                while (nCount != 0);
            }
        }

        /// <summary>
        /// Same chunked raw-byte transfer as for affiliations, with 92-byte records; 0x1642C85
        /// records times 92 gives 2,147,483,596 bytes per chunk at most.
        /// </summary>
        internal static void SerializeEventElements(CArchive* ar, CLEvent* pElements, int nCount)
        {
            if ((nCount != 0) && (pElements == null))
            {
                AfxThrowInvalidArgException();
            }
            uint remaining = (uint)nCount;
            CLEvent* current = pElements;
            if ((ar->m_nMode & 1) == 0)
            {
                while (remaining > 0)
                {
                    uint chunk;
                    if (remaining >= 0x1642C85)
                    {
                        chunk = 0x1642C85;
                    }
                    else
                    {
                        chunk = remaining;
                    }
                    uint size = chunk * 0x5c;
                    CArchiveWrite(ar, current, size);
                    remaining -= chunk;
                    current = (CLEvent*)((int)size + (int)current);
                }
            }
            else
            {
                while (remaining > 0)
                {
                    uint chunk;
                    if (remaining >= 0x1642C85)
                    {
                        chunk = 0x1642C85;
                    }
                    else
                    {
                        chunk = remaining;
                    }
                    uint size = chunk * 0x5c;
                    if (CArchiveRead(ar, current, size) != size)
                    {
                        AfxThrowArchiveException(3, null);
                        return;
                    }
                    remaining -= chunk;
                    current = (CLEvent*)((int)size + (int)current);
                }
            }
        }

        /// <summary>
        /// Sets the status int at offset 8 to 1 when the span double at offset 0 lies outside plus
        /// or minus 3,615,897; a span inside that range leaves the status untouched.
        /// </summary>
        internal static void COleDateTimeSpanCheckRange(ATL.COleDateTimeSpan* self)
        {
            double span = *((double*)self);
            if (span < -3.615897e+006 || span > 3.615897e+006)
            {
                *((int*)((int)self + 8)) = 1;
            }
        }

        /// <summary>
        /// Two dates are equal only when their status ints at offset 8 match; with status 0 the
        /// values are compared with a tolerance, and with a shared nonzero status only status 2
        /// counts as equal.
        /// </summary>
        internal static bool IsDateEqual(ATL.COleDateTime* self, ATL.COleDateTime* date)
        {
            int status = *((int*)((int)self + 8));
            bool result;
            if (status == *((int*)((int)date + 8)))
            {
                if (status == 0)
                {
                    double dt1 = *((double*)self);
                    double dt2 = *((double*)date);
                    // Values less than 5.787037037037037e-06 apart compare equal, so 1.0 and
                    // 1.000005 are equal while 1.0 and 1.00001 are not.
                    result = ((dt1 + 5.787037037037037e-06) > dt2 && (dt1 - 5.787037037037037e-06) < dt2);
                }
                else
                {
                    result = (status == 2);
                }
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Returns false whenever either status is nonzero, then compares the two values after
        /// mapping negative ones onto a straight line.
        /// </summary>
        internal static bool IsDateBefore(ATL.COleDateTime* self, ATL.COleDateTime* date)
        {
            if (*((int*)((int)self + 8)) != 0)
            {
                return false;
            }
            if (0 != *((int*)((int)date + 8)))
            {
                return false;
            }
            double left;
            double right;
            double dt1 = *((double*)self);
            // A negative value keeps its whole part and mirrors its fraction: for -1.25 the
            // ceiling is -1 and the result is -1 - (-0.25) = -0.75, so it orders correctly against
            // -1.5, which maps to -0.5. Values between -5.787037037037037e-06 and 0 are left as
            // they are.
            if (dt1 <= -5.787037037037037e-06)
            {
                double ceiling = Math.Ceiling(dt1);
                left = ceiling - (dt1 - ceiling);
            }
            else
            {
                left = dt1;
            }
            double dt2 = *((double*)date);
            if (dt2 <= -5.787037037037037e-06)
            {
                double dateCeiling = Math.Ceiling(dt2);
                right = dateCeiling - (dt2 - dateCeiling);
            }
            else
            {
                right = dt2;
            }
            return (left < right);
        }

        /// <summary>
        /// Passes the int at offset 28 and mask 1 to SetFlag with the caller's value.
        /// </summary>
        internal static void lic(KRNode* self, bool set)
        {
            SetFlag((int*)((int)self + 28), 1, set);
        }

        /// <summary>
        /// Round accessors: lid returns the string at offset 4, lie and lif the ints at offsets 12
        /// and 16, and GetRoundDateTime the date at offset 0x74 (116) inside the 152-byte round
        /// record.
        /// </summary>
        internal static ATL.CStringT* lid(CLRound* self)
        {
            return ((ATL.CStringT*)((int)self + 4));
        }

        internal static uint lie(CLRound* self)
        {
            return (uint)(*((int*)((int)self + 12)));
        }

        internal static int lif(CLRound* self)
        {
            return *((int*)((int)self + 16));
        }

        internal static ATL.COleDateTime* GetRoundDateTime(CLRound* self)
        {
            return ((ATL.COleDateTime*)((int)self + 0x74));
        }

        /// <summary>
        /// Seed-info accessors lih through lil return the ints at offsets 4, 8, 12, 16 and 20 of
        /// the 28-byte record.
        /// </summary>
        internal static int lih(CSeedInfo* self)
        {
            return *((int*)((int)self + 4));
        }

        internal static int lii(CSeedInfo* self)
        {
            return *((int*)((int)self + 8));
        }

        internal static int lij(CSeedInfo* self)
        {
            return *((int*)((int)self + 12));
        }

        internal static int lik(CSeedInfo* self)
        {
            return *((int*)((int)self + 16));
        }

        internal static int lil(CSeedInfo* self)
        {
            return *((int*)((int)self + 20));
        }

        internal static void ReleaseSeedInfoArray(SeedInfoList* self)
        {
            SeedInfoArrayDestroy((SeedInfoArray*)self);
        }

        /// <summary>
        /// Binds ten controls and several value fields to the dialog. DDX runs in the order listed,
        /// so each DDV check validates the field read by the DDX_Text call just before it.
        /// </summary>
        internal static void AddEditEventDlgDoDataExchange(CAddEditEventDlg* self, CDataExchange* pDX)
        {
            DDX_Control(pDX, 0x3f0, (CWnd*)((int)self + 0x94));
            DDX_Control(pDX, 0x3f1, (CWnd*)((int)self + 0x108));
            DDX_Control(pDX, 0x3ed, (CWnd*)((int)self + 380));
            DDX_Control(pDX, 0x3eb, (CWnd*)((int)self + 0x1f0));
            DDX_Control(pDX, 0x3ee, (CWnd*)((int)self + 0x264));
            DDX_Control(pDX, 0x3ea, (CWnd*)((int)self + 0x2d8));
            DDX_Control(pDX, 0x3ef, (CWnd*)((int)self + 0x34c));
            DDX_Control(pDX, 0x3f2, (CWnd*)((int)self + 0x3c0));
            DDX_Control(pDX, 0x3f3, (CWnd*)((int)self + 0x434));
            DDX_Control(pDX, 0x3ec, (CWnd*)((int)self + 0x4a8));
            DDX_Text(pDX, 0x436, (ATL.CStringT*)((int)self + 0x8f8));
            DDX_Text(pDX, 0x435, (int*)((int)self + 0x8fc));
            // The value bound to control 0x435 must lie between 1 and 0x7fff, that is 32,767.
            DDV_MinMaxDWord(pDX, (uint)(*((int*)((int)self + 0x8fc))), 1, 0x7fff);
            DDX_Text(pDX, 0x430, (int*)((int)self + 0x900));
            // The value bound to control 0x430 must lie between 0 and 0x7a120, that is 500,000.
            DDV_MinMaxLong(pDX, *((int*)((int)self + 0x900)), 0, 0x7a120);
            DDX_Text(pDX, 0x431, (ATL.CStringT*)((int)self + 0x904));
            DDX_Text(pDX, 0x482, (ATL.CStringT*)((int)self + 0x908));
            DDX_Text(pDX, 0x483, (ATL.CStringT*)((int)self + 0x90c));
            DDX_Check(pDX, 0x4dc, (int*)((int)self + 0x910));
            DDX_Check(pDX, 0x4dd, (int*)((int)self + 0x914));
        }

        internal static AFX_MSGMAP* GetAddEditEventDlgMessageMap(CAddEditEventDlg* self)
        {
            return GetAddEditEventDlgThisMessageMap();
        }

        /// <summary>
        /// Commands 0x415 and 0x416 enable controls 0x489, 0x3ee and 0x430, and commands 0x417
        /// through 0x41f disable the same three. Every command, handled here or not, is still
        /// passed on to CWndOnCommand, and its return value is returned.
        /// </summary>
        internal static int AddEditEventDlgOnCommand(CAddEditEventDlg* self, uint wParam, int lParam)
        {
            switch (wParam)
            {
                case 0x415:
                case 0x416:
                    CWndEnableWindow(CWndGetDlgItem((CWnd*)self, 0x489), 1);
                    CWndEnableWindow(CWndGetDlgItem((CWnd*)self, 0x3ee), 1);
                    CWndEnableWindow(CWndGetDlgItem((CWnd*)self, 0x430), 1);
                    break;

                case 0x417:
                case 0x418:
                case 0x419:
                case 0x41a:
                case 0x41b:
                case 0x41c:
                case 0x41d:
                case 0x41e:
                case 0x41f:
                    CWndEnableWindow(CWndGetDlgItem((CWnd*)self, 0x489), 0);
                    CWndEnableWindow(CWndGetDlgItem((CWnd*)self, 0x3ee), 0);
                    CWndEnableWindow(CWndGetDlgItem((CWnd*)self, 0x430), 0);
                    break;
            }
            return CWndOnCommand((CWnd*)self, wParam, lParam);
        }

        /// <summary>
        /// Enables the control with ID 3 and does nothing else.
        /// </summary>
        internal static void lja(CAddEditEventDlg* self)
        {
            CWndEnableWindow(CWndGetDlgItem((CWnd*)self, 3), 1);
        }

        /// <summary>
        /// The HWND at offset 0x284 is the window handle of the control bound at 0x264 (control
        /// 0x3ee), given the handle offset of 0x20 used by CListCtrlGetNextSelectedItem. Sends
        /// CB_GETCURSEL and enables control 0x430 only when selection index 15 is chosen; any other
        /// index, including -1 for no selection, disables it.
        /// </summary>
        internal static void ljb(CAddEditEventDlg* self)
        {
            if (SendMessageW(*((HWND__**)((int)self + 0x284)), 0x147u, 0, 0) == 15)
            {
                CWndEnableWindow(CWndGetDlgItem((CWnd*)self, 0x430), 1);
            }
            else
            {
                CWndEnableWindow(CWndGetDlgItem((CWnd*)self, 0x430), 0);
            }
        }

        /// <summary>
        /// Calls ljd first, then stores the current selection of the control bound at 0x1f0
        /// (control 0x3eb, handle at 0x1f0 + 0x20 = 528) in the int at offset 0x934.
        /// </summary>
        internal static void ljc(CAddEditEventDlg* self)
        {
            ljd(self);
            *((int*)((int)self + 0x934)) = SendMessageW(*((HWND__**)((int)self + 528)), 0x147, 0, 0);
        }

        /// <summary>
        /// Control 0x483 follows the check box 0x4dc, which DDX_Check binds to the int at offset
        /// 0x910: it is enabled while the box is checked and disabled otherwise.
        /// </summary>
        internal static void ljh(CAddEditEventDlg* self)
        {
            if (CWndIsDlgButtonChecked((CWnd*)self, 0x4dc) != 0)
            {
                CWndEnableWindow(CWndGetDlgItem((CWnd*)self, 0x483), 1);
            }
            else
            {
                CWndEnableWindow(CWndGetDlgItem((CWnd*)self, 0x483), 0);
            }
        }

        /// <summary>
        /// Returns the element at nIndex (28-byte records) with no bounds check, so callers must
        /// pass a valid index.
        /// </summary>
        internal static CSeedInfo* SeedInfoArrayElementAt(SeedInfoList* self, int nIndex)
        {
            return (CSeedInfo*)(nIndex * 0x1c + *((int*)((int)self + 4)));
        }

        /// <summary>
        /// Returns the count field directly, with no check on self.
        /// </summary>
        internal static int RoundArrayGetSize(RoundArray* self)
        {
            return self->m_nSize;
        }

        /// <summary>
        /// Skips self-assignment, then resizes to the source count before copying. The destination
        /// data pointer is read after the resize, so it points at the new buffer.
        /// </summary>
        internal static void CopySeedInfoArray(SeedInfoArray* self, SeedInfoArray* src)
        {
            if (self != src)
            {
                SeedInfoArraySetSize(self, *((int*)((int)src + 8)), -1);
                CopySeedInfoElements((CSeedInfo*)*((int*)((int)self + 4)), (CSeedInfo*)*((int*)((int)src + 4)), *((int*)((int)src + 8)));
            }
        }

        /// <summary>
        /// Bit 1 of the archive mode chooses the direction: when it is clear the count is written,
        /// and when it is set the count is read and the array resized to match. The data pointer
        /// and count are read only after that step, so a load fills the freshly sized buffer.
        /// </summary>
        internal static void SerializeSeedInfoArray(SeedInfoArray* self, CArchive* ar)
        {
            if ((ar->m_nMode & 1) == 0)
            {
                CArchiveWriteCount(ar, (uint)(*((int*)((int)self + 8))));
            }
            else
            {
                SeedInfoArraySetSize(self, (int)CArchiveReadCount(ar), -1);
            }
            SerializeSeedInfoElements(ar, (CSeedInfo*)*((int*)((int)self + 4)), *((int*)((int)self + 8)));
        }

        /// <summary>
        /// Same count-then-elements order as the seed-info array, for 4-byte elements.
        /// </summary>
        internal static void SerializeMultiEventArray(MultiEventArray* self, CArchive* ar)
        {
            if ((ar->m_nMode & 1) == 0)
            {
                CArchiveWriteCount(ar, (uint)(*((int*)((int)self + 8))));
            }
            else
            {
                MultiEventArraySetSize(self, (int)CArchiveReadCount(ar), -1);
            }
            SerializeMultiEventElements(ar, (CMultiEvent*)*((int*)((int)self + 4)), *((int*)((int)self + 8)));
        }

        /// <summary>
        /// Copies 28-byte seed-info records one by one through CopySeedInfo; a count of 0 does
        /// nothing and skips the null check.
        /// </summary>
        internal static void CopySeedInfoElements(CSeedInfo* pDest, CSeedInfo* pSrc, int nCount)
        {
            if (nCount != 0)
            {
                if (pDest == null || pSrc == null)
                {
                    AfxThrowInvalidArgException();
                }
                int offset = (int)pDest - (int)pSrc;
                do
                {
                    nCount--;
                    CopySeedInfo((CSeedInfo*)(offset + (int)pSrc), pSrc);
                    pSrc = (CSeedInfo*)((int)pSrc + 0x1c);
                }
                while (nCount != 0);
            }
        }

        /// <summary>
        /// Chunked raw transfer of 28-byte records; 0x4924924 records times 28 gives 2,147,483,632
        /// bytes per chunk at most.
        /// </summary>
        internal static void SerializeSeedInfoElements(CArchive* ar, CSeedInfo* pElements, int nCount)
        {
            if ((nCount != 0) && (pElements == null))
            {
                AfxThrowInvalidArgException();
            }
            uint remaining = (uint)nCount;
            CSeedInfo* current = pElements;
            if ((ar->m_nMode & 1) == 0)
            {
                while (remaining > 0)
                {
                    uint chunk;
                    if (remaining >= 0x4924924)
                    {
                        chunk = 0x4924924;
                    }
                    else
                    {
                        chunk = remaining;
                    }
                    uint size = chunk * 0x1c;
                    CArchiveWrite(ar, current, size);
                    remaining -= chunk;
                    current = (CSeedInfo*)((int)size + (int)current);
                }
            }
            else
            {
                while (remaining > 0)
                {
                    uint chunk;
                    if (remaining >= 0x4924924)
                    {
                        chunk = 0x4924924;
                    }
                    else
                    {
                        chunk = remaining;
                    }
                    uint size = chunk * 0x1c;
                    if (CArchiveRead(ar, current, size) != size)
                    {
                        AfxThrowArchiveException(3, null);
                        return;
                    }
                    remaining -= chunk;
                    current = (CSeedInfo*)((int)size + (int)current);
                }
            }
        }

        /// <summary>
        /// Same bounds rule for 4-byte elements.
        /// </summary>
        internal static CMultiEvent* MultiEventArrayGetAt(MultiEventArray* self, int nIndex)
        {
            if (nIndex >= 0 && nIndex < *((int*)((int)self + 8)))
            {
                return (CMultiEvent*)(nIndex * 4 + *((int*)((int)self + 4)));
            }
            AfxThrowInvalidArgException();
            return null;
        }

        /// <summary>
        /// Elements are 4 bytes, so a chunk of 0x1fffffff elements is 2,147,483,644 bytes, still
        /// under 2^31.
        /// </summary>
        internal static void SerializeMultiEventElements(CArchive* ar, CMultiEvent* pElements, int nCount)
        {
            if ((nCount != 0) && (pElements == null))
            {
                AfxThrowInvalidArgException();
            }
            uint remaining = (uint)nCount;
            CMultiEvent* current = pElements;
            if ((ar->m_nMode & 1) == 0)
            {
                while (remaining > 0)
                {
                    uint chunk;
                    if (remaining >= 0x1fffffff)
                    {
                        chunk = 0x1fffffff;
                    }
                    else
                    {
                        chunk = remaining;
                    }
                    CArchiveWrite(ar, current, chunk * 4);
                    remaining -= chunk;
                    current = (CMultiEvent*)((int)(chunk * 4) + (int)current);
                }
            }
            else
            {
                while (remaining > 0)
                {
                    uint chunk;
                    if (remaining >= 0x1fffffff)
                    {
                        chunk = 0x1fffffff;
                    }
                    else
                    {
                        chunk = remaining;
                    }
                    uint size = chunk * 4;
                    if (CArchiveRead(ar, current, size) != size)
                    {
                        AfxThrowArchiveException(3, null);
                        return;
                    }
                    remaining -= chunk;
                    current = (CMultiEvent*)((int)size + (int)current);
                }
            }
        }

        internal static void lki(kh* self)
        {
            AthleteArrayDestroy((AthleteArray*)self);
        }

        internal static void lkm(ki* self)
        {
            AthleteArrayDestroy((AthleteArray*)self);
        }

        /// <summary>
        /// Binds four controls and three strings at offsets 0xb98, 0xb9c and 0xba0.
        /// </summary>
        internal static void AddEditRelayDlgDoDataExchange(CAddEditRelayDlg* self, CDataExchange* pDX)
        {
            DDX_Control(pDX, 0x529, (CWnd*)((int)self + 0x210));
            DDX_Control(pDX, 0x52e, (CWnd*)((int)self + 0x284));
            DDX_Control(pDX, 0x52a, (CWnd*)((int)self + 0x6d4));
            DDX_Control(pDX, 0x524, (CWnd*)((int)self + 0xb24));
            DDX_Text(pDX, 0x522, (ATL.CStringT*)((int)self + 0xb98));
            DDX_Text(pDX, 0x525, (ATL.CStringT*)((int)self + 0xb9c));
            DDX_Text(pDX, 0x527, (ATL.CStringT*)((int)self + 0xba0));
        }

        internal static AFX_MSGMAP* GetAddEditRelayDlgMessageMap(CAddEditRelayDlg* self)
        {
            return GetAddEditRelayDlgThisMessageMap();
        }

        /// <summary>
        /// Passes the notification's item and subitem fields (offsets 12 and 16) on to
        /// AddEditRelayDlgSelectGridRow.
        /// </summary>
        internal static void AddEditRelayDlgOnGridClick(CAddEditRelayDlg* self, tagNMHDR* pNotifyStruct, int* pResult)
        {
            AddEditRelayDlgSelectGridRow(self, *((int*)((int)pNotifyStruct + 12)), *((int*)((int)pNotifyStruct + 0x10)), 0);
        }

        /// <summary>
        /// The handle at offset 560 (0x230) belongs to the control bound at 0x210 (control 0x529),
        /// given the 0x20 handle offset. CB_GETCURSEL stores its selection index, or -1 when
        /// nothing is selected, in the int at offset 0xba4.
        /// </summary>
        internal static void AddEditRelayDlgOnComboSelChange(CAddEditRelayDlg* self)
        {
            *((int*)((int)self + 0xba4)) = SendMessageW(*((HWND__**)((int)self + 560)), 0x147, 0, 0);
        }

        /// <summary>
        /// Resizes to the source size and then copies through the destination's m_pData as it
        /// stands after the resize; copying an array onto itself is skipped.
        /// </summary>
        internal static void CopyRelayAthleteArray(RelayAthleteArray* self, RelayAthleteArray* src)
        {
            if (self != src)
            {
                RelayAthleteArraySetSize(self, src->m_nSize, -1);
                CopyRelayAthleteElements(self->m_pData, src->m_pData, src->m_nSize);
            }
        }

        /// <summary>
        /// Same resize-then-copy order for athlete arrays, reading the destination pointer at
        /// offset 4 only after AthleteArraySetSize.
        /// </summary>
        internal static void CopyAthleteArray(AthleteArray* self, AthleteArray* src)
        {
            if (self != src)
            {
                AthleteArraySetSize(self, *((int*)((int)src + 8)), -1);
                CopyAthleteElements((CAthlete*)*((int*)((int)self + 4)), (CAthlete*)*((int*)((int)src + 4)), *((int*)((int)src + 8)));
            }
        }

        /// <summary>
        /// Writes the count or reads it and resizes, then transfers the records at the array's
        /// current data pointer.
        /// </summary>
        internal static void SerializeAthleteArray(AthleteArray* self, CArchive* ar)
        {
            if ((ar->m_nMode & 1) == 0)
            {
                CArchiveWriteCount(ar, (uint)(*((int*)((int)self + 8))));
            }
            else
            {
                AthleteArraySetSize(self, (int)CArchiveReadCount(ar), -1);
            }
            SerializeAthleteElements(ar, (CAthlete*)*((int*)((int)self + 4)), *((int*)((int)self + 8)));
        }

        /// <summary>
        /// Copies 28-byte relay-athlete records one by one through CopyRelayAthlete.
        /// </summary>
        internal static void CopyRelayAthleteElements(CRelayAthlete* pDest, CRelayAthlete* pSrc, int nCount)
        {
            if (nCount != 0)
            {
                if (pDest == null || pSrc == null)
                {
                    AfxThrowInvalidArgException();
                }
                int offset = (int)pDest - (int)pSrc;
                do
                {
                    nCount--;
                    CopyRelayAthlete((CRelayAthlete*)(offset + (int)pSrc), pSrc);
                    pSrc = (CRelayAthlete*)((int)pSrc + 28);
                }
                while (nCount != 0);
            }
        }

        /// <summary>
        /// Copies 376-byte (0x178) athlete records one by one through CopyAthlete.
        /// </summary>
        internal static void CopyAthleteElements(CAthlete* pDest, CAthlete* pSrc, int nCount)
        {
            if (nCount != 0)
            {
                if (pDest == null || pSrc == null)
                {
                    AfxThrowInvalidArgException();
                }
                int offset = (int)pDest - (int)pSrc;
                do
                {
                    nCount--;
                    CopyAthlete((CAthlete*)(offset + (int)pSrc), pSrc);
                    pSrc = (CAthlete*)((int)pSrc + 0x178);
                }
                while (nCount != 0);
            }
        }

        /// <summary>
        /// Chunked raw transfer of 376-byte records; 0x572620 records times 376 gives 2,147,483,392
        /// bytes per chunk at most.
        /// </summary>
        internal static void SerializeAthleteElements(CArchive* ar, CAthlete* pElements, int nCount)
        {
            if ((nCount != 0) && (pElements == null))
            {
                AfxThrowInvalidArgException();
            }
            uint remaining = (uint)nCount;
            CAthlete* current = pElements;
            if ((ar->m_nMode & 1) == 0)
            {
                while (remaining > 0)
                {
                    uint chunk;
                    if (remaining >= 0x572620)
                    {
                        chunk = 0x572620;
                    }
                    else
                    {
                        chunk = remaining;
                    }
                    uint size = chunk * 0x178;
                    CArchiveWrite(ar, current, size);
                    remaining -= chunk;
                    current = (CAthlete*)((int)size + (int)current);
                }
            }
            else
            {
                while (remaining > 0)
                {
                    uint chunk;
                    if (remaining >= 0x572620)
                    {
                        chunk = 0x572620;
                    }
                    else
                    {
                        chunk = remaining;
                    }
                    uint size = chunk * 0x178;
                    if (CArchiveRead(ar, current, size) != size)
                    {
                        AfxThrowArchiveException(3, null);
                        return;
                    }
                    remaining -= chunk;
                    current = (CAthlete*)((int)size + (int)current);
                }
            }
        }

        internal static void AdvancementSelectionDlgDoDataExchange(CAdvancementSelectionDlg* self, CDataExchange* pDX)
        {
            DDX_Control(pDX, 0x4c2, (CWnd*)((int)self + 0x94));
            DDX_Text(pDX, 0x409, (ATL.CStringT*)((int)self + 0x108));
        }

        internal static AFX_MSGMAP* GetAdvancementSelectionDlgMessageMap(CAdvancementSelectionDlg* self)
        {
            return GetAdvancementSelectionDlgThisMessageMap();
        }

        /// <summary>
        /// Enables control 0x3fe, empties the two int arrays at offsets 304 and 324, and sends
        /// LB_RESETCONTENT to the handle at offset 180, which is 0x94 + 0x20, the control bound to
        /// 0x4c2.
        /// </summary>
        internal static void AdvancementSelectionDlgOnClear(CAdvancementSelectionDlg* self)
        {
            CWndEnableWindow(CWndGetDlgItem((CWnd*)self, 0x3fe), 1);
            IntArraySetSize((IntArray*)((int)self + 304), 0, -1);
            IntArraySetSize((IntArray*)((int)self + 324), 0, -1);
            SendMessageW(*((HWND__**)((int)self + 180)), 0x184, 0, 0);
        }

        /// <summary>
        /// Empties the three strings and then zeroes all numeric totals, leaving a record that
        /// IsAffiliationEmpty reports as empty.
        /// </summary>
        internal static void ResetAffiliation(CAffiliation* self)
        {
            CStringEmpty((ATL.CSimpleStringT*)&self->AffiliationCode);
            CStringEmpty((ATL.CSimpleStringT*)((int)self + 8));
            CStringEmpty((ATL.CSimpleStringT*)((int)self + 12));
            ResetAffiliationTotals(self);
        }

        /// <summary>
        /// Zeroes the three doubles at offsets 16, 24 and 32 that the point comparers read, and the
        /// six 16-bit counters at offsets 40 through 50.
        /// </summary>
        internal static void ResetAffiliationTotals(CAffiliation* self)
        {
            *((double*)((int)self + 0x10)) = 0;
            *((double*)((int)self + 0x18)) = 0;
            *((double*)((int)self + 0x20)) = 0;
            *((short*)((int)self + 40)) = 0;
            *((short*)((int)self + 0x2a)) = 0;
            *((short*)((int)self + 0x2c)) = 0;
            *((short*)((int)self + 0x2e)) = 0;
            *((short*)((int)self + 0x30)) = 0;
            *((short*)((int)self + 50)) = 0;
        }

        /// <summary>
        /// Returns 1 when the first strings (the codes) match and 0 otherwise, so it tests equality
        /// only and gives no ordering.
        /// </summary>
        internal static int AffiliationsEqual(CAffiliation* self, CAffiliation* affil)
        {
            int  result;
            if (CStringCompare((ATL.CStringT*)&self->AffiliationCode, CStringGetString((ATL.CSimpleStringT*)&affil->AffiliationCode)) != 0)
            {
                result = 0;
            }
            else
            {
                result=  1;
            }
            return result;
        }

        /// <summary>
        /// Assigns the three strings and copies the three doubles and six 16-bit fields; the self
        /// check keeps a record from assigning to itself. Returns self, so calls can be chained.
        /// </summary>
        internal static CAffiliation* CopyAffiliation(CAffiliation* self, CAffiliation* affil)
        {
            if (self != affil)
            {
                CStringAssign((ATL.CStringT*)&self->AffiliationCode, (ATL.CStringT*)&affil->AffiliationCode);
                CStringAssign((ATL.CStringT*)((int)self + 8), (ATL.CStringT*)((int)affil + 8));
                CStringAssign((ATL.CStringT*)((int)self + 12), (ATL.CStringT*)((int)affil + 12));
                *((double*)((int)self + 0x10)) = *((double*)((int)affil + 0x10));
                *((double*)((int)self + 0x18)) = *((double*)((int)affil + 0x18));
                *((double*)((int)self + 0x20)) = *((double*)((int)affil + 0x20));
                *((ushort*)((int)self + 40)) = *((ushort*)((int)affil + 40));
                *((ushort*)((int)self + 0x2a)) = *((ushort*)((int)affil + 0x2a));
                *((ushort*)((int)self + 0x2c)) = *((ushort*)((int)affil + 0x2c));
                *((ushort*)((int)self + 0x2e)) = *((ushort*)((int)affil + 0x2e));
                *((ushort*)((int)self + 0x30)) = *((ushort*)((int)affil + 0x30));
                *((ushort*)((int)self + 50)) = *((ushort*)((int)affil + 50));
            }
            return self;
        }

        /// <summary>
        /// True only when both the first and second strings report true from CStringIsEmpty.
        /// </summary>
        internal static bool IsAffiliationEmpty(CAffiliation* self)
        {
            bool  result;
            if (CStringIsEmpty((ATL.CSimpleStringT*)&self->AffiliationCode))
            {
                if (CStringIsEmpty((ATL.CSimpleStringT*)((int)self + 8)))
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Returns the second string, the one GetAffiliationLabel falls back on when the code is
        /// empty.
        /// </summary>
        internal static CStringEx* GetAffiliationName(CAffiliation* self)
        {
            return (CStringEx*)((int)self + 8);
        }

        /// <summary>
        /// Rebuilds the string at offset 12 from the first string, or from the second when
        /// CStringIsEmpty reports true for the first. Whatever it held before is discarded.
        /// </summary>
        internal static CStringEx* GetAffiliationLabel(CAffiliation* self)
        {
            CStringEx* label = (CStringEx*)((int)self + 12);
            CStringEmpty((ATL.CSimpleStringT*)(label));
            CStringEx* code = &self->AffiliationCode;
            if (false == CStringIsEmpty((ATL.CSimpleStringT*)code))
            {
                CStringAssign((ATL.CStringT*)(label), (ATL.CStringT*)(code));
            }
            else
            {
                CStringAssign((ATL.CStringT*)(label), (ATL.CStringT*)((int)self + 8));
            }
            return label;
        }

        /// <summary>
        /// Orders by the double at offset 16 in descending order: 10 against 7 gives -1, so the
        /// higher total sorts first. Equal values, and any pair involving NaN, return 0.
        /// </summary>
        internal static int CompareAffiliationPointsMale(CAffiliation* affil1, CAffiliation* affil2, int other, void* pData)
        {
            double points1 = *((double*)((int)affil1 + 16));
            double points2 = *((double*)((int)affil2 + 16));
            if (points1 < points2)
            {
                return 1;
            }
            if (points1 > points2)
            {
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Descending order by the double at offset 24.
        /// </summary>
        internal static int CompareAffiliationPointsFemale(CAffiliation* affil1, CAffiliation* affil2, int other, void* pData)
        {
            double points1 = *((double*)((int)affil1 + 0x18));
            double points2 = *((double*)((int)affil2 + 0x18));
            if (points1 < points2)
            {
                return 1;
            }
            if (points1 > points2)
            {
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Descending order by the double at offset 32.
        /// </summary>
        internal static int CompareAffiliationPointsMixed(CAffiliation* affil1, CAffiliation* affil2, int other, void* pData)
        {
            double points1 = *((double*)((int)affil1 + 0x20));
            double points2 = *((double*)((int)affil2 + 0x20));
            if (points1 < points2)
            {
                return 1;
            }
            if (points1 > points2)
            {
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Ascending counterpart of the offset-16 comparer: 7 against 10 gives -1.
        /// </summary>
        internal static int CompareAffiliationPointsMaleAscending(CAffiliation* affil1, CAffiliation* affil2, int other, void* pData)
        {
            double points1 = *((double*)((int)affil1 + 16));
            double points2 = *((double*)((int)affil2 + 16));
            if (points1 < points2)
            {
                return -1;
            }
            if (points1 > points2)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Ascending order by the double at offset 24.
        /// </summary>
        internal static int CompareAffiliationPointsFemaleAscending(CAffiliation* affil1, CAffiliation* affil2, int other, void* pData)
        {
            double points1 = *((double*)((int)affil1 + 0x18));
            double points2 = *((double*)((int)affil2 + 0x18));
            if (points1 < points2)
            {
                return -1;
            }
            if (points1 > points2)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Ascending order by the double at offset 32.
        /// </summary>
        internal static int CompareAffiliationPointsMixedAscending(CAffiliation* affil1, CAffiliation* affil2, int other, void* pData)
        {
            double points1 = *((double*)((int)affil1 + 0x20));
            double points2 = *((double*)((int)affil2 + 0x20));
            if (points1 < points2)
            {
                return -1;
            }
            if (points1 > points2)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// The position holds the item index plus one, so 0 ends the walk. With pos 4 it returns
        /// item 3 and sends LVM_GETNEXTITEM from item 3 with the selected flag 2; a next selected
        /// item of 7 stores 8, and -1 for none stores 0. The list's window handle is read at offset
        /// 0x20.
        /// </summary>
        internal static int CListCtrlGetNextSelectedItem(CListCtrl* self, __POSITION** pos)
        {
            uint index = (uint)(*((int*)pos) - 1);
            *((int*)pos) = SendMessageW(*((HWND__**)((int)self + 0x20)), 0x100c, index, 2) + 1;
            return (int)index;
        }

        /// <summary>
        /// Binds control 0x4d7 and two strings; DDV_MaxChars limits the string at offset 0x108 to 4
        /// characters.
        /// </summary>
        internal static void AffiliationSetupDlgDoDataExchange(CAffiliationSetupDlg* self, CDataExchange* pDX)
        {
            DDX_Control(pDX, 0x4d7, (CWnd*)((int)self + 0x94));
            DDX_Text(pDX, 0x4d5, (ATL.CStringT*)((int)self + 0x108));
            DDV_MaxChars(pDX, (ATL.CStringT*)((int)self + 0x108), 4);
            DDX_Text(pDX, 0x4d3, (ATL.CStringT*)((int)self + 0x10c));
        }

        internal static AFX_MSGMAP* GetAffiliationSetupDlgMessageMap(CAffiliationSetupDlg* self)
        {
            return GetAffiliationSetupDlgThisMessageMap();
        }

        /// <summary>
        /// Enables control 0x4d0, and also 0x4d8 when LVM_GETSELECTEDCOUNT on the list at offset
        /// 180 is nonzero. It never disables 0x4d8, so a control enabled earlier stays enabled. lni
        /// below does the same.
        /// </summary>
        internal static void lnh(CAffiliationSetupDlg* self)
        {
            CWndEnableWindow(CWndGetDlgItem((CWnd*)self, 0x4d0), 1);
            if (SendMessageW(*((HWND__**)((int)self + 180)), 0x1032, 0, 0) != 0)
            {
                CWndEnableWindow(CWndGetDlgItem((CWnd*)self, 0x4d8), 1);
            }
        }

        internal static void lni(CAffiliationSetupDlg* self)
        {
            CWndEnableWindow(CWndGetDlgItem((CWnd*)self, 0x4d0), 1);
            if (SendMessageW(*((HWND__**)((int)self + 180)), 0x1032, 0, 0) != 0)
            {
                CWndEnableWindow(CWndGetDlgItem((CWnd*)self, 0x4d8), 1);
            }
        }

        /// <summary>
        /// The ints at MSG offsets 4 and 8 are the message and wParam. A WM_KEYDOWN for VK_ESCAPE
        /// returns 1, so that key press is treated as handled and CDialogPreTranslateMessage never
        /// sees it. Every other message goes to the base handler.
        /// </summary>
        internal static int AffiliationSetupDlgPreTranslateMessage(CAffiliationSetupDlg* self, tagMSG* pMsg)
        {
            if ((((uint)(*((void**)((int)pMsg + 4)))) == 0x100) && (((uint)(*((void**)((int)pMsg + 8)))) == 0x1b))
            {
                return 1;
            }
            return CDialogPreTranslateMessage((CDialog*)self, pMsg);
        }

        /// <summary>
        /// Release helpers: each passes the list pointer, reinterpreted as its array type, to the
        /// matching destroy routine.
        /// </summary>
        internal static void ReleaseAthleteEventsArray(AthleteEventsList* self)
        {
            AthleteEventsArrayDestroy((AthleteEventsArray*)self);
        }

        internal static void lnq(ko* self)
        {
            StringArrayDestroy((StringArray*)self);
        }

        internal static void lnr(jq* self)
        {
            MarkArrayDestroy((MarkArray*)self);
        }

        internal static void ReleaseSplitArray(SplitList* self)
        {
            SplitArrayDestroy((SplitArray*)self);
        }

        internal static void ReleaseRelayAthleteArray(RelayAthleteList* self)
        {
            RelayAthleteArrayDestroy((RelayAthleteArray*)self);
        }
    }
