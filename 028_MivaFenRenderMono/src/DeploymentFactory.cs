/*
 * Blends source pixels into destination buffers in place with straight, non-premultiplied linear
 * interpolation in double precision, after halving every source alpha. It overrides the same
 * ProjectStack entry points as DeploymentConverter, over the same layouts: TestAspect for
 * packed-int and four-byte B, G, R, A pixels, ShowConfig for one opaque byte, ListLine for a value
 * byte then an alpha byte, and UpdateXmlFile for three opaque bytes. Each has a buffer-reading
 * form and a single-color form. Where the destination stores an alpha below 255, the alphas
 * combine as a + b - a * b, and the source weight is divided by that result so the color stays
 * unpremultiplied. Channel results are truncated.
 */
namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Declares no fields. Parameters keep one set of meanings throughout: namesAvailable is the
    /// destination, starting at captionCache, and namesID is the pixel count. The source is either
    /// a buffer at activeKeywords with the mask activeHandler at parentColor, or a single color
    /// with the mask activeKeywords at activeHandler.
    /// </summary>
    internal class DeploymentFactory : MivaFen.Render.Mono.ProjectStack
    {
        #region Methods

        /// <summary>
        /// Int-buffer form over packed ARGB pixels. The mask is folded into the source alpha with
        /// (a * m + 255) &gt;&gt; 8 before halving. There is no separate zero-mask test, because a
        /// mask of 0 gives alpha 0. Example: alpha 255 with mask 255 gives 255, halved to 127. With
        /// mask 1 it gives (255 + 255) &gt;&gt; 8 = 1, which halves to 0, so the pixel is skipped.
        /// </summary>
        internal override void TestAspect(int[] namesAvailable, int captionCache, int namesID, int[] outputMap, int activeKeywords, byte[] activeHandler, int parentColor)
        {
            unchecked
            {
                byte resultA, resultR, resultG, resultB;
                byte newA, newR, newG, newB;
                double diffA, resultAlpha, inverseAlpha;

                for (int i = 0; i < namesID; i++)
                {
                    newA = (byte)((((outputMap[activeKeywords + i] >> 24) & 0xFF) * activeHandler[parentColor + i] + 0xFF) >> 8);

                    // Integer halving truncates, so the source alpha is at most 127 from here on.
                    newA /= 2;
                    if (newA == 0x00)
                        continue;

                    if (newA == 0xFF)
                    {
                        namesAvailable[captionCache + i] = outputMap[activeKeywords + i];
                    }
                    else
                    {
                        newR = (byte)((outputMap[activeKeywords + i] >> 16) & 0xFF);
                        newG = (byte)((outputMap[activeKeywords + i] >> 8) & 0xFF);
                        newB = (byte)((outputMap[activeKeywords + i] >> 0) & 0xFF);
                        resultA = (byte)((namesAvailable[captionCache + i] >> 24) & 0xFF);
                        resultR = (byte)((namesAvailable[captionCache + i] >> 16) & 0xFF);
                        resultG = (byte)((namesAvailable[captionCache + i] >> 8) & 0xFF);
                        resultB = (byte)((namesAvailable[captionCache + i] >> 0) & 0xFF);

                        // The source weight as a fraction of 1, at most 127 / 255, about 0.498.
                        diffA = newA / 255.0;

                        // When the destination is not fully opaque, its new alpha is the union Da
                        // + Sa - Da * Sa, and the weight becomes Sa divided by that union.
                        // resultAlpha is above zero here because Sa is nonzero and Da is below 1.
                        // Example: over a destination with alpha 0 the union equals Sa, so the
                        // weight becomes 1, the source color replaces the destination color, and
                        // the alpha becomes Sa.
                        if (resultA != 0xFF)
                        {
                            resultAlpha = resultA / 255.0;
                            resultAlpha = resultAlpha + diffA - resultAlpha * diffA;
                            // The cast truncates toward zero rather than rounding.
                            resultA = (byte)(resultAlpha * 0xFF);
                            diffA = diffA / resultAlpha;
                        }

                        inverseAlpha = 1.0 - diffA;


                        // Straight interpolation, truncated by the cast. Example over an opaque
                        // destination with weight 127 / 255: a destination of 200 and a source of
                        // 0 give 200 * (128 / 255) ≈ 100.39, stored as 100.
                        resultB = (byte)(resultB * inverseAlpha + newB * diffA);
                        resultG = (byte)(resultG * inverseAlpha + newG * diffA);
                        resultR = (byte)(resultR * inverseAlpha + newR * diffA);

                        // Repacked as A, R, G, B from the high byte to the low byte. A destination
                        // alpha of 255 stays 255, since the union step is skipped for it.
                        namesAvailable[captionCache + i] = (resultA << 24) + (resultR << 16) + (resultG << 8) + resultB;
                    }
                }
            }
        }

        /// <summary>
        /// Single-color form: outputMap is a packed ARGB color. Each pixel's mask byte scales the
        /// color alpha into newAA, which leaves newA unchanged for the next pixel.
        /// </summary>
        internal override void TestAspect(int[] namesAvailable, int captionCache, int namesID, int outputMap, byte[] activeKeywords, int activeHandler)
        {
            byte resultA, resultR, resultG, resultB;
            byte newA = (byte)((outputMap >> 24) & 0xFF);
            byte newR = (byte)((outputMap >> 16) & 0xFF);
            byte newG = (byte)((outputMap >> 8) & 0xFF);
            byte newB = (byte)((outputMap >> 0) & 0xFF);

            unchecked
            {
                byte newAA;
                double diffA, resultAlpha, inverseAlpha;

                for (int i = 0; i < namesID; i++)
                {
                    newAA = (byte)((newA * activeKeywords[activeHandler + i] + 0xFF) >> 8);

                    newAA /= 2;
                    if (newAA == 0x00)
                        continue;

                    if (newAA == 0xFF)
                    {
                        namesAvailable[captionCache + i] = outputMap;
                    }
                    else
                    {
                        resultA = (byte)((namesAvailable[captionCache + i] >> 24) & 0xFF);
                        resultR = (byte)((namesAvailable[captionCache + i] >> 16) & 0xFF);
                        resultG = (byte)((namesAvailable[captionCache + i] >> 8) & 0xFF);
                        resultB = (byte)((namesAvailable[captionCache + i] >> 0) & 0xFF);

                        diffA = newAA / 255.0;

                        if (resultA != 0xFF)
                        {
                            resultAlpha = resultA / 255.0;
                            resultAlpha = resultAlpha + diffA - resultAlpha * diffA;
                            resultA = (byte)(resultAlpha * 0xFF);
                            diffA = diffA / resultAlpha;
                        }

                        inverseAlpha = 1.0 - diffA;


                        resultB = (byte)(resultB * inverseAlpha + newB * diffA);
                        resultG = (byte)(resultG * inverseAlpha + newG * diffA);
                        resultR = (byte)(resultR * inverseAlpha + newR * diffA);

                        namesAvailable[captionCache + i] = (resultA << 24) + (resultR << 16) + (resultG << 8) + resultB;
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte B, G, R, A form. Here the zero-mask test comes first, and the mask is applied
        /// in double arithmetic after halving, as weight = mask * halvedAlpha / 255 / 255. Example:
        /// mask 255 with source alpha 255 gives 255 * 127 / 65025 ≈ 0.498; mask 128 with the same
        /// alpha gives about 0.25.
        /// </summary>
        internal override void TestAspect(byte[] namesAvailable, int captionCache, int namesID, byte[] outputMap, int activeKeywords, byte[] activeHandler, int parentColor)
        {
            unchecked
            {
                byte resultA, resultB, resultG, resultR;
                byte newA, newB, newG, newR;
                double diffA, resultAlpha, inverseAlpha;

                for (int i = 0; i < namesID; i++)
                {
                    if (activeHandler[parentColor + i] == 0)
                        continue;

                    newA = outputMap[activeKeywords + (4 * i) + 3];

                    newA /= 2;
                    if (newA == 0x00)
                        continue;

                    newB = outputMap[activeKeywords + (4 * i) + 0];
                    newG = outputMap[activeKeywords + (4 * i) + 1];
                    newR = outputMap[activeKeywords + (4 * i) + 2];
                    resultB = namesAvailable[captionCache + (4 * i) + 0];
                    resultG = namesAvailable[captionCache + (4 * i) + 1];
                    resultR = namesAvailable[captionCache + (4 * i) + 2];
                    resultA = namesAvailable[captionCache + (4 * i) + 3];

                    // The product of mask and newA is an int multiplication, at most 255 * 127,
                    // before the divisions by 255.0 turn it into a fraction.
                    diffA = activeHandler[parentColor + i] * newA / 255.0 / 255.0;

                    if (resultA != 0xFF)
                    {
                        resultAlpha = resultA / 255.0;
                        resultAlpha = resultAlpha + diffA - resultAlpha * diffA;
                        resultA = (byte)(resultAlpha * 0xFF);
                        diffA = diffA / resultAlpha;
                    }

                    inverseAlpha = 1.0 - diffA;


                    // Each channel interpolates at its own byte position. Alpha was updated above
                    // only when the destination was not opaque.
                    resultR = (byte)(resultR * inverseAlpha + newR * diffA);
                    resultG = (byte)(resultG * inverseAlpha + newG * diffA);
                    resultB = (byte)(resultB * inverseAlpha + newB * diffA);

                    namesAvailable[captionCache + (4 * i) + 0] = resultB;
                    namesAvailable[captionCache + (4 * i) + 1] = resultG;
                    namesAvailable[captionCache + (4 * i) + 2] = resultR;
                    namesAvailable[captionCache + (4 * i) + 3] = resultA;
                }
            }
        }

        /// <summary>
        /// Single-color four-byte form. Here the color alpha is halved first and the mask applied
        /// afterwards with (a * m + 255) &gt;&gt; 8. Example: color alpha 255 with mask 128 gives
        /// 127, then (16256 + 255) &gt;&gt; 8 = 64.
        /// </summary>
        internal override void TestAspect(byte[] namesAvailable, int captionCache, int namesID, int outputMap, byte[] activeKeywords, int activeHandler)
        {
            byte resultA, resultB, resultG, resultR;
            byte newA;
            byte newR = (byte)((outputMap >> 16) & 0xFF);
            byte newG = (byte)((outputMap >> 8) & 0xFF);
            byte newB = (byte)((outputMap >> 0) & 0xFF);

            unchecked
            {
                double diffA, resultAlpha, inverseAlpha;

                for (int i = 0; i < namesID; i++)
                {
                    if (activeKeywords[activeHandler + i] == 0)
                        continue;

                    newA = (byte)((outputMap >> 24) & 0xFF);

                    newA /= 2;
                    if (newA == 0x00)
                        continue;

                    newA = (byte)((newA * activeKeywords[activeHandler + i] + 0xFF) >> 8);

                    if (newA == 0xFF)
                    {
                        namesAvailable[captionCache + (4 * i) + 0] = newR;
                        namesAvailable[captionCache + (4 * i) + 1] = newG;
                        namesAvailable[captionCache + (4 * i) + 2] = newB;
                        namesAvailable[captionCache + (4 * i) + 3] = newA;
                    }
                    else
                    {
                        resultB = namesAvailable[captionCache + (4 * i) + 0];
                        resultG = namesAvailable[captionCache + (4 * i) + 1];
                        resultR = namesAvailable[captionCache + (4 * i) + 2];
                        resultA = namesAvailable[captionCache + (4 * i) + 3];

                        diffA = newA / 255.0;

                        if (resultA != 0xFF)
                        {
                            resultAlpha = resultA / 255.0;
                            resultAlpha = resultAlpha + diffA - resultAlpha * diffA;
                            resultA = (byte)(resultAlpha * 0xFF);
                            diffA = diffA / resultAlpha;
                        }

                        inverseAlpha = 1.0 - diffA;


                        // The channel sums cross over: byte 2 blends with bits 0-7 of the color
                        // and byte 0 with bits 16-23. The color's bits 16-23 therefore land in
                        // byte 0, as in DeploymentConverter's single-color byte forms.
                        resultR = (byte)(resultR * inverseAlpha + newB * diffA);
                        resultG = (byte)(resultG * inverseAlpha + newG * diffA);
                        resultB = (byte)(resultB * inverseAlpha + newR * diffA);

                        namesAvailable[captionCache + (4 * i)] = resultB;
                        namesAvailable[captionCache + (4 * i) + 1] = resultG;
                        namesAvailable[captionCache + (4 * i) + 2] = resultR;
                        namesAvailable[captionCache + (4 * i) + 3] = resultA;
                    }
                }
            }
        }

        /// <summary>
        /// Single-channel form: each destination pixel is one byte with no alpha, and each source
        /// pixel is two bytes, a value then an alpha. With no destination alpha there is no union
        /// step, so the weight is just mask * halvedAlpha / 65025. Despite its name, resultA
        /// carries the value channel.
        /// </summary>
        internal override void ShowConfig(byte[] namesAvailable, int captionCache, int namesID, byte[] outputMap, int activeKeywords, byte[] activeHandler, int parentColor)
        {
            unchecked
            {
                byte resultA, newR;
                byte newA;
                double diffA, inverseAlpha;

                for (int i = 0; i < namesID; i++)
                {
                    if (activeHandler[parentColor + i] == 0)
                        continue;

                    newA = outputMap[activeKeywords + (2 * i) + 1];

                    newA /= 2;
                    if (newA == 0x00)
                        continue;

                    newR = outputMap[activeKeywords + 2 * i];
                    resultA = namesAvailable[captionCache + i];

                    diffA = activeHandler[parentColor + i] * newA / 255.0 / 255.0;

                    inverseAlpha = 1.0 - diffA;

                    // Example: destination 200, source 0, mask 255 and source alpha 255 give
                    // weight 127 / 255 and 200 * (128 / 255) ≈ 100.39, stored as 100.
                    resultA = (byte)(resultA * inverseAlpha + newR * diffA);

                    namesAvailable[captionCache + i] = resultA;
                }
            }
        }

        /// <summary>
        /// Single-color form: bits 0-7 of outputMap give the value and bits 8-15 the alpha. The
        /// halved alpha does not depend on the pixel, so halfA is recomputed with the same result
        /// each time.
        /// </summary>
        internal override void ShowConfig(byte[] namesAvailable, int captionCache, int namesID, int outputMap, byte[] activeKeywords, int activeHandler)
        {
            byte resultA, halfA;
            byte newA = (byte)((outputMap >> 8) & 0xFF);
            byte newR = (byte)((outputMap >> 0) & 0xFF);

            unchecked
            {
                double diffA, inverseAlpha;

                for (int i = 0; i < namesID; i++)
                {
                    if (activeKeywords[activeHandler + i] == 0)
                        continue;

                    halfA = (byte)(newA / 2);

                    if (halfA == 0x00)
                        continue;

                    resultA = namesAvailable[captionCache + i];

                    // As in the buffer form, the weight is mask * halfA / 65025 with no
                    // renormalisation, at most about 0.498.
                    diffA = activeKeywords[activeHandler + i] * halfA / 255.0 / 255.0;

                    inverseAlpha = 1.0 - diffA;

                    resultA = (byte)(resultA * inverseAlpha + newR * diffA);

                    namesAvailable[captionCache + i] = resultA;
                }
            }
        }

        /// <summary>
        /// Two-byte value-and-alpha form. The destination alpha in byte 1 takes part, so the union
        /// and renormalisation from the four-byte form apply, and both bytes are written back.
        /// </summary>
        internal override void ListLine(byte[] namesAvailable, int captionCache, int namesID, byte[] outputMap, int activeKeywords, byte[] activeHandler, int parentColor)
        {
            unchecked
            {
                byte resultA, resultB, newB;
                byte newA;
                double diffA, resultAlpha, inverseAlpha;

                for (int i = 0; i < namesID; i++)
                {
                    if (activeHandler[parentColor + i] == 0)
                        continue;

                    newA = outputMap[activeKeywords + (2 * i) + 1];

                    newA /= 2;
                    if (newA == 0x00)
                        continue;

                    newB = outputMap[activeKeywords + 2 * i];
                    resultB = namesAvailable[captionCache + 2 * i];
                    resultA = namesAvailable[captionCache + 2 * i + 1];

                    // Same weight as the four-byte form, mask * halvedAlpha / 65025, before the
                    // union step divides it by the combined alpha.
                    diffA = activeHandler[parentColor + i] * newA / 255.0 / 255.0;

                    if (resultA != 0xFF)
                    {
                        resultAlpha = resultA / 255.0;
                        resultAlpha = resultAlpha + diffA - resultAlpha * diffA;
                        resultA = (byte)(resultAlpha * 0xFF);
                        diffA = diffA / resultAlpha;
                    }

                    inverseAlpha = 1.0 - diffA;


                    resultB = (byte)(resultB * inverseAlpha + newB * diffA);

                    namesAvailable[captionCache + 2 * i] = resultB;
                    namesAvailable[captionCache + 2 * i + 1] = resultA;
                }
            }
        }

        /// <summary>
        /// Single-color form of the two-byte blend, with the value in bits 0-7 of outputMap and the
        /// alpha in bits 8-15.
        /// </summary>
        internal override void ListLine(byte[] namesAvailable, int captionCache, int namesID, int outputMap, byte[] activeKeywords, int activeHandler)
        {
            byte resultA, resultB, halfA;
            byte newA = (byte)((outputMap >> 8) & 0xFF);
            byte newB = (byte)((outputMap >> 0) & 0xFF);

            unchecked
            {
                double diffA, resultAlpha, inverseAlpha;

                for (int i = 0; i < namesID; i++)
                {
                    if (activeKeywords[activeHandler + i] == 0)
                        continue;

                    halfA = (byte)(newA / 2);

                    if (halfA == 0x00)
                        continue;

                    resultB = namesAvailable[captionCache + 2 * i];
                    resultA = namesAvailable[captionCache + 2 * i + 1];

                    diffA = activeKeywords[activeHandler + i] * halfA / 255.0 / 255.0;

                    // As in the buffer form, a destination alpha below 255 is replaced by the
                    // union and the weight is divided by it, so a transparent destination takes
                    // the color outright.
                    if (resultA != 0xFF)
                    {
                        resultAlpha = resultA / 255.0;
                        resultAlpha = resultAlpha + diffA - resultAlpha * diffA;
                        resultA = (byte)(resultAlpha * 0xFF);
                        diffA = diffA / resultAlpha;
                    }

                    inverseAlpha = 1.0 - diffA;


                    resultB = (byte)(resultB * inverseAlpha + newB * diffA);

                    namesAvailable[captionCache + 2 * i] = resultB;
                    namesAvailable[captionCache + 2 * i + 1] = resultA;
                }
            }
        }

        /// <summary>
        /// Four-byte source into a three-byte destination with no destination alpha. Each of the
        /// first three source bytes blends into the destination byte at the same position, whatever
        /// the local names say, and source byte 3 supplies the alpha. No union step runs.
        /// </summary>
        internal override void UpdateXmlFile(byte[] namesAvailable, int captionCache, int namesID, byte[] outputMap, int activeKeywords, byte[] activeHandler, int parentColor)
        {
            unchecked
            {
                byte resultA, resultB, resultG, resultR;
                byte newA, newB, newG, newR;
                double diffA, inverseAlpha;

                for (int i = 0; i < namesID; i++)
                {
                    if (activeHandler[parentColor + i] == 0)
                        continue;

                    newA = outputMap[activeKeywords + (4 * i) + 3];

                    newA /= 2;
                    if (newA == 0x00)
                        continue;

                    newR = outputMap[activeKeywords + (4 * i) + 0];
                    newG = outputMap[activeKeywords + (4 * i) + 1];
                    newB = outputMap[activeKeywords + (4 * i) + 2];
                    resultA = namesAvailable[captionCache + (3 * i) + 0];
                    resultB = namesAvailable[captionCache + (3 * i) + 1];
                    resultG = namesAvailable[captionCache + (3 * i) + 2];

                    // The weight is mask * halvedAlpha / 65025, at most about 0.498, since nothing
                    // renormalises it against a destination alpha.
                    diffA = activeHandler[parentColor + i] * newA / 255.0 / 255.0;

                    inverseAlpha = 1.0 - diffA;

                    resultG = (byte)(resultG * inverseAlpha + newB * diffA);
                    resultB = (byte)(resultB * inverseAlpha + newG * diffA);
                    resultA = (byte)(resultA * inverseAlpha + newR * diffA);

                    namesAvailable[captionCache + (3 * i)] = resultA;
                    namesAvailable[captionCache + (3 * i) + 1] = resultB;
                    namesAvailable[captionCache + (3 * i) + 2] = resultG;
                }
            }
        }

        /// <summary>
        /// Single-color form for three-byte pixels: bits 16-23 of outputMap blend into byte 0, bits
        /// 8-15 into byte 1 and bits 0-7 into byte 2. Bits 24-31 are halved to give the alpha.
        /// </summary>
        internal override void UpdateXmlFile(byte[] namesAvailable, int captionCache, int namesID, int outputMap, byte[] activeKeywords, int activeHandler)
        {
            byte resultA, resultB, resultG, halfA;
            byte newA = (byte)((outputMap >> 24) & 0xFF);
            byte newR = (byte)((outputMap >> 16) & 0xFF);
            byte newG = (byte)((outputMap >> 8) & 0xFF);
            byte newB = (byte)((outputMap >> 0) & 0xFF);

            unchecked
            {
                double diffA, inverseAlpha;

                for (int i = 0; i < namesID; i++)
                {
                    if (activeKeywords[activeHandler + i] == 0)
                        continue;

                    halfA = (byte)(newA / 2);

                    if (halfA == 0x00)
                        continue;

                    resultA = namesAvailable[captionCache + (3 * i) + 0];
                    resultB = namesAvailable[captionCache + (3 * i) + 1];
                    resultG = namesAvailable[captionCache + (3 * i) + 2];

                    // The weight is the mask byte times the halved color alpha over 65025. For
                    // example, mask 255 with color alpha 255 gives 255 * 127 / 65025 ≈ 0.498.
                    diffA = activeKeywords[activeHandler + i] * halfA / 255.0 / 255.0;

                    inverseAlpha = 1.0 - diffA;

                    resultG = (byte)(resultG * inverseAlpha + newB * diffA);
                    resultB = (byte)(resultB * inverseAlpha + newG * diffA);
                    resultA = (byte)(resultA * inverseAlpha + newR * diffA);

                    namesAvailable[captionCache + (3 * i)] = resultA;
                    namesAvailable[captionCache + (3 * i) + 1] = resultB;
                    namesAvailable[captionCache + (3 * i) + 2] = resultG;
                }
            }
        }

        #endregion //Methods

    } //DeploymentFactory
}
