/*
 * Blends a run of source pixels, or one packed colour, into a destination buffer in place, one
 * coverage byte per pixel. Each overload reads the source colour and scales every channel by that
 * pixel's coverage. It skips the pixel when coverage or the scaled alpha is zero. Otherwise, per
 * channel, it keeps the smaller of the source weighted by destination alpha and the destination
 * weighted by source alpha, then adds the uncovered part of each colour. The overloads differ only
 * in pixel layout: packed 32-bit ints, R,G,B,A bytes, opaque R,G,B bytes, or one grey byte.
 */
using System;
using System.Windows;

using w = System.Windows;
using sw = System.Windows;
using swm3d = System.Windows.Media.Media3D;

namespace SeldaZo
{
    /// <summary>
    /// Overrides the MethodList blend entry points with the minimum-of-products rule. Each method
    /// writes only to urlList, and only at pixels whose coverage and scaled source alpha are both
    /// non-zero.
    /// </summary>
    internal class AssemblyContext : MethodList
    {
        public AssemblyContext() : base()
        {
        }

        /// <summary>
        /// Packed-int to packed-int blend. nodeCount holds one source pixel per destination pixel
        /// from activeVersion on. keywordsCache holds one coverage byte per pixel from
        /// keywordsPosition on. propStoreAvailable pixels of urlList are processed from colorHeader
        /// on. Each int keeps alpha in bits 24-31, red in 16-23, green in 8-15 and blue in 0-7.
        /// </summary>
        internal override void EditEmulator(int[] urlList, int colorHeader, int propStoreAvailable, int[] nodeCount, int activeVersion, byte[] keywordsCache, int keywordsPosition)
        {
            // sa, r, g, b hold the destination pixel and ca, cr, cg, cb the source; the products
            // below are formed in int and cast back to byte only after the shift.
            byte sa;
            byte r;
            byte g;
            byte b;
            byte ca;
            byte cr;
            byte cg;
            byte cb;

            // A propStoreAvailable of zero or less leaves urlList untouched; every array must hold
            // propStoreAvailable entries past its offset or the indexing throws.
            for (int i = 0; i < propStoreAvailable; i++)
            {
                // Zero coverage leaves the destination pixel exactly as it was, and the source is
                // not even read.
                if (keywordsCache[keywordsPosition + i] != 0)
                {
                    ca = (byte)((nodeCount[activeVersion + i] >> 24) & 0xff);
                    cr = (byte)((nodeCount[activeVersion + i] >> 16) & 0xff);
                    cg = (byte)((nodeCount[activeVersion + i] >> 8) & 0xff);
                    cb = (byte)((nodeCount[activeVersion + i]) & 0xff);
                    // Full coverage (255) keeps the source as read; any other coverage turns each
                    // channel c into (c * coverage + 255) >> 8. For c = 200 and coverage 128 that
                    // is (25600 + 255) >> 8 = 100, about half.
                    if (keywordsCache[keywordsPosition + i] < 255)
                    {
                        cr = (byte)((cr * keywordsCache[keywordsPosition + i] + 255) >> 8);
                        cg = (byte)((cg * keywordsCache[keywordsPosition + i] + 255) >> 8);
                        cb = (byte)((cb * keywordsCache[keywordsPosition + i] + 255) >> 8);
                        ca = (byte)((ca * keywordsCache[keywordsPosition + i] + 255) >> 8);
                    }
                    // A source alpha that scales down to zero would add nothing, so the
                    // destination is neither read nor written.
                    if (ca != 0)
                    {
                        // The destination is unpacked with the same bit layout as the source, so
                        // the channels pair up by name.
                        sa = (byte)((urlList[colorHeader + i] >> 24) & 0xff);
                        r = (byte)((urlList[colorHeader + i] >> 16) & 0xff);
                        g = (byte)((urlList[colorHeader + i] >> 8) & 0xff);
                        b = (byte)((urlList[colorHeader + i]) & 0xff);
                        // rsa and cca are the parts not covered by the destination and by the
                        // source; they let the other colour show through where one of the two is
                        // transparent.
                        byte rsa = (byte)(255 - sa);
                        byte cca = (byte)(255 - ca);

                        // Each channel is (min(cr*sa, r*ca) + cr*(255-sa) + r*(255-ca) + 255) >>
                        // 8, where the added 255 rounds the division by 256 upward. With both
                        // alphas 255, cr = 100 and r = 200: min(25500, 51000) = 25500, the other
                        // terms are 0, and (25500 + 255) >> 8 = 100, the darker of the two.
                        r = (byte)((Math.Min(cr * sa, r * ca) + ((cr * rsa) + (r * cca) + 255)) >> 8);
                        g = (byte)((Math.Min(cg * sa, g * ca) + ((cg * rsa) + (g * cca) + 255)) >> 8);
                        b = (byte)((Math.Min(cb * sa, b * ca) + ((cb * rsa) + (b * cca) + 255)) >> 8);
                        // Result alpha is the union ca + sa - ca*sa/255. For ca = sa = 128 it is
                        // 256 - ((16384 + 255) >> 8) = 256 - 64 = 192.
                        sa = (byte)(ca + sa - ((ca * sa + 255) >> 8));
                        // Repacks in the bit layout it was read from; an alpha of 128 or more
                        // lands in the sign bit, which only changes how the int prints, not its
                        // bits.
                        urlList[colorHeader + i] = (sa << 24) + (r << 16) + (g << 8) + b;
                    }
                }
            }
        }

