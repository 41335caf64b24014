using ATL;

internal unsafe partial class Module1 {
    internal static CAthlete* CopyAthlete(CAthlete* a, CAthlete* ath) {
        // Copying a record onto itself is skipped so the string and array copies below never read
        // from what they are overwriting.
        if (a != ath) {
            a->HeatNum = ath->HeatNum;
            a->Place = ath->Place;

            CStringAssign(&a->Bib, &ath->Bib);
            a->LaneNum = ath->LaneNum;

            CStringAssign(&a->LastName, &ath->LastName);
            CStringAssign(&a->FirstName, &ath->FirstName);

            CopyAffiliation(&a->Affils, &ath->Affils);
            CStringAssign(&a->Nationality, &ath->Nationality);
            a->Gender = ath->Gender;

            Int48Copy(&a->Finish.Wind, &ath->Finish.Wind);
            Int48Copy(&a->Finish.SplitTime, &ath->Finish.SplitTime);

            a->Finish.Place = ath->Finish.Place;
            CStringAssign(&a->IndivEventCode, &ath->IndivEventCode);
            CopyAthleteEventsArray(&a->Events, &ath->Events);
            CopyMarkArray(&a->HistoricResults, &ath->HistoricResults);
            CopySplitArray(&a->Predecessors, &ath->Predecessors);
            CopyMark(&a->PreferredMark, &ath->PreferredMark);
            Int48Copy(&a->HighJumpFinish.Wind, &ath->HighJumpFinish.Wind);
            Int48Copy(&a->HighJumpFinish.SplitTime, &ath->HighJumpFinish.SplitTime);

            a->HighJumpFinish.Place = ath->HighJumpFinish.Place;
            CopyMark(&a->TrialHJMark, &ath->TrialHJMark);
            Int48Copy(&a->FinalFinish.Wind, &ath->FinalFinish.Wind);
            Int48Copy(&a->FinalFinish.SplitTime, &ath->FinalFinish.SplitTime);

            a->FinalFinish.Place = ath->FinalFinish.Place;
            Int48Copy(&a->SEvtFinish.Wind, &ath->SEvtFinish.Wind);
            Int48Copy(&a->SEvtFinish.SplitTime, &ath->SEvtFinish.SplitTime);

            a->SEvtFinish.Place = ath->SEvtFinish.Place;
            a->HasSEvtFinish = ath->HasSEvtFinish;
            a->HasHEHeat = ath->HasHEHeat;
            a->TotalPoints = ath->TotalPoints;
            a->GoalPoints = ath->GoalPoints;
            a->Rule39_IAAF_Cat = ath->Rule39_IAAF_Cat;
            CStringAssign(&a->SexParam, &ath->SexParam);
            CopyRelayAthleteArray(&a->RecentItems, &ath->RecentItems);
            CopyStringArray(&a->SEPoints, &ath->SEPoints);
            CStringAssign(&a->ARR_CAU_PEN, &ath->ARR_CAU_PEN);
            a->HasSEvtResults = ath->HasSEvtResults;
            int num = ath->Flags;
            // Flags are copied only when the source has some set; a zero source leaves the
            // destination's flags unchanged, unlike every other field.
            if (num != 0) {
                a->Flags = num;
            }
        }

        return a;
    }

    /// <summary>
    /// Returns 1 only when Bib, both names and the affiliations all pass their checks; any failure
    /// gives 0.
    /// </summary>
    internal static int IsAthleteEmpty(CAthlete* a) {
        if (CStringIsEmpty(&a->Bib)) {
            if (CStringIsEmpty(&a->LastName)) {
                if (CStringIsEmpty(&a->FirstName)) {
                    if (IsAffiliationEmpty(&a->Affils)) {
                        return 1;
                    }
                }
            }
        }

        return 0;
    }

    internal static int AthletesEqual(CAthlete* a, CAthlete* evt) {
        // Records with SEvt results match on nationality and last name alone; the bib, first name,
        // affiliation and sex checks below apply only to the others.
        if (a->HasSEvtResults != 0) {
            if (CStringCompare(&a->Nationality, CStringGetString(&evt->Nationality)) == 0) {
                if (CStringCompare(&a->LastName, CStringGetString(&evt->LastName)) == 0) {
                    return 1;
                }
            }

            return 0;
        }

        if (!(CStringCompare(&a->Bib, CStringGetString(&evt->Bib)) == 0 && CStringCompare(&a->LastName, CStringGetString(&evt->LastName)) == 0 &&
                CStringCompare(&a->FirstName, CStringGetString(&evt->FirstName)) == 0)) {
            return 0;
        }

        if (AffiliationsEqual(&a->Affils, &evt->Affils) == 0) {
            return 0;
        }

        if (CStringCompare(&a->SexParam, CStringGetString(&evt->SexParam)) != 0) {
            return 0;
        }

        return 1;
    }

