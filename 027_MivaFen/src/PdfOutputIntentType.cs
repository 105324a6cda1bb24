/*
 * Lists output intent kinds: PDF/X, PDF/A-1, or Unknown.
 */
namespace MivaFen
{
	public enum PdfOutputIntentType
	{
		PdfX = 0,
		PdfA1 = 1,
		Unknown = 2
	}
}
