/*
 * Blends source pixels into a destination buffer under a per-pixel coverage mask, using
 * double-precision weights, in five layouts: packed ARGB ints, four-byte R,G,B,A groups, single
 * bytes, two-byte value/alpha pairs and three-byte R,G,B groups. Each layout gets two overrides of
 * the empty DriveResolver methods: one reads a source pixel per destination pixel from an array,
 * the other blends one packed int color everywhere. Pixel j of the destination is paired with mask
 * byte j, and the alpha-derived weight is halved before use. A pixel whose weight comes out zero
 * is left untouched, and all writes go back into the destination array in place.
 */
using System;
namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Holds no fields, so everything a call reads or changes lives in the arrays passed to it.
    /// </summary>
    internal class ConditionSettings : DriveResolver
    {
        public ConditionSettings()
        {
        }
        /// <summary>
        /// Blends packed ARGB source ints from cancelID at versionPosition into the ARGB ints of
        /// activeOptions at parentFilter, using pathSet at namesInstance as coverage. The weight is
        /// source alpha times mask, brought back to 0..255 with (x*m+0xFF)&gt;&gt;8 and then
        /// halved: alpha 200 with mask 255 gives (51000+255)&gt;&gt;8 = 200, halved to 100. A zero
        /// mask byte gives (0+255)&gt;&gt;8 = 0, so that pixel is skipped by the zero test without
        /// a separate mask check.
        /// </summary>
        internal override void OrderNetwork(int[] activeOptions, int parentFilter, int messageCount, int[] cancelID, int versionPosition, Byte[] pathSet, int namesInstance)
        {
            byte alpha;
            byte blue;
            byte green;
            byte red;
            byte overflowCoverage;
            byte blendBlue;
            byte blendGreen;
            byte blendRed;

            double f;
            double alphaF;
            double invf;

            for (int j = 0; j < messageCount; j++)
            {
                overflowCoverage = (byte)((((cancelID[versionPosition + j] >> 24) & 0xFF) * pathSet[namesInstance + j] + 0xFF) >> 8);
                // Integer halving truncates, so a masked alpha of 1 becomes 0 and the pixel is
                // skipped.
                overflowCoverage /= 2; 
                if (overflowCoverage != 0)
                {
                    if (overflowCoverage == 0xFF)
                    {
                        activeOptions[parentFilter + j] = cancelID[versionPosition + j];
                    }
                    else
                    {
                        // Only the source color bytes are extracted here; the source alpha has
                        // already been folded into overflowCoverage.
                        blendRed = (byte)(((cancelID[versionPosition + j] >> 16) & 0xFF));
                        blendGreen = (byte)(((cancelID[versionPosition + j] >> 8) & 0xFF));
                        blendBlue = (byte)((cancelID[versionPosition + j] & 0xFF));

                        // The destination int is unpacked the same way; the & 0xFF after each
                        // shift strips the sign bits that an arithmetic shift of a negative int
                        // carries in.
                        alpha = (byte)((activeOptions[parentFilter + j] >> 24) & 0xFF);
                        red = (byte)((activeOptions[parentFilter + j] >> 16) & 0xFF);
                        green = (byte)((activeOptions[parentFilter + j] >> 8) & 0xFF);
                        blue = (byte)((activeOptions[parentFilter + j] & 0xFF));

                        // The weight as a fraction of 1; a weight of 100 gives about 0.392.
                        f = (double)overflowCoverage / 255.0;
                        // For a translucent destination the new alpha is the union a + f - a*f,
                        // and f is divided by it so color follows the source's share of the
                        // result. Destination alpha 128 (0.502) with f 0.392 gives 0.697, stored
                        // as 177 after truncation, and f becomes about 0.563. With destination
                        // alpha 0 the union equals f and f becomes 1, so the source color replaces
                        // the old one. The union is never below f, and f is above zero here, so
                        // the division cannot be by zero.
                        if (alpha != 0xFF)
                        {
                            alphaF = (double)alpha / 255.0;
                            alphaF = alphaF + f - (alphaF * f);
                            alpha = (byte)(alphaF * 255);
                            f /= alphaF;
                        }
                        // Each channel is a convex mix of old and source values, so it stays
                        // within 0..255; the (byte) casts drop the fraction.
                        invf = 1.0 - f;
                        blue = (byte)(blue * invf + blendBlue * f);
                        green = (byte)(green * invf + blendGreen * f);
                        red = (byte)(red * invf + blendRed * f);
                        // Repacked as ARGB; an alpha of 128 or more sets the int's sign bit, which
                        // the masked reads above handle.
                        activeOptions[parentFilter + j] = (alpha << 24) + (red << 16) + (green << 8) + blue;
                    }
                }
            }
        }
        /// <summary>
        /// Single-color form of the ARGB blend: cancelID is one packed ARGB color and
        /// versionPosition at pathSet is the mask. The color's red, green and blue are split out
        /// once before the loop, while the weight is recomputed for each pixel because it depends
        /// on that pixel's mask byte.
        /// </summary>
        internal override void OrderNetwork(int[] activeOptions, int parentFilter, int messageCount, int cancelID, Byte[] versionPosition, int pathSet)
        {
            byte alpha, red, green, blue;
            byte overflowCoverage;
            byte selectedRed = (byte)((cancelID >> 16) & 0xFF), selectedGreen = (byte)((cancelID >> 8) & 0xFF), selectedBlue = (byte)(cancelID & 0xFF);
            double f, alphaF, invf;
            for (int j = 0; j < messageCount; j++)
            {
                // Zero mask bytes are skipped before any arithmetic is done.
                if (versionPosition[pathSet + j] != 0)
                {
                    // Color alpha times mask, rounded and halved exactly as in the array overload;
                    // alpha 200 with mask 128 gives (25600+255)>>8 = 100, halved to 50.
                    overflowCoverage = (byte)((((cancelID >> 24) & 0xFF) * versionPosition[pathSet + j] + 0xFF) >> 8);
                    overflowCoverage /= 2;
                    if (overflowCoverage != 0)
                    {
                        if (overflowCoverage == 0xFF)
                        {
                            activeOptions[parentFilter + j] = cancelID;
                        }
                        else
                        {
                            alpha = (byte)((activeOptions[parentFilter + j] >> 24) & 0xFF);
                            red = (byte)((activeOptions[parentFilter + j] >> 16) & 0xFF);
                            green = (byte)((activeOptions[parentFilter + j] >> 8) & 0xFF);
                            blue = (byte)((activeOptions[parentFilter + j] & 0xFF));

                            f = (double)overflowCoverage / 255.0;
                            // Same alpha union and weight rescaling as the array overload, so a
                            // fully transparent destination takes the color unchanged.
                            if (alpha != 0xFF)
                            {
                                alphaF = (double)alpha / 255.0;
                                alphaF = alphaF + f - (alphaF * f);
                                alpha = (byte)(alphaF * 255);
                                f /= alphaF;
                            }
                            invf = 1.0 - f;
                            blue = (byte)(blue * invf + selectedBlue * f);
                            green = (byte)(green * invf + selectedGreen * f);
                            red = (byte)(red * invf + selectedRed * f);
                            activeOptions[parentFilter + j] = (alpha << 24) + (red << 16) + (green << 8) + blue;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Blends four-byte groups in the order red, green, blue, alpha from cancelID at
        /// versionPosition into activeOptions at parentFilter; pixel j starts 4*j bytes after each
        /// base, while its mask byte is at namesInstance + j. Here the mask is not folded into the
        /// alpha byte: the halved source alpha and the mask meet only in the double weight.
        /// </summary>
        internal override void OrderNetwork(byte[] activeOptions, int parentFilter, int messageCount, byte[] cancelID, int versionPosition, Byte[] pathSet, int namesInstance)
        {
            byte alpha;
            byte blue;
            byte green;
            byte red;
            byte overflowCoverage;
            byte blendBlue;
            byte blendGreen;
            byte blendRed;

            double f;
            double alphaF;
            double invf;
            for (int j = 0; j < messageCount; j++)
            {
                if (pathSet[namesInstance + j] != 0)
                {
                    // Byte 3 of each source group is its alpha, halved on the next line.
                    overflowCoverage = cancelID[versionPosition + 0 + 4 * j + 3];
                    overflowCoverage /= 2;
                    if (overflowCoverage != 0)
                    {
                        // Byte 0 is red, 1 green and 2 blue, in both the source and destination
                        // groups.
                        blendRed = cancelID[versionPosition + 0 + 4 * j + 0];
                        blendGreen = cancelID[versionPosition + 0 + 4 * j + 1];
                        blendBlue = cancelID[versionPosition + 0 + 4 * j + 2];

                        red = activeOptions[((parentFilter) + 0 + 4 * j + 0)];
                        green = activeOptions[((parentFilter) + 0 + 4 * j + 1)];
                        blue = activeOptions[((parentFilter) + 0 + 4 * j + 2)]; ;
                        alpha = activeOptions[((parentFilter) + 0 + 4 * j + 3)];

                        // Weight as mask times halved alpha over 255*255; alpha 200 halved to 100
                        // with mask 128 gives 12800/65025, about 0.197.
                        f = (double)pathSet[namesInstance + j] * overflowCoverage / 255.0 / 255.0;
                        // Same alpha union and weight rescaling as the ARGB overloads; the divisor
                        // is at least f, which is above zero here.
                        if (alpha != 0xFF)
                        {
                            alphaF = (double)alpha / 255.0;
                            alphaF = alphaF + f - (alphaF * f);
                            alpha = (byte)(alphaF * 255);
                            f /= alphaF;
                        }
                        invf = 1.0 - f;
                        blue = (byte)(blue * invf + blendBlue * f);
                        green = (byte)(green * invf + blendGreen * f);
                        red = (byte)(red * invf + blendRed * f);

                        // All four bytes are written back so each group keeps its R,G,B,A order.
                        activeOptions[((parentFilter) + 0 + 4 * j + 0)] = red;
                        activeOptions[((parentFilter) + 0 + 4 * j + 1)] = green;
                        activeOptions[((parentFilter) + 0 + 4 * j + 2)] = blue;
                        activeOptions[((parentFilter) + 0 + 4 * j + 3)] = alpha; 
                    }
                }
            }
        }
        /// <summary>
        /// Single-color form of the four-byte layout: cancelID is packed ARGB and versionPosition
        /// at pathSet is the mask. Unlike the array form, alpha is halved first and then scaled by
        /// the mask with (x*m+0xFF)&gt;&gt;8: alpha 200 becomes 100, and with mask 128 that gives
        /// (12800+255)&gt;&gt;8 = 50.
        /// </summary>
        internal override void OrderNetwork(byte[] activeOptions, int parentFilter, int messageCount, int cancelID, Byte[] versionPosition, int pathSet)
        {
            byte alpha, red, green, blue;
            byte overflowCoverage;
            byte selectedRed = (byte)((cancelID >> 16) & 0xFF), selectedGreen = (byte)((cancelID >> 8) & 0xFF), selectedBlue = (byte)(cancelID & 0xFF);
            double f, alphaF, invf;
            for (int j = 0; j < messageCount; j++)
            {
                if (versionPosition[pathSet + j] != 0)
                {
                    overflowCoverage = (byte)((cancelID >> 24) & 0xFF);
                    overflowCoverage /= 2;
                    // A packed alpha of 0 or 1 halves to 0, so no pixel is changed.
                    if (overflowCoverage != 0)
                    {
                        overflowCoverage = (byte)((overflowCoverage * versionPosition[pathSet + j] + 0xFF) >> 8);
                        if (overflowCoverage == 0xFF)
                        {
                            activeOptions[((parentFilter) + 0 + 4 * j + 0)] = selectedRed;
                            activeOptions[((parentFilter) + 0 + 4 * j + 1)] = selectedGreen;
                            activeOptions[((parentFilter) + 0 + 4 * j + 2)] = selectedBlue;
                            activeOptions[((parentFilter) + 0 + 4 * j + 3)] = overflowCoverage; 
                        }

                        else
                        {
                            red = activeOptions[((parentFilter) + 0 + 4 * j + 0)];
                            green = activeOptions[((parentFilter) + 0 + 4 * j + 1)];
                            blue = activeOptions[((parentFilter) + 0 + 4 * j + 2)]; ;
                            alpha = activeOptions[((parentFilter) + 0 + 4 * j + 3)];

                            // From here the blend matches the array overload, with the pre-split
                            // color channels as the source.
                            f = (double)overflowCoverage / 255.0;
                            if (alpha != 0xFF)
                            {
                                alphaF = (double)alpha / 255.0;
                                alphaF = alphaF + f - (alphaF * f);
                                alpha = (byte)(alphaF * 255);
                                f /= alphaF;
                            }
                            invf = 1.0 - f;
                            blue = (byte)(blue * invf + selectedBlue * f);
                            green = (byte)(green * invf + selectedGreen * f);
                            red = (byte)(red * invf + selectedRed * f); 

                            activeOptions[((parentFilter) + 0 + 4 * j + 0)] = red;
                            activeOptions[((parentFilter) + 0 + 4 * j + 1)] = green;
                            activeOptions[((parentFilter) + 0 + 4 * j + 2)] = blue;
                            activeOptions[((parentFilter) + 0 + 4 * j + 3)] = alpha; 
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Blends two-byte source pairs, byte 0 a value and byte 1 its alpha, into one byte per
        /// destination pixel. The weight is mask times halved source alpha over 255*255, and the
        /// destination byte is mixed straight toward the source value; it has no alpha of its own,
        /// so there is no union step. Mask 255 and alpha 255 halved to 127 give f of about 0.498,
        /// so destination 0 with source value 200 becomes (byte)99.6 = 99.
        /// </summary>
        internal override void ClearVector(byte[] activeOptions, int parentFilter, int messageCount, byte[] cancelID, int versionPosition, Byte[] pathSet, int namesInstance)
        {
            byte alpha;
            byte blendAlpha;
            byte blendAlphaAlpha;
            double f, invf;
            for (int j = 0; j < messageCount; j++)
            {
                if (pathSet[namesInstance + j] != 0)
                {
                    // Byte 1 of each pair is the alpha, halved like the alpha in the color
                    // overloads.
                    blendAlpha = cancelID[versionPosition + 2 * j + 1];
                    blendAlpha /= 2;
                    if (blendAlpha != 0 /* 100% transparent coverage */
                        )
                    {
                        // Byte 0 of each pair is the value the destination byte moves toward.
                        blendAlphaAlpha = cancelID[versionPosition + 2 * j + 0];

                        alpha = (byte)((activeOptions[(parentFilter + j)]));

                        f = (double)pathSet[namesInstance + j] * blendAlpha / 255.0 / 255.0;
                        invf = 1.0 - f;
                        alpha = (byte)(alpha * invf + (blendAlphaAlpha) * f);
                        activeOptions[(parentFilter + j)] = alpha;
                    }
                }
            }
        }
        /// <summary>
        /// Single-color form: bits 8 to 15 of cancelID are the alpha and its low byte the value;
        /// higher bits are not read. The alpha is halved once before the loop since it does not
        /// depend on the pixel, and versionPosition at pathSet is the mask.
        /// </summary>
        internal override void ClearVector(byte[] activeOptions, int parentFilter, int messageCount, int cancelID, Byte[] versionPosition, int pathSet)
        {
            byte alpha;
            byte blendAlpha = (byte)((cancelID >> 8) & 0xFF);
            byte blendAlphaAlpha = (byte)(cancelID & 0xFF);
            double f, invf;
            blendAlpha /= 2;
            for (int j = 0; j < messageCount; j++)
            {
                if (versionPosition[pathSet + j] != 0)
                {
                    // An alpha byte of 0 or 1 halves to 0, leaving the buffer unchanged.
                    if (blendAlpha != 0 /* 100% transparent coverage */)
                    {
                        alpha = (byte)((activeOptions[parentFilter + j]));

                        // Same weight as the array form; mask 128 with halved alpha 127 gives
                        // 16256/65025, about 0.25.
                        f = (double)versionPosition[pathSet + j] * blendAlpha / 255.0 / 255.0;
                        invf = 1.0 - f;
                        alpha = (byte)(alpha * invf + (blendAlphaAlpha) * f);
                        activeOptions[parentFilter + j] = alpha;
                    }
                }
            }
        }
        /// <summary>
        /// Blends two-byte source pairs into two-byte destination pairs, byte 0 a value and byte 1
        /// its alpha in both. The weight is built as in ClearVector, then the destination alpha
        /// takes the same union and weight rescaling as the color overloads before the value is
        /// mixed, so a destination with alpha 0 simply takes the source value.
        /// </summary>
        internal override void UpdateSelection(byte[] activeOptions, int parentFilter, int messageCount, byte[] cancelID, int versionPosition, Byte[] pathSet, int namesInstance)
        {
            byte alpha;
            byte blendAlpha;
            byte blendAlphaAlpha;
            double f, alphaF, invf;

            for (int j = 0; j < messageCount; j++)
            {
                if (pathSet[namesInstance + j] != 0)
                {
                    blendAlpha = cancelID[versionPosition + 2 * j + 1];
                    blendAlpha /= 2;
                    if (blendAlpha != 0)
                    {
                        blendAlphaAlpha = cancelID[versionPosition + 2 * j + 0];

                        // The destination value sits at offset 2*j and its alpha at 2*j+1.
                        var alphaAlpha = (byte)((activeOptions[((parentFilter) + 2 * j + 0)]));
                        alpha = (byte)((activeOptions[((parentFilter) + 2 * j + 1)]));

                        f = (double)pathSet[namesInstance + j] * blendAlpha / 255.0 / 255.0;
                        // The union step runs only for a translucent destination; an opaque one
                        // keeps alpha 255 and the plain weight.
                        if (alpha != 0xFF)
                        {
                            alphaF = (double)alpha / 255.0;
                            alphaF = alphaF + f - (alphaF * f);
                            alpha = (byte)(alphaF * 255);
                            f /= alphaF;
                        }
                        invf = 1.0 - f;
                        alphaAlpha = (byte)(alphaAlpha * invf + blendAlphaAlpha * f);

                        // Value and updated alpha go back in the same pair order.
                        activeOptions[((parentFilter) + 2 * j + 0)] = alphaAlpha;
                        activeOptions[((parentFilter) + 2 * j + 1)] = alpha;
                    }
                }
            }
        }
        /// <summary>
        /// Single-color form: the value is the low byte of cancelID and the alpha bits 8 to 15,
        /// halved once before the loop; versionPosition at pathSet is the mask and the rest matches
        /// the array overload.
        /// </summary>
        internal override void UpdateSelection(byte[] activeOptions, int parentFilter, int messageCount, int cancelID, byte[] versionPosition, int pathSet)
        {
            byte alpha;
            byte blendAlpha = (byte)((cancelID >> 8) & 0xFF);
            byte blendAlphaAlpha = (byte)(cancelID & 0xFF);
            double f, alphaF, invf;
            blendAlpha /= 2;

            for (int j = 0; j < messageCount; j++)
            {
                if (versionPosition[pathSet + j] != 0)
                {
                    if (blendAlpha != 0)
                    {
                        var alphaAlpha = (byte)((activeOptions[((parentFilter) + 2 * j + 0)]));
                        alpha = (byte)((activeOptions[((parentFilter) + 2 * j + 1)]));

                        f = (double)versionPosition[pathSet + j] * blendAlpha / 255.0 / 255.0;
                        if (alpha != 0xFF)
                        {
                            alphaF = (double)alpha / 255.0;
                            alphaF = alphaF + f - (alphaF * f);
                            alpha = (byte)(alphaF * 255);
                            f /= alphaF;
                        }
                        invf = 1.0 - f;
                        alphaAlpha = (byte)(alphaAlpha * invf + blendAlphaAlpha * f);

                        activeOptions[((parentFilter) + 2 * j + 0)] = alphaAlpha;
                        activeOptions[((parentFilter) + 2 * j + 1)] = alpha;
                    }
                }
            }
        }
        /// <summary>
        /// Blends four-byte R,G,B,A source groups into three-byte R,G,B destination groups; source
        /// pixel j starts at 4*j and destination pixel j at 3*j. The destination has no alpha, so
        /// channels are mixed linearly with the weight mask times halved source alpha over 255*255
        /// and nothing else is updated.
        /// </summary>
        internal override void IncreaseDevice(byte[] activeOptions, int parentFilter, int messageCount, byte[] cancelID, int versionPosition, Byte[] pathSet, int namesInstance)
        {
            byte red, green, blue;
            byte blendAlpha;
            byte blendRed, blendGreen, blendBlue;
            double f, invf;
            for (int j = 0; j < messageCount; j++)
            {
                if (pathSet[namesInstance + j] != 0)
                {
                    // Byte 3 of each source group is the alpha; bytes 0 to 2 are red, green and
                    // blue.
                    blendAlpha = cancelID[versionPosition + 4 * j + 3];
                    blendAlpha /= 2;
                    if (blendAlpha != 0 /* 100% transparent coverage */)
                    {
                        blendRed = cancelID[versionPosition + 4 * j + 0];
                        blendGreen = cancelID[versionPosition + 4 * j + 1];
                        blendBlue = cancelID[versionPosition + 4 * j + 2];

                        red = (byte)((activeOptions[((parentFilter) + 3 * j + 0)]));
                        green = (byte)((activeOptions[((parentFilter) + 3 * j + 1)]));
                        blue = (byte)((activeOptions[((parentFilter) + 3 * j + 2)]));

                        // Mask 255 with alpha 255 halved to 127 gives about 0.498, so a source
                        // channel of 100 over 0 becomes (byte)49.8 = 49.
                        f = (double)pathSet[namesInstance + j] * blendAlpha / 255.0 / 255.0;
                        invf = 1.0 - f;
                        blue = (byte)(blue * invf + blendBlue * f);
                        green = (byte)(green * invf + blendGreen * f);
                        red = (byte)(red * invf + blendRed * f);
                        // Only the three color bytes are written; the destination stride stays 3.
                        activeOptions[((parentFilter) + 3 * j + 0)] = red;
                        activeOptions[((parentFilter) + 3 * j + 1)] = green;
                        activeOptions[((parentFilter) + 3 * j + 2)] = blue;
                    }
                }
            }
        }
        /// <summary>
        /// Single-color form of the three-byte blend: cancelID is packed ARGB, split into alpha and
        /// channels once, with the alpha halved before the loop; versionPosition at pathSet is the
        /// mask.
        /// </summary>
        internal override void IncreaseDevice(byte[] activeOptions, int parentFilter, int messageCount, int cancelID, byte[] versionPosition, int pathSet)
        {
            byte red, green, blue;
            byte blendAlpha = (byte)((cancelID >> 24) & 0xFF);
            byte blendRed = (byte)((cancelID >> 16) & 0xFF), blendGreen = (byte)((cancelID >> 8) & 0xFF), blendBlue = (byte)(cancelID & 0xFF);
            double f, invf;
            blendAlpha /= 2;
            for (int j = 0; j < messageCount; j++)
            {
                if (versionPosition[pathSet + j] != 0)
                {
                    if (blendAlpha != 0 /* 100% transparent coverage */)
                    {
                        red = (byte)((activeOptions[(parentFilter + 3 * j + 0)]));
                        green = (byte)((activeOptions[(parentFilter + 3 * j + 1)]));
                        blue = (byte)((activeOptions[(parentFilter + 3 * j + 2)]));

                        f = (double)versionPosition[pathSet + j] * blendAlpha / 255.0 / 255.0;
                        invf = 1.0 - f;
                        blue = (byte)(blue * invf + blendBlue * f);
                        green = (byte)(green * invf + blendGreen * f);
                        red = (byte)(red * invf + blendRed * f);

                        activeOptions[(parentFilter + 3 * j + 0)] = red;
                        activeOptions[(parentFilter + 3 * j + 1)] = green;
                        activeOptions[(parentFilter + 3 * j + 2)] = blue;
                    }
                }
            }
        }
    }
}
