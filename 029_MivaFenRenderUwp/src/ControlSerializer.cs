/*
 * Connects a strip surface, whose rows are separate byte arrays, to the TextFileToken calls,
 * handing every row write to the inherited lastReason.DisconnectProject. Destination pixels take
 * three bytes and source pixels four. Each call gets the row array for row − Bounds.Y1 and a byte
 * offset (column − Bounds.X1) × 3 into it. FreeQueue first unpacks int colors into a
 * four-byte-per-pixel scratch buffer.
 */
using System;
namespace MivaFen.Render.Uwp
#pragma warning restore IDE0130 // Namespace does not match folder structure
{
    using MivaFen.Rendering.RenderingSurfaces;

    internal class ControlSerializer : TextFileToken
    {
        private PdfStripRenderingSurface<byte> activeCategory;

        /// <summary>
        /// Scratch for FreeQueue. Its 262144 bytes hold 65536 pixels at four bytes each, so a
        /// larger count overruns it.
        /// </summary>
        private byte[] nextLine;

        private const int manager = 1024 * 64;

        internal ControlSerializer(PdfStripRenderingSurface<Byte> activeCategory)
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

                // Example: start column 10 with Bounds.X1 = 4 gives byte offset (10 − 4) × 3 = 18
                // in row OrderPage − Bounds.Y1.
                lastReason.DisconnectProject(this.activeCategory.Bitmap[idToken - this.activeCategory.Bounds.Y1], (info.activeCategory - this.activeCategory.Bounds.X1) * 3, info.nextLine, activeCategory.userDataLength, activeCategory.generatorHeader, info.manager);
            }
        }

        internal override void FreeQueue(int activeCategory, int nextLine, int manager, int[] idToken, int userDataToken, byte[] lastReason, int captionMap)
        {
            for (int i = 0; i < manager; i++)
            {
                // The bytes are written in the order bits 16–23, 8–15, 0–7, then the top byte
                // last. Example: 0x11223344 becomes 22 33 44 11.
                this.nextLine[4 * i + 3] = (byte)((idToken[userDataToken + i] >> 24) & 0xFF);
                this.nextLine[4 * i + 0] = (byte)((idToken[userDataToken + i] >> 16) & 0xFF);
                this.nextLine[4 * i + 1] = (byte)((idToken[userDataToken + i] >> 8) & 0xFF);
                this.nextLine[4 * i + 2] = (byte)((idToken[userDataToken + i] >> 0) & 0xFF);
            }

            // The byte[] lastReason parameter hides the inherited field, hence this.lastReason.
            // The scratch buffer is read from index 0, where it was filled.
            this.lastReason.DisconnectProject(this.activeCategory.Bitmap[nextLine - this.activeCategory.Bounds.Y1], (activeCategory - this.activeCategory.Bounds.X1) * 3, manager, this.nextLine, 0, lastReason, captionMap);
        }

        internal override void JoinToolbox(PdfRenderingSurface activeCategory, int nextLine, int manager, int idToken, int userDataToken, int lastReason, int captionMap, IMaskRenderingSurface idAvailable, int managerHandle)
        {
            var source = (activeCategory as PdfStripRenderingSurface<byte>).Bitmap;
            int stripMaskIndex = nextLine;
            int maskInc = 0;
            byte[][] mask;
            // With no mask, maskInc stays 0, so mask[0], a single row of 255s, is used for every
            // row from index 0. With a mask, maskInc is 1, so row i uses mask row i, starting at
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
                // Source bytes step four per pixel and destination bytes three, so (nextLine − X1)
                // × 4 and (lastReason − X1) × 3 scale differently.
                this.lastReason.DisconnectProject(this.activeCategory.Bitmap[i + captionMap - this.activeCategory.Bounds.Y1], (lastReason - this.activeCategory.Bounds.X1) * 3, idToken, source[i + manager - activeCategory.Bounds.Y1], (nextLine - activeCategory.Bounds.X1) * 4, mask[i * maskInc], stripMaskIndex);
            }
        }
    }
}
