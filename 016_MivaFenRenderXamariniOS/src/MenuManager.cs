/*
 * Fills ARGB raster pixels from a 4-byte-per-pixel image by bilinear interpolation, with an
 * optional second ImageToken whose output replaces the alpha. The mask token first renders the
 * same span into a scratch array while sourceX and sourceY still hold the span start. The main
 * loop then blends the four clamped neighbours of each sample point and packs the colour with
 * alpha scaled by lockPosition. When a mask is present, a final pass keeps the colour bits and
 * swaps in the mask's low byte, scaled by lockPosition, as the alpha.
 */
using MivaFen;
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class MenuManager : ImageToken
    {
        /// <summary>
        /// Optional mask source; when it is null, the image's own fourth byte supplies the alpha.
        /// </summary>
        private ImageToken containerHandle;

        internal MenuManager(PdfVisualImage pdfImage, DriveDesigner resizer, byte alpha, ImageToken interpolationMethod)
            : base(pdfImage, resizer, alpha)
        {
            dataInitialized = 4;
            containerHandle = interpolationMethod;
        }

        internal override void DetachTeltanex(int[] raster, int offset, int sourceX, int sourceY, int length)
        {
            nextData.BatchBuildActivator((double)sourceX + propStoreInstance, (double)sourceY + generatorCount, length);
            byte[] array = ((PdfImageStream)handlerHeader.ImageStream).Strips[0];
            int width = handlerHeader.Width;
            int height = handlerHeader.Height;
            var array2 = new int[4];
            var array3 = new int[length];
            int num;
            // Start of the span, kept because offset moves forward in the loop and the mask pass
            // needs the first pixel again.
            int num2 = offset;
            if (containerHandle != null)
            {
                // This is called before the loop, which overwrites sourceX and sourceY with
                // per-pixel positions.
                containerHandle.DetachTeltanex(array3, 0, sourceX, sourceY, length);
            }
            do
            {
                sourceX = 0;
                sourceY = 0;
                nextData.AttachControl(ref sourceX, ref sourceY);
                sourceX -= filterMap;
                sourceY -= userDataInitialized;
                int num5 = sourceX >> 8;
                int num6 = sourceY >> 8;
                // All four sums start at 32768 so that the final shift by 16 rounds.
                array2[0] = (array2[1] = (array2[2] = (array2[3] = 32768)));
                sourceX &= 0xFF;
                sourceY &= 0xFF;
                int num7 = num5;
                if (num7 < 0)
                {
                    num7 = 0;
                }
                if (num7 >= width)
                {
                    num7 = width - 1;
                }
                int num8 = num6;
                if (num8 < 0)
                {
                    num8 = 0;
                }
                if (num8 >= height)
                {
                    num8 = height - 1;
                }
                num = ((handlerHeader.Height - num8 - 1) * width + num7) * dataInitialized;
                int num9 = (rootValues - sourceX) * (rootValues - sourceY);
                // A texel whose fourth byte is 0 adds 255 to each colour sum in place of its
                // stored bytes and adds nothing to the alpha sum.
                if (array[num + 3] == 0)
                {
                    array2[0] += num9 * 255;
                    array2[1] += num9 * 255;
                    array2[2] += num9 * 255;
                }
                else
                {
                    array2[0] += num9 * array[num++];
                    array2[1] += num9 * array[num++];
                    array2[2] += num9 * array[num++];
                    array2[3] += num9 * array[num];
                }
                num7 = num5 + 1;
                if (num7 < 0)
                {
                    num7 = 0;
                }
                if (num7 >= width)
                {
                    num7 = width - 1;
                }
                num = ((handlerHeader.Height - num8 - 1) * width + num7) * dataInitialized;
                num9 = sourceX * (rootValues - sourceY);
                if (array[num + 3] == 0)
                {
                    array2[0] += num9 * 255;
                    array2[1] += num9 * 255;
                    array2[2] += num9 * 255;
                }
                else
                {
                    array2[0] += num9 * array[num++];
                    array2[1] += num9 * array[num++];
                    array2[2] += num9 * array[num++];
                    array2[3] += num9 * array[num];
                }
                num7 = num5;
                if (num7 < 0)
                {
                    num7 = 0;
                }
                if (num7 >= width)
                {
                    num7 = width - 1;
                }
                num8 = num6 + 1;
                if (num8 < 0)
                {
                    num8 = 0;
                }
                if (num8 >= height)
                {
                    num8 = height - 1;
                }
                if (num8 >= height)
                {
                    num8 = height - 1;
                }
                num = ((handlerHeader.Height - num8 - 1) * width + num7) * dataInitialized;
                num9 = (rootValues - sourceX) * sourceY;
                if (array[num + 3] == 0)
                {
                    array2[0] += num9 * 255;
                    array2[1] += num9 * 255;
                    array2[2] += num9 * 255;
                }
                else
                {
                    array2[0] += num9 * array[num++];
                    array2[1] += num9 * array[num++];
                    array2[2] += num9 * array[num++];
                    array2[3] += num9 * array[num];
                }
                num7 = num5 + 1;
                if (num7 < 0)
                {
                    num7 = 0;
                }
                if (num7 >= width)
                {
                    num7 = width - 1;
                }
                num = ((handlerHeader.Height - num8 - 1) * width + num7) * dataInitialized;
                num9 = sourceX * sourceY;
                if (array[num + 3] == 0)
                {
                    array2[0] += num9 * 255;
                    array2[1] += num9 * 255;
                    array2[2] += num9 * 255;
                }
                else
                {
                    array2[0] += num9 * array[num++];
                    array2[1] += num9 * array[num++];
                    array2[2] += num9 * array[num++];
                    array2[3] += num9 * array[num];
                }
                // Alpha is the blended fourth byte times lockPosition, divided by 255: a blended
                // 255 with lockPosition 128 gives 128.
                raster[offset] = ((array2[3] >> 16) * lockPosition / 255 << 24) + (array2[0] >> 16 << 16) + (array2[1] >> 16 << 8) + (array2[2] >> 16);
                offset++;
                nextData = DriveDesigner.ChangeIcon(nextData);
                length--;
            }
            while (length > 0);
            if (containerHandle != null)
            {
                for (var i = 0; i < array3.Length; i++)
                {
                    // The mask's low byte m becomes the alpha as (m * lockPosition + 255) >> 8, so
                    // m 255 with lockPosition 255 gives 65280 >> 8 = 255; the lower 24 colour bits
                    // are kept.
                    raster[num2 + i] = (raster[num2 + i] & 0xFFFFFF) + ((array3[i] & 0xFF) * lockPosition + 255 >> 8 << 24);
                }
            }
        }
    }
}
