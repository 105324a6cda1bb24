/*
 * Sets the writing direction and the text rendering mode. FillText to ClipText, 0 to 7, match the
 * PDF text rendering mode operand, and Default, at −1, lies outside that range.
 */
namespace MivaFen.Graphics.Text {
    public enum PdfTextDirection
    {
        LeftToRight = 0,
        RightToLeft = 1,
    }
    public enum PdfTextRenderingMode
    {
        Default = -1,
        FillText = 0,
        StrokeText = 1,
        FillStrokeText = 2,
        NoFillNoStrokeText = 3,
        FillAndClipText = 4,
        StrokeAndClipText = 5,
        FillStrokeAndClipText = 6,
        ClipText = 7,
    }
}
