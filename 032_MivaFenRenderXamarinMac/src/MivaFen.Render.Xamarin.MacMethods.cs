/*
 * Blends source pixels into a destination buffer in place with integer arithmetic, using a
 * two-branch per-channel formula built from products of source, destination and their alphas. Each
 * operation scales source alpha by a mask byte and skips pixels where either is zero. Every
 * channel is divided back to byte range by shifting right by 8. Like AspectFactory, it overrides
 * the StubLoader overload set for packed ARGB, RGBA bytes, gray, gray plus alpha and RGBA onto
 * RGB, so a caller can swap one set of blend functions for the other through the base type.
 * Formats without a destination alpha fix it at 255.
 */
using System.Linq;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Class which holds implementation of blend functions.
    /// </summary>
    internal class PaneCollection : StubLoader
    {

        /// <summary>
        /// No state: every method reads and writes only the arrays passed to it.
        /// </summary>
        public PaneCollection()
            : base()
        {

        }

        #region -. Alpha mask functions .-

        #region -. Packed ARGB .-

        /// <summary>
        /// Packed ARGB with a per-pixel source and mask; the parameter roles match the same
        /// overload in AspectFactory. A zero mask skips the pixel; otherwise the source alpha m is
        /// scaled by the mask.
        /// </summary>
        internal override void GeneratePlugin(int[] addressInstance, int queryHeader, int currentCategory, int[] urlHandle, int lockHeader, byte[] parentManager, int logHandle)
        {
            byte r, g, b;
            byte a0, r0, g0, b0;
            byte f;
            byte m;
            byte ip;
            int pn;
            int mn;
            int npm;
            int qm;
            int npr;
            int npg;
            int alpa;

            for (int i = 0; i < currentCategory; i++)
            {
                if (parentManager[logHandle + i] != 0)
                {
                    m = (byte)((urlHandle[lockHeader + i] >> 24) & 0xff);
                    r = (byte)((urlHandle[lockHeader + i] >> 16) & 0xff);
                    g = (byte)((urlHandle[lockHeader + i] >> 8) & 0xff);
                    b = (byte)((urlHandle[lockHeader + i] >> 0) & 0xff);
                    // At mask 255 the scaling would give (255m + 255) >> 8, which equals m for
                    // every byte, so this test only saves work.
                    if (parentManager[logHandle + i] < 255)
                        m = (byte)(((((int)((byte)parentManager[logHandle + i])) * ((int)((byte)m))) + 0x00ff) >> 8);
                    // m is 0 only when the source alpha or its rounded product with the mask is 0,
                    // and the destination pixel is then left untouched.
                    if (m != 0)
                    {
                        a0 = (byte)((addressInstance[queryHeader + i] >> 24) & 0xff);
                        r0 = (byte)((addressInstance[queryHeader + i] >> 16) & 0xff);
                        g0 = (byte)((addressInstance[queryHeader + i] >> 8) & 0xff);
                        b0 = (byte)((addressInstance[queryHeader + i] >> 0) & 0xff);

                        // ip and f are the complements of destination and source alpha. mn, pn and
                        // qm are each destination channel times source alpha, npm, npr and npg
                        // each source channel times destination alpha, and alpa the product of
                        // both alphas, all on a 0 to 65025 scale.
                        ip = (byte)((int)255 - (int)a0);
                        f = (byte)((int)255 - (int)m);

                        mn = (int)r0 * (int)m;
                        pn = (int)g0 * (int)m;
                        qm = (int)b0 * (int)m;
                        npm = (int)r * (int)a0;
                        npr = (int)g * (int)a0;
                        npg = (int)b * (int)a0;
                        alpa = (int)m * (int)a0;
                        // When src*dstA + dst*srcA <= srcA*dstA, the result is only the
                        // transparency-weighted terms, which darkens toward zero. Otherwise the
                        // excess is scaled by srcA and divided by the source channel, then 255 is
                        // added before the shift. A zero source channel takes the first form, so
                        // the divide never sees it.
                        r0 = (byte)((((npm + mn) <= alpa || r == 0) ? ((((int)r * (int)ip) + ((int)r0 * (int)f))) : System.Math.Min(((int)m * (((npm + mn) - alpa)) / (int)r) + (((int)r * (int)ip) + ((int)r0 * (int)f)) + 255, 0xffff)) >> 8);
                        // Each channel line follows the red one. With both alphas at 255, source
                        // 200 over destination 100 exceeds 65025 by 11475. Then 255 × 11475 / 200
                        // = 14630, plus 255 is 14885, which shifts to 58. A source of 50 stays
                        // under 65025, and with both complements 0 it yields 0.
                        g0 = (byte)((((npr + pn) <= alpa || g == 0) ? ((((int)g * (int)ip) + ((int)g0 * (int)f))) : System.Math.Min(((int)m * (((npr + pn) - alpa)) / (int)g) + (((int)g * (int)ip) + ((int)g0 * (int)f)) + 255, 0xffff)) >> 8);
                        // The cap at 0xffff keeps the shifted value at or below 255 before the
                        // byte cast, since dividing by a small source channel can make the first
                        // term large.
                        b0 = (byte)((((npg + qm) <= alpa || b == 0) ? ((((int)b * (int)ip) + ((int)b0 * (int)f))) : System.Math.Min(((int)m * (((npg + qm) - alpa)) / (int)b) + (((int)b * (int)ip) + ((int)b0 * (int)f)) + 255, 0xffff)) >> 8);
                        // Result alpha is the union, m + a0 minus their rounded product: m 128 and
                        // a0 128 give 128 + 128 - 64 = 192.
                        a0 = (byte)((int)m + (int)a0 - (((int)m * (int)a0) + 255 >> 8));
                        addressInstance[queryHeader + i] = (a0 << 24) + (r0 << 16) + (g0 << 8) + b0;
                    }
                }
            }
        }

        /// <summary>
        /// Single packed ARGB color, unpacked once before the loop. Inside the loop, f holds the
        /// mask-scaled color alpha and m is reassigned to its complement. The roles of f and m are
        /// therefore swapped relative to the per-pixel overload.
        /// </summary>
        internal override void GeneratePlugin(int[] addressInstance, int queryHeader, int currentCategory, int urlHandle, byte[] lockHeader, int parentManager)
        {
            byte r, g, b, f;
            byte a0, r0, g0, b0;
            byte m = (byte)((urlHandle >> 24) & 0xff);
            byte r1 = (byte)((urlHandle >> 16) & 0xff);
            byte g1 = (byte)((urlHandle >> 8) & 0xff);
            byte b1 = (byte)((urlHandle >> 0) & 0xff);
            byte ip;
            int pn;
            int mn;
            int npm;
            int qm;
            int npr;
            int npg;
            int alpa;

            for (int i = 0; i < currentCategory; i++)
            {
                if (lockHeader[parentManager + i] != 0)
                {
                    // f is reloaded from the color for every pixel because the mask scaling below
                    // overwrites it.
                    f = (byte)((urlHandle >> 24) & 0xff);
                    if (lockHeader[parentManager + i] < 255)
                        f = (byte)(((((int)((byte)lockHeader[parentManager + i])) * ((int)((byte)f))) + 0x00ff) >> 8);
                    if (f != 0)
                    {
                        r = r1;
                        g = g1;
                        b = b1;

                        a0 = (byte)((addressInstance[queryHeader + i] >> 24) & 0xff);
                        r0 = (byte)((addressInstance[queryHeader + i] >> 16) & 0xff);
                        g0 = (byte)((addressInstance[queryHeader + i] >> 8) & 0xff);
                        b0 = (byte)((addressInstance[queryHeader + i] >> 0) & 0xff);
                        ip = (byte)((int)255 - (int)a0);
                        m = (byte)((int)255 - (int)f);

                        mn = (int)r0 * (int)f;
                        pn = (int)g0 * (int)f;
                        qm = (int)b0 * (int)f;
                        npm = (int)r * (int)a0;
                        npr = (int)g * (int)a0;
                        npg = (int)b * (int)a0;
                        alpa = (int)f * (int)a0;
                        r0 = (byte)((((npm + mn) <= alpa || r == 0) ? ((((int)r * (int)ip) + ((int)r0 * (int)m))) : System.Math.Min(((int)f * (((npm + mn) - alpa)) / (int)r) + (((int)r * (int)ip) + ((int)r0 * (int)m)) + 255, 0xffff)) >> 8);
                        g0 = (byte)((((npr + pn) <= alpa || g == 0) ? ((((int)g * (int)ip) + ((int)g0 * (int)m))) : System.Math.Min(((int)f * (((npr + pn) - alpa)) / (int)g) + (((int)g * (int)ip) + ((int)g0 * (int)m)) + 255, 0xffff)) >> 8);
                        b0 = (byte)((((npg + qm) <= alpa || b == 0) ? ((((int)b * (int)ip) + ((int)b0 * (int)m))) : System.Math.Min(((int)f * (((npg + qm) - alpa)) / (int)b) + (((int)b * (int)ip) + ((int)b0 * (int)m)) + 255, 0xffff)) >> 8);
                        // Same alpha union as the per-pixel overload, with f as the source alpha.
                        a0 = (byte)((int)f + (int)a0 - (((int)f * (int)a0) + 255 >> 8));
                        addressInstance[queryHeader + i] = (a0 << 24) + (r0 << 16) + (g0 << 8) + b0;
                    }
                }
            }
        }

        #endregion

        #region -. RGBA bytes .-

        /// <summary>
        /// RGBA bytes, four per pixel in R, G, B, A order for source and destination, using the
        /// same mask scaling, zero skips and per-channel formula as the packed overload.
        /// </summary>
        internal override void GeneratePlugin(byte[] addressInstance, int queryHeader, int currentCategory, byte[] urlHandle, int lockHeader, byte[] parentManager, int logHandle)
        {
            byte r, g, b;
            byte a0, r0, g0, b0;
            byte m;
            byte f;
            byte ip;
            int pn;
            int mn;
            int npm;
            int qm;
            int npr;
            int npg;
            int alph;

            for (int i = 0; i < currentCategory; i++)
            {
                if (parentManager[logHandle + i] != 0)
                {
                    r = urlHandle[lockHeader + (4 * i)];
                    g = urlHandle[lockHeader + (4 * i) + 1];
                    b = urlHandle[lockHeader + (4 * i) + 2];
                    // Source alpha is the fourth byte of the pixel and is scaled by the mask
                    // below.
                    m = urlHandle[lockHeader + (4 * i) + 3];
                    if (parentManager[logHandle + i] < 255)
                        m = (byte)(((((int)((byte)parentManager[logHandle + i])) * ((int)((byte)m))) + 0x00ff) >> 8);
                    if (m != 0)
                    {
                        r0 = addressInstance[queryHeader + (4 * i)];
                        g0 = addressInstance[queryHeader + (4 * i) + 1];
                        b0 = addressInstance[queryHeader + (4 * i) + 2];
                        a0 = addressInstance[queryHeader + (4 * i) + 3];

                        ip = (byte)((int)255 - (int)a0);
                        f = (byte)((int)255 - (int)m);

                        mn = (int)r0 * (int)m;
                        pn = (int)g0 * (int)m;
                        qm = (int)b0 * (int)m;
                        npm = (int)r * (int)a0;
                        npr = (int)g * (int)a0;
                        npg = (int)b * (int)a0;
                        alph = (int)m * (int)a0;
                        r0 = (byte)((((npm + mn) <= alph || r == 0) ? ((((int)r * (int)ip) + ((int)r0 * (int)f))) : System.Math.Min(((int)m * (((npm + mn) - alph)) / (int)r) + (((int)r * (int)ip) + ((int)r0 * (int)f)) + 255, 0xffff)) >> 8);
                        g0 = (byte)((((npr + pn) <= alph || g == 0) ? ((((int)g * (int)ip) + ((int)g0 * (int)f))) : System.Math.Min(((int)m * (((npr + pn) - alph)) / (int)g) + (((int)g * (int)ip) + ((int)g0 * (int)f)) + 255, 0xffff)) >> 8);
                        b0 = (byte)((((npg + qm) <= alph || b == 0) ? ((((int)b * (int)ip) + ((int)b0 * (int)f))) : System.Math.Min(((int)m * (((npg + qm) - alph)) / (int)b) + (((int)b * (int)ip) + ((int)b0 * (int)f)) + 255, 0xffff)) >> 8);
                        // A fully transparent destination takes the scaled source alpha: a0 0
                        // gives m + 0 - ((0 + 255) >> 8) = m.
                        a0 = (byte)((int)m + (int)a0 - (((int)m * (int)a0) + 255 >> 8));
                        addressInstance[queryHeader + (4 * i)] = r0;
                        addressInstance[queryHeader + (4 * i) + 1] = g0;
                        addressInstance[queryHeader + (4 * i) + 2] = b0;
                        addressInstance[queryHeader + (4 * i) + 3] = a0;
                    }
                }
            }
        }

        /// <summary>
        /// Single RGBA color: urlHandle supplies alpha in its high byte and R, G, B below. The
        /// channels are unpacked once, while alpha is reread per pixel because mask scaling
        /// replaces it.
        /// </summary>
        internal override void GeneratePlugin(byte[] addressInstance, int queryHeader, int currentCategory, int urlHandle, byte[] lockHeader, int parentManager)
        {
            byte r, g, b;
            byte a0, r0, g0, b0;
            byte m;
            byte f;
            byte ip;
            int pn;
            int mn;
            int npm;
            int qm;
            int npr;
            int npg;
            int alph;
            byte r1 = (byte)((urlHandle >> 16) & 0xff);
            byte g1 = (byte)((urlHandle >> 8) & 0xff);
            byte b1 = (byte)((urlHandle >> 0) & 0xff);

            for (int i = 0; i < currentCategory; i++)
            {
                if (lockHeader[parentManager + i] != 0)
                {
                    m = (byte)((urlHandle >> 24) & 0xff);
                    if (lockHeader[parentManager + i] < 255)
                        m = (byte)(((((int)((byte)lockHeader[parentManager + i])) * ((int)((byte)m))) + 0x00ff) >> 8);
                    if (m != 0)
                    {
                        r = r1;
                        g = g1;
                        b = b1;
                        r0 = addressInstance[queryHeader + (4 * i)];
                        g0 = addressInstance[queryHeader + (4 * i) + 1];
                        b0 = addressInstance[queryHeader + (4 * i) + 2];
                        a0 = addressInstance[queryHeader + (4 * i) + 3];
                        ip = (byte)((int)255 - (int)a0);
                        f = (byte)((int)255 - (int)m);

                        mn = (int)r0 * (int)m;
                        pn = (int)g0 * (int)m;
                        qm = (int)b0 * (int)m;
                        npm = (int)r * (int)a0;
                        npr = (int)g * (int)a0;
                        npg = (int)b * (int)a0;
                        alph = (int)m * (int)a0;
                        r0 = (byte)((((npm + mn) <= alph || r == 0) ? ((((int)r * (int)ip) + ((int)r0 * (int)f))) : System.Math.Min(((int)m * (((npm + mn) - alph)) / (int)r) + (((int)r * (int)ip) + ((int)r0 * (int)f)) + 255, 0xffff)) >> 8);
                        g0 = (byte)((((npr + pn) <= alph || g == 0) ? ((((int)g * (int)ip) + ((int)g0 * (int)f))) : System.Math.Min(((int)m * (((npr + pn) - alph)) / (int)g) + (((int)g * (int)ip) + ((int)g0 * (int)f)) + 255, 0xffff)) >> 8);
                        b0 = (byte)((((npg + qm) <= alph || b == 0) ? ((((int)b * (int)ip) + ((int)b0 * (int)f))) : System.Math.Min(((int)m * (((npg + qm) - alph)) / (int)b) + (((int)b * (int)ip) + ((int)b0 * (int)f)) + 255, 0xffff)) >> 8);
                        a0 = (byte)((int)m + (int)a0 - (((int)m * (int)a0) + 255 >> 8));
                        addressInstance[queryHeader + (4 * i)] = r0;
                        addressInstance[queryHeader + (4 * i) + 1] = g0;
                        addressInstance[queryHeader + (4 * i) + 2] = b0;
                        addressInstance[queryHeader + (4 * i) + 3] = a0;
                    }
                }
            }
        }

        #endregion

        #region -. Gray .-

        /// <summary>
        /// Gray destination, one byte per pixel, from a two-byte source (value, then alpha). lt
        /// fixes the destination alpha at 255 because gray pixels carry none. As a result ip is 0,
        /// and only the destination times (255 - alpha) term of the base mix remains.
        /// </summary>
        internal override void DetachQueue(byte[] addressInstance, int queryHeader, int currentCategory, byte[] urlHandle, int lockHeader, byte[] parentManager, int logHandle)
        {
            byte lt = (byte)255;

            byte a, v;
            byte m;
            byte ip;
            byte f;
            int npm;
            int mn;
            int alph;

            for (int i = 0; i < currentCategory; i++)
            {
                if (parentManager[logHandle + i] != 0)
                {
                    a = urlHandle[lockHeader + (2 * i)];
                    v = urlHandle[lockHeader + (2 * i) + 1];

                    if (parentManager[logHandle + i] < 255)
                        v = (byte)(((((int)((byte)parentManager[logHandle + i])) * ((int)((byte)v))) + 0x00ff) >> 8);
                    if (v != 0)
                    {
                        m = addressInstance[queryHeader + i];
                        ip = (byte)((int)255 - (int)lt);
                        f = (byte)((int)255 - (int)v);
                        mn = (int)m * (int)v;
                        npm = (int)a * (int)lt;
                        alph = (int)v * (int)lt;
                        // With lt at 255, a zero source value makes npm 0 and mn = m·v ≤ 255·v =
                        // alph, so the first branch is taken and the division is not reached. The
                        // second branch also peaks at 65280 before the shift, so no cap is
                        // applied. Source 200 at alpha 255 over 100 gives 58.
                        m = (byte)((((npm + mn) <= alph) ? ((((int)a * (int)ip) + ((int)m * (int)f))) : (((int)v * (((npm + mn) - alph)) / (int)a) + (((int)a * (int)ip) + ((int)m * (int)f)) + 255)) >> 8);
                        addressInstance[queryHeader + i] = m;
                    }
                }
            }
        }

        /// <summary>
        /// Single gray color: bits 8-15 of urlHandle are the alpha v1 and bits 0-7 the value a1.
        /// Both are reset for every pixel because v is scaled by the mask in place.
        /// </summary>
        internal override void DetachQueue(byte[] addressInstance, int queryHeader, int currentCategory, int urlHandle, byte[] lockHeader, int parentManager)
        {
            byte lt = (byte)255;
            byte a, v;
            byte m;
            byte ip;
            byte f;
            int npm;
            int mn;
            int alph;
            byte v1 = (byte)((urlHandle >> 8) & 0xff);
            byte a1 = (byte)((urlHandle >> 0) & 0xff);
            for (int i = 0; i < currentCategory; i++)
            {
                if (lockHeader[parentManager + i] != 0)
                {
                    a = a1; v = v1;
                    if (lockHeader[parentManager + i] < 255)
                        v = (byte)(((((int)((byte)lockHeader[parentManager + i])) * ((int)((byte)v))) + 0x00ff) >> 8);
                    if (v != 0)
                    {
                        m = addressInstance[queryHeader + i];
                        ip = (byte)((int)255 - (int)lt);
                        f = (byte)((int)255 - (int)v);
                        mn = (int)m * (int)v;
                        npm = (int)a * (int)lt;
                        alph = (int)v * (int)lt;
                        m = (byte)((((npm + mn) <= alph) ? ((((int)a * (int)ip) + ((int)m * (int)f))) : (((int)v * (((npm + mn) - alph)) / (int)a) + (((int)a * (int)ip) + ((int)m * (int)f)) + 255)) >> 8);
                        addressInstance[queryHeader + i] = m;
                    }
                }
            }
        }

        #endregion

        #region -. Gray + Alpha .-

        /// <summary>
        /// Gray plus alpha destination (value, alpha) from a source in the same two-byte layout.
        /// Unlike the gray-only overload, the real destination alpha is used, so the zero test on a
        /// and the 0xffff cap are both present. The union alpha is written back.
        /// </summary>
        internal override void ExtractWindow(byte[] addressInstance, int queryHeader, int currentCategory, byte[] urlHandle, int lockHeader, byte[] parentManager, int logHandle)
        {
            byte a, v;
            byte m, a0;
            byte ip;
            byte f;
            int npm;
            int mn;
            int alph;

            for (int i = 0; i < currentCategory; i++)
            {
                if (parentManager[logHandle + i] != 0)
                {
                    a = urlHandle[lockHeader + (2 * i)];
                    v = urlHandle[lockHeader + (2 * i) + 1];

                    if (parentManager[logHandle + i] < 255)
                        v = (byte)(((((int)((byte)parentManager[logHandle + i])) * ((int)((byte)v))) + 0x00ff) >> 8);
                    if (v != 0)
                    {
                        m = addressInstance[queryHeader + (2 * i)];
                        a0 = addressInstance[queryHeader + (2 * i) + 1];

                        ip = (byte)((int)255 - (int)a0);
                        f = (byte)((int)255 - (int)v);
                        mn = (int)m * (int)v;
                        npm = (int)a * (int)a0;
                        alph = (int)v * (int)a0;
                        m = (byte)((((npm + mn) <= alph || a == 0) ? ((((int)a * (int)ip) + ((int)m * (int)f))) : System.Math.Min(((int)v * (((npm + mn) - alph)) / (int)a) + (((int)a * (int)ip) + ((int)m * (int)f)) + 255, 0xffff)) >> 8);
                        // Alpha union as in the color overloads; a0 255 stays 255 for any v, since
                        // (255v + 255) >> 8 equals v.
                        a0 = (byte)((int)v + (int)a0 - (((int)v * (int)a0) + 255 >> 8));
                        addressInstance[queryHeader + (2 * i)] = m;
                        addressInstance[queryHeader + (2 * i) + 1] = a0;
                    }
                }
            }
        }

        /// <summary>
        /// Single-color form of the gray plus alpha blend, with alpha and value unpacked from
        /// urlHandle as in the gray overload.
        /// </summary>
        internal override void ExtractWindow(byte[] addressInstance, int queryHeader, int currentCategory, int urlHandle, byte[] lockHeader, int parentManager)
        {
            byte a, v;
            byte m, a0;
            byte ip;
            byte f;
            int npm;
            int mn;
            int alph;
            byte v1 = (byte)((urlHandle >> 8) & 0xff);
            byte a1 = (byte)((urlHandle >> 0) & 0xff);
            for (int i = 0; i < currentCategory; i++)
            {
                if (lockHeader[parentManager + i] != 0)
                {
                    a = a1; v = v1;
                    if (lockHeader[parentManager + i] < 255)
                        v = (byte)(((((int)((byte)lockHeader[parentManager + i])) * ((int)((byte)v))) + 0x00ff) >> 8);
                    if (v != 0)
                    {
                        m = addressInstance[queryHeader + (2 * i)];
                        a0 = addressInstance[queryHeader + (2 * i) + 1];
                        ip = (byte)((int)255 - (int)a0);
                        f = (byte)((int)255 - (int)v);
                        mn = (int)m * (int)v;
                        npm = (int)a * (int)a0;
                        alph = (int)v * (int)a0;
                        m = (byte)((((npm + mn) <= alph || a == 0) ? ((((int)a * (int)ip) + ((int)m * (int)f))) : System.Math.Min(((int)v * (((npm + mn) - alph)) / (int)a) + (((int)a * (int)ip) + ((int)m * (int)f)) + 255, 0xffff)) >> 8);
                        a0 = (byte)((int)v + (int)a0 - (((int)v * (int)a0) + 255 >> 8));
                        addressInstance[queryHeader + (2 * i)] = m;
                        addressInstance[queryHeader + (2 * i) + 1] = a0;
                    }
                }
            }
        }

        #endregion

        #endregion 

        #region -. Join (RGB + Alpha) functions .-

        /// <summary>
        /// RGBA source onto three-byte RGB, with the destination alpha fixed at 255 by lt. Only the
        /// source alpha is scaled by the mask, and no alpha is written.
        /// </summary>
        internal override void JoinPlugin(byte[] addressInstance, int queryHeader, int currentCategory, byte[] urlHandle, int lockHeader, byte[] parentManager, int logHandle)
        {
            byte lt = (byte)255;

            byte a, r, g, b, ib, ip;
            byte rda, gda, bda;
            int mn;
            int pn;
            int qm;
            int npm;
            int npr;
            int npg;
            int alpa;

            for (int i = 0; i < currentCategory; i++)
            {
                if (parentManager[logHandle + i] != 0)
                {
                    r = urlHandle[lockHeader + (4 * i)];
                    g = urlHandle[lockHeader + (4 * i) + 1];
                    b = urlHandle[lockHeader + (4 * i) + 2];
                    a = urlHandle[lockHeader + (4 * i) + 3];
                    if (parentManager[logHandle + i] < 255)
                        a = (byte)(((((int)((byte)parentManager[logHandle + i])) * ((int)((byte)a))) + 0x00ff) >> 8);
                    if (a != 0)
                    {
                        rda = addressInstance[queryHeader + (3 * i)];
                        gda = addressInstance[queryHeader + (3 * i) + 1];
                        bda = addressInstance[queryHeader + (3 * i) + 2];

                        ip = (byte)((int)255 - (int)lt);
                        ib = (byte)((int)255 - (int)a);

                        mn = (int)rda * (int)a;
                        pn = (int)gda * (int)a;
                        qm = (int)bda * (int)a;
                        npm = (int)r * (int)lt;
                        npr = (int)g * (int)lt;
                        npg = (int)b * (int)lt;
                        alpa = (int)a * (int)lt;
                        // As in the gray overload, lt at 255 means a zero source channel always
                        // takes the first branch, and the second branch tops out at 65280. Neither
                        // a divisor test nor a cap is used here.
                        rda = (byte)((((npm + mn) <= alpa) ? ((((int)r * (int)ip) + ((int)rda * (int)ib))) : (((int)a * (((npm + mn) - alpa)) / (int)r) + (((int)r * (int)ip) + ((int)rda * (int)ib)) + 255)) >> 8);
                        gda = (byte)((((npr + pn) <= alpa) ? ((((int)g * (int)ip) + ((int)gda * (int)ib))) : (((int)a * (((npr + pn) - alpa)) / (int)g) + (((int)g * (int)ip) + ((int)gda * (int)ib)) + 255)) >> 8);
                        bda = (byte)((((npg + qm) <= alpa) ? ((((int)b * (int)ip) + ((int)bda * (int)ib))) : (((int)a * (((npg + qm) - alpa)) / (int)b) + (((int)b * (int)ip) + ((int)bda * (int)ib)) + 255)) >> 8);
                        addressInstance[queryHeader + (3 * i)] = rda;
                        addressInstance[queryHeader + (3 * i) + 1] = gda;
                        addressInstance[queryHeader + (3 * i) + 2] = bda;
                    }
                }
            }
        }

        /// <summary>
        /// Single-color join: when the mask is below 255, each color channel as well as the alpha
        /// is scaled by it, whereas the per-pixel overload scales only alpha. Example: mask 128 and
        /// red 200 give (25600 + 255) &gt;&gt; 8 = 100.
        /// </summary>
        internal override void JoinPlugin(byte[] addressInstance, int queryHeader, int currentCategory, int urlHandle, byte[] lockHeader, int parentManager)
        {
            byte lt = (byte)255;
            byte a, r, g, b, ib, ip;
            byte rda, gda, bda;
            byte r1 = (byte)((urlHandle >> 16) & 0xff);
            byte g1 = (byte)((urlHandle >> 8) & 0xff);
            byte b1 = (byte)((urlHandle >> 0) & 0xff);
            int mn;
            int pn;
            int qm;
            int npm;
            int npr;
            int npg;
            int alpa;

            for (int i = 0; i < currentCategory; i++)
            {
                if (lockHeader[parentManager + i] != 0)
                {
                    // Alpha and channels are reread from the unpacked color for every pixel
                    // because the mask scaling below overwrites them.
                    a = (byte)((urlHandle >> 24) & 0xff);
                    r = r1;
                    g = g1;
                    b = b1;
                    if (lockHeader[parentManager + i] < 255)
                    {
                        r = (byte)(((((int)((byte)lockHeader[parentManager + i])) * ((int)((byte)r))) + 0x00ff) >> 8);
                        g = (byte)(((((int)((byte)lockHeader[parentManager + i])) * ((int)((byte)g))) + 0x00ff) >> 8);
                        b = (byte)(((((int)((byte)lockHeader[parentManager + i])) * ((int)((byte)b))) + 0x00ff) >> 8);
                        a = (byte)(((((int)((byte)lockHeader[parentManager + i])) * ((int)((byte)a))) + 0x00ff) >> 8);
                    }
                    if (a != 0)
                    {
                        rda = addressInstance[queryHeader + (3 * i)];
                        gda = addressInstance[queryHeader + (3 * i) + 1];
                        bda = addressInstance[queryHeader + (3 * i) + 2];

                        ip = (byte)((int)255 - (int)lt);
                        ib = (byte)((int)255 - (int)a);

                        mn = (int)rda * (int)a;
                        pn = (int)gda * (int)a;
                        qm = (int)bda * (int)a;
                        npm = (int)r * (int)lt;
                        npr = (int)g * (int)lt;
                        npg = (int)b * (int)lt;
                        alpa = (int)a * (int)lt;
                        rda = (byte)((((npm + mn) <= alpa) ? ((((int)r * (int)ip) + ((int)rda * (int)ib))) : (((int)a * (((npm + mn) - alpa)) / (int)r) + (((int)r * (int)ip) + ((int)rda * (int)ib)) + 255)) >> 8);
                        gda = (byte)((((npr + pn) <= alpa) ? ((((int)g * (int)ip) + ((int)gda * (int)ib))) : (((int)a * (((npr + pn) - alpa)) / (int)g) + (((int)g * (int)ip) + ((int)gda * (int)ib)) + 255)) >> 8);
                        bda = (byte)((((npg + qm) <= alpa) ? ((((int)b * (int)ip) + ((int)bda * (int)ib))) : (((int)a * (((npg + qm) - alpa)) / (int)b) + (((int)b * (int)ip) + ((int)bda * (int)ib)) + 255)) >> 8);
                        addressInstance[queryHeader + (3 * i)] = rda;
                        addressInstance[queryHeader + (3 * i) + 1] = gda;
                        addressInstance[queryHeader + (3 * i) + 2] = bda;
                    }
                }
            }
        }

        #endregion // Join

    }
}