    internal static void loh(kq* array) {
        MarkArrayDestroy((MarkArray*)array);
    }

    internal static void lok(kr* array) {
        MarkArrayDestroy((MarkArray*)array);
    }

    internal static CAthleteEvents* CopyAthleteEvents(CAthleteEvents* a, CAthleteEvents* evts) {
        if (a != evts) {
            a->AthNum = evts->AthNum;
            a->EventType = evts->EventType;
        }

        return a;
    }

    internal static CMark* CopyMark(CMark* a, CMark* mrk) {
        a->InCompType = mrk->InCompType;
        a->CompCode = mrk->CompCode;
        a->Auxiliary = mrk->Auxiliary;
        a->Measurement = mrk->Measurement;
        CStringAssign(&a->PreferredToStringMetric, &mrk->PreferredToStringMetric);
        return a;
    }

    internal static CStringEx* GetMarkPreferredString(CMark* mark) {
        return &mark->PreferredToStringMetric;
    }

    internal static int CountSpecialMarkCodes(CMark* a) {
        int count = 0;
        int inCompType = a->InCompType;
        // Counts how many of the three mark codes hold one of the values -1, -2 or -3; the result
        // ranges from 0 to 3.
        if (inCompType == -3 || inCompType == -2 || inCompType == -1) {
            count = 1;
        }

        int compCode = a->CompCode;
        if (compCode == -3 || compCode == -2 || compCode == -1) {
            count++;
        }

        int auxiliary = a->Auxiliary;
        if (auxiliary == -3 || auxiliary == -2 || auxiliary == -1) {
            count++;
        }

        return count;
    }

    //2.54cm/inch
    //100.0cm/meter
    internal static void ConvertMarkMeasurement(CMark* a, int eventType, int resultingMeasurementSystem) {
        // Only positive measurements are converted; zero and negative values (no mark or a special
        // result) are left as they are.
        double num = a->Measurement;
        if (num > 0.0) {
            // Target 1 converts meters to inches: the value is first scaled to centimeters, then a
            // per-event amount of centimeters is added before dividing by 2.54. E.g. 2.00 m in
            // event 8193 becomes (200 + 0.2) / 2.54 = 78.82.
            if (resultingMeasurementSystem == 1) {
                num *= 100.0;
                // Measurement holds the centimeter value here only briefly; every path below
                // overwrites it with the inch result.
                a->Measurement = num;
                switch (eventType) {
                case 8193:
                case 8194:
                    a->Measurement = (num + 0.2) / 2.54;
                    return;
                case 16387:
                case 16388:
                case 32777:
                case 32778:
                    a->Measurement = (num + 0.5) / 2.54;
                    return;
                }

                // Event types not listed above get a full 1.0 cm added before conversion, e.g.
                // 7.00 m becomes (700 + 1.0) / 2.54 = 276.0.
                a->Measurement = (num + 1.0) / 2.54;
            } else {
                // Any other target converts inches back to meters.
                a->Measurement = num * 2.54 / 100.0;
            }
        }
    }

    internal static CSplit* CopySplit(CSplit* a, CSplit* mrk) {
        CStringAssign(&a->SplitMark, &mrk->SplitMark);
        CStringAssign(&a->Pace, &mrk->Pace);
        return a;
    }

    internal static int CompareAthleteNames(CAthlete* ath1, CAthlete* ath2, int other, void* pData) {
        int num = StringCompareNoCase(&ath1->LastName, CStringGetString(&ath2->LastName), -1);
        if (num == 0) {
            num = StringCompareNoCase(&ath1->FirstName, CStringGetString(&ath2->FirstName), -1);
        }

        return num;
    }

