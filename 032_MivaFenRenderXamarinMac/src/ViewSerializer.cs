/*
 * Blends pixels into a Gray8 strip surface, one byte[] per row, through the inherited
 * variableDisposed.AttachToolbar. ToggleBuilder passes scanline spans, InsertNetwork converts
 * packed int colors into gray-alpha byte pairs in a reusable buffer, and SearchDeployment copies
 * rows from a ToolboxStack source under an optional mask. Destination columns are passed as pixel
 * indices, x - Bounds.X1. The buffer and the copied source rows hold 2 bytes per pixel, and the
 * source offset is sourceX * 2.
 */
using MivaFen.Color;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class ViewSerializer : StreamScope
    {
        private MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface surface;
        private byte[] rowBuffer;
        private const int MaxRowPixels = 65536;
        internal ViewSerializer(MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface surface)
        {
            this.surface = surface;
            // Two bytes, gray and alpha, for each of up to 65536 pixels; InsertNetwork's length
            // must not exceed MaxRowPixels, and each call overwrites the buffer.
            this.rowBuffer = new byte[2 * MaxRowPixels];
        }
        /// <summary>
        /// Packs alpha into the high byte over the truncated mean of red, green and blue. For
        /// example, 0x40646464 gives gray 100 and a result of 0x4064.
        /// </summary>
        internal override int ClonePackage(int color)
        {
            byte alpha = (byte)((color >> 24) & 0xff);
            byte red = (byte)((color >> 16) & 0xff);
            byte green = (byte)((color >> 8) & 0xff);
            byte blue = (byte)((color) & 0xff);
            byte gray = (byte)((red + green + blue) / 3);
            return alpha << 8 | gray;
        }
        internal override void ToggleBuilder(BookmarkToken scanline)
        {
            int y = scanline.OrderServer;
            int spanCount = scanline.ResolveConnection();
            // Bitmap is read once into a local before the loop, and each span picks row y -
            // Bounds.Y1.
            byte[][] bitmap = this.surface.Bitmap;
            for (int i = 1; i <= spanCount; i++)
            {
                MenuEditor span = scanline.syncObjectPosition[i];
                variableDisposed.AttachToolbar(bitmap[y - this.surface.Bounds.Y1],
                                        span.previousFilter - this.surface.Bounds.X1,
                                        span.firstValues,
                                        scanline.lockInitialized,
                                        scanline.lineCache,
                                        span.lockHandle);
            }

        }
        internal override void InsertNetwork(int x, int y, int length, int[] colors, int colorsOffset, byte[] coverage, int coverageOffset)
        {
            // Masking each shifted value with 0xff keeps only its own byte, dropping the sign bits
            // copied in when alpha is 128 or more.
            for (int i = 0; i < length; i++)
            {
                byte alpha = (byte)((colors[colorsOffset + i] >> 24) & 0xff);
                byte red = (byte)((colors[colorsOffset + i] >> 16) & 0xff);
                byte green = (byte)((colors[colorsOffset + i] >> 8) & 0xff);
                byte blue = (byte)((colors[colorsOffset + i]) & 0xff);

                this.rowBuffer[2 * i + 0] = (byte)((red + green + blue) / 3);   //Gray8
                this.rowBuffer[2 * i + 1] = alpha; //Alpha

            }
            byte[][] bitmap = this.surface.Bitmap;
            this.variableDisposed.AttachToolbar(bitmap[y - this.surface.Bounds.Y1],
                x - this.surface.Bounds.X1,
                length,
                this.rowBuffer,
                0,
                coverage,
                coverageOffset);
        }
        internal override void SearchDeployment(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskStart)
        {
            // source must be a ToolboxStack, as the as-cast yields null for any other type.
            byte[][] bitmap = (source as ToolboxStack).Bitmap;
            int maskX = sourceX;
            int maskStep = 0;
            byte[][] maskBitmap;
            byte[][] localBitmap;
            // A null mask becomes one row of source.Width bytes set to 255, shared by every row
            // through maskStep 0 and read from index 0. A given mask is read at row i, starting
            // from sourceX.
            if (mask == null)
            {
                maskStart = 0;
                maskX = 0;
                maskBitmap = new byte[1][];
                maskBitmap[0] = new byte[source.Width];
                for (int i = 0; i < maskBitmap[0].Length; i++)
                {
                    maskBitmap[0][i] = byte.MaxValue;
                }
            }
            else
            {
                maskStep = 1;
                maskBitmap = (mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface).Bitmap;
            }
            localBitmap = this.surface.Bitmap;
            for (int i = 0; i < height; i++)
            {
                this.variableDisposed.AttachToolbar(localBitmap[i + destY - this.surface.Bounds.Y1],
                                                    destX - this.surface.Bounds.X1,
                                                    width,
                                                    bitmap[i + sourceY - source.Bounds.Y1],
                                                    sourceX * 2,
                                                    maskBitmap[i * maskStep],
                                                    maskX);
            }
        }
    }
}
