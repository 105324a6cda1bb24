/*
 * Connects a strip surface of 8-bit gray rows (PdfGray8StripRenderingSurface) to the TextFileToken
 * calls, handing every row write to the inherited lastReason.LoadDrive. Destination positions are
 * a row array for row − Bounds.Y1 and a pixel offset column − Bounds.X1, with no byte scaling.
 * Colors become two-byte pairs: the average of the lower three bytes, plus the top byte. CopyImage
 * returns these pairs packed, FreeQueue fills its scratch buffer with them, and JoinToolbox reads
 * sources with the same two-byte step.
 */
using System;
namespace MivaFen.Render.Uwp
#pragma warning restore IDE0130 // Namespace does not match folder structure
{
    using MivaFen.Rendering.RenderingSurfaces;

    internal class RegistryQueue : TextFileToken
    {
        private PdfGray8StripRenderingSurface activeCategory;

        /// <summary>
        /// Scratch for FreeQueue. Its 131072 bytes hold 65536 pixels at two bytes each, so a larger
        /// count overruns it.
        /// </summary>
        private byte[] nextLine;

        private const int manager = 1024 * 64;

        internal RegistryQueue(PdfGray8StripRenderingSurface activeCategory)
        {
            this.activeCategory = activeCategory;
            this.nextLine = new Byte[manager * 2];
        }

        /// <summary>
        /// Example: 0xFF0A141E gives top byte 0xFF and (10 + 20 + 30) / 3 = 20 = 0x14, so the
        /// result is 0xFF14. The sum is in int, so it cannot wrap before dividing.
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

        internal override void NavigateEditor(EmulatorInvoker activeCategory)
        {
            var idToken = activeCategory.OrderPage;
            var nextLine = activeCategory.SearchPlugin();
            for (int i = 1; i <= nextLine; i++)
            {
                var info = activeCategory.lockToken[i];

                // Example: start column 7 with Bounds.X1 = 2 gives offset 5 in row OrderPage −
                // Bounds.Y1. Spans run from lockToken[1] through lockToken[SearchPlugin()].
                lastReason.LoadDrive(this.activeCategory.Bitmap[idToken - this.activeCategory.Bounds.Y1], info.activeCategory - this.activeCategory.Bounds.X1, info.nextLine, activeCategory.userDataLength, activeCategory.generatorHeader, info.manager);
            }
        }

        /// <summary>
        /// The byte[] lastReason parameter hides the inherited field, hence this.lastReason below.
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
                // The average goes first and the top byte second, the same layout CopyImage packs
                // as (r << 8) | gray when read low byte first.
                this.nextLine[2 * i + 0] = (byte)((g + b + a) / 3);
                this.nextLine[2 * i + 1] = r;
            }

            var bitmap = this.activeCategory.Bitmap;
            // The scratch buffer is read from index 0, where it was written.
            this.lastReason.LoadDrive(bitmap[nextLine - this.activeCategory.Bounds.Y1], activeCategory - this.activeCategory.Bounds.X1, manager, this.nextLine, 0, lastReason, captionMap);
        }

        internal override void JoinToolbox(PdfRenderingSurface activeCategory, int nextLine, int manager, int idToken, int userDataToken, int lastReason, int captionMap, IMaskRenderingSurface idAvailable, int managerHandle)
        {
            // The source must be a MemorySite, or the as-cast yields null and reading Bitmap
            // throws. Its rows are indexed by source row − Bounds.Y1.
            var source = (activeCategory as MemorySite).Bitmap;
            int stripMaskIndex = nextLine;
            int maskInc = 0;
            byte[][] mask;
            // With no mask, mask[0] is one row of 255s, and maskInc 0 makes every row reuse it
            // from index 0. With a mask, maskInc 1 selects mask row i, read from column nextLine.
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

            var target = this.activeCategory.Bitmap;
            for (int i = 0; i < userDataToken; i++)
            {
                // The source offset is in bytes at two per pixel, but the destination offset stays
                // in pixels. Example: source column 3 past X1 gives byte 6.
                this.lastReason.LoadDrive(target[i + captionMap - this.activeCategory.Bounds.Y1], lastReason - this.activeCategory.Bounds.X1, idToken, source[i + manager - activeCategory.Bounds.Y1], (nextLine - activeCategory.Bounds.X1) * 2, mask[i * maskInc], stripMaskIndex);
            }
        }
    }
}
