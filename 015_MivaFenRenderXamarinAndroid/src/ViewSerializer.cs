/*
 * Blends a masked source span onto a destination span in place with an overlay rule. It handles
 * packed ARGB ints, RGBA bytes, RGB bytes and gray bytes, each fed by a per-pixel source array or
 * one constant colour. Each colour channel chooses on its own: where twice the premultiplied
 * destination is below destination alpha it multiplies, otherwise it screens, and both halves add
 * the uncovered Sc*(1-Da) and Dc*(1-Sa) terms. Pixels with a zero mask byte, or whose source alpha
 * ends at zero, are left untouched. The ARGB and RGBA overrides mask the alpha and then
 * premultiply both sides. The RGB and gray overrides instead premultiply the source first and then
 * scale colour and alpha together by the mask, against a destination taken as opaque.
 */
namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// No fields are declared, so each override works only from its arguments and writes only into
    /// destination.
    /// </summary>
    class ViewSerializer : AddinLayout
    {
        /// <summary>
        /// Packed-int variant, one int per pixel with alpha in bits 24..31 and blue in bits 0..7.
        /// Source, destination and mask must hold offset + count entries, and a count of zero or
        /// less does nothing.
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
                if (mask[maskOffset + position] != 0)
                {
                    int sourcePixel = source[sourceOffset + position];
                    byte src_a = (byte)((sourcePixel >> 24) & 0xFF);
                    byte src_r = (byte)((sourcePixel >> 16) & 0xFF);
                    byte src_g = (byte)((sourcePixel >> 8) & 0xFF);
                    byte src_b = (byte)(sourcePixel & 0xFF);

                    // Only alpha is scaled by a partial mask; the colour channels take the mask
                    // through the premultiply that follows. Mask 128 on alpha 255 gives 128.
                    if (mask[maskOffset + position] < 0xFF)
                    {
                        src_a = (byte)((src_a * mask[maskOffset + position] + 0xFF) >> 8);
                    }

                    // Zero alpha after masking means the pixel is not written at all.
                    if (src_a != 0)
                    {
                        byte pre_src_r = (byte)((src_r * src_a + 0xFF) >> 8);
                        byte pre_src_g = (byte)((src_g * src_a + 0xFF) >> 8);
                        byte pre_src_b = (byte)((src_b * src_a + 0xFF) >> 8);

                        int destinationPixel = destination[destinationOffset + position];
                        byte dst_a = (byte)((destinationPixel >> 24) & 0xFF);
                        byte dst_r = (byte)((destinationPixel >> 16) & 0xFF);
                        byte dst_g = (byte)((destinationPixel >> 8) & 0xFF);
                        byte dst_b = (byte)(destinationPixel & 0xFF);

                        // There is no separate branch for a transparent destination. With dst_a 0
                        // every premultiplied destination value is 0, the test 2 * 0 < 0 fails,
                        // and the screen half reduces to (Sp * 255 + 0xFF) >> 8, which returns Sp.
                        // Source 200 at alpha 128 premultiplies to 100 and is stored as 100 with
                        // alpha 128.
                        byte pre_dst_r = (byte)((dst_r * dst_a + 0xFF) >> 8);
                        byte pre_dst_g = (byte)((dst_g * dst_a + 0xFF) >> 8);
                        byte pre_dst_b = (byte)((dst_b * dst_a + 0xFF) >> 8);

                        // Both inverses are 255 - alpha; they weight each side's uncovered part in
                        // either branch.
                        byte inv_dst_a = (byte)(0xFF - dst_a);
                        byte inv_src_a = (byte)(0xFF - src_a);

                        // If 2*Dc < Da, the dark half multiplies: 2*Sc*Dc plus the uncovered
                        // terms. Otherwise the light half screens, using Sc(1+Da) + Dc(1+Sa) -
                        // 2ScDc - SaDa. The comparison uses the premultiplied dst channel
                        // against dst_a. For example, Dc = 100 with Da = 255 takes the multiply
                        // branch. Only the screen branch adds the +0xFF rounding bias.
                        byte res_r = (byte)(((2 * pre_dst_r < dst_a) ?
                            2 * pre_src_r * pre_dst_r + pre_src_r * inv_dst_a + pre_dst_r * inv_src_a :
                            pre_src_r * (0xFF + dst_a) + pre_dst_r * (0xFF + src_a) - 2 * pre_dst_r * pre_src_r - dst_a * src_a + 0xFF) >> 8);
                        // Green and blue run the same test on their own channel, so within one
                        // pixel red can take the multiply half while green takes the screen half.
                        // A source of 128 over 200, both opaque, screens to 128*510 + 200*510 -
                        // 51200 - 65025 + 255 = 51310, which >> 8 gives 200, leaving the
                        // destination unchanged.
                        byte res_g = (byte)(((2 * pre_dst_g < dst_a) ?
                            2 * pre_src_g * pre_dst_g + pre_src_g * inv_dst_a + pre_dst_g * inv_src_a :
                            pre_src_g * (0xFF + dst_a) + pre_dst_g * (0xFF + src_a) - 2 * pre_dst_g * pre_src_g - dst_a * src_a + 0xFF) >> 8);
                        byte res_b = (byte)(((2 * pre_dst_b < dst_a) ?
                            2 * pre_src_b * pre_dst_b + pre_src_b * inv_dst_a + pre_dst_b * inv_src_a :
                            pre_src_b * (0xFF + dst_a) + pre_dst_b * (0xFF + src_a) - 2 * pre_dst_b * pre_src_b - dst_a * src_a + 0xFF) >> 8);
                        // Union alpha as in the other blends: src_a 255 over any dst_a gives 255 +
                        // dst_a - dst_a = 255.
                        byte res_a = (byte)(src_a + dst_a - ((src_a * dst_a + 0xFF) >> 8));

                        // Repacked as ARGB. + acts as | since the byte fields do not overlap, and
                        // an alpha of 128 or more gives a negative int with the intended bits.
                        destination[destinationOffset + position] = (res_a << 24) + (res_r << 16) + (res_g << 8) + res_b;
                    }
                }
            }
        }

        /// <summary>
        /// Constant-colour packed form: every covered pixel blends the same ARGB colour, scaled by
        /// its own mask byte.
        /// </summary>
        internal override void ExtractActivator(
            int[] destination,
            int destinationOffset,
            int count,
            int color,
            byte[] mask,
            int maskOffset)
        {
            for (int position = 0; position < count; position++)
            {
                if (mask[maskOffset + position] != 0)
                {
                    // All four bytes are unpacked inside the loop, so each pixel starts from the
                    // colour's full alpha before its mask is applied, rather than from the
                    // previous pixel's masked value.
                    byte src_a = (byte)((color >> 24) & 0xFF);
                    byte src_r = (byte)((color >> 16) & 0xFF);
                    byte src_g = (byte)((color >> 8) & 0xFF);
                    byte src_b = (byte)(color & 0xFF);

                    if (mask[maskOffset + position] < 0xFF)
                    {
                        src_a = (byte)((src_a * mask[maskOffset + position] + 0xFF) >> 8);
                    }

                    if (src_a != 0)
                    {
                        byte pre_src_r = (byte)((src_r * src_a + 0xFF) >> 8);
                        byte pre_src_g = (byte)((src_g * src_a + 0xFF) >> 8);
                        byte pre_src_b = (byte)((src_b * src_a + 0xFF) >> 8);

                        int destinationPixel = destination[destinationOffset + position];
                        byte dst_a = (byte)((destinationPixel >> 24) & 0xFF);
                        byte dst_r = (byte)((destinationPixel >> 16) & 0xFF);
                        byte dst_g = (byte)((destinationPixel >> 8) & 0xFF);
                        byte dst_b = (byte)(destinationPixel & 0xFF);

                        byte pre_dst_r = (byte)((dst_r * dst_a + 0xFF) >> 8);
                        byte pre_dst_g = (byte)((dst_g * dst_a + 0xFF) >> 8);
                        byte pre_dst_b = (byte)((dst_b * dst_a + 0xFF) >> 8);

                        byte inv_dst_a = (byte)(0xFF - dst_a);
                        byte inv_src_a = (byte)(0xFF - src_a);

                        // Multiply half example: opaque 128 over an opaque 100 gives 2 * 128 * 100
                        // = 25600, and 25600 >> 8 = 100. A mid source thus leaves a dark
                        // destination as it was, just as it leaves a light one in the screen half.
                        byte res_r = (byte)(((2 * pre_dst_r < dst_a) ?
                            2 * pre_src_r * pre_dst_r + pre_src_r * inv_dst_a + pre_dst_r * inv_src_a :
                            pre_src_r * (0xFF + dst_a) + pre_dst_r * (0xFF + src_a) - 2 * pre_dst_r * pre_src_r - dst_a * src_a + 0xFF) >> 8);
                        byte res_g = (byte)(((2 * pre_dst_g < dst_a) ?
                            2 * pre_src_g * pre_dst_g + pre_src_g * inv_dst_a + pre_dst_g * inv_src_a :
                            pre_src_g * (0xFF + dst_a) + pre_dst_g * (0xFF + src_a) - 2 * pre_dst_g * pre_src_g - dst_a * src_a + 0xFF) >> 8);
                        byte res_b = (byte)(((2 * pre_dst_b < dst_a) ?
                            2 * pre_src_b * pre_dst_b + pre_src_b * inv_dst_a + pre_dst_b * inv_src_a :
                            pre_src_b * (0xFF + dst_a) + pre_dst_b * (0xFF + src_a) - 2 * pre_dst_b * pre_src_b - dst_a * src_a + 0xFF) >> 8);
                        // A source of alpha 128 over a transparent destination keeps 128 + 0 - 0 =
                        // 128.
                        byte res_a = (byte)(src_a + dst_a - ((src_a * dst_a + 0xFF) >> 8));

                        destination[destinationOffset + position] = (res_a << 24) + (res_r << 16) + (res_g << 8) + res_b;
                    }
                }
            }
        }

        /// <summary>
        /// RGBA byte variant: 4 bytes per pixel in R, G, B, A order at offset + 4 * position for
        /// both arrays, with the mask stepping one byte per pixel.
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

                    if (mask[maskOffset + position] < 0xFF)
                    {
                        src_a = (byte)((src_a * mask[maskOffset + position] + 0xFF) >> 8);
                    }

                    if (src_a != 0)
                    {
                        byte pre_src_r = (byte)((src_r * src_a + 0xFF) >> 8);
                        byte pre_src_g = (byte)((src_g * src_a + 0xFF) >> 8);
                        byte pre_src_b = (byte)((src_b * src_a + 0xFF) >> 8);

                        // Destination bytes are read in the same R, G, B, A order, then
                        // premultiplied by their own alpha below.
                        byte dst_r = destination[destinationOffset + 4 * position];
                        byte dst_g = destination[destinationOffset + 4 * position + 1];
                        byte dst_b = destination[destinationOffset + 4 * position + 2];
                        byte dst_a = destination[destinationOffset + 4 * position + 3];

                        // A transparent destination zeroes all three premultiplied values and so
                        // falls into the screen half, as in the packed form.
                        byte pre_dst_r = (byte)((dst_r * dst_a + 0xFF) >> 8);
                        byte pre_dst_g = (byte)((dst_g * dst_a + 0xFF) >> 8);
                        byte pre_dst_b = (byte)((dst_b * dst_a + 0xFF) >> 8);

                        byte inv_dst_a = (byte)(0xFF - dst_a);
                        byte inv_src_a = (byte)(0xFF - src_a);

                        // Same per-channel overlay as the packed form; only the indexing differs.
                        byte res_r = (byte)(((2 * pre_dst_r < dst_a) ?
                            2 * pre_src_r * pre_dst_r + pre_src_r * inv_dst_a + pre_dst_r * inv_src_a :
                            pre_src_r * (0xFF + dst_a) + pre_dst_r * (0xFF + src_a) - 2 * pre_dst_r * pre_src_r - dst_a * src_a + 0xFF) >> 8);
                        byte res_g = (byte)(((2 * pre_dst_g < dst_a) ?
                            2 * pre_src_g * pre_dst_g + pre_src_g * inv_dst_a + pre_dst_g * inv_src_a :
                            pre_src_g * (0xFF + dst_a) + pre_dst_g * (0xFF + src_a) - 2 * pre_dst_g * pre_src_g - dst_a * src_a + 0xFF) >> 8);
                        byte res_b = (byte)(((2 * pre_dst_b < dst_a) ?
                            2 * pre_src_b * pre_dst_b + pre_src_b * inv_dst_a + pre_dst_b * inv_src_a :
                            pre_src_b * (0xFF + dst_a) + pre_dst_b * (0xFF + src_a) - 2 * pre_dst_b * pre_src_b - dst_a * src_a + 0xFF) >> 8);
                        byte res_a = (byte)(src_a + dst_a - ((src_a * dst_a + 0xFF) >> 8));

                        // Results return to the same four bytes, so the RGBA layout is kept.
                        destination[destinationOffset + 4 * position] = res_r;
                        destination[destinationOffset + 4 * position + 1] = res_g;
                        destination[destinationOffset + 4 * position + 2] = res_b;
                        destination[destinationOffset + 4 * position + 3] = res_a;
                    }
                }
            }
        }

        /// <summary>
        /// Constant colour over RGBA bytes: the colour arrives as packed ARGB while the destination
        /// is R, G, B, A in memory.
        /// </summary>
        internal override void ExtractActivator(
            byte[] destination,
            int destinationOffset,
            int count,
            int color,
            byte[] mask,
            int maskOffset)
        {
            for (int position = 0; position < count; position++)
            {
                if (mask[maskOffset + position] != 0)
                {
                    // Unpacked per pixel so that each pixel's mask starts from the colour's own
                    // alpha.
                    byte src_a = (byte)((color >> 24) & 0xFF);
                    byte src_r = (byte)((color >> 16) & 0xFF);
                    byte src_g = (byte)((color >> 8) & 0xFF);
                    byte src_b = (byte)(color & 0xFF);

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

                        byte pre_dst_r = (byte)((dst_r * dst_a + 0xFF) >> 8);
                        byte pre_dst_g = (byte)((dst_g * dst_a + 0xFF) >> 8);
                        byte pre_dst_b = (byte)((dst_b * dst_a + 0xFF) >> 8);

                        byte inv_dst_a = (byte)(0xFF - dst_a);
                        byte inv_src_a = (byte)(0xFF - src_a);

                        byte res_r = (byte)(((2 * pre_dst_r < dst_a) ?
                            2 * pre_src_r * pre_dst_r + pre_src_r * inv_dst_a + pre_dst_r * inv_src_a :
                            pre_src_r * (0xFF + dst_a) + pre_dst_r * (0xFF + src_a) - 2 * pre_dst_r * pre_src_r - dst_a * src_a + 0xFF) >> 8);
                        byte res_g = (byte)(((2 * pre_dst_g < dst_a) ?
                            2 * pre_src_g * pre_dst_g + pre_src_g * inv_dst_a + pre_dst_g * inv_src_a :
                            pre_src_g * (0xFF + dst_a) + pre_dst_g * (0xFF + src_a) - 2 * pre_dst_g * pre_src_g - dst_a * src_a + 0xFF) >> 8);
                        byte res_b = (byte)(((2 * pre_dst_b < dst_a) ?
                            2 * pre_src_b * pre_dst_b + pre_src_b * inv_dst_a + pre_dst_b * inv_src_a :
                            pre_src_b * (0xFF + dst_a) + pre_dst_b * (0xFF + src_a) - 2 * pre_dst_b * pre_src_b - dst_a * src_a + 0xFF) >> 8);
                        byte res_a = (byte)(src_a + dst_a - ((src_a * dst_a + 0xFF) >> 8));

                        destination[destinationOffset + 4 * position] = res_r;
                        destination[destinationOffset + 4 * position + 1] = res_g;
                        destination[destinationOffset + 4 * position + 2] = res_b;
                        destination[destinationOffset + 4 * position + 3] = res_a;
                    }
                }
            }
        }

        /// <summary>
        /// Overlay into an opaque 3-byte RGB destination. The source colour is premultiplied by its
        /// own alpha, as in the ARGB overloads, and the mask then scales every source channel as
        /// well as the alpha, which is how the source is premultiplied by coverage.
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
            // The RGB destination has no alpha byte, so it counts as opaque and inv_dst_a is 0.
            // The branch test 2 * Dc < 255 sends destination values 0..127 to the multiply half
            // and 128..255 to the screen half.
            byte dst_a = 0xFF;

            for (int position = 0; position < count; position++)
            {
                if (mask[maskOffset + position] != 0)
                {
                    // The source steps 4 bytes per pixel, R, G, B, A; the destination steps 3
                    // bytes, R, G, B.
                    byte src_r = source[sourceOffset + 4 * position];
                    byte src_g = source[sourceOffset + 4 * position + 1];
                    byte src_b = source[sourceOffset + 4 * position + 2];
                    byte src_a = source[sourceOffset + 4 * position + 3];
                    src_r = (byte)((src_r * src_a + 0xFF) >> 8);
                    src_g = (byte)((src_g * src_a + 0xFF) >> 8);
                    src_b = (byte)((src_b * src_a + 0xFF) >> 8);

                    // A partial mask scales the already premultiplied channels together with
                    // alpha, e.g. premultiplied red 200 with mask 128 becomes (25600 + 255) >> 8 =
                    // 100.
                    if (mask[maskOffset + position] < 0xFF)
                    {
                        src_r = (byte)((src_r * mask[maskOffset + position] + 0xFF) >> 8);
                        src_g = (byte)((src_g * mask[maskOffset + position] + 0xFF) >> 8);
                        src_b = (byte)((src_b * mask[maskOffset + position] + 0xFF) >> 8);
                        src_a = (byte)((src_a * mask[maskOffset + position] + 0xFF) >> 8);
                    }

                    // Zero alpha after masking skips the pixel, so the destination bytes are not
                    // read.
                    if (src_a != 0)
                    {
                        byte dst_r = destination[destinationOffset + 3 * position];
                        byte dst_g = destination[destinationOffset + 3 * position + 1];
                        byte dst_b = destination[destinationOffset + 3 * position + 2];

                        byte inv_dst_a = (byte)(0xFF - dst_a);
                        byte inv_src_a = (byte)(0xFF - src_a);

                        // both_a is Sa * Da, which with Da fixed at 255 equals 255 * Sa.
                        int both_a = src_a * dst_a;

                        // The screen half here is Sa*Da - 2*(Da-Dc)*(Sa-Sc) plus the uncovered
                        // terms, algebraically equal to the screen expression in the ARGB
                        // overloads. An opaque source of 128 over 200 gives 65025 - 2 * 55 * 127 +
                        // 255 = 51310, and 51310 >> 8 = 200.
                        byte res_r = (byte)(((2 * dst_r < dst_a) ?
                            2 * src_r * dst_r + src_r * inv_dst_a + dst_r * inv_src_a :
                            both_a - 2 * (dst_a - dst_r) * (src_a - src_r) + src_r * inv_dst_a + dst_r * inv_src_a + 0xFF) >> 8);
                        // Green and blue choose their half independently, just as red does.
                        byte res_g = (byte)(((2 * dst_g < dst_a) ?
                            2 * src_g * dst_g + src_g * inv_dst_a + dst_g * inv_src_a :
                            both_a - 2 * (dst_a - dst_g) * (src_a - src_g) + src_g * inv_dst_a + dst_g * inv_src_a + 0xFF) >> 8);
                        byte res_b = (byte)(((2 * dst_b < dst_a) ?
                            2 * src_b * dst_b + src_b * inv_dst_a + dst_b * inv_src_a :
                            both_a - 2 * (dst_a - dst_b) * (src_a - src_b) + src_b * inv_dst_a + dst_b * inv_src_a + 0xFF) >> 8);

                        // Only the three colour bytes are written. With an opaque destination the
                        // union alpha would be 255 for any source alpha, and there is no byte to
                        // hold it.
                        destination[destinationOffset + 3 * position] = res_r;
                        destination[destinationOffset + 3 * position + 1] = res_g;
                        destination[destinationOffset + 3 * position + 2] = res_b;
                    }
                }
            }
        }

        /// <summary>
        /// Overlay of a constant ARGB colour into an opaque RGB destination. The colour is
        /// premultiplied by its alpha, and the mask scales the colour channels as well as the alpha.
        /// </summary>
        internal override void ExitTreeNode(
            byte[] destination,
            int destinationOffset,
            int count,
            int color,
            byte[] mask,
            int maskOffset)
        {
            // Same opaque-destination setup as the array form, so inv_dst_a is 0 throughout.
            byte dst_a = 0xFF;

            for (int position = 0; position < count; position++)
            {
                if (mask[maskOffset + position] != 0)
                {
                    // Unpacked on every pixel because premultiplying and masking below overwrite
                    // src_r, src_g, src_b and src_a.
                    byte src_a = (byte)((color >> 24) & 0xFF);
                    byte src_r = (byte)((color >> 16) & 0xFF);
                    byte src_g = (byte)((color >> 8) & 0xFF);
                    byte src_b = (byte)(color & 0xFF);
                    // Premultiplying before masking means a colour with alpha 128 and red 255
                    // holds red (32640 + 255) >> 8 = 128 before any mask is applied.
                    src_r = (byte)((src_r * src_a + 0xFF) >> 8);
                    src_g = (byte)((src_g * src_a + 0xFF) >> 8);
                    src_b = (byte)((src_b * src_a + 0xFF) >> 8);

                    if (mask[maskOffset + position] < 0xFF)
                    {
                        src_r = (byte)((src_r * mask[maskOffset + position] + 0xFF) >> 8);
                        src_g = (byte)((src_g * mask[maskOffset + position] + 0xFF) >> 8);
                        src_b = (byte)((src_b * mask[maskOffset + position] + 0xFF) >> 8);
                        src_a = (byte)((src_a * mask[maskOffset + position] + 0xFF) >> 8);
                    }

                    // Skipped when masked alpha reaches zero, as in the other overrides.
                    if (src_a != 0)
                    {
                        byte dst_r = destination[destinationOffset + 3 * position];
                        byte dst_g = destination[destinationOffset + 3 * position + 1];
                        byte dst_b = destination[destinationOffset + 3 * position + 2];

                        byte inv_dst_a = (byte)(0xFF - dst_a);
                        byte inv_src_a = (byte)(0xFF - src_a);

                        int both_a = src_a * dst_a;

                        // Example in the multiply half: opaque white 255 over destination 60 gives
                        // 2 * 255 * 60 = 30600, and 30600 >> 8 = 119, close to twice 60.
                        byte res_r = (byte)(((2 * dst_r < dst_a) ?
                            2 * src_r * dst_r + src_r * inv_dst_a + dst_r * inv_src_a :
                            both_a - 2 * (dst_a - dst_r) * (src_a - src_r) + src_r * inv_dst_a + dst_r * inv_src_a + 0xFF) >> 8);
                        byte res_g = (byte)(((2 * dst_g < dst_a) ?
                            2 * src_g * dst_g + src_g * inv_dst_a + dst_g * inv_src_a :
                            both_a - 2 * (dst_a - dst_g) * (src_a - src_g) + src_g * inv_dst_a + dst_g * inv_src_a + 0xFF) >> 8);
                        byte res_b = (byte)(((2 * dst_b < dst_a) ?
                            2 * src_b * dst_b + src_b * inv_dst_a + dst_b * inv_src_a :
                            both_a - 2 * (dst_a - dst_b) * (src_a - src_b) + src_b * inv_dst_a + dst_b * inv_src_a + 0xFF) >> 8);

                        destination[destinationOffset + 3 * position] = res_r;
                        destination[destinationOffset + 3 * position + 1] = res_g;
                        destination[destinationOffset + 3 * position + 2] = res_b;
                    }
                }
            }
        }

        /// <summary>
        /// Overlay into a 1-byte opaque gray destination from a 2-byte gray-alpha source. The gray
        /// is premultiplied by its alpha, and a partial mask scales both the gray and the alpha.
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
            // A gray destination byte counts as opaque, so inv_dst_a is 0 and the branch test puts
            // gray 0..127 in the multiply half.
            byte dst_a = 0xFF;

            for (int position = 0; position < count; position++)
            {
                if (mask[maskOffset + position] != 0)
                {
                    // The source steps 2 bytes per pixel, gray then alpha; the destination and
                    // mask step 1 byte.
                    byte src_gray = source[sourceOffset + 2 * position];
                    byte src_a = source[sourceOffset + 2 * position + 1];
                    // For gray 200 at alpha 128 this gives (25600 + 255) >> 8 = 100.
                    src_gray = (byte)((src_gray * src_a + 0xFF) >> 8);

                    if (mask[maskOffset + position] < 0xFF)
                    {
                        src_gray = (byte)((src_gray * mask[maskOffset + position] + 0xFF) >> 8);
                        src_a = (byte)((src_a * mask[maskOffset + position] + 0xFF) >> 8);
                    }

                    if (src_a != 0)
                    {
                        byte dst_gray = destination[destinationOffset + position];

                        byte inv_dst_a = (byte)(0xFF - dst_a);
                        byte inv_src_a = (byte)(0xFF - src_a);

                        // With Da at 255, both_a is 255 * Sa, so an opaque source makes it 65025.
                        int both_a = src_a * dst_a;

                        // Screen half example: opaque gray 255 over destination 200 gives 65025 -
                        // 2 * 55 * 0 + 255 = 65280, and 65280 >> 8 = 255, so white stays white.
                        byte res_gray = (byte)(((2 * dst_gray < dst_a) ?
                            2 * src_gray * dst_gray + src_gray * inv_dst_a + dst_gray * inv_src_a :
                            both_a - 2 * (dst_a - dst_gray) * (src_a - src_gray) + src_gray * inv_dst_a + dst_gray * inv_src_a + 0xFF) >> 8);

                        destination[destinationOffset + position] = res_gray;
                    }
                }
            }
        }

        /// <summary>
        /// Constant-colour gray form: the int holds gray in bits 0..7 and alpha in bits 8..15.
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

            for (int position = 0; position < count; position++)
            {
                if (mask[maskOffset + position] != 0)
                {
                    // Both bytes are read per pixel because premultiplying and masking overwrite
                    // src_gray and src_a.
                    byte src_a = (byte)((color >> 8) & 0xFF);
                    byte src_gray = (byte)(color & 0xFF);
                    src_gray = (byte)((src_gray * src_a + 0xFF) >> 8);

                    if (mask[maskOffset + position] < 0xFF)
                    {
                        src_gray = (byte)((src_gray * mask[maskOffset + position] + 0xFF) >> 8);
                        src_a = (byte)((src_a * mask[maskOffset + position] + 0xFF) >> 8);
                    }

                    // Nothing is written once the masked alpha is zero.
                    if (src_a != 0)
                    {
                        byte dst_gray = destination[destinationOffset + position];

                        byte inv_dst_a = (byte)(0xFF - dst_a);
                        byte inv_src_a = (byte)(0xFF - src_a);

                        int both_a = src_a * dst_a;

                        // Gray 128 at alpha 255 over destination 100 lands in the multiply half: 2
                        // * 128 * 100 = 25600, and 25600 >> 8 = 100, leaving the destination as it
                        // was.
                        byte res_gray = (byte)(((2 * dst_gray < dst_a) ?
                            2 * src_gray * dst_gray + src_gray * inv_dst_a + dst_gray * inv_src_a :
                            both_a - 2 * (dst_a - dst_gray) * (src_a - src_gray) + src_gray * inv_dst_a + dst_gray * inv_src_a + 0xFF) >> 8);

                        destination[destinationOffset + position] = res_gray;
                    }
                }
            }
        }
    }
}
