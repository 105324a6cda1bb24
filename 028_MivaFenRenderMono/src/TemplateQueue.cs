/*
 * Blends source pixels into destination pixels in the shape of the exclusion rule. The channel sum
 * s*da + d*sa - 2*s*d + s*(255 - da) + d*(255 - sa) collapses to 255*(s + d) - 2*s*d, so each
 * channel ends near s + d - 2*s*d/255, and alpha becomes sa + da - sa*da/255. Every overload loops
 * over categoryHeader pixels and skips zero-coverage pixels. It scales the source by coverage,
 * skips zero scaled alpha, and rewrites the pixel in place. The four PublishDisk overloads cover
 * packed ARGB ints or four bytes per pixel, each with a per-pixel source or one packed colour.
 */
namespace MivaFen.Render.Mono
{
    internal class TemplateQueue : IconAttribute
    {
        /// <summary>
        /// Per-pixel packed source into packed destination, indexed by pixel from childSyncObject
        /// and urlEnabled, with one coverage byte per pixel in pathMap from propStoreSet.
        /// </summary>
        internal override void PublishDisk(int[] parentUserData, int urlEnabled, int categoryHeader, int[] propStoreHeader, int childSyncObject, byte[] pathMap, int propStoreSet)
        {
            // The (byte) casts below keep their low eight bits here instead of throwing under
            // overflow checking.
            unchecked
            {
                byte a;
                byte b;
                byte c;
                byte d;

                byte sa;
                byte sr;
                byte sg;
                byte sb;


                // categoryHeader pixels are visited; zero or less does nothing.
                for (int x = 0; x < categoryHeader; x++)
                {
                    // Zero coverage skips the pixel entirely.
                    if (pathMap[propStoreSet + x] != 0)
                    {
                        sa = (byte)((propStoreHeader[childSyncObject + x] >> 24) & 0xff);
                        sr = (byte)((propStoreHeader[childSyncObject + x] >> 16) & 0xff);
                        sg = (byte)((propStoreHeader[childSyncObject + x] >> 8) & 0xff);
                        sb = (byte)((propStoreHeader[childSyncObject + x]) & 0xff);

                        if (pathMap[propStoreSet + x] < 255)
                        {
                            // Scales channels and alpha by the same (v * cov + 0xff) >> 8 factor;
                            // cov = 128 turns 200 into 100.
                            sr = (byte)(((sr * pathMap[propStoreSet + x]) + 0xff) >> 8);
                            sg = (byte)(((sg * pathMap[propStoreSet + x]) + 0xff) >> 8);
                            sb = (byte)(((sb * pathMap[propStoreSet + x]) + 0xff) >> 8);
                            sa = (byte)(((sa * pathMap[propStoreSet + x]) + 0xff) >> 8);
                        }

                        // Reaches zero only when the source alpha was zero before scaling.
                        if (sa != 0)
                        {
                            a = (byte)((parentUserData[urlEnabled + x] >> 24) & 0xff);
                            b = (byte)((parentUserData[urlEnabled + x] >> 16) & 0xff);
                            c = (byte)((parentUserData[urlEnabled + x] >> 8) & 0xff);
                            d = (byte)((parentUserData[urlEnabled + x]) & 0xff);

                            // y and z weight the terms where only one layer is present. Adding
                            // them to the cross terms is what makes the sum collapse to 255*(s +
                            // d) - 2*s*d for any alpha pair.
                            byte y = (byte)(255 - a);
                            byte z = (byte)(255 - sa);

                            // Opaque case with sr = 200, b = 100: 255*300 - 40000 = 36500, and
                            // (36500 + 255) >> 8 = 143. With sa = 128, sr = 64, a = 255, b = 200:
                            // 16320 + 25600 - 25600 + 0 + 25400 = 41720, and (41720 + 255) >> 8 =
                            // 163.
                            b = (byte)((((sr * a) + (b * sa) - (2 * sr * b) + (sr * y) + (b * z))+0xff)>>8);
                            c = (byte)((((sg * a) + (c * sa) - (2 * sg * c) + (sg * y) + (c * z)) + 0xff) >> 8);
                            d = (byte)((((sb * a) + (d * sa) - (2 * sb * d) + (sb * y) + (d * z)) + 0xff) >> 8);
                            // Alpha is overwritten only after the channels, whose a and y terms
                            // need the old destination alpha.
                            a = (byte)((sa + a) - (((sa * a) + 0xff) >> 8));

                            // Repacked with alpha in the top byte.
                            parentUserData[urlEnabled + x] = (a << 24) + (b << 16) + (c << 8) + d;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One packed colour for every pixel; childSyncObject is the coverage array and pathMap is
        /// its start index.
        /// </summary>
        internal override void PublishDisk(int[] parentUserData, int urlEnabled, int categoryHeader, int propStoreHeader, byte[] childSyncObject, int pathMap)
        {
            unchecked
            {
                byte a;
                byte b;
                byte c;
                byte d;

                byte sa;
                byte sr;
                byte sg;
                byte sb;

                for (int x = 0; x < categoryHeader; x++)
                {
                    if (childSyncObject[pathMap + x] != 0)
                    {
                        // Unpacked for each pixel since coverage scaling overwrites these locals.
                        sa = (byte)((propStoreHeader >> 24) & 0xff);
                        sr = (byte)((propStoreHeader >> 16) & 0xff);
                        sg = (byte)((propStoreHeader >> 8) & 0xff);
                        sb = (byte)((propStoreHeader) & 0xff);

                        if (childSyncObject[pathMap + x] < 255)
                        {
                            sr = (byte)(((sr * childSyncObject[pathMap + x]) + 0xff) >> 8);
                            sg = (byte)(((sg * childSyncObject[pathMap + x]) + 0xff) >> 8);
                            sb = (byte)(((sb * childSyncObject[pathMap + x]) + 0xff) >> 8);
                            sa = (byte)(((sa * childSyncObject[pathMap + x]) + 0xff) >> 8);
                        }

                        // A colour with zero alpha skips the whole run.
                        if (sa != 0)
                        {
                            a = (byte)((parentUserData[urlEnabled + x] >> 24) & 0xff);
                            b = (byte)((parentUserData[urlEnabled + x] >> 16) & 0xff);
                            c = (byte)((parentUserData[urlEnabled + x] >> 8) & 0xff);
                            d = (byte)((parentUserData[urlEnabled + x]) & 0xff);

                            byte y = (byte)(255 - a);
                            byte z = (byte)(255 - sa);

                            // Same collapsing sum as the per-pixel overload.
                            b = (byte)((((sr * a) + (b * sa) - (2 * sr * b) + (sr * y) + (b * z)) + 0xff) >> 8);
                            c = (byte)((((sg * a) + (c * sa) - (2 * sg * c) + (sg * y) + (c * z)) + 0xff) >> 8);
                            d = (byte)((((sb * a) + (d * sa) - (2 * sb * d) + (sb * y) + (d * z)) + 0xff) >> 8);
                            a = (byte)((sa + a) - (((sa * a) + 0xff) >> 8));

                            parentUserData[urlEnabled + x] = (a << 24) + (b << 16) + (c << 8) + d;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Four bytes per pixel on both sides from byte offsets childSyncObject and urlEnabled,
        /// stride 4, alpha in byte 3. Coverage advances by one per pixel.
        /// </summary>
        internal override void PublishDisk(byte[] parentUserData, int urlEnabled, int categoryHeader, byte[] propStoreHeader, int childSyncObject, byte[] pathMap, int propStoreSet)
        {
            unchecked
            {
                byte a;
                byte b;
                byte c;
                byte d;

                byte sa;
                byte sr;
                byte sg;
                byte sb;

                for (int x = 0; x < categoryHeader; x++)
                {
                    if (pathMap[propStoreSet + x] != 0)
                    {
                        // Byte 0 pairs with sr and, below, with b; byte 3 is alpha.
                        sr = propStoreHeader[childSyncObject + 4 * x];
                        sg = propStoreHeader[childSyncObject + 4 * x + 1];
                        sb = propStoreHeader[childSyncObject + 4 * x + 2];
                        sa = propStoreHeader[childSyncObject + 4 * x + 3];

                        if (pathMap[propStoreSet + x] < 255)
                        {
                            sr = (byte)(((sr * pathMap[propStoreSet + x]) + 0xff) >> 8);
                            sg = (byte)(((sg * pathMap[propStoreSet + x]) + 0xff) >> 8);
                            sb = (byte)(((sb * pathMap[propStoreSet + x]) + 0xff) >> 8);
                            sa = (byte)(((sa * pathMap[propStoreSet + x]) + 0xff) >> 8);
                        }

                        if (sa != 0)
                        {
                            // Read in the same order as the source bytes.
                            b = parentUserData[urlEnabled + 4 * x];
                            c = parentUserData[urlEnabled + 4 * x + 1];
                            d = parentUserData[urlEnabled + 4 * x + 2];
                            a = parentUserData[urlEnabled + 4 * x + 3];

                            byte y = (byte)(255 - a);
                            byte z = (byte)(255 - sa);


                            // Arithmetic identical to the packed overloads; only the loads and
                            // stores differ.
                            b = (byte)((((sr * a) + (b * sa) - (2 * sr * b) + (sr * y) + (b * z)) + 0xff) >> 8);
                            c = (byte)((((sg * a) + (c * sa) - (2 * sg * c) + (sg * y) + (c * z)) + 0xff) >> 8);
                            d = (byte)((((sb * a) + (d * sa) - (2 * sb * d) + (sb * y) + (d * z)) + 0xff) >> 8);
                            // Alpha last, after the channels have used the old value.
                            a = (byte)((sa + a) - (((sa * a) + 0xff) >> 8));

                            // Stored back in the order read.
                            parentUserData[urlEnabled + 4 * x] = b;
                            parentUserData[urlEnabled + 4 * x + 1] = c;
                            parentUserData[urlEnabled + 4 * x + 2] = d;
                            parentUserData[urlEnabled + 4 * x + 3] = a;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A packed colour with alpha in bits 24-31, blended into four-byte pixels that keep alpha
        /// in byte 3. childSyncObject and pathMap give the coverage bytes.
        /// </summary>
        internal override void PublishDisk(byte[] parentUserData, int urlEnabled, int categoryHeader, int propStoreHeader, byte[] childSyncObject, int pathMap)
        {
            unchecked
            {
                byte a;
                byte b;
                byte c;
                byte d;

                byte sa;
                byte sr;
                byte sg;
                byte sb;

                for (int x = 0; x < categoryHeader; x++)
                {
                    if (childSyncObject[pathMap + x] != 0)
                    {
                        // Re-unpacked per pixel because scaling overwrites these locals.
                        sa = (byte)((propStoreHeader >> 24) & 0xff);
                        sr = (byte)((propStoreHeader >> 16) & 0xff);
                        sg = (byte)((propStoreHeader >> 8) & 0xff);
                        sb = (byte)((propStoreHeader) & 0xff);

                        if (childSyncObject[pathMap + x] < 255)
                        {
                            sr = (byte)(((sr * childSyncObject[pathMap + x]) + 0xff) >> 8);
                            sg = (byte)(((sg * childSyncObject[pathMap + x]) + 0xff) >> 8);
                            sb = (byte)(((sb * childSyncObject[pathMap + x]) + 0xff) >> 8);
                            sa = (byte)(((sa * childSyncObject[pathMap + x]) + 0xff) >> 8);
                        }

                        if (sa != 0)
                        {
                            // Stride 4 from urlEnabled; the coverage index moves by one.
                            b = parentUserData[urlEnabled + 4 * x];
                            c = parentUserData[urlEnabled + 4 * x + 1];
                            d = parentUserData[urlEnabled + 4 * x + 2];
                            a = parentUserData[urlEnabled + 4 * x + 3];

                            byte y = (byte)(255 - a);
                            byte z = (byte)(255 - sa);


                            b = (byte)((((sr * a) + (b * sa) - (2 * sr * b) + (sr * y) + (b * z)) + 0xff) >> 8);
                            c = (byte)((((sg * a) + (c * sa) - (2 * sg * c) + (sg * y) + (c * z)) + 0xff) >> 8);
                            d = (byte)((((sb * a) + (d * sa) - (2 * sb * d) + (sb * y) + (d * z)) + 0xff) >> 8);
                            // Updated after the channels so their a and y terms saw the old
                            // destination alpha.
                            a = (byte)((sa + a) - (((sa * a) + 0xff) >> 8));

                            parentUserData[urlEnabled + 4 * x] = b;
                            parentUserData[urlEnabled + 4 * x + 1] = c;
                            parentUserData[urlEnabled + 4 * x + 2] = d;
                            parentUserData[urlEnabled + 4 * x + 3] = a;
                        }
                    }
                }
            }
        }
    }
}
