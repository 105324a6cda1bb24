/*
 * Composites one row of pixels into a destination buffer in place using a difference-style rule.
 * Each channel becomes src + t minus twice the smaller of src * ta and t * srca, scaled back by >>
 * 8. The four overloads share one per-pixel sequence: skip zero coverage, scale the source by
 * coverage, skip zero source alpha, blend, combine alpha, then write back. They differ in whether
 * pixels are packed ints or four bytes each, and in whether the source comes per pixel from shape
 * or from the single packed colour opaque.
 */
using System;
using System.Linq;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Declares no fields; each call works only on the arrays and offsets it is given.
    /// </summary>
    internal class QueueContext : DriveInfo
    {
        public QueueContext()
        {
        }

        /// <summary>
        /// Packed-int overload: alpha in bits 24-31, and shape[x0 + x] is blended into rgb[y0 + x].
        /// </summary>
        internal override void EnableStore(int[] rgb, int y0, int w, int[] shape, int x0, byte[] alpha, int a0)
        {
            byte srca;
            byte srcb;
            byte srcg;
            byte srcr;
            byte ta;
            byte tb;
            byte tg;
            byte tr;

            for (int x = 0; x < w; x++)
            {
                if (alpha[a0 + x] == 0)
                {
                    continue;
                }

                srca = (byte)((shape[x0 + x] >> 24) & 0xff);
                srcb = (byte)((shape[x0 + x] >> 16) & 0xff);
                srcg = (byte)((shape[x0 + x] >> 8) & 0xff);
                srcr = (byte)((shape[x0 + x]) & 0xff);

                if (alpha[a0 + x] < 255)
                {
                    srcb = (byte)((srcb * alpha[a0 + x] + 255) >> 8);
                    srcg = (byte)((srcg * alpha[a0 + x] + 255) >> 8);
                    srcr = (byte)((srcr * alpha[a0 + x] + 255) >> 8);
                    srca = (byte)((srca * alpha[a0 + x] + 255) >> 8);
                }

                // A zero source alpha after scaling leaves the destination pixel as it was.
                if (srca == 0)
                {
                    continue;
                }

                ta = (byte)((rgb[y0 + x] >> 24) & 0xff);
                tb = (byte)((rgb[y0 + x] >> 16) & 0xff);
                tg = (byte)((rgb[y0 + x] >> 8) & 0xff);
                tr = (byte)((rgb[y0 + x]) & 0xff);

                // With both alphas 255, src 200 and t 100, the result is 300 - ((2 * 25500 + 255)
                // >> 8) = 300 - 200 = 100, the gap between the two values. No inverse-alpha terms
                // appear here; src and t enter whole.
                tb = (byte)(srcb + tb - ((2 * Math.Min(srcb * ta, tb * srca) + 255) >> 8));
                tg = (byte)(srcg + tg - ((2 * Math.Min(srcg * ta, tg * srca) + 255) >> 8));
                tr = (byte)(srcr + tr - ((2 * Math.Min(srcr * ta, tr * srca) + 255) >> 8));
                // ta is overwritten only after the three channels have used its old value.
                ta = (byte)(srca + ta - ((srca * ta + 255) >> 8));

                rgb[y0 + x] = (ta << 24) + (tb << 16) + (tg << 8) + tr;
            }
        }

        /// <summary>
        /// Same difference blend, but the source is the single packed colour opaque rather than a
        /// per-pixel array.
        /// </summary>
        internal override void EnableStore(int[] rgb, int y0, int w, int opaque, byte[] alpha, int a0)
        {
            byte srca;
            byte srcb;
            byte srcg;
            byte srcr;
            byte ta;
            byte tb;
            byte tg;
            byte tr;

            for (int x = 0; x < w; x++)
            {
                if (alpha[a0 + x] == 0)
                {
                    continue;
                }

                // Unpacked on every pixel because coverage scaling overwrites these locals.
                srca = (byte)((opaque >> 24) & 0xff);
                srcb = (byte)((opaque >> 16) & 0xff);
                srcg = (byte)((opaque >> 8) & 0xff);
                srcr = (byte)((opaque) & 0xff);

                if (alpha[a0 + x] < 255)
                {
                    srcb = (byte)((srcb * alpha[a0 + x] + 255) >> 8);
                    srcg = (byte)((srcg * alpha[a0 + x] + 255) >> 8);
                    srcr = (byte)((srcr * alpha[a0 + x] + 255) >> 8);
                    srca = (byte)((srca * alpha[a0 + x] + 255) >> 8);
                }

                if (srca == 0)
                {
                    continue;
                }

                ta = (byte)((rgb[y0 + x] >> 24) & 0xff);
                tb = (byte)((rgb[y0 + x] >> 16) & 0xff);
                tg = (byte)((rgb[y0 + x] >> 8) & 0xff);
                tr = (byte)((rgb[y0 + x]) & 0xff);

                tb = (byte)(srcb + tb - ((2 * Math.Min(srcb * ta, tb * srca) + 255) >> 8));
                tg = (byte)(srcg + tg - ((2 * Math.Min(srcg * ta, tg * srca) + 255) >> 8));
                tr = (byte)(srcr + tr - ((2 * Math.Min(srcr * ta, tr * srca) + 255) >> 8));
                ta = (byte)(srca + ta - ((srca * ta + 255) >> 8));

                rgb[y0 + x] = (ta << 24) + (tb << 16) + (tg << 8) + tr;
            }
        }

        /// <summary>
        /// Four-byte overload: both buffers hold r, g, b, a per pixel at stride 4.
        /// </summary>
        internal override void EnableStore(byte[] rgb, int y0, int w, byte[] shape, int x0, byte[] alpha, int a0)
        {
            byte srca;
            byte srcb;
            byte srcg;
            byte srcr;
            byte ta;
            byte tb;
            byte tg;
            byte tr;

            for (int x = 0; x < w; x++)
            {
                if (alpha[a0 + x] == 0)
                {
                    continue;
                }

                srcr = (shape[x0 + 4 * x]); ;
                srcg = (shape[x0 + 4 * x + 1]);
                srcb = (shape[x0 + 4 * x + 2]);
                srca = (shape[x0 + 4 * x + 3]);

                if (alpha[a0 + x] < 255)
                {
                    srcb = (byte)((srcb * alpha[a0 + x] + 255) >> 8);
                    srcg = (byte)((srcg * alpha[a0 + x] + 255) >> 8);
                    srcr = (byte)((srcr * alpha[a0 + x] + 255) >> 8);
                    srca = (byte)((srca * alpha[a0 + x] + 255) >> 8);
                }

                if (srca == 0)
                {
                    continue;
                }

                // Destination read in the same r, g, b, a order as shape, so matching byte
                // positions are blended together.
                tr = (rgb[y0 + 4 * x]);
                tg = (rgb[y0 + 4 * x + 1]);
                tb = (rgb[y0 + 4 * x + 2]);
                ta = (rgb[y0 + 4 * x + 3]);

                tb = (byte)(srcb + tb - ((2 * Math.Min(srcb * ta, tb * srca) + 255) >> 8));
                tg = (byte)(srcg + tg - ((2 * Math.Min(srcg * ta, tg * srca) + 255) >> 8));
                tr = (byte)(srcr + tr - ((2 * Math.Min(srcr * ta, tr * srca) + 255) >> 8));
                ta = (byte)(srca + ta - ((srca * ta + 255) >> 8));

                rgb[y0 + 4 * x] = tr;
                rgb[y0 + 4 * x + 1] = tg;
                rgb[y0 + 4 * x + 2] = tb;
                rgb[y0 + 4 * x + 3] = ta;
            }
        }

        /// <summary>
        /// Opaque four-byte variant: destination bytes are read as b, g, r, a, so byte 0 pairs with
        /// bits 16-23 of opaque.
        /// </summary>
        internal override void EnableStore(byte[] rgb, int y0, int w, int opaque, byte[] alpha, int a0)
        {
            byte srca;
            byte srcb;
            byte srcg;
            byte srcr;
            byte ta;
            byte tb;
            byte tg;
            byte tr;

            for (int x = 0; x < w; x++)
            {
                if (alpha[a0 + x] == 0)
                {
                    continue;
                }

                srca = (byte)((opaque >> 24) & 0xff);
                srcb = (byte)((opaque >> 16) & 0xff);
                srcg = (byte)((opaque >> 8) & 0xff);
                srcr = (byte)((opaque) & 0xff);

                if (alpha[a0 + x] < 255)
                {
                    srcb = (byte)((srcb * alpha[a0 + x] + 255) >> 8);
                    srcg = (byte)((srcg * alpha[a0 + x] + 255) >> 8);
                    srcr = (byte)((srcr * alpha[a0 + x] + 255) >> 8);
                    srca = (byte)((srca * alpha[a0 + x] + 255) >> 8);
                }

                if (srca == 0)
                {
                    continue;
                }

                tb = (rgb[y0 + 4 * x]);
                tg = (rgb[y0 + 4 * x + 1]);
                tr = (rgb[y0 + 4 * x + 2]);
                ta = (rgb[y0 + 4 * x + 3]);

                tb = (byte)(srcb + tb - ((2 * Math.Min(srcb * ta, tb * srca) + 255) >> 8));
                tg = (byte)(srcg + tg - ((2 * Math.Min(srcg * ta, tg * srca) + 255) >> 8));
                tr = (byte)(srcr + tr - ((2 * Math.Min(srcr * ta, tr * srca) + 255) >> 8));
                ta = (byte)(srca + ta - ((srca * ta + 255) >> 8));

                // Stored back to the same byte positions they were read from, with alpha in byte
                // 3.
                rgb[y0 + 4 * x] = tb;
                rgb[y0 + 4 * x + 1] = tg;
                rgb[y0 + 4 * x + 2] = tr;
                rgb[y0 + 4 * x + 3] = ta;
            }
        }
    }
}
