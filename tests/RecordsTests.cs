/*
 * Runs the record, array, file, comparison, scoring, time, string, settings and list functions on
 * arena records, through typed members or byte offsets. CFileClose and CArchiveConstruct supply
 * the two framework file steps the module relies on: closing an open file by the index at offset
 * 4, and recording an archive's mode at 24 and file at 28. Each test instance gets a fresh
 * temporary folder, which Dispose deletes with its contents. Throws checks both that MfcException
 * is raised and its kind.
 */
using System;
using System.IO;
using Xunit;
using static Module1;

// Part 002's records, arrays, files, sort rules, points, times, strings, settings and lists, run
// through the module's own functions on records in the stand-in's arena.
public unsafe class RecordsTests : IDisposable {
	/// <summary>
	/// xUnit creates an instance for each test, so every test has its own folder.
	/// </summary>
	readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
	public void Dispose() => Directory.Delete(dir, true);

	static byte* New(int size) => (byte*)@new((uint)size);
	static string TextOf(void* s) => Str(s);
	static CStringEx* Text(string v) { var s = (CStringEx*)New(4); SetStr(s, v); return s; }
	// What MFC's CFile::Close and CArchive's constructor do, on the stand-in's open files.
	static void CFileClose(CFile* f) => files[*(int*)((byte*)f + 4)].Dispose();
	static CArchive* CArchiveConstruct(CArchive* ar, CFile* file, uint mode) {
		*(int*)((byte*)ar + 24) = (int)mode;
		*(int*)((byte*)ar + 28) = (int)file;
		return ar;
	}
	/// <summary>
	/// CInvalidArgException is the default because bad indexes and self-appends in these tests
	/// raise that kind.
	/// </summary>
	static void Throws(Action a, string kind = "CInvalidArgException") => Assert.Equal(kind, Assert.Throws<MfcException>(a).Kind);
	static LTime* Time(int ms) { var t = (LTime*)New(16); Int48Assign(&t->Time, ms); return t; }
	static CAthlete* Ath(string bib, string last, string first) {
		var a = (CAthlete*)New(376);
		SetStr(&a->Bib, bib);
		SetStr(&a->LastName, last);
		SetStr(&a->FirstName, first);
		return a;
	}
	// A CFileEx (path +24, modes +36/+40) opened through FileOpen on a file of the test folder.
	CFileEx* Open(string name, bool write) {
		var f = (CFileEx*)New(44);
		// Forward slashes become backslashes so the path splits the same way as the paths in the
		// file-name test.
		SetStr((byte*)f + 24, Path.Combine(dir, name).Replace('/', '\\'));
		Assert.True(FileOpen(f, write ? 1 : 0, write, null));
		return f;
	}

	[Fact]
	public void AthleteRecordsCopyCompareAndConvert() {
		var a = Ath("12", "Berg", "Ida");
		a->Finish.Place = 3;
		AthleteEventsArraySetSize(&a->Events, 1, -1);
		a->Events.m_pData[0].EventType = 4;
		var split = New(12);
		SetStr(split + 4, "10.2");
		// Writing index 1 grows Predecessors to two entries, so the copy has size 2 with the split
		// at index 1.
		SetSplitAtGrow(&a->Predecessors, 1, (CSplit*)split);
		MarkArraySetSize(&a->HistoricResults, 1, -1);
		a->HistoricResults.m_pData[0].Measurement = 1.9;
		RelayAthleteArraySetSize(&a->RecentItems, 1, -1);
		SetStr((byte*)a->RecentItems.m_pData + 16, "Kari");
		SetStringAtGrow(&a->SEPoints, 0, Text("850"));
		var b = (CAthlete*)New(376);
		b->Flags = 9;
		// A fresh record counts as empty. The Flags value 9 on the target survives CopyAthlete.
		Assert.Equal(1, IsAthleteEmpty(b));
		CopyAthlete(b, a);
		Assert.Equal(("12", "Berg", 3, 9, 0), (TextOf(&b->Bib), TextOf(&b->LastName), b->Finish.Place, b->Flags, IsAthleteEmpty(b)));
		Assert.Equal((4, 2, "10.2", 1.9, "Kari", "850"), (b->Events.m_pData[0].EventType, b->Predecessors.m_nSize, TextOf(&b->Predecessors.m_pData[1].SplitMark),
			b->HistoricResults.m_pData[0].Measurement, TextOf((byte*)b->RecentItems.m_pData + 16), TextOf(b->SEPoints.m_pData)));
		Assert.Equal(1, AthletesEqual(b, a));
		SetStr(&b->FirstName, "Eva");
		// The changed first name makes the records unequal, but once b has HasSEvtResults set they
		// compare equal again.
		Assert.Equal(0, AthletesEqual(b, a));
		b->HasSEvtResults = 1;
		Assert.Equal(1, AthletesEqual(b, a));

		var m = (CMark*)New(32);
		*m = new CMark { InCompType = -1, CompCode = 2, Auxiliary = -3, Measurement = 2.0 };
		SetStr(GetMarkPreferredString(m), "2.00");
		Assert.Equal(2, CountSpecialMarkCodes(m));
		// Converting 2.0 with 8193 gives 78.82, and converting back gives 2.002, not exactly 2.0.
		ConvertMarkMeasurement(m, 8193, 1);
		Assert.Equal(78.82, m->Measurement, 2);
		ConvertMarkMeasurement(m, 8193, 0);
		Assert.Equal(2.002, m->Measurement, 3);
		var copy = CopyMark((CMark*)New(32), m);
		Assert.Equal((-3, "2.00"), (copy->Auxiliary, TextOf(GetMarkPreferredString(copy))));
	}

