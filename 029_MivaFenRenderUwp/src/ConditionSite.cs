/*
 * Feeds the image's own palette to the bilinear sampler and reads each palette index row-major
 * from the first strip.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Uwp
{
    internal class ConditionSite : BitmapEventArgs
    {
        internal ConditionSite(MivaFen.Content.PdfVisualImage image, Node node, byte alpha)
            : base(image, node, image.Palette, alpha)
        {
            nodeCount = 1;
        }

        internal override int JoinGroup(int x, int y)
        {
            // ImageStream must be a PdfImageStream; otherwise the as cast yields null and this
            // throws.
            return (nextTimer.ImageStream as PdfImageStream).Strips[0][y * this.nextTimer.Width + x];
        }
    }
}
