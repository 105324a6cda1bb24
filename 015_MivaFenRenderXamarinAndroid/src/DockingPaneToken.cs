/*
 * Blends a colored span onto the same pixel layouts as DiskDesigner, but applies the premultiplied
 * color-burn formula in integer arithmetic instead of a plain mix. For each pixel, the coverage
 * byte scales the source alpha, and pixels whose result is zero are skipped. Each channel then
 * takes one of two branches. While the source and destination terms together stay within sa*a, the
 * result is only what each side contributes outside the other's alpha. Beyond that, a burn term
 * divided by the source channel is added. Values are kept in units of 255*255 and brought back to
 * bytes with >> 8, and layouts without destination alpha fix a at 255.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
    internal class DockingPaneToken : ConnectionTree
    {
        public DockingPaneToken()
        {
        }

        /// <summary>
        /// Packed ARGB destination and per-pixel packed sources, with alpha in bits 24-31.
        /// </summary>
        internal override void CopyBitmap(Int32[] bitmapData, int l, int bufferSize, int[] colors, int index1,
            byte[] alphas, int index2)
        {
            byte a, b, c, d, sa, sb, sc, sd;
            for (int i = 0; i < bufferSize; i++)
            {
                if (alphas[index2 + i] != 0)
                {
                    sa = (byte) ((colors[index1 + i] >> 24) & 0xff);
                    sb = (byte) ((colors[index1 + i] >> 16) & 0xff);
                    sc = (byte) ((colors[index1 + i] >> 8) & 0xff);
                    sd = (byte) ((colors[index1 + i]) & 0xff);

                    // For coverage below 255, (sa*cov + 255) >> 8 approximates sa*cov/255. For
                    // example, 200 at coverage 128 gives (25600 + 255) >> 8 = 100. At coverage 255
                    // the expression would return sa unchanged, so the test only saves work.
                    if (alphas[index2 + i] < 0xff)
                        sa = (byte) ((sa*alphas[index2 + i] + 0xff) >> 8);

                    if (sa != 0)
                    {
                        a = (byte) ((bitmapData[l + i] >> 24) & 0xff);
                        b = (byte) ((bitmapData[l + i] >> 16) & 0xff);
                        c = (byte) ((bitmapData[l + i] >> 8) & 0xff);
                        d = (byte) ((bitmapData[l + i]) & 0xff);

                        // r_a and r_sa are the complements that give each side's share outside the
                        // other's alpha.
                        var r_a = (byte) (0xff - a);
                        var r_sa = (byte) (0xff - sa);
                        // Example with an opaque source and destination, b = 200 and sb = 100. The
                        // sum 25500 + 51000 exceeds 65025, so the second branch gives
                        // 255*11475/100 + 255 = 29516, and 29516 >> 8 = 115. With b = 50 instead,
                        // 25500 + 12750 stays below 65025 and the channel becomes 0.
                        int b_sa = b*sa, c_sa = c*sa, d_sa = d*sa, sb_a = sb*a, sc_a = sc*a, sd_a = sd*a, sa_a = sa*a;
                        // The else branch divides by the source channel. A zero channel would
                        // reach it when b > a, so it takes the first branch, and the else branch
                        // is capped at 0xFFFF before the shift.
                        b = (byte) ((sb == 0 || sb_a + b_sa <= sa_a ? sb*r_a + b*r_sa : System.Math.Min(sa*(sb_a + b_sa - sa_a)/sb + sb*r_a + b*r_sa + 0xff, 0xffff)) >> 8);
                        c = (byte) ((sc == 0 || sc_a + c_sa <= sa_a ? sc*r_a + c*r_sa : System.Math.Min(sa*(sc_a + c_sa - sa_a)/sc + sc*r_a + c*r_sa + 0xff, 0xffff)) >> 8);
                        d = (byte) ((sd == 0 || sd_a + d_sa <= sa_a ? sd*r_a + d*r_sa : System.Math.Min(sa*(sd_a + d_sa - sa_a)/sd + sd*r_a + d*r_sa + 0xff, 0xffff)) >> 8);

                        // The result alpha is the union with a rounded product. For example, sa =
                        // a = 128 gives 128 + 128 - ((16384 + 255) >> 8) = 192.
                        a = (byte) (sa + a - ((sa*a + 0xff) >> 8));
                        bitmapData[l + i] = (a << 24) + (b << 16) + (c << 8) + (d);
                    }
                }
            }
        }

        /// <summary>
        /// The same blend with one packed ARGB color. Its color channels are read once, but its
        /// alpha is re-read per pixel because coverage rescales it.
        /// </summary>
        internal override void CopyBitmap(Int32[] bitmapData, int l, int bufferSize, int color, byte[] alphas,
            int index)
        {
            byte a, b, c, d, sa, sb, sc, sd;
            sb = (byte) ((color >> 16) & 0xff);
            sc = (byte) ((color >> 8) & 0xff);
            sd = (byte) ((color) & 0xff);

            for (int i = 0; i < bufferSize; i++)
            {
                if (alphas[index + i] != 0)
                {
                    sa = (byte) ((color >> 24) & 0xff);
                    if (alphas[index + i] < 0xff)
                        sa = (byte) ((sa*alphas[index + i] + 0xff) >> 8);

                    if (sa != 0)
                    {
                        a = (byte) ((bitmapData[l + i] >> 24) & 0xff);
                        b = (byte) ((bitmapData[l + i] >> 16) & 0xff);
                        c = (byte) ((bitmapData[l + i] >> 8) & 0xff);
                        d = (byte) ((bitmapData[l + i]) & 0xff);

                        byte r_a = (byte) (0xff - a);
                        byte r_sa = (byte) (0xff - sa);
                        int b_sa = b*sa, c_sa = c*sa, d_sa = d*sa, sb_a = sb*a, sc_a = sc*a, sd_a = sd*a, sa_a = sa*a;
                        b = (byte) ((sb == 0 || sb_a + b_sa <= sa_a ? sb*r_a + b*r_sa : System.Math.Min(sa*(sb_a + b_sa - sa_a)/sb + sb*r_a + b*r_sa + 0xff, 0xffff)) >> 8);
                        c = (byte) ((sc == 0 || sc_a + c_sa <= sa_a ? sc*r_a + c*r_sa : System.Math.Min(sa*(sc_a + c_sa - sa_a)/sc + sc*r_a + c*r_sa + 0xff, 0xffff)) >> 8);
                        d = (byte) ((sd == 0 || sd_a + d_sa <= sa_a ? sd*r_a + d*r_sa : System.Math.Min(sa*(sd_a + d_sa - sa_a)/sd + sd*r_a + d*r_sa + 0xff, 0xffff)) >> 8);

                        a = (byte) (sa + a - ((sa*a + 0xff) >> 8));

                        bitmapData[l + i] = (a << 24) + (b << 16) + (c << 8) + (d);
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte pixels with alpha last in both bitmapData and colors; byte 0 of a source pairs
        /// with byte 0 of the destination.
        /// </summary>
        internal override void CopyBitmap(byte[] bitmapData, int l, int bufferSize, byte[] colors, int index1,
            byte[] alphas, int index2)
        {
            byte a, b, c, d, sa, sb, sc, sd;
            for (int i = 0; i < bufferSize; i++)
            {
                if (alphas[index2 + i] != 0)
                {
                    sb = colors[index1 + 4*i];
                    sc = colors[index1 + 4*i + 1];
                    sd = colors[index1 + 4*i + 2];
                    sa = colors[index1 + 4*i + 3];

                    if (alphas[index2 + i] < 0xff)
                        sa = (byte) ((sa*alphas[index2 + i] + 0xff) >> 8);

                    if (sa != 0)
                    {
                        b = bitmapData[l + 4*i];
                        c = bitmapData[l + 4*i + 1];
                        d = bitmapData[l + 4*i + 2];
                        a = bitmapData[l + 4*i + 3];

                        byte r_a = (byte) (0xff - a);
                        byte r_sa = (byte) (0xff - sa);
                        int b_sa = b*sa, c_sa = c*sa, d_sa = d*sa, sb_a = sb*a, sc_a = sc*a, sd_a = sd*a, sa_a = sa*a;
                        b = (byte) ((sb == 0 || sb_a + b_sa <= sa_a ? sb*r_a + b*r_sa : System.Math.Min(sa*(sb_a + b_sa - sa_a)/sb + sb*r_a + b*r_sa + 0xff, 0xffff)) >> 8);
                        c = (byte) ((sc == 0 || sc_a + c_sa <= sa_a ? sc*r_a + c*r_sa : System.Math.Min(sa*(sc_a + c_sa - sa_a)/sc + sc*r_a + c*r_sa + 0xff, 0xffff)) >> 8);
                        d = (byte) ((sd == 0 || sd_a + d_sa <= sa_a ? sd*r_a + d*r_sa : System.Math.Min(sa*(sd_a + d_sa - sa_a)/sd + sd*r_a + d*r_sa + 0xff, 0xffff)) >> 8);

                        a = (byte) (sa + a - ((sa*a + 0xff) >> 8));

                        bitmapData[l + 4*i] = b;
                        bitmapData[l + 4*i + 1] = c;
                        bitmapData[l + 4*i + 2] = d;
                        bitmapData[l + 4*i + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte destination with one packed color: bits 16-23, 8-15 and 0-7 go to bytes 0, 1
        /// and 2, and the alpha goes to byte 3.
        /// </summary>
        internal override void CopyBitmap(byte[] bitmapData, int l, int bufferSize, int color, byte[] alphas, int index)
        {
            byte a, b, c, d, sa, sb, sc, sd;
            sb = (byte) ((color >> 16) & 0xff);
            sc = (byte) ((color >> 8) & 0xff);
            sd = (byte) ((color) & 0xff);

            for (int i = 0; i < bufferSize; i++)
            {
                if (alphas[index + i] != 0)
                {
                    sa = (byte) ((color >> 24) & 0xff);
                    if (alphas[index + i] < 0xff)
                        sa = (byte) ((sa*alphas[index + i] + 0xff) >> 8);

                    if (sa != 0)
                    {
                        b = bitmapData[l + 4*i];
                        c = bitmapData[l + 4*i + 1];
                        d = bitmapData[l + 4*i + 2];
                        a = bitmapData[l + 4*i + 3];

                        byte r_a = (byte) (0xff - a);
                        byte r_sa = (byte) (0xff - sa);
                        int b_sa = b*sa, c_sa = c*sa, d_sa = d*sa, sb_a = sb*a, sc_a = sc*a, sd_a = sd*a, sa_a = sa*a;
                        b = (byte) ((sb == 0 || sb_a + b_sa <= sa_a ? sb*r_a + b*r_sa : System.Math.Min(sa*(sb_a + b_sa - sa_a)/sb + sb*r_a + b*r_sa + 0xff, 0xffff)) >> 8);
                        c = (byte) ((sc == 0 || sc_a + c_sa <= sa_a ? sc*r_a + c*r_sa : System.Math.Min(sa*(sc_a + c_sa - sa_a)/sc + sc*r_a + c*r_sa + 0xff, 0xffff)) >> 8);
                        d = (byte) ((sd == 0 || sd_a + d_sa <= sa_a ? sd*r_a + d*r_sa : System.Math.Min(sa*(sd_a + d_sa - sa_a)/sd + sd*r_a + d*r_sa + 0xff, 0xffff)) >> 8);

                        a = (byte) (sa + a - ((sa*a + 0xff) >> 8));

                        bitmapData[l + 4*i] = b;
                        bitmapData[l + 4*i + 1] = c;
                        bitmapData[l + 4*i + 2] = d;
                        bitmapData[l + 4*i + 3] = a;
                    }
                }
            }
        }
        /// <summary>
        /// Three-byte destination without alpha, so a is fixed at 255 and r_a is 0. This leaves the
        /// source only its burn term and the destination only its share outside sa.
        /// </summary>
        internal override void ProcessToolbar(byte[] bitmapData, int l, int bufferSize, byte[] colors, int index1,
            byte[] alphas, int index2)
        {
            const byte a = 0xff;
            byte b, c, d, sa, sb, sc, sd;
            for (int i = 0; i < bufferSize; i++)
            {
                if (alphas[index2 + i] != 0)
                {
                    sa = colors[index1 + 4*i + 3];
                    sb = colors[index1 + 4*i];
                    sc = colors[index1 + 4*i + 1];
                    sd = colors[index1 + 4*i + 2];
                    if (alphas[index2 + i] < 0xff)
                        sa = (byte) ((sa*alphas[index2 + i] + 0xff) >> 8);

                    if (sa != 0)
                    {
                        b = bitmapData[l + 3*i];
                        c = bitmapData[l + 3*i + 1];
                        d = bitmapData[l + 3*i + 2];

                        byte r_a = (byte) (0xff - a);
                        byte r_sa = (byte) (0xff - sa);
                        int c_sa = c*sa, d_sa = d*sa, b_sa = b*sa, sc_a = sc*a, sd_a = sd*a, sb_a = sb*a, sa_a = sa*a;
                        // These lines have no zero-channel guard or cap. With a = 255 the second
                        // branch needs b*sa > sa*255, which is impossible for a byte b, so sb = 0
                        // never reaches the division. Also, sa*(...)/sb is at most sa*255, so the
                        // sum stays at or below 65280 before the shift.
                        b = (byte) ((sb_a + b_sa <= sa_a ? sb*r_a + b*r_sa : sa*(sb_a + b_sa - sa_a)/sb + sb*r_a + b*r_sa + 0xff) >> 8);
                        c = (byte) ((sc_a + c_sa <= sa_a ? sc*r_a + c*r_sa : sa*(sc_a + c_sa - sa_a)/sc + sc*r_a + c*r_sa + 0xff) >> 8);
                        d = (byte) ((sd_a + d_sa <= sa_a ? sd*r_a + d*r_sa : sa*(sd_a + d_sa - sa_a)/sd + sd*r_a + d*r_sa + 0xff) >> 8);

                        bitmapData[l + 3*i] = b;
                        bitmapData[l + 3*i + 1] = c;
                        bitmapData[l + 3*i + 2] = d;
                    }
                }
            }
        }
        /// <summary>
        /// Single-color form for three-byte pixels. Unlike the other overloads, coverage below 255
        /// scales the three color channels as well as the alpha e.
        /// </summary>
        internal override void ProcessToolbar(byte[] bitmapData, int l, int bufferSize, int color, byte[] alphas,
            int index)
        {
            const int a = 0xff;
            byte b, c, d, e, sb, sc, sd;
            for (int i = 0; i < bufferSize; i++)
            {
                if (alphas[index + i] != 0)
                {
                    e = (byte) ((color >> 24) & 0xff);
                    sb = (byte) ((color >> 16) & 0xff);
                    sc = (byte) ((color >> 8) & 0xff);
                    sd = (byte) ((color) & 0xff);
                    if (alphas[index + i] < 0xff)
                    {
                        sb = (byte) ((sb *alphas[index + i] + 0xff) >> 8);
                        sc = (byte) ((sc *alphas[index + i] + 0xff) >> 8);
                        sd = (byte) ((sd *alphas[index + i] + 0xff) >> 8);

                        e = (byte) ((e*alphas[index + i] + 0xff) >> 8);
                    }

                    // The fixed a = 255 keeps the unguarded division and the uncapped sum in
                    // range, as in the overload above.
                    if (e != 0)
                    {
                        b = bitmapData[l + 3*i];
                        c = bitmapData[l + 3*i + 1];
                        d = bitmapData[l + 3*i + 2];

                        int r_a = (0xff - a);
                        byte r_sa = (byte) (0xff - e);
                        int b_sa = b*e, c_sa = c*e, d_sa = d*e, sb_a = sb*a, sc_a = sc*a, sd_a = sd*a, sa_a = e*a;

                        b = (byte) ((sb_a + b_sa <= sa_a ? sb*r_a + b*r_sa : e*(sb_a + b_sa - sa_a)/sb + sb*r_a + b*r_sa + 0xff) >> 8);
                        c = (byte) ((sc_a + c_sa <= sa_a ? sc*r_a + c*r_sa : e*(sc_a + c_sa - sa_a)/sc + sc*r_a + c*r_sa + 0xff) >> 8);
                        d = (byte) ((sd_a + d_sa <= sa_a ? sd*r_a + d*r_sa : e*(sd_a + d_sa - sa_a)/sd + sd*r_a + d*r_sa + 0xff) >> 8);

                        bitmapData[l + 3*i] = b;
                        bitmapData[l + 3*i + 1] = c;
                        bitmapData[l + 3*i + 2] = d;
                    }
                }
            }
        }

        /// <summary>
        /// One-byte destination treated as opaque. Here colors holds a value at 2*i and its alpha
        /// at 2*i + 1, and only the alpha is scaled by coverage.
        /// </summary>
        internal override void UnregisterIcon(byte[] bitmapData, int l, int bufferSize, byte[] colors, int index1,
            byte[] alphas, int index2)
        {
            const byte a = 0xff;
            byte b, c, d;
            for (int i = 0; i < bufferSize; i++)
            {
                if (alphas[index2 + i] != 0)
                {
                    d = colors[index1 + 2*i];
                    c = colors[index1 + 2*i + 1];
                    if (alphas[index2 + i] < 0xff)
                        c = (byte) ((c *alphas[index2 + i] + 0xff) >> 8);

                    if (c != 0)
                    {
                        b = bitmapData[l + i];

                        var r_a = (0xff - a);
                        byte r_sa = (byte) (0xff - c);
                        int b_sa = b*c, sb_a = d*a, sa_a = c*a;

                        // With a fixed at 255, a zero value d always takes the first branch,
                        // because b*c cannot exceed c*255. The division by d is therefore reached
                        // only when d is nonzero.
                        b = (byte) ((sb_a + b_sa <= sa_a ? d*r_a + b*r_sa : c*(sb_a + b_sa - sa_a)/d + d*r_a + b*r_sa + 0xff) >> 8);

                        bitmapData[l + i] = b;
                    }
                }
            }
        }

        /// <summary>
        /// Single-color form: the value comes from bits 0-7 and the alpha from bits 8-15, with the
        /// alpha rescaled by coverage for each pixel.
        /// </summary>
        internal override void UnregisterIcon(byte[] bitmapData, int l, int bufferSize, int color, byte[] alphas,
            int index)
        {
            const int a = 0xff;
            byte b, c, d = (byte) ((color) & 0xff);
            for (int i = 0; i < bufferSize; i++)
            {
                if (alphas[index + i] != 0)
                {
                    c = (byte) ((color >> 8) & 0xff);
                    if (alphas[index + i] < 0xff)
                        c = (byte) ((c *alphas[index + i] + 0xff) >> 8);

                    if (c != 0)
                    {
                        b = bitmapData[l + i];

                        var r_a = (0xff - a);
                        byte r_sa = (byte) (0xff - c);
                        int b_sa = b*c, sb_a = d*a, sa_a = c*a;

                        b = (byte) ((sb_a + b_sa <= sa_a ? d*r_a + b*r_sa : c*(sb_a + b_sa - sa_a)/d + d*r_a + b*r_sa + 0xff) >> 8);

                        bitmapData[l + i] = b;
                    }
                }
            }
        }

        /// <summary>
        /// Two-byte destination holding a value and its alpha. The real destination alpha takes
        /// part here, so the second branch keeps the d == 0 guard and the 0xFFFF cap of the
        /// four-byte overloads.
        /// </summary>
        internal override void ReduceTeltanex(byte[] bitmapData, int l, int bufferSize, byte[] colors, int index1,
            byte[] alphas, int index2)
        {
            byte a, b, c, d;
            for (int i = 0; i < bufferSize; i++)
            {
                if (alphas[index2 + i] != 0)
                {
                    d = colors[index1 + 2*i];
                    c = colors[index1 + 2*i + 1];
                    if (alphas[index2 + i] < 0xff)
                        c = (byte) ((c*alphas[index2 + i] + 0xff) >> 8);

                    if (c != 0)
                    {
                        b = bitmapData[l + 2*i];
                        a = bitmapData[l + 2*i + 1];

                        var r_a = (byte) (0xff - a);
                        byte r_sa = (byte) (0xff - c);
                        int b_sa = b*c, sa_a = c*a, sb_a = d*a;

                        b = (byte) ((d == 0 || sb_a + b_sa <= sa_a ? d*r_a + b*r_sa : System.Math.Min(c*(sb_a + b_sa - sa_a)/d + d*r_a + b*r_sa + 0xff, 0xffff)) >> 8);
                        // The result alpha is the union of source and destination alpha, rounded
                        // as in CopyBitmap.
                        a = (byte) (c + a - ((c*a + 0xff) >> 8));

                        bitmapData[l + 2*i] = b;
                        bitmapData[l + 2*i + 1] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Single-color form for two-byte pixels. The destination alpha is read per pixel into a1,
        /// which drives both the blend and the union alpha.
        /// </summary>
        internal override void ReduceTeltanex(byte[] bitmapData, int l, int bufferSize, int color, byte[] alphas,
            int index)
        {
            const int a = 0xff;
            byte b, c, d = (byte) ((color) & 0xff);
            for (int i = 0; i < bufferSize; i++)
            {
                if (alphas[index + i] != 0)
                {
                    c = (byte) ((color >> 8) & 0xff);
                    if (alphas[index + i] < 0xff)
                        c = (byte) ((c*alphas[index + i] + 0xff) >> 8);

                    if (c != 0)
                    {
                        b = bitmapData[l + 2*i];
                        int a1 = bitmapData[l + 2*i + 1];

                        var r_a = (byte) (0xff - a1);
                        byte r_sa = (byte) (0xff - c);
                        int b_sa = b*c, sa_a = c*a1, sb_a = d*a1;

                        b = (byte) ((d == 0 || sb_a + b_sa <= sa_a ? d*r_a + b*r_sa : System.Math.Min(c*(sb_a + b_sa - sa_a)/d + d*r_a + b*r_sa + 0xff, 0xffff)) >> 8);
                        a1 = (byte) (c + a1 - (((c*a1) + 0xff) >> 8));

                        bitmapData[l + 2*i] = b;
                        bitmapData[l + 2*i + 1] = (byte) a1;
                    }
                }
            }
        }
    }
}
