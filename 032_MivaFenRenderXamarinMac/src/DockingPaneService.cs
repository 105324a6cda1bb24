/*
 * Exposes a 1-bit black-and-white bitmap as a readable byte stream through the ReferenceQueue
 * base. Both classes work out the total packed size in their constructor and keep a running read
 * position, so successive Read calls walk the bitmap once. DockingPaneService reads a single flat
 * array, while ContextConverter reads one array per row using the row length set in TestServer.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class DockingPaneService : ReferenceQueue
    {
        internal DockingPaneService(PdfBlackWhiteRenderingSurface surface) :
            base(surface)
        {
            // Rows are padded to whole bytes: width 10 and height 3 give (10 + 7) / 8 = 2 bytes
            // per row, 6 bytes in total.
            this.urlID = (surface.Width + 7) / 8 * surface.Height;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Returns 0 for an empty bitmap or once every byte has been handed out, which stream
            // readers take as the end.
            if (this.urlID == 0 || this.parentKeywords == this.urlID)
            {
                return 0;
            }

            int bytes = (int)Math.Min(this.urlID - this.parentKeywords, count);
            Array.Copy((this.categoryHeader as PdfBlackWhiteRenderingSurface).Bitmap, (int)this.parentKeywords, buffer, offset, bytes);
            this.parentKeywords += bytes;
            return bytes;
        }
    }

    internal class ContextConverter : ReferenceQueue
    {

        internal ContextConverter(PdfBlackWhiteStripRenderingSurface surface) :
            base(surface)
        {
            this.urlID = (surface.Width + 7) / 8 * surface.Height;
        }

        /// <summary>
        /// Bytes per row in the strip bitmap; it must be non-zero before Read, because the read
        /// position is divided by it.
        /// </summary>
        private int stride;
        internal int TestServer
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
            if (this.urlID == 0 || this.parentKeywords == this.urlID)
            {
                return 0;
            }

            int bytes = (int)Math.Min(this.urlID - this.parentKeywords, count);
            byte[][] bitmap = (this.categoryHeader as PdfBlackWhiteStripRenderingSurface).Bitmap;
            // With stride 4 and read position 6, reading starts at row 1, byte 2.
            int line = (int)(this.parentKeywords / this.stride);
            int offsetInLine = (int)(this.parentKeywords % this.stride);
            this.parentKeywords += bytes;
            int left;
            int leftTotal = bytes;
            // Each pass copies up to the end of the current row, then continues from the start of
            // the next row.
            while (leftTotal > 0)
            {
                left = Math.Min(leftTotal, this.stride - offsetInLine);
                Array.Copy(bitmap[line], offsetInLine, buffer, offset, left);
                leftTotal -= this.stride - offsetInLine;
                line++;
                offsetInLine = 0;
                offset += left;
            }
            return bytes;
        }
    }
}
