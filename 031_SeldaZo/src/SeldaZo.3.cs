/*
 * Blends rows of pixels into a target buffer in place. It does this with two MenuItemContext
 * subclasses, and each one overrides QuoteSymbol for 32-bit pixels (packed int ARGB or B, G, R, A
 * bytes), SortOutline for 3-byte B, G, R targets without alpha, and CloneMenu for one-byte
 * single-channel targets. PluginSettings applies an overlay formula and ContextTable applies
 * screen (s + d − s·d). Every method has two forms: one reads a source buffer at its own offset,
 * the other uses one packed colour int for all pixels. Both forms walk valuesAvailable pixels,
 * weight each by a mask byte, and skip pixels whose mask or masked source alpha is zero.
 */
using System.Windows.Interop;
using System.Windows.Controls;
using System.Windows;

namespace SeldaZo
{
    /// <summary>
    /// Overlay blend. Every override compares twice the target channel with the target alpha to
    /// choose between a product term and a screen-like term, then adds each side's colour weighted
    /// by the other side's transparency. Where the target stores alpha, it becomes the union sa +
    /// da − sa·da/255.
    /// </summary>
    class PluginSettings : MenuItemContext
    {
        /// <summary>
        /// Declares no fields, so each call depends only on its arguments.
        /// </summary>
        public PluginSettings()
        {
        }

        /// <summary>
        /// Blends a run of packed ARGB ints from colorHandle, starting at timerDisposed, onto
        /// userDataAvailable starting at userDataInitialized, and writes the result back in place.
        /// activePath, read from rootHandler, supplies one mask byte per pixel. valuesAvailable is
        /// the pixel count, and a count of zero or less does nothing. All three arrays must hold
        /// valuesAvailable entries past their offsets, or indexing throws.
        /// </summary>
        internal override void QuoteSymbol(
            int[] userDataAvailable, int userDataInitialized, int valuesAvailable, int[] colorHandle, int timerDisposed, byte[] activePath,
            int rootHandler)
        {
            for (int i = 0; i < valuesAvailable; i++)
            {
                // A zero mask leaves the target pixel untouched and skips all of the arithmetic
                // below.
                if (activePath[rootHandler + i] == 0)
                    continue;
                byte sa, sr, sg, sb;
                // Packed layout is alpha in bits 24–31, then red, green and blue down to bits 0–7.
                // The & 0xff keeps each field to one byte even when the int's sign bit is set.
                sa = (byte)((colorHandle[timerDisposed + i] >> 24) & 0xff);
                sr = (byte)((colorHandle[timerDisposed + i] >> 16) & 0xff);
                sg = (byte)((colorHandle[timerDisposed + i] >> 8) & 0xff);
                sb = (byte)((colorHandle[timerDisposed + i]) & 0xff);

                // Only a partial mask scales alpha, and colour is left straight for now. A mask of
                // 255 is passed over because (sa·255 + 255) >> 8 already returns sa. Example: sa
                // 200 with mask 128 gives (25600 + 255) >> 8 = 100.
                if (activePath[rootHandler + i] < 255)
                    sa = (byte)((sa * activePath[rootHandler + i] + 255) >> 8);
                // A source made fully transparent by the mask cannot change the target, so the
                // pixel is skipped.
                if (sa == 0)
                    continue;
                byte spr, spg, spb;
                // Colour is premultiplied after masking, so the mask reaches the colour through
                // the reduced alpha. (x·a + 255) >> 8 stands in for x·a/255 and keeps the
                // endpoints exact: a of 255 returns x, and x of 0 returns 0.
                spr = (byte)((sr * sa + 255) >> 8);
                spg = (byte)((sg * sa + 255) >> 8);
                spb = (byte)((sb * sa + 255) >> 8);

                byte dr, dg, db, da;
                byte dpr, dpg, dpb;
                da = (byte)((userDataAvailable[userDataInitialized + i] >> 24) & 0xff);
                dr = (byte)((userDataAvailable[userDataInitialized + i] >> 16) & 0xff);
                dg = (byte)((userDataAvailable[userDataInitialized + i] >> 8) & 0xff);
                db = (byte)((userDataAvailable[userDataInitialized + i]) & 0xff);
                // The target is premultiplied by its own alpha the same way, so both sides enter
                // the blend in the same form.
                dpr = (byte)((dr * da + 255) >> 8);
                dpg = (byte)((dg * da + 255) >> 8);
                dpb = (byte)((db * da + 255) >> 8);

                // ida and isa are each side's transparency, 255 − alpha. Each side's colour is
                // weighted by the other's, so an opaque side removes the other side's own-colour
                // term.
                byte ida = (byte)(255 - da);
                byte isa = (byte)(255 - sa);

                // The test uses the straight target channel against da. The lower branch is 2·s·d
                // plus the cross terms. The upper branch, s·(255 + da) + d·(255 + sa) − 2·s·d −
                // sa·da, is the expanded form of sa·da − 2(da − d)(sa − s) plus the same cross
                // terms. Only the upper branch adds 255 before the shift.
                dr = (byte)(((2 * dr < da) ? 2 * spr * dpr + spr * ida + dpr * isa : spr * (255 + da) + dpr * (255 + sa) - 2 * dpr * spr - da * sa + 255) >> 8);
                dg = (byte)(((2 * dg < da) ? 2 * spg * dpg + spg * ida + dpg * isa : spg * (255 + da) + dpg * (255 + sa) - 2 * dpg * spg - da * sa + 255) >> 8);
                db = (byte)(((2 * db < da) ? 2 * spb * dpb + spb * ida + dpb * isa : spb * (255 + da) + dpb * (255 + sa) - 2 * dpb * spb - da * sa + 255) >> 8);
                // Result alpha is the union of both alphas. Example: sa 128 and da 128 give 128 +
                // 128 − ((16384 + 255) >> 8) = 256 − 64 = 192.
                da = (byte)(sa + da - ((sa * da + 255) >> 8));

                // Repacks into the same bit positions the target was read from.
                userDataAvailable[userDataInitialized + i] = (int)((da << 24) + (dr << 16) + (dg << 8) + db);
            }
        }

