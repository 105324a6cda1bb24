/*
 * Blends a row of source pixels onto a row of destination pixels with a hard-light blend, under a
 * mask with one byte per pixel. For each channel it multiplies when the source value is below half
 * its alpha, and screens otherwise. The walk is the same in every overload. A zero mask byte skips
 * the pixel, and a partial mask byte scales all source channels. A zero source alpha leaves the
 * destination untouched. The resulting colour and alpha are written back in the caller's layout:
 * packed ARGB ints, RGBA bytes, opaque RGB bytes or opaque grey bytes, each fed either from a
 * source array or from one constant colour. No state outlives a call.
 */
namespace MivaFen.Render.Win
{
    /// <summary>
    /// Overrides the same eight TextFileFactory hooks with a hard-light formula, and the
    /// constructor sets nothing up. Only the per-channel arithmetic differs from the darken
    /// overloads, so a change to pixel layout or mask handling has to be made in both.
    /// </summary>
    internal class GroupProvider : TextFileFactory
    {
        public GroupProvider ()
        {}


        /// <summary>
        /// Packed ARGB rows. As in the darken blend, a partial mask scales r2, g2 and b2 as well as
        /// the source alpha.
        /// </summary>
        internal override void ListClient (int[] dest, int destOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // The branch is chosen per channel, so one pixel can use multiply for red and screen
            // for blue.
            byte a1, r1, g1, b1, a2, r2, g2, b2;
            for (var i = 0; i < count; i++) {
                if (mask[maskOffset + i] != 0) {
                    a2 = (byte)((source[sourceOffset + i] >> 24) & 0xff);
                    r2 = (byte)((source[sourceOffset + i] >> 16) & 0xff);
                    g2 = (byte)((source[sourceOffset + i] >>  8) & 0xff);
                    b2 = (byte)((source[sourceOffset + i]) & 0xff);

                    if (mask[maskOffset + i] < 255) {
                          a2 = (byte)((a2 * mask[maskOffset + i] + 255) >> 8);
                          r2 = (byte)((r2 * mask[maskOffset + i] + 255) >> 8);
                          g2 = (byte)((g2 * mask[maskOffset + i] + 255) >> 8);
                          b2 = (byte)((b2 * mask[maskOffset + i] + 255) >> 8);
                    }

                     if (a2 != 0){
                        a1 = (byte)((dest[destOffset + i] >> 24) & 0xff);
                        r1 = (byte)((dest[destOffset + i] >> 16) & 0xff);
                        g1 = (byte)((dest[destOffset + i] >>  8) & 0xff);
                        b1 = (byte)((dest[destOffset + i]) & 0xff);
                         
                        byte ja = (byte) (255 - a1);
                        byte jd = (byte) (255 - a2);

                        // t = srcAlpha·dstAlpha is the full-coverage term shared by the screen
                        // branch of all three channels.
                        int t = a2 * a1;
                        // Multiply branch when 2·src < srcAlpha: 2·src·dst + src·ja + dst·jd.
                        // Screen branch otherwise: t - 2·(dstAlpha - dst)·(srcAlpha - src) +
                        // src·ja + dst·jd + 255. Both pixels opaque with r1 = 128: r2 = 100 takes
                        // multiply, 25600 >> 8 = 100; r2 = 200 takes screen, 65025 - 13970 + 255 =
                        // 51310, and 51310 >> 8 = 200.
                        r1 = (byte) (( (2*r2<a2? 2*r2*r1+r2*ja+r1*jd : (t)-2*(a1-r1)*(a2-r2)+r2*ja+r1*jd+255) >> 8));
                        g1 = (byte) (( (2*g2<a2? 2*g2*g1+g2*ja+g1*jd : (t)-2*(a1-g1)*(a2-g2)+g2*ja+g1*jd+255) >> 8));
                        b1 = (byte) (( (2*b2<a2? 2*b2*b1+b2*ja+b1*jd : (t)-2*(a1-b1)*(a2-b2)+b2*ja+b1*jd+255) >> 8));
                        // Same union-of-coverage alpha as the darken blend: a2 + a1 - a2·a1/255,
                        // rounded.
                        a1 = (byte) (((a2 + a1 - ((a2 * a1 + 255) >> 8))));
                         
                        dest[destOffset + i] = (a1 << 24) + (r1 << 16) + (g1 << 8) + b1;
                                              
                    }
                }
            }
        }

