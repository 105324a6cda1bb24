/*
 * Provides palette-index lookups for the indexed sampler. ProjectTree unpacks indexes packed at 1,
 * 2 or 4 bits, and BuilderStack reads one byte per texel.
 */
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class ProjectTree : AssistantScope
    {
        private int valueMask;
        private int samplesPerByte;
        private int bytesPerRow;
        private int bitsPerComponent;

        internal ProjectTree(MivaFen.Content.PdfVisualImage image, LineService transform, byte[] palette, byte opacity)
            : base(image, transform, palette, opacity)
        {
            base.sessionLength = 1;
            bitsPerComponent = image.BitsPerComponent;
            this.samplesPerByte = (int)(8 / bitsPerComponent);
            // Each case rounds the row up to whole bytes: 10 pixels at 2 bits take (10 + 3) / 4 =
            // 3 bytes. Any other depth is read as whole bytes.
            switch (bitsPerComponent)
            {
                case 1:
                    this.valueMask = 1;
                    this.bytesPerRow = (image.Width + 7) / 8;
                    break;

                case 2:
                    this.valueMask = 3;
                    this.bytesPerRow = (image.Width + 3) / 4;
                    break;

                case 4:
                    this.valueMask = 15;
                    this.bytesPerRow = (image.Width + 1) / 2;
                    break;

                default:
                    this.valueMask = 255;
                    this.bytesPerRow = image.Width;
                    break;
            }
        }

        internal override int CloseActivity(int x, int y)
        {
            byte[] strip = (variableToken.ImageStream as PdfImageStream).Strips[0];

            int index = y * bytesPerRow + (int)(x / this.samplesPerByte);
            int position = (int)(x % this.samplesPerByte);

            // Samples are packed from the most significant bits down. At 2 bits, x = 5 is byte 1
            // at position 1, so the shift is (4 - 1 - 1) * 2 = 4 and the value is (byte >> 4) & 3.
            int shift = (this.samplesPerByte - 1 - position) * bitsPerComponent;

            return strip[index] >> shift & this.valueMask;
        }
    }

    internal class BuilderStack : AssistantScope
    {
        internal BuilderStack(MivaFen.Content.PdfVisualImage image, LineService transform, byte opacity)
            : base(image, transform, image.Palette, opacity)
        {
            base.sessionLength = 1;
        }

        internal override int CloseActivity(int x, int y)
        {
            // Reads one byte per texel, with rows exactly Width bytes long and no padding.
            return (variableToken.ImageStream as PdfImageStream).Strips[0][y * variableToken.Width + x];
        }
    }
}