        /// <summary>
        /// Same overlay as the per-pixel form, but one packed ARGB colour in colorHandle is used
        /// for every pixel. The mask array is timerDisposed, read from offset activePath.
        /// </summary>
        internal override void QuoteSymbol(
            int[] userDataAvailable, int userDataInitialized, int valuesAvailable, int colorHandle, byte[] timerDisposed, int activePath)
        {
            for (int i = 0; i < valuesAvailable; i++)
            {
                if (timerDisposed[activePath + i] == 0)
                    continue;
                byte sa, sr, sg, sb;
                // The colour is unpacked fresh each iteration, so every pixel's alpha starts from
                // the colour's own alpha before its mask is applied.
                sa = (byte)((colorHandle >> 24) & 0xff);
                sr = (byte)((colorHandle >> 16) & 0xff);
                sg = (byte)((colorHandle >> 8) & 0xff);
                sb = (byte)((colorHandle) & 0xff);

                // The mask reduces this iteration's copy of sa only, so one pixel's mask never
                // carries into the next.
                if (timerDisposed[activePath + i] < 255)
                    sa = (byte)((sa * timerDisposed[activePath + i] + 255) >> 8);
                if (sa == 0)
                    continue;
                byte spr, spg, spb;
                spr = (byte)((sr * sa + 255) >> 8);
                spg = (byte)((sg * sa + 255) >> 8);
                spb = (byte)((sb * sa + 255) >> 8);

                byte dr, dg, db, da;
                byte dpr, dpg, dpb;
                da = (byte)((userDataAvailable[userDataInitialized + i] >> 24) & 0xff);
                dr = (byte)((userDataAvailable[userDataInitialized + i] >> 16) & 0xff);
                dg = (byte)((userDataAvailable[userDataInitialized + i] >> 8) & 0xff);
                db = (byte)((userDataAvailable[userDataInitialized + i]) & 0xff);
                dpr = (byte)((dr * da + 255) >> 8);
                dpg = (byte)((dg * da + 255) >> 8);
                dpb = (byte)((db * da + 255) >> 8);

                byte ida = (byte)(255 - da);
                byte isa = (byte)(255 - sa);

                // Same branch rule and rounding as the per-pixel overload. The two must be changed
                // together to keep results identical.
                dr = (byte)(((2 * dr < da) ? 2 * spr * dpr + spr * ida + dpr * isa : spr * (255 + da) + dpr * (255 + sa) - 2 * dpr * spr - da * sa + 255) >> 8);
                dg = (byte)(((2 * dg < da) ? 2 * spg * dpg + spg * ida + dpg * isa : spg * (255 + da) + dpg * (255 + sa) - 2 * dpg * spg - da * sa + 255) >> 8);
                db = (byte)(((2 * db < da) ? 2 * spb * dpb + spb * ida + dpb * isa : spb * (255 + da) + dpb * (255 + sa) - 2 * dpb * spb - da * sa + 255) >> 8);
                da = (byte)(sa + da - ((sa * da + 255) >> 8));

                userDataAvailable[userDataInitialized + i] = (int)((da << 24) + (dr << 16) + (dg << 8) + db);
            }
        }

        /// <summary>
        /// Byte-array form of the per-pixel overlay. Each pixel is four bytes in B, G, R, A order,
        /// so pixel i starts at offset + 4·i in both source and target, while the mask still
        /// advances one byte per pixel. Source and target need 4·valuesAvailable bytes past their
        /// offsets.
        /// </summary>
        internal override void QuoteSymbol(
            byte[] userDataAvailable, int userDataInitialized, int valuesAvailable, byte[] colorHandle, int timerDisposed, byte[] activePath,
            int rootHandler)
        {
            for (int i = 0; i < valuesAvailable; i++)
            {
                if (activePath[rootHandler + i] == 0)
                    continue;
                byte sa, sr, sg, sb;
                sb = colorHandle[timerDisposed + 4 * i];
                sg = colorHandle[timerDisposed + 4 * i + 1];
                sr = colorHandle[timerDisposed + 4 * i + 2];
                sa = colorHandle[timerDisposed + 4 * i + 3];

                if (activePath[rootHandler + i] < 255)
                    sa = (byte)((sa * activePath[rootHandler + i] + 255) >> 8);
                if (sa == 0)
                    continue;
                byte spr, spg, spb;
                spr = (byte)((sr * sa + 255) >> 8);
                spg = (byte)((sg * sa + 255) >> 8);
                spb = (byte)((sb * sa + 255) >> 8);

                byte dr, dg, db, da;
                byte dpr, dpg, dpb;
                // The target uses the same B, G, R, A order as the source and is premultiplied by
                // its own alpha before blending.
                db = userDataAvailable[userDataInitialized + 4 * i];
                dg = userDataAvailable[userDataInitialized + 4 * i + 1];
                dr = userDataAvailable[userDataInitialized + 4 * i + 2];
                da = userDataAvailable[userDataInitialized + 4 * i + 3];
                dpr = (byte)((dr * da + 255) >> 8);
                dpg = (byte)((dg * da + 255) >> 8);
                dpb = (byte)((db * da + 255) >> 8);

                byte ida = (byte)(255 - da);
                byte isa = (byte)(255 - sa);

                // Lower-branch example: d 50, da 255, s 255, sa 255 give dpr 50, spr 255 and ida =
                // isa = 0, so 2·255·50 = 25500, and >> 8 gives 99, roughly doubling the channel.
                // Upper-branch example: d 200 with the same source gives 130050 + 102000 − 102000
                // − 65025 + 255 = 65280, and >> 8 gives 255.
                dr = (byte)(((2 * dr < da) ? 2 * spr * dpr + spr * ida + dpr * isa : spr * (255 + da) + dpr * (255 + sa) - 2 * dpr * spr - da * sa + 255) >> 8);
                dg = (byte)(((2 * dg < da) ? 2 * spg * dpg + spg * ida + dpg * isa : spg * (255 + da) + dpg * (255 + sa) - 2 * dpg * spg - da * sa + 255) >> 8);
                db = (byte)(((2 * db < da) ? 2 * spb * dpb + spb * ida + dpb * isa : spb * (255 + da) + dpb * (255 + sa) - 2 * dpb * spb - da * sa + 255) >> 8);
                da = (byte)(sa + da - ((sa * da + 255) >> 8));

                // Written back in the same B, G, R, A order that was read.
                userDataAvailable[userDataInitialized + 4 * i] = db;
                userDataAvailable[userDataInitialized + 4 * i + 1] = dg;
                userDataAvailable[userDataInitialized + 4 * i + 2] = dr;
                userDataAvailable[userDataInitialized + 4 * i + 3] = da;
            }
        }

