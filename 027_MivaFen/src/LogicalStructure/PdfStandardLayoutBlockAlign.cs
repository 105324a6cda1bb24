/*
 * Block alignments Before, Middle, After and Justify, valued 0 to 3.
 */
namespace MivaFen.LogicalStructure
{
public enum PdfStandardLayoutBlockAlign
{
Before,
Middle,
After,
Justify,
}
}
