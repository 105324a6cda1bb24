/*
 * Blends a run of source pixels, or one packed colour, into a destination buffer in place, one
 * coverage byte per pixel, with a rule that brightens the destination by the source. Coverage
 * scales only the source alpha, and pixels with zero coverage or zero scaled alpha are skipped.
 * When cr*sa + r*ca reaches ca*sa the channel saturates to that product. Otherwise the destination
 * term is divided by 255 minus the source colour-to-alpha ratio, and both cases add the uncovered
 * part of each colour. Overloads differ only in pixel layout: packed ints, R,G,B,A bytes, opaque
 * R,G,B bytes, or one grey byte.
 */
using System.Windows;

using w = System.Windows;
using sw = System.Windows;
using swm3d = System.Windows.Media.Media3D;

namespace SeldaZo
{
    /// <summary>
    /// Same entry points and buffer layouts as AssemblyContext, but with the division-based rule.
    /// In every method the ca != 0 test also keeps (c &lt;&lt; 8) / ca from dividing by zero.
    /// </summary>
    internal class SolutionResolver : MethodList
    {
        public SolutionResolver() : base()
        {
        }

        /// <summary>
        /// Packed ARGB ints in and out. The source is one int per pixel from activeVersion, and
        /// coverage is one byte per pixel from keywordsPosition.
        /// </summary>
        internal override void EditEmulator(int[] urlList, int colorHeader, int propStoreAvailable, int[] nodeCount, int activeVersion, byte[] keywordsCache, int keywordsPosition)
        {
            byte sa;
            byte r;
            byte g;
            byte b;
            byte ca;
            byte cr;
            byte cg;
            byte cb;

            for (int i = 0; i < propStoreAvailable; i++)
            {
                if (keywordsCache[keywordsPosition + i] != 0)
                {
                    ca = (byte)((nodeCount[activeVersion + i] >> 24) & 0xff);
                    cr = (byte)((nodeCount[activeVersion + i] >> 16) & 0xff);
                    cg = (byte)((nodeCount[activeVersion + i] >> 8) & 0xff);
                    cb = (byte)((nodeCount[activeVersion + i]) & 0xff);
                    // Unlike AssemblyContext, coverage scales only ca here; cr, cg and cb keep
                    // their full values. With ca = 200 and coverage 128, ca becomes (25600 + 255)
                    // >> 8 = 100.
                    if (keywordsCache[keywordsPosition + i] < 255)
                    {
                        ca = (byte)((ca * keywordsCache[keywordsPosition + i] + 255) >> 8);
                    }
                    // A zero ca would add nothing, and the else branch below divides by ca, so
                    // this test guards both.
                    if (ca != 0)
                    {
                        sa = (byte)((urlList[colorHeader + i] >> 24) & 0xff);
                        r = (byte)((urlList[colorHeader + i] >> 16) & 0xff);
                        g = (byte)((urlList[colorHeader + i] >> 8) & 0xff);
                        b = (byte)((urlList[colorHeader + i]) & 0xff);

                        // rsa and cca are the uncovered parts of destination and source, as in
                        // AssemblyContext.
                        byte rsa = (byte)(255 - sa);
                        byte cca = (byte)(255 - ca);
                        // a2, a1, a0 are the destination channels weighted by source alpha; b0,
                        // b1, b2 are the source channels weighted by destination alpha; b3 is the
                        // product of the two alphas that the test compares against.
                        int a2 = r * ca;
                        int a1 = g * ca;
                        int a0 = b * ca;
                        int b0 = cr * sa;
                        int b1 = cg * sa;
                        int b2 = cb * sa;
                        int b3 = ca * sa;

                        // If cr*sa + r*ca >= ca*sa the channel saturates to (ca*sa + cr*rsa +
                        // r*cca + 255) >> 8, since + binds tighter than >>. Otherwise r*ca is
                        // divided by 255 - (cr << 8) / ca, and the rounded uncovered terms are
                        // added. Opaque example, cr = r = 100: 51000 < 65025, so (cr << 8) / ca =
                        // 100 and 25500 / 155 = 164, giving 164. With cr = 200 the sum 76500
                        // passes 65025, and the channel becomes (65025 + 255) >> 8 = 255.
                        r = (byte)(((b0 + a2) >= b3) ? b3 + cr * rsa + r * cca + 255 >> 8 : (a2 / (255 - ((cr << 8) / ca))) + (cr * rsa + r * cca + 255 >> 8));
                        // The else branch runs only when cr*sa + r*ca < ca*sa. That needs sa > 0
                        // and cr < ca, so (cr << 8) / ca is at most 254 and the divisor is at
                        // least 1.
                        g = (byte)(((b1 + a1) >= b3) ? b3 + cg * rsa + g * cca + 255 >> 8 : (a1 / (255 - ((cg << 8) / ca))) + (cg * rsa + g * cca + 255 >> 8));
                        b = (byte)(((b2 + a0) >= b3) ? b3 + cb * rsa + b * cca + 255 >> 8 : (a0 / (255 - ((cb << 8) / ca))) + (cb * rsa + b * cca + 255 >> 8));
                        // Alpha union uses the coverage-scaled ca, so partial coverage lowers the
                        // result alpha but not the colour inputs.
                        sa = (byte)(ca + sa - ((ca * sa + 255) >> 8));

                        // Repacked as ARGB in the same bit positions it was read from.
                        urlList[colorHeader + i] = (sa << 24) + (r << 16) + (g << 8) + b;
                    }
                }
            }
        }

