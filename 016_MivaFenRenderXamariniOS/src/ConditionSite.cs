/*
 * Composites one row of pixels into a destination buffer in place, using a per-pixel coverage mask
 * and a darken-style rule that keeps the smaller of src * ta and t * srca where source and
 * destination overlap. Every method walks w pixels, reading coverage from alpha starting at a0 and
 * the destination starting at y0. The source comes either from the shape array starting at x0 or
 * from one packed colour passed as opaque. The overloads differ only in pixel layout: packed
 * 32-bit ints, four bytes per pixel, three bytes per pixel with an opaque destination (SaveMenu),
 * and one byte per pixel (TestAction). Within each pixel the order is fixed: coverage test,
 * coverage scaling, source-alpha test, then blend and write-back.
 */
using System;
using System.Linq;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Overrides DriveInfo's per-row entry points and declares no fields, so each call works only
    /// on the arrays and offsets it is given.
    /// </summary>
    internal class ConditionSite : DriveInfo
    {
        public ConditionSite()
        {
        }

        /// <summary>
        /// Packed-int overload: source and destination pixels are ints with alpha in bits 24-31 and
        /// the other three channels below it. shape[x0 + x] pairs with rgb[y0 + x], so both buffers
        /// advance one element per pixel.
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

            // Only the w pixels starting at each offset are touched; a w of 0 or less writes
            // nothing. The caller must size rgb, shape and alpha for the full row.
            for (int x = 0; x < w; x++)
            {
                // Zero coverage leaves the destination pixel untouched, and no source or
                // destination value is read for it.
                if (alpha[a0 + x] == 0)
                {
                    continue;
                }

                srca = (byte)((shape[x0 + x] >> 24) & 0xff);
                srcb = (byte)((shape[x0 + x] >> 16) & 0xff);
                srcg = (byte)((shape[x0 + x] >> 8) & 0xff);
                srcr = (byte)((shape[x0 + x]) & 0xff);

                // Scales every source channel by coverage with (c * a + 255) >> 8. For example, c
                // = 200 at coverage 128 gives (25600 + 255) >> 8 = 100. At coverage 255 the same
                // formula returns c unchanged, so the branch only saves work.
                if (alpha[a0 + x] < 255)
                {
                    srcb = (byte)((srcb * alpha[a0 + x] + 255) >> 8);
                    srcg = (byte)((srcg * alpha[a0 + x] + 255) >> 8);
                    srcr = (byte)((srcr * alpha[a0 + x] + 255) >> 8);
                    srca = (byte)((srca * alpha[a0 + x] + 255) >> 8);
                }

                // A source alpha of 0, whether stored or produced by scaling, skips the pixel, so
                // a fully transparent source never changes the destination.
                if (srca == 0)
                {
                    continue;
                }

                ta = (byte)((rgb[y0 + x] >> 24) & 0xff);
                tb = (byte)((rgb[y0 + x] >> 16) & 0xff);
                tg = (byte)((rgb[y0 + x] >> 8) & 0xff);
                tr = (byte)((rgb[y0 + x]) & 0xff);

                // it1 and is1 are the inverse alphas of destination and source; they weight the
                // part of each colour that the other does not cover.
                var it1 = (byte)(255 - ta);
                var is1 = (byte)(255 - srca);

                // Per channel: the smaller of src * ta and t * srca, plus each colour weighted by
                // the other's inverse alpha; then +255 and >> 8 bring it back to 0..255. With both
                // alphas 255, src 200 and t 100, it1 and is1 are 0 and the result is (min(51000,
                // 25500) + 255) >> 8 = 100, the darker value.
                tb = (byte)((Math.Min(srcb * ta, tb * srca) + srcb * it1 + tb * is1 + 255) >> 8);
                tg = (byte)((Math.Min(srcg * ta, tg * srca) + srcg * it1 + tg * is1 + 255) >> 8);
                tr = (byte)((Math.Min(srcr * ta, tr * srca) + srcr * it1 + tr * is1 + 255) >> 8);
                // Alpha is combined as a union, srca + ta - srca * ta / 255; 128 and 128 give 256
                // - ((16384 + 255) >> 8) = 192. It reads the old ta, so it must stay after the
                // three colour lines.
                ta = (byte)(srca + ta - ((srca * ta + 255) >> 8));

                // Repacks with alpha in the top byte, the same layout the pixel was read from.
                rgb[y0 + x] = (ta << 24) + (tb << 16) + (tg << 8) + tr;
            }
        }

        /// <summary>
        /// Same blend as the shape overload, but every covered pixel takes its source from the
        /// single packed colour opaque, so only the coverage varies along the row.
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

                // The colour is unpacked again on every pixel because the coverage step below
                // overwrites these locals. Unpacking once outside the loop would compound the
                // scaling from pixel to pixel.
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

                tb = (byte)((Math.Min(srcb * ta, tb * srca) + srcb * it1 + tb * is1 + 255) >> 8);
                tg = (byte)((Math.Min(srcg * ta, tg * srca) + srcg * it1 + tg * is1 + 255) >> 8);
                tr = (byte)((Math.Min(srcr * ta, tr * srca) + srcr * it1 + tr * is1 + 255) >> 8);
                ta = (byte)(srca + ta - ((srca * ta + 255) >> 8));

                rgb[y0 + x] = (ta << 24) + (tb << 16) + (tg << 8) + tr;
            }
        }

        /// <summary>
        /// Four-byte overload: shape and rgb hold four consecutive bytes per pixel, read in the
        /// order r, g, b, a. Pixel x therefore starts at x0 + 4 * x in the source and at y0 + 4 * x
        /// in the destination.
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

                // Destination bytes are read in the same order as the source, so byte 0 of each
                // buffer is blended with byte 0 of the other.
                tr = (rgb[y0 + 4 * x]);
                tg = (rgb[y0 + 4 * x + 1]);
                tb = (rgb[y0 + 4 * x + 2]);
                ta = (rgb[y0 + 4 * x + 3]);

                var it1 = (byte)(255 - ta);
                var is1 = (byte)(255 - srca);

                tb = (byte)((Math.Min(srcb * ta, tb * srca) + srcb * it1 + tb * is1 + 255) >> 8);
                tg = (byte)((Math.Min(srcg * ta, tg * srca) + srcg * it1 + tg * is1 + 255) >> 8);
                tr = (byte)((Math.Min(srcr * ta, tr * srca) + srcr * it1 + tr * is1 + 255) >> 8);
                ta = (byte)(srca + ta - ((srca * ta + 255) >> 8));

                // Written back to the positions they were read from, with alpha last in byte 3.
                rgb[y0 + 4 * x] = tr;
                rgb[y0 + 4 * x + 1] = tg;
                rgb[y0 + 4 * x + 2] = tb;
                rgb[y0 + 4 * x + 3] = ta;
            }
        }

        /// <summary>
        /// Destination bytes are read into tb, tg, tr, ta here, so byte 0 is blended with the packed
        /// colour's bits 16-23, the channel the shape overload's source byte 0 holds (the packed
        /// colour's locals are named alpha, blue, green, red from high to low byte).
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

                // Re-read from opaque on each pixel, as in the packed-int variant, because
                // coverage scaling changes these locals.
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

                tb = (byte)((Math.Min(srcb * ta, tb * srca) + srcb * it1 + tb * is1 + 255) >> 8);
                tg = (byte)((Math.Min(srcg * ta, tg * srca) + srcg * it1 + tg * is1 + 255) >> 8);
                tr = (byte)((Math.Min(srcr * ta, tr * srca) + srcr * it1 + tr * is1 + 255) >> 8);
                ta = (byte)(srca + ta - ((srca * ta + 255) >> 8));

                // Stored back in b, g, r, a order, the same positions they were read from, so the
                // destination layout is kept.
                rgb[y0 + 4 * x] = tb;
                rgb[y0 + 4 * x + 1] = tg;
                rgb[y0 + 4 * x + 2] = tr;
                rgb[y0 + 4 * x + 3] = ta;
            }
        }

        /// <summary>
        /// Three-byte destination: rgb holds r, g, b per pixel with no alpha byte, while shape
        /// still holds four bytes per pixel. The two buffers therefore advance at different
        /// strides, 3 * x and 4 * x.
        /// </summary>
        internal override void SaveMenu(byte[] rgb, int y0, int w, byte[] shape, int x0, byte[] alpha, int a0)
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

                tr = (rgb[y0 + 3 * x]);
                tg = (rgb[y0 + 3 * x + 1]);
                tb = (rgb[y0 + 3 * x + 2]);
                // The destination is treated as fully opaque. ta = 255 makes it1 0, so each
                // channel reduces to (min(src * 255, t * srca) + t * (255 - srca) + 255) >> 8.
                ta = 255;

                var it1 = (byte)(255 - ta);
                var is1 = (byte)(255 - srca);

                tb = (byte)((Math.Min(srcb * ta, tb * srca) + srcb * it1 + tb * is1 + 255) >> 8);
                tg = (byte)((Math.Min(srcg * ta, tg * srca) + srcg * it1 + tg * is1 + 255) >> 8);
                tr = (byte)((Math.Min(srcr * ta, tr * srca) + srcr * it1 + tr * is1 + 255) >> 8);

                // Only the three colour bytes are written. Alpha is neither combined nor stored,
                // because the destination has no slot for it.
                rgb[y0 + 3 * x] = tr;
                rgb[y0 + 3 * x + 1] = tg;
                rgb[y0 + 3 * x + 2] = tb;
            }
        }

        /// <summary>
        /// Opaque-colour variant of the three-byte blend. Destination bytes are read and written as
        /// b, g, r, the reverse of the shape overload, so byte 0 pairs with bits 16-23 of opaque.
        /// </summary>
        internal override void SaveMenu(byte[] rgb, int y0, int w, int opaque, byte[] alpha, int a0)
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

                tb = (rgb[y0 + 3 * x]);
                tg = (rgb[y0 + 3 * x + 1]);
                tr = (rgb[y0 + 3 * x + 2]);
                ta = 255;

                var it1 = (byte)(255 - ta);
                var is1 = (byte)(255 - srca);

                tb = (byte)((Math.Min(srcb * ta, tb * srca) + srcb * it1 + tb * is1 + 255) >> 8);
                tg = (byte)((Math.Min(srcg * ta, tg * srca) + srcg * it1 + tg * is1 + 255) >> 8);
                tr = (byte)((Math.Min(srcr * ta, tr * srca) + srcr * it1 + tr * is1 + 255) >> 8);

                rgb[y0 + 3 * x] = tb;
                rgb[y0 + 3 * x + 1] = tg;
                rgb[y0 + 3 * x + 2] = tr;
            }
        }

        /// <summary>
        /// Single-channel destination: rgb has one byte per pixel. shape has two bytes per pixel, a
        /// value at x0 + 2 * x followed by its alpha at x0 + 2 * x + 1.
        /// </summary>
        internal override void TestAction(byte[] rgb, int y0, int w, byte[] shape, int x0, byte[] alpha, int a0)
        {
            byte cb;
            byte srcb;
            byte ta = 255;
            byte tb;

            for (int x = 0; x < w; x++)
            {
                if (!(alpha[a0 + x] == 0))
                {
                    srcb = (shape[x0 + 2 * x]);
                    cb = (shape[x0 + 2 * x + 1]);

                    // Only the alpha byte cb is scaled by coverage; the value srcb is used as
                    // stored.
                    if (alpha[a0 + x] < 255)
                    {
                        cb = (byte)((cb * alpha[a0 + x] + 255) >> 8);
                    }

                    // A zero alpha after scaling leaves the destination byte unchanged.
                    if ((cb != 0))
                    {
                        tb = (rgb[y0 + x]);
                        var it1 = (byte)(255 - ta);
                        var is1 = (byte)(255 - cb);
                        // With ta fixed at 255, it1 is 0 and this reduces to (min(srcb * 255, tb *
                        // cb) + tb * (255 - cb) + 255) >> 8. With cb 255, srcb 60 and tb 90 it
                        // gives (min(15300, 22950) + 255) >> 8 = 60.
                        tb = (byte)((Math.Min(srcb * ta, tb * cb) + srcb * it1 + tb * is1 + 255) >> 8);
                        rgb[y0 + x] = tb;
                    }
                }
            }
        }

        /// <summary>
        /// Opaque variant of the single-channel blend: the value comes from the low byte of opaque
        /// and its alpha from bits 8-15. The upper 16 bits are not read.
        /// </summary>
        internal override void TestAction(byte[] rgb, int y0, int w, int opaque, byte[] alpha, int a0)
        {
            byte cb;
            byte srcb;
            byte ta = 255;
            byte tb;

            for (int x = 0; x < w; x++)
            {
                if (alpha[a0 + x] == 0)
                {
                    continue;
                }

                // Re-read per pixel because coverage scaling overwrites cb.
                cb = (byte)((opaque >> 8) & 0xff);
                srcb = (byte)((opaque) & 0xff);

                if (alpha[a0 + x] < 255)
                {
                    cb = (byte)((cb * alpha[a0 + x] + 255) >> 8);
                }

                if (cb == 0)
                {
                    continue;
                }

                // The destination byte is read only after both guards pass, so skipped pixels cost
                // no memory access.
                tb = (rgb[y0 + x]);
                var it1 = (byte)(255 - ta);
                var is1 = (byte)(255 - cb);
                tb = (byte)((Math.Min(srcb * ta, tb * cb) + srcb * it1 + tb * is1 + 255) >> 8);
                rgb[y0 + x] = tb;
            }
        }


    }
}
