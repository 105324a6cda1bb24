/*
 * Exposes a black-and-white strip surface as a readable stream of its packed rows. firstContainer
 * holds the total length and activeFilter the read position.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Represents stream that provides access to rendered data.
    /// </summary>
    internal class StreamScope : DeviceLoader
    {
        private int rowLength;

        internal StreamScope(PdfBlackWhiteStripRenderingSurface surface)
            : base(surface)
        {
            // Each row takes its width rounded up to whole bytes, so a 10 by 3 surface gives 2 * 3
            // = 6 bytes.
            firstContainer = ((surface.Width + 7) / 8) * surface.Height;
        }

        internal int CloseOptions
        {
            get
            {
                return rowLength;
            }

            set
            {
                rowLength = value;
            }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (firstContainer == 0 || activeFilter == firstContainer)
            {
                return 0;
            }
            int bytesToRead = (int)Math.Min(firstContainer - activeFilter, count);
            PdfBlackWhiteStripRenderingSurface surface = lastSession as PdfBlackWhiteStripRenderingSurface;
            byte[][] rows = surface.Bitmap;
            // CloseOptions must be set to the row length before reading, or this divides by zero.
            int row = (int)(activeFilter / rowLength);
            int column = (int)(activeFilter % rowLength);
            activeFilter += bytesToRead;
            int length;
            // Copies row by row, starting mid-row at column. For a row length of 2, position 1 and
            // count 3, one byte comes from row 0 and two from row 1.
            for (int remaining = bytesToRead; remaining > 0; )
            {
                length = Math.Min(remaining, rowLength - column);
                Array.Copy(rows[row], column, buffer, offset, length);
                remaining -= rowLength - column;
                row++;
                column = 0;
                offset += length;
            }
            return bytesToRead;
        }
    }
}
