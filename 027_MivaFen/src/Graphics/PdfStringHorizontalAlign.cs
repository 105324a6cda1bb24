/*
 * Left is 0 and the default; Center, Right and Justified follow at 1 to 3.
 */
namespace MivaFen.Graphics
{
public enum PdfStringHorizontalAlign
{
Left,
Center,
Right,
Justified,
}
}
