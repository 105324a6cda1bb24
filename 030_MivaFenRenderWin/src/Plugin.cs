/*
 * Blends runs of pixels into a destination buffer under a per-pixel mask using a dodge rule. The
 * rule divides each destination channel by the complement of the source channel and saturates it
 * once the two together are bright enough. Every overload skips pixels whose mask byte is zero and
 * scales only the source alpha by a partial mask, leaving the source colors as they are. It then
 * skips a source whose alpha comes out zero and writes the merged pixel back in place. The
 * overloads differ in pixel storage (packed 32-bit ints, 4-byte BGRA, 3-byte BGR or 1-byte gray
 * destinations), fed either by a parallel source buffer or by one packed color. Destinations
 * without alpha are treated as opaque and keep no alpha.
 */
namespace MivaFen.Render.Win
{
    internal class Plugin : StoreInfo // Brightens the destination to reflect the source (color dodge)
    {
        public Plugin()
        {

        }

        /// <summary>
        /// Both buffers hold one packed pixel per int element (alpha in bits 24 to 31), and the
        /// mask has one byte per pixel.
        /// </summary>
        internal override void CleanFunction(int[] dst, int dstOffset, int count, int[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            int i;
            byte r2, g2, b2, a2, r1, g1, b1, a1;
            int alphaProduct;

            for (i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0) continue;


                a1 = (byte)((src[srcOffset + i] & (255 << 24)) >> 24);
                r1 = (byte)((src[srcOffset + i] & (255 << 16)) >> 16);
                g1 = (byte)((src[srcOffset + i] & (255 << 8)) >> 8);
                b1 = (byte)(src[srcOffset + i] & 255);


                // Only a1 is scaled by a partial mask; r1, g1 and b1 keep their full values, so
                // the mask thins the source coverage without darkening its colors.
                if (mask[maskOffset + i] < 255)
                {
                    a1 = (byte)((a1 * mask[maskOffset + i] + 255) >> 8);
                }

                // Past this point a1 is nonzero, which the divisions by a1 below depend on. Since
                // (a1 * m + 255) >> 8 is at least 1 for a1 and m of at least 1, a1 is zero only
                // when the source alpha already was.
                if (a1 == 0) continue;

                a2 = (byte)((dst[dstOffset + i] & (255 << 24)) >> 24);
                r2 = (byte)((dst[dstOffset + i] & (255 << 16)) >> 16);
                g2 = (byte)((dst[dstOffset + i] & (255 << 8)) >> 8);
                b2 = (byte)(dst[dstOffset + i] & 255);


                byte ia1 = (byte)(255 - a1);
                byte ija1 = (byte)(255 - a2);
                // Sa*Da is the ceiling each channel saturates to before scaling; it is the same
                // for all three channels, so it is computed once per pixel.
                alphaProduct = a1 * a2;

                // If Sc*Da + Dc*Sa reaches Sa*Da, the channel saturates to (Sa*Da + Sc*(255-Da) +
                // Dc*(255-Sa) + 255) >> 8. Otherwise Dc*Sa is divided by 255 - Sc*256/Sa, left
                // unshifted, and the complement terms are added after their own shift. That branch
                // needs a2 > 0 and r1 < a1, so (r1 << 8) / a1 is at most 254 and the divisor is at
                // least 1.
                r2 = (byte)(r1 * a2 + r2 * a1 >= alphaProduct ? alphaProduct + r1 * ija1 + r2 * ia1 + 255 >> 8 : r2 * a1 / (255 - (r1 << 8) / a1) + (r1 * ija1 + r2 * ia1 + 255 >> 8));

                // Example with both pixels opaque, g1 = 128 and g2 = 64: 32640 + 16320 is below
                // 65025, so the result is 16320 / (255 - 32768 / 255) = 16320 / 127 = 128, plus
                // complement terms of 0.
                g2 = (byte)(g1 * a2 + g2 * a1 >= alphaProduct ? alphaProduct + g1 * ija1 + g2 * ia1 + 255 >> 8 : g2 * a1 / (255 - (g1 << 8) / a1) + (g1 * ija1 + g2 * ia1 + 255 >> 8));

                // With b1 = 200 and b2 = 100 on opaque pixels, 51000 + 25500 exceeds 65025, so the
                // channel takes (65025 + 255) >> 8 = 255.
                b2 = (byte)(b1 * a2 + b2 * a1 >= alphaProduct ? alphaProduct + b1 * ija1 + b2 * ia1 + 255 >> 8 : b2 * a1 / (255 - (b1 << 8) / a1) + (b1 * ija1 + b2 * ia1 + 255 >> 8));

                // Alpha combines as Sa + Da - Sa*Da/255, the same for either branch.
                a2 = (byte)(a1 + a2 - ((a1 * a2 + 255) >> 8));

                dst[dstOffset + i] = (a2 << 24) + (r2 << 16) + (g2 << 8) + (b2);

            }
        }
        /// <summary>
        /// Same dodge with one packed color in place of the source buffer. The color is unpacked
        /// per pixel because the mask step overwrites a1.
        /// </summary>
        internal override void CleanFunction(int[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            int i;
            byte r2, g2, b2, a2, r1, g1, b1, a1;
            int alphaProduct;


            for (i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0) continue;


                a1 = (byte)((color & (255 << 24)) >> 24);
                r1 = (byte)((color & (255 << 16)) >> 16);
                g1 = (byte)((color & (255 << 8)) >> 8);
                b1 = (byte)(color & 255);


                if (mask[maskOffset + i] < 255)
                {
                    a1 = (byte)((a1 * mask[maskOffset + i] + 255) >> 8);
                }

                if (a1 == 0) continue;

                a2 = (byte)((dst[dstOffset + i] & (255 << 24)) >> 24);
                r2 = (byte)((dst[dstOffset + i] & (255 << 16)) >> 16);
                g2 = (byte)((dst[dstOffset + i] & (255 << 8)) >> 8);
                b2 = (byte)(dst[dstOffset + i] & 255);


                byte ia1 = (byte)(255 - a1);
                byte ija1 = (byte)(255 - a2);
                alphaProduct = a1 * a2;

                r2 = (byte)(r1 * a2 + r2 * a1 >= alphaProduct ? alphaProduct + r1 * ija1 + r2 * ia1 + 255 >> 8 : r2 * a1 / (255 - (r1 << 8) / a1) + (r1 * ija1 + r2 * ia1 + 255 >> 8));

                g2 = (byte)(g1 * a2 + g2 * a1 >= alphaProduct ? alphaProduct + g1 * ija1 + g2 * ia1 + 255 >> 8 : g2 * a1 / (255 - (g1 << 8) / a1) + (g1 * ija1 + g2 * ia1 + 255 >> 8));

                b2 = (byte)(b1 * a2 + b2 * a1 >= alphaProduct ? alphaProduct + b1 * ija1 + b2 * ia1 + 255 >> 8 : b2 * a1 / (255 - (b1 << 8) / a1) + (b1 * ija1 + b2 * ia1 + 255 >> 8));

                a2 = (byte)(a1 + a2 - ((a1 * a2 + 255) >> 8));

                dst[dstOffset + i] = (a2 << 24) + (r2 << 16) + (g2 << 8) + (b2);

            }
        }
        /// <summary>
        /// Four bytes per pixel in blue, green, red, alpha order at offset + i * 4 in both buffers;
        /// the mask advances one byte per pixel.
        /// </summary>
        internal override void CleanFunction(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            byte r2, g2, b2, a2, r1, g1, b1, a1;
            int alphaProduct;

            for (var i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0) continue;


                b1 = src[srcOffset + i * 4];
                g1 = src[srcOffset + i * 4 + 1];
                r1 = src[srcOffset + i * 4 + 2];
                a1 = src[srcOffset + i * 4 + 3];


                if (mask[maskOffset + i] < 255)
                {
                    a1 = (byte)((a1 * mask[maskOffset + i] + 255) >> 8);
                }


                // Guards the divisions by a1 in the channel formulas.
                if (a1 == 0) continue;

                b2 = dst[dstOffset + i * 4];
                g2 = dst[dstOffset + i * 4 + 1];
                r2 = dst[dstOffset + i * 4 + 2];
                a2 = dst[dstOffset + i * 4 + 3];


                byte ia1 = (byte)(255 - a1);
                byte ija1 = (byte)(255 - a2);
                alphaProduct = a1 * a2;

                r2 = (byte)(r1 * a2 + r2 * a1 >= alphaProduct ? alphaProduct + r1 * ija1 + r2 * ia1 + 255 >> 8 : r2 * a1 / (255 - (r1 << 8) / a1) + (r1 * ija1 + r2 * ia1 + 255 >> 8));

                g2 = (byte)(g1 * a2 + g2 * a1 >= alphaProduct ? alphaProduct + g1 * ija1 + g2 * ia1 + 255 >> 8 : g2 * a1 / (255 - (g1 << 8) / a1) + (g1 * ija1 + g2 * ia1 + 255 >> 8));

                b2 = (byte)(b1 * a2 + b2 * a1 >= alphaProduct ? alphaProduct + b1 * ija1 + b2 * ia1 + 255 >> 8 : b2 * a1 / (255 - (b1 << 8) / a1) + (b1 * ija1 + b2 * ia1 + 255 >> 8));

                a2 = (byte)(a1 + a2 - ((a1 * a2 + 255) >> 8));

                // Written back in the blue, green, red, alpha byte order used for reading.
                dst[dstOffset + i * 4 + 3] = a2;
                dst[dstOffset + i * 4 + 2] = r2;
                dst[dstOffset + i * 4 + 1] = g2;
                dst[dstOffset + i * 4] = b2;

            }
        }
        /// <summary>
        /// One packed color dodged onto a 4-byte BGRA destination.
        /// </summary>
        internal override void CleanFunction(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte r2, g2, b2, a2, r1, g1, b1, a1;
            int alphaProduct;


            for (var i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0) continue;


                a1 = (byte)((color & (255 << 24)) >> 24);
                r1 = (byte)((color & (255 << 16)) >> 16);
                g1 = (byte)((color & (255 << 8)) >> 8);
                b1 = (byte)(color & 255);


                if (mask[maskOffset + i] < 255)
                {
                    a1 = (byte)((a1 * mask[maskOffset + i] + 255) >> 8);
                }

                if (a1 == 0) continue;


                b2 = dst[dstOffset + i * 4];
                g2 = dst[dstOffset + i * 4 + 1];
                r2 = dst[dstOffset + i * 4 + 2];
                a2 = dst[dstOffset + i * 4 + 3];


                byte ia1 = (byte)(255 - a1);
                byte ija1 = (byte)(255 - a2);
                alphaProduct = a1 * a2;

                r2 = (byte)(r1 * a2 + r2 * a1 >= alphaProduct ? alphaProduct + r1 * ija1 + r2 * ia1 + 255 >> 8 : r2 * a1 / (255 - (r1 << 8) / a1) + (r1 * ija1 + r2 * ia1 + 255 >> 8));

                g2 = (byte)(g1 * a2 + g2 * a1 >= alphaProduct ? alphaProduct + g1 * ija1 + g2 * ia1 + 255 >> 8 : g2 * a1 / (255 - (g1 << 8) / a1) + (g1 * ija1 + g2 * ia1 + 255 >> 8));

                b2 = (byte)(b1 * a2 + b2 * a1 >= alphaProduct ? alphaProduct + b1 * ija1 + b2 * ia1 + 255 >> 8 : b2 * a1 / (255 - (b1 << 8) / a1) + (b1 * ija1 + b2 * ia1 + 255 >> 8));

                a2 = (byte)(a1 + a2 - ((a1 * a2 + 255) >> 8));

                dst[dstOffset + i * 4 + 3] = a2;
                dst[dstOffset + i * 4 + 2] = r2;
                dst[dstOffset + i * 4 + 1] = g2;
                dst[dstOffset + i * 4] = b2;

            }
        }
        /// <summary>
        /// The source stays 4-byte BGRA while the destination has three bytes (blue, green, red)
        /// and no alpha, so the strides differ.
        /// </summary>
        internal override void CloseView(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {

            byte r, g, b;
            byte r2, g2, b2, a2, r1, g1, b1, a1;
            int alphaProduct;


            for (var i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0) continue;


                b1 = src[srcOffset + i * 4];
                g1 = src[srcOffset + i * 4 + 1];
                r1 = src[srcOffset + i * 4 + 2];
                a1 = src[srcOffset + i * 4 + 3];


                if (mask[maskOffset + i] < 255)
                {
                    a1 = (byte)((a1 * mask[maskOffset + i] + 255) >> 8);
                }


                if (a1 == 0) continue;


                b2 = dst[dstOffset + i * 3];
                g2 = dst[dstOffset + i * 3 + 1];
                r2 = dst[dstOffset + i * 3 + 2];

                // With the destination taken as opaque, ija1 is 0 and alphaProduct is a1 * 255. A
                // channel saturates once r1 + r2 * a1 / 255 reaches a1, so the division branch
                // needs r1 < a1.
                a2 = 255;
                byte ia1 = (byte)(255 - a1);
                byte ija1 = (byte)(255 - a2);
                alphaProduct = a1 * a2;

                // Example: r1 = 64 at a1 = 128 over r2 = 100 gives 16320 + 12800 = 29120 < 32640.
                // The quotient is 12800 / (255 - 128) = 100, plus (100 * 127 + 255) >> 8 = 50, for
                // 150.
                r = (byte)(r1 * a2 + r2 * a1 >= alphaProduct ? alphaProduct + r1 * ija1 + r2 * ia1 + 255 >> 8 : r2 * a1 / (255 - (r1 << 8) / a1) + (r1 * ija1 + r2 * ia1 + 255 >> 8));

                g = (byte)(g1 * a2 + g2 * a1 >= alphaProduct ? alphaProduct + g1 * ija1 + g2 * ia1 + 255 >> 8 : g2 * a1 / (255 - (g1 << 8) / a1) + (g1 * ija1 + g2 * ia1 + 255 >> 8));

                b = (byte)(b1 * a2 + b2 * a1 >= alphaProduct ? alphaProduct + b1 * ija1 + b2 * ia1 + 255 >> 8 : b2 * a1 / (255 - (b1 << 8) / a1) + (b1 * ija1 + b2 * ia1 + 255 >> 8));

                // Only the three color bytes are written; there is no alpha byte.
                dst[dstOffset + i * 3 + 2] = r;
                dst[dstOffset + i * 3 + 1] = g;
                dst[dstOffset + i * 3] = b;
            }
        }
        /// <summary>
        /// Packed color onto a 3-byte BGR destination, using the opaque-destination form of the
        /// dodge.
        /// </summary>
        internal override void CloseView(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {

            byte r, g, b;
            byte r2, g2, b2, a2, r1, g1, b1, a1;
            int alphaProduct;


            for (var i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0) continue;


                a1 = (byte)((color & (255 << 24)) >> 24);
                r1 = (byte)((color & (255 << 16)) >> 16);
                g1 = (byte)((color & (255 << 8)) >> 8);
                b1 = (byte)(color & 255);


                if (mask[maskOffset + i] < 255)
                {
                    a1 = (byte)((a1 * mask[maskOffset + i] + 255) >> 8);
                }


                if (a1 == 0) continue;


                b2 = dst[dstOffset + i * 3];
                g2 = dst[dstOffset + i * 3 + 1];
                r2 = dst[dstOffset + i * 3 + 2];

                a2 = 255;
                byte ia1 = (byte)(255 - a1);
                byte ija1 = (byte)(255 - a2);
                alphaProduct = a1 * a2;

                r = (byte)(r1 * a2 + r2 * a1 >= alphaProduct ? alphaProduct + r1 * ija1 + r2 * ia1 + 255 >> 8 : r2 * a1 / (255 - (r1 << 8) / a1) + (r1 * ija1 + r2 * ia1 + 255 >> 8));

                g = (byte)(g1 * a2 + g2 * a1 >= alphaProduct ? alphaProduct + g1 * ija1 + g2 * ia1 + 255 >> 8 : g2 * a1 / (255 - (g1 << 8) / a1) + (g1 * ija1 + g2 * ia1 + 255 >> 8));

                b = (byte)(b1 * a2 + b2 * a1 >= alphaProduct ? alphaProduct + b1 * ija1 + b2 * ia1 + 255 >> 8 : b2 * a1 / (255 - (b1 << 8) / a1) + (b1 * ija1 + b2 * ia1 + 255 >> 8));

                dst[dstOffset + i * 3 + 2] = r;
                dst[dstOffset + i * 3 + 1] = g;
                dst[dstOffset + i * 3] = b;
            }
        }
        /// <summary>
        /// The source holds two bytes per pixel, gray then alpha, and the destination one gray byte
        /// treated as opaque; b1 is the gray and g1 the alpha.
        /// </summary>
        internal override void GenerateActivity(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {

            byte b;
            byte b2, a2, g1, b1;
            int alphaProduct;


            for (var i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0) continue;


                b1 = src[srcOffset + i * 2];  // gray
                g1 = src[srcOffset + i * 2 + 1];  // alpha

                // Only the alpha is scaled by a partial mask; the gray keeps its full value.
                if (mask[maskOffset + i] < 255)
                {
                    g1 = (byte)((g1 * mask[maskOffset + i] + 255) >> 8);
                }


                if (g1 == 0) continue;


                b2 = dst[dstOffset + i];

                a2 = 255;
                byte ia1 = (byte)(255 - g1);
                byte ija1 = (byte)(255 - a2);
                alphaProduct = g1 * a2;

                // One-channel dodge: the result saturates to (g1 * 255 + b2 * (255 - g1) + 255) >>
                // 8 when b1 * 255 + b2 * g1 reaches g1 * 255. Otherwise it is b2 * g1 / (255 - (b1
                // << 8) / g1) plus the shifted coverage term.
                b = (byte)(b1 * a2 + b2 * g1 >= alphaProduct ? alphaProduct + b1 * ija1 + b2 * ia1 + 255 >> 8 : b2 * g1 / (255 - (b1 << 8) / g1) + (b1 * ija1 + b2 * ia1 + 255 >> 8));

                dst[dstOffset + i] = b;
            }
        }
        /// <summary>
        /// The packed color has the gray in its low byte and the alpha in bits 8 to 15; no other
        /// bits are read.
        /// </summary>
        internal override void GenerateActivity(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {

            byte b;
            byte b2, a2, g1, b1;
            int alphaProduct;


            for (var i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0) continue;

                g1 = (byte)((color & (255 << 8)) >> 8); // alpha and gray
                b1 = (byte)(color & 255);

                if (mask[maskOffset + i] < 255)
                {
                    g1 = (byte)((g1 * mask[maskOffset + i] + 255) >> 8);
                }


                // Keeps g1 nonzero for the division by g1 below.
                if (g1 == 0) continue;


                b2 = dst[dstOffset + i];

                a2 = 255;
                byte ia1 = (byte)(255 - g1);
                byte ija1 = (byte)(255 - a2);
                alphaProduct = g1 * a2;

                b = (byte)(b1 * a2 + b2 * g1 >= alphaProduct ? alphaProduct + b1 * ija1 + b2 * ia1 + 255 >> 8 : b2 * g1 / (255 - (b1 << 8) / g1) + (b1 * ija1 + b2 * ia1 + 255 >> 8));

                // Only the gray byte is written back.
                dst[dstOffset + i] = b;
            }
        }
    }
}
