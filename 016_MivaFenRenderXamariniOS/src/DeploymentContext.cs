/*
 * Blends source pixels into a destination buffer in place, weighted per pixel by a coverage byte
 * array. It uses a source-over style mix in which every source alpha is first halved, so even a
 * fully opaque source contributes at most 127/255. Each method walks `keywordsMap` pixels from
 * separate offsets into the destination, into the source (or a single packed color), and into the
 * coverage array. Overloads differ by pixel layout: packed 32-bit ARGB ints, 4-byte R,G,B,A,
 * 3-byte R,G,B, 1-byte value, or 2-byte value+alpha. The overloads taking an Int32 color apply
 * that one color to every pixel. Where the destination carries alpha, it is merged with the source
 * alpha and colors are weighted relative to the merged alpha; otherwise a plain linear mix is
 * used.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Implements the ContextResolver blend entry points with halved-source-alpha mixing. It keeps
    /// no fields, so each call depends only on its arguments and the current destination contents.
    /// </summary>
    class DeploymentContext : ContextResolver
	{
        /// <summary>
        /// Blends packed ARGB source ints into packed ARGB destination ints. `keywordsMap` is the
        /// pixel count, and the three Int32 offsets index the destination, source and coverage
        /// arrays, each of which must hold that many entries past its offset.
        /// </summary>
        internal override void ConnectComponent(Int32[] activeValues, Int32 urlDisposed, Int32 keywordsMap, Int32[] versionSet, Int32 valuesLength, Byte[] nextData, Int32 variable)
        {
            Byte a, r, g, b, a2, r2, g2, b2;
            Double aa, aa2, c1;
            for (Int32 i = 0; i < keywordsMap; i++)
            {
                // Coverage-scaled source alpha: (alpha * coverage + 255) >> 8 approximates
                // alpha*coverage/255. For example, alpha 200 and coverage 255 give (51000 + 255)
                // >> 8 = 200, and halving then yields 100.
                a2 = (Byte)((((versionSet[valuesLength + i] >> 24) & 0xff) * nextData[variable + i] + 255) >> 8);
                a2 /= 2;
                // A zero weight leaves the destination pixel untouched; this covers coverage 0 as
                // well as coverage-scaled alphas below 2.
                if (a2 != 0)
                {
                    if (a2 == 255)
                        activeValues[urlDisposed + i] = versionSet[valuesLength + i];
                    else
                    {
                        r = (Byte)((versionSet[valuesLength + i] >> 16) & 0xff);
                        g = (Byte)((versionSet[valuesLength + i] >> 8) & 0xff);
                        b = (Byte)((versionSet[valuesLength + i] >> 0) & 0xff);
                        a = (Byte)((activeValues[urlDisposed + i] >> 24) & 0xff);
                        r2 = (Byte)((activeValues[urlDisposed + i] >> 16) & 0xff);
                        g2 = (Byte)((activeValues[urlDisposed + i] >> 8) & 0xff);
                        b2 = (Byte)((activeValues[urlDisposed + i] >> 0) & 0xff);
                        // aa is the source weight in 0..1; with the example above, 100 / 255 ≈
                        // 0.392.
                        aa = a2 / 255.0;
                        // For a destination that is not opaque, c1 becomes the merged alpha da +
                        // sa - da*sa, which is stored truncated as the new destination alpha. The
                        // source weight is divided by c1 so color is mixed relative to the alpha
                        // the result now has. With a fully transparent destination c1 equals aa,
                        // so aa becomes 1 and the color is taken entirely from the source. An
                        // opaque destination keeps alpha 255 and the plain weight.
                        if (a != 255)
                        {
                            c1 = a / 255.0;
                            c1 = c1 + aa - (c1 * aa);
                            a = (Byte)(c1 * 255);
                            aa /= c1;
                        }

                        // Linear mix per channel: dest*(1-aa) + src*aa, truncated to a byte. For
                        // example, an opaque black destination, source red 255 and aa ≈ 0.392 give
                        // red ≈ 100.
                        aa2 = 1.0 - aa;
                        b2 = (Byte)(b2 * aa2 + b * aa);
                        g2 = (Byte)(g2 * aa2 + g * aa);
                        r2 = (Byte)(r2 * aa2 + r * aa);
                        // Repacks as ARGB; an alpha of 128 or more lands in the Int32 sign bit,
                        // which the unpacking shifts and masks read back unchanged.
                        activeValues[urlDisposed + i] = (a << 24) + (r2 << 16) + (g2 << 8) + b2;
                    }
                }
            }
        }

        /// <summary>
        /// Same blend as the array overload but with one packed ARGB color for every pixel. Its
        /// channels are unpacked once before the loop, and only the coverage varies per pixel.
        /// </summary>
        internal override void ConnectComponent(Int32[] activeValues, Int32 urlDisposed, Int32 keywordsMap, Int32 versionSet, Byte[] valuesLength, Int32 nextData)
        {
            Byte a2, r2, g2, b2, a3;
            Byte a = (Byte)((versionSet >> 24) & 0xff);
            Byte r = (Byte)((versionSet >> 16) & 0xff);
            Byte g = (Byte)((versionSet >> 8) & 0xff);
            Byte b = (Byte)((versionSet >> 0) & 0xff);
            Double aa, aa2, c1;
            for (Int32 i = 0; i < keywordsMap; i++)
            {
                // Per-pixel weight from the fixed color alpha and this pixel's coverage, then
                // halved as in the array overload.
                a3 = (Byte)((a * valuesLength[nextData + i] + 255) >> 8);
                a3 /= 2;
                if (a3 != 0)
                {
                    if (a3 == 255)
                        activeValues[urlDisposed + i] = versionSet;
                    else
                    {
                        a2 = (Byte)((activeValues[urlDisposed + i] >> 24) & 0xff);
                        r2 = (Byte)((activeValues[urlDisposed + i] >> 16) & 0xff);
                        g2 = (Byte)((activeValues[urlDisposed + i] >> 8) & 0xff);
                        b2 = (Byte)((activeValues[urlDisposed + i] >> 0) & 0xff);
                        aa = a3 / 255.0;
                        // Merged-alpha correction, identical to the array overload: the
                        // destination alpha becomes da + sa - da*sa and the color weight is
                        // renormalized by it.
                        if (a2 != 255)
                        {
                            c1 = a2 / 255.0;
                            c1 = c1 + aa - (c1 * aa);
                            a2 = (Byte)(c1 * 255);
                            aa /= c1;
                        }

                        aa2 = 1.0 - aa;
                        b2 = (Byte)(b2 * aa2 + b * aa);
                        g2 = (Byte)(g2 * aa2 + g * aa);
                        r2 = (Byte)(r2 * aa2 + r * aa);
                        activeValues[urlDisposed + i] = (a2 << 24) + (r2 << 16) + (g2 << 8) + b2;
                    }
                }
            }
        }

        /// <summary>
        /// Blends 4-byte R,G,B,A source pixels into 4-byte R,G,B,A destination pixels. Pixel i
        /// starts at offset + 4*i in both byte arrays, while coverage is one byte per pixel.
        /// </summary>
        internal override void ConnectComponent(Byte[] activeValues, Int32 urlDisposed, Int32 keywordsMap, Byte[] versionSet, Int32 valuesLength, Byte[] nextData, Int32 variable)
        {
            Byte a, r, g, b, a2, r2, g2, b2;
            Double aa, aa2, c1;
            for (Int32 i = 0; i < keywordsMap; i++)
            {
                // Zero coverage is tested before the source is read, so such pixels are skipped
                // and stay unchanged.
                if (nextData[variable + i] != 0)
                {
                    a = versionSet[valuesLength + 4 * i + 3];
                    a /= 2;
                    if (a != 0)
                    {
                        r = versionSet[valuesLength + 4 * i];
                        g = versionSet[valuesLength + 4 * i + 1];
                        b = versionSet[valuesLength + 4 * i + 2];
                        r2 = activeValues[urlDisposed + 4 * i];
                        g2 = activeValues[urlDisposed + 4 * i + 1];
                        b2 = activeValues[urlDisposed + 4 * i + 2];
                        a2 = activeValues[urlDisposed + 4 * i + 3];
                        Double rr1 = nextData[variable + i];
                        // The weight is coverage * halved alpha / 255², computed in double rather
                        // than with the shifted integer approximation. For example, coverage 255
                        // and alpha 255 (halved to 127) give 255*127/65025 ≈ 0.498.
                        aa = rr1 * a / 255.0 / 255.0;
                        // Renormalizes against the merged alpha as in the packed overloads; an
                        // opaque destination skips this and stays at alpha 255.
                        if (a2 != 255)
                        {
                            c1 = a2 / 255.0;
                            c1 = c1 + aa - (c1 * aa);
                            a2 = (Byte)(c1 * 255);
                            aa /= c1;
                        }

                        aa2 = 1.0 - aa;
                        b2 = (Byte)(b2 * aa2 + b * aa);
                        g2 = (Byte)(g2 * aa2 + g * aa);
                        r2 = (Byte)(r2 * aa2 + r * aa);
                        // Channels are written back in R,G,B,A order, matching how they were read.
                        activeValues[urlDisposed + 4 * i] = r2;
                        activeValues[urlDisposed + 4 * i + 1] = g2;
                        activeValues[urlDisposed + 4 * i + 2] = b2;
                        activeValues[urlDisposed + 4 * i + 3] = a2;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-color version of the R,G,B,A byte blend. The packed ARGB color's red, green and
        /// blue are unpacked once, while its alpha is re-read, halved and scaled by coverage for
        /// each pixel.
        /// </summary>
        internal override void ConnectComponent(Byte[] activeValues, Int32 urlDisposed, Int32 keywordsMap, Int32 versionSet, Byte[] valuesLength, Int32 nextData)
        {
            Byte a, a2, r2, g2, b2;
            Byte r1 = (Byte)((versionSet >> 16) & 0xff);
            Byte g1 = (Byte)((versionSet >> 8) & 0xff);
            Byte b1 = (Byte)((versionSet >> 0) & 0xff);
            Double aa, aa2, c1;
            for (Int32 i = 0; i < keywordsMap; i++)
            {
                if (valuesLength[nextData + i] != 0)
                {
                    a = (Byte)((versionSet >> 24) & 0xff);
                    a /= 2;
                    if (a != 0)
                    {
                        // Applies coverage after halving, with the same (x*c + 255) >> 8
                        // approximation. For example, color alpha 255 halved to 127 with coverage
                        // 128 gives (16256 + 255) >> 8 = 64.
                        a = (Byte)((a * valuesLength[nextData + i] + 255) >> 8);
                        if (a == 255)
                        {
                            activeValues[urlDisposed + 4 * i] = r1;
                            activeValues[urlDisposed + 4 * i + 1] = g1;
                            activeValues[urlDisposed + 4 * i + 2] = b1;
                            activeValues[urlDisposed + 4 * i + 3] = a;
                        }
                        else
                        {
                            r2 = activeValues[urlDisposed + 4 * i];
                            g2 = activeValues[urlDisposed + 4 * i + 1];
                            b2 = activeValues[urlDisposed + 4 * i + 2];
                            a2 = activeValues[urlDisposed + 4 * i + 3];
                            // aa is the final weight here; the merged-alpha renormalization that
                            // follows matches the other overloads.
                            aa = a / 255.0;
                            if (a2 != 255)
                            {
                                c1 = a2 / 255.0;
                                c1 = c1 + aa - (c1 * aa);
                                a2 = (Byte)(c1 * 255);
                                aa /= c1;
                            }

                            aa2 = 1.0 - aa;
                            b2 = (Byte)(b2 * aa2 + b1 * aa);
                            g2 = (Byte)(g2 * aa2 + g1 * aa);
                            r2 = (Byte)(r2 * aa2 + r1 * aa);
                            activeValues[urlDisposed + 4 * i] = r2;
                            activeValues[urlDisposed + 4 * i + 1] = g2;
                            activeValues[urlDisposed + 4 * i + 2] = b2;
                            activeValues[urlDisposed + 4 * i + 3] = a2;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends 2-byte (value, alpha) source pixels into a one-byte-per-pixel destination that
        /// has no alpha of its own, so only a straight linear mix is done.
        /// </summary>
        internal override void TestLine(Byte[] activeValues, Int32 urlDisposed, Int32 keywordsMap, Byte[] versionSet, Int32 valuesLength, Byte[] nextData, Int32 variable)
        {
            Byte r, v, a;
            for (Int32 i = 0; i < keywordsMap; i++)
            {
                if (nextData[variable + i] != 0)
                {
                    v = versionSet[valuesLength + 2 * i + 1];
                    v /= 2;
                    if (v != 0)
                    {
                        r = versionSet[valuesLength + 2 * i];
                        a = activeValues[urlDisposed + i];
                        Double fa = nextData[variable + i];
                        Double fvmax = v;
                        // Weight = coverage * halved source alpha / 255², and the destination
                        // becomes dest*(1-w) + value*w. For example, dest 0 and value 200 with
                        // coverage 255 and alpha 255 give w ≈ 0.498 and a result of 99.
                        Double tmp = fa * fvmax / 255.0 / 255.0;
                        Double tmp2 = 1.0 - tmp;
                        a = (Byte)(a * tmp2 + r * tmp);
                        activeValues[urlDisposed + i] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Solid version for one-byte destinations. The value is the low byte of `versionSet` and
        /// its alpha is bits 8–15, halved once before the loop; only coverage varies per pixel.
        /// </summary>
        internal override void TestLine(Byte[] activeValues, Int32 urlDisposed, Int32 keywordsMap, Int32 versionSet, Byte[] valuesLength, Int32 nextData)
        {
            Byte z, a;
            Int32 fa;
            z = (Byte)((versionSet >> 8) & 0xff);
            Byte r = (Byte)((versionSet >> 0) & 0xff);
            z /= 2;
            for (Int32 i = 0; i < keywordsMap; i++)
            {
                if (valuesLength[nextData + i] != 0)
                {
                    fa = valuesLength[nextData + i];
                    // The halved alpha is the same for every pixel, so a color alpha below 2
                    // leaves the whole span unchanged.
                    if (z != 0)
                    {
                        a = activeValues[urlDisposed + i];
                        Double tmp = fa * z / 255.0 / 255.0;
                        Double tmp2 = 1.0 - tmp;
                        a = (Byte)(a * tmp2 + r * tmp);
                        activeValues[urlDisposed + i] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Blends 2-byte (value, alpha) source pixels into 2-byte (value, alpha) destination
        /// pixels, merging alphas the way the ARGB overloads do.
        /// </summary>
        internal override void CheckVector(Byte[] activeValues, Int32 urlDisposed, Int32 keywordsMap, Byte[] versionSet, Int32 valuesLength, Byte[] nextData, Int32 variable)
        {
            Byte r, v, a, a2;
            Double aa, aa2, c1;
            for (Int32 i = 0; i < keywordsMap; i++)
            {
                if (nextData[variable + i] != 0)
                {
                    v = versionSet[valuesLength + 2 * i + 1];
                    v /= 2;
                    if (v != 0)
                    {
                        r = versionSet[valuesLength + 2 * i];
                        a = activeValues[urlDisposed + 2 * i];
                        a2 = activeValues[urlDisposed + 2 * i + 1];
                        Double fa = nextData[variable + i];
                        Double fvmax = v;
                        aa = fa * fvmax / 255.0 / 255.0;
                        // The destination alpha is merged (da + sa - da*sa) and the value weight
                        // renormalized by it; both bytes of the pixel are then written back.
                        if (a2 != 255)
                        {
                            c1 = a2 / 255.0;
                            c1 = c1 + aa - (c1 * aa);
                            a2 = (Byte)(c1 * 255);
                            aa /= c1;
                        }

                        aa2 = 1.0 - aa;
                        a = (Byte)(a * aa2 + r * aa);
                        activeValues[urlDisposed + 2 * i] = a;
                        activeValues[urlDisposed + 2 * i + 1] = a2;
                    }
                }
            }
        }

        /// <summary>
        /// Solid version of the value+alpha blend. The value is the low byte of `versionSet` and
        /// the alpha is bits 8–15, halved once up front.
        /// </summary>
        internal override void CheckVector(Byte[] activeValues, Int32 urlDisposed, Int32 keywordsMap, Int32 versionSet, Byte[] valuesLength, Int32 nextData)
        {
            Byte z, a, a2;
            Double aa, aa2, c1;
            z = (Byte)((versionSet >> 8) & 0xff);
            Byte r = (Byte)((versionSet >> 0) & 0xff);
            z /= 2;
            for (Int32 i = 0; i < keywordsMap; i++)
            {
                if (valuesLength[nextData + i] != 0)
                {
                    if (z != 0)
                    {
                        a = activeValues[urlDisposed + 2 * i];
                        a2 = activeValues[urlDisposed + 2 * i + 1];
                        Int32 fa = valuesLength[nextData + i];
                        // Int32 * Byte stays an integer (at most 255*127) until the division by
                        // 255.0 turns it into a double weight of about 0..0.5.
                        aa = fa * z / 255.0 / 255.0;
                        if (a2 != 255)
                        {
                            c1 = a2 / 255.0;
                            c1 = c1 + aa - (c1 * aa);
                            a2 = (Byte)(c1 * 255);
                            aa /= c1;
                        }

                        aa2 = 1.0 - aa;
                        a = (Byte)(a * aa2 + r * aa);
                        activeValues[urlDisposed + 2 * i] = a;
                        activeValues[urlDisposed + 2 * i + 1] = a2;
                    }
                }
            }
        }

        /// <summary>
        /// Blends 4-byte R,G,B,A source pixels into 3-byte R,G,B destination pixels. The
        /// destination has no alpha, so there is no renormalization, and each channel is a straight
        /// mix by coverage * halved alpha / 255².
        /// </summary>
        internal override void CopyPackage(Byte[] activeValues, Int32 urlDisposed, Int32 keywordsMap, Byte[] versionSet, Int32 valuesLength, Byte[] nextData, Int32 variable)
        {
            Byte b, r2, v2, b2, v, f, m;
            for (Int32 i = 0; i < keywordsMap; i++)
            {
                if (nextData[variable + i] != 0)
                {
                    v = versionSet[valuesLength + 4 * i + 3];
                    v /= 2;
                    if (v != 0)
                    {
                        f = versionSet[valuesLength + 4 * i];
                        m = versionSet[valuesLength + 4 * i + 1];
                        b = versionSet[valuesLength + 4 * i + 2];
                        // The destination stride is 3 while the source stride is 4, so the two
                        // offsets advance at different rates.
                        r2 = activeValues[urlDisposed + 3 * i];
                        v2 = activeValues[urlDisposed + 3 * i + 1];
                        b2 = activeValues[urlDisposed + 3 * i + 2];
                        Double fa = nextData[variable + i];
                        Double fvmax = v;
                        Double tmp = fa * fvmax / 255.0 / 255.0;
                        Double tmp2 = 1.0 - tmp;
                        b2 = (Byte)(b2 * tmp2 + b * tmp);
                        v2 = (Byte)(v2 * tmp2 + m * tmp);
                        r2 = (Byte)(r2 * tmp2 + f * tmp);
                        activeValues[urlDisposed + 3 * i] = r2;
                        activeValues[urlDisposed + 3 * i + 1] = v2;
                        activeValues[urlDisposed + 3 * i + 2] = b2;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-color version for 3-byte R,G,B destinations; the color's alpha is halved once, and
        /// the per-pixel weight depends only on coverage.
        /// </summary>
        internal override void CopyPackage(Byte[] activeValues, Int32 urlDisposed, Int32 keywordsMap, Int32 versionSet, Byte[] valuesLength, Int32 nextData)
        {
            Byte g, z, r, g2, b2;
            z = (Byte)((versionSet >> 24) & 0xff);
            r = (Byte)((versionSet >> 16) & 0xff);
            g = (Byte)((versionSet >> 8) & 0xff);
            Byte b = (Byte)((versionSet >> 0) & 0xff);
            z /= 2;
            for (Int32 i = 0; i < keywordsMap; i++)
            {
                if (valuesLength[nextData + i] != 0)
                {
                    if (z != 0)
                    {
                        r2 = activeValues[urlDisposed + 3 * i];
                        g2 = activeValues[urlDisposed + 3 * i + 1];
                        b2 = activeValues[urlDisposed + 3 * i + 2];
                        Double fa = valuesLength[nextData + i];
                        Double fvmax = z;
                        Double tmp = fa * fvmax / 255.0 / 255.0;
                        Double tmp2 = 1.0 - tmp;
                        b2 = (Byte)(b2 * tmp2 + b * tmp);
                        g2 = (Byte)(g2 * tmp2 + g * tmp);
                        r2 = (Byte)(r2 * tmp2 + r * tmp);
                        activeValues[urlDisposed + 3 * i] = r2;
                        activeValues[urlDisposed + 3 * i + 1] = g2;
                        activeValues[urlDisposed + 3 * i + 2] = b2;
                    }
                }
            }
        }
    }
}