        /// <summary>
        /// Single colour over 4-byte B, G, R, A target pixels. timerDisposed is the mask array read
        /// from activePath, and the target advances 4 bytes per pixel.
        /// </summary>
        internal override void QuoteSymbol(
            byte[] userDataAvailable, int userDataInitialized, int valuesAvailable, int colorHandle, byte[] timerDisposed, int activePath)
        {
            for (int i = 0; i < valuesAvailable; i++)
            {
                if (timerDisposed[activePath + i] == 0)
                    continue;
                byte sa, sr, sg, sb;
                // Here red sits in bits 0–7 and blue in bits 16–23, the reverse of the int[]
                // overloads. A colour passed to this form must be packed in that order.
                sa = (byte)((colorHandle >> 24) & 0xff);
                sb = (byte)((colorHandle >> 16) & 0xff);
                sg = (byte)((colorHandle >> 8) & 0xff);
                sr = (byte)((colorHandle) & 0xff);

                if (timerDisposed[activePath + i] < 255)
                    sa = (byte)((sa * timerDisposed[activePath + i] + 255) >> 8);
                if (sa == 0)
                    continue;
                byte spr, spg, spb;
                spr = (byte)((sr * sa + 255) >> 8);
                spg = (byte)((sg * sa + 255) >> 8);
                spb = (byte)((sb * sa + 255) >> 8);

                byte dr, dg, db, da;
                byte dpr, dpg, dpb;
                db = userDataAvailable[userDataInitialized + 4 * i];
                dg = userDataAvailable[userDataInitialized + 4 * i + 1];
                dr = userDataAvailable[userDataInitialized + 4 * i + 2];
                da = userDataAvailable[userDataInitialized + 4 * i + 3];
                dpr = (byte)((dr * da + 255) >> 8);
                dpg = (byte)((dg * da + 255) >> 8);
                dpb = (byte)((db * da + 255) >> 8);

                byte ida = (byte)(255 - da);
                byte isa = (byte)(255 - sa);

                dr = (byte)(((2 * dr < da) ? 2 * spr * dpr + spr * ida + dpr * isa : spr * (255 + da) + dpr * (255 + sa) - 2 * dpr * spr - da * sa + 255) >> 8);
                dg = (byte)(((2 * dg < da) ? 2 * spg * dpg + spg * ida + dpg * isa : spg * (255 + da) + dpg * (255 + sa) - 2 * dpg * spg - da * sa + 255) >> 8);
                db = (byte)(((2 * db < da) ? 2 * spb * dpb + spb * ida + dpb * isa : spb * (255 + da) + dpb * (255 + sa) - 2 * dpb * spb - da * sa + 255) >> 8);
                da = (byte)(sa + da - ((sa * da + 255) >> 8));

                userDataAvailable[userDataInitialized + 4 * i] = db;
                userDataAvailable[userDataInitialized + 4 * i + 1] = dg;
                userDataAvailable[userDataInitialized + 4 * i + 2] = dr;
                userDataAvailable[userDataInitialized + 4 * i + 3] = da;
            }
        }

