/*
 * Blends either a source image or a single colour into a destination pixel buffer in place, using
 * the hard-light formula on premultiplied 8-bit channels. Each pixel is weighted by one byte of a
 * coverage mask. ReduceDomain handles destinations that carry alpha (packed ARGB ints or R, G, B,
 * A byte quads). NavigateMethod handles three-byte RGB destinations treated as opaque, and
 * QuoteMethod handles one-byte gray destinations. Each group has one overload that reads a source
 * span and one that takes a packed colour int. Every method walks lastLog pixels from the given
 * offsets, skips zero coverage, scales the source by partial coverage and skips a fully
 * transparent result.
 */
using MivaFen.Rendering.Common.Pixels;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Keeps no fields. Each override reads and writes only the arrays passed to it, with 255
    /// standing for full alpha and full coverage.
    /// </summary>
    internal class ToolboxResolver:AspectSerializer
    {

        public ToolboxResolver()
            : base()
        {

        }

        /// <summary>
        /// Blends a span of packed ARGB source ints into packed ARGB destination ints.
        /// generatorCollection and previousColor are the destination array and start, lastLog is
        /// the pixel count, urlLength and rootFilter are the source array and start, and
        /// childCategory and categoryMap are the mask and its start. A count of zero or less leaves
        /// the destination untouched.
        /// </summary>
        internal override void ReduceDomain(int[] generatorCollection, int previousColor, int lastLog, int[] urlLength, int rootFilter, byte[] childCategory, int categoryMap)
        {
            byte sa, sr, sg, sb;
            byte da, dr, dg, db;
            byte invDa;
            uint cap;
            // Pixel i uses destination previousColor+i, source rootFilter+i and mask
            // categoryMap+i. Every array must hold lastLog entries past its offset, or an
            // IndexOutOfRangeException ends the run with the earlier pixels already written.
            for (int i = 0; i < lastLog; i++)
            {
                cap = (uint)childCategory[categoryMap + i];

                // Zero coverage leaves the destination pixel exactly as it was.
                if (cap != 0)
                {
                    // Alpha sits in bits 24-31, followed by red, green and blue in descending
                    // bytes.
                    sa = (byte)((urlLength[rootFilter + i] >> 24) & 0xff);
                    sr = (byte)((urlLength[rootFilter + i] >> 16) & 0xff);
                    sg = (byte)((urlLength[rootFilter + i] >> 8) & 0xff);
                    sb = (byte)(urlLength[rootFilter + i] & 0xff);

                    // Full coverage (255) uses the source unchanged. Anything lower scales all
                    // four channels alike, which keeps them premultiplied.
                    if (cap < 255)
                    {
                        // (x*cap+255)>>8 approximates x*cap/255. For example, sa=200 with cap=128
                        // gives (25600+255)>>8 = 100.
                        sa = (byte)((sa * cap + 255) >> 8);
                        sr = (byte)((sr * cap + 255) >> 8);
                        sg = (byte)((sg * cap + 255) >> 8);
                        sb = (byte)((sb * cap + 255) >> 8);
                    }

                    // A source whose alpha is zero after coverage scaling would not change the
                    // destination, so the read and blend are skipped.
                    if (sa != 0)
                    {
                        da = (byte)((generatorCollection[previousColor + i] >> 24) & 0xff);
                        dr = (byte)((generatorCollection[previousColor + i] >> 16) & 0xff);
                        dg = (byte)((generatorCollection[previousColor + i] >> 8) & 0xff);
                        db = (byte)(generatorCollection[previousColor + i] & 0xff);

                        // invDa and invSa are 255-da and 255-sa, the 8-bit forms of 1-Da and 1-Sa
                        // in the blend below.
                        invDa = (byte)(0xff - da);
                        var invSa = (byte)(0xff - sa);

                        // Sa*Da is the first term of the second branch and is shared by all three
                        // channels.
                        int multiplied = sa * da;

                        // The branch is chosen by the source. If 2*Sc < Sa the result is 2*Sc*Dc +
                        // Sc*(1-Da) + Dc*(1-Sa), otherwise Sa*Da - 2*(Da-Dc)*(Sa-Sc) + Sc*(1-Da) +
                        // Dc*(1-Sa); the sum is divided by 256. For example, sr=50, sa=200,
                        // dr=100, da=255 gives 10000+0+5500 = 15500, and >>8 yields 60. With
                        // sr=150 the second branch runs: 51000-15500+0+5500+255 = 41255, and >>8
                        // yields 161.
                        dr = (byte)(((2 * sr < sa) ? 2 * sr * dr + sr * invDa + dr * invSa : multiplied - 2 * (da - dr) * (sa - sr) + sr * invDa + dr * invSa + 255) >> 8);
                        dg = (byte)(((2 * sg < sa) ? 2 * sg * dg + sg * invDa + dg * invSa : multiplied - 2 * (da - dg) * (sa - sg) + sg * invDa + dg * invSa + 255) >> 8);
                        db = (byte)(((2 * sb < sa) ? 2 * sb * db + sb * invDa + db * invSa : multiplied - 2 * (da - db) * (sa - sb) + sb * invDa + db * invSa + 255) >> 8);

                        // Result alpha is Sa + Da - Sa*Da, as in source-over. For example,
                        // sa=da=128 gives 128+128-64 = 192.
                        da = (byte)(sa + da - ((sa * da + 255) >> 8));

                        // An alpha of 128 or more makes the int negative. Unpacking still works,
                        // because each shifted value is masked with 0xff.
                        generatorCollection[previousColor + i] = ((int)da << 24) + ((int)dr << 16) + ((int)dg << 8) + (int)db;
                    }
                }
            }
        }

        /// <summary>
        /// Same blend as the span overload, but the source is one packed ARGB colour (urlLength),
        /// applied under each mask byte rootFilter[childCategory+i] to destination ints starting at
        /// previousColor.
        /// </summary>
        internal override void ReduceDomain(int[] generatorCollection, int previousColor, int lastLog, int urlLength, byte[] rootFilter, int childCategory)
        {
            byte sa, sr, sg, sb;
            byte da, dr, dg, db;
            byte invDa;
            uint cap;
            for (int i = 0; i < lastLog; i++)
            {
                // Only the mask has a per-pixel index; the colour is the same for every pixel.
                cap = (uint)rootFilter[childCategory + i];

                if (cap != 0)
                {
                    // The colour is unpacked again for every pixel because partial coverage
                    // overwrites sa..sb with scaled values. Hoisting this out of the loop would
                    // carry one pixel's scaling into the next.
                    sa = (byte)((urlLength >> 24) & 0xff);
                    sr = (byte)((urlLength >> 16) & 0xff);
                    sg = (byte)((urlLength >> 8) & 0xff);
                    sb = (byte)(urlLength & 0xff);

                    if (cap < 255)
                    {
                        sa = (byte)((sa * cap + 255) >> 8);
                        sr = (byte)((sr * cap + 255) >> 8);
                        sg = (byte)((sg * cap + 255) >> 8);
                        sb = (byte)((sb * cap + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        da = (byte)((generatorCollection[previousColor + i] >> 24) & 0xff);
                        dr = (byte)((generatorCollection[previousColor + i] >> 16) & 0xff);
                        dg = (byte)((generatorCollection[previousColor + i] >> 8) & 0xff);
                        db = (byte)(generatorCollection[previousColor + i] & 0xff);

                        invDa = (byte)(0xff - da);
                        var invSa = (byte)(0xff - sa);

                        int multiplied = sa * da;

                        dr = (byte)(((2 * sr < sa) ? 2 * sr * dr + sr * invDa + dr * invSa : multiplied - 2 * (da - dr) * (sa - sr) + sr * invDa + dr * invSa + 255) >> 8);
                        dg = (byte)(((2 * sg < sa) ? 2 * sg * dg + sg * invDa + dg * invSa : multiplied - 2 * (da - dg) * (sa - sg) + sg * invDa + dg * invSa + 255) >> 8);
                        db = (byte)(((2 * sb < sa) ? 2 * sb * db + sb * invDa + db * invSa : multiplied - 2 * (da - db) * (sa - sb) + sb * invDa + db * invSa + 255) >> 8);

                        da = (byte)(sa + da - ((sa * da + 255) >> 8));

                        generatorCollection[previousColor + i] = ((int)da << 24) + ((int)dr << 16) + ((int)dg << 8) + (int)db;
                    }
                }
            }
        }

        /// <summary>
        /// Byte variant: destination and source each store four bytes per pixel in R, G, B, A
        /// order. Pixel i therefore starts at offset + 4*i, while its mask byte stays at
        /// categoryMap + i.
        /// </summary>
        internal override void ReduceDomain(byte[] generatorCollection, int previousColor, int lastLog, byte[] urlLength, int rootFilter, byte[] childCategory, int categoryMap)
        {
            byte sa, sr, sg, sb;
            byte da, dr, dg, db;
            byte invDa;
            uint cap;
            for (int i = 0; i < lastLog; i++)
            {
                cap = (uint)childCategory[categoryMap + i];

                if (cap != 0)
                {
                    // Alpha is the fourth byte here, not the top byte as in the int layout.
                    sr = urlLength[rootFilter + 4 * i];
                    sg = urlLength[rootFilter + 4 * i + 1];
                    sb = urlLength[rootFilter + 4 * i + 2];
                    sa = urlLength[rootFilter + 4 * i + 3];

                    if (cap < 255)
                    {
                        sa = (byte)((sa * cap + 255) >> 8);
                        sr = (byte)((sr * cap + 255) >> 8);
                        sg = (byte)((sg * cap + 255) >> 8);
                        sb = (byte)((sb * cap + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        // The destination uses the same R, G, B, A order as the source.
                        dr = generatorCollection[previousColor + 4 * i];
                        dg = generatorCollection[previousColor + 4 * i + 1];
                        db = generatorCollection[previousColor + 4 * i + 2];
                        da = generatorCollection[previousColor + 4 * i + 3];

                        invDa = (byte)(0xff - da);
                        var invSa = (byte)(0xff - sa);
                        int multiplied = sa * da;

                        dr = (byte)(((2 * sr < sa) ? 2 * sr * dr + sr * invDa + dr * invSa : multiplied - 2 * (da - dr) * (sa - sr) + sr * invDa + dr * invSa + 255) >> 8);
                        dg = (byte)(((2 * sg < sa) ? 2 * sg * dg + sg * invDa + dg * invSa : multiplied - 2 * (da - dg) * (sa - sg) + sg * invDa + dg * invSa + 255) >> 8);
                        db = (byte)(((2 * sb < sa) ? 2 * sb * db + sb * invDa + db * invSa : multiplied - 2 * (da - db) * (sa - sb) + sb * invDa + db * invSa + 255) >> 8);

                        da = (byte)(sa + da - ((sa * da + 255) >> 8));

                        // Writes back in the order it was read, including the new alpha.
                        generatorCollection[previousColor + 4 * i] = dr;
                        generatorCollection[previousColor + 4 * i + 1] = dg;
                        generatorCollection[previousColor + 4 * i + 2] = db;
                        generatorCollection[previousColor + 4 * i + 3] = da;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour form of the byte blend. urlLength is a packed ARGB int, as in the int
        /// overloads, but results go to four-byte R, G, B, A destination pixels.
        /// </summary>
        internal override void ReduceDomain(byte[] generatorCollection, int previousColor, int lastLog, int urlLength, byte[] rootFilter, int childCategory)
        {
            byte sa, sr, sg, sb;
            byte da, dr, dg, db;
            byte invDa;
            uint cap;
            for (int i = 0; i < lastLog; i++)
            {
                cap = (uint)rootFilter[childCategory + i];

                if (cap != 0)
                {
                    // The int keeps ARGB order even though the destination bytes are R, G, B, A,
                    // so each channel is extracted by shift and placed in its own byte.
                    sa = (byte)((urlLength >> 24) & 0xff);
                    sr = (byte)((urlLength >> 16) & 0xff);
                    sg = (byte)((urlLength >> 8) & 0xff);
                    sb = (byte)(urlLength & 0xff);

                    if (cap < 255)
                    {
                        sa = (byte)((sa * cap + 255) >> 8);
                        sr = (byte)((sr * cap + 255) >> 8);
                        sg = (byte)((sg * cap + 255) >> 8);
                        sb = (byte)((sb * cap + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        dr = generatorCollection[previousColor + 4 * i];
                        dg = generatorCollection[previousColor + 4 * i + 1];
                        db = generatorCollection[previousColor + 4 * i + 2];
                        da = generatorCollection[previousColor + 4 * i + 3];

                        invDa = (byte)(0xff - da);
                        var invSa = (byte)(0xff - sa);

                        int multiplied = sa * da;

                        dr = (byte)(((2 * sr < sa) ? 2 * sr * dr + sr * invDa + dr * invSa : multiplied - 2 * (da - dr) * (sa - sr) + sr * invDa + dr * invSa + 255) >> 8);
                        dg = (byte)(((2 * sg < sa) ? 2 * sg * dg + sg * invDa + dg * invSa : multiplied - 2 * (da - dg) * (sa - sg) + sg * invDa + dg * invSa + 255) >> 8);
                        db = (byte)(((2 * sb < sa) ? 2 * sb * db + sb * invDa + db * invSa : multiplied - 2 * (da - db) * (sa - sb) + sb * invDa + db * invSa + 255) >> 8);

                        da = (byte)(sa + da - ((sa * da + 255) >> 8));

                        generatorCollection[previousColor + 4 * i] = dr;
                        generatorCollection[previousColor + 4 * i + 1] = dg;
                        generatorCollection[previousColor + 4 * i + 2] = db;
                        generatorCollection[previousColor + 4 * i + 3] = da;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a four-byte R, G, B, A source into a destination of three bytes per pixel with no
        /// alpha byte, so the two arrays advance at different strides.
        /// </summary>
        internal override void NavigateMethod(byte[] generatorCollection, int previousColor, int lastLog, byte[] urlLength, int rootFilter, byte[] childCategory, int categoryMap)
        {
            // The destination counts as opaque. Since da stays 255, invDa is 0 and the Sc*(1-Da)
            // term drops out.
            byte da = (byte)(0xff);
            byte sa, sr, sg, sb;
            byte dr, dg, db;

            byte invDa;
            uint cap;
            for (int i = 0; i < lastLog; i++)
            {
                cap = (uint)childCategory[categoryMap + i];

                if (cap != 0)
                {
                    sr = urlLength[rootFilter + 4 * i];
                    sg = urlLength[rootFilter + 4 * i + 1];
                    sb = urlLength[rootFilter + 4 * i + 2];
                    sa = urlLength[rootFilter + 4 * i + 3];

                    if (cap < 255)
                    {
                        sa = (byte)((sa * cap + 255) >> 8);
                        sr = (byte)((sr * cap + 255) >> 8);
                        sg = (byte)((sg * cap + 255) >> 8);
                        sb = (byte)((sb * cap + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        // The stride is 3*i because the destination has no fourth byte to read or
                        // store.
                        dr = generatorCollection[previousColor + 3 * i];
                        dg = generatorCollection[previousColor + 3 * i + 1];
                        db = generatorCollection[previousColor + 3 * i + 2];

                        // Because da is fixed, invDa is 0 on every pixel.
                        invDa = (byte)(0xff - da);
                        var invSa = (byte)(0xff - sa);

                        int multiplied = sa * da;

                        dr = (byte)(((2 * sr < sa) ? 2 * sr * dr + sr * invDa + dr * invSa : multiplied - 2 * (da - dr) * (sa - sr) + sr * invDa + dr * invSa + 255) >> 8);
                        dg = (byte)(((2 * sg < sa) ? 2 * sg * dg + sg * invDa + dg * invSa : multiplied - 2 * (da - dg) * (sa - sg) + sg * invDa + dg * invSa + 255) >> 8);
                        db = (byte)(((2 * sb < sa) ? 2 * sb * db + sb * invDa + db * invSa : multiplied - 2 * (da - db) * (sa - sb) + sb * invDa + db * invSa + 255) >> 8);

                        // Only colour is stored. No result alpha is computed, since the
                        // destination has nowhere to keep it.
                        generatorCollection[previousColor + 3 * i] = dr;
                        generatorCollection[previousColor + 3 * i + 1] = dg;
                        generatorCollection[previousColor + 3 * i + 2] = db;

                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour form of the RGB blend: urlLength is a packed ARGB int, mask bytes sit at
        /// childCategory+i and destination triples at previousColor+3*i.
        /// </summary>
        internal override void NavigateMethod(byte[] generatorCollection, int previousColor, int lastLog, int urlLength, byte[] rootFilter, int childCategory)
        {
            byte da = (byte)(0xff);
            byte sa, sr, sg, sb;
            byte dr, dg, db;

            byte invDa;
            uint cap;
            for (int i = 0; i < lastLog; i++)
            {
                cap = (uint)rootFilter[childCategory + i];

                if (cap != 0)
                {
                    // Same ARGB unpacking as the int overloads. Source alpha is still needed for
                    // the blend even though the destination stores none.
                    sa = (byte)((urlLength >> 24) & 0xff);
                    sr = (byte)((urlLength >> 16) & 0xff);
                    sg = (byte)((urlLength >> 8) & 0xff);
                    sb = (byte)(urlLength & 0xff);

                    if (cap < 255)
                    {
                        sa = (byte)((sa * cap + 255) >> 8);
                        sr = (byte)((sr * cap + 255) >> 8);
                        sg = (byte)((sg * cap + 255) >> 8);
                        sb = (byte)((sb * cap + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        dr = generatorCollection[previousColor + 3 * i];
                        dg = generatorCollection[previousColor + 3 * i + 1];
                        db = generatorCollection[previousColor + 3 * i + 2];

                        invDa = (byte)(0xff - da);
                        var invSa = (byte)(0xff - sa);

                        int multiplied = sa * da;

                        dr = (byte)(((2 * sr < sa) ? 2 * sr * dr + sr * invDa + dr * invSa : multiplied - 2 * (da - dr) * (sa - sr) + sr * invDa + dr * invSa + 255) >> 8);
                        dg = (byte)(((2 * sg < sa) ? 2 * sg * dg + sg * invDa + dg * invSa : multiplied - 2 * (da - dg) * (sa - sg) + sg * invDa + dg * invSa + 255) >> 8);
                        db = (byte)(((2 * sb < sa) ? 2 * sb * db + sb * invDa + db * invSa : multiplied - 2 * (da - db) * (sa - sb) + sb * invDa + db * invSa + 255) >> 8);

                        generatorCollection[previousColor + 3 * i] = dr;
                        generatorCollection[previousColor + 3 * i + 1] = dg;
                        generatorCollection[previousColor + 3 * i + 2] = db;

                    }
                }
            }
        }

        /// <summary>
        /// Gray variant. The source holds two bytes per pixel, gray then alpha, and the destination
        /// one gray byte per pixel, treated as opaque with da fixed at 255 as in the RGB case.
        /// </summary>
        internal override void QuoteMethod(byte[] generatorCollection, int previousColor, int lastLog, byte[] urlLength, int rootFilter, byte[] childCategory, int categoryMap)
        {
            byte da = (byte)(0xff);
            byte sa, sr;

            byte dr;

            byte invDa;
            uint cap;
            for (int i = 0; i < lastLog; i++)
            {
                cap = (uint)childCategory[categoryMap + i];

                if (cap != 0)
                {
                    // The source advances by 2*i for its gray and alpha pair, while the
                    // destination and mask both advance by one.
                    sr = urlLength[rootFilter + 2 * i];
                    sa = urlLength[rootFilter + 2 * i + 1];

                    if (cap < 255)
                    {
                        sa = (byte)((sa * cap + 255) >> 8);
                        sr = (byte)((sr * cap + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        dr = generatorCollection[previousColor + i];

                        invDa = (byte)(0xff - da);
                        var invSa = (byte)(0xff - sa);

                        int multiplied = sa * da;

                        // The single channel goes through the same hard-light expression. With da
                        // at 255, invDa is 0, so sr*invDa contributes nothing.
                        dr = (byte)(((2 * sr < sa) ? 2 * sr * dr + sr * invDa + dr * invSa : multiplied - 2 * (da - dr) * (sa - sr) + sr * invDa + dr * invSa + 255) >> 8);

                        generatorCollection[previousColor + i] = dr;


                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour gray form. urlLength packs alpha in bits 8-15 and gray in bits 0-7, unlike
        /// the ARGB layout the other colour overloads read.
        /// </summary>
        internal override void QuoteMethod(byte[] generatorCollection, int previousColor, int lastLog, int urlLength, byte[] rootFilter, int childCategory)
        {
            byte da = (byte)(0xff);
            byte sa, sr;

            byte dr;

            byte invDa;
            uint cap;
            for (int i = 0; i < lastLog; i++)
            {
                cap = (uint)rootFilter[childCategory + i];

                if (cap != 0)
                {
                    // Only the low 16 bits are read, with alpha above gray; any higher bits are
                    // ignored.
                    sa = (byte)((urlLength >> 8) & 0xff);
                    sr = (byte)(urlLength & 0xff);

                    if (cap < 255)
                    {
                        sa = (byte)((sa * cap + 255) >> 8);
                        sr = (byte)((sr * cap + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        dr = generatorCollection[previousColor + i];

                        invDa = (byte)(0xff - da);
                        var invSa = (byte)(0xff - sa);

                        int multiplied = sa * da;

                        // Same one-channel blend as the span overload. For example, sr=50, sa=200,
                        // dr=100 gives (10000+0+5500)>>8 = 60.
                        dr = (byte)(((2 * sr < sa) ? 2 * sr * dr + sr * invDa + dr * invSa : multiplied - 2 * (da - dr) * (sa - sr) + sr * invDa + dr * invSa + 255) >> 8);

                        // The gray byte is overwritten in place, and no alpha is stored.
                        generatorCollection[previousColor + i] = dr;
                    }
                }
            }
        }

    }
}
