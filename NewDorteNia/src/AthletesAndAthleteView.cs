/*
 * Copies, compares and stores athlete records and their parts (events, marks, splits, relay
 * entries), and handles the athlete dialogs and the athlete grid view. CopyAthlete copies scalars
 * and strings field by field and passes each embedded array to a Copy…Array helper, which resizes
 * the destination and then copies each element in turn. Every Serialize…Array helper writes or
 * reads the element count first and then moves the elements as raw bytes in chunks, so counts and
 * elements must stay in that order in the archive. The Compare… functions all take two items plus
 * an int and a pointer, so they can be chained for tie-breaking. The view handlers pass their work
 * to the view's document or to the global gScoreboards object.
 */
using ATL;

internal unsafe partial class Module1 {
    /// <summary>
    /// Returns dest so calls can be nested. Copying a record onto itself is skipped, so the
    /// Copy…Array helpers never resize an array that is also their source.
    /// </summary>
    internal static CAthlete* CopyAthlete(CAthlete* dest, CAthlete* ath) {
        if (dest != ath) {
            dest->HeatNum = ath->HeatNum;
            dest->Place = ath->Place;

            CStringAssign(&dest->Bib, &ath->Bib);
            dest->LaneNum = ath->LaneNum;

            CStringAssign(&dest->LastName, &ath->LastName);
            CStringAssign(&dest->FirstName, &ath->FirstName);

            // Affiliation, finish and mark structures are copied through their own helpers rather
            // than assigned whole, so strings and arrays inside them are copied through their own
            // routines.
            CopyAffiliation(&dest->Affils, &ath->Affils);
            CStringAssign(&dest->Nationality, &ath->Nationality);
            dest->Gender = ath->Gender;

            Int48Copy(&dest->Finish.Time, &ath->Finish.Time);
            Int48Copy(&dest->Finish.SplitTime, &ath->Finish.SplitTime);

            dest->Finish.Place = ath->Finish.Place;
            CStringAssign(&dest->IndivEventCode, &ath->IndivEventCode);
            // Each array copy resizes the destination to the source's size, so any extra elements
            // in dest are dropped.
            CopyAthleteEventsArray(&dest->Events, &ath->Events);
            CopyMarkArray(&dest->HistoricResults, &ath->HistoricResults);
            CopySplitArray(&dest->Predecessors, &ath->Predecessors);
            CopyMark(&dest->PreferredMark, &ath->PreferredMark);
            Int48Copy(&dest->HighJumpFinish.Time, &ath->HighJumpFinish.Time);
            Int48Copy(&dest->HighJumpFinish.SplitTime, &ath->HighJumpFinish.SplitTime);

            dest->HighJumpFinish.Place = ath->HighJumpFinish.Place;
            CopyMark(&dest->TrialHJMark, &ath->TrialHJMark);
            Int48Copy(&dest->FinalFinish.Time, &ath->FinalFinish.Time);
            Int48Copy(&dest->FinalFinish.SplitTime, &ath->FinalFinish.SplitTime);

            dest->FinalFinish.Place = ath->FinalFinish.Place;
            Int48Copy(&dest->SEvtFinish.Time, &ath->SEvtFinish.Time);
            Int48Copy(&dest->SEvtFinish.SplitTime, &ath->SEvtFinish.SplitTime);

            dest->SEvtFinish.Place = ath->SEvtFinish.Place;
            dest->HasSEvtFinish = ath->HasSEvtFinish;
            dest->HasHEHeat = ath->HasHEHeat;
            dest->TotalPoints = ath->TotalPoints;
            dest->GoalPoints = ath->GoalPoints;
            dest->Rule39_IAAF_Cat = ath->Rule39_IAAF_Cat;
            CStringAssign(&dest->SexParam, &ath->SexParam);
            CopyRelayAthleteArray(&dest->RecentItems, &ath->RecentItems);
            CopyStringArray(&dest->SEPoints, &ath->SEPoints);
            CStringAssign(&dest->ARR_CAU_PEN, &ath->ARR_CAU_PEN);
            dest->HasSEvtResults = ath->HasSEvtResults;
            // Flags is copied only when the source value is non-zero. A source with Flags 0 leaves
            // the destination's existing flags as they were.
            int flags = ath->Flags;
            if (flags != 0) {
                dest->Flags = flags;
            }
        }

        return dest;
    }

