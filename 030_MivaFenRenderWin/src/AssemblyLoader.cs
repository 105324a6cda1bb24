/*
 * Blends a source into a destination pixel buffer in place, channel by channel, under a per-pixel
 * coverage mask, for several pixel layouts. Each override walks activeUri pixels from the given
 * offsets. A mask byte of 0 skips the pixel, a mask below 0xff scales the source alpha, and a
 * source alpha of 0 after that also leaves the destination unchanged. Each channel then takes one
 * of two branches: when sr*a + r*sa ≤ sa*a the result is sr*(255-a) + r*(255-sa), otherwise
 * sa*(sr*a + r*sa - sa*a)/sr + 0xff is added to that sum, and the total is shifted down by 8.
 * AllocateActivator handles four-channel buffers with alpha, ToggleDialog three-channel buffers
 * taken as opaque, SplitClient one-channel buffers taken as opaque, and ViewReference
 * value-plus-alpha pairs; each has one overload with per-pixel source data and one with a single
 * packed source color.
 */
namespace MivaFen.Render.Win
{
    /// <summary>
    /// Holds no state, so every result depends only on the arguments and one instance can serve any
    /// number of calls.
    /// </summary>
    internal class AssemblyLoader : ConditionContext
    {
        public AssemblyLoader()
        {
        }

        #region ConditionContext overridden methods
        /// <summary>
        /// Per-pixel source overload over packed ints. previousManager from syncObjectCount and
        /// activeReason from reasonPosition hold one pixel per int, with alpha in bits 24–31, then
        /// red, green and blue. nodeHandle from namesPosition holds one mask byte per pixel. All
        /// three ranges must cover activeUri entries, because an index past an array end throws
        /// IndexOutOfRangeException.
        /// </summary>
        internal override void AllocateActivator(int[] activeReason, int reasonPosition, int activeUri, int[] previousManager, int syncObjectCount, byte[] nodeHandle, int namesPosition)
        {
            byte a, r, g, b, sa, sr, sg, sb;

            // A mask of 0xff uses the source alpha as is, and anything between 0 and 0xff scales
            // it as (sa*m + 0xff) >> 8. For example, sa 200 with m 128 gives 25855 >> 8 = 100.
            for (int i = 0; i < activeUri; i++)
                if (nodeHandle[namesPosition + i] != 0)
                {
                    // get source pixel
                    sa = (byte)((previousManager[syncObjectCount + i] >> 24) & 0xff);
                    // Each & 0xff keeps a single byte. For the alpha it also drops the sign bits
                    // that >> copies in when alpha is 0x80 or more and the int is therefore
                    // negative.
                    sr = (byte)((previousManager[syncObjectCount + i] >> 16) & 0xff);
                    sg = (byte)((previousManager[syncObjectCount + i] >> 8) & 0xff);
                    sb = (byte)(previousManager[syncObjectCount + i] & 0xff);

                    // adjust color with clip alpha
                    if (nodeHandle[namesPosition + i] < 0xff)
                        sa = (byte)(((sa * nodeHandle[namesPosition + i]) + 0xff) >> 8);

                    // check whether there is anything to do to avoid unnecessary cpu usage
                    if (sa != 0)
                    {
                        // get pixel from buffer
                        a = (byte)((activeReason[reasonPosition + i] >> 24) & 0xff);
                        // The destination uses the same packed layout as the source, alpha in the
                        // top byte.
                        r = (byte)((activeReason[reasonPosition + i] >> 16) & 0xff);
                        g = (byte)((activeReason[reasonPosition + i] >> 8) & 0xff);
                        b = (byte)(activeReason[reasonPosition + i] & 0xff);

                        // update pixel values
                        byte ia = (byte)(0xff - a);
                        // ia and isa are 255 minus each alpha: the share of the other side's color
                        // that survives where this side is transparent.
                        byte isa = (byte)(0xff - sa);

                        // pr, par and passa are byte-by-byte products, each in 0..65025, that the
                        // branch test below compares: r*sa + sr*a against sa*a.
                        int pr = r * sa;
                        int pg = g * sa;
                        int pb = b * sa;

                        int par = sr * a;
                        int pag = sg * a;
                        int pab = sb * a;

                        int passa = sa * a;

                        // sr == 0 is sent down the first branch so the division never divides by
                        // zero. Min caps the sum at 0xffff so that after >> 8 it fits a byte
                        // instead of wrapping in the cast. As an example, take opaque pixels (a =
                        // sa = 255), sr 100 and r 200: 25500 + 51000 = 76500 > 65025, so
                        // 255*11475/100 = 29261, and adding 0 + 0 + 255 gives 29516 >> 8 = 115.
                        // With sr 50 and r 40, the sum 22950 ≤ 65025 takes the first branch, both
                        // weights are 0, and red becomes 0.
                        r = (byte)((sr == 0 || par + pr <= passa ? sr * ia + r * isa : System.Math.Min(sa * (par + pr - passa) / sr + sr * ia + r * isa + 0xff, 0xffff)) >> 8);
                        // Green and blue use the same formula, each against its own source
                        // channel.
                        g = (byte)((sg == 0 || pag + pg <= passa ? sg * ia + g * isa : System.Math.Min(sa * (pag + pg - passa) / sg + sg * ia + g * isa + 0xff, 0xffff)) >> 8);
                        b = (byte)((sb == 0 || pab + pb <= passa ? sb * ia + b * isa : System.Math.Min(sa * (pab + pb - passa) / sb + sb * ia + b * isa + 0xff, 0xffff)) >> 8);

                        // Output alpha is sa + a - sa*a/256, rounded. For example, 128 over 128
                        // gives 128 + 128 - (16639 >> 8 = 64) = 192, and 255 on either side yields
                        // 255.
                        a = (byte)(sa + a - ((sa * a + 0xff) >> 8));

                        // write pixel back to buffer
                        activeReason[reasonPosition + i] = (a << 24) + (r << 16) + (g << 8) + b;
                    }
                }
        }

