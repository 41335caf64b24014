// The record arrays' SetSize, RemoveAt and destructors, and the records' destructors that they
// run on the elements they drop.
internal unsafe partial class Module1 {
	/// <summary>
	/// CArray::SetSize over data +4, size +8, capacity +12 and grow step +16. New elements start
	/// zeroed, which is every record's empty state; dropped ones go through destroy. A grow step of
	/// -1 keeps the array's own; a step of 0 grows by an eighth of the size, at least 4 and at most
	/// 1024 elements.
	/// </summary>
	static void ArraySetSize(void* array, int newSize, int growBy, int elementSize, delegate*<byte*, void> destroy) {
		// A negative size throws before anything is read or changed, so the array keeps its
		// elements.
		if (newSize < 0) AfxThrowInvalidArgException();
		byte* p = (byte*)array;
		// The step is stored before any growth, so a grow later in this same call already uses it;
		// -1 skips the store.
		if (growBy >= 0) *(int*)(p + 16) = growBy;
		byte* data = (byte*)*(int*)(p + 4);
		int size = *(int*)(p + 8), capacity = *(int*)(p + 12);
		// Only a shrink runs this loop (growing leaves newSize >= size), and it runs before the
		// buffer is freed or the size is written. Shrinking within capacity leaves the dropped
		// slots' bytes in place; the zeroing branch below clears them if the size grows back over
		// them.
		if (destroy != null) for (int i = newSize; i < size; i++) destroy(data + i * elementSize);
		// A size of 0 frees the buffer instead of keeping its capacity.
		if (newSize == 0) {
			delete(data);
			*(int*)(p + 4) = 0;
			*(int*)(p + 12) = 0;
		} else if (newSize > capacity) {
			int step = *(int*)(p + 16);
			// The automatic step follows the current size, not the capacity: size 40 gives 5, size
			// 16 gives 2 and so 4, and size 10000 gives 1250 and so 1024.
			if (step == 0) step = size / 8 < 4 ? 4 : size / 8 > 1024 ? 1024 : size / 8;
			// With capacity 8 and step 4, newSize 10 gives capacity 12 and newSize 20 gives 20.
			int newCapacity = newSize > capacity + step ? newSize : capacity + step;
			byte* grown = (byte*)@new((uint)(newCapacity * elementSize));
			// Only the live elements are copied, byte by byte, so records move to the new buffer
			// without being copied field by field.
			if (size > 0) memmove(grown, data, (uint)(size * elementSize));
			// The old buffer is freed only after its elements are copied out.
			delete(data);
			*(int*)(p + 4) = (int)grown;
			*(int*)(p + 12) = newCapacity;
		} else {
			// Growing within capacity zeroes the new slots: size 2, newSize 5 and element size 4
			// clear bytes 8 to 19. When shrinking, the loop does not run.
			for (int i = size * elementSize; i < newSize * elementSize; i++) data[i] = 0;
		}
		*(int*)(p + 8) = newSize;
	}

	/// <summary>
	/// CArray::RemoveAt: the elements after the removed ones move down. A range outside the array
	/// throws.
	/// </summary>
	static void ArrayRemoveAt(void* array, int index, int count, int elementSize, delegate*<byte*, void> destroy) {
		byte* p = (byte*)array;
		int size = *(int*)(p + 8);
		// Size 5, index 3 and count 3 give 6 > 5 and throw. Count 0 at index == size passes and
		// changes nothing.
		if (index < 0 || count < 0 || index + count > size) AfxThrowInvalidArgException();
		byte* data = (byte*)*(int*)(p + 4);
		// The removed elements release their strings before the move overwrites their slots.
		if (destroy != null) for (int i = index; i < index + count; i++) destroy(data + i * elementSize);
		// Size 5, index 1 and count 2 move elements 3 and 4 down to slots 1 and 2.
		memmove(data + index * elementSize, data + (index + count) * elementSize, (uint)((size - index - count) * elementSize));
		// The last count slots, now vacated, are zeroed to the empty state. Capacity and the
		// buffer stay as they are.
		for (int i = (size - count) * elementSize; i < size * elementSize; i++) data[i] = 0;
		*(int*)(p + 8) = size - count;
	}

