/*
 * Blends a source color into a run of destination pixels under a per-pixel byte coverage mask,
 * using the three-branch premultiplied soft-light formula that the inline comment ties to the W3C.
 * Each method walks propStoreAvailable pixels and skips any pixel whose mask byte is zero or whose
 * coverage-weighted source alpha is zero. For the rest it converts both colors to doubles in 0..1,
 * blends red, green and blue independently, rounds back to bytes and overwrites the destination in
 * place. The overloads differ only in storage: packed 32-bit ARGB ints or 4-byte R, G, B, A runs,
 * a per-pixel source run or one constant source color, and, for ConnectOptions, a 3-byte R, G, B
 * destination with no alpha.
 */
using System;

namespace SeldaZo
{
    /// <summary>
    /// Supplies the MethodList overrides for this blend. The parameterless constructor does no
    /// setup, and every method here reads and writes only the arrays and offsets passed to it.
    /// </summary>
    class ViewInfo : MethodList
    {        
        public ViewInfo() 
        { 
        }

        /// <summary>
        /// Blends a per-pixel packed-ARGB source (nodeCount from index activeVersion) into a
        /// packed-ARGB destination (urlList from colorHeader), weighted by the mask bytes in
        /// keywordsCache from keywordsPosition. Pixel y uses index offset + y in each array, so all
        /// three must hold propStoreAvailable entries past their offsets. A count of zero or less
        /// leaves urlList unchanged.
        /// </summary>
        internal override void EditEmulator(int[] urlList, int colorHeader, int propStoreAvailable, int[] nodeCount, int activeVersion, byte[] keywordsCache, int keywordsPosition)
        {            
            byte redBynarized, greenBynarized, blueBynarized, alphaBynarized;
            byte alpha, red, green, blue;
            for (int y = 0; y < propStoreAvailable; y++)
            {
                 // A zero mask byte means no coverage, so the destination pixel stays exactly as
                 // it was and no math is done.
                 if (keywordsCache[keywordsPosition + y] == 0) continue;

                {
                    byte channelA = keywordsCache[keywordsPosition + y];

                    // Alpha is in bits 24-31, red in 16-23, green in 8-15 and blue in 0-7. Masking
                    // with 255 after the shift drops the sign bits that >> copies in when alpha is
                    // 128 or more and the int is negative.
                    alpha = (byte)(nodeCount[activeVersion + y] >> 24 & 255);
                    red = (byte)(nodeCount[activeVersion + y] >> 16 & 255);
                    green = (byte)(nodeCount[activeVersion + y] >> 8 & 255);
                    blue = (byte)(nodeCount[activeVersion + y] & 255);

                    // Each source channel becomes a 0..1 value already weighted by coverage.
                    // Dividing by 65025 (255*255) normalizes the mask byte and the channel at
                    // once, e.g. mask 128 and red 255 give 128*255/65025 ≈ 0.502. The color
                    // channels are not multiplied by the source alpha here.
                    double rgba_R = (double)channelA * ((double)red) / 65025.0;
                    double rgba_G = (double)channelA * ((double)green) / 65025.0;
                    double rgba_B = (double)channelA * ((double)blue) / 65025.0;
                    double rgba_A = (double)channelA * ((double)alpha) / 65025.0; ;

                    // With the mask byte known to be nonzero, this is reached only when the source
                    // alpha byte is 0. The check comes before the destination is read, so such a
                    // pixel is never touched.
                    if (rgba_A <= 0.0) 
                    {
                        continue;
                    }                    

                    // The destination is unpacked the same way. The formula below divides its
                    // colors by its alpha (rgb_R / rgb_A), so they are treated as premultiplied.
                    alphaBynarized = (byte)(urlList[colorHeader + y] >> 24 & 255);
                    redBynarized = (byte)(urlList[colorHeader + y] >> 16 & 255);
                    greenBynarized = (byte)(urlList[colorHeader + y] >> 8 & 255);
                    blueBynarized = (byte)(urlList[colorHeader + y] & 255);

                    double rgb_R = (double)redBynarized / 255.0;
                    double rgb_G = (double)greenBynarized / 255.0;
                    double rgb_B = (double)blueBynarized / 255.0;
                    // An alpha of 0 would make rgb_A zero, and the rgb_X / rgb_A divisions below
                    // would then give NaN or infinity, so 1 (≈0.0039) is used instead. The
                    // original alphaBynarized is still what the result-alpha step uses.
                    int safeAlpha; if (alphaBynarized == 0) { safeAlpha = 1; } else { safeAlpha = alphaBynarized; } double rgb_A = (double)safeAlpha / 255.0;

                    // Scales the byte source alpha by coverage for the result alpha only. rgba_A
                    // already carries the coverage, so feeding this value into rgba_A would apply
                    // the mask twice. (x * c + 255) >> 8 approximates x * c / 255, e.g. alpha 255
                    // and mask 128 give (32640 + 255) >> 8 = 128. A full mask of 255 skips the
                    // step.
                    if (channelA < 255)
                    {
                        alpha = (byte)((alpha * channelA + 255) >> 8);
                    }

                    // W3C Support
                    if (2 * rgba_R < rgba_A)
                    {
                        // Used when the source channel is below half the source alpha; it darkens.
                        // The destination is pulled toward 0 by (1 - rgb_R / rgb_A) * (2 * rgba_R
                        // - rgba_A), then source-outside-destination and
                        // destination-outside-source terms are added. With both alphas at 1,
                        // source red 64 (0.251) and destination red 128 (0.502) give 0.502 * (1 +
                        // 0.498 * -0.498) ≈ 0.377.
                        rgb_R = rgb_R * (rgba_A + (1.0 - rgb_R / rgb_A) * (2.0 * rgba_R - rgba_A)) + rgba_R * (1.0 - rgb_A) + rgb_R * (1.0 - rgba_A);
                    }
                    else if (8 * rgb_R <= rgb_A)
                    {
                        // Used when the source channel is at least half its alpha and the
                        // destination is at most a quarter of its alpha. The cubic factor (3 - 8 *
                        // rgb_R / rgb_A) lightens dark destinations. At alpha 1, destination red
                        // 30 (8 * 0.118 = 0.94) takes this branch, while 32 (8 * 0.1255 = 1.004)
                        // falls to the next one.
                        rgb_R = rgb_R * (rgba_A + (1.0 - rgb_R / rgb_A) * (2.0 * rgba_R - rgba_A) * (3.0 - 8.0 * rgb_R / rgb_A)) + rgba_R * (1.0 - rgb_A) + rgb_R * (1.0 - rgba_A);
                    }
                    else
                    {
                        // The remaining case, a lighter destination, lightens by the gap between
                        // rgb_R and sqrt(rgb_R / rgb_A) * rgb_A. Both operands are non-negative
                        // and rgb_A is positive, so Math.Sqrt always gets a valid argument.
                        rgb_R = rgb_R * rgba_A + ((double)Math.Sqrt(rgb_R / rgb_A) * rgb_A - rgb_R) * (2.0 * rgba_R - rgba_A) + rgba_R * (1.0 - rgb_A) + rgb_R * (1.0 - rgba_A);
                    }

                    // Green goes through the same three branches with its own values; no channel's
                    // result feeds another.
                    if (2 * rgba_G < rgba_A)
                    {
                        rgb_G = rgb_G * (rgba_A + (1.0 - rgb_G / rgb_A) * (2.0 * rgba_G - rgba_A)) + rgba_G * (1.0 - rgb_A) + rgb_G * (1.0 - rgba_A);
                    }
                    else if (8 * rgb_G <= rgb_A)
                    {
                        rgb_G = rgb_G * (rgba_A + (1.0 - rgb_G / rgb_A) * (2.0 * rgba_G - rgba_A) * (3.0 - 8.0 * rgb_G / rgb_A)) + rgba_G * (1.0 - rgb_A) + rgb_G * (1.0 - rgba_A);
                    }
                    else
                    {
                        rgb_G = rgb_G * rgba_A + ((double)Math.Sqrt(rgb_G / rgb_A) * rgb_A - rgb_G) * (2.0 * rgba_G - rgba_A) + rgba_G * (1.0 - rgb_A) + rgb_G * (1.0 - rgba_A);
                    }

                    // Blue, likewise independent of red and green.
                    if (2 * rgba_B < rgba_A)
                    {
                        rgb_B = rgb_B * (rgba_A + (1.0 - rgb_B / rgb_A) * (2.0 * rgba_B - rgba_A)) + rgba_B * (1.0 - rgb_A) + rgb_B * (1.0 - rgba_A);
                    }
                    else if (8 * rgb_B <= rgb_A)
                    {
                        rgb_B = rgb_B * (rgba_A + (1.0 - rgb_B / rgb_A) * (2.0 * rgba_B - rgba_A) * (3.0 - 8.0 * rgb_B / rgb_A)) + rgba_B * (1.0 - rgb_A) + rgb_B * (1.0 - rgba_A);
                    }
                    else
                    {
                        rgb_B = rgb_B * rgba_A + ((double)Math.Sqrt(rgb_B / rgb_A) * rgb_A - rgb_B) * (2.0 * rgba_B - rgba_A) + rgba_B * (1.0 - rgb_A) + rgb_B * (1.0 - rgba_A);
                    }

                    // Rebuild
                    redBynarized = (byte)(rgb_R * 255.0 + 0.5);
                    // Each channel returns to a byte by adding 0.5 so that the truncating cast
                    // rounds to nearest, e.g. 0.377 * 255 + 0.5 ≈ 96.6 gives 96.
                    greenBynarized = (byte)(rgb_G * 255.0 + 0.5);
                    blueBynarized = (byte)(rgb_B * 255.0 + 0.5);
                    // Result alpha is a + b - a*b/255, using the same +255 >> 8 division. Scaled
                    // source alpha 128 over a destination alpha of 255 gives 128 + 255 - 128 =
                    // 255; over a destination alpha of 0 it gives 128.
                    alphaBynarized = (byte)(alpha + alphaBynarized - ((alpha * alphaBynarized + 255) >> 8));
                    // Alpha 128 or more shifts into the sign bit and gives a negative int. Adding
                    // the smaller channels cannot overflow, so the bits match an OR and read back
                    // correctly through the shifts above.
                    urlList[colorHeader + y] = (alphaBynarized << 24) + (redBynarized << 16) + (greenBynarized << 8) + blueBynarized;
                }
            }
        }