        /// <summary>
        /// Overlay onto a 3-byte B, G, R target that has no alpha. The target is treated as fully
        /// opaque (ssa = 255), so ida is 0 and the target's own-colour term drops out. The source
        /// is premultiplied by its alpha, and a partial mask scales its colour together with its
        /// alpha.
        /// </summary>
        internal override void SortOutline(
            byte[] userDataAvailable, int userDataInitialized, int valuesAvailable, byte[] colorHandle, int timerDisposed, byte[] activePath,
            int rootHandler)
        {
            // Target and mask advance as in the 4-byte form, but the source steps 4 bytes per
            // pixel and the target 3. The arrays need 4·valuesAvailable and 3·valuesAvailable
            // bytes past their offsets respectively.
            byte ssa = 255;
            for (int i = 0; i < valuesAvailable; i++)
            {
                if (activePath[rootHandler + i] == 0)
                    continue;
                byte sa, sr, sg, sb;
                sb = colorHandle[timerDisposed + 4 * i];
                sg = colorHandle[timerDisposed + 4 * i + 1];
                sr = colorHandle[timerDisposed + 4 * i + 2];
                sa = colorHandle[timerDisposed + 4 * i + 3];
                // Premultiplies before masking, unlike the 4-byte overlay, which masks alpha first
                // and premultiplies afterwards.
                sr = (byte)((sr * sa + 255) >> 8);
                sg = (byte)((sg * sa + 255) >> 8);
                sb = (byte)((sb * sa + 255) >> 8);

                if (activePath[rootHandler + i] < 255)
                {
                    sr = (byte)((sr * activePath[rootHandler + i] + 255) >> 8);
                    sg = (byte)((sg * activePath[rootHandler + i] + 255) >> 8);
                    sb = (byte)((sb * activePath[rootHandler + i] + 255) >> 8);
                    sa = (byte)((sa * activePath[rootHandler + i] + 255) >> 8);
                }
                // With no alpha byte in the target, only the three colour bytes are read and
                // written back.
                if (sa == 0)
                    continue;
                byte dr, dg, db;
                db = userDataAvailable[userDataInitialized + 3 * i];
                dg = userDataAvailable[userDataInitialized + 3 * i + 1];
                dr = userDataAvailable[userDataInitialized + 3 * i + 2];

                byte ida = (byte)(255 - ssa);
                byte isa = (byte)(255 - sa);
                int sam = sa * ssa;

                // With ssa 255 the upper branch reduces to sa·255 − 2(255 − d)(sa − s) + d·isa.
                // Example: d 200 and an opaque white source give 65025 − 0 + 0 + 0 + 255 = 65280,
                // and >> 8 gives 255.
                dr = (byte)(((2 * dr < ssa) ? 2 * sr * dr + sr * ida + dr * isa : sam - 2 * (ssa - dr) * (sa - sr) + sr * ida + dr * isa + 255) >> 8);
                dg = (byte)(((2 * dg < ssa) ? 2 * sg * dg + sg * ida + dg * isa : sam - 2 * (ssa - dg) * (sa - sg) + sg * ida + dg * isa + 255) >> 8);
                db = (byte)(((2 * db < ssa) ? 2 * sb * db + sb * ida + db * isa : sam - 2 * (ssa - db) * (sa - sb) + sb * ida + db * isa + 255) >> 8);

                userDataAvailable[userDataInitialized + 3 * i] = db;
                userDataAvailable[userDataInitialized + 3 * i + 1] = dg;
                userDataAvailable[userDataInitialized + 3 * i + 2] = dr;
            }
        }

        /// <summary>
        /// Single-colour form of the 3-byte overlay. The packed int is read with alpha high, blue
        /// in bits 16–23 and red in bits 0–7, as in the byte-array QuoteSymbol colour form.
        /// </summary>
        internal override void SortOutline(
            byte[] userDataAvailable, int userDataInitialized, int valuesAvailable, int colorHandle, byte[] timerDisposed, int activePath)
        {
            byte ssa = 255;
            for (int i = 0; i < valuesAvailable; i++)
            {
                if (timerDisposed[activePath + i] == 0)
                    continue;
                byte sa, sr, sg, sb;
                sa = (byte)((colorHandle >> 24) & 0xff);
                sb = (byte)((colorHandle >> 16) & 0xff);
                sg = (byte)((colorHandle >> 8) & 0xff);
                sr = (byte)((colorHandle) & 0xff);
                // Premultiplied per iteration from the packed value, so the mask below always
                // starts from the unmasked colour.
                sr = (byte)((sr * sa + 255) >> 8);
                sg = (byte)((sg * sa + 255) >> 8);
                sb = (byte)((sb * sa + 255) >> 8);

                if (timerDisposed[activePath + i] < 255)
                {
                    sr = (byte)((sr * timerDisposed[activePath + i] + 255) >> 8);
                    sg = (byte)((sg * timerDisposed[activePath + i] + 255) >> 8);
                    sb = (byte)((sb * timerDisposed[activePath + i] + 255) >> 8);
                    sa = (byte)((sa * timerDisposed[activePath + i] + 255) >> 8);
                }
                if (sa == 0)
                    continue;
                byte dr, dg, db;
                db = userDataAvailable[userDataInitialized + 3 * i];
                dg = userDataAvailable[userDataInitialized + 3 * i + 1];
                dr = userDataAvailable[userDataInitialized + 3 * i + 2];

                byte ida = (byte)(255 - ssa);
                byte isa = (byte)(255 - sa);
                int sam = sa * ssa;

                // Same formula as the per-pixel 3-byte overload above.
                dr = (byte)(((2 * dr < ssa) ? 2 * sr * dr + sr * ida + dr * isa : sam - 2 * (ssa - dr) * (sa - sr) + sr * ida + dr * isa + 255) >> 8);
                dg = (byte)(((2 * dg < ssa) ? 2 * sg * dg + sg * ida + dg * isa : sam - 2 * (ssa - dg) * (sa - sg) + sg * ida + dg * isa + 255) >> 8);
                db = (byte)(((2 * db < ssa) ? 2 * sb * db + sb * ida + db * isa : sam - 2 * (ssa - db) * (sa - sb) + sb * ida + db * isa + 255) >> 8);

                userDataAvailable[userDataInitialized + 3 * i] = db;
                userDataAvailable[userDataInitialized + 3 * i + 1] = dg;
                userDataAvailable[userDataInitialized + 3 * i + 2] = dr;
            }
        }

