/*
 * Writes scanline spans, ARGB pixel runs and rectangles from other surfaces into a byte surface
 * with three bytes per pixel, handing each row to the inherited uriList blender.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal class MenuItemHelper : 
        AssemblySerializer
    {
        private PdfByteRenderingSurface surface;

        private byte[] lineBuffer;

        private const int BufferPixelCount = 32*1024/2;

        internal MenuItemHelper(PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            this.lineBuffer = new byte[32*1024 * 2];
        }

        internal override void DeployIcon(OutlineFactory scanline)
        {
            int y = scanline.ExitBookmark;
            int count = scanline.CleanPartition();
            for (int i = 1; i <= count; i++)
            {
                DialogDesigner span = scanline.lineCount[i];
                // For Bounds (10, 20), a row length of 100 and pixel (15, 22), the offset is ((22
                // - 20) * 100 + 5) * 3 = 615; sessionToken is the span's index into the coverage
                // buffer.
                this.uriList.SelectEmulator(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.dataLength + (span.fontMap - this.surface.Bounds.X1)) * 3, span.logToken, scanline.valuesInstance, scanline.currentContainer, span.sessionToken);
            }
        }

        internal override void InsertStore(int x, int y, int count, int[] pixels, int pixelOffset, byte[] coverage, int coverageOffset)
        {
            // Repacks each ARGB int as red, green, blue, alpha bytes; count may be at most 16384
            // pixels, the buffer size at four bytes each.
            for (int i = 0; i < count; i++)
            {
                this.lineBuffer[4 * i + 3] = (byte)((pixels[pixelOffset + i] >> 24) & 255);
                this.lineBuffer[4 * i] = (byte)((pixels[pixelOffset + i] >> 16) & 255);
                this.lineBuffer[4 * i + 1] = (byte)((pixels[pixelOffset + i] >> 8) & 255);
                this.lineBuffer[4 * i + 2] = (byte)(pixels[pixelOffset + i] & 255);
            }
            this.uriList.SelectEmulator(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.dataLength + (x - this.surface.Bounds.X1)) * 3, count, this.lineBuffer, 0, coverage, coverageOffset);
        }

        internal override void ResolveAddin(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskOffset)
        {
            // The source must be a PdfByteRenderingSurface, and a non-null mask a
            // PdfGray8RenderingSurface, or the cast yields null and reading Bitmap throws.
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

            // Source pixels are four bytes each; the mask index for row i is i times the source
            // row length plus sourceX.
            for (int i = 0; i < height; i++)
                this.uriList.SelectEmulator(this.surface.Bitmap, ((i + destY - this.surface.Bounds.Y1) * this.surface.dataLength + (destX - this.surface.Bounds.X1)) * 3, width, sourceBitmap, ((i + sourceY - source.Bounds.Y1) * source.dataLength + sourceX) * 4, messageBitmap, i * maskStride + maskStart);
        }
    }
}
