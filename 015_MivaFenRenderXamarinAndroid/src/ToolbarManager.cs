/*
 * Render line stack that takes its render nodes from a pool sized by the configured render thread
 * count.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering;


namespace MivaFen.Render.Xamarin.Android
{
    internal class ToolbarManager : LineStack
    {
        private Vector nodePool;

        internal ToolbarManager(PdfTileRenderer renderer, PdfRendererSettings settings)
            : base(renderer, settings) 
        {
            this.nodePool = new Vector(settings.RenderThreadCount);
        }

        internal override PdfRenderNode OpenMenuItem(PdfRenderCommand command)
        {
            return this.nodePool.ClearMenu(command);
        }
    }
}
