/*
 * Resamples a pixel surface into a new surface that covers the whole-pixel bounds of a scaled and
 * possibly mirrored destination rectangle, using fixed-point filter weights built by
 * TeltanexOptions.CloseWindow. ResolveTemplate takes the scale and offset from an axis-aligned or
 * quarter-turn matrix, or from an explicit width and height, and passes them to SelectIcon.
 * SelectIcon builds a weight table for each axis that has more than one source pixel, allocates
 * the output, and then takes one of four paths: a constant fill, a single-row pass, a
 * single-column pass, or a separable pass. In the separable pass each source row is resampled
 * horizontally into an int ring buffer, and WriteResampledRow then combines the buffered rows
 * vertically. Each weight table is read as entries laid out one after another: a first source
 * index, a tap count, and that many weights, with weights carrying eight fractional bits.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Static helpers only; no state is kept between calls, and every scratch array is allocated
    /// per call.
    /// </summary>
    internal class ControlEventArgs
    {
        /// <summary>
        /// Returns null when the matrix is neither axis-aligned nor a quarter turn and width or
        /// height is not positive, or when SelectIcon fails.
        /// </summary>
        internal static PdfRenderingSurface ResolveTemplate(PdfRenderingSurface surface, PdfMatrix matrix, int originX, int originY, int width, int height, bool smooth)
        {
            PdfRenderingSurface tmp = null;

            // Axis-aligned case: M11 and M22 are the signed destination width and height, and TX
            // and TY are the destination origin.
            if (matrix.M11 != 0 && matrix.M12 == 0 && matrix.M21 == 0 && matrix.M22 != 0)
            {
                tmp = SelectIcon(surface, matrix.TX, matrix.TY, matrix.M11, matrix.M22, smooth);
                if (tmp == null)
                    return null;

                // On success the scale and translation are replaced with the new surface's Width,
                // Height, X and Y, so the result can be placed at its own whole-pixel size and
                // position.
                matrix.M11 = tmp.Width;
                matrix.M22 = tmp.Height;
                matrix.TX = tmp.X;
                matrix.TY = tmp.Y;

                return tmp;
            }

            // Quarter-turn case: the horizontal scale comes from M12 and the vertical scale from
            // M21. TY and TX are therefore passed in swapped order, and the results are written
            // back in the same swapped order.
            if (matrix.M11 == 0 && matrix.M12 != 0 && matrix.M21 != 0 && matrix.M22 == 0)
            {
                tmp = SelectIcon(surface, matrix.TY, matrix.TX, matrix.M12, matrix.M21, smooth);
                if (tmp == null)
                    return null;

                matrix.M12 = tmp.Width;
                matrix.M21 = tmp.Height;
                matrix.TY = tmp.X;
                matrix.TX = tmp.Y;

                return tmp;
            }

            // Any other matrix (skew, arbitrary rotation, or zero scale) falls back to a plain
            // resample to width by height at the origin.
            if (width > 0 && height > 0)
            {
                tmp = SelectIcon(surface, 0, 0, width, height, smooth);
                return tmp;
            }

            return tmp;
        }

        /// <summary>
        /// A negative width or height mirrors that axis. The padding arguments carry the fractional
        /// offset of the destination edge within its first whole pixel, which the weight builder
        /// needs to place filter taps.
        /// </summary>
        internal static PdfRenderingSurface SelectIcon(PdfRenderingSurface source,
            double xPaddingOrShrinking, double yPaddingOrShrinking, double width, double height, bool smooth)
        {
            DialogLayout mode = DialogLayout.DisposeResource;
            TeltanexOptions verticalWeights = null;
            TeltanexOptions horizontalWeights = null;
            PdfRenderingSurface result = null;
            int[] buffer = null;
            int total, bufferRows, xStart, xPixelsToRender, yStart, yPixelsToRender;
            // With a negative width, the destination extends leftward from x, and the padding is
            // measured from its right edge.
            bool flipX = (width < 0);
            if (flipX)
            {
                width = -width;
                // Example: x = 10.2, width = -4.5 gives xStart = floor(5.7) = 5 and xCeiling = 11.
                // That yields 6 pixels to render and a padding of 11 - 10.2 = 0.8.
                xStart = (int)Math.Floor(xPaddingOrShrinking - width);
                double xCeiling = Math.Ceiling(xPaddingOrShrinking);
                xPixelsToRender = (int)xCeiling - xStart;
                xPaddingOrShrinking = xCeiling - xPaddingOrShrinking;
            }
            else
            {
                // Example: x = 2.3, width = 4.5 gives xStart = 2 and padding 0.3. The pixels to
                // render are ceil(0.3 + 4.5) = 5.
                xStart = (int)Math.Floor(xPaddingOrShrinking);
                xPaddingOrShrinking = xPaddingOrShrinking - xStart;
                xPixelsToRender = (int)Math.Ceiling(xPaddingOrShrinking + width);
            }

            bool flipY = (height < 0);
            if (flipY)
            {
                height = -height;
                // Flipped y: the span runs from y - height up to y, and y is kept as the high edge
                // for the padding step below.
                yStart = (int)Math.Floor(yPaddingOrShrinking - height);
                yPixelsToRender = (int)Math.Ceiling(yPaddingOrShrinking) - yStart;
            }
            else
            {
                yStart = (int)Math.Floor(yPaddingOrShrinking);
                // Unflipped y: yPaddingOrShrinking now holds the bottom edge y + height. Example:
                // y = 1.25, height = 2.5 gives yStart = 1, bottom = 3.75, and 4 - 1 = 3 rows.
                yPaddingOrShrinking = (yPaddingOrShrinking + height);
                yPixelsToRender = (int)Math.Ceiling(yPaddingOrShrinking) - yStart;
            }

            // On both branches the vertical padding is the gap between the high edge and the next
            // whole pixel; for the example above, 4 - 3.75 = 0.25.
            yPaddingOrShrinking = Math.Ceiling(yPaddingOrShrinking) - yPaddingOrShrinking;

            // A source one pixel wide has nothing to interpolate horizontally, so no horizontal
            // table is built and a single-column path is chosen below.
            if (source.Width == 1)
                horizontalWeights = null;
            else
            {
                // The last three arguments give the output span in pixels, the bytes per pixel
                // (ClearDevice), and the mirroring flag; axis 0 is horizontal and 1 is vertical.
                horizontalWeights = TeltanexOptions.CloseWindow(source.Width, xPaddingOrShrinking, width,
                    mode, 0, xPixelsToRender, source.ClearDevice, flipX);
                // A null table from the builder aborts the whole resample with null before any
                // output surface is created.
                if (horizontalWeights == null)
                    return null;
            }

            if (source.Height == 1)
                verticalWeights = null;
            else
            {
                verticalWeights = TeltanexOptions.CloseWindow(source.Height, yPaddingOrShrinking, height,
                    mode, 1, yPixelsToRender, source.ClearDevice, flipY);
                if (verticalWeights == null)
                    return null;
            }

            // The output surface is created at the whole-pixel origin and size computed above, so
            // every later index into it is relative to (xStart, yStart).
            result = source.CreateCompatibleSurface(xStart, yStart, xPixelsToRender, yPixelsToRender);

            // The null tables decide the path: neither table means a one-by-one source, so it is a
            // constant fill; only horizontal means a single row; only vertical means a single
            // column; both means the separable two-pass filter.
            if (verticalWeights == null)
            {
                if (horizontalWeights == null)
                    FillFromSinglePixel(result, source, xPixelsToRender, yPixelsToRender);
                else
                    ResampleSingleRow(result, source, horizontalWeights, source.Width, yPixelsToRender);
            }
            else if (horizontalWeights == null)
                ResampleSingleColumn(result, source, verticalWeights, source.Height, xPixelsToRender, flipY);
            else
            {
                Deployment rowResampler = null;
                // Ints per buffered row: output pixels across times channels. For example, 100
                // output pixels at 4 channels gives 400 accumulators.
                total = horizontalWeights.BatchBuildQueue * source.ClearDevice;
                // Rows the ring buffer holds; source row r is stored in slot r % bufferRows.
                bufferRows = verticalWeights.ChangeDomain;
                // Guards the buffer size total * bufferRows against int overflow. If the guard
                // fails, result is returned as created, with no pixels written.
                if (total > 0 && bufferRows < int.MaxValue / total)
                {
                    buffer = new int[total * bufferRows];

                    // Channel counts 1, 2 and 4 get unrolled row resamplers that read a span of
                    // pixels at once, and any other count uses the per-pixel generic version.
                    switch (source.ClearDevice)
                    {
                        case 1:
                            rowResampler = ResampleRowOneChannel;
                            break;
                        case 2:
                            rowResampler = ResampleRowTwoChannels;
                            break;
                        case 4:
                            rowResampler = ResampleRowFourChannels;
                            break;
                        default:
                            rowResampler = ResampleRowAnyChannels;
                            break;
                    }

                    // row is declared outside the loop so it survives across output rows, which
                    // lets each source row be resampled into the buffer only once.
                    int row = 0, j = 0;
                    for (j = 0; j < verticalWeights.BatchBuildQueue; j++)
                    {
                        // InsertSolution[j] is the offset of output row j's entry; the entry
                        // starts with the first source row and the tap count.
                        int bufRow = verticalWeights.InsertSolution[j];
                        int tmpWidth = verticalWeights.InsertSolution[bufRow++];
                        // Fills the buffer up to the last source row this output row needs.
                        // Example: if output row 0 taps rows 0 to 2 and row 1 taps rows 1 to 3,
                        // the second pass resamples only row 3. With flipY the source row is read
                        // from the bottom, as Height - 1 - row.
                        for (int tmpCount = verticalWeights.InsertSolution[bufRow++]; row < tmpWidth + tmpCount; row++)
                            rowResampler(buffer, total * (row % bufferRows), source,
                                ((flipY) ? (source.Height - 1 - row) : row) * source.Width, horizontalWeights);

                        // Output row j begins at pixel index j * result.Width, and its vertical
                        // taps are read from the buffered horizontal sums.
                        WriteResampledRow(result, j * result.Width, buffer, verticalWeights, total, j, smooth);
                    }// end of for
                }// end of if
            }// end of else
            // Every path that reaches this point returns the allocated surface; only a null weight
            // table yields null.
            return result;
        }

        /// <summary>
        /// Copies the source's pixel (0, 0) into every position of a width by height block of
        /// target, one SetPixel call per pixel.
        /// </summary>
        private static void FillFromSinglePixel(PdfRenderingSurface target, PdfRenderingSurface source, int width, int height)
        {
            byte[] pixel = new byte[source.ClearDevice];

            source.GetPixel(0, 0, pixel, 0);

            int j;

            for (int i = 0; i < height; i++)
            {
                for (j = 0; j < width; j++)
                    target.SetPixel(j, i, pixel, 0);
            }
        }

        /// <summary>
        /// Horizontal-only pass for a one-pixel-tall source. The first target row is computed from
        /// the weights, and that row is then copied to the remaining rows.
        /// </summary>
        private static void ResampleSingleRow(PdfRenderingSurface target, PdfRenderingSurface source, TeltanexOptions weights, int sourceWidth, int rows)
        {
            int[] data = weights.InsertSolution;
            // The first entry starts at the offset stored in InsertSolution[0]. Each entry is
            // followed directly by the next: source index, tap count, then count weights.
            int position = weights.InsertSolution[0];


            int k, j, sourceIndex, channel, p;
            int[] sums = new int[32];

            // Up to 32 channels fit in the sums array; the channel count comes from the weight
            // table, not from the source.
            int channels = weights.DisposeConnection;
            byte[] pixel = new byte[channels];

            int i = 0;
            // When OpenMethod is set, outputs are written from the last column backward, which
            // produces the horizontally mirrored row from the same tap order.
            if (weights.OpenMethod)
            {
                i = weights.BatchBuildQueue - 1;
                k = weights.BatchBuildQueue;
                for (; k > 0; k--)
                {
                    sourceIndex = data[position];
                    position++;
                    j = data[position];
                    position++;
                    for (channel = 0; channel < channels; channel++)
                        sums[channel] = 0;

                    // Source pixels are read consecutively from sourceIndex, one per weight, and
                    // each channel accumulates pixel value times weight.
                    while (j-- > 0)
                    {
                        source.GetNthPixel(sourceIndex, pixel, 0);
                        for (channel = 0; channel < channels; channel++)
                            sums[channel] += pixel[channel] * data[position];
                        sourceIndex++;
                        position++;
                    }

                    for (channel = 0; channel < channels; channel++)
                    {
                        // The weights carry eight fractional bits, so adding 128 and shifting by 8
                        // rounds to nearest. Example: a sum of 51,328 gives (51,328 + 128) >> 8 =
                        // 201. Results are clamped to 0 to 255, since negative filter lobes can
                        // overshoot.
                        p = (sums[channel] + (1 << 7)) >> 8;
                        if (p < 0)
                            p = 0;
                        else if (p > 255)
                            p = 255;
                        pixel[channel] = (byte)p;
                    }
                    target.SetNthPixel(i, pixel, 0);
                    i--;
                }
                i++;
            }
            else
            {
                k = weights.BatchBuildQueue;
                for (; k > 0; k--)
                {
                    sourceIndex = data[position];
                    position++;
                    j = data[position];
                    position++;
                    for (channel = 0; channel < channels; channel++)
                        sums[channel] = 0;

                    while (j-- > 0)
                    {
                        source.GetNthPixel(sourceIndex, pixel, 0);
                        for (channel = 0; channel < channels; channel++)
                            sums[channel] += pixel[channel] * data[position];
                        sourceIndex++;
                        position++;
                    }

                    for (channel = 0; channel < channels; channel++)
                    {
                        p = (sums[channel] + (1 << 7)) >> 8;
                        if (p < 0)
                            p = 0;
                        else if (p > 255)
                            p = 255;
                        pixel[channel] = (byte)p;
                    }
                    target.SetNthPixel(i, pixel, 0);
                    i++;
                }
            }

            // Row 0 of target is read back as a span and reused for every other row.
            byte[] rowBytes = new byte[target.Width * target.ClearDevice];
            target.GetSpan(0, 0, target.Width, rowBytes, 0);

            // The pre-decrement copies rows - 1 down to 1 and skips row 0; when rows is 1, nothing
            // is copied.
            while ((--rows) > 0)
                target.SetSpan(0, rows, target.Width, rowBytes, 0);
        }

        /// <summary>
        /// Vertical-only pass for a one-pixel-wide source: the source's Nth pixel is its Nth row.
        /// Each output value is computed once and copied across the row, filling the target in
        /// row-major order.
        /// </summary>
        private static void ResampleSingleColumn(PdfRenderingSurface target, PdfRenderingSurface source, TeltanexOptions weights, int sourceHeight, int columns, bool flipped)
        {
            int[] data = weights.InsertSolution;
            int position = weights.InsertSolution[0];

            int k, j, sx, p;
            int[] sums = new int[32];

            int channels = source.ClearDevice;
            byte[] pixel = new byte[channels];

            int i = 0;
            if (flipped)
            {
                // Both values are lowered by one: sourceHeight becomes the last row index for
                // mirroring, and columns becomes the number of copies after the computed pixel.
                sourceHeight--;
                columns--;
                k = weights.BatchBuildQueue;

                for (; k > 0; k--)
                {
                    sx = data[position];
                    position++;
                    j = data[position];
                    position++;
                    // When flipped, the tap start is mirrored and taps then walk upward. Example:
                    // with height 10 and start 2, rows 7, 6 and 5 are read.
                    sx = sourceHeight - sx;

                    for (int s = 0; s < channels; s++)
                        sums[s] = 0;

                    while (j-- > 0)
                    {
                        source.GetNthPixel(sx, pixel, 0);
                        for (int s = 0; s < channels; s++)
                            sums[s] += pixel[s] * data[position];
                        sx--;
                        position++;
                    }

                    for (int s = 0; s < channels; s++)
                    {
                        p = (sums[s] + (1 << 7)) >> 8;
                        if (p < 0)
                            p = 0;
                        else if (p > 255)
                            p = 255;
                        pixel[s] = (byte)p;
                    }
                    target.SetNthPixel(i, pixel, 0);
                    i++;

                    // Each copy reads back the pixel just written, which spreads one value across
                    // the whole output row.
                    for (j = columns; j > 0; j--)
                    {
                        target.GetNthPixel(i - 1, pixel, 0);
                        target.SetNthPixel(i, pixel, 0);
                        i++;
                    }
                }// end of for
                return;
            }

            // Unflipped path: same layout, but the taps walk downward from the entry's source row.
            columns--;
            k = weights.BatchBuildQueue;
            for (; k > 0; k--)
            {
                sx = data[position];
                position++;
                j = data[position];
                position++;
                for (int s = 0; s < channels; s++)
                    sums[s] = 0;

                while (j-- > 0)
                {
                    source.GetNthPixel(sx, pixel, 0);
                    for (int s = 0; s < channels; s++)
                        sums[s] += pixel[s] * data[position];
                    sx++;
                    position++;
                }

                for (int s = 0; s < channels; s++)
                {
                    p = (sums[s] + (1 << 7)) >> 8;
                    if (p < 0)
                        p = 0;
                    else if (p > 255)
                        p = 255;
                    pixel[s] = (byte)p;
                }
                target.SetNthPixel(i, pixel, 0);
                i++;

                for (j = columns; j > 0; j--)
                {
                    target.GetNthPixel((i - 1), pixel, 0);
                    target.SetNthPixel(i, pixel, 0);
                    i++;
                }
            }// end of for
        }

        /// <summary>
        /// Horizontal pass for any channel count. It stores raw weighted sums in buffer starting at
        /// offset, one int per channel per output pixel, unrounded; WriteResampledRow does the
        /// scaling.
        /// </summary>
        private static void ResampleRowAnyChannels(int[] buffer, int offset, PdfRenderingSurface source, int rowStart, TeltanexOptions weights)
        {
            int[] data = weights.InsertSolution;
            int position = weights.InsertSolution[0];

            int k, j, p;
            byte[] pixel;
            int channels = weights.DisposeConnection;
            pixel = new byte[channels];

            int index;
            if (weights.OpenMethod)
            {
                // Mirrored output starts at the last output pixel's slot and moves back one pixel
                // per entry.
                offset = offset + ((weights.BatchBuildQueue - 1) * channels);

                k = weights.BatchBuildQueue;
                for (; k > 0; k--)
                {
                    index = rowStart + data[position++];
                    j = data[position++];

                    for (p = 0; p < channels; p++)
                        buffer[offset + p] = 0;
                    while (j-- > 0)
                    {
                        source.GetNthPixel(index, pixel, 0);
                        // The inner loop advances offset by channels while accumulating, and the
                        // line after the loop moves it back, so every tap lands on the same output
                        // pixel.
                        p = channels;
                        for (; p > 0; p--)
                            buffer[offset++] += pixel[channels - p] * data[position];
                        index++;
                        offset = offset - channels;
                        position++;
                    }

                    offset = offset - channels;
                }
                return;
            }

            k = weights.BatchBuildQueue;
            for (; k > 0; k--)
            {
                index = rowStart + data[position++];
                j = data[position++];
                for (p = 0; p < channels; p++)
                    buffer[offset + p] = 0;

                while (j-- > 0)
                {
                    source.GetNthPixel(index, pixel, 0);

                    p = channels;
                    for (; p > 0; p--)
                        buffer[offset++] += pixel[channels - p] * data[position];

                    index++;
                    offset = offset - channels;
                    position++;
                }
                // Unmirrored output moves forward one pixel per entry.
                offset = offset + channels;
            }
        }

        /// <summary>
        /// One-channel horizontal pass. Each entry's taps are fetched as one contiguous span with
        /// GetNthPixels, and the weighted sum is stored directly as one int per output pixel.
        /// </summary>
        private static void ResampleRowOneChannel(int[] buffer, int offset, PdfRenderingSurface source, int rowStart, TeltanexOptions weights)
        {
            int[] data = weights.InsertSolution;
            int position = weights.InsertSolution[0];

            int k, j, s, count;
            int channels = weights.DisposeConnection;
            // The scratch array holds a whole source row, enough for any tap count up to the
            // width.
            byte[] pixels = new byte[channels * source.Width];
            if (weights.OpenMethod)
            {
                // Mirrored output begins one past the row's last slot and pre-decrements, so the
                // first entry lands in the last slot.
                offset = offset + weights.BatchBuildQueue;
                k = weights.BatchBuildQueue;
                for (; k > 0; k--)
                {
                    int Cache = 0;
                    j = 0;
                    s = data[position++];
                    count = data[position++];
                    source.GetNthPixels(rowStart + s, count, pixels, 0);
                    while (count-- > 0)
                    {
                        Cache += pixels[j] * data[position++];
                        j++;
                    }
                    offset--;
                    buffer[offset] = Cache;
                }
                return;
            }

            k = weights.BatchBuildQueue;
            for (; k > 0; k--)
            {
                int Cache = 0;
                j = 0;
                s = data[position++];
                count = data[position++];
                source.GetNthPixels(rowStart + s, count, pixels, 0);
                while (count-- > 0)
                {
                    Cache += pixels[j] * data[position++];
                    j++;
                }
                buffer[offset++] = Cache;
            }
        }

        /// <summary>
        /// Two-channel horizontal pass: pixels are interleaved pairs, and each weight applies to
        /// both values of the pair.
        /// </summary>
        private static void ResampleRowTwoChannels(int[] buffer, int offset, PdfRenderingSurface source, int rowStart, TeltanexOptions weights)
        {
            int[] data = weights.InsertSolution;
            int position = weights.InsertSolution[0];


            int k, j, s, count;

            byte[] pixels = new byte[source.ClearDevice * source.Width];
            if (weights.OpenMethod)
            {
                // In mirrored mode the pair is written back to front, with Cache2 first and then
                // Cache1, so each pixel's channel order is unchanged.
                offset = offset + 2 * weights.BatchBuildQueue;
                k = weights.BatchBuildQueue;
                for (; k > 0; k--)
                {
                    int Cache1 = 0, Cache2 = 0;
                    j = 0;
                    s = data[position++];
                    count = data[position++];
                    source.GetNthPixels(rowStart + s, count, pixels, 0);
                    while (count-- > 0)
                    {
                        Cache1 += pixels[2 * j] * data[position];
                        Cache2 += pixels[2 * j + 1] * data[position];
                        position++;
                        j++;
                    }
                    offset--;
                    buffer[offset] = Cache2;
                    offset--;
                    buffer[offset] = Cache1;
                }
                return;
            }

            k = weights.BatchBuildQueue;
            for (; k > 0; k--)
            {
                int Cache1 = 0, Cache2 = 0;
                j = 0;
                s = data[position++];
                count = data[position++];
                source.GetNthPixels(rowStart + s, count, pixels, 0);
                while (count-- > 0)
                {
                    Cache1 += pixels[2 * j] * data[position];
                    Cache2 += pixels[2 * j + 1] * data[position];
                    position++;
                    j++;
                }
                buffer[offset++] = Cache1;
                buffer[offset++] = Cache2;
            }
        }

        /// <summary>
        /// Four-channel horizontal pass with four separate sums per output pixel. In mirrored mode
        /// each group of four is filled from its end, keeping channel order within the pixel.
        /// </summary>
        private static void ResampleRowFourChannels(int[] buffer, int offset, PdfRenderingSurface source, int rowStart, TeltanexOptions weights)
        {
            int[] data = weights.InsertSolution;
            int position = weights.InsertSolution[0];


            int k, j, s, count;
            var dx = weights.DisposeConnection;

            // Scratch space for a full source row. Each tap reads four values at a stride of dx
            // channels.
            byte[] pixels = new byte[dx * source.Width];
            if (weights.OpenMethod)
            {
                // The offset starts past the last output pixel's four slots.
                offset = offset + 4 * weights.BatchBuildQueue;
                k = weights.BatchBuildQueue;
                for (; k > 0; k--)
                {
                    int Cache1 = 0, Cache2 = 0, Cache3 = 0, Cache4 = 0;
                    j = 0;
                    s = data[position++];
                    count = data[position++];
                    source.GetNthPixels(rowStart + s, count, pixels, 0);
                    while (count-- > 0)
                    {
                        Cache1 += pixels[j * dx] * data[position];
                        Cache2 += pixels[j * dx + 1] * data[position];
                        Cache3 += pixels[j * dx + 2] * data[position];
                        Cache4 += pixels[j * dx + 3] * data[position];
                        position++;
                        j++;
                    }
                    offset--;
                    buffer[offset] = Cache4;
                    offset--;
                    buffer[offset] = Cache3;
                    offset--;
                    buffer[offset] = Cache2;
                    offset--;
                    buffer[offset] = Cache1;
                }
                return;
            }

            k = weights.BatchBuildQueue;
            for (; k > 0; k--)
            {
                int Cache1 = 0, Cache2 = 0, Cache3 = 0, Cache4 = 0;
                j = 0;
                s = data[position++];
                count = data[position++];
                source.GetNthPixels(rowStart + s, count, pixels, 0);
                while (count-- > 0)
                {
                    Cache1 += pixels[j * dx] * data[position];
                    Cache2 += pixels[j * dx + 1] * data[position];
                    Cache3 += pixels[j * dx + 2] * data[position];
                    Cache4 += pixels[j * dx + 3] * data[position];
                    position++;
                    j++;
                }
                buffer[offset++] = Cache1;
                buffer[offset++] = Cache2;
                buffer[offset++] = Cache3;
                buffer[offset++] = Cache4;
            }
        }

        /// <summary>
        /// Vertical pass for output row row. It combines taps from the horizontally resampled rows
        /// in buffer, then writes one output row of rowLength bytes at pixelIndex.
        /// </summary>
        private static void WriteResampledRow(PdfRenderingSurface target, int pixelIndex, int[] buffer, TeltanexOptions weights, int rowLength,
            int row, bool smooth)
        {
            int[] data = weights.InsertSolution;
            // InsertSolution[row] points to this output row's entry. The first increment skips the
            // entry's first source row, and k is the tap count, so position then points at the
            // first weight.
            int position = weights.InsertSolution[row];

            int column = 0;

            int k, j;
            byte[] rowBytes = new byte[rowLength];

            int i = 0;

            position++;
            k = data[position];
            position++;
            // Each of the rowLength ints across a buffered row, one per channel per pixel, is
            // filtered on its own.
            for (j = rowLength; j > 0; j--)
            {
                int u = column;
                int s = 0;
                int nStep = k;
                int r = position;
                // u steps by rowLength, one buffered row per tap, beginning with the buffer's
                // first row.
                while (nStep-- > 0)
                {
                    s += buffer[u] * data[r];
                    r++;
                    u += rowLength;
                }
                // Both passes contribute eight fractional bits, so the product is rounded at 16
                // bits. Example: value 200 times horizontal weight 256 times vertical weight 256
                // gives 13,107,200, and (13,107,200 + 32,768) >> 16 = 200.
                s = (s + (1 << 15)) >> 16;
                if (s < 0)
                    s = 0;
                else if (s > 255)
                    s = 255;
                rowBytes[i] = (byte)s;
                i++;
                column++;
            }
            // The byte count is divided by the target's channel count to give the number of pixels
            // written.
            target.SetNthPixels(pixelIndex, rowLength / target.ClearDevice, rowBytes, 0);
        }
    }
}