        /// <summary>
        /// Same blend with one packed ARGB colour, nodeCount, for every pixel; here activeVersion
        /// is the coverage array and keywordsCache its start index.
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
                    // The constant colour is unpacked again for every pixel because the coverage
                    // step below overwrites these locals in place.
                    ca = (byte)((nodeCount >> 24) & 0xff);
                    cr = (byte)((nodeCount >> 16) & 0xff);
                    cg = (byte)((nodeCount >> 8) & 0xff);
                    cb = (byte)((nodeCount) & 0xff);
                    if (activeVersion[keywordsCache + i] < 255)
                    {
                        cr = (byte)((cr * activeVersion[keywordsCache + i] + 255) >> 8);
                        cg = (byte)((cg * activeVersion[keywordsCache + i] + 255) >> 8);
                        cb = (byte)((cb * activeVersion[keywordsCache + i] + 255) >> 8);
                        ca = (byte)((ca * activeVersion[keywordsCache + i] + 255) >> 8);
                    }
                    if (ca != 0)
                    {
                        // Destination and result stay in the packed ARGB layout, as in the
                        // per-pixel overload above.
                        sa = (byte)((urlList[colorHeader + i] >> 24) & 0xff);
                        r = (byte)((urlList[colorHeader + i] >> 16) & 0xff);
                        g = (byte)((urlList[colorHeader + i] >> 8) & 0xff);
                        b = (byte)((urlList[colorHeader + i]) & 0xff);
                        byte rsa = (byte)(255 - sa);
                        byte cca = (byte)(255 - ca);
                        r = (byte)((Math.Min(cr * sa, r * ca) + (cr * rsa + r * cca + 255)) >> 8);
                        g = (byte)((Math.Min(cg * sa, g * ca) + (cg * rsa + g * cca + 255)) >> 8);
                        b = (byte)((Math.Min(cb * sa, b * ca) + (cb * rsa + b * cca + 255)) >> 8);
                        sa = (byte)(ca + sa - ((ca * sa + 255) >> 8));
                        urlList[colorHeader + i] = (sa << 24) + (r << 16) + (g << 8) + b;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-array blend with four bytes per pixel in R, G, B, A order. Pixel i starts at offset
        /// + 4 * i in both urlList and nodeCount, while coverage stays at one byte per pixel.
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
                    // Byte 3 of each source pixel is alpha; the colour bytes come first.
                    cr = nodeCount[activeVersion + (4 * i)];
                    cg = nodeCount[activeVersion + (4 * i) + 1];
                    cb = nodeCount[activeVersion + (4 * i) + 2];
                    ca = nodeCount[activeVersion + (4 * i) + 3];
                    if (keywordsCache[keywordsPosition + i] < 255)
                    {
                        cr = (byte)((cr * keywordsCache[keywordsPosition + i] + 255) >> 8);
                        cg = (byte)((cg * keywordsCache[keywordsPosition + i] + 255) >> 8);
                        cb = (byte)((cb * keywordsCache[keywordsPosition + i] + 255) >> 8);
                        ca = (byte)((ca * keywordsCache[keywordsPosition + i] + 255) >> 8);
                    }
                    if (ca != 0)
                    {
                        // The destination is read in the same R, G, B, A order, so its alpha sits
                        // at byte 3.
                        r = urlList[colorHeader + (4 * i)];
                        g = urlList[colorHeader + (4 * i) + 1];
                        b = urlList[colorHeader + (4 * i) + 2];
                        sa = urlList[colorHeader + (4 * i) + 3];
                        byte rsa = (byte)(255 - sa);
                        byte cca = (byte)(255 - ca);
                        r = (byte)((Math.Min(cr * sa, r * ca) + (cr * rsa + r * cca + 255)) >> 8);
                        g = (byte)((Math.Min(cg * sa, g * ca) + (cg * rsa + g * cca + 255)) >> 8);
                        b = (byte)((Math.Min(cb * sa, b * ca) + (cb * rsa + b * cca + 255)) >> 8);
                        sa = (byte)(ca + sa - ((ca * sa + 255) >> 8));
                        // The four results go back to the bytes they were read from, alpha last at
                        // byte 3.
                        urlList[colorHeader + (4 * i)] = r;
                        urlList[colorHeader + (4 * i) + 1] = g;
                        urlList[colorHeader + (4 * i) + 2] = b;
                        urlList[colorHeader + (4 * i) + 3] = sa;
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte R, G, B, A destination with one packed colour. nodeCount is read as ARGB bits
        /// while the destination is read as R, G, B, A bytes, so channels are matched by meaning,
        /// not by position.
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
                    // Unpacked per pixel for the same reason as in the packed-int constant
                    // overload: coverage scaling overwrites these locals.
                    ca = (byte)((nodeCount >> 24) & 0xff);
                    cr = (byte)((nodeCount >> 16) & 0xff);
                    cg = (byte)((nodeCount >> 8) & 0xff);
                    cb = (byte)((nodeCount) & 0xff);
                    if (activeVersion[keywordsCache + i] < 255)
                    {
                        cr = (byte)((cr * activeVersion[keywordsCache + i] + 255) >> 8);
                        cg = (byte)((cg * activeVersion[keywordsCache + i] + 255) >> 8);
                        cb = (byte)((cb * activeVersion[keywordsCache + i] + 255) >> 8);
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

                        r = (byte)((Math.Min(cr * sa, r * ca) + ((cr * rsa) + (r * cca) + 255)) >> 8);
                        g = (byte)((Math.Min(cg * sa, g * ca) + ((cg * rsa) + (g * cca) + 255)) >> 8);
                        b = (byte)((Math.Min(cb * sa, b * ca) + ((cb * rsa) + (b * cca) + 255)) >> 8);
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
        /// Three-byte R, G, B destination with no alpha channel, source four bytes per pixel. The
        /// destination is treated as fully opaque, and no alpha is written back.
        /// </summary>
        internal override void ConnectOptions(byte[] urlList, int colorHeader, int propStoreAvailable, byte[] nodeCount, int activeVersion, byte[] keywordsCache, int keywordsPosition)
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
                        cr = (byte)((cr * keywordsCache[keywordsPosition + i] + 255) >> 8);
                        cg = (byte)((cg * keywordsCache[keywordsPosition + i] + 255) >> 8);
                        cb = (byte)((cb * keywordsCache[keywordsPosition + i] + 255) >> 8);
                        ca = (byte)((ca * keywordsCache[keywordsPosition + i] + 255) >> 8);
                    }
                    if (ca != 0)
                    {
                        // Pixel i of the destination starts at colorHeader + 3 * i, while the
                        // source still steps by four bytes.
                        r = urlList[colorHeader + (3 * i)];
                        g = urlList[colorHeader + (3 * i) + 1];
                        b = urlList[colorHeader + (3 * i) + 2];
                        // With sa = 255, rsa is 0, so the cr*rsa term drops out. Each channel
                        // becomes (min(cr*255, r*ca) + r*(255-ca) + 255) >> 8. For cr = 50, ca =
                        // 128, r = 200: 12750 + 25400 + 255 = 38405, and 38405 >> 8 = 150.
                        sa = 255;
                        byte rsa = (byte)(255 - sa);
                        byte cca = (byte)(255 - ca);

                        r = (byte)((Math.Min(cr * sa, r * ca) + ((cr * rsa) + (r * cca) + 255)) >> 8);
                        g = (byte)((Math.Min(cg * sa, g * ca) + ((cg * rsa) + (g * cca) + 255)) >> 8);
                        b = (byte)((Math.Min(cb * sa, b * ca) + ((cb * rsa) + (b * cca) + 255)) >> 8);
                        urlList[colorHeader + (3 * i)] = r;
                        urlList[colorHeader + (3 * i) + 1] = g;
                        urlList[colorHeader + (3 * i) + 2] = b;
                    }
                }
            }
        }

