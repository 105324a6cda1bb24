/*
 * Reads one value per pixel from nextLog, clamping coordinates so reads outside the image return
 * an edge value.
 */
namespace SeldaZo
{
    using MivaFen.Content;
    using MivaFen.Core;

    internal class MemoryLayout : ReferenceLayout
    {
        #region ' Вспомогательные методы и свойства класса '
        internal MemoryLayout(PdfVisualImage image, WindowSerializer areaOptions, BitmapScope samplesLayout, byte samplesPerPixel)
            : base(image, areaOptions, samplesLayout, image.Palette, samplesPerPixel)
        {
            nodeMap = 1;
        }

        internal override int UncheckTeltanex(int x, int y)
        {
            // x is clamped to 0..versionList-1 and y to 0..lockAvailable-1, so x=-3 reads column
            // 0.
            if (x < 0) x = 0;
            if (x >= versionList) x = versionList - 1;
            if (y < 0) y = 0;
            if (y >= lockAvailable) y = lockAvailable - 1;
            // The row stride is the image width, not versionList.
            return this.nextLog[y * this.firstOptions.Width + x];
        }
        #endregion
    }
}
