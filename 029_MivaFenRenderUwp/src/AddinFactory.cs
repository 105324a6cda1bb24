/*
 * Fills rows of a strip mask surface by copying span bytes straight from the scope's source
 * buffer, and returns that same surface when the mask is requested.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Class that can render a PDF mask to a DeviceGray8Strip Mask
    /// </summary>
    internal class AddinFactory : CommandProvider
    {
        private PdfGray8StripRenderingSurface surface;

        /// <summary>
        /// Create a new mask device which draws to a given Surface
        /// </summary>
        internal AddinFactory(PdfGray8StripRenderingSurface surface)
        {
            this.surface = surface;
        }

        internal override IMaskRenderingSurface AddPlugin()
        {
            return surface;
        }

        internal override void UnregisterNetwork(AddinScope scope)
        {
            int y = scope.ViewActivator;
            int num_spans = scope.DeployPackage();

            for (int i = 1; i <= num_spans; i++)
            {
                PluginDesigner span = scope.previousReason[i];

                // The destination row is y minus the top bound, and the column is the span start
                // minus the left bound. handlerInstance bytes are copied with no blending.
                System.Buffer.BlockCopy(scope.managerHandle, span.wrapperCollection, surface.Bitmap[y - surface.Bounds.Y1], span.keywordsSet - surface.Bounds.X1, span.handlerInstance);
            }
        }
    }
}
