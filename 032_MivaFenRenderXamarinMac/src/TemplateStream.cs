/*
 * Blends source pixels into a destination buffer in place, one pixel at a time. Each pixel's
 * source opacity is scaled by a per-pixel byte from displayParam. TemplateStream mixes channels in
 * floating point, and PartitionFactory uses integer arithmetic with a two-branch per-channel
 * formula. The override names pair with destination layouts: InsertComponent for packed ARGB ints
 * or 4-byte RGBA, CleanContext for one byte per pixel, AttachForm for 2-byte value/alpha pairs,
 * and LoadPlugin for 3-byte RGB. Each has one overload that reads per-pixel source data from
 * propStore and one that applies a single colour from texBase. blockRecord pixels are processed
 * from the given offsets, and pixels with a zero mask or zero source alpha are left unchanged.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Floating-point blender. Each override turns the scaled source opacity into a 0..1 fraction t
    /// and mixes each channel as dest*(1-t) + src*t, then truncates back to a byte. When the
    /// destination has its own alpha and is not opaque, the result alpha is combined first and t is
    /// renormalised against it.
    /// </summary>
    internal class TemplateStream : VectorDesigner
    {
        public TemplateStream() : base()
        {
        }

        /// <summary>
        /// Per-pixel packed ARGB source onto a packed ARGB destination. fieldValue and propStore
        /// advance one int per pixel and displayParam one byte per pixel, each from its own offset,
        /// so the three can be slices of larger buffers.
        /// </summary>
        internal override void InsertComponent(int[] fieldValue, int fieldValueOffset, int blockRecord, int[] propStore, int storeOffset, byte[] displayParam, int strokePolicyOffset)
        {
            byte a, r, g, b, ta, tr, tg, tb;
            double ta_f, inv_ta_f, alfa;

            for (var index = 0; index < blockRecord; index++)
            {
                // Source alpha times mask, rounded to a byte as (alpha*mask + 255) >> 8, since +
                // binds tighter than >>. Alpha 255 with mask 255 gives (65025 + 255) >> 8 = 255,
                // so a fully opaque, fully covered pixel reaches the replace branch. Alpha 128
                // with mask 255 gives 128. The result is 0 only when one of the two factors is 0,
                // because any product of at least 1 plus 255 reaches 256.
                ta = (byte)(((propStore[storeOffset + index] >> 24) & 0xFF) * displayParam[strokePolicyOffset + index] + 0xFF >> 8);

                if (ta != 0) // ta == 0, nothing to do
                {
                    if (ta == 0xFF) // ta == 1, replace bitmap
                    {
                        // The whole source value, alpha byte included, is copied over the
                        // destination.
                        fieldValue[fieldValueOffset + index] = propStore[storeOffset + index];
                    }
                    else // linear interpolation with alpha
                    {
                        tr = (byte)((propStore[storeOffset + index] >> 16) & 0xFF);
                        tg = (byte)((propStore[storeOffset + index] >> 8) & 0xFF);
                        tb = (byte)((propStore[storeOffset + index]) & 0xFF);

                        a = (byte)((fieldValue[fieldValueOffset + index] >> 24) & 0xFF);
                        r = (byte)((fieldValue[fieldValueOffset + index] >> 16) & 0xFF);
                        g = (byte)((fieldValue[fieldValueOffset + index] >> 8) & 0xFF);
                        b = (byte)(fieldValue[fieldValueOffset + index] & 0xFF);

                        ta_f = ta / 255.0;

                        // For a non-opaque destination the result alpha is a + t - a*t, and t is
                        // divided by it so the colour weights reflect the source's share of the
                        // new coverage. For example, a = 0 gives alfa = t and t becomes 1, so the
                        // source colour is taken as is. alfa cannot be 0 here because ta is
                        // non-zero. When a is 255 this step is skipped and a stays 255.
                        if (a != 255)
                        {
                            alfa = a / 255.0;

                            alfa = alfa + ta_f - alfa * ta_f;
                            // The cast truncates. a = 128 and ta = 128 give alfa ≈ 0.502 + 0.502 -
                            // 0.252 = 0.752, which is stored as 191.
                            a = (byte)(alfa * 255);

                            ta_f = ta_f / alfa;
                        }

                        inv_ta_f = 1.0 - ta_f;

                        // Because alfa ≥ t, the renormalised t is at most 1, so each mix is a
                        // weighted average of two bytes and stays in 0..255 before the truncating
                        // cast.
                        b = (byte)(b * inv_ta_f + tb * ta_f);
                        g = (byte)(g * inv_ta_f + tg * ta_f);
                        r = (byte)(r * inv_ta_f + tr * ta_f);

                        // Repacks as ARGB with bitwise OR. Each channel is a masked byte, so the
                        // shifted fields do not overlap.
                        fieldValue[fieldValueOffset + index] = (a << 24) | (r << 16) | (g << 8) | b;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour variant. texBase is one ARGB value applied to every pixel, so its channels
        /// are unpacked once before the loop, and only the mask varies per pixel.
        /// </summary>
        internal override void InsertComponent(int[] fieldValue, int fieldValueOffset, int blockRecord, int texBase, byte[] displayParam, int strokePolicyOffset)
        {
            byte a, r, g, b, ta;

            var tr = (byte)((texBase >> 16) & 0xFF);
            var tg = (byte)((texBase >> 8) & 0xFF);
            var tb = (byte)(texBase & 0xFF);

            var alfa = (byte)((texBase >> 24) & 0xFF);

            double ta_f, inv_ta_f, alfa_f;

            for (var index = 0; index < blockRecord; index++)
            {
                // Same rounding as the per-pixel overload, here using the colour's own alpha in
                // place of a per-pixel source alpha.
                ta = (byte)(alfa * displayParam[strokePolicyOffset + index] + 0xFF >> 8);

                if (ta != 0) // ta == 0, nothing to do
                {
                    if (ta == 0xFF) // ta == 1, replace bitmap
                    {
                        // ta reaches 255 only when the colour's alpha and the mask are both 255,
                        // so texBase is written unchanged.
                        fieldValue[fieldValueOffset + index] = texBase;
                    }
                    else // linear interpolation with alpha
                    {
                        a = (byte)((fieldValue[fieldValueOffset + index] >> 24) & 0xFF);
                        r = (byte)((fieldValue[fieldValueOffset + index] >> 16) & 0xFF);
                        g = (byte)((fieldValue[fieldValueOffset + index] >> 8) & 0xFF);
                        b = (byte)(fieldValue[fieldValueOffset + index] & 0xFF);

                        ta_f = ta / 255.0;

                        if (a != 255)
                        {
                            alfa_f = a / 255.0;

                            alfa_f = alfa_f + ta_f - alfa_f * ta_f;
                            a = (byte)(alfa_f * 255);

                            // Same renormalisation as the per-pixel overload. With a = 0 the
                            // colour is written at full strength, and the new alpha equals ta.
                            ta_f = ta_f / alfa_f;
                        }

                        inv_ta_f = 1.0 - ta_f;

                        b = (byte)(b * inv_ta_f + tb * ta_f);
                        g = (byte)(g * inv_ta_f + tg * ta_f);
                        r = (byte)(r * inv_ta_f + tr * ta_f);

                        fieldValue[fieldValueOffset + index] = (a << 24) | (r << 16) | (g << 8) | b;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-buffer RGBA variant. Source and destination both hold four bytes per pixel in the
        /// order R, G, B, A, found at 4*index from each offset. There is no replace shortcut, so
        /// every covered pixel goes through the mix.
        /// </summary>
        internal override void InsertComponent(byte[] fieldValue, int fieldValueOffset, int blockRecord, byte[] propStore, int storeOffset, byte[] displayParam, int strokePolicyOffset)
        {
            byte a, r, g, b;
            byte tr, tg, tb, talfa;
            double ta_f, inv_ta_f, alfa_f;

            for (var index = 0; index < blockRecord; index++)
            {
                if (displayParam[strokePolicyOffset + index] != 0) // ta == 0, nothing to do
                {
                    // Source alpha is the fourth byte of the pixel. A zero here leaves the
                    // destination pixel untouched even when the mask is set.
                    talfa = propStore[storeOffset + 4 * index + 3];

                    if (talfa != 0)
                    {
                        tr = propStore[storeOffset + 4 * index];
                        tg = propStore[storeOffset + 4 * index + 1];
                        tb = propStore[storeOffset + 4 * index + 2];

                        r = fieldValue[fieldValueOffset + 4 * index];
                        g = fieldValue[fieldValueOffset + 4 * index + 1];
                        b = fieldValue[fieldValueOffset + 4 * index + 2];
                        a = fieldValue[fieldValueOffset + 4 * index + 3];

                        // Coverage is computed as mask*alpha/65025 in double precision, without
                        // the byte rounding used in the int[] overloads. Mask 255 with alpha 255
                        // gives exactly 1.0, and mask 128 with alpha 255 gives about 0.502.
                        ta_f = displayParam[strokePolicyOffset + index] * talfa / 255.0 / 255.0;

                        // When ta_f is 1.0, alfa_f becomes 1 and ta_f stays 1, so the pixel ends
                        // as opaque source colour. Otherwise the same renormalisation as the int[]
                        // overloads applies.
                        if (a != 255)
                        {
                            alfa_f = a / 255.0;

                            alfa_f = alfa_f + ta_f - alfa_f * ta_f;
                            a = (byte)(alfa_f * 255);

                            ta_f = ta_f / alfa_f;
                        }

                        inv_ta_f = 1.0 - ta_f;

                        b = (byte)(b * inv_ta_f + tb * ta_f);
                        g = (byte)(g * inv_ta_f + tg * ta_f);
                        r = (byte)(r * inv_ta_f + tr * ta_f);

                        fieldValue[fieldValueOffset + 4 * index] = r;
                        fieldValue[fieldValueOffset + 4 * index + 1] = g;
                        fieldValue[fieldValueOffset + 4 * index + 2] = b;
                        fieldValue[fieldValueOffset + 4 * index + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Solid colour over RGBA bytes. A zero alpha in texBase skips the loop entirely, since no
        /// pixel could change.
        /// </summary>
        internal override void InsertComponent(byte[] fieldValue, int fieldValueOffset, int blockRecord, int texBase, byte[] displayParam, int strokePolicyOffset)
        {
            byte talfa = (byte)((texBase >> 24) & 0xFF);

            if (talfa != 0)
            {
                byte a, r, g, b, ta;

                var tr = (byte)((texBase >> 16) & 0xFF);
                var tg = (byte)((texBase >> 8) & 0xFF);
                var tb = (byte)(texBase & 0xFF);

                double ta_f, inv_ta_f, alfa_f;

                for (var index = 0; index < blockRecord; index++)
                {
                    if (displayParam[strokePolicyOffset + index] != 0) // ta == 0, nothing to do
                    {
                        // Rounded as (talfa*mask + 255) >> 8. It is at least 1 here because both
                        // factors are non-zero.
                        ta = (byte)(talfa * displayParam[strokePolicyOffset + index] + 0xFF >> 8);

                        if (ta == 0xFF) // ta == 1, replace bitmap
                        {
                            fieldValue[fieldValueOffset + 4 * index] = tr;
                            fieldValue[fieldValueOffset + 4 * index + 1] = tg;
                            fieldValue[fieldValueOffset + 4 * index + 2] = tb;
                            // ta is 255 on this branch, so the pixel becomes the colour at full
                            // opacity.
                            fieldValue[fieldValueOffset + 4 * index + 3] = ta;
                        }
                        else
                        {
                            r = fieldValue[fieldValueOffset + 4 * index];
                            g = fieldValue[fieldValueOffset + 4 * index + 1];
                            b = fieldValue[fieldValueOffset + 4 * index + 2];
                            a = fieldValue[fieldValueOffset + 4 * index + 3];

                            ta_f = ta / 255.0;

                            if (a != 255)
                            {
                                alfa_f = a / 255.0;

                                alfa_f = alfa_f + ta_f - alfa_f * ta_f;
                                a = (byte)(alfa_f * 255);

                                ta_f = ta_f / alfa_f;
                            }

                            inv_ta_f = 1.0 - ta_f;

                            b = (byte)(b * inv_ta_f + tb * ta_f);
                            g = (byte)(g * inv_ta_f + tg * ta_f);
                            r = (byte)(r * inv_ta_f + tr * ta_f);

                            fieldValue[fieldValueOffset + 4 * index] = r;
                            fieldValue[fieldValueOffset + 4 * index + 1] = g;
                            fieldValue[fieldValueOffset + 4 * index + 2] = b;
                            fieldValue[fieldValueOffset + 4 * index + 3] = a;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single-byte destination blended with a two-byte source: value at 2*index and its alpha
        /// at 2*index+1. The destination byte is treated as a plain value with no coverage of its
        /// own, so there is no alpha combination or renormalisation, only a linear mix.
        /// </summary>
        internal override void CleanContext(byte[] fieldValue, int fieldValueOffset, int blockRecord, byte[] propStore, int storeOffset, byte[] displayParam, int strokePolicyOffset)
        {
            byte a, ta, talfa;
            double ta_f, inv_ta_f;

            for (var index = 0; index < blockRecord; index++)
            {
                if (displayParam[strokePolicyOffset + index] != 0) // ta == 0, nothing to do
                {
                    talfa = propStore[storeOffset + 2 * index + 1];

                    if (talfa != 0)
                    {
                        ta = propStore[storeOffset + 2 * index];
                        a = fieldValue[fieldValueOffset + index];

                        // For example, mask 128 and alpha 255 give 32640/65025 ≈ 0.502. With
                        // destination 0 and source value 200 the result is 200*0.502 = 100.4,
                        // stored as 100.
                        ta_f = displayParam[strokePolicyOffset + index] * talfa / 255.0 / 255.0;
                        inv_ta_f = 1.0 - ta_f;

                        a = (byte)(a * inv_ta_f + ta * ta_f);

                        fieldValue[fieldValueOffset + index] = a;
                    }
                }
            }
        }

        /// <summary>
        /// texBase holds the value in bits 0..7 and its alpha in bits 8..15, not the ARGB layout
        /// used by the colour overloads.
        /// </summary>
        internal override void CleanContext(byte[] fieldValue, int fieldValueOffset, int blockRecord, int texBase, byte[] displayParam, int strokePolicyOffset)
        {
            byte a, ta;

            var talfa = (byte)((texBase >> 8) & 0xFF);
            ta = (byte)(texBase & 0xFF);

            double ta_f, inv_ta_f;

            for (var index = 0; index < blockRecord; index++)
            {
                if (displayParam[strokePolicyOffset + index] != 0) // ta == 0, nothing to do
                {
                    // talfa does not change inside the loop. When it is 0, every pixel is left as
                    // it was.
                    if (talfa != 0)
                    {
                        a = fieldValue[fieldValueOffset + index];

                        ta_f = displayParam[strokePolicyOffset + index] * talfa / 255.0 / 255.0;
                        inv_ta_f = 1.0 - ta_f;

                        a = (byte)(a * inv_ta_f + ta * ta_f);

                        fieldValue[fieldValueOffset + index] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Two-byte destination (value at 2*index, alpha at 2*index+1) blended with a two-byte
        /// value/alpha source. It uses the same alpha combination and renormalisation as the RGBA
        /// overloads, applied to the single value channel l.
        /// </summary>
        internal override void AttachForm(byte[] fieldValue, int fieldValueOffset, int blockRecord, byte[] propStore, int storeOffset, byte[] displayParam, int strokePolicyOffset)
        {
            byte ta, a;
            double ta_f, inv_ta_f, alfa_f;

            for (var index = 0; index < blockRecord; index++)
            {
                if (displayParam[strokePolicyOffset + index] != 0) // ta == 0, nothing to do
                {
                    var talfa = propStore[storeOffset + 2 * index + 1];

                    if (talfa != 0)
                    {
                        ta = propStore[storeOffset + 2 * index];
                        var l = fieldValue[fieldValueOffset + 2 * index];
                        a = fieldValue[fieldValueOffset + 2 * index + 1];

                        // Same double-precision coverage as the RGBA byte overload. Both factors
                        // are non-zero here, so ta_f > 0 and the division below cannot hit zero.
                        ta_f = displayParam[strokePolicyOffset + index] * talfa / 255.0 / 255.0;

                        if (a != 255)
                        {
                            alfa_f = a / 255.0;

                            alfa_f = alfa_f + ta_f - alfa_f * ta_f;
                            a = (byte)(alfa_f * 255);

                            ta_f = ta_f / alfa_f;
                        }

                        inv_ta_f = 1.0 - ta_f;

                        // l mixes toward the source value ta with the renormalised weight. For
                        // example, a = 0 gives weight 1, so l becomes ta and the new alpha becomes
                        // the coverage.
                        l = (byte)(l * inv_ta_f + ta * ta_f);

                        fieldValue[fieldValueOffset + 2 * index] = l;
                        fieldValue[fieldValueOffset + 2 * index + 1] = a;
                    }
                }
            }
        }

        /// <summary>
        /// texBase uses the same packing as the solid CleanContext: value in bits 0..7, alpha in
        /// bits 8..15.
        /// </summary>
        internal override void AttachForm(byte[] fieldValue, int fieldValueOffset, int blockRecord, int texBase, byte[] displayParam, int strokePolicyOffset)
        {
            byte ta, a, l;

            var talfa = (byte)((texBase >> 8) & 0xFF);
            ta = (byte)(texBase & 0xFF);

            double ta_f, inv_ta_f, alfa_f;

            for (var index = 0; index < blockRecord; index++)
            {
                if (displayParam[strokePolicyOffset + index] != 0) // ta == 0, nothing to do
                {
                    if (talfa != 0)
                    {
                        l = fieldValue[fieldValueOffset + 2 * index];
                        a = fieldValue[fieldValueOffset + 2 * index + 1];

                        ta_f = displayParam[strokePolicyOffset + index] * talfa / 255.0 / 255.0;

                        // As in the per-pixel overload, an opaque destination keeps a = 255 and
                        // skips the renormalisation.
                        if (a != 255)
                        {
                            alfa_f = a / 255.0;

                            alfa_f = alfa_f + ta_f - alfa_f * ta_f;
                            a = (byte)(alfa_f * 255);

                            ta_f = ta_f / alfa_f;
                        }

                        inv_ta_f = 1.0 - ta_f;

                        l = (byte)(l * inv_ta_f + ta * ta_f);

                        fieldValue[fieldValueOffset + 2 * index] = l;
                        fieldValue[fieldValueOffset + 2 * index + 1] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Three-byte RGB destination with no alpha byte, blended with a four-byte RGBA source
        /// whose alpha is at byte 3. With no destination alpha the result is a straight lerp, and
        /// no alpha is written back.
        /// </summary>
        internal override void LoadPlugin(byte[] fieldValue, int fieldValueOffset, int blockRecord, byte[] propStore, int storeOffset, byte[] displayParam, int strokePolicyOffset)
        {
            byte r, g, b, talfa;

            double ta_f, inv_ta_f;

            for (var index = 0; index < blockRecord; index++)
            {
                if (displayParam[strokePolicyOffset + index] != 0) // ta == 0, nothing to do
                {
                    talfa = propStore[storeOffset + 4 * index + 3];
                    if (talfa != 0)
                    {
                        r = fieldValue[fieldValueOffset + 3 * index];
                        g = fieldValue[fieldValueOffset + 3 * index + 1];
                        b = fieldValue[fieldValueOffset + 3 * index + 2];

                        ta_f = displayParam[strokePolicyOffset + index] * talfa / 255.0 / 255.0;

                        inv_ta_f = 1.0 - ta_f;

                        // Source channels are read inline at 4*index. The destination stride is 3,
                        // so the two buffers advance at different rates.
                        b = (byte)(b * inv_ta_f + (propStore[storeOffset + 4 * index + 2]) * ta_f);
                        g = (byte)(g * inv_ta_f + (propStore[storeOffset + 4 * index + 1]) * ta_f);
                        r = (byte)(r * inv_ta_f + (propStore[storeOffset + 4 * index]) * ta_f);

                        fieldValue[fieldValueOffset + 3 * index] = r;
                        fieldValue[fieldValueOffset + 3 * index + 1] = g;
                        fieldValue[fieldValueOffset + 3 * index + 2] = b;
                    }
                }
            }
        }

        /// <summary>
        /// Solid ARGB colour over RGB bytes. The colour's alpha and channels are unpacked once, and
        /// only the mask varies per pixel.
        /// </summary>
        internal override void LoadPlugin(byte[] fieldValue, int fieldValueOffset, int blockRecord, int texBase, byte[] displayParam, int strokePolicyOffset)
        {
            byte r, g, b;

            byte talfa = (byte)((texBase >> 24) & 0xFF);
            byte tr = (byte)((texBase >> 16) & 0xFF);
            byte tg = (byte)((texBase >> 8) & 0xFF);
            byte tb = (byte)(texBase & 0xFF);

            double ta_f, inv_ta_f;

            for (var index = 0; index < blockRecord; index++)
            {
                // talfa is tested on every pixel together with the mask. Either one at zero leaves
                // the pixel unchanged.
                if (displayParam[strokePolicyOffset + index] != 0 && talfa != 0) // ta == 0, nothing to do
                {
                    r = fieldValue[fieldValueOffset + 3 * index];
                    g = fieldValue[fieldValueOffset + 3 * index + 1];
                    b = fieldValue[fieldValueOffset + 3 * index + 2];

                    // For example, mask 255 and alpha 64 give 16320/65025 ≈ 0.251, so each channel
                    // moves about a quarter of the way toward the colour.
                    ta_f = displayParam[strokePolicyOffset + index] * talfa / 255.0 / 255.0;

                    inv_ta_f = 1.0 - ta_f;

                    b = (byte)(b * inv_ta_f + tb * ta_f);
                    g = (byte)(g * inv_ta_f + tg * ta_f);
                    r = (byte)(r * inv_ta_f + tr * ta_f);

                    fieldValue[fieldValueOffset + 3 * index] = r;
                    fieldValue[fieldValueOffset + 3 * index + 1] = g;
                    fieldValue[fieldValueOffset + 3 * index + 2] = b;
                }
            }
        }
    }

    /// <summary>
    /// Integer blender with the same override set. Opacity is scaled by the mask only when the mask
    /// is below 255. Each colour channel goes through a two-branch formula on products of at most
    /// 65025 and is shifted down by 8. For destinations with alpha, the new alpha is ta + a -
    /// ta*a/255 in integer form.
    /// </summary>
    internal class PartitionFactory : VectorDesigner
    {
        public PartitionFactory() : base()
        {
        }

        internal override void InsertComponent(int[] fieldValue, int fieldValueOffset, int blockRecord, int[] propStore, int storeOffset, byte[] displayParam, int strokePolicyOffset)
        {
            byte a, r, g, b, ta, tr, tg, tb;

            for (var index = 0; index < blockRecord; index++)
            {
                if (displayParam[strokePolicyOffset + index] != 0) // ta == 0, nothing to do
                {
                    // Unpacks the ARGB source. ta is then scaled by the mask before any channel
                    // math.
                    ta = (byte)((propStore[storeOffset + index] >> 24) & 0xFF);
                    tr = (byte)((propStore[storeOffset + index] >> 16) & 0xFF);
                    tg = (byte)((propStore[storeOffset + index] >> 8) & 0xFF);
                    tb = (byte)(propStore[storeOffset + index] & 0xFF);

                    // A mask of 255 skips the scaling. Rounding (ta*255 + 255) >> 8 returns ta for
                    // every value 0..255 (for example, 128 gives 32895 >> 8 = 128), so the test
                    // only saves work.
                    if (displayParam[strokePolicyOffset + index] < 255)
                    {
                        ta = (byte)((ta * displayParam[strokePolicyOffset + index] + 255) >> 8);
                    }

                    // After scaling, ta is 0 only when the source alpha is 0. For source alpha and
                    // mask both at least 1, the rounding gives at least 1.
                    if (ta != 0)
                    {
                        a = (byte)((fieldValue[fieldValueOffset + index] >> 24) & 0xFF);
                        r = (byte)((fieldValue[fieldValueOffset + index] >> 16) & 0xFF);
                        g = (byte)((fieldValue[fieldValueOffset + index] >> 8) & 0xFF);
                        b = (byte)(fieldValue[fieldValueOffset + index] & 0xFF);

                        // tInvAlpha is 255 minus the destination alpha and invAlpha is 255 minus
                        // the scaled source alpha. Both weight the terms for parts covered by only
                        // one side.
                        var tInvAlpha = (byte)(255 - a);
                        var invAlpha = (byte)(255 - ta);

                        // In-terms are destination channels times source alpha, out-terms are
                        // source channels times destination alpha, and alphaIn is the product of
                        // both alphas. Each is at most 65025.
                        var tbIn = b * ta;
                        var tgIn = g * ta;
                        var trIn = r * ta;

                        var tbOut = tb * a;
                        var tgOut = tg * a;
                        var trOut = tr * a;
                        var alphaIn = ta * a;

                        // When the sum is at most alphaIn, or the source channel is 0, only the
                        // parts covered by a single side are kept. Otherwise an overlap term,
                        // scaled by ta and divided by the source channel, is added. The final
                        // + 255 and >> 8 bring the 0..65025 range back to a byte.
                        b = (byte)(
                            (tbOut + tbIn <= alphaIn || tb == 0 ?
                                tb * tInvAlpha + b * invAlpha :
                                System.Math.Min(ta * (tbOut + tbIn - alphaIn) / tb + tb * tInvAlpha + b * invAlpha + 255, 0xffff))
                            >> 8);

                        // Worked example of the blue channel above with a = ta = 255, tb = 200 and
                        // b = 100. The out- and in-terms 51000 and 25500 sum above alphaIn 65025,
                        // so the overlap 11475 times 255 divided by 200 gives 14630. The
                        // single-side terms are 0, and adding 255 gives 14885, which shifts to 58.
                        // With tb = 50 instead, 12750 + 25500 stays under 65025 and the result is
                        // 0.
                        g = (byte)(
                            (tgOut + tgIn <= alphaIn || tg == 0 ?
                                tg * tInvAlpha + g * invAlpha :
                                System.Math.Min(ta * (tgOut + tgIn - alphaIn) / tg + tg * tInvAlpha + g * invAlpha + 255, 0xffff))
                            >> 8);

                        // The division by tr is reached only when tr is non-zero, because tr == 0
                        // takes the first branch.
                        r = (byte)(
                            (trOut + trIn <= alphaIn || tr == 0 ?
                                tr * tInvAlpha + r * invAlpha :
                                System.Math.Min(ta * (trOut + trIn - alphaIn) / tr + tr * tInvAlpha + r * invAlpha + 255, 0xffff))
                            >> 8);

                        // Result alpha is ta + a - round(ta*a/255). For example, ta = 128 and a =
                        // 128 give (16384 + 255) >> 8 = 64, so a becomes 192. With a = 255 the
                        // rounding returns ta and a stays 255.
                        a = (byte)(ta + a - (ta * a + 255 >> 8));

                        // Packs with + rather than |. The shifted bytes occupy disjoint bits, so
                        // the sum equals the OR.
                        fieldValue[fieldValueOffset + index] = (a << 24) + (r << 16) + (g << 8) + b;
                    }
                }
            }
        }

        /// <summary>
        /// Solid ARGB colour over packed ARGB. The colour channels are unpacked once, and the same
        /// integer formula is used as in the per-pixel overload.
        /// </summary>
        internal override void InsertComponent(int[] fieldValue, int fieldValueOffset, int blockRecord, int texBase, byte[] displayParam, int strokePolicyOffset)
        {
            byte a, r, g, b, ta;

            var tr = (byte)((texBase >> 16) & 0xFF);
            var tg = (byte)((texBase >> 8) & 0xFF);
            var tb = (byte)(texBase & 0xFF);

            for (var index = 0; index < blockRecord; index++)
            {
                if (displayParam[strokePolicyOffset + index] != 0) // ta == 0, nothing to do
                {
                    // ta is reloaded from texBase for each pixel because the mask scaling below
                    // overwrites it.
                    ta = (byte)((texBase >> 24) & 0xFF);

                    if (displayParam[strokePolicyOffset + index] < 255)
                    {
                        ta = (byte)((ta * displayParam[strokePolicyOffset + index] + 255) >> 8);
                    }

                    if (ta != 0)
                    {
                        a = (byte)((fieldValue[fieldValueOffset + index] >> 24) & 0xFF);
                        r = (byte)((fieldValue[fieldValueOffset + index] >> 16) & 0xFF);
                        g = (byte)((fieldValue[fieldValueOffset + index] >> 8) & 0xFF);
                        b = (byte)(fieldValue[fieldValueOffset + index] & 0xFF);

                        var tInvAlpha = (byte)(255 - a);
                        var invAlpha = (byte)(255 - ta);

                        var tbIn = b * ta;
                        var tgIn = g * ta;
                        var trIn = r * ta;

                        var tbOut = tb * a;
                        var tgOut = tg * a;
                        var trOut = tr * a;
                        var alphaIn = ta * a;

                        b = (byte)(
                            (tbOut + tbIn <= alphaIn || tb == 0 ?
                                tb * tInvAlpha + b * invAlpha :
                                System.Math.Min(ta * (tbOut + tbIn - alphaIn) / tb + tb * tInvAlpha + b * invAlpha + 255, 0xffff))
                            >> 8);

                        g = (byte)(
                            (tgOut + tgIn <= alphaIn || tg == 0 ?
                                tg * tInvAlpha + g * invAlpha :
                                System.Math.Min(ta * (tgOut + tgIn - alphaIn) / tg + tg * tInvAlpha + g * invAlpha + 255, 0xffff))
                            >> 8);

                        r = (byte)(
                            (trOut + trIn <= alphaIn || tr == 0 ?
                                tr * tInvAlpha + r * invAlpha :
                                System.Math.Min(ta * (trOut + trIn - alphaIn) / tr + tr * tInvAlpha + r * invAlpha + 255, 0xffff))
                            >> 8);

                        a = (byte)(ta + a - (ta * a + 255 >> 8));

                        fieldValue[fieldValueOffset + index] = (a << 24) + (r << 16) + (g << 8) + b;
                    }
                }
            }
        }

        /// <summary>
        /// RGBA byte variant of the integer formula. Source and destination both use four bytes per
        /// pixel in R, G, B, A order at 4*index.
        /// </summary>
        internal override void InsertComponent(byte[] fieldValue, int fieldValueOffset, int blockRecord, byte[] propStore, int storeOffset, byte[] displayParam, int strokePolicyOffset)
        {
            byte a, r, g, b, ta, tr, tg, tb;

            for (var index = 0; index < blockRecord; index++)
            {
                if (displayParam[strokePolicyOffset + index] != 0) // ta == 0, nothing to do
                {
                    tr = propStore[storeOffset + 4 * index];
                    tg = propStore[storeOffset + 4 * index + 1];
                    tb = propStore[storeOffset + 4 * index + 2];
                    ta = propStore[storeOffset + 4 * index + 3];

                    if (displayParam[strokePolicyOffset + index] < 255)
                    {
                        // + binds tighter than >>, so this is (ta*mask + 255) >> 8, the same
                        // rounding as the int[] overloads.
                        ta = (byte)(ta * displayParam[strokePolicyOffset + index] + 255 >> 8);
                    }

                    if (ta != 0)
                    {
                        r = fieldValue[fieldValueOffset + 4 * index];
                        g = fieldValue[fieldValueOffset + 4 * index + 1];
                        b = fieldValue[fieldValueOffset + 4 * index + 2];
                        a = fieldValue[fieldValueOffset + 4 * index + 3];

                        var tInvAlpha = (byte)(255 - a);
                        var invAlpha = (byte)(255 - ta);

                        var tbIn = b * ta;
                        var tgIn = g * ta;
                        var trIn = r * ta;

                        var tbOut = tb * a;
                        var tgOut = tg * a;
                        var trOut = tr * a;
                        var alphaIn = ta * a;

                        b = (byte)(
                            (tbOut + tbIn <= alphaIn || tb == 0 ?
                                tb * tInvAlpha + b * invAlpha :
                                System.Math.Min(ta * (tbOut + tbIn - alphaIn) / tb + tb * tInvAlpha + b * invAlpha + 255, 0xffff))
                            >> 8);

                        g = (byte)(
                            (tgOut + tgIn <= alphaIn || tg == 0 ?
                                tg * tInvAlpha + g * invAlpha :
                                System.Math.Min(ta * (tgOut + tgIn - alphaIn) / tg + tg * tInvAlpha + g * invAlpha + 255, 0xffff))
                            >> 8);

                        r = (byte)(
                            (trOut + trIn <= alphaIn || tr == 0 ?
                                tr * tInvAlpha + r * invAlpha :
                                System.Math.Min(ta * (trOut + trIn - alphaIn) / tr + tr * tInvAlpha + r * invAlpha + 255, 0xffff))
                            >> 8);

                        a = (byte)(ta + a - (ta * a + 255 >> 8));

                        fieldValue[fieldValueOffset + 4 * index] = r;
                        fieldValue[fieldValueOffset + 4 * index + 1] = g;
                        fieldValue[fieldValueOffset + 4 * index + 2] = b;
                        fieldValue[fieldValueOffset + 4 * index + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Solid colour over RGBA bytes. The channels come from texBase once, and the alpha is
        /// re-read and rescaled for each pixel.
        /// </summary>
        internal override void InsertComponent(byte[] fieldValue, int fieldValueOffset, int blockRecord, int texBase, byte[] displayParam, int strokePolicyOffset)
        {
            byte a, r, g, b, ta;

            var tr = (byte)((texBase >> 16) & 0xFF);
            var tg = (byte)((texBase >> 8) & 0xFF);
            var tb = (byte)(texBase & 0xFF);

            for (var index = 0; index < blockRecord; index++)
            {
                if (displayParam[strokePolicyOffset + index] != 0) // ta == 0, nothing to do
                {
                    // Reloaded on every iteration because the scaling overwrites ta.
                    ta = (byte)((texBase >> 24) & 0xFF);

                    if (displayParam[strokePolicyOffset + index] < 255)
                    {
                        ta = (byte)(ta * displayParam[strokePolicyOffset + index] + 255 >> 8);
                    }

                    if (ta != 0)
                    {
                        r = fieldValue[fieldValueOffset + 4 * index];
                        g = fieldValue[fieldValueOffset + 4 * index + 1];
                        b = fieldValue[fieldValueOffset + 4 * index + 2];
                        a = fieldValue[fieldValueOffset + 4 * index + 3];

                        var tInvAlpha = (byte)(255 - a);
                        var invAlpha = (byte)(255 - ta);

                        var tbIn = b * ta;
                        var tgIn = g * ta;
                        var trIn = r * ta;

                        var tbOut = tb * a;
                        var tgOut = tg * a;
                        var trOut = tr * a;
                        var alphaIn = ta * a;

                        b = (byte)(
                            (tbOut + tbIn <= alphaIn || tb == 0 ?
                                tb * tInvAlpha + b * invAlpha :
                                System.Math.Min(ta * (tbOut + tbIn - alphaIn) / tb + tb * tInvAlpha + b * invAlpha + 255, 0xffff))
                            >> 8);

                        g = (byte)(
                            (tgOut + tgIn <= alphaIn || tg == 0 ?
                                tg * tInvAlpha + g * invAlpha :
                                System.Math.Min(ta * (tgOut + tgIn - alphaIn) / tg + tg * tInvAlpha + g * invAlpha + 255, 0xffff))
                            >> 8);

                        r = (byte)(
                            (trOut + trIn <= alphaIn || tr == 0 ?
                                tr * tInvAlpha + r * invAlpha :
                                System.Math.Min(ta * (trOut + trIn - alphaIn) / tr + tr * tInvAlpha + r * invAlpha + 255, 0xffff))
                            >> 8);

                        a = (byte)(ta + a - (ta * a + 255 >> 8));

                        fieldValue[fieldValueOffset + 4 * index] = r;
                        fieldValue[fieldValueOffset + 4 * index + 1] = g;
                        fieldValue[fieldValueOffset + 4 * index + 2] = b;
                        fieldValue[fieldValueOffset + 4 * index + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// RGB destination with no alpha byte. The constant alfa = 255 treats it as opaque, which
        /// makes tInvAlpha 0 so the source-only terms drop out, and alphaIn equals ta*255.
        /// </summary>
        internal override void LoadPlugin(byte[] fieldValue, int fieldValueOffset, int blockRecord, byte[] propStore, int storeOffset, byte[] displayParam, int strokePolicyOffset)
        {
            const byte alfa = 255;
            byte r, g, b, ta, tr, tg, tb;

            for (var index = 0; index < blockRecord; index++)
            {
                if (displayParam[strokePolicyOffset + index] != 0) // ta == 0, nothing to do
                {
                    tr = propStore[storeOffset + 4 * index];
                    tg = propStore[storeOffset + 4 * index + 1];
                    tb = propStore[storeOffset + 4 * index + 2];
                    ta = propStore[storeOffset + 4 * index + 3];

                    if (displayParam[strokePolicyOffset + index] < 255)
                    {
                        ta = (byte)(ta * displayParam[strokePolicyOffset + index] + 255 >> 8);
                    }

                    if (ta != 0)
                    {
                        r = fieldValue[fieldValueOffset + 3 * index];
                        g = fieldValue[fieldValueOffset + 3 * index + 1];
                        b = fieldValue[fieldValueOffset + 3 * index + 2];

                        var tInvAlpha = (byte)(255 - alfa);
                        var invAlpha = (byte)(255 - ta);

                        var tbIn = b * ta;
                        var tgIn = g * ta;
                        var trIn = r * ta;

                        var tbOut = tb * alfa;
                        var tgOut = tg * alfa;
                        var trOut = tr * alfa;
                        var alphaIn = ta * alfa;

                        // No tb == 0 test is needed here. With alfa at 255, tb = 0 makes tbOut 0,
                        // and tbIn = b*ta is at most 255*ta = alphaIn, so the first branch is
                        // taken and the division is not reached.
                        b = (byte)(
                            (tbOut + tbIn <= alphaIn ?
                                tb * tInvAlpha + b * invAlpha :
                                ta * (tbOut + tbIn - alphaIn) / tb + tb * tInvAlpha + b * invAlpha + 255)
                            >> 8);

                        g = (byte)(
                            (tgOut + tgIn <= alphaIn ?
                                tg * tInvAlpha + g * invAlpha :
                                ta * (tgOut + tgIn - alphaIn) / tg + tg * tInvAlpha + g * invAlpha + 255)
                            >> 8);

                        r = (byte)(
                            (trOut + trIn <= alphaIn ?
                                tr * tInvAlpha + r * invAlpha :
                                ta * (trOut + trIn - alphaIn) / tr + tr * tInvAlpha + r * invAlpha + 255)
                            >> 8);

                        fieldValue[fieldValueOffset + 3 * index] = r;
                        fieldValue[fieldValueOffset + 3 * index + 1] = g;
                        fieldValue[fieldValueOffset + 3 * index + 2] = b;
                    }
                }
            }
        }

        /// <summary>
        /// Solid colour over RGB bytes, with the destination again treated as opaque through alfa =
        /// 255.
        /// </summary>
        internal override void LoadPlugin(byte[] fieldValue, int fieldValueOffset, int blockRecord, int texBase, byte[] displayParam, int strokePolicyOffset)
        {
            const byte alfa = 255;
            byte r, g, b, ta, tr, tg, tb;

            for (var index = 0; index < blockRecord; index++)
            {
                if (displayParam[strokePolicyOffset + index] != 0) // ta == 0, nothing to do
                {
                    ta = (byte)((texBase >> 24) & 0xFF);
                    tr = (byte)((texBase >> 16) & 0xFF);
                    tg = (byte)((texBase >> 8) & 0xFF);
                    tb = (byte)(texBase & 0xFF);

                    // With a mask below 255 this overload scales the colour channels as well as
                    // ta, each with the same (x*mask + 255) >> 8 rounding. The per-pixel RGB
                    // overload scales only ta.
                    if (displayParam[strokePolicyOffset + index] < 255)
                    {
                        tr = (byte)(tr * displayParam[strokePolicyOffset + index] + 255 >> 8);
                        tg = (byte)(tg * displayParam[strokePolicyOffset + index] + 255 >> 8);
                        tb = (byte)(tb * displayParam[strokePolicyOffset + index] + 255 >> 8);

                        ta = (byte)(ta * displayParam[strokePolicyOffset + index] + 255 >> 8);
                    }

                    if (ta != 0)
                    {
                        r = fieldValue[fieldValueOffset + 3 * index];
                        g = fieldValue[fieldValueOffset + 3 * index + 1];
                        b = fieldValue[fieldValueOffset + 3 * index + 2];

                        var tInvAlpha = (byte)(255 - alfa);
                        var invAlpha = (byte)(255 - ta);

                        var tbIn = b * ta;
                        var tgIn = g * ta;
                        var trIn = r * ta;

                        var tbOut = tb * alfa;
                        var tgOut = tg * alfa;
                        var trOut = tr * alfa;
                        var alphaIn = ta * alfa;

                        // The same reasoning as in the per-pixel overload covers tb = 0: tbOut is
                        // 0, and the sum cannot exceed alphaIn, so the first branch is taken.
                        b = (byte)(
                            (tbOut + tbIn <= alphaIn ?
                                tb * tInvAlpha + b * invAlpha :
                                ta * (tbOut + tbIn - alphaIn) / tb + tb * tInvAlpha + b * invAlpha + 255)
                            >> 8);

                        g = (byte)(
                            (tgOut + tgIn <= alphaIn ?
                                tg * tInvAlpha + g * invAlpha :
                                ta * (tgOut + tgIn - alphaIn) / tg + tg * tInvAlpha + g * invAlpha + 255)
                            >> 8);

                        r = (byte)(
                            (trOut + trIn <= alphaIn ?
                                tr * tInvAlpha + r * invAlpha :
                                ta * (trOut + trIn - alphaIn) / tr + tr * tInvAlpha + r * invAlpha + 255)
                            >> 8);

                        fieldValue[fieldValueOffset + 3 * index] = r;
                        fieldValue[fieldValueOffset + 3 * index + 1] = g;
                        fieldValue[fieldValueOffset + 3 * index + 2] = b;
                    }
                }
            }
        }

        /// <summary>
        /// Single-byte destination treated as opaque through alfa = 255, blended with two-byte
        /// value/alpha source pairs using the integer formula on its one channel. No alpha is
        /// written, since the destination has none.
        /// </summary>
        internal override void CleanContext(byte[] fieldValue, int fieldValueOffset, int blockRecord, byte[] propStore, int storeOffset, byte[] displayParam, int strokePolicyOffset)
        {
            const byte alfa = 255;
            byte ta, talfa;

            for (var index = 0; index < blockRecord; index++)
            {
                if (displayParam[strokePolicyOffset + index] != 0) // ta == 0, nothing to do
                {
                    ta = propStore[storeOffset + 2 * index];
                    talfa = propStore[storeOffset + 2 * index + 1];

                    if (displayParam[strokePolicyOffset + index] < 255)
                    {
                        // Mask scaling applies to the source alpha only. The source value ta is
                        // used as stored.
                        talfa = (byte)(talfa * displayParam[strokePolicyOffset + index] + 255 >> 8);
                    }

                    if (talfa != 0)
                    {
                        var a = fieldValue[fieldValueOffset + index];

                        var tInvAlpha = (byte)(255 - alfa);
                        var invAlpha = (byte)(255 - talfa);

                        var aIn = a * talfa;

                        var taOut = ta * alfa;
                        var alphaIn = talfa * alfa;

                        // ta = 0 makes taOut 0, and aIn = a*talfa is at most 255*talfa = alphaIn,
                        // so the first branch is taken and the division by ta is not reached.
                        a = (byte)(
                            (taOut + aIn <= alphaIn ?
                                ta * tInvAlpha + a * invAlpha :
                                talfa * (taOut + aIn - alphaIn) / ta + ta * tInvAlpha + a * invAlpha + 255)
                            >> 8);

                        fieldValue[fieldValueOffset + index] = a;
                    }
                }
            }
        }

        /// <summary>
        /// texBase holds the value in bits 0..7 and alpha in bits 8..15. The value is read once,
        /// while the alpha is reloaded per pixel because the mask scaling overwrites it.
        /// </summary>
        internal override void CleanContext(byte[] fieldValue, int fieldValueOffset, int blockRecord, int texBase, byte[] displayParam, int strokePolicyOffset)
        {
            const byte alfa = 255;
            byte talfa, ta;

            ta = (byte)(texBase & 0xFF);

            for (var index = 0; index < blockRecord; index++)
            {
                if (displayParam[strokePolicyOffset + index] != 0) // ta == 0, nothing to do
                {
                    talfa = (byte)((texBase >> 8) & 0xFF);

                    if (displayParam[strokePolicyOffset + index] < 255)
                    {
                        talfa = (byte)(talfa * displayParam[strokePolicyOffset + index] + 255 >> 8);
                    }

                    if (talfa != 0)
                    {
                        var a = fieldValue[fieldValueOffset + index];

                        var tInvAlpha = (byte)(255 - alfa);
                        var invAlpha = (byte)(255 - talfa);

                        var aIn = a * talfa;

                        var taOut = ta * alfa;
                        var alphaIn = talfa * alfa;

                        // The same single-channel formula as the per-pixel overload. With the
                        // destination taken as opaque, tInvAlpha is 0 and the source-only term
                        // vanishes.
                        a = (byte)(
                            (taOut + aIn <= alphaIn ?
                                ta * tInvAlpha + a * invAlpha :
                                talfa * (taOut + aIn - alphaIn) / ta + ta * tInvAlpha + a * invAlpha + 255)
                            >> 8);

                        fieldValue[fieldValueOffset + index] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Two-byte value/alpha destination blended with two-byte value/alpha source pairs. Unlike
        /// CleanContext, it uses the real destination alpha, so it keeps the ta == 0 test and the
        /// Min clamp and computes a new alpha.
        /// </summary>
        internal override void AttachForm(byte[] fieldValue, int fieldValueOffset, int blockRecord, byte[] propStore, int storeOffset, byte[] displayParam, int strokePolicyOffset)
        {
            byte ta, talfa, l, a;

            for (var index = 0; index < blockRecord; index++)
            {
                if (displayParam[strokePolicyOffset + index] != 0) // ta == 0, nothing to do
                {
                    ta = propStore[storeOffset + 2 * index];
                    talfa = propStore[storeOffset + 2 * index + 1];

                    if (displayParam[strokePolicyOffset + index] < 255)
                    {
                        talfa = (byte)(talfa * displayParam[strokePolicyOffset + index] + 255 >> 8);
                    }

                    if (talfa != 0)
                    {
                        l = fieldValue[fieldValueOffset + 2 * index];
                        a = fieldValue[fieldValueOffset + 2 * index + 1];

                        var tInvAlpha = (byte)(255 - a);
                        var invAlpha = (byte)(255 - talfa);

                        var lIn = l * talfa;

                        var taOut = ta * a;
                        var alphaIn = talfa * a;

                        // For example, l = 100, a = 0, talfa = 255 and ta = 200 give alphaIn 0 and
                        // lIn 25500. The second branch then gives 32512 + 51000 + 0 + 255 = 83767,
                        // which Min caps at 65535 and the shift turns into 255.
                        l = (byte)(
                            (taOut + lIn <= alphaIn || ta == 0 ?
                                ta * tInvAlpha + l * invAlpha :
                                System.Math.Min(talfa * (taOut + lIn - alphaIn) / ta + ta * tInvAlpha + l * invAlpha + 255, 0xffff))
                            >> 8);

                        // Same integer alpha combination as the colour overloads. For the example
                        // above, 255 + 0 - 0 gives 255.
                        a = (byte)(talfa + a - (talfa * a + 255 >> 8));

                        fieldValue[fieldValueOffset + 2 * index] = l;
                        fieldValue[fieldValueOffset + 2 * index + 1] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Solid value/alpha from texBase over a two-byte value/alpha destination, using the same
        /// packing as the solid CleanContext.
        /// </summary>
        internal override void AttachForm(byte[] fieldValue, int fieldValueOffset, int blockRecord, int texBase, byte[] displayParam, int strokePolicyOffset)
        {
            byte ta, talfa, a, l;

            ta = (byte)(texBase & 0xFF);

            for (var index = 0; index < blockRecord; index++)
            {
                if (displayParam[strokePolicyOffset + index] != 0) // ta == 0, nothing to do
                {
                    // Reloaded per pixel because the mask scaling below overwrites talfa. The
                    // value ta is read once before the loop.
                    talfa = (byte)((texBase >> 8) & 0xFF);

                    if (displayParam[strokePolicyOffset + index] < 255)
                    {
                        talfa = (byte)(talfa * displayParam[strokePolicyOffset + index] + 255 >> 8);
                    }

                    if (talfa != 0)
                    {
                        l = fieldValue[fieldValueOffset + 2 * index];
                        a = fieldValue[fieldValueOffset + 2 * index + 1];

                        var tInvAlpha = (byte)(255 - a);
                        var invAlpha = (byte)(255 - talfa);

                        var lIn = l * talfa;

                        var taOut = ta * a;
                        var alphaIn = talfa * a;

                        // The ta == 0 test guards the division, because a non-opaque destination
                        // can make taOut + lIn exceed alphaIn even when ta is 0.
                        l = (byte)(
                            (taOut + lIn <= alphaIn || ta == 0 ?
                                ta * tInvAlpha + l * invAlpha :
                                System.Math.Min(talfa * (taOut + lIn - alphaIn) / ta + ta * tInvAlpha + l * invAlpha + 255, 0xffff))
                            >> 8);

                        a = (byte)(talfa + a - (talfa * a + 255 >> 8));

                        fieldValue[fieldValueOffset + 2 * index] = l;
                        fieldValue[fieldValueOffset + 2 * index + 1] = a;
                    }
                }
            }
        }
    }
}