        /// <summary>
        /// Same blend, but nodeCount is one packed-ARGB color applied to every pixel, the mask is
        /// activeVersion read from index keywordsCache, and the destination is packed ARGB from
        /// colorHeader. The parameter roles differ from the per-pixel overload, so arguments must
        /// follow this order.
        /// </summary>
        internal override void EditEmulator(int[] urlList, int colorHeader, int propStoreAvailable, int nodeCount, byte[] activeVersion, int keywordsCache)
        {            
            byte redBynarized, greenBynarized, blueBynarized, alphaBynarized;
            byte red, green, blue, alpha;
            for (int y = 0; y < propStoreAvailable; y++)
            {
                // Only nonzero mask bytes are processed; zero ones leave the pixel untouched.
                if (activeVersion[keywordsCache + y] != 0)
                {
                    byte channelA = activeVersion[keywordsCache + y];

                    // The constant color is unpacked again for every pixel because alpha is
                    // overwritten below by the coverage step. Unpacking it once before the loop
                    // would carry one pixel's scaled alpha into the next.
                    alpha = (byte)(nodeCount >> 24 & 255);
                    red = (byte)(nodeCount >> 16 & 255);
                    green = (byte)(nodeCount >> 8 & 255);
                    blue = (byte)(nodeCount & 255);

                    double rgba_R = ((double)channelA) * ((double)red) / 65025.0;
                    double rgba_G = ((double)channelA) * ((double)green) / 65025.0;
                    double rgba_B = ((double)channelA) * ((double)blue) / 65025.0;
                    double rgba_A = ((double)channelA) * ((double)alpha) / 65025.0;

                    // Only an alpha byte of 0 in nodeCount reaches this, and then no pixel in the
                    // run changes.
                    if (rgba_A <= 0.0)
                    {
                        continue;
                    }

                    alphaBynarized = (byte)(urlList[colorHeader + y] >> 24 & 255);
                    redBynarized = (byte)(urlList[colorHeader + y] >> 16 & 255);
                    greenBynarized = (byte)(urlList[colorHeader + y] >> 8 & 255);
                    blueBynarized = (byte)(urlList[colorHeader + y] & 255);

                    double rgb_R = ((double)redBynarized) / 255.0;
                    double rgb_G = ((double)greenBynarized) / 255.0;
                    double rgb_B = ((double)blueBynarized) / 255.0;
                    int safeAlpha; if (alphaBynarized == 0) { safeAlpha = 1; } else { safeAlpha = alphaBynarized; } double rgb_A = ((double)safeAlpha) / 255.0;

                    if (channelA < 255)
                    {
                        alpha = (byte)((alpha * channelA + 255) >> 8);
                    }

                    // W3C Support
                    if (2 * rgba_R < rgba_A)
                    {
                        rgb_R = rgb_R * (rgba_A + (1.0 - rgb_R / rgb_A) * (2.0 * rgba_R - rgba_A)) + rgba_R * (1.0 - rgb_A) + rgb_R * (1.0 - rgba_A);
                    }
                    else if (8 * rgb_R <= rgb_A)
                    {
                        rgb_R = rgb_R * (rgba_A + (1.0 - rgb_R / rgb_A) * (2.0 * rgba_R - rgba_A) * (3.0 - 8.0 * rgb_R / rgb_A)) + rgba_R * (1.0 - rgb_A) + rgb_R * (1.0 - rgba_A);
                    }
                    else
                    {
                        rgb_R = rgb_R * rgba_A + ((double)Math.Sqrt(rgb_R / rgb_A) * rgb_A - rgb_R) * (2.0 * rgba_R - rgba_A) + rgba_R * (1.0 - rgb_A) + rgb_R * (1.0 - rgba_A);
                    }

                    if (2 * rgba_G < rgba_A)
                    {
                        rgb_G = rgb_G * (rgba_A + (1.0 - rgb_G / rgb_A) * (2.0 * rgba_G - rgba_A)) + rgba_G * (1.0 - rgb_A) + rgb_G * (1.0 - rgba_A);
                    }
                    else if (8 * rgb_G <= rgb_A)
                    {
                        rgb_G = rgb_G * (rgba_A + (1.0 - rgb_G / rgb_A) * (2.0 * rgba_G - rgba_A) * (3.0 - 8.0 * rgb_G / rgb_A)) + rgba_G * (1.0 - rgb_A) + rgb_G * (1.0 - rgba_A);
                    }
                    else
                    {
                        rgb_G = rgb_G * rgba_A + ((double)Math.Sqrt(rgb_G / rgb_A) * rgb_A - rgb_G) * (2.0 * rgba_G - rgba_A) + rgba_G * (1.0 - rgb_A) + rgb_G * (1.0 - rgba_A);
                    }

                    if (2 * rgba_B < rgba_A)
                    {
                        rgb_B = rgb_B * (rgba_A + (1.0 - rgb_B / rgb_A) * (2.0 * rgba_B - rgba_A)) + rgba_B * (1.0 - rgb_A) + rgb_B * (1.0 - rgba_A);
                    }
                    else if (8 * rgb_B <= rgb_A)
                    {
                        rgb_B = rgb_B * (rgba_A + (1.0 - rgb_B / rgb_A) * (2.0 * rgba_B - rgba_A) * (3.0 - 8.0 * rgb_B / rgb_A)) + rgba_B * (1.0 - rgb_A) + rgb_B * (1.0 - rgba_A);
                    }
                    else
                    {
                        rgb_B = rgb_B * rgba_A + ((double)Math.Sqrt(rgb_B / rgb_A) * rgb_A - rgb_B) * (2.0 * rgba_B - rgba_A) + rgba_B * (1.0 - rgb_A) + rgb_B * (1.0 - rgba_A);
                    }

                    // Rebuild
                    redBynarized = (byte)(rgb_R * 255.0 + 0.5);
                    greenBynarized = (byte)(rgb_G * 255.0 + 0.5);
                    blueBynarized = (byte)(rgb_B * 255.0 + 0.5);
                    alphaBynarized = (byte)(alpha + alphaBynarized - ((alpha * alphaBynarized + 255) >> 8));
                    // Written back in the same ARGB packing it was read from.
                    urlList[colorHeader + y] = (alphaBynarized << 24) + (redBynarized << 16) + (greenBynarized << 8) + blueBynarized;
                }
            }
        }

