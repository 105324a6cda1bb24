/*
 * Composites source pixels onto destination pixels in place, one pixel at a time, under a coverage
 * mask that holds one byte per pixel. The overloads differ only in pixel layout: packed 32-bit
 * ints with alpha in the top byte, 4-byte R, G, B, A runs, 3-byte opaque R, G, B runs, 1-byte
 * single-channel runs, or 2-byte value-plus-alpha runs. The source is either a run of pixels or
 * one packed color used for every pixel. Each method walks messageCount pixels from its start
 * indices, skips a pixel whose mask byte or mask-scaled source alpha is 0, and otherwise blends
 * color with the multiply form s·d + s·(1 − da) + d·(1 − sa) on premultiplied values. Where alpha
 * is kept it becomes sa + da − sa·da, and every product is divided by 255 through (x·y + 255) >>
 * 8. The class keeps no fields, so calls share no state and may come in any order.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Overrides DriveResolver's blend entry points. It holds no fields, so one instance can serve
    /// any number of calls.
    /// </summary>
    internal class AspectTree : DriveResolver
    {
        public AspectTree()
        {
        }

        /// <summary>
        /// Blends messageCount packed ARGB source pixels from cancelID, starting at
        /// versionPosition, into packed ARGB destination pixels in activeOptions, starting at
        /// parentFilter. Pixel i uses the mask byte pathSet[namesInstance + i]. Each array must
        /// hold at least its start index plus messageCount entries. A messageCount of zero or less
        /// leaves the destination untouched.
        /// </summary>
        internal override void OrderNetwork(int[] activeOptions, int parentFilter, int messageCount, int[] cancelID, int versionPosition, byte[] pathSet, int namesInstance)
        {
            // unchecked makes the narrowing byte casts wrap instead of throwing when the project
            // is built with overflow checking.
            unchecked
            {
                byte sp, dp, sa, da, da1, sr, sg, sb, dr, dg, db, da2, mr, mg, mb;
            
                // Each pixel reads and writes only its own slots, so the destination can be
                // overwritten as the loop goes.
                for (int counterDevice = 0; counterDevice < messageCount; counterDevice++)
                {
                    // Find source and destination pixels, compute coverage.
                    if (pathSet[namesInstance + counterDevice] != 0)
                    {
                        // The & 255 after each shift is required because a pixel with alpha 128 or
                        // more is a negative int, and >> copies the sign bit into the upper bits.
                        // The mask keeps only the wanted byte.
                        sp = (byte)(cancelID[versionPosition + counterDevice] >> 24 & 255);
                        sr = (byte)(cancelID[versionPosition + counterDevice] >> 16 & 255);
                        sg = (byte)(cancelID[versionPosition + counterDevice] >> 8 & 255);
                        sb = (byte)(cancelID[versionPosition + counterDevice] & 255);
                        // A mask of 255 means full coverage, and (sp * 255 + 255) >> 8 would
                        // return sp anyway, so the multiply is skipped. Example: sp 200 with mask
                        // 128 gives (25600 + 255) >> 8 = 100.
                        if (pathSet[namesInstance + counterDevice] < 255)
                        {
                            sp = (byte)((sp * pathSet[namesInstance + counterDevice] + 255) >> 8);
                        }
                        // When the mask-scaled source alpha is 0, the destination pixel is left
                        // exactly as it was.
                        if (sp != 0)
                        {
                            // Premultiplies the source color by its scaled alpha. (x * y + 255) >>
                            // 8 stands in for x * y / 255 and keeps both ends of the range: 255 *
                            // 255 gives (65025 + 255) >> 8 = 255, and 0 times anything gives 0.
                            mr = (byte)((sr * sp + 255) >> 8);
                            mg = (byte)((sg * sp + 255) >> 8);
                            mb = (byte)((sb * sp + 255) >> 8);

                            // The destination uses the same packed layout, with alpha in bits 24
                            // to 31.
                            da = (byte)(activeOptions[parentFilter + counterDevice] >> 24 & 255);
                            dr = (byte)(activeOptions[parentFilter + counterDevice] >> 16 & 255);
                            dg = (byte)(activeOptions[parentFilter + counterDevice] >> 8 & 255);
                            db = (byte)(activeOptions[parentFilter + counterDevice] & 255);
                        
                            // Compute result alpha and color values.
                            if (da != 0)
                            {
                                // da2, da1 and dp hold destination red, green and blue
                                // premultiplied by destination alpha.
                                da2 = (byte)((dr * da + 255) >> 8);
                                da1 = (byte)((dg * da + 255) >> 8);
                                dp = (byte)((db * da + 255) >> 8);
                                // isp is 255 minus the scaled source alpha, and da3 is 255 minus
                                // the destination alpha. They are the "1 − alpha" factors on the
                                // 0..255 scale.
                                byte isp = (byte)(255 - sp);
                                byte da3 = (byte)(255 - da);
                                // Each channel is src·dst + src·(255 − da) + dst·(255 − sp) on
                                // premultiplied values. The three products are summed before a
                                // single divide, so only one rounding step occurs. Because mr ≤ sp
                                // and da2 ≤ da, the sum stays at most 255·255 and the result fits
                                // a byte.
                                dr = (byte)((mr * da2 + mr * da3 + da2 * isp + 255) >> 8);
                                dg = (byte)((mg * da1 + mg * da3 + da1 * isp + 255) >> 8);
                                db = (byte)((mb * dp + mb * da3 + dp * isp + 255) >> 8);
                                // Result alpha is the union sa + da − sa·da. Example: sp 128 and
                                // da 128 give 256 − ((16384 + 255) >> 8) = 256 − 64 = 192.
                                da = (byte)(sp + da - ((sp * da + 255) >> 8));
                            }
                            else
                            {
                                // Put result color values in color set
                                dr = sr;
                                dg = sg;
                                db = sb;
                                // With destination alpha 0 nothing shows through. The pixel
                                // therefore takes the raw source channels, without the premultiply
                                // used in the other branch, and the mask-scaled source alpha.
                                da = sp;
                            }

                            // Repacks the pixel as alpha, red, green, blue from the high byte to
                            // the low byte. Each field is at most 255, so the shifted fields never
                            // overlap and the sum equals a bitwise OR. Alpha of 128 or more yields
                            // a negative int.
                            activeOptions[parentFilter + counterDevice] = (da << 24) + (dr << 16) + (dg << 8) + (db);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid-color overload: cancelID is one packed ARGB color applied to every pixel,
        /// versionPosition is the mask array, and pathSet is the offset into it. The destination
        /// layout and the blend match the pixel-source overload.
        /// </summary>
        internal override void OrderNetwork(int[] activeOptions, int parentFilter, int messageCount, int cancelID, byte[] versionPosition, int pathSet)
        {
            unchecked
            {
                byte dp, da, sp, sa, da1, dr, dg, sr, sg, sb, db, mr, mg, mb;
                
                // The color channels are unpacked once before the loop because only alpha varies
                // per pixel.
                sr = (byte)((cancelID >> 16) & 255);
                sg = (byte)((cancelID >> 8) & 255);
                sb = (byte)((cancelID & 255));
                for (int counterDevice = 0; counterDevice < messageCount; counterDevice++)
                {
                    // Find source and destination pixels. Compute coverage
                    if (versionPosition[pathSet + counterDevice] != 0)
                    {
                        // Alpha is reread from cancelID for each pixel because the mask scaling
                        // below overwrites sp.
                        sp = (byte)(((cancelID >> 24) & 255));
                        if (versionPosition[pathSet + counterDevice] < 255)
                        {
                            sp = (byte)(((sp * versionPosition[pathSet + counterDevice]) + 255) >> 8);
                        }
                        if (sp != 0)
                        {
                            mr = (byte)(((sr * sp) + 255) >> 8);
                            mg = (byte)(((sg * sp) + 255) >> 8);
                            mb = (byte)(((sb * sp) + 255) >> 8);

                            da = (byte)(((activeOptions[parentFilter + counterDevice] >> 24) & 255));
                            dr = (byte)(((activeOptions[parentFilter + counterDevice] >> 16) & 255));
                            dg = (byte)(((activeOptions[parentFilter + counterDevice] >> 8) & 255));
                            db = (byte)((activeOptions[parentFilter + counterDevice] & 255));
                        
                            // Compute result alpha and color values
                            if (da != 0)
                            {
                                // Here da1 holds premultiplied red, and dg is overwritten in place
                                // with premultiplied green, which the green blend line then reads.
                                // The raw green value is not needed after this point.
                                da1 = (byte)(((dr * da) + 255) >> 8);
                                dg = (byte)(((dg * da) + 255) >> 8);
                                dp = (byte)(((db * da) + 255) >> 8);
                                byte tp = (byte)(255 - sp);
                                byte ta = (byte)(255 - da);
                                // Example: mr 100, premultiplied destination red 200, da 255 and
                                // sp 200 give ta 0 and tp 55. The result is (20000 + 0 + 11000 +
                                // 255) >> 8 = 122.
                                dr = (byte)((mr * da1 + mr * ta + da1 * tp + 255) >> 8);
                                dg = (byte)((mg * dg + mg * ta + dg * tp + 255) >> 8);
                                db = (byte)((mb * dp + mb * ta + dp * tp + 255) >> 8);
                                // The alpha union is computed last, after ta has captured the old
                                // destination alpha.
                                da = (byte)(((sp + da) - (((sp * da) + 255) >> 8)));
                            }
                            else
                            {
                                // Put result color values in color set
                                dr = sr;
                                dg = sg;
                                db = sb;
                                da = sp;
                            }
                            activeOptions[parentFilter + counterDevice] = (da << 24) + (dr << 16) + (dg << 8) + (db);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Byte-array overload: source and destination are runs of 4 bytes per pixel in R, G, B, A
        /// order, with pixel i at its start index + 4 * i. The mask stays at one byte per pixel,
        /// pathSet[namesInstance + i]. Both pixel arrays must reach their start index + 4 *
        /// messageCount.
        /// </summary>
        internal override void OrderNetwork(byte[] activeOptions, int parentFilter, int messageCount, byte[] cancelID, int versionPosition, byte[] pathSet, int namesInstance)
        {
            unchecked
            {
                byte sp, dp, sa, da, da1, sr, sg, sb, dr, dg, db, da2, mr, mg, mb;
                for (int counterDevice = 0; counterDevice < messageCount; counterDevice++)
                {
                    // Find source and destination pixels, compute coverage.
                    if (pathSet[namesInstance + counterDevice] != 0)
                    {
                        // Channels are read directly as bytes, so no shifting or masking is needed
                        // as in the packed-int overloads.
                        sr = cancelID[versionPosition + (4 * counterDevice)];
                        sg = cancelID[versionPosition + (4 * counterDevice) + 1];
                        sb = cancelID[versionPosition + (4 * counterDevice) + 2];
                        sp = cancelID[versionPosition + (4 * counterDevice) + 3];
                        if (pathSet[namesInstance + counterDevice] < 255)
                        {
                            // The mask scales only alpha here. The color is weighted once, through
                            // the premultiply below.
                            sp = (byte)((sp * pathSet[namesInstance + counterDevice] + 255) >> 8);
                        }
                        if (sp != 0)
                        {
                            mr = (byte)((sr * sp + 255) >> 8);
                            mg = (byte)((sg * sp + 255) >> 8);
                            mb = (byte)((sb * sp + 255) >> 8);

                            dr = activeOptions[parentFilter + (4 * counterDevice)];
                            dg = activeOptions[parentFilter + (4 * counterDevice) + 1];
                            db = activeOptions[parentFilter + (4 * counterDevice) + 2];
                            da = activeOptions[parentFilter + (4 * counterDevice) + 3];
                        
                            // Compute result alpha and color values.
                            if (da != 0)
                            {
                                da2 = (byte)((dr * da + 255) >> 8);
                                da1 = (byte)((dg * da + 255) >> 8);
                                dp = (byte)((db * da + 255) >> 8);
                                byte isp = (byte)(255 - sp);
                                byte da3 = (byte)(255 - da);
                                // This is the same multiply-form sum as the packed overload; only
                                // where channels are read and written differs.
                                dr = (byte)((mr * da2 + mr * da3 + da2 * isp + 255) >> 8);
                                dg = (byte)((mg * da1 + mg * da3 + da1 * isp + 255) >> 8);
                                db = (byte)((mb * dp + mb * da3 + dp * isp + 255) >> 8);
                                da = (byte)(sp + da - ((sp * da + 255) >> 8));
                            }
                            else
                            {
                                // Put result color values in color set
                                dr = sr;
                                dg = sg;
                                db = sb;
                                da = sp;
                            }

                            // All four bytes are written back, including alpha, so the destination
                            // stays a 4-byte R, G, B, A run.
                            activeOptions[parentFilter + (4 * counterDevice)] = dr;
                            activeOptions[parentFilter + (4 * counterDevice) + 1] = dg;
                            activeOptions[parentFilter + (4 * counterDevice) + 2] = db;
                            activeOptions[parentFilter + (4 * counterDevice) + 3] = da;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid-color version of the 4-byte blend: cancelID is packed ARGB, and versionPosition
        /// holds one mask byte per pixel starting at pathSet.
        /// </summary>
        internal override void OrderNetwork(byte[] activeOptions, int parentFilter, int messageCount, int cancelID, byte[] versionPosition, int pathSet)
        {
            unchecked
            {
                byte dp, da, sp, sa, da1, dr, dg, sr, sg, sb, db, mr, mg, mb;
                
                // Only the color is hoisted out of the loop; alpha is reread per pixel because
                // mask scaling overwrites it.
                sr = (byte)((cancelID >> 16) & 255);
                sg = (byte)((cancelID >> 8) & 255);
                sb = (byte)((cancelID & 255));
                for (int counterDevice = 0; counterDevice < messageCount; counterDevice++)
                {
                    // Find source and destination pixels. Compute coverage
                    if (versionPosition[pathSet + counterDevice] != 0)
                    {
                        sp = (byte)(((cancelID >> 24) & 255));
                        if (versionPosition[pathSet + counterDevice] < 255)
                        {
                            sp = (byte)(((sp * versionPosition[pathSet + counterDevice]) + 255) >> 8);
                        }
                        if (sp != 0)
                        {
                            mr = (byte)(((sr * sp) + 255) >> 8);
                            mg = (byte)(((sg * sp) + 255) >> 8);
                            mb = (byte)(((sb * sp) + 255) >> 8);

                            dr = activeOptions[parentFilter + (4 * counterDevice)];
                            dg = activeOptions[parentFilter + (4 * counterDevice) + 1];
                            db = activeOptions[parentFilter + (4 * counterDevice) + 2];
                            da = activeOptions[parentFilter + (4 * counterDevice) + 3];
                        
                            // Compute result alpha and color values
                            if (da != 0)
                            {
                                da1 = (byte)(((dr * da) + 255) >> 8);
                                // As in the packed solid overload, dg is reused for premultiplied
                                // green while da1 carries premultiplied red.
                                dg = (byte)(((dg * da) + 255) >> 8);
                                dp = (byte)(((db * da) + 255) >> 8);
                                byte tp = (byte)(255 - sp);
                                byte ta = (byte)(255 - da);
                                dr = (byte)((mr * da1 + mr * ta + da1 * tp + 255) >> 8);
                                dg = (byte)((mg * dg + mg * ta + dg * tp + 255) >> 8);
                                db = (byte)((mb * dp + mb * ta + dp * tp + 255) >> 8);
                                da = (byte)(((sp + da) - (((sp * da) + 255) >> 8)));
                            }
                            else
                            {
                                // Put result color values in color set
                                dr = sr;
                                dg = sg;
                                db = sb;
                                da = sp;
                            }
                            // Write-back uses the same 4-byte stride as the read.
                            activeOptions[parentFilter + (4 * counterDevice)] = dr;
                            activeOptions[parentFilter + (4 * counterDevice) + 1] = dg;
                            activeOptions[parentFilter + (4 * counterDevice) + 2] = db;
                            activeOptions[parentFilter + (4 * counterDevice) + 3] = da;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends 4-byte R, G, B, A source pixels into a 3-byte R, G, B destination, with
        /// destination pixel i at parentFilter + 3 * i. The destination has no alpha channel and is
        /// treated as fully opaque through da = 255. No alpha is written back.
        /// </summary>
        internal override void IncreaseDevice(byte[] activeOptions, int parentFilter, int messageCount, byte[] cancelID, int versionPosition, byte[] pathSet, int namesInstance)
        {
            unchecked
            {
                // da stays 255 for the whole call. sp's initial value is replaced from the source
                // for each covered pixel before it is read.
                byte sp = 255, dp, sa = 255, da = 255, da1, sr, sg, sb, dr, dg, db, da2, mr, mg, mb;
                for (int counterDevice = 0; counterDevice < messageCount; counterDevice++)
                {
                    // Find source and destination pixels, compute coverage.
                    if (pathSet[namesInstance + counterDevice] != 0)
                    {
                        // The source stride is 4 while the destination stride is 3, so the two
                        // offsets advance at different rates.
                        sr = cancelID[versionPosition + (4 * counterDevice)];
                        sg = cancelID[versionPosition + (4 * counterDevice) + 1];
                        sb = cancelID[versionPosition + (4 * counterDevice) + 2];
                        sp = cancelID[versionPosition + (4 * counterDevice) + 3];
                        if (pathSet[namesInstance + counterDevice] < 255)
                        {
                            // Full coverage skips the scaling, as in the other overloads.
                            sp = (byte)((sp * pathSet[namesInstance + counterDevice] + 255) >> 8);
                        }
                        if (sp != 0)
                        {
                            mr = (byte)((sr * sp + 255) >> 8);
                            mg = (byte)((sg * sp + 255) >> 8);
                            mb = (byte)((sb * sp + 255) >> 8);

                            // The destination stride is 3, reading red, green and blue of pixel i.
                            dr = activeOptions[parentFilter + (3 * counterDevice)];
                            dg = activeOptions[parentFilter + (3 * counterDevice) + 1];
                            db = activeOptions[parentFilter + (3 * counterDevice) + 2];
                            // For an opaque destination the premultiplied value equals the raw
                            // channel, so the bytes are copied instead of multiplied. dp, da1 and
                            // da2 carry red, green and blue.
                            dp = dr;
                            da1 = dg;
                            da2 = db;
                            // Compute result color values.
                            {
                                byte isp = (byte)(255 - sp);
                                // da3 is 255 − 255 = 0, so the src·(1 − da) term drops out and
                                // each channel reduces to (m·d + d·(255 − sp) + 255) >> 8.
                                // Example: mr 100, dr 200 and sp 200 give (20000 + 11000 + 255) >>
                                // 8 = 122.
                                byte da3 = (byte)(255 - da);
                                dr = (byte)((mr * dp + mr * da3 + dp * isp + 255) >> 8);
                                dg = (byte)((mg * da1 + mg * da3 + da1 * isp + 255) >> 8);
                                db = (byte)((mb * da2 + mb * da3 + da2 * isp + 255) >> 8);
                            }

                            // Only the three color bytes are written. The following byte belongs
                            // to the next pixel.
                            activeOptions[parentFilter + (3 * counterDevice)] = dr;
                            activeOptions[parentFilter + (3 * counterDevice) + 1] = dg;
                            activeOptions[parentFilter + (3 * counterDevice) + 2] = db;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid-color version of the 3-byte blend: cancelID is packed ARGB, and
        /// versionPosition[pathSet + i] is the mask for pixel i.
        /// </summary>
        internal override void IncreaseDevice(byte[] activeOptions, int parentFilter, int messageCount, int cancelID, byte[] versionPosition, int pathSet)
        {
            unchecked
            {
                // Fixed at 255 because the destination stores no alpha, which makes da3 zero in
                // the blend.
                byte da = 255;
                byte dp, sa, dr, dg, sr, sg, sb, db, mr, mg, mb;

                sr = (byte)((cancelID >> 16) & 255);
                sg = (byte)((cancelID >> 8) & 255);
                sb = (byte)((cancelID & 255));
                byte sp;
                for (int counterDevice = 0; counterDevice < messageCount; counterDevice++)
                {
                    // Find source and destination pixels, compute coverage.
                    if (versionPosition[pathSet + counterDevice] != 0)
                    {
                        // Alpha comes from the top byte again for each pixel because the mask
                        // scaling below overwrites sp.
                        sp = (byte)(((cancelID >> 24) & 255));
                        if (versionPosition[pathSet + counterDevice] < 255)
                        {
                            // Example: color alpha 255 with mask 64 gives (16320 + 255) >> 8 = 64.
                            sp = (byte)((sp * versionPosition[pathSet + counterDevice] + 255) >> 8);
                        }
                        if (sp != 0)
                        {
                            mr = (byte)((sr * sp + 255) >> 8);
                            mg = (byte)((sg * sp + 255) >> 8);
                            mb = (byte)((sb * sp + 255) >> 8);

                            dr = activeOptions[parentFilter + (3 * counterDevice)];
                            dg = activeOptions[parentFilter + (3 * counterDevice) + 1];
                            db = activeOptions[parentFilter + (3 * counterDevice) + 2];
                            dp = dr;
                            // The raw destination bytes serve as premultiplied values because the
                            // destination is treated as opaque.
                            byte da1 = dg;
                            byte da2 = db;
                        
                            // Compute result color values
                            {
                                byte isp = (byte)(255 - sp);
                                byte da3 = (byte)(255 - da);
                                dr = (byte)((mr * dp + mr * da3 + dp * isp + 255) >> 8);
                                dg = (byte)((mg * da1 + mg * da3 + da1 * isp + 255) >> 8);
                                db = (byte)((mb * da2 + mb * da3 + da2 * isp + 255) >> 8);
                            }

                            activeOptions[parentFilter + (3 * counterDevice)] = dr;
                            activeOptions[parentFilter + (3 * counterDevice) + 1] = dg;
                            activeOptions[parentFilter + (3 * counterDevice) + 2] = db;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends a 2-byte-per-pixel source (value, then alpha) into a 1-byte single-channel
        /// destination, with pixel i at parentFilter + i. The destination is treated as opaque
        /// through da = 255, so only the channel value changes.
        /// </summary>
        internal override void ClearVector(byte[] activeOptions, int parentFilter, int messageCount, byte[] cancelID, int versionPosition, byte[] pathSet, int namesInstance)
        {
            unchecked
            {
                byte da = 255;
                byte mp, sp, sa, mr, da2, da1;

                for (int counterDevice = 0; counterDevice < messageCount; counterDevice++)
                {
                    // Find source and destination pixels, compute coverage.
                    if (pathSet[namesInstance + counterDevice] != 0)
                    {
                        // mr is the source value byte and sp the source alpha byte of pixel i.
                        mr = cancelID[versionPosition + (2 * counterDevice)];
                        sp = cancelID[versionPosition + (2 * counterDevice) + 1];
                        if (pathSet[namesInstance + counterDevice] < 255)
                        {
                            // The mask scales alpha only. The value is weighted once, through sa.
                            sp = (byte)((sp * pathSet[namesInstance + counterDevice] + 255) >> 8);
                        }
                        if (sp != 0)
                        {
                            // sa holds the source value premultiplied by the mask-scaled alpha.
                            sa = (byte)((mr * sp + 255) >> 8);
                            da2 = activeOptions[parentFilter + counterDevice];
                            da1 = da2;
                        
                            // Compute result alpha value
                            {
                                byte isp = (byte)(255 - sp);
                                // da3 is 0, so the result is (sa·d + d·(255 − sp) + 255) >> 8.
                                // Example: sa 100, d 200 and sp 200 give 122.
                                byte da3 = (byte)(255 - da);
                                da2 = (byte)((sa * da1 + sa * da3 + da1 * isp + 255) >> 8);
                            }
                            activeOptions[parentFilter + counterDevice] = da2;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid-source version of the single-channel blend: the low byte of cancelID is the value
        /// and bits 8 to 15 are its alpha. The upper 16 bits are not read.
        /// </summary>
        internal override void ClearVector(byte[] activeOptions, int parentFilter, int messageCount, int cancelID, byte[] versionPosition, int pathSet)
        {
            unchecked
            {
                byte da = 255;
                byte dp, sa, mr, sg, da2, da1;

                // The value byte is not scaled by the mask, so it is unpacked once and stays fixed
                // across the loop.
                byte sr = (byte)((cancelID) & 255);
                
                for (var counterDevice = 0; counterDevice < messageCount; counterDevice++)
                {
                    // Find source and destination pixels. Compute coverage
                    if (versionPosition[pathSet + counterDevice] != 0)
                    {
                        // sg holds the source alpha here. It is reread per pixel because mask
                        // scaling overwrites it.
                        sg = (byte)(((cancelID >> 8) & 255));
                        if (versionPosition[pathSet + counterDevice] < 255)
                        {
                            sg = (byte)((sg * versionPosition[pathSet + counterDevice] + 255) >> 8);
                        }
                        // A zero scaled alpha leaves the destination byte unchanged.
                        if (sg != 0)
                        {
                            sa = (byte)((sr * sg + 255) >> 8);
                            da2 = activeOptions[parentFilter + counterDevice];
                            da1 = da2;
                        
                            // Compute result alpha value
                            {
                                // The inverse is taken of the scaled alpha held in sg.
                                byte isp = (byte)(255 - sg);
                                byte da3 = (byte)(255 - da);
                                da2 = (byte)((sa * da1 + sa * da3 + da1 * isp + 255) >> 8);
                            }
                            activeOptions[parentFilter + counterDevice] = da2;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends a 2-byte source (value, alpha) into a 2-byte destination (value, alpha), with
        /// pixel i at its start index + 2 * i. Unlike the single-channel version, the destination
        /// alpha is read and updated. The destination value is used as stored, without multiplying
        /// by its alpha, while the source value is premultiplied.
        /// </summary>
        internal override void UpdateSelection(byte[] activeOptions, int parentFilter, int messageCount, byte[] cancelID, int versionPosition, byte[] pathSet, int namesInstance)
        {
            unchecked
            {
                byte sp, dp, sa, mr, da, da1, da2, sg;

                for (var counterDevice = 0; counterDevice < messageCount; counterDevice++)
                {
                    // Find source and destination pixels, compute coverage.
                    if (pathSet[namesInstance + counterDevice] != 0)
                    {
                        // These are the source value and source alpha bytes of pixel i.
                        mr = cancelID[versionPosition + (2 * counterDevice)];
                        sp = cancelID[versionPosition + (2 * counterDevice) + 1];
                        if (pathSet[namesInstance + counterDevice] < 255)
                        {
                            sp = (byte)((sp * pathSet[namesInstance + counterDevice] + 255) >> 8);
                        }
                        if (sp != 0)
                        {
                            sa = (byte)((mr * sp + 255) >> 8);
                            // da2 is the destination value and da is its alpha.
                            da2 = activeOptions[parentFilter + (2 * counterDevice)];
                            da = activeOptions[parentFilter + (2 * counterDevice) + 1];
                            da1 = da2;
                        
                            // Compute result alpha and color values.
                            {
                                byte isp = (byte)(255 - sp);
                                byte da3 = (byte)(255 - da);
                                // The destination value is taken as already premultiplied: (sa·d +
                                // sa·(255 − da) + d·(255 − sp) + 255) >> 8. Example: sa 100, d
                                // 200, da 128 and sp 200 give (20000 + 12700 + 11000 + 255) >> 8 =
                                // 171.
                                da2 = (byte)((sa * da1 + sa * da3 + da1 * isp + 255) >> 8);
                                // da3 captured the old alpha on the line above, so this overwrite
                                // must stay after it.
                                da = (byte)((sp + da) - ((sp * da + 255) >> 8));
                            }

                            activeOptions[parentFilter + (2 * counterDevice)] = da2;
                            activeOptions[parentFilter + (2 * counterDevice) + 1] = da;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid-source version: cancelID's low byte is the value and bits 8 to 15 are the alpha.
        /// It is applied to every 2-byte destination pixel under the mask in versionPosition.
        /// </summary>
        internal override void UpdateSelection(byte[] activeOptions, int parentFilter, int messageCount, int cancelID, byte[] versionPosition, int pathSet)
        {
            unchecked
            {
                byte sp, dp, sa, mr, da2, dr, da, da1;

                // Unpacked once; only the alpha is rescaled per pixel.
                byte sg = (byte)((cancelID) & 255);
                
                for (var counterDevice = 0; counterDevice < messageCount; counterDevice++)
                {
                    // Find source and destination pixels. Compute coverage
                    if (versionPosition[pathSet + counterDevice] != 0)
                    {
                        // Alpha is reread for each pixel because mask scaling overwrites sp.
                        sp = (byte)(((cancelID >> 8) & 255));
                        if (versionPosition[pathSet + counterDevice] < 255)
                        {
                            sp = (byte)((sp * versionPosition[pathSet + counterDevice] + 255) >> 8);
                        }
                        if (sp != 0)
                        {
                            sa = (byte)((sg * sp + 255) >> 8);
                            da2 = activeOptions[parentFilter + (2 * counterDevice)];
                            da = activeOptions[parentFilter + (2 * counterDevice) + 1];
                            da1 = da2;
                        
                            // Compute result alpha and color values
                            {
                                byte isp = (byte)(255 - sp);
                                byte da3 = (byte)(255 - da);
                                // This is the same sum as the pixel-source version, again reading
                                // the destination value as stored.
                                da2 = dr = (byte)((sa * da1 + sa * da3 + da1 * isp + 255) >> 8);
                                da = (byte)((sp + da) - ((sp * da + 255) >> 8));
                            }

                            activeOptions[parentFilter + (2 * counterDevice)] = da2;
                            activeOptions[parentFilter + (2 * counterDevice) + 1] = da;
                        }
                    }
                }
            }
        }
    }
}
