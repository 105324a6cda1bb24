using MivaFen.Core.Cos;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Represents an internal delegate.
    /// </summary>
    internal delegate void MethodList(MivaFen.Core.Cos.PdfCosStream formXObject, MivaFen.Rendering.PdfRenderingGraphicsState gs, bool isType3Glyph);
}
