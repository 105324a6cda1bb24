/*
 * Composites a span of count pixels onto a destination buffer, weighting each source pixel by its
 * alpha (or a weight byte) times a per-pixel coverage byte. Each overload pair handles one
 * destination layout: AllocateAssistant works on packed 32-bit ARGB ints or on 4-byte R, G, B, A
 * pixels, ListMethod on 1-byte pixels, DisconnectToolbar on 2-byte value-plus-alpha pixels, and
 * CleanSelection on 3-byte pixels without alpha. Where the destination has alpha and is not
 * opaque, the output alpha is the source-over union a_d + a_s − a_d·a_s, and the source weight is
 * divided by that result. Otherwise the channels are a plain linear mix. Pixels with zero coverage
 * or zero source weight are left untouched, and offsets into byte arrays count bytes, not pixels.
 */
namespace MivaFen.Render.Win
{
    /// <summary>
    /// Overrides every virtual of AspectDesigner. A caller picks the overload that matches the
    /// destination's pixel format and whether the source is a per-pixel array or a single color.
    /// </summary>
    internal class ImageResolver : AspectDesigner
    {
        public ImageResolver()
        {
        }

        /// <summary>
        /// Packed-ARGB destination with a per-pixel packed-ARGB source. colors[colorOffset + i]
        /// pairs with pixels[pixelOffset + i] and coverage[coverageOffset + i], so all three arrays
        /// must hold at least count entries past their offsets.
        /// </summary>
        internal override void AllocateAssistant(int[] pixels, int pixelOffset, int count, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            {
                byte colorAlpha, colorRed, colorGreen, colorBlue, bgAlpha, bgRed, bgGreen, bgBlue;
                double transparency, alpha, oneMinusTransparency;

                for (int i = 0; i < count; i++)
                {
                    // Scales source alpha by coverage with (a·c + 255) >> 8, a fast division by
                    // 256 biased upward. It reaches 255 only when both factors are 255 (255·255 +
                    // 255 = 65280, and 65280 >> 8 = 255), and it is 0 only when either factor is
                    // 0.
                    colorAlpha = (byte)((((colors[colorOffset + i] >> 24) & 0xff) * coverage[coverageOffset + i] + 0xff) >> 8);

                    if (colorAlpha != 0)
                    {
                        if (colorAlpha == 0xff)
                        {
                            // An opaque source with full coverage replaces the pixel outright, and
                            // its alpha byte is necessarily 0xff.
                            pixels[pixelOffset + i] = colors[colorOffset + i];
                        }
                        else
                        {
                            colorRed = (byte)((colors[colorOffset + i] >> 16) & 0xff);
                            colorGreen = (byte)((colors[colorOffset + i] >> 8) & 0xff);
                            colorBlue = (byte)(colors[colorOffset + i] & 0xff);

                            bgAlpha = (byte)((pixels[pixelOffset + i] >> 24) & 0xff);
                            bgRed = (byte)((pixels[pixelOffset + i] >> 16) & 0xff);
                            bgGreen = (byte)((pixels[pixelOffset + i] >> 8) & 0xff);
                            bgBlue = (byte)(pixels[pixelOffset + i] & 0xff);
                            transparency = colorAlpha / 255.0;

                            // An opaque destination keeps alpha 255 and blends with the source
                            // alpha as is. Otherwise the output alpha is the source-over union,
                            // and the weight becomes a_s / a_out. For example, with a_d = 0 the
                            // result is a_out = a_s and a weight of 1, so the color is taken
                            // unchanged from the source. a_out cannot be zero here because a_s is
                            // nonzero.
                            if (bgAlpha != 0xff)
                            {
                                alpha = bgAlpha / 255.0;
                                alpha = alpha + transparency - alpha * transparency;
                                bgAlpha = (byte)(alpha * 255);
                                transparency = transparency / alpha;
                            }

                            oneMinusTransparency = 1 - transparency;

                            // Each channel is mixed as dest·(1 − w) + src·w and truncated, not
                            // rounded, to a byte. With w = 1 the result is exactly the source
                            // channel.
                            bgBlue = (byte)((bgBlue * oneMinusTransparency) + (colorBlue * transparency));
                            bgGreen = (byte)((bgGreen * oneMinusTransparency) + (colorGreen * transparency));
                            bgRed = (byte)((bgRed * oneMinusTransparency) + (colorRed * transparency));

                            // Repacks the pixel as A<<24, R<<16, G<<8, B. The fields do not
                            // overlap, so adding them gives the same bits as OR-ing them.
                            pixels[pixelOffset + i] = (bgAlpha << 24) + (bgRed << 16) + (bgGreen << 8) + bgBlue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same blend as the array overload, but one packed ARGB color serves every pixel. blue
        /// holds the color's top byte, which plays the source-alpha role, and the other three bytes
        /// are unpacked once before the loop.
        /// </summary>
        internal override void AllocateAssistant(int[] pixels, int pixelOffset, int count, int color, byte[] coverage, int coverageOffset)
        {
            {
                byte bgAlpha, bgRed, bgGreen, bgBlue, alpha;
                byte blue = (byte)(color >> 24 & 0xff);
                byte colorRed = (byte)(color >> 16 & 0xff);
                byte colorGreen = (byte)(color >> 8 & 0xff);
                byte colorBlue = (byte)(color & 0xff);
                double transparency, oneMinusTransparency, combinedAlpha;

                for (int i = 0; i < count; i++)
                {
                    alpha = (byte)((blue * coverage[coverageOffset + i] + 255) >> 8);

                    if (alpha != 0)
                    {
                        if (alpha == 255)
                        {
                            // Writes the packed color itself. Its top byte must be 255 for alpha
                            // to reach 255 here.
                            pixels[pixelOffset + i] = color;
                        }
                        else
                        {
                            bgAlpha = (byte)((pixels[pixelOffset + i] >> 24) & 0xff);
                            bgRed = (byte)((pixels[pixelOffset + i] >> 16) & 0xff);
                            bgGreen = (byte)((pixels[pixelOffset + i] >> 8) & 0xff);
                            bgBlue = (byte)(pixels[pixelOffset + i] & 0xff);
                            transparency = alpha / 255.0;

                            if (bgAlpha != 0xff)
                            {
                                combinedAlpha = bgAlpha / 255.0;
                                combinedAlpha = combinedAlpha + transparency - combinedAlpha * transparency;
                                bgAlpha = (byte)(combinedAlpha * 255);
                                transparency = transparency / combinedAlpha;
                            }

                            oneMinusTransparency = 1 - transparency;

                            bgBlue = (byte)((bgBlue * oneMinusTransparency) + (colorBlue * transparency));
                            bgGreen = (byte)((bgGreen * oneMinusTransparency) + (colorGreen * transparency));
                            bgRed = (byte)((bgRed * oneMinusTransparency) + (colorRed * transparency));

                            pixels[pixelOffset + i] = (bgAlpha << 24) + (bgRed << 16) + (bgGreen << 8) + bgBlue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Byte-array destination and source, four bytes per pixel in R, G, B, A order. Pixel i
        /// therefore starts at offset + 4·i, while coverage still advances one byte per pixel.
        /// </summary>
        internal override void AllocateAssistant(byte[] pixels, int pixelOffset, int count, byte[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            {
                byte colorAlpha, colorRed, colorGreen, colorBlue, bgAlpha, bgRed, bgGreen, bgBlue;
                double alpha, transparency, oneMinusTransparency;

                for (int i = 0; i < count; i++)
                {
                    // Zero coverage or zero source alpha skips the pixel. There is no opaque
                    // shortcut, but a weight of 1 already reproduces the source channels exactly
                    // and yields alpha 255.
                    if (coverage[coverageOffset + i] != 0)
                    {
                        colorAlpha = colors[colorOffset + 4 * i + 3];

                        if (colorAlpha != 0)
                        {
                            colorRed = colors[colorOffset + 4 * i];
                            colorGreen = colors[colorOffset + 4 * i + 1];
                            colorBlue = colors[colorOffset + 4 * i + 2];

                            bgRed = pixels[pixelOffset + 4 * i];
                            bgGreen = pixels[pixelOffset + 4 * i + 1];
                            bgBlue = pixels[pixelOffset + 4 * i + 2];
                            bgAlpha = pixels[pixelOffset + 4 * i + 3];

                            // The weight is coverage·alpha / 65025, computed in double rather than
                            // with the >> 8 approximation. For example, coverage 128 and alpha 255
                            // give 32640 / 65025 ≈ 0.502.
                            alpha = coverage[coverageOffset + i] * colorAlpha / 255.0 / 255.0;

                            if (bgAlpha != 0xff)
                            {
                                transparency = bgAlpha / 255.0;
                                transparency = transparency + alpha - transparency * alpha;
                                bgAlpha = (byte)(transparency * 255.0);
                                alpha = alpha / transparency;
                            }

                            oneMinusTransparency = 1.0 - alpha;

                            bgBlue = (byte)((bgBlue * oneMinusTransparency) + (colorBlue * alpha));
                            bgGreen = (byte)((bgGreen * oneMinusTransparency) + (colorGreen * alpha));
                            bgRed = (byte)((bgRed * oneMinusTransparency) + (colorRed * alpha));

                            pixels[pixelOffset + 4 * i] = bgRed;
                            pixels[pixelOffset + 4 * i + 1] = bgGreen;
                            pixels[pixelOffset + 4 * i + 2] = bgBlue;
                            pixels[pixelOffset + 4 * i + 3] = bgAlpha;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends one packed ARGB color onto 4-byte R, G, B, A pixels. The color's top byte is read
        /// again for each covered pixel and then scaled by coverage with the same (a·c + 255)
        /// &gt;&gt; 8 rounding as the int overloads.
        /// </summary>
        internal override void AllocateAssistant(byte[] pixels, int pixelOffset, int count, int color, byte[] coverage, int coverageOffset)
        {
            {
                byte bgAlpha, bgRed, bgGreen, bgBlue, colorAlpha;
                byte colorRed = (byte)(color >> 16 & 0xff);
                byte colorGreen = (byte)(color >> 8 & 0xff);
                byte colorBlue = (byte)(color & 0xff);
                double alpha, transparency, oneMinusTransparency;

                for (int i = 0; i < count; i++)
                {
                    if (coverage[coverageOffset + i] != 0)
                    {
                        colorAlpha = (byte)(color >> 24 & 0xff);

                        if (colorAlpha != 0)
                        {
                            colorAlpha = (byte)((colorAlpha * coverage[coverageOffset + i] + 0xff) >> 8);

                            // Only full alpha with full coverage reaches 255. In that case the
                            // pixel is overwritten with the color and alpha 255.
                            if (colorAlpha == 0xff)
                            {
                                pixels[pixelOffset + 4 * i] = colorRed;
                                pixels[pixelOffset + 4 * i + 1] = colorGreen;
                                pixels[pixelOffset + 4 * i + 2] = colorBlue;
                                pixels[pixelOffset + 4 * i + 3] = colorAlpha;
                            }
                            else
                            {
                                bgRed = pixels[pixelOffset + 4 * i];
                                bgGreen = pixels[pixelOffset + 4 * i + 1];
                                bgBlue = pixels[pixelOffset + 4 * i + 2];
                                bgAlpha = pixels[pixelOffset + 4 * i + 3];

                                alpha = colorAlpha / 255.0;

                                if (bgAlpha != 0xff)
                                {
                                    transparency = bgAlpha / 255.0;
                                    transparency = transparency + alpha - transparency * alpha;
                                    bgAlpha = (byte)(transparency * 255.0);
                                    alpha = alpha / transparency;
                                }

                                oneMinusTransparency = 1.0 - alpha;

                                bgBlue = (byte)((bgBlue * oneMinusTransparency) + (colorBlue * alpha));
                                bgGreen = (byte)((bgGreen * oneMinusTransparency) + (colorGreen * alpha));
                                bgRed = (byte)((bgRed * oneMinusTransparency) + (colorRed * alpha));

                                pixels[pixelOffset + 4 * i] = bgRed;
                                pixels[pixelOffset + 4 * i + 1] = bgGreen;
                                pixels[pixelOffset + 4 * i + 2] = bgBlue;
                                pixels[pixelOffset + 4 * i + 3] = bgAlpha;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single-channel destination with one byte per pixel and a 2-byte source per pixel: the
        /// second byte (colorValue) is the weight and the first (colorAlpha) is the value mixed in.
        /// No destination alpha exists, so this is a plain linear mix. Example: destination 100,
        /// source value 200, weight byte 255 and coverage 128 give w ≈ 0.502, so 100·0.498 +
        /// 200·0.502 ≈ 150.2, stored as 150.
        /// </summary>
        internal override void ListMethod(byte[] pixels, int pixelOffset, int count, byte[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            {
                byte bgAlpha, colorValue;
                double alpha, oneMinusAlpha;

                for (int i = 0; i < count; i++)
                {
                    if (coverage[coverageOffset + i] != 0)
                    {
                        colorValue = colors[colorOffset + 2 * i + 1];

                        if (colorValue != 0)
                        {
                            byte colorAlpha = colors[colorOffset + 2 * i];
                            bgAlpha = pixels[pixelOffset + i];
                            alpha = coverage[coverageOffset + i] * colorValue / 255.0 / 255.0;
                            oneMinusAlpha = 1.0 - alpha;
                            bgAlpha = (byte)((bgAlpha * oneMinusAlpha) + (colorAlpha * alpha));
                            pixels[pixelOffset + i] = bgAlpha;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The color's bits 8–15 (blue) are the weight and its low byte is the value. Both are
        /// constant, so a zero weight skips every pixel.
        /// </summary>
        internal override void ListMethod(byte[] pixels, int pixelOffset, int count, int color, byte[] coverage, int coverageOffset)
        {
            {
                byte bgAlpha;
                byte blue = (byte)(color >> 8 & 0xff);
                byte colorValue = (byte)(color & 0xff);
                double alpha, oneMinusAlpha;

                for (int i = 0; i < count; i++)
                {
                    if (coverage[coverageOffset + i] != 0 && blue != 0)
                    {
                        bgAlpha = pixels[pixelOffset + i];
                        alpha = coverage[coverageOffset + i] * blue / 255.0 / 255.0;
                        oneMinusAlpha = 1.0 - alpha;
                        bgAlpha = (byte)((bgAlpha * oneMinusAlpha) + (colorValue * alpha));
                        pixels[pixelOffset + i] = bgAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Two-byte destination pixels laid out as value then alpha, with the same
        /// value-then-weight source layout as ListMethod. The value channel gets the same
        /// source-over treatment as the ARGB overloads. The stored alpha changes only when it was
        /// below 255.
        /// </summary>
        internal override void DisconnectToolbar(byte[] pixels, int pixelOffset, int count, byte[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            {
                byte bgAlpha, bgValue, colorAlpha, colorValue;
                double transparency, alpha, oneMinusTransparency;

                for (int i = 0; i < count; i++)
                {
                    if (coverage[coverageOffset + i] != 0)
                    {
                        colorValue = colors[colorOffset + 2 * i + 1];

                        if (colorValue != 0)
                        {
                            colorAlpha = colors[colorOffset + 2 * i];
                            bgValue = pixels[pixelOffset + 2 * i];
                            bgAlpha = pixels[pixelOffset + 2 * i + 1];
                            transparency = coverage[coverageOffset + i] * colorValue / 255.0 / 255.0;

                            // With an opaque destination the weight stays w. Otherwise w is
                            // renormalized by the combined alpha, which is at least w and
                            // therefore nonzero.
                            if (bgAlpha != 0xff)
                            {
                                alpha = bgAlpha / 255.0;
                                alpha = alpha + transparency - alpha * transparency;
                                bgAlpha = (byte)(alpha * 255);
                                transparency = transparency / alpha;
                            }

                            oneMinusTransparency = 1.0 - transparency;
                            bgValue = (byte)((bgValue * oneMinusTransparency) + (colorAlpha * transparency));
                            pixels[pixelOffset + 2 * i] = bgValue;
                            pixels[pixelOffset + 2 * i + 1] = bgAlpha;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same two-byte layout with a single color: bits 8–15 (blue) are the weight and the low
        /// byte is the value. Inside the branch, oneMinusAlpha first holds the combined alpha, and
        /// only afterwards holds 1 − w.
        /// </summary>
        internal override void DisconnectToolbar(byte[] pixels, int pixelOffset, int count, int color, byte[] coverage, int coverageOffset)
        {
            {
                byte bgAlpha, bgValue;
                byte blue = (byte)(color >> 8 & 0xff);
                byte colorValue = (byte)(color & 0xff);
                double alpha, oneMinusAlpha;

                for (int i = 0; i < count; i++)
                {
                    if (coverage[coverageOffset + i] != 0 && blue != 0)
                    {
                        bgValue = pixels[pixelOffset + 2 * i];
                        bgAlpha = pixels[pixelOffset + 2 * i + 1];
                        alpha = coverage[coverageOffset + i] * blue / 255.0 / 255.0;

                        if (bgAlpha != 0xff)
                        {
                            oneMinusAlpha = bgAlpha / 255.0;
                            oneMinusAlpha = oneMinusAlpha + alpha - oneMinusAlpha * alpha;
                            bgAlpha = (byte)(oneMinusAlpha * 255);
                            alpha = alpha / oneMinusAlpha;
                        }

                        oneMinusAlpha = 1.0 - alpha;
                        bgValue = (byte)((bgValue * oneMinusAlpha) + (colorValue * alpha));
                        pixels[pixelOffset + 2 * i] = bgValue;
                        pixels[pixelOffset + 2 * i + 1] = bgAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Three-byte destination pixels with no alpha, blended from a 4-byte R, G, B, A source.
        /// bgAlpha, bgRed and bgGreen hold destination bytes 0, 1 and 2, which mix with colorRed,
        /// colorGreen and colorBlue (the source's bytes 0, 1 and 2), so channel order passes
        /// through unchanged.
        /// </summary>
        internal override void CleanSelection(byte[] pixels, int pixelOffset, int count, byte[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            {
                byte colorAlpha, colorRed, colorGreen, colorBlue, bgAlpha, bgRed, bgGreen;
                double alpha, oneMinusAlpha;

                for (int i = 0; i < count; i++)
                {
                    if (coverage[coverageOffset + i] != 0)
                    {
                        colorAlpha = colors[colorOffset + 4 * i + 3];

                        if (colorAlpha != 0)
                        {
                            colorRed = colors[colorOffset + 4 * i];
                            colorGreen = colors[colorOffset + 4 * i + 1];
                            colorBlue = colors[colorOffset + 4 * i + 2];
                            bgAlpha = pixels[pixelOffset + 3 * i];
                            bgRed = pixels[pixelOffset + 3 * i + 1];
                            bgGreen = pixels[pixelOffset + 3 * i + 2];
                            // Plain linear mix with weight coverage·alpha / 65025. No destination
                            // alpha is read or written.
                            alpha = coverage[coverageOffset + i] * colorAlpha / 255.0 / 255.0;
                            oneMinusAlpha = 1.0 - alpha;
                            bgGreen = (byte)((bgGreen * oneMinusAlpha) + (colorBlue * alpha));
                            bgRed = (byte)((bgRed * oneMinusAlpha) + (colorGreen * alpha));
                            bgAlpha = (byte)((bgAlpha * oneMinusAlpha) + (colorRed * alpha));
                            pixels[pixelOffset + 3 * i] = bgAlpha;
                            pixels[pixelOffset + 3 * i + 1] = bgRed;
                            pixels[pixelOffset + 3 * i + 2] = bgGreen;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends a single packed color onto 3-byte pixels. The top byte (blue) is the weight, and
        /// bits 16–23, 8–15 and 0–7 mix into destination bytes 0, 1 and 2.
        /// </summary>
        internal override void CleanSelection(byte[] pixels, int pixelOffset, int count, int color, byte[] coverage, int coverageOffset)
        {
            {
                byte bgAlpha, bgRed, bgGreen;
                byte blue = (byte)(color >> 24 & 0xff);
                byte colorRed = (byte)(color >> 16 & 0xff);
                byte colorGreen = (byte)(color >> 8 & 0xff);
                byte colorBlue = (byte)(color & 0xff);
                double alpha, oneMinusAlpha;

                for (int i = 0; i < count; i++)
                {
                    if (coverage[coverageOffset + i] != 0 && blue != 0)
                    {
                        bgAlpha = pixels[pixelOffset + 3 * i];
                        bgRed = pixels[pixelOffset + 3 * i + 1];
                        bgGreen = pixels[pixelOffset + 3 * i + 2];
                        alpha = coverage[coverageOffset + i] * blue / 255.0 / 255.0;
                        oneMinusAlpha = 1.0 - alpha;
                        bgGreen = (byte)((bgGreen * oneMinusAlpha) + (colorBlue * alpha));
                        bgRed = (byte)((bgRed * oneMinusAlpha) + (colorGreen * alpha));
                        bgAlpha = (byte)((bgAlpha * oneMinusAlpha) + (colorRed * alpha));
                        pixels[pixelOffset + 3 * i] = bgAlpha;
                        pixels[pixelOffset + 3 * i + 1] = bgRed;
                        pixels[pixelOffset + 3 * i + 2] = bgGreen;
                    }
                }
            }
        }
    }
}
