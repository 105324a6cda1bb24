/*
 * Blends pixels into a byte strip surface, one byte[] per row, through the inherited
 * variableDisposed.UnregisterConfig. ToggleBuilder sends each scanline span, InsertNetwork first
 * unpacks packed int colors into a reusable byte buffer, and SearchDeployment copies rows from
 * another byte strip surface under an optional mask. Destination columns are rebased on Bounds.X1
 * and multiplied by 3 to give a byte index, so x = Bounds.X1 + 10 lands at byte 30 of its row.
 */
using MivaFen.Color;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class ControlEventArgs : StreamScope
    {
        private MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface;
        private byte[] rowBuffer;
        private const int MaxRowPixels = 65536;
        internal ControlEventArgs(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface)
        {
            this.surface = surface;
            // Holds MaxRowPixels pixels at 4 bytes each, so InsertNetwork's length must not exceed
            // 65536; the buffer is overwritten on every call.
            this.rowBuffer = new byte[MaxRowPixels * 4];
        }
        internal override void ToggleBuilder(BookmarkToken scanline)
        {
            int y = scanline.OrderServer;
            int spanCount = scanline.ResolveConnection();
            for (int i = 1; i <= spanCount; i++)
            {
                MenuEditor span = scanline.syncObjectPosition[i];
                variableDisposed.UnregisterConfig(this.surface.Bitmap[y - this.surface.Bounds.Y1],
                                        (span.previousFilter - this.surface.Bounds.X1) * 3,
                                        span.firstValues,
                                        scanline.lockInitialized,
                                        scanline.lineCache,
                                        span.lockHandle);
            }
        }
        internal override void InsertNetwork(int x, int y, int length, int[] colors, int colorsOffset, byte[] coverage, int coverageOffset)
        {
            for (int i = 0; i < length; i++)
            {
                // The 0xff masks drop the sign bits that an arithmetic shift copies in when alpha
                // is 128 or more. Bytes are stored as red, green, blue, alpha, so 0x80FF4020
                // becomes FF 40 20 80.
                this.rowBuffer[4 * i + 3] = (byte)((colors[colorsOffset + i] >> 24) & 0xff);
                this.rowBuffer[4 * i + 0] = (byte)((colors[colorsOffset + i] >> 16) & 0xff);
                this.rowBuffer[4 * i + 1] = (byte)((colors[colorsOffset + i] >> 8) & 0xff);
                this.rowBuffer[4 * i + 2] = (byte)((colors[colorsOffset + i]) & 0xff);
            }
            this.variableDisposed.UnregisterConfig(this.surface.Bitmap[y - this.surface.Bounds.Y1],
                (x - this.surface.Bounds.X1) * 3,
                length,
                this.rowBuffer,
                0,
                coverage,
                coverageOffset);
        }
        internal override void SearchDeployment(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskStart)
        {
            // source must be a PdfStripRenderingSurface<byte>, since the as-cast yields null for
            // any other type.
            byte[][] bitmap = (source as MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte>).Bitmap;
            int maskX = sourceX;
            int maskStep = 0;
            byte[][] maskBitmap;
            // Without a mask, a single row of 255 bytes stands in: maskStep 0 reuses it for every
            // row and it is read from index 0. With a mask, maskStep 1 picks mask row i and
            // reading starts at sourceX.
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
            for (int i = 0; i < height; i++)
            {
                // The source offset is sourceX * 4, a byte index into a row with 4 bytes per
                // pixel.
                this.variableDisposed.UnregisterConfig(this.surface.Bitmap[i + destY - this.surface.Bounds.Y1],
                                                    (destX - this.surface.Bounds.X1) * 3,
                                                    width,
                                                    bitmap[i + sourceY - source.Bounds.Y1],
                                                    sourceX * 4,
                                                    maskBitmap[i * maskStep],
                                                    maskX);
            }
        }
    }
}
