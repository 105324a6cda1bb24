/*
 * Nearest-neighbour sampler for 4-byte-per-pixel images. For each output pixel in a span, it takes
 * the transform's 8.8 source position and truncates it to a pixel. It clamps that pixel to the
 * image, packs the stored bytes into one ARGB int, and advances the transform.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class ResourceConverter : DeploymentDesigner
    {
        internal ResourceConverter(PdfVisualImage image, PaneInfo transform, byte alpha) : base(image, transform, alpha)
        {
            this.rootWrapper = 4;
        }

        internal override void DisableActivator(int[] pixels, int offset, int x, int y, int count)
        {
            // The incoming x and y only position the transform. Each pixel's source position then
            // comes from SearchRegistry.
            this.currentOptions.SaveDrive(x + this.idInitialized, y + this.namesAvailable, count);
            byte[] strip = (this.nextPropStore.ImageStream as PdfImageStream).Strips[0];
            int width = this.nextPropStore.Width;
            int height = this.nextPropStore.Height;
            do
            {
                int x2 = 0;
                int y2 = 0;
                this.currentOptions.SearchRegistry(ref x2, ref y2);
                int column = x2 >> 8;
                int row = y2 >> 8;
                if (column < 0)
                {
                    column = 0;
                }
                if (column >= width)
                {
                    column = width - 1;
                }
                if (row < 0)
                {
                    row = 0;
                }
                if (row >= height)
                {
                    row = height - 1;
                }
                // Rows are stored bottom-up, and rootWrapper (4) is the byte stride per pixel.
                int index = ((this.nextPropStore.Height - row - 1) * width + column) * (int)this.rootWrapper;
                // Stored byte 3 becomes alpha and bytes 0 to 2 become red, green and blue.
                pixels[offset] = ((int)strip[index + 3] << 24) + ((int)strip[index] << 16) + ((int)strip[index + 1] << 8) + (int)strip[index + 2];
                offset++;
                this.currentOptions = PaneInfo.RegisterNetwork(this.currentOptions);
                count--;
            }
            while (count > 0);
        }
    }
}
