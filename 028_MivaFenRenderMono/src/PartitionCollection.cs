/*
 * Blends rows of pixels with the difference rule on premultiplied alpha: each channel becomes S +
 * D − 2·min(S·Da, D·Sa)/255, and alpha becomes Sa + Da − Sa·Da/255. Only the packed-ARGB-int and
 * four-byte R,G,B,A layouts are overridden, each with a source row or one solid colour. The
 * three-byte and gray layouts fall through to LineTable, where all but the solid-colour
 * JoinCommand throw NotSupportedException; that one returns without changing the row. Coverage
 * handling, the skips and the (x + 255) >> 8 division match ConnectionStack's darken blend.
 */
namespace MivaFen.Render.Mono
{
    using System;

    // Difference blend mode with premultiplied alpha.
    internal class PartitionCollection : LineTable
    {
        /// <summary>
        /// Source and destination are packed ARGB ints indexed by the same i. The mask supplies one
        /// coverage byte per pixel, and a zero byte leaves that pixel untouched.
        /// </summary>
        internal override void BuildFile(int[] dest, int destOffset, int count, int[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            byte sa;
            byte sr;
            byte sg;
            byte sb;

            byte da;
            byte dr;
            byte dg;
            byte db;

            for (int i = 0; i < count; ++i)
            {
                byte coverage = mask[maskOffset + i];
                if (coverage == 0)
                {
                    continue;
                }

                // source color
                int sc = src[srcOffset + i];
                // Masking after each shift drops the sign bits copied in when the top byte is 128
                // or more.
                sa = (byte)((sc >> 24) & 0xff);
                sr = (byte)((sc >> 16) & 0xff);
                sg = (byte)((sc >> 8) & 0xff);
                sb = (byte)(sc & 0xff);

                // Coverage scales all four premultiplied components alike, so colour stays within
                // alpha. Coverage 255 would change nothing, so it is skipped.
                if (coverage < 255)
                {
                    sr = (byte)((sr * coverage + 0xff) >> 8);
                    sg = (byte)((sg * coverage + 0xff) >> 8);
                    sb = (byte)((sb * coverage + 0xff) >> 8);
                    sa = (byte)((sa * coverage + 0xff) >> 8);
                }

                // Under this rule a premultiplied zero-alpha source leaves the destination
                // unchanged, so the pixel is skipped.
                if (sa == 0)
                {
                    continue;
                }

                // destination color
                int dc = dest[destOffset + i];
                da = (byte)((dc >> 24) & 0xff);
                dr = (byte)((dc >> 16) & 0xff);
                dg = (byte)((dc >> 8) & 0xff);
                db = (byte)(dc & 0xff);

                // final color
                dr = (byte)(sr + dr - ((2 * System.Math.Min(sr * da, dr * sa) + 0xff) >> 8));
                // Like red before it, each channel is S + D minus twice the smaller alpha-weighted
                // product over 255. For example, opaque sg = 200 and dg = 50 give min(51000,
                // 12750) = 12750, then (25500 + 255) >> 8 = 100, and 200 + 50 − 100 = 150.
                dg = (byte)(sg + dg - ((2 * System.Math.Min(sg * da, dg * sa) + 0xff) >> 8));
                db = (byte)(sb + db - ((2 * System.Math.Min(sb * da, db * sa) + 0xff) >> 8));

                // final alpha
                da = (byte)(sa + da - ((sa * da + 0xff) >> 8));

                // The alpha above is the union; da = 0 under sa = 200 gives 200 + 0 − 0 = 200. A
                // high alpha makes this int negative, which is only the packed bit pattern.
                dest[destOffset + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
            }
        }

        /// <summary>
        /// Every pixel takes the same packed ARGB colour and only coverage varies. The colour is
        /// unpacked again per pixel because scaling overwrites the locals.
        /// </summary>
        internal override void BuildFile(int[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte sa;
            byte sr;
            byte sg;
            byte sb;

            byte da;
            byte dr;
            byte dg;
            byte db;

            for (int i = 0; i < count; ++i)
            {
                byte coverage = mask[maskOffset + i];
                if (coverage == 0)
                {
                    continue;
                }

                // source color
                sa = (byte)((color >> 24) & 0xff);
                sr = (byte)((color >> 16) & 0xff);
                sg = (byte)((color >> 8) & 0xff);
                sb = (byte)(color & 0xff);

                if (coverage < 255)
                {
                    sr = (byte)((sr * coverage + 0xff) >> 8);
                    sg = (byte)((sg * coverage + 0xff) >> 8);
                    sb = (byte)((sb * coverage + 0xff) >> 8);
                    sa = (byte)((sa * coverage + 0xff) >> 8);
                }

                if (sa == 0)
                {
                    continue;
                }

                // destination color
                int dc = dest[destOffset + i];
                da = (byte)((dc >> 24) & 0xff);
                dr = (byte)((dc >> 16) & 0xff);
                dg = (byte)((dc >> 8) & 0xff);
                db = (byte)(dc & 0xff);

                // final color
                dr = (byte)(sr + dr - ((2 * System.Math.Min(sr * da, dr * sa) + 0xff) >> 8));
                dg = (byte)(sg + dg - ((2 * System.Math.Min(sg * da, dg * sa) + 0xff) >> 8));
                db = (byte)(sb + db - ((2 * System.Math.Min(sb * da, db * sa) + 0xff) >> 8));

                // final alpha
                da = (byte)(sa + da - ((sa * da + 0xff) >> 8));

                dest[destOffset + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
            }
        }

        /// <summary>
        /// Both arrays hold four bytes per pixel in R, G, B, A order. Pixel i starts at offset +
        /// 4·i, while its coverage byte is at maskOffset + i.
        /// </summary>
        internal override void BuildFile(byte[] dest, int destOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            byte sa;
            byte sr;
            byte sg;
            byte sb;

            byte da;
            byte dr;
            byte dg;
            byte db;

            for (int i = 0; i < count; ++i)
            {
                byte coverage = mask[maskOffset + i];
                if (coverage == 0)
                {
                    continue;
                }

                // source color
                int sp = srcOffset + 4 * i;
                sr = src[sp];
                sg = src[sp + 1];
                sb = src[sp + 2];
                sa = src[sp + 3];

                if (coverage < 255)
                {
                    sr = (byte)((sr * coverage + 0xff) >> 8);
                    sg = (byte)((sg * coverage + 0xff) >> 8);
                    sb = (byte)((sb * coverage + 0xff) >> 8);
                    sa = (byte)((sa * coverage + 0xff) >> 8);
                }

                if (sa == 0)
                {
                    continue;
                }

                // destination color
                int dp = destOffset + 4 * i;
                dr = dest[dp];
                dg = dest[dp + 1];
                db = dest[dp + 2];
                da = dest[dp + 3];

                // final color
                dr = (byte)(sr + dr - ((2 * System.Math.Min(sr * da, dr * sa) + 0xff) >> 8));
                dg = (byte)(sg + dg - ((2 * System.Math.Min(sg * da, dg * sa) + 0xff) >> 8));
                db = (byte)(sb + db - ((2 * System.Math.Min(sb * da, db * sa) + 0xff) >> 8));

                // final alpha
                da = (byte)(sa + da - ((sa * da + 0xff) >> 8));

                // The blended pixel is written back in the same R, G, B, A byte order it was read
                // in.
                dest[dp] = dr;
                dest[dp + 1] = dg;
                dest[dp + 2] = db;
                dest[dp + 3] = da;
            }
        }

        /// <summary>
        /// The solid colour is packed ARGB while the destination bytes are R, G, B, A; the shifts
        /// unpack it into the order used for writing.
        /// </summary>
        internal override void BuildFile(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte sa;
            byte sr;
            byte sg;
            byte sb;

            byte da;
            byte dr;
            byte dg;
            byte db;

            for (int i = 0; i < count; ++i)
            {
                byte coverage = mask[maskOffset + i];
                if (coverage == 0)
                {
                    continue;
                }

                // source color
                sa = (byte)((color >> 24) & 0xff);
                sr = (byte)((color >> 16) & 0xff);
                sg = (byte)((color >> 8) & 0xff);
                sb = (byte)(color & 0xff);

                if (coverage < 255)
                {
                    sr = (byte)((sr * coverage + 0xff) >> 8);
                    sg = (byte)((sg * coverage + 0xff) >> 8);
                    sb = (byte)((sb * coverage + 0xff) >> 8);
                    sa = (byte)((sa * coverage + 0xff) >> 8);
                }

                if (sa == 0)
                {
                    continue;
                }

                // destination color
                int dp = destOffset + 4 * i;
                dr = dest[dp];
                dg = dest[dp + 1];
                db = dest[dp + 2];
                da = dest[dp + 3];

                // final color
                dr = (byte)(sr + dr - ((2 * System.Math.Min(sr * da, dr * sa) + 0xff) >> 8));
                dg = (byte)(sg + dg - ((2 * System.Math.Min(sg * da, dg * sa) + 0xff) >> 8));
                db = (byte)(sb + db - ((2 * System.Math.Min(sb * da, db * sa) + 0xff) >> 8));

                // final alpha
                da = (byte)(sa + da - ((sa * da + 0xff) >> 8));

                // All four bytes are written. Because the alpha union is never below da, a covered
                // pixel's alpha never decreases.
                dest[dp] = dr;
                dest[dp + 1] = dg;
                dest[dp + 2] = db;
                dest[dp + 3] = da;
            }
        }
    }
}
