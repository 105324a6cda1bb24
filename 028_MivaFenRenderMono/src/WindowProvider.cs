/*
 * Writes scanline spans, ARGB pixel runs and rectangles from other surfaces into a byte surface
 * holding gray and alpha for each pixel, handing each row to the inherited uriList blender. Gray
 * is the truncated mean of red, green and blue.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal class WindowProvider : 
        AssemblySerializer
    {
        private PdfByteRenderingSurface surface;

        private byte[] lineBuffer;

        private const int BufferPixelCount = 32*1024/2;

        internal WindowProvider(PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            this.lineBuffer = new byte[32*1024];
        }

        /// <summary>
        /// 0x80FF0000 gives alpha 128 and gray 255 / 3 = 85, so the result is 128 * 256 + 85 =
        /// 32853.
        /// </summary>
        internal override int PublishMenuItem(int argb)
        {
            byte alpha = (byte)((argb >> 24) & 255);
            byte red = (byte)((argb >> 16) & 255);
            byte green = (byte)((argb >> 8) & 255);
            byte blue = (byte)(argb & 255);
            byte gray = (byte)((red + green + blue) / 3);
            return (alpha << 8) | gray;
        }

        internal override void DeployIcon(OutlineFactory scanline)
        {
            int y = scanline.ExitBookmark;
            int count = scanline.CleanPartition();
            for (int i = 1; i <= count; i++)
            {
                DialogDesigner span = scanline.lineCount[i];
                // The destination offset is not scaled by bytes per pixel: for Bounds (10, 20), a
                // row length of 100 and pixel (15, 22) it is 2 * 100 + 5 = 205.
                this.uriList.DisposeToolbox(this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.dataLength + (span.fontMap - this.surface.Bounds.X1), span.logToken, scanline.valuesInstance, scanline.currentContainer, span.sessionToken);
            }
        }

        internal override void InsertStore(int x, int y, int count, int[] pixels, int pixelOffset, byte[] coverage, int coverageOffset)
        {
            // Fills gray then alpha per pixel; count may be at most 16384, the buffer's 32768
            // bytes at two per pixel.
            for (int iSrc = 0; iSrc < count; iSrc++)
            {
                byte alpha = (byte)((pixels[pixelOffset + iSrc] >> 24) & 255);
                byte red = (byte)((pixels[pixelOffset + iSrc] >> 16) & 255);
                byte green = (byte)((pixels[pixelOffset + iSrc] >> 8) & 255);
                byte blue = (byte)(pixels[pixelOffset + iSrc] & 255);
                this.lineBuffer[2 * iSrc] = (byte)((red + green + blue) / 3);
                this.lineBuffer[2 * iSrc + 1] = alpha;
            }
            this.uriList.DisposeToolbox(this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.dataLength + (x - this.surface.Bounds.X1), count, this.lineBuffer, 0, coverage, coverageOffset);
        }

        internal override void ResolveAddin(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskOffset)
        {
            // A source that is not a PdfByteRenderingSurface, or a mask that is not a
            // PdfGray8RenderingSurface, makes the cast yield null and reading Bitmap throw.
            byte[] sourceBitmap = (source as PdfByteRenderingSurface).Bitmap; 
            int maskStart = sourceX;
            int maskStride = source.dataLength;

            byte[] messageBitmap;

            if (mask == null)
            {
                // With no mask, one all-255 row with stride 0 serves every row.
                maskOffset = 0;
                maskStart = 0;
                maskStride = 0;
                messageBitmap = new byte[source.dataLength];
                for (int i = 0; i < source.dataLength; i++)
                    messageBitmap[i] = 0xFF;
            }
            else
            {
                messageBitmap = (mask as PdfGray8RenderingSurface).Bitmap;
            }

            // Source pixels are two bytes each, hence the factor 2 on the source offset; the mask
            // index for row i is i times the source row length plus sourceX.
            for (int i = 0; i < height; i++)
                this.uriList.DisposeToolbox(this.surface.Bitmap, (i + destY - this.surface.Bounds.Y1) * this.surface.dataLength + (destX - this.surface.Bounds.X1), width, sourceBitmap, ((i + sourceY - source.Bounds.Y1) * source.dataLength + sourceX) * 2, messageBitmap, i * maskStride + maskStart);
        }
    }
}
