/*
 * Window event arguments whose render nodes come from a DriveConverter created per instance and
 * sized by the settings' render thread count; DisableComponent forwards each command to it.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    internal class DialogContext : WindowEventArgs
    {
        private DriveConverter nodeCache;

        internal DialogContext(PdfTileRenderer renderer, PdfRendererSettings settings)
            : base(renderer, settings)
        {
            nodeCache = new DriveConverter(settings.RenderThreadCount);
        }

        internal override PdfRenderNode DisableComponent(PdfRenderCommand command)
        {
            return nodeCache.DeployPartition(command);
        }
    }
}
