namespace MivaFen.Render.Uwp
{
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.Extensions;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Callback for drawing an image under the current graphics state.
    /// </summary>
    internal delegate void FormToken(GraphicImage img, PdfRenderingGraphicsState gs);
}
