/*
 * Composites pixels in place. For each of `length` pixels with a non-zero clip byte at `clipOffset
 * + i`, the incoming pixel (a source array entry or one packed color) is combined with the
 * destination pixel at `destIndex`. All incoming channels, alpha included, are first scaled by the
 * clip. Each color channel then takes one of two integer formulas, chosen per channel by whether
 * twice the incoming channel is below the incoming alpha; both formulas mix the two pixels'
 * product with terms for each side's uncovered part. The result alpha is the union of both alphas,
 * and layouts without a stored destination alpha are treated as fully opaque. No state is kept
 * between calls.
 */
namespace MivaFen.Render.Xamarin.iOS;

/// <summary>
/// Composites pixels using the overlay blend mode.
/// </summary>
internal class StoreStack : MethodStack
{
    /// <summary>
    /// Initializes a new instance of the <see cref="StoreStack"/> class.
    /// </summary>
    public StoreStack()
    {
    }

    /// <summary>
    /// Blends packed ARGB source pixels into packed ARGB destination pixels.
    /// </summary>
    internal override void UnregisterSolution(int[] dest, int destIndex, int length, int[] comb, int sourceOffset, byte[] clips, int clipOffset)
    {
        // In the four-channel overloads the `sa`–`sb` locals receive the destination pixel and
        // then its result, while `da`–`db` hold the incoming pixel read from `comb`.
        byte sa;
        byte sr;
        byte sg;
        byte sb;
        byte da;
        byte dr;
        byte dg;
        byte db;

        var i = 0;
        for (; i < length; i++)
        {
            if (clips[clipOffset + i] != 0)
            {
                // Incoming pixel unpacked as ARGB bits from `comb`.
                da = (byte)((comb[sourceOffset + i] >> 24) & 0xff);
                dr = (byte)((comb[sourceOffset + i] >> 16) & 0xff);
                dg = (byte)((comb[sourceOffset + i] >> 8) & 0xff);
                db = (byte)(comb[sourceOffset + i] & 0xff);

                // Partial coverage scales all four incoming channels, not just alpha, with `(x·c +
                // 255) >> 8`: channel 200 under clip 128 gives `25855 >> 8 = 100`. At clip 255 the
                // formula returns `x` unchanged, so skipping that case gives the same result.
                if (clips[clipOffset + i] < 255)
                {
                    da = (byte)((da * clips[clipOffset + i] + 0xff) >> 8);
                    dr = (byte)((dr * clips[clipOffset + i] + 0xff) >> 8);
                    dg = (byte)((dg * clips[clipOffset + i] + 0xff) >> 8);
                    db = (byte)((db * clips[clipOffset + i] + 0xff) >> 8);
                }

                // An incoming alpha of 0 after clipping leaves the destination untouched.
                if (da != 0)
                {
                    sa = (byte)((dest[destIndex + i] >> 24) & 0xff);
                    sr = (byte)((dest[destIndex + i] >> 16) & 0xff);
                    sg = (byte)((dest[destIndex + i] >> 8) & 0xff);
                    sb = (byte)(dest[destIndex + i] & 0xff);

                    // `a_inv` is the destination's uncovered part and `da_inv` the incoming
                    // pixel's, both on a 0–255 scale; `sada` is the product of the two alphas.
                    var a_inv = (byte)(0xff - sa);
                    var da_inv = (byte)(0xff - da);
                    var sada = da * sa;

                    // Each channel works in 0–255×255 units, and `>> 8` brings it back to a byte.
                    // When `2·dr < da` it is `2·dr·sr` plus each side's channel times the other
                    // side's uncovered part. Otherwise it is `sada − 2·(sa − sr)·(da − dr)` plus
                    // the same two terms, with 255 added before the shift. With both alphas 255:
                    // `dr` 50 over `sr` 100 takes the first form, `10000 >> 8 = 39`. `dr` 200 over
                    // `sr` 100 takes the second, `65025 − 17050 + 255 = 48230`, and `>> 8` gives
                    // 188.
                    sr = (byte)(((2 * dr < da ? 2 * dr * sr + dr * a_inv + sr * da_inv : sada - 2 * (sa - sr) * (da - dr) + dr * a_inv + sr * da_inv + 0xff) >> 8));
                    sg = (byte)(((2 * dg < da ? 2 * dg * sg + dg * a_inv + sg * da_inv : sada - 2 * (sa - sg) * (da - dg) + dg * a_inv + sg * da_inv + 0xff) >> 8));
                    sb = (byte)(((2 * db < da ? 2 * db * sb + db * a_inv + sb * da_inv : sada - 2 * (sa - sb) * (da - db) + db * a_inv + sb * da_inv + 0xff) >> 8));
                    // Union alpha is `da + sa − da·sa/255`, with the product rounded up: 128 and
                    // 128 give 128 + 128 − 64 = 192, and an opaque side gives 255. It is computed
                    // after the channels because their formulas need the old `sa`.
                    sa = (byte)(da + sa - ((da * sa + 0xff) >> 8));

                    // Repacked as ARGB into `dest`; result alphas of 128 and above set the int's
                    // sign bit.
                    dest[destIndex + i] = (sa << 24) + (sr << 16) + (sg << 8) + sb;
                }
            }
        }
    }

