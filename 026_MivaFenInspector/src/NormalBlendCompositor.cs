/*
 * Composites a foreground onto a destination buffer in place, pixel by pixel, weighted by a
 * separate one-byte-per-pixel mask buffer. The foreground is either a per-pixel colour buffer or
 * one packed 32-bit colour. Each override walks count pixels from the given start indices. Any
 * pixel whose mask byte or foreground alpha is zero is left untouched. Destination layouts differ
 * by method: packed ints, four bytes per pixel, one grey byte, two bytes (value then alpha) or
 * three bytes. The weight is mask times foreground alpha, and each channel becomes
 * old*(1-weight)+new*weight, truncated to a byte.
 */
using System;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Overrides all ten blend members of BlendCompositor, whose versions either throw
    /// NotSupportedException or, for the single-colour BlendRgb, do nothing, so callers holding the
    /// base type get working blends.
    /// </summary>
    class NormalBlendCompositor : BlendCompositor
    {
        #region IMAGE_PROCESSING_FUNCTIONS

        #region Blend
        public NormalBlendCompositor()
        {
        }

        /// <summary>
        /// Destination and foreground are packed-int arrays indexed in step (ci+i, fi+i). Alpha
        /// sits in bits 24-31, and the shifts below read bits 16-23 as blue and bits 0-7 as red.
        /// </summary>
        internal override void BlendRgba(int[] c, int ci, int count, int[] f, int fi, byte[] a, int ai)
        {
            for (int i = 0; i < count; i += 1)
            {
                // Coverage is foreground alpha times mask, scaled back to 0-255 by adding 0xFF and
                // shifting right 8. For example, 255 and 255 give (65025+255)>>8 = 255, and 128
                // and 255 give 32895>>8 = 128. A zero on either side gives 0, and the pixel is
                // skipped.
                byte a1 = (byte)((((f[fi + i] >> 24) & 0xFF) * a[ai + i] + 0xFF) >> 8);

                if (a1 > 0)
                {
                    // Full coverage copies the foreground word whole, alpha included, and skips
                    // the floating-point path.
                    if (a1 == 0xFF)
                    {
                        c[ci + i] = f[fi + i];
                    }
                    else
                    {
                        byte f_b = (byte)((f[fi + i] >> 16) & 0xFF);
                        byte f_g = (byte)((f[fi + i] >> 8) & 0xFF);
                        byte f_r = (byte)((f[fi + i] >> 0) & 0xFF);

                        byte c_a = (byte)((c[ci + i] >> 24) & 0xFF);
                        byte c_b = (byte)((c[ci + i] >> 16) & 0xFF);
                        byte c_g = (byte)((c[ci + i] >> 8) & 0xFF);
                        byte c_r = (byte)((c[ci + i] >> 0) & 0xFF);

                        // The weight divides by 256, so the largest value reaching here, 254,
                        // gives about 0.992.
                        double fp = (double)a1 / 256;

                        // For a transparent destination, cp becomes fp, the stored alpha becomes
                        // fp*256 truncated, and fp becomes exactly 1, so the colour channels take
                        // the foreground values. For example, a1=128 gives alpha 128 with the
                        // foreground RGB. Any nonzero destination alpha is written back unchanged.
                        if (c_a == 0)
                        {
                            double cp = (double)c_a / 256;
                            cp = cp + fp - cp * fp;
                            c_a = (byte)(cp * 256);
                            fp = fp / cp;
                        }

                        double fp_c = 1 - fp;

                        // Linear mix truncated by the byte cast; for example, c_r=100, f_r=200 and
                        // fp=0.5 give 150.
                        c_r = (byte)(c_r * fp_c + f_r * fp);
                        c_g = (byte)(c_g * fp_c + f_g * fp);
                        c_b = (byte)(c_b * fp_c + f_b * fp);

                        // Repacks in the same bit layout that was read.
                        c[ci + i] = ((c_a << 24) | (c_b << 16) | (c_g << 8) | c_r);
                    }
                }
            }
        }

        /// <summary>
        /// Same steps as the array overload, but one packed colour serves every pixel, so its
        /// channels are unpacked once before the loop.
        /// </summary>
        internal override void BlendRgba(int[] c, int ci, int count, int f, byte[] a, int ai)
        {
            byte f_a = (byte)((f >> 24) & 0xFF);
            byte f_b = (byte)((f >> 16) & 0xFF);
            byte f_g = (byte)((f >> 8) & 0xFF);
            byte f_r = (byte)((f >> 0) & 0xFF);

            for (int i = 0; i < count; i += 1)
            {
                // The shortcut below writes f only when f_a and the mask byte are both 255.
                byte a1 = (byte)((f_a * a[ai + i] + 0xFF) >> 8);

                if (a1 > 0)
                {
                    if (a1 == 0xFF)
                    {
                        c[ci + i] = f;
                    }
                    else
                    {
                        byte c_a = (byte)((c[ci + i] >> 24) & 0xFF);
                        byte c_b = (byte)((c[ci + i] >> 16) & 0xFF);
                        byte c_g = (byte)((c[ci + i] >> 8) & 0xFF);
                        byte c_r = (byte)((c[ci + i] >> 0) & 0xFF);

                        double fp = (double)a1 / 256;

                        if (c_a == 0)
                        {
                            double cp = (double)c_a / 256;
                            cp = cp + fp - cp * fp;
                            c_a = (byte)(cp * 256);
                            fp = fp / cp;
                        }

                        double fp_c = 1 - fp;

                        c_r = (byte)(c_r * fp_c + f_r * fp);
                        c_g = (byte)(c_g * fp_c + f_g * fp);
                        c_b = (byte)(c_b * fp_c + f_b * fp);

                        c[ci + i] = ((c_a << 24) | (c_b << 16) | (c_g << 8) | c_r);
                    }
                }
            }
        }

        /// <summary>
        /// Both c and f hold four bytes per pixel in R,G,B,A order at offsets 0-3, while the mask
        /// holds one byte per pixel, hence 4*i against i.
        /// </summary>
        internal override void BlendRgba(byte[] c, int ci, int count, byte[] f, int fi, byte[] a, int ai)
        {
            for (int i = 0; i < count; i += 1)
            {
                if (a[ai + i] > 0)
                {
                    byte alpha = f[fi + 4 * i + 3];

                    if (alpha > 0)
                    {
                        byte f_r = f[fi + 4 * i];
                        byte f_g = f[fi + 4 * i + 1];
                        byte f_b = f[fi + 4 * i + 2];

                        byte c_r = c[ci + 4 * i];
                        byte c_g = c[ci + 4 * i + 1];
                        byte c_b = c[ci + 4 * i + 2];
                        byte c_a = c[ci + 4 * i + 3];

                        // The weight is mask*alpha/255², so 255 and 255 give exactly 1.0. There is
                        // no full-copy shortcut here, so a fully covered pixel still goes through
                        // the mix and keeps its own alpha unless that alpha was zero.
                        double fp = (double)a[ai + i] * alpha / 0xFF / 0xFF;

                        // Same transparent-destination rule as the int overloads, scaled by 0xFF:
                        // the alpha becomes fp*255 truncated and the colour is taken from the
                        // foreground.
                        if (c_a == 0)
                        {
                            double cp = (double)c_a / 0xFF;
                            cp = cp + fp - cp * fp;
                            c_a = (byte)(cp * 0xFF);
                            fp = fp / cp;
                        }

                        double fp_c = 1 - fp;

                        c_r = (byte)(c_r * fp_c + f_r * fp);
                        c_g = (byte)(c_g * fp_c + f_g * fp);
                        c_b = (byte)(c_b * fp_c + f_b * fp);

                        c[ci + 4 * i] = c_r;
                        c[ci + 4 * i + 1] = c_g;
                        c[ci + 4 * i + 2] = c_b;
                        c[ci + 4 * i + 3] = c_a;
                    }
                }
            }
        }

        /// <summary>
        /// The packed colour is read with red in bits 16-23 and blue in bits 0-7, the reverse of
        /// the int-array overloads, and is written into the R,G,B,A byte layout.
        /// </summary>
        internal override void BlendRgba(byte[] c, int ci, int count, int f, byte[] a, int ai)
        {
            byte f_r = (byte)((f >> 16) & 0xFF);
            byte f_g = (byte)((f >> 8) & 0xFF);
            byte f_b = (byte)((f >> 0) & 0xFF);
            byte f_a = (byte)((f >> 24) & 0xFF);

            for (int i = 0; i < count; i += 1)
            {
                if (a[ai + i] > 0)
                {
                    if (f_a > 0)
                    {
                        // Rounded product as in the int overloads; it equals 255 only when f_a and
                        // the mask byte are both 255.
                        byte alpha = (byte)((f_a * a[ai + i] + 0xFF) >> 8);

                        // Full coverage writes the four foreground bytes directly.
                        if (alpha == 0xFF)
                        {
                            c[ci + 4 * i] = f_r;
                            c[ci + 4 * i + 1] = f_g;
                            c[ci + 4 * i + 2] = f_b;
                            c[ci + 4 * i + 3] = f_a;
                        }
                        else
                        {
                            var c_r = c[ci + 4 * i];
                            var c_g = c[ci + 4 * i + 1];
                            var c_b = c[ci + 4 * i + 2];
                            var c_a = c[ci + 4 * i + 3];

                            double fp = (double)alpha / 256;

                            if (c_a == 0)
                            {
                                double cp = (double)c_a / 256;
                                cp = cp + fp - cp * fp;
                                c_a = (byte)(cp * 256);
                                fp = fp / cp;
                            }

                            double fp_c = 1 - fp;

                            c_r = (byte)(c_r * fp_c + f_r * fp);
                            c_g = (byte)(c_g * fp_c + f_g * fp);
                            c_b = (byte)(c_b * fp_c + f_b * fp);

                            c[ci + 4 * i] = c_r;
                            c[ci + 4 * i + 1] = c_g;
                            c[ci + 4 * i + 2] = c_b;
                            c[ci + 4 * i + 3] = c_a;
                        }
                    }
                }
            }
        }

        #endregion

        #region Func

        /// <summary>
        /// The destination has one grey byte per pixel and no alpha, so only the value is mixed. Of
        /// each four-byte colour entry, byte 0 is the grey source and byte 3 its alpha. For
        /// example, v=40, r=240 with mask and alpha at 255 gives fp 1 and the result 240.
        /// </summary>
        internal override void BlendGray(byte[] p, int pi, int count, byte[] c, int ci, byte[] a, int ai)
        {
            for (int i = 0; i < count; i += 1)
            {
                if (a[ai + i] > 0)
                {
                    byte a1 = c[ci + 4 * i + 3];

                    if (a1 > 0)
                    {
                        byte r = c[ci + 4 * i];
                        byte v = p[pi + i];

                        double fp = (double)a[ai + i] * a1 / 0xFF / 0xFF;

                        double fp_c = 1 - fp;

                        p[pi + i] = (byte)(v * fp_c + r * fp);
                    }
                }
            }
        }

        /// <summary>
        /// Bits 24-31 are the alpha and bits 0-7 the grey value; the middle bytes are ignored.
        /// </summary>
        internal override void BlendGray(byte[] p, int pi, int count, int t, byte[] a, int ai)
        {
            byte t_a = (byte)((t >> 24) & 0xFF);
            byte t_b = (byte)((t >> 0) & 0xFF);

            for (int i = 0; i < count; i += 1)
            {
                if (a[ai + i] > 0)
                {
                    if (t_a > 0)
                    {
                        byte v = p[pi + i];

                        double fp = (double)a[ai + i] * t_a / 0xFF / 0xFF;

                        double fp_c = 1 - fp;

                        p[pi + i] = (byte)(v * fp_c + t_b * fp);
                    }
                }
            }
        }

        #endregion

        #region Func2

        /// <summary>
        /// Each destination pixel is two bytes, value then alpha. The source again uses four bytes
        /// per pixel, with byte 0 as the value and byte 3 as the alpha.
        /// </summary>
        internal override void BlendGrayAlpha(byte[] s, int si, int count, byte[] t, int ti, byte[] a, int ai)
        {
            for (int i = 0; i < count; i += 1)
            {
                if (a[ai + i] > 0)
                {
                    byte a1 = t[ti + 4 * i + 3];

                    if (a1 > 0)
                    {
                        byte r = t[ti + 4 * i];
                        byte v = s[si + 2 * i];
                        byte s_a = s[si + 2 * i + 1];

                        double fp = (double)a[ai + i] * a1 / 0xFF / 0xFF;

                        // For a transparent destination, the alpha is set to fp*255 truncated and
                        // fp becomes 1, so the value is replaced outright by the source value. A
                        // nonzero alpha is left as it is.
                        if (s_a == 0)
                        {
                            double sp = (double)s_a / 0xFF;
                            sp = sp + fp - sp * fp;
                            s_a = (byte)(sp * 0xFF);
                            fp = fp / sp;
                        }

                        double fp_c = 1 - fp;

                        v = (byte)(v * fp_c + r * fp);

                        s[si + 2 * i] = v;
                        s[si + 2 * i + 1] = s_a;
                    }
                }
            }
        }

        /// <summary>
        /// The names differ from the base: c is the packed colour (bits 24-31 alpha, bits 0-7
        /// value) and t/ti is the mask buffer.
        /// </summary>
        internal override void BlendGrayAlpha(byte[] s, int si, int count, int c, byte[] t, int ti)
        {
            byte c_a = (byte)((c >> 24) & 0xFF);
            byte c_b = (byte)((c >> 0) & 0xFF);

            for (int i = 0; i < count; i += 1)
            {
                if (t[ti + i] > 0)
                {
                    if (c_a > 0)
                    {
                        byte v = s[si + 2 * i];
                        byte s_a = s[si + 2 * i + 1];

                        double fp = (double)t[ti + i] * c_a / 0xFF / 0xFF;

                        if (s_a == 0)
                        {
                            double sp = (double)s_a / 0xFF;
                            sp = sp + fp - sp * fp;
                            s_a = (byte)(sp * 0xFF);
                            fp = fp / sp;
                        }

                        double fp_c = 1 - fp;

                        v = (byte)(v * fp_c + c_b * fp);

                        s[si + 2 * i] = v;
                        s[si + 2 * i + 1] = s_a;
                    }
                }
            }
        }

        #endregion

        #region Func3

        /// <summary>
        /// Each destination pixel is three bytes against four per source entry, and offsets 0-2 map
        /// straight across, so channel order passes through as stored. The three channel writes are
        /// independent, so their order has no effect.
        /// </summary>
        internal override void BlendRgb(byte[] s, int si, int count, byte[] t, int ti, byte[] a, int ai)
        {
            for (int i = 0; i < count; i += 1)
            {
                if (a[ai + i] > 0)
                {
                    byte a1 = t[ti + 4 * i + 3];

                    if (a1 > 0)
                    {
                        byte r = t[ti + 4 * i];
                        byte g = t[ti + 4 * i + 1];
                        byte b = t[ti + 4 * i + 2];

                        double fp = (double)a[ai + i] * a1 / 0xFF / 0xFF;

                        double fp_c = 1 - fp;

                        s[si + 3 * i + 2] = (byte)(s[si + 3 * i + 2] * fp_c + b * fp);
                        s[si + 3 * i + 1] = (byte)(s[si + 3 * i + 1] * fp_c + g * fp);
                        s[si + 3 * i + 0] = (byte)(s[si + 3 * i + 0] * fp_c + r * fp);
                    }
                }
            }
        }

        /// <summary>
        /// Red from bits 16-23 goes to destination offset 0 and blue from bits 0-7 to offset 2. No
        /// alpha byte exists in the destination, so only the three colour bytes change.
        /// </summary>
        internal override void BlendRgb(byte[] s, int si, int count, int c, byte[] a, int ai)
        {
            byte c_a = (byte)((c >> 24) & 0xFF);
            byte c_r = (byte)((c >> 16) & 0xFF);
            byte c_g = (byte)((c >> 8) & 0xFF);
            byte c_b = (byte)((c >> 0) & 0xFF);

            for (int i = 0; i < count; i += 1)
            {
                // Only perform if the alpha is greater than 0;
                if (a[ai + i] > 0)
                {
                    // Only perform if not a fully transparent color is specified.
                    if (c_a > 0)
                    {
                        // For example, mask 255 and c_a 255 give fp 1 and the colour replaces the
                        // pixel, while mask 128 gives about 0.502, an even mix.
                        double fp = (double)a[ai + i] * c_a / 0xFF / 0xFF;

                        double fp_c = 1 - fp;

                        s[si + 3 * i + 2] = (byte)(s[si + 3 * i + 2] * fp_c + c_b * fp);
                        s[si + 3 * i + 1] = (byte)(s[si + 3 * i + 1] * fp_c + c_g * fp);
                        s[si + 3 * i + 0] = (byte)(s[si + 3 * i + 0] * fp_c + c_r * fp);
                    }
                }
            }
        }
        #endregion
        #endregion // IMAGE_PROCESSING_FUNCTIONS
    }
}
