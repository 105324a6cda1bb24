using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using MivaFen.Graphics;


namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Xamarin.Mac device representing delegate.
    /// </summary>
    /// <param name="path">Clip path.</param>
    /// <param name="gs">Graphics state.</param>
    /// <param name="fillMode">Fill mode.</param>
    /// <param name="isTextPath">is text path flag.</param>
    internal delegate void DockingPaneManager(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);

}
