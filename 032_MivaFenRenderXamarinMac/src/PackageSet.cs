/*
 * Writes spans into an 8-bit mask surface by copying bytes straight from a token's buffer.
 * DisconnectDisk hands out the wrapped surface as the mask target. CheckNetwork places each span
 * at its row and column relative to the surface bounds.
 */
using System;
using MivaFen.Rendering.Caching;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class PackageSet : PageEditor
    {
        private PdfGray8RenderingSurface maskSurface;

        internal PackageSet(PdfGray8RenderingSurface surface)
        {
            maskSurface = surface;
        }

        internal override IMaskRenderingSurface DisconnectDisk()
        {
            return maskSurface;
        }

        internal override void CheckNetwork(MenuToken token)
        {
            var y = token.FindDockingPane;
            var n = token.DisposePartition();
            // Entries run from index 1 to the count DisposePartition returns; each gives a source
            // offset, a start x and a byte count.
            for (var i = 1; i <= n; i++)
            {
                var point = token.firstCaption[i];

                var sourceArray = token.idCache;
                var destinationArray = maskSurface.Bitmap;
                // One byte per pixel, so the offset is row times childContainer plus column, both
                // relative to the bounds.
                var destinationIndex = (y - maskSurface.Bounds.Y1)*maskSurface.childContainer +
                                       (point.captionAvailable - maskSurface.Bounds.X1);

                Buffer.BlockCopy(sourceArray, point.activeKeywords, destinationArray,
                    destinationIndex, point.handlerInitialized);
            }
        }
    }
}
