/*
 * Blends a run of source pixels into a destination buffer in place. Each colour channel uses the
 * premultiplied exclusion formula Sca·Da + Dca·Sa − 2·Sca·Dca + Sca·(1 − Da) + Dca·(1 − Sa), and
 * alpha uses Sa + Da − Sa·Da. The four SortPane overrides differ only in layout: packed ARGB ints
 * or four bytes per pixel in R, G, B, A order, with either a per-pixel source run or one solid
 * colour. In every overload a per-pixel coverage byte first gates the pixel and scales the source.
 * The destination is then read, blended and written back, and the overrides keep no state of their
 * own.
 */
namespace MivaFen.Render.Mono
{
    internal class ConditionTree : ServerTable
    {
        public ConditionTree() : base()
        {
        }

        /// <summary>
        /// Packed-ARGB destination with a per-pixel packed-ARGB source. For index 0 to filterList −
        /// 1 it reads activeUserData at generatorHandle + index, optionsToken at uriMap + index and
        /// coverage from rootVersion at syncObjectCount + index. All three ranges must lie inside
        /// their arrays or indexing throws, and a filterList of zero or less writes nothing.
        /// </summary>
        internal override void SortPane(int[] activeUserData, int generatorHandle, int filterList, int[] optionsToken, int uriMap,
            byte[] rootVersion, int syncObjectCount)
        {
            byte a, r, g, b;
            byte mA, mR, mG, mB;

            for (int index = 0; index < filterList; index++)
            {
                // Zero coverage leaves the destination pixel untouched without reading the source.
                if (rootVersion[syncObjectCount + index] != 0)
                {
                    // The packed source keeps alpha in bits 24–31, red in 16–23, green in 8–15 and
                    // blue in 0–7.
                    mA = (byte)((optionsToken[uriMap + index] >> 24) & 0xff);
                    mR = (byte)((optionsToken[uriMap + index] >> 16) & 0xff);
                    mG = (byte)((optionsToken[uriMap + index] >> 8) & 0xff);
                    mB = (byte)((optionsToken[uriMap + index] >> 0) & 0xff);

                    // Full coverage skips the scaling, because (x·c + 255) >> 8 returns x
                    // unchanged at c = 255 anyway. For partial coverage, e.g. mA = 200 and c =
                    // 128, the result is (25600 + 255) >> 8 = 100.
                    if (rootVersion[syncObjectCount + index] < 0xff)
                    {
                        mR = (byte)((mR * rootVersion[syncObjectCount + index] + 0xff) >> 8);
                        mG = (byte)((mG * rootVersion[syncObjectCount + index] + 0xff) >> 8);
                        mB = (byte)((mB * rootVersion[syncObjectCount + index] + 0xff) >> 8);
                        mA = (byte)((mA * rootVersion[syncObjectCount + index] + 0xff) >> 8);
                    }

                    // Since coverage is at least 1 here, (mA·c + 255) >> 8 is zero only when mA
                    // was already zero, so this skips only fully transparent source pixels and
                    // leaves the destination as it was.
                    if (mA != 0)
                    {
                        a = (byte)((activeUserData[generatorHandle + index] >> 24) & 0xff);
                        r = (byte)((activeUserData[generatorHandle + index] >> 16) & 0xff);
                        g = (byte)((activeUserData[generatorHandle + index] >> 8) & 0xff);
                        b = (byte)((activeUserData[generatorHandle + index] >> 0) & 0xff);

                        // ia and ima are the complements 255 − a and 255 − mA, the (1 − Da) and (1
                        // − Sa) terms of the formula.
                        byte ia = (byte)(0xff - a);
                        byte ima = (byte)(0xff - mA);

                        // Products sit on the 0–65025 scale, and adding 255 before >> 8 brings
                        // them back to 0–255. With both pixels opaque (ia = ima = 0), mR = 255 and
                        // r = 255 give 65025 + 65025 − 130050 + 255 = 255, which shifts to 0. mR =
                        // 255 and r = 0 give 65280 >> 8 = 255.
                        r = (byte)((mR * a + r * mA - 2 * mR * r + mR * ia + r * ima + 0xff) >> 8);
                        g = (byte)((mG * a + g * mA - 2 * mG * g + mG * ia + g * ima + 0xff) >> 8);
                        b = (byte)((mB * a + b * mA - 2 * mB * b + mB * ia + b * ima + 0xff) >> 8);
                        // Alpha is the source-over union: mA = 128 and a = 128 give (16384 + 255)
                        // >> 8 = 64, so the result is 128 + 128 − 64 = 192.
                        a = (byte)(mA + a - ((mA * a + 0xff) >> 8));

                        // Repacks in ARGB order; shifting an alpha of 128 or more by 24 sets the
                        // sign bit, which the int holds as a raw bit pattern.
                        activeUserData[generatorHandle + index] = (a << 24) + (r << 16) + (g << 8) + b;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour variant: optionsToken is one packed ARGB value used for every pixel, uriMap
        /// holds the coverage bytes and rootVersion is their start offset. The blend arithmetic
        /// matches the per-pixel overload.
        /// </summary>
        internal override void SortPane(int[] activeUserData, int generatorHandle, int filterList, int optionsToken, byte[] uriMap,
            int rootVersion)
        {
            byte a, r, g, b;
            byte mA, mR, mG, mB;

            for (int index = 0; index < filterList; index++)
            {
                if (uriMap[rootVersion + index] != 0)
                {
                    // The colour is unpacked afresh for each pixel because the coverage scaling
                    // below overwrites mA through mB.
                    mA = (byte)((optionsToken >> 24) & 0xff);
                    mR = (byte)((optionsToken >> 16) & 0xff);
                    mG = (byte)((optionsToken >> 8) & 0xff);
                    mB = (byte)((optionsToken >> 0) & 0xff);

                    if (uriMap[rootVersion + index] < 0xff)
                    {
                        mR = (byte)((mR * (uriMap[rootVersion + index]) + 0xff) >> 8);
                        mG = (byte)((mG * (uriMap[rootVersion + index]) + 0xff) >> 8);
                        mB = (byte)((mB * (uriMap[rootVersion + index]) + 0xff) >> 8);
                        mA = (byte)((mA * (uriMap[rootVersion + index]) + 0xff) >> 8);
                    }

                    if (mA != 0)
                    {
                        a = (byte)((activeUserData[generatorHandle + index] >> 24) & 0xff);
                        r = (byte)((activeUserData[generatorHandle + index] >> 16) & 0xff);
                        g = (byte)((activeUserData[generatorHandle + index] >> 8) & 0xff);
                        b = (byte)((activeUserData[generatorHandle + index] >> 0) & 0xff);

                        byte ia = (byte)(0xff - a);
                        byte ima = (byte)(0xff - mA);

                        r = (byte)((mR * a + r * mA - 2 * mR * r + mR * ia + r * ima + 0xff) >> 8);
                        g = (byte)((mG * a + g * mA - 2 * mG * g + mG * ia + g * ima + 0xff) >> 8);
                        b = (byte)((mB * a + b * mA - 2 * mB * b + mB * ia + b * ima + 0xff) >> 8);
                        a = (byte)(mA + a - ((mA * a + 0xff) >> 8));

                        activeUserData[generatorHandle + index] = (a << 24) + (r << 16) + (g << 8) + b;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-buffer variant: destination and source store four bytes per pixel in R, G, B, A
        /// order, so a pixel starts at its offset + 4·index. Coverage is still one byte per pixel
        /// at syncObjectCount + index.
        /// </summary>
        internal override void SortPane(byte[] activeUserData, int generatorHandle, int filterList, byte[] optionsToken, int uriMap,
            byte[] rootVersion, int syncObjectCount)
        {
            byte a, r, g, b;
            byte mA, mR, mG, mB;

            for (int index = 0; index < filterList; index++)
            {
                if (rootVersion[syncObjectCount + index] != 0)
                {
                    // Byte order here is R, G, B, A, unlike the alpha-high bit packing of the int
                    // overloads.
                    mR = optionsToken[uriMap + 4 * index];
                    mG = optionsToken[uriMap + 4 * index + 1];
                    mB = optionsToken[uriMap + 4 * index + 2];
                    mA = optionsToken[uriMap + 4 * index + 3];

                    if (rootVersion[syncObjectCount + index] < 0xff)
                    {
                        mR = (byte)((mR * rootVersion[syncObjectCount + index] + 0xff) >> 8);
                        mG = (byte)((mG * rootVersion[syncObjectCount + index] + 0xff) >> 8);
                        mB = (byte)((mB * rootVersion[syncObjectCount + index] + 0xff) >> 8);
                        mA = (byte)((mA * rootVersion[syncObjectCount + index] + 0xff) >> 8);
                    }

                    if (mA != 0)
                    {
                        r = activeUserData[generatorHandle + 4 * index];
                        g = activeUserData[generatorHandle + 4 * index + 1];
                        b = activeUserData[generatorHandle + 4 * index + 2];
                        a = activeUserData[generatorHandle + 4 * index + 3];

                        byte ia = (byte)(0xff - a);
                        byte ima = (byte)(0xff - mA);

                        r = (byte)((mR * a + r * mA - 2 * mR * r + mR * ia + r * ima + 0xff) >> 8);
                        g = (byte)((mG * a + g * mA - 2 * mG * g + mG * ia + g * ima + 0xff) >> 8);
                        b = (byte)((mB * a + b * mA - 2 * mB * b + mB * ia + b * ima + 0xff) >> 8);
                        a = (byte)(mA + a - ((mA * a + 0xff) >> 8));

                        // The four channels are written back to the same offsets they were read
                        // from.
                        activeUserData[generatorHandle + 4 * index] = r;
                        activeUserData[generatorHandle + 4 * index + 1] = g;
                        activeUserData[generatorHandle + 4 * index + 2] = b;
                        activeUserData[generatorHandle + 4 * index + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Solid packed ARGB colour blended into the four-byte R, G, B, A buffer, with coverage
        /// read from uriMap at rootVersion + index.
        /// </summary>
        internal override void SortPane(byte[] activeUserData, int generatorHandle, int filterList, int optionsToken, byte[] uriMap,
            int rootVersion)
        {
            byte a, r, g, b;
            byte mA, mR, mG, mB;

            for (int index = 0; index < filterList; index++)
            {
                if (uriMap[rootVersion + index] != 0)
                {
                    // The int colour keeps the ARGB bit layout even though the destination bytes
                    // run R, G, B, A, so bits 16–23 end up in the first byte of each pixel.
                    mA = (byte)((optionsToken >> 24) & 0xff);
                    mR = (byte)((optionsToken >> 16) & 0xff);
                    mG = (byte)((optionsToken >> 8) & 0xff);
                    mB = (byte)((optionsToken >> 0) & 0xff);

                    if (uriMap[rootVersion + index] < 0xff)
                    {
                        mR = (byte)((mR * (uriMap[rootVersion + index]) + 0xff) >> 8);
                        mG = (byte)((mG * (uriMap[rootVersion + index]) + 0xff) >> 8);
                        mB = (byte)((mB * (uriMap[rootVersion + index]) + 0xff) >> 8);
                        mA = (byte)((mA * (uriMap[rootVersion + index]) + 0xff) >> 8);
                    }

                    if (mA != 0)
                    {
                        r = activeUserData[generatorHandle + 4 * index];
                        g = activeUserData[generatorHandle + 4 * index + 1];
                        b = activeUserData[generatorHandle + 4 * index + 2];
                        a = activeUserData[generatorHandle + 4 * index + 3];

                        byte ia = (byte)(0xff - a);
                        byte ima = (byte)(0xff - mA);

                        r = (byte)((mR * a + r * mA - 2 * mR * r + mR * ia + r * ima + 0xff) >> 8);
                        g = (byte)((mG * a + g * mA - 2 * mG * g + mG * ia + g * ima + 0xff) >> 8);
                        b = (byte)((mB * a + b * mA - 2 * mB * b + mB * ia + b * ima + 0xff) >> 8);
                        a = (byte)(mA + a - ((mA * a + 0xff) >> 8));

                        activeUserData[generatorHandle + 4 * index] = r;
                        activeUserData[generatorHandle + 4 * index + 1] = g;
                        activeUserData[generatorHandle + 4 * index + 2] = b;
                        activeUserData[generatorHandle + 4 * index + 3] = a;
                    }
                }
            }
        }
    }
}
