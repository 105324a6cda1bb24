/*
 * Composites a run of source pixels onto a target buffer in place using a lighten blend. Each
 * result channel takes the larger of the two alpha-weighted colours, plus the uncovered share of
 * each side. Every operation comes as a pair of overrides: one reads per-pixel colours from a
 * source array, the other applies one packed colour to each pixel. The variants cover packed ARGB
 * ints, 4-byte BGRA, 3-byte BGR, 1-byte gray and 2-byte gray-plus-alpha targets. Each variant
 * follows the same per-pixel path: skip on a zero mask byte, scale source alpha by the mask, skip
 * on zero alpha, premultiply both colours, blend, then merge alphas where the target stores one.
 * The class holds no fields, so calls need no particular order.
 */
using System;
using System.Linq;

namespace MivaFen.Render.Mono {
    /// <summary>
    /// Blends masked source pixels into target buffers of different types using the lighten blend mode.
    /// </summary>
    internal class DialogOptions : VectorEditor {

        /// <summary>
        /// Initializes a new instance of the <see cref="DialogOptions" />class.
        /// </summary>
        public DialogOptions() :base() {  }

        /// <summary>
        /// Copies masked pixels from a source buffer to a target buffer using alpha blending.
        /// </summary>
        /// <param name="wrapper">Target (int) buffer.</param>
        /// <param name="pathEnabled">Starting index of target buffer.</param>
        /// <param name="sessionSet">Number of pixels to process.</param>
        /// <param name="managerHeader">Source (int) buffer.</param>
        /// <param name="previousSession">Starting index of source buffer.</param>
        /// <param name="previousVersion">8-bit Mask buffer to be applied.</param>
        /// <param name="urlList">Starting index of mask buffer.</param>
        internal override void RebuildXmlFile(int[] wrapper, int pathEnabled, int sessionSet,
                                                    int[] managerHeader, int previousSession,
                                                    byte[] previousVersion, int urlList) {
            // s first holds the target alpha and is later overwritten with the merged alpha; tr,
            // tg and tb likewise hold the target channels and then the blended results, so the
            // order of the later assignments matters.
            byte s, sr, sg, sb, tr, tg, tb;
            byte ca, cr, cg, cb;

            // sessionSet counts pixels, and each pixel is one int in both arrays and one byte in
            // the mask, so all three are indexed by the same i from their own start offsets; a
            // count of zero or less leaves the target untouched.
            for (int i = 0; i < sessionSet; i++) {
                // A zero mask byte skips the pixel entirely, leaving the target int unchanged.
                if (previousVersion[urlList + i] != 0) {  //mask > 0

                    // Pixels are packed with alpha in the top byte, then red, green and blue; the
                    // & 0xFF strips the sign extension that >> 24 brings in when the int is
                    // negative, that is when alpha is 128 or more.
                    ca = (byte)((managerHeader[previousSession + i] >> 24) & 0xFF);
                    cr = (byte)((managerHeader[previousSession + i] >> 16) & 0xFF);
                    cg = (byte)((managerHeader[previousSession + i] >> 8) & 0xFF);
                    cb = (byte)(managerHeader[previousSession + i] & 0xFF);

                    // Scaling by a full mask of 255 would return ca unchanged, since
                    // (ca*255+255)>>8 equals ca for every byte value, so this branch only saves
                    // the multiply. Example: ca 200 with mask 128 gives (25600+255)>>8 = 100.
                    if (previousVersion[urlList + i] < 255) {  //mask < 255
                        ca = (byte)(((ca * previousVersion[urlList + i]) + 255) >> 8); //ca: pre-multiply mask
                    }

                    // Once the mask-scaled alpha rounds to zero, the source cannot change the
                    // target, so both colour and alpha are left as they were.
                    if (ca != 0) { //src > 0, source == (0,0,0,0) -> no targetchange
                        // Premultiplies the source colour by its effective alpha with the same
                        // rounding: a channel of 255 at alpha 255 stays 255, because 65025+255 is
                        // 65280 and 65280>>8 is 255.
                        cr = (byte)(((cr * ca) + 255) >> 8);
                        cg = (byte)(((cg * ca) + 255) >> 8);
                        cb = (byte)(((cb * ca) + 255) >> 8);

                        s = (byte)((wrapper[pathEnabled + i] >> 24) & 0xFF);

                        tr = (byte)((wrapper[pathEnabled + i] >> 16) & 0xFF);
                        tg = (byte)((wrapper[pathEnabled + i] >> 8) & 0xFF);
                        tb = (byte)(wrapper[pathEnabled + i] & 0xFF);

                        // The target colour is premultiplied by its own alpha into sr, sg and sb,
                        // which leaves tr, tg and tb free to receive the results.
                        sr = (byte)(((tr * s) + 255) >> 8);
                        sg = (byte)(((tg * s) + 255) >> 8);
                        sb = (byte)(((tb * s) + 255) >> 8);

                        // invS and invca are the shares of each pixel not covered by the other
                        // side.
                        byte invS = (byte)(255 - s);
                        byte invca = (byte)(255 - ca);

                        // Lighten on premultiplied values: the larger of source times target alpha
                        // and target times source alpha, plus source where the target is uncovered
                        // and target where the source is uncovered; the +255 before >>8 rounds the
                        // division by 256. Both opaque with cr 100 and sr 180 gives max(25500,
                        // 45900) = 45900, then +255 = 46155, and >>8 yields 180, the lighter
                        // value.
                        tr = (byte)((Math.Max(cr * s, sr * ca) + (cr * invS) + (sr * invca) + 255) >> 8);
                        tg = (byte)((Math.Max(cg * s, sg * ca) + (cg * invS) + (sg * invca) + 255) >> 8);
                        tb = (byte)((Math.Max(cb * s, sb * ca) + (cb * invS) + (sb * invca) + 255) >> 8);

                        // Merges alphas as a + b - a*b/255: with ca 128 and s 128 the product term
                        // is (16384+255)>>8 = 64, so the new alpha is 192. s must be reassigned
                        // only after the three channel lines, which still need the old target
                        // alpha.
                        s = (byte)(ca + s - (((ca * s) + 255) >> 8));

                        // Repacks as alpha, red, green and blue; an alpha of 128 or above lands in
                        // the sign bit, which the masked unpacking above reads back correctly. The
                        // channels are written as blended, with no division by the new alpha.
                        wrapper[pathEnabled + i] = (s << 24) + (tr << 16) + (tg << 8) + tb;

                    }
                }
            }
        }

