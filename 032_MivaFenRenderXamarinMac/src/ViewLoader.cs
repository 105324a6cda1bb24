/*
 * Composites source pixels onto destination pixels in place under a coverage mask of one byte per
 * pixel. Color uses the screen form s + d − s·d on premultiplied values, and alpha, where kept,
 * becomes sa + da − sa·da. The overloads cover packed 32-bit ARGB, 4-byte R, G, B, A, 3-byte
 * opaque R, G, B and 1-byte single-channel destinations, each fed by a run of source pixels or by
 * one packed color. Each method walks messageCount pixels from its start indices and skips a pixel
 * whose mask byte or scaled alpha is 0. Partial coverage scales every source channel, not only
 * alpha, and products divide by 255 through (x·y + 255) >> 8.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Overrides DriveResolver's blend entry points and keeps no fields, so calls are independent.
    /// </summary>
    internal class ViewLoader : DriveResolver
    {
        public ViewLoader()
        {
        }

        /// <summary>
        /// Packed-int overload: source pixels come from cancelID at versionPosition + i,
        /// destination pixels from activeOptions at parentFilter + i, and the mask from pathSet at
        /// namesInstance + i. Alpha sits in bits 24 to 31, followed by red, green and blue.
        /// </summary>
        internal override void OrderNetwork(int[] activeOptions, int parentFilter, int messageCount, int[] cancelID, int versionPosition, byte[] pathSet, int namesInstance)
        {
            unchecked
            {
                byte sp, dp, sa, da, da1, sr, sg, sb, dr, dg, db, da2, mr, mg, mb;
                
                for (int counterDevice = 0; counterDevice < messageCount; counterDevice++)
                {
                    // Find source and destination pixels, compute coverage
                    if (pathSet[namesInstance + counterDevice] != 0)
                    {
                        // The & 255 removes the sign bits that >> carries in when the packed pixel
                        // is negative, that is, when its alpha is 128 or more.
                        sp = (byte)(((cancelID[versionPosition + counterDevice] >> 24) & 255));
                        sr = (byte)(((cancelID[versionPosition + counterDevice] >> 16) & 255));
                        sg = (byte)(((cancelID[versionPosition + counterDevice] >> 8) & 255));
                        sb = (byte)((cancelID[versionPosition + counterDevice] & 255));
                        // Partial coverage scales color and alpha alike. With mask 255 the scaling
                        // would change nothing, since (x · 255 + 255) >> 8 returns x.
                        if (pathSet[namesInstance + counterDevice] < 255)
                        {
                            sr = (byte)(((sr * pathSet[namesInstance + counterDevice]) + 255) >> 8);
                            sg = (byte)(((sg * pathSet[namesInstance + counterDevice]) + 255) >> 8);
                            sb = (byte)(((sb * pathSet[namesInstance + counterDevice]) + 255) >> 8);
                            sp = (byte)(((sp * pathSet[namesInstance + counterDevice]) + 255) >> 8);
                        }
                        if (sp != 0)
                        {
                            // The already mask-scaled color is multiplied by the mask-scaled alpha
                            // as well, so under partial coverage the mask enters color twice.
                            // Example: sr 200, sp 255 and mask 128 give sr 100 and sp 128, then mr
                            // = (12800 + 255) >> 8 = 50.
                            mr = (byte)(((sr * sp) + 255) >> 8);
                            mg = (byte)(((sg * sp) + 255) >> 8);
                            mb = (byte)(((sb * sp) + 255) >> 8);

                            da = (byte)(((activeOptions[parentFilter + counterDevice] >> 24) & 255));
                            dr = (byte)(((activeOptions[parentFilter + counterDevice] >> 16) & 255));
                            dg = (byte)(((activeOptions[parentFilter + counterDevice] >> 8) & 255));
                            db = (byte)((activeOptions[parentFilter + counterDevice] & 255));
                            
                            // Compute result alpha and color values
                            da2 = (byte)(((dr * da) + 255) >> 8);
                            // da2, da1 and dp are destination red, green and blue premultiplied by
                            // destination alpha. There is no zero-alpha branch: da 0 makes all
                            // three 0, and the screen sum then returns the source color.
                            da1 = (byte)(((dg * da) + 255) >> 8);
                            dp = (byte)(((db * da) + 255) >> 8);
                            // Screen form m + d − m·d per channel. Example: mr 100 and da2 200
                            // give 300 − ((20000 + 255) >> 8) = 300 − 79 = 221.
                            dr = (byte)((mr + da2) - (((mr * da2) + 255) >> 8));
                            dg = (byte)((mg + da1) - (((mg * da1) + 255) >> 8));
                            db = (byte)((mb + dp) - (((mb * dp) + 255) >> 8));
                            // Alpha union. Example: sp 255 gives 255 + da − da = 255 for any
                            // destination alpha.
                            da = (byte)(((sp + da) - (((sp * da) + 255) >> 8)));

                            // Repacks the pixel alpha-first; alpha of 128 or more yields a
                            // negative int.
                            activeOptions[parentFilter + counterDevice] = (da << 24) + (dr << 16) + (dg << 8) + (db);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid-color overload: cancelID is one packed ARGB color, and versionPosition[pathSet +
        /// i] is the mask for destination pixel i.
        /// </summary>
        internal override void OrderNetwork(int[] activeOptions, int parentFilter, int messageCount, int cancelID, byte[] versionPosition, int pathSet)
        {
            unchecked
            {
                byte sp, dp, sa, da, da1, da2, sr, sg, sb, dr, dg, db, mr, mg, mb;

                for (int counterDevice = 0; counterDevice < messageCount; counterDevice++)
                {
                    // Find source and destination pixels, compute coverage
                    if (versionPosition[pathSet + counterDevice] != 0)
                    {
                        // All four channels are unpacked inside the loop, not once before it,
                        // because partial coverage overwrites each of them.
                        sp = (byte)(((cancelID >> 24) & 255));
                        sr = (byte)(((cancelID >> 16) & 255));
                        sg = (byte)(((cancelID >> 8) & 255));
                        sb = (byte)((cancelID & 255));
                        if (versionPosition[pathSet + counterDevice] < 255)
                        {
                            sr = (byte)(((sr * versionPosition[pathSet + counterDevice]) + 255) >> 8);
                            sg = (byte)(((sg * versionPosition[pathSet + counterDevice]) + 255) >> 8);
                            sb = (byte)(((sb * versionPosition[pathSet + counterDevice]) + 255) >> 8);
                            sp = (byte)(((sp * versionPosition[pathSet + counterDevice]) + 255) >> 8);
                        }
                        if (sp != 0)
                        {
                            mr = (byte)((sr * sp + 255) >> 8);
                            mg = (byte)((sg * sp + 255) >> 8);
                            mb = (byte)((sb * sp + 255) >> 8);

                            da = (byte)(((activeOptions[parentFilter + counterDevice] >> 24) & 255));
                            dr = (byte)(((activeOptions[parentFilter + counterDevice] >> 16) & 255));
                            dg = (byte)(((activeOptions[parentFilter + counterDevice] >> 8) & 255));
                            db = (byte)((activeOptions[parentFilter + counterDevice] & 255));

                            // Compute result alpha and color values.
                            da2 = (byte)(((dr * da) + 255) >> 8);
                            da1 = (byte)(((dg * da) + 255) >> 8);
                            dp = (byte)(((db * da) + 255) >> 8);
                            // This is the same screen blend as the pixel-source overload.
                            dr = (byte)(((mr + da2) - (((mr * da2) + 255) >> 8)));
                            dg = (byte)(((mg + da1) - (((mg * da1) + 255) >> 8)));
                            db = (byte)(((mb + dp) - (((mb * dp) + 255) >> 8)));
                            da = (byte)(((sp + da) - (((sp * da) + 255) >> 8)));

                            activeOptions[parentFilter + counterDevice] = (da << 24) + (dr << 16) + (dg << 8) + (db);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 4-byte overload: source and destination pixels are R, G, B, A byte runs, with pixel i at
        /// its start index + 4 * i. The mask is one byte per pixel.
        /// </summary>
        internal override void OrderNetwork(byte[] activeOptions, int parentFilter, int messageCount, byte[] cancelID, int versionPosition, byte[] pathSet, int namesInstance)
        {
            unchecked
            {
                byte sp, dp, sa, da, da1, sr, sg, sb, dr, dg, db, da2, mr, mg, mb;
                
                for (int counterDevice = 0; counterDevice < messageCount; counterDevice++)
                {
                    // Find source and destination pixels, compute coverage
                    if (pathSet[namesInstance + counterDevice] != 0)
                    {
                        // Bytes are read directly, so no shifting or sign masking is needed.
                        sr = cancelID[versionPosition + (4 * counterDevice) ];
                        sg = cancelID[versionPosition + (4 * counterDevice) + 1];
                        sb = cancelID[versionPosition + (4 * counterDevice) + 2];
                        sp = cancelID[versionPosition + (4 * counterDevice) + 3];
                        if (pathSet[namesInstance + counterDevice] < 255)
                        {
                            sr = (byte)(((sr * pathSet[namesInstance + counterDevice]) + 255) >> 8);
                            sg = (byte)(((sg * pathSet[namesInstance + counterDevice]) + 255) >> 8);
                            sb = (byte)(((sb * pathSet[namesInstance + counterDevice]) + 255) >> 8);
                            sp = (byte)(((sp * pathSet[namesInstance + counterDevice]) + 255) >> 8);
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
                            da2 = (byte)((dr * da + 255) >> 8);
                            da1 = (byte)((dg * da + 255) >> 8);
                            dp = (byte)((db * da + 255) >> 8);
                            // This is the screen blend of the packed overload, again with no
                            // separate branch for an empty destination.
                            dr = (byte)((mr + da2) - ((mr * da2 + 255) >> 8));
                            dg = (byte)((mg + da1) - ((mg * da1 + 255) >> 8));
                            db = (byte)((mb + dp) - ((mb * dp + 255) >> 8));
                            da = (byte)((sp + da) - ((sp * da + 255) >> 8));

                            // Alpha is written back together with color, keeping the 4-byte
                            // layout.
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
        /// Solid-color version of the 4-byte blend: cancelID is packed ARGB, and versionPosition is
        /// the mask array starting at pathSet.
        /// </summary>
        internal override void OrderNetwork(byte[] activeOptions, int parentFilter, int messageCount, int cancelID, byte[] versionPosition, int pathSet)
        {
            unchecked
            {
                byte sp, dp, sa, da, da1, da2, sr, sg, sb, dr, dg, db, mr, mg, mb;

                for (int counterDevice = 0; counterDevice < messageCount; counterDevice++)
                {
                    // Find source and destination pixels, compute coverage
                    if (versionPosition[pathSet + counterDevice] != 0)
                    {
                        // Reset from cancelID for each pixel because the previous pixel's coverage
                        // scaling replaced these values.
                        sp = (byte)(((cancelID >> 24) & 255));
                        sr = (byte)(((cancelID >> 16) & 255));
                        sg = (byte)(((cancelID >> 8) & 255));
                        sb = (byte)((cancelID & 255));
                        if (versionPosition[pathSet + counterDevice] < 255)
                        {
                            sr = (byte)(((sr * versionPosition[pathSet + counterDevice]) + 255) >> 8);
                            sg = (byte)(((sg * versionPosition[pathSet + counterDevice]) + 255) >> 8);
                            sb = (byte)(((sb * versionPosition[pathSet + counterDevice]) + 255) >> 8);
                            sp = (byte)(((sp * versionPosition[pathSet + counterDevice]) + 255) >> 8);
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
                            da2 = (byte)((dr * da + 255) >> 8);
                            da1 = (byte)((dg * da + 255) >> 8);
                            dp = (byte)((db * da + 255) >> 8);
                            dr = (byte)((mr + da2) - ((mr * da2 + 255) >> 8));
                            dg = (byte)((mg + da1) - ((mg * da1 + 255) >> 8));
                            db = (byte)((mb + dp) - ((mb * dp + 255) >> 8));
                            da = (byte)((sp + da) - ((sp * da + 255) >> 8));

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
        /// Blends 4-byte R, G, B, A source pixels into a 3-byte R, G, B destination at parentFilter
        /// + 3 * i. Destination alpha is fixed at 255, and no alpha is written.
        /// </summary>
        internal override void IncreaseDevice(byte[] activeOptions, int parentFilter, int messageCount, byte[] cancelID, int versionPosition, byte[] pathSet, int namesInstance)
        {
            unchecked
            {
                // da = 255 makes the destination premultiply below return each channel unchanged.
                // sp's initial value is replaced per pixel before use.
                byte sp = 255, dp, sa = 255, da = 255, da1, sr, sg, sb, dr, dg, db, da2, mr, mg, mb;

                for (int counterDevice = 0; counterDevice < messageCount; counterDevice++)
                {
                    // Find source and destination pixels, compute coverage
                    if (pathSet[namesInstance + counterDevice] != 0)
                    {
                        sr = cancelID[versionPosition + (4 * counterDevice)];
                        sg = cancelID[versionPosition + (4 * counterDevice) + 1];
                        sb = cancelID[versionPosition + (4 * counterDevice) + 2];
                        sp = cancelID[versionPosition + (4 * counterDevice) + 3];
                        if (pathSet[namesInstance + counterDevice] < 255)
                        {
                            sr = (byte)(((sr * pathSet[namesInstance + counterDevice]) + 255) >> 8);
                            sg = (byte)(((sg * pathSet[namesInstance + counterDevice]) + 255) >> 8);
                            sb = (byte)(((sb * pathSet[namesInstance + counterDevice]) + 255) >> 8);
                            sp = (byte)(((sp * pathSet[namesInstance + counterDevice]) + 255) >> 8);
                        }
                        if (sp != 0)
                        {
                            mr = (byte)((sr * sp + 255) >> 8);
                            mg = (byte)((sg * sp + 255) >> 8);
                            mb = (byte)((sb * sp + 255) >> 8);

                            dr = activeOptions[parentFilter + (3 * counterDevice)];
                            dg = activeOptions[parentFilter + (3 * counterDevice) + 1];
                            db = activeOptions[parentFilter + (3 * counterDevice) + 2];

                            // With da 255, (d · 255 + 255) >> 8 equals d for every byte; for
                            // example, 200 gives 51255 >> 8 = 200. These are therefore just the
                            // raw channels.
                            da2 = (byte)((dr * da + 255) >> 8);
                            da1 = (byte)((dg * da + 255) >> 8);
                            dp = (byte)((db * da + 255) >> 8);
                            // Screen per channel. Only color is produced, since the destination
                            // stores no alpha.
                            dr = (byte)((mr + da2) - ((mr * da2 + 255) >> 8));
                            dg = (byte)((mg + da1) - ((mg * da1 + 255) >> 8));
                            db = (byte)((mb + dp) - ((mb * dp + 255) >> 8));

                            // Writes back 3 bytes, leaving the next pixel's bytes alone.
                            activeOptions[parentFilter + (3 * counterDevice)] = dr;
                            activeOptions[parentFilter + (3 * counterDevice) + 1] = dg;
                            activeOptions[parentFilter + (3 * counterDevice) + 2] = db;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid-color version of the 3-byte blend: cancelID is packed ARGB, and the mask is
        /// versionPosition[pathSet + i].
        /// </summary>
        internal override void IncreaseDevice(byte[] activeOptions, int parentFilter, int messageCount, int cancelID, byte[] versionPosition, int pathSet)
        {
            unchecked
            {
                byte sp = 255, dp, sa = 255, da = 255, da1, da2, sr, sg, sb, dr, dg, db, mr, mg, mb;

                for (int counterDevice = 0; counterDevice < messageCount; counterDevice++)
                {
                    // Find source and destination pixels, compute coverage
                    if (versionPosition[pathSet + counterDevice] != 0)
                    {
                        // Reloaded for each pixel because coverage scaling overwrites the
                        // channels.
                        sp = (byte)(((cancelID >> 24) & 255));
                        sr = (byte)(((cancelID >> 16) & 255));
                        sg = (byte)(((cancelID >> 8) & 255));
                        sb = (byte)((cancelID & 255));
                        if (versionPosition[pathSet + counterDevice] < 255)
                        {
                            sr = (byte)(((sr * versionPosition[pathSet + counterDevice]) + 255) >> 8);
                            sg = (byte)(((sg * versionPosition[pathSet + counterDevice]) + 255) >> 8);
                            sb = (byte)(((sb * versionPosition[pathSet + counterDevice]) + 255) >> 8);
                            sp = (byte)(((sp * versionPosition[pathSet + counterDevice]) + 255) >> 8);
                        }
                        if (sp != 0)
                        {
                            mr = (byte)((sr * sp + 255) >> 8);
                            mg = (byte)((sg * sp + 255) >> 8);
                            mb = (byte)((sb * sp + 255) >> 8);

                            dr = activeOptions[parentFilter + (3 * counterDevice)];
                            dg = activeOptions[parentFilter + (3 * counterDevice) + 1];
                            db = activeOptions[parentFilter + (3 * counterDevice) + 2];

                            // da is 255 here too, so these equal the raw destination bytes.
                            da2 = (byte)((dr * da + 255) >> 8);
                            da1 = (byte)((dg * da + 255) >> 8);
                            dp = (byte)((db * da + 255) >> 8);
                            dr = (byte)((mr + da2) - ((mr * da2 + 255) >> 8));
                            dg = (byte)((mg + da1) - ((mg * da1 + 255) >> 8));
                            db = (byte)((mb + dp) - ((mb * dp + 255) >> 8));

                            activeOptions[parentFilter + (3 * counterDevice)] = dr;
                            activeOptions[parentFilter + (3 * counterDevice) + 1] = dg;
                            activeOptions[parentFilter + (3 * counterDevice) + 2] = db;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends a 2-byte source (value, alpha) into a 1-byte single-channel destination treated
        /// as opaque, with pixel i at parentFilter + i.
        /// </summary>
        internal override void ClearVector(byte[] activeOptions, int parentFilter, int messageCount, byte[] cancelID, int versionPosition, byte[] pathSet, int namesInstance)
        {
            unchecked
            {
                byte da = 255;
                byte sp, sa, mr, da2, da1;
                
                for (int counterDevice = 0; counterDevice < messageCount; counterDevice++)
                {
                    // Find source and destination pixels, compute coverage
                    if (pathSet[namesInstance + counterDevice] != 0)
                    {
                        // These are the source value and source alpha bytes of pixel i.
                        mr = cancelID[versionPosition + (2 * counterDevice)];
                        sp = cancelID[versionPosition + (2 * counterDevice) + 1];
                        if (pathSet[namesInstance + counterDevice] < 255)
                        {
                            // Partial coverage scales both the value and its alpha, as with the
                            // color channels in the other overloads of this class.
                            mr = (byte)(((mr * pathSet[namesInstance + counterDevice]) + 255) >> 8);
                            sp = (byte)(((sp * pathSet[namesInstance + counterDevice]) + 255) >> 8);
                        }
                        if (sp != 0)
                        {
                            // sa is the value multiplied again by the scaled alpha. da1 equals the
                            // destination byte because da is 255.
                            sa = (byte)((mr * sp + 255) >> 8);
                            da2 = activeOptions[parentFilter + counterDevice];
                            da1 = (byte)(((da2 * da) + 255) >> 8);
                            // Screen: sa + d − sa·d. Example: sa 50 and d 100 give 150 − ((5000 +
                            // 255) >> 8) = 150 − 20 = 130.
                            da2 = (byte)((sa + da1) - ((sa * da1 + 255) >> 8));
                            activeOptions[parentFilter + counterDevice] = da2;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid-source version: cancelID's low byte is the value and bits 8 to 15 are its alpha.
        /// The upper 16 bits are not read.
        /// </summary>
        internal override void ClearVector(byte[] activeOptions, int parentFilter, int messageCount, int cancelID, byte[] versionPosition, int pathSet)
        {
            unchecked
            {
                byte da = 255;
                byte sp, sa, mr, da2, da1;

                byte sr = (byte)(((cancelID) & 255));
                
                for (int counterDevice = 0; counterDevice < messageCount; counterDevice++)
                {
                    // Find source and destination pixels, compute coverage
                    if (versionPosition[pathSet + counterDevice] != 0)
                    {
                        sp = (byte)(((cancelID >> 8) & 255));
                        // Reread for each pixel because mask scaling overwrites sr and sp.
                        sr = (byte)(((cancelID) & 255));
                        if (versionPosition[pathSet + counterDevice] < 255)
                        {
                            sr = (byte)(((sr * versionPosition[pathSet + counterDevice]) + 255) >> 8);
                            sp = (byte)(((sp * versionPosition[pathSet + counterDevice]) + 255) >> 8);
                        }
                        // A zero scaled alpha leaves the destination byte unchanged.
                        if (sp != 0)
                        {
                            sa = (byte)((sr * sp + 255) >> 8);
                            da2 = activeOptions[parentFilter + counterDevice];
                            da1 = (byte)(((da2 * da) + 255) >> 8);
                            // This is the same screen blend as the pixel-source version. The
                            // result replaces the single destination byte.
                            da2 = (byte)((sa + da1) - ((sa * da1 + 255) >> 8));
                            activeOptions[parentFilter + counterDevice] = da2;
                        }
                    }
                }
            }
        }
    }
}
