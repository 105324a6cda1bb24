/*
 * Composites source pixels onto a destination row with source-over blending, halving the source
 * alpha in every overload so the source draws at half opacity. The method names split by
 * destination layout: EditEmulator handles packed ARGB ints and 4-byte RGBA, TestPartition 1-byte
 * single-channel, NavigateForm 2-byte value-plus-alpha and ConnectOptions 3-byte RGB. In each
 * pair, one overload reads a source row from its own offset and the other applies one packed
 * colour to every pixel. Every overload takes a pixel count and a byte coverage row with its own
 * offset, and overwrites the destination in place.
 */
namespace SeldaZo
{
    /// <summary>
    /// Has no fields, so each call depends only on its arguments and calls need no particular
    /// order.
    /// </summary>
    internal class OutlineLoader : MethodList
    {
        public OutlineLoader()
        { }

        /// <summary>
        /// Blends a packed ARGB source row onto a packed ARGB destination. Pixel i is read from
        /// nodeCount[activeVersion + i] and urlList[colorHeader + i], and its coverage is
        /// keywordsCache[keywordsPosition + i]. Alpha sits in bits 24 to 31 and blue in bits 0 to
        /// 7.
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

            double sa;
            double dca;
            double da;

            int i;

            for(i = 0; i < propStoreAvailable; i++)
            {
                // Scales the source alpha by coverage as (a * c + 255) >> 8, since + binds tighter
                // than >>. Example: alpha 255 with coverage 255 gives 65280 >> 8 = 255, and with
                // coverage 128 it gives 32895 >> 8 = 128.
                maskA = (byte)(((nodeCount[activeVersion + i] >> 24) & 0xff) * keywordsCache[keywordsPosition + i] + 0xff >> 8);
                // This halving sets the half-opacity effect. Integer division truncates, so 255
                // becomes 127 and 1 becomes 0.
                maskA /= 2;

                // A zero result leaves the destination pixel as it was. That covers zero coverage
                // and also a scaled alpha of 1.
                if(maskA != 0)
                {
                    if(maskA == 0xff)
                    {
                        urlList[colorHeader + i] = nodeCount[activeVersion + i];
                    }
                    else
                    {
                        maskR = (byte)((nodeCount[activeVersion + i] >> 16) & 0xff);
                        maskG = (byte)((nodeCount[activeVersion + i] >> 8) & 0xff);
                        maskB = (byte)((nodeCount[activeVersion + i]) & 0xff);

                        colorA = (byte)((urlList[colorHeader + i] >> 24) & 0xff);
                        colorR = (byte)((urlList[colorHeader + i] >> 16) & 0xff);
                        colorG = (byte)((urlList[colorHeader + i] >> 8) & 0xff);
                        colorB = (byte)((urlList[colorHeader + i]) & 0xff);

                        sa = maskA/255d;
                        
                        // An opaque destination keeps alpha 255 and uses sa as it is. Otherwise
                        // the result alpha is the source-over union da + sa - da * sa, and sa is
                        // divided by it so that each side's colour counts in proportion to its
                        // share of that alpha. da is at least sa, which is above zero here, so the
                        // division is never by zero. Example: with destination alpha 0, da becomes
                        // sa and sa becomes 1, so the source colour replaces the old colour
                        // entirely.
                        if(colorA != 0xff)
                        {
                            da = colorA/255d;
                            da = (da + sa - da * sa);

                            colorA = (byte)(da * 255);

                            sa = sa / da;
                        }

                        dca = 1 - sa;

                        colorB = (byte)(colorB * dca + maskB * sa);
                        colorG = (byte)(colorG * dca + maskG * sa);
                        colorR = (byte)(colorR * dca + maskR * sa);

                        // Repacks the pixel in the layout it was read with. For alphas of 128 and
                        // up, colorA << 24 gives a negative int that carries the same bits.
                        urlList[colorHeader + i] = (colorA << 24) + (colorR << 16) + (colorG << 8) + colorB;
                    }
                }
            }
        }

