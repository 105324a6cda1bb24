/*
 * Render-tree type that gets the node for each PdfRenderCommand from an ActivatorTable built with
 * the renderer settings' thread count.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal class FunctionList : PackageTree
    {
        private ActivatorTable nodeFactory;
        internal FunctionList(PdfTileRenderer renderer, PdfRendererSettings settings) : base(renderer, settings) {
            nodeFactory = new ActivatorTable(settings.RenderThreadCount);
        }

        internal override PdfRenderNode UncheckMethod(PdfRenderCommand command) {
            return nodeFactory.SaveDialog(command);
        }
    }
}
