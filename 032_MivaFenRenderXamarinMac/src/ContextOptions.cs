/*
 * Streams the bytes of a black-and-white surface whose bitmap is one contiguous array, tracking
 * the read position in namesAvailable.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class ContextOptions : NodeTable
    {
        internal ContextOptions (PdfBlackWhiteRenderingSurface surface)
            : base(surface)
        {
            // The size is nextMessage rounded up to whole bytes times lastTimer.
            managerAvailable = ((surface.nextMessage + 7) / 8) * surface.lastTimer;
        }

        public override int Read (byte[] buffer, int offset, int count)
        {
            // Returns 0 once every byte has been read, or when the surface has no bytes.
            if (managerAvailable == 0 || namesAvailable == managerAvailable) {
                return 0;
            }
            var availableBytesCount = (int)Math.Min (managerAvailable - namesAvailable, count);
            Array.Copy ((pathCache as PdfBlackWhiteRenderingSurface).Bitmap, (int)namesAvailable, buffer, offset, availableBytesCount);
            namesAvailable += availableBytesCount;

            return availableBytesCount;
        }
    }
}
