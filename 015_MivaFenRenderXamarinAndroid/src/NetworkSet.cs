/*
 * Streams an int-per-pixel surface as bytes. Each step pulls one byte out of the current int using
 * a fixed order of shifts.
 */
using System;
using MivaFen.Render.Xamarin.Android;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    //stream to read surface pixel data
    internal class NetworkSet : TeltanexLayout
    {
        /// <summary>
        /// Shift for each byte slot. With these shifts, the int 0x11223344 is emitted as 0x22,
        /// 0x33, 0x44, then 0x11.
        /// </summary>
        private byte[] shifts;
        /// <summary>
        /// byteIndex and pixelIndex survive between Read calls. A read that ends mid-pixel resumes
        /// at the next byte of that same int.
        /// </summary>
        private int byteIndex;
        private int pixelIndex;

        internal NetworkSet(PdfArgbIntRenderingSurface surface)
            : base(surface)
        {
            byteIndex = pixelIndex = 0;
            this.shifts = new byte[] { 16, 8, 0, 24 };
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (firstWindow == 0 || currentSession == firstWindow)
                return 0;
            int retCount = (int)Math.Min(firstWindow - currentSession, count);
            count = retCount;
            PdfArgbIntRenderingSurface surface = idCollection as PdfArgbIntRenderingSurface;
            while (count > 0)
            {
                buffer[offset] = (byte)((surface.Bitmap[pixelIndex] >> shifts[byteIndex]) & 0xFF);
                byteIndex++;
                if (byteIndex == 4)
                {
                    byteIndex = 0;
                    pixelIndex++;
                }
                count--;
                offset++;
            }
            currentSession += retCount;
            return retCount;
        }
    }
}
