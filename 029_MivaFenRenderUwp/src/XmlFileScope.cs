/*
 * Composites source pixels over a destination run in place with ordinary source-over blending,
 * done in double precision. The source alpha is halved with integer division before use, so a
 * source draws at about half strength at most. Each method walks currentUrl pixels with one
 * coverage byte per pixel and skips a pixel when its coverage or the halved alpha is 0. Where the
 * destination stores alpha, a non-opaque destination gets the alpha union and the source weight is
 * divided by it, so colours stay unpremultiplied. The overloads cover packed ARGB ints, 4-byte,
 * 3-byte, 1-byte gray and 2-byte gray-plus-alpha layouts, with an array or one packed colour as
 * source. Byte casts truncate rather than round.
 */
using System;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Half-strength source-over blender. Every method writes only parentLine and reads the source
    /// and mask.
    /// </summary>
    internal class XmlFileScope : RegistryLayout
    {
        public XmlFileScope()
        {
        }

        /// <summary>
        /// Packed ARGB source array over packed ARGB destination. The mask is nextReason from
        /// optionsCache, and the source is filterSet from nextName.
        /// </summary>
        internal override void ChangeGroup(Int32[] parentLine, Int32 childLock, Int32 currentUrl, Int32[] filterSet, Int32 nextName, Byte[] nextReason, Int32 optionsCache)
        {
            unchecked
            {
                Byte alpha, red, green, blue, srcAlpha, srcRed, srcGreen, srcBlue;
                Double alphaCorrect, cAlpha, tAlpha;

                for (Int32 i = 0; i < currentUrl; i++)
                {
                    // Coverage is applied to the alpha with the (x * y + 255) >> 8 shortcut before
                    // halving. A coverage of 0 gives (0 + 255) >> 8 = 0, so such pixels are
                    // skipped by the test below without an explicit coverage check.
                    srcAlpha = (Byte)(((filterSet[nextName + i] >> 24 & 255) * nextReason[optionsCache + i] + 255) >> 8);

                    // Integer halving truncates: 255 becomes 127 and 1 becomes 0, so an alpha of 1
                    // is dropped entirely.
                    srcAlpha /= 2;

                    if (srcAlpha != 0)
                    {
                        if (srcAlpha == 255)
                        {
                            parentLine[childLock + i] = filterSet[nextName + i];
                        }
                        else
                        {
                            srcRed = (Byte)((filterSet[nextName + i] >> 16) & 255);
                            srcGreen = (Byte)((filterSet[nextName + i] >> 8) & 255);
                            srcBlue = (Byte)(filterSet[nextName + i] & 255);

                            alpha = (Byte)(parentLine[childLock + i] >> 24 & 255);
                            red = (Byte)((parentLine[childLock + i] >> 16) & 255);
                            green = (Byte)((parentLine[childLock + i] >> 8) & 255);
                            blue = (Byte)(parentLine[childLock + i] & 255);

                            // cAlpha is the source's share as a fraction of 1. For example, 127
                            // gives about 0.498.
                            cAlpha = srcAlpha / 255.0;

                            // An opaque destination stays at alpha 255 and uses the plain weight.
                            // Blending over anything else needs the new alpha and a reweighted
                            // source share.
                            if (alpha != 255)
                            {
                                tAlpha = alpha / 255.0;

                                // Union alpha ta + ca - ta * ca. It is at least cAlpha, which is
                                // above 0 here, so the division two lines down is defined.
                                tAlpha = tAlpha + cAlpha - tAlpha * cAlpha;

                                alpha = (Byte)(tAlpha * 255.0);

                                // Dividing by the new alpha turns the source share into its
                                // fraction of the combined coverage. Over a fully transparent
                                // destination this gives cAlpha / cAlpha = 1, so the source colour
                                // replaces the destination's.
                                cAlpha = cAlpha / tAlpha;
                            }

                            alphaCorrect = 1.0 - cAlpha;

                            // A linear mix of destination and source; the cast truncates. Opaque
                            // black under a full-strength pure red source gives about 127 in red.
                            blue = (Byte)((blue * alphaCorrect) + (srcBlue * cAlpha));
                            green = (Byte)((green * alphaCorrect) + (srcGreen * cAlpha));
                            red = (Byte)((red * alphaCorrect) + (srcRed * cAlpha));

                            parentLine[childLock + i] = (alpha << 24) + (red << 16) + (green << 8) + blue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single packed ARGB colour over packed ARGB pixels. The mask is nextName and its offset
        /// nextReason.
        /// </summary>
        internal override void ChangeGroup(Int32[] parentLine, Int32 childLock, Int32 currentUrl, Int32 filterSet, Byte[] nextName, Int32 nextReason)
        {
            Byte alpha, red, green, blue;

            // dAlpha is never modified, so unlike the byte overloads it can be unpacked once; the
            // per-pixel value lives in srcAlpha.
            Byte dAlpha = (Byte)(filterSet >> 24 & 255);
            Byte dRed = (Byte)((filterSet >> 16) & 255);
            Byte dGreen = (Byte)((filterSet >> 8) & 255);
            Byte dBlue = (Byte)(filterSet & 255);

            unchecked
            {
                Byte srcAlpha;

                Double alphaCorrect, cAlpha, tAlpha;

                for (Int32 i = 0; i < currentUrl; i++)
                {
                    // Coverage first, then halving, in the same order as the array overload;
                    // coverage 0 yields 0 and skips the pixel.
                    srcAlpha = (Byte)((dAlpha * nextName[nextReason + i] + 255) >> 8);

                    srcAlpha /= 2;

                    if (srcAlpha != 0)
                    {
                        if (srcAlpha == 255)
                        {
                            parentLine[childLock + i] = filterSet;
                        }
                        else
                        {
                            alpha = (Byte)(parentLine[childLock + i] >> 24 & 255);
                            red = (Byte)((parentLine[childLock + i] >> 16) & 255);
                            green = (Byte)((parentLine[childLock + i] >> 8) & 255);
                            blue = (Byte)(parentLine[childLock + i] & 255);

                            cAlpha = srcAlpha / 255.0;

                            if (alpha != 255)
                            {
                                tAlpha = alpha / 255.0;

                                tAlpha = tAlpha + cAlpha - tAlpha * cAlpha;

                                alpha = (Byte)(tAlpha * 255.0);

                                cAlpha = cAlpha / tAlpha;
                            }

                            alphaCorrect = 1.0 - cAlpha;

                            blue = (Byte)((blue * alphaCorrect) + (dBlue * cAlpha));
                            green = (Byte)((green * alphaCorrect) + (dGreen * cAlpha));
                            red = (Byte)((red * alphaCorrect) + (dRed * cAlpha));

                            parentLine[childLock + i] = (alpha << 24) + (red << 16) + (green << 8) + blue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 4-byte source over 4-byte destination, with colour at offsets 0 to 2 and alpha at offset
        /// 3, both stepping by 4 * i. Coverage 0 is skipped explicitly.
        /// </summary>
        internal override void ChangeGroup(Byte[] parentLine, Int32 childLock, Int32 currentUrl, Byte[] filterSet, Int32 nextName, Byte[] nextReason, Int32 optionsCache)
        {
            unchecked
            {
                Byte alpha, red, green, blue, srcAlpha, srcRed, srcGreen, srcBlue;
                Double alphaCorrect, cAlpha, tAlpha;

                for (Int32 i = 0; i < currentUrl; i++)
                {
                    if (nextReason[optionsCache + i] != 0)
                    {
                        srcAlpha = filterSet[nextName + 4 * i + 3];

                        // Here the alpha is halved before coverage is applied, and coverage then
                        // enters as a double fraction rather than through the integer shortcut.
                        srcAlpha /= 2;

                        if (srcAlpha != 0)
                        {
                            srcRed = filterSet[nextName + 4 * i];
                            srcGreen = filterSet[nextName + 4 * i + 1];
                            srcBlue = filterSet[nextName + 4 * i + 2];

                            red = parentLine[childLock + 4 * i];
                            green = parentLine[childLock + 4 * i + 1];
                            blue = parentLine[childLock + 4 * i + 2];
                            alpha = parentLine[childLock + 4 * i + 3];

                            // The product of coverage and halved alpha is computed in integers,
                            // then divided by 255 twice. For example, coverage 255 with stored
                            // alpha 200 (halved to 100) gives 25500 / 65025, about 0.392.
                            cAlpha = nextReason[optionsCache + i] * srcAlpha / 255.0 / 255.0;

                            if (alpha != 255)
                            {
                                tAlpha = alpha / 255.0;

                                tAlpha = tAlpha + cAlpha - tAlpha * cAlpha;

                                alpha = (Byte)(tAlpha * 255.0);

                                cAlpha = cAlpha / tAlpha;
                            }

                            alphaCorrect = 1.0 - cAlpha;

                            blue = (Byte)((blue * alphaCorrect) + (srcBlue * cAlpha));
                            green = (Byte)((green * alphaCorrect) + (srcGreen * cAlpha));
                            red = (Byte)((red * alphaCorrect) + (srcRed * cAlpha));

                            // Channels return to the offsets they were read from; alpha at offset
                            // 3 is unchanged when the destination was opaque.
                            parentLine[childLock + 4 * i] = red;
                            parentLine[childLock + 4 * i + 1] = green;
                            parentLine[childLock + 4 * i + 2] = blue;
                            parentLine[childLock + 4 * i + 3] = alpha;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single packed colour over 4-byte pixels. Bits 16 to 23 go to offset 0, bits 8 to 15 to
        /// offset 1, bits 0 to 7 to offset 2, and the halved alpha is from bits 24 to 31.
        /// </summary>
        internal override void ChangeGroup(Byte[] parentLine, Int32 childLock, Int32 currentUrl, Int32 filterSet, Byte[] nextName, Int32 nextReason)
        {
            Byte alpha, red, green, blue, dAlpha, dRed, dGreen, dBlue;

            dRed = (Byte)((filterSet >> 16) & 255);
            dGreen = (Byte)((filterSet >> 8) & 255);
            dBlue = (Byte)(filterSet & 255);

            unchecked
            {
                Byte srcAlpha;

                Double alphaCorrect, cAlpha, tAlpha;

                for (Int32 i = 0; i < currentUrl; i++)
                {
                    if (nextName[nextReason + i] != 0)
                    {
                        // Reloaded for each pixel because the halving on the next line changes
                        // dAlpha in place.
                        dAlpha = (Byte)((filterSet >> 24) & 255);

                        dAlpha /= 2;

                        if (dAlpha != 0)
                        {
                            // Coverage is applied after halving with the integer shortcut, for
                            // example 127 at coverage 255 gives (32385 + 255) >> 8 = 127.
                            srcAlpha = (Byte)((dAlpha * nextName[nextReason + i] + 255) >> 8);

                            if (srcAlpha == 255)
                            {
                                parentLine[childLock + 4 * i] = dRed;
                                parentLine[childLock + 4 * i + 1] = dGreen;
                                parentLine[childLock + 4 * i + 2] = dBlue;
                                parentLine[childLock + 4 * i + 3] = srcAlpha;
                            }
                            else
                            {
                                red = parentLine[childLock + 4 * i];
                                green = parentLine[childLock + 4 * i + 1];
                                blue = parentLine[childLock + 4 * i + 2];
                                alpha = parentLine[childLock + 4 * i + 3];

                                cAlpha = srcAlpha / 255.0;

                                if (alpha != 255)
                                {
                                    tAlpha = alpha / 255.0;

                                    tAlpha = tAlpha + cAlpha - tAlpha * cAlpha;

                                    alpha = (Byte)(tAlpha * 255.0);

                                    cAlpha = cAlpha / tAlpha;
                                }

                                alphaCorrect = 1.0 - cAlpha;

                                blue = (Byte)((blue * alphaCorrect) + (dBlue * cAlpha));
                                green = (Byte)((green * alphaCorrect) + (dGreen * cAlpha));
                                red = (Byte)((red * alphaCorrect) + (dRed * cAlpha));

                                parentLine[childLock + 4 * i] = red;
                                parentLine[childLock + 4 * i + 1] = green;
                                parentLine[childLock + 4 * i + 2] = blue;
                                parentLine[childLock + 4 * i + 3] = alpha;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 2-byte gray-plus-alpha source over opaque 1-byte gray destination. The local named alpha
        /// holds the destination gray, and no alpha is stored.
        /// </summary>
        internal override void ConnectView(Byte[] parentLine, Int32 childLock, Int32 currentUrl, Byte[] filterSet, Int32 nextName, Byte[] nextReason, Int32 optionsCache)
        {
            unchecked
            {
                Byte alpha, srcAlpha, srcGray;
                Double cAlpha, alphaCorrect;

                for (Int32 i = 0; i < currentUrl; i++)
                {
                    if (nextReason[optionsCache + i] != 0)
                    {
                        srcAlpha = filterSet[nextName + 2 * i + 1];

                        srcAlpha /= 2;

                        if (srcAlpha != 0)
                        {
                            srcGray = filterSet[nextName + 2 * i];

                            alpha = parentLine[childLock + i];

                            // Same weight as the 4-byte overload: coverage times halved alpha over
                            // 255 squared.
                            cAlpha = nextReason[optionsCache + i] * srcAlpha / 255.0 / 255.0;

                            alphaCorrect = 1.0 - cAlpha;

                            // Mix and truncate; with no destination alpha there is no union step.
                            alpha = (Byte)((alpha * alphaCorrect) + (srcGray * cAlpha));

                            parentLine[childLock + i] = alpha;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single packed gray (bits 0 to 7) with alpha (bits 8 to 15) over 1-byte gray pixels.
        /// </summary>
        internal override void ConnectView(Byte[] parentLine, Int32 childLock, Int32 currentUrl, Int32 filterSet, Byte[] nextName, Int32 nextReason)
        {
            Byte alpha;

            Byte dAlpha = (Byte)((filterSet >> 8) & 255);
            Byte dGray = (Byte)(filterSet & 255);

            unchecked
            {
                Double cAlpha, alphaCorrect;

                for (Int32 i = 0; i < currentUrl; i++)
                {
                    if (nextName[nextReason + i] != 0)
                    {
                        // The value unpacked before the loop is replaced here for every pixel,
                        // because the halving below would otherwise compound from pixel to pixel.
                        dAlpha = (Byte)((filterSet >> 8) & 255);

                        dAlpha /= 2;

                        if (dAlpha != 0)
                        {
                            alpha = parentLine[childLock + i];

                            cAlpha = nextName[nextReason + i] * dAlpha / 255.0 / 255.0;

                            alphaCorrect = 1.0 - cAlpha;

                            alpha = (Byte)((alpha * alphaCorrect) + (dGray * cAlpha));

                            parentLine[childLock + i] = alpha;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 2-byte gray-plus-alpha source over 2-byte gray-plus-alpha destination, with gray at 2 *
        /// i and alpha at 2 * i + 1.
        /// </summary>
        internal override void CloseEmulator(Byte[] parentLine, Int32 childLock, Int32 currentUrl, Byte[] filterSet, Int32 nextName, Byte[] nextReason, Int32 optionsCache)
        {
            unchecked
            {
                Byte alpha, red, srcAlpha, srcGray;
                Double cAlpha, tAlpha, alphaCorrect;

                for (Int32 i = 0; i < currentUrl; i++)
                {
                    if (nextReason[optionsCache + i] != 0)
                    {
                        srcAlpha = filterSet[nextName + 2 * i + 1];

                        srcAlpha /= 2;

                        if (srcAlpha != 0)
                        {
                            srcGray = filterSet[nextName + 2 * i];

                            red = parentLine[childLock + 2 * i];
                            alpha = parentLine[childLock + 2 * i + 1];

                            cAlpha = nextReason[optionsCache + i] * srcAlpha / 255.0 / 255.0;

                            // A non-opaque destination gets the union alpha and a reweighted
                            // share, as in the colour overloads. The union is at least cAlpha,
                            // which is above 0, so the division is defined.
                            if (alpha != 255)
                            {
                                tAlpha = alpha / 255.0;

                                tAlpha = tAlpha + cAlpha - tAlpha * cAlpha;

                                alpha = (Byte)(tAlpha * 255.0);

                                cAlpha = cAlpha / tAlpha;
                            }

                            alphaCorrect = 1.0 - cAlpha;

                            // red holds the destination gray; it is mixed with the source gray and
                            // truncated.
                            red = (Byte)((red * alphaCorrect) + (srcGray * cAlpha));

                            parentLine[childLock + 2 * i] = red;
                            parentLine[childLock + 2 * i + 1] = alpha;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single packed gray with alpha over 2-byte gray-plus-alpha pixels. dAlpha is reloaded per
        /// pixel below because halving mutates it.
        /// </summary>
        internal override void CloseEmulator(Byte[] parentLine, Int32 childLock, Int32 currentUrl, Int32 filterSet, Byte[] nextName, Int32 nextReason)
        {
            Byte alpha, red;

            Byte dAlpha = (Byte)((filterSet >> 8) & 255);
            Byte dGray = (Byte)(filterSet & 255);

            unchecked
            {
                Double alphaCorrect, cAlpha, tAlpha;

                for (Int32 i = 0; i < currentUrl; i++)
                {
                    if (nextName[nextReason + i] != 0)
                    {
                        // Restores the full packed alpha before halving, since the previous
                        // pixel's halving left it changed.
                        dAlpha = (Byte)((filterSet >> 8) & 255);

                        dAlpha /= 2;

                        if (dAlpha != 0)
                        {
                            red = parentLine[childLock + 2 * i];
                            alpha = parentLine[childLock + 2 * i + 1];

                            cAlpha = nextName[nextReason + i] * dAlpha / 255.0 / 255.0;

                            if (alpha != 255)
                            {
                                tAlpha = alpha / 255.0;

                                tAlpha = tAlpha + cAlpha - tAlpha * cAlpha;

                                alpha = (Byte)(tAlpha * 255.0);

                                cAlpha = cAlpha / tAlpha;
                            }

                            alphaCorrect = 1.0 - cAlpha;

                            red = (Byte)((red * alphaCorrect) + (dGray * cAlpha));

                            parentLine[childLock + 2 * i] = red;
                            parentLine[childLock + 2 * i + 1] = alpha;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 4-byte source over opaque 3-byte destination. Colour offsets 0 to 2 pair directly, the
        /// source's alpha byte at offset 3 only sets the weight, and nothing is written beyond
        /// three bytes.
        /// </summary>
        internal override void QuotePlugin(Byte[] parentLine, Int32 childLock, Int32 currentUrl, Byte[] filterSet, Int32 nextName, Byte[] nextReason, Int32 optionsCache)
        {
            unchecked
            {
                Byte b, g, r, srcAlpha, srcR, srcG, srcB;
                Double cAlpha, alphaCorrect;

                for (Int32 i = 0; i < currentUrl; i++)
                {
                    if (nextReason[optionsCache + i] != 0)
                    {
                        srcAlpha = filterSet[nextName + 4 * i + 3];

                        srcAlpha /= 2;

                        if (srcAlpha != 0)
                        {
                            srcR = filterSet[nextName + 4 * i];
                            srcG = filterSet[nextName + 4 * i + 1];
                            srcB = filterSet[nextName + 4 * i + 2];

                            r = parentLine[childLock + 3 * i];
                            g = parentLine[childLock + 3 * i + 1];
                            b = parentLine[childLock + 3 * i + 2];

                            // The weight is coverage times halved alpha over 255 squared; the
                            // destination is treated as opaque, so there is no union or
                            // reweighting.
                            cAlpha = nextReason[optionsCache + i] * srcAlpha / 255.0 / 255.0;

                            alphaCorrect = 1.0 - cAlpha;

                            r = (Byte)((r * alphaCorrect) + (srcR * cAlpha));
                            g = (Byte)((g * alphaCorrect) + (srcG * cAlpha));
                            b = (Byte)((b * alphaCorrect) + (srcB * cAlpha));

                            parentLine[childLock + 3 * i] = r;
                            parentLine[childLock + 3 * i + 1] = g;
                            parentLine[childLock + 3 * i + 2] = b;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single packed colour over opaque 3-byte pixels. Bits 16 to 23 go to offset 0, bits 8 to
        /// 15 to offset 1, and bits 0 to 7 to offset 2.
        /// </summary>
        internal override void QuotePlugin(Byte[] parentLine, Int32 childLock, Int32 currentUrl, Int32 filterSet, Byte[] nextName, Int32 nextReason)
        {
            Byte b, g, r;

            Byte dAlpha = (Byte)((filterSet >> 24) & 255);
            Byte dR = (Byte)((filterSet >> 16) & 255);
            Byte dG = (Byte)((filterSet >> 8) & 255);
            Byte dB = (Byte)(filterSet & 255);

            unchecked
            {
                Double alphaCorrect, cAlpha;

                for (Int32 i = 0; i < currentUrl; i++)
                {
                    if (nextName[nextReason + i] != 0)
                    {
                        // Reloaded for each pixel since the halving below overwrites dAlpha.
                        dAlpha = (Byte)((filterSet >> 24) & 255);

                        dAlpha /= 2;

                        if (dAlpha != 0)
                        {
                            r = parentLine[childLock + 3 * i];
                            g = parentLine[childLock + 3 * i + 1];
                            b = parentLine[childLock + 3 * i + 2];

                            cAlpha = nextName[nextReason + i] * dAlpha / 255.0 / 255.0;

                            alphaCorrect = 1.0 - cAlpha;

                            // Mix and truncate each channel; a weight near 0.498 at most keeps at
                            // least half of the destination colour.
                            r = (Byte)((r * alphaCorrect) + (dR * cAlpha));
                            g = (Byte)((g * alphaCorrect) + (dG * cAlpha));
                            b = (Byte)((b * alphaCorrect) + (dB * cAlpha));

                            parentLine[childLock + 3 * i] = r;
                            parentLine[childLock + 3 * i + 1] = g;
                            parentLine[childLock + 3 * i + 2] = b;
                        }
                    }
                }
            }
        }
    }
}