        /// <summary>
        /// Constant-colour packed-int overload. The ARGB colour is unpacked again for each pixel,
        /// and only the mask and the destination change along the row.
        /// </summary>
        internal override void ListClient(int[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte a1, r1, g1, b1, a2, r2, g2, b2;
            for (var i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    a2 = (byte)((color >> 24) & 0xff);
                    r2 = (byte)((color >> 16) & 0xff);
                    g2 = (byte)((color >> 8) & 0xff);
                    b2 = (byte)((color) & 0xff);

                    if (mask[maskOffset + i] < 255)
                    {
                        a2 = (byte)((a2 * mask[maskOffset + i] + 255) >> 8);
                        r2 = (byte)((r2 * mask[maskOffset + i] + 255) >> 8);
                        g2 = (byte)((g2 * mask[maskOffset + i] + 255) >> 8);
                        b2 = (byte)((b2 * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (a2 != 0)
                    {
                        a1 = (byte)((dest[destOffset + i] >> 24) & 0xff);
                        r1 = (byte)((dest[destOffset + i] >> 16) & 0xff);
                        g1 = (byte)((dest[destOffset + i] >> 8) & 0xff);
                        b1 = (byte)((dest[destOffset + i]) & 0xff);

                        byte ja = (byte)(255 - a1);
                        byte jd = (byte)(255 - a2);

                        int t = a2 * a1;
                        r1 = (byte)(((2 * r2 < a2 ? 2 * r2 * r1 + r2 * ja + r1 * jd : (t) - 2 * (a1 - r1) * (a2 - r2) + r2 * ja + r1 * jd + 255) >> 8));
                        g1 = (byte)(((2 * g2 < a2 ? 2 * g2 * g1 + g2 * ja + g1 * jd : (t) - 2 * (a1 - g1) * (a2 - g2) + g2 * ja + g1 * jd + 255) >> 8));
                        b1 = (byte)(((2 * b2 < a2 ? 2 * b2 * b1 + b2 * ja + b1 * jd : (t) - 2 * (a1 - b1) * (a2 - b2) + b2 * ja + b1 * jd + 255) >> 8));

                        a1 = (byte)(((a2 + a1 - ((a2 * a1 + 255) >> 8)))); 

                        dest[destOffset + i] = (a1 << 24) + (r1 << 16) + (g1 << 8) + b1;

                    }
                }
            }
        }

        /// <summary>
        /// RGBA byte overload with four bytes per pixel (R, G, B, A) in both arrays. Source alpha
        /// is read from offset + 3, after the colour bytes.
        /// </summary>
        internal override void ListClient(byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte a1, r1, g1, b1, a2, r2, g2, b2;
            for (var i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    r2 = source[sourceOffset + 4 * i + 0];
                    g2 = source[sourceOffset + 4 * i + 1];
                    b2 = source[sourceOffset + 4 * i + 2];
                    a2 = source[sourceOffset + 4 * i + 3]; 

                    if (mask[maskOffset + i] < 255)
                    {
                        a2 = (byte)((a2 * mask[maskOffset + i] + 255) >> 8);
                        r2 = (byte)((r2 * mask[maskOffset + i] + 255) >> 8);
                        g2 = (byte)((g2 * mask[maskOffset + i] + 255) >> 8);
                        b2 = (byte)((b2 * mask[maskOffset + i] + 255) >> 8);
                    }
                    if (a2 != 0)
                    {
                        r1 = dest[destOffset + 4 * i + 0];
                        g1 = dest[destOffset + 4 * i + 1];
                        b1 = dest[destOffset + 4 * i + 2];
                        a1 = dest[destOffset + 4 * i + 3];

                        byte ja = (byte)(255 - a1);
                        byte jd = (byte)(255 - a2);

                        int t = a2 * a1;
                        r1 = (byte)(( (2 * r2 < a2 ? 2 * r2 * r1 + r2 * ja + r1 * jd : (t) - 2 * (a1 - r1) * (a2 - r2) + r2 * ja + r1 * jd + 255) >> 8));
                        g1 = (byte)(( (2 * g2 < a2 ? 2 * g2 * g1 + g2 * ja + g1 * jd : (t) - 2 * (a1 - g1) * (a2 - g2) + g2 * ja + g1 * jd + 255) >> 8));
                        b1 = (byte)(( (2 * b2 < a2 ? 2 * b2 * b1 + b2 * ja + b1 * jd : (t) - 2 * (a1 - b1) * (a2 - b2) + b2 * ja + b1 * jd + 255) >> 8));
                        a1 = (byte)(((a2 + a1 - ((a2 * a1 + 255) >> 8))));

                        dest[destOffset + 4 * i + 0] = r1;
                        dest[destOffset + 4 * i + 1] = g1;
                        dest[destOffset + 4 * i + 2] = b1;
                        dest[destOffset + 4 * i + 3] = a1;

                    }
                }
            }
        }

        /// <summary>
        /// Unpacks the colour from an ARGB int but reads and writes the destination in R, G, B, A
        /// byte order.
        /// </summary>
        internal override void ListClient(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte a1, r1, g1, b1, a2, r2, g2, b2;
            for (var i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {

                    a2 = (byte)((color >> 24) & 0xff);
                    r2 = (byte)((color >> 16) & 0xff);
                    g2 = (byte)((color >> 8) & 0xff);
                    b2 = (byte)((color) & 0xff);

                    if (mask[maskOffset + i] < 255)
                    {
                        a2 = (byte)((a2 * mask[maskOffset + i] + 255) >> 8);
                        r2 = (byte)((r2 * mask[maskOffset + i] + 255) >> 8);
                        g2 = (byte)((g2 * mask[maskOffset + i] + 255) >> 8);
                        b2 = (byte)((b2 * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (a2 != 0)
                    {
                        r1 = dest[destOffset + 4 * i + 0];
                        g1 = dest[destOffset + 4 * i + 1];
                        b1 = dest[destOffset + 4 * i + 2];
                        a1 = dest[destOffset + 4 * i + 3];

                        byte ja = (byte)(255 - a1);
                        byte jd = (byte)(255 - a2);

                        int t = a2 * a1;
                        r1 = (byte)(((2 * r2 < a2 ? 2 * r2 * r1 + r2 * ja + r1 * jd : (t) - 2 * (a1 - r1) * (a2 - r2) + r2 * ja + r1 * jd + 255) >> 8));
                        g1 = (byte)(((2 * g2 < a2 ? 2 * g2 * g1 + g2 * ja + g1 * jd : (t) - 2 * (a1 - g1) * (a2 - g2) + g2 * ja + g1 * jd + 255) >> 8));
                        b1 = (byte)(((2 * b2 < a2 ? 2 * b2 * b1 + b2 * ja + b1 * jd : (t) - 2 * (a1 - b1) * (a2 - b2) + b2 * ja + b1 * jd + 255) >> 8));
                        a1 = (byte)(((a2 + a1 - ((a2 * a1 + 255) >> 8))));

                        dest[destOffset + 4 * i + 0] = r1;
                        dest[destOffset + 4 * i + 1] = g1;
                        dest[destOffset + 4 * i + 2] = b1;
                        dest[destOffset + 4 * i + 3] = a1;

                    }
                }
            }
        }

        /// <summary>
        /// Opaque RGB destination with three bytes per pixel and RGBA source with four. a1 is set
        /// to 255 once, outside the loop, and never changes, so ja is always zero here.
        /// </summary>
        internal override void ReduceNetwork(byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte a1 = 255, r1, g1, b1, a2, r2, g2, b2;
            for (var i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    r2 = source[sourceOffset + 4 * i + 0];
                    g2 = source[sourceOffset + 4 * i + 1];
                    b2 = source[sourceOffset + 4 * i + 2];
                    a2 = source[sourceOffset + 4 * i + 3];

                    if (mask[maskOffset + i] < 255)
                    {
                        a2 = (byte)((a2 * mask[maskOffset + i] + 255) >> 8);
                        r2 = (byte)((r2 * mask[maskOffset + i] + 255) >> 8);
                        g2 = (byte)((g2 * mask[maskOffset + i] + 255) >> 8);
                        b2 = (byte)((b2 * mask[maskOffset + i] + 255) >> 8);
                    }
                    if (a2 != 0)
                    {
                        r1 = dest[destOffset + 3 * i + 0];
                        g1 = dest[destOffset + 3 * i + 1];
                        b1 = dest[destOffset + 3 * i + 2];
                         
                        byte ja = (byte)(255 - a1);
                        byte jd = (byte)(255 - a2);

                        // With a1 fixed at 255, t equals a2·255. For a2 = 128, r2 = 100 and r1 =
                        // 60, screen is chosen because 200 ≥ 128: 32640 - 10920 + 0 + 7620 + 255 =
                        // 29595, and 29595 >> 8 = 115.
                        int t = a2 * a1;
                        r1 = (byte)(((2 * r2 < a2 ? 2 * r2 * r1 + r2 * ja + r1 * jd : (t) - 2 * (a1 - r1) * (a2 - r2) + r2 * ja + r1 * jd + 255) >> 8));
                        g1 = (byte)(((2 * g2 < a2 ? 2 * g2 * g1 + g2 * ja + g1 * jd : (t) - 2 * (a1 - g1) * (a2 - g2) + g2 * ja + g1 * jd + 255) >> 8));
                        b1 = (byte)(((2 * b2 < a2 ? 2 * b2 * b1 + b2 * ja + b1 * jd : (t) - 2 * (a1 - b1) * (a2 - b2) + b2 * ja + b1 * jd + 255) >> 8));


                        // Only colour is stored. The destination layout has no alpha byte, so no
                        // new alpha is computed.
                        dest[destOffset + 3 * i + 0] = r1;
                        dest[destOffset + 3 * i + 1] = g1;
                        dest[destOffset + 3 * i + 2] = b1;
                    }
                }
            }
        }

        /// <summary>
        /// Constant-colour form of the opaque RGB path. The colour's alpha, after mask scaling,
        /// decides both the branch and the weights.
        /// </summary>
        internal override void ReduceNetwork(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte a1 = 255, r1, g1, b1, a2, r2, g2, b2;
            for (var i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    a2 = (byte)((color >> 24) & 0xff);
                    r2 = (byte)((color >> 16) & 0xff);
                    g2 = (byte)((color >> 8) & 0xff);
                    b2 = (byte)((color) & 0xff);

                    if (mask[maskOffset + i] < 255)
                    {
                        a2 = (byte)((a2 * mask[maskOffset + i] + 255) >> 8);
                        r2 = (byte)((r2 * mask[maskOffset + i] + 255) >> 8);
                        g2 = (byte)((g2 * mask[maskOffset + i] + 255) >> 8);
                        b2 = (byte)((b2 * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (a2 != 0)
                    {
                        r1 = dest[destOffset + 3 * i + 0];
                        g1 = dest[destOffset + 3 * i + 1];
                        b1 = dest[destOffset + 3 * i + 2];
                         
                        byte ja = (byte)(255 - a1);
                        byte jd = (byte)(255 - a2);

                        int t = a2 * a1;
                        r1 = (byte)(((2 * r2 < a2 ? 2 * r2 * r1 + r2 * ja + r1 * jd : (t) - 2 * (a1 - r1) * (a2 - r2) + r2 * ja + r1 * jd + 255) >> 8));
                        g1 = (byte)(((2 * g2 < a2 ? 2 * g2 * g1 + g2 * ja + g1 * jd : (t) - 2 * (a1 - g1) * (a2 - g2) + g2 * ja + g1 * jd + 255) >> 8));
                        b1 = (byte)(((2 * b2 < a2 ? 2 * b2 * b1 + b2 * ja + b1 * jd : (t) - 2 * (a1 - b1) * (a2 - b2) + b2 * ja + b1 * jd + 255) >> 8));


                        dest[destOffset + 3 * i + 0] = r1;
                        dest[destOffset + 3 * i + 1] = g1;
                        dest[destOffset + 3 * i + 2] = b1;
                    }
                }
            }
        }

        /// <summary>
        /// Grey overload: the source is (grey, alpha) byte pairs at 2·i, and the destination is one
        /// grey byte per pixel, treated as opaque through j = 255.
        /// </summary>
        internal override void NavigateActivity(byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte j = 255;
            byte alpha2, sa1, sa2;
            for (var i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0) 
                {
                    sa2 = source[sourceOffset + 2 * i];
                    alpha2 = source[sourceOffset + 2 * i + 1];

                    if (mask[maskOffset + i] < 255)
                    {
                        alpha2 = (byte)((alpha2 * mask[maskOffset + i] + 255) >> 8);
                        sa2 = (byte)((sa2 * mask[maskOffset + i] + 255) >> 8);
                    }
                    if (alpha2 != 0)
                    {
                        sa1 = dest[destOffset + i]; 

                        byte ja = (byte) (255 - j);
                        byte jd = (byte) (255 - alpha2);

                        int t = alpha2 * j;

                        // Single-channel hard light. With alpha2 = 255, sa2 = 50 and sa1 = 200,
                        // the multiply branch gives 2·50·200 = 20000, and 20000 >> 8 = 78. A grey
                        // of 128 or more with full alpha takes the screen branch instead.
                        sa1 = (byte) ((2*sa2<alpha2? 2*sa2*sa1+sa2*ja+sa1*jd : (t)-2*(j-sa1)*(alpha2-sa2)+sa2*ja+sa1*jd+255)>>8);

                        dest[destOffset + i] = sa1;    
                    }

                }
            }
        }

        /// <summary>
        /// Constant grey colour: grey is in bits 0-7 and alpha in bits 8-15 of `color`, and higher
        /// bits are ignored.
        /// </summary>
        internal override void NavigateActivity(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte j = 255;
            byte alpha2, sa1, sa2;
            for (var i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    alpha2 = (byte)((color >> 8) & 0xff);
                    sa2 = (byte)(color & 0xff);

                    if (mask[maskOffset + i] < 255)
                    {
                        alpha2 = (byte)((alpha2 * mask[maskOffset + i] + 255) >> 8);
                        sa2 = (byte)((sa2 * mask[maskOffset + i] + 255) >> 8);
                    }
                    if (alpha2 != 0)
                    {
                        sa1 = dest[destOffset + i];

                        byte ja = (byte)(255 - j);
                        byte jd = (byte)(255 - alpha2);

                        int t = alpha2 * j;

                        // Same single-channel formula as the array overload. With j = 255, ja is
                        // zero, so the source-only term always adds nothing.
                        sa1 = (byte)((2 * sa2 < alpha2 ? 2 * sa2 * sa1 + sa2 * ja + sa1 * jd : (t) - 2 * (j - sa1) * (alpha2 - sa2) + sa2 * ja + sa1 * jd + 255) >> 8);

                        dest[destOffset + i] = sa1;
                    }

                }
            }
        }
    }
}