        /// <summary>
        /// Overlay for a one-byte-per-pixel target from a two-byte source of value then alpha. The
        /// source steps 2·i, while target and mask step i. As with SortOutline, the target has no
        /// alpha, so ssa is 255 and ida is 0.
        /// </summary>
        internal override void CloneMenu(
            byte[] userDataAvailable, int userDataInitialized, int valuesAvailable, byte[] colorHandle, int timerDisposed, byte[] activePath,
            int rootHandler)
        {
            byte ssa = 255;
            for (int i = 0; i < valuesAvailable; i++)
            {
                if (activePath[rootHandler + i] == 0)
                    continue;
                byte ss, sa;
                ss = colorHandle[timerDisposed + 2 * i];
                sa = colorHandle[timerDisposed + 2 * i + 1];
                // The value is premultiplied by alpha before the mask scales both.
                ss = (byte)((ss * sa + 255) >> 8);

                if (activePath[rootHandler + i] < 255)
                {
                    ss = (byte)((ss * activePath[rootHandler + i] + 255) >> 8);
                    sa = (byte)((sa * activePath[rootHandler + i] + 255) >> 8);
                }
                if (sa == 0)
                    continue;
                byte ds;
                ds = userDataAvailable[userDataInitialized + i];

                byte ida = (byte)(255 - ssa);
                byte isa = (byte)(255 - sa);
                int sam = sa * ssa;

                // One channel through the same overlay rule used for R, G and B. Example: ds 60
                // with ss and sa at 255 takes the lower branch because 120 < 255, giving 2·255·60
                // = 30600, and >> 8 gives 119.
                ds = (byte)(((2 * ds < ssa) ? 2 * ss * ds + ss * ida + ds * isa : sam - 2 * (ssa - ds) * (sa - ss) + ss * ida + ds * isa + 255) >> 8);

                userDataAvailable[userDataInitialized + i] = ds;
            }
        }

        /// <summary>
        /// Single-value form. The packed int holds alpha in bits 8–15 and the value in bits 0–7,
        /// and higher bits are ignored. timerDisposed is the mask array read from activePath.
        /// </summary>
        internal override void CloneMenu(
            byte[] userDataAvailable, int userDataInitialized, int valuesAvailable, int colorHandle, byte[] timerDisposed, int activePath)
        {
            byte ssa = 255;
            for (int i = 0; i < valuesAvailable; i++)
            {
                if (timerDisposed[activePath + i] == 0)
                    continue;
                byte ss, sa;
                sa = (byte)((colorHandle >> 8) & 0xff);
                ss = (byte)((colorHandle) & 0xff);
                ss = (byte)((ss * sa + 255) >> 8);

                if (timerDisposed[activePath + i] < 255)
                {
                    ss = (byte)((ss * timerDisposed[activePath + i] + 255) >> 8);
                    sa = (byte)((sa * timerDisposed[activePath + i] + 255) >> 8);
                }
                if (sa == 0)
                    continue;
                byte ds;
                ds = userDataAvailable[userDataInitialized + i];

                byte ida = (byte)(255 - ssa);
                byte isa = (byte)(255 - sa);
                int sam = sa * ssa;

                ds = (byte)(((2 * ds < ssa) ? 2 * ss * ds + ss * ida + ds * isa : sam - 2 * (ssa - ds) * (sa - ss) + ss * ida + ds * isa + 255) >> 8);

                userDataAvailable[userDataInitialized + i] = ds;
            }
        }
    }

    /// <summary>
    /// Screen blend. Each premultiplied channel becomes s + d − s·d/255, which is never below
    /// either input. A side at 0 leaves the other unchanged, and 255 on either side gives 255.
    /// Overrides follow PluginSettings in pixel layout, offsets and parameter order.
    /// </summary>
    class ContextTable : MenuItemContext
    {
        public ContextTable()
        {
        }

        /// <summary>
        /// Per-pixel screen of packed ARGB sources onto packed ARGB targets, with the same offsets,
        /// bounds and skip rules as the overlay version.
        /// </summary>
        internal override void QuoteSymbol(
            int[] userDataAvailable, int userDataInitialized, int valuesAvailable, int[] colorHandle, int timerDisposed, byte[] activePath,
            int rootHandler)
        {
            for (int i = 0; i < valuesAvailable; i++)
            {
                if (activePath[rootHandler + i] == 0)
                    continue;
                byte sa, sr, sg, sb;
                sa = (byte)((colorHandle[timerDisposed + i] >> 24) & 0xff);
                sr = (byte)((colorHandle[timerDisposed + i] >> 16) & 0xff);
                sg = (byte)((colorHandle[timerDisposed + i] >> 8) & 0xff);
                sb = (byte)((colorHandle[timerDisposed + i]) & 0xff);

                // A partial mask scales all four source channels, not only alpha as in the overlay
                // class.
                if (activePath[rootHandler + i] < 255)
                {
                    sr = (byte)((sr * activePath[rootHandler + i] + 255) >> 8);
                    sg = (byte)((sg * activePath[rootHandler + i] + 255) >> 8);
                    sb = (byte)((sb * activePath[rootHandler + i] + 255) >> 8);
                    sa = (byte)((sa * activePath[rootHandler + i] + 255) >> 8);
                }
                if (sa == 0)
                    continue;
                byte spr, spg, spb;
                // Premultiplies by the masked alpha. Example with mask 255: sr 200 and sa 128 give
                // (25600 + 255) >> 8 = 100.
                spr = (byte)((sr * sa + 255) >> 8);
                spg = (byte)((sg * sa + 255) >> 8);
                spb = (byte)((sb * sa + 255) >> 8);

                byte dr, dg, db, da;
                byte dpr, dpg, dpb;
                da = (byte)((userDataAvailable[userDataInitialized + i] >> 24) & 0xff);
                dr = (byte)((userDataAvailable[userDataInitialized + i] >> 16) & 0xff);
                dg = (byte)((userDataAvailable[userDataInitialized + i] >> 8) & 0xff);
                db = (byte)((userDataAvailable[userDataInitialized + i]) & 0xff);
                dpr = (byte)((dr * da + 255) >> 8);
                dpg = (byte)((dg * da + 255) >> 8);
                dpb = (byte)((db * da + 255) >> 8);

                // Screen on premultiplied values. Example: spr 100 and dpr 100 give 200 − ((10000
                // + 255) >> 8) = 200 − 40 = 160. The subtraction never goes below zero, because
                // the rounded product is at most the smaller input.
                dr = (byte)(spr + dpr - ((spr * dpr + 255) >> 8));
                dg = (byte)(spg + dpg - ((spg * dpg + 255) >> 8));
                db = (byte)(spb + dpb - ((spb * dpb + 255) >> 8));
                da = (byte)(sa + da - ((sa * da + 255) >> 8));

                userDataAvailable[userDataInitialized + i] = (int)((da << 24) + (dr << 16) + (dg << 8) + db);
            }
        }

