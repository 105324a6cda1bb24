namespace MivaFen.Render.Uwp
{
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;

    /// <summary>
    /// Callback for drawing a shading under a graphics state.
    /// </summary>
    internal delegate void DriveSerializer(GraphicShading sh, PdfRenderingGraphicsState gs);
}
