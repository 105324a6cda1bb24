/*
 * Turns grayscale samples into 1-bit images packed eight pixels to a byte. The abstract base
 * declares two conversion overloads, one for flat buffers and one for jagged arrays, and both do
 * nothing by default. ConnectionToken compares each sample with a small threshold matrix tiled
 * over the image. ToolboxManager compares every sample with one fixed threshold. Both subclasses
 * only set bits for samples that pass and never clear bits already in the destination.
 */
namespace MivaFen.Inspector
{
    public abstract class EmulatorOptions
    {
        protected EmulatorOptions()
        { }

        /// <summary>
        /// The base overloads are empty, so a subclass overrides only the layouts it handles: flat
        /// arrays indexed i * height + j, or jagged arrays indexed [i][j].
        /// </summary>
        internal virtual void SplitBookmark(NodeSettings source, MemoryDesigner destination)
        { }

        internal virtual void SplitBookmark(Client source, DriveEventArgs destination)
        { }
    }

    public class ConnectionToken:EmulatorOptions
    {

        /// <summary>
        /// Threshold matrix tiled over the image: sample (i, j) is compared with pattern[i %
        /// patternWidth, j % patternHeight], so with the default 2×2 matrix sample (3, 4) uses
        /// pattern[1, 0] = 255.
        /// </summary>
        protected byte[,] pattern;

        int patternWidth;
        int patternHeight;

        public ConnectionToken()
        {
            this.pattern = new byte[,] 
                {
                    {0, 205}, 
                    {255, 51}
                };

            this.patternWidth = 2;
            this.patternHeight = 2;
        }

        /// <summary>
        /// Width is dimension 0 and height is dimension 1 of the supplied matrix, matching the [i %
        /// width, j % height] lookup; the array reference itself is stored, not copied.
        /// </summary>
        internal ConnectionToken(byte[,] pattern)
        {
            this.pattern = pattern;
            this.patternWidth = pattern.GetLength(0);
            this.patternHeight = pattern.GetLength(1);
        }

        internal override void SplitBookmark(NodeSettings source, MemoryDesigner destination)
        {

            byte oldValue = 0x00;
            byte patternValue = 0x00;

            // Each destination row takes (imageWidth + 7) / 8 bytes, rounding up to whole bytes,
            // so a width of 10 gives 2 bytes.
            int destinationStride = (destination.imageWidth + 7) / 8;


            for (int i = 0; i < source.imageWidth; i++)
            {
                for (int j = 0; j < source.imageHeight; j++)
                {
                    // A sample at or above its pattern entry becomes 1; with the default pattern,
                    // any value at (0, 0) passes because it is compared with 0.
                    patternValue = (byte)(source.RemoveToolbar[i * source.imageHeight + j] >= pattern[i % patternWidth, j % patternHeight] ? 0x01 : 0x00);

                    if (patternValue == 0x01)
                    {
                        oldValue = destination.RemoveToolbar[i * destinationStride + j / 8];
                        // Bit 7 - j % 8 puts the first sample of each byte in the high bit, so j =
                        // 10 lands in byte 1 at mask 0x20; the bit is only ORed in, so earlier
                        // destination contents stay set.
                        oldValue = (byte)(oldValue | patternValue << (7 - (j % 8)  &0x7));
                        destination.RemoveToolbar[i * destinationStride + j / 8] = oldValue;
                    }
                }
            }
        }

        internal override void SplitBookmark(Client source, DriveEventArgs destination)
        {

            int destinationStride = (destination.imageWidth + 7) / 8;


            byte[][] sourceImage = source.RemoveToolbar;
            byte[][] destinationImage = destination.RemoveToolbar;

            for (int i = 0; i < source.imageWidth; i++)
            {
                
                for (int j = 0; j < source.imageHeight; j++)
                {
                    // Same test and bit packing as the flat overload, but the destination byte is
                    // addressed as destinationImage[i][j / 8].
                    byte patternValue = (byte)(sourceImage[i][j] >= pattern[i % patternWidth, j % patternHeight] ? 0x01 : 0x00);

                    if (patternValue == 0x01)
                    {
                        byte oldValue = destinationImage[i][j / 8];
                        oldValue = (byte)(oldValue | patternValue << (7 - (j % 8) & 0x7));
                        destinationImage[i][j / 8] = (byte) oldValue;
                    }
                }
            }
        }
    }

    public class ToolboxManager : EmulatorOptions
    {
        /// <summary>
        /// One cut-off shared by every pixel, used in place of the tiled pattern.
        /// </summary>
        byte threshold;

        public ToolboxManager(byte threshold)
        {
            this.threshold = threshold;
        }


        internal override void SplitBookmark(NodeSettings source, MemoryDesigner destination)
        {

            byte oldValue = 0x00;
            byte patternValue = 0x00;

            int destinationStride = (destination.imageWidth + 7) / 8;


            for (int i = 0; i < source.imageWidth; i++)
            {
                for (int j = 0; j < source.imageHeight; j++)
                {
                    // Values equal to the threshold count as 1: with threshold 128, a sample of
                    // 128 sets its bit and 127 leaves the destination byte untouched.
                    patternValue = (byte)(source.RemoveToolbar[i * source.imageHeight + j] >= threshold ? 0x01 : 0x00);

                    if (patternValue == 0x01)
                    {
                        oldValue = destination.RemoveToolbar[i * destinationStride + j / 8];
                        oldValue = (byte)(oldValue | patternValue << (7 - (j % 8) & 0x7));
                        destination.RemoveToolbar[i * destinationStride + j / 8] = oldValue;
                    }
                }
            }
        }

        internal override void SplitBookmark(Client source, DriveEventArgs destination)
        {

            int destinationStride = (destination.imageWidth + 7) / 8;


            byte[][] sourceImage = source.RemoveToolbar;
            byte[][] destinationImage = destination.RemoveToolbar;

            for (int i = 0; i < source.imageWidth; i++)
            {

                for (int j = 0; j < source.imageHeight; j++)
                {
                    byte patternValue = (byte)(sourceImage[i][j] >= threshold ? 0x01 : 0x00);

                    if (patternValue == 0x01)
                    {
                        byte oldValue = destinationImage[i][j / 8];
                        oldValue = (byte)(oldValue | patternValue << (7 - (j % 8) & 0x7));
                        destinationImage[i][j / 8] = oldValue;
                    }
                }
            }
        }      
    }
}
