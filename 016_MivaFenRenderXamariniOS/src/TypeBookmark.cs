using CoreGraphics;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Pdf form XObject rendering scope delegate.
    /// </summary>
    internal delegate void BookmarkScope(MivaFen.Core.Cos.PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph);
}
