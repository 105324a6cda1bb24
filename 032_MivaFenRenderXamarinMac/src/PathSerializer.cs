/*
 * Reads samples from a packed single-component image with 1, 2, 4 or 8 bits per sample. The
 * constructor derives, from the bit depth and the width in versionAvailable, the sample mask, the
 * number of samples per byte and the byte-padded row length. AllocateConnection reads one sample
 * and EditServer copies a rectangle of samples into a byte array. Both clamp coordinates to the
 * image edges, read rows top-down from generatorEnabled, and store the first pixel of each byte in
 * its most significant bits.
 */
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class PathSerializer : MethodEventArgs
    {
        private int sampleMask;

        private int pixelsPerByte;

        private int bytesPerRow;

        private int bitsPerComponent;

        internal PathSerializer(PdfVisualImage image, PaneInfo transform, DockingPaneStack filter, byte[] palette, byte alpha) : base(image, transform, filter, palette, alpha)
        {
            this.rootWrapper = 1;
            this.bitsPerComponent = (int)image.BitsPerComponent;
            // For example, 2 bits per component gives 4 pixels per byte, and 8 bits gives 1.
            this.pixelsPerByte = 8 / this.bitsPerComponent;
            switch (this.bitsPerComponent)
            {
                case 1:
                    this.sampleMask = 1;
                    // Rows are padded to whole bytes. For example, width 10 at 1 bit gives (10 +
                    // 7) / 8 = 2 bytes.
                    this.bytesPerRow = (this.versionAvailable + 7) / 8;
                    return;
                case 2:
                    this.sampleMask = 3;
                    this.bytesPerRow = (this.versionAvailable + 3) / 4;
                    return;
                case 4:
                    this.sampleMask = 15;
                    this.bytesPerRow = (this.versionAvailable + 1) / 2;
                    return;
                // Any other depth uses a full byte mask and one byte per pixel.
                default:
                    this.sampleMask = byte.MaxValue;
                    this.bytesPerRow = this.versionAvailable;
                    return;
            }
        }

        internal override int AllocateConnection(int x, int y)
        {
            if (x < 0)
            {
                x = 0;
            }

            if (x >= this.versionAvailable)
            {
                x = this.versionAvailable - 1;
            }

            if (y < 0)
            {
                y = 0;
            }

            if (y >= this.lastGenerator)
            {
                y = this.lastGenerator - 1;
            }
            // For example, at 2 bits with x = 5, the sample is in byte 1 at position 1 and is
            // shifted right by (4 - 1 - 1) * 2 = 4.
            int mappedByte = y * this.bytesPerRow + x / this.pixelsPerByte;
            int second = x % this.pixelsPerByte;
            int bits = (this.pixelsPerByte - 1 - second) * this.bitsPerComponent;

            return (int)((this.generatorEnabled[mappedByte] >> bits) & (int)this.sampleMask);
        }

        /// <summary>
        /// Fills trace row by row with width bytes per row, so it must hold at least width * height
        /// bytes. Coordinates outside the image repeat the edge samples.
        /// </summary>
        internal override void EditServer(int x, int y, int width, int height, byte[] trace)
        {
            for (int lineSource = 0; lineSource < height; lineSource++)
            {
                int second = y + lineSource;
                if (second < 0)
                {
                    second = 0;
                }
                if (second >= this.lastGenerator)
                {
                    second = this.lastGenerator - 1;
                }

                for (int column = 0; column < width; column++)
                {
                    int newRow = x + column;
                    if (newRow < 0)
                    {
                        newRow = 0;
                    }

                    if (newRow >= this.versionAvailable)
                    {
                        newRow = this.versionAvailable - 1;
                    }

                    int first = second * this.bytesPerRow + newRow / this.pixelsPerByte;
                    int second2 = newRow % this.pixelsPerByte;
                    int row = (this.pixelsPerByte - 1 - second2) * this.bitsPerComponent;
                    trace[lineSource * width + column] = (byte)((this.generatorEnabled[first] >> row) & (int)this.sampleMask);
                }
            }
        }
    }
}
