/*
 * Blends a run of count pixels onto a destination buffer in place using the color-burn formula in
 * premultiplied integer form. The source is either a per-pixel buffer or one packed color, and an
 * 8-bit mask scales source alpha per pixel. The overloads differ only in pixel layout: packed ARGB
 * ints, 4-byte RGBA, 3-byte RGB over an opaque target, 1-byte gray over an opaque target, and
 * 2-byte gray plus alpha. Pixels whose mask or scaled alpha is zero are skipped and left
 * unchanged. All state lives in locals, so calls share nothing and can run in any order.
 */
namespace SeldaZo
{
    /// <summary>
    /// Each override reads a destination pixel, computes the blend, and writes the result back to
    /// the same slots. The arrays must be long enough for offset plus count pixels in their layout;
    /// otherwise the runtime throws IndexOutOfRangeException partway through, after earlier pixels
    /// have already been written.
    /// </summary>
    internal class StreamContext : DockingPaneConverter
    {
        /// <summary>
        /// Per-pixel variant for packed ARGB ints in both source and destination. Alpha is in bits
        /// 24 to 31, red in 16 to 23, green in 8 to 15 and blue in 0 to 7. The mask holds one byte
        /// per pixel and is indexed in step with the pixel index i.
        /// </summary>
        internal override void UpdateTextFile(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // kBackgroundColor holds the destination alpha, not a color; the kColor fields hold
            // the source channels; the currentColor fields first hold the destination channels and
            // are then overwritten with the blended result.
            byte kBackgroundColor, currentColorB, currentColorG, currentColorR, kColorA, kColorR, kColorG, kColorB;
            //RowsLoop
            for (int i = 0; i < count; i++)
            {
                //TestAlpha
                if (mask[maskOffset + i] != 0)
                {
                    // Channels are taken by shift and mask, so the sign of the int does not
                    // matter: a pixel with alpha 255 is negative as an int but still unpacks to
                    // 255.
                    kColorA = (byte)(source[sourceOffset + i] >> 24 & 255);
                    kColorR = (byte)(source[sourceOffset + i] >> 16 & 255);
                    kColorG = (byte)(source[sourceOffset + i] >> 8 & 255);
                    kColorB = (byte)(source[sourceOffset + i] & 255);

                    //ChangeAlpha
                    if (mask[maskOffset + i] < 255)
                    {
                        // Scales source alpha by coverage as (a * m + 255) >> 8, an approximation
                        // of a * m / 255. For example, alpha 200 and mask 128 give (25600 + 255)
                        // >> 8 = 100. Because of the +255 bias, any nonzero alpha times a nonzero
                        // mask yields at least 1, so only a zero source alpha reaches the skip
                        // below.
                        kColorA = (byte)(kColorA * mask[maskOffset + i] + 255 >> 8);
                    }

                    //TestAlpha
                    if (kColorA != 0)
                    {
                        // The destination is read only after the source alpha is known to be
                        // nonzero, so fully transparent pixels cost no destination access.
                        kBackgroundColor = (byte)(destination[destinationOffset + i] >> 24 & 255);
                        currentColorR = (byte)(destination[destinationOffset + i] >> 16 & 255);
                        currentColorG = (byte)(destination[destinationOffset + i] >> 8 & 255);
                        currentColorB = (byte)(destination[destinationOffset + i] & 255);

                        // The 255 - x complements stand for 1 - alpha on the 0..255 scale. They
                        // weight the parts of each layer not covered by the other.
                        byte inverseDestAlpha = (byte)(255 - kBackgroundColor);
                        byte inverseSourceAlpha = (byte)(255 - kColorA);
                        // Every product here is at most 255 * 255 = 65025, so the sums in the
                        // blend fit easily in an int. Scaled terms are destination color times
                        // source alpha; weighted terms are source color times destination alpha.
                        int scaledR = currentColorR * kColorA;
                        int scaledG = currentColorG * kColorA;
                        int scaledB = currentColorB * kColorA;
                        int weightedR = kColorR * kBackgroundColor;
                        int weightedG = kColorG * kBackgroundColor;
                        int weightedB = kColorB * kBackgroundColor;
                        int alphaProduct = kColorA * kBackgroundColor;
                        // When Sc*Da + Dc*Sa <= Sa*Da, the burn term is zero and the result is
                        // just Sc*(1-Da) + Dc*(1-Sa). Otherwise Sa*(Sc*Da + Dc*Sa - Sa*Da)/Sc is
                        // added, plus a 255 rounding bias. The kColorR == 0 test keeps the
                        // division from running with a zero divisor. Math.Min caps the sum at
                        // 0xffff, so the >> 8 result fits a byte. Example with Sa = Da = 255, Sc =
                        // 200, Dc = 100: 76500 > 65025, so 255 * 11475 / 200 = 14630, plus 255
                        // gives 14885, and 14885 >> 8 = 58.
                        currentColorR = (byte)((kColorR == 0 || weightedR + scaledR <= alphaProduct ? kColorR * inverseDestAlpha + currentColorR * inverseSourceAlpha : System.Math.Min(kColorA * (weightedR + scaledR - alphaProduct) / kColorR + kColorR * inverseDestAlpha + currentColorR * inverseSourceAlpha + 255, 0xffff)) >> 8);
                        // Same formula for green; each channel is blended independently, using
                        // only the shared alpha terms.
                        currentColorG = (byte)((kColorG == 0 || weightedG + scaledG <= alphaProduct ? kColorG * inverseDestAlpha + currentColorG * inverseSourceAlpha : System.Math.Min(kColorA * (weightedG + scaledG - alphaProduct) / kColorG + kColorG * inverseDestAlpha + currentColorG * inverseSourceAlpha + 255, 0xffff)) >> 8);
                        // Same formula for blue. The alpha update comes after all three channels
                        // because they still need the old destination alpha in kBackgroundColor.
                        currentColorB = (byte)((kColorB == 0 || weightedB + scaledB <= alphaProduct ? kColorB * inverseDestAlpha + currentColorB * inverseSourceAlpha : System.Math.Min(kColorA * (weightedB + scaledB - alphaProduct) / kColorB + kColorB * inverseDestAlpha + currentColorB * inverseSourceAlpha + 255, 0xffff)) >> 8);
                        // Union alpha Sa + Da - Sa*Da/255, with the product rounded by the same
                        // +255 >> 8 scheme. For example, Sa = Da = 128 gives 16639 >> 8 = 64, so
                        // the result is 128 + 128 - 64 = 192. The result never exceeds 255.
                        kBackgroundColor = (byte)(kColorA + kBackgroundColor - (kColorA * kBackgroundColor + 255 >> 8));
                        // Each field is at most 255 and the shifts do not overlap, so addition
                        // packs the pixel exactly as a bitwise OR would. An alpha of 128 or more
                        // sets the int's sign bit, which is the intended bit pattern.
                        destination[destinationOffset + i] = (kBackgroundColor << 24) + (currentColorR << 16) + (currentColorG << 8) + currentColorB;
                    }
                }
            }
        }

