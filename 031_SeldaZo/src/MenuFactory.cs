/*
 * Blends a row of source pixels into a destination buffer in place, with one overload per pixel
 * layout: packed 32-bit ARGB ints, four-byte RGBA, three-byte RGB with an opaque destination, and
 * one-byte grey. Each overload walks lastCaption pixels and reads a coverage byte for each one. It
 * scales the source colour and alpha by that coverage, then merges with the destination by keeping
 * the smaller of the two cross-weighted colour products and adding each side's share that the
 * other's alpha leaves uncovered. Overloads taking an int colour apply one solid colour to every
 * pixel, while those taking a source array read one colour per pixel. No state is kept between
 * calls.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Automation;

namespace SeldaZo
{
    /// <summary>
    /// Darken-style rule: each colour channel becomes (min(S·Da, D·Sa) + S·(255−Da) + D·(255−Sa) +
    /// 255) &gt;&gt; 8, and alpha becomes Sa + Da − Sa·Da/255, where S and D are source and
    /// destination and Sa, Da their alphas.
    /// </summary>
    internal class MenuFactory : StubSerializer
    {
        /// <summary>
        /// Source and destination are packed int arrays with alpha in bits 24–31, red in 16–23,
        /// green in 8–15 and blue in 0–7. Pixel i reads rootUserData[nodeCount+i],
        /// lastFilter[previousManager+i] and coverage outputCache[windowAvailable+i], so each array
        /// needs lastCaption entries past its offset.
        /// </summary>
        internal override void FreeContext(int[] rootUserData, int nodeCount, int lastCaption, int[] lastFilter, int previousManager, byte[] outputCache, int windowAvailable)
        {
            byte temp_r0, temp_g0, temp_b0, temp_a0;
            // The zero start values are never blended, because each covered pixel assigns all four
            // source channels before use.
            byte r1 = 0, g1 = 0, b1 = 0, a1 = 0;

            // A lastCaption of zero or less runs no iterations and leaves the destination
            // untouched.
            for (int index = 0; lastCaption > index; index++)
            {
                // Zero coverage skips the pixel entirely, so its destination value stays as it
                // was.
                if (0 != outputCache[windowAvailable + index])
                {
                    // Shifting and then masking recovers the alpha byte even when a stored alpha
                    // of 128 or more has made the int negative.
                    a1 = (byte)((lastFilter[previousManager + index] >> 24) & 0xff);
                    r1 = (byte)((lastFilter[previousManager + index] >> 16) & 0xff);
                    g1 = (byte)((lastFilter[previousManager + index] >> 8) & 0xff);
                    b1 = (byte)(lastFilter[previousManager + index] & 0xff);

                    // At full coverage the scaling would return each channel unchanged, since
                    // (x·255+255)>>8 equals x for every byte x, so it is skipped. Example: colour
                    // 200 at coverage 128 gives (25600+255)>>8 = 100.
                    if (255 > outputCache[windowAvailable + index])
                    {
                        r1 = (byte)(((r1 * outputCache[windowAvailable + index]) + 0xFF) >> 8);
                        g1 = (byte)(((g1 * outputCache[windowAvailable + index]) + 0xFF) >> 8);
                        b1 = (byte)(((b1 * outputCache[windowAvailable + index]) + 0xFF) >> 8);
                        a1 = (byte)(((a1 * outputCache[windowAvailable + index]) + 0xFF) >> 8);
                    }

                    // Scaled alpha is zero only when the source alpha was zero, because any
                    // nonzero alpha times nonzero coverage, plus 255, reaches at least 256. Such
                    // pixels leave the destination unchanged.
                    if (0 != a1)
                    {
                        temp_a0 = (byte)((rootUserData[nodeCount + index] >> 24) & 0xff);
                        temp_r0 = (byte)((rootUserData[nodeCount + index] >> 16) & 0xff);
                        temp_g0 = (byte)((rootUserData[nodeCount + index] >> 8) & 0xff);
                        temp_b0 = (byte)(rootUserData[nodeCount + index] & 0xff);

                        // Each inverted alpha is the share of the other layer that shows through
                        // this one.
                        byte temp_a0Inverted = (byte)(255 - temp_a0);
                        byte a1Inverted = (byte)(255 - a1);

                        // Worked case with both layers opaque, source red 200 over destination red
                        // 100: min(51000, 25500) + 0 + 0 + 255 = 25755, and >>8 gives 100, so the
                        // darker red stays.
                        temp_r0 = (byte)((System.Math.Min((r1 * temp_a0), (temp_r0 * a1)) + (r1 * temp_a0Inverted) + (temp_r0 * a1Inverted) + 0xFF) >> 8);
                        temp_g0 = (byte)((System.Math.Min((g1 * temp_a0), (temp_g0 * a1)) + (g1 * temp_a0Inverted) + (temp_g0 * a1Inverted) + 0xFF) >> 8);
                        temp_b0 = (byte)((System.Math.Min((b1 * temp_a0), (temp_b0 * a1)) + (b1 * temp_a0Inverted) + (temp_b0 * a1Inverted) + 0xFF) >> 8);

                        // Alpha is overwritten only after the three colour lines, which still need
                        // the destination's old alpha. Two alphas of 128 give 256 −
                        // ((16384+255)>>8) = 256 − 64 = 192.
                        temp_a0 = (byte)((a1 + temp_a0) - (((a1 * temp_a0) + 0xFF) >> 8));

                        // Repacks the result in the same ARGB bit layout it was read from.
                        rootUserData[nodeCount + index] = (temp_a0 << 24) + (temp_r0 << 16) + (temp_g0 << 8) + temp_b0;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour form: lastFilter is one packed ARGB colour applied to every pixel,
        /// previousManager holds the coverage bytes and outputCache is their start index.
        /// </summary>
        internal override void FreeContext(int[] rootUserData, int nodeCount, int lastCaption, int lastFilter, byte[] previousManager, int outputCache)
        {
            byte temp_r0, temp_g0, temp_b0, temp_a0;
            byte r1 = 0, g1 = 0, b1 = 0, a1 = 0;

            for (int index = 0; lastCaption > index; index++)
            {
                if (0 != previousManager[outputCache + index])
                {
                    // The colour is unpacked again for each covered pixel because the coverage
                    // scaling below overwrites r1, g1, b1 and a1.
                    a1 = (byte)((lastFilter >> 24) & 0xff);
                    r1 = (byte)((lastFilter >> 16) & 0xff);
                    g1 = (byte)((lastFilter >> 8) & 0xff);
                    b1 = (byte)(lastFilter & 0xff);

                    if (255 > previousManager[outputCache + index])
                    {
                        r1 = (byte)(((r1 * previousManager[outputCache + index]) + 0xFF) >> 8);
                        g1 = (byte)(((g1 * previousManager[outputCache + index]) + 0xFF) >> 8);
                        b1 = (byte)(((b1 * previousManager[outputCache + index]) + 0xFF) >> 8);
                        a1 = (byte)(((a1 * previousManager[outputCache + index]) + 0xFF) >> 8);
                    }

                    // A zero source alpha yields zero here at any coverage, and then the pixel is
                    // left alone.
                    if (0 != a1)
                    {
                        temp_a0 = (byte)((rootUserData[nodeCount + index] >> 24) & 0xff);
                        temp_r0 = (byte)((rootUserData[nodeCount + index] >> 16) & 0xff);
                        temp_g0 = (byte)((rootUserData[nodeCount + index] >> 8) & 0xff);
                        temp_b0 = (byte)(rootUserData[nodeCount + index] & 0xff);

                        byte temp_a0Inverted = (byte)(255 - temp_a0);
                        byte a1Inverted = (byte)(255 - a1);

                        // Same darken rule as the per-pixel int overload; only the source of the
                        // colour differs.
                        temp_r0 = (byte)((System.Math.Min((r1 * temp_a0), (temp_r0 * a1)) + (r1 * temp_a0Inverted) + (temp_r0 * a1Inverted) + 0xFF) >> 8);
                        temp_g0 = (byte)((System.Math.Min((g1 * temp_a0), (temp_g0 * a1)) + (g1 * temp_a0Inverted) + (temp_g0 * a1Inverted) + 0xFF) >> 8);
                        temp_b0 = (byte)((System.Math.Min((b1 * temp_a0), (temp_b0 * a1)) + (b1 * temp_a0Inverted) + (temp_b0 * a1Inverted) + 0xFF) >> 8);

                        // Alpha union, computed after the colour lines because they read the
                        // destination's original alpha.
                        temp_a0 = (byte)((a1 + temp_a0) - (((a1 * temp_a0) + 0xFF) >> 8));

                        rootUserData[nodeCount + index] = (temp_a0 << 24) + (temp_r0 << 16) + (temp_g0 << 8) + temp_b0;
                    }
                }
            }
        }

        /// <summary>
        /// Four bytes per pixel in red, green, blue, alpha order. nodeCount and previousManager are
        /// byte offsets to the first pixel, and pixel i starts at offset + 4·i, while coverage
        /// stays one byte per pixel at windowAvailable + i.
        /// </summary>
        internal override void FreeContext(byte[] rootUserData, int nodeCount, int lastCaption, byte[] lastFilter, int previousManager, byte[] outputCache, int windowAvailable)
        {
            byte temp_r0, temp_g0, temp_b0, temp_a0;
            byte r1 = 0, g1 = 0, b1 = 0, a1 = 0;

            for (int index = 0; lastCaption > index; index++)
            {
                if (0 != outputCache[windowAvailable + index])
                {
                    // The byte order here is red first and alpha last, unlike the alpha-high bit
                    // order of the int overloads.
                    r1 = lastFilter[previousManager + 4 * index + 0];
                    g1 = lastFilter[previousManager + 4 * index + 1];
                    b1 = lastFilter[previousManager + 4 * index + 2];
                    a1 = lastFilter[previousManager + 4 * index + 3];

                    if (255 > outputCache[windowAvailable + index])
                    {
                        r1 = (byte)(((r1 * outputCache[windowAvailable + index]) + 0xFF) >> 8);
                        g1 = (byte)(((g1 * outputCache[windowAvailable + index]) + 0xFF) >> 8);
                        b1 = (byte)(((b1 * outputCache[windowAvailable + index]) + 0xFF) >> 8);
                        a1 = (byte)(((a1 * outputCache[windowAvailable + index]) + 0xFF) >> 8);
                    }

                    if (0 != a1)
                    {
                        temp_r0 = rootUserData[nodeCount + 4 * index + 0];
                        temp_g0 = rootUserData[nodeCount + 4 * index + 1];
                        temp_b0 = rootUserData[nodeCount + 4 * index + 2];
                        temp_a0 = rootUserData[nodeCount + 4 * index + 3];

                        byte temp_a0Inverted = (byte)(255 - temp_a0);
                        byte a1Inverted = (byte)(255 - a1);

                        // Over a transparent destination (Da 0) the min term is 0 and red becomes
                        // (S·255 + D·(255−Sa) + 255) >> 8, so the source shows at its own
                        // strength.
                        temp_r0 = (byte)((System.Math.Min((r1 * temp_a0), (temp_r0 * a1)) + (r1 * temp_a0Inverted) + (temp_r0 * a1Inverted) + 0xFF) >> 8);
                        temp_g0 = (byte)((System.Math.Min((g1 * temp_a0), (temp_g0 * a1)) + (g1 * temp_a0Inverted) + (temp_g0 * a1Inverted) + 0xFF) >> 8);
                        temp_b0 = (byte)((System.Math.Min((b1 * temp_a0), (temp_b0 * a1)) + (b1 * temp_a0Inverted) + (temp_b0 * a1Inverted) + 0xFF) >> 8);

                        // Destination alpha is replaced only now, after all three colour channels
                        // have used its old value.
                        temp_a0 = (byte)((a1 + temp_a0) - (((a1 * temp_a0) + 0xFF) >> 8));

                        rootUserData[nodeCount + 4 * index + 0] = temp_r0;
                        rootUserData[nodeCount + 4 * index + 1] = temp_g0;
                        rootUserData[nodeCount + 4 * index + 2] = temp_b0;
                        rootUserData[nodeCount + 4 * index + 3] = temp_a0;
                    }
                }
            }
        }

        /// <summary>
        /// A solid packed ARGB colour over RGBA bytes: the int is split by bit shifts with alpha
        /// highest, while the destination is read by byte position with red first.
        /// </summary>
        internal override void FreeContext(byte[] rootUserData, int nodeCount, int lastCaption, int lastFilter, byte[] previousManager, int outputCache)
        {
            byte temp_r0, temp_g0, temp_b0, temp_a0;
            byte r1 = 0, g1 = 0, b1 = 0, a1 = 0;

            for (int index = 0; lastCaption > index; index++)
            {
                if (0 != previousManager[outputCache + index])
                {
                    a1 = (byte)((lastFilter >> 24) & 0xff);
                    r1 = (byte)((lastFilter >> 16) & 0xff);
                    g1 = (byte)((lastFilter >> 8) & 0xff);
                    b1 = (byte)(lastFilter & 0xff);

                    // Coverage below 255 scales all four source channels together, so colour and
                    // alpha stay in the same proportion.
                    if (255 > previousManager[outputCache + index])
                    {
                        r1 = (byte)(((r1 * previousManager[outputCache + index]) + 0xFF) >> 8);
                        g1 = (byte)(((g1 * previousManager[outputCache + index]) + 0xFF) >> 8);
                        b1 = (byte)(((b1 * previousManager[outputCache + index]) + 0xFF) >> 8);
                        a1 = (byte)(((a1 * previousManager[outputCache + index]) + 0xFF) >> 8);
                    }

                    if (0 != a1)
                    {
                        temp_r0 = rootUserData[nodeCount + 4 * index + 0];
                        temp_g0 = rootUserData[nodeCount + 4 * index + 1];
                        temp_b0 = rootUserData[nodeCount + 4 * index + 2];
                        temp_a0 = rootUserData[nodeCount + 4 * index + 3];

                        byte temp_a0Inverted = (byte)(255 - temp_a0);
                        byte a1Inverted = (byte)(255 - a1);

                        temp_r0 = (byte)((System.Math.Min((r1 * temp_a0), (temp_r0 * a1)) + (r1 * temp_a0Inverted) + (temp_r0 * a1Inverted) + 0xFF) >> 8);
                        temp_g0 = (byte)((System.Math.Min((g1 * temp_a0), (temp_g0 * a1)) + (g1 * temp_a0Inverted) + (temp_g0 * a1Inverted) + 0xFF) >> 8);
                        temp_b0 = (byte)((System.Math.Min((b1 * temp_a0), (temp_b0 * a1)) + (b1 * temp_a0Inverted) + (temp_b0 * a1Inverted) + 0xFF) >> 8);

                        temp_a0 = (byte)((a1 + temp_a0) - (((a1 * temp_a0) + 0xFF) >> 8));

                        rootUserData[nodeCount + 4 * index + 0] = temp_r0;
                        rootUserData[nodeCount + 4 * index + 1] = temp_g0;
                        rootUserData[nodeCount + 4 * index + 2] = temp_b0;
                        rootUserData[nodeCount + 4 * index + 3] = temp_a0;
                    }
                }
            }
        }

        /// <summary>
        /// The destination has three bytes per pixel (red, green, blue) at nodeCount + 3·i and
        /// stores no alpha, so it is treated as fully opaque. The source is still four-byte RGBA at
        /// previousManager + 4·i.
        /// </summary>
        internal override void OrderTeltanex(byte[] rootUserData, int nodeCount, int lastCaption, byte[] lastFilter, int previousManager, byte[] outputCache, int windowAvailable)
        {
            byte temp_r0, temp_g0, temp_b0, temp_a0;
            byte r1 = 0, g1 = 0, b1 = 0, a1 = 0;

            for (int index = 0; lastCaption > index; index++)
            {
                if (0 != outputCache[windowAvailable + index])
                {
                    r1 = lastFilter[previousManager + 4 * index + 0];
                    g1 = lastFilter[previousManager + 4 * index + 1];
                    b1 = lastFilter[previousManager + 4 * index + 2];
                    a1 = lastFilter[previousManager + 4 * index + 3];

                    if (255 > outputCache[windowAvailable + index])
                    {
                        r1 = (byte)(((r1 * outputCache[windowAvailable + index]) + 0xFF) >> 8);
                        g1 = (byte)(((g1 * outputCache[windowAvailable + index]) + 0xFF) >> 8);
                        b1 = (byte)(((b1 * outputCache[windowAvailable + index]) + 0xFF) >> 8);
                        a1 = (byte)(((a1 * outputCache[windowAvailable + index]) + 0xFF) >> 8);
                    }

                    if (0 != a1)
                    {
                        temp_r0 = rootUserData[nodeCount + 3 * index + 0];
                        temp_g0 = rootUserData[nodeCount + 3 * index + 1];
                        temp_b0 = rootUserData[nodeCount + 3 * index + 2];
                        // With destination alpha fixed at 255 its inverse is 0, so red reduces to
                        // (min(r1·255, Dr·a1) + Dr·(255−a1) + 255) >> 8.
                        temp_a0 = 255;

                        // This is always 0 in this overload, so the r1·temp_a0Inverted terms below
                        // add nothing.
                        byte temp_a0Inverted = (byte)(255 - temp_a0);
                        byte a1Inverted = (byte)(255 - a1);

                        temp_r0 = (byte)((System.Math.Min((r1 * temp_a0), (temp_r0 * a1)) + (r1 * temp_a0Inverted) + (temp_r0 * a1Inverted) + 0xFF) >> 8);
                        temp_g0 = (byte)((System.Math.Min((g1 * temp_a0), (temp_g0 * a1)) + (g1 * temp_a0Inverted) + (temp_g0 * a1Inverted) + 0xFF) >> 8);
                        temp_b0 = (byte)((System.Math.Min((b1 * temp_a0), (temp_b0 * a1)) + (b1 * temp_a0Inverted) + (temp_b0 * a1Inverted) + 0xFF) >> 8);

                        // No alpha is written back, because the three-byte layout has no slot for
                        // it.
                        rootUserData[nodeCount + 3 * index + 0] = temp_r0;
                        rootUserData[nodeCount + 3 * index + 1] = temp_g0;
                        rootUserData[nodeCount + 3 * index + 2] = temp_b0;
                    }
                }
            }
        }

        /// <summary>
        /// A solid packed ARGB colour over the three-byte RGB destination, with coverage bytes in
        /// previousManager starting at outputCache.
        /// </summary>
        internal override void OrderTeltanex(byte[] rootUserData, int nodeCount, int lastCaption, int lastFilter, byte[] previousManager, int outputCache)
        {
            byte temp_r0, temp_g0, temp_b0, temp_a0;
            byte r1 = 0, g1 = 0, b1 = 0, a1 = 0;

            for (int index = 0; lastCaption > index; index++)
            {
                if (0 != previousManager[outputCache + index])
                {
                    a1 = (byte)((lastFilter >> 24) & 0xff);
                    r1 = (byte)((lastFilter >> 16) & 0xff);
                    g1 = (byte)((lastFilter >> 8) & 0xff);
                    b1 = (byte)(lastFilter & 0xff);

                    if (255 > previousManager[outputCache + index])
                    {
                        r1 = (byte)(((r1 * previousManager[outputCache + index]) + 0xFF) >> 8);
                        g1 = (byte)(((g1 * previousManager[outputCache + index]) + 0xFF) >> 8);
                        b1 = (byte)(((b1 * previousManager[outputCache + index]) + 0xFF) >> 8);
                        a1 = (byte)(((a1 * previousManager[outputCache + index]) + 0xFF) >> 8);
                    }

                    if (0 != a1)
                    {
                        temp_r0 = rootUserData[nodeCount + 3 * index + 0];
                        temp_g0 = rootUserData[nodeCount + 3 * index + 1];
                        temp_b0 = rootUserData[nodeCount + 3 * index + 2];
                        // The destination has no stored alpha, so it counts as opaque.
                        temp_a0 = 255;

                        byte temp_a0Inverted = (byte)(255 - temp_a0);
                        byte a1Inverted = (byte)(255 - a1);

                        // Example with opaque source red 50 over destination red 180: (min(12750,
                        // 45900) + 0 + 0 + 255) >> 8 = 13005 >> 8 = 50.
                        temp_r0 = (byte)((System.Math.Min((r1 * temp_a0), (temp_r0 * a1)) + (r1 * temp_a0Inverted) + (temp_r0 * a1Inverted) + 0xFF) >> 8);
                        temp_g0 = (byte)((System.Math.Min((g1 * temp_a0), (temp_g0 * a1)) + (g1 * temp_a0Inverted) + (temp_g0 * a1Inverted) + 0xFF) >> 8);
                        temp_b0 = (byte)((System.Math.Min((b1 * temp_a0), (temp_b0 * a1)) + (b1 * temp_a0Inverted) + (temp_b0 * a1Inverted) + 0xFF) >> 8);

                        rootUserData[nodeCount + 3 * index + 0] = temp_r0;
                        rootUserData[nodeCount + 3 * index + 1] = temp_g0;
                        rootUserData[nodeCount + 3 * index + 2] = temp_b0;
                    }
                }
            }
        }

        /// <summary>
        /// Single-byte grey destination, treated as opaque. The source holds two bytes per pixel,
        /// grey then alpha, starting at previousManager + 2·i.
        /// </summary>
        internal override void SelectPage(byte[] rootUserData, int nodeCount, int lastCaption, byte[] lastFilter, int previousManager, byte[] outputCache, int windowAvailable)
        {
            byte temp_a0 = 255;
            byte r1 = 0, g1 = 0, b1 = 0, a1 = 0;
            byte temp_b0;

            for (int index = 0; lastCaption > index; index++)
            {
                if (0 != outputCache[windowAvailable + index])
                {
                    r1 = r1 = lastFilter[previousManager + 2 * index];
                    // g1 receives the alpha byte but is never used afterwards.
                    a1 = g1 = lastFilter[previousManager + 2 * index + 1];

                    if (255 > outputCache[windowAvailable + index])
                    {
                        // The grey value r1 is scaled by coverage together with the alpha byte,
                        // as in the colour overloads.
                        r1 = (byte)(((r1 * outputCache[windowAvailable + index]) + 0xFF) >> 8);
                        a1 = (byte)(((a1 * outputCache[windowAvailable + index]) + 0xFF) >> 8);
                    }

                    if (0 != a1)
                    {
                        // Destination pixel i is the single byte at nodeCount + i.
                        temp_b0 = rootUserData[nodeCount + index];

                        // temp_a0 is fixed at 255, so this inverse is always 0.
                        byte temp_a0Inverted = (byte)(255 - temp_a0);
                        byte a1Inverted = (byte)(255 - a1);

                        // Here the rule reduces to min(r1·255, D·a1) + D·(255−a1). Grey 200 at
                        // alpha 255 over grey 100 gives (25500 + 0 + 255) >> 8 = 100.
                        temp_b0 = (byte)((System.Math.Min((r1 * temp_a0), (temp_b0 * a1)) + (r1 * temp_a0Inverted) + (temp_b0 * a1Inverted) + 0xFF) >> 8);

                        // Only the grey byte is written, since the destination keeps no alpha.
                        rootUserData[nodeCount + index] = temp_b0;
                    }
                }
            }
        }

        /// <summary>
        /// Solid grey form: the low byte of lastFilter is the grey value and bits 8–15 are its
        /// alpha. Higher bits are not read. Coverage bytes are in previousManager starting at
        /// outputCache.
        /// </summary>
        internal override void SelectPage(byte[] rootUserData, int nodeCount, int lastCaption, int lastFilter, byte[] previousManager, int outputCache)
        {
            byte temp_a0 = 255;
            byte r1 = 0, g1 = 0, b1 = 0, a1 = 0;
            byte temp_b0;

            for (int index = 0; lastCaption > index; index++)
            {
                if (0 != previousManager[outputCache + index])
                {
                    a1 = (byte)((lastFilter >> 8) & 0xff);
                    r1 = r1 = (byte)(lastFilter & 0xff);

                    // At full coverage the grey value and alpha pass through unscaled, since
                    // scaling would not change them.
                    if (255 > previousManager[outputCache + index])
                    {
                        r1 = (byte)(((r1 * previousManager[outputCache + index]) + 0xFF) >> 8);
                        a1 = (byte)(((a1 * previousManager[outputCache + index]) + 0xFF) >> 8);
                    }

                    if (0 != a1)
                    {
                        // Destination grey for pixel i, one byte per pixel.
                        temp_b0 = rootUserData[nodeCount + index];

                        byte temp_a0Inverted = (byte)(255 - temp_a0);
                        byte a1Inverted = (byte)(255 - a1);

                        temp_b0 = (byte)((System.Math.Min((r1 * temp_a0), (temp_b0 * a1)) + (r1 * temp_a0Inverted) + (temp_b0 * a1Inverted) + 0xFF) >> 8);

                        rootUserData[nodeCount + index] = temp_b0;
                    }
                }
            }
        }
    }
}
