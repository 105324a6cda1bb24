/*
 * Connects a flat byte bitmap at three bytes per destination pixel to the TextFileToken calls,
 * handing every write to the inherited lastReason.DisconnectProject. Destination offsets are ((row
 * − Bounds.Y1) × Width + (column − Bounds.X1)) × 3. FreeQueue scratch data and JoinToolbox source
 * surfaces use four bytes per pixel, so the two sides of each call scale differently.
 */
using System;
namespace MivaFen.Render.Uwp
#pragma warning restore IDE0130 // Namespace does not match folder structure
{
    using MivaFen.Rendering.RenderingSurfaces;

    internal class ReferenceDesigner : TextFileToken
    {
        private PdfByteRenderingSurface activeCategory;

        /// <summary>
        /// Scratch for FreeQueue at four bytes per pixel. Its manager × 4 = 65536 bytes hold 16384
        /// pixels, and a larger count overruns it.
        /// </summary>
        private byte[] nextLine;

        private const int manager = 256 * 64;

        internal ReferenceDesigner(PdfByteRenderingSurface activeCategory)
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

                // Example: row 1 past Bounds.Y1, column 4 past Bounds.X1 and Width 50 give (1 × 50
                // + 4) × 3 = 162.
                lastReason.DisconnectProject(this.activeCategory.Bitmap, ((idToken - this.activeCategory.Bounds.Y1) * this.activeCategory.Width + (info.activeCategory - this.activeCategory.Bounds.X1)) * 3, info.nextLine, activeCategory.userDataLength, activeCategory.generatorHeader, info.manager);
            }
        }

        /// <summary>
        /// The byte[] lastReason parameter hides the inherited field, which is why the call below
        /// uses this.lastReason.
        /// </summary>
        internal override void FreeQueue(int activeCategory, int nextLine, int manager, int[] idToken, int userDataToken, byte[] lastReason, int captionMap)
        {
            for (int i = 0; i < manager; i++)
            {
                // The top byte goes last. Example: 0x11223344 becomes 22 33 44 11, four bytes even
                // though the destination stores three per pixel.
                this.nextLine[4 * i + 3] = (byte)((idToken[userDataToken + i] >> 24) & 0xFF);
                this.nextLine[4 * i + 0] = (byte)((idToken[userDataToken + i] >> 16) & 0xFF);
                this.nextLine[4 * i + 1] = (byte)((idToken[userDataToken + i] >> 8) & 0xFF);
                this.nextLine[4 * i + 2] = (byte)((idToken[userDataToken + i] >> 0) & 0xFF);
            }

            this.lastReason.DisconnectProject(this.activeCategory.Bitmap, ((nextLine - this.activeCategory.Bounds.Y1) * this.activeCategory.Width + (activeCategory - this.activeCategory.Bounds.X1)) * 3, manager, this.nextLine, 0, lastReason, captionMap);
        }

        internal override void JoinToolbox(PdfRenderingSurface activeCategory, int nextLine, int manager, int idToken, int userDataToken, int lastReason, int captionMap, IMaskRenderingSurface idAvailable, int managerHandle)
        {
            // The source must be a PdfByteRenderingSurface, or the as-cast yields null and reading
            // Bitmap throws.
            var source = (activeCategory as PdfByteRenderingSurface).Bitmap;
            int stripMaskIndex = nextLine;
            int maskInc = activeCategory.Width;
            byte[] mask;
            // With no mask, one row of 255s is built and the start index and stride are zeroed, so
            // every row reads it from index 0. With a mask, row i starts at i × source Width +
            // nextLine.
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
                mask = (idAvailable as PdfGray8RenderingSurface).Bitmap;
            }
            for (int i = 0; i < userDataToken; i++)
            {
                // The destination offset uses three bytes per pixel and the source offset four.
                // Example: pixel index 10 on both sides gives destination byte 30 but source byte
                // 40.
                this.lastReason.DisconnectProject(this.activeCategory.Bitmap, ((i + captionMap - this.activeCategory.Bounds.Y1) * this.activeCategory.Width + (lastReason - this.activeCategory.Bounds.X1)) * 3, idToken, source, ((i + manager - activeCategory.Bounds.Y1) * activeCategory.Width + (nextLine - activeCategory.Bounds.X1)) * 4, mask, i * maskInc + stripMaskIndex);
            }
        }
    }
}
