/*
 * Applies the screen blend mode to a run of count pixels and writes the result back into the
 * destination buffer in place. Each overload pairs one destination layout (packed ARGB ints,
 * 4-byte RGBA, 3-byte RGB or 1-byte gray) with either a per-pixel source array or one packed
 * colour. All of them follow one per-pixel path: skip where the mask byte is 0, scale the source
 * by the mask, premultiply source and destination by their alphas, screen the channels, merge the
 * alphas and, where alpha is stored, divide back by the new alpha. Arithmetic stays in integers,
 * with (x*y+255)>>8 standing in for x*y/255.
 */
namespace MivaFen.Render.Uwp
{
    internal class ScreenBlendCompositor : BlendCompositor
    {
        /// <summary>
        /// Packed ARGB destination and source, one int per pixel, alpha in the top byte. Mask,
        /// source and destination are each indexed by their own offset plus i, so all three arrays
        /// must hold at least that offset plus count entries.
        /// </summary>
        internal override void BlendRgba(int[] dst, int dstOffset, int count, int[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            {
                // Every channel variable is a byte, so each intermediate is truncated on
                // assignment; the formulas below keep every value within 0..255 before the cast.
                byte da, dr, dg, db, pr, pg, pb, sa, sr, sg, sb, ssr, ssg, ssb;

                for (int i = 0; i < count; i++)
                {
                    // A zero mask byte leaves the destination pixel untouched, whatever the source
                    // holds.
                    if (mask[maskOffset + i] != 0)
                    {
                        // Alpha sits in the top byte, so the int is negative once alpha reaches
                        // 128; the & 0xff drops the sign-extended bits that >> brings in.
                        sa = (byte)((src[srcOffset + i] >> 24) & 0xff);
                        sr = (byte)((src[srcOffset + i] >> 16) & 0xff);
                        sg = (byte)((src[srcOffset + i] >> 8) & 0xff);
                        sb = (byte)(src[srcOffset + i] & 0xff);

                        // (x*m+255)>>8 approximates x*m/255: x=255, m=128 gives 32895>>8 = 128.
                        // For m=255 the same formula returns x unchanged, so this test only skips
                        // work.
                        if (mask[maskOffset + i] < 255)
                        {
                            sr = (byte)((sr * mask[maskOffset + i] + 0xff) >> 8);
                            sg = (byte)((sg * mask[maskOffset + i] + 0xff) >> 8);
                            sb = (byte)((sb * mask[maskOffset + i] + 0xff) >> 8);
                            sa = (byte)((sa * mask[maskOffset + i] + 0xff) >> 8);
                        }

                        // A source alpha of 0 after masking contributes nothing, so the pixel is
                        // left as it was. A non-zero sa also keeps the merged alpha below at 1 or
                        // more.
                        if (sa != 0)
                        {
                            // Source colour is premultiplied by its alpha, so the colour ends up
                            // scaled by both the mask and sa. Example: sr=200, sa=128 gives
                            // (25600+255)>>8 = 100.
                            ssr = (byte)((sr * sa + 255) >> 8);
                            ssg = (byte)((sg * sa + 255) >> 8);
                            ssb = (byte)((sb * sa + 255) >> 8);

                            da = (byte)((dst[dstOffset + i] >> 24) & 0xff);
                            dr = (byte)((dst[dstOffset + i] >> 16) & 0xff);
                            dg = (byte)((dst[dstOffset + i] >> 8) & 0xff);
                            db = (byte)(dst[dstOffset + i] & 0xff);

                            // The destination is premultiplied by its own alpha before screening.
                            // The result is divided back by the new alpha before it is written.
                            pr = (byte)((dr * da + 255) >> 8);
                            pg = (byte)((dg * da + 255) >> 8);
                            pb = (byte)((db * da + 255) >> 8);

                            // Screen is s + d - s*d: with ssr=128 and pr=128 this gives 256 -
                            // (16639>>8) = 256 - 64 = 192, which never exceeds 255.
                            dr = (byte)(ssr + pr - ((ssr * pr + 0xff) >> 8));
                            dg = (byte)(ssg + pg - ((ssg * pg + 0xff) >> 8));
                            db = (byte)(ssb + pb - ((ssb * pb + 0xff) >> 8));
                            // The alpha union sa + da - sa*da is at least max(sa, da), so with sa
                            // non-zero it is at least 1 and the divisions below never divide by
                            // zero. Example: sa=128, da=128 gives 192.
                            da = (byte)(sa + da - ((sa * da + 0xff) >> 8));
                            // Dividing by the new alpha returns straight colour. With a
                            // transparent destination (da=0) and sr=200, sa=128, this gives
                            // 100*255/128 = 199, close to the source. Min keeps the quotient
                            // within a byte when rounding leaves a channel above the alpha.
                            dr = (byte)System.Math.Min(255, dr * 255 / da);
                            dg = (byte)System.Math.Min(255, dg * 255 / da);
                            db = (byte)System.Math.Min(255, db * 255 / da);

                            // The result is repacked in the same ARGB order it was read in; each
                            // byte is promoted to int before shifting, so alpha 128 or more yields
                            // a negative int as on input.
                            dst[dstOffset + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid colour variant: color is a single packed ARGB value applied at every
        /// covered pixel. It is unpacked inside the loop, so each pixel starts again from the
        /// unscaled colour.
        /// </summary>
        internal override void BlendRgba(int[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            {
                // Same per-pixel path as the array overload, with one colour standing in for every
                // source pixel.
                byte da, dr, dg, db, pr, pg, pb, sa, sr, sg, sb, ssr, ssg, ssb;

                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] != 0)
                    {
                        // The colour is unpacked again on every covered pixel because mask scaling
                        // below overwrites sa..sb in place.
                        sa = (byte)((color >> 24) & 0xff);
                        sr = (byte)((color >> 16) & 0xff);
                        sg = (byte)((color >> 8) & 0xff);
                        sb = (byte)(color & 0xff);

                        if (mask[maskOffset + i] < 255)
                        {
                            sr = (byte)((sr * mask[maskOffset + i] + 0xff) >> 8);
                            sg = (byte)((sg * mask[maskOffset + i] + 0xff) >> 8);
                            sb = (byte)((sb * mask[maskOffset + i] + 0xff) >> 8);
                            sa = (byte)((sa * mask[maskOffset + i] + 0xff) >> 8);
                        }

                        if (sa != 0)
                        {
                            ssr = (byte)((sr * sa + 255) >> 8);
                            ssg = (byte)((sg * sa + 255) >> 8);
                            ssb = (byte)((sb * sa + 255) >> 8);

                            // Only the destination is read per pixel; dst must hold dstOffset +
                            // count entries.
                            da = (byte)((dst[dstOffset + i] >> 24) & 0xff);
                            dr = (byte)((dst[dstOffset + i] >> 16) & 0xff);
                            dg = (byte)((dst[dstOffset + i] >> 8) & 0xff);
                            db = (byte)(dst[dstOffset + i] & 0xff);

                            pr = (byte)((dr * da + 255) >> 8);
                            pg = (byte)((dg * da + 255) >> 8);
                            pb = (byte)((db * da + 255) >> 8);

                            dr = (byte)(ssr + pr - ((ssr * pr + 0xff) >> 8));
                            dg = (byte)(ssg + pg - ((ssg * pg + 0xff) >> 8));
                            db = (byte)(ssb + pb - ((ssb * pb + 0xff) >> 8));
                            da = (byte)(sa + da - ((sa * da + 0xff) >> 8));
                            dr = (byte)System.Math.Min(255, dr * 255 / da);
                            dg = (byte)System.Math.Min(255, dg * 255 / da);
                            db = (byte)System.Math.Min(255, db * 255 / da);

                            dst[dstOffset + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Byte buffers store each pixel as four bytes in R, G, B, A order, so src and dst need at
        /// least offset + 4*count bytes while the mask needs maskOffset + count.
        /// </summary>
        internal override void BlendRgba(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            {
                byte da, dr, dg, db, pr, pg, pb, sa, sr, sg, sb, ssr, ssg, ssb;

                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] != 0)
                    {
                        // The byte order here is R, G, B, A, unlike the packed int, where alpha
                        // comes first.
                        sr = src[srcOffset + 4 * i];
                        sg = src[srcOffset + 4 * i + 1];
                        sb = src[srcOffset + 4 * i + 2];
                        sa = src[srcOffset + 4 * i + 3];

                        if (mask[maskOffset + i] < 255)
                        {
                            sr = (byte)((sr * mask[maskOffset + i] + 0xff) >> 8);
                            sg = (byte)((sg * mask[maskOffset + i] + 0xff) >> 8);
                            sb = (byte)((sb * mask[maskOffset + i] + 0xff) >> 8);
                            sa = (byte)((sa * mask[maskOffset + i] + 0xff) >> 8);
                        }

                        if (sa != 0)
                        {
                            ssr = (byte)((sr * sa + 255) >> 8);
                            ssg = (byte)((sg * sa + 255) >> 8);
                            ssb = (byte)((sb * sa + 255) >> 8);

                            // Destination alpha is read from the fourth byte and premultiplied in
                            // the same way as the ARGB path.
                            dr = dst[dstOffset + 4 * i];
                            dg = dst[dstOffset + 4 * i + 1];
                            db = dst[dstOffset + 4 * i + 2];
                            da = dst[dstOffset + 4 * i + 3];

                            pr = (byte)((dr * da + 255) >> 8);
                            pg = (byte)((dg * da + 255) >> 8);
                            pb = (byte)((db * da + 255) >> 8);

                            dr = (byte)(ssr + pr - ((ssr * pr + 0xff) >> 8));
                            dg = (byte)(ssg + pg - ((ssg * pg + 0xff) >> 8));
                            db = (byte)(ssb + pb - ((ssb * pb + 0xff) >> 8));
                            da = (byte)(sa + da - ((sa * da + 0xff) >> 8));
                            dr = (byte)System.Math.Min(255, dr * 255 / da);
                            dg = (byte)System.Math.Min(255, dg * 255 / da);
                            db = (byte)System.Math.Min(255, db * 255 / da);

                            // The channels are written back in the same R, G, B, A order they were
                            // read.
                            dst[dstOffset + 4 * i] = dr;
                            dst[dstOffset + 4 * i + 1] = dg;
                            dst[dstOffset + 4 * i + 2] = db;
                            dst[dstOffset + 4 * i + 3] = da;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The colour argument is still packed ARGB even though the destination bytes are in RGBA
        /// order.
        /// </summary>
        internal override void BlendRgba(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            {
                byte da, dr, dg, db, pr, pg, pb, sa, sr, sg, sb, ssr, ssg, ssb;

                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] != 0)
                    {
                        // The colour is unpacked per pixel because the mask scaling below
                        // overwrites these locals.
                        sa = (byte)((color >> 24) & 0xff);
                        sr = (byte)((color >> 16) & 0xff);
                        sg = (byte)((color >> 8) & 0xff);
                        sb = (byte)(color & 0xff);

                        if (mask[maskOffset + i] < 255)
                        {
                            sr = (byte)((sr * mask[maskOffset + i] + 0xff) >> 8);
                            sg = (byte)((sg * mask[maskOffset + i] + 0xff) >> 8);
                            sb = (byte)((sb * mask[maskOffset + i] + 0xff) >> 8);
                            sa = (byte)((sa * mask[maskOffset + i] + 0xff) >> 8);
                        }

                        if (sa != 0)
                        {
                            ssr = (byte)((sr * sa + 255) >> 8);
                            ssg = (byte)((sg * sa + 255) >> 8);
                            ssb = (byte)((sb * sa + 255) >> 8);

                            // Each pixel spans four bytes, so pixel i starts at dstOffset + 4*i.
                            dr = dst[dstOffset + 4 * i];
                            dg = dst[dstOffset + 4 * i + 1];
                            db = dst[dstOffset + 4 * i + 2];
                            da = dst[dstOffset + 4 * i + 3];

                            pr = (byte)((dr * da + 255) >> 8);
                            pg = (byte)((dg * da + 255) >> 8);
                            pb = (byte)((db * da + 255) >> 8);

                            dr = (byte)(ssr + pr - ((ssr * pr + 0xff) >> 8));
                            dg = (byte)(ssg + pg - ((ssg * pg + 0xff) >> 8));
                            db = (byte)(ssb + pb - ((ssb * pb + 0xff) >> 8));
                            da = (byte)(sa + da - ((sa * da + 0xff) >> 8));
                            dr = (byte)System.Math.Min(255, dr * 255 / da);
                            dg = (byte)System.Math.Min(255, dg * 255 / da);
                            db = (byte)System.Math.Min(255, db * 255 / da);

                            dst[dstOffset + 4 * i] = dr;
                            dst[dstOffset + 4 * i + 1] = dg;
                            dst[dstOffset + 4 * i + 2] = db;
                            dst[dstOffset + 4 * i + 3] = da;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The destination is three bytes per pixel (R, G, B) with no alpha, while the source
        /// remains four-byte RGBA. The destination is treated as opaque.
        /// </summary>
        internal override void BlendRgb(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            // With da fixed at 255, (d*255+255)>>8 equals d for every byte value, so pr..pb equal
            // dr..db, and the result needs no division because the alpha stays opaque.
            byte da = 255;
            {
                byte dr, dg, db, pr, pg, pb, sa, sr, sg, sb, ssr, ssg, ssb;

                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] != 0)
                    {
                        sr = src[srcOffset + 4 * i];
                        sg = src[srcOffset + 4 * i + 1];
                        sb = src[srcOffset + 4 * i + 2];
                        sa = src[srcOffset + 4 * i + 3];

                        if (mask[maskOffset + i] < 255)
                        {
                            sr = (byte)((sr * mask[maskOffset + i] + 0xff) >> 8);
                            sg = (byte)((sg * mask[maskOffset + i] + 0xff) >> 8);
                            sb = (byte)((sb * mask[maskOffset + i] + 0xff) >> 8);
                            sa = (byte)((sa * mask[maskOffset + i] + 0xff) >> 8);
                        }

                        if (sa != 0)
                        {
                            ssr = (byte)((sr * sa + 255) >> 8);
                            ssg = (byte)((sg * sa + 255) >> 8);
                            ssb = (byte)((sb * sa + 255) >> 8);

                            // The destination is indexed by 3*i while the source uses 4*i, so dst
                            // needs dstOffset + 3*count bytes.
                            dr = dst[dstOffset + 3 * i];
                            dg = dst[dstOffset + 3 * i + 1];
                            db = dst[dstOffset + 3 * i + 2];

                            pr = (byte)((dr * da + 255) >> 8);
                            pg = (byte)((dg * da + 255) >> 8);
                            pb = (byte)((db * da + 255) >> 8);

                            // The screened channels are stored directly; no alpha is merged or
                            // written.
                            dr = (byte)(ssr + pr - ((ssr * pr + 0xff) >> 8));
                            dg = (byte)(ssg + pg - ((ssg * pg + 0xff) >> 8));
                            db = (byte)(ssb + pb - ((ssb * pb + 0xff) >> 8));

                            dst[dstOffset + 3 * i] = dr;
                            dst[dstOffset + 3 * i + 1] = dg;
                            dst[dstOffset + 3 * i + 2] = db;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid colour into a three-byte RGB destination; the colour's alpha only weights the
        /// source and is never stored.
        /// </summary>
        internal override void BlendRgb(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte da = 255;
            {
                byte dr, dg, db, pr, pg, pb, sa, sr, sg, sb, ssr, ssg, ssb;

                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] != 0)
                    {
                        // Unpacked per pixel because the mask scaling overwrites these values.
                        sa = (byte)((color >> 24) & 0xff);
                        sr = (byte)((color >> 16) & 0xff);
                        sg = (byte)((color >> 8) & 0xff);
                        sb = (byte)(color & 0xff);

                        if (mask[maskOffset + i] < 255)
                        {
                            sr = (byte)((sr * mask[maskOffset + i] + 0xff) >> 8);
                            sg = (byte)((sg * mask[maskOffset + i] + 0xff) >> 8);
                            sb = (byte)((sb * mask[maskOffset + i] + 0xff) >> 8);
                            sa = (byte)((sa * mask[maskOffset + i] + 0xff) >> 8);
                        }

                        if (sa != 0)
                        {
                            ssr = (byte)((sr * sa + 255) >> 8);
                            ssg = (byte)((sg * sa + 255) >> 8);
                            ssb = (byte)((sb * sa + 255) >> 8);

                            dr = dst[dstOffset + 3 * i];
                            dg = dst[dstOffset + 3 * i + 1];
                            db = dst[dstOffset + 3 * i + 2];

                            pr = (byte)((dr * da + 255) >> 8);
                            pg = (byte)((dg * da + 255) >> 8);
                            pb = (byte)((db * da + 255) >> 8);

                            dr = (byte)(ssr + pr - ((ssr * pr + 0xff) >> 8));
                            dg = (byte)(ssg + pg - ((ssg * pg + 0xff) >> 8));
                            db = (byte)(ssb + pb - ((ssb * pb + 0xff) >> 8));

                            dst[dstOffset + 3 * i] = dr;
                            dst[dstOffset + 3 * i + 1] = dg;
                            dst[dstOffset + 3 * i + 2] = db;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The source is two bytes per pixel (gray, then alpha) and the destination is one gray
        /// byte per pixel, treated as opaque.
        /// </summary>
        internal override void BlendGray(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            byte da = 255;
            {
                byte ra, ga, gray, alpha, sga;

                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] != 0)
                    {
                        // Pixel i's source sits at srcOffset + 2*i, while its destination byte is
                        // at dstOffset + i.
                        gray = src[srcOffset + 2 * i];
                        alpha = src[srcOffset + 2 * i + 1];

                        if (mask[maskOffset + i] < 255)
                        {
                            gray = (byte)((gray * mask[maskOffset + i] + 0xff) >> 8);
                            alpha = (byte)((alpha * mask[maskOffset + i] + 0xff) >> 8);
                        }

                        if (alpha != 0)
                        {
                            // The gray value is premultiplied by its alpha, as the colour channels
                            // are in the RGBA paths.
                            sga = (byte)((gray * alpha + 255) >> 8);

                            ra = dst[dstOffset + i];

                            // Because da is 255, ga always equals ra.
                            ga = (byte)((ra * da + 255) >> 8);

                            // Screen on one channel: sga=100 and ga=100 give 200 - (10255>>8) =
                            // 200 - 40 = 160.
                            ra = (byte)(sga + ga - ((sga * ga + 0xff) >> 8));

                            dst[dstOffset + i] = ra;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For gray, the packed colour supplies alpha in bits 8-15 and gray in the low byte; higher
        /// bits are ignored.
        /// </summary>
        internal override void BlendGray(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte da = 255;
            {
                byte ra, ga, gray, alpha, sga;

                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] != 0)
                    {
                        // Unpacked per pixel because the mask scaling below overwrites gray and
                        // alpha.
                        alpha = (byte)((color >> 8) & 0xff);
                        gray = (byte)(color & 0xff);

                        if (mask[maskOffset + i] < 255)
                        {
                            gray = (byte)((gray * mask[maskOffset + i] + 0xff) >> 8);
                            alpha = (byte)((alpha * mask[maskOffset + i] + 0xff) >> 8);
                        }

                        if (alpha != 0)
                        {
                            sga = (byte)((gray * alpha + 255) >> 8);

                            ra = dst[dstOffset + i];

                            ga = (byte)((ra * da + 255) >> 8);

                            ra = (byte)(sga + ga - ((sga * ga + 0xff) >> 8));

                            // Only the gray byte is written back; the destination has no alpha to
                            // update.
                            dst[dstOffset + i] = ra;
                        }
                    }
                }
            }
        }
    }
}
