/*
 * Blends a run of source pixels into a destination buffer in place with the color-dodge formula.
 * There is one overload per pixel layout: packed 32-bit ARGB ints, four-byte R,G,B,A bytes,
 * three-byte RGB whose alpha counts as 255, and one-byte gray fed by two-byte gray-alpha sources.
 * Each layout has a per-pixel source overload and a single packed-color overload. Each pixel's
 * source alpha is first scaled by a coverage byte, and zero coverage or zero scaled alpha leaves
 * that pixel untouched. Pixels are read, blended and written back one at a time, so callers supply
 * only offsets and a count.
 */
namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Color-dodge implementation of the AspectTable blending overrides; it declares no fields and
	/// works only on the arrays and offsets passed in.
	/// </summary>
	internal class ContextCollection : AspectTable
    {
        public ContextCollection()
        {
           
        }

        /// <summary>
        /// Blends query packed ARGB pixels from windowEnabled (starting at activeTimer) onto
        /// childSession (starting at firstId), using activeGenerator bytes from optionsList as
        /// per-pixel coverage. All three arrays are indexed with the same i, so each must hold
        /// query entries past its offset.
        /// </summary>
        internal override void PublishDatabase(int[] childSession, int firstId, int query, int[] windowEnabled, int activeTimer, byte[] activeGenerator, int optionsList)
        {
            // s* hold the source channels and use_* the destination channels; use_* are reassigned
            // with the blended result before repacking.
            byte sa, sr, sg, sb;
            byte use_a, use_r, use_g, use_b;
            for (int i = 0; i < query; i++)
            {
                // Zero coverage leaves the destination pixel exactly as it was.
                if (activeGenerator[optionsList + i] == 0)
                    continue;

                // Alpha sits in the top byte, then red, green and blue; the & 0xff masks drop the
                // sign bits that >> spreads when the packed int is negative.
                sa = (byte)((windowEnabled[activeTimer + i] >> 24) & 0xff);
                sr = (byte)((windowEnabled[activeTimer + i] >> 16) & 0xff);
                sg = (byte)((windowEnabled[activeTimer + i] >> 8) & 0xff);
                sb = (byte)((windowEnabled[activeTimer + i] >> 0) & 0xff);

                // Partial coverage scales alpha by about cov/256, rounded up: sa 200 with coverage
                // 128 gives (25600 + 255) >> 8 = 100. Coverage 255 skips the multiply.
                if (activeGenerator[optionsList + i] < 255)
                    sa = (byte)((sa * activeGenerator[optionsList + i] + 255) >> 8);

                // A source that is transparent after scaling cannot change the pixel, and skipping
                // it keeps sa nonzero for the division by sa in the second dodge branch.
                if (sa == 0)
                    continue;

                // The destination uses the same ARGB packing as the source.
                use_a = (byte)(childSession[firstId + i] >> 24 & 255);
                use_r = (byte)(childSession[firstId + i] >> 16 & 255);
                use_g = (byte)(childSession[firstId + i] >> 8 & 255);
                use_b = (byte)(childSession[firstId + i] & 255);

                // far is the destination's uncovered share (255 - da) and opp_alpha the source's
                // (255 - sa); each weights the term one side contributes where the other is
                // transparent.
                byte far = (byte)(255 - use_a);
                byte opp_alpha = (byte)(255 - sa);

                // comp_* is destination color times source alpha and src_* is source color times
                // destination alpha; their sum is compared with src_a (sa*da) to choose the dodge
                // branch.
                int comp_r = (use_r * sa);
                int comp_g = (use_g * sa);
                int comp_b = (use_b * sa);

                int src_r = sr * use_a;
                int src_g = sg * use_a;
                int src_b = sb * use_a;
                int src_a = sa * use_a;

                // First branch, reached when sc*da + dc*sa reaches sa*da: sa*da plus both
                // uncovered terms, with 255 added before >> 8 to round up. Example sa = da = 255,
                // sr = 200, use_r = 100: 51000 + 25500 = 76500 >= 65025, and far and opp_alpha are
                // 0, so (65025 + 255) >> 8 = 255.
                use_r = (byte)(((src_r + comp_r) >= src_a) ?
                    ((src_a + (sr * far) + (use_r * opp_alpha) + 255) >> 8) :
                    (comp_r / (255 - ((sr << 8) / sa)) + (((sr * far) + (use_r * opp_alpha) + 255) >> 8)));

                // Second branch traced for green with sa = da = 255, sg = 100, use_g = 50: 25500 +
                // 12750 < 65025, (100 << 8) / 255 = 100, 12750 / (255 - 100) = 82, and the
                // uncovered terms add (0 + 0 + 255) >> 8 = 0, giving 82.
                use_g = (byte)(((src_g + comp_g) >= src_a) ?
                    ((src_a + (sg * far) + (use_g * opp_alpha) + 255) >> 8) :
                    (comp_g / (255 - ((sg << 8) / sa)) + (((sg * far) + (use_g * opp_alpha) + 255) >> 8)));

                // use_b on the right still holds the destination value, because the assignment
                // happens only after the whole expression is evaluated.
                use_b = (byte)(((src_b + comp_b) >= src_a) ?
                    ((src_a + (sb * far) + (use_b * opp_alpha) + 255) >> 8) :
                    (comp_b / (255 - ((sb << 8) / sa)) + (((sb * far) + (use_b * opp_alpha) + 255) >> 8)));

                // Result alpha is the union sa + da - sa*da/255, rounded up: sa 100, da 200 gives
                // 100 + 200 - ((20000 + 255) >> 8) = 221. It comes after the color channels
                // because they read the original use_a.
                use_a = (byte)(sa + use_a - ((sa * use_a + 255) >> 8));
                // Repacks as ARGB; for alpha 128 and above the shifted byte sets the sign bit,
                // giving the same bit pattern as unsigned packing.
                childSession[firstId + i] = (use_a << 24) + (use_r << 16) + (use_g << 8) + use_b;
            }
        }

        /// <summary>
        /// Same blend with one packed ARGB color, windowEnabled, for every pixel. Here activeTimer
        /// is the coverage array and activeGenerator its offset, so only childSession and
        /// activeTimer advance with i.
        /// </summary>
        internal override void PublishDatabase(int[] childSession, int firstId, int query, int windowEnabled, byte[] activeTimer, int activeGenerator)
        {
            byte sa, sr, sg, sb;
            byte use_a, use_r, use_g, use_b;
            for (int i = 0; i < query; i++)
            {
                if (activeTimer[activeGenerator + i] == 0)
                    continue;

                // The color is unpacked inside the loop because coverage scaling overwrites sa,
                // which must start again from the packed value for each pixel.
                sa = (byte)(windowEnabled >> 24 & 255);
                sr = (byte)(windowEnabled >> 16 & 255);
                sg = (byte)(windowEnabled >> 8 & 255);
                sb = (byte)(windowEnabled & 255);

                // Same rounded coverage scaling as the per-pixel overload.
                if (activeTimer[activeGenerator + i] < 255)
                    sa = (byte)((sa * activeTimer[activeGenerator + i] + 255) >> 8);

                if (sa == 0)
                    continue;

                // The destination pixel is unpacked as ARGB, as in the per-pixel overload.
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

                // The channel math matches the per-pixel overload; only the origin of sr, sg, sb
                // and sa differs.
                use_r = (byte)(((src_r + comp_r) >= src_a) ?
                    ((src_a + (sr * far) + (use_r * opp_alpha) + 255) >> 8) :
                    (comp_r / (255 - ((sr << 8) / sa)) + (((sr * far) + (use_r * opp_alpha) + 255) >> 8)));

                use_g = (byte)(((src_g + comp_g) >= src_a) ?
                    ((src_a + (sg * far) + (use_g * opp_alpha) + 255) >> 8) :
                    (comp_g / (255 - ((sg << 8) / sa)) + (((sg * far) + (use_g * opp_alpha) + 255) >> 8)));

                use_b = (byte)(((src_b + comp_b) >= src_a) ?
                    ((src_a + (sb * far) + (use_b * opp_alpha) + 255) >> 8) :
                    (comp_b / (255 - ((sb << 8) / sa)) + (((sb * far) + (use_b * opp_alpha) + 255) >> 8)));

                // Union alpha, computed after the channels for the same reason as above.
                use_a = (byte)(sa + use_a - ((sa * use_a + 255) >> 8));
                childSession[firstId + i] = (use_a << 24) + (use_r << 16) + (use_g << 8) + use_b;
            }
        }

        /// <summary>
        /// Byte-buffer version in which childSession and windowEnabled both store four bytes per
        /// pixel in R, G, B, A order. Their offsets advance by i * 4 while coverage advances by i,
        /// and firstId and activeTimer are byte offsets, not pixel indices.
        /// </summary>
        internal override void PublishDatabase(byte[] childSession, int firstId, int query, byte[] windowEnabled, int activeTimer, byte[] activeGenerator, int optionsList)
        {
            byte sa, sr, sg, sb;
            byte use_a, use_r, use_g, use_b;
            for (int i = 0; i < query; i++)
            {
                if (activeGenerator[optionsList + i] == 0)
                    continue;

                // Alpha is the fourth byte in this layout, unlike the packed int, where it is the
                // top byte.
                sr = windowEnabled[activeTimer + (i * 4)];
                sg = windowEnabled[activeTimer + (i * 4) + 1];
                sb = windowEnabled[activeTimer + (i * 4) + 2];
                sa = windowEnabled[activeTimer + (i * 4) + 3];

                if (activeGenerator[optionsList + i] < 255)
                    sa = (byte)((sa * activeGenerator[optionsList + i] + 255) >> 8);

                if (sa == 0)
                    continue;

                // Destination bytes follow the same R, G, B, A order as the source.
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

                use_r = (byte)(((src_r + comp_r) >= src_a) ?
                    ((src_a + (sr * far) + (use_r * opp_alpha) + 255) >> 8) :
                    (comp_r / (255 - ((sr << 8) / sa)) + (((sr * far) + (use_r * opp_alpha) + 255) >> 8)));

                use_g = (byte)(((src_g + comp_g) >= src_a) ?
                    ((src_a + (sg * far) + (use_g * opp_alpha) + 255) >> 8) :
                    (comp_g / (255 - ((sg << 8) / sa)) + (((sg * far) + (use_g * opp_alpha) + 255) >> 8)));

                use_b = (byte)(((src_b + comp_b) >= src_a) ?
                    ((src_a + (sb * far) + (use_b * opp_alpha) + 255) >> 8) :
                    (comp_b / (255 - ((sb << 8) / sa)) + (((sb * far) + (use_b * opp_alpha) + 255) >> 8)));

                // Alpha is written back as the fourth byte, keeping the order the reads expect.
                use_a = (byte)(sa + use_a - ((sa * use_a + 255) >> 8));
                childSession[firstId + (i * 4)] = use_r;
                childSession[firstId + (i * 4) + 1] = use_g;
                childSession[firstId + (i * 4) + 2] = use_b;
                childSession[firstId + (i * 4) + 3] = use_a;
            }
        }

        /// <summary>
        /// Solid-color variant for four-byte RGBA destinations. windowEnabled stays packed as ARGB
        /// while the destination bytes run R, G, B, A, so the color is unpacked differently from
        /// the buffer.
        /// </summary>
        internal override void PublishDatabase(byte[] childSession, int firstId, int query, int windowEnabled, byte[] activeTimer, int activeGenerator)
        {
            byte sa, sr, sg, sb;
            byte use_a, use_r, use_g, use_b;
            for (int i = 0; i < query; i++)
            {
                if (activeTimer[activeGenerator + i] == 0)
                    continue;

                // sa is reloaded for each pixel because coverage scaling below overwrites it.
                sa = (byte)(windowEnabled >> 24 & 255);
                sr = (byte)(windowEnabled >> 16 & 255);
                sg = (byte)(windowEnabled >> 8 & 255);
                sb = (byte)(windowEnabled & 255);

                if (activeTimer[activeGenerator + i] < 255)
                    sa = (byte)((sa * activeTimer[activeGenerator + i] + 255) >> 8);

                if (sa == 0)
                    continue;

                // Destination read at a stride of four bytes from firstId.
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

                use_r = (byte)(((src_r + comp_r) >= src_a) ?
                    ((src_a + (sr * far) + (use_r * opp_alpha) + 255) >> 8) :
                    (comp_r / (255 - ((sr << 8) / sa)) + (((sr * far) + (use_r * opp_alpha) + 255) >> 8)));

                use_g = (byte)(((src_g + comp_g) >= src_a) ?
                    ((src_a + (sg * far) + (use_g * opp_alpha) + 255) >> 8) :
                    (comp_g / (255 - ((sg << 8) / sa)) + (((sg * far) + (use_g * opp_alpha) + 255) >> 8)));

                use_b = (byte)(((src_b + comp_b) >= src_a) ?
                    ((src_a + (sb * far) + (use_b * opp_alpha) + 255) >> 8) :
                    (comp_b / (255 - ((sb << 8) / sa)) + (((sb * far) + (use_b * opp_alpha) + 255) >> 8)));

                use_a = (byte)(sa + use_a - ((sa * use_a + 255) >> 8));
                childSession[firstId + (i * 4)] = use_r;
                childSession[firstId + (i * 4) + 1] = use_g;
                childSession[firstId + (i * 4) + 2] = use_b;
                childSession[firstId + (i * 4) + 3] = use_a;
            }
        }

        /// <summary>
        /// Blends a four-byte RGBA source onto a three-byte RGB destination that has no alpha
        /// channel, so destination offsets advance by i * 3.
        /// </summary>
        internal override void ToggleDockingPane(byte[] childSession, int firstId, int query, byte[] windowEnabled, int activeTimer, byte[] activeGenerator, int optionsList)
        {
            // The destination counts as fully opaque: with use_a fixed at 255, far is 0, the
            // sc*(255 - da) term drops out and src_a reduces to sa*255.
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

                // Destination reads step three bytes per pixel while the source steps four.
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

                use_r = (byte)(((src_r + comp_r) >= src_a) ?
                    ((src_a + (sr * far) + (use_r * opp_alpha) + 255) >> 8) :
                    (comp_r / (255 - ((sr << 8) / sa)) + (((sr * far) + (use_r * opp_alpha) + 255) >> 8)));

                use_g = (byte)(((src_g + comp_g) >= src_a) ?
                    ((src_a + (sg * far) + (use_g * opp_alpha) + 255) >> 8) :
                    (comp_g / (255 - ((sg << 8) / sa)) + (((sg * far) + (use_g * opp_alpha) + 255) >> 8)));

                use_b = (byte)(((src_b + comp_b) >= src_a) ?
                    ((src_a + (sb * far) + (use_b * opp_alpha) + 255) >> 8) :
                    (comp_b / (255 - ((sb << 8) / sa)) + (((sb * far) + (use_b * opp_alpha) + 255) >> 8)));

                // Only the color bytes are stored, and with no destination alpha channel the union
                // alpha is never computed.
                childSession[firstId + (i * 3)] = use_r;
                childSession[firstId + (i * 3) + 1] = use_g;
                childSession[firstId + (i * 3) + 2] = use_b;
            }
        }

        /// <summary>
        /// Solid-color counterpart for RGB destinations: windowEnabled is packed ARGB and
        /// activeTimer supplies coverage from offset activeGenerator.
        /// </summary>
        internal override void ToggleDockingPane(byte[] childSession, int firstId, int query, int windowEnabled, byte[] activeTimer, int activeGenerator)
        {
            var use_a = (byte)255;
            byte sa, sr, sg, sb;
            byte use_r, use_g, use_b;

            for (int i = 0; i < query; i++)
            {
                if (activeTimer[activeGenerator + i] == 0)
                    continue;

                // Unpacked for each pixel because coverage scaling overwrites sa.
                sa = (byte)(windowEnabled >> 24 & 255);
                sr = (byte)(windowEnabled >> 16 & 255);
                sg = (byte)(windowEnabled >> 8 & 255);
                sb = (byte)(windowEnabled & 255);

                if (activeTimer[activeGenerator + i] < 255)
                    sa = (byte)((sa * activeTimer[activeGenerator + i] + 255) >> 8);

                if (sa == 0)
                    continue;

                // Three bytes per pixel from firstId, with no alpha byte to read.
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

                use_r = (byte)(((src_r + comp_r) >= src_a) ?
                    ((src_a + (sr * far) + (use_r * opp_alpha) + 255) >> 8) :
                    (comp_r / (255 - ((sr << 8) / sa)) + (((sr * far) + (use_r * opp_alpha) + 255) >> 8)));

                use_g = (byte)(((src_g + comp_g) >= src_a) ?
                    ((src_a + (sg * far) + (use_g * opp_alpha) + 255) >> 8) :
                    (comp_g / (255 - ((sg << 8) / sa)) + (((sg * far) + (use_g * opp_alpha) + 255) >> 8)));

                use_b = (byte)(((src_b + comp_b) >= src_a) ?
                    ((src_a + (sb * far) + (use_b * opp_alpha) + 255) >> 8) :
                    (comp_b / (255 - ((sb << 8) / sa)) + (((sb * far) + (use_b * opp_alpha) + 255) >> 8)));

                childSession[firstId + (i * 3)] = use_r;
                childSession[firstId + (i * 3) + 1] = use_g;
                childSession[firstId + (i * 3) + 2] = use_b;
            }
        }

        /// <summary>
        /// Gray variant: the source has two bytes per pixel (gray, then alpha), and the destination
        /// has one gray byte per pixel, treated as opaque with use_a 255.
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

                // The source stride is 2 while the destination index is plain i; firstId and
                // activeTimer are byte offsets into their own buffers.
                sg = windowEnabled[activeTimer + (i * 2)];
                sa = windowEnabled[activeTimer + (i * 2) + 1];

                if (activeGenerator[optionsList + i] < 255)
                    sa = (byte)((sa * activeGenerator[optionsList + i] + 255) >> 8);

                if (sa == 0)
                    continue;

                // Destination gray is one byte per pixel at firstId + i.
                use_g = childSession[firstId + i];

                byte far = (byte)(255 - use_a);
                byte opp_alpha = (byte)(255 - sa);

                int comp_g = (use_g * sa);
                int src_g = sg * use_a;
                int src_a = sa * use_a;

                // Single-channel dodge with the same two branches as the RGBA overloads and da
                // fixed at 255, so far is 0.
                use_g = (byte)(((src_g + comp_g) >= src_a) ?
                    ((src_a + (sg * far) + (use_g * opp_alpha) + 255) >> 8) :
                    (comp_g / (255 - ((sg << 8) / sa)) + (((sg * far) + (use_g * opp_alpha) + 255) >> 8)));

                childSession[firstId + i] = use_g;
            }
        }

        /// <summary>
        /// Solid gray color: windowEnabled holds alpha in bits 8-15 and gray in the low byte, not
        /// the ARGB layout of the color overloads.
        /// </summary>
        internal override void DisposeStore(byte[] childSession, int firstId, int query, int windowEnabled, byte[] activeTimer, int activeGenerator)
        {
            var use_a = (byte)255;
            byte sa, sg;
            byte use_g;

            for (int i = 0; i < query; i++)
            {
                if (activeTimer[activeGenerator + i] == 0)
                    continue;

                // Reloaded for each pixel because coverage scaling overwrites sa.
                sa = (byte)(windowEnabled >> 8 & 255);
                sg = (byte)(windowEnabled & 255);

                if (activeTimer[activeGenerator + i] < 255)
                    sa = (byte)((sa * activeTimer[activeGenerator + i] + 255) >> 8);

                if (sa == 0)
                    continue;

                // One destination byte per pixel, with no stride.
                use_g = childSession[firstId + i];

                byte far = (byte)(255 - use_a);
                byte opp_alpha = (byte)(255 - sa);
                int comp_g = (use_g * sa);
                int src_g = sg * use_a;
                int src_a = sa * use_a;

                // With far at 0, only dc*(255 - sa) remains as the uncovered term in either
                // branch.
                use_g = (byte)(((src_g + comp_g) >= src_a) ?
                    ((src_a + (sg * far) + (use_g * opp_alpha) + 255) >> 8) :
                    (comp_g / (255 - ((sg << 8) / sa)) + (((sg * far) + (use_g * opp_alpha) + 255) >> 8)));

                // Writes the blended gray byte; this one-byte layout stores no alpha.
                childSession[firstId + i] = use_g;
            }
        }
    }
}
