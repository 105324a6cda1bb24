/*
 * Composites source pixels onto a destination span with a screen-style blend. There is one
 * override per pixel layout: packed int pixels, four-byte pixels, three-byte pixels with no stored
 * alpha, and one-byte gray targets fed from two-byte gray-alpha sources. Each overload takes
 * either a source span or one packed colour used for all count pixels. Every one reads a coverage
 * byte per pixel from clipBuffer at clipOffset + i. All follow the same steps: skip zero coverage,
 * scale the source by partial coverage, skip a zero scaled alpha, premultiply both sides, blend,
 * and write the pixel back into dst in place.
 */
namespace MivaFen.Render.Win
{
    /// <summary>
    /// Overrides MemoryToken members and has no fields, so each call depends only on its arguments
    /// and the arrays it is given.
    /// </summary>
    class MethodFactory : MemoryToken
    {
        /// <summary>
        /// Blends count packed int pixels from src, starting at srcOffset, into dst at dstOffset.
        /// Channels are unpacked as alpha in bits 24-31, then b, g and r down to bits 0-7, and the
        /// result is packed in the same layout.
        /// </summary>
        internal override void CloseOutline(int[] dst, int dstOffset, int count, int[] src, int srcOffset, byte[] clipBuffer, int clipOffset)
        {
            int i;
            byte ga, sa, gb, sb, gg, sg, gr, sr;
            byte tr, tg, tb, pr, pg, pb;
            // A count of zero or less leaves dst untouched. src, dst and clipBuffer must each hold
            // count entries past their offsets, or the array access throws
            // IndexOutOfRangeException part way through, after earlier pixels are already written.
            for (i = 0; i < count; i++)
            {
                // A coverage of 0 leaves the destination pixel exactly as it was.
                if (clipBuffer[clipOffset + i] != 0)
                {
                    sa = (byte)((src[srcOffset + i] >> 24) & 0xff);
                    sb = (byte)((src[srcOffset + i] >> 16) & 0xff);
                    sg = (byte)((src[srcOffset + i] >> 8) & 0xff);
                    sr = (byte)((src[srcOffset + i]) & 0xff);

                    // Full coverage of 255 skips scaling. Partial coverage multiplies all four
                    // channels, alpha included, by the coverage and shifts right by 8, and the
                    // +255 makes the division by 256 round up. Example: sb 200 at coverage 128
                    // gives (25600 + 255) >> 8 = 100.
                    if (clipBuffer[clipOffset + i] < 255)
                    {
                        sb = (byte)((sb * clipBuffer[clipOffset + i] + 255) >> 8);
                        sg = (byte)((sg * clipBuffer[clipOffset + i] + 255) >> 8);
                        sr = (byte)((sr * clipBuffer[clipOffset + i] + 255) >> 8);
                        sa = (byte)((sa * clipBuffer[clipOffset + i] + 255) >> 8);
                    }

                    // Tested after coverage scaling, so a faint source alpha can drop to 0 here
                    // and leave the pixel untouched.
                    if (sa > 0)
                    {
                        // Premultiplies the source colour by its alpha. For example, sb 100 with
                        // sa 128 gives (12800 + 255) >> 8 = 50. sa itself stays unmultiplied for
                        // the alpha line below.
                        tb = (byte)((sb * sa + 255) >> 8);
                        tg = (byte)((sg * sa + 255) >> 8);
                        tr = (byte)((sr * sa + 255) >> 8);

                        ga = (byte)((dst[dstOffset + i] >> 24) & 0xff);
                        gb = (byte)((dst[dstOffset + i] >> 16) & 0xff);
                        gg = (byte)((dst[dstOffset + i] >> 8) & 0xff);
                        gr = (byte)((dst[dstOffset + i]) & 0xff);

                        // The destination colour is premultiplied by its own alpha in the same way
                        // before blending. Its unmultiplied channels are then overwritten by the
                        // blend results.
                        pb = (byte)((gb * ga + 255) >> 8);
                        pg = (byte)((gg * ga + 255) >> 8);
                        pr = (byte)((gr * ga + 255) >> 8);

                        //screen blend on premultiplied values: s + d - s · d
                        gb = (byte)(tb + pb - ((tb * pb + 255) >> 8));
                        // Example for the blue line above: tb 50 and pb 100 give 150 - ((5000 +
                        // 255) >> 8) = 150 - 20 = 130.
                        gg = (byte)(tg + pg - ((tg * pg + 255) >> 8));
                        gr = (byte)(tr + pr - ((tr * pr + 255) >> 8));
                        // Alpha uses the same formula on the unmultiplied alphas. sa 128 over ga
                        // 255 gives 383 - ((32640 + 255) >> 8) = 383 - 128 = 255, so an opaque
                        // destination stays opaque.
                        ga = (byte)(sa + ga - ((sa * ga + 255) >> 8));

                        // Repacks in the unpacking layout, storing the premultiplied blend results
                        // as the colour channels.
                        dst[dstOffset + i] = (ga << 24) + (gb << 16) + (gg << 8) + gr;
                    }
                }
            }
        }

