/*
 * Export states with ExportWhenVisible at 0, then AlwaysExport and NeverExport.
 */
namespace MivaFen.Graphics.OptionalContent
{
public enum PdfOptionalContentGroupExportState
{
ExportWhenVisible,
AlwaysExport,
NeverExport,
}
}
