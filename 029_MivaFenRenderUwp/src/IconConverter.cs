namespace MivaFen.Render.Uwp
{
    using MivaFen.Core.Cos;
    using MivaFen.Rendering;

    /// <summary>
    /// Callback for drawing a form stream, also used for Type 3 glyphs.
    /// </summary>
    internal delegate void IconConverter(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph);
}
