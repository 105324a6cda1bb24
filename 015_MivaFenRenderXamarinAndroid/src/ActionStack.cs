using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
    // пример работы изображения типа StubCollection
    //************************************************************//
    //                        StubCollection                      //
    //  1 1 2 2 3 3 4 5  6 6 7 7 8 8 8 8  9 9 a b  b c d d  e f f //
    //                      _________________________             //
    //  1 1 2 2 3 3 4 5 | 6 6 7 7 8 8 8 8 | 9 9 a b | b c d d | e f f //
    //  |               |                 |                             |
    //  /Index0         /Index254         /Index255
    //
    //
    // Данный вид изображения с палитрой называется StubCollection.
    // Палитра должна содержать 256 цветов[строк]
    // При распаковке каждый байт является индексом в массиве палитры
    // Индекс 0  соответствует 1-ому элементу равному 0
    // Индекс 254 соответствует 255-му элементу равному 8
    // Индекс 255 соответствует 256-му элементу равному f

    internal class ActionStack : ToolboxAttribute
    {
        /// <summary>
        /// Palette image with one index byte per pixel, using the image's own palette.
        /// </summary>
        internal ActionStack(PdfVisualImage visualImage, ReferenceCollection backgroundImagePlacement, 
            XmlFileType backgroundImageRepeat, byte backgroundImageAlpha) : 
            base(visualImage, backgroundImagePlacement, 
                backgroundImageRepeat, visualImage.Palette, backgroundImageAlpha)
        {
            logLength = 1;
        }

        internal override int BatchBuildDockingPane(int length, int weight)
        {
            // Both coordinates are clamped, so reads outside the image repeat edge pixels. For
            // example, (-3, 2) reads (0, 2).
            if (length < 0)
            {
                length = 0;
            }
            if (length >= lastSyncObject)
            {
                length = lastSyncObject - 1;
            }
            if (weight < 0)
            {
                weight = 0;
            }
            if (weight >= valuesCollection)
            {
                weight = valuesCollection - 1;
            }
            // Rows are exactly width bytes with no padding.
            return generatorMap[weight*nodeCache.Width + length];
        }
    }
}
