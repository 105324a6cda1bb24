/*
 * Combines a run of source pixels into a destination buffer in place with a difference-style
 * blend. Each channel becomes s + d − ((2·min(s·da, d·sa) + 255) >> 8), and alpha becomes the
 * union sa + da − sa·da/256. The source colour and alpha are first scaled by a per-pixel mask
 * byte, and a zero mask or zero source alpha leaves the pixel unchanged. Four overloads cover a
 * packed ARGB int destination or a four-byte R, G, B, A byte destination, each taking either a
 * source array or one packed ARGB colour.
 */
using System;
using System.Linq;

namespace SeldaZo
{
    internal class FunctionInfo : AspectSet
    {
        public FunctionInfo()
        {
        }

        /// <summary>
        /// Int buffers hold packed ARGB with alpha in bits 24–31, and the mask supplies one byte
        /// per pixel starting at lockCount.
        /// </summary>
        internal override void DisableSolution(int[] activeName, int keywordsDisposed, int filterID, int[] cancelCollection, int handlerCollection, byte[] activeVariable, int lockCount)
        {
            for (int i = 0; i < filterID; i++)
            {
                if (activeVariable[lockCount + i] == 0)
                    continue;

                byte alpha1 = (byte)((cancelCollection[handlerCollection + i] >> 24) & 0xff);
                byte r1 = (byte)((cancelCollection[handlerCollection + i] >> 16) & 0xff);
                byte g1 = (byte)((cancelCollection[handlerCollection + i] >> 8) & 0xff);
                byte b1 = (byte)((cancelCollection[handlerCollection + i]) & 0xff);

                // Scales all four source values by the mask as (x*m+255)>>8. At m=255 this returns
                // x unchanged, since ((x+1)*255)>>8 is x for every byte, so the branch only skips
                // work. With m=128, a red of 200 becomes (25600+255)>>8 = 100.
                if (activeVariable[lockCount + i] != 255)
                {
                    r1 = (byte)((r1 * activeVariable[lockCount + i] + 0xff) >> 8);
                    g1 = (byte)((g1 * activeVariable[lockCount + i] + 0xff) >> 8);
                    b1 = (byte)((b1 * activeVariable[lockCount + i] + 0xff) >> 8);
                    alpha1 = (byte)((alpha1 * activeVariable[lockCount + i] + 0xff) >> 8);
                }

                // Because (x*m+255)>>8 is at least 1 whenever x and m are both nonzero, this skips
                // only sources whose alpha was already 0.
                if (alpha1 == 0)
                    continue;

                byte alpha2 = (byte)((activeName[keywordsDisposed + i] >> 24) & 0xff);
                byte r2 = (byte)((activeName[keywordsDisposed + i] >> 16) & 0xff);
                byte g2 = (byte)((activeName[keywordsDisposed + i] >> 8) & 0xff);
                byte b2 = (byte)((activeName[keywordsDisposed + i]) & 0xff);

                // A difference blend on mask-scaled channels. With both pixels opaque, red 200
                // over red 100 gives min(51000, 25500) = 25500, then (51000+255)>>8 = 200, and
                // 200+100−200 = 100, the absolute difference.
                r2 = (byte)(r1 + r2 - (((2 * Math.Min(r1 * alpha2, r2 * alpha1)) + 255) >> 8));
                g2 = (byte)(g1 + g2 - (((2 * Math.Min(g1 * alpha2, g2 * alpha1)) + 255) >> 8));
                b2 = (byte)(b1 + b2 - (((2 * Math.Min(b1 * alpha2, b2 * alpha1)) + 255) >> 8));
                // Alpha union: with a1 = a2 = 128, (16384+255)>>8 = 64, so the new alpha is
                // 128+128−64 = 192.
                alpha2 = (byte)(alpha1 + alpha2 - ((alpha1 * alpha2 + 0xff) >> 8));

                activeName[keywordsDisposed + i] = (alpha2 << 24)
                    + (r2 << 16)
                    + (g2 << 8)
                    + (b2);
            }
        }

