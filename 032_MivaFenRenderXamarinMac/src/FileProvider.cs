/*
 * A NodeHelper that gets its render nodes from a PathList sized by the settings' render thread
 * count.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    class FileProvider : NodeHelper
    {
        PathList m_RenderQueue;

        internal FileProvider(PdfTileRenderer renderer, PdfRendererSettings settings)
            : base(renderer, settings)
        {
            m_RenderQueue = new PathList(settings.RenderThreadCount);
        }

        internal override PdfRenderNode UpdateOptions(PdfRenderCommand command)
        {
            return m_RenderQueue.BatchBuildSelection(command);
        }
    }
}
