// The dialogs, the options sheet and its pages, the splash screen, the hyperlink and the progress bar.
internal unsafe partial class Module1 {
	internal static CSplashThread* kkc(CSplashThread* thread) => throw new System.NotImplementedException();
	internal static int kkt(CSplashWnd* wnd) => throw new System.NotImplementedException();
	internal static void ldi(CHyperLink* a) => throw new System.NotImplementedException();
	internal static void ldl(CHyperLink* a, int error) => throw new System.NotImplementedException();
	internal static int ldm(CHyperLink* a, char* url, int showCmd) => throw new System.NotImplementedException();
	internal static CProgressBar* ldt(CProgressBar* a) => throw new System.NotImplementedException();
	internal static int lee(CProgressBar* a) => throw new System.NotImplementedException();
	internal static void ljd(CAddEditEventDlg* self) => throw new System.NotImplementedException();
	internal static void lkv(CAddEditRelayDlg* self, int item, int subItem, int a) => throw new System.NotImplementedException();
	internal static COptionsAthletePage* nej(COptionsAthletePage* page) => throw new System.NotImplementedException();
	internal static COptionsDatabasePage* neu(COptionsDatabasePage* page) => throw new System.NotImplementedException();
	internal static COptionsGeneralPage* nfk(COptionsGeneralPage* page) => throw new System.NotImplementedException();
	internal static COptionsPrintingPage* nfy(COptionsPrintingPage* page) => throw new System.NotImplementedException();
	internal static COptionsResultsPage* ngj(COptionsResultsPage* page) => throw new System.NotImplementedException();
	internal static COptionsScoringPage* nim(COptionsScoringPage* page) => throw new System.NotImplementedException();
	internal static COptionsSeedingPage* niz(COptionsSeedingPage* page) => throw new System.NotImplementedException();
	internal static void nhn(COptionsScoreboardPage* page) => throw new System.NotImplementedException();
	internal static void nho(COptionsScoreboardPage* page) => throw new System.NotImplementedException();
	internal static void nhp(COptionsScoreboardPage* page, CStringEx* setting, int a) => throw new System.NotImplementedException();
	internal static void nig(COptionsScoreboardPage* page) => throw new System.NotImplementedException();
	internal static CRuntimeClass* njm() => throw new System.NotImplementedException();
	internal static void nkm(CPrintEntriesDlg* dlg, int kind) => throw new System.NotImplementedException();
	internal static void nli(CPrintEventsDlg* dlg, int kind, int a) => throw new System.NotImplementedException();
	internal static void nmc(CPrintFieldScoreSheetsDlg* dlg, int kind, int a) => throw new System.NotImplementedException();
	internal static void nmw(CPrintFinishLineSheetsDlg* dlg, int kind, int a) => throw new System.NotImplementedException();
	internal static void nnt(CPrintMeetProgramDlg* dlg, int kind, int a) => throw new System.NotImplementedException();
	internal static void nqd(CPrintResultsDlg* dlg, int kind, int a) => throw new System.NotImplementedException();
}
