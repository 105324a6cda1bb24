
/*
 * Applies an overlay blend in place to packed ARGB ints, four-byte R G B A frames, opaque
 * three-byte R G B frames and opaque one-byte grey frames. For each layout there is one overload
 * that takes a source buffer per pixel and one that takes a single colour. Each overload skips
 * pixels whose mask byte is 0 or whose scaled alpha is 0, and otherwise scales source alpha by
 * mask/255. For every channel it chooses one of two formulas, depending on whether the
 * premultiplied backdrop lies in the dark half (2·Dc < Da) or not. Frames that carry alpha are
 * then divided back by the union alpha Sa + Da − Sa·Da.
 */
namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Has no fields, so an instance keeps no state between calls.
    /// </summary>
    internal class OverlayBlendCompositor : BlendCompositor
    {
        public OverlayBlendCompositor() { }

        /// <summary>
        /// Blends packed ARGB source ints onto packed ARGB frame ints, both with alpha in bits
        /// 24–31.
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
                if (mask[maskOffset + j] != 0)
                {
                    src_a = (byte)((source[sourceOffset + j] >> 24) & 0xff);
                    src_r = (byte)((source[sourceOffset + j] >> 16) & 0xff);
                    src_g = (byte)((source[sourceOffset + j] >> 8) & 0xff);
                    src_b = (byte)((source[sourceOffset + j]) & 0xff);

                    // A mask of 255 leaves alpha as read. For example, alpha 255 with mask 128
                    // becomes (32640 + 255) >> 8 = 128.
                    if (mask[maskOffset + j] < 255)
                    {
                        src_a = (byte)((src_a * mask[maskOffset + j] + 255) >> 8);
                    }

                    if (src_a != 0)
                    {
                        // Source colour premultiplied by the masked alpha.
                        opacity_r = (byte)((src_r * src_a + 255) >> 8);
                        opacity_g = (byte)((src_g * src_a + 255) >> 8);
                        opacity_b = (byte)((src_b * src_a + 255) >> 8);

                        back_a = (byte)((frame[frameOffset + j] >> 24) & 0xff);
                        back_r = (byte)((frame[frameOffset + j] >> 16) & 0xff);
                        back_g = (byte)((frame[frameOffset + j] >> 8) & 0xff);
                        back_b = (byte)((frame[frameOffset + j]) & 0xff);

                        // Backdrop premultiplied by its alpha. Every covered pixel goes through
                        // the overlay formulas, with no separate transparent-backdrop case.
                        int nova_red = (back_r * back_a + 255) >> 8;
                        int nova_green = (back_g * back_a + 255) >> 8;
                        int nova_blank = (back_b * back_a + 255) >> 8;

                        int temp_src = 255 - src_a;
                        int back_tmp = 255 - back_a;

                        // Dark half (2·Dc < Da) uses 2·Sc·Dc + Sc·(1−Da) + Dc·(1−Sa). The light
                        // half uses Sc·(1+Da) + Dc·(1+Sa) − 2·Sc·Dc − Sa·Da, the expanded form of
                        // Sa·Da − 2·(Da−Dc)·(Sa−Sc) + Sc·(1−Da) + Dc·(1−Sa). For example, an
                        // opaque backdrop red of 100 premultiplies to 100, and 200 < 255 selects
                        // the dark formula.
                        result_r = (byte)(2 * nova_red < back_a ?

                           (2 * opacity_r * nova_red + opacity_r * back_tmp + nova_red * temp_src) >> 8
                           : ((opacity_r * (255 + back_a) + nova_red * (255 + src_a) - 2 * nova_red * opacity_r - back_a * src_a + 255) >> 8));

                        result_g = (byte)(2 * nova_green < back_a ?
                                (2 * opacity_g * nova_green + opacity_g * back_tmp + nova_green * temp_src) >> 8
                                : ((opacity_g * (255 + back_a) + nova_green * (255 + src_a) - 2 * nova_green * opacity_g - back_a * src_a + 255) >> 8));

                        result_b = (byte)(2 * nova_blank < back_a ?
                                (2 * opacity_b * nova_blank + opacity_b * back_tmp + nova_blank * temp_src) >> 8
                                : ((opacity_b * (255 + back_a) + nova_blank * (255 + src_a) - 2 * nova_blank * opacity_b - back_a * src_a + 255) >> 8));

                        // Union alpha. The rounded product is never above back_a, so result_a is
                        // at least src_a. That keeps the divisions in the packing line defined.
                        result_a = (byte)(src_a + (back_a - ((src_a * back_a + 255) >> 8)));

                        // Divides each channel by result_a to leave premultiplied form, caps it at
                        // 255, and repacks the pixel as alpha, red, green and blue from the top
                        // byte down.
                        frame[frameOffset + j] = (result_a << 24) | (System.Math.Min(255, result_r * 255 / result_a) << 16) | (System.Math.Min(255, result_g * 255 / result_a) << 8) | System.Math.Min(255, result_b * 255 / result_a);
                    }
                }
            }
        }

        /// <summary>
        /// Blends a single packed colour onto a packed ARGB frame. The colour's red, green and blue
        /// are unpacked once before the loop; only its alpha is reread for each pixel.
        /// </summary>
        internal override void BlendRgba(int[] frame, int frameOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte src_a;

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
                    // Reset each pixel because the mask scaling overwrites src_a.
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

                        back_a = (byte)((frame[frameOffset + j] >> 24) & 0xff);
                        back_r = (byte)((frame[frameOffset + j] >> 16) & 0xff);
                        back_g = (byte)((frame[frameOffset + j] >> 8) & 0xff);
                        back_b = (byte)((frame[frameOffset + j]) & 0xff);

                        int nova_red = (back_r * back_a + 255) >> 8;
                        int nova_green = (back_g * back_a + 255) >> 8;
                        int nova_blank = (back_b * back_a + 255) >> 8;

                        int temp_src = 255 - src_a;
                        int back_tmp = 255 - back_a;

                        // Uses the same dark and light split and formulas as the per-pixel packed
                        // overload.
                        result_r = (byte)(2 * nova_red < back_a ?
                            (2 * opacity_r * nova_red + opacity_r * back_tmp + nova_red * temp_src) >> 8
                           : ((opacity_r * (255 + back_a) + nova_red * (255 + src_a) - 2 * nova_red * opacity_r - back_a * src_a + 255) >> 8));

                        result_g = (byte)(2 * nova_green < back_a ?
                                (2 * opacity_g * nova_green + opacity_g * back_tmp + nova_green * temp_src) >> 8
                               : ((opacity_g * (255 + back_a) + nova_green * (255 + src_a) - 2 * nova_green * opacity_g - back_a * src_a + 255) >> 8));

                        result_b = (byte)(2 * nova_blank < back_a ?
                           (2 * opacity_b * nova_blank + opacity_b * back_tmp + nova_blank * temp_src) >> 8
                           : ((opacity_b * (255 + back_a) + nova_blank * (255 + src_a) - 2 * nova_blank * opacity_b - back_a * src_a + 255) >> 8));

                        result_a = (byte)(src_a + (back_a - ((src_a * back_a + 255) >> 8)));

                        // Converts each channel back from premultiplied form with a cap at 255,
                        // then packs it as alpha, red, green and blue.
                        frame[frameOffset + j] = (result_a << 24) | (System.Math.Min(255, result_r * 255 / result_a) << 16) | (System.Math.Min(255, result_g * 255 / result_a) << 8) | System.Math.Min(255, result_b * 255 / result_a);
                    }
                }
            }
        }

        /// <summary>
        /// Byte-array form of the per-pixel overlay. Both buffers hold R, G, B, A with four bytes
        /// per pixel, so pixel j starts at offset + j·4.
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
                        back_a = frame[frameOffset + j * 4 + 3];

                        // Backdrop premultiplied by its alpha, read from the fourth byte.
                        int nova_red = (back_r * back_a + 255) >> 8;
                        int nova_green = (back_g * back_a + 255) >> 8;
                        int nova_blank = (back_b * back_a + 255) >> 8;

                        int temp_src = 255 - src_a;
                        int back_tmp = 255 - back_a;

                        result_r = (byte)(2 * nova_red < back_a ?

                           (2 * opacity_r * nova_red + opacity_r * back_tmp + nova_red * temp_src) >> 8
                           : ((opacity_r * (255 + back_a) + nova_red * (255 + src_a) - 2 * nova_red * opacity_r - back_a * src_a + 255) >> 8));

                        result_g = (byte)(2 * nova_green < back_a ?
                                (2 * opacity_g * nova_green + opacity_g * back_tmp + nova_green * temp_src) >> 8
                                : ((opacity_g * (255 + back_a) + nova_green * (255 + src_a) - 2 * nova_green * opacity_g - back_a * src_a + 255) >> 8));

                        result_b = (byte)(2 * nova_blank < back_a ?
                                (2 * opacity_b * nova_blank + opacity_b * back_tmp + nova_blank * temp_src) >> 8
                                : ((opacity_b * (255 + back_a) + nova_blank * (255 + src_a) - 2 * nova_blank * opacity_b - back_a * src_a + 255) >> 8));

                        result_a = (byte)(src_a + (back_a - ((src_a * back_a + 255) >> 8)));

                        // Stores straight channels divided back by result_a, with alpha in the
                        // fourth byte.
                        frame[frameOffset + j * 4] = (byte)System.Math.Min(255, result_r * 255 / result_a);
                        frame[frameOffset + j * 4 + 1] = (byte)System.Math.Min(255, result_g * 255 / result_a);
                        frame[frameOffset + j * 4 + 2] = (byte)System.Math.Min(255, result_b * 255 / result_a);
                        frame[frameOffset + j * 4 + 3] = result_a;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a solid packed colour onto a four-byte R, G, B, A frame. The colour keeps alpha
        /// in bits 24–31, while the frame keeps it in the fourth byte.
        /// </summary>
        internal override void BlendRgba(byte[] frame, int frameOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte src_a;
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
                    // Reloaded each pixel because mask scaling replaces it.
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

                        int nova_red = (back_r * back_a + 255) >> 8;
                        int nova_green = (back_g * back_a + 255) >> 8;
                        int nova_blank = (back_b * back_a + 255) >> 8;

                        int temp_src = 255 - src_a;
                        int back_tmp = 255 - back_a;

                        result_r = (byte)(2 * nova_red < back_a ?
                            (2 * opacity_r * nova_red + opacity_r * back_tmp + nova_red * temp_src) >> 8
                           : ((opacity_r * (255 + back_a) + nova_red * (255 + src_a) - 2 * nova_red * opacity_r - back_a * src_a + 255) >> 8));

                        result_g = (byte)(2 * nova_green < back_a ?
                                (2 * opacity_g * nova_green + opacity_g * back_tmp + nova_green * temp_src) >> 8
                               : ((opacity_g * (255 + back_a) + nova_green * (255 + src_a) - 2 * nova_green * opacity_g - back_a * src_a + 255) >> 8));

                        result_b = (byte)(2 * nova_blank < back_a ?
                           (2 * opacity_b * nova_blank + opacity_b * back_tmp + nova_blank * temp_src) >> 8
                           : ((opacity_b * (255 + back_a) + nova_blank * (255 + src_a) - 2 * nova_blank * opacity_b - back_a * src_a + 255) >> 8));

                        result_a = (byte)(src_a + (back_a - ((src_a * back_a + 255) >> 8)));

                        frame[frameOffset + j * 4] = (byte)System.Math.Min(255, result_r * 255 / result_a);
                        frame[frameOffset + j * 4 + 1] = (byte)System.Math.Min(255, result_g * 255 / result_a);
                        frame[frameOffset + j * 4 + 2] = (byte)System.Math.Min(255, result_b * 255 / result_a);
                        frame[frameOffset + j * 4 + 3] = result_a;
                    }
                }
            }
        }

        /// <summary>
        /// Blends four-byte R, G, B, A source pixels onto an opaque three-byte frame, with dst_a
        /// fixed at 255. Unlike the overloads whose frames have alpha, this one premultiplies the
        /// source colour before the mask is applied.
        /// </summary>
        internal override void BlendRgb(byte[] frame, int frameOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dst_a = 255;
            byte src_r, src_g, src_b, src_a;
            byte result_r, result_g, result_b;
            byte back_r, back_g, back_b;

            int src_a_int;

            for (int j = 0; j < count; j++)
            {
                if (mask[maskOffset + j] != 0)
                {
                    src_r = source[sourceOffset + j * 4];
                    src_g = source[sourceOffset + j * 4 + 1];
                    src_b = source[sourceOffset + j * 4 + 2];
                    src_a = source[sourceOffset + j * 4 + 3];
                    // For example, red 200 at alpha 128 becomes (25600 + 255) >> 8 = 100.
                    src_r = (byte)((src_r * src_a + 255) >> 8);
                    src_g = (byte)((src_g * src_a + 255) >> 8);
                    src_b = (byte)((src_b * src_a + 255) >> 8);

                    // Here the mask scales the premultiplied colour channels together with alpha,
                    // so they stay in proportion to it.
                    if (mask[maskOffset + j] < 255)
                    {
                        // For example, a premultiplied 100 with mask 128 becomes (12800 + 255) >>
                        // 8 = 50, and alpha 128 becomes 64.
                        src_r = (byte)((src_r * mask[maskOffset + j] + 255) >> 8);
                        src_g = (byte)((src_g * mask[maskOffset + j] + 255) >> 8);
                        src_b = (byte)((src_b * mask[maskOffset + j] + 255) >> 8);
                        src_a = (byte)((src_a * mask[maskOffset + j] + 255) >> 8);
                    }

                    if (src_a != 0)
                    {
                        back_r = frame[frameOffset + j * 3];
                        back_g = frame[frameOffset + j * 3 + 1];
                        back_b = frame[frameOffset + j * 3 + 2];

                        int temp_src = 255 - src_a;
                        // Always 0 with dst_a 255, so the src·back_tmp terms contribute nothing.
                        int back_tmp = 255 - dst_a;

                        // Sa·Da, the leading term of the light-half formula.
                        src_a_int = src_a * dst_a;

                        // 2·back_r < 255 selects the dark half, which covers backdrop values
                        // 0–127. Take a premultiplied source of 100 at alpha 128. Over backdrop
                        // 100 the dark form gives (20000 + 0 + 12700) >> 8 = 127. Over backdrop
                        // 200 the light form gives (32640 − 3080 + 0 + 25400 + 255) >> 8 = 215.
                        result_r = (byte)(2 * back_r < dst_a ?

                           (2 * src_r * back_r + src_r * back_tmp + back_r * temp_src) >> 8
                           : ((src_a_int - 2 * (dst_a - back_r) * (src_a - src_r) + src_r * back_tmp + back_r * temp_src + 255) >> 8));

                        result_g = (byte)(2 * back_g < dst_a ?
                                (2 * src_g * back_g + src_g * back_tmp + back_g * temp_src) >> 8
                                : ((src_a_int - 2 * (dst_a - back_g) * (src_a - src_g) + src_g * back_tmp + back_g * temp_src + 255) >> 8));

                        result_b = (byte)(2 * back_b < dst_a ?
                                (2 * src_b * back_b + src_b * back_tmp + back_b * temp_src) >> 8
                                : ((src_a_int - 2 * (dst_a - back_b) * (src_a - src_b) + src_b * back_tmp + back_b * temp_src + 255) >> 8));

                        // The frame stays opaque, so the values are stored without dividing by
                        // alpha.
                        frame[frameOffset + j * 3] = result_r;
                        frame[frameOffset + j * 3 + 1] = result_g;
                        frame[frameOffset + j * 3 + 2] = result_b;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour form of the RGB overlay. The colour is split and premultiplied inside the
        /// loop for every covered pixel, because the mask scaling overwrites those channels.
        /// </summary>
        internal override void BlendRgb(byte[] frame, int frameOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dst_a = 255;

            byte src_r, src_g, src_b, src_a;

            byte result_r, result_g, result_b;
            byte back_r, back_g, back_b;

            int src_a_int;

            for (int j = 0; j < count; j++)
            {
                if (mask[maskOffset + j] != 0)
                {
                    src_a = (byte)((color >> 24) & 0xff);
                    src_r = (byte)((color >> 16) & 0xff);
                    src_g = (byte)((color >> 8) & 0xff);
                    src_b = (byte)((color) & 0xff);
                    // Premultiplies the colour by its own alpha from bits 24–31 before the mask is
                    // applied.
                    src_r = (byte)((src_r * src_a + 255) >> 8);
                    src_g = (byte)((src_g * src_a + 255) >> 8);
                    src_b = (byte)((src_b * src_a + 255) >> 8);

                    if (mask[maskOffset + j] < 255)
                    {
                        src_r = (byte)((src_r * mask[maskOffset + j] + 255) >> 8);
                        src_g = (byte)((src_g * mask[maskOffset + j] + 255) >> 8);
                        src_b = (byte)((src_b * mask[maskOffset + j] + 255) >> 8);
                        src_a = (byte)((src_a * mask[maskOffset + j] + 255) >> 8);
                    }

                    if (src_a != 0)
                    {
                        back_r = frame[frameOffset + j * 3];
                        back_g = frame[frameOffset + j * 3 + 1];
                        back_b = frame[frameOffset + j * 3 + 2];

                        int temp_src = 255 - src_a;
                        int back_tmp = 255 - dst_a;

                        src_a_int = src_a * dst_a;

                        // Uses the same dark and light formulas as the per-pixel RGB overload.
                        result_r = (byte)(2 * back_r < dst_a ?

                           (2 * src_r * back_r + src_r * back_tmp + back_r * temp_src) >> 8
                           : ((src_a_int - 2 * (dst_a - back_r) * (src_a - src_r) + src_r * back_tmp + back_r * temp_src + 255) >> 8));

                        result_g = (byte)(2 * back_g < dst_a ?
                                (2 * src_g * back_g + src_g * back_tmp + back_g * temp_src) >> 8
                                : ((src_a_int - 2 * (dst_a - back_g) * (src_a - src_g) + src_g * back_tmp + back_g * temp_src + 255) >> 8));

                        result_b = (byte)(2 * back_b < dst_a ?
                                (2 * src_b * back_b + src_b * back_tmp + back_b * temp_src) >> 8
                                : ((src_a_int - 2 * (dst_a - back_b) * (src_a - src_b) + src_b * back_tmp + back_b * temp_src + 255) >> 8));

                        frame[frameOffset + j * 3] = result_r;
                        frame[frameOffset + j * 3 + 1] = result_g;
                        frame[frameOffset + j * 3 + 2] = result_b;
                    }
                }
            }
        }

        /// <summary>
        /// Blends two-byte source pairs onto an opaque one-byte grey frame. In each pair, src_r
        /// (the second byte) acts as alpha, and src_a (the first byte) is the grey. Once
        /// premultiplied, src_a holds the premultiplied grey.
        /// </summary>
        internal override void BlendGray(byte[] frame, int frameOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dst_a = 255;
            byte src_a, src_r, result_r, back_r;

            int src_int;
            for (int j = 0; j < count; j++)
            {
                if (mask[maskOffset + j] != 0)
                {
                    src_a = source[sourceOffset + j * 2];
                    src_r = source[sourceOffset + j * 2 + 1];
                    src_a = (byte)((src_a * src_r + 255) >> 8);

                    if (mask[maskOffset + j] < 255)
                    {
                        // The mask scales the premultiplied grey and the alpha-role byte together,
                        // as in the RGB overloads.
                        src_r = (byte)((src_r * mask[maskOffset + j] + 255) >> 8);
                        src_a = (byte)((src_a * mask[maskOffset + j] + 255) >> 8);
                    }

                    // Skips the pixel when the alpha-role byte has been masked down to 0.
                    if (src_r != 0)
                    {

                        back_r = frame[frameOffset + j];

                        int temp_src = 255 - src_r;
                        int back_tmp = 255 - dst_a;

                        // Sa·Da for the light-half formula, with src_r as Sa.
                        src_int = src_r * dst_a;

                        // Uses the same dark and light split as the RGB overload, with src_r in
                        // the alpha role and src_a as the premultiplied source grey.
                        result_r = (byte)(2 * back_r < dst_a ?

                           (2 * src_a * back_r + src_a * back_tmp + back_r * temp_src) >> 8
                           : ((src_int - 2 * (dst_a - back_r) * (src_r - src_a) + src_a * back_tmp + back_r * temp_src + 255) >> 8));

                        frame[frameOffset + j] = result_r;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a solid colour onto an opaque grey frame. Bits 8–15 (src_g) act as alpha and the
        /// low byte (src_b) as grey, which is premultiplied by src_g before masking.
        /// </summary>
        internal override void BlendGray(byte[] frame, int frameOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dst_a = 255;
            byte src_g, src_b, result_r, back_r;

            int src_int;
            for (int j = 0; j < count; j++)
            {

                if (mask[maskOffset + j] != 0)
                {
                    // Both values are reread each pixel because the mask scaling overwrites them.
                    src_g = (byte)((color >> 8) & 0xff);
                    src_b = (byte)((color) & 0xff);
                    src_b = (byte)((src_b * src_g + 255) >> 8);

                    if (mask[maskOffset + j] < 255)
                    {
                        src_b = (byte)((src_b * mask[maskOffset + j] + 255) >> 8);
                        src_g = (byte)((src_g * mask[maskOffset + j] + 255) >> 8);
                    }

                    if (src_g != 0)
                    {

                        back_r = frame[frameOffset + j];

                        int temp_src = 255 - src_g;
                        int back_tmp = 255 - dst_a;

                        src_int = src_g * dst_a;

                        // The same overlay split as the per-pixel grey overload, with src_g as
                        // alpha and src_b as the premultiplied grey.
                        result_r = (byte)(2 * back_r < dst_a ?

                              (2 * src_b * back_r + src_b * back_tmp + back_r * temp_src) >> 8
                              : ((src_int - 2 * (dst_a - back_r) * (src_g - src_b) + src_b * back_tmp + back_r * temp_src + 255) >> 8));

                        frame[frameOffset + j] = result_r;
                    }
                }
            }
        }
    }
}
