/*
 * Supplies one-byte-per-pixel samples from an image and hands the image's palette to the base
 * class.
 */
using MivaFen.Core;

namespace MivaFen.Render.Win
{
    internal class ResourceSerializer : DriveSettings
    {
        internal ResourceSerializer(MivaFen.Content.PdfVisualImage image, DialogTree transform, byte alpha) : base(image, transform, image.Palette, alpha)
        {
            this.lastLog = 1;
        }

        /// <summary>
        /// Reads rows top-down and does not clamp x or y.
        /// </summary>
        internal override int FormatDialog(int x, int y)
        {
            return ((object)this.lineMap.ImageStream as PdfImageStream).Strips[0][y * this.lineMap.Width + x];
        }
    }
}
