/*
 * Blends a source into a destination pixel span through a per-pixel coverage mask, using the
 * Exclusion blend mode (OptionsTree) and the Hard light blend mode (BitmapType). Every loop does
 * the same steps: it skips pixels whose mask byte is zero, scales all source channels by coverage,
 * skips pixels whose scaled source alpha is zero, then blends each colour channel and combines
 * alpha. The overloads differ only in pixel layout: packed ARGB ints, four-byte R,G,B,A arrays,
 * three-byte opaque RGB destinations and one-byte gray destinations. The source is either a pixel
 * array or one packed colour.
 */
namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Exclusion blend mode through a coverage mask. Colour channels are treated as premultiplied
    /// by alpha, so the mask scales alpha and colour alike.
    /// </summary>
    internal class OptionsTree : TeltanexTree
    {
        public OptionsTree()
        {
        }

        /// <summary>
        /// Each int holds one pixel as ARGB, with alpha in the top byte. The destination, source
        /// and mask all advance by one element per pixel, and length counts pixels.
        /// </summary>
        internal override void AllocateProcess(int[] destinationPixels, int destinationOffset, int length, int[] sourcePixels, int sourceOffset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < length; i++)
            {
                // A zero mask byte means the pixel is not covered, so the destination is left as
                // it is.
                byte coverage = mask[maskOffset + i];
                if (coverage != 0)
                {
                    int source = sourcePixels[sourceOffset + i];
                    // The right shift of an int keeps the sign, so for alpha of 128 or more the
                    // high bits fill with ones. The & 0xff masks them off before the cast.
                    byte sa = (byte)((source >> 24) & 0xff);
                    byte sr = (byte)((source >> 16) & 0xff);
                    byte sg = (byte)((source >> 8) & 0xff);
                    byte sb = (byte)(source & 0xff);

                    // A coverage of 255 would leave each channel unchanged, as traced in
                    // ApplyCoverage, so the scaling is skipped for it.
                    if (coverage < 255)
                    {
                        sr = ApplyCoverage(sr, coverage);
                        sg = ApplyCoverage(sg, coverage);
                        sb = ApplyCoverage(sb, coverage);
                        sa = ApplyCoverage(sa, coverage);
                    }

                    // With zero alpha and zero colour, Exclusion would return d unchanged.
                    // Skipping the pixel gives the same result without the arithmetic.
                    if (sa != 0)
                    {
                        int destination = destinationPixels[destinationOffset + i];
                        byte da = (byte)((destination >> 24) & 0xff);
                        byte dr = (byte)((destination >> 16) & 0xff);
                        byte dg = (byte)((destination >> 8) & 0xff);
                        byte db = (byte)(destination & 0xff);

                        dr = Exclusion(sr, dr, sa, da);
                        dg = Exclusion(sg, dg, sa, da);
                        db = Exclusion(sb, db, sa, da);
                        // Exclusion reads the original da, so the alpha must be overwritten only
                        // after the three colour channels are blended.
                        da = CombineAlpha(sa, da);
                        // Shifting an alpha of 128 or more into bits 24 to 31 sets the sign bit.
                        // The int turns negative, but it still holds the same four bytes.
                        destinationPixels[destinationOffset + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
                    }
                }
            }
        }

        /// <summary>
        /// The same blend with one packed ARGB colour as the source for every pixel.
        /// </summary>
        internal override void AllocateProcess(int[] destinationPixels, int destinationOffset, int length, int color, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < length; i++)
            {
                byte coverage = mask[maskOffset + i];
                if (coverage != 0)
                {
                    // The colour is unpacked again on every pixel because the coverage step
                    // overwrites these locals with scaled values.
                    byte sa = (byte)((color >> 24) & 0xff);
                    byte sr = (byte)((color >> 16) & 0xff);
                    byte sg = (byte)((color >> 8) & 0xff);
                    byte sb = (byte)(color & 0xff);

                    if (coverage < 255)
                    {
                        sr = ApplyCoverage(sr, coverage);
                        sg = ApplyCoverage(sg, coverage);
                        sb = ApplyCoverage(sb, coverage);
                        sa = ApplyCoverage(sa, coverage);
                    }

                    if (sa != 0)
                    {
                        int destination = destinationPixels[destinationOffset + i];
                        byte da = (byte)((destination >> 24) & 0xff);
                        byte dr = (byte)((destination >> 16) & 0xff);
                        byte dg = (byte)((destination >> 8) & 0xff);
                        byte db = (byte)(destination & 0xff);

                        dr = Exclusion(sr, dr, sa, da);
                        dg = Exclusion(sg, dg, sa, da);
                        db = Exclusion(sb, db, sa, da);
                        da = CombineAlpha(sa, da);
                        destinationPixels[destinationOffset + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
                    }
                }
            }
        }

        /// <summary>
        /// The byte arrays hold four bytes per pixel in R,G,B,A order. Both offsets are byte
        /// indexes, while maskOffset and length count pixels, one mask byte per pixel.
        /// </summary>
        internal override void AllocateProcess(byte[] destinationPixels, int destinationOffset, int length, byte[] sourcePixels, int sourceOffset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < length; i++)
            {
                byte coverage = mask[maskOffset + i];
                if (coverage != 0)
                {
                    int s = sourceOffset + 4 * i;
                    byte sr = sourcePixels[s];
                    byte sg = sourcePixels[s + 1];
                    byte sb = sourcePixels[s + 2];
                    byte sa = sourcePixels[s + 3];

                    if (coverage < 255)
                    {
                        sr = ApplyCoverage(sr, coverage);
                        sg = ApplyCoverage(sg, coverage);
                        sb = ApplyCoverage(sb, coverage);
                        sa = ApplyCoverage(sa, coverage);
                    }

                    if (sa != 0)
                    {
                        int d = destinationOffset + 4 * i;
                        byte dr = destinationPixels[d];
                        byte dg = destinationPixels[d + 1];
                        byte db = destinationPixels[d + 2];
                        byte da = destinationPixels[d + 3];

                        dr = Exclusion(sr, dr, sa, da);
                        dg = Exclusion(sg, dg, sa, da);
                        db = Exclusion(sb, db, sa, da);
                        da = CombineAlpha(sa, da);
                        destinationPixels[d] = dr;
                        destinationPixels[d + 1] = dg;
                        destinationPixels[d + 2] = db;
                        destinationPixels[d + 3] = da;
                    }
                }
            }
        }

        /// <summary>
        /// The source is a packed ARGB int, as in the int overloads, while the destination is
        /// written back as R,G,B,A bytes.
        /// </summary>
        internal override void AllocateProcess(byte[] destinationPixels, int destinationOffset, int length, int color, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < length; i++)
            {
                byte coverage = mask[maskOffset + i];
                if (coverage != 0)
                {
                    byte sa = (byte)((color >> 24) & 0xff);
                    byte sr = (byte)((color >> 16) & 0xff);
                    byte sg = (byte)((color >> 8) & 0xff);
                    byte sb = (byte)(color & 0xff);

                    if (coverage < 255)
                    {
                        sr = ApplyCoverage(sr, coverage);
                        sg = ApplyCoverage(sg, coverage);
                        sb = ApplyCoverage(sb, coverage);
                        sa = ApplyCoverage(sa, coverage);
                    }

                    if (sa != 0)
                    {
                        int d = destinationOffset + 4 * i;
                        byte dr = destinationPixels[d];
                        byte dg = destinationPixels[d + 1];
                        byte db = destinationPixels[d + 2];
                        byte da = destinationPixels[d + 3];

                        dr = Exclusion(sr, dr, sa, da);
                        dg = Exclusion(sg, dg, sa, da);
                        db = Exclusion(sb, db, sa, da);
                        da = CombineAlpha(sa, da);
                        destinationPixels[d] = dr;
                        destinationPixels[d + 1] = dg;
                        destinationPixels[d + 2] = db;
                        destinationPixels[d + 3] = da;
                    }
                }
            }
        }

        /// <summary>
        /// Scales a channel by coverage/255 using a shift instead of a division. For example, value
        /// 200 and coverage 128 give (25600 + 255) &gt;&gt; 8 = 100. A value of 0 always stays 0,
        /// and coverage 255 gives back the value itself.
        /// </summary>
        private static byte ApplyCoverage(byte value, byte coverage)
        {
            return (byte)(value * coverage + 255 >> 8);
        }

        /// <summary>
        /// Computes s*da + d*sa - 2*s*d + s*(1-da) + d*(1-sa) in 8-bit fixed point, with the +255
        /// rounding up before the &gt;&gt; 8. For example, with sa = da = 255, s = 255 and d = 0
        /// give 65280 &gt;&gt; 8 = 255, while s = d = 255 give 255 &gt;&gt; 8 = 0.
        /// </summary>
        private static byte Exclusion(byte s, byte d, byte sa, byte da)
        {
            int res1 = 255 - da;
            int res2 = 255 - sa;
            return (byte)(s * da + d * sa - 2 * s * d + s * res1 + d * res2 + 255 >> 8);
        }

        /// <summary>
        /// Computes sa + da - sa*da/255, the union of the two alphas. For example, sa = da = 128
        /// gives 128 + 128 - ((16384 + 255) &gt;&gt; 8) = 192. With either alpha at 255 the result
        /// is 255.
        /// </summary>
        private static byte CombineAlpha(byte sa, byte da)
        {
            return (byte)(sa + da - (sa * da + 255 >> 8));
        }
    }

    /// <summary>
    /// Hard light blend mode through a coverage mask. As in OptionsTree, colour channels are treated
    /// as premultiplied by alpha, so coverage scales all source channels, not alpha alone.
    /// </summary>
    internal class BitmapType : TeltanexTree
    {
        public BitmapType()
        {
        }

        /// <summary>
        /// Packed ARGB source and destination, laid out as in the first OptionsTree overload. Only
        /// the per-channel blend differs.
        /// </summary>
        internal override void AllocateProcess(int[] destinationPixels, int destinationOffset, int length, int[] sourcePixels, int sourceOffset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < length; i++)
            {
                byte coverage = mask[maskOffset + i];
                if (coverage != 0)
                {
                    int source = sourcePixels[sourceOffset + i];
                    byte sa = (byte)((source >> 24) & 0xff);
                    byte sr = (byte)((source >> 16) & 0xff);
                    byte sg = (byte)((source >> 8) & 0xff);
                    byte sb = (byte)(source & 0xff);

                    if (coverage < 255)
                    {
                        // Same rounding as ApplyCoverage. Coverage 255 is skipped because it would
                        // leave the channels unchanged.
                        sr = (byte)(sr * coverage + 255 >> 8);
                        sg = (byte)(sg * coverage + 255 >> 8);
                        sb = (byte)(sb * coverage + 255 >> 8);
                        sa = (byte)(sa * coverage + 255 >> 8);
                    }

                    if (sa != 0)
                    {
                        int destination = destinationPixels[destinationOffset + i];
                        byte da = (byte)((destination >> 24) & 0xff);
                        byte dr = (byte)((destination >> 16) & 0xff);
                        byte dg = (byte)((destination >> 8) & 0xff);
                        byte db = (byte)(destination & 0xff);

                        dr = HardLight(sr, dr, sa, da);
                        dg = HardLight(sg, dg, sa, da);
                        db = HardLight(sb, db, sa, da);
                        da = CombineAlpha(sa, da);
                        // As in OptionsTree, an alpha of 128 or more lands in the sign bit of the
                        // packed int.
                        destinationPixels[destinationOffset + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
                    }
                }
            }
        }

        /// <summary>
        /// One packed ARGB colour blended into packed ARGB destination pixels. The colour is
        /// unpacked again per pixel because the coverage scaling overwrites the locals.
        /// </summary>
        internal override void AllocateProcess(int[] destinationPixels, int destinationOffset, int length, int color, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < length; i++)
            {
                byte coverage = mask[maskOffset + i];
                if (coverage != 0)
                {
                    byte sa = (byte)((color >> 24) & 0xff);
                    byte sr = (byte)((color >> 16) & 0xff);
                    byte sg = (byte)((color >> 8) & 0xff);
                    byte sb = (byte)(color & 0xff);

                    if (coverage < 255)
                    {
                        sr = (byte)(sr * coverage + 255 >> 8);
                        sg = (byte)(sg * coverage + 255 >> 8);
                        sb = (byte)(sb * coverage + 255 >> 8);
                        sa = (byte)(sa * coverage + 255 >> 8);
                    }

                    if (sa != 0)
                    {
                        int destination = destinationPixels[destinationOffset + i];
                        byte da = (byte)((destination >> 24) & 0xff);
                        byte dr = (byte)((destination >> 16) & 0xff);
                        byte dg = (byte)((destination >> 8) & 0xff);
                        byte db = (byte)(destination & 0xff);

                        dr = HardLight(sr, dr, sa, da);
                        dg = HardLight(sg, dg, sa, da);
                        db = HardLight(sb, db, sa, da);
                        da = CombineAlpha(sa, da);
                        destinationPixels[destinationOffset + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte R,G,B,A source and destination. Both offsets are byte indexes, while length
        /// and maskOffset count pixels.
        /// </summary>
        internal override void AllocateProcess(byte[] destinationPixels, int destinationOffset, int length, byte[] sourcePixels, int sourceOffset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < length; i++)
            {
                byte coverage = mask[maskOffset + i];
                if (coverage != 0)
                {
                    int s = sourceOffset + 4 * i;
                    byte sr = sourcePixels[s];
                    byte sg = sourcePixels[s + 1];
                    byte sb = sourcePixels[s + 2];
                    byte sa = sourcePixels[s + 3];

                    if (coverage < 255)
                    {
                        sr = (byte)(sr * coverage + 255 >> 8);
                        sg = (byte)(sg * coverage + 255 >> 8);
                        sb = (byte)(sb * coverage + 255 >> 8);
                        sa = (byte)(sa * coverage + 255 >> 8);
                    }

                    if (sa != 0)
                    {
                        int d = destinationOffset + 4 * i;
                        byte dr = destinationPixels[d];
                        byte dg = destinationPixels[d + 1];
                        byte db = destinationPixels[d + 2];
                        byte da = destinationPixels[d + 3];

                        dr = HardLight(sr, dr, sa, da);
                        dg = HardLight(sg, dg, sa, da);
                        db = HardLight(sb, db, sa, da);
                        da = CombineAlpha(sa, da);
                        destinationPixels[d] = dr;
                        destinationPixels[d + 1] = dg;
                        destinationPixels[d + 2] = db;
                        destinationPixels[d + 3] = da;
                    }
                }
            }
        }

        /// <summary>
        /// One packed ARGB colour blended into four-byte R,G,B,A destination pixels.
        /// </summary>
        internal override void AllocateProcess(byte[] destinationPixels, int destinationOffset, int length, int color, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < length; i++)
            {
                byte coverage = mask[maskOffset + i];
                if (coverage != 0)
                {
                    byte sa = (byte)((color >> 24) & 0xff);
                    byte sr = (byte)((color >> 16) & 0xff);
                    byte sg = (byte)((color >> 8) & 0xff);
                    byte sb = (byte)(color & 0xff);

                    if (coverage < 255)
                    {
                        sr = (byte)(sr * coverage + 255 >> 8);
                        sg = (byte)(sg * coverage + 255 >> 8);
                        sb = (byte)(sb * coverage + 255 >> 8);
                        sa = (byte)(sa * coverage + 255 >> 8);
                    }

                    if (sa != 0)
                    {
                        int d = destinationOffset + 4 * i;
                        byte dr = destinationPixels[d];
                        byte dg = destinationPixels[d + 1];
                        byte db = destinationPixels[d + 2];
                        byte da = destinationPixels[d + 3];

                        dr = HardLight(sr, dr, sa, da);
                        dg = HardLight(sg, dg, sa, da);
                        db = HardLight(sb, db, sa, da);
                        da = CombineAlpha(sa, da);
                        destinationPixels[d] = dr;
                        destinationPixels[d + 1] = dg;
                        destinationPixels[d + 2] = db;
                        destinationPixels[d + 3] = da;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a four-byte R,G,B,A source into a three-byte destination that has no alpha
        /// channel. The destination is treated as fully opaque and only R, G and B are written.
        /// </summary>
        internal override void RebuildConfig(byte[] destinationPixels, int destinationOffset, int length, byte[] sourcePixels, int sourceOffset, byte[] mask, int maskOffset)
        {
            // The destination has no stored alpha, so it is taken as opaque. This makes the
            // s*(255-da) term in HardLight zero.
            const byte da = 255;
            for (int i = 0; i < length; i++)
            {
                byte coverage = mask[maskOffset + i];
                if (coverage != 0)
                {
                    int s = sourceOffset + 4 * i;
                    byte sr = sourcePixels[s];
                    byte sg = sourcePixels[s + 1];
                    byte sb = sourcePixels[s + 2];
                    byte sa = sourcePixels[s + 3];

                    if (coverage < 255)
                    {
                        sr = (byte)(sr * coverage + 255 >> 8);
                        sg = (byte)(sg * coverage + 255 >> 8);
                        sb = (byte)(sb * coverage + 255 >> 8);
                        sa = (byte)(sa * coverage + 255 >> 8);
                    }

                    if (sa != 0)
                    {
                        // The destination steps 3 bytes per pixel, while the source above steps 4.
                        int d = destinationOffset + 3 * i;
                        destinationPixels[d] = HardLight(sr, destinationPixels[d], sa, da);
                        destinationPixels[d + 1] = HardLight(sg, destinationPixels[d + 1], sa, da);
                        destinationPixels[d + 2] = HardLight(sb, destinationPixels[d + 2], sa, da);
                    }
                }
            }
        }

        /// <summary>
        /// Same three-byte opaque destination as the overload above, but the source is one packed
        /// ARGB colour.
        /// </summary>
        internal override void RebuildConfig(byte[] destinationPixels, int destinationOffset, int length, int color, byte[] mask, int maskOffset)
        {
            const byte da = 255;
            for (int i = 0; i < length; i++)
            {
                byte coverage = mask[maskOffset + i];
                if (coverage != 0)
                {
                    byte sa = (byte)((color >> 24) & 0xff);
                    byte sr = (byte)((color >> 16) & 0xff);
                    byte sg = (byte)((color >> 8) & 0xff);
                    byte sb = (byte)(color & 0xff);

                    if (coverage < 255)
                    {
                        sr = (byte)(sr * coverage + 255 >> 8);
                        sg = (byte)(sg * coverage + 255 >> 8);
                        sb = (byte)(sb * coverage + 255 >> 8);
                        sa = (byte)(sa * coverage + 255 >> 8);
                    }

                    if (sa != 0)
                    {
                        int d = destinationOffset + 3 * i;
                        destinationPixels[d] = HardLight(sr, destinationPixels[d], sa, da);
                        destinationPixels[d + 1] = HardLight(sg, destinationPixels[d + 1], sa, da);
                        destinationPixels[d + 2] = HardLight(sb, destinationPixels[d + 2], sa, da);
                    }
                }
            }
        }

        /// <summary>
        /// Blends a two-byte gray+alpha source into a one-byte gray destination, treated as opaque.
        /// Each destination byte is one pixel, so only one channel is blended.
        /// </summary>
        internal override void ListDevice(byte[] destinationPixels, int destinationOffset, int length, byte[] sourcePixels, int sourceOffset, byte[] mask, int maskOffset)
        {
            const byte da = 255;
            for (int i = 0; i < length; i++)
            {
                byte coverage = mask[maskOffset + i];
                if (coverage != 0)
                {
                    // The source holds two bytes per pixel: gray first, then alpha.
                    byte sGray = sourcePixels[sourceOffset + 2 * i];
                    byte sa = sourcePixels[sourceOffset + 2 * i + 1];

                    if (coverage < 255)
                    {
                        sGray = (byte)(sGray * coverage + 255 >> 8);
                        sa = (byte)(sa * coverage + 255 >> 8);
                    }

                    if (sa != 0)
                    {
                        int d = destinationOffset + i;
                        destinationPixels[d] = HardLight(sGray, destinationPixels[d], sa, da);
                    }
                }
            }
        }

        /// <summary>
        /// Gray-only variant with one colour as the source. Here the colour packs alpha in bits 8
        /// to 15 and gray in bits 0 to 7, not the ARGB layout used above.
        /// </summary>
        internal override void ListDevice(byte[] destinationPixels, int destinationOffset, int length, int color, byte[] mask, int maskOffset)
        {
            const byte da = 255;
            for (int i = 0; i < length; i++)
            {
                byte coverage = mask[maskOffset + i];
                if (coverage != 0)
                {
                    byte sa = (byte)((color >> 8) & 0xff);
                    byte sGray = (byte)(color & 0xff);

                    if (coverage < 255)
                    {
                        sGray = (byte)(sGray * coverage + 255 >> 8);
                        sa = (byte)(sa * coverage + 255 >> 8);
                    }

                    if (sa != 0)
                    {
                        int d = destinationOffset + i;
                        destinationPixels[d] = HardLight(sGray, destinationPixels[d], sa, da);
                    }
                }
            }
        }

        /// <summary>
        /// Hard light in premultiplied 8-bit fixed point. Where the source is dark relative to its
        /// alpha, the formula multiplies; otherwise it screens. The s*res1 and d*res2 terms carry
        /// each side through where the other is transparent. For example, with sa = da = 255, s =
        /// 64 and d = 100 take the first branch: 12800 &gt;&gt; 8 = 50. With s = 200 and d = 100,
        /// the second branch gives (65025 - 2*155*55 + 255) &gt;&gt; 8 = 188.
        /// </summary>
        private static byte HardLight(byte s, byte d, byte sa, byte da)
        {
            int res1 = 255 - da;
            int res2 = 255 - sa;
            // This tests s/sa < 0.5 without a division, and it also works when sa is below 255.
            if (2 * s < sa)
                return (byte)((2 * s * d + s * res1 + d * res2) >> 8);
            return (byte)((sa * da - 2 * (da - d) * (sa - s) + s * res1 + d * res2 + 255) >> 8);
        }

        /// <summary>
        /// Same alpha union as in OptionsTree. For example, sa = 255 with any da gives 255.
        /// </summary>
        private static byte CombineAlpha(byte sa, byte da)
        {
            return (byte)(sa + da - (sa * da + 255 >> 8));
        }
    }
}
