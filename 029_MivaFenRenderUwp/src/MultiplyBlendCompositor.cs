
/*
 * Applies a multiply blend in place to pixel buffers in five layouts: packed ARGB ints, four-byte
 * R G B A, three-byte R G B, one-byte grey, and two-byte grey plus alpha. For each layout there is
 * one overload that takes a source buffer with a value per pixel and one that takes a single solid
 * colour. Every overload walks count pixels and reads one mask byte per pixel. A mask of 0 skips
 * the pixel, 255 leaves source alpha unchanged, and any value in between scales it. Pixels whose
 * scaled alpha ends at 0 are also skipped. Where the frame has alpha, colour is blended
 * premultiplied as Sc·Dc + Sc·(1−Da) + Dc·(1−Sa) and then divided back by the union alpha Sa + Da
 * − Sa·Da.
 */
namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Has no fields, so an instance carries no state between calls and one instance can serve any
    /// number of blends.
    /// </summary>
    internal class MultiplyBlendCompositor : BlendCompositor
    {
        public MultiplyBlendCompositor() { }

        /// <summary>
        /// Blends count packed source ints onto count packed frame ints. Both hold alpha in bits
        /// 24–31, then red, green and blue. The mask is read one byte per pixel starting at
        /// maskOffset. A frame pixel keeps its old value whenever its mask byte is 0 or the scaled
        /// source alpha is 0.
        /// </summary>
        internal override void BlendRgba(int[] frame, int frameOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte src_a;
            byte src_r, src_g, src_b;
            byte opacity_r, opacity_g, opacity_b;
            byte result_a, result_r, result_g, result_b;
            byte back_a, back_r, back_g, back_b;

            for (int j = 0; j < count; j++)
            {
                // A zero mask byte leaves the frame pixel exactly as it was.
                if (mask[maskOffset + j] != 0)
                {
                    src_a = (byte)((source[sourceOffset + j] >> 24) & 0xff);
                    src_r = (byte)((source[sourceOffset + j] >> 16) & 0xff);
                    src_g = (byte)((source[sourceOffset + j] >> 8) & 0xff);
                    src_b = (byte)((source[sourceOffset + j]) & 0xff);

                    // A mask of 255 keeps source alpha as it is. Lower values scale alpha by
                    // mask/255 using the (x·y + 255) >> 8 rounding found throughout this file. For
                    // example, alpha 255 with mask 128 gives (32640 + 255) >> 8 = 128.
                    if (mask[maskOffset + j] < 255)
                    {
                        src_a = (byte)((src_a * mask[maskOffset + j] + 255) >> 8);
                    }

                    // A source reduced to zero alpha cannot change the frame, so the pixel is
                    // skipped and the frame value is kept.
                    if (src_a != 0)
                    {
                        // Premultiplies the source colour by its alpha. For example, red 200 at
                        // alpha 255 gives (51000 + 255) >> 8 = 200.
                        opacity_r = (byte)((src_r * src_a + 255) >> 8);
                        opacity_g = (byte)((src_g * src_a + 255) >> 8);
                        opacity_b = (byte)((src_b * src_a + 255) >> 8);

                        back_a = (byte)((frame[frameOffset + j] >> 24) & 0xff);
                        back_r = (byte)((frame[frameOffset + j] >> 16) & 0xff);
                        back_g = (byte)((frame[frameOffset + j] >> 8) & 0xff);
                        back_b = (byte)((frame[frameOffset + j]) & 0xff);

                        // Over a fully transparent backdrop the else branch writes the straight
                        // source colour with its scaled alpha. Only a non-zero back_a takes the
                        // formula path below.
                        if (back_a != 0)
                        {
                            // Premultiplies the backdrop colour by its own alpha so both operands
                            // are in the same form before the multiply formula.
                            int nova_red = (back_r * back_a + 255) >> 8;
                            int nova_green = (back_g * back_a + 255) >> 8;
                            int nova_blank = (back_b * back_a + 255) >> 8;

                            int temp_src = 255 - src_a;
                            int back_tmp = 255 - back_a;

                            // This is the premultiplied multiply Sc·Dc + Sc·(1−Da) + Dc·(1−Sa).
                            // Tracing source red 200 over backdrop red 100, both opaque: (200·100
                            // + 0 + 0 + 255) >> 8 = 79, close to the exact 200·100/255 ≈ 78.4.
                            result_r = (byte)((opacity_r * nova_red + opacity_r * back_tmp + nova_red * temp_src + 255) >> 8);
                            result_g = (byte)((opacity_g * nova_green + opacity_g * back_tmp + nova_green * temp_src + 255) >> 8);
                            result_b = (byte)((opacity_b * nova_blank + opacity_b * back_tmp + nova_blank * temp_src + 255) >> 8);
                            // Union alpha Sa + Da − Sa·Da. The rounded product never exceeds
                            // back_a, so result_a is at least src_a, which is non-zero here. The
                            // divisions on the next lines therefore always have a non-zero
                            // divisor.
                            result_a = (byte)(src_a + (back_a - ((src_a * back_a + 255) >> 8)));
                            // Converts back out of premultiplied form by scaling with
                            // 255/result_a. Math.Min caps at 255 any quotient that rounding pushes
                            // past a byte.
                            result_r = (byte)System.Math.Min(255, result_r * 255 / result_a);
                            result_g = (byte)System.Math.Min(255, result_g * 255 / result_a);
                            result_b = (byte)System.Math.Min(255, result_b * 255 / result_a);
                        }

                        else
                        {
                            result_r = src_r;
                            result_g = src_g;
                            result_b = src_b;
                            result_a = src_a;
                        }

                        // Repacks the pixel as alpha in bits 24–31, then red, green and blue. This
                        // matches the layout it was unpacked from.
                        frame[frameOffset + j] = (result_a << 24) | (result_r << 16) | (result_g << 8) | result_b;
                    }
                }
            }
        }


        /// <summary>
        /// Uses the same blend as the packed per-pixel overload, but every pixel's source is the
        /// one packed colour. Its red, green and blue are unpacked once before the loop; only its
        /// alpha is reread and mask-scaled for each pixel.
        /// </summary>
        internal override void BlendRgba(int[] frame, int frameOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte src_a;
            byte src_r, src_g, src_b;

            byte opacity_r, opacity_g, opacity_b;

            byte bg_r = (byte)((color >> 16) & 0xff);
            byte bg_g = (byte)((color >> 8) & 0xff);
            byte bg_b = (byte)((color) & 0xff);

            byte result_a, result_r, result_g, result_b;
            byte back_a, back_r, back_g, back_b;

            for (int j = 0; j < count; j++)
            {
                if (mask[maskOffset + j] != 0)
                {
                    // Reloaded on every pixel because the mask scaling below overwrites src_a with
                    // the previous pixel's value.
                    src_a = (byte)((color >> 24) & 0xff);
                    if (mask[maskOffset + j] < 255)
                    {
                        src_a = (byte)((src_a * mask[maskOffset + j] + 255) >> 8);
                    }

                    if (src_a != 0)
                    {
                        // Premultiplies the fixed colour channels by this pixel's scaled alpha, so
                        // the result varies with the mask byte.
                        opacity_r = (byte)((bg_r * src_a + 255) >> 8);
                        opacity_g = (byte)((bg_g * src_a + 255) >> 8);
                        opacity_b = (byte)((bg_b * src_a + 255) >> 8);

                        back_a = (byte)((frame[frameOffset + j] >> 24) & 0xff);
                        back_r = (byte)((frame[frameOffset + j] >> 16) & 0xff);
                        back_g = (byte)((frame[frameOffset + j] >> 8) & 0xff);
                        back_b = (byte)((frame[frameOffset + j]) & 0xff);

                        if (back_a != 0)
                        {
                            int nova_red = (back_r * back_a + 255) >> 8;
                            int nova_green = (back_g * back_a + 255) >> 8;
                            int nova_blank = (back_b * back_a + 255) >> 8;

                            int temp_src = 255 - src_a;
                            int back_tmp = 255 - back_a;

                            result_r = (byte)((opacity_r * nova_red + opacity_r * back_tmp + nova_red * temp_src + 255) >> 8);
                            result_g = (byte)((opacity_g * nova_green + opacity_g * back_tmp + nova_green * temp_src + 255) >> 8);
                            result_b = (byte)((opacity_b * nova_blank + opacity_b * back_tmp + nova_blank * temp_src + 255) >> 8);
                            result_a = (byte)(src_a + (back_a - ((src_a * back_a + 255) >> 8)));
                            result_r = (byte)System.Math.Min(255, result_r * 255 / result_a);
                            result_g = (byte)System.Math.Min(255, result_g * 255 / result_a);
                            result_b = (byte)System.Math.Min(255, result_b * 255 / result_a);
                        }

                        else
                        {
                            // Over a transparent backdrop, the colour's own channels are written
                            // unchanged, paired with the scaled alpha.
                            result_r = bg_r;
                            result_g = bg_g;
                            result_b = bg_b;
                            result_a = src_a;
                        }

                        frame[frameOffset + j] = (result_a << 24) | (result_r << 16) | (result_g << 8) | result_b;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-array form of the per-pixel blend. Frame and source both hold four bytes per pixel
        /// in R, G, B, A order, so pixel j starts at offset + j·4 in each. The arithmetic is the
        /// same as in the packed int overload.
        /// </summary>
        internal override void BlendRgba(byte[] frame, int frameOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte src_r, src_g, src_b, src_a;

            byte opacity_r, opacity_g, opacity_b;

            byte result_a, result_r, result_g, result_b;
            byte back_a, back_r, back_g, back_b;

            for (int j = 0; j < count; j++)
            {
                if (mask[maskOffset + j] != 0)
                {
                    src_r = source[sourceOffset + j * 4];
                    src_g = source[sourceOffset + j * 4 + 1];
                    src_b = source[sourceOffset + j * 4 + 2];
                    src_a = source[sourceOffset + j * 4 + 3];

                    if (mask[maskOffset + j] < 255)
                    {
                        src_a = (byte)((src_a * mask[maskOffset + j] + 255) >> 8);
                    }

                    if (src_a != 0)
                    {
                        opacity_r = (byte)((src_r * src_a + 255) >> 8);
                        opacity_g = (byte)((src_g * src_a + 255) >> 8);
                        opacity_b = (byte)((src_b * src_a + 255) >> 8);

                        back_r = frame[frameOffset + j * 4];
                        back_g = frame[frameOffset + j * 4 + 1];
                        back_b = frame[frameOffset + j * 4 + 2];
                        // In this layout alpha is the fourth byte, unlike the packed ints, where
                        // it is the top byte.
                        back_a = frame[frameOffset + j * 4 + 3];

                        if (back_a != 0)
                        {
                            int nova_red = (back_r * back_a + 255) >> 8;
                            int nova_green = (back_g * back_a + 255) >> 8;
                            int nova_blank = (back_b * back_a + 255) >> 8;

                            int temp_src = 255 - src_a;
                            int back_tmp = 255 - back_a;

                            result_r = (byte)((opacity_r * nova_red + opacity_r * back_tmp + nova_red * temp_src + 255) >> 8);
                            result_g = (byte)((opacity_g * nova_green + opacity_g * back_tmp + nova_green * temp_src + 255) >> 8);
                            result_b = (byte)((opacity_b * nova_blank + opacity_b * back_tmp + nova_blank * temp_src + 255) >> 8);
                            result_a = (byte)(src_a + (back_a - ((src_a * back_a + 255) >> 8)));
                            result_r = (byte)System.Math.Min(255, result_r * 255 / result_a);
                            result_g = (byte)System.Math.Min(255, result_g * 255 / result_a);
                            result_b = (byte)System.Math.Min(255, result_b * 255 / result_a);
                        }

                        else
                        {
                            result_r = src_r;
                            result_g = src_g;
                            result_b = src_b;
                            result_a = src_a;
                        }

                        // Writes straight (non-premultiplied) channels, with alpha in the fourth
                        // byte, so the frame stays in the layout it was read in.
                        frame[frameOffset + j * 4] = result_r;
                        frame[frameOffset + j * 4 + 1] = result_g;
                        frame[frameOffset + j * 4 + 2] = result_b;
                        frame[frameOffset + j * 4 + 3] = result_a;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a solid colour onto a four-byte R, G, B, A frame. The colour argument stays
        /// packed with alpha in bits 24–31 even though the frame stores alpha last.
        /// </summary>
        internal override void BlendRgba(byte[] frame, int frameOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte src_a;
            byte src_r, src_g, src_b;
            byte opacity_r, opacity_g, opacity_b;
            byte result_a, result_r, result_g, result_b;
            byte back_a, back_r, back_g, back_b;

            byte bg_r = (byte)((color >> 16) & 0xff);
            byte bg_g = (byte)((color >> 8) & 0xff);
            byte bg_b = (byte)((color) & 0xff);

            for (int j = 0; j < count; j++)
            {
                if (mask[maskOffset + j] != 0)
                {
                    // Reset on each pixel because the mask scaling below overwrites it.
                    src_a = (byte)((color >> 24) & 0xff);

                    if (mask[maskOffset + j] < 255)
                    {
                        src_a = (byte)((src_a * mask[maskOffset + j] + 255) >> 8);
                    }

                    if (src_a != 0)
                    {
                        opacity_r = (byte)((bg_r * src_a + 255) >> 8);
                        opacity_g = (byte)((bg_g * src_a + 255) >> 8);
                        opacity_b = (byte)((bg_b * src_a + 255) >> 8);

                        back_r = frame[frameOffset + j * 4];
                        back_g = frame[frameOffset + j * 4 + 1];
                        back_b = frame[frameOffset + j * 4 + 2];
                        back_a = frame[frameOffset + j * 4 + 3];

                        if (back_a != 0)
                        {
                            int nova_red = (back_r * back_a + 255) >> 8;
                            int nova_green = (back_g * back_a + 255) >> 8;
                            int nova_blank = (back_b * back_a + 255) >> 8;

                            int temp_src = 255 - src_a;
                            int back_tmp = 255 - back_a;

                            result_r = (byte)((opacity_r * nova_red + opacity_r * back_tmp + nova_red * temp_src + 255) >> 8);
                            result_g = (byte)((opacity_g * nova_green + opacity_g * back_tmp + nova_green * temp_src + 255) >> 8);
                            result_b = (byte)((opacity_b * nova_blank + opacity_b * back_tmp + nova_blank * temp_src + 255) >> 8);
                            result_a = (byte)(src_a + (back_a - ((src_a * back_a + 255) >> 8)));
                            result_r = (byte)System.Math.Min(255, result_r * 255 / result_a);
                            result_g = (byte)System.Math.Min(255, result_g * 255 / result_a);
                            result_b = (byte)System.Math.Min(255, result_b * 255 / result_a);
                        }

                        else
                        {
                            result_r = bg_r;
                            result_g = bg_g;
                            result_b = bg_b;
                            result_a = src_a;
                        }

                        frame[frameOffset + j * 4] = result_r;
                        frame[frameOffset + j * 4 + 1] = result_g;
                        frame[frameOffset + j * 4 + 2] = result_b;
                        frame[frameOffset + j * 4 + 3] = result_a;
                    }
                }
            }
        }

        /// <summary>
        /// Blends four-byte R, G, B, A source pixels onto a three-byte R, G, B frame. That frame
        /// has no alpha channel and is treated as opaque through dst_a = 255.
        /// </summary>
        internal override void BlendRgb(byte[] frame, int frameOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // This fixed backdrop alpha makes every frame pixel count as opaque, so the result
            // alpha is always 255 and is not stored.
            byte dst_a = 255;
            byte src_r, src_g, src_b, src_a;
            byte opacity_r, opacity_g, opacity_b;
            byte result_r, result_g, result_b;
            byte back_r, back_g, back_b;

            for (int j = 0; j < count; j++)
            {
                if (mask[maskOffset + j] != 0)
                {
                    src_r = source[sourceOffset + j * 4];
                    src_g = source[sourceOffset + j * 4 + 1];
                    src_b = source[sourceOffset + j * 4 + 2];
                    src_a = source[sourceOffset + j * 4 + 3];

                    if (mask[maskOffset + j] < 255)
                    {
                        src_a = (byte)((src_a * mask[maskOffset + j] + 255) >> 8);
                    }

                    if (src_a != 0)
                    {
                        opacity_r = (byte)((src_r * src_a + 255) >> 8);
                        opacity_g = (byte)((src_g * src_a + 255) >> 8);
                        opacity_b = (byte)((src_b * src_a + 255) >> 8);

                        // Frame pixels are three bytes apart, while source pixels are four bytes
                        // apart.
                        back_r = frame[frameOffset + j * 3];
                        back_g = frame[frameOffset + j * 3 + 1];
                        back_b = frame[frameOffset + j * 3 + 2];

                        int temp_src = 255 - src_a;
                        // With dst_a fixed at 255 this is always 0, so the Sc·(1−Da) term drops
                        // out. The frame also needs no premultiplying beforehand and no division
                        // afterwards.
                        int back_tmp = 255 - dst_a;

                        // Reduces to Sc·Dc + Dc·(1−Sa). For example, source red 200 at alpha 128
                        // premultiplies to 100. Over backdrop 100 that gives (10000 + 0 + 12700 +
                        // 255) >> 8 = 89.
                        result_r = (byte)((opacity_r * back_r + opacity_r * back_tmp + back_r * temp_src + 255) >> 8);
                        result_g = (byte)((opacity_g * back_g + opacity_g * back_tmp + back_g * temp_src + 255) >> 8);
                        result_b = (byte)((opacity_b * back_b + opacity_b * back_tmp + back_b * temp_src + 255) >> 8);

                        frame[frameOffset + j * 3] = result_r;
                        frame[frameOffset + j * 3 + 1] = result_g;
                        frame[frameOffset + j * 3 + 2] = result_b;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour form of the RGB blend. The colour's red, green and blue are read once
        /// before the loop; its alpha is taken from bits 24–31 and mask-scaled for each pixel.
        /// </summary>
        internal override void BlendRgb(byte[] frame, int frameOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dst_a = 255;

            byte src_r, src_g, src_b, src_a;

            byte opacity_r, opacity_g, opacity_b;

            byte result_r, result_g, result_b;
            byte back_r, back_g, back_b;

            byte bg_r = (byte)((color >> 16) & 0xff);
            byte bg_g = (byte)((color >> 8) & 0xff);
            byte bg_b = (byte)((color) & 0xff);


            for (int j = 0; j < count; j++)
            {
                if (mask[maskOffset + j] != 0)
                {
                    // Reloaded each iteration because mask scaling replaces it in place.
                    src_a = (byte)((color >> 24) & 0xff);
                    if (mask[maskOffset + j] < 255)
                    {
                        src_a = (byte)((src_a * mask[maskOffset + j] + 255) >> 8);
                    }

                    if (src_a != 0)
                    {
                        opacity_r = (byte)((bg_r * src_a + 255) >> 8);
                        opacity_g = (byte)((bg_g * src_a + 255) >> 8);
                        opacity_b = (byte)((bg_b * src_a + 255) >> 8);

                        back_r = frame[frameOffset + j * 3];
                        back_g = frame[frameOffset + j * 3 + 1];
                        back_b = frame[frameOffset + j * 3 + 2];


                        int temp_src = 255 - src_a;
                        int back_tmp = 255 - dst_a;

                        // Same reduced multiply as the per-pixel RGB overload, with the
                        // premultiplied colour as Sc.
                        result_r = (byte)((opacity_r * back_r + opacity_r * back_tmp + back_r * temp_src + 255) >> 8);
                        result_g = (byte)((opacity_g * back_g + opacity_g * back_tmp + back_g * temp_src + 255) >> 8);
                        result_b = (byte)((opacity_b * back_b + opacity_b * back_tmp + back_b * temp_src + 255) >> 8);

                        frame[frameOffset + j * 3] = result_r;
                        frame[frameOffset + j * 3 + 1] = result_g;
                        frame[frameOffset + j * 3 + 2] = result_b;
                    }
                }
            }
        }

        /// <summary>
        /// Blends two-byte source pairs onto a one-byte grey frame that is treated as opaque. In
        /// each pair, src_a (the first byte) is the grey level and src_r (the second byte) acts as
        /// alpha. src_r is the value the mask scales and the zero test checks.
        /// </summary>
        internal override void BlendGray(byte[] frame, int frameOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dst_a = 255;

            for (int j = 0; j < count; j++)
            {
                if (mask[maskOffset + j] != 0)
                {
                    byte src_a = source[sourceOffset + j * 2];
                    byte src_r = source[sourceOffset + j * 2 + 1];

                    if (mask[maskOffset + j] < 255)
                    {
                        // Only the alpha-role byte is mask-scaled; the grey is scaled when it is
                        // premultiplied below.
                        src_r = (byte)((src_r * mask[maskOffset + j] + 255) >> 8);
                    }

                    if (src_r != 0)
                    {
                        // Source grey premultiplied by the masked alpha-role byte.
                        byte opacity_r = (byte)((src_a * src_r + 255) >> 8);

                        byte result_r;
                        byte back_r = frame[frameOffset + j];

                        // src_g simply holds the backdrop grey. With dst_a at 255, no
                        // premultiplication is applied to it.
                        byte src_g = back_r;

                        int temp_src = 255 - src_r;
                        int back_tmp = 255 - dst_a;

                        // Same reduced form as the RGB overloads: Sc·Dc + Dc·(1−Sa), with back_tmp
                        // always 0.
                        result_r = (byte)(opacity_r * src_g + opacity_r * back_tmp + src_g * temp_src + 255 >> 8);

                        frame[frameOffset + j] = result_r;
                    }
                }
            }
        }


        /// <summary>
        /// Blends a solid colour onto a one-byte grey frame. The colour's low byte (src_b) is the
        /// grey and bits 8–15 (src_g) act as its alpha. src_g is reloaded and mask-scaled for each
        /// pixel, while src_b is read once.
        /// </summary>
        internal override void BlendGray(byte[] frame, int frameOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dst_a = 255;
            byte src_a, src_r, src_g;
            byte src_b = (byte)((color) & 0xff);

            for (int j = 0; j < count; j++)
            {
                if (mask[maskOffset + j] != 0)
                {
                    src_g = (byte)((color >> 8) & 0xff);

                    if (mask[maskOffset + j] < 255)
                    {
                        src_g = (byte)((src_g * mask[maskOffset + j] + 255) >> 8);
                    }

                    if (src_g != 0)
                    {
                        // Premultiplies the fixed grey by this pixel's scaled alpha.
                        byte opacity_r = (byte)((src_b * src_g + 255) >> 8);

                        byte result_r;
                        byte back_r = frame[frameOffset + j];

                        src_r = back_r;

                        int temp_src = 255 - src_g;
                        int back_tmp = 255 - dst_a;

                        // Sc·Dc + Dc·(1−Sa), with src_r holding the backdrop grey.
                        result_r = (byte)(opacity_r * src_r + opacity_r * back_tmp + src_r * temp_src + 255 >> 8);

                        frame[frameOffset + j] = result_r;
                    }
                }
            }
        }

        /// <summary>
        /// Blends two-byte source pairs onto a two-byte frame in which the first byte is grey and
        /// the second is alpha. In the source, src_a holds the grey and src_r the alpha, as in the
        /// per-pixel BlendGray.
        /// </summary>
        internal override void BlendGrayAlpha(byte[] frame, int frameOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte src_a, src_r, src_g;

            for (int j = 0; j < count; j++)
            {
                if (mask[maskOffset + j] != 0)
                {
                    src_a = source[sourceOffset + j * 2];
                    src_r = source[sourceOffset + j * 2 + 1];

                    if (mask[maskOffset + j] < 255)
                    {
                        src_r = (byte)((src_r * mask[maskOffset + j] + 255) >> 8);
                    }

                    if (src_r != 0)
                    {
                        // Premultiplied source grey, using the masked alpha.
                        byte opacity_r = (byte)((src_a * src_r + 255) >> 8);

                        byte result_r, result_a;
                        byte back_r = frame[frameOffset + j * 2];
                        byte back_a = frame[frameOffset + j * 2 + 1];

                        // The backdrop grey is premultiplied by back_a, as in the colour overloads.
                        src_g = (byte)((back_r * back_a + 255) >> 8);

                        int temp_src = 255 - src_r;
                        int back_tmp = 255 - back_a;

                        // There is no separate transparent-backdrop branch here. With back_a 0,
                        // src_g is 0 and back_tmp is 255, so this reduces to about opacity_r and
                        // result_a becomes src_r. The division then recovers the source grey.
                        result_r = (byte)(opacity_r * src_g + opacity_r * back_tmp + src_g * temp_src + 255 >> 8);
                        // Union alpha, as in the colour overloads. It is never below src_r, which
                        // is non-zero here, so the division that follows is defined.
                        result_a = (byte)(src_r + (back_a - ((src_r * back_a + 255) >> 8)));

                        // Stores the grey converted back out of premultiplied form and capped at
                        // 255. The new alpha goes in the next byte.
                        frame[frameOffset + j * 2] = (byte)System.Math.Min(255, result_r * 255 / result_a);
                        frame[frameOffset + j * 2 + 1] = result_a;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a solid colour onto a grey plus alpha frame, using the colour's low byte as grey
        /// and bits 8–15 as alpha, as the colour BlendGray does.
        /// </summary>
        internal override void BlendGrayAlpha(byte[] frame, int frameOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte src_a, src_r, src_g;
            byte src_b = (byte)((color) & 0xff);

            for (int j = 0; j < count; j++)
            {
                if (mask[maskOffset + j] != 0)
                {
                    // Reloaded each pixel because the mask scaling overwrites it.
                    src_g = (byte)((color >> 8) & 0xff);

                    if (mask[maskOffset + j] < 255)
                    {
                        src_g = (byte)((src_g * mask[maskOffset + j] + 255) >> 8);
                    }

                    if (src_g != 0)
                    {
                        byte opacity_r = (byte)((src_b * src_g + 255) >> 8);

                        byte result_r, result_a;
                        byte back_r = frame[frameOffset + j * 2];
                        byte back_a = frame[frameOffset + j * 2 + 1];

                        // Backdrop grey premultiplied by the frame's own alpha.
                        src_r = (byte)((back_r * back_a + 255) >> 8);

                        int temp_src = 255 - src_g;
                        int back_tmp = 255 - back_a;

                        result_r = (byte)(opacity_r * src_r + opacity_r * back_tmp + src_r * temp_src + 255 >> 8);
                        // Union alpha. It is at least src_g, so dividing by it on the next line is
                        // defined.
                        result_a = (byte)(src_g + (back_a - ((src_g * back_a + 255) >> 8)));

                        frame[frameOffset + j * 2] = (byte)System.Math.Min(255, result_r * 255 / result_a);
                        frame[frameOffset + j * 2 + 1] = result_a;
                    }
                }
            }
        }
    }
}
