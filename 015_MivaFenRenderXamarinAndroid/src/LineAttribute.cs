/*
 * Writes colour data into a PdfByteRenderingSurface as gray plus alpha. Each colour is handed over
 * as two bytes, gray first and alpha second, where gray is the truncated mean of red, green and
 * blue. Spans from DisableBitmap, packed-int rows from AllocateTemplate and surface copies from
 * RemoveAssistant all go to the inherited nodeAvailable.ListDevice. The destination offset is
 * counted in pixels: (y - Bounds.Y1) * Width + (x - Bounds.X1).
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class LineAttribute : AddinToken
    {
        private PdfByteRenderingSurface surface;

        /// <summary>
        /// Scratch row of 2 bytes per pixel; its 32768 bytes fit 16384 pixels, so a length passed
        /// to AllocateTemplate must stay at or below that.
        /// </summary>
        private byte[] rowBuffer;

        private const int MaxRowPixels = 16384;

        internal LineAttribute(PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            rowBuffer = new byte[32768];
        }

        /// <summary>
        /// Packs alpha into the high byte and gray into the low byte. Example: 0x80FF0000 has alpha
        /// 128 and gray (255 + 0 + 0) / 3 = 85, which gives 0x8055 = 32853.
        /// </summary>
        internal override int UpdateMethod(int color)
        {
            byte alpha = (byte)(color >> 24 & 255);
            byte red = (byte)(color >> 16 & 255);
            byte green = (byte)(color >> 8 & 255);
            byte blue = (byte)(color & 255);
            byte gray = (byte)((red + green + blue) / 3);
            return alpha << 8 | gray;
        }

        internal override void DisableBitmap(TreeNodeManager scanline)
        {
            int row = scanline.EnableBuilder;
            for (int spanCount = scanline.QuoteMemory(), index = 1; index <= spanCount; index++)
            {
                TreeNodeAttribute span = scanline.managerID[index];
                // Spans are taken from index 1 through the count returned by QuoteMemory. Here the
                // offset is not multiplied by a byte size, unlike the 3-byte destination offsets
                // elsewhere.
                nodeAvailable.ListDevice(this.surface.Bitmap, (row - this.surface.Bounds.Y1) * this.surface.Width + (span.keywordsInstance - this.surface.Bounds.X1), span.valuesID, scanline.keywordsList, scanline.variableInitialized, span.userDataHandle);
            }
        }

        internal override void AllocateTemplate(int x, int y, int length, int[] colors, int colorsOffset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < length; i++)
            {
                byte alpha = (byte)(colors[colorsOffset + i] >> 24 & 255);
                byte red = (byte)(colors[colorsOffset + i] >> 16 & 255);
                byte green = (byte)(colors[colorsOffset + i] >> 8 & 255);
                byte blue = (byte)(colors[colorsOffset + i] & 255);
                // The even byte holds gray and the odd byte holds alpha, so pixel i takes bytes 2i
                // and 2i + 1.
                this.rowBuffer[2 * i] = (byte)((red + green + blue) / 3);
                this.rowBuffer[2 * i + 1] = alpha;
            }
            this.nodeAvailable.ListDevice(this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1), length, this.rowBuffer, 0, mask, maskOffset);
        }

        internal override void RemoveAssistant(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, int y, IMaskRenderingSurface mask, int maskOffset)
        {
            byte[] sourceBitmap = (source as PdfByteRenderingSurface).Bitmap;
            int maskX = sourceX;
            int maskStride = source.Width;
            byte[] maskBitmap;
            if (mask == null)
            {
                // Without a mask, a single row of 255 bytes is reused for every row, because
                // stride 0 keeps the offset at 0.
                maskX = 0;
                maskStride = 0;
                maskBitmap = new byte[source.Width];
                for (int i = 0; i < source.Width; i++)
                {
                    maskBitmap[i] = 255;
                }
            }
            else
            {
                maskBitmap = (mask as PdfGray8RenderingSurface).Bitmap;
            }
            for (int j = 0; j < height; j++)
            {
                // The source offset is in bytes at 2 per pixel, while the destination offset is in
                // pixels.
                this.nodeAvailable.ListDevice(this.surface.Bitmap, (j + y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1), width, sourceBitmap, ((j + sourceY - source.Bounds.Y1) * source.Width + (sourceX - source.Bounds.X1)) * 2, maskBitmap, j * maskStride + maskX);
            }
        }
    }
}
