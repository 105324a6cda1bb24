/*
 * Applies the color burn blend in place to a run of destination pixels, with one overload per
 * pixel layout: packed 32-bit ARGB ints, 4-byte RGBA, 3-byte RGB, 2-byte value plus alpha, and
 * 1-byte gray. Each method walks sessionCache pixels and skips any whose mask byte is zero. It
 * scales the source alpha by the mask and skips again if that alpha is zero. It then darkens each
 * destination channel from the matching source channel and writes the result back at the same
 * offset. Overloads with an int rootGenerator blend one solid color, the others read a per-pixel
 * source buffer, and none of the methods use fields.
 */
namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Blends pixels using the color burn mode.<br/>
    /// For internal use only.
    /// </summary>
    internal class AspectType : PathToken
    {
        /// <summary>
        /// Creates a new color burn blender.
        /// </summary>
        public AspectType()
        {
        }

        /// <summary>
        /// Blends packed ARGB ints (alpha in bits 24-31, then red, green, blue) from rootGenerator
        /// starting at valuesList onto idHeader starting at windowCount, for sessionCache pixels,
        /// with coverage bytes from parentCancel starting at urlCount. All three indexes advance by
        /// one per pixel, so each array must hold at least its offset plus sessionCache entries.
        /// </summary>
        internal override void SplitServer(int[] idHeader, int windowCount, int sessionCache, int[] rootGenerator, int valuesList, byte[] parentCancel, int urlCount)
        {
            byte sa, sr, sg, sb, ca, cr, cg, cb;
            for (int index = 0; index < sessionCache; index++)
            {
                // A zero mask byte leaves the destination pixel exactly as it was.
                if (parentCancel[urlCount + index] != 0)
                {
                    ca = (byte)((rootGenerator[valuesList + index] >> 24) & 0xff);
                    cr = (byte)((rootGenerator[valuesList + index] >> 16) & 0xff);
                    cg = (byte)((rootGenerator[valuesList + index] >> 8) & 0xff);
                    cb = (byte)(rootGenerator[valuesList + index] & 0xff);
                    // Below full coverage the source alpha is scaled by the mask with rounding: ca
                    // 200 and mask 128 give (25600 + 255) >> 8 = 100. At mask 255 the multiply is
                    // skipped, and the same formula would return ca unchanged anyway.
                    if (parentCancel[urlCount + index] < byte.MaxValue)
                        ca = (byte)((ca * parentCancel[urlCount + index] + 255) >> 8);
                    // Skipping a source that is transparent after masking matters: otherwise the
                    // channel formulas below would still add cr * (255 - sa) into each channel
                    // wherever destination alpha is below 255.
                    if (ca != 0)
                    {
                        sa = (byte)((idHeader[windowCount + index] >> 24) & 0xff);
                        sr = (byte)((idHeader[windowCount + index] >> 16) & 0xff);
                        sg = (byte)((idHeader[windowCount + index] >> 8) & 0xff);
                        sb = (byte)(idHeader[windowCount + index] & 0xff);
                        // cai holds 255 - sa, the destination's transparency, and weights the
                        // source color; sai holds 255 - ca and weights the destination color.
                        byte cai = (byte)(byte.MaxValue - sa);
                        byte sai = (byte)(byte.MaxValue - ca);
                        // Each product of a channel by the other layer's alpha lies in 0..65025,
                        // so the comparisons and sums below fit in an int.
                        int sb_ca = sb * ca;
                        int sg_ca = sg * ca;
                        int sr_ca = sr * ca;
                        int cr_sa = cr * sa;
                        int cg_sa = cg * sa;
                        int cb_sa = cb * sa;
                        int ca_sa = ca * sa;
                        // The first branch applies when the source channel is zero or cr*sa +
                        // sr*ca <= ca*sa; with both layers opaque it yields 0, and the cr == 0
                        // test also keeps the other branch from dividing by zero. Otherwise the
                        // burn term ca*(cr*sa + sr*ca - ca*sa)/cr is added, capped at 0xffff so
                        // the shift by 8 fits a byte. Example, both opaque, cr 128, sr 200:
                        // 255*18615/128 = 37084, plus 255 is 37339, >> 8 gives 145; with sr 100
                        // the first branch gives 0.
                        sr = (byte)((cr == 0 || cr_sa + sr_ca <= ca_sa ? cr * cai + sr * sai : System.Math.Min((ca * (cr_sa + sr_ca - ca_sa)) / cr + cr * cai + sr * sai + 255, 0xffff)) >> 8);
                        sg = (byte)((cg == 0 || cg_sa + sg_ca <= ca_sa ? cg * cai + sg * sai : System.Math.Min((ca * (cg_sa + sg_ca - ca_sa)) / cg + cg * cai + sg * sai + 255, 0xffff)) >> 8);
                        sb = (byte)((cb == 0 || cb_sa + sb_ca <= ca_sa ? cb * cai + sb * sai : System.Math.Min((ca * (cb_sa + sb_ca - ca_sa)) / cb + cb * cai + sb * sai + 255, 0xffff)) >> 8);
                        // Alpha becomes the union of both coverages and is updated only after the
                        // colors, which need the old sa: ca 128 and sa 128 give 256 - ((16384 +
                        // 255) >> 8) = 256 - 64 = 192.
                        sa = (byte)(ca + sa - ((ca * sa + 255) >> 8));
                        // An alpha of 128 or more lands in bit 31, so such pixels are stored as
                        // negative ints with the same bit pattern.
                        idHeader[windowCount + index] = (sa << 24) + (sr << 16) + (sg << 8) + sb;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-color form: rootGenerator is one ARGB color, valuesList is the mask array and
        /// parentCancel its start offset. Red, green and blue are unpacked once before the loop,
        /// while alpha is re-read per pixel because the mask rescales it.
        /// </summary>
        internal override void SplitServer(int[] idHeader, int windowCount, int sessionCache, int rootGenerator, byte[] valuesList, int parentCancel)
        {
            byte sa, sr, sg, sb, ca;
            byte cr = (byte)((rootGenerator >> 16) & 0xff);
            byte cg = (byte)((rootGenerator >> 8) & 0xff);
            byte cb = (byte)(rootGenerator & 0xff);
            for (int index = 0; index < sessionCache; index++)
            {
                if (valuesList[parentCancel + index] != 0)
                {
                    ca = (byte)((rootGenerator >> 24) & 0xff);
                    if (valuesList[parentCancel + index] < byte.MaxValue)
                        ca = (byte)((ca * valuesList[parentCancel + index] + 255) >> 8);
                    if (ca != 0)
                    {
                        sa = (byte)((idHeader[windowCount + index] >> 24) & 0xff);
                        sr = (byte)((idHeader[windowCount + index] >> 16) & 0xff);
                        sg = (byte)((idHeader[windowCount + index] >> 8) & 0xff);
                        sb = (byte)(idHeader[windowCount + index] & 0xff);
                        byte cai = (byte)(byte.MaxValue - sa);
                        byte sai = (byte)(byte.MaxValue - ca);
                        int sb_ca = sb * ca;
                        int sg_ca = sg * ca;
                        int sr_ca = sr * ca;
                        int cr_sa = cr * sa;
                        int cg_sa = cg * sa;
                        int cb_sa = cb * sa;
                        int ca_sa = ca * sa;
                        sr = (byte)((cr == 0 || cr_sa + sr_ca <= ca_sa ? cr * cai + sr * sai : System.Math.Min((ca * (cr_sa + sr_ca - ca_sa)) / cr + cr * cai + sr * sai + 255, 0xffff)) >> 8);
                        sg = (byte)((cg == 0 || cg_sa + sg_ca <= ca_sa ? cg * cai + sg * sai : System.Math.Min((ca * (cg_sa + sg_ca - ca_sa)) / cg + cg * cai + sg * sai + 255, 0xffff)) >> 8);
                        sb = (byte)((cb == 0 || cb_sa + sb_ca <= ca_sa ? cb * cai + sb * sai : System.Math.Min((ca * (cb_sa + sb_ca - ca_sa)) / cb + cb * cai + sb * sai + 255, 0xffff)) >> 8);
                        sa = (byte)(ca + sa - ((ca * sa + 255) >> 8));
                        idHeader[windowCount + index] = (sa << 24) + (sr << 16) + (sg << 8) + sb;
                    }
                }
            }
        }

        /// <summary>
        /// Same blend on 4-byte pixels ordered red, green, blue, alpha in both idHeader and
        /// rootGenerator. windowCount and valuesList are byte offsets and each pixel advances 4
        /// bytes, while the mask still advances one byte per pixel.
        /// </summary>
        internal override void SplitServer(byte[] idHeader, int windowCount, int sessionCache, byte[] rootGenerator, int valuesList, byte[] parentCancel, int urlCount)
        {
            byte sa, sr, sg, sb, ca, cr, cg, cb;
            for (int index = 0; index < sessionCache; index++)
            {
                if (parentCancel[urlCount + index] != 0)
                {
                    cr = rootGenerator[valuesList + 4 * index];
                    cg = rootGenerator[valuesList + 4 * index + 1];
                    cb = rootGenerator[valuesList + 4 * index + 2];
                    ca = rootGenerator[valuesList + 4 * index + 3];
                    if (parentCancel[urlCount + index] < byte.MaxValue)
                        ca = (byte)((ca * parentCancel[urlCount + index] + 255) >> 8);
                    if (ca != 0)
                    {
                        sb = idHeader[windowCount + 4 * index + 2];
                        sg = idHeader[windowCount + 4 * index + 1];
                        sr = idHeader[windowCount + 4 * index];
                        sa = idHeader[windowCount + 4 * index + 3];
                        byte cai = (byte)(byte.MaxValue - sa);
                        byte sai = (byte)(byte.MaxValue - ca);
                        int sb_ca = sb * ca;
                        int sg_ca = sg * ca;
                        int sr_ca = sr * ca;
                        int cr_sa = cr * sa;
                        int cg_sa = cg * sa;
                        int cb_sa = cb * sa;
                        int ca_sa = ca * sa;
                        sr = (byte)((cr == 0 || cr_sa + sr_ca <= ca_sa ? cr * cai + sr * sai : System.Math.Min((ca * (cr_sa + sr_ca - ca_sa)) / cr + cr * cai + sr * sai + 255, 0xffff)) >> 8);
                        sg = (byte)((cg == 0 || cg_sa + sg_ca <= ca_sa ? cg * cai + sg * sai : System.Math.Min((ca * (cg_sa + sg_ca - ca_sa)) / cg + cg * cai + sg * sai + 255, 0xffff)) >> 8);
                        sb = (byte)((cb == 0 || cb_sa + sb_ca <= ca_sa ? cb * cai + sb * sai : System.Math.Min((ca * (cb_sa + sb_ca - ca_sa)) / cb + cb * cai + sb * sai + 255, 0xffff)) >> 8);
                        sa = (byte)(ca + sa - ((ca * sa + 255) >> 8));
                        // Channels go back to the offsets they were read from, so the buffer's
                        // byte order is kept.
                        idHeader[windowCount + 4 * index + 2] = sb;
                        idHeader[windowCount + 4 * index + 1] = sg;
                        idHeader[windowCount + 4 * index] = sr;
                        idHeader[windowCount + 4 * index + 3] = sa;
                    }
                }
            }
        }

        /// <summary>
        /// Solid color unpacked from an ARGB int, blended onto a 4-byte RGBA destination, with the
        /// mask in valuesList starting at parentCancel.
        /// </summary>
        internal override void SplitServer(byte[] idHeader, int windowCount, int sessionCache, int rootGenerator, byte[] valuesList, int parentCancel)
        {
            byte sa, sr, sg, sb, ca;
            byte cr = (byte)((rootGenerator >> 16) & 0xff);
            byte cg = (byte)((rootGenerator >> 8) & 0xff);
            byte cb = (byte)(rootGenerator & 0xff);
            for (int index = 0; index < sessionCache; index++)
            {
                if (valuesList[parentCancel + index] != 0)
                {
                    ca = (byte)((rootGenerator >> 24) & 0xff);
                    if (valuesList[parentCancel + index] < byte.MaxValue)
                        ca = (byte)((ca * valuesList[parentCancel + index] + 255) >> 8);
                    if (ca != 0)
                    {
                        sb = idHeader[windowCount + 4 * index + 2];
                        sg = idHeader[windowCount + 4 * index + 1];
                        sr = idHeader[windowCount + 4 * index];
                        sa = idHeader[windowCount + 4 * index + 3];
                        byte cai = (byte)(byte.MaxValue - sa);
                        byte sai = (byte)(byte.MaxValue - ca);
                        int sb_ca = sb * ca;
                        int sg_ca = sg * ca;
                        int sr_ca = sr * ca;
                        int cr_sa = cr * sa;
                        int cg_sa = cg * sa;
                        int cb_sa = cb * sa;
                        int ca_sa = ca * sa;
                        sr = (byte)((cr == 0 || cr_sa + sr_ca <= ca_sa ? cr * cai + sr * sai : System.Math.Min((ca * (cr_sa + sr_ca - ca_sa)) / cr + cr * cai + sr * sai + 255, 0xffff)) >> 8);
                        sg = (byte)((cg == 0 || cg_sa + sg_ca <= ca_sa ? cg * cai + sg * sai : System.Math.Min((ca * (cg_sa + sg_ca - ca_sa)) / cg + cg * cai + sg * sai + 255, 0xffff)) >> 8);
                        sb = (byte)((cb == 0 || cb_sa + sb_ca <= ca_sa ? cb * cai + sb * sai : System.Math.Min((ca * (cb_sa + sb_ca - ca_sa)) / cb + cb * cai + sb * sai + 255, 0xffff)) >> 8);
                        sa = (byte)(ca + sa - ((ca * sa + 255) >> 8));
                        idHeader[windowCount + 4 * index + 2] = sb;
                        idHeader[windowCount + 4 * index + 1] = sg;
                        idHeader[windowCount + 4 * index] = sr;
                        idHeader[windowCount + 4 * index + 3] = sa;
                    }
                }
            }
        }

        /// <summary>
        /// Blends 4-byte RGBA source pixels onto a 3-byte RGB destination that has no alpha byte.
        /// The destination is treated as opaque through the fixed sa of 255, which makes cai zero,
        /// so the source color enters only through the branch test and burn term. No alpha is
        /// written.
        /// </summary>
        internal override void ListResource(byte[] idHeader, int windowCount, int sessionCache, byte[] rootGenerator, int valuesList, byte[] parentCancel, int urlCount)
        {
            byte sa = byte.MaxValue;
            byte sr, sg, sb, ca, cr, cg, cb;
            for (int index = 0; index < sessionCache; index++)
            {
                if (parentCancel[urlCount + index] != 0)
                {
                    cr = rootGenerator[valuesList + 4 * index];
                    cg = rootGenerator[valuesList + 4 * index + 1];
                    cb = rootGenerator[valuesList + 4 * index + 2];
                    ca = rootGenerator[valuesList + 4 * index + 3];
                    if (parentCancel[urlCount + index] < byte.MaxValue)
                        ca = (byte)((ca * parentCancel[urlCount + index] + 255) >> 8);
                    if (ca != 0)
                    {
                        sb = idHeader[windowCount + 3 * index + 2];
                        sg = idHeader[windowCount + 3 * index + 1];
                        sr = idHeader[windowCount + 3 * index];
                        byte cai = (byte)(byte.MaxValue - sa);
                        byte sai = (byte)(byte.MaxValue - ca);
                        int sb_ca = sb * ca;
                        int sg_ca = sg * ca;
                        int sr_ca = sr * ca;
                        int cr_sa = cr * sa;
                        int cg_sa = cg * sa;
                        int cb_sa = cb * sa;
                        int ca_sa = ca * sa;
                        // With sa fixed at 255 neither a zero guard nor a cap is reached. If cr is
                        // 0 the test reduces to sr*ca <= 255*ca, which always holds, so the
                        // division never gets a zero divisor. The burn term is at most 255*ca and
                        // sr*sai at most 255*(255 - ca), so the sum stays at or below 65280 and
                        // shifts to at most 255.
                        sr = (byte)((cr_sa + sr_ca <= ca_sa ? cr * cai + sr * sai : (ca * (cr_sa + sr_ca - ca_sa)) / cr + cr * cai + sr * sai + 255) >> 8);
                        sg = (byte)((cg_sa + sg_ca <= ca_sa ? cg * cai + sg * sai : (ca * (cg_sa + sg_ca - ca_sa)) / cg + cg * cai + sg * sai + 255) >> 8);
                        sb = (byte)((cb_sa + sb_ca <= ca_sa ? cb * cai + sb * sai : (ca * (cb_sa + sb_ca - ca_sa)) / cb + cb * cai + sb * sai + 255) >> 8);
                        idHeader[windowCount + 3 * index + 2] = sb;
                        idHeader[windowCount + 3 * index + 1] = sg;
                        idHeader[windowCount + 3 * index] = sr;
                    }
                }
            }
        }

        /// <summary>
        /// Solid color onto 3-byte RGB. Here a partial mask scales red, green and blue as well as
        /// alpha, each with the same rounding, so all four channels are unpacked again for every
        /// pixel.
        /// </summary>
        internal override void ListResource(byte[] idHeader, int windowCount, int sessionCache, int rootGenerator, byte[] valuesList, int parentCancel)
        {
            byte sa = byte.MaxValue;
            byte sr, sg, sb, ca, cr, cg, cb;
            for (int index = 0; index < sessionCache; index++)
            {
                if (valuesList[parentCancel + index] != 0)
                {
                    ca = (byte)((rootGenerator >> 24) & 0xff);
                    cr = (byte)((rootGenerator >> 16) & 0xff);
                    cg = (byte)((rootGenerator >> 8) & 0xff);
                    cb = (byte)(rootGenerator & 0xff);
                    if (valuesList[parentCancel + index] < byte.MaxValue)
                    {
                        cr = (byte)((cr * valuesList[parentCancel + index] + 255) >> 8);
                        cg = (byte)((cg * valuesList[parentCancel + index] + 255) >> 8);
                        cb = (byte)((cb * valuesList[parentCancel + index] + 255) >> 8);
                        ca = (byte)((ca * valuesList[parentCancel + index] + 255) >> 8);
                    }
                    if (ca != 0)
                    {
                        sb = idHeader[windowCount + 3 * index + 2];
                        sg = idHeader[windowCount + 3 * index + 1];
                        sr = idHeader[windowCount + 3 * index];
                        byte cai = (byte)(byte.MaxValue - sa);
                        byte sai = (byte)(byte.MaxValue - ca);
                        int sb_ca = sb * ca;
                        int sg_ca = sg * ca;
                        int sr_ca = sr * ca;
                        int cr_sa = cr * sa;
                        int cg_sa = cg * sa;
                        int cb_sa = cb * sa;
                        int ca_sa = ca * sa;
                        sr = (byte)((cr_sa + sr_ca <= ca_sa ? cr * cai + sr * sai : (ca * (cr_sa + sr_ca - ca_sa)) / cr + cr * cai + sr * sai + 255) >> 8);
                        sg = (byte)((cg_sa + sg_ca <= ca_sa ? cg * cai + sg * sai : (ca * (cg_sa + sg_ca - ca_sa)) / cg + cg * cai + sg * sai + 255) >> 8);
                        sb = (byte)((cb_sa + sb_ca <= ca_sa ? cb * cai + sb * sai : (ca * (cb_sa + sb_ca - ca_sa)) / cb + cb * cai + sb * sai + 255) >> 8);
                        idHeader[windowCount + 3 * index + 2] = sb;
                        idHeader[windowCount + 3 * index + 1] = sg;
                        idHeader[windowCount + 3 * index] = sr;
                    }
                }
            }
        }

        /// <summary>
        /// Single-channel destination, one byte per pixel, with 2-byte source pixels holding the
        /// value first and alpha second. The destination counts as opaque via sa 255, so only the
        /// value byte is written, and the bounds shown for the RGB case keep the division and the
        /// shift in range.
        /// </summary>
        internal override void FreeNetwork(byte[] idHeader, int windowCount, int sessionCache, byte[] rootGenerator, int valuesList, byte[] parentCancel, int urlCount)
        {
            byte sa = byte.MaxValue;
            byte sr, ca, cr;
            for (int index = 0; index < sessionCache; index++)
            {
                if (parentCancel[urlCount + index] != 0)
                {
                    ca = rootGenerator[valuesList + 2 * index + 1];
                    cr = rootGenerator[valuesList + 2 * index];
                    if (parentCancel[urlCount + index] < byte.MaxValue)
                        ca = (byte)((ca * parentCancel[urlCount + index] + 255) >> 8);
                    if (ca != 0)
                    {
                        sr = idHeader[windowCount + index];
                        byte cai = (byte)(byte.MaxValue - sa);
                        byte sai = (byte)(byte.MaxValue - ca);
                        int sr_ca = sr * ca;
                        int cr_sa = cr * sa;
                        int ca_sa = ca * sa;
                        sr = (byte)((cr_sa + sr_ca <= ca_sa ? cr * cai + sr * sai : (ca * (cr_sa + sr_ca - ca_sa)) / cr + cr * cai + sr * sai + 255) >> 8);
                        idHeader[windowCount + index] = sr;
                    }
                }
            }
        }

        /// <summary>
        /// Solid color for the single-channel destination: the low byte of rootGenerator is the
        /// value and the next byte its alpha, and higher bytes are not read.
        /// </summary>
        internal override void FreeNetwork(byte[] idHeader, int windowCount, int sessionCache, int rootGenerator, byte[] valuesList, int parentCancel)
        {
            byte sa = byte.MaxValue;
            byte sr, ca;
            byte cr = (byte)(rootGenerator & 0xff);
            for (int index = 0; index < sessionCache; index++)
            {
                if (valuesList[parentCancel + index] != 0)
                {
                    ca = (byte)((rootGenerator >> 8) & 0xff);
                    if (valuesList[parentCancel + index] < byte.MaxValue)
                        ca = (byte)((ca * valuesList[parentCancel + index] + 255) >> 8);
                    if (ca != 0)
                    {
                        sr = idHeader[windowCount + index];
                        byte cai = (byte)(byte.MaxValue - sa);
                        byte sai = (byte)(byte.MaxValue - ca);
                        int sr_ca = sr * ca;
                        int cr_sa = cr * sa;
                        int ca_sa = ca * sa;
                        sr = (byte)((cr_sa + sr_ca <= ca_sa ? cr * cai + sr * sai : (ca * (cr_sa + sr_ca - ca_sa)) / cr + cr * cai + sr * sai + 255) >> 8);
                        idHeader[windowCount + index] = sr;
                    }
                }
            }
        }

        /// <summary>
        /// Destination of 2-byte value-plus-alpha pixels, with source pixels of the same shape.
        /// Destination alpha is read per pixel, so this form keeps the cr == 0 guard and the 0xffff
        /// cap of the ARGB versions and updates alpha with the union formula.
        /// </summary>
        internal override void DisablePage(byte[] idHeader, int windowCount, int sessionCache, byte[] rootGenerator, int valuesList, byte[] parentCancel, int urlCount)
        {
            byte sr, sa, ca, cr;
            for (int index = 0; index < sessionCache; index++)
            {
                if (parentCancel[urlCount + index] != 0)
                {
                    ca = rootGenerator[valuesList + 2 * index + 1];
                    cr = rootGenerator[valuesList + 2 * index];
                    if (parentCancel[urlCount + index] < byte.MaxValue)
                        ca = (byte)((ca * parentCancel[urlCount + index] + 255) >> 8);
                    if (ca != 0)
                    {
                        sr = idHeader[windowCount + 2 * index];
                        sa = idHeader[windowCount + 2 * index + 1];
                        byte cai = (byte)(byte.MaxValue - sa);
                        byte sai = (byte)(byte.MaxValue - ca);
                        int sr_ca = sr * ca;
                        int cr_sa = cr * sa;
                        int ca_sa = ca * sa;
                        sr = (byte)((cr == 0 || cr_sa + sr_ca <= ca_sa ? cr * cai + sr * sai : System.Math.Min((ca * (cr_sa + sr_ca - ca_sa)) / cr + cr * cai + sr * sai + 255, 0xffff)) >> 8);
                        // The alpha update must follow the value, because the burn above uses the
                        // old destination alpha.
                        sa = (byte)(ca + sa - ((ca * sa + 255) >> 8));
                        idHeader[windowCount + 2 * index] = sr;
                        idHeader[windowCount + 2 * index + 1] = sa;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-color form of the value-plus-alpha blend, with value and alpha taken from the low
        /// two bytes of rootGenerator as in the single-channel case.
        /// </summary>
        internal override void DisablePage(byte[] idHeader, int windowCount, int sessionCache, int rootGenerator, byte[] valuesList, int parentCancel)
        {
            byte sr, sa, ca;
            byte cr = (byte)(rootGenerator & 0xff);
            for (int index = 0; index < sessionCache; index++)
            {
                if (valuesList[parentCancel + index] != 0)
                {
                    ca = (byte)((rootGenerator >> 8) & 0xff);
                    if (valuesList[parentCancel + index] < byte.MaxValue)
                        ca = (byte)((ca * valuesList[parentCancel + index] + 255) >> 8);
                    if (ca != 0)
                    {
                        sr = idHeader[windowCount + 2 * index];
                        sa = idHeader[windowCount + 2 * index + 1];
                        byte cai = (byte)(byte.MaxValue - sa);
                        byte sai = (byte)(byte.MaxValue - ca);
                        int sr_ca = sr * ca;
                        int cr_sa = cr * sa;
                        int ca_sa = ca * sa;
                        sr = (byte)((cr == 0 || cr_sa + sr_ca <= ca_sa ? cr * cai + sr * sai : System.Math.Min((ca * (cr_sa + sr_ca - ca_sa)) / cr + cr * cai + sr * sai + 255, 0xffff)) >> 8);
                        sa = (byte)(ca + sa - ((ca * sa + 255) >> 8));
                        idHeader[windowCount + 2 * index] = sr;
                        idHeader[windowCount + 2 * index + 1] = sa;
                    }
                }
            }
        }

    }
}
