/*
 * A WindowResolver that turns each render command into a render node through an ActivityFactory
 * sized by the settings' render thread count.
 */
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Android
{
    internal class QueueAttribute : WindowResolver
    {
        ActivityFactory factory;

        internal QueueAttribute(PdfTileRenderer renderer, PdfRendererSettings settings) :
            base(renderer, settings)
        {
            factory = new ActivityFactory(settings.RenderThreadCount);
        }

        internal override Rendering.Core.PdfRenderNode ResolveTextFile(Rendering.Core.PdfRenderCommand command)
        {
            return this.factory.DetachMenu(command);
        }
    }
}
