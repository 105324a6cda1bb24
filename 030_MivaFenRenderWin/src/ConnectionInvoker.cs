/*
 * Blends a row of source pixels onto a row of destination pixels with a darken blend, one pixel at
 * a time, under a mask with one byte per pixel. Every overload walks `count` pixels. A zero mask
 * byte skips the pixel, and a partial mask byte scales the source colour and alpha. A source alpha
 * of zero leaves the destination unchanged. Otherwise each colour channel takes the smaller of two
 * alpha-weighted products, plus the parts of source and destination that the other side does not
 * cover. The overloads differ only in pixel layout (packed ARGB ints, RGBA bytes, opaque RGB bytes
 * or grey bytes) and in whether the source is a per-pixel array or one constant colour; no state
 * is kept between calls.
 */
using System;
using System.Linq;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Overrides eight blend hooks from TextFileFactory (four ListClient, two ReduceNetwork, two
    /// NavigateActivity), and all of them share the same per-channel darken formula. The
    /// parameterless constructor sets up nothing, so one instance can serve any number of rows.
    /// </summary>
    internal class ConnectionInvoker : TextFileFactory
    {
        public ConnectionInvoker ()
        {}
        /// <summary>
        /// Packed-int overload: dest and source hold one pixel per int, with alpha in bits 24-31,
        /// red in 16-23, green in 8-15 and blue in 0-7. Pixel i of dest, source and mask is read at
        /// its own offset plus i, so each of the three arrays must have at least `count` entries
        /// past its offset.
        /// </summary>
        internal override void ListClient (int[] dest, int destOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte a1, r1, g1, b1, a2, r2, g2, b2;
            for (var i = 0; i < count; i++) {
                // A zero mask byte leaves the destination pixel as it was, with no reads from
                // source or dest.
                if (mask[maskOffset + i] != 0) {
                    a2 = (byte)((source[sourceOffset + i] >> 24) & 0xff);
                    r2 = (byte)((source[sourceOffset + i] >> 16) & 0xff);
                    g2 = (byte)((source[sourceOffset + i] >>  8) & 0xff);
                    b2 = (byte)((source[sourceOffset + i]) & 0xff);

                    // Scales every source channel, alpha included, by mask/256 with rounding up:
                    // r2 = 200 and mask 128 give (25600 + 255) >> 8 = 100. Scaling colour and
                    // alpha by the same factor keeps each channel at or below its alpha when it
                    // started that way. A full mask of 255 skips this step, so the source is used
                    // unchanged.
                    if (mask[maskOffset + i] < 255) {
                          r2 = (byte)((r2 * mask[maskOffset + i] + 255) >> 8);
                          g2 = (byte)((g2 * mask[maskOffset + i] + 255) >> 8);
                          b2 = (byte)((b2 * mask[maskOffset + i] + 255) >> 8);
                          a2 = (byte)((a2 * mask[maskOffset + i] + 255) >> 8);
                    }
                    // A source alpha of zero, either from the pixel itself or after mask scaling,
                    // leaves the destination pixel untouched.
                    if (a2 != 0) {
                        a1 = (byte)((dest[destOffset + i] >> 24) & 0xff);
                        r1 = (byte)((dest[destOffset + i] >> 16) & 0xff);
                        g1 = (byte)((dest[destOffset + i] >>  8) & 0xff);
                        b1 = (byte)((dest[destOffset + i]) & 0xff);

                        // ja is the part of the source not covered by the destination, and jd is
                        // the part of the destination not covered by the source, both on a 0..255
                        // scale.
                        byte ja = (byte) (255 - a1);
                        byte jd = (byte) (255 - a2);

                        // Darken per channel: min(src·dstAlpha, dst·srcAlpha) + src·ja + dst·jd,
                        // then adding 255 and shifting right by 8 divides by 256 with rounding up.
                        // With both pixels opaque, r1 = 100 and r2 = 200 give min(51000, 25500) +
                        // 0 + 0 + 255 = 25755, and 25755 >> 8 = 100, so the darker value is kept.
                        // When every channel is at most its alpha, the sum is at most 65280 and
                        // the result fits in a byte.
                        r1 = (byte) (((Math.Min(r2 * a1, r1 * a2) + r2 * ja + r1 * jd + 255) >> 8));
                        g1 = (byte) (((Math.Min(g2 * a1, g1 * a2) + g2 * ja + g1 * jd + 255) >> 8));
                        b1 = (byte) (((Math.Min(b2 * a1, b1 * a2) + b2 * ja + b1 * jd + 255) >> 8));
                        // The result alpha is a1 + a2 - a1·a2/255, which is the union of the two
                        // coverages. For a1 = a2 = 128 this is 256 - ((16384 + 255) >> 8) = 256 -
                        // 64 = 192.
                        a1 = (byte) (((a2 + a1 - ((a2 * a1 + 255) >> 8))));
                         
                        // The four fields occupy separate bits, so adding them has the same effect
                        // as OR-ing them. An alpha of 128 or more sets the sign bit, which makes
                        // the int negative without changing the packed bytes.
                        dest[destOffset + i] = (a1 << 24) + (r1 << 16) + (g1 << 8) + b1;
                                              
                    }
                }
            }
        }

        /// <summary>
        /// Constant-colour overload for packed ints. The colour is unpacked from the same ARGB
        /// layout for each pixel, and only the mask and the destination vary along the row.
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
                        r2 = (byte)((r2 * mask[maskOffset + i] + 255) >> 8);
                        g2 = (byte)((g2 * mask[maskOffset + i] + 255) >> 8);
                        b2 = (byte)((b2 * mask[maskOffset + i] + 255) >> 8);
                        a2 = (byte)((a2 * mask[maskOffset + i] + 255) >> 8);
                    }
                    if (a2 != 0)
                    {
                        a1 = (byte)((dest[destOffset + i] >> 24) & 0xff);
                        r1 = (byte)((dest[destOffset + i] >> 16) & 0xff);
                        g1 = (byte)((dest[destOffset + i] >> 8) & 0xff);
                        b1 = (byte)((dest[destOffset + i]) & 0xff);

                        byte ja = (byte)(255 - a1);
                        byte jd = (byte)(255 - a2);

                        r1 = (byte)(((Math.Min(r2 * a1, r1 * a2) + r2 * ja + r1 * jd + 255) >> 8));
                        g1 = (byte)(((Math.Min(g2 * a1, g1 * a2) + g2 * ja + g1 * jd + 255) >> 8));
                        b1 = (byte)(((Math.Min(b2 * a1, b1 * a2) + b2 * ja + b1 * jd + 255) >> 8));
                        a1 = (byte)(((a2 + a1 - ((a2 * a1 + 255) >> 8))));

                        dest[destOffset + i] = (a1 << 24) + (r1 << 16) + (g1 << 8) + b1;

                    }
                }
            }
        }

        /// <summary>
        /// RGBA byte overload: each pixel takes four bytes in the order R, G, B, A, at offset + 4·i
        /// in both dest and source. The mask still has one byte per pixel at maskOffset + i.
        /// </summary>
        internal override void ListClient(byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte a1, r1, g1, b1, a2, r2, g2, b2;
            for (var i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    a2 = (byte)((source[sourceOffset + 4 * i + 3]));
                    r2 = (byte)((source[sourceOffset + 4 * i + 0]));
                    g2 = (byte)((source[sourceOffset + 4 * i + 1]));
                    b2 = (byte)((source[sourceOffset + 4 * i + 2]));

                    if (mask[maskOffset + i] < 255)
                    {
                        r2 = (byte)((r2 * mask[maskOffset + i] + 255) >> 8);
                        g2 = (byte)((g2 * mask[maskOffset + i] + 255) >> 8);
                        b2 = (byte)((b2 * mask[maskOffset + i] + 255) >> 8);
                        a2 = (byte)((a2 * mask[maskOffset + i] + 255) >> 8);
                    }
                    if (a2 != 0)
                    {
                        r1 = dest[destOffset + 4 * i + 0];
                        g1 = dest[destOffset + 4 * i + 1];
                        b1 = dest[destOffset + 4 * i + 2];
                        a1 = dest[destOffset + 4 * i + 3];

                        byte ja = (byte)(255 - a1);
                        byte jd = (byte)(255 - a2);

                        r1 = (byte)(((Math.Min(r2 * a1, r1 * a2) + r2 * ja + r1 * jd + 255) >> 8));
                        g1 = (byte)(((Math.Min(g2 * a1, g1 * a2) + g2 * ja + g1 * jd + 255) >> 8));
                        b1 = (byte)(((Math.Min(b2 * a1, b1 * a2) + b2 * ja + b1 * jd + 255) >> 8));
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
        /// Takes the colour as a packed ARGB int but writes the result into RGBA byte order. The
        /// unpacking and the write-back therefore use different channel positions.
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
                        r2 = (byte)((r2 * mask[maskOffset + i] + 255) >> 8);
                        g2 = (byte)((g2 * mask[maskOffset + i] + 255) >> 8);
                        b2 = (byte)((b2 * mask[maskOffset + i] + 255) >> 8);
                        a2 = (byte)((a2 * mask[maskOffset + i] + 255) >> 8);
                    }
                    if (a2 != 0)
                    {
                        r1 = dest[destOffset + 4 * i + 0];
                        g1 = dest[destOffset + 4 * i + 1];
                        b1 = dest[destOffset + 4 * i + 2];
                        a1 = dest[destOffset + 4 * i + 3];

                        byte ja = (byte)(255 - a1);
                        byte jd = (byte)(255 - a2);

                        r1 = (byte)(((Math.Min(r2 * a1, r1 * a2) + r2 * ja + r1 * jd + 255) >> 8));
                        g1 = (byte)(((Math.Min(g2 * a1, g1 * a2) + g2 * ja + g1 * jd + 255) >> 8));
                        b1 = (byte)(((Math.Min(b2 * a1, b1 * a2) + b2 * ja + b1 * jd + 255) >> 8));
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
        /// Destination has three bytes per pixel (R, G, B) and no alpha, while the source stays
        /// RGBA with four bytes per pixel. The two arrays are stepped at 3·i and 4·i.
        /// </summary>
        internal override void ReduceNetwork(byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte a1, r1, g1, b1, a2, r2, g2, b2;
            for (var i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    a2 = (byte)((source[sourceOffset + 4 * i + 3]));
                    r2 = (byte)((source[sourceOffset + 4 * i + 0]));
                    g2 = (byte)((source[sourceOffset + 4 * i + 1]));
                    b2 = (byte)((source[sourceOffset + 4 * i + 2]));

                    if (mask[maskOffset + i] < 255)
                    {
                        r2 = (byte)((r2 * mask[maskOffset + i] + 255) >> 8);
                        g2 = (byte)((g2 * mask[maskOffset + i] + 255) >> 8);
                        b2 = (byte)((b2 * mask[maskOffset + i] + 255) >> 8);
                        a2 = (byte)((a2 * mask[maskOffset + i] + 255) >> 8);
                    }
                    if (a2 != 0)
                    {
                        r1 = dest[destOffset + 3 * i + 0];
                        g1 = dest[destOffset + 3 * i + 1];
                        b1 = dest[destOffset + 3 * i + 2];
                        // The destination has no alpha byte, so it is treated as opaque. That
                        // makes ja zero and drops the source-only term. For r1 = 100 with a
                        // premultiplied source of a2 = 128 and r2 = 20: min(5100, 12800) + 100·127
                        // + 255 = 18055, and 18055 >> 8 = 70.
                        a1 = 255; 

                        byte ja = (byte)(255 - a1);
                        byte jd = (byte)(255 - a2);

                        r1 = (byte)(((Math.Min(r2 * a1, r1 * a2) + r2 * ja + r1 * jd + 255) >> 8));
                        g1 = (byte)(((Math.Min(g2 * a1, g1 * a2) + g2 * ja + g1 * jd + 255) >> 8));
                        b1 = (byte)(((Math.Min(b2 * a1, b1 * a2) + b2 * ja + b1 * jd + 255) >> 8));
                
                        // Only the three colour bytes are written. The alpha computed in the other
                        // overloads has nowhere to go in this layout.
                        dest[destOffset + 3 * i + 0] = r1;
                        dest[destOffset + 3 * i + 1] = g1;
                        dest[destOffset + 3 * i + 2] = b1;
                    }
                }
            }
        }

        /// <summary>
        /// Constant-colour version of the opaque RGB path. The colour is an ARGB int, and its alpha
        /// acts as a2 after mask scaling.
        /// </summary>
        internal override void ReduceNetwork(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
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
                        r2 = (byte)((r2 * mask[maskOffset + i] + 255) >> 8);
                        g2 = (byte)((g2 * mask[maskOffset + i] + 255) >> 8);
                        b2 = (byte)((b2 * mask[maskOffset + i] + 255) >> 8);
                        a2 = (byte)((a2 * mask[maskOffset + i] + 255) >> 8);
                    }
                    if (a2 != 0)
                    {
                        r1 = dest[destOffset + 3 * i + 0];
                        g1 = dest[destOffset + 3 * i + 1];
                        b1 = dest[destOffset + 3 * i + 2];
                        a1 = 255; 

                        byte ja = (byte)(255 - a1);
                        byte jd = (byte)(255 - a2);

                        r1 = (byte)(((Math.Min(r2 * a1, r1 * a2) + r2 * ja + r1 * jd + 255) >> 8));
                        g1 = (byte)(((Math.Min(g2 * a1, g1 * a2) + g2 * ja + g1 * jd + 255) >> 8));
                        b1 = (byte)(((Math.Min(b2 * a1, b1 * a2) + b2 * ja + b1 * jd + 255) >> 8));
               
                        dest[destOffset + 3 * i + 0] = r1;
                        dest[destOffset + 3 * i + 1] = g1;
                        dest[destOffset + 3 * i + 2] = b1;
                    }
                }
            }
        }

        /// <summary>
        /// Grey overload: the source has two bytes per pixel, grey then alpha. The destination has
        /// one grey byte per pixel and no alpha.
        /// </summary>
        internal override void NavigateActivity(byte[] dest, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // j is the fixed destination alpha of 255, so the destination is always treated as
            // opaque, and ja below is always zero.
            byte j = 255; 
            byte alpha2, sa1, sa2;
            for (var i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    sa2 = source[sourceOffset + 2 * i];
                    alpha2 = source[sourceOffset + 2 * i + 1];

                    // Grey and alpha are both scaled by the mask here, as in the RGB paths above.
                    if (mask[maskOffset + i] < 255)
                    {
                        sa2 = (byte)((sa2 * mask[maskOffset + i] + 255) >> 8);
                        alpha2 = (byte)((alpha2 * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (alpha2 != 0)
                    {
                        sa1 = dest[destOffset + i];
                        byte ja = (byte)(255 - j);
                        byte jd = (byte)(255 - alpha2);
                        // The same darken formula on a single grey channel. For alpha2 = 255, sa2
                        // = 60 and sa1 = 90: min(15300, 22950) + 0 + 0 + 255 = 15555, and 15555 >>
                        // 8 = 60.
                        sa1 = (byte)(((Math.Min(sa2 * j, sa1 * alpha2) + sa2 * ja + sa1 * jd + 255) >> 8));
                        dest[destOffset + i] = sa1;
                    }
                }
            }
        }

        /// <summary>
        /// For the grey colour form, grey is in bits 0-7 and alpha in bits 8-15 of `color`. Any
        /// higher bits are ignored.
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
                        sa2 = (byte)((sa2 * mask[maskOffset + i] + 255) >> 8);
                        alpha2 = (byte)((alpha2 * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (alpha2 != 0)
                    {
                        sa1 = dest[destOffset + i];
                        byte ja = (byte) (255 - j);
                        byte jd = (byte) (255 - alpha2);
                        sa1 = (byte) (((Math.Min(sa2 * j, sa1 * alpha2) + sa2 * ja + sa1 * jd + 255) >> 8));
                        dest[destOffset + i] = sa1;
                    }
                }
            }
        }



    }
}
