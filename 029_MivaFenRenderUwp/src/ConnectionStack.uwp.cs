/*
 * Blends a source over a destination pixel buffer in place, using the premultiplied multiply
 * formula Sc·Dc + Sc·(1−Da) + Dc·(1−Sa) and a per-pixel coverage mask. Each method has two
 * overloads: one reads a source pixel for each destination pixel, and the other blends one packed
 * colour across the whole run. The methods differ in pixel layout: packed int ARGB, four-byte
 * RGBA, opaque three-byte RGB, one-byte single channel, and two-byte value-plus-alpha. For each
 * pixel they skip on a zero mask, scale the source alpha by the mask, skip again if that alpha is
 * zero, premultiply and blend. Where the destination stores alpha, they then divide the result
 * back out by the new alpha.
 */
using MivaFen.Graphics.Colorspace;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Holds no state, so the calls need no particular order. Every override writes its result
    /// straight back into lockInstance, starting at firstCancel, for childSession pixels, and reads
    /// one mask byte per pixel from a byte array at its own offset.
    /// </summary>
    internal class ConnectionStack : DialogType
    {
        public ConnectionStack()
        {
        }

        /// <summary>
        /// Blends packed ARGB source ints from versionList, starting at parentColor, onto packed
        /// ARGB ints in lockInstance, starting at firstCancel, using mask bytes from childFilter at
        /// windowInstance. One index walks all three arrays, so each must hold childSession entries
        /// past its offset.
        /// </summary>
        internal override void SelectNode(int[] lockInstance, int firstCancel, int childSession, int[] versionList, int parentColor, byte[] childFilter, int windowInstance)
        {
            int index;

            byte a, r, g, b;

            byte f, cr, cg;

            byte src_ca;
            byte src_cr;
            byte src_cg;
            byte src_cb;
            byte src_pr, src_pg, src_pb;
            byte tmp;

            for (index = 0; index < childSession; index++)
            {
                // A zero mask byte skips the pixel entirely and leaves the destination as it was.
                if (childFilter[windowInstance + index] != 0)
                {
                    // Alpha sits in the top byte, followed by red, green and blue. The & 0xFF
                    // after each shift drops the sign bits that a negative int carries down.
                    src_ca = (byte)(versionList[parentColor + index] >> 24 & 0xFF);
                    src_cr = (byte)(versionList[parentColor + index] >> 16 & 0xFF);
                    src_cg = (byte)(versionList[parentColor + index] >> 8 & 0xFF);
                    src_cb = (byte)(versionList[parentColor + index] & 0xFF);

                    // Partial coverage scales alpha by mask/256 with a rounding bias: alpha 200
                    // with mask 128 gives (25600 + 255) >> 8 = 100. A full mask of 255 skips this
                    // step, so an opaque source stays exactly 255.
                    if (childFilter[windowInstance + index] < 0xFF)
                    {
                        src_ca = (byte)((src_ca * childFilter[windowInstance + index] + 0xFF) >> 8);
                    }

                    // A source alpha that masking has reduced to zero would add nothing, so the
                    // destination pixel is left as it was.
                    if (src_ca != 0)
                    {
                        // (x·y + 255) >> 8 stands in for x·y/255. For 255·255 it gives (65025 +
                        // 255) >> 8 = 255, and x·0 gives 0, so full and empty values come through
                        // exactly.
                        src_pr = (byte)((src_cr * src_ca + 0xFF) >> 8);
                        src_pg = (byte)((src_cg * src_ca + 0xFF) >> 8);
                        src_pb = (byte)((src_cb * src_ca + 0xFF) >> 8);

                        a = (byte)(lockInstance[firstCancel + index] >> 24 & 0xFF);
                        r = (byte)(lockInstance[firstCancel + index] >> 16 & 0xFF);
                        g = (byte)(lockInstance[firstCancel + index] >> 8 & 0xFF);
                        b = (byte)(lockInstance[firstCancel + index] & 0xFF);

                        // A fully transparent destination has nothing to blend with, so the else
                        // branch stores the straight source colour with its masked alpha.
                        if (a != 0)
                        {
                            // f, cr and cg hold the destination red, green and blue, in that
                            // order, each premultiplied by the destination alpha.
                            f = (byte)((r * a + 0xFF) >> 8);
                            cr = (byte)((g * a + 0xFF) >> 8);
                            cg = (byte)((b * a + 0xFF) >> 8);

                            // tmp and rga are the inverse source and destination alphas. They
                            // weight the part of each layer that the other layer does not cover.
                            tmp = (byte)(255 - src_ca);
                            byte rga = (byte)(0xFF - a);
                            // Each channel is Sc·Dc + Sc·(1−Da) + Dc·(1−Sa) in premultiplied
                            // terms. Since Sc ≤ Sa and Dc ≤ Da, the sum is at most 255·255 −
                            // (255−Sa)(255−Da), so after the rounding shift it fits a byte.
                            r = (byte)((src_pr * f + src_pr * rga + f * tmp + 0xFF) >> 8);
                            g = (byte)((src_pg * cr + src_pg * rga + cr * tmp + 0xFF) >> 8);
                            b = (byte)((src_pb * cg + src_pb * rga + cg * tmp + 0xFF) >> 8);
                            // The result alpha is Sa + Da − Sa·Da; for 128 over 128 this is 256 −
                            // ((16384 + 255) >> 8) = 256 − 64 = 192. The product term never
                            // exceeds Da, so the result is at least the masked source alpha, which
                            // is nonzero here.
                            a = (byte)(src_ca + a - ((src_ca * a + 0xFF) >> 8));
                            // Dividing by the new alpha turns the premultiplied result back into
                            // the straight colour the buffer stores: r = 64 with a = 128 gives
                            // 16320 / 128 = 127. Min caps any quotient above 255.
                            r = (byte)System.Math.Min(0xFF, r * 0xFF / a);
                            g = (byte)System.Math.Min(0xFF, g * 0xFF / a);
                            b = (byte)System.Math.Min(0xFF, b * 0xFF / a);
                        }
                        else
                        {
                            r = src_cr;
                            g = src_cg;
                            b = src_cb;
                            a = src_ca;
                        }
                        // Repacks in the alpha, red, green, blue order it was read in. Alpha
                        // values of 128 and up give a negative int, which is what the unpacking
                        // above expects.
                        lockInstance[firstCancel + index] = (a << 24) + (r << 16) + (g << 8) + b;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour form. It blends the single packed ARGB colour versionList over childSession
        /// ARGB ints in lockInstance from firstCancel, with mask bytes read from parentColor
        /// starting at childFilter.
        /// </summary>
        internal override void SelectNode(int[] lockInstance, int firstCancel, int childSession, int versionList, byte[] parentColor, int childFilter)
        {
            byte f, r, g, b;

            byte a;
            byte cr;
            byte cg;
            byte src_ca;
            byte src_cr;
            byte src_cg;
            byte src_cb;
            byte src_pr, src_pg, src_pb;

            byte tmp;

            // The colour channels do not change across the run, so they are unpacked once before
            // the loop.
            src_cr = (byte)((versionList >> 16) & 0xFF);
            src_cg = (byte)((versionList >> 8) & 0xFF);
            src_cb = (byte)(versionList & 0xFF);

            int index;

            for (index = 0; index < childSession; index++)
            {
                if (parentColor[childFilter + index] != 0)
                {

                    // Alpha is reloaded for every pixel because the mask scaling below overwrites
                    // it.
                    src_ca = (byte)((versionList >> 24) & 0xFF);
                    if (parentColor[childFilter + index] < 0xFF)
                    {
                        src_ca = (byte)((src_ca * parentColor[childFilter + index] + 0xFF) >> 8);
                    }

                    if (src_ca != 0)
                    {
                        src_pr = (byte)((src_cr * src_ca + 0xFF) >> 8);
                        src_pg = (byte)((src_cg * src_ca + 0xFF) >> 8);
                        src_pb = (byte)((src_cb * src_ca + 0xFF) >> 8);

                        a = (byte)(lockInstance[firstCancel + index] >> 24 & 0xFF);
                        r = (byte)(lockInstance[firstCancel + index] >> 16 & 0xFF);
                        g = (byte)(lockInstance[firstCancel + index] >> 8 & 0xFF);
                        b = (byte)(lockInstance[firstCancel + index] & 0xFF);

                        // From here on, the blend, alpha and unpremultiply steps match the
                        // per-pixel int overload exactly.
                        if (a != 0)
                        {
                            f = (byte)((r * a + 0xFF) >> 8);
                            cr = (byte)((g * a + 0xFF) >> 8);
                            cg = (byte)((b * a + 0xFF) >> 8);

                            tmp = (byte)(255 - src_ca);
                            byte rga = (byte)(0xFF - a);
                            r = (byte)((src_pr * f + src_pr * rga + f * tmp + 0xFF) >> 8);
                            g = (byte)((src_pg * cr + src_pg * rga + cr * tmp + 0xFF) >> 8);
                            b = (byte)((src_pb * cg + src_pb * rga + cg * tmp + 0xFF) >> 8);
                            a = (byte)(src_ca + a - ((src_ca * a + 0xFF) >> 8));
                            r = (byte)System.Math.Min(0xFF, r * 0xFF / a);
                            g = (byte)System.Math.Min(0xFF, g * 0xFF / a);
                            b = (byte)System.Math.Min(0xFF, b * 0xFF / a);
                        }
                        else
                        {
                            r = src_cr;
                            g = src_cg;
                            b = src_cb;
                            a = src_ca;
                        }
                        lockInstance[firstCancel + index] = (a << 24) + (r << 16) + (g << 8) + b;
                    }
                }
            }
        }

        /// <summary>
        /// Byte form of the four-channel blend. Both buffers hold four bytes per pixel, so
        /// firstCancel and parentColor are byte offsets and index steps by 4. The mask still has
        /// one byte per pixel, at windowInstance.
        /// </summary>
        internal override void SelectNode(byte[] lockInstance, int firstCancel, int childSession, byte[] versionList, int parentColor, byte[] childFilter, int windowInstance)
        {
            int index;

            byte a, r, g, b;

            byte f, cr, cg;

            byte src_ca;
            byte src_cr;
            byte src_cg;
            byte src_cb;
            byte src_pr, src_pg, src_pb;
            byte tmp;

            for (index = 0; index < childSession; index++)
            {
                if (childFilter[windowInstance + index] != 0)
                {
                    // The channel order differs from the packed int form: red is the first byte
                    // and alpha is the last.
                    src_cr = versionList[parentColor + 4 * index];
                    src_cg = versionList[parentColor + 4 * index + 1];
                    src_cb = versionList[parentColor + 4 * index + 2];
                    src_ca = versionList[parentColor + 4 * index + 3];

                    if (childFilter[windowInstance + index] < 255)
                    {
                        src_ca = (byte)((src_ca * childFilter[windowInstance + index] + 255) >> 8);
                    }

                    if (src_ca != 0)
                    {
                        src_pr = (byte)((src_cr * src_ca + 255) >> 8);
                        src_pg = (byte)((src_cg * src_ca + 255) >> 8);
                        src_pb = (byte)((src_cb * src_ca + 255) >> 8);

                        // Destination bytes use the same red, green, blue, alpha order as the
                        // source.
                        r = lockInstance[firstCancel + 4 * index];
                        g = lockInstance[firstCancel + 4 * index + 1];
                        b = lockInstance[firstCancel + 4 * index + 2];
                        a = lockInstance[firstCancel + 4 * index + 3];

                        if (a != 0)
                        {
                            f = (byte)((r * a + 0xFF) >> 8);
                            cr = (byte)((g * a + 0xFF) >> 8);
                            cg = (byte)((b * a + 0xFF) >> 8);

                            tmp = (byte)(255 - src_ca);
                            byte rga = (byte)(0xFF - a);
                            r = (byte)((src_pr * f + src_pr * rga + f * tmp + 0xFF) >> 8);
                            g = (byte)((src_pg * cr + src_pg * rga + cr * tmp + 0xFF) >> 8);
                            b = (byte)((src_pb * cg + src_pb * rga + cg * tmp + 0xFF) >> 8);
                            a = (byte)(src_ca + a - ((src_ca * a + 0xFF) >> 8));
                            r = (byte)System.Math.Min(0xFF, r * 0xFF / a);
                            g = (byte)System.Math.Min(0xFF, g * 0xFF / a);
                            b = (byte)System.Math.Min(0xFF, b * 0xFF / a);
                        }
                        else
                        {
                            r = src_cr;
                            g = src_cg;
                            b = src_cb;
                            a = src_ca;
                        }

                        // All four bytes are written, including the new alpha, so the destination
                        // stays in straight, non-premultiplied colour.
                        lockInstance[firstCancel + 4 * index] = r;
                        lockInstance[firstCancel + 4 * index + 1] = g;
                        lockInstance[firstCancel + 4 * index + 2] = b;
                        lockInstance[firstCancel + 4 * index + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour byte form. The packed ARGB versionList is split into straight colour
        /// channels once here, and its alpha is re-read per pixel because masking changes it.
        /// </summary>
        internal override void SelectNode(byte[] lockInstance, int firstCancel, int childSession, int versionList, byte[] parentColor, int childFilter)
        {
            byte f, r, g, b;

            byte a;
            byte cr;
            byte cg;
            byte src_ca;
            byte src_cr =  (byte)((versionList >> 16) & 255);
            byte src_cg = (byte)((versionList >> 8) & 255);
            byte src_cb = (byte)((versionList) & 255);
            byte src_pr, src_pg, src_pb;
            byte tmp;

            int index;
            for (index = 0; index < childSession; index++)
            {

                if (parentColor[childFilter + index] != 0)
                {
                    src_ca = (byte)((versionList >> 24) & 0xFF);
                    if (parentColor[childFilter + index] < 0xFF)
                    {
                        src_ca = (byte)((src_ca * parentColor[childFilter + index] + 0xFF) >> 8);
                    }

                    if (src_ca != 0)
                    {

                        src_pr = (byte)((src_cr * src_ca + 0xFF) >> 8);
                        src_pg = (byte)((src_cg * src_ca + 0xFF) >> 8);
                        src_pb = (byte)((src_cb * src_ca + 0xFF) >> 8);

                        // Destination bytes are read as red, green, blue, alpha at four bytes per
                        // pixel, matching the layout written back below.
                        r = lockInstance[firstCancel + 4 * index];
                        g = lockInstance[firstCancel + 4 * index + 1];
                        b = lockInstance[firstCancel + 4 * index + 2];
                        a = lockInstance[firstCancel + 4 * index + 3];

                        if (a != 0) 
                        {
                            f = (byte)((r * a + 0xFF) >> 8);
                            cr = (byte)((g * a + 0xFF) >> 8);
                            cg = (byte)((b * a + 0xFF) >> 8);

                            tmp = (byte)(255 - src_ca);
                            byte rga = (byte)(0xFF - a);
                            r = (byte)((src_pr * f + src_pr * rga + f * tmp + 0xFF) >> 8);
                            g = (byte)((src_pg * cr + src_pg * rga + cr * tmp + 0xFF) >> 8);
                            b = (byte)((src_pb * cg + src_pb * rga + cg * tmp + 0xFF) >> 8);
                            a = (byte)(src_ca + a - ((src_ca * a + 0xFF) >> 8));
                            r = (byte)System.Math.Min(0xFF, r * 0xFF / a);
                            g = (byte)System.Math.Min(0xFF, g * 0xFF / a);
                            b = (byte)System.Math.Min(0xFF, b * 0xFF / a);
                        }
                        else
                        {
                            r = src_cr;
                            g = src_cg;
                            b = src_cb;
                            a = src_ca;
                        }

                        lockInstance[firstCancel + 4 * index] = r;
                        lockInstance[firstCancel + 4 * index + 1] = g;
                        lockInstance[firstCancel + 4 * index + 2] = b;
                        lockInstance[firstCancel + 4 * index + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Blends four-byte RGBA source pixels onto a three-byte RGB destination that has no alpha
        /// channel. lockInstance therefore advances 3 bytes per pixel while versionList advances 4.
        /// </summary>
        internal override void JoinBookmark(byte[] lockInstance, int firstCancel, int childSession, byte[] versionList, int parentColor, byte[] childFilter, int windowInstance)
        {
            // The destination is treated as fully opaque. With da at 255, rga is always 0, so the
            // Sc·(1−Da) term drops out and no alpha needs updating or dividing out afterwards.
            byte da = 0xFF;

            int index;

            byte r, g, b;
            byte cr, cg, cb;
            byte sr, sg, sb;

            byte tmp;
            for (index = 0; index < childSession; index++)
            {
                if (childFilter[windowInstance + index] != 0)
                {

                    sr = versionList[parentColor + 4 * index];
                    sg = versionList[parentColor + 4 * index + 1];
                    sb = versionList[parentColor + 4 * index + 2];
                    byte sa = versionList[parentColor + 4 * index + 3];

                    if (childFilter[windowInstance + index] < 255)
                    {
                        sa = (byte)((sa * childFilter[windowInstance + index] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        // sr, sg and sb are overwritten with their premultiplied values, because
                        // the straight source colour is not needed again in this method.
                        sr = (byte)((sr * sa + 255) >> 8);
                        sg = (byte)((sg * sa + 255) >> 8);
                        sb = (byte)((sb * sa + 255) >> 8);

                        r = lockInstance[firstCancel + 3 * index];
                        g = lockInstance[firstCancel + 3 * index + 1];
                        b = lockInstance[firstCancel + 3 * index + 2];

                        // An opaque destination's premultiplied colour equals its stored colour,
                        // so the bytes are used unchanged.
                        cr = r;
                        cg = g;
                        cb = b;

                        tmp = (byte)(255 - sa);
                        byte rga = (byte)(0xFF - da);
                        // Worked case: source red 128 with alpha 255 premultiplies to 128. Over
                        // destination 200 this gives (128·200 + 0 + 200·0 + 255) >> 8 = 25855 >> 8
                        // = 100, darker than either input.
                        r = (byte)((sr * cr + sr * rga + cr * tmp + 0xFF) >> 8);
                        g = (byte)((sg * cg + sg * rga + cg * tmp + 0xFF) >> 8);
                        b = (byte)((sb * cb + sb * rga + cb * tmp + 0xFF) >> 8);

                        lockInstance[firstCancel + 3 * index] = r;
                        lockInstance[firstCancel + 3 * index + 1] = g;
                        lockInstance[firstCancel + 3 * index + 2] = b;
                    }
                }

            }
        }

        /// <summary>
        /// Solid-colour form of the RGB blend. The straight channels are unpacked once, and pr, pg
        /// and pb hold the premultiplied copies, so sr, sg and sb stay straight from one pixel to
        /// the next.
        /// </summary>
        internal override void JoinBookmark(byte[] lockInstance, int firstCancel, int childSession, int versionList, byte[] parentColor, int childFilter)
        {
            byte da = 0xFF;
            byte r, g, b;
            byte cr, cg, cb;
            byte sr, sg, sb, sa;
            byte pr, pg, pb;

            byte tmp;

            sr = (byte)((versionList >> 16) & 255);
            sg = (byte)((versionList >> 8) & 255);
            sb = (byte)((versionList) & 255);

            int index;

            for (index = 0; index < childSession; index++)
            {
                if (parentColor[childFilter + index] != 0)
                {

                    // Reset for each pixel because the mask scaling rescales it.
                    sa = (byte)((versionList >> 24) & 255);

                    if (parentColor[childFilter + index] < 0xFF)
                    {
                        sa = (byte)((sa * parentColor[childFilter + index] + 0xFF) >> 8);
                    }

                    if (sa != 0)
                    {
                        pr = (byte)((sr * sa + 0xFF) >> 8);
                        pg = (byte)((sg * sa + 0xFF) >> 8);
                        pb = (byte)((sb * sa + 0xFF) >> 8);

                        r = lockInstance[firstCancel + 3 * index];
                        g = lockInstance[firstCancel + 3 * index + 1];
                        b = lockInstance[firstCancel + 3 * index + 2];

                        cr = r;
                        cg = g;
                        cb = b;

                        tmp = (byte)(255 - sa);
                        byte rga = (byte)(0xFF - da);
                        r = (byte)((pr * cr + pr * rga + cr * tmp + 0xFF) >> 8);
                        g = (byte)((pg * cg + pg * rga + cg * tmp + 0xFF) >> 8);
                        b = (byte)((pb * cb + pb * rga + cb * tmp + 0xFF) >> 8);

                        lockInstance[firstCancel + 3 * index] = r;
                        lockInstance[firstCancel + 3 * index + 1] = g;
                        lockInstance[firstCancel + 3 * index + 2] = b;
                    }
                }

            }
        }

        /// <summary>
        /// Single-channel blend. The source holds two bytes per pixel, value then alpha, while the
        /// destination holds one opaque byte per pixel, so the two offsets advance at different
        /// strides.
        /// </summary>
        internal override void ShowSymbol(byte[] lockInstance, int firstCancel, int childSession, byte[] versionList, int parentColor, byte[] childFilter, int windowInstance)
        {
            byte da = 0xFF;
            int index;
            byte r;
            byte cr;
            byte sr, sa;

            byte tmp;
            for (index = 0; index < childSession; index++)
            {
                if (childFilter[windowInstance + index] != 0)
                {

                    sr = versionList[parentColor + 2 * index];
                    sa = versionList[parentColor + 2 * index + 1];

                    if (childFilter[windowInstance + index] < 255)
                    {
                        sa = (byte)((sa * childFilter[windowInstance + index] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        sr = (byte)((sr * sa + 255) >> 8);
           
                        r = lockInstance[firstCancel + index];

                        cr = r;

                        tmp = (byte)(255 - sa);
                        byte rga = (byte)(0xFF - da);
                        // With rga fixed at 0, this reduces to (Sc·Dc + Dc·(1−Sa) + 255) >> 8, the
                        // same opaque blend as the RGB method applied to one channel.
                        r = (byte)((sr * cr + sr * rga + cr * tmp + 0xFF) >> 8);

                        lockInstance[firstCancel + index] = r;
                    }
                }

            }
        }

        /// <summary>
        /// Solid-colour single-channel form. The value is in the low byte of versionList and its
        /// alpha is in bits 8 to 15.
        /// </summary>
        internal override void ShowSymbol(byte[] lockInstance, int firstCancel, int childSession, int versionList, byte[] parentColor, int childFilter)
        {
            byte da = 0xFF;
            byte r;
            byte cr;
            byte sr, sa;
            byte pr;

            byte tmp;
            sr = (byte)((versionList) & 255);
            int index;
            for (index = 0; index < childSession; index++)
            {
                if (parentColor[childFilter + index] != 0)
                {
                    // Alpha is re-read for each pixel because the mask scaling overwrites it; the
                    // value itself was unpacked once above.
                    sa = (byte)((versionList >> 8) & 255);

                    if (parentColor[childFilter + index] < 0xFF)
                    {
                        sa = (byte)((sa * parentColor[childFilter + index] + 0xFF) >> 8);
                    }

                    if (sa != 0)
                    {
                        pr = (byte)((sr * sa + 0xFF) >> 8);

                        r = lockInstance[firstCancel + index];

                        cr = r;

                        tmp = (byte)(255 - sa);
                        byte rga = (byte)(0xFF - da);
                        r = (byte)((pr * cr + pr * rga + cr * tmp + 0xFF) >> 8);

                        lockInstance[firstCancel + index] = r;
                    }
                }

            }
        }

        /// <summary>
        /// Two-byte value-plus-alpha blend. Source and destination both step by 2, the destination
        /// alpha is updated, and the value is divided back to straight form, as in the four-channel
        /// SelectNode.
        /// </summary>
        internal override void ToggleAction(byte[] lockInstance, int firstCancel, int childSession, byte[] versionList, int parentColor, byte[] childFilter, int windowInstance)
        {
            {
                int index;

                byte r;
                byte cr;
                byte sr, sa;

                byte _a;
                byte tmp;

                for (index = 0; index < childSession; index++)
                {
                    if (childFilter[windowInstance + index] != 0)
                    {

                        sr = versionList[parentColor + 2 * index];
                        sa = versionList[parentColor + 2 * index + 1];

                        if (childFilter[windowInstance + index] < 255)
                        {
                            sa = (byte)((sa * childFilter[windowInstance + index] + 255) >> 8);
                        }

                        if (sa != 0)
                        {
                            sr = (byte)((sr * sa + 255) >> 8);

                            // The destination value is at the even byte and its alpha at the odd
                            // byte.
                            r = lockInstance[firstCancel + 2 * index];
                            _a = lockInstance[firstCancel + 2 * index + 1];

                            if (_a != 0)
                            {
                                // Only the destination value needs premultiplying here, since sr
                                // was already premultiplied above.
                                cr = (byte)((r * _a + 0xFF) >> 8);

                                tmp = (byte)(255 - sa);
                                byte rga = (byte)(0xFF - _a);
                                r = (byte)((sr * cr + sr * rga + cr * tmp + 0xFF) >> 8);
                                // This is the same union alpha as in the ARGB forms. It is at
                                // least sa, so the divide below never sees zero.
                                _a = (byte)(sa + _a - ((sa * _a + 0xFF) >> 8));
                                r = (byte)System.Math.Min(0xFF, r * 0xFF / _a);
                            }
                            else
                            {
                                // sr now holds the premultiplied value, so the straight source
                                // value is read again from versionList. Storing sr would leave the
                                // value multiplied by alpha twice.
                                r = versionList[parentColor + 2 * index];
                                _a = sa;
                            }

                            lockInstance[firstCancel + 2 * index] = r;
                            lockInstance[firstCancel + 2 * index + 1] = _a;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour two-byte form, with the value in the low byte of versionList and the alpha
        /// in bits 8 to 15.
        /// </summary>
        internal override void ToggleAction(byte[] lockInstance, int firstCancel, int childSession, int versionList, byte[] parentColor, int childFilter)
        {
            byte r;
            byte cr;
            byte sr, sa;
            byte pr;

            byte _a;

            byte tmp;

            sr = (byte)((versionList) & 255);

            int index;

            for (index = 0; index < childSession; index++)
            {
                if (parentColor[childFilter + index] != 0)
                {
                    sa = (byte)((versionList >> 8) & 255);

                    if (parentColor[childFilter + index] < 0xFF)
                    {
                        sa = (byte)((sa * parentColor[childFilter + index] + 0xFF) >> 8);
                    }

                    if (sa != 0)
                    {
                        pr = (byte)((sr * sa + 0xFF) >> 8);

                        r = lockInstance[firstCancel + 2 * index];
                        _a = lockInstance[firstCancel + 2 * index + 1];

                        if (_a != 0)
                        {
                            cr = (byte)((r * _a + 0xFF) >> 8);

                            tmp = (byte)(255 - sa);
                            byte rga = (byte)(0xFF - _a);
                            r = (byte)((pr * cr + pr * rga + cr * tmp + 0xFF) >> 8);
                            _a = (byte)(sa + _a - ((sa * _a + 0xFF) >> 8));
                            r = (byte)System.Math.Min(0xFF, r * 0xFF / _a);
                        }
                        else
                        {
                            // In this overload sr is never overwritten, because pr carries the
                            // premultiplied value, so sr can be stored directly as the straight
                            // source value.
                            r = sr;
                            _a = sa;
                        }

                        lockInstance[firstCancel + 2 * index] = r;
                        lockInstance[firstCancel + 2 * index + 1] = _a;
                    }
                }

            }
        }
    }
}
