/*
 * Resamples a palette-indexed image into packed 32-bit pixels with a separable weighted filter.
 * For each output pixel, ReduceMenu reads a fixed-point source position from the LineDictionary in
 * wrapperCount. It then sums palette entries over a footprint of source pixels, weighted from the
 * handlerSet table, and divides by the total weight before clamping. The constructor captures the
 * palette, the image size and the first image strip. CloseActivity turns a source coordinate into
 * a palette index but returns 0 here, so a subclass must override it to sample real data.
 */
namespace SeldaZo
{
    internal class ActivityLayout : ToolbarLoader
    {
        protected byte[] messageSet;
        protected int lineCount;
        protected int optionsToken;
        protected byte[] outputEnabled;
        /// <summary>
        /// Right shift applied to the product of two table weights; it pairs with the 8192 rounding
        /// term, which is 1 &lt;&lt; 13.
        /// </summary>
        protected int nameInstance = 14;

        internal ActivityLayout(MivaFen.Content.PdfVisualImage image, LineDictionary invMatrix, BuilderEventArgs boundsBox, byte[] palette, byte alpha) : base(image, invMatrix, boundsBox, alpha)
        {
            dataCache = 1;
            outputEnabled = palette;
            lineCount = image.Width;
            optionsToken = image.Height;
            // Only the first strip is kept as the index bytes that CloseActivity implementations
            // read from.
            byte[] imageBytes = ((object)image.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
            messageSet = imageBytes;
        }

        internal virtual int CloseActivity(int x, int y)
        {
            return 0;
        }

        internal virtual void TogglePage(int x, int y, int width, int height, byte[] data)
        {
        }

        internal override void ReduceMenu(int[] pixels, int offset, int width, int height, int count)
        {
            // Starts the position stepping at the destination point, offset by dataAvailable and
            // filterToken.
            wrapperCount.FindXmlFile(width + dataAvailable, height + filterToken, count);

            int[] aIn = new int[4];
            int index = 0;

            uint xx = handlerSet.AllocateDialog;
            // ddx is the footprint end, in the same scaled units as the weight-table index; dx and
            // dy are half the footprint and are subtracted below to centre the window on the
            // source position.
            int ddx = ((int)xx << 8);
            int dx = ((int)xx * fontPosition) >> 1;
            int dy = ((int)xx * nextContainer) >> 1;

            short[] weights = this.handlerSet.ExtractPane;

            // A do-while loop, so one pixel is written even when count is 0 or negative.
            do
            {
                // From here on, width and height are reused as the fixed-point source position,
                // which has 8 fractional bits.
                wrapperCount.OpenCondition(ref width, ref height);
                width = width + pathHandle - (dx);
                height = height + firstKeywords - (dy);

                aIn[0] = aIn[1] = aIn[2] = aIn[3] = 8192;

                int fy = height >> 8;
                // fyr is the first weight-table index, taken from the fractional part: a fraction
                // of 0 gives (255 * handlerMap) >> 8, and a fraction of 255 gives 0.
                int fyr = ((255 - (height & 255)) * handlerMap) >> 8;
                int samples = 0;
                int fx = width >> 8;
                int fxr = ((255 - (width & 255)) * childUri) >> 8;
                int xr = fxr;
                // Rows are passed flipped, so y counts from the bottom of the image.
                index = CloseActivity(fx, this.optionsToken - fy - 1);

                int x = fx;
                int y = fy;
                while (true)
                {
                    int weightY = weights[fyr];
                    xr = fxr;
                    while (true)
                    {
                        // Combined row and column weight, rounded by the 8192 term before the
                        // 14-bit shift.
                        int weight = (weightY * weights[xr] + 8192) >> nameInstance;
                        aIn[0] += outputEnabled[index * 4 + 0] * weight;
                        aIn[1] += outputEnabled[index * 4 + 1] * weight;
                        aIn[2] += outputEnabled[index * 4 + 2] * weight;
                        aIn[3] += outputEnabled[index * 4 + 3] * weight;
                        samples += weight;
                        xr += childUri;
                        if (xr >= ddx)
                            break;
                        x++;
                        index = CloseActivity(x, this.optionsToken - y - 1);
                    }
                    fyr += handlerMap;
                    if (fyr >= ddx)
                        break;
                    x = fx;
                    y++;
                    index = CloseActivity(x, this.optionsToken - y - 1);
                }

                // samples is the sum of all weights; if every weight rounded to 0, this integer
                // division throws.
                aIn[0] /= samples;
                aIn[1] /= samples;
                aIn[2] /= samples;
                aIn[3] /= samples;

                if (aIn[0] < 0)
                    aIn[0] = 0;
                if (aIn[1] < 0)
                    aIn[1] = 0;
                if (aIn[2] < 0)
                    aIn[2] = 0;
                if (aIn[3] < 0)
                    aIn[3] = 0;
                // Alpha is capped at 255, then scaled by generatorCount with rounding: with both
                // at 255, (255*255 + 255) >> 8 = 255.
                aIn[3] = ((aIn[3] > 255 ? 255 : aIn[3]) * generatorCount + 255) >> 8;

                if (aIn[0] > 255)
                    aIn[0] = 255;
                if (aIn[1] > 255)
                    aIn[1] = 255;
                if (aIn[2] > 255)
                    aIn[2] = 255;
                // Packs alpha into the top byte, then palette bytes 0, 1 and 2 in descending
                // order.
                pixels[offset] = (aIn[3] << 24) + (aIn[0] << 16) + (aIn[1] << 8) + aIn[2];

                offset++;
                // Advances the position stepper to the next output pixel.
                wrapperCount = LineDictionary.ExtractFunction(wrapperCount);
                count--;
            } while (count > 0);
        }
    }

}
