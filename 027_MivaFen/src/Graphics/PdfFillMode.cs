/*
 * Only 1 and 2 are named; zero, as from default, matches neither.
 */
namespace MivaFen.Graphics
{
public enum PdfFillMode
{
NonZeroWinding = 2,
EvenOdd = 1,
}
}
