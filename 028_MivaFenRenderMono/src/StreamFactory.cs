/*
 * Supplies render nodes from a DeploymentInfo sized by the configured render thread count;
 * FormatResource passes each command straight to its SplitConnection.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering;

namespace MivaFen.Render.Mono
{
    internal class StreamFactory : BitmapHelper
    {
        DeploymentInfo nodeSource;
        internal StreamFactory(PdfTileRenderer renderer, PdfRendererSettings settings)
            : base(renderer, settings)
        {
            this.nodeSource = new DeploymentInfo(settings.RenderThreadCount);
        }

        internal override PdfRenderNode FormatResource(PdfRenderCommand command)
        {
            return this.nodeSource.SplitConnection(command);
        }
    }
}
