/*
 * Combines a run of source pixels into a destination buffer in place with an exclusion-style
 * blend, after scaling the source colour and alpha by a per-pixel mask byte. A zero mask or zero
 * scaled alpha leaves the pixel untouched. Per channel, s·da + d·sa − 2sd + s(255−da) + d(255−sa)
 * reduces to 255s + 255d − 2sd, shifted right by 8 with +255 rounding, and alpha becomes the union
 * sa + da − sa·da/256. Four overloads cover packed ARGB int or four-byte R, G, B, A destinations,
 * each with a source array or one packed colour.
 */
namespace SeldaZo
{
    internal class NodeLayout : AspectSet
    {
        public NodeLayout()
        {
        }

        /// <summary>
        /// Int buffers hold packed ARGB with alpha in bits 24–31, and the mask is one byte per
        /// pixel starting at lockCount.
        /// </summary>
        internal override void DisableSolution(int[] activeName, int keywordsDisposed, int filterID, int[] cancelCollection, int handlerCollection, byte[] activeVariable, int lockCount)
        {
            byte alpha1, r1, g1, b1;
            byte alpha2, r2, g2, b2;

            for (int i = 0; i < filterID; i++)
            {
                if (activeVariable[lockCount + i] == 0)
                    continue;

                alpha1 = (byte)((cancelCollection[handlerCollection + i] >> 24) & 0xff);
                r1 = (byte)((cancelCollection[handlerCollection + i] >> 16) & 0xff);
                g1 = (byte)((cancelCollection[handlerCollection + i] >> 8) & 0xff);
                b1 = (byte)((cancelCollection[handlerCollection + i]) & 0xff);

                // Mask scaling (x*m+255)>>8 returns x unchanged at m=255, so that case is skipped.
                // With m=128, a red of 200 becomes 100.
                if (activeVariable[lockCount + i] != 255)
                {
                    r1 = (byte)((r1 * activeVariable[lockCount + i] + 0xff) >> 8);
                    g1 = (byte)((g1 * activeVariable[lockCount + i] + 0xff) >> 8);
                    b1 = (byte)((b1 * activeVariable[lockCount + i] + 0xff) >> 8);
                    alpha1 = (byte)((alpha1 * activeVariable[lockCount + i] + 0xff) >> 8);
                }

                // With mask and alpha both nonzero, the scaled alpha is at least 1, so only an
                // originally transparent source is skipped here.
                if (alpha1 == 0)
                    continue;

                alpha2 = (byte)((activeName[keywordsDisposed + i] >> 24) & 0xff);
                r2 = (byte)((activeName[keywordsDisposed + i] >> 16) & 0xff);
                g2 = (byte)((activeName[keywordsDisposed + i] >> 8) & 0xff);
                b2 = (byte)((activeName[keywordsDisposed + i]) & 0xff);

                // Inverse coverage of each pixel: the share of the other pixel's colour that
                // passes through where this one doesn't cover.
                byte u2 = (byte)(255 - alpha2);
                byte u1 = (byte)(255 - alpha1);

                // 255r1 + 255r2 − 2r1r2 equals r1(255−r2) + r2(255−r1), so the sum is never
                // negative and peaks at 65025, and the shifted result always fits a byte. White
                // over white (r1 = r2 = 255) gives 255>>8 = 0, while r1 = 0 gives (255r2+255)>>8 =
                // r2, leaving the destination unchanged.
                r2 = (byte)(((r1 * alpha2) + (r2 * alpha1) - (2 * r1 * r2) + (r1 * u2) + (r2 * u1) + 0xff) >> 8);
                g2 = (byte)(((g1 * alpha2) + (g2 * alpha1) - (2 * g1 * g2) + (g1 * u2) + (g2 * u1) + 0xff) >> 8);
                b2 = (byte)(((b1 * alpha2) + (b2 * alpha1) - (2 * b1 * b2) + (b1 * u2) + (b2 * u1) + 0xff) >> 8);
                // Alpha union: with a1 = a2 = 128, the result is 128+128−64 = 192.
                alpha2 = (byte)(alpha1 + alpha2 - ((alpha1 * alpha2 + 0xff) >> 8));

                activeName[keywordsDisposed + i] = (alpha2 << 24)
                    + (r2 << 16)
                    + (g2 << 8)
                    + (b2);
            }
        }