        /// <summary>
        /// Single-color overload: previousManager is one packed color applied to every pixel, and
        /// syncObjectCount from nodeHandle is the mask. Only the parameter roles differ; the blend
        /// is the same.
        /// </summary>
        internal override void AllocateActivator(int[] activeReason, int reasonPosition, int activeUri, int previousManager, byte[] syncObjectCount, int nodeHandle)
        {
            byte a, r, g, b, sa;
            // The color bytes are unpacked once, outside the loop, because they never change.
            // Alpha is reread for each pixel because the mask rescales it.
            byte sr = (byte)((previousManager >> 16) & 0xff);
            byte sg = (byte)((previousManager >> 8) & 0xff);
            byte sb = (byte)(previousManager & 0xff);

            for (int i = 0; i < activeUri; i++)
                if (syncObjectCount[nodeHandle + i] != 0)
                {
                    // get source pixel
                    sa = (byte)((previousManager >> 24) & 0xff);

                    // adjust color with clip alpha
                    if (syncObjectCount[nodeHandle + i] < 0xff)
                        sa = (byte)(((sa * syncObjectCount[nodeHandle + i]) + 0xff) >> 8);

                    // check whether there is anything to do to avoid unnecessary cpu usage
                    if (sa != 0)
                    {
                        // get pixel from buffer
                        a = (byte)((activeReason[reasonPosition + i] >> 24) & 0xff);
                        r = (byte)((activeReason[reasonPosition + i] >> 16) & 0xff);
                        g = (byte)((activeReason[reasonPosition + i] >> 8) & 0xff);
                        b = (byte)(activeReason[reasonPosition + i] & 0xff);

                        // update pixel values
                        byte ia = (byte)(0xff - a);
                        byte isa = (byte)(0xff - sa);

                        int pr = r * sa;
                        int pg = g * sa;
                        int pb = b * sa;

                        int par = sr * a;
                        int pag = sg * a;
                        int pab = sb * a;

                        int passa = sa * a;

                        // This is the same two-branch blend as the per-pixel overload, using the
                        // fixed source color.
                        r = (byte)((sr == 0 || par + pr <= passa ? sr * ia + r * isa : System.Math.Min(sa * (par + pr - passa) / sr + sr * ia + r * isa + 0xff, 0xffff)) >> 8);
                        g = (byte)((sg == 0 || pag + pg <= passa ? sg * ia + g * isa : System.Math.Min(sa * (pag + pg - passa) / sg + sg * ia + g * isa + 0xff, 0xffff)) >> 8);
                        b = (byte)((sb == 0 || pab + pb <= passa ? sb * ia + b * isa : System.Math.Min(sa * (pab + pb - passa) / sb + sb * ia + b * isa + 0xff, 0xffff)) >> 8);

                        a = (byte)(sa + a - ((sa * a + 0xff) >> 8));

                        // write pixel back to buffer
                        activeReason[reasonPosition + i] = (a << 24) + (r << 16) + (g << 8) + b;
                    }
                }
        }