        /// <summary>
        /// Applies the same blend as the row overload, but uses one packed ARGB colour in nodeCount
        /// for every pixel. activeVersion is the coverage row and keywordsCache is its offset. The
        /// colour channels are unpacked once before the loop, and only the alpha varies per pixel.
        /// </summary>
        internal override void EditEmulator(int[] urlList, int colorHeader, int propStoreAvailable, int nodeCount, byte[] activeVersion, int keywordsCache)
        {
            byte colorA;
            byte colorR;
            byte colorG;
            byte colorB;

            byte maskA = (byte)((nodeCount >> 24) & 0xff);
            byte maskT;
            byte maskR = (byte)((nodeCount >> 16) & 0xff);
            byte maskG = (byte)((nodeCount >> 8) & 0xff);
            byte maskB = (byte)((nodeCount) & 0xff);

            double sa;
            double dca;
            double da;

            int i;

            for(i = 0; i < propStoreAvailable; i++)
            {
                // The per-pixel alpha is the colour alpha scaled by this pixel's coverage, with
                // the same rounding as the row overload, and then halved. maskA itself keeps the
                // unscaled colour alpha for the next pixel.
                maskT = (byte)((maskA * activeVersion[keywordsCache + i] + 0xff) >> 8);
                maskT /= 2;

                if(maskT != 0)
                {
                    if(maskT == 0xff)
                    {
                        urlList[colorHeader + i] = nodeCount;
                    }
                    else
                    {
                        colorA = (byte)((urlList[colorHeader + i] >> 24) & 0xff);
                        colorR = (byte)((urlList[colorHeader + i] >> 16) & 0xff);
                        colorG = (byte)((urlList[colorHeader + i] >> 8) & 0xff);
                        colorB = (byte)((urlList[colorHeader + i]) & 0xff);

                        sa = maskT/255d;

                        if(colorA != 0xff)
                        {
                            da = colorA/255d;
                            da = (da + sa - da * sa);

                            colorA = (byte)(da * 255);

                            sa = sa / da;
                        }

                        dca = 1 - sa;

                        colorB = (byte)(colorB * dca + maskB * sa);
                        colorG = (byte)(colorG * dca + maskG * sa);
                        colorR = (byte)(colorR * dca + maskR * sa);

                        urlList[colorHeader + i] = (colorA << 24) + (colorR << 16) + (colorG << 8) + colorB;
                    }
                }
            }
        }

        /// <summary>
        /// Byte form of the row blend. Destination and source hold 4 bytes per pixel in R, G, B, A
        /// order, so pixel i starts at colorHeader + 4 * i and activeVersion + 4 * i. Coverage
        /// stays at one byte per pixel.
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

            double sa;
            double dca;
            double da;

            int i;

