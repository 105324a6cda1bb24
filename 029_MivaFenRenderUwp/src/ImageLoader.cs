/*
 * Draws spans, color runs and surface blocks into a byte surface that has three bytes per
 * destination pixel, passing each row to previousUri.FormatProject. Scanline spans take their
 * coverage from currentWrapper. ClosePage first unpacks packed ARGB ints into a
 * four-byte-per-pixel buffer. CloseServer reads a source with four bytes per pixel, together with
 * an optional gray mask.
 */
namespace MivaFen.Render.Uwp
{
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.RenderingSurfaces;

    internal class ImageLoader : TeltanexConverter
    {
        private PdfStripRenderingSurface<byte> surface;
        private byte[] lineBuffer;
        private const int MaxLinePixels = 65536;

        internal ImageLoader(PdfStripRenderingSurface<byte> surface)
        {
            this.surface = surface;
            // 262144 bytes is four bytes for each of 65536 pixels.
            lineBuffer = new byte[262144];
        }

        internal override void OrderStore(ClientSettings scanline)
        {
            int p = scanline.ChangeTeltanex;
            int count = scanline.OrderDockingPane();
            for (int i = 1; i <= count; i++)
            {
                DialogQueue pt = scanline.childUrl[i];
                previousUri.FormatProject(surface.Bitmap[p - surface.Bounds.Y1], (pt.rootPath - surface.Bounds.X1) * 3, pt.activeTimer, scanline.logList, scanline.currentWrapper, pt.wrapperMap);
            }
        }

        internal override void ClosePage(int x, int y, int count, int[] colors, int colorsOffset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; i++)
            {
                // Each color is stored as red, green, blue and alpha in bytes 0 to 3; alpha comes
                // from the top eight bits.
                lineBuffer[4 * i + 3] = (byte)((colors[colorsOffset + i] >> 24) & 255);
                lineBuffer[4 * i] = (byte)((colors[colorsOffset + i] >> 16) & 255);
                lineBuffer[4 * i + 1] = (byte)((colors[colorsOffset + i] >> 8) & 255);
                lineBuffer[4 * i + 2] = (byte)((colors[colorsOffset + i]) & 255);
            }

            this.previousUri.FormatProject(surface.Bitmap[y - surface.Bounds.Y1], (x - surface.Bounds.X1) * 3, count, lineBuffer, 0, mask, maskOffset);
        }

        internal override void CloseServer(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskY)
        {
            // mask_bm holds the rows of the source surface.
            byte[][] mask_bm = ((source as PdfStripRenderingSurface<byte>).Bitmap);
            // With a mask present, the mask row is read from column sourceX.
            int mask_y = sourceX;
            int data_shift = 0;
            byte[][] data_bm;

            // Without a mask, a single row of 255s as wide as the source is built. data_shift 0
            // then makes every iteration read that one row from column 0.
            if (mask == null)
            {
                maskY = 0;
                mask_y = 0;
                data_bm = new byte[1][];
                data_bm[0] = new byte[source.currentNames];
                for (int i = 0; i < source.currentNames; i++)
                {
                    data_bm[0][i] = 255;
                }
            }
            else
            {
                // With a mask, row i of the mask bitmap serves destination row i.
                data_shift = 1;
                data_bm = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }

            for (int i = 0; i < height; i++)
            {
                this.previousUri.FormatProject(surface.Bitmap[i + destY - surface.Bounds.Y1],
                    (destX - surface.Bounds.X1) * 3,
                    width,
                    mask_bm[i + sourceY - source.Bounds.Y1],
                    (sourceX - source.Bounds.X1) * 4,
                    data_bm[i * data_shift],
                    mask_y);
            }
        }
    }
}
