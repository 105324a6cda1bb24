/*
 * Samples a three-byte-per-pixel image into a run of ARGB ints and gives every output pixel the
 * same alpha, taken from logMap. UpdateAddin starts the transform at the shifted start point. For
 * each pixel it then reads a fixed-point source position, clamps it to the image, reads bytes from
 * the first strip and advances by replacing propStoreInitialized.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Win
{
    internal class ConfigSet : StreamInvoker
    {
        internal ConfigSet(PdfVisualImage image, OptionsScope transform, byte alpha) : base(image, transform, alpha)
        {
            // Bytes per source pixel, used as the index multiplier in UpdateAddin.
            this.queryToken = 3;
        }

        internal override void UpdateAddin(int[] colors, int offset, int x0, int y0, int count)
        {
            this.propStoreInitialized.FindFunction((int) (x0 + this.parentUri), (int) (y0 + this.rootMessage), count);
            byte[] pixels = (this.previousColor.ImageStream as PdfImageStream).Strips[0];
            int widthInitialized = this.previousColor.Width;
            int heightInitialized = this.previousColor.Height;
            // The body runs once before count is tested, so a count of 0 still writes one colour.
            do
            {
                int index;
                int fx = 0;
                int fy = 0;
                this.propStoreInitialized.DisconnectControl(ref fx, ref fy);
                // The position has eight fractional bits; for example, fx 0x0A80 gives column 10.
                int x = fx >> 8;
                int y = fy >> 8;
                if (x < 0)
                {
                    x = 0;
                }
                if (x >= widthInitialized)
                {
                    x = widthInitialized - 1;
                }
                if (y < 0)
                {
                    y = 0;
                }
                if (y >= heightInitialized)
                {
                    y = heightInitialized - 1;
                }
                // Rows are flipped: y 0 reads the last stored row, so with Height 50 it reads row
                // 49.
                index = (((this.previousColor.Height - y) - 1) * widthInitialized + x) * this.queryToken;
                colors[offset] = (((this.logMap << 0x18) | (pixels[index] << 0x10)) | (pixels[index + 1] << 8)) | pixels[index + 2];
                offset++;
                this.propStoreInitialized = OptionsScope.ConnectToolbox(this.propStoreInitialized);
                count--;
            }
            while (count > 0);
        }
    }
}
