// The document, the views, their frames and the main frame.
internal unsafe partial class Module1 {
	internal static CAthleteView* lsk(CAthleteView* view) => throw new System.NotImplementedException();
	internal static void lsx(CAthleteView* view) => throw new System.NotImplementedException();
	internal static CAthleteViewFrm* lyj(CAthleteViewFrm* frame) => throw new System.NotImplementedException();
	internal static CEventView* mbu(CEventView* view) => throw new System.NotImplementedException();
	internal static void mcm(CEventView* view, ushort index, int a, bool b) => throw new System.NotImplementedException();
	internal static CEventViewFrm* mhb(CEventViewFrm* frame) => throw new System.NotImplementedException();
	internal static CHeatView* mkl(CHeatView* view) => throw new System.NotImplementedException();
	internal static void mlo(CHeatView* view, int sortBy) => throw new System.NotImplementedException();
	internal static CHeatViewFrm* mrd(CHeatViewFrm* frame) => throw new System.NotImplementedException();
	internal static CDorteNiaDoc* myj(CDorteNiaDoc* doc) => throw new System.NotImplementedException();
	internal static int myx(CDorteNiaDoc* doc, ushort gender, ushort type) => throw new System.NotImplementedException();
	internal static void mzp(CDorteNiaDoc* doc) => throw new System.NotImplementedException();
	internal static void mzq(CDorteNiaDoc* doc, char separator) => throw new System.NotImplementedException();
	internal static void mzs(CDorteNiaDoc* doc) => throw new System.NotImplementedException();
	internal static void nam(CDorteNiaDoc* doc) => throw new System.NotImplementedException();
	internal static void mzx(CDorteNiaDoc* doc) => throw new System.NotImplementedException();
	internal static void mzz(CDorteNiaDoc* doc, int a) => throw new System.NotImplementedException();
	internal static void nab(CDorteNiaDoc* doc, int a) => throw new System.NotImplementedException();
	internal static void nad(CDorteNiaDoc* doc, int a) => throw new System.NotImplementedException();
	internal static void ncb(CMainFrame* frame) => throw new System.NotImplementedException();
	internal static void ncc(CMainFrame* frame) => throw new System.NotImplementedException();
	internal static void nry(CPurgeMeetDlg* dlg, int a) => throw new System.NotImplementedException();
	internal static void nrz(CPurgeMeetDlg* dlg, int a) => throw new System.NotImplementedException();
	internal static void nsa(CPurgeMeetDlg* dlg, int a) => throw new System.NotImplementedException();
}
