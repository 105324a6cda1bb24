/*
 * Blends into a byte-array surface through activeFont.DisconnectOutline, addressing the
 * destination by pixel index with no byte scaling. ChangeDialog packs ARGB colours into
 * gray-plus-alpha pairs in a reused buffer before blending; NavigateDialog draws the spans of one
 * scan line, and TestGroup composites a group surface whose rows are read two bytes per pixel.
 * Every destination offset is taken relative to surface.Bounds.
 */
using System.Windows;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    internal class MenuItemType : ConnectionType
    {
        PdfByteRenderingSurface surface;

        byte[] buffer;

        /// <summary>
        /// ChangeDialog writes two bytes per pixel, so count must stay at or below 16384.
        /// </summary>
        const int bufferPixels = 16384;

        internal MenuItemType(PdfByteRenderingSurface surface)
        {
            this.surface = surface;

            buffer = new byte[bufferPixels * 2];
        }

        /// <summary>
        /// Alpha goes to bits 8–15 and the integer mean of red, green and blue to bits 0–7;
        /// 0x40306090 gives (48+96+144)/3 = 96, so 0x4060.
        /// </summary>
        internal override int NavigateSelection(int color)
        {
            byte d3 = (byte)((color >> 24) & 0xff);
            byte d2 = (byte)((color >> 16) & 0xff);
            byte d1 = (byte)((color >> 8) & 0xff);
            byte d0 = (byte)(color & 0xff);

            byte sum = (byte)((d2 + d1 + d0) / 3);

            return (d3 << 8) | sum;
        }

        internal override void NavigateDialog(PageSettings line)
        {
            int id = line.EditPath;
            int count = line.IncreaseNode();

            // Span entries run from index 1 through count inclusive; destination offset is
            // unscaled, so Bounds (10,20), Width 100, pixel (15,22) gives 2*100+5 = 205.
            for (int i = 1; i <= count; i++)
            {
                var di = line.nextId[i];

                activeFont.DisconnectOutline(this.surface.Bitmap,
                    (id - this.surface.Bounds.Y1) * this.surface.Width + (di.firstFont - this.surface.Bounds.X1), di.categoryMap, line.childValues,
                    line.pathInstance, di.fontInstance);
            }
        }

        internal override void ChangeDialog(int x, int y, int count, int[] colors, int colorsOffset, byte[] alpha, int alphaOffset)
        {
            byte a, r, g, b;

            for (int i = 0; i < count; i++)
            {
                a = (byte)((colors[colorsOffset + i] >> 24) & 0xff);
                r = (byte)((colors[colorsOffset + i] >> 16) & 0xff);
                g = (byte)((colors[colorsOffset + i] >> 8) & 0xff);
                b = (byte)(colors[colorsOffset + i] & 0xff);

                // Gray is the truncated mean, e.g. (10+20+31)/3 = 20, followed by the untouched
                // alpha byte.
                this.buffer[2 * i] = (byte)((r + g + b) / 3);
                this.buffer[2 * i + 1] = a;
            }

            // The converted pairs start at index 0 of the buffer, whatever colorsOffset is.
            this.activeFont.DisconnectOutline(this.surface.Bitmap,
                (y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1),
                count, this.buffer, 0, alpha, alphaOffset);
        }

        internal override void TestGroup(PdfRenderingSurface groupSurface, int groupX, int groupY, int width, int height,
            int x, int y, IMaskRenderingSurface mask, int maskOffset)
        {
            byte[] groupBits = ((PdfByteRenderingSurface)groupSurface).Bitmap;

            int group_offset = groupX;
            int stride = groupSurface.Width;
            byte[] maskBits;

            // An absent mask becomes one row of 255 with stride and offset zeroed, so every row
            // reads it from index 0.
            if (mask == null)
            {
                group_offset = 0;
                stride = 0;
                maskBits = new byte[groupSurface.Width];

                for (int i = 0; i < groupSurface.Width; i++)
                {
                    maskBits[i] = 255;
                }
            }
            else
            {
                maskBits = ((PdfGray8RenderingSurface)mask).Bitmap;
            }

            for (int row = 0; row < height; row++)
            {
                // Group source offsets are scaled by 2 while the destination is not, so the two
                // sides are addressed differently.
                this.activeFont.DisconnectOutline(this.surface.Bitmap, (row + y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1),
                    width, groupBits, ((row + groupY - groupSurface.Bounds.Y1) * groupSurface.Width + groupX) * 2, maskBits, row * stride + group_offset);
            }
        }
    }
}
