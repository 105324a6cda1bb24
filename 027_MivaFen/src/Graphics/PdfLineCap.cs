/*
 * Line caps Flat, Round and Square, valued 0 to 2.
 */
namespace MivaFen.Graphics
{
public enum PdfLineCap
{
Flat,
Round,
Square,
}
}
