/*
 * None is 0; Top, TopEmbedded, Bottom and BottomEmbedded are 1 to 4.
 */
namespace MivaFen.Graphics
{
public enum PdfBarcodeTextPosition
{
None,
Top,
TopEmbedded,
Bottom,
BottomEmbedded,
}
}
