/*
 * Fills a span of ARGB pixels by resampling a 24-bit RGB image with a separable kernel taken from
 * the filter object in idPosition. Each output pixel sums the source pixels under the kernel
 * footprint, weighting each by the product of a row coefficient and a column coefficient. It then
 * divides by the total weight applied, clamps to 0..255 and packs the result with an
 * opacity-derived alpha. The interpolator supplies each position in 1/256 units and is advanced
 * after each pixel.
 */
using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Android
{
    internal class ConditionLayout : StreamService
    {
        protected byte[] handlerAvailable = null;
        protected int activeReason = 0;
        protected int messageID = 0;
        protected int previousSession = 14;

        internal ConditionLayout(PdfVisualImage image, AspectSet interpolator, ProcessStream filter, byte opacity)
            : base(image, interpolator, filter, opacity)
        {
            // Three bytes per pixel. Width, height and strip bytes are cached here for the
            // per-pixel loop.
            wrapperInitialized = 3;
            activeReason = image.Width;
            messageID = image.Height;
            handlerAvailable = (image.ImageStream as PdfImageStream).Strips[0];
        }

        internal override void PublishDirectory(int[] buffer, int offset, int outputX, int outputY, int count)
        {
            childUserData.ViewServer(outputX + reasonEnabled, outputY + nextWrapper, count);
            int[] processes = new int[3];
            int index = 0;
            int divByPrecision = (int)idPosition.ExtractSelection;
            // Kernel extent in 1/256 units; the row and column loops stop once their kernel offset
            // reaches it.
            int precisionMul = (divByPrecision << 8);

            // Half the extent, scaled by activeOptions for x and sessionDisposed for y, is shifted
            // out of each position so the footprint starts before the sample point rather than at
            // it.
            int selectionFactor = (divByPrecision * activeOptions) >> 1;
            int surroundingFactor = (divByPrecision * sessionDisposed) >> 1;

            var filterKernel = idPosition.DisposeStub;

            do
            {
                childUserData.CheckBookmark(ref outputX, ref outputY);
                outputX += uriHeader - selectionFactor;
                outputY += propStorePosition - surroundingFactor;

                processes[0] = processes[1] = processes[2] = 8192;

                // calculate color
                int inty = (outputY >> 8);
                // Starting kernel offset for the first row is the inverted y fraction scaled by
                // dataList. Rows are then visited at borderOfset, borderOfset + dataList, and so
                // on, while the offset stays below precisionMul.
                int borderOfset = ((255 - (outputY & 255)) * dataList >> 8);

                int kernelIndex = 0;
                int intx = (outputX >> 8);
                int by = ((255 - (outputX & 255)) * keywordsSet >> 8);

                int restBorderOfset = by;

                int sensorPut = intx;
                int sensorSet = inty;
                while (true)
                {
                    int y = sensorSet;

                    if (y < 0)
                        y = 0;
                    else if (y >= messageID)
                        y = messageID - 1;

                    // One row coefficient, reused for every column of that row; by is reset from
                    // restBorderOfset at the start of each row.
                    int kernelCoeff = filterKernel[borderOfset];

                    by = restBorderOfset;
                    while (true)
                    {
                        int x = sensorPut;
                        if (x < 0)
                            x = 0;
                        else if (x >= activeReason)
                            x = activeReason - 1;

                        index = (((messageID - y - 1) * activeReason + x) * wrapperInitialized);

                        // The product of the row and column coefficients is rounded by adding 8192
                        // (half of 2^14), then shifted down by previousSession, which is 14.
                        int filterCoeff = (int)((kernelCoeff * filterKernel[by] + 8192) >> previousSession);

                        processes[0] += handlerAvailable[index + 0] * filterCoeff;
                        processes[1] += handlerAvailable[index + 1] * filterCoeff;
                        processes[2] += handlerAvailable[index + 2] * filterCoeff;

                        // Accumulates the total weight actually applied, used below to normalise,
                        // so the result is a weighted average whatever the tapped coefficients sum
                        // to.
                        kernelIndex += (int)filterCoeff;
                        by += keywordsSet;
                        if (by >= precisionMul)
                            break;
                        sensorPut++;
                    }
                    borderOfset += dataList;
                    if (borderOfset >= precisionMul)
                        break;
                    sensorPut = intx;
                    sensorSet++;
                }

                processes[0] /= kernelIndex;
                processes[1] /= kernelIndex;
                processes[2] /= kernelIndex;

                // clips color
                if (processes[0] < 0)
                    processes[0] = 0;
                if (processes[1] < 0)
                    processes[1] = 0;
                if (processes[2] < 0)
                    processes[2] = 0;
                if (processes[0] > 255)
                    processes[0] = 255;
                if (processes[1] > 255)
                    processes[1] = 255;
                if (processes[2] > 255)
                    processes[2] = 255;

                // apply opacity and encode color's alpha
                buffer[offset] =
                    (((((255 * categoryInitialized + 255) >> 8) << 24) +
                    (processes[0] << 16) +
                    (processes[1] << 8) +
                    (processes[2] << 0)));

                // The pixel just written has alpha (255 * opacity + 255) >> 8. Opacity 255 gives
                // 65280 >> 8 = 255, 128 gives 32895 >> 8 = 128, and 0 gives 0.
                offset++;

                childUserData = AspectSet.OpenImage(childUserData);

            } while (--count > 0);
        }
    }
}
