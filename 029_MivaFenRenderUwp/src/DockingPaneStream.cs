/*
 * Resamples a 1-bit-per-pixel image into opaque grey pixels. SplitConfig maps each output pixel to
 * a fixed-point source position, pulls the source block under the filter into sampleBuffer through
 * UncheckSelection, then weights those 0/1 samples with the kernel table and packs the result.
 * UncheckSelection reads the packed bits; OrderToolbar returns 0 for every position.
 */
using MivaFen.Content;

namespace MivaFen.Render.Uwp
{
    class DockingPaneStream : GroupSite
    {
        int bitMask;
        int pixelsPerByte;
        int rowStride;

        /// <summary>
        /// Scratch block reused for every pixel of SplitConfig; each block of xp_ww by yp_ww
        /// samples must fit its 65,536 entries.
        /// </summary>
        byte[] sampleBuffer;

        internal DockingPaneStream(PdfVisualImage image, DockingPaneManager manager, ProcessSerializer serializer, byte[] values, byte flags)
          : base(image, manager, serializer, values, flags)
        {
            namesToken = 1;
            this.pixelsPerByte = 8;
            this.bitMask = 1;
            this.rowStride = (addressPosition + 7) / 8;
            this.sampleBuffer = new byte[256 * 256];
        }

        internal override int OrderToolbar(int x, int y)
        {
            return 0;
        }


        internal override void UncheckSelection(int left, int top, int width, int height, byte[] destination)
        {
            int x, y, index, pixelInByte, bitIndex;
            byte value = 0;

            for (int j = 0; j < height; j++)
            {
                y = top + j;

                if (y < 0)
                    y = 0;
                else if (y >= containerLength)
                    y = containerLength - 1;

                var rowStart = y * this.rowStride;

                int i = 0;
                x = left + i;

                // Columns left of the image repeat the row's first pixel, the top bit of its first
                // byte; shifting a byte right by 7 leaves just that bit.
                if (x < 0)
                {
                    x = 0;

                    index = rowStart;
                    bitIndex = 0x7;
                    value = (byte)(filterHeader[index] >> bitIndex);

                    destination[j * width + i] = value;
                    i++;

                    while (left + i < 0)
                    {
                        destination[j * width + i] = value;
                        i++;
                    }
                }

                var iMax = System.Math.Min(width, addressPosition - left - i);

                while (i < iMax)
                {
                    x = left + i;

                    index = y * this.rowStride + x / this.pixelsPerByte;
                    pixelInByte = x % this.pixelsPerByte;

                    bitIndex = 0x7 - pixelInByte;
                    value = (byte)((filterHeader[index] >> bitIndex) & this.bitMask);

                    destination[j * width + i] = value;

                    i++;
                }

                // Remaining columns repeat the last value read, extending the edge.
                while (i < width)
                {
                    destination[j * width + i] = value;

                    i++;
                }
            }
        }

        internal override void SplitConfig(int[] destination, int index, int x, int y, int count)
        {
            rootLock.FormatAssembly(x + optionsAvailable, y + nextLine, count);
            int value = 0;

            int sample = 0;

            uint s = categoryID.SearchToolbox;
            int ss = (int)s << 8;
            int ssw = ((int)s * colorHandle) >> 1;
            int ssh = ((int)s * valuesList) >> 1;
            short[] fh = categoryID.CloneVector;

            do
            {
                rootLock.ShowBuilder(ref x, ref y);

                x = x + idList - ssw;
                y = y + managerHandle - ssh;

                value = 8192;

                // x and y are fixed point with 8 fractional bits: the high part picks the source
                // pixel and the low byte gives the starting phase into the kernel table, scaled by
                // containerSet or outputAvailable.
                int yp = (y) >> 8;

                int dya = ((255 - (y & 255)) * outputAvailable) >> 8;
                int weight = 0;
                int xp = (x) >> 8;
                int dxa = ((255 - ((x) & 255)) * containerSet) >> 8;


                int sdxa = dxa;
                int bxp = xp;
                int syp = yp;


                int xp_ww;
                int yp_ww;


                // Number of kernel taps in each direction, rounded up: stepping from phase dxa by
                // containerSet until reaching ss takes this many source samples.
                xp_ww = (ss - dxa + containerSet - 1) / containerSet;
                yp_ww = (ss - dya + outputAvailable - 1) / outputAvailable;


                // The block's top row is containerLength - syp - yp_ww, so source rows are read
                // flipped vertically, then walked from j0 = 0.
                this.UncheckSelection(bxp, containerLength - syp - yp_ww, xp_ww, yp_ww, this.sampleBuffer);

                var j0 = 0;

                while (true)
                {
                    var factor = fh[dya];
                    dxa = sdxa;
                    var i0 = 0;
                    while (true)
                    {
                        // Bits are 0 or 1, so multiplying by 255 gives black or full intensity
                        // before weighting.
                        sample = 255 * this.sampleBuffer[j0 * xp_ww + i0];

                        var factor2 = fh[dxa];
                        // Adding 0x2000 before the shift by categoryList rounds the product of the
                        // two kernel taps.
                        int factorPixel = (factor * factor2 + 0x2000) >> categoryList;

                        value += sample * factorPixel;
                        weight += factorPixel;

                        dxa += containerSet;
                        if (dxa >= ss) break;
                        i0++;
                    }

                    dya += outputAvailable;
                    if (dya >= ss) break;
                    j0++;
                }


                value /= weight;



                if (value < 0) value = 0;
                else if (value > 255) value = 255;


                // Writes the same value to red, green and blue with alpha 0xFF; for value 128 the
                // pixel is 0xFF808080.
                destination[index] = (int)(unchecked((int)0xff000000) + (value << 16) + (value << 8) + (value << 0));

                index++;


                rootLock = DockingPaneManager.FindMenu(rootLock);
                count--;
            } while (count > 0);
        }
    }
}
