/*
 * Resamples an image of three bytes per pixel into ARGB through the filter's separable weight
 * table. Each output pixel of a span is built by walking the footprint around the current source
 * position. Every tap is clamped to the image edges, and the three stored bytes are summed with
 * the tap's Q14 weight. Results are normalised by the weight sum, clamped to a byte and packed
 * with an alpha taken from the opacity byte.
 */
using MivaFen.Content;
using MivaFen.Core;
namespace MivaFen.Render.Xamarin.iOS
{
    internal class DeviceScope : LineInfo
    {
        /// <summary>
        /// Pixel bytes come from the image's first strip, while childLine and managerList hold its
        /// width and height.
        /// </summary>
        protected byte[] propStoreHandle;
        protected int childLine;
        protected int managerList;
        /// <summary>
        /// Shift for tap weights: two Q14 weights multiply to Q28 and shift back by 14.
        /// </summary>
        protected int urlInstance = 14;

        internal DeviceScope(PdfVisualImage sessionCount, OutlineSerializer activePath, RegistryHelper filterInitialized, byte parentQuery)
            : base(sessionCount, activePath, filterInitialized, parentQuery)
        {
            // Three bytes per stored pixel, used as the stride in the pixel index below.
            propStoreLength = 3;
            childLine = sessionCount.Width;
            managerList = sessionCount.Height;
            propStoreHandle = (sessionCount.ImageStream as PdfImageStream).Strips[0];
        }

        /// <summary>
        /// Writes optionsCollection pixels into sessionCount from index activePath. The loop is a
        /// do-while, so it writes at least one pixel even for a count of zero or less.
        /// </summary>
        internal override void EditGroup(int[] sessionCount, int activePath, int filterInitialized, int parentQuery, int optionsCollection)
        {
            cancelPosition.BatchBuildAction(filterInitialized + captionPosition, parentQuery + reasonToken, optionsCollection);

            int[] channels = new int[3];
            int NavigateSettings = 0;
            uint diameter = parentFilter.EnableForm;
            int limit = (int)(diameter << RegistryHelper.parentQuery);
            int offsetX = (int)(diameter * logToken) >> 1;
            int offsetY = (int)(diameter * urlSet) >> 1;
            short[] weights = parentFilter.NavigateNode;
            do
            {
                cancelPosition.OpenAddin(ref filterInitialized, ref parentQuery);
                filterInitialized += idCount - offsetX;
                parentQuery += nameList - offsetY;
                // Each channel starts at 0x2000, half of a weight sum near 0x4000, so the later
                // division rounds to nearest.
                channels[0] = channels[1] = channels[2] = 0x2000;
                int startY = parentQuery >> RegistryHelper.parentQuery;
                int weightY = ((RegistryHelper.parentFilter - (parentQuery & RegistryHelper.parentFilter)) * wrapper) >> RegistryHelper.parentQuery;
                int weightSum = 0;
                int startX = filterInitialized >> RegistryHelper.parentQuery;
                int offset = ((RegistryHelper.parentFilter - (filterInitialized & RegistryHelper.parentFilter)) * lastNames) >> RegistryHelper.parentQuery;
                int firstOffset = offset;
                int column = startX;
                int row = startY;
                int clampedX = column;
                int clampedY = row;

                while (true)
                {
                    // Out-of-range rows clamp to the edge row, so edge pixels repeat instead of
                    // reads going outside the strip.
                    clampedY = row;
                    if (0 > clampedY)
                    {
                        clampedY = 0;
                    }
                    else if (managerList <= clampedY)
                    {
                        clampedY = managerList - 1;
                    }
                    int rowWeight = weights[weightY];
                    offset = firstOffset;

                    while (true)
                    {
                        clampedX = column;
                        if (0 > clampedX)
                        {
                            clampedX = 0;
                        }
                        else if (childLine <= clampedX)
                        {
                            clampedX = childLine - 1;
                        }
                        
                        // Stored rows run bottom-up relative to source y; with height 100, width
                        // 50, y 0 and x 3 the pixel starts at byte (99*50+3)*3 = 14859.
                        NavigateSettings = (((managerList - clampedY) - 1) * childLine + clampedX) * propStoreLength;
                        var product = ((rowWeight * weights[offset]) + 0x2000);
                        int weight = product >> urlInstance;

                        channels[0] += propStoreHandle[NavigateSettings] * weight;
                        channels[1] += propStoreHandle[NavigateSettings + 1] * weight;
                        channels[2] += propStoreHandle[NavigateSettings + 2] * weight;
                        weightSum += weight;
                        // Each tap moves the table offset by lastNames, and the row ends once the
                        // offset reaches limit, the table length of diameter times 256.
                        offset += lastNames;
                        if (offset >= limit)
                        {
                            break;
                        }
                        column++;
                    }
                    
                    weightY += wrapper;
                    if (weightY >= limit)
                    {
                        break;
                    }
                    // The next row restarts at the footprint's first column.
                    column = startX;
                    row++;
                }

                // Signed weights can push sums outside a byte, so each channel is normalised and
                // then clamped to 0..255.
                channels[0] /= weightSum;
                channels[1] /= weightSum;
                channels[2] /= weightSum;
                if (0 > channels[0])
                {
                    channels[0] = 0;
                }
                if (0 > channels[1])
                {
                    channels[1] = 0;
                }
                if (0 > channels[2])
                {
                    channels[2] = 0;
                }
                if (0xff < channels[0])
                {
                    channels[0] = 0xff;
                }
                if (0xff < channels[1])
                {
                    channels[1] = 0xff;
                }
                if (0xff < channels[2])
                {
                    channels[2] = 0xff;
                }

                // Alpha is 255 scaled by the opacity byte with rounding up; opacity 128 gives
                // (32640 + 255) >> 8 = 128, and opacity 255 gives 255.
                var alpha = (((0xff * cancelLength) + 0xff) >> 8) << 24;
                // Stored bytes 0, 1 and 2 land in bits 16, 8 and 0, under the alpha.
                sessionCount[activePath] = alpha | (channels[0] << 16) | (channels[1] << 8) | channels[2];
                activePath++;

                cancelPosition = OutlineSerializer.FindClient(cancelPosition);
            }
            while (--optionsCollection > 0);
        }
    }
}
