/*
 * Blends runs of pixels into a destination buffer under a per-pixel coverage mask, merging the
 * darker of the two colors with alpha taken into account. Each overload walks count pixels from
 * the given offsets and skips pixels whose mask byte is zero. It then scales the source channels
 * by a partial mask, skips a source whose alpha comes out zero, and writes the merged pixel back
 * in place. The overloads differ only in how pixels are stored: packed 32-bit ints, 4-byte BGRA,
 * 3-byte BGR or 1-byte gray destinations, fed either by a parallel source buffer or by one packed
 * color repeated for every pixel. The 3-byte and 1-byte destinations have no alpha and are blended
 * as fully opaque.
 */
namespace MivaFen.Render.Win
{
    internal class ClientScope : StoreInfo // Keeps the darker of the source and destination colors per pixel (darken)
    {
        public ClientScope()
        {

        }

        /// <summary>
        /// Both buffers hold one packed pixel per int element, with alpha in bits 24 to 31 and blue
        /// in bits 0 to 7. The mask has one byte per pixel starting at maskOffset, and dst is
        /// overwritten in place.
        /// </summary>
        internal override void CleanFunction(int[] dst, int dstOffset, int count, int[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            int i;
            byte r2, g2, b2, a2, r1, g1, b1, a1;


            for (i = 0; i < count; i++)
            {
                // A zero mask byte leaves the destination pixel exactly as it was.
                if (mask[maskOffset + i] == 0) continue;


                // Masking with 255 << 24 and shifting right gives a sign-extended value for alphas
                // of 128 and up, but the byte cast keeps only the low eight bits, so the alpha
                // still comes out right.
                a1 = (byte)((src[srcOffset + i] & (255 << 24)) >> 24);  // extract alpha, red, green and blue of the source pixel
                r1 = (byte)((src[srcOffset + i] & (255 << 16)) >> 16);
                g1 = (byte)((src[srcOffset + i] & (255 << 8)) >> 8);
                b1 = (byte)(src[srcOffset + i] & 255);


                // A partial mask scales all four source channels by mask/256, rounded up. For
                // example, a channel of 255 under mask 128 gives (32640 + 255) >> 8 = 128. Mask
                // 255 skips this step, so a full mask uses the source unchanged.
                if (mask[maskOffset + i] < 255)
                {
                    r1 = (byte)((r1 * mask[maskOffset + i] + 255) >> 8);
                    g1 = (byte)((g1 * mask[maskOffset + i] + 255) >> 8);
                    b1 = (byte)((b1 * mask[maskOffset + i] + 255) >> 8);
                    a1 = (byte)((a1 * mask[maskOffset + i] + 255) >> 8);
                }

                // Because (a1 * m + 255) >> 8 is at least 1 whenever a1 and m are both at least 1,
                // a1 is zero here only if the source alpha was already zero, and such a pixel
                // cannot change the destination.
                if (a1 == 0) continue;


                a2 = (byte)((dst[dstOffset + i] & (255 << 24)) >> 24);  // extract alpha, red, green and blue of the destination pixel
                r2 = (byte)((dst[dstOffset + i] & (255 << 16)) >> 16);
                g2 = (byte)((dst[dstOffset + i] & (255 << 8)) >> 8);
                b2 = (byte)(dst[dstOffset + i] & 255);


                // These complements, 255 - Sa and 255 - Da, weight the part of each color that the
                // other layer does not cover.
                byte ia1 = (byte)(255 - a1);
                byte ija1 = (byte)(255 - a2);

                // Each channel is min(Sc*Da, Dc*Sa) + Sc*(255-Da) + Dc*(255-Sa). Because >> binds
                // looser than +, the whole sum is shifted. Example with both pixels opaque, r1 =
                // 200 and r2 = 100: the min is 25500, both complement terms are 0, and (25500 +
                // 255) >> 8 = 100.
                r2 = (byte)((r1 * a2 < r2 * a1 ? r1 * a2 : r2 * a1) + r1 * ija1 + r2 * ia1 + 255 >> 8);  // red - calculate with alpha (divide by 255)

                g2 = (byte)((g1 * a2 < g2 * a1 ? g1 * a2 : g2 * a1) + g1 * ija1 + g2 * ia1 + 255 >> 8);  // green

                b2 = (byte)((b1 * a2 < b2 * a1 ? b1 * a2 : b2 * a1) + b1 * ija1 + b2 * ia1 + 255 >> 8);  // blue

                // Result alpha is Sa + Da - Sa*Da/255. For a1 = a2 = 128 that is 128 + 128 -
                // ((16384 + 255) >> 8) = 192.
                a2 = (byte)(a1 + a2 - ((a1 * a2 + 255) >> 8));  // alpha

                // Channels are repacked in the same bit layout they were read from.
                dst[dstOffset + i] = (a2 << 24) + (r2 << 16) + (g2 << 8) + (b2);

            }
        }
        /// <summary>
        /// Same blend as the overload above, but one packed color is applied to every pixel of the
        /// run, so only the mask varies from pixel to pixel.
        /// </summary>
        internal override void CleanFunction(int[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte r2, g2, b2, a2, r1, g1, b1, a1;


            for (var i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0) continue;


                // The color is unpacked inside the loop because the mask scaling below overwrites
                // a1, r1, g1 and b1 for each pixel.
                a1 = (byte)((color & (255 << 24)) >> 24);  // extract alpha, red, green and blue of the source pixel
                r1 = (byte)((color & (255 << 16)) >> 16);
                g1 = (byte)((color & (255 << 8)) >> 8);
                b1 = (byte)(color & 255);


                if (mask[maskOffset + i] < 255)
                {
                    r1 = (byte)((r1 * mask[maskOffset + i] + 255) >> 8);
                    g1 = (byte)((g1 * mask[maskOffset + i] + 255) >> 8);
                    b1 = (byte)((b1 * mask[maskOffset + i] + 255) >> 8);
                    a1 = (byte)((a1 * mask[maskOffset + i] + 255) >> 8);
                }

                if (a1 == 0) continue;


                a2 = (byte)((dst[dstOffset + i] & (255 << 24)) >> 24);  // extract alpha, red, green and blue of the destination pixel
                r2 = (byte)((dst[dstOffset + i] & (255 << 16)) >> 16);
                g2 = (byte)((dst[dstOffset + i] & (255 << 8)) >> 8);
                b2 = (byte)(dst[dstOffset + i] & 255);


                byte ia1 = (byte)(255 - a1);
                byte ija1 = (byte)(255 - a2);

                r2 = (byte)((r1 * a2 < r2 * a1 ? r1 * a2 : r2 * a1) + r1 * ija1 + r2 * ia1 + 255 >> 8);  // red - calculate with alpha (divide by 255)

                g2 = (byte)((g1 * a2 < g2 * a1 ? g1 * a2 : g2 * a1) + g1 * ija1 + g2 * ia1 + 255 >> 8);  // green

                b2 = (byte)((b1 * a2 < b2 * a1 ? b1 * a2 : b2 * a1) + b1 * ija1 + b2 * ia1 + 255 >> 8);  // blue

                a2 = (byte)(a1 + a2 - ((a1 * a2 + 255) >> 8));  // alpha

                dst[dstOffset + i] = (a2 << 24) + (r2 << 16) + (g2 << 8) + (b2);

            }
        }
        /// <summary>
        /// Four bytes per pixel in blue, green, red, alpha order. Pixel i starts at offset + i * 4
        /// in both src and dst, while the mask still advances one byte per pixel.
        /// </summary>
        internal override void CleanFunction(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            byte r2, g2, b2, a2, r1, g1, b1, a1;


            for (var i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0) continue;


                b1 = src[srcOffset + i * 4];
                g1 = src[srcOffset + i * 4 + 1];
                r1 = src[srcOffset + i * 4 + 2];
                a1 = src[srcOffset + i * 4 + 3];


                if (mask[maskOffset + i] < 255)
                {
                    r1 = (byte)((r1 * mask[maskOffset + i] + 255) >> 8);
                    g1 = (byte)((g1 * mask[maskOffset + i] + 255) >> 8);
                    b1 = (byte)((b1 * mask[maskOffset + i] + 255) >> 8);
                    a1 = (byte)((a1 * mask[maskOffset + i] + 255) >> 8);
                }


                // Zero only for a fully transparent source, as in the int overload.
                if (a1 == 0) continue;


                b2 = dst[dstOffset + i * 4];
                g2 = dst[dstOffset + i * 4 + 1];
                r2 = dst[dstOffset + i * 4 + 2];
                a2 = dst[dstOffset + i * 4 + 3];


                byte ia1 = (byte)(255 - a1);
                byte ija1 = (byte)(255 - a2);

                r2 = (byte)((r1 * a2 < r2 * a1 ? r1 * a2 : r2 * a1) + r1 * ija1 + r2 * ia1 + 255 >> 8);  // red - calculate with alpha (divide by 255)

                g2 = (byte)((g1 * a2 < g2 * a1 ? g1 * a2 : g2 * a1) + g1 * ija1 + g2 * ia1 + 255 >> 8);  // green

                b2 = (byte)((b1 * a2 < b2 * a1 ? b1 * a2 : b2 * a1) + b1 * ija1 + b2 * ia1 + 255 >> 8);  // blue

                a2 = (byte)(a1 + a2 - ((a1 * a2 + 255) >> 8));  // alpha

                // Written back to the same four bytes in the order they were read.
                dst[dstOffset + i * 4 + 3] = a2;
                dst[dstOffset + i * 4 + 2] = r2;
                dst[dstOffset + i * 4 + 1] = g2;
                dst[dstOffset + i * 4] = b2;

            }
        }
        /// <summary>
        /// One packed color blended onto a 4-byte BGRA destination run.
        /// </summary>
        internal override void CleanFunction(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte r2, g2, b2, a2, r1, g1, b1, a1;


            for (var i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0) continue;


                a1 = (byte)((color & (255 << 24)) >> 24);
                r1 = (byte)((color & (255 << 16)) >> 16);
                g1 = (byte)((color & (255 << 8)) >> 8);
                b1 = (byte)(color & 255);


                if (mask[maskOffset + i] < 255)
                {
                    r1 = (byte)((r1 * mask[maskOffset + i] + 255) >> 8);
                    g1 = (byte)((g1 * mask[maskOffset + i] + 255) >> 8);
                    b1 = (byte)((b1 * mask[maskOffset + i] + 255) >> 8);
                    a1 = (byte)((a1 * mask[maskOffset + i] + 255) >> 8);
                }


                if (a1 == 0) continue;


                b2 = dst[dstOffset + i * 4];
                g2 = dst[dstOffset + i * 4 + 1];
                r2 = dst[dstOffset + i * 4 + 2];
                a2 = dst[dstOffset + i * 4 + 3];


                byte ia1 = (byte)(255 - a1);
                byte ija1 = (byte)(255 - a2);

                r2 = (byte)((r1 * a2 < r2 * a1 ? r1 * a2 : r2 * a1) + r1 * ija1 + r2 * ia1 + 255 >> 8);  // red - calculate with alpha (divide by 255)

                g2 = (byte)((g1 * a2 < g2 * a1 ? g1 * a2 : g2 * a1) + g1 * ija1 + g2 * ia1 + 255 >> 8);  // green

                b2 = (byte)((b1 * a2 < b2 * a1 ? b1 * a2 : b2 * a1) + b1 * ija1 + b2 * ia1 + 255 >> 8);  // blue

                a2 = (byte)(a1 + a2 - ((a1 * a2 + 255) >> 8));  // alpha

                dst[dstOffset + i * 4 + 3] = a2;
                dst[dstOffset + i * 4 + 2] = r2;
                dst[dstOffset + i * 4 + 1] = g2;
                dst[dstOffset + i * 4] = b2;

            }
        }
        /// <summary>
        /// The destination has three bytes per pixel (blue, green, red) and no alpha, while the
        /// source keeps its 4-byte layout, so the two buffers advance at different strides.
        /// </summary>
        internal override void CloseView(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            byte r, g, b;
            byte r2, g2, b2, a2, r1, g1, b1, a1;


            for (var i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0) continue;


                b1 = src[srcOffset + i * 4];  // extract alpha, red, green and blue of the source pixel
                g1 = src[srcOffset + i * 4 + 1];
                r1 = src[srcOffset + i * 4 + 2];
                a1 = src[srcOffset + i * 4 + 3];


                if (mask[maskOffset + i] < 255)
                {
                    r1 = (byte)((r1 * mask[maskOffset + i] + 255) >> 8);
                    g1 = (byte)((g1 * mask[maskOffset + i] + 255) >> 8);
                    b1 = (byte)((b1 * mask[maskOffset + i] + 255) >> 8);
                    a1 = (byte)((a1 * mask[maskOffset + i] + 255) >> 8);
                }


                if (a1 == 0) continue;


                b2 = dst[dstOffset + i * 3];
                g2 = dst[dstOffset + i * 3 + 1];
                r2 = dst[dstOffset + i * 3 + 2];

                // With the destination taken as opaque, ija1 is 0 and the source-only term drops
                // out. Each channel reduces to (min(Sc*255, Dc*Sa) + Dc*(255-Sa) + 255) >> 8, and
                // no alpha is written.
                a2 = 255;
                byte ia1 = (byte)(255 - a1);
                byte ija1 = (byte)(255 - a2);

                // Example: r1 = 40 at a1 = 128 over r2 = 200 gives min(10200, 25600) = 10200, plus
                // 200 * 127 = 25400, and (35600 + 255) >> 8 = 140.
                r = (byte)((r1 * a2 < r2 * a1 ? r1 * a2 : r2 * a1) + r1 * ija1 + r2 * ia1 + 255 >> 8);

                g = (byte)((g1 * a2 < g2 * a1 ? g1 * a2 : g2 * a1) + g1 * ija1 + g2 * ia1 + 255 >> 8);

                b = (byte)((b1 * a2 < b2 * a1 ? b1 * a2 : b2 * a1) + b1 * ija1 + b2 * ia1 + 255 >> 8);

                dst[dstOffset + i * 3 + 2] = r;
                dst[dstOffset + i * 3 + 1] = g;
                dst[dstOffset + i * 3] = b;
            }
        }
        /// <summary>
        /// Packed color onto a 3-byte BGR destination, using the opaque-destination arithmetic of
        /// the overload above.
        /// </summary>
        internal override void CloseView(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte r, g, b;
            byte r2, g2, b2, a2, r1, g1, b1, a1;


            for (var i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0) continue;


                a1 = (byte)((color & (255 << 24)) >> 24);
                r1 = (byte)((color & (255 << 16)) >> 16);
                g1 = (byte)((color & (255 << 8)) >> 8);
                b1 = (byte)(color & 255);


                if (mask[maskOffset + i] < 255)
                {
                    r1 = (byte)((r1 * mask[maskOffset + i] + 255) >> 8);
                    g1 = (byte)((g1 * mask[maskOffset + i] + 255) >> 8);
                    b1 = (byte)((b1 * mask[maskOffset + i] + 255) >> 8);
                    a1 = (byte)((a1 * mask[maskOffset + i] + 255) >> 8);
                }


                if (a1 == 0) continue;


                b2 = dst[dstOffset + i * 3];
                g2 = dst[dstOffset + i * 3 + 1];
                r2 = dst[dstOffset + i * 3 + 2];

                a2 = 255;
                byte ia1 = (byte)(255 - a1);
                byte ija1 = (byte)(255 - a2);

                r = (byte)((r1 * a2 < r2 * a1 ? r1 * a2 : r2 * a1) + r1 * ija1 + r2 * ia1 + 255 >> 8);  // red - calculate with alpha (divide by 255)

                g = (byte)((g1 * a2 < g2 * a1 ? g1 * a2 : g2 * a1) + g1 * ija1 + g2 * ia1 + 255 >> 8);  // green

                b = (byte)((b1 * a2 < b2 * a1 ? b1 * a2 : b2 * a1) + b1 * ija1 + b2 * ia1 + 255 >> 8);  // blue

                dst[dstOffset + i * 3 + 2] = r;
                dst[dstOffset + i * 3 + 1] = g;
                dst[dstOffset + i * 3] = b;
            }
        }
        /// <summary>
        /// Gray-alpha source of 2 bytes per pixel (gray, then alpha) onto a 1-byte gray destination
        /// that is treated as opaque. Here a partial mask scales both the gray and the alpha.
        /// </summary>
        internal override void GenerateActivity(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            byte b;
            byte b2, a2, g1, b1;


            for (var i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0) continue;


                b1 = src[srcOffset + i * 2];  // extract gray and alpha of the source pixel
                g1 = src[srcOffset + i * 2 + 1];

                if (mask[maskOffset + i] < 255)
                {
                    b1 = (byte)((b1 * mask[maskOffset + i] + 255) >> 8);
                    g1 = (byte)((g1 * mask[maskOffset + i] + 255) >> 8);
                }


                // In this method g1 holds the source alpha and b1 the gray, so this is the
                // transparent-source skip.
                if (g1 == 0) continue;


                b2 = dst[dstOffset + i];

                a2 = 255;
                byte ia1 = (byte)(255 - g1);
                byte ija1 = (byte)(255 - a2);

                // One-channel form of the opaque blend: (min(gray*255, dst*alpha) +
                // dst*(255-alpha) + 255) >> 8, since the ija1 term is 0.
                b = (byte)((b1 * a2 < b2 * g1 ? b1 * a2 : b2 * g1) + b1 * ija1 + b2 * ia1 + 255 >> 8);

                dst[dstOffset + i] = b;
            }
        }
        /// <summary>
        /// The packed color carries the gray in its low byte and the alpha in bits 8 to 15. No
        /// higher bits are read, and a partial mask scales both values.
        /// </summary>
        internal override void GenerateActivity(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte b;
            byte b2, a2, g1, b1;


            for (var i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0) continue;


                g1 = (byte)((color & (255 << 8)) >> 8); // alpha and gray
                b1 = (byte)(color & 255);


                if (mask[maskOffset + i] < 255)
                {
                    b1 = (byte)((b1 * mask[maskOffset + i] + 255) >> 8);
                    g1 = (byte)((g1 * mask[maskOffset + i] + 255) >> 8);
                }


                if (g1 == 0) continue;


                b2 = dst[dstOffset + i];

                a2 = 255;
                byte ia1 = (byte)(255 - g1);
                byte ija1 = (byte)(255 - a2);

                b = (byte)((b1 * a2 < b2 * g1 ? b1 * a2 : b2 * g1) + b1 * ija1 + b2 * ia1 + 255 >> 8);

                // Only the single gray byte is written, since the destination has no alpha to
                // update.
                dst[dstOffset + i] = b;
            }
        }
    }
}
