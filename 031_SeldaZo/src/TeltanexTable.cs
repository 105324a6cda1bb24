/*
 * Composites source pixels onto a destination row using the hard-light blend in premultiplied
 * form, computed in 8-bit integer arithmetic. EditEmulator serves packed ARGB ints and 4-byte
 * RGBA, ConnectOptions serves 3-byte RGB and TestPartition serves 1-byte single-channel
 * destinations. In each pair, one overload reads a source row from its own offset and the other
 * applies one packed colour. A byte coverage row scales the source alpha and colour channels alike
 * before blending, and a zero coverage byte leaves its pixel untouched. Destinations without an
 * alpha byte are blended as opaque, and results are written back in place.
 */
namespace SeldaZo
{
    /// <summary>
    /// Has no fields, so each call depends only on its arguments.
    /// </summary>
    internal class TeltanexTable : MethodList
    {
        public TeltanexTable()
        { }

        /// <summary>
        /// Blends a packed ARGB source row onto a packed ARGB destination. Destination, source and
        /// coverage each advance one element per pixel, starting from colorHeader, activeVersion
        /// and keywordsPosition.
        /// </summary>
        internal override void EditEmulator(int[] urlList, int colorHeader, int propStoreAvailable, int[] nodeCount, int activeVersion, byte[] keywordsCache, int keywordsPosition)
        {
            byte colorA;
            byte colorR;
            byte colorG;
            byte colorB;

            byte maskA;
            byte maskR;
            byte maskG;
            byte maskB;

            int i;

            for(i = 0; i < propStoreAvailable; i++)
            {
                if(keywordsCache[keywordsPosition + i] != 0)
                {
                    maskA = (byte)((nodeCount[activeVersion + i] >> 24) & 0xff);
                    maskR = (byte)((nodeCount[activeVersion + i] >> 16) & 0xff);
                    maskG = (byte)((nodeCount[activeVersion + i] >> 8) & 0xff);
                    maskB = (byte)((nodeCount[activeVersion + i]) & 0xff);

                    // Full coverage skips scaling because (x * 255 + 255) >> 8 returns x for every
                    // byte x; for example, 128 gives 32895 >> 8 = 128. Below 255, all four
                    // channels are scaled alike, so coverage 128 turns alpha 200 into 25855 >> 8 =
                    // 100.
                    if(keywordsCache[keywordsPosition + i] < 255)
                    {
                        maskA = (byte)((maskA * keywordsCache[keywordsPosition + i] + 0xff) >> 8);
                        maskR = (byte)((maskR * keywordsCache[keywordsPosition + i] + 0xff) >> 8);
                        maskG = (byte)((maskG * keywordsCache[keywordsPosition + i] + 0xff) >> 8);
                        maskB = (byte)((maskB * keywordsCache[keywordsPosition + i] + 0xff) >> 8);
                    }

                    // A scaled source alpha of 0 leaves the destination pixel unchanged.
                    if(maskA != 0)
                    {
                        colorA = (byte)((urlList[colorHeader + i] >> 24) & 0xff);
                        colorR = (byte)((urlList[colorHeader + i] >> 16) & 0xff);
                        colorG = (byte)((urlList[colorHeader + i] >> 8) & 0xff);
                        colorB = (byte)((urlList[colorHeader + i]) & 0xff);
                        
                        // Despite the names, sourceMult is 255 minus the destination alpha and
                        // bgMult is 255 minus the source alpha. They weight the source colour
                        // where the destination is transparent, and the destination colour where
                        // the source is transparent. muaMa is source alpha times destination alpha
                        // and is used only by the upper branch.
                        byte sourceMult = (byte)(0xff - colorA);
                        byte bgMult = (byte)(0xff - maskA);
                        int muaMa = maskA * colorA;

                        // Each channel picks its branch by comparing twice the source channel with
                        // the source alpha. Below half, it takes the multiply-like 2 * s * d; at
                        // or above half, it takes the screen-like Sa * Da - 2 * (Da - d) * (Sa -
                        // s). Both branches then add the two cross terms and shift right by 8 to
                        // return to byte scale.
                        colorR = (byte)((2 * maskR < maskA ? 2 * maskR * colorR + maskR * sourceMult + colorR * bgMult : muaMa - 2 * (colorA - colorR) * (maskA - maskR) + maskR * sourceMult + colorR * bgMult + 0xff) >> 8);
                        colorG = (byte)((2 * maskG < maskA ? 2 * maskG * colorG + maskG * sourceMult + colorG * bgMult : muaMa - 2 * (colorA - colorG) * (maskA - maskG) + maskG * sourceMult + colorG * bgMult + 0xff) >> 8);
                        colorB = (byte)((2 * maskB < maskA ? 2 * maskB * colorB + maskB * sourceMult + colorB * bgMult : muaMa - 2 * (colorA - colorB) * (maskA - maskB) + maskB * sourceMult + colorB * bgMult + 0xff) >> 8);

                        // The result alpha is the union Sa + Da - ((Sa * Da + 255) >> 8). For
                        // example, 128 and 128 give 256 - 64 = 192.
                        colorA = (byte)(maskA + colorA - ((maskA * colorA + 0xff) >> 8));

                        // Repacked in the bit positions it was read from.
                        urlList[colorHeader + i] = (colorA << 24) + (colorR << 16) + (colorG << 8) + colorB;
                    }
                }
            }
        }

