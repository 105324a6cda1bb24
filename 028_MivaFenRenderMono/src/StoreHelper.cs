/*
 * Blends source pixels into destination buffers in place with the hard-light rule. Per channel it
 * uses 2·Sca·Dca when 2·Sca < Sa, else Sa·Da − 2·(Da − Dca)·(Sa − Sca), each plus Sca·(1 − Da) +
 * Dca·(1 − Sa). The SortPane overrides serve four-channel buffers, packed ARGB ints or R, G, B, A
 * bytes. OpenPackage serves three-byte RGB destinations and EditComponent one-byte destinations,
 * both treating the destination as opaque and storing no alpha. Each override takes a per-pixel
 * source with its offset, or one solid packed colour, and runs the same steps: gate on coverage,
 * scale, skip zero alpha, read, blend, write.
 */
namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Applies the hard-light blend. Coverage scales the source alpha and the colour channels.
    /// </summary>
    internal class StoreHelper : ServerTable
    {
        public StoreHelper() : base()
        {
        }

        #region TransferMode.Method

        /// <summary>
        /// Packed ARGB destination and per-pixel packed ARGB source. Indices are generatorHandle +
        /// index, uriMap + index and syncObjectCount + index for index below filterList, and a
        /// pixel with zero coverage is skipped before the source is read.
        /// </summary>
        internal override void SortPane(int[] activeUserData, int generatorHandle, int filterList, int[] optionsToken, int uriMap,
            byte[] rootVersion, int syncObjectCount)
        {
            byte a, r, g, b;
            byte mA, mR, mG, mB;

            for (int index = 0; index < filterList; index++)
            {
                if (rootVersion[syncObjectCount + index] != 0)
                {
                    mA = (byte)((optionsToken[uriMap + index] >> 24) & 0xff);
                    mR = (byte)((optionsToken[uriMap + index] >> 16) & 0xff);
                    mG = (byte)((optionsToken[uriMap + index] >> 8) & 0xff);
                    mB = (byte)((optionsToken[uriMap + index] >> 0) & 0xff);

                    // mA, mR, mG and mB are all multiplied by coverage here.
                    if (rootVersion[syncObjectCount + index] < 0xff)
                    {
                        mA = (byte)((mA * rootVersion[syncObjectCount + index] + 0xff) >> 8);
                        mR = (byte)((mR * rootVersion[syncObjectCount + index] + 0xff) >> 8);
                        mG = (byte)((mG * rootVersion[syncObjectCount + index] + 0xff) >> 8);
                        mB = (byte)((mB * rootVersion[syncObjectCount + index] + 0xff) >> 8);
                    }

                    // Coverage is at least 1 here, so (mA·c + 255) >> 8 is zero only when mA was
                    // zero before scaling; this test therefore skips only sources that start fully
                    // transparent.
                    if (mA != 0)
                    {
                        a = (byte)((activeUserData[generatorHandle + index] >> 24) & 0xff);
                        r = (byte)((activeUserData[generatorHandle + index] >> 16) & 0xff);
                        g = (byte)((activeUserData[generatorHandle + index] >> 8) & 0xff);
                        b = (byte)((activeUserData[generatorHandle + index] >> 0) & 0xff);

                        // ia and ima are 255 − a and 255 − mA, the (1 − Da) and (1 − Sa) factors.
                        // ama is Sa·Da on the 0–65025 scale and is used only by the second arm.
                        byte ia = (byte)(0xff - a);
                        byte ima = (byte)(0xff - mA);
                        int ama = mA * a;

                        // The test 2·mR < mA picks the arm per channel. The +255 rounding term
                        // sits inside the second arm only, so the first arm is truncated by >> 8.
                        // With mA = a = 255, mR = 100 and r = 128 take the first arm: 200·128 =
                        // 25600, >> 8 = 100. With mR = 200 and r = 128 the second arm runs: 65025
                        // − 2·127·55 + 255 = 51310, >> 8 = 200.
                        r = (byte)((2 * mR < mA ? 2 * mR * r + mR * ia + r * ima : ama - 2 * (a - r) * (mA - mR) + mR * ia + r * ima + 0xff) >> 8);
                        g = (byte)((2 * mG < mA ? 2 * mG * g + mG * ia + g * ima : ama - 2 * (a - g) * (mA - mG) + mG * ia + g * ima + 0xff) >> 8);
                        b = (byte)((2 * mB < mA ? 2 * mB * b + mB * ia + b * ima : ama - 2 * (a - b) * (mA - mB) + mB * ia + b * ima + 0xff) >> 8);
                        // Alpha is Sa + Da − Sa·Da. For mA = 255 it is 255 whatever a is, since
                        // (255·a + 255) >> 8 equals a.
                        a = (byte)(mA + a - ((mA * a + 0xff) >> 8));

                        // Alpha goes back into bits 24–31, matching the unpacking above; values of
                        // 128 or more set the int's sign bit.
                        activeUserData[generatorHandle + index] = (a << 24) + (r << 16) + (g << 8) + b;
                    }
                }
            }
        }

        /// <summary>
        /// Solid ARGB colour overload. Coverage scales the unpacked alpha and colour channels.
        /// </summary>
        internal override void SortPane(int[] activeUserData, int generatorHandle, int filterList, int optionsToken,
            byte[] uriMap, int rootVersion)
        {
            byte a, r, g, b;
            byte mA, mR, mG, mB;

            for (int index = 0; index < filterList; index++)
            {
                if (uriMap[rootVersion + index] != 0)
                {
                    // Unpacked fresh for each pixel because the coverage step overwrites these
                    // locals; the int keeps alpha in bits 24–31.
                    mA = (byte)((optionsToken >> 24) & 0xff);
                    mR = (byte)((optionsToken >> 16) & 0xff);
                    mG = (byte)((optionsToken >> 8) & 0xff);
                    mB = (byte)((optionsToken >> 0) & 0xff);

                    // The coverage offset is rootVersion + index, while the same colour serves
                    // every pixel. For example, opaque white at c = 128 becomes (32640 + 255) >> 8
                    // = 128 in every channel.
                    if (uriMap[rootVersion + index] < 0xff)
                    {
                        mA = (byte)((mA * (uriMap[rootVersion + index]) + 0xff) >> 8);
                        mR = (byte)((mR * (uriMap[rootVersion + index]) + 0xff) >> 8);
                        mG = (byte)((mG * (uriMap[rootVersion + index]) + 0xff) >> 8);
                        mB = (byte)((mB * (uriMap[rootVersion + index]) + 0xff) >> 8);
                    }

                    if (mA != 0)
                    {
                        a = (byte)((activeUserData[generatorHandle + index] >> 24) & 0xff);
                        r = (byte)((activeUserData[generatorHandle + index] >> 16) & 0xff);
                        g = (byte)((activeUserData[generatorHandle + index] >> 8) & 0xff);
                        b = (byte)((activeUserData[generatorHandle + index] >> 0) & 0xff);

                        byte ia = (byte)(0xff - a);
                        byte ima = (byte)(0xff - mA);
                        int ama = mA * a;

                        // The arm is chosen per channel, as in the per-pixel overload. For
                        // half-covered white (mA = mR = 128) the test 256 < 128 is false, so the
                        // second arm runs.
                        r = (byte)((2 * mR < mA ? 2 * mR * r + mR * ia + r * ima : ama - 2 * (a - r) * (mA - mR) + mR * ia + r * ima + 0xff) >> 8);
                        g = (byte)((2 * mG < mA ? 2 * mG * g + mG * ia + g * ima : ama - 2 * (a - g) * (mA - mG) + mG * ia + g * ima + 0xff) >> 8);
                        b = (byte)((2 * mB < mA ? 2 * mB * b + mB * ia + b * ima : ama - 2 * (a - b) * (mA - mB) + mB * ia + b * ima + 0xff) >> 8);
                        a = (byte)(mA + a - ((mA * a + 0xff) >> 8));

                        activeUserData[generatorHandle + index] = (a << 24) + (r << 16) + (g << 8) + b;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-buffer overload: four bytes per pixel in R, G, B, A order at generatorHandle +
        /// 4·index and uriMap + 4·index, with coverage one byte per pixel at syncObjectCount +
        /// index.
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
                    mR = optionsToken[uriMap + 4 * index];
                    mG = optionsToken[uriMap + 4 * index + 1];
                    mB = optionsToken[uriMap + 4 * index + 2];
                    mA = optionsToken[uriMap + 4 * index + 3];

                    if (rootVersion[syncObjectCount + index] < 0xff)
                    {
                        mA = (byte)((mA * rootVersion[syncObjectCount + index] + 0xff) >> 8);
                        mR = (byte)((mR * rootVersion[syncObjectCount + index] + 0xff) >> 8);
                        mG = (byte)((mG * rootVersion[syncObjectCount + index] + 0xff) >> 8);
                        mB = (byte)((mB * rootVersion[syncObjectCount + index] + 0xff) >> 8);
                    }

                    if (mA != 0)
                    {
                        r = activeUserData[generatorHandle + 4 * index];
                        g = activeUserData[generatorHandle + 4 * index + 1];
                        b = activeUserData[generatorHandle + 4 * index + 2];
                        a = activeUserData[generatorHandle + 4 * index + 3];

                        byte ia = (byte)(0xff - a);
                        byte ima = (byte)(0xff - mA);
                        int ama = mA * a;

                        // The arithmetic matches the int overloads; only the channel addressing
                        // differs.
                        r = (byte)((2 * mR < mA ? 2 * mR * r + mR * ia + r * ima : ama - 2 * (a - r) * (mA - mR) + mR * ia + r * ima + 0xff) >> 8);
                        g = (byte)((2 * mG < mA ? 2 * mG * g + mG * ia + g * ima : ama - 2 * (a - g) * (mA - mG) + mG * ia + g * ima + 0xff) >> 8);
                        b = (byte)((2 * mB < mA ? 2 * mB * b + mB * ia + b * ima : ama - 2 * (a - b) * (mA - mB) + mB * ia + b * ima + 0xff) >> 8);
                        a = (byte)(mA + a - ((mA * a + 0xff) >> 8));

                        // Channels are stored back at the same four offsets they were read from,
                        // in R, G, B, A order.
                        activeUserData[generatorHandle + 4 * index] = r;
                        activeUserData[generatorHandle + 4 * index + 1] = g;
                        activeUserData[generatorHandle + 4 * index + 2] = b;
                        activeUserData[generatorHandle + 4 * index + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Solid packed ARGB colour into the R, G, B, A byte buffer. Bits 16–23 go to the first
        /// byte of each pixel and bits 24–31 to the fourth.
        /// </summary>
        internal override void SortPane(byte[] activeUserData, int generatorHandle, int filterList, int optionsToken,
            byte[] uriMap, int rootVersion)
        {
            byte a, r, g, b;
            byte mA, mR, mG, mB;

            for (int index = 0; index < filterList; index++)
            {
                if (uriMap[rootVersion + index] != 0)
                {
                    mA = (byte)((optionsToken >> 24) & 0xff);
                    mR = (byte)((optionsToken >> 16) & 0xff);
                    mG = (byte)((optionsToken >> 8) & 0xff);
                    mB = (byte)((optionsToken >> 0) & 0xff);

                    if (uriMap[rootVersion + index] < 0xff)
                    {
                        mA = (byte)((mA * (uriMap[rootVersion + index]) + 0xff) >> 8);
                        mR = (byte)((mR * (uriMap[rootVersion + index]) + 0xff) >> 8);
                        mG = (byte)((mG * (uriMap[rootVersion + index]) + 0xff) >> 8);
                        mB = (byte)((mB * (uriMap[rootVersion + index]) + 0xff) >> 8);
                    }

                    if (mA != 0)
                    {
                        r = activeUserData[generatorHandle + 4 * index];
                        g = activeUserData[generatorHandle + 4 * index + 1];
                        b = activeUserData[generatorHandle + 4 * index + 2];
                        a = activeUserData[generatorHandle + 4 * index + 3];

                        byte ia = (byte)(0xff - a);
                        byte ima = (byte)(0xff - mA);
                        int ama = mA * a;

                        r = (byte)((2 * mR < mA ? 2 * mR * r + mR * ia + r * ima : ama - 2 * (a - r) * (mA - mR) + mR * ia + r * ima + 0xff) >> 8);
                        g = (byte)((2 * mG < mA ? 2 * mG * g + mG * ia + g * ima : ama - 2 * (a - g) * (mA - mG) + mG * ia + g * ima + 0xff) >> 8);
                        b = (byte)((2 * mB < mA ? 2 * mB * b + mB * ia + b * ima : ama - 2 * (a - b) * (mA - mB) + mB * ia + b * ima + 0xff) >> 8);
                        a = (byte)(mA + a - ((mA * a + 0xff) >> 8));

                        activeUserData[generatorHandle + 4 * index] = r;
                        activeUserData[generatorHandle + 4 * index + 1] = g;
                        activeUserData[generatorHandle + 4 * index + 2] = b;
                        activeUserData[generatorHandle + 4 * index + 3] = a;
                    }
                }
            }
        }

        #endregion TransferMode.Method

        #region StorageMethod.Method

        /// <summary>
        /// Three-byte destination: each pixel sits at generatorHandle + 3·index as R, G, B with no
        /// alpha. The source is four R, G, B, A bytes at uriMap + 4·index, and coverage is one byte
        /// at syncObjectCount + index.
        /// </summary>
        internal override void OpenPackage(byte[] activeUserData, int generatorHandle, int filterList, byte[] optionsToken, int uriMap,
            byte[] rootVersion, int syncObjectCount)
        {
            // The destination is treated as fully opaque, so Da is the constant 255 in the
            // formula.
            const byte opaque = 0xff;

            byte r, g, b;
            byte mA, mR, mG, mB;

            for (int index = 0; index < filterList; index++)
            {
                if (rootVersion[syncObjectCount + index] != 0)
                {
                    mR = optionsToken[uriMap + 4 * index];
                    mG = optionsToken[uriMap + 4 * index + 1];
                    mB = optionsToken[uriMap + 4 * index + 2];
                    mA = optionsToken[uriMap + 4 * index + 3];

                    if (rootVersion[syncObjectCount + index] < 0xff)
                    {
                        mA = (byte)((mA * rootVersion[syncObjectCount + index] + 0xff) >> 8);
                        mR = (byte)((mR * rootVersion[syncObjectCount + index] + 0xff) >> 8);
                        mG = (byte)((mG * rootVersion[syncObjectCount + index] + 0xff) >> 8);
                        mB = (byte)((mB * rootVersion[syncObjectCount + index] + 0xff) >> 8);
                    }

                    if (mA != 0)
                    {
                        r = activeUserData[generatorHandle + 3 * index];
                        g = activeUserData[generatorHandle + 3 * index + 1];
                        b = activeUserData[generatorHandle + 3 * index + 2];

                        // With Da = 255, ia is always 0, so the Sca·(1 − Da) terms vanish, and ama
                        // = (mA << 8) − mA equals mA·255, the Sa·Da product.
                        byte ia = (byte)(0xff - opaque);
                        byte ima = (byte)(0xff - mA);
                        int ama = (mA << 8) - mA;

                        // Example with mA = 128, mR = 100 and r = 200: 200 < 128 is false, so the
                        // second arm gives 32640 − 2·55·28 + 0 + 200·127 + 255 = 55215, and 55215
                        // >> 8 = 215.
                        r = (byte)((2 * mR < mA ? 2 * mR * r + mR * ia + r * ima : ama - 2 * (opaque - r) * (mA - mR) + mR * ia + r * ima + 0xff) >> 8);
                        g = (byte)((2 * mG < mA ? 2 * mG * g + mG * ia + g * ima : ama - 2 * (opaque - g) * (mA - mG) + mG * ia + g * ima + 0xff) >> 8);
                        b = (byte)((2 * mB < mA ? 2 * mB * b + mB * ia + b * ima : ama - 2 * (opaque - b) * (mA - mB) + mB * ia + b * ima + 0xff) >> 8);

                        // No alpha is written: the three bytes per pixel hold colour only.
                        activeUserData[generatorHandle + 3 * index] = r;
                        activeUserData[generatorHandle + 3 * index + 1] = g;
                        activeUserData[generatorHandle + 3 * index + 2] = b;
                    }
                }
            }
        }

        /// <summary>
        /// Solid ARGB colour blended into an opaque three-byte RGB buffer. Alpha and colour are
        /// scaled by coverage.
        /// </summary>
        internal override void OpenPackage(byte[] activeUserData, int generatorHandle, int filterList, int optionsToken, byte[] uriMap,
            int rootVersion)
        {
            const byte opaque = 0xff;

            byte r, g, b;
            byte mA, mR, mG, mB;

            for (int index = 0; index < filterList; index++)
            {
                if (uriMap[rootVersion + index] != 0)
                {
                    // The packed colour uses ARGB bit order while the destination bytes run R, G,
                    // B, so bits 16–23 land in the first byte.
                    mA = (byte)((optionsToken >> 24) & 0xff);
                    mR = (byte)((optionsToken >> 16) & 0xff);
                    mG = (byte)((optionsToken >> 8) & 0xff);
                    mB = (byte)((optionsToken >> 0) & 0xff);

                    if (uriMap[rootVersion + index] < 0xff)
                    {
                        mA = (byte)((mA * (uriMap[rootVersion + index]) + 0xff) >> 8);
                        mR = (byte)((mR * (uriMap[rootVersion + index]) + 0xff) >> 8);
                        mG = (byte)((mG * (uriMap[rootVersion + index]) + 0xff) >> 8);
                        mB = (byte)((mB * (uriMap[rootVersion + index]) + 0xff) >> 8);
                    }

                    if (mA != 0)
                    {
                        r = activeUserData[generatorHandle + 3 * index];
                        g = activeUserData[generatorHandle + 3 * index + 1];
                        b = activeUserData[generatorHandle + 3 * index + 2];

                        // As in the per-pixel overload, ia is 0 and ama is mA·255 because the
                        // destination alpha is taken as 255.
                        byte ia = (byte)(0xff - opaque);
                        byte ima = (byte)(0xff - mA);
                        int ama = (mA << 8) - mA;

                        r = (byte)((2 * mR < mA ? 2 * mR * r + mR * ia + r * ima : ama - 2 * (opaque - r) * (mA - mR) + mR * ia + r * ima + 0xff) >> 8);
                        g = (byte)((2 * mG < mA ? 2 * mG * g + mG * ia + g * ima : ama - 2 * (opaque - g) * (mA - mG) + mG * ia + g * ima + 0xff) >> 8);
                        b = (byte)((2 * mB < mA ? 2 * mB * b + mB * ia + b * ima : ama - 2 * (opaque - b) * (mA - mB) + mB * ia + b * ima + 0xff) >> 8);

                        activeUserData[generatorHandle + 3 * index] = r;
                        activeUserData[generatorHandle + 3 * index + 1] = g;
                        activeUserData[generatorHandle + 3 * index + 2] = b;
                    }
                }
            }
        }

        /// <summary>
        /// Single-channel destination, one byte per pixel at generatorHandle + index. The source
        /// holds two bytes per pixel, value then alpha, at uriMap + 2·index, and coverage is one
        /// byte at syncObjectCount + index.
        /// </summary>
        internal override void EditComponent(byte[] activeUserData, int generatorHandle, int filterList, byte[] optionsToken, int uriMap,
            byte[] rootVersion, int syncObjectCount)
        {
            const byte opaque = 0xff;

            byte g;
            byte mA, mG;

            for (int index = 0; index < filterList; index++)
            {
                if (rootVersion[syncObjectCount + index] != 0)
                {
                    mG = optionsToken[uriMap + 2 * index];
                    mA = optionsToken[uriMap + 2 * index + 1];

                    if (rootVersion[syncObjectCount + index] < 0xff)
                    {
                        mA = (byte)((mA * rootVersion[syncObjectCount + index] + 0xff) >> 8);
                        mG = (byte)((mG * rootVersion[syncObjectCount + index] + 0xff) >> 8);
                    }

                    if (mA != 0)
                    {
                        g = activeUserData[generatorHandle + index];

                        // With Da fixed at 255, ia is 0 and ama is mA·255, so of the two extra
                        // terms only g·(255 − mA) survives.
                        byte ia = (byte)(0xff - opaque);
                        byte ima = (byte)(0xff - mA);
                        int ama = (mA << 8) - mA;

                        // Example with mA = 255, mG = 50 and g = 100: 100 < 255 takes the first
                        // arm, 2·50·100 = 10000, and 10000 >> 8 = 39.
                        g = (byte)((2 * mG < mA ? 2 * mG * g + mG * ia + g * ima : ama - 2 * (opaque - g) * (mA - mG) + mG * ia + g * ima + 0xff) >> 8);

                        activeUserData[generatorHandle + index] = g;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour variant for the one-byte destination, with coverage read from uriMap at
        /// rootVersion + index.
        /// </summary>
        internal override void EditComponent(byte[] activeUserData, int generatorHandle, int filterList, int optionsToken, byte[] uriMap,
            int rootVersion)
        {
            const byte opaque = 0xff;

            byte g;
            byte mA, mG;

            for (int index = 0; index < filterList; index++)
            {
                if (uriMap[rootVersion + index] != 0)
                {
                    // Only the low 16 bits are read: alpha from bits 8–15 and the value from bits
                    // 0–7, unlike the ARGB layout of the four-channel overloads.
                    mA = (byte)((optionsToken >> 8) & 0xff);
                    mG = (byte)((optionsToken >> 0) & 0xff);

                    if (uriMap[rootVersion + index] < 0xff)
                    {
                        mA = (byte)((mA * (uriMap[rootVersion + index]) + 0xff) >> 8);
                        mG = (byte)((mG * (uriMap[rootVersion + index]) + 0xff) >> 8);
                    }

                    if (mA != 0)
                    {
                        g = activeUserData[generatorHandle + index];

                        byte ia = (byte)(0xff - opaque);
                        byte ima = (byte)(0xff - mA);
                        int ama = (mA << 8) - mA;

                        // Same hard-light arms as the per-pixel overload, with the destination
                        // alpha fixed at 255.
                        g = (byte)((2 * mG < mA ? 2 * mG * g + mG * ia + g * ima : ama - 2 * (opaque - g) * (mA - mG) + mG * ia + g * ima + 0xff) >> 8);

                        activeUserData[generatorHandle + index] = g;
                    }
                }
            }
        }

        #endregion StorageMethod.Method
    }
}
