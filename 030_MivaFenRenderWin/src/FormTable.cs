/*
 * Serves the bitmap of a black-and-white strip surface as a byte stream. The constructor sets the
 * total to (nextSession + 7) / 8 bytes per row times nextLock rows. Read copies from position
 * captionToken across row arrays of OrderCommand bytes, and OrderCommand must be set before
 * reading.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal class FormTable : ResourceSettings
    {
        #region Class Properties

        internal int OrderCommand
        {
            get { return this.rowLength; }
            set { this.rowLength = value; }
        }

        #endregion

        private int rowLength;
        internal FormTable(PdfBlackWhiteStripRenderingSurface surface) : base(surface)
        {
            this.addressDisposed = (surface.nextSession + 7) / 8 * surface.nextLock;
        }

        /// <summary>
        /// Returns 0 when the total is zero or the position has reached it. Example: OrderCommand
        /// 10, position 25, count 12 copies 5 bytes from row 2 at column 5, then 7 bytes from row 3
        /// at column 0.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            if(this.addressDisposed == 0 || this.captionToken == this.addressDisposed) return 0;

            var length = (int)Math.Min(this.addressDisposed - this.captionToken, count);

            var bitmap = (this.querySet as PdfBlackWhiteStripRenderingSurface).Bitmap;

            var row = (int)(this.captionToken / this.rowLength);
            var position = (int)(this.captionToken % this.rowLength);

            this.captionToken += length;

            var length1 = length;
            while (length1 > 0)
            {
                var count2 = Math.Min(length1, rowLength - position);
                Array.Copy(bitmap[row], position, buffer, offset, count2);
                // Subtracting the whole row remainder can drive length1 negative on the last row,
                // which ends the loop.
                length1 -= rowLength - position;
                row++;
                position = 0;

                offset += count2;
            }

            return length;
        }
    }
}
