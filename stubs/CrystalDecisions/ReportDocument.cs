// A plain stand-in for the report engine's ReportDocument, which no registry serves.
// It reads a report file as plain text and exports those lines; the renderer is not rebuilt.
using System.IO;
using System.Net;
using CrystalDecisions.Shared;

namespace CrystalDecisions.CrystalReports.Engine
{
	public class ReportDocument
	{
		internal string[] Lines = new string[0];

		public void Load(string path)
		{
			path = path.Replace('\\', Path.DirectorySeparatorChar);
			try { Lines = File.ReadAllLines(path); }
			catch (System.Exception e) { throw new FileNotFoundException(e.Message, path, e); }
		}

		public void ExportToDisk(ExportFormatType format, string file)
		{
			if (format == ExportFormatType.Text)
				File.WriteAllLines(file, Lines);
			else
				File.WriteAllText(file, "<html><body><pre>\n" + WebUtility.HtmlEncode(string.Join("\n", Lines)) + "\n</pre></body></html>\n");
		}

		public void Close()
		{
			Lines = new string[0];
		}
	}
}
