/*
 * Blends colour spans into a byte-array surface at two bytes per pixel, turning each ARGB colour
 * into a gray value plus alpha before activeFont.HideAddin blends it. NavigateDialog draws the
 * spans of one scan line, ChangeDialog draws a row of given colours through a reused buffer, and
 * TestGroup composites a group surface row by row under an optional mask. Every destination offset
 * is taken relative to surface.Bounds, so the coordinates passed in are absolute.
 */
using System.Windows;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    internal class BuilderInfo : ConnectionType
    {
        PdfByteRenderingSurface surface;

        byte[] buffer;

        /// <summary>
        /// Caps ChangeDialog at 16384 pixels per call; the buffer holds two bytes per pixel, so a
        /// larger count indexes past its end and throws.
        /// </summary>
        const int bufferPixels = 16384;

        internal BuilderInfo(PdfByteRenderingSurface surface)
        {
            this.surface = surface;

            buffer = new byte[bufferPixels * 2];
        }

        /// <summary>
        /// Puts alpha in bits 8–15 and the integer mean of red, green and blue in bits 0–7; for
        /// 0x80FF0000, (255+0+0)/3 = 85, giving 0x8055.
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

            // Spans run from index 1 through count inclusive; each is drawn on row id at x
            // di.firstFont for di.categoryMap pixels, as a byte offset: Bounds (10,20), Width 100,
            // pixel (15,22) gives ((2*100)+5)*2 = 410.
            for (int i = 1; i <= count; i++)
            {
                var di = line.nextId[i];

                activeFont.HideAddin(this.surface.Bitmap,
                    ((id - this.surface.Bounds.Y1) * this.surface.Width + (di.firstFont - this.surface.Bounds.X1)) * 2, di.categoryMap, line.childValues,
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

                this.buffer[2 * i] = (byte)((r + g + b) / 3);
                this.buffer[2 * i + 1] = a;
            }

            this.activeFont.HideAddin(this.surface.Bitmap,
                ((y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1)) * 2,
                count, this.buffer, colorsOffset * 2, alpha, alphaOffset);
        }

        internal override void TestGroup(PdfRenderingSurface groupSurface, int groupX, int groupY, int width, int height,
            int x, int y, IMaskRenderingSurface mask, int maskOffset)
        {
            byte[] groupBits = ((PdfByteRenderingSurface)groupSurface).Bitmap;

            int group_offset = groupX;
            int stride = groupSurface.Width;
            byte[] maskBits;

            // Without a mask, one all-opaque row is built and stride and offset are zeroed, so
            // every row reads the same 255 values from index 0.
            if (mask == null)
            {
                group_offset = 0;
                stride = 0;
                maskBits = new byte[groupSurface.Width];

                for (int i = 0; i < maskBits.Length; i++)
                {
                    maskBits[i] = 255; // full opactiy
                }
            }
            else
            {
                maskBits = ((PdfGray8RenderingSurface)mask).Bitmap;
            }

            for (int row = 0; row < height; row++)
            {
                this.activeFont.HideAddin(this.surface.Bitmap, ((row + y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1)) * 2,
                    width, groupBits, ((row + groupY - groupSurface.Bounds.Y1) * groupSurface.Width + groupX) * 2, maskBits, row * stride + group_offset);
            }
        }
    }
}
