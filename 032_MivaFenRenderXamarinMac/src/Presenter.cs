/*
 * Samples pixel colours for two image kinds through subclasses of ConditionProvider and
 * NetworkCollection. DialogSite reads a strip with three bytes per pixel and fills a run of packed
 * 32-bit pixels by blending the four source pixels around each position that nextHandler yields.
 * ProcessResolver returns one entry per pixel, with coordinates clamped to the image bounds.
 */
using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class DialogSite : ConditionProvider
    {
        internal DialogSite(PdfVisualImage dataAvailable, MethodSettings wrapperEnabled, byte timerList) : base(dataAvailable, wrapperEnabled, timerList)
        {
            containerList = 3;
        }

        /// <summary>
        /// Writes variableCollection pixels into dataAvailable, starting at index wrapperEnabled.
        /// Because this is a do-while loop, one pixel is written even when the count is zero or
        /// negative.
        /// </summary>
        internal override void CheckForm(int[] dataAvailable, int wrapperEnabled, int timerList, int syncObjectCollection,
            int variableCollection)
        {
            // Hands nextHandler the run start, offset by nextData and rootData, together with the
            // run length before stepping begins.
            nextHandler.CleanAspect(timerList + nextData, syncObjectCollection + rootData, variableCollection);
            var sourceStrip = (valuesInstance.ImageStream as PdfImageStream).Strips[0];
            var width = valuesInstance.Width;
            var height = valuesInstance.Height;
            int[] channelGroup = new int[3];
            do
            {
                int cIndex;
                int clusterAddress = 0;
                int offset = 0;
                // BuildLine yields coordinates with eight fractional bits. After captionMap and
                // dataMap are removed, the upper bits pick the pixel and the low byte is the blend
                // fraction, so 832 (0x340) gives column 3 with fraction 64.
                nextHandler.BuildLine(ref clusterAddress, ref offset);
                clusterAddress -= captionMap;
                offset -= dataMap;
                int colIndex = clusterAddress >> 8;
                int rowIndex = offset >> 8;
                // Each channel starts at 32768, half of the 65536 divided out by the final shift,
                // so the shift rounds to nearest instead of truncating.
                channelGroup[0] = channelGroup[1] = channelGroup[2] = 32768;
                clusterAddress = clusterAddress & 255;
                offset = offset & 255;
                int areaSize;
                // Neighbour coordinates are clamped to the image, so positions outside it repeat
                // the edge pixel.
                int col = colIndex;
                if (col < 0)
                {
                    col = 0;
                }
                if (col >= width)
                {
                    col = width - 1;
                }
                int row = rowIndex;
                if (row < 0)
                {
                    row = 0;
                }
                if (row >= height)
                {
                    row = height - 1;
                }
                // Rows are read bottom-up: row 0 maps to the last row of the strip, and
                // containerList is the byte stride per pixel.
                cIndex = ((valuesInstance.Height - row - 1) * width + col) * containerList;

                // The four weights (this pixel, the next column, the next row, then both) sum to
                // outputLength squared. Each weight shrinks as the fraction moves away from its
                // corner.
                areaSize = (outputLength - clusterAddress) * (outputLength - offset);
                channelGroup[0] += areaSize * sourceStrip[cIndex++];
                channelGroup[1] += areaSize * sourceStrip[cIndex++];
                channelGroup[2] += areaSize * sourceStrip[cIndex];

                col = colIndex + 1;
                if (col < 0)
                {
                    col = 0;
                }
                if (col >= width)
                {
                    col = width - 1;
                }
                cIndex = ((valuesInstance.Height - row - 1) * width + col) * containerList;
                areaSize = clusterAddress * (outputLength - offset);
                channelGroup[0] += areaSize * sourceStrip[cIndex++];
                channelGroup[1] += areaSize * sourceStrip[cIndex++];
                channelGroup[2] += areaSize * sourceStrip[cIndex];

                col = colIndex;
                if (col < 0)
                {
                    col = 0;
                }
                if (col >= width)
                {
                    col = width - 1;
                }
                // The last corner reuses this clamped next row and changes only the column.
                row = rowIndex + 1;
                if (row < 0)
                {
                    row = 0;
                }
                if (row >= height)
                {
                    row = height - 1;
                }
                if (row >= height)
                {
                    row = height - 1;
                }
                cIndex = ((valuesInstance.Height - row - 1) * width + col) * containerList;
                areaSize = (outputLength - clusterAddress) * offset;
                channelGroup[0] += areaSize * sourceStrip[cIndex++];
                channelGroup[1] += areaSize * sourceStrip[cIndex++];
                channelGroup[2] += areaSize * sourceStrip[cIndex];

                col = colIndex + 1;
                if (col < 0)
                {
                    col = 0;
                }
                if (col >= width)
                {
                    col = width - 1;
                }
                cIndex = ((valuesInstance.Height - row - 1) * width + col) * containerList;
                areaSize = clusterAddress * offset;
                channelGroup[0] += areaSize * sourceStrip[cIndex++];
                channelGroup[1] += areaSize * sourceStrip[cIndex++];
                channelGroup[2] += areaSize * sourceStrip[cIndex];

                // Puts currentContainer in the top byte and the three rounded channel sums in the
                // lower bytes, in strip order.
                dataAvailable[wrapperEnabled] = (currentContainer << 24) +
                                   ((channelGroup[0] >> 16) << 16) + ((channelGroup[1] >> 16) << 8) +
                                    (channelGroup[2] >> 16);
                wrapperEnabled++;

                // Replaces nextHandler with what MethodSettings.ExtractDisk returns, so the next
                // iteration samples from that handler.
                nextHandler = MethodSettings.ExtractDisk(nextHandler);
                variableCollection--;
            }
            while (variableCollection > 0);
        }
    }

    /// <summary>
    /// Uses containerList 1, one entry per pixel, and passes the image palette to the base.
    /// </summary>
    internal class ProcessResolver : NetworkCollection
    {
        internal ProcessResolver(PdfVisualImage dataAvailable, MethodSettings wrapperEnabled, DiskProvider timerList,
            byte syncObjectCollection) : base(dataAvailable, wrapperEnabled, timerList,
            dataAvailable.Palette, syncObjectCollection)
        {
            containerList = 1;
        }

        /// <summary>
        /// Clamps x to 0..messageEnabled-1 and y to 0..sessionCollection-1, then reads fontHeader
        /// row-major with valuesInstance.Width as stride, top row first, unlike DialogSite. For
        /// example, (-5, 2) reads fontHeader[2 * Width].
        /// </summary>
        internal override int ShowReference(int dataAvailable, int wrapperEnabled)
        {
            if (dataAvailable < 0)
            {
                dataAvailable = 0;
            }
            if (dataAvailable >= messageEnabled)
            {
                dataAvailable = messageEnabled - 1;
            }
            if (wrapperEnabled < 0)
            {
                wrapperEnabled = 0;
            }
            if (wrapperEnabled >= sessionCollection)
            {
                wrapperEnabled = sessionCollection - 1;
            }
            return fontHeader[wrapperEnabled * valuesInstance.Width + dataAvailable];
        }
    }
}
