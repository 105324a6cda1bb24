/*
 * Resamples a source image of four bytes per pixel into a span of packed ARGB values, weighting
 * taps with a table shared through nextVersion, and can replace each pixel's alpha with a mask
 * sampler's output. For each output pixel it reads the current fixed-point source position from
 * the shared ViewCollection and shifts it so the taps centre on that position. It then sums
 * edge-clamped source pixels, each weighted by a row entry times a column entry, and normalises
 * the total. Finally it clamps each channel to 0..255, packs the pixel and advances the view by
 * one.
 */
using CoreGraphics;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Content;
using MivaFen.Core;
using ObjCRuntime;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class ContextLoader : AssemblyEditor
    {
        private ControlEventArgs maskSampler;
        protected byte[] rootData;
        protected int addressInstance;
        protected int keywordsCollection;
        /// <summary>
        /// Shift that brings the product of two weight-table entries back down to scale. It pairs
        /// with the 8192 term that is added before the shift.
        /// </summary>
        protected int firstHandler = 14;

        internal ContextLoader(PdfVisualImage image, ViewCollection actions, ActivityService cache, byte operation, ControlEventArgs mask)
            : base(image, actions, cache, operation)
        {
            logLength = 4;
            addressInstance = image.Width;
            keywordsCollection = image.Height;
            maskSampler = mask;
            // Source bytes, four per pixel, with rows stored bottom-up as the index in
            // BuildTextFile shows.
            rootData = ((image.ImageStream) as PdfImageStream).Strips[0];
        }

        internal override void BuildTextFile(int[] data, int offset, int x, int y, int count)
        {
            var view = urlInstance;

            view.AttachView(x + managerMap, y + valuesDisposed, count);

            var sum = new int[4];

            int mapIndex = 0;
            var rowIndex = offset;

            // Upper bound for both weight indices; each tap loop stops once its index reaches this
            // value.
            int cellSum = (int)nextVersion.ListDirectory << 8;
            int cellSizeHalf = ((int)nextVersion.ListDirectory * idCollection) >> 1;
            int cellHeightHalf = ((int)nextVersion.ListDirectory * messageInstance) >> 1;
            var filter = nextVersion.DetachAspect;
            int[] maskData = new int[count];
            // The mask is sampled here, while x and y still hold the span start, because the loop
            // below overwrites both with source coordinates.
            if (maskSampler != null)
            {
                maskSampler.BuildTextFile(maskData, 0, x, y, count);
            }
            do
            {
                // view is the same object that SplitDirectory advances at the end of each pass, so
                // this reads the position for the current output pixel, with 8 fractional bits.
                view.JoinDeployment(ref x, ref y);
                // corrections
                x = x + lockHeader - cellSizeHalf;
                // Both coordinates are moved by the lockHeader and wrapperSet offsets and back by
                // half the footprint, so the first tap lands to the left of and above the sample
                // point.
                y = y + wrapperSet - cellHeightHalf;
                sum[0] = sum[1] = sum[2] = sum[3] = 8192;

                int rowStart = y >> 8;
                // Start index into the table is the part of the pixel left after the fraction,
                // scaled by the row step. For example, y & 255 = 64 with a step of 256 gives
                // (191*256) >> 8 = 191.
                int rowWeight = (255 - (y & 255)) * activeTimer >> 8;
                int weightSum = 0;

                int columnStart = x >> 8;
                int columnWeightStart = (255 - (x & 255)) * rootManager >> 8;
                int columnWeight = columnWeightStart;
                int column = columnStart;
                int row = rowStart;
                int clampedColumn = column;
                int clampedRow = row;
                while (true)
                {
                    //вычисляем строку
                    clampedRow = row;
                    // Rows and columns outside the image are clamped, so taps beyond an edge
                    // repeat the edge pixel.
                    if (clampedRow < 0)
                    {
                        clampedRow = 0;
                    }
                    else if (clampedRow >= keywordsCollection)
                    {
                        clampedRow = keywordsCollection - 1;
                    }
                    int rowFactor = filter[rowWeight];
                    columnWeight = columnWeightStart;
                    while (true)
                    {
                        clampedColumn = column;
                        if (clampedColumn < 0)
                        {
                            clampedColumn = 0;
                        }
                        else if (clampedColumn >= addressInstance)
                        {
                            clampedColumn = addressInstance - 1;
                        }
                        //получаем цвет ячейки
                        mapIndex = ((keywordsCollection - clampedRow - 1) * addressInstance + clampedColumn) * logLength;
                        //расчет веса пиксела
                        int weight = rowFactor * filter[columnWeight] + 8192 >> firstHandler;

                        // mapIndex flips rows: with height 10 and width 5, row 0 column 2 starts
                        // at byte (9*5+2)*4 = 188. In the weight, addition binds tighter than the
                        // shift, so it is (a*b + 8192) >> 14, the rounded product of the two table
                        // entries.
                        sum[0] += rootData[mapIndex] * weight;
                        sum[1] += rootData[mapIndex + 1] * weight;
                        sum[2] += rootData[mapIndex + 2] * weight;
                        sum[3] += rootData[mapIndex + 3] * weight;

                        weightSum += weight;
                        columnWeight = columnWeight + rootManager;
                        if (columnWeight >= cellSum)
                        {
                            break;
                        }
                        column = column + 1;
                    }
                    rowWeight = rowWeight + activeTimer;
                    if (rowWeight >= cellSum)
                    {
                        break;
                    }
                    column = columnStart;
                    row = row + 1;
                }
                // Dividing by the summed weights normalises the result no matter how many taps the
                // loop bounds allowed.
                sum[0] = sum[0] / weightSum;
                sum[1] = sum[1] / weightSum;
                sum[2] = sum[2] / weightSum;
                sum[3] = sum[3] / weightSum;

                // These clamps keep every channel within 0..255 when the weighted average falls
                // outside that range.
                if (sum[0] < 0)
                {
                    sum[0] = 0;
                }
                if (sum[1] < 0)
                {
                    sum[1] = 0;
                }
                if (sum[2] < 0)
                {
                    sum[2] = 0;
                }
                if (sum[3] < 0)
                {
                    sum[3] = 0;
                }

                if (sum[3] > 255)
                {
                    sum[3] = 255;
                }

                if (sum[0] > 255)
                {
                    sum[0] = 255;
                }
                if (sum[1] > 255)
                {
                    sum[1] = 255;
                }
                if (sum[2] > 255)
                {
                    sum[2] = 255;
                }

                // Alpha is scaled by logSet with rounding. For example, sum[3] = 255 and logSet =
                // 128 give (32640 + 255) >> 8 = 128. The three colour sums fill bits 16, 8 and 0.
                data[offset] = (((sum[3] * logSet + 255) >> 8) << 24)
                            + (sum[0] << 16) + (sum[1] << 8) + sum[2];

                offset = offset + 1;

                // Advances the shared view by one output pixel. The do-while runs its body once
                // even when count is zero.
                urlInstance = ViewCollection.SplitDirectory(urlInstance);
                count = count - 1;
            } while (count > 0);

            // rowIndex still holds the starting offset. The mask's low byte, scaled by logSet as
            // alpha was above, replaces the alpha of every pixel written in this call.
            if (maskSampler != null)
            {
                for (int i = 0; i < maskData.Length; i++)
                {
                    data[rowIndex + i] = (data[rowIndex + i] & 0xffffff) + ((((maskData[i] & 0xff) * logSet + 255) >> 8) << 24);
                }
            }
        }
    }
}
