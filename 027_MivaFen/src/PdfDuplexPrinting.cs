/*
 * Lists paper handling choices for printing, with None as zero.
 */
namespace MivaFen
{
	public enum PdfDuplexPrinting
	{
		None = 0,
		Simplex = 1,
		DuplexFlipShortEdge = 2,
		DuplexFlipLongEdge = 3
	}
}
