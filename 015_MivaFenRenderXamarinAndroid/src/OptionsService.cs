/*
 * Samples a three-byte-per-pixel image along one output row by nearest neighbour and writes packed
 * ARGB ints with the overall alpha.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Android
{
    // пример работы изображения типа StubEditor
    //             bitsPerComponent = 8,
    //             colorSpace = DeviceRGB (3 компонента RGB)
    //
    //  1 2 3 4  5 6 7 8  9 a b c   1 2 3 4 ...
    //  __________________________   ...        width*colorSpace.NumberofComponents
    //  |0 1 2 3 | 4 5 6 7| 8 9 a b | |  
    //  /byte[0] /byte[1] /byte[2]  / 
    //            colorSpace.NumberofComponents
    //
    //
    // Каждый пиксель состоит из 3-х байт, Например, Red|Green|Blue|Red|Green|Blue...
    // Возможны 8-и битная градация цветов imageMask кадого компонента
    // альфа ключ также не определен


    internal class OptionsService : MemoryStack
    {
        internal OptionsService(PdfVisualImage visualImage, ReferenceCollection backgroundImagePlacement, 
            byte backgroundImageAlpha) : base(visualImage, backgroundImagePlacement, backgroundImageAlpha)
        {
            logLength = 3;
        }

        internal override void CleanTeltanex(int[] color, int alpha, int length, int weight, int count)
        {
            // Starts the span at pixel centres, with 0.5 added to each coordinate.
            iLine.ConnectStub(length + uriPosition, weight + previousFont, count);
            byte[] imageData = (nodeCache.ImageStream as PdfImageStream).Strips[0];
            int imgWidth = nodeCache.Width;
            int imgHeight = nodeCache.Height;

            do
            {
                int index;
                int xx = 0;
                int yy = 0;
                // The position is 8.8 fixed point and, unlike in the bilinear samplers, is used
                // without the half-pixel shift, so the integer part names the pixel holding the
                // point; for example, 1000 gives column 3.
                iLine.ReduceSymbol(ref xx, ref yy);

                int cx = xx >> 8;
                int cy = yy >> 8;

                int xi;
                xi = cx;
                // Positions off the image clamp to the nearest edge pixel.
                if (xi < 0)
                {
                    xi = 0;
                }
                else if (xi >= imgWidth)
                {
                    xi = imgWidth - 1;
                }
                int yi;
                yi = cy;
                if (yi < 0)
                {
                    yi = 0;
                }
                else if (yi >= imgHeight)
                {
                    yi = imgHeight - 1;
                }

                // Rows are mirrored: yi 0 reads the last stored row.
                index = ((nodeCache.Height - yi - 1)*imgWidth + xi)*logLength;
                // The three bytes go to bits 16–23, 8–15 and 0–7, and the overall alpha fills the
                // top byte.
                color[alpha] = (lockCollection << 24) | (imageData[index] << 16) |
                               (imageData[index + 1] << 8) | imageData[index + 2];
                alpha++;
                // Steps to the next output pixel; count below 1 still writes one entry because the
                // test follows the body.
                iLine = ReferenceCollection.CloneLine(iLine);
                count--;
            } while (count > 0);
        }
    }
}
