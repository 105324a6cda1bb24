/*
 * Blends runs of pixels in place into the first array using a piecewise, colour-dodge style
 * formula per channel. When the two alpha-weighted colours together reach the product of the
 * alphas, the channel saturates at that product. Otherwise the target colour is divided by one
 * minus the incoming colour-to-alpha ratio. The overloads follow the same target layouts and
 * source forms as ProjectSettings: packed ARGB ints, RGBA quads, opaque RGB triples and single
 * bytes, each fed from an array or one packed colour. Unlike that darken filter, the mask here
 * scales only the incoming alpha, and skipping on zero alpha also protects the divisions.
 */
namespace MivaFen.Render.Win
{
    /// <summary>
    /// Filter_ColorDodge.
    /// </summary>
    class VectorSite : DriveCollection
    {

        /// <summary>
        /// Filters the color dodge.
        /// </summary>
        public VectorSite() { }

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
            // The s bytes hold the existing target pixel, the b bytes the incoming pixel, and a,
            // r, g and b the result written back.
            byte sa, sr, sg, sb;
            byte ba, br, bg, bb;
            byte a, r, g, b;
            // propStoreID is the pixel count, and every array must hold that many pixels past its
            // start offset. A count of zero or less changes nothing.
            for (int i = 0; i < propStoreID; i++)
            {
                // A zero mask byte leaves the target pixel untouched.
                if (activeColor[userDataInitialized + i] == 0)
                {
                }

                else
                {

                    // The incoming int is unpacked as ARGB, with alpha in the top byte.
                    ba = (byte)((optionsPosition[firstHandler + i] >> 24) & 0xff);
                    br = (byte)((optionsPosition[firstHandler + i] >> 16) & 0xff);
                    bg = (byte)((optionsPosition[firstHandler + i] >> 8) & 0xff);
                    bb = (byte)((optionsPosition[firstHandler + i]) & 0xff);

                    // Only alpha is multiplied by the mask, and the colour bytes keep the values
                    // read. A mask of 128 on alpha 255 gives (32640 + 255) >> 8 = 128.
                    if (activeColor[userDataInitialized + i] < 255)
                        ba = (byte)((ba * activeColor[userDataInitialized + i] + 255) >> 8);

                    // Besides skipping covered-nothing pixels, this test keeps ba nonzero for the
                    // divisions by ba below.
                    if (ba == 0)
                    {
                    }

                    else
                    {

                        sa = (byte)((userDataCount[previousUserData + i] >> 24) & 0xff);
                        sr = (byte)((userDataCount[previousUserData + i] >> 16) & 0xff);
                        sg = (byte)((userDataCount[previousUserData + i] >> 8) & 0xff);
                        sb = (byte)((userDataCount[previousUserData + i]) & 0xff);

                        // bca and bsa weight the part of each colour that the other layer leaves
                        // uncovered.
                        byte bca = (byte)(255 - ba);
                        byte bsa = (byte)(255 - sa);

                        // tmp_r, tmp_g and tmp_b are the target colours weighted by the incoming
                        // alpha. tmp_sr, tmp_sg and tmp_sb are the incoming colours weighted by
                        // the target alpha. tmp_sa is the product of the alphas that each channel
                        // test compares against.
                        int tmp_r = sr * ba;
                        int tmp_g = sg * ba;
                        int tmp_b = sb * ba;

                        int tmp_sr = br * sa;
                        int tmp_sg = bg * sa;
                        int tmp_sb = bb * sa;
                        int tmp_sa = sa * ba;

                        // Each channel tests br*sa + sr*ba >= sa*ba. If it holds, sa*ba takes the
                        // place of the blended term, so both alphas at 255 with br = 200 and sr =
                        // 100 give (65025 + 255) >> 8 = 255. Otherwise sr*ba is divided by 255 -
                        // (br << 8) / ba, and the uncovered parts are added after their own
                        // rounded shift.
                        r = (byte)(tmp_sr + tmp_r >= tmp_sa
                                    ? tmp_sa + br * bsa + sr * bca + 0xff >> 8
                                    : tmp_r / (255 - (br << 8) / ba) + (br * bsa + sr * bca + 0xff >> 8));

                        // The else branch runs only when sa > 0 and br < ba, so (br << 8) / ba is
                        // at most 254 and the divisor is at least 1. With br = sr = 64 and both
                        // alphas 255, 32640 < 65025, (64 << 8) / 255 = 64, and 16320 / 191 = 85;
                        // adding (0 + 0 + 255) >> 8 = 0 leaves 85.
                        g = (byte)(tmp_sg + tmp_g >= tmp_sa
                                    ? tmp_sa + bg * bsa + sg * bca + 0xff >> 8
                                    : tmp_g / (255 - (bg << 8) / ba) + (bg * bsa + sg * bca + 0xff >> 8));

                        // Blue repeats the same test with its own products, and all three channels
                        // share tmp_sa.
                        b = (byte)(tmp_sb + tmp_b >= tmp_sa
                                    ? tmp_sa + bb * bsa + sb * bca + 0xff >> 8
                                    : tmp_b / (255 - (bb << 8) / ba) + (bb * bsa + sb * bca + 0xff >> 8));

                        // Alpha combines as ba + sa minus their rounded product over 256, so 128
                        // and 128 give 192.
                        a = (byte)(ba + sa - (ba * sa + 0xff >> 8));

                        // The result is repacked as ARGB into the slot it was read from.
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
            // This form uses the same dodge blend with one packed ARGB colour in optionsPosition
            // for every pixel. The mask is read from firstHandler starting at activeColor.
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

                    // The colour is unpacked each pass because ba is replaced by its masked value
                    // for each pixel.
                    ba = (byte)((optionsPosition >> 24) & 0xff);
                    br = (byte)((optionsPosition >> 16) & 0xff);
                    bg = (byte)((optionsPosition >> 8) & 0xff);
                    bb = (byte)((optionsPosition) & 0xff);

                    if (firstHandler[activeColor + i] < 255)
                        ba = (byte)((ba * firstHandler[activeColor + i] + 255) >> 8);

                    // A zero masked alpha skips the pixel and keeps the division by ba from
                    // running.
                    if (ba == 0)
                    {
                    }

                    else
                    {

                        sa = (byte)((userDataCount[previousUserData + i] >> 24) & 0xff);
                        sr = (byte)((userDataCount[previousUserData + i] >> 16) & 0xff);
                        sg = (byte)((userDataCount[previousUserData + i] >> 8) & 0xff);
                        sb = (byte)((userDataCount[previousUserData + i]) & 0xff);

                        byte bca = (byte)(255 - ba);
                        byte bsa = (byte)(255 - sa);

                        int tmp_r = sr * ba;
                        int tmp_g = sg * ba;
                        int tmp_b = sb * ba;

                        int tmp_sr = br * sa;
                        int tmp_sg = bg * sa;
                        int tmp_sb = bb * sa;
                        int tmp_sa = sa * ba;

                        // The branch test and divisor bound are as in the array-source form, since
                        // the bound depends only on the branch condition.
                        r = (byte)(tmp_sr + tmp_r >= tmp_sa
                                    ? tmp_sa + br * bsa + sr * bca + 0xff >> 8
                                    : tmp_r / (255 - (br << 8) / ba) + (br * bsa + sr * bca + 0xff >> 8));

                        g = (byte)(tmp_sg + tmp_g >= tmp_sa
                                    ? tmp_sa + bg * bsa + sg * bca + 0xff >> 8
                                    : tmp_g / (255 - (bg << 8) / ba) + (bg * bsa + sg * bca + 0xff >> 8));

                        b = (byte)(tmp_sb + tmp_b >= tmp_sa
                                    ? tmp_sa + bb * bsa + sb * bca + 0xff >> 8
                                    : tmp_b / (255 - (bb << 8) / ba) + (bb * bsa + sb * bca + 0xff >> 8));

                        a = (byte)(ba + sa - (ba * sa + 0xff >> 8));

                        // The ARGB packing mirrors the unpacking of the target pixel.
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
            // In byte buffers, each pixel is an RGBA quad at offset + 4 * i, while the mask stays
            // at one byte per pixel.
            for (int i = 0; i < propStoreID; i++)
            {
                if (activeColor[userDataInitialized + i] == 0)
                {
                }

                else
                {

                    // Incoming alpha is the fourth byte of the quad.
                    br = optionsPosition[firstHandler + 4 * i];
                    bg = optionsPosition[firstHandler + 4 * i + 1];
                    bb = optionsPosition[firstHandler + 4 * i + 2];
                    ba = optionsPosition[firstHandler + 4 * i + 3];

                    // As in the int forms, only alpha is scaled by the mask.
                    if (activeColor[userDataInitialized + i] < 255)
                        ba = (byte)((ba * activeColor[userDataInitialized + i] + 255) >> 8);

                    // A zero alpha here also rules out division by zero in the dodge branch.
                    if (ba == 0)
                    {
                    }

                    else
                    {

                        // Target channels come from the matching quad, again with alpha last.
                        sr = userDataCount[previousUserData + 4 * i];
                        sg = userDataCount[previousUserData + 4 * i + 1];
                        sb = userDataCount[previousUserData + 4 * i + 2];
                        sa = userDataCount[previousUserData + 4 * i + 3];

                        byte bca = (byte)(255 - ba);
                        byte bsa = (byte)(255 - sa);

                        int tmp_r = sr * ba;
                        int tmp_g = sg * ba;
                        int tmp_b = sb * ba;

                        int tmp_sr = br * sa;
                        int tmp_sg = bg * sa;
                        int tmp_sb = bb * sa;
                        int tmp_sa = sa * ba;

                        // The per-channel dodge test and both branches are the same as in the int
                        // forms.
                        r = (byte)(tmp_sr + tmp_r >= tmp_sa
                                    ? tmp_sa + br * bsa + sr * bca + 0xff >> 8
                                    : tmp_r / (255 - (br << 8) / ba) + (br * bsa + sr * bca + 0xff >> 8));

                        g = (byte)(tmp_sg + tmp_g >= tmp_sa
                                    ? tmp_sa + bg * bsa + sg * bca + 0xff >> 8
                                    : tmp_g / (255 - (bg << 8) / ba) + (bg * bsa + sg * bca + 0xff >> 8));

                        b = (byte)(tmp_sb + tmp_b >= tmp_sa
                                    ? tmp_sa + bb * bsa + sb * bca + 0xff >> 8
                                    : tmp_b / (255 - (bb << 8) / ba) + (bb * bsa + sb * bca + 0xff >> 8));

                        a = (byte)(ba + sa - (ba * sa + 0xff >> 8));

                        // All four bytes are rewritten in R, G, B, A order.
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

                    // The single colour is a packed ARGB int while the target is RGBA bytes, so
                    // reads use shifts and writes use byte positions.
                    ba = (byte)((optionsPosition >> 24) & 0xff);
                    br = (byte)((optionsPosition >> 16) & 0xff);
                    bg = (byte)((optionsPosition >> 8) & 0xff);
                    bb = (byte)((optionsPosition) & 0xff);

                    if (firstHandler[activeColor + i] < 255)
                        ba = (byte)((ba * firstHandler[activeColor + i] + 255) >> 8);

                    // Skipping on zero masked alpha guards the division by ba.
                    if (ba == 0)
                    {
                    }

                    else
                    {

                        // The target quad at offset + 4 * i supplies sr, sg, sb and sa.
                        sr = userDataCount[previousUserData + 4 * i];
                        sg = userDataCount[previousUserData + 4 * i + 1];
                        sb = userDataCount[previousUserData + 4 * i + 2];
                        sa = userDataCount[previousUserData + 4 * i + 3];

                        byte bca = (byte)(255 - ba);
                        byte bsa = (byte)(255 - sa);

                        int tmp_r = sr * ba;
                        int tmp_g = sg * ba;
                        int tmp_b = sb * ba;

                        int tmp_sr = br * sa;
                        int tmp_sg = bg * sa;
                        int tmp_sb = bb * sa;
                        int tmp_sa = sa * ba;

                        r = (byte)(tmp_sr + tmp_r >= tmp_sa
                                    ? tmp_sa + br * bsa + sr * bca + 0xff >> 8
                                    : tmp_r / (255 - (br << 8) / ba) + (br * bsa + sr * bca + 0xff >> 8));

                        g = (byte)(tmp_sg + tmp_g >= tmp_sa
                                    ? tmp_sa + bg * bsa + sg * bca + 0xff >> 8
                                    : tmp_g / (255 - (bg << 8) / ba) + (bg * bsa + sg * bca + 0xff >> 8));

                        b = (byte)(tmp_sb + tmp_b >= tmp_sa
                                    ? tmp_sa + bb * bsa + sb * bca + 0xff >> 8
                                    : tmp_b / (255 - (bb << 8) / ba) + (bb * bsa + sb * bca + 0xff >> 8));

                        a = (byte)(ba + sa - (ba * sa + 0xff >> 8));

                        // The result is stored byte by byte in the target's RGBA order.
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
            // sa is set once to 255 because the RGB target stores no alpha and is blended as
            // opaque. That makes bsa zero and tmp_sa equal to 255 * ba.
            byte sa = 255, sr, sg, sb;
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
                        ba = (byte)((ba * activeColor[userDataInitialized + i] + 255) >> 8);

                    if (ba == 0)
                    {
                    }

                    else
                    {

                        // Target pixels are RGB triples at offset + 3 * i.
                        sr = userDataCount[previousUserData + 3 * i];
                        sg = userDataCount[previousUserData + 3 * i + 1];
                        sb = userDataCount[previousUserData + 3 * i + 2];

                        byte bca = (byte)(255 - ba);
                        byte bsa = (byte)(255 - sa);

                        int tmp_r = sr * ba;
                        int tmp_g = sg * ba;
                        int tmp_b = sb * ba;

                        int tmp_sr = br * sa;
                        int tmp_sg = bg * sa;
                        int tmp_sb = bb * sa;
                        int tmp_sa = sa * ba;

                        // With sa = 255, the test is br*255 + sr*ba >= 255*ba, and the saturating
                        // branch gives (255*ba + sr*bca + 255) >> 8. Because sa > 0, the divisor
                        // stays at least 1 in the other branch.
                        r = (byte)(tmp_sr + tmp_r >= tmp_sa
                                    ? tmp_sa + br * bsa + sr * bca + 0xff >> 8
                                    : tmp_r / (255 - (br << 8) / ba) + (br * bsa + sr * bca + 0xff >> 8));

                        g = (byte)(tmp_sg + tmp_g >= tmp_sa
                                    ? tmp_sa + bg * bsa + sg * bca + 0xff >> 8
                                    : tmp_g / (255 - (bg << 8) / ba) + (bg * bsa + sg * bca + 0xff >> 8));

                        b = (byte)(tmp_sb + tmp_b >= tmp_sa
                                    ? tmp_sa + bb * bsa + sb * bca + 0xff >> 8
                                    : tmp_b / (255 - (bb << 8) / ba) + (bb * bsa + sb * bca + 0xff >> 8));

                        // Only colour is written, and no alpha is computed for the RGB target.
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
            // This variant applies one packed ARGB colour to an opaque RGB triple target, gated
            // per pixel by the mask in firstHandler.
            byte sa = 255, sr, sg, sb;
            byte ba, br, bg, bb;
            byte r, g, b;

            for (int i = 0; i < propStoreID; i++)
            {
                if (firstHandler[activeColor + i] == 0)
                {
                }

                else
                {

                    // The colour is unpacked per pixel because ba is overwritten by the mask
                    // scaling.
                    ba = (byte)((optionsPosition >> 24) & 0xff);
                    br = (byte)((optionsPosition >> 16) & 0xff);
                    bg = (byte)((optionsPosition >> 8) & 0xff);
                    bb = (byte)((optionsPosition) & 0xff);

                    if (firstHandler[activeColor + i] < 255)
                        ba = (byte)((ba * firstHandler[activeColor + i] + 255) >> 8);

                    // A zero masked alpha skips the pixel and protects the division by ba.
                    if (ba == 0)
                    {
                    }

                    else
                    {

                        // Target triples are read at stride 3.
                        sr = userDataCount[previousUserData + 3 * i];
                        sg = userDataCount[previousUserData + 3 * i + 1];
                        sb = userDataCount[previousUserData + 3 * i + 2];

                        byte bca = (byte)(255 - ba);
                        byte bsa = (byte)(255 - sa);

                        int tmp_r = sr * ba;
                        int tmp_g = sg * ba;
                        int tmp_b = sb * ba;

                        int tmp_sr = br * sa;
                        int tmp_sg = bg * sa;
                        int tmp_sb = bb * sa;
                        int tmp_sa = sa * ba;

                        r = (byte)(tmp_sr + tmp_r >= tmp_sa
                                    ? tmp_sa + br * bsa + sr * bca + 0xff >> 8
                                    : tmp_r / (255 - (br << 8) / ba) + (br * bsa + sr * bca + 0xff >> 8));

                        g = (byte)(tmp_sg + tmp_g >= tmp_sa
                                    ? tmp_sa + bg * bsa + sg * bca + 0xff >> 8
                                    : tmp_g / (255 - (bg << 8) / ba) + (bg * bsa + sg * bca + 0xff >> 8));

                        b = (byte)(tmp_sb + tmp_b >= tmp_sa
                                    ? tmp_sa + bb * bsa + sb * bca + 0xff >> 8
                                    : tmp_b / (255 - (bb << 8) / ba) + (bb * bsa + sb * bca + 0xff >> 8));

                        // The three colour bytes are written back, and the triple has no alpha
                        // byte to update.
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
            // sa is 255 because the one-byte target is blended as opaque, so bsa is zero and the
            // ba * bsa terms vanish.
            byte sa = 255, s;
            byte ba, b;

            for (int i = 0; i < propStoreID; i++)
            {
                if (activeColor[userDataInitialized + i] == 0)
                {
                }

                else
                {

                    // Each source pixel is two bytes. ba is the value blended in and b is its
                    // alpha.
                    ba = optionsPosition[firstHandler + 2 * i];
                    b = optionsPosition[firstHandler + 2 * i + 1];

                    // The mask scales only the alpha byte b.
                    if (activeColor[userDataInitialized + i] < 255)
                        b = (byte)((b * activeColor[userDataInitialized + i] + 255) >> 8);

                    // A zero b skips the pixel and also rules out the division by b below.
                    if (b == 0)
                    {
                    }

                    else
                    {

                        s = userDataCount[previousUserData + i];

                        byte bca = (byte)(255 - b);
                        byte bsa = (byte)(255 - sa);

                        // tmp_b is the target value weighted by the incoming alpha. tmp_bg is the
                        // incoming value times 255, and tmp_ga is the incoming alpha times 255.
                        int tmp_b = s * b;
                        int tmp_bg = ba * sa;
                        int tmp_ga = b * sa;

                        // This is the same dodge test with b as the alpha and ba as the colour.
                        // Saturation gives (b*255 + s*(255 - b) + 255) >> 8. The else branch needs
                        // ba < b, so the divisor is at least 1. For ba = 64, b = 255 and s = 64,
                        // it gives 16320 / 191 = 85.
                        s = (byte)(tmp_bg + tmp_b >= tmp_ga
                                    ? tmp_ga + ba * bsa + s * bca + 0xff >> 8
                                    : tmp_b / (255 - (ba << 8) / b) + (ba * bsa + s * bca + 0xff >> 8));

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

                    // The packed int holds the value in its low byte and its alpha in the next
                    // byte. Higher bits are not read.
                    ba = (byte)((optionsPosition) & 0xff);
                    b = (byte)((optionsPosition >> 8) & 0xff);

                    if (firstHandler[activeColor + i] < 255)
                        b = (byte)((b * firstHandler[activeColor + i] + 255) >> 8);

                    if (b == 0)
                    {
                    }

                    else
                    {

                        s = userDataCount[previousUserData + i];

                        byte bca = (byte)(255 - b);
                        byte bsa = (byte)(255 - sa);

                        int tmp_b = s * b;
                        int tmp_bg = ba * sa;
                        int tmp_ga = b * sa;

                        // The formula matches the byte-source form, with the same guarantee that
                        // the divisor is at least 1 in the else branch.
                        s = (byte)(tmp_bg + tmp_b >= tmp_ga
                                    ? tmp_ga + ba * bsa + s * bca + 0xff >> 8
                                    : tmp_b / (255 - (ba << 8) / b) + (ba * bsa + s * bca + 0xff >> 8));


                        // The single result byte replaces the target value at offset + i.
                        userDataCount[previousUserData + i] = s;

                    }

                }

            }

        }

    }

}
