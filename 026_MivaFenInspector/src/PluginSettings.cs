/*
 * Mixes either a source pixel run or one packed int color into a destination buffer, weighted by a
 * byte mask. It handles several destination layouts: packed ints, and byte arrays with four, two,
 * one or three bytes per pixel. Each method walks the span with a step of four and scales the
 * source's top or fourth byte by the mask value. Where the destination has its own weight byte,
 * the two weights are combined as a + b − a·b, and the source weight is divided by that result
 * before each channel is mixed linearly. The int-color overloads unpack the color once before the
 * loop, while the array overloads read source bytes per pixel; all work is done in place on the
 * caller's arrays.
 */
namespace MivaFen.Inspector
{
    /// <summary>
    /// Holds no fields; the constructor only runs the BlendCompositor constructor.
    /// </summary>
    class PluginSettings : BlendCompositor
    {
        public PluginSettings()
            : base()
        {
        }

        /// <summary>
        /// Packed int form. Bits 24–31 weight the mix, and bits 16–23, 8–15 and 0–7 are the three
        /// channels. Each array gets its own offset, so source, destination and mask may start at
        /// different indices; the mask is read at the same index step as the pixels.
        /// </summary>
        internal override void BlendRgba(int[] destination, int destinationOffset, int length, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            for (int ii = 0; ii < length; ii = ii + 4)
            {
                // Scales the source's top byte by the mask with (x * m + 255) >> 8, since + binds
                // tighter than >>. For x = 255 and m = 255 this gives 65280 >> 8 = 255; for x =
                // 128 and m = 255 it gives 32895 >> 8 = 128.
                byte kk = (byte)(((source[sourceOffset + ii] >> 24) & 0xFF) * mask[maskOffset + ii] + 0xFF >> 8);
                kk = (byte)(kk / 0xFF);
                if (kk > 1)
                {
                    // A weight of 255 copies the source pixel unchanged and skips the
                    // floating-point mix.
                    if (kk == 0xFF)
                    {
                        destination[destinationOffset + ii] = source[sourceOffset + ii];
                    }
                    else
                    {
                        byte bg1 = (byte)((source[sourceOffset + ii] >> 16) & 0xFF);
                        byte br1 = (byte)((source[sourceOffset + ii] >> 08) & 0xFF);
                        byte bx = (byte)(source[sourceOffset + ii] & 0xFF);
                        byte bb2 = (byte)((destination[destinationOffset + ii] >> 24) & 0xFF);
                        byte bg2 = (byte)((destination[destinationOffset + ii] >> 16) & 0xFF);
                        byte br2 = (byte)((destination[destinationOffset + ii] >> 08) & 0xFF);
                        byte bx2 = (byte)(destination[destinationOffset + ii] & 0xFF);
                        double q = kk / 255.0;
                        double ba;
                        // When the destination's top byte is below 255, the combined weight is a +
                        // q − a·q, and the source weight is divided by it. Example: a = 128/255 ≈
                        // 0.502 and q = 0.5 give 0.751, stored as (byte)191.5 = 191, and q becomes
                        // ≈ 0.666. At 255 the step is skipped, because 1 + q − q stays 1.
                        if (bb2 != 0xFF)
                        {
                            ba = (bb2 / 255.0);
                            ba = ba + q - (ba * q);
                            bb2 = (byte)(ba * 255);
                            q = q / ba;
                        }
                        // Each channel becomes destination·(1 − q) + source·q; the byte casts
                        // truncate rather than round, so 127.9 becomes 127.
                        double bw = 1 - q;
                        bx2 = (byte)(bx2 * bw + bx * q);
                        br2 = (byte)(br2 * bw + br1 * q);
                        bg2 = (byte)(bg2 * bw + bg1 * q);

                        // The four shifted bytes do not overlap, so adding them equals a bitwise
                        // OR. A top byte of 128 or more sets the sign bit, making the stored int
                        // negative.
                        destination[destinationOffset + ii] = (bb2 << 24) + (bg2 << 16) + (br2 << 8) + bx2;
                    }
                }
            }
        }

