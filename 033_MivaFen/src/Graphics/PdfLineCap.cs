/*
 * Lists stroke end cap styles: Flat is 0, Round 1 and Square 2.
 */
namespace MivaFen.Graphics
{   
	public enum PdfLineCap
	{
		Flat,
		Round,
		Square
	}
}
