/*
 * Blends a source onto a destination in place with a min-based rule, for four layouts: packed ARGB
 * ints, four-byte RGBA bytes, three-byte RGB with an implied opaque destination, and one-byte
 * values fed by a two-byte value-and-alpha source. Each layout has a per-pixel-source overload and
 * a single-packed-colour overload. All of them walk nodeInstance pixels from their offsets, driven
 * by one mask byte per pixel. A mask of 0 skips the pixel, a mask below 255 scales the source
 * first, and a scaled alpha of 0 skips the write. In the overlap each channel keeps the smaller of
 * the two cross-weighted colours, and the parts outside the overlap are added on.
 */
using System;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Declares no fields of its own; each override writes only into the destination array within
    /// the range it is given.
    /// </summary>
    class EditorList : AspectService
    {
        public EditorList()
        {
        }

        #region Предопределение в плоскости

        /// <summary>
        /// Pixel i reads the packed ARGB ints handlerID[nodeID + i] and syncObjectHandle[firstNode
        /// + i] and the mask byte lastCaption[optionsLength + i], so each array needs nodeInstance
        /// entries past its offset.
        /// </summary>
        internal override void BatchBuildTeltanex(int[] syncObjectHandle, int firstNode, int nodeInstance, int[] handlerID, int nodeID, byte[] lastCaption, int optionsLength)
        {
            {
                byte alpha, blue, green, red, srcAlpha, srcRed, srcGreen, srcBlue;
                for (int index = 0; index < nodeInstance; index++)
                {
                    if (lastCaption[optionsLength + index] != 0)
                    {
                        srcAlpha = (byte)((handlerID[nodeID + index] >> 24) & 0xFF);
                        srcRed = (byte)((handlerID[nodeID + index] >> 16) & 0xFF);
                        srcGreen = (byte)((handlerID[nodeID + index] >> 8) & 0xFF);
                        srcBlue = (byte)((handlerID[nodeID + index] >> 0) & 0xFF);

                        // Unlike the two-branch blend, a partial mask here scales all four source
                        // channels, not only alpha, so colour stays in step with alpha. Example:
                        // red 200 and alpha 255 under mask 128 become (25600 + 255) >> 8 = 100 and
                        // (32640 + 255) >> 8 = 128.
                        if (lastCaption[optionsLength + index] < 255)
                        {
                            srcRed = (byte)((srcRed * lastCaption[optionsLength + index] + 255) >> 8);
                            srcGreen = (byte)((srcGreen * lastCaption[optionsLength + index] + 255) >> 8);
                            srcBlue = (byte)((srcBlue * lastCaption[optionsLength + index] + 255) >> 8);
                            srcAlpha = (byte)((srcAlpha * lastCaption[optionsLength + index] + 255) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            // The & 0xFF after each shift clears the sign bits copied in when the
                            // packed destination alpha is 128 or more.
                            alpha = (byte)((syncObjectHandle[firstNode + index] >> 24) & 0xFF);
                            red = (byte)((syncObjectHandle[firstNode + index] >> 16) & 0xFF);
                            green = (byte)((syncObjectHandle[firstNode + index] >> 8) & 0xFF);
                            blue = (byte)((syncObjectHandle[firstNode + index] >> 0) & 0xFF);

                            // invSrcAlpha is 255 minus the destination alpha and invAlpha is 255
                            // minus the source alpha; each weights the other side's colour outside
                            // the overlap.
                            byte invSrcAlpha = (byte)(255 - alpha), invAlpha = (byte)(255 - srcAlpha);

                            // The overlap term takes the smaller of source colour × destination
                            // alpha and destination colour × source alpha, so the darker
                            // contribution wins. Example with both alphas 255, source red 200 and
                            // destination red 100: Math.Min(51000, 25500) = 25500, both outer
                            // terms are 0, and (25500 + 255) >> 8 = 100, so the darker destination
                            // value stays.
                            red = (byte)((Math.Min(srcRed * alpha, red * srcAlpha) + srcRed * invSrcAlpha + red * invAlpha + 255) >> 8);
                            green = (byte)((Math.Min(srcGreen * alpha, green * srcAlpha) + srcGreen * invSrcAlpha + green * invAlpha + 255) >> 8);
                            blue = (byte)((Math.Min(srcBlue * alpha, blue * srcAlpha) + srcBlue * invSrcAlpha + blue * invAlpha + 255) >> 8);

                            // Coverage union: source plus destination minus their rounded product.
                            // Example: 255 and 0 give 255 − ((0 + 255) >> 8) = 255.
                            alpha = (byte)(srcAlpha + alpha - (srcAlpha * alpha + 255 >> 8));

                            // Repacks the pixel as ARGB; an alpha of 128 or more sets the sign bit
                            // of the stored int.
                            syncObjectHandle[firstNode + index] = (alpha << 24) + (red << 16) + (green << 8) + blue;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// One packed ARGB colour is used for every pixel, with the mask read from nodeID at
        /// lastCaption + i and the destination at firstNode + i.
        /// </summary>
        internal override void BatchBuildTeltanex(int[] syncObjectHandle, int firstNode, int nodeInstance, int handlerID, byte[] nodeID, int lastCaption)
        {
            {
                byte alpha, blue, green, red, srcAlpha, srcRed, srcGreen, srcBlue;
                for (int index = 0; index < nodeInstance; index++)
                {
                    if (nodeID[lastCaption + index] != 0)
                    {
                        // The colour is unpacked for each masked pixel because the mask step below
                        // overwrites all four source channels, which must be restored before the
                        // next pixel.
                        srcAlpha = (byte)((handlerID >> 24) & 0xFF);
                        srcRed = (byte)((handlerID >> 16) & 0xFF);
                        srcGreen = (byte)((handlerID >> 8) & 0xFF);
                        srcBlue = (byte)((handlerID >> 0) & 0xFF);

                        if (nodeID[lastCaption + index] < 255)
                        {
                            srcRed = (byte)((srcRed * nodeID[lastCaption + index] + 255) >> 8);
                            srcGreen = (byte)((srcGreen * nodeID[lastCaption + index] + 255) >> 8);
                            srcBlue = (byte)((srcBlue * nodeID[lastCaption + index] + 255) >> 8);
                            srcAlpha = (byte)((srcAlpha * nodeID[lastCaption + index] + 255) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            alpha = (byte)((syncObjectHandle[firstNode + index] >> 24) & 0xFF);
                            red = (byte)((syncObjectHandle[firstNode + index] >> 16) & 0xFF);
                            green = (byte)((syncObjectHandle[firstNode + index] >> 8) & 0xFF);
                            blue = (byte)((syncObjectHandle[firstNode + index] >> 0) & 0xFF);

                            byte invSrcAlpha = (byte)(255 - alpha), invAlpha = (byte)(255 - srcAlpha);

                            // Each channel is computed on its own from the same pair of alphas,
                            // using the same min rule as the per-pixel overload.
                            red = (byte)((Math.Min(srcRed * alpha, red * srcAlpha) + srcRed * invSrcAlpha + red * invAlpha + 255) >> 8);
                            green = (byte)((Math.Min(srcGreen * alpha, green * srcAlpha) + srcGreen * invSrcAlpha + green * invAlpha + 255) >> 8);
                            blue = (byte)((Math.Min(srcBlue * alpha, blue * srcAlpha) + srcBlue * invSrcAlpha + blue * invAlpha + 255) >> 8);

                            alpha = (byte)(srcAlpha + alpha - (srcAlpha * alpha + 255 >> 8));

                            syncObjectHandle[firstNode + index] = (alpha << 24) + (red << 16) + (green << 8) + blue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Предопределение жэдра по алгоритму &quot;EditorialList&quot;.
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
                // Source and destination hold four bytes per pixel in R, G, B, A order at offset +
                // (i << 2), while the mask advances one byte per pixel.
                byte alpha, blue, green, red, srcAlpha, srcRed, srcGreen, srcBlue;
                for (int index = 0; index < nodeInstance; index++)
                {
                    if (lastCaption[optionsLength + index] != 0)
                    {
                        srcRed = handlerID[nodeID + (index << 2)];
                        srcGreen = handlerID[nodeID + (index << 2) + 1];
                        srcBlue = handlerID[nodeID + (index << 2) + 2];
                        srcAlpha = handlerID[nodeID + (index << 2) + 3];

                        if (lastCaption[optionsLength + index] < 255)
                        {
                            srcRed = (byte)((srcRed * lastCaption[optionsLength + index] + 255) >> 8);
                            srcGreen = (byte)((srcGreen * lastCaption[optionsLength + index] + 255) >> 8);
                            srcBlue = (byte)((srcBlue * lastCaption[optionsLength + index] + 255) >> 8);
                            srcAlpha = (byte)((srcAlpha * lastCaption[optionsLength + index] + 255) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            red = syncObjectHandle[firstNode + (index << 2)];
                            green = syncObjectHandle[firstNode + (index << 2) + 1];
                            blue = syncObjectHandle[firstNode + (index << 2) + 2];
                            alpha = syncObjectHandle[firstNode + (index << 2) + 3];

                            byte invSrcAlpha = (byte)(255 - alpha), invAlpha = (byte)(255 - srcAlpha);

                            red = (byte)((Math.Min(srcRed * alpha, red * srcAlpha) + srcRed * invSrcAlpha + red * invAlpha + 255) >> 8);
                            green = (byte)((Math.Min(srcGreen * alpha, green * srcAlpha) + srcGreen * invSrcAlpha + green * invAlpha + 255) >> 8);
                            blue = (byte)((Math.Min(srcBlue * alpha, blue * srcAlpha) + srcBlue * invSrcAlpha + blue * invAlpha + 255) >> 8);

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
        /// A single packed ARGB colour is blended into a four-byte RGBA destination. The source is
        /// unpacked with shifts, and the destination is read byte by byte.
        /// </summary>
        internal override void BatchBuildTeltanex(byte[] syncObjectHandle, int firstNode, int nodeInstance, int handlerID, byte[] nodeID, int lastCaption)
        {
            {
                byte alpha, blue, green, red, srcAlpha, srcRed, srcGreen, srcBlue;
                for (int index = 0; index < nodeInstance; index++)
                {
                    if (nodeID[lastCaption + index] != 0)
                    {
                        // These are restored for each pixel because the mask scaling below
                        // overwrites them.
                        srcAlpha = (byte)((handlerID >> 24) & 0xFF);
                        srcRed = (byte)((handlerID >> 16) & 0xFF);
                        srcGreen = (byte)((handlerID >> 8) & 0xFF);
                        srcBlue = (byte)((handlerID >> 0) & 0xFF);

                        if (nodeID[lastCaption + index] < 255)
                        {
                            srcRed = (byte)((srcRed * nodeID[lastCaption + index] + 255) >> 8);
                            srcGreen = (byte)((srcGreen * nodeID[lastCaption + index] + 255) >> 8);
                            srcBlue = (byte)((srcBlue * nodeID[lastCaption + index] + 255) >> 8);
                            srcAlpha = (byte)((srcAlpha * nodeID[lastCaption + index] + 255) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            red = syncObjectHandle[firstNode + (index << 2)];
                            green = syncObjectHandle[firstNode + (index << 2) + 1];
                            blue = syncObjectHandle[firstNode + (index << 2) + 2];
                            alpha = syncObjectHandle[firstNode + (index << 2) + 3];

                            byte invSrcAlpha = (byte)(255 - alpha), invAlpha = (byte)(255 - srcAlpha);

                            red = (byte)((Math.Min(srcRed * alpha, red * srcAlpha) + srcRed * invSrcAlpha + red * invAlpha + 255) >> 8);
                            green = (byte)((Math.Min(srcGreen * alpha, green * srcAlpha) + srcGreen * invSrcAlpha + green * invAlpha + 255) >> 8);
                            blue = (byte)((Math.Min(srcBlue * alpha, blue * srcAlpha) + srcBlue * invSrcAlpha + blue * invAlpha + 255) >> 8);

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
        /// Предопределение объекта-маски по алгоритму &quot;EditorialList&quot;.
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
            {
                // The source is four-byte RGBA at nodeID + (i << 2), and the destination is
                // three-byte RGB at firstNode + 3i with no alpha byte.
                byte alpha, blue, green, red, srcAlpha, srcRed, srcGreen, srcBlue;
                for (int index = 0; index < nodeInstance; index++)
                {
                    if (lastCaption[optionsLength + index] != 0)
                    {
                        srcRed = handlerID[nodeID + (index << 2)];
                        srcGreen = handlerID[nodeID + (index << 2) + 1];
                        srcBlue = handlerID[nodeID + (index << 2) + 2];
                        srcAlpha = handlerID[nodeID + (index << 2) + 3];

                        if (lastCaption[optionsLength + index] < 255)
                        {
                            srcRed = (byte)((srcRed * lastCaption[optionsLength + index] + 255) >> 8);
                            srcGreen = (byte)((srcGreen * lastCaption[optionsLength + index] + 255) >> 8);
                            srcBlue = (byte)((srcBlue * lastCaption[optionsLength + index] + 255) >> 8);
                            srcAlpha = (byte)((srcAlpha * lastCaption[optionsLength + index] + 255) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            red = syncObjectHandle[firstNode + 3 * index];
                            green = syncObjectHandle[firstNode + 3 * index + 1];
                            blue = syncObjectHandle[firstNode + 3 * index + 2];
                            // The destination has no alpha byte and is taken as opaque. That makes
                            // invSrcAlpha 0, so the source colour enters only through the Math.Min
                            // term.
                            alpha = 0xFF;

                            byte invSrcAlpha = (byte)(255 - alpha), invAlpha = (byte)(255 - srcAlpha);

                            // Example with source red 100, alpha 128 after masking, and
                            // destination red 200: Math.Min(25500, 25600) = 25500, plus 200 × 127
                            // = 25400, gives (25500 + 0 + 25400 + 255) >> 8 = 51155 >> 8 = 199.
                            red = (byte)((Math.Min(srcRed * alpha, red * srcAlpha) + srcRed * invSrcAlpha + red * invAlpha + 255) >> 8);
                            green = (byte)((Math.Min(srcGreen * alpha, green * srcAlpha) + srcGreen * invSrcAlpha + green * invAlpha + 255) >> 8);
                            blue = (byte)((Math.Min(srcBlue * alpha, blue * srcAlpha) + srcBlue * invSrcAlpha + blue * invAlpha + 255) >> 8);

                            // Only colour is written back, and no alpha is computed for a buffer
                            // without an alpha slot.
                            syncObjectHandle[firstNode + 3 * index] = red;
                            syncObjectHandle[firstNode + 3 * index + 1] = green;
                            syncObjectHandle[firstNode + 3 * index + 2] = blue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Предопределение объекта-маски по алгоритму &quot;EditorialList&quot;.
        /// </summary>
        /// <param name="syncObjectHandle">Результирующий объект-маска</param>
        /// <param name="firstNode">Индекс начала вычисления</param>
        /// <param name="nodeInstance">Количество повторений секции</param>
        /// <param name="handlerID">Цвет источника</param>
        /// <param name="nodeID">Объект-маска</param>
        /// <param name="lastCaption">Индекс начала вычисления объекта-маски</param>
        internal override void DeployDatabase(byte[] syncObjectHandle, int firstNode, int nodeInstance, int handlerID, byte[] nodeID, int lastCaption)
        {
            {
                byte alpha, blue, green, red, srcAlpha, srcRed, srcGreen, srcBlue;
                for (int index = 0; index < nodeInstance; index++)
                {
                    if (nodeID[lastCaption + index] != 0)
                    {
                        // The colour is unpacked for each pixel because the mask step overwrites
                        // all four channels.
                        srcAlpha = (byte)((handlerID >> 24) & 0xFF);
                        srcRed = (byte)((handlerID >> 16) & 0xFF);
                        srcGreen = (byte)((handlerID >> 8) & 0xFF);
                        srcBlue = (byte)((handlerID >> 0) & 0xFF);

                        if (nodeID[lastCaption + index] < 255)
                        {
                            srcRed = (byte)((srcRed * nodeID[lastCaption + index] + 255) >> 8);
                            srcGreen = (byte)((srcGreen * nodeID[lastCaption + index] + 255) >> 8);
                            srcBlue = (byte)((srcBlue * nodeID[lastCaption + index] + 255) >> 8);
                            srcAlpha = (byte)((srcAlpha * nodeID[lastCaption + index] + 255) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            red = syncObjectHandle[firstNode + 3 * index];
                            green = syncObjectHandle[firstNode + 3 * index + 1];
                            blue = syncObjectHandle[firstNode + 3 * index + 2];
                            // The destination is opaque again: the Math.Min term carries the
                            // source, and the destination keeps 255 − srcAlpha of its own colour.
                            alpha = 0xFF;

                            byte invSrcAlpha = (byte)(255 - alpha), invAlpha = (byte)(255 - srcAlpha);

                            red = (byte)((Math.Min(srcRed * alpha, red * srcAlpha) + srcRed * invSrcAlpha + red * invAlpha + 255) >> 8);
                            green = (byte)((Math.Min(srcGreen * alpha, green * srcAlpha) + srcGreen * invSrcAlpha + green * invAlpha + 255) >> 8);
                            blue = (byte)((Math.Min(srcBlue * alpha, blue * srcAlpha) + srcBlue * invSrcAlpha + blue * invAlpha + 255) >> 8);

                            syncObjectHandle[firstNode + 3 * index] = red;
                            syncObjectHandle[firstNode + 3 * index + 1] = green;
                            syncObjectHandle[firstNode + 3 * index + 2] = blue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Предопределение объекта-маски по алгоритму &quot;EditorialList&quot;.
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
            // The constant stands for an opaque one-byte destination, while the source supplies
            // two bytes per pixel, a value and then its alpha.
            const byte srcAlpha = 0xFF;
            {
                byte alpha, srcAlpha2, dstValue;
                for (int index = 0; index < nodeInstance; index++)
                {
                    if (lastCaption[optionsLength + index] != 0)
                    {
                        // Pixel i reads the source value at nodeID + 2i and its alpha at nodeID +
                        // 2i + 1. Only the alpha is scaled by a partial mask here; the value stays
                        // at full strength.
                        srcAlpha2 = handlerID[nodeID + (index << 1)];
                        alpha = handlerID[nodeID + (index << 1) + 1];

                        if (lastCaption[optionsLength + index] < 255)
                        {
                            alpha = (byte)((alpha * lastCaption[optionsLength + index] + 255) >> 8);
                        }

                        if (alpha != 0)
                        {
                            dstValue = syncObjectHandle[firstNode + index];

                            byte invSrcAlpha = (byte)(255 - srcAlpha), invAlpha = (byte)(255 - alpha);

                            // With the destination opaque, invSrcAlpha is 0. Example: value 200,
                            // alpha 255 and destination 100 give Math.Min(51000, 25500) = 25500,
                            // and (25500 + 0 + 0 + 255) >> 8 = 100.
                            dstValue = (byte)((Math.Min(srcAlpha2 * srcAlpha, dstValue * alpha) + srcAlpha2 * invSrcAlpha + dstValue * invAlpha + 255) >> 8);
                                
                            syncObjectHandle[firstNode + index] = dstValue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Предопределение объекта-маски по алгоритму &quot;EditorialList&quot;.
        /// </summary>
        /// <param name="syncObjectHandle">Результирующий объект-маска</param>
        /// <param name="firstNode">Индекс начала вычисления</param>
        /// <param name="nodeInstance">Количество повторений секции</param>
        /// <param name="handlerID">Цвет источника</param>
        /// <param name="nodeID">Объект-маска</param>
        /// <param name="lastCaption">Индекс начала вычисления объекта-маски</param>
        internal override void CloneDirectory(byte[] syncObjectHandle, int firstNode, int nodeInstance, int handlerID, byte[] nodeID, int lastCaption)
        {
            // In the single-value form, alpha comes from bits 8–15 of the int and the value from
            // bits 0–7.
            const byte srcAlpha = 0xFF;
            {
                byte alpha, srcAlpha2, dstValue;
                for (int index = 0; index < nodeInstance; index++)
                {
                    if (nodeID[lastCaption + index] != 0)
                    {
                        // The values are read again for each pixel because the mask scaling below
                        // overwrites alpha.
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

                            // Example with alpha 128, value 50 and destination 200:
                            // Math.Min(12750, 25600) = 12750, plus 200 × 127 = 25400 and 255,
                            // gives 38405 >> 8 = 150.
                            dstValue = (byte)((Math.Min(srcAlpha2 * srcAlpha, dstValue * alpha) + srcAlpha2 * invSrcAlpha + dstValue * invAlpha + 255) >> 8);

                            syncObjectHandle[firstNode + index] = dstValue;
                        }
                    }
                }
            }
        }

        #endregion
    }
}
