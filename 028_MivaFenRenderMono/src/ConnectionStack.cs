/*
 * Blends rows of pixels with the darken rule on premultiplied alpha, with one override per pixel
 * layout: packed ARGB ints, four bytes R,G,B,A, three bytes R,G,B over an opaque destination, and
 * one gray byte fed from gray-alpha pairs. Each layout takes either a source row or one solid
 * colour. Every loop reads one mask coverage byte per pixel, skips zero coverage, and scales the
 * source by coverage. It then skips a source left with zero alpha and writes min(S·Da, D·Sa) +
 * S·(255−Da) + D·(255−Sa), over 255, into dest in place. Division by 255 is approximated as (x +
 * 255) >> 8, and BuildMemory falls through to LineTable, which throws NotSupportedException.
 */
namespace MivaFen.Render.Mono
{
    using System;

    // Darken blend mode with premultiplied alpha.
    internal class ConnectionStack : LineTable
    {
        /// <summary>
        /// Source and destination are packed ARGB ints indexed by the same i, so both must hold
        /// count pixels past their offsets. The mask must hold count bytes past maskOffset.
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
                // Zero coverage leaves the destination pixel as it was.
                if (coverage == 0)
                {
                    continue;
                }

                // source color
                int sc = src[srcOffset + i];
                // The & 0xff after each shift strips the sign bits that an arithmetic shift copies
                // in when alpha is 128 or more.
                sa = (byte)((sc >> 24) & 0xff);
                sr = (byte)((sc >> 16) & 0xff);
                sg = (byte)((sc >> 8) & 0xff);
                sb = (byte)(sc & 0xff);

                // At coverage 255 the scaling would change nothing, since (x·255 + 255) >> 8
                // equals x for every byte x, so it is skipped. At coverage 128, an alpha of 255
                // becomes (32640 + 255) >> 8 = 128.
                if (coverage < 255)
                {
                    sr = (byte)((sr * coverage + 0xff) >> 8);
                    sg = (byte)((sg * coverage + 0xff) >> 8);
                    sb = (byte)((sb * coverage + 0xff) >> 8);
                    sa = (byte)((sa * coverage + 0xff) >> 8);
                }

                // After scaling, alpha is zero only if it was zero before, because any nonzero
                // product plus 255 reaches 256. A premultiplied zero-alpha source blends to the
                // unchanged destination, so skipping it gives the same result.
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

                // dam and sam are the parts of each side left uncovered by the other. The colour
                // sums below stay within 255·(sa + da) − sa·da ≤ 65025 when each colour component
                // is at most its alpha, so the byte casts do not wrap. For example, opaque sr =
                // 200 over dr = 50 gives (min(51000, 12750) + 255) >> 8 = 50.
                byte dam = (byte)(0xff - da);
                byte sam = (byte)(0xff - sa);

                // final color
                dr = (byte)((System.Math.Min(sr * da, dr * sa) + sr * dam + dr * sam + 0xff) >> 8);
                dg = (byte)((System.Math.Min(sg * da, dg * sa) + sg * dam + dg * sam + 0xff) >> 8);
                db = (byte)((System.Math.Min(sb * da, db * sa) + sb * dam + db * sam + 0xff) >> 8);

                // final alpha
                da = (byte)(sa + da - ((sa * da + 0xff) >> 8));

                // The alpha above is the union Sa + Da − Sa·Da/255; sa = 128 over da = 255 gives
                // 128 + 255 − 128 = 255. Shifting it into bits 24–31 can make this int negative,
                // which is only the packed bit pattern.
                dest[destOffset + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
            }
        }

        /// <summary>
        /// Same blend as the row overload, but every pixel uses the one packed ARGB colour, so only
        /// coverage varies along the row.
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

                // Scaling overwrites the unpacked locals, which is why the colour is unpacked
                // afresh on every pixel.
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

                byte dam = (byte)(0xff - da);
                byte sam = (byte)(0xff - sa);

