/*
 * Writes into a PdfByteRenderingSurface at two bytes per pixel; the pairs this class builds hold
 * gray first and then alpha. Colors are reduced to gray by averaging red, green and blue. The byte
 * moves themselves go through the inherited propStoreInstance.SaveClient, which receives the
 * destination bitmap, a byte offset and the source and mask arguments.
 */
namespace SeldaZo
{
    using System.Windows;
    using MivaFen.Content;
    using MivaFen.Rendering.RenderingSurfaces;

    internal class ToolboxManager : PackageProvider
    {
        private PdfByteRenderingSurface surface;
        private byte[] grayBuffer;
        private const int grayBufferLength = 16384;

        internal ToolboxManager(PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            // Room for 16384 pixels at two bytes each, so ShowAspect accepts at most 16384 colors
            // per call.
            this.grayBuffer = new byte[16384 << 1];
        }

        /// <summary>
        /// Packs alpha into bits 8 to 15 and the gray average into bits 0 to 7. For example,
        /// 0x80FF0000 gives alpha 0x80 and gray 255 / 3 = 85, so the result is 0x8055.
        /// </summary>
        internal override int ChangeWindow(int color)
        {
            // Masking with 0xFF after the arithmetic shift keeps alpha positive even when the top
            // bit of color is set.
            byte a = (byte)((color >> 24) & 0xFF);

            //
            // convert to gray 
            //
            byte r = (byte)((color >> 16) & 0xFF);
            byte g = (byte)((color >> 8) & 0xFF);
            byte b = (byte)(color & 0xFF);
            byte c = (byte)((r + g + b) / 3);
            return (a << 8) | c;
        }

        internal override void ConnectNode(StreamInfo scanlineInfo)
        {
            int scanline = scanlineInfo.HideDeployment;
            int intervalCount = scanlineInfo.QuoteOutline();

            for (int i = 1; i <= intervalCount; i++)
            {
                IconSettings span = scanlineInfo.urlPosition[i];
                // The destination offset is the pixel index, found as the row relative to
                // Bounds.Y1 times categoryHeader plus the column relative to Bounds.X1. It is
                // doubled because each pixel takes two bytes.
                this.propStoreInstance.SaveClient(this.surface.Bitmap, ((scanline - this.surface.Bounds.Y1) * this.surface.categoryHeader + (span.fontToken - this.surface.Bounds.X1)) * 2, span.nextNode, scanlineInfo.nameHandle, scanlineInfo.filterEnabled, span.currentData);
            }
        }

        internal override void ShowAspect(int x, int y, int count, int[] colors, int offset, byte[] mask, int maskOffset)
        {
            byte a, b, c, d;

            // convert color buffer to gray buffer
            for (int i = 0; i < count; i++)
            {
                d = (byte)((colors[offset + i] >> 24) & 0xFF);

                //
                // convert to gray 
                //
                a = (byte)((colors[offset + i] >> 16) & 0xFF);
                b = (byte)((colors[offset + i] >> 8) & 0xFF);
                c = (byte)(colors[offset + i] & 0xFF);
                // Integer average of the three channels, with alpha stored in the following byte.
                this.grayBuffer[2 * i] = (byte)((a + b + c) / 3);
                this.grayBuffer[2 * i + 1] = d;
            }

            this.propStoreInstance.SaveClient(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.categoryHeader + (x - this.surface.Bounds.X1)) * 2, count, this.grayBuffer, 0, mask, maskOffset);
        }

        internal override void DetachAssembly(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, IMaskRenderingSurface mask, int maskOffset)
        {
            // source must be a PdfByteRenderingSurface, and a non-null mask must be a
            // PdfGray8RenderingSurface, or the casts throw InvalidCastException.
            byte[] sourceBits = ((PdfByteRenderingSurface)source).Bitmap;
            int sourceBitmapBufferOffset, rowBufferSize;

            byte[] maskBits;

            // Without a mask, a single row of 0xFF as long as a source row is built. With
            // rowBufferSize 0, that row is passed at offset 0 for every row.
            if (mask == null)
            {
                maskOffset = 0;
                sourceBitmapBufferOffset = 0;
                rowBufferSize = 0;
                maskBits = new byte[source.categoryHeader];

                for (int i = 0; i < source.categoryHeader; i++)
                {
                    maskBits[i] = 0xFF;
                }
            }
            else
            {
                // With a mask, row i of the copy reads mask bytes starting at i *
                // source.categoryHeader + sourceX.
                maskBits = ((PdfGray8RenderingSurface)mask).Bitmap;
                sourceBitmapBufferOffset = sourceX;
                rowBufferSize = source.categoryHeader;
            }

            for (int i = 0; i < height; i++)
            {
                // Both offsets are doubled for two bytes per pixel. The destination column is
                // taken relative to Bounds.X1, while the source column is sourceX as given.
                this.propStoreInstance.SaveClient(this.surface.Bitmap, ((i + destinationY - this.surface.Bounds.Y1) * this.surface.categoryHeader + (destinationX - this.surface.Bounds.X1)) * 2, width, sourceBits, ((i + sourceY - source.Bounds.Y1) * source.categoryHeader + sourceX) << 1, maskBits, i * rowBufferSize + sourceBitmapBufferOffset);
            }
        }
    }
}
