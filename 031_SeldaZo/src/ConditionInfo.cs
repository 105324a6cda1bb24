/*
 * Render-node creation is handed to a PartitionContext sized by the settings' render thread count,
 * and PublishStream returns whatever node that context's SaveClient builds for the command.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
    internal class ConditionInfo : ImageConverter
    {
        private PartitionContext nodeCache;

        internal ConditionInfo(PdfTileRenderer renderer, PdfRendererSettings settings)
            : base(renderer, settings)
        {
            this.nodeCache = new PartitionContext(settings.RenderThreadCount);
        }

        internal override PdfRenderNode PublishStream(PdfRenderCommand command)
        {
            return this.nodeCache.SaveClient(command);
        }
    }
}
