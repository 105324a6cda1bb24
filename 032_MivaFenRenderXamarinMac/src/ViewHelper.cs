/*
 * Composites source pixels onto destination pixels in place with a darken blend, weighting each
 * source pixel by a per-pixel coverage byte. ReduceDomain handles four-channel destinations,
 * stored as packed ints or four bytes per pixel. NavigateMethod handles three-byte destinations
 * treated as opaque, and QuoteMethod one-byte grey destinations fed by two-byte source pixels.
 * Each comes in two forms: one reads a parallel source array, the other uses one packed int colour
 * for every pixel. All follow the same per-pixel order: skip on zero coverage, scale the source by
 * coverage, skip when the source weight is zero, then blend and write back.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class ViewHelper : AspectSerializer
    {
        /// <summary>
        /// Pixel i is input[offset+i], blend[blendOffset+i] and coverage[coverageOffset+i]. Ints
        /// keep alpha in bits 24-31 and the colour channels in the three bytes below. The result is
        /// written back into input.
        /// </summary>
        internal override void ReduceDomain(int[] input, int offset, int length, int[] blend, int blendOffset, byte[] coverage, int coverageOffset)
        {
            byte sa;
            byte sb;
            byte sg;
            byte sr;

            for (var i = 0; i < length; i++)
            {
                if (coverage[coverageOffset + i] == 0)
                {
                    continue;
                }

                sa = (byte)((blend[blendOffset + i] >> 24) & 0xff);
                sb = (byte)((blend[blendOffset + i] >> 16) & 0xff);
                sg = (byte)((blend[blendOffset + i] >> 8) & 0xff);
                sr = (byte)(blend[blendOffset + i] & 0xff);

                // Partial coverage scales all four source bytes by (x*cov+255)>>8, so 200 at
                // coverage 64 gives (12800+255)>>8 = 50. Full coverage keeps them unchanged.
                if (coverage[coverageOffset + i] < 255)
                {
                    sb = (byte)((sb * coverage[coverageOffset + i] + 255) >> 8);
                    sg = (byte)((sg * coverage[coverageOffset + i] + 255) >> 8);
                    sr = (byte)((sr * coverage[coverageOffset + i] + 255) >> 8);
                    sa = (byte)((sa * coverage[coverageOffset + i] + 255) >> 8);
                }

                // A source with zero alpha after scaling leaves the destination pixel as it was.
                if (sa == 0)
                {
                    continue;
                }

                byte da;
                byte db;
                byte dg;
                byte dr;

                da = (byte)((input[offset + i] >> 24) & 0xff);
                db = (byte)((input[offset + i] >> 16) & 0xff);
                dg = (byte)((input[offset + i] >> 8) & 0xff);
                dr = (byte)(input[offset + i] & 0xff);

                var osa = (byte)(255 - da);
                var osr = (byte)(255 - sa);

                // Each channel keeps the smaller of the two alpha-weighted colours and adds the
                // parts each side leaves uncovered. With sb=200, db=100 and both alphas 255, the
                // sum is min(51000,25500)+0+0+255 = 25755, and >>8 gives 100, the darker value. If
                // each colour byte is no greater than its alpha, the sum stays within 65280, so
                // the byte cast keeps the whole value.
                db = (byte)((Math.Min(sb * da, db * sa) + sb * osa + db * osr + 255) >> 8);
                dg = (byte)((Math.Min(sg * da, dg * sa) + sg * osa + dg * osr + 255) >> 8);
                dr = (byte)((Math.Min(sr * da, dr * sa) + sr * osa + dr * osr + 255) >> 8);
                // Alpha combines as sa + da - ((sa*da+255)>>8). So sa=255 gives 255 whatever da
                // is, e.g. da=100 yields 255+100-100.
                da = (byte)(sa + da - ((sa * da + 255) >> 8));

                input[offset + i] = (da << 24) + (db << 16) + (dg << 8) + dr;
            }
        }

        /// <summary>
        /// Same steps with one packed colour for every pixel. The colour is unpacked again each
        /// pass because coverage scaling overwrites the locals.
        /// </summary>
        internal override void ReduceDomain(int[] input, int offset, int length, int blend, byte[] coverage, int coverageOffset)
        {
            byte sa;
            byte sb;
            byte sg;
            byte sr;

            for (var i = 0; i < length; i++)
            {
                if (coverage[coverageOffset + i] == 0)
                {
                    continue;
                }

                sa = (byte)((blend >> 24) & 0xff);
                sb = (byte)((blend >> 16) & 0xff);
                sg = (byte)((blend >> 8) & 0xff);
                sr = (byte)(blend & 0xff);

                if (coverage[coverageOffset + i] < 255)
                {
                    sb = (byte)((sb * coverage[coverageOffset + i] + 255) >> 8);
                    sg = (byte)((sg * coverage[coverageOffset + i] + 255) >> 8);
                    sr = (byte)((sr * coverage[coverageOffset + i] + 255) >> 8);
                    sa = (byte)((sa * coverage[coverageOffset + i] + 255) >> 8);
                }

                if (sa == 0)
                {
                    continue;
                }

                byte da;
                byte db;
                byte dg;
                byte dr;

                da = (byte)((input[offset + i] >> 24) & 0xff);
                db = (byte)((input[offset + i] >> 16) & 0xff);
                dg = (byte)((input[offset + i] >> 8) & 0xff);
                dr = (byte)(input[offset + i] & 0xff);

                var osa = (byte)(255 - da);
                var osr = (byte)(255 - sa);

                db = (byte)((Math.Min(sb * da, db * sa) + sb * osa + db * osr + 255) >> 8);
                dg = (byte)((Math.Min(sg * da, dg * sa) + sg * osa + dg * osr + 255) >> 8);
                dr = (byte)((Math.Min(sr * da, dr * sa) + sr * osa + dr * osr + 255) >> 8);
                da = (byte)(sa + da - ((sa * da + 255) >> 8));

                input[offset + i] = (da << 24) + (db << 16) + (dg << 8) + dr;
            }
        }

        /// <summary>
        /// Both input and blend use four bytes per pixel, colour channels first and alpha at index
        /// 3. Pixel i starts at offset+4*i and at blendOffset+4*i, while coverage advances one byte
        /// per pixel.
        /// </summary>
        internal override void ReduceDomain(byte[] input, int offset, int length, byte[] blend, int blendOffset, byte[] coverage, int coverageOffset)
        {
            byte sa;
            byte sb;
            byte sg;
            byte sr;

            for (var i = 0; i < length; i++)
            {
                if (coverage[coverageOffset + i] == 0)
                {
                    continue;
                }

                sb = blend[blendOffset + 4 * i];
                sg = blend[blendOffset + 4 * i + 1];
                sr = blend[blendOffset + 4 * i + 2];
                sa = blend[blendOffset + 4 * i + 3];

                if (coverage[coverageOffset + i] < 255)
                {
                    sb = (byte)((sb * coverage[coverageOffset + i] + 255) >> 8);
                    sg = (byte)((sg * coverage[coverageOffset + i] + 255) >> 8);
                    sr = (byte)((sr * coverage[coverageOffset + i] + 255) >> 8);
                    sa = (byte)((sa * coverage[coverageOffset + i] + 255) >> 8);
                }

                if (sa == 0)
                {
                    continue;
                }

                byte da;
                byte db;
                byte dg;
                byte dr;

                db = input[offset + 4 * i];
                dg = input[offset + 4 * i + 1];
                dr = input[offset + 4 * i + 2];
                da = input[offset + 4 * i + 3];

                var osa = (byte)(255 - da);
                var osr = (byte)(255 - sa);

                db = (byte)((Math.Min(sb * da, db * sa) + sb * osa + db * osr + 255) >> 8);
                dg = (byte)((Math.Min(sg * da, dg * sa) + sg * osa + dg * osr + 255) >> 8);
                dr = (byte)((Math.Min(sr * da, dr * sa) + sr * osa + dr * osr + 255) >> 8);
                da = (byte)(sa + da - ((sa * da + 255) >> 8));

                input[offset + 4 * i] = db;
                input[offset + 4 * i + 1] = dg;
                input[offset + 4 * i + 2] = dr;
                input[offset + 4 * i + 3] = da;
            }
        }

        /// <summary>
        /// Byte destination with one packed int colour: bits 16-23, 8-15 and 0-7 pair with
        /// destination bytes 0, 1 and 2, and bits 24-31 with the alpha byte.
        /// </summary>
        internal override void ReduceDomain(byte[] input, int offset, int length, int blend, byte[] coverage, int coverageOffset)
        {
            byte sa;
            byte sb;
            byte sg;
            byte sr;

            for (var i = 0; i < length; i++)
            {
                if (coverage[coverageOffset + i] == 0)
                {
                    continue;
                }

                sa = (byte)((blend >> 24) & 0xff);
                sb = (byte)((blend >> 16) & 0xff);
                sg = (byte)((blend >> 8) & 0xff);
                sr = (byte)(blend & 0xff);

                if (coverage[coverageOffset + i] < 255)
                {
                    sb = (byte)((sb * coverage[coverageOffset + i] + 255) >> 8);
                    sg = (byte)((sg * coverage[coverageOffset + i] + 255) >> 8);
                    sr = (byte)((sr * coverage[coverageOffset + i] + 255) >> 8);
                    sa = (byte)((sa * coverage[coverageOffset + i] + 255) >> 8);
                }

                if (sa == 0)
                {
                    continue;
                }

                byte da;
                byte db;
                byte dg;
                byte dr;

                db = input[offset + 4 * i];
                dg = input[offset + 4 * i + 1];
                dr = input[offset + 4 * i + 2];
                da = input[offset + 4 * i + 3];

                var osa = (byte)(255 - da);
                var osr = (byte)(255 - sa);

                db = (byte)((Math.Min(sb * da, db * sa) + sb * osa + db * osr + 255) >> 8);
                dg = (byte)((Math.Min(sg * da, dg * sa) + sg * osa + dg * osr + 255) >> 8);
                dr = (byte)((Math.Min(sr * da, dr * sa) + sr * osa + dr * osr + 255) >> 8);
                da = (byte)(sa + da - ((sa * da + 255) >> 8));

                input[offset + 4 * i] = db;
                input[offset + 4 * i + 1] = dg;
                input[offset + 4 * i + 2] = dr;
                input[offset + 4 * i + 3] = da;
            }
        }

        /// <summary>
        /// The destination has three bytes per pixel at offset+3*i and no alpha byte, while the
        /// source still has four bytes per pixel at blendOffset+4*i. The destination counts as
        /// fully opaque.
        /// </summary>
        internal override void NavigateMethod(byte[] input, int offset, int length, byte[] blend, int blendOffset, byte[] coverage, int coverageOffset)
        {
            byte sa;
            byte sb;
            byte sg;
            byte sr;

            for (var i = 0; i < length; i++)
            {
                if (coverage[coverageOffset + i] == 0)
                {
                    continue;
                }

                sb = blend[blendOffset + 4 * i];
                sg = blend[blendOffset + 4 * i + 1];
                sr = blend[blendOffset + 4 * i + 2];
                sa = blend[blendOffset + 4 * i + 3];

                if (coverage[coverageOffset + i] < 255)
                {
                    sb = (byte)((sb * coverage[coverageOffset + i] + 255) >> 8);
                    sg = (byte)((sg * coverage[coverageOffset + i] + 255) >> 8);
                    sr = (byte)((sr * coverage[coverageOffset + i] + 255) >> 8);
                    sa = (byte)((sa * coverage[coverageOffset + i] + 255) >> 8);
                }

                if (sa == 0)
                {
                    continue;
                }

                byte db;
                byte dg;
                byte dr;
                // With da fixed at 255, osa is 0, so the sb*osa term drops out and each channel
                // becomes (min(sb*255, db*sa) + db*(255-sa) + 255) >> 8. For example, sb=60,
                // sa=128, db=200 gives (15300+25400+255)>>8 = 159.
                const byte da = 0xff;

                db = input[offset + 3 * i];
                dg = input[offset + 3 * i + 1];
                dr = input[offset + 3 * i + 2];

                var osa = (byte)(255 - da);
                var osr = (byte)(255 - sa);

                db = (byte)((Math.Min(sb * da, db * sa) + sb * osa + db * osr + 255) >> 8);
                dg = (byte)((Math.Min(sg * da, dg * sa) + sg * osa + dg * osr + 255) >> 8);
                dr = (byte)((Math.Min(sr * da, dr * sa) + sr * osa + dr * osr + 255) >> 8);

                // Only the three colour bytes are written, since the destination stores no alpha.
                input[offset + 3 * i] = db;
                input[offset + 3 * i + 1] = dg;
                input[offset + 3 * i + 2] = dr;
            }
        }

        /// <summary>
        /// Same opaque three-byte destination, with one packed int colour whose top byte is the
        /// source alpha and whose lower three bytes pair with destination bytes 0, 1 and 2.
        /// </summary>
        internal override void NavigateMethod(byte[] input, int offset, int length, int blend, byte[] coverage, int coverageOffset)
        {
            byte sa;
            byte sb;
            byte sg;
            byte sr;

            for (var i = 0; i < length; i++)
            {
                if (coverage[coverageOffset + i] == 0)
                {
                    continue;
                }

                sa = (byte)((blend >> 24) & 0xff);
                sb = (byte)((blend >> 16) & 0xff);
                sg = (byte)((blend >> 8) & 0xff);
                sr = (byte)(blend & 0xff);

                if (coverage[coverageOffset + i] < 255)
                {
                    sb = (byte)((sb * coverage[coverageOffset + i] + 255) >> 8);
                    sg = (byte)((sg * coverage[coverageOffset + i] + 255) >> 8);
                    sr = (byte)((sr * coverage[coverageOffset + i] + 255) >> 8);
                    sa = (byte)((sa * coverage[coverageOffset + i] + 255) >> 8);
                }

                if (sa == 0)
                {
                    continue;
                }

                byte db;
                byte dg;
                byte dr;
                const byte da = 0xff;

                db = input[offset + 3 * i];
                dg = input[offset + 3 * i + 1];
                dr = input[offset + 3 * i + 2];

                var osa = (byte)(255 - da);
                var osr = (byte)(255 - sa);

                db = (byte)((Math.Min(sb * da, db * sa) + sb * osa + db * osr + 255) >> 8);
                dg = (byte)((Math.Min(sg * da, dg * sa) + sg * osa + dg * osr + 255) >> 8);
                dr = (byte)((Math.Min(sr * da, dr * sa) + sr * osa + dr * osr + 255) >> 8);

                input[offset + 3 * i] = db;
                input[offset + 3 * i + 1] = dg;
                input[offset + 3 * i + 2] = dr;
            }
        }

        /// <summary>
        /// Grey form: each destination pixel is one byte at offset+i, and each source pixel is two
        /// bytes at blendOffset+2*i. The first byte is read as the grey value sa and the second as
        /// its weight ss, which decides the skip.
        /// </summary>
        internal override void QuoteMethod(byte[] input, int offset, int length, byte[] blend, int blendOffset, byte[] coverage, int coverageOffset)
        {
            // The destination weight is fixed at 255, so ossa is 0 and the sa*ossa term adds
            // nothing.
            const byte osa = 0xff;

            for (var i = 0; i < length; i++)
            {
                if (coverage[coverageOffset + i] == 0)
                {
                    continue;
                }

                var sa = blend[blendOffset + 2 * i];
                var ss = blend[blendOffset + 2 * i + 1];

                if (coverage[coverageOffset + i] < 255)
                {
                    sa = (byte)((sa * coverage[coverageOffset + i] + 255) >> 8);
                    ss = (byte)((ss * coverage[coverageOffset + i] + 255) >> 8);
                }

                if (ss == 0)
                {
                    continue;
                }

                byte kh;

                kh = input[offset + i];

                var ossa = (byte)(255 - osa);
                var oss = (byte)(255 - ss);

                // With weight ss=255 this reduces to (min(sa*255, kh*255)+255)>>8, the smaller
                // grey, so sa=50 over kh=200 gives (12750+255)>>8 = 50. Lower weights let more of
                // kh through via kh*oss.
                kh = (byte)((Math.Min(sa * osa, kh * ss) + sa * ossa + kh * oss + 255) >> 8);

                input[offset + i] = kh;
            }
        }

        /// <summary>
        /// Packed form of the grey source: bits 8-15 are the weight, named sa here, and bits 0-7
        /// the grey value ss. The names therefore swap roles compared with the byte-array overload
        /// above.
        /// </summary>
        internal override void QuoteMethod(byte[] input, int offset, int length, int blend, byte[] coverage, int coverageOffset)
        {
            const byte osa = 0xff;

            for (var i = 0; i < length; i++)
            {
                if (coverage[coverageOffset + i] == 0)
                {
                    continue;
                }

                var sa = (byte)((blend >> 8) & 0xff);
                var ss = (byte)(blend & 0xff);

                if (coverage[coverageOffset + i] < 255)
                {
                    // The weight and the grey value ss are both scaled by coverage.
                    sa = (byte)((sa * coverage[coverageOffset + i] + 255) >> 8);
                    ss = (byte)((ss * coverage[coverageOffset + i] + 255) >> 8);
                }

                // Zero weight after coverage scaling leaves the destination byte untouched.
                if (sa == 0)
                {
                    continue;
                }

                byte kh;

                kh = input[offset + i];

                var ossa = (byte)(255 - osa);
                // oss is 255 minus the weight, the share of the old grey kh that survives.
                var oss = (byte)(255 - sa);

                // Same darken step as the byte-array overload, with the roles of sa and ss
                // exchanged. For example, ss=50, sa=255, kh=200 gives
                // (min(12750,51000)+0+0+255)>>8 = 50.
                kh = (byte)((Math.Min(ss * osa, kh * sa) + ss * ossa + kh * oss + 255) >> 8);

                input[offset + i] = kh;
            }
        }
    }
}
