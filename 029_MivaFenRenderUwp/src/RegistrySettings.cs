/*
 * Connects a flat byte bitmap at two bytes per pixel to the TextFileToken calls, handing every
 * write to the inherited lastReason.IncreaseFunction. Each position becomes a byte offset ((row −
 * Bounds.Y1) × Width + (column − Bounds.X1)) × 2. Colors become two-byte pairs: the average of the
 * lower three bytes, plus the top byte. CopyImage packs these pairs into an int, and FreeQueue
 * writes them into its scratch buffer. JoinToolbox reads a source surface with the same two-byte
 * layout.
 */
using System;
namespace MivaFen.Render.Uwp
#pragma warning restore IDE0130 // Namespace does not match folder structure
{
    using MivaFen.Rendering.RenderingSurfaces;

    internal class RegistrySettings : TextFileToken
    {
        private PdfByteRenderingSurface activeCategory;

        /// <summary>
        /// Scratch for FreeQueue. Its 32768 bytes hold 16384 pixels at two bytes each, so a
        /// FreeQueue count above 16384 indexes past its end.
        /// </summary>
        private byte[] nextLine;

        private const int manager = 256 * 64;

        internal RegistrySettings(PdfByteRenderingSurface activeCategory)
        {
            this.activeCategory = activeCategory;
            this.nextLine = new Byte[manager * 2];
        }

        /// <summary>
        /// Example: 0x40000000 gives top byte 0x40 and (0 + 0 + 0) / 3 = 0, so the result is
        /// 0x4000. With 0x00FFFFFF, (255 × 3) / 3 = 255 gives 0x00FF.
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
            // The parameter hides the surface field, so the surface is this.activeCategory. Spans
            // lockToken[1] through lockToken[SearchPlugin()] each supply a start column, a length
            // and an offset into generatorHeader.
            var idToken = activeCategory.OrderPage;
            var nextLine = activeCategory.SearchPlugin();
            for (int i = 1; i <= nextLine; i++)
            {
                var info = activeCategory.lockToken[i];

                // Example: row 3 past Bounds.Y1, column 6 past Bounds.X1 and Width 80 give (3 × 80
                // + 6) × 2 = 492.
                lastReason.IncreaseFunction(this.activeCategory.Bitmap, ((idToken - this.activeCategory.Bounds.Y1) * this.activeCategory.Width + (info.activeCategory - this.activeCategory.Bounds.X1)) * 2, info.nextLine, activeCategory.userDataLength, activeCategory.generatorHeader, info.manager);
            }
        }

        /// <summary>
        /// The byte[] lastReason parameter hides the inherited field, so the call below is made on
        /// this.lastReason.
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
                // gray when read low byte first.
                this.nextLine[2 * i + 0] = (byte)((g + b + a) / 3);
                this.nextLine[2 * i + 1] = r;
            }

            // The scratch buffer is read from index 0, where it was written.
            this.lastReason.IncreaseFunction(this.activeCategory.Bitmap, ((nextLine - this.activeCategory.Bounds.Y1) * this.activeCategory.Width + (activeCategory - this.activeCategory.Bounds.X1)) * 2, manager, this.nextLine, 0, lastReason, captionMap);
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
                // Source and destination offsets both scale the pixel index by two, because the
                // two flat arrays share the two-byte layout.
                this.lastReason.IncreaseFunction(this.activeCategory.Bitmap, ((i + captionMap - this.activeCategory.Bounds.Y1) * this.activeCategory.Width + (lastReason - this.activeCategory.Bounds.X1)) * 2, idToken, source, ((i + manager - activeCategory.Bounds.Y1) * activeCategory.Width + (nextLine - activeCategory.Bounds.X1)) * 2, mask, i * maskInc + stripMaskIndex);
            }
        }
    }
}