        /// <summary>
        /// Byte-array variant: destination and source are runs of 4 bytes per pixel in R, G, B, A
        /// order, with colorHeader and activeVersion as byte offsets, plus one mask byte per pixel
        /// from keywordsPosition. Pixel y spans bytes offset + 4y through offset + 4y + 3 in both
        /// runs.
        /// </summary>
        internal override void EditEmulator(byte[] urlList, int colorHeader, int propStoreAvailable, byte[] nodeCount, int activeVersion, byte[] keywordsCache, int keywordsPosition)
        {
            byte redBynarized, greenBynarized, blueBynarized, alphaBynarized;
            byte alpha, red, green, blue;
            for (int y = 0; y < propStoreAvailable; y++)
            {
                 if (keywordsCache[keywordsPosition + y] == 0) continue;

                {
                    byte channelA = keywordsCache[keywordsPosition + y];

                    // Here alpha is the last byte of each pixel, whereas in the packed ints it is
                    // the top byte.
                    red = nodeCount[activeVersion + y * 4];
                    green = nodeCount[activeVersion + y * 4 + 1];
                    blue = nodeCount[activeVersion + y * 4 + 2];
                    alpha = nodeCount[activeVersion + y * 4 + 3];

                    double rgba_R = (double)channelA * ((double)red) / 65025.0;
                    double rgba_G = (double)channelA * ((double)green) / 65025.0;
                    double rgba_B = (double)channelA * ((double)blue) / 65025.0;
                    double rgba_A = (double)channelA * ((double)alpha) / 65025.0; ;

                    if (rgba_A <= 0.0)
                    {
                        continue;
                    }                    

                    // The destination is read in the same 4-byte R, G, B, A order as the source.
                    redBynarized = urlList[colorHeader + y * 4];
                    greenBynarized = urlList[colorHeader + y * 4 + 1];
                    blueBynarized = urlList[colorHeader + y * 4 + 2];
                    alphaBynarized = urlList[colorHeader + y * 4 + 3];

                    double rgb_R = (double)redBynarized / 255.0;
                    double rgb_G = (double)greenBynarized / 255.0;
                    double rgb_B = (double)blueBynarized / 255.0;
                    int safeAlpha; if (alphaBynarized == 0) { safeAlpha = 1; } else { safeAlpha = alphaBynarized; } double rgb_A = (double)safeAlpha / 255.0;

                    if (channelA < 255)
                    {
                        alpha = (byte)((alpha * channelA + 255) >> 8);
                    }

                    // W3C Support
                    if (2 * rgba_R < rgba_A)
                    {
                        rgb_R = rgb_R * (rgba_A + (1.0 - rgb_R / rgb_A) * (2.0 * rgba_R - rgba_A)) + rgba_R * (1.0 - rgb_A) + rgb_R * (1.0 - rgba_A);
                    }
                    else if (8 * rgb_R <= rgb_A)
                    {
                        rgb_R = rgb_R * (rgba_A + (1.0 - rgb_R / rgb_A) * (2.0 * rgba_R - rgba_A) * (3.0 - 8.0 * rgb_R / rgb_A)) + rgba_R * (1.0 - rgb_A) + rgb_R * (1.0 - rgba_A);
                    }
                    else
                    {
                        rgb_R = rgb_R * rgba_A + ((double)Math.Sqrt(rgb_R / rgb_A) * rgb_A - rgb_R) * (2.0 * rgba_R - rgba_A) + rgba_R * (1.0 - rgb_A) + rgb_R * (1.0 - rgba_A);
                    }

                    if (2 * rgba_G < rgba_A)
                    {
                        rgb_G = rgb_G * (rgba_A + (1.0 - rgb_G / rgb_A) * (2.0 * rgba_G - rgba_A)) + rgba_G * (1.0 - rgb_A) + rgb_G * (1.0 - rgba_A);
                    }
                    else if (8 * rgb_G <= rgb_A)
                    {
                        rgb_G = rgb_G * (rgba_A + (1.0 - rgb_G / rgb_A) * (2.0 * rgba_G - rgba_A) * (3.0 - 8.0 * rgb_G / rgb_A)) + rgba_G * (1.0 - rgb_A) + rgb_G * (1.0 - rgba_A);
                    }
                    else
                    {
                        rgb_G = rgb_G * rgba_A + ((double)Math.Sqrt(rgb_G / rgb_A) * rgb_A - rgb_G) * (2.0 * rgba_G - rgba_A) + rgba_G * (1.0 - rgb_A) + rgb_G * (1.0 - rgba_A);
                    }

                    if (2 * rgba_B < rgba_A)
                    {
                        rgb_B = rgb_B * (rgba_A + (1.0 - rgb_B / rgb_A) * (2.0 * rgba_B - rgba_A)) + rgba_B * (1.0 - rgb_A) + rgb_B * (1.0 - rgba_A);
                    }
                    else if (8 * rgb_B <= rgb_A)
                    {
                        rgb_B = rgb_B * (rgba_A + (1.0 - rgb_B / rgb_A) * (2.0 * rgba_B - rgba_A) * (3.0 - 8.0 * rgb_B / rgb_A)) + rgba_B * (1.0 - rgb_A) + rgb_B * (1.0 - rgba_A);
                    }
                    else
                    {
                        rgb_B = rgb_B * rgba_A + ((double)Math.Sqrt(rgb_B / rgb_A) * rgb_A - rgb_B) * (2.0 * rgba_B - rgba_A) + rgba_B * (1.0 - rgb_A) + rgb_B * (1.0 - rgba_A);
                    }

                    // Rebuild
                    redBynarized = (byte)(rgb_R * 255.0 + 0.5);
                    greenBynarized = (byte)(rgb_G * 255.0 + 0.5);
                    blueBynarized = (byte)(rgb_B * 255.0 + 0.5);
                    alphaBynarized = (byte)(alpha + alphaBynarized - ((alpha * alphaBynarized + 255) >> 8));

                    // All four bytes are overwritten, alpha included, in the order they were read.
                    urlList[colorHeader + y * 4] = redBynarized;
                    urlList[colorHeader + y * 4 + 1] = greenBynarized;
                    urlList[colorHeader + y * 4 + 2] = blueBynarized;
                    urlList[colorHeader + y * 4 + 3] = alphaBynarized;
                }
            }
        }

