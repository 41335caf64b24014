/*
 * Hosts a Crystal Reports viewer with two buttons that export the loaded report as HTML 4.0 or as
 * "flat" HTML. The host first calls SetPreviewStrings to supply the display texts, then
 * ConfigureCrystalReports to load a report file into a ReportDocument that the viewer and both
 * export handlers share. Flat export writes the report as plain text to a temporary file, filters
 * its lines according to the report's file name, and wraps the rest in a PRE block. Errors from
 * setup and loading are shown in a message box rather than thrown.
 */
using System;
using System.IO;
using System.Net;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using CrystalDecisions.Windows.Forms;

namespace CrystalReportsPreview
{

	public class CrystalControl : UserControl
	{

		private CrystalDecisions.CrystalReports.Engine.ReportDocument thisDocument;
		private string path;
		private string reportName;
		private string saveCompleteText;
		private string saveHTMLText;
		private string saveFlatHTMLText;
		/// <summary>
		/// Shown instead of exporting when the report was configured with more than one column.
		/// </summary>
		private string multiColumnNotSupportedText;
		/// <summary>
		/// Lines of the text export that contain this string are treated as affiliation headings in
		/// the flat export.
		/// </summary>
		private string affiliationString;
		private int numColumns;
		private IContainer components;
		public CrystalReportViewer CrystalReportViewer;
		private Button ExportToHTML4Button;
		private Button ExportToFlatHTMLButton;

