/*
 * Blends incoming colour into existing pixels with a colour-burn rule, modulated by a per-pixel
 * coverage byte. Each method walks lastFilter pixels of a destination array from a start offset.
 * For each pixel it reads the coverage byte and scales the incoming alpha by it. A pixel is
 * skipped when its coverage or its scaled alpha is zero. Overloads differ by pixel layout: packed
 * 32-bit ARGB ints, 4-byte RGBA bytes, 3-byte RGB and 1-byte grey destinations treated as opaque,
 * and 2-byte grey-plus-alpha. Each layout has one form taking a per-pixel source array with its
 * offset and one taking a single packed colour.
 */
namespace MivaFen.Render.Win
{
    internal class ConnectionAttribute : NetworkType
    {
        /// <summary>
        /// Per-pixel source with packed ARGB ints. The destination starts at
        /// outputAvailable[lastId], the source colours at handlerSet[previousFilter] and the
        /// coverage bytes at parentCancel[parentTimer]. Both int arrays hold alpha in bits 24-31,
        /// then red, green and blue. Locals prefixed s hold the destination pixel and those
        /// prefixed c hold the incoming one.
        /// </summary>
        internal override void SelectRegistry(
            int[] outputAvailable,
            int lastId,
            int lastFilter,
            int[] handlerSet,
            int previousFilter,
            byte[] parentCancel,
            int parentTimer)
        {
            byte sa, sr, sg, sb;
            byte ca, cr, cg, cb;
            byte k;

            for (int i = 0; i < lastFilter; i++)
            {
                k = parentCancel[parentTimer + i];

                // A zero coverage byte leaves the destination pixel untouched, and the source
                // pixel is not even read.
                if (k != 0)
                {
                    ca = (byte)((handlerSet[previousFilter + i] >> 0x18) & 0xff);
                    cr = (byte)((handlerSet[previousFilter + i] >> 0x10) & 0xff);
                    cg = (byte)((handlerSet[previousFilter + i] >> 8) & 0xff);
                    cb = (byte)(handlerSet[previousFilter + i] & 0xff);

                    // Full coverage keeps the source alpha as it is, while partial coverage scales
                    // it. The rounding means a nonzero alpha with nonzero coverage never becomes
                    // zero. Example: ca 255 with k 128 gives (32640 + 255) >> 8 = 128, and ca 1
                    // with k 1 gives 256 >> 8 = 1.
                    if (k < 0xff)
                    {
                        ca = (byte)((ca * k + 0xff) >> 8);
                    }

                    // After the scaling above, ca can only be zero here when the source alpha
                    // itself was zero; such a pixel adds nothing and is skipped.
                    if (ca != 0x00)
                    {
                        sa = (byte)((outputAvailable[lastId + i] >> 0x18) & 0xff);
                        sr = (byte)((outputAvailable[lastId + i] >> 0x10) & 0xff);
                        sg = (byte)((outputAvailable[lastId + i] >> 8) & 0xff);
                        sb = (byte)(outputAvailable[lastId + i] & 0xff);

                        // The inverse alphas weight each colour by how transparent the other pixel
                        // is. They feed the plain mix term that both branches below share.
                        var sai = (byte)(0xff - sa);
                        var cai = (byte)(0xff - ca);

                        // These channel-times-alpha products drive the branch test. The mix branch
                        // is chosen when cr*sa + sr*ca does not exceed ca*sa.
                        int srca = sr * ca;
                        int sgca = sg * ca;
                        int sbca = sb * ca;

                        int crsa = cr * sa;
                        int cgsa = cg * sa;
                        int cbsa = cb * sa;

                        int cas = ca * sa;

                        // When the source-over-destination test exceeds the product of alphas, the
                        // burn branch divides by the source channel; that branch needs cr > 0,
                        // so a zero cr takes the other branch, the plain weighted mix. The burn
                        // branch is capped at 0xFFFF.
                        sr = (byte)(((cr == 0 || (crsa + srca) <= cas) ? cr * sai + sr * cai : System.Math.Min((ca * (crsa + srca - cas) / cr) + (cr * sai + sr * cai) + 0xff, 0xffff)) >> 8);
                        // Worked example with both alphas at 255, so sai and cai are 0.
                        // Destination 200 with source 100 gives 25500 + 51000 = 76500 > 65025; the
                        // burn branch computes 255 * 11475 / 100 = 29261, adds 0xff for 29516, and
                        // shifts to 115. Destination 50 with source 100 gives 38250 <= 65025, so
                        // the mix term 0 is used.
                        sg = (byte)(((cg == 0 || (cgsa + sgca) <= cas) ? cg * sai + sg * cai : System.Math.Min((ca * (cgsa + sgca - cas) / cg) + (cg * sai + sg * cai) + 0xff, 0xffff)) >> 8);
                        sb = (byte)(((cb == 0 || (cbsa + sbca) <= cas) ? cb * sai + sb * cai : System.Math.Min((ca * (cbsa + sbca - cas) / cb) + (cb * sai + sb * cai) + 0xff, 0xffff)) >> 8);

                        // The result alpha is the union ca + sa - ca*sa/255, with the product
                        // rounded up. For example, ca 128 and sa 128 give 128 + 128 - (16639 >> 8)
                        // = 192, and either alpha at 255 gives 255.
                        sa = (byte)(ca + sa - ((ca * sa + 0xff) >> 8));

                        // Repacks the channels into the bit positions they were read from,
                        // replacing the whole destination int.
                        outputAvailable[lastId + i] = (sa << 0x18) + (sr << 0x10) + (sg << 8) + sb;
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour form of the packed ARGB blend. Here handlerSet is the colour itself,
        /// previousFilter is the coverage array and parentCancel is its offset, so these names mean
        /// something different than in the per-pixel overload.
        /// </summary>
        internal override void SelectRegistry(
            int[] outputAvailable,
            int lastId,
            int lastFilter,
            int handlerSet,
            byte[] previousFilter,
            int parentCancel)
        {
            byte sa, sr, sg, sb;
            byte cr, cg, cb;
            byte k;

            // The colour is unpacked once, and the underscored copies keep the unscaled channels
            // for every iteration.
            var ca = (byte)((handlerSet >> 0x18) & 0xff);
            var _cr = (byte)((handlerSet >> 0x10) & 0xff);
            var _cg = (byte)((handlerSet >> 8) & 0xff);
            var _cb = (byte)(handlerSet & 0xff);

            for (int i = 0; i < lastFilter; i++)
            {
                k = previousFilter[parentCancel + i];

                if (k != 0)
                {
                    cr = _cr;
                    cg = _cg;
                    cb = _cb;
                    // ca is reloaded on every covered pixel because the coverage scaling below
                    // overwrites it. Without this, one pixel's coverage would compound into the
                    // next.
                    ca = (byte)((handlerSet >> 0x18) & 0xff);

                    if (k < 0xff)
                    {
                        ca = (byte)((ca * k + 0xff) >> 8);
                    }

                    if (ca != 0x00)
                    {
                        sa = (byte)((outputAvailable[lastId + i] >> 0x18) & 0xff);
                        sr = (byte)((outputAvailable[lastId + i] >> 0x10) & 0xff);
                        sg = (byte)((outputAvailable[lastId + i] >> 8) & 0xff);
                        sb = (byte)(outputAvailable[lastId + i] & 0xff);

                        var sai = (byte)(0xff - sa);
                        var cai = (byte)(0xff - ca);

                        int srca = sr * ca;
                        int sgca = sg * ca;
                        int sbca = sb * ca;

                        int crsa = cr * sa;
                        int cgsa = cg * sa;
                        int cbsa = cb * sa;

                        int cas = ca * sa;

                        // Uses the same burn test, zero-channel guard, 0xFFFF cap and mix term as
                        // the per-pixel packed overload.
                        sr = (byte)(((cr == 0 || (crsa + srca) <= cas) ? cr * sai + sr * cai : System.Math.Min((ca * (crsa + srca - cas) / cr) + (cr * sai + sr * cai) + 0xff, 0xffff)) >> 8);
                        sg = (byte)(((cg == 0 || (cgsa + sgca) <= cas) ? cg * sai + sg * cai : System.Math.Min((ca * (cgsa + sgca - cas) / cg) + (cg * sai + sg * cai) + 0xff, 0xffff)) >> 8);
                        sb = (byte)(((cb == 0 || (cbsa + sbca) <= cas) ? cb * sai + sb * cai : System.Math.Min((ca * (cbsa + sbca - cas) / cb) + (cb * sai + sb * cai) + 0xff, 0xffff)) >> 8);

                        sa = (byte)(ca + sa - ((ca * sa + 0xff) >> 8));

                        outputAvailable[lastId + i] = (sa << 0x18) + (sr << 0x10) + (sg << 8) + sb;
                    }
                }
            }
        }

        /// <summary>
        /// RGBA byte form with a per-pixel source. Both arrays use four bytes per pixel in red,
        /// green, blue, alpha order, so pixel i starts at offset + i * 4. The coverage array stays
        /// one byte per pixel.
        /// </summary>
        internal override void SelectRegistry(
            byte[] outputAvailable,
            int lastId,
            int lastFilter,
            byte[] handlerSet,
            int previousFilter,
            byte[] parentCancel,
            int parentTimer)
        {
            byte sa, sr, sg, sb;
            byte ca, cr, cg, cb;
            byte k;

            for (int i = 0; i < lastFilter; i++)
            {
                k = parentCancel[parentTimer + i];

                if (k != 0)
                {
                    cr = handlerSet[previousFilter + (i * 4)];
                    cg = handlerSet[previousFilter + (i * 4) + 1];
                    cb = handlerSet[previousFilter + (i * 4) + 2];
                    ca = handlerSet[previousFilter + (i * 4) + 3];

                    if (k < 0xff)
                    {
                        ca = (byte)((ca * k + 0xff) >> 8);
                    }

                    if (ca != 0x00)
                    {
                        sr = outputAvailable[lastId + (i * 4)];
                        sg = outputAvailable[lastId + (i * 4) + 1];
                        sb = outputAvailable[lastId + (i * 4) + 2];
                        sa = outputAvailable[lastId + (i * 4) + 3];

                        var sai = (byte)(0xff - sa);
                        var cai = (byte)(0xff - ca);

                        int srca = sr * ca;
                        int sgca = sg * ca;
                        int sbca = sb * ca;

                        int crsa = cr * sa;
                        int cgsa = cg * sa;
                        int cbsa = cb * sa;

                        int cas = ca * sa;

                        sr = (byte)(((cr == 0 || (crsa + srca) <= cas) ? cr * sai + sr * cai : System.Math.Min((ca * (crsa + srca - cas) / cr) + (cr * sai + sr * cai) + 0xff, 0xffff)) >> 8);
                        sg = (byte)(((cg == 0 || (cgsa + sgca) <= cas) ? cg * sai + sg * cai : System.Math.Min((ca * (cgsa + sgca - cas) / cg) + (cg * sai + sg * cai) + 0xff, 0xffff)) >> 8);
                        sb = (byte)(((cb == 0 || (cbsa + sbca) <= cas) ? cb * sai + sb * cai : System.Math.Min((ca * (cbsa + sbca - cas) / cb) + (cb * sai + sb * cai) + 0xff, 0xffff)) >> 8);

                        sa = (byte)(ca + sa - ((ca * sa + 0xff) >> 8));

                        // Writes all four bytes back in the order they were read, with alpha last.
                        outputAvailable[lastId + (i * 4)] = sr;
                        outputAvailable[lastId + (i * 4) + 1] = sg;
                        outputAvailable[lastId + (i * 4) + 2] = sb;
                        outputAvailable[lastId + (i * 4) + 3] = sa;
                    }
                }
            }
        }

        /// <summary>
        /// Single packed ARGB colour blended into RGBA byte pixels. The colour channels are
        /// unpacked once, since nothing in the loop changes them, and only alpha is re-derived per
        /// pixel.
        /// </summary>
        internal override void SelectRegistry(
            byte[] outputAvailable,
            int lastId,
            int lastFilter,
            int handlerSet,
            byte[] previousFilter,
            int parentCancel)
        {
            byte sa, sr, sg, sb;
            byte k;

            var ca = (byte)((handlerSet >> 0x18) & 0xff);
            var cr = (byte)((handlerSet >> 0x10) & 0xff);
            var cg = (byte)((handlerSet >> 8) & 0xff);
            var cb = (byte)(handlerSet & 0xff);

            for (int i = 0; i < lastFilter; i++)
            {
                k = previousFilter[parentCancel + i];

                if (k != 0)
                {
                    // Re-read for each covered pixel so that one pixel's coverage scaling does not
                    // carry into the next.
                    ca = (byte)((handlerSet >> 0x18) & 0xff);

                    if (k < 0xff)
                    {
                        ca = (byte)((ca * k + 0xff) >> 8);
                    }

                    if (ca != 0x00)
                    {
                        sr = outputAvailable[lastId + (i * 4)];
                        sg = outputAvailable[lastId + (i * 4) + 1];
                        sb = outputAvailable[lastId + (i * 4) + 2];
                        sa = outputAvailable[lastId + (i * 4) + 3];

                        var sai = (byte)(0xff - sa);
                        var cai = (byte)(0xff - ca);

                        int srca = sr * ca;
                        int sgca = sg * ca;
                        int sbca = sb * ca;

                        int crsa = cr * sa;
                        int cgsa = cg * sa;
                        int cbsa = cb * sa;

                        int cas = ca * sa;

                        sr = (byte)(((cr == 0 || (crsa + srca) <= cas) ? cr * sai + sr * cai : System.Math.Min((ca * (crsa + srca - cas) / cr) + (cr * sai + sr * cai) + 0xff, 0xffff)) >> 8);
                        sg = (byte)(((cg == 0 || (cgsa + sgca) <= cas) ? cg * sai + sg * cai : System.Math.Min((ca * (cgsa + sgca - cas) / cg) + (cg * sai + sg * cai) + 0xff, 0xffff)) >> 8);
                        sb = (byte)(((cb == 0 || (cbsa + sbca) <= cas) ? cb * sai + sb * cai : System.Math.Min((ca * (cbsa + sbca - cas) / cb) + (cb * sai + sb * cai) + 0xff, 0xffff)) >> 8);

                        sa = (byte)(ca + sa - ((ca * sa + 0xff) >> 8));

                        outputAvailable[lastId + (i * 4)] = sr;
                        outputAvailable[lastId + (i * 4) + 1] = sg;
                        outputAvailable[lastId + (i * 4) + 2] = sb;
                        outputAvailable[lastId + (i * 4) + 3] = sa;
                    }
                }
            }
        }

        /// <summary>
        /// Blends RGBA source bytes into a 3-byte RGB destination whose pixels are treated as fully
        /// opaque. Source pixel i starts at i * 4 and destination pixel i at i * 3, and no
        /// destination alpha is read.
        /// </summary>
        internal override void InsertDisk(
            byte[] outputAvailable,
            int lastId,
            int lastFilter,
            byte[] handlerSet,
            int previousFilter,
            byte[] parentCancel,
            int parentTimer)
        {
            // With the destination alpha fixed at 0xff, sai below is always 0. The mix term
            // therefore reduces to the destination channel weighted by the inverse source alpha.
            const byte sa = 0xff;
            byte sr, sg, sb;
            byte ca, cr, cg, cb;
            byte k;

            for (int i = 0; i < lastFilter; i++)
            {
                k = parentCancel[parentTimer + i];

                if (k != 0)
                {
                    cr = handlerSet[previousFilter + (i * 4)];
                    cg = handlerSet[previousFilter + (i * 4) + 1];
                    cb = handlerSet[previousFilter + (i * 4) + 2];
                    ca = handlerSet[previousFilter + (i * 4) + 3];

                    if (k < 0xff)
                    {
                        ca = (byte)((ca * k + 0xff) >> 8);
                    }

                    if (ca != 0x00)
                    {
                        sr = outputAvailable[lastId + (i * 3)];
                        sg = outputAvailable[lastId + (i * 3) + 1];
                        sb = outputAvailable[lastId + (i * 3) + 2];

                        var sai = (byte)(0xff - sa);
                        var cai = (byte)(0xff - ca);

                        int srca = sr * ca;
                        int sgca = sg * ca;
                        int sbca = sb * ca;

                        int crsa = cr * sa;
                        int cgsa = cg * sa;
                        int cbsa = cb * sa;

                        int cas = ca * sa;

                        // With sa fixed at 0xff, a zero channel gives 0 + sr*ca, which never
                        // exceeds ca*255, so the division is not reached. The burn sum is at most
                        // 255*ca + sr*(255 - ca) + 255 <= 65280, so it still shifts down to at
                        // most 255.
                        sr = (byte)((((crsa + srca) <= cas) ? cr * sai + sr * cai : ((ca * (crsa + srca - cas) / cr) + (cr * sai + sr * cai) + 0xff)) >> 8);
                        sg = (byte)((((cgsa + sgca) <= cas) ? cg * sai + sg * cai : ((ca * (cgsa + sgca - cas) / cg) + (cg * sai + sg * cai) + 0xff)) >> 8);
                        sb = (byte)((((cbsa + sbca) <= cas) ? cb * sai + sb * cai : ((ca * (cbsa + sbca - cas) / cb) + (cb * sai + sb * cai) + 0xff)) >> 8);

                        // Only the three colour bytes are written, since the opaque destination
                        // stores no alpha.
                        outputAvailable[lastId + (i * 3)] = sr;
                        outputAvailable[lastId + (i * 3) + 1] = sg;
                        outputAvailable[lastId + (i * 3) + 2] = sb;
                    }
                }
            }
        }

        /// <summary>
        /// Single packed ARGB colour blended into the opaque RGB destination. Here partial coverage
        /// scales red, green and blue as well as alpha, whereas the per-pixel overload scales only
        /// alpha.
        /// </summary>
        internal override void InsertDisk(
            byte[] outputAvailable,
            int lastId,
            int lastFilter,
            int handlerSet,
            byte[] previousFilter,
            int parentCancel)
        {
            const byte sa = 0xff;
            byte sr, sg, sb;
            byte ca, cr, cg, cb;
            byte k;

            for (int i = 0; i < lastFilter; i++)
            {
                k = previousFilter[parentCancel + i];

                if (k != 0)
                {
                    // All four channels are re-read per covered pixel because the scaling below
                    // overwrites them.
                    cr = (byte)((handlerSet >> 0x10) & 0xff);
                    cg = (byte)((handlerSet >> 8) & 0xff);
                    cb = (byte)(handlerSet & 0xff);
                    ca = (byte)((handlerSet >> 0x18) & 0xff);

                    if (k < 0xff)
                    {
                        // Channels use the same rounding as alpha; for example, a channel of 200
                        // at coverage 128 becomes (25600 + 255) >> 8 = 100.
                        cr = (byte)((cr * k + 0xff) >> 8);
                        cg = (byte)((cg * k + 0xff) >> 8);
                        cb = (byte)((cb * k + 0xff) >> 8);
                        ca = (byte)((ca * k + 0xff) >> 8);
                    }

                    if (ca != 0x00)
                    {
                        sr = outputAvailable[lastId + (i * 3)];
                        sg = outputAvailable[lastId + (i * 3) + 1];
                        sb = outputAvailable[lastId + (i * 3) + 2];

                        var sai = (byte)(0xff - sa);
                        var cai = (byte)(0xff - ca);

                        int srca = sr * ca;
                        int sgca = sg * ca;
                        int sbca = sb * ca;

                        int crsa = cr * sa;
                        int cgsa = cg * sa;
                        int cbsa = cb * sa;

                        int cas = ca * sa;

                        sr = (byte)((((crsa + srca) <= cas) ? cr * sai + sr * cai : ((ca * (crsa + srca - cas) / cr) + (cr * sai + sr * cai) + 0xff)) >> 8);
                        sg = (byte)((((cgsa + sgca) <= cas) ? cg * sai + sg * cai : ((ca * (cgsa + sgca - cas) / cg) + (cg * sai + sg * cai) + 0xff)) >> 8);
                        sb = (byte)((((cbsa + sbca) <= cas) ? cb * sai + sb * cai : ((ca * (cbsa + sbca - cas) / cb) + (cb * sai + sb * cai) + 0xff)) >> 8);

                        outputAvailable[lastId + (i * 3)] = sr;
                        outputAvailable[lastId + (i * 3) + 1] = sg;
                        outputAvailable[lastId + (i * 3) + 2] = sb;
                    }
                }
            }
        }

        /// <summary>
        /// Grey variant. The destination is one opaque byte per pixel, at lastId + i. The source
        /// has two bytes per pixel, value then alpha, at previousFilter + i * 2.
        /// </summary>
        internal override void CloseOptions(
            byte[] outputAvailable,
            int lastId,
            int lastFilter,
            byte[] handlerSet,
            int previousFilter,
            byte[] parentCancel,
            int parentTimer)
        {
            const byte sa = 0xff;
            byte s;
            byte ca, c;
            byte k;

            for (int i = 0; i < lastFilter; i++)
            {
                k = parentCancel[parentTimer + i];

                if (k != 0)
                {
                    c = handlerSet[previousFilter + (i * 2)];
                    ca = handlerSet[previousFilter + (i * 2) + 1];

                    if (k < 0xff)
                    {
                        ca = (byte)((ca * k + 0xff) >> 8);
                    }

                    if (ca != 0x00)
                    {
                        s = outputAvailable[lastId + i];

                        var sai = (byte)(0xff - sa);
                        var cai = (byte)(0xff - ca);

                        int sca = s * ca;
                        int csa = c * sa;
                        int cas = ca * sa;

                        // Single-channel burn with sai at 0. At source alpha 255, destination 200
                        // with value 100 gives 29261 + 255 = 29516, which shifts to 115. A zero
                        // source value always takes the mix branch, because s*ca <= ca*255.
                        s = (byte)((((csa + sca) <= cas) ? c * sai + s * cai : ((ca * (csa + sca - cas) / c) + (c * sai + s * cai) + 0xff)) >> 8);

                        outputAvailable[lastId + i] = s;
                    }
                }
            }
        }

        /// <summary>
        /// Single grey colour taken from a packed int. The low byte is the value and bits 8-15 are
        /// the alpha; higher bits are ignored.
        /// </summary>
        internal override void CloseOptions(
            byte[] outputAvailable,
            int lastId,
            int lastFilter,
            int handlerSet,
            byte[] previousFilter,
            int parentCancel)
        {
            const byte sa = 0xff;
            byte s;
            byte c;
            byte ca;
            byte k;

            // The value is loaded once. ca is re-read for each covered pixel because coverage
            // scaling overwrites it.
            c = (byte)(handlerSet & 0xff);

            for (int i = 0; i < lastFilter; i++)
            {
                k = previousFilter[parentCancel + i];

                if (k != 0)
                {
                    ca = (byte)((handlerSet >> 8) & 0xff);

                    if (k < 0xff)
                    {
                        ca = (byte)((ca * k + 0xff) >> 8);
                    }

                    if (ca != 0x00)
                    {
                        s = outputAvailable[lastId + i];

                        var sai = (byte)(0xff - sa);
                        var cai = (byte)(0xff - ca);

                        int sca = s * ca;
                        int csa = c * sa;
                        int cas = ca * sa;

                        s = (byte)((((csa + sca) <= cas) ? c * sai + s * cai : ((ca * (csa + sca - cas) / c) + (c * sai + s * cai) + 0xff)) >> 8);

                        outputAvailable[lastId + i] = s;
                    }
                }
            }
        }

        /// <summary>
        /// Grey-plus-alpha destination and source, both two bytes per pixel (value, then alpha). ds
        /// holds the destination value and ss the destination alpha.
        /// </summary>
        internal override void OrderCondition(
            byte[] outputAvailable,
            int lastId,
            int lastFilter,
            byte[] handlerSet,
            int previousFilter,
            byte[] parentCancel,
            int parentTimer)
        {
            byte ss, ds;
            byte ca, c;
            byte k;

            for (int i = 0; i < lastFilter; i++)
            {
                k = parentCancel[parentTimer + i];

                if (k != 0)
                {
                    c = handlerSet[previousFilter + i * 2];
                    ca = handlerSet[previousFilter + i * 2 + 1];

                    if (k < 0xff)
                    {
                        ca = (byte)((ca * k + 0xff) >> 8);
                    }

                    if (ca != 0x00)
                    {
                        ds = outputAvailable[lastId + (i * 2)];
                        ss = outputAvailable[lastId + (i * 2) + 1];

                        var sai = (byte)(0xff - ss);
                        var cai = (byte)(0xff - ca);

                        int sca = ds * ca;
                        int csa = c * ss;
                        int cas = ca * ss;

                        // Because the destination alpha varies here, a zero source value can pass
                        // the test: ss 0 gives ds*ca > 0 = cas. The c == 0 guard sends such a
                        // pixel to the mix branch instead of dividing, and the result is capped at
                        // 0xFFFF as in the packed ARGB overloads.
                        ds = (byte)(((c == 0 || (csa + sca) <= cas) ? c * sai + ds * cai : System.Math.Min((ca * (csa + sca - cas) / c) + (c * sai + ds * cai) + 0xff, 0xffff)) >> 8);

                        // Uses the same alpha union as the other alpha-carrying overloads, stored
                        // in the pixel's second byte.
                        ss = (byte)(ca + ss - ((ca * ss + 0xff) >> 8));

                        outputAvailable[lastId + (i * 2)] = ds;
                        outputAvailable[lastId + (i * 2) + 1] = ss;
                    }
                }
            }
        }

        /// <summary>
        /// Single grey colour blended into grey-plus-alpha pixels. The value comes from the low
        /// byte of handlerSet and the alpha from bits 8-15.
        /// </summary>
        internal override void OrderCondition(
            byte[] outputAvailable,
            int lastId,
            int lastFilter,
            int handlerSet,
            byte[] previousFilter,
            int parentCancel)
        {
            byte ss, ds;
            byte c;
            byte ca;
            byte k;

            c = (byte)(handlerSet & 0xff);

            for (int i = 0; i < lastFilter; i++)
            {
                k = previousFilter[parentCancel + i];

                if (k != 0)
                {
                    ca = (byte)((handlerSet >> 8) & 0xff);

                    if (k < 0xff)
                    {
                        ca = (byte)((ca * k + 0xff) >> 8);
                    }

                    if (ca != 0x00)
                    {
                        ds = outputAvailable[lastId + (i * 2)];
                        ss = outputAvailable[lastId + (i * 2) + 1];

                        var sai = (byte)(0xff - ss);
                        var cai = (byte)(0xff - ca);

                        int sca = ds * ca;
                        int csa = c * ss;
                        int cas = ca * ss;

                        ds = (byte)(((c == 0 || (csa + sca) <= cas) ? c * sai + ds * cai : System.Math.Min((ca * (csa + sca - cas) / c) + (c * sai + ds * cai) + 0xff, 0xffff)) >> 8);
                        ss = (byte)(ca + ss - ((ca * ss + 0xff) >> 8));

                        outputAvailable[lastId + (i * 2)] = ds;
                        outputAvailable[lastId + (i * 2) + 1] = ss;
                    }
                }
            }
        }
    }
}
