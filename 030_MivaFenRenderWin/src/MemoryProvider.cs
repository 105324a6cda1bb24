/*
 * Takes the same single graphics-state parameter as DeploymentStream, but is a separate delegate
 * type.
 */
using MivaFen.Rendering;


namespace MivaFen.Render.Win
{
    internal delegate void MemoryProvider(PdfRenderingGraphicsState gs);
}