    /// <summary>
    /// Blends a packed ARGB color into packed ARGB destination pixels.
    /// </summary>
    internal override void UnregisterSolution(int[] dest, int destIndex, int length, int color, byte[] clips, int clipOffset)
    {
        byte sa;
        byte sr;
        byte sg;
        byte sb;
        byte da;
        byte dr;
        byte dg;
        byte db;

        var i = 0;
        for (; i < length; i++)
        {
            if (clips[clipOffset + i] != 0)
            {
                // The color is unpacked again on each pixel because the clip scaling below
                // overwrites these locals.
                da = (byte)((color >> 24) & 0xff);
                dr = (byte)((color >> 16) & 0xff);
                dg = (byte)((color >> 8) & 0xff);
                db = (byte)(color & 0xff);

                if (clips[clipOffset + i] < 255)
                {
                    da = (byte)((da * clips[clipOffset + i] + 0xff) >> 8);
                    dr = (byte)((dr * clips[clipOffset + i] + 0xff) >> 8);
                    dg = (byte)((dg * clips[clipOffset + i] + 0xff) >> 8);
                    db = (byte)((db * clips[clipOffset + i] + 0xff) >> 8);
                }

                // From here on the blend matches the per-pixel ARGB overload.
                if (da != 0)
                {
                    sa = (byte)((dest[destIndex + i] >> 24) & 0xff);
                    sr = (byte)((dest[destIndex + i] >> 16) & 0xff);
                    sg = (byte)((dest[destIndex + i] >> 8) & 0xff);
                    sb = (byte)(dest[destIndex + i] & 0xff);

                    var a_inv = (byte)(0xff - sa);
                    var da_inv = (byte)(0xff - da);
                    var sada = da * sa;

                    sr = (byte)(((2 * dr < da ? 2 * dr * sr + dr * a_inv + sr * da_inv : sada - 2 * (sa - sr) * (da - dr) + dr * a_inv + sr * da_inv + 0xff) >> 8));
                    sg = (byte)(((2 * dg < da ? 2 * dg * sg + dg * a_inv + sg * da_inv : sada - 2 * (sa - sg) * (da - dg) + dg * a_inv + sg * da_inv + 0xff) >> 8));
                    sb = (byte)(((2 * db < da ? 2 * db * sb + db * a_inv + sb * da_inv : sada - 2 * (sa - sb) * (da - db) + db * a_inv + sb * da_inv + 0xff) >> 8));
                    sa = (byte)(da + sa - ((da * sa + 0xff) >> 8));

                    dest[destIndex + i] = (sa << 24) + (sr << 16) + (sg << 8) + sb;
                }
            }
        }
    }

