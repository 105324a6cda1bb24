/*
 * Void callback that takes only a rendering graphics state as its argument.
 */
using MivaFen.Rendering;


namespace MivaFen.Render.Win
{
    internal delegate void DeploymentStream(PdfRenderingGraphicsState gs);
}
