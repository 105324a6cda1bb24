/*
 * Lists duplex print preferences; None is 0 and is distinct from Simplex at 1.
 */
namespace MivaFen
{
	public enum PdfDuplexPrinting
	{
		None,
		Simplex,
		DuplexFlipShortEdge,
		DuplexFlipLongEdge
	}
}
