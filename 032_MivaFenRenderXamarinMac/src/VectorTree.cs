using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// The VectorTree method.
    /// </summary>
    /// <param name="path">The MivaFen.Rendering.Core.ExtensibleGraphicPath value.</param>
    /// <param name="gs">The MivaFen.Rendering.PdfRenderingGraphicsState value.</param>
    /// <param name="fillMode">The MivaFen.Graphics.PdfFillMode value.</param>
    /// <param name="isTextPath">The System.Boolean value.</param>
    internal delegate void VectorTree(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