        /// <summary>
        /// Same blend with one packed ARGB colour for every pixel. The colour is unpacked inside
        /// the loop because the mask scaling overwrites r1, g1, b1 and alpha1.
        /// </summary>
        internal override void DisableSolution(int[] activeName, int keywordsDisposed, int filterID, int cancelCollection, byte[] handlerCollection, int activeVariable)
        {
            for (int i = 0; i < filterID; i++)
            {
                if (handlerCollection[activeVariable + i] == 0)
                    continue;

                byte alpha1 = (byte)((cancelCollection >> 24) & 0xff);
                byte r1 = (byte)((cancelCollection >> 16) & 0xff);
                byte g1 = (byte)((cancelCollection >> 8) & 0xff);
                byte b1 = (byte)((cancelCollection) & 0xff);

                // A mask of 255 would leave the values unchanged, so scaling is skipped.
                if (handlerCollection[activeVariable + i] != 255)
                {
                    r1 = (byte)((r1 * handlerCollection[activeVariable + i] + 0xff) >> 8);
                    g1 = (byte)((g1 * handlerCollection[activeVariable + i] + 0xff) >> 8);
                    b1 = (byte)((b1 * handlerCollection[activeVariable + i] + 0xff) >> 8);
                    alpha1 = (byte)((alpha1 * handlerCollection[activeVariable + i] + 0xff) >> 8);
                }

                if (alpha1 == 0)
                    continue;

                byte alpha2 = (byte)((activeName[keywordsDisposed + i] >> 24) & 0xff);
                byte r2 = (byte)((activeName[keywordsDisposed + i] >> 16) & 0xff);
                byte g2 = (byte)((activeName[keywordsDisposed + i] >> 8) & 0xff);
                byte b2 = (byte)((activeName[keywordsDisposed + i]) & 0xff);

                r2 = (byte)(r1 + r2 - (((2 * Math.Min(r1 * alpha2, r2 * alpha1)) + 255) >> 8));
                g2 = (byte)(g1 + g2 - (((2 * Math.Min(g1 * alpha2, g2 * alpha1)) + 255) >> 8));
                b2 = (byte)(b1 + b2 - (((2 * Math.Min(b1 * alpha2, b2 * alpha1)) + 255) >> 8));
                alpha2 = (byte)(alpha1 + alpha2 - ((alpha1 * alpha2 + 0xff) >> 8));

                activeName[keywordsDisposed + i] = (alpha2 << 24)
                    + (r2 << 16)
                    + (g2 << 8)
                    + (b2);
            }
        }

        /// <summary>
        /// Four bytes per pixel in R, G, B, A order for both destination and source, with pixel i
        /// at offset + 4*i; the mask advances one byte per pixel.
        /// </summary>
        internal override void DisableSolution(byte[] activeName, int keywordsDisposed, int filterID, byte[] cancelCollection, int handlerCollection, byte[] activeVariable, int lockCount)
        {
            for (int i = 0; i < filterID; i++)
            {
                if (activeVariable[lockCount + i] == 0)
                    continue;

                byte r1 = cancelCollection[handlerCollection + 4 * i];
                byte g1 = cancelCollection[handlerCollection + 4 * i + 1];
                byte b1 = cancelCollection[handlerCollection + 4 * i + 2];
                byte alpha1 = cancelCollection[handlerCollection + 4 * i + 3];

                // Same mask scaling as the int overloads, applied before the alpha test so that
                // test sees the scaled alpha.
                if (activeVariable[lockCount + i] != 255)
                {
                    r1 = (byte)((r1 * activeVariable[lockCount + i] + 0xff) >> 8);
                    g1 = (byte)((g1 * activeVariable[lockCount + i] + 0xff) >> 8);
                    b1 = (byte)((b1 * activeVariable[lockCount + i] + 0xff) >> 8);
                    alpha1 = (byte)((alpha1 * activeVariable[lockCount + i] + 0xff) >> 8);
                }

                if (alpha1 == 0)
                    continue;

                byte r2 = activeName[keywordsDisposed + 4 * i];
                byte g2 = activeName[keywordsDisposed + 4 * i + 1];
                byte b2 = activeName[keywordsDisposed + 4 * i + 2];
                byte alpha2 = activeName[keywordsDisposed + 4 * i + 3];

                r2 = (byte)(r1 + r2 - (((2 * Math.Min(r1 * alpha2, r2 * alpha1)) + 255) >> 8));
                g2 = (byte)(g1 + g2 - (((2 * Math.Min(g1 * alpha2, g2 * alpha1)) + 255) >> 8));
                b2 = (byte)(b1 + b2 - (((2 * Math.Min(b1 * alpha2, b2 * alpha1)) + 255) >> 8));
                alpha2 = (byte)(alpha1 + alpha2 - ((alpha1 * alpha2 + 0xff) >> 8));

                activeName[keywordsDisposed + 4 * i] = r2;
                activeName[keywordsDisposed + 4 * i + 1] = g2;
                activeName[keywordsDisposed + 4 * i + 2] = b2;
                activeName[keywordsDisposed + 4 * i + 3] = alpha2;
            }
        }