        /// <summary>
        /// Three-byte opaque destination with one packed ARGB colour, unpacked again per pixel as
        /// in the other constant-colour overloads.
        /// </summary>
        internal override void ConnectOptions(byte[] urlList, int colorHeader, int propStoreAvailable, int nodeCount, byte[] activeVersion, int keywordsCache)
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
                        cr = (byte)((cr * activeVersion[keywordsCache + i] + 255) >> 8);
                        cg = (byte)((cg * activeVersion[keywordsCache + i] + 255) >> 8);
                        cb = (byte)((cb * activeVersion[keywordsCache + i] + 255) >> 8);
                        ca = (byte)((ca * activeVersion[keywordsCache + i] + 255) >> 8);
                    }
                    if (ca != 0)
                    {
                        // Destination alpha is not stored in this layout, so it is fixed at 255
                        // below rather than read.
                        r = urlList[colorHeader + (3 * i)];
                        g = urlList[colorHeader + (3 * i) + 1];
                        b = urlList[colorHeader + (3 * i) + 2];
                        sa = 255;
                        byte rsa = (byte)(255 - sa);
                        byte cca = (byte)(255 - ca);

                        r = (byte)((Math.Min(cr * sa, r * ca) + ((cr * rsa) + (r * cca) + 255)) >> 8);
                        g = (byte)((Math.Min(cg * sa, g * ca) + ((cg * rsa) + (g * cca) + 255)) >> 8);
                        b = (byte)((Math.Min(cb * sa, b * ca) + ((cb * rsa) + (b * cca) + 255)) >> 8);
                        urlList[colorHeader + (3 * i)] = r;
                        urlList[colorHeader + (3 * i) + 1] = g;
                        urlList[colorHeader + (3 * i) + 2] = b;
                    }
                }
            }
        }

        /// <summary>
        /// One grey byte per destination pixel. The source has two bytes per pixel, grey then
        /// alpha, starting at activeVersion + 2 * i.
        /// </summary>
        internal override void TestPartition(byte[] urlList, int colorHeader, int propStoreAvailable, byte[] nodeCount, int activeVersion, byte[] keywordsCache, int keywordsPosition)
        {
            byte sa = 255;
            byte b;
            byte ca;
            byte cb;

            for (int i = 0; i < propStoreAvailable; i++)
            {
                if (keywordsCache[keywordsPosition + i] != 0)
                {
                    // Byte 0 of each source pair is the grey value and byte 1 is its alpha.
                    cb = nodeCount[activeVersion + (2 * i)];
                    ca = nodeCount[activeVersion + (2 * i) + 1];
                    // In the grey overloads coverage scales the grey value as well as alpha, as in
                    // the colour overloads of this class.
                    if (keywordsCache[keywordsPosition + i] < 255)
                    {
                        cb = (byte)((cb * keywordsCache[keywordsPosition + i] + 255) >> 8);
                        ca = (byte)((ca * keywordsCache[keywordsPosition + i] + 255) >> 8);
                    }
                    if (ca != 0)
                    {
                        // The grey destination counts as opaque (sa = 255), so the rule reduces to
                        // (min(cb*255, b*ca) + b*(255-ca) + 255) >> 8.
                        b = urlList[colorHeader + i];
                        byte rsa = (byte)(255 - sa);
                        byte cca = (byte)(255 - ca);

                        b = (byte)((Math.Min(cb * sa, b * ca) + (cb * rsa + b * cca + 255)) >> 8);
                        urlList[colorHeader + i] = b;
                    }
                }
            }
        }

        /// <summary>
        /// Grey blend with one packed colour: alpha comes from bits 8-15 of nodeCount and grey from
        /// bits 0-7; higher bits play no part.
        /// </summary>
        internal override void TestPartition(byte[] urlList, int colorHeader, int propStoreAvailable, int nodeCount, byte[] activeVersion, int keywordsCache)
        {
            byte sa = 255;
            byte b;
            byte ca;
            byte cb;

            for (int i = 0; i < propStoreAvailable; i++)
            {
                if (activeVersion[keywordsCache + i] != 0)
                {
                    // Re-read for every pixel because the coverage step overwrites ca and cb.
                    ca = (byte)((nodeCount >> 8) & 0xff);
                    cb = (byte)((nodeCount) & 0xff);
                    if (activeVersion[keywordsCache + i] < 255)
                    {
                        cb = (byte)((cb * activeVersion[keywordsCache + i] + 255) >> 8);
                        ca = (byte)((ca * activeVersion[keywordsCache + i] + 255) >> 8);
                    }
                    if (ca != 0)
                    {
                        // The destination grey byte sits at colorHeader + i and is replaced in
                        // place.
                        b = urlList[colorHeader + i];
                        byte rsa = (byte)(255 - sa);
                        byte cca = (byte)(255 - ca);

                        b = (byte)((Math.Min(cb * sa, b * ca) + (cb * rsa + b * cca + 255)) >> 8);
                        urlList[colorHeader + i] = b;
                    }
                }
            }
        }
    }
}
