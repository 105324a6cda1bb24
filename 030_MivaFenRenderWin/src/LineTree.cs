/*
 * Palette-indexed sampler that uses the image's own palette; its OpenPackage returns the one-byte
 * index stored at y * Width + x in the image's first strip.
 */
using MivaFen.Content;
namespace MivaFen.Render.Win
{
    internal class LineTree : Solution
    {
        internal LineTree(PdfVisualImage image, OptionsScope transform, byte alpha) : base(image, transform, image.Palette, alpha)
        {
            this.queryToken = 1;
        }

        internal override int OpenPackage(int x, int y)
        {
            return (this.previousColor.ImageStream as MivaFen.Core.PdfImageStream).Strips[0][y * this.previousColor.Width + x];
        }
    }
}
