/*
 * Explicit values with Unknown at 0, and Header through Redaction at 1 to 7.
 */
namespace MivaFen.LogicalStructure
{
public enum PdfStandardArtifactSubtype
{
Unknown = 0,
Header = 1,
Footer = 2,
Watermark = 3,
PageNum = 4,
Bates = 5,
LineNum = 6,
Redaction = 7,
}
}
