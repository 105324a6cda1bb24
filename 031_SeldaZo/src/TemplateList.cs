/*
 * Supplies palette indices from one byte per pixel. CloseActivity clamps the coordinate into the
 * image, which repeats edge pixels, and reads the byte at that position. The image's own palette
 * is passed to the base constructor.
 */
namespace SeldaZo
{
    internal class TemplateList : ActivityLayout
    {
        internal TemplateList(MivaFen.Content.PdfVisualImage image, LineDictionary invMatrix, BuilderEventArgs boundsBox, byte alpha) : base(image, invMatrix, boundsBox, image.Palette, alpha)
        {
            dataCache = 1;
        }

        internal override int CloseActivity(int x, int y)
        {
            if (x < 0)
                x = 0;
            if (x >= lineCount)
                x = lineCount - 1;

            if (y < 0)
                y = 0;
            if (y >= optionsToken)
                y = optionsToken - 1;

            // The row stride is propStore.Width.
            return this.messageSet[y * propStore.Width + x];
        }
    }

}