    internal static int CompareAthleteLaneNumbers(CAthlete* ath1, CAthlete* ath2, int other, void* pData) {
        ushort laneNum = ath1->LaneNum;
        ushort laneNum2 = ath2->LaneNum;
        if (laneNum < laneNum2) {
            return -1;
        }

        // Lanes compare as unsigned values in ascending order.
        return (uint)laneNum > (uint)laneNum2 ? 1 : 0;
    }

    /// <summary>
    /// Athletes with a positive place sort ahead of those with none. Among two non-positive places
    /// the larger value comes first, so 0 sorts before -1; positive places sort in ascending order.
    /// </summary>
    internal static int CompareAthletePlaces(CAthlete* ath1, CAthlete* ath2, int other, void* pData) {
        int num = ath1->Place;
        if (num > 0 && ath2->Place <= 0) {
            return -1;
        }

        if (num <= 0 && ath2->Place > 0) {
            return 1;
        }

        int num2;
        if (num <= 0) {
            num2 = ath2->Place;
            if (num2 <= 0) {
                if (num > num2) {
                    return -1;
                }

                return num < num2 ? 1 : 0;
            }
        }

        num2 = ath2->Place;
        if (num < num2) {
            return -1;
        }

        return num > num2 ? 1 : 0;
    }

    internal static int CompareAthletePlacesByRound(CAthlete* ath1, CAthlete* ath2, int other, void* pData) {
        int num = CompareAthletePlaces(ath1, ath2, other, pData);
        if (num == 0) {
            num = CompareAthletePerformances_BrkTiesWithHEPlace(ath1, ath2, -1, null);
        }

        return num;
    }

    internal static int CompareAthleteAffiliations(CAthlete* ath1, CAthlete* ath2, int other, void* pData) {
        int num = StringCompareNoCase(&ath1->Affils.AffiliationCode, CStringGetString(&ath2->Affils.AffiliationCode), -1);
        if (num == 0) {
            num = CompareAthleteNames(ath1, ath2, other, pData);
        }

        return num;
    }

    internal static int CompareAthletePerformances_BrkTiesWithHEPlaceButNotHeatPlace(CAthlete* ath1, CAthlete* ath2, int other, void* pData) {
        int num = CompareAthletePerformances(ath1, ath2, -1, null);
        // A tie in performance is broken by heat number only when either athlete has an HE heat;
        // the lower heat number sorts first.
        if (num == 0 && (ath1->HasHEHeat != 0 || ath2->HasHEHeat != 0)) {
            int heatNum = ath1->HeatNum;
            int num2 = (heatNum >= ath2->HeatNum) ? num : (-1);
            num = ((heatNum <= ath2->HeatNum) ? num2 : 1);
        }

        return num;
    }

    /// <summary>
    /// Larger positive marks sort first; any negative mark sorts after a positive one, and two
    /// negatives compare equal. A zero mark falls through to the plain numeric comparison.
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
    /// Points sort in ascending order, so the lowest total comes first.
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

    internal static void CopyAthleteEventsArray(AthleteEventsArray* a, AthleteEventsArray* src) {
        if (a != src) {
            AthleteEventsArraySetSize(a, src->m_nSize, -1);
            CopyAthleteEventsElements(a->m_pData, src->m_pData, src->m_nSize);
        }
    }

    internal static void SerializeAthleteEventsArray(AthleteEventsArray* a, CArchive* A_0) {
        // Bit 1 of m_nMode marks a loading archive; when it is clear the element count is written
        // first, otherwise it is read back and the array is resized to it before the raw elements
        // are read into its buffer.
        if ((A_0->m_nMode & 1) == 0) {
            CArchiveWriteCount(A_0, (uint)a->m_nSize);
        } else {
            uint num = CArchiveReadCount(A_0);
            AthleteEventsArraySetSize(a, (int)num, -1);
        }

        SerializeAthleteEventsElements(A_0, a->m_pData, a->m_nSize);
    }

    internal static void CopyMarkArray(MarkArray* a, MarkArray* src) {
        if (a != src) {
            MarkArraySetSize(a, src->m_nSize, -1);
            CopyMarkElements(a->m_pData, src->m_pData, src->m_nSize);
        }
    }

    internal static void SerializeMarkArray(MarkArray* a, CArchive* A_0) {
        if ((A_0->m_nMode & 1) == 0) {
            CArchiveWriteCount(A_0, (uint)a->m_nSize);
        } else {
            uint num = CArchiveReadCount(A_0);
            MarkArraySetSize(a, (int)num, -1);
        }

        SerializeMarkElements(A_0, a->m_pData, a->m_nSize);
    }

