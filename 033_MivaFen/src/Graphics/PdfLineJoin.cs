/*
 * Lists stroke corner join styles: Miter is 0, Round 1 and Bevel 2.
 */
namespace MivaFen.Graphics
{
	public enum PdfLineJoin
	{
		Miter,
		Round,
		Bevel
	}
}
