/*
 * Blends a run of source pixels into a destination buffer in place with a lighten rule. Where both
 * pixels have coverage, each colour channel keeps the larger of the two premultiplied
 * contributions; the parts of either pixel not covered by the other are added on top. Each method
 * walks currentUrl pixels and reads one coverage byte per pixel from a mask. It skips a pixel
 * whose coverage is 0, scales the source alpha by coverage below 255, and skips again if that
 * alpha is 0. The overloads differ by destination layout (packed ARGB ints, 4-byte, 3-byte opaque,
 * 1-byte opaque gray, 2-byte gray plus alpha) and by source (a parallel array or one packed
 * colour). Only the destination array is written.
 */
using System;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Lighten blender. Every product of two bytes is divided by 255 with the shortcut (x * y +
    /// 255) &gt;&gt; 8, which gives exact results at the ends: 255 * 255 gives 255, 0 * y gives 0,
    /// and 128 * 255 gives 128.
    /// </summary>
    internal class CommandAttribute : RegistryLayout
    {
        public CommandAttribute()
        {
        }

        /// <summary>
        /// Blends packed ARGB source pixels into packed ARGB destination pixels. The destination
        /// parentLine starts at childLock, the source filterSet at nextName, and the coverage mask
        /// nextReason at optionsCache. Each array is read at its offset plus i for i below
        /// currentUrl, so each must hold that many entries past its offset, or indexing throws.
        /// </summary>
        internal override void ChangeGroup(Int32[] parentLine, Int32 childLock, Int32 currentUrl, Int32[] filterSet, Int32 nextName, Byte[] nextReason, Int32 optionsCache)
        {
            unchecked
            {
                Byte alpha, red, green, blue, sAlpha, sRed, sGreen, sBlue, alpha2, alpha3;
                Byte gAlpha, gRed, gGreen;
                Byte alpha1;

                // A zero or negative currentUrl runs no iterations and leaves the destination
                // unchanged.
                for (Int32 i = 0; i < currentUrl; i++)
                {
                    // A coverage of 0 leaves the destination pixel exactly as it was, without
                    // reading the source.
                    if (nextReason[optionsCache + i] != 0)
                    {
                        // Unpacks the source as alpha in bits 24 to 31, red in 16 to 23, green in
                        // 8 to 15 and blue in 0 to 7; masking with 255 after the shift drops the
                        // sign bits of a negative Int32.
                        sAlpha = (Byte)(filterSet[nextName + i] >> 24 & 255);
                        sRed = (Byte)((filterSet[nextName + i] >> 16) & 255);
                        sGreen = (Byte)((filterSet[nextName + i] >> 8) & 255);
                        sBlue = (Byte)(filterSet[nextName + i] & 255);

                        // Full coverage keeps the source alpha as it is; partial coverage scales
                        // it, for example alpha 200 at coverage 128 gives (25600 + 255) >> 8 =
                        // 100.
                        if (nextReason[optionsCache + i] != 255)
                        {
                            sAlpha = (Byte)((sAlpha * nextReason[optionsCache + i] + 255) >> 8);
                        }

                        // A source alpha that reaches 0 would add nothing, so the pixel is left
                        // untouched. This also keeps the later division by the new alpha away from
                        // 0.
                        if (sAlpha != 0)
                        {
                            // Premultiplies the source channels by the source alpha. gAlpha, gRed
                            // and gGreen hold the premultiplied red, green and blue in that order,
                            // not what their names suggest.
                            gAlpha = (Byte)((sRed * sAlpha + 255) >> 8);
                            gRed = (Byte)((sGreen * sAlpha + 255) >> 8);
                            gGreen = (Byte)((sBlue * sAlpha + 255) >> 8);

                            // Unpacks the destination pixel, which the blend then premultiplies by
                            // its own alpha in the lines below.
                            alpha = (Byte)(parentLine[childLock + i] >> 24 & 255);
                            red = (Byte)((parentLine[childLock + i] >> 16) & 255);
                            green = (Byte)((parentLine[childLock + i] >> 8) & 255);
                            blue = (Byte)(parentLine[childLock + i] & 255);

                            alpha1 = (Byte)((red * alpha + 255) >> 8); // A x R
                            alpha2 = (Byte)((green * alpha + 255) >> 8); // A x G
                            alpha3 = (Byte)((blue * alpha + 255) >> 8); // A x B

                            // The complements 255 - alpha and 255 - sAlpha weight the parts of
                            // each pixel that the other one does not cover.
                            Byte gAlpha1 = (Byte)(255 - alpha);
                            Byte gAlpha2 = (Byte)(255 - sAlpha);

                            // Max term covers the overlap. The other two add source where the
                            // destination is empty and destination where the source is empty.
                            // Results are divided back by the new alpha.
                            red = (Byte)((Math.Max(gAlpha * alpha, alpha1 * sAlpha) + gAlpha * gAlpha1 + alpha1 * gAlpha2 + 255) >> 8);
                            green = (Byte)((Math.Max(gRed * alpha, alpha2 * sAlpha) + gRed * gAlpha1 + alpha2 * gAlpha2 + 255) >> 8);
                            blue = (Byte)((Math.Max(gGreen * alpha, alpha3 * sAlpha) + gGreen * gAlpha1 + alpha3 * gAlpha2 + 255) >> 8);
                            // The new alpha is the union sA + dA - sA * dA. For example, 128 over
                            // 128 gives 256 - 64 = 192. Because sAlpha is at least 1 here, the
                            // result is at least 1, so the divisions below never divide by 0.
                            alpha = (Byte)(sAlpha + alpha - ((sAlpha * alpha + 255) >> 8));
                            // Divides the premultiplied sums back by the new alpha. Min caps at
                            // 255 because rounding can push a sum past the alpha. Trace: opaque
                            // red 0xFFFF0000 over opaque blue 0xFF0000FF at full coverage gives
                            // red (65280 + 255) >> 8 = 255, green 0 and blue 255. The alpha stays
                            // 255, so the stored pixel is 0xFFFF00FF.
                            red = (Byte)Math.Min(255, red * 255 / alpha);
                            green = (Byte)Math.Min(255, green * 255 / alpha);
                            blue = (Byte)Math.Min(255, blue * 255 / alpha);

                            // Repacks in the order it was read; an alpha of 128 or more sets the
                            // top bit, so opaque pixels become negative Int32 values.
                            parentLine[childLock + i] = (alpha << 24) + (red << 16) + (green << 8) + blue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same lighten blend, but filterSet is one packed ARGB colour used for every pixel. Here
        /// nextName is the coverage mask and nextReason its offset.
        /// </summary>
        internal override void ChangeGroup(Int32[] parentLine, Int32 childLock, Int32 currentUrl, Int32 filterSet, Byte[] nextName, Int32 nextReason)
        {
            Byte red;
            Byte green;
            Byte blue;

            // The colour channels of the single source never change, so they are unpacked once
            // before the loop.
            Byte sRed = (Byte)((filterSet >> 16) & 255);
            Byte sGreen = (Byte)((filterSet >> 8) & 255);
            Byte sBlue = (Byte)(filterSet & 255);

            unchecked
            {
                Byte sAlpha, alpha, alpha1, alpha2, alpha3;
                Byte gAlpha, gRed, gGreen;
                Byte alpha1ComplementaryAlpha;
                Byte colorSourceComplementaryAlpha;

                for (Int32 i = 0; i < currentUrl; i++)
                {
                    if (nextName[nextReason + i] != 0)
                    {
                        // The colour's alpha is read again for each pixel because the coverage
                        // scaling below overwrites sAlpha. Taking it once outside the loop would
                        // let one pixel's coverage leak into the next.
                        sAlpha = (Byte)((filterSet >> 24) & 255);

                        if (nextName[nextReason + i] != 255)
                        {
                            sAlpha = (Byte)((sAlpha * nextName[nextReason + i] + 255) >> 8);
                        }

                        if (sAlpha != 0)
                        {
                            // From here the per-pixel steps match the array overload: premultiply,
                            // lighten, take the alpha union, divide back and repack.
                            gAlpha = (Byte)((sRed * sAlpha + 255) >> 8);
                            gRed = (Byte)((sGreen * sAlpha + 255) >> 8);
                            gGreen = (Byte)((sBlue * sAlpha + 255) >> 8);

                            alpha = (Byte)(parentLine[childLock + i] >> 24 & 255);
                            red = (Byte)((parentLine[childLock + i] >> 16) & 255);
                            green = (Byte)((parentLine[childLock + i] >> 8) & 255);
                            blue = (Byte)(parentLine[childLock + i] & 255);

                            alpha1 = (Byte)((red * alpha + 255) >> 8); // A x R
                            alpha2 = (Byte)((green * alpha + 255) >> 8); // A x G
                            alpha3 = (Byte)((blue * alpha + 255) >> 8); // A x B

                            alpha1ComplementaryAlpha = (Byte)(Byte.MaxValue - alpha);
                            colorSourceComplementaryAlpha = (Byte)(Byte.MaxValue - sAlpha);

                            red = (Byte)((Math.Max(gAlpha * alpha, alpha1 * sAlpha) + gAlpha * alpha1ComplementaryAlpha + alpha1 * colorSourceComplementaryAlpha + 255) >> 8);
                            green = (Byte)((Math.Max(gRed * alpha, alpha2 * sAlpha) + gRed * alpha1ComplementaryAlpha + alpha2 * colorSourceComplementaryAlpha + 255) >> 8);
                            blue = (Byte)((Math.Max(gGreen * alpha, alpha3 * sAlpha) + gGreen * alpha1ComplementaryAlpha + alpha3 * colorSourceComplementaryAlpha + 255) >> 8);
                            alpha = (Byte)(sAlpha + alpha - ((sAlpha * alpha + 255) >> 8));
                            red = (Byte)Math.Min(255, red * 255 / alpha);
                            green = (Byte)Math.Min(255, green * 255 / alpha);
                            blue = (Byte)Math.Min(255, blue * 255 / alpha);

                            parentLine[childLock + i] = (alpha << 24) + (red << 16) + (green << 8) + blue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lighten blend for 4-byte pixels, with three colour bytes at offsets 0 to 2 and alpha at
        /// offset 3 in both source and destination. Each pixel starts at offset plus 4 * i, so the
        /// byte arrays must hold 4 * currentUrl bytes past their offsets.
        /// </summary>
        internal override void ChangeGroup(Byte[] parentLine, Int32 childLock, Int32 currentUrl, Byte[] filterSet, Int32 nextName, Byte[] nextReason, Int32 optionsCache)
        {
            unchecked
            {
                Byte red, green, blue, sRed, sGreen, sBlue, sAlpha;
                Byte alpha, alpha1, alpha2, alpha3, gAlpha, gRed, gGreen;
                Byte colorDestComplementaryAlpha;
                Byte colorSourceComplementaryAlpha;

                for (Int32 i = 0; i < currentUrl; i++)
                {
                    if (nextReason[optionsCache + i] != 0)
                    {
                        // Source bytes at offsets 0, 1 and 2 are paired with the destination bytes
                        // at the same offsets.
                        sRed = filterSet[nextName + 4 * i];
                        sGreen = filterSet[nextName + 4 * i + 1];
                        sBlue = filterSet[nextName + 4 * i + 2];
                        sAlpha = filterSet[nextName + 4 * i + 3];

                        if (nextReason[optionsCache + i] != 255)
                        {
                            sAlpha = (Byte)((sAlpha * nextReason[optionsCache + i] + 255) >> 8);
                        }

                        if (sAlpha != 0)
                        {
                            gAlpha = (Byte)((sRed * sAlpha + 255) >> 8);
                            gRed = (Byte)((sGreen * sAlpha + 255) >> 8);
                            gGreen = (Byte)((sBlue * sAlpha + 255) >> 8);

                            red = parentLine[childLock + 4 * i];
                            green = parentLine[childLock + 4 * i + 1];
                            blue = parentLine[childLock + 4 * i + 2];
                            alpha = parentLine[childLock + 4 * i + 3];

                            alpha1 = (Byte)((red * alpha + 255) >> 8); // A x R
                            alpha2 = (Byte)((green * alpha + 255) >> 8); // A x G
                            alpha3 = (Byte)((blue * alpha + 255) >> 8); // A x B

                            colorDestComplementaryAlpha = (Byte)(Byte.MaxValue - alpha);
                            colorSourceComplementaryAlpha = (Byte)(Byte.MaxValue - sAlpha);

                            // The local names are swapped: the value named blue comes from offset
                            // 0 of both pixels and is stored back at offset 0, while red comes
                            // from offset 2 and returns there. So each byte offset is blended only
                            // with the matching source offset.
                            blue = (Byte)((Math.Max(gAlpha * alpha, alpha1 * sAlpha) + gAlpha * colorDestComplementaryAlpha + alpha1 * colorSourceComplementaryAlpha + 255) >> 8);
                            green = (Byte)((Math.Max(gRed * alpha, alpha2 * sAlpha) + gRed * colorDestComplementaryAlpha + alpha2 * colorSourceComplementaryAlpha + 255) >> 8);
                            red = (Byte)((Math.Max(gGreen * alpha, alpha3 * sAlpha) + gGreen * colorDestComplementaryAlpha + alpha3 * colorSourceComplementaryAlpha + 255) >> 8);
                            // Union alpha as in the packed overload; it is non-zero because sAlpha
                            // is at least 1.
                            alpha = (Byte)(sAlpha + alpha - ((sAlpha * alpha + 255) >> 8));
                            red = (Byte)Math.Min(255, red * 255 / alpha);
                            green = (Byte)Math.Min(255, green * 255 / alpha);
                            blue = (Byte)Math.Min(255, blue * 255 / alpha);

                            // Writes back by offset, matching the swapped names above, so offset 0
                            // receives the channel computed from offset 0.
                            parentLine[childLock + 4 * i] = blue;
                            parentLine[childLock + 4 * i + 1] = green;
                            parentLine[childLock + 4 * i + 2] = red;
                            parentLine[childLock + 4 * i + 3] = alpha;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single packed colour into 4-byte pixels. Bits 16 to 23 blend into offset 0, bits 8 to 15
        /// into offset 1, bits 0 to 7 into offset 2, and bits 24 to 31 give the alpha scaled by
        /// coverage.
        /// </summary>
        internal override void ChangeGroup(Byte[] parentLine, Int32 childLock, Int32 currentUrl, Int32 filterSet, Byte[] nextName, Int32 nextReason)
        {
            Byte red;
            Byte green;
            Byte blue;
            Byte sRed = (Byte)((filterSet >> 16) & 255);
            Byte sGreen = (Byte)((filterSet >> 8) & 255);
            Byte sBlue = (Byte)(filterSet & 255);

            unchecked
            {
                Byte sAlpha, alpha, alpha1, alpha2, alpha3, gAlpha, gRed, gGreen;
                Byte colorDestComplementaryAlpha;
                Byte colorSourceComplementaryAlpha;

                for (Int32 i = 0; i < currentUrl; i++)
                {
                    if (nextName[nextReason + i] != 0)
                    {
                        // Reloaded per pixel because the coverage scaling on the next lines
                        // overwrites it.
                        sAlpha = (Byte)((filterSet >> 24) & 255);

                        if (nextName[nextReason + i] != 255)
                        {
                            sAlpha = (Byte)((sAlpha * nextName[nextReason + i] + 255) >> 8);
                        }

                        if (sAlpha != 0)
                        {
                            gAlpha = (Byte)((sRed * sAlpha + 255) >> 8);
                            gRed = (Byte)((sGreen * sAlpha + 255) >> 8);
                            gGreen = (Byte)((sBlue * sAlpha + 255) >> 8);

                            red = parentLine[childLock + 4 * i];
                            green = parentLine[childLock + 4 * i + 1];
                            blue = parentLine[childLock + 4 * i + 2];
                            alpha = parentLine[childLock + 4 * i + 3];

                            alpha1 = (Byte)((red * alpha + 255) >> 8); // A x R
                            alpha2 = (Byte)((green * alpha + 255) >> 8); // A x G
                            alpha3 = (Byte)((blue * alpha + 255) >> 8); // A x B

                            colorDestComplementaryAlpha = (Byte)(Byte.MaxValue - alpha);
                            colorSourceComplementaryAlpha = (Byte)(Byte.MaxValue - sAlpha);

                            // Same name swap as the array overload: blue is built from sRed and
                            // the offset-0 byte and is written back to offset 0.
                            blue = (Byte)((Math.Max(gAlpha * alpha, alpha1 * sAlpha) + gAlpha * colorDestComplementaryAlpha + alpha1 * colorSourceComplementaryAlpha + 255) >> 8);
                            green = (Byte)((Math.Max(gRed * alpha, alpha2 * sAlpha) + gRed * colorDestComplementaryAlpha + alpha2 * colorSourceComplementaryAlpha + 255) >> 8);
                            red = (Byte)((Math.Max(gGreen * alpha, alpha3 * sAlpha) + gGreen * colorDestComplementaryAlpha + alpha3 * colorSourceComplementaryAlpha + 255) >> 8);
                            alpha = (Byte)(sAlpha + alpha - ((sAlpha * alpha + 255) >> 8));
                            red = (Byte)Math.Min(255, red * 255 / alpha);
                            green = (Byte)Math.Min(255, green * 255 / alpha);
                            blue = (Byte)Math.Min(255, blue * 255 / alpha);

                            parentLine[childLock + 4 * i] = blue;
                            parentLine[childLock + 4 * i + 1] = green;
                            parentLine[childLock + 4 * i + 2] = red;
                            parentLine[childLock + 4 * i + 3] = alpha;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lighten blend into 3-byte destination pixels that have no alpha and are treated as
        /// opaque. The source has 4 bytes per pixel with alpha at offset 3, so the destination
        /// steps by 3 * i and the source by 4 * i.
        /// </summary>
        internal override void QuotePlugin(Byte[] parentLine, Int32 childLock, Int32 currentUrl, Byte[] filterSet, Int32 nextName, Byte[] nextReason, Int32 optionsCache)
        {
            unchecked
	        {
                // With alpha fixed at 255, (r * 255 + 255) >> 8 returns r for every byte r, and
                // colorDestComplementaryAlpha is 0. The blend then reduces to (max(premR * 255, r
                // * srcAlpha) + r * (255 - srcAlpha) + 255) >> 8, with no alpha union or division.
                Byte alpha = (Byte)Byte.MaxValue;
                Byte r, g, b, srcAlpha, srcR, srcG, srcB;
                Byte premR, premG, premB;
                Byte alpha1, alpha2, alpha3;
                Byte colorDestComplementaryAlpha, colorSourceComplementaryAlpha;

                for (Int32 i = 0; i < currentUrl; i++)
                {
                    if (nextReason[optionsCache + i] != 0)
                    {
                        srcR = filterSet[nextName + 4 * i];
                        srcG = filterSet[nextName + 4 * i + 1];
                        srcB = filterSet[nextName + 4 * i + 2];
                        srcAlpha = filterSet[nextName + 4 * i + 3];

                        if (nextReason[optionsCache + i] != 255)
                        {
                            srcAlpha = (Byte)((srcAlpha * nextReason[optionsCache + i] + 255) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            premR = (Byte)((srcR * srcAlpha + 255) >> 8);
                            premG = (Byte)((srcG * srcAlpha + 255) >> 8);
                            premB = (Byte)((srcB * srcAlpha + 255) >> 8);

                            r = parentLine[childLock + 3 * i];
                            g = parentLine[childLock + 3 * i + 1];
                            b = parentLine[childLock + 3 * i + 2];

                            alpha1 = (Byte)((r * alpha + 255) >> 8); // A x R
                            alpha2 = (Byte)((g * alpha + 255) >> 8); // A x G
                            alpha3 = (Byte)((b * alpha + 255) >> 8); // A x B

                            colorDestComplementaryAlpha = (Byte)(Byte.MaxValue - alpha);
                            colorSourceComplementaryAlpha = (Byte)(Byte.MaxValue - srcAlpha);

                            // Example: srcAlpha 255, premultiplied source 200 and destination 100
                            // give (max(51000, 25500) + 0 + 0 + 255) >> 8 = 200. The brighter
                            // source wins.
                            r = (Byte)((Math.Max(premR * alpha, alpha1 * srcAlpha) + premR * colorDestComplementaryAlpha + alpha1 * colorSourceComplementaryAlpha + 255) >> 8);
                            g = (Byte)((Math.Max(premG * alpha, alpha2 * srcAlpha) + premG * colorDestComplementaryAlpha + alpha2 * colorSourceComplementaryAlpha + 255) >> 8);
                            b = (Byte)((Math.Max(premB * alpha, alpha3 * srcAlpha) + premB * colorDestComplementaryAlpha + alpha3 * colorSourceComplementaryAlpha + 255) >> 8);

                            // Only three bytes are stored; the destination has no alpha byte to
                            // update.
                            parentLine[childLock + 3 * i] = r; // R
                            parentLine[childLock + 3 * i + 1] = g; // G
                            parentLine[childLock + 3 * i + 2] = b; // B
                        }
                    }
                }
	        }
        }

        /// <summary>
        /// Single packed colour into opaque 3-byte pixels. Bits 16 to 23 go to offset 0, bits 8 to
        /// 15 to offset 1 and bits 0 to 7 to offset 2.
        /// </summary>
        internal override void QuotePlugin(Byte[] parentLine, Int32 childLock, Int32 currentUrl, Int32 filterSet, Byte[] nextName, Int32 nextReason)
        {
            unchecked
            {
                Byte alpha = (Byte)Byte.MaxValue;
                Byte r, g, b, srcAlpha;
                Byte premR, premG, premB;
                Byte alpha1, alpha2, alpha3;
                Byte colorDestComplementaryAlpha, colorSourceComplementaryAlpha;

                Byte dR = (Byte)((filterSet >> 16) & 255);
                Byte dG = (Byte)((filterSet >> 8) & 255);
                Byte dB = (Byte)(filterSet & 255);

                for (Int32 i = 0; i < currentUrl; i++)
                {
                    if (nextName[nextReason + i] != 0)
                    {
                        // Taken again for each pixel since scaling by the coverage replaces the
                        // value.
                        srcAlpha = (Byte)((filterSet >> 24) & 255);

                        if (nextName[nextReason + i] != 255)
                        {
                            srcAlpha = (Byte)((srcAlpha * nextName[nextReason + i] + 255) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            premR = (Byte)((dR * srcAlpha + 255) >> 8);
                            premG = (Byte)((dG * srcAlpha + 255) >> 8);
                            premB = (Byte)((dB * srcAlpha + 255) >> 8);

                            r = parentLine[childLock + 3 * i];
                            g = parentLine[childLock + 3 * i + 1];
                            b = parentLine[childLock + 3 * i + 2];

                            alpha1 = (Byte)((r * alpha + 255) >> 8); // A x R
                            alpha2 = (Byte)((g * alpha + 255) >> 8); // A x G
                            alpha3 = (Byte)((b * alpha + 255) >> 8); // A x B

                            colorDestComplementaryAlpha = (Byte)(Byte.MaxValue - alpha);
                            colorSourceComplementaryAlpha = (Byte)(Byte.MaxValue - srcAlpha);

                            r = (Byte)((Math.Max(premR * alpha, alpha1 * srcAlpha) + premR * colorDestComplementaryAlpha + alpha1 * colorSourceComplementaryAlpha + 255) >> 8);
                            g = (Byte)((Math.Max(premG * alpha, alpha2 * srcAlpha) + premG * colorDestComplementaryAlpha + alpha2 * colorSourceComplementaryAlpha + 255) >> 8);
                            b = (Byte)((Math.Max(premB * alpha, alpha3 * srcAlpha) + premB * colorDestComplementaryAlpha + alpha3 * colorSourceComplementaryAlpha + 255) >> 8);

                            parentLine[childLock + 3 * i] = r; // R
                            parentLine[childLock + 3 * i + 1] = g; // G
                            parentLine[childLock + 3 * i + 2] = b; // B
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lighten blend of 2-byte gray-plus-alpha source pixels (gray at 2 * i, alpha at 2 * i +
        /// 1) into opaque 1-byte gray destination pixels indexed by i.
        /// </summary>
        internal override void ConnectView(Byte[] parentLine, Int32 childLock, Int32 currentUrl, Byte[] filterSet, Int32 nextName, Byte[] nextReason, Int32 optionsCache)
        {
            unchecked
            {
                Byte alpha = (Byte)Byte.MaxValue;
                Byte gray, srcGray, srcAlpha;
                Byte grayAlpha;
                Byte grayComplementaryAlpha, srcGrayComplementaryAlpha;

                for (Int32 i = 0; i < currentUrl; i++)
                {
                    if (nextReason[optionsCache + i] != 0)
                    {
                        srcGray = filterSet[nextName + 2 * i];
                        srcAlpha = filterSet[nextName + 2 * i + 1];

                        if (nextReason[optionsCache + i] != 255)
                        {
                            srcAlpha = (Byte)((srcAlpha * nextReason[optionsCache + i] + 255) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            grayAlpha = (Byte)((srcGray * srcAlpha + 255) >> 8);

                            gray = parentLine[childLock + i];

                            // Multiplying by the fixed alpha of 255 returns gray unchanged, and
                            // grayComplementaryAlpha is 0. The result is the larger of the two
                            // weighted grays plus the destination's share where the source is not
                            // covering.
                            gray = (Byte)((gray * alpha + 255) >> 8);

                            grayComplementaryAlpha = (Byte)(Byte.MaxValue - alpha);
                            srcGrayComplementaryAlpha = (Byte)(Byte.MaxValue - srcAlpha);

                            gray = (Byte)((Math.Max(grayAlpha * alpha, gray * srcAlpha) + grayAlpha * grayComplementaryAlpha + gray * srcGrayComplementaryAlpha + 255) >> 8);

                            parentLine[childLock + i] = gray;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single packed gray source: gray in bits 0 to 7 and alpha in bits 8 to 15. Higher bits
        /// are ignored.
        /// </summary>
        internal override void ConnectView(Byte[] parentLine, Int32 childLock, Int32 currentUrl, Int32 filterSet, Byte[] nextName, Int32 nextReason)
        {
            unchecked
            {
                Byte alpha = (Byte)Byte.MaxValue;
                Byte gray;
                Byte dAlpha, dGray;
                Byte grayAlpha;
                Byte grayComplementaryAlpha, dGrayComplementaryAlpha;

                dGray = (Byte)(filterSet & 255);

                for (Int32 i = 0; i < currentUrl; i++)
                {
                    if (nextName[nextReason + i] != 0)
                    {
                        // Reloaded each pixel because scaling by the coverage replaces dAlpha.
                        dAlpha = (Byte)((filterSet >> 8) & 255);

                        if (nextName[nextReason + i] != 255)
                        {
                            dAlpha = (Byte)((dAlpha * nextName[nextReason + i] + 255) >> 8);
                        }

                        if (dAlpha != 0)
                        {
                            grayAlpha = (Byte)((dGray * dAlpha + 255) >> 8);

                            gray = parentLine[childLock + i];

                            gray = (Byte)((gray * alpha + 255) >> 8);

                            grayComplementaryAlpha = (Byte)(Byte.MaxValue - alpha);
                            dGrayComplementaryAlpha = (Byte)(Byte.MaxValue - dAlpha);

                            gray = (Byte)((Math.Max(grayAlpha * alpha, gray * dAlpha) + grayAlpha * grayComplementaryAlpha + gray * dGrayComplementaryAlpha + 255) >> 8);

                            parentLine[childLock + i] = gray;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lighten blend of 2-byte gray-plus-alpha pixels into 2-byte gray-plus-alpha destination
        /// pixels. The steps are premultiply, take the maximum, take the alpha union and divide
        /// back.
        /// </summary>
        internal override void CloseEmulator(Byte[] parentLine, Int32 childLock, Int32 currentUrl, Byte[] filterSet, Int32 nextName, Byte[] nextReason, Int32 optionsCache)
        {
            unchecked
            {
                Byte red, alpha2;
                Byte srcGray, srcAlpha;
                Byte grayAlpha;
                Byte grayComplementaryAlpha, srcGrayComplementaryAlpha;

                for (Int32 i = 0; i < currentUrl; i++)
                {
                    if (nextReason[optionsCache + i] != 0)
                    {
                        srcGray = filterSet[nextName + 2 * i];
                        srcAlpha = filterSet[nextName + 2 * i + 1];

                        if (nextReason[optionsCache + i] != 255)
                        {
                            srcAlpha = (Byte)((srcAlpha * nextReason[optionsCache + i] + 255) >> 8);
                        }

                        if (srcAlpha != 0)
                        {
                            grayAlpha = (Byte)((srcGray * srcAlpha + 255) >> 8);

                            // red holds the destination gray at 2 * i and alpha2 its alpha at 2 *
                            // i + 1.
                            red = parentLine[childLock + 2 * i];
                            alpha2 = parentLine[childLock + 2 * i + 1];

                            // with destination alpha:
                            red = (Byte)((red * alpha2 + 255) >> 8);

                            grayComplementaryAlpha = (Byte)(Byte.MaxValue - alpha2);
                            srcGrayComplementaryAlpha = (Byte)(Byte.MaxValue - srcAlpha);

                            red = (Byte)((Math.Max(grayAlpha * alpha2, red * srcAlpha) + grayAlpha * grayComplementaryAlpha + red * srcGrayComplementaryAlpha + 255) >> 8);
                            // Union alpha, which is at least 1 because srcAlpha is non-zero, so
                            // the division that follows is defined.
                            alpha2 = (Byte)(srcAlpha + alpha2 - ((srcAlpha * alpha2 + 255) >> 8));
                            // Example: source gray 200 with alpha 128 over destination gray 100
                            // with alpha 0. grayAlpha is 100 and the premultiplied destination is
                            // 0, so red becomes (25500 + 255) >> 8 = 100. alpha2 becomes 128, and
                            // 100 * 255 / 128 = 199 in integer division. Rounding loses one step.
                            red = (Byte)Math.Min(255, red * 255 / alpha2);

                            parentLine[childLock + 2 * i] = red;
                            parentLine[childLock + 2 * i + 1] = alpha2;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single packed gray source (gray in bits 0 to 7, alpha in 8 to 15) into 2-byte
        /// gray-plus-alpha pixels.
        /// </summary>
        internal override void CloseEmulator(Byte[] parentLine, Int32 childLock, Int32 currentUrl, Int32 filterSet, Byte[] nextName, Int32 nextReason)
        {
            unchecked
	        {
                Byte red, alpha2;
                Byte dAlpha;
                Byte dGray = (Byte)(filterSet & 255);
                Byte grayAlpha;
                Byte grayComplementaryAlpha, srcGrayComplementaryAlpha;

                for (Int32 i = 0; i < currentUrl; i++)
                {
                    if (nextName[nextReason + i] != 0)
                    {
                        // Re-read each pixel, since the coverage scaling changes it.
                        dAlpha = (Byte)((filterSet >> 8) & 255);

                        if (nextName[nextReason + i] != 255)
                        {
                            dAlpha = (Byte)((dAlpha * nextName[nextReason + i] + 255) >> 8);
                        }

                        if (dAlpha != 0)
                        {
                            grayAlpha = (Byte)((dGray * dAlpha + 255) >> 8);

                            red = parentLine[childLock + 2 * i];
                            alpha2 = parentLine[childLock + 2 * i + 1];

                            // with destination alpha:
                            red = (Byte)((red * alpha2 + 255) >> 8);

                            grayComplementaryAlpha = (Byte)(Byte.MaxValue - alpha2);
                            srcGrayComplementaryAlpha = (Byte)(Byte.MaxValue - dAlpha);

                            red = (Byte)((Math.Max(grayAlpha * alpha2, red * dAlpha) + grayAlpha * grayComplementaryAlpha + red * srcGrayComplementaryAlpha + 255) >> 8);
                            alpha2 = (Byte)(dAlpha + alpha2 - ((dAlpha * alpha2 + 255) >> 8));
                            // The non-zero dAlpha keeps alpha2 at least 1, so this division is
                            // defined.
                            red = (Byte)Math.Min(255, red * 255 / alpha2);

                            parentLine[childLock + 2 * i] = red;
                            parentLine[childLock + 2 * i + 1] = alpha2;
                        }
                    }
                }
            }
        }
    }
}
