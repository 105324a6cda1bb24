/*
 * Supplies palette indices to ProcessEditor's bilinear sampler by reading one byte per pixel from
 * the first strip, row-major by image width.
 */
using MivaFen.Content;
using MivaFen.Core;
namespace MivaFen.Render.Uwp {
    class PageHelper : ProcessEditor {
        internal PageHelper(PdfVisualImage image, CommandToken mapping, byte alpha)
            : base(image, mapping, image.Palette, alpha) {
            containerLength = 1;
        }
        internal override int BatchBuildForm(int x, int y) {
            return (pathHeader.ImageStream as PdfImageStream).Strips[0][y * pathHeader.Width + x];
        }
    }
}
