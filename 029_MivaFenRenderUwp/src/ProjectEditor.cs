/*
 * Draws spans, color runs and surface blocks into a gray surface with two bytes per pixel, gray
 * then alpha, passing each row to previousUri.QuoteNode. Colors become the plain average of red,
 * green and blue, and their alpha is kept. ClosePage converts a run into lineBuffer first.
 * CloseServer reads from a ControlList source, with an optional gray mask.
 */
namespace MivaFen.Render.Uwp
{
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.RenderingSurfaces;

    internal class ProjectEditor : TeltanexConverter
    {
        private PdfGray8StripRenderingSurface surface;
        private byte[] lineBuffer;
        private const int MaxLinePixels = 65536;

        internal ProjectEditor(PdfGray8StripRenderingSurface surface)
        {
            this.surface = surface;
            // 131072 bytes is two bytes for each of 65536 pixels.
            lineBuffer = new byte[131072];
        }

        /// <summary>
        /// Packs alpha into bits 8 to 15 and the average gray into bits 0 to 7. 0x80FF0000 gives
        /// alpha 128 and gray 85, so 32853.
        /// </summary>
        internal override int ReplaceTreeNode(int argb)
        {
            byte a, r, g, b;
            a = (byte)((argb >> 24) & 255);
            r = (byte)((argb >> 16) & 255);
            g = (byte)((argb >> 8) & 255);
            b = (byte)((argb) & 255);
            byte l = (byte)((r + g + b) / 3);
            return (a << 8) + l;
        }

        internal override void OrderStore(ClientSettings scanline)
        {
            int p = scanline.ChangeTeltanex;
            int count = scanline.OrderDockingPane();
            DialogQueue pt;
            byte[][] bmp = surface.Bitmap;
            // Every span comes from childUrl indexes 1 through count and lies on row p.
            for (int i = 1; i <= count; i++)
            {
                pt = scanline.childUrl[i];
                previousUri.QuoteNode(bmp[p - surface.Bounds.Y1], pt.rootPath - surface.Bounds.X1, pt.activeTimer, scanline.logList, scanline.currentWrapper, pt.wrapperMap);
            }
        }

        internal override void ClosePage(int x, int y, int count, int[] colors, int colorsOffset, byte[] mask, int maskOffset)
        {
            byte a, r, g, b;
            byte[][] dest_bm;

            for (int i = 0; i < count; i++)
            {
                a = (byte)((colors[colorsOffset + i] >> 24) & 255);
                r = (byte)((colors[colorsOffset + i] >> 16) & 255);
                g = (byte)((colors[colorsOffset + i] >> 8) & 255);
                b = (byte)((colors[colorsOffset + i]) & 255);
                lineBuffer[2 * i] = (byte)((r + g + b) / 3);
                lineBuffer[2 * i + 1] = a;
            }

            dest_bm = surface.Bitmap;
            // lineBuffer is read from index 0, where it was written.
            this.previousUri.QuoteNode(dest_bm[y - surface.Bounds.Y1], x - surface.Bounds.X1, count, lineBuffer, 0, mask, maskOffset);
        }

        internal override void CloseServer(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskY)
        {
            // The source is read as a ControlList, whose rows pair gray with alpha, so the source
            // column offset is doubled.
            byte[][] mask_bm = ((source as ControlList).Bitmap);
            int mask_y = sourceX;

            int data_shift = 0;
            byte[][] data_bm;

            // Without a mask, one row of 255s as wide as the source is built, and data_shift 0
            // makes every row read it at column 0. With a mask, mask row i serves destination row
            // i.
            if (mask == null)
            {
                maskY = 0;
                mask_y = 0;
                data_bm = new byte[1][];
                data_bm[0] = new byte[source.currentNames];
                for (int j = 0; j < source.currentNames; j++)
                {
                    data_bm[0][j] = 255;
                }
            }
            else
            {
                data_shift = 1;
                data_bm = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }

            byte[][] dest_bm = surface.Bitmap;
            for (int i = 0; i < height; i++)
            {
                this.previousUri.QuoteNode(dest_bm[i + destY - surface.Bounds.Y1],
                    destX - surface.Bounds.X1,
                    width,
                    mask_bm[i + sourceY - source.Bounds.Y1],
                    (sourceX - source.Bounds.X1) * 2,
                    data_bm[i * data_shift],
                    mask_y);
            }
        }
    }
}