    internal static void CopySplitArray(SplitArray* a, SplitArray* src) {
        if (a != src) {
            SplitArraySetSize(a, src->m_nSize, -1);
            CopySplitElements(a->m_pData, src->m_pData, src->m_nSize);
        }
    }

    internal static void SerializeSplitArray(SplitArray* a, CArchive* A_0) {
        if ((A_0->m_nMode & 1) == 0) {
            CArchiveWriteCount(A_0, (uint)a->m_nSize);
        } else {
            uint num = CArchiveReadCount(A_0);
            SplitArraySetSize(a, (int)num, -1);
        }

        SerializeSplitElements(A_0, a->m_pData, a->m_nSize);
    }

    internal static void SerializeRelayAthleteArray(RelayAthleteArray* a, CArchive* A_0) {
        if ((A_0->m_nMode & 1) == 0) {
            CArchiveWriteCount(A_0, (uint)a->m_nSize);
        } else {
            uint num = CArchiveReadCount(A_0);
            RelayAthleteArraySetSize(a, (int)num, -1);
        }

        SerializeRelayAthleteElements(A_0, a->m_pData, a->m_nSize);
    }

    internal static void AthleteEventsDestroy(CAthleteEvents* events) {
    }

    internal static void CopyAthleteEventsElements(CAthleteEvents* pDest, CAthleteEvents* pSrc, int nCount) {
        if (nCount != 0) {
            if (pDest == null || pSrc == null) {
                AfxThrowInvalidArgException();
            }

            // The byte distance between the two arrays is computed once, so each destination
            // element is found by adding it to the advancing source pointer.
            long num = (byte*)pDest - (byte*)pSrc;
            do {
                nCount--;
                CopyAthleteEvents((CAthleteEvents*)(num + (byte*)pSrc), pSrc);
                pSrc = &pSrc[1];
            } while (nCount != 0);
        }
    }

    internal static void SerializeAthleteEventsElements(CArchive* ar, CAthleteEvents* pElements, int nCount) {
        if (nCount != 0 && pElements == null) {
            AfxThrowInvalidArgException();
        }

        if ((ar->m_nMode & 1) == 0) {
            uint num = (uint)nCount;
            // Chunks of at most 178956970 elements so that count * 12 bytes fits in a uint and in
            // a positive int; 178956970 * 12 = 2147483640.
            for (CAthleteEvents* pPrev = pElements; num > 0; num -= (((uint)num < 178956970u) ? ((uint)num) : 178956970u)) {
                uint nMax = (uint)((((uint)num < 178956970u) ? ((uint)num) : 178956970u) * 12);
                CArchiveWrite(ar, pPrev, nMax);
                pPrev = (CAthleteEvents*)(void*)(unchecked((int)nMax) + (byte*)pPrev);
            }
        } else {
            uint num2 = (uint)nCount;
            CAthleteEvents* ptr = pElements;
            while (num2 > 0) {
                uint num3 = (((uint)num2 < 178956970u) ? ((uint)num2) : 178956970u);
                uint num4 = (num3 * 12);
                // A short read means the archive ended before the stored element count was
                // satisfied, so it is raised as an archive exception instead of leaving part of
                // the array unfilled.
                if (CArchiveRead(ar, ptr, num4) != num4) {
                    AfxThrowArchiveException(3, 0);
                }

                num2 -= num3;
                ptr = ((CAthleteEvents*)(void*)(unchecked((int)num4) + (byte*)ptr));
            }
        }
    }

    internal static void SetStringAtGrow(StringArray* a, int nIndex, CStringEx* newElement) {
        if (nIndex < 0) {
            AfxThrowInvalidArgException();
        }

        // Writing past the end grows the array to nIndex + 1, so any index from 0 upward is
        // accepted; only negatives throw.
        if (nIndex >= a->m_nSize) {
            StringArraySetSize(a, nIndex + 1, -1);
        }

        CStringAssign(a->m_pData + nIndex, newElement);
    }

    /// <summary>
    /// Reading is bounds-checked; an index outside 0 to m_nSize - 1 throws instead of growing the
    /// array.
    /// </summary>
    internal static CMark* MarkArrayGetAt(MarkArray* a, int nIndex) {
        if (nIndex >= 0 && nIndex < a->m_nSize) {
            return a->m_pData + nIndex;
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
            long num = (byte*)pDest - (byte*)pSrc;
            do {
                nCount--;
                CopyMark((CMark*)(num + (byte*)pSrc), pSrc);
                pSrc = &pSrc[1];
            } while (nCount != 0);
        }
    }

