/*
 * Resource options variant that gets each render node for a command from an object built with the
 * settings' render thread count.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
namespace MivaFen.Render.Uwp
{
    internal class PaneOptions : ResourceOptions
    {
        private ToolbarEventArgs nodePool;

        internal PaneOptions(PdfTileRenderer renderer, PdfRendererSettings settings) : base(renderer, settings)
        {
            nodePool = new ToolbarEventArgs(settings.RenderThreadCount);
        }

        internal override PdfRenderNode PrintXmlFile(PdfRenderCommand command)
        {
            return nodePool.EditActivator(command);
        }
    }

}
