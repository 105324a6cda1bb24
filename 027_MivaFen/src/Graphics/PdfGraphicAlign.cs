/*
 * Alignments Near, Center and Far, valued 0 to 2, with Near as default.
 */
namespace MivaFen.Graphics
{
public enum PdfGraphicAlign
{
Near,
Center,
Far,
}
}