        /// <summary>
        /// Single-colour ARGB form. The mask array is timerDisposed, read from activePath. Each
        /// iteration starts again from the unpacked colour, so masks never accumulate across
        /// pixels.
        /// </summary>
        internal override void QuoteSymbol(
            int[] userDataAvailable, int userDataInitialized, int valuesAvailable, int colorHandle, byte[] timerDisposed, int activePath)
        {
            for (int i = 0; i < valuesAvailable; i++)
            {
                if (timerDisposed[activePath + i] == 0)
                    continue;
                byte sa, sr, sg, sb;
                sa = (byte)((colorHandle >> 24) & 0xff);
                sr = (byte)((colorHandle >> 16) & 0xff);
                sg = (byte)((colorHandle >> 8) & 0xff);
                sb = (byte)((colorHandle) & 0xff);

                if (timerDisposed[activePath + i] < 255)
                {
                    sr = (byte)((sr * timerDisposed[activePath + i] + 255) >> 8);
                    sg = (byte)((sg * timerDisposed[activePath + i] + 255) >> 8);
                    sb = (byte)((sb * timerDisposed[activePath + i] + 255) >> 8);
                    sa = (byte)((sa * timerDisposed[activePath + i] + 255) >> 8);
                }
                if (sa == 0)
                    continue;
                byte spr, spg, spb;
                spr = (byte)((sr * sa + 255) >> 8);
                spg = (byte)((sg * sa + 255) >> 8);
                spb = (byte)((sb * sa + 255) >> 8);

                byte dr, dg, db, da;
                byte dpr, dpg, dpb;
                da = (byte)((userDataAvailable[userDataInitialized + i] >> 24) & 0xff);
                dr = (byte)((userDataAvailable[userDataInitialized + i] >> 16) & 0xff);
                dg = (byte)((userDataAvailable[userDataInitialized + i] >> 8) & 0xff);
                db = (byte)((userDataAvailable[userDataInitialized + i]) & 0xff);
                dpr = (byte)((dr * da + 255) >> 8);
                dpg = (byte)((dg * da + 255) >> 8);
                dpb = (byte)((db * da + 255) >> 8);

                dr = (byte)(spr + dpr - ((spr * dpr + 255) >> 8));
                dg = (byte)(spg + dpg - ((spg * dpg + 255) >> 8));
                db = (byte)(spb + dpb - ((spb * dpb + 255) >> 8));
                da = (byte)(sa + da - ((sa * da + 255) >> 8));

                userDataAvailable[userDataInitialized + i] = (int)((da << 24) + (dr << 16) + (dg << 8) + db);
            }
        }

        /// <summary>
        /// Screen for B, G, R, A byte pixels at 4·i offsets in both source and target. Result alpha
        /// uses the same union as the overlay.
        /// </summary>
        internal override void QuoteSymbol(
            byte[] userDataAvailable, int userDataInitialized, int valuesAvailable, byte[] colorHandle, int timerDisposed, byte[] activePath,
            int rootHandler)
        {
            for (int i = 0; i < valuesAvailable; i++)
            {
                if (activePath[rootHandler + i] == 0)
                    continue;
                byte sa, sr, sg, sb;
                sb = colorHandle[timerDisposed + 4 * i];
                sg = colorHandle[timerDisposed + 4 * i + 1];
                sr = colorHandle[timerDisposed + 4 * i + 2];
                sa = colorHandle[timerDisposed + 4 * i + 3];

                if (activePath[rootHandler + i] < 255)
                {
                    sr = (byte)((sr * activePath[rootHandler + i] + 255) >> 8);
                    sg = (byte)((sg * activePath[rootHandler + i] + 255) >> 8);
                    sb = (byte)((sb * activePath[rootHandler + i] + 255) >> 8);
                    sa = (byte)((sa * activePath[rootHandler + i] + 255) >> 8);
                }
                if (sa == 0)
                    continue;
                byte spr, spg, spb;
                spr = (byte)((sr * sa + 255) >> 8);
                spg = (byte)((sg * sa + 255) >> 8);
                spb = (byte)((sb * sa + 255) >> 8);

                byte dr, dg, db, da;
                byte dpr, dpg, dpb;
                db = userDataAvailable[userDataInitialized + 4 * i];
                dg = userDataAvailable[userDataInitialized + 4 * i + 1];
                dr = userDataAvailable[userDataInitialized + 4 * i + 2];
                da = userDataAvailable[userDataInitialized + 4 * i + 3];
                dpr = (byte)((dr * da + 255) >> 8);
                dpg = (byte)((dg * da + 255) >> 8);
                dpb = (byte)((db * da + 255) >> 8);

                dr = (byte)(spr + dpr - ((spr * dpr + 255) >> 8));
                dg = (byte)(spg + dpg - ((spg * dpg + 255) >> 8));
                db = (byte)(spb + dpb - ((spb * dpb + 255) >> 8));
                da = (byte)(sa + da - ((sa * da + 255) >> 8));

                userDataAvailable[userDataInitialized + 4 * i] = db;
                userDataAvailable[userDataInitialized + 4 * i + 1] = dg;
                userDataAvailable[userDataInitialized + 4 * i + 2] = dr;
                userDataAvailable[userDataInitialized + 4 * i + 3] = da;
            }
        }