    /// <summary>
    /// Blends RGBA source bytes into RGBA destination bytes.
    /// </summary>
    internal override void UnregisterSolution(byte[] dest, int destIndex, int length, byte[] cbytes, int sourceOffset, byte[] clips, int clipOffset)
    {
        byte sa;
        byte sr;
        byte sg;
        byte sb;
        byte da;
        byte dr;
        byte dg;
        byte db;

        var i = 0;
        for (; i < length; i++)
        {
            if (clips[clipOffset + i] != 0)
            {
                // Incoming RGBA bytes in R, G, B, A order at `sourceOffset + 4·i`.
                dr = cbytes[sourceOffset + 4 * i];
                dg = cbytes[sourceOffset + 4 * i + 1];
                db = cbytes[sourceOffset + 4 * i + 2];
                da = cbytes[sourceOffset + 4 * i + 3];

                if (clips[clipOffset + i] < 255)
                {
                    da = (byte)((da * clips[clipOffset + i] + 0xff) >> 8);
                    dr = (byte)((dr * clips[clipOffset + i] + 0xff) >> 8);
                    dg = (byte)((dg * clips[clipOffset + i] + 0xff) >> 8);
                    db = (byte)((db * clips[clipOffset + i] + 0xff) >> 8);
                }

                if (da != 0)
                {
                    // Destination read in the same R, G, B, A byte order at `destIndex + 4·i`.
                    sr = dest[destIndex + 4 * i];
                    sg = dest[destIndex + 4 * i + 1];
                    sb = dest[destIndex + 4 * i + 2];
                    sa = dest[destIndex + 4 * i + 3];

                    var a_inv = (byte)(0xff - sa);
                    var da_inv = (byte)(0xff - da);
                    var sada = da * sa;

                    sr = (byte)(((2 * dr < da ? 2 * dr * sr + dr * a_inv + sr * da_inv : sada - 2 * (sa - sr) * (da - dr) + dr * a_inv + sr * da_inv + 0xff) >> 8));
                    sg = (byte)(((2 * dg < da ? 2 * dg * sg + dg * a_inv + sg * da_inv : sada - 2 * (sa - sg) * (da - dg) + dg * a_inv + sg * da_inv + 0xff) >> 8));
                    sb = (byte)(((2 * db < da ? 2 * db * sb + db * a_inv + sb * da_inv : sada - 2 * (sa - sb) * (da - db) + db * a_inv + sb * da_inv + 0xff) >> 8));
                    // Union alpha, computed last so the channel formulas above still see the
                    // destination's original alpha.
                    sa = (byte)(da + sa - ((da * sa + 0xff) >> 8));

                    // Written back in R, G, B, A order, alpha included.
                    dest[destIndex + 4 * i] = sr;
                    dest[destIndex + 4 * i + 1] = sg;
                    dest[destIndex + 4 * i + 2] = sb;
                    dest[destIndex + 4 * i + 3] = sa;
                }
            }
        }
    }

    /// <summary>
    /// Blends a packed ARGB color into RGBA destination bytes.
    /// </summary>
    internal override void UnregisterSolution(byte[] dest, int destIndex, int length, int color, byte[] clips, int clipOffset)
    {
        byte sa;
        byte sr;
        byte sg;
        byte sb;
        byte da;
        byte dr;
        byte dg;
        byte db;

        var i = 0;
        for (; i < length; i++)
        {
            if (clips[clipOffset + i] != 0)
            {
                // Unpacked again for each pixel because the clip scaling overwrites these locals.
                da = (byte)((color >> 24) & 0xff);
                dr = (byte)((color >> 16) & 0xff);
                dg = (byte)((color >> 8) & 0xff);
                db = (byte)(color & 0xff);

                if (clips[clipOffset + i] < 255)
                {
                    da = (byte)((da * clips[clipOffset + i] + 0xff) >> 8);
                    dr = (byte)((dr * clips[clipOffset + i] + 0xff) >> 8);
                    dg = (byte)((dg * clips[clipOffset + i] + 0xff) >> 8);
                    db = (byte)((db * clips[clipOffset + i] + 0xff) >> 8);
                }

                if (da != 0)
                {
                    // Destination bytes in R, G, B, A order; the channel and alpha math below
                    // matches the byte-source overload.
                    sr = dest[destIndex + 4 * i];
                    sg = dest[destIndex + 4 * i + 1];
                    sb = dest[destIndex + 4 * i + 2];
                    sa = dest[destIndex + 4 * i + 3];

                    var a_inv = (byte)(0xff - sa);
                    var da_inv = (byte)(0xff - da);
                    var sada = da * sa;

                    sr = (byte)(((2 * dr < da ? 2 * dr * sr + dr * a_inv + sr * da_inv : sada - 2 * (sa - sr) * (da - dr) + dr * a_inv + sr * da_inv + 0xff) >> 8));
                    sg = (byte)(((2 * dg < da ? 2 * dg * sg + dg * a_inv + sg * da_inv : sada - 2 * (sa - sg) * (da - dg) + dg * a_inv + sg * da_inv + 0xff) >> 8));
                    sb = (byte)(((2 * db < da ? 2 * db * sb + db * a_inv + sb * da_inv : sada - 2 * (sa - sb) * (da - db) + db * a_inv + sb * da_inv + 0xff) >> 8));
                    sa = (byte)(da + sa - ((da * sa + 0xff) >> 8));

                    dest[destIndex + 4 * i] = sr;
                    dest[destIndex + 4 * i + 1] = sg;
                    dest[destIndex + 4 * i + 2] = sb;
                    dest[destIndex + 4 * i + 3] = sa;
                }
            }
        }
    }

