/*
 * Blends into an 8-bit gray strip surface, one byte array per row, through
 * activeFont.DisconnectOutline. ChangeDialog packs ARGB colours into gray-plus-alpha pairs in a
 * large reused buffer, NavigateDialog draws the spans of one scan line, and TestGroup composites a
 * group surface row by row under an optional mask. Rows are picked by y minus Bounds.Y1 and
 * columns by x minus Bounds.X1.
 */
using System.Windows;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    internal class StubHelper : ConnectionType
    {
        PdfGray8StripRenderingSurface surface;

        byte[] buffer;

        /// <summary>
        /// At two bytes per pixel the buffer is 131072 bytes; ChangeDialog fails with an index
        /// error when count exceeds 65536.
        /// </summary>
        const int bufferPixels = 65536;

        internal StubHelper(PdfGray8StripRenderingSurface surface)
        {
            this.surface = surface;

            buffer = new byte[bufferPixels * 2];
        }

        /// <summary>
        /// Alpha lands in bits 8–15 and the truncated mean of red, green and blue in bits 0–7, e.g.
        /// 0xFF102030 gives (16+32+48)/3 = 32, so 0xFF20.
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

            // Span entries are read from index 1 through count inclusive, each on row id at column
            // di.firstFont minus Bounds.X1.
            for (int i = 1; i <= count; i++)
            {
                var di = line.nextId[i];

                activeFont.DisconnectOutline(this.surface.Bitmap[id - this.surface.Bounds.Y1], di.firstFont - this.surface.Bounds.X1,
                    di.categoryMap, line.childValues, line.pathInstance, di.fontInstance);
            }
        }

        internal override void ChangeDialog(int x, int y, int count, int[] colors, int colorsOffset, byte[] alpha, int alphaOffset)
        {
            byte a, r, g, b;
            byte[] blendBits;

            for (int i = 0; i < count; i++)
            {
                a = (byte)((colors[colorsOffset + i] >> 24) & 0xff);
                r = (byte)((colors[colorsOffset + i] >> 16) & 0xff);
                g = (byte)((colors[colorsOffset + i] >> 8) & 0xff);
                b = (byte)(colors[colorsOffset + i] & 0xff);

                // Gray is the truncated mean of the three channels, followed by the unchanged
                // alpha.
                this.buffer[2 * i] = (byte)((r + g + b) / 3);
                this.buffer[2 * i + 1] = a;
            }

            blendBits = this.surface.Bitmap[y - this.surface.Bounds.Y1];

            // Source offset is zero because the buffer is filled from index 0, two bytes per
            // pixel.
            this.activeFont.DisconnectOutline(blendBits, x - this.surface.Bounds.X1, count,
                this.buffer, 0, alpha, alphaOffset);
        }

        internal override void TestGroup(PdfRenderingSurface groupSurface, int groupX, int groupY, int width, int height,
            int x, int y, IMaskRenderingSurface mask, int maskOffset)
        {
            // Group rows are read two bytes per pixel, hence the source offset groupX * 2 below.
            var groupBits = ((WindowLayout)groupSurface).Bitmap;

            var group_offset = groupX;
            // use_mask at 0 pins every row to maskBits[0], the single opaque row, with
            // group_offset 0; a real mask sets it to 1 so each row reads its own mask row from
            // groupX.
            var use_mask = 0;

            byte[][] maskBits;

            if (mask == null)
            {
                group_offset = 0;

                maskBits = new byte[1][];
                maskBits[0] = new byte[groupSurface.Width];

                for (int i = 0; i < maskBits[0].Length; i++)
                {
                    maskBits[0][i] = 255;
                }
            }
            else
            {
                use_mask = 1;
                maskBits = ((PdfGray8StripRenderingSurface)mask).Bitmap;
            }

            var blendBits = this.surface.Bitmap;

            for (int row = 0; row < height; row++)
            {
                this.activeFont.DisconnectOutline(blendBits[row + y - this.surface.Bounds.Y1], x - this.surface.Bounds.X1, width,
                    groupBits[row + groupY - groupSurface.Bounds.Y1], groupX * 2, maskBits[row * use_mask], group_offset);
            }
        }
    }
}