        /// <summary>
        /// The same blend, using one packed colour for every destination pixel. The colour is
        /// unpacked again on each pixel because coverage scaling overwrites the unpacked locals,
        /// and a value scaled for one pixel must not carry into the next.
        /// </summary>
        internal override void CloseOutline(int[] dst, int dstOffset, int count, int src, byte[] clipBuffer, int clipOffset)
        {
            int i;
            byte ga, sa, gb, sb, gg, sg, gr, sr;
            byte tr, tg, tb, pr, pg, pb;
            for (i = 0; i < count; i++)
            {
                // Coverage still advances one byte per pixel even though the source is a single
                // value.
                if (clipBuffer[clipOffset + i] != 0)
                {
                    sa = (byte)((src >> 24) & 0xff);
                    sb = (byte)((src >> 16) & 0xff);
                    sg = (byte)((src >> 8) & 0xff);
                    sr = (byte)((src) & 0xff);

                    if (clipBuffer[clipOffset + i] < 255)
                    {
                        sb = (byte)((sb * clipBuffer[clipOffset + i] + 255) >> 8);
                        sg = (byte)((sg * clipBuffer[clipOffset + i] + 255) >> 8);
                        sr = (byte)((sr * clipBuffer[clipOffset + i] + 255) >> 8);
                        sa = (byte)((sa * clipBuffer[clipOffset + i] + 255) >> 8);
                    }

                    if (sa > 0)
                    {
                        tb = (byte)((sb * sa + 255) >> 8);
                        tg = (byte)((sg * sa + 255) >> 8);
                        tr = (byte)((sr * sa + 255) >> 8);

                        ga = (byte)((dst[dstOffset + i] >> 24) & 0xff);
                        gb = (byte)((dst[dstOffset + i] >> 16) & 0xff);
                        gg = (byte)((dst[dstOffset + i] >> 8) & 0xff);
                        gr = (byte)((dst[dstOffset + i]) & 0xff);

                        pb = (byte)((gb * ga + 255) >> 8);
                        pg = (byte)((gg * ga + 255) >> 8);
                        pr = (byte)((gr * ga + 255) >> 8);

                        //screen blend on premultiplied values: s + d - s · d
                        gb = (byte)(tb + pb - ((tb * pb + 255) >> 8));
                        gg = (byte)(tg + pg - ((tg * pg + 255) >> 8));
                        gr = (byte)(tr + pr - ((tr * pr + 255) >> 8));
                        ga = (byte)(sa + ga - ((sa * ga + 255) >> 8));

                        dst[dstOffset + i] = (ga << 24) + (gb << 16) + (gg << 8) + gr;
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte variant: pixel i starts at offset + 4 * i in both src and dst, with r, g, b, a
        /// at bytes 0 to 3, while coverage advances one byte per pixel. Example: with srcOffset 8,
        /// pixel 2 reads its alpha from src[19].
        /// </summary>
        internal override void CloseOutline(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] clipBuffer, int clipOffset)
        {
            int i;
            byte ga, sa, gb, sb, gg, sg, gr, sr;
            byte tr, tg, tb, pr, pg, pb;
            for (i = 0; i < count; i++)
            {
                if (clipBuffer[clipOffset + i] != 0)
                {
                    sa = src[srcOffset + 4 * i + 3];
                    sb = src[srcOffset + 4 * i + 2];
                    sg = src[srcOffset + 4 * i + 1];
                    sr = src[srcOffset + 4 * i];

                    if (clipBuffer[clipOffset + i] < 255)
                    {
                        sb = (byte)((sb * clipBuffer[clipOffset + i] + 255) >> 8);
                        sg = (byte)((sg * clipBuffer[clipOffset + i] + 255) >> 8);
                        sr = (byte)((sr * clipBuffer[clipOffset + i] + 255) >> 8);
                        sa = (byte)((sa * clipBuffer[clipOffset + i] + 255) >> 8);
                    }

                    if (sa > 0)
                    {
                        tb = (byte)((sb * sa + 255) >> 8);
                        tg = (byte)((sg * sa + 255) >> 8);
                        tr = (byte)((sr * sa + 255) >> 8);

                        // The destination bytes are read in the same r, g, b, a order and
                        // overwritten at the same four indices below.
                        gb = dst[dstOffset + 4 * i + 2];
                        gg = dst[dstOffset + 4 * i + 1];
                        gr = dst[dstOffset + 4 * i];
                        ga = dst[dstOffset + 4 * i + 3];

                        pb = (byte)((gb * ga + 255) >> 8);
                        pg = (byte)((gg * ga + 255) >> 8);
                        pr = (byte)((gr * ga + 255) >> 8);

                        //screen blend on premultiplied values: s + d - s · d
                        gb = (byte)(tb + pb - ((tb * pb + 255) >> 8));
                        gg = (byte)(tg + pg - ((tg * pg + 255) >> 8));
                        gr = (byte)(tr + pr - ((tr * pr + 255) >> 8));
                        // The colour lines above have already used the old ga for premultiplying,
                        // so replacing it here does not affect them.
                        ga = (byte)(sa + ga - ((sa * ga + 255) >> 8));

                        dst[dstOffset + 4 * i + 2] = gb;
                        dst[dstOffset + 4 * i + 1] = gg;
                        dst[dstOffset + 4 * i] = gr;
                        dst[dstOffset + 4 * i + 3] = ga;
                    }
                }
            }
        }

        /// <summary>
        /// Packed-colour source written to a four-byte destination. The colour is split with alpha
        /// in bits 24-31 and bits 0-7 lowest, and each result byte is stored at offsets 0 to 3 of
        /// the pixel.
        /// </summary>
        internal override void CloseOutline(byte[] dst, int dstOffset, int count, int src, byte[] clipBuffer, int clipOffset)
        {
            int i;
            byte ga, sa, gb, sb, gg, sg, gr, sr;
            byte tr, tg, tb, pr, pg, pb;
            for (i = 0; i < count; i++)
            {
                if (clipBuffer[clipOffset + i] != 0)
                {
                    sa = (byte)((src >> 24) & 0xff);
                    sb = (byte)((src >> 16) & 0xff);
                    sg = (byte)((src >> 8) & 0xff);
                    sr = (byte)((src) & 0xff);

                    if (clipBuffer[clipOffset + i] < 255)
                    {
                        sb = (byte)((sb * clipBuffer[clipOffset + i] + 255) >> 8);
                        sg = (byte)((sg * clipBuffer[clipOffset + i] + 255) >> 8);
                        sr = (byte)((sr * clipBuffer[clipOffset + i] + 255) >> 8);
                        sa = (byte)((sa * clipBuffer[clipOffset + i] + 255) >> 8);
                    }

                    if (sa > 0)
                    {
                        tb = (byte)((sb * sa + 255) >> 8);
                        tg = (byte)((sg * sa + 255) >> 8);
                        tr = (byte)((sr * sa + 255) >> 8);

                        gb = dst[dstOffset + 4 * i + 2];
                        gg = dst[dstOffset + 4 * i + 1];
                        gr = dst[dstOffset + 4 * i];
                        ga = dst[dstOffset + 4 * i + 3];

                        pb = (byte)((gb * ga + 255) >> 8);
                        pg = (byte)((gg * ga + 255) >> 8);
                        pr = (byte)((gr * ga + 255) >> 8);

                        //screen blend on premultiplied values: s + d - s · d
                        gb = (byte)(tr + pb - ((tr * pb + 255) >> 8));
                        gg = (byte)(tg + pg - ((tg * pg + 255) >> 8));
                        gr = (byte)(tb + pr - ((tb * pr + 255) >> 8));
                        ga = (byte)(sa + ga - ((sa * ga + 255) >> 8));

                        dst[dstOffset + 4 * i + 2] = gb;
                        dst[dstOffset + 4 * i + 1] = gg;
                        dst[dstOffset + 4 * i] = gr;
                        dst[dstOffset + 4 * i + 3] = ga;
                    }
                }
            }
        }

        /// <summary>
        /// Three-byte destination with no alpha byte: pixel i sits at dstOffset + 3 * i as r, g, b,
        /// while src keeps four bytes per pixel. The destination is treated as opaque through the
        /// fixed ga, and no alpha is written back.
        /// </summary>
        internal override void UncheckDockingPane(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] clipBuffer, int clipOffset)
        {
            // Multiplying by 255 with +255 before the shift returns the input unchanged, e.g. (200
            // * 255 + 255) >> 8 = 200. So the premultiply step below leaves the destination
            // channels as they are.
            byte ga = 255;
            int i;
            byte sa, gb, sb, gg, sg, gr, sr;
            byte tr, tg, tb, pr, pg, pb;
            for (i = 0; i < count; i++)
            {
                if (clipBuffer[clipOffset + i] != 0)
                {
                    sa = src[srcOffset + 4 * i + 3];
                    sb = src[srcOffset + 4 * i + 2];
                    sg = src[srcOffset + 4 * i + 1];
                    sr = src[srcOffset + 4 * i];

                    if (clipBuffer[clipOffset + i] < 255)
                    {
                        sb = (byte)((sb * clipBuffer[clipOffset + i] + 255) >> 8);
                        sg = (byte)((sg * clipBuffer[clipOffset + i] + 255) >> 8);
                        sr = (byte)((sr * clipBuffer[clipOffset + i] + 255) >> 8);
                        sa = (byte)((sa * clipBuffer[clipOffset + i] + 255) >> 8);
                    }

                    if (sa > 0)
                    {
                        tb = (byte)((sb * sa + 255) >> 8);
                        tg = (byte)((sg * sa + 255) >> 8);
                        tr = (byte)((sr * sa + 255) >> 8);

                        // The stride is 3 here but 4 for src; mixing them up would shift every
                        // later pixel.
                        gb = dst[dstOffset + 3 * i + 2];
                        gg = dst[dstOffset + 3 * i + 1];
                        gr = dst[dstOffset + 3 * i];

                        pb = (byte)((gb * ga + 255) >> 8);
                        pg = (byte)((gg * ga + 255) >> 8);
                        pr = (byte)((gr * ga + 255) >> 8);

                        //screen blend on premultiplied values: s + d - s · d
                        gb = (byte)(tb + pb - ((tb * pb + 255) >> 8));
                        gg = (byte)(tg + pg - ((tg * pg + 255) >> 8));
                        gr = (byte)(tr + pr - ((tr * pr + 255) >> 8));

                        dst[dstOffset + 3 * i + 2] = gb;
                        dst[dstOffset + 3 * i + 1] = gg;
                        dst[dstOffset + 3 * i] = gr;
                    }
                }
            }
        }

        /// <summary>
        /// Packed-colour counterpart for three-byte destinations. The colour is unpacked on every
        /// pixel, as in the other single-colour overloads, and blended against an opaque
        /// destination.
        /// </summary>
        internal override void UncheckDockingPane(byte[] dst, int dstOffset, int count, int src, byte[] clipBuffer, int clipOffset)
        {
            byte ga = 255;
            int i;
            byte sa, gb, sb, gg, sg, gr, sr;
            byte tr, tg, tb, pr, pg, pb;
            for (i = 0; i < count; i++)
            {
                if (clipBuffer[clipOffset + i] != 0)
                {
                    sa = (byte)((src >> 24) & 0xff);
                    sb = (byte)((src >> 16) & 0xff);
                    sg = (byte)((src >> 8) & 0xff);
                    sr = (byte)((src) & 0xff);

                    if (clipBuffer[clipOffset + i] < 255)
                    {
                        sb = (byte)((sb * clipBuffer[clipOffset + i] + 255) >> 8);
                        sg = (byte)((sg * clipBuffer[clipOffset + i] + 255) >> 8);
                        sr = (byte)((sr * clipBuffer[clipOffset + i] + 255) >> 8);
                        sa = (byte)((sa * clipBuffer[clipOffset + i] + 255) >> 8);
                    }

                    if (sa > 0)
                    {
                        tb = (byte)((sb * sa + 255) >> 8);
                        tg = (byte)((sg * sa + 255) >> 8);
                        tr = (byte)((sr * sa + 255) >> 8);

                        gb = dst[dstOffset + 3 * i + 2];
                        gg = dst[dstOffset + 3 * i + 1];
                        gr = dst[dstOffset + 3 * i];

                        pb = (byte)((gb * ga + 255) >> 8);
                        pg = (byte)((gg * ga + 255) >> 8);
                        pr = (byte)((gr * ga + 255) >> 8);

                        //screen blend on premultiplied values: s + d - s · d
                        gb = (byte)(tr + pb - ((tr * pb + 255) >> 8));
                        gg = (byte)(tg + pg - ((tg * pg + 255) >> 8));
                        gr = (byte)(tb + pr - ((tb * pr + 255) >> 8));

                        dst[dstOffset + 3 * i + 2] = gb;
                        dst[dstOffset + 3 * i + 1] = gg;
                        dst[dstOffset + 3 * i] = gr;
                    }
                }
            }
        }

        /// <summary>
        /// Gray blend: src holds two bytes per pixel, gray at srcOffset + 2 * i and alpha right
        /// after it. dst holds one gray byte per pixel at dstOffset + i and has no alpha.
        /// </summary>
        internal override void OrderActivator(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] clipBuffer, int clipOffset)
        {
            byte ga = 255;
            int i;
            byte sa;
            byte sg;
            for (i = 0; i < count; i++)
            {
                if (clipBuffer[clipOffset + i] != 0)
                {
                    sa = src[srcOffset + 2 * i + 1];
                    sg = src[srcOffset + 2 * i];

                    if (clipBuffer[clipOffset + i] < 255)
                    {
                        sg = (byte)((sg * clipBuffer[clipOffset + i] + 255) >> 8);
                        sa = (byte)((sa * clipBuffer[clipOffset + i] + 255) >> 8);
                    }

                    if (sa > 0)
                    {
                        // Premultiplied source gray. For example, sa 255 and sg 100 give (25500 +
                        // 255) >> 8 = 100. The destination is multiplied by the fixed 255, which
                        // leaves it unchanged.
                        byte tga = (byte)((sa * sg + 255) >> 8);
                        byte sga = dst[dstOffset + i];
                        byte gga = (byte)((sga * ga + 255) >> 8);

                        //screen blend on premultiplied values: s + d - s · d
                        sga = (byte)(tga + gga - ((tga * gga + 255) >> 8));

                        dst[dstOffset + i] = sga;
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour gray blend: alpha comes from bits 8-15 and gray from bits 0-7 of src, and
        /// any higher bits are ignored.
        /// </summary>
        internal override void OrderActivator(byte[] dst, int dstOffset, int count, int src, byte[] clipBuffer, int clipOffset)
        {
            byte ga = 255;
            int i;
            byte sa;
            byte sg;
            for (i = 0; i < count; i++)
            {
                if (clipBuffer[clipOffset + i] != 0)
                {
                    sa = (byte)((src >> 8) & 0xff);
                    sg = (byte)((src) & 0xff);

                    if (clipBuffer[clipOffset + i] < 255)
                    {
                        sg = (byte)((sg * clipBuffer[clipOffset + i] + 255) >> 8);
                        sa = (byte)((sa * clipBuffer[clipOffset + i] + 255) >> 8);
                    }

                    if (sa > 0)
                    {
                        byte tga = (byte)((sa * sg + 255) >> 8);
                        byte sga = dst[dstOffset + i];
                        byte gga = (byte)((sga * ga + 255) >> 8);

                        //screen blend on premultiplied values: s + d - s · d
                        sga = (byte)(tga + gga - ((tga * gga + 255) >> 8));

                        dst[dstOffset + i] = sga;
                    }
                }
            }
        }
    }
}
