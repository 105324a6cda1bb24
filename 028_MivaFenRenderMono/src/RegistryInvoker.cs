/*
 * Applies the screen blend in place to runs of destination pixels laid out as packed ARGB ints,
 * 4-byte RGBA, 3-byte RGB, or 1-byte gray. For each pixel with a nonzero mask byte, a partial mask
 * scales every source channel, and a source alpha of zero after that skips the pixel. Source and
 * destination colors are each multiplied by their own alpha, then combined as a + b - a*b/256, and
 * alphas are joined as a union. Results overwrite the destination at the offsets they were read
 * from, and overloads with an int rootGenerator blend one solid color instead of a source buffer.
 */
namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Blends pixels using the screen mode.<br/>
    /// For internal use only.
    /// </summary>
    internal class RegistryInvoker : PathToken
    {
        /// <summary>
        /// Creates a new screen blender.
        /// </summary>
        public RegistryInvoker()
        {
        }

        /// <summary>
        /// Packed ARGB source ints onto packed ARGB destination ints, one int per pixel from
        /// valuesList and windowCount, with mask bytes from urlCount, for sessionCache pixels.
        /// </summary>
        internal override void SplitServer(int[] idHeader, int windowCount, int sessionCache, int[] rootGenerator, int valuesList, byte[] parentCancel, int urlCount)
        {
            byte sr, sg, sb, ca, cr, cg, cb, ma, mr, mg, ba, br, bg, bb;
            for (int index = 0; index < sessionCache; index++)
            {
                // A zero mask byte skips the pixel and leaves the destination unchanged.
                if (parentCancel[urlCount + index] != 0)
                {
                    ca = (byte)((rootGenerator[valuesList + index] >> 24) & 0xff);
                    cr = (byte)((rootGenerator[valuesList + index] >> 16) & 0xff);
                    cg = (byte)((rootGenerator[valuesList + index] >> 8) & 0xff);
                    cb = (byte)(rootGenerator[valuesList + index] & 0xff);
                    // A partial mask scales all four source channels with (x*m + 255) >> 8, so cr
                    // 200 at mask 128 becomes 100. Because ca is scaled too, the color is weighted
                    // by the mask a second time when multiplied by ca below.
                    if (parentCancel[urlCount + index] < byte.MaxValue)
                    {
                        cr = (byte)((cr * parentCancel[urlCount + index] + 255) >> 8);
                        cg = (byte)((cg * parentCancel[urlCount + index] + 255) >> 8);
                        cb = (byte)((cb * parentCancel[urlCount + index] + 255) >> 8);
                        ca = (byte)((ca * parentCancel[urlCount + index] + 255) >> 8);
                    }
                    // A source that is transparent after masking leaves the pixel untouched.
                    if (ca != 0)
                    {
                        // ma, mr and mg hold source red, green and blue multiplied by ca: cr 200
                        // at ca 128 gives (25600 + 255) >> 8 = 100.
                        ma = (byte)((cr * ca + 255) >> 8);
                        mr = (byte)((cg * ca + 255) >> 8);
                        mg = (byte)((cb * ca + 255) >> 8);
                        ba = (byte)((idHeader[windowCount + index] >> 24) & 0xff);
                        br = (byte)((idHeader[windowCount + index] >> 16) & 0xff);
                        bg = (byte)((idHeader[windowCount + index] >> 8) & 0xff);
                        bb = (byte)(idHeader[windowCount + index] & 0xff);
                        // sb, sr and sg hold destination red, green and blue multiplied by
                        // destination alpha, so a transparent destination contributes no color.
                        sb = (byte)((ba * br + 255) >> 8);
                        sr = (byte)((ba * bg + 255) >> 8);
                        sg = (byte)((ba * bb + 255) >> 8);
                        // Screen of the two alpha-weighted values: 200 and 100 give 300 - ((20000
                        // + 255) >> 8) = 300 - 79 = 221. For byte inputs the result never exceeds
                        // 255, for example 255 and 255 give 510 - 255 = 255.
                        br = (byte)(ma + sb - ((ma * sb + 255) >> 8));
                        bg = (byte)(mr + sr - ((mr * sr + 255) >> 8));
                        bb = (byte)(mg + sg - ((mg * sg + 255) >> 8));
                        // ba is replaced last, because the destination products above need the
                        // original alpha.
                        ba = (byte)(ca + ba - ((ca * ba + 255) >> 8));
                        idHeader[windowCount + index] = (ba << 24) + (br << 16) + (bg << 8) + bb;
                    }
                }
            }
        }
        /// <summary>
        /// Solid-color form: rootGenerator is one ARGB color, valuesList the mask and parentCancel
        /// its offset.
        /// </summary>
        internal override void SplitServer(int[] idHeader, int windowCount, int sessionCache, int rootGenerator, byte[] valuesList, int parentCancel)
        {
            byte sr, sg, sb, ca, cr, cg, cb, ma, mr, mg, ba, br, bg, bb;
            for (int index = 0; index < sessionCache; index++)
            {
                if (valuesList[parentCancel + index] != 0)
                {
                    // All four channels are unpacked again for every pixel, since a partial mask
                    // overwrites the working copies.
                    ca = (byte)((rootGenerator >> 24) & 0xff);
                    cr = (byte)((rootGenerator >> 16) & 0xff);
                    cg = (byte)((rootGenerator >> 8) & 0xff);
                    cb = (byte)(rootGenerator & 0xff);
                    if (valuesList[parentCancel + index] < byte.MaxValue)
                    {
                        cr = (byte)((cr * valuesList[parentCancel + index] + 255) >> 8);
                        cg = (byte)((cg * valuesList[parentCancel + index] + 255) >> 8);
                        cb = (byte)((cb * valuesList[parentCancel + index] + 255) >> 8);
                        ca = (byte)((ca * valuesList[parentCancel + index] + 255) >> 8);
                    }
                    if (ca != 0)
                    {
                        ma = (byte)((cr * ca + 255) >> 8);
                        mr = (byte)((cg * ca + 255) >> 8);
                        mg = (byte)((cb * ca + 255) >> 8);
                        ba = (byte)((idHeader[windowCount + index] >> 24) & 0xff);
                        br = (byte)((idHeader[windowCount + index] >> 16) & 0xff);
                        bg = (byte)((idHeader[windowCount + index] >> 8) & 0xff);
                        bb = (byte)(idHeader[windowCount + index] & 0xff);
                        sb = (byte)((ba * br + 255) >> 8);
                        sr = (byte)((ba * bg + 255) >> 8);
                        sg = (byte)((ba * bb + 255) >> 8);
                        br = (byte)(ma + sb - ((ma * sb + 255) >> 8));
                        bg = (byte)(mr + sr - ((mr * sr + 255) >> 8));
                        bb = (byte)(mg + sg - ((mg * sg + 255) >> 8));
                        ba = (byte)(ca + ba - ((ca * ba + 255) >> 8));
                        idHeader[windowCount + index] = (ba << 24) + (br << 16) + (bg << 8) + bb;
                    }
                }
            }
        }
        /// <summary>
        /// 4-byte RGBA buffers on both sides, red at offset 0 and alpha at 3. Offsets are in bytes
        /// and each pixel advances four, while the mask advances one byte per pixel.
        /// </summary>
        internal override void SplitServer(byte[] idHeader, int windowCount, int sessionCache, byte[] rootGenerator, int valuesList, byte[] parentCancel, int urlCount)
        {
            byte sr, sg, sb, ca, cr, cg, cb, ma, mr, mg, ba, br, bg, bb;
            for (int index = 0; index < sessionCache; index++)
            {
                if (parentCancel[urlCount + index] != 0)
                {
                    cr = rootGenerator[valuesList + 4 * index];
                    cg = rootGenerator[valuesList + 4 * index + 1];
                    cb = rootGenerator[valuesList + 4 * index + 2];
                    ca = rootGenerator[valuesList + 4 * index + 3];
                    if (parentCancel[urlCount + index] < byte.MaxValue)
                    {
                        cr = (byte)((cr * parentCancel[urlCount + index] + 255) >> 8);
                        cg = (byte)((cg * parentCancel[urlCount + index] + 255) >> 8);
                        cb = (byte)((cb * parentCancel[urlCount + index] + 255) >> 8);
                        ca = (byte)((ca * parentCancel[urlCount + index] + 255) >> 8);
                    }
                    if (ca != 0)
                    {
                        ma = (byte)((cr * ca + 255) >> 8);
                        mr = (byte)((cg * ca + 255) >> 8);
                        mg = (byte)((cb * ca + 255) >> 8);
                        bb = idHeader[windowCount + 4 * index + 2];
                        bg = idHeader[windowCount + 4 * index + 1];
                        br = idHeader[windowCount + 4 * index];
                        // Alpha at byte 3 is read along with the colors, because it weights them
                        // before anything is written.
                        ba = idHeader[windowCount + 4 * index + 3];
                        sb = (byte)((ba * br + 255) >> 8);
                        sr = (byte)((ba * bg + 255) >> 8);
                        sg = (byte)((ba * bb + 255) >> 8);
                        br = (byte)(ma + sb - ((ma * sb + 255) >> 8));
                        bg = (byte)(mr + sr - ((mr * sr + 255) >> 8));
                        bb = (byte)(mg + sg - ((mg * sg + 255) >> 8));
                        ba = (byte)(ca + ba - ((ca * ba + 255) >> 8));
                        // Written back in the same red, green, blue, alpha byte order that was
                        // read.
                        idHeader[windowCount + 4 * index] = br;
                        idHeader[windowCount + 4 * index + 1] = bg;
                        idHeader[windowCount + 4 * index + 2] = bb;
                        idHeader[windowCount + 4 * index + 3] = ba;
                    }
                }
            }
        }
        /// <summary>
        /// Solid color from an ARGB int onto a 4-byte RGBA destination.
        /// </summary>
        internal override void SplitServer(byte[] idHeader, int windowCount, int sessionCache, int rootGenerator, byte[] valuesList, int parentCancel)
        {
            byte sr, sg, sb, ca, cr, cg, cb, ma, mr, mg, ba, br, bg, bb;
            for (int index = 0; index < sessionCache; index++)
            {
                if (valuesList[parentCancel + index] != 0)
                {
                    ca = (byte)((rootGenerator >> 24) & 0xff);
                    cr = (byte)((rootGenerator >> 16) & 0xff);
                    cg = (byte)((rootGenerator >> 8) & 0xff);
                    cb = (byte)(rootGenerator & 0xff);
                    if (valuesList[parentCancel + index] < byte.MaxValue)
                    {
                        cr = (byte)((cr * valuesList[parentCancel + index] + 255) >> 8);
                        cg = (byte)((cg * valuesList[parentCancel + index] + 255) >> 8);
                        cb = (byte)((cb * valuesList[parentCancel + index] + 255) >> 8);
                        ca = (byte)((ca * valuesList[parentCancel + index] + 255) >> 8);
                    }
                    if (ca != 0)
                    {
                        ma = (byte)((cr * ca + 255) >> 8);
                        mr = (byte)((cg * ca + 255) >> 8);
                        mg = (byte)((cb * ca + 255) >> 8);
                        bb = idHeader[windowCount + 4 * index + 2];
                        bg = idHeader[windowCount + 4 * index + 1];
                        br = idHeader[windowCount + 4 * index];
                        ba = idHeader[windowCount + 4 * index + 3];
                        sb = (byte)((ba * br + 255) >> 8);
                        sr = (byte)((ba * bg + 255) >> 8);
                        sg = (byte)((ba * bb + 255) >> 8);
                        br = (byte)(ma + sb - ((ma * sb + 255) >> 8));
                        bg = (byte)(mr + sr - ((mr * sr + 255) >> 8));
                        bb = (byte)(mg + sg - ((mg * sg + 255) >> 8));
                        ba = (byte)(ca + ba - ((ca * ba + 255) >> 8));
                        idHeader[windowCount + 4 * index] = br;
                        idHeader[windowCount + 4 * index + 1] = bg;
                        idHeader[windowCount + 4 * index + 2] = bb;
                        idHeader[windowCount + 4 * index + 3] = ba;
                    }
                }
            }
        }

        /// <summary>
        /// RGBA source onto a 3-byte RGB destination without alpha. sa is fixed at 255 for an
        /// opaque destination, and (255*b + 255) &gt;&gt; 8 equals b for every byte, so destination
        /// colors enter the screen unchanged. No alpha is written.
        /// </summary>
        internal override void ListResource(byte[] idHeader, int windowCount, int sessionCache, byte[] rootGenerator, int valuesList, byte[] parentCancel, int urlCount)
        {
            byte sa = byte.MaxValue;
            byte sr, sg, sb, ca, cr, cg, cb, ma, mr, mg, br, bg, bb;
            for (int index = 0; index < sessionCache; index++)
            {
                if (parentCancel[urlCount + index] != 0)
                {
                    cr = rootGenerator[valuesList + 4 * index];
                    cg = rootGenerator[valuesList + 4 * index + 1];
                    cb = rootGenerator[valuesList + 4 * index + 2];
                    ca = rootGenerator[valuesList + 4 * index + 3];
                    if (parentCancel[urlCount + index] < byte.MaxValue)
                    {
                        cr = (byte)((cr * parentCancel[urlCount + index] + 255) >> 8);
                        cg = (byte)((cg * parentCancel[urlCount + index] + 255) >> 8);
                        cb = (byte)((cb * parentCancel[urlCount + index] + 255) >> 8);
                        ca = (byte)((ca * parentCancel[urlCount + index] + 255) >> 8);
                    }
                    if (ca != 0)
                    {
                        ma = (byte)((cr * ca + 255) >> 8);
                        mr = (byte)((cg * ca + 255) >> 8);
                        mg = (byte)((cb * ca + 255) >> 8);
                        bb = idHeader[windowCount + 3 * index + 2];
                        bg = idHeader[windowCount + 3 * index + 1];
                        br = idHeader[windowCount + 3 * index];
                        // For example br 200 gives (51000 + 255) >> 8 = 200, which is the channel
                        // itself.
                        sb = (byte)((sa * br + 255) >> 8);
                        sr = (byte)((sa * bg + 255) >> 8);
                        sg = (byte)((sa * bb + 255) >> 8);
                        br = (byte)(ma + sb - ((ma * sb + 255) >> 8));
                        bg = (byte)(mr + sr - ((mr * sr + 255) >> 8));
                        bb = (byte)(mg + sg - ((mg * sg + 255) >> 8));
                        idHeader[windowCount + 3 * index] = br;
                        idHeader[windowCount + 3 * index + 1] = bg;
                        idHeader[windowCount + 3 * index + 2] = bb;
                    }
                }
            }
        }
        /// <summary>
        /// Solid color onto 3-byte RGB, with the same arithmetic as the buffer form.
        /// </summary>
        internal override void ListResource(byte[] idHeader, int windowCount, int sessionCache, int rootGenerator, byte[] valuesList, int parentCancel)
        {
            byte sa = byte.MaxValue;
            byte sr, sg, sb, ca, cr, cg, cb, ma, mr, mg, br, bg, bb;
            for (int index = 0; index < sessionCache; index++)
            {
                if (valuesList[parentCancel + index] != 0)
                {
                    ca = (byte)((rootGenerator >> 24) & 0xff);
                    cr = (byte)((rootGenerator >> 16) & 0xff);
                    cg = (byte)((rootGenerator >> 8) & 0xff);
                    cb = (byte)(rootGenerator & 0xff);
                    if (valuesList[parentCancel + index] < byte.MaxValue)
                    {
                        cr = (byte)((cr * valuesList[parentCancel + index] + 255) >> 8);
                        cg = (byte)((cg * valuesList[parentCancel + index] + 255) >> 8);
                        cb = (byte)((cb * valuesList[parentCancel + index] + 255) >> 8);
                        ca = (byte)((ca * valuesList[parentCancel + index] + 255) >> 8);
                    }
                    if (ca != 0)
                    {
                        ma = (byte)((cr * ca + 255) >> 8);
                        mr = (byte)((cg * ca + 255) >> 8);
                        mg = (byte)((cb * ca + 255) >> 8);
                        bb = idHeader[windowCount + 3 * index + 2];
                        bg = idHeader[windowCount + 3 * index + 1];
                        br = idHeader[windowCount + 3 * index];
                        sb = (byte)((sa * br + 255) >> 8);
                        sr = (byte)((sa * bg + 255) >> 8);
                        sg = (byte)((sa * bb + 255) >> 8);
                        br = (byte)(ma + sb - ((ma * sb + 255) >> 8));
                        bg = (byte)(mr + sr - ((mr * sr + 255) >> 8));
                        bb = (byte)(mg + sg - ((mg * sg + 255) >> 8));
                        idHeader[windowCount + 3 * index] = br;
                        idHeader[windowCount + 3 * index + 1] = bg;
                        idHeader[windowCount + 3 * index + 2] = bb;
                    }
                }
            }
        }
        /// <summary>
        /// Gray destination, one byte per pixel, with 2-byte source pixels holding value then
        /// alpha. Only the value byte is screened and written.
        /// </summary>
        internal override void FreeNetwork(byte[] idHeader, int windowCount, int sessionCache, byte[] rootGenerator, int valuesList, byte[] parentCancel, int urlCount)
        {
            byte sa = byte.MaxValue;
            byte sr, ca, cr, ma, br;
            for (int index = 0; index < sessionCache; index++)
            {
                if (parentCancel[urlCount + index] != 0)
                {
                    ca = rootGenerator[valuesList + 2 * index + 1];
                    cr = rootGenerator[valuesList + 2 * index];
                    if (parentCancel[urlCount + index] < byte.MaxValue)
                    {
                        cr = (byte)((cr * parentCancel[urlCount + index] + 255) >> 8);
                        ca = (byte)((ca * parentCancel[urlCount + index] + 255) >> 8);
                    }
                    if (ca != 0)
                    {
                        // Value weighted by source alpha: cr 255 at ca 128 gives (32640 + 255) >>
                        // 8 = 128.
                        ma = (byte)((cr * ca + 255) >> 8);
                        br = idHeader[windowCount + index];
                        sr = (byte)((sa * br + 255) >> 8);
                        // Since sr equals br here, the gray is screened directly with the weighted
                        // source: br 100 and ma 100 give 200 - ((10000 + 255) >> 8) = 160.
                        br = (byte)(ma + sr - ((ma * sr + 255) >> 8));
                        idHeader[windowCount + index] = br;
                    }
                }
            }
        }
        /// <summary>
        /// Solid form for gray: the low byte of rootGenerator is the value and the next byte its
        /// alpha, and a partial mask rescales both for each pixel.
        /// </summary>
        internal override void FreeNetwork(byte[] idHeader, int windowCount, int sessionCache, int rootGenerator, byte[] valuesList, int parentCancel)
        {
            byte sa = byte.MaxValue;
            byte sr, cr, ca, ma, br;
            for (int index = 0; index < sessionCache; index++)
            {
                if (valuesList[parentCancel + index] != 0)
                {
                    cr = (byte)(rootGenerator & 0xff);
                    ca = (byte)((rootGenerator >> 8) & 0xff);
                    if (valuesList[parentCancel + index] < byte.MaxValue)
                    {
                        cr = (byte)((cr * valuesList[parentCancel + index] + 255) >> 8);
                        ca = (byte)((ca * valuesList[parentCancel + index] + 255) >> 8);
                    }
                    if (ca != 0)
                    {
                        ma = (byte)((cr * ca + 255) >> 8);
                        br = idHeader[windowCount + index];
                        sr = (byte)((sa * br + 255) >> 8);
                        br = (byte)(ma + sr - ((ma * sr + 255) >> 8));
                        idHeader[windowCount + index] = br;
                    }
                }
            }
        }
    }
}
