/*
 * Provides a PaneProvider that resolves each render command to a node through a ComponentOptions
 * pool sized by the settings' RenderThreadCount; UnregisterLine just forwards to that pool.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class DiskOptions : PaneProvider
    {
        private ComponentOptions nodePool;
        internal DiskOptions(PdfTileRenderer renderer, PdfRendererSettings settings)
            : base(renderer, settings)
        {
            this.nodePool = new ComponentOptions(settings.RenderThreadCount);
        }

        internal override PdfRenderNode UnregisterLine(PdfRenderCommand command)
        {
            return this.nodePool.SelectTeltanex(command);
        }
    }
}
