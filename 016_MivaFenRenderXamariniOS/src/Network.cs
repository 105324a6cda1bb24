/*
 * Streams a 1-bit surface stored as separate row arrays, presenting the rows as one continuous
 * sequence of whole-byte rows.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    using System;
    using MivaFen;
    using MivaFen.Rendering.RenderingSurfaces;

    class Network : ServerDesigner
    {
        private int stride;

        internal Network(PdfBlackWhiteStripRenderingSurface renderingSurface)
            : base(renderingSurface)
        {
            this.length = (renderingSurface.Width + 7) / 8 * renderingSurface.Height;
        }

        /// <summary>
        /// Must be set to the byte length of one row before Read, which divides by it.
        /// </summary>
        internal int Stride
        {
            get
            {
                return this.stride;
            }

            set
            {
                this.stride = value;
            }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if ((this.length == 0) || (this.position == this.length))
            {
                return 0;
            }

            var length = (int)Math.Min(this.length - this.position, count);
            var bitmap = ((PdfBlackWhiteStripRenderingSurface)this.renderingSurface).Bitmap;

            // Maps the linear position to a row and an offset within that row; for example, stride
            // 2, position 3 and count 4 copy 1 byte from row 1, 2 bytes from row 2 and 1 byte from
            // row 3.
            var index = (int)(this.position / this.stride);
            var step = (int)(this.position % this.stride);

            this.position += length;

            var totalLength = length;

            while (totalLength > 0)
            {
                var copyLength = Math.Min(totalLength, this.stride - step);

                Array.Copy(bitmap[index], step, buffer, offset, copyLength);

                totalLength -= this.stride - step;

                index++;
                step = 0;
                offset += copyLength;
            }

            return length;
        }
    }
}