	[Fact]
	public void RelayAffiliationPlaceAndSeedRecords() {
		byte* r = New(28), r2 = New(28);
		SetStr(r + 4, "7");
		*(int*)(r + 24) = 4;
		// The second copy, made after the source's int at 24 became 0, leaves the target's 4 in
		// place.
		CopyRelayAthlete((CRelayAthlete*)r2, (CRelayAthlete*)r);
		*(int*)(r + 24) = 0;
		CopyRelayAthlete((CRelayAthlete*)r2, (CRelayAthlete*)r);
		Assert.Equal(("7", 4, false), (TextOf(r2 + 4), *(int*)(r2 + 24), IsRelayAthleteEmpty((CRelayAthlete*)r2)));
		ClearRelayAthlete((CRelayAthlete*)r2);
		Assert.True(IsRelayAthleteEmpty((CRelayAthlete*)r2));

		var af = (CAffiliation*)New(56);
		SetStr((byte*)af + 8, "Oslo IL");
		// The label is the name at 8 while the code at 4 is empty, and the code once it is set.
		Assert.Equal("Oslo IL", TextOf(GetAffiliationLabel(af)));
		SetStr((byte*)af + 4, "OIL");
		Assert.Equal(("OIL", false), (TextOf(GetAffiliationLabel(af)), IsAffiliationEmpty(af)));
		ResetAffiliation(af);
		Assert.True(IsAffiliationEmpty(af));

		byte* p = New(12), p2 = New(12), s = New(28), s2 = New(28);
		*(short*)(p + 6) = 5;
		*(int*)(s + 20) = 8;
		// Both copy functions return their target, so the copied short 5 and the int 8 at offset
		// 20 are read from the results.
		Assert.Equal(5, *(short*)((byte*)PlacePointsAssign((CPlacePoints*)p2, (CPlacePoints*)p) + 6));
		Assert.Equal(8, lil(CopySeedInfo((CSeedInfo*)s2, (CSeedInfo*)s)));
	}

	[Fact]
	public void EventsRoundsAndHeats() {
		byte* e = New(92), e2 = New(92), round = New(152), af = New(56);
		*(int*)(e + 4) = 7;
		e[22] = 1;
		SetStr(round + 4, "Final");
		*(double*)(round + 116) = 45000.5;
		// Writing round 1 grows the array to two rounds. Renaming round 1 of the source afterwards
		// leaves Final in the copy, so the rounds were copied deeply.
		SetRoundAtGrow((RoundArray*)(e + 48), 1, (CLRound*)round);
		SetStr(af + 4, "OIL");
		SetAffiliationAtGrow((AffiliationArray*)(e + 72), 0, (CAffiliation*)af);
		CopyEvent((CLEvent*)e2, (CLEvent*)e);
		SetStr((byte*)RoundArrayElementAt((RoundArray*)(e + 48), 1) + 4, "Heats");
		// EventsEqual still returns 1 after the rename.
		Assert.Equal(("Final", 45000.5, 1, 2), (TextOf((byte*)RoundArrayGetAt((RoundArray*)(e2 + 48), 1) + 4), *(double*)((byte*)RoundArrayGetAt((RoundArray*)(e2 + 48), 1) + 116),
			EventsEqual((CLEvent*)e, (CLEvent*)e2), GetEventRoundCount((CLEvent*)e2)));
		RemoveEventItem((CLEvent*)e2, 0);
		ResetEvent((CLEvent*)e2);
		UpdateEventTick((CLEvent*)e2);
		// After removing item 0, the copy has one round, the former Final. Reset clears its byte
		// at 22 and the affiliation count at 80, while the source keeps 1.
		Assert.Equal((1, "Final", 0, 0, 1), (GetEventRoundCount((CLEvent*)e2), TextOf((byte*)RoundArrayGetAt((RoundArray*)(e2 + 48), 0) + 4), (int)e2[22], *(int*)(e2 + 80), *(int*)(e + 80)));
		// The tick stored at 40 must lie within the last second.
		Assert.InRange(*(int*)(e2 + 40) - Environment.TickCount, -1000, 0);

		var heat = (CLHeat*)New(88);
		// Each call returns the index of the new slot: 0, 1 and 2.
		for (int i = 0; i < 3; i++) Assert.Equal(i, HeatAddAthlete(heat));
		var athletes = (AthleteArray*)((byte*)heat + 64);
		SetAthleteFinish(AthleteArrayGetAt(athletes, 0), Time(10500));
		AthleteArrayGetAt(athletes, 1)->PreferredMark.Measurement = 6.5;
		SetStr(&AthleteArrayGetAt(athletes, 1)->Bib, "9");
		// One athlete has a time and another a mark, yet both 0 and 0x2000 count 1.
		Assert.Equal((1, 1), (CountHeatAthletesWithResults(heat, 0), CountHeatAthletesWithResults(heat, 0x2000)));
		var heat2 = (CLHeat*)New(88);
		CopyHeat(heat2, heat);
		// The copy has the athlete count 3 at 72, the time and the bib.
		Assert.Equal((3, 10500, "9"), (*(int*)((byte*)heat2 + 72), TimeGetMilliseconds(&AthleteArrayGetAt((AthleteArray*)((byte*)heat2 + 64), 0)->Finish), TextOf(&AthleteArrayGetAt((AthleteArray*)((byte*)heat2 + 64), 1)->Bib)));

		var a = AthleteArrayGetAt(athletes, 2);
		MarkArraySetSize(&a->HistoricResults, 3, -1);
		var best = (ushort*)New(2);
		*best = 9;
		// Three empty results give index 0 and set best to 0. After attempt 0 gets InCompType 3
		// and attempt 1 gets CompCode 3, both the index and best become 1.
		Assert.Equal((0, 0), (FindBestHeightIndex(heat, a, best), (int)*best));
		MarkArrayGetAt(&a->HistoricResults, 0)->InCompType = 3;
		MarkArrayGetAt(&a->HistoricResults, 1)->CompCode = 3;
		Assert.Equal((1, 1), (FindBestHeightIndex(heat, a, best), (int)*best));
		// Code 3 at attempt 1 is found with 1 as the fourth argument, not with 0.
		Assert.Equal((1, 0), (HeatAttemptHasCode(heat, a, 1, 1, 3), HeatAttemptHasCode(heat, a, 1, 0, 3)));
		SetAthleteResultTime(a, Time(9000));
		// The time goes to SEvtFinish, not Finish.
		Assert.Equal(9000, TimeGetMilliseconds(&a->SEvtFinish));
	}

