/*
 * Applies a two-branch per-channel blend to the same five pixel layouts as FileDictionary, using
 * integer arithmetic throughout. For each pixel, a zero mask skips it, source alpha is scaled by
 * the mask only when the mask is below 255, and a zero result also skips it. Each channel is
 * computed from the incoming value Sc, the existing value Dc, and the alphas Sa and Da. If Sc·Da +
 * Dc·Sa ≤ Sa·Da, the result is (Sc·(255 − Da) + Dc·(255 − Sa)) >> 8; otherwise Sa·(Sc·Da + Dc·Sa −
 * Sa·Da) / Sc and a rounding 255 are added first. Layouts with a destination alpha store the alpha
 * union; those without one treat Da as 255.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class PluginScope : ViewTable
    {
        #region Constructors and Destructors

        public PluginScope()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Packed ARGB source and destination: source bytes 16-23, 8-15 and 0-7 pair with the
        /// destination's bytes at the same positions, and each side's top byte is its alpha.
        /// </summary>
        internal override void PrintTeltanex(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            {
                byte a, b, c, d, alpha, r, g, b2;
                for (int i = 0; i < count; ++i)
                {
                    if (mask[maskOffset + i] == 0)
                    {
                        continue;
                    }

                    alpha = (byte) ((source[sourceOffset + i] >> 24) & 0xFF);
                    r = (byte) ((source[sourceOffset + i] >> 16) & 0xFF);
                    g = (byte) ((source[sourceOffset + i] >> 8) & 0xFF);
                    b2 = (byte) ((source[sourceOffset + i]) & 0xFF);

                    // A full mask leaves alpha exact; otherwise the result is (alpha × mask + 255)
                    // >> 8, so 200 × 128 gives 25855 >> 8 = 100.
                    if (mask[maskOffset + i] < 0xFF)
                    {
                        alpha = (byte) ((alpha * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (alpha == 0)
                    {
                        continue;
                    }

                    a = (byte) ((destination[destinationOffset + i] >> 24) & 0xFF);
                    b = (byte) ((destination[destinationOffset + i] >> 16) & 0xFF);
                    c = (byte) ((destination[destinationOffset + i] >> 8) & 0xFF);
                    d = (byte) ((destination[destinationOffset + i]) & 0xFF);

                    // sa = 255 − Da weights the incoming channel and sp = 255 − Sa weights the
                    // existing channel in the base term.
                    byte sa = (byte) (255 - a);
                    byte sp = (byte) (255 - alpha);

                    // sbm, scm and sdm are each existing channel × Sa; dbm, dcm and ddm below are
                    // each incoming channel × Da; dama is Sa × Da. Each product is at most 65025.
                    int sbm = b * alpha;
                    int scm = c * alpha;
                    int sdm = d * alpha;

                    int dbm = r * a;
                    int dcm = g * a;
                    int ddm = b2 * a;

                    int dama = alpha * a;

                    // The first branch is taken when the incoming channel is 0, which also keeps
                    // the division by r from running on zero. Otherwise the extra term is added,
                    // and the sum is capped at 0xffff so the shifted result fits a byte. Example
                    // with Sa = Da = 255, incoming 100 and existing 200: 25500 + 51000 > 65025, so
                    // 255 × 11475 / 100 = 29261, and adding 255 gives 29516 >> 8 = 115. With
                    // existing 100 instead, the sum 51000 ≤ 65025 and the result is 0.
                    b = (byte) ((r == 0 || (dbm + sbm) <= dama ? r * sa + b * sp : System.Math.Min(alpha * (dbm + sbm - dama) / r + r * sa + b * sp + 255, 0xffff)) >> 8);
                    c = (byte) ((g == 0 || (dcm + scm) <= dama ? g * sa + c * sp : System.Math.Min(alpha * (dcm + scm - dama) / g + g * sa + c * sp + 255, 0xffff)) >> 8);
                    d = (byte) ((b2 == 0 || (ddm + sdm) <= dama ? b2 * sa + d * sp : System.Math.Min(alpha * (ddm + sdm - dama) / b2 + b2 * sa + d * sp + 255, 0xffff)) >> 8);
                    // Union of the two alphas with rounding: 128 and 128 give 128 + 128 − ((16384
                    // + 255) >> 8) = 192, and an alpha of 255 on either side always yields 255.
                    a = (byte) (alpha + a - ((alpha * a + 0xFF) >> 8));
                    destination[destinationOffset + i] = (a << 24) | (b << 16) | (c << 8) | (d);
                }
            }
        }

        /// <summary>
        /// Same blend with one packed ARGB colour for all pixels. The colour channels are unpacked
        /// once, while alpha is re-read on each pixel because the mask scaling overwrites it.
        /// </summary>
        internal override void PrintTeltanex(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte a, b, c, d, alpha;
            byte r = (byte) ((color >> 16) & 0xFF);
            byte g = (byte) ((color >> 8) & 0xFF);
            byte b2 = (byte) ((color) & 0xFF);

            for (int i = 0; i < count; ++i)
            {
                if (mask[maskOffset + i] == 0)
                {
                    continue;
                }

                alpha = (byte) ((color >> 24) & 0xFF);
                if (mask[maskOffset + i] < 0xFF)
                {
                    alpha = (byte) ((alpha * mask[maskOffset + i] + 255) >> 8);
                }

                if (alpha == 0)
                {
                    continue;
                }

                a = (byte) ((destination[destinationOffset + i] >> 24) & 0xFF);
                b = (byte) ((destination[destinationOffset + i] >> 16) & 0xFF);
                c = (byte) ((destination[destinationOffset + i] >> 8) & 0xFF);
                d = (byte) ((destination[destinationOffset + i]) & 0xFF);

                byte sa = (byte) (255 - a);
                byte sp = (byte) (255 - alpha);

                int sbm = b * alpha;
                int scm = c * alpha;
                int sdm = d * alpha;

                int dbm = r * a;
                int dcm = g * a;
                int ddm = b2 * a;

                int dama = alpha * a;

                b = (byte) ((r == 0 || (dbm + sbm) <= dama ? r * sa + b * sp : System.Math.Min(alpha * (dbm + sbm - dama) / r + r * sa + b * sp + 255, 0xffff)) >> 8);
                c = (byte) ((g == 0 || (dcm + scm) <= dama ? g * sa + c * sp : System.Math.Min(alpha * (dcm + scm - dama) / g + g * sa + c * sp + 255, 0xffff)) >> 8);
                d = (byte) ((b2 == 0 || (ddm + sdm) <= dama ? b2 * sa + d * sp : System.Math.Min(alpha * (ddm + sdm - dama) / b2 + b2 * sa + d * sp + 255, 0xffff)) >> 8);
                a = (byte) (alpha + a - ((alpha * a + 0xFF) >> 8));
                destination[destinationOffset + i] = (a << 24) | (b << 16) | (c << 8) | (d);
            }
        }

        /// <summary>
        /// Four bytes per pixel on both sides, with alpha at byte 3; bytes 0-2 blend position by
        /// position, and the union alpha goes to byte 3.
        /// </summary>
        internal override void PrintTeltanex(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            {
                byte a, b, c, d, alpha, r, g, b2;
                for (int i = 0; i < count; ++i)
                {
                    if (mask[maskOffset + i] == 0)
                    {
                        continue;
                    }

                    // opacity
                    r = source[sourceOffset + 4 * i];
                    g = source[sourceOffset + 4 * i + 1];
                    b2 = source[sourceOffset + 4 * i + 2];
                    alpha = source[sourceOffset + 4 * i + 3];
                    if (mask[maskOffset + i] < 0xFF)
                    {
                        alpha = (byte) ((alpha * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (alpha == 0)
                    {
                        continue;
                    }

                    b = destination[destinationOffset + 4 * i];
                    c = destination[destinationOffset + 4 * i + 1];
                    d = destination[destinationOffset + 4 * i + 2];
                    a = destination[destinationOffset + 4 * i + 3];

                    byte sa = (byte) (255 - a);
                    byte sp = (byte) (255 - alpha);

                    int sbm = b * alpha;
                    int scm = c * alpha;
                    int sdm = d * alpha;

                    int dbm = r * a;
                    int dcm = g * a;
                    int ddm = b2 * a;

                    int dama = alpha * a;

                    b = (byte) ((r == 0 || (dbm + sbm) <= dama ? r * sa + b * sp : System.Math.Min(alpha * (dbm + sbm - dama) / r + r * sa + b * sp + 255, 0xffff)) >> 8);
                    c = (byte) ((g == 0 || (dcm + scm) <= dama ? g * sa + c * sp : System.Math.Min(alpha * (dcm + scm - dama) / g + g * sa + c * sp + 255, 0xffff)) >> 8);
                    d = (byte) ((b2 == 0 || (ddm + sdm) <= dama ? b2 * sa + d * sp : System.Math.Min(alpha * (ddm + sdm - dama) / b2 + b2 * sa + d * sp + 255, 0xffff)) >> 8);
                    a = (byte) (alpha + a - ((alpha * a + 0xFF) >> 8));
                    destination[destinationOffset + 4 * i] = b;
                    destination[destinationOffset + 4 * i + 1] = c;
                    destination[destinationOffset + 4 * i + 2] = d;
                    destination[destinationOffset + 4 * i + 3] = a;
                }
            }
        }

        /// <summary>
        /// Solid-colour four-byte form: colour bits 16-23, 8-15 and 0-7 blend into bytes 0, 1 and
        /// 2, and the colour's top byte is the alpha.
        /// </summary>
        internal override void PrintTeltanex(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte a, b, c, d, alpha;
            byte r = (byte) ((color >> 16) & 0xFF);
            byte g = (byte) ((color >> 8) & 0xFF);
            byte b2 = (byte) ((color) & 0xFF);

            for (int i = 0; i < count; ++i)
            {
                if (mask[maskOffset + i] == 0)
                {
                    continue;
                }

                alpha = (byte) ((color >> 24) & 0xFF);
                if (mask[maskOffset + i] < 0xFF)
                {
                    alpha = (byte) ((alpha * mask[maskOffset + i] + 255) >> 8);
                }

                if (alpha == 0)
                {
                    continue;
                }

                b = destination[destinationOffset + 4 * i];
                c = destination[destinationOffset + 4 * i + 1];
                d = destination[destinationOffset + 4 * i + 2];
                a = destination[destinationOffset + 4 * i + 3];

                byte sa = (byte) (255 - a);
                byte sp = (byte) (255 - alpha);

                int sbm = b * alpha;
                int scm = c * alpha;
                int sdm = d * alpha;

                int dbm = r * a;
                int dcm = g * a;
                int ddm = b2 * a;

                int dama = alpha * a;

                b = (byte) ((r == 0 || (dbm + sbm) <= dama ? r * sa + b * sp : System.Math.Min(alpha * (dbm + sbm - dama) / r + r * sa + b * sp + 255, 0xffff)) >> 8);
                c = (byte) ((g == 0 || (dcm + scm) <= dama ? g * sa + c * sp : System.Math.Min(alpha * (dcm + scm - dama) / g + g * sa + c * sp + 255, 0xffff)) >> 8);
                d = (byte) ((b2 == 0 || (ddm + sdm) <= dama ? b2 * sa + d * sp : System.Math.Min(alpha * (ddm + sdm - dama) / b2 + b2 * sa + d * sp + 255, 0xffff)) >> 8);
                a = (byte) (alpha + a - ((alpha * a + 0xFF) >> 8));
                destination[destinationOffset + 4 * i] = b;
                destination[destinationOffset + 4 * i + 1] = c;
                destination[destinationOffset + 4 * i + 2] = d;
                destination[destinationOffset + 4 * i + 3] = a;
            }
        }

        /// <summary>
        /// Four-byte source onto a three-byte destination with no alpha, so Da is fixed at 255 and
        /// sa is 0. The base term is just the existing channel × (255 − Sa), and no alpha is
        /// written back.
        /// </summary>
        internal override void AttachServer(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte a = 0xFF;
            {
                byte r, g, b, alpha, cr, cg, cb;
                for (int i = 0; i < count; ++i)
                {
                    if (mask[maskOffset + i] == 0)
                    {
                        continue;
                    }

                    // opacity
                    cr = source[sourceOffset + 4 * i];
                    cg = source[sourceOffset + 4 * i + 1];
                    cb = source[sourceOffset + 4 * i + 2];
                    alpha = source[sourceOffset + 4 * i + 3];
                    if (mask[maskOffset + i] < 0xFF)
                    {
                        alpha = (byte) ((alpha * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (alpha == 0)
                    {
                        continue;
                    }

                    r = destination[destinationOffset + 3 * i];
                    g = destination[destinationOffset + 3 * i + 1];
                    b = destination[destinationOffset + 3 * i + 2];

                    byte sa = (byte) (255 - a);
                    byte sp = (byte) (255 - alpha);

                    int sbm = b * alpha;
                    int scm = g * alpha;
                    int sdm = r * alpha;

                    int dbm = cb * a;
                    int dcm = cg * a;
                    int ddm = cr * a;

                    int dama = alpha * a;

                    // The division needs no zero guard or cap here. With Da = 255, an incoming
                    // channel of 0 gives Dc·Sa ≤ 255·Sa, so the first branch is taken and the
                    // division is skipped. The second branch sums to at most 255·255 + 255 =
                    // 65280, which shifts to 255.
                    b = (byte) (((dbm + sbm) <= dama ? cb * sa + b * sp : alpha * (dbm + sbm - dama) / cb + cb * sa + b * sp + 255) >> 8);
                    g = (byte) (((dcm + scm) <= dama ? cg * sa + g * sp : alpha * (dcm + scm - dama) / cg + cg * sa + g * sp + 255) >> 8);
                    r = (byte) (((ddm + sdm) <= dama ? cr * sa + r * sp : alpha * (ddm + sdm - dama) / cr + cr * sa + r * sp + 255) >> 8);
                    destination[destinationOffset + 3 * i] = r;
                    destination[destinationOffset + 3 * i + 1] = g;
                    destination[destinationOffset + 3 * i + 2] = b;
                }
            }
        }

        /// <summary>
        /// Solid colour onto three-byte pixels. When the mask is below 255, this overload scales
        /// the colour channels as well as the alpha, each as (x × mask + 255) &gt;&gt; 8; the other
        /// overloads here scale only alpha.
        /// </summary>
        internal override void AttachServer(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte a = 0xFF;
            byte r, g, b;
            byte cr, cg, cb, alpha;

            for (int i = 0; i < count; ++i)
            {
                if (mask[maskOffset + i] == 0)
                {
                    continue;
                }

                // The colour is unpacked inside the loop because the mask scaling below overwrites
                // these values on each pixel.
                cr = (byte) ((color >> 16) & 0xFF);
                cg = (byte) ((color >> 8) & 0xFF);
                cb = (byte) ((color) & 0xFF);
                alpha = (byte) ((color >> 24) & 0xFF);
                if (mask[maskOffset + i] < 0xFF)
                {
                    // A channel above 0 stays above 0 after scaling, since x × mask + 255 ≥ 256. A
                    // zero channel therefore still takes the first branch below and never reaches
                    // the division.
                    cr = (byte) ((cr * mask[maskOffset + i] + 255) >> 8);
                    cg = (byte) ((cg * mask[maskOffset + i] + 255) >> 8);
                    cb = (byte) ((cb * mask[maskOffset + i] + 255) >> 8);
                    alpha = (byte) ((alpha * mask[maskOffset + i] + 255) >> 8);
                }

                if (alpha == 0)
                {
                    continue;
                }

                r = destination[destinationOffset + 3 * i];
                g = destination[destinationOffset + 3 * i + 1];
                b = destination[destinationOffset + 3 * i + 2];

                byte sa = (byte) (255 - a);
                byte sp = (byte) (255 - alpha);

                int sbm = b * alpha;
                int scm = g * alpha;
                int sdm = r * alpha;

                int dbm = cb * a;
                int dcm = cg * a;
                int ddm = cr * a;

                int dama = alpha * a;

                b = (byte) (((dbm + sbm) <= dama ? cb * sa + b * sp : alpha * (dbm + sbm - dama) / cb + cb * sa + b * sp + 255) >> 8);
                g = (byte) (((dcm + scm) <= dama ? cg * sa + g * sp : alpha * (dcm + scm - dama) / cg + cg * sa + g * sp + 255) >> 8);
                r = (byte) (((ddm + sdm) <= dama ? cr * sa + r * sp : alpha * (ddm + sdm - dama) / cr + cr * sa + r * sp + 255) >> 8);
                destination[destinationOffset + 3 * i] = r;
                destination[destinationOffset + 3 * i + 1] = g;
                destination[destinationOffset + 3 * i + 2] = b;
            }
        }

        /// <summary>
        /// Two-byte source (value, alpha) onto a one-byte destination with Da fixed at 255. As in
        /// the three-byte blend, a zero source value takes the first branch, and the second branch
        /// can't exceed 65280.
        /// </summary>
        internal override void SplitClient(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte a = 0xFF;
            {
                byte r, b, alpha;
                for (int i = 0; i < count; ++i)
                {
                    if (mask[maskOffset + i] == 0)
                    {
                        continue;
                    }

                    // opacity
                    r = source[sourceOffset + 2 * i];
                    alpha = source[sourceOffset + 2 * i + 1];
                    if (mask[maskOffset + i] < 0xFF)
                    {
                        alpha = (byte) ((alpha * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (alpha == 0)
                    {
                        continue;
                    }

                    b = destination[destinationOffset + i];

                    byte sa = (byte) (255 - a);
                    byte sp = (byte) (255 - alpha);

                    int sbm = b * alpha;

                    int dbm = r * a;

                    int dama = alpha * a;

                    b = (byte) (((dbm + sbm) <= dama ? r * sa + b * sp : alpha * (dbm + sbm - dama) / r + r * sa + b * sp + 255) >> 8);
                    destination[destinationOffset + i] = b;
                }
            }
        }

        /// <summary>
        /// Solid form of the one-byte blend: bits 0-7 of color are the value and bits 8-15 are the
        /// alpha.
        /// </summary>
        internal override void SplitClient(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte a = 0xFF;
            byte b;
            byte alpha;
            byte r = (byte) ((color) & 0xFF);

            for (int i = 0; i < count; ++i)
            {
                if (mask[maskOffset + i] == 0)
                {
                    continue;
                }
                alpha = (byte) ((color >> 8) & 0xFF);
                if (mask[maskOffset + i] < 0xFF)
                {
                    alpha = (byte) ((alpha * mask[maskOffset + i] + 255) >> 8);
                }

                if (alpha == 0)
                {
                    continue;
                }

                b = destination[destinationOffset + i];

                byte sa = (byte) (255 - a);
                byte sp = (byte) (255 - alpha);

                int sbm = b * alpha;

                int dbm = r * a;

                int dama = alpha * a;

                b = (byte) (((dbm + sbm) <= dama ? r * sa + b * sp : alpha * (dbm + sbm - dama) / r + r * sa + b * sp + 255) >> 8);
                destination[destinationOffset + i] = b;
            }
        }

        /// <summary>
        /// Two bytes per pixel on both sides, value then alpha. Here the destination alpha is real,
        /// so the zero guard and the 0xffff cap are kept, and the union alpha is written back.
        /// </summary>
        internal override void UncheckTemplate(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            {
                byte a, b, alpha, g;
                for (int i = 0; i < count; ++i)
                {
                    if (mask[maskOffset + i] == 0)
                    {
                        continue;
                    }

                    // opacity
                    g = source[sourceOffset + 2 * i];
                    alpha = source[sourceOffset + 2 * i + 1];
                    if (mask[maskOffset + i] < 0xFF)
                    {
                        alpha = (byte) ((alpha * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (alpha == 0)
                    {
                        continue;
                    }

                    b = destination[destinationOffset + 2 * i];
                    a = destination[destinationOffset + 2 * i + 1];

                    byte sa = (byte) (255 - a);
                    byte sp = (byte) (255 - alpha);

                    int sbm = b * alpha;

                    int dbm = g * a;

                    int dama = alpha * a;

                    b = (byte) ((g == 0 || (dbm + sbm) <= dama ? g * sa + b * sp : System.Math.Min(alpha * (dbm + sbm - dama) / g + g * sa + b * sp + 255, 0xffff)) >> 8);
                    a = (byte) (alpha + a - ((alpha * a + 0xFF) >> 8));
                    destination[destinationOffset + 2 * i] = b;
                    destination[destinationOffset + 2 * i + 1] = a;
                }
            }
        }

        /// <summary>
        /// Solid form of the two-byte blend, with the value from bits 0-7 of color and alpha from
        /// bits 8-15; Da is read from each destination pixel.
        /// </summary>
        internal override void UncheckTemplate(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte a = 0xFF;
            byte b;
            byte alpha;
            byte g = (byte) ((color) & 0xFF);

            for (int i = 0; i < count; ++i)
            {
                if (mask[maskOffset + i] == 0)
                {
                    continue;
                }
                alpha = (byte) ((color >> 8) & 0xFF);
                if (mask[maskOffset + i] < 0xFF)
                {
                    alpha = (byte) ((alpha * mask[maskOffset + i] + 255) >> 8);
                }

                if (alpha == 0)
                {
                    continue;
                }

                b = destination[destinationOffset + 2 * i];
                a = destination[destinationOffset + 2 * i + 1];

                byte sa = (byte) (255 - a);
                byte sp = (byte) (255 - alpha);

                int sbm = b * alpha;

                int dbm = g * a;

                int dama = alpha * a;

                // Same guarded, capped channel formula as in the packed overloads, followed by the
                // rounded alpha union.
                b = (byte) ((g == 0 || (dbm + sbm) <= dama ? g * sa + b * sp : System.Math.Min(alpha * (dbm + sbm - dama) / g + g * sa + b * sp + 255, 0xffff)) >> 8);
                a = (byte) (alpha + a - ((alpha * a + 0xFF) >> 8));
                destination[destinationOffset + 2 * i] = b;
                destination[destinationOffset + 2 * i + 1] = a;
            }
        }

        #endregion
    }
}
