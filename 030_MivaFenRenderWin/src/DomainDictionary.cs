/*
 * Streams a black-and-white strip surface whose bitmap is held as one byte array per row. Length
 * is the packed one-bit-per-pixel size, ((Width + 7) / 8) * Height, so width 10 and height 3 give
 * 2 * 3 = 6 bytes.
 */
namespace MivaFen.Render.Win
{
    using System;
    using System.Collections.Concurrent;
    using System.Linq;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.RenderingSurfaces;
    using MivaFen.Core.Exceptions;
    using MivaFen.Graphics;
    
    internal class DomainDictionary : VectorTable
    {
        private int stride;
        
        internal DomainDictionary(PdfBlackWhiteStripRenderingSurface surface) : base(surface)
        {
            queryID = ((surface.Width + 7) / 8) * surface.Height;
        }
        
        /// <summary>
        /// Bytes per row, used to map the stream position to a row and column; it must be set to a
        /// non-zero value before Read, which divides by it.
        /// </summary>
        internal int ShowDockingPane
        {
            get { return stride; }
            set { stride = value; }
        }
        
        public override int Read(byte[] buffer, int offset, int count)
        {
            if (queryID == 0 || containerHeader == queryID)
                return 0;

            int toUse = (int)Math.Min(queryID - containerHeader, count);
            byte[][] bitmap = (this.wrapperSet as PdfBlackWhiteStripRenderingSurface).Bitmap;
            int row = (int)(containerHeader / stride);
            int col = (int)(containerHeader % stride);
            containerHeader += toUse;
            int copied;
            int remaining = toUse;
            // Copies row pieces until toUse bytes are done: with stride 2, position 3 and count 3,
            // one byte comes from the end of row 1 and two from row 2.
            while (remaining > 0)
            {
                copied = Math.Min(remaining, stride - col);
                Array.Copy(bitmap[row], col, buffer, offset, copied);
                remaining -= stride - col;
                row++;
                col = 0;
                offset += copied;
            }
            return toUse;
        }
    }
}
