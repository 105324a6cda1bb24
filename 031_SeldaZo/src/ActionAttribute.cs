/*
 * Turns a palette-indexed image into ARGB pixels by resampling its first strip of samples.
 * UnregisterForm fills count entries of a pixel array. For each entry it gets a source position
 * from filterInitialized, in fixed point with 8 fractional bits. It then blends the palette colors
 * of nearby source pixels, using weights from a short table. Subclasses override SearchFile to map
 * a position to a palette index; here it returns 0 and ChangeContext does nothing.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace SeldaZo
{
    internal class ActionAttribute : ReferenceList
    {
        #region Fields
        protected byte[] wrapperID;
        protected int addressList;
        protected int activeLog;
        /// <summary>
        /// Four bytes per palette index, which become the red, green, blue and alpha of the output
        /// pixel.
        /// </summary>
        protected byte[] handlerEnabled;
        /// <summary>
        /// Shift that scales a product of two table weights back down; adding 8192, half of 1
        /// &lt;&lt; 14, makes it round.
        /// </summary>
        protected int firstFont = 14;
        #endregion

        #region Constructors
        internal ActionAttribute(PdfVisualImage image, ResourceDictionary context, XmlFileOptions options, byte[] palette, byte alpha)
            : base(image, context, options, alpha)
        {
            addressMap = 1;
            handlerEnabled = palette;
            addressList = image.Width;
            activeLog = image.Height;
            wrapperID = (image.ImageStream as PdfImageStream).Strips[0];
        }
        #endregion

        #region Methods

        internal virtual int SearchFile(int x, int y)
        {
            return 0;
        }

        internal virtual void ChangeContext(int startX, int startY, int columns, int rows, byte[] values)
        {
        }

        internal override void UnregisterForm(int[] pixels, int index, int x, int y, int count)
        {
            filterInitialized.SaveQueue(x + messageList, y + messagePosition, count);

            int[] pixel = new int[4];
            int ncolor = 0;
            uint xStep = cancelMap.RemoveActivator;
            int kx = (int)xStep << 8;
            int ax = ((int)xStep * rootTimer >> 1);
            int bx = ((int)xStep * colorHeader >> 1);
            short[] fs2 = cancelMap.UncheckMethod;
            do
            {
                filterInitialized.UpdateCondition(ref x, ref y);
                x += nodeInstance - ax;
                y += pathHandle - bx;
                pixel[0] = pixel[1] = pixel[2] = pixel[3] = 1 << 13;

                int p3 = y >> 8;
                int u = ((255 - (y & 0xFF)) * nameList) >> 8;
                int s = 0;
                int p0 = x >> 8;
                // Start offsets into the weight table come from the fractions of x and y. Take
                // xStep 2 (kx 512), colorID 256 and a zero x fraction: t starts at 255, samples at
                // 255 and 511, and stops at 767, so two columns are blended.
                int t = ((255 - (x & 0xFF)) * colorID) >> 8;
                int t1 = t;
                // Rows are read as activeLog - row - 1, so the strip is walked bottom-up relative
                // to y.
                ncolor = SearchFile(p0, activeLog - p3 - 1);
                int xp = p0;
                int yp = p3;
                while (true)
                {
                    int pp3 = fs2[u];
                    t = t1;
                    {
                        while (true)
                        {
                            // s sums the weights, so the division below normalizes the blend.
                            int k = (pp3 * fs2[t] + 8192) >> firstFont;
                            pixel[0] += handlerEnabled[ncolor * 4] * k;
                            pixel[1] += handlerEnabled[ncolor * 4 + 1] * k;
                            pixel[2] += handlerEnabled[ncolor * 4 + 2] * k;
                            pixel[3] += handlerEnabled[ncolor * 4 + 3] * k;
                            s += k;

                            t += colorID;
                            if (t >= kx)
                            {
                                break;
                            }
                            ++xp;
                            ncolor = SearchFile(xp, activeLog - yp - 1);
                        }
                    }
                    u += nameList;
                    if (u >= kx)
                    {
                        break;
                    }
                    xp = p0;
                    ++yp;
                    ncolor = SearchFile(xp, activeLog - yp - 1);
                }
                pixel[0] /= s;
                pixel[1] /= s;
                pixel[2] /= s;
                pixel[3] /= s;

                // Alpha gets its upper clamp before the scaling below; the color channels get
                // theirs only after it.
                if (pixel[0] < 0)
                {
                    pixel[0] = 0;
                }

                if (pixel[1] < 0)
                {
                    pixel[1] = 0;
                }

                if (pixel[2] < 0)
                {
                    pixel[2] = 0;
                }

                if (pixel[3] < 0)
                {
                    pixel[3] = 0;
                }

                if (pixel[3] > 255)
                {
                    pixel[3] = 255;
                }

                // Example: alpha 255 with keywordsInitialized 128 gives (32640 + 255) >> 8 = 128.
                pixel[3] = ((pixel[3] * keywordsInitialized + 255) >> 8);

                if (pixel[0] > 255)
                {
                    pixel[0] = 255;
                }

                if (pixel[1] > 255)
                {
                    pixel[1] = 255;
                }

                if (pixel[2] > 255)
                {
                    pixel[2] = 255;
                }

                pixels[index] = (pixel[3] << 24) | (pixel[0] << 16) | (pixel[1] << 8) | pixel[2];

                index++;
                // The next pass reads its position from the state that ViewSolution returns.
                filterInitialized = ResourceDictionary.ViewSolution(filterInitialized);
                count--;
            }
            while (count > 0);
        }
        #endregion
    }
}
