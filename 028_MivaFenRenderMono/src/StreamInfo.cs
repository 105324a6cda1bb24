/*
 * A QueueDesigner that takes its render nodes from a ToolboxSet pool. Every node handed out starts
 * with a reference count of settings.RenderThreadCount.
 */
#region using

using MivaFen.Rendering;
using MivaFen.Rendering.Core;

#endregion

namespace MivaFen.Render.Mono
{
    internal class StreamInfo : QueueDesigner
    {
        #region Fields

        private ToolboxSet commandPool;

        #endregion

        #region Constructors

        internal StreamInfo(PdfTileRenderer tileRenderer, PdfRendererSettings settings)
            : base(tileRenderer, settings)
        {
            this.commandPool = new ToolboxSet(settings.RenderThreadCount);
        }

        #endregion

        #region Methods

        internal override PdfRenderNode ListPage(PdfRenderCommand renderCommand)
        {
            // Returns a recycled node when the pool has one free, otherwise a newly created one.
            return this.commandPool.Register(renderCommand);
        }

        #endregion
    }
}
