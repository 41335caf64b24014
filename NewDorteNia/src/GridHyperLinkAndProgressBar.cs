/*
 * Carries out grid-control housekeeping: deleting rows, summing and auto-sizing fixed rows and
 * columns, tracking the sort column and per-cell modified bits, turning wheel motion into posted
 * scroll messages, and storing print margins, all by reading and writing ints at fixed offsets in
 * the grid object. Several grid routines share state through those offsets: the sort column at
 * 1020 is cleared by GridSetListMode and GridSetModified through GridSetSortColumn, and the counts
 * at 268, 272 and 276 bound the loops. Thin handlers for an in-place edit, a title tip, a
 * hyperlink and a progress bar wrap window messages, and the hyperlink keeps a hover flag at 128
 * and a timer ID at 312 across its handlers. Int-vector helpers keep begin, end and capacity
 * pointers at offsets 0, 4 and 8. The remaining helpers copy, bounds-check and serialize typed
 * arrays (archive reads and writes go in capped chunks), copy athlete finish times, and bind
 * dialog data.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

internal partial class Module1
{

    /// <summary>
    /// When 156 is set and 268 differs from 272, GridSetRowCount, IntVectorResize and
    /// CUIntArraySetSize run with 272, 700 and 704 become -1, and GridSetModified marks the whole
    /// grid modified. Otherwise GridDeleteRow is called from 268 down to 272 inclusive, which is
    /// nothing when 268 is below 272. Always returns 1.
    /// </summary>
    internal static unsafe int GridDeleteNonFixedRows(CGridCtrl* grid)
    {
        // The selection is reset before either branch runs, so it happens even when no row ends up
        // removed.
        GridResetSelectedRange(grid);
        // The int at 272 marks where deletable rows start. The same field bounds
        // GridGetFixedRowHeight and decides the value GridOnFixedColumnClick stores.
        int nFixed = *(int*)((nint)grid + 272);
        int nRow;
        int nCount = *(int*)((nint)grid + 268);
        // A nonzero int at 156 selects bulk truncation. Otherwise rows are removed one
        // GridDeleteRow call at a time.
        if (*(int*)((nint)grid + 156) != 0)
        {
            // When the count already equals nFixed, nothing runs, not even GridResetScrollBars or
            // GridSetModified.
            if (nCount != nFixed)
            {
                GridSetRowCount(grid, nFixed);
                // The int vector at 1064 and the CUIntArray at 284 are cut to the same length as
                // the new row count.
                IntVectorResize((std.vector*)((nint)grid + 1064), (uint)nFixed);
                CUIntArraySetSize((CUIntArray*)((nint)grid + 284), nFixed, -1);
                *(int*)((nint)grid + 704) = -1;
                *(int*)((nint)grid + 700) = -1;
                GridResetScrollBars(grid);
                // With nCol -1, GridSetModified also clears the sort column through
                // GridSetSortColumn(-1), and with nRow -1 it stores bModified straight into 176.
                GridSetModified(grid, 1, -1, -1);
            }
        }
        else
        {
            // The loop starts at the count itself, not count - 1. With count 5 and nFixed 2,
            // GridDeleteRow gets 5, 4, 3 and 2.
            nRow = nCount;
            if (nCount >= nFixed)
            {
                do
                {
                    GridDeleteRow(grid, nRow);
                    nRow = nRow - 1;
                }
                while (nRow >= nFixed);
            }
        }
        return 1;
    }

    /// <summary>
    /// Sums GridGetRowHeight over indices below 272. The result is 0 when 272 is not positive.
    /// </summary>
    internal static unsafe int GridGetFixedRowHeight(CGridCtrl* grid)
    {
        int i;
        int nHeight = 0;
        i = 0;
        // The bound is read again from 272 on every pass. With two fixed rows of heights 20 and
        // 25, the result is 45.
        if (0 < *(int*)((nint)grid + 272))
        {
            do
            {
                nHeight = GridGetRowHeight(grid, i) + nHeight;
                i = i + 1;
            }
            while (i < *(int*)((nint)grid + 272));
        }
        return nHeight;
    }

    /// <summary>
    /// Sums GridGetColumnWidth for columns from 0 up to, but not including, the int at 280, and
    /// returns 0 when that count is not positive. With widths 30 and 40 for two columns the result
    /// is 70.
    /// </summary>
    internal static unsafe int GridGetFixedColumnWidth(CGridCtrl* grid)
    {
        int i;
        int nWidth = 0;
        i = 0;
        if (0 < *(int*)((nint)grid + 280))
        {
            do
            {
                nWidth = GridGetColumnWidth(grid, i) + nWidth;
                i = i + 1;
            }
            while (i < *(int*)((nint)grid + 280));
        }
        return nWidth;
    }

    /// <summary>
    /// Only columns whose GridGetColumnWidth is positive are resized, so columns at zero stay at zero.
    /// </summary>
    internal static unsafe void GridAutoSizeColumns(CGridCtrl* grid, uint nAutoSizeStyle)
    {
        int nCol;
        // The column count at 276 is read once, before the loop, and is not checked again while
        // columns are being resized.
        int nCols = *(int*)((nint)grid + 276);
        nCol = 0;
        if (0 < nCols)
        {
            do
            {
                if (GridGetColumnWidth(grid, nCol) > 0)
                {
                    GridAutoSizeColumn(grid, nCol, nAutoSizeStyle, 0);
                }
                nCol = nCol + 1;
            }
            while (nCol < nCols);
        }
        // The scroll bars are reset once after the loop, and also when no column was resized.
        GridResetScrollBars(grid);
    }

    /// <summary>
    /// Only rows whose GridGetRowHeight is positive are resized.
    /// </summary>
    internal static unsafe void GridAutoSizeRows(CGridCtrl* grid)
    {
        int nRow;
        // The row count at 268 is read once, before the loop.
        int nRows = *(int*)((nint)grid + 268);
        nRow = 0;
        if (0 < nRows)
        {
            do
            {
                if (GridGetRowHeight(grid, nRow) > 0)
                {
                    GridAutoSizeRow(grid, nRow, 0);
                }
                nRow = nRow + 1;
            }
            while (nRow < nRows);
        }
        // As in GridAutoSizeColumns, the scroll bars are reset once, whether or not any row was
        // resized.
        GridResetScrollBars(grid);
    }

    /// <summary>
    /// Stores the value at 168 with no check. The redraw through GridRefresh is skipped when the
    /// window handle at 32 or the flag at 196 is zero.
    /// </summary>
    internal static unsafe void GridSetGridLines(CGridCtrl* grid, int nWhichLines)
    {
        *(int*)((nint)grid + 168) = nWhichLines;
        GridRefresh(grid);
    }

    /// <summary>
    /// Clears 1020 and resets 204 to 0 around the mode change, so GridOnFixedColumnClick does
    /// nothing until 204 is set again.
    /// </summary>
    internal static unsafe void GridSetListMode(CGridCtrl* grid, int bEnableListMode)
    {
        // The selection is reset first. GridSetSortColumn(-1) then redraws the old sort column's
        // row-0 cell, and only after that is the new mode stored at 184.
        GridResetSelectedRange(grid);
        GridSetSortColumn(grid, -1);
        *(int*)((nint)grid + 184) = bEnableListMode;
        *(int*)((nint)grid + 204) = 0;
        GridRefresh(grid);
    }

    /// <summary>
    /// The old column at 1020 goes to GridRedrawCell before it is replaced, then the new column
    /// does. A negative value means none and is skipped.
    /// </summary>
    internal static unsafe void GridSetSortColumn(CGridCtrl* grid, int nCol)
    {
        // For example, going from column 2 to column 5 redraws row 0 of column 2, stores 5, then
        // redraws row 0 of column 5. Passing the current column redraws that cell twice.
        int nOldCol = *(int*)((nint)grid + 1020);
        if (nOldCol >= 0)
        {
            GridRedrawCell(grid, 0, nOldCol);
        }
        *(int*)((nint)grid + 1020) = nCol;
        if (nCol >= 0)
        {
            GridRedrawCell(grid, 0, nCol);
        }
    }

    /// <summary>
    /// Sets or clears bit 128 in a cell's item state. Marking a cell also sets the grid-wide flag
    /// at 176 to 1, but clearing a cell leaves 176 as it was. When either index is negative, 176
    /// simply takes bModified. Whenever 176 ends up 0, bit 128 is cleared on every cell.
    /// </summary>
    internal static unsafe void GridSetModified(CGridCtrl* grid, int bModified, int nRow, int nCol)
    {
        // Examples: nCol -1 clears the sort column. nCol 3 clears it when the sort column is 3,
        // and leaves it alone when the sort column is 4.
        if (nCol < 0 || nCol == *(int*)((nint)grid + 1020))
        {
            GridSetSortColumn(grid, -1);
        }
        if (nRow >= 0 && nCol >= 0)
        {
            if (bModified != 0)
            {
                GridSetItemState(grid, nRow, nCol, GridGetItemState(grid, nRow, nCol) | 128);
                *(int*)((nint)grid + 176) = 1;
            }
            else
            {
                // The mask 4294967167 has every bit set except bit 128, so only the modified bit
                // is cleared.
                GridSetItemState(grid, nRow, nCol, GridGetItemState(grid, nRow, nCol) & 4294967167);
            }
        }
        else
        {
            *(int*)((nint)grid + 176) = bModified;
        }
        // This sweep also runs after clearing one cell when 176 was already 0, so every cell in
        // rows below 268 and columns below 276 has bit 128 cleared.
        if (*(int*)((nint)grid + 176) == 0)
        {
            int col;
            int row = 0;
            if (0 < *(int*)((nint)grid + 268))
            {
                do
                {
                    col = 0;
                    if (0 < *(int*)((nint)grid + 276))
                    {
                        do
                        {
                            GridSetItemState(grid, row, col, GridGetItemState(grid, row, col) & 4294967167);
                            col = col + 1;
                        }
                        while (col < *(int*)((nint)grid + 276));
                    }
                    row = row + 1;
                }
                while (row < *(int*)((nint)grid + 268));
            }
        }
    }

    internal static unsafe void GridRefresh(CGridCtrl* grid)
    {
        // Nothing happens for a null grid, a zero window handle at 32, or a zero flag at 196.
        if (grid != null && ((*(int*)((nint)grid + 32)) != 0) && *(int*)((nint)grid + 196) != 0)
        {
            // A null rectangle with erase set to 1 invalidates the whole client area and erases
            // the background.
            InvalidateRect(*(int*)((nint)grid + 32), 0, 1);
        }
    }

    internal static unsafe int GridIsCellEditable(CGridCtrl* grid, CCellID* cell)
    {
        // Reads the row from offset 0 and the column from offset 4 of the cell ID, then forwards
        // both to the int overload. The two overloads below use the same layout.
        return GridIsCellEditable(grid, *(int*)cell, *(int*)((nint)cell + 4));
    }

    internal static unsafe int GridIsCellEditable(CGridCtrl* grid, int nRow, int nCol)
    {
        int bEditable;
        // The grid-wide flag at 172 must be nonzero and bit 8 of the cell state must be clear. For
        // example, a state of 9 has bit 8 set and gives 0.
        if (*(int*)((nint)grid + 172) != 0 && (GridGetItemState(grid, nRow, nCol) & 8) == 0U)
        {
            bEditable = 1;
        }
        else
        {
            bEditable = 0;
        }
        return bEditable;
    }

    internal static unsafe int GridIsCellSelected(CGridCtrl* grid, CCellID* cell)
    {
        return GridIsCellSelected(grid, *(int*)cell, *(int*)((nint)cell + 4));
    }

    internal static unsafe int GridRedrawCell(CGridCtrl* grid, CCellID* cell)
    {
        return GridRedrawCell(grid, *(int*)cell, *(int*)((nint)cell + 4));
    }

    internal static unsafe int GridOnMouseWheel(CGridCtrl* grid, uint nFlags, short zDelta, CPoint pt)
    {
        int nRowsScrolled, nPagesScrolled;
        uint nLinesDown;
        int nLinesUp;
        uint nPagesDown;
        int nPagesUp;
        // A value of -1 at 736 selects page scrolling. Any other value is the number of rows per
        // 120 units of wheel movement.
        int nRowsPerWheelNotch = *(int*)((nint)grid + 736);
        CGridCtrl* pHwndLineDown, pHwndLineUp;
        if (nRowsPerWheelNotch == -1)
        {
            // Integer division truncates toward zero, so a zDelta of 60 gives 0 and posts nothing,
            // while -240 gives -2 and posts message 277 twice with wParam 3.
            nPagesScrolled = zDelta / 120;
            CGridCtrl* pHwndPageDown;
            if (nPagesScrolled > 0)
            {
                if (0 < nPagesScrolled)
                {
                    CGridCtrl* pHwndPageUp = (CGridCtrl*)((nint)grid + 32);
                    nPagesUp = nPagesScrolled;
                    do
                    {
                        // Each step is posted to the handle at 32 rather than sent, so the scrolls
                        // queue behind this handler. Upward pages use wParam 2 and downward pages
                        // use wParam 3.
                        PostMessageW(*(int*)pHwndPageUp, 277, 2, 0);
                        nPagesUp = nPagesUp - 1;
                    }
                    while ((uint)nPagesUp > 0U);
                }
            }
            else if (0 > nPagesScrolled)
            {
                pHwndPageDown = (CGridCtrl*)((nint)grid + 32);
                nPagesDown = (uint)(-nPagesScrolled);
                do
                {
                    PostMessageW(*(int*)pHwndPageDown, 277, 3, 0);
                    nPagesDown = nPagesDown - 1U;
                }
                while (nPagesDown > 0U);
            }
        }
        else
        {
            // The multiplication comes before the division, so partial notches still scroll. With
            // 3 rows per notch, a zDelta of 40 gives 1 row and 120 gives 3.
            nRowsScrolled = zDelta * nRowsPerWheelNotch / 120;
            if (nRowsScrolled > 0)
            {
                if (0 < nRowsScrolled)
                {
                    pHwndLineUp = (CGridCtrl*)((nint)grid + 32);
                    nLinesUp = nRowsScrolled;
                    do
                    {
                        // Each row step posts message 277 with wParam 0. Downward steps use wParam
                        // 1.
                        PostMessageW(*(int*)pHwndLineUp, 277, 0, 0);
                        nLinesUp = nLinesUp - 1;
                    }
                    while ((uint)nLinesUp > 0U);
                }
            }
            else if (0 > nRowsScrolled)
            {
                pHwndLineDown = (CGridCtrl*)((nint)grid + 32);
                nLinesDown = (uint)(-nRowsScrolled);
                do
                {
                    PostMessageW(*(int*)pHwndLineDown, 277, 1, 0);
                    nLinesDown = nLinesDown - 1U;
                }
                while (nLinesDown > 0U);
            }
        }
        // The wheel message still gets default processing after the scroll messages are posted,
        // and its result is returned.
        return CWndDefault((CWnd*)grid);
    }

    internal static unsafe void GridSetPrintMarginInfo(CGridCtrl* grid, int nHeaderHeight, int nFooterHeight, int nLeftMargin, int nRightMargin, int nTopMargin, int nBottomMargin, int nGap)
    {
        // Any argument of -1 or less leaves its field unchanged, while 0 is stored. This lets a
        // caller update one margin and pass -1 for the rest.
        if (nHeaderHeight > -1)
        {
            *(int*)((nint)grid + 1032) = nHeaderHeight;
        }
        if (nFooterHeight > -1)
        {
            *(int*)((nint)grid + 1036) = nFooterHeight;
        }
        if (nLeftMargin > -1)
        {
            *(int*)((nint)grid + 1040) = nLeftMargin;
        }
        if (nRightMargin > -1)
        {
            *(int*)((nint)grid + 1044) = nRightMargin;
        }
        if (nTopMargin > -1)
        {
            *(int*)((nint)grid + 1048) = nTopMargin;
        }
        if (nBottomMargin > -1)
        {
            *(int*)((nint)grid + 1052) = nBottomMargin;
        }
        if (nGap > -1)
        {
            *(int*)((nint)grid + 1056) = nGap;
        }
    }

    internal static unsafe void GridOnEndPrinting(CGridCtrl* grid, CDC* pDC, CPrintInfo* pInfo)
    {
        // When printing ends, the GDI object embedded at offset 624 is deleted.
        CGdiObjectDeleteObject((CGdiObject*)((nint)grid + 624));
    }

    /// <summary>
    /// Acts only when GridIsValidCell accepts the cell and 204 is nonzero. A row below 272 stores 1
    /// at 656 and any other row stores 3, before GridSortByColumn runs.
    /// </summary>
    internal static unsafe void GridOnFixedColumnClick(CGridCtrl* grid, CCellID* cell)
    {
        if (((GridIsValidCell(grid, cell)) != 0) && *(int*)((nint)grid + 204) != 0)
        {
            // The row at offset 0 of the cell is compared with the count at 272. With 272 equal to
            // 1, a click on row 0 stores 1 and a click on row 2 stores 3.
            if ((*(int*)cell) < *(int*)((nint)grid + 272))
            {
                *(int*)((nint)grid + 656) = 1;
                GridSortByColumn(grid, cell);
            }
            else
            {
                *(int*)((nint)grid + 656) = 3;
                GridSortByColumn(grid, cell);
            }
        }
    }

    internal static unsafe void RowArrayInsertAt(GridRowArray* rows, int nIndex, GridRow* newElement, int nCount)
    {
        // Forwards to CObArrayInsertAt, which inserts nCount copies of the same element pointer at
        // nIndex.
        CObArrayInsertAt((CObArray*)rows, nIndex, (CObject*)newElement, nCount);
    }

    internal static unsafe void IntVectorDestroy(std.vector* vec)
    {
        // Releasing the buffer is all the destruction there is. IntVectorFreeBuffer zeros the
        // pointers, so a repeated call does nothing.
        IntVectorFreeBuffer(vec);
    }

    /// <summary>
    /// Appends *_Val. If _Val points into this vector's own storage, its index is taken before any
    /// growth, because IntVectorMakeRoom can move the buffer and leave _Val pointing at freed memory.
    /// </summary>
    internal static unsafe void IntVectorPushBack(std.vector* vec, int* _Val)
    {
        int* pNewAliased;
        // The end pointer at 4 is taken before any growth. The first test below compares it with
        // the capacity end at 8.
        uint last = (uint)(*(int*)((nint)vec + 4));
        int* pNew;
        // The value counts as aliased when it lies between begin (offset 0, inclusive) and end
        // (exclusive).
        if (((!((nuint)(nint)_Val >= (nuint)last)) && ((uint)(*(int*)vec) <= (nuint)(nint)_Val)))
        {
            // Byte offset divided by 4. For example, _Val 8 bytes past begin gives index 2, so the
            // element is read again after any reallocation.
            nint index = ((nint)_Val - (*(int*)vec)) >> 2;
            if ((int)last == (*(int*)((nint)vec + 8)))
            {
                IntVectorMakeRoom(vec, 1U);
            }
            int* pNewCopy;
            // Begin is read again here, because IntVectorMakeRoom may have replaced the buffer.
            int* pSrc = (int*)((nint)(index << 2) + (*(int*)vec));
            pNewAliased = (int*)(*(int*)((nint)vec + 4));
            pNewCopy = pNewAliased;
            if ((pNewAliased != null))
            {
                *pNewAliased = *pSrc;
            }
            *(int*)((nint)vec + 4) = (*(int*)((nint)vec + 4)) + 4;
        }
        else
        {
            // An end equal to the capacity end means the buffer is full, so room for one more int
            // is made before writing.
            if ((int)last == *(int*)((nint)vec + 8))
            {
                IntVectorMakeRoom(vec, 1U);
            }
            pNew = (int*)(*(int*)((nint)vec + 4));
            if ((pNew != null))
            {
                *pNew = *_Val;
            }
            *(int*)((nint)vec + 4) = (*(int*)((nint)vec + 4)) + 4;
        }
    }

    internal static unsafe void IntVectorClear(std.vector* vec)
    {
        // Orphaning comes first so no iterator is left tied to the old range. After that, end is
        // set back to begin while the buffer and its capacity are kept.
        ContainerOrphanAll((std._Container_base0*)vec);
        *(int*)((nint)vec + 4) = *(int*)vec;
    }

    internal static unsafe void CellArrayInsertAt(GridRow* row, int nIndex, CGridCellBase* newElement, int nCount)
    {
        CObArrayInsertAt((CObArray*)row, nIndex, (CObject*)newElement, nCount);
    }

    internal static unsafe uint IntVectorSize(std.vector* vec)
    {
        // The element count is the byte distance from begin to end divided by 4. For example, 12
        // bytes gives 3.
        return (uint)((*(int*)((nint)vec + 4)) - (*(int*)vec)) >> 2;
    }

    internal static unsafe void IntVectorFreeBuffer(std.vector* vec)
    {
        // A zero begin pointer means there is no buffer, and nothing is freed.
        if (((*(int*)vec) != 0))
        {
            ContainerOrphanAll((std._Container_base0*)vec);
            // After the delete, all three pointers are zeroed, so the vector reads as empty with
            // no capacity.
            delete((void*)*(int*)vec);
            *(int*)vec = 0;
            *(int*)((nint)vec + 4) = 0;
            *(int*)((nint)vec + 8) = 0;
        }
    }

    internal static unsafe int* CopyInts(int* _First, int* _Last, int* _Dest)
    {
        // The byte count is rounded down to whole ints. memmove allows the ranges to overlap, and
        // the return value points one past the last int written. For example, 3 ints return _Dest
        // + 12 bytes.
        uint nBytes = (uint)(int)((((nint)_Last - (nint)_First) >> 2) * 4);
        memmove((void*)_Dest, (void*)_First, nBytes);
        return (int*)((int)nBytes + (nint)_Dest);
    }

    /// <summary>
    /// Links the assoc onto the free list (next pointer at 12, head at 16) and decrements the count
    /// at 12. When the count reaches zero, CellIDMapRemoveAll runs.
    /// </summary>
    internal static unsafe void CellMapFreeAssoc(CellIDMap* map, CellIDMap.CAssoc* pAssoc)
    {
        *(int*)((nint)pAssoc + 12) = *(int*)((nint)map + 16);
        *(int*)((nint)map + 16) = (int)pAssoc;
        *(int*)((nint)map + 12) = (*(int*)((nint)map + 12)) + -1;
        if (*(int*)((nint)map + 12) == 0)
        {
            CellIDMapRemoveAll(map);
        }
    }

    /// <summary>
    /// Each cell ID takes 8 bytes. A clear mode bit 1 means storing and a set bit means loading. A
    /// zero count does nothing, and null elements with a nonzero count throw.
    /// </summary>
    internal static unsafe void SerializeCellIdElements(CArchive* ar, CCellID* pElements, int nCount)
    {
        if (((nCount != 0) && ((pElements == null))))
        {
            AfxThrowInvalidArgException();
        }
        uint toRead, toWrite, size;
        CCellID* readPos;
        if ((ar->m_nMode & 1) == 0)
        {
            toWrite = (uint)(nCount);
            uint chunk;
            CCellID* writePos = pElements;
            if ((((uint)(nCount)) > 0U))
            {
                do
                {
                    int nChunk;
                    // The 268435455-element cap keeps chunk << 3 at 2147483640 bytes, which fits
                    // the unsigned byte count passed to the archive.
                    if (toWrite >= 268435455U)
                    {
                        nChunk = 268435455;
                    }
                    else
                    {
                        nChunk = (int)toWrite;
                    }
                    chunk = (uint)(nChunk);
                    CArchiveWrite(ar, (void*)writePos, chunk << 3);
                    toWrite = toWrite - chunk;
                    writePos = (CCellID*)((int)(chunk << 3) + (nint)writePos);
                }
                while (toWrite > 0U);
            }
        }
        else
        {
            toRead = (uint)(nCount);
            readPos = pElements;
            if ((((uint)(nCount)) > 0U))
            {
                do
                {
                    int nChunk;
                    if (toRead >= 268435455U)
                    {
                        nChunk = 268435455;
                    }
                    else
                    {
                        nChunk = (int)toRead;
                    }
                    uint chunk = (uint)(nChunk);
                    size = chunk << 3;
                    // A short read throws through AfxThrowArchiveException with cause 3. Each full
                    // chunk moves readPos forward by its byte size.
                    if (CArchiveRead(ar, (void*)readPos, size) != size)
                    {
                        AfxThrowArchiveException(3, 0);
                        break;
                    }
                    toRead = toRead - chunk;
                    readPos = (CCellID*)((int)size + (nint)readPos);
                }
                while (toRead > 0U);
            }
        }
    }

    internal static unsafe void lau(std.@hz* a)
    {
        // Deletes the block whose address is at offset 0 when it is nonzero. The stored address is
        // not cleared.
        uint b = (uint)(*(int*)a);
        if ((b != 0U))
        {
            delete((void*)b);
        }
    }

    /// <summary>
    /// Writes *_Val into _Count consecutive ints and returns the position just past them. A count
    /// of 0 returns _Dest unchanged.
    /// </summary>
    internal static unsafe int* FillInts(int* _Dest, uint _Count, int* _Val)
    {
        if (_Count > 0U)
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

    internal static unsafe int* UninitializedCopyInts(int* _First, int* _Last, int* _Dest, std.allocator* _Al, int* _ValPtr, std._Scalar_ptr_iterator_tag _Cat)
    {
        uint nBytes = (uint)(int)((((nint)_Last - (nint)_First) >> 2) * 4);
        // The byte count is worked out as in CopyInts, and the result is the destination plus the
        // bytes moved.
        return (int*)((nint)memmove((void*)_Dest, (void*)_First, nBytes) + (int)nBytes);
    }

    /// <summary>
    /// Returns where the original first element ends up: First plus (Last - Mid). Rotating
    /// [1,2,3,4,5] at index 2 gives [3,4,5,1,2] and returns First + 3, where the 1 now sits.
    /// </summary>
    internal static unsafe int* RotateInts(int* _First, int* _Mid, int* _Last)
    {
        // Rotation is skipped when either part is empty, but the return value is still computed.
        // Mid == First returns Last, and Mid == Last returns First.
        if ((((nint)_First != (nint)_Mid) && ((nint)_Mid != (nint)_Last)))
        {
            RotateIntCycles(_First, _Mid, _Last, null, null);
        }
        return (int*)((((nint)_Last - (nint)_Mid) >> 2) * 4 + (nint)_First);
    }

    /// <summary>
    /// Copies [First, Last) so that it ends at _Dest and returns the start of the copy. For
    /// example, 2 ints with end pointer p start at p - 8 bytes.
    /// </summary>
    internal static unsafe int* CopyIntsBackward(int* _First, int* _Last, int* _Dest, std._Scalar_ptr_iterator_tag _Cat)
    {
        int* start;
        uint nBytes = (uint)(int)((((nint)_Last - (nint)_First) >> 2) * 4);
        start = (int*)((nint)_Dest - (int)nBytes);
        memmove((void*)start, (void*)_First, nBytes);
        return start;
    }

    internal static unsafe void RotateIntCycles(int* _First, int* _Mid, int* _Last, int* _DiffPtr, int* _ValPtr)
    {
        int gcd;
        int* next;
        // shift is the element count of the front part, and total is the count of the whole range.
        int shift = (int)((nint)_Mid - (nint)_First >> 2);
        int* hole, following, cur;
        int factor, toEnd;
        int* step;
        int rem;
        int total = (int)((((nint)_Last - (nint)_First) >> 2));
        gcd = total;
        factor = shift;
        if ((shift != 0))
        {
            // Euclid's algorithm. For total 6 and shift 4: 6 % 4 = 2, then 4 % 2 = 0, so gcd is 2.
            // A shift of 0 skips the loop, leaves gcd equal to total, and the condition below then
            // skips the rotation.
            do
            {
                rem = gcd % factor;
                gcd = factor;
                factor = rem;
            }
            while ((rem != 0));
        }
        if ((gcd < total && 0 < gcd))
        {
            hole = (int*)((nint)(gcd << 2) + (nint)_First);
            do
            {
                cur = hole;
                step = (int*)((nint)(shift << 2) + (nint)hole);
                int* firstNext;
                if ((((nint)step != (nint)_Last)))
                {
                    firstNext = step;
                }
                else
                {
                    firstNext = _First;
                }
                next = firstNext;
                // Values are swapped along a chain that steps shift elements forward, wrapping
                // past Last, until the chain returns to the hole.
                do
                {
                    int tmp = *cur;
                    *cur = *next;
                    *next = tmp;
                    cur = next;
                    // Wrap example for total 6 and shift 4: at index 3, toEnd is 3, shift is not
                    // below it, so the next index is 4 - 3 = 1, which matches (3 + 4) mod 6.
                    toEnd = (int)((((nint)_Last - (nint)next)) >> 2);
                    if ((shift < toEnd))
                    {
                        following = (int*)((nint)(shift << 2) + (nint)next);
                    }
                    else
                    {
                        following = (int*)((nint)((shift - toEnd) << (2)) + (nint)_First);
                    }
                    next = following;
                }
                while ((((nint)following != (nint)hole)));
                gcd = gcd - 1;
                hole = (int*)((nint)hole - 4);
            }
            while ((gcd > 0));
        }
    }

    internal static unsafe AFX_MSGMAP* GetInPlaceEditMessageMap(CInPlaceEdit* edit)
    {
        return GetInPlaceEditThisMessageMap();
    }

    internal static unsafe void InPlaceEditOnKeyDown(CInPlaceEdit* edit, uint nChar, uint nRepCnt, uint nFlags)
    {
        // For these six key codes, the edit gives up focus when the flag at 132 is nonzero or key
        // 17 is down (GetKeyState's sign bit set). Other keys get default processing.
        switch (nChar)
        {
            case 33U:
            case 34U:
            case 38U:
            case 40U:
            case 37U:
            case 39U:
                if (((((((*(int*)((nint)edit + 132))) != 0)) || ((GetKeyState(17) < 0)))))
                {
                    *(int*)((nint)edit + 128) = (int)nChar;
                    CWndSetFocus(CWndFromHandle(GetParent(*(int*)((nint)edit + 32))));
                    return;
                }
                break;
        }
        CWndDefault((CWnd*)edit);
    }

    /// <summary>
    /// Default processing runs before InPlaceEditEndEdit.
    /// </summary>
    internal static unsafe void InPlaceEditOnKillFocus(CInPlaceEdit* edit, CWnd* pNewWnd)
    {
        CWndDefault((CWnd*)edit);
        InPlaceEditEndEdit(edit);
    }

    internal static unsafe uint InPlaceEditOnGetDlgCode(CInPlaceEdit* edit)
    {
        // The same code of 4 is returned for every query.
        return 4U;
    }

    internal static unsafe int InPlaceEditPreTranslateMessage(CInPlaceEdit* edit, tagMSG* pMsg)
    {
        // Offset 4 of the message structure is the message ID. Message 262 is reported as handled
        // and never reaches CWndPreTranslateMessage.
        if ((*(int*)((nint)pMsg + 4) == 262))
        {
            return 1;
        }
        return CWndPreTranslateMessage((CWnd*)edit, pMsg);
    }

    internal static unsafe AFX_MSGMAP* GetTitleTipMessageMap(CTitleTip* tip)
    {
        return GetTitleTipThisMessageMap();
    }

    internal static unsafe int TitleTipDestroyWindow(CTitleTip* tip)
    {
        *(int*)((nint)tip + 160) = 0;
        return CWndDestroyWindow((CWnd*)tip);
    }

    internal static unsafe void TitleTipHide(CTitleTip* tip)
    {
        int hWnd;
        if (tip == null)
        {
            hWnd = 0;
        }
        else
        {
            hWnd = *(int*)((nint)tip + 32);
        }
        // A null tip or a handle that is no longer a window means nothing happens.
        if (IsWindow(hWnd) != 0)
        {
            HWND__* hTip;
            CWnd* pCapture = CWndFromHandle(GetCapture());
            int hCapture;
            if (pCapture == null)
            {
                hCapture = 0;
            }
            else
            {
                hCapture = *(int*)((nint)pCapture + 32);
            }
            if (tip == null)
            {
                hTip = default;
            }
            else
            {
                hTip = (HWND__*)(*(int*)((nint)tip + 32));
            }
            // Capture is released only when the capturing window is the tip itself. Capture held
            // by any other window is left alone.
            if (!((nint)(nuint)(uint)hCapture != (nint)hTip))
            {
                ReleaseCapture();
            }
            // The null show command is passed as 0.
            CWndShowWindow((CWnd*)tip, null);
        }
    }

    internal static unsafe int HyperLinkDestroyWindow(CHyperLink* link)
    {
        // Kills the timer started by HyperLinkOnMouseMove under the ID at 312 before the window is
        // destroyed.
        KillTimer(*(int*)((nint)link + 32), (uint)(*(int*)((nint)link + 312)));
        return CWndDestroyWindow((CWnd*)link);
    }

    internal static unsafe int HyperLinkPreTranslateMessage(CHyperLink* link, tagMSG* pMsg)
    {
        // Each message is handed to the window at 200 as message 1031, with the message pointer as
        // lParam, before normal pre-translation runs.
        SendMessageW(*(int*)((nint)link + 200), 1031, 0, (int)pMsg);
        return CWndPreTranslateMessage((CWnd*)link, pMsg);
    }

    internal static unsafe AFX_MSGMAP* GetHyperLinkMessageMap(CHyperLink* link)
    {
        return GetHyperLinkThisMessageMap();
    }

    internal static unsafe void HyperLinkOnClicked(CHyperLink* link)
    {
        *(int*)((nint)link + 128) = 0;
        int bVisited;
        int result = HyperLinkGotoUrl(link, CStringGetString((ATL.CSimpleStringT*)((nint)link + 144)), 5);
        // Only results above 32 count as success. A result of 2 leads to a beep and an error
        // report, while 42 marks the link visited.
        bVisited = result > 32 ? 1 : 0;
        *(int*)((nint)link + 132) = bVisited;
        if (bVisited == 0)
        {
            // On failure it beeps with 48 (MB_ICONEXCLAMATION) and passes the result code to
            // HyperLinkReportError.
            MessageBeep(48U);
            HyperLinkReportError(link, result);
        }
        else
        {
            HyperLinkSetVisited(link, 1);
        }
    }

    internal static unsafe void HyperLinkOnMouseMove(CHyperLink* link, uint nFlags, CPoint point)
    {
        // Field 128 makes the hover setup run once per entry rather than on every move.
        // HyperLinkOnClicked clears it on click.
        if (*(int*)((nint)link + 128) == 0)
        {
            *(int*)((nint)link + 128) = 1;
            // A value of -1 at 136 means the underline font is applied on hover: the handle at
            // offset 4 of the font object at 148 is sent with message 48 and lParam 1.
            if (*(int*)((nint)link + 136) == -1)
            {
                void* hUnderlineFont;
                CHyperLink* underlineFont = (CHyperLink*)((nint)link + 148);
                if (underlineFont == null)
                {
                    hUnderlineFont = null;
                }
                else
                {
                    hUnderlineFont = (void*)(*(int*)((nint)underlineFont + 4));
                }
                SendMessageW(*(int*)((nint)link + 32), 48, (uint)hUnderlineFont, 1);
            }
            InvalidateRect(*(int*)((nint)link + 32), 0, 1);
            // Starts a 100 ms timer using the ID at 312. HyperLinkDestroyWindow kills the same ID.
            SetTimer(*(int*)((nint)link + 32), (uint)(*(int*)((nint)link + 312)), 100, null);
        }
        CWndDefault((CWnd*)link);
    }

    internal static unsafe int HyperLinkOnSetCursor(CHyperLink* link, CWnd* pWnd, uint nHitTest, uint message)
    {
        // A nonzero cursor handle at 164 is set and 1 is returned. Otherwise 0 is returned and
        // nothing else runs.
        uint hCursor = (uint)(*(int*)((nint)link + 164));
        if ((hCursor != 0U))
        {
            SetCursor(hCursor);
            return 1;
        }
        return 0;
    }

    internal static unsafe void HyperLinkSetVisited(CHyperLink* link, int bVisited)
    {
        *(int*)((nint)link + 132) = bVisited;
        // The value is stored even when no window exists, and the repaint happens only when one
        // does.
        if ((IsWindow(*(int*)((nint)link + 32))) != 0)
        {
            InvalidateRect(*(int*)((nint)link + 32), 0, 1);
        }
    }

    internal static unsafe void HyperLinkSetUnderline(CHyperLink* link, int nUnderline)
    {
        // Repeating the current value does nothing. Otherwise a value of 1 sends the font at 148,
        // any other value sends the font at 156, and the window is repainted.
        if (((*(int*)((nint)link + 136)) != nUnderline))
        {
            if ((IsWindow(*(int*)((nint)link + 32)) != 0))
            {
                void* hStdFont;
                CHyperLink* stdFont;
                if ((nUnderline == 1))
                {
                    void* hUnderlineFont;
                    CHyperLink* underlineFont = (CHyperLink*)((nint)link + 148);
                    if ((underlineFont == null))
                    {
                        hUnderlineFont = null;
                    }
                    else
                    {
                        hUnderlineFont = (void*)(*(int*)((nint)underlineFont + 4));
                    }
                    SendMessageW(*(int*)((nint)link + 32), 48, (uint)hUnderlineFont, 1);
                }
                else
                {
                    stdFont = (CHyperLink*)((nint)link + 156);
                    if ((stdFont == null))
                    {
                        hStdFont = null;
                    }
                    else
                    {
                        hStdFont = (void*)(*(int*)((nint)stdFont + 4));
                    }
                    SendMessageW(*(int*)((nint)link + 32), 48, (uint)hStdFont, 1);
                }
                InvalidateRect(*(int*)((nint)link + 32), 0, 1);
            }
            *(int*)((nint)link + 136) = nUnderline;
        }
    }

    internal static unsafe void HyperLinkSetAutoSize(CHyperLink* link, int bAutoSize)
    {
        *(int*)((nint)link + 140) = bAutoSize;
        if (((IsWindow(*(int*)((nint)link + 32))) != 0))
        {
            HyperLinkPositionWindow(link);
        }
    }

    /// <summary>
    /// If ProgressBarInit throws, constructed is still false and the finally block frees the 148
    /// bytes. A null allocation returns null.
    /// </summary>
    internal static unsafe CObject* CreateProgressBar()
    {
        CProgressBar* mem = (CProgressBar*)@new(148U);
        bool constructed = false;
        CProgressBar* bar;
        try
        {
            if ((mem != null))
            {
                bar = ProgressBarInit(mem);
            }
            else
            {
                bar = null;
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                ___CxxCallUnwindDelDtor((delegate*<void*, void>)(&CObjectOperatorDelete), (void*)mem);
            }
        }
        return (CObject*)bar;
    }

    internal static unsafe CRuntimeClass* GetProgressBarBaseClass()
    {
        return ProgressCtrlClass();
    }

    internal static unsafe AFX_MSGMAP* GetProgressBarMessageMap(CProgressBar* bar)
    {
        return GetProgressBarThisMessageMap();
    }

    internal static unsafe int ProgressBarSetText(CProgressBar* bar, char* strMessage)
    {
        // The text is stored at 124 first, and the bar is then resized to fit it. The result of
        // ProgressBarResize is returned.
        CStringAssign((ATL.CStringT*)((nint)bar + 124), strMessage);
        return ProgressBarResize(bar);
    }

    internal static unsafe int ProgressBarSetRange(CProgressBar* bar, int nLower, int nUpper, int nStep)
    {
        int hWnd;
        if (bar == null)
        {
            hWnd = 0;
        }
        else
        {
            hWnd = *(int*)((nint)bar + 32);
        }
        // A null bar or an invalid window returns 0 without sending anything.
        if ((IsWindow(hWnd) == 0))
        {
            return 0;
        }
        SendMessageW(*(int*)((nint)bar + 32), 1030, (uint)(nLower), nUpper);
        SendMessageW(*(int*)((nint)bar + 32), 1028, (uint)(nStep), 0);
        // The range is sent before the step, and 1 is returned whatever either message returns.
        return 1;
    }

    internal static unsafe int ProgressBarSetPos(CProgressBar* bar, int nPos)
    {
        int hWnd;
        if (bar == null)
        {
            hWnd = 0;
        }
        else
        {
            hWnd = *(int*)((nint)bar + 32);
        }
        if ((IsWindow(hWnd)) == 0)
        {
            return 0;
        }
        // 268435456 is WS_VISIBLE, passed to CWndModifyStyle before the position is set.
        CWndModifyStyle((CWnd*)bar, 0U, 268435456U, 0U);
        return SendMessageW(*(int*)((nint)bar + 32), 1026, (uint)(nPos), 0);
    }

    internal static unsafe int ProgressBarSetStep(CProgressBar* bar, int nStep)
    {
        int hWnd;
        if (bar == null)
        {
            hWnd = 0;
        }
        else
        {
            hWnd = *(int*)((nint)bar + 32);
        }
        if ((IsWindow(hWnd) == 0))
        {
            return 0;
        }
        // As in ProgressBarSetPos, the bar is made visible before the message is sent, and the
        // message result is returned.
        CWndModifyStyle((CWnd*)bar, 0U, 268435456U, 0U);
        return (int)(SendMessageW(*(int*)((nint)bar + 32), 1028, (uint)(nStep), 0));
    }

    internal static unsafe int ProgressBarStepIt(CProgressBar* bar)
    {
        int hWnd;
        if (bar == null)
        {
            hWnd = 0;
        }
        else
        {
            hWnd = *(int*)((nint)bar + 32);
        }
        if ((IsWindow(hWnd) == 0))
        {
            return 0;
        }
        // Advancing also makes the bar visible first, and the message result is returned.
        CWndModifyStyle((CWnd*)bar, 0U, 268435456U, 0U);
        return (SendMessageW(*(int*)((nint)bar + 32), 1029, 0U, 0));
    }

    internal static unsafe int ProgressBarOnEraseBkgnd(CProgressBar* bar, CDC* pDC)
    {
        // The bar is resized on every background erase, before default erasing runs.
        ProgressBarResize(bar);
        return CWndDefault((CWnd*)bar);
    }

    internal static unsafe void SetAthleteFinish(CAthlete* ath, LTime* t)
    {
        // The two 48-bit times are copied with Int48Copy, and the place is copied directly. The
        // next two methods do the same for the high-jump and final finishes.
        LTime* finish = &ath->Finish;
        Int48Copy(&finish->Time, &t->Time);
        Int48Copy(&finish->SplitTime, &t->SplitTime);
        finish->Place = t->Place;
    }

    internal static unsafe void SetAthleteHighJumpFinish(CAthlete* ath, LTime* t)
    {
        LTime* finish = &ath->HighJumpFinish;
        Int48Copy(&finish->Time, &t->Time);
        Int48Copy(&finish->SplitTime, &t->SplitTime);
        finish->Place = t->Place;
    }

    internal static unsafe void SetAthleteFinalFinish(CAthlete* ath, LTime* t)
    {
        LTime* finish = &ath->FinalFinish;
        Int48Copy(&finish->Time, &t->Time);
        Int48Copy(&finish->SplitTime, &t->SplitTime);
        finish->Place = t->Place;
    }

    /// <summary>
    /// Returns time so that assignments can be chained.
    /// </summary>
    internal static unsafe LTime* CopyTime(LTime* time, LTime* src)
    {
        Int48Copy(&time->Time, &src->Time);
        Int48Copy(&time->SplitTime, &src->SplitTime);
        time->Place = src->Place;
        return time;
    }

    internal static unsafe int GetRoundNumber(CLRound* rnd)
    {
        // Reads the int at offset 8 with no check. GetEventNumber below reads offset 4.
        return *(int*)((nint)rnd + 8);
    }

    internal static unsafe int GetEventNumber(CLEvent* evt)
    {
        return *(int*)((nint)evt + 4);
    }

    internal static unsafe void AddEditAthleteDlgDoDataExchange(CAddEditAthleteDlg* dlg, CDataExchange* pDX)
    {
        // Four controls are bound to dialog items, and four string members at 1864 to 1876 are
        // exchanged in a direction set by pDX.
        DDX_Control(pDX, 1274, (CWnd*)((nint)dlg + 528));
        DDX_Control(pDX, 1084, (CWnd*)((nint)dlg + 644));
        DDX_Control(pDX, 1273, (CWnd*)((nint)dlg + 1748));
        DDX_Text(pDX, 1259, (ATL.CStringT*)((nint)dlg + 1864));
        DDX_Text(pDX, 1257, (ATL.CStringT*)((nint)dlg + 1868));
        DDX_Text(pDX, 1262, (ATL.CStringT*)((nint)dlg + 1872));
        DDX_Text(pDX, 1270, (ATL.CStringT*)((nint)dlg + 1876));
        DDX_Control(pDX, 1275, (CWnd*)((nint)dlg + 1880));
    }

    internal static unsafe AFX_MSGMAP* GetAddEditAthleteDlgMessageMap(CAddEditAthleteDlg* dlg)
    {
        return GetAddEditAthleteDlgThisMessageMap();
    }

    internal static unsafe void leu(jk* arr)
    {
        // Each of these six wrappers passes its argument, cast, to the matching destroy routine.
        AffiliationArrayDestroy((AffiliationArray*)arr);
    }

    internal static unsafe void lev(jl* arr)
    {
        StringArrayDestroy((StringArray*)arr);
    }

    internal static unsafe void ley(jm* arr)
    {
        AffiliationArrayDestroy((AffiliationArray*)arr);
    }

    internal static unsafe void lfb(jn* arr)
    {
        StringArrayDestroy((StringArray*)arr);
    }

    internal static unsafe void lff(jo* arr)
    {
        EventArrayDestroy((EventArray*)arr);
    }

    internal static unsafe void lfi(jp* arr)
    {
        EventArrayDestroy((EventArray*)arr);
    }

    internal static unsafe void AddEditAthleteDlgOnComboSelChange(CAddEditAthleteDlg* dlg)
    {
        *(int*)((nint)dlg + 1996) = SendMessageW((HWND__*)(*(int*)((nint)dlg + 560)), 327, 0, 0);
    }

    internal static unsafe CLEvent* EventArrayElementAt(EventList* list, int i_index)
    {
        // Elements are 92 bytes apart, starting at the data pointer at offset 4, and the index is
        // not checked. Index 2 gives base + 184.
        return (CLEvent*)(i_index * 92 + *(int*)((nint)list + 4));
    }

    internal static unsafe void CopyStringArray(StringArray* arr, StringArray* src)
    {
        // Copying an array onto itself is skipped. Otherwise the size is set first so the
        // destination holds src's count before the elements are copied.
        if (((nint)arr != (nint)src))
        {
            StringArraySetSize(arr, src->m_nSize, -1);
            CopyStringElements(arr->m_pData, src->m_pData, src->m_nSize);
        }
    }

    internal static unsafe void SerializeStringArray(StringArray* arr, CArchive* ar)
    {
        // Storing writes the count and then the elements. Loading reads the count and resizes
        // before SerializeStringElements, which relies on m_nSize matching.
        if ((ar->m_nMode & 1) == 0)
        {
            CArchiveWriteCount(ar, (uint)arr->m_nSize);
        }
        else
        {
            StringArraySetSize(arr, (int)CArchiveReadCount(ar), -1);
        }
        SerializeStringElements(ar, arr->m_pData, arr->m_nSize);
    }

    internal static unsafe CLRound* RoundArrayGetAt(RoundArray* arr, int nIndex)
    {
        // Out-of-range indices throw. Elements are 152 bytes apart, so index 1 gives base + 152.
        if (nIndex >= 0 && nIndex < arr->m_nSize)
        {
            return (CLRound*)(nIndex * 152 + *(int*)((nint)arr + 4));
        }
        AfxThrowInvalidArgException();
        return null;
    }

    internal static unsafe void CopyAffiliationArray(AffiliationArray* arr, AffiliationArray* src)
    {
        if (((nint)arr != (nint)src))
        {
            // For this array the count is at offset 8 and the data pointer at offset 4. The
            // event-array routines below use the same layout.
            AffiliationArraySetSize(arr, *(int*)((nint)src + 8), -1);
            CopyAffiliationElements((CAffiliation*)*(int*)((nint)arr + 4), (CAffiliation*)*(int*)((nint)src + 4), *(int*)((nint)src + 8));
        }
    }

    internal static unsafe void SerializeAffiliationArray(AffiliationArray* arr, CArchive* ar)
    {
        if ((ar->m_nMode & 1) == 0)
        {
            CArchiveWriteCount(ar, (uint)(*(int*)((nint)arr + 8)));
        }
        else
        {
            AffiliationArraySetSize(arr, (int)CArchiveReadCount(ar), -1);
        }
        // The count is written or read before the elements, as in SerializeStringArray.
        SerializeAffiliationElements(ar, (CAffiliation*)*(int*)((nint)arr + 4), *(int*)((nint)arr + 8));
    }

    internal static unsafe int EventArrayGetSize(EventArray* arr)
    {
        return *(int*)((nint)arr + 8);
    }

    internal static unsafe void CopyEventArray(EventArray* arr, EventArray* src)
    {
        if (((nint)arr != (nint)src))
        {
            EventArraySetSize(arr, *(int*)((nint)src + 8), -1);
            CopyEventElements((CLEvent*)*(int*)((nint)arr + 4), (CLEvent*)*(int*)((nint)src + 4), *(int*)((nint)src + 8));
        }
    }

    internal static unsafe void SerializeEventArray(EventArray* arr, CArchive* ar)
    {
        if ((ar->m_nMode & 1) == 0)
        {
            CArchiveWriteCount(ar, (uint)(*(int*)((nint)arr + 8)));
        }
        else
        {
            EventArraySetSize(arr, (int)CArchiveReadCount(ar), -1);
        }
        SerializeEventElements(ar, (CLEvent*)*(int*)((nint)arr + 4), *(int*)((nint)arr + 8));
    }

    internal static unsafe CStringEx* StringArrayGetAt(StringArray* arr, int nIndex)
    {
        if (nIndex >= 0 && nIndex < arr->m_nSize)
        {
            // Elements are 4 bytes apart, and out-of-range indices throw.
            return (CStringEx*)(nIndex * 4 + *(int*)((nint)arr + 4));
        }
        AfxThrowInvalidArgException();
        return null;
    }

    /// <summary>
    /// Null pointers throw only when nCount is nonzero. delta is the byte distance from source to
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
            // For example, a destination 200 bytes after the source gives delta 200, and each
            // destination is its source plus 200.
            int delta = (int)((nint)pDest - (nint)pSrc);
            do
            {
                nCount = nCount - 1;
                CStringAssign((ATL.CStringT*)(delta + (nint)pSrc), (ATL.CStringT*)(pSrc));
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
        uint toRead, toWrite, size;
        CStringEx* readPos;
        if ((ar->m_nMode & 1) == 0)
        {
            toWrite = (uint)(nCount);
            uint chunk;
            CStringEx* writePos = pElements;
            if ((((uint)(nCount)) > 0U))
            {
                do
                {
                    int nChunk;
                    // Elements are 4 bytes each. The 536870911 cap keeps chunk << 2 at 2147483644
                    // bytes, and a short read throws with cause 3 as in SerializeCellIdElements.
                    if (toWrite >= 536870911U)
                    {
                        nChunk = 536870911;
                    }
                    else
                    {
                        nChunk = (int)toWrite;
                    }
                    chunk = (uint)(nChunk);
                    CArchiveWrite(ar, (void*)writePos, chunk << 2);
                    toWrite = toWrite - chunk;
                    writePos = (CStringEx*)((int)(chunk << 2) + (nint)writePos);
                }
                while (toWrite > 0U);
            }
        }
        else
        {
            toRead = (uint)(nCount);
            readPos = pElements;
            if ((((uint)(nCount)) > 0U))
            {
                do
                {
                    int nChunk;
                    if (toRead >= 536870911U)
                    {
                        nChunk = 536870911;
                    }
                    else
                    {
                        nChunk = (int)toRead;
                    }
                    uint chunk = (uint)(nChunk);
                    size = chunk << 2;
                    if (CArchiveRead(ar, (void*)readPos, size) != size)
                    {
                        AfxThrowArchiveException(3, 0);
                        break;
                    }
                    toRead = toRead - chunk;
                    readPos = (CStringEx*)((int)size + (nint)readPos);
                }
                while (toRead > 0U);
            }
        }
    }

    internal static unsafe void SetMarkAtGrow(MarkArray* arr, int nIndex, CMark* newElement)
    {
        // A negative index throws. An index at or past the size grows the array to nIndex + 1
        // first, so index 3 on a 2-element array gives 4 elements.
        if ((nIndex < 0))
        {
            AfxThrowInvalidArgException();
        }
        if (nIndex >= arr->m_nSize)
        {
            MarkArraySetSize(arr, nIndex + 1, -1);
        }
        // Elements are 32 bytes apart, so index 3 is at base + 96.
        CopyMark((CMark*)((nIndex << 5) + *(int*)((nint)arr + 4)), newElement);
    }
}
