/*
 * Reads samples packed at 1, 2, 4 or 8 bits out of an image's byte rows, most significant bits
 * first. The constructor derives samples per byte, a value mask and the padded row length from the
 * bit depth. It uses the inherited parentReason as the row length in samples and currentMessage as
 * the row count. OpenPackage fetches one sample, and IncreaseReference copies a rectangle into a
 * buffer with one byte per sample; both clamp coordinates to the image edges.
 */
using MivaFen.Content;

namespace MivaFen.Render.Win
{
    internal class ConfigLayout : TemplateLoader
    {
        /// <summary>
        /// Mask that isolates one sample after shifting, equal to (1 &lt;&lt; bits) - 1.
        /// </summary>
        private int spaceBetweenPictures;
        /// <summary>
        /// Samples packed into one byte.
        /// </summary>
        private int activeMessage;
        /// <summary>
        /// Bytes per row; each row starts on a byte boundary.
        /// </summary>
        private int sizeOfRow;
        private int nextReason;
        internal ConfigLayout(PdfVisualImage imageStream, OptionsScope frames, ConditionFactory childHeight, byte[] rowSize, byte alignLine)
            : base(imageStream, frames, childHeight, rowSize, alignLine)
        {
            queryToken = 1;
            nextReason = imageStream.BitsPerComponent;
            activeMessage = 8 / nextReason;
            // Depths other than 1, 2 and 4 fall to the one-byte-per-sample layout.
            switch (nextReason)
            {
                case 1:
                    {
                        spaceBetweenPictures = 1;
                        // Rounds up so a partial byte at the row end counts: 10 one-bit samples
                        // need 2 bytes.
                        sizeOfRow = (int)((parentReason + 7) / 8);
                        break;
                    }
                case 2:
                    {
                        spaceBetweenPictures = 3;
                        sizeOfRow = (int)((parentReason + 3) / 4);
                        break;
                    }
                case 4:
                    {
                        spaceBetweenPictures = 15;
                        sizeOfRow = (int)((parentReason + 1) / 2);
                        break;
                    }
                default:
                    {
                        spaceBetweenPictures = 0xff;
                        sizeOfRow = (int)parentReason;
                        break;
                    }
            }
        }
        internal override int OpenPackage(int x, int y)
        {
            // Coordinates outside the image clamp to the nearest edge, so reads beyond it repeat
            // the border sample.
            if (x < 0)
            {
                x = 0;
            }
            if (x >= parentReason)
            {
                x = parentReason - 1;
            }
            if (y < 0)
            {
                y = 0;
            }
            if (y >= currentMessage)
            {
                y = currentMessage - 1;
            }
            {
                // Example at 2 bits: four samples per byte, so x = 5 lies in byte 1 of the row. It
                // is shifted right by (4 - 1 - 1) * 2 = 4 and masked with 3, which yields the
                // second two-bit field from the top.
                var num = ((y) * sizeOfRow + x / activeMessage);
                var bitOffset = ((activeMessage - 1 - x % activeMessage) * nextReason);
                return (@lock[num] >> bitOffset) & spaceBetweenPictures;
            }
        }
        /// <summary>
        /// Fills buffer row by row, width entries per row, with the width x height block starting
        /// at (x, y). Rows and columns are clamped separately, so parts outside the image repeat
        /// edge samples. buffer must hold at least width * height bytes.
        /// </summary>
        internal override void IncreaseReference(int x, int y, int width, int height, byte[] buffer)
        {
            {
                int activeLock;
                int uniqueIndent;
                int maxIndent = 0;
                for (maxIndent = 0; maxIndent < height; maxIndent++)
                {
                    uniqueIndent = y + maxIndent;
                    if (uniqueIndent < 0)
                    {
                        uniqueIndent = 0;
                    }
                    if (uniqueIndent >= currentMessage)
                    {
                        uniqueIndent = currentMessage - 1;
                    }
                    for (var col = 0; col < width; col++)
                    {
                        activeLock = x + col;
                        if (activeLock < 0)
                        {
                            activeLock = 0;
                        }
                        if (activeLock >= parentReason)
                        {
                            activeLock = parentReason - 1;
                        }
                        {
                            var num = ((uniqueIndent) * this.sizeOfRow + activeLock / this.activeMessage);
                            var bitOffset = ((this.activeMessage - 1 - activeLock % this.activeMessage) * this.nextReason);
                            buffer[(maxIndent) * width + col] = (byte)((@lock[num] >> bitOffset) & this.spaceBetweenPictures);
                        }
                    }
                }
            }
        }
    }
}
