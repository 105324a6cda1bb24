/*
 * Converts a 1-bit-per-pixel bitmap, packed eight pixels to a byte with the most significant bit
 * first, into opaque gray ARGB pixels. AllocateGroup maps each output pixel's coordinates through
 * urlToken, has SortSymbol unpack the covered source window into the shared dataHeader buffer, and
 * averages that window with weights from the grayScale table. SortSymbol clamps rows and repeats
 * edge pixels for columns outside the bitmap, so the averaging loop reads no bounds. Since
 * dataHeader is reused, each window's w*h must fit its 65536 bytes.
 */
using System;

using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Mono
{
    // Converter from 1 bit gray images to opaque gray pixels, averaged over the scaled area.
    internal class AspectConverter : DirectoryStream
    {
        private int keymask;
        private int nbits;
        private int bytesPerRow;
        private byte[] dataHeader;

        internal AspectConverter(PdfVisualImage colorType, AssemblyLoader urlToken, AddinStack reasonCount, byte[] addressHeader, byte timerSet)
            : base(colorType, urlToken, reasonCount, addressHeader, timerSet)
        {
            // One bit per pixel, eight pixels per byte, and a one-bit mask to isolate each pixel.
            reason = 1;
            nbits = 8;
            keymask = 1;

            // Rounds up to whole bytes, e.g. a 10-pixel row needs (10+7)/8 = 2 bytes.
            bytesPerRow = (lineInitialized + 7) / 8;
            dataHeader = new byte[65536];
        }

        /// <summary>
        /// Returns 0 for any coordinates.
        /// </summary>
        internal override int EnableFile(int x, int y)
        {
            return 0;
        }

        /// <summary>
        /// Unpacks a w-by-h window starting at (x, y) into pathToken as one byte per pixel, each 0
        /// or 1, row-major with stride w.
        /// </summary>
        internal override void SortSymbol(int x, int y, int w, int h, byte[] pathToken)
        {
            byte pixel = 0;
            int my = 0;

            int xx;
            int yy;
            int xOuter;

            for (my = 0; my < h; my++)
            {
                yy = y + my;
                // Rows above or below the bitmap reuse the nearest edge row.
                if (yy < 0)
                {
                    yy = 0;
                }
                else if (yy >= this.activeUrl)
                {
                    yy = this.activeUrl - 1;
                }

                int xOuterOffset = (yy) * bytesPerRow;

                xOuter = 0;
                xx = x + xOuter;
                // Columns left of the bitmap all repeat the first pixel of the row.
                if (xx < 0)
                {
                    int index = xOuterOffset;
                    int shiftBits = 7;

                    // Shifting a byte right by 7 leaves only its top bit, so no mask is needed
                    // here.
                    pixel = (byte)((this.fontLength[index]) >> shiftBits);
                    pathToken[(my * w) + xOuter] = pixel;
                    xOuter++;

                    for (; x + xOuter < 0; xOuter++)
                    {
                        pathToken[(my * w) + xOuter] = pixel;
                    }
                }

                // Stops at the bitmap's right edge; later columns repeat the last pixel read.
                int xOuterEnd = System.Math.Min(w, this.lineInitialized - x);

                for (; xOuter < xOuterEnd; xOuter++)
                {
                    xx = x + xOuter;

                    // For xx = 10: byte 10/8 = 1 of the row, bit 10%8 = 2, shift 7-2 = 5.
                    int xOffset = xOuterOffset + (xx / this.nbits);
                    int bitsOffset = xx % this.nbits;
                    int shiftBits = 7 - bitsOffset;

                    pixel = (byte)(((this.fontLength[xOffset]) >> shiftBits) & this.keymask);
                    pathToken[(my * w) + xOuter] = pixel;
                }

                for (; xOuter < w; xOuter++)
                {
                    pathToken[(my * w) + xOuter] = pixel;
                }
            }
        }

        /// <summary>
        /// Writes repeat consecutive pixels into returns from idx on, stepping urlToken once per
        /// pixel.
        /// </summary>
        internal override void AllocateGroup(int[] returns, int idx, int xc, int yc, int repeat)
        {
            urlToken.Uncheck((xc) + reasonInstance, (yc) + colorMap, repeat);

            int sum = 0;
            int value = 0;

            uint p = this.reasonCount.AllocateToolbar; // So many pixels per square [0..scaledMax]
            int rr = ((int)p << 8); // Range of rr coords.

            int cx2 = ((int)p * parentAddress) >> 1; // so cx-cx2 moves into scaled image by 0.5
            int cy2 = ((int)p * wrapperDisposed) >> 1; // so cy-cy2 moves into scaled image by 0.5

            short[] grayScale = this.reasonCount.TestServer;

            do
            {
                urlToken.AllocateToolbar(ref xc, ref yc);

                xc += lastWrapper - cx2;
                yc += syncObjectCache - cy2;

                sum = 8192;

                // Coordinates carry 8 fractional bits: the high part picks the source row or
                // column, the low byte sets the starting weight index.
                int yy = yc >> 8;
                int yh = ((255 - ((yc) & 0xFF)) * captionMap) >> 8;

                int xx = 0;

                int xxx = xc >> 8;
                int xxh = ((255 - ((xc) & 0xFF)) * childQuery) >> 8;

                int xHold = xxh;

                // Ceiling division counting the steps of childQuery from xxh up to rr, e.g.
                // rr=512, xxh=100, childQuery=128 gives 4, matching the inner loop.
                int w = (rr - xxh + childQuery - 1) / childQuery;
                int h = (rr - yh + captionMap - 1) / captionMap;

                // The row is flipped so the window ends above activeUrl - yy.
                this.SortSymbol(xxx, (activeUrl - yy) - h, w, h, this.dataHeader);

                int yVarOffset = 0;
                while (true)
                {
                    int yScaledValue = grayScale[yh];

                    xxh = xHold;
                    int xVarOffset = 0;
                    while (true)
                    {
                        // A set bit counts as full intensity 255.
                        value = 255 * this.dataHeader[(yVarOffset * w) + xVarOffset];
                        int xPixValue = (yScaledValue * grayScale[xxh] + 8192) >> (pathInitialized);

                        sum += ((value) * (xPixValue));

                        xx += xPixValue;

                        xxh += childQuery;
                        if (xxh >= rr)
                        {
                            break;
                        }

                        xVarOffset++;
                    }

                    yh += captionMap;
                    if (yh >= rr)
                    {
                        break;
                    }

                    yVarOffset++;
                }

                // Divides the weighted sum by the accumulated weight xx to get the average.
                sum /= xx;

                if (sum < 0)
                {
                    sum = 0;
                }
                else if (sum > 255)
                {
                    sum = 255;
                }

                // Adding -16777216 sets alpha to 0xFF; sum 128 gives 0xFF808080.
                returns[idx] = -16777216 + (sum << 16) + (sum << 8) + sum;

                idx++;
                urlToken = AssemblyLoader.UpdateCommand(urlToken);
                repeat--;
            } while (repeat > 0);
        }
    }
}
