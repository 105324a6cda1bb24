/*
 * Reads a black-and-white surface's packed bitmap out in chunks, tracking the position in
 * dataCount until the precomputed total in handlerToken is used up.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    internal class PackageToken : OutlineToken
    {
        internal PackageToken(PdfBlackWhiteRenderingSurface surface)
            : base(surface)
        {
            // Rows pad to whole bytes: width 10 and height 3 give 2 × 3 = 6 bytes.
            handlerToken = ((surface.Width + 7) / 8) * surface.Height;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (handlerToken == 0 || dataCount == handlerToken)
            {
                return 0;
            }

            var currentCount = (int)Math.Min(handlerToken - dataCount, count);

            Array.Copy((optionsHandle as PdfBlackWhiteRenderingSurface).Bitmap, (int)dataCount, buffer, offset, currentCount);

            dataCount += currentCount;

            return currentCount;
        }
    }
}
