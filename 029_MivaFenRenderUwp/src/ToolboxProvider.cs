using MivaFen.Rendering;

namespace MivaFen.Render.Uwp
{
    /// <param name="gs">Current rendering graphics state.</param>
    internal delegate void ToolboxProvider(PdfRenderingGraphicsState gs);
}