        /// <summary>
        /// Same blend for a single packed source colour applied under a coverage row. maskA holds
        /// the colour's alpha, and maskG, maskB and mmaskB hold its R, G and B scaled by the
        /// pixel's coverage. maskR is the per-pixel scaled alpha.
        /// </summary>
        internal override void EditEmulator(int[] urlList, int colorHeader, int propStoreAvailable, int nodeCount, byte[] activeVersion, int keywordsCache)
        {
            byte colorA;
            byte colorR;
            byte colorG;
            byte colorB;

            // Only the colour alpha is unpacked once. The colour channels are re-extracted from
            // nodeCount on every covered pixel.
            byte maskA = (byte)((nodeCount >> 24) & 0xff);
            byte maskR;
            byte maskG;
            byte maskB;
            byte mmaskB;

            int i;

            for(i = 0; i < propStoreAvailable; i++)
            {
                if(activeVersion[keywordsCache + i] != 0)
                {
                    // Source alpha and colour are always scaled here, even at coverage 255.
                    // Example: alpha 255, coverage 255 gives (65025 + 255) >> 8 = 255, so a fully
                    // covered opaque colour stays opaque.
                    maskR = (byte)((maskA * activeVersion[keywordsCache + i] + 0xff) >> 8);
                    maskG = (byte)((((nodeCount >> 16) & 0xff) * activeVersion[keywordsCache + i] + 0xff) >> 8);
                    maskB = (byte)((((nodeCount >> 8) & 0xff) * activeVersion[keywordsCache + i] + 0xff) >> 8);
                    mmaskB = (byte)((((nodeCount) & 0xff) * activeVersion[keywordsCache + i] + 0xff) >> 8);

                    // With nonzero coverage, any nonzero colour alpha scales to at least 1, since
                    // (1 * 1 + 255) >> 8 = 1. So only a colour alpha of 0 skips covered pixels.
                    if(maskR != 0)
                    {
                        colorA = (byte)((urlList[colorHeader + i] >> 24) & 0xff);
                        colorR = (byte)((urlList[colorHeader + i] >> 16) & 0xff);
                        colorG = (byte)((urlList[colorHeader + i] >> 8) & 0xff);
                        colorB = (byte)((urlList[colorHeader + i]) & 0xff);

                        byte sourceMult = (byte)(0xff - colorA);
                        // The scaled alpha maskR takes the source-alpha role that maskA had in the
                        // row overload, so bgMult and muaMa are built from it.
                        byte bgMult = (byte)(0xff - maskR);
                        int muaMa = maskR * colorA;

                        // Source red, green and blue are maskG, maskB and mmaskB, and each is
                        // compared with the scaled alpha maskR to pick its branch.
                        colorR = (byte)((2 * maskG < maskR ? 2 * maskG * colorR + maskG * sourceMult + colorR * bgMult : muaMa - 2 * (colorA - colorR) * (maskR - maskG) + maskG * sourceMult + colorR * bgMult + 0xff) >> 8);
                        colorG = (byte)((2 * maskB < maskR ? 2 * maskB * colorG + maskB * sourceMult + colorG * bgMult : muaMa - 2 * (colorA - colorG) * (maskR - maskB) + maskB * sourceMult + colorG * bgMult + 0xff) >> 8);
                        colorB = (byte)((2 * mmaskB < maskR ? 2 * mmaskB * colorB + mmaskB * sourceMult + colorB * bgMult : muaMa - 2 * (colorA - colorB) * (maskR - mmaskB) + mmaskB * sourceMult + colorB * bgMult + 0xff) >> 8);

                        // Same alpha union as the row overload, with maskR as the source alpha.
                        colorA = (byte)(maskR + colorA - ((maskR * colorA + 0xff) >> 8));

                        urlList[colorHeader + i] = (colorA << 24) + (colorR << 16) + (colorG << 8) + colorB;
                    }
                }
            }
        }

