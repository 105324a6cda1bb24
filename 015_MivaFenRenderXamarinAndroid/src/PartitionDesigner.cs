/*
 * Blends a masked source span onto a destination span in place with a multiply rule. It handles
 * packed ARGB ints, RGBA bytes, RGB bytes, gray bytes and gray-alpha bytes, each fed either by a
 * per-pixel source array or by one constant colour. Every override walks count pixels from the
 * given offsets, skips pixels whose mask byte is zero, scales the source alpha by a mask byte
 * below 0xFF, and writes nothing where that alpha ends at zero. Channels are premultiplied with (x
 * * a + 0xFF) >> 8, which approximates x * a / 255, and are combined as Sc*Dc + Sc*(1-Da) +
 * Dc*(1-Sa). The mask index advances one byte per pixel, while the source and destination indices
 * advance by their own pixel size.
 */
namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// The class declares no fields, so its overrides share no state and each call reads only its
    /// arguments and writes only into destination.
    /// </summary>
    class PartitionDesigner : AddinLayout
    {
        /// <summary>
        /// Packed-int variant: one int per pixel, with alpha in bits 24..31, then red and green,
        /// down to blue in bits 0..7. destination and source need offset + count entries and mask
        /// needs maskOffset + count bytes, or array indexing throws; a count of zero or less leaves
        /// everything unchanged.
        /// </summary>
        internal override void ExtractActivator(
            int[] destination,
            int destinationOffset,
            int count,
            int[] source,
            int sourceOffset,
            byte[] mask,
            int maskOffset)
        {
            for (int position = 0; position < count; position++)
            {
                // A zero mask byte means no coverage, so the destination pixel is neither read nor
                // written.
                if (mask[maskOffset + position] != 0)
                {
                    int sourcePixel = source[sourceOffset + position];
                    // Right-shifting a negative int sign-extends, so the & 0xFF is what keeps only
                    // the alpha byte when alpha is 128 or more.
                    byte src_a = (byte)((sourcePixel >> 24) & 0xFF);
                    byte src_r = (byte)((sourcePixel >> 16) & 0xFF);
                    byte src_g = (byte)((sourcePixel >> 8) & 0xFF);
                    byte src_b = (byte)(sourcePixel & 0xFF);

                    // Mask 0xFF keeps src_a as it is; a partial mask scales it, e.g. src_a 255
                    // with mask 128 gives (32640 + 255) >> 8 = 128.
                    if (mask[maskOffset + position] < 0xFF)
                    {
                        src_a = (byte)((src_a * mask[maskOffset + position] + 0xFF) >> 8);
                    }

                    // Zero alpha after masking would add nothing, so the pixel is skipped and the
                    // destination keeps its value.
                    if (src_a != 0)
                    {
                        // The +0xFF bias keeps full values full: 255 at alpha 255 gives (65025 +
                        // 255) >> 8 = 255, and 200 at alpha 128 gives (25600 + 255) >> 8 = 100.
                        byte pre_src_r = (byte)((src_r * src_a + 0xFF) >> 8);
                        byte pre_src_g = (byte)((src_g * src_a + 0xFF) >> 8);
                        byte pre_src_b = (byte)((src_b * src_a + 0xFF) >> 8);

                        int destinationPixel = destination[destinationOffset + position];
                        byte dst_a = (byte)((destinationPixel >> 24) & 0xFF);
                        byte dst_r = (byte)((destinationPixel >> 16) & 0xFF);
                        byte dst_g = (byte)((destinationPixel >> 8) & 0xFF);
                        byte dst_b = (byte)(destinationPixel & 0xFF);

                        byte res_r;
                        byte res_g;
                        byte res_b;
                        byte res_a;

                        // A transparent destination has nothing to multiply against, so the else
                        // branch copies the unpremultiplied source channels and the masked source
                        // alpha.
                        if (dst_a != 0)
                        {
                            // Destination channels are read unpremultiplied and are premultiplied
                            // the same way as the source before entering the sum.
                            byte pre_dst_r = (byte)((dst_r * dst_a + 0xFF) >> 8);
                            byte pre_dst_g = (byte)((dst_g * dst_a + 0xFF) >> 8);
                            byte pre_dst_b = (byte)((dst_b * dst_a + 0xFF) >> 8);

                            // These are 255 - alpha, the integer form of 1 - Sa and 1 - Da in the
                            // blend sum.
                            byte inv_src_a = (byte)(0xFF - src_a);
                            byte inv_dst_a = (byte)(0xFF - dst_a);

                            // With both pixels opaque the inverse terms vanish and this is
                            // Sc*Dc/255. Source 128 over destination 128 gives (16384 + 255) >> 8
                            // = 64, while a white source of 255 over 128 gives (32640 + 255) >> 8
                            // = 128 and leaves the destination as it was.
                            res_r = (byte)((pre_src_r * pre_dst_r + pre_src_r * inv_dst_a + pre_dst_r * inv_src_a + 0xFF) >> 8);
                            res_g = (byte)((pre_src_g * pre_dst_g + pre_src_g * inv_dst_a + pre_dst_g * inv_src_a + 0xFF) >> 8);
                            res_b = (byte)((pre_src_b * pre_dst_b + pre_src_b * inv_dst_a + pre_dst_b * inv_src_a + 0xFF) >> 8);

                            // Result alpha is the union Sa + Da - Sa*Da/255; src_a 128 over dst_a
                            // 128 gives 128 + 128 - ((16384 + 255) >> 8) = 192.
                            res_a = (byte)(src_a + dst_a - ((src_a * dst_a + 0xFF) >> 8));
                        }
                        else
                        {
                            res_r = src_r;
                            res_g = src_g;
                            res_b = src_b;
                            res_a = src_a;
                        }

                        // Repacks in the same ARGB order. An alpha of 128 or more shifted into
                        // bits 24..31 yields a negative int with the intended bits, and + works
                        // like | because the four fields never overlap.
                        destination[destinationOffset + position] = (res_a << 24) + (res_r << 16) + (res_g << 8) + res_b;
                    }
                }
            }
        }

        /// <summary>
        /// Constant-colour form of the packed-int blend: every covered pixel takes the same ARGB
        /// colour, with only its alpha varying through the mask.
        /// </summary>
        internal override void ExtractActivator(
            int[] destination,
            int destinationOffset,
            int count,
            int color,
            byte[] mask,
            int maskOffset)
        {
            // The RGB bytes do not depend on the mask, so they are unpacked once before the loop.
            byte src_r = (byte)((color >> 16) & 0xFF);
            byte src_g = (byte)((color >> 8) & 0xFF);
            byte src_b = (byte)(color & 0xFF);

            for (int position = 0; position < count; position++)
            {
                if (mask[maskOffset + position] != 0)
                {
                    // Alpha is reloaded from color on each pixel because the mask scaling below
                    // overwrites src_a; reading it only once would carry one pixel's mask into the
                    // next.
                    byte src_a = (byte)((color >> 24) & 0xFF);

                    if (mask[maskOffset + position] < 0xFF)
                    {
                        src_a = (byte)((src_a * mask[maskOffset + position] + 0xFF) >> 8);
                    }

                    if (src_a != 0)
                    {
                        // Premultiplying happens per pixel here because src_a now includes this
                        // pixel's mask.
                        byte pre_src_r = (byte)((src_r * src_a + 0xFF) >> 8);
                        byte pre_src_g = (byte)((src_g * src_a + 0xFF) >> 8);
                        byte pre_src_b = (byte)((src_b * src_a + 0xFF) >> 8);

                        int destinationPixel = destination[destinationOffset + position];
                        byte dst_a = (byte)((destinationPixel >> 24) & 0xFF);
                        byte dst_r = (byte)((destinationPixel >> 16) & 0xFF);
                        byte dst_g = (byte)((destinationPixel >> 8) & 0xFF);
                        byte dst_b = (byte)(destinationPixel & 0xFF);

                        byte res_r;
                        byte res_g;
                        byte res_b;
                        byte res_a;

                        // A transparent destination again takes the colour's own RGB with the
                        // masked alpha.
                        if (dst_a != 0)
                        {
                            byte pre_dst_r = (byte)((dst_r * dst_a + 0xFF) >> 8);
                            byte pre_dst_g = (byte)((dst_g * dst_a + 0xFF) >> 8);
                            byte pre_dst_b = (byte)((dst_b * dst_a + 0xFF) >> 8);

                            byte inv_src_a = (byte)(0xFF - src_a);
                            byte inv_dst_a = (byte)(0xFF - dst_a);

                            res_r = (byte)((pre_src_r * pre_dst_r + pre_src_r * inv_dst_a + pre_dst_r * inv_src_a + 0xFF) >> 8);
                            res_g = (byte)((pre_src_g * pre_dst_g + pre_src_g * inv_dst_a + pre_dst_g * inv_src_a + 0xFF) >> 8);
                            res_b = (byte)((pre_src_b * pre_dst_b + pre_src_b * inv_dst_a + pre_dst_b * inv_src_a + 0xFF) >> 8);

                            res_a = (byte)(src_a + dst_a - ((src_a * dst_a + 0xFF) >> 8));
                        }
                        else
                        {
                            res_r = src_r;
                            res_g = src_g;
                            res_b = src_b;
                            res_a = src_a;
                        }

                        // Written back packed as ARGB, matching how the destination int was
                        // unpacked.
                        destination[destinationOffset + position] = (res_a << 24) + (res_r << 16) + (res_g << 8) + res_b;
                    }
                }
            }
        }

        /// <summary>
        /// RGBA byte variant: 4 bytes per pixel in R, G, B, A order at offset + 4 * position in
        /// both source and destination, while mask still steps one byte per pixel. Both pixel
        /// arrays need offset + 4 * count bytes.
        /// </summary>
        internal override void ExtractActivator(
            byte[] destination,
            int destinationOffset,
            int count,
            byte[] source,
            int sourceOffset,
            byte[] mask,
            int maskOffset)
        {
            for (int position = 0; position < count; position++)
            {
                if (mask[maskOffset + position] != 0)
                {
                    byte src_r = source[sourceOffset + 4 * position];
                    byte src_g = source[sourceOffset + 4 * position + 1];
                    byte src_b = source[sourceOffset + 4 * position + 2];
                    byte src_a = source[sourceOffset + 4 * position + 3];

                    // Same mask rule as the packed form: only alpha is scaled here, and the
                    // channels pick up the mask when they are premultiplied.
                    if (mask[maskOffset + position] < 0xFF)
                    {
                        src_a = (byte)((src_a * mask[maskOffset + position] + 0xFF) >> 8);
                    }

                    if (src_a != 0)
                    {
                        byte pre_src_r = (byte)((src_r * src_a + 0xFF) >> 8);
                        byte pre_src_g = (byte)((src_g * src_a + 0xFF) >> 8);
                        byte pre_src_b = (byte)((src_b * src_a + 0xFF) >> 8);

                        byte dst_r = destination[destinationOffset + 4 * position];
                        byte dst_g = destination[destinationOffset + 4 * position + 1];
                        byte dst_b = destination[destinationOffset + 4 * position + 2];
                        byte dst_a = destination[destinationOffset + 4 * position + 3];

                        byte res_r;
                        byte res_g;
                        byte res_b;
                        byte res_a;

                        // A zero destination alpha byte skips the multiply and copies the source
                        // bytes with the masked alpha.
                        if (dst_a != 0)
                        {
                            byte pre_dst_r = (byte)((dst_r * dst_a + 0xFF) >> 8);
                            byte pre_dst_g = (byte)((dst_g * dst_a + 0xFF) >> 8);
                            byte pre_dst_b = (byte)((dst_b * dst_a + 0xFF) >> 8);

                            byte inv_src_a = (byte)(0xFF - src_a);
                            byte inv_dst_a = (byte)(0xFF - dst_a);

                            res_r = (byte)((pre_src_r * pre_dst_r + pre_src_r * inv_dst_a + pre_dst_r * inv_src_a + 0xFF) >> 8);
                            res_g = (byte)((pre_src_g * pre_dst_g + pre_src_g * inv_dst_a + pre_dst_g * inv_src_a + 0xFF) >> 8);
                            res_b = (byte)((pre_src_b * pre_dst_b + pre_src_b * inv_dst_a + pre_dst_b * inv_src_a + 0xFF) >> 8);

                            res_a = (byte)(src_a + dst_a - ((src_a * dst_a + 0xFF) >> 8));
                        }
                        else
                        {
                            res_r = src_r;
                            res_g = src_g;
                            res_b = src_b;
                            res_a = src_a;
                        }

                        // The four bytes are written back in R, G, B, A order, so the destination
                        // layout is preserved.
                        destination[destinationOffset + 4 * position] = res_r;
                        destination[destinationOffset + 4 * position + 1] = res_g;
                        destination[destinationOffset + 4 * position + 2] = res_b;
                        destination[destinationOffset + 4 * position + 3] = res_a;
                    }
                }
            }
        }

        /// <summary>
        /// Constant colour for the RGBA byte layout. The colour still arrives packed as ARGB, so
        /// its bytes are reordered into R, G, B, A on write.
        /// </summary>
        internal override void ExtractActivator(
            byte[] destination,
            int destinationOffset,
            int count,
            int color,
            byte[] mask,
            int maskOffset)
        {
            byte src_r = (byte)((color >> 16) & 0xFF);
            byte src_g = (byte)((color >> 8) & 0xFF);
            byte src_b = (byte)(color & 0xFF);

            for (int position = 0; position < count; position++)
            {
                if (mask[maskOffset + position] != 0)
                {
                    // Reloaded per pixel for the same reason as in the packed colour overload:
                    // masking overwrites src_a.
                    byte src_a = (byte)((color >> 24) & 0xFF);

                    if (mask[maskOffset + position] < 0xFF)
                    {
                        src_a = (byte)((src_a * mask[maskOffset + position] + 0xFF) >> 8);
                    }

                    if (src_a != 0)
                    {
                        byte pre_src_r = (byte)((src_r * src_a + 0xFF) >> 8);
                        byte pre_src_g = (byte)((src_g * src_a + 0xFF) >> 8);
                        byte pre_src_b = (byte)((src_b * src_a + 0xFF) >> 8);

                        byte dst_r = destination[destinationOffset + 4 * position];
                        byte dst_g = destination[destinationOffset + 4 * position + 1];
                        byte dst_b = destination[destinationOffset + 4 * position + 2];
                        byte dst_a = destination[destinationOffset + 4 * position + 3];

                        byte res_r;
                        byte res_g;
                        byte res_b;
                        byte res_a;

                        if (dst_a != 0)
                        {
                            byte pre_dst_r = (byte)((dst_r * dst_a + 0xFF) >> 8);
                            byte pre_dst_g = (byte)((dst_g * dst_a + 0xFF) >> 8);
                            byte pre_dst_b = (byte)((dst_b * dst_a + 0xFF) >> 8);

                            byte inv_src_a = (byte)(0xFF - src_a);
                            byte inv_dst_a = (byte)(0xFF - dst_a);

                            res_r = (byte)((pre_src_r * pre_dst_r + pre_src_r * inv_dst_a + pre_dst_r * inv_src_a + 0xFF) >> 8);
                            res_g = (byte)((pre_src_g * pre_dst_g + pre_src_g * inv_dst_a + pre_dst_g * inv_src_a + 0xFF) >> 8);
                            res_b = (byte)((pre_src_b * pre_dst_b + pre_src_b * inv_dst_a + pre_dst_b * inv_src_a + 0xFF) >> 8);

                            res_a = (byte)(src_a + dst_a - ((src_a * dst_a + 0xFF) >> 8));
                        }
                        else
                        {
                            res_r = src_r;
                            res_g = src_g;
                            res_b = src_b;
                            res_a = src_a;
                        }

                        destination[destinationOffset + 4 * position] = res_r;
                        destination[destinationOffset + 4 * position + 1] = res_g;
                        destination[destinationOffset + 4 * position + 2] = res_b;
                        destination[destinationOffset + 4 * position + 3] = res_a;
                    }
                }
            }
        }

        /// <summary>
        /// RGB destination variant: the source is 4-byte RGBA and the destination is 3-byte RGB
        /// with no alpha byte. Source indices step by 4 and destination indices by 3, while the
        /// mask steps by 1.
        /// </summary>
        internal override void ExitTreeNode(
            byte[] destination,
            int destinationOffset,
            int count,
            byte[] source,
            int sourceOffset,
            byte[] mask,
            int maskOffset)
        {
            // With no stored alpha the destination counts as opaque. This makes inv_dst_a 0, so
            // the Sc*(1-Da) term drops out. The destination bytes can also skip premultiplying,
            // since at alpha 255 that step returns them unchanged, e.g. (100 * 255 + 255) >> 8 =
            // 100.
            byte dst_a = 0xFF;

            for (int position = 0; position < count; position++)
            {
                if (mask[maskOffset + position] != 0)
                {
                    byte src_r = source[sourceOffset + 4 * position];
                    byte src_g = source[sourceOffset + 4 * position + 1];
                    byte src_b = source[sourceOffset + 4 * position + 2];
                    byte src_a = source[sourceOffset + 4 * position + 3];

                    if (mask[maskOffset + position] < 0xFF)
                    {
                        src_a = (byte)((src_a * mask[maskOffset + position] + 0xFF) >> 8);
                    }

                    if (src_a != 0)
                    {
                        byte pre_src_r = (byte)((src_r * src_a + 0xFF) >> 8);
                        byte pre_src_g = (byte)((src_g * src_a + 0xFF) >> 8);
                        byte pre_src_b = (byte)((src_b * src_a + 0xFF) >> 8);

                        byte dst_r = destination[destinationOffset + 3 * position];
                        byte dst_g = destination[destinationOffset + 3 * position + 1];
                        byte dst_b = destination[destinationOffset + 3 * position + 2];

                        byte inv_src_a = (byte)(0xFF - src_a);
                        byte inv_dst_a = (byte)(0xFF - dst_a);

                        // Reduced to Sc*Dc + Dc*(1-Sa): an opaque source of 128 over destination
                        // 200 gives (25600 + 255) >> 8 = 100.
                        byte res_r = (byte)((pre_src_r * dst_r + pre_src_r * inv_dst_a + dst_r * inv_src_a + 0xFF) >> 8);
                        byte res_g = (byte)((pre_src_g * dst_g + pre_src_g * inv_dst_a + dst_g * inv_src_a + 0xFF) >> 8);
                        byte res_b = (byte)((pre_src_b * dst_b + pre_src_b * inv_dst_a + dst_b * inv_src_a + 0xFF) >> 8);

                        // Only three bytes per pixel are written. There is no alpha byte to hold a
                        // result, and the union with an opaque destination would be 255 for any
                        // source alpha.
                        destination[destinationOffset + 3 * position] = res_r;
                        destination[destinationOffset + 3 * position + 1] = res_g;
                        destination[destinationOffset + 3 * position + 2] = res_b;
                    }
                }
            }
        }

        /// <summary>
        /// Constant ARGB colour over the 3-byte RGB destination, with the same opaque-destination
        /// reduction as the array form.
        /// </summary>
        internal override void ExitTreeNode(
            byte[] destination,
            int destinationOffset,
            int count,
            int color,
            byte[] mask,
            int maskOffset)
        {
            byte dst_a = 0xFF;

            // RGB is taken from the packed colour once; alpha is reloaded per pixel inside the
            // loop because masking overwrites it.
            byte src_r = (byte)((color >> 16) & 0xFF);
            byte src_g = (byte)((color >> 8) & 0xFF);
            byte src_b = (byte)(color & 0xFF);

            for (int position = 0; position < count; position++)
            {
                if (mask[maskOffset + position] != 0)
                {
                    byte src_a = (byte)((color >> 24) & 0xFF);

                    if (mask[maskOffset + position] < 0xFF)
                    {
                        src_a = (byte)((src_a * mask[maskOffset + position] + 0xFF) >> 8);
                    }

                    if (src_a != 0)
                    {
                        byte pre_src_r = (byte)((src_r * src_a + 0xFF) >> 8);
                        byte pre_src_g = (byte)((src_g * src_a + 0xFF) >> 8);
                        byte pre_src_b = (byte)((src_b * src_a + 0xFF) >> 8);

                        byte dst_r = destination[destinationOffset + 3 * position];
                        byte dst_g = destination[destinationOffset + 3 * position + 1];
                        byte dst_b = destination[destinationOffset + 3 * position + 2];

                        byte inv_src_a = (byte)(0xFF - src_a);
                        byte inv_dst_a = (byte)(0xFF - dst_a);

                        // Same reduced sum. A half-alpha white colour, premultiplied to (32640 +
                        // 255) >> 8 = 128, over destination 200 gives (25600 + 200 * 127 + 255) >>
                        // 8 = 200, since multiplying by white changes nothing.
                        byte res_r = (byte)((pre_src_r * dst_r + pre_src_r * inv_dst_a + dst_r * inv_src_a + 0xFF) >> 8);
                        byte res_g = (byte)((pre_src_g * dst_g + pre_src_g * inv_dst_a + dst_g * inv_src_a + 0xFF) >> 8);
                        byte res_b = (byte)((pre_src_b * dst_b + pre_src_b * inv_dst_a + dst_b * inv_src_a + 0xFF) >> 8);

                        destination[destinationOffset + 3 * position] = res_r;
                        destination[destinationOffset + 3 * position + 1] = res_g;
                        destination[destinationOffset + 3 * position + 2] = res_b;
                    }
                }
            }
        }

        /// <summary>
        /// Gray destination variant: the source is 2 bytes per pixel, gray then alpha, and the
        /// destination is 1 gray byte per pixel treated as opaque. The source index steps by 2 and
        /// the destination and mask indices by 1.
        /// </summary>
        internal override void EditDockingPane(
            byte[] destination,
            int destinationOffset,
            int count,
            byte[] source,
            int sourceOffset,
            byte[] mask,
            int maskOffset)
        {
            // As in the RGB variant, a fixed opaque destination alpha zeroes inv_dst_a and lets
            // the destination gray enter the sum unpremultiplied.
            byte dst_a = 0xFF;

            for (int position = 0; position < count; position++)
            {
                if (mask[maskOffset + position] != 0)
                {
                    byte src_gray = source[sourceOffset + 2 * position];
                    byte src_a = source[sourceOffset + 2 * position + 1];

                    if (mask[maskOffset + position] < 0xFF)
                    {
                        src_a = (byte)((src_a * mask[maskOffset + position] + 0xFF) >> 8);
                    }

                    if (src_a != 0)
                    {
                        byte pre_src_gray = (byte)((src_gray * src_a + 0xFF) >> 8);

                        byte dst_gray = destination[destinationOffset + position];

                        byte inv_src_a = (byte)(0xFF - src_a);
                        byte inv_dst_a = (byte)(0xFF - dst_a);

                        // Example: gray 100 at alpha 255 premultiplies to (25500 + 255) >> 8 =
                        // 100, and over destination 200 gives (20000 + 255) >> 8 = 79.
                        byte res_gray = (byte)((pre_src_gray * dst_gray + pre_src_gray * inv_dst_a + dst_gray * inv_src_a + 0xFF) >> 8);

                        destination[destinationOffset + position] = res_gray;
                    }
                }
            }
        }

        /// <summary>
        /// Constant-colour gray form: the int carries gray in bits 0..7 and alpha in bits 8..15,
        /// not an ARGB layout.
        /// </summary>
        internal override void EditDockingPane(
            byte[] destination,
            int destinationOffset,
            int count,
            int color,
            byte[] mask,
            int maskOffset)
        {
            byte dst_a = 0xFF;

            byte src_gray = (byte)(color & 0xFF);

            for (int position = 0; position < count; position++)
            {
                if (mask[maskOffset + position] != 0)
                {
                    // Reloaded per pixel because the mask step below overwrites src_a.
                    byte src_a = (byte)((color >> 8) & 0xFF);

                    if (mask[maskOffset + position] < 0xFF)
                    {
                        src_a = (byte)((src_a * mask[maskOffset + position] + 0xFF) >> 8);
                    }

                    if (src_a != 0)
                    {
                        byte pre_src_gray = (byte)((src_gray * src_a + 0xFF) >> 8);

                        byte dst_gray = destination[destinationOffset + position];

                        byte inv_src_a = (byte)(0xFF - src_a);
                        byte inv_dst_a = (byte)(0xFF - dst_a);

                        byte res_gray = (byte)((pre_src_gray * dst_gray + pre_src_gray * inv_dst_a + dst_gray * inv_src_a + 0xFF) >> 8);

                        destination[destinationOffset + position] = res_gray;
                    }
                }
            }
        }

        /// <summary>
        /// Gray-alpha destination variant: source and destination both use 2 bytes per pixel, gray
        /// then alpha, so both indices step by 2 while the mask steps by 1. Both arrays need offset
        /// + 2 * count bytes.
        /// </summary>
        internal override void ReplaceVector(
            byte[] destination,
            int destinationOffset,
            int count,
            byte[] source,
            int sourceOffset,
            byte[] mask,
            int maskOffset)
        {
            for (int position = 0; position < count; position++)
            {
                if (mask[maskOffset + position] != 0)
                {
                    byte src_gray = source[sourceOffset + 2 * position];
                    byte src_a = source[sourceOffset + 2 * position + 1];

                    if (mask[maskOffset + position] < 0xFF)
                    {
                        src_a = (byte)((src_a * mask[maskOffset + position] + 0xFF) >> 8);
                    }

                    if (src_a != 0)
                    {
                        byte pre_src_gray = (byte)((src_gray * src_a + 0xFF) >> 8);

                        // Here the destination alpha is read from the pixel instead of being fixed
                        // at 0xFF. dst_gray enters the sum as read, without a premultiply step and
                        // without a separate branch for a zero dst_a.
                        byte dst_gray = destination[destinationOffset + 2 * position];
                        byte dst_a = destination[destinationOffset + 2 * position + 1];

                        byte inv_src_a = (byte)(0xFF - src_a);
                        byte inv_dst_a = (byte)(0xFF - dst_a);

                        byte res_gray = (byte)((pre_src_gray * dst_gray + pre_src_gray * inv_dst_a + dst_gray * inv_src_a + 0xFF) >> 8);
                        // Alpha is combined with the same union as the ARGB forms and is stored
                        // next to the gray byte.
                        byte res_a = (byte)(src_a + dst_a - ((src_a * dst_a + 0xFF) >> 8));

                        destination[destinationOffset + 2 * position] = res_gray;
                        destination[destinationOffset + 2 * position + 1] = res_a;
                    }
                }
            }
        }

        /// <summary>
        /// Constant-colour form for the gray-alpha destination, using the gray-in-bits-0..7,
        /// alpha-in-bits-8..15 packing.
        /// </summary>
        internal override void ReplaceVector(
            byte[] destination,
            int destinationOffset,
            int count,
            int color,
            byte[] mask,
            int maskOffset)
        {
            byte src_gray = (byte)(color & 0xFF);

            for (int position = 0; position < count; position++)
            {
                if (mask[maskOffset + position] != 0)
                {
                    // Reloaded per pixel since masking overwrites it; the gray byte was read once
                    // above the loop.
                    byte src_a = (byte)((color >> 8) & 0xFF);

                    if (mask[maskOffset + position] < 0xFF)
                    {
                        src_a = (byte)((src_a * mask[maskOffset + position] + 0xFF) >> 8);
                    }

                    if (src_a != 0)
                    {
                        byte pre_src_gray = (byte)((src_gray * src_a + 0xFF) >> 8);

                        byte dst_gray = destination[destinationOffset + 2 * position];
                        byte dst_a = destination[destinationOffset + 2 * position + 1];

                        byte inv_src_a = (byte)(0xFF - src_a);
                        byte inv_dst_a = (byte)(0xFF - dst_a);

                        byte res_gray = (byte)((pre_src_gray * dst_gray + pre_src_gray * inv_dst_a + dst_gray * inv_src_a + 0xFF) >> 8);
                        byte res_a = (byte)(src_a + dst_a - ((src_a * dst_a + 0xFF) >> 8));

                        destination[destinationOffset + 2 * position] = res_gray;
                        destination[destinationOffset + 2 * position + 1] = res_a;
                    }
                }
            }
        }
    }
}
