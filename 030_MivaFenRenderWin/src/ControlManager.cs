using MivaFen.Rendering;
using MivaFen.Rendering.Core;


namespace MivaFen.Render.Win
{
    /// <summary>
    /// Unlike ActionManager and TeltanexProvider, this signature takes no PdfFillMode argument.
    /// </summary>
    internal delegate void ControlManager(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);
}