        /// <summary>
        /// Works on RGBA bytes for both destination and source, 4 bytes per pixel in R, G, B, A
        /// order, with one coverage byte per pixel. The scaling, branch choice and alpha union
        /// match the packed row overload.
        /// </summary>
        internal override void EditEmulator(byte[] urlList, int colorHeader, int propStoreAvailable, byte[] nodeCount, int activeVersion, byte[] keywordsCache, int keywordsPosition)
        {
            byte colorA;
            byte colorR;
            byte colorG;
            byte colorB;

            byte maskA;
            byte maskR;
            byte maskG;
            byte maskB;

            int i;

            for(i = 0; i < propStoreAvailable; i++)
            {
                if(keywordsCache[keywordsPosition + i] != 0)
                {
                    maskR = nodeCount[activeVersion + 4 * i];
                    maskG = nodeCount[activeVersion + 4 * i + 1];
                    maskB = nodeCount[activeVersion + 4 * i + 2];
                    maskA = nodeCount[activeVersion + 4 * i + 3];

                    // Full coverage skips scaling, which would leave every byte unchanged anyway.
                    if(keywordsCache[keywordsPosition + i] < 255)
                    {
                        maskA = (byte)((maskA * keywordsCache[keywordsPosition + i] + 0xff) >> 8);
                        maskR = (byte)((maskR * keywordsCache[keywordsPosition + i] + 0xff) >> 8);
                        maskG = (byte)((maskG * keywordsCache[keywordsPosition + i] + 0xff) >> 8);
                        maskB = (byte)((maskB * keywordsCache[keywordsPosition + i] + 0xff) >> 8);
                    }

                    if(maskA != 0)
                    {
                        colorR = urlList[colorHeader + 4 * i];
                        colorG = urlList[colorHeader + 4 * i + 1];
                        colorB = urlList[colorHeader + 4 * i + 2];
                        colorA = urlList[colorHeader + 4 * i + 3];

                        byte sourceMult = (byte)(0xff - colorA);
                        byte bgMult = (byte)(0xff - maskA);
                        int muaMa = maskA * colorA;

                        colorR = (byte)((2 * maskR < maskA ? 2 * maskR * colorR + maskR * sourceMult + colorR * bgMult : muaMa - 2 * (colorA - colorR) * (maskA - maskR) + maskR * sourceMult + colorR * bgMult + 0xff) >> 8);
                        colorG = (byte)((2 * maskG < maskA ? 2 * maskG * colorG + maskG * sourceMult + colorG * bgMult : muaMa - 2 * (colorA - colorG) * (maskA - maskG) + maskG * sourceMult + colorG * bgMult + 0xff) >> 8);
                        colorB = (byte)((2 * maskB < maskA ? 2 * maskB * colorB + maskB * sourceMult + colorB * bgMult : muaMa - 2 * (colorA - colorB) * (maskA - maskB) + maskB * sourceMult + colorB * bgMult + 0xff) >> 8);

                        colorA = (byte)(maskA + colorA - ((maskA * colorA + 0xff) >> 8));

                        // Written back in the R, G, B, A order they were read in.
                        urlList[colorHeader + 4 * i] = colorR;
                        urlList[colorHeader + 4 * i + 1] = colorG;
                        urlList[colorHeader + 4 * i + 2] = colorB;
                        urlList[colorHeader + 4 * i + 3] = colorA;
                    }
                }
            }
        }

