namespace SeldaZo
{
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;

    /// <summary>
    /// Defines the <see cref="ToolboxStack" />
    /// </summary>
    /// <param name="sh">The sh<see cref="GraphicShading"/></param>
    /// <param name="gs">The gs<see cref="PdfRenderingGraphicsState"/></param>
    internal delegate void ToolboxStack(GraphicShading sh, PdfRenderingGraphicsState gs);
}
