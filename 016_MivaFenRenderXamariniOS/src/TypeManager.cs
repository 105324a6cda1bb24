using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Path clip operator delegate.
    /// </summary>
    internal delegate void MethodManager(Rendering.Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);
}
