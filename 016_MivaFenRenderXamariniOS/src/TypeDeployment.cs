using MivaFen.Graphics;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Fill operator delegate.
    /// </summary>
    internal delegate void DeploymentDictionary(Rendering.Core.ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