        /// <summary>
        /// Single colour over B, G, R, A bytes. The packed int is unpacked with red lowest and blue
        /// in bits 16–23, as in the overlay counterpart.
        /// </summary>
        internal override void QuoteSymbol(
            byte[] userDataAvailable, int userDataInitialized, int valuesAvailable, int colorHandle, byte[] timerDisposed, int activePath)
        {
            for (int i = 0; i < valuesAvailable; i++)
            {
                if (timerDisposed[activePath + i] == 0)
                    continue;
                byte sa, sr, sg, sb;
                sa = (byte)((colorHandle >> 24) & 0xff);
                sb = (byte)((colorHandle >> 16) & 0xff);
                sg = (byte)((colorHandle >> 8) & 0xff);
                sr = (byte)((colorHandle) & 0xff);

                if (timerDisposed[activePath + i] < 255)
                {
                    sr = (byte)((sr * timerDisposed[activePath + i] + 255) >> 8);
                    sg = (byte)((sg * timerDisposed[activePath + i] + 255) >> 8);
                    sb = (byte)((sb * timerDisposed[activePath + i] + 255) >> 8);
                    sa = (byte)((sa * timerDisposed[activePath + i] + 255) >> 8);
                }
                if (sa == 0)
                    continue;
                byte spr, spg, spb;
                spr = (byte)((sr * sa + 255) >> 8);
                spg = (byte)((sg * sa + 255) >> 8);
                spb = (byte)((sb * sa + 255) >> 8);

                byte dr, dg, db, da;
                byte dpr, dpg, dpb;
                db = userDataAvailable[userDataInitialized + 4 * i];
                dg = userDataAvailable[userDataInitialized + 4 * i + 1];
                dr = userDataAvailable[userDataInitialized + 4 * i + 2];
                da = userDataAvailable[userDataInitialized + 4 * i + 3];
                dpr = (byte)((dr * da + 255) >> 8);
                dpg = (byte)((dg * da + 255) >> 8);
                dpb = (byte)((db * da + 255) >> 8);

                dr = (byte)(spr + dpr - ((spr * dpr + 255) >> 8));
                dg = (byte)(spg + dpg - ((spg * dpg + 255) >> 8));
                db = (byte)(spb + dpb - ((spb * dpb + 255) >> 8));
                da = (byte)(sa + da - ((sa * da + 255) >> 8));

                userDataAvailable[userDataInitialized + 4 * i] = db;
                userDataAvailable[userDataInitialized + 4 * i + 1] = dg;
                userDataAvailable[userDataInitialized + 4 * i + 2] = dr;
                userDataAvailable[userDataInitialized + 4 * i + 3] = da;
            }
        }

        /// <summary>
        /// Screen from a 4-byte B, G, R, A source onto a 3-byte B, G, R target treated as opaque
        /// through ssa. No alpha is written.
        /// </summary>
        internal override void SortOutline(
            byte[] userDataAvailable, int userDataInitialized, int valuesAvailable, byte[] colorHandle, int timerDisposed, byte[] activePath,
            int rootHandler)
        {
            byte ssa = 255;
            for (int i = 0; i < valuesAvailable; i++)
            {
                if (activePath[rootHandler + i] == 0)
                    continue;
                byte sa, sr, sg, sb;
                sb = colorHandle[timerDisposed + 4 * i];
                sg = colorHandle[timerDisposed + 4 * i + 1];
                sr = colorHandle[timerDisposed + 4 * i + 2];
                sa = colorHandle[timerDisposed + 4 * i + 3];

                if (activePath[rootHandler + i] < 255)
                {
                    sr = (byte)((sr * activePath[rootHandler + i] + 255) >> 8);
                    sg = (byte)((sg * activePath[rootHandler + i] + 255) >> 8);
                    sb = (byte)((sb * activePath[rootHandler + i] + 255) >> 8);
                    sa = (byte)((sa * activePath[rootHandler + i] + 255) >> 8);
                }
                if (sa == 0)
                    continue;
                byte spr, spg, spb;
                spr = (byte)((sr * sa + 255) >> 8);
                spg = (byte)((sg * sa + 255) >> 8);
                spb = (byte)((sb * sa + 255) >> 8);

                byte dr, dg, db;
                byte dpr, dpg, dpb;
                db = userDataAvailable[userDataInitialized + 3 * i];
                dg = userDataAvailable[userDataInitialized + 3 * i + 1];
                dr = userDataAvailable[userDataInitialized + 3 * i + 2];
                // With ssa 255 this premultiply returns the channel unchanged: (d·255 + 255) >> 8
                // equals d for every d from 0 to 255. For example, 100 gives 25755 >> 8 = 100.
                dpr = (byte)((dr * ssa + 255) >> 8);
                dpg = (byte)((dg * ssa + 255) >> 8);
                dpb = (byte)((db * ssa + 255) >> 8);

                // Only colour is blended here, so the source alpha affects the result solely
                // through the premultiplied colour.
                dr = (byte)(spr + dpr - ((spr * dpr + 255) >> 8));
                dg = (byte)(spg + dpg - ((spg * dpg + 255) >> 8));
                db = (byte)(spb + dpb - ((spb * dpb + 255) >> 8));

                userDataAvailable[userDataInitialized + 3 * i] = db;
                userDataAvailable[userDataInitialized + 3 * i + 1] = dg;
                userDataAvailable[userDataInitialized + 3 * i + 2] = dr;
            }
        }

