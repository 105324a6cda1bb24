/*
 * Blends runs of pixels in place into the first array, taking for each colour channel the smaller
 * of the two alpha-weighted colours, as a darken blend does. The methods override DriveCollection
 * members, so callers reach them through that base type. They differ only in pixel layout and
 * source. UncheckActivator writes four-channel pixels, as packed ARGB ints or as RGBA byte quads.
 * FindDomain writes RGB triples that are treated as opaque, and ConnectConfig writes one byte per
 * pixel. Each has a form that reads a source pixel per position from optionsPosition, and a form
 * that applies one packed int colour throughout.
 */
using System;
using System.Linq;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Filter_Darken.
    /// </summary>
    class ProjectSettings : DriveCollection
    {

        /// <summary>
        /// Filters the darken.
        /// </summary>
        public ProjectSettings() { }

        /// <summary>
        /// Blends the pixels.
        /// </summary>
        /// <param name="userDataCount">The S.</param>
        /// <param name="previousUserData">The s_pos.</param>
        /// <param name="propStoreID">The s_step.</param>
        /// <param name="optionsPosition">The B.</param>
        /// <param name="firstHandler">The b_pos.</param>
        /// <param name="activeColor">The white.</param>
        /// <param name="userDataInitialized">The white_pos.</param>
        internal override void UncheckActivator(int[] userDataCount, int previousUserData, int propStoreID, int[] optionsPosition, int firstHandler, byte[] activeColor, int userDataInitialized)
        {
            // The s-prefixed bytes hold the pixel already in userDataCount and the b-prefixed
            // bytes the incoming pixel from optionsPosition. a, r, g and b receive the blended
            // result that replaces the s pixel.
            byte sa, sr, sg, sb;
            byte ba, br, bg, bb;
            byte a, r, g, b;
            // propStoreID is the pixel count, and each array is indexed from its own start offset
            // plus i. Every array must hold that many pixels past its offset, or the loop throws
            // IndexOutOfRangeException. A count of zero or less leaves the target unchanged.
            for (int i = 0; i < propStoreID; i++)
            {
                // A zero mask byte in activeColor means the pixel is not covered at all, so the
                // target keeps its current value.
                if (activeColor[userDataInitialized + i] == 0)
                {
                }

                else
                {

                    // The int is read as ARGB, with alpha in the top byte and then red, green and
                    // blue toward the low byte.
                    ba = (byte)((optionsPosition[firstHandler + i] >> 24) & 0xff);
                    br = (byte)((optionsPosition[firstHandler + i] >> 16) & 0xff);
                    bg = (byte)((optionsPosition[firstHandler + i] >> 8) & 0xff);
                    bb = (byte)((optionsPosition[firstHandler + i]) & 0xff);

                    // All four channels, alpha included, are scaled by the mask, so colour stays
                    // no larger than alpha. The rounding (x * m + 255) >> 8 returns x unchanged
                    // when m is 255, so this test only saves work. For br = 200 and a mask of 128,
                    // (25600 + 255) >> 8 gives 100.
                    if (activeColor[userDataInitialized + i] < 255)
                    {

                        br = (byte)((br * activeColor[userDataInitialized + i] + 255) >> 8);
                        bg = (byte)((bg * activeColor[userDataInitialized + i] + 255) >> 8);
                        bb = (byte)((bb * activeColor[userDataInitialized + i] + 255) >> 8);
                        ba = (byte)((ba * activeColor[userDataInitialized + i] + 255) >> 8);

                    }

                    // After masking, an incoming alpha of zero would leave the target as it is, so
                    // the blend is skipped.
                    if (ba == 0)
                    {
                    }

                    else
                    {

                        // Only pixels that survive both skips read the target, in the same ARGB
                        // packing as the source.
                        sa = (byte)((userDataCount[previousUserData + i] >> 24) & 0xff);
                        sr = (byte)((userDataCount[previousUserData + i] >> 16) & 0xff);
                        sg = (byte)((userDataCount[previousUserData + i] >> 8) & 0xff);
                        sb = (byte)((userDataCount[previousUserData + i]) & 0xff);

                        // bca and bsa are the complements of the incoming and target alphas. They
                        // weight the part of each colour that the other layer does not cover.
                        byte bca = (byte)(255 - ba);
                        byte bsa = (byte)(255 - sa);
                        // In C#, + binds tighter than >>, so all the terms plus 255 are shifted
                        // together as one rounded division by 256. Math.Min keeps the darker of
                        // the two cross-weighted colours. With br = 100, sr = 200 and both alphas
                        // 255, the sum is min(25500, 51000) + 0 + 0 + 255 = 25755, and 25755 >> 8
                        // = 100. While br is no larger than ba, the sum stays at or below 65280,
                        // so the byte cast keeps the whole value.
                        r = (byte)(Math.Min(br * sa, sr * ba) + br * bsa + sr * bca + 0xff >> 8);
                        g = (byte)(Math.Min(bg * sa, sg * ba) + bg * bsa + sg * bca + 0xff >> 8);
                        b = (byte)(Math.Min(bb * sa, sb * ba) + bb * bsa + sb * bca + 0xff >> 8);
                        // Alpha combines as ba + sa minus their rounded product over 256. With ba
                        // = sa = 128, the product term is (16384 + 255) >> 8 = 64, giving 256 - 64
                        // = 192.
                        a = (byte)(ba + sa - (ba * sa + 0xff >> 8));

                        // The shifts rebuild the ARGB layout the pixel was read with, and the
                        // result overwrites the target slot.
                        userDataCount[previousUserData + i] = (a << 24) + (r << 16) + (g << 8) + b;

                    }

                }

            }

        }

        /// <summary>
        /// Blends the pixels.
        /// </summary>
        /// <param name="userDataCount">The s.</param>
        /// <param name="previousUserData">The s_pos.</param>
        /// <param name="propStoreID">The s_step.</param>
        /// <param name="optionsPosition">The b.</param>
        /// <param name="firstHandler">The b_pos.</param>
        /// <param name="activeColor">The white.</param>
        internal override void UncheckActivator(int[] userDataCount, int previousUserData, int propStoreID, int optionsPosition, byte[] firstHandler, int activeColor)
        {
            // This overload runs the same blend, but optionsPosition is one packed ARGB colour
            // used for every pixel. firstHandler is the mask array and activeColor is the offset
            // into it.
            byte sa, sr, sg, sb;
            byte ba, br, bg, bb;
            byte a, r, g, b;
            for (int i = 0; i < propStoreID; i++)
            {
                if (firstHandler[activeColor + i] == 0)
                {
                }

                else
                {

                    // The colour is unpacked again on each pass because the mask scaling below
                    // overwrites these bytes with per-pixel values.
                    ba = (byte)((optionsPosition >> 24) & 0xff);
                    br = (byte)((optionsPosition >> 16) & 0xff);
                    bg = (byte)((optionsPosition >> 8) & 0xff);
                    bb = (byte)((optionsPosition) & 0xff);

                    // The mask again scales all four incoming channels before the alpha test.
                    if (firstHandler[activeColor + i] < 255)
                    {

                        br = (byte)((br * firstHandler[activeColor + i] + 255) >> 8);
                        bg = (byte)((bg * firstHandler[activeColor + i] + 255) >> 8);
                        bb = (byte)((bb * firstHandler[activeColor + i] + 255) >> 8);
                        ba = (byte)((ba * firstHandler[activeColor + i] + 255) >> 8);

                    }

                    if (ba == 0)
                    {
                    }

                    else
                    {

                        // The target here is still an int array with one packed ARGB value per
                        // pixel.
                        sa = (byte)((userDataCount[previousUserData + i] >> 24) & 0xff);
                        sr = (byte)((userDataCount[previousUserData + i] >> 16) & 0xff);
                        sg = (byte)((userDataCount[previousUserData + i] >> 8) & 0xff);
                        sb = (byte)((userDataCount[previousUserData + i]) & 0xff);

                        byte bca = (byte)(255 - ba);
                        byte bsa = (byte)(255 - sa);
                        r = (byte)(Math.Min(br * sa, sr * ba) + br * bsa + sr * bca + 0xff >> 8);
                        g = (byte)(Math.Min(bg * sa, sg * ba) + bg * bsa + sg * bca + 0xff >> 8);
                        b = (byte)(Math.Min(bb * sa, sb * ba) + bb * bsa + sb * bca + 0xff >> 8);
                        a = (byte)(ba + sa - (ba * sa + 0xff >> 8));

                        // The blended pixel is repacked as ARGB into the same slot it was read
                        // from.
                        userDataCount[previousUserData + i] = (a << 24) + (r << 16) + (g << 8) + b;

                    }

                }

            }

        }

        /// <summary>
        /// Blends the pixels.
        /// </summary>
        /// <param name="userDataCount">The S.</param>
        /// <param name="previousUserData">The s_pos.</param>
        /// <param name="propStoreID">The s_step.</param>
        /// <param name="optionsPosition">The B.</param>
        /// <param name="firstHandler">The b_pos.</param>
        /// <param name="activeColor">The white.</param>
        /// <param name="userDataInitialized">The white_pos.</param>
        internal override void UncheckActivator(byte[] userDataCount, int previousUserData, int propStoreID, byte[] optionsPosition, int firstHandler, byte[] activeColor, int userDataInitialized)
        {
            byte sa, sr, sg, sb;
            byte ba, br, bg, bb;
            byte a, r, g, b;
            // In byte buffers, each pixel takes four bytes in R, G, B, A order, so pixel i starts
            // at offset + 4 * i. The mask still uses one byte per pixel.
            for (int i = 0; i < propStoreID; i++)
            {
                if (activeColor[userDataInitialized + i] == 0)
                {
                }

                else
                {

                    // In a byte quad, alpha is the fourth byte, not the top byte as in the int
                    // forms.
                    br = optionsPosition[firstHandler + 4 * i];
                    bg = optionsPosition[firstHandler + 4 * i + 1];
                    bb = optionsPosition[firstHandler + 4 * i + 2];
                    ba = optionsPosition[firstHandler + 4 * i + 3];

                    if (activeColor[userDataInitialized + i] < 255)
                    {

                        br = (byte)((br * activeColor[userDataInitialized + i] + 255) >> 8);
                        bg = (byte)((bg * activeColor[userDataInitialized + i] + 255) >> 8);
                        bb = (byte)((bb * activeColor[userDataInitialized + i] + 255) >> 8);
                        ba = (byte)((ba * activeColor[userDataInitialized + i] + 255) >> 8);

                    }

                    // As in the int forms, a masked alpha of zero skips the pixel.
                    if (ba == 0)
                    {
                    }

                    else
                    {

                        // The target alpha likewise comes from the fourth byte of its quad.
                        sr = userDataCount[previousUserData + 4 * i];
                        sg = userDataCount[previousUserData + 4 * i + 1];
                        sb = userDataCount[previousUserData + 4 * i + 2];
                        sa = userDataCount[previousUserData + 4 * i + 3];

                        byte bca = (byte)(255 - ba);
                        byte bsa = (byte)(255 - sa);
                        // The darken formula and its rounding are the same as in the int forms.
                        // Only the reads and writes change with the layout.
                        r = (byte)(Math.Min(br * sa, sr * ba) + br * bsa + sr * bca + 0xff >> 8);
                        g = (byte)(Math.Min(bg * sa, sg * ba) + bg * bsa + sg * bca + 0xff >> 8);
                        b = (byte)(Math.Min(bb * sa, sb * ba) + bb * bsa + sb * bca + 0xff >> 8);
                        a = (byte)(ba + sa - (ba * sa + 0xff >> 8));

                        // All four bytes are written back, with the combined alpha in the last
                        // position.
                        userDataCount[previousUserData + 4 * i] = r;
                        userDataCount[previousUserData + 4 * i + 1] = g;
                        userDataCount[previousUserData + 4 * i + 2] = b;
                        userDataCount[previousUserData + 4 * i + 3] = a;

                    }

                }

            }

        }

        /// <summary>
        /// Blends the pixels.
        /// </summary>
        /// <param name="userDataCount">The s.</param>
        /// <param name="previousUserData">The s_pos.</param>
        /// <param name="propStoreID">The s_step.</param>
        /// <param name="optionsPosition">The b.</param>
        /// <param name="firstHandler">The b_pos.</param>
        /// <param name="activeColor">The white.</param>
        internal override void UncheckActivator(byte[] userDataCount, int previousUserData, int propStoreID, int optionsPosition, byte[] firstHandler, int activeColor)
        {
            byte sa, sr, sg, sb;
            byte ba, br, bg, bb;
            byte a, r, g, b;
            for (int i = 0; i < propStoreID; i++)
            {
                if (firstHandler[activeColor + i] == 0)
                {
                }

                else
                {

                    // The single colour stays a packed ARGB int even though the target is an RGBA
                    // byte buffer. Channels are therefore unpacked by shifts here but written back
                    // by byte position.
                    ba = (byte)((optionsPosition >> 24) & 0xff);
                    br = (byte)((optionsPosition >> 16) & 0xff);
                    bg = (byte)((optionsPosition >> 8) & 0xff);
                    bb = (byte)((optionsPosition) & 0xff);

                    if (firstHandler[activeColor + i] < 255)
                    {

                        br = (byte)((br * firstHandler[activeColor + i] + 255) >> 8);
                        bg = (byte)((bg * firstHandler[activeColor + i] + 255) >> 8);
                        bb = (byte)((bb * firstHandler[activeColor + i] + 255) >> 8);
                        ba = (byte)((ba * firstHandler[activeColor + i] + 255) >> 8);

                    }

                    if (ba == 0)
                    {
                    }

                    else
                    {

                        // Target pixels are RGBA quads at offset + 4 * i, read per pixel as they
                        // are overwritten.
                        sr = userDataCount[previousUserData + 4 * i];
                        sg = userDataCount[previousUserData + 4 * i + 1];
                        sb = userDataCount[previousUserData + 4 * i + 2];
                        sa = userDataCount[previousUserData + 4 * i + 3];

                        byte bca = (byte)(255 - ba);
                        byte bsa = (byte)(255 - sa);
                        r = (byte)(Math.Min(br * sa, sr * ba) + br * bsa + sr * bca + 0xff >> 8);
                        g = (byte)(Math.Min(bg * sa, sg * ba) + bg * bsa + sg * bca + 0xff >> 8);
                        b = (byte)(Math.Min(bb * sa, sb * ba) + bb * bsa + sb * bca + 0xff >> 8);
                        a = (byte)(ba + sa - (ba * sa + 0xff >> 8));

                        // Writes follow R, G, B, A order to match the reads.
                        userDataCount[previousUserData + 4 * i] = r;
                        userDataCount[previousUserData + 4 * i + 1] = g;
                        userDataCount[previousUserData + 4 * i + 2] = b;
                        userDataCount[previousUserData + 4 * i + 3] = a;

                    }

                }

            }

        }

        /// <summary>
        /// Lumminances the pixels.
        /// </summary>
        /// <param name="userDataCount">The S.</param>
        /// <param name="previousUserData">The s_pos.</param>
        /// <param name="propStoreID">The s_step.</param>
        /// <param name="optionsPosition">The B.</param>
        /// <param name="firstHandler">The b_pos.</param>
        /// <param name="activeColor">The white.</param>
        /// <param name="userDataInitialized">The white_pos.</param>
        internal override void FindDomain(byte[] userDataCount, int previousUserData, int propStoreID, byte[] optionsPosition, int firstHandler, byte[] activeColor, int userDataInitialized)
        {
            // The source is RGBA quads and the mask is one byte per pixel, but the target stores
            // only three bytes per pixel.
            byte sa, sr, sg, sb;
            byte ba, br, bg, bb;
            byte r, g, b;
            for (int i = 0; i < propStoreID; i++)
            {
                if (activeColor[userDataInitialized + i] == 0)
                {
                }

                else
                {

                    br = optionsPosition[firstHandler + 4 * i];
                    bg = optionsPosition[firstHandler + 4 * i + 1];
                    bb = optionsPosition[firstHandler + 4 * i + 2];
                    ba = optionsPosition[firstHandler + 4 * i + 3];

                    if (activeColor[userDataInitialized + i] < 255)
                    {

                        br = (byte)((br * activeColor[userDataInitialized + i] + 255) >> 8);
                        bg = (byte)((bg * activeColor[userDataInitialized + i] + 255) >> 8);
                        bb = (byte)((bb * activeColor[userDataInitialized + i] + 255) >> 8);
                        ba = (byte)((ba * activeColor[userDataInitialized + i] + 255) >> 8);

                    }

                    if (ba == 0)
                    {
                    }

                    else
                    {

                        // Target pixels are RGB triples at offset + 3 * i, with no stored alpha.
                        sr = userDataCount[previousUserData + 3 * i];
                        sg = userDataCount[previousUserData + 3 * i + 1];
                        sb = userDataCount[previousUserData + 3 * i + 2];
                        // Treating the target as opaque makes bsa zero, so every br * bsa term
                        // vanishes. Each channel then reduces to min(br * 255, sr * ba) + sr *
                        // (255 - ba), rounded.
                        sa = 255;

                        byte bca = (byte)(255 - ba);
                        byte bsa = (byte)(255 - sa);
                        r = (byte)(Math.Min(br * sa, sr * ba) + br * bsa + sr * bca + 0xff >> 8);
                        g = (byte)(Math.Min(bg * sa, sg * ba) + bg * bsa + sg * bca + 0xff >> 8);
                        b = (byte)(Math.Min(bb * sa, sb * ba) + bb * bsa + sb * bca + 0xff >> 8);

                        // Only colour is written back. With no alpha byte in the target, no
                        // combined alpha is computed.
                        userDataCount[previousUserData + 3 * i] = r;
                        userDataCount[previousUserData + 3 * i + 1] = g;
                        userDataCount[previousUserData + 3 * i + 2] = b;

                    }

                }

            }

        }

        /// <summary>
        /// Lumminances the pixels.
        /// </summary>
        /// <param name="userDataCount">The s.</param>
        /// <param name="previousUserData">The s_pos.</param>
        /// <param name="propStoreID">The s_step.</param>
        /// <param name="optionsPosition">The b.</param>
        /// <param name="firstHandler">The b_pos.</param>
        /// <param name="activeColor">The white.</param>
        internal override void FindDomain(byte[] userDataCount, int previousUserData, int propStoreID, int optionsPosition, byte[] firstHandler, int activeColor)
        {
            // This form applies one packed ARGB colour to an RGB triple target, gated per pixel by
            // the mask in firstHandler.
            byte sa, sr, sg, sb;
            byte ba, br, bg, bb;
            byte r, g, b;
            for (int i = 0; i < propStoreID; i++)
            {
                if (firstHandler[activeColor + i] == 0)
                {
                }

                else
                {

                    ba = (byte)((optionsPosition >> 24) & 0xff);
                    br = (byte)((optionsPosition >> 16) & 0xff);
                    bg = (byte)((optionsPosition >> 8) & 0xff);
                    bb = (byte)((optionsPosition) & 0xff);

                    if (firstHandler[activeColor + i] < 255)
                    {

                        br = (byte)((br * firstHandler[activeColor + i] + 255) >> 8);
                        bg = (byte)((bg * firstHandler[activeColor + i] + 255) >> 8);
                        bb = (byte)((bb * firstHandler[activeColor + i] + 255) >> 8);
                        ba = (byte)((ba * firstHandler[activeColor + i] + 255) >> 8);

                    }

                    if (ba == 0)
                    {
                    }

                    else
                    {

                        // Target triples are read at stride 3, and alpha is again taken as 255.
                        sr = userDataCount[previousUserData + 3 * i];
                        sg = userDataCount[previousUserData + 3 * i + 1];
                        sb = userDataCount[previousUserData + 3 * i + 2];
                        sa = 255;

                        byte bca = (byte)(255 - ba);
                        byte bsa = (byte)(255 - sa);
                        r = (byte)(Math.Min(br * sa, sr * ba) + br * bsa + sr * bca + 0xff >> 8);
                        g = (byte)(Math.Min(bg * sa, sg * ba) + bg * bsa + sg * bca + 0xff >> 8);
                        b = (byte)(Math.Min(bb * sa, sb * ba) + bb * bsa + sb * bca + 0xff >> 8);

                        // Only the three colour bytes are written.
                        userDataCount[previousUserData + 3 * i] = r;
                        userDataCount[previousUserData + 3 * i + 1] = g;
                        userDataCount[previousUserData + 3 * i + 2] = b;

                    }

                }

            }

        }

        /// <summary>
        /// Blends the alpha.
        /// </summary>
        /// <param name="userDataCount">The S.</param>
        /// <param name="previousUserData">The s_pos.</param>
        /// <param name="propStoreID">The s_step.</param>
        /// <param name="optionsPosition">The B.</param>
        /// <param name="firstHandler">The b_pos.</param>
        /// <param name="activeColor">The white.</param>
        /// <param name="userDataInitialized">The white_pos.</param>
        internal override void ConnectConfig(byte[] userDataCount, int previousUserData, int propStoreID, byte[] optionsPosition, int firstHandler, byte[] activeColor, int userDataInitialized)
        {
            // sa is fixed at 255 because the one-byte target carries no alpha of its own and is
            // blended as opaque.
            byte sa = 255, s;
            byte ba, b;
            for (int i = 0; i < propStoreID; i++)
            {
                if (activeColor[userDataInitialized + i] == 0)
                {
                }

                else
                {

                    // Each source pixel is two bytes. The first, ba, is the value blended in, and
                    // the second, b, is its alpha, so here ba is a value and not an alpha.
                    ba = optionsPosition[firstHandler + 2 * i];
                    b = optionsPosition[firstHandler + 2 * i + 1];

                    // Only the alpha byte b is scaled by the mask, and ba stays as read.
                    if (activeColor[userDataInitialized + i] < 255)
                    {

                        b = (byte)((b * activeColor[userDataInitialized + i] + 255) >> 8);

                    }

                    // A masked alpha of zero leaves the target byte unchanged.
                    if (b == 0)
                    {
                    }

                    else
                    {

                        s = userDataCount[previousUserData + i];

                        byte bca = (byte)(255 - b);
                        byte bsa = (byte)(255 - sa);
                        // With sa = 255, bsa is zero, so the ba * bsa term adds nothing. For ba =
                        // 50, b = 255 and s = 100, the sum is min(12750, 25500) + 0 + 0 + 255 =
                        // 13005, and 13005 >> 8 = 50.
                        s = (byte)(Math.Min(ba * sa, s * b) + ba * bsa + s * bca + 0xff >> 8);

                        userDataCount[previousUserData + i] = s;

                    }

                }

            }

        }

        /// <summary>
        /// Blends the alpha.
        /// </summary>
        /// <param name="userDataCount">The s.</param>
        /// <param name="previousUserData">The s_pos.</param>
        /// <param name="propStoreID">The s_step.</param>
        /// <param name="optionsPosition">The b.</param>
        /// <param name="firstHandler">The b_pos.</param>
        /// <param name="activeColor">The white.</param>
        internal override void ConnectConfig(byte[] userDataCount, int previousUserData, int propStoreID, int optionsPosition, byte[] firstHandler, int activeColor)
        {
            byte sa = 255, s;
            byte ba, b;
            for (int i = 0; i < propStoreID; i++)
            {
                if (firstHandler[activeColor + i] == 0)
                {
                }

                else
                {

                    // In the packed form, the value sits in the low byte and its alpha in the next
                    // byte up. Higher bits are ignored.
                    ba = (byte)((optionsPosition) & 0xff);
                    b = (byte)((optionsPosition >> 8) & 0xff);

                    if (firstHandler[activeColor + i] < 255)
                    {

                        b = (byte)((b * firstHandler[activeColor + i] + 255) >> 8);

                    }

                    if (b == 0)
                    {
                    }

                    else
                    {

                        // The target holds one byte per pixel at offset + i, with no stride.
                        s = userDataCount[previousUserData + i];

                        byte bca = (byte)(255 - b);
                        byte bsa = (byte)(255 - sa);
                        s = (byte)(Math.Min(ba * sa, s * b) + ba * bsa + s * bca + 0xff >> 8);

                        userDataCount[previousUserData + i] = s;

                    }

                }

            }

        }

    }

}
