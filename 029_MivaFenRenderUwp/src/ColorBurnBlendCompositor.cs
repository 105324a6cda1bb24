/*
 * Composites source pixels onto destination pixels with a color-burn rule, weighting each pixel by
 * an 8-bit mask. It handles several layouts: packed ARGB ints, RGBA bytes, RGB bytes, gray bytes
 * and gray-alpha byte pairs. Each layout has one overload that reads a per-pixel source buffer and
 * one that takes a single packed color. Every overload walks count pixels from the given offsets,
 * scales the source alpha by the mask, and skips a pixel when its mask or scaled alpha is zero;
 * otherwise it rewrites the destination in place. Channels stay on a 0..255 integer scale,
 * products on a 0..65025 scale, and results are shifted back down by 8 bits.
 */
namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Has no fields, so each call works only on the arrays passed to it.
    /// </summary>
    internal class ColorBurnBlendCompositor : BlendCompositor
    {
        /// <summary>
        /// Packed ARGB ints (alpha in bits 24-31, then red, green, blue) for both source and
        /// destination; dst, src and mask all advance by one element per pixel.
        /// </summary>
        internal override void BlendRgba(int[] dst, int dstOffset, int count, int[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            // sd ends up holding the mask-scaled source alpha, and rA, gA, bA hold the source
            // channels; A, R, G, B start as the destination pixel and are then overwritten with
            // the results.
            byte sd, A, aA, asd, R, rA, G, gA, B, bA;
            int i = 0;

            for (; i < count; i++)
            {
                // A zero mask leaves the destination pixel untouched.
                if (mask[maskOffset + i] != 0)
                {
                    // An arithmetic shift copies the sign bit in when alpha is 128 or more, and
                    // the & 0xFF strips those bits again.
                    sd = (byte)((src[srcOffset + i] >> 24) & 0xFF);

                    rA = (byte)((src[srcOffset + i] >> 16) & 0xFF);
                    gA = (byte)((src[srcOffset + i] >> 8) & 0xFF);
                    bA = (byte)(src[srcOffset + i] & 0xFF);

                    // A full mask of 255 keeps the alpha as is; otherwise alpha*mask is divided by
                    // 256 and rounded up. For example, alpha 255 with mask 128 gives
                    // (32640+255)>>8 = 128. Because of the +255, the result is zero only when the
                    // alpha itself is zero.
                    if (mask[maskOffset + i] < 0xFF)
                    {
                        sd = (byte)((sd * mask[maskOffset + i] + 255) >> 8);
                    }

                    // Given the rounding above, this skips only pixels whose source alpha is zero.
                    if (sd != 0)
                    {
                        //P([Aa+Ra-Aa*Ra])
                        A = (byte)((dst[dstOffset + i] >> 24) & 0xFF);
                        // The destination unpacks the same way as the source, from alpha in the
                        // high byte down to blue.
                        R = (byte)((dst[dstOffset + i] >> 16) & 0xFF);
                        G = (byte)((dst[dstOffset + i] >> 8) & 0xFF);
                        B = (byte)(dst[dstOffset + i] & 0xFF);

                        // aA and asd are 255 minus the destination alpha and 255 minus the scaled
                        // source alpha; they weight the parts where only one layer has coverage.
                        aA = (byte)(255 - A);

                        asd = (byte)(255 - sd);

                        // Cross products on the 0..65025 scale: destination color times source
                        // alpha, source color times destination alpha, and the product of the two
                        // alphas, which the burn test compares against.
                        int sRxasd = R * sd;
                        int sGxasd = G * sd;
                        int sBxasd = B * sd;
                        int sasAxR = rA * A;
                        int sasAxG = gA * A;
                        int sasAxB = bA * A;
                        int sasdxsA = sd * A;

                        // If the combined product does not exceed sd*A, only the two uncovered
                        // terms are kept. Otherwise the excess is divided by the source channel,
                        // so a zero channel takes the first branch. The +255 then >>8 rescales the
                        // result to a byte.
                        R = (byte)((rA == 0 || (sasAxR + sRxasd) <= sasdxsA
                            ? (rA * aA + R * asd)
                            : System.Math.Min(sd * (sasAxR + sRxasd - sasdxsA) / rA + rA * aA + R * asd + 255, 0xffff)) >> 8);

                        // Green uses the same rule as red. A worked case with both pixels opaque
                        // (A = sd = 255, so both complements are 0), destination 200 and source
                        // 128: 200*255 + 128*255 = 83640 exceeds 65025, so the result is
                        // 255*18615/128 = 37084, plus 255 gives 37339, and >>8 gives 145.
                        G = (byte)((gA == 0 || (sasAxG + sGxasd) <= sasdxsA
                            ? (gA * aA + G * asd)
                            : System.Math.Min(sd * (sasAxG + sGxasd - sasdxsA) / gA + gA * aA + G * asd + 255, 0xffff)) >> 8);

                        // Math.Min caps the second branch at 0xffff, so after >>8 that branch
                        // never exceeds 255 before the byte cast.
                        B = (byte)((bA == 0 || (sasAxB + sBxasd) <= sasdxsA
                            ? (bA * aA + B * asd)
                            : System.Math.Min(sd * (sasAxB + sBxasd - sasdxsA) / bA + bA * aA + B * asd + 255, 0xffff)) >> 8);

                        // The result alpha is the union sd + A - sd*A/256, with the product
                        // rounded up by the +255. For example, sd 128 over A 128 gives 256 -
                        // (16639>>8 = 64) = 192.
                        A = (byte)(sd + A - ((sasdxsA + 255) >> 8));


                        // Each part is a single byte, so the shifted values do not overlap and +
                        // acts as a bitwise OR. An alpha of 128 or more lands in the sign bit and
                        // gives a negative int.
                        dst[dstOffset + i] = (A << 24) + (R << 16) + (G << 8) + B;
                    }
                }
            }
        }

        /// <summary>
        /// The same burn, using one packed ARGB color as the source for every pixel. Its color
        /// channels are unpacked once before the loop; its alpha is re-read on each pixel because
        /// the mask scaling overwrites sd.
        /// </summary>
        internal override void BlendRgba(int[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte sd, A, aA, asd, R, G, B;

            byte red = (byte)((color >> 16) & 0xFF);
            byte green = (byte)((color >> 8) & 0xFF);
            byte blue = (byte)(color & 0xFF);

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    sd = (byte)((color >> 24) & 0xFF);

                    if (mask[maskOffset + i] < 0xFF)
                    {
                        sd = (byte)((sd * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (sd != 0)
                    {
                        //P([Aa+Ra-Aa*Ra])

                        A = (byte)((dst[dstOffset + i] >> 24) & 0xFF);
                        R = (byte)((dst[dstOffset + i] >> 16) & 0xFF);
                        G = (byte)((dst[dstOffset + i] >> 8) & 0xFF);
                        B = (byte)(dst[dstOffset + i] & 0xFF);

                        aA = (byte)(255 - A);

                        asd = (byte)(255 - sd);

                        int sRxasd = R * sd;
                        int sGxasd = G * sd;
                        int sBxasd = B * sd;
                        int sasAxR = red * A;
                        int sasAxG = green * A;
                        int sasAxB = blue * A;
                        int sasdxsA = sd * A;

                        // The math matches the buffer overload, with red, green and blue taking
                        // the place of the per-pixel source channels.
                        R = (byte)((red == 0 || (sasAxR + sRxasd) <= sasdxsA
                            ? (red * aA + R * asd)
                            : System.Math.Min(sd * (sasAxR + sRxasd - sasdxsA) / red + red * aA + R * asd + 255, 0xffff)) >> 8);

                        G = (byte)((green == 0 || (sasAxG + sGxasd) <= sasdxsA
                            ? (green * aA + G * asd)
                            : System.Math.Min(sd * (sasAxG + sGxasd - sasdxsA) / green + green * aA + G * asd + 255, 0xffff)) >> 8);

                        B = (byte)((blue == 0 || (sasAxB + sBxasd) <= sasdxsA
                            ? (blue * aA + B * asd)
                            : System.Math.Min(sd * (sasAxB + sBxasd - sasdxsA) / blue + blue * aA + B * asd + 255, 0xffff)) >> 8);

                        A = (byte)(sd + A - ((sasdxsA + 255) >> 8));


                        dst[dstOffset + i] = (A << 24) + (R << 16) + (G << 8) + B;
                    }
                }
            }
        }

        /// <summary>
        /// Four bytes per pixel in R, G, B, A order for both source and destination, so pixel i
        /// starts at offset + 4*i while the mask still advances one byte per pixel.
        /// </summary>
        internal override void BlendRgba(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            byte sd, A, aA, asd, R, rA, G, gA, B, bA;
            int i = 0;

            for (; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    rA = src[srcOffset + 4 * i];
                    gA = src[srcOffset + 4 * i + 1];
                    bA = src[srcOffset + 4 * i + 2];

                    // Alpha is the fourth byte of each source pixel.
                    sd = src[srcOffset + (4 * i) + 3];

                    if (mask[maskOffset + i] < 0xFF)
                    {
                        sd = (byte)((sd * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (sd != 0)
                    {
                        //P([Aa+Ra-Aa*Ra])

                        R = dst[dstOffset + (4 * i)];
                        G = dst[dstOffset + (4 * i) + 1];
                        B = dst[dstOffset + (4 * i) + 2];
                        // Destination alpha is its fourth byte too, and it feeds both the
                        // complement aA and the alpha union below.
                        A = dst[dstOffset + (4 * i) + 3];

                        aA = (byte)(255 - A);

                        asd = (byte)(255 - sd);

                        int sRxasd = R * sd;
                        int sGxasd = G * sd;
                        int sBxasd = B * sd;
                        int sasAxR = rA * A;
                        int sasAxG = gA * A;
                        int sasAxB = bA * A;
                        int sasdxsA = sd * A;

                        R = (byte)((rA == 0 || (sasAxR + sRxasd) <= sasdxsA
                                ? (rA * aA + R * asd)
                                : System.Math.Min(sd * (sasAxR + sRxasd - sasdxsA) / rA + rA * aA + R * asd + 255, 0xffff)) >> 8);

                        G = (byte)((gA == 0 || (sasAxG + sGxasd) <= sasdxsA
                                ? (gA * aA + G * asd)
                                : System.Math.Min(sd * (sasAxG + sGxasd - sasdxsA) / gA + gA * aA + G * asd + 255, 0xffff)) >> 8);

                        B = (byte)((bA == 0 || (sasAxB + sBxasd) <= sasdxsA
                                ? (bA * aA + B * asd)
                                : System.Math.Min(sd * (sasAxB + sBxasd - sasdxsA) / bA + bA * aA + B * asd + 255, 0xffff)) >> 8);

                        A = (byte)(sd + A - ((sasdxsA + 255) >> 8));


                        // The channels are written back in the same R, G, B, A order they were
                        // read.
                        dst[dstOffset + (4 * i)] = R;
                        dst[dstOffset + (4 * i) + 1] = G;
                        dst[dstOffset + (4 * i) + 2] = B;
                        dst[dstOffset + (4 * i) + 3] = A;
                    }
                }
            }
        }

        /// <summary>
        /// A single packed ARGB color (alpha in the top byte) burned into an RGBA byte buffer; the
        /// color channels are unpacked once and the alpha is reloaded for each pixel.
        /// </summary>
        internal override void BlendRgba(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte sd, A, aA, asd, R, G, B;

            byte red = (byte)((color >> 16) & 0xFF);
            byte green = (byte)((color >> 8) & 0xFF);
            byte blue = (byte)(color & 0xFF);

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    sd = (byte)((color >> 24) & 0xFF);

                    if (mask[maskOffset + i] < 0xFF)
                    {
                        sd = (byte)((sd * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (sd != 0)
                    {
                        //P([Aa+Ra-Aa*Ra])

                        R = dst[dstOffset + (4 * i)];
                        G = dst[dstOffset + (4 * i) + 1];
                        B = dst[dstOffset + (4 * i) + 2];
                        A = dst[dstOffset + (4 * i) + 3];

                        aA = (byte)(255 - A);

                        asd = (byte)(255 - sd);

                        int sRxasd = (R * sd);
                        int sGxasd = (G * sd);
                        int sBxasd = (B * sd);
                        int sasAxR = red * A;
                        int sasAxG = green * A;
                        int sasAxB = blue * A;
                        int sasdxsA = sd * A;

                        R = (byte)((red == 0 || (sasAxR + sRxasd) <= sasdxsA
                                ? (red * aA + R * asd)
                                : System.Math.Min(sd * (sasAxR + sRxasd - sasdxsA) / red + red * aA + R * asd + 255, 0xffff)) >> 8);

                        G = (byte)((green == 0 || (sasAxG + sGxasd) <= sasdxsA
                                ? (green * aA + G * asd)
                                : System.Math.Min(sd * (sasAxG + sGxasd - sasdxsA) / green + green * aA + G * asd + 255, 0xffff)) >> 8);

                        B = (byte)((blue == 0 || (sasAxB + sBxasd) <= sasdxsA
                                ? (blue * aA + B * asd)
                                : System.Math.Min(sd * (sasAxB + sBxasd - sasdxsA) / blue + blue * aA + B * asd + 255, 0xffff)) >> 8);

                        A = (byte)(sd + A - ((sasdxsA + 255) >> 8));


                        dst[dstOffset + (4 * i)] = R;
                        dst[dstOffset + (4 * i) + 1] = G;
                        dst[dstOffset + (4 * i) + 2] = B;
                        dst[dstOffset + (4 * i) + 3] = A;
                    }
                }
            }
        }

        /// <summary>
        /// The destination holds three bytes per pixel with no alpha, while the source is four-byte
        /// RGBA, so dst steps by 3*i and src by 4*i. Fixing A at 255 treats the destination as
        /// opaque.
        /// </summary>
        internal override void BlendRgb(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            byte A = 0xFF;
            byte sd, aA, asd, R, rA, G, gA, B, bA;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    rA = src[srcOffset + 4 * i];
                    gA = src[srcOffset + 4 * i + 1];
                    bA = src[srcOffset + 4 * i + 2];
                    sd = src[srcOffset + 4 * i + 3];

                    if (mask[maskOffset + i] < 0xFF)
                    {
                        sd = (byte)((sd * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (sd != 0)
                    {
                        R = dst[dstOffset + (3 * i)];
                        G = dst[dstOffset + (3 * i) + 1];
                        B = dst[dstOffset + (3 * i) + 2];

                        // With A fixed at 255, aA is 0, so the source-only term drops out and sd*A
                        // is just the source alpha on the 0..65025 scale.
                        aA = (byte)(255 - A);

                        asd = (byte)(255 - sd);

                        int sRxasd = R * sd;
                        int sGxasd = G * sd;
                        int sBxasd = B * sd;
                        int sasAxR = rA * A;
                        int sasAxG = gA * A;
                        int sasAxB = bA * A;
                        int sasdxsA = sd * A;

                        // With A at 255, a zero source channel leaves only R*sd on the left, which
                        // cannot exceed sd*255. That case therefore always takes the first branch
                        // and never divides by zero.
                        R = (byte)(((sasAxR + sRxasd) <= sasdxsA
                                ? (rA * aA + R * asd)
                                : sd * (sasAxR + sRxasd - sasdxsA) / rA + rA * aA + R * asd + 255) >> 8);

                        G = (byte)(((sasAxG + sGxasd) <= sasdxsA
                                ? (gA * aA + G * asd)
                                : sd * (sasAxG + sGxasd - sasdxsA) / gA + gA * aA + G * asd + 255) >> 8);

                        B = (byte)(((sasAxB + sBxasd) <= sasdxsA
                                ? (bA * aA + B * asd)
                                : sd * (sasAxB + sBxasd - sasdxsA) / bA + bA * aA + B * asd + 255) >> 8);


                        // Only the three color bytes are written; no alpha is stored.
                        dst[dstOffset + (3 * i)] = R;
                        dst[dstOffset + (3 * i) + 1] = G;
                        dst[dstOffset + (3 * i) + 2] = B;
                    }
                }
            }
        }

        /// <summary>
        /// An RGB destination blended with one packed color. Unlike the other overloads, a partial
        /// mask scales the color's red, green and blue as well as its alpha, each with the same
        /// (x*mask+255)&gt;&gt;8 rounding.
        /// </summary>
        internal override void BlendRgb(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte A = 0xFF, sd, aA, asd, R, rA, G, gA, B, bA;
            byte red = (byte)((color >> 16) & 0xFF);
            byte green = (byte)((color >> 8) & 0xFF);
            byte blue = (byte)(color & 0xFF);

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // The channels and alpha are reloaded from the color on each pixel because the
                    // mask scaling below overwrites them.
                    sd = (byte)((color >> 24) & 0xFF);
                    rA = red;
                    gA = green;
                    bA = blue;

                    if (mask[maskOffset + i] < 0xFF)
                    {
                        rA = (byte)((rA * mask[maskOffset + i] + 255) >> 8);
                        gA = (byte)((gA * mask[maskOffset + i] + 255) >> 8);
                        bA = (byte)((bA * mask[maskOffset + i] + 255) >> 8);

                        sd = (byte)((sd * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (sd != 0)
                    {
                        R = dst[dstOffset + (3 * i)];
                        G = dst[dstOffset + (3 * i) + 1];
                        B = dst[dstOffset + (3 * i) + 2];

                        aA = (byte)(255 - A);

                        asd = (byte)(255 - sd);

                        int sRxasd = (R * sd);
                        int sGxasd = (G * sd);
                        int sBxasd = (B * sd);
                        int sasAxR = rA * A;
                        int sasAxG = gA * A;
                        int sasAxB = bA * A;
                        int sasdxsA = sd * A;

                        R = (byte)(((sasAxR + sRxasd) <= sasdxsA
                                ? (rA * aA + R * asd)
                                : sd * (sasAxR + sRxasd - sasdxsA) / rA + rA * aA + R * asd + 255) >> 8);

                        G = (byte)(((sasAxG + sGxasd) <= sasdxsA
                                ? (gA * aA + G * asd)
                                : sd * (sasAxG + sGxasd - sasdxsA) / gA + gA * aA + G * asd + 255) >> 8);

                        B = (byte)(((sasAxB + sBxasd) <= sasdxsA
                                ? (bA * aA + B * asd)
                                : sd * (sasAxB + sBxasd - sasdxsA) / bA + bA * aA + B * asd + 255) >> 8);


                        dst[dstOffset + (3 * i)] = R;
                        dst[dstOffset + (3 * i) + 1] = G;
                        dst[dstOffset + (3 * i) + 2] = B;
                    }
                }
            }
        }

        /// <summary>
        /// A gray destination of one byte per pixel, blended from a source of two bytes per pixel
        /// (gray, then alpha). The destination is treated as opaque (A = 255) and only its gray
        /// byte is rewritten.
        /// </summary>
        internal override void BlendGray(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            byte A = 0xFF, s, sd, aA, asd, R;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    R = src[srcOffset + 2 * i];
                    sd = src[srcOffset + 2 * i + 1];

                    if (mask[maskOffset + i] < 0xFF)
                    {
                        sd = (byte)((sd * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (sd != 0)
                    {
                        s = dst[dstOffset + i];

                        aA = (byte)(255 - A);

                        asd = (byte)(255 - sd);

                        int sRxasd = s * sd;
                        int sasAxR = R * A;
                        int sasdxsA = sd * A;

                        // This is the single-channel form of the color rule. A zero source gray
                        // takes the first branch because s*sd cannot exceed sd*255, so R is never
                        // reached as a zero divisor.
                        s = (byte)((((sasAxR + sRxasd) <= sasdxsA ?
                                (R * aA + s * asd) :
                                sd * (sasAxR + sRxasd - sasdxsA) / R + R * aA + s * asd + 255) >> 8));

                        dst[dstOffset + i] = s;
                    }
                }
            }
        }

        /// <summary>
        /// The packed gray color holds gray in the low byte and alpha in bits 8-15; it is burned
        /// into an opaque one-byte-per-pixel gray buffer.
        /// </summary>
        internal override void BlendGray(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte A = 0xFF, s, sd, aA, asd;

            byte alpha = (byte)((color >> 8) & 0xFF);
            byte gray = (byte)(color & 0xFF);

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    sd = alpha;

                    if (mask[maskOffset + i] < 0xFF)
                    {
                        sd = (byte)((sd * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (sd != 0)
                    {
                        s = dst[dstOffset + i];

                        aA = (byte)(255 - A);

                        asd = (byte)(255 - sd);

                        int sRxasd = (s * sd);
                        int sasAxR = gray * A;
                        int sasdxsA = sd * A;

                        s = (byte)((((sasAxR + sRxasd) <= sasdxsA ?
                                (gray * aA + s * asd) :
                                sd * (sasAxR + sRxasd - sasdxsA) / gray + gray * aA + s * asd + 255) >> 8));

                        dst[dstOffset + i] = s;
                    }
                }
            }
        }

        /// <summary>
        /// Source and destination both use two bytes per pixel (gray, then alpha). Unlike
        /// BlendGray, the destination alpha takes part in the math and is updated to the union of
        /// both alphas.
        /// </summary>
        internal override void BlendGrayAlpha(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            byte A, s, sd, aA, asd, R;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    R = src[srcOffset + 2 * i];
                    sd = src[srcOffset + 2 * i + 1];

                    if (mask[maskOffset + i] < 0xFF)
                    {
                        sd = (byte)((sd * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (sd != 0)
                    {
                        //P([Aa+Ra-Aa*Ra])
                        s = dst[dstOffset + 2 * i];
                        A = dst[dstOffset + 2 * i + 1];

                        aA = (byte)(255 - A);

                        asd = (byte)(255 - sd);

                        int sRxasd = (s * sd);
                        int sasAxR = R * A;
                        int sasdxsA = sd * A;

                        // Here A can be below 255, so a zero source gray is tested before it could
                        // become a divisor, and Math.Min keeps the second branch within 0..255
                        // after the shift.
                        s = (byte)(((R == 0 || (sasAxR + sRxasd) <= sasdxsA ?
                                (R * aA + s * asd) :
                                System.Math.Min(sd * (sasAxR + sRxasd - sasdxsA) / R + R * aA + s * asd + 255, 0xffff)) >> 8));

                        A = (byte)(sd + A - ((sasdxsA + 255) >> 8));

                        dst[dstOffset + 2 * i] = s;
                        dst[dstOffset + 2 * i + 1] = A;
                    }
                }
            }
        }

        /// <summary>
        /// A packed gray color (gray in the low byte, alpha in bits 8-15) burned into a gray-alpha
        /// buffer; both bytes of each touched pixel are updated.
        /// </summary>
        internal override void BlendGrayAlpha(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte A, s, sd, aA, asd;

            byte alpha = (byte)((color >> 8) & 0xFF);
            byte gray = (byte)(color & 0xFF);

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    sd = alpha;

                    if (mask[maskOffset + i] < 0xFF)
                    {
                        sd = (byte)((sd * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (sd != 0)
                    {
                        //P([Aa+Ra-Aa*Ra])
                        s = dst[dstOffset + 2 * i];
                        A = dst[dstOffset + 2 * i + 1];

                        aA = (byte)(255 - A);

                        asd = (byte)(255 - sd);

                        int sRxasd = (s * sd);
                        int sasAxR = gray * A;
                        int sasdxsA = sd * A;

                        s = (byte)(((gray == 0 || (sasAxR + sRxasd) <= sasdxsA ?
                                (gray * aA + s * asd) :
                                System.Math.Min(sd * (sasAxR + sRxasd - sasdxsA) / gray + gray * aA + s * asd + 255, 0xffff)) >> 8));

                        // The destination alpha grows to the union of the scaled color alpha and
                        // the old alpha, as in the buffer overload.
                        A = (byte)(sd + A - ((sasdxsA + 255) >> 8));

                        dst[dstOffset + 2 * i] = s;
                        dst[dstOffset + 2 * i + 1] = A;
                    }
                }
            }
        }
    }
}
