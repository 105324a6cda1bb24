/*
 * Renders a run of destination pixels by bilinear sampling of a 4-byte-per-pixel image held
 * bottom-up in the first strip of its stream, packing each result into an int with alpha in the
 * top byte. For each pixel, TestMemory reads fixed-point source coordinates from handlerHeader,
 * blends the four edge-clamped neighbours, then takes the next handlerHeader from
 * MemorySite.ReduceMemory. When a second PartitionSerializer is supplied, that sampler first
 * renders the same span into a scratch buffer, and its low bytes then replace the alpha of each
 * output pixel.
 */
namespace MivaFen.Render.Win
{
    internal class EmulatorInfo : PartitionSerializer
    {
        /// <summary>
        /// Optional second sampler used as an alpha mask; null skips the masking pass.
        /// </summary>
        private PartitionSerializer previousQuery;

        internal EmulatorInfo(MivaFen.Content.PdfVisualImage dataSet, MemorySite keywordsList, byte lineList, PartitionSerializer valuesHandle)
            : base(dataSet, keywordsList, lineList)
        {
            // Four bytes per source pixel, with alpha at offset 3; the texel index below
            // multiplies by this.
            messageLength = 4;
            previousQuery = valuesHandle;
        }

        internal override void TestMemory(int[] dataSet, int keywordsList, int lineList, int valuesHandle, int previousQuery)
        {
            // Primes handlerHeader with the destination start, shifted by activeSyncObject and
            // pathMap, and with the pixel count, before any coordinate is read.
            handlerHeader.LoadRegistry(lineList + activeSyncObject, valuesHandle + pathMap, previousQuery);
            // Only Strips[0] is indexed, so the whole image must sit in that one strip; a stream
            // that is not a PdfImageStream makes the as-cast null and the indexing throw.
            byte[] maximumGroupSize = (variableMap.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
            int requiredTail = variableMap.Width;
            int len = variableMap.Height;
            int[] dstAlways = new int[4];
            // Scratch buffer with one int per pixel, filled by the mask sampler; a negative count
            // throws here.
            int[] lastSplitPoint = new int[previousQuery];
            int messageBus;
            int firstIndex = keywordsList;

            if (this.previousQuery != null)
            {
                // The mask runs with the same coordinates and count, but writes from index 0 of
                // the scratch buffer instead of into the caller's array.
                this.previousQuery.TestMemory(lastSplitPoint, 0, lineList, valuesHandle, previousQuery);
            }

            do
            {
                int segmentState = 0;
                int groupOption = 0;
                handlerHeader.JoinBuilder(ref segmentState, ref groupOption);
                segmentState -= lastOptions;
                groupOption -= childUri;
                // Coordinates carry 8 fraction bits: 0x0340 gives column 3 and fraction 64; the
                // shift is arithmetic, so -100 gives column -1 and fraction 156, and the clamp
                // then pins the texel to 0.
                int column = segmentState >> 8;
                int row = groupOption >> 8;
                // Each accumulator starts at 32768, half of the 65536 that the final >>16 divides
                // by, so channels round to nearest instead of truncating.
                dstAlways[0] = dstAlways[1] = dstAlways[2] = dstAlways[3] = (int)(128 << 8);
                segmentState &= 0xFF;
                groupOption &= 0xFF;
                int reciprocalCount;
                int x = column;
                if (x < 0)
                    x = 0;
                if (x >= requiredTail)
                    x = requiredTail - 1;
                int y = row;
                if (y < 0)
                    y = 0;
                if (y >= len)
                    y = len - 1;
                // Rows are flipped for the bottom-up layout: width 10, height 5, x 2, y 0 gives
                // ((5-0-1)*10+2)*4 = 168.
                messageBus = ((variableMap.Height - y - 1) * requiredTail + x) * messageLength;
                // The four corner weights always add up to wrapperCount squared, whatever the
                // fractions.
                reciprocalCount = (wrapperCount - segmentState) * (wrapperCount - groupOption);

                // A texel whose alpha byte is 0 adds a full 255 to channels 0–2 and nothing to
                // alpha, so fully transparent source pixels blend in as white.
                if (maximumGroupSize[messageBus + 3] == 0)
                {
                    dstAlways[0] += reciprocalCount * 255;
                    dstAlways[1] += reciprocalCount * 255;
                    dstAlways[2] += reciprocalCount * 255;
                }
                else
                {
                    dstAlways[0] += reciprocalCount * maximumGroupSize[messageBus++];
                    dstAlways[1] += reciprocalCount * maximumGroupSize[messageBus++];
                    dstAlways[2] += reciprocalCount * maximumGroupSize[messageBus++];
                    dstAlways[3] += reciprocalCount * maximumGroupSize[messageBus];
                }

                x = column + 1;
                if (x < 0)
                    x = 0;
                if (x >= requiredTail)
                    x = requiredTail - 1;
                messageBus = ((variableMap.Height - y - 1) * requiredTail + x) * messageLength;
                reciprocalCount = segmentState * (wrapperCount - groupOption);

                if (maximumGroupSize[messageBus + 3] == 0)
                {
                    dstAlways[0] += reciprocalCount * 255;
                    dstAlways[1] += reciprocalCount * 255;
                    dstAlways[2] += reciprocalCount * 255;
                }
                else
                {
                    dstAlways[0] += reciprocalCount * maximumGroupSize[messageBus++];
                    dstAlways[1] += reciprocalCount * maximumGroupSize[messageBus++];
                    dstAlways[2] += reciprocalCount * maximumGroupSize[messageBus++];
                    dstAlways[3] += reciprocalCount * maximumGroupSize[messageBus];
                }

                x = column;
                if (x < 0)
                    x = 0;
                if (x >= requiredTail)
                    x = requiredTail - 1;
                y = row + 1;
                if (y < 0)
                    y = 0;
                if (y >= len)
                    y = len - 1;
                if (y >= len)
                    y = len - 1;
                messageBus = ((variableMap.Height - y - 1) * requiredTail + x) * messageLength;
                reciprocalCount = (wrapperCount - segmentState) * groupOption;

                if (maximumGroupSize[messageBus + 3] == 0)
                {
                    dstAlways[0] += reciprocalCount * 255;
                    dstAlways[1] += reciprocalCount * 255;
                    dstAlways[2] += reciprocalCount * 255;
                }
                else
                {
                    dstAlways[0] += reciprocalCount * maximumGroupSize[messageBus++];
                    dstAlways[1] += reciprocalCount * maximumGroupSize[messageBus++];
                    dstAlways[2] += reciprocalCount * maximumGroupSize[messageBus++];
                    dstAlways[3] += reciprocalCount * maximumGroupSize[messageBus];
                }

                x = column + 1;
                if (x < 0)
                    x = 0;
                if (x >= requiredTail)
                    x = requiredTail - 1;
                messageBus = ((variableMap.Height - y - 1) * requiredTail + x) * messageLength;
                reciprocalCount = segmentState * groupOption;

                if (maximumGroupSize[messageBus + 3] == 0)
                {
                    dstAlways[0] += reciprocalCount * 255;
                    dstAlways[1] += reciprocalCount * 255;
                    dstAlways[2] += reciprocalCount * 255;
                }
                else
                {
                    dstAlways[0] += reciprocalCount * maximumGroupSize[messageBus++];
                    dstAlways[1] += reciprocalCount * maximumGroupSize[messageBus++];
                    dstAlways[2] += reciprocalCount * maximumGroupSize[messageBus++];
                    dstAlways[3] += reciprocalCount * maximumGroupSize[messageBus];
                }

                // Alpha, scaled by logCollection/255, goes to bits 24–31, and channels 0, 1 and 2
                // go to bits 16, 8 and 0; each (byte) cast keeps only the low 8 bits.
                dataSet[keywordsList] = (((byte)((dstAlways[3] >> 16) * logCollection / 255) << 24) + (((byte)(dstAlways[0] >> 16)) << 16) + (((byte)(dstAlways[1] >> 16)) << 8) + ((byte)(dstAlways[2] >> 16)));
                keywordsList++;
                handlerHeader = MemorySite.ReduceMemory(handlerHeader);
                previousQuery--;
            }
            while (previousQuery > 0);

            if (this.previousQuery != null)
            {
                for (int i = 0; i < lastSplitPoint.Length; i++)
                {
                    // Keeps the low 24 colour bits and replaces the alpha with (mask low byte ×
                    // logCollection + 255) / 256, discarding the alpha blended above; a mask byte
                    // of 0 yields alpha 0.
                    dataSet[firstIndex + i] = (dataSet[firstIndex + i] & 16777215) + (((byte)(((lastSplitPoint[i] & 0xFF) * logCollection + 255) / 256)) << 24);
                }
            }
        }
    }
}