	[Fact]
	public void RecordArraysGetSetAppendCopyRemove() {
		var ath = (AthleteArray*)New(20);
		Throws(() => AthleteArrayGetAt(ath, 0));
		// Writing index 2 grows the array to size 3 at offset 8. Index 3 then throws, and so does
		// a negative grow index.
		SetAthleteAtGrow(ath, 2, Ath("5", "Lie", "Ola"));
		Assert.Equal((3, "5"), (*(int*)((byte*)ath + 8), TextOf(&AthleteArrayGetAt(ath, 2)->Bib)));
		Throws(() => AthleteArrayGetAt(ath, 3));
		Throws(() => SetAthleteAtGrow(ath, -1, Ath("", "", "")));
		var more = (AthleteArray*)New(20);
		SetAthleteAtGrow(more, 0, Ath("6", "Moe", "Kai"));
		// Append returns the old size 3 as the first new index; appending an array to itself
		// throws.
		Assert.Equal(3, AppendAthleteArray(ath, more));
		Assert.Equal((4, "6"), (*(int*)((byte*)ath + 8), TextOf(&AthleteArrayGetAt(ath, 3)->Bib)));
		Throws(() => AppendAthleteArray(ath, ath));
		var copy = (AthleteArray*)New(20);
		CopyAthleteArray(copy, ath);
		Assert.Equal((4, "6"), (*(int*)((byte*)copy + 8), TextOf(&AthleteArrayGetAt(copy, 3)->Bib)));
		SeedInfoArray* seeds = (SeedInfoArray*)New(20), seeds2 = (SeedInfoArray*)New(20);
		SeedInfoArraySetSize(seeds, 1, -1);
		*(int*)((byte*)SeedInfoArrayElementAt((SeedInfoList*)seeds, 0) + 8) = 42;
		CopySeedInfoArray(seeds2, seeds);
		Assert.Equal(42, lii(SeedInfoArrayElementAt((SeedInfoList*)seeds2, 0)));

		StringArray* s = (StringArray*)New(20), s2 = (StringArray*)New(20);
		SetStringAtGrow(s, 1, Text("b"));
		CopyStringArray(s2, s);
		SetStr(StringArrayGetAt(s, 1), "z");
		// The copy's strings are separate, so z in s does not reach s2; appending s returns s2's
		// old size 2.
		Assert.Equal((2, "b", 2), (AppendStringArray(s2, s), TextOf(StringArrayGetAt(s2, 1)), s->m_nSize));
		Throws(() => AppendStringArray(s, s));

		var doc = (CDorteNiaDoc*)New(444);
		var events = (EventArray*)((byte*)doc + 256);
		for (int i = 0; i < 3; i++) SetEventAtGrow(events, i, (CLEvent*)New(92));
		for (int i = 0; i < 3; i++) *(int*)((byte*)EventArrayGetAt(events, i) + 4) = i + 1;
		DorteNiaDocRemoveEvent(doc, 1);
		// Removing event 1 of three leaves two, and the event now at index 1 has number 3.
		Assert.Equal((2, 3), (DorteNiaDocGetEventCount(doc), GetEventNumber(EventArrayGetAt(events, 1))));
	}

	delegate void Resize(byte* a, int n);
	delegate void Serial(byte* a, CArchive* ar);
	/// <summary>
	/// Each entry gives one array type's element size, resize call and serialize call, so one loop
	/// can fill, save and reload all eighteen types.
	/// </summary>
	static readonly (int size, Resize resize, Serial serialize)[] Arrays = {
		(4, (a, n) => IntArraySetSize((IntArray*)a, n, -1), (a, ar) => SerializeIntArray((IntArray*)a, ar)), (32, (a, n) => ElemPosArraySetSize((ElemPosArray*)a, n, -1), (a, ar) => SerializeElemPosArray((ElemPosArray*)a, ar)),
		(4, (a, n) => StringArraySetSize((StringArray*)a, n, -1), (a, ar) => SerializeStringArray((StringArray*)a, ar)), (56, (a, n) => AffiliationArraySetSize((AffiliationArray*)a, n, -1), (a, ar) => SerializeAffiliationArray((AffiliationArray*)a, ar)),
		(92, (a, n) => EventArraySetSize((EventArray*)a, n, -1), (a, ar) => SerializeEventArray((EventArray*)a, ar)), (28, (a, n) => SeedInfoArraySetSize((SeedInfoArray*)a, n, -1), (a, ar) => SerializeSeedInfoArray((SeedInfoArray*)a, ar)),
		(4, (a, n) => MultiEventArraySetSize((MultiEventArray*)a, n, -1), (a, ar) => SerializeMultiEventArray((MultiEventArray*)a, ar)), (376, (a, n) => AthleteArraySetSize((AthleteArray*)a, n, -1), (a, ar) => SerializeAthleteArray((AthleteArray*)a, ar)),
		(12, (a, n) => AthleteEventsArraySetSize((AthleteEventsArray*)a, n, -1), (a, ar) => SerializeAthleteEventsArray((AthleteEventsArray*)a, ar)), (32, (a, n) => MarkArraySetSize((MarkArray*)a, n, -1), (a, ar) => SerializeMarkArray((MarkArray*)a, ar)),
		(12, (a, n) => SplitArraySetSize((SplitArray*)a, n, -1), (a, ar) => SerializeSplitArray((SplitArray*)a, ar)), (28, (a, n) => RelayAthleteArraySetSize((RelayAthleteArray*)a, n, -1), (a, ar) => SerializeRelayAthleteArray((RelayAthleteArray*)a, ar)),
		(152, (a, n) => RoundArraySetSize((RoundArray*)a, n, -1), (a, ar) => SerializeRoundArray((RoundArray*)a, ar)), (12, (a, n) => PlacePointsArraySetSize((PlacePointsArray*)a, n, -1), (a, ar) => SerializePlacePointsArray((PlacePointsArray*)a, ar)),
		(88, (a, n) => HeatArraySetSize((HeatArray*)a, n, -1), (a, ar) => SerializeHeatArray((HeatArray*)a, ar)), (2, (a, n) => ShortArraySetSize((ShortArray*)a, n, -1), (a, ar) => SerializeShortArray((ShortArray*)a, ar)),
		(4, (a, n) => UIntArraySetSize((UIntArray*)a, n, -1), (a, ar) => SerializeUIntArray((UIntArray*)a, ar)), (8, (a, n) => DoubleArraySetSize((DoubleArray*)a, n, -1), (a, ar) => SerializeDoubleArray((DoubleArray*)a, ar)),
	};