		public CrystalControl()
		{
			try
			{
				InitializeComponent();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
		}

		private void CrystalControl_Load(System.Object sender, System.EventArgs e)
		{

		}

		private void CrystalReportViewer_Load(object sender, EventArgs e)
		{

		}

		public void SetPreviewStrings(string _saveCompleteText, string _saveHTMLText, string _saveFlatHTMLText, string _multiColumnNotSupportedText, string _affiliationString)
		{
			saveCompleteText = _saveCompleteText;
			saveHTMLText = _saveHTMLText;
			saveFlatHTMLText = _saveFlatHTMLText;
			multiColumnNotSupportedText = _multiColumnNotSupportedText;
			affiliationString = _affiliationString;
		}
		/// <summary>
		/// Sets the button captions from the strings given to SetPreviewStrings, so that call must
		/// come first. Any previously loaded document is closed before the new one replaces it. If
		/// Load throws, the error is shown and the viewer keeps its earlier report source.
		/// </summary>
		public void ConfigureCrystalReports(string _path, string _reportName, string _xmlSourceFiles, int _NumColumns)
		{

			try
			{
				path = _path;
				reportName = _reportName;
				ExportToHTML4Button.Text = saveHTMLText;
				ExportToFlatHTMLButton.Text = saveFlatHTMLText;
				numColumns = _NumColumns;

				if (thisDocument != null)
					thisDocument.Close();
				thisDocument = new ReportDocument();

				// The report is found by joining the folder and file name with a backslash.
				thisDocument.Load(_path + "\\" + _reportName);
				CrystalReportViewer.ReportSource = thisDocument;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
		}



		/// <summary>
		/// Expects ConfigureCrystalReports to have loaded a document. The export runs only if the
		/// dialog returns OK with a non-empty file name.
		/// </summary>
		private void ExportToHTML4_Click(object sender, EventArgs e)
		{

			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.Filter = "HTML Files (*.html)|*.html";
			saveFileDialog.Title = saveHTMLText;
			saveFileDialog.RestoreDirectory = true;
			if (saveFileDialog.ShowDialog() == DialogResult.OK && saveFileDialog.FileName != "")
			{
				thisDocument.ExportToDisk(ExportFormatType.HTML40, saveFileDialog.FileName);
				MessageBox.Show(saveCompleteText, "DorteNia");

			}

		}

		/// <summary>
		/// Flat export is refused for multi-column reports and for the finish line and field score
		/// sheet reports, each with its own message.
		/// </summary>
		private void ExportToFlatHTMLButton_Click(object sender, EventArgs e)
		{
			if (numColumns > 1)
			{
				MessageBox.Show(multiColumnNotSupportedText, "DorteNia");
				return;
			}

			if (reportName.Equals("LPFinishLineSheets.rpt"))
			{
				MessageBox.Show("Exporting to flat HTML is not supported for Finish Line Sheets", "DorteNia");
				return;
			}

			if (reportName.Equals("LPFieldScoreSheets.rpt") || reportName.Equals("LPFieldScoreSheetsLandscape.rpt"))
			{
				MessageBox.Show("Exporting to flat HTML is not supported for Field Event Score Sheets", "DorteNia");
				return;
			}

			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.Filter = "HTML Files (*.html)|*.html";
			saveFileDialog.Title = saveFlatHTMLText;
			saveFileDialog.RestoreDirectory = true;
			if (saveFileDialog.ShowDialog() == DialogResult.OK && saveFileDialog.FileName != "")
			{
				// The report is first exported as plain text beside the chosen file, with ".tmp"
				// appended to its name, and that text is then rewritten into the HTML file, its
				// lines HTML-encoded.
				thisDocument.ExportToDisk(ExportFormatType.Text, saveFileDialog.FileName + ".tmp");
				StreamWriter writer = new StreamWriter(saveFileDialog.FileName);
				writer.WriteLine("<HTML>");
				writer.WriteLine("<BODY>");
				writer.WriteLine("<P>");
				writer.WriteLine("<PRE>");

				bool skipping = false;
				int skipCount = 0;
				int skipLimit = 0;
				string lastEventName = "";

				foreach (string line in File.ReadLines(saveFileDialog.FileName + ".tmp"))
				{
					if (skipping)
					{
						if (skipCount < skipLimit)
						{
							skipCount++;
							continue;
						}
						else
						{
							skipCount = 0;
							skipping = false;
						}
					}

					// Double quotes are removed from every line before any test or output.
					string newLine = line.Replace("\"", "");
					if (newLine.Contains("Copyright") || newLine.Contains("copyright"))
					{
						skipping = true;
						skipCount++;
						if (reportName.Equals("LPEventEntriesByAthlete.rpt") || reportName.Equals("LPEventEntriesByEvent.rpt"))
						{
							skipLimit = 9;
						}
						else if (reportName.Equals("LPEventEntriesByAffiliation.rpt"))
						{
							skipLimit = 2;
						}
						else
						{
							skipLimit = 10;
						}
					}
					else if (newLine.StartsWith("Event") || newLine.StartsWith("event"))
					{
						if (reportName.Equals("LPResults.rpt"))
						{
							// For LPResults.rpt, an event heading is written only when it differs,
							// ignoring case, from the previous event heading. This drops repeated
							// headings.
							if (newLine.ToLower() != lastEventName.ToLower())
							{
								writer.WriteLine(" ");
								writer.WriteLine(WebUtility.HtmlEncode(newLine));
							}
						}
						else
						{
							writer.WriteLine(" ");
							writer.WriteLine(WebUtility.HtmlEncode(newLine));
						}
						lastEventName = newLine;
					}
					else if (newLine.Contains(affiliationString))
					{
						if (reportName.Equals("LPResults.rpt") || reportName.Equals("LPMeetProgram.rpt"))
						{
							// The rule is as long as the unencoded line, so "Club A" (6
							// characters) gets "======".
							string underline = "".PadLeft(newLine.Length, '=');
							writer.WriteLine(underline);
							writer.WriteLine(WebUtility.HtmlEncode(newLine));
							writer.WriteLine(underline);
						}
						else
						{
							writer.WriteLine(WebUtility.HtmlEncode(newLine));
						}
					}
					else if (newLine != "")
					{
						writer.WriteLine(WebUtility.HtmlEncode(newLine));
					}
				}
				writer.WriteLine("</PRE>");
				writer.WriteLine("</BODY>");
				writer.WriteLine("</HTML>");
				writer.Close();
				File.Delete(saveFileDialog.FileName + ".tmp");

				MessageBox.Show(saveCompleteText, "DorteNia");

			}
		}

		/// <summary>
		/// Also closes the loaded report document when disposing.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			if (disposing && thisDocument != null)
			{
				thisDocument.Close();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.CrystalReportViewer = new CrystalDecisions.Windows.Forms.CrystalReportViewer();
			this.ExportToHTML4Button = new System.Windows.Forms.Button();
			this.ExportToFlatHTMLButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// CrystalReportViewer
			// 
			this.CrystalReportViewer.ActiveViewIndex = -1;
			this.CrystalReportViewer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.CrystalReportViewer.Cursor = System.Windows.Forms.Cursors.Default;
			this.CrystalReportViewer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.CrystalReportViewer.Location = new System.Drawing.Point(0, 0);
			this.CrystalReportViewer.Name = "CrystalReportViewer";
			this.CrystalReportViewer.Size = new System.Drawing.Size(917, 560);
			this.CrystalReportViewer.TabIndex = 0;
			this.CrystalReportViewer.Load += new System.EventHandler(this.CrystalReportViewer_Load);
			// 
			// ExportToHTML4Button
			// 
			this.ExportToHTML4Button.AutoSize = true;
			this.ExportToHTML4Button.Location = new System.Drawing.Point(520, 4);
			this.ExportToHTML4Button.Name = "ExportToHTML4Button";
			this.ExportToHTML4Button.Size = new System.Drawing.Size(147, 26);
			this.ExportToHTML4Button.TabIndex = 1;
			this.ExportToHTML4Button.Text = "xxxExport to HTML 4.0";
			this.ExportToHTML4Button.UseVisualStyleBackColor = true;
			this.ExportToHTML4Button.Click += new System.EventHandler(this.ExportToHTML4_Click);
			// 
			// ExportToFlatHTMLButton
			// 
			this.ExportToFlatHTMLButton.AutoSize = true;
			this.ExportToFlatHTMLButton.Location = new System.Drawing.Point(673, 3);
			this.ExportToFlatHTMLButton.Name = "ExportToFlatHTMLButton";
			this.ExportToFlatHTMLButton.Size = new System.Drawing.Size(152, 26);
			this.ExportToFlatHTMLButton.TabIndex = 2;
			this.ExportToFlatHTMLButton.Text = "xxxExport to Flat HTML";
			this.ExportToFlatHTMLButton.UseVisualStyleBackColor = true;
			this.ExportToFlatHTMLButton.Click += new System.EventHandler(this.ExportToFlatHTMLButton_Click);
			// 
			// CrystalControl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.AutoSize = true;
			this.Controls.Add(this.ExportToFlatHTMLButton);
			this.Controls.Add(this.ExportToHTML4Button);
			this.Controls.Add(this.CrystalReportViewer);
			this.Name = "CrystalControl";
			this.Size = new System.Drawing.Size(917, 560);
			this.Load += new System.EventHandler(this.CrystalControl_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}

	/// <summary>
	/// Members take implicit values from 0 in declaration order, so Toolbar is 0 and Status_Bar is
	/// 2.
	/// </summary>
	enum CeWinCRVReportOptions
	{
		Toolbar,
		Group_Tree,
		Status_Bar
	};
	enum CeWinCRVToolbarOptions
	{
		Page_Navigation_Button,
		Go_to_Page_Button,
		Close_View_Button,
		Print_Button,
		Refresh_Button,
		Export_Button,
		Group_Tree_Button,
		Zoom_Button,
		Search_Button
	};
}
