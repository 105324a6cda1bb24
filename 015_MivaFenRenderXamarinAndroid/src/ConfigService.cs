/*
 * Writes colour data into a PdfByteRenderingSurface whose bitmap takes 3 bytes per pixel, passing
 * each run of pixels to the inherited nodeAvailable.RebuildConfig along with a byte offset.
 * DisableBitmap sends it the spans of one scanline. AllocateTemplate first unpacks a row of packed
 * ints into rowBuffer. RemoveAssistant copies rows from a 4-byte-per-pixel source surface, with an
 * optional gray mask. Every destination offset subtracts the surface's Bounds origin from the x
 * and y coordinates, so Bounds.X1 and Bounds.Y1 map to offset 0.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class ConfigService : AddinToken
    {
        private PdfByteRenderingSurface surface;

        /// <summary>
        /// Scratch row holding 4 bytes per pixel; its 65536 bytes fit 16384 pixels, so a length
        /// passed to AllocateTemplate must not exceed that.
        /// </summary>
        private byte[] rowBuffer;

        private const int MaxRowPixels = 16384;

        internal ConfigService(PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            rowBuffer = new byte[65536];
        }

        internal override void DisableBitmap(TreeNodeManager scanline)
        {
            int row = scanline.EnableBuilder;
            // Spans are read from index 1 up to and including the count returned by QuoteMemory.
            // Example offset: Bounds (10, 20), Width 100, row 22, span x 15 gives ((22 - 20) * 100
            // + 5) * 3 = 615.
            for (int spanCount = scanline.QuoteMemory(), index = 1; index <= spanCount; index++)
            {
                TreeNodeAttribute span = scanline.managerID[index];
                nodeAvailable.RebuildConfig(this.surface.Bitmap, ((row - this.surface.Bounds.Y1) * this.surface.Width + (span.keywordsInstance - this.surface.Bounds.X1)) * 3, span.valuesID, scanline.keywordsList, scanline.variableInitialized, span.userDataHandle);
            }
        }

        internal override void AllocateTemplate(int x, int y, int length, int[] colors, int colorsOffset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < length; i++)
            {
                // The ARGB int is stored in R, G, B, A byte order; 0x80FF0000 becomes 255, 0, 0,
                // 128.
                this.rowBuffer[4 * i + 3] = (byte)(colors[colorsOffset + i] >> 24 & 255);
                this.rowBuffer[4 * i] = (byte)(colors[colorsOffset + i] >> 16 & 255);
                this.rowBuffer[4 * i + 1] = (byte)(colors[colorsOffset + i] >> 8 & 255);
                this.rowBuffer[4 * i + 2] = (byte)(colors[colorsOffset + i] & 255);
            }
            this.nodeAvailable.RebuildConfig(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1)) * 3, length, this.rowBuffer, 0, mask, maskOffset);
        }

        internal override void RemoveAssistant(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, int y, IMaskRenderingSurface mask, int maskOffset)
        {
            byte[] sourceBitmap = (source as PdfByteRenderingSurface).Bitmap;
            int maskX = sourceX;
            int maskStride = source.Width;
            byte[] maskBitmap;
            // Without a mask, one row of 255 bytes is shared by every row: maskStride 0 and maskX
            // 0 make the mask offset 0 for each j.
            if (mask == null)
            {
                maskX = 0;
                maskStride = 0;
                maskBitmap = new byte[source.Width];
                int i = 0;
                while (i < source.Width)
                {
                    maskBitmap[i] = 255;
                    i++;
                }
            }
            else
            {
                maskBitmap = (mask as PdfGray8RenderingSurface).Bitmap;
            }
            for (int j = 0; j < height; j++)
            {
                // Source rows are 4 bytes per pixel, so the source offset is scaled by 4 while the
                // destination offset is scaled by 3.
                this.nodeAvailable.RebuildConfig(this.surface.Bitmap, ((j + y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1)) * 3, width, sourceBitmap, ((j + sourceY - source.Bounds.Y1) * source.Width + (sourceX - source.Bounds.X1)) * 4, maskBitmap, j * maskStride + maskX);
            }
        }
    }
}
