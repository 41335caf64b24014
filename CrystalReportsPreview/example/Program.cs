// Shows a report file in CrystalControl: Example.exe path/to/Report.rpt [columns]
using System.IO;
using System.Windows.Forms;
using CrystalReportsPreview;

/// <summary>
/// Puts a docked CrystalControl in a form, gives it its preview strings, and points it at the
/// report named by the first argument (split into folder and file name). The second argument, when
/// present, is parsed as an int; otherwise 1 is passed. The form's message loop then runs.
/// </summary>
static class Program
{
	static void Main(string[] args)
	{
		var control = new CrystalControl { Dock = DockStyle.Fill };
		var form = new Form { Text = "Report preview", Width = 940, Height = 600 };
		form.Controls.Add(control);
		control.SetPreviewStrings("Save complete.", "Export to HTML 4.0", "Export to flat HTML", "Multi-column reports can't be exported to flat HTML.", "Affiliation");
		string file = Path.GetFullPath(args[0]);
		control.ConfigureCrystalReports(Path.GetDirectoryName(file), Path.GetFileName(file), "", args.Length > 1 ? int.Parse(args[1]) : 1);
		Application.Run(form);
	}
}
