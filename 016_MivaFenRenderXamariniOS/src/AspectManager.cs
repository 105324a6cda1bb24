/*
 * Fills a run of ARGB raster pixels from a 3-byte-per-pixel image by bilinear interpolation.
 * DetachTeltanex primes nextData with the span start and length. For each output pixel it asks
 * nextData for a fixed-point source position, blends the four surrounding texels clamped to the
 * image edges, packs the result under the constant alpha lockPosition, and advances nextData
 * through DriveDesigner.ChangeIcon. The texel bytes come from the first strip of the
 * PdfImageStream, with the bottom stored row read as row 0.
 */
using MivaFen;
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class AspectManager : ImageToken
    {
        internal AspectManager(PdfVisualImage pdfImage, DriveDesigner resizer, byte alpha)
            : base(pdfImage, resizer, alpha)
        {
            // Each texel takes three bytes, so every texel offset is multiplied by this value.
            dataInitialized = 3;
        }

        internal override void DetachTeltanex(int[] raster, int offset, int sourceX, int sourceY, int length)
        {
            nextData.BatchBuildActivator((double)sourceX + propStoreInstance, (double)sourceY + generatorCount, length);
            byte[] array = ((PdfImageStream)handlerHeader.ImageStream).Strips[0];
            int width = handlerHeader.Width;
            int height = handlerHeader.Height;
            var array2 = new int[3];
            // The test follows the body, so one pixel is written even if length starts at 0 or
            // below.
            do
            {
                int num;
                sourceX = 0;
                sourceY = 0;
                nextData.AttachControl(ref sourceX, ref sourceY);
                sourceX -= filterMap;
                sourceY -= userDataInitialized;
                // AttachControl yields coordinates with 8 fraction bits: 832, for example, gives
                // texel 3 (832 >> 8) and fraction 64 (832 & 0xFF), and that fraction is the blend
                // weight toward the next texel.
                int num4 = sourceX >> 8;
                int num5 = sourceY >> 8;
                // Each sum is later shifted right by 16; starting at 32768, which is half of 1 <<
                // 16, makes that shift round to nearest instead of truncating.
                array2[0] = (array2[1] = (array2[2] = 32768));
                sourceX &= 0xFF;
                sourceY &= 0xFF;
                // Neighbour indices are clamped, so at an edge the same texel is read twice and
                // its weight still counts.
                int num6 = num4;
                if (num6 < 0)
                {
                    num6 = 0;
                }
                if (num6 >= width)
                {
                    num6 = width - 1;
                }
                int num7 = num5;
                if (num7 < 0)
                {
                    num7 = 0;
                }
                if (num7 >= height)
                {
                    num7 = height - 1;
                }
                num = ((handlerHeader.Height - num7 - 1) * width + num6) * dataInitialized;
                // The top-left weight is the product of the distances to the far sides of the
                // cell, so the four weights form a bilinear split of that cell.
                int num8 = (rootValues - sourceX) * (rootValues - sourceY);
                array2[0] += num8 * array[num++];
                array2[1] += num8 * array[num++];
                array2[2] += num8 * array[num];
                num6 = num4 + 1;
                if (num6 < 0)
                {
                    num6 = 0;
                }
                if (num6 >= width)
                {
                    num6 = width - 1;
                }
                num = ((handlerHeader.Height - num7 - 1) * width + num6) * dataInitialized;
                num8 = sourceX * (rootValues - sourceY);
                array2[0] += num8 * array[num++];
                array2[1] += num8 * array[num++];
                array2[2] += num8 * array[num];
                num6 = num4;
                if (num6 < 0)
                {
                    num6 = 0;
                }
                if (num6 >= width)
                {
                    num6 = width - 1;
                }
                num7 = num5 + 1;
                if (num7 < 0)
                {
                    num7 = 0;
                }
                if (num7 >= height)
                {
                    num7 = height - 1;
                }
                if (num7 >= height)
                {
                    num7 = height - 1;
                }
                num = ((handlerHeader.Height - num7 - 1) * width + num6) * dataInitialized;
                num8 = (rootValues - sourceX) * sourceY;
                array2[0] += num8 * array[num++];
                array2[1] += num8 * array[num++];
                array2[2] += num8 * array[num];
                num6 = num4 + 1;
                if (num6 < 0)
                {
                    num6 = 0;
                }
                if (num6 >= width)
                {
                    num6 = width - 1;
                }
                num = ((handlerHeader.Height - num7 - 1) * width + num6) * dataInitialized;
                num8 = sourceX * sourceY;
                array2[0] += num8 * array[num++];
                array2[1] += num8 * array[num++];
                array2[2] += num8 * array[num];
                // The constant alpha goes in the top byte, and each channel sum, shifted down by
                // 16, goes into the bytes below it.
                raster[offset] = (lockPosition << 24) + (array2[0] >> 16 << 16) + (array2[1] >> 16 << 8) + (array2[2] >> 16);
                offset++;
                // ChangeIcon returns the advanced state, which must be stored back before the next
                // AttachControl call.
                nextData = DriveDesigner.ChangeIcon(nextData);
                length--;
            }
            while (length > 0);
        }
    }
}
