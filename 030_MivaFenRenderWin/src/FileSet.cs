/*
 * Blends a source layer into a destination buffer pixel by pixel using an overlay-style formula,
 * written out once per pixel layout. The layouts are packed 32-bit ARGB integers, 4-byte R,G,B,A
 * runs, 3-byte opaque RGB destinations, and 1-byte opaque destinations fed by 2-byte
 * value-plus-alpha sources. Each routine overrides a base member and comes in two forms: one reads
 * a parallel source array, the other applies a single packed color to every pixel. A per-pixel
 * mask byte acts as coverage: 0 skips the pixel, 255 applies the source at full strength, and
 * values in between weaken it. No fields are kept, so calls share no state and write only the
 * destination range.
 */
using System;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Adds no state of its own; all behaviour lives in the overrides below, and each is a
    /// self-contained loop over count pixels.
    /// </summary>
    internal class FileSet : ToolboxCollection
    {
        #region Ctor

        public FileSet()
            : base()
        { }
        #endregion

        /// <summary>
        /// Walks count pixels, stepping through source, destination and mask together from their
        /// own offsets. Source and destination are packed ARGB ints and mask holds one coverage
        /// byte per pixel, so all three arrays need count entries past their offsets. A pixel whose
        /// scaled source alpha is 0 leaves the destination word as it was.
        /// </summary>
        internal override void InsertMethod(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // pa..pb hold the source pixel and ca..cb the destination pixel; r, g, b hold the
            // destination channels premultiplied by ca, and i1 and ia are the inverse alphas of
            // destination and source.
            Byte ia, i1, r, g, b, ca, cr, cg, cb, pa, pr, pg, pb;
            int ni;

            for (ni = 0; ni < count; ni++)
            {
                if (mask[maskOffset + ni] != 0)
                {
                    // An arithmetic right shift of a negative int fills the upper bits with ones,
                    // so the & 0xFF is what leaves just the alpha byte when the top bit of the
                    // pixel is set.
                    pa = (Byte)((source[sourceOffset + ni] >> 24) & 0xFF);
                    pr = (Byte)((source[sourceOffset + ni] >> 16) & 0xFF);
                    pg = (Byte)((source[sourceOffset + ni] >> 8) & 0xFF);
                    pb = (Byte)(source[sourceOffset + ni] & 0xFF);

                    // Full coverage skips the scaling; running it anyway would give the same
                    // value, since (pa*255 + 255) >> 8 equals pa for every byte pa.
                    if (mask[maskOffset + ni] < 255)
                    {
                        // (x*y + 255) >> 8 approximates x*y/255 rounded up; for example, pa 255
                        // with mask 128 gives (32640 + 255) >> 8 = 128. Any nonzero product lands
                        // at 1 or more, so the result is 0 only when pa itself was 0.
                        pa = (Byte)((pa * mask[maskOffset + ni] + 255) >> 8);
                    }

                    // Because of that rounding, this test fails only for a source pixel whose own
                    // alpha is 0, since the mask is already known to be nonzero.
                    if (pa != 0)
                    {
                        // Source colour is premultiplied by the coverage-scaled alpha, so the mask
                        // reaches the colour through pa; for example, pr 200 with pa 128 gives
                        // (25600 + 255) >> 8 = 100.
                        pr = (Byte)((pr * pa + 255) >> 8);
                        pg = (Byte)((pg * pa + 255) >> 8);
                        pb = (Byte)((pb * pa + 255) >> 8);

                        ca = (Byte)((destination[destinationOffset + ni] >> 24) & 0xFF);
                        cr = (Byte)((destination[destinationOffset + ni] >> 16) & 0xFF);
                        cg = (Byte)((destination[destinationOffset + ni] >> 8) & 0xFF);
                        cb = (Byte)(destination[destinationOffset + ni] & 0xFF);

                        // The destination word is treated as unpremultiplied, so its channels are
                        // premultiplied here to match the source before the two are combined.
                        r = (Byte)((cr * ca + 255) >> 8);
                        g = (Byte)((cg * ca + 255) >> 8);
                        b = (Byte)((cb * ca + 255) >> 8);

                        // These weight the part of each layer not covered by the other: i1 is what
                        // the destination leaves uncovered, ia what the source leaves uncovered.
                        i1 = (Byte)(255 - ca);
                        ia = (Byte)(255 - pa);

                        // The branch test uses the premultiplied destination channel against its
                        // alpha, so the choice depends on d/da being below one half. The screen
                        // branch can reach about 255*510*2, still far inside int range.
                        cr = (Byte)(((2 * r < ca) ? (2 * pr * r + pr * i1 + r * ia) :
                                                     (pr * (255 + ca) + r * (255 + pa) - 2 * r * pr - ca * pa + 255)) >> 8);
                        // Every channel uses the same pair of formulas. With s, d premultiplied
                        // and sa, da their alphas, the first is 2sd + s(1-da) + d(1-sa). The
                        // second expands to sa*da - 2(da-d)(sa-s) + s(1-da) + d(1-sa). Scaled by
                        // 255, these are the multiply and screen halves of an overlay blend.
                        cg = (Byte)(((2 * g < ca) ? (2 * pg * g + pg * i1 + g * ia) :
                                                     (pg * (255 + ca) + g * (255 + pa) - 2 * g * pg - ca * pa + 255)) >> 8);
                        cb = (Byte)(((2 * b < ca) ? (2 * pb * b + pb * i1 + b * ia) :
                                                     (pb * (255 + ca) + b * (255 + pa) - 2 * b * pb - ca * pa + 255)) >> 8);

                        // Result alpha is the union a + b - ab; pa 128 over ca 128 gives 256 -
                        // ((16384 + 255) >> 8) = 192.
                        ca = (Byte)(pa + ca - ((pa * ca + 255) >> 8));

                        // Channels are packed as the blend produced them, still premultiplied,
                        // with no division by the new alpha. An alpha of 128 or more shifted into
                        // bit 24 makes the int negative, which the unpacking above reads back
                        // correctly.
                        destination[destinationOffset + ni] = (ca << 24) + (cr << 16) + (cg << 8) + cb;
                    }
                }
            }
        }
        /// <summary>
        /// Same blend as the array form, but every covered pixel draws from one packed ARGB color,
        /// so no source array or source offset is involved.
        /// </summary>
        internal override void InsertMethod(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            Byte ia, i1, r, g, b, ca, cr, cg, cb, pa, pr, pg, pb;
            int i;

            for (i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // The color is unpacked again on every covered pixel because pa is overwritten
                    // by the mask scaling and pr..pb by the premultiplication below. Hoisting
                    // these four lines out of the loop would compound both steps from pixel to
                    // pixel.
                    pa = (Byte)((color >> 24) & 0xFF);
                    pr = (Byte)((color >> 16) & 0xFF);
                    pg = (Byte)((color >> 8) & 0xFF);
                    pb = (Byte)(color & 0xFF);
                    if (mask[maskOffset + i] < 255)
                    {
                        pa = (Byte)((pa * mask[maskOffset + i] + 255) >> 8);
                    }
                    if (pa != 0)
                    {
                        pr = (Byte)((pr * pa + 255) >> 8);
                        pg = (Byte)((pg * pa + 255) >> 8);
                        pb = (Byte)((pb * pa + 255) >> 8);

                        ca = (Byte)((destination[destinationOffset + i] >> 24) & 0xFF);
                        cr = (Byte)((destination[destinationOffset + i] >> 16) & 0xFF);
                        cg = (Byte)((destination[destinationOffset + i] >> 8) & 0xFF);
                        cb = (Byte)(destination[destinationOffset + i] & 0xFF);

                        r = (Byte)((cr * ca + 255) >> 8);
                        g = (Byte)((cg * ca + 255) >> 8);
                        b = (Byte)((cb * ca + 255) >> 8);

                        i1 = (Byte)(255 - ca);
                        ia = (Byte)(255 - pa);

                        cr = (Byte)(((2 * r < ca) ? (2 * pr * r + pr * i1 + r * ia) :
                                                     (pr * (255 + ca) + r * (255 + pa) - 2 * r * pr - ca * pa + 255)) >> 8);
                        cg = (Byte)(((2 * g < ca) ? (2 * pg * g + pg * i1 + g * ia) :
                                                     (pg * (255 + ca) + g * (255 + pa) - 2 * g * pg - ca * pa + 255)) >> 8);
                        cb = (Byte)(((2 * b < ca) ? (2 * pb * b + pb * i1 + b * ia) :
                                                     (pb * (255 + ca) + b * (255 + pa) - 2 * b * pb - ca * pa + 255)) >> 8);

                        ca = (Byte)(pa + ca - ((pa * ca + 255) >> 8));

                        destination[destinationOffset + i] = (ca << 24) + (cr << 16) + (cg << 8) + cb;
                    }
                }
            }
        }
        /// <summary>
        /// In this byte-array form each pixel takes four bytes in R, G, B, A order, so both offsets
        /// are byte indices and pixel ni starts at offset + ni*4 (ni &lt;&lt; 2). The mask stays
        /// one byte per pixel, indexed by ni alone.
        /// </summary>
        internal override void InsertMethod(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            Byte ia, i1, r, g, b, ca, cr, cg, cb, pa, pr, pg, pb;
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
                        pr = (Byte)((pr * pa + 255) >> 8);
                        pg = (Byte)((pg * pa + 255) >> 8);
                        pb = (Byte)((pb * pa + 255) >> 8);

                        // Computed once and reused for both the read and the write-back, so the
                        // blend result lands on the same four bytes it was taken from.
                        i2 = destinationOffset + (ni << 2);

                        cr = destination[i2];
                        cg = destination[i2 + 1];
                        cb = destination[i2 + 2];
                        ca = destination[i2 + 3];

                        r = (Byte)((cr * ca + 255) >> 8);
                        g = (Byte)((cg * ca + 255) >> 8);
                        b = (Byte)((cb * ca + 255) >> 8);

                        i1 = (Byte)(255 - ca);
                        ia = (Byte)(255 - pa);

                        cr = (Byte)(((2 * r < ca) ? (2 * pr * r + pr * i1 + r * ia) :
                                                     (pr * (255 + ca) + r * (255 + pa) - 2 * r * pr - ca * pa + 255)) >> 8);
                        cg = (Byte)(((2 * g < ca) ? (2 * pg * g + pg * i1 + g * ia) :
                                                     (pg * (255 + ca) + g * (255 + pa) - 2 * g * pg - ca * pa + 255)) >> 8);
                        cb = (Byte)(((2 * b < ca) ? (2 * pb * b + pb * i1 + b * ia) :
                                                     (pb * (255 + ca) + b * (255 + pa) - 2 * b * pb - ca * pa + 255)) >> 8);

                        // The alpha update must follow the three channel formulas, since they
                        // still need the old destination alpha held in ca; moving it earlier would
                        // change every channel.
                        ca = (Byte)(pa + ca - ((pa * ca + 255) >> 8));

                        // Written back in the same R, G, B, A order it was read, with the channels
                        // left premultiplied as in the packed form.
                        destination[i2] = cr;
                        destination[i2 + 1] = cg;
                        destination[i2 + 2] = cb;
                        destination[i2 + 3] = ca;
                    }
                }
            }
        }
        /// <summary>
        /// Single-color form over 4-byte R, G, B, A pixels. The color argument is packed ARGB, so
        /// its bytes come from shifts, while the destination bytes come from positions.
        /// </summary>
        internal override void InsertMethod(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            Byte ia, i1, r, g, b, ca, cr, cg, cb, pa, pr, pg, pb;
            int i, i2;

            for (i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Re-read per covered pixel for the same reason as in the packed color form:
                    // the mask scaling and premultiplication overwrite these locals.
                    pa = (Byte)((color >> 24) & 0xFF);
                    pr = (Byte)((color >> 16) & 0xFF);
                    pg = (Byte)((color >> 8) & 0xFF);
                    pb = (Byte)(color & 0xFF);
                    if (mask[maskOffset + i] < 255)
                    {
                        pa = (Byte)((pa * mask[maskOffset + i] + 255) >> 8);
                    }
                    if (pa != 0)
                    {
                        pr = (Byte)((pr * pa + 255) >> 8);
                        pg = (Byte)((pg * pa + 255) >> 8);
                        pb = (Byte)((pb * pa + 255) >> 8);

                        i2 = destinationOffset + (i << 2);

                        cr = destination[i2];
                        cg = destination[i2 + 1];
                        cb = destination[i2 + 2];
                        ca = destination[i2 + 3];

                        r = (Byte)((cr * ca + 255) >> 8);
                        g = (Byte)((cg * ca + 255) >> 8);
                        b = (Byte)((cb * ca + 255) >> 8);

                        i1 = (Byte)(255 - ca);
                        ia = (Byte)(255 - pa);

                        cr = (Byte)(((2 * r < ca) ? (2 * pr * r + pr * i1 + r * ia) :
                                                     (pr * (255 + ca) + r * (255 + pa) - 2 * r * pr - ca * pa + 255)) >> 8);
                        cg = (Byte)(((2 * g < ca) ? (2 * pg * g + pg * i1 + g * ia) :
                                                     (pg * (255 + ca) + g * (255 + pa) - 2 * g * pg - ca * pa + 255)) >> 8);
                        cb = (Byte)(((2 * b < ca) ? (2 * pb * b + pb * i1 + b * ia) :
                                                     (pb * (255 + ca) + b * (255 + pa) - 2 * b * pb - ca * pa + 255)) >> 8);

                        ca = (Byte)(pa + ca - ((pa * ca + 255) >> 8));

                        destination[i2] = cr;
                        destination[i2 + 1] = cg;
                        destination[i2 + 2] = cb;
                        destination[i2 + 3] = ca;
                    }
                }
            }
        }

        /// <summary>
        /// Opaque RGB destination (ca fixed at 255, so i1 is 0). The source colour is premultiplied
        /// by source alpha, and here coverage then scales all source channels, not only alpha.
        /// </summary>
        internal override void OrderDockingPane(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // Destination pixels have no alpha byte and count as opaque, so ca stays 255
            // throughout. This makes i1 always 0, and no alpha is written back.
            Byte ca = 255, a, cr, cg, cb, r, g, b, i1, i2;
            int ni, i, ai;
            for (ni = 0; ni < count; ni++)
            {
                if (mask[maskOffset + ni] != 0)
                {
                    r = source[sourceOffset + 4 * ni];
                    g = source[sourceOffset + 4 * ni + 1];
                    b = source[sourceOffset + 4 * ni + 2];
                    a = source[sourceOffset + 4 * ni + 3];
                    // Premultiplication uses the raw source alpha before the mask is applied, and
                    // the mask then scales all four values. For example, r 200, a 255, mask 128
                    // gives (51000 + 255) >> 8 = 200, then (25600 + 255) >> 8 = 100.
                    r = (Byte)((r * a + 255) >> 8);
                    g = (Byte)((g * a + 255) >> 8);
                    b = (Byte)((b * a + 255) >> 8);

                    if (mask[maskOffset + ni] < 255)
                    {
                        r = (Byte)((r * mask[maskOffset + ni] + 255) >> 8);
                        g = (Byte)((g * mask[maskOffset + ni] + 255) >> 8);
                        b = (Byte)((b * mask[maskOffset + ni] + 255) >> 8);
                        a = (Byte)((a * mask[maskOffset + ni] + 255) >> 8);
                    }
                    // The rounding rule means a scaled alpha of 0 occurs only when the source
                    // alpha byte itself was 0.
                    if (a != 0)
                    {
                        // (ni << 2) - ni is 3*ni: destination pixels are three bytes R, G, B,
                        // while source pixels stay four bytes.
                        i = destinationOffset + (ni << 2) - ni;

                        cr = destination[i];
                        cg = destination[i + 1];
                        cb = destination[i + 2];

                        i1 = (Byte)(255 - ca);
                        i2 = (Byte)(255 - a);
                        // ai is the sa*da term of the screen half; with ca at 255 it is simply
                        // a*255.
                        ai = a * ca;

                        // With ca at 255, the test picks the multiply half for channel values up
                        // to 127. For example, cr 100 under opaque white (r = a = 255) gives
                        // (51000 + 0 + 0) >> 8 = 199. The destination is used without
                        // premultiplying, since its alpha is full.
                        cr = (Byte)(((2 * cr < ca) ? (2 * r * cr + r * i1 + cr * i2) :
                                                     (ai - 2 * (ca - cr) * (a - r) + r * i1 + cr * i2 + 255)) >> 8);
                        cg = (Byte)(((2 * cg < ca) ? (2 * g * cg + g * i1 + cg * i2) :
                                                     (ai - 2 * (ca - cg) * (a - g) + g * i1 + cg * i2 + 255)) >> 8);
                        cb = (Byte)(((2 * cb < ca) ? (2 * b * cb + b * i1 + cb * i2) :
                                                     (ai - 2 * (ca - cb) * (a - b) + b * i1 + cb * i2 + 255)) >> 8);

                        destination[i] = cr;
                        destination[i + 1] = cg;
                        destination[i + 2] = cb;
                    }
                }
            }
        }
        /// <summary>
        /// Opaque 3-byte destination blended with one packed ARGB color. The color is re-read on
        /// each covered pixel because r, g, b and a are scaled in place.
        /// </summary>
        internal override void OrderDockingPane(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            Byte ca = 255, a, cr, cg, cb, r, g, b, i1, i2;
            int ni, i, ai;
            for (ni = 0; ni < count; ni++)
            {
                if (mask[maskOffset + ni] != 0)
                {
                    a = (Byte)((color >> 24) & 0xFF);
                    r = (Byte)((color >> 16) & 0xFF);
                    g = (Byte)((color >> 8) & 0xFF);
                    b = (Byte)(color & 0xFF);
                    r = (Byte)((r * a + 255) >> 8);
                    g = (Byte)((g * a + 255) >> 8);
                    b = (Byte)((b * a + 255) >> 8);
                    if (mask[maskOffset + ni] < 255)
                    {
                        r = (Byte)((r * mask[maskOffset + ni] + 255) >> 8);
                        g = (Byte)((g * mask[maskOffset + ni] + 255) >> 8);
                        b = (Byte)((b * mask[maskOffset + ni] + 255) >> 8);
                        a = (Byte)((a * mask[maskOffset + ni] + 255) >> 8);
                    }
                    if (a != 0)
                    {
                        // Same 3-byte stride as the array form; the mask is still indexed one byte
                        // per pixel.
                        i = destinationOffset + (ni << 2) - ni;

                        cr = destination[i];
                        cg = destination[i + 1];
                        cb = destination[i + 2];

                        i1 = (Byte)(255 - ca);
                        i2 = (Byte)(255 - a);
                        ai = a * ca;

                        cr = (Byte)(((2 * cr < ca) ? (2 * r * cr + r * i1 + cr * i2) :
                                                     (ai - 2 * (ca - cr) * (a - r) + r * i1 + cr * i2 + 255)) >> 8);
                        cg = (Byte)(((2 * cg < ca) ? (2 * g * cg + g * i1 + cg * i2) :
                                                     (ai - 2 * (ca - cg) * (a - g) + g * i1 + cg * i2 + 255)) >> 8);
                        cb = (Byte)(((2 * cb < ca) ? (2 * b * cb + b * i1 + cb * i2) :
                                                     (ai - 2 * (ca - cb) * (a - b) + b * i1 + cb * i2 + 255)) >> 8);

                        destination[i] = cr;
                        destination[i + 1] = cg;
                        destination[i + 2] = cb;
                    }
                }
            }
        }
        /// <summary>
        /// Single-channel form. Each source pixel is two bytes, value then alpha, held in r and g,
        /// and each destination pixel is one opaque byte at destinationOffset + ni.
        /// </summary>
        internal override void ConnectActivity(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            Byte ca = 255, cr, r, g;
            int ni, i, ai;
            for (ni = 0; ni < count; ni++)
            {
                if (mask[maskOffset + ni] != 0)
                {
                    r = source[sourceOffset + 2 * ni];
                    g = source[sourceOffset + 2 * ni + 1];
                    // The value is premultiplied by its own alpha before the mask scales both,
                    // matching the order used by the RGB opaque form.
                    r = (Byte)((r * g + 255) >> 8);

                    if (mask[maskOffset + ni] < 255)
                    {
                        r = (Byte)((r * mask[maskOffset + ni] + 255) >> 8);
                        g = (Byte)((g * mask[maskOffset + ni] + 255) >> 8);
                    }
                    if (g != 0)
                    {
                        i = destinationOffset + ni;

                        cr = destination[i];

                        Byte ia = (Byte)(255 - ca);
                        Byte i2 = (Byte)(255 - g);
                        ai = g * ca;

                        // The same overlay pair as the RGB forms, applied to one channel, with g
                        // as the source alpha; because ca is fixed at 255, ia is 0.
                        cr = (Byte)(((2 * cr < ca) ? (2 * r * cr + r * ia + cr * i2) :
                                                     (ai - 2 * (ca - cr) * (g - r) + r * ia + cr * i2 + 255)) >> 8);

                        destination[i] = cr;
                    }
                }
            }
        }
        /// <summary>
        /// Color form of the single-channel blend. Bits 8-15 of color give the alpha (g) and bits
        /// 0-7 the value (b); the upper two bytes are not read.
        /// </summary>
        internal override void ConnectActivity(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            Byte ca = 255, cr, g, b;
            int ni, i, ai;
            for (ni = 0; ni < count; ni++)
            {
                if (mask[maskOffset + ni] != 0)
                {
                    g = (Byte)((color >> 8) & 0xFF);
                    b = (Byte)(color & 0xFF);
                    b = (Byte)((b * g + 255) >> 8);
                    if (mask[maskOffset + ni] < 255)
                    {
                        b = (Byte)((b * mask[maskOffset + ni] + 255) >> 8);
                        g = (Byte)((g * mask[maskOffset + ni] + 255) >> 8);
                    }
                    if (g != 0)
                    {
                        i = destinationOffset + ni;

                        cr = destination[i];

                        Byte ia = (Byte)(255 - ca);
                        Byte i2 = (Byte)(255 - g);
                        ai = g * ca;

                        cr = (Byte)(((2 * cr < ca) ? (2 * b * cr + b * ia + cr * i2) :
                                                     (ai - 2 * (ca - cr) * (g - b) + b * ia + cr * i2 + 255)) >> 8);

                        destination[i] = cr;
                    }
                }
            }
        }
    }
}