        /// <summary>
        /// Byte layout with four bytes per pixel in red, green, blue, alpha order, so pixel i
        /// starts at offset + 4*i in both source and destination. The mask still holds one byte per
        /// pixel at namesPosition + i.
        /// </summary>
        internal override void AllocateActivator(byte[] activeReason, int reasonPosition, int activeUri, byte[] previousManager, int syncObjectCount, byte[] nodeHandle, int namesPosition)
        {
            byte a, r, g, b, sa, sr, sg, sb;

            for (int i = 0; i < activeUri; i++)
                if (nodeHandle[namesPosition + i] != 0)
                {
                    // get source pixel
                    sr = previousManager[syncObjectCount + 4 * i + 0];
                    sg = previousManager[syncObjectCount + 4 * i + 1];
                    sb = previousManager[syncObjectCount + 4 * i + 2];
                    sa = previousManager[syncObjectCount + 4 * i + 3];

                    // adjust color alpha with clip alpha
                    if (nodeHandle[namesPosition + i] < 0xff)
                        sa = (byte)(((sa * nodeHandle[namesPosition + i]) + 0xff) >> 8);

                    // A zero alpha after masking means the source contributes nothing, so the
                    // destination bytes are left as they are.
                    if (sa != 0)
                    {
                        // get pixel from buffer
                        r = activeReason[reasonPosition + 4 * i + 0];
                        g = activeReason[reasonPosition + 4 * i + 1];
                        b = activeReason[reasonPosition + 4 * i + 2];
                        a = activeReason[reasonPosition + 4 * i + 3];

                        // update pixel values
                        byte ia = (byte)(0xff - a);
                        byte isa = (byte)(0xff - sa);

                        int pr = r * sa;
                        int pg = g * sa;
                        int pb = b * sa;

                        int par = sr * a;
                        int pag = sg * a;
                        int pab = sb * a;

                        int passa = sa * a;

                        // These are the same guarded, capped channel formulas as the packed-int
                        // overloads, applied to bytes read from the array.
                        r = (byte)((sr == 0 || par + pr <= passa ? sr * ia + r * isa : System.Math.Min(sa * (par + pr - passa) / sr + sr * ia + r * isa + 0xff, 0xffff)) >> 8);
                        g = (byte)((sg == 0 || pag + pg <= passa ? sg * ia + g * isa : System.Math.Min(sa * (pag + pg - passa) / sg + sg * ia + g * isa + 0xff, 0xffff)) >> 8);
                        b = (byte)((sb == 0 || pab + pb <= passa ? sb * ia + b * isa : System.Math.Min(sa * (pab + pb - passa) / sb + sb * ia + b * isa + 0xff, 0xffff)) >> 8);

                        a = (byte)(sa + a - ((sa * a + 0xff) >> 8));

                        // write pixel back to buffer
                        activeReason[reasonPosition + 4 * i + 0] = r;
                        activeReason[reasonPosition + 4 * i + 1] = g;
                        activeReason[reasonPosition + 4 * i + 2] = b;
                        activeReason[reasonPosition + 4 * i + 3] = a;
                    }
                }
        }

