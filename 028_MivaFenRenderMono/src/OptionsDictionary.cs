/*
 * Exposes a one-bit-per-pixel surface's bitmap as a readable byte stream.
 */
using System;
using System.Linq;

using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal class OptionsDictionary : FileQueue
    {
        internal OptionsDictionary(PdfBlackWhiteRenderingSurface surface)
            :
            base(surface)
        {
            // Each row takes whole bytes, so the total is ceil(width / 8) * height; width 10 and
            // height 3 give 2 * 3 = 6 bytes.
            currentLock = ((surface.node + 7) / 8) * surface.captionMap;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // End of data, or an empty surface, reads as 0 bytes, which also ends the loop in
            // WriteTo.
            if (currentLock == 0 || propStoreInitialized == currentLock)
            {
                return 0;
            }

            // Copies at most the remaining bytes and advances the read position by that amount.
            int bytesToCopy = (int)Math.Min(currentLock - propStoreInitialized, count);
            Array.Copy((propStoreSet as PdfBlackWhiteRenderingSurface).Bitmap, (int)propStoreInitialized, buffer, offset, bytesToCopy);
            propStoreInitialized += bytesToCopy;

            return bytesToCopy;
        }
    }
}
