/*
 * Streams a flat black-and-white bitmap at one bit per pixel, with rows padded to whole bytes:
 * width 10 and height 3 give 2 * 3 = 6 bytes.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class EmulatorStack : DirectoryQueue
    {
        internal EmulatorStack(PdfBlackWhiteRenderingSurface surface)
            : base(surface)
        {
            pathAvailable = ((surface.Width + 7) / 8) * surface.Height;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Returns 0 at the end or on an empty surface.
            if (pathAvailable == 0 || handler == pathAvailable)
            {
                return 0;
            }

            int countToCopy = (int)Math.Min(pathAvailable - handler, count);
            Array.Copy(((PdfBlackWhiteRenderingSurface)idInitialized).Bitmap, (int)handler, buffer, offset, countToCopy);

            handler += countToCopy;

            return countToCopy;
        }
    }
}
