/*
 * Resolves render commands to nodes taken from an XmlFileTree pool. The pool is built with the
 * settings' render thread count, so RebuildStream builds no nodes itself.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class DeviceToken : AddinResolver
    {
        private XmlFileTree nodePool;

        internal DeviceToken(PdfTileRenderer renderer, PdfRendererSettings settings) : base(renderer, settings)
        {
            this.nodePool = new XmlFileTree(settings.RenderThreadCount);
        }

        internal override PdfRenderNode RebuildStream(PdfRenderCommand command)
        {
            return this.nodePool.DeployCommand(command);
        }
    }
}
