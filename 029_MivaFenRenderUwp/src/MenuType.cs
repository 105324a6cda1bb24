/*
 * Blends a run of source pixels into a destination in place, under a per-pixel coverage mask. Each
 * colour channel is source * destination alpha + destination * source alpha - 2 * source *
 * destination, plus each side weighted by the other's uncovered part. Every override skips a pixel
 * on coverage 0, scales the source by coverage below 255, and skips again when the scaled source
 * alpha is 0. Only then does it read, combine and write the destination. Overloads cover
 * packed-int and 4-byte pixels, each with either a per-pixel source or one colour. Alpha sits in
 * bits 24-31 or at byte offset 3.
 */
using System.Runtime.CompilerServices;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Declares no fields, so every override works only on the arrays it is given.
    /// </summary>
    class MenuType : BookmarkDesigner
    {
        public MenuType() : base()
        { 
        }

        /// <summary>
        /// Packed ints on both sides. Pixel i uses destination index syncObject + i, source index
        /// filterCache + i and coverage uriList[activeQuery + i], so each range needs nextTimer
        /// entries past its offset.
        /// </summary>
        internal override void ChangePage(int[] captionPosition, int syncObject, int nextTimer, int[] wrapperCache, int filterCache, byte[] uriList, int activeQuery)
        {           
            byte r1, g1, b1, a1;
            byte r2, g2, b2, a2;

            for (int i = 0; i < nextTimer; i++)
            {
                int index1 = syncObject + i;
                int index2 = filterCache + i;

                if (uriList[activeQuery + i] != 0)
                {
                    r2 = (byte)((wrapperCache[index2] >> 24) & 0xff);
                    g2 = (byte)((wrapperCache[index2] >> 16) & 0xff);
                    b2 = (byte)((wrapperCache[index2] >> 8) & 0xff);
                    a2 = (byte)((wrapperCache[index2] >> 0) & 0xff);

                    // Coverage below 255 scales every source byte, alpha included, by (x * c +
                    // 255) >> 8, so colour and alpha shrink together.
                    if (uriList[activeQuery + i] < 255)
                    {
                        g2 = (byte)((g2 * uriList[activeQuery + i] + 0xff) >> 8);
                        b2 = (byte)((b2 * uriList[activeQuery + i] + 0xff) >> 8);
                        a2 = (byte)((a2 * uriList[activeQuery + i] + 0xff) >> 8);
                        r2 = (byte)((r2 * uriList[activeQuery + i] + 0xff) >> 8);
                    }
 
                    // A zero source alpha after masking leaves the destination unread and
                    // unchanged.
                    if (r2 > 0)
                    {
                        r1 = (byte)((captionPosition[index1] >> 24) & 0xff);
                        g1 = (byte)((captionPosition[index1] >> 16) & 0xff);
                        b1 = (byte)((captionPosition[index1] >> 8) & 0xff);
                        a1 = (byte)((captionPosition[index1] >> 0) & 0xff);
                              
                        byte nsa = (byte) (255 - r1);
                        byte nda = (byte) (255 - r2);

                        // The cross terms add each side weighted by the other's alpha, and -2 * g2
                        // * g1 takes the overlap away twice, so two full channels cancel to 0.
                        // Example with both alphas 255: g2 200, g1 100 gives 51000 + 25500 - 40000
                        // + 0 + 0 + 255 = 36755, and >> 8 gives 143.
                        g1 = (byte)((g2 * r1 + g1 * r2 - 2 * g2 * g1 + g2 * nsa + g1 * nda + 0xff) >> 8);
                        b1 = (byte)((b2 * r1 + b1 * r2 - 2 * b2 * b1 + b2 * nsa + b1 * nda + 0xff) >> 8);
                        a1 = (byte)((a2 * r1 + a1 * r2 - 2 * a2 * a1 + a2 * nsa + a1 * nda + 0xff) >> 8);
                        // Alpha is source plus destination minus their product. It comes after the
                        // channels because they still use the old r1.
                        r1 = (byte)(r2 + r1 - ((r2 * r1 + 0xff) >> 8));

                        captionPosition[index1] = (r1 << 24) + (g1 << 16) + (b1 << 8) + a1;
                    }
                }
            }
        }

        /// <summary>
        /// One packed colour for the whole run; the mask byte filterCache[uriList + i] is the only
        /// per-pixel input. Partial coverage rescales a fresh copy of the colour on each pixel.
        /// </summary>
        internal override void ChangePage(int[] captionPosition, int syncObject, int nextTimer, int wrapperCache, byte[] filterCache, int uriList)
        {
            byte r1, g1, b1, a1;
            byte r2, g2, b2, a2;

            for (int i = 0; i < nextTimer; i++)
            {
                int index1 = syncObject + i;

                if (filterCache[uriList + i] != 0)
                {
                    r2 = (byte)((wrapperCache >> 24) & 0xff);
                    g2 = (byte)((wrapperCache >> 16) & 0xff);
                    b2 = (byte)((wrapperCache >> 8) & 0xff);
                    a2 = (byte)((wrapperCache >> 0) & 0xff);

                    if (filterCache[uriList + i] < 255)
                    {
                        g2 = (byte)((g2 * filterCache[uriList + i] + 0xff) >> 8);
                        b2 = (byte)((b2 * filterCache[uriList + i] + 0xff) >> 8);
                        a2 = (byte)((a2 * filterCache[uriList + i] + 0xff) >> 8);
                        r2 = (byte)((r2 * filterCache[uriList + i] + 0xff) >> 8);
                    }

                    if (r2 > 0)
                    {
                        r1 = (byte)((captionPosition[index1] >> 24) & 0xff);
                        g1 = (byte)((captionPosition[index1] >> 16) & 0xff);
                        b1 = (byte)((captionPosition[index1] >> 8) & 0xff);
                        a1 = (byte)((captionPosition[index1] >> 0) & 0xff);

                        byte nsa = (byte)(255 - r1);
                        byte nda = (byte)(255 - r2);

                        g1 = (byte)((g2 * r1 + g1 * r2 - 2 * g2 * g1 + g2 * nsa + g1 * nda + 0xff) >> 8);
                        b1 = (byte)((b2 * r1 + b1 * r2 - 2 * b2 * b1 + b2 * nsa + b1 * nda + 0xff) >> 8);
                        a1 = (byte)((a2 * r1 + a1 * r2 - 2 * a2 * a1 + a2 * nsa + a1 * nda + 0xff) >> 8);
                        r1 = (byte)(r2 + r1 - ((r2 * r1 + 0xff) >> 8));

                        captionPosition[index1] = (r1 << 24) + (g1 << 16) + (b1 << 8) + a1;
                    }
                }
            }
        }

        /// <summary>
        /// 4 bytes per pixel on both sides, stepped by 4 * i, in g, b, a order with alpha at offset
        /// 3. The mask advances one byte per pixel.
        /// </summary>
        internal override void ChangePage(byte[] captionPosition, int syncObject, int nextTimer, byte[] wrapperCache, int filterCache, byte[] uriList, int activeQuery)
        {
            byte r1, g1, b1, a1;
            byte r2, g2, b2, a2;

            for (int i = 0; i < nextTimer; i++)
            {
                int index1 = syncObject + 4 * i;
                int index2 = filterCache + 4 * i;

                if (uriList[activeQuery + i] != 0)
                {
                    g2 = wrapperCache[index2];
                    b2 = wrapperCache[index2 + 1];
                    a2 = wrapperCache[index2 + 2];
                    r2 = wrapperCache[index2 + 3];

                    if (uriList[activeQuery + i] < 255)
                    {
                        g2 = (byte)((g2 * uriList[activeQuery + i] + 0xff) >> 8);
                        b2 = (byte)((b2 * uriList[activeQuery + i] + 0xff) >> 8);
                        a2 = (byte)((a2 * uriList[activeQuery + i] + 0xff) >> 8);
                        r2 = (byte)((r2 * uriList[activeQuery + i] + 0xff) >> 8);
                    }

                    if (r2 > 0)
                    {
                        g1 = captionPosition[index1];
                        b1 = captionPosition[index1 + 1];
                        a1 = captionPosition[index1 + 2];
                        r1 = captionPosition[index1 + 3];

                        byte nsa = (byte)(255 - r1);
                        byte nda = (byte)(255 - r2);

                        g1 = (byte)((g2 * r1 + g1 * r2 - 2 * g2 * g1 + g2 * nsa + g1 * nda + 0xff) >> 8);
                        b1 = (byte)((b2 * r1 + b1 * r2 - 2 * b2 * b1 + b2 * nsa + b1 * nda + 0xff) >> 8);
                        a1 = (byte)((a2 * r1 + a1 * r2 - 2 * a2 * a1 + a2 * nsa + a1 * nda + 0xff) >> 8);
                        r1 = (byte)(r2 + r1 - ((r2 * r1 + 0xff) >> 8));

                        // Written back in the same g, b, a, alpha byte order it was read in.
                        captionPosition[index1] = g1;
                        captionPosition[index1 + 1] = b1;
                        captionPosition[index1 + 2] = a1;
                        captionPosition[index1 + 3] = r1;
                    }
                }
            }
        }

        /// <summary>
        /// 4-byte destination with one packed colour. The colour's top byte goes to the alpha slot
        /// at offset 3, and the lower bytes go to g, b, a.
        /// </summary>
        internal override void ChangePage(byte[] captionPosition, int syncObject, int nextTimer, int wrapperCache, byte[] filterCache, int uriList)
        {
            byte r1, g1, b1, a1;
            byte r2, g2, b2, a2;

            for (int i = 0; i < nextTimer; i++)
            {
                int index1 = syncObject + 4 * i;

                if (filterCache[uriList + i] != 0)
                {
                    r2 = (byte)((wrapperCache >> 24) & 0xff);
                    g2 = (byte)((wrapperCache >> 16) & 0xff);
                    b2 = (byte)((wrapperCache >> 8) & 0xff);
                    a2 = (byte)((wrapperCache >> 0) & 0xff);

                    if (filterCache[uriList + i] < 255)
                    {
                        g2 = (byte)((g2 * filterCache[uriList + i] + 0xff) >> 8);
                        b2 = (byte)((b2 * filterCache[uriList + i] + 0xff) >> 8);
                        a2 = (byte)((a2 * filterCache[uriList + i] + 0xff) >> 8);
                        r2 = (byte)((r2 * filterCache[uriList + i] + 0xff) >> 8);
                    }

                    if (r2 > 0)
                    {
                        g1 = captionPosition[index1];
                        b1 = captionPosition[index1 + 1];
                        a1 = captionPosition[index1 + 2];
                        r1 = captionPosition[index1 + 3];

                        byte nsa = (byte)(255 - r1);
                        byte nda = (byte)(255 - r2);

                        g1 = (byte)((g2 * r1 + g1 * r2 - 2 * g2 * g1 + g2 * nsa + g1 * nda + 0xff) >> 8);
                        b1 = (byte)((b2 * r1 + b1 * r2 - 2 * b2 * b1 + b2 * nsa + b1 * nda + 0xff) >> 8);
                        a1 = (byte)((a2 * r1 + a1 * r2 - 2 * a2 * a1 + a2 * nsa + a1 * nda + 0xff) >> 8);
                        r1 = (byte)(r2 + r1 - ((r2 * r1 + 0xff) >> 8));

                        captionPosition[index1] = g1;
                        captionPosition[index1 + 1] = b1;
                        captionPosition[index1 + 2] = a1;
                        captionPosition[index1 + 3] = r1;
                    }
                }
            }
        }
    }
}
