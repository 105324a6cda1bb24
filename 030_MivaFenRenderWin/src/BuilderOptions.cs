/*
 * Alpha-composites a source onto a destination pixel span in place, one pixel per loop step, with
 * a per-pixel byte mask scaling how much of the source is applied. Each overload handles one
 * buffer layout: packed 32-bit ints with alpha in the top byte, four-byte blue-green-red-alpha
 * runs, three-byte blue-green-red runs, one-byte runs, or two-byte value-alpha pairs. The source
 * is either a matching buffer or one packed int used for every pixel. Where the destination holds
 * alpha, the result alpha is the union of both alphas and the source weight is divided by it, so
 * colours stay straight rather than premultiplied. Pixels whose mask or source alpha is zero are
 * left as they are.
 */
namespace MivaFen.Render.Win
{
    /// <summary>
    /// Every overload relies on the caller for bounds: input, source and mask must hold count
    /// pixels from their start indices, or an array access throws IndexOutOfRangeException partway
    /// through the span.
    /// </summary>
    class BuilderOptions : StoreInfo
    {
        public BuilderOptions() { }
        /// <summary>
        /// Per-pixel packed-int source over packed-int destination. Both ints use bits 24-31 for
        /// alpha, 16-23 for the channel named blue, 8-15 for green and 0-7 for red.
        /// </summary>
        internal override void CleanFunction(int[] input, int currentIndex, int count, int[] singlePixel, int singlePixelOffset, byte[] mask, int offset)
        {
            byte maskAlpha;
            int o = 0;
            for (; o < count; o++)
            {
                // (a*m + 255) >> 8 approximates a*m/255 and is exact at the ends: a=255, m=255
                // gives 65280 >> 8 = 255, and a=128, m=255 gives 32895 >> 8 = 128. Either factor
                // zero gives 255 >> 8 = 0, and any nonzero product gives at least 1, so the next
                // test skips exactly the pixels with zero mask or zero source alpha.
                maskAlpha = (byte)(((((singlePixel[singlePixelOffset + o] >> 24) & 255) * mask[offset + o]) + 255) >> 8);
                if (maskAlpha != 0)
                {
                    // A fully opaque effective source replaces the destination outright, alpha
                    // included, and skips the floating-point path.
                    if (maskAlpha == 255)
                    {
                        input[currentIndex + o] = singlePixel[singlePixelOffset + o];
                    }
                    else
                    {
                        byte blue = (byte)((singlePixel[singlePixelOffset + o] >> 16) & 255);
                        byte green = (byte)((singlePixel[singlePixelOffset + o] >> 8) & 255);
                        byte red = (byte)(singlePixel[singlePixelOffset + o] & 255);
                        byte originAlpha = (byte)((input[currentIndex + o] >> 24) & 255);
                        byte originBlue = (byte)((input[currentIndex + o] >> 16) & 255);
                        byte originGreen = (byte)((input[currentIndex + o] >> 8) & 255);
                        byte originRed = (byte)(input[currentIndex + o] & 255);
                        double alpha = maskAlpha / (double)255;
                        // An opaque destination keeps alpha 255, and plain linear interpolation is
                        // enough. Otherwise the output alpha becomes the union da + a - da*a, and
                        // the source weight is divided by that union.
                        if (originAlpha != 255)
                        {
                            double originAlphaNorm = originAlpha / (double)255;
                            originAlphaNorm = originAlphaNorm + alpha - (originAlphaNorm * alpha);
                            originAlpha = (byte)(originAlphaNorm * 255);
                            // Example: da = 0.5 and a = 0.5 give an output alpha of 0.75 and a
                            // weight of 0.5/0.75, about 0.667. With da = 0 the weight becomes a/a
                            // = 1, so a transparent destination takes the source colour.
                            alpha /= originAlphaNorm;
                        }
                        double diff = 1 - alpha;
                        // The cast from double to byte truncates: red 100 under source 200 at
                        // weight 0.5 gives 50 + 100 = 150.
                        originRed = (byte)((originRed * diff) + (red * alpha));
                        originGreen = (byte)((originGreen * diff) + (green * alpha));
                        originBlue = (byte)((originBlue * diff) + (blue * alpha));
                        // The four fields do not overlap, so adding the shifted bytes equals
                        // OR-ing them. An alpha of 128 or more makes the int negative with the
                        // same bit pattern.
                        input[currentIndex + o] = (originAlpha << 24) + (originBlue << 16) + (originGreen << 8) + originRed;
                    }
                }
            }
        }
        /// <summary>
        /// Same blend with one packed colour for the whole span. Its colour channels are unpacked
        /// once before the loop, and only the mask varies per pixel.
        /// </summary>
        internal override void CleanFunction(int[] input, int currentIndex, int count, int singlePixel, byte[] mask, int offset)
        {
            byte maskAlpha;
            byte originAlpha;
            byte originBlue;
            byte originGreen;
            byte originRed;
            byte blue = (byte)((singlePixel >> 16) & 255);
            byte green = (byte)((singlePixel >> 8) & 255);
            byte red = (byte)(singlePixel & 255);
            for (int o = 0; o < count; o++)
            {
                // The effective alpha is the colour's alpha times this pixel's mask, rounded as in
                // the per-pixel overload.
                maskAlpha = (byte)(((((singlePixel >> 24) & 255) * mask[offset + o]) + 255) >> 8);
                if (maskAlpha != 0)
                {
                    if (maskAlpha == 255)
                    {
                        input[currentIndex + o] = singlePixel;
                    }
                    else
                    {
                        originAlpha = (byte)((input[currentIndex + o] >> 24) & 255);
                        originBlue = (byte)((input[currentIndex + o] >> 16) & 255);
                        originGreen = (byte)((input[currentIndex + o] >> 8) & 255);
                        originRed = (byte)(input[currentIndex + o] & 255);

                        double alpha = maskAlpha / (double)255;
                        if (originAlpha != 255)
                        {
                            double originAlphaNorm = originAlpha / (double)255;
                            originAlphaNorm = originAlphaNorm + alpha - (originAlphaNorm * alpha);
                            originAlpha = (byte)(originAlphaNorm * 255);
                            alpha /= originAlphaNorm;
                        }
                        double diff = 1 - alpha;
                        originRed = (byte)((originRed * diff) + (red * alpha));
                        originGreen = (byte)((originGreen * diff) + (green * alpha));
                        originBlue = (byte)((originBlue * diff) + (blue * alpha));

                        input[currentIndex + o] = (originAlpha << 24) + (originBlue << 16) + (originGreen << 8) + originRed;
                    }
                }
            }
        }
        /// <summary>
        /// Four-byte source over four-byte destination, both ordered blue, green, red, alpha. Pixel
        /// o sits at start + o*4 in both buffers and at offset + o in the mask.
        /// </summary>
        internal override void CleanFunction(byte[] input, int currentIndex, int count, byte[] singlePixel, int singlePixelOffset, byte[] mask, int offset)
        {
            byte originalBlue;
            byte originalGreen;
            byte originalRed;
            byte alpha;
            byte colorBlue;
            byte colorGreen;
            byte colorRed;
            byte colorAlpha;
            for (int o = 0; o < count; o++)
            {
                // Zero mask and zero source alpha are tested separately here, before any channel
                // is read.
                if (mask[offset + o] != 0)
                {
                    colorAlpha = singlePixel[singlePixelOffset + o * 4 + 3];
                    if (colorAlpha != 0)
                    {
                        colorRed = singlePixel[singlePixelOffset + o * 4 + 2];
                        colorGreen = singlePixel[singlePixelOffset + o * 4 + 1];
                        colorBlue = singlePixel[singlePixelOffset + o * 4];

                        originalBlue = input[currentIndex + o * 4];
                        originalGreen = input[currentIndex + o * 4 + 1];
                        originalRed = input[currentIndex + o * 4 + 2];
                        alpha = input[currentIndex + o * 4 + 3];

                        // The mask*alpha product is an int that is then scaled to 0-1 in double,
                        // with no rounding shortcut: mask 255 and alpha 128 give about 0.502.
                        // There is no fast path for a fully opaque source, so over an opaque
                        // destination that case still runs the blend with weight exactly 1.
                        double alphaNorm = mask[offset + o] * colorAlpha / (double)255 / (double)255;
                        if (alpha != 255)
                        {
                            double originAlphaNorm = alpha / (double)255;
                            originAlphaNorm = originAlphaNorm + alphaNorm - (originAlphaNorm * alphaNorm);
                            alpha = (byte)(originAlphaNorm * 255);
                            alphaNorm /= originAlphaNorm;
                        }

                        double dif = 1 - alphaNorm;
                        originalRed = (byte)((originalRed * dif) + (colorRed * alphaNorm));
                        originalGreen = (byte)((originalGreen * dif) + (colorGreen * alphaNorm));
                        originalBlue = (byte)((originalBlue * dif) + (colorBlue * alphaNorm));

                        // Channels go back in the order they were read, so the layout is
                        // preserved.
                        input[currentIndex + o * 4] = originalBlue;
                        input[currentIndex + o * 4 + 1] = originalGreen;
                        input[currentIndex + o * 4 + 2] = originalRed;
                        input[currentIndex + o * 4 + 3] = alpha;
                    }
                }
            }
        }
        /// <summary>
        /// Single packed colour over four-byte pixels. The int's low byte is written at index 2 and
        /// its bits 16-23 at index 0, so the packed order and the byte order run opposite ways.
        /// </summary>
        internal override void CleanFunction(byte[] input, int currentIndex, int count, int singlePixel, byte[] mask, int offset)
        {
            byte originalBlue;
            byte originalGreen;
            byte originalRed;
            byte alpha;
            byte colorAlpha;
            byte colorRed = (byte)(singlePixel & 255);
            byte colorGreen = (byte)((singlePixel >> 8) & 255);
            byte colorBlue = (byte)((singlePixel >> 16) & 255);
            for (int o = 0; o < count; o++)
            {
                if (mask[offset + o] != 0)
                {
                    colorAlpha = (byte)((singlePixel >> 24) & 255);
                    if (colorAlpha != 0)
                    {
                        // Rounded a*m/255 as in the packed overloads. Both factors are nonzero
                        // here, so the result is at least 1, and no zero weight reaches the blend
                        // below.
                        colorAlpha = (byte)(((colorAlpha * mask[offset + o]) + 255) >> 8);
                        // A fully opaque result copies the colour and writes alpha 255 without
                        // reading the destination.
                        if (colorAlpha == 255)
                        {
                            input[currentIndex + o * 4] = colorBlue;
                            input[currentIndex + o * 4 + 1] = colorGreen;
                            input[currentIndex + o * 4 + 2] = colorRed;
                            input[currentIndex + o * 4 + 3] = colorAlpha;
                        }
                        else
                        {
                            originalBlue = input[currentIndex + o * 4];
                            originalGreen = input[currentIndex + o * 4 + 1];
                            originalRed = input[currentIndex + o * 4 + 2];
                            alpha = input[currentIndex + o * 4 + 3];

                            double alphaNorm = colorAlpha / (double)255;
                            if (alpha != 255)
                            {
                                double originAlphaNorm = alpha / (double)255;
                                originAlphaNorm = originAlphaNorm + alphaNorm - (originAlphaNorm * alphaNorm);
                                alpha = (byte)(originAlphaNorm * 255);
                                alphaNorm /= originAlphaNorm;
                            }
                            double dif = 1 - alphaNorm;
                            originalRed = (byte)((originalRed * dif) + (colorRed * alphaNorm));
                            originalGreen = (byte)((originalGreen * dif) + (colorGreen * alphaNorm));
                            originalBlue = (byte)((originalBlue * dif) + (colorBlue * alphaNorm));

                            input[currentIndex + o * 4] = originalBlue;
                            input[currentIndex + o * 4 + 1] = originalGreen;
                            input[currentIndex + o * 4 + 2] = originalRed;
                            input[currentIndex + o * 4 + 3] = alpha;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Mixes a one-byte-per-pixel destination toward the values in two-byte source pairs, where
        /// byte 0 is the value and byte 1 its alpha. The destination has no alpha of its own, so
        /// this is plain interpolation with weight mask*alpha/65025.
        /// </summary>
        internal override void GenerateActivity(byte[] input, int currentIndex, int count, byte[] aChannel, int aChannelOffset, byte[] mask, int offset)
        {
            byte originalAlpha;
            byte maskAlpha;
            byte alphaChannelValue;
            for (int o = 0; o < count; o++)
            {
                if (mask[offset + o] != 0)
                {
                    maskAlpha = aChannel[aChannelOffset + o * 2 + 1];
                    if (maskAlpha != 0)
                    {
                        alphaChannelValue = aChannel[aChannelOffset + o * 2];

                        originalAlpha = input[currentIndex + o];

                        double alpha = mask[offset + o] * maskAlpha / (double)255 / (double)255;
                        double diff = 1 - alpha;
                        // Example: destination 0, value 200, mask 255 and alpha 128 give a weight
                        // of about 0.502 and a result of 100. With mask and alpha both 255 the
                        // weight is 1, and the value is copied.
                        originalAlpha = (byte)((originalAlpha * diff) + (alphaChannelValue * alpha));
                        input[currentIndex + o] = originalAlpha;
                    }
                }
            }
        }
        /// <summary>
        /// Single-int version of the one-channel mix, reading both the weight and the value from
        /// one int.
        /// </summary>
        internal override void GenerateActivity(byte[] input, int currentIndex, int count, int aChannel, byte[] mask, int offset)
        {
            byte originalAlpha;
            byte maskAlpha;
            // alphaChannelValue holds bits 8-15, which serve as the weight, like byte 1 of a
            // source pair.
            byte alphaChannelValue = (byte)((aChannel >> 8) & 255);
            // colorAlpha holds the low byte, which is the value the destination moves toward, like
            // byte 0 of a source pair.
            byte colorAlpha = (byte)(aChannel & 255);
            for (int o = 0; o < count; o++)
            {
                if (mask[offset + o] != 0)
                {
                    maskAlpha = alphaChannelValue;
                    if (maskAlpha != 0)
                    {
                        originalAlpha = input[currentIndex + o];

                        double alpha = mask[offset + o] * maskAlpha / (double)255 / (double)255;
                        double diff = 1 - alpha;
                        originalAlpha = (byte)((originalAlpha * diff) + (colorAlpha * alpha));
                        input[currentIndex + o] = originalAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Blends two-byte value-alpha source pairs over two-byte value-alpha destination pairs.
        /// Here offset indexes the source pairs and maskOffset the mask, whereas in the other
        /// overloads offset is the mask's start.
        /// </summary>
        internal override void HideConnection(byte[] input, int currentIndex, int count, byte[] alphaChannel, int offset, byte[] mask, int maskOffset)
        {
            for (int o = 0; o < count; o++)
            {
                if (mask[maskOffset + o] != 0)
                {
                    byte tempAlphaChannelValue = alphaChannel[offset + o * 2 + 1];
                    if (tempAlphaChannelValue != 0)
                    {
                        byte alphaChannelValue = alphaChannel[offset + o * 2];
                        byte originalValue = input[currentIndex + o * 2];
                        byte originalAlpha = input[currentIndex + o * 2 + 1];

                        // The weight is mask*alpha/65025. A destination alpha below 255 goes
                        // through the same union-and-divide step as the colour overloads, applied
                        // to the single value channel.
                        double alpha = mask[maskOffset + o] * tempAlphaChannelValue / (double)255 / (double)255;
                        if (originalAlpha != 255)
                        {
                            double originAlphaNorm = originalAlpha / (double)255;
                            originAlphaNorm = originAlphaNorm + alpha - (originAlphaNorm * alpha);
                            originalAlpha = (byte)(originAlphaNorm * 255);
                            alpha /= originAlphaNorm;
                        }
                        double diff = 1 - alpha;
                        originalValue = (byte)((originalValue * diff) + (alphaChannelValue * alpha));

                        input[currentIndex + o * 2] = originalValue;
                        input[currentIndex + o * 2 + 1] = originalAlpha;
                    }
                }
            }
        }
        /// <summary>
        /// Single-int source for the value-alpha blend. Bits 8-15, held in colorAlpha, are the
        /// alpha, and the low byte, held in alpha, is the value mixed in.
        /// </summary>
        internal override void HideConnection(byte[] input, int currentIndex, int count, int alphaChannelValue, byte[] mask, int offset)
        {
            byte originalAlpha;
            byte originalValue;
            byte colorAlpha = (byte)((alphaChannelValue >> 8) & 255);
            byte alpha = (byte)(alphaChannelValue & 255);
            for (int o = 0; o < count; o++)
            {
                if (mask[offset + o] != 0)
                {
                    // colorAlpha does not depend on o, so a zero source alpha leaves the whole
                    // span unchanged.
                    if (colorAlpha != 0)
                    {
                        originalValue = input[currentIndex + o * 2];
                        originalAlpha = input[currentIndex + o * 2 + 1];

                        double alphaNorm = mask[offset + o] * colorAlpha / (double)255 / (double)255;
                        if (originalAlpha != 255)
                        {
                            double originAlphaNorm = originalAlpha / (double)255;
                            originAlphaNorm = originAlphaNorm + alphaNorm - (originAlphaNorm * alphaNorm);
                            originalAlpha = (byte)(originAlphaNorm * 255);
                            alphaNorm /= originAlphaNorm;
                        }
                        double diff = 1 - alphaNorm;
                        originalValue = (byte)((originalValue * diff) + (alpha * alphaNorm));

                        input[currentIndex + o * 2] = originalValue;
                        input[currentIndex + o * 2 + 1] = originalAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte blue-green-red-alpha source over three-byte blue-green-red destination. Pixel
        /// o is at o*4 in the source but at o*3 in the destination.
        /// </summary>
        internal override void CloseView(byte[] input, int currentIndex, int count, byte[] singlePixel, int singlePixelOffset, byte[] mask, int offset)
        {
            byte originalBlue;
            byte originalGreen;
            byte originalRed;
            byte colorRed;
            byte colorGreen;
            byte colorBlue;
            byte colorAlpha;
            for (int o = 0; o < count; o++)
            {
                if (mask[offset + o] != 0)
                {
                    colorAlpha = singlePixel[singlePixelOffset + o * 4 + 3];
                    if (colorAlpha != 0)
                    {
                        colorRed = singlePixel[singlePixelOffset + o * 4 + 2];
                        colorGreen = singlePixel[singlePixelOffset + o * 4 + 1];
                        colorBlue = singlePixel[singlePixelOffset + o * 4];

                        originalBlue = input[currentIndex + o * 3];
                        originalGreen = input[currentIndex + o * 3 + 1];
                        originalRed = input[currentIndex + o * 3 + 2];

                        // With no stored alpha the destination counts as opaque, so only a linear
                        // mix is done and no alpha is written.
                        double alphaNorm = mask[offset + o] * colorAlpha / (double)255 / (double)255;
                        double dif = 1 - alphaNorm;
                        originalRed = (byte)((originalRed * dif) + (colorRed * alphaNorm));
                        originalGreen = (byte)((originalGreen * dif) + (colorGreen * alphaNorm));
                        originalBlue = (byte)((originalBlue * dif) + (colorBlue * alphaNorm));

                        input[currentIndex + o * 3] = originalBlue;
                        input[currentIndex + o * 3 + 1] = originalGreen;
                        input[currentIndex + o * 3 + 2] = originalRed;
                    }
                }
            }
        }
        /// <summary>
        /// Single packed colour over three-byte pixels, with the colour unpacked once outside the
        /// loop.
        /// </summary>
        internal override void CloseView(byte[] input, int currentIndex, int count, int singlePixel, byte[] mask, int offset)
        {
            byte originalBlue;
            byte originalGreen;
            byte originalRed;
            byte colorAlpha;
            byte colorRed = (byte)(singlePixel & 255);
            byte colorGreen = (byte)((singlePixel >> 8) & 255);
            byte colorBlue = (byte)((singlePixel >> 16) & 255);
            for (int o = 0; o < count; o++)
            {
                if (mask[offset + o] != 0)
                {
                    // Alpha comes from bits 24-31 and is combined with the mask in double below,
                    // without the integer rounding used by the four-byte single-colour overload.
                    colorAlpha = (byte)((singlePixel >> 24) & 255);
                    if (colorAlpha != 0)
                    {
                        originalBlue = input[currentIndex + o * 3];
                        originalGreen = input[currentIndex + o * 3 + 1];
                        originalRed = input[currentIndex + o * 3 + 2];

                        double alphaNorm = mask[offset + o] * colorAlpha / (double)255 / (double)255;
                        double dif = 1 - alphaNorm;
                        originalRed = (byte)((originalRed * dif) + (colorRed * alphaNorm));
                        originalGreen = (byte)((originalGreen * dif) + (colorGreen * alphaNorm));
                        originalBlue = (byte)((originalBlue * dif) + (colorBlue * alphaNorm));

                        input[currentIndex + o * 3] = originalBlue;
                        input[currentIndex + o * 3 + 1] = originalGreen;
                        input[currentIndex + o * 3 + 2] = originalRed;
                    }
                }
            }
        }
    }
}
