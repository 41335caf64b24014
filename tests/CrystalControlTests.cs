/*
 * Drives the Crystal Reports preview control inside a shown form against a report file written to
 * a fresh temporary folder. The tests then press its export buttons and check the file written and
 * the message boxes shown. Show builds and configures the control, Click answers the modal dialogs
 * that a button raises, and each test compares the output line by line.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalReportsPreview;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CrystalControlTests : IDisposable
{
	readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
	readonly Form form = new Form();

	public void Dispose()
	{
		form.Dispose();
		Directory.Delete(dir, true);
	}

	/// <summary>
	/// Writes text as the report file, whose first line is what the viewer shows; columns goes to
	/// ConfigureCrystalReports, and 2 makes the flat export refuse.
	/// </summary>
	CrystalControl Show(string report, string text, int columns = 1)
	{
		File.WriteAllText(Path.Combine(dir, report), text);
		var c = new CrystalControl();
		form.Controls.Add(c);
		form.Show();
		// The first string is the message box text after an export and the fourth the refusal for
		// two columns; the second and third label the export buttons.
		c.SetPreviewStrings("Saved", "To HTML 4.0", "To flat HTML", "No columns", "Club:");
		c.ConfigureCrystalReports(dir, report, "", columns);
		return c;
	}

	// Clicks a button of the control; a timer answers the save dialog with the file and
	// closes each message box, keeping its text.
	List<string> Click(CrystalControl c, string button, string file)
	{
		var said = new List<string>();
		var timer = new Timer { Interval = 50 };
		// Fires while PerformClick blocks in the modal loop; a form with a msgbox_text field
		// counts as a message box, and any other modal form as the save dialog, whose plain
		// drop-down combo box gets the path.
		timer.Tick += (s, e) =>
		{
			foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
			{
				var text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
				if (text != null)
				{
					said.Add((string)text.GetValue(f));
					f.Close();
					continue;
				}
				f.Controls.OfType<ComboBox>().Single(b => b.GetType() == typeof(ComboBox) && b.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
				f.Controls.OfType<Button>().Single(b => b.Text == "Save").PerformClick();
			}
		};
		timer.Start();
		try { ((Button)c.Controls[button]).PerformClick(); }
		finally { timer.Dispose(); }
		return said;
	}

	[Fact]
	public void PreviewShowsTheReportAndTheButtonTexts()
	{
		var c = Show("LPResults.rpt", "Results\n");
		Assert.IsType<ReportDocument>(c.CrystalReportViewer.ReportSource);
		Assert.Equal("Results", c.CrystalReportViewer.Controls[0].Text);
		Assert.Equal("To HTML 4.0", c.Controls["ExportToHTML4Button"].Text);
		Assert.Equal("To flat HTML", c.Controls["ExportToFlatHTMLButton"].Text);
	}

	[Fact]
	public void ExportToHtml4WritesTheChosenFile()
	{
		var c = Show("LPResults.rpt", "A & B\n");
		var file = Path.Combine(dir, "out.html");
		Assert.Equal(new[] { "Saved" }, Click(c, "ExportToHTML4Button", file));
		Assert.Contains("A &amp; B", File.ReadAllText(file));
	}

	// The Copyright line opens a block of `skip` dropped lines.
	[Theory]
	[InlineData("LPEventEntriesByAthlete.rpt", 9, false, false)]
	[InlineData("LPEventEntriesByAffiliation.rpt", 2, false, false)]
	[InlineData("LPMeetProgram.rpt", 10, true, false)]
	[InlineData("LPResults.rpt", 10, true, true)]
	public void ExportToFlatHtmlRewritesTheTextExport(string report, int skip, bool framed, bool oneHeading)
	{
		var block = new[] { "Copyright 2024" }.Concat(Enumerable.Range(2, 11).Select(i => "L" + i));
		var c = Show(report, string.Join("\n", new[] { "\"Meet\"", "" }.Concat(block).Concat(new[] { "Event 1", "Club: A", "r1", "Event 1", "r2" })));
		var file = Path.Combine(dir, "flat.html");
		Assert.Equal(new[] { "Saved" }, Click(c, "ExportToFlatHTMLButton", file));
		var frame = framed ? new[] { "=======" } : new string[0];
		// Title quotes and the blank line go, each Event heading follows a one-space line, framed
		// reports wrap the club line in =======, and LPResults drops the repeated Event 1.
		var expected = new[] { "<HTML>", "<BODY>", "<P>", "<PRE>", "Meet" }.Concat(block.Skip(skip)).Concat(new[] { " ", "Event 1" })
			.Concat(frame).Concat(new[] { "Club: A" }).Concat(frame).Concat(new[] { "r1" })
			.Concat(oneHeading ? new string[0] : new[] { " ", "Event 1" }).Concat(new[] { "r2", "</PRE>", "</BODY>", "</HTML>" });
		Assert.Equal(expected, File.ReadAllLines(file));
	}

	[Theory]
	[InlineData("LPResults.rpt", 2, "No columns")]
	[InlineData("LPFinishLineSheets.rpt", 1, "Exporting to flat HTML is not supported for Finish Line Sheets")]
	[InlineData("LPFieldScoreSheets.rpt", 1, "Exporting to flat HTML is not supported for Field Event Score Sheets")]
	public void ExportToFlatHtmlRefuses(string report, int columns, string message)
	{
		var c = Show(report, "Event 1\n", columns);
		Assert.Equal(new[] { message }, Click(c, "ExportToFlatHTMLButton", Path.Combine(dir, "flat.html")));
		// Only the report file remains, so a refusal writes nothing.
		Assert.Single(Directory.GetFiles(dir));
	}
}
