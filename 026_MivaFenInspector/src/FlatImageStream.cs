/*
 * Two read-only streams over one-bit-per-pixel bitmaps, each with a length of one byte per 8
 * pixels per row, rounded up, times the number of rows. FlatImageStream copies from one contiguous
 * array. RowImageStream walks a jagged array row by row using RowLength.
 */
using System;

namespace MivaFen.Inspector
{
    internal class FlatImageStream : TemplateCollection
    {
        internal FlatImageStream(BitmapStream bitmap)
            : base(bitmap)
        {
            // For example, 10 pixels wide and 4 rows gives (10 + 7) / 8 = 2 bytes per row, so 8
            // bytes in all.
            this.length = ((bitmap.SelectIcon + 8 - 1) / 8 * bitmap.SaveDevice);
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Returning 0 marks the end of the stream, and an empty image is always at its end.
            if (this.length == 0L || this.position == this.length)
            {
                return 0;
            }

            int n = (int)Math.Min(this.length - this.position, count);
            var src = this.image as BitmapStream;
            // The position is used directly as the index into the flat array.
            Array.Copy(src.TestOutline, (int)this.position, buffer, offset, n);
            this.position += n;
            return n;
        }
    }


    internal class RowImageStream : TemplateCollection
    {
        private int rowLength;
        internal RowImageStream(StreamType matrix)
            : base(matrix)
        {
            // Stream length is one bit per pixel, each row rounded up to whole bytes.
            // RowLength must be set to that row length before Read.
            this.length = ((matrix.SelectIcon + 8 - 1) / 8 * matrix.SaveDevice);
        }

        internal int RowLength
        {
            get
            {
                return this.rowLength;
            }
            set
            {
                this.rowLength = value;
            }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (this.length == 0L || this.position == this.length)
            {
                return 0;
            }

            int len = (int)Math.Min(this.length - this.position, count);
            var src = this.image as StreamType;
            var matrix = src.TestOutline;
            // i is the row and o the offset within it. With RowLength 2 and position 3, i = 1 and
            // o = 1.
            int i = (int)(this.position / this.rowLength), o = (int)(this.position % this.rowLength);
            this.position += len;
            int r = len;
            while (r > 0)
            {
                int x = Math.Min(r, this.rowLength - o);
                Array.Copy(matrix[i], o, buffer, offset, x);
                // r drops by the rest of the row rather than by x, so on the last row it falls to
                // zero or below and the loop ends. Reading 3 bytes at position 3 with RowLength 2
                // copies 1 byte and then 2 bytes.
                r -= this.rowLength - o;
                ++i;
                o = 0;
                offset += x;
            }

            return len;
        }
    }
}
