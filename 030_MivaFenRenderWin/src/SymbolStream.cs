/*
 * Blends a source layer into a destination buffer with a multiply formula, s*d + s(1-da) + d(1-sa)
 * on premultiplied values scaled by 255. It is written out for packed ARGB ints, 4-byte R,G,B,A
 * runs, 3-byte opaque RGB destinations, 1-byte opaque destinations and 2-byte value-plus-alpha
 * destinations. Each override has a parallel-array form and a single packed-color form. Every one
 * skips pixels whose mask byte is 0 and scales only the source alpha by mask values below 255,
 * leaving colour to follow through premultiplication. Nothing is stored between calls; only the
 * destination range is written.
 */
using System;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Keeps no fields; each override is an independent per-pixel loop, so calls can be made in any
    /// order.
    /// </summary>
    internal class SymbolStream : ToolboxCollection
    {
        #region Ctor

        public SymbolStream()
            : base()
        { }
        #endregion
        /// <summary>
        /// Packed ARGB form. The premultiplied source colour goes into sr..sb, so pr..pb keep their
        /// raw values for the transparent-destination case below.
        /// </summary>
        internal override void InsertMethod(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            Byte ia, i1, r, g, b, ca, cr, cg, cb, pa, pr, pg, pb, sr, sg, sb;
            int ni;

            for (ni = 0; ni < count; ni++)
            {
                if (mask[maskOffset + ni] != 0)
                {
                    pa = (Byte)((source[sourceOffset + ni] >> 24) & 0xFF);
                    pr = (Byte)((source[sourceOffset + ni] >> 16) & 0xFF);
                    pg = (Byte)((source[sourceOffset + ni] >> 8) & 0xFF);
                    pb = (Byte)(source[sourceOffset + ni] & 0xFF);

                    if (mask[maskOffset + ni] < 255)
                    {
                        pa = (Byte)((pa * mask[maskOffset + ni] + 255) >> 8);
                    }

                    if (pa != 0)
                    {
                        sr = (Byte)((pr * pa + 255) >> 8);
                        sg = (Byte)((pg * pa + 255) >> 8);
                        sb = (Byte)((pb * pa + 255) >> 8);

                        ca = (Byte)((destination[destinationOffset + ni] >> 24) & 0xFF);
                        cr = (Byte)((destination[destinationOffset + ni] >> 16) & 0xFF);
                        cg = (Byte)((destination[destinationOffset + ni] >> 8) & 0xFF);
                        cb = (Byte)(destination[destinationOffset + ni] & 0xFF);

                        // A destination with alpha 0 is replaced by the source pixel as it came
                        // in: raw colour with coverage-scaled alpha, and no blend is run.
                        if (ca != 0)
                        {
                            r = (Byte)((cr * ca + 255) >> 8);
                            g = (Byte)((cg * ca + 255) >> 8);
                            b = (Byte)((cb * ca + 255) >> 8);

                            // Here i1 is the inverse of source alpha and ia the inverse of
                            // destination alpha, the reverse of the naming in FileSet.
                            i1 = (Byte)(255 - pa);
                            ia = (Byte)(255 - ca);

                            // Each sum stays within 0..255*255 because rounding keeps sr <= pa and
                            // r <= ca, so the shifted result fits a byte. For example, sr 128, r
                            // 200, ia 0, i1 127 gives (25600 + 25400 + 255) >> 8 = 200: half-alpha
                            // white leaves the destination unchanged.
                            cr = (Byte)((sr * r + sr * ia + r * i1 + 255) >> 8);
                            cg = (Byte)((sg * g + sg * ia + g * i1 + 255) >> 8);
                            cb = (Byte)((sb * b + sb * ia + b * i1 + 255) >> 8);

                            // Union alpha, computed after the channels since they read the old ca.
                            // A source alpha of 255 always yields 255, because (255*ca + 255) >> 8
                            // equals ca.
                            ca = (Byte)(pa + ca - ((pa * ca + 255) >> 8));
                        }
                        else
                        {
                            cr = pr;
                            cg = pg;
                            cb = pb;
                            ca = pa;
                        }

                        // The blended path stores premultiplied channels, while the
                        // empty-destination path stores raw colour; both are packed with alpha in
                        // the top byte.
                        destination[destinationOffset + ni] = (ca << 24) + (cr << 16) + (cg << 8) + cb;
                    }
                }
            }
        }
        /// <summary>
        /// The colour channels are read once before the loop, because their premultiplied copies go
        /// to sr..sb and the originals are never altered.
        /// </summary>
        internal override void InsertMethod(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            Byte ia, i1, r, g, b, ca, cr, cg, cb, pa, sr, sg, sb;
            Byte pr = (Byte)((color >> 16) & 0xFF);
            Byte pg = (Byte)((color >> 8) & 0xFF);
            Byte pb = (Byte)(color & 0xFF);
            int i;

            for (i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Only alpha is re-read per pixel, since the mask scaling overwrites pa.
                    pa = (Byte)((color >> 24) & 0xFF);
                    if (mask[maskOffset + i] < 255)
                    {
                        pa = (Byte)((pa * mask[maskOffset + i] + 255) >> 8);
                    }
                    if (pa != 0)
                    {
                        sr = (Byte)((pr * pa + 255) >> 8);
                        sg = (Byte)((pg * pa + 255) >> 8);
                        sb = (Byte)((pb * pa + 255) >> 8);

                        ca = (Byte)((destination[destinationOffset + i] >> 24) & 0xFF);
                        cr = (Byte)((destination[destinationOffset + i] >> 16) & 0xFF);
                        cg = (Byte)((destination[destinationOffset + i] >> 8) & 0xFF);
                        cb = (Byte)(destination[destinationOffset + i] & 0xFF);

                        if (ca != 0)
                        {
                            r = (Byte)((cr * ca + 255) >> 8);
                            g = (Byte)((cg * ca + 255) >> 8);
                            b = (Byte)((cb * ca + 255) >> 8);

                            i1 = (Byte)(255 - pa);
                            ia = (Byte)(255 - ca);

                            cr = (Byte)((sr * r + sr * ia + r * i1 + 255) >> 8);
                            cg = (Byte)((sg * g + sg * ia + g * i1 + 255) >> 8);
                            cb = (Byte)((sb * b + sb * ia + b * i1 + 255) >> 8);

                            ca = (Byte)(pa + ca - ((pa * ca + 255) >> 8));
                        }
                        else
                        {
                            cr = pr;
                            cg = pg;
                            cb = pb;
                            ca = pa;
                        }

                        destination[destinationOffset + i] = (ca << 24) + (cr << 16) + (cg << 8) + cb;
                    }
                }
            }
        }
        /// <summary>
        /// The 4-byte R, G, B, A form of the same blend; the source starts at sourceOffset + 4*ni
        /// and the mask at maskOffset + ni.
        /// </summary>
        internal override void InsertMethod(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            Byte ia, i1, r, g, b, ca, cr, cg, cb, pa, pr, pg, pb, sr, sg, sb;
            int ni, i2;

            for (ni = 0; ni < count; ni++)
            {
                if (mask[maskOffset + ni] != 0)
                {
                    pr = source[sourceOffset + (ni << 2)];
                    pg = source[sourceOffset + (ni << 2) + 1];
                    pb = source[sourceOffset + (ni << 2) + 2];
                    pa = source[sourceOffset + (ni << 2) + 3];

                    if (mask[maskOffset + ni] < 255)
                    {
                        pa = (Byte)((pa * mask[maskOffset + ni] + 255) >> 8);
                    }

                    if (pa != 0)
                    {
                        sr = (Byte)((pr * pa + 255) >> 8);
                        sg = (Byte)((pg * pa + 255) >> 8);
                        sb = (Byte)((pb * pa + 255) >> 8);

                        // i2 is the byte offset of pixel ni in the destination, reused for the
                        // read and the write-back.
                        i2 = destinationOffset + (ni << 2);
                        cr = destination[i2];
                        cg = destination[i2 + 1];
                        cb = destination[i2 + 2];
                        ca = destination[i2 + 3];

                        // The same empty-destination shortcut as the packed form: all four bytes
                        // are replaced by the incoming source bytes, with alpha scaled by
                        // coverage.
                        if (ca != 0)
                        {
                            r = (Byte)((cr * ca + 255) >> 8);
                            g = (Byte)((cg * ca + 255) >> 8);
                            b = (Byte)((cb * ca + 255) >> 8);

                            i1 = (Byte)(255 - pa);
                            ia = (Byte)(255 - ca);

                            cr = (Byte)((sr * r + sr * ia + r * i1 + 255) >> 8);
                            cg = (Byte)((sg * g + sg * ia + g * i1 + 255) >> 8);
                            cb = (Byte)((sb * b + sb * ia + b * i1 + 255) >> 8);

                            ca = (Byte)(pa + ca - ((pa * ca + 255) >> 8));
                        }
                        else
                        {
                            cr = pr;
                            cg = pg;
                            cb = pb;
                            ca = pa;
                        }

                        destination[i2] = cr;
                        destination[i2 + 1] = cg;
                        destination[i2 + 2] = cb;
                        destination[i2 + 3] = ca;
                    }
                }
            }
        }
        /// <summary>
        /// Single-color form over 4-byte pixels. pr..pb are hoisted out of the loop as in the
        /// packed color form, and pa is refreshed on each covered pixel.
        /// </summary>
        internal override void InsertMethod(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            Byte ia, i1, r, g, b, ca, cr, cg, cb, pa, sr, sg, sb;
            Byte pr = (Byte)((color >> 16) & 0xFF);
            Byte pg = (Byte)((color >> 8) & 0xFF);
            Byte pb = (Byte)(color & 0xFF);
            int ni, i2;

            for (ni = 0; ni < count; ni++)
            {
                if (mask[maskOffset + ni] != 0)
                {
                    pa = (Byte)((color >> 24) & 0xFF);
                    if (mask[maskOffset + ni] < 255)
                    {
                        pa = (Byte)((pa * mask[maskOffset + ni] + 255) >> 8);
                    }
                    if (pa != 0)
                    {
                        sr = (Byte)((pr * pa + 255) >> 8);
                        sg = (Byte)((pg * pa + 255) >> 8);
                        sb = (Byte)((pb * pa + 255) >> 8);

                        i2 = destinationOffset + (ni << 2);
                        cr = destination[i2];
                        cg = destination[i2 + 1];
                        cb = destination[i2 + 2];
                        ca = destination[i2 + 3];

                        if (ca != 0)
                        {
                            r = (Byte)((cr * ca + 255) >> 8);
                            g = (Byte)((cg * ca + 255) >> 8);
                            b = (Byte)((cb * ca + 255) >> 8);

                            i1 = (Byte)(255 - pa);
                            ia = (Byte)(255 - ca);

                            cr = (Byte)((sr * r + sr * ia + r * i1 + 255) >> 8);
                            cg = (Byte)((sg * g + sg * ia + g * i1 + 255) >> 8);
                            cb = (Byte)((sb * b + sb * ia + b * i1 + 255) >> 8);

                            ca = (Byte)(pa + ca - ((pa * ca + 255) >> 8));
                        }
                        else
                        {
                            cr = pr;
                            cg = pg;
                            cb = pb;
                            ca = pa;
                        }

                        destination[i2] = cr;
                        destination[i2 + 1] = cg;
                        destination[i2 + 2] = cb;
                        destination[i2 + 3] = ca;
                    }
                }
            }
        }
        /// <summary>
        /// Opaque 3-byte RGB destination. ca stays 255, so i1 is 0 and each sum reduces to sr*d +
        /// d*(255 - a). Destination bytes sit at destinationOffset + 3*ni, while the source stays
        /// four bytes per pixel.
        /// </summary>
        internal override void OrderDockingPane(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            Byte ca = 255, a, cr, cg, cb, r, g, b, sr, sg, sb, r1, g1, b1, i1, i2;
            int ni;
            for (ni = 0; ni < count; ni++)
            {
                if (mask[maskOffset + ni] != 0)
                {
                    r = source[sourceOffset + 4 * ni];
                    g = source[sourceOffset + 4 * ni + 1];
                    b = source[sourceOffset + 4 * ni + 2];
                    a = source[sourceOffset + 4 * ni + 3];

                    if (mask[maskOffset + ni] < 255)
                    {
                        a = (Byte)((a * mask[maskOffset + ni] + 255) >> 8);
                    }
                    if (a != 0)
                    {
                        sr = (Byte)((r * a + 255) >> 8);
                        sg = (Byte)((g * a + 255) >> 8);
                        sb = (Byte)((b * a + 255) >> 8);

                        cr = destination[destinationOffset + 3 * ni];
                        cg = destination[destinationOffset + 3 * ni + 1];
                        cb = destination[destinationOffset + 3 * ni + 2];

                        // r1..b1 keep the original destination channels, which the formulas below
                        // read while cr..cb receive the results. With alpha at 255 the destination
                        // needs no premultiplying.
                        r1 = cr;
                        g1 = cg;
                        b1 = cb;

                        i1 = (Byte)(255 - ca);
                        i2 = (Byte)(255 - a);

                        // Example: a pure black source (r 0, a 255) gives sr 0 and i2 0, so the
                        // channel becomes (0 + 0 + 0 + 255) >> 8 = 0 whatever the destination
                        // held.
                        cr = (Byte)((sr * r1 + sr * i1 + r1 * i2 + 255) >> 8);
                        cg = (Byte)((sg * g1 + sg * i1 + g1 * i2 + 255) >> 8);
                        cb = (Byte)((sb * b1 + sb * i1 + b1 * i2 + 255) >> 8);

                        destination[destinationOffset + 3 * ni] = cr;
                        destination[destinationOffset + 3 * ni + 1] = cg;
                        destination[destinationOffset + 3 * ni + 2] = cb;
                    }
                }
            }
        }
        /// <summary>
        /// Color form of the opaque RGB blend. r, g and b come once from bits 16-23, 8-15 and 0-7,
        /// and only a is refreshed per covered pixel.
        /// </summary>
        internal override void OrderDockingPane(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            Byte ca = 255, a, cr, cg, cb, sr, sg, sb;
            Byte r = (Byte)((color >> 16) & 0xFF);
            Byte g = (Byte)((color >> 8) & 0xFF);
            Byte b = (Byte)(color & 0xFF);
            Byte r1, g1, b1, i1, i2;
            int ni;
            for (ni = 0; ni < count; ni++)
            {
                if (mask[maskOffset + ni] != 0)
                {
                    a = (Byte)((color >> 24) & 0xFF);
                    if (mask[maskOffset + ni] < 255)
                    {
                        a = (Byte)((a * mask[maskOffset + ni] + 255) >> 8);
                    }
                    if (a != 0)
                    {
                        sr = (Byte)((r * a + 255) >> 8);
                        sg = (Byte)((g * a + 255) >> 8);
                        sb = (Byte)((b * a + 255) >> 8);

                        cr = destination[destinationOffset + 3 * ni];
                        cg = destination[destinationOffset + 3 * ni + 1];
                        cb = destination[destinationOffset + 3 * ni + 2];

                        r1 = cr;
                        g1 = cg;
                        b1 = cb;

                        i1 = (Byte)(255 - ca);
                        i2 = (Byte)(255 - a);

                        cr = (Byte)((sr * r1 + sr * i1 + r1 * i2 + 255) >> 8);
                        cg = (Byte)((sg * g1 + sg * i1 + g1 * i2 + 255) >> 8);
                        cb = (Byte)((sb * b1 + sb * i1 + b1 * i2 + 255) >> 8);

                        destination[destinationOffset + 3 * ni] = cr;
                        destination[destinationOffset + 3 * ni + 1] = cg;
                        destination[destinationOffset + 3 * ni + 2] = cb;
                    }
                }
            }
        }
        /// <summary>
        /// Single-channel form over an opaque 1-byte destination, with 2-byte source pixels laid
        /// out as value then alpha.
        /// </summary>
        internal override void ConnectActivity(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            Byte ca = 255, cr, c1, r, a, sr;
            int ni;
            for (ni = 0; ni < count; ni++)
            {
                if (mask[maskOffset + ni] != 0)
                {
                    r = source[sourceOffset + 2 * ni];
                    a = source[sourceOffset + 2 * ni + 1];

                    if (mask[maskOffset + ni] < 255)
                    {
                        a = (Byte)((a * mask[maskOffset + ni] + 255) >> 8);
                    }
                    if (a != 0)
                    {
                        sr = (Byte)((r * a + 255) >> 8);
                        cr = destination[destinationOffset + ni];
                        c1 = cr;
                        Byte i2 = (Byte)(255 - a);
                        Byte ia = (Byte)(255 - ca);

                        // With ia at 0 this is sr*d + d*(255 - a). For example, a value of 0 at
                        // alpha 128 on d 200 gives (0 + 0 + 25400 + 255) >> 8 = 100, halving the
                        // destination.
                        cr = (Byte)((sr * c1 + sr * ia + c1 * i2 + 255) >> 8);
                        destination[destinationOffset + ni] = cr;
                    }
                }
            }
        }
        /// <summary>
        /// Color form: the value comes from bits 0-7 and the alpha from bits 8-15 of color. The
        /// value is fixed for the call, while the alpha is re-read per pixel for mask scaling.
        /// </summary>
        internal override void ConnectActivity(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            Byte ca = 255, cr, c1, a, sr;
            Byte r = (Byte)(color & 0xFF);
            int ni;
            for (ni = 0; ni < count; ni++)
            {
                if (mask[maskOffset + ni] != 0)
                {
                    a = (Byte)((color >> 8) & 0xFF);
                    if (mask[maskOffset + ni] < 255)
                    {
                        a = (Byte)((a * mask[maskOffset + ni] + 255) >> 8);
                    }
                    if (a != 0)
                    {
                        sr = (Byte)((r * a + 255) >> 8);
                        cr = destination[destinationOffset + ni];
                        c1 = cr;
                        Byte i2 = (Byte)(255 - a);
                        Byte ia = (Byte)(255 - ca);

                        cr = (Byte)((sr * c1 + sr * ia + c1 * i2 + 255) >> 8);
                        destination[destinationOffset + ni] = cr;
                    }
                }
            }
        }
        /// <summary>
        /// Two-byte destination of value then alpha. Unlike the opaque single-channel forms, it
        /// premultiplies the destination value and updates its alpha; source and destination are
        /// both indexed at 2*ni.
        /// </summary>
        internal override void RegisterClient(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            Byte c1, cr, ca, r, a, sr;
            int ni;

            for (ni = 0; ni < count; ni++)
            {
                if (mask[maskOffset + ni] != 0)
                {
                    r = source[sourceOffset + 2 * ni];
                    a = source[sourceOffset + 2 * ni + 1];

                    if (mask[maskOffset + ni] < 255)
                    {
                        a = (Byte)((a * mask[maskOffset + ni] + 255) >> 8);
                    }
                    if (a != 0)
                    {
                        sr = (Byte)((r * a + 255) >> 8);
                        cr = destination[destinationOffset + 2 * ni];
                        ca = destination[destinationOffset + 2 * ni + 1];

                        // There is no empty-destination shortcut here. With ca 0, c1 is 0 and ia
                        // is 255, so the value becomes sr: sr 100 gives (25500 + 255) >> 8 = 100,
                        // the premultiplied source rather than its raw value.
                        c1 = (Byte)((cr * ca + 255) >> 8);
                        Byte i2 = (Byte)(255 - a);
                        Byte ia = (Byte)(255 - ca);

                        cr = (Byte)((sr * c1 + sr * ia + c1 * i2 + 255) >> 8);

                        // Union alpha, written beside the value; a 128 over ca 128 gives 256 - 64
                        // = 192.
                        ca = (Byte)(a + ca - ((a * ca + 255) >> 8));

                        destination[destinationOffset + 2 * ni] = cr;
                        destination[destinationOffset + 2 * ni + 1] = ca;
                    }
                }
            }
        }
        /// <summary>
        /// Color form of the 2-byte blend: color bits 0-7 supply the value, fixed for the call, and
        /// bits 8-15 the alpha, which is re-read per pixel.
        /// </summary>
        internal override void RegisterClient(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            Byte c1, cr, ca, a, sr;
            Byte r = (Byte)(color & 0xFF);
            int ni;

            for (ni = 0; ni < count; ni++)
            {
                if (mask[maskOffset + ni] != 0)
                {
                    a = (Byte)((color >> 8) & 0xFF);
                    if (mask[maskOffset + ni] < 255)
                    {
                        a = (Byte)((a * mask[maskOffset + ni] + 255) >> 8);
                    }
                    if (a != 0)
                    {
                        sr = (Byte)((r * a + 255) >> 8);
                        cr = destination[destinationOffset + 2 * ni];
                        ca = destination[destinationOffset + 2 * ni + 1];

                        c1 = (Byte)((cr * ca + 255) >> 8);
                        Byte i2 = (Byte)(255 - a);
                        Byte ia = (Byte)(255 - ca);

                        cr = (Byte)((sr * c1 + sr * ia + c1 * i2 + 255) >> 8);

                        ca = (Byte)(a + ca - ((a * ca + 255) >> 8));

                        destination[destinationOffset + 2 * ni] = cr;
                        destination[destinationOffset + 2 * ni + 1] = ca;
                    }
                }
            }
        }
    }
}