                // final color
                dr = (byte)((System.Math.Min(sr * da, dr * sa) + sr * dam + dr * sam + 0xff) >> 8);
                dg = (byte)((System.Math.Min(sg * da, dg * sa) + sg * dam + dg * sam + 0xff) >> 8);
                db = (byte)((System.Math.Min(sb * da, db * sa) + sb * dam + db * sam + 0xff) >> 8);

                // final alpha
                da = (byte)(sa + da - ((sa * da + 0xff) >> 8));

                dest[destOffset + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
            }
        }

        /// <summary>
        /// Byte rows with four bytes per pixel in both src and dest. Pixel i starts at offset +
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
                // Alpha is the last byte here, whereas it is the top byte of the packed ints.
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

                // Each of these is zero when its side is opaque, which drops the other side's
                // uncovered term.
                byte dam = (byte)(0xff - da);
                byte sam = (byte)(0xff - sa);

                // final color
                dr = (byte)((System.Math.Min(sr * da, dr * sa) + sr * dam + dr * sam + 0xff) >> 8);
                dg = (byte)((System.Math.Min(sg * da, dg * sa) + sg * dam + dg * sam + 0xff) >> 8);
                db = (byte)((System.Math.Min(sb * da, db * sa) + sb * dam + db * sam + 0xff) >> 8);

                // final alpha
                da = (byte)(sa + da - ((sa * da + 0xff) >> 8));

                dest[dp] = dr;
                dest[dp + 1] = dg;
                dest[dp + 2] = db;
                dest[dp + 3] = da;
            }
        }

        /// <summary>
        /// The solid colour arrives as a packed ARGB int, while the destination bytes run R, G, B,
        /// A; the shifts below map between the two orders.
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
                // The destination pixel starts at four times the mask index past destOffset.
                dr = dest[dp];
                dg = dest[dp + 1];
                db = dest[dp + 2];
                da = dest[dp + 3];

                byte dam = (byte)(0xff - da);
                byte sam = (byte)(0xff - sa);

                // final color
                dr = (byte)((System.Math.Min(sr * da, dr * sa) + sr * dam + dr * sam + 0xff) >> 8);
                dg = (byte)((System.Math.Min(sg * da, dg * sa) + sg * dam + dg * sam + 0xff) >> 8);
                db = (byte)((System.Math.Min(sb * da, db * sa) + sb * dam + db * sam + 0xff) >> 8);

                // final alpha
                da = (byte)(sa + da - ((sa * da + 0xff) >> 8));

                dest[dp] = dr;
                dest[dp + 1] = dg;
                dest[dp + 2] = db;
                dest[dp + 3] = da;
            }
        }

        /// <summary>
        /// The destination has three bytes per pixel with no alpha and is treated as opaque. Source
        /// pixels are four bytes, so pixel i is read at srcOffset + 4·i but written at destOffset +
        /// 3·i.
        /// </summary>
        internal override void JoinCommand(byte[] dest, int destOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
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

                // destination color, always opaque
                int dp = destOffset + 3 * i;
                dr = dest[dp];
                dg = dest[dp + 1];
                db = dest[dp + 2];
                da = 0xff;

                // With da fixed at 255, dam is 0 and the sr·dam term vanishes. Each channel
                // reduces to min(S·255, D·Sa) + D·(255 − Sa), over 255.
                byte dam = (byte)(0xff - da);
                byte sam = (byte)(0xff - sa);

                // final color
                dr = (byte)((System.Math.Min(sr * da, dr * sa) + sr * dam + dr * sam + 0xff) >> 8);
                dg = (byte)((System.Math.Min(sg * da, dg * sa) + sg * dam + dg * sam + 0xff) >> 8);
                db = (byte)((System.Math.Min(sb * da, db * sa) + sb * dam + db * sam + 0xff) >> 8);

                // No alpha is stored, so the destination stays opaque.
                dest[dp] = dr;
                dest[dp + 1] = dg;
                dest[dp + 2] = db;
            }
        }

        /// <summary>
        /// Blends a solid ARGB colour into the three-byte opaque layout. The colour's alpha still
        /// weights the blend even though no alpha is written.
        /// </summary>
        internal override void JoinCommand(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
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

                // destination color, always opaque
                int dp = destOffset + 3 * i;
                // The destination uses a three-byte stride, against the four-byte stride of the
                // other byte overloads.
                dr = dest[dp];
                dg = dest[dp + 1];
                db = dest[dp + 2];
                da = 0xff;

                byte dam = (byte)(0xff - da);
                byte sam = (byte)(0xff - sa);

                // final color
                dr = (byte)((System.Math.Min(sr * da, dr * sa) + sr * dam + dr * sam + 0xff) >> 8);
                dg = (byte)((System.Math.Min(sg * da, dg * sa) + sg * dam + dg * sam + 0xff) >> 8);
                db = (byte)((System.Math.Min(sb * da, db * sa) + sb * dam + db * sam + 0xff) >> 8);

                dest[dp] = dr;
                dest[dp + 1] = dg;
                dest[dp + 2] = db;
            }
        }

        /// <summary>
        /// The destination is one gray byte per pixel, treated as opaque, and the source is pairs
        /// of gray then alpha at srcOffset + 2·i. The darken formula is applied to the gray value
        /// alone.
        /// </summary>
        internal override void AllocateControl(byte[] dest, int destOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            // destination is always opaque
            byte da = 0xff;

            byte sa;
            byte sv;
            byte dv;

            for (int i = 0; i < count; ++i)
            {
                byte coverage = mask[maskOffset + i];
                if (coverage == 0)
                {
                    continue;
                }

                // source gray and alpha
                sv = src[srcOffset + 2 * i];
                sa = src[srcOffset + 2 * i + 1];

                if (coverage < 255)
                {
                    // Gray and alpha are both scaled by coverage, as in the colour overloads.
                    sv = (byte)((sv * coverage + 0xff) >> 8);
                    sa = (byte)((sa * coverage + 0xff) >> 8);
                }

                if (sa == 0)
                {
                    continue;
                }

                // The destination advances one byte per pixel, while the source advances two.
                dv = dest[destOffset + i];

                byte dam = (byte)(0xff - da);
                byte sam = (byte)(0xff - sa);

                // With da = 255 this is min(sv·255, dv·sa) + dv·(255 − sa). For example, sv = 40,
                // sa = 255 and dv = 90 give (10200 + 0 + 255) >> 8 = 40.
                dv = (byte)((System.Math.Min(sv * da, dv * sa) + sv * dam + dv * sam + 0xff) >> 8);

                dest[destOffset + i] = dv;
            }
        }

        /// <summary>
        /// For the solid gray-alpha colour, alpha is read from bits 8–15 and gray from bits 0–7 of
        /// the int; any higher bits are ignored.
        /// </summary>
        internal override void AllocateControl(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            // destination is always opaque
            byte da = 0xff;

            byte sa;
            byte sv;
            byte dv;

            for (int i = 0; i < count; ++i)
            {
                byte coverage = mask[maskOffset + i];
                if (coverage == 0)
                {
                    continue;
                }

                // source gray and alpha
                sa = (byte)((color >> 8) & 0xff);
                sv = (byte)(color & 0xff);

                if (coverage < 255)
                {
                    sv = (byte)((sv * coverage + 0xff) >> 8);
                    sa = (byte)((sa * coverage + 0xff) >> 8);
                }

                if (sa == 0)
                {
                    continue;
                }

                dv = dest[destOffset + i];

                byte dam = (byte)(0xff - da);
                byte sam = (byte)(0xff - sa);

                dv = (byte)((System.Math.Min(sv * da, dv * sa) + sv * dam + dv * sam + 0xff) >> 8);

                // Only the gray byte at destOffset + i is written; this layout keeps no alpha.
                dest[destOffset + i] = dv;
            }
        }
    }
}
