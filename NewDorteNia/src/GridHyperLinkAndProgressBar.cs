using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

internal partial class Module1
{

    /// <summary>
    /// When 156 is set and 268 differs from 272, GridSetRowCount, IntVectorResize and CUIntArraySetSize run with 272, 700 and 704 become
    /// -1, and GridSetModified marks the whole grid modified. Otherwise GridDeleteRow is called from 268 down to 272
    /// inclusive, which is nothing when 268 is below 272. Always returns 1.
    /// </summary>
    internal static unsafe int GridDeleteNonFixedRows(CGridCtrl* a)
    {
        GridResetSelectedRange(a);
        int b = *(int*)((nint)a + 272);
        int c;
        int d = *(int*)((nint)a + 268);
        if (*(int*)((nint)a + 156) != 0)
        {
            if (d != b)
            {
                GridSetRowCount(a, b);
                IntVectorResize((std.vector*)((nint)a + 1064), (uint)b);
                CUIntArraySetSize((CUIntArray*)((nint)a + 284), b, -1);
                *(int*)((nint)a + 704) = -1;
                *(int*)((nint)a + 700) = -1;
                GridResetScrollBars(a);
                GridSetModified(a, 1, -1, -1);
            }
        }
        else
        {
            c = d;
            if (d >= b)
            {
                do
                {
                    GridDeleteRow(a, c);
                    c = c - 1;
                }
                while (c >= b);
            }
        }
        return 1;
    }

    /// <summary>
    /// Sums GridGetRowHeight over indices below 272. The result is 0 when 272 is not positive.
    /// </summary>
    internal static unsafe int GridGetFixedRowHeight(CGridCtrl* a)
    {
        int b;
        int c = 0;
        b = 0;
        if (0 < *(int*)((nint)a + 272))
        {
            do
            {
                c = GridGetRowHeight(a, b) + c;
                b = b + 1;
            }
            while (b < *(int*)((nint)a + 272));
        }
        return c;
    }

    internal static unsafe int GridGetFixedColumnWidth(CGridCtrl* a)
    {
        int b;
        int c = 0;
        b = 0;
        if (0 < *(int*)((nint)a + 280))
        {
            do
            {
                c = GridGetColumnWidth(a, b) + c;
                b = b + 1;
            }
            while (b < *(int*)((nint)a + 280));
        }
        return c;
    }

    /// <summary>
    /// Only columns whose GridGetColumnWidth is positive are resized, so columns at zero stay at zero.
    /// </summary>
    internal static unsafe void GridAutoSizeColumns(CGridCtrl* a, uint nAutoSizeStyle)
    {
        int b;
        int c = *(int*)((nint)a + 276);
        b = 0;
        if (0 < c)
        {
            do
            {
                if (GridGetColumnWidth(a, b) > 0)
                {
                    GridAutoSizeColumn(a, b, nAutoSizeStyle, 0);
                }
                b = b + 1;
            }
            while (b < c);
        }
        GridResetScrollBars(a);
    }

    /// <summary>
    /// Only rows whose GridGetRowHeight is positive are resized.
    /// </summary>
    internal static unsafe void GridAutoSizeRows(CGridCtrl* a)
    {
        int b;
        int c = *(int*)((nint)a + 268);
        b = 0;
        if (0 < c)
        {
            do
            {
                if (GridGetRowHeight(a, b) > 0)
                {
                    GridAutoSizeRow(a, b, 0);
                }
                b = b + 1;
            }
            while (b < c);
        }
        GridResetScrollBars(a);
    }

    internal static unsafe void GridSetGridLines(CGridCtrl* a, int nWhichLines)
    {
        *(int*)((nint)a + 168) = nWhichLines;
        GridRefresh(a);
    }

    /// <summary>
    /// Clears 1020 and resets 204 to 0 around the mode change, so GridOnFixedColumnClick does nothing until 204 is set
    /// again.
    /// </summary>
    internal static unsafe void GridSetListMode(CGridCtrl* a, int bEnableListMode)
    {
        GridResetSelectedRange(a);
        GridSetSortColumn(a, -1);
        *(int*)((nint)a + 184) = bEnableListMode;
        *(int*)((nint)a + 204) = 0;
        GridRefresh(a);
    }

    /// <summary>
    /// The old column at 1020 goes to GridRedrawCell before it is replaced, then the new column does. A
    /// negative value means none and is skipped.
    /// </summary>
    internal static unsafe void GridSetSortColumn(CGridCtrl* a, int nCol)
    {
        int b = *(int*)((nint)a + 1020);
        if (b >= 0)
        {
            GridRedrawCell(a, 0, b);
        }
        *(int*)((nint)a + 1020) = nCol;
        if (nCol >= 0)
        {
            GridRedrawCell(a, 0, nCol);
        }
    }

    /// <summary>
    /// With a full cell, bModified sets or clears bit 128 on that cell only. Setting it also raises
    /// the grid flag at 176; clearing it leaves that flag unchanged. Without a full cell, 176 takes
    /// bModified directly.
    /// </summary>
    internal static unsafe void GridSetModified(CGridCtrl* a, int bModified, int nRow, int nCol)
    {
        // A negative column, or the column held at 1020, clears 1020.
        if (nCol < 0 || nCol == *(int*)((nint)a + 1020))
        {
            GridSetSortColumn(a, -1);
        }
        if (nRow >= 0 && nCol >= 0)
        {
            if (bModified != 0)
            {
                GridSetItemState(a, nRow, nCol, (uint)(GridGetItemState(a, nRow, nCol) | 128));
                *(int*)((nint)a + 176) = 1;
            }
            else
            {
                // 4294967167 is ~128, so every state bit except 128 is kept.
                GridSetItemState(a, nRow, nCol, (uint)(GridGetItemState(a, nRow, nCol) & 4294967167));
            }
        }
        else
        {
            *(int*)((nint)a + 176) = bModified;
        }
        // Once 176 is zero, bit 128 is cleared on every cell in rows below 268 and columns below
        // 276.
        if (*(int*)((nint)a + 176) == 0)
        {
            int b;
            int c = 0;
            if (0 < *(int*)((nint)a + 268))
            {
                do
                {
                    b = 0;
                    if (0 < *(int*)((nint)a + 276))
                    {
                        do
                        {
                            GridSetItemState(a, c, b, (uint)(GridGetItemState(a, c, b) & 4294967167));
                            b = b + 1;
                        }
                        while (b < *(int*)((nint)a + 276));
                    }
                    c = c + 1;
                }
                while (c < *(int*)((nint)a + 268));
            }
        }
    }

