/*
 * Blends a source into a destination pixel span in place with the difference formula s + d -
 * 2*min(s*Da, d*Sa), under a per-pixel byte mask. It covers packed-int or 4-byte-per-pixel
 * destinations, each with a per-pixel source array or one solid packed color. The flow for each
 * pixel matches the other blenders here: skip on mask 0, scale all source channels by a partial
 * mask, skip on zero source alpha, then combine the color channels and take the alpha union.
 */
namespace MivaFen.Render.Uwp
{
    internal class TemplateSite : PageSite
    {
        public TemplateSite()
        {
        }
#region DisableNode'
        /// <summary>
        /// Per-pixel packed source at containerID, packed destination at nextContainer, mask at
        /// windowLength; valuesMap pixels are processed and written in place.
        /// </summary>
        internal override void DisableNode(int[] timer, int nextContainer, int valuesMap,
            int[] captionEnabled, int containerID, byte[] cancelMap, int windowLength)
        {
            byte aa, ba, ga, ra, al, bl, gl, rl;
            for (int i = 0; i < valuesMap; i++)
            {
                if (cancelMap[windowLength + i] != 0)
                {
                    // Packed layout: alpha in bits 24–31, then bl, gl, rl down to bits 0–7; the
                    // destination is read the same way.
                    al = (byte)((captionEnabled[containerID + i] >> 24) & 0xFF);
                    bl = (byte)((captionEnabled[containerID + i] >> 16) & 0xFF);
                    gl = (byte)((captionEnabled[containerID + i] >> 8) & 0xFF);
                    rl = (byte)(captionEnabled[containerID + i] & 0xFF);
                    // Partial coverage scales every source channel, e.g. bl 200 with mask 128
                    // becomes (25600 + 255) >> 8 = 100; at 255 the scaling would return the same
                    // values, so it is skipped.
                    if (cancelMap[windowLength + i] < 255)
                    {
                        bl = (byte)((bl * cancelMap[windowLength + i] + 255) >> 8);
                        gl = (byte)((gl * cancelMap[windowLength + i] + 255) >> 8);
                        rl = (byte)((rl * cancelMap[windowLength + i] + 255) >> 8);
                        al = (byte)((al * cancelMap[windowLength + i] + 255) >> 8);
                    }
                    // A nonzero mask keeps a nonzero alpha at least 1, so only fully transparent
                    // source pixels are skipped.
                    if (al != 0)
                    {
                        aa = (byte)((timer[nextContainer + i] >> 24) & 0xFF);
                        ba = (byte)((timer[nextContainer + i] >> 16) & 0xFF);
                        ga = (byte)((timer[nextContainer + i] >> 8) & 0xFF);
                        ra = (byte)(timer[nextContainer + i] & 0xFF);
                        // min keeps the smaller of each color weighted by the other layer's alpha.
                        // For bl 200, ba 100 with both alphas 255: min(51000, 25500) = 25500, so
                        // the result is 300 - ((51000 + 255) >> 8) = 300 - 200 = 100, the absolute
                        // difference.
                        ba = (byte)((bl + ba - (((2 * System.Math.Min(bl * aa, ba * al)) + 255) >> 8)));
                        ga = (byte)((gl + ga - (((2 * System.Math.Min(gl * aa, ga * al)) + 255) >> 8)));
                        ra = (byte)((rl + ra - (((2 * System.Math.Min(rl * aa, ra * al)) + 255) >> 8)));
                        // Alpha union, computed after the colors because those still need the old
                        // aa.
                        aa = (byte)(al + aa - (((al * aa) + 255) >> 8));
                        // Repacked in the layout it was read in, alpha in the top byte.
                        timer[nextContainer + i] = (aa << 24) + (ba << 16) + (ga << 8) + ra;
                    }
                }
            }
        }
        /// <summary>
        /// Solid-color overload: one packed captionEnabled color is applied under the mask array
        /// containerID starting at cancelMap.
        /// </summary>
        internal override void DisableNode(int[] timer, int nextContainer, int valuesMap,
            int captionEnabled, byte[] containerID, int cancelMap)
        {
            byte aa, ba, ga, ra, al, bl, gl, rl;
            for (int i = 0; i < valuesMap; i++)
            {
                if (containerID[cancelMap + i] != 0)
                {
                    // Extracted again for each pixel because the mask scaling below overwrites
                    // these locals.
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
                        ba = (byte)((bl + ba - (((2 * System.Math.Min(bl * aa, ba * al)) + 255) >> 8)));
                        ga = (byte)((gl + ga - (((2 * System.Math.Min(gl * aa, ga * al)) + 255) >> 8)));
                        ra = (byte)((rl + ra - (((2 * System.Math.Min(rl * aa, ra * al)) + 255) >> 8)));
                        aa = (byte)(al + aa - (((al * aa) + 255) >> 8));
                        timer[nextContainer + i] = (aa << 24) + (ba << 16) + (ga << 8) + ra;
                    }
                }
            }
        }
        /// <summary>
        /// Byte-array overload: four bytes per pixel in source and destination, read into bl, gl,
        /// rl, al at offsets 0 to 3, with pixel i at offset + 4*i and one mask byte per pixel.
        /// </summary>
        internal override void DisableNode(byte[] timer, int nextContainer, int valuesMap, byte[] captionEnabled,
            int containerID, byte[] cancelMap, int windowLength)
        {
            byte aa, ba, ga, ra, al, bl, gl, rl;
            for (int i = 0; i < valuesMap; i++)
            {
                if (cancelMap[windowLength + i] != 0)
                {
                    bl = (byte)(captionEnabled[containerID + (4 * i)]);
                    gl = (byte)(captionEnabled[containerID + (4 * i) + 1]);
                    rl = (byte)(captionEnabled[containerID + (4 * i) + 2]);
                    al = (byte)(captionEnabled[containerID + (4 * i) + 3]);
                    if (cancelMap[windowLength + i] < 255)
                    {
                        bl = (byte)((bl * cancelMap[windowLength + i] + 255) >> 8);
                        gl = (byte)((gl * cancelMap[windowLength + i] + 255) >> 8);
                        rl = (byte)((rl * cancelMap[windowLength + i] + 255) >> 8);
                        al = (byte)((al * cancelMap[windowLength + i] + 255) >> 8);
                    }
                    if (al != 0)
                    {
                        // Destination channels use the same byte offsets as the source, alpha at
                        // +3.
                        ba = timer[nextContainer + (4 * i)];
                        ga = timer[nextContainer + (4 * i) + 1];
                        ra = timer[nextContainer + (4 * i) + 2];
                        aa = timer[nextContainer + (4 * i) + 3];
                        ba = (byte)((bl + ba - (((2 * System.Math.Min(bl * aa, ba * al)) + 255) >> 8)));
                        ga = (byte)((gl + ga - (((2 * System.Math.Min(gl * aa, ga * al)) + 255) >> 8)));
                        ra = (byte)((rl + ra - (((2 * System.Math.Min(rl * aa, ra * al)) + 255) >> 8)));
                        aa = (byte)(al + aa - (((al * aa) + 255) >> 8));
                        // All four bytes are stored back, including the new alpha.
                        timer[nextContainer + (4 * i)] = ba;
                        timer[nextContainer + (4 * i) + 1] = ga;
                        timer[nextContainer + (4 * i) + 2] = ra;
                        timer[nextContainer + (4 * i) + 3] = aa;
                    }
                }
            }
        }
        /// <summary>
        /// Solid packed color into a 4-byte-per-pixel destination: color bits 16–23 map to byte
        /// offset 0 and alpha to offset 3.
        /// </summary>
        internal override void DisableNode(byte[] timer, int nextContainer, int valuesMap,
            int captionEnabled, byte[] containerID, int cancelMap)
        {
            byte aa, ba, ga, ra, al, bl, gl, rl;
            for (int i = 0; i < valuesMap; i++)
            {
                if (containerID[cancelMap + i] != 0)
                {
                    // Unpacked for each pixel because the scaling below replaces these locals.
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
                        ba = timer[nextContainer + (4 * i)];
                        ga = timer[nextContainer + (4 * i) + 1];
                        ra = timer[nextContainer + (4 * i) + 2];
                        aa = timer[nextContainer + (4 * i) + 3];
                        ba = (byte)((bl + ba - (((2 * System.Math.Min(bl * aa, ba * al)) + 255) >> 8)));
                        ga = (byte)((gl + ga - (((2 * System.Math.Min(gl * aa, ga * al)) + 255) >> 8)));
                        ra = (byte)((rl + ra - (((2 * System.Math.Min(rl * aa, ra * al)) + 255) >> 8)));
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
