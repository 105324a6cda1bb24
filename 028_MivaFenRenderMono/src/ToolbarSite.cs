/*
 * Nearest-neighbour sampling of a palette-indexed image into packed ARGB output. Each destination
 * pixel's source position is clamped and row-flipped, passed to the virtual EditFile for a palette
 * index, and that entry's four bytes are packed. This class only converts; it reads no pixel data
 * itself.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Mono
{
    internal class ToolbarSite : AssistantSite
    {
        private byte[] previousHandler;
        internal ToolbarSite(PdfVisualImage image, FormHelper transform, byte[] palette, byte alpha)
            : base(image, transform, alpha)
        {
            lastColor = 1;
            previousHandler = palette;
        }

        /// <summary>
        /// Palette index lookup for an already flipped row; the base version returns 0, so every
        /// pixel shows entry 0 unless a subclass overrides it.
        /// </summary>
        internal virtual int EditFile(int x, int y)
        {
            return 0;
        }

        internal override void SplitStub(int[] pixels, int index, int x, int y, int count)
        {
            filterCollection.NavigateFunction(x + idLength, y + lastValues, count);
            int xDim = keywordsID.Width;
            int yDim = keywordsID.Height;

            do
            {
                int offset;

                int xx = 0;
                int yy = 0;
                // The transform overwrites xx and yy with the source position, in 1/256 pixel
                // units.
                filterCollection.NavigateDrive(ref xx, ref yy);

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

                // The row is flipped before the lookup; with height 5, source row 0 becomes 4.
                offset = EditFile(xSource, keywordsID.Height - ySource - 1);
                // Entry bytes 0..3 become red, green, blue and alpha; offset 2 reads bytes 8 to 11
                // of the palette.
                pixels[index] = (previousHandler[(4 * offset) + 3] << 24) + (previousHandler[4 * offset] << 16) + (previousHandler[(4 * offset) + 1] << 8) + previousHandler[(4 * offset) + 2];

                index++;
                filterCollection = FormHelper.DisableAssembly(filterCollection);
                count--;
            } while (count > 0);

        }
    }
}
