/*
 * Eleven numbering styles, None at 0 through LowerAlpha at 10.
 */
namespace MivaFen.LogicalStructure
{
public enum PdfStandardListNumbering
{
None,
Unordered,
Disc,
Circle,
Square,
Ordered,
Decimal,
UpperRoman,
LowerRoman,
UpperAlpha,
LowerAlpha,
}
}
