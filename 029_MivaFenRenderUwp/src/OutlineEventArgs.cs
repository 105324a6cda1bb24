/*
 * Supplies render nodes from an AssistantHelper pool, whose nodes are each armed for
 * settings.RenderThreadCount releases, instead of creating a node per command.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
    internal class OutlineEventArgs : StubProvider
    {
        private AssistantHelper nodePool;
        internal OutlineEventArgs(PdfTileRenderer renderer, PdfRendererSettings settings)
            : base(renderer, settings)
        {
            this.nodePool = new AssistantHelper(settings.RenderThreadCount);
        }

        internal override PdfRenderNode OpenCondition(PdfRenderCommand command)
        {
            return this.nodePool.CloseEmulator(command);
        }
    }
}