    /// <summary>
    /// Erases and repaints only when the grid is non-null, a handle exists at 32 and 196 is
    /// nonzero.
    /// </summary>
    internal static unsafe void GridRefresh(CGridCtrl* a)
    {
        if (a != null && ((*(int*)((nint)a + 32)) != 0) && *(int*)((nint)a + 196) != 0)
        {
            InvalidateRect(*(int*)((nint)a + 32), 0, 1);
        }
    }

    /// <summary>
    /// A CCellID holds the row at offset 0 and the column at 4.
    /// </summary>
    internal static unsafe int GridIsCellEditable(CGridCtrl* a, CCellID* cell)
    {
        return GridIsCellEditable(a, *(int*)cell, *(int*)((nint)cell + 4));
    }

    /// <summary>
    /// Returns 1 only when 172 is nonzero and bit 8 of the cell state is clear.
    /// </summary>
    internal static unsafe int GridIsCellEditable(CGridCtrl* a, int nRow, int nCol)
    {
        int b;
        if (*(int*)((nint)a + 172) != 0 && ((uint)(GridGetItemState(a, nRow, nCol) & 8)) == 0U)
        {
            b = 1;
        }
        else
        {
            b = 0;
        }
        return b;
    }

    internal static unsafe int GridIsCellSelected(CGridCtrl* a, CCellID* cell)
    {
        return GridIsCellSelected(a, *(int*)cell, *(int*)((nint)cell + 4));
    }

    internal static unsafe int GridRedrawCell(CGridCtrl* a, CCellID* cell)
    {
        return GridRedrawCell(a, *(int*)cell, *(int*)((nint)cell + 4));
    }

    internal static unsafe int GridOnMouseWheel(CGridCtrl* a, uint nFlags, short zDelta, CPoint pt)
    {
        int b, c;
        uint d;
        int e;
        uint f;
        int h;
        int i = *(int*)((nint)a + 736);
        CGridCtrl* n, o;
        // A value of -1 at 736 selects page scrolling: one SB_PAGEUP or SB_PAGEDOWN (WM_VSCROLL,
        // 277) per whole notch of 120. A partial notch such as 60 divides to 0 and posts nothing.
        if (i == -1)
        {
            c = (int)(zDelta / 120);
            CGridCtrl* p;
            if (c > 0)
            {
                if (0 < c)
                {
                    CGridCtrl* r = (CGridCtrl*)((nint)a + 32);
                    h = c;
                    do
                    {
                        // The messages are posted rather than sent, so the scrolling happens after
                        // this handler returns.
                        PostMessageW(*(int*)r, 277, 2, 0);
                        h = h - 1;
                    }
                    while ((uint)h > 0U);
                }
            }
            else if (0 > c)
            {
                p = (CGridCtrl*)((nint)a + 32);
                f = (uint)(-c);
                do
                {
                    PostMessageW(*(int*)p, 277, 3, 0);
                    f = f - 1U;
                }
                while (f > 0U);
            }
        }
        else
        {
            // Otherwise the line count is zDelta × 736 / 120, truncated. For example, zDelta 240
            // with 3 at 736 posts six SB_LINEUP messages, and -120 posts three SB_LINEDOWN.
            b = zDelta * i / 120;
            if (b > 0)
            {
                if (0 < b)
                {
                    o = (CGridCtrl*)((nint)a + 32);
                    e = b;
                    do
                    {
                        PostMessageW(*(int*)o, 277, 0, 0);
                        e = e - 1;
                    }
                    while ((uint)e > 0U);
                }
            }
            else if (0 > b)
            {
                n = (CGridCtrl*)((nint)a + 32);
                d = (uint)(-b);
                do
                {
                    PostMessageW(*(int*)n, 277, 1, 0);
                    d = d - 1U;
                }
                while (d > 0U);
            }
        }
        return (int)((long)CWndDefault((CWnd*)a));
    }

    /// <summary>
    /// Each value is applied only when it is above -1, so -1 leaves that setting unchanged. Zero is
    /// stored.
    /// </summary>
    internal static unsafe void GridSetPrintMarginInfo(CGridCtrl* a, int nHeaderHeight, int nFooterHeight, int nLeftMargin, int nRightMargin, int nTopMargin, int nBottomMargin, int nGap)
    {
        if (nHeaderHeight > -1)
        {
            *(int*)((nint)a + 1032) = nHeaderHeight;
        }
        if (nFooterHeight > -1)
        {
            *(int*)((nint)a + 1036) = nFooterHeight;
        }
        if (nLeftMargin > -1)
        {
            *(int*)((nint)a + 1040) = nLeftMargin;
        }
        if (nRightMargin > -1)
        {
            *(int*)((nint)a + 1044) = nRightMargin;
        }
        if (nTopMargin > -1)
        {
            *(int*)((nint)a + 1048) = nTopMargin;
        }
        if (nBottomMargin > -1)
        {
            *(int*)((nint)a + 1052) = nBottomMargin;
        }
        if (nGap > -1)
        {
            *(int*)((nint)a + 1056) = nGap;
        }
    }

