using MivaFen.Graphics;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Stroke operator delegate.
    /// </summary>
    internal delegate void DockingPaneSerializer(Rendering.Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
