// A plain stand-in for the report engine's export formats, which no registry serves.
namespace CrystalDecisions.Shared
{
	public enum ExportFormatType { HTML40, Text }
}
