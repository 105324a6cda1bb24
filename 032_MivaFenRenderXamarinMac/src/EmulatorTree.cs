/*
 * Blends pixels into a flat byte surface through the inherited variableDisposed.AttachToolbar,
 * taking scanline spans, a run of packed colors with coverage, or a masked copy from another flat
 * byte surface. Destination offsets are (y - Bounds.Y1) * Width + x - Bounds.X1, a pixel count
 * with no per-pixel byte factor, while the source offset in SearchDeployment is multiplied by 2.
 * With Width 100, Bounds at (10, 20) and pixel (15, 22), the destination offset is 205.
 */
using MivaFen.Color;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class EmulatorTree : StreamScope
    {
        private MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface surface;
        private byte[] rowBuffer;
        private const int MaxRowPixels = 16384;
        internal EmulatorTree(MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            // Two bytes per pixel for up to 16384 pixels; InsertNetwork's length must not exceed
            // MaxRowPixels, and each call overwrites the buffer.
            this.rowBuffer = new byte[MaxRowPixels * 2];
        }
        /// <summary>
        /// Returns alpha shifted into bits 8 to 15 over a gray byte, which is the truncated mean of
        /// red, green and blue. For example, 0xFF102030 gives gray (16 + 32 + 48) / 3 = 32 and a
        /// result of 0xFF20.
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
            for (int i = 1; i <= spanCount; i++)
            {
                MenuEditor span = scanline.syncObjectPosition[i];
                variableDisposed.AttachToolbar(this.surface.Bitmap,
                                        (y - this.surface.Bounds.Y1) * this.surface.Width + span.previousFilter - this.surface.Bounds.X1,
                                        span.firstValues,
                                        scanline.lockInitialized,
                                        scanline.lineCache,
                                        span.lockHandle);
            }

        }
        internal override void InsertNetwork(int x, int y, int length, int[] colors, int colorsOffset, byte[] coverage, int coverageOffset)
        {
            // Each color is split from its ARGB bytes into a gray byte followed by an alpha byte,
            // starting at rowBuffer[2 * i].
            for (int i = 0; i < length; i++)
            {
                byte alpha = (byte)((colors[colorsOffset + i] >> 24) & 0xff);
                byte red = (byte)((colors[colorsOffset + i] >> 16) & 0xff);
                byte green = (byte)((colors[colorsOffset + i] >> 8) & 0xff);
                byte blue = (byte)((colors[colorsOffset + i]) & 0xff);

                this.rowBuffer[2 * i + 0] = (byte)((red + green + blue) / 3);   //Gray8
                this.rowBuffer[2 * i + 1] = alpha; //Alpha

            }
            this.variableDisposed.AttachToolbar(this.surface.Bitmap,
                (y - this.surface.Bounds.Y1) * this.surface.Width + x - this.surface.Bounds.X1,
                length,
                this.rowBuffer,
                0,
                coverage,
                coverageOffset);
        }
        internal override void SearchDeployment(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskStart)
        {
            // source must be a PdfByteRenderingSurface and a non-null mask must be a
            // PdfGray8RenderingSurface; an as-cast to any other type yields null.
            byte[] bitmap = (source as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface).Bitmap;
            int maskX = sourceX;
            int maskStep = source.Width;
            byte[] maskBitmap;
            // A null mask is replaced by one row of source.Width bytes set to 255, with maskStep
            // and maskX at 0, so every row reads it from index 0. A real mask is read at i *
            // source.Width + sourceX.
            if (mask == null)
            {
                maskStart = 0;
                maskX = 0;
                maskStep = 0;
                maskBitmap = new byte[source.Width];
                for (int i = 0; i < source.Width; i++)
                {
                    maskBitmap[i] = byte.MaxValue;
                }
            }
            else
            {
                maskBitmap = (mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface).Bitmap;
            }
            for (int i = 0; i < height; i++)
            {
                this.variableDisposed.AttachToolbar(this.surface.Bitmap,
                                                    (i + destY - this.surface.Bounds.Y1) * this.surface.Width + destX - this.surface.Bounds.X1,
                                                    width,
                                                    bitmap,
                                                    ((i + sourceY - source.Bounds.Y1) * source.Width + sourceX) * 2,
                                                    maskBitmap,
                                                    i * maskStep + maskX);
            }
        }
    }
}
