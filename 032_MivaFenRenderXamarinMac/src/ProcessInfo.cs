/*
 * Bilinear sampler for palette images: for each output pixel of a span it reads the fixed-point
 * source position, takes the four texels around it through the virtual BuildPackage, looks each
 * index up in a palette of 4 bytes per entry and blends them by their fractional distances.
 * Derived types supply BuildPackage for their storage layout; this one returns 0. Indices outside
 * the palette add nothing to the sums.
 */
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Bilinear sampler for indexed images; derived types read the palette index.
    /// </summary>
    internal class ProcessInfo : TemplateResolver
    {
        /// <summary>
        /// Four bytes per entry; channel k of entry i is palette[4 * i + k].
        /// </summary>
        byte[] palette;

        internal ProcessInfo(PdfVisualImage image, BuilderHelper interpolator, byte[] colorPalette, byte alpha)
            : base(image, interpolator, alpha)
        {
            this.previousCategory = 1;
            palette = colorPalette;
        }

        internal virtual int BuildPackage(int x, int y)
        {
            return 0;
        }

        private bool HasPaletteEntry(int index)
        {
            // False for a null palette or for an index whose four bytes would run past its end.
            return palette != null && index >= 0 && 4 * index + 3 < palette.Length;
        }

        internal override void EditActivator(int[] pixels, int offset, int startX, int startY, int count)
        {
            this.parentOutput.ConnectStub((startX + containerCount), (startY + versionPosition), (count + 0));

            int imageW = this.fontCount.Width;
            int imageH = this.fontCount.Height;

            int[] sum = new int[4] { 0, 0, 0, 0 };

            do
            {
                int index = 0;

                int x1 = 0;
                int y1 = 0;

                this.parentOutput.CloseAspect(ref x1, ref y1);

                x1 -= this.previousFilter;
                y1 -= this.syncObjectDisposed;

                // The integer part selects the top-left texel; the low 8 bits, kept below, weight
                // the step to the next one.
                int x = (x1 >> 8);
                int y = (y1 >> 8);

                // 32768 is half of the final >> 16 divisor, so that shift rounds to nearest.
                sum[0] = sum[1] = sum[2] = sum[3] = 32768;

                x1 = (x1 & 255);
                y1 = (y1 & 255);

                int weight;

                // Texels outside the image reuse the nearest edge texel.
                int pointX = x;
                if (pointX < 0) { pointX = 0; }
                if (pointX >= imageW) { pointX = imageW - 1; }

                int pointY = y;
                if (pointY < 0) { pointY = 0; }
                if (pointY >= imageH) { pointY = imageH - 1; }

                // Stored rows are flipped, so row pointY is read at Height - pointY - 1.
                index = BuildPackage(pointX, this.fontCount.Height - pointY - 1);

                // The four weights are products of complementary fractions; if managerHandle is
                // 256 with fx 64 and fy 128 they are 192*128, 64*128, 192*128 and 64*128, summing
                // to 65536.
                weight = (this.managerHandle - x1) * (this.managerHandle - y1);
                if (HasPaletteEntry(index))
                {
                    sum[0] += (weight) * palette[4 * index + 0];
                    sum[1] += (weight) * palette[4 * index + 1];
                    sum[2] += (weight) * palette[4 * index + 2];
                    sum[3] += (weight) * palette[4 * index + 3];
                }

                pointX = x + 1; if (pointX < 0) { pointX = 0; } if (pointX >= imageW) { pointX = imageW - 1; }
                index = BuildPackage(pointX, this.fontCount.Height - pointY - 1);

                weight = (x1) * (this.managerHandle - y1);
                if (HasPaletteEntry(index))
                {
                    sum[0] += (weight) * palette[4 * index + 0];
                    sum[1] += (weight) * palette[4 * index + 1];
                    sum[2] += (weight) * palette[4 * index + 2];
                    sum[3] += (weight) * palette[4 * index + 3];
                }

                pointX = x;
                if (pointX < 0) { pointX = 0; }
                if (pointX >= imageW) { pointX = imageW - 1; }

                // The lower pair of taps uses row y + 1, clamped; the last tap reuses this pointY.
                pointY = y + 1;
                if (pointY < 0) { pointY = 0; }
                if (pointY >= imageH) { pointY = imageH - 1; }

                if (pointY >= imageH) { pointY = imageH - 1; }
                index = BuildPackage(pointX, this.fontCount.Height - pointY - 1);

                weight = (this.managerHandle - x1) * (y1);
                if (HasPaletteEntry(index))
                {
                    sum[0] += (weight) * palette[4 * index + 0];
                    sum[1] += (weight) * palette[4 * index + 1];
                    sum[2] += (weight) * palette[4 * index + 2];
                    sum[3] += (weight) * palette[4 * index + 3];
                }

                pointX = x + 1;
                if (pointX < 0) { pointX = 0; }
                if (pointX >= imageW) { pointX = imageW - 1; }
                index = BuildPackage(pointX, this.fontCount.Height - pointY - 1);

                weight = (x1) * (y1);
                if (HasPaletteEntry(index))
                {
                    sum[0] += (weight) * palette[4 * index + 0];
                    sum[1] += (weight) * palette[4 * index + 1];
                    sum[2] += (weight) * palette[4 * index + 2];
                    sum[3] += (weight) * palette[4 * index + 3];
                }

                // Each sum is shifted down by 16; alpha is then scaled by nextLine with +255
                // before >> 8, so sum 255 and nextLine 255 stay 255.
                pixels[offset] = ((255 + ((sum[3] >> 16) * nextLine)) >> 8 << 24) +
                   ((sum[0] >> 16) << 16) +
                   ((sum[1] >> 16) << 8) +
                   (sum[2] >> 16);
                offset++;

                this.parentOutput = BuilderHelper.FreeAssistant(this.parentOutput);

            } while (--count > 0);
        }
    }
}
