/*
 * Resamples a 3-byte-per-pixel image into ARGB raster pixels with a separable filter whose weights
 * come from the HideView table of the ProcessLoader. For each output pixel it walks a block of
 * source texels and steps through the table by the per-axis steps that DiskDictionary.GenerateFile
 * prepares. It accumulates the weighted channel sums and divides them by the weight total. Results
 * are clamped to 0..255 before packing, because the table weights are signed shorts.
 */
using MivaFen;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class BitmapType : DiskDictionary
    {
        /// <summary>
        /// Pixel bytes from the image's first strip, captured once in the constructor; managerMap
        /// and parentId hold the image's width and height.
        /// </summary>
        protected byte[] queryDisposed;
        protected int managerMap;
        protected int parentId;
        /// <summary>
        /// Right shift that brings the product of two table weights back to table scale; 8192 is
        /// added first so the shift rounds.
        /// </summary>
        protected int containerHeader = 14;

        internal BitmapType(PdfVisualImage pdfImage, DriveDesigner resizer, ProcessLoader multiBaseLinear, byte alpha)
            : base(pdfImage, resizer, multiBaseLinear, alpha)
        {
            dataInitialized = 3;
            managerMap = pdfImage.Width;
            parentId = pdfImage.Height;
            queryDisposed = ((PdfImageStream)pdfImage.ImageStream).Strips[0];
        }

        internal override void DetachTeltanex(int[] raster, int offset, int sourceX, int sourceY, int length)
        {
            nextData.BatchBuildActivator((double)sourceX + propStoreInstance, (double)sourceY + generatorCount, length);
            var array = new int[3];
            int num = 0;
            // UncheckImage << 8 (num3) is the limit that ends each walk through the table. num4
            // and num5 are UncheckImage times the 8.8 widths, halved, and they move the block
            // start back from the sample point.
            uint num2 = handlerHandle.UncheckImage;
            int num3 = (int)num2 << 8;
            int num4 = (int)num2 * queryHeader >> 1;
            int num5 = (int)num2 * keywordsCollection >> 1;
            _ = queryHeader;
            short[] hideView = handlerHandle.HideView;
            do
            {
                nextData.AttachControl(ref sourceX, ref sourceY);
                sourceX += filterMap - num4;
                sourceY += userDataInitialized - num5;
                array[0] = (array[1] = (array[2] = 8192));
                int num6 = sourceY >> 8;
                // First table index of a row, taken from the part of the texel beyond the fraction
                // and scaled by the step: fraction 64 with step 256 gives (191 * 256) >> 8 = 191.
                int num7 = (255 - (sourceY & 0xFF)) * colorInitialized >> 8;
                int num8 = 0;
                int num9 = sourceX >> 8;
                int num10 = (255 - (sourceX & 0xFF)) * firstGenerator >> 8;
                int num11 = num10;
                int num12 = num6;
                int num13 = num9;
                int num14;
                int num15;
                // The outer loop runs over source rows and the inner loop over columns. Each loop
                // ends when its table index reaches num3, so a smaller step takes more taps.
                while (true)
                {
                    num14 = num12;
                    if (num14 < 0)
                    {
                        num14 = 0;
                    }
                    else if (num14 >= parentId)
                    {
                        num14 = parentId - 1;
                    }
                    int num16 = hideView[num7];
                    num10 = num11;
                    while (true)
                    {
                        num15 = num13;
                        if (num15 < 0)
                        {
                            num15 = 0;
                        }
                        else if (num15 >= managerMap)
                        {
                            num15 = managerMap - 1;
                        }
                        // The row is flipped because image space runs upward while rows are stored top row first.
                        num = ((parentId - num14 - 1) * managerMap + num15) * dataInitialized;
                        // The 2-D weight is the row weight times the column weight, rescaled by
                        // containerHeader.
                        int num17 = num16 * hideView[num10] + 8192 >> containerHeader;
                        array[0] += queryDisposed[num] * num17;
                        array[1] += queryDisposed[num + 1] * num17;
                        array[2] += queryDisposed[num + 2] * num17;
                        num8 += num17;
                        num10 += firstGenerator;
                        if (num10 >= num3)
                        {
                            break;
                        }
                        num13++;
                    }
                    num7 += colorInitialized;
                    if (num7 >= num3)
                    {
                        break;
                    }
                    num13 = num9;
                    num12++;
                }
                // A weight total of zero would make these integer divisions throw
                // DivideByZeroException.
                array[0] /= num8;
                array[1] /= num8;
                array[2] /= num8;
                // Signed table weights can push the sums outside the byte range, so they are
                // clamped on both sides.
                if (array[0] < 0)
                {
                    array[0] = 0;
                }
                if (array[1] < 0)
                {
                    array[1] = 0;
                }
                if (array[2] < 0)
                {
                    array[2] = 0;
                }
                if (array[0] > 255)
                {
                    array[0] = 255;
                }
                if (array[1] > 255)
                {
                    array[1] = 255;
                }
                if (array[2] > 255)
                {
                    array[2] = 255;
                }
                // (255 * lockPosition + 255) >> 8 maps opacity 0..255 onto 0..255: 128 gives 32895
                // >> 8 = 128.
                raster[offset] = (255 * lockPosition + 255 >> 8 << 24) + (array[0] << 16) + (array[1] << 8) + array[2];
                offset++;
                nextData = DriveDesigner.ChangeIcon(nextData);
                length--;
            }
            while (length > 0);
        }
    }
}
