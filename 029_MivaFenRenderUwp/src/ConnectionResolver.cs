using MivaFen.Core.Cos;
using MivaFen.Rendering;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Called with a form XObject stream and the current graphics state; isType3Glyph marks a form
    /// drawn as a Type 3 glyph.
    /// </summary>
    internal delegate void ConnectionResolver(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph);
}
