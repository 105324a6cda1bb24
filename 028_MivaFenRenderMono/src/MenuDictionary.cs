/*
 * Streams a black-and-white surface's packed bitmap, copying straight from its flat byte array at
 * the current position.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal class MenuDictionary : SymbolLayout
    {
        internal MenuDictionary(PdfBlackWhiteRenderingSurface surface) : base(surface)
        {
            // Each row is rounded up to whole bytes, e.g. width 10 and height 3 give 2 × 3 = 6
            // bytes.
            filterAvailable = (surface.Width + 7) / 8 * surface.Height;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (filterAvailable == 0L || addressHeader == filterAvailable)
            {
                return 0;
            }
            var bytesToRead = (int)Math.Min(filterAvailable - addressHeader, count);
            Array.Copy((timerInstance as PdfBlackWhiteRenderingSurface).Bitmap, (int)addressHeader, buffer, offset, bytesToRead);
            addressHeader += bytesToRead;
            return bytesToRead;
        }
    }
}
