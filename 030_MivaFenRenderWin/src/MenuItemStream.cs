/*
 * Streams an ARGB int surface as bytes, four per pixel, in red, green, blue, alpha order. The base
 * constructor sets childManager to the total byte count, and lastId counts the bytes already
 * returned. channelIndex and pixelIndex keep the position between Read calls, so one read can stop
 * mid-pixel and the next resumes there.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal class MenuItemStream : SolutionInfo
    {
        private byte[] channelShifts;
        private int channelIndex;
        private int pixelIndex;

        // constructor
        internal MenuItemStream(PdfArgbIntRenderingSurface surface)
            : base(surface)
        {
            channelIndex = pixelIndex = 0;
            // Right-shift amounts for each output byte. Pixel 0x80FF2010 yields FF, 20, 10, 80.
            this.channelShifts = new byte[] { 16, 8, 0, 24 }; // RGBA
        }

        // method
        public override int Read(byte[] buffer, int offset, int count)
        {
            if (childManager == 0 || lastId == childManager)
            {
                return 0;
            }

            // Reads past the end are clipped: with 8 bytes left and count 10, only 8 bytes are
            // produced and returned.
            int i = (int)Math.Min(childManager - lastId, count);

            count = i;

            PdfArgbIntRenderingSurface surface = this.generatorInstance as PdfArgbIntRenderingSurface;

            while (count > 0)
            {
                buffer[offset] = (byte)((surface.Bitmap[pixelIndex] >> channelShifts[channelIndex]) & 0xff);
                channelIndex++;
                if (channelIndex == 4)
                {
                    channelIndex = 0;
                    pixelIndex++;
                }
                count--;
                offset++;
            }
            lastId += i;
            return i;
        }
    }
}
