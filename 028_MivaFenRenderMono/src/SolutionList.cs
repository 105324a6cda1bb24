using MivaFen.Core;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Task source whose nodes come from a TeltanexSet sized by the render thread count.
    /// </summary>
    internal class SolutionList : DockingPaneToken
    {
        private TeltanexSet syncObject;

        internal SolutionList(PdfTileRenderer renderer, PdfRendererSettings options)
            : base(renderer, options)
        {
            syncObject = new TeltanexSet(options.RenderThreadCount);
        }

        internal override PdfRenderNode DisconnectConnection(PdfRenderCommand command)
        {
            return syncObject.SortActivator(command);
        }
    }
}
