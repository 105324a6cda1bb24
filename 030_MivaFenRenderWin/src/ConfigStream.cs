/*
 * Composites a source onto a destination pixel span in place using a colour-burn blend. Where S*Da
 * + D*Sa stays within Sa*Da, the overlap contributes nothing; otherwise an extra term divided by
 * the source channel is added. The overloads mirror the base class layouts (packed ints, four-byte
 * blue-green-red-alpha, three-byte blue-green-red, one-byte, and two-byte value-alpha), each
 * taking either a source buffer or one packed int. The mask scales the source alpha, all
 * arithmetic is integer on a 0-255 scale brought back with >> 8, and pixels with zero mask or zero
 * effective alpha are skipped. A destination that carries alpha gets the union of both alphas.
 */
namespace MivaFen.Render.Win
{
    /// <summary>
    /// Intermediate products stay well inside int range; the largest, Sa times a difference of
    /// 0-255 products, stays under about 34 million before the division.
    /// </summary>
    class ConfigStream : StoreInfo
    {
        public ConfigStream() { }
        /// <summary>
        /// Per-pixel packed-int source over packed-int destination. Both use bits 24-31 for alpha,
        /// 16-23 for the channel named blue, 8-15 for green and 0-7 for red.
        /// </summary>
        internal override void CleanFunction(int[] input, int currentIndex, int count, int[] singlePixel, int singlePixelOffset, byte[] mask, int offset)
        {
            byte originAlpha;
            byte blue;
            byte green;
            byte red;
            byte maskAlpha;

            int o = 0;
            for (; o < count; o++)
            {
                if (mask[offset + o] != 0)
                {
                    // maskAlpha starts as the source alpha and becomes the effective alpha once
                    // the mask has been applied below.
                    maskAlpha = (byte)(((singlePixel[singlePixelOffset + o] >> 24) & 255));
                    blue = (byte)((singlePixel[singlePixelOffset + o] >> 16) & 255);
                    green = (byte)((singlePixel[singlePixelOffset + o] >> 8) & 255);
                    red = (byte)(singlePixel[singlePixelOffset + o] & 255);
                    // Skipping the scaling at mask 255 is only a shortcut: (a*255 + 255) >> 8
                    // returns a for every a from 0 to 255. For example, 128 gives 32895 >> 8 =
                    // 128.
                    if (mask[offset + o] < 255)
                    {
                        maskAlpha = (byte)(((maskAlpha * mask[offset + o]) + 255) >> 8);
                    }
                    // A nonzero mask times a nonzero alpha rounds to at least 1, so only a zero
                    // source alpha is skipped here.
                    if (maskAlpha != 0)
                    {
                        originAlpha = (byte)((input[currentIndex + o] >> 24) & 255);
                        byte originBlue = (byte)((input[currentIndex + o] >> 16) & 255);
                        byte originGreen = (byte)((input[currentIndex + o] >> 8) & 255);
                        byte originRed = (byte)(input[currentIndex + o] & 255);
                        // The complements 255 - Da and 255 - Sa weight the parts of each layer
                        // that the other does not cover.
                        byte originInvAlpha = (byte)(255 - originAlpha);
                        byte invMaskAlpha = (byte)(255 - maskAlpha);

                        // Per channel, orb = D*Sa, ocb = S*Da and soc = Sa*Da, so the branch below
                        // compares S*Da + D*Sa with Sa*Da.
                        int orb = originBlue * maskAlpha;
                        int org = originGreen * maskAlpha;
                        int orr = originRed * maskAlpha;

                        int ocb = blue * originAlpha;
                        int ocg = green * originAlpha;
                        int ocr = red * originAlpha;
                        int soc = maskAlpha * originAlpha;

                        // If that sum is at most Sa*Da, the result is S*(255 - Da) + D*(255 - Sa).
                        // Otherwise Sa*(S*Da + D*Sa - Sa*Da)/S is added, plus 255 for rounding,
                        // and the total is capped at 0xffff so the >> 8 fits a byte. A zero source
                        // channel always takes the first branch, so S is never a divisor when it
                        // is 0. Example with both opaque: S=200, D=100 gives 2926125/200 = 14630,
                        // plus 255 is 14885, and >> 8 gives 58; S=100, D=100 gives 0.
                        originBlue = (byte)((blue == 0 || ocb + orb <= soc ? blue * originInvAlpha + originBlue * invMaskAlpha : System.Math.Min(maskAlpha * (ocb + orb - soc) / blue + blue * originInvAlpha + originBlue * invMaskAlpha + 255, 0xffff)) >> 8);
                        originGreen = (byte)((green == 0 || ocg + org <= soc ? green * originInvAlpha + originGreen * invMaskAlpha : System.Math.Min(maskAlpha * (ocg + org - soc) / green + green * originInvAlpha + originGreen * invMaskAlpha + 255, 0xffff)) >> 8);
                        originRed = (byte)((red == 0 || ocr + orr <= soc ? red * originInvAlpha + originRed * invMaskAlpha : System.Math.Min(maskAlpha * (ocr + orr - soc) / red + red * originInvAlpha + originRed * invMaskAlpha + 255, 0xffff)) >> 8);
                        // The output alpha is the union Sa + Da - Sa*Da/255, with the product
                        // rounded up: Sa = Da = 128 gives 256 - 64 = 192, and Sa = 255 over Da = 0
                        // gives 255.
                        originAlpha = (byte)(maskAlpha + originAlpha - ((maskAlpha * originAlpha + 255) >> 8));
                        // Repacks into the bit layout it was read from; the fields do not overlap,
                        // so adding them equals OR-ing them.
                        input[currentIndex + o] = (originAlpha << 24) + (originBlue << 16) + (originGreen << 8) + originRed;
                    }
                }
            }
        }
        /// <summary>
        /// Single packed colour as source. The three colour channels are unpacked once, while alpha
        /// is taken fresh for each pixel because the mask scaling overwrites it.
        /// </summary>
        internal override void CleanFunction(int[] input, int currentIndex, int count, int colorValue, byte[] mask, int offset)
        {
            byte originAlpha;
            byte blue;
            byte green;
            byte red;
            byte maskAlpha;
            byte colorBlue = (byte)((colorValue >> 16) & 255);
            byte colorGreen = (byte)((colorValue >> 8) & 255);
            byte colorRed = (byte)(colorValue & 255);
            for (int o = 0; o < count; o++)
            {
                if (mask[offset + o] != 0)
                {
                    blue = colorBlue;
                    green = colorGreen;
                    red = colorRed;
                    maskAlpha = (byte)((colorValue >> 24) & 255);
                    if (mask[offset + o] < 255)
                    {
                        maskAlpha = (byte)((maskAlpha * mask[offset + o] + 255) >> 8);
                    }
                    if (maskAlpha != 0)
                    {
                        originAlpha = (byte)((input[currentIndex + o] >> 24) & 255);
                        byte originBlue = (byte)((input[currentIndex + o] >> 16) & 255);
                        byte originGreen = (byte)((input[currentIndex + o] >> 8) & 255);
                        byte originRed = (byte)(input[currentIndex + o] & 255);
                        byte originInvAlpha = (byte)(255 - originAlpha);
                        byte invMaskAlpha = (byte)(255 - maskAlpha);

                        int orb = originBlue * maskAlpha;
                        int org = originGreen * maskAlpha;
                        int orr = originRed * maskAlpha;

                        int ocb = blue * originAlpha;
                        int ocg = green * originAlpha;
                        int ocr = red * originAlpha;
                        int soc = maskAlpha * originAlpha;

                        originBlue = (byte)((blue == 0 || ocb + orb <= soc ? blue * originInvAlpha + originBlue * invMaskAlpha : System.Math.Min(maskAlpha * (ocb + orb - soc) / blue + blue * originInvAlpha + originBlue * invMaskAlpha + 255, 0xffff)) >> 8);
                        originGreen = (byte)((green == 0 || ocg + org <= soc ? green * originInvAlpha + originGreen * invMaskAlpha : System.Math.Min(maskAlpha * (ocg + org - soc) / green + green * originInvAlpha + originGreen * invMaskAlpha + 255, 0xffff)) >> 8);
                        originRed = (byte)((red == 0 || ocr + orr <= soc ? red * originInvAlpha + originRed * invMaskAlpha : System.Math.Min(maskAlpha * (ocr + orr - soc) / red + red * originInvAlpha + originRed * invMaskAlpha + 255, 0xffff)) >> 8);
                        originAlpha = (byte)(maskAlpha + originAlpha - ((maskAlpha * originAlpha + 255) >> 8));
                        input[currentIndex + o] = (originAlpha << 24) + (originBlue << 16) + (originGreen << 8) + originRed;
                    }
                }
            }
        }
        /// <summary>
        /// Four-byte source over four-byte destination, both ordered blue, green, red, alpha at
        /// o*4. colorAlpha becomes the source alpha scaled by the mask.
        /// </summary>
        internal override void CleanFunction(byte[] input, int currentIndex, int count, byte[] singlePixel, int singlePixelOffset, byte[] mask, int offset)
        {
            byte originAlpha;
            byte originBlue;
            byte originGreen;
            byte originRed;
            byte colorAlpha;
            byte colorBlue;
            byte colorGreen;
            byte colorRed;

            for (int o = 0; o < count; o++)
            {
                if (mask[offset + o] != 0)
                {
                    colorRed = singlePixel[singlePixelOffset + o * 4 + 2];
                    colorGreen = singlePixel[singlePixelOffset + o * 4 + 1];
                    colorBlue = singlePixel[singlePixelOffset + o * 4];
                    colorAlpha = singlePixel[singlePixelOffset + o * 4 + 3];

                    if (mask[offset + o] < 255)
                    {
                        colorAlpha = (byte)((colorAlpha * mask[offset + o] + 255) >> 8);
                    }
                    // After the mask scaling, zero here can only mean that the source pixel itself
                    // is transparent.
                    if (colorAlpha != 0)
                    {
                        originBlue = input[currentIndex + o * 4];
                        originGreen = input[currentIndex + o * 4 + 1];
                        originRed = input[currentIndex + o * 4 + 2];
                        originAlpha = input[currentIndex + o * 4 + 3];

                        byte originInvAlpha = (byte)(255 - originAlpha);
                        byte invMaskAlpha = (byte)(255 - colorAlpha);

                        int orb = originBlue * colorAlpha;
                        int org = originGreen * colorAlpha;
                        int orr = originRed * colorAlpha;

                        int ocb = colorBlue * originAlpha;
                        int ocg = colorGreen * originAlpha;
                        int ocr = colorRed * originAlpha;
                        int soc = colorAlpha * originAlpha;

                        // Same two-branch formula as the packed overloads, applied to byte
                        // channels. The zero test keeps a zero channel out of the divisor, and the
                        // 0xffff cap keeps the shifted result at most 255.
                        originBlue = (byte)((colorBlue == 0 || ocb + orb <= soc ? colorBlue * originInvAlpha + originBlue * invMaskAlpha : System.Math.Min(colorAlpha * (ocb + orb - soc) / colorBlue + colorBlue * originInvAlpha + originBlue * invMaskAlpha + 255, 0xffff)) >> 8);
                        originGreen = (byte)((colorGreen == 0 || ocg + org <= soc ? colorGreen * originInvAlpha + originGreen * invMaskAlpha : System.Math.Min(colorAlpha * (ocg + org - soc) / colorGreen + colorGreen * originInvAlpha + originGreen * invMaskAlpha + 255, 0xffff)) >> 8);
                        originRed = (byte)((colorRed == 0 || ocr + orr <= soc ? colorRed * originInvAlpha + originRed * invMaskAlpha : System.Math.Min(colorAlpha * (ocr + orr - soc) / colorRed + colorRed * originInvAlpha + originRed * invMaskAlpha + 255, 0xffff)) >> 8);
                        originAlpha = (byte)(colorAlpha + originAlpha - ((colorAlpha * originAlpha + 255) >> 8));

                        // Written back in read order, so the blue-green-red-alpha layout is
                        // preserved.
                        input[currentIndex + o * 4] = originBlue;
                        input[currentIndex + o * 4 + 1] = originGreen;
                        input[currentIndex + o * 4 + 2] = originRed;
                        input[currentIndex + o * 4 + 3] = originAlpha;
                    }
                }
            }
        }
        /// <summary>
        /// Single packed colour over four-byte pixels. The int's low byte lands at index 2 and bits
        /// 16-23 at index 0.
        /// </summary>
        internal override void CleanFunction(byte[] input, int currentIndex, int count, int colorValue, byte[] mask, int offset)
        {
            byte originAlpha;
            byte originBlue;
            byte originGreen;
            byte originRed;
            byte colorAlpha;

            byte colorBlue = (byte)((colorValue >> 16) & 255);
            byte colorGreen = (byte)((colorValue >> 8) & 255);
            byte colorRed = (byte)(colorValue & 255);

            for (int o = 0; o < count; o++)
            {
                if (mask[offset + o] != 0)
                {
                    // Re-extracted every iteration because the mask scaling below overwrites
                    // colorAlpha.
                    colorAlpha = (byte)((colorValue >> 24) & 255);
                    if (mask[offset + o] < 255)
                    {
                        colorAlpha = (byte)((colorAlpha * mask[offset + o] + 255) >> 8);
                    }
                    if (colorAlpha != 0)
                    {
                        originBlue = input[currentIndex + o * 4];
                        originGreen = input[currentIndex + o * 4 + 1];
                        originRed = input[currentIndex + o * 4 + 2];
                        originAlpha = input[currentIndex + o * 4 + 3];

                        byte originInvAlpha = (byte)(255 - originAlpha);
                        byte invMaskAlpha = (byte)(255 - colorAlpha);

                        int orb = originBlue * colorAlpha;
                        int org = originGreen * colorAlpha;
                        int orr = originRed * colorAlpha;

                        int ocb = colorBlue * originAlpha;
                        int ocg = colorGreen * originAlpha;
                        int ocr = colorRed * originAlpha;
                        int soc = colorAlpha * originAlpha;

                        originBlue = (byte)((colorBlue == 0 || ocb + orb <= soc ? colorBlue * originInvAlpha + originBlue * invMaskAlpha : System.Math.Min(colorAlpha * (ocb + orb - soc) / colorBlue + colorBlue * originInvAlpha + originBlue * invMaskAlpha + 255, 0xffff)) >> 8);
                        originGreen = (byte)((colorGreen == 0 || ocg + org <= soc ? colorGreen * originInvAlpha + originGreen * invMaskAlpha : System.Math.Min(colorAlpha * (ocg + org - soc) / colorGreen + colorGreen * originInvAlpha + originGreen * invMaskAlpha + 255, 0xffff)) >> 8);
                        originRed = (byte)((colorRed == 0 || ocr + orr <= soc ? colorRed * originInvAlpha + originRed * invMaskAlpha : System.Math.Min(colorAlpha * (ocr + orr - soc) / colorRed + colorRed * originInvAlpha + originRed * invMaskAlpha + 255, 0xffff)) >> 8);
                        originAlpha = (byte)(colorAlpha + originAlpha - ((colorAlpha * originAlpha + 255) >> 8));

                        input[currentIndex + o * 4] = originBlue;
                        input[currentIndex + o * 4 + 1] = originGreen;
                        input[currentIndex + o * 4 + 2] = originRed;
                        input[currentIndex + o * 4 + 3] = originAlpha;
                    }
                }
            }
        }
        /// <summary>
        /// Four-byte source over three-byte blue-green-red destination. With no stored alpha, the
        /// destination is taken as opaque through fixedAlpha = 255, and no alpha is written.
        /// </summary>
        internal override void CloseView(byte[] input, int currentIndex, int count, byte[] singlePixel, int singlePixelOffset, byte[] mask, int offset)
        {
            byte fixedAlpha = 255;
            byte originBlue;
            byte originGreen;
            byte originRed;
            byte colorRed;
            byte colorGreen;
            byte colorBlue;
            byte colorAlpha;

            for (int o = 0; o < count; o++)
            {
                if (mask[offset + o] != 0)
                {
                    colorRed = singlePixel[singlePixelOffset + o * 4 + 2];
                    colorGreen = singlePixel[singlePixelOffset + o * 4 + 1];
                    colorBlue = singlePixel[singlePixelOffset + o * 4];
                    colorAlpha = singlePixel[singlePixelOffset + o * 4 + 3];

                    if (mask[offset + o] < 255)
                    {
                        colorAlpha = (byte)((colorAlpha * mask[offset + o] + 255) >> 8);
                    }
                    if (colorAlpha != 0)
                    {
                        originBlue = input[currentIndex + o * 3];
                        originGreen = input[currentIndex + o * 3 + 1];
                        originRed = input[currentIndex + o * 3 + 2];

                        // originInvAlpha is always 0 here, so the S*(255 - Da) terms drop out of
                        // both branches.
                        byte originInvAlpha = (byte)(255 - fixedAlpha);
                        byte invMaskAlpha = (byte)(255 - colorAlpha);

                        int orb = originBlue * colorAlpha;
                        int org = originGreen * colorAlpha;
                        int orr = originRed * colorAlpha;

                        int ocb = colorBlue * fixedAlpha;
                        int ocg = colorGreen * fixedAlpha;
                        int ocr = colorRed * fixedAlpha;
                        int soc = colorAlpha * fixedAlpha;

                        // This form has no zero test and no cap, and needs neither. With Da = 255
                        // and S = 0 the condition reads D*Sa <= 255*Sa, which always holds. In the
                        // other branch the total is at most 255*Sa + D*(255 - Sa) + 255 <= 65280,
                        // which shifts to 255.
                        originBlue = (byte)((ocb + orb <= soc ? colorBlue * originInvAlpha + originBlue * invMaskAlpha : colorAlpha * (ocb + orb - soc) / colorBlue + colorBlue * originInvAlpha + originBlue * invMaskAlpha + 255) >> 8);
                        originGreen = (byte)((ocg + org <= soc ? colorGreen * originInvAlpha + originGreen * invMaskAlpha : colorAlpha * (ocg + org - soc) / colorGreen + colorGreen * originInvAlpha + originGreen * invMaskAlpha + 255) >> 8);
                        originRed = (byte)((ocr + orr <= soc ? colorRed * originInvAlpha + originRed * invMaskAlpha : colorAlpha * (ocr + orr - soc) / colorRed + colorRed * originInvAlpha + originRed * invMaskAlpha + 255) >> 8);

                        input[currentIndex + o * 3] = originBlue;
                        input[currentIndex + o * 3 + 1] = originGreen;
                        input[currentIndex + o * 3 + 2] = originRed;
                    }
                }
            }
        }
        /// <summary>
        /// Single packed colour over three-byte pixels. A mask below 255 scales the colour channels
        /// as well as the alpha, so a partial mask also darkens the source before blending.
        /// </summary>
        internal override void CloseView(byte[] input, int currentIndex, int count, int colorValue, byte[] mask, int offset)
        {
            const byte fixedAlpha = 255;
            byte originBlue;
            byte originGreen;
            byte originRed;
            byte colorAlpha;

            byte colorBlue = (byte)((colorValue >> 16) & 255);
            byte colorGreen = (byte)((colorValue >> 8) & 255);
            byte colorRed = (byte)(colorValue & 255);

            for (int o = 0; o < count; o++)
            {
                if (mask[offset + o] != 0)
                {
                    byte blue = colorBlue;
                    byte green = colorGreen;
                    byte red = colorRed;
                    colorAlpha = (byte)((colorValue >> 24) & 255);
                    if (mask[offset + o] < 255)
                    {
                        // Example: red 200 at mask 128 becomes (25600 + 255) >> 8 = 100.
                        blue = (byte)((blue * mask[offset + o] + 255) >> 8);
                        green = (byte)((green * mask[offset + o] + 255) >> 8);
                        red = (byte)((red * mask[offset + o] + 255) >> 8);
                        colorAlpha = (byte)((colorAlpha * mask[offset + o] + 255) >> 8);
                    }
                    if (colorAlpha != 0)
                    {
                        originBlue = input[currentIndex + o * 3];
                        originGreen = input[currentIndex + o * 3 + 1];
                        originRed = input[currentIndex + o * 3 + 2];

                        // The destination counts as opaque, so the bounds shown for the per-pixel
                        // overload hold here too, even when a channel has been scaled down to 0.
                        byte originAlpha = fixedAlpha;

                        byte originInvAlpha = (byte)(255 - originAlpha);
                        byte invMaskAlpha = (byte)(255 - colorAlpha);

                        int orb = originBlue * colorAlpha;
                        int org = originGreen * colorAlpha;
                        int orr = originRed * colorAlpha;

                        int ocb = blue * originAlpha;
                        int ocg = green * originAlpha;
                        int ocr = red * originAlpha;
                        int soc = colorAlpha * originAlpha;

                        originBlue = (byte)((ocb + orb <= soc ? blue * originInvAlpha + originBlue * invMaskAlpha : colorAlpha * (ocb + orb - soc) / blue + blue * originInvAlpha + originBlue * invMaskAlpha + 255) >> 8);
                        originGreen = (byte)((ocg + org <= soc ? green * originInvAlpha + originGreen * invMaskAlpha : colorAlpha * (ocg + org - soc) / green + green * originInvAlpha + originGreen * invMaskAlpha + 255) >> 8);
                        originRed = (byte)((ocr + orr <= soc ? red * originInvAlpha + originRed * invMaskAlpha : colorAlpha * (ocr + orr - soc) / red + red * originInvAlpha + originRed * invMaskAlpha + 255) >> 8);

                        input[currentIndex + o * 3] = originBlue;
                        input[currentIndex + o * 3 + 1] = originGreen;
                        input[currentIndex + o * 3 + 2] = originRed;
                    }
                }
            }
        }
        /// <summary>
        /// One-byte destination, taken as opaque, blended toward byte 0 of each source pair, with
        /// byte 1 as that value's alpha scaled by the mask. The formula reduces to one channel, and
        /// no alpha is stored.
        /// </summary>
        internal override void GenerateActivity(byte[] input, int currentIndex, int count, byte[] aChannel, int aChannelOffset, byte[] mask, int offset)
        {
            byte fixedAlpha = 255;
            byte originAlpha;
            byte maskAlpha;
            byte colorAlpha;

            for (int o = 0; o < count; o++)
            {
                if (mask[offset + o] != 0)
                {
                    colorAlpha = aChannel[aChannelOffset + o * 2];
                    maskAlpha = aChannel[aChannelOffset + o * 2 + 1];
                    if (mask[offset + o] < 255)
                    {
                        maskAlpha = (byte)((maskAlpha * mask[offset + o] + 255) >> 8);
                    }
                    if (maskAlpha != 0)
                    {
                        originAlpha = input[currentIndex + o];

                        byte originInvAlpha = (byte)(255 - fixedAlpha);
                        byte invMaskAlpha = (byte)(255 - maskAlpha);

                        int orb = originAlpha * maskAlpha;

                        int ocb = colorAlpha * fixedAlpha;
                        int soc = maskAlpha * fixedAlpha;

                        // With Da fixed at 255, a zero source value always takes the first branch,
                        // which gives D*(255 - Sa) >> 8. For example, D = 200 under a fully opaque
                        // value of 0 becomes 0.
                        originAlpha = (byte)((ocb + orb <= soc ? colorAlpha * originInvAlpha + originAlpha * invMaskAlpha : maskAlpha * (ocb + orb - soc) / colorAlpha + colorAlpha * originInvAlpha + originAlpha * invMaskAlpha + 255) >> 8);
                        input[currentIndex + o] = originAlpha;
                    }
                }
            }
        }
        /// <summary>
        /// Single-int version: bits 8-15, held in colorAlpha, act as the alpha, and the low byte,
        /// held in colorBlue, is the value, as in a source pair.
        /// </summary>
        internal override void GenerateActivity(byte[] input, int currentIndex, int count, int colorValue, byte[] mask, int offset)
        {
            const byte fixedAlpha = 255;
            byte originAlpha;
            byte maskAlpha;
            byte colorAlpha = (byte)((colorValue >> 8) & 255);
            byte colorBlue = (byte)(colorValue & 255);

            for (int o = 0; o < count; o++)
            {
                if (mask[offset + o] != 0)
                {
                    maskAlpha = colorAlpha;
                    if (mask[offset + o] < 255)
                    {
                        maskAlpha = (byte)((maskAlpha * mask[offset + o] + 255) >> 8);
                    }
                    if (maskAlpha != 0)
                    {
                        originAlpha = input[currentIndex + o];

                        byte originInvAlpha = (byte)(255 - fixedAlpha);
                        byte invMaskAlpha = (byte)(255 - maskAlpha);

                        int orb = originAlpha * maskAlpha;

                        int ocb = colorBlue * fixedAlpha;
                        int soc = maskAlpha * fixedAlpha;

                        originAlpha = (byte)((ocb + orb <= soc ? colorBlue * originInvAlpha + originAlpha * invMaskAlpha : maskAlpha * (ocb + orb - soc) / colorBlue + colorBlue * originInvAlpha + originAlpha * invMaskAlpha + 255) >> 8);
                        input[currentIndex + o] = originAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Two-byte value-alpha source over two-byte value-alpha destination. The destination keeps
        /// its own alpha, so the guarded, capped formula is used and alpha becomes the union.
        /// </summary>
        internal override void HideConnection(byte[] input, int currentIndex, int count, byte[] aChannel, int aChannelOffset, byte[] mask, int offset)
        {
            byte originAlpha;
            byte originValue;
            byte aChannelValue;
            byte maskValue;

            for (int o = 0; o < count; o++)
            {
                if (mask[offset + o] != 0)
                {
                    // Byte 1 of each source pair is its alpha and byte 0 its value; only the alpha
                    // is scaled by the mask.
                    maskValue = aChannel[aChannelOffset + o * 2 + 1];
                    aChannelValue = aChannel[aChannelOffset + o * 2];
                    if (mask[offset + o] < 255)
                    {
                        maskValue = (byte)((maskValue * mask[offset + o] + 255) >> 8);
                    }
                    if (maskValue != 0)
                    {
                        originValue = input[currentIndex + o * 2];
                        originAlpha = input[currentIndex + o * 2 + 1];

                        byte originInvAlpha = (byte)(255 - originAlpha);
                        byte invMaskAlpha = (byte)(255 - maskValue);

                        int orb = originValue * maskValue;

                        int ocb = aChannelValue * originAlpha;
                        int soc = maskValue * originAlpha;

                        // The cap matters when the destination is transparent. Value 200 over 100
                        // with Sa = 128 and Da = 0 sums to 8192 + 51000 + 12700 + 255 = 72147,
                        // which is capped at 65535 and gives 255.
                        originValue = (byte)((aChannelValue == 0 || ocb + orb <= soc ? aChannelValue * originInvAlpha + originValue * invMaskAlpha : System.Math.Min(maskValue * (ocb + orb - soc) / aChannelValue + aChannelValue * originInvAlpha + originValue * invMaskAlpha + 255, 0xffff)) >> 8);
                        originAlpha = (byte)(maskValue + originAlpha - ((maskValue * originAlpha + 255) >> 8));

                        input[currentIndex + o * 2] = originValue;
                        input[currentIndex + o * 2 + 1] = originAlpha;
                    }
                }
            }
        }
        /// <summary>
        /// Single-int source: bits 8-15 are the alpha and the low byte is the value, matching the
        /// byte order of a source pair.
        /// </summary>
        internal override void HideConnection(byte[] input, int currentIndex, int count, int aChannel, byte[] mask, int offset)
        {
            byte originAlpha;
            byte originValue;
            byte aChannelAlpha = (byte)((aChannel >> 8) & 255);
            byte aChannelValue = (byte)(aChannel & 255);

            for (int o = 0; o < count; o++)
            {
                if (mask[offset + o] != 0)
                {
                    byte maskValue = aChannelAlpha;
                    if (mask[offset + o] < 255)
                    {
                        maskValue = (byte)((maskValue * mask[offset + o] + 255) >> 8);
                    }
                    if (maskValue != 0)
                    {
                        originValue = input[currentIndex + o * 2];
                        originAlpha = input[currentIndex + o * 2 + 1];

                        byte originInvAlpha = (byte)(255 - originAlpha);
                        byte invMaskAlpha = (byte)(255 - maskValue);

                        int orb = originValue * maskValue;

                        int ocb = aChannelValue * originAlpha;
                        int soc = maskValue * originAlpha;

                        originValue = (byte)((aChannelValue == 0 || ocb + orb <= soc ? aChannelValue * originInvAlpha + originValue * invMaskAlpha : System.Math.Min(maskValue * (ocb + orb - soc) / aChannelValue + aChannelValue * originInvAlpha + originValue * invMaskAlpha + 255, 0xffff)) >> 8);
                        // Same union as the other overloads: Sa = 128 over Da = 0 gives 128 + 0 -
                        // 0 = 128.
                        originAlpha = (byte)(maskValue + originAlpha - ((maskValue * originAlpha + 255) >> 8));

                        input[currentIndex + o * 2] = originValue;
                        input[currentIndex + o * 2 + 1] = originAlpha;
                    }
                }
            }
        }
    }
}
