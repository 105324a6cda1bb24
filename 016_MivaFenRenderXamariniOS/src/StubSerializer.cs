/*
 * Blends source pixels into destinations in place, using the same offsets, mask scaling and
 * zero-alpha skips as AddinEventArgs for all its layouts except the two-byte gray-with-alpha one.
 * Each channel uses a color-dodge formula instead of burn. Where s*da + d*sa reaches sa*da, the
 * channel becomes sa*da + s*(255 - da) + d*(255 - sa), which saturates to 255 for opaque pixels.
 * Below that, d*sa is divided by 255 - s*256/sa and the uncovered terms are added. Destinations
 * with alpha receive the source-over alpha union.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Overrides the ProcessHelper members for packed-int, RGBA, RGB and one-byte gray
    /// destinations, each from either a source array or a single packed color.
    /// </summary>
    internal class StubSerializer : ProcessHelper
    {
        /// <summary>
        /// Creates new instance of the <see cref="StubSerializer"/> class.
        /// </summary>
        public StubSerializer() : base() { }

        /// <summary>
        /// Packed ARGB ints, with alpha in bits 24-31 down to blue in bits 0-7, one int per pixel
        /// for source and destination.
        /// </summary>
        internal override void ResolveVector(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {

            byte sa, sr, sg, sb, da, dr, dg, db;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0)
                    continue;
                sa = (byte)((source[sourceOffset + i] >> 24) & 0xFF);
                sr = (byte)((source[sourceOffset + i] >> 16) & 0xFF);
                sg = (byte)((source[sourceOffset + i] >> 8) & 0xFF);
                sb = (byte)((source[sourceOffset + i] >> 0) & 0xFF);

                // Mask coverage scales source alpha with rounding, (sa*m + 255) >> 8; a mask of 64
                // turns alpha 200 into (12800 + 255) >> 8 = 50.
                if (mask[maskOffset + i] < 0xff)
                    sa = (byte)((sa * mask[maskOffset + i] + 0xff) >> 0x8);

                // Besides skipping invisible pixels, this ensures sa > 0 for the divisions by sa
                // in the dodge branch below.
                if (sa == 0)
                    continue;

                da = (byte)((destination[destinationOffset + i] >> 24) & 0xFF);
                dr = (byte)((destination[destinationOffset + i] >> 16) & 0xFF);
                dg = (byte)((destination[destinationOffset + i] >> 8) & 0xFF);
                db = (byte)((destination[destinationOffset + i] >> 0) & 0xFF);

                // p1 and p2 are the alpha complements. p3..p5 weight destination channels by
                // source alpha, p6..p8 weight source channels by destination alpha, and p9 = sa*da
                // is the threshold each channel compares against.
                var p1 = (byte)(0xFF - da);
                var p2 = (byte)(0xFF - sa);
                var p3 = dr * sa;
                var p4 = dg * sa;
                var p5 = db * sa;
                var p6 = sr * da;
                var p7 = sg * da;
                var p8 = sb * da;
                var p9 = sa * da;

                // Opaque example with s = 200, d = 100: 51000 + 25500 >= 65025, so the channel
                // becomes (65025 + 255) >> 8 = 255. With s = 100, d = 100: 51000 < 65025, so 25500
                // / (255 - 25600/255) = 25500 / 155 = 164, and the uncovered term (0 + 0 + 255) >>
                // 8 adds 0.
                dr = (byte)((p6 + p3 >= p9) ? (p9 + sr * p1 + dr * p2 + 0xFF) >> 8 : p3 / (0xff - (sr << 8) / sa) + ((sr * p1 + dr * p2 + 0xFF) >> 8));
                dg = (byte)((p7 + p4 >= p9) ? (p9 + sg * p1 + dg * p2 + 0xFF) >> 8 : p4 / (0xff - (sg << 8) / sa) + ((sg * p1 + dg * p2 + 0xFF) >> 8));
                db = (byte)((p8 + p5 >= p9) ? (p9 + sb * p1 + db * p2 + 0xFF) >> 8 : p5 / (0xff - (sb << 8) / sa) + ((sb * p1 + db * p2 + 0xFF) >> 8));
                // Alpha becomes the same source-over union used by the burn blender.
                da = (byte)(sa + da - ((sa * da + 0xff) >> 8));
                destination[destinationOffset + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
            }
        }

        /// <summary>
        /// Single-color form: color's RGB is read once before the loop, and its alpha is re-read
        /// per pixel because the mask step overwrites sa.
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

                dr = (byte)((p6 + p3 >= p9) ? (p9 + sr1 * p1 + dr * p2 + 0xFF) >> 8 : p3 / (0xff - (sr1 << 8) / sa) + ((sr1 * p1 + dr * p2 + 0xFF) >> 8));
                dg = (byte)((p7 + p4 >= p9) ? (p9 + sg1 * p1 + dg * p2 + 0xFF) >> 8 : p4 / (0xff - (sg1 << 8) / sa) + ((sg1 * p1 + dg * p2 + 0xFF) >> 8));
                db = (byte)((p8 + p5 >= p9) ? (p9 + sb1 * p1 + db * p2 + 0xFF) >> 8 : p5 / (0xff - (sb1 << 8) / sa) + ((sb1 * p1 + db * p2 + 0xFF) >> 8));
                da = (byte)(sa + da - ((sa * da + 0xff) >> 8));

                destination[destinationOffset + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
            }
        }

        /// <summary>
        /// Four bytes per pixel in red, green, blue, alpha order for both arrays; pixel i starts at
        /// offset + i*4.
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
                var p6 = sr*da;
                var p7 = sg*da;
                var p8 = sb*da;
                var p9 = sa*da;

                dr = (byte)((p6 + p3 >= p9) ? (p9 + sr * p1 + dr * p2 + 0xFF) >> 8 : p3/(0xff - (sr << 8)/sa) + ((sr*p1 + dr*p2 + 0xFF) >> 8));
                dg = (byte)((p7 + p4 >= p9) ? (p9 + sg * p1 + dg * p2 + 0xFF) >> 8 : p4/(0xff - (sg << 8)/sa) + ((sg*p1 + dg*p2 + 0xFF) >> 8));
                db = (byte)((p8 + p5 >= p9) ? (p9 + sb * p1 + db * p2 + 0xFF) >> 8 : p5/(0xff - (sb << 8)/sa) + ((sb*p1 + db*p2 + 0xFF) >> 8));
                da = (byte)(sa + da - ((sa * da + 0xff) >> 8));
                destination[destinationOffset + (i * 4)] = dr;
                destination[destinationOffset + (i * 4) + 1] = dg;
                destination[destinationOffset + (i * 4) + 2] = db;
                destination[destinationOffset + (i * 4) + 3] = da;
            }
        }

        /// <summary>
        /// Single packed color blended into the 4-byte RGBA destination.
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

                dr = (byte)((p6 + p3 >= p9) ? (p9 + sr1 * p1 + dr * p2 + 0xFF) >> 8 : p3 / (0xff - (sr1 << 8) / sa) + ((sr1 * p1 + dr * p2 + 0xFF) >> 8));
                dg = (byte)((p7 + p4 >= p9) ? (p9 + sg1 * p1 + dg * p2 + 0xFF) >> 8 : p4 / (0xff - (sg1 << 8) / sa) + ((sg1 * p1 + dg * p2 + 0xFF) >> 8));
                db = (byte)((p8 + p5 >= p9) ? (p9 + sb1 * p1 + db * p2 + 0xFF) >> 8 : p5 / (0xff - (sb1 << 8) / sa) + ((sb1 * p1 + db * p2 + 0xFF) >> 8));
                da = (byte)(sa + da - ((sa * da + 0xff) >> 8));

                destination[destinationOffset + (i * 4)] = dr;
                destination[destinationOffset + (i * 4) + 1] = dg;
                destination[destinationOffset + (i * 4) + 2] = db;
                destination[destinationOffset + (i * 4) + 3] = da;
            }
        }

        /// <summary>
        /// Three-byte RGB destination taken as opaque: da is 255, so p1 is 0 and no alpha byte is
        /// read or written.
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
                // With da at 255 the saturating branch reduces to (255*sa + d*(255 - sa) + 255) >>
                // 8. For s = 200, sa = 128, d = 0 that is (32640 + 255) >> 8 = 128.
                dr = (byte)((p6 + p3 >= p9) ? (p9 + sr * p1 + dr * p2 + 0xFF) >> 8 : p3 / (0xff - (sr << 8) / sa) + ((sr * p1 + dr * p2 + 0xFF) >> 8));
                dg = (byte)((p7 + p4 >= p9) ? (p9 + sg * p1 + dg * p2 + 0xFF) >> 8 : p4 / (0xff - (sg << 8) / sa) + ((sg * p1 + dg * p2 + 0xFF) >> 8));
                db = (byte)((p8 + p5 >= p9) ? (p9 + sb * p1 + db * p2 + 0xFF) >> 8 : p5 / (0xff - (sb << 8) / sa) + ((sb * p1 + db * p2 + 0xFF) >> 8));
                destination[destinationOffset + (i * 3)] = dr;
                destination[destinationOffset + (i * 3) + 1] = dg;
                destination[destinationOffset + (i * 3) + 2] = db;
            }
        }

        /// <summary>
        /// Color form of the RGB layout; here a partial mask scales only the color's alpha and
        /// leaves red, green and blue as read.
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
                var p6 = sr1 * da;
                var p7 = sg1 * da;
                var p8 = sb1 * da;
                var p9 = sa * da;

                dr = (byte)((p6 + p3 >= p9) ? (p9 + sr1 * p1 + dr * p2 + 0xFF) >> 8 : p3 / (0xff - (sr1 << 8) / sa) + ((sr1 * p1 + dr * p2 + 0xFF) >> 8));
                dg = (byte)((p7 + p4 >= p9) ? (p9 + sg1 * p1 + dg * p2 + 0xFF) >> 8 : p4 / (0xff - (sg1 << 8) / sa) + ((sg1 * p1 + dg * p2 + 0xFF) >> 8));
                db = (byte)((p8 + p5 >= p9) ? (p9 + sb1 * p1 + db * p2 + 0xFF) >> 8 : p5 / (0xff - (sb1 << 8) / sa) + ((sb1 * p1 + db * p2 + 0xFF) >> 8));

                destination[destinationOffset + (i * 3)] = dr;
                destination[destinationOffset + (i * 3) + 1] = dg;
                destination[destinationOffset + (i * 3) + 2] = db;
            }
        }

        /// <summary>
        /// One-byte gray destination from a source of two bytes per pixel (value, then alpha). sa
        /// is held at 255 in the destination-alpha role, so p1 is 0 and p9 is 255*sva.
        /// </summary>
        internal override void ShowVector(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            var sa = 0xff;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0)
                    continue;
                byte sv = source[sourceOffset + (i*2)];
                byte sva = source[sourceOffset + (i*2) + 1];
                if (mask[maskOffset + i] < 0xff)
                    sva = (byte)((sva * mask[maskOffset + i] + 0xff) >> 0x8);

                // A nonzero sva is also what the dodge branch needs, since it divides by sva.
                if (sva == 0)
                    continue;
                var dv = destination[destinationOffset + i];


                var p1 = (byte)(0xFF - sa);
                var p2 = (byte)(0xFF - sva);
                var p3 = dv * sva;
                var p5 = sv * sa;
                var p9 = sva * sa;
                // Example with sva = 255, sv = 100, dv = 100: 25500 + 25500 < 65025, so 25500 /
                // (255 - 25600/255) = 164, plus (0 + 0 + 255) >> 8 = 0.
                dv = (byte)((p5 + p3 >= p9) ? (p9 + sv * p1 + dv * p2 + 0xFF) >> 8 : p3 / (0xff - (sv << 8) / sva) + ((sv * p1 + dv * p2 + 0xFF) >> 8));
                destination[destinationOffset + i] = dv;
            }
        }

        /// <summary>
        /// Color holds the gray value in bits 0-7 and its alpha in bits 8-15.
        /// </summary>
        internal override void ShowVector(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            var sa = 0xff;

            byte sv, sva, dv;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0)
                    continue;
                // Both are re-read per pixel because the mask step below overwrites sva.
                sva = (byte)((color >> 8) & 0xFF);
                sv = (byte)((color >> 0) & 0xFF);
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
                dv = (byte)((p5 + p3 >= p9) ? (p9 + sv * p1 + dv * p2 + 0xFF) >> 8 : p3 / (0xff - (sv << 8) / sva) + ((sv * p1 + dv * p2 + 0xFF) >> 8));
                destination[destinationOffset + i] = dv;
            }
        }
    }
}