    internal static void SerializeMarkElements(CArchive* ar, CMark* pElements, int nCount) {
        if (nCount != 0 && pElements == null) {
            AfxThrowInvalidArgException();
        }

        if ((ar->m_nMode & 1) == 0) {
            uint num = (uint)nCount;
            // Chunks of at most 67108863 elements so that count * 32 bytes stays within a uint;
            // e.g. 67108863 * 32 = 2147483616, just under 2^31, which also keeps the unchecked int
            // cast of the byte count non-negative when advancing the pointer.
            for (CMark* pPrev = pElements; num > 0; num -= (((uint)num < 67108863u) ? ((uint)num) : 67108863u)) {
                uint nMax = (uint)((((uint)num < 67108863u) ? ((uint)num) : 67108863u) * 32);
                CArchiveWrite(ar, pPrev, nMax);
                pPrev = (CMark*)(void*)(unchecked((int)nMax) + (byte*)pPrev);
            }
        } else {
            uint num2 = (uint)nCount;
            CMark* ptr = pElements;
            while (num2 > 0) {
                uint num3 = (((uint)num2 < 67108863u) ? ((uint)num2) : 67108863u);
                uint num4 = (num3 * 32);
                if (CArchiveRead(ar, ptr, num4) != num4) {
                    AfxThrowArchiveException(3, 0);
                }

                num2 -= num3;
                ptr = ((CMark*)(void*)(unchecked((int)num4) + (byte*)ptr));
            }
        }
    }

    internal static void CopySplitElements(CSplit* pDest, CSplit* pSrc, int nCount) {
        if (nCount != 0) {
            if (pDest == null || pSrc == null) {
                AfxThrowInvalidArgException();
            }

            long num = (byte*)pDest - (byte*)pSrc;
            do {
                nCount--;
                CopySplit((CSplit*)(num + (byte*)pSrc), pSrc);
                pSrc = &pSrc[1];
            } while (nCount != 0);
        }
    }

    internal static void SerializeSplitElements(CArchive* ar, CSplit* pElements, int nCount) {
        if (nCount != 0 && pElements == null) {
            AfxThrowInvalidArgException();
        }

        if ((ar->m_nMode & 1) == 0) {
            uint num = (uint)nCount;
            // Same 12-byte chunking as for CAthleteEvents: 178956970 * 12 = 2147483640 keeps each
            // byte count below 2^31.
            for (CSplit* pPrev = pElements; num > 0; num -= (((uint)num < 178956970u) ? ((uint)num) : 178956970u)) {
                uint nMax = (uint)((((uint)num < 178956970u) ? ((uint)num) : 178956970u) * 12);
                CArchiveWrite(ar, pPrev, nMax);
                pPrev = (CSplit*)(void*)(unchecked((int)nMax) + (byte*)pPrev);
            }
        } else {
            uint num2 = (uint)nCount;
            CSplit* ptr = pElements;
            while (num2 > 0) {
                uint num3 = (((uint)num2 < 178956970u) ? ((uint)num2) : 178956970u);
                uint num4 = (num3 * 12);
                if (CArchiveRead(ar, ptr, num4) != num4) {
                    AfxThrowArchiveException(3, 0);
                }

                num2 -= num3;
                ptr = ((CSplit*)(void*)(unchecked((int)num4) + (byte*)ptr));
            }
        }
    }

    internal static void SerializeRelayAthleteElements(CArchive* ar, CRelayAthlete* pElements, int nCount) {
        if (nCount != 0 && pElements == null) {
            AfxThrowInvalidArgException();
        }

        if ((ar->m_nMode & 1) == 0) {
            uint num = (uint)nCount;
            // Chunks of at most 76695844 elements so that count * 28 bytes stays below 2^31;
            // 76695844 * 28 = 2147483632.
            for (CRelayAthlete* pPrev = pElements; num > 0; num -= (((uint)num < 76695844u) ? ((uint)num) : 76695844u)) {
                uint nMax = (uint)((((uint)num < 76695844u) ? ((uint)num) : 76695844u) * 28);
                CArchiveWrite(ar, pPrev, nMax);
                pPrev = (CRelayAthlete*)(void*)(unchecked((int)nMax) + (byte*)pPrev);
            }
        } else {
            uint num2 = (uint)nCount;
            CRelayAthlete* ptr = pElements;
            while (num2 > 0) {
                uint num3 = (((uint)num2 < 76695844u) ? ((uint)num2) : 76695844u);
                uint num4 = (num3 * 28);
                if (CArchiveRead(ar, ptr, num4) != num4) {
                    AfxThrowArchiveException(3, 0);
                }

                num2 -= num3;
                ptr = ((CRelayAthlete*)(void*)(unchecked((int)num4) + (byte*)ptr));
            }
        }
    }

