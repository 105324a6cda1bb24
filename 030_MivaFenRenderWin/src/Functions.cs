/*
 * Blends a source into a destination pixel buffer in place, one pixel at a time, with a per-pixel
 * byte mask deciding how strongly each source pixel applies. PathSerializer uses the premultiplied
 * color-dodge formula and DialogList uses the darken formula, which keeps the smaller of the two
 * alpha-weighted channels. Each class has InsertMethod overloads for packed 32-bit ARGB ints and
 * for 4-byte RGBA buffers. OrderDockingPane handles 3-byte RGB destinations treated as fully
 * opaque, and ConnectActivity handles one-byte destinations fed from a value-and-alpha source.
 * Every method skips zero-mask pixels, scales the source alpha by the mask, skips pixels whose
 * alpha ends up zero, and then writes the blended channels back. No state is kept between calls.
 */
using System;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Color-dodge blending for several pixel layouts; the class has no fields and an empty
    /// constructor, so one instance can serve any number of calls.
    /// </summary>
    internal class PathSerializer : ToolboxCollection
    {
        public PathSerializer()
        {
        }

        /// <summary>
        /// Blends wrapperCount packed ARGB source pixels, read from propStoreHeader at
        /// handlerHandle, onto packed ARGB pixels in lastFont at lastPath, gated by mask bytes in
        /// wrapperMap at rootUrl. All three buffers advance by one element per pixel. The caller
        /// must make sure each array holds wrapperCount elements past its offset.
        /// </summary>
        internal override void InsertMethod(int[] lastFont, int lastPath, int wrapperCount, int[] propStoreHeader, int handlerHandle, byte[] wrapperMap, int rootUrl)
        {
            byte r2, g2, b2, a2, r1, g1, b1, a1;
            // With a zero or negative wrapperCount the loop body never runs, and lastFont is left
            // unchanged.
            for (int scope = 0; scope < wrapperCount; scope++)
            {
                // A zero mask byte leaves the destination pixel exactly as it was, with no read or
                // write of lastFont.
                if (wrapperMap[rootUrl + scope] != 0)
                {
                    // >> on a signed int shifts in copies of the sign bit, so the & 0xff is what
                    // isolates the top byte when alpha is 128 or more.
                    a1 = (byte)((propStoreHeader[handlerHandle + scope] >> 24) & 0xff);
                    r1 = (byte)((propStoreHeader[handlerHandle + scope] >> 16) & 0xff);
                    g1 = (byte)((propStoreHeader[handlerHandle + scope] >> 8) & 0xff);
                    b1 = (byte)((propStoreHeader[handlerHandle + scope]) & 0xff);

                    // Only alpha is scaled by the mask here; the color channels stay as read. (x *
                    // m + 255) >> 8 approximates x * m / 255. For example, alpha 255 with mask 128
                    // gives (32640 + 255) >> 8 = 128, and any nonzero alpha times a nonzero mask
                    // stays at least 1.
                    if (wrapperMap[rootUrl + scope] < 0xff)
                    {
                        a1 = (byte)((a1 * wrapperMap[rootUrl + scope] + 0xff) >> 8);
                    }

                    // Given the rounding above, this triggers only for a source alpha that was
                    // already 0. It also guards the divisions by a1 in the channel formulas below.
                    if (a1 == 0)
                        continue;

                    a2 = (byte)((lastFont[lastPath + scope] >> 24) & 0xff);
                    r2 = (byte)((lastFont[lastPath + scope] >> 16) & 0xff);
                    g2 = (byte)((lastFont[lastPath + scope] >> 8) & 0xff);
                    b2 = (byte)((lastFont[lastPath + scope]) & 0xff);

                    // These are the inverse alphas (255 - alpha) of destination and source. They
                    // weight the parts of each color that the other layer does not cover.
                    byte dia = (byte)(0xff - a2);
                    byte tama = (byte)(0xff - a1);

                    // The products sit on a 0..65025 scale, so Sc*Da + Dc*Sa can be compared
                    // directly with Sa*Da, the test that picks the dodge branch.
                    int num5 = (r2 * a1);
                    int num6 = (g2 * a1);
                    int num7 = (b2 * a1);
                    int top1 = (r1 * a2);
                    int top2 = (g1 * a2);
                    int top3 = (b1 * a2);
                    int right = (a1 * a2);

                    // When Sc*Da + Dc*Sa reaches Sa*Da, the channel saturates to Sa*Da plus the
                    // uncovered terms. Otherwise it is Dc*Sa divided by (255 - Sc*256/Sa) plus the
                    // same terms. With an opaque destination and opaque source: r1 = 0, r2 = 100
                    // takes the second branch, 25500 / 255 = 100, so black leaves the destination
                    // unchanged. r1 = 255 takes the first branch, giving (65025 + 255) >> 8 = 255.
                    r2 = ((byte)(((top1 + num5) >= right) ? (right + r1 * dia + r2 * tama + 0xff) >> 8 : num5 / (0xff - (r1 << 8) / a1) + ((r1 * dia + r2 * tama + 0xff) >> 8)));
                    g2 = ((byte)(((top2 + num6) >= right) ? (right + g1 * dia + g2 * tama + 0xff) >> 8 : num6 / (0xff - (g1 << 8) / a1) + ((g1 * dia + g2 * tama + 0xff) >> 8)));
                    b2 = ((byte)(((top3 + num7) >= right) ? (right + b1 * dia + b2 * tama + 0xff) >> 8 : num7 / (0xff - (b1 << 8) / a1) + ((b1 * dia + b2 * tama + 0xff) >> 8)));
                    // Result alpha is Sa + Da - Sa*Da/255. For example, 128 and 128 give 256 -
                    // ((16384 + 255) >> 8) = 256 - 64 = 192. It cannot exceed 255.
                    a2 = (byte)((a1 + a2) - ((a1 * a2 + 0xff) >> 8));
                    // Repacks as ARGB. When alpha is 128 or more, the shifted alpha lands in the
                    // sign bit and the int comes out negative, but the bit pattern is the intended
                    // one.
                    lastFont[lastPath + scope] = (((a2 << 0x18) + (r2 << 0x10)) + (g2 << 8)) + b2;
                }
            }
        }

        /// <summary>
        /// Same dodge blend onto packed ARGB pixels, but every pixel uses the single packed ARGB
        /// color propStoreHeader. The mask bytes come from handlerHandle starting at wrapperMap.
        /// </summary>
        internal override void InsertMethod(int[] lastFont, int lastPath, int wrapperCount, int propStoreHeader, byte[] handlerHandle, int wrapperMap)
        {
            byte r2, g2, b2, a2, r1, g1, b1, a1;
            for (int scope = 0; scope < wrapperCount; scope++)
            {
                if (handlerHandle[wrapperMap + scope] != 0)
                {
                    // The color is unpacked inside the loop because a1 is overwritten by the mask
                    // scaling, so each pixel has to start again from the unscaled alpha.
                    a1 = (byte)((propStoreHeader >> 0x18) & 0xff);
                    r1 = (byte)((propStoreHeader >> 0x10) & 0xff);
                    g1 = (byte)((propStoreHeader >> 8) & 0xff);
                    b1 = (byte)((propStoreHeader) & 0xff);

                    if (handlerHandle[wrapperMap + scope] < 0xff)
                    {
                        a1 = (byte)((a1 * handlerHandle[wrapperMap + scope] + 0xff) >> 8);
                    }

                    if (a1 == 0)
                        continue;

                    a2 = (byte)(((lastFont[lastPath + scope] >> 0x18) & 0xff));
                    r2 = (byte)(((lastFont[lastPath + scope] >> 0x10) & 0xff));
                    g2 = (byte)(((lastFont[lastPath + scope] >> 8) & 0xff));
                    b2 = (byte)(((lastFont[lastPath + scope])) & 0xff);

                    byte num3 = (byte)(0xff - a2);
                    byte num4 = (byte)(0xff - a1);

                    int num5 = (r2 * a1);
                    int num6 = (g2 * a1);
                    int num7 = (b2 * a1);
                    int num8 = (r1 * a2);
                    int num9 = (g1 * a2);
                    int num10 = (b1 * a2);
                    int num11 = (a1 * a2);
                    // Same branch test and formulas as in the per-pixel ARGB overload; only the
                    // source of r1, g1, b1 and a1 differs.
                    r2 = ((byte)(((num8 + num5) >= num11) ? (num11 + r1 * num3 + r2 * num4 + 0xff) >> 8 : num5 / (0xff - ((r1 << 8) / a1)) + ((r1 * num3 + r2 * num4 + 0xff) >> 8)));
                    g2 = ((byte)(((num9 + num6) >= num11) ? (num11 + g1 * num3 + g2 * num4 + 0xff) >> 8 : num6 / (0xff - (g1 << 8) / a1) + ((g1 * num3 + g2 * num4 + 0xff) >> 8)));
                    b2 = ((byte)(((num10 + num7) >= num11) ? (num11 + b1 * num3 + b2 * num4 + 0xff) >> 8 : num7 / (0xff - (b1 << 8) / a1) + ((b1 * num3 + b2 * num4 + 0xff) >> 8)));
                    a2 = (byte)((a1 + a2) - ((a1 * a2 + 0xff) >> 8));
                    lastFont[lastPath + scope] = (((a2 << 0x18) + (r2 << 0x10)) + (g2 << 8)) + b2;
                }
            }
        }

        /// <summary>
        /// Dodge blend for 4-byte pixels stored in r, g, b, a order. Source and destination pixels
        /// step by 4 bytes per pixel, while the mask still steps by one byte.
        /// </summary>
        internal override void InsertMethod(byte[] lastFont, int lastPath, int wrapperCount, byte[] propStoreHeader, int handlerHandle, byte[] wrapperMap, int rootUrl)
        {
            byte r2, g2, b2, a2, r1, g1, b1, a1;
            for (int scope = 0; scope < wrapperCount; scope++)
            {
                if (wrapperMap[rootUrl + scope] != 0)
                {
                    // The byte layout here is R, G, B, A, unlike the int overloads, where alpha
                    // sits in the top byte.
                    r1 = propStoreHeader[handlerHandle + 4 * scope];
                    g1 = propStoreHeader[handlerHandle + 4 * scope + 1];
                    b1 = propStoreHeader[handlerHandle + 4 * scope + 2];
                    a1 = propStoreHeader[handlerHandle + 4 * scope + 3];

                    if (wrapperMap[rootUrl + scope] < 255)
                    {
                        a1 = (byte)((a1 * wrapperMap[rootUrl + scope] + 0xff) >> 8);
                    }

                    if (a1 == 0)
                        continue;

                    // Destination pixel scope starts at lastPath + 4 * scope, so lastFont needs 4
                    // * wrapperCount bytes after lastPath.
                    r2 = lastFont[lastPath + 4 * scope];
                    g2 = lastFont[lastPath + 4 * scope + 1];
                    b2 = lastFont[lastPath + 4 * scope + 2];
                    a2 = lastFont[lastPath + 4 * scope + 3];


                    byte dia = (byte)(0xff - a2);
                    byte tama = (byte)(0xff - a1);

                    int num5 = (r2 * a1);
                    int num6 = (g2 * a1);
                    int num7 = (b2 * a1);
                    int top1 = (r1 * a2);
                    int top2 = (g1 * a2);
                    int top3 = (b1 * a2);
                    int right = (a1 * a2);

                    r2 = ((byte)(((top1 + num5) >= right) ? (right + r1 * dia + r2 * tama + 0xff) >> 8 : num5 / (0xff - (r1 << 8) / a1) + ((r1 * dia + r2 * tama + 0xff) >> 8)));
                    g2 = ((byte)(((top2 + num6) >= right) ? (right + g1 * dia + g2 * tama + 0xff) >> 8 : num6 / (0xff - (g1 << 8) / a1) + ((g1 * dia + g2 * tama + 0xff) >> 8)));
                    b2 = ((byte)(((top3 + num7) >= right) ? (right + b1 * dia + b2 * tama + 0xff) >> 8 : num7 / (0xff - (b1 << 8) / a1) + ((b1 * dia + b2 * tama + 0xff) >> 8)));
                    a2 = (byte)((a1 + a2) - ((a1 * a2 + 0xff) >> 8));

                    // Writes the channels back in the same R, G, B, A order they were read,
                    // replacing the destination alpha with the combined value.
                    lastFont[lastPath + 4 * scope] = r2;
                    lastFont[lastPath + 4 * scope + 1] = g2;
                    lastFont[lastPath + 4 * scope + 2] = b2;
                    lastFont[lastPath + 4 * scope + 3] = a2;
                }
            }
        }

        /// <summary>
        /// 4-byte RGBA destination blended with one packed ARGB color. The packed int still keeps
        /// alpha in bits 24-31, even though the destination stores alpha last.
        /// </summary>
        internal override void InsertMethod(byte[] lastFont, int lastPath, int wrapperCount, int propStoreHeader, byte[] handlerHandle, int wrapperMap)
        {
            byte r2, g2, b2, a2, r1, g1, b1, a1;
            for (int scope = 0; scope < wrapperCount; scope++)
            {
                if (handlerHandle[wrapperMap + scope] != 0)
                {
                    // Unpacked per pixel for the same reason as in the other single-color
                    // overloads: a1 is rescaled by each pixel's mask.
                    a1 = (byte)((propStoreHeader >> 0x18) & 0xff);
                    r1 = (byte)((propStoreHeader >> 0x10) & 0xff);
                    g1 = (byte)((propStoreHeader >> 8) & 0xff);
                    b1 = (byte)((propStoreHeader) & 0xff);

                    if (handlerHandle[wrapperMap + scope] < 0xff)
                    {
                        a1 = (byte)((a1 * handlerHandle[wrapperMap + scope] + 0xff) >> 8);
                    }

                    if (a1 == 0)
                        continue;

                    r2 = lastFont[lastPath + 4 * scope];
                    g2 = lastFont[lastPath + 4 * scope + 1];
                    b2 = lastFont[lastPath + 4 * scope + 2];
                    a2 = lastFont[lastPath + 4 * scope + 3];

                    byte num3 = (byte)(0xff - a2);
                    byte num4 = (byte)(0xff - a1);

                    int num5 = (r2 * a1);
                    int num6 = (g2 * a1);
                    int num7 = (b2 * a1);
                    int num8 = (r1 * a2);
                    int num9 = (g1 * a2);
                    int num10 = (b1 * a2);
                    int num11 = (a1 * a2);
                    r2 = ((byte)(((num8 + num5) >= num11) ? (num11 + r1 * num3 + r2 * num4 + 0xff) >> 8 : num5 / (0xff - ((r1 << 8) / a1)) + ((r1 * num3 + r2 * num4 + 0xff) >> 8)));
                    g2 = ((byte)(((num9 + num6) >= num11) ? (num11 + g1 * num3 + g2 * num4 + 0xff) >> 8 : num6 / (0xff - (g1 << 8) / a1) + ((g1 * num3 + g2 * num4 + 0xff) >> 8)));
                    b2 = ((byte)(((num10 + num7) >= num11) ? (num11 + b1 * num3 + b2 * num4 + 0xff) >> 8 : num7 / (0xff - (b1 << 8) / a1) + ((b1 * num3 + b2 * num4 + 0xff) >> 8)));
                    a2 = (byte)((a1 + a2) - ((a1 * a2 + 0xff) >> 8));

                    lastFont[lastPath + 4 * scope] = r2;
                    lastFont[lastPath + 4 * scope + 1] = g2;
                    lastFont[lastPath + 4 * scope + 2] = b2;
                    lastFont[lastPath + 4 * scope + 3] = a2;
                }
            }
        }

        /// <summary>
        /// Dodge blend onto 3-byte RGB destination pixels that have no alpha byte. The destination
        /// alpha is fixed at 255, and no result alpha is computed or stored. The source is 4-byte
        /// RGBA, stepped by 4, while the destination steps by 3.
        /// </summary>
        internal override void OrderDockingPane(byte[] lastFont, int lastPath, int wrapperCount, byte[] propStoreHeader, int handlerHandle, byte[] wrapperMap, int rootUrl)
        {
            // With a2 fixed at 255, dia is always 0, so the Sc*(1-Da) term drops out of every
            // channel.
            byte a2 = 0xff;
            byte r1, g1, b1, a1;
            byte r2, g2, b2;
            for (int scope = 0; scope < wrapperCount; scope++)
            {
                if (wrapperMap[rootUrl + scope] != 0)
                {
                    r1 = propStoreHeader[handlerHandle + 4 * scope];
                    g1 = propStoreHeader[handlerHandle + 4 * scope + 1];
                    b1 = propStoreHeader[handlerHandle + 4 * scope + 2];
                    a1 = propStoreHeader[handlerHandle + 4 * scope + 3];

                    if (wrapperMap[rootUrl + scope] < 255)
                    {
                        a1 = (byte)((a1 * wrapperMap[rootUrl + scope] + 0xff) >> 8);
                    }

                    if (a1 == 0)
                        continue;

                    // Destination pixel scope occupies three bytes starting at lastPath + 3 *
                    // scope.
                    r2 = lastFont[lastPath + 3 * scope];
                    g2 = lastFont[lastPath + 3 * scope + 1];
                    b2 = lastFont[lastPath + 3 * scope + 2];

                    byte dia = (byte)(0xff - a2);
                    byte tama = (byte)(0xff - a1);

                    int num5 = (r2 * a1);
                    int num6 = (g2 * a1);
                    int num7 = (b2 * a1);
                    int top1 = (r1 * a2);
                    int top2 = (g1 * a2);
                    int top3 = (b1 * a2);
                    int right = (a1 * a2);
                    // Example with an opaque destination, r1 = 128, a1 = 255, r2 = 64: 32640 +
                    // 16320 < 65025, so the second branch applies. 32768 / 255 = 128, 255 - 128 =
                    // 127, 16320 / 127 = 128, and the uncovered term is 0. The channel brightens
                    // from 64 to 128.
                    r2 = ((byte)(((top1 + num5) >= right) ? (right + r1 * dia + r2 * tama + 0xff) >> 8 : num5 / (0xff - (r1 << 8) / a1) + ((r1 * dia + r2 * tama + 0xff) >> 8)));
                    g2 = ((byte)(((top2 + num6) >= right) ? (right + g1 * dia + g2 * tama + 0xff) >> 8 : num6 / (0xff - (g1 << 8) / a1) + ((g1 * dia + g2 * tama + 0xff) >> 8)));
                    b2 = ((byte)(((top3 + num7) >= right) ? (right + b1 * dia + b2 * tama + 0xff) >> 8 : num7 / (0xff - (b1 << 8) / a1) + ((b1 * dia + b2 * tama + 0xff) >> 8)));
                    lastFont[lastPath + 3 * scope] = r2;
                    lastFont[lastPath + 3 * scope + 1] = g2;
                    lastFont[lastPath + 3 * scope + 2] = b2;
                }
            }
        }

        /// <summary>
        /// RGB destination blended with one packed ARGB color, with mask bytes from handlerHandle
        /// at wrapperMap. The destination is again treated as opaque.
        /// </summary>
        internal override void OrderDockingPane(byte[] lastFont, int lastPath, int wrapperCount, int propStoreHeader, byte[] handlerHandle, int wrapperMap)
        {
            byte a2 = 0xff;
            byte r1, g1, b1, a1;
            byte r2, g2, b2;
            for (int scope = 0; scope < wrapperCount; scope++)
            {
                if (handlerHandle[wrapperMap + scope] != 0)
                {
                    a1 = (byte)((propStoreHeader >> 0x18) & 0xff);
                    r1 = (byte)((propStoreHeader >> 0x10) & 0xff);
                    g1 = (byte)((propStoreHeader >> 8) & 0xff);
                    b1 = (byte)((propStoreHeader) & 0xff);

                    if (handlerHandle[wrapperMap + scope] < 0xff)
                    {
                        a1 = (byte)((a1 * handlerHandle[wrapperMap + scope] + 0xff) >> 8);
                    }

                    if (a1 == 0)
                        continue;

                    r2 = lastFont[lastPath + 3 * scope];
                    g2 = lastFont[lastPath + 3 * scope + 1];
                    b2 = lastFont[lastPath + 3 * scope + 2];

                    byte dia = (byte)(0xff - a2);
                    byte tama = (byte)(0xff - a1);

                    int num5 = (r2 * a1);
                    int num6 = (g2 * a1);
                    int num7 = (b2 * a1);
                    int top1 = (r1 * a2);
                    int top2 = (g1 * a2);
                    int top3 = (b1 * a2);
                    int right = (a1 * a2);
                    r2 = ((byte)(((top1 + num5) >= right) ? (right + r1 * dia + r2 * tama + 0xff) >> 8 : num5 / (0xff - (r1 << 8) / a1) + ((r1 * dia + r2 * tama + 0xff) >> 8)));
                    g2 = ((byte)(((top2 + num6) >= right) ? (right + g1 * dia + g2 * tama + 0xff) >> 8 : num6 / (0xff - (g1 << 8) / a1) + ((g1 * dia + g2 * tama + 0xff) >> 8)));
                    b2 = ((byte)(((top3 + num7) >= right) ? (right + b1 * dia + b2 * tama + 0xff) >> 8 : num7 / (0xff - (b1 << 8) / a1) + ((b1 * dia + b2 * tama + 0xff) >> 8)));
                    lastFont[lastPath + 3 * scope] = r2;
                    lastFont[lastPath + 3 * scope + 1] = g2;
                    lastFont[lastPath + 3 * scope + 2] = b2;
                }
            }
        }

        /// <summary>
        /// Single-channel dodge onto one-byte destination pixels, treated as opaque. Each source
        /// pixel is two bytes: the first acts as the color value and the second as its alpha,
        /// whatever the local names suggest.
        /// </summary>
        internal override void ConnectActivity(byte[] lastFont, int lastPath, int wrapperCount, byte[] propStoreHeader, int handlerHandle, byte[] wrapperMap, int rootUrl)
        {
            byte a2 = 0xff;
            byte g1, g2, a1;
            for (int scope = 0; scope < wrapperCount; scope++)
            {
                if (wrapperMap[rootUrl + scope] != 0)
                {
                    // a1 holds the value byte and g1 the alpha byte. In the formulas below, g1
                    // plays the role that a1 plays in the color overloads.
                    a1 = (byte)(propStoreHeader[handlerHandle + 2 * scope]);
                    g1 = (byte)(propStoreHeader[handlerHandle + 2 * scope + 1]);

                    if (wrapperMap[rootUrl + scope] < 0xff)
                    {
                        // The mask scales g1 because it is the alpha here; the value byte a1 is
                        // left unscaled.
                        g1 = (byte)((g1 * wrapperMap[rootUrl + scope] + 0xff) >> 8);
                    }

                    // Skipping a zero g1 also avoids the division by g1 in the second branch.
                    if (g1 == 0)
                        continue;

                    g2 = lastFont[lastPath + scope];

                    byte dia = (byte)(0xff - a2);
                    byte tama = (byte)(0xff - g1);

                    int num5 = (g2 * g1);
                    int top1 = (a1 * a2);
                    int right = (g1 * a2);
                    // Example with a value of 200, alpha 255 and destination 100: 51000 + 25500 >=
                    // 65025, so the result saturates to (65025 + 255) >> 8 = 255.
                    g2 = (byte)(((top1 + num5) >= right) ? (right + a1 * dia + g2 * tama + 0xff) >> 8 : num5 / (0xff - (a1 << 8) / g1) + ((a1 * dia + g2 * tama + 0xff) >> 8));
                    lastFont[lastPath + scope] = g2;
                }
            }
        }

        /// <summary>
        /// Single-channel dodge with one packed source. Bits 8-15 act as alpha and bits 0-7 as the
        /// value; the upper 16 bits are ignored.
        /// </summary>
        internal override void ConnectActivity(byte[] lastFont, int lastPath, int wrapperCount, int propStoreHeader, byte[] handlerHandle, int wrapperMap)
        {
            byte a2 = 0xff;
            byte g2, g1, a1;
            for (int scope = 0; scope < wrapperCount; scope++)
            {
                if (handlerHandle[wrapperMap + scope] != 0)
                {
                    // g1 is re-read each pixel because the mask scaling below overwrites it.
                    g1 = (byte)((propStoreHeader >> 8) & 0xff);
                    a1 = (byte)((propStoreHeader) & 0xff);

                    if (handlerHandle[wrapperMap + scope] < 0xff)
                    {
                        g1 = (byte)((g1 * handlerHandle[wrapperMap + scope] + 0xff) >> 8);
                    }

                    if (g1 == 0)
                        continue;

                    g2 = lastFont[lastPath + scope];

                    byte dia = (byte)(0xff - a2);
                    byte tama = (byte)(0xff - g1);

                    int num5 = (g2 * g1);
                    int top1 = (a1 * a2);
                    int right = (g1 * a2);
                    g2 = (byte)(((top1 + num5) >= right) ? (right + a1 * dia + g2 * tama + 0xff) >> 8 : num5 / (0xff - (a1 << 8) / g1) + ((a1 * dia + g2 * tama + 0xff) >> 8));

                    lastFont[lastPath + scope] = g2;
                }
            }
        }
    }

    /// <summary>
    /// Darken blending for the same layouts as PathSerializer. Each channel becomes min(Sc*Da,
    /// Dc*Sa) plus the uncovered source and destination terms, then &gt;&gt; 8. The class has no
    /// fields.
    /// </summary>
    internal class DialogList : ToolboxCollection
    {
        public DialogList()
        {
        }

        /// <summary>
        /// Darken blend between packed ARGB buffers, one int per pixel, gated by mask bytes in
        /// wrapperMap at rootUrl.
        /// </summary>
        internal override void InsertMethod(int[] lastFont, int lastPath, int wrapperCount, int[] propStoreHeader, int handlerHandle, byte[] wrapperMap, int rootUrl)
        {
            byte r2, g2, b2, a2, r1, g1, b1, a1;
            for (int scope = 0; scope < wrapperCount; scope++)
            {
                if (wrapperMap[rootUrl + scope] != 0)
                {
                    a1 = (byte)((propStoreHeader[handlerHandle + scope] >> 24) & 0xff);
                    r1 = (byte)((propStoreHeader[handlerHandle + scope] >> 16) & 0xff);
                    g1 = (byte)((propStoreHeader[handlerHandle + scope] >> 8) & 0xff);
                    b1 = (byte)((propStoreHeader[handlerHandle + scope]) & 0xff);

                    // Unlike the dodge class, the mask scales the color channels as well as alpha,
                    // using the same (x * m + 255) >> 8 rounding.
                    if (wrapperMap[rootUrl + scope] < 0xff)
                    {
                        r1 = (byte)((r1 * wrapperMap[rootUrl + scope] + 0xff) >> 8);
                        g1 = (byte)((g1 * wrapperMap[rootUrl + scope] + 0xff) >> 8);
                        b1 = (byte)((b1 * wrapperMap[rootUrl + scope] + 0xff) >> 8);
                        a1 = (byte)((a1 * wrapperMap[rootUrl + scope] + 0xff) >> 8);
                    }

                    // Because the mask is nonzero, a1 can only be 0 here if the source alpha was
                    // 0; those pixels are left untouched.
                    if (a1 == 0)
                        continue;

                    a2 = (byte)((lastFont[lastPath + scope] >> 24) & 0xff);
                    r2 = (byte)((lastFont[lastPath + scope] >> 16) & 0xff);
                    g2 = (byte)((lastFont[lastPath + scope] >> 8) & 0xff);
                    b2 = (byte)((lastFont[lastPath + scope]) & 0xff);

                    byte dia = (byte)(0xff - a2);
                    byte tama = (byte)(0xff - a1);

                    // In C#, + binds tighter than >>, so the whole sum is shifted. Example with an
                    // opaque destination, r1 = 100, a1 = 255, r2 = 200: min(25500, 51000) + 255 =
                    // 25755, and 25755 >> 8 = 100, the darker value.
                    r2 = (byte)(System.Math.Min((r1 * a2), (r2 * a1)) + (r1 * dia + r2 * tama + 0xff) >> 8);
                    g2 = (byte)(System.Math.Min((g1 * a2), (g2 * a1)) + (g1 * dia + g2 * tama + 0xff) >> 8);
                    b2 = (byte)(System.Math.Min((b1 * a2), (b2 * a1)) + (b1 * dia + b2 * tama + 0xff) >> 8);
                    // Same alpha union as the dodge class. For example, an opaque source over any
                    // destination gives 255 + a2 - ((255 * a2 + 255) >> 8) = 255.
                    a2 = (byte)((a1 + a2) - ((a1 * a2 + 0xff) >> 8));
                    lastFont[lastPath + scope] = (((a2 << 0x18) + (r2 << 0x10)) + (g2 << 8)) + b2;
                }
            }
        }

        /// <summary>
        /// Darken blend of one packed ARGB color onto packed ARGB pixels. The color is unpacked
        /// afresh per pixel since its channels are rescaled by each mask byte.
        /// </summary>
        internal override void InsertMethod(int[] lastFont, int lastPath, int wrapperCount, int propStoreHeader, byte[] handlerHandle, int wrapperMap)
        {
            byte r2, g2, b2, a2, r1, g1, b1, a1;
            for (int scope = 0; scope < wrapperCount; scope++)
            {
                if (handlerHandle[wrapperMap + scope] != 0)
                {
                    // Unpacked inside the loop because all four channels are overwritten by the
                    // mask scaling that follows.
                    a1 = (byte)((propStoreHeader >> 0x18) & 0xff);
                    r1 = (byte)((propStoreHeader >> 0x10) & 0xff);
                    g1 = (byte)((propStoreHeader >> 8) & 0xff);
                    b1 = (byte)((propStoreHeader) & 0xff);

                    if (handlerHandle[wrapperMap + scope] < 0xff)
                    {
                        r1 = (byte)((r1 * handlerHandle[wrapperMap + scope] + 0xff) >> 8);
                        g1 = (byte)((g1 * handlerHandle[wrapperMap + scope] + 0xff) >> 8);
                        b1 = (byte)((b1 * handlerHandle[wrapperMap + scope] + 0xff) >> 8);
                        a1 = (byte)((a1 * handlerHandle[wrapperMap + scope] + 0xff) >> 8);
                    }

                    if (a1 == 0)
                        continue;

                    a2 = (byte)(((lastFont[lastPath + scope] >> 0x18) & 0xff));
                    r2 = (byte)(((lastFont[lastPath + scope] >> 0x10) & 0xff));
                    g2 = (byte)(((lastFont[lastPath + scope] >> 8) & 0xff));
                    b2 = (byte)(((lastFont[lastPath + scope])) & 0xff);


                    byte dia = (byte)(0xff - a2);
                    byte tama = (byte)(0xff - a1);

                    r2 = (byte)(System.Math.Min((r1 * a2), (r2 * a1)) + (r1 * dia + r2 * tama + 0xff) >> 8);
                    g2 = (byte)(System.Math.Min((g1 * a2), (g2 * a1)) + (g1 * dia + g2 * tama + 0xff) >> 8);
                    b2 = (byte)(System.Math.Min((b1 * a2), (b2 * a1)) + (b1 * dia + b2 * tama + 0xff) >> 8);
                    a2 = (byte)((a1 + a2) - ((a1 * a2 + 0xff) >> 8));
                    lastFont[lastPath + scope] = (((a2 << 0x18) + (r2 << 0x10)) + (g2 << 8)) + b2;
                }
            }
        }

        /// <summary>
        /// Darken blend between 4-byte RGBA buffers stepped by 4 per pixel, with a
        /// one-byte-per-pixel mask.
        /// </summary>
        internal override void InsertMethod(byte[] lastFont, int lastPath, int wrapperCount, byte[] propStoreHeader, int handlerHandle, byte[] wrapperMap, int rootUrl)
        {
            byte r2, g2, b2, a2, r1, g1, b1, a1;
            for (int scope = 0; scope < wrapperCount; scope++)
            {
                if (wrapperMap[rootUrl + scope] != 0)
                {
                    r1 = propStoreHeader[handlerHandle + 4 * scope];
                    g1 = propStoreHeader[handlerHandle + 4 * scope + 1];
                    b1 = propStoreHeader[handlerHandle + 4 * scope + 2];
                    a1 = propStoreHeader[handlerHandle + 4 * scope + 3];

                    // All four source bytes are scaled, so a half-strength mask roughly halves
                    // both color and alpha.
                    if (wrapperMap[rootUrl + scope] < 255)
                    {
                        r1 = (byte)((r1 * wrapperMap[rootUrl + scope] + 0xff) >> 8);
                        g1 = (byte)((g1 * wrapperMap[rootUrl + scope] + 0xff) >> 8);
                        b1 = (byte)((b1 * wrapperMap[rootUrl + scope] + 0xff) >> 8);
                        a1 = (byte)((a1 * wrapperMap[rootUrl + scope] + 0xff) >> 8);
                    }

                    if (a1 == 0)
                        continue;

                    r2 = lastFont[lastPath + 4 * scope];
                    g2 = lastFont[lastPath + 4 * scope + 1];
                    b2 = lastFont[lastPath + 4 * scope + 2];
                    a2 = lastFont[lastPath + 4 * scope + 3];


                    byte dia = (byte)(0xff - a2);
                    byte tama = (byte)(0xff - a1);

                    // Example with a1 = 128, r1 = 50, an opaque destination and r2 = 200:
                    // min(12750, 25600) = 12750, plus 200 * 127 + 255 = 25655, total 38405. 38405
                    // >> 8 = 150, so the half-covered dark source pulls the channel down to 150.
                    r2 = (byte)(System.Math.Min((r1 * a2), (r2 * a1)) + (r1 * dia + r2 * tama + 0xff) >> 8);
                    g2 = (byte)(System.Math.Min((g1 * a2), (g2 * a1)) + (g1 * dia + g2 * tama + 0xff) >> 8);
                    b2 = (byte)(System.Math.Min((b1 * a2), (b2 * a1)) + (b1 * dia + b2 * tama + 0xff) >> 8);
                    a2 = (byte)((a1 + a2) - ((a1 * a2 + 0xff) >> 8));

                    lastFont[lastPath + 4 * scope] = r2;
                    lastFont[lastPath + 4 * scope + 1] = g2;
                    lastFont[lastPath + 4 * scope + 2] = b2;
                    lastFont[lastPath + 4 * scope + 3] = a2;
                }
            }
        }

        /// <summary>
        /// Darken blend of one packed ARGB color onto 4-byte RGBA pixels; results are written back
        /// in R, G, B, A order.
        /// </summary>
        internal override void InsertMethod(byte[] lastFont, int lastPath, int wrapperCount, int propStoreHeader, byte[] handlerHandle, int wrapperMap)
        {
            byte r2, g2, b2, a2, r1, g1, b1, a1;
            for (int scope = 0; scope < wrapperCount; scope++)
            {
                if (handlerHandle[wrapperMap + scope] != 0)
                {
                    a1 = (byte)((propStoreHeader >> 0x18) & 0xff);
                    r1 = (byte)((propStoreHeader >> 0x10) & 0xff);
                    g1 = (byte)((propStoreHeader >> 8) & 0xff);
                    b1 = (byte)((propStoreHeader) & 0xff);

                    if (handlerHandle[wrapperMap + scope] < 0xff)
                    {
                        r1 = (byte)((r1 * handlerHandle[wrapperMap + scope] + 0xff) >> 8);
                        g1 = (byte)((g1 * handlerHandle[wrapperMap + scope] + 0xff) >> 8);
                        b1 = (byte)((b1 * handlerHandle[wrapperMap + scope] + 0xff) >> 8);
                        a1 = (byte)((a1 * handlerHandle[wrapperMap + scope] + 0xff) >> 8);
                    }

                    if (a1 == 0)
                        continue;

                    r2 = lastFont[lastPath + 4 * scope];
                    g2 = lastFont[lastPath + 4 * scope + 1];
                    b2 = lastFont[lastPath + 4 * scope + 2];
                    a2 = lastFont[lastPath + 4 * scope + 3];


                    byte dia = (byte)(0xff - a2);
                    byte tama = (byte)(0xff - a1);

                    r2 = (byte)(System.Math.Min((r1 * a2), (r2 * a1)) + (r1 * dia + r2 * tama + 0xff) >> 8);
                    g2 = (byte)(System.Math.Min((g1 * a2), (g2 * a1)) + (g1 * dia + g2 * tama + 0xff) >> 8);
                    b2 = (byte)(System.Math.Min((b1 * a2), (b2 * a1)) + (b1 * dia + b2 * tama + 0xff) >> 8);
                    a2 = (byte)((a1 + a2) - ((a1 * a2 + 0xff) >> 8));

                    lastFont[lastPath + 4 * scope] = r2;
                    lastFont[lastPath + 4 * scope + 1] = g2;
                    lastFont[lastPath + 4 * scope + 2] = b2;
                    lastFont[lastPath + 4 * scope + 3] = a2;
                }
            }
        }

        /// <summary>
        /// Darken blend onto 3-byte RGB destination pixels assumed opaque. No alpha is read from or
        /// written to the destination.
        /// </summary>
        internal override void OrderDockingPane(byte[] lastFont, int lastPath, int wrapperCount, byte[] propStoreHeader, int handlerHandle, byte[] wrapperMap, int rootUrl)
        {
            byte r1, g1, b1, a1;
            byte r2, g2, b2;
            for (int scope = 0; scope < wrapperCount; scope++)
            {
                if (wrapperMap[rootUrl + scope] != 0)
                {
                    r1 = propStoreHeader[handlerHandle + 4 * scope];
                    g1 = propStoreHeader[handlerHandle + 4 * scope + 1];
                    b1 = propStoreHeader[handlerHandle + 4 * scope + 2];
                    a1 = propStoreHeader[handlerHandle + 4 * scope + 3];

                    if (wrapperMap[rootUrl + scope] < 255)
                    {
                        r1 = (byte)((r1 * wrapperMap[rootUrl + scope] + 0xff) >> 8);
                        g1 = (byte)((g1 * wrapperMap[rootUrl + scope] + 0xff) >> 8);
                        b1 = (byte)((b1 * wrapperMap[rootUrl + scope] + 0xff) >> 8);
                        a1 = (byte)((a1 * wrapperMap[rootUrl + scope] + 0xff) >> 8);
                    }

                    if (a1 == 0)
                        continue;

                    r2 = lastFont[lastPath + 3 * scope];
                    g2 = lastFont[lastPath + 3 * scope + 1];
                    b2 = lastFont[lastPath + 3 * scope + 2];

                    // Fixing a2 at 255 makes dia 0, so each channel reduces to (min(Sc*255, Dc*Sa)
                    // + Dc*(255 - Sa) + 255) >> 8.
                    byte a2 = 0xff;
                    byte dia = (byte)(0xff - a2);
                    byte tama = (byte)(0xff - a1);

                    // Example with an opaque source, r1 = 40 and r2 = 90: min(10200, 22950) + 0 +
                    // 255 = 10455, and 10455 >> 8 = 40.
                    r2 = (byte)(System.Math.Min((r1 * a2), (r2 * a1)) + (r1 * dia + r2 * tama + 0xff) >> 8);
                    g2 = (byte)(System.Math.Min((g1 * a2), (g2 * a1)) + (g1 * dia + g2 * tama + 0xff) >> 8);
                    b2 = (byte)(System.Math.Min((b1 * a2), (b2 * a1)) + (b1 * dia + b2 * tama + 0xff) >> 8);
                    lastFont[lastPath + 3 * scope] = r2;
                    lastFont[lastPath + 3 * scope + 1] = g2;
                    lastFont[lastPath + 3 * scope + 2] = b2;
                }
            }
        }

        /// <summary>
        /// Darken of one packed ARGB color onto opaque 3-byte RGB pixels, with mask bytes from
        /// handlerHandle starting at wrapperMap.
        /// </summary>
        internal override void OrderDockingPane(byte[] lastFont, int lastPath, int wrapperCount, int propStoreHeader, byte[] handlerHandle, int wrapperMap)
        {
            byte r1, g1, b1, a1;
            byte r2, g2, b2;
            for (int scope = 0; scope < wrapperCount; scope++)
            {
                if (handlerHandle[wrapperMap + scope] != 0)
                {
                    a1 = (byte)((propStoreHeader >> 0x18) & 0xff);
                    r1 = (byte)((propStoreHeader >> 0x10) & 0xff);
                    g1 = (byte)((propStoreHeader >> 8) & 0xff);
                    b1 = (byte)((propStoreHeader) & 0xff);

                    if (handlerHandle[wrapperMap + scope] < 0xff)
                    {
                        r1 = (byte)((r1 * handlerHandle[wrapperMap + scope] + 0xff) >> 8);
                        g1 = (byte)((g1 * handlerHandle[wrapperMap + scope] + 0xff) >> 8);
                        b1 = (byte)((b1 * handlerHandle[wrapperMap + scope] + 0xff) >> 8);
                        a1 = (byte)((a1 * handlerHandle[wrapperMap + scope] + 0xff) >> 8);
                    }

                    if (a1 == 0)
                        continue;

                    r2 = lastFont[lastPath + 3 * scope];
                    g2 = lastFont[lastPath + 3 * scope + 1];
                    b2 = lastFont[lastPath + 3 * scope + 2];

                    byte a2 = 0xff;
                    byte dia = (byte)(0xff - a2);
                    byte tama = (byte)(0xff - a1);

                    r2 = (byte)(System.Math.Min((r1 * a2), (r2 * a1)) + (r1 * dia + r2 * tama + 0xff) >> 8);
                    g2 = (byte)(System.Math.Min((g1 * a2), (g2 * a1)) + (g1 * dia + g2 * tama + 0xff) >> 8);
                    b2 = (byte)(System.Math.Min((b1 * a2), (b2 * a1)) + (b1 * dia + b2 * tama + 0xff) >> 8);
                    lastFont[lastPath + 3 * scope] = r2;
                    lastFont[lastPath + 3 * scope + 1] = g2;
                    lastFont[lastPath + 3 * scope + 2] = b2;
                }
            }
        }

        /// <summary>
        /// Single-channel darken onto one-byte destination pixels, treated as opaque. The source is
        /// two bytes per pixel, with the value first and the alpha second.
        /// </summary>
        internal override void ConnectActivity(byte[] lastFont, int lastPath, int wrapperCount, byte[] propStoreHeader, int handlerHandle, byte[] wrapperMap, int rootUrl)
        {
            byte a2 = 0xff;
            byte g1, g2, a1;
            for (int scope = 0; scope < wrapperCount; scope++)
            {
                if (wrapperMap[rootUrl + scope] != 0)
                {
                    // As in the dodge version, a1 holds the value and g1 the alpha; only g1 is
                    // scaled by the mask.
                    a1 = (byte)(propStoreHeader[handlerHandle + 2 * scope]);
                    g1 = (byte)(propStoreHeader[handlerHandle + 2 * scope + 1]);

                    if (wrapperMap[rootUrl + scope] < 0xff)
                    {
                        g1 = (byte)((g1 * wrapperMap[rootUrl + scope] + 0xff) >> 8);
                    }

                    if (g1 == 0)
                        continue;

                    g2 = lastFont[lastPath + scope];

                    byte dia = (byte)(0xff - a2);
                    byte tama = (byte)(0xff - g1);

                    // Example with value 60, alpha 255 and destination 100: min(15300, 25500) +
                    // 255 = 15555, and 15555 >> 8 = 60.
                    g2 = (byte)(System.Math.Min((a1 * a2), (g2 * g1)) + (a1 * dia + g2 * tama + 0xff) >> 8);
                    lastFont[lastPath + scope] = g2;
                }
            }
        }

        /// <summary>
        /// Single-channel darken with one packed source: bits 8-15 act as alpha and bits 0-7 as the
        /// value, applied to every masked destination byte.
        /// </summary>
        internal override void ConnectActivity(byte[] lastFont, int lastPath, int wrapperCount, int propStoreHeader, byte[] handlerHandle, int wrapperMap)
        {
            byte a2 = 0xff;
            byte g2, g1, a1;
            for (int scope = 0; scope < wrapperCount; scope++)
            {
                if (handlerHandle[wrapperMap + scope] != 0)
                {
                    // Re-read per pixel because g1 is rescaled in place by each pixel's mask byte.
                    g1 = (byte)((propStoreHeader >> 8) & 0xff);
                    a1 = (byte)((propStoreHeader) & 0xff);

                    if (handlerHandle[wrapperMap + scope] < 0xff)
                    {
                        g1 = (byte)((g1 * handlerHandle[wrapperMap + scope] + 0xff) >> 8);
                    }

                    if (g1 == 0)
                        continue;

                    g2 = lastFont[lastPath + scope];

                    byte dia = (byte)(0xff - a2);
                    byte tama = (byte)(0xff - g1);

                    g2 = (byte)(System.Math.Min((a1 * a2), (g2 * g1)) + (a1 * dia + g2 * tama + 0xff) >> 8);
                    lastFont[lastPath + scope] = g2;
                }
            }
        }
    }
}
