using MivaFen.Rendering;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Same signature as ImageFactory and MethodSettings; only the delegate type differs.
    /// </summary>
    internal delegate void TreeNodeType(PdfRenderingGraphicsState gs);
}
