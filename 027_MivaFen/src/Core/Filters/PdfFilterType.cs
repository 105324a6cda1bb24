/*
 * Two filter types, FlateDecode at 0 and LZWDecode at 1.
 */
namespace MivaFen.Core.Filters
{
public enum PdfFilterType
{
FlateDecode,
LZWDecode,
}
}
