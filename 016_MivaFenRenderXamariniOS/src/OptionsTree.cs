/*
 * Composites one row of pixels into a destination buffer in place with an exclusion-style rule.
 * Overlapping channels combine as src * ta + t * srca - 2 * src * t, so two equal full values
 * cancel to 0 and a source of 0 leaves the destination unchanged. Each of the four overloads walks
 * w pixels and skips those with zero coverage in alpha. It then scales the source by coverage,
 * skips a source whose alpha becomes zero, and blends and writes back. They differ only in layout:
 * packed 32-bit ints or four bytes per pixel, with the source taken either per pixel from shape or
 * from one packed colour opaque.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Overrides only EnableStore and declares no fields; all state lives in the arrays passed to
    /// each call.
    /// </summary>
    internal class OptionsTree : DriveInfo
    {
        public OptionsTree()
        {
        }

        /// <summary>
        /// Packed-int overload: alpha sits in bits 24-31 of each int, and shape[x0 + x] is blended
        /// into rgb[y0 + x].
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

                // Coverage scaling rounds with +255 before the shift; c = 255 at coverage 64 gives
                // (16320 + 255) >> 8 = 64.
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

                var it1 = (byte)(255 - ta);
                var is1 = (byte)(255 - srca);

                // Exclusion per channel, with each colour also weighted by the other's inverse
                // alpha for the uncovered parts. With both alphas 255, src 200 and t 100, the
                // result is (51000 + 25500 - 40000 + 255) >> 8 = 143.
                tb = (byte)((srcb * ta + tb * srca - 2 * srcb * tb + srcb * it1 + tb * is1 + 255) >> 8);
                tg = (byte)((srcg * ta + tg * srca - 2 * srcg * tg + srcg * it1 + tg * is1 + 255) >> 8);
                tr = (byte)((srcr * ta + tr * srca - 2 * srcr * tr + srcr * it1 + tr * is1 + 255) >> 8);
                // Alpha union, which reads the pre-blend ta, so it must stay after the three
                // channel lines.
                ta = (byte)(srca + ta - ((srca * ta + 255) >> 8));

                rgb[y0 + x] = (ta << 24) + (tb << 16) + (tg << 8) + tr;
            }
        }

        /// <summary>
        /// Single-colour variant: opaque is unpacked on every covered pixel because the coverage
        /// step overwrites the source locals.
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

                var it1 = (byte)(255 - ta);
                var is1 = (byte)(255 - srca);

                tb = (byte)((srcb * ta + tb * srca - 2 * srcb * tb + srcb * it1 + tb * is1 + 255) >> 8);
                tg = (byte)((srcg * ta + tg * srca - 2 * srcg * tg + srcg * it1 + tg * is1 + 255) >> 8);
                tr = (byte)((srcr * ta + tr * srca - 2 * srcr * tr + srcr * it1 + tr * is1 + 255) >> 8);
                ta = (byte)(srca + ta - ((srca * ta + 255) >> 8));

                rgb[y0 + x] = (ta << 24) + (tb << 16) + (tg << 8) + tr;
            }
        }

        /// <summary>
        /// Four-byte overload: both buffers hold r, g, b, a per pixel at stride 4, and byte 0 of
        /// the source is blended into byte 0 of the destination.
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

                // Destination channels are read in the same r, g, b, a order as the source.
                tr = (rgb[y0 + 4 * x]);
                tg = (rgb[y0 + 4 * x + 1]);
                tb = (rgb[y0 + 4 * x + 2]);
                ta = (rgb[y0 + 4 * x + 3]);

                var it1 = (byte)(255 - ta);
                var is1 = (byte)(255 - srca);

                tb = (byte)((srcb * ta + tb * srca - 2 * srcb * tb + srcb * it1 + tb * is1 + 255) >> 8);
                tg = (byte)((srcg * ta + tg * srca - 2 * srcg * tg + srcg * it1 + tg * is1 + 255) >> 8);
                tr = (byte)((srcr * ta + tr * srca - 2 * srcr * tr + srcr * it1 + tr * is1 + 255) >> 8);
                ta = (byte)(srca + ta - ((srca * ta + 255) >> 8));

                rgb[y0 + 4 * x] = tr;
                rgb[y0 + 4 * x + 1] = tg;
                rgb[y0 + 4 * x + 2] = tb;
                rgb[y0 + 4 * x + 3] = ta;
            }
        }

        /// <summary>
        /// Opaque four-byte variant: destination bytes are taken as b, g, r, a, so byte 0 is
        /// blended with bits 16-23 of opaque and byte 2 with its low byte.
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

                var it1 = (byte)(255 - ta);
                var is1 = (byte)(255 - srca);

                tb = (byte)((srcb * ta + tb * srca - 2 * srcb * tb + srcb * it1 + tb * is1 + 255) >> 8);
                tg = (byte)((srcg * ta + tg * srca - 2 * srcg * tg + srcg * it1 + tg * is1 + 255) >> 8);
                tr = (byte)((srcr * ta + tr * srca - 2 * srcr * tr + srcr * it1 + tr * is1 + 255) >> 8);
                ta = (byte)(srca + ta - ((srca * ta + 255) >> 8));

                // Written back to the positions they were read from, with alpha in byte 3.
                rgb[y0 + 4 * x] = tb;
                rgb[y0 + 4 * x + 1] = tg;
                rgb[y0 + 4 * x + 2] = tr;
                rgb[y0 + 4 * x + 3] = ta;
            }
        }
    }
}
