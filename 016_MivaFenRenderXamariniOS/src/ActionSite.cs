/*
 * Blends source pixels into a destination buffer in place, using a dodge formula that brightens
 * each destination channel according to the matching source channel and the alphas of both layers.
 * Each blending method walks count pixels. It skips pixels whose one-byte mask entry is zero,
 * scales the source alpha by partial mask values, and skips again if the scaled alpha is zero.
 * Four-channel destinations (packed ARGB ints or BGRA byte runs) also merge their alpha.
 * Three-byte BGR and one-byte single-channel destinations are treated as opaque and keep no alpha.
 * Every destination format has one overload that reads a source array per pixel and one that
 * applies a single color, and no state is kept between calls.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Stateless override of ConnectionTable. The same per-channel formula is repeated in all eight
    /// blending overloads, so any change to the blend must be copied to each of them to keep the
    /// formats consistent.
    /// </summary>
    internal class ActionSite : ConnectionTable
    {
        public ActionSite() { }

        #region QuoteProcess
        /// <summary>
        /// Packed-int overload: each source and destination element is one pixel with alpha in bits
        /// 24-31, red 16-23, green 8-15 and blue 0-7, and element i pairs with mask byte i. Each
        /// array must hold count entries past its offset, or the array access throws.
        /// </summary>
        internal override void QuoteProcess(int[] destination, int destOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte sr, sg, sb; // Source red, green, blue channels
            byte da, dr, dg, db; // Destination alpha, red, green, blue channels
            byte trueSA;         // Used to calculate the source alpha using the mask alpha

            int t_red, t_red_dst, t_red_src;
            int t_grn, t_grn_dst, t_grn_src;
            int t_blu, t_blu_dst, t_blu_src;

            int t_coverage;

            byte invSAlpha, invDAlpha;

            int i;

            // i counts pixels, so the same index addresses the source, destination and mask
            // elements.
            for (i = 0; i < count; i++)
            {
                // Combine the alpha mask with the source image alpha
                if (mask[maskOffset + i] != 0)
                {
                    // Only the alpha is rescaled by the mask below; the color channels are used
                    // exactly as stored in the source pixel.
                    trueSA = (byte)(source[sourceOffset + i] >> 24 & 0xff);
                    sr = (byte)((source[sourceOffset + i] >> 16) & 0xff);
                    sg = (byte)((source[sourceOffset + i] >> 8) & 0xff);
                    sb = (byte)((source[sourceOffset + i]) & 0xff);

                    // (a*m + 255) >> 8 approximates a*m/255 in integers. For example, alpha 200
                    // and mask 100 give (20000 + 255) >> 8 = 79. A mask of 255 would give back a
                    // unchanged for every byte a, since (a*255 + 255) >> 8 equals a, so that case
                    // can skip the multiply.
                    if (mask[maskOffset + i] < 255)
                    {
                        trueSA = (byte)((trueSA * (mask[maskOffset + i])) + 0xFF >> 8);
                    }

                    // A zero alpha leaves the pixel untouched. This test also keeps the later (sr
                    // << 8) / trueSA from dividing by zero.
                    if (trueSA != 0)
                    {
                        // The destination is read only when a blend happens, so pixels skipped
                        // above keep their exact bits.
                        da = (byte)((destination[destOffset + i] >> 24) & 0xff);
                        dr = (byte)((destination[destOffset + i] >> 16) & 0xff);
                        dg = (byte)((destination[destOffset + i] >> 8) & 0xff);
                        db = (byte)((destination[destOffset + i]) & 0xff);

                        // These 255-scale complements weight the parts of each color that lie
                        // outside the other layer's coverage.
                        invDAlpha = (byte)(0xFF - da);
                        invSAlpha = (byte)(0xFF - trueSA);

                        // These products use the original destination channels, taken before dr,
                        // dg and db are overwritten. The else branches still need dr*sa after dr
                        // has been replaced, which is why it is captured here first.
                        t_red_src = (int)(dr * trueSA);
                        t_red_dst = (int)(dr * invSAlpha);

                        t_grn_src = (int)(dg * trueSA);
                        t_grn_dst = (int)(dg * invSAlpha);

                        t_blu_src = (int)(db * trueSA);
                        t_blu_dst = (int)(db * invSAlpha);


                        // Every product lies in 0..65025, the 255-squared scale. t_coverage is the
                        // overlap of the two alphas and is shared by all three channels, because
                        // it depends only on alpha.
                        t_red = (int)(sr * da);
                        t_coverage = (int)(trueSA * da);

                        // Saturation test sr*da + dr*sa >= sa*da. When it holds, the overlap area
                        // contributes full coverage and only the non-overlapping terms are added.
                        // Example with da 255, sa 128, dr 100, sr 128: 32640 + 12800 >= 32640,
                        // giving (32640 + 0 + 12700 + 255) >> 8 = 178.
                        if (t_red + t_red_src >= t_coverage)
                        {
                            // Addition binds tighter than shift, so the + 0xFF and >> 8 apply to
                            // the whole sum and bring the 255-squared scale back to a byte with
                            // rounding up.
                            dr = (byte)(t_coverage + sr * invDAlpha + t_red_dst + 0xFF >> 8);
                        }
                        else
                        {
                            // Non-saturated case: (sr << 8) / trueSA is the source channel
                            // relative to its alpha on a 256 scale. Dividing dr*sa by 255 minus
                            // that ratio brightens more as the ratio grows. Example with da 255,
                            // sa 128, dr 100, sr 64: 16384/128 = 128, 12800/127 = 100 by integer
                            // division, plus (12700 + 255) >> 8 = 50, so red goes from 100 to 150.
                            dr = (byte)((t_red_src / (0xFF - ((sr << 8) / trueSA)))
                                        +
                                        ((sr * invDAlpha + t_red_dst) + 0xFF >> 8));

                        }

                        // Green repeats the red test with its own products and the shared
                        // t_coverage.
                        t_grn = (int)(sg * da);

                        if (t_grn + t_grn_src >= t_coverage)
                        {
                            dg = (byte)(t_coverage + sg * invDAlpha + t_grn_dst + 0xFF >> 8);
                        }
                        else
                        {
                            dg = (byte)((t_grn_src / (0xFF - ((sg << 8) / trueSA)))
                                        +
                                        ((sg * invDAlpha + t_grn_dst) + 0xFF >> 8));

                        }

                        // Blue follows the same two-branch rule; each channel's branch is chosen
                        // independently, so the channels can take different branches.
                        t_blu = (int)(sb * da);

                        if (t_blu + t_blu_src >= t_coverage)
                        {
                            db = (byte)(t_coverage + sb * invDAlpha + t_blu_dst + 0xFF >> 8);
                        }
                        else
                        {
                            db = (byte)((t_blu_src / (0xFF - ((sb << 8) / trueSA)))
                                        +
                                        ((sb * invDAlpha + t_blu_dst) + 0xFF >> 8));

                        }

                        // Alpha is merged only after all three channels, because each channel
                        // formula needs the old da. This is a + b - a*b on the byte scale; for
                        // example, 128 and 128 give 256 - ((16384 + 255) >> 8) = 256 - 64 = 192.
                        da = (byte)(trueSA + da - (trueSA * da + 0xFF >> 8));

                        // Repacks the pixel in the same ARGB layout it was read from. da << 24
                        // sets the sign bit when da is 128 or more, so such pixels are stored as
                        // negative ints.
                        destination[destOffset + i] = (da << 24) + (dr << 16) + (dg << 8) + db;
                    }
                }
            }
        }

        /// <summary>
        /// Single-color overload for packed ints: color is split with the same ARGB layout as the
        /// pixels. Only the mask and the destination vary the result across the run.
        /// </summary>
        internal override void QuoteProcess(int[] destination, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte sr, sg, sb; // Source red, green, blue channels
            byte da, dr, dg, db; // Destination alpha, red, green, blue channels
            byte trueSA;         // Used to calculate the source alpha using the mask alpha

            int t_red, t_red_dst, t_red_src;
            int t_grn, t_grn_dst, t_grn_src;
            int t_blu, t_blu_dst, t_blu_src;

            int t_coverage;

            byte invSAlpha, invDAlpha;

            int i;

            for (i = 0; i < count; i++)
            {
                // Combine the alpha mask with the source alpha
                if (mask[maskOffset + i] != 0)
                {
                    // trueSA is reloaded from color on every pixel, because the mask scaling below
                    // overwrites it for the pixel being blended.
                    trueSA = (byte)((color >> 24 & 0xff));
                    sr = (byte)((color >> 16) & 0xff);
                    sg = (byte)((color >> 8) & 0xff);
                    sb = (byte)((color) & 0xff);

                    if (mask[maskOffset + i] < 255)
                    {
                        trueSA = (byte)((trueSA * (mask[maskOffset + i])) + 0xFF >> 8);
                    }

                    // With trueSA nonzero, the divisions by trueSA in the else branches cannot
                    // divide by zero.
                    if (trueSA != 0)
                    {
                        da = (byte)((destination[destOffset + i] >> 24) & 0xff);
                        dr = (byte)((destination[destOffset + i] >> 16) & 0xff);
                        dg = (byte)((destination[destOffset + i] >> 8) & 0xff);
                        db = (byte)((destination[destOffset + i]) & 0xff);

                        invDAlpha = (byte)(0xFF - da);
                        invSAlpha = (byte)(0xFF - trueSA);

                        t_red_src = (int)(dr * trueSA);
                        t_red_dst = (int)(dr * invSAlpha);

                        t_grn_src = (int)(dg * trueSA);
                        t_grn_dst = (int)(dg * invSAlpha);

                        t_blu_src = (int)(db * trueSA);
                        t_blu_dst = (int)(db * invSAlpha);


                        t_red = (int)(sr * da);
                        // The overlap term uses the mask-scaled alpha, so a partial mask weakens
                        // the dodge as well as the coverage.
                        t_coverage = (int)(trueSA * da);

                        if (t_red + t_red_src >= t_coverage)
                        {
                            dr = (byte)(t_coverage + sr * invDAlpha + t_red_dst + 0xFF >> 8);
                        }
                        else
                        {
                            dr = (byte)((t_red_src / (0xFF - ((sr << 8) / trueSA)))
                                        +
                                        ((sr * invDAlpha + t_red_dst) + 0xFF >> 8));

                        }

                        t_grn = (int)(sg * da);

                        if (t_grn + t_grn_src >= t_coverage)
                        {
                            dg = (byte)(t_coverage + sg * invDAlpha + t_grn_dst + 0xFF >> 8);
                        }
                        else
                        {
                            dg = (byte)((t_grn_src / (0xFF - ((sg << 8) / trueSA)))
                                        +
                                        ((sg * invDAlpha + t_grn_dst) + 0xFF >> 8));

                        }

                        t_blu = (int)(sb * da);

                        if (t_blu + t_blu_src >= t_coverage)
                        {
                            db = (byte)(t_coverage + sb * invDAlpha + t_blu_dst + 0xFF >> 8);
                        }
                        else
                        {
                            db = (byte)((t_blu_src / (0xFF - ((sb << 8) / trueSA)))
                                        +
                                        ((sb * invDAlpha + t_blu_dst) + 0xFF >> 8));

                        }

                        // Same alpha merge as the array overload, applied after the channels for
                        // the same reason.
                        da = (byte)(trueSA + da - (trueSA * da + 0xFF >> 8));

                        destination[destOffset + i] = (da << 24) + (dr << 16) + (dg << 8) + db;

                    }
                }
            }
        }

        /// <summary>
        /// Byte-run overload: each pixel is four bytes in blue, green, red, alpha order at offset +
        /// i*4, in both source and destination. The mask stays at one byte per pixel, so the
        /// destination needs destOffset + count*4 bytes.
        /// </summary>
        internal override void QuoteProcess(byte[] destination, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte sa, sr, sg, sb; // Source alpha, red, green, blue channels
            byte da, dr, dg, db; // Destination alpha, red, green, blue channels


            int t_red, t_red_dst, t_red_src;
            int t_grn, t_grn_dst, t_grn_src;
            int t_blu, t_blu_dst, t_blu_src;

            int t_coverage;

            byte invSAlpha, invDAlpha;

            int i;

            for (i = 0; i < count; i++)
            {
                // Combine the alpha mask with the source image alpha
                if (mask[maskOffset + i] != 0)
                {
                    // Byte 0 of each pixel is blue and byte 3 is alpha, which is the reverse of
                    // the channel order inside the packed int.
                    sb = source[sourceOffset + i * 4];
                    sg = source[sourceOffset + i * 4 + 1];
                    sr = source[sourceOffset + i * 4 + 2];
                    sa = source[sourceOffset + i * 4 + 3];

                    if (mask[maskOffset + i] < 255)
                    {
                        sa = (byte)((sa * (mask[maskOffset + i])) + 0xFF >> 8);
                    }

                    // The nonzero check guards the (sr << 8) / sa divisions below, as in the
                    // packed overloads.
                    if (sa != 0)
                    {
                        db = destination[destOffset + i * 4];
                        dg = destination[destOffset + i * 4 + 1];
                        dr = destination[destOffset + i * 4 + 2];
                        da = destination[destOffset + i * 4 + 3];

                        invDAlpha = (byte)(0xFF - da);
                        invSAlpha = (byte)(0xFF - sa);

                        t_red_src = (int)(dr * sa);
                        t_red_dst = (int)(dr * invSAlpha);

                        t_grn_src = (int)(dg * sa);
                        t_grn_dst = (int)(dg * invSAlpha);

                        t_blu_src = (int)(db * sa);
                        t_blu_dst = (int)(db * invSAlpha);


                        // The formula is unchanged from the packed overloads; only the way
                        // channels are read and written differs.
                        t_red = (int)(sr * da);
                        t_coverage = (int)(sa * da);

                        if (t_red + t_red_src >= t_coverage)
                        {
                            dr = (byte)(t_coverage + sr * invDAlpha + t_red_dst + 0xFF >> 8);
                        }
                        else
                        {
                            dr = (byte)((t_red_src / (0xFF - ((sr << 8) / sa)))
                                        +
                                        ((sr * invDAlpha + t_red_dst) + 0xFF >> 8));

                        }

                        t_grn = (int)(sg * da);

                        if (t_grn + t_grn_src >= t_coverage)
                        {
                            dg = (byte)(t_coverage + sg * invDAlpha + t_grn_dst + 0xFF >> 8);
                        }
                        else
                        {
                            dg = (byte)((t_grn_src / (0xFF - ((sg << 8) / sa)))
                                        +
                                        ((sg * invDAlpha + t_grn_dst) + 0xFF >> 8));

                        }

                        t_blu = (int)(sb * da);

                        if (t_blu + t_blu_src >= t_coverage)
                        {
                            db = (byte)(t_coverage + sb * invDAlpha + t_blu_dst + 0xFF >> 8);
                        }
                        else
                        {
                            db = (byte)((t_blu_src / (0xFF - ((sb << 8) / sa)))
                                        +
                                        ((sb * invDAlpha + t_blu_dst) + 0xFF >> 8));

                        }

                        // Alpha merge a + b - a*b, computed after the channels because they need
                        // the old da.
                        da = (byte)(sa + da - (sa * da + 0xFF >> 8));

                        // Writes back in the same blue, green, red, alpha byte order the pixel was
                        // read in.
                        destination[destOffset + i * 4] = db;
                        destination[destOffset + i * 4 + 1] = dg;
                        destination[destOffset + i * 4 + 2] = dr;
                        destination[destOffset + i * 4 + 3] = da;
                    }
                }

            }
        }

        /// <summary>
        /// Single-color overload for four-byte BGRA runs, applying one color under the mask to
        /// every pixel.
        /// </summary>
        internal override void QuoteProcess(byte[] destination, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte sa, sr, sg, sb; // Source alpha, red, green, blue channels
            byte da, dr, dg, db; // Destination alpha, red, green, blue channels


            int t_red, t_red_dst, t_red_src;
            int t_grn, t_grn_dst, t_grn_src;
            int t_blu, t_blu_dst, t_blu_src;

            int t_coverage;

            byte invSAlpha, invDAlpha;

            int i;

            for (i = 0; i < count; i++)
            {
                // Combine the alpha mask with the source alpha
                if (mask[maskOffset + i] != 0)
                {
                    // Unlike the packed-int color overload, bits 16-23 of color feed blue and bits
                    // 0-7 feed red here, matching the color overload of CheckTextFile. Alpha is
                    // still bits 24-31.
                    sb = (byte)((color >> 16 & 0xff));
                    sg = (byte)((color >> 8 & 0xff));
                    sr = (byte)((color & 0xff));
                    sa = (byte)((color >> 24 & 0xff));

                    if (mask[maskOffset + i] < 255)
                    {
                        // The mask scaling overwrites sa, which is why sa is re-extracted from
                        // color at the top of every pixel.
                        sa = (byte)((sa * (mask[maskOffset + i])) + 0xFF >> 8);
                    }

                    if (sa != 0)
                    {
                        db = destination[destOffset + i * 4];
                        dg = destination[destOffset + i * 4 + 1];
                        dr = destination[destOffset + i * 4 + 2];
                        da = destination[destOffset + i * 4 + 3];

                        invDAlpha = (byte)(0xFF - da);
                        invSAlpha = (byte)(0xFF - sa);

                        t_red_src = (int)(dr * sa);
                        t_red_dst = (int)(dr * invSAlpha);

                        t_grn_src = (int)(dg * sa);
                        t_grn_dst = (int)(dg * invSAlpha);

                        t_blu_src = (int)(db * sa);
                        t_blu_dst = (int)(db * invSAlpha);


                        t_red = (int)(sr * da);
                        t_coverage = (int)(sa * da);

                        if (t_red + t_red_src >= t_coverage)
                        {
                            dr = (byte)(t_coverage + sr * invDAlpha + t_red_dst + 0xFF >> 8);
                        }
                        else
                        {
                            dr = (byte)((t_red_src / (0xFF - ((sr << 8) / sa)))
                                        +
                                        ((sr * invDAlpha + t_red_dst) + 0xFF >> 8));

                        }

                        t_grn = (int)(sg * da);

                        if (t_grn + t_grn_src >= t_coverage)
                        {
                            dg = (byte)(t_coverage + sg * invDAlpha + t_grn_dst + 0xFF >> 8);
                        }
                        else
                        {
                            dg = (byte)((t_grn_src / (0xFF - ((sg << 8) / sa)))
                                        +
                                        ((sg * invDAlpha + t_grn_dst) + 0xFF >> 8));

                        }

                        t_blu = (int)(sb * da);

                        if (t_blu + t_blu_src >= t_coverage)
                        {
                            db = (byte)(t_coverage + sb * invDAlpha + t_blu_dst + 0xFF >> 8);
                        }
                        else
                        {
                            db = (byte)((t_blu_src / (0xFF - ((sb << 8) / sa)))
                                        +
                                        ((sb * invDAlpha + t_blu_dst) + 0xFF >> 8));

                        }

                        // Merged alpha lands in byte 3 of the destination pixel below.
                        da = (byte)(sa + da - (sa * da + 0xFF >> 8));

                        destination[destOffset + i * 4] = db;
                        destination[destOffset + i * 4 + 1] = dg;
                        destination[destOffset + i * 4 + 2] = dr;
                        destination[destOffset + i * 4 + 3] = da;
                    }
                }

            }
        }
        #endregion

        #region CheckTextFile
        /// <summary>
        /// Opaque three-byte destination: source pixels are four bytes BGRA at i*4, destination
        /// pixels are three bytes BGR at i*3, and no alpha is stored or written.
        /// </summary>
        internal override void CheckTextFile(byte[] destination, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // The destination is treated as fully opaque. da = 255 makes invDAlpha 0, so the
            // sr*invDAlpha terms vanish and t_coverage becomes sa*255.
            byte da = 0xFF;
            byte sa, sr, sg, sb; // Source alpha, red, green, blue channels
            byte dr, dg, db; // Destination red, green, blue channels


            int t_red, t_red_dst, t_red_src;
            int t_grn, t_grn_dst, t_grn_src;
            int t_blu, t_blu_dst, t_blu_src;

            int t_coverage;

            byte invSAlpha, invDAlpha;

            int i;

            for (i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Source stride is 4 while destination stride is 3, so the two buffers advance
                    // at different rates for the same i.
                    sb = source[sourceOffset + i * 4];
                    sg = source[sourceOffset + i * 4 + 1];
                    sr = source[sourceOffset + i * 4 + 2];
                    sa = source[sourceOffset + i * 4 + 3];

                    // Same mask scaling as the four-channel routines; a full mask keeps the source
                    // alpha unchanged.
                    if (mask[maskOffset + i] < 255)
                    {
                        sa = (byte)((sa * (mask[maskOffset + i])) + 0xFF >> 8);
                    }

                    if (sa != 0)
                    {
                        // With a stride of 3, the destination must hold destOffset + count*3
                        // bytes.
                        db = destination[destOffset + i * 3];
                        dg = destination[destOffset + i * 3 + 1];
                        dr = destination[destOffset + i * 3 + 2];

                        // invDAlpha is always 0 here because da is fixed at 0xFF.
                        invDAlpha = (byte)(0xFF - da);
                        invSAlpha = (byte)(0xFF - sa);

                        t_red_src = (int)(dr * sa);
                        t_red_dst = (int)(dr * invSAlpha);

                        t_grn_src = (int)(dg * sa);
                        t_grn_dst = (int)(dg * invSAlpha);

                        t_blu_src = (int)(db * sa);
                        t_blu_dst = (int)(db * invSAlpha);


                        t_red = (int)(sr * da);
                        t_coverage = (int)(sa * da);

                        // With da fixed at 255, the test reduces to 255*sr + dr*sa >= 255*sa. The
                        // saturated branch then yields (255*sa + dr*(255 - sa) + 255) >> 8.
                        if (t_red + t_red_src >= t_coverage)
                        {
                            dr = (byte)(t_coverage + sr * invDAlpha + t_red_dst + 0xFF >> 8);
                        }
                        else
                        {
                            dr = (byte)((t_red_src / (0xFF - ((sr << 8) / sa)))
                                        +
                                        ((sr * invDAlpha + t_red_dst) + 0xFF >> 8));

                        }

                        t_grn = (int)(sg * da);

                        if (t_grn + t_grn_src >= t_coverage)
                        {
                            dg = (byte)(t_coverage + sg * invDAlpha + t_grn_dst + 0xFF >> 8);
                        }
                        else
                        {
                            dg = (byte)((t_grn_src / (0xFF - ((sg << 8) / sa)))
                                        +
                                        ((sg * invDAlpha + t_grn_dst) + 0xFF >> 8));

                        }

                        t_blu = (int)(sb * da);

                        if (t_blu + t_blu_src >= t_coverage)
                        {
                            db = (byte)(t_coverage + sb * invDAlpha + t_blu_dst + 0xFF >> 8);
                        }
                        else
                        {
                            db = (byte)((t_blu_src / (0xFF - ((sb << 8) / sa)))
                                        +
                                        ((sb * invDAlpha + t_blu_dst) + 0xFF >> 8));

                        }

                        // Only the three color bytes are written; the source alpha affects only
                        // how strongly the colors blend.
                        destination[destOffset + i * 3] = db;
                        destination[destOffset + i * 3 + 1] = dg;
                        destination[destOffset + i * 3 + 2] = dr;
                    }
                }
            }
        }

        /// <summary>
        /// Single-color variant of the three-byte blend. Color is split with alpha in bits 24-31,
        /// blue 16-23, green 8-15 and red 0-7.
        /// </summary>
        internal override void CheckTextFile(byte[] destination, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte da = 0xFF;
            byte sa, sr, sg, sb; // Source alpha, red, green, blue channels
            byte dr, dg, db; // Destination red, green, blue channels

            int t_red, t_red_dst, t_red_src;
            int t_grn, t_grn_dst, t_grn_src;
            int t_blu, t_blu_dst, t_blu_src;

            int t_coverage;

            byte invSAlpha, invDAlpha;

            int i;

            for (i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // sa is reloaded every pixel because the mask scaling below overwrites it.
                    sa = (byte)(color >> 24 & 0xff);
                    sb = (byte)(color >> 16 & 0xff);
                    sg = (byte)(color >> 8 & 0xff);
                    sr = (byte)(color & 0xff);

                    if (mask[maskOffset + i] < 255)
                    {
                        sa = (byte)((sa * (mask[maskOffset + i])) + 0xFF >> 8);
                    }

                    // Skips the pixel when the mask-scaled alpha rounds to zero, which also keeps
                    // the divisions by sa defined.
                    if (sa != 0)
                    {
                        db = destination[destOffset + i * 3];
                        dg = destination[destOffset + i * 3 + 1];
                        dr = destination[destOffset + i * 3 + 2];

                        invDAlpha = (byte)(0xFF - da);
                        invSAlpha = (byte)(0xFF - sa);

                        t_red_src = (int)(dr * sa);
                        t_red_dst = (int)(dr * invSAlpha);

                        t_grn_src = (int)(dg * sa);
                        t_grn_dst = (int)(dg * invSAlpha);

                        t_blu_src = (int)(db * sa);
                        t_blu_dst = (int)(db * invSAlpha);


                        t_red = (int)(sr * da);
                        t_coverage = (int)(sa * da);

                        if (t_red + t_red_src >= t_coverage)
                        {
                            dr = (byte)(t_coverage + sr * invDAlpha + t_red_dst + 0xFF >> 8);
                        }
                        else
                        {
                            dr = (byte)((t_red_src / (0xFF - ((sr << 8) / sa)))
                                        +
                                        ((sr * invDAlpha + t_red_dst) + 0xFF >> 8));

                        }

                        t_grn = (int)(sg * da);

                        if (t_grn + t_grn_src >= t_coverage)
                        {
                            dg = (byte)(t_coverage + sg * invDAlpha + t_grn_dst + 0xFF >> 8);
                        }
                        else
                        {
                            dg = (byte)((t_grn_src / (0xFF - ((sg << 8) / sa)))
                                        +
                                        ((sg * invDAlpha + t_grn_dst) + 0xFF >> 8));

                        }

                        t_blu = (int)(sb * da);

                        if (t_blu + t_blu_src >= t_coverage)
                        {
                            db = (byte)(t_coverage + sb * invDAlpha + t_blu_dst + 0xFF >> 8);
                        }
                        else
                        {
                            db = (byte)((t_blu_src / (0xFF - ((sb << 8) / sa)))
                                        +
                                        ((sb * invDAlpha + t_blu_dst) + 0xFF >> 8));

                        }


                        // Writes back the three BGR bytes at the three-byte stride; the
                        // destination keeps no alpha.
                        destination[destOffset + i * 3] = db;
                        destination[destOffset + i * 3 + 1] = dg;
                        destination[destOffset + i * 3 + 2] = dr;
                    }
                }

            }
        }
        #endregion

        #region FindAction
        /// <summary>
        /// Single-channel blend: source pixels are two bytes, value then alpha, at i*2. Destination
        /// pixels are one byte at i and are treated as opaque, like the three-byte routines.
        /// </summary>
        internal override void FindAction(byte[] destination, int destOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // The fixed da = 255 zeroes invDAlpha, so only the source-alpha weighting and the
            // dodge division shape the result.
            byte da = 0xFF;
            byte sa, sr;  // Source alpha, red
            byte dr;// Destination red channel


            int t_red, t_red_dst, t_red_src;

            int t_coverage;

            byte invSAlpha, invDAlpha;


            int i;

            for (i = 0; i < count; i++)
            {
                // Combine the alpha mask with the source image alpha
                if (mask[maskOffset + i] != 0)
                {
                    // The value byte comes first and the alpha byte second in each two-byte source
                    // pixel.
                    sr = source[sourceOffset + i * 2];
                    sa = source[sourceOffset + i * 2 + 1];

                    if (mask[maskOffset + i] < 255)
                    {
                        sa = (byte)((sa * (mask[maskOffset + i])) + 0xFF >> 8);
                    }

                    if (sa != 0)
                    {
                        // dr is the only destination channel; the red-named variables hold
                        // whatever single channel the buffer stores.
                        dr = destination[destOffset + i];

                        invDAlpha = (byte)(0xFF - da);
                        invSAlpha = (byte)(0xFF - sa);

                        t_red_src = (int)(dr * sa);
                        t_red_dst = (int)(dr * invSAlpha);

                        t_red = (int)(sr * da);
                        t_coverage = (int)(sa * da);

                        // Same saturation test as the color routines, applied to the one channel
                        // only.
                        if (t_red + t_red_src >= t_coverage)
                        {
                            dr = (byte)(t_coverage + sr * invDAlpha + t_red_dst + 0xFF >> 8);
                        }
                        else
                        {
                            // The division by sa is defined here because pixels with sa == 0 were
                            // skipped above.
                            dr = (byte)((t_red_src / (0xFF - ((sr << 8) / sa)))
                                        +
                                        ((sr * invDAlpha + t_red_dst) + 0xFF >> 8));

                        }

                        // Only the single destination byte for this pixel is written.
                        destination[destOffset + i] = dr;

                    }
                }
            }
        }

        /// <summary>
        /// Color variant of the single-channel blend: only the low 16 bits of color are used, with
        /// alpha in bits 8-15 and the value in bits 0-7.
        /// </summary>
        internal override void FindAction(byte[] destination, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte da = 0xFF;
            byte sa, sr;  // Source alpha, red
            byte dr;// Destination red channel


            int t_red, t_red_dst, t_red_src;

            int t_coverage;

            byte invSAlpha, invDAlpha;


            int i;

            for (i = 0; i < count; i++)
            {
                // Combine the alpha mask with the source alpha
                if (mask[maskOffset + i] != 0)
                {
                    // Both bytes are re-extracted every pixel because the mask scaling below
                    // overwrites sa.
                    sa = (byte)((color >> 8) & 0xff);
                    sr = (byte)(color & 0xff);

                    if (mask[maskOffset + i] < 255)
                    {
                        sa = (byte)((sa * (mask[maskOffset + i])) + 0xFF >> 8);
                    }

                    if (sa != 0)
                    {
                        dr = destination[destOffset + i];

                        invDAlpha = (byte)(0xFF - da);
                        invSAlpha = (byte)(0xFF - sa);

                        t_red_src = (int)(dr * sa);
                        t_red_dst = (int)(dr * invSAlpha);

                        t_red = (int)(sr * da);
                        t_coverage = (int)(sa * da);

                        // With da fixed at 255, this compares 255*sr + dr*sa against 255*sa, the
                        // same form as the three-byte routines.
                        if (t_red + t_red_src >= t_coverage)
                        {
                            dr = (byte)(t_coverage + sr * invDAlpha + t_red_dst + 0xFF >> 8);
                        }
                        else
                        {
                            dr = (byte)((t_red_src / (0xFF - ((sr << 8) / sa)))
                                        +
                                        ((sr * invDAlpha + t_red_dst) + 0xFF >> 8));

                        }

                        // The destination stride is one byte, so it must hold destOffset + count
                        // bytes.
                        destination[destOffset + i] = dr;

                    }
                }
            }
        }
        #endregion
    }
}
