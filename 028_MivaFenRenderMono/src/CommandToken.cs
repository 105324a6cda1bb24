/*
 * Blends a source onto a destination buffer in place, one pixel at a time, under an 8-bit
 * per-pixel mask. It handles four destination layouts: packed 32-bit ARGB ints, four-byte RGBA
 * bytes, three-byte RGB with an implied opaque destination, and one byte per pixel. Each layout
 * has one overload that takes a per-pixel source buffer and one that takes a single packed colour
 * used for every pixel. Every method walks nodeInstance pixels from its start offsets and skips
 * pixels whose mask byte is 0. A mask byte below 255 scales the source alpha, and nothing is
 * written where that scaled alpha is 0. Each colour channel follows a two-branch rule: it
 * saturates when source and destination together fill the overlap, and otherwise divides the
 * destination term.
 */
namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Overrides the AspectService blend entry points with the two-branch rule and declares no
    /// fields of its own, so each call reads and writes only the arrays and ranges it is handed.
    /// </summary>
    class CommandToken : AspectService
    {
        public CommandToken()
        {
        }

        #region Предопределение в плоскости

        /// <summary>
        /// Per-pixel source of packed ARGB ints (alpha in bits 24–31, red 16–23, green 8–15, blue
        /// 0–7) blended into a destination with the same packing. Pixel i reads handlerID[nodeID +
        /// i], lastCaption[optionsLength + i] and syncObjectHandle[firstNode + i], so all three
        /// arrays need nodeInstance entries past their offsets; a nodeInstance of zero or less
        /// writes nothing.
        /// </summary>
        internal override void BatchBuildTeltanex(int[] syncObjectHandle, int firstNode, int nodeInstance, int[] handlerID, int nodeID, byte[] lastCaption, int optionsLength)
        {
            {
                // Channels are bytes, so every intermediate product below is at most 255 × 255 =
                // 65025, well inside int range.
                byte alpha, blue, green, red, srcAlpha, srcRed, srcGreen, srcBlue;
                for (int index = 0; index < nodeInstance; index++)
                {
                    // A mask byte of 0 leaves the destination pixel untouched and skips reading
                    // the source for it.
                    if (lastCaption[optionsLength + index] != 0)
                    {
                        // The & 0xFF after each shift strips the sign bits that an arithmetic
                        // right shift copies in when the packed alpha is 128 or more and the int
                        // is negative.
                        srcAlpha = (byte)((handlerID[nodeID + index] >> 24) & 0xFF);
                        srcRed = (byte)((handlerID[nodeID + index] >> 16) & 0xFF);
                        srcGreen = (byte)((handlerID[nodeID + index] >> 8) & 0xFF);
                        srcBlue = (byte)((handlerID[nodeID + index] >> 0) & 0xFF);

                        // Mask 255 keeps the source alpha as it is, and smaller masks scale it.
                        // Example: alpha 200 under mask 128 gives (200 × 128 + 255) >> 8 = 25855
                        // >> 8 = 100. Only alpha is scaled here; the colour channels keep their
                        // full value.
                        if (lastCaption[optionsLength + index] < 255)
                        {
                            srcAlpha = (byte)((srcAlpha * lastCaption[optionsLength + index] + 255) >> 8);
                        }

                        // A source that the mask scaled down to alpha 0 adds nothing, and this
                        // check also keeps srcAlpha out of the divisor in the blend below.
                        if (srcAlpha != 0)
                        {
                            alpha = (byte)((syncObjectHandle[firstNode + index] >> 24) & 0xFF);
                            red = (byte)((syncObjectHandle[firstNode + index] >> 16) & 0xFF);
                            green = (byte)((syncObjectHandle[firstNode + index] >> 8) & 0xFF);
                            blue = (byte)((syncObjectHandle[firstNode + index] >> 0) & 0xFF);

                            // invSrcAlpha holds 255 minus the destination alpha, and invAlpha
                            // holds 255 minus the source alpha; each weights the other side's
                            // colour in the terms outside the overlap.
                            byte invSrcAlpha = (byte)(255 - alpha), invAlpha = (byte)(255 - srcAlpha);
                            // dstPart is destination colour times source alpha, partNPartN is
                            // source colour times destination alpha, and part4Part4 is the product
                            // of the two alphas; comparing the sum of the first two with
                            // part4Part4 picks the branch for each channel.
                            int dstPart1 = red * srcAlpha, dstPart2 = green * srcAlpha, dstPart3 = blue * srcAlpha;
                            int part1Part1 = srcRed * alpha, part2Part2 = srcGreen * alpha, part3Part3 = srcBlue * alpha;
                            int part4Part4 = srcAlpha * alpha;

                            // When the two colour terms together reach the alpha product, the
                            // overlap saturates to part4Part4. Example with both alphas 255,
                            // source red 200 and destination red 100: 51000 + 25500 ≥ 65025, so
                            // the result is (65025 + 0 + 0 + 255) >> 8 = 255. Otherwise the
                            // destination term is divided down: with source red 50, 25500 / (255 −
                            // 12800 / 255) = 25500 / 205 = 124, plus (0 + 0 + 255) >> 8 = 0, so
                            // 100 becomes 124.
                            red = (byte)(part1Part1 + dstPart1 >= part4Part4 ? part4Part4 + srcRed * invSrcAlpha + red * invAlpha + 255 >> 8 : dstPart1 / (255 - (srcRed << 8) / srcAlpha) + (srcRed * invSrcAlpha + red * invAlpha + 255 >> 8));
                            green = (byte)(part2Part2 + dstPart2 >= part4Part4 ? part4Part4 + srcGreen * invSrcAlpha + green * invAlpha + 255 >> 8 : dstPart2 / (255 - (srcGreen << 8) / srcAlpha) + (srcGreen * invSrcAlpha + green * invAlpha + 255 >> 8));
                            blue = (byte)(part3Part3 + dstPart3 >= part4Part4 ? part4Part4 + srcBlue * invSrcAlpha + blue * invAlpha + 255 >> 8 : dstPart3 / (255 - (srcBlue << 8) / srcAlpha) + (srcBlue * invSrcAlpha + blue * invAlpha + 255 >> 8));

                            // The result alpha is the union of the two coverages: source plus
                            // destination minus their rounded product. Example: 128 and 128 give
                            // 256 − ((16384 + 255) >> 8) = 256 − 64 = 192.
                            alpha = (byte)(srcAlpha + alpha - (srcAlpha * alpha + 255 >> 8));

                            // Repacks the pixel as ARGB. An alpha of 128 or more lands in the sign
                            // bit, so the stored int turns negative while keeping the same bits.
                            syncObjectHandle[firstNode + index] = (alpha << 24) + (red << 16) + (green << 8) + blue;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Same blend as the overload above, but one packed ARGB colour is used for every pixel.
        /// The mask is read from nodeID at lastCaption + i and the destination at firstNode + i.
        /// </summary>
        internal override void BatchBuildTeltanex(int[] syncObjectHandle, int firstNode, int nodeInstance, int handlerID, byte[] nodeID, int lastCaption)
        {
            {
                byte alpha, blue, green, red, srcAlpha, srcRed, srcGreen, srcBlue;
                for (int index = 0; index < nodeInstance; index++)
                {
                    if (nodeID[lastCaption + index] != 0)
                    {
                        // The colour is unpacked again for every masked pixel because the mask
                        // step below overwrites srcAlpha; reusing the previous pixel's value would
                        // compound the scaling.
                        srcAlpha = (byte)((handlerID >> 24) & 0xFF);
                        srcRed = (byte)((handlerID >> 16) & 0xFF);
                        srcGreen = (byte)((handlerID >> 8) & 0xFF);
                        srcBlue = (byte)((handlerID >> 0) & 0xFF);

                        if (nodeID[lastCaption + index] < 255)
                        {
                            // Example: colour alpha 255 under mask 64 gives (255 × 64 + 255) >> 8
                            // = 16575 >> 8 = 64.
                            srcAlpha = (byte)((srcAlpha * nodeID[lastCaption + index] + 255) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            alpha = (byte)((syncObjectHandle[firstNode + index] >> 24) & 0xFF);
                            red = (byte)((syncObjectHandle[firstNode + index] >> 16) & 0xFF);
                            green = (byte)((syncObjectHandle[firstNode + index] >> 8) & 0xFF);
                            blue = (byte)((syncObjectHandle[firstNode + index] >> 0) & 0xFF);

                            byte invSrcAlpha = (byte)(255 - alpha), invAlpha = (byte)(255 - srcAlpha);
                            int dstPart1 = red * srcAlpha, dstPart2 = green * srcAlpha, dstPart3 = blue * srcAlpha;
                            int part1Part1 = srcRed * alpha, part2Part2 = srcGreen * alpha, part3Part3 = srcBlue * alpha;
                            int part4Part4 = srcAlpha * alpha;

                            // The branch is chosen per channel, so red can saturate while green
                            // and blue take the division path in the same pixel.
                            red = (byte)(part1Part1 + dstPart1 >= part4Part4 ? part4Part4 + srcRed * invSrcAlpha + red * invAlpha + 255 >> 8 : dstPart1 / (255 - (srcRed << 8) / srcAlpha) + (srcRed * invSrcAlpha + red * invAlpha + 255 >> 8));
                            green = (byte)(part2Part2 + dstPart2 >= part4Part4 ? part4Part4 + srcGreen * invSrcAlpha + green * invAlpha + 255 >> 8 : dstPart2 / (255 - (srcGreen << 8) / srcAlpha) + (srcGreen * invSrcAlpha + green * invAlpha + 255 >> 8));
                            blue = (byte)(part3Part3 + dstPart3 >= part4Part4 ? part4Part4 + srcBlue * invSrcAlpha + blue * invAlpha + 255 >> 8 : dstPart3 / (255 - (srcBlue << 8) / srcAlpha) + (srcBlue * invSrcAlpha + blue * invAlpha + 255 >> 8));

                            // Here the subtracted product never exceeds the smaller alpha, so the
                            // destination alpha can only grow or stay the same.
                            alpha = (byte)(srcAlpha + alpha - (srcAlpha * alpha + 255 >> 8));

                            syncObjectHandle[firstNode + index] = (alpha << 24) + (red << 16) + (green << 8) + blue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Предопределение жэдра по алгоритму &quot;Competition&quot;.
        /// </summary>
        /// <param name="syncObjectHandle">Результирующая палитра</param>
        /// <param name="firstNode">Индекс начала вычисления</param>
        /// <param name="nodeInstance">Количество повторений секции</param>
        /// <param name="handlerID">Объект источник</param>
        /// <param name="nodeID">Индекс начала вычисления объекта источника</param>
        /// <param name="lastCaption">Объект-маска</param>
        /// <param name="optionsLength">Индекс начала вычисления объекта-маски</param>
        internal override void BatchBuildTeltanex(byte[] syncObjectHandle, int firstNode, int nodeInstance, byte[] handlerID, int nodeID, byte[] lastCaption, int optionsLength)
        {
            {
                // Both colour buffers hold four bytes per pixel in red, green, blue, alpha order,
                // so pixel i sits at offset + (i << 2); for example, pixel 3 starts at offset +
                // 12. The mask still advances one byte per pixel, and each colour buffer needs 4 ×
                // nodeInstance bytes past its offset.
                byte alpha, blue, green, red, srcAlpha, srcRed, srcGreen, srcBlue;
                for (int index = 0; index < nodeInstance; index++)
                {
                    if (lastCaption[optionsLength + index] != 0)
                    {
                        // The byte order here is R, G, B, A, unlike the int overloads, where alpha
                        // is the top byte.
                        srcRed = handlerID[nodeID + (index << 2)];
                        srcGreen = handlerID[nodeID + (index << 2) + 1];
                        srcBlue = handlerID[nodeID + (index << 2) + 2];
                        srcAlpha = handlerID[nodeID + (index << 2) + 3];


                        if (lastCaption[optionsLength + index] < 255)
                        {
                            srcAlpha = (byte)((srcAlpha * lastCaption[optionsLength + index] + 255) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            red = syncObjectHandle[firstNode + (index << 2)];
                            green = syncObjectHandle[firstNode + (index << 2)+ 1];
                            blue = syncObjectHandle[firstNode + (index << 2) + 2];
                            alpha = syncObjectHandle[firstNode + (index << 2) + 3];

                            // The weights and the branch rule are the same as in the packed-int
                            // overload; only the way pixels are read and written differs.
                            byte invSrcAlpha = (byte)(255 - alpha), invAlpha = (byte)(255 - srcAlpha);
                            int dstPart1 = red * srcAlpha, dstPart2 = green * srcAlpha, dstPart3 = blue * srcAlpha;
                            int part1Part1 = srcRed * alpha, part2Part2 = srcGreen * alpha, part3Part3 = srcBlue * alpha;
                            int part4Part4 = srcAlpha * alpha;

                            red = (byte)(part1Part1 + dstPart1 >= part4Part4 ? part4Part4 + srcRed * invSrcAlpha + red * invAlpha + 255 >> 8 : dstPart1 / (255 - (srcRed << 8) / srcAlpha) + (srcRed * invSrcAlpha + red * invAlpha + 255 >> 8));
                            green = (byte)(part2Part2 + dstPart2 >= part4Part4 ? part4Part4 + srcGreen * invSrcAlpha + green * invAlpha + 255 >> 8 : dstPart2 / (255 - (srcGreen << 8) / srcAlpha) + (srcGreen * invSrcAlpha + green * invAlpha + 255 >> 8));
                            blue = (byte)(part3Part3 + dstPart3 >= part4Part4 ? part4Part4 + srcBlue * invSrcAlpha + blue * invAlpha + 255 >> 8 : dstPart3 / (255 - (srcBlue << 8) / srcAlpha) + (srcBlue * invSrcAlpha + blue * invAlpha + 255 >> 8));

                            // The combined alpha is kept in srcAlpha and written out as the fourth
                            // byte.
                            srcAlpha = (byte)(srcAlpha + alpha - (srcAlpha * alpha + 255 >> 8));

                            syncObjectHandle[firstNode + (index << 2)] = red;
                            syncObjectHandle[firstNode + (index << 2) + 1] = green;
                            syncObjectHandle[firstNode + (index << 2) + 2] = blue;
                            syncObjectHandle[firstNode + (index << 2) + 3] = srcAlpha;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Предопределение жэдра по алгоритму &quot;Competition&quot;.
        /// </summary>
        /// <param name="syncObjectHandle">Результирующая палитра</param>
        /// <param name="firstNode">Индекс начала вычисления</param>
        /// <param name="nodeInstance">Количество повторений секции</param>
        /// <param name="handlerID">Объект источник</param>
        /// <param name="nodeID">Объект-маска источника</param>
        /// <param name="lastCaption">Индекс начала вычисления объекта-маски</param>
        internal override void BatchBuildTeltanex(byte[] syncObjectHandle, int firstNode, int nodeInstance, int handlerID, byte[] nodeID, int lastCaption)
        {
            {
                // A single packed ARGB colour is blended into a four-byte RGBA destination. The
                // source is unpacked with shifts, and the destination is read byte by byte at
                // firstNode + (i << 2).
                byte alpha, blue, green, red, srcAlpha, srcRed, srcGreen, srcBlue;
                for (int index = 0; index < nodeInstance; index++)
                {
                    if (nodeID[lastCaption + index] != 0)
                    {
                        // The colour is unpacked inside the loop because the mask step below
                        // overwrites srcAlpha for each pixel.
                        srcAlpha = (byte)((handlerID >> 24) & 0xFF);
                        srcRed = (byte)((handlerID >> 16) & 0xFF);
                        srcGreen = (byte)((handlerID >> 8) & 0xFF);
                        srcBlue = (byte)((handlerID >> 0) & 0xFF);

                        if (nodeID[lastCaption + index] < 255)
                        {
                            srcAlpha = (byte)((srcAlpha * nodeID[lastCaption + index] + 255) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            red = syncObjectHandle[firstNode + (index << 2)];
                            green = syncObjectHandle[firstNode + (index << 2) + 1];
                            blue = syncObjectHandle[firstNode + (index << 2) + 2];
                            alpha = syncObjectHandle[firstNode + (index << 2) + 3];

                            byte invSrcAlpha = (byte)(255 - alpha), invAlpha = (byte)(255 - srcAlpha);
                            int dstPart1 = red * srcAlpha, dstPart2 = green * srcAlpha, dstPart3 = blue * srcAlpha;
                            int part1Part1 = srcRed * alpha, part2Part2 = srcGreen * alpha, part3Part3 = srcBlue * alpha;
                            int part4Part4 = srcAlpha * alpha;

                            red = (byte)(part1Part1 + dstPart1 >= part4Part4 ? part4Part4 + srcRed * invSrcAlpha + red * invAlpha + 255 >> 8 : dstPart1 / (255 - (srcRed << 8) / srcAlpha) + (srcRed * invSrcAlpha + red * invAlpha + 255 >> 8));
                            green = (byte)(part2Part2 + dstPart2 >= part4Part4 ? part4Part4 + srcGreen * invSrcAlpha + green * invAlpha + 255 >> 8 : dstPart2 / (255 - (srcGreen << 8) / srcAlpha) + (srcGreen * invSrcAlpha + green * invAlpha + 255 >> 8));
                            blue = (byte)(part3Part3 + dstPart3 >= part4Part4 ? part4Part4 + srcBlue * invSrcAlpha + blue * invAlpha + 255 >> 8 : dstPart3 / (255 - (srcBlue << 8) / srcAlpha) + (srcBlue * invSrcAlpha + blue * invAlpha + 255 >> 8));

                            // The union alpha goes to the fourth byte of the destination pixel.
                            srcAlpha = (byte)(srcAlpha + alpha - (srcAlpha * alpha + 255 >> 8));

                            syncObjectHandle[firstNode + (index << 2)] = red;
                            syncObjectHandle[firstNode + (index << 2) + 1] = green;
                            syncObjectHandle[firstNode + (index << 2) + 2] = blue;
                            syncObjectHandle[firstNode + (index << 2) + 3] = srcAlpha;
                        }
                    }
                }
            }
        }

        #endregion

        #region Предопределение объекта-маски

        /// <summary>
        /// Предопределение объекта-маски по алгоритму &quot;Competition&quot;.
        /// </summary>
        /// <param name="syncObjectHandle">Результирующий объект-маска</param>
        /// <param name="firstNode">Индекс начала вычисления</param>
        /// <param name="nodeInstance">Количество повторений секции</param>
        /// <param name="handlerID">Объект источник</param>
        /// <param name="nodeID">Индекс начала вычисления объекта источника</param>
        /// <param name="lastCaption">Объект-маска</param>
        /// <param name="optionsLength">Индекс начала вычисления объекта-маски</param>
        internal override void DeployDatabase(byte[] syncObjectHandle, int firstNode, int nodeInstance, byte[] handlerID, int nodeID, byte[] lastCaption, int optionsLength)
        {
            // The destination here has no alpha byte and is treated as fully opaque; this constant
            // stands for that opacity. The roles are swapped from the methods above: alpha below
            // is the source's, and srcAlpha is the destination's.
            const byte srcAlpha = 0xFF;
            {
                byte alpha, blue, green, red, srcRed, srcGreen, srcBlue;
                for (int index = 0; index < nodeInstance; index++)
                {
                    if (lastCaption[optionsLength + index] != 0)
                    {
                        // The source is four-byte RGBA at nodeID + (i << 2), and its alpha byte
                        // goes into alpha.
                        srcRed = handlerID[nodeID + (index << 2)];
                        srcGreen = handlerID[nodeID + (index << 2) + 1];
                        srcBlue = handlerID[nodeID + (index << 2) + 2];
                        alpha = handlerID[nodeID + (index << 2) + 3];


                        if (lastCaption[optionsLength + index] < 255)
                        {
                            alpha = (byte)((alpha * lastCaption[optionsLength + index] + 255) >> 8);
                        }

                        if (alpha != 0)
                        {
                            // The destination is three bytes per pixel, R, G, B, at firstNode +
                            // 3i; for example, pixel 2 starts at firstNode + 6. No alpha is read
                            // from it.
                            red = syncObjectHandle[firstNode + 3 * index];
                            green = syncObjectHandle[firstNode + 3 * index + 1];
                            blue = syncObjectHandle[firstNode + 3 * index + 2];

                            // Because the destination is opaque, invSrcAlpha is always 0. Outside
                            // the overlap the source colour never appears, and only the
                            // destination colour weighted by 255 − alpha remains.
                            byte invSrcAlpha = (byte)(255 - srcAlpha), invAlpha = (byte)(255 - alpha);
                            int dstPart1 = red * alpha, dstPart2 = green * alpha, dstPart3 = blue * alpha;
                            int part1Part1 = srcRed * srcAlpha, part2Part2 = srcGreen * srcAlpha, part3Part3 = srcBlue * srcAlpha;
                            int part4Part4 = alpha * srcAlpha;

                            // Example with source alpha 255, source red 50 and destination red
                            // 100: 12750 + 25500 < 65025, so 25500 / (255 − 12800 / 255) = 25500 /
                            // 205 = 124, and red becomes 124. With source red 200 the sum reaches
                            // 65025, and the channel saturates to (65025 + 255) >> 8 = 255.
                            red = (byte)(part1Part1 + dstPart1 >= part4Part4 ? part4Part4 + srcRed * invSrcAlpha + red * invAlpha + 255 >> 8 : dstPart1 / (255 - (srcRed << 8) / alpha) + (srcRed * invSrcAlpha + red * invAlpha + 255 >> 8));
                            green = (byte)(part2Part2 + dstPart2 >= part4Part4 ? part4Part4 + srcGreen * invSrcAlpha + green * invAlpha + 255 >> 8 : dstPart2 / (255 - (srcGreen << 8) / alpha) + (srcGreen * invSrcAlpha + green * invAlpha + 255 >> 8));
                            blue = (byte)(part3Part3 + dstPart3 >= part4Part4 ? part4Part4 + srcBlue * invSrcAlpha + blue * invAlpha + 255 >> 8 : dstPart3 / (255 - (srcBlue << 8) / alpha) + (srcBlue * invSrcAlpha + blue * invAlpha + 255 >> 8));


                            // Only the three colour bytes are written, and no alpha result is
                            // computed, since the buffer has no slot for one.
                            syncObjectHandle[firstNode + 3 * index] = red;
                            syncObjectHandle[firstNode + 3 * index + 1] = green;
                            syncObjectHandle[firstNode + 3 * index + 2] = blue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Предопределение объекта-маски по алгоритму &quot;Competition&quot;.
        /// </summary>
        /// <param name="syncObjectHandle">Результирующий объект-маска</param>
        /// <param name="firstNode">Индекс начала вычисления</param>
        /// <param name="nodeInstance">Количество повторений секции</param>
        /// <param name="handlerID">Цвет источника</param>
        /// <param name="nodeID">Объект-маска</param>
        /// <param name="lastCaption">Индекс начала вычисления объекта-маски</param>
        internal override void DeployDatabase(byte[] syncObjectHandle, int firstNode, int nodeInstance, int handlerID, byte[] nodeID, int lastCaption)
        {
            // The constant again stands for an opaque three-byte destination, while alpha takes
            // the packed colour's top byte and is scaled per pixel by the mask.
            const byte srcAlpha = 0xFF;
            {
                byte alpha, blue, green, red, srcRed, srcGreen, srcBlue;
                for (int index = 0; index < nodeInstance; index++)
                {
                    if (nodeID[lastCaption + index] != 0)
                    {
                        // The colour is unpacked for each pixel so the mask scaling of alpha
                        // starts from the colour's own alpha every time.
                        alpha = (byte)((handlerID >> 24) & 0xFF);
                        srcRed = (byte)((handlerID >> 16) & 0xFF);
                        srcGreen = (byte)((handlerID >> 8) & 0xFF);
                        srcBlue = (byte)((handlerID >> 0) & 0xFF);

                        if (nodeID[lastCaption + index] < 255)
                        {
                            alpha = (byte)((alpha * nodeID[lastCaption + index] + 255) >> 8);
                        }

                        if (alpha != 0)
                        {
                            red = syncObjectHandle[firstNode + 3 * index];
                            green = syncObjectHandle[firstNode + 3 * index + 1];
                            blue = syncObjectHandle[firstNode + 3 * index + 2];

                            byte invSrcAlpha = (byte)(255 - srcAlpha), invAlpha = (byte)(255 - alpha);
                            int dstPart1 = red * alpha, dstPart2 = green * alpha, dstPart3 = blue * alpha;
                            int part1Part1 = srcRed * srcAlpha, part2Part2 = srcGreen * srcAlpha, part3Part3 = srcBlue * srcAlpha;
                            int part4Part4 = alpha * srcAlpha;

                            red = (byte)(part1Part1 + dstPart1 >= part4Part4 ? part4Part4 + srcRed * invSrcAlpha + red * invAlpha + 255 >> 8 : dstPart1 / (255 - (srcRed << 8) / alpha) + (srcRed * invSrcAlpha + red * invAlpha + 255 >> 8));
                            green = (byte)(part2Part2 + dstPart2 >= part4Part4 ? part4Part4 + srcGreen * invSrcAlpha + green * invAlpha + 255 >> 8 : dstPart2 / (255 - (srcGreen << 8) / alpha) + (srcGreen * invSrcAlpha + green * invAlpha + 255 >> 8));
                            blue = (byte)(part3Part3 + dstPart3 >= part4Part4 ? part4Part4 + srcBlue * invSrcAlpha + blue * invAlpha + 255 >> 8 : dstPart3 / (255 - (srcBlue << 8) / alpha) + (srcBlue * invSrcAlpha + blue * invAlpha + 255 >> 8));

                            syncObjectHandle[firstNode + 3 * index] = red;
                            syncObjectHandle[firstNode + 3 * index + 1] = green;
                            syncObjectHandle[firstNode + 3 * index + 2] = blue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Предопределение объекта-маски по алгоритму &quot;Competition&quot;.
        /// </summary>
        /// <param name="syncObjectHandle">Результирующий объект-маска</param>
        /// <param name="firstNode">Индекс начала вычисления</param>
        /// <param name="nodeInstance">Количество повторений секции</param>
        /// <param name="handlerID">Объект-маска источника</param>
        /// <param name="nodeID">Индекс начала вычисления объекта-маски источника</param>
        /// <param name="lastCaption">Объект-маска</param>
        /// <param name="optionsLength">Индекс начала вычисления объекта-маски</param>
        internal override void CloneDirectory(byte[] syncObjectHandle, int firstNode, int nodeInstance, byte[] handlerID, int nodeID, byte[] lastCaption, int optionsLength)
        {
            // The destination holds one byte per pixel and is treated as opaque through this
            // constant. The source holds two bytes per pixel: a value, then its alpha.
            const byte srcAlpha = 0xFF;
            {
                // srcAlpha2 carries the source value, not an alpha; alpha carries the source's
                // alpha.
                byte alpha, srcAlpha2, dstValue;
                for (int index = 0; index < nodeInstance; index++)
                {
                    if (lastCaption[optionsLength + index] != 0)
                    {
                        // Pixel i of the source sits at nodeID + (i << 1), value first and alpha
                        // second; for example, pixel 5 reads offsets 10 and 11.
                        srcAlpha2 = handlerID[nodeID + (index << 1)];
                        alpha = handlerID[nodeID + (index << 1) + 1];

                        if (lastCaption[optionsLength + index] < 255)
                        {
                            alpha = (byte)((alpha * lastCaption[optionsLength + index] + 255) >> 8);
                        }

                        if (alpha != 0)
                        {
                            // The destination and the mask both advance one byte per pixel.
                            dstValue = syncObjectHandle[firstNode + index];

                            byte invSrcAlpha = (byte)(255 - srcAlpha), invAlpha = (byte)(255 - alpha);
                            int dstPart1 = dstValue * alpha;
                            int part1Part1 = srcAlpha2 * srcAlpha, part2Part2 = alpha * srcAlpha;

                            // The same two-branch rule on a single channel. Example: alpha 255,
                            // source value 50 and destination 100 give 12750 + 25500 < 65025, so
                            // 25500 / 205 = 124, plus (0 + 255) >> 8 = 0, and 124 is stored.
                            dstValue = (byte)(part1Part1 + dstPart1 >= part2Part2 ? part2Part2 + srcAlpha2 * invSrcAlpha + dstValue * invAlpha + 255 >> 8 : dstPart1 / (255 - (srcAlpha2 << 8) / alpha) + (srcAlpha2 * invSrcAlpha + dstValue * invAlpha + 255 >> 8));

                            syncObjectHandle[firstNode + index] = dstValue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Предопределение объекта-маски по алгоритму &quot;Competition&quot;.
        /// </summary>
        /// <param name="syncObjectHandle">Результирующий объект-маска</param>
        /// <param name="firstNode">Индекс начала вычисления</param>
        /// <param name="nodeInstance">Количество повторений секции</param>
        /// <param name="handlerID">Цвет источника</param>
        /// <param name="nodeID">Объект-маска</param>
        /// <param name="lastCaption">Индекс начала вычисления объекта-маски</param>
        internal override void CloneDirectory(byte[] syncObjectHandle, int firstNode, int nodeInstance, int handlerID, byte[] nodeID, int lastCaption)
        {
            // In the single-value form the int packs alpha in bits 8–15 and the value in bits 0–7;
            // higher bits are ignored.
            const byte srcAlpha = 0xFF;
            {
                byte alpha, srcAlpha2, dstValue;
                for (int index = 0; index < nodeInstance; index++)
                {
                    if (nodeID[lastCaption + index] != 0)
                    {
                        // The values are read again for each masked pixel because the mask scaling
                        // below overwrites alpha.
                        alpha = (byte)((handlerID >> 8) & 0xFF);
                        srcAlpha2 = (byte)((handlerID >> 0) & 0xFF);

                        if (nodeID[lastCaption + index] < 255)
                        {
                            alpha = (byte)((alpha * nodeID[lastCaption + index] + 255) >> 8);
                        }

                        if (alpha != 0)
                        {
                            dstValue = syncObjectHandle[firstNode + index];

                            byte invSrcAlpha = (byte)(255 - srcAlpha), invAlpha = (byte)(255 - alpha);
                            int dstPart1 = dstValue * alpha;
                            int part1Part1 = srcAlpha2 * srcAlpha, part2Part2 = alpha * srcAlpha;

                            dstValue = (byte)(part1Part1 + dstPart1 >= part2Part2 ? part2Part2 + srcAlpha2 * invSrcAlpha + dstValue * invAlpha + 255 >> 8 : dstPart1 / (255 - (srcAlpha2 << 8) / alpha) + (srcAlpha2 * invSrcAlpha + dstValue * invAlpha + 255 >> 8));

                            syncObjectHandle[firstNode + index] = dstValue;
                        }
                    }
                }
            }
        }

        #endregion
    }
}
