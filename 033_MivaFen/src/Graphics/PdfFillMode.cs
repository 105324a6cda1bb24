/*
 * Fill rules with explicit values, EvenOdd 1 and NonZeroWinding 2, so no member is 0.
 */
namespace MivaFen.Graphics
{	

	public enum PdfFillMode
	{
		NonZeroWinding = 2,
		EvenOdd = 1
	}
}