        /// <summary>
        /// One packed ARGB colour, nodeCount, for every pixel, with coverage in activeVersion from
        /// index keywordsCache. The colour is unpacked per pixel because the coverage step
        /// overwrites ca.
        /// </summary>
        internal override void EditEmulator(int[] urlList, int colorHeader, int propStoreAvailable, int nodeCount, byte[] activeVersion, int keywordsCache)
        {
            byte sa;
            byte r;
            byte g;
            byte b;
            byte ca;
            byte cr;
            byte cg;
            byte cb;

            for (int i = 0; i < propStoreAvailable; i++)
            {
                if (activeVersion[keywordsCache + i] != 0)
                {
                    ca = (byte)((nodeCount >> 24) & 0xff);
                    cr = (byte)((nodeCount >> 16) & 0xff);
                    cg = (byte)((nodeCount >> 8) & 0xff);
                    cb = (byte)((nodeCount) & 0xff);
                    if (activeVersion[keywordsCache + i] < 255)
                    {
                        ca = (byte)((ca * activeVersion[keywordsCache + i] + 255) >> 8);
                    }
                    if (ca != 0)
                    {
                        sa = (byte)((urlList[colorHeader + i] >> 24) & 0xff);
                        r = (byte)((urlList[colorHeader + i] >> 16) & 0xff);
                        g = (byte)((urlList[colorHeader + i] >> 8) & 0xff);
                        b = (byte)((urlList[colorHeader + i]) & 0xff);

                        byte rsa = (byte)(255 - sa);
                        byte cca = (byte)(255 - ca);
                        int a2 = r * ca;
                        int a1 = g * ca;
                        int a0 = b * ca;
                        int b0 = cr * sa;
                        int b1 = cg * sa;
                        int b2 = cb * sa;
                        int b3 = ca * sa;

                        r = (byte)(((b0 + a2) >= b3) ? b3 + cr * rsa + r * cca + 255 >> 8 : (a2 / (255 - ((cr << 8) / ca))) + (cr * rsa + r * cca + 255 >> 8));
                        g = (byte)(((b1 + a1) >= b3) ? b3 + cg * rsa + g * cca + 255 >> 8 : (a1 / (255 - ((cg << 8) / ca))) + (cg * rsa + g * cca + 255 >> 8));
                        b = (byte)(((b2 + a0) >= b3) ? b3 + cb * rsa + b * cca + 255 >> 8 : (a0 / (255 - ((cb << 8) / ca))) + (cb * rsa + b * cca + 255 >> 8));
                        sa = (byte)(ca + sa - ((ca * sa + 255) >> 8));

                        urlList[colorHeader + i] = (sa << 24) + (r << 16) + (g << 8) + b;
                    }
                }
            }
        }