        /// <summary>
        /// Single-color variant for packed ARGB destinations. The color uses the same ARGB layout.
        /// Its RGB channels do not change across the run, so they are unpacked once before the
        /// loop.
        /// </summary>
        internal override void UpdateTextFile(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            // These hold per-pixel values: the destination channels and alpha, and the source
            // alpha after the mask is applied.
            byte kBackgroundColor, currentColorB, currentColorG, currentColorR, kColorA;
            byte kColorR = (byte)(color >> 16 & 255);
            byte kColorG = (byte)(color >> 8 & 255);
            byte kColorB = (byte)(color & 255);
            //RowsLoop
            for (int i = 0; i < count; i++)
            {
                //TestAlpha
                if (mask[maskOffset + i] != 0)
                {
                    // Alpha is reloaded from color on every pixel because the mask step below
                    // overwrites kColorA. Reusing it would compound the previous pixel's coverage.
                    kColorA = (byte)(color >> 24 & 255);
                    //ChangeAlpha
                    if (mask[maskOffset + i] < 255)
                    {
                        kColorA = (byte)(kColorA * mask[maskOffset + i] + 255 >> 8);
                    }

                    //TestAlpha
                    if (kColorA != 0)
                    {
                        // The destination unpacking and the blend below match the per-pixel ARGB
                        // overload exactly; only the source of the color differs.
                        kBackgroundColor = (byte)(destination[destinationOffset + i] >> 24 & 255);
                        currentColorR = (byte)(destination[destinationOffset + i] >> 16 & 255);
                        currentColorG = (byte)(destination[destinationOffset + i] >> 8 & 255);
                        currentColorB = (byte)(destination[destinationOffset + i] & 255);

                        byte inverseDestAlpha = (byte)(255 - kBackgroundColor);
                        byte inverseSourceAlpha = (byte)(255 - kColorA);
                        int scaledR = currentColorR * kColorA;
                        int scaledG = currentColorG * kColorA;
                        int scaledB = currentColorB * kColorA;
                        int weightedR = kColorR * kBackgroundColor;
                        int weightedG = kColorG * kBackgroundColor;
                        int weightedB = kColorB * kBackgroundColor;
                        int alphaProduct = kColorA * kBackgroundColor;
                        // Same color-burn branch and clamp as in the per-pixel version. With a
                        // constant color, kColorR == 0 holds for the whole run, so every pixel
                        // takes the first branch for that channel.
                        currentColorR = (byte)((kColorR == 0 || weightedR + scaledR <= alphaProduct ? kColorR * inverseDestAlpha + currentColorR * inverseSourceAlpha : System.Math.Min(kColorA * (weightedR + scaledR - alphaProduct) / kColorR + kColorR * inverseDestAlpha + currentColorR * inverseSourceAlpha + 255, 0xffff)) >> 8);
                        currentColorG = (byte)((kColorG == 0 || weightedG + scaledG <= alphaProduct ? kColorG * inverseDestAlpha + currentColorG * inverseSourceAlpha : System.Math.Min(kColorA * (weightedG + scaledG - alphaProduct) / kColorG + kColorG * inverseDestAlpha + currentColorG * inverseSourceAlpha + 255, 0xffff)) >> 8);
                        currentColorB = (byte)((kColorB == 0 || weightedB + scaledB <= alphaProduct ? kColorB * inverseDestAlpha + currentColorB * inverseSourceAlpha : System.Math.Min(kColorA * (weightedB + scaledB - alphaProduct) / kColorB + kColorB * inverseDestAlpha + currentColorB * inverseSourceAlpha + 255, 0xffff)) >> 8);
                        // Union alpha, computed after the color channels have used the old
                        // destination alpha.
                        kBackgroundColor = (byte)(kColorA + kBackgroundColor - (kColorA * kBackgroundColor + 255 >> 8));
                        // Packs the result back into ARGB, the same layout it was read from.
                        destination[destinationOffset + i] = (kBackgroundColor << 24) + (currentColorR << 16) + (currentColorG << 8) + currentColorB;
                    }
                }
            }
        }

