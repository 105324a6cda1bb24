/*
 * Resamples a paletted image into packed ARGB pixels using a weighted window of source samples.
 * FormatSelection walks a run of output pixels and asks keywordsEnabled for each pixel's source
 * position in 8.8 fixed point. It then sums the 4-byte palette entries of every source sample in
 * the filter window, weighting each by two entries of the filter's weight table. CloseSymbol
 * supplies the palette index for a source column and row. Here it always returns 0, so subclasses
 * must override it to read real image data.
 */
namespace SeldaZo
{
    using MivaFen.Content;
    using MivaFen.Core;

    internal class AspectQueue : ToolboxResolver
    {
        /// <summary>
        /// First strip of the image stream, captured in the constructor; DockingPaneEventArgs reads
        /// its packed bits from here.
        /// </summary>
        protected byte[] userDataHeader;
        protected int variableHandle;
        protected int categoryAvailable;
        protected byte[] handlerList;
        /// <summary>
        /// Right shift applied to the product of a row weight and a column weight; 0x2000 is half
        /// of 1 &lt;&lt; 14, so (a * b + 0x2000) &gt;&gt; 14 rounds to nearest.
        /// </summary>
        protected int currentPropStore
            = 14;
        internal AspectQueue(PdfVisualImage image, DomainDesigner designer, NodeFactory filter, byte[] palette, byte alpha)
            : base(image, designer, filter, alpha)
        {
            messageCache = 1;
            // Palette entries are 4 bytes each, and entry n starts at n * 4; the fourth byte is
            // treated as alpha.
            handlerList = palette;
            variableHandle = image.Width;
            categoryAvailable = image.Height;
            userDataHeader = (image.ImageStream as PdfImageStream).Strips[0];
        }

        /// <summary>
        /// Base hook that always yields palette index 0; derived readers return the index stored at
        /// (x, y).
        /// </summary>
        internal virtual int CloseSymbol(int x, int y)
        {
            return 0;
        }

        /// <summary>
        /// Empty hook; DockingPaneEventArgs overrides it to copy a block of samples into a buffer.
        /// </summary>
        internal virtual void InsertConfig(int x, int y, int width, int height, byte[] buffer)
        {
        }

        internal override void FormatSelection(int[] pixels, int offset, int x, int y, int count)
        {
            keywordsEnabled.DetachTextFile(x + cancelCollection, y + nextCancel, count);
            int[] channels = new int[4];
            int index = 0;
            uint radius = userDataList.DeleteActivator;
            // Weight-table indices run from a start value up to this limit, which bounds how many
            // source columns and rows the window spans.
            int limit = (int)radius << 8;
            // Half the filter footprint in 8.8 source units; nextLock is the horizontal scale
            // times 256, set by ToolboxResolver.BatchBuildVector.
            int offsetX = (int)radius * nextLock >> 1;
            int offsetY = (int)radius * messageLength >> 1;
            short[] weights = userDataList.UnregisterDomain;
            do
            {
                keywordsEnabled.RebuildGroup(ref x, ref y);
                x += lastManager - offsetX;
                y += queryInstance - offsetY;
                // Each accumulator starts at 0x2000 rather than 0, and this bias is included in
                // the sum later divided by total.
                channels[0] = channels[1] = channels[2] = channels[3] = 0x2000;
                int top = y >> 8;
                // Inverts the sub-pixel fraction and scales it by the per-row step. For example,
                // with y & 255 = 0 and versionHeader = 128 (scale 2), this gives 255 * 128 >> 8 =
                // 127.
                int weightY = (255 - (y & 255)) * versionHeader >> 8;
                int total = 0;
                int left = x >> 8;
                int weightX = (255 - (x & 255)) * containerHeader >> 8;
                int startWeightX = weightX;
                // Rows are mirrored: requested row 0 reads stored row categoryAvailable - 1.
                index = CloseSymbol(left, categoryAvailable - top - 1);
                int column = left;
                int row = top;
                while (true)
                {
                    int rowWeight = weights[weightY];
                    weightX = startWeightX;
                    while (true)
                    {
                        int weight = rowWeight * weights[weightX] + 0x2000 >> currentPropStore;
                        channels[0] += handlerList[(index * 4) + 0] * weight;
                        channels[1] += handlerList[(index * 4) + 1] * weight;
                        channels[2] += handlerList[(index * 4) + 2] * weight;
                        channels[3] += handlerList[(index * 4) + 3] * weight;
                        total += weight;
                        weightX += containerHeader;
                        // Each source column advances the weight index by containerHeader, and the
                        // row of samples ends once the index reaches limit.
                        if (weightX >= limit)
                        {
                            break;
                        }

                        column++;
                        index = CloseSymbol(column, categoryAvailable - row - 1);
                    }

                    weightY += versionHeader;
                    if (weightY >= limit)
                    {
                        break;
                    }

                    column = left;
                    row++;
                    index = CloseSymbol(column, categoryAvailable - row - 1);
                }

                channels[0] /= total;
                channels[1] /= total;
                channels[2] /= total;
                channels[3] /= total;
                if (channels[0] < 0)
                {
                    channels[0] = 0;
                }

                if (channels[1] < 0)
                {
                    channels[1] = 0;
                }

                if (channels[2] < 0)
                {
                    channels[2] = 0;
                }

                if (channels[3] < 0)
                {
                    channels[3] = 0;
                }

                // Alpha is clamped before scaling by currentLine, so the product stays within 255
                // * currentLine.
                if (channels[3] > 255)
                {
                    channels[3] = 255;
                }

                // Scales alpha by currentLine with rounding up. For example, 255 with currentLine
                // 128 gives (32640 + 255) >> 8 = 128.
                channels[3] = ((channels[3] * currentLine) + 255) >> 8;
                if (channels[0] > 255)
                {
                    channels[0] = 255;
                }

                if (channels[1] > 255)
                {
                    channels[1] = 255;
                }

                if (channels[2] > 255)
                {
                    channels[2] = 255;
                }

                // Packs alpha into bits 24–31 and palette bytes 0, 1 and 2 into bits 16–23, 8–15
                // and 0–7.
                channels[0] = (channels[3] << 24) + (channels[0] << 16) + (channels[1] << 8) + channels[2];
                pixels[offset] = channels[0];
                offset++;
                // Moves the coordinate source on to the next output pixel; the returned object
                // replaces the current one.
                keywordsEnabled = DomainDesigner.ProcessBookmark(keywordsEnabled);
                count--;
            } while (count > 0);
        }
    }
}
