/*
 * Chooses how paragraph line spacing is measured. Single, at 0, is the default for an unset field.
 */
namespace MivaFen.Graphics.FormattedContent {
    public enum PdfFormattedParagraphLineSpacing
    {
        Single = 0,
        Exact = 1,
        Multiple = 2,
    }
}