	[Fact]
	public void CompetitionDataThroughArchive() {
		var f = Open("meet.dat", true);
		var ar = CArchiveConstruct((CArchive*)New(32), (CFile*)f, 0);
		var saved = new byte*[Arrays.Length];
		for (int i = 0; i < Arrays.Length; i++) {
			Arrays[i].resize(saved[i] = New(20), 2);
			// The data pointer sits at offset 4. The bytes i + j differ between types, so a
			// mismatch after loading points to one type.
			for (int j = 0; j < 2 * Arrays[i].size; j++) ((byte*)*(int*)(saved[i] + 4))[j] = (byte)(i + j);
			Arrays[i].serialize(saved[i], ar);
		}
		CFileClose((CFile*)f);
		string path = Path.Combine(dir, "meet.dat");
		// The file starts with the first array's count as a 16-bit word, 2 0, followed by its data
		// bytes 0 and 1.
		Assert.Equal(new byte[] { 2, 0, 0, 1 }, System.Linq.Enumerable.Take(File.ReadAllBytes(path), 4));
		f = Open("meet.dat", false);
		ar = CArchiveConstruct((CArchive*)New(32), (CFile*)f, 1);
		for (int i = 0; i < Arrays.Length; i++) {
			byte* loaded = New(20);
			Arrays[i].serialize(loaded, ar);
			// Loading must restore the size at 8 and every data byte.
			Assert.Equal(2, *(int*)(loaded + 8));
			for (int j = 0; j < 2 * Arrays[i].size; j++) Assert.Equal(((byte*)*(int*)(saved[i] + 4))[j], ((byte*)*(int*)(loaded + 4))[j]);
		}
		CFileClose((CFile*)f);

		// The count 2 is followed by only 8 bytes, one double. Loading throws CArchiveException
		// with cause 3, leaves size 2, and a second attempt throws the same kind.
		File.WriteAllBytes(path, new byte[] { 2, 0, 1, 2, 3, 4, 5, 6, 7, 8 });
		f = Open("meet.dat", false);
		ar = CArchiveConstruct((CArchive*)New(32), (CFile*)f, 1);
		var d = (DoubleArray*)New(20);
		var e = Assert.Throws<MfcException>(() => SerializeDoubleArray(d, ar));
		Throws(() => SerializeDoubleArray(d, ar), "CArchiveException");
		CFileClose((CFile*)f);
		Assert.Equal(("CArchiveException", 3, 2), (e.Kind, e.Cause, d->m_nSize));
	}

