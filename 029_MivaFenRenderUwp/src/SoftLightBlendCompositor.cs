/*
 * Applies the soft-light blend mode to a run of count pixels in place, for packed ARGB int
 * buffers, four-byte RGBA byte buffers and, with a per-pixel source, three-byte RGB destinations.
 * For each pixel whose mask byte is non-zero, source channels and alpha are scaled by the mask and
 * normalised to doubles in 0..1, and the destination colour is normalised too. Each colour channel
 * then goes through a three-way formula chosen by comparing the source with half its alpha and the
 * destination with an eighth of its alpha. Colour results are rounded back to bytes, while the new
 * alpha is an integer union of the mask-scaled source alpha and the old destination alpha.
 */
using System;

namespace MivaFen.Render.Uwp
{
    internal class SoftLightBlendCompositor : BlendCompositor
    {
        /// <summary>
        /// Source and destination are packed ARGB ints; dst, src and mask must each hold their
        /// offset plus count entries.
        /// </summary>
        internal override void BlendRgba(int[] dst, int dstOffset, int count, int[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            {
                // sa is kept as a byte for the final alpha union, alongside the double ssa used in
                // the colour formulas.
                byte sa, sr, sg, sb, ca, cr, cg, cb;
                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] != 0)
                    {
                        // & 0xff strips the sign-extended bits that >> brings in when the top byte
                        // is 128 or more.
                        sa = (byte)((src[srcOffset + i] >> 24) & 0xff);
                        sr = (byte)((src[srcOffset + i] >> 16) & 0xff);
                        sg = (byte)((src[srcOffset + i] >> 8) & 0xff);
                        sb = (byte)(src[srcOffset + i] & 0xff);

                        // Dividing by 65025 (255*255) normalises to 0..1 and applies the mask in
                        // one step: sr=255, m=128 gives 32640/65025 ≈ 0.502. The colour is not
                        // multiplied by the source alpha here.
                        double ssr = sr * mask[maskOffset + i] / 65025.0;
                        double ssg = sg * mask[maskOffset + i] / 65025.0;
                        double ssb = sb * mask[maskOffset + i] / 65025.0;
                        double ssa = sa * mask[maskOffset + i] / 65025.0;

                        // A zero source alpha after masking leaves the destination unchanged.
                        if (ssa > 0)
                        {
                            ca = (byte)((dst[dstOffset + i] >> 24) & 0xff);
                            cr = (byte)((dst[dstOffset + i] >> 16) & 0xff);
                            cg = (byte)((dst[dstOffset + i] >> 8) & 0xff);
                            cb = (byte)(dst[dstOffset + i] & 0xff);

                            double dr = cr / 255.0;
                            double dg = cg / 255.0;
                            double db = cb / 255.0;
                            // A zero destination alpha is replaced by 1/255 so the dr/da divisions
                            // below never divide by zero.
                            double da = (ca == 0 ? 1 : ca) / 255.0;
                            // This is the byte alpha used only in the integer alpha union, rounded
                            // with (x*m+255)>>8; ssa stays the exact double.
                            if (mask[maskOffset + i] < 255)
                            {
                                sa = (byte)((sa * mask[maskOffset + i] + 0xff) >> 8);
                            }

                            // First branch, where the source is below half its alpha (darkening).
                            // With ssr=0.2, ssa=1, dr=0.5, da=1 it gives 0.5*(1 + 0.5*(0.4-1)) =
                            // 0.35. The last two terms add the source outside the destination and
                            // the destination outside the source.
                            if ((2.0 * ssr) < ssa)
                            {
                                dr = dr * (ssa + (1.0 - dr / da) * (2.0 * ssr - ssa)) + ssr * (1.0 - da) + dr * (1.0 - ssa);
                            }
                            else if ((8.0 * dr) <= da)
                            {
                                // Middle branch, used when the destination is at most an eighth of
                                // its alpha: ssr=0.8, ssa=1, dr=0.1, da=1 gives 0.1*(1 +
                                // 0.9*0.6*2.2) ≈ 0.219.
                                dr = dr * (ssa + (1.0 - dr / da) * (2.0 * ssr - ssa) * (3.0 - (8.0 * dr / da))) + ssr * (1.0 - da) + dr * (1.0 - ssa);
                            }
                            else
                            {
                                // Square-root branch for brighter destinations: ssr=0.8, ssa=1,
                                // dr=0.25, da=1 gives 0.25 + (0.5-0.25)*0.6 = 0.4.
                                dr = dr * ssa + (Math.Sqrt(dr / da) * da - dr) * (2.0 * ssr - ssa) + ssr * (1.0 - da) + dr * (1.0 - ssa);
                            }

                            // Green and blue use the same three-way choice on their own values, so
                            // one pixel's channels can take different branches.
                            if ((2.0 * ssg) < ssa)
                            {
                                dg = dg * (ssa + (1.0 - dg / da) * (2.0 * ssg - ssa)) + ssg * (1.0 - da) + dg * (1.0 - ssa);
                            }
                            else if ((8.0 * dg) <= da)
                            {
                                dg = dg * (ssa + (1.0 - dg / da) * (2.0 * ssg - ssa) * (3.0 - (8.0 * dg / da))) + ssg * (1.0 - da) + dg * (1.0 - ssa);
                            }
                            else
                            {
                                dg = dg * ssa + (Math.Sqrt(dg / da) * da - dg) * (2.0 * ssg - ssa) + ssg * (1.0 - da) + dg * (1.0 - ssa);
                            }

                            if ((2.0 * ssb) < ssa)
                            {
                                db = db * (ssa + (1.0 - db / da) * (2.0 * ssb - ssa)) + ssb * (1.0 - da) + db * (1.0 - ssa);
                            }
                            else if ((8.0 * db) <= da)
                            {
                                db = db * (ssa + (1.0 - db / da) * (2.0 * ssb - ssa) * (3.0 - (8.0 * db / da))) + ssb * (1.0 - da) + db * (1.0 - ssa);
                            }
                            else
                            {
                                db = db * ssa + (Math.Sqrt(db / da) * da - db) * (2.0 * ssb - ssa) + ssb * (1.0 - da) + db * (1.0 - ssa);
                            }

                            // Adding 0.5 before the truncating cast rounds to nearest: 0.5*255 =
                            // 127.5 becomes 128. The colour is not divided by the new alpha.
                            cr = (byte)((dr * 255) + 0.5);
                            cg = (byte)((dg * 255) + 0.5);
                            cb = (byte)((db * 255) + 0.5);
                            // Integer alpha union sa + ca - sa*ca/255: sa=128, ca=128 gives 256 -
                            // 64 = 192.
                            ca = (byte)(sa + ca - ((sa * ca + 0xff) >> 8));

                            // Repacked in the ARGB order it was read; byte-to-int promotion
                            // happens before each shift.
                            dst[dstOffset + i] = (ca << 24) + (cr << 16) + (cg << 8) + cb;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour variant: the colour is unpacked once into sa0..sb0, which the loop only
        /// reads, so each pixel starts from the unscaled colour.
        /// </summary>
        internal override void BlendRgba(int[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            {
                byte sa, ca, cr, cg, cb;
                byte sa0 = (byte)((color >> 24) & 0xff);
                byte sr0 = (byte)((color >> 16) & 0xff);
                byte sg0 = (byte)((color >> 8) & 0xff);
                byte sb0 = (byte)(color & 0xff);
                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] != 0)
                    {
                        // Same normalisation as the array overload, using the fixed colour
                        // channels.
                        double ssr = sr0 * mask[maskOffset + i] / 65025.0;
                        double ssg = sg0 * mask[maskOffset + i] / 65025.0;
                        double ssb = sb0 * mask[maskOffset + i] / 65025.0;
                        double ssa = sa0 * mask[maskOffset + i] / 65025.0;
                        if (ssa > 0)
                        {
                            ca = (byte)((dst[dstOffset + i] >> 24) & 0xff);
                            cr = (byte)((dst[dstOffset + i] >> 16) & 0xff);
                            cg = (byte)((dst[dstOffset + i] >> 8) & 0xff);
                            cb = (byte)(dst[dstOffset + i] & 0xff);

                            double dr = cr / 255.0;
                            double dg = cg / 255.0;
                            double db = cb / 255.0;
                            double da = (ca == 0 ? 1 : ca) / 255.0;

                            // sa is reset from sa0 on each pixel; otherwise a previous pixel's
                            // mask-scaled alpha would carry into this one.
                            sa = sa0;
                            if (mask[maskOffset + i] < 255)
                            {
                                sa = (byte)((sa0 * mask[maskOffset + i] + 0xff) >> 8);
                            }

                            if ((2.0 * ssr) < ssa)
                            {
                                dr = dr * (ssa + (1.0 - dr / da) * (2.0 * ssr - ssa)) + ssr * (1.0 - da) + dr * (1.0 - ssa);
                            }
                            else if ((8.0 * dr) <= da)
                            {
                                dr = dr * (ssa + (1.0 - dr / da) * (2.0 * ssr - ssa) * (3.0 - (8.0 * dr / da))) + ssr * (1.0 - da) + dr * (1.0 - ssa);
                            }
                            else
                            {
                                dr = dr * ssa + (Math.Sqrt(dr / da) * da - dr) * (2.0 * ssr - ssa) + ssr * (1.0 - da) + dr * (1.0 - ssa);
                            }

                            if ((2.0 * ssg) < ssa)
                            {
                                dg = dg * (ssa + (1.0 - dg / da) * (2.0 * ssg - ssa)) + ssg * (1.0 - da) + dg * (1.0 - ssa);
                            }
                            else if ((8.0 * dg) <= da)
                            {
                                dg = dg * (ssa + (1.0 - dg / da) * (2.0 * ssg - ssa) * (3.0 - (8.0 * dg / da))) + ssg * (1.0 - da) + dg * (1.0 - ssa);
                            }
                            else
                            {
                                dg = dg * ssa + (Math.Sqrt(dg / da) * da - dg) * (2.0 * ssg - ssa) + ssg * (1.0 - da) + dg * (1.0 - ssa);
                            }

                            if ((2.0 * ssb) < ssa)
                            {
                                db = db * (ssa + (1.0 - db / da) * (2.0 * ssb - ssa)) + ssb * (1.0 - da) + db * (1.0 - ssa);
                            }
                            else if ((8.0 * db) <= da)
                            {
                                db = db * (ssa + (1.0 - db / da) * (2.0 * ssb - ssa) * (3.0 - (8.0 * db / da))) + ssb * (1.0 - da) + db * (1.0 - ssa);
                            }
                            else
                            {
                                db = db * ssa + (Math.Sqrt(db / da) * da - db) * (2.0 * ssb - ssa) + ssb * (1.0 - da) + db * (1.0 - ssa);
                            }

                            cr = (byte)((dr * 255) + 0.5);
                            cg = (byte)((dg * 255) + 0.5);
                            cb = (byte)((db * 255) + 0.5);
                            ca = (byte)(sa + ca - ((sa * ca + 0xff) >> 8));

                            dst[dstOffset + i] = (ca << 24) + (cr << 16) + (cg << 8) + cb;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The buffers are R, G, B, A bytes per pixel, so src and dst need offset + 4*count bytes
        /// and the mask needs maskOffset + count.
        /// </summary>
        internal override void BlendRgba(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            {
                byte sa, sr, sg, sb, ca, cr, cg, cb;
                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] != 0)
                    {
                        // The byte order is R, G, B, A, unlike the packed int, where alpha comes
                        // first.
                        sr = src[srcOffset + 4 * i];
                        sg = src[srcOffset + 4 * i + 1];
                        sb = src[srcOffset + 4 * i + 2];
                        sa = src[srcOffset + 4 * i + 3];

                        double ssr = sr * mask[maskOffset + i] / 65025.0;
                        double ssg = sg * mask[maskOffset + i] / 65025.0;
                        double ssb = sb * mask[maskOffset + i] / 65025.0;
                        double ssa = sa * mask[maskOffset + i] / 65025.0;

                        if (ssa > 0)
                        {
                            // Pixel i's destination starts at dstOffset + 4*i, with alpha in the
                            // fourth byte.
                            cr = dst[dstOffset + 4 * i];
                            cg = dst[dstOffset + 4 * i + 1];
                            cb = dst[dstOffset + 4 * i + 2];
                            ca = dst[dstOffset + 4 * i + 3];

                            double dr = cr / 255.0;
                            double dg = cg / 255.0;
                            double db = cb / 255.0;
                            double da = (ca == 0 ? 1 : ca) / 255.0;

                            if (mask[maskOffset + i] < 255)
                            {
                                sa = (byte)((sa * mask[maskOffset + i] + 0xff) >> 8);
                            }

                            if ((2.0 * ssr) < ssa)
                            {
                                dr = dr * (ssa + (1.0 - dr / da) * (2.0 * ssr - ssa)) + ssr * (1.0 - da) + dr * (1.0 - ssa);
                            }
                            else if ((8.0 * dr) <= da)
                            {
                                dr = dr * (ssa + (1.0 - dr / da) * (2.0 * ssr - ssa) * (3.0 - (8.0 * dr / da))) + ssr * (1.0 - da) + dr * (1.0 - ssa);
                            }
                            else
                            {
                                dr = dr * ssa + (Math.Sqrt(dr / da) * da - dr) * (2.0 * ssr - ssa) + ssr * (1.0 - da) + dr * (1.0 - ssa);
                            }

                            if ((2.0 * ssg) < ssa)
                            {
                                dg = dg * (ssa + (1.0 - dg / da) * (2.0 * ssg - ssa)) + ssg * (1.0 - da) + dg * (1.0 - ssa);
                            }
                            else if ((8.0 * dg) <= da)
                            {
                                dg = dg * (ssa + (1.0 - dg / da) * (2.0 * ssg - ssa) * (3.0 - (8.0 * dg / da))) + ssg * (1.0 - da) + dg * (1.0 - ssa);
                            }
                            else
                            {
                                dg = dg * ssa + (Math.Sqrt(dg / da) * da - dg) * (2.0 * ssg - ssa) + ssg * (1.0 - da) + dg * (1.0 - ssa);
                            }

                            if ((2.0 * ssb) < ssa)
                            {
                                db = db * (ssa + (1.0 - db / da) * (2.0 * ssb - ssa)) + ssb * (1.0 - da) + db * (1.0 - ssa);
                            }
                            else if ((8.0 * db) <= da)
                            {
                                db = db * (ssa + (1.0 - db / da) * (2.0 * ssb - ssa) * (3.0 - (8.0 * db / da))) + ssb * (1.0 - da) + db * (1.0 - ssa);
                            }
                            else
                            {
                                db = db * ssa + (Math.Sqrt(db / da) * da - db) * (2.0 * ssb - ssa) + ssb * (1.0 - da) + db * (1.0 - ssa);
                            }

                            cr = (byte)((dr * 255) + 0.5);
                            cg = (byte)((dg * 255) + 0.5);
                            cb = (byte)((db * 255) + 0.5);
                            ca = (byte)(sa + ca - ((sa * ca + 0xff) >> 8));

                            // Written back in the same R, G, B, A order.
                            dst[dstOffset + 4 * i] = cr;
                            dst[dstOffset + 4 * i + 1] = cg;
                            dst[dstOffset + 4 * i + 2] = cb;
                            dst[dstOffset + 4 * i + 3] = ca;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid colour into RGBA bytes: the colour argument is still packed ARGB and is unpacked
        /// once before the loop.
        /// </summary>
        internal override void BlendRgba(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            {
                byte sa, ca, cr, cg, cb;
                byte sa0 = (byte)((color >> 24) & 0xff);
                byte sr0 = (byte)((color >> 16) & 0xff);
                byte sg0 = (byte)((color >> 8) & 0xff);
                byte sb0 = (byte)(color & 0xff);
                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] != 0)
                    {
                        double ssr = sr0 * mask[maskOffset + i] / 65025.0;
                        double ssg = sg0 * mask[maskOffset + i] / 65025.0;
                        double ssb = sb0 * mask[maskOffset + i] / 65025.0;
                        double ssa = sa0 * mask[maskOffset + i] / 65025.0;
                        if (ssa > 0)
                        {
                            cr = dst[dstOffset + 4 * i];
                            cg = dst[dstOffset + 4 * i + 1];
                            cb = dst[dstOffset + 4 * i + 2];
                            ca = dst[dstOffset + 4 * i + 3];

                            double dr = cr / 255.0;
                            double dg = cg / 255.0;
                            double db = cb / 255.0;
                            double da = (ca == 0 ? 1 : ca) / 255.0;

                            // Reset per pixel so the mask scaling below always starts from the
                            // unscaled colour alpha.
                            sa = sa0;
                            if (mask[maskOffset + i] < 255)
                            {
                                sa = (byte)((sa0 * mask[maskOffset + i] + 0xff) >> 8);
                            }

                            if ((2.0 * ssr) < ssa)
                            {
                                dr = dr * (ssa + (1.0 - dr / da) * (2.0 * ssr - ssa)) + ssr * (1.0 - da) + dr * (1.0 - ssa);
                            }
                            else if ((8.0 * dr) <= da)
                            {
                                dr = dr * (ssa + (1.0 - dr / da) * (2.0 * ssr - ssa) * (3.0 - (8.0 * dr / da))) + ssr * (1.0 - da) + dr * (1.0 - ssa);
                            }
                            else
                            {
                                dr = dr * ssa + (Math.Sqrt(dr / da) * da - dr) * (2.0 * ssr - ssa) + ssr * (1.0 - da) + dr * (1.0 - ssa);
                            }

                            if ((2.0 * ssg) < ssa)
                            {
                                dg = dg * (ssa + (1.0 - dg / da) * (2.0 * ssg - ssa)) + ssg * (1.0 - da) + dg * (1.0 - ssa);
                            }
                            else if ((8.0 * dg) <= da)
                            {
                                dg = dg * (ssa + (1.0 - dg / da) * (2.0 * ssg - ssa) * (3.0 - (8.0 * dg / da))) + ssg * (1.0 - da) + dg * (1.0 - ssa);
                            }
                            else
                            {
                                dg = dg * ssa + (Math.Sqrt(dg / da) * da - dg) * (2.0 * ssg - ssa) + ssg * (1.0 - da) + dg * (1.0 - ssa);
                            }

                            if ((2.0 * ssb) < ssa)
                            {
                                db = db * (ssa + (1.0 - db / da) * (2.0 * ssb - ssa)) + ssb * (1.0 - da) + db * (1.0 - ssa);
                            }
                            else if ((8.0 * db) <= da)
                            {
                                db = db * (ssa + (1.0 - db / da) * (2.0 * ssb - ssa) * (3.0 - (8.0 * db / da))) + ssb * (1.0 - da) + db * (1.0 - ssa);
                            }
                            else
                            {
                                db = db * ssa + (Math.Sqrt(db / da) * da - db) * (2.0 * ssb - ssa) + ssb * (1.0 - da) + db * (1.0 - ssa);
                            }

                            cr = (byte)((dr * 255) + 0.5);
                            cg = (byte)((dg * 255) + 0.5);
                            cb = (byte)((db * 255) + 0.5);
                            ca = (byte)(sa + ca - ((sa * ca + 0xff) >> 8));

                            dst[dstOffset + 4 * i] = cr;
                            dst[dstOffset + 4 * i + 1] = cg;
                            dst[dstOffset + 4 * i + 2] = cb;
                            dst[dstOffset + 4 * i + 3] = ca;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The destination is three bytes per pixel with no alpha and is treated as opaque, while
        /// the source stays four-byte RGBA; only R, G and B are written back.
        /// </summary>
        internal override void BlendRgb(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            {
                byte sa, sr, sg, sb, ca, cr, cg, cb;
                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] != 0)
                    {
                        sr = src[srcOffset + 4 * i];
                        sg = src[srcOffset + 4 * i + 1];
                        sb = src[srcOffset + 4 * i + 2];
                        sa = src[srcOffset + 4 * i + 3];

                        double ssr = sr * mask[maskOffset + i] / 65025.0;
                        double ssg = sg * mask[maskOffset + i] / 65025.0;
                        double ssb = sb * mask[maskOffset + i] / 65025.0;
                        double ssa = sa * mask[maskOffset + i] / 65025.0;

                        if (ssa > 0)
                        {
                            // The destination is indexed by 3*i while the source uses 4*i.
                            cr = dst[dstOffset + 3 * i];
                            cg = dst[dstOffset + 3 * i + 1];
                            cb = dst[dstOffset + 3 * i + 2];
                            // With ca fixed at 255, da is exactly 1.0, so the ssr*(1-da) terms
                            // vanish and dr/da reduces to dr.
                            ca = 0xFF;

                            double dr = cr / 255.0;
                            double dg = cg / 255.0;
                            double db = cb / 255.0;
                            double da = (ca == 0 ? 1 : ca) / 255.0;

                            if (mask[maskOffset + i] < 255)
                            {
                                sa = (byte)((sa * mask[maskOffset + i] + 0xff) >> 8);
                            }

                            // With da=1 this branch is dr*(ssa + (1-dr)*(2*ssr-ssa)) + dr*(1-ssa):
                            // ssr=0.2, ssa=1, dr=0.5 gives 0.35.
                            if ((2.0 * ssr) < ssa)
                            {
                                dr = dr * (ssa + (1.0 - dr / da) * (2.0 * ssr - ssa)) + ssr * (1.0 - da) + dr * (1.0 - ssa);
                            }
                            else if ((8.0 * dr) <= da)
                            {
                                dr = dr * (ssa + (1.0 - dr / da) * (2.0 * ssr - ssa) * (3.0 - (8.0 * dr / da))) + ssr * (1.0 - da) + dr * (1.0 - ssa);
                            }
                            else
                            {
                                dr = dr * ssa + (Math.Sqrt(dr / da) * da - dr) * (2.0 * ssr - ssa) + ssr * (1.0 - da) + dr * (1.0 - ssa);
                            }

                            if ((2.0 * ssg) < ssa)
                            {
                                dg = dg * (ssa + (1.0 - dg / da) * (2.0 * ssg - ssa)) + ssg * (1.0 - da) + dg * (1.0 - ssa);
                            }
                            else if ((8.0 * dg) <= da)
                            {
                                dg = dg * (ssa + (1.0 - dg / da) * (2.0 * ssg - ssa) * (3.0 - (8.0 * dg / da))) + ssg * (1.0 - da) + dg * (1.0 - ssa);
                            }
                            else
                            {
                                dg = dg * ssa + (Math.Sqrt(dg / da) * da - dg) * (2.0 * ssg - ssa) + ssg * (1.0 - da) + dg * (1.0 - ssa);
                            }

                            if ((2.0 * ssb) < ssa)
                            {
                                db = db * (ssa + (1.0 - db / da) * (2.0 * ssb - ssa)) + ssb * (1.0 - da) + db * (1.0 - ssa);
                            }
                            else if ((8.0 * db) <= da)
                            {
                                db = db * (ssa + (1.0 - db / da) * (2.0 * ssb - ssa) * (3.0 - (8.0 * db / da))) + ssb * (1.0 - da) + db * (1.0 - ssa);
                            }
                            else
                            {
                                db = db * ssa + (Math.Sqrt(db / da) * da - db) * (2.0 * ssb - ssa) + ssb * (1.0 - da) + db * (1.0 - ssa);
                            }

                            // Rounded to nearest by adding 0.5 before truncation; no alpha is
                            // computed for the opaque destination.
                            cr = (byte)((dr * 255) + 0.5);
                            cg = (byte)((dg * 255) + 0.5);
                            cb = (byte)((db * 255) + 0.5);

                            dst[dstOffset + 3 * i] = cr;
                            dst[dstOffset + 3 * i + 1] = cg;
                            dst[dstOffset + 3 * i + 2] = cb;
                        }
                    }
                }
            }
        }
    }
}