        /// <summary>
        /// Blends one packed-ARGB color nodeCount into a 4-byte R, G, B, A destination, with the
        /// mask activeVersion read from index keywordsCache. The source is unpacked by shifts,
        /// while the destination is read bytewise.
        /// </summary>
        internal override void EditEmulator(byte[] urlList, int colorHeader, int propStoreAvailable, int nodeCount, byte[] activeVersion, int keywordsCache)
        {
            byte redBynarized, greenBynarized, blueBynarized, alphaBynarized;
            byte red, green, blue, alpha;
            for (int y = 0; y < propStoreAvailable; y++)
            {
                if (activeVersion[keywordsCache + y] != 0)
                {
                    byte channelA = activeVersion[keywordsCache + y];

                    // Unpacked again on each pixel for the same reason as in the packed
                    // constant-color overload: the coverage step below changes alpha.
                    alpha = (byte)(nodeCount >> 24 & 255);
                    red = (byte)(nodeCount >> 16 & 255);
                    green = (byte)(nodeCount >> 8 & 255);
                    blue = (byte)(nodeCount & 255);

                    double rgba_R = ((double)channelA) * ((double)red) / 65025.0;
                    double rgba_G = ((double)channelA) * ((double)green) / 65025.0;
                    double rgba_B = ((double)channelA) * ((double)blue) / 65025.0;
                    double rgba_A = ((double)channelA) * ((double)alpha) / 65025.0;

                    if (rgba_A <= 0.0)
                    {
                        continue;
                    }

                    // The destination keeps R first and A last, unlike the A-first packing of
                    // nodeCount; each is read by its own layout.
                    redBynarized = urlList[colorHeader + y * 4];
                    greenBynarized = urlList[colorHeader + y * 4 + 1];
                    blueBynarized = urlList[colorHeader + y * 4 + 2];
                    alphaBynarized = urlList[colorHeader + y * 4 + 3];

                    double rgb_R = ((double)redBynarized) / 255.0;
                    double rgb_G = ((double)greenBynarized) / 255.0;
                    double rgb_B = ((double)blueBynarized) / 255.0;
                    int safeAlpha; if (alphaBynarized == 0) { safeAlpha = 1; } else { safeAlpha = alphaBynarized; } double rgb_A = ((double)safeAlpha) / 255.0;

                    if (channelA < 255)
                    {
                        alpha = (byte)((alpha * channelA + 255) >> 8);
                    }

                    // W3C Support
                    if (2 * rgba_R < rgba_A)
                    {
                        rgb_R = rgb_R * (rgba_A + (1.0 - rgb_R / rgb_A) * (2.0 * rgba_R - rgba_A)) + rgba_R * (1.0 - rgb_A) + rgb_R * (1.0 - rgba_A);
                    }
                    else if (8 * rgb_R <= rgb_A)
                    {
                        rgb_R = rgb_R * (rgba_A + (1.0 - rgb_R / rgb_A) * (2.0 * rgba_R - rgba_A) * (3.0 - 8.0 * rgb_R / rgb_A)) + rgba_R * (1.0 - rgb_A) + rgb_R * (1.0 - rgba_A);
                    }
                    else
                    {
                        rgb_R = rgb_R * rgba_A + ((double)Math.Sqrt(rgb_R / rgb_A) * rgb_A - rgb_R) * (2.0 * rgba_R - rgba_A) + rgba_R * (1.0 - rgb_A) + rgb_R * (1.0 - rgba_A);
                    }

                    if (2 * rgba_G < rgba_A)
                    {
                        rgb_G = rgb_G * (rgba_A + (1.0 - rgb_G / rgb_A) * (2.0 * rgba_G - rgba_A)) + rgba_G * (1.0 - rgb_A) + rgb_G * (1.0 - rgba_A);
                    }
                    else if (8 * rgb_G <= rgb_A)
                    {
                        rgb_G = rgb_G * (rgba_A + (1.0 - rgb_G / rgb_A) * (2.0 * rgba_G - rgba_A) * (3.0 - 8.0 * rgb_G / rgb_A)) + rgba_G * (1.0 - rgb_A) + rgb_G * (1.0 - rgba_A);
                    }
                    else
                    {
                        rgb_G = rgb_G * rgba_A + ((double)Math.Sqrt(rgb_G / rgb_A) * rgb_A - rgb_G) * (2.0 * rgba_G - rgba_A) + rgba_G * (1.0 - rgb_A) + rgb_G * (1.0 - rgba_A);
                    }

                    if (2 * rgba_B < rgba_A)
                    {
                        rgb_B = rgb_B * (rgba_A + (1.0 - rgb_B / rgb_A) * (2.0 * rgba_B - rgba_A)) + rgba_B * (1.0 - rgb_A) + rgb_B * (1.0 - rgba_A);
                    }
                    else if (8 * rgb_B <= rgb_A)
                    {
                        rgb_B = rgb_B * (rgba_A + (1.0 - rgb_B / rgb_A) * (2.0 * rgba_B - rgba_A) * (3.0 - 8.0 * rgb_B / rgb_A)) + rgba_B * (1.0 - rgb_A) + rgb_B * (1.0 - rgba_A);
                    }
                    else
                    {
                        rgb_B = rgb_B * rgba_A + ((double)Math.Sqrt(rgb_B / rgb_A) * rgb_A - rgb_B) * (2.0 * rgba_B - rgba_A) + rgba_B * (1.0 - rgb_A) + rgb_B * (1.0 - rgba_A);
                    }

                    // Rebuild
                    redBynarized = (byte)(rgb_R * 255.0 + 0.5);
                    greenBynarized = (byte)(rgb_G * 255.0 + 0.5);
                    blueBynarized = (byte)(rgb_B * 255.0 + 0.5);
                    alphaBynarized = (byte)(alpha + alphaBynarized - ((alpha * alphaBynarized + 255) >> 8));
                    urlList[colorHeader + y * 4] = redBynarized;
                    urlList[colorHeader + y * 4 + 1] = greenBynarized;
                    urlList[colorHeader + y * 4 + 2] = blueBynarized;
                    urlList[colorHeader + y * 4 + 3] = alphaBynarized;
                }
            }
        }