	[Fact]
	public void SortRules() {
		CAthlete* a = Ath("1", "berg", "Ida"), b = Ath("2", "Berg", "Ola"), c = Ath("3", "BERG", "ida");
		// Names compare last name then first without case: berg Ida before Berg Ola, and equal to
		// BERG ida.
		Assert.Equal((-1, 0, 1), (CompareAthleteNames(a, b, 0, null), CompareAthleteNames(a, c, 0, null), CompareAthleteNames(b, c, 0, null)));
		a->LaneNum = 2;
		b->LaneNum = 5;
		SetStr(&a->Affils.AffiliationCode, "OIL");
		SetStr(&b->Affils.AffiliationCode, "bsk");
		// Lanes compare by number; affiliation codes ignore case, so OIL follows bsk.
		Assert.Equal((-1, 1), (CompareAthleteLaneNumbers(a, b, 0, null), CompareAthleteAffiliations(a, b, 0, null)));
		int Places(int p1, int p2) { a->Place = p1; b->Place = p2; return CompareAthletePlaces(a, b, 0, null); }
		// Positive places sort ascending, followed by 0 and then -1.
		Assert.Equal((-1, 1, -1, 1), (Places(1, 0), Places(-1, 3), Places(0, -1), Places(3, 2)));

		a->TotalPoints = 10;
		Assert.Equal(1, CompareAthletePoints(a, b, 0, null));
		CMark* m1 = (CMark*)New(32), m2 = (CMark*)New(32);
		m1->Measurement = -1;
		m2->Measurement = -2;
		// Two negative marks are equal, a negative mark sorts after 6.5, and 7 sorts before 6.5.
		Assert.Equal(0, CompareHorizMarks(m1, m2, 0, null));
		m2->Measurement = 6.5;
		Assert.Equal(1, CompareHorizMarks(m1, m2, 0, null));
		m1->Measurement = 7;
		Assert.Equal(-1, CompareHorizMarks(m1, m2, 0, null));

		byte* e1 = New(152), e2 = New(152);
		*(int*)(e1 + 4) = *(int*)(e1 + 8) = 2;
		*(int*)(e2 + 4) = *(int*)(e2 + 8) = 1;
		*(double*)(e1 + 116) = 100;
		*(double*)(e2 + 116) = 101;
		// The same 152-byte record serves as event, heat and round. The larger numbers give 1, and
		// the earlier date at 116 gives -1.
		Assert.Equal((1, 1, 1, -1), (CompareEventNumbers((CLEvent*)e1, (CLEvent*)e2, 0, null), CompareHeatNumbers((CLHeat*)e1, (CLHeat*)e2, 0, null),
			CompareRoundNumbers((CLRound*)e1, (CLRound*)e2, 0, null), CompareRoundDateTime((CLRound*)e1, (CLRound*)e2, 0, null)));
		var heights = (double*)New(16);
		heights[0] = 1.8;
		heights[1] = 1.75;
		// Heights sort descending, so 1.8 comes before 1.75.
		Assert.Equal(1, CompareBarHeights(heights, heights + 1, 0, null));
		CAffiliation* t1 = (CAffiliation*)New(56), t2 = (CAffiliation*)New(56);
		*(double*)((byte*)t1 + 16) = *(double*)((byte*)t1 + 24) = *(double*)((byte*)t1 + 32) = 5;
		// t1 has 5 in all three totals and t2 has none: the plain orders put t1 first and the
		// ascending orders last.
		Assert.Equal((-1, -1, -1, 1), (CompareAffiliationPointsMale(t1, t2, 0, null), CompareAffiliationPointsFemale(t1, t2, 0, null),
			CompareAffiliationPointsMixed(t1, t2, 0, null), CompareAffiliationPointsMaleAscending(t1, t2, 0, null)));
		Assert.Equal((1, 1), (CompareAffiliationPointsFemaleAscending(t1, t2, 0, null), CompareAffiliationPointsMixedAscending(t1, t2, 0, null)));
		Assert.Equal(0, CompareStrings(Text("Oslo"), Text("OSLO"), 0, null));
	}

	[Fact]
	public void PerformancesTimesFirstThenMarksWithTieBreaks() {
		CAthlete* a = Ath("1", "A", ""), b = Ath("2", "B", "");
		SetAthleteFinish(a, Time(10500));
		b->PreferredMark.Measurement = 7.1;
		// A time ranks before a mark only; once b has the faster 10400, b comes first.
		Assert.Equal(-1, CompareAthletePerformances(a, b, -1, null));
		SetAthleteFinish(b, Time(10400));
		Assert.Equal(1, CompareAthletePerformances(a, b, -1, null));
		SetAthleteFinish(b, Time(10500));
		a->Place = b->Place = 1;
		a->HighJumpFinish.Place = 2;
		b->HighJumpFinish.Place = 1;
		// With equal times and places, HighJumpFinish decides: place 1 beats 2, and a place of 0
		// loses.
		Assert.Equal((1, 1), (CompareAthletePerformances_BrkTiesWithHEPlace(a, b, -1, null), CompareAthletePlacesByRound(a, b, 0, null)));
		b->HighJumpFinish.Place = 0;
		Assert.Equal(-1, CompareAthletePerformances_BrkTiesWithHEPlace(a, b, -1, null));
		a->HeatNum = 2;
		b->HeatNum = 1;
		b->HasHEHeat = 1;
		// With b in heat 1 and marked HasHEHeat, this variant still puts a after b.
		Assert.Equal(1, CompareAthletePerformances_BrkTiesWithHEPlaceButNotHeatPlace(a, b, -1, null));

		SetAthleteFinish(a, Time(0));
		SetAthleteFinish(b, Time(-1));
		a->PreferredMark.Measurement = 6.8;
		// Times of 0 and -1 count as none, so marks decide: b's 7.1 beats a's 6.8 and an empty
		// record, but b's -1 loses to a.
		Assert.Equal((1, -1), (CompareAthletePerformances(a, b, -1, null), CompareAthletePerformances(b, Ath("", "", ""), -1, null)));
		b->PreferredMark.Measurement = -1;
		Assert.Equal(-1, CompareAthletePerformances(a, b, -1, null));
	}

	[Fact]
	public void CombinedEventsPoints() {
		// A time of 10500 with 4111 gives 975, 2.0 with 8193 gives 803, and 15.0 with 32777 gives
		// 790. Code 4121 with 2, a zero time, a negative mark and 0.5 all give 0.
		Assert.Equal((975, 803, 790), (CalculateMultiEventPoints(0, Time(10500), 4111, 1), CalculateMultiEventPoints(2.0, null, 8193, 1),
			CalculateMultiEventPoints(15.0, null, 32777, 1)));
		Assert.Equal((0, 0, 0, 0), (CalculateMultiEventPoints(0, Time(10500), 4121, 2), CalculateMultiEventPoints(0, Time(0), 4111, 1),
			CalculateMultiEventPoints(-1, null, 8193, 1), CalculateMultiEventPoints(0.5, null, 8193, 1)));
	}