    internal static unsafe void GridOnEndPrinting(CGridCtrl* a, CDC* pDC, CPrintInfo* pInfo)
    {
        CGdiObjectDeleteObject((CGdiObject*)((nint)a + 624));
    }

    /// <summary>
    /// Acts only when GridIsValidCell accepts the cell and 204 is nonzero. A row below 272 stores 1 at 656 and
    /// any other row stores 3, before GridSortByColumn runs.
    /// </summary>
    internal static unsafe void GridOnFixedColumnClick(CGridCtrl* a, CCellID* cell)
    {
        if (((GridIsValidCell(a, cell)) != 0) && *(int*)((nint)a + 204) != 0)
        {
            if ((*(int*)cell) < *(int*)((nint)a + 272))
            {
                *(int*)((nint)a + 656) = 1;
                GridSortByColumn(a, cell);
            }
            else
            {
                *(int*)((nint)a + 656) = 3;
                GridSortByColumn(a, cell);
            }
        }
    }

    internal static unsafe void RowArrayInsertAt(GridRowArray* a, int nIndex, GridRow* newElement, int nCount)
    {
        CObArrayInsertAt((CObArray*)a, nIndex, (CObject*)newElement, nCount);
    }

    internal static unsafe void IntVectorDestroy(std.vector* a)
    {
        IntVectorFreeBuffer(a);
    }

    /// <summary>
    /// Appends *_Val. If _Val points into this vector's own storage, its index is taken before any
    /// growth, because lab can move the buffer and leave _Val pointing at freed memory.
    /// </summary>
    internal static unsafe void IntVectorPushBack(std.vector* a, int* _Val)
    {
        int* b;
        uint c = (uint)(*(int*)((nint)a + 4));
        int* d;
        if (((!((nuint)(nint)_Val >= (nuint)c)) && ((uint)(*(int*)a) <= (nuint)(nint)_Val)))
        {
            nint i = ((nint)_Val - (*(int*)a)) >> 2;
            if ((int)c == (*(int*)((nint)a + 8)))
            {
                IntVectorMakeRoom(a, 1U);
            }
            int* f;
            // The source element is located again from the saved index, after any growth.
            int* h = (int*)((nint)(i << 2) + (*(int*)a));
            b = (int*)(*(int*)((nint)a + 4));
            f = b;
            if ((b != null))
            {
                *b = *h;
            }
            *(int*)((nint)a + 4) = (*(int*)((nint)a + 4)) + 4;
        }
        else
        {
            if ((int)c == *(int*)((nint)a + 8))
            {
                IntVectorMakeRoom(a, 1U);
            }
            d = (int*)(*(int*)((nint)a + 4));
            if ((d != null))
            {
                *d = *_Val;
            }
            *(int*)((nint)a + 4) = (*(int*)((nint)a + 4)) + 4;
        }
    }

    /// <summary>
    /// Sets end back to begin and keeps the buffer.
    /// </summary>
    internal static unsafe void IntVectorClear(std.vector* a)
    {
        ContainerOrphanAll((std._Container_base0*)a);
        *(int*)((nint)a + 4) = *(int*)a;
    }

    internal static unsafe void CellArrayInsertAt(GridRow* a, int nIndex, CGridCellBase* newElement, int nCount)
    {
        CObArrayInsertAt((CObArray*)a, nIndex, (CObject*)newElement, nCount);
    }

    internal static unsafe uint IntVectorSize(std.vector* a)
    {
        return (uint)((*(int*)((nint)a + 4)) - (*(int*)a)) >> 2;
    }

    /// <summary>
    /// Does nothing when begin is null. Otherwise it frees the buffer and zeroes begin, end and
    /// capacity.
    /// </summary>
    internal static unsafe void IntVectorFreeBuffer(std.vector* a)
    {
        if (((*(int*)a) != 0))
        {
            ContainerOrphanAll((std._Container_base0*)a);
            delete((void*)*(int*)a);
            *(int*)a = 0;
            *(int*)((nint)a + 4) = 0;
            *(int*)((nint)a + 8) = 0;
        }
    }

    /// <summary>
    /// Uses memmove, so the ranges may overlap. Returns one past the last int written.
    /// </summary>
    internal static unsafe int* CopyInts(int* _First, int* _Last, int* _Dest)
    {
        uint a = (uint)(int)((((nint)_Last - (nint)_First) >> 2) * 4);
        memmove((void*)_Dest, (void*)_First, (uint)a);
        return (int*)((int)a + (nint)_Dest);
    }

    /// <summary>
    /// Links the assoc onto the free list (next pointer at 12, head at 16) and decrements the count
    /// at 12. When the count reaches zero, CellIDMapRemoveAll runs.
    /// </summary>
    internal static unsafe void CellMapFreeAssoc(CellIDMap* a, CellIDMap.CAssoc* A_0)
    {
        *(int*)((nint)A_0 + 12) = *(int*)((nint)a + 16);
        *(int*)((nint)a + 16) = (int)A_0;
        *(int*)((nint)a + 12) = (*(int*)((nint)a + 12)) + -1;
        if (*(int*)((nint)a + 12) == 0)
        {
            CellIDMapRemoveAll(a);
        }
    }