	/// <summary>
	/// A string array's element is the CString itself, 4 bytes.
	/// </summary>
	static void DestroyString(byte* s) => CStringDestroy((ATL.CStringT*)s);
	/// <summary>
	/// A mark's only string is at +24.
	/// </summary>
	static void DestroyMark(byte* m) => CStringDestroy((ATL.CStringT*)(m + 24));
	static void DestroySplit(byte* s) { CStringDestroy((ATL.CStringT*)(s + 4)); CStringDestroy((ATL.CStringT*)(s + 8)); }
	static void DestroyAffiliation(byte* a) { CStringDestroy((ATL.CStringT*)(a + 4)); CStringDestroy((ATL.CStringT*)(a + 8)); CStringDestroy((ATL.CStringT*)(a + 12)); }
	static void DestroyRelayAthlete(byte* r) { CStringDestroy((ATL.CStringT*)(r + 4)); CStringDestroy((ATL.CStringT*)(r + 12)); CStringDestroy((ATL.CStringT*)(r + 16)); }
	static void DestroyRound(byte* r) => CStringDestroy((ATL.CStringT*)(r + 4));
	/// <summary>
	/// An event's nested arrays at +48 and +72 are emptied through their own Destroy. This runs the
	/// round and affiliation destructors on each of their elements.
	/// </summary>
	static void DestroyEvent(byte* e) { RoundArrayDestroy((RoundArray*)(e + 48)); AffiliationArrayDestroy((AffiliationArray*)(e + 72)); }
	/// <summary>
	/// A heat releases its two strings, its double array and its athlete array. The athlete array
	/// in turn runs DestroyAthlete on each athlete.
	/// </summary>
	static void DestroyHeat(byte* h) { CStringDestroy((ATL.CStringT*)(h + 16)); CStringDestroy((ATL.CStringT*)(h + 20)); DoubleArrayDestroy((DoubleArray*)(h + 40)); AthleteArrayDestroy((AthleteArray*)(h + 64)); }
	/// <summary>
	/// An athlete releases its nine strings, its embedded affiliation and its five arrays.
	/// </summary>
	static void DestroyAthlete(byte* p) {
		var ath = (CAthlete*)p;
		foreach (var s in new[] { &ath->Bib, &ath->LastName, &ath->FirstName, &ath->Nationality, &ath->IndivEventCode, &ath->SexParam,
				&ath->ARR_CAU_PEN, &ath->PreferredMark.PreferredToStringMetric, &ath->TrialHJMark.PreferredToStringMetric })
			CStringDestroy((ATL.CStringT*)s);
		// Affils is held inline rather than in an array, so the affiliation destructor runs
		// directly on its address.
		DestroyAffiliation((byte*)&ath->Affils);
		AthleteEventsArrayDestroy(&ath->Events);
		SplitArrayDestroy(&ath->Predecessors);
		MarkArrayDestroy(&ath->HistoricResults);
		RelayAthleteArrayDestroy(&ath->RecentItems);
		StringArrayDestroy(&ath->SEPoints);
	}

