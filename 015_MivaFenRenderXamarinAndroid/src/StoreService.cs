/*
 * Blends a run of source pixels into a destination buffer in place by floating-point linear
 * interpolation, using the same method set, parameter order and pixel layouts as the integer
 * lighten blender. Each method halves the source alpha and turns it and the coverage byte into a
 * weight between 0 and 1. It then moves each destination channel toward the source by that weight,
 * truncating the result to a byte. Where the destination has its own alpha, that alpha is raised
 * to the union of both alphas, and the weight is divided by the new alpha so that transparent
 * destinations take more of the source. Each layout has a source-buffer overload and a packed
 * single-colour overload.
 */
namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Positional parameter roles match the other blend class: destination, destination offset,
    /// count, then either source and source offset or packed colour, then coverage and coverage
    /// offset.
    /// </summary>
    class StoreService : DriveOptions
    {
        /// <summary>
        /// Mixes packed ARGB source pixels into packed ARGB destination pixels, folding coverage
        /// into the source alpha before halving it.
        /// </summary>
        internal override void RemoveDevice(int[] currentWindow, int managerLength, int currentMessage, int[] caption, int colorSet, byte[] generatorCount, int keywords)
        {
            byte alpha, red, green, blue, srcAlpha, srcRed, srcGreen, srcBlue;
            double dstFactor, alphaRatio, blendFactor;

            for (int j = 0; j < currentMessage; j++)
            {
                // Coverage is multiplied into the alpha before the halving. For example, alpha 255
                // at coverage 255 gives 65280 >> 8 = 255, then 127. Zero coverage gives (0 + 255)
                // >> 8 = 0, so such pixels are skipped without a separate test.
                srcAlpha = (byte)((((caption[colorSet + j] >> 24) & 0xFF) * generatorCount[keywords + j] + 255) >> 8);
                srcAlpha /= 2;

                if (srcAlpha != 0)
                {
                    if (srcAlpha == 0xFF)
                    {
                        currentWindow[managerLength + j] = caption[colorSet + j];
                    }
                    else
                    {
                        srcRed = (byte)((caption[colorSet + j] >> 16) & 0xFF);
                        srcGreen = (byte)((caption[colorSet + j] >> 8) & 0xFF);
                        srcBlue = (byte)(caption[colorSet + j] & 0xFF);

                        alpha = (byte)((currentWindow[managerLength + j] >> 24) & 0xFF);
                        red = (byte)((currentWindow[managerLength + j] >> 16) & 0xFF);
                        green = (byte)((currentWindow[managerLength + j] >> 8) & 0xFF);
                        blue = (byte)(currentWindow[managerLength + j] & 0xFF);

                        // The weight toward the source, from just above 0 up to at most 127/255
                        // after the halving.
                        dstFactor = (double)srcAlpha / 255.0;
                        // For a partly transparent destination the new alpha is a + f - a*f, which
                        // is never below f, so dividing f by it keeps the weight in (0, 1]. For
                        // example, destination alpha 128 with f about 0.498 gives about 0.75, a
                        // stored alpha of about 191, and a weight of about 0.664.
                        if (alpha != 0xFF)
                        {
                            alphaRatio = (double)alpha / 255.0;
                            alphaRatio = (alphaRatio + dstFactor) - (alphaRatio * dstFactor);
                            // The cast truncates rather than rounds the new alpha.
                            alpha = (byte)(alphaRatio * 255.0);
                            dstFactor = dstFactor / alphaRatio;
                        }

                        // Linear mix of each channel. With a destination alpha of 0 the weight
                        // becomes 1 and the source colour replaces the destination outright.
                        blendFactor = 1.0 - dstFactor;
                        blue = (byte)((blue * blendFactor) + (srcBlue * dstFactor));
                        green = (byte)((green * blendFactor) + (srcGreen * dstFactor));
                        red = (byte)((red * blendFactor) + (srcRed * dstFactor));
                        // Channel bits are rebuilt as alpha, red, green and blue at bits 24, 16, 8
                        // and 0, the same positions they were read from.
                        currentWindow[managerLength + j] = (alpha << 24) + (red << 16) + (green << 8) + blue;
                    }
                }
            }
        }

        /// <summary>
        /// Mixes one packed ARGB colour across a run of packed ARGB destination pixels, using
        /// colorSet as the coverage array.
        /// </summary>
        internal override void RemoveDevice(int[] currentWindow, int managerLength, int currentMessage, int caption, byte[] colorSet, int generatorCount)
        {
            byte alpha, red, green, blue, srcAlpha;

            // The colour is unpacked once because it is the same for every pixel.
            byte colorAlpha = (byte)((caption >> 24) & 0xFF);
            byte srcRed = (byte)((caption >> 16) & 0xFF);
            byte srcGreen = (byte)((caption >> 8) & 0xFF);
            byte srcBlue = (byte)(caption & 0xFF);

            double dstFactor, alphaRatio, blendFactor;
            for (int j = 0; j < currentMessage; j++)
            {
                // Coverage folded into the colour alpha, then halved; zero coverage yields 0 and
                // skips the pixel.
                srcAlpha = (byte)((colorAlpha * colorSet[generatorCount + j] + 255) >> 8);
                srcAlpha /= 2;

                if (srcAlpha != 0)
                {
                    if (srcAlpha == 0xFF)
                    {
                        currentWindow[managerLength + j] = caption;
                    }
                    else
                    {
                        alpha = (byte)((currentWindow[managerLength + j] >> 24) & 0xFF);
                        red = (byte)((currentWindow[managerLength + j] >> 16) & 0xFF);
                        green = (byte)((currentWindow[managerLength + j] >> 8) & 0xFF);
                        blue = (byte)(currentWindow[managerLength + j] & 0xFF);

                        dstFactor = (double)srcAlpha / 255.0;
                        if (alpha != 0xFF)
                        {
                            alphaRatio = (double)alpha / 255.0;
                            alphaRatio = (alphaRatio + dstFactor) - (alphaRatio * dstFactor);
                            alpha = (byte)(alphaRatio * 255.0);
                            dstFactor = dstFactor / alphaRatio;
                        }

                        blendFactor = 1.0 - dstFactor;
                        blue = (byte)((blue * blendFactor) + (srcBlue * dstFactor));
                        green = (byte)((green * blendFactor) + (srcGreen * dstFactor));
                        red = (byte)((red * blendFactor) + (srcRed * dstFactor));
                        currentWindow[managerLength + j] = (alpha << 24) + (red << 16) + (green << 8) + blue;
                    }
                }
            }
        }
        /// <summary>
        /// Mixes four-byte source pixels into four-byte destination pixels with alpha at offset 3.
        /// Here coverage is applied to the weight rather than to the alpha.
        /// </summary>
        internal override void RemoveDevice(byte[] currentWindow, int managerLength, int currentMessage, byte[] caption, int colorSet, byte[] generatorCount, int keywords)
        {
            byte alpha, red, green, blue, srcAlpha, srcRed, srcGreen, srcBlue;
            double dstFactor, alphaRatio, blendFactor;

            for (int j = 0; j < currentMessage; j++)
            {
                if (generatorCount[keywords + j] != 0)
                {
                    // Only the source's own alpha is halved here; the coverage enters below in
                    // dstFactor.
                    srcAlpha = caption[colorSet + 4 * j + 3];
                    srcAlpha /= 2;
                    if (srcAlpha != 0)
                    {
                        srcRed = caption[colorSet + 4 * j];
                        srcGreen = caption[colorSet + 4 * j + 1];
                        srcBlue = caption[colorSet + 4 * j + 2];

                        red = currentWindow[managerLength + 4 * j];
                        green = currentWindow[managerLength + 4 * j + 1];
                        blue = currentWindow[managerLength + 4 * j + 2];
                        alpha = currentWindow[managerLength + 4 * j + 3];

                        // Example: coverage 255 and source alpha 200, halved to 100, give 25500 /
                        // 65025, about 0.392. A destination red of 50 and source red of 250 then
                        // mix to 30.4 + 98, truncated to 128.
                        dstFactor = generatorCount[keywords + j] * srcAlpha / 255.0 / 255.0;
                        if (alpha != 0xFF)
                        {
                            alphaRatio = (double)alpha / 255.0;
                            alphaRatio = (alphaRatio + dstFactor) - (alphaRatio * dstFactor);
                            alpha = (byte)(alphaRatio * 255.0);
                            dstFactor = dstFactor / alphaRatio;
                        }

                        blendFactor = 1.0 - dstFactor;
                        blue = (byte)((blue * blendFactor) + (srcBlue * dstFactor));
                        green = (byte)((green * blendFactor) + (srcGreen * dstFactor));
                        red = (byte)((red * blendFactor) + (srcRed * dstFactor));

                        currentWindow[managerLength + 4 * j] = red;
                        currentWindow[managerLength + 4 * j + 1] = green;
                        currentWindow[managerLength + 4 * j + 2] = blue;
                        currentWindow[managerLength + 4 * j + 3] = alpha;
                    }
                }
            }
        }

        /// <summary>
        /// Mixes one packed ARGB colour into four-byte destination pixels; bits 16-23 go to offset
        /// 0.
        /// </summary>
        internal override void RemoveDevice(byte[] currentWindow, int managerLength, int currentMessage, int caption, byte[] colorSet, int generatorCount)
        {
            byte alpha, red, green, blue, srcAlpha;

            byte srcRed = (byte)((caption >> 16) & 0xFF);
            byte srcGreen = (byte)((caption >> 8) & 0xFF);
            byte srcBlue = (byte)(caption & 0xFF);

            double dstFactor, alphaRatio, blendFactor;

            for (int j = 0; j < currentMessage; j++)
            {
                if (colorSet[generatorCount + j] != 0)
                {
                    srcAlpha = (byte)((caption >> 24) & 0xFF);
                    srcAlpha /= 2;
                    if (srcAlpha != 0)
                    {
                        // Here alpha holds the halved colour alpha scaled by coverage, which
                        // becomes the weight. It does not hold the destination's alpha.
                        alpha = (byte)((srcAlpha * colorSet[generatorCount + j] + 255) >> 8);
                        if (alpha == 0xFF)
                        {
                            currentWindow[managerLength + 4 * j] = srcRed;
                            currentWindow[managerLength + 4 * j + 1] = srcGreen;
                            currentWindow[managerLength + 4 * j + 2] = srcBlue;
                            currentWindow[managerLength + 4 * j + 3] = alpha;
                        }
                        else
                        {
                            red = currentWindow[managerLength + 4 * j];
                            green = currentWindow[managerLength + 4 * j + 1];
                            blue = currentWindow[managerLength + 4 * j + 2];
                            // The destination's own alpha is kept apart from alpha because that
                            // name already holds the source weight.
                            byte graphicsAlpha = currentWindow[managerLength + 4 * j + 3];

                            dstFactor = alpha / 255.0;
                            if (graphicsAlpha != 0xFF)
                            {
                                alphaRatio = (double)graphicsAlpha / 255.0;
                                alphaRatio = (alphaRatio + dstFactor) - (alphaRatio * dstFactor);
                                graphicsAlpha = (byte)(alphaRatio * 255.0);
                                // Dividing by the union alpha is safe because the union is at
                                // least dstFactor, which is above 0 whenever this line runs.
                                dstFactor = dstFactor / alphaRatio;
                            }

                            blendFactor = 1.0 - dstFactor;
                            blue = (byte)((blue * blendFactor) + (srcBlue * dstFactor));
                            green = (byte)((green * blendFactor) + (srcGreen * dstFactor));
                            red = (byte)((red * blendFactor) + (srcRed * dstFactor));

                            currentWindow[managerLength + 4 * j] = red;
                            currentWindow[managerLength + 4 * j + 1] = green;
                            currentWindow[managerLength + 4 * j + 2] = blue;
                            currentWindow[managerLength + 4 * j + 3] = graphicsAlpha;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Mixes two-byte source pixels into one-byte destination pixels that carry no alpha.
        /// </summary>
        internal override void SelectSymbol(byte[] currentWindow, int managerLength, int currentMessage, byte[] caption, int colorSet, byte[] generatorCount, int keywords)
        {
            byte currentAlpha, srcAlpha, srcLuminance;
            double dstFactor, blendFactor;

            for (int j = 0; j < currentMessage; j++)
            {
                if (generatorCount[keywords + j] != 0)
                {
                    // The byte at offset 1 is used as the weight and is halved. The byte at offset
                    // 0, in srcAlpha, is the value mixed into the destination.
                    srcLuminance = caption[colorSet + 2 * j + 1];
                    srcLuminance /= 2;

                    if (srcLuminance != 0)
                    {
                        srcAlpha = caption[colorSet + 2 * j];
                        currentAlpha = currentWindow[managerLength + j];

                        // Example: coverage 255 and a weight byte of 200, halved to 100, give
                        // about 0.392 toward the source value.
                        dstFactor = generatorCount[keywords + j] * srcLuminance / 255.0 / 255.0;
                        blendFactor = 1.0 - dstFactor;
                        currentAlpha = (byte)((currentAlpha * blendFactor) + (srcAlpha * dstFactor));
                        currentWindow[managerLength + j] = currentAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Mixes one packed value into one-byte destination pixels; bits 8-15 of caption are the
        /// weight and bits 0-7 the value.
        /// </summary>
        internal override void SelectSymbol(byte[] currentWindow, int managerLength, int currentMessage, int caption, byte[] colorSet, int generatorCount)
        {
            byte currentAlpha, srcAlpha;

            byte srcLuminance = (byte)((caption >> 8) & 0xFF);
            byte srcAlpha2 = (byte)(caption & 0xFF);

            double dstFactor, blendFactor;

            for (int j = 0; j < currentMessage; j++)
            {
                if (colorSet[generatorCount + j] != 0)
                {
                    // Halved inside the loop, though it depends only on the colour, so a weight
                    // byte below 2 skips every pixel.
                    srcAlpha = (byte)(srcLuminance / 2);
                    if (srcAlpha != 0)
                    {
                        currentAlpha = currentWindow[managerLength + j];
                        dstFactor = colorSet[generatorCount + j] * srcAlpha / 255.0 / 255.0;
                        blendFactor = 1.0 - dstFactor;
                        currentAlpha = (byte)((currentAlpha * blendFactor) + (srcAlpha2 * dstFactor));
                        currentWindow[managerLength + j] = currentAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Mixes two-byte source pixels into two-byte destination pixels, value at offset 0 and
        /// alpha at offset 1, updating the destination alpha as well.
        /// </summary>
        internal override void ResolvePage(byte[] currentWindow, int managerLength, int currentMessage, byte[] caption, int colorSet, byte[] generatorCount, int keywords)
        {
            byte alpha, luminance, srcAlpha, srcLuminance;
            double dstFactor, alphaRatio, blendFactor;

            for (int j = 0; j < currentMessage; j++)
            {
                if (generatorCount[keywords + j] != 0)
                {
                    // As in the one-byte case, the odd source byte is the halved weight and the
                    // even byte, in srcAlpha, is the value.
                    srcLuminance = caption[colorSet + 2 * j + 1];
                    srcLuminance /= 2;
                    if (srcLuminance != 0)
                    {
                        srcAlpha = caption[colorSet + 2 * j];

                        luminance = currentWindow[managerLength + 2 * j];
                        alpha = currentWindow[managerLength + 2 * j + 1];

                        dstFactor = generatorCount[keywords + j] * srcLuminance / 255.0 / 255.0;
                        // The same union-alpha renormalisation as the colour layouts. An opaque
                        // destination keeps alpha 255 and uses the weight unchanged.
                        if (alpha != 0xFF)
                        {
                            alphaRatio = (double)alpha / 255.0;
                            alphaRatio = (alphaRatio + dstFactor) - (alphaRatio * dstFactor);
                            alpha = (byte)(alphaRatio * 255.0);
                            dstFactor = dstFactor / alphaRatio;
                        }

                        blendFactor = 1.0 - dstFactor;
                        luminance = (byte)((luminance * blendFactor) + (srcAlpha * dstFactor));

                        currentWindow[managerLength + 2 * j] = luminance;
                        currentWindow[managerLength + 2 * j + 1] = alpha;
                    }
                }
            }
        }

        /// <summary>
        /// Mixes one packed value into two-byte value-plus-alpha pixels; bits 8-15 of caption are
        /// the weight and bits 0-7 the value.
        /// </summary>
        internal override void ResolvePage(byte[] currentWindow, int managerLength, int currentMessage, int caption, byte[] colorSet, int generatorCount)
        {
            byte alpha, luminance, halfLuminance;

            byte srcLuminance = (byte)((caption >> 8) & 0xFF);
            byte srcAlpha = (byte)(caption & 0xFF);

            double dstFactor, alphaRatio, blendFactor;
            for (int j = 0; j < currentMessage; j++)
            {
                if (colorSet[generatorCount + j] != 0)
                {
                    halfLuminance = (byte)(srcLuminance / 2);
                    if (halfLuminance != 0)
                    {
                        luminance = currentWindow[managerLength + 2 * j];
                        alpha = currentWindow[managerLength + 2 * j + 1];

                        // The weight combines coverage and the halved weight byte, for example 255
                        // * 64 / 65025, about 0.251.
                        dstFactor = colorSet[generatorCount + j] * halfLuminance / 255.0 / 255.0;
                        if (alpha != 0xFF)
                        {
                            alphaRatio = (double)alpha / 255.0;
                            alphaRatio = (alphaRatio + dstFactor) - (alphaRatio * dstFactor);
                            alpha = (byte)(alphaRatio * 255.0);
                            dstFactor = dstFactor / alphaRatio;
                        }

                        blendFactor = 1.0 - dstFactor;
                        luminance = (byte)((luminance * blendFactor) + (srcAlpha * dstFactor));

                        currentWindow[managerLength + 2 * j] = luminance;
                        currentWindow[managerLength + 2 * j + 1] = alpha;
                    }
                }
            }
        }

        /// <summary>
        /// Mixes four-byte source pixels into three-byte destination pixels with no alpha byte, so
        /// the weight is used as is and no alpha is written.
        /// </summary>
        internal override void ViewConnection(byte[] currentWindow, int managerLength, int currentMessage, byte[] caption, int colorSet, byte[] generatorCount, int keywords)
        {
            byte red, green, blue, srcAlpha, srcRed, srcGreen, srcBlue;
            double dstFactor, blendFactor;

            for (int j = 0; j < currentMessage; j++)
            {
                if (generatorCount[keywords + j] != 0)
                {
                    srcAlpha = caption[colorSet + 4 * j + 3];
                    srcAlpha /= 2;

                    if (srcAlpha != 0)
                    {
                        srcRed = caption[colorSet + 4 * j];
                        srcGreen = caption[colorSet + 4 * j + 1];
                        srcBlue = caption[colorSet + 4 * j + 2];

                        red = currentWindow[managerLength + 3 * j];
                        green = currentWindow[managerLength + 3 * j + 1];
                        blue = currentWindow[managerLength + 3 * j + 2];
                        // Coverage and halved source alpha together form the weight, at most 255 *
                        // 127 / 65025, just under 0.5.
                        dstFactor = generatorCount[keywords + j] * srcAlpha / 255.0 / 255.0;

                        blendFactor = 1.0 - dstFactor;
                        blue = (byte)((blue * blendFactor) + (srcBlue * dstFactor));
                        green = (byte)((green * blendFactor) + (srcGreen * dstFactor));
                        red = (byte)((red * blendFactor) + (srcRed * dstFactor));

                        currentWindow[managerLength + 3 * j] = red;
                        currentWindow[managerLength + 3 * j + 1] = green;
                        currentWindow[managerLength + 3 * j + 2] = blue;
                    }
                }
            }
        }

        /// <summary>
        /// Mixes one packed ARGB colour into three-byte opaque destination pixels; bits 16-23 go to
        /// offset 0.
        /// </summary>
        internal override void ViewConnection(byte[] currentWindow, int managerLength, int currentMessage, int caption, byte[] colorSet, int generatorCount)
        {
            byte red, green, blue, srcAlpha;

            byte srcRed = (byte)((caption >> 16) & 0xFF);
            byte srcGreen = (byte)((caption >> 8) & 0xFF);
            byte srcBlue = (byte)(caption & 0xFF);

            double dstFactor, blendFactor;

            for (int j = 0; j < currentMessage; j++)
            {
                if (colorSet[generatorCount + j] != 0)
                {
                    srcAlpha = (byte)((caption >> 24) & 0xFF);
                    srcAlpha /= 2;

                    if (srcAlpha != 0)
                    {
                        red = currentWindow[managerLength + 3 * j];
                        green = currentWindow[managerLength + 3 * j + 1];
                        blue = currentWindow[managerLength + 3 * j + 2];

                        // A source alpha of 255 halves to 127, so even full coverage moves each
                        // channel less than halfway toward the colour.
                        dstFactor = colorSet[generatorCount + j] * srcAlpha / 255.0  /255.0;
                        blendFactor = 1.0 - dstFactor;
                        blue = (byte)((blue * blendFactor) + (srcBlue * dstFactor));
                        green = (byte)((green * blendFactor) + (srcGreen * dstFactor));
                        red = (byte)((red * blendFactor) + (srcRed * dstFactor));

                        currentWindow[managerLength + 3 * j] = red;
                        currentWindow[managerLength + 3 * j + 1] = green;
                        currentWindow[managerLength + 3 * j + 2] = blue;
                    }
                }
            }
        }

    }
}
