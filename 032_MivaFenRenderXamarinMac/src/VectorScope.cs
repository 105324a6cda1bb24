/*
 * A render queue whose nodes come from a DockingPaneInfo built with one count per render thread
 * from the settings.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;

    internal class VectorScope : QueueType
    {
        private DockingPaneInfo nodePool;

        internal VectorScope(PdfTileRenderer renderer, PdfRendererSettings settings) : base(renderer, settings)
        {
            this.nodePool = new DockingPaneInfo(settings.RenderThreadCount);
        }

        internal override PdfRenderNode OrderDevice(PdfRenderCommand command)
        {
            // Each command's node comes from nodePool and is not built here.
            return this.nodePool.RemoveMethod(command);
        }
    }
}
