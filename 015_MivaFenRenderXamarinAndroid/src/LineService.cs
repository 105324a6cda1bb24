/*
 * Streams an ARGB byte surface's bitmap, moving each stored four-byte pixel from alpha-first to
 * alpha-last order. The shared position advances by four per pixel.
 */
using System;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    //stream to read surface pixel data
    internal class LineService : TeltanexLayout
    {
        internal LineService(PdfArgbByteRenderingSurface surface) : base(surface) { }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (firstWindow == 0 || currentSession == firstWindow)
                return 0;
            int retCount = (int)Math.Min(firstWindow - currentSession, count);
            count = retCount;
            PdfArgbByteRenderingSurface surface = idCollection as PdfArgbByteRenderingSurface;
            while (count > 0)
            {
                // Stored A,R,G,B at the position becomes R,G,B,A in the buffer, so stored bytes
                // 10,20,30,40 come out as 20,30,40,10.
                buffer[offset] = surface.Bitmap[currentSession + 1];
                buffer[offset + 1] = surface.Bitmap[currentSession + 2];
                buffer[offset + 2] = surface.Bitmap[currentSession + 3];
                buffer[offset + 3] = surface.Bitmap[currentSession];

                count -= 4;
                offset += 4;
                currentSession += 4;
            }
            return retCount;
        }
    }
}