        /// <summary>
        /// Single-colour form of the 3-byte screen, with the colour packed as in the byte-array
        /// QuoteSymbol colour form.
        /// </summary>
        internal override void SortOutline(
            byte[] userDataAvailable, int userDataInitialized, int valuesAvailable, int colorHandle, byte[] timerDisposed, int activePath)
        {
            byte ssa = 255;
            for (int i = 0; i < valuesAvailable; i++)
            {
                if (timerDisposed[activePath + i] == 0)
                    continue;
                byte sa, sr, sg, sb;
                sa = (byte)((colorHandle >> 24) & 0xff);
                sb = (byte)((colorHandle >> 16) & 0xff);
                sg = (byte)((colorHandle >> 8) & 0xff);
                sr = (byte)((colorHandle) & 0xff);

                if (timerDisposed[activePath + i] < 255)
                {
                    sr = (byte)((sr * timerDisposed[activePath + i] + 255) >> 8);
                    sg = (byte)((sg * timerDisposed[activePath + i] + 255) >> 8);
                    sb = (byte)((sb * timerDisposed[activePath + i] + 255) >> 8);
                    sa = (byte)((sa * timerDisposed[activePath + i] + 255) >> 8);
                }
                if (sa == 0)
                    continue;
                byte spr, spg, spb;
                spr = (byte)((sr * sa + 255) >> 8);
                spg = (byte)((sg * sa + 255) >> 8);
                spb = (byte)((sb * sa + 255) >> 8);

                byte dr, dg, db;
                byte dpr, dpg, dpb;
                db = userDataAvailable[userDataInitialized + 3 * i];
                dg = userDataAvailable[userDataInitialized + 3 * i + 1];
                dr = userDataAvailable[userDataInitialized + 3 * i + 2];
                dpr = (byte)((dr * ssa + 255) >> 8);
                dpg = (byte)((dg * ssa + 255) >> 8);
                dpb = (byte)((db * ssa + 255) >> 8);

                dr = (byte)(spr + dpr - ((spr * dpr + 255) >> 8));
                dg = (byte)(spg + dpg - ((spg * dpg + 255) >> 8));
                db = (byte)(spb + dpb - ((spb * dpb + 255) >> 8));

                userDataAvailable[userDataInitialized + 3 * i] = db;
                userDataAvailable[userDataInitialized + 3 * i + 1] = dg;
                userDataAvailable[userDataInitialized + 3 * i + 2] = dr;
            }
        }

        /// <summary>
        /// Screen for single-byte targets from value/alpha byte pairs. The source steps 2·i, and
        /// target and mask step i.
        /// </summary>
        internal override void CloneMenu(
            byte[] userDataAvailable, int userDataInitialized, int valuesAvailable, byte[] colorHandle, int timerDisposed, byte[] activePath,
            int rootHandler)
        {
            byte ssa = 255;
            for (int i = 0; i < valuesAvailable; i++)
            {
                if (activePath[rootHandler + i] == 0)
                    continue;
                byte ss, sa;
                ss = colorHandle[timerDisposed + 2 * i];
                sa = colorHandle[timerDisposed + 2 * i + 1];

                if (activePath[rootHandler + i] < 255)
                {
                    ss = (byte)((ss * activePath[rootHandler + i] + 255) >> 8);
                    sa = (byte)((sa * activePath[rootHandler + i] + 255) >> 8);
                }
                if (sa == 0)
                    continue;
                byte sp, ds, dp;
                // The value is premultiplied after masking, and dp equals ds because ssa is 255.
                sp = (byte)((ss * sa + 255) >> 8);
                ds = userDataAvailable[userDataInitialized + i];
                dp = (byte)((ds * ssa + 255) >> 8);

                // Example: sp 128 and dp 128 give 256 − ((16384 + 255) >> 8) = 256 − 64 = 192.
                ds = (byte)(sp + dp - ((sp * dp + 255) >> 8));

                userDataAvailable[userDataInitialized + i] = ds;
            }
        }

        /// <summary>
        /// Single-value form. Alpha is in bits 8–15, the value is in bits 0–7, and other bits are
        /// ignored. timerDisposed is the mask array read from activePath.
        /// </summary>
        internal override void CloneMenu(
            byte[] userDataAvailable, int userDataInitialized, int valuesAvailable, int colorHandle, byte[] timerDisposed, int activePath)
        {
            byte ssa = 255;
            for (int i = 0; i < valuesAvailable; i++)
            {
                if (timerDisposed[activePath + i] == 0)
                    continue;
                byte ss, sa;
                sa = (byte)((colorHandle >> 8) & 0xff);
                ss = (byte)((colorHandle) & 0xff);

                if (timerDisposed[activePath + i] < 255)
                {
                    ss = (byte)((ss * timerDisposed[activePath + i] + 255) >> 8);
                    sa = (byte)((sa * timerDisposed[activePath + i] + 255) >> 8);
                }
                if (sa == 0)
                    continue;
                byte sp, ds, dp;
                sp = (byte)((ss * sa + 255) >> 8);
                ds = userDataAvailable[userDataInitialized + i];
                dp = (byte)((ds * ssa + 255) >> 8);

                ds = (byte)(sp + dp - ((sp * dp + 255) >> 8));

                userDataAvailable[userDataInitialized + i] = ds;
            }
        }
    }
}
