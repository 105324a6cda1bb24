/*
 * Explicit values 1 to 8; zero, the default, names no orientation.
 */
namespace MivaFen.Graphics
{
public enum PdfImageOrientation
{
TopLeft = 1,
TopRight = 2,
BottomRight = 3,
BottomLeft = 4,
LeftTop = 5,
RightTop = 6,
RightBottom = 7,
LeftBottom = 8,
}
}