        /// <summary>
        /// Blends a 4-byte R, G, B, A source run into a 3-byte R, G, B destination with no alpha,
        /// weighted by the mask from keywordsPosition. The destination steps by 3 bytes per pixel
        /// and the source by 4, so colorHeader and activeVersion are byte offsets into differently
        /// strided runs.
        /// </summary>
        internal override void ConnectOptions(byte[] urlList, int colorHeader, int propStoreAvailable, byte[] nodeCount, int activeVersion, byte[] keywordsCache, int keywordsPosition)
        {
            byte redBynarized, greenBynarized, blueBynarized, alphaBynarized;
            byte alpha, red, green, blue;
            for (int y = 0; y < propStoreAvailable; y++)
            {
                if (keywordsCache[keywordsPosition + y] == 0) continue;

                {
                    byte channelA = keywordsCache[keywordsPosition + y];

                    red = nodeCount[activeVersion + y * 4];
                    green = nodeCount[activeVersion + y * 4 + 1];
                    blue = nodeCount[activeVersion + y * 4 + 2];
                    alpha = nodeCount[activeVersion + y * 4 + 3];

                    double rgba_R = (double)channelA * ((double)red) / 65025.0;
                    double rgba_G = (double)channelA * ((double)green) / 65025.0;
                    double rgba_B = (double)channelA * ((double)blue) / 65025.0;
                    double rgba_A = (double)channelA * ((double)alpha) / 65025.0; ;

                    if (rgba_A <= 0.0)
                    {
                        continue;
                    }

                    // Stride 3: pixel y starts at colorHeader + 3y.
                    redBynarized = urlList[colorHeader + y * 3];
                    greenBynarized = urlList[colorHeader + y * 3 + 1];
                    blueBynarized = urlList[colorHeader + y * 3 + 2];
                    // The destination is treated as fully opaque, so rgb_A is 1.0 and the
                    // safeAlpha guard never replaces it.
                    alphaBynarized = 255;

                    double rgb_R = (double)redBynarized / 255.0;
                    double rgb_G = (double)greenBynarized / 255.0;
                    double rgb_B = (double)blueBynarized / 255.0;
                    int safeAlpha; if (alphaBynarized == 0) { safeAlpha = 1; } else { safeAlpha = alphaBynarized; } double rgb_A = (double)safeAlpha / 255.0;

                    if (channelA < 255)
                    {
                        alpha = (byte)((alpha * channelA + 255) >> 8);
                    }

                    // W3C Support
                    if (2 * rgba_R < rgba_A)
                    {
                        // With rgb_A at 1.0, rgb_R / rgb_A is just rgb_R and the rgba_R * (1 -
                        // rgb_A) term is zero. The result then depends only on the destination
                        // color, the coverage-weighted source and rgba_A.
                        rgb_R = rgb_R * (rgba_A + (1.0 - rgb_R / rgb_A) * (2.0 * rgba_R - rgba_A)) + rgba_R * (1.0 - rgb_A) + rgb_R * (1.0 - rgba_A);
                    }
                    else if (8 * rgb_R <= rgb_A)
                    {
                        rgb_R = rgb_R * (rgba_A + (1.0 - rgb_R / rgb_A) * (2.0 * rgba_R - rgba_A) * (3.0 - 8.0 * rgb_R / rgb_A)) + rgba_R * (1.0 - rgb_A) + rgb_R * (1.0 - rgba_A);
                    }
                    else
                    {
                        rgb_R = rgb_R * rgba_A + ((double)Math.Sqrt(rgb_R / rgb_A) * rgb_A - rgb_R) * (2.0 * rgba_R - rgba_A) + rgba_R * (1.0 - rgb_A) + rgb_R * (1.0 - rgba_A);
                    }

                    if (2 * rgba_G < rgba_A)
                    {
                        rgb_G = rgb_G * (rgba_A + (1.0 - rgb_G / rgb_A) * (2.0 * rgba_G - rgba_A)) + rgba_G * (1.0 - rgb_A) + rgb_G * (1.0 - rgba_A);
                    }
                    else if (8 * rgb_G <= rgb_A)
                    {
                        rgb_G = rgb_G * (rgba_A + (1.0 - rgb_G / rgb_A) * (2.0 * rgba_G - rgba_A) * (3.0 - 8.0 * rgb_G / rgb_A)) + rgba_G * (1.0 - rgb_A) + rgb_G * (1.0 - rgba_A);
                    }
                    else
                    {
                        rgb_G = rgb_G * rgba_A + ((double)Math.Sqrt(rgb_G / rgb_A) * rgb_A - rgb_G) * (2.0 * rgba_G - rgba_A) + rgba_G * (1.0 - rgb_A) + rgb_G * (1.0 - rgba_A);
                    }

                    if (2 * rgba_B < rgba_A)
                    {
                        rgb_B = rgb_B * (rgba_A + (1.0 - rgb_B / rgb_A) * (2.0 * rgba_B - rgba_A)) + rgba_B * (1.0 - rgb_A) + rgb_B * (1.0 - rgba_A);
                    }
                    else if (8 * rgb_B <= rgb_A)
                    {
                        rgb_B = rgb_B * (rgba_A + (1.0 - rgb_B / rgb_A) * (2.0 * rgba_B - rgba_A) * (3.0 - 8.0 * rgb_B / rgb_A)) + rgba_B * (1.0 - rgb_A) + rgb_B * (1.0 - rgba_A);
                    }
                    else
                    {
                        rgb_B = rgb_B * rgba_A + ((double)Math.Sqrt(rgb_B / rgb_A) * rgb_A - rgb_B) * (2.0 * rgba_B - rgba_A) + rgba_B * (1.0 - rgb_A) + rgb_B * (1.0 - rgba_A);
                    }

                    // Rebuild
                    redBynarized = (byte)(rgb_R * 255.0 + 0.5);
                    greenBynarized = (byte)(rgb_G * 255.0 + 0.5);
                    blueBynarized = (byte)(rgb_B * 255.0 + 0.5);
                    // Only the three color bytes are written, so each pixel keeps its 3-byte
                    // footprint.
                    urlList[colorHeader + y * 3] = redBynarized;
                    urlList[colorHeader + y * 3 + 1] = greenBynarized;
                    urlList[colorHeader + y * 3 + 2] = blueBynarized;
                }
            }
        }
    }
}
