/*
 * Blends a run of source pixels into a destination in place, under a per-pixel coverage mask. Each
 * colour channel becomes source plus destination minus twice the smaller of the two alpha-weighted
 * products. Every override skips coverage 0, scales the source by coverage below 255, and skips
 * again when the scaled source alpha is 0. It then combines with the destination and writes back.
 * Overloads cover packed-int and 4-byte pixels, each with either a per-pixel source or one colour
 * for the run. Alpha is bits 24-31 or byte offset 3, combined as source plus destination minus
 * their product.
 */
using System.Runtime.CompilerServices;
using System;   

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Declares no fields; each override changes only the destination array passed in.
    /// </summary>
    class PathLoader : BookmarkDesigner
    {
        public PathLoader() : base()
        { 
        }

        /// <summary>
        /// Packed ints on both sides. Pixel i reads wrapperCache[filterCache + i] and coverage
        /// uriList[activeQuery + i], and updates captionPosition[syncObject + i]. Each range needs
        /// nextTimer entries past its offset.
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

                    // Coverage below 255 scales all four source bytes by (x * c + 255) >> 8, e.g.
                    // 200 with c 128 gives 100. Coverage 255 keeps the source unchanged.
                    if (uriList[activeQuery + i] < 255)
                    {
                        g2 = (byte)((g2 * uriList[activeQuery + i] + 0xff) >> 8);
                        b2 = (byte)((b2 * uriList[activeQuery + i] + 0xff) >> 8);
                        a2 = (byte)((a2 * uriList[activeQuery + i] + 0xff) >> 8);
                        r2 = (byte)((r2 * uriList[activeQuery + i] + 0xff) >> 8);
                    }

                    // A source alpha of 0 after masking leaves the destination pixel untouched.
                    if (r2 > 0)
                    {
                        r1 = (byte)((captionPosition[index1] >> 24) & 0xff);
                        g1 = (byte)((captionPosition[index1] >> 16) & 0xff);
                        b1 = (byte)((captionPosition[index1] >> 8) & 0xff);
                        a1 = (byte)((captionPosition[index1] >> 0) & 0xff);

                        // The full values of both sides are added and twice the smaller
                        // alpha-weighted overlap is taken away, with no separate uncovered-part
                        // terms. Example: g2 100, r2 128, g1 200, r1 255 gives min(25500, 25600) =
                        // 25500, and 2 * 25500 + 255 = 51255 >> 8 = 200. So g1 = 100 + 200 - 200 =
                        // 100.
                        g1 = (byte)(g2 + g1 - ((2 * Math.Min(g2 * r1, g1 * r2) + 0xff) >> 8));
                        b1 = (byte)(b2 + b1 - ((2 * Math.Min(b2 * r1, b1 * r2) + 0xff) >> 8));
                        a1 = (byte)(a2 + a1 - ((2 * Math.Min(a2 * r1, a1 * r2) + 0xff) >> 8));
                        // Alpha is combined last because the channel lines need the old r1: r2 128
                        // and r1 128 give 128 + 128 - 64 = 192.
                        r1 = (byte)(r2 + r1 - ((r2 * r1 + 0xff) >> 8));

                        captionPosition[index1] = (r1 << 24) + (g1 << 16) + (b1 << 8) + a1;
                    }
                }
            }
        }

        /// <summary>
        /// One packed colour wrapperCache for every pixel; only the mask byte varies. The colour is
        /// unpacked per pixel because coverage may rescale it.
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

                        g1 = (byte)(g2 + g1 - ((2 * Math.Min(g2 * r1, g1 * r2) + 0xff) >> 8));
                        b1 = (byte)(b2 + b1 - ((2 * Math.Min(b2 * r1, b1 * r2) + 0xff) >> 8));
                        a1 = (byte)(a2 + a1 - ((2 * Math.Min(a2 * r1, a1 * r2) + 0xff) >> 8));
                        r1 = (byte)(r2 + r1 - ((r2 * r1 + 0xff) >> 8));

                        captionPosition[index1] = (r1 << 24) + (g1 << 16) + (b1 << 8) + a1;
                    }
                }
            }
        }
     
        /// <summary>
        /// 4 bytes per pixel on both sides, stepped by 4 * i, in g, b, a order with alpha at offset
        /// 3. The mask steps one byte per pixel.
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

                        g1 = (byte)(g2 + g1 - ((2 * Math.Min(g2 * r1, g1 * r2) + 0xff) >> 8));
                        b1 = (byte)(b2 + b1 - ((2 * Math.Min(b2 * r1, b1 * r2) + 0xff) >> 8));
                        a1 = (byte)(a2 + a1 - ((2 * Math.Min(a2 * r1, a1 * r2) + 0xff) >> 8));
                        r1 = (byte)(r2 + r1 - ((r2 * r1 + 0xff) >> 8));

                        captionPosition[index1] = g1;
                        captionPosition[index1 + 1] = b1;
                        captionPosition[index1 + 2] = a1;
                        captionPosition[index1 + 3] = r1;
                    }
                }
            }
        }

        /// <summary>
        /// 4-byte destination with one packed colour. The colour's top byte maps to the alpha at
        /// offset 3, and its lower three bytes to g, b, a.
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

                        g1 = (byte)(g2 + g1 - ((2 * Math.Min(g2 * r1, g1 * r2) + 0xff) >> 8));
                        b1 = (byte)(b2 + b1 - ((2 * Math.Min(b2 * r1, b1 * r2) + 0xff) >> 8));
                        a1 = (byte)(a2 + a1 - ((2 * Math.Min(a2 * r1, a1 * r2) + 0xff) >> 8));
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