    internal static unsafe void SerializeCellIdElements(CArchive* ar, CCellID* pElements, int nCount)
    {
        if (((nCount != 0) && ((pElements == null))))
        {
            AfxThrowInvalidArgException();
        }
        uint a, b, c;
        CCellID* d;
        // Bit 1 of the archive mode at 24 marks loading. When it is clear, the archive is storing.
        if (((*(int*)((nint)ar + 24) & 1) == 0))
        {
            b = (uint)(nCount);
            uint e;
            CCellID* f = pElements;
            if ((((uint)(nCount)) > 0U))
            {
                do
                {
                    int i;
                    // The same cap for 8-byte cells: a chunk is at most 268435455 × 8 = 2147483640
                    // bytes.
                    if (b >= 268435455U)
                    {
                        i = 268435455;
                    }
                    else
                    {
                        i = (int)b;
                    }
                    e = (uint)(i);
                    CArchiveWrite(ar, (void*)f, e << 3);
                    b = b - e;
                    f = (CCellID*)((int)(e << 3) + (nint)f);
                }
                while (b > 0U);
            }
        }
        else
        {
            a = (uint)(nCount);
            d = pElements;
            if ((((uint)(nCount)) > 0U))
            {
                do
                {
                    int n;
                    if (a >= 268435455U)
                    {
                        n = 268435455;
                    }
                    else
                    {
                        n = (int)a;
                    }
                    uint h = (uint)(n);
                    c = h << 3;
                    // A short read raises the end-of-file archive exception (code 3).
                    if (CArchiveRead(ar, (void*)d, c) != c)
                    {
                        AfxThrowArchiveException(3, 0);
                        break;
                    }
                    a = a - h;
                    d = (CCellID*)((int)c + (nint)d);
                }
                while (a > 0U);
            }
        }
    }

    internal static unsafe void lau(std.@hz* a)
    {
        uint b = (uint)(*(int*)a);
        if ((b != 0U))
        {
            delete((void*)b);
        }
    }

    internal static unsafe int* FillInts(int* _Dest, uint _Count, int* _Val)
    {
        if ((((uint)(_Count)) > 0U))
        {
            do
            {
                *_Dest = *_Val;
                _Count = _Count - 1U;
                _Dest = (int*)((nint)_Dest + 4);
            }
            while (_Count > 0U);
        }
        return _Dest;
    }

    internal static unsafe int* UninitializedCopyInts(int* _First, int* _Last, int* _Dest, std.allocator* __unnamed003, int* __unnamed004, std._Scalar_ptr_iterator_tag __unnamed005)
    {
        uint a = (uint)(int)((((nint)_Last - (nint)_First) >> 2) * 4);
        return (int*)((nint)memmove((void*)_Dest, (void*)_First, (uint)a) + (int)a);
    }

    /// <summary>
    /// Returns where the old first element ends up, which is _First + (_Last - _Mid). For 5
    /// elements with _Mid at index 2 that is index 3. An empty half skips the rotation but still
    /// returns this position.
    /// </summary>
    internal static unsafe int* RotateInts(int* _First, int* _Mid, int* _Last)
    {
        if ((((nint)_First != (nint)_Mid) && ((nint)_Mid != (nint)_Last)))
        {
            RotateIntCycles(_First, _Mid, _Last, null, null);
        }
        return (int*)((((nint)_Last - (nint)_Mid) >> 2) * 4 + (nint)_First);
    }

    /// <summary>
    /// Copies backward: the block ends at _Dest, and its start is returned.
    /// </summary>
    internal static unsafe int* CopyIntsBackward(int* _First, int* _Last, int* _Dest, std._Scalar_ptr_iterator_tag __unnamed003)
    {
        int* a;
        uint b = (uint)(int)((((nint)_Last - (nint)_First) >> 2) * 4);
        a = (int*)((nint)_Dest - (int)b);
        memmove((void*)a, (void*)_First, (uint)b);
        return a;
    }

    /// <summary>
    /// Rotates [_First, _Last) so that _Mid becomes first, by moving elements around cycles. The
    /// number of cycles is gcd(total, _Mid - _First). For example, 6 elements with _Mid at index 4
    /// give gcd 2, so there are two cycles of three positions each.
    /// </summary>
    internal static unsafe void RotateIntCycles(int* _First, int* _Mid, int* _Last, int* __unnamed003, int* __unnamed004)
    {
        int a;
        int* b;
        int c = (int)((nint)_Mid - (nint)_First >> 2);
        int* d, e, f;
        int h, i;
        int* n;
        int o;
        int p = (int)((((nint)_Last - (nint)_First) >> 2));
        a = p;
        h = c;
        if ((c != 0))
        {
            do
            {
                o = a % h;
                a = h;
                h = o;
            }
            while ((o != 0));
        }
        // When _Mid is at _First or at _Last, the gcd equals the total, so nothing moves.
        if ((a < p && 0 < a))
        {
            d = (int*)((nint)(a << 2) + (nint)_First);
            do
            {
                f = d;
                n = (int*)((nint)(c << 2) + (nint)d);
                int* s;
                if ((((nint)n != (nint)_Last)))
                {
                    s = n;
                }
                else
                {
                    s = _First;
                }
                b = s;
                do
                {
                    int r = *f;
                    *f = *b;
                    *b = r;
                    f = b;
                    i = (int)((((nint)_Last - (nint)b)) >> 2);
                    if ((c < i))
                    {
                        e = (int*)((nint)(c << 2) + (nint)b);
                    }
                    else
                    {
                        e = (int*)((nint)((c - i) << (2)) + (nint)_First);
                    }
                    b = e;
                }
                while ((((nint)e != (nint)d)));
                a = a - 1;
                d = (int*)((nint)d - 4);
            }
            while ((a > 0));
        }
    }

    internal static unsafe AFX_MSGMAP* GetInPlaceEditMessageMap(CInPlaceEdit* a)
    {
        return GetInPlaceEditThisMessageMap();
    }

    /// <summary>
    /// Page Up/Down (33, 34) and the arrow keys (37–40) hand off to the parent when 132 is set or
    /// Ctrl is down (GetKeyState(17) negative). The key is saved at 128 first. All other cases get
    /// default handling.
    /// </summary>
    internal static unsafe void InPlaceEditOnKeyDown(CInPlaceEdit* a, uint nChar, uint nRepCnt, uint nFlags)
    {
        switch (nChar)
        {
            case 33U:
            case 34U:
            case 38U:
            case 40U:
            case 37U:
            case 39U:
                if (((((((*(int*)((nint)a + 132))) != 0)) || ((GetKeyState(17) < 0)))))
                {
                    *(int*)((nint)a + 128) = (int)((long)nChar);
                    CWndSetFocus(CWndFromHandle(GetParent(*(int*)((nint)a + 32))));
                    return;
                }
                break;
        }
        CWndDefault((CWnd*)a);
    }

