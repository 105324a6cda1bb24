/*
 * Fills ARGB raster pixels from a 4-byte-per-pixel image. For each position nextData reports, it
 * picks the texel under the integer part, clamped to the image and read with the bottom stored row
 * as row 0.
 */
using MivaFen;
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Nearest-pixel sampler for 4-byte pixels. It scales the stored alpha by the opacity.
    /// </summary>
    internal class ServerStack : ImageToken
    {
        internal ServerStack(PdfVisualImage pdfImage, DriveDesigner resizer, byte alpha)
            : base(pdfImage, resizer, alpha)
        {
            dataInitialized = 4;
        }

        internal override void DetachTeltanex(int[] raster, int offset, int sourceX, int sourceY, int length)
        {
            nextData.BatchBuildActivator((double)sourceX + propStoreInstance, (double)sourceY + generatorCount, length);
            byte[] array = ((PdfImageStream)handlerHeader.ImageStream).Strips[0];
            int width = handlerHeader.Width;
            int height = handlerHeader.Height;
            do
            {
                int num;
                int num2 = 0;
                int num3 = 0;
                nextData.AttachControl(ref num2, ref num3);
                // No offset is subtracted before the 8 fraction bits are dropped, so each position
                // picks the texel it falls in.
                int num4 = num2 >> 8;
                int num5 = num3 >> 8;
                if (num4 < 0)
                {
                    num4 = 0;
                }
                if (num4 >= width)
                {
                    num4 = width - 1;
                }
                if (num5 < 0)
                {
                    num5 = 0;
                }
                if (num5 >= height)
                {
                    num5 = height - 1;
                }
                num = ((handlerHeader.Height - num5 - 1) * width + num4) * dataInitialized;
                // Bytes 0, 1 and 2 go to bits 16, 8 and 0. Alpha is byte 3 times lockPosition
                // divided by 255 with integer division, so 200 * 128 / 255 = 100.
                raster[offset] = (array[num + 3] * lockPosition / 255 << 24) + (array[num] << 16) + (array[num + 1] << 8) + array[num + 2];
                offset++;
                nextData = DriveDesigner.ChangeIcon(nextData);
                length--;
            }
            while (length > 0);
        }
    }
}