        /// <summary>
        /// Same blend with one packed ARGB colour. It is unpacked per pixel because the mask
        /// scaling overwrites the local copies.
        /// </summary>
        internal override void DisableSolution(int[] activeName, int keywordsDisposed, int filterID, int cancelCollection, byte[] handlerCollection, int activeVariable)
        {
            byte alpha1, r1, g1, b1;
            byte alpha2, r2, g2, b2;

            for (int i = 0; i < filterID; i++)
            {
                if (handlerCollection[activeVariable + i] == 0)
                    continue;

                alpha1 = (byte)((cancelCollection >> 24) & 0xff);
                r1 = (byte)((cancelCollection >> 16) & 0xff);
                g1 = (byte)((cancelCollection >> 8) & 0xff);
                b1 = (byte)((cancelCollection) & 0xff);

                if (handlerCollection[activeVariable + i] != 255)
                {
                    r1 = (byte)((r1 * handlerCollection[activeVariable + i] + 0xff) >> 8);
                    g1 = (byte)((g1 * handlerCollection[activeVariable + i] + 0xff) >> 8);
                    b1 = (byte)((b1 * handlerCollection[activeVariable + i] + 0xff) >> 8);
                    alpha1 = (byte)((alpha1 * handlerCollection[activeVariable + i] + 0xff) >> 8);
                }

                if (alpha1 == 0)
                    continue;

                alpha2 = (byte)((activeName[keywordsDisposed + i] >> 24) & 0xff);
                r2 = (byte)((activeName[keywordsDisposed + i] >> 16) & 0xff);
                g2 = (byte)((activeName[keywordsDisposed + i] >> 8) & 0xff);
                b2 = (byte)((activeName[keywordsDisposed + i]) & 0xff);

                byte u2 = (byte)(255 - alpha2);
                byte u1 = (byte)(255 - alpha1);

                r2 = (byte)(((r1 * alpha2) + (r2 * alpha1) - (2 * r1 * r2) + (r1 * u2) + (r2 * u1) + 0xff) >> 8);
                g2 = (byte)(((g1 * alpha2) + (g2 * alpha1) - (2 * g1 * g2) + (g1 * u2) + (g2 * u1) + 0xff) >> 8);
                b2 = (byte)(((b1 * alpha2) + (b2 * alpha1) - (2 * b1 * b2) + (b1 * u2) + (b2 * u1) + 0xff) >> 8);
                alpha2 = (byte)(alpha1 + alpha2 - ((alpha1 * alpha2 + 0xff) >> 8));

                activeName[keywordsDisposed + i] = (alpha2 << 24)
                    + (r2 << 16)
                    + (g2 << 8)
                    + (b2);
            }
        }

        /// <summary>
        /// Four bytes per pixel in R, G, B, A order for both destination and source, with pixel i
        /// at offset + 4*i.
        /// </summary>
        internal override void DisableSolution(byte[] activeName, int keywordsDisposed, int filterID, byte[] cancelCollection, int handlerCollection, byte[] activeVariable, int lockCount)
        {
            byte r1, g1, b1, alpha1;
            byte r2, g2, b2, alpha2;

            for (int i = 0; i < filterID; i++)
            {
                if (activeVariable[lockCount + i] == 0)
                    continue;

                r1 = cancelCollection[handlerCollection + 4 * i];
                g1 = cancelCollection[handlerCollection + 4 * i + 1];
                b1 = cancelCollection[handlerCollection + 4 * i + 2];
                alpha1 = cancelCollection[handlerCollection + 4 * i + 3];

                if (activeVariable[lockCount + i] != 255)
                {
                    r1 = (byte)((r1 * activeVariable[lockCount + i] + 0xff) >> 8);
                    g1 = (byte)((g1 * activeVariable[lockCount + i] + 0xff) >> 8);
                    b1 = (byte)((b1 * activeVariable[lockCount + i] + 0xff) >> 8);
                    alpha1 = (byte)((alpha1 * activeVariable[lockCount + i] + 0xff) >> 8);
                }

                if (alpha1 == 0)
                    continue;

                r2 = activeName[keywordsDisposed + 4 * i];
                g2 = activeName[keywordsDisposed + 4 * i + 1];
                b2 = activeName[keywordsDisposed + 4 * i + 2];
                alpha2 = activeName[keywordsDisposed + 4 * i + 3];

                // Same inverse coverage and exclusion formula as the int overloads, so results
                // also stay within 0 to 255.
                byte u2 = (byte)(255 - alpha2);
                byte u1 = (byte)(255 - alpha1);

                r2 = (byte)(((r1 * alpha2) + (r2 * alpha1) - (2 * r1 * r2) + (r1 * u2) + (r2 * u1) + 0xff) >> 8);
                g2 = (byte)(((g1 * alpha2) + (g2 * alpha1) - (2 * g1 * g2) + (g1 * u2) + (g2 * u1) + 0xff) >> 8);
                b2 = (byte)(((b1 * alpha2) + (b2 * alpha1) - (2 * b1 * b2) + (b1 * u2) + (b2 * u1) + 0xff) >> 8);
                alpha2 = (byte)(alpha1 + alpha2 - ((alpha1 * alpha2 + 0xff) >> 8));

                activeName[keywordsDisposed + 4 * i] = r2;
                activeName[keywordsDisposed + 4 * i + 1] = g2;
                activeName[keywordsDisposed + 4 * i + 2] = b2;
                activeName[keywordsDisposed + 4 * i + 3] = alpha2;
            }
        }