        /// <summary>
        /// Lighten-blends one packed colour (alpha in the top byte, then red, green and blue) over
        /// a run of packed int target pixels. Here previousSession is the mask array and
        /// previousVersion is its start offset. The colour is unpacked once before the loop, and
        /// only its alpha is scaled per pixel by the mask.
        /// </summary>
        internal override void RebuildXmlFile(int[] wrapper, int pathEnabled, int sessionSet, int managerHeader,
                                                    byte[] previousSession, int previousVersion) {
            byte s, sr, sg, sb, tr, tg, tb;
            byte ca, cr, cg, cb;
            byte pr, pg, pb;

            // ca keeps the colour's own alpha for the whole loop; the per-pixel masked value goes
            // into maskA instead, so one pixel's mask never carries over to the next.
            ca = (byte)((managerHeader >> 24) & 0xFF);
            cr = (byte)((managerHeader >> 16) & 0xFF);
            cg = (byte)((managerHeader >> 8) & 0xFF);
            cb = (byte)(managerHeader & 0xFF);

            for (int i = 0; i < sessionSet; i++) {
                if (previousSession[previousVersion + i] != 0) {  //mask > 0

                    s = (byte)((wrapper[pathEnabled + i] >> 24) & 0xFF);

                    byte maskA;
                    // Below a full mask the colour alpha is scaled by it; at 255 maskA is the
                    // unscaled top byte of managerHeader, the same value as ca.
                    if (previousSession[previousVersion + i] < 255) {  //mask < 255
                        maskA = (byte)(((ca * previousSession[previousVersion + i]) + 255) >> 8);
                    } else {
                        maskA = (byte)(managerHeader >> 24);
                    }

                    if (maskA != 0) { //src > 0, source == (0,0,0,0) -> no targetchange

                        // pr, pg and pb hold the colour premultiplied by this pixel's alpha and
                        // are recomputed for each pixel, because cr, cg and cb must stay unscaled
                        // for later pixels. Example: cr 200 with maskA 128 gives (25600+255)>>8 =
                        // 100.
                        pr = (byte)(((cr * maskA) + 255) >> 8);
                        pg = (byte)(((cg * maskA) + 255) >> 8);
                        pb = (byte)(((cb * maskA) + 255) >> 8);

                        tr = (byte)((wrapper[pathEnabled + i] >> 16) & 0xFF);
                        tg = (byte)((wrapper[pathEnabled + i] >> 8) & 0xFF);
                        tb = (byte)(wrapper[pathEnabled + i] & 0xFF);

                        // Target premultiplied by its own alpha s, read before s is replaced by
                        // the merged alpha below.
                        sr = (byte)(((tr * s) + 255) >> 8);
                        sg = (byte)(((tg * s) + 255) >> 8);
                        sb = (byte)(((tb * s) + 255) >> 8);

                        byte invS = (byte)(255 - s);
                        byte invca = (byte)(255 - maskA);

                        // Same lighten sum as the per-pixel int overload, with the masked colour
                        // alpha maskA taking the place of the source alpha.
                        tr = (byte)((Math.Max(pr * s, sr * maskA) + (pr * invS) + (sr * invca) + 255) >> 8);
                        tg = (byte)((Math.Max(pg * s, sg * maskA) + (pg * invS) + (sg * invca) + 255) >> 8);
                        tb = (byte)((Math.Max(pb * s, sb * maskA) + (pb * invS) + (sb * invca) + 255) >> 8);

                        // Union of alphas; for example, maskA 255 over any s gives 255 + s - s =
                        // 255, because (255*s+255)>>8 equals s.
                        s = (byte)(maskA + s - (((maskA * s) + 255) >> 8));

                        // Packed back in the same alpha, red, green and blue order that was read.
                        wrapper[pathEnabled + i] = (s << 24) + (tr << 16) + (tg << 8) + tb;

                    }
                }
            }
        }

