/*
 * Exposes a black-and-white surface's bitmap as a readable byte stream, handing out bytes from a
 * running position until the total, ((cancelSet + 7) / 8) * userDataCollection, is reached.
 */
using System;
using System.Collections.Generic;

using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;


namespace MivaFen.Render.Xamarin.iOS
{
    class Queue : TeltanexQueue
    {
        internal Queue(PdfBlackWhiteRenderingSurface surface) : base(surface)
        {
            childFont = ((surface.cancelSet + 7) / 8) * surface.userDataCollection;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if ((childFont == 0) || (colorEnabled == childFont))
            {
                return 0;
            }

            // Copies at most the remaining bytes; with total 6, position 4 and count 10 it reads
            // 2.
            int readed = (int)System.Math.Min(childFont - colorEnabled, count);

            Array.Copy((queryInstance as PdfBlackWhiteRenderingSurface).Bitmap, (int)colorEnabled, buffer, offset, readed);

            colorEnabled += readed;

            return readed;
        }
    }
}
