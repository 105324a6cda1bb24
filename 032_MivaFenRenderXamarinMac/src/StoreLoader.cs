/*
 * Image loader that hands out reusable render nodes from a single pool.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{

    class StoreLoader : ImageLoader
    {

        private XmlFileLayout layout;

        internal StoreLoader(PdfTileRenderer renderer, PdfRendererSettings settings)
            :
            base(renderer, settings)
        {

            // The render thread count becomes each node's reference count, so a node is reused
            // only after that many releases.
            this.layout = new XmlFileLayout(settings.RenderThreadCount);

        }

        internal override PdfRenderNode OrderMenuItem(PdfRenderCommand command)
        {
            return (this.layout.UpdateSelection(command));
        }    
    }
}
