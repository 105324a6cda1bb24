/*
 * Values 0 to 8 plus 10; no member holds the value 9.
 */
namespace MivaFen.Core.Cos
{
public enum PdfCosObjectType
{
IndirectReference = 0,
CosContainer = 1,
Cos = 2,
Dictionary = 3,
Array = 4,
Number = 5,
String = 6,
Name = 7,
Bool = 8,
Null = 10,
}
}
