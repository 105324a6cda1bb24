/*
 * Copies one-byte-per-pixel runs into the rows of a PdfGray8StripRenderingSurface, which
 * RebuildSolution also returns as the mask surface.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{

    internal class ImageEditor : ResourceAttribute
    {
        private PdfGray8StripRenderingSurface versionPosition;

        internal ImageEditor(PdfGray8StripRenderingSurface activeOptions)
        {
            versionPosition = activeOptions;
        }

        internal override IMaskRenderingSurface RebuildSolution()
        {
            return this.versionPosition;
        }

        internal override void BuildAspect(PathSettings activeOptions)
        {
            var activeIndex = activeOptions.ClearMenu;
            var pathCount = activeOptions.AddStub();

            for (var i = 1; i <= pathCount; i++)
            {
                var urlHandling = activeOptions.userDataHeader[i];
                // Copies urlHandling.parentFilter bytes from activePropStore at
                // urlHandling.messageCount into row ClearMenu − Y1 at column x − X1; BlockCopy
                // throws if the run overruns the row or the source.
                System.Buffer.BlockCopy(activeOptions.activePropStore, urlHandling.messageCount, versionPosition.Bitmap[activeIndex - versionPosition.Bounds.Y1], urlHandling.activeOptions - versionPosition.Bounds.X1, urlHandling.parentFilter);
            }
        }
    }
}
