/*
 * Renders a run of destination pixels by bilinear sampling of a 3-byte-per-pixel image held
 * bottom-up in the first strip of its stream. Each pass reads fixed-point coordinates from
 * handlerHeader, blends the four edge-clamped neighbours, writes one packed int and takes the next
 * handlerHeader from MemorySite.ReduceMemory. The source has no alpha byte, so every output pixel
 * gets logCollection as its alpha.
 */
namespace MivaFen.Render.Win
{
    internal class TemplateStream : PartitionSerializer
    {
        internal TemplateStream(MivaFen.Content.PdfVisualImage dataSet, MemorySite keywordsList, byte lineList)
            : base(dataSet, keywordsList, lineList)
        {
            // Three bytes per source pixel; the texel index below multiplies by this.
            messageLength = 3;
        }

        internal override void TestMemory(int[] dataSet, int keywordsList, int lineList, int valuesHandle, int previousQuery)
        {
            handlerHeader.LoadRegistry(lineList + activeSyncObject, valuesHandle + pathMap, previousQuery);
            // Only Strips[0] is indexed, so it must hold Width × Height × 3 bytes; a stream that
            // is not a PdfImageStream makes the as-cast null.
            byte[] maximumGroupSize = (variableMap.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
            int requiredTail = variableMap.Width;
            int len = variableMap.Height;
            int[] dstAlways = new int[3];

            do
            {
                int messageBus;
                int segmentState = 0;
                int groupOption = 0;
                handlerHeader.JoinBuilder(ref segmentState, ref groupOption);
                segmentState -= lastOptions;
                groupOption -= childUri;
                // The upper bits select the texel and the low 8 bits give the blend fraction:
                // 0x0280 yields column 2 and fraction 128, an even split between columns 2 and 3.
                int column = segmentState >> 8;
                int row = groupOption >> 8;
                // 32768 is half of the 65536 divided out by >>16, so each channel rounds to
                // nearest.
                dstAlways[0] = dstAlways[1] = dstAlways[2] = (int)(128 << 8);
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
                // In the bottom-up layout, with width 4 and height 3, texel (1, 0) starts at
                // ((3-0-1)*4+1)*3 = 27.
                messageBus = ((variableMap.Height - y - 1) * requiredTail + x) * messageLength;
                reciprocalCount = (wrapperCount - segmentState) * (wrapperCount - groupOption);
                dstAlways[0] += reciprocalCount * maximumGroupSize[messageBus++];
                dstAlways[1] += reciprocalCount * maximumGroupSize[messageBus++];
                dstAlways[2] += reciprocalCount * maximumGroupSize[messageBus];
                // Clamping makes the right-hand neighbour repeat the last column when column + 1
                // reaches the width.
                x = column + 1;
                if (x < 0)
                    x = 0;
                if (x >= requiredTail)
                    x = requiredTail - 1;
                messageBus = ((variableMap.Height - y - 1) * requiredTail + x) * messageLength;
                reciprocalCount = segmentState * (wrapperCount - groupOption);
                dstAlways[0] += reciprocalCount * maximumGroupSize[messageBus++];
                dstAlways[1] += reciprocalCount * maximumGroupSize[messageBus++];
                dstAlways[2] += reciprocalCount * maximumGroupSize[messageBus];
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
                dstAlways[0] += reciprocalCount * maximumGroupSize[messageBus++];
                dstAlways[1] += reciprocalCount * maximumGroupSize[messageBus++];
                dstAlways[2] += reciprocalCount * maximumGroupSize[messageBus];
                x = column + 1;
                if (x < 0)
                    x = 0;
                if (x >= requiredTail)
                    x = requiredTail - 1;
                messageBus = ((variableMap.Height - y - 1) * requiredTail + x) * messageLength;
                reciprocalCount = segmentState * groupOption;
                dstAlways[0] += reciprocalCount * maximumGroupSize[messageBus++];
                dstAlways[1] += reciprocalCount * maximumGroupSize[messageBus++];
                dstAlways[2] += reciprocalCount * maximumGroupSize[messageBus];
                // Alpha comes straight from logCollection in bits 24–31, and channels 0, 1 and 2
                // fill bits 16, 8 and 0.
                dataSet[keywordsList] = (logCollection << 24) + (((byte)(dstAlways[0] >> 16)) << 16) + (((byte)(dstAlways[1] >> 16)) << 8) + ((byte)(dstAlways[2] >> 16));
                keywordsList++;
                handlerHeader = MemorySite.ReduceMemory(handlerHeader);
                // Because this is a do-while, one pixel is written even for a count of 0.
                previousQuery--;
            }
            while (previousQuery > 0);
        }
    }
}