        /// <summary>
        /// Four bytes per pixel in R, G, B, A order in both buffers, at offset + 4 * i; coverage is
        /// one byte per pixel.
        /// </summary>
        internal override void EditEmulator(byte[] urlList, int colorHeader, int propStoreAvailable, byte[] nodeCount, int activeVersion, byte[] keywordsCache, int keywordsPosition)
        {
            byte sa;
            byte r;
            byte g;
            byte b;
            byte ca;
            byte cr;
            byte cg;
            byte cb;

            for (int i = 0; i < propStoreAvailable; i++)
            {
                if (keywordsCache[keywordsPosition + i] != 0)
                {
                    cr = nodeCount[activeVersion + (4 * i)];
                    cg = nodeCount[activeVersion + (4 * i) + 1];
                    cb = nodeCount[activeVersion + (4 * i) + 2];
                    ca = nodeCount[activeVersion + (4 * i) + 3];
                    if (keywordsCache[keywordsPosition + i] < 255)
                    {
                        ca = (byte)((ca * keywordsCache[keywordsPosition + i] + 255) >> 8);
                    }
                    if (ca != 0)
                    {
                        // Destination alpha is byte 3 and feeds rsa and the b* weights below.
                        r = urlList[colorHeader + (4 * i)];
                        g = urlList[colorHeader + (4 * i) + 1];
                        b = urlList[colorHeader + (4 * i) + 2];
                        sa = urlList[colorHeader + (4 * i) + 3];

                        byte rsa = (byte)(255 - sa);
                        byte cca = (byte)(255 - ca);
                        int a2 = r * ca;
                        int a1 = g * ca;
                        int a0 = b * ca;
                        int b0 = cr * sa;
                        int b1 = cg * sa;
                        int b2 = cb * sa;
                        int b3 = ca * sa;

                        // Same saturate-or-divide choice as the packed overloads, applied to byte
                        // channels.
                        r = (byte)(((b0 + a2) >= b3) ? b3 + cr * rsa + r * cca + 255 >> 8 : (a2 / (255 - ((cr << 8) / ca))) + (cr * rsa + r * cca + 255 >> 8));
                        g = (byte)(((b1 + a1) >= b3) ? b3 + cg * rsa + g * cca + 255 >> 8 : (a1 / (255 - ((cg << 8) / ca))) + (cg * rsa + g * cca + 255 >> 8));
                        b = (byte)(((b2 + a0) >= b3) ? b3 + cb * rsa + b * cca + 255 >> 8 : (a0 / (255 - ((cb << 8) / ca))) + (cb * rsa + b * cca + 255 >> 8));
                        sa = (byte)(ca + sa - ((ca * sa + 255) >> 8));

                        urlList[colorHeader + (4 * i)] = r;
                        urlList[colorHeader + (4 * i) + 1] = g;
                        urlList[colorHeader + (4 * i) + 2] = b;
                        urlList[colorHeader + (4 * i) + 3] = sa;
                    }
                }
            }
        }

        /// <summary>
        /// One packed ARGB colour into a four-byte R, G, B, A destination, matching channels by
        /// meaning.
        /// </summary>
        internal override void EditEmulator(byte[] urlList, int colorHeader, int propStoreAvailable, int nodeCount, byte[] activeVersion, int keywordsCache)
        {
            byte sa;
            byte r;
            byte g;
            byte b;
            byte ca;
            byte cr;
            byte cg;
            byte cb;

            for (int i = 0; i < propStoreAvailable; i++)
            {
                if (activeVersion[keywordsCache + i] != 0)
                {
                    ca = (byte)((nodeCount >> 24) & 0xff);
                    cr = (byte)((nodeCount >> 16) & 0xff);
                    cg = (byte)((nodeCount >> 8) & 0xff);
                    cb = (byte)((nodeCount) & 0xff);
                    if (activeVersion[keywordsCache + i] < 255)
                    {
                        ca = (byte)((ca * activeVersion[keywordsCache + i] + 255) >> 8);
                    }
                    if (ca != 0)
                    {
                        r = urlList[colorHeader + (4 * i)];
                        g = urlList[colorHeader + (4 * i) + 1];
                        b = urlList[colorHeader + (4 * i) + 2];
                        sa = urlList[colorHeader + (4 * i) + 3];

                        byte rsa = (byte)(255 - sa);
                        byte cca = (byte)(255 - ca);
                        int a2 = r * ca;
                        int a1 = g * ca;
                        int a0 = b * ca;
                        int b0 = cr * sa;
                        int b1 = cg * sa;
                        int b2 = cb * sa;
                        int b3 = ca * sa;

                        r = (byte)(((b0 + a2) >= b3) ? b3 + cr * rsa + r * cca + 255 >> 8 : (a2 / (255 - ((cr << 8) / ca))) + (cr * rsa + r * cca + 255 >> 8));
                        g = (byte)(((b1 + a1) >= b3) ? b3 + cg * rsa + g * cca + 255 >> 8 : (a1 / (255 - ((cg << 8) / ca))) + (cg * rsa + g * cca + 255 >> 8));
                        b = (byte)(((b2 + a0) >= b3) ? b3 + cb * rsa + b * cca + 255 >> 8 : (a0 / (255 - ((cb << 8) / ca))) + (cb * rsa + b * cca + 255 >> 8));
                        sa = (byte)(ca + sa - ((ca * sa + 255) >> 8));

                        urlList[colorHeader + (4 * i)] = r;
                        urlList[colorHeader + (4 * i) + 1] = g;
                        urlList[colorHeader + (4 * i) + 2] = b;
                        urlList[colorHeader + (4 * i) + 3] = sa;
                    }
                }
            }
        }

