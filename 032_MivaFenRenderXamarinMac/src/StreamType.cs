/*
 * Resamples an indexed image through a separable filter into packed ARGB pixels. The constructor
 * caches the image size, the first strip's bytes and the palette. For each output pixel along a
 * span, JoinDomain sums palette colours under the GroupEditor weights, using the steps from
 * XmlFileStream.FindPartition. ReduceTemplate supplies each source pixel's palette index and here
 * returns 0.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class StreamType : XmlFileStream
    {
        protected byte[] currentLog;
        protected int firstCancel;
        protected int nameHeader;
        protected byte[] wrapper;
        protected int namesList = 14;

        internal StreamType(PdfVisualImage image, VectorSerializer interpolator, GroupEditor filter, byte[] colors, byte alpha) : base(image, interpolator, filter, alpha)
        {
            currentUri = 1;
            wrapper = colors;

            firstCancel = image.Width;
            nameHeader = image.Height;
            currentLog = (image.ImageStream as PdfImageStream).Strips[0];
        }

        internal virtual int ReduceTemplate(int x, int y)
        {
            return 0;
        }

        internal virtual void UnregisterQueue(int x, int y, int width, int height, byte[] buffer)
        {
        }

        internal override void JoinDomain(int[] span, int offset, int x, int y, int length)
        {
            messageCount.FreeForm(x + nodeInitialized, y + wrapperAvailable, length);

            int[] colorCmp = new int[4];

            int colorIndex = 0;

            uint diameter = lastFilter.UncheckView;
            int filterScale = (int) diameter << 8;
            // Position of the filter's first tap in 1/256-pixel units: half the filter width at
            // the current scale.
            int xIntStart = ((int)diameter*variable) >> 1;
            int yIntStart = ((int)diameter*namesID) >> 1;

            short[] weights = lastFilter.SortMethod;

            // The body runs before length is tested, so at least one pixel is always written.
            do
            {
                messageCount.ListAssistant(ref x, ref y);
                x += manager - xIntStart;
                y += handlerEnabled - yIntStart;

                // Accumulators start at 8192, half the 16384 weight scale, which rounds the
                // division when the weights sum to about 16384.
                colorCmp[0] = colorCmp[1] = colorCmp[2] = colorCmp[3] = 8192;
                int yLow = y >> 8;
                // The starting weight index comes from the subpixel fraction and is stepped by
                // 256/scale until it reaches diameter·256. With scale 1, diameter 2 and fraction 0
                // the indices are 255 and 511, so two taps.
                int yWeightIndex = (255 - (y & 255))*nodeDisposed >> 8;
                int totalWeight = 0;
                int xLow = x >> 8;
                int xWeightIndex = (255 - (x & 255))*captionHandle >> 8;
                int xWeightIndexStart = xWeightIndex;
                // Source rows are mirrored (nameHeader - y - 1) before lookup.
                colorIndex = ReduceTemplate(xLow, nameHeader - yLow - 1);

                int currX = xLow;
                int currY = yLow;
                do
                {
                    int weightY = weights[yWeightIndex];
                    xWeightIndex = xWeightIndexStart;
                    do
                    {
                        // Brings the product of row and column weights back to the 14-bit scale,
                        // rounded.
                        int weight = (weightY*weights[xWeightIndex] + (1 << 13)) >> namesList;
                        colorCmp[0] += wrapper[colorIndex*4]*weight;
                        colorCmp[1] += wrapper[colorIndex*4 + 1]*weight;
                        colorCmp[2] += wrapper[colorIndex*4 + 2]*weight;
                        colorCmp[3] += wrapper[colorIndex*4 + 3]*weight;
                        totalWeight += weight;
                        xWeightIndex += captionHandle;
                        if (xWeightIndex >= filterScale) break;
                        currX++;
                        colorIndex = ReduceTemplate(currX, nameHeader - currY - 1);
                    } while (true);
                    yWeightIndex += nodeDisposed;
                    if (yWeightIndex >= filterScale) break;
                    currX = xLow;
                    currY++;
                    colorIndex = ReduceTemplate(currX, nameHeader - currY - 1);
                } while (true);

                colorCmp[0] /= totalWeight;
                colorCmp[1] /= totalWeight;
                colorCmp[2] /= totalWeight;
                colorCmp[3] /= totalWeight;

                if (colorCmp[0] < 0) colorCmp[0] = 0;
                if (colorCmp[1] < 0) colorCmp[1] = 0;
                if (colorCmp[2] < 0) colorCmp[2] = 0;
                if (colorCmp[3] < 0) colorCmp[3] = 0;
                if (colorCmp[3] > 255) colorCmp[3] = 255;

                // Applies the constant alpha: 255 with alpha 255 gives (255·255 + 255) >> 8 = 255,
                // and 0 stays 0.
                colorCmp[3] = (colorCmp[3]*lineSet + 255) >> 8;

                if (colorCmp[0] > 255) colorCmp[0] = 255;
                if (colorCmp[1] > 255) colorCmp[1] = 255;
                if (colorCmp[2] > 255) colorCmp[2] = 255;

                // Palette channel 3 goes to the top byte, then channels 0, 1 and 2.
                span[offset] = (colorCmp[3] << 24) + (colorCmp[0] << 16) + (colorCmp[1] << 8) +
                               colorCmp[2];
                offset++;
                messageCount = VectorSerializer.HideEmulator(messageCount);
                length--;
            } while (length > 0);
        }
    }
}
