/*
 * Reads one-byte palette indices straight from the image's first strip for the PageType renderer,
 * which receives the image palette.
 */
using MivaFen;
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Mono
{
    internal class AssemblyInvoker : PageType
    {
        internal AssemblyInvoker(PdfVisualImage image, ToolboxSet transform, byte alpha) : 
            base(image, transform, image.Palette, alpha)
        {
            colorDisposed = 1;
        }

        internal override int InsertPartition(int x, int y)
        {
            // Nothing clamps x or y here, so both must already lie inside the image.
            return (this.dataHandle.ImageStream as PdfImageStream).Strips[0][y * this.dataHandle.Width + x];
        }
    }
}
