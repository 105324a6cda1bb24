/*
 * Unknown is 0; the styles Check through Star run 1 to 6.
 */
namespace MivaFen.Forms
{
public enum PdfCheckStyle
{
Unknown = 0,
Check = 1,
Circle = 2,
Cross = 3,
Diamond = 4,
Square = 5,
Star = 6,
}
}