    /// <summary>
    /// Default processing runs before InPlaceEditEndEdit.
    /// </summary>
    internal static unsafe void InPlaceEditOnKillFocus(CInPlaceEdit* a, CWnd* pNewWnd)
    {
        CWndDefault((CWnd*)a);
        InPlaceEditEndEdit(a);
    }

    /// <summary>
    /// 4 is DLGC_WANTALLKEYS, so dialog navigation keys reach the edit.
    /// </summary>
    internal static unsafe uint InPlaceEditOnGetDlgCode(CInPlaceEdit* a)
    {
        return 4U;
    }

    internal static unsafe int InPlaceEditPreTranslateMessage(CInPlaceEdit* a, tagMSG* pMsg)
    {
        // 262 is WM_SYSCHAR. Returning 1 swallows it before translation.
        if ((*(int*)((nint)pMsg + 4) == 262))
        {
            return 1;
        }
        return (int)(((long)CWndPreTranslateMessage((CWnd*)a, pMsg)));
    }

    internal static unsafe AFX_MSGMAP* GetTitleTipMessageMap(CTitleTip* a)
    {
        return GetTitleTipThisMessageMap();
    }

    internal static unsafe int TitleTipDestroyWindow(CTitleTip* a)
    {
        *(int*)((nint)a + 160) = 0;
        return (int)(((long)CWndDestroyWindow((CWnd*)a)));
    }

    internal static unsafe void TitleTipHide(CTitleTip* a)
    {
        int d;
        if (a == null)
        {
            d = 0;
        }
        else
        {
            d = *(int*)((nint)a + 32);
        }
        if (IsWindow(d) != 0)
        {
            HWND__* b;
            CWnd* c = CWndFromHandle(GetCapture());
            int e;
            if (c == null)
            {
                e = 0;
            }
            else
            {
                e = *(int*)((nint)c + 32);
            }
            if (a == null)
            {
                b = default;
            }
            else
            {
                b = (HWND__*)(*(int*)((nint)a + 32));
            }
            // Capture is released only when this tip holds it. Capture owned by another window is
            // left alone.
            if (!((nint)(nuint)(uint)e != (nint)b))
            {
                ReleaseCapture();
            }
            CWndShowWindow((CWnd*)a, null);
        }
    }

    internal static unsafe int HyperLinkDestroyWindow(CHyperLink* a)
    {
        KillTimer(*(int*)((nint)a + 32), (uint)(*(int*)((nint)a + 312)));
        return (int)((long)CWndDestroyWindow((CWnd*)a));
    }

    internal static unsafe int HyperLinkPreTranslateMessage(CHyperLink* a, tagMSG* pMsg)
    {
        // 1031 is TTM_RELAYEVENT, which relays every message to the tooltip at 200 before normal
        // translation.
        SendMessageW(*(int*)((nint)a + 200), 1031, 0, (int)pMsg);
        return (int)((long)CWndPreTranslateMessage((CWnd*)a, pMsg));
    }

    internal static unsafe AFX_MSGMAP* GetHyperLinkMessageMap(CHyperLink* a)
    {
        return GetHyperLinkThisMessageMap();
    }

    internal static unsafe void HyperLinkOnClicked(CHyperLink* a)
    {
        *(int*)((nint)a + 128) = 0;
        int b;
        int c = HyperLinkGotoUrl(a, CStringGetString((ATL.CSimpleStringT*)((nint)a + 144)), 5);
        // 5 is passed as the show command (SW_SHOW). A result above 32 counts as success and is
        // stored as the visited flag at 132.
        b = c > 32 ? 1 : 0;
        *(int*)((nint)a + 132) = b;
        if (b == 0)
        {
            // On failure it beeps with 48 (MB_ICONEXCLAMATION) and passes the result code to HyperLinkReportError.
            MessageBeep(48U);
            HyperLinkReportError(a, c);
        }
        else
        {
            HyperLinkSetVisited(a, 1);
        }
    }

    internal static unsafe void HyperLinkOnMouseMove(CHyperLink* a, uint nFlags, CPoint point)
    {
        // Field 128 makes the hover setup run once per entry rather than on every move. HyperLinkOnClicked clears
        // it on click.
        if (*(int*)((nint)a + 128) == 0)
        {
            *(int*)((nint)a + 128) = 1;
            // In underline mode -1, the font at 148 is applied (WM_SETFONT, 48, with redraw) only
            // while hovering.
            if (*(int*)((nint)a + 136) == -1)
            {
                void* b;
                CHyperLink* c = (CHyperLink*)((nint)a + 148);
                if (c == null)
                {
                    b = null;
                }
                else
                {
                    b = (void*)(*(int*)((nint)c + 4));
                }
                SendMessageW(*(int*)((nint)a + 32), 48, (uint)b, 1);
            }
            InvalidateRect(*(int*)((nint)a + 32), 0, 1);
            // Starts a 100 ms timer using the ID at 312. HyperLinkDestroyWindow kills the same ID.
            SetTimer(*(int*)((nint)a + 32), (uint)(*(int*)((nint)a + 312)), 100, null);
        }
        CWndDefault((CWnd*)a);
    }

    /// <summary>
    /// Returns 1 only when a cursor is stored at 164.
    /// </summary>
    internal static unsafe int HyperLinkOnSetCursor(CHyperLink* a, CWnd* pWnd, uint nHitTest, uint message)
    {
        uint b = (uint)(*(int*)((nint)a + 164));
        if ((b != 0U))
        {
            SetCursor(b);
            return 1;
        }
        return 0;
    }

