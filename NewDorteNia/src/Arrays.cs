// The record arrays' SetSize, RemoveAt and destructors, and the records' destructors that they
// run on the elements they drop.
internal unsafe partial class Module1 {
	/// <summary>
	/// CArray::SetSize over data +4, size +8, capacity +12 and grow step +16. New elements start
	/// zeroed, which is every record's empty state; dropped ones go through destroy. A grow step of
	/// -1 keeps the array's own; a step of 0 grows by an eighth of the size, at least 4 and at most
	/// 1024 elements.
	/// </summary>
	static void ArraySetSize(void* a, int newSize, int growBy, int elementSize, delegate*<byte*, void> destroy) {
		if (newSize < 0) AfxThrowInvalidArgException();
		byte* p = (byte*)a;
		if (growBy >= 0) *(int*)(p + 16) = growBy;
		byte* data = (byte*)*(int*)(p + 4);
		int size = *(int*)(p + 8), capacity = *(int*)(p + 12);
		if (destroy != null) for (int i = newSize; i < size; i++) destroy(data + i * elementSize);
		if (newSize == 0) {
			delete(data);
			*(int*)(p + 4) = 0;
			*(int*)(p + 12) = 0;
		} else if (newSize > capacity) {
			int step = *(int*)(p + 16);
			if (step == 0) step = size / 8 < 4 ? 4 : size / 8 > 1024 ? 1024 : size / 8;
			int newCapacity = newSize > capacity + step ? newSize : capacity + step;
			byte* grown = (byte*)@new((uint)(newCapacity * elementSize));
			if (size > 0) memmove(grown, data, (uint)(size * elementSize));
			delete(data);
			*(int*)(p + 4) = (int)grown;
			*(int*)(p + 12) = newCapacity;
		} else {
			for (int i = size * elementSize; i < newSize * elementSize; i++) data[i] = 0;
		}
		*(int*)(p + 8) = newSize;
	}

	/// <summary>
	/// CArray::RemoveAt: the elements after the removed ones move down. A range outside the array
	/// throws.
	/// </summary>
	static void ArrayRemoveAt(void* a, int index, int count, int elementSize, delegate*<byte*, void> destroy) {
		byte* p = (byte*)a;
		int size = *(int*)(p + 8);
		if (index < 0 || count < 0 || index + count > size) AfxThrowInvalidArgException();
		byte* data = (byte*)*(int*)(p + 4);
		if (destroy != null) for (int i = index; i < index + count; i++) destroy(data + i * elementSize);
		memmove(data + index * elementSize, data + (index + count) * elementSize, (uint)((size - index - count) * elementSize));
		for (int i = (size - count) * elementSize; i < size * elementSize; i++) data[i] = 0;
		*(int*)(p + 8) = size - count;
	}

	static void DestroyString(byte* s) => CStringDestroy((ATL.CStringT*)s);
	static void DestroyMark(byte* m) => CStringDestroy((ATL.CStringT*)(m + 24));
	static void DestroySplit(byte* s) { CStringDestroy((ATL.CStringT*)(s + 4)); CStringDestroy((ATL.CStringT*)(s + 8)); }
	static void DestroyAffiliation(byte* a) { CStringDestroy((ATL.CStringT*)(a + 4)); CStringDestroy((ATL.CStringT*)(a + 8)); CStringDestroy((ATL.CStringT*)(a + 12)); }
	static void DestroyRelayAthlete(byte* r) { CStringDestroy((ATL.CStringT*)(r + 4)); CStringDestroy((ATL.CStringT*)(r + 12)); CStringDestroy((ATL.CStringT*)(r + 16)); }
	static void DestroyRound(byte* r) => CStringDestroy((ATL.CStringT*)(r + 4));
	static void DestroyEvent(byte* e) { RoundArrayDestroy((gk*)(e + 48)); AffiliationArrayDestroy((gl*)(e + 72)); }
	static void DestroyHeat(byte* h) { CStringDestroy((ATL.CStringT*)(h + 16)); CStringDestroy((ATL.CStringT*)(h + 20)); DoubleArrayDestroy((gh*)(h + 40)); AthleteArrayDestroy((gi*)(h + 64)); }
	static void DestroyAthlete(byte* p) {
		var a = (CAthlete*)p;
		foreach (var s in new[] { &a->Bib, &a->LastName, &a->FirstName, &a->Nationality, &a->IndivEventCode, &a->SexParam,
				&a->ARR_CAU_PEN, &a->PreferredMark.PreferredToStringMetric, &a->TrialHJMark.PreferredToStringMetric })
			CStringDestroy((ATL.CStringT*)s);
		DestroyAffiliation((byte*)&a->Affils);
		AthleteEventsArrayDestroy(&a->Events);
		SplitArrayDestroy(&a->Predecessors);
		MarkArrayDestroy(&a->HistoricResults);
		RelayAthleteArrayDestroy(&a->RecentItems);
		StringArrayDestroy(&a->SEPoints);
	}