        /// <summary>
        /// A single packed color over the four-byte layout. The int supplies alpha, red, green and
        /// blue from high byte to low, while the buffer stores red, green, blue and then alpha.
        /// </summary>
        internal override void AllocateActivator(byte[] activeReason, int reasonPosition, int activeUri, int previousManager, byte[] syncObjectCount, int nodeHandle)
        {
            byte a, r, g, b, sa;
            byte sr = (byte)((previousManager >> 16) & 0xff);
            byte sg = (byte)((previousManager >> 8) & 0xff);
            byte sb = (byte)(previousManager & 0xff);

            for (int i = 0; i < activeUri; i++)
                if (syncObjectCount[nodeHandle + i] != 0)
                {
                    // get source pixel
                    sa = (byte)((previousManager >> 24) & 0xff);
                    // Only the alpha is scaled by the mask here; the color bytes keep their full
                    // value.
                    if (syncObjectCount[nodeHandle + i] < 0xff)
                        sa = (byte)(((sa * syncObjectCount[nodeHandle + i]) + 0xff) >> 8);
                    if (sa != 0)
                    {
                        // get pixel from buffer
                        r = activeReason[reasonPosition + 4 * i + 0];
                        g = activeReason[reasonPosition + 4 * i + 1];
                        b = activeReason[reasonPosition + 4 * i + 2];
                        a = activeReason[reasonPosition + 4 * i + 3];

                        // update pixel values
                        byte ia = (byte)(0xff - a);
                        byte isa = (byte)(0xff - sa);

                        int pr = r * sa;
                        int pg = g * sa;
                        int pb = b * sa;

                        int par = sr * a;
                        int pag = sg * a;
                        int pab = sb * a;

                        int passa = sa * a;

                        r = (byte)((sr == 0 || par + pr <= passa ? sr * ia + r * isa : System.Math.Min(sa * (par + pr - passa) / sr + sr * ia + r * isa + 0xff, 0xffff)) >> 8);
                        g = (byte)((sg == 0 || pag + pg <= passa ? sg * ia + g * isa : System.Math.Min(sa * (pag + pg - passa) / sg + sg * ia + g * isa + 0xff, 0xffff)) >> 8);
                        b = (byte)((sb == 0 || pab + pb <= passa ? sb * ia + b * isa : System.Math.Min(sa * (pab + pb - passa) / sb + sb * ia + b * isa + 0xff, 0xffff)) >> 8);

                        a = (byte)(sa + a - ((sa * a + 0xff) >> 8));

                        // write pixel back to buffer
                        activeReason[reasonPosition + 4 * i + 0] = r;
                        activeReason[reasonPosition + 4 * i + 1] = g;
                        activeReason[reasonPosition + 4 * i + 2] = b;
                        activeReason[reasonPosition + 4 * i + 3] = a;
                    }
                }
        }