    /// <summary>
    /// Blends RGBA source bytes into opaque RGB destination bytes.
    /// </summary>
    internal override void UpdateEmulator(byte[] dest, int destIndex, int xoffset, byte[] cbytes, int sourceOffset, byte[] clips, int clipOffset)
    {
        // The RGB destination has no alpha, so it counts as opaque: `sa` stays 255 for every
        // pixel. That makes `a_inv` 0 and drops the incoming-channel × destination-uncovered term.
        var sa = (byte)(0xff);
        byte sr;
        byte sg;
        byte sb;
        byte da;
        byte dr;
        byte dg;
        byte db;

        var i = 0;
        // `xoffset` is the pixel count here, doing the job `length` does in the other overloads.
        for (; i < xoffset; i++)
        {
            if (clips[clipOffset + i] != 0)
            {
                dr = cbytes[sourceOffset + 4 * i];
                dg = cbytes[sourceOffset + 4 * i + 1];
                db = cbytes[sourceOffset + 4 * i + 2];
                da = cbytes[sourceOffset + 4 * i + 3];

                if (clips[clipOffset + i] < 255)
                {
                    da = (byte)((da * clips[clipOffset + i] + 0xff) >> 8);
                    dr = (byte)((dr * clips[clipOffset + i] + 0xff) >> 8);
                    dg = (byte)((dg * clips[clipOffset + i] + 0xff) >> 8);
                    db = (byte)((db * clips[clipOffset + i] + 0xff) >> 8);
                }

                if (da != 0)
                {
                    // Destination pixels are three bytes, R, G, B at `destIndex + 3·i`, while the
                    // source steps by four.
                    sr = dest[destIndex + 3 * i];
                    sg = dest[destIndex + 3 * i + 1];
                    sb = dest[destIndex + 3 * i + 2];

                    var a_inv = (byte)(0xff - sa);
                    var da_inv = (byte)(0xff - da);
                    var sada = da * sa;

                    // No alpha is computed or written; the union with an opaque destination would
                    // be 255 anyway.
                    sr = (byte)(((2 * dr < da ? 2 * dr * sr + dr * a_inv + sr * da_inv : sada - 2 * (sa - sr) * (da - dr) + dr * a_inv + sr * da_inv + 0xff) >> 8));
                    sg = (byte)(((2 * dg < da ? 2 * dg * sg + dg * a_inv + sg * da_inv : sada - 2 * (sa - sg) * (da - dg) + dg * a_inv + sg * da_inv + 0xff) >> 8));
                    sb = (byte)(((2 * db < da ? 2 * db * sb + db * a_inv + sb * da_inv : sada - 2 * (sa - sb) * (da - db) + db * a_inv + sb * da_inv + 0xff) >> 8));

                    dest[destIndex + 3 * i] = sr;
                    dest[destIndex + 3 * i + 1] = sg;
                    dest[destIndex + 3 * i + 2] = sb;
                }
            }
        }
    }

    /// <summary>
    /// Blends a packed ARGB color into opaque RGB destination bytes.
    /// </summary>
    internal override void UpdateEmulator(byte[] dest, int destIndex, int xoffset, int color, byte[] clips, int clipOffset)
    {
        var sa = (byte)(0xff);
        byte sr;
        byte sg;
        byte sb;
        byte da;
        byte dr;
        byte dg;
        byte db;

        var i = 0;
        for (; i < xoffset; i++)
        {
            if (clips[clipOffset + i] != 0)
            {
                // The color is unpacked again for each pixel because the clip scaling below
                // overwrites these locals.
                da = (byte)((color >> 24) & 0xff);
                dr = (byte)((color >> 16) & 0xff);
                dg = (byte)((color >> 8) & 0xff);
                db = (byte)(color & 0xff);

                if (clips[clipOffset + i] < 255)
                {
                    da = (byte)((da * clips[clipOffset + i] + 0xff) >> 8);
                    dr = (byte)((dr * clips[clipOffset + i] + 0xff) >> 8);
                    dg = (byte)((dg * clips[clipOffset + i] + 0xff) >> 8);
                    db = (byte)((db * clips[clipOffset + i] + 0xff) >> 8);
                }

                if (da != 0)
                {
                    // Three-byte RGB destination, blended with the same fixed `sa` of 255.
                    sr = dest[destIndex + 3 * i];
                    sg = dest[destIndex + 3 * i + 1];
                    sb = dest[destIndex + 3 * i + 2];

                    var a_inv = (byte)(0xff - sa);
                    var da_inv = (byte)(0xff - da);
                    var sada = da * sa;

                    sr = (byte)(((2 * dr < da ? 2 * dr * sr + dr * a_inv + sr * da_inv : sada - 2 * (sa - sr) * (da - dr) + dr * a_inv + sr * da_inv + 0xff) >> 8));
                    sg = (byte)(((2 * dg < da ? 2 * dg * sg + dg * a_inv + sg * da_inv : sada - 2 * (sa - sg) * (da - dg) + dg * a_inv + sg * da_inv + 0xff) >> 8));
                    sb = (byte)(((2 * db < da ? 2 * db * sb + db * a_inv + sb * da_inv : sada - 2 * (sa - sb) * (da - db) + db * a_inv + sb * da_inv + 0xff) >> 8));

                    dest[destIndex + 3 * i] = sr;
                    dest[destIndex + 3 * i + 1] = sg;
                    dest[destIndex + 3 * i + 2] = sb;
                }
            }
        }
    }

