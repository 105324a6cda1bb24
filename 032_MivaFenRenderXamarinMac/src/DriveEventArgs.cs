/*
 * Copies one-byte-per-pixel runs straight into a flat PdfGray8RenderingSurface, which
 * RebuildSolution also hands out as the mask surface.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{

    internal class DriveEventArgs : ResourceAttribute
    {
        private PdfGray8RenderingSurface versionPosition;

        internal DriveEventArgs(PdfGray8RenderingSurface activeOptions)
        {
            versionPosition = activeOptions;
        }

        internal override IMaskRenderingSurface RebuildSolution()
        {
            return versionPosition;
        }

        internal override void BuildAspect(PathSettings activeOptions)
        {
            var activeIndex = activeOptions.ClearMenu;
            var pathCount = activeOptions.AddStub();

            for (var i = 1; i <= pathCount; i++)
            {
                var urlHandling = activeOptions.userDataHeader[i];
                // Moves urlHandling.parentFilter bytes from activePropStore at
                // urlHandling.messageCount to (row − Y1) × Width + (x − X1); a run that overruns
                // either array makes BlockCopy throw ArgumentException.
                System.Buffer.BlockCopy(activeOptions.activePropStore, urlHandling.messageCount, versionPosition.Bitmap, ((activeIndex - versionPosition.Bounds.Y1) * versionPosition.Width) + (urlHandling.activeOptions - versionPosition.Bounds.X1), urlHandling.parentFilter);
            }
        }
    }
}