        /// <summary>
        /// Per-pixel variant for byte buffers with 4 bytes per pixel in R, G, B, A order in both
        /// source and destination. Pixel i starts at offset + 4 * i, while the mask still advances
        /// one byte per pixel.
        /// </summary>
        internal override void UpdateTextFile(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte kBackgroundColor, currentColorB, currentColorG, currentColorR, kColorA, kColorR, kColorG, kColorB;

            //RowsLoop
            for (int i = 0; i < count; i++)
            {
                //TestAlpha
                if (mask[maskOffset + i] != 0)
                {
                    // Source channels are read directly from their bytes, so no unpacking is
                    // needed. Alpha is the fourth byte of each pixel.
                    kColorR = source[sourceOffset + 4 * i];
                    kColorG = source[sourceOffset + 4 * i + 1];
                    kColorB = source[sourceOffset + 4 * i + 2];
                    kColorA = source[sourceOffset + 4 * i + 3];

                    //ChangeAlpha
                    if (mask[maskOffset + i] < 255)
                    {
                        // Same coverage scaling as the ARGB overloads: (a * m + 255) >> 8.
                        kColorA = (byte)(kColorA * mask[maskOffset + i] + 255 >> 8);
                    }

                    //TestAlpha
                    if (kColorA != 0)
                    {
                        currentColorR = destination[destinationOffset + 4 * i];
                        currentColorG = destination[destinationOffset + 4 * i + 1];
                        currentColorB = destination[destinationOffset + 4 * i + 2];
                        // The destination alpha is also the fourth byte; it feeds every channel's
                        // blend before being replaced.
                        kBackgroundColor = destination[destinationOffset + 4 * i + 3];

                        byte inverseDestAlpha = (byte)(255 - kBackgroundColor);
                        byte inverseSourceAlpha = (byte)(255 - kColorA);
                        int scaledR = currentColorR * kColorA;
                        int scaledG = currentColorG * kColorA;
                        int scaledB = currentColorB * kColorA;
                        int weightedR = kColorR * kBackgroundColor;
                        int weightedG = kColorG * kBackgroundColor;
                        int weightedB = kColorB * kBackgroundColor;
                        int alphaProduct = kColorA * kBackgroundColor;
                        // Same color-burn computation with division guard and 0xffff clamp; only
                        // the storage layout differs from the int overloads.
                        currentColorR = (byte)((kColorR == 0 || weightedR + scaledR <= alphaProduct ? kColorR * inverseDestAlpha + currentColorR * inverseSourceAlpha : System.Math.Min(kColorA * (weightedR + scaledR - alphaProduct) / kColorR + kColorR * inverseDestAlpha + currentColorR * inverseSourceAlpha + 255, 0xffff)) >> 8);
                        currentColorG = (byte)((kColorG == 0 || weightedG + scaledG <= alphaProduct ? kColorG * inverseDestAlpha + currentColorG * inverseSourceAlpha : System.Math.Min(kColorA * (weightedG + scaledG - alphaProduct) / kColorG + kColorG * inverseDestAlpha + currentColorG * inverseSourceAlpha + 255, 0xffff)) >> 8);
                        currentColorB = (byte)((kColorB == 0 || weightedB + scaledB <= alphaProduct ? kColorB * inverseDestAlpha + currentColorB * inverseSourceAlpha : System.Math.Min(kColorA * (weightedB + scaledB - alphaProduct) / kColorB + kColorB * inverseDestAlpha + currentColorB * inverseSourceAlpha + 255, 0xffff)) >> 8);
                        // Union alpha, written last so the channel formulas above see the original
                        // destination alpha.
                        kBackgroundColor = (byte)(kColorA + kBackgroundColor - (kColorA * kBackgroundColor + 255 >> 8));
                        // The four bytes are written back to the same positions they were read
                        // from, keeping the R, G, B, A order.
                        destination[destinationOffset + 4 * i] = currentColorR;
                        destination[destinationOffset + 4 * i + 1] = currentColorG;
                        destination[destinationOffset + 4 * i + 2] = currentColorB;
                        destination[destinationOffset + 4 * i + 3] = kBackgroundColor;
                    }
                }
            }
        }

