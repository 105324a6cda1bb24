/*
 * Blends a run of source pixels into a destination buffer in place. Each colour channel uses the
 * premultiplied difference formula Sca + Dca − 2·min(Sca·Da, Dca·Sa), and alpha uses Sa + Da −
 * Sa·Da. The four SortPane overrides cover packed ARGB ints or four bytes per pixel in R, G, B, A
 * order, each with either a per-pixel source run or one solid packed colour. Each pixel's coverage
 * byte is checked first: zero skips it, a partial value scales all four source channels, and a
 * source alpha of zero after scaling leaves the destination unchanged.
 */
using System;

namespace MivaFen.Render.Mono
{
    internal class PageQueue : ServerTable
    {
        public PageQueue() : base()
        {
        }

        /// <summary>
        /// Per-pixel packed source: for index 0 to filterList − 1 the destination is at
        /// generatorHandle + index, the source at uriMap + index and coverage at syncObjectCount +
        /// index. Nothing is written when filterList is zero or negative.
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

                    // Scaling uses (x·c + 255) >> 8, and c = 255 is skipped because that formula
                    // would return x unchanged. For c = 64, mR = 200 becomes (12800 + 255) >> 8 =
                    // 50.
                    if (rootVersion[syncObjectCount + index] < 0xff)
                    {
                        mR = (byte)((mR * rootVersion[syncObjectCount + index] + 0xff) >> 8);
                        mG = (byte)((mG * rootVersion[syncObjectCount + index] + 0xff) >> 8);
                        mB = (byte)((mB * rootVersion[syncObjectCount + index] + 0xff) >> 8);
                        mA = (byte)((mA * rootVersion[syncObjectCount + index] + 0xff) >> 8);
                    }

                    if (mA != 0)
                    {
                        a = (byte)((activeUserData[generatorHandle + index] >> 24) & 0xff);
                        r = (byte)((activeUserData[generatorHandle + index] >> 16) & 0xff);
                        g = (byte)((activeUserData[generatorHandle + index] >> 8) & 0xff);
                        b = (byte)((activeUserData[generatorHandle + index] >> 0) & 0xff);

                        // Math.Min compares the two cross products on the 0–65025 scale before
                        // doubling. Opaque example: mR = 200, r = 50 and a = mA = 255 give
                        // min(51000, 12750) = 12750, then (25500 + 255) >> 8 = 100, so r = 200 +
                        // 50 − 100 = 150, the absolute difference.
                        r = (byte)(mR + r - ((2 * Math.Min(mR * a, r * mA) + 0xff) >> 8));
                        g = (byte)(mG + g - ((2 * Math.Min(mG * a, g * mA) + 0xff) >> 8));
                        b = (byte)(mB + b - ((2 * Math.Min(mB * a, b * mA) + 0xff) >> 8));
                        // Alpha is the union of source and destination alpha, Sa + Da − Sa·Da,
                        // rounded through the same +255 then >> 8 step.
                        a = (byte)(mA + a - ((mA * a + 0xff) >> 8));

                        // Repacks as ARGB; an alpha of 128 or more lands in the sign bit, which
                        // the int holds as a raw bit pattern.
                        activeUserData[generatorHandle + index] = (a << 24) + (r << 16) + (g << 8) + b;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour overload: optionsToken is one ARGB value for every pixel, and coverage
        /// comes from uriMap starting at rootVersion.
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
                    // Unpacked inside the loop so each pixel starts from the unscaled colour,
                    // since the coverage step overwrites these locals.
                    mA = (byte)((optionsToken >> 24) & 0xff);
                    mR = (byte)((optionsToken >> 16) & 0xff);
                    mG = (byte)((optionsToken >> 8) & 0xff);
                    mB = (byte)((optionsToken >> 0) & 0xff);

                    if (uriMap[rootVersion + index] < 0xff)
                    {
                        mR = (byte)((mR * uriMap[rootVersion + index] + 0xff) >> 8);
                        mG = (byte)((mG * uriMap[rootVersion + index] + 0xff) >> 8);
                        mB = (byte)((mB * uriMap[rootVersion + index] + 0xff) >> 8);
                        mA = (byte)((mA * uriMap[rootVersion + index] + 0xff) >> 8);
                    }

                    // Coverage here is at least 1, so the scaled alpha is zero only when the
                    // colour's own alpha is zero, and then no pixel in the run changes.
                    if (mA != 0)
                    {
                        a = (byte)((activeUserData[generatorHandle + index] >> 24) & 0xff);
                        r = (byte)((activeUserData[generatorHandle + index] >> 16) & 0xff);
                        g = (byte)((activeUserData[generatorHandle + index] >> 8) & 0xff);
                        b = (byte)((activeUserData[generatorHandle + index] >> 0) & 0xff);

                        r = (byte)(mR + r - ((2 * Math.Min(mR * a, r * mA) + 0xff) >> 8));
                        g = (byte)(mG + g - ((2 * Math.Min(mG * a, g * mA) + 0xff) >> 8));
                        b = (byte)(mB + b - ((2 * Math.Min(mB * a, b * mA) + 0xff) >> 8));
                        a = (byte)(mA + a - ((mA * a + 0xff) >> 8));

                        activeUserData[generatorHandle + index] = (a << 24) + (r << 16) + (g << 8) + b;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-buffer overload: source and destination hold R, G, B, A at their offset + 4·index,
        /// while coverage stays one byte per pixel at syncObjectCount + index.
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

                        // With a transparent destination (a = 0 and r = 0), both products in the
                        // min are 0, so the source channel passes straight through; e.g. mR = 90
                        // gives 90 + 0 − 0 = 90.
                        r = (byte)(mR + r - ((2 * Math.Min(mR * a, r * mA) + 0xff) >> 8));
                        g = (byte)(mG + g - ((2 * Math.Min(mG * a, g * mA) + 0xff) >> 8));
                        b = (byte)(mB + b - ((2 * Math.Min(mB * a, b * mA) + 0xff) >> 8));
                        a = (byte)(mA + a - ((mA * a + 0xff) >> 8));

                        // Written back in R, G, B, A order to the four bytes just read.
                        activeUserData[generatorHandle + 4 * index] = r;
                        activeUserData[generatorHandle + 4 * index + 1] = g;
                        activeUserData[generatorHandle + 4 * index + 2] = b;
                        activeUserData[generatorHandle + 4 * index + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Solid ARGB colour into the four-byte buffer. Bits 16–23 become red and go to the first
        /// byte of each pixel, and bits 24–31 go to the fourth.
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

                        r = (byte)(mR + r - ((2 * Math.Min(mR * a, r * mA) + 0xff) >> 8));
                        g = (byte)(mG + g - ((2 * Math.Min(mG * a, g * mA) + 0xff) >> 8));
                        b = (byte)(mB + b - ((2 * Math.Min(mB * a, b * mA) + 0xff) >> 8));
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
