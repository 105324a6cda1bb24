/*
 * Reads palette indices of 1, 2 or 4 bits packed into bytes, each row padded to a whole byte and
 * the first index of a byte held in its highest bits; BuildPackage returns the index at a column
 * and stored row, or 0 past the data.
 */
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Sampler for indexed images with packed palette indices.
    /// </summary>
    internal class ImageFactory : DeploymentStream
    {
        int valueMask;
        int valuesPerByte;
        int stride;
        int bitsPerComponent;

        internal ImageFactory(PdfVisualImage image, BuilderHelper interpolator, byte[] palette, byte alpha)
            : base(image, interpolator, palette, alpha)
        {
            this.previousCategory = 1;
            this.bitsPerComponent = image.BitsPerComponent;
            this.valuesPerByte = 8 / this.bitsPerComponent;

            switch (this.bitsPerComponent)
            {
                default:
                    this.valueMask = 255;
                    break;
                case 4:
                    this.valueMask = 15;
                    // Row length in bytes, rounded up: width 5 at 4 bits takes (5 + 1) / 2 = 3
                    // bytes.
                    this.stride = (image.Width + 1) / 2;
                    break;
                case 2:
                    this.valueMask = 3;
                    this.stride = (image.Width + 3) / 4;
                    break;
                case 1:
                    this.valueMask = 1;
                    this.stride = (image.Width + 7) / 8;
                    break;
            }
        }

        internal override int BuildPackage(int x, int y)
        {
            var data = (this.fontCount.ImageStream as Core.PdfImageStream).Strips[0];
            int index = (y * this.stride + x / this.valuesPerByte);
            int bitIndex = (x % this.valuesPerByte);
            // Earlier columns sit in higher bits: at 2 bits, x = 5 is byte 1 of the row with shift
            // (4 - 1 - 1) * 2 = 4.
            int bitShift = (this.valuesPerByte - 1 - bitIndex) * this.bitsPerComponent;

            if (index < 0 || index >= data.Length)
            {
                return 0;
            }

            return ((data[index] >> bitShift) & this.valueMask);
        }
    }
}