        /// <summary>
        /// Three-byte R, G, B destination treated as opaque. sa is fixed at 255, so rsa is 0, b3 is
        /// 255 * ca, and no destination alpha is stored.
        /// </summary>
        internal override void ConnectOptions(byte[] urlList, int colorHeader, int propStoreAvailable, byte[] nodeCount, int activeVersion, byte[] keywordsCache, int keywordsPosition)
        {
            byte sa = 255;
            byte cr;
            byte cg;
            byte cb;
            byte ca;

            for (int i = 0; i < propStoreAvailable; i++)
            {
                if (keywordsCache[keywordsPosition + i] != 0)
                {
                    cr = nodeCount[activeVersion + (4 * i)];
                    cg = nodeCount[activeVersion + (4 * i) + 1];
                    cb = nodeCount[activeVersion + (4 * i) + 2];
                    ca = nodeCount[activeVersion + (4 * i) + 3];
                    if (keywordsCache[keywordsPosition + i] < 255)
                    {
                        ca = (byte)((ca * keywordsCache[keywordsPosition + i] + 255) >> 8);
                    }
                    if (ca != 0)
                    {
                        // Pixel i of the destination starts at colorHeader + 3 * i, while the
                        // source steps by four bytes.
                        byte r = urlList[colorHeader + (3 * i)];
                        byte g = urlList[colorHeader + (3 * i) + 1];
                        byte b = urlList[colorHeader + (3 * i) + 2];

                        byte rsa = (byte)(255 - sa);
                        byte cca = (byte)(255 - ca);
                        int a2 = r * ca;
                        int a1 = g * ca;
                        int a0 = b * ca;
                        int b0 = cr * sa;
                        int b1 = cg * sa;
                        int b2 = cb * sa;
                        int b3 = ca * sa;

                        // With sa = 255 the test is cr*255 + r*ca >= ca*255. Example with ca =
                        // 255, cr = 50, r = 100: 12750 + 25500 = 38250 < 65025, so (50 << 8) / 255
                        // = 50 and 25500 / 205 = 124. Adding (0 + 0 + 255) >> 8 = 0 gives 124.
                        r = (byte)(((b0 + a2) >= b3) ? b3 + cr * rsa + r * cca + 255 >> 8 : (a2 / (255 - ((cr << 8) / ca))) + (cr * rsa + r * cca + 255 >> 8));
                        g = (byte)(((b1 + a1) >= b3) ? b3 + cg * rsa + g * cca + 255 >> 8 : (a1 / (255 - ((cg << 8) / ca))) + (cg * rsa + g * cca + 255 >> 8));
                        b = (byte)(((b2 + a0) >= b3) ? b3 + cb * rsa + b * cca + 255 >> 8 : (a0 / (255 - ((cb << 8) / ca))) + (cb * rsa + b * cca + 255 >> 8));

                        urlList[colorHeader + (3 * i)] = r;
                        urlList[colorHeader + (3 * i) + 1] = g;
                        urlList[colorHeader + (3 * i) + 2] = b;
                    }
                }
            }
        }

