/*
 * Blends a source layer into a destination pixel span in place, under a per-pixel byte mask. The
 * four overloads cover a packed-int or a 4-byte-per-pixel destination, each paired with either a
 * per-pixel source array or one solid packed color. For each pixel, a mask byte of 0 skips it, a
 * mask below 255 scales all four source channels, and a source alpha left at 0 skips it too.
 * Otherwise each color channel becomes 255*(s + d) - 2*s*d (the exclusion formula on the stored
 * values) and alpha becomes the union s + d - s*d. Every divide by 255 is approximated as (x +
 * 255) >> 8.
 */
namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Only the four DisableNode overloads are overridden here; the constructor does no setup.
    /// </summary>
    internal class BitmapProvider : PageSite
    {
        public BitmapProvider()
        {
        }
        #region DisableNode
        /// <summary>
        /// Per-pixel packed source read from captionEnabled at containerID, packed destination in
        /// timer at nextContainer, mask bytes in cancelMap at windowLength; valuesMap pixels are
        /// processed. A span that runs past an array end throws IndexOutOfRangeException partway
        /// through, after the earlier pixels have already been written.
        /// </summary>
        internal override void DisableNode(int[] timer, int nextContainer, int valuesMap,
            int[] captionEnabled, int containerID, byte[] cancelMap, int windowLength)
        {
            byte aa, ba, ga, ra, al, bl, gl, rl;
            for (int i = 0; i < valuesMap; i++)
            {
                // A mask of 0 means no coverage, so the destination keeps its value and the source
                // is not even unpacked.
                if (cancelMap[windowLength + i] != 0)
                {
                    // Packed layout as read here: alpha in bits 24–31, bl in 16–23, gl in 8–15, rl
                    // in 0–7; the destination uses the same layout.
                    al = (byte)((captionEnabled[containerID + i] >> 24) & 0xFF);
                    bl = (byte)((captionEnabled[containerID + i] >> 16) & 0xFF);
                    gl = (byte)((captionEnabled[containerID + i] >> 8) & 0xFF);
                    rl = (byte)(captionEnabled[containerID + i] & 0xFF);
                    // At 255 the scaling is skipped because (c*255 + 255) >> 8 already returns c.
                    // Below 255, bl 200 with mask 128 gives (25600 + 255) >> 8 = 100.
                    if (cancelMap[windowLength + i] < 255)
                    {
                        bl = (byte)((bl * cancelMap[windowLength + i] + 255) >> 8);
                        gl = (byte)((gl * cancelMap[windowLength + i] + 255) >> 8);
                        rl = (byte)((rl * cancelMap[windowLength + i] + 255) >> 8);
                        al = (byte)((al * cancelMap[windowLength + i] + 255) >> 8);
                    }
                    // Since (al*m + 255) >> 8 is at least 1 whenever al and m are both nonzero,
                    // this only skips pixels whose source alpha was 0 before scaling.
                    if (al != 0)
                    {
                        aa = (byte)((timer[nextContainer + i] >> 24) & 0xFF);
                        ba = (byte)((timer[nextContainer + i] >> 16) & 0xFF);
                        ga = (byte)((timer[nextContainer + i] >> 8) & 0xFF);
                        ra = (byte)(timer[nextContainer + i] & 0xFF);
                        // iba and ial are the uncovered fractions 255 - alpha, used for the terms
                        // where only one layer contributes.
                        byte iba = (byte)(0xFF - aa);
                        byte ial = (byte)(0xFF - al);
                        // bl*aa + bl*iba and ba*al + ba*ial each collapse to 255 times the
                        // channel, so the sum is 255*(bl + ba) - 2*bl*ba. For example, bl 200, ba
                        // 100 with both alphas 255 gives (76500 - 40000 + 255) >> 8 = 143. For
                        // byte inputs the sum lies in 0..65025, so the byte cast does not wrap.
                        ba = (byte)(((bl * aa + ba * al - 2 * bl * ba + bl * iba + ba * ial) + 255) >> 8);
                        ga = (byte)(((gl * aa + ga * al - 2 * gl * ga + gl * iba + ga * ial) + 255) >> 8);
                        ra = (byte)(((rl * aa + ra * al - 2 * rl * ra + rl * iba + ra * ial) + 255) >> 8);
                        // Alpha union; al 128 and aa 128 give 256 - ((16384 + 255) >> 8) = 192.
                        aa = (byte)(al + aa - (((al * aa) + 255) >> 8));
                        // Repacked in the same layout it was read in; an aa of 128 or more lands
                        // in the sign bit, so the stored int is negative but carries the same
                        // bits.
                        timer[nextContainer + i] = (aa << 24) + (ba << 16) + (ga << 8) + ra;
                    }
                }
            }
        }
        /// <summary>
        /// Solid-color overload: captionEnabled is one packed color applied to every pixel,
        /// containerID is the mask array and cancelMap the offset into it.
        /// </summary>
        internal override void DisableNode(int[] timer, int nextContainer, int valuesMap,
            int captionEnabled, byte[] containerID, int cancelMap)
        {
            byte aa, ba, ga, ra, al, bl, gl, rl;
            for (int i = 0; i < valuesMap; i++)
            {
                if (containerID[cancelMap + i] != 0)
                {
                    // Unpacked again for every pixel because the mask scaling below overwrites
                    // these locals with the previous pixel's scaled values.
                    al = (byte)((captionEnabled >> 24) & 0xFF);
                    bl = (byte)((captionEnabled >> 16) & 0xFF);
                    gl = (byte)((captionEnabled >> 8) & 0xFF);
                    rl = (byte)(captionEnabled & 0xFF);
                    if (containerID[cancelMap + i] < 255)
                    {
                        bl = (byte)((bl * containerID[cancelMap + i] + 255) >> 8);
                        gl = (byte)((gl * containerID[cancelMap + i] + 255) >> 8);
                        rl = (byte)((rl * containerID[cancelMap + i] + 255) >> 8);
                        al = (byte)((al * containerID[cancelMap + i] + 255) >> 8);
                    }
                    if (al != 0)
                    {
                        aa = (byte)((timer[nextContainer + i] >> 24) & 0xFF);
                        ba = (byte)((timer[nextContainer + i] >> 16) & 0xFF);
                        ga = (byte)((timer[nextContainer + i] >> 8) & 0xFF);
                        ra = (byte)(timer[nextContainer + i] & 0xFF);
                        byte iba = (byte)(0xFF - aa);
                        byte ial = (byte)(0xFF - al);
                        ba = (byte)(((bl * aa + ba * al - 2 * bl * ba + bl * iba + ba * ial) + 255) >> 8);
                        ga = (byte)(((gl * aa + ga * al - 2 * gl * ga + gl * iba + ga * ial) + 255) >> 8);
                        ra = (byte)(((rl * aa + ra * al - 2 * rl * ra + rl * iba + ra * ial) + 255) >> 8);
                        aa = (byte)(al + aa - (((al * aa) + 255) >> 8));
                        timer[nextContainer + i] = (aa << 24) + (ba << 16) + (ga << 8) + ra;
                    }
                }
            }
        }
        /// <summary>
        /// Byte-array overload: source and destination store four consecutive bytes per pixel, read
        /// into bl, gl, rl, al at offsets 0 to 3. Pixel i therefore starts at offset + 4*i, while
        /// the mask still advances one byte per pixel.
        /// </summary>
        internal override void DisableNode(byte[] timer, int nextContainer, int valuesMap, byte[] captionEnabled,
            int containerID, byte[] cancelMap, int windowLength)
        {
            byte aa, ba, ga, ra, al, bl, gl, rl;
            for (int i = 0; i < valuesMap; i++)
            {
                if (cancelMap[windowLength + i] != 0)
                {
                    bl = (captionEnabled[containerID + (4 * i)]);
                    gl = (captionEnabled[containerID + (4 * i) + 1]);
                    rl = (captionEnabled[containerID + (4 * i) + 2]);
                    al = (captionEnabled[containerID + (4 * i) + 3]);
                    if (cancelMap[windowLength + i] < 255)
                    {
                        bl = (byte)((bl * cancelMap[windowLength + i] + 255) >> 8);
                        gl = (byte)((gl * cancelMap[windowLength + i] + 255) >> 8);
                        rl = (byte)((rl * cancelMap[windowLength + i] + 255) >> 8);
                        al = (byte)((al * cancelMap[windowLength + i] + 255) >> 8);
                    }
                    if (al != 0)
                    {
                        ba = (timer[nextContainer + (4 * i)]);
                        ga = (timer[nextContainer + (4 * i) + 1]);
                        ra = (timer[nextContainer + (4 * i) + 2]);
                        aa = (timer[nextContainer + (4 * i) + 3]);
                        byte iba = (byte)(0xFF - aa);
                        byte ial = (byte)(0xFF - al);
                        ba = (byte)(((bl * aa + ba * al - 2 * bl * ba + bl * iba + ba * ial) + 255) >> 8);
                        ga = (byte)(((gl * aa + ga * al - 2 * gl * ga + gl * iba + ga * ial) + 255) >> 8);
                        ra = (byte)(((rl * aa + ra * al - 2 * rl * ra + rl * iba + ra * ial) + 255) >> 8);
                        aa = (byte)(al + aa - (((al * aa) + 255) >> 8));
                        // Written back in the order it was read, with alpha last at offset 3.
                        timer[nextContainer + (4 * i)] = ba;
                        timer[nextContainer + (4 * i) + 1] = ga;
                        timer[nextContainer + (4 * i) + 2] = ra;
                        timer[nextContainer + (4 * i) + 3] = aa;
                    }
                }
            }
        }
        /// <summary>
        /// Solid packed color blended into a 4-byte-per-pixel destination; the color's bits 16–23
        /// go to byte offset 0 and its alpha to offset 3.
        /// </summary>
        internal override void DisableNode(byte[] timer, int nextContainer, int valuesMap,
            int captionEnabled, byte[] containerID, int cancelMap)
        {
            byte aa, ba, ga, ra, al, bl, gl, rl;
            for (int i = 0; i < valuesMap; i++)
            {
                if (containerID[cancelMap + i] != 0)
                {
                    al = (byte)((captionEnabled >> 24) & 0xFF);
                    bl = (byte)((captionEnabled >> 16) & 0xFF);
                    gl = (byte)((captionEnabled >> 8) & 0xFF);
                    rl = (byte)(captionEnabled & 0xFF);
                    if (containerID[cancelMap + i] < 255)
                    {
                        bl = (byte)((bl * containerID[cancelMap + i] + 255) >> 8);
                        gl = (byte)((gl * containerID[cancelMap + i] + 255) >> 8);
                        rl = (byte)((rl * containerID[cancelMap + i] + 255) >> 8);
                        al = (byte)((al * containerID[cancelMap + i] + 255) >> 8);
                    }
                    if (al != 0)
                    {
                        ba = (timer[nextContainer + (4 * i)]);
                        ga = (timer[nextContainer + (4 * i) + 1]);
                        ra = (timer[nextContainer + (4 * i) + 2]);
                        aa = (timer[nextContainer + (4 * i) + 3]);
                        byte iba = (byte)(0xFF - aa);
                        byte ial = (byte)(0xFF - al);
                        ba = (byte)(((bl * aa + ba * al - 2 * bl * ba + bl * iba + ba * ial) + 255) >> 8);
                        ga = (byte)(((gl * aa + ga * al - 2 * gl * ga + gl * iba + ga * ial) + 255) >> 8);
                        ra = (byte)(((rl * aa + ra * al - 2 * rl * ra + rl * iba + ra * ial) + 255) >> 8);
                        aa = (byte)(al + aa - (((al * aa) + 255) >> 8));
                        timer[nextContainer + (4 * i)] = ba;
                        timer[nextContainer + (4 * i) + 1] = ga;
                        timer[nextContainer + (4 * i) + 2] = ra;
                        timer[nextContainer + (4 * i) + 3] = aa;
                    }
                }
            }
        }
        #endregion
    }
}
