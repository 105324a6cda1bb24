/*
 * Blends source pixels into a destination buffer in place with a difference-style rule: each
 * colour channel becomes S + D − 2·min(S·Da, D·Sa)/255, and alpha becomes Sa + Da − Sa·Da/255.
 * Overloads cover packed 32-bit ARGB int buffers and four-byte RGBA byte buffers, each taking
 * either a per-pixel source array or one solid int colour. Every pixel is first gated and scaled
 * by its coverage byte, as in MenuFactory, and pixels with zero coverage or zero source alpha are
 * left untouched. No state is kept between calls.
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
    /// Overrides only the FreeContext overloads, not OrderTeltanex or SelectPage.
    /// </summary>
    internal class StoreHelper : StubSerializer
    {
        /// <summary>
        /// Per-pixel packed ARGB source into a packed ARGB destination. Indexing matches the
        /// MenuFactory overload with the same signature: pixel i uses nodeCount+i,
        /// previousManager+i and windowAvailable+i.
        /// </summary>
        internal override void FreeContext(int[] rootUserData, int nodeCount, int lastCaption, int[] lastFilter, int previousManager, byte[] outputCache, int windowAvailable)
        {
            byte temp_r0, temp_g0, temp_b0, temp_a0;
            byte r1 = 0, g1 = 0, b1 = 0, a1 = 0;

            for (int index = 0; lastCaption > index; index++)
            {
                // Zero coverage leaves the destination pixel unchanged.
                if (0 != outputCache[windowAvailable + index])
                {
                    // Shifting and then masking extracts each byte correctly even when the int is
                    // negative.
                    a1 = (byte)((lastFilter[previousManager + index] >> 24) & 0xff);
                    r1 = (byte)((lastFilter[previousManager + index] >> 16) & 0xff);
                    g1 = (byte)((lastFilter[previousManager + index] >> 8) & 0xff);
                    b1 = (byte)(lastFilter[previousManager + index] & 0xff);

                    // Full coverage skips the scaling because (x·255+255)>>8 is already x.
                    if (255 > outputCache[windowAvailable + index])
                    {
                        r1 = (byte)(((r1 * outputCache[windowAvailable + index]) + 0xFF) >> 8);
                        g1 = (byte)(((g1 * outputCache[windowAvailable + index]) + 0xFF) >> 8);
                        b1 = (byte)(((b1 * outputCache[windowAvailable + index]) + 0xFF) >> 8);
                        a1 = (byte)(((a1 * outputCache[windowAvailable + index]) + 0xFF) >> 8);
                    }

                    // A zero scaled alpha can only come from a zero source alpha, so transparent
                    // source pixels change nothing.
                    if (0 != a1)
                    {
                        temp_a0 = (byte)((rootUserData[nodeCount + index] >> 24) & 0xff);
                        temp_r0 = (byte)((rootUserData[nodeCount + index] >> 16) & 0xff);
                        temp_g0 = (byte)((rootUserData[nodeCount + index] >> 8) & 0xff);
                        temp_b0 = (byte)(rootUserData[nodeCount + index] & 0xff);

                        // The doubled minimum subtracts the overlap twice. With both layers
                        // opaque, source red 200 and destination red 100: 2·min(51000, 25500) =
                        // 51000, (51000+255)>>8 = 200, and 200 + 100 − 200 = 100, the gap between
                        // the two.
                        temp_r0 = (byte)(r1 + temp_r0 - ((((System.Math.Min((r1 * temp_a0), (temp_r0 * a1)) << 1)) + 0xFF) >> 8));
                        temp_g0 = (byte)(g1 + temp_g0 - ((((System.Math.Min((g1 * temp_a0), (temp_g0 * a1)) << 1)) + 0xFF) >> 8));
                        temp_b0 = (byte)(b1 + temp_b0 - ((((System.Math.Min((b1 * temp_a0), (temp_b0 * a1)) << 1)) + 0xFF) >> 8));

                        // Destination alpha is overwritten only after the colour lines, which
                        // still need its old value.
                        temp_a0 = (byte)((a1 + temp_a0) - (((a1 * temp_a0) + 0xFF) >> 8));

                        // Written back in the same ARGB bit layout it was read in.
                        rootUserData[nodeCount + index] = (temp_a0 << 24) + (temp_r0 << 16) + (temp_g0 << 8) + temp_b0;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour form: one packed ARGB colour is used for all pixels, with coverage bytes in
        /// previousManager starting at outputCache.
        /// </summary>
        internal override void FreeContext(int[] rootUserData, int nodeCount, int lastCaption, int lastFilter, byte[] previousManager, int outputCache)
        {
            byte temp_r0, temp_g0, temp_b0, temp_a0;
            byte r1 = 0, g1 = 0, b1 = 0, a1 = 0;

            for (int index = 0; lastCaption > index; index++)
            {
                if (0 != previousManager[outputCache + index])
                {
                    // The colour is unpacked inside the loop because coverage scaling overwrites
                    // these locals on each covered pixel.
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
                        temp_a0 = (byte)((rootUserData[nodeCount + index] >> 24) & 0xff);
                        temp_r0 = (byte)((rootUserData[nodeCount + index] >> 16) & 0xff);
                        temp_g0 = (byte)((rootUserData[nodeCount + index] >> 8) & 0xff);
                        temp_b0 = (byte)(rootUserData[nodeCount + index] & 0xff);

                        // Same difference rule as the per-pixel overload; only the source colour
                        // is fixed.
                        temp_r0 = (byte)(r1 + temp_r0 - ((((System.Math.Min((r1 * temp_a0), (temp_r0 * a1)) << 1)) + 0xFF) >> 8));
                        temp_g0 = (byte)(g1 + temp_g0 - ((((System.Math.Min((g1 * temp_a0), (temp_g0 * a1)) << 1)) + 0xFF) >> 8));
                        temp_b0 = (byte)(b1 + temp_b0 - ((((System.Math.Min((b1 * temp_a0), (temp_b0 * a1)) << 1)) + 0xFF) >> 8));

                        temp_a0 = (byte)((a1 + temp_a0) - (((a1 * temp_a0) + 0xFF) >> 8));

                        rootUserData[nodeCount + index] = (temp_a0 << 24) + (temp_r0 << 16) + (temp_g0 << 8) + temp_b0;
                    }
                }
            }
        }

        /// <summary>
        /// RGBA byte buffers with four bytes per pixel at offset + 4·i, red first and alpha last,
        /// while coverage stays one byte per pixel.
        /// </summary>
        internal override void FreeContext(byte[] rootUserData, int nodeCount, int lastCaption, byte[] lastFilter, int previousManager, byte[] outputCache, int windowAvailable)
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
                        temp_r0 = rootUserData[nodeCount + 4 * index + 0];
                        temp_g0 = rootUserData[nodeCount + 4 * index + 1];
                        temp_b0 = rootUserData[nodeCount + 4 * index + 2];
                        temp_a0 = rootUserData[nodeCount + 4 * index + 3];

                        // Equal opaque colours of 100 cancel: 2·25500 = 51000, (51000+255)>>8 =
                        // 200, and 100 + 100 − 200 = 0.
                        temp_r0 = (byte)(r1 + temp_r0 - ((((System.Math.Min((r1 * temp_a0), (temp_r0 * a1)) << 1)) + 0xFF) >> 8));
                        temp_g0 = (byte)(g1 + temp_g0 - ((((System.Math.Min((g1 * temp_a0), (temp_g0 * a1)) << 1)) + 0xFF) >> 8));
                        temp_b0 = (byte)(b1 + temp_b0 - ((((System.Math.Min((b1 * temp_a0), (temp_b0 * a1)) << 1)) + 0xFF) >> 8));

                        // Alpha union, computed last because the colour lines read the original
                        // destination alpha; for example, Sa 255 makes the result 255 whatever Da
                        // is.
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
        /// Solid packed ARGB colour blended into RGBA bytes. The int is read with alpha in the high
        /// bits by shift, while the destination is read red first by byte position.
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

                    // Coverage below 255 scales colour and alpha together before blending.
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

                        // The difference rule is the same as in the other overloads of this class.
                        temp_r0 = (byte)(r1 + temp_r0 - ((((System.Math.Min((r1 * temp_a0), (temp_r0 * a1)) << 1)) + 0xFF) >> 8));
                        temp_g0 = (byte)(g1 + temp_g0 - ((((System.Math.Min((g1 * temp_a0), (temp_g0 * a1)) << 1)) + 0xFF) >> 8));
                        temp_b0 = (byte)(b1 + temp_b0 - ((((System.Math.Min((b1 * temp_a0), (temp_b0 * a1)) << 1)) + 0xFF) >> 8));

                        temp_a0 = (byte)((a1 + temp_a0) - (((a1 * temp_a0) + 0xFF) >> 8));

                        // All four bytes, including the new alpha, are stored back at the pixel's
                        // own offset.
                        rootUserData[nodeCount + 4 * index + 0] = temp_r0;
                        rootUserData[nodeCount + 4 * index + 1] = temp_g0;
                        rootUserData[nodeCount + 4 * index + 2] = temp_b0;
                        rootUserData[nodeCount + 4 * index + 3] = temp_a0;
                    }
                }
            }
        }
    }
}