	[Fact]
	public void TimesAndDates() {
		var x = Int48Assign((int48*)New(8), -5);
		var y = Int48Assign((int48*)New(8), 3);
		// -5 is held as a 32-bit -5 plus a top word of 0xFFFF.
		Assert.Equal((1, -5, 0xFFFF), (Int48IsNegative(x), Int48ToInt32(x), (int)*(ushort*)((byte*)x + 4)));
		Assert.Equal((0, 1, 0, 1, 0, 1), (IsEqual(x, y), IsNotEqual(x, y), IsGreater(x, y), IsLess(x, y), IsGreaterOrEqual(x, y), IsLessOrEqual(x, y)));
		Assert.Equal(1, IsGreater(Int48Assign((int48*)New(8), -1), x));
		uint48* u = (uint48*)New(8), v = (uint48*)New(8), sum = (uint48*)New(8);
		Uint48Assign(u, 0xFFFFu);
		Uint48Assign(v, 1u);
		// Adding 1 to 0xFFFF carries into bit 16. The complement of 0 sets all 48 bits: 0xFFFFFFFF
		// below and 0xFFFF above.
		Assert.Equal(0x10000u, Uint48ToUInt32(Uint48Add(sum, u, v)));
		Uint48Complement(Uint48Assign(u, 0u), v);
		Assert.Equal((0xFFFFFFFFu, 0xFFFF), (Uint48ToUInt32(v), (int)*(ushort*)((byte*)v + 4)));

		var t = Time(62345);
		t->Place = 4;
		var text = Text("");
		TimeFormat(t, text, null, 0, 0);
		Assert.Equal("1:02.345", TextOf(text));
		TimeFormat(Time(12345), text, Int48Assign((int48*)New(8), 10), 0, 0);
		// Precision 10 prints 12.345 as 12.34, not rounded up; precision 100 prints tenths, with
		// hours once the time reaches an hour.
		Assert.Equal("12.34", TextOf(text));
		TimeFormat(Time(3605000), text, Int48Assign((int48*)New(8), 100), 0, 0);
		Assert.Equal("1:00:05.0", TextOf(text));
		// Only positive times are valid. TimeInit zeroes both the time and the place.
		Assert.Equal((62345, 1, 0, 0), (TimeGetMilliseconds(t), TimeIsValid(t), TimeIsValid(Time(0)), TimeIsValid(Time(-3))));
		TimeInit(t);
		Assert.Equal((0, 0, 0), (TimeGetMilliseconds(t), TimeIsValid(t), t->Place));

		double* d1 = (double*)New(16), d2 = (double*)New(16);
		*d1 = 45000.5;
		*d2 = 45000.5 + 0.4 / 86400;
		// Dates 0.4 s apart count as equal, while 0.6 s apart are distinct and ordered.
		Assert.True(IsDateEqual((ATL.COleDateTime*)d1, (ATL.COleDateTime*)d2));
		*d2 = 45000.5 + 0.6 / 86400;
		Assert.Equal((false, true, false, true), (IsDateEqual((ATL.COleDateTime*)d1, (ATL.COleDateTime*)d2), IsDateBefore((ATL.COleDateTime*)d1, (ATL.COleDateTime*)d2),
			IsDateAfter((ATL.COleDateTime*)d1, (ATL.COleDateTime*)d2), IsDateAfter((ATL.COleDateTime*)d2, (ATL.COleDateTime*)d1)));
		*d1 = -1.25;
		*d2 = -1.5;
		// With negative dates, -1.25 comes before -1.5. A status of 1 after d2's double makes the
		// comparison false.
		Assert.True(IsDateBefore((ATL.COleDateTime*)d1, (ATL.COleDateTime*)d2));
		*(int*)(d2 + 1) = 1;
		Assert.False(IsDateBefore((ATL.COleDateTime*)d1, (ATL.COleDateTime*)d2));
		*d1 = 4e6;
		// A span of 4e6 is out of range, so the check sets the status after the double to 1.
		COleDateTimeSpanCheckRange((ATL.COleDateTimeSpan*)d1);
		Assert.Equal(1, *(int*)(d1 + 1));
	}

	[Fact]
	public void StringHelpers() {
		var s = StringInit((CStringEx*)New(4), (char*)CStringGetString(Text("Hello")));
		var dst = StringInit((CStringEx*)New(4));
		// Indexes past the end and negative indexes both give '\0'.
		Assert.Equal(('e', '\0', '\0'), (StringCharAt(s, 1), StringGetAt(s, 5), StringGetAt(s, -1)));
		StringCopyRange(s, dst, 3, 10);
		StringInsert(dst, 'x', 1, 2);
		StringInsert(dst, Text("!"), 99);
		// Copying from 3 with too large a count gives lo. Two x at 1 give lxxo, and ! at index 99,
		// past the end, is appended.
		Assert.Equal("lxxo!", TextOf(dst));
		Assert.Equal("olleH", TextOf(StringReverse(StringAssign(dst, s), 0, 10)));
		// Reversing clamps to the length. Truncating returns the new length 2, leaving ol.
		Assert.Equal(2, StringTruncate(dst, 2));
		// A limit of 2 compares only ab, and -1 compares whole strings; ab against abc without
		// case gives -1.
		Assert.Equal((0, -1, 1, 0, -1), (StringCompare(Text("abc"), Text("abd"), 2), StringCompare(Text("abc"), Text("abd"), -1),
			StringCompare(Text("abcd"), Text("abc"), -1), StringCompareNoCase(Text("ABC"), (char*)CStringGetString(Text("abc")), -1), StringCompareNoCase(Text("ab"), (char*)CStringGetString(Text("abc")), -1)));
		sbyte* ansi = StringToAnsi(Text("\u00e9t\u00e9"), null, 0);
		StringAppendAnsi(dst, ansi);
		// Both é characters survive the ANSI conversion and the append.
		Assert.Equal("ol\u00e9t\u00e9", TextOf(dst));

		Assert.Equal((true, false, true, false), (CheckStringForAlphas((ATL.CStringT*)Text("12a")), CheckStringForAlphas((ATL.CStringT*)Text("12")),
			CheckStringForAlphanumerics((ATL.CStringT*)Text("a1")), CheckStringForAlphanumerics((ATL.CStringT*)Text("a-1"))));
		Assert.Equal((true, true, true, false), (IsTimeSeparator(':'), IsTimeSeparator('.'), IsTimeSeparator(','), IsTimeSeparator('-')));
		uint* w = (uint*)New(4);
		*w = 0x11223344;
		ReverseEndian(w);
		var flags = (int*)New(4);
		*flags = 1;
		SetFlag(flags, 4, true);
		SetFlag(flags, 1, false);
		// The four bytes are swapped end for end; flag 4 is set and flag 1 cleared, leaving 4.
		Assert.Equal((0x44332211u, 4), (*w, *flags));
	}

