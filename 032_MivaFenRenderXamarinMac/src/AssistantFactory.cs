/*
 * Streams the packed rows of a black-and-white strip surface as one flat byte sequence. The
 * constructor fixes the total byte count, and the row length must be set through DisableOutline.
 * Each Read continues from the position kept in versionHeader.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class AssistantFactory : BitmapFactory
    {
        private int rowLength;

        internal AssistantFactory(PdfBlackWhiteStripRenderingSurface surface) : base(surface)
        {
            // Rounds surface.node up to whole bytes (13 gives 2), then multiplies by
            // surface.lastTimer to get the total that Read can deliver.
            this.optionsSet = (int)((surface.node + 7) / 8) * surface.lastTimer;
        }

        /// <summary>
        /// Bytes per row, used to split the read position into a row and a column; it must be
        /// non-zero before Read divides by it.
        /// </summary>
        internal int DisableOutline
        {
            get { return rowLength;  }
            set { rowLength = value; }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Returns 0 when the total is zero or the position has reached it.
            if (this.optionsSet == 0 || this.versionHeader == this.optionsSet)
            {
                return 0;
            }

            var bytesToCopy = (int)Math.Min(this.optionsSet - versionHeader, count);
            var rows = ((PdfBlackWhiteStripRenderingSurface)this.logCache).Bitmap;

            var fromRow = (int)(this.versionHeader / rowLength);
            var fromColumn = (int)(this.versionHeader % rowLength);

            this.versionHeader += bytesToCopy;

            var remaining = bytesToCopy;
            int chunk;

            while (remaining > 0)
            {
                chunk = Math.Min(remaining, rowLength - fromColumn);

                Array.Copy(rows[fromRow], fromColumn, buffer, offset, chunk);

                // Subtracts the rest of the row rather than the chunk, so on the last row the
                // count can go below zero, which only ends the loop. For example, row length 4,
                // position 6 and count 5 start at row 1, column 2, copy 2 bytes there and then 3
                // bytes from row 2, leaving -1.
                remaining -= rowLength - fromColumn;

                fromRow++;
                fromColumn = 0;
                offset += chunk;
            }

            return bytesToCopy;
        }
    }
}
