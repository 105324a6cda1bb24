/*
 * Blends source pixels into destination pixels in the shape of the premultiplied difference rule.
 * Each channel becomes s + d - 2*min(s*da, d*sa)/255, and alpha becomes sa + da - sa*da/255. Every
 * overload loops over categoryHeader pixels and skips one whose coverage byte is zero. Otherwise
 * it scales the source by coverage, skips again when the scaled alpha is zero, and rewrites the
 * destination pixel in place. The four PublishDisk overloads differ only in layout: packed ARGB
 * ints or four bytes per pixel with alpha last, fed either by a per-pixel source array or by one
 * packed colour.
 */
namespace MivaFen.Render.Mono
{
    internal class QueueSerializer : IconAttribute
    {
        /// <summary>
        /// Per-pixel packed source into packed destination. Offsets are pixel indices, and pathMap
        /// holds one coverage byte per pixel from propStoreSet.
        /// </summary>
        internal override void PublishDisk(int[] parentUserData, int urlEnabled, int categoryHeader, int[] propStoreHeader, int childSyncObject, byte[] pathMap, int propStoreSet)
        {
            // Keeps the (byte) casts truncating to the low eight bits instead of throwing under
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


                // Runs categoryHeader pixels; a count of zero or less changes nothing.
                for (int x = 0; x < categoryHeader; x++)
                {
                    // Zero coverage leaves the destination pixel untouched without reading the
                    // source.
                    if (pathMap[propStoreSet + x] != 0)
                    {
                        sa = (byte)((propStoreHeader[childSyncObject + x] >> 24) & 0xff);
                        sr = (byte)((propStoreHeader[childSyncObject + x] >> 16) & 0xff);
                        sg = (byte)((propStoreHeader[childSyncObject + x] >> 8) & 0xff);
                        sb = (byte)((propStoreHeader[childSyncObject + x]) & 0xff);

                        if (pathMap[propStoreSet + x] < 255)
                        {
                            // Channels and alpha all go through the same (v * cov + 0xff) >> 8
                            // step, so a channel no larger than alpha stays no larger after
                            // scaling. Each line reads only its own value, so the order of the
                            // four lines does not matter.
                            sr = (byte)(((sr * pathMap[propStoreSet + x]) + 0xff) >> 8);
                            sg = (byte)(((sg * pathMap[propStoreSet + x]) + 0xff) >> 8);
                            sb = (byte)(((sb * pathMap[propStoreSet + x]) + 0xff) >> 8);
                            sa = (byte)(((sa * pathMap[propStoreSet + x]) + 0xff) >> 8);
                        }

                        // Only a source that was transparent before scaling reaches zero here,
                        // because any positive product plus 0xff is at least 256.
                        if (sa != 0)
                        {
                            a = (byte)((parentUserData[urlEnabled + x] >> 24) & 0xff);
                            b = (byte)((parentUserData[urlEnabled + x] >> 16) & 0xff);
                            c = (byte)((parentUserData[urlEnabled + x] >> 8) & 0xff);
                            d = (byte)((parentUserData[urlEnabled + x]) & 0xff);

                            // Each product pairs one layer's channel with the other layer's alpha,
                            // and the smaller is subtracted twice. Opaque pixels with sr = 200, b
                            // = 50: min(51000, 12750) = 12750, (25500 + 255) >> 8 = 100, giving
                            // 150. With sa = 128, sr = 64, a = 255, b = 200: min(16320, 25600) =
                            // 16320, (32640 + 255) >> 8 = 128, giving 64 + 200 - 128 = 136.
                            b = (byte)((sr + b) - ((((2 * System.Math.Min(sr * a, b * sa))) + 0xff) >> 8));
                            c = (byte)((sg + c) - ((((2 * System.Math.Min(sg * a, c * sa))) + 0xff) >> 8));
                            d = (byte)((sb + d) - ((((2 * System.Math.Min(sb * a, d * sa))) + 0xff) >> 8));
                            // Alpha is updated after the channels, which read the old destination
                            // alpha in their products.
                            a = (byte)((sa + a) - (((sa * a) + 0xff) >> 8));

                            // Alpha goes back into the top byte of the packed int, with channels
                            // below it in the order they were read.
                            parentUserData[urlEnabled + x] = (a << 24) + (b << 16) + (c << 8) + d;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One packed colour applied to every pixel; childSyncObject is the coverage array and
        /// pathMap is its start index.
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
                        // Unpacked per pixel because the coverage scaling below overwrites these
                        // locals.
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

                        // If the colour's alpha is zero, every pixel of the run is skipped.
                        if (sa != 0)
                        {
                            a = (byte)((parentUserData[urlEnabled + x] >> 24) & 0xff);
                            b = (byte)((parentUserData[urlEnabled + x] >> 16) & 0xff);
                            c = (byte)((parentUserData[urlEnabled + x] >> 8) & 0xff);
                            d = (byte)((parentUserData[urlEnabled + x]) & 0xff);

                            // Same arithmetic as the per-pixel overload; only the source of sr, sg
                            // and sb changes.
                            b = (byte)((sr + b) - ((((2 * System.Math.Min(sr * a, b * sa))) + 0xff) >> 8));
                            c = (byte)((sg + c) - ((((2 * System.Math.Min(sg * a, c * sa))) + 0xff) >> 8));
                            d = (byte)((sb + d) - ((((2 * System.Math.Min(sb * a, d * sa))) + 0xff) >> 8));
                            a = (byte)((sa + a) - (((sa * a) + 0xff) >> 8));

                            parentUserData[urlEnabled + x] = (a << 24) + (b << 16) + (c << 8) + d;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Four bytes per pixel on both sides, from byte offsets childSyncObject and urlEnabled
        /// with stride 4 and alpha in byte 3. Coverage advances one byte per pixel.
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
                        // Byte 0 pairs with sr here and with b below; byte 3 is alpha.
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
                            // Read in the same byte order as the source, so each channel meets its
                            // counterpart.
                            b = parentUserData[urlEnabled + 4 * x];
                            c = parentUserData[urlEnabled + 4 * x + 1];
                            d = parentUserData[urlEnabled + 4 * x + 2];
                            a = parentUserData[urlEnabled + 4 * x + 3];

                            b = (byte)((sr + b) - ((((2 * System.Math.Min(sr * a, b * sa))) + 0xff) >> 8));
                            c = (byte)((sg + c) - ((((2 * System.Math.Min(sg * a, c * sa))) + 0xff) >> 8));
                            d = (byte)((sb + d) - ((((2 * System.Math.Min(sb * a, d * sa))) + 0xff) >> 8));
                            // Alpha comes last so the channel products above used the old
                            // destination alpha.
                            a = (byte)((sa + a) - (((sa * a) + 0xff) >> 8));

                            // Stored back in the order the bytes were read.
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
        /// in byte 3. childSyncObject and pathMap locate the coverage bytes.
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
                        // Re-unpacked for each pixel because the scaling below overwrites these
                        // locals.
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
                            // Stride 4 from urlEnabled, while the coverage index moves by one.
                            b = parentUserData[urlEnabled + 4 * x];
                            c = parentUserData[urlEnabled + 4 * x + 1];
                            d = parentUserData[urlEnabled + 4 * x + 2];
                            a = parentUserData[urlEnabled + 4 * x + 3];

                            b = (byte)((sr + b) - ((((2 * System.Math.Min(sr * a, b * sa))) + 0xff) >> 8));
                            c = (byte)((sg + c) - ((((2 * System.Math.Min(sg * a, c * sa))) + 0xff) >> 8));
                            d = (byte)((sb + d) - ((((2 * System.Math.Min(sb * a, d * sa))) + 0xff) >> 8));
                            // Updated after the channels, which still needed the old destination
                            // alpha.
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
