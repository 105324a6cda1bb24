/*
 * Lists print scaling choices: none, or the application's default.
 */
namespace MivaFen
{
	public enum PdfPrintScaling
	{
		None = 0,
		AppDefault = 1
	}
}
