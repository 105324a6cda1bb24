/*
 * Reads one-byte samples from the first strip of an image whose palette is handed to the base
 * class. Coordinates are clamped to the image, rows are read top-down at index y * width + x, and
 * 0 is returned if that index falls outside the strip.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class StoreQueue : TreeNodeService
    {
        internal StoreQueue(PdfVisualImage image, PaneInfo transform, byte alpha) : base(image, transform, image.Palette, alpha)
        {
            this.rootWrapper = 1;
        }

        internal override int AllocateConnection(int x, int y)
        {
            byte[] strip = (this.nextPropStore.ImageStream as PdfImageStream).Strips[0];
            int width = this.nextPropStore.Width;
            int height = this.nextPropStore.Height;
            if (x >= width)
            {
                x = width - 1;
            }
            if (x < 0)
            {
                x = 0;
            }
            if (y >= height)
            {
                y = height - 1;
            }
            if (y < 0)
            {
                y = 0;
            }
            // Computed as long so that a large width times y cannot overflow. For example, a strip
            // shorter than width * height yields 0 for the missing samples.
            long index = (long)y * width + x;
            if (index < 0 || index >= strip.Length)
            {
                return 0;
            }
            return strip[index];
        }
    }
}
