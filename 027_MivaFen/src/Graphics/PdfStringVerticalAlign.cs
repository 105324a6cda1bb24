/*
 * Vertical alignments Top at 0, Middle at 1 and Bottom at 2.
 */
namespace MivaFen.Graphics
{
public enum PdfStringVerticalAlign
{
Top,
Middle,
Bottom,
}
}
