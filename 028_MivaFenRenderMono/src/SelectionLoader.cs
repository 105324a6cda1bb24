using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Same packed-sample reader, on the PluginStream base.
    /// </summary>
    internal class SelectionLoader: PluginStream
    {
        private int mask;
        private int pixelsPerByte;
        private int bytesPerRow;
        private int bitsPerComponent;

        internal SelectionLoader(PdfVisualImage image, Stub stub, byte[] palette, byte value)
            : base(image, stub, palette, value)
        {
            rootFilter = 1;
            bitsPerComponent = image.BitsPerComponent;
            // bitsPerComponent must divide 8. A value of 0 throws here.
            this.pixelsPerByte = 8 / bitsPerComponent;
            switch (bitsPerComponent)
            {
                case 1:
                    this.mask = 1;
                    this.bytesPerRow = (image.Width + 7) / 8;
                    break;
                case 2:
                    this.mask = 3;
                    this.bytesPerRow = (image.Width + 3) / 4;
                    break;
                case 4:
                    this.mask = 15;
                    this.bytesPerRow = (image.Width + 1) / 2;
                    break;
                // For 8 bits per component each pixel takes one whole byte.
                default:
                    this.mask = 255;
                    this.bytesPerRow = image.Width;
                    break;
            }
        }

        internal override int LoadConnection(int x, int y)
        {
            byte[] strip = (lockLength.ImageStream as PdfImageStream).Strips[0];
            int pos = y * bytesPerRow + x / this.pixelsPerByte;
            int k = x % this.pixelsPerByte;
            // Shift used to reach pixel k. With 4 bits per component and x = 3: k = 1, so s = 0
            // and the low nibble is read.
            int s = (this.pixelsPerByte - 1 - k) * bitsPerComponent;

            return (strip[pos] >> s) & this.mask;
        }
    }
}
