/*
 * Connects a flat byte bitmap (PdfByteRenderingSurface) that stores two bytes per pixel to the
 * TextFileToken span, run and image calls. Every write is handed to the inherited lastReason
 * object's LoadDrive. A packed int color becomes a two-byte pair: the top byte, plus the average
 * of the lower three bytes. CopyImage builds this pair, and FreeQueue writes the same pairs into
 * its scratch buffer. Destination positions are made relative to the surface's Bounds origin and
 * passed as pixel indexes, not byte offsets.
 */
using System;
namespace MivaFen.Render.Uwp
#pragma warning restore IDE0130 // Namespace does not match folder structure
{
    using MivaFen.Rendering.RenderingSurfaces;

    internal class ActivityEventArgs : TextFileToken
    {
        private PdfByteRenderingSurface activeCategory;

        /// <summary>
        /// Scratch buffer for FreeQueue. At two bytes per pixel, its manager × 2 = 32768 bytes hold
        /// 16384 pixels, so a FreeQueue count above 16384 indexes past its end.
        /// </summary>
        private byte[] nextLine;

        private const int manager = 256 * 64;

        internal ActivityEventArgs(PdfByteRenderingSurface activeCategory)
        {
            this.activeCategory = activeCategory;
            this.nextLine = new Byte[manager * 2];
        }

        /// <summary>
        /// The sum of the three bytes is taken in int before dividing, so it cannot wrap. Example:
        /// 0x80306090 gives top byte 0x80 and (0x30 + 0x60 + 0x90) / 3 = 288 / 3 = 96 = 0x60, so
        /// the result is 0x8060.
        /// </summary>
        internal override int CopyImage(int activeCategory)
        {
            byte a;
            byte r = (byte)((activeCategory >> 24) & 0xFF);
            byte g = (byte)((activeCategory >> 16) & 0xFF);
            byte b = (byte)((activeCategory >> 8) & 0xFF);
            a = (byte)((activeCategory >> 0) & 0xFF);
            byte gray = (byte)((g + b + a) / 3);

            return (r << 8) | gray;
        }

        /// <summary>
        /// The parameter hides the surface field, so the surface is reached as this.activeCategory.
        /// The row comes from OrderPage. Spans lockToken[1] through lockToken[SearchPlugin()] are
        /// read, and index 0 is never read. Each span gives a start column, a length and an offset
        /// into generatorHeader.
        /// </summary>
        internal override void NavigateEditor(EmulatorInvoker activeCategory)
        {
            var idToken = activeCategory.OrderPage;
            var nextLine = activeCategory.SearchPlugin();
            for (int i = 1; i <= nextLine; i++)
            {
                var info = activeCategory.lockToken[i];

                // Example: row 12, column 5, Bounds origin (0, 10) and Width 100 give (12 − 10) ×
                // 100 + (5 − 0) = 205.
                lastReason.LoadDrive(this.activeCategory.Bitmap, (idToken - this.activeCategory.Bounds.Y1) * this.activeCategory.Width + (info.activeCategory - this.activeCategory.Bounds.X1), info.nextLine, activeCategory.userDataLength, activeCategory.generatorHeader, info.manager);
            }
        }

        /// <summary>
        /// Converts manager packed ints from idToken, starting at userDataToken, for one run at an
        /// absolute column and row. The byte[] lastReason parameter and its offset captionMap are
        /// passed on unchanged. That parameter hides the inherited field, which is why the call
        /// below uses this.lastReason.
        /// </summary>
        internal override void FreeQueue(int activeCategory, int nextLine, int manager, int[] idToken, int userDataToken, byte[] lastReason, int captionMap)
        {
            for (int i = 0; i < manager; i++)
            {
                byte a;
                byte r = (byte)((idToken[userDataToken + i] >> 24) & 0xFF);
                byte g = (byte)((idToken[userDataToken + i] >> 16) & 0xFF);
                byte b = (byte)((idToken[userDataToken + i] >> 8) & 0xFF);
                a = (byte)((idToken[userDataToken + i] >> 0) & 0xFF);
                // The average goes first and the top byte second, matching CopyImage's (r << 8) |
                // gray when the pair is read low byte first.
                this.nextLine[2 * i + 0] = (byte)((g + b + a) / 3);
                this.nextLine[2 * i + 1] = r;
            }

            // The destination is in pixels; the scratch source is read from index 0, where it was
            // written.
            this.lastReason.LoadDrive(this.activeCategory.Bitmap, (nextLine - this.activeCategory.Bounds.Y1) * this.activeCategory.Width + (activeCategory - this.activeCategory.Bounds.X1), manager, this.nextLine, 0, lastReason, captionMap);
        }

        /// <summary>
        /// Copies userDataToken rows of idToken pixels. The source is read at column nextLine, row
        /// manager, and written here at column lastReason, row captionMap. The source must be a
        /// PdfByteRenderingSurface, or the as-cast yields null and reading Bitmap throws.
        /// </summary>
        internal override void JoinToolbox(PdfRenderingSurface activeCategory, int nextLine, int manager, int idToken, int userDataToken, int lastReason, int captionMap, IMaskRenderingSurface idAvailable, int managerHandle)
        {
            var source = (activeCategory as PdfByteRenderingSurface).Bitmap;
            int stripMaskIndex = nextLine;
            int maskInc = activeCategory.Width;
            byte[] mask;
            // With no mask, a single row of 255s as wide as the source is built. stripMaskIndex
            // and maskInc are zeroed so every row reads that one row from index 0.
            if (idAvailable == null)
            {
                managerHandle = 0;
                stripMaskIndex = 0;
                maskInc = 0;
                mask = new byte[activeCategory.Width];
                for (int i = 0; i < activeCategory.Width; ++i)
                {
                    mask[i] = 255;
                }
            }
            else
            {
                // With a mask, row i reads from i × source Width + nextLine, so the mask is walked
                // with the source's row stride.
                mask = (idAvailable as PdfGray8RenderingSurface).Bitmap;
            }
            for (int i = 0; i < userDataToken; i++)
            {
                // The source offset is in bytes at two per pixel. Example: row manager equal to
                // the source's Bounds.Y1 and column nextLine three past its Bounds.X1 give (0 ×
                // Width + 3) × 2 = 6.
                this.lastReason.LoadDrive(this.activeCategory.Bitmap, (i + captionMap - this.activeCategory.Bounds.Y1) * this.activeCategory.Width + (lastReason - this.activeCategory.Bounds.X1), idToken, source, ((i + manager - activeCategory.Bounds.Y1) * activeCategory.Width + (nextLine - activeCategory.Bounds.X1)) * 2, mask, i * maskInc + stripMaskIndex);
            }
        }
    }
}
