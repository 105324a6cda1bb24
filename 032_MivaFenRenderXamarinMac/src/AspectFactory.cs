/*
 * Blends a run of source pixels into a destination buffer in place, weighting each by a mask byte
 * and mixing channels with double-precision weights. Each operation has two overloads: one reads a
 * per-pixel source span at its own offset, the other applies one packed color wherever the mask is
 * nonzero. The formats are packed 32-bit ARGB ints, four-byte RGBA, one-byte gray, two-byte gray
 * plus alpha, and RGBA onto three-byte RGB. These overrides replace the throwing virtuals of
 * StubLoader, so callers reach them through that base type. Each loop covers currentCategory
 * pixels from the given offsets.
 */
using System.Linq;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Class which holds implementation of blend functions.
    /// </summary>
    internal class AspectFactory : StubLoader
    {

        /// <summary>
        /// Holds no state; every method reads and writes only the arrays passed to it.
        /// </summary>
        public AspectFactory()
            : base()
        {

        }

        #region -. Alpha mask functions .-

        #region -. Packed ARGB .-

        /// <summary>
        /// Packed ARGB over packed ARGB: addressInstance/queryHeader is the destination,
        /// urlHandle/lockHeader the source and parentManager/logHandle the mask, all indexed by
        /// pixel. A zero or negative currentCategory runs no iterations.
        /// </summary>
        internal override void GeneratePlugin(int[] addressInstance, int queryHeader, int currentCategory, int[] urlHandle, int lockHeader, byte[] parentManager, int logHandle)
        {
            byte r, g, b;
            byte a0, r0, g0, b0;
            byte m;
            byte f;
            double alpha1;
            double alpha2;
            double alpha3;
            for (int i = 0; i < currentCategory; i++)
            {
                m = parentManager[logHandle + i];
                // Coverage is source alpha times mask, plus 255, shifted right by 8. It is 0 only
                // when either factor is 0, and 255 only when both are 255. With alpha 255 and mask
                // 128 it gives (32640 + 255) >> 8 = 128.
                f = (byte)(((((urlHandle[lockHeader + i] >> 24) & 0xff) * m) + 0x00ff) >> 8);
                if (f == 0)
                    continue;
                // Full coverage copies the source int unchanged and skips the floating-point path
                // and its truncation.
                if (f == 255)
                {
                    addressInstance[queryHeader + i] = urlHandle[lockHeader + i];
                    continue;
                }
                r = (byte)((urlHandle[lockHeader + i] >> 16) & 0xff);
                g = (byte)((urlHandle[lockHeader + i] >> 8) & 0xff);
                b = (byte)((urlHandle[lockHeader + i] >> 0) & 0xff);

                a0 = (byte)((addressInstance[queryHeader + i] >> 24) & 0xff);
                r0 = (byte)((addressInstance[queryHeader + i] >> 16) & 0xff);
                g0 = (byte)((addressInstance[queryHeader + i] >> 8) & 0xff);
                b0 = (byte)((addressInstance[queryHeader + i] >> 0) & 0xff);

                alpha1 = (double)f / 255d;

                // For a destination that is not opaque, the result alpha is the union a + b - ab.
                // The source weight is then divided by that union, so color mixes in proportion to
                // what each side contributes. Example: f 128 over a0 0 gives alpha2 equal to
                // alpha1, a0 near 128 after truncation, and alpha1 of 1. The source color then
                // replaces the destination.
                if (a0 != 255)
                {
                    alpha3 = (double)a0 / 255;
                    alpha2 = alpha3 + alpha1 - (alpha3 * alpha1);
                    a0 = (byte)(alpha2 * 255d);
                    alpha1 = alpha1 / alpha2;
                }
                // With an opaque destination, a0 stays 255 and this is a plain linear mix; f 128
                // gives weights of about 0.5 each. The byte casts truncate, so fractional results
                // round down.
                alpha2 = 1d - alpha1;
                b0 = (byte)((b0 * alpha2) + (b * alpha1));
                g0 = (byte)((g0 * alpha2) + (g * alpha1));
                r0 = (byte)((r0 * alpha2) + (r * alpha1));

                // Channels are repacked as A, R, G, B from high byte to low.
                addressInstance[queryHeader + i] = (a0 << 24) + (r0 << 16) + (g0 << 8) + b0;

            }
        }

        /// <summary>
        /// Single-color form: urlHandle is one packed ARGB color and lockHeader/parentManager is
        /// the mask. The color is unpacked once before the loop, and its alpha m is combined with
        /// each mask byte.
        /// </summary>
        internal override void GeneratePlugin(int[] addressInstance, int queryHeader, int currentCategory, int urlHandle, byte[] lockHeader, int parentManager)
        {
            byte r, g, b, f;
            byte a0, r0, g0, b0;
            byte m = (byte)((urlHandle >> 24) & 0xff);
            byte r1 = (byte)((urlHandle >> 16) & 0xff);
            byte g1 = (byte)((urlHandle >> 8) & 0xff);
            byte b1 = (byte)((urlHandle >> 0) & 0xff);
            double alpha1;
            double alpha2;
            double alpha3;
            for (int i = 0; i < currentCategory; i++)
            {
                f = (byte)(((m * lockHeader[parentManager + i]) + 0x00ff) >> 8);
                if (f == 0)
                    continue;
                if (f == 255)
                {
                    // Alpha and mask both at 255 write the packed color itself.
                    addressInstance[queryHeader + i] = urlHandle;
                    continue;
                }
                r = r1;
                g = g1;
                b = b1;

                a0 = (byte)((addressInstance[queryHeader + i] >> 24) & 0xff);
                r0 = (byte)((addressInstance[queryHeader + i] >> 16) & 0xff);
                g0 = (byte)((addressInstance[queryHeader + i] >> 8) & 0xff);
                b0 = (byte)((addressInstance[queryHeader + i] >> 0) & 0xff);

                alpha1 = (double)f / 255d;

                if (a0 != 255)
                {
                    alpha3 = (double)a0 / 255;
                    alpha2 = alpha3 + alpha1 - (alpha3 * alpha1);
                    a0 = (byte)(alpha2 * 255d);
                    alpha1 = alpha1 / alpha2;
                }
                alpha2 = 1d - alpha1;
                b0 = (byte)((b0 * alpha2) + (b * alpha1));
                g0 = (byte)((g0 * alpha2) + (g * alpha1));
                r0 = (byte)((r0 * alpha2) + (r * alpha1));

                addressInstance[queryHeader + i] = (a0 << 24) + (r0 << 16) + (g0 << 8) + b0;
            }
        }

        #endregion

        #region -. RGBA bytes .-

        /// <summary>
        /// Four bytes per pixel in R, G, B, A order for both source and destination, so pixel i
        /// starts at offset + 4i. Unlike the packed version, a zero mask and a zero alpha are
        /// tested separately, and full coverage has no shortcut.
        /// </summary>
        internal override void GeneratePlugin(byte[] addressInstance, int queryHeader, int currentCategory, byte[] urlHandle, int lockHeader, byte[] parentManager, int logHandle)
        {
            byte r, g, b;
            byte a0, r0, g0, b0;
            byte m;
            byte f;
            double alpha1;
            double alpha2;
            double alpha3;
            for (int i = 0; i < currentCategory; i++)
            {
                m = parentManager[logHandle + i];
                if (m == 0)
                    continue;
                f = urlHandle[lockHeader + (4 * i) + 3];
                if (f == 0)
                    continue;
                r = urlHandle[lockHeader + (4 * i)];
                g = urlHandle[lockHeader + (4 * i) + 1];
                b = urlHandle[lockHeader + (4 * i) + 2];

                r0 = addressInstance[queryHeader + (4 * i)];
                g0 = addressInstance[queryHeader + (4 * i) + 1];
                b0 = addressInstance[queryHeader + (4 * i) + 2];
                a0 = addressInstance[queryHeader + (4 * i) + 3];

                // The weight is mask times alpha over 255 squared, computed in double; mask 255
                // and alpha 51 give 0.2.
                alpha1 = ((double)((int)m * (int)f) / 255d / 255d);

                if (a0 != 255)
                {
                    alpha3 = (double)a0 / 255;
                    alpha2 = alpha3 + alpha1 - (alpha3 * alpha1);
                    a0 = (byte)(alpha2 * 255d);
                    alpha1 = alpha1 / alpha2;
                }
                alpha2 = 1d - alpha1;
                b0 = (byte)((b0 * alpha2) + (b * alpha1));
                g0 = (byte)((g0 * alpha2) + (g * alpha1));
                r0 = (byte)((r0 * alpha2) + (r * alpha1));

                addressInstance[queryHeader + (4 * i)] = r0;
                addressInstance[queryHeader + (4 * i) + 1] = g0;
                addressInstance[queryHeader + (4 * i) + 2] = b0;
                addressInstance[queryHeader + (4 * i) + 3] = a0;
            }
        }

        /// <summary>
        /// Single-color RGBA: the bytes of urlHandle from high to low are read as alpha, then m,
        /// g1, b1. Here m is the channel written to byte 0 of each pixel.
        /// </summary>
        internal override void GeneratePlugin(byte[] addressInstance, int queryHeader, int currentCategory, int urlHandle, byte[] lockHeader, int parentManager)
        {
            byte r, g, b;
            byte a0, r0, g0, b0;
            byte m = (byte)((urlHandle >> 16) & 0xff);
            byte g1 = (byte)((urlHandle >> 8) & 0xff);
            byte b1 = (byte)((urlHandle >> 0) & 0xff);
            byte f;
            double alpha1;
            double alpha2;
            double alpha3;
            for (int i = 0; i < currentCategory; i++)
            {
                if (lockHeader[parentManager + i] == 0)
                    continue;
                // The color's alpha is the same for every pixel, so a zero here skips all of them.
                f = (byte)((urlHandle >> 24) & 0xff);
                if (f == 0)
                    continue;
                // Same rounded product as the packed path. The result is 255 only when mask and
                // alpha are both 255, and then the color is written with alpha 255 and no
                // blending.
                f = (byte)(((f * lockHeader[parentManager + i]) + 0x00ff) >> 8);
                if (f == 255)
                {
                    addressInstance[queryHeader + (4 * i)] = m;
                    addressInstance[queryHeader + (4 * i) + 1] = g1;
                    addressInstance[queryHeader + (4 * i) + 2] = b1;
                    addressInstance[queryHeader + (4 * i) + 3] = f;
                    continue;
                }

                r = m;
                g = g1;
                b = b1;

                r0 = addressInstance[queryHeader + (4 * i)];
                g0 = addressInstance[queryHeader + (4 * i) + 1];
                b0 = addressInstance[queryHeader + (4 * i) + 2];
                a0 = addressInstance[queryHeader + (4 * i) + 3];

                alpha1 = (double)f / 255d;

                if (a0 != 255)
                {
                    alpha3 = (double)a0 / 255;
                    alpha2 = alpha3 + alpha1 - (alpha3 * alpha1);
                    a0 = (byte)(alpha2 * 255d);
                    alpha1 = alpha1 / alpha2;
                }
                alpha2 = 1d - alpha1;
                b0 = (byte)((b0 * alpha2) + (b * alpha1));
                g0 = (byte)((g0 * alpha2) + (g * alpha1));
                r0 = (byte)((r0 * alpha2) + (r * alpha1));
                addressInstance[queryHeader + (4 * i)] = r0;
                addressInstance[queryHeader + (4 * i) + 1] = g0;
                addressInstance[queryHeader + (4 * i) + 2] = b0;
                addressInstance[queryHeader + (4 * i) + 3] = a0;
            }
        }

        #endregion

        #region -. Gray .-

        /// <summary>
        /// Gray destination with one byte per pixel, from a two-byte source per pixel: the first
        /// byte is the value, the second its alpha. The destination has no alpha, so the result is
        /// a straight mix weighted by mask times source alpha.
        /// </summary>
        internal override void DetachQueue(byte[] addressInstance, int queryHeader, int currentCategory, byte[] urlHandle, int lockHeader, byte[] parentManager, int logHandle)
        {
            byte a, v;
            byte m;
            double alpha1;
            double alpha2;
            for (int i = 0; i < currentCategory; i++)
            {
                m = parentManager[logHandle + i];
                if (m == 0)
                    continue;
                v = urlHandle[lockHeader + (2 * i) + 1];
                if (v == 0)
                    continue;
                a = urlHandle[lockHeader + (2 * i)];
                alpha1 = ((double)((int)m * (int)v) / 255d / 255d);

                v = addressInstance[queryHeader + i];
                alpha2 = 1d - alpha1;
                // Example: destination 100, source value 200 and weight 0.5 give 150.
                v = (byte)((v * alpha2) + (a * alpha1));

                addressInstance[queryHeader + i] = v;
            }
        }

        /// <summary>
        /// Single gray color: bits 8-15 of urlHandle are the alpha m and bits 0-7 the value v1. A
        /// zero m skips every pixel.
        /// </summary>
        internal override void DetachQueue(byte[] addressInstance, int queryHeader, int currentCategory, int urlHandle, byte[] lockHeader, int parentManager)
        {
            byte a, v;
            byte m = (byte)((urlHandle >> 8) & 0xff);
            byte v1 = (byte)((urlHandle >> 0) & 0xff);
            double alpha1;
            double alpha2;
            for (int i = 0; i < currentCategory; i++)
            {
                if (lockHeader[parentManager + i] == 0)
                    continue;
                if (m == 0)
                    continue;
                a = v1;
                alpha1 = ((double)((int)lockHeader[parentManager + i] * (int)m) / 255d / 255d);
                v = addressInstance[queryHeader + i];
                alpha2 = 1d - alpha1;
                v = (byte)((v * alpha2) + (a * alpha1));
                addressInstance[queryHeader + i] = v;
            }
        }

        #endregion

        #region -. Gray + Alpha .-

        /// <summary>
        /// Gray plus alpha destination, two bytes per pixel (value then alpha), from a source in
        /// the same layout. The value byte goes through the same alpha union and renormalization as
        /// the color paths, and the union is stored as the new alpha.
        /// </summary>
        internal override void ExtractWindow(byte[] addressInstance, int queryHeader, int currentCategory, byte[] urlHandle, int lockHeader, byte[] parentManager, int logHandle)
        {
            byte l, a, v;
            byte a0;
            byte m;
            double alpha1;
            double alpha2;
            double alpha3;
            for (int i = 0; i < currentCategory; i++)
            {
                m = parentManager[logHandle + i];
                if (m == 0)
                    continue;
                v = urlHandle[lockHeader + (2 * i) + 1];
                if (v == 0)
                    continue;
                a = urlHandle[lockHeader + (2 * i)];
                l = addressInstance[queryHeader + (2 * i)];
                a0 = addressInstance[queryHeader + (2 * i) + 1];

                alpha1 = ((double)((int)m * (int)v) / 255d / 255d);

                if (a0 != 255)
                {
                    alpha3 = (double)a0 / 255;
                    alpha2 = alpha3 + alpha1 - (alpha3 * alpha1);
                    a0 = (byte)(alpha2 * 255d);
                    alpha1 = alpha1 / alpha2;
                }

                alpha2 = 1d - alpha1;
                l = (byte)((l * alpha2) + (a * alpha1));

                addressInstance[queryHeader + (2 * i)] = l;
                addressInstance[queryHeader + (2 * i) + 1] = a0;
            }
        }

        /// <summary>
        /// Single-color form of the gray plus alpha blend, with alpha and value unpacked from
        /// urlHandle as in the gray overload.
        /// </summary>
        internal override void ExtractWindow(byte[] addressInstance, int queryHeader, int currentCategory, int urlHandle, byte[] lockHeader, int parentManager)
        {
            byte l, a, v;
            byte a0;
            byte m = (byte)((urlHandle >> 8) & 0xff);
            byte v1 = (byte)((urlHandle >> 0) & 0xff);
            double alpha1;
            double alpha2;
            double alpha3;
            for (int i = 0; i < currentCategory; i++)
            {
                if (lockHeader[parentManager + i] == 0)
                    continue;
                if (m == 0)
                    continue;
                l = addressInstance[queryHeader + (2 * i)];
                a0 = addressInstance[queryHeader + (2 * i) + 1];
                a = v1;
                alpha1 = ((double)((int)lockHeader[parentManager + i] * (int)m) / 255d / 255d);

                if (a0 != 255)
                {
                    alpha3 = (double)a0 / 255;
                    alpha2 = alpha3 + alpha1 - (alpha3 * alpha1);
                    a0 = (byte)(alpha2 * 255d);
                    alpha1 = alpha1 / alpha2;
                }

                alpha2 = 1d - alpha1;
                l = (byte)((l * alpha2) + (a * alpha1));
                addressInstance[queryHeader + (2 * i)] = l;
                addressInstance[queryHeader + (2 * i) + 1] = a0;
            }
        }

        #endregion

        #endregion

        #region -. Join (RGB + Alpha) functions .-

        /// <summary>
        /// RGBA source onto a three-byte destination with no alpha. x, z and y hold destination
        /// bytes 0, 1 and 2 and are mixed with red, green and blue, weighted by mask times source
        /// alpha over 255 squared.
        /// </summary>
        internal override void JoinPlugin(byte[] addressInstance, int queryHeader, int currentCategory, byte[] urlHandle, int lockHeader, byte[] parentManager, int logHandle)
        {
            byte r, g, b;
            byte m;
            byte f;

            byte x;
            byte y;
            byte z;

            double alpha1;
            double alpha2;

            for (int i = 0; i < currentCategory; i++)
            {
                m = parentManager[logHandle + i];
                if (m == 0)
                    continue;
                f = urlHandle[lockHeader + (4 * i) + 3];
                if (f == 0)
                    continue;
                r = urlHandle[lockHeader + (4 * i)];
                g = urlHandle[lockHeader + (4 * i) + 1];
                b = urlHandle[lockHeader + (4 * i) + 2];

                x = addressInstance[queryHeader + (3 * i)];
                z = addressInstance[queryHeader + (3 * i) + 1];
                y = addressInstance[queryHeader + (3 * i) + 2];

                alpha1 = ((double)((int)m * (int)f) / 255d / 255d);

                alpha2 = 1d - alpha1;
                y = (byte)((y * alpha2) + (b * alpha1));
                z = (byte)((z * alpha2) + (g * alpha1));
                x = (byte)((x * alpha2) + (r * alpha1));

                addressInstance[queryHeader + (3 * i)] = x;
                addressInstance[queryHeader + (3 * i) + 1] = z;
                addressInstance[queryHeader + (3 * i) + 2] = y;
            }
        }

        /// <summary>
        /// Single-color join: urlHandle is unpacked as A, R, G, B from high byte to low and mixed
        /// into three-byte pixels wherever the mask is nonzero.
        /// </summary>
        internal override void JoinPlugin(byte[] addressInstance, int queryHeader, int currentCategory, int urlHandle, byte[] lockHeader, int parentManager)
        {
            byte x;
            byte y;
            byte z;
            byte a = (byte)((urlHandle >> 24) & 0xff);
            byte r1 = (byte)((urlHandle >> 16) & 0xff);
            byte g1 = (byte)((urlHandle >> 8) & 0xff);
            byte b1 = (byte)((urlHandle >> 0) & 0xff);

            double alpha1;
            double alpha2;

            for (int i = 0; i < currentCategory; i++)
            {
                if (lockHeader[parentManager + i] == 0)
                    continue;

                // The color alpha does not change across the loop, so a zero here leaves every
                // pixel unchanged.
                if (a == 0)
                    continue;

                x = addressInstance[queryHeader + (3 * i)];
                z = addressInstance[queryHeader + (3 * i) + 1];
                y = addressInstance[queryHeader + (3 * i) + 2];

                alpha1 = ((double)((int)lockHeader[parentManager + i] * (int)a) / 255d / 255d);

                alpha2 = 1d - alpha1;
                y = (byte)((y * alpha2) + (b1 * alpha1));
                z = (byte)((z * alpha2) + (g1 * alpha1));
                x = (byte)((x * alpha2) + (r1 * alpha1));

                addressInstance[queryHeader + (3 * i)] = x;
                addressInstance[queryHeader + (3 * i) + 1] = z;
                addressInstance[queryHeader + (3 * i) + 2] = y;
            }
        }

        #endregion // Join

    }
}