            for(i = 0; i < propStoreAvailable; i++)
            {
                if(keywordsCache[keywordsPosition + i] != 0)
                {
                    maskA = nodeCount[activeVersion + 4 * i + 3];
                    maskA /= 2;

                    if(maskA != 0)
                    {
                        maskR = nodeCount[activeVersion + 4 * i];
                        maskG = nodeCount[activeVersion + 4 * i + 1];
                        maskB = nodeCount[activeVersion + 4 * i + 2];

                        colorR = urlList[colorHeader + 4 * i];
                        colorG = urlList[colorHeader + 4 * i + 1];
                        colorB = urlList[colorHeader + 4 * i + 2];
                        colorA = urlList[colorHeader + 4 * i + 3];

                        // Both factors are divided by 255, so sa = coverage * halved alpha /
                        // 65025. Example: coverage 255 with alpha 255 (halved to 127) gives about
                        // 0.498, and coverage 128 gives 16256 / 65025, about 0.250.
                        sa = (keywordsCache[keywordsPosition + i] * maskA)/255d/255d;

                        if(colorA != 0xff)
                        {
                            da = colorA/255d;
                            da = (da + sa - da * sa);

                            colorA = (byte)(da * 255);

                            sa = sa / da;
                        }

                        dca = 1 - sa;

                        colorB = (byte)(colorB * dca + maskB * sa);
                        colorG = (byte)(colorG * dca + maskG * sa);
                        colorR = (byte)(colorR * dca + maskR * sa);

                        // Stored back in R, G, B, A order. The alpha comes from the union step, or
                        // stays as read when it was 255.
                        urlList[colorHeader + 4 * i] = colorR;
                        urlList[colorHeader + 4 * i + 1] = colorG;
                        urlList[colorHeader + 4 * i + 2] = colorB;
                        urlList[colorHeader + 4 * i + 3] = colorA;
                    }
                }
            }
        }

        /// <summary>
        /// Applies one packed ARGB colour to RGBA bytes, with activeVersion as the coverage row
        /// starting at offset keywordsCache. Unlike the packed single-colour overload, the colour
        /// alpha is halved first and scaled by coverage afterwards, inside the branch.
        /// </summary>
        internal override void EditEmulator(byte[] urlList, int colorHeader, int propStoreAvailable, int nodeCount, byte[] activeVersion, int keywordsCache)
        {
            byte colorA;
            byte colorR;
            byte colorG;
            byte colorB;

            byte maskA;
            byte maskR = (byte)((nodeCount >> 16) & 0xff);
            byte maskG = (byte)((nodeCount >> 8) & 0xff);
            byte maskB = (byte)((nodeCount) & 0xff);

            double sa;
            double dca;
            double da;

            int i;

            for(i = 0; i < propStoreAvailable; i++)
            {
                if(activeVersion[keywordsCache + i] != 0)
                {
                    // maskA is reloaded from the colour on each pixel because the scaling below
                    // overwrites it with the previous pixel's value.
                    maskA = (byte)((nodeCount >> 24) & 0xff);
                    maskA /= 2;

                    if(maskA != 0)
                    {
                        // When the halved alpha and the coverage are both nonzero, this gives at
                        // least 1, since (1 * 1 + 255) >> 8 = 1. So sa below is never zero.
                        maskA = (byte)((maskA * activeVersion[keywordsCache + i] + 0xff) >> 8);

                        if(maskA == 0xff)
                        {
                            urlList[colorHeader + 4 * i] = maskR;
                            urlList[colorHeader + 4 * i + 1] = maskG;
                            urlList[colorHeader + 4 * i + 2] = maskB;
                            urlList[colorHeader + 4 * i + 3] = maskA;
                        }
                        else
                        {
                            colorR = urlList[colorHeader + 4 * i];
                            colorG = urlList[colorHeader + 4 * i + 1];
                            colorB = urlList[colorHeader + 4 * i + 2];
                            colorA = urlList[colorHeader + 4 * i + 3];

                            sa = maskA/255d;

                            if(colorA != 0xff)
                            {
                                da = colorA/255d;
                                da = (da + sa - da * sa);

                                colorA = (byte)(da * 255);

                                sa = sa / da;
                            }

                            dca = 1 - sa;

                            colorB = (byte)(colorB * dca + maskB * sa);
                            colorG = (byte)(colorG * dca + maskG * sa);
                            colorR = (byte)(colorR * dca + maskR * sa);

                            urlList[colorHeader + 4 * i] = colorR;
                            urlList[colorHeader + 4 * i + 1] = colorG;
                            urlList[colorHeader + 4 * i + 2] = colorB;
                            urlList[colorHeader + 4 * i + 3] = colorA;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends into a one-channel destination, one byte per pixel at colorHeader + i, from a
        /// two-byte source that holds value then alpha at activeVersion + 2 * i. The destination
        /// has no alpha, so it is treated as opaque and sa is used directly, with no alpha union.
        /// </summary>
        internal override void TestPartition(byte[] urlList, int colorHeader, int propStoreAvailable, byte[] nodeCount, int activeVersion, byte[] keywordsCache, int keywordsPosition)
        {
            byte colorR;

            byte maskA;
            byte maskR;

            double sa;
            double dca;

            int i;

            for(i = 0; i < propStoreAvailable; i++)
            {
                if(keywordsCache[keywordsPosition + i] != 0)
                {
                    maskA = nodeCount[activeVersion + 2 * i + 1];
                    maskA /= 2;

                    if(maskA != 0)
                    {
                        maskR = nodeCount[activeVersion + 2 * i];
                        colorR = urlList[colorHeader + i];

                        // Example: coverage 200 with source alpha 100, halved to 50, gives 10000 /
                        // 65025, about 0.154, so the result keeps about 85% of the old value.
                        sa = (keywordsCache[keywordsPosition + i] * maskA)/255d/255d;
                        dca = 1 - sa;

                        colorR = (byte)(colorR * dca + maskR * sa);

                        urlList[colorHeader + i] = colorR;
                    }
                }
            }
        }

        /// <summary>
        /// Applies one packed colour to the one-channel destination. Alpha is taken from bits 8 to
        /// 15 into maskR and the value from bits 0 to 7 into maskG, whatever their names say. Bits
        /// above 15 are not read.
        /// </summary>
        internal override void TestPartition(byte[] urlList, int colorHeader, int propStoreAvailable, int nodeCount, byte[] activeVersion, int keywordsCache)
        {
            byte colorR;

            byte maskA;
            byte maskR = (byte)((nodeCount >> 8) & 0xff);
            byte maskG = (byte)((nodeCount) & 0xff);

            double sa;
            double dca;

            int i;

            for(i = 0; i < propStoreAvailable; i++)
            {
                if(activeVersion[keywordsCache + i] != 0)
                {
                    // The halved alpha is the same for every pixel, so a colour alpha of 0 or 1
                    // leaves the whole row unchanged.
                    maskA = maskR;
                    maskA /= 2;

                    if(maskA != 0)
                    {
                        colorR = urlList[colorHeader + i];

                        sa = (activeVersion[keywordsCache + i] * maskA)/255d/255d;
                        dca = 1 - sa;

                        colorR = (byte)(colorR * dca + maskG * sa);

                        urlList[colorHeader + i] = colorR;
                    }
                }
            }
        }

        /// <summary>
        /// Blends into a two-byte destination holding value then alpha at colorHeader + 2 * i, from
        /// a two-byte source with the same layout at activeVersion + 2 * i. It mirrors the RGBA
        /// byte overload for a single colour channel. It uses the same coverage product, and the
        /// same alpha union when the destination alpha is below 255.
        /// </summary>
        internal override void NavigateForm(byte[] urlList, int colorHeader, int propStoreAvailable, byte[] nodeCount, int activeVersion, byte[] keywordsCache, int keywordsPosition)
        {
            byte colorR;
            byte colorA;

            byte maskA;
            byte maskR;

            double sa;
            double dca;
            double da;

            int i;

            for(i = 0; i < propStoreAvailable; i++)
            {
                if(keywordsCache[keywordsPosition + i] != 0)
                {
                    maskA = nodeCount[activeVersion + 2 * i + 1];
                    maskA /= 2;

                    if(maskA != 0)
                    {
                        maskR = nodeCount[activeVersion + 2 * i];
                        colorR = urlList[colorHeader + 2 * i];
                        colorA = urlList[colorHeader + 2 * i + 1];

                        sa = (keywordsCache[keywordsPosition + i] * maskA)/255d/255d;

                        if(colorA != 0xff)
                        {
                            da = colorA/255d;
                            da = (da + sa - da * sa);

                            colorA = (byte)(da * 255);

                            sa = sa / da;
                        }

                        dca = 1 - sa;

                        colorR = (byte)(colorR * dca + maskR * sa);

                        // Value and alpha are written back as a pair.
                        urlList[colorHeader + 2 * i] = colorR;
                        urlList[colorHeader + 2 * i + 1] = colorA;
                    }
                }
            }
        }

        /// <summary>
        /// Applies one packed colour to the value-plus-alpha destination, packed as in the
        /// single-colour TestPartition: alpha in bits 8 to 15 (maskR) and value in bits 0 to 7
        /// (maskG).
        /// </summary>
        internal override void NavigateForm(byte[] urlList, int colorHeader, int propStoreAvailable, int nodeCount, byte[] activeVersion, int keywordsCache)
        {
            byte colorR;
            byte colorA;

            byte maskA;
            byte maskR = (byte)((nodeCount >> 8) & 0xff);
            byte maskG = (byte)((nodeCount) & 0xff);

            double sa;
            double dca;
            double da;

            int i;

            for(i = 0; i < propStoreAvailable; i++)
            {
                if(activeVersion[keywordsCache + i] != 0)
                {
                    maskA = maskR;
                    maskA /= 2;

                    if(maskA != 0)
                    {
                        colorR = urlList[colorHeader + 2 * i];
                        colorA = urlList[colorHeader + 2 * i + 1];

                        sa = (activeVersion[keywordsCache + i] * maskA)/255d/255d;

                        // With a destination alpha of 255 this branch is skipped, and the alpha
                        // byte is rewritten unchanged.
                        if(colorA != 0xff)
                        {
                            da = colorA/255d;
                            da = (da + sa - da * sa);

                            colorA = (byte)(da * 255);

                            sa = sa / da;
                        }

                        dca = 1 - sa;

                        colorR = (byte)(colorR * dca + maskG * sa);

                        urlList[colorHeader + 2 * i] = colorR;
                        urlList[colorHeader + 2 * i + 1] = colorA;
                    }
                }
            }
        }

        /// <summary>
        /// Blends into an RGB destination of 3 bytes per pixel at colorHeader + 3 * i, reading from
        /// a 4-byte RGBA source at activeVersion + 4 * i, so the two offsets advance at different
        /// rates. The destination has no alpha, so the blend is a plain weighted mix. The source
        /// alpha is used only in sa and is never stored.
        /// </summary>
        internal override void ConnectOptions(byte[] urlList, int colorHeader, int propStoreAvailable, byte[] nodeCount, int activeVersion, byte[] keywordsCache, int keywordsPosition)
        {
            byte colorR;
            byte colorG;
            byte colorB;

            byte maskA;
            byte maskR;
            byte maskG;
            byte maskB;

            double sa;
            double dca;

            int i;

            for(i = 0; i < propStoreAvailable; i++)
            {
                if(keywordsCache[keywordsPosition + i] != 0)
                {
                    maskA = nodeCount[activeVersion + 4 * i + 3];
                    maskA /= 2;

                    if(maskA != 0)
                    {
                        maskR = nodeCount[activeVersion + 4 * i];
                        maskG = nodeCount[activeVersion + 4 * i + 1];
                        maskB = nodeCount[activeVersion + 4 * i + 2];

                        colorR = urlList[colorHeader + 3 * i];
                        colorG = urlList[colorHeader + 3 * i + 1];
                        colorB = urlList[colorHeader + 3 * i + 2];

                        sa = (keywordsCache[keywordsPosition + i] * maskA)/255d/255d;
                        
                        dca = 1 - sa;

                        colorB = (byte)(colorB * dca + maskB * sa);
                        colorG = (byte)(colorG * dca + maskG * sa);
                        colorR = (byte)(colorR * dca + maskR * sa);

                        urlList[colorHeader + 3 * i] = colorR;
                        urlList[colorHeader + 3 * i + 1] = colorG;
                        urlList[colorHeader + 3 * i + 2] = colorB;
                    }
                }
            }
        }

        /// <summary>
        /// Applies one packed colour to RGB bytes. The names run one channel off: maskR holds the
        /// colour's alpha from bits 24 to 31, maskG its red, maskB its green and mmaskB its blue.
        /// </summary>
        internal override void ConnectOptions(byte[] urlList, int colorHeader, int propStoreAvailable, int nodeCount, byte[] activeVersion, int keywordsCache)
        {
            byte colorR;
            byte colorG;
            byte colorB;

            byte maskA;
            byte maskR = (byte)((nodeCount >> 24) & 0xff);
            byte maskG = (byte)((nodeCount >> 16) & 0xff);
            byte maskB = (byte)((nodeCount >> 8) & 0xff);
            byte mmaskB = (byte)((nodeCount) & 0xff);

            double sa;
            double dca;

            int i;

            for(i = 0; i < propStoreAvailable; i++)
            {
                if(activeVersion[keywordsCache + i] != 0)
                {
                    maskA = maskR;
                    maskA /= 2;

                    if(maskA != 0)
                    {
                        colorR = urlList[colorHeader + 3 * i];
                        colorG = urlList[colorHeader + 3 * i + 1];
                        colorB = urlList[colorHeader + 3 * i + 2];

                        sa = (activeVersion[keywordsCache + i] * maskA)/255d/255d;

                        dca = 1 - sa;

                        // Each destination channel pairs with the colour byte one name along: blue
                        // with mmaskB, green with maskB and red with maskG. Keep this pairing when
                        // editing these lines.
                        colorB = (byte)(colorB * dca + mmaskB * sa);
                        colorG = (byte)(colorG * dca + maskB * sa);
                        colorR = (byte)(colorR * dca + maskG * sa);

                        urlList[colorHeader + 3 * i] = colorR;
                        urlList[colorHeader + 3 * i + 1] = colorG;
                        urlList[colorHeader + 3 * i + 2] = colorB;
                    }
                }
            }
        }
    }
}