        /// <summary>
        /// Applies one packed ARGB colour to RGBA bytes. As in the packed single-colour overload,
        /// alpha and colour are scaled by coverage on every covered pixel. maskR, maskG, maskB and
        /// mmaskB stand for the scaled alpha, red, green and blue.
        /// </summary>
        internal override void EditEmulator(byte[] urlList, int colorHeader, int propStoreAvailable, int nodeCount, byte[] activeVersion, int keywordsCache)
        {
            byte colorA;
            byte colorR;
            byte colorG;
            byte colorB;

            byte maskA = (byte)((nodeCount >> 24) & 0xff);
            byte maskR;
            byte maskG;
            byte maskB;
            byte mmaskB;

            int i;

            for(i = 0; i < propStoreAvailable; i++)
            {
                if(activeVersion[keywordsCache + i] != 0)
                {
                    maskR = (byte)((maskA * activeVersion[keywordsCache + i] + 0xff) >> 8);
                    maskG = (byte)((((nodeCount >> 16) & 0xff) * activeVersion[keywordsCache + i] + 0xff) >> 8);
                    maskB = (byte)((((nodeCount >> 8) & 0xff) * activeVersion[keywordsCache + i] + 0xff) >> 8);
                    mmaskB = (byte)((((nodeCount) & 0xff) * activeVersion[keywordsCache + i] + 0xff) >> 8);

                    // For a covered pixel, only a colour alpha of 0 fails this test.
                    if(maskR != 0)
                    {
                        colorR = urlList[colorHeader + 4 * i];
                        colorG = urlList[colorHeader + 4 * i + 1];
                        colorB = urlList[colorHeader + 4 * i + 2];
                        colorA = urlList[colorHeader + 4 * i + 3];

                        byte sourceMult = (byte)(0xff - colorA);
                        byte bgMult = (byte)(0xff - maskR);
                        int muaMa = maskR * colorA;

                        colorR = (byte)((2 * maskG < maskR ? 2 * maskG * colorR + maskG * sourceMult + colorR * bgMult : muaMa - 2 * (colorA - colorR) * (maskR - maskG) + maskG * sourceMult + colorR * bgMult + 0xff) >> 8);
                        colorG = (byte)((2 * maskB < maskR ? 2 * maskB * colorG + maskB * sourceMult + colorG * bgMult : muaMa - 2 * (colorA - colorG) * (maskR - maskB) + maskB * sourceMult + colorG * bgMult + 0xff) >> 8);
                        colorB = (byte)((2 * mmaskB < maskR ? 2 * mmaskB * colorB + mmaskB * sourceMult + colorB * bgMult : muaMa - 2 * (colorA - colorB) * (maskR - mmaskB) + mmaskB * sourceMult + colorB * bgMult + 0xff) >> 8);

                        colorA = (byte)(maskR + colorA - ((maskR * colorA + 0xff) >> 8));

                        urlList[colorHeader + 4 * i] = colorR;
                        urlList[colorHeader + 4 * i + 1] = colorG;
                        urlList[colorHeader + 4 * i + 2] = colorB;
                        urlList[colorHeader + 4 * i + 3] = colorA;
                    }
                }
            }
        }

        /// <summary>
        /// Blends an RGBA source row onto an RGB destination of 3 bytes per pixel, while the source
        /// still advances 4 bytes per pixel. colorA is fixed at 255 because the destination has no
        /// alpha. As a result, sourceMult becomes 0, muaMa becomes 255 times the source alpha, and
        /// no alpha is stored.
        /// </summary>
        internal override void ConnectOptions(byte[] urlList, int colorHeader, int propStoreAvailable, byte[] nodeCount, int activeVersion, byte[] keywordsCache, int keywordsPosition)
        {
            byte colorR;
            byte colorG;
            byte colorB;
            byte colorA = 0xFF;

            byte maskA;
            byte maskR;
            byte maskG;
            byte maskB;

            int i;

            for(i = 0; i < propStoreAvailable; i++)
            {
                if(keywordsCache[keywordsPosition + i] != 0)
                {
                    maskR = nodeCount[activeVersion + 4 * i];
                    maskG = nodeCount[activeVersion + 4 * i + 1];
                    maskB = nodeCount[activeVersion + 4 * i + 2];
                    maskA = nodeCount[activeVersion + 4 * i + 3];

                    // Full coverage leaves the source bytes as read; otherwise all four are scaled
                    // by coverage.
                    if(keywordsCache[keywordsPosition + i] < 255)
                    {
                        maskA = (byte)((maskA * keywordsCache[keywordsPosition + i] + 0xff) >> 8);
                        maskR = (byte)((maskR * keywordsCache[keywordsPosition + i] + 0xff) >> 8);
                        maskG = (byte)((maskG * keywordsCache[keywordsPosition + i] + 0xff) >> 8);
                        maskB = (byte)((maskB * keywordsCache[keywordsPosition + i] + 0xff) >> 8);
                    }

                    if(maskA != 0)
                    {
                        colorR = urlList[colorHeader + 3 * i];
                        colorG = urlList[colorHeader + 3 * i + 1];
                        colorB = urlList[colorHeader + 3 * i + 2];

                        byte sourceMult = (byte)(0xff - colorA);
                        byte bgMult = (byte)(0xff - maskA);
                        int muaMa = maskA * colorA;

                        // Example with source alpha 255, where both cross terms vanish: red 64
                        // over 128 takes the lower branch, 2 * 64 * 128 = 16384, and 16384 >> 8 =
                        // 64. Red 192 over 128 takes the upper branch, 65025 - 2 * 127 * 63 + 255
                        // = 49278, and 49278 >> 8 = 192.
                        colorR = (byte)((2 * maskR < maskA ? 2 * maskR * colorR + maskR * sourceMult + colorR * bgMult : muaMa - 2 * (colorA - colorR) * (maskA - maskR) + maskR * sourceMult + colorR * bgMult + 0xff) >> 8);
                        colorG = (byte)((2 * maskG < maskA ? 2 * maskG * colorG + maskG * sourceMult + colorG * bgMult : muaMa - 2 * (colorA - colorG) * (maskA - maskG) + maskG * sourceMult + colorG * bgMult + 0xff) >> 8);
                        colorB = (byte)((2 * maskB < maskA ? 2 * maskB * colorB + maskB * sourceMult + colorB * bgMult : muaMa - 2 * (colorA - colorB) * (maskA - maskB) + maskB * sourceMult + colorB * bgMult + 0xff) >> 8);

                        // Only the three colour bytes are stored.
                        urlList[colorHeader + 3 * i] = colorR;
                        urlList[colorHeader + 3 * i + 1] = colorG;
                        urlList[colorHeader + 3 * i + 2] = colorB;
                    }
                }
            }
        }