        /// <summary>
        /// One packed colour into the three-byte opaque destination; only ca is scaled by coverage.
        /// </summary>
        internal override void ConnectOptions(byte[] urlList, int colorHeader, int propStoreAvailable, int nodeCount, byte[] activeVersion, int keywordsCache)
        {
            byte sa = 255;
            byte cr;
            byte cg;
            byte cb;
            byte ca;

            for (int i = 0; i < propStoreAvailable; i++)
            {
                if (activeVersion[keywordsCache + i] != 0)
                {
                    ca = (byte)((nodeCount >> 24) & 0xff);
                    cr = (byte)((nodeCount >> 16) & 0xff);
                    cg = (byte)((nodeCount >> 8) & 0xff);
                    cb = (byte)((nodeCount) & 0xff);
                    if (activeVersion[keywordsCache + i] < 255)
                    {
                        ca = (byte)((ca * activeVersion[keywordsCache + i] + 255) >> 8);
                    }
                    if (ca != 0)
                    {
                        byte r = urlList[colorHeader + (3 * i)];
                        byte g = urlList[colorHeader + (3 * i) + 1];
                        byte b = urlList[colorHeader + (3 * i) + 2];

                        byte rsa = (byte)(255 - sa);
                        byte cca = (byte)(255 - ca);
                        int a2 = r * ca;
                        int a1 = g * ca;
                        int a0 = b * ca;
                        int b0 = cr * sa;
                        int b1 = cg * sa;
                        int b2 = cb * sa;
                        int b3 = ca * sa;

                        r = (byte)(((b0 + a2) >= b3) ? b3 + cr * rsa + r * cca + 255 >> 8 : (a2 / (255 - ((cr << 8) / ca))) + (cr * rsa + r * cca + 255 >> 8));
                        g = (byte)(((b1 + a1) >= b3) ? b3 + cg * rsa + g * cca + 255 >> 8 : (a1 / (255 - ((cg << 8) / ca))) + (cg * rsa + g * cca + 255 >> 8));
                        b = (byte)(((b2 + a0) >= b3) ? b3 + cb * rsa + b * cca + 255 >> 8 : (a0 / (255 - ((cb << 8) / ca))) + (cb * rsa + b * cca + 255 >> 8));

                        urlList[colorHeader + (3 * i)] = r;
                        urlList[colorHeader + (3 * i) + 1] = g;
                        urlList[colorHeader + (3 * i) + 2] = b;
                    }
                }
            }
        }

        /// <summary>
        /// Grey destination, one byte per pixel; the source is two bytes per pixel, grey then
        /// alpha. The locals a, b and d play the roles of a2, b0 and b3 in the colour overloads.
        /// </summary>
        internal override void TestPartition(byte[] urlList, int colorHeader, int propStoreAvailable, byte[] nodeCount, int activeVersion, byte[] keywordsCache, int keywordsPosition)
        {
            byte sa = 255;
            byte ca;
            byte cb;

            for (int i = 0; i < propStoreAvailable; i++)
            {
                if (keywordsCache[keywordsPosition + i] != 0)
                {
                    cb = nodeCount[activeVersion + (2 * i)];
                    ca = nodeCount[activeVersion + (2 * i) + 1];
                    if (keywordsCache[keywordsPosition + i] < 255)
                    {
                        ca = (byte)((ca * keywordsCache[keywordsPosition + i] + 255) >> 8);
                    }
                    if (ca != 0)
                    {
                        // The single grey byte is both read and rewritten at colorHeader + i.
                        byte r = urlList[colorHeader + i];

                        byte rsa = (byte)(255 - sa);
                        byte cca = (byte)(255 - ca);
                        int a = r * ca;
                        int b = cb * sa;
                        int d = ca * sa;

                        // Same saturate-or-divide choice on the one grey channel, with sa = 255
                        // making rsa 0.
                        r = (byte)(((b + a) >= d) ? d + cb * rsa + r * cca + 255 >> 8 : (a / (255 - ((cb << 8) / ca))) + (cb * rsa + r * cca + 255 >> 8));
                        urlList[colorHeader + i] = r;
                    }
                }
            }
        }

        /// <summary>
        /// Grey blend with one packed colour: alpha from bits 8-15 of nodeCount and grey from bits
        /// 0-7; coverage scales only the alpha.
        /// </summary>
        internal override void TestPartition(byte[] urlList, int colorHeader, int propStoreAvailable, int nodeCount, byte[] activeVersion, int keywordsCache)
        {
            byte sa = 255;
            byte ca;
            byte cb;

            for (int i = 0; i < propStoreAvailable; i++)
            {
                if (activeVersion[keywordsCache + i] != 0)
                {
                    // Re-read for every pixel because the coverage step overwrites ca.
                    ca = (byte)((nodeCount >> 8) & 0xff);
                    cb = (byte)((nodeCount) & 0xff);
                    if (activeVersion[keywordsCache + i] < 255)
                    {
                        ca = (byte)((ca * activeVersion[keywordsCache + i] + 255) >> 8);
                    }
                    if (ca != 0)
                    {
                        byte r = urlList[colorHeader + i];

                        byte rsa = (byte)(255 - sa);
                        byte cca = (byte)(255 - ca);
                        int a = r * ca;
                        int b = cb * sa;
                        int d = ca * sa;

                        r = (byte)(((b + a) >= d) ? d + cb * rsa + r * cca + 255 >> 8 : (a / (255 - ((cb << 8) / ca))) + (cb * rsa + r * cca + 255 >> 8));
                        urlList[colorHeader + i] = r;
                    }
                }
            }
        }
    }
}