	[Fact]
	public void TextFilesPathsModesAndWriting() {
		var f = (CFileEx*)New(44);
		SetStr((byte*)f + 24, "C:\\meet.v2\\results.txt");
		CStringEx* name = Text(""), ext = Text(""), folder = Text("");
		FileGetName(f, name, false);
		FileGetExtension(f, ext);
		FileGetFolder(f, folder);
		// The last backslash is at 10, the name starts at 11 and the extension at 19; the dot in
		// meet.v2 is not taken for the extension.
		Assert.Equal((11, 10, 19, "results", "txt", "C:\\meet.v2"), (FileGetNameStart(f), FileGetLastBackslash(f), FileGetExtensionStart(f), TextOf(name), TextOf(ext), TextOf(folder)));
		var g = (CFileEx*)New(44);
		FileCopyPath(g, f);
		CFileSetFilePath((CFile*)g, (char*)CStringGetString(Text("x.txt")));
		// The path at 24 is copied, and CFileSetFilePath writes only the string at 12.
		Assert.Equal(("C:\\meet.v2\\results.txt", "x.txt"), (TextOf((byte*)g + 24), TextOf((byte*)g + 12)));
		SetStr((byte*)f + 24, "C:\\meet.v2\\page.html");
		// page.html gives -1. A path whose only dot is in a folder name also gives -1 and an empty
		// extension.
		Assert.Equal(-1, FileGetExtensionStart(f));
		SetStr((byte*)f + 24, "C:\\ab.c\\d");
		FileGetExtension(f, ext);
		Assert.Equal((-1, ""), (FileGetExtensionStart(f), TextOf(ext)));
		Throws(() => CFileSetFilePath((CFile*)g, null));

		FileSetReadMode(f, 2);
		// Read mode 2 puts 13 in the short at 28, and mode 5 puts 10.
		Assert.Equal((2, 13), (FileGetReadMode(f), (int)*(short*)((byte*)f + 28)));
		FileSetReadMode(f, 5);
		Assert.Equal((5, 10), (FileGetReadMode(f), (int)*(short*)((byte*)f + 28)));

		f = Open("out.txt", true);
		FileSetReadFormat(f, 3);
		FileSetWriteFormat(f, 3);
		// Format 3 writes the 2-byte mark FF FE and reports 1, and a then é take 4 bytes. Format 0
		// writes no mark and one byte per character.
		Assert.Equal((2, 1, 4), (FileWriteByteOrderMark(f), FileGetWriteFormat(f), FileWriteString(f, Text("a\u00e9"))));
		FileSetWriteFormat(f, 0);
		Assert.Equal((0, 2), (FileWriteByteOrderMark(f), FileWriteString(f, Text("b\u00e9"))));
		CFileClose((CFile*)f);
		Assert.Equal(new byte[] { 0xFF, 0xFE, 0x61, 0, 0xE9, 0, 0x62, 0xE9 }, File.ReadAllBytes(Path.Combine(dir, "out.txt")));
		f = (CFileEx*)New(44);
		SetStr((byte*)f + 24, Path.Combine(dir, "none.txt"));
		// A missing file opened for reading returns false rather than throwing.
		Assert.False(FileOpen(f, 0, false, null));
	}

	// A settings node of the given constructor, named and linked under its group as the tree keeps it.
	static byte* Node(byte* group, int size, delegate*<void*, void*> ctor, string name) {
		// A node keeps its name at 20 and its parent group at 16; a group's children are listed at
		// 32.
		byte* node = (byte*)ctor(New(size));
		SetStr(node + 20, name);
		*(int*)(node + 16) = (int)group;
		ListAdd((KList*)(group + 32), (KListItem*)node);
		return node;
	}
	static void* Bool(void* p) => RegistryBoolInit((KRBool*)p);
	static void* Int(void* p) => RegistryIntInit((KRInt*)p);
	static void* Float(void* p) => RegistryFloatInit((KRFloat*)p);
	static void* String(void* p) => RegistryStringInit((KRString*)p);
	static byte*[] Tree() {
		// Both passes build the same shape: Board with On, Port and Height, and Title under the
		// root. Values loaded into the second tree can then be checked against the first.
		byte* root = (byte*)RegistryGroupInit((KRGroup*)New(56)), board = (byte*)RegistryGroupNewSubgroup((KRGroup*)root, null);
		SetStr(board + 20, "Board");
		ListAdd((KList*)(root + 32), (KListItem*)board);
		return new[] { root, Node(board, 36, &Bool, "On"), Node(board, 52, &Int, "Port"), Node(board, 56, &Float, "Height"), Node(root, 44, &String, "Title") };
	}

