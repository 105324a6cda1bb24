/*
 * Serves a black-and-white strip surface, whose rows are separate byte arrays, as a stream of
 * packed bytes read row by row from the current position.
 */
using System;
using System.Linq;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    class ConnectionDesigner : MenuContext
    {

        int rowLength;

        internal ConnectionDesigner(PdfBlackWhiteStripRenderingSurface surface)
            : base(surface)
        {
            // Width 10 packs into (10+7)>>3 = 2 bytes per row, so height 5 gives 10 bytes in all.
            messageCount = ((surface.Width + 7) >> 3) * surface.Height;
        }

        /// <summary>
        /// Row length in bytes; set it to a nonzero value before Read, which divides by it.
        /// </summary>
        internal int SearchDatabase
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
            if ((messageCount == 0) || (cancelID == messageCount))
            {
                return 0;
            }

            int bytesRead = (int)Math.Min(messageCount - cancelID, count);
            byte[][] bitmap = ((PdfBlackWhiteStripRenderingSurface)this.parentFilter).Bitmap;
            // Position 6 with row length 4 maps to row 1, column 2; a 5-byte read then copies 2
            // bytes from row 1 and 3 from row 2.
            int i = (int)(cancelID / this.rowLength);
            int j = (int)(cancelID % this.rowLength);

            cancelID += bytesRead;

            int bytes;
            int bytesToGo = bytesRead;
            while (bytesToGo > 0)
            {
                bytes = Math.Min(bytesToGo, this.rowLength - j);
                Array.Copy(bitmap[i], j, buffer, offset, bytes);
                bytesToGo -= this.rowLength - j;
                j = 0;
                offset += bytes;
                i++;
            }
            return bytesRead;
        }

    }
}