        /// <summary>
        /// Three bytes per destination pixel (red, green, blue) with no stored alpha, while the
        /// source keeps its four-byte layout. Nothing is written for alpha because the buffer has
        /// no slot for it.
        /// </summary>
        internal override void ToggleDialog(byte[] activeReason, int reasonPosition, int activeUri, byte[] previousManager, int syncObjectCount, byte[] nodeHandle, int namesPosition)
        {
            byte r, g, b, sa, sr, sg, sb;
            // The destination alpha is fixed at 0xff, so every destination pixel counts as fully
            // opaque.
            byte alpha = 0xff;

            for (int i = 0; i < activeUri; i++)
                if (nodeHandle[namesPosition + i] != 0)
                {
                    // get source pixel
                    sr = previousManager[syncObjectCount + 4 * i + 0];
                    sg = previousManager[syncObjectCount + 4 * i + 1];
                    sb = previousManager[syncObjectCount + 4 * i + 2];
                    sa = previousManager[syncObjectCount + 4 * i + 3];

                    // adjust color alpha with clip alpha
                    if (nodeHandle[namesPosition + i] < 0xff)
                        sa = (byte)(((sa * nodeHandle[namesPosition + i]) + 0xff) >> 8);

                    if (sa != 0)
                    {
                        // get pixel from buffer
                        r = activeReason[reasonPosition + 3 * i + 0];
                        g = activeReason[reasonPosition + 3 * i + 1];
                        b = activeReason[reasonPosition + 3 * i + 2];

                        // update pixel values
                        byte ia = (byte)(0xff - alpha);
                        // With alpha at 0xff, ia is 0, so the sr*ia terms add nothing and passa is
                        // simply sa*255.
                        byte isa = (byte)(0xff - sa);

                        int pr = r * sa;
                        int pg = g * sa;
                        int pb = b * sa;

                        int par = sr * alpha;
                        int pag = sg * alpha;
                        int pab = sb * alpha;

                        int passa = sa * alpha;

                        // No zero check or cap appears here because alpha is fixed at 0xff. When
                        // sr is 0, par is 0 and r*sa cannot exceed sa*255, so the first branch is
                        // taken. In the second branch sa*(par+pr-passa)/sr is at most sa*255,
                        // which keeps the whole sum within 0xff00 and the shifted result within a
                        // byte.
                        r = (byte)((par + pr <= passa ? sr * ia + r * isa : sa * (par + pr - passa) / sr + sr * ia + r * isa + 0xff) >> 8);
                        g = (byte)((pag + pg <= passa ? sg * ia + g * isa : sa * (pag + pg - passa) / sg + sg * ia + g * isa + 0xff) >> 8);
                        b = (byte)((pab + pb <= passa ? sb * ia + b * isa : sa * (pab + pb - passa) / sb + sb * ia + b * isa + 0xff) >> 8);

                        // write pixel back to buffer
                        activeReason[reasonPosition + 3 * i + 0] = r;
                        activeReason[reasonPosition + 3 * i + 1] = g;
                        activeReason[reasonPosition + 3 * i + 2] = b;
                    }
                }
        }

        /// <summary>
        /// Single packed color over the three-byte buffer. Unlike the per-pixel overload, a partial
        /// mask scales the red, green and blue bytes as well as alpha. For example, mask 128 turns
        /// a source red of 200 into 100 before blending.
        /// </summary>
        internal override void ToggleDialog(byte[] activeReason, int reasonPosition, int activeUri, int previousManager, byte[] syncObjectCount, int nodeHandle)
        {
            byte r, g, b, sa, sr, sg, sb;
            byte alpha = 0xff;
            for (int i = 0; i < activeUri; i++)
                if (syncObjectCount[nodeHandle + i] != 0)
                {
                    // get source pixel
                    sa = (byte)((previousManager >> 24) & 0xff);
                    sr = (byte)((previousManager >> 16) & 0xff);
                    sg = (byte)((previousManager >> 8) & 0xff);
                    sb = (byte)(previousManager & 0xff);

                    // adjust color alpha with clip alpha
                    if (syncObjectCount[nodeHandle + i] < 0xff)
                    {
                        sr = (byte)(((sr * syncObjectCount[nodeHandle + i]) + 0xff) >> 8);
                        sg = (byte)(((sg * syncObjectCount[nodeHandle + i]) + 0xff) >> 8);
                        sb = (byte)(((sb * syncObjectCount[nodeHandle + i]) + 0xff) >> 8);
                        sa = (byte)(((sa * syncObjectCount[nodeHandle + i]) + 0xff) >> 8);
                    }

                    if (sa != 0)
                    {
                        // get pixel from buffer
                        r = activeReason[reasonPosition + 3 * i + 0];
                        g = activeReason[reasonPosition + 3 * i + 1];
                        b = activeReason[reasonPosition + 3 * i + 2];

                        // update pixel values
                        byte ia = (byte)(0xff - alpha);
                        byte isa = (byte)(0xff - sa);

                        int pr = r * sa;
                        int pg = g * sa;
                        int pb = b * sa;

                        int par = sr * alpha;
                        int pag = sg * alpha;
                        int pab = sb * alpha;

                        int passa = sa * alpha;

                        // Alpha is still fixed at 0xff, so the same bounds hold: sr 0 stays in the
                        // first branch and the sum stays within 0xff00.
                        r = (byte)((par + pr <= passa ? sr * ia + r * isa : sa * (par + pr - passa) / sr + sr * ia + r * isa + 0xff) >> 8);
                        g = (byte)((pag + pg <= passa ? sg * ia + g * isa : sa * (pag + pg - passa) / sg + sg * ia + g * isa + 0xff) >> 8);
                        b = (byte)((pab + pb <= passa ? sb * ia + b * isa : sa * (pab + pb - passa) / sb + sb * ia + b * isa + 0xff) >> 8);

                        // write pixel back to buffer
                        activeReason[reasonPosition + 3 * i + 0] = r;
                        activeReason[reasonPosition + 3 * i + 1] = g;
                        activeReason[reasonPosition + 3 * i + 2] = b;
                    }
                }
        }

