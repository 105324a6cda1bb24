/*
 * Ten border styles, None at 0 through Outset at 9.
 */
namespace MivaFen.LogicalStructure
{
public enum PdfStandardLayoutBorderStyle
{
None,
Hidden,
Dotted,
Dashed,
Solid,
Double,
Groove,
Ridge,
Inset,
Outset,
}
}
