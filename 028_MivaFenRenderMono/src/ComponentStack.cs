/*
 * Blends source pixels into a destination buffer in place, with one routine per destination
 * layout: 32-bit integers with alpha in the top byte, four bytes with alpha last, two bytes of
 * value then alpha, three bytes without alpha, and one byte holding a single value. Each routine
 * has two forms. One reads a source array at its own offset. The other uses one packed color for
 * every pixel. Both forms weight the source by an 8-bit mask read per pixel. Source alpha is
 * always halved first, so even an opaque, fully masked source weighs at most 127/255 against the
 * destination. The methods here touch no fields, so calls do not depend on each other.
 */
using System;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// The parameter roles are the same in every override: rootPath is written in place from
    /// captionCollection for addressHeader pixels. The remaining arguments are the source, given as
    /// an array and offset or as one packed color, then the mask array and its offset.
    /// </summary>
    internal class ComponentStack : ProcessCollection
    {
        public ComponentStack()
        {
        }

        /// <summary>
        /// Both arrays hold one packed pixel per element, with alpha in bits 24-31 and three
        /// channels below it. The mask byte for pixel x is queryHandle[messageMap + x]. Each offset
        /// plus addressHeader must stay inside its array, or the runtime throws. A count of zero or
        /// less leaves rootPath unchanged.
        /// </summary>
        internal override void CloseConnection(Int32[] rootPath, Int32 captionCollection, Int32 addressHeader, Int32[] lockHandle, Int32 nextWrapper, Byte[] queryHandle, Int32 messageMap)
        {
            Byte a0, b0;
            Byte a1, r, g, b1;
            Byte a, r0, g0, b;
            Double tmp0;
            Double tmp1;
            Double tmp3;
            Int32 x;


            for (x = 0; x < addressHeader; x++)
            {
                // Source alpha times mask, divided by 256 with a bias of 255 so that 255 times 255
                // still gives 255: (65025 + 255) >> 8 = 255. A zero mask gives (0 + 255) >> 8 = 0,
                // so masked-out pixels fail the check below.
                a0 = (Byte)((((lockHandle[nextWrapper + x] >> 24) & 0xff) * queryHandle[messageMap + x] + 0xff) >> 8);
                // Halving caps the opacity at 127. For example, alpha 255 and mask 255 give 255,
                // then 127, so tmp0 below becomes 127/255, about 0.498.
                a0 = (Byte)(a0 / 2);

                // A zero opacity leaves the destination pixel as it is.
                if (a0 != 0)
                {
                    if (a0 == 0xff)
                    {
                        rootPath[captionCollection + (x)] = lockHandle[nextWrapper + (x)];
                    }
                    else
                    {
                        // The three source channels sit at bits 16-23, 8-15 and 0-7. Each is
                        // blended with the destination channel at the same bit position.
                        a1 = (Byte)((lockHandle[nextWrapper + x] >> 16) & 0xff);
                        r = (Byte)((lockHandle[nextWrapper + x] >> 8) & 0xff);
                        g = (Byte)((lockHandle[nextWrapper + x]) & 0xff);

                        // b0 holds the destination alpha from bits 24-31; the other three hold its
                        // channels.
                        b0 = (Byte)((rootPath[captionCollection + x] >> 24) & 0xff);
                        r0 = (Byte)((rootPath[captionCollection + x] >> 16) & 0xff);
                        g0 = (Byte)((rootPath[captionCollection + x] >> 8) & 0xff);
                        b = (Byte)(rootPath[captionCollection + x] & 0xff);

                        tmp0 = ((Double)a0 / 255);
                        // When the destination is not opaque, the result alpha follows the over
                        // rule da + sa - da*sa. The source weight then becomes sa divided by that
                        // result. Over a fully transparent pixel (da = 0) the weight is sa/sa = 1,
                        // so the source color replaces the old one. tmp3 cannot be zero here
                        // because a0 is nonzero, and the ratio never exceeds 1 because the result
                        // alpha is at least sa.
                        if (b0 != 255)
                        { //Implement additional alpha calcualtion
                            tmp3 = (Double)b0 / 255;
                            tmp3 = tmp3 + tmp0 - tmp3 * tmp0;
                            // The new alpha is truncated to a byte, not rounded.
                            b0 = (Byte)(tmp3 * 255);
                            tmp0 = tmp0 / tmp3;
                        }
                        // The two weights sum to 1 and both lie in 0..1, so each blended channel
                        // stays within 0..255 before the byte cast, which truncates toward zero.
                        tmp1 = 1 - tmp0;

                        // Example with tmp0 = 127/255: destination 0 and source 200 give 200 *
                        // 0.498 = 99.6, stored as 99.
                        b = (Byte)(b * tmp1 + g * tmp0);
                        g0 = (Byte)(g0 * tmp1 + r * tmp0);
                        r0 = (Byte)(r0 * tmp1 + a1 * tmp0);

                        // The alpha shifted into bits 24-31 can set the sign bit of the int. The
                        // four fields do not overlap, and adding positive fields to it cannot
                        // overflow, so the sum yields the intended bit pattern.
                        rootPath[captionCollection + x] = (b0 << 24) + (r0 << 16) + (g0 << 8) + (b);
                    }
                }
            }
        }
        /// <summary>
        /// Same blend using one packed color for every pixel. Its alpha and channels never change
        /// inside the loop, so they are unpacked once beforehand. The mask comes from nextWrapper
        /// at queryHandle + x.
        /// </summary>
        internal override void CloseConnection(Int32[] rootPath, Int32 captionCollection, Int32 addressHeader, Int32 lockHandle, Byte[] nextWrapper, Int32 queryHandle)
        {
            Byte a0, b0;
            Byte a1, r, g, b1;
            Byte a, r0, g0, b;
            Double tmp0;
            Double tmp1;
            Double tmp3;
            Int32 x;

            a0 = (Byte)((lockHandle >> 24) & 0xff);
            a1 = (Byte)((lockHandle >> 16) & 0xff);
            r = (Byte)((lockHandle >> 8) & 0xff);
            g = (Byte)((lockHandle) & 0xff);


            for (x = 0; x < addressHeader; x++)
            {
                // Opacity is the color alpha times the mask with the same +255 rounding, then
                // halved.
                b0 = (Byte)(((a0 * nextWrapper[queryHandle + x]) + 0xff) >> 8);
                b0 = (Byte)(b0 / 2);

                if (b0 != 0)
                {
                    if (b0 == 255)
                    {
                        rootPath[captionCollection + (x)] = lockHandle;
                    }
                    else
                    {
                        a = (Byte)((rootPath[captionCollection + x] >> 24) & 0xff);
                        r0 = (Byte)((rootPath[captionCollection + x] >> 16) & 0xff);
                        g0 = (Byte)((rootPath[captionCollection + x] >> 8) & 0xff);
                        b = (Byte)(rootPath[captionCollection + x] & 0xff);

                        tmp0 = ((Double)b0 / 255);
                        // A destination alpha below 255 gets the same over-rule combination and
                        // weight rescaling as the per-pixel form.
                        if (a != 255)
                        { //Implement additional alpha calcualtion
                            tmp3 = (Double)a / 255;
                            tmp3 = tmp3 + tmp0 - tmp3 * tmp0;
                            a = (Byte)(tmp3 * 255);
                            tmp0 = tmp0 / tmp3;
                        }
                        tmp1 = 1 - tmp0;

                        b = (Byte)(b * tmp1 + g * tmp0);
                        g0 = (Byte)(g0 * tmp1 + r * tmp0);
                        r0 = (Byte)(r0 * tmp1 + a1 * tmp0);

                        rootPath[captionCollection + x] = (a << 24) + (r0 << 16) + (g0 << 8) + (b);
                    }
                }
            }
        }
        /// <summary>
        /// Four bytes per pixel in both source and destination: channels at 4x through 4x+2 and
        /// alpha at 4x+3. A zero mask skips the pixel before any other read.
        /// </summary>
        internal override void CloseConnection(Byte[] rootPath, Int32 captionCollection, Int32 addressHeader, Byte[] lockHandle, Int32 nextWrapper, Byte[] queryHandle, Int32 messageMap)
        {
            Byte a0, b0;
            Byte a1, r, g, b1;
            Byte a, r0, g0, b;
            Double tmp0;
            Double tmp1;
            Double tmp3;
            Int32 x;

            for (x = 0; x < addressHeader; x++)
            {
                if (queryHandle[messageMap + x] != 0)
                {
                    a0 = lockHandle[nextWrapper + (4 * x) + 3];
                    a0 = (Byte)(a0 / 2);

                    if (a0 != 0)
                    {
                        a1 = lockHandle[nextWrapper + (4 * x)];
                        r = lockHandle[nextWrapper + (4 * x) + 1];
                        g = lockHandle[nextWrapper + (4 * x) + 2];

                        b0 = rootPath[captionCollection + (4 * x)];
                        r0 = rootPath[captionCollection + (4 * x) + 1];
                        g0 = rootPath[captionCollection + (4 * x) + 2];
                        b = rootPath[captionCollection + (4 * x) + 3];

                        // Weight = mask * halved alpha / 255 / 255. For mask 128 and source alpha
                        // 255 (halved to 127), this gives 16256 / 65025, about 0.25.
                        tmp0 = ((Double)(queryHandle[messageMap + x] * a0) / 255 / 255);
                        // The destination alpha at byte 3 is combined by the over rule and written
                        // back together with the channels.
                        if (b != 255)
                        { //Implement additional alpha calcualtion
                            tmp3 = (Double)b / 255;
                            tmp3 = tmp3 + tmp0 - tmp3 * tmp0;
                            b = (Byte)(tmp3 * 255);
                            tmp0 = tmp0 / tmp3;
                        }
                        tmp1 = 1 - tmp0;

                        // Each destination byte is interpolated toward the source byte at the same
                        // position.
                        g0 = (Byte)(g0 * tmp1 + g * tmp0);
                        r0 = (Byte)(r0 * tmp1 + r * tmp0);
                        b0 = (Byte)(b0 * tmp1 + a1 * tmp0);

                        rootPath[captionCollection + (4 * x)] = b0;
                        rootPath[captionCollection + (4 * x) + 1] = r0;
                        rootPath[captionCollection + (4 * x) + 2] = g0;
                        rootPath[captionCollection + (4 * x) + 3] = b;
                    }
                }
            }
        }
        /// <summary>
        /// Packed color over four-byte pixels: bits 16-23, 8-15 and 0-7 go to bytes 0, 1 and 2, and
        /// the alpha goes to byte 3.
        /// </summary>
        internal override void CloseConnection(Byte[] rootPath, Int32 captionCollection, Int32 addressHeader, Int32 lockHandle, Byte[] nextWrapper, Int32 queryHandle)
        {
            Byte a0, b0;
            Byte a1, r, g, b1;
            Byte a, r0, g0, b;
            Double tmp0;
            Double tmp1;
            Double tmp3;
            Int32 x;

            a1 = (Byte)((lockHandle >> 16) & 0xff);
            r = (Byte)((lockHandle >> 8) & 0xff);
            g = (Byte)((lockHandle) & 0xff);

            for (x = 0; x < addressHeader; x++)
            {
                if (nextWrapper[queryHandle + x] != 0)
                {
                    // a0 is re-read from the color on every pixel because the mask scaling below
                    // overwrites it.
                    a0 = (Byte)((lockHandle >> 24) & 0xff);
                    a0 = (Byte)(a0 / 2);

                    if (a0 != 0)
                    {
                        // The halved alpha is scaled by the mask with the +255 bias. For example,
                        // 127 with mask 255 gives (32385 + 255) >> 8 = 127.
                        a0 = (Byte)(((a0 * nextWrapper[queryHandle + x]) + 255) >> 8);


                        if (a0 == 0xff)
                        {
                            rootPath[captionCollection + (4 * x)] = a1;
                            rootPath[captionCollection + (4 * x) + 1] = r;
                            rootPath[captionCollection + (4 * x) + 2] = g;
                            rootPath[captionCollection + (4 * x) + 3] = a0;
                        }
                        else
                        {

                            b0 = rootPath[captionCollection + (4 * x)];
                            r0 = rootPath[captionCollection + (4 * x) + 1];
                            g0 = rootPath[captionCollection + (4 * x) + 2];
                            b = rootPath[captionCollection + (4 * x) + 3];

                            // tmp0 uses the opacity already scaled by the mask, so the mask is not
                            // applied a second time as it is in the array form.
                            tmp0 = ((Double)a0 / 255);
                            if (b != 255)
                            { //Implement additional alpha calcualtion
                                tmp3 = (Double)b / 255;
                                tmp3 = tmp3 + tmp0 - tmp3 * tmp0;
                                b = (Byte)(tmp3 * 255);
                                tmp0 = tmp0 / tmp3;
                            }
                            tmp1 = 1 - tmp0;

                            g0 = (Byte)(g0 * tmp1 + g * tmp0);
                            r0 = (Byte)(r0 * tmp1 + r * tmp0);
                            b0 = (Byte)(b0 * tmp1 + a1 * tmp0);

                            rootPath[captionCollection + (4 * x)] = b0;
                            rootPath[captionCollection + (4 * x) + 1] = r0;
                            rootPath[captionCollection + (4 * x) + 2] = g0;
                            rootPath[captionCollection + (4 * x) + 3] = b;


                        }

                    }
                }
            }
        }

        /// <summary>
        /// The destination has one byte per pixel and no alpha. The source has two bytes per pixel,
        /// a value then its alpha. The value is interpolated into the destination byte with weight
        /// mask * halved alpha / 255 / 255.
        /// </summary>
        internal override void FindBuilder(Byte[] rootPath, Int32 captionCollection, Int32 addressHeader, Byte[] lockHandle, Int32 nextWrapper, Byte[] queryHandle, Int32 messageMap)
        {
            Byte a0, b0;
            Byte a;
            Double tmp0;
            Double tmp1;

            for (Int32 x = 0; x < addressHeader; x++)
            {
                if (queryHandle[messageMap + x] != 0)
                {
                    a0 = lockHandle[nextWrapper + (2 * x) + 1];
                    a0 = (Byte)(a0 / 2);

                    if (a0 != 0)
                    {
                        b0 = lockHandle[nextWrapper + (2 * x)];
                        a = rootPath[captionCollection + x];

                        tmp0 = ((Double)(queryHandle[messageMap + x] * a0) / 255 / 255);
                        tmp1 = 1 - tmp0;
                        // With no destination alpha to keep, the weight is used as is, without
                        // over-rule rescaling.
                        a = (Byte)(a * tmp1 + b0 * tmp0);

                        rootPath[captionCollection + x] = a;
                    }
                }
            }
        }
        /// <summary>
        /// Packed color form: bits 0-7 hold the value and bits 8-15 the alpha; higher bits are
        /// ignored.
        /// </summary>
        internal override void FindBuilder(Byte[] rootPath, Int32 captionCollection, Int32 addressHeader, Int32 lockHandle, Byte[] nextWrapper, Int32 queryHandle)
        {
            Byte a0, b0;
            Byte a;
            Double tmp0;
            Double tmp1;

            a0 = (Byte)((lockHandle >> 8) & 0xff);
            b0 = (Byte)(lockHandle & 0xff);


            for (Int32 x = 0; x < addressHeader; x++)
            {
                if (nextWrapper[queryHandle + x] != 0)
                {
                    // The alpha from bits 8-15 is halved for each pixel the mask covers.
                    a0 = (Byte)(((lockHandle >> 8) & 0xff) / 2);

                    if (a0 != 0)
                    {
                        a = rootPath[captionCollection + x];

                        // For mask 255 and color alpha 255 the weight is 255 * 127 / 65025, about
                        // 0.498.
                        tmp0 = ((Double)(nextWrapper[queryHandle + x] * a0) / 255 / 255);
                        tmp1 = 1 - tmp0;
                        a = (Byte)(a * tmp1 + b0 * tmp0);

                        rootPath[captionCollection + x] = a;


                    }
                }
            }
        }
        /// <summary>
        /// Two bytes per pixel in both source and destination, a value then its alpha. The
        /// destination alpha at byte 1 is updated by the over rule, and the source weight is
        /// rescaled to match.
        /// </summary>
        internal override void FindCommand(Byte[] rootPath, Int32 captionCollection, Int32 addressHeader, Byte[] lockHandle, Int32 nextWrapper, Byte[] queryHandle, Int32 messageMap)
        {
            Byte a0, b0;
            Byte b;
            Byte a, g;
            Double tmp0;
            Double tmp1;
            Double tmp3;

            for (Int32 x = 0; x < addressHeader; x++)
            {
                if (queryHandle[messageMap + x] != 0)
                {
                    a0 = lockHandle[nextWrapper + (2 * x) + 1];
                    a0 = (Byte)(a0 / 2);

                    if (a0 != 0)
                    {
                        b0 = lockHandle[nextWrapper + (2 * x)];

                        b = rootPath[captionCollection + (2 * x)];
                        a = rootPath[captionCollection + (2 * x) + 1];

                        tmp0 = ((Double)(queryHandle[messageMap + x] * a0) / 255 / 255);
                        // A destination alpha of 0 makes the weight 1, so the source value
                        // replaces the destination value and the alpha becomes roughly the source
                        // opacity.
                        if (a != 255)
                        { //Implement additional alpha calcualtion
                            tmp3 = (Double)a / 255;
                            tmp3 = tmp3 + tmp0 - tmp3 * tmp0;
                            a = (Byte)(tmp3 * 255);
                            tmp0 = tmp0 / tmp3;
                        }
                        tmp1 = 1 - tmp0;

                        b = (Byte)(b * tmp1 + b0 * tmp0);

                        rootPath[captionCollection + (2 * x)] = b;
                        rootPath[captionCollection + (2 * x) + 1] = a;
                    }
                }
            }
        }
        /// <summary>
        /// Packed color form of the two-byte blend: the value is in bits 0-7 and the alpha in bits
        /// 8-15.
        /// </summary>
        internal override void FindCommand(Byte[] rootPath, Int32 captionCollection, Int32 addressHeader, Int32 lockHandle, Byte[] nextWrapper, Int32 queryHandle)
        {
            Byte a0, b0;
            Byte b;
            Byte a, g;
            Double tmp0;
            Double tmp1;
            Double tmp3;


            a0 = (Byte)((lockHandle >> 8) & 0xff);
            b0 = (Byte)(lockHandle & 0xff);


            for (Int32 x = 0; x < addressHeader; x++)
            {
                if (nextWrapper[queryHandle + x] != 0)
                {
                    a0 = (Byte)(((lockHandle >> 8) & 0xff) / 2);

                    if (a0 != 0)
                    {
                        b = rootPath[captionCollection + (2 * x)];
                        a = rootPath[captionCollection + (2 * x) + 1];

                        tmp0 = ((Double)(nextWrapper[queryHandle + x] * a0) / 255 / 255);
                        if (a != 255)
                        { //Implement additional alpha calcualtion
                            tmp3 = (Double)a / 255;
                            tmp3 = tmp3 + tmp0 - tmp3 * tmp0;
                            a = (Byte)(tmp3 * 255);
                            tmp0 = tmp0 / tmp3;
                        }
                        tmp1 = 1 - tmp0;

                        b = (Byte)(b * tmp1 + b0 * tmp0);

                        rootPath[captionCollection + (2 * x)] = b;
                        rootPath[captionCollection + (2 * x) + 1] = a;


                    }
                }
            }
        }



        /// <summary>
        /// The destination uses three bytes per pixel with no alpha; the source uses four, with
        /// alpha at byte 3. Source bytes 0, 1 and 2 blend into destination bytes 0, 1 and 2, so the
        /// strides differ (3 against 4).
        /// </summary>
        internal override void ProcessDrive(Byte[] rootPath, Int32 captionCollection, Int32 addressHeader, Byte[] lockHandle, Int32 nextWrapper, Byte[] queryHandle, Int32 messageMap)
        {
            Byte a0, b0;
            Byte a1, r, g, b1;
            Byte c0, r0, g0, b;
            Byte a;
            Double tmp0;
            Double tmp1;

            for (Int32 x = 0; x < addressHeader; x++)
            {
                if (queryHandle[messageMap + x] != 0)
                {
                    b0 = lockHandle[nextWrapper + (4 * x) + 3];
                    b0 = (Byte)(b0 / 2);

                    if (b0 != 0)
                    {
                        r = lockHandle[nextWrapper + (4 * x)];
                        g = lockHandle[nextWrapper + (4 * x) + 1];
                        b1 = lockHandle[nextWrapper + (4 * x) + 2];

                        c0 = rootPath[captionCollection + (3 * x)];
                        r0 = rootPath[captionCollection + (3 * x) + 1];
                        g0 = rootPath[captionCollection + (3 * x) + 2];

                        // With no destination alpha, the weight is applied without rescaling.
                        tmp0 = ((Double)(queryHandle[messageMap + x] * b0) / 255 / 255);
                        tmp1 = 1 - tmp0;

                        g0 = (Byte)(g0 * tmp1 + b1 * tmp0);
                        r0 = (Byte)(r0 * tmp1 + g * tmp0);
                        c0 = (Byte)(c0 * tmp1 + r * tmp0);

                        rootPath[captionCollection + (3 * x)] = c0;
                        rootPath[captionCollection + (3 * x) + 1] = r0;
                        rootPath[captionCollection + (3 * x) + 2] = g0;
                    }
                }
            }
        }
        /// <summary>
        /// Packed color over three-byte pixels: bits 16-23, 8-15 and 0-7 go to bytes 0, 1 and 2.
        /// The alpha in bits 24-31 is halved on each covered pixel and scaled by the mask in the
        /// weight.
        /// </summary>
        internal override void ProcessDrive(Byte[] rootPath, Int32 captionCollection, Int32 addressHeader, Int32 lockHandle, Byte[] nextWrapper, Int32 queryHandle)
        {
            Byte a0, b0;
            Byte a1, r, g, b1;
            Byte c0, r0, g0, b;
            Byte a;
            Double tmp0;
            Double tmp1;

            a0 = (Byte)((lockHandle >> 24) & 0xff);
            r = (Byte)((lockHandle >> 16) & 0xff);
            g = (Byte)((lockHandle >> 8) & 0xff);
            b1 = (Byte)((lockHandle) & 0xff);

            for (Int32 x = 0; x < addressHeader; x++)
            {
                if (nextWrapper[queryHandle + x] != 0)
                {
                    a0 = (Byte)(((lockHandle >> 24) & 0xff) / 2);

                    if (a0 != 0)
                    {

                        c0 = rootPath[captionCollection + (3 * x)];
                        r0 = rootPath[captionCollection + (3 * x) + 1];
                        g0 = rootPath[captionCollection + (3 * x) + 2];

                        tmp0 = ((Double)(nextWrapper[queryHandle + x] * a0) / 255 / 255);
                        tmp1 = 1 - tmp0;

                        g0 = (Byte)(g0 * tmp1 + b1 * tmp0);
                        r0 = (Byte)(r0 * tmp1 + g * tmp0);
                        c0 = (Byte)(c0 * tmp1 + r * tmp0);

                        rootPath[captionCollection + (3 * x)] = c0;
                        rootPath[captionCollection + (3 * x) + 1] = r0;
                        rootPath[captionCollection + (3 * x) + 2] = g0;



                    }
                }
            }
        }
    }
}
