/*
 * Samples a four-byte-per-pixel image into ARGB ints, taking alpha from each pixel's fourth byte.
 * UpdateAddin starts the transform at the shifted start point. For each output pixel it reads a
 * fixed-point position, clamps it into the image, flips the row and reads the first strip. It then
 * replaces propStoreInitialized with the advanced transform.
 */
using MivaFen.Content;

namespace MivaFen.Render.Win
{
    internal class WindowResolver : StreamInvoker
    {
        internal WindowResolver(PdfVisualImage image, OptionsScope transform, byte alpha) : base(image, transform, alpha)
        {
            this.queryToken = 4;
        }

        internal override void UpdateAddin(int[] colors, int offset, int x0, int y0, int count)
        {
            this.propStoreInitialized.FindFunction((int) (x0 + this.parentUri), (int) (y0 + this.rootMessage), count);
            byte[] pixels = (this.previousColor.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
            int widthInitialized = this.previousColor.Width;
            int heightInitialized = this.previousColor.Height;
            do
            {
                int index;
                int fx = 0;
                int fy = 0;
                this.propStoreInitialized.DisconnectControl(ref fx, ref fy);
                // Eight fractional bits: fy -256 becomes -1 and is then clamped to row 0.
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
                // Example: with Width 10 and Height 5, x 3 and y 0 read row 4, at byte (4*10 +
                // 3)*4 = 172.
                index = (((this.previousColor.Height - y) - 1) * widthInitialized + x) * this.queryToken;
                // Bytes are stored red, green, blue, alpha.
                colors[offset] = (((pixels[index + 3] << 0x18) | (pixels[index] << 0x10)) | (pixels[index + 1] << 8)) | pixels[index + 2];
                offset++;
                this.propStoreInitialized = OptionsScope.ConnectToolbox(this.propStoreInitialized);
                count--;
            }
            while (count > 0);
        }
    }
}
