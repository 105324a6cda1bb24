/*
 * Palette sampler for one-byte indices: BuildPackage reads byte y * Width + x of the first strip,
 * so rows carry no padding, and returns 0 outside the data; the palette comes from the image
 * itself.
 */
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Bilinear sampler for indexed images with 8 bits per component.
    /// </summary>
    internal class VectorLayout : ProcessInfo
    {
        internal VectorLayout(PdfVisualImage image, BuilderHelper interpolator, byte alpha)
            : base(image, interpolator, image.Palette, alpha)
        {
            this.previousCategory = 1;
        }

        internal override int BuildPackage(int x, int y)
        {
            var data = (this.fontCount.ImageStream as Core.PdfImageStream).Strips[0];
            int index = y * this.fontCount.Width + x;
            if (index < 0 || index >= data.Length)
            {
                return 0;
            }
            return data[index];
        }
    }
}
