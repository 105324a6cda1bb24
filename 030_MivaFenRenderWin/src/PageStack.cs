namespace MivaFen.Render.Win
{
    /// <summary>
    /// Second blend formula. The source colour is multiplied by its own alpha, the destination
    /// colour by its alpha, and the two are combined as x + y - x*y/255 per channel. Alpha is
    /// combined the same way. The mask scales every source channel, not just alpha.
    /// </summary>
    internal class PageStack : ConditionContext
    {
        /// <summary>
        /// Stateless; the blend routines hold no fields.
        /// </summary>
        public PageStack() { }

        #region ConditionContext overridden methods

        /// <summary>
        /// Per-pixel packed ARGB source into packed ARGB destination, with the same offsets and
        /// mask rules as AssemblyLoader.
        /// </summary>
        internal override void AllocateActivator(int[] activeReason, int reasonPosition, int activeUri, int[] previousManager, int syncObjectCount, byte[] nodeHandle, int namesPosition)
        {
            // da, db and dg hold the premultiplied source channels in the order they are assigned
            // below, each derived from sr, sg and sb respectively.
            byte a, r, g, b, sa, sr, sg, sb, da, dg, db;

            // A zero mask byte skips the pixel entirely.
            for (int i = 0; i < activeUri; i++)
                if (nodeHandle[namesPosition + i] != 0)
                {
                    // get src pixel
                    sa = (byte)((previousManager[syncObjectCount + i] >> 24) & 0xff);
                    // Colour channels from bits 16, 8 and 0; alpha from bits 24 to 31.
                    sr = (byte)((previousManager[syncObjectCount + i] >> 16) & 0xff);
                    sg = (byte)((previousManager[syncObjectCount + i] >> 8) & 0xff);
                    sb = (byte)(previousManager[syncObjectCount + i] & 0xff);

                    // adjust color with clip alpha
                    if (nodeHandle[namesPosition + i] < 0xff)
                    {
                        // Colours are scaled too, since they are later multiplied by the
                        // also-scaled alpha. With a mask of 128, a channel of 255 with alpha 255
                        // ends near 64, not 128.
                        sr = (byte)(((sr * nodeHandle[namesPosition + i]) + 0xff) >> 8);
                        sg = (byte)(((sg * nodeHandle[namesPosition + i]) + 0xff) >> 8);
                        sb = (byte)(((sb * nodeHandle[namesPosition + i]) + 0xff) >> 8);
                        sa = (byte)(((sa * nodeHandle[namesPosition + i]) + 0xff) >> 8);
                    }

                    // check whether there is anything to do to avoid unnecessary cpu usage
                    if (sa != 0)
                    {
                        // Premultiply by source alpha: sr 200 with sa 128 gives (25600 + 255) >> 8
                        // = 101.
                        da = (byte)((sr * sa + 0xff) >> 8);
                        db = (byte)((sg * sa + 0xff) >> 8);
                        dg = (byte)((sb * sa + 0xff) >> 8);

                        // get dst pixel from buffer
                        a = (byte)((activeReason[reasonPosition + i] >> 24) & 0xff);
                        // Destination ARGB unpacked with the same shifts used to repack it.
                        r = (byte)((activeReason[reasonPosition + i] >> 16) & 0xff);
                        g = (byte)((activeReason[reasonPosition + i] >> 8) & 0xff);
                        b = (byte)(activeReason[reasonPosition + i] & 0xff);

                        // premultiply destination color with destination alpha
                        r = (byte)(((byte)((r * a + 0xff) >> 8)));
                        // The result is written back premultiplied, so a later pass over the same
                        // pixel premultiplies again.
                        g = (byte)(((byte)((g * a + 0xff) >> 8)));
                        b = (byte)(((byte)((b * a + 0xff) >> 8)));

                        // we overlap the rgb channels with the alpha channel first and then we mix alphas. we dont blend alpha pixels...
                        r = (byte)(da + r - ((da * r + 0xff) >> 8));
                        // Combined as x + y - x*y/255: da 101 with g 100 gives 101 + 100 - 39 =
                        // 162. The result stays in 0 to 255 and is never less than either input.
                        g = (byte)(db + g - ((db * g + 0xff) >> 8));
                        b = (byte)(dg + b - ((dg * b + 0xff) >> 8));

                        // Alpha follows the same formula as the colours, using the masked source
                        // alpha.
                        a = (byte)(sa + a - ((sa * a + 0xff) >> 8));

                        // write pixel back to buffer
                        activeReason[reasonPosition + i] = (a << 24) + (r << 16) + (g << 8) + b;
                    }
                }
        }

        /// <summary>
        /// Solid ARGB colour variant; the colour is unpacked inside the loop because the mask step
        /// overwrites it per pixel.
        /// </summary>
        internal override void AllocateActivator(int[] activeReason, int reasonPosition, int activeUri, int previousManager, byte[] syncObjectCount, int nodeHandle)
        {
            byte a, r, g, b, sa, sr, sg, sb, da, dg, db;

            for (int i = 0; i < activeUri; i++)
                if (syncObjectCount[nodeHandle + i] != 0)
                {
                    // get src pixel
                    sa = (byte)((previousManager >> 24) & 0xff);
                    // Re-read each iteration so that mask scaling from the previous pixel does not
                    // carry over.
                    sr = (byte)((previousManager >> 16) & 0xff);
                    sg = (byte)((previousManager >> 8) & 0xff);
                    sb = (byte)(previousManager & 0xff);

                    // adjust color alpha with clip alpha
                    if (syncObjectCount[nodeHandle + i] < 0xff)
                    {
                        // At a mask of 255 this block is skipped, so the colour is used exactly as
                        // given.
                        sr = (byte)(((sr * syncObjectCount[nodeHandle + i]) + 0xff) >> 8);
                        sg = (byte)(((sg * syncObjectCount[nodeHandle + i]) + 0xff) >> 8);
                        sb = (byte)(((sb * syncObjectCount[nodeHandle + i]) + 0xff) >> 8);
                        sa = (byte)(((sa * syncObjectCount[nodeHandle + i]) + 0xff) >> 8);
                    }

                    // check whether there is anything to do to avoid unnecessary cpu usage
                    if (sa != 0)
                    {
                        // Premultiplied source channel, (c*sa + 255) >> 8.
                        da = (byte)((sr * sa + 0xff) >> 8);
                        db = (byte)((sg * sa + 0xff) >> 8);
                        dg = (byte)((sb * sa + 0xff) >> 8);

                        // get dst pixel from buffer
                        a = (byte)((activeReason[reasonPosition + i] >> 24) & 0xff);
                        // Destination alpha is needed both to premultiply the colour and to
                        // combine with sa.
                        r = (byte)((activeReason[reasonPosition + i] >> 16) & 0xff);
                        g = (byte)((activeReason[reasonPosition + i] >> 8) & 0xff);
                        b = (byte)(activeReason[reasonPosition + i] & 0xff);

                        // premultiply destination color with destination alpha
                        r = (byte)(((byte)((r * a + 0xff) >> 8)));
                        // Destination colour premultiplied by its own alpha before the combine.
                        g = (byte)(((byte)((g * a + 0xff) >> 8)));
                        b = (byte)(((byte)((b * a + 0xff) >> 8)));

                        // we overlap the rgb channels with the alpha channel first and then we mix alphas. we dont blend alpha pixels...
                        r = (byte)(da + r - ((da * r + 0xff) >> 8));
                        // Same combine formula as the per-pixel variant.
                        g = (byte)(db + g - ((db * g + 0xff) >> 8));
                        b = (byte)(dg + b - ((dg * b + 0xff) >> 8));

                        // Must use the destination alpha as read, before it is overwritten by this
                        // assignment.
                        a = (byte)(sa + a - ((sa * a + 0xff) >> 8));

                        // write pixel back to buffer
                        activeReason[reasonPosition + i] = (a << 24) + (r << 16) + (g << 8) + b;
                    }
                }
        }

        /// <summary>
        /// Byte buffers with 4 bytes per pixel ordered R, G, B, A for both source and destination;
        /// the mask is 1 byte per pixel.
        /// </summary>
        internal override void AllocateActivator(byte[] activeReason, int reasonPosition, int activeUri, byte[] previousManager, int syncObjectCount, byte[] nodeHandle, int namesPosition)
        {
            byte a, r, g, b, sa, sr, sg, sb, da, dg, db;

            for (int i = 0; i < activeUri; i++)
                if (nodeHandle[namesPosition + i] != 0)
                {
                    // get src pixel
                    sr = previousManager[syncObjectCount + 4 * i + 0];
                    // Source bytes at 4*i past syncObjectCount; alpha is the fourth byte.
                    sg = previousManager[syncObjectCount + 4 * i + 1];
                    sb = previousManager[syncObjectCount + 4 * i + 2];
                    sa = previousManager[syncObjectCount + 4 * i + 3];

                    // adjust color alpha with clip alpha
                    if (nodeHandle[namesPosition + i] < 0xff)
                    {
                        // Every channel is scaled by the mask, matching the int variants of this
                        // class.
                        sr = (byte)(((sr * nodeHandle[namesPosition + i]) + 0xff) >> 8);
                        sg = (byte)(((sg * nodeHandle[namesPosition + i]) + 0xff) >> 8);
                        sb = (byte)(((sb * nodeHandle[namesPosition + i]) + 0xff) >> 8);
                        sa = (byte)(((sa * nodeHandle[namesPosition + i]) + 0xff) >> 8);
                    }

                    // check whether there is anything to do to avoid unnecessary cpu usage
                    if (sa != 0)
                    {
                        // Premultiplied source, computed after masking so that the mask
                        // effectively applies twice to the colour.
                        da = (byte)((sr * sa + 0xff) >> 8);
                        db = (byte)((sg * sa + 0xff) >> 8);
                        dg = (byte)((sb * sa + 0xff) >> 8);

                        // get dst pixel from buffer
                        r = activeReason[reasonPosition + 4 * i + 0];
                        // Destination bytes in the same R, G, B, A order; alpha is read last.
                        g = activeReason[reasonPosition + 4 * i + 1];
                        b = activeReason[reasonPosition + 4 * i + 2];
                        a = activeReason[reasonPosition + 4 * i + 3];

                        // premultiply destination color with destination alpha
                        r = (byte)(((byte)((r * a + 0xff) >> 8)));
                        // Premultiplied by the destination's own alpha.
                        g = (byte)(((byte)((g * a + 0xff) >> 8)));
                        b = (byte)(((byte)((b * a + 0xff) >> 8)));

                        // we overlap the rgb channels with the alpha channel first and then we mix alphas. we dont blend alpha pixels...
                        r = (byte)(da + r - ((da * r + 0xff) >> 8));
                        // Combined per channel, then alpha below.
                        g = (byte)(db + g - ((db * g + 0xff) >> 8));
                        b = (byte)(dg + b - ((dg * b + 0xff) >> 8));

                        // With sa 255, alpha becomes 255 whatever the destination held.
                        a = (byte)(sa + a - ((sa * a + 0xff) >> 8));

                        // write pixel back to buffer
                        activeReason[reasonPosition + 4 * i + 0] = r;
                        // Written in the same order as read.
                        activeReason[reasonPosition + 4 * i + 1] = g;
                        activeReason[reasonPosition + 4 * i + 2] = b;
                        activeReason[reasonPosition + 4 * i + 3] = a;
                    }
                }
        }

        /// <summary>
        /// Solid ARGB colour into a 4-byte R, G, B, A buffer; the colour stays in packed int form.
        /// </summary>
        internal override void AllocateActivator(byte[] activeReason, int reasonPosition, int activeUri, int previousManager, byte[] syncObjectCount, int nodeHandle)
        {

            byte a, r, g, b, sa, sr, sg, sb, da, dg, db;

            for (int i = 0; i < activeUri; i++)
                if (syncObjectCount[nodeHandle + i] != 0)
                {
                    // get src pixel
                    sa = (byte)((previousManager >> 24) & 0xff);
                    // Channels are unpacked per pixel because the mask scaling below overwrites
                    // them.
                    sr = (byte)((previousManager >> 16) & 0xff);
                    sg = (byte)((previousManager >> 8) & 0xff);
                    sb = (byte)(previousManager & 0xff);

                    // adjust color alpha with clip alpha
                    if (syncObjectCount[nodeHandle + i] < 0xff)
                    {
                        // Mask scaling of colour and alpha, skipped when the mask is 255.
                        sr = (byte)(((sr * syncObjectCount[nodeHandle + i]) + 0xff) >> 8);
                        sg = (byte)(((sg * syncObjectCount[nodeHandle + i]) + 0xff) >> 8);
                        sb = (byte)(((sb * syncObjectCount[nodeHandle + i]) + 0xff) >> 8);
                        sa = (byte)(((sa * syncObjectCount[nodeHandle + i]) + 0xff) >> 8);
                    }

                    // check whether there is anything to do to avoid unnecessary cpu usage
                    if (sa != 0)
                    {
                        // Premultiplied source channels.
                        da = (byte)((sr * sa + 0xff) >> 8);
                        db = (byte)((sg * sa + 0xff) >> 8);
                        dg = (byte)((sb * sa + 0xff) >> 8);

                        // get dst pixel from buffer
                        r = activeReason[reasonPosition + 4 * i + 0];
                        // Destination alpha in the fourth byte.
                        g = activeReason[reasonPosition + 4 * i + 1];
                        b = activeReason[reasonPosition + 4 * i + 2];
                        a = activeReason[reasonPosition + 4 * i + 3];

                        // premultiply destination color with destination alpha
                        r = (byte)(((byte)((r * a + 0xff) >> 8)));
                        // Destination colour premultiplied by its own alpha.
                        g = (byte)(((byte)((g * a + 0xff) >> 8)));
                        b = (byte)(((byte)((b * a + 0xff) >> 8)));

                        // we overlap the rgb channels with the alpha channel first and then we mix alphas. we dont blend alpha pixels...
                        r = (byte)(da + r - ((da * r + 0xff) >> 8));
                        // Combined with x + y - x*y/255.
                        g = (byte)(db + g - ((db * g + 0xff) >> 8));
                        b = (byte)(dg + b - ((dg * b + 0xff) >> 8));

                        // Alpha combined after the colours, from the unchanged destination alpha.
                        a = (byte)(sa + a - ((sa * a + 0xff) >> 8));

                        // write pixel back to buffer
                        activeReason[reasonPosition + 4 * i + 0] = r;
                        // Written in R, G, B, A order.
                        activeReason[reasonPosition + 4 * i + 1] = g;
                        activeReason[reasonPosition + 4 * i + 2] = b;
                        activeReason[reasonPosition + 4 * i + 3] = a;
                    }
                }
        }

        /// <summary>
        /// Per-pixel 4-byte source into a 3-byte opaque destination. alpha is fixed at 255, and no
        /// alpha is written.
        /// </summary>
        internal override void ToggleDialog(byte[] activeReason, int reasonPosition, int activeUri, byte[] previousManager, int syncObjectCount, byte[] nodeHandle, int namesPosition)
        {
            byte r, g, b, sa, sr, sg, sb, da, dg, db;
            // Stands in for the missing destination alpha; premultiplying by 255 keeps the value,
            // since (r*255 + 255) >> 8 equals r for 0 to 255.
            byte alpha = 0xff;

            for (int i = 0; i < activeUri; i++)
                if (nodeHandle[namesPosition + i] != 0)
                {
                    // get src pixel
                    sr = previousManager[syncObjectCount + 4 * i + 0];
                    // Source stride is 4 bytes and destination stride is 3.
                    sg = previousManager[syncObjectCount + 4 * i + 1];
                    sb = previousManager[syncObjectCount + 4 * i + 2];
                    sa = previousManager[syncObjectCount + 4 * i + 3];

                    // adjust color alpha with clip alpha
                    if (nodeHandle[namesPosition + i] < 0xff)
                    {
                        // Colour and alpha are both scaled by the mask.
                        sr = (byte)(((sr * nodeHandle[namesPosition + i]) + 0xff) >> 8);
                        sg = (byte)(((sg * nodeHandle[namesPosition + i]) + 0xff) >> 8);
                        sb = (byte)(((sb * nodeHandle[namesPosition + i]) + 0xff) >> 8);
                        sa = (byte)(((sa * nodeHandle[namesPosition + i]) + 0xff) >> 8);
                    }

                    // check whether there is anything to do to avoid unnecessary cpu usage
                    if (sa != 0)
                    {
                        // Premultiplied source channels.
                        da = (byte)((sr * sa + 0xff) >> 8);
                        db = (byte)((sg * sa + 0xff) >> 8);
                        dg = (byte)((sb * sa + 0xff) >> 8);

                        // get dst pixel from buffer
                        r = activeReason[reasonPosition + 3 * i + 0];
                        // Destination stride is 3 bytes per pixel.
                        g = activeReason[reasonPosition + 3 * i + 1];
                        b = activeReason[reasonPosition + 3 * i + 2];

                        // premultiply destination color with destination alpha
                        r = (byte)(((byte)((r * alpha + 0xff) >> 8)));
                        // With alpha at 255 these lines leave the value unchanged.
                        g = (byte)(((byte)((g * alpha + 0xff) >> 8)));
                        b = (byte)(((byte)((b * alpha + 0xff) >> 8)));

                        // we overlap the rgb channels with the alpha channel first and then we mix alphas. we dont blend alpha pixels...
                        r = (byte)(da + r - ((da * r + 0xff) >> 8));
                        // Combined per channel; the destination stays opaque because no alpha is
                        // stored.
                        g = (byte)(db + g - ((db * g + 0xff) >> 8));
                        b = (byte)(dg + b - ((dg * b + 0xff) >> 8));

                        // write pixel back to buffer
                        activeReason[reasonPosition + 3 * i + 0] = r;
                        // Only three bytes are written per pixel.
                        activeReason[reasonPosition + 3 * i + 1] = g;
                        activeReason[reasonPosition + 3 * i + 2] = b;
                    }
                }
        }

        /// <summary>
        /// Solid ARGB colour into the 3-byte opaque destination.
        /// </summary>
        internal override void ToggleDialog(byte[] activeReason, int reasonPosition, int activeUri, int previousManager, byte[] syncObjectCount, int nodeHandle)
        {
            byte r, g, b, sa, sr, sg, sb, da, dg, db;
            // Fixed 255; the buffer holds no alpha.
            byte alpha = 0xff;

            for (int i = 0; i < activeUri; i++)
                if (syncObjectCount[nodeHandle + i] != 0)
                {
                    // get src pixel
                    sa = (byte)((previousManager >> 24) & 0xff);
                    // Re-read each pixel so the mask scaling does not carry over.
                    sr = (byte)((previousManager >> 16) & 0xff);
                    sg = (byte)((previousManager >> 8) & 0xff);
                    sb = (byte)(previousManager & 0xff);

                    // adjust color alpha with clip alpha
                    if (syncObjectCount[nodeHandle + i] < 0xff)
                    {
                        // Scales all four components by the mask byte.
                        sr = (byte)(((sr * syncObjectCount[nodeHandle + i]) + 0xff) >> 8);
                        sg = (byte)(((sg * syncObjectCount[nodeHandle + i]) + 0xff) >> 8);
                        sb = (byte)(((sb * syncObjectCount[nodeHandle + i]) + 0xff) >> 8);
                        sa = (byte)(((sa * syncObjectCount[nodeHandle + i]) + 0xff) >> 8);
                    }

                    // check whether there is anything to do to avoid unnecessary cpu usage
                    if (sa != 0)
                    {
                        // Premultiplied source channels.
                        da = (byte)((sr * sa + 0xff) >> 8);
                        db = (byte)((sg * sa + 0xff) >> 8);
                        dg = (byte)((sb * sa + 0xff) >> 8);

                        // get dst pixel from buffer
                        r = activeReason[reasonPosition + 3 * i + 0];
                        // Destination stride is 3 bytes.
                        g = activeReason[reasonPosition + 3 * i + 1];
                        b = activeReason[reasonPosition + 3 * i + 2];

                        // premultiply destination color with destination alpha
                        r = (byte)(((byte)((r * alpha + 0xff) >> 8)));
                        // Effectively unchanged because alpha is 255.
                        g = (byte)(((byte)((g * alpha + 0xff) >> 8)));
                        b = (byte)(((byte)((b * alpha + 0xff) >> 8)));

                        // we overlap the rgb channels with the alpha channel first and then we mix alphas. we dont blend alpha pixels...
                        r = (byte)(da + r - ((da * r + 0xff) >> 8));
                        // Combined per channel.
                        g = (byte)(db + g - ((db * g + 0xff) >> 8));
                        b = (byte)(dg + b - ((dg * b + 0xff) >> 8));

                        // write pixel back to buffer
                        activeReason[reasonPosition + 3 * i + 0] = r;
                        // No alpha byte exists to write.
                        activeReason[reasonPosition + 3 * i + 1] = g;
                        activeReason[reasonPosition + 3 * i + 2] = b;
                    }
                }
        }

        /// <summary>
        /// Per-pixel grey-with-alpha source into an 8-bit opaque destination. The source is 2 bytes
        /// per pixel; the destination is 1.
        /// </summary>
        internal override void SplitClient(byte[] activeReason, int reasonPosition, int activeUri, byte[] previousManager, int syncObjectCount, byte[] nodeHandle, int namesPosition)
        {
            byte r, sa, sr, da;
            // Stands in for the missing destination alpha.
            byte alpha = 0xff;

            for (int i = 0; i < activeUri; i++)
                if (nodeHandle[namesPosition + i] != 0)
                {
                    // get src pixel
                    sr = previousManager[syncObjectCount + 2 * i + 0];
                    // Second byte of the source pair is alpha.
                    sa = previousManager[syncObjectCount + 2 * i + 1];

                    // adjust color alpha with clip alpha
                    if (nodeHandle[namesPosition + i] < 0xff)
                    {
                        // Grey and alpha are both scaled by the mask.
                        sr = (byte)(((sr * nodeHandle[namesPosition + i]) + 0xff) >> 8);
                        sa = (byte)(((sa * nodeHandle[namesPosition + i]) + 0xff) >> 8);
                    }

                    // check whether there is anything to do to avoid unnecessary cpu usage
                    if (sa != 0)
                    {
                        // Premultiplied grey: sr 255 with sa 128 gives 128.
                        da = (byte)((sr * sa + 0xff) >> 8);

                        // get dst pixel from buffer
                        r = activeReason[reasonPosition + i];

                        // premultiply destination color with destination alpha
                        r = (byte)(((byte)((r * alpha + 0xff) >> 8)));

                        // we overlap the rgb channels with the alpha channel first and then we mix alphas. we dont blend alpha pixels...
                        r = (byte)(da + r - ((da * r + 0xff) >> 8));

                        // write pixel back to buffer
                        activeReason[reasonPosition + i] = r;
                    }
                }
        }

        /// <summary>
        /// Solid grey source: grey in bits 0 to 7 and alpha in bits 8 to 15 of previousManager.
        /// </summary>
        internal override void SplitClient(byte[] activeReason, int reasonPosition, int activeUri, int previousManager, byte[] syncObjectCount, int nodeHandle)
        {
            byte r, sa, sr, da;
            // Fixed alpha for the opaque 8-bit destination.
            byte alpha = 0xff;

            for (int i = 0; i < activeUri; i++)
                if (syncObjectCount[nodeHandle + i] != 0)
                {
                    // get src pixel
                    sa = (byte)((previousManager >> 8) & 0xff);
                    // Read per pixel because the mask step overwrites sr and sa.
                    sr = (byte)(previousManager & 0xff);

                    // adjust color alpha with clip alpha
                    if (syncObjectCount[nodeHandle + i] < 0xff)
                    {
                        // Grey and alpha scaled by the mask when it is below 255.
                        sr = (byte)(((sr * syncObjectCount[nodeHandle + i]) + 0xff) >> 8);
                        sa = (byte)(((sa * syncObjectCount[nodeHandle + i]) + 0xff) >> 8);
                    }

                    // check whether there is anything to do to avoid unnecessary cpu usage
                    if (sa != 0)
                    {
                        // Premultiplied source grey.
                        da = (byte)((sr * sa + 0xff) >> 8);

                        // get dst pixel from buffer
                        r = activeReason[reasonPosition + i];

                        // premultiply destination color with destination alpha
                        r = (byte)(((byte)((r * alpha + 0xff) >> 8)));

                        // we overlap the rgb channels with the alpha channel first and then we mix alphas. we dont blend alpha pixels...
                        r = (byte)(da + r - ((da * r + 0xff) >> 8));

                        // write pixel back to buffer
                        activeReason[reasonPosition + i] = r;
                    }
                }
        }

        #endregion
    }
}