    internal static unsafe void HyperLinkSetVisited(CHyperLink* a, int bVisited)
    {
        *(int*)((nint)a + 132) = bVisited;
        if ((IsWindow(*(int*)((nint)a + 32))) != 0)
        {
            InvalidateRect(*(int*)((nint)a + 32), 0, 1);
        }
    }

    /// <summary>
    /// 136 is updated even without a window, but the font is swapped only when a window exists. A
    /// value of 1 selects the font at 148; any other value selects the one at 156.
    /// </summary>
    internal static unsafe void HyperLinkSetUnderline(CHyperLink* a, int nUnderline)
    {
        if (((*(int*)((nint)a + 136)) != nUnderline))
        {
            if ((IsWindow(*(int*)((nint)a + 32)) != 0))
            {
                void* b;
                CHyperLink* c;
                if ((nUnderline == 1))
                {
                    void* d;
                    CHyperLink* e = (CHyperLink*)((nint)a + 148);
                    if ((e == null))
                    {
                        d = null;
                    }
                    else
                    {
                        d = (void*)(*(int*)((nint)e + 4));
                    }
                    SendMessageW(*(int*)((nint)a + 32), 48, (uint)d, 1);
                }
                else
                {
                    c = (CHyperLink*)((nint)a + 156);
                    if ((c == null))
                    {
                        b = null;
                    }
                    else
                    {
                        b = (void*)(*(int*)((nint)c + 4));
                    }
                    SendMessageW(*(int*)((nint)a + 32), 48, (uint)b, 1);
                }
                InvalidateRect(*(int*)((nint)a + 32), 0, 1);
            }
            *(int*)((nint)a + 136) = nUnderline;
        }
    }

    internal static unsafe void HyperLinkSetAutoSize(CHyperLink* a, int bAutoSize)
    {
        *(int*)((nint)a + 140) = bAutoSize;
        if (((IsWindow(*(int*)((nint)a + 32))) != 0))
        {
            HyperLinkPositionWindow(a);
        }
    }

