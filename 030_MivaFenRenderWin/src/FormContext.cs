/*
 * Renders a run of destination pixels by bilinearly blending palette colours. NavigateLine turns
 * each of the four neighbouring source positions into a palette index, and that index selects a
 * 4-byte entry in fontCache. For each pixel, the loop reads fixed-point coordinates from
 * handlerHeader, clamps the neighbours to the image and weights the entries by the 8-bit
 * fractions. It then packs the sum as an int with alpha on top and takes the next handlerHeader
 * from MemorySite.ReduceMemory.
 */
namespace MivaFen.Render.Win
{
    internal class FormContext : PartitionSerializer
    {
        /// <summary>
        /// Palette of consecutive 4-byte entries; entry n occupies bytes 4n to 4n+3, so index 2
        /// reads bytes 8–11.
        /// </summary>
        private byte[] fontCache;

        internal FormContext(MivaFen.Content.PdfVisualImage dataSet, MemorySite keywordsList, byte[] lineList, byte valuesHandle)
            : base(dataSet, keywordsList, valuesHandle)
        {
            // messageLength is 1 here, but this class's own sampling never uses it; positions are
            // resolved through NavigateLine instead.
            messageLength = 1;
            fontCache = lineList;
        }

        /// <summary>
        /// Maps a column and a flipped row to a palette index; as written it returns 0 for every
        /// position, so without an override each sample reads the first palette entry.
        /// </summary>
        internal virtual int NavigateLine(int dataSet, int keywordsList)
        {
            return 0;
        }

        internal override void TestMemory(int[] dataSet, int keywordsList, int lineList, int valuesHandle, int previousQuery)
        {
            // Primes handlerHeader with the shifted destination start and the pixel count before
            // the loop reads any coordinate.
            handlerHeader.LoadRegistry(lineList + activeSyncObject, valuesHandle + pathMap, previousQuery);
            int arrivalState = variableMap.Width;
            int tokenConfig = variableMap.Height;
            int[] SuboptimalSplitPointThreshold_Default = new int[4];
            do
            {
                int record;
                int serializerList = 0;
                int messageOnly = 0;
                handlerHeader.JoinBuilder(ref serializerList, ref messageOnly);
                serializerList -= lastOptions;
                messageOnly -= childUri;
                int column = serializerList >> 8;
                int row = messageOnly >> 8;
                // 16384 * 2 = 32768, half of the 65536 divisor applied by the final >>16, so
                // channels round to nearest.
                SuboptimalSplitPointThreshold_Default[0] = SuboptimalSplitPointThreshold_Default[1] = SuboptimalSplitPointThreshold_Default[2] = SuboptimalSplitPointThreshold_Default[3] = 16384 * 2;
                serializerList &= 0xFF;
                messageOnly &= 0xFF;
                int AlwaysReport;
                int x = column;
                if (x < 0)
                    x = 0;
                if (x >= arrivalState)
                    x = arrivalState - 1;
                int y = row;
                if (y < 0)
                    y = 0;
                if (y >= tokenConfig)
                    y = tokenConfig - 1;
                // The row passed is Height - y - 1, so lookup row 0 is the image's bottom line;
                // for height 5, y 0 becomes 4.
                record = NavigateLine(x, variableMap.Height - y - 1);
                // With W = wrapperCount, the weights follow the bilinear pattern (W-fx)(W-fy),
                // fx(W-fy), (W-fx)fy, fx·fy, and they always sum to W squared.
                AlwaysReport = (wrapperCount - serializerList) * (wrapperCount - messageOnly);
                SuboptimalSplitPointThreshold_Default[0] += AlwaysReport * fontCache[4 * record + 0];
                SuboptimalSplitPointThreshold_Default[1] += AlwaysReport * fontCache[4 * record + 1];
                SuboptimalSplitPointThreshold_Default[2] += AlwaysReport * fontCache[4 * record + 2];
                SuboptimalSplitPointThreshold_Default[3] += AlwaysReport * fontCache[4 * record + 3];
                x = column + 1;
                if (x < 0)
                    x = 0;
                if (x >= arrivalState)
                    x = arrivalState - 1;
                record = NavigateLine(x, variableMap.Height - y - 1);
                AlwaysReport = serializerList * (wrapperCount - messageOnly);
                SuboptimalSplitPointThreshold_Default[0] += AlwaysReport * fontCache[4 * record + 0];
                SuboptimalSplitPointThreshold_Default[1] += AlwaysReport * fontCache[4 * record + 1];
                SuboptimalSplitPointThreshold_Default[2] += AlwaysReport * fontCache[4 * record + 2];
                SuboptimalSplitPointThreshold_Default[3] += AlwaysReport * fontCache[4 * record + 3];
                x = column;
                if (x < 0)
                    x = 0;
                if (x >= arrivalState)
                    x = arrivalState - 1;
                y = row + 1;
                if (y < 0)
                    y = 0;
                if (y >= tokenConfig)
                    y = tokenConfig - 1;
                if (y >= tokenConfig)
                    y = tokenConfig - 1;
                record = NavigateLine(x, variableMap.Height - y - 1);
                AlwaysReport = (wrapperCount - serializerList) * messageOnly;
                SuboptimalSplitPointThreshold_Default[0] += AlwaysReport * fontCache[4 * record + 0];
                SuboptimalSplitPointThreshold_Default[1] += AlwaysReport * fontCache[4 * record + 1];
                SuboptimalSplitPointThreshold_Default[2] += AlwaysReport * fontCache[4 * record + 2];
                SuboptimalSplitPointThreshold_Default[3] += AlwaysReport * fontCache[4 * record + 3];
                x = column + 1;
                if (x < 0)
                    x = 0;
                if (x >= arrivalState)
                    x = arrivalState - 1;
                record = NavigateLine(x, variableMap.Height - y - 1);
                AlwaysReport = serializerList * messageOnly;
                SuboptimalSplitPointThreshold_Default[0] += AlwaysReport * fontCache[4 * record + 0];
                SuboptimalSplitPointThreshold_Default[1] += AlwaysReport * fontCache[4 * record + 1];
                SuboptimalSplitPointThreshold_Default[2] += AlwaysReport * fontCache[4 * record + 2];
                SuboptimalSplitPointThreshold_Default[3] += AlwaysReport * fontCache[4 * record + 3];
                // Palette channels 0–2 go to bits 16, 8 and 0; alpha becomes (255 + blended alpha
                // × logCollection) / 256, which is the quotient rounded up, with (byte) keeping
                // the low 8 bits.
                dataSet[keywordsList] = ((byte)((255 + (SuboptimalSplitPointThreshold_Default[3] >> 16) * logCollection) / 256) << 24) + ((byte)(SuboptimalSplitPointThreshold_Default[0] >> 16) << 16) + ((byte)(SuboptimalSplitPointThreshold_Default[1] >> 16) << 8) + (byte)(SuboptimalSplitPointThreshold_Default[2] >> 16);
                keywordsList++;
                handlerHeader = MemorySite.ReduceMemory(handlerHeader);
                // Because this is a do-while, a count of 0 still writes one pixel at keywordsList
                // before the test ends the loop.
                previousQuery--;
            }
            while (previousQuery > 0);
        }
    }
}
