
/*
 * Blends a source into a destination in place with the hard-light formula, under a per-pixel byte
 * mask, for three destination shapes. DisableNode handles packed-int or 4-byte pixels with alpha,
 * HideBookmark handles 3-byte pixels without alpha, and ResolveControl handles one byte per pixel.
 * Each shape has an overload taking a per-pixel source array with a mask offset, and one taking a
 * single packed int color with a mask array. For each pixel, mask 0 and a zero scaled source alpha
 * skip it. Each channel then takes the multiply or the screen branch by comparing twice the source
 * channel with the source alpha. Divides by 255 become shifts by 8.
 */
namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Hard-light blend. As in the other two modes, the mask scales the source alpha and the
    /// source color channels.
    /// </summary>
    internal class BuilderInfo : PageSite
    {
        public BuilderInfo()
        {
        }
        #region DisableNode
        /// <summary>
        /// Per-pixel packed source read at containerID, packed destination at nextContainer, mask
        /// at windowLength; valuesMap pixels are processed and the destination is overwritten in
        /// place.
        /// </summary>
        internal override void DisableNode(int[] timer, int nextContainer, int valuesMap,
            int[] captionEnabled, int containerID, byte[] cancelMap, int windowLength)
        {
            byte aa, ba, ga, ra, al, bl, gl, rl;
            for (int i = 0; i < valuesMap; i++)
            {
                if (cancelMap[windowLength + i] != 0)
                {
                    // Same packed layout as the destination: alpha in the top byte, then bl, gl,
                    // rl.
                    al = (byte)((captionEnabled[containerID + i] >> 24) & 0xFF);
                    bl = (byte)((captionEnabled[containerID + i] >> 16) & 0xFF);
                    gl = (byte)((captionEnabled[containerID + i] >> 8) & 0xFF);
                    rl = (byte)(captionEnabled[containerID + i] & 0xFF);
                    // A full mask of 255 skips the scaling, since (c*255 + 255) >> 8 already
                    // equals c.
                    if (cancelMap[windowLength + i] < 255)
                    {
                        // Alpha and color are scaled alike, so the 2*bl < al test below compares
                        // the covered color against the covered alpha.
                        al = (byte)((al * cancelMap[windowLength + i] + 255) >> 8);
                        bl = (byte)((bl * cancelMap[windowLength + i] + 255) >> 8);
                        gl = (byte)((gl * cancelMap[windowLength + i] + 255) >> 8);
                        rl = (byte)((rl * cancelMap[windowLength + i] + 255) >> 8);
                    }
                    // A nonzero alpha and a nonzero mask scale to at least 1, so this skips only
                    // pixels whose source alpha was 0.
                    if (al != 0)
                    {
                        aa = (byte)((timer[nextContainer + i] >> 24) & 0xFF);
                        ba = (byte)((timer[nextContainer + i] >> 16) & 0xFF);
                        ga = (byte)((timer[nextContainer + i] >> 8) & 0xFF);
                        ra = (byte)(timer[nextContainer + i] & 0xFF);
                        // iba and ial are 255 minus each layer's alpha, weighting the parts of one
                        // layer not covered by the other.
                        byte iba = (byte)(0xFF - aa);
                        byte ial = (byte)(0xFF - al);
                        // The product of both alphas, computed once and shared by the screen
                        // branch of all three channels.
                        int aa_mul_al = (al * aa);
                        // If 2*bl < al the result is 2*bl*ba plus the two single-coverage terms;
                        // otherwise it is al*aa - 2*(aa - ba)*(al - bl) plus those terms. For
                        // example, al 255, bl 64, aa 255, ba 200: 128 < 255, so the result is
                        // 25600 >> 8 = 100. With bl 200 and ba 100 instead, the screen branch
                        // gives 65025 - 2*155*55 = 47975, and (47975 + 255) >> 8 = 188.
                        ba = (byte)(((2 * bl) < al ? 2 * bl * ba + bl * iba + ba * ial : aa_mul_al - (2 * (aa - ba) * (al - bl)) + bl * iba + ba * ial + 255) >> 8);
                        ga = (byte)(((2 * gl) < al ? 2 * gl * ga + gl * iba + ga * ial : aa_mul_al - (2 * (aa - ga) * (al - gl)) + gl * iba + ga * ial + 255) >> 8);
                        ra = (byte)(((2 * rl) < al ? 2 * rl * ra + rl * iba + ra * ial : aa_mul_al - (2 * (aa - ra) * (al - rl)) + rl * iba + ra * ial + 255) >> 8);

                        // Alpha union of both layers, independent of which branch the colors took.
                        aa = (byte)(al + aa - (((al * aa) + 255) >> 8));
                        // Packed back with alpha in the top byte, matching the unpacking above.
                        timer[nextContainer + i] = (aa << 24) + (ba << 16) + (ga << 8) + ra;
                    }
                }
            }
        }
        /// <summary>
        /// Solid-color overload: one packed captionEnabled color is applied under the mask array
        /// containerID, starting at offset cancelMap.
        /// </summary>
        internal override void DisableNode(int[] timer, int nextContainer, int valuesMap,
            int captionEnabled, byte[] containerID, int cancelMap)
        {
            byte aa, ba, ga, ra, al, bl, gl, rl;
            for (int i = 0; i < valuesMap; i++)
            {
                if (containerID[cancelMap + i] != 0)
                {
                    // Extracted again for each pixel because the mask scaling below replaces these
                    // locals.
                    al = (byte)((captionEnabled >> 24) & 0xFF);
                    bl = (byte)((captionEnabled >> 16) & 0xFF);
                    gl = (byte)((captionEnabled >> 8) & 0xFF);
                    rl = (byte)(captionEnabled & 0xFF);
                    if (containerID[cancelMap + i] < 255)
                    {
                        al = (byte)((al * containerID[cancelMap + i] + 255) >> 8);
                        bl = (byte)((bl * containerID[cancelMap + i] + 255) >> 8);
                        gl = (byte)((gl * containerID[cancelMap + i] + 255) >> 8);
                        rl = (byte)((rl * containerID[cancelMap + i] + 255) >> 8);
                    }
                    if (al != 0)
                    {
                        // Destination unpacked with the same bit positions as the source color.
                        aa = (byte)((timer[nextContainer + i] >> 24) & 0xFF);
                        ba = (byte)((timer[nextContainer + i] >> 16) & 0xFF);
                        ga = (byte)((timer[nextContainer + i] >> 8) & 0xFF);
                        ra = (byte)(timer[nextContainer + i] & 0xFF);
                        byte iba = (byte)(0xFF - aa);
                        byte ial = (byte)(0xFF - al);
                        int aa_mul_al = (al * aa);
                        ba = (byte)(((2 * bl) < al ? 2 * bl * ba + bl * iba + ba * ial : aa_mul_al - (2 * (aa - ba) * (al - bl)) + bl * iba + ba * ial + 255) >> 8);
                        ga = (byte)(((2 * gl) < al ? 2 * gl * ga + gl * iba + ga * ial : aa_mul_al - (2 * (aa - ga) * (al - gl)) + gl * iba + ga * ial + 255) >> 8);
                        ra = (byte)(((2 * rl) < al ? 2 * rl * ra + rl * iba + ra * ial : aa_mul_al - (2 * (aa - ra) * (al - rl)) + rl * iba + ra * ial + 255) >> 8);

                        aa = (byte)(al + aa - (((al * aa) + 255) >> 8));
                        timer[nextContainer + i] = (aa << 24) + (ba << 16) + (ga << 8) + ra;
                    }
                }
            }
        }
        /// <summary>
        /// Byte-array overload: four bytes per pixel in both source and destination, read into bl,
        /// gl, rl, al at offsets 0 to 3. Pixel i sits at offset + 4*i, while the mask advances one
        /// byte per pixel.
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
                        al = (byte)((al * cancelMap[windowLength + i] + 255) >> 8);
                        bl = (byte)((bl * cancelMap[windowLength + i] + 255) >> 8);
                        gl = (byte)((gl * cancelMap[windowLength + i] + 255) >> 8);
                        rl = (byte)((rl * cancelMap[windowLength + i] + 255) >> 8);
                    }
                    if (al != 0)
                    {
                        // Destination bytes use the same offsets as the source, with alpha at +3.
                        ba = (timer[nextContainer + (4 * i)]);
                        ga = (timer[nextContainer + (4 * i) + 1]);
                        ra = (timer[nextContainer + (4 * i) + 2]);
                        aa = (timer[nextContainer + (4 * i) + 3]);
                        byte iba = (byte)(0xFF - aa);
                        byte ial = (byte)(0xFF - al);
                        int aa_mul_al = (al * aa);
                        // Same two-branch choice per channel as the packed overload, applied to
                        // byte channels.
                        ba = (byte)(((2 * bl) < al ? 2 * bl * ba + bl * iba + ba * ial : aa_mul_al - (2 * (aa - ba) * (al - bl)) + bl * iba + ba * ial + 255) >> 8);
                        ga = (byte)(((2 * gl) < al ? 2 * gl * ga + gl * iba + ga * ial : aa_mul_al - (2 * (aa - ga) * (al - gl)) + gl * iba + ga * ial + 255) >> 8);
                        ra = (byte)(((2 * rl) < al ? 2 * rl * ra + rl * iba + ra * ial : aa_mul_al - (2 * (aa - ra) * (al - rl)) + rl * iba + ra * ial + 255) >> 8);

                        aa = (byte)(al + aa - (((al * aa) + 255) >> 8));
                        // All four bytes are written back, including the new alpha at +3.
                        timer[nextContainer + (4 * i)] = ba;
                        timer[nextContainer + (4 * i) + 1] = ga;
                        timer[nextContainer + (4 * i) + 2] = ra;
                        timer[nextContainer + (4 * i) + 3] = aa;
                    }
                }
            }
        }
        /// <summary>
        /// Solid packed color into a 4-byte-per-pixel destination; color bits 16–23 go to byte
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
                    // Unpacked for each pixel because the scaling below overwrites these locals.
                    al = (byte)((captionEnabled >> 24) & 0xFF);
                    bl = (byte)((captionEnabled >> 16) & 0xFF);
                    gl = (byte)((captionEnabled >> 8) & 0xFF);
                    rl = (byte)(captionEnabled & 0xFF);
                    if (containerID[cancelMap + i] < 255)
                    {
                        al = (byte)((al * containerID[cancelMap + i] + 255) >> 8);
                        bl = (byte)((bl * containerID[cancelMap + i] + 255) >> 8);
                        gl = (byte)((gl * containerID[cancelMap + i] + 255) >> 8);
                        rl = (byte)((rl * containerID[cancelMap + i] + 255) >> 8);
                    }
                    if (al != 0)
                    {
                        ba = (timer[nextContainer + (4 * i)]);
                        ga = (timer[nextContainer + (4 * i) + 1]);
                        ra = (timer[nextContainer + (4 * i) + 2]);
                        aa = (timer[nextContainer + (4 * i) + 3]);
                        byte iba = (byte)(0xFF - aa);
                        byte ial = (byte)(0xFF - al);
                        int aa_mul_al = (al * aa);
                        ba = (byte)(((2 * bl) < al ? 2 * bl * ba + bl * iba + ba * ial : aa_mul_al - (2 * (aa - ba) * (al - bl)) + bl * iba + ba * ial + 255) >> 8);
                        ga = (byte)(((2 * gl) < al ? 2 * gl * ga + gl * iba + ga * ial : aa_mul_al - (2 * (aa - ga) * (al - gl)) + gl * iba + ga * ial + 255) >> 8);
                        ra = (byte)(((2 * rl) < al ? 2 * rl * ra + rl * iba + ra * ial : aa_mul_al - (2 * (aa - ra) * (al - rl)) + rl * iba + ra * ial + 255) >> 8);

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
        #region HideBookmark
        /// <summary>
        /// Destination has three bytes per pixel and no alpha, so it is indexed at nextContainer +
        /// 3*i. The source keeps four bytes per pixel at containerID + 4*i, and the mask has one
        /// byte per pixel at windowLength + i.
        /// </summary>
        internal override void HideBookmark(byte[] timer, int nextContainer, int valuesMap, byte[] captionEnabled,
            int containerID, byte[] cancelMap, int windowLength)
        {
            // The destination is treated as fully opaque. as_ stays 255 for every pixel, so idr
            // below is 0 and the terms weighted by it vanish.
            byte as_ = 255;
            byte bs, gs, rs, al, bl, gl, rl;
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
                        al = (byte)((al * cancelMap[windowLength + i] + 255) >> 8);
                        bl = (byte)((bl * cancelMap[windowLength + i] + 255) >> 8);
                        gl = (byte)((gl * cancelMap[windowLength + i] + 255) >> 8);
                        rl = (byte)((rl * cancelMap[windowLength + i] + 255) >> 8);
                    }
                    // Nonzero alpha times a nonzero mask never rounds to 0, so only pixels with a
                    // transparent source are skipped.
                    if (al != 0)
                    {
                        bs = (timer[nextContainer + (3 * i)]);
                        gs = (timer[nextContainer + (3 * i) + 1]);
                        rs = (timer[nextContainer + (3 * i) + 2]);
                        byte idr = (byte)(0xFF - as_);
                        byte ils = (byte)(0xFF - al);
                        // With as_ at 255 this is 255*al, so the screen branch reduces to 255*al -
                        // 2*(255 - bs)*(al - bl) + bs*ils.
                        int as_mul_al = (al * as_);
                        // Example with partial coverage: al 128, bl 32, bs 200. Since 64 < 128 the
                        // multiply branch gives 2*32*200 + 0 + 200*127 = 38200, and 38200 >> 8 =
                        // 149.
                        bs = (byte)(((2 * bl) < al ? 2 * bl * bs + bl * idr + bs * ils : as_mul_al - (2 * (as_ - bs) * (al - bl)) + bl * idr + bs * ils + 255) >> 8);
                        gs = (byte)(((2 * gl) < al ? 2 * gl * gs + gl * idr + gs * ils : as_mul_al - (2 * (as_ - gs) * (al - gl)) + gl * idr + gs * ils + 255) >> 8);
                        rs = (byte)(((2 * rl) < al ? 2 * rl * rs + rl * idr + rs * ils : as_mul_al - (2 * (as_ - rs) * (al - rl)) + rl * idr + rs * ils + 255) >> 8);

                        // Only the three color bytes are stored; there is no destination alpha to
                        // update.
                        timer[nextContainer + (3 * i)] = bs;
                        timer[nextContainer + (3 * i) + 1] = gs;
                        timer[nextContainer + (3 * i) + 2] = rs;
                    }
                }
            }
        }
        /// <summary>
        /// Solid-color overload for the 3-byte destination: captionEnabled is unpacked like the
        /// packed form in DisableNode, and containerID is the mask starting at cancelMap.
        /// </summary>
        internal override void HideBookmark(byte[] timer, int nextContainer, int valuesMap, int captionEnabled,
            byte[] containerID, int cancelMap)
        {
            byte as_ = 255;
            byte bs, gs, rs, al, bl, gl, rl;
            for (int i = 0; i < valuesMap; i++)
            {
                if (containerID[cancelMap + i] != 0)
                {
                    // Read from the packed color again for each pixel because the scaling below
                    // overwrites these locals.
                    al = (byte)((captionEnabled >> 24) & 0xFF);
                    bl = (byte)((captionEnabled >> 16) & 0xFF);
                    gl = (byte)((captionEnabled >> 8) & 0xFF);
                    rl = (byte)(captionEnabled & 0xFF);
                    if (containerID[cancelMap + i] < 255)
                    {
                        al = (byte)((al * containerID[cancelMap + i] + 255) >> 8);
                        bl = (byte)((bl * containerID[cancelMap + i] + 255) >> 8);
                        gl = (byte)((gl * containerID[cancelMap + i] + 255) >> 8);
                        rl = (byte)((rl * containerID[cancelMap + i] + 255) >> 8);
                    }
                    if (al != 0)
                    {
                        // Three bytes per destination pixel, so pixel i starts at nextContainer +
                        // 3*i.
                        bs = (timer[nextContainer + (3 * i)]);
                        gs = (timer[nextContainer + (3 * i) + 1]);
                        rs = (timer[nextContainer + (3 * i) + 2]);
                        byte idr = (byte)(0xFF - as_);
                        byte ils = (byte)(0xFF - al);
                        int as_mul_al = (al * as_);
                        bs = (byte)(((2 * bl) < al ? 2 * bl * bs + bl * idr + bs * ils : as_mul_al - (2 * (as_ - bs) * (al - bl)) + bl * idr + bs * ils + 255) >> 8);
                        gs = (byte)(((2 * gl) < al ? 2 * gl * gs + gl * idr + gs * ils : as_mul_al - (2 * (as_ - gs) * (al - gl)) + gl * idr + gs * ils + 255) >> 8);
                        rs = (byte)(((2 * rl) < al ? 2 * rl * rs + rl * idr + rs * ils : as_mul_al - (2 * (as_ - rs) * (al - rl)) + rl * idr + rs * ils + 255) >> 8);
                        // The color bytes are written back in place; no alpha byte exists at this
                        // stride.
                        timer[nextContainer + (3 * i)] = bs;
                        timer[nextContainer + (3 * i) + 1] = gs;
                        timer[nextContainer + (3 * i) + 2] = rs;
                    }
                }
            }
        }
        #endregion
        #region ResolveControl
        /// <summary>
        /// Single-channel form: the destination holds one byte per pixel at nextContainer + i. The
        /// source holds two bytes per pixel at containerID + 2*i, the value first and its alpha
        /// second.
        /// </summary>
        internal override void ResolveControl(byte[] timer, int nextContainer, int valuesMap, byte[] captionEnabled,
            int containerID, byte[] cancelMap, int windowLength)
        {
            // As in HideBookmark, the destination is taken as opaque, so idr is 0.
            byte as_ = 255;
            byte bs, al, bl;
            for (int i = 0; i < valuesMap; i++)
            {
                {
                    if (cancelMap[windowLength + i] != 0)
                    {
                        // The value byte comes before its alpha in each source pair.
                        bl = (captionEnabled[containerID + (2 * i)]);
                        al = (captionEnabled[containerID + (2 * i) + 1]);
                        if (cancelMap[windowLength + i] < 255)
                        {
                            al = (byte)((al * cancelMap[windowLength + i] + 255) >> 8);
                            bl = (byte)((bl * cancelMap[windowLength + i] + 255) >> 8);
                        }
                        if (al != 0)
                        {
                            bs = (timer[nextContainer + i]);
                            byte idr = (byte)(0xFF - as_);
                            byte ils = (byte)(0xFF - al);
                            int as_mul_al = (al * as_);
                            // One channel, same branch test as above. With al 255, bl 255, bs 0:
                            // 510 is not below 255, and al - bl is 0, so the result is (65025 +
                            // 255) >> 8 = 255.
                            bs = (byte)(((2 * bl) < al ? 2 * bl * bs + bl * idr + bs * ils : as_mul_al - (2 * (as_ - bs) * (al - bl)) + bl * idr + bs * ils + 255) >> 8);
                            timer[nextContainer + i] = bs;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Solid-value overload: only the low 16 bits of captionEnabled are read, alpha from bits
        /// 8–15 and the value from bits 0–7; higher bits are ignored.
        /// </summary>
        internal override void ResolveControl(byte[] timer, int nextContainer, int valuesMap, int captionEnabled,
            byte[] containerID, int cancelMap)
        {
            byte as_ = 255;
            byte bs, al, bl;
            for (int i = 0; i < valuesMap; i++)
            {
                {
                    if (containerID[cancelMap + i] != 0)
                    {
                        al = (byte)((captionEnabled >> 8) & 0xFF);
                        bl = (byte)(captionEnabled & 0xFF);
                        if (containerID[cancelMap + i] < 255)
                        {
                            // Both alpha and value are scaled by the mask, so the 2*bl < al test
                            // keeps comparing like with like.
                            al = (byte)((al * containerID[cancelMap + i] + 255) >> 8);
                            bl = (byte)((bl * containerID[cancelMap + i] + 255) >> 8);
                        }
                        if (al != 0)
                        {
                            bs = (timer[nextContainer + i]);
                            byte idr = (byte)(0xFF - as_);
                            byte ils = (byte)(0xFF - al);
                            int as_mul_al = (al * as_);
                            bs = (byte)(((2 * bl) < al ? 2 * bl * bs + bl * idr + bs * ils : as_mul_al - (2 * (as_ - bs) * (al - bl)) + bl * idr + bs * ils + 255) >> 8);
                            // Only the single destination byte is written.
                            timer[nextContainer + i] = bs;
                        }
                    }
                }
            }
        }
        #endregion
    }
}