    internal static double* DoubleArrayGetAt(DoubleArray* a, int nIndex) {
        if (nIndex >= 0 && nIndex < a->m_nSize) {
            return a->m_pData + nIndex;
        }

        AfxThrowInvalidArgException();
        return null;
    }

    internal static CRuntimeClass* GetAthleteMoreInfoDlgBaseClass() {
        return DialogClass();
    }

    internal static void AthleteMoreInfoDlgDoDataExchange(CAthleteMoreInfoDlg* a, CDataExchange* pDX) {
    }

    internal static AFX_MSGMAP* GetAthleteMoreInfoDlgMessageMap(CAthleteMoreInfoDlg* dlg) {
        return GetAthleteMoreInfoDlgThisMessageMap();
    }

    internal static void lra(CAthleteMoreInfoDlg* dlg) {
        // Each of these handlers only marks the dialog as edited; they differ only in which
        // control change they are wired to.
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

    internal static void AthleteNumberingDlgDoDataExchange(CAthleteNumberingDlg* a, CDataExchange* pDX) {
        DDX_Radio(pDX, 1302, &a->m_UseOptions);
        DDX_Radio(pDX, 1136, &a->m_LQ);
        DDX_Text(pDX, 1299, &a->m_SequenceNumberStarter);
    }

    internal static AFX_MSGMAP* GetAthleteNumberingDlgMessageMap(CAthleteNumberingDlg* dlg) {
        return GetAthleteNumberingDlgThisMessageMap();
    }

    internal static int FormViewGetAccChild(CFormView* a, tagVARIANT varChild, IDispatch** ppdispChild) {
        return CWndGetAccChild((CWnd*)a, varChild, ppdispChild);
    }

    internal static int FormViewGetAccChildCount(CFormView* a, int* pcountChildren) {
        *pcountChildren = CWndGetAccChildCount((CWnd*)a);
        return 0;
    }

    internal static int FormViewGetAccName(CFormView* a, tagVARIANT varChild, char** pszName) {
        return CWndGetAccName((CWnd*)a, varChild, pszName);
    }

    internal static int FormViewAccLocation(CFormView* a, int* pxLeft, int* pyTop, int* pcxWidth, int* pcyHeight, tagVARIANT varChild) {
        return CWndAccLocation((CWnd*)a, varChild, pxLeft, pyTop, pcxWidth, pcyHeight);
    }

    internal static int FormViewAccHitTest(CFormView* a, int xLeft, int yTop, tagVARIANT* pvarChild) {
        return CWndAccHitTest((CWnd*)a, xLeft, yTop, pvarChild);
    }

    internal static CObject* CreateAthleteView() {
        // The view is allocated raw and then constructed; if construction throws, the memory is
        // released before rethrowing. A failed allocation returns null.
        CAthleteView* ptr = (CAthleteView*)@new(1296u);
        CAthleteView* result;
        try {
            if (ptr != null) {
                result = AthleteViewInit(ptr);
            } else {
                result = null;
            }
        } catch {
            CObjectOperatorDelete(ptr);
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

    internal static void AthleteViewDoDataExchange(CAthleteView* a, CDataExchange* pDX) {
        DDX_Control(pDX, 1091, (CWnd*)&a->m_Grid);
    }

    internal static void AthleteViewOnDraw(CAthleteView* view, CDC* pDC) {
    }

    internal static int AthleteViewOnPreparePrinting(CAthleteView* a, CPrintInfo* pInfo) {
        return CViewDoPreparePrinting((CView*)a, pInfo);
    }

    internal static void AthleteViewOnBeginPrinting(CAthleteView* view, CDC* pDC, CPrintInfo* pInfo) {
    }

    internal static void AthleteViewOnEndPrinting(CAthleteView* view, CDC* pDC, CPrintInfo* pInfo) {
    }

    internal static void AthleteViewOnUpdate(CAthleteView* a, CView* pSender, int lHint, CObject* pHint) {
        // Only update hints 3, 4, 7 and 8 rebuild the grid; any other hint leaves the view
        // untouched.
        switch (lHint) {
        case 3:
        case 4:
        case 7:
        case 8: {
            CDorteNiaDoc* dorteNiaDoc = a->m_dorteNiaDoc;
            CGridCtrl* ptr = (CGridCtrl*)&a->m_Grid;
            // One extra row is added to the count returned from the document, for the header row.
            GridSetRowCount(ptr, DorteNiaDocCountAthletes(dorteNiaDoc, (ushort)GetAthleteGenderFilter((CAthleteViewFrm*)CWndGetParentFrame((CWnd*)a)), (ushort)GetAthleteTypeFilter((CAthleteViewFrm*)CWndGetParentFrame((CWnd*)a))) + 1);
            AthleteViewFillGrid(a);
            GridSetSelectedRange(ptr, -1, -1, -1, -1, 0, 1);
            break;
        }
        }
    }

    internal static void ltq(kx* array) {
        RoundArrayDestroy((RoundArray*)array);
    }

    internal static void ltr(ky* array) {
        RoundArrayDestroy((RoundArray*)array);
    }

    internal static void FinishlynxDatabaseNotificationDlgClose(CFinishlynxDatabaseNotificationDlg* dlg) {
        CDialogDestroy((CDialog*)dlg);
    }

    internal static void AthleteViewOnSysCommand(CAthleteView* view, uint nID, int lParam) {
        // Command 61536 skips the call that other command IDs trigger.
        if (nID != 61536) {
            CWndDefault((CWnd*)view);
        }
    }

    internal static void AthleteViewUndo(CAthleteView* a) {
        DorteNiaDocUndoPaste(a->m_dorteNiaDoc);
    }

    internal static void AthleteViewCopy(CAthleteView* a) {
        DorteNiaDocCopyAthletes(a->m_dorteNiaDoc);
    }

    internal static void AthleteViewCopySemicolon(CAthleteView* a) {
        DorteNiaDocCopyAthletesWithSeparator(a->m_dorteNiaDoc, ';');
    }

    internal static void AthleteViewCopyComma(CAthleteView* a) {
        DorteNiaDocCopyAthletesWithSeparator(a->m_dorteNiaDoc, ',');
    }

    internal static void AthleteViewPaste(CAthleteView* a) {
        DorteNiaDocPasteAthletes(a->m_dorteNiaDoc);
    }

    internal static void AthleteViewToggleOvertimes(CAthleteView* view) {
        // The scoreboard handlers do nothing when no scoreboard object exists.
        if (gScoreboards != null) {
            // Flips the current GoSoon display state: shown becomes hidden, hidden becomes shown.
            byte b = ((gScoreboards->GoSoonShown != 0) ? ((byte)0) : ((byte)1));
            ScoreboardsSetGoSoonShown(gScoreboards, b != 0);
        }
    }

    internal static void AthleteViewToggleNextEvent(CAthleteView* view) {
        if (gScoreboards != null) {
            // Flips the Standard display state in the same way.
            byte b = ((gScoreboards->StandardShown != 0) ? ((byte)0) : ((byte)1));
            ScoreboardsSetStandardShown(gScoreboards, b != 0);
        }
    }

    internal static void AthleteViewScoreboardRefresh(CAthleteView* view) {
        if (gScoreboards != null) {
            ScoreboardsRequestRefresh(gScoreboards);
        }
    }

    internal static void AthleteViewScoreboardClear(CAthleteView* view) {
        if (gScoreboards != null) {
            ScoreboardsClearHeat(gScoreboards, null, null, null);
        }
    }

    internal static void SerializeRoundArray(RoundArray* a, CArchive* A_0) {
        if ((A_0->m_nMode & 1) == 0) {
            CArchiveWriteCount(A_0, (uint)a->m_nSize);
        } else {
            uint num = CArchiveReadCount(A_0);
            RoundArraySetSize(a, (int)num, -1);
        }

        SerializeRoundElements(A_0, a->m_pData, a->m_nSize);
    }
}
