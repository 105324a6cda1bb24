/*
 * Connects a strip surface, whose rows are separate byte arrays, to the TextFileToken calls,
 * handing every row write to the inherited lastReason.JoinTemplate. Both the destination and the
 * source use four bytes per pixel. Each call gets the row array for row − Bounds.Y1 and a byte
 * offset (column − Bounds.X1) × 4 into it. FreeQueue unpacks int colors into a scratch buffer in
 * the same four-byte layout before its single call.
 */
using System;
namespace MivaFen.Render.Uwp
#pragma warning restore IDE0130 // Namespace does not match folder structure
{
    using MivaFen.Rendering.RenderingSurfaces;

    internal class LineOptions : TextFileToken
    {
        private PdfStripRenderingSurface<byte> activeCategory;

        /// <summary>
        /// Scratch for FreeQueue. Its 262144 bytes hold 65536 pixels at four bytes each, so a
        /// FreeQueue count above 65536 indexes past its end.
        /// </summary>
        private byte[] nextLine;

        private const int manager = 1024 * 64;

        internal LineOptions(PdfStripRenderingSurface<Byte> activeCategory)
        {
            this.activeCategory = activeCategory;
            this.nextLine = new Byte[manager * 4];
        }

        internal override void NavigateEditor(EmulatorInvoker activeCategory)
        {
            var idToken = activeCategory.OrderPage;
            var nextLine = activeCategory.SearchPlugin();
            for (int i = 1; i <= nextLine; i++)
            {
                var info = activeCategory.lockToken[i];

                // Example: start column 9 with Bounds.X1 = 1 gives byte offset (9 − 1) × 4 = 32 in
                // row OrderPage − Bounds.Y1.
                lastReason.JoinTemplate(this.activeCategory.Bitmap[idToken - this.activeCategory.Bounds.Y1], (info.activeCategory - this.activeCategory.Bounds.X1) * 4, info.nextLine, activeCategory.userDataLength, activeCategory.generatorHeader, info.manager);
            }
        }

        /// <summary>
        /// The byte[] lastReason parameter hides the inherited field, which is why the call below
        /// is made on this.lastReason.
        /// </summary>
        internal override void FreeQueue(int activeCategory, int nextLine, int manager, int[] idToken, int userDataToken, byte[] lastReason, int captionMap)
        {
            for (int i = 0; i < manager; i++)
            {
                // Per pixel, the top byte goes last and the rest keep their order. Example:
                // 0xAABBCCDD becomes BB CC DD AA.
                this.nextLine[4 * i + 3] = (byte)((idToken[userDataToken + i] >> 24) & 0xFF);
                this.nextLine[4 * i + 0] = (byte)((idToken[userDataToken + i] >> 16) & 0xFF);
                this.nextLine[4 * i + 1] = (byte)((idToken[userDataToken + i] >> 8) & 0xFF);
                this.nextLine[4 * i + 2] = (byte)((idToken[userDataToken + i] >> 0) & 0xFF);
            }

            // The scratch buffer is read from index 0, where it was written.
            this.lastReason.JoinTemplate(this.activeCategory.Bitmap[nextLine - this.activeCategory.Bounds.Y1], (activeCategory - this.activeCategory.Bounds.X1) * 4, manager, this.nextLine, 0, lastReason, captionMap);
        }

        internal override void JoinToolbox(PdfRenderingSurface activeCategory, int nextLine, int manager, int idToken, int userDataToken, int lastReason, int captionMap, IMaskRenderingSurface idAvailable, int managerHandle)
        {
            // The source must be a PdfStripRenderingSurface<byte>, or the as-cast yields null and
            // reading Bitmap throws.
            var source = (activeCategory as PdfStripRenderingSurface<byte>).Bitmap;
            int stripMaskIndex = nextLine;
            int maskInc = 0;
            byte[][] mask;
            // With no mask, mask[0] is one row of 255s as wide as the source, and maskInc 0 makes
            // every row use it from index 0. With a mask, maskInc 1 picks mask row i, read from
            // column nextLine.
            if (idAvailable == null)
            {
                managerHandle = 0;
                stripMaskIndex = 0;
                mask = new byte[1][];
                mask[0] = new byte[activeCategory.Width];
                for (int i = 0; i < mask[0].Length; ++i)
                {
                    mask[0][i] = 255;
                }
            }
            else
            {
                maskInc = 1;
                mask = (idAvailable as PdfGray8StripRenderingSurface).Bitmap;
            }
            for (int i = 0; i < userDataToken; i++)
            {
                // Rows advance by indexing the row arrays with i, not by adding a stride, so only
                // the in-row offsets are scaled by four.
                this.lastReason.JoinTemplate(this.activeCategory.Bitmap[i + captionMap - this.activeCategory.Bounds.Y1], (lastReason - this.activeCategory.Bounds.X1) * 4, idToken, source[i + manager - activeCategory.Bounds.Y1], (nextLine - activeCategory.Bounds.X1) * 4, mask[i * maskInc], stripMaskIndex);
            }
        }
    }
}
