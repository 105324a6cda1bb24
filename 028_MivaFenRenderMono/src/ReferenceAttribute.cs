/*
 * Blends a span of pixels into a destination through a 0..255 coverage mask using a two-branch
 * integer formula rather than a plain weighted mix. It handles packed ARGB ints, four-byte R, G,
 * B, A runs, one-byte gray fed by a gray-plus-alpha source, and three-byte R, G, B. Each pixel's
 * source alpha is first scaled by its mask byte. Each color channel then picks one of two
 * expressions by comparing source and destination products against the alpha product. Layouts that
 * carry destination alpha also update it as a union, while gray and R, G, B destinations use a
 * fixed alpha of 255 instead.
 */
namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Overrides of PartitionSet with no fields. All eight repeat the same per-channel formula with
    /// only the pixel layout changed, so a change to the blend has to be made in each. Every
    /// override skips pixels whose mask byte is 0 or whose scaled source alpha is 0.
    /// </summary>
    internal class ReferenceAttribute : PartitionSet
    {
        public ReferenceAttribute() { }

        /// <summary>
        /// Packed ARGB ints on both sides, with alpha in bits 24-31. There is no copy shortcut for
        /// full coverage, so an opaque source still goes through the formula.
        /// </summary>
        internal override void ViewPage(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte destinationAlpha;
            byte destinationRed;
            byte destinationGreen;
            byte destinationBlue;
            byte sourceAlpha;
            byte sourceRed;
            byte sourceGreen;
            byte sourceBlue;
            int index = default(int);
            for (; index < count; ++index)
            {
                if (mask[maskOffset + index] != 0x0)
                {
                    // The & 0xFF undoes the sign extension that >> 24 applies to pixels whose
                    // alpha is 128 or more.
                    sourceAlpha = (byte)((source[sourceOffset + index] >> 24) & 0xFF);
                    sourceRed = (byte)((source[sourceOffset + index] >> 0x10) & 0xFF);
                    sourceGreen = (byte)((source[sourceOffset + index] >> 8) & 0xFF);
                    sourceBlue = (byte)(source[sourceOffset + index] & 0xFF);
                    // At mask 255 the scaling would return the alpha unchanged ((128 * 255 + 255)
                    // >> 8 is 128, and likewise for every alpha from 0 to 255), so this test only
                    // skips the multiply. Lower masks shrink the alpha with rounding; alpha 255 at
                    // mask 128 gives 128.
                    if (mask[maskOffset + index] < 0xFF)
                    {
                        sourceAlpha = (byte)((sourceAlpha * mask[maskOffset + index] + 0xFF) >> 8);
                    }
                    // Since the mask is nonzero here, the scaled alpha is 0 only when the source
                    // alpha was already 0, because any product of at least 1 plus 255 reaches 256;
                    // such pixels are left untouched.
                    if (sourceAlpha != 0x0)
                    {
                        destinationAlpha = (byte)((destination[destinationOffset + index] >> 0x18) & 0xFF);
                        destinationRed = (byte)((destination[destinationOffset + index] >> 0x10) & 0xFF);
                        destinationGreen = (byte)((destination[destinationOffset + index] >> 8) & 0xFF);
                        destinationBlue = (byte)(destination[destinationOffset + index] & 0xFF);
                        // The complements give the share of each layer that the other leaves
                        // uncovered; they feed the terms added in both branches.
                        byte inverseDestinationAlpha = (byte)(0xFF - destinationAlpha);
                        byte inverseSourceAlpha = (byte)(0xFF - sourceAlpha);
                        // Each product stays within 255 * 255 = 65025, far inside int, and their
                        // comparison below chooses the branch for each channel separately.
                        int destinationRedProduct = destinationRed * sourceAlpha;
                        int destinationGreenProduct = destinationGreen * sourceAlpha;
                        int destinationBlueProduct = destinationBlue * sourceAlpha;
                        int sourceRedProduct = sourceRed * destinationAlpha;
                        int sourceGreenProduct = sourceGreen * destinationAlpha;
                        int sourceBlueProduct = sourceBlue * destinationAlpha;
                        int alphaProduct = sourceAlpha * destinationAlpha;
                        // Per channel, with s and d the source and destination values and sa, da
                        // the alphas: when s*da + d*sa reaches sa*da the result is (sa*da +
                        // s*(255-da) + d*(255-sa) + 255) >> 8, otherwise d*sa / (255 - s*256/sa)
                        // plus the rounded complement terms. With both sides opaque, s 100 and d
                        // 200 take the first branch: (65025 + 255) >> 8 = 255. With s 100 and d
                        // 50, 38250 < 65025 picks the second: 12750 / (255 - 100) = 82, plus 0, so
                        // 50 becomes 82.
                        destinationRed = (byte)(sourceRedProduct + destinationRedProduct >= alphaProduct
                            ? (alphaProduct + sourceRed * inverseDestinationAlpha + destinationRed * inverseSourceAlpha + 0xFF) >> 8
                            : destinationRedProduct / (0xFF - (sourceRed << 8) / sourceAlpha) + ((sourceRed * inverseDestinationAlpha + destinationRed * inverseSourceAlpha + 0xFF) >> 8));
                        // The second branch runs only when s*da + d*sa < sa*da. That cannot hold
                        // at da 0 and otherwise forces s < sa, so s*256/sa is at most 254 and the
                        // divisor is at least 1. Since sa is nonzero here, neither division meets
                        // zero.
                        destinationGreen = (byte)(sourceGreenProduct + destinationGreenProduct >= alphaProduct
                            ? (alphaProduct + sourceGreen * inverseDestinationAlpha + destinationGreen * inverseSourceAlpha + 0xFF) >> 8
                            : destinationGreenProduct / (0xFF - (sourceGreen << 8) / sourceAlpha) + ((sourceGreen * inverseDestinationAlpha + destinationGreen * inverseSourceAlpha + 0xFF) >> 8));
                        // Blue uses the same formula, computed independently of the other two
                        // channels; integer division truncates in the second branch.
                        destinationBlue = (byte)(sourceBlueProduct + destinationBlueProduct >= alphaProduct
                            ? (alphaProduct + sourceBlue * inverseDestinationAlpha + destinationBlue * inverseSourceAlpha + 0xFF) >> 8
                            : destinationBlueProduct / (0xFF - (sourceBlue << 8) / sourceAlpha) + ((sourceBlue * inverseDestinationAlpha + destinationBlue * inverseSourceAlpha + 0xFF) >> 8));
                        // Alpha is updated only after the three channels, because each channel
                        // formula needs the destination's old alpha; moving this line up would
                        // feed the union alpha into them. The union is sa + da - sa*da/255 with
                        // rounding: 128 over 128 gives 256 - 64 = 192, and an opaque destination
                        // stays at 128 + 255 - 128 = 255.
                        destinationAlpha = (byte)(sourceAlpha + destinationAlpha - ((sourceAlpha * destinationAlpha + 0xFF) >> 8));
                        // The fields are added into one int without overlap. An alpha of 128 or
                        // above leaves the int negative, which later reads mask off again.
                        destination[destinationOffset + index] = (destinationAlpha << 0x18) + (destinationRed << 0x10) + (destinationGreen << 8) + destinationBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Applies the same formula with one packed ARGB color as the source for every pixel. The
        /// color is unpacked for each covered pixel and scaled by that pixel's mask.
        /// </summary>
        internal override void ViewPage(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte destinationAlpha;
            byte destinationRed;
            byte destinationGreen;
            byte destinationBlue;
            byte sourceAlpha;
            byte sourceRed;
            byte sourceGreen;
            byte sourceBlue;
            int index = default(int);
            for (; index < count; ++index)
            {
                if (mask[maskOffset + index] != 0x0)
                {
                    sourceAlpha = (byte)((color >> 24) & 0xFF);
                    sourceRed = (byte)((color >> 0x10) & 0xFF);
                    sourceGreen = (byte)((color >> 8) & 0xFF);
                    sourceBlue = (byte)(color & 0xFF);
                    if (mask[maskOffset + index] < 0xFF)
                    {
                        sourceAlpha = (byte)((sourceAlpha * mask[maskOffset + index] + 0xFF) >> 8);
                    }
                    // Only a transparent color can reach zero here, since a nonzero mask times a
                    // nonzero alpha rounds to at least 1.
                    if (sourceAlpha != 0x0)
                    {
                        destinationAlpha = (byte)((destination[destinationOffset + index] >> 0x18) & 0xFF);
                        destinationRed = (byte)((destination[destinationOffset + index] >> 0x10) & 0xFF);
                        destinationGreen = (byte)((destination[destinationOffset + index] >> 8) & 0xFF);
                        destinationBlue = (byte)(destination[destinationOffset + index] & 0xFF);
                        byte inverseDestinationAlpha = (byte)(0xFF - destinationAlpha);
                        byte inverseSourceAlpha = (byte)(0xFF - sourceAlpha);
                        int destinationRedProduct = destinationRed * sourceAlpha;
                        int destinationGreenProduct = destinationGreen * sourceAlpha;
                        int destinationBlueProduct = destinationBlue * sourceAlpha;
                        int sourceRedProduct = sourceRed * destinationAlpha;
                        int sourceGreenProduct = sourceGreen * destinationAlpha;
                        int sourceBlueProduct = sourceBlue * destinationAlpha;
                        int alphaProduct = sourceAlpha * destinationAlpha;
                        destinationRed = (byte)(sourceRedProduct + destinationRedProduct >= alphaProduct
                            ? (alphaProduct + sourceRed * inverseDestinationAlpha + destinationRed * inverseSourceAlpha + 0xFF) >> 8
                            : destinationRedProduct / (0xFF - (sourceRed << 8) / sourceAlpha) + ((sourceRed * inverseDestinationAlpha + destinationRed * inverseSourceAlpha + 0xFF) >> 8));
                        destinationGreen = (byte)(sourceGreenProduct + destinationGreenProduct >= alphaProduct
                            ? (alphaProduct + sourceGreen * inverseDestinationAlpha + destinationGreen * inverseSourceAlpha + 0xFF) >> 8
                            : destinationGreenProduct / (0xFF - (sourceGreen << 8) / sourceAlpha) + ((sourceGreen * inverseDestinationAlpha + destinationGreen * inverseSourceAlpha + 0xFF) >> 8));
                        destinationBlue = (byte)(sourceBlueProduct + destinationBlueProduct >= alphaProduct
                            ? (alphaProduct + sourceBlue * inverseDestinationAlpha + destinationBlue * inverseSourceAlpha + 0xFF) >> 8
                            : destinationBlueProduct / (0xFF - (sourceBlue << 8) / sourceAlpha) + ((sourceBlue * inverseDestinationAlpha + destinationBlue * inverseSourceAlpha + 0xFF) >> 8));
                        destinationAlpha = (byte)(sourceAlpha + destinationAlpha - ((sourceAlpha * destinationAlpha + 0xFF) >> 8));
                        destination[destinationOffset + index] = (destinationAlpha << 0x18) + (destinationRed << 0x10) + (destinationGreen << 8) + destinationBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Byte spans of four bytes per pixel in R, G, B, A order on both sides, with pixel index
        /// starting at offset + index * 4.
        /// </summary>
        internal override void ViewPage(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte destinationAlpha;
            byte destinationRed;
            byte destinationGreen;
            byte destinationBlue;
            byte sourceAlpha;
            byte sourceRed;
            byte sourceGreen;
            byte sourceBlue;
            int index = default(int);
            for (; index < count; ++index)
            {
                if (mask[maskOffset + index] != 0x0)
                {
                    // The source alpha sits in the fourth byte and is scaled by the mask before
                    // any destination byte is read.
                    sourceRed = source[sourceOffset + (index << 2)];
                    sourceGreen = source[sourceOffset + (index << 2) + 0x1];
                    sourceBlue = source[sourceOffset + (index << 2) + 2];
                    sourceAlpha = source[sourceOffset + (index << 2) + 3];
                    if (mask[maskOffset + index] < 0xFF)
                    {
                        sourceAlpha = (byte)((sourceAlpha * mask[maskOffset + index] + 0xFF) >> 8);
                    }
                    if (sourceAlpha != 0x0)
                    {
                        destinationRed = destination[destinationOffset + (index << 2)];
                        destinationGreen = destination[destinationOffset + (index << 2) + 0x1];
                        destinationBlue = destination[destinationOffset + (index << 2) + 2];
                        destinationAlpha = destination[destinationOffset + (index << 2) + 3];
                        byte inverseDestinationAlpha = (byte)(0xFF - destinationAlpha);
                        byte inverseSourceAlpha = (byte)(0xFF - sourceAlpha);
                        int destinationRedProduct = destinationRed * sourceAlpha;
                        int destinationGreenProduct = destinationGreen * sourceAlpha;
                        int destinationBlueProduct = destinationBlue * sourceAlpha;
                        int sourceRedProduct = sourceRed * destinationAlpha;
                        int sourceGreenProduct = sourceGreen * destinationAlpha;
                        int sourceBlueProduct = sourceBlue * destinationAlpha;
                        int alphaProduct = sourceAlpha * destinationAlpha;
                        // Red, green and blue each go through the same two-branch formula as the
                        // int overload, with the destination alpha read from its fourth byte.
                        destinationRed = (byte)(sourceRedProduct + destinationRedProduct >= alphaProduct
                            ? (alphaProduct + sourceRed * inverseDestinationAlpha + destinationRed * inverseSourceAlpha + 0xFF) >> 8
                            : destinationRedProduct / (0xFF - (sourceRed << 8) / sourceAlpha) + ((sourceRed * inverseDestinationAlpha + destinationRed * inverseSourceAlpha + 0xFF) >> 8));
                        destinationGreen = (byte)(sourceGreenProduct + destinationGreenProduct >= alphaProduct
                            ? (alphaProduct + sourceGreen * inverseDestinationAlpha + destinationGreen * inverseSourceAlpha + 0xFF) >> 8
                            : destinationGreenProduct / (0xFF - (sourceGreen << 8) / sourceAlpha) + ((sourceGreen * inverseDestinationAlpha + destinationGreen * inverseSourceAlpha + 0xFF) >> 8));
                        destinationBlue = (byte)(sourceBlueProduct + destinationBlueProduct >= alphaProduct
                            ? (alphaProduct + sourceBlue * inverseDestinationAlpha + destinationBlue * inverseSourceAlpha + 0xFF) >> 8
                            : destinationBlueProduct / (0xFF - (sourceBlue << 8) / sourceAlpha) + ((sourceBlue * inverseDestinationAlpha + destinationBlue * inverseSourceAlpha + 0xFF) >> 8));
                        // Union alpha, computed after the channels for the same reason as in the
                        // int overload.
                        destinationAlpha = (byte)(sourceAlpha + destinationAlpha - ((sourceAlpha * destinationAlpha + 0xFF) >> 8));
                        // Bytes go back in R, G, B, A order, so the layout read is the layout
                        // written.
                        destination[destinationOffset + (index << 2)] = destinationRed;
                        destination[destinationOffset + (index << 2) + 0x1] = destinationGreen;
                        destination[destinationOffset + (index << 2) + 2] = destinationBlue;
                        destination[destinationOffset + (index << 2) + 3] = destinationAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Paints one ARGB color over a four-byte R, G, B, A span, unpacking it for each covered
        /// pixel and scaling its alpha by that pixel's mask.
        /// </summary>
        internal override void ViewPage(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte destinationAlpha;
            byte destinationRed;
            byte destinationGreen;
            byte destinationBlue;
            byte sourceAlpha;
            byte sourceRed;
            byte sourceGreen;
            byte sourceBlue;
            int index = default(int);
            for (; index < count; ++index)
            {
                if (mask[maskOffset + index] != 0x0)
                {
                    sourceAlpha = (byte)((color >> 24) & 0xFF);
                    sourceRed = (byte)((color >> 0x10) & 0xFF);
                    sourceGreen = (byte)((color >> 8) & 0xFF);
                    sourceBlue = (byte)(color & 0xFF);
                    if (mask[maskOffset + index] < 0xFF)
                    {
                        sourceAlpha = (byte)((sourceAlpha * mask[maskOffset + index] + 0xFF) >> 8);
                    }
                    // A pixel is skipped here only when the color itself is transparent, because
                    // the mask is already known to be nonzero.
                    if (sourceAlpha != 0x0)
                    {
                        destinationRed = destination[destinationOffset + (index << 2)];
                        destinationGreen = destination[destinationOffset + (index << 2) + 0x1];
                        destinationBlue = destination[destinationOffset + (index << 2) + 2];
                        destinationAlpha = destination[destinationOffset + (index << 2) + 3];
                        byte inverseDestinationAlpha = (byte)(0xFF - destinationAlpha);
                        byte inverseSourceAlpha = (byte)(0xFF - sourceAlpha);
                        int destinationRedProduct = destinationRed * sourceAlpha;
                        int destinationGreenProduct = destinationGreen * sourceAlpha;
                        int destinationBlueProduct = destinationBlue * sourceAlpha;
                        int sourceRedProduct = sourceRed * destinationAlpha;
                        int sourceGreenProduct = sourceGreen * destinationAlpha;
                        int sourceBlueProduct = sourceBlue * destinationAlpha;
                        int alphaProduct = sourceAlpha * destinationAlpha;
                        destinationRed = (byte)(sourceRedProduct + destinationRedProduct >= alphaProduct
                            ? (alphaProduct + sourceRed * inverseDestinationAlpha + destinationRed * inverseSourceAlpha + 0xFF) >> 8
                            : destinationRedProduct / (0xFF - (sourceRed << 8) / sourceAlpha) + ((sourceRed * inverseDestinationAlpha + destinationRed * inverseSourceAlpha + 0xFF) >> 8));
                        destinationGreen = (byte)(sourceGreenProduct + destinationGreenProduct >= alphaProduct
                            ? (alphaProduct + sourceGreen * inverseDestinationAlpha + destinationGreen * inverseSourceAlpha + 0xFF) >> 8
                            : destinationGreenProduct / (0xFF - (sourceGreen << 8) / sourceAlpha) + ((sourceGreen * inverseDestinationAlpha + destinationGreen * inverseSourceAlpha + 0xFF) >> 8));
                        destinationBlue = (byte)(sourceBlueProduct + destinationBlueProduct >= alphaProduct
                            ? (alphaProduct + sourceBlue * inverseDestinationAlpha + destinationBlue * inverseSourceAlpha + 0xFF) >> 8
                            : destinationBlueProduct / (0xFF - (sourceBlue << 8) / sourceAlpha) + ((sourceBlue * inverseDestinationAlpha + destinationBlue * inverseSourceAlpha + 0xFF) >> 8));
                        destinationAlpha = (byte)(sourceAlpha + destinationAlpha - ((sourceAlpha * destinationAlpha + 0xFF) >> 8));
                        destination[destinationOffset + (index << 2)] = destinationRed;
                        destination[destinationOffset + (index << 2) + 0x1] = destinationGreen;
                        destination[destinationOffset + (index << 2) + 2] = destinationBlue;
                        destination[destinationOffset + (index << 2) + 3] = destinationAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a source of two bytes per pixel, gray then alpha, into a one-byte gray
        /// destination with no alpha of its own.
        /// </summary>
        internal override void UpdateDrive(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // The destination counts as fully opaque. With alpha 255 the complement is 0, so the
            // s*(255-da) terms drop out and only the source alpha decides how much of the old gray
            // remains.
            byte destinationAlpha = 0xFF;
            {
                byte destinationGray;
                byte sourceAlpha;
                byte sourceGray;
                int index = default(int);
                for (; index < count; ++index)
                {
                    if (mask[maskOffset + index] != 0x0)
                    {
                        // Source pixel index is at byte 2*index (gray) and 2*index+1 (alpha); the
                        // destination steps by one byte.
                        sourceGray = source[sourceOffset + (index << 1)];
                        sourceAlpha = source[sourceOffset + (index << 1) + 0x1];
                        if (mask[maskOffset + index] < 0xFF)
                        {
                            sourceAlpha = (byte)((sourceAlpha * mask[maskOffset + index] + 0xFF) >> 8);
                        }
                        if (sourceAlpha != 0x0)
                        {
                            destinationGray = destination[destinationOffset + index];
                            byte inverseDestinationAlpha = (byte)(0xFF - destinationAlpha);
                            byte inverseSourceAlpha = (byte)(0xFF - sourceAlpha);
                            int destinationGrayProduct = destinationGray * sourceAlpha;
                            int sourceGrayProduct = sourceGray * destinationAlpha;
                            int alphaProduct = sourceAlpha * destinationAlpha;
                            // Worked case with source alpha 128, source gray 100 and destination
                            // gray 50: 31900 < 32640 picks the second branch, 6400 / (255 - 200) =
                            // 116, plus (50*127 + 255) >> 8 = 25, so the gray becomes 141.
                            destinationGray = (byte)(sourceGrayProduct + destinationGrayProduct >= alphaProduct
                                ? (alphaProduct + sourceGray * inverseDestinationAlpha + destinationGray * inverseSourceAlpha + 0xFF) >> 8
                                : destinationGrayProduct / (0xFF - (sourceGray << 8) / sourceAlpha) + ((sourceGray * inverseDestinationAlpha + destinationGray * inverseSourceAlpha + 0xFF) >> 8));
                            // No alpha is written, because the gray-only layout has none.
                            destination[destinationOffset + index] = destinationGray;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Paints one color over a one-byte gray span. The color's low byte is the gray and its
        /// next byte the alpha, and the destination is again fixed at alpha 255.
        /// </summary>
        internal override void UpdateDrive(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte destinationAlpha = 0xFF;
            {
                byte destinationGray;
                byte sourceAlpha;
                byte sourceGray;
                int index = default(int);
                for (; index < count; ++index)
                {
                    if (mask[maskOffset + index] != 0x0)
                    {
                        // Higher bits of color are ignored, and the alpha is re-read and rescaled
                        // by the mask for each covered pixel.
                        sourceAlpha = (byte)((color >> 8) & 0xFF);
                        sourceGray = (byte)(color & 0xFF);
                        if (mask[maskOffset + index] < 0xFF)
                        {
                            sourceAlpha = (byte)((sourceAlpha * mask[maskOffset + index] + 0xFF) >> 8);
                        }
                        if (sourceAlpha != 0x0)
                        {
                            destinationGray = destination[destinationOffset + index];
                            byte inverseDestinationAlpha = (byte)(0xFF - destinationAlpha);
                            byte inverseSourceAlpha = (byte)(0xFF - sourceAlpha);
                            int destinationGrayProduct = destinationGray * sourceAlpha;
                            int sourceGrayProduct = sourceGray * destinationAlpha;
                            int alphaProduct = sourceAlpha * destinationAlpha;
                            destinationGray = (byte)(sourceGrayProduct + destinationGrayProduct >= alphaProduct
                                ? (alphaProduct + sourceGray * inverseDestinationAlpha + destinationGray * inverseSourceAlpha + 0xFF) >> 8
                                : destinationGrayProduct / (0xFF - (sourceGray << 8) / sourceAlpha) + ((sourceGray * inverseDestinationAlpha + destinationGray * inverseSourceAlpha + 0xFF) >> 8));
                            destination[destinationOffset + index] = destinationGray;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends a four-byte R, G, B, A source into a three-byte R, G, B destination that has no
        /// alpha and is treated as opaque.
        /// </summary>
        internal override void RebuildTreeNode(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // A fixed opaque alpha reduces the first branch to (255*sa + d*(255-sa) + 255) >> 8
            // and drops the source-only terms, as in the gray overloads.
            byte destinationAlpha = 0xFF;
            {
                byte destinationRed;
                byte destinationGreen;
                byte destinationBlue;
                byte sourceAlpha;
                byte sourceRed;
                byte sourceGreen;
                byte sourceBlue;
                int index = default(int);
                for (; index < count; ++index)
                {
                    if (mask[maskOffset + index] != 0x0)
                    {
                        sourceRed = source[sourceOffset + (index << 2)];
                        sourceGreen = source[sourceOffset + (index << 2) + 0x1];
                        sourceBlue = source[sourceOffset + (index << 2) + 2];
                        sourceAlpha = source[sourceOffset + (index << 2) + 3];
                        if (mask[maskOffset + index] < 0xFF)
                        {
                            sourceAlpha = (byte)((sourceAlpha * mask[maskOffset + index] + 0xFF) >> 8);
                        }
                        if (sourceAlpha != 0x0)
                        {
                            // (index << 1) + index is index * 3 for the destination, while the
                            // source still steps by four bytes per pixel.
                            destinationRed = destination[destinationOffset + ((index << 1) + index)];
                            destinationGreen = destination[destinationOffset + ((index << 1) + index) + 0x1];
                            destinationBlue = destination[destinationOffset + ((index << 1) + index) + 2];
                            byte inverseDestinationAlpha = (byte)(0xFF - destinationAlpha);
                            byte inverseSourceAlpha = (byte)(0xFF - sourceAlpha);
                            int destinationRedProduct = destinationRed * sourceAlpha;
                            int destinationGreenProduct = destinationGreen * sourceAlpha;
                            int destinationBlueProduct = destinationBlue * sourceAlpha;
                            int sourceRedProduct = sourceRed * destinationAlpha;
                            int sourceGreenProduct = sourceGreen * destinationAlpha;
                            int sourceBlueProduct = sourceBlue * destinationAlpha;
                            int alphaProduct = sourceAlpha * destinationAlpha;
                            destinationRed = (byte)(sourceRedProduct + destinationRedProduct >= alphaProduct
                                ? (alphaProduct + sourceRed * inverseDestinationAlpha + destinationRed * inverseSourceAlpha + 0xFF) >> 8
                                : destinationRedProduct / (0xFF - (sourceRed << 8) / sourceAlpha) + ((sourceRed * inverseDestinationAlpha + destinationRed * inverseSourceAlpha + 0xFF) >> 8));
                            destinationGreen = (byte)(sourceGreenProduct + destinationGreenProduct >= alphaProduct
                                ? (alphaProduct + sourceGreen * inverseDestinationAlpha + destinationGreen * inverseSourceAlpha + 0xFF) >> 8
                                : destinationGreenProduct / (0xFF - (sourceGreen << 8) / sourceAlpha) + ((sourceGreen * inverseDestinationAlpha + destinationGreen * inverseSourceAlpha + 0xFF) >> 8));
                            destinationBlue = (byte)(sourceBlueProduct + destinationBlueProduct >= alphaProduct
                                ? (alphaProduct + sourceBlue * inverseDestinationAlpha + destinationBlue * inverseSourceAlpha + 0xFF) >> 8
                                : destinationBlueProduct / (0xFF - (sourceBlue << 8) / sourceAlpha) + ((sourceBlue * inverseDestinationAlpha + destinationBlue * inverseSourceAlpha + 0xFF) >> 8));
                            // Only three bytes are written back, so the next pixel's red is never
                            // touched, and there is no alpha to update.
                            destination[destinationOffset + ((index << 1) + index)] = destinationRed;
                            destination[destinationOffset + ((index << 1) + index) + 0x1] = destinationGreen;
                            destination[destinationOffset + ((index << 1) + index) + 2] = destinationBlue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Paints one packed ARGB color over a three-byte R, G, B span, treating the destination as
        /// opaque.
        /// </summary>
        internal override void RebuildTreeNode(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte destinationAlpha = 0xFF;
            {
                byte destinationRed;
                byte destinationGreen;
                byte destinationBlue;
                byte sourceAlpha;
                byte sourceRed;
                byte sourceGreen;
                byte sourceBlue;
                int index = default(int);
                for (; index < count; ++index)
                {
                    if (mask[maskOffset + index] != 0x0)
                    {
                        // The color's alpha and channels are unpacked again for each covered
                        // pixel, then the alpha is scaled by that pixel's mask.
                        sourceAlpha = (byte)((color >> 24) & 0xFF);
                        sourceRed = (byte)((color >> 0x10) & 0xFF);
                        sourceGreen = (byte)((color >> 8) & 0xFF);
                        sourceBlue = (byte)(color & 0xFF);
                        if (mask[maskOffset + index] < 0xFF)
                        {
                            sourceAlpha = (byte)((sourceAlpha * mask[maskOffset + index] + 0xFF) >> 8);
                        }
                        if (sourceAlpha != 0x0)
                        {
                            // The destination pixel starts at offset + index * 3; index 2 reads
                            // bytes 6, 7 and 8.
                            destinationRed = destination[destinationOffset + ((index << 1) + index)];
                            destinationGreen = destination[destinationOffset + ((index << 1) + index) + 0x1];
                            destinationBlue = destination[destinationOffset + ((index << 1) + index) + 2];
                            byte inverseDestinationAlpha = (byte)(0xFF - destinationAlpha);
                            byte inverseSourceAlpha = (byte)(0xFF - sourceAlpha);
                            int destinationRedProduct = destinationRed * sourceAlpha;
                            int destinationGreenProduct = destinationGreen * sourceAlpha;
                            int destinationBlueProduct = destinationBlue * sourceAlpha;
                            int sourceRedProduct = sourceRed * destinationAlpha;
                            int sourceGreenProduct = sourceGreen * destinationAlpha;
                            int sourceBlueProduct = sourceBlue * destinationAlpha;
                            int alphaProduct = sourceAlpha * destinationAlpha;
                            // This is the same formula as in the other overrides, with da fixed at
                            // 255. The zero complement removes the source's uncovered share, so
                            // only d*(255-sa) carries over from the old color.
                            destinationRed = (byte)(sourceRedProduct + destinationRedProduct >= alphaProduct
                                ? (alphaProduct + sourceRed * inverseDestinationAlpha + destinationRed * inverseSourceAlpha + 0xFF) >> 8
                                : destinationRedProduct / (0xFF - (sourceRed << 8) / sourceAlpha) + ((sourceRed * inverseDestinationAlpha + destinationRed * inverseSourceAlpha + 0xFF) >> 8));
                            destinationGreen = (byte)(sourceGreenProduct + destinationGreenProduct >= alphaProduct
                                ? (alphaProduct + sourceGreen * inverseDestinationAlpha + destinationGreen * inverseSourceAlpha + 0xFF) >> 8
                                : destinationGreenProduct / (0xFF - (sourceGreen << 8) / sourceAlpha) + ((sourceGreen * inverseDestinationAlpha + destinationGreen * inverseSourceAlpha + 0xFF) >> 8));
                            destinationBlue = (byte)(sourceBlueProduct + destinationBlueProduct >= alphaProduct
                                ? (alphaProduct + sourceBlue * inverseDestinationAlpha + destinationBlue * inverseSourceAlpha + 0xFF) >> 8
                                : destinationBlueProduct / (0xFF - (sourceBlue << 8) / sourceAlpha) + ((sourceBlue * inverseDestinationAlpha + destinationBlue * inverseSourceAlpha + 0xFF) >> 8));
                            destination[destinationOffset + ((index << 1) + index)] = destinationRed;
                            destination[destinationOffset + ((index << 1) + index) + 0x1] = destinationGreen;
                            destination[destinationOffset + ((index << 1) + index) + 2] = destinationBlue;
                        }
                    }
                }
            }
        }
    }
}
