/*
 * Line joins Miter, Round and Bevel, valued 0 to 2.
 */
namespace MivaFen.Graphics
{
public enum PdfLineJoin
{
Miter,
Round,
Bevel,
}
}
