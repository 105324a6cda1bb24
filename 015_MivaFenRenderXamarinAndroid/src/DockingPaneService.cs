/*
 * Composites source colours onto destination pixels using the premultiplied soft-light blend
 * formula, pixel by pixel under a one-byte-per-pixel coverage mask. The JoinDrive overloads handle
 * packed-int pixels (alpha in the top byte, then red, green, blue) and four-byte pixels (red,
 * green, blue, alpha). Each takes either a per-pixel source array or one colour applied to every
 * pixel. UncheckOptions writes to three-byte pixels that carry no alpha. Every method scales the
 * source by the mask, skips pixels where that product is zero, blends each colour channel through
 * one of three branches and rewrites the destination in place; the JoinDrive overloads also merge
 * the two alphas.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Overrides OptionsTree members to supply this blend and declares no fields of its own, so its
    /// methods depend only on their arguments.
    /// </summary>
    internal class DockingPaneService : OptionsTree
    {
        public DockingPaneService()
        {

        }
        /// <summary>
        /// Blends length packed ARGB pixels of value, starting at soft, into hsl, starting at
        /// hslOffset, with mask[maskOffset + i] as pixel i's coverage; both offsets count ints.
        /// Each array must hold length entries past its offset, or an IndexOutOfRangeException
        /// stops the loop with earlier pixels already written.
        /// </summary>
        internal override void JoinDrive(int[] hsl, int hslOffset, int length, int[] value, int soft, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < length; i++)
            {
                // A zero mask byte leaves the destination pixel untouched, so masked-out runs cost
                // only this test.
                if (mask[maskOffset + i] != 0)
                {
                    // Alpha comes from bits 24 to 31 and red, green and blue from the lower bytes;
                    // the & 0xff after each shift drops the sign bits that an arithmetic right
                    // shift of a negative int brings in.
                    byte add1 = (byte)((value[soft + i] >> 24) & 0xff);
                    byte add2 = (byte)((value[soft + i] >> 16) & 0xff);
                    byte add3 = (byte)((value[soft + i] >> 8) & 0xff);
                    byte add4 = (byte)(value[soft + i] & 0xff);

                    // Dividing by 65025 (255 × 255) maps the product of a channel byte and a mask
                    // byte to 0..1, so each value is the channel scaled by coverage; for example,
                    // red 255 under mask 128 gives 32640 / 65025 ≈ 0.502.
                    double r = ((add2 * mask[maskOffset + i]) / 65025.0);
                    double g = ((add3 * mask[maskOffset + i]) / 65025.0);
                    double b = ((add4 * mask[maskOffset + i]) / 65025.0);
                    double a = ((add1 * mask[maskOffset + i]) / 65025.0);

                    // When mask times source alpha is zero the source contributes nothing, so the
                    // pixel is left as it was.
                    if (a > 0.0)
                    {
                        byte org1 = (byte)((hsl[hslOffset + i] >> 24) & 0xff);
                        byte org2 = (byte)((hsl[hslOffset + i] >> 16) & 0xff);
                        byte org3 = (byte)((hsl[hslOffset + i] >> 8) & 0xff);
                        byte org4 = (byte)(hsl[hslOffset + i] & 0xff);


                        double sr = org2 / 255.0;
                        double sg = org3 / 255.0;
                        double sb = org4 / 255.0;
                        // A destination alpha of 0 is treated as 1/255 so the sr / sa, sg / sa and
                        // sb / sa divisions below never divide by zero; an opaque destination
                        // gives sa = 1.
                        double sa = (org1 == 0 ? 1 : org1) / 255.0;

                        // Scales the byte alpha by coverage for the final alpha only, because a
                        // was already computed from the unscaled byte. (x·m + 255) >> 8
                        // approximates x·m / 255: alpha 200 under mask 128 gives (25600 + 255) >>
                        // 8 = 100. At mask 255 the step is skipped, keeping the alpha exact.
                        if (mask[maskOffset + i] < 255)
                        {
                            add1 = (byte)((add1 * mask[maskOffset + i] + 0xFF) >> 8);
                        }
                        // Each channel takes one of three soft-light branches: a dark source (2r <
                        // a) uses the linear term, a dark destination (8·sr ≤ sa) adds the cubic
                        // factor, and anything else uses the square-root curve. All three add r·(1
                        // − sa) + sr·(1 − a), the parts of each layer outside the other's
                        // coverage. For example, sr = 0.5, sa = 1 and r = a = 1 reach the last
                        // branch and give 0.5 + (0.7071 − 0.5) ≈ 0.707.
                        if ((2 * r) < a)
                        {
                            sr = sr * (a + (1 - (sr / sa)) * ((2 * r) - a)) + r * (1 - sa) + sr * (1 - a);
                        }
                        else if ((8 * sr) <= sa)
                        {
                            sr = sr * (a + (1 - (sr / sa)) * ((2 * r) - a) * (3 - (8 * sr) / sa)) + r * (1 - sa) + sr * (1 - a);
                        }
                        else
                        {
                            sr = sr * a + ((Math.Sqrt((sr / sa)) * sa) - sr) * ((2 * r) - a) + r * (1 - sa) + sr * (1 - a);
                        }
                        // Green and blue repeat the red computation with their own values and
                        // share a and sa.
                        if ((2 * g) < a)
                        {
                            sg = sg * (a + (1 - (sg / sa)) * ((2 * g) - a)) + g * (1 - sa) + sg * (1 - a);
                        }
                        else if ((8 * sg) <= sa)
                        {
                            sg = sg * (a + (1 - (sg / sa)) * ((2 * g) - a) * (3 - (8 * sg) / sa)) + g * (1 - sa) + sg * (1 - a);
                        }
                        else
                        {
                            sg = sg * a + ((Math.Sqrt((sg / sa)) * sa) - sg) * ((2 * g) - a) + g * (1 - sa) + sg * (1 - a);
                        }
                        if ((2 * b) < a)
                        {
                            sb = sb * (a + (1 - (sb / sa)) * ((2 * b) - a)) + b * (1 - sa) + sb * (1 - a);
                        }
                        else if ((8 * sb) <= sa)
                        {
                            sb = sb * (a + (1 - (sb / sa)) * ((2 * b) - a) * (3 - (8 * sb) / sa)) + b * (1 - sa) + sb * (1 - a);
                        }
                        else
                        {
                            sb = sb * a + ((Math.Sqrt((sb / sa)) * sa) - sb) * ((2 * b) - a) + b * (1 - sa) + sb * (1 - a);
                        }

                        // Adding 0.5 before the truncating cast rounds to the nearest byte, so
                        // 0.7071 × 255 + 0.5 = 180.8 stores 180.
                        org2 = (byte)(sr * 255.0 + 0.5);
                        org3 = (byte)(sg * 255.0 + 0.5);
                        org4 = (byte)(sb * 255.0 + 0.5);

                        // The result alpha is src + dst − src·dst/255, using the same approximate
                        // byte product. Source 100 over destination 200 gives 300 − ((20000 + 255)
                        // >> 8) = 300 − 79 = 221; a 255 on either side always yields 255, and 0
                        // yields the other value.
                        org1 = (byte)(add1 + org1 - ((add1 * org1 + 0xFF) >> 8));

                        // The four bytes occupy disjoint bit ranges, so addition here acts as OR;
                        // an alpha of 128 or more makes the stored int negative, which the
                        // unpacking handles.
                        hsl[hslOffset + i] = (org1 << 24) + (org2 << 16) + (org3 << 8) + org4;
                    }
                }
            }
        }
        /// <summary>
        /// Same blend with one packed ARGB colour for every pixel, so there is no source array or
        /// offset and the colour is unpacked once before the loop.
        /// </summary>
        internal override void JoinDrive(int[] hsl, int hslOffset, int length, int value, byte[] mask, int maskOffset)
        {
            byte add1 = (byte)((value >> 24) & 0xff);
            byte add2 = (byte)((value >> 16) & 0xff);
            byte add3 = (byte)((value >> 8) & 0xff);
            byte add4 = (byte)(value & 0xff);

            for (int i = 0; i < length; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // The colour's alpha is copied fresh for each pixel, because scaling add1
                    // itself would carry one pixel's mask into every later pixel.
                    byte alpha = add1;

                    double r = ((add2 * mask[maskOffset + i]) / 65025.0);
                    double g = ((add3 * mask[maskOffset + i]) / 65025.0);
                    double b = ((add4 * mask[maskOffset + i]) / 65025.0);
                    double a = ((add1 * mask[maskOffset + i]) / 65025.0);

                    if (a > 0.0)
                    {
                        byte org1 = (byte)((hsl[hslOffset + i] >> 24) & 0xff);
                        byte org2 = (byte)((hsl[hslOffset + i] >> 16) & 0xff);
                        byte org3 = (byte)((hsl[hslOffset + i] >> 8) & 0xff);
                        byte org4 = (byte)(hsl[hslOffset + i] & 0xff);


                        double sr = org2 / 255.0;
                        double sg = org3 / 255.0;
                        double sb = org4 / 255.0;
                        double sa = (org1 == 0 ? 1 : org1) / 255.0;

                        if (mask[maskOffset + i] < 255)
                        {
                            alpha = (byte)((alpha * mask[maskOffset + i] + 0xFF) >> 8);
                        }
                        if ((2 * r) < a)
                        {
                            sr = sr * (a + (1 - (sr / sa)) * ((2 * r) - a)) + r * (1 - sa) + sr * (1 - a);
                        }
                        else if ((8 * sr) <= sa)
                        {
                            sr = sr * (a + (1 - (sr / sa)) * ((2 * r) - a) * (3 - (8 * sr) / sa)) + r * (1 - sa) + sr * (1 - a);
                        }
                        else
                        {
                            sr = sr * a + ((Math.Sqrt((sr / sa)) * sa) - sr) * ((2 * r) - a) + r * (1 - sa) + sr * (1 - a);
                        }
                        if ((2 * g) < a)
                        {
                            sg = sg * (a + (1 - (sg / sa)) * ((2 * g) - a)) + g * (1 - sa) + sg * (1 - a);
                        }
                        else if ((8 * sg) <= sa)
                        {
                            sg = sg * (a + (1 - (sg / sa)) * ((2 * g) - a) * (3 - (8 * sg) / sa)) + g * (1 - sa) + sg * (1 - a);
                        }
                        else
                        {
                            sg = sg * a + ((Math.Sqrt((sg / sa)) * sa) - sg) * ((2 * g) - a) + g * (1 - sa) + sg * (1 - a);
                        }
                        if ((2 * b) < a)
                        {
                            sb = sb * (a + (1 - (sb / sa)) * ((2 * b) - a)) + b * (1 - sa) + sb * (1 - a);
                        }
                        else if ((8 * sb) <= sa)
                        {
                            sb = sb * (a + (1 - (sb / sa)) * ((2 * b) - a) * (3 - (8 * sb) / sa)) + b * (1 - sa) + sb * (1 - a);
                        }
                        else
                        {
                            sb = sb * a + ((Math.Sqrt((sb / sa)) * sa) - sb) * ((2 * b) - a) + b * (1 - sa) + sb * (1 - a);
                        }

                        org2 = (byte)(sr * 255.0 + 0.5);
                        org3 = (byte)(sg * 255.0 + 0.5);
                        org4 = (byte)(sb * 255.0 + 0.5);

                        // Uses the per-pixel copy scaled above, never the shared add1.
                        org1 = (byte)(alpha + org1 - ((alpha * org1 + 0xFF) >> 8));

                        hsl[hslOffset + i] = (org1 << 24) + (org2 << 16) + (org3 << 8) + org4;
                    }
                }
            }
        }
        /// <summary>
        /// Byte-array variant in which each pixel is four bytes in red, green, blue, alpha order,
        /// so pixel i starts at offset + i·4 while the mask still advances one byte per pixel.
        /// Offsets count bytes, and value needs 4·length bytes after soft.
        /// </summary>
        internal override void JoinDrive(byte[] hsl, int hslOffset, int length, byte[] value, int soft, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < length; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Bytes are read in R, G, B, A order into the same add names the packed
                    // overloads use, so the blend code below is identical.
                    byte add2 = value[soft + (i * 4)];
                    byte add3 = value[soft + (i * 4) + 1];
                    byte add4 = value[soft + (i * 4) + 2];
                    byte add1 = value[soft + (i * 4) + 3];

                    double r = ((add2 * mask[maskOffset + i]) / 65025.0);
                    double g = ((add3 * mask[maskOffset + i]) / 65025.0);
                    double b = ((add4 * mask[maskOffset + i]) / 65025.0);
                    double a = ((add1 * mask[maskOffset + i]) / 65025.0);

                    if (a > 0.0)
                    {
                        byte org2 = hsl[hslOffset + (i * 4)];
                        byte org3 = hsl[hslOffset + (i * 4) + 1];
                        byte org4 = hsl[hslOffset + (i * 4) + 2];
                        byte org1 = hsl[hslOffset + (i * 4) + 3];


                        double sr = org2 / 255.0;
                        double sg = org3 / 255.0;
                        double sb = org4 / 255.0;
                        double sa = (org1 == 0 ? 1 : org1) / 255.0;

                        if (mask[maskOffset + i] < 255)
                        {
                            add1 = (byte)((add1 * mask[maskOffset + i] + 0xFF) >> 8);
                        }
                        if ((2 * r) < a)
                        {
                            sr = sr * (a + (1 - (sr / sa)) * ((2 * r) - a)) + r * (1 - sa) + sr * (1 - a);
                        }
                        else if ((8 * sr) <= sa)
                        {
                            sr = sr * (a + (1 - (sr / sa)) * ((2 * r) - a) * (3 - (8 * sr) / sa)) + r * (1 - sa) + sr * (1 - a);
                        }
                        else
                        {
                            sr = sr * a + ((Math.Sqrt((sr / sa)) * sa) - sr) * ((2 * r) - a) + r * (1 - sa) + sr * (1 - a);
                        }
                        if ((2 * g) < a)
                        {
                            sg = sg * (a + (1 - (sg / sa)) * ((2 * g) - a)) + g * (1 - sa) + sg * (1 - a);
                        }
                        else if ((8 * sg) <= sa)
                        {
                            sg = sg * (a + (1 - (sg / sa)) * ((2 * g) - a) * (3 - (8 * sg) / sa)) + g * (1 - sa) + sg * (1 - a);
                        }
                        else
                        {
                            sg = sg * a + ((Math.Sqrt((sg / sa)) * sa) - sg) * ((2 * g) - a) + g * (1 - sa) + sg * (1 - a);
                        }
                        if ((2 * b) < a)
                        {
                            sb = sb * (a + (1 - (sb / sa)) * ((2 * b) - a)) + b * (1 - sa) + sb * (1 - a);
                        }
                        else if ((8 * sb) <= sa)
                        {
                            sb = sb * (a + (1 - (sb / sa)) * ((2 * b) - a) * (3 - (8 * sb) / sa)) + b * (1 - sa) + sb * (1 - a);
                        }
                        else
                        {
                            sb = sb * a + ((Math.Sqrt((sb / sa)) * sa) - sb) * ((2 * b) - a) + b * (1 - sa) + sb * (1 - a);
                        }

                        org2 = (byte)(sr * 255.0 + 0.5);
                        org3 = (byte)(sg * 255.0 + 0.5);
                        org4 = (byte)(sb * 255.0 + 0.5);

                        org1 = (byte)(add1 + org1 - ((add1 * org1 + 0xFF) >> 8));

                        // Writes back in the order the bytes were read, with the merged alpha in
                        // the fourth byte.
                        hsl[hslOffset + (i * 4)] = org2;
                        hsl[hslOffset + (i * 4) + 1] = org3;
                        hsl[hslOffset + (i * 4) + 2] = org4;
                        hsl[hslOffset + (i * 4) + 3] = org1;
                    }
                }
            }
        }
        /// <summary>
        /// Single-colour form for four-byte pixels, where the colour arrives as packed ARGB and is
        /// split by shifts while the destination is read and written as R, G, B, A bytes.
        /// </summary>
        internal override void JoinDrive(byte[] hsl, int hslOffset, int length, int value, byte[] mask, int maskOffset)
        {
            byte add1 = (byte)((value >> 24) & 0xff);
            byte add2 = (byte)((value >> 16) & 0xff);
            byte add3 = (byte)((value >> 8) & 0xff);
            byte add4 = (byte)(value & 0xff);

            for (int i = 0; i < length; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Fresh copy on each pixel, for the same reason as in the packed single-colour
                    // overload.
                    byte alpha = add1;

                    double r = ((add2 * mask[maskOffset + i]) / 65025.0);
                    double g = ((add3 * mask[maskOffset + i]) / 65025.0);
                    double b = ((add4 * mask[maskOffset + i]) / 65025.0);
                    double a = ((add1 * mask[maskOffset + i]) / 65025.0);

                    if (a > 0.0)
                    {
                        byte org2 = hsl[hslOffset + (i * 4)];
                        byte org3 = hsl[hslOffset + (i * 4) + 1];
                        byte org4 = hsl[hslOffset + (i * 4) + 2];
                        byte org1 = hsl[hslOffset + (i * 4) + 3];


                        double sr = org2 / 255.0;
                        double sg = org3 / 255.0;
                        double sb = org4 / 255.0;
                        double sa = (org1 == 0 ? 1 : org1) / 255.0;

                        if (mask[maskOffset + i] < 255)
                        {
                            alpha = (byte)((alpha * mask[maskOffset + i] + 0xFF) >> 8);
                        }
                        if ((2 * r) < a)
                        {
                            sr = sr * (a + (1 - (sr / sa)) * ((2 * r) - a)) + r * (1 - sa) + sr * (1 - a);
                        }
                        else if ((8 * sr) <= sa)
                        {
                            sr = sr * (a + (1 - (sr / sa)) * ((2 * r) - a) * (3 - (8 * sr) / sa)) + r * (1 - sa) + sr * (1 - a);
                        }
                        else
                        {
                            sr = sr * a + ((Math.Sqrt((sr / sa)) * sa) - sr) * ((2 * r) - a) + r * (1 - sa) + sr * (1 - a);
                        }
                        if ((2 * g) < a)
                        {
                            sg = sg * (a + (1 - (sg / sa)) * ((2 * g) - a)) + g * (1 - sa) + sg * (1 - a);
                        }
                        else if ((8 * sg) <= sa)
                        {
                            sg = sg * (a + (1 - (sg / sa)) * ((2 * g) - a) * (3 - (8 * sg) / sa)) + g * (1 - sa) + sg * (1 - a);
                        }
                        else
                        {
                            sg = sg * a + ((Math.Sqrt((sg / sa)) * sa) - sg) * ((2 * g) - a) + g * (1 - sa) + sg * (1 - a);
                        }
                        if ((2 * b) < a)
                        {
                            sb = sb * (a + (1 - (sb / sa)) * ((2 * b) - a)) + b * (1 - sa) + sb * (1 - a);
                        }
                        else if ((8 * sb) <= sa)
                        {
                            sb = sb * (a + (1 - (sb / sa)) * ((2 * b) - a) * (3 - (8 * sb) / sa)) + b * (1 - sa) + sb * (1 - a);
                        }
                        else
                        {
                            sb = sb * a + ((Math.Sqrt((sb / sa)) * sa) - sb) * ((2 * b) - a) + b * (1 - sa) + sb * (1 - a);
                        }

                        org2 = (byte)(sr * 255.0 + 0.5);
                        org3 = (byte)(sg * 255.0 + 0.5);
                        org4 = (byte)(sb * 255.0 + 0.5);

                        org1 = (byte)(alpha + org1 - ((alpha * org1 + 0xFF) >> 8));

                        hsl[hslOffset + (i * 4)] = org2;
                        hsl[hslOffset + (i * 4) + 1] = org3;
                        hsl[hslOffset + (i * 4) + 2] = org4;
                        hsl[hslOffset + (i * 4) + 3] = org1;
                    }
                }
            }
        }

        /// <summary>
        /// Blends four-byte R, G, B, A source pixels onto three-byte R, G, B destination pixels, so
        /// the source stride is 4, the destination stride is 3, and the mask advances one byte per
        /// pixel.
        /// </summary>
        internal override void UncheckOptions(byte[] hsl, int hslOffset, int length, byte[] value, int soft, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < length; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    byte add2 = value[soft + (i * 4)];
                    byte add3 = value[soft + (i * 4) + 1];
                    byte add4 = value[soft + (i * 4) + 2];
                    byte add1 = value[soft + (i * 4) + 3];

                    double r = ((add2 * mask[maskOffset + i]) / 65025.0);
                    double g = ((add3 * mask[maskOffset + i]) / 65025.0);
                    double b = ((add4 * mask[maskOffset + i]) / 65025.0);
                    double a = ((add1 * mask[maskOffset + i]) / 65025.0);

                    if (a > 0.0)
                    {
                        // With no destination alpha byte the pixel counts as opaque, so sa = 1 and
                        // every r·(1 − sa) term is zero, leaving only the soft-light curves and
                        // the sr·(1 − a) remainder.
                        byte org1 = (byte)255;
                        byte org2 = hsl[hslOffset + (i * 3)];
                        byte org3 = hsl[hslOffset + (i * 3) + 1];
                        byte org4 = hsl[hslOffset + (i * 3) + 2];


                        double sr = org2 / 255.0;
                        double sg = org3 / 255.0;
                        double sb = org4 / 255.0;
                        double sa = (org1 == 0 ? 1 : org1) / 255.0;

                        if (mask[maskOffset + i] < 255)
                        {
                            add1 = (byte)((add1 * mask[maskOffset + i] + 0xFF) >> 8);
                        }
                        if ((2 * r) < a)
                        {
                            sr = sr * (a + (1 - (sr / sa)) * ((2 * r) - a)) + r * (1 - sa) + sr * (1 - a);
                        }
                        else if ((8 * sr) <= sa)
                        {
                            sr = sr * (a + (1 - (sr / sa)) * ((2 * r) - a) * (3 - (8 * sr) / sa)) + r * (1 - sa) + sr * (1 - a);
                        }
                        else
                        {
                            sr = sr * a + ((Math.Sqrt((sr / sa)) * sa) - sr) * ((2 * r) - a) + r * (1 - sa) + sr * (1 - a);
                        }
                        if ((2 * g) < a)
                        {
                            sg = sg * (a + (1 - (sg / sa)) * ((2 * g) - a)) + g * (1 - sa) + sg * (1 - a);
                        }
                        else if ((8 * sg) <= sa)
                        {
                            sg = sg * (a + (1 - (sg / sa)) * ((2 * g) - a) * (3 - (8 * sg) / sa)) + g * (1 - sa) + sg * (1 - a);
                        }
                        else
                        {
                            sg = sg * a + ((Math.Sqrt((sg / sa)) * sa) - sg) * ((2 * g) - a) + g * (1 - sa) + sg * (1 - a);
                        }
                        if ((2 * b) < a)
                        {
                            sb = sb * (a + (1 - (sb / sa)) * ((2 * b) - a)) + b * (1 - sa) + sb * (1 - a);
                        }
                        else if ((8 * sb) <= sa)
                        {
                            sb = sb * (a + (1 - (sb / sa)) * ((2 * b) - a) * (3 - (8 * sb) / sa)) + b * (1 - sa) + sb * (1 - a);
                        }
                        else
                        {
                            sb = sb * a + ((Math.Sqrt((sb / sa)) * sa) - sb) * ((2 * b) - a) + b * (1 - sa) + sb * (1 - a);
                        }

                        org2 = (byte)(sr * 255.0 + 0.5);
                        org3 = (byte)(sg * 255.0 + 0.5);
                        org4 = (byte)(sb * 255.0 + 0.5);


                        // Only the three colour bytes are written, since this layout has no slot
                        // for an alpha.
                        hsl[hslOffset + (i * 3)] = org2;
                        hsl[hslOffset + (i * 3) + 1] = org3;
                        hsl[hslOffset + (i * 3) + 2] = org4;
                    }
                }
            }
        }
    }
}
