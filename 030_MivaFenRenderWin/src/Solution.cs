/*
 * Samples a palette image into ARGB ints. UpdateAddin walks the transform one output pixel at a
 * time: it clamps the fixed-point source position, flips the row, asks OpenPackage for a palette
 * index and expands that entry. Subclasses supply OpenPackage; the base version returns 0, so
 * every pixel then takes palette entry 0.
 */
namespace MivaFen.Render.Win
{
    using MivaFen.Content;
    using MivaFen.Core;

    internal class Solution : StreamInvoker
    {
        /// <summary>
        /// Four bytes per entry, read as red, green, blue and alpha.
        /// </summary>
        private byte[] palette;

        internal Solution(PdfVisualImage image, OptionsScope transform, byte[] palette, byte alpha) : base(image, transform, alpha)
        {
            this.queryToken = 1;
            this.palette = palette;
        }

        internal virtual int OpenPackage(int x, int y)
        {
            return 0;
        }

        internal override void UpdateAddin(int[] colors, int offset, int x0, int y0, int count)
        {
            this.propStoreInitialized.FindFunction((int) (x0 + this.parentUri), (int) (y0 + this.rootMessage), count);
            int widthInitialized = this.previousColor.Width;
            int heightInitialized = this.previousColor.Height;
            do
            {
                int index;
                int fx = 0;
                int fy = 0;
                this.propStoreInitialized.DisconnectControl(ref fx, ref fy);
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
                // OpenPackage receives the flipped row, Height - y - 1, already clamped into the
                // image.
                index = this.OpenPackage(x, (this.previousColor.Height - y) - 1);
                // Index 2 reads bytes 8 to 11, and byte 11 becomes alpha.
                colors[offset] = (((this.palette[(4 * index) + 3] << 0x18) | (this.palette[4 * index] << 0x10)) | (this.palette[(4 * index) + 1] << 8)) | this.palette[(4 * index) + 2];
                offset++;
                this.propStoreInitialized = OptionsScope.ConnectToolbox(this.propStoreInitialized);
                count--;
            }
            while (count > 0);
        }
    }
}
