/*
 * Blends source pixels into destination pixels in place, one pixel per loop step, under a
 * per-pixel coverage mask. The overloads differ only in pixel layout: packed 32-bit ARGB ints,
 * 4-byte RGBA, 3-byte RGB with an opaque destination, 1-byte gray, and 2-byte gray with alpha. The
 * source is either a parallel array or one packed color. Every overload scales source alpha by the
 * mask and skips pixels whose mask or scaled alpha is zero. It then applies a color-burn formula
 * per channel on a two-byte product scale and shifts the result back to a byte.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Each override takes the destination with a start offset, a pixel count, the source (array
    /// plus offset, or one color), and a mask with one byte per pixel. The mask index advances by
    /// one per pixel, while pixel data advances by the layout's width.
    /// </summary>
    internal class AddinEventArgs : ProcessHelper
    {
        /// <summary>
        /// Creates new instance of the <see cref="AddinEventArgs"/> class.
        /// </summary>
        public AddinEventArgs() : base() { }

        /// <summary>
        /// Packed-int overload: each int holds alpha in bits 24-31, red in 16-23, green in 8-15 and
        /// blue in 0-7, and source and destination advance one int per pixel.
        /// </summary>
        internal override void ResolveVector(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte sa, sr, sg, sb, da, dr, dg, db;
            for (int i = 0; i < count; i++)
            {
                // A zero mask byte leaves the destination pixel untouched without reading the
                // source.
                if (mask[maskOffset + i] == 0)
                    continue;
                sa = (byte)((source[sourceOffset + i] >> 24) & 0xFF);
                sr = (byte)((source[sourceOffset + i] >> 16) & 0xFF);
                sg = (byte)((source[sourceOffset + i] >> 8) & 0xFF);
                sb = (byte)((source[sourceOffset + i] >> 0) & 0xFF);

                // Coverage scales source alpha as (sa*m + 255) >> 8; for sa = 255 and m = 128 that
                // is 32895 >> 8 = 128. At m = 255 the formula would return sa unchanged, so the
                // test only saves work. The result is zero only if sa itself is zero, because any
                // nonzero product plus 255 reaches 256.
                if (mask[maskOffset + i] < 0xff)
                    sa = (byte)((sa * mask[maskOffset + i] + 0xff) >> 0x8);

                // A fully transparent source would leave the destination unchanged, so the pixel
                // is skipped before the destination is read.
                if (sa == 0)
                    continue;

                da = (byte)((destination[destinationOffset + i] >> 24) & 0xFF);
                dr = (byte)((destination[destinationOffset + i] >> 16) & 0xFF);
                dg = (byte)((destination[destinationOffset + i] >> 8) & 0xFF);
                db = (byte)((destination[destinationOffset + i] >> 0) & 0xFF);

                // p1 and p2 are the complements 255 - da and 255 - sa. p3..p5 are destination
                // channels times source alpha, p6..p8 are source channels times destination alpha,
                // and p9 is sa*da, all on the 0..65025 scale that the final shift by 8 brings back
                // to bytes.
                var p1 = (byte)(0xFF - da);
                var p2 = (byte)(0xFF - sa);
                var p3 = dr * sa;
                var p4 = dg * sa;
                var p5 = db * sa;
                var p6 = sr * da;
                var p7 = sg * da;
                var p8 = sb * da;
                var p9 = sa * da;
                // When s*da + d*sa <= sa*da, or the source channel is 0 (which keeps the division
                // off zero), the channel is s*(255 - da) + d*(255 - sa). Otherwise sa*(s*da + d*sa
                // - sa*da)/s is added to that sum, plus 255 for rounding, and clamped to 0xffff.
                // Opaque example: s = 128, d = 200 gives 83640 > 65025, then 255*18615/128 =
                // 37084, plus 255 is 37339, and >> 8 gives 145. With s = 50, d = 100 the first
                // branch gives 0.
                dr = (byte)(((sr == 0 || p6 + p3 <= p9) ? sr * p1 + dr * p2 : System.Math.Min(sa * (p6 + p3 - p9) / sr + sr * p1 + dr * p2 + 0xFF, 0xffff)) >> 8);
                dg = (byte)(((sg == 0 || p7 + p4 <= p9) ? sg * p1 + dg * p2 : System.Math.Min(sa * (p7 + p4 - p9) / sg + sg * p1 + dg * p2 + 0xFF, 0xffff)) >> 8);
                db = (byte)(((sb == 0 || p8 + p5 <= p9) ? sb * p1 + db * p2 : System.Math.Min(sa * (p8 + p5 - p9) / sb + sb * p1 + db * p2 + 0xFF, 0xffff)) >> 8);
                // Result alpha is sa + da - sa*da/256 with rounding; for sa = da = 128, (16384 +
                // 255) >> 8 = 64, so the alpha becomes 128 + 128 - 64 = 192.
                da = (byte)(sa + da - ((sa * da + 0xff) >> 8));
                destination[destinationOffset + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
            }
        }

        /// <summary>
        /// Single-color overload: color is packed like the source ints above, and its red, green
        /// and blue are read once before the loop because they do not change per pixel.
        /// </summary>
        internal override void ResolveVector(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {

            byte sa, da, dr, dg, db;
            var sr1 = (byte)((color >> 16) & 0xFF);
            var sg1 = (byte)((color >> 8) & 0xFF);
            var sb1 = (byte)((color >> 0) & 0xFF);
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0)
                    continue;
                // Alpha is re-read from color on every pixel because the mask step below
                // overwrites sa.
                sa = (byte)((color >> 24) & 0xFF);

                if (mask[maskOffset + i] < 0xff)
                    sa = (byte)((sa * mask[maskOffset + i] + 0xff) >> 0x8);

                if (sa == 0)
                    continue;

                da = (byte)((destination[destinationOffset + i] >> 24) & 0xFF);
                dr = (byte)((destination[destinationOffset + i] >> 16) & 0xFF);
                dg = (byte)((destination[destinationOffset + i] >> 8) & 0xFF);
                db = (byte)((destination[destinationOffset + i] >> 0) & 0xFF);

                var p1 = (byte)(0xFF - da);
                var p2 = (byte)(0xFF - sa);
                var p3 = dr * sa;
                var p4 = dg * sa;
                var p5 = db * sa;
                var p6 = sr1 * da;
                var p7 = sg1 * da;
                var p8 = sb1 * da;
                var p9 = sa * da;

                dr =
                    (byte)
                        (((sr1 == 0 || p6 + p3 <= p9)
                            ? sr1 * p1 + dr * p2
                            : System.Math.Min(sa * (p6 + p3 - p9) / sr1 + sr1 * p1 + dr * p2 + 0xFF, 0xffff)) >> 8);
                dg =
                    (byte)
                        (((sg1 == 0 || p7 + p4 <= p9)
                            ? sg1 * p1 + dg * p2
                            : System.Math.Min(sa * (p7 + p4 - p9) / sg1 + sg1 * p1 + dg * p2 + 0xFF, 0xffff)) >> 8);
                db =
                    (byte)
                        (((sb1 == 0 || p8 + p5 <= p9)
                            ? sb1 * p1 + db * p2
                            : System.Math.Min(sa * (p8 + p5 - p9) / sb1 + sb1 * p1 + db * p2 + 0xFF, 0xffff)) >> 8);
                da = (byte)(sa + da - ((sa * da + 0xff) >> 8));

                destination[destinationOffset + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
            }
        }

        /// <summary>
        /// Byte-array overload: four bytes per pixel in red, green, blue, alpha order for both
        /// arrays, so pixel i starts at offset + i*4; the arithmetic matches the packed-int
        /// version.
        /// </summary>
        internal override void ResolveVector(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte sa, sr, sg, sb, da, dr, dg, db;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0)
                    continue;
                sr = source[sourceOffset + (i*4)];
                sg = source[sourceOffset + (i*4) + 1];
                sb = source[sourceOffset + (i*4) + 2];
                sa = source[sourceOffset + (i*4) + 3];
                if (mask[maskOffset + i] < 0xff)
                    sa = (byte)((sa * mask[maskOffset + i] + 0xff) >> 0x8);

                if (sa == 0)
                    continue;
                dr = destination[destinationOffset + (i * 4)];
                dg = destination[destinationOffset + (i * 4) + 1];
                db = destination[destinationOffset + (i * 4) + 2];
                da = destination[destinationOffset + (i * 4) + 3];

                var p1 = (byte)(0xFF - da);
                var p2 = (byte)(0xFF - sa);
                var p3 = dr * sa;
                var p4 = dg * sa;
                var p5 = db * sa;
                var p6 = sr * da;
                var p7 = sg * da;
                var p8 = sb * da;
                var p9 = sa * da;
                dr = (byte)(((sr == 0 || p6 + p3 <= p9) ? sr * p1 + dr * p2 : System.Math.Min(sa * (p6 + p3 - p9) / sr + sr * p1 + dr * p2 + 0xFF, 0xffff)) >> 8);
                dg = (byte)(((sg == 0 || p7 + p4 <= p9) ? sg * p1 + dg * p2 : System.Math.Min(sa * (p7 + p4 - p9) / sg + sg * p1 + dg * p2 + 0xFF, 0xffff)) >> 8);
                db = (byte)(((sb == 0 || p8 + p5 <= p9) ? sb * p1 + db * p2 : System.Math.Min(sa * (p8 + p5 - p9) / sb + sb * p1 + db * p2 + 0xFF, 0xffff)) >> 8);
                da = (byte)(sa + da - ((sa * da + 0xff) >> 8));
                destination[destinationOffset + (i * 4)] = dr;
                destination[destinationOffset + (i * 4) + 1] = dg;
                destination[destinationOffset + (i * 4) + 2] = db;
                destination[destinationOffset + (i * 4) + 3] = da;
            }
        }

        /// <summary>
        /// Single-color version of the 4-byte layout; color keeps alpha in bits 24-31 and RGB
        /// below, while the destination is RGBA bytes.
        /// </summary>
        internal override void ResolveVector(byte[] destination, int destinationOffset, int count, int color,
            byte[] mask, int maskOffset)
        {
            byte sa, da, dr, dg, db;
            var sr1 = (byte)((color >> 16) & 0xFF);
            var sg1 = (byte)((color >> 8) & 0xFF);
            var sb1 = (byte)((color >> 0) & 0xFF);
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0)
                    continue;
                sa = (byte)((color >> 24) & 0xFF);


                if (mask[maskOffset + i] < 0xff)
                    sa = (byte)((sa * mask[maskOffset + i] + 0xff) >> 0x8);

                if (sa == 0)
                    continue;
                dr = destination[destinationOffset + (i * 4)];
                dg = destination[destinationOffset + (i * 4) + 1];
                db = destination[destinationOffset + (i * 4) + 2];
                da = destination[destinationOffset + (i * 4) + 3];

                var p1 = (byte)(0xFF - da);
                var p2 = (byte)(0xFF - sa);
                var p3 = dr * sa;
                var p4 = dg * sa;
                var p5 = db * sa;
                var p6 = sr1 * da;
                var p7 = sg1 * da;
                var p8 = sb1 * da;
                var p9 = sa * da;

                dr =
                    (byte)
                        (((sr1 == 0 || p6 + p3 <= p9)
                            ? sr1 * p1 + dr * p2
                            : System.Math.Min(sa * (p6 + p3 - p9) / sr1 + sr1 * p1 + dr * p2 + 0xFF, 0xffff)) >> 8);
                dg =
                    (byte)
                        (((sg1 == 0 || p7 + p4 <= p9)
                            ? sg1 * p1 + dg * p2
                            : System.Math.Min(sa * (p7 + p4 - p9) / sg1 + sg1 * p1 + dg * p2 + 0xFF, 0xffff)) >> 8);
                db =
                    (byte)
                        (((sb1 == 0 || p8 + p5 <= p9)
                            ? sb1 * p1 + db * p2
                            : System.Math.Min(sa * (p8 + p5 - p9) / sb1 + sb1 * p1 + db * p2 + 0xFF, 0xffff)) >> 8);
                da = (byte)(sa + da - ((sa * da + 0xff) >> 8));

                destination[destinationOffset + (i * 4)] = dr;
                destination[destinationOffset + (i * 4) + 1] = dg;
                destination[destinationOffset + (i * 4) + 2] = db;
                destination[destinationOffset + (i * 4) + 3] = da;
            }
        }

        /// <summary>
        /// Three-byte RGB destination with no alpha byte: da is fixed at 255, so p1 is 0 and no
        /// destination alpha is read or written. The source stays 4-byte RGBA.
        /// </summary>
        internal override void ProcessAction(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte sa, sr, sg, sb, da = 0xff, dr, dg, db;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0)
                    continue;
                sr = source[sourceOffset + (i*4)];
                sg = source[sourceOffset + (i*4) + 1];
                sb = source[sourceOffset + (i*4) + 2];
                sa = source[sourceOffset + (i*4) + 3];

                if (mask[maskOffset + i] < 0xff)
                    sa = (byte)((sa * mask[maskOffset + i] + 0xff) >> 0x8);

                if (sa == 0)
                    continue;
                dr = destination[destinationOffset + (i * 3)];
                dg = destination[destinationOffset + (i * 3) + 1];
                db = destination[destinationOffset + (i * 3) + 2];

                var p1 = (byte)(0xFF - da);
                var p2 = (byte)(0xFF - sa);
                var p3 = dr * sa;
                var p4 = dg * sa;
                var p5 = db * sa;
                var p6 = sr * da;
                var p7 = sg * da;
                var p8 = sb * da;
                var p9 = sa * da;
                // A zero source channel cannot reach the division here. With da at 255 it makes p6
                // = 0 and p3 = d*sa <= 255*sa = p9, so the first branch is taken.
                dr = (byte)(((p6 + p3 <= p9) ? sr * p1 + dr * p2 : sa * (p6 + p3 - p9) / sr + sr * p1 + dr * p2 + 0xFF) >> 8);
                dg = (byte)(((p7 + p4 <= p9) ? sg * p1 + dg * p2 : sa * (p7 + p4 - p9) / sg + sg * p1 + dg * p2 + 0xFF) >> 8);
                db = (byte)(((p8 + p5 <= p9) ? sb * p1 + db * p2 : sa * (p8 + p5 - p9) / sb + sb * p1 + db * p2 + 0xFF) >> 8);
                destination[destinationOffset + (i * 3)] = dr;
                destination[destinationOffset + (i * 3) + 1] = dg;
                destination[destinationOffset + (i * 3) + 2] = db;
            }
        }

        /// <summary>
        /// Color version of the RGB layout. Unlike the source-array overload, a partial mask scales
        /// the color's red, green and blue as well as its alpha, each by (c*m + 255) &gt;&gt; 8.
        /// </summary>
        internal override void ProcessAction(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte sa, da = 0xff, dr, dg, db;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0)
                    continue;
                var sr1 = (byte)((color >> 16) & 0xFF);
                var sg1 = (byte)((color >> 8) & 0xFF);
                var sb1 = (byte)((color >> 0) & 0xFF);
                sa = (byte)((color >> 24) & 0xFF);


                if (mask[maskOffset + i] < 0xff)
                {
                    sr1 = (byte)((sr1 * mask[maskOffset + i] + 0xff) >> 0x8);
                    sg1 = (byte)((sg1 * mask[maskOffset + i] + 0xff) >> 0x8);
                    sb1 = (byte)((sb1 * mask[maskOffset + i] + 0xff) >> 0x8);
                    sa = (byte)((sa * mask[maskOffset + i] + 0xff) >> 0x8);
                }
                if (sa == 0)
                    continue;
                dr = destination[destinationOffset + (i * 3)];
                dg = destination[destinationOffset + (i * 3) + 1];
                db = destination[destinationOffset + (i * 3) + 2];

                var p1 = (byte)(0xFF - da);
                var p2 = (byte)(0xFF - sa);
                var p3 = dr * sa;
                var p4 = dg * sa;
                var p5 = db * sa;
                var p6 = sr1 * da;
                var p7 = sg1 * da;
                var p8 = sb1 * da;
                var p9 = sa * da;

                dr =
                    (byte)
                        (((p6 + p3 <= p9)
                            ? sr1 * p1 + dr * p2
                            : sa * (p6 + p3 - p9) / sr1 + sr1 * p1 + dr * p2 + 0xFF) >> 8);
                dg =
                    (byte)
                        (((p7 + p4 <= p9)
                            ? sg1 * p1 + dg * p2
                            : sa * (p7 + p4 - p9) / sg1 + sg1 * p1 + dg * p2 + 0xFF) >> 8);
                db =
                    (byte)
                        (((p8 + p5 <= p9)
                            ? sb1 * p1 + db * p2
                            : sa * (p8 + p5 - p9) / sb1 + sb1 * p1 + db * p2 + 0xFF) >> 8);

                destination[destinationOffset + (i * 3)] = dr;
                destination[destinationOffset + (i * 3) + 1] = dg;
                destination[destinationOffset + (i * 3) + 2] = db;
            }
        }

        /// <summary>
        /// Gray destination of one byte per pixel, with a source of two bytes per pixel holding a
        /// value and then an alpha. sa is held at 255 and fills the destination-alpha role, so p1
        /// is 0 and the first branch reduces to dv*(255 - sva).
        /// </summary>
        internal override void ShowVector(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte sa = 0xff;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0)
                    continue;
                byte sv = source[sourceOffset + (i*2)];
                byte sva = source[sourceOffset + (i*2) + 1];
                if (mask[maskOffset + i] < 0xff)
                    sva = (byte)((sva * mask[maskOffset + i] + 0xff) >> 0x8);

                if (sva == 0)
                    continue;
                var dv = destination[destinationOffset + i];


                var p1 = (byte)(0xFF - sa);
                var p2 = (byte)(0xFF - sva);
                var p3 = dv * sva;
                var p5 = sv * sa;
                var p9 = sva * sa;
                // As in the RGB overloads, sv = 0 makes p5 zero and p3 = dv*sva <= 255*sva = p9,
                // so division by sv happens only for nonzero sv. Example: sv = 128, sva = 255, dv
                // = 200 gives 37084 + 255 = 37339, and >> 8 gives 145.
                dv = (byte)(((p5 + p3 <= p9) ? sv * p1 + dv * p2 : sva * (p5 + p3 - p9) / sv + sv * p1 + dv * p2 + 0xFF) >> 8);
                destination[destinationOffset + i] = dv;
            }
        }

        /// <summary>
        /// Color holds the gray value in bits 0-7 and its alpha in bits 8-15; higher bits are not
        /// read.
        /// </summary>
        internal override void ShowVector(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte sa = 0xff;

            byte sva, dv;
            var sv = (byte) ((color >> 0) & 0xFF);
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0)
                    continue;
                sva = (byte)((color >> 8) & 0xFF);
                if (mask[maskOffset + i] < 0xff)
                    sva = (byte)((sva * mask[maskOffset + i] + 0xff) >> 0x8);

                if (sva == 0)
                    continue;
                dv = destination[destinationOffset + i];

                var p1 = (byte)(0xFF - sa);
                var p2 = (byte)(0xFF - sva);
                var p3 = dv * sva;
                var p5 = sv * sa;
                var p9 = sva * sa;
                dv = (byte)(((p5 + p3 <= p9) ? sv * p1 + dv * p2 : sva * (p5 + p3 - p9) / sv + sv * p1 + dv * p2 + 0xFF) >> 8);
                destination[destinationOffset + i] = dv;
            }
        }

        /// <summary>
        /// Gray-with-alpha destination of two bytes per pixel (value, alpha), blended from a source
        /// with the same layout; destination alpha is read per pixel, as in the 4-byte path.
        /// </summary>
        internal override void AttachNode(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte sv, sva, dv, dva;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0)
                    continue;
                sv = source[sourceOffset + (i*2)];
                sva = source[sourceOffset + (i*2) + 1];
                if (mask[maskOffset + i] < 0xff)
                    sva = (byte)((sva * mask[maskOffset + i] + 0xff) >> 0x8);

                if (sva == 0)
                    continue;
                dv = destination[destinationOffset + (i * 2)];
                dva = destination[destinationOffset + (i * 2) + 1];

                var p1 = (byte)(0xFF - dva);
                var p2 = (byte)(0xFF - sva);
                var p3 = dv * sva;
                var p5 = sv * dva;
                var p9 = sva * dva;
                // With dva = 0 and sv = 0, p5 and p9 are both 0 and any nonzero dv makes p3 > p9,
                // so the sv == 0 test keeps the second branch from dividing by zero. The 0xffff
                // clamp keeps the shifted value within a byte.
                dv = (byte)(((sv == 0 || p5 + p3 <= p9) ? sv * p1 + dv * p2 : System.Math.Min(sva * (p5 + p3 - p9) / sv + sv * p1 + dv * p2 + 0xFF, 0xffff)) >> 8);
                dva = (byte)(sva + dva - ((sva * dva + 0xff) >> 8));

                destination[destinationOffset + (i * 2)] = dv;
                destination[destinationOffset + (i * 2) + 1] = dva;
            }
        }

        /// <summary>
        /// Color form of the two-byte layout, with the value in bits 0-7 of color and the alpha in
        /// bits 8-15.
        /// </summary>
        internal override void AttachNode(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte sva, dv, dva;
            var sv = (byte)((color >> 0) & 0xFF);
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0)
                    continue;
                sva = (byte)((color >> 8) & 0xFF);
                if (mask[maskOffset + i] < 0xff)
                    sva = (byte)((sva*mask[maskOffset + i] + 0xff) >> 0x8);

                if (sva == 0)
                    continue;
                dv = destination[destinationOffset + (i * 2)];
                dva = destination[destinationOffset + (i * 2) + 1];

                var p1 = (byte)(0xFF - dva);
                var p2 = (byte)(0xFF - sva);
                var p3 = dv * sva;
                var p5 = sv * dva;
                var p9 = sva * dva;
                dv = (byte)(((sv == 0 || p5 + p3 <= p9) ? sv * p1 + dv * p2 : System.Math.Min(sva * (p5 + p3 - p9) / sv + sv * p1 + dv * p2 + 0xFF, 0xffff)) >> 8);
                dva = (byte)(sva + dva - ((sva * dva + 0xff) >> 8));

                destination[destinationOffset + (i * 2)] = dv;
                destination[destinationOffset + (i * 2) + 1] = dva;
            }
        }
    }
}
