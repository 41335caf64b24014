// Stand-in for MFC's CWinFormsControl host (here CWinFormsControl<CrystalControl>): it creates the
// real WinForms control, which runs under Mono, and keeps it reachable through the events helper's
// m_pControl. The control's site is at +108; the site holds the helper's GCHandle at +240.
using System.Runtime.InteropServices;
using Microsoft.VisualC.MFC;

internal unsafe partial class Module1 {
	// CreateManagedControl: the control takes the place, size and id of the placeholder item.
	internal static int CWinFormsControlCreateManagedControl(CWinFormsControl* control, uint style, int placeholderId, int parentWnd) {
		int parent = H((CWnd*)parentWnd), placeholder = DlgItem(parent, placeholderId);
		var helper = new CWinFormsEventsHelper { m_pControl = new CrystalReportsPreview.CrystalControl() };
		var site = (CWinFormsControlSite*)@new(244);
		*(int*)((byte*)site + 240) = (int)GCHandle.ToIntPtr(GCHandle.Alloc(helper));
		*(int*)((byte*)control + 108) = (int)site;
		int h = CreateWindowExW(0, "WindowsForms10.Window", "", style | 0x50000000, parent, placeholderId);
		if (W(placeholder) != null) {
			var p = windows[placeholder];
			windows[h].X = p.X; windows[h].Y = p.Y; windows[h].Cx = p.Cx; windows[h].Cy = p.Cy;
			DestroyWindow(placeholder);
		}
		CWndAttach((CWnd*)control, h);
		return 1;
	}
}