	/// <summary>
	/// Each wrapper's element size must match its record's layout, because offsets are computed as
	/// index times this size. A null destructor is for plain values that hold nothing to release.
	/// </summary>
	internal static void IntArraySetSize(IntArray* array, int newSize, int growBy) => ArraySetSize(array, newSize, growBy, 4, null);
	internal static void ElemPosArraySetSize(ElemPosArray* array, int newSize, int growBy) => ArraySetSize(array, newSize, growBy, 32, null);
	internal static void StringArraySetSize(StringArray* array, int newSize, int growBy) => ArraySetSize(array, newSize, growBy, 4, &DestroyString);
	internal static void MarkArraySetSize(MarkArray* array, int newSize, int growBy) => ArraySetSize(array, newSize, growBy, 32, &DestroyMark);
	internal static void AthleteArraySetSize(AthleteArray* array, int newSize, int growBy) => ArraySetSize(array, newSize, growBy, 376, &DestroyAthlete);
	internal static void AffiliationArraySetSize(AffiliationArray* array, int newSize, int growBy) => ArraySetSize(array, newSize, growBy, 56, &DestroyAffiliation);
	internal static void EventArraySetSize(EventArray* array, int newSize, int growBy) => ArraySetSize(array, newSize, growBy, 92, &DestroyEvent);
	internal static void SeedInfoArraySetSize(SeedInfoArray* array, int newSize, int growBy) => ArraySetSize(array, newSize, growBy, 28, null);
	internal static void MultiEventArraySetSize(MultiEventArray* array, int newSize, int growBy) => ArraySetSize(array, newSize, growBy, 4, null);
	internal static void RelayAthleteArraySetSize(RelayAthleteArray* array, int newSize, int growBy) => ArraySetSize(array, newSize, growBy, 28, &DestroyRelayAthlete);
	internal static void AthleteEventsArraySetSize(AthleteEventsArray* array, int newSize, int growBy) => ArraySetSize(array, newSize, growBy, 12, null);
	internal static void SplitArraySetSize(SplitArray* array, int newSize, int growBy) => ArraySetSize(array, newSize, growBy, 12, &DestroySplit);
	internal static void RoundArraySetSize(RoundArray* array, int newSize, int growBy) => ArraySetSize(array, newSize, growBy, 152, &DestroyRound);
	internal static void ShortArraySetSize(ShortArray* array, int newSize, int growBy) => ArraySetSize(array, newSize, growBy, 2, null);
	internal static void UIntArraySetSize(UIntArray* array, int newSize, int growBy) => ArraySetSize(array, newSize, growBy, 4, null);
	internal static void DoubleArraySetSize(DoubleArray* array, int newSize, int growBy) => ArraySetSize(array, newSize, growBy, 8, null);
	internal static void PlacePointsArraySetSize(PlacePointsArray* array, int newSize, int growBy) => ArraySetSize(array, newSize, growBy, 12, null);
	internal static void HeatArraySetSize(HeatArray* array, int newSize, int growBy) => ArraySetSize(array, newSize, growBy, 88, &DestroyHeat);

	/// <summary>
	/// Only rounds and events can have elements removed. Their destructors run on the removed
	/// records.
	/// </summary>
	internal static void RoundArrayRemoveAt(RoundArray* array, int index, int count) => ArrayRemoveAt(array, index, count, 152, &DestroyRound);
	internal static void EventArrayRemoveAt(EventArray* array, int index, int count) => ArrayRemoveAt(array, index, count, 92, &DestroyEvent);

	/// <summary>
	/// Destroy is SetSize to 0 with step -1. It destroys every element and frees the buffer,
	/// leaving data, size and capacity 0 with the grow step unchanged.
	/// </summary>
	internal static void IntArrayDestroy(IntArray* array) => IntArraySetSize(array, 0, -1);
	internal static void StringArrayDestroy(StringArray* array) => StringArraySetSize(array, 0, -1);
	internal static void AffiliationArrayDestroy(AffiliationArray* array) => AffiliationArraySetSize(array, 0, -1);
	internal static void EventArrayDestroy(EventArray* array) => EventArraySetSize(array, 0, -1);
	internal static void SeedInfoArrayDestroy(SeedInfoArray* array) => SeedInfoArraySetSize(array, 0, -1);
	internal static void AthleteArrayDestroy(AthleteArray* array) => AthleteArraySetSize(array, 0, -1);
	internal static void AthleteEventsArrayDestroy(AthleteEventsArray* array) => AthleteEventsArraySetSize(array, 0, -1);
	internal static void MarkArrayDestroy(MarkArray* array) => MarkArraySetSize(array, 0, -1);
	internal static void SplitArrayDestroy(SplitArray* array) => SplitArraySetSize(array, 0, -1);
	internal static void RelayAthleteArrayDestroy(RelayAthleteArray* array) => RelayAthleteArraySetSize(array, 0, -1);
	internal static void RoundArrayDestroy(RoundArray* array) => RoundArraySetSize(array, 0, -1);
	internal static void ShortArrayDestroy(ShortArray* array) => ShortArraySetSize(array, 0, -1);
	internal static void UIntArrayDestroy(UIntArray* array) => UIntArraySetSize(array, 0, -1);
	internal static void DoubleArrayDestroy(DoubleArray* array) => DoubleArraySetSize(array, 0, -1);
	internal static void PlacePointsArrayDestroy(PlacePointsArray* array) => PlacePointsArraySetSize(array, 0, -1);
	internal static void HeatArrayDestroy(HeatArray* array) => HeatArraySetSize(array, 0, -1);
}