        /// <summary>
        /// Single packed colour onto RGB. The names shift here: maskR holds the colour's alpha,
        /// maskG, maskB and mmaskB hold R, G, B scaled per pixel, and maskA is the per-pixel scaled
        /// alpha.
        /// </summary>
        internal override void ConnectOptions(byte[] urlList, int colorHeader, int propStoreAvailable, int nodeCount, byte[] activeVersion, int keywordsCache)
        {
            byte colorR;
            byte colorG;
            byte colorB;
            // Fixed at 255 as in the row overload, since the RGB destination carries no alpha.
            byte colorA = 0xFF;

            byte maskA;
            byte maskR = (byte)((nodeCount >> 24) & 0xff);
            byte maskG;
            byte maskB;
            byte mmaskB;

            int i;

            for(i = 0; i < propStoreAvailable; i++)
            {
                if(activeVersion[keywordsCache + i] != 0)
                {
                    maskA = (byte)((maskR * activeVersion[keywordsCache + i] + 0xff) >> 8);
                    maskG = (byte)((((nodeCount >> 16) & 0xff) * activeVersion[keywordsCache + i] + 0xff) >> 8);
                    maskB = (byte)((((nodeCount >> 8) & 0xff) * activeVersion[keywordsCache + i] + 0xff) >> 8);
                    mmaskB = (byte)((((nodeCount) & 0xff) * activeVersion[keywordsCache + i] + 0xff) >> 8);

                    // Any covered pixel with a nonzero colour alpha passes this test, since its
                    // scaled alpha is then at least 1.
                    if(maskA != 0)
                    {
                        colorR = urlList[colorHeader + 3 * i];
                        colorG = urlList[colorHeader + 3 * i + 1];
                        colorB = urlList[colorHeader + 3 * i + 2];

                        byte sourceMult = (byte)(0xff - colorA);
                        byte bgMult = (byte)(0xff - maskA);
                        int muaMa = maskA * colorA;

                        // Each channel is compared with the scaled alpha maskA to pick its branch.
                        // sourceMult is 0, so only the destination's cross term remains.
                        colorR = (byte)((2 * maskG < maskA ? 2 * maskG * colorR + maskG * sourceMult + colorR * bgMult : muaMa - 2 * (colorA - colorR) * (maskA - maskG) + maskG * sourceMult + colorR * bgMult + 0xff) >> 8);
                        colorG = (byte)((2 * maskB < maskA ? 2 * maskB * colorG + maskB * sourceMult + colorG * bgMult : muaMa - 2 * (colorA - colorG) * (maskA - maskB) + maskB * sourceMult + colorG * bgMult + 0xff) >> 8);
                        colorB = (byte)((2 * mmaskB < maskA ? 2 * mmaskB * colorB + mmaskB * sourceMult + colorB * bgMult : muaMa - 2 * (colorA - colorB) * (maskA - mmaskB) + mmaskB * sourceMult + colorB * bgMult + 0xff) >> 8);

                        urlList[colorHeader + 3 * i] = colorR;
                        urlList[colorHeader + 3 * i + 1] = colorG;
                        urlList[colorHeader + 3 * i + 2] = colorB;
                    }
                }
            }
        }

