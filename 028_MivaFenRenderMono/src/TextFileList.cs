/*
 * Resamples a four-byte-per-pixel image with a separable weighted box filter. For each destination
 * pixel, it centres a window on the interpolator's fixed-point position and walks every source row
 * and column the window covers. Each pixel is weighted by two filter-table entries from the
 * NodeLayout in previousVersion, and the sums are then divided by the total weight. Window and
 * step sizes come from urlList, nodeToken, lineInitialized and firstQuery, which CheckNetwork must
 * set first. An optional padding filter then supplies the top byte.
 */
using System;

using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Rendering;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
    // render filter algorithm
    internal class TextFileList : PageSite
    {
        OptionsLoader paddingFilter;

        // source image vars
        protected byte[] sessionHandle;
        /// <summary>
        /// Image width and height, used to clamp source coordinates.
        /// </summary>
        protected int propStoreInitialized, dataCache;

        // default filter paramenters
        protected int messageMap = 14;

        internal TextFileList(PdfVisualImage image, NodeInfo interpolator, NodeLayout filterLayout, Byte opacity, OptionsLoader paddingFilter) : base(image, interpolator, filterLayout, opacity)
        {
            keywordsCollection = 4;
            // total image width,height
            propStoreInitialized = image.Width;
            dataCache = image.Height;

            this.paddingFilter = paddingFilter;

            // The first strip is captured once here, so CopyConfig reads this buffer rather than
            // the stream's current strips.
            sessionHandle = ((PdfImageStream)image.ImageStream).Strips[0];
        }

        private bool HasPixelData(Byte[] buffer, int width, int height)
        {
            return buffer != null && width > 0 && height > 0 && (long)width * height * keywordsCollection <= buffer.Length;
        }

        // render filter method
        internal override void CopyConfig(Int32[] destination, int destIndex, int x, int y, int length)
        {
            // point objects
            valuesLength.SearchToolbox(x + pathDisposed, y + rootNode, length);

            if (!HasPixelData(sessionHandle, propStoreInitialized, dataCache))
            {
                if (length > 0)
                    Array.Clear(destination, destIndex, length);
                return;
            }

            int[] messageDisplay = new int[4];
            int offset = 0;
            int c = destIndex;

            // default render filter constants etc.
            uint bitsPerComp = previousVersion.SplitIcon;

            // Table positions run in 1/256 steps up to tableSize; SplitIcon 2 gives 512.
            int tableSize = (int)bitsPerComp << 8;

            // Half the window width in 24.8 units: with SplitIcon 2 and urlList 512 (zoom 2), it
            // is 512, two source pixels left of the centre.
            int halfxy = ((int)bitsPerComp * urlList) >> 1;
            int halfuv = ((int)bitsPerComp * nodeToken) >> 1;

            short[] filterTable = previousVersion.ResolveAction;

            // default render filter padding color
            int[] c0 = new int[length];
            if (paddingFilter != null)
            {
                // cache padding pixels (we do not want recalculation for every loop pass)
                paddingFilter.CopyConfig(c0, 0, x, y, length);
            }

            do
            {
                // screen (destination) pixel position
                valuesLength.FindConnection(ref x, ref y);
                // FindConnection has just overwritten the x and y parameters, so the padding
                // filter must be given them before this loop.
                x += currentLog - halfxy;
                y += activeData - halfuv;

                messageDisplay[0] = messageDisplay[1] = messageDisplay[2] = messageDisplay[3] = 0x2000;

                int xk = (y >> 8);
                // Starting table position for the first row, taken from the part of the pixel
                // beyond the fraction and scaled by the step firstQuery.
                int xk_hi = ((255 - (y & 0xff)) * firstQuery) >> 8;

                int count = 0;

                int xj = (x >> 8);
                // Example: zoom 2 gives lineInitialized 128. With fraction 0, xj_hi starts at 255
                // * 128 >> 8 = 127 and steps to 255, 383 and 511, so four columns are read before
                // 639 reaches tableSize 512.
                int xj_hi = ((255 - (x & 0xff)) * lineInitialized) >> 8;


                int xj_hi_cum = xj_hi;
                int u_hi_cum = xk_hi;
                int i = xk, j2 = xj;

                while (true)
                {
                    int j = i;

                    if (j < 0)
                        j = 0;
                    else if (j >= dataCache)
                        j = dataCache - 1;
                    // coordinate sum of source coordinates in vertical direction * weight
                    int weightY = filterTable[u_hi_cum];

                    xj_hi = xj_hi_cum;

                    while (true)
                    {
                        int u = j2;

                        if (u < 0)
                            u = 0;
                        else if (u >= propStoreInitialized)
                            u = propStoreInitialized - 1;

                        // Rows are read flipped and clamped, so edge pixels repeat past the
                        // borders.
                        offset = ((int)((dataCache - j - 1) * propStoreInitialized + u))* keywordsCollection;

                        // Separable weight: the row and column entries are multiplied and shifted
                        // down by messageMap bits, with 0x2000 (half of 2^14 at the default 14)
                        // rounding the shift.
                        int weight = (weightY * filterTable[xj_hi] + 0x2000) >> messageMap;


                        messageDisplay[0] += sessionHandle[offset] * weight;
                        messageDisplay[1] += sessionHandle[offset + 1] * weight;
                        messageDisplay[2] += sessionHandle[offset + 2] * weight;
                        messageDisplay[3] += sessionHandle[offset + 3] * weight;

                        // Total weight used to normalise; since short table entries can be
                        // negative, results are clamped to 0..255 afterwards.
                        count += weight;

                        xj_hi += lineInitialized;
                        if (xj_hi >= tableSize)
                            break;

                        j2++;
                    }

                    u_hi_cum += firstQuery;
                    if (u_hi_cum >= tableSize)
                        break;

                    j2 = xj;
                    i++;
                }

                // The 0x2000 start value is divided along with each channel sum.
                messageDisplay[0] /= count;
                messageDisplay[1] /= count;
                messageDisplay[2] /= count;
                messageDisplay[3] /= count;

                // set color values
                if (messageDisplay[0] < 0)
                    messageDisplay[0] = 0;
                if (messageDisplay[1] < 0)
                    messageDisplay[1] = 0;
                if (messageDisplay[2] < 0)
                    messageDisplay[2] = 0;
                if (messageDisplay[3] < 0)
                    messageDisplay[3] = 0;

                // set color values
                if (messageDisplay[3] > 0xFF)
                    messageDisplay[3] = 0xFF;
                if (messageDisplay[0] > 0xFF)
                    messageDisplay[0] = 0xFF;
                if (messageDisplay[1] > 0xFF)
                    messageDisplay[1] = 0xFF;
                if (messageDisplay[2] > 0xFF)
                    messageDisplay[2] = 0xFF;



                // Channel 3 becomes the top byte, scaled by dataLength with rounding; channels 0,
                // 1 and 2 fill bits 16, 8 and 0.
                destination[destIndex] = (((messageDisplay[3] * dataLength + 0xFF) >> 8) << 24) + (messageDisplay[0] << 16) + (messageDisplay[1] << 8) + messageDisplay[2];
                destIndex++;

                // incerement screen (destination) pixel position
                valuesLength = NodeInfo.SelectToolbox(valuesLength);
                length--;
            }
            while (length > 0);

            if (paddingFilter != null)
            {
                // Replaces each written top byte with the padding pixel's low byte, scaled by
                // dataLength, and keeps the colour bits.
                for (int cx = 0; cx < c0.Length; cx++)
                    destination[c + cx] = (destination[c + cx] & 0xffffff) + ((((c0[cx] & 0xff) * dataLength + 0xff) >> 8) << 24);
            }
        }
    }
}