	internal static void IntArraySetSize(fn* a, int newSize, int growBy) => ArraySetSize(a, newSize, growBy, 4, null);
	internal static void ElemPosArraySetSize(go* a, int newSize, int growBy) => ArraySetSize(a, newSize, growBy, 32, null);
	internal static void StringArraySetSize(gd* a, int newSize, int growBy) => ArraySetSize(a, newSize, growBy, 4, &DestroyString);
	internal static void MarkArraySetSize(ge* a, int newSize, int growBy) => ArraySetSize(a, newSize, growBy, 32, &DestroyMark);
	internal static void AthleteArraySetSize(gi* a, int newSize, int growBy) => ArraySetSize(a, newSize, growBy, 376, &DestroyAthlete);
	internal static void AffiliationArraySetSize(gl* a, int newSize, int growBy) => ArraySetSize(a, newSize, growBy, 56, &DestroyAffiliation);
	internal static void EventArraySetSize(gm* a, int newSize, int growBy) => ArraySetSize(a, newSize, growBy, 92, &DestroyEvent);
	internal static void SeedInfoArraySetSize(gp* a, int newSize, int growBy) => ArraySetSize(a, newSize, growBy, 28, null);
	internal static void MultiEventArraySetSize(gr* a, int newSize, int growBy) => ArraySetSize(a, newSize, growBy, 4, null);
	internal static void RelayAthleteArraySetSize(gg* a, int newSize, int growBy) => ArraySetSize(a, newSize, growBy, 28, &DestroyRelayAthlete);
	internal static void AthleteEventsArraySetSize(gc* a, int newSize, int growBy) => ArraySetSize(a, newSize, growBy, 12, null);
	internal static void SplitArraySetSize(gf* a, int newSize, int growBy) => ArraySetSize(a, newSize, growBy, 12, &DestroySplit);
	internal static void RoundArraySetSize(gk* a, int newSize, int growBy) => ArraySetSize(a, newSize, growBy, 152, &DestroyRound);
	internal static void ShortArraySetSize(gb* a, int newSize, int growBy) => ArraySetSize(a, newSize, growBy, 2, null);
	internal static void UIntArraySetSize(gq* a, int newSize, int growBy) => ArraySetSize(a, newSize, growBy, 4, null);
	internal static void DoubleArraySetSize(gh* a, int newSize, int growBy) => ArraySetSize(a, newSize, growBy, 8, null);
	internal static void PlacePointsArraySetSize(gn* a, int newSize, int growBy) => ArraySetSize(a, newSize, growBy, 12, null);
	internal static void HeatArraySetSize(gj* a, int newSize, int growBy) => ArraySetSize(a, newSize, growBy, 88, &DestroyHeat);

	internal static void RoundArrayRemoveAt(gk* a, int index, int count) => ArrayRemoveAt(a, index, count, 152, &DestroyRound);
	internal static void EventArrayRemoveAt(gm* a, int index, int count) => ArrayRemoveAt(a, index, count, 92, &DestroyEvent);

	internal static void IntArrayDestroy(fn* a) => IntArraySetSize(a, 0, -1);
	internal static void StringArrayDestroy(gd* a) => StringArraySetSize(a, 0, -1);
	internal static void AffiliationArrayDestroy(gl* a) => AffiliationArraySetSize(a, 0, -1);
	internal static void EventArrayDestroy(gm* a) => EventArraySetSize(a, 0, -1);
	internal static void SeedInfoArrayDestroy(gp* a) => SeedInfoArraySetSize(a, 0, -1);
	internal static void AthleteArrayDestroy(gi* a) => AthleteArraySetSize(a, 0, -1);
	internal static void AthleteEventsArrayDestroy(gc* a) => AthleteEventsArraySetSize(a, 0, -1);
	internal static void MarkArrayDestroy(ge* a) => MarkArraySetSize(a, 0, -1);
	internal static void SplitArrayDestroy(gf* a) => SplitArraySetSize(a, 0, -1);
	internal static void RelayAthleteArrayDestroy(gg* a) => RelayAthleteArraySetSize(a, 0, -1);
	internal static void RoundArrayDestroy(gk* a) => RoundArraySetSize(a, 0, -1);
	internal static void ShortArrayDestroy(gb* a) => ShortArraySetSize(a, 0, -1);
	internal static void UIntArrayDestroy(gq* a) => UIntArraySetSize(a, 0, -1);
	internal static void DoubleArrayDestroy(gh* a) => DoubleArraySetSize(a, 0, -1);
	internal static void PlacePointsArrayDestroy(gn* a) => PlacePointsArraySetSize(a, 0, -1);
	internal static void HeatArrayDestroy(gj* a) => HeatArraySetSize(a, 0, -1);
}
