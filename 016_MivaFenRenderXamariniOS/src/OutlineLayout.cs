/*
 * Resamples an image of four bytes per pixel into ARGB through the filter's separable weight
 * table, and can take alpha from a second sampler. When a FormToken is supplied, it first renders
 * the same span into a local buffer. After the main pass, the low byte of each of its pixels,
 * scaled by the opacity byte, replaces the alpha of the matching output pixel. Taps are clamped to
 * the image, weighted in Q14, normalised and clamped to bytes.
 */
using MivaFen.Content;
using MivaFen.Core;
namespace MivaFen.Render.Xamarin.iOS
{
    internal class OutlineLayout : LineInfo
    {
        /// <summary>
        /// Optional sampler whose output supplies the alpha mask; when it is null, the image's own
        /// alpha stays in place.
        /// </summary>
        FormToken activeQuery;

        protected byte[] propStoreHandle;
        protected int childLine;
        protected int managerList;
        protected int urlInstance = 14;

        internal OutlineLayout(PdfVisualImage sessionCount, OutlineSerializer activePath, RegistryHelper filterInitialized, byte parentQuery, FormToken optionsCollection) : base(sessionCount, activePath, filterInitialized, parentQuery)
        {
            // Four bytes per stored pixel.
            propStoreLength = 4;
            childLine = sessionCount.Width;
            managerList = sessionCount.Height;
            activeQuery = optionsCollection;
            propStoreHandle = (sessionCount.ImageStream as PdfImageStream).Strips[0];
        }

        internal override void EditGroup(int[] sessionCount, int activePath, int filterInitialized, int parentQuery, int optionsCollection)
        {
            cancelPosition.BatchBuildAction(filterInitialized + captionPosition, parentQuery + reasonToken, optionsCollection);

            int[] channels = new int[4];
            int NavigateSettings = 0;
            // Keeps the first output index so the mask pass can revisit the same span.
            int start = activePath;
            uint diameter = parentFilter.EnableForm;
            int limit = (int)(diameter << RegistryHelper.parentQuery);
            int offsetX = (int)(diameter * logToken) >> 1;
            int offsetY = (int)(diameter * urlSet) >> 1;
            short[] weights = parentFilter.NavigateNode;
            int[] localLayer = new int[optionsCollection];
            if (activeQuery != null)
            {
                // Runs before the main loop, because that loop moves filterInitialized and
                // parentQuery; called later, the mask would get shifted coordinates instead of the
                // span start.
                activeQuery.EditGroup(localLayer, 0, filterInitialized, parentQuery, optionsCollection);
            }

            do
            {
                cancelPosition.OpenAddin(ref filterInitialized, ref parentQuery);
                filterInitialized += idCount - offsetX;
                parentQuery += nameList - offsetY;
                // Starting at 0x2000 rounds the division by a weight sum near 0x4000 to nearest.
                channels[0] = channels[1] = channels[2] = channels[3] = 0x2000;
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
                    clampedY = row;
                    if (0 > clampedY)
                    {
                        clampedY = 0;
                    }
                    else if (managerList <= clampedY)
                    {
                        clampedY = managerList - 1;
                    }
                    // One row weight is shared by every tap in the row, so each tap's weight is
                    // the row weight times its column weight.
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
                        // Stored rows run bottom-up; with height 10, width 20, y 2 and x 5 the
                        // pixel starts at byte (7*20+5)*4 = 580.
                        NavigateSettings = (((managerList - clampedY) - 1) * childLine + clampedX) * propStoreLength;
                        int weight = ((rowWeight * weights[offset]) + 0x2000) >> urlInstance;
                        channels[0] += propStoreHandle[NavigateSettings] * weight;
                        channels[1] += propStoreHandle[NavigateSettings + 1] * weight;
                        channels[2] += propStoreHandle[NavigateSettings + 2] * weight;
                        channels[3] += propStoreHandle[NavigateSettings + 3] * weight;
                        weightSum += weight;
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
                    column = startX;
                    row++;
                }

                // All four channels, alpha included, are normalised and clamped to 0..255 before
                // the opacity is applied.
                channels[0] /= weightSum;
                channels[1] /= weightSum;
                channels[2] /= weightSum;
                channels[3] /= weightSum;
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
                if (0 > channels[3])
                {
                    channels[3] = 0;
                }
                if (0xff < channels[3])
                {
                    channels[3] = 0xff;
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
                // Alpha becomes (a * opacity + 255) >> 8, so a = 200 with opacity 255 gives (51000
                // + 255) >> 8 = 200.
                sessionCount[activePath] = ((((channels[3] * cancelLength) + 0xff) >> 8) << 24) | (channels[0] << 16) | (channels[1] << 8) | channels[2];
                activePath++;
                cancelPosition = OutlineSerializer.FindClient(cancelPosition);
            }
            while (--optionsCollection > 0);
            // Mask pass: keeps the low 24 colour bits and rebuilds alpha from the mask's low byte,
            // so a mask value of 0 makes the pixel fully transparent whatever its own alpha.
            if (activeQuery != null)
            {
                for (int i = 0; i < localLayer.Length; i++)
                {
                    sessionCount[start + i] = (sessionCount[start + i] & 16777215) + ((((localLayer[i] & 0xff) * cancelLength) + 0xff) >> 8 << 24);
                }
            }
        }
    }
}