	[Fact]
	public void SettingsSavedAndLoadedBack() {
		var t = Tree();
		// The numeric setter accepts a leading space in " 3" but rejects x3.
		Assert.True(RegistryBoolSetText((KRBool*)t[1], Text("1")) && RegistryValueSetFromText((KRValue*)t[2], Text(" 3")) && RegistryValueSetFromText((KRValue*)t[3], Text("2.25")) && RegistryStringSetText((KRString*)t[4], Text("Meet = 1")));
		Assert.False(RegistryValueSetFromText((KRValue*)t[2], Text("x3")));
		var f = Open("reg.ini", true);
		FileSetWriteFormat(f, 1);
		RegistrySave((KRegistry*)t[0], f);
		CFileClose((CFile*)f);
		// The saved file is UTF-16 with a byte order mark. Each line is key=value, with group
		// names joined by a backslash.
		Assert.Equal("\uFEFFBoard\\On=1\r\nBoard\\Port=3\r\nBoard\\Height=2.25\r\nTitle=Meet = 1\r\n", System.Text.Encoding.Unicode.GetString(File.ReadAllBytes(Path.Combine(dir, "reg.ini"))));

		var back = Tree();
		f = Open("reg.ini", false);
		RegistryLoad((KRegistry*)back[0], f);
		CFileClose((CFile*)f);
		var text = Text("");
		RegistryStringGetText((KRString*)back[4], text);
		// Every value sits at offset 32 of its node.
		Assert.Equal((1, 3, 2.25, "Meet = 1"), (*(int*)(back[1] + 32), *(int*)(back[2] + 32), *(double*)(back[3] + 32), TextOf(text)));
		RegistryBoolReset((KRBool*)back[1]);
		RegistryIntReset((KRInt*)back[2]);
		RegistryFloatReset((KRFloat*)back[3]);
		CStringEmpty((ATL.CSimpleStringT*)text);
		RegistryBoolGetText((KRBool*)back[1], text);
		Assert.Equal((0, 0, 0.0, "0"), (*(int*)(back[1] + 32), *(int*)(back[2] + 32), *(double*)(back[3] + 32), TextOf(text)));

		// board\port sets Port to 7 despite the case. Board\Ports is not taken for Port, and
		// Title\x leaves Title alone.
		File.WriteAllText(Path.Combine(dir, "reg.ini"), "board\\port=7\nTitle\\x=1\nBoard\\Ports=9\nboard\\height=\n");
		f = Open("reg.ini", false);
		RegistryLoad((KRegistry*)back[0], f);
		CFileClose((CFile*)f);
		Assert.Equal((7, 0.0, "Meet = 1"), (*(int*)(back[2] + 32), *(double*)(back[3] + 32), TextOf(back[4] + 32)));
	}

	[Theory]
	[InlineData("port=3", true, false)]
	[InlineData("Port 3", true, false)]
	[InlineData("ports=3", false, false)]
	[InlineData("port_a", false, false)]
	[InlineData("port\\x=1", false, true)]
	[InlineData("por", false, false)]
	public void SettingKeysMatchWholeNames(string line, bool value, bool group) {
		var node = New(56);
		SetStr(node + 20, "port");
		// A value key must be the whole name followed by = or a space; a group prefix needs a
		// backslash after the name; names compare without case.
		Assert.Equal((value, group), (RegistryValueMatchesKey((KRValue*)node, Text(line)), RegistryGroupMatchesPrefix((KRGroup*)node, Text(line))));
		Assert.True(RegistryGroupIsNamed((KRGroup*)node, Text("PORT")));
	}

	[Fact]
	public void ListsAndRandom() {
		var list = ListInit((KList*)New(16));
		byte* a = New(16), b = New(16), c = New(16);
		// ListAdd returns the new index, and inserting at 0 puts c first, giving c, a, b.
		Assert.Equal((0, 1, 0), (ListAdd(list, (KListItem*)a), ListAdd(list, (KListItem*)b), ListInsert(list, (KListItem*)c, 0)));
		Assert.Equal((3, 2, -1), (*(int*)((byte*)list + 4), ListIndexOf(list, (KListItem*)b), ListIndexOf(list, null)));
		Assert.True(ListGetAt(list, 1) == (KListItem*)a && ListGetAt(list, 3) == null);
		// Remove returns the item that followed the removed one.
		Assert.True(ListRemove(list, (KListItem*)a) == (KListItem*)b && ListGetAt(list, 1) == (KListItem*)b);
		ListDestroy(list);
		Assert.Equal((0, 0), (*(int*)((byte*)list + 4), *(int*)((byte*)list + 8)));

		var sparse = SparseArrayInit((KSparseArray*)New(20));
		byte* i1 = New(20), i2 = New(20);
		*(int*)(i2 + 16) = 5;
		ListAdd((KList*)sparse, (KListItem*)i1);
		ListAdd((KList*)sparse, (KListItem*)i2);
		*(int*)((byte*)sparse + 16) = (int)i2;
		// Removing the item that the word at 16 points to returns null and moves that pointer to
		// i1.
		Assert.True(SparseArrayRemove(sparse, (KListItem*)i2) == null);
		Assert.Equal(((int)i1, 5), (*(int*)((byte*)sparse + 16), SparseArrayItemGetValue((KSparseArrayItem*)i2)));
		SparseArrayDestroy(sparse);
		Assert.Equal((0, 0), (*(int*)((byte*)sparse + 4), *(int*)((byte*)sparse + 16)));

		var random = RandomInit((KRandom*)New(12), 1, 12345, 1103515245);
		// From seed 1 the step is seed × 1103515245 + 12345, and bits 16 to 30 are returned.
		Assert.Equal((short)((1103515245u + 12345u) >> 16 & 32767), RandomNext(random));
		var easy = New(28);
		*(int*)(easy + 20) = 5;
		*(int*)(easy + 24) = 7;
		var seen = new System.Collections.Generic.HashSet<int>();
		for (int i = 0; i < 200; i++) seen.Add(EasyRandomNext((EasyRandom*)easy));
		// With 5 at 20 and 7 at 24, 200 draws give exactly 5, 6 and 7.
		Assert.Equal(new[] { 5, 6, 7 }, System.Linq.Enumerable.OrderBy(seen, n => n));
	}
}
