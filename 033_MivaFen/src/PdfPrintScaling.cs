/*
 * Chooses print scaling: None at 0 or the application default at 1.
 */
namespace MivaFen
{
    public enum PdfPrintScaling
    {
        None,
        AppDefault
    }
}
