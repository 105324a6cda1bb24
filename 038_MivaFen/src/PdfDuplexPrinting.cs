/*
 * Lists the print duplex choices: none, single-sided, or flipping on either edge.
 */
namespace MivaFen
{
	public enum PdfDuplexPrinting
	{
		None,
		Simplex,
		DuplexFlipShortEdge,
		DuplexFlipLongEdge,
	}
}
