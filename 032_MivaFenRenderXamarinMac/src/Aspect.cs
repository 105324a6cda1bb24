/*
 * Nearest-neighbor sampler for 4-byte pixels: for each output pixel of a span it takes the
 * fixed-point source position from the BuilderHelper, truncates it to a texel, clamps it to the
 * image and copies that texel as a packed int.
 */
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Nearest-neighbor filter.
    /// </summary>
    internal class Aspect : TemplateResolver
    {
        internal Aspect(PdfVisualImage image, BuilderHelper interpolator, byte alpha)
            : base(image, interpolator, alpha)
        {
            this.previousCategory = 4;
        }

        internal override void EditActivator(int[] pixels, int offset, int startX, int startY, int count)
        {
            this.parentOutput.ConnectStub((startX + containerCount), (startY + versionPosition), (count + 0));

            var data = (this.fontCount.ImageStream as Core.PdfImageStream).Strips[0];

            int imageW = this.fontCount.Width;
            int imageH = this.fontCount.Height;

            do
            {
                int index;
                int x1 = 0;
                int y1 = 0;

                this.parentOutput.CloseAspect(ref x1, ref y1);

                // Positions carry 8 fractional bits, so dropping them picks the texel, e.g. 1300
                // >> 8 = 5.
                int x = (x1 >> 8);
                int y = (y1 >> 8);

                if (x < 0) { x = 0; }
                if (x >= imageW) { x = imageW - 1; }

                if (y < 0) { y = 0; }
                if (y >= imageH) { y = imageH - 1; }

                // Rows are flipped: source row y is stored row Height - y - 1, and each texel
                // takes previousCategory (4) bytes.
                index = (((this.fontCount.Height - y - 1) * imageW + x) * this.previousCategory);
                if (index >= 0 && index + 3 < data.Length)
                {
                    // Byte 3 becomes the top byte and bytes 0, 1, 2 the next three; a read outside
                    // the array gives 0.
                    pixels[offset] = ((data[index + 3] << 24) + (data[index] << 16) + (data[index + 1] << 8) + (data[index + 2]));
                }
                else
                {
                    pixels[offset] = 0;
                }
                offset++;

                this.parentOutput = BuilderHelper.FreeAssistant(this.parentOutput);

            } while (--count > 0);
        }
    }
}
