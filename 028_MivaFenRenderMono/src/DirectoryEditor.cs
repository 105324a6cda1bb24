/*
 * Resamples a palette-indexed image with the same weighted window and fixed-point walk as the RGB
 * sampler. Colours come from a palette of four bytes per entry. The virtual EditFile maps a column
 * and a flipped row to a palette index, and InsertTemplate is an empty virtual hook. The base
 * EditFile always returns 0, so real lookups depend on an override such as SolutionAttribute. The
 * accumulated alpha is scaled by containerSet before packing.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Mono
{
    internal class DirectoryEditor : WindowDesigner
    {
        /// <summary>
        /// Raw index samples and image size, kept here for the index lookup in subclasses; this
        /// class's own loop reads only previousHandler.
        /// </summary>
        protected byte[] lastOutput;
        protected int valuesHandle;
        protected int optionsAvailable;
        /// <summary>
        /// Palette with four bytes per entry, read in positions 0..3 as red, green, blue and alpha
        /// of the packed output.
        /// </summary>
        protected byte[] previousHandler;
        protected int nextSession = 14;

        internal DirectoryEditor(PdfVisualImage image, FormHelper transform, StreamCollection filter, byte[] palette, byte alpha)
            : base(image, transform, filter, alpha)
        {
            lastColor = 1;
            previousHandler = palette;
            valuesHandle = image.Width;
            optionsAvailable = image.Height;
            lastOutput = (image.ImageStream as PdfImageStream).Strips[0];
        }

        /// <summary>
        /// Returns the palette index for column x and row y, where y is already flipped to
        /// bottom-up order by the caller.
        /// </summary>
        internal virtual int EditFile(int x, int y)
        {
            return 0;
        }

        internal virtual void InsertTemplate(int x, int y, int width, int height, byte[] data)
        {

        }

        /// <summary>
        /// Each destination pixel sums k-weighted palette entries over the window. Every tap's
        /// index is fetched through EditFile, so clamping at the image edges is left to the
        /// override.
        /// </summary>
        internal override void SplitStub(int[] pixels, int index, int x, int y, int count)
        {
            filterCollection.NavigateFunction(x + idLength, y + lastValues, count);

            int[] color = new int[4];
            int colorOffset = 0;

            uint sumFactorW = messagePosition.HideSolution;
            int sumFactorW16 = (int)sumFactorW << 8;
            int dX = ((int)sumFactorW * node) >> 1;
            int dY = ((int)sumFactorW * captionMap) >> 1;

            short[] weights = messagePosition.LoadPlugin;

            do
            {
                filterCollection.NavigateDrive(ref x, ref y);
                x += childLock - dX;
                y += containerPosition - dY;

                color[0] = color[1] = color[2] = color[3] = 8192;

                int ctY = y >> 8;
                int yBelongy = ((255 - (y & 255)) * nodeCollection) >> 8;
                int sum = 0;

                int cX = x >> 8;
                int xBelongx = ((255 - (x & 255)) * keywordsMap) >> 8;

                int ii = xBelongx;

                // The first tap is looked up before the loops; each later tap refreshes
                // colorOffset right after mx or my moves, so every read uses the current window
                // position.
                colorOffset = EditFile(cX, optionsAvailable - ctY - 1);
                int mx = cX;
                int my = ctY;
                for (; ; )
                {
                    int w = weights[yBelongy];

                    xBelongx = ii;
                    for (; ; )
                    {
                        int k = (w * weights[xBelongx] + 8192) >> nextSession;

                        color[0] += previousHandler[colorOffset * 4] * k;
                        color[1] += previousHandler[colorOffset * 4 + 1] * k;
                        color[2] += previousHandler[colorOffset * 4 + 2] * k;
                        color[3] += previousHandler[colorOffset * 4 + 3] * k;

                        sum += k;
                        xBelongx += keywordsMap;

                        if (xBelongx >= sumFactorW16)
                        {
                            break;
                        }

                        mx++;
                        colorOffset = EditFile(mx, optionsAvailable - my - 1);
                    }
                    yBelongy += nodeCollection;
                    if (yBelongy >= sumFactorW16)
                    {
                        break;
                    }

                    mx = cX;
                    my++;
                    colorOffset = EditFile(mx, optionsAvailable - my - 1);
                }

                // Normalizes by the summed weights, as the RGB sampler does; all four channels are
                // divided before clamping.
                color[0] /= sum;
                color[1] /= sum;
                color[2] /= sum;
                color[3] /= sum;

                if (color[0] < 0)
                {
                    color[0] = 0;
                }

                if (color[1] < 0)
                {
                    color[1] = 0;
                }

                if (color[2] < 0)
                {
                    color[2] = 0;
                }

                if (color[3] < 0)
                {
                    color[3] = 0;
                }

                // Alpha is clamped to 255 before the scaling, so the product stays within byte
                // range; for example 200 with containerSet 128 gives (25600 + 255) >> 8 = 100.
                if (color[3] > 255)
                {
                    color[3] = 255;
                }

                color[3] = (color[3] * containerSet + 255) >> 8;

                if (color[0] > 255)
                {
                    color[0] = 255;
                }

                if (color[1] > 255)
                {
                    color[1] = 255;
                }

                if (color[2] > 255)
                {
                    color[2] = 255;
                }

                // Packs as ARGB with alpha on top, the layout the drawing surfaces expect.
                pixels[index] = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) + color[2];

                index++;
                filterCollection = FormHelper.DisableAssembly(filterCollection);
                count--;
            } while (count > 0);
        }
    }
}