        /// <summary>
        /// One byte per destination pixel, taken as opaque. The source stores two bytes per pixel,
        /// value then alpha, starting at syncObjectCount + 2*i, and only that single channel is
        /// blended.
        /// </summary>
        internal override void SplitClient(byte[] activeReason, int reasonPosition, int activeUri, byte[] previousManager, int syncObjectCount, byte[] nodeHandle, int namesPosition)
        {
            byte r, sa, sr;
            byte alpha = 0xff;

            for (int i = 0; i < activeUri; i++)
                if (nodeHandle[namesPosition + i] != 0)
                {
                    // get source pixel
                    sr = previousManager[syncObjectCount + 2 * i + 0];
                    sa = previousManager[syncObjectCount + 2 * i + 1];

                    // adjust color alpha with clip alpha
                    if (nodeHandle[namesPosition + i] < 0xff)
                        sa = (byte)(((sa * nodeHandle[namesPosition + i]) + 0xff) >> 8);

                    if (sa != 0)
                    {
                        // get pixel from buffer
                        r = activeReason[reasonPosition + i];

                        // update pixel values
                        byte ia = (byte)(0xff - alpha);
                        byte isa = (byte)(0xff - sa);

                        int pr = r * sa;
                        int par = sr * alpha;
                        int passa = sa * alpha;

                        // A partial-alpha example: sa 128, sr 100 and r 200 give 25500 + 25600 =
                        // 51100 > 32640. That yields 128*18460/100 = 23628, plus 200*127 + 255,
                        // for 49283 >> 8 = 192.
                        r = (byte)((par + pr <= passa ? sr * ia + r * isa : sa * (par + pr - passa) / sr + sr * ia + r * isa + 0xff) >> 8);

                        // write pixel back to buffer
                        activeReason[reasonPosition + i] = r;
                    }
                }
        }

        /// <summary>
        /// The packed value holds the channel in its low byte and the alpha in bits 8–15; higher
        /// bits are ignored.
        /// </summary>
        internal override void SplitClient(byte[] activeReason, int reasonPosition, int activeUri, int previousManager, byte[] syncObjectCount, int nodeHandle)
        {
            byte r, sa;
            byte alpha = 0xff;
            byte sr = (byte)(previousManager & 0xff);

            for (int i = 0; i < activeUri; i++)
                if (syncObjectCount[nodeHandle + i] != 0)
                {
                    // get source alpha
                    sa = (byte)((previousManager >> 8) & 0xff);

                    // adjust color alpha with clip alpha
                    if (syncObjectCount[nodeHandle + i] < 0xff)
                        sa = (byte)(((sa * syncObjectCount[nodeHandle + i]) + 0xff) >> 8);
                    if (sa != 0)
                    {
                        // get pixel from buffer
                        r = activeReason[reasonPosition + i];

                        // update pixel values
                        byte ia = (byte)(0xff - alpha);
                        byte isa = (byte)(0xff - sa);

                        int pr = r * sa;
                        int par = sr * alpha;
                        int passa = sa * alpha;

                        r = (byte)((par + pr <= passa ? sr * ia + r * isa : sa * (par + pr - passa) / sr + sr * ia + r * isa + 0xff) >> 8);

                        // write pixel back to buffer
                        activeReason[reasonPosition + i] = r;
                    }
                }
        }

