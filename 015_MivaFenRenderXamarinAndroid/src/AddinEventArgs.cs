using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Android
{
    ////////////////////////////////////////////////////------->>>CommandSplitter
    // пример изображения типа CommandSplitter
    //             bitsPerComponent = 1 - 8 бит
    //             decodParams.Colors = 1
    //
    //  1 0 0 0 1 0 1 1 1 0 0 1 0 0 0 0  1 0 1 0 1 0 0 0 1 0 0 0 1 0 0 1 1 1 ...
    //  _________________________________   ___________________________   ...   width
    //  |0 1 2 3 4 5 6 7|8 9 a b c d e f|   | | | | | | | | ...
    //  /byte[0]        /byte[1]        /byte[width/8]
    //
    //
    // Каждый байт содержит информацию о 8-и последовательных пикселях и т.д.
    // Каждое значение является индексом в палитре
    // Если imageMask = true, то
    //   пиксели со значением 1 рисуются текущим цветом текста (fillColor).
    //   пиксели со значением 0 рисуются альфа ключом (transparancy true)
    // Если imageMask = false, то
    //   пиксели со значением 1 рисуются первым цветом палитры Decode
    //   пиксели со значением 0 рисуются альфа ключом (transparancy true)
    //   Например, если Decode = [1,1]
    //   пиксели со значением 1 рисуются первым цветом палитры, а значением 0 - вторым

    ////////////////////////////////////////////////////------->>>ComponentType
    // пример работы изображения типа ComponentType
    //             bitsPerComponent = 8,
    //             colorSpace = Indexed
    //
    //  1 2 8 8  f f b 4  3 7 d 9 6 b b 4 ...
    //  _________________________________   ___   width
    //  |0 1 2 3 |4 5 6 7| 8 9 a b | |  
    //  /byte[0] /byte[1] /byte[2]  / 
    //
    //
    // Каждый байт является индексом в палитре
    // Индекс 0  соответствует 1-ому элементу палитры
    // Индекс 254 соответствует 255-му элементу палитры
    // Индекс 255 соответствует 256-му элементу палитры

    internal class AddinEventArgs: ContextInfo
    {
        private int currentWindow;
        private int managerLength;
        private int currentMessage;
        private int colorSet;

        internal AddinEventArgs
            (PdfVisualImage visualImage, ReferenceCollection backgroundImagePlacement, 
            byte[] backgroundImageDecode, byte backgroundImageAlpha) : 
            base(visualImage, backgroundImagePlacement, backgroundImageDecode, 
                backgroundImageAlpha)
        {
            logLength = 1;
            colorSet = visualImage.BitsPerComponent;
            managerLength = 8/colorSet;
            switch (colorSet)
            {
                case 1:
                    currentWindow = 0x01;
                    currentMessage = (visualImage.Width + 7) >> 3;
                    break;
                case 2:
                    currentWindow = 0x03;
                    currentMessage = (visualImage.Width + 3) >> 2;
                    break;
                case 4:
                    currentWindow = 0x0F;
                    currentMessage = (visualImage.Width + 1) >> 1;
                    break;
                default:
                    currentWindow = 0xFF;
                    currentMessage = visualImage.Width;
                    break;
            }
        }

        internal override int BatchBuildDockingPane(int length, int weight)
        {
            byte[] imageData = (nodeCache.ImageStream as PdfImageStream).Strips[0];

            int offset = weight*currentMessage + length/managerLength;
            int shift = length%managerLength;
            int offsetPixel = (managerLength - 1 - shift)*colorSet;
            int pixel = imageData[offset] >> offsetPixel & currentWindow;
            return pixel;
        }


    }
}
