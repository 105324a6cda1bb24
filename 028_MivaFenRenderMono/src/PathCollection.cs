/*
 * Supplies one-byte palette indices, clamped to the image edges, to the XmlFileTree base, which
 * receives the filter and the image palette.
 */
using MivaFen;
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Mono
{
    internal class PathCollection : XmlFileTree
    {
        internal PathCollection(PdfVisualImage image, ToolboxSet transform, ControlAttribute filter, byte alpha) :
            base(image, transform, filter, image.Palette, alpha)
        {
            colorDisposed = 1;
        }

        internal override int InsertPartition(int x, int y)
        {
            // Clamping makes kernel taps outside the image repeat edge pixels. The row stride
            // comes from the image width.
            if (x < 0)
            {
                x = 0;
            }
            if (x >= this.previousPath)
            {
                x = this.previousPath - 1;
            }
            if (y < 0)
            {
                y = 0;
            }
            if (y >= this.versionHandle)
            {
                y = this.versionHandle - 1;
            }
            return this.rootCategory[y * this.dataHandle.Width + x];
        }
    }
}
