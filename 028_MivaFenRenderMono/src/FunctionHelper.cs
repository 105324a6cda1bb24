/*
 * Command editor whose render nodes come from a pool sized by settings.RenderThreadCount, so each
 * node is reused only after that many workers have processed it.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
    internal class FunctionHelper : CommandEditor
    {
        private SymbolInfo nodePool;

        internal FunctionHelper(PdfTileRenderer renderer, PdfRendererSettings settings) : base(renderer, settings)
        {
            nodePool = new SymbolInfo(settings.RenderThreadCount);
        }

        internal override PdfRenderNode CheckTemplate(PdfRenderCommand command)
        {
            return nodePool.FindCommand(command);
        }
    }
}