    /// <summary>
    /// If ProgressBarInit throws, c is still false and the finally block frees the 148 bytes. A null allocation
    /// returns null.
    /// </summary>
    internal static unsafe CObject* CreateProgressBar()
    {
        CProgressBar* a = (CProgressBar*)@new(148U);
        bool c = false;
        CProgressBar* b;
        try
        {
            if ((a != null))
            {
                b = ProgressBarInit(a);
            }
            else
            {
                b = null;
            }
            c = true;
        }
        finally
        {
            if (!c)
            {
                ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&CObjectOperatorDelete), (void*)a);
            }
        }
        return (CObject*)b;
    }

    internal static unsafe CRuntimeClass* GetProgressBarBaseClass()
    {
        return ProgressCtrlClass();
    }

    internal static unsafe AFX_MSGMAP* GetProgressBarMessageMap(CProgressBar* a)
    {
        return GetProgressBarThisMessageMap();
    }

    internal static unsafe int ProgressBarSetText(CProgressBar* a, char* strMessage)
    {
        CStringAssign((ATL.CStringT*)((nint)a + 124), strMessage);
        return (int)(((long)ProgressBarResize(a)));
    }

    internal static unsafe int ProgressBarSetRange(CProgressBar* a, int nLower, int nUpper, int nStep)
    {
        int b;
        if (a == null)
        {
            b = 0;
        }
        else
        {
            b = *(int*)((nint)a + 32);
        }
        if ((IsWindow(b) == 0))
        {
            return 0;
        }
        // 1030 is PBM_SETRANGE32 and 1028 is PBM_SETSTEP. Without a window it sends nothing and
        // returns 0.
        SendMessageW(*(int*)((nint)a + 32), 1030, (uint)(nLower), nUpper);
        SendMessageW(*(int*)((nint)a + 32), 1028, (uint)(nStep), 0);
        return 1;
    }

    internal static unsafe int ProgressBarSetPos(CProgressBar* a, int nPos)
    {
        int b;
        if (a == null)
        {
            b = 0;
        }
        else
        {
            b = *(int*)((nint)a + 32);
        }
        if ((IsWindow(b)) == 0)
        {
            return 0;
        }
        // 268435456 is WS_VISIBLE, passed to CWndModifyStyle before the position is set.
        CWndModifyStyle((CWnd*)a, 0U, 268435456U, 0U);
        // 1026 is PBM_SETPOS, which returns the previous position.
        return (int)(SendMessageW(*(int*)((nint)a + 32), 1026, (uint)(nPos), 0));
    }

    internal static unsafe int ProgressBarSetStep(CProgressBar* a, int nStep)
    {
        int b;
        if (a == null)
        {
            b = 0;
        }
        else
        {
            b = *(int*)((nint)a + 32);
        }
        if ((IsWindow(b) == 0))
        {
            return 0;
        }
        CWndModifyStyle((CWnd*)a, 0U, 268435456U, 0U);
        // 1028 is PBM_SETSTEP, which returns the previous step.
        return (int)(SendMessageW(*(int*)((nint)a + 32), 1028, (uint)(nStep), 0));
    }

    internal static unsafe int ProgressBarStepIt(CProgressBar* a)
    {
        int b;
        if (a == null)
        {
            b = 0;
        }
        else
        {
            b = *(int*)((nint)a + 32);
        }
        if ((IsWindow(b) == 0))
        {
            return 0;
        }
        CWndModifyStyle((CWnd*)a, 0U, 268435456U, 0U);
        // 1029 is PBM_STEPIT, which returns the previous position.
        return (SendMessageW(*(int*)((nint)a + 32), 1029, 0U, 0));
    }

    internal static unsafe int ProgressBarOnEraseBkgnd(CProgressBar* a, CDC* pDC)
    {
        ProgressBarResize(a);
        return (int)((long)CWndDefault((CWnd*)a));
    }

    /// <summary>
    /// An LTime is copied as two 6-byte parts plus 4 bytes at 12, 16 bytes in all. The slots at
    /// 144, 160 and 176 are therefore 16 bytes apart.
    /// </summary>
    internal static unsafe void SetAthleteFinish(CAthlete* a, LTime* t)
    {
        CAthlete* b = (CAthlete*)((nint)a + 144);
        Int48Copy((int48*)b, (int48*)t);
        Int48Copy((int48*)((nint)b + 6), (int48*)((nint)t + 6));
        *(int*)((nint)b + 12) = *(int*)((nint)t + 12);
    }

    internal static unsafe void SetAthleteHighJumpFinish(CAthlete* a, LTime* t)
    {
        CAthlete* b = (CAthlete*)((nint)a + 160);
        Int48Copy((int48*)b, (int48*)t);
        Int48Copy((int48*)((nint)b + 6), (int48*)((nint)t + 6));
        *(int*)((nint)b + 12) = *(int*)((nint)t + 12);
    }

    internal static unsafe void SetAthleteFinalFinish(CAthlete* a, LTime* t)
    {
        CAthlete* b = (CAthlete*)((nint)a + 176);
        Int48Copy((int48*)b, (int48*)t);
        Int48Copy((int48*)((nint)b + 6), (int48*)((nint)t + 6));
        *(int*)((nint)b + 12) = *(int*)((nint)t + 12);
    }

    /// <summary>
    /// Returns a so that assignments can be chained.
    /// </summary>
    internal static unsafe LTime* CopyTime(LTime* a, LTime* A_0)
    {
        Int48Copy((int48*)a, (int48*)A_0);
        Int48Copy((int48*)((nint)a + 6), (int48*)((nint)A_0 + 6));
        *(int*)((nint)a + 12) = *(int*)((nint)A_0 + 12);
        return a;
    }

    internal static unsafe int GetRoundNumber(CLRound* a)
    {
        return *(int*)((nint)a + 8);
    }

    internal static unsafe int GetEventNumber(CLEvent* a)
    {
        return *(int*)((nint)a + 4);
    }

    internal static unsafe void AddEditAthleteDlgDoDataExchange(CAddEditAthleteDlg* a, CDataExchange* pDX)
    {
        DDX_Control(pDX, 1274, (CWnd*)((nint)a + 528));
        DDX_Control(pDX, 1084, (CWnd*)((nint)a + 644));
        DDX_Control(pDX, 1273, (CWnd*)((nint)a + 1748));
        DDX_Text(pDX, 1259, (ATL.CStringT*)((nint)a + 1864));
        DDX_Text(pDX, 1257, (ATL.CStringT*)((nint)a + 1868));
        DDX_Text(pDX, 1262, (ATL.CStringT*)((nint)a + 1872));
        DDX_Text(pDX, 1270, (ATL.CStringT*)((nint)a + 1876));
        DDX_Control(pDX, 1275, (CWnd*)((nint)a + 1880));
    }

    internal static unsafe AFX_MSGMAP* GetAddEditAthleteDlgMessageMap(CAddEditAthleteDlg* a)
    {
        return GetAddEditAthleteDlgThisMessageMap();
    }

    internal static unsafe void leu(jk* a)
    {
        AffiliationArrayDestroy((AffiliationArray*)a);
    }

    internal static unsafe void lev(jl* a)
    {
        StringArrayDestroy((StringArray*)a);
    }

    internal static unsafe void ley(jm* a)
    {
        AffiliationArrayDestroy((AffiliationArray*)a);
    }

    internal static unsafe void lfb(jn* a)
    {
        StringArrayDestroy((StringArray*)a);
    }

    internal static unsafe void lff(jo* a)
    {
        EventArrayDestroy((EventArray*)a);
    }

    internal static unsafe void lfi(jp* a)
    {
        EventArrayDestroy((EventArray*)a);
    }

    internal static unsafe void AddEditAthleteDlgOnComboSelChange(CAddEditAthleteDlg* a)
    {
        HWND__* b;
        // 560 is the handle inside the control at 528 (528 + 32). 327 is CB_GETCURSEL, which
        // returns -1 when nothing is selected.
        b = (HWND__*)(*(int*)((nint)a + 560));
        *(int*)((nint)a + 1996) = (SendMessageW(b, 327, 0, 0));
    }

    /// <summary>
    /// Elements are 92 bytes apart, so index 3 starts 276 bytes in. i_index is used as given.
    /// </summary>
    internal static unsafe CLEvent* EventArrayElementAt(EventList* a, int i_index)
    {
        return (CLEvent*)(i_index * 92 + *(int*)((nint)a + 4));
    }

    /// <summary>
    /// Self-assignment does nothing. Otherwise the array is resized to the source count and then
    /// copied.
    /// </summary>
    internal static unsafe void CopyStringArray(StringArray* a, StringArray* src)
    {
        if (((nint)a != (nint)src))
        {
            StringArraySetSize(a, *(int*)((nint)src + 8), -1);
            CopyStringElements((CStringEx*)(*(int*)((nint)a + 4)), (CStringEx*)(*(int*)((nint)src + 4)), *(int*)((nint)src + 8));
        }
    }

    internal static unsafe void SerializeStringArray(StringArray* a, CArchive* A_0)
    {
        // Storing writes the count before the elements. Loading reads the count and resizes before
        // reading the elements, so both directions must keep this order.
        if ((*(int*)((nint)A_0 + 24) & 1) == 0)
        {
            CArchiveWriteCount(A_0, (uint)(*(int*)((nint)a + 8)));
        }
        else
        {
            uint b = CArchiveReadCount(A_0);
            StringArraySetSize(a, (int)b, -1);
        }
        SerializeStringElements(A_0, (CStringEx*)(*(int*)((nint)a + 4)), *(int*)((nint)a + 8));
    }

    /// <summary>
    /// Valid indices run from 0 to the count at 8 minus 1; any other index throws. Elements are 152
    /// bytes apart.
    /// </summary>
    internal static unsafe CLRound* RoundArrayGetAt(RoundArray* a, int nIndex)
    {
        if (((nIndex >= 0) && ((nIndex < *(int*)((nint)a + 8)))))
        {
            return (CLRound*)(nIndex * 152 + *(int*)((nint)a + 4));
        }
        AfxThrowInvalidArgException();
        return null;
    }

    internal static unsafe void CopyAffiliationArray(AffiliationArray* a, AffiliationArray* src)
    {
        if (((nint)a != (nint)src))
        {
            AffiliationArraySetSize(a, *(int*)((nint)src + 8), -1);
            CopyAffiliationElements((CAffiliation*)*(int*)((nint)a + 4), (CAffiliation*)*(int*)((nint)src + 4), *(int*)((nint)src + 8));
        }
    }

    internal static unsafe void SerializeAffiliationArray(AffiliationArray* a, CArchive* A_0)
    {
        if ((*(int*)((nint)A_0 + 24) & 1) == 0)
        {
            CArchiveWriteCount(A_0, (uint)(*(int*)((nint)a + 8)));
        }
        else
        {
            uint b = CArchiveReadCount(A_0);
            AffiliationArraySetSize(a, (int)b, -1);
        }
        SerializeAffiliationElements(A_0, (CAffiliation*)*(int*)((nint)a + 4), *(int*)((nint)a + 8));
    }

    internal static unsafe int EventArrayGetSize(EventArray* a)
    {
        return *(int*)((nint)a + 8);
    }

    internal static unsafe void CopyEventArray(EventArray* a, EventArray* src)
    {
        if (((nint)a != (nint)src))
        {
            EventArraySetSize(a, *(int*)((nint)src + 8), -1);
            CopyEventElements((CLEvent*)*(int*)((nint)a + 4), (CLEvent*)*(int*)((nint)src + 4), *(int*)((nint)src + 8));
        }
    }

    internal static unsafe void SerializeEventArray(EventArray* a, CArchive* A_0)
    {
        if ((*(int*)((nint)A_0 + 24) & 1) == 0)
        {
            CArchiveWriteCount(A_0, (uint)(*(int*)((nint)a + 8)));
        }
        else
        {
            uint b = CArchiveReadCount(A_0);
            EventArraySetSize(a, (int)b, -1);
        }
        SerializeEventElements(A_0, (CLEvent*)*(int*)((nint)a + 4), *(int*)((nint)a + 8));
    }

    internal static unsafe CStringEx* StringArrayGetAt(StringArray* a, int nIndex)
    {
        if (((nIndex >= 0) && ((nIndex < *(int*)((nint)a + 8)))))
        {
            return (CStringEx*)(nIndex * 4 + *(int*)((nint)a + 4));
        }
        AfxThrowInvalidArgException();
        return null;
    }

    /// <summary>
    /// Null pointers throw only when nCount is nonzero. a is the byte distance from source to
    /// destination, so each destination is derived from its source.
    /// </summary>
    internal static unsafe void CopyStringElements(CStringEx* pDest, CStringEx* pSrc, int nCount)
    {
        if (nCount != 0)
        {
            if (((pDest == null) || ((pSrc == null))))
            {
                AfxThrowInvalidArgException();
            }
            int a = (int)((nint)pDest - (nint)pSrc);
            do
            {
                nCount = nCount - 1;
                CStringAssign((ATL.CStringT*)((nint)(a + (nint)pSrc)), (ATL.CStringT*)(pSrc));
                pSrc = (CStringEx*)((nint)pSrc + 4);
            }
            while (nCount != 0);
        }
    }

    internal static unsafe void SerializeStringElements(CArchive* ar, CStringEx* pElements, int nCount)
    {
        if (((nCount != 0) && ((pElements == null))))
        {
            AfxThrowInvalidArgException();
        }
        uint a, b, c;
        CStringEx* d;
        if (((*(int*)((nint)ar + 24) & 1) == 0))
        {
            b = (uint)(nCount);
            uint e;
            CStringEx* f = pElements;
            if ((((uint)(nCount)) > 0U))
            {
                do
                {
                    int i;
                    // Chunks are capped at 536870911 elements so the byte count per call,
                    // 536870911 × 4 = 2147483644, stays below 2^31.
                    if (b >= 536870911U)
                    {
                        i = 536870911;
                    }
                    else
                    {
                        i = (int)b;
                    }
                    e = (uint)(i);
                    CArchiveWrite(ar, (void*)f, e << 2);
                    b = b - e;
                    f = (CStringEx*)((int)(e << 2) + (nint)f);
                }
                while (b > 0U);
            }
        }
        else
        {
            a = (uint)(nCount);
            d = pElements;
            if ((((uint)(nCount)) > 0U))
            {
                do
                {
                    int n;
                    if (a >= 536870911U)
                    {
                        n = 536870911;
                    }
                    else
                    {
                        n = (int)a;
                    }
                    uint h = (uint)(n);
                    c = h << 2;
                    if (CArchiveRead(ar, (void*)d, c) != c)
                    {
                        AfxThrowArchiveException(3, 0);
                        break;
                    }
                    a = a - h;
                    d = (CStringEx*)((int)c + (nint)d);
                }
                while (a > 0U);
            }
        }
    }

    /// <summary>
    /// A negative index throws. An index at or past the count first grows the array to nIndex + 1.
    /// Elements are 32 bytes apart.
    /// </summary>
    internal static unsafe void SetMarkAtGrow(MarkArray* a, int nIndex, CMark* newElement)
    {
        if ((nIndex < 0))
        {
            AfxThrowInvalidArgException();
        }
        if ((nIndex >= *(int*)((nint)a + 8)))
        {
            MarkArraySetSize(a, (int)(nIndex + 1), -1);
        }
        CopyMark((CMark*)((nIndex << 5) + *(int*)((nint)a + 4)), newElement);
    }
}
