/*
 * Resamples a palette-indexed image into ARGB through the filter's separable weight table.
 * Subclasses supply ExitEditor, which maps a column and stored row to a palette index; the base
 * returns 0, so all pixels take entry 0 unless a subclass overrides it. EditGroup walks the
 * footprint around each source position and sums each tap's four palette bytes times its Q14
 * weight. It then normalises by the weight sum and packs the result with alpha scaled by the
 * opacity byte.
 */
using MivaFen.Content;
using MivaFen.Core;
namespace MivaFen.Render.Xamarin.iOS
{
    internal class ToolboxSettings : LineInfo
    {
        /// <summary>
        /// Raw index bytes from the image's first strip, with width in childLine and height in
        /// managerList; parentManager is the palette, four bytes per entry.
        /// </summary>
        protected byte[] propStoreHandle;
        protected int childLine;
        protected int managerList;
        protected byte[] parentManager;
        protected int urlInstance = 14;

        internal ToolboxSettings(PdfVisualImage sessionCount, OutlineSerializer activePath, RegistryHelper filterInitialized, byte[] parentQuery, byte optionsCollection) : base(sessionCount, activePath, filterInitialized, optionsCollection)
        {
            propStoreLength = 1;
            parentManager = parentQuery;
            childLine = sessionCount.Width;
            managerList = sessionCount.Height;
            propStoreHandle = (sessionCount.ImageStream as PdfImageStream).Strips[0];
        }

        internal virtual int ExitEditor(int sessionCount, int activePath)
        {
            return 0;
        }

        /// <summary>
        /// Copies a block of indices into a buffer; it is empty here, for subclasses that fetch
        /// whole footprints at once.
        /// </summary>
        internal virtual void NavigateToolbar(int sessionCount, int activePath, int filterInitialized, int parentQuery, byte[] optionsCollection) { }

        /// <summary>
        /// Writes optionsCollection pixels into sessionCount from index activePath; the do-while
        /// writes one pixel even for a count of zero or less.
        /// </summary>
        internal override void EditGroup(int[] sessionCount, int activePath, int filterInitialized, int parentQuery, int optionsCollection)
        {
            cancelPosition.BatchBuildAction(filterInitialized + captionPosition, parentQuery + reasonToken, optionsCollection);

            int[] channels = new int[4];
            int solution = 0;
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
                // Starting each channel at 0x2000 makes the division by a weight sum near 0x4000
                // round to nearest.
                channels[0] = channels[1] = channels[2] = channels[3] = 0x2000;
                int startY = parentQuery >> RegistryHelper.parentQuery;
                int weightY = ((RegistryHelper.parentFilter - (parentQuery & RegistryHelper.parentFilter)) * wrapper) >> RegistryHelper.parentQuery;
                int weightSum = 0;
                int startX = filterInitialized >> RegistryHelper.parentQuery;
                int offset = ((RegistryHelper.parentFilter - (filterInitialized & RegistryHelper.parentFilter)) * lastNames) >> RegistryHelper.parentQuery;
                int firstOffset = offset;
                // The first tap's index is fetched before the loops, and each later fetch comes
                // only after the break test, so no lookup is made past the footprint's last tap.
                solution = ExitEditor(startX, (managerList - startY) - 1);

                int column = startX;
                int row = startY;
                
                while (true)
                {
                    int rowWeight = weights[weightY];
                    offset = firstOffset;
                    
                    while (true)
                    {
                        // The tap weight rounds the product of the row and column Q14 weights back
                        // to Q14.
                        int weight = (rowWeight * weights[offset] + 0x2000) >> urlInstance;
                        channels[0] += parentManager[solution * 4] * weight;
                        channels[1] += parentManager[(solution * 4) + 1] * weight;
                        channels[2] += parentManager[(solution * 4) + 2] * weight;
                        channels[3] += parentManager[(solution * 4) + 3] * weight;
                        weightSum += weight;
                        offset += lastNames;
                        if (offset >= limit)
                        {
                            break;
                        }
                        column++;

                        solution = ExitEditor(column, (managerList - row) - 1);
                    }
                    weightY += wrapper;
                    if (weightY >= limit)
                    {
                        break;
                    }
                    column = startX;
                    
                    row++;
                    solution = ExitEditor(column, (managerList - row) - 1);
                }

                channels[0] /= weightSum;
                channels[1] /= weightSum;
                channels[2] /= weightSum;
                channels[3] /= weightSum;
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
                if (0xff < channels[3])
                {
                    channels[3] = 0xff;
                }
                // Alpha is clamped first, then scaled by the opacity with rounding, so 255 and 128
                // give (32640 + 255) >> 8 = 128.
                channels[3] = (((channels[3] * cancelLength) + 0xff) >> 8);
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
                // Palette bytes 0, 1 and 2 land in bits 16, 8 and 0, under the alpha.
                sessionCount[activePath] = (channels[3] << 24) | (channels[0] << 16) | (channels[1] << 8) | channels[2];
                activePath++;
                cancelPosition = OutlineSerializer.FindClient(cancelPosition);
            }
            while (--optionsCollection > 0);
        }
    }
}
