/*
 * Resamples a 4-byte-per-pixel image into ARGB raster pixels with the table-weighted filter set up
 * by DiskDictionary, carrying alpha as a fourth channel. For each output pixel it visits rows and
 * columns while the table indices stay below UncheckImage << 8. The weighted sums are divided by
 * the weight total and clamped to 0..255. An optional ImageToken is rendered first into a scratch
 * array over the same span, and its low byte then replaces each pixel's alpha.
 */
using MivaFen;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class OutlineInvoker : DiskDictionary
    {
        private ImageToken containerHandle;

        /// <summary>
        /// Pixel bytes from the first strip, with width managerMap and height parentId;
        /// containerHeader is the shift applied to each product of table weights.
        /// </summary>
        protected byte[] queryDisposed;
        protected int managerMap;
        protected int parentId;
        protected int containerHeader = 14;

        internal OutlineInvoker(PdfVisualImage pdfImage, DriveDesigner resizer, ProcessLoader multiBaseLinear, byte alpha, ImageToken interpolationMethod)
            : base(pdfImage, resizer, multiBaseLinear, alpha)
        {
            dataInitialized = 4;
            managerMap = pdfImage.Width;
            parentId = pdfImage.Height;
            containerHandle = interpolationMethod;
            queryDisposed = ((PdfImageStream)pdfImage.ImageStream).Strips[0];
        }

        internal override void DetachTeltanex(int[] raster, int offset, int sourceX, int sourceY, int length)
        {
            nextData.BatchBuildActivator((double)sourceX + propStoreInstance, (double)sourceY + generatorCount, length);
            int num = 0;
            // Keeps the span start for the alpha pass, after the loop has advanced offset.
            var num2 = offset;
            uint num3 = handlerHandle.UncheckImage;
            int num4 = (int)num3 << 8;
            int num5 = (int)num3 * queryHeader >> 1;
            int num6 = (int)num3 * keywordsCollection >> 1;
            _ = queryHeader;
            short[] hideView = handlerHandle.HideView;
            int[] array = new int[length];
            if (containerHandle != null)
            {
                // The mask uses the span-start coordinates, which the loop below overwrites.
                containerHandle.DetachTeltanex(array, 0, sourceX, sourceY, length);
            }
            do
            {
                nextData.AttachControl(ref sourceX, ref sourceY);
                sourceX += filterMap - num5;
                sourceY += userDataInitialized - num6;
                // A new array is allocated for every output pixel, and all four sums, alpha
                // included, start at 8192 before the division.
                var array2 = new int[4]
                {
                    8192,
                    8192,
                    8192,
                    8192
                };
                int num7 = sourceY >> 8;
                int num8 = (255 - (sourceY & 0xFF)) * colorInitialized >> 8;
                int num9 = 0;
                int num10 = sourceX >> 8;
                // The column table index starts from the part of the texel beyond the fraction:
                // fraction 0 with step 128 gives (255 * 128) >> 8 = 127.
                int num11 = (255 - (sourceX & 0xFF)) * firstGenerator >> 8;
                int num12 = num11;
                int num13 = num7;
                int num14 = num10;
                int num15;
                int num16;
                while (true)
                {
                    num15 = num13;
                    if (num15 < 0)
                    {
                        num15 = 0;
                    }
                    else if (num15 >= parentId)
                    {
                        num15 = parentId - 1;
                    }
                    int num17 = hideView[num8];
                    num11 = num12;
                    while (true)
                    {
                        num16 = num14;
                        if (num16 < 0)
                        {
                            num16 = 0;
                        }
                        else if (num16 >= managerMap)
                        {
                            num16 = managerMap - 1;
                        }
                        num = ((parentId - num15 - 1) * managerMap + num16) * dataInitialized;
                        // The weight of this texel is the row weight times the column weight, plus
                        // 8192 for rounding, shifted right by containerHeader (14).
                        int num18 = num17 * hideView[num11] + 8192 >> containerHeader;
                        array2[0] += queryDisposed[num] * num18;
                        array2[1] += queryDisposed[num + 1] * num18;
                        array2[2] += queryDisposed[num + 2] * num18;
                        array2[3] += queryDisposed[num + 3] * num18;
                        num9 += num18;
                        num11 += firstGenerator;
                        if (num11 >= num4)
                        {
                            break;
                        }
                        num14++;
                    }
                    num8 += colorInitialized;
                    if (num8 >= num4)
                    {
                        break;
                    }
                    num14 = num10;
                    num13++;
                }
                // Dividing by the weight total normalises the sums; a total of zero makes the
                // division throw.
                array2[0] /= num9;
                array2[1] /= num9;
                array2[2] /= num9;
                array2[3] /= num9;
                if (array2[0] < 0)
                {
                    array2[0] = 0;
                }
                if (array2[1] < 0)
                {
                    array2[1] = 0;
                }
                if (array2[2] < 0)
                {
                    array2[2] = 0;
                }
                if (array2[3] < 0)
                {
                    array2[3] = 0;
                }
                if (array2[3] > 255)
                {
                    array2[3] = 255;
                }
                if (array2[0] > 255)
                {
                    array2[0] = 255;
                }
                if (array2[1] > 255)
                {
                    array2[1] = 255;
                }
                if (array2[2] > 255)
                {
                    array2[2] = 255;
                }
                // Alpha goes through (a * lockPosition + 255) >> 8, so a = 200 with lockPosition
                // 255 gives 51255 >> 8 = 200.
                raster[offset] = ((array2[3] * lockPosition + 255 >> 8 << 24) + (array2[0] << 16) + (array2[1] << 8) + array2[2]);
                offset++;
                nextData = DriveDesigner.ChangeIcon(nextData);
                length--;
            }
            while (length > 0);
            if (containerHandle != null)
            {
                for (var i = 0; i < array.Length; i++)
                {
                    // When a mask is set, its low byte replaces the filtered alpha computed above,
                    // again scaled by lockPosition.
                    raster[num2 + i] = (raster[num2 + i] & 0xFFFFFF) + ((array[i] & 0xFF) * lockPosition + 255 >> 8 << 24);
                }
            }
        }
    }
}
