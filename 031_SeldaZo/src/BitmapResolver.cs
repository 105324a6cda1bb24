/*
 * Reads one byte per pixel from the image's first strip, using the image palette passed to the
 * base class.
 */
namespace SeldaZo
{
    using MivaFen.Content;
    using MivaFen.Core;

    internal class BitmapResolver : ActivityAttribute
    {
        #region ' Вспомогательные методы и свойства класса '
        internal BitmapResolver(PdfVisualImage image, WindowSerializer areaOptions, byte samplesPerPixel)
            : base(image, areaOptions, image.Palette, samplesPerPixel)
        {
            nodeMap = 1;
        }

        internal override int UncheckTeltanex(int x, int y)
        {
            // Row-major index with no bounds check: x=2, y=1 on a width of 10 reads byte 12.
            return (this.firstOptions.ImageStream as PdfImageStream).Strips[0][(y * this.firstOptions.Width) + x];
        }
        #endregion
    }
}
