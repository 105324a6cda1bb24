using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;


namespace MivaFen.Render.Win
{
    /// <summary>
    /// Same parameter list as TeltanexProvider, but delegate instances of one type never convert to
    /// the other.
    /// </summary>
    internal delegate void ActionManager(
        ExtensibleGraphicPath path,
        PdfRenderingGraphicsState gs,
        PdfFillMode fillMode,
    bool isTextPath);
}
