/*
 * Eight writing modes, each pairing a horizontal and a vertical direction, valued 0 to 7.
 */
namespace MivaFen.LogicalStructure
{
public enum PdfStandardLayoutWritingMode
{
LeftToRightTopToBottom,
RightToLeftTopToBottom,
TopToBottomLeftToRight,
TopToBottomRightToLeft,
LeftToRightBottomToTop,
RightToLeftBottomToTop,
BottomToTopRightToLeft,
BottomToTopLeftToRight,
}
}
