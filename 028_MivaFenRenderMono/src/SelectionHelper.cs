/*
 * Creates a node factory sized by the settings' render thread count and hands each render command
 * to it, returning the node it produces.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
    internal class SelectionHelper : DatabaseStream
    {
        private ServerInvoker nodeFactory;

        internal SelectionHelper(PdfTileRenderer renderer, PdfRendererSettings settings)
            : base(renderer, settings)
        {
            this.nodeFactory = new ServerInvoker(settings.RenderThreadCount);
        }

        internal override PdfRenderNode SearchReference(PdfRenderCommand command)
        {
            return this.nodeFactory.DetachPage(command);
        }
    }
}
