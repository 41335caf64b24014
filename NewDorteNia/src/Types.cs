/*
 * Gives the module's native records fixed layouts. Each explicit struct pins its named fields at
 * byte offsets and sets a total Size, so a record read through a pointer lines up with memory the
 * rest of the module reads by raw offset, such as an array's count at +8. The CArray-shaped
 * wrappers keep their data address as an int at +4 and turn it into a typed pointer on each read
 * of m_pData. Records nest by value, so each outer offset plus the inner Size must meet the next
 * field. Structs with neither Size nor fields only name pointer types for the module's calls.
 */
using System.Runtime.InteropServices;

// The program's native records and classes. The code addresses them by byte offset with 32-bit
// pointers; a type declares a size only where the code steps over it, and a field only where the
// code names it.

[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CStringEx { }
/// <summary>
/// Six bytes with no fields, so it only reserves room; LTime puts two of them back to back at 0 and
/// 6.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 6)] internal struct int48 { }
[StructLayout(LayoutKind.Sequential, Size = 6)] internal struct uint48 { }

/// <summary>
/// 6 + 6 bytes of times and a 4-byte Place at 12 fill exactly 16. CAthlete lays its LTime fields 16
/// apart (Finish 144, HighJumpFinish 160, FinalFinish 176), so this Size must not change.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 16)]
internal struct LTime {
	[FieldOffset(0)] public int48 Time;
	[FieldOffset(6)] public int48 SplitTime;
	[FieldOffset(12)] public int Place;
}

/// <summary>
/// Bytes 0 to 3 are not named. Measurement sits at 16, a multiple of 8, and the string at 24 ends
/// at 28, leaving 4 bytes to 32; CAthlete's PreferredMark at 96 then ends at TotalPoints (128), and
/// TrialHJMark at 272 ends at HasHEHeat (304).
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 32)]
internal struct CMark {
	[FieldOffset(4)] public int InCompType;
	[FieldOffset(8)] public int CompCode;
	[FieldOffset(12)] public int Auxiliary;
	[FieldOffset(16)] public double Measurement;
	[FieldOffset(24)] public CStringEx PreferredToStringMetric;
}

[StructLayout(LayoutKind.Explicit, Size = 12)]
internal struct CSplit {
	[FieldOffset(4)] public CStringEx SplitMark;
	[FieldOffset(8)] public CStringEx Pace;
}

/// <summary>
/// A typed m_pData of AthleteEventsArray steps over these by 12 bytes per element.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 12)]
internal struct CAthleteEvents {
	[FieldOffset(4)] public int AthNum;
	[FieldOffset(8)] public int EventType;
}

/// <summary>
/// Only the code at 4 is named in 56 bytes; CAthlete embeds one at 32, so its next field,
/// IndivEventCode, starts at 32 + 56 = 88.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 56)]
internal struct CAffiliation {
	[FieldOffset(4)] public CStringEx AffiliationCode;
}

