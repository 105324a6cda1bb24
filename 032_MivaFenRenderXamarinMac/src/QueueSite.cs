/*
 * Blends pixels into a byte strip surface, one byte[] per row at 4 bytes per pixel, through the
 * inherited variableDisposed.FormatTemplate. ToggleBuilder passes scanline spans, InsertNetwork
 * first repacks int colors into a reusable byte buffer, and SearchDeployment copies rows from
 * another byte strip surface under an optional mask. Columns become byte indices by subtracting
 * Bounds.X1 where needed and multiplying by 4, so pixel 25 with Bounds.X1 = 5 starts at byte 80.
 */
using MivaFen.Color;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class QueueSite : StreamScope
    {
        private MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface;
        private byte[] rowBuffer;
        private const int MaxRowPixels = 65536;
        internal QueueSite(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface)
        {
            this.surface = surface;
            // Holds 65536 pixels at 4 bytes each; InsertNetwork's length must not exceed
            // MaxRowPixels, and each call overwrites the previous contents.
            this.rowBuffer = new byte[MaxRowPixels * 4];
        }
        internal override void ToggleBuilder(BookmarkToken scanline)
        {
            int y = scanline.OrderServer;
            int spanCount = scanline.ResolveConnection();
            for (int i = 1; i <= spanCount; i++)
            {
                MenuEditor span = scanline.syncObjectPosition[i];
                variableDisposed.FormatTemplate(this.surface.Bitmap[y - this.surface.Bounds.Y1],
                                        (span.previousFilter - this.surface.Bounds.X1) * 4,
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
                // Bytes are stored as red, green, blue, alpha, so 0x80FF4020 becomes FF 40 20 80.
                // The 0xff masks strip the sign bits that the arithmetic shift brings in when
                // alpha is 128 or more.
                this.rowBuffer[4 * i + 3] = (byte)((colors[colorsOffset + i] >> 24) & 0xff);
                this.rowBuffer[4 * i + 0] = (byte)((colors[colorsOffset + i] >> 16) & 0xff);
                this.rowBuffer[4 * i + 1] = (byte)((colors[colorsOffset + i] >> 8) & 0xff);
                this.rowBuffer[4 * i + 2] = (byte)((colors[colorsOffset + i]) & 0xff);
            }
            this.variableDisposed.FormatTemplate(this.surface.Bitmap[y - this.surface.Bounds.Y1],
                (x - this.surface.Bounds.X1) * 4,
                length,
                this.rowBuffer,
                0,
                coverage,
                coverageOffset);
        }
        internal override void SearchDeployment(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskStart)
        {
            // source must be a PdfStripRenderingSurface<byte>, since the as-cast gives null for
            // any other type.
            byte[][] bitmap = (source as MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte>).Bitmap;
            int maskX = sourceX;
            int maskStep = 0;
            byte[][] maskBitmap;
            // With no mask, one 255-filled row is shared by all rows through maskStep 0 and read
            // from index 0. Otherwise maskStep 1 selects mask row i, which is read from sourceX.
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
                this.variableDisposed.FormatTemplate(this.surface.Bitmap[i + destY - this.surface.Bounds.Y1],
                                                    (destX - this.surface.Bounds.X1) * 4,
                                                    width,
                                                    bitmap[i + sourceY - source.Bounds.Y1],
                                                    sourceX * 4,
                                                    maskBitmap[i * maskStep],
                                                    maskX);
            }
        }
    }
}
