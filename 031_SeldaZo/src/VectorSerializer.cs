/*
 * Exposes a black-and-white strip surface as a byte stream, packing 8 pixels per byte in each row.
 * Read turns the stream position into a strip index and an offset inside that strip using
 * RebuildPartition. That value must be set to the strip byte size before reading, because Read
 * divides by it.
 */
using System;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    internal class VectorSerializer : StubStack
    {
        private int stripSize;

        internal VectorSerializer(PdfBlackWhiteStripRenderingSurface surface)
            : base(surface)
        {
            // Rows round up to whole bytes: width 20 gives 3 bytes per row, so height 10 gives a
            // length of 30.
            this.length = (surface.Width + 7) / 8 * surface.Height;
        }

        internal int RebuildPartition
        {
            get { return this.stripSize; }
            set { this.stripSize = value; }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // An empty surface or a position at the end returns 0.
            if (this.length == 0 || this.Position == this.length)
            {
                return 0;
            }

            int bytesToRead = (int)Math.Min(this.length - this.Position, count);
            byte[][] bitmap = (this.surface as PdfBlackWhiteStripRenderingSurface).Bitmap;
            // For a strip size of 100, position 250 and count 120 (length 400), reading starts in
            // strip 2 at offset 50. It copies 50 bytes there and then 70 from strip 3. Position
            // moves forward before the copy.
            int j = (int)(this.Position / stripSize);
            int offsetWithInStrip = (int)(this.Position % stripSize);
            this.Position += bytesToRead;
            int availableInStrip;

            int n = bytesToRead;
            while (n > 0)
            {
                availableInStrip = Math.Min(n, stripSize - offsetWithInStrip);
                Array.Copy(bitmap[j], offsetWithInStrip, buffer, offset, availableInStrip);
                n -= stripSize - offsetWithInStrip;
                j++;
                offsetWithInStrip = 0;
                offset += availableInStrip;
            }

            return bytesToRead;
        }
    }
}
