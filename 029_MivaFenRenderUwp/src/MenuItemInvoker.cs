/*
 * Connects a flat byte bitmap (PdfByteRenderingSurface) at four bytes per pixel to the
 * TextFileToken calls, handing every write to the inherited lastReason.JoinTemplate. Each position
 * becomes a byte offset ((row − Bounds.Y1) × Width + (column − Bounds.X1)) × 4 into the single
 * array. FreeQueue unpacks int colors into a four-byte scratch buffer first. JoinToolbox reads a
 * source surface of the same layout.
 */
using System;
namespace MivaFen.Render.Uwp
#pragma warning restore IDE0130 // Namespace does not match folder structure
{
    using MivaFen.Rendering.RenderingSurfaces;

    internal class MenuItemInvoker : TextFileToken
    {
        private PdfByteRenderingSurface activeCategory;

        /// <summary>
        /// Scratch for FreeQueue. Its 131072 bytes hold 32768 pixels at four bytes each, so a
        /// larger count overruns it.
        /// </summary>
        private byte[] nextLine;

        private const int manager = 512 * 64;

        internal MenuItemInvoker(PdfByteRenderingSurface activeCategory)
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

                // Example: row 2 past Bounds.Y1, column 5 past Bounds.X1 and Width 100 give (2 ×
                // 100 + 5) × 4 = 820.
                lastReason.JoinTemplate(this.activeCategory.Bitmap, ((idToken - this.activeCategory.Bounds.Y1) * this.activeCategory.Width + (info.activeCategory - this.activeCategory.Bounds.X1)) * 4, info.nextLine, activeCategory.userDataLength, activeCategory.generatorHeader, info.manager);
            }
        }

        internal override void FreeQueue(int activeCategory, int nextLine, int manager, int[] idToken, int userDataToken, byte[] lastReason, int captionMap)
        {
            for (int i = 0; i < manager; i++)
            {
                // The top byte goes last and bits 16–23 first. Example: 0x01020304 becomes 02 03
                // 04 01.
                this.nextLine[4 * i + 3] = (byte)((idToken[userDataToken + i] >> 24) & 0xFF);
                this.nextLine[4 * i + 0] = (byte)((idToken[userDataToken + i] >> 16) & 0xFF);
                this.nextLine[4 * i + 1] = (byte)((idToken[userDataToken + i] >> 8) & 0xFF);
                this.nextLine[4 * i + 2] = (byte)((idToken[userDataToken + i] >> 0) & 0xFF);
            }

            // The byte[] lastReason parameter hides the inherited field, hence this.lastReason.
            // The scratch buffer is passed from index 0, where the loop above began writing.
            this.lastReason.JoinTemplate(this.activeCategory.Bitmap, ((nextLine - this.activeCategory.Bounds.Y1) * this.activeCategory.Width + (activeCategory - this.activeCategory.Bounds.X1)) * 4, manager, this.nextLine, 0, lastReason, captionMap);
        }

        internal override void JoinToolbox(PdfRenderingSurface activeCategory, int nextLine, int manager, int idToken, int userDataToken, int lastReason, int captionMap, IMaskRenderingSurface idAvailable, int managerHandle)
        {
            // The source must be a PdfByteRenderingSurface, or the as-cast yields null and reading
            // Bitmap throws.
            var source = (activeCategory as PdfByteRenderingSurface).Bitmap;
            int stripMaskIndex = nextLine;
            int maskInc = activeCategory.Width;
            byte[] mask;
            // With no mask, one row of 255s is built and both the start index and the stride are
            // zeroed, so every row reads it from index 0. With a mask, row i starts at i × source
            // Width + nextLine.
            if (idAvailable == null)
            {
                managerHandle = 0;
                stripMaskIndex = 0;
                maskInc = 0;

                mask = new byte[activeCategory.Width];
                for (int i = 0; i < mask.Length; ++i)
                {
                    mask[i] = 255;
                }
            }
            else
            {
                mask = (idAvailable as PdfGray8RenderingSurface).Bitmap;
            }

            for (int i = 0; i < userDataToken; i++)
            {
                // The destination and source offsets both scale the full pixel index by four,
                // because the two flat arrays share the four-byte layout.
                this.lastReason.JoinTemplate(this.activeCategory.Bitmap, ((i + captionMap - this.activeCategory.Bounds.Y1) * this.activeCategory.Width + (lastReason - this.activeCategory.Bounds.X1)) * 4, idToken, source, ((i + manager - activeCategory.Bounds.Y1) * activeCategory.Width + (nextLine - activeCategory.Bounds.X1)) * 4, mask, i * maskInc + stripMaskIndex);
            }
        }
    }
}