/// <summary>
/// Sizes only: a typed pointer to one of these steps by its Size, so m_pData[2] of a
/// RelayAthleteArray lies 2 × 28 = 56 bytes past the data.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 28)] internal struct CRelayAthlete { }
[StructLayout(LayoutKind.Sequential, Size = 28)] internal struct CSeedInfo { }
[StructLayout(LayoutKind.Sequential, Size = 12)] internal struct CPlacePoints { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CCellID { }
[StructLayout(LayoutKind.Sequential, Size = 92)] internal struct CLEvent { }
[StructLayout(LayoutKind.Sequential, Size = 152)] internal struct CLRound { }
[StructLayout(LayoutKind.Sequential, Size = 88)] internal struct CLHeat { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CMultiEvent { }

// CArray instances: vtable 0, m_pData 4, m_nSize 8, m_nMaxSize 12, m_nGrowBy 16.
[StructLayout(LayoutKind.Explicit, Size = 20)]
internal unsafe struct AthleteEventsArray { [FieldOffset(4)] int p; [FieldOffset(8)] public int m_nSize; public CAthleteEvents* m_pData => (CAthleteEvents*)p; }
/// <summary>
/// The same 20-byte shape as AthleteEventsArray: the address stays a 32-bit int so the struct keeps
/// its size, and m_pData casts it on each read. CAthlete places Events, Predecessors and
/// HistoricResults at 212, 232 and 252, each ending where the next begins.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 20)]
internal unsafe struct StringArray { [FieldOffset(4)] int p; [FieldOffset(8)] public int m_nSize; public CStringEx* m_pData => (CStringEx*)p; }
[StructLayout(LayoutKind.Explicit, Size = 20)]
internal unsafe struct MarkArray { [FieldOffset(4)] int p; [FieldOffset(8)] public int m_nSize; public CMark* m_pData => (CMark*)p; }
[StructLayout(LayoutKind.Explicit, Size = 20)]
internal unsafe struct SplitArray { [FieldOffset(4)] int p; [FieldOffset(8)] public int m_nSize; public CSplit* m_pData => (CSplit*)p; }
[StructLayout(LayoutKind.Explicit, Size = 20)]
internal unsafe struct RelayAthleteArray { [FieldOffset(4)] int p; [FieldOffset(8)] public int m_nSize; public CRelayAthlete* m_pData => (CRelayAthlete*)p; }
[StructLayout(LayoutKind.Explicit, Size = 20)]
internal unsafe struct DoubleArray { [FieldOffset(4)] int p; [FieldOffset(8)] public int m_nSize; public double* m_pData => (double*)p; }
[StructLayout(LayoutKind.Explicit, Size = 20)]
internal unsafe struct RoundArray { [FieldOffset(4)] int p; [FieldOffset(8)] public int m_nSize; public CLRound* m_pData => (CLRound*)p; }
/// <summary>
/// Arrays the module only steps over or passes by pointer; it reads their count by raw offset, as
/// AthleteViewFillGrid does at +8 of the document's AthleteArray.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 20)] internal struct IntArray { }
[StructLayout(LayoutKind.Sequential, Size = 20)] internal struct ShortArray { }
[StructLayout(LayoutKind.Sequential, Size = 20)] internal struct AthleteArray { }
[StructLayout(LayoutKind.Sequential, Size = 20)] internal struct HeatArray { }
[StructLayout(LayoutKind.Sequential, Size = 20)] internal struct AffiliationArray { }
[StructLayout(LayoutKind.Sequential, Size = 20)] internal struct EventArray { }
[StructLayout(LayoutKind.Sequential, Size = 20)] internal struct PlacePointsArray { }
[StructLayout(LayoutKind.Sequential, Size = 20)] internal struct ElemPosArray { }
[StructLayout(LayoutKind.Sequential, Size = 20)] internal struct SeedInfoArray { }
[StructLayout(LayoutKind.Sequential, Size = 20)] internal struct UIntArray { }
[StructLayout(LayoutKind.Sequential, Size = 20)] internal struct MultiEventArray { }
// Classes derived from the arrays above (their destructors call the base one), and the map.
internal struct IntList { } internal struct GridRowArray { } internal struct GridRow { }
/// <summary>
/// These types, like IntList, GridRowArray and GridRow, have no Size and no fields; C# gives an
/// empty struct a size of 1, so they only name pointer types and must not be embedded where the
/// native size matters.
/// </summary>
internal struct AthleteEventsList { } internal struct EventList { } internal struct jk { }
internal struct jl { } internal struct jm { } internal struct jn { } internal struct jo { }
internal struct jp { } internal struct jq { } internal struct jr { } internal struct AthleteList { }
internal struct SeedInfoList { } internal struct kh { } internal struct ki { }
internal struct RelayAthleteList { } internal struct ko { } internal struct SplitList { }
internal struct kq { } internal struct kr { } internal struct kx { } internal struct ky { }
internal struct UIntList { } internal struct ShortList { } internal struct BarHeightList { }
internal struct lo { } internal struct lq { } internal struct PlacePointsList { }
internal struct qr { }
/// <summary>
/// CAssoc is nested so the map's entry type is named CellIDMap.CAssoc; both are empty.
/// </summary>
internal struct CellIDMap { internal struct CAssoc { } }

/// <summary>
/// 376 bytes, the element size that athlete removal also passes by hand to ArrayRemoveAt; Flags at
/// 364 ends at 368, so the last 8 bytes are not named.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 376)]
internal struct CAthlete {
	[FieldOffset(4)] public int HeatNum;
	[FieldOffset(8)] public int Place;
	[FieldOffset(12)] public CStringEx Bib;
	/// <summary>
	/// A 2-byte value at 16; bytes 18 and 19 are not named and LastName starts at 20.
	/// </summary>
	[FieldOffset(16)] public ushort LaneNum;
	[FieldOffset(20)] public CStringEx LastName;
	[FieldOffset(24)] public CStringEx FirstName;
	[FieldOffset(28)] public CStringEx Nationality;
	[FieldOffset(32)] public CAffiliation Affils;
	[FieldOffset(88)] public CStringEx IndivEventCode;
	[FieldOffset(92)] public int Gender;
	[FieldOffset(96)] public CMark PreferredMark;
	[FieldOffset(128)] public double TotalPoints;
	[FieldOffset(136)] public double GoalPoints;
	[FieldOffset(144)] public LTime Finish;
	[FieldOffset(160)] public LTime HighJumpFinish;
	[FieldOffset(176)] public LTime FinalFinish;
	/// <summary>
	/// The int at 192 precedes the 16-byte SEvtFinish at 196, which ends at 212 where Events
	/// starts.
	/// </summary>
	[FieldOffset(192)] public int HasSEvtFinish;
	[FieldOffset(196)] public LTime SEvtFinish;
	[FieldOffset(212)] public AthleteEventsArray Events;
	[FieldOffset(232)] public SplitArray Predecessors;
	[FieldOffset(252)] public MarkArray HistoricResults;
	[FieldOffset(272)] public CMark TrialHJMark;
	[FieldOffset(304)] public int HasHEHeat;
	[FieldOffset(308)] public int Rule39_IAAF_Cat;
	[FieldOffset(312)] public CStringEx SexParam;
	/// <summary>
	/// This array's count decides an athlete's type: AthletePasses treats a record with
	/// RecentItems.m_nSize above 0 as type 2 and any other as type 1, so an empty array makes an
	/// individual athlete.
	/// </summary>
	[FieldOffset(316)] public RelayAthleteArray RecentItems;
	[FieldOffset(336)] public StringArray SEPoints;
	[FieldOffset(356)] public CStringEx ARR_CAU_PEN;
	[FieldOffset(360)] public int HasSEvtResults;
	[FieldOffset(364)] public int Flags;
}

/// <summary>
/// Explicit without Size: the C# size ends just past the field at 148 (152 bytes), which says
/// nothing of the dialog's native size.
/// </summary>
[StructLayout(LayoutKind.Explicit)] internal struct CAthleteMoreInfoDlg { [FieldOffset(148)] public int m_bEdited; }
[StructLayout(LayoutKind.Explicit)]
internal struct CAthleteNumberingDlg {
	[FieldOffset(148)] public int m_UseOptions;
	[FieldOffset(152)] public int m_LQ;
	[FieldOffset(156)] public int m_SequenceNumberStarter;
}
/// <summary>
/// doc at 116 holds the document as a 32-bit int that m_dorteNiaDoc casts back, and the 1104-byte
/// grid at 192 ends exactly at 1296. EventViewFillGrid reads its document and grid at the same +116
/// and +192 by raw offset.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 1296)]
internal unsafe struct CAthleteView {
	[FieldOffset(116)] int doc;
	[FieldOffset(192)] public CGridCtrl m_Grid;
	public CDorteNiaDoc* m_dorteNiaDoc => (CDorteNiaDoc*)doc;
}
/// <summary>
/// Its Size only reserves the grid's bytes inside a view; the module reads members by raw offset,
/// such as the int at +268 that EventViewFillGrid compares with the rows it needs before growing
/// the grid.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 1104)] internal struct CGridCtrl { }
/// <summary>
/// Two single bytes at 192 and 193; with no Size the C# struct ends at 194.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
internal struct CScoreboards {
	[FieldOffset(192)] public byte StandardShown;
	[FieldOffset(193)] public byte GoSoonShown;
	internal struct State { }
}
internal struct CScoreboard { internal struct LSSPage { } internal struct LSSSection { } internal struct SSI { } }
/// <summary>
/// ElemPos and KStreamMenu.Stream carry Sizes of 32 and 20 for stepping over them, while their
/// outer types stay empty.
/// </summary>
internal struct CMarkup { [StructLayout(LayoutKind.Sequential, Size = 32)] internal struct ElemPos { } }
internal struct KStreamMenu { [StructLayout(LayoutKind.Sequential, Size = 20)] internal struct Stream { } }

/// <summary>
/// Empty pointer targets; like the lists above, each is 1 byte in C# and says nothing of the native
/// size.
/// </summary>
internal struct CAboutDlg { } internal struct CAddEditAthleteDlg { } internal struct CAddEditEventDlg { }
internal struct CAddEditRelayDlg { } internal struct CAdvancementSelectionDlg { } internal struct CAffiliationSetupDlg { }
internal struct CAthleteViewFrm { } internal struct CBreakTiesDlg { } internal struct CCompetitionDlg { }
internal struct CCreateLoadCompetitionDlg { } internal struct CDorteNiaApp { } internal struct CDorteNiaDoc { }
internal struct CEventView { } internal struct CEventViewFrm { } internal struct CFieldSeriesDlg { }
internal struct CFileEx { } internal struct CFinishlynxDatabaseNotificationDlg { } internal struct CFolderDialog { }
internal struct CGridCellBase { } internal struct CHeatToolBar { } internal struct CHeatView { }
internal struct CHeatViewFrm { } internal struct CHyperLink { } internal struct CImportResultsDlg { }
internal struct CInPlaceEdit { } internal struct CLaneOrder { } internal struct CMainFrame { }
internal struct CMultiEventSelectionDlg { } internal struct COptionsAthletePage { } internal struct COptionsDatabasePage { }
internal struct COptionsGeneralPage { } internal struct COptionsPrintingPage { } internal struct COptionsResultsPage { }
internal struct COptionsScoreboardPage { } internal struct COptionsScoringPage { } internal struct COptionsSeedingPage { }
internal struct COptionsSheet { } internal struct CPrintEntriesDlg { } internal struct CPrintEventsDlg { }
internal struct CPrintFieldScoreSheetsDlg { } internal struct CPrintFinishLineSheetsDlg { } internal struct CPrintMeetProgramDlg { }
internal struct CPrintMultiResultsDlg { } internal struct CPrintPreviewDlg { } internal struct CPrintResultsDlg { }
internal struct CPrintStandingsDlg { } internal struct CProgressBar { } internal struct CPurgeMeetDlg { }
internal struct CRenumberingMessageBox { } internal struct CSplashThread { } internal struct CSplashWnd { }
internal struct CTelretraDatabaseNotificationDlg { } internal struct CTitleTip { } internal struct CXceedZip { }
internal struct EasyRandom { } internal struct KList { } internal struct KListItem { } internal struct KMutex { }
internal struct KPersistent { } internal struct KRandom { } internal struct KRBool { } internal struct KRFloat { }
internal struct KRGroup { } internal struct KRInt { } internal struct KRNode { } internal struct KRString { }
internal struct KRValue { } internal struct KRegistry { } internal struct KSerialPort { } internal struct KSocket { }
internal struct KSparseArray { } internal struct KSparseArrayItem { } internal struct KStream { }
internal struct KTCPSocket { } internal struct KUDPSocket { } internal struct MessageText { }
