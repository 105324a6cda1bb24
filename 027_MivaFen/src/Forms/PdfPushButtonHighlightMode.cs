/*
 * Push button highlight modes None through Push, valued 0 to 3.
 */
namespace MivaFen.Forms
{
public enum PdfPushButtonHighlightMode
{
None,
Invert,
Outline,
Push,
}
}
