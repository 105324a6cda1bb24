/*
 * Lists output intent kinds: PDF/X, PDF/A-1, or unknown.
 */
namespace MivaFen
{
	public enum PdfOutputIntentType
	{
		PdfX,
		PdfA1,
		Unknown,
	}
}
