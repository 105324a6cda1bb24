/*
 * Composites source pixels into a destination buffer in place, channel by channel, using
 * premultiplied values. When twice the source channel is below the source alpha, the result is 2sd
 * + s(255-da) + d(255-sa); otherwise it is sa*da - 2(da-d)(sa-s) + s(255-da) + d(255-sa) plus a
 * rounding bias. Both results are shifted right by 8, which matches the premultiplied hard-light
 * formula. The mask scales source alpha and channels together, and destination alpha becomes sa +
 * da minus their rounded product over 256. Destinations without alpha count as opaque. No fields
 * are used.
 */
using System;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Parameter roles match those in ComponentStack: rootPath is written in place from
    /// captionCollection for addressHeader pixels, followed by the source and then the mask with
    /// its offset.
    /// </summary>
    internal class ControlEditor : ProcessCollection
    {
        public ControlEditor()
        {
        }

        /// <summary>
        /// Packed 32-bit pixels with alpha in bits 24-31. A zero mask skips the pixel before
        /// anything is read from rootPath.
        /// </summary>
        internal override void CloseConnection(Int32[] rootPath, Int32 captionCollection, Int32 addressHeader, Int32[] lockHandle, Int32 nextWrapper, Byte[] queryHandle, Int32 messageMap)
        {
            Byte a, b, c, d;
            Byte r, g, b1, a1;
            Byte a0, b0, c0, d0;
            Int32 x;

            for (x = 0; x < addressHeader; x++)
            {
                if (queryHandle[messageMap + x] != 0)
                {


                    a0 = (Byte)((lockHandle[nextWrapper + x] >> 24) & 0xff);
                    r = (Byte)((lockHandle[nextWrapper + x] >> 16) & 0xff);
                    g = (Byte)((lockHandle[nextWrapper + x] >> 8) & 0xff);
                    b = (Byte)((lockHandle[nextWrapper + x]) & 0xff);


                    // A mask below 255 scales alpha and all three channels alike, which keeps them
                    // premultiplied; for example, mask 128 turns 200 into (25600 + 255) >> 8 =
                    // 100. At 255 the formula would return every value unchanged, so the step is
                    // skipped.
                    if (queryHandle[messageMap + x] < 255)
                    {
                        a0 = (Byte)(((a0 * queryHandle[messageMap + x]) + 255) >> 8);
                        b = (Byte)(((b * queryHandle[messageMap + x]) + 255) >> 8);
                        r = (Byte)(((r * queryHandle[messageMap + x]) + 255) >> 8);
                        g = (Byte)(((g * queryHandle[messageMap + x]) + 255) >> 8);
                    }

                    // A source alpha of zero after scaling leaves the destination pixel untouched.
                    if (a0 != 0)
                    {

                        b0 = (Byte)((rootPath[captionCollection + x] >> 24) & 0xff);
                        c0 = (Byte)((rootPath[captionCollection + x] >> 16) & 0xff);
                        d0 = (Byte)((rootPath[captionCollection + x] >> 8) & 0xff);
                        a1 = (Byte)((rootPath[captionCollection + x]) & 0xff);

                        // cb is the destination's remaining transparency and oa the source's. tmp
                        // is the sa*da term that only the second branch uses.
                        Byte cb = (Byte)(0xff - b0);
                        Byte oa = (Byte)(0xff - a0);
                        Int32 tmp = (a0 * b0);

                        // First-branch example with sa = 255, da = 255, s = 100 and d = 200: since
                        // 2*100 < 255, the result is (40000 + 0 + 0) >> 8 = 156. The second branch
                        // stays non-negative as long as each channel is no larger than its alpha,
                        // which premultiplied input guarantees.
                        c0 = (Byte)(((2 * r < a0) ? 2 * r * c0 + r * cb + c0 * oa : (((tmp) - 2 * (b0 - c0) * (a0 - r)) + r * cb + c0 * oa + 0xff)) >> 8);
                        d0 = (Byte)(((2 * g < a0) ? 2 * g * d0 + g * cb + d0 * oa : (((tmp) - 2 * (b0 - d0) * (a0 - g)) + g * cb + d0 * oa + 0xff)) >> 8);
                        a1 = (Byte)(((2 * b < a0) ? 2 * b * a1 + b * cb + a1 * oa : (((tmp) - 2 * (b0 - a1) * (a0 - b)) + b * cb + a1 * oa + 0xff)) >> 8);

                        // Example: sa = 128 and da = 128 give 256 - ((16384 + 255) >> 8) = 256 -
                        // 64 = 192.
                        b0 = (Byte)(a0 + b0 - (((a0 * b0) + 0xff) >> 8));

                        // The channels are packed back at the bit positions they were read from,
                        // with the new alpha on top.
                        rootPath[captionCollection + x] = (b0 << 24) + (c0 << 16) + (d0 << 8) + (a1);

                    }
                }
            }
        }
        /// <summary>
        /// Single-color form of the packed blend. The color is unpacked inside the loop rather than
        /// before it, because mask scaling overwrites the channel variables on every pixel.
        /// </summary>
        internal override void CloseConnection(Int32[] rootPath, Int32 captionCollection, Int32 addressHeader, Int32 lockHandle, Byte[] nextWrapper, Int32 queryHandle)
        {
            Byte a, b, c, d;
            Byte r, g, b1, a1;
            Byte a0, b0, c0, d0;
            Int32 x;

            for (x = 0; x < addressHeader; x++)
            {
                if (nextWrapper[queryHandle + x] != 0)
                {
                    a0 = (Byte)((lockHandle >> 24) & 0xff);
                    r = (Byte)((lockHandle >> 16) & 0xff);
                    g = (Byte)((lockHandle >> 8) & 0xff);
                    b = (Byte)((lockHandle) & 0xff);


                    if (nextWrapper[queryHandle + x] < 255)
                    {
                        a0 = (Byte)(((a0 * nextWrapper[queryHandle + x]) + 255) >> 8);
                        b = (Byte)(((b * nextWrapper[queryHandle + x]) + 255) >> 8);
                        r = (Byte)(((r * nextWrapper[queryHandle + x]) + 255) >> 8);
                        g = (Byte)(((g * nextWrapper[queryHandle + x]) + 255) >> 8);
                    }

                    if (a0 != 0)
                    {

                        b0 = (Byte)((rootPath[captionCollection + x] >> 24) & 0xff);
                        c0 = (Byte)((rootPath[captionCollection + x] >> 16) & 0xff);
                        d0 = (Byte)((rootPath[captionCollection + x] >> 8) & 0xff);
                        a1 = (Byte)((rootPath[captionCollection + x]) & 0xff);

                        Byte cb = (Byte)(0xff - b0);
                        Byte oa = (Byte)(0xff - a0);
                        Int32 tmp = (a0 * b0);

                        c0 = (Byte)(((2 * r < a0) ? 2 * r * c0 + r * cb + c0 * oa : (((tmp) - 2 * (b0 - c0) * (a0 - r)) + r * cb + c0 * oa + 0xff)) >> 8);
                        d0 = (Byte)(((2 * g < a0) ? 2 * g * d0 + g * cb + d0 * oa : (((tmp) - 2 * (b0 - d0) * (a0 - g)) + g * cb + d0 * oa + 0xff)) >> 8);
                        a1 = (Byte)(((2 * b < a0) ? 2 * b * a1 + b * cb + a1 * oa : (((tmp) - 2 * (b0 - a1) * (a0 - b)) + b * cb + a1 * oa + 0xff)) >> 8);

                        b0 = (Byte)(a0 + b0 - (((a0 * b0) + 0xff) >> 8));

                        rootPath[captionCollection + x] = (b0 << 24) + (c0 << 16) + (d0 << 8) + (a1);

                    }
                }
            }
        }
        /// <summary>
        /// Four bytes per pixel in source and destination: channels at bytes 0-2 and alpha at byte
        /// 3. Each channel byte gets the same piecewise rule.
        /// </summary>
        internal override void CloseConnection(Byte[] rootPath, Int32 captionCollection, Int32 addressHeader, Byte[] lockHandle, Int32 nextWrapper, Byte[] queryHandle, Int32 messageMap)
        {
            Byte a, b, c, d;
            Byte r, g, b1, a1;
            Byte a0, b0, c0, d0;
            Int32 x;

            for (x = 0; x < addressHeader; x++)
            {
                if (queryHandle[messageMap + x] != 0)
                {
                    r = lockHandle[nextWrapper + (4 * x)];
                    g = lockHandle[nextWrapper + (4 * x) + 1];
                    b = lockHandle[nextWrapper + (4 * x) + 2];
                    a0 = lockHandle[nextWrapper + (4 * x) + 3];

                    if (queryHandle[messageMap + x] < 255)
                    {
                        a0 = (Byte)(((a0 * queryHandle[messageMap + x]) + 255) >> 8);
                        b = (Byte)(((b * queryHandle[messageMap + x]) + 255) >> 8);
                        r = (Byte)(((r * queryHandle[messageMap + x]) + 255) >> 8);
                        g = (Byte)(((g * queryHandle[messageMap + x]) + 255) >> 8);
                    }

                    if (a0 != 0)
                    {
                        c0 = rootPath[captionCollection + (4 * x)];
                        d0 = rootPath[captionCollection + (4 * x) + 1];
                        a1 = rootPath[captionCollection + (4 * x) + 2];
                        b0 = rootPath[captionCollection + (4 * x) + 3];

                        Byte cb = (Byte)(0xff - b0);
                        Byte oa = (Byte)(0xff - a0);
                        Int32 tmp = (a0 * b0);

                        c0 = (Byte)(((2 * r < a0) ? 2 * r * c0 + r * cb + c0 * oa : (((tmp) - 2 * (b0 - c0) * (a0 - r)) + r * cb + c0 * oa + 0xff)) >> 8);
                        d0 = (Byte)(((2 * g < a0) ? 2 * g * d0 + g * cb + d0 * oa : (((tmp) - 2 * (b0 - d0) * (a0 - g)) + g * cb + d0 * oa + 0xff)) >> 8);
                        a1 = (Byte)(((2 * b < a0) ? 2 * b * a1 + b * cb + a1 * oa : (((tmp) - 2 * (b0 - a1) * (a0 - b)) + b * cb + a1 * oa + 0xff)) >> 8);

                        // The destination alpha is updated after the channels because their
                        // formulas need its old value through cb and tmp.
                        b0 = (Byte)(a0 + b0 - (((a0 * b0) + 0xff) >> 8));

                        rootPath[captionCollection + (4 * x)] = c0;
                        rootPath[captionCollection + (4 * x) + 1] = d0;
                        rootPath[captionCollection + (4 * x) + 2] = a1;
                        rootPath[captionCollection + (4 * x) + 3] = b0;
                    }
                }
            }
        }
        /// <summary>
        /// Packed color over four-byte pixels: bits 16-23, 8-15 and 0-7 go to bytes 0, 1 and 2, and
        /// the alpha to byte 3. Like the packed single-color form, it unpacks on every pixel.
        /// </summary>
        internal override void CloseConnection(Byte[] rootPath, Int32 captionCollection, Int32 addressHeader, Int32 lockHandle, Byte[] nextWrapper, Int32 queryHandle)
        {
            Byte a, b, c, d;
            Byte r, g, b1, a1;
            Byte a0, b0, c0, d0;
            Int32 x;

            for (x = 0; x < addressHeader; x++)
            {
                if (nextWrapper[queryHandle + x] != 0)
                {
                    a0 = (Byte)((lockHandle >> 24) & 0xff);
                    r = (Byte)((lockHandle >> 16) & 0xff);
                    g = (Byte)((lockHandle >> 8) & 0xff);
                    b = (Byte)((lockHandle) & 0xff);


                    if (nextWrapper[queryHandle + x] < 255)
                    {
                        a0 = (Byte)(((a0 * nextWrapper[queryHandle + x]) + 255) >> 8);
                        b = (Byte)(((b * nextWrapper[queryHandle + x]) + 255) >> 8);
                        r = (Byte)(((r * nextWrapper[queryHandle + x]) + 255) >> 8);
                        g = (Byte)(((g * nextWrapper[queryHandle + x]) + 255) >> 8);
                    }

                    if (a0 != 0)
                    {
                        c0 = rootPath[captionCollection + (4 * x)];
                        d0 = rootPath[captionCollection + (4 * x) + 1];
                        a1 = rootPath[captionCollection + (4 * x) + 2];
                        b0 = rootPath[captionCollection + (4 * x) + 3];

                        Byte cb = (Byte)(0xff - b0);
                        Byte oa = (Byte)(0xff - a0);
                        Int32 tmp = (a0 * b0);

                        c0 = (Byte)(((2 * r < a0) ? 2 * r * c0 + r * cb + c0 * oa : (((tmp) - 2 * (b0 - c0) * (a0 - r)) + r * cb + c0 * oa + 0xff)) >> 8);
                        d0 = (Byte)(((2 * g < a0) ? 2 * g * d0 + g * cb + d0 * oa : (((tmp) - 2 * (b0 - d0) * (a0 - g)) + g * cb + d0 * oa + 0xff)) >> 8);
                        a1 = (Byte)(((2 * b < a0) ? 2 * b * a1 + b * cb + a1 * oa : (((tmp) - 2 * (b0 - a1) * (a0 - b)) + b * cb + a1 * oa + 0xff)) >> 8);

                        b0 = (Byte)(a0 + b0 - (((a0 * b0) + 0xff) >> 8));

                        rootPath[captionCollection + (4 * x)] = c0;
                        rootPath[captionCollection + (4 * x) + 1] = d0;
                        rootPath[captionCollection + (4 * x) + 2] = a1;
                        rootPath[captionCollection + (4 * x) + 3] = b0;


                    }
                }
            }
        }

        /// <summary>
        /// The destination has three bytes per pixel and the source four. a stays 255, so the
        /// destination counts as opaque and no alpha is written.
        /// </summary>
        internal override void ProcessDrive(Byte[] rootPath, Int32 captionCollection, Int32 addressHeader, Byte[] lockHandle, Int32 nextWrapper, Byte[] queryHandle, Int32 messageMap)
        {
            Byte a = 255;
            Byte r, g, b1;
            Byte a0, b0, c0, d0;
            Int32 x;

            for (x = 0; x < addressHeader; x++)
            {
                if (queryHandle[messageMap + x] != 0)
                {
                    r = lockHandle[nextWrapper + (4 * x)];
                    g = lockHandle[nextWrapper + (4 * x) + 1];
                    b1 = lockHandle[nextWrapper + (4 * x) + 2];
                    a0 = lockHandle[nextWrapper + (4 * x) + 3];

                    if (queryHandle[messageMap + x] < 255)
                    {
                        a0 = (Byte)(((a0 * queryHandle[messageMap + x]) + 255) >> 8);
                        r = (Byte)(((r * queryHandle[messageMap + x]) + 255) >> 8);
                        g = (Byte)(((g * queryHandle[messageMap + x]) + 255) >> 8);
                        b1 = (Byte)(((b1 * queryHandle[messageMap + x]) + 255) >> 8);
                    }

                    if (a0 != 0)
                    {

                        c0 = rootPath[captionCollection + (3 * x)];
                        b0 = rootPath[captionCollection + (3 * x) + 1];
                        d0 = rootPath[captionCollection + (3 * x) + 2];

                        // With da = 255, cb is 0 so every s(255-da) term vanishes, and tmp equals
                        // sa*255.
                        Byte cb = (Byte)(0xff - a);
                        Byte oa = (Byte)(0xff - a0);
                        Int32 tmp = (a0 * a);

                        // Each of these lines reads and writes only its own byte, so their order
                        // does not change the result.
                        b0 = (Byte)(((2 * g < a0) ? 2 * g * b0 + g * cb + b0 * oa : (((tmp) - 2 * (a - b0) * (a0 - g)) + g * cb + b0 * oa + 0xff)) >> 8);
                        d0 = (Byte)(((2 * b1 < a0) ? 2 * b1 * d0 + b1 * cb + d0 * oa : (((tmp) - 2 * (a - d0) * (a0 - b1)) + b1 * cb + d0 * oa + 0xff)) >> 8);
                        c0 = (Byte)(((2 * r < a0) ? 2 * r * c0 + r * cb + c0 * oa : (((tmp) - 2 * (a - c0) * (a0 - r)) + r * cb + c0 * oa + 0xff)) >> 8);

                        rootPath[captionCollection + (3 * x)] = c0;
                        rootPath[captionCollection + (3 * x) + 1] = b0;
                        rootPath[captionCollection + (3 * x) + 2] = d0;

                    }
                }
            }
        }
        /// <summary>
        /// Packed color over three-byte pixels: bits 16-23, 8-15 and 0-7 map to bytes 0, 1 and 2,
        /// and bits 24-31 hold the alpha.
        /// </summary>
        internal override void ProcessDrive(Byte[] rootPath, Int32 captionCollection, Int32 addressHeader, Int32 lockHandle, Byte[] nextWrapper, Int32 queryHandle)
        {
            Byte a = 255;
            Byte r, g, b1;
            Byte a0, b0, c0, d0;
            Int32 x;

            for (x = 0; x < addressHeader; x++)
            {
                if (nextWrapper[queryHandle + x] != 0)
                {
                    a0 = (Byte)((lockHandle >> 24) & 0xff);
                    r = (Byte)((lockHandle >> 16) & 0xff);
                    g = (Byte)((lockHandle >> 8) & 0xff);
                    b1 = (Byte)((lockHandle) & 0xff);


                    if (nextWrapper[queryHandle + x] < 255)
                    {
                        a0 = (Byte)(((a0 * nextWrapper[queryHandle + x]) + 255) >> 8);
                        r = (Byte)(((r * nextWrapper[queryHandle + x]) + 255) >> 8);
                        g = (Byte)(((g * nextWrapper[queryHandle + x]) + 255) >> 8);
                        b1 = (Byte)(((b1 * nextWrapper[queryHandle + x]) + 255) >> 8);
                    }

                    if (a0 != 0)
                    {
                        c0 = rootPath[captionCollection + (3 * x)];
                        b0 = rootPath[captionCollection + (3 * x) + 1];
                        d0 = rootPath[captionCollection + (3 * x) + 2];

                        Byte cb = (Byte)(0xff - a);
                        Byte oa = (Byte)(0xff - a0);
                        Int32 tmp = (a0 * a);

                        b0 = (Byte)(((2 * g < a0) ? 2 * g * b0 + g * cb + b0 * oa : (((tmp) - 2 * (a - b0) * (a0 - g)) + g * cb + b0 * oa + 0xff)) >> 8);
                        d0 = (Byte)(((2 * b1 < a0) ? 2 * b1 * d0 + b1 * cb + d0 * oa : (((tmp) - 2 * (a - d0) * (a0 - b1)) + b1 * cb + d0 * oa + 0xff)) >> 8);
                        c0 = (Byte)(((2 * r < a0) ? 2 * r * c0 + r * cb + c0 * oa : (((tmp) - 2 * (a - c0) * (a0 - r)) + r * cb + c0 * oa + 0xff)) >> 8);

                        rootPath[captionCollection + (3 * x)] = c0;
                        rootPath[captionCollection + (3 * x) + 1] = b0;
                        rootPath[captionCollection + (3 * x) + 2] = d0;
                    }
                }
            }
        }


        /// <summary>
        /// The destination has one byte per pixel and is treated as opaque. The source has two
        /// bytes per pixel: the second (g) is the alpha and the first (r) the value.
        /// </summary>
        internal override void FindBuilder(Byte[] rootPath, Int32 captionCollection, Int32 addressHeader, Byte[] lockHandle, Int32 nextWrapper, Byte[] queryHandle, Int32 messageMap)
        {
            Byte a = 255;
            Byte r, g;
            Byte b0;
            Int32 x;


            for (x = 0; x < addressHeader; x++)
            {
                if (queryHandle[messageMap + x] != 0)
                {

                    r = lockHandle[nextWrapper + (2 * x)];
                    g = lockHandle[nextWrapper + (2 * x) + 1];

                    if (queryHandle[messageMap + x] < 255)
                    {
                        g = (Byte)(((g * queryHandle[messageMap + x]) + 255) >> 8);
                        r = (Byte)(((r * queryHandle[messageMap + x]) + 255) >> 8);
                    }

                    // g is the alpha after mask scaling; zero skips the pixel.
                    if (g != 0)
                    {
                        b0 = rootPath[captionCollection + x];

                        Byte cb = (Byte)(0xff - a);
                        Byte oa = (Byte)(0xff - g);
                        Int32 tmp = (g * a);

                        // Second-branch example with sa = 255, s = 200 and d = 100: (65025 -
                        // 2*155*55 + 0 + 0 + 255) >> 8 = 48230 >> 8 = 188.
                        b0 = (Byte)(((2 * r < g) ? 2 * r * b0 + r * cb + b0 * oa : (((tmp) - 2 * (a - b0) * (g - r)) + r * cb + b0 * oa + 0xff)) >> 8);

                        rootPath[captionCollection + (x)] = b0;

                    }
                }
            }

        }
        /// <summary>
        /// Packed color form: bits 8-15 hold the alpha and bits 0-7 the value. Both are re-read per
        /// pixel because mask scaling overwrites them.
        /// </summary>
        internal override void FindBuilder(Byte[] rootPath, Int32 captionCollection, Int32 addressHeader, Int32 lockHandle, Byte[] nextWrapper, Int32 queryHandle)
        {
            Byte a = 255;
            Byte r, g;
            Byte b0;
            Int32 x;


            for (x = 0; x < addressHeader; x++)
            {
                if (nextWrapper[queryHandle + x] != 0)
                {

                    g = (Byte)((lockHandle >> 8) & 0xff);
                    r = (Byte)(lockHandle & 0xff);


                    if (nextWrapper[queryHandle + x] < 255)
                    {
                        g = (Byte)(((g * nextWrapper[queryHandle + x]) + 255) >> 8);
                        r = (Byte)(((r * nextWrapper[queryHandle + x]) + 255) >> 8);
                    }

                    if (g != 0)
                    {
                        b0 = rootPath[captionCollection + x];

                        Byte cb = (Byte)(0xff - a);
                        Byte oa = (Byte)(0xff - g);
                        Int32 tmp = (g * a);

                        b0 = (Byte)(((2 * r < g) ? 2 * r * b0 + r * cb + b0 * oa : (((tmp) - 2 * (a - b0) * (g - r)) + r * cb + b0 * oa + 0xff)) >> 8);

                        rootPath[captionCollection + (x)] = b0;
                    }
                }
            }
        }
    }
}
