// A plain stand-in for the report viewer control, which no registry serves.
// It shows the loaded report's text in a read-only box; the renderer is not rebuilt.
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;

namespace CrystalDecisions.Windows.Forms
{
	public class CrystalReportViewer : UserControl
	{
		readonly TextBox box = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill };
		object source;

		public CrystalReportViewer() { Controls.Add(box); }

		public int ActiveViewIndex { get; set; }

		public object ReportSource
		{
			get { return source; }
			set
			{
				source = value;
				var doc = value as ReportDocument;
				box.Text = doc == null ? "" : string.Join("\r\n", doc.Lines);
			}
		}
	}
}
