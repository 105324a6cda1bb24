/*
 * Lists line ending symbols; Circle is 0 and None comes last at 3.
 */
namespace MivaFen.Annotations
{	
	public enum PdfLineEndSymbol
	{
		Circle,
		OpenArrow,
		ClosedArrow,
		None
	}
}
