/*
 * Samples an indexed image bilinearly for one span of output pixels. CheckForm starts the
 * coordinate provider at the span and, for each pixel, takes a sub-pixel source position. It looks
 * up the four surrounding indexes through ShowReference, which subclasses override, blends their
 * four-byte palette entries and packs the result into an Int32 pixel with alpha in the top byte.
 */
using System;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class MenuItemService : ConditionProvider
    {
        /// <summary>
        /// Four bytes per entry; byte 3 becomes alpha and bytes 0, 1 and 2 land in bits 16, 8 and 0
        /// of the output.
        /// </summary>
        private Byte[] palette;

        internal MenuItemService(PdfVisualImage image, MethodSettings previousMapper, Byte[] palette, Byte alpha)
            : base(image, previousMapper, alpha)
        {
            format = 1;
            this.palette = palette;
        }

        /// <summary>
        /// Returns index 0 unless a subclass overrides it with a real lookup.
        /// </summary>
        internal virtual Int32 ShowReference(Int32 x, Int32 y)
        {
            return 0;
        }

        /// <summary>
        /// Writes count pixels starting at offset; the do-while writes at least one pixel even if
        /// count is 0. After each pixel, nextHandler is replaced by the provider that ExtractDisk
        /// returns, so the field changes during the call.
        /// </summary>
        internal override void CheckForm(Int32[] pixels, Int32 offset, Int32 x, Int32 y, Int32 count)
        {
            nextHandler.CleanAspect(x + nextData, y + rootData, count);

            var w = valuesInstance.Width;
            var h = valuesInstance.Height;
            Int32[] color = new Int32[4];
            do
            {
                Int32 colorIndex;
                Int32 fracX = 0;
                Int32 fracY = 0;
                nextHandler.BuildLine(ref fracX, ref fracY);
                // Subtracting 128 shifts the sample back half a pixel, so ix and iy name the first
                // of the four neighbours. The arithmetic shift floors negatives: -64 gives ix = -1
                // and a fraction of 192.
                fracX -= captionMap;
                fracY -= dataMap;
                var ix = fracX >> 8;
                var iy = fracY >> 8;
                // The four weights always sum to 65536, so starting at 0x8000 makes the later >>
                // 16 round to nearest. Example: fractions 64 and 192 give weights 12288, 4096,
                // 36864 and 12288.
                color[0] = color[1] = color[2] = color[3] = 0x8000;
                fracX &= 0xff;
                fracY &= 0xff;
                Int32 winx;
                Int32 winy;
                Int32 weight;

                winx = ix;
                if (winx < 0)
                    winx = 0;

                if (winx >= w)
                    winx = w - 1;

                winy = iy;
                if (winy < 0)
                    winy = 0;

                if (winy >= h)
                    winy = h - 1;

                // Rows are flipped: winy counts from the bottom of the image, so row Height - winy
                // - 1 is read.
                colorIndex = ShowReference(winx, this.valuesInstance.Height - winy - 1);

                weight = (0x100 - fracX) * (0x100 - fracY);
                color[0] += weight * this.palette[4 * colorIndex];
                color[1] += weight * this.palette[4 * colorIndex + 1];
                color[2] += weight * this.palette[4 * colorIndex + 2];
                color[3] += weight * this.palette[4 * colorIndex + 3];

                winx = ix + 1;
                if (winx < 0)
                    winx = 0;

                if (winx >= w)
                    winx = w - 1;

                colorIndex = ShowReference(winx, this.valuesInstance.Height - winy - 1);
                weight = fracX * (0x100 - fracY);
                color[0] += weight * this.palette[4 * colorIndex];
                color[1] += weight * this.palette[4 * colorIndex + 1];
                color[2] += weight * this.palette[4 * colorIndex + 2];
                color[3] += weight * this.palette[4 * colorIndex + 3];

                winx = ix;
                if (winx < 0)
                    winx = 0;

                if (winx >= w)
                    winx = w - 1;

                winy = iy + 1;
                if (winy < 0)
                    winy = 0;

                if (winy >= h)
                    winy = h - 1;

                colorIndex = ShowReference(winx, this.valuesInstance.Height - winy - 1);
                weight = (0x100 - fracX) * fracY;
                color[0] += weight * this.palette[4 * colorIndex];
                color[1] += weight * this.palette[4 * colorIndex + 1];
                color[2] += weight * this.palette[4 * colorIndex + 2];
                color[3] += weight * this.palette[4 * colorIndex + 3];

                winx = ix + 1;
                if (winx < 0)
                    winx = 0;

                if (winx >= w)
                    winx = w - 1;

                colorIndex = ShowReference(winx, this.valuesInstance.Height - winy - 1);
                weight = fracX * fracY;
                color[0] += weight * this.palette[4 * colorIndex];
                color[1] += weight * this.palette[4 * colorIndex + 1];
                color[2] += weight * this.palette[4 * colorIndex + 2];
                color[3] += weight * this.palette[4 * colorIndex + 3];

                // Palette alpha is scaled by the constant alpha byte; 255 with alpha 255 gives
                // (255 + 65025) >> 8 = 255.
                pixels[offset] = ((255 + (color[3] >> 16) * currentContainer) >> 8 << 24) + (color[0] >> 16 << 16) + (color[1] >> 16 << 8) + (color[2] >> 16);

                ++offset;

                nextHandler = MethodSettings.ExtractDisk(nextHandler);
                --count;
            }
            while (count > 0);
        }
    }
}