        /// <summary>
        /// Blends into a single-channel destination, one byte per pixel, from a two-byte source of
        /// value then alpha at activeVersion + 2 * i. colorA is fixed at 255 since the destination
        /// has no alpha. So each result is the branch term plus the old value weighted by 255 minus
        /// the source alpha.
        /// </summary>
        internal override void TestPartition(byte[] urlList, int colorHeader, int propStoreAvailable, byte[] nodeCount, int activeVersion, byte[] keywordsCache, int keywordsPosition)
        {
            byte colorR;
            byte colorA = 0xFF;

            byte maskA;
            byte maskR;

            int i;

            for(i = 0; i < propStoreAvailable; i++)
            {
                if(keywordsCache[keywordsPosition + i] != 0)
                {
                    maskR = nodeCount[activeVersion + 2 * i];
                    maskA = nodeCount[activeVersion + 2 * i + 1];

                    // Full coverage leaves value and alpha as read; otherwise both are scaled
                    // alike.
                    if(keywordsCache[keywordsPosition + i] < 255)
                    {
                        maskA = (byte)((maskA * keywordsCache[keywordsPosition + i] + 0xff) >> 8);
                        maskR = (byte)((maskR * keywordsCache[keywordsPosition + i] + 0xff) >> 8);
                    }

                    if(maskA != 0)
                    {
                        colorR = urlList[colorHeader + i];

                        byte sourceMult = (byte)(0xff - colorA);
                        byte bgMult = (byte)(0xff - maskA);
                        int muaMa = maskA * colorA;

                        // Example with value 100, alpha 200, destination 50 and full coverage: 2 *
                        // 100 is not below 200, so the upper branch runs. It gives 51000 - 2 * 205
                        // * 100 + 50 * 55 + 255 = 13005, and 13005 >> 8 = 50.
                        colorR = (byte)((2 * maskR < maskA ? 2 * maskR * colorR + maskR * sourceMult + colorR * bgMult : muaMa - 2 * (colorA - colorR) * (maskA - maskR) + maskR * sourceMult + colorR * bgMult + 0xff) >> 8);

                        urlList[colorHeader + i] = colorR;
                    }
                }
            }
        }

        /// <summary>
        /// Applies one packed colour to the single-channel destination. Alpha comes from bits 8 to
        /// 15 into maskR, and the value comes from bits 0 to 7, scaled per pixel into maskG. Bits
        /// above 15 are not read.
        /// </summary>
        internal override void TestPartition(byte[] urlList, int colorHeader, int propStoreAvailable, int nodeCount, byte[] activeVersion, int keywordsCache)
        {
            byte colorR;
            byte colorA = 0xFF;

            byte maskA;
            byte maskR = (byte)((nodeCount >> 8) & 0xff);
            byte maskG;

            int i;

            for(i = 0; i < propStoreAvailable; i++)
            {
                if(activeVersion[keywordsCache + i] != 0)
                {
                    // maskA is the per-pixel scaled alpha. Both it and maskG use the same (x *
                    // coverage + 255) >> 8 scaling, which is applied even at coverage 255, where
                    // it returns x unchanged.
                    maskA = (byte)((maskR * activeVersion[keywordsCache + i] + 0xff) >> 8);
                    maskG = (byte)((((nodeCount) & 0xff) * activeVersion[keywordsCache + i] + 0xff) >> 8);

                    // A covered pixel is skipped only when the colour alpha is 0.
                    if(maskA != 0)
                    {
                        colorR = urlList[colorHeader + i];

                        byte sourceMult = (byte)(0xff - colorA);
                        byte bgMult = (byte)(0xff - maskA);
                        int muaMa = maskA * colorA;

                        // As in the row overload, sourceMult is 0. So the result is the branch
                        // term plus the old value weighted by 255 minus the scaled alpha.
                        colorR = (byte)((2 * maskG < maskA ? 2 * maskG * colorR + maskG * sourceMult + colorR * bgMult : muaMa - 2 * (colorA - colorR) * (maskA - maskG) + maskG * sourceMult + colorR * bgMult + 0xff) >> 8);

                        urlList[colorHeader + i] = colorR;
                    }
                }
            }
        }
    }
}