        /// <summary>
        /// Two bytes per pixel on both sides, value then alpha, so the destination's own alpha
        /// enters the blend and is updated as in the four-channel overloads.
        /// </summary>
        internal override void ViewReference(byte[] activeReason, int reasonPosition, int activeUri, byte[] previousManager, int syncObjectCount, byte[] nodeHandle, int namesPosition)
        {
            byte a, r, sa, sr;

            for (int i = 0; i < activeUri; i++)
                if (nodeHandle[namesPosition + i] != 0)
                {
                    // get source pixel
                    sr = previousManager[syncObjectCount + 2 * i + 0];
                    sa = previousManager[syncObjectCount + 2 * i + 1];

                    // adjust color alpha with clip alpha
                    if (nodeHandle[namesPosition + i] < 0xff)
                        sa = (byte)(((sa * nodeHandle[namesPosition + i]) + 0xff) >> 8);

                    if (sa != 0)
                    {
                        // get pixel from buffer
                        r = activeReason[reasonPosition + 2 * i + 0];
                        // a is the stored destination alpha, read from the second byte of each
                        // pair.
                        a = activeReason[reasonPosition + 2 * i + 1];

                        // update pixel values
                        byte ia = (byte)(0xff - a);
                        byte isa = (byte)(0xff - sa);

                        int pr = r * sa;
                        int par = sr * a;
                        int passa = sa * a;

                        // With a varying, the guard and cap are both needed. If sr is 0 and r
                        // exceeds a, then 0 + r*sa > sa*a would reach the division by zero. With
                        // sr 1, a 0, r 255 and sa 255, the quotient alone is 255*65025, far above
                        // the 0xffff cap.
                        r = (byte)((sr == 0 || par + pr <= passa ? sr * ia + r * isa : System.Math.Min(sa * (par + pr - passa) / sr + sr * ia + r * isa + 0xff, 0xffff)) >> 8);
                        // The value-plus-alpha output alpha uses the same rounded union as the
                        // four-channel overloads.
                        a = (byte)(sa + a - ((sa * a + 0xff) >> 8));

                        // write pixel back to buffer
                        activeReason[reasonPosition + 2 * i + 0] = r;
                        activeReason[reasonPosition + 2 * i + 1] = a;
                    }
                }
        }

        /// <summary>
        /// Single packed value over the two-byte buffer. The names shift here: sg holds the
        /// constant value from the low byte, and sr holds the alpha from bits 8–15, which is reread
        /// and mask-scaled for each pixel.
        /// </summary>
        internal override void ViewReference(byte[] activeReason, int reasonPosition, int activeUri, int previousManager, byte[] syncObjectCount, int nodeHandle)
        {
            byte a, r, sr;
            byte sg = (byte)(previousManager & 0xff);
            for (int i = 0; i < activeUri; i++)
                if (syncObjectCount[nodeHandle + i] != 0)
                {
                    // get source alpha
                    sr = (byte)((previousManager >> 8) & 0xff);

                    // adjust color alpha with clip alpha
                    if (syncObjectCount[nodeHandle + i] < 0xff)
                        sr = (byte)(((sr * syncObjectCount[nodeHandle + i]) + 0xff) >> 8);

                    if (sr != 0)
                    {
                        // get pixel from buffer
                        r = activeReason[reasonPosition + 2 * i + 0];
                        a = activeReason[reasonPosition + 2 * i + 1];

                        // update pixel values
                        byte ia = (byte)(0xff - a);
                        byte isa = (byte)(0xff - sr);

                        int pr = r * sr;
                        int par = sg * a;
                        int passa = sr * a;

                        // This is the same guarded, capped formula, with sg in the source-value
                        // role and sr in the source-alpha role.
                        r = (byte)((sg == 0 || par + pr <= passa ? sg * ia + r * isa : System.Math.Min(sr * (par + pr - passa) / sg + sg * ia + r * isa + 0xff, 0xffff)) >> 8);
                        // The alpha union here uses sr, which holds the masked source alpha in
                        // this overload.
                        a = (byte)(sr + a - ((sr * a + 0xff) >> 8));

                        // write pixel back to buffer
                        activeReason[reasonPosition + 2 * i + 0] = r;
                        activeReason[reasonPosition + 2 * i + 1] = a;
                    }
                }
        }
        #endregion
    }
}