        /// <summary>
        /// Copies masked pixels from a source buffer to a target buffer using alpha blending.
        /// </summary>
        /// <param name="wrapper">Target (byte) buffer in BGRA format.</param>
        /// <param name="pathEnabled">Starting index of target buffer.</param>
        /// <param name="sessionSet">Number of pixels to process.</param>
        /// <param name="managerHeader">Source (byte) buffer in  BGRA format.</param>
        /// <param name="previousSession">Starting index of source buffer.</param>
        /// <param name="previousVersion">8-bit Mask buffer to be applied.</param>
        /// <param name="urlList">Starting index of mask buffer.</param>
        internal override void RebuildXmlFile(byte[] wrapper, int pathEnabled, int sessionSet,
                                                    byte[] managerHeader, int previousSession,
                                                    byte[] previousVersion, int urlList) {
            // ra, rr, rg and rb first hold the target pixel and are then overwritten with the
            // results; fr, fg and fb keep the premultiplied target so the blend lines can still
            // read it.
            byte ra, rr, rg, rb;
            byte ca, cr, cg, cb;
            byte fr, fg, fb;

            // Each pixel is four bytes in both colour arrays, stored blue, green, red and alpha,
            // so byte offsets advance by i*4 from pathEnabled and previousSession while the mask
            // advances by i. The target must therefore hold pathEnabled + 4*sessionSet bytes.
            for (int i = 0; i < sessionSet; i++) {
                if (previousVersion[urlList + i] != 0) {  //mask > 0

                    cb = managerHeader[previousSession + i * 4 + 0];
                    cg = managerHeader[previousSession + i * 4 + 1];
                    cr = managerHeader[previousSession + i * 4 + 2];
                    ca = managerHeader[previousSession + i * 4 + 3];

                    // The mask scales only alpha; at 255 the scaling would leave ca unchanged, so
                    // it is skipped.
                    if (previousVersion[urlList + i] < 255) {  //mask < 255
                        ca = (byte)(((ca * previousVersion[urlList + i]) + 255) >> 8); //ca: pre-multiply mask
                    }

                    // A zero effective alpha leaves all four target bytes as they were.
                    if (ca != 0) { //src > 0, source == ( 0,0,0,0) -> no targetchange
                        cr = (byte)(((cr * ca) + 255) >> 8);
                        cg = (byte)(((cg * ca) + 255) >> 8);
                        cb = (byte)(((cb * ca) + 255) >> 8);

                        rb = wrapper[pathEnabled + i * 4 + 0];
                        rg = wrapper[pathEnabled + i * 4 + 1];
                        rr = wrapper[pathEnabled + i * 4 + 2];
                        ra = wrapper[pathEnabled + i * 4 + 3];

                        // Target colour premultiplied by its own alpha; for example, rr 200 at ra
                        // 128 gives 100.
                        fr = (byte)(((rr * ra) + 255) >> 8);
                        fg = (byte)(((rg * ra) + 255) >> 8);
                        fb = (byte)(((rb * ra) + 255) >> 8);

                        byte invRa = (byte)(255 - ra);
                        byte invCa = (byte)(255 - ca);

                        // Lighten sum on premultiplied values. rr, rg and rb are overwritten here,
                        // but ra is still the old target alpha, which these lines and the merge
                        // below need. With a transparent target (ra 0, so fr 0), the result is
                        // (cr*255+255)>>8, which is just the premultiplied source channel.
                        rr = (byte)((Math.Max(cr * ra, fr * ca) + (cr * invRa) + (fr * invCa) + 255) >> 8);
                        rg = (byte)((Math.Max(cg * ra, fg * ca) + (cg * invRa) + (fg * invCa) + 255) >> 8);
                        rb = (byte)((Math.Max(cb * ra, fb * ca) + (cb * invRa) + (fb * invCa) + 255) >> 8);

                        // Merged alpha: a ca of 255 yields 255 for any ra, and a ca of 0 never
                        // reaches this line.
                        ra = (byte)(ca + ra - (((ca * ra) + 255) >> 8));

                        // Written back in the same blue, green, red and alpha order they were
                        // read.
                        wrapper[pathEnabled + i * 4 + 0] = rb;
                        wrapper[pathEnabled + i * 4 + 1] = rg;
                        wrapper[pathEnabled + i * 4 + 2] = rr;
                        wrapper[pathEnabled + i * 4 + 3] = ra;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour counterpart for BGRA byte targets. managerHeader is a packed colour with
        /// alpha in its top byte, and previousSession from offset previousVersion is the mask.
        /// </summary>
        internal override void RebuildXmlFile(byte[] wrapper, int pathEnabled, int sessionSet, int managerHeader,
                                                    byte[] previousSession, int previousVersion) {
            byte ra, rr, rg, rb;
            byte ca, cr, cg, cb;
            byte pr, pg, pb;
            byte fr, fg, fb;

            // Only the colour channels are unpacked once; alpha is taken fresh inside the loop
            // because ca is overwritten by the mask scaling.
            cr = (byte)((managerHeader >> 16) & 0xFF);
            cg = (byte)((managerHeader >> 8) & 0xFF);
            cb = (byte)(managerHeader & 0xFF);

            for (int i = 0; i < sessionSet; i++) {
                if (previousSession[previousVersion + i] != 0) {  //mask > 0

                    // Reset to the colour's own alpha for every pixel so the previous pixel's
                    // masked value does not compound.
                    ca = (byte)((managerHeader >> 24) & 0xFF);
                    if (previousSession[previousVersion + i] < 255) {  //mask < 255
                        ca = (byte)(((ca * previousSession[previousVersion + i]) + 255) >> 8);
                    }

                    if (ca != 0) { //src > 0, source == ( 0,0,0,0) -> no targetchange

                        // Premultiplied copies in pr, pg and pb keep cr, cg and cb unscaled for
                        // the following pixels.
                        pr = (byte)(((cr * ca) + 255) >> 8);
                        pg = (byte)(((cg * ca) + 255) >> 8);
                        pb = (byte)(((cb * ca) + 255) >> 8);

                        rb = wrapper[pathEnabled + i * 4 + 0];
                        rg = wrapper[pathEnabled + i * 4 + 1];
                        rr = wrapper[pathEnabled + i * 4 + 2];
                        ra = wrapper[pathEnabled + i * 4 + 3];

                        // The target channels are premultiplied by the target alpha before ra is
                        // replaced.
                        fb = (byte)(((rb * ra) + 255) >> 8);
                        fg = (byte)(((rg * ra) + 255) >> 8);
                        fr = (byte)(((rr * ra) + 255) >> 8);

                        byte invRa = (byte)(255 - ra);
                        byte invCa = (byte)(255 - ca);

                        // Each result is a lighten sum of a premultiplied colour term and a
                        // premultiplied target term, each weighted by the opposite alpha, plus
                        // each term's uncovered share.
                        rb = (byte)((Math.Max(pr * ra, fb * ca) + (pr * invRa) + (fb * invCa) + 255) >> 8);
                        rg = (byte)((Math.Max(pg * ra, fg * ca) + (pg * invRa) + (fg * invCa) + 255) >> 8);
                        rr = (byte)((Math.Max(pb * ra, fr * ca) + (pb * invRa) + (fr * invCa) + 255) >> 8);

                        // The alpha union is computed last, because the three lines above still
                        // need the old ra.
                        ra = (byte)(ca + ra - (((ca * ra) + 255) >> 8));

                        wrapper[pathEnabled + i * 4 + 0] = rb;
                        wrapper[pathEnabled + i * 4 + 1] = rg;
                        wrapper[pathEnabled + i * 4 + 2] = rr;
                        wrapper[pathEnabled + i * 4 + 3] = ra;
                    }
                }
            }
        }

        /// <summary>
        /// Copies masked pixels from a source buffer to a target buffer using alpha blending.
        /// </summary>
        /// <param name="wrapper">Target (byte) buffer in BGR format.</param>
        /// <param name="pathEnabled">Starting index of target buffer.</param>
        /// <param name="sessionSet">Number of pixels to process.</param>
        /// <param name="managerHeader">Source (byte) buffer in BGRA format.</param>
        /// <param name="previousSession">Starting index of source buffer.</param>
        /// <param name="previousVersion">8-bit Mask buffer to be applied.</param>
        /// <param name="urlList">Starting index of mask buffer.</param>
        internal override void PublishTeltanex(byte[] wrapper, int pathEnabled, int sessionSet,
                                                    byte[] managerHeader, int previousSession,
                                                    byte[] previousVersion, int urlList) {
            // The BGR target stores no alpha, so it is treated as fully opaque: ra is fixed at
            // 255, which makes fr equal rr exactly and invRa zero.
            byte ra = 255;
            byte rr, rg, rb;
            byte ca, cr, cg, cb;
            byte fr, fg, fb;

            // Source pixels are four bytes (BGRA) at i*4, while target pixels are three bytes
            // (BGR) at i*3, and the mask is one byte per pixel.
            for (int i = 0; i < sessionSet; i++) {
                if (previousVersion[urlList + i] != 0) {  //mask > 0

                    cb = managerHeader[previousSession + i * 4 + 0];
                    cg = managerHeader[previousSession + i * 4 + 1];
                    cr = managerHeader[previousSession + i * 4 + 2];
                    ca = managerHeader[previousSession + i * 4 + 3];

                    if (previousVersion[urlList + i] < 255) {  //mask < 255
                        ca = (byte)(((ca * previousVersion[urlList + i]) + 255) >> 8); //ca: pre-multiply mask
                    }

                    if (ca != 0) { //src > 0, source == ( 0,0,0,0) -> no targetchange
                        cr = (byte)(((cr * ca) + 255) >> 8);
                        cg = (byte)(((cg * ca) + 255) >> 8);
                        cb = (byte)(((cb * ca) + 255) >> 8);

                        rb = wrapper[pathEnabled + i * 3 + 0];
                        rg = wrapper[pathEnabled + i * 3 + 1];
                        rr = wrapper[pathEnabled + i * 3 + 2];

                        fr = (byte)(((rr * ra) + 255) >> 8);
                        fg = (byte)(((rg * ra) + 255) >> 8);
                        fb = (byte)(((rb * ra) + 255) >> 8);

                        byte invRa = (byte)(255 - ra);
                        byte invCa = (byte)(255 - ca);

                        // With ra 255, the source-only term drops out and the sum becomes the
                        // larger of source and target, plus the target's share left uncovered by
                        // source alpha. Example: raw red 200 at ca 128 premultiplies to 100; over
                        // target red 180 this gives max(25500, 23040) + 180*127 + 255 = 48615, and
                        // >>8 yields 189.
                        rr = (byte)((Math.Max(cr * ra, fr * ca) + (cr * invRa) + (fr * invCa) + 255) >> 8);
                        rg = (byte)((Math.Max(cg * ra, fg * ca) + (cg * invRa) + (fg * invCa) + 255) >> 8);
                        rb = (byte)((Math.Max(cb * ra, fb * ca) + (cb * invRa) + (fb * invCa) + 255) >> 8);
                        
                        // Only three bytes are written, and no alpha is merged since the target
                        // has none.
                        wrapper[pathEnabled + i * 3 + 0] = rb;
                        wrapper[pathEnabled + i * 3 + 1] = rg;
                        wrapper[pathEnabled + i * 3 + 2] = rr;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour BGR overload. The packed colour supplies red, green and blue once, and its
        /// top byte supplies an alpha that the mask at previousSession[previousVersion + i] scales
        /// per pixel. The target is again treated as opaque.
        /// </summary>
        internal override void PublishTeltanex(byte[] wrapper, int pathEnabled, int sessionSet, int managerHeader,
                                                    byte[] previousSession, int previousVersion) {
            byte ra = 255;
            byte rr, rg, rb;
            byte ca, cr, cg, cb;
            byte pr, pg, pb;
            byte fr, fg, fb;

            cr = (byte)((managerHeader >> 16) & 0xFF);
            cg = (byte)((managerHeader >> 8) & 0xFF);
            cb = (byte)(managerHeader & 0xFF);

            for (int i = 0; i < sessionSet; i++) {
                if (previousSession[previousVersion + i] != 0) {  //mask > 0

                    // Alpha is reloaded for each pixel before mask scaling, so scaling from
                    // earlier pixels does not accumulate.
                    ca = (byte)((managerHeader >> 24) & 0xFF);
                    if (previousSession[previousVersion + i] < 255) {  //mask < 255
                        ca = (byte)(((ca * previousSession[previousVersion + i]) + 255) >> 8);
                    }

                    if (ca != 0) { //src > 0, source == ( 0,0,0,0) -> no targetchange

                        // The colour is premultiplied into pr, pg and pb, leaving cr, cg and cb
                        // unscaled for the next pixel.
                        pr = (byte)(((cr * ca) + 255) >> 8);
                        pg = (byte)(((cg * ca) + 255) >> 8);
                        pb = (byte)(((cb * ca) + 255) >> 8);

                        rb = wrapper[pathEnabled + i * 3 + 0];
                        rg = wrapper[pathEnabled + i * 3 + 1];
                        rr = wrapper[pathEnabled + i * 3 + 2];

                        // Multiplying by ra 255 with this rounding returns the byte unchanged, so
                        // fb, fg and fr equal the target bytes.
                        fb = (byte)(((rb * ra) + 255) >> 8);
                        fg = (byte)(((rg * ra) + 255) >> 8);
                        fr = (byte)(((rr * ra) + 255) >> 8);

                        byte invRa = (byte)(255 - ra);
                        byte invCa = (byte)(255 - ca);

                        // Lighten sum with invRa at zero; only the three target bytes are
                        // replaced.
                        rb = (byte)((Math.Max(pr * ra, fb * ca) + (pr * invRa) + (fb * invCa) + 255) >> 8);
                        rg = (byte)((Math.Max(pg * ra, fg * ca) + (pg * invRa) + (fg * invCa) + 255) >> 8);
                        rr = (byte)((Math.Max(pb * ra, fr * ca) + (pb * invRa) + (fr * invCa) + 255) >> 8);

                        wrapper[pathEnabled + i * 3 + 0] = rb;
                        wrapper[pathEnabled + i * 3 + 1] = rg;
                        wrapper[pathEnabled + i * 3 + 2] = rr;
                    }
                }
            }
        }

        /// <summary>
        /// Copies masked pixels from a source buffer to a target buffer using alpha blending.
        /// </summary>
        /// <param name="wrapper">Target (byte) buffer in gray format.</param>
        /// <param name="pathEnabled">Starting index of target buffer.</param>
        /// <param name="sessionSet">Number of pixels to process.</param>
        /// <param name="managerHeader">Source (byte) buffer in gray + alpha format.</param>
        /// <param name="previousSession">Starting index of source buffer.</param>
        /// <param name="previousVersion">8-bit Mask buffer to be applied.</param>
        /// <param name="urlList">Starting index of mask buffer.</param>
        internal override void ProcessBookmark(byte[] wrapper, int pathEnabled, int sessionSet,
                                                    byte[] managerHeader, int previousSession,
                                                     byte[] previousVersion, int urlList) {
            // Gray targets hold one byte per pixel and no alpha, so ra is fixed at 255 to treat
            // every target pixel as opaque.
            byte ra = 255;
            byte rv;
            byte cv;
            byte fv;


            // The source is two bytes per pixel, value then alpha, at i*2; the mask and target
            // each advance one byte per pixel.
            for (int i = 0; i < sessionSet; i++) {
                if (previousVersion[urlList + i] != 0) {  //mask > 0

                    cv = managerHeader[previousSession + i * 2 + 0];
                    byte ca = managerHeader[previousSession + i * 2 + 1];

                    // The mask scales the source alpha; at 255 the scaling would not change it.
                    if (previousVersion[urlList + i] < 255) {  //mask < 255
                        ca = (byte)(((ca * previousVersion[urlList + i]) + 255) >> 8); //ca: pre-multiply mask
                    }

                    if (ca != 0) { //src > 0, source == ( 0,0,0,0) -> no targetchange
                        // Gray value premultiplied by the effective alpha.
                        cv = (byte)(((cv * ca) + 255) >> 8);

                        rv = wrapper[pathEnabled + i];

                        // With ra 255, fv comes out equal to rv.
                        fv = (byte)(((rv * ra) + 255) >> 8);

                        byte invRa = (byte)(255 - ra);
                        byte invCa = (byte)(255 - ca);

                        // Lighten on a single channel. With ra 255 this is max(cv*255, fv*ca) +
                        // fv*(255-ca), so an opaque source yields the larger of the two values and
                        // a partly transparent one lets part of the target through.
                        rv = (byte)((Math.Max(cv * ra, fv * ca) + (cv * invRa) + (fv * invCa) + 255) >> 8);

                        wrapper[pathEnabled + i] = rv;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour gray overload: the low byte of managerHeader is the gray value and the next
        /// byte is its alpha; higher bytes are not read.
        /// </summary>
        internal override void ProcessBookmark(byte[] wrapper, int pathEnabled, int sessionSet, int managerHeader, 
                                                    byte[] previousSession, int previousVersion) {
            byte ra = 255;
            byte rv;
            byte cv;
            byte carv;
            byte pv;
            byte fv;
            
            // The gray value is read once; carv, the alpha, is reloaded inside the loop because
            // the mask scales it per pixel.
            cv = (byte)(managerHeader & 0xFF);

            for (int i = 0; i < sessionSet; i++) {
                if (previousSession[previousVersion + i] != 0) {  //mask > 0

                    // Byte 1 of managerHeader is the colour's alpha; a full mask leaves it
                    // unscaled.
                    carv = (byte)((managerHeader >> 8) & 0xFF);
                    if (previousSession[previousVersion + i] < 255) {  //mask < 255
                        carv = (byte)(((carv * previousSession[previousVersion + i]) + 255) >> 8);
                    }

                    if (carv != 0) { //src > 0, source == ( 0,0,0,0) -> no targetchange

                        // pv is the premultiplied gray for this pixel, which keeps cv unscaled for
                        // the next one.
                        pv = (byte)(((cv * carv) + 255) >> 8);

                        rv = wrapper[pathEnabled + i];

                        fv = (byte)(((rv * ra) + 255) >> 8);

                        byte invRa = (byte)(255 - ra);
                        byte invCa = (byte)(255 - carv);

                        // Same single-channel lighten as the per-pixel gray overload, with carv as
                        // the source alpha.
                        rv = (byte)((Math.Max(pv * ra, fv * carv) + (pv * invRa) + (fv * invCa) + 255) >> 8);

                        wrapper[pathEnabled + i] = rv;
                    }
                }
            }
        }



        /// <summary>
        /// Copies masked pixels from a source buffer to a target buffer using alpha blending.
        /// </summary>
        /// <param name="wrapper">Target (byte) buffer in gray + alpha format.</param>
        /// <param name="pathEnabled">Starting index of target buffer.</param>
        /// <param name="sessionSet">Number of pixels to process.</param>
        /// <param name="managerHeader">Source (byte) buffer in gray + alpha format.</param>
        /// <param name="previousSession">Starting index of source buffer.</param>
        /// <param name="previousVersion">8-bit Mask buffer to be applied.</param>
        /// <param name="urlList">Starting index of mask buffer.</param>
        internal override void SplitImage(byte[] wrapper, int pathEnabled, int sessionSet,
                                                byte[] managerHeader, int previousSession,
                                                byte[] previousVersion, int urlList) {
            // Both buffers are gray plus alpha, two bytes per pixel, while the mask has one byte
            // per pixel.
            byte ra;
            byte rv;
            byte cv;
            byte fv;

            for (int i = 0; i < sessionSet; i++) {
                if (previousVersion[urlList + i] != 0) {  //mask > 0

                    cv = managerHeader[previousSession + i * 2 + 0];
                    byte ca = managerHeader[previousSession + i * 2 + 1];

                    if (previousVersion[urlList + i] < 255) {  //mask < 255
                        ca = (byte)(((ca * previousVersion[urlList + i]) + 255) >> 8); //ca: pre-multiply mask
                    }

                    if (ca != 0) { //src > 0, source == ( 0,0,0,0) -> no targetchange
                        cv = (byte)(((cv * ca) + 255) >> 8);

                        // The target's own alpha is read here, so unlike the gray-only overloads,
                        // ra varies per pixel.
                        rv = wrapper[pathEnabled + i * 2 + 0];
                        ra = wrapper[pathEnabled + i * 2 + 1];

                        fv = (byte)(((rv * ra) + 255) >> 8);

                        byte invRa = (byte)(255 - ra);
                        byte invCa = (byte)(255 - ca);

                        // Lighten on one premultiplied channel, then alpha union; rv must be
                        // computed before ra is overwritten. Example: a premultiplied cv of 100 at
                        // ca 128 over a transparent target (ra 0) gives (100*255+255)>>8 = 100 for
                        // the value and 128 + 0 - 0 = 128 for alpha.
                        rv = (byte)((Math.Max(cv * ra, fv * ca) + (cv * invRa) + (fv * invCa) + 255) >> 8);
                        ra = (byte)(ca + ra - (((ca * ra) + 255) >> 8));

                        // Written back as value then alpha, matching the read order.
                        wrapper[pathEnabled + i * 2 + 0] = rv;
                        wrapper[pathEnabled + i * 2 + 1] = ra;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour counterpart for gray-plus-alpha targets: the gray value is in the low byte
        /// of managerHeader, alpha is in the next byte, and the mask is previousSession from offset
        /// previousVersion.
        /// </summary>
        internal override void SplitImage(byte[] wrapper, int pathEnabled, int sessionSet, int managerHeader,
                                                    byte[] previousSession, int previousVersion) {
            byte ra;
            byte rv;
            byte cv;
            byte carv;
            byte pv;
            byte fv;

            cv = (byte)(managerHeader & 0xFF);

            for (int i = 0; i < sessionSet; i++) {
                if (previousSession[previousVersion + i] != 0) {  //mask > 0

                    // Alpha is reloaded for each pixel so the previous pixel's mask scaling does
                    // not carry over.
                    carv = (byte)((managerHeader >> 8) & 0xFF);
                    if (previousSession[previousVersion + i] < 255) {  //mask < 255
                        carv = (byte)(((carv * previousSession[previousVersion + i]) + 255) >> 8);
                    }

                    if (carv != 0) { //src > 0, source == ( 0,0,0,0) -> no targetchange

                        // Premultiplied gray for this pixel, computed without changing cv.
                        pv = (byte)(((cv * carv) + 255) >> 8);

                        rv = wrapper[pathEnabled + i * 2 + 0];
                        // The target alpha is read per pixel and drives both the target
                        // premultiply and the merge.
                        ra = wrapper[pathEnabled + i * 2 + 1];

                        fv = (byte)(((rv * ra) + 255) >> 8);

                        byte invRa = (byte)(255 - ra);
                        byte invCa = (byte)(255 - carv);

                        // The value is blended first, then the alpha union, whose product term
                        // still uses the unmodified target alpha ra.
                        rv = (byte)((Math.Max(pv * ra, fv * carv) + (pv * invRa) + (fv * invCa) + 255) >> 8);
                        ra = (byte)(carv + ra - (((carv * ra) + 255) >> 8));

                        // Value then alpha, the same two-byte layout that was read.
                        wrapper[pathEnabled + i * 2 + 0] = rv;
                        wrapper[pathEnabled + i * 2 + 1] = ra;
                    }
                }
            }
        }

    }
}