    /// <summary>
    /// Blends gray-alpha source bytes into opaque gray destination bytes.
    /// </summary>
    internal override void UpdateCommand(byte[] dest, int destIndex, int xoffset, byte[] cbytes, int sourceOffset, byte[] clips, int clipOffset)
    {
        // The gray destination has no alpha and counts as opaque, with `sa` fixed at 255.
        var sa = (byte)(0xff);
        byte sr;
        byte da;
        byte dr;

        var i = 0;
        for (; i < xoffset; i++)
        {
            if (clips[clipOffset + i] != 0)
            {
                // Gray-alpha source: the gray byte at `2·i` goes into `da` and the alpha byte at
                // `2·i + 1` into `dr`. Below, `dr` acts as the alpha and `da` as the channel.
                da = (byte)(cbytes[sourceOffset + 2 * i]);
                dr = (byte)(cbytes[sourceOffset + 2 * i + 1]);

                // Both incoming bytes are scaled by the clip, as in the four-channel overloads.
                if (clips[clipOffset + i] < 255)
                {
                    dr = (byte)((dr * clips[clipOffset + i] + 0xff) >> 8);
                    da = (byte)((da * clips[clipOffset + i] + 0xff) >> 8);
                }

                // Tests the incoming alpha held in `dr`, skipping pixels with no coverage.
                if (dr != 0)
                {
                    sr = dest[destIndex + i];

                    var a_inv = (byte)(0xff - sa);
                    var da_inv = (byte)(0xff - dr);
                    var sada = dr * sa;

                    // Same two-form channel formula as the RGB overloads with the roles of `da`
                    // and `dr` exchanged. With `sa` at 255 the `a_inv` term is 0, and no alpha is
                    // written.
                    sr = (byte)(((2 * da < dr ? 2 * da * sr + da * a_inv + sr * da_inv : sada - 2 * (sa - sr) * (dr - da) + da * a_inv + sr * da_inv + 0xff) >> 8));

                    // The destination is a single gray byte per pixel, indexed by `i`.
                    dest[destIndex + i] = sr;
                }
            }
        }
    }

    /// <summary>
    /// Blends a packed gray-alpha color into opaque gray destination bytes.
    /// </summary>
    internal override void UpdateCommand(byte[] dest, int destIndex, int xoffset, int color, byte[] clips, int clipOffset)
    {
        var sa = (byte)(0xff);
        byte sr;
        byte dr;
        byte cb;

        var i = 0;
        for (; i < xoffset; i++)
        {
            if (clips[clipOffset + i] != 0)
            {
                // Packed gray-alpha color: alpha in bits 8–15 goes into `dr`, gray in bits 0–7
                // into `cb`. Both are re-read each pixel because the clip scaling overwrites them.
                dr = (byte)((color >> 8) & 0xff);
                cb = (byte)(color & 0xff);

                if (clips[clipOffset + i] < 255)
                {
                    dr = (byte)((dr * clips[clipOffset + i] + 0xff) >> 8);
                    cb = (byte)((cb * clips[clipOffset + i] + 0xff) >> 8);
                }

                if (dr != 0)
                {
                    sr = dest[destIndex + i];

                    var da_inv = (byte)(0xff - dr);
                    var sada = dr * sa;

                    // `0xff − sa` is written inline and is 0, so only the product term and
                    // `sr·da_inv` contribute. With clip 255, alpha 255 and gray `cb` 50 over a
                    // destination of 100: 100 < 255 selects `2·50·100 = 10000`, and `>> 8` gives
                    // 39.
                    sr = (byte)(((2 * cb < dr ? 2 * cb * sr + cb * (0xff - sa) + sr * da_inv : sada - 2 * (sa - sr) * (dr - cb) + cb * (0xff - sa) + sr * da_inv + 0xff) >> 8));

                    dest[destIndex + i] = sr;
                }
            }
        }
    }
}
