using MivaFen.Rendering;

namespace MivaFen.Render.Uwp
{

    /// <summary>
    /// Takes the graphics state as its sole argument, matching ImageFactory and TreeNodeType.
    /// </summary>
    internal delegate void MethodSettings(PdfRenderingGraphicsState gs);
}