        /// <summary>
        /// A four-byte R, G, B, A destination with one packed ARGB colour: bits 16–23, 8–15 and 0–7
        /// go to bytes 0, 1 and 2, and the top byte to byte 3. The colour is re-read for each pixel
        /// because mask scaling overwrites the unpacked values.
        /// </summary>
        internal override void DisableSolution(byte[] activeName, int keywordsDisposed, int filterID, int cancelCollection, byte[] handlerCollection, int activeVariable)
        {
            for (int i = 0; i < filterID; i++)
            {
                if (handlerCollection[activeVariable + i] == 0)
                    continue;

                byte alpha1 = (byte)((cancelCollection >> 24) & 0xff);
                byte r1 = (byte)((cancelCollection >> 16) & 0xff);
                byte g1 = (byte)((cancelCollection >> 8) & 0xff);
                byte b1 = (byte)((cancelCollection) & 0xff);

                if (handlerCollection[activeVariable + i] != 255)
                {
                    r1 = (byte)((r1 * handlerCollection[activeVariable + i] + 0xff) >> 8);
                    g1 = (byte)((g1 * handlerCollection[activeVariable + i] + 0xff) >> 8);
                    b1 = (byte)((b1 * handlerCollection[activeVariable + i] + 0xff) >> 8);
                    alpha1 = (byte)((alpha1 * handlerCollection[activeVariable + i] + 0xff) >> 8);
                }

                if (alpha1 == 0)
                    continue;

                byte r2 = activeName[keywordsDisposed + 4 * i];
                byte g2 = activeName[keywordsDisposed + 4 * i + 1];
                byte b2 = activeName[keywordsDisposed + 4 * i + 2];
                byte alpha2 = activeName[keywordsDisposed + 4 * i + 3];

                // Same difference formula and alpha union as the int overloads, with channels read
                // from and written back to byte offsets 0 to 3.
                r2 = (byte)(r1 + r2 - (((2 * Math.Min(r1 * alpha2, r2 * alpha1)) + 255) >> 8));
                g2 = (byte)(g1 + g2 - (((2 * Math.Min(g1 * alpha2, g2 * alpha1)) + 255) >> 8));
                b2 = (byte)(b1 + b2 - (((2 * Math.Min(b1 * alpha2, b2 * alpha1)) + 255) >> 8));
                alpha2 = (byte)(alpha1 + alpha2 - ((alpha1 * alpha2 + 0xff) >> 8));

                activeName[keywordsDisposed + 4 * i] = r2;
                activeName[keywordsDisposed + 4 * i + 1] = g2;
                activeName[keywordsDisposed + 4 * i + 2] = b2;
                activeName[keywordsDisposed + 4 * i + 3] = alpha2;
            }
        }
    }
}