        /// <summary>
        /// A four-byte R, G, B, A destination with one packed ARGB colour: bits 16–23, 8–15 and 0–7
        /// go to bytes 0, 1 and 2, and the top byte is the source alpha.
        /// </summary>
        internal override void DisableSolution(byte[] activeName, int keywordsDisposed, int filterID, int cancelCollection, byte[] handlerCollection, int activeVariable)
        {
            byte alpha1, r1, g1, b1;
            byte r2, g2, b2, alpha2;

            for (int i = 0; i < filterID; i++)
            {
                if (handlerCollection[activeVariable + i] == 0)
                    continue;

                alpha1 = (byte)((cancelCollection >> 24) & 0xff);
                r1 = (byte)((cancelCollection >> 16) & 0xff);
                g1 = (byte)((cancelCollection >> 8) & 0xff);
                b1 = (byte)((cancelCollection) & 0xff);

                if (handlerCollection[activeVariable + i] != 255)
                {
                    r1 = (byte)((r1 * handlerCollection[activeVariable + i] + 0xff) >> 8);
                    g1 = (byte)((g1 * handlerCollection[activeVariable + i] + 0xff) >> 8);
                    b1 = (byte)((b1 * handlerCollection[activeVariable + i] + 0xff) >> 8);
                    alpha1 = (byte)((alpha1 * handlerCollection[activeVariable + i] + 0xff) >> 8);
                }

                // Reached only when the colour's own alpha is 0, since a nonzero mask keeps any
                // nonzero alpha at 1 or more.
                if (alpha1 == 0)
                    continue;

                r2 = activeName[keywordsDisposed + 4 * i];
                g2 = activeName[keywordsDisposed + 4 * i + 1];
                b2 = activeName[keywordsDisposed + 4 * i + 2];
                alpha2 = activeName[keywordsDisposed + 4 * i + 3];

                byte u2 = (byte)(255 - alpha2);
                byte u1 = (byte)(255 - alpha1);

                r2 = (byte)(((r1 * alpha2) + (r2 * alpha1) - (2 * r1 * r2) + (r1 * u2) + (r2 * u1) + 0xff) >> 8);
                g2 = (byte)(((g1 * alpha2) + (g2 * alpha1) - (2 * g1 * g2) + (g1 * u2) + (g2 * u1) + 0xff) >> 8);
                b2 = (byte)(((b1 * alpha2) + (b2 * alpha1) - (2 * b1 * b2) + (b1 * u2) + (b2 * u1) + 0xff) >> 8);
                alpha2 = (byte)(alpha1 + alpha2 - ((alpha1 * alpha2 + 0xff) >> 8));

                activeName[keywordsDisposed + 4 * i] = r2;
                activeName[keywordsDisposed + 4 * i + 1] = g2;
                activeName[keywordsDisposed + 4 * i + 2] = b2;
                activeName[keywordsDisposed + 4 * i + 3] = alpha2;
            }
        }
    }
}
