/*
 * Nearest-neighbour sampling of a four-byte-per-pixel image into packed ARGB output, one source
 * pixel per destination pixel, with rows read bottom-up and coordinates clamped to the image.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Mono
{
    internal class PathOptions : AssistantSite
    {
        internal PathOptions(PdfVisualImage image, FormHelper transform, byte alpha)
            : base(image, transform, alpha)
        {
            // Four bytes per source pixel, in the order red, green, blue, alpha as the packing
            // below reads them.
            lastColor = 4;
        }

        internal override void SplitStub(int[] pixels, int index, int x, int y, int count)
        {
            filterCollection.NavigateFunction(x + idLength, y + lastValues, count);

            int colorOffset;
            byte[] argbSamples = (keywordsID.ImageStream as PdfImageStream).Strips[0];
            int xDim = keywordsID.Width;
            int yDim = keywordsID.Height;

            do
            {
                // The transform writes the source position into these, so the incoming x and y are
                // used only to set up the run.
                int xx = 0;
                int yy = 0;
                filterCollection.NavigateDrive(ref xx, ref yy);

                // Shifting drops the 8 fractional bits and floors negatives, so -1 stays -1 and is
                // then clamped to column 0.
                int xSource = xx >> 8;
                int ySource = yy >> 8;

                if (xSource < 0)
                {
                    xSource = 0;
                }

                if (xSource >= xDim)
                {
                    xSource = xDim - 1;
                }

                if (ySource < 0)
                {
                    ySource = 0;
                }

                if (ySource >= yDim)
                {
                    ySource = yDim - 1;
                }

                // Rows are flipped: with height 4 and width 3, source (2, 0) is at ((4 - 0 - 1) *
                // 3 + 2) * 4 = 44.
                colorOffset = ((keywordsID.Height - ySource - 1) * xDim + xSource) * lastColor;
                // Byte 3 goes to the top, so the result is ARGB.
                pixels[index] = (argbSamples[colorOffset + 3] << 24) + (argbSamples[colorOffset] << 16) + (argbSamples[colorOffset + 1] << 8) + argbSamples[colorOffset + 2];

                index++;
                filterCollection = FormHelper.DisableAssembly(filterCollection);
                count--;
            } while (count > 0);
        }
    }
}