        /// <summary>
        /// Same mix as the array overload, but one packed color is used for every pixel. Its four
        /// bytes are unpacked once before the loop, and the color's top byte is scaled by each mask
        /// value separately.
        /// </summary>
        internal override void BlendRgba(int[] destination, int destinationOffset, int length, int color, byte[] mask, int maskOffset)
        {
            byte bb1 = (byte)((color >> 24) & 0xFF);
            byte bg1 = (byte)((color >> 16) & 0xFF);
            byte br1 = (byte)((color >> 08) & 0xFF);
            byte bx = (byte)(color & 0xFF);
            for (int ii = 0; ii < length; ii = ii + 4)
            {
                byte kk = (byte)(bb1 * mask[maskOffset + ii] + 0xFF >> 8);
                kk = (byte)(kk / 0xFF);
                if (kk > 1)
                {
                    if (kk == 0xFF)
                    {
                        // At full weight the packed color is stored as is.
                        destination[destinationOffset + ii] = color;
                    }
                    else
                    {
                        byte bb2 = (byte)((destination[destinationOffset + ii] >> 24) & 0xFF);
                        byte bg2 = (byte)((destination[destinationOffset + ii] >> 16) & 0xFF);
                        byte br2 = (byte)((destination[destinationOffset + ii] >> 08) & 0xFF);
                        byte bx2 = (byte)(destination[destinationOffset + ii] & 0xFF);
                        double q = kk / 255.0;
                        double ba;
                        // Uses the same combined-weight rule as the packed source overload above.
                        if (bb2 != 0xFF)
                        {
                            ba = (bb2 / 255.0);
                            ba = ba + q - (ba * q);
                            bb2 = (byte)(ba * 255);
                            q = q / ba;
                        }
                        double bw = 1 - q;
                        bx2 = (byte)(bx2 * bw + bx * q);
                        br2 = (byte)(br2 * bw + br1 * q);
                        bg2 = (byte)(bg2 * bw + bg1 * q);

                        destination[destinationOffset + ii] = (bb2 << 24) + (bg2 << 16) + (br2 << 8) + bx2;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-array form with four bytes per source and destination pixel; the fourth byte
        /// weights the mix. Pixel ii is read at 4 * ii in source and destination and at ii in the
        /// mask, and a zero mask byte skips the pixel before any source byte is read.
        /// </summary>
        internal override void BlendRgba(byte[] destination, int destinationOffset, int length, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            for (int ii = 0; ii < length; ii = ii + 4)
            {
                if (mask[maskOffset + ii] > 0)
                {
                    byte q = source[sourceOffset + 4 * ii + 3];
                    q = (byte)(q / 255);
                    if (q > 1)
                    {
                        byte bb1 = source[sourceOffset + 4 * ii];
                        byte bg1 = source[sourceOffset + 4 * ii + 1];
                        byte br1 = source[sourceOffset + 4 * ii + 2];
                        byte bb2 = destination[destinationOffset + 4 * ii];
                        byte bg2 = destination[destinationOffset + 4 * ii + 1];
                        byte br2 = destination[destinationOffset + 4 * ii + 2];
                        byte bx2 = destination[destinationOffset + 4 * ii + 3];
                        // The int product mask·q, from 0 to 65025, is divided by 255 twice to give
                        // a weight from 0 to 1; for example, mask 128 with q 255 gives 128/255 ≈
                        // 0.502.
                        double ba = mask[maskOffset + ii] * q / 255.0 / 255.0;
                        double bw;
                        // The destination's fourth byte is combined with the weight as w + a −
                        // w·a, and the weight is divided by that result so the color mix accounts
                        // for the destination's own fourth byte. At 255 this step is skipped.
                        if (bx2 != 0xFF)
                        {
                            bw = (bx2 / 255.0);
                            bw = bw + ba - (bw * ba);
                            bx2 = (byte)(bw * 255);
                            ba /= bw;
                        }
                        double qu = 1 - ba;
                        br2 = (byte)(br2 * qu + br1 * ba);
                        bg2 = (byte)(bg2 * qu + bg1 * ba);
                        bb2 = (byte)(bb2 * qu + bb1 * ba);
                        // All four bytes are written back in the order they were read, with the
                        // updated fourth byte last.
                        destination[destinationOffset + 4 * ii] = bb2;
                        destination[destinationOffset + 4 * ii + 1] = bg2;
                        destination[destinationOffset + 4 * ii + 2] = br2;
                        destination[destinationOffset + 4 * ii + 3] = bx2;
                    }
                }
            }
        }

        /// <summary>
        /// Single-color form for four-byte pixels. Bits 16–23 of the color go to byte 0, bits 8–15
        /// to byte 1 and bits 0–7 to byte 2 of each destination pixel.
        /// </summary>
        internal override void BlendRgba(byte[] destination, int destinationOffset, int length, int color, byte[] mask, int maskOffset)
        {
            byte bg1 = (byte)((color >> 16) & 0xFF);
            byte br1 = (byte)((color >> 08) & 0xFF);
            byte bx = (byte)(color & 0xFF);
            for (int ii = 0; ii < length; ii = ii + 4)
            {
                if (mask[maskOffset + ii] > 0)
                {
                    // The color's top byte is read again for every pixel, so changes to kk in one
                    // pixel do not carry over to the next.
                    byte kk = (byte)((color >> 24) & 0xFF);
                    kk = (byte)(kk / 0xFF);
                    if (kk > 1)
                    {
                        // Scales by the mask with the same (x * m + 255) >> 8 rounding as the
                        // packed int overloads.
                        kk = (byte)(kk * mask[maskOffset + ii] + 0xFF >> 8);
                        // At full weight the color bytes are written directly, and the fourth byte
                        // is set to kk, which is 255 here.
                        if (kk == 0xFF)
                        {
                            destination[destinationOffset + 4 * ii] = bg1;
                            destination[destinationOffset + 4 * ii + 1] = br1;
                            destination[destinationOffset + 4 * ii + 2] = bx;
                            destination[destinationOffset + 4 * ii + 3] = kk;
                        }
                        else
                        {
                            byte bb2 = destination[destinationOffset + 4 * ii];
                            byte bg2 = destination[destinationOffset + 4 * ii + 1];
                            byte br2 = destination[destinationOffset + 4 * ii + 2];
                            byte bx2 = destination[destinationOffset + 4 * ii + 3];
                            double ba = kk / 255.0;
                            double bw;
                            if (bx2 != 255)
                            {
                                bw = (bx2 / 255.0);
                                bw = bw + ba - (bw * ba);
                                bx2 = (byte)(bw * 255);
                                ba /= bw;
                            }
                            double qu = 1 - ba;
                            // Channels are crossed the same way as in the direct write: bx goes to
                            // byte 2, br1 to byte 1 and bg1 to byte 0.
                            br2 = (byte)(br2 * qu + bx * ba);
                            bg2 = (byte)(bg2 * qu + br1 * ba);
                            bb2 = (byte)(bb2 * qu + bg1 * ba);
                            destination[destinationOffset + 4 * ii] = bb2;
                            destination[destinationOffset + 4 * ii + 1] = bg2;
                            destination[destinationOffset + 4 * ii + 2] = br2;
                            destination[destinationOffset + 4 * ii + 3] = bx2;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mixes four-byte source pixels into a one-byte-per-pixel destination using only the
        /// source's byte 0. The destination has no weight byte, so no combined weight is computed
        /// and the mix is a plain linear blend.
        /// </summary>
        internal override void BlendGray(byte[] destination, int destinationOffset, int length, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            for (int ii = 0; ii < length; ii = ii + 4)
            {
                if (mask[maskOffset + ii] > 0)
                {
                    byte q = source[sourceOffset + 4 * ii + 3];
                    q = (byte)(q / 255);
                    if (q > 1)
                    {
                        byte bb1 = source[sourceOffset + 4 * ii];
                        byte bb2 = destination[destinationOffset + ii];
                        // Mask 255 with q 255 gives weight 1, so the source byte replaces the
                        // destination; zero masks were already filtered out above.
                        double ba = mask[maskOffset + ii] * q / 255.0 / 255.0;
                        double bw = 1 - ba;
                        bb2 = (byte)(bb2 * bw + bb1 * ba);
                        destination[destinationOffset + ii] = bb2;
                    }
                }
            }
        }

        /// <summary>
        /// One-color gray form: only bits 24–31 and bits 0–7 of the color are used, and bits 8–23
        /// are ignored.
        /// </summary>
        internal override void BlendGray(byte[] destination, int destinationOffset, int length, int color, byte[] mask, int maskOffset)
        {
            byte q = (byte)((color >> 24) & 0xFF);//alpha
            byte bb1 = (byte)(color & 0xFF);
            for (int ii = 0; ii < length; ii = ii + 4)
            {
                if (mask[maskOffset + ii] > 0)
                {
                    // q is declared outside the loop and divided in place here, so the value one
                    // pixel leaves is what the next pixel starts from.
                    q = (byte)(q / 255);
                    if (q > 1)
                    {
                        byte bb2 = destination[destinationOffset + ii];
                        double ba = mask[maskOffset + ii] * q / 255.0 / 255.0;
                        double bw = 1 - ba;
                        bb2 = (byte)(bb2 * bw + bb1 * ba);
                        destination[destinationOffset + ii] = bb2;
                    }
                }
            }
        }

        /// <summary>
        /// Two bytes per destination pixel. Byte 0 holds the gray value, and byte 1 holds a weight
        /// that is combined with the source weight the same way as in the four-byte forms.
        /// </summary>
        internal override void BlendGrayAlpha(byte[] destination, int destinationOffset, int length, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            for (int ii = 0; ii < length; ii = ii + 4)
            {
                if (mask[maskOffset + ii] > 0)
                {
                    byte q = source[sourceOffset + 4 * ii + 3];
                    q = (byte)(q / 255);
                    if (q > 1)
                    {
                        byte bb1 = source[sourceOffset + 4 * ii];
                        // Destination pixel ii starts at 2 * ii, while the source still uses the 4
                        // * ii stride and reads only its bytes 0 and 3.
                        byte bb2 = destination[destinationOffset + 2 * ii];
                        byte bg2 = destination[destinationOffset + 2 * ii + 1];
                        double ba = mask[maskOffset + ii] * q / 255.0 / 255.0;
                        double bw;
                        if (bg2 != 255)
                        {
                            bw = (bg2 / 255.0);
                            bw = bw + ba - (bw * ba);
                            bg2 = (byte)(bw * 255);
                            ba /= bw;
                        }
                        double qu = 1 - ba;
                        bb2 = (byte)(bb2 * qu + bb1 * ba);
                        destination[destinationOffset + 2 * ii] = bb2;
                        destination[destinationOffset + 2 * ii + 1] = bg2;
                    }
                }
            }
        }

        /// <summary>
        /// Single-color counterpart of the two-byte form, using bits 0–7 of the color as the gray
        /// value.
        /// </summary>
        internal override void BlendGrayAlpha(byte[] destination, int destinationOffset, int length, int color, byte[] mask, int maskOffset)
        {
            byte q = (byte)((color >> 24) & 0xFF);//alpha
            byte bb1 = (byte)(color & 0xFF);
            for (int ii = 0; ii < length; ii = ii + 4)
            {
                if (mask[maskOffset + ii] > 0)
                {
                    // As in the one-byte color form, q is divided in place and its value carries
                    // across pixels.
                    q = (byte)(q / 255);
                    if (q > 1)
                    {
                        byte bb2 = destination[destinationOffset + 2 * ii];
                        byte bg2 = destination[destinationOffset + 2 * ii + 1];
                        double ba = mask[maskOffset + ii] * q / 255.0 / 255.0;
                        double bw;
                        if (bg2 != 255)
                        {
                            bw = (bg2 / 255.0);
                            bw = bw + ba - (bw * ba);
                            bg2 = (byte)(bw * 255);
                            ba /= bw;
                        }
                        double qu = 1 - ba;
                        bb2 = (byte)(bb2 * qu + bb1 * ba);
                        destination[destinationOffset + 2 * ii] = bb2;
                        destination[destinationOffset + 2 * ii + 1] = bg2;
                    }
                }
            }
        }

        /// <summary>
        /// Three bytes per destination pixel with no weight byte, so each channel is a straight
        /// linear mix by mask·q/65025. The source's fourth byte is used only for that weight.
        /// </summary>
        internal override void BlendRgb(byte[] destination, int destinationOffset, int length, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            for (int ii = 0; ii < length; ii = ii + 4)
            {
                if (mask[maskOffset + ii] > 0)
                {
                    byte q = source[sourceOffset + 4 * ii + 3];
                    q = (byte)(q / 255);
                    if (q > 1)
                    {
                        byte bb1 = source[sourceOffset + 4 * ii];
                        byte bg1 = source[sourceOffset + 4 * ii + 1];
                        byte br1 = source[sourceOffset + 4 * ii + 2];
                        // Destination pixel ii starts at 3 * ii, and source bytes 0–2 map to
                        // destination bytes 0–2 in the same order.
                        byte bb2 = destination[destinationOffset + 3 * ii];
                        byte bg2 = destination[destinationOffset + 3 * ii + 1];
                        byte br2 = destination[destinationOffset + 3 * ii + 2];
                        double ba = mask[maskOffset + ii] * q / 255.0 / 255.0;
                        double bw = 1 - ba;
                        br2 = (byte)(br2 * bw + br1 * ba);
                        bg2 = (byte)(bg2 * bw + bg1 * ba);
                        bb2 = (byte)(bb2 * bw + bb1 * ba);
                        destination[destinationOffset + 3 * ii] = bb2;
                        destination[destinationOffset + 3 * ii + 1] = bg2;
                        destination[destinationOffset + 3 * ii + 2] = br2;
                    }
                }
            }
        }

        /// <summary>
        /// Single-color three-byte form. As in the four-byte color form, bits 16–23 land in byte 0
        /// and bits 0–7 in byte 2.
        /// </summary>
        internal override void BlendRgb(byte[] destination, int destinationOffset, int length, int color, byte[] mask, int maskOffset)
        {
            byte q = (byte)((color >> 24) & 0xFF);
            byte bg1 = (byte)((color >> 16) & 0xFF);
            byte br1 = (byte)((color >> 08) & 0xFF);
            byte bx = (byte)(color & 0xFF);
            for (int ii = 0; ii < length; ii = ii + 4)
            {
                if (mask[maskOffset + ii] > 0)
                {
                    // q is divided in place here as well, so its value carries over between
                    // pixels.
                    q = (byte)(q / 255);
                    if (q > 1)
                    {
                        byte bb2 = destination[destinationOffset + 3 * ii];
                        byte bg2 = destination[destinationOffset + 3 * ii + 1];
                        byte br2 = destination[destinationOffset + 3 * ii + 2];
                        double ba = mask[maskOffset + ii] * q / 255.0 / 255.0;
                        double bw = 1 - ba;
                        br2 = (byte)(br2 * bw + bx * ba);
                        bg2 = (byte)(bg2 * bw + br1 * ba);
                        bb2 = (byte)(bb2 * bw + bg1 * ba);
                        destination[destinationOffset + 3 * ii] = bb2;
                        destination[destinationOffset + 3 * ii + 1] = bg2;
                        destination[destinationOffset + 3 * ii + 2] = br2;
                    }
                }
            }
        }
    }
}
