/*
 * Chooses how paragraph line spacing is set; an unset value means Single.
 */
namespace MivaFen.Graphics.FormattedContent {

    public enum PdfFormattedParagraphLineSpacing {
        Single = 0,
        Exact = 1,
        Multiple = 2,
    }
}
