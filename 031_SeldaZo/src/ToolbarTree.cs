/*
 * Blends source pixels onto destination pixels in place. It uses a per-pixel coverage byte and a
 * three-branch soft-light curve, with the source scaled by coverage. Each overload covers one
 * storage pairing: packed ARGB ints from a per-pixel source or one solid colour, RGBA byte quads
 * from a per-pixel source or one solid colour, and RGBA source bytes onto RGB byte triples. All of
 * them follow the same steps: skip zero coverage, normalise the channels to 0..1, choose a curve
 * branch per channel, round back to bytes, and combine the alphas.
 */
using System;

namespace SeldaZo
{
    /// <summary>
    /// Each override repeats the same per-channel maths inline and differs only in how pixels are
    /// read and written, so a change to the blend curve has to be made in all five places.
    /// </summary>
    internal class ToolbarTree : SymbolToken
    {
        /// <summary>
        /// Per-pixel source, packed ARGB: dataPosition and firstUserData hold one int per pixel,
        /// parentLock holds one coverage byte per pixel, and previousVersion is the pixel count.
        /// activeNode, syncObjectHeader and queryCache are the starting indices into the three
        /// arrays.
        /// </summary>
        internal override void AttachAssembly(int[] dataPosition, int activeNode, int previousVersion, int[] firstUserData, int syncObjectHeader, byte[] parentLock, int queryCache)
        {
            for (int index = 0; index < previousVersion; ++index)
            {
                // A coverage of zero leaves the destination pixel exactly as it was, so no
                // unpacking or arithmetic happens for it.
                if (parentLock[queryCache + index] != 0)
                {
                    byte alpha;
                    byte red;
                    byte green;
                    byte blue;

                    // The source is unpacked with alpha in the top byte, then red, green and blue
                    // in the lower bytes.
                    byte a = (byte) (firstUserData[syncObjectHeader + index] >> 24 & 0xFF);
                    byte r = (byte) (firstUserData[syncObjectHeader + index] >> 16 & 0xFF);
                    byte g = (byte) (firstUserData[syncObjectHeader + index] >> 8 & 0xFF);
                    byte b = (byte) (firstUserData[syncObjectHeader + index] & 0xFF);

                    // Multiplying a 0..255 channel by a 0..255 coverage and dividing by 65025
                    // (255*255) gives the product of two fractions. For example, r=128 and
                    // coverage 128 give 16384/65025, about 0.252, and r=255 with full coverage
                    // gives 1.0.
                    double tr = (double) r * parentLock[queryCache + index] / 65025;
                    double tg = (double) g * parentLock[queryCache + index] / 65025;
                    double tb = (double) b * parentLock[queryCache + index] / 65025;
                    double ta = (double) a * parentLock[queryCache + index] / 65025;

                    // A fully transparent source alpha contributes nothing, so the destination is
                    // left untouched.
                    if (ta > 0)
                    {
                        alpha = (byte) ((dataPosition[activeNode + index] >> 24) & 0xFF);
                        red = (byte) ((dataPosition[activeNode + index] >> 16) & 0xFF);
                        green = (byte) ((dataPosition[activeNode + index] >> 8) & 0xFF);
                        blue = (byte) ((dataPosition[activeNode + index]) & 0xFF);

                        double dR = red / 255.0;
                        double dG = green / 255.0;
                        double dB = blue / 255.0;
                        // A destination alpha of 0 is replaced by 1 because later steps divide by
                        // dA. The channel ratios then stay finite, and the (1 - dA) terms still
                        // let the source show through almost fully.
                        double dA = ((alpha == 0x00) ? 0x01 : alpha) / 255.0;

                        // premultiply
                        if (parentLock[queryCache + index] < 0xFF)
                            a = (byte) ((a * parentLock[queryCache + index] + 0xFF) >> 8);

                        // Soft-light curve for red. The first branch applies when the source
                        // channel is below half its alpha. Then (2*tr - ta) is negative and
                        // darkens: tr=0, ta=1, dR=0.5, dA=1 gives 0.5*(1 - 0.5) = 0.25, which
                        // writes 64. The two trailing terms add the source where the destination
                        // is transparent and the destination where the source is transparent.
                        if ((2 * tr) < ta)
                            dR = dR * (ta + (1 - dR / dA) * (2 * tr - ta)) + (tr * (1 - dA)) + (dR * (1 - ta));
                        else if ((8 * dR) <= dA)
                            dR = dR * (ta + (1 - dR / dA) * (2 * tr - ta) * (3 - (8 * dR) / dA)) + (tr * (1 - dA)) + (dR * (1 - ta));
                        else
                            dR = dR * ta + (Math.Sqrt(dR / dA) * dA - dR) * (2 * tr - ta) + (tr * (1 - dA)) + (dR * (1 - ta));

                        if ((2 * tg) < ta)
                            dG = dG * (ta + (1 - dG / dA) * (2 * tg - ta)) + (tg * (1 - dA)) + (dG * (1 - ta));
                        else if ((8 * dG) <= dA)
                            dG = dG * (ta + (1 - dG / dA) * (2 * tg - ta) * (3 - (8 * dG) / dA)) + (tg * (1 - dA)) + (dG * (1 - ta));
                        else
                            dG = dG * ta + (Math.Sqrt(dG / dA) * dA - dG) * (2 * tg - ta) + (tg * (1 - dA)) + (dG * (1 - ta));

                        if ((2 * tb) < ta)
                            dB = dB * (ta + (1 - dB / dA) * (2 * tb - ta)) + (tb * (1 - dA)) + (dB * (1 - ta));
                        else if ((8 * dB) <= dA)
                            dB = dB * (ta + (1 - dB / dA) * (2 * tb - ta) * (3 - (8 * dB) / dA)) + (tb * (1 - dA)) + (dB * (1 - ta));
                        else
                            dB = dB * ta + (Math.Sqrt(dB / dA) * dA - dB) * (2 * tb - ta) + (tb * (1 - dA)) + (dB * (1 - ta));

                        // Adding 0.5 before the byte cast rounds to the nearest value instead of
                        // truncating. For example, 0.25 becomes 64.25 and then 64, and 0.5 becomes
                        // 128.
                        blue = (byte) (dB * 255 + 0.5);
                        green = (byte) (dG * 255 + 0.5);
                        red = (byte) (dR * 255 + 0.5);
                        // The result alpha is a + alpha - a*alpha/255, using the coverage-scaled
                        // a. For example, a=128 and alpha=128 give 256 - ((16384 + 255) >> 8) =
                        // 256 - 64 = 192.
                        alpha = (byte) (a + alpha - ((a * alpha + 0xFF) >> 8));

                        // Repacking with + gives the same result as bitwise OR because the four
                        // shifted bytes never overlap.
                        dataPosition[activeNode + index] = (alpha << 24) + (red << 16) + (green << 8) + blue;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour variant for packed ARGB: firstUserData is one ARGB colour applied to every
        /// pixel, syncObjectHeader holds the coverage bytes, and parentLock is the starting index
        /// into them.
        /// </summary>
        internal override void AttachAssembly(int[] dataPosition, int activeNode, int previousVersion, int firstUserData, byte[] syncObjectHeader, int parentLock)
        {
            byte alpha;
            byte red;
            byte green;
            byte blue;

            // The colour channels are unpacked once before the loop because they are the same for
            // every pixel.
            byte a = (byte) ((firstUserData >> 24) & 0xFF);
            byte r = (byte) ((firstUserData >> 16) & 0xFF);
            byte g = (byte) ((firstUserData >> 8) & 0xFF);
            byte b = (byte) ((firstUserData) & 0xFF);

            for (int index = 0; index < previousVersion; ++index)
            {
                // Zero coverage skips the pixel, as in the per-pixel variant.
                if (syncObjectHeader[parentLock + index] != 0)
                {
                    double tr = ((double) r * syncObjectHeader[parentLock + index] / 65025);
                    double tg = ((double) g * syncObjectHeader[parentLock + index] / 65025);
                    double tb = ((double) b * syncObjectHeader[parentLock + index] / 65025);
                    double ta = ((double) a * syncObjectHeader[parentLock + index] / 65025);

                    if (ta > 0)
                    {
                        // unpack destination
                        alpha = (byte) ((dataPosition[activeNode + index] >> 24) & 0xFF);
                        red = (byte) ((dataPosition[activeNode + index] >> 16) & 0xFF);
                        green = (byte) ((dataPosition[activeNode + index] >> 8) & 0xFF);
                        blue = (byte) ((dataPosition[activeNode + index]) & 0xFF);

                        double dR = red / 255.0;
                        double dG = green / 255.0;
                        double dB = blue / 255.0;
                        double dA = ((alpha == 0x00) ? 0x01 : alpha) / 255.0;

                        // premultiply
                        byte srcAlpha = a;
                        // The scaled alpha goes into srcAlpha instead of overwriting a. Because a
                        // is shared by every iteration, overwriting it would compound the coverage
                        // scaling from one pixel to the next. (a*m + 255) >> 8 approximates
                        // a*m/255: a=255 and m=128 give 32895 >> 8 = 128.
                        if (syncObjectHeader[parentLock + index] < 0xFF)
                            srcAlpha = (byte) ((a * syncObjectHeader[parentLock + index] + 0xFF) >> 8);

                        // The third branch uses the square root of the destination channel
                        // relative to its alpha. For example, tr=ta=1, dR=0.25 and dA=1 give 0.25
                        // + (0.5 - 0.25)*1 = 0.5, which writes 128.
                        if ((2 * tr) < ta)
                            dR = dR * (ta + (1 - dR / dA) * (2 * tr - ta)) + (tr * (1 - dA)) + (dR * (1 - ta));
                        else if ((8 * dR) <= dA)
                            dR = dR * (ta + (1 - dR / dA) * (2 * tr - ta) * (3 - (8 * dR) / dA)) + (tr * (1 - dA)) + (dR * (1 - ta));
                        else
                            dR = dR * ta + (Math.Sqrt(dR / dA) * dA - dR) * (2 * tr - ta) + (tr * (1 - dA)) + (dR * (1 - ta));

                        if ((2 * tg) < ta)
                            dG = dG * (ta + (1 - dG / dA) * (2 * tg - ta)) + (tg * (1 - dA)) + (dG * (1 - ta));
                        else if ((8 * dG) <= dA)
                            dG = dG * (ta + (1 - dG / dA) * (2 * tg - ta) * (3 - (8 * dG) / dA)) + (tg * (1 - dA)) + (dG * (1 - ta));
                        else
                            dG = dG * ta + (Math.Sqrt(dG / dA) * dA - dG) * (2 * tg - ta) + (tg * (1 - dA)) + (dG * (1 - ta));

                        if ((2 * tb) < ta)
                            dB = dB * (ta + (1 - dB / dA) * (2 * tb - ta)) + (tb * (1 - dA)) + (dB * (1 - ta));
                        else if ((8 * dB) <= dA)
                            dB = dB * (ta + (1 - dB / dA) * (2 * tb - ta) * (3 - (8 * dB) / dA)) + (tb * (1 - dA)) + (dB * (1 - ta));
                        else
                            dB = dB * ta + (Math.Sqrt(dB / dA) * dA - dB) * (2 * tb - ta) + (tb * (1 - dA)) + (dB * (1 - ta));

                        blue = (byte) (dB * 255 + 0.5);
                        green = (byte) (dG * 255 + 0.5);
                        red = (byte) (dR * 255 + 0.5);
                        // The combined alpha uses srcAlpha, so full coverage keeps the colour's
                        // own alpha.
                        alpha = (byte) (srcAlpha + alpha - ((srcAlpha * alpha + 0xFF) >> 8));

                        // The fields do not overlap, so OR builds the same ARGB int as the
                        // addition used in the per-pixel variant.
                        dataPosition[activeNode + index] = (alpha << 24) | (red << 16) | (green << 8) | blue;
                    }
                }
            }
        }

        /// <summary>
        /// Per-pixel source on byte buffers: both the source and the destination store each pixel
        /// as four bytes in R, G, B, A order. activeNode and syncObjectHeader are byte offsets,
        /// while queryCache indexes the coverage bytes one per pixel.
        /// </summary>
        internal override void AttachAssembly(byte[] dataPosition, int activeNode, int previousVersion, byte[] firstUserData, int syncObjectHeader, byte[] parentLock, int queryCache)
        {
            for (int index = 0; index < previousVersion; ++index)
            {
                if (parentLock[queryCache + index] != 0)
                {
                    byte alpha;
                    byte red;
                    byte green;
                    byte blue;

                    // index*4 moves to the pixel's quad, and offsets +1 to +3 pick green, blue and
                    // alpha; alpha is the last byte here, not the first.
                    byte r = firstUserData[syncObjectHeader + index * 4];
                    byte g = firstUserData[syncObjectHeader + index * 4 + 1];
                    byte b = firstUserData[syncObjectHeader + index * 4 + 2];
                    byte a = firstUserData[syncObjectHeader + index * 4 + 3];

                    double tr = (double) r * parentLock[queryCache + index] / 65025;
                    double tg = (double) g * parentLock[queryCache + index] / 65025;
                    double tb = (double) b * parentLock[queryCache + index] / 65025;
                    double ta = (double) a * parentLock[queryCache + index] / 65025;

                    if (ta > 0)
                    {
                        // The destination uses the same four-byte layout and byte offset scheme as
                        // the source.
                        red = dataPosition[activeNode + index * 4];
                        green = dataPosition[activeNode + index * 4 + 1];
                        blue = dataPosition[activeNode + index * 4 + 2];
                        alpha = dataPosition[activeNode + index * 4 + 3];

                        double dR = red / 255.0;
                        double dG = green / 255.0;
                        double dB = blue / 255.0;
                        double dA = ((alpha == 0x00) ? 0x01 : alpha) / 255.0;

                        // premultiply
                        if (parentLock[queryCache + index] < 0xFF)
                            a = (byte) ((a * parentLock[queryCache + index] + 0xFF) >> 8);

                        if ((2 * tr) < ta)
                            dR = dR * (ta + (1 - dR / dA) * (2 * tr - ta)) + (tr * (1 - dA)) + (dR * (1 - ta));
                        else if ((8 * dR) <= dA)
                            dR = dR * (ta + (1 - dR / dA) * (2 * tr - ta) * (3 - (8 * dR) / dA)) + (tr * (1 - dA)) + (dR * (1 - ta));
                        else
                            dR = dR * ta + (Math.Sqrt(dR / dA) * dA - dR) * (2 * tr - ta) + (tr * (1 - dA)) + (dR * (1 - ta));

                        if ((2 * tg) < ta)
                            dG = dG * (ta + (1 - dG / dA) * (2 * tg - ta)) + (tg * (1 - dA)) + (dG * (1 - ta));
                        else if ((8 * dG) <= dA)
                            dG = dG * (ta + (1 - dG / dA) * (2 * tg - ta) * (3 - (8 * dG) / dA)) + (tg * (1 - dA)) + (dG * (1 - ta));
                        else
                            dG = dG * ta + (Math.Sqrt(dG / dA) * dA - dG) * (2 * tg - ta) + (tg * (1 - dA)) + (dG * (1 - ta));

                        if ((2 * tb) < ta)
                            dB = dB * (ta + (1 - dB / dA) * (2 * tb - ta)) + (tb * (1 - dA)) + (dB * (1 - ta));
                        else if ((8 * dB) <= dA)
                            dB = dB * (ta + (1 - dB / dA) * (2 * tb - ta) * (3 - (8 * dB) / dA)) + (tb * (1 - dA)) + (dB * (1 - ta));
                        else
                            dB = dB * ta + (Math.Sqrt(dB / dA) * dA - dB) * (2 * tb - ta) + (tb * (1 - dA)) + (dB * (1 - ta));

                        blue = (byte) (dB * 255 + 0.5);
                        green = (byte) (dG * 255 + 0.5);
                        red = (byte) (dR * 255 + 0.5);
                        alpha = (byte) (a + alpha - ((a * alpha + 0xFF) >> 8));

                        // All four bytes are written back in the same R, G, B, A order they were
                        // read.
                        dataPosition[activeNode + index * 4] = red;
                        dataPosition[activeNode + index * 4 + 1] = green;
                        dataPosition[activeNode + index * 4 + 2] = blue;
                        dataPosition[activeNode + index * 4 + 3] = alpha;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour variant for RGBA byte buffers: the colour arrives as a packed ARGB int, but
        /// the destination is written as R, G, B, A bytes.
        /// </summary>
        internal override void AttachAssembly(byte[] dataPosition, int activeNode, int previousVersion, int firstUserData, byte[] syncObjectHeader, int parentLock)
        {
            byte alpha;
            byte red;
            byte green;
            byte blue;

            // The int is unpacked by shifts, so its alpha comes from the top byte even though it
            // is stored last in the destination.
            byte a = (byte) ((firstUserData >> 24) & 0xFF);
            byte r = (byte) ((firstUserData >> 16) & 0xFF);
            byte g = (byte) ((firstUserData >> 8) & 0xFF);
            byte b = (byte) ((firstUserData) & 0xFF);

            for (int index = 0; index < previousVersion; ++index)
            {
                if (syncObjectHeader[parentLock + index] != 0)
                {
                    double tr = ((double) r * syncObjectHeader[parentLock + index] / 65025);
                    double tg = ((double) g * syncObjectHeader[parentLock + index] / 65025);
                    double tb = ((double) b * syncObjectHeader[parentLock + index] / 65025);
                    double ta = ((double) a * syncObjectHeader[parentLock + index] / 65025);

                    if (ta > 0)
                    {
                        // unpack destination
                        red = dataPosition[activeNode + index * 4];
                        green = dataPosition[activeNode + index * 4 + 1];
                        blue = dataPosition[activeNode + index * 4 + 2];
                        alpha = dataPosition[activeNode + index * 4 + 3];

                        double dR = red / 255.0;
                        double dG = green / 255.0;
                        double dB = blue / 255.0;
                        double dA = ((alpha == 0x00) ? 0x01 : alpha) / 255.0;

                        // premultiply
                        byte srcAlpha = a;
                        // As in the packed solid-colour variant, srcAlpha keeps the shared a
                        // unchanged across pixels.
                        if (syncObjectHeader[parentLock + index] < 0xFF)
                            srcAlpha = (byte) ((a * syncObjectHeader[parentLock + index] + 0xFF) >> 8);

                        if ((2 * tr) < ta)
                            dR = dR * (ta + (1 - dR / dA) * (2 * tr - ta)) + (tr * (1 - dA)) + (dR * (1 - ta));
                        else if ((8 * dR) <= dA)
                            dR = dR * (ta + (1 - dR / dA) * (2 * tr - ta) * (3 - (8 * dR) / dA)) + (tr * (1 - dA)) + (dR * (1 - ta));
                        else
                            dR = dR * ta + (Math.Sqrt(dR / dA) * dA - dR) * (2 * tr - ta) + (tr * (1 - dA)) + (dR * (1 - ta));

                        if ((2 * tg) < ta)
                            dG = dG * (ta + (1 - dG / dA) * (2 * tg - ta)) + (tg * (1 - dA)) + (dG * (1 - ta));
                        else if ((8 * dG) <= dA)
                            dG = dG * (ta + (1 - dG / dA) * (2 * tg - ta) * (3 - (8 * dG) / dA)) + (tg * (1 - dA)) + (dG * (1 - ta));
                        else
                            dG = dG * ta + (Math.Sqrt(dG / dA) * dA - dG) * (2 * tg - ta) + (tg * (1 - dA)) + (dG * (1 - ta));

                        if ((2 * tb) < ta)
                            dB = dB * (ta + (1 - dB / dA) * (2 * tb - ta)) + (tb * (1 - dA)) + (dB * (1 - ta));
                        else if ((8 * dB) <= dA)
                            dB = dB * (ta + (1 - dB / dA) * (2 * tb - ta) * (3 - (8 * dB) / dA)) + (tb * (1 - dA)) + (dB * (1 - ta));
                        else
                            dB = dB * ta + (Math.Sqrt(dB / dA) * dA - dB) * (2 * tb - ta) + (tb * (1 - dA)) + (dB * (1 - ta));

                        blue = (byte) (dB * 255 + 0.5);
                        green = (byte) (dG * 255 + 0.5);
                        red = (byte) (dR * 255 + 0.5);
                        // The destination alpha is combined with the coverage-scaled colour alpha
                        // before being stored in the fourth byte.
                        alpha = (byte) (srcAlpha + alpha - ((srcAlpha * alpha + 0xFF) >> 8));

                        // The destination offset advances by four bytes per pixel, while the
                        // coverage array advances by one.
                        dataPosition[activeNode + index * 4] = red;
                        dataPosition[activeNode + index * 4 + 1] = green;
                        dataPosition[activeNode + index * 4 + 2] = blue;
                        dataPosition[activeNode + index * 4 + 3] = alpha;
                    }
                }
            }
        }

        /// <summary>
        /// RGBA source bytes onto an RGB destination: the source uses four bytes per pixel and the
        /// destination three, and no alpha is stored on the destination side.
        /// </summary>
        internal override void BatchBuildTemplate(byte[] dataPosition, int activeNode, int previousVersion, byte[] firstUserData, int syncObjectHeader, byte[] parentLock, int queryCache)
        {
            for (int index = 0; index < previousVersion; ++index)
            {
                if (parentLock[queryCache + index] != 0)
                {
                    byte alpha;
                    byte red;
                    byte green;
                    byte blue;

                    // The source quad is read in R, G, B, A order at index*4, while the
                    // destination is addressed at index*3.
                    byte r = firstUserData[syncObjectHeader + index * 4];
                    byte g = firstUserData[syncObjectHeader + index * 4 + 1];
                    byte b = firstUserData[syncObjectHeader + index * 4 + 2];
                    byte a = firstUserData[syncObjectHeader + index * 4 + 3];

                    double tr = (double) r * parentLock[queryCache + index] / 65025;
                    double tg = (double) g * parentLock[queryCache + index] / 65025;
                    double tb = (double) b * parentLock[queryCache + index] / 65025;
                    double ta = (double) a * parentLock[queryCache + index] / 65025;

                    if (ta > 0)
                    {
                        // unpack destination
                        red = dataPosition[activeNode + index * 3];
                        green = dataPosition[activeNode + index * 3 + 1];
                        blue = dataPosition[activeNode + index * 3 + 2];
                        // With no stored alpha, the destination is treated as opaque, so dA
                        // becomes 1.
                        alpha = 0xFF;

                        double dR = red / 255.0;
                        double dG = green / 255.0;
                        double dB = blue / 255.0;
                        // With dA equal to 1, the (1 - dA) terms vanish and dR/dA is just dR. Only
                        // the curve and the (1 - ta) passthrough shape the result.
                        double dA = ((alpha == 0x00) ? 0x01 : alpha) / 255.0;

                        // premultiply
                        if (parentLock[queryCache + index] < 0xFF)
                            a = (byte) ((a * parentLock[queryCache + index] + 0xFF) >> 8);

                        // These are the same three branches as in the other overloads; for
                        // example, tr=ta=1 and dR=0.25 still give 0.5.
                        if ((2 * tr) < ta)
                            dR = dR * (ta + (1 - dR / dA) * (2 * tr - ta)) + (tr * (1 - dA)) + (dR * (1 - ta));
                        else if ((8 * dR) <= dA)
                            dR = dR * (ta + (1 - dR / dA) * (2 * tr - ta) * (3 - (8 * dR) / dA)) + (tr * (1 - dA)) + (dR * (1 - ta));
                        else
                            dR = dR * ta + (Math.Sqrt(dR / dA) * dA - dR) * (2 * tr - ta) + (tr * (1 - dA)) + (dR * (1 - ta));

                        if ((2 * tg) < ta)
                            dG = dG * (ta + (1 - dG / dA) * (2 * tg - ta)) + (tg * (1 - dA)) + (dG * (1 - ta));
                        else if ((8 * dG) <= dA)
                            dG = dG * (ta + (1 - dG / dA) * (2 * tg - ta) * (3 - (8 * dG) / dA)) + (tg * (1 - dA)) + (dG * (1 - ta));
                        else
                            dG = dG * ta + (Math.Sqrt(dG / dA) * dA - dG) * (2 * tg - ta) + (tg * (1 - dA)) + (dG * (1 - ta));

                        if ((2 * tb) < ta)
                            dB = dB * (ta + (1 - dB / dA) * (2 * tb - ta)) + (tb * (1 - dA)) + (dB * (1 - ta));
                        else if ((8 * dB) <= dA)
                            dB = dB * (ta + (1 - dB / dA) * (2 * tb - ta) * (3 - (8 * dB) / dA)) + (tb * (1 - dA)) + (dB * (1 - ta));
                        else
                            dB = dB * ta + (Math.Sqrt(dB / dA) * dA - dB) * (2 * tb - ta) + (tb * (1 - dA)) + (dB * (1 - ta));

                        // Only the three colour bytes are rounded, because the destination has no
                        // alpha byte to update.
                        blue = (byte) (dB * 255 + 0.5);
                        green = (byte) (dG * 255 + 0.5);
                        red = (byte) (dR * 255 + 0.5);

                        // The write-back uses the three-byte stride, so neighbouring pixels in the
                        // RGB buffer are left untouched.
                        dataPosition[activeNode + index * 3] = red;
                        dataPosition[activeNode + index * 3 + 1] = green;
                        dataPosition[activeNode + index * 3 + 2] = blue;
                    }
                }
            }
        }
    }
}
