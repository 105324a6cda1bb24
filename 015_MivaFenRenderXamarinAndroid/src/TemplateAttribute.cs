/*
 * Samples a palette image by nearest neighbour. FindPage maps each output pixel to a clamped,
 * row-flipped source position and looks up its colour by the index that IncreaseDialog returns,
 * which subclasses override to read their own storage.
 */
using MivaFen.Core.Postscript;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Common.Arithmetics;

namespace MivaFen.Render.Xamarin.Android
{
    internal class TemplateAttribute : ConditionAttribute
    {
        private byte[] palette;

        #region Constructors

        internal TemplateAttribute(PdfVisualImage image, MethodStack stack, byte[] palette, byte alpha)
        : base(image, stack, alpha)
        {
            sessionCollection = 1;
            this.palette = palette;
        }

        #endregion

        /// <summary>
        /// Without an override, every pixel takes palette entry 0.
        /// </summary>
        internal virtual int IncreaseDialog(int column, int row) { return 0; }

        internal override void FindPage(int[] pixels, int offset, int left, int top, int count)
        {
            urlInstance.BuildDomain(left + firstKeywords, top + valuesAvailable, count);

            int width = lastHandler.Width;
            int height = lastHandler.Height;
            do
            {
                int t;
                int xtemp = 0;
                int ytemp = 0;

                urlInstance.EditPartition(ref xtemp, ref ytemp);

                // Dropping the 8 fractional bits floors the position, so 0x1ff samples column 1.
                // Unlike the interpolating samplers, this one does not subtract previousWrapper
                // and optionsAvailable.
                int xus = xtemp >> 8;
                int yus = ytemp >> 8;

                int a = xus;
                if (a < 0)
                    a = 0;
                if (a >= width)
                    a = width - 1;
                int b = yus;
                if (b < 0)
                    b = 0;
                if (b >= height)
                    b = height - 1;
                t = IncreaseDialog(a, lastHandler.Height - b - 1);
                // Entries are four bytes each: index 2 reads palette[8..11], with byte 11 as alpha
                // and bytes 8, 9 and 10 as red, green and blue.
                pixels[offset] = ((int)(((palette[4 * t + 3] << 24) + (palette[4 * t] << 16) +
                    (palette[4 * t + 1] << 8) + (palette[4 * t + 2]))));

                ++offset;

                urlInstance = MethodStack.BuildAspect(urlInstance);
                --count;
            } while (count > 0);
        }
    }
}
