/*
 * Palette-index reader whose ViewMemory clamps the requested position and reads one index from the
 * inherited containerSet array, with rows urlCache.Width entries apart.
 */
using MivaFen.Content;

namespace MivaFen.Render.Win
{
    internal class SymbolManager : AddinStream
    {
        internal SymbolManager(PdfVisualImage image, DriveTree transform, ContextLayout layout, byte alpha) :
            base(image, transform, layout, image.Palette, alpha)
        {
            nextQuery = 1;
        }

        internal override int ViewMemory(int x, int y)
        {
            // x is kept within 0 to activeVariable - 1 and y within 0 to currentQuery - 1 before
            // indexing.
            if (x < 0)
            {
                x = 0;
            }
            if (x >= activeVariable)
            {
                x = activeVariable - 1;
            }

            if (y < 0)
            {
                y = 0;
            }
            if (y >= currentQuery)
            {
                y = currentQuery - 1;
            }

            return containerSet[y * urlCache.Width + x];
        }
    }
}
