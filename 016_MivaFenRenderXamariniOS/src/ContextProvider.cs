/*
 * Resamples a one-bit image into opaque grey ARGB pixels through a separable weight table. For
 * each output pixel, EditGroup works out the filter footprint. NavigateToolbar then copies that
 * block of bits, clamped at the edges, into a private 64 KB scratch buffer. The bits are summed as
 * 0 or 255 against the row and column weights. The fields replace the base packing parameters with
 * fixed one-bit values, so BitsPerComponent is never consulted here.
 */
using System;

using MivaFen.Content;
namespace MivaFen.Render.Xamarin.iOS
{
    internal class ContextProvider : ToolboxSettings
    {
        int sessionCount;

        int activePath;

        int filterInitialized;

        byte[] parentQuery;

        internal ContextProvider(PdfVisualImage sessionCount, OutlineSerializer activePath, RegistryHelper filterInitialized, byte[] parentQuery, byte optionsCollection) : base(sessionCount, activePath, filterInitialized, parentQuery, optionsCollection)
        {
            propStoreLength = 1;
            // Fixed one-bit layout: eight pixels per byte, a mask of 1, and a row stride rounded
            // up to whole bytes, so a width of 13 gives (13+7)/8 = 2 bytes.
            this.activePath = 8;
            this.sessionCount = 1;
            this.filterInitialized = (childLine + 7) / 8;
            // Scratch block for one footprint; the columns times rows taps must fit in its 65536
            // bytes.
            this.parentQuery = new byte[65536];
        }

        /// <summary>
        /// This class's EditGroup reads bits through NavigateToolbar instead of this lookup, so it
        /// simply returns 0.
        /// </summary>
        internal override int ExitEditor(int sessionCount, int activePath)
        {
            return 0;
        }

        /// <summary>
        /// Copies a block of parentQuery rows by filterInitialized columns into optionsCollection,
        /// row after row, starting at column sessionCount and stored row activePath. The parameter
        /// filterInitialized is the block width, while this.filterInitialized is the image stride.
        /// </summary>
        internal override void NavigateToolbar(int sessionCount, int activePath, int filterInitialized, int parentQuery, byte[] optionsCollection)
        {
            int position;

            byte sample = 0;
            {
                int end, rowStart;
                for (var line = 0; line < parentQuery; line++)
                {
                    // Rows outside the image clamp to the nearest edge row, so the block repeats
                    // the top or bottom row.
                    position = activePath + line;
                    if (0 > position)
                    {
                        position = 0;
                    }
                    else if (managerList <= position)
                    {
                        position = managerList - 1;
                    }
                    rowStart = position * this.filterInitialized;

                    var item = 0;
                    // Columns left of the image all take the row's first pixel, which is the top
                    // bit of its first byte.
                    position = sessionCount + item;
                    if (0 > position)
                    {
                        sample = (byte)(propStoreHandle[rowStart] >> 7);
                        optionsCollection[(line * filterInitialized) + item++] = sample;
                        for (; 0 > sessionCount + item; item++)
                        {
                            optionsCollection[(line * filterInitialized) + item] = sample;
                        }
                    }

                    // In-range columns stop at the block width or the image's right edge,
                    // whichever comes first; width 10, start 7 and block 6 give end = min(6, 3) =
                    // 3.
                    for (end = Math.Min(filterInitialized, childLine - sessionCount - item); end > item; item++)
                    {
                        position = sessionCount + item;
                        // Pixel p sits in byte p/8 of the row, most significant bit first, so
                        // pixel 10 is bit 5 of byte 1.
                        var index = rowStart + (position / this.activePath);
                        var shift = 7 - (position % this.activePath);
                        sample = (byte)((propStoreHandle[index] >> shift) & this.sessionCount);
                        optionsCollection[(line * filterInitialized) + item] = sample;
                    }
                    // Columns past the right edge repeat the last sample written, which is the
                    // rightmost in-range pixel when there is one.
                    for (; filterInitialized > item; item++)
                    {
                        optionsCollection[(line * filterInitialized) + item] = sample;
                    }
                }
            }
        }

        /// <summary>
        /// Fills optionsCollection pixels of sessionCount from index activePath. BatchBuildAction
        /// is set up for the span first; then each pass reads the current position with OpenAddin
        /// and moves on with FindClient.
        /// </summary>
        internal override void EditGroup(int[] sessionCount, int activePath, int filterInitialized, int parentQuery, int optionsCollection)
        {
            cancelPosition.BatchBuildAction(filterInitialized + captionPosition, parentQuery + reasonToken, optionsCollection);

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
                // Starting at 0x2000 makes the final division round to nearest when the weight sum
                // is about 0x4000.
                NavigateSettings = 0x2000;
                // The integer pixel and the first table index come from a position with 8
                // fractional bits; the table offsets use 255 minus the fraction, scaled by the row
                // and column steps.
                int startY = parentQuery >> RegistryHelper.parentQuery;
                int weightY = ((RegistryHelper.parentFilter - (parentQuery & RegistryHelper.parentFilter)) * wrapper) >> RegistryHelper.parentQuery;
                int weightSum = 0;
                int startX = filterInitialized >> RegistryHelper.parentQuery;
                int offset = ((RegistryHelper.parentFilter - (filterInitialized & RegistryHelper.parentFilter)) * lastNames) >> RegistryHelper.parentQuery;
                int firstOffset = offset;
                // Tap counts round up, and the buffer is indexed as row*columns+column, so these
                // counts must match how many taps the loops below visit.
                int columns = (((limit - offset) + lastNames) - 1) / lastNames;
                int rows = (((limit - weightY) + wrapper) - 1) / wrapper;
                // Fetches the whole footprint at once; its first stored row is managerList -
                // startY - rows, because stored rows run opposite to source y.
                NavigateToolbar(startX, (managerList - startY) - rows, columns, rows, this.parentQuery);

                for (int row = 0; ; row++)
                {
                    int rowWeight = weights[weightY];
                    offset = firstOffset;
                    for (int column = 0; ; column++)
                    {
                        // Each bit becomes 0 or 255 before it is weighted.
                        int sample = 0xff * this.parentQuery[(row * columns) + column];
                        int product = rowWeight * weights[offset];
                        // Rounds the product of two Q14 weights back to Q14: (a*b + 0x2000) >> 14.
                        int weight = (product + 0x2000) >> urlInstance;
                        NavigateSettings += sample * weight;
                        weightSum += weight;
                        offset += lastNames;
                        if (offset >= limit)
                        {
                            break;
                        }
                    }
                    weightY += wrapper;
                    if (weightY >= limit)
                    {
                        break;
                    }
                }

                // Normalises by the actual weight sum, then clamps to 0..255, since the table
                // weights are signed shorts.
                NavigateSettings /= weightSum;
                if (0 > NavigateSettings)
                {
                    NavigateSettings = 0;
                }
                else if (0xff < NavigateSettings)
                {
                    NavigateSettings = 0xff;
                }
                // Opaque grey: alpha is 0xff and the same value goes in all three colour bytes, so
                // 128 gives 0xFF808080; the opacity byte is not applied here.
                sessionCount[activePath] = 0xff << 24 | NavigateSettings << 16 | NavigateSettings << 8 | NavigateSettings;

                activePath++;
                cancelPosition = OutlineSerializer.FindClient(cancelPosition);
            }
            while (--optionsCollection > 0);
        }

    }
}
