/*
 * Blends source pixels into a destination buffer in place with the color-burn formula. It covers
 * packed ARGB ints, four-byte RGBA, three-byte RGB, one-byte gray and a two-byte gray-alpha
 * destination. Each layout has a per-pixel source overload and a single packed-color overload.
 * Each pixel's source alpha is scaled by a coverage byte, and zero coverage or zero scaled alpha
 * skips the pixel. Formulas that divide by a source channel are kept away from zero, either by an
 * explicit test or, for opaque destinations, by the branch condition itself.
 */
namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Color-burn implementation of the AspectTable blending overrides; it declares no fields and
	/// works only on its arguments.
	/// </summary>
	internal class ControlQueue : AspectTable
    {
        public ControlQueue()
        {
           
        }

        /// <summary>
        /// Packed ARGB source and destination, each indexed by i from its own offset, with
        /// activeGenerator bytes from optionsList giving per-pixel coverage.
        /// </summary>
        internal override void PublishDatabase(int[] childSession, int firstId, int query, int[] windowEnabled, int activeTimer, byte[] activeGenerator, int optionsList)
        {
            byte sa, sr, sg, sb;
            byte use_a, use_r, use_g, use_b;
            for (int i = 0; i < query; i++)
            {
                if (activeGenerator[optionsList + i] == 0)
                    continue;

                // The top byte is alpha, followed by red, green and blue; the masks strip the sign
                // bits that >> spreads.
                sa = (byte)((windowEnabled[activeTimer + i] >> 24) & 0xff);
                sr = (byte)((windowEnabled[activeTimer + i] >> 16) & 0xff);
                sg = (byte)((windowEnabled[activeTimer + i] >> 8) & 0xff);
                sb = (byte)((windowEnabled[activeTimer + i] >> 0) & 0xff);

                // Coverage scales alpha by about cov/256, rounded up: sa 255 with coverage 64
                // gives (16320 + 255) >> 8 = 64.
                if (activeGenerator[optionsList + i] < 255)
                    sa = (byte)((sa * activeGenerator[optionsList + i] + 255) >> 8);

                // A transparent result skips the pixel and keeps sa nonzero for the formulas
                // below.
                if (sa == 0)
                    continue;

                use_a = (byte)(childSession[firstId + i] >> 24 & 255);
                use_r = (byte)(childSession[firstId + i] >> 16 & 255);
                use_g = (byte)(childSession[firstId + i] >> 8 & 255);
                use_b = (byte)(childSession[firstId + i] & 255);

                // far and opp_alpha are the uncovered shares of destination and source.
                byte far = (byte)(255 - use_a);
                byte opp_alpha = (byte)(255 - sa);

                int comp_r = (use_r * sa);
                int comp_g = (use_g * sa);
                int comp_b = (use_b * sa);

                // src_* is sc*da and comp_* is dc*sa; their sum, compared with sa*da, decides
                // whether burn yields only the uncovered terms or adds a burned part.
                int src_r = sr * use_a;
                int src_g = sg * use_a;
                int src_b = sb * use_a;
                int src_a = sa * use_a;

                // When sr is 0 or sc*da + dc*sa does not exceed sa*da, the result is sc*(255 - da)
                // + dc*(255 - sa), shifted without rounding. Otherwise sa*(sum - sa*da)/sr is
                // added, and the sr == 0 test short-circuits so the division never sees zero.
                // Math.Min caps the total at 0xffff, so the shift yields at most 255. Example sa =
                // da = 255, sr = 200, use_r = 100: 76500 > 65025, 255*11475/200 = 14630, and
                // (14630 + 255) >> 8 = 58.
                use_r = (byte)(((sr == 0 || (src_r + comp_r) <= src_a) ?
                    ((sr * far) + (use_r * opp_alpha)) :
                    System.Math.Min((sa * ((src_r + comp_r) - src_a)) / sr + (sr * far) + (use_r * opp_alpha) + 255, 0xffff)
                    ) >> 8);

                // First-branch example for green: with sa = da = 255, sg = 50 and use_g = 100,
                // 12750 + 25500 <= 65025, so (0 + 0) >> 8 = 0, a full burn to black.
                use_g = (byte)(((sg == 0 || (src_g + comp_g) <= src_a) ?
                    ((sg * far) + (use_g * opp_alpha)) :
                    System.Math.Min((sa * ((src_g + comp_g) - src_a)) / sg + (sg * far) + (use_g * opp_alpha) + 255, 0xffff)
                    ) >> 8);

                use_b = (byte)(((sb == 0 || (src_b + comp_b) <= src_a) ?
                    ((sb * far) + (use_b * opp_alpha)) :
                    System.Math.Min((sa * ((src_b + comp_b) - src_a)) / sb + (sb * far) + (use_b * opp_alpha) + 255, 0xffff)
                    ) >> 8);

                // Union alpha, computed last because the channel formulas need the original
                // destination alpha.
                use_a = (byte)(sa + use_a - ((sa * use_a + 255) >> 8));
                // Repacks in ARGB order; for alpha 128 and above the top byte lands in the sign
                // bit, matching how it was unpacked with & 255.
                childSession[firstId + i] = (use_a << 24) + (use_r << 16) + (use_g << 8) + use_b;
            }
        }

        /// <summary>
        /// Solid packed-ARGB color over an int buffer; activeTimer holds coverage and
        /// activeGenerator is its offset.
        /// </summary>
        internal override void PublishDatabase(int[] childSession, int firstId, int query, int windowEnabled, byte[] activeTimer, int activeGenerator)
        {
            byte sa;
            // The color channels are the same for every pixel, so they are unpacked once before
            // the loop.
            var sr = (byte)(windowEnabled >> 16 & 255);
            var sg = (byte)(windowEnabled >> 8 & 255);
            var sb = (byte)(windowEnabled & 255);

            byte use_a, use_r, use_g, use_b;
            for (int i = 0; i < query; i++)
            {
                if (activeTimer[activeGenerator + i] == 0)
                    continue;

                // Alpha is reloaded in each iteration because coverage scaling overwrites sa.
                sa = (byte)(windowEnabled >> 24 & 255);

                if (activeTimer[activeGenerator + i] < 255)
                    sa = (byte)((sa * activeTimer[activeGenerator + i] + 255) >> 8);

                if (sa == 0)
                    continue;

                use_a = (byte)(childSession[firstId + i] >> 24 & 255);
                use_r = (byte)(childSession[firstId + i] >> 16 & 255);
                use_g = (byte)(childSession[firstId + i] >> 8 & 255);
                use_b = (byte)(childSession[firstId + i] & 255);

                byte far = (byte)(255 - use_a);
                byte opp_alpha = (byte)(255 - sa);

                int comp_r = (use_r * sa);
                int comp_g = (use_g * sa);
                int comp_b = (use_b * sa);

                int src_r = sr * use_a;
                int src_g = sg * use_a;
                int src_b = sb * use_a;
                int src_a = sa * use_a;

                use_r = (byte)(((sr == 0 || (src_r + comp_r) <= src_a) ?
                    ((sr * far) + (use_r * opp_alpha)) :
                    System.Math.Min((sa * ((src_r + comp_r) - src_a)) / sr + (sr * far) + (use_r * opp_alpha) + 255, 0xffff)
                    ) >> 8);

                use_g = (byte)(((sg == 0 || (src_g + comp_g) <= src_a) ?
                    ((sg * far) + (use_g * opp_alpha)) :
                    System.Math.Min((sa * ((src_g + comp_g) - src_a)) / sg + (sg * far) + (use_g * opp_alpha) + 255, 0xffff)
                    ) >> 8);

                use_b = (byte)(((sb == 0 || (src_b + comp_b) <= src_a) ?
                    ((sb * far) + (use_b * opp_alpha)) :
                    System.Math.Min((sa * ((src_b + comp_b) - src_a)) / sb + (sb * far) + (use_b * opp_alpha) + 255, 0xffff)
                    ) >> 8);

                use_a = (byte)(sa + use_a - ((sa * use_a + 255) >> 8));
                childSession[firstId + i] = (use_a << 24) + (use_r << 16) + (use_g << 8) + use_b;
            }
        }

        /// <summary>
        /// Four-byte R, G, B, A buffers on both sides, indexed at i * 4 from the byte offsets
        /// firstId and activeTimer, while coverage advances one byte per pixel.
        /// </summary>
        internal override void PublishDatabase(byte[] childSession, int firstId, int query, byte[] windowEnabled, int activeTimer, byte[] activeGenerator, int optionsList)
        {
            byte sa, sr, sg, sb;
            byte use_a, use_r, use_g, use_b;
            for (int i = 0; i < query; i++)
            {
                if (activeGenerator[optionsList + i] == 0)
                    continue;

                // Alpha is the last of the four bytes in this layout.
                sr = windowEnabled[activeTimer + (i * 4)];
                sg = windowEnabled[activeTimer + (i * 4) + 1];
                sb = windowEnabled[activeTimer + (i * 4) + 2];
                sa = windowEnabled[activeTimer + (i * 4) + 3];

                if (activeGenerator[optionsList + i] < 255)
                    sa = (byte)((sa * activeGenerator[optionsList + i] + 255) >> 8);

                if (sa == 0)
                    continue;

                // The destination uses the same R, G, B, A byte order as the source.
                use_r = childSession[firstId + (i * 4)];
                use_g = childSession[firstId + (i * 4) + 1];
                use_b = childSession[firstId + (i * 4) + 2];
                use_a = childSession[firstId + (i * 4) + 3];

                byte far = (byte)(255 - use_a);
                byte opp_alpha = (byte)(255 - sa);

                int comp_r = (use_r * sa);
                int comp_g = (use_g * sa);
                int comp_b = (use_b * sa);

                int src_r = sr * use_a;
                int src_g = sg * use_a;
                int src_b = sb * use_a;
                int src_a = sa * use_a;

                use_r = (byte)(((sr == 0 || (src_r + comp_r) <= src_a) ?
                    ((sr * far) + (use_r * opp_alpha)) :
                    System.Math.Min((sa * ((src_r + comp_r) - src_a)) / sr + (sr * far) + (use_r * opp_alpha) + 255, 0xffff)
                    ) >> 8);

                use_g = (byte)(((sg == 0 || (src_g + comp_g) <= src_a) ?
                    ((sg * far) + (use_g * opp_alpha)) :
                    System.Math.Min((sa * ((src_g + comp_g) - src_a)) / sg + (sg * far) + (use_g * opp_alpha) + 255, 0xffff)
                    ) >> 8);

                use_b = (byte)(((sb == 0 || (src_b + comp_b) <= src_a) ?
                    ((sb * far) + (use_b * opp_alpha)) :
                    System.Math.Min((sa * ((src_b + comp_b) - src_a)) / sb + (sb * far) + (use_b * opp_alpha) + 255, 0xffff)
                    ) >> 8);

                use_a = (byte)(sa + use_a - ((sa * use_a + 255) >> 8));
                // Written back in the same R, G, B, A order.
                childSession[firstId + (i * 4)] = use_r;
                childSession[firstId + (i * 4) + 1] = use_g;
                childSession[firstId + (i * 4) + 2] = use_b;
                childSession[firstId + (i * 4) + 3] = use_a;
            }
        }

        /// <summary>
        /// Solid-color counterpart for RGBA byte destinations; the color stays packed as ARGB, so
        /// its unpacking order differs from the buffer layout.
        /// </summary>
        internal override void PublishDatabase(byte[] childSession, int firstId, int query, int windowEnabled, byte[] activeTimer, int activeGenerator)
        {
            byte sa;
            // Hoisted as in the int overload; only sa depends on coverage.
            var sr = (byte)(windowEnabled >> 16 & 255);
            var sg = (byte)(windowEnabled >> 8 & 255);
            var sb = (byte)(windowEnabled & 255);

            byte use_a, use_r, use_g, use_b;
            for (int i = 0; i < query; i++)
            {
                if (activeTimer[activeGenerator + i] == 0)
                    continue;

                // Reset from the packed color because the previous pixel's coverage changed sa.
                sa = (byte)(windowEnabled >> 24 & 255);

                if (activeTimer[activeGenerator + i] < 255)
                    sa = (byte)((sa * activeTimer[activeGenerator + i] + 255) >> 8);

                if (sa == 0)
                    continue;

                use_r = childSession[firstId + (i * 4)];
                use_g = childSession[firstId + (i * 4) + 1];
                use_b = childSession[firstId + (i * 4) + 2];
                use_a = childSession[firstId + (i * 4) + 3];

                byte far = (byte)(255 - use_a);
                byte opp_alpha = (byte)(255 - sa);

                int comp_r = (use_r * sa);
                int comp_g = (use_g * sa);
                int comp_b = (use_b * sa);

                int src_r = sr * use_a;
                int src_g = sg * use_a;
                int src_b = sb * use_a;
                int src_a = sa * use_a;

                use_r = (byte)(((sr == 0 || (src_r + comp_r) <= src_a) ?
                    ((sr * far) + (use_r * opp_alpha)) :
                    System.Math.Min((sa * ((src_r + comp_r) - src_a)) / sr + (sr * far) + (use_r * opp_alpha) + 255, 0xffff)
                    ) >> 8);

                use_g = (byte)(((sg == 0 || (src_g + comp_g) <= src_a) ?
                    ((sg * far) + (use_g * opp_alpha)) :
                    System.Math.Min((sa * ((src_g + comp_g) - src_a)) / sg + (sg * far) + (use_g * opp_alpha) + 255, 0xffff)
                    ) >> 8);

                use_b = (byte)(((sb == 0 || (src_b + comp_b) <= src_a) ?
                    ((sb * far) + (use_b * opp_alpha)) :
                    System.Math.Min((sa * ((src_b + comp_b) - src_a)) / sb + (sb * far) + (use_b * opp_alpha) + 255, 0xffff)
                    ) >> 8);

                use_a = (byte)(sa + use_a - ((sa * use_a + 255) >> 8));
                childSession[firstId + (i * 4)] = use_r;
                childSession[firstId + (i * 4) + 1] = use_g;
                childSession[firstId + (i * 4) + 2] = use_b;
                childSession[firstId + (i * 4) + 3] = use_a;
            }
        }

        /// <summary>
        /// Three-byte RGB destination read at i * 3 with a four-byte RGBA source; the destination
        /// counts as opaque.
        /// </summary>
        internal override void ToggleDockingPane(byte[] childSession, int firstId, int query, byte[] windowEnabled, int activeTimer, byte[] activeGenerator, int optionsList)
        {
            // With use_a fixed at 255, far is 0 and src_a is sa*255, which the branch condition
            // below relies on.
            var use_a = (byte)255;
            byte sa, sr, sg, sb;
            byte use_r, use_g, use_b;

            for (int i = 0; i < query; i++)
            {
                if (activeGenerator[optionsList + i] == 0)
                    continue;

                sr = windowEnabled[activeTimer + (i * 4)];
                sg = windowEnabled[activeTimer + (i * 4) + 1];
                sb = windowEnabled[activeTimer + (i * 4) + 2];
                sa = windowEnabled[activeTimer + (i * 4) + 3];

                if (activeGenerator[optionsList + i] < 255)
                    sa = (byte)((sa * activeGenerator[optionsList + i] + 255) >> 8);

                if (sa == 0)
                    continue;

                // Three destination bytes per pixel and no alpha byte.
                use_r = childSession[firstId + (i * 3)];
                use_g = childSession[firstId + (i * 3) + 1];
                use_b = childSession[firstId + (i * 3) + 2];

                byte far = (byte)(255 - use_a);
                byte opp_alpha = (byte)(255 - sa);

                int comp_r = (use_r * sa);
                int comp_g = (use_g * sa);
                int comp_b = (use_b * sa);

                int src_r = sr * use_a;
                int src_g = sg * use_a;
                int src_b = sb * use_a;
                int src_a = sa * use_a;

                // With da at 255, sr = 0 makes src_r 0, and comp_r = use_r*sa is at most 255*sa =
                // src_a, so the first branch is always taken and the division by sr is never
                // reached.
                use_r = (byte)((((src_r + comp_r) <= src_a) ?
                    ((sr * far) + (use_r * opp_alpha)) :
                    ((sa * ((src_r + comp_r) - src_a)) / sr + (sr * far) + (use_r * opp_alpha) + 255)
                    ) >> 8);

                use_g = (byte)((((src_g + comp_g) <= src_a) ?
                    ((sg * far) + (use_g * opp_alpha)) :
                    ((sa * ((src_g + comp_g) - src_a)) / sg + (sg * far) + (use_g * opp_alpha) + 255)
                    ) >> 8);

                use_b = (byte)((((src_b + comp_b) <= src_a) ?
                    ((sb * far) + (use_b * opp_alpha)) :
                    ((sa * ((src_b + comp_b) - src_a)) / sb + (sb * far) + (use_b * opp_alpha) + 255)
                    ) >> 8);

                // Only color bytes are written; this layout has no destination alpha.
                childSession[firstId + (i * 3)] = use_r;
                childSession[firstId + (i * 3) + 1] = use_g;
                childSession[firstId + (i * 3) + 2] = use_b;
            }
        }

        /// <summary>
        /// Solid-color RGB variant: color channels are unpacked once, and alpha is unpacked for
        /// each pixel.
        /// </summary>
        internal override void ToggleDockingPane(byte[] childSession, int firstId, int query, int windowEnabled, byte[] activeTimer, int activeGenerator)
        {
            var use_a = (byte)255;
            byte sa, use_r, use_g, use_b;
            // Unpacked from the packed ARGB color, skipping the alpha byte, which is handled in
            // the loop.
            byte sr = (byte)(windowEnabled >> 16 & 255);
            byte sg = (byte)(windowEnabled >> 8 & 255);
            byte sb = (byte)(windowEnabled & 255);

            for (int i = 0; i < query; i++)
            {
                if (activeTimer[activeGenerator + i] == 0)
                    continue;

                // sa restarts from the packed color for each pixel because coverage overwrites it.
                sa = (byte)(windowEnabled >> 24 & 255);

                if (activeTimer[activeGenerator + i] < 255)
                    sa = (byte)((sa * activeTimer[activeGenerator + i] + 255) >> 8);

                if (sa == 0)
                    continue;

                use_r = childSession[firstId + (i * 3)];
                use_g = childSession[firstId + (i * 3) + 1];
                use_b = childSession[firstId + (i * 3) + 2];

                byte far = (byte)(255 - use_a);
                byte opp_alpha = (byte)(255 - sa);

                int comp_r = (use_r * sa);
                int comp_g = (use_g * sa);
                int comp_b = (use_b * sa);

                int src_r = sr * use_a;
                int src_g = sg * use_a;
                int src_b = sb * use_a;
                int src_a = sa * use_a;

                use_r = (byte)((((src_r + comp_r) <= src_a) ?
                    ((sr * far) + (use_r * opp_alpha)) :
                    ((sa * ((src_r + comp_r) - src_a)) / sr + (sr * far) + (use_r * opp_alpha) + 255)
                    ) >> 8);

                use_g = (byte)((((src_g + comp_g) <= src_a) ?
                    ((sg * far) + (use_g * opp_alpha)) :
                    ((sa * ((src_g + comp_g) - src_a)) / sg + (sg * far) + (use_g * opp_alpha) + 255)
                    ) >> 8);

                use_b = (byte)((((src_b + comp_b) <= src_a) ?
                    ((sb * far) + (use_b * opp_alpha)) :
                    ((sa * ((src_b + comp_b) - src_a)) / sb + (sb * far) + (use_b * opp_alpha) + 255)
                    ) >> 8);

                childSession[firstId + (i * 3)] = use_r;
                childSession[firstId + (i * 3) + 1] = use_g;
                childSession[firstId + (i * 3) + 2] = use_b;
            }
        }

        /// <summary>
        /// Two-byte gray-alpha source onto a one-byte gray destination treated as opaque.
        /// </summary>
        internal override void DisposeStore(byte[] childSession, int firstId, int query, byte[] windowEnabled, int activeTimer, byte[] activeGenerator, int optionsList)
        {
            var use_a = (byte)255;
            byte sa, sg;
            byte use_g;

            for (int i = 0; i < query; i++)
            {
                if (activeGenerator[optionsList + i] == 0)
                    continue;

                // Source bytes are gray then alpha at stride 2, and the destination uses stride 1.
                sg = windowEnabled[activeTimer + (i * 2)];
                sa = windowEnabled[activeTimer + (i * 2) + 1];

                if (activeGenerator[optionsList + i] < 255)
                    sa = (byte)((sa * activeGenerator[optionsList + i] + 255) >> 8);

                if (sa == 0)
                    continue;

                // One destination gray byte per pixel.
                use_g = childSession[firstId + i];

                byte far = (byte)(255 - use_a);
                byte opp_alpha = (byte)(255 - sa);

                int comp_g = (use_g * sa);
                int src_g = sg * use_a;
                int src_a = sa * use_a;

                // Single-channel burn with da = 255; as in the RGB case, sg = 0 always lands in
                // the first branch, so the division by sg is not reached.
                use_g = (byte)((((src_g + comp_g) <= src_a) ?
                    ((sg * far) + (use_g * opp_alpha)) :
                    ((sa * ((src_g + comp_g) - src_a)) / sg + (sg * far) + (use_g * opp_alpha) + 255)
                    ) >> 8);

                childSession[firstId + i] = use_g;
            }
        }

        /// <summary>
        /// Solid gray color: alpha is in bits 8-15 and gray in the low byte.
        /// </summary>
        internal override void DisposeStore(byte[] childSession, int firstId, int query, int windowEnabled, byte[] activeTimer, int activeGenerator)
        {
            var use_a = (byte)255;
            byte sa, use_g;
            // Gray does not depend on coverage, so it is unpacked once.
            byte sg = (byte)(windowEnabled & 255);

            for (int i = 0; i < query; i++)
            {
                if (activeTimer[activeGenerator + i] == 0)
                    continue;

                // Reloaded for each pixel because coverage scaling overwrites sa.
                sa = (byte)(windowEnabled >> 8 & 255);

                if (activeTimer[activeGenerator + i] < 255)
                    sa = (byte)((sa * activeTimer[activeGenerator + i] + 255) >> 8);

                if (sa == 0)
                    continue;

                use_g = childSession[firstId + i];

                byte far = (byte)(255 - use_a);
                byte opp_alpha = (byte)(255 - sa);
                int comp_g = (use_g * sa);
                int src_g = sg * use_a;
                int src_a = sa * use_a;

                // Same single-channel burn as the per-pixel gray overload.
                use_g = (byte)((((src_g + comp_g) <= src_a) ?
                    ((sg * far) + (use_g * opp_alpha)) :
                    ((sa * ((src_g + comp_g) - src_a)) / sg + (sg * far) + (use_g * opp_alpha) + 255)
                    ) >> 8);

                childSession[firstId + i] = use_g;
            }
        }

        /// <summary>
        /// Two-byte gray-alpha source onto a two-byte gray-alpha destination, so the destination
        /// alpha takes part in the formula and is updated.
        /// </summary>
        internal override void CleanOptions(byte[] childSession, int firstId, int query, byte[] windowEnabled, int activeTimer, byte[] activeGenerator, int optionsList)
        {
            byte sa, sg;
            byte use_a, use_g;

            for (int i = 0; i < query; i++)
            {
                if (activeGenerator[optionsList + i] == 0)
                    continue;

                // Source bytes are gray then alpha at stride 2.
                sg = windowEnabled[activeTimer + (i * 2)];
                sa = windowEnabled[activeTimer + (i * 2) + 1];

                if (activeGenerator[optionsList + i] < 255)
                    sa = (byte)((sa * activeGenerator[optionsList + i] + 255) >> 8);

                if (sa == 0)
                    continue;

                // The destination stride is also 2, gray first and alpha second, at byte offsets
                // from firstId.
                use_g = childSession[firstId + (i * 2)];
                use_a = childSession[firstId + (i * 2) + 1];

                byte far = (byte)(255 - use_a);
                byte opp_alpha = (byte)(255 - sa);

                int comp_g = (use_g * sa);
                int src_g = sg * use_a;
                int src_a = sa * use_a;

                // Because da can be below 255 here, this uses the explicit sg == 0 test and the
                // 0xffff cap, as in the RGBA overloads.
                use_g = (byte)(((sg == 0 || (src_g + comp_g) <= src_a) ?
                    ((sg * far) + (use_g * opp_alpha)) :
                    System.Math.Min((sa * ((src_g + comp_g) - src_a)) / sg + (sg * far) + (use_g * opp_alpha) + 255, 0xffff)
                    ) >> 8);

                // Union alpha: sa 128 and da 128 give 256 - ((16384 + 255) >> 8) = 256 - 64 = 192.
                use_a = (byte)(sa + use_a - ((sa * use_a + 255) >> 8));
                childSession[firstId + (i * 2)] = use_g;
                childSession[firstId + (i * 2) + 1] = use_a;
            }
        }

        /// <summary>
        /// Solid gray-alpha color over a gray-alpha destination: windowEnabled packs alpha in bits
        /// 8-15 and gray in the low byte, and activeTimer supplies coverage from offset
        /// activeGenerator.
        /// </summary>
        internal override void CleanOptions(byte[] childSession, int firstId, int query, int windowEnabled, byte[] activeTimer, int activeGenerator)
        {
            byte sa, use_a, use_g;
            // Gray is fixed for the whole run, so it is unpacked once.
            byte sg = (byte)(windowEnabled & 255);

            for (int i = 0; i < query; i++)
            {
                if (activeTimer[activeGenerator + i] == 0)
                    continue;

                // Reset for each pixel since coverage scaling overwrites sa.
                sa = (byte)(windowEnabled >> 8 & 255);

                if (activeTimer[activeGenerator + i] < 255)
                    sa = (byte)((sa * activeTimer[activeGenerator + i] + 255) >> 8);

                if (sa == 0)
                    continue;

                // Gray, then alpha, two bytes per pixel.
                use_g = childSession[firstId + (i * 2)];
                use_a = childSession[firstId + (i * 2) + 1];

                byte far = (byte)(255 - use_a);
                byte opp_alpha = (byte)(255 - sa);
                int comp_g = (use_g * sa);
                int src_g = sg * use_a;
                int src_a = sa * use_a;

                // The zero test and the cap guard the division and the shift, as in the per-pixel
                // overload.
                use_g = (byte)(((sg == 0 || (src_g + comp_g) <= src_a) ?
                    ((sg * far) + (use_g * opp_alpha)) :
                    System.Math.Min((sa * ((src_g + comp_g) - src_a)) / sg + (sg * far) + (use_g * opp_alpha) + 255, 0xffff)
                    ) >> 8);

                // Alpha is updated after gray because the gray formula reads the original use_a.
                use_a = (byte)(sa + use_a - ((sa * use_a + 255) >> 8));
                childSession[firstId + (i * 2)] = use_g;
                childSession[firstId + (i * 2) + 1] = use_a;
            }
        }
    }
}
