/*
 * Composites a source span into a destination span in place with a linear mix computed in double,
 * after halving the source alpha. For each pixel, the coverage byte from cm and the halved alpha
 * form a weight c, which is at most 127/255 before any destination-alpha adjustment. Where the
 * destination stores an alpha below 255, the new alpha is the union of both alphas and c is
 * divided by it, so the colour follows the source's share; that alpha is then written back. The
 * overloads cover packed ARGB ints, R,G,B,A bytes, value/alpha pairs, and three-byte and one-byte
 * destinations, each in per-pixel and single-colour forms. Mixed channels are truncated when cast
 * back to bytes.
 */
namespace MivaFen.Render.Uwp
{
    internal class ServerLayout : StoreTable
    {
        public ServerLayout() { }

        /// <summary>
        /// Per-pixel packed ARGB form with no separate zero-coverage test: a zero cm byte gives (0
        /// + 255) &gt;&gt; 8 = 0, which stays 0 after halving, so the sa check skips the pixel.
        /// </summary>
        internal override unsafe void ConnectPlugin(int[] result, int mi_dir, int cmd_len, int[] cmdbstatus, int data, byte[] cm, int cm_index)
        {
            unchecked
            {
                byte da, dr, dg, db, sa, sr, sg, sb;
                double c, inv_c, af;
                for (int i = 0; i < cmd_len; ++i)
                {
                    // In C#, + binds tighter than >>, so this is (alpha * cm + 255) >> 8; for
                    // example, alpha 255 with cm 128 gives 128, halved below to 64.
                    sa = (byte)(((cmdbstatus[data + i] >> 24) & 0xFF) * cm[cm_index + i] + 0xFF >> 8);

                    // Integer halving caps sa at 127 and drops odd remainders, so a scaled alpha
                    // of 1 becomes 0 and the pixel is skipped.
                    sa /= 2;

                    if (sa != 0)
                    {
                        if (sa == 0xFF)
                            result[mi_dir + i] = cmdbstatus[data + i];
                        else
                        {
                            sr = (byte)((cmdbstatus[data + i] >> 16) & 0xFF);
                            sg = (byte)((cmdbstatus[data + i] >> 8) & 0xFF);
                            sb = (byte)((cmdbstatus[data + i]) & 0xFF);

                            da = (byte)((result[mi_dir + i] >> 24) & 0xFF);
                            dr = (byte)((result[mi_dir + i] >> 16) & 0xFF);
                            dg = (byte)((result[mi_dir + i] >> 8) & 0xFF);
                            db = (byte)((result[mi_dir + i]) & 0xFF);

                            // c is the source weight in 0..1 that is used as-is when the
                            // destination is opaque.
                            c = sa / 255.0;

                            // For a partly transparent destination, af becomes da/255 + c -
                            // (da/255)*c, is stored back as a truncated da, and c is divided by
                            // it. Since c > 0 here, af is at least c, so the division is never by
                            // zero and c/af is at most 1. With da = 0, af equals c exactly, so
                            // inv_c is 0 and the source colour replaces the destination colour.
                            if (da != 0xFF)
                            {
                                af = ((double)da / 255);
                                af = af + c - af * c;
                                da = (byte)(af * 255);
                                c = c / af;
                                inv_c = 1 - c;
                            }
                            else
                                inv_c = 1 - c;

                            // Each channel is a convex mix of two bytes, so it stays within 0..255
                            // and the cast only drops the fraction. For example, db = 100, sb =
                            // 200 and c = 0.2 give about 120.
                            db = (byte)(db * inv_c + sb * c);
                            dg = (byte)(dg * inv_c + sg * c);
                            dr = (byte)(dr * inv_c + sr * c);

                            // Repacks using the possibly updated alpha; an opaque destination
                            // keeps da = 255.
                            result[mi_dir + i] = (da << 24) | (dr << 16) | (dg << 8) | db;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single packed colour over packed ARGB pixels: the channels are unpacked once before the
        /// loop, since only the coverage byte changes per pixel.
        /// </summary>
        internal override unsafe void ConnectPlugin(int[] result, int mi_dir, int cmd_len, int cmdbstatus, byte[] cm, int cm_index)
        {
            byte a, r, g, b;
            byte db, dg, dr, da, sa;

            unchecked
            {
                a = (byte)((cmdbstatus >> 24) & 0xFF);
                r = (byte)((cmdbstatus >> 16) & 0xFF);
                g = (byte)((cmdbstatus >> 8) & 0xFF);
                b = (byte)((cmdbstatus) & 0xFF);

                double c, inv_c, af;
                for (int i = 0; i < cmd_len; ++i)
                {
                    // Same scale-then-halve sequence as the per-pixel overload, so zero coverage
                    // again yields sa = 0 without a separate mask test.
                    sa = (byte)(a * cm[cm_index + i] + 0xFF >> 8);

                    sa /= 2;

                    if (sa != 0)
                    {
                        if (sa == 0xFF)
                            result[mi_dir + i] = cmdbstatus;
                        else
                        {
                            da = (byte)((result[mi_dir + i] >> 24) & 0xFF);
                            dr = (byte)((result[mi_dir + i] >> 16) & 0xFF);
                            dg = (byte)((result[mi_dir + i] >> 8) & 0xFF);
                            db = (byte)((result[mi_dir + i]) & 0xFF);

                            c = sa / 255.0;

                            if (da != 0xFF)
                            {
                                af = ((double)da / 255);
                                af = af + c - af * c;
                                da = (byte)(af * 255);
                                c = c / af;
                                inv_c = 1 - c;
                            }
                            else
                                inv_c = 1 - c;

                            db = (byte)(db * inv_c + b * c);
                            dg = (byte)(dg * inv_c + g * c);
                            dr = (byte)(dr * inv_c + r * c);

                            result[mi_dir + i] = (da << 24) | (dr << 16) | (dg << 8) | db;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte R,G,B,A on both sides, with mi_dir and data as byte offsets advancing 4 per
        /// pixel. Coverage is folded into c in double instead of being rounded into sa, and a zero
        /// cm byte is tested explicitly.
        /// </summary>
        internal override unsafe void ConnectPlugin(byte[] result, int mi_dir, int cmd_len, byte[] cmdbstatus, int data, byte[] cm, int cm_index)
        {
            unchecked
            {
                byte da, dr, dg, db, sa, sr, sg, sb;
                double c, inv_c, af;
                for (int i = 0; i < cmd_len; ++i)
                {
                    if (cm[cm_index + i] != 0)
                    {
                        // Only the alpha byte is loaded before the test, so a halved alpha of zero
                        // skips the colour loads.
                        sa = cmdbstatus[data + 4 * i + 3];
                        sa /= 2;

                        if (sa != 0)
                        {
                            sr = cmdbstatus[data + 4 * i];
                            sg = cmdbstatus[data + 4 * i + 1];
                            sb = cmdbstatus[data + 4 * i + 2];

                            dr = result[mi_dir + 4 * i];
                            dg = result[mi_dir + 4 * i + 1];
                            db = result[mi_dir + 4 * i + 2];
                            da = result[mi_dir + 4 * i + 3];

                            // Example: cm = 255 and source alpha 254 (halved to 127) give 32385 /
                            // 255.0 = 127, then 127 / 255, about 0.498.
                            c = (cm[cm_index + i] * sa / 255.0) / 255.0;

                            if (da != 0xFF)
                            {
                                af = ((double)da / 255);
                                af = af + c - af * c;
                                da = (byte)(af * 255);
                                c = c / af;
                                inv_c = 1 - c;
                            }
                            else
                                inv_c = 1 - c;

                            db = (byte)(db * inv_c + sb * c);
                            dg = (byte)(dg * inv_c + sg * c);
                            dr = (byte)(dr * inv_c + sr * c);

                            result[mi_dir + 4 * i] = dr;
                            result[mi_dir + 4 * i + 1] = dg;
                            result[mi_dir + 4 * i + 2] = db;
                            result[mi_dir + 4 * i + 3] = da;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single packed colour over four-byte R,G,B,A pixels. Here alpha is halved first and then
        /// scaled by coverage; for example, a = 255 with cm = 128 gives 127, then (127*128 + 255)
        /// &gt;&gt; 8 = 64.
        /// </summary>
        internal override unsafe void ConnectPlugin(byte[] result, int mi_dir, int cmd_len, int cmdbstatus, byte[] cm, int cm_index)
        {
            byte a, r, g, b;
            byte db, dg, dr, da, sa;

            unchecked
            {
                a = (byte)((cmdbstatus >> 24) & 0xFF);
                r = (byte)((cmdbstatus >> 16) & 0xFF);
                g = (byte)((cmdbstatus >> 8) & 0xFF);
                b = (byte)((cmdbstatus) & 0xFF);

                double c, inv_c, af;
                for (int i = 0; i < cmd_len; ++i)
                {
                    if (cm[cm_index + i] != 0)
                    {
                        sa = a;

                        sa /= 2;

                        if (sa != 0)
                        {
                            // Both sa and cm are at least 1 here, so sa*cm + 255 is at least 256
                            // and sa stays nonzero. That keeps c positive for the af division
                            // below.
                            sa = (byte)(sa * cm[cm_index + i] + 0xFF >> 8);

                            dr = result[mi_dir + 4 * i];
                            dg = result[mi_dir + 4 * i + 1];
                            db = result[mi_dir + 4 * i + 2];
                            da = result[mi_dir + 4 * i + 3];

                            c = sa / 255.0;

                            if (da != 0xFF)
                            {
                                af = ((double)da / 255);
                                af = af + c - af * c;
                                da = (byte)(af * 255);
                                c = c / af;
                                inv_c = 1 - c;
                            }
                            else
                                inv_c = 1 - c;

                            db = (byte)(db * inv_c + b * c);
                            dg = (byte)(dg * inv_c + g * c);
                            dr = (byte)(dr * inv_c + r * c);

                            result[mi_dir + 4 * i] = dr;
                            result[mi_dir + 4 * i + 1] = dg;
                            result[mi_dir + 4 * i + 2] = db;
                            result[mi_dir + 4 * i + 3] = da;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Two-byte source pairs (value, then alpha, at data + 2*i) over a one-byte destination at
        /// mi_dir + i. The destination has no alpha, so c is applied directly with no af step.
        /// </summary>
        internal override unsafe void Disable(byte[] result, int mi_dir, int cmd_len, byte[] cmdbstatus, int data, byte[] cm, int cm_index)
        {
            unchecked
            {
                double c, inv_c;
                byte sa, sr, db;

                for (int i = 0; i < cmd_len; ++i)
                {
                    if (cm[cm_index + i] != 0)
                    {
                        sa = cmdbstatus[data + 2 * i + 1];
                        sa /= 2;

                        if (sa != 0)
                        {
                            // sr holds the value byte of the pair, which is mixed into the single
                            // destination byte.
                            sr = cmdbstatus[data + 2 * i];
                            db = result[mi_dir + i];
                            c = (cm[cm_index + i] * sa / 255.0) / 255.0;
                            inv_c = 1 - c;

                            db = (byte)(db * inv_c + sr * c);

                            result[mi_dir + i] = db;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Packed one-byte form: bits 8-15, held in sr, act as the alpha, and bits 0-7, in sb, are
        /// the value; the upper 16 bits are not read.
        /// </summary>
        internal override unsafe void Disable(byte[] result, int mi_dir, int cmd_len, int cmdbstatus, byte[] cm, int cm_index)
        {
            byte sa, db;
            unchecked
            {
                byte sr = (byte)((cmdbstatus >> 8) & 0xFF);
                byte sb = (byte)((cmdbstatus) & 0xFF);

                double c, inv_c;

                for (int i = 0; i < cmd_len; ++i)
                {
                    if (cm[cm_index + i] != 0)
                    {
                        // sa is reloaded from sr on each covered pixel because it is halved in
                        // place.
                        sa = sr;
                        sa /= 2;

                        if (sa != 0)
                        {
                            db = result[mi_dir + i];
                            c = (cm[cm_index + i] * sa / 255.0) / 255.0;
                            inv_c = 1 - c;

                            db = (byte)(db * inv_c + sb * c);

                            result[mi_dir + i] = db;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Value/alpha byte pairs on both sides: the destination at mi_dir + 2*i also stores an
        /// alpha. The af adjustment of the colour overloads is therefore applied, and the new alpha
        /// goes to the second byte.
        /// </summary>
        internal override unsafe void ResolveSymbol(byte[] result, int mi_dir, int cmd_len, byte[] cmdbstatus, int data, byte[] cm, int cm_index)
        {
            unchecked
            {
                byte sa, db, sb, a;
                double c, inv_c, af;

                for (int i = 0; i < cmd_len; ++i)
                {
                    if (cm[cm_index + i] != 0)
                    {
                        sa = cmdbstatus[data + 2 * i + 1];
                        sa /= 2;

                        if (sa != 0)
                        {
                            sb = cmdbstatus[data + 2 * i];

                            db = result[mi_dir + 2 * i];
                            a = result[mi_dir + 2 * i + 1];

                            c = (cm[cm_index + i] * sa / 255.0) / 255.0;

                            // An opaque destination keeps a = 255 and uses c unchanged. Otherwise
                            // a becomes the union alpha, and c is renormalised by it exactly as in
                            // the colour overloads.
                            if (a != 0xFF)
                            {
                                af = ((double)a / 255);
                                af = af + c - af * c;
                                a = (byte)(af * 255);
                                c = c / af;
                                inv_c = 1 - c;
                            }
                            else
                                inv_c = 1 - c;

                            db = (byte)(db * inv_c + sb * c);

                            result[mi_dir + 2 * i] = db;
                            result[mi_dir + 2 * i + 1] = a;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Packed pair form: bits 8-15 are the alpha and bits 0-7 the value, both extracted once
        /// outside the loop.
        /// </summary>
        internal override unsafe void ResolveSymbol(byte[] result, int mi_dir, int cmd_len, int cmdbstatus, byte[] cm, int cm_index)
        {
            unchecked
            {
                byte sa, db, a;

                byte sr = (byte)((cmdbstatus >> 8) & 0xFF);
                byte sb = (byte)((cmdbstatus) & 0xFF);

                double c, inv_c, af;
                for (int i = 0; i < cmd_len; ++i)
                {
                    if (cm[cm_index + i] != 0)
                    {
                        sa = sr;
                        sa /= 2;

                        if (sa != 0)
                        {

                            db = result[mi_dir + 2 * i];
                            a = result[mi_dir + 2 * i + 1];

                            c = (cm[cm_index + i] * sa / 255.0) / 255.0;

                            if (a != 0xFF)
                            {
                                af = ((double)a / 255);
                                af = af + c - af * c;
                                a = (byte)(af * 255);
                                c = c / af;
                                inv_c = 1 - c;
                            }
                            else
                                inv_c = 1 - c;

                            db = (byte)(db * inv_c + sb * c);

                            result[mi_dir + 2 * i] = db;
                            result[mi_dir + 2 * i + 1] = a;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte R,G,B,A source over a three-byte R,G,B destination treated as opaque, so there
        /// is no alpha step and c is applied directly.
        /// </summary>
        internal override unsafe void CheckLine(byte[] result, int mi_dir, int cmd_len, byte[] cmdbstatus, int data, byte[] cm, int cm_index)
        {
            unchecked
            {
                byte db, dg, dr, sa, sr, sg, sb;
                double c, inv_c;
                for (int i = 0; i < cmd_len; ++i)
                {
                    if (cm[cm_index + i] != 0)
                    {
                        sa = cmdbstatus[data + 4 * i + 3];
                        sa /= 2;

                        if (sa != 0)
                        {
                            sr = cmdbstatus[data + 4 * i];
                            sg = cmdbstatus[data + 4 * i + 1];
                            sb = cmdbstatus[data + 4 * i + 2];

                            dr = result[mi_dir + 3 * i];
                            dg = result[mi_dir + 3 * i + 1];
                            db = result[mi_dir + 3 * i + 2];

                            // Because c comes straight from coverage and halved alpha, it never
                            // exceeds 127/255. At least 128/255 of the old destination colour
                            // therefore remains in every channel.
                            c = (cm[cm_index + i] * sa / 255.0) / 255.0;

                            inv_c = 1 - c;

                            db = (byte)(db * inv_c + sb * c);
                            dg = (byte)(dg * inv_c + sg * c);
                            dr = (byte)(dr * inv_c + sr * c);

                            result[mi_dir + 3 * i] = dr;
                            result[mi_dir + 3 * i + 1] = dg;
                            result[mi_dir + 3 * i + 2] = db;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single packed ARGB colour over three-byte RGB; colour and alpha are unpacked once, and a
        /// is copied into sa per pixel because sa is halved in place.
        /// </summary>
        internal override unsafe void CheckLine(byte[] result, int mi_dir, int cmd_len, int cmdbstatus, byte[] cm, int cm_index)
        {
            byte a, sa, db, dg, dr, sr, sg, sb;
            unchecked
            {
                a = (byte)((cmdbstatus >> 24) & 0xFF);
                sr = (byte)((cmdbstatus >> 16) & 0xFF);
                sg = (byte)((cmdbstatus >> 8) & 0xFF);
                sb = (byte)((cmdbstatus) & 0xFF);

                double c, inv_c;

                for (int i = 0; i < cmd_len; ++i)
                {
                    if (cm[cm_index + i] != 0)
                    {
                        sa = a;
                        sa /= 2;

                        if (sa != 0)
                        {
                            dr = result[mi_dir + 3 * i];
                            dg = result[mi_dir + 3 * i + 1];
                            db = result[mi_dir + 3 * i + 2];

                            c = (cm[cm_index + i] * sa / 255.0) / 255.0;

                            inv_c = 1 - c;

                            db = (byte)(db * inv_c + sb * c);
                            dg = (byte)(dg * inv_c + sg * c);
                            dr = (byte)(dr * inv_c + sr * c);

                            result[mi_dir + 3 * i] = dr;
                            result[mi_dir + 3 * i + 1] = dg;
                            result[mi_dir + 3 * i + 2] = db;
                        }
                    }
                }
            }
        }
    }
}