        /// <summary>
        /// Single packed ARGB color blended into a 4-byte RGBA byte buffer. The color's red in bits
        /// 16 to 23 lands in byte 0 and its alpha in bits 24 to 31 lands in byte 3.
        /// </summary>
        internal override void UpdateTextFile(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte kBackgroundColor, currentColorB, currentColorG, currentColorR, kColorA;
            byte kColorR = (byte)(color >> 16 & 255);
            byte kColorG = (byte)(color >> 8 & 255);
            byte kColorB = (byte)(color & 255);

            //RowsLoop
            for (int i = 0; i < count; i++)
            {
                //TestAlpha
                if (mask[maskOffset + i] != 0)
                {
                    // Reloaded per pixel for the same reason as in the int overload: the mask step
                    // modifies kColorA.
                    kColorA = (byte)(color >> 24 & 255);
                    //ChangeAlpha
                    if (mask[maskOffset + i] < 255)
                    {
                        kColorA = (byte)(kColorA * mask[maskOffset + i] + 255 >> 8);
                    }
                    //TestAlpha
                    if (kColorA != 0)
                    {
                        // Destination read in R, G, B, A byte order, matching the per-pixel RGBA
                        // overload.
                        currentColorR = destination[destinationOffset + 4 * i];
                        currentColorG = destination[destinationOffset + 4 * i + 1];
                        currentColorB = destination[destinationOffset + 4 * i + 2];
                        kBackgroundColor = destination[destinationOffset + 4 * i + 3];

                        byte inverseDestAlpha = (byte)(255 - kBackgroundColor);
                        byte inverseSourceAlpha = (byte)(255 - kColorA);
                        int scaledR = currentColorR * kColorA;
                        int scaledG = currentColorG * kColorA;
                        int scaledB = currentColorB * kColorA;
                        int weightedR = kColorR * kBackgroundColor;
                        int weightedG = kColorG * kBackgroundColor;
                        int weightedB = kColorB * kBackgroundColor;
                        int alphaProduct = kColorA * kBackgroundColor;
                        // Same guarded and clamped color-burn formula as every overload whose
                        // destination stores alpha.
                        currentColorR = (byte)((kColorR == 0 || weightedR + scaledR <= alphaProduct ? kColorR * inverseDestAlpha + currentColorR * inverseSourceAlpha : System.Math.Min(kColorA * (weightedR + scaledR - alphaProduct) / kColorR + kColorR * inverseDestAlpha + currentColorR * inverseSourceAlpha + 255, 0xffff)) >> 8);
                        currentColorG = (byte)((kColorG == 0 || weightedG + scaledG <= alphaProduct ? kColorG * inverseDestAlpha + currentColorG * inverseSourceAlpha : System.Math.Min(kColorA * (weightedG + scaledG - alphaProduct) / kColorG + kColorG * inverseDestAlpha + currentColorG * inverseSourceAlpha + 255, 0xffff)) >> 8);
                        currentColorB = (byte)((kColorB == 0 || weightedB + scaledB <= alphaProduct ? kColorB * inverseDestAlpha + currentColorB * inverseSourceAlpha : System.Math.Min(kColorA * (weightedB + scaledB - alphaProduct) / kColorB + kColorB * inverseDestAlpha + currentColorB * inverseSourceAlpha + 255, 0xffff)) >> 8);
                        // Union alpha, stored below as byte 3 of the pixel.
                        kBackgroundColor = (byte)(kColorA + kBackgroundColor - (kColorA * kBackgroundColor + 255 >> 8));
                        destination[destinationOffset + 4 * i] = currentColorR;
                        destination[destinationOffset + 4 * i + 1] = currentColorG;
                        destination[destinationOffset + 4 * i + 2] = currentColorB;
                        destination[destinationOffset + 4 * i + 3] = kBackgroundColor;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a 4-byte RGBA source onto a 3-byte RGB destination with no alpha channel. Pixel i
        /// reads source bytes at 4 * i and destination bytes at 3 * i. The destination is treated
        /// as fully opaque, so no alpha is read or written.
        /// </summary>
        internal override void AddOutline(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // Destination alpha is fixed at 255 for the whole run. This makes inverseDestAlpha
            // zero, so the Sc*(1-Da) term contributes nothing and alphaProduct becomes 255 * Sa.
            byte kBackgroundColor = (byte)255;

            byte currentColorB, currentColorG, currentColorR, kColorA, kColorR, kColorG, kColorB;
            //RowsLoop
            for (int i = 0; i < count; i++)
            {
                //TestAlpha
                if (mask[maskOffset + i] != 0)
                {
                    kColorR = source[sourceOffset + 4 * i];
                    kColorG = source[sourceOffset + 4 * i + 1];
                    kColorB = source[sourceOffset + 4 * i + 2];
                    kColorA = source[sourceOffset + 4 * i + 3];
                    //ChangeAlpha
                    if (mask[maskOffset + i] < 255)
                    {
                        kColorA = (byte)(kColorA * mask[maskOffset + i] + 255 >> 8);
                    }
                    //TestAlpha
                    if (kColorA != 0)
                    {
                        // Only three bytes per destination pixel are read; the stride of 3 must
                        // match the buffer's layout.
                        currentColorR = destination[destinationOffset + 3 * i];
                        currentColorG = destination[destinationOffset + 3 * i + 1];
                        currentColorB = destination[destinationOffset + 3 * i + 2];

                        byte inverseDestAlpha = (byte)(255 - kBackgroundColor);
                        byte inverseSourceAlpha = (byte)(255 - kColorA);
                        int scaledR = currentColorR * kColorA;
                        int scaledG = currentColorG * kColorA;
                        int scaledB = currentColorB * kColorA;
                        int weightedR = kColorR * kBackgroundColor;
                        int weightedG = kColorG * kBackgroundColor;
                        int weightedB = kColorB * kBackgroundColor;
                        int alphaProduct = kColorA * kBackgroundColor;
                        // Compared with the alpha-carrying overloads, the zero test and clamp are
                        // absent, and with Da fixed at 255 neither is reached. If Sc is 0,
                        // weighted is 0 and scaled is at most 255 * Sa, which equals alphaProduct,
                        // so the first branch is taken. In the second branch the quotient is at
                        // most 255 * Sa, so the sum is at most 65025 + 255 = 65280, and 65280 >> 8
                        // = 255.
                        currentColorR = (byte)((weightedR + scaledR <= alphaProduct ? kColorR * inverseDestAlpha + currentColorR * inverseSourceAlpha : kColorA * (weightedR + scaledR - alphaProduct) / kColorR + kColorR * inverseDestAlpha + currentColorR * inverseSourceAlpha + 255) >> 8);
                        currentColorG = (byte)((weightedG + scaledG <= alphaProduct ? kColorG * inverseDestAlpha + currentColorG * inverseSourceAlpha : kColorA * (weightedG + scaledG - alphaProduct) / kColorG + kColorG * inverseDestAlpha + currentColorG * inverseSourceAlpha + 255) >> 8);
                        currentColorB = (byte)((weightedB + scaledB <= alphaProduct ? kColorB * inverseDestAlpha + currentColorB * inverseSourceAlpha : kColorA * (weightedB + scaledB - alphaProduct) / kColorB + kColorB * inverseDestAlpha + currentColorB * inverseSourceAlpha + 255) >> 8);
                        // Only RGB is written back; an opaque destination stays opaque, so there
                        // is no alpha to update.
                        destination[destinationOffset + 3 * i] = currentColorR;
                        destination[destinationOffset + 3 * i + 1] = currentColorG;
                        destination[destinationOffset + 3 * i + 2] = currentColorB;
                    }
                }
            }
        }

        /// <summary>
        /// Single packed ARGB color blended onto a 3-byte RGB opaque destination. Unlike the other
        /// single-color overloads, partial coverage scales the color's RGB channels as well as its
        /// alpha.
        /// </summary>
        internal override void AddOutline(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            // Fixed opaque destination alpha, with the same consequences as in the per-pixel RGB
            // overload: no Sc*(1-Da) term and no alpha output.
            byte kBackgroundColor = (byte)255;
            byte currentColorB, currentColorG, currentColorR, kColorA;
            // The unscaled color channels are kept here so each pixel can start from them before
            // the mask scales its own copies.
            byte kBackgroundR = (byte)(color >> 16 & 255);
            byte kBackgroundG = (byte)(color >> 8 & 255);
            byte kBackgroundB = (byte)(color & 255);

            //RowsLoop
            for (int i = 0; i < count; i++)
            {
                //TestAlpha
                if (mask[maskOffset + i] != 0)
                {
                    // Per-pixel copies, so mask scaling on one pixel does not carry into the next.
                    byte kColorR = kBackgroundR;
                    byte kColorG = kBackgroundG;
                    byte kColorB = kBackgroundB;
                    kColorA = (byte)(color >> 24 & 255);
                    //ChangeAlpha
                    if (mask[maskOffset + i] < 255)
                    {
                        // Each channel is scaled by the same (c * m + 255) >> 8 rule as alpha. For
                        // example, red 200 with mask 128 becomes 100. A scaled channel can reach 0
                        // only when its original value is 0, since a nonzero channel times a
                        // nonzero mask gives at least 1.
                        kColorR = (byte)(kColorR * mask[maskOffset + i] + 255 >> 8);
                        kColorG = (byte)(kColorG * mask[maskOffset + i] + 255 >> 8);
                        kColorB = (byte)(kColorB * mask[maskOffset + i] + 255 >> 8);
                        kColorA = (byte)(kColorA * mask[maskOffset + i] + 255 >> 8);
                    }

                    //TestAlpha
                    if (kColorA != 0)
                    {
                        // Three-byte destination stride, as in the per-pixel RGB overload.
                        currentColorR = destination[destinationOffset + 3 * i];
                        currentColorG = destination[destinationOffset + 3 * i + 1];
                        currentColorB = destination[destinationOffset + 3 * i + 2];

                        byte inverseDestAlpha = (byte)(255 - kBackgroundColor);
                        byte inverseSourceAlpha = (byte)(255 - kColorA);
                        int scaledR = currentColorR * kColorA;
                        int scaledG = currentColorG * kColorA;
                        int scaledB = currentColorB * kColorA;
                        int weightedR = kColorR * kBackgroundColor;
                        int weightedG = kColorG * kBackgroundColor;
                        int weightedB = kColorB * kBackgroundColor;
                        int alphaProduct = kColorA * kBackgroundColor;
                        // The bound argument above still holds with scaled channels. With Da at
                        // 255, a zero scaled channel always takes the first branch and the sum
                        // cannot exceed 65280, so no guard or clamp is needed.
                        currentColorR = (byte)((weightedR + scaledR <= alphaProduct ? kColorR * inverseDestAlpha + currentColorR * inverseSourceAlpha : kColorA * (weightedR + scaledR - alphaProduct) / kColorR + kColorR * inverseDestAlpha + currentColorR * inverseSourceAlpha + 255) >> 8);
                        currentColorG = (byte)((weightedG + scaledG <= alphaProduct ? kColorG * inverseDestAlpha + currentColorG * inverseSourceAlpha : kColorA * (weightedG + scaledG - alphaProduct) / kColorG + kColorG * inverseDestAlpha + currentColorG * inverseSourceAlpha + 255) >> 8);
                        currentColorB = (byte)((weightedB + scaledB <= alphaProduct ? kColorB * inverseDestAlpha + currentColorB * inverseSourceAlpha : kColorA * (weightedB + scaledB - alphaProduct) / kColorB + kColorB * inverseDestAlpha + currentColorB * inverseSourceAlpha + 255) >> 8);
                        destination[destinationOffset + 3 * i] = currentColorR;
                        destination[destinationOffset + 3 * i + 1] = currentColorG;
                        destination[destinationOffset + 3 * i + 2] = currentColorB;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a 2-byte gray-plus-alpha source onto a 1-byte gray destination treated as opaque.
        /// The source advances 2 bytes per pixel, while the destination and mask advance 1.
        /// </summary>
        internal override void ListVector(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // Fixed destination alpha of 255, so inverseDestAlpha is zero and only the destination
            // gray is read and written.
            byte kBackgroundColor = (byte)255;
            byte currentGray, kColorGray, kColorA;

            //RowsLoop
            for (int i = 0; i < count; i++)
            {
                //TestAlpha
                if (mask[maskOffset + i] != 0)
                {
                    // Byte 2 * i is the gray value and byte 2 * i + 1 is its alpha.
                    kColorGray = source[sourceOffset + 2 * i];
                    kColorA = source[sourceOffset + 2 * i + 1];
                    //ChangeAlpha
                    if (mask[maskOffset + i] < 255)
                    {
                        // Coverage scaling identical to the color overloads.
                        kColorA = (byte)(kColorA * mask[maskOffset + i] + 255 >> 8);
                    }

                    //TestAlpha
                    if (kColorA != 0)
                    {
                        // One byte per destination pixel; there is no alpha to read because it is
                        // fixed at 255 above.
                        currentGray = destination[destinationOffset + i];
                        byte inverseDestAlpha = (byte)(255 - kBackgroundColor);
                        byte inverseSourceAlpha = (byte)(255 - kColorA);
                        int scaledGray = currentGray * kColorA;
                        int weightedGray = kColorGray * kBackgroundColor;
                        int alphaProduct = kColorA * kBackgroundColor;
                        // Single-channel color burn. Because Da is 255, a zero source gray always
                        // takes the first branch and the sum stays within 65280, so the result
                        // fits a byte without a guard. For example, Sa = 255, gray 50 over 100
                        // gives 12750 + 25500 <= 65025, so the result is 0.
                        currentGray = (byte)((weightedGray + scaledGray <= alphaProduct ? kColorGray * inverseDestAlpha + currentGray * inverseSourceAlpha : kColorA * (weightedGray + scaledGray - alphaProduct) / kColorGray + kColorGray * inverseDestAlpha + currentGray * inverseSourceAlpha + 255) >> 8);
                        // Only gray is stored; the opaque destination has no alpha byte.
                        destination[destinationOffset + i] = currentGray;
                    }
                }
            }
        }

        /// <summary>
        /// Single-color version of the opaque gray blend. The color is read as gray in bits 0 to 7
        /// and alpha in bits 8 to 15; higher bits are ignored.
        /// </summary>
        internal override void ListVector(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            // Opaque destination alpha, as in the per-pixel gray overload.
            byte kBackgroundColor = (byte)255;
            byte currentGray;
            byte kAlpha = (byte)(color >> 8 & 255);
            byte kColorGray = (byte)(color & 255);
            //RowsLoop
            for (int i = 0; i < count; i++)
            {
                //TestAlpha
                if (mask[maskOffset + i] != 0)
                {
                    // Starts from the unscaled alpha each pixel so coverage from earlier pixels
                    // does not accumulate.
                    byte kColorA = kAlpha;
                    //ChangeAlpha
                    if (mask[maskOffset + i] < 255)
                    {
                        kColorA = (byte)(kColorA * mask[maskOffset + i] + 255 >> 8);
                    }

                    //TestAlpha
                    if (kColorA != 0)
                    {
                        // Single-byte destination gray, blended with the constant gray below.
                        currentGray = destination[destinationOffset + i];
                        byte inverseDestAlpha = (byte)(255 - kBackgroundColor);
                        byte inverseSourceAlpha = (byte)(255 - kColorA);
                        int scaledGray = currentGray * kColorA;
                        int weightedGray = kColorGray * kBackgroundColor;
                        int alphaProduct = kColorA * kBackgroundColor;
                        // Same unguarded single-channel formula as the per-pixel gray overload;
                        // the fixed Da of 255 keeps it in range.
                        currentGray = (byte)((weightedGray + scaledGray <= alphaProduct ? kColorGray * inverseDestAlpha + currentGray * inverseSourceAlpha : kColorA * (weightedGray + scaledGray - alphaProduct) / kColorGray + kColorGray * inverseDestAlpha + currentGray * inverseSourceAlpha + 255) >> 8);
                        destination[destinationOffset + i] = currentGray;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a 2-byte gray-plus-alpha source onto a 2-byte gray-plus-alpha destination. Both
        /// buffers advance 2 bytes per pixel and the mask advances 1. Because destination alpha
        /// varies here, the zero guard and clamp are back.
        /// </summary>
        internal override void RebuildOptions(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte kBackgroundColor, currentGray, kColorGray, kColorA;

            //RowsLoop
            for (int i = 0; i < count; i++)
            {
                //TestAlpha
                if (mask[maskOffset + i] != 0)
                {
                    // Gray in the even byte and alpha in the odd byte, matching the destination
                    // layout.
                    kColorGray = source[sourceOffset + 2 * i];
                    kColorA = source[sourceOffset + 2 * i + 1];
                    //ChangeAlpha
                    if (mask[maskOffset + i] < 255)
                    {
                        // Same coverage scaling used throughout: (a * m + 255) >> 8.
                        kColorA = (byte)(kColorA * mask[maskOffset + i] + 255 >> 8);
                    }

                    //TestAlpha
                    if (kColorA != 0)
                    {
                        // The destination's own alpha replaces the fixed 255 used by the opaque
                        // gray overloads, so the Sc*(1-Da) term now contributes.
                        currentGray = destination[destinationOffset + 2 * i];
                        kBackgroundColor = destination[destinationOffset + 2 * i + 1];

                        byte inverseDestAlpha = (byte)(255 - kBackgroundColor);
                        byte inverseSourceAlpha = (byte)(255 - kColorA);
                        int scaledGray = currentGray * kColorA;
                        int weightedGray = kColorGray * kBackgroundColor;
                        int alphaProduct = kColorA * kBackgroundColor;
                        // Guarded and clamped single-channel color burn, identical in shape to the
                        // RGB channel formulas of the alpha-carrying overloads.
                        currentGray = (byte)((kColorGray == 0 || weightedGray + scaledGray <= alphaProduct ? kColorGray * inverseDestAlpha + currentGray * inverseSourceAlpha : System.Math.Min(kColorA * (weightedGray + scaledGray - alphaProduct) / kColorGray + kColorGray * inverseDestAlpha + currentGray * inverseSourceAlpha + 255, 0xffff)) >> 8);
                        // Union alpha from the source alpha and the old destination alpha,
                        // computed after the gray blend has used the old value.
                        kBackgroundColor = (byte)(kColorA + kBackgroundColor - (kColorA * kBackgroundColor + 255 >> 8));
                        // Gray and alpha are written back to the even and odd bytes of pixel i.
                        destination[destinationOffset + 2 * i] = currentGray;
                        destination[destinationOffset + 2 * i + 1] = kBackgroundColor;
                    }
                }
            }
        }

        /// <summary>
        /// Single-color version of the gray-plus-alpha blend. Gray comes from bits 0 to 7 and alpha
        /// from bits 8 to 15 of color, as in the opaque gray overload.
        /// </summary>
        internal override void RebuildOptions(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte kBackgroundColor, currentGray;
            // Unmasked alpha, hoisted out of the loop; each pixel works on its own copy.
            byte kAlpha = (byte)(color >> 8 & 255);
            byte kColorGray = (byte)(color & 255);
            //RowsLoop
            for (int i = 0; i < count; i++)
            {
                //TestAlpha
                if (mask[maskOffset + i] != 0)
                {
                    // Per-pixel copy so mask scaling stays local to this pixel.
                    byte kColorA = kAlpha;
                    //ChangeAlpha
                    if (mask[maskOffset + i] < 255)
                    {
                        kColorA = (byte)(kColorA * mask[maskOffset + i] + 255 >> 8);
                    }

                    //TestAlpha
                    if (kColorA != 0)
                    {
                        // Reads the destination gray and its alpha from the two bytes of pixel i.
                        currentGray = destination[destinationOffset + 2 * i];
                        kBackgroundColor = destination[destinationOffset + 2 * i + 1];

                        byte inverseDestAlpha = (byte)(255 - kBackgroundColor);
                        byte inverseSourceAlpha = (byte)(255 - kColorA);
                        int scaledGray = currentGray * kColorA;
                        int weightedGray = kColorGray * kBackgroundColor;
                        int alphaProduct = kColorA * kBackgroundColor;
                        // Same guarded and clamped formula as the per-pixel gray-plus-alpha
                        // overload, using the constant gray.
                        currentGray = (byte)((kColorGray == 0 || weightedGray + scaledGray <= alphaProduct ? kColorGray * inverseDestAlpha + currentGray * inverseSourceAlpha : System.Math.Min(kColorA * (weightedGray + scaledGray - alphaProduct) / kColorGray + kColorGray * inverseDestAlpha + currentGray * inverseSourceAlpha + 255, 0xffff)) >> 8);
                        // Union alpha, with the same rounding as every other overload that stores
                        // alpha.
                        kBackgroundColor = (byte)(kColorA + kBackgroundColor - (kColorA * kBackgroundColor + 255 >> 8));
                        // Writes gray then alpha, keeping the 2-byte layout the next call expects.
                        destination[destinationOffset + 2 * i] = currentGray;
                        destination[destinationOffset + 2 * i + 1] = kBackgroundColor;
                    }
                }
            }
        }
    }
}
