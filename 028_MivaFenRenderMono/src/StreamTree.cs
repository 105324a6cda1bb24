/*
 * Streams a black-and-white strip surface whose packed rows are separate byte arrays, presenting
 * them as one continuous sequence of bytes.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal class StreamTree : SymbolLayout
    {
        /// <summary>
        /// Byte length of each row array; it must be set through ConnectCondition before Read,
        /// because Read divides by it.
        /// </summary>
        private int rowLength;

        internal StreamTree(PdfBlackWhiteStripRenderingSurface surface) : base(surface)
        {
            filterAvailable = (surface.Width + 7) / 8 * surface.Height;
        }

        internal int ConnectCondition
        {
            get => rowLength;
            set => rowLength = value;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (filterAvailable == 0L || addressHeader == filterAvailable)
            {
                return 0;
            }
            var bytesToRead = (int)Math.Min(filterAvailable - addressHeader, count);
            var bitmap = (timerInstance as PdfBlackWhiteStripRenderingSurface).Bitmap;
            var rowIndex = (int)(addressHeader / rowLength);
            var rowOffset = (int)(addressHeader % rowLength);
            addressHeader += bytesToRead;
            var remaining = bytesToRead;
            while (remaining > 0)
            {
                // Copies at most the rest of the current row, then continues at the start of the
                // next row; e.g. rowLength 2, Length 6 and position 3 with a read of 4 copies 1
                // byte from row 1 and 2 bytes from row 2.
                var chunk = Math.Min(remaining, rowLength - rowOffset);
                Array.Copy(bitmap[rowIndex], rowOffset, buffer, offset, chunk);
                remaining -= rowLength - rowOffset;
                rowIndex++;
                rowOffset = 0;
                offset += chunk;
            }
            return bytesToRead;
        }
    }
}
