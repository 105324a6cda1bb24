/*
 * Render stream whose render nodes come from a BitmapSet sized by the settings' render thread
 * count; AttachBuilder hands each command to that set.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
    internal class MenuManager : ControlStream
    {
        private BitmapSet nodeSet;

        internal MenuManager(PdfTileRenderer renderer, PdfRendererSettings settings) : base(renderer, settings)
        {
            nodeSet = new BitmapSet(settings.RenderThreadCount);
        }

        internal override PdfRenderNode AttachBuilder(PdfRenderCommand command)
        {
            return nodeSet.ConnectPath(
                command);
        }
    }
}