    /// <summary>
    /// Returns 1 only when the bib, last name, first name and affiliation are all empty. Every
    /// other field, such as times, points or lane, is ignored, so a record holding only a lane
    /// number still counts as empty.
    /// </summary>
    internal static int IsAthleteEmpty(CAthlete* ath) {
        if (CStringIsEmpty(&ath->Bib)) {
            if (CStringIsEmpty(&ath->LastName)) {
                if (CStringIsEmpty(&ath->FirstName)) {
                    if (IsAffiliationEmpty(&ath->Affils)) {
                        return 1;
                    }
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// Returns 1 for a match and 0 otherwise. The rule depends only on ath1's HasSEvtResults, so
    /// swapping the arguments can change the answer when only one record has that flag set.
    /// </summary>
    internal static int AthletesEqual(CAthlete* ath1, CAthlete* ath2) {
        // In this mode only nationality and last name are compared. Bib, first name, affiliation
        // and SexParam are not checked.
        if (ath1->HasSEvtResults != 0) {
            if (CStringCompare(&ath1->Nationality, CStringGetString(&ath2->Nationality)) == 0) {
                if (CStringCompare(&ath1->LastName, CStringGetString(&ath2->LastName)) == 0) {
                    return 1;
                }
            }

            return 0;
        }

        // Bib, last name and first name must all match before affiliations and SexParam are
        // checked. The first mismatch returns 0.
        if (!(CStringCompare(&ath1->Bib, CStringGetString(&ath2->Bib)) == 0 && CStringCompare(&ath1->LastName, CStringGetString(&ath2->LastName)) == 0 &&
                CStringCompare(&ath1->FirstName, CStringGetString(&ath2->FirstName)) == 0)) {
            return 0;
        }

        if (AffiliationsEqual(&ath1->Affils, &ath2->Affils) == 0) {
            return 0;
        }

        if (CStringCompare(&ath1->SexParam, CStringGetString(&ath2->SexParam)) != 0) {
            return 0;
        }

        return 1;
    }

    /// <summary>
    /// Casts its argument to MarkArray and destroys it. lok does the same for its argument type.
    /// </summary>
    internal static void loh(kq* array) {
        MarkArrayDestroy((MarkArray*)array);
    }

    internal static void lok(kr* array) {
        MarkArrayDestroy((MarkArray*)array);
    }

    /// <summary>
    /// Copies only AthNum and EventType, which is all CopyAthleteEventsElements copies per element.
    /// </summary>
    internal static CAthleteEvents* CopyAthleteEvents(CAthleteEvents* dest, CAthleteEvents* evts) {
        if (dest != evts) {
            dest->AthNum = evts->AthNum;
            dest->EventType = evts->EventType;
        }

        return dest;
    }

    /// <summary>
    /// Has no self-copy check. Copying a mark onto itself assigns each field its own value, so
    /// nothing changes.
    /// </summary>
    internal static CMark* CopyMark(CMark* dest, CMark* mrk) {
        dest->InCompType = mrk->InCompType;
        dest->CompCode = mrk->CompCode;
        dest->Auxiliary = mrk->Auxiliary;
        dest->Measurement = mrk->Measurement;
        CStringAssign(&dest->PreferredToStringMetric, &mrk->PreferredToStringMetric);
        return dest;
    }

    /// <summary>
    /// Returns a pointer to the string stored inside the mark, not a copy. Changing the string
    /// through it changes the mark, and the pointer is only usable while the mark exists.
    /// </summary>
    internal static CStringEx* GetMarkPreferredString(CMark* mark) {
        return &mark->PreferredToStringMetric;
    }

    /// <summary>
    /// Counts how many of InCompType, CompCode and Auxiliary hold -1, -2 or -3, so the result is 0
    /// to 3. For example, CompCode -2 with the other two at 5 gives 1.
    /// </summary>
    internal static int CountSpecialMarkCodes(CMark* mark) {
        int count = 0;
        int inCompType = mark->InCompType;
        if (inCompType == -3 || inCompType == -2 || inCompType == -1) {
            count = 1;
        }

        int compCode = mark->CompCode;
        if (compCode == -3 || compCode == -2 || compCode == -1) {
            count++;
        }

        int auxiliary = mark->Auxiliary;
        if (auxiliary == -3 || auxiliary == -2 || auxiliary == -1) {
            count++;
        }

        return count;
    }

    //2.54cm/inch
    //100.0cm/meter
    internal static void ConvertMarkMeasurement(CMark* mark, int eventType, int resultingMeasurementSystem) {
        double measurement = mark->Measurement;
        // Zero and negative measurements are left unchanged in either direction, so only values
        // greater than zero are converted.
        if (measurement > 0.0) {
            // With target system 1, meters are turned into centimeters and divided by 2.54 after a
            // small offset picked by event type. Example: 2.00 m becomes 200 cm; for event type
            // 8193 that gives (200 + 0.2) / 2.54 ≈ 78.82.
            if (resultingMeasurementSystem == 1) {
                measurement *= 100.0;
                mark->Measurement = measurement;
                // Event types 8193 and 8194 add 0.2 cm, the four types in the second group add 0.5
                // cm, and every other type falls through to add 1.0 cm.
                switch (eventType) {
                case 8193:
                case 8194:
                    mark->Measurement = (measurement + 0.2) / 2.54;
                    return;
                case 16387:
                case 16388:
                case 32777:
                case 32778:
                    mark->Measurement = (measurement + 0.5) / 2.54;
                    return;
                }

                // Default offset. The same 2.00 m mark becomes (200 + 1.0) / 2.54 ≈ 79.13 inches.
                // The value stored just above is replaced here.
                mark->Measurement = (measurement + 1.0) / 2.54;
            } else {
                // Any other target converts inches back to meters.
                mark->Measurement = measurement * 2.54 / 100.0;
            }
        }
    }

    /// <summary>
    /// Copies only the SplitMark and Pace strings and has no self-copy check.
    /// </summary>
    internal static CSplit* CopySplit(CSplit* dest, CSplit* split) {
        CStringAssign(&dest->SplitMark, &split->SplitMark);
        CStringAssign(&dest->Pace, &split->Pace);
        return dest;
    }

    /// <summary>
    /// Orders by last name, then first name, using StringCompareNoCase. The int and pointer
    /// parameters are unused and exist only to match the shared comparator signature.
    /// </summary>
    internal static int CompareAthleteNames(CAthlete* ath1, CAthlete* ath2, int other, void* pData) {
        int result = StringCompareNoCase(&ath1->LastName, CStringGetString(&ath2->LastName), -1);
        if (result == 0) {
            result = StringCompareNoCase(&ath1->FirstName, CStringGetString(&ath2->FirstName), -1);
        }

        return result;
    }

    /// <summary>
    /// Orders by ascending lane number: lane 2 before lane 5 returns -1, and equal lanes return 0.
    /// </summary>
    internal static int CompareAthleteLaneNumbers(CAthlete* ath1, CAthlete* ath2, int other, void* pData) {
        ushort laneNum = ath1->LaneNum;
        ushort laneNum2 = ath2->LaneNum;
        if (laneNum < laneNum2) {
            return -1;
        }

        return (uint)laneNum > (uint)laneNum2 ? 1 : 0;
    }

    /// <summary>
    /// Athletes with a place above zero come before those with zero or less. Placed athletes sort
    /// in ascending order, so place 3 against place 5 returns -1.
    /// </summary>
    internal static int CompareAthletePlaces(CAthlete* ath1, CAthlete* ath2, int other, void* pData) {
        int place1 = ath1->Place;
        if (place1 > 0 && ath2->Place <= 0) {
            return -1;
        }

        if (place1 <= 0 && ath2->Place > 0) {
            return 1;
        }

        int place2;
        // When both places are zero or below, the larger value comes first. For example, 0 against
        // -2 returns -1, so 0 sorts ahead of -2.
        if (place1 <= 0) {
            place2 = ath2->Place;
            if (place2 <= 0) {
                if (place1 > place2) {
                    return -1;
                }

                return place1 < place2 ? 1 : 0;
            }
        }

        place2 = ath2->Place;
        if (place1 < place2) {
            return -1;
        }

        return place1 > place2 ? 1 : 0;
    }

    /// <summary>
    /// Places decide first. Only equal places fall through to the performance comparison that
    /// breaks ties by heat.
    /// </summary>
    internal static int CompareAthletePlacesByRound(CAthlete* ath1, CAthlete* ath2, int other, void* pData) {
        int result = CompareAthletePlaces(ath1, ath2, other, pData);
        if (result == 0) {
            result = CompareAthletePerformances_BrkTiesWithHEPlace(ath1, ath2, -1, null);
        }

        return result;
    }

    /// <summary>
    /// Orders by affiliation code ignoring case, then falls back to last name and first name.
    /// </summary>
    internal static int CompareAthleteAffiliations(CAthlete* ath1, CAthlete* ath2, int other, void* pData) {
        int result = StringCompareNoCase(&ath1->Affils.AffiliationCode, CStringGetString(&ath2->Affils.AffiliationCode), -1);
        if (result == 0) {
            result = CompareAthleteNames(ath1, ath2, other, pData);
        }

        return result;
    }

    /// <summary>
    /// Starts from CompareAthletePerformances and breaks ties by heat only when at least one
    /// athlete has HasHEHeat set.
    /// </summary>
    internal static int CompareAthletePerformances_BrkTiesWithHEPlaceButNotHeatPlace(CAthlete* ath1, CAthlete* ath2, int other, void* pData) {
        int result = CompareAthletePerformances(ath1, ath2, -1, null);
        // The lower heat number comes first. Heats 1 and 2 give -1, heats 2 and 1 give 1, and
        // equal heats keep the tie of 0.
        if (result == 0 && (ath1->HasHEHeat != 0 || ath2->HasHEHeat != 0)) {
            int heatNum = ath1->HeatNum;
            int heatResult = (heatNum >= ath2->HeatNum) ? result : (-1);
            result = ((heatNum <= ath2->HeatNum) ? heatResult : 1);
        }

        return result;
    }

    /// <summary>
    /// Larger measurements come first: 7.5 against 7.2 returns -1. A negative mark sorts after any
    /// positive mark, and two negative marks are treated as equal.
    /// </summary>
    internal static int CompareHorizMarks(CMark* mark1, CMark* mark2, int other, void* pData) {
        double measurement = mark1->Measurement;
        int result;
        if (measurement < 0.0 && mark2->Measurement < 0.0) {
            result = 0;
        } else if (measurement > 0.0 && mark2->Measurement < 0.0) {
            result = -1;
        } else if (measurement < 0.0 && mark2->Measurement > 0.0) {
            result = 1;
        } else {
            double measurement2 = mark2->Measurement;
            if (measurement < measurement2) {
                result = 1;
            } else if (measurement > measurement2) {
                result = -1;
            } else {
                result = 0;
            }
        }

        return result;
    }

    /// <summary>
    /// Orders by ascending TotalPoints, so the lower total comes first. This is the reverse of
    /// CompareHorizMarks, where the larger value comes first.
    /// </summary>
    internal static int CompareAthletePoints(CAthlete* ath1, CAthlete* ath2, int other, void* pData) {
        double totalPoints = ath1->TotalPoints;
        double totalPoints2 = ath2->TotalPoints;
        if (totalPoints < totalPoints2) {
            return -1;
        }

        if (totalPoints > totalPoints2) {
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// Resizes the destination to the source's size and copies the elements. Passing the same array
    /// as both arguments does nothing.
    /// </summary>
    internal static void CopyAthleteEventsArray(AthleteEventsArray* array, AthleteEventsArray* src) {
        if (array != src) {
            AthleteEventsArraySetSize(array, src->m_nSize, -1);
            CopyAthleteEventsElements(array->m_pData, src->m_pData, src->m_nSize);
        }
    }

    /// <summary>
    /// Bit 1 of m_nMode set means the archive is loading. When storing, the element count is
    /// written first; when loading, it is read first and used to size the array.
    /// </summary>
    internal static void SerializeAthleteEventsArray(AthleteEventsArray* array, CArchive* ar) {
        if ((ar->m_nMode & 1) == 0) {
            CArchiveWriteCount(ar, (uint)array->m_nSize);
        } else {
            AthleteEventsArraySetSize(array, (int)CArchiveReadCount(ar), -1);
        }

        // When loading, the array was resized just above, so the raw element bytes are read into
        // storage of the right length.
        SerializeAthleteEventsElements(ar, array->m_pData, array->m_nSize);
    }

    /// <summary>
    /// Same resize-then-copy pattern as CopyAthleteEventsArray, applied to marks.
    /// </summary>
    internal static void CopyMarkArray(MarkArray* array, MarkArray* src) {
        if (array != src) {
            MarkArraySetSize(array, src->m_nSize, -1);
            CopyMarkElements(array->m_pData, src->m_pData, src->m_nSize);
        }
    }

    /// <summary>
    /// Same count-then-elements layout as SerializeAthleteEventsArray. Loading resizes the array
    /// from the stored count before the mark bytes are read.
    /// </summary>
    internal static void SerializeMarkArray(MarkArray* array, CArchive* ar) {
        if ((ar->m_nMode & 1) == 0) {
            CArchiveWriteCount(ar, (uint)array->m_nSize);
        } else {
            MarkArraySetSize(array, (int)CArchiveReadCount(ar), -1);
        }

        SerializeMarkElements(ar, array->m_pData, array->m_nSize);
    }

    /// <summary>
    /// Resizes the split array to the source's size, then copies each split's strings.
    /// </summary>
    internal static void CopySplitArray(SplitArray* array, SplitArray* src) {
        if (array != src) {
            SplitArraySetSize(array, src->m_nSize, -1);
            CopySplitElements(array->m_pData, src->m_pData, src->m_nSize);
        }
    }

    /// <summary>
    /// Stores or loads the split count, then the split elements, in that order.
    /// </summary>
    internal static void SerializeSplitArray(SplitArray* array, CArchive* ar) {
        if ((ar->m_nMode & 1) == 0) {
            CArchiveWriteCount(ar, (uint)array->m_nSize);
        } else {
            SplitArraySetSize(array, (int)CArchiveReadCount(ar), -1);
        }

        SerializeSplitElements(ar, array->m_pData, array->m_nSize);
    }

    /// <summary>
    /// Stores or loads the relay entry count, then the entries as raw bytes through
    /// SerializeRelayAthleteElements.
    /// </summary>
    internal static void SerializeRelayAthleteArray(RelayAthleteArray* array, CArchive* ar) {
        if ((ar->m_nMode & 1) == 0) {
            CArchiveWriteCount(ar, (uint)array->m_nSize);
        } else {
            RelayAthleteArraySetSize(array, (int)CArchiveReadCount(ar), -1);
        }

        SerializeRelayAthleteElements(ar, array->m_pData, array->m_nSize);
    }

    /// <summary>
    /// Has an empty body, so destroying an events entry releases nothing.
    /// </summary>
    internal static void AthleteEventsDestroy(CAthleteEvents* events) {
    }

    /// <summary>
    /// With nCount 0 it returns before the null checks, so null pointers are accepted for an empty
    /// copy.
    /// </summary>
    internal static void CopyAthleteEventsElements(CAthleteEvents* pDest, CAthleteEvents* pSrc, int nCount) {
        if (nCount != 0) {
            if (pDest == null || pSrc == null) {
                AfxThrowInvalidArgException();
            }

            // The destination is reached through a fixed byte offset from the moving source
            // pointer, so each step copies one element to the matching slot.
            long offset = (byte*)pDest - (byte*)pSrc;
            do {
                nCount--;
                CopyAthleteEvents((CAthleteEvents*)(offset + (byte*)pSrc), pSrc);
                pSrc = &pSrc[1];
            } while (nCount != 0);
        }
    }

    /// <summary>
    /// Moves elements as raw 12-byte blocks. A null pointer is rejected only when there is
    /// something to move.
    /// </summary>
    internal static void SerializeAthleteEventsElements(CArchive* ar, CAthleteEvents* pElements, int nCount) {
        if (nCount != 0 && pElements == null) {
            AfxThrowInvalidArgException();
        }

        if ((ar->m_nMode & 1) == 0) {
            uint remaining = (uint)nCount;
            // Each chunk holds at most 178,956,970 elements, which is 2,147,483,640 bytes, so
            // every byte count fits in an int for the pointer step.
            for (CAthleteEvents* pPrev = pElements; remaining > 0; remaining -= ((remaining < 178956970u) ? remaining : 178956970u)) {
                uint nMax = ((remaining < 178956970u) ? remaining : 178956970u) * 12;
                CArchiveWrite(ar, pPrev, nMax);
                pPrev = (CAthleteEvents*)(unchecked((int)nMax) + (byte*)pPrev);
            }
        } else {
            uint remaining = (uint)nCount;
            CAthleteEvents* pCur = pElements;
            while (remaining > 0) {
                uint chunk = ((remaining < 178956970u) ? remaining : 178956970u);
                uint nBytes = (chunk * 12);
                // A short read throws an archive exception, so a truncated stream stops the load
                // instead of leaving part of the elements unfilled.
                if (CArchiveRead(ar, pCur, nBytes) != nBytes) {
                    AfxThrowArchiveException(3, 0);
                }

                remaining -= chunk;
                pCur = ((CAthleteEvents*)(unchecked((int)nBytes) + (byte*)pCur));
            }
        }
    }

    /// <summary>
    /// A negative index throws. An index at or past the end grows the array first: with size 3,
    /// index 5 makes the size 6.
    /// </summary>
    internal static void SetStringAtGrow(StringArray* array, int nIndex, CStringEx* newElement) {
        if (nIndex < 0) {
            AfxThrowInvalidArgException();
        }

        if (nIndex >= array->m_nSize) {
            StringArraySetSize(array, nIndex + 1, -1);
        }

        CStringAssign(array->m_pData + nIndex, newElement);
    }

    /// <summary>
    /// Returns a pointer into the array's storage after a bounds check. An index outside 0 to
    /// size-1 throws an invalid-argument exception.
    /// </summary>
    internal static CMark* MarkArrayGetAt(MarkArray* array, int nIndex) {
        if (nIndex >= 0 && nIndex < array->m_nSize) {
            return array->m_pData + nIndex;
        }

        AfxThrowInvalidArgException();
        return null;
    }

    internal static void CopyMarkElements(CMark* pDest, CMark* pSrc, int nCount) {
        if (nCount != 0) {
            if (pDest == null || pSrc == null) {
                AfxThrowInvalidArgException();
            }

            // The destination is addressed as an offset from the moving source pointer; the arrays
            // are walked front to back, one CMark at a time through CopyMark.
            long offset = (byte*)pDest - (byte*)pSrc;
            do {
                nCount--;
                CopyMark((CMark*)(offset + (byte*)pSrc), pSrc);
                pSrc = &pSrc[1];
            } while (nCount != 0);
        }
    }

    /// <summary>
    /// Marks are written and read as raw 32-byte blocks. The chunk limit of 67,108,863 elements
    /// keeps each chunk at 2,147,483,616 bytes, which fits in an int.
    /// </summary>
    internal static void SerializeMarkElements(CArchive* ar, CMark* pElements, int nCount) {
        if (nCount != 0 && pElements == null) {
            AfxThrowInvalidArgException();
        }

        if ((ar->m_nMode & 1) == 0) {
            uint remaining = (uint)nCount;
            for (CMark* pPrev = pElements; remaining > 0; remaining -= ((remaining < 67108863u) ? remaining : 67108863u)) {
                uint nMax = ((remaining < 67108863u) ? remaining : 67108863u) * 32;
                CArchiveWrite(ar, pPrev, nMax);
                pPrev = (CMark*)(unchecked((int)nMax) + (byte*)pPrev);
            }
        } else {
            uint remaining = (uint)nCount;
            CMark* pCur = pElements;
            while (remaining > 0) {
                uint chunk = ((remaining < 67108863u) ? remaining : 67108863u);
                uint nBytes = (chunk * 32);
                if (CArchiveRead(ar, pCur, nBytes) != nBytes) {
                    // Same short-read rule as the other element readers: fewer bytes than
                    // requested throws.
                    AfxThrowArchiveException(3, 0);
                }

                remaining -= chunk;
                pCur = ((CMark*)(unchecked((int)nBytes) + (byte*)pCur));
            }
        }
    }

    /// <summary>
    /// Copies splits front to back through CopySplit. A count of 0 skips the null checks.
    /// </summary>
    internal static void CopySplitElements(CSplit* pDest, CSplit* pSrc, int nCount) {
        if (nCount != 0) {
            if (pDest == null || pSrc == null) {
                AfxThrowInvalidArgException();
            }

            long offset = (byte*)pDest - (byte*)pSrc;
            do {
                nCount--;
                CopySplit((CSplit*)(offset + (byte*)pSrc), pSrc);
                pSrc = &pSrc[1];
            } while (nCount != 0);
        }
    }

    /// <summary>
    /// Splits use the same 12-byte element size and chunk limit as the athlete event entries above.
    /// </summary>
    internal static void SerializeSplitElements(CArchive* ar, CSplit* pElements, int nCount) {
        if (nCount != 0 && pElements == null) {
            AfxThrowInvalidArgException();
        }

        if ((ar->m_nMode & 1) == 0) {
            uint remaining = (uint)nCount;
            for (CSplit* pPrev = pElements; remaining > 0; remaining -= ((remaining < 178956970u) ? remaining : 178956970u)) {
                uint nMax = ((remaining < 178956970u) ? remaining : 178956970u) * 12;
                CArchiveWrite(ar, pPrev, nMax);
                pPrev = (CSplit*)(unchecked((int)nMax) + (byte*)pPrev);
            }
        } else {
            uint remaining = (uint)nCount;
            CSplit* pCur = pElements;
            while (remaining > 0) {
                uint chunk = ((remaining < 178956970u) ? remaining : 178956970u);
                uint nBytes = (chunk * 12);
                if (CArchiveRead(ar, pCur, nBytes) != nBytes) {
                    AfxThrowArchiveException(3, 0);
                }

                remaining -= chunk;
                pCur = ((CSplit*)(unchecked((int)nBytes) + (byte*)pCur));
            }
        }
    }

    /// <summary>
    /// Relay entries are 28 bytes each. 76,695,844 elements is 2,147,483,632 bytes, the largest
    /// whole-element chunk that fits in an int.
    /// </summary>
    internal static void SerializeRelayAthleteElements(CArchive* ar, CRelayAthlete* pElements, int nCount) {
        if (nCount != 0 && pElements == null) {
            AfxThrowInvalidArgException();
        }

        if ((ar->m_nMode & 1) == 0) {
            uint remaining = (uint)nCount;
            for (CRelayAthlete* pPrev = pElements; remaining > 0; remaining -= ((remaining < 76695844u) ? remaining : 76695844u)) {
                uint nMax = ((remaining < 76695844u) ? remaining : 76695844u) * 28;
                CArchiveWrite(ar, pPrev, nMax);
                pPrev = (CRelayAthlete*)(unchecked((int)nMax) + (byte*)pPrev);
            }
        } else {
            uint remaining = (uint)nCount;
            CRelayAthlete* pCur = pElements;
            while (remaining > 0) {
                uint chunk = ((remaining < 76695844u) ? remaining : 76695844u);
                uint nBytes = (chunk * 28);
                if (CArchiveRead(ar, pCur, nBytes) != nBytes) {
                    AfxThrowArchiveException(3, 0);
                }

                remaining -= chunk;
                pCur = ((CRelayAthlete*)(unchecked((int)nBytes) + (byte*)pCur));
            }
        }
    }

    /// <summary>
    /// Same bounds-checked pointer access as MarkArrayGetAt, for doubles.
    /// </summary>
    internal static double* DoubleArrayGetAt(DoubleArray* array, int nIndex) {
        if (nIndex >= 0 && nIndex < array->m_nSize) {
            return array->m_pData + nIndex;
        }

        AfxThrowInvalidArgException();
        return null;
    }

    internal static CRuntimeClass* GetAthleteMoreInfoDlgBaseClass() {
        return DialogClass();
    }

    internal static void AthleteMoreInfoDlgDoDataExchange(CAthleteMoreInfoDlg* dlg, CDataExchange* pDX) {
    }

    internal static AFX_MSGMAP* GetAthleteMoreInfoDlgMessageMap(CAthleteMoreInfoDlg* dlg) {
        return GetAthleteMoreInfoDlgThisMessageMap();
    }

    /// <summary>
    /// This handler and each of the following ones through lro only set m_bEdited to 1, recording
    /// that the dialog's content changed.
    /// </summary>
    internal static void lra(CAthleteMoreInfoDlg* dlg) {
        dlg->m_bEdited = 1;
    }

    internal static void lrb(CAthleteMoreInfoDlg* dlg) {
        dlg->m_bEdited = 1;
    }

    internal static void lrc(CAthleteMoreInfoDlg* dlg) {
        dlg->m_bEdited = 1;
    }

    internal static void lrd(CAthleteMoreInfoDlg* dlg) {
        dlg->m_bEdited = 1;
    }

    internal static void lre(CAthleteMoreInfoDlg* dlg) {
        dlg->m_bEdited = 1;
    }

    internal static void lrf(CAthleteMoreInfoDlg* dlg) {
        dlg->m_bEdited = 1;
    }

    internal static void lrg(CAthleteMoreInfoDlg* dlg) {
        dlg->m_bEdited = 1;
    }

    internal static void lrh(CAthleteMoreInfoDlg* dlg) {
        dlg->m_bEdited = 1;
    }

    internal static void lri(CAthleteMoreInfoDlg* dlg) {
        dlg->m_bEdited = 1;
    }

    internal static void lrj(CAthleteMoreInfoDlg* dlg) {
        dlg->m_bEdited = 1;
    }

    internal static void lrk(CAthleteMoreInfoDlg* dlg) {
        dlg->m_bEdited = 1;
    }

    internal static void lrl(CAthleteMoreInfoDlg* dlg) {
        dlg->m_bEdited = 1;
    }

    internal static void lrm(CAthleteMoreInfoDlg* dlg) {
        dlg->m_bEdited = 1;
    }

    internal static void lrn(CAthleteMoreInfoDlg* dlg) {
        dlg->m_bEdited = 1;
    }

    internal static void lro(CAthleteMoreInfoDlg* dlg) {
        dlg->m_bEdited = 1;
    }

    /// <summary>
    /// Binds two radio groups and one text field to dialog members, using the control IDs passed to
    /// each DDX call.
    /// </summary>
    internal static void AthleteNumberingDlgDoDataExchange(CAthleteNumberingDlg* dlg, CDataExchange* pDX) {
        DDX_Radio(pDX, 1302, &dlg->m_UseOptions);
        DDX_Radio(pDX, 1136, &dlg->m_LQ);
        DDX_Text(pDX, 1299, &dlg->m_SequenceNumberStarter);
    }

    internal static AFX_MSGMAP* GetAthleteNumberingDlgMessageMap(CAthleteNumberingDlg* dlg) {
        return GetAthleteNumberingDlgThisMessageMap();
    }

    internal static int FormViewGetAccChild(CFormView* view, tagVARIANT varChild, IDispatch** ppdispChild) {
        return CWndGetAccChild((CWnd*)view, varChild, ppdispChild);
    }

    /// <summary>
    /// Stores the child count through the out pointer and returns 0 whatever the count is.
    /// </summary>
    internal static int FormViewGetAccChildCount(CFormView* view, int* pcountChildren) {
        *pcountChildren = CWndGetAccChildCount((CWnd*)view);
        return 0;
    }

    internal static int FormViewGetAccName(CFormView* view, tagVARIANT varChild, char** pszName) {
        return CWndGetAccName((CWnd*)view, varChild, pszName);
    }

    /// <summary>
    /// Moves varChild from last to second position to match the order CWndAccLocation expects.
    /// </summary>
    internal static int FormViewAccLocation(CFormView* view, int* pxLeft, int* pyTop, int* pcxWidth, int* pcyHeight, tagVARIANT varChild) {
        return CWndAccLocation((CWnd*)view, varChild, pxLeft, pyTop, pcxWidth, pcyHeight);
    }

    internal static int FormViewAccHitTest(CFormView* view, int xLeft, int yTop, tagVARIANT* pvarChild) {
        return CWndAccHitTest((CWnd*)view, xLeft, yTop, pvarChild);
    }

    /// <summary>
    /// Allocates 1296 bytes for the view and initializes them. If allocation gives null, the result
    /// is null without calling the initializer.
    /// </summary>
    internal static CObject* CreateAthleteView() {
        CAthleteView* view = (CAthleteView*)@new(1296u);
        CAthleteView* result;
        try {
            if (view != null) {
                result = AthleteViewInit(view);
            } else {
                result = null;
            }
        } catch {
            CObjectOperatorDelete(view);
            throw;
        }

        return (CObject*)result;
    }

    internal static CRuntimeClass* GetAthleteViewBaseClass() {
        return FormViewClass();
    }

    internal static AFX_MSGMAP* GetAthleteViewMessageMap(CAthleteView* view) {
        return GetAthleteViewThisMessageMap();
    }

    internal static void AthleteViewDoDataExchange(CAthleteView* view, CDataExchange* pDX) {
        DDX_Control(pDX, 1091, (CWnd*)&view->m_Grid);
    }

    internal static void AthleteViewOnDraw(CAthleteView* view, CDC* pDC) {
    }

    internal static int AthleteViewOnPreparePrinting(CAthleteView* view, CPrintInfo* pInfo) {
        return CViewDoPreparePrinting((CView*)view, pInfo);
    }

    internal static void AthleteViewOnBeginPrinting(CAthleteView* view, CDC* pDC, CPrintInfo* pInfo) {
    }

    internal static void AthleteViewOnEndPrinting(CAthleteView* view, CDC* pDC, CPrintInfo* pInfo) {
    }

    /// <summary>
    /// Only hints 3, 4, 7 and 8 rebuild the grid. Any other hint leaves it unchanged.
    /// </summary>
    internal static void AthleteViewOnUpdate(CAthleteView* view, CView* pSender, int lHint, CObject* pHint) {
        switch (lHint) {
        case 3:
        case 4:
        case 7:
        case 8: {
            CDorteNiaDoc* dorteNiaDoc = view->m_dorteNiaDoc;
            CGridCtrl* grid = &view->m_Grid;
            // The grid gets one more row than the number of athletes passing the parent frame's
            // gender and type filters. The parent frame must be a CAthleteViewFrm for these filter
            // reads.
            GridSetRowCount(grid, DorteNiaDocCountAthletes(dorteNiaDoc, (ushort)GetAthleteGenderFilter((CAthleteViewFrm*)CWndGetParentFrame((CWnd*)view)), (ushort)GetAthleteTypeFilter((CAthleteViewFrm*)CWndGetParentFrame((CWnd*)view))) + 1);
            AthleteViewFillGrid(view);
            // Setting the selection range to -1 on every bound clears it after the refill.
            GridSetSelectedRange(grid, -1, -1, -1, -1, 0, 1);
            break;
        }
        }
    }

    /// <summary>
    /// Casts its argument to RoundArray and destroys it. ltr does the same for its argument type.
    /// </summary>
    internal static void ltq(kx* array) {
        RoundArrayDestroy((RoundArray*)array);
    }

    internal static void ltr(ky* array) {
        RoundArrayDestroy((RoundArray*)array);
    }

    /// <summary>
    /// Destroys the dialog's window through CDialogDestroy.
    /// </summary>
    internal static void FinishlynxDatabaseNotificationDlgClose(CFinishlynxDatabaseNotificationDlg* dlg) {
        CDialogDestroy((CDialog*)dlg);
    }

    /// <summary>
    /// System command 61536 is dropped here. Every other command goes to default window handling.
    /// </summary>
    internal static void AthleteViewOnSysCommand(CAthleteView* view, uint nID, int lParam) {
        if (nID != 61536) {
            CWndDefault((CWnd*)view);
        }
    }

    internal static void AthleteViewUndo(CAthleteView* view) {
        DorteNiaDocUndoPaste(view->m_dorteNiaDoc);
    }

    internal static void AthleteViewCopy(CAthleteView* view) {
        DorteNiaDocCopyAthletes(view->m_dorteNiaDoc);
    }

    /// <summary>
    /// Same as AthleteViewCopy, except the document separates athlete fields with the given
    /// character; AthleteViewCopyComma passes a comma.
    /// </summary>
    internal static void AthleteViewCopySemicolon(CAthleteView* view) {
        DorteNiaDocCopyAthletesWithSeparator(view->m_dorteNiaDoc, ';');
    }

    internal static void AthleteViewCopyComma(CAthleteView* view) {
        DorteNiaDocCopyAthletesWithSeparator(view->m_dorteNiaDoc, ',');
    }

    internal static void AthleteViewPaste(CAthleteView* view) {
        DorteNiaDocPasteAthletes(view->m_dorteNiaDoc);
    }

    /// <summary>
    /// Flips GoSoonShown on the global scoreboards object. Nothing happens when gScoreboards is
    /// null, which each scoreboard handler below also checks.
    /// </summary>
    internal static void AthleteViewToggleOvertimes(CAthleteView* view) {
        if (gScoreboards != null) {
            byte show = ((gScoreboards->GoSoonShown != 0) ? ((byte)0) : ((byte)1));
            ScoreboardsSetGoSoonShown(gScoreboards, show != 0);
        }
    }

    internal static void AthleteViewToggleNextEvent(CAthleteView* view) {
        if (gScoreboards != null) {
            byte show = ((gScoreboards->StandardShown != 0) ? ((byte)0) : ((byte)1));
            ScoreboardsSetStandardShown(gScoreboards, show != 0);
        }
    }

    /// <summary>
    /// Asks the scoreboards object to refresh; it does nothing when gScoreboards is null.
    /// </summary>
    internal static void AthleteViewScoreboardRefresh(CAthleteView* view) {
        if (gScoreboards != null) {
            ScoreboardsRequestRefresh(gScoreboards);
        }
    }

    /// <summary>
    /// Clears the heat on the scoreboards, passing null for all three heat arguments.
    /// </summary>
    internal static void AthleteViewScoreboardClear(CAthleteView* view) {
        if (gScoreboards != null) {
            ScoreboardsClearHeat(gScoreboards, null, null, null);
        }
    }

    /// <summary>
    /// Same count-then-elements layout as the other Serialize…Array helpers, used for rounds.
    /// </summary>
    internal static void SerializeRoundArray(RoundArray* array, CArchive* ar) {
        if ((ar->m_nMode & 1) == 0) {
            CArchiveWriteCount(ar, (uint)array->m_nSize);
        } else {
            RoundArraySetSize(array, (int)CArchiveReadCount(ar), -1);
        }

        SerializeRoundElements(ar, array->m_pData, array->m_nSize);
    }
}
