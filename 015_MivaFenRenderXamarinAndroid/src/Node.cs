/*
 * Streams a strip-based black-and-white surface whose bitmap is split over an array of byte
 * arrays, each BatchBuildPartition bytes long. Read turns the linear position into a strip index
 * and offset, then copies strip by strip until the request is filled. BatchBuildPartition must be
 * set to a non-zero value before reading, since it is used as a divisor.
 */
using System;
using System.Linq;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class Node : ResourceSet
    {
        private int stripLength;

        internal int BatchBuildPartition
        {
            get { return this.stripLength; }
            set { this.stripLength = value; }
        }

        internal Node(PdfBlackWhiteStripRenderingSurface surface) 
            : base(surface) 
        {
            this.captionPosition = ((surface.Width + 7) / 8) * surface.Height;    //each line has to be byte-aligned
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if ((this.captionPosition == 0) || (this.lineInstance == this.captionPosition)) return 0;

            int n = (int)Math.Min(this.captionPosition - this.lineInstance, count);

            PdfBlackWhiteStripRenderingSurface surface = this.nextReason as PdfBlackWhiteStripRenderingSurface;

            byte[][] bmp = surface.Bitmap;

            // With strip length 100 and position 250, reading starts in strip 2 at offset 50.
            int sourceStripIndex = (int)(this.lineInstance / this.stripLength);
            int sourceStripOffset = (int)(this.lineInstance % this.stripLength);

            // Position is advanced up front because the loop below consumes the local index,
            // offset and count.
            this.lineInstance += n;

            int remaining = n;
            while (remaining > 0)
            {
                // The first chunk runs from the start offset to the end of its strip; later strips
                // start at offset zero.
                int chunk = Math.Min(remaining, this.stripLength - sourceStripOffset);
                Array.Copy(bmp[sourceStripIndex], sourceStripOffset, buffer, offset, chunk);
                remaining -= (this.stripLength - sourceStripOffset);
                sourceStripIndex++;
                sourceStripOffset = 0;
                offset += chunk;
            }

            return n;
        }
    }

}
