/*
 * Blends runs of source pixels into destination pixels in place, using the two-branch rule
 * described on the class. Every overload loops over categoryHeader pixels and skips a pixel whose
 * coverage byte is zero. Otherwise it scales the source by that coverage, skips again if the
 * scaled alpha is zero, and rewrites the destination pixel. PublishDisk writes destinations that
 * carry alpha: packed ints with alpha in the top byte, or four bytes per pixel with alpha last.
 * RegisterAspect writes three-byte pixels handled as opaque, and PrintGroup writes one-byte grey
 * pixels handled as opaque. Each comes in a form with a per-pixel source array and offset, and a
 * form with one packed colour.
 */
namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Hard-light style blend. A channel where 2*s &lt; sa uses the multiply form; other channels
    /// use the screen form sa*da - 2*(da-d)*(sa-s). Both forms add the same s*(255-da) + d*(255-sa)
    /// terms. Coverage scales the source alpha here.
    /// </summary>
    internal class GroupAttribute : IconAttribute
    {
        /// <summary>
        /// Per-pixel packed source into packed destination, both indexed by pixel: the destination
        /// from urlEnabled, the source from childSyncObject, and one coverage byte per pixel in
        /// pathMap from propStoreSet. A pixel with zero coverage, or with zero alpha once scaled,
        /// keeps its old destination value.
        /// </summary>
        internal override void PublishDisk(int[] parentUserData, int urlEnabled, int categoryHeader, int[] propStoreHeader, int childSyncObject, byte[] pathMap, int propStoreSet)
        {
            // unchecked makes each (byte) cast below keep the low eight bits rather than throw
            // when the project builds with overflow checking.
            unchecked
            {
                // a is the destination alpha from bits 24-31, and b, c, d are its channels from
                // bits 16-23, 8-15 and 0-7. The same variables then carry the blended values that
                // get repacked.
                byte a;
                byte b;
                byte c;
                byte d;

                // Source alpha and channels, unpacked from the same bit positions and then scaled
                // by coverage before any blending uses them.
                byte sa;
                byte sr;
                byte sg;
                byte sb;


                // categoryHeader is the pixel count; zero or a negative value runs no iterations
                // and leaves the destination unchanged.
                for (int x = 0; x < categoryHeader; x++)
                {
                    // A zero coverage byte skips the pixel before its source value is even read.
                    if (pathMap[propStoreSet + x] != 0)
                    {
                        sa = (byte)((propStoreHeader[childSyncObject + x] >> 24) & 0xff);
                        sr = (byte)((propStoreHeader[childSyncObject + x] >> 16) & 0xff);
                        sg = (byte)((propStoreHeader[childSyncObject + x] >> 8) & 0xff);
                        sb = (byte)((propStoreHeader[childSyncObject + x]) & 0xff);

                        // Alpha and the colour channels are multiplied by coverage here, so the
                        // colour channels stay within the scaled alpha when compared against it
                        // and blended below.
                        if (pathMap[propStoreSet + x] < 255)
                        {
                            // (v * cov + 0xff) >> 8 approximates v * cov / 255. For v = 200 and
                            // cov = 128, 25600 + 255 = 25855 and 25855 >> 8 = 100. At cov = 255
                            // the same formula returns v for every byte value, so the enclosing
                            // test only saves work and never changes the result.
                            sa = (byte)(((sa * pathMap[propStoreSet + x]) + 0xff) >> 8);
                            sr = (byte)(((sr * pathMap[propStoreSet + x]) + 0xff) >> 8);
                            sg = (byte)(((sg * pathMap[propStoreSet + x]) + 0xff) >> 8);
                            sb = (byte)(((sb * pathMap[propStoreSet + x]) + 0xff) >> 8);
                        }

                        // Coverage is nonzero here, and any positive product plus 0xff reaches at
                        // least 256. So a nonzero source alpha stays at least 1 after scaling, and
                        // this skip fires only for sources that were already transparent.
                        if (sa != 0)
                        {
                            // The destination is unpacked only for pixels that will actually be
                            // rewritten.
                            a = (byte)((parentUserData[urlEnabled + x] >> 24) & 0xff);
                            b = (byte)((parentUserData[urlEnabled + x] >> 16) & 0xff);
                            c = (byte)((parentUserData[urlEnabled + x] >> 8) & 0xff);
                            d = (byte)((parentUserData[urlEnabled + x]) & 0xff);

                            // y and z are the uncovered shares of destination and source alpha.
                            // They weight the terms where only one layer contributes; an opaque
                            // destination makes y zero.
                            byte y = (byte)(255 - a);
                            byte z = (byte)(255 - sa);

                            // sa * a is taken before a is overwritten further down. Byte operands
                            // promote to int, so none of the channel sums wraps before its shift.
                            int multAcc = (sa * a);

                            // 2 * sr < sa picks the branch separately for each channel. Opaque
                            // source and destination with sr = 100, b = 50: 200 < 255 takes the
                            // first form, 2*100*50 = 10000, and 10000 >> 8 = 39. With sr = 200,
                            // 400 is not below 255, so the second form gives 65025 - 2*205*55 +
                            // 255 = 42730, and 42730 >> 8 = 166.
                            b = (byte)((((2 * sr)<sa ?((2 * sr * b) + (sr * y) + (b * z)): multAcc - (2*(a-b)*(sa-sr))+(sr * y) + (b * z)+0xff))>>8);
                            c = (byte)((((2 * sg)<sa ?((2 * sg * c) + (sg * y) + (c * z)): multAcc - (2*(a-c)*(sa-sg))+(sg * y) + (c * z)+0xff))>>8);
                            d = (byte)((((2 * sb)<sa ?((2 * sb * d) + (sb * y) + (d * z)): multAcc - (2*(a-d)*(sa-sb))+(sb * y) + (d * z)+0xff))>>8);
                            // Alpha must be updated after the three channel lines, which still
                            // read the old destination alpha through a, y and multAcc. It computes
                            // sa + a - sa*a/255; sa = 128, a = 200 gives 328 - 100 = 228.
                            a = (byte)((sa + a) - (((sa * a) + 0xff) >> 8));

                            // Alpha returns to the top byte. When a is 128 or more, a << 24 sets
                            // the sign bit, which is how such packed values sit in an int.
                            parentUserData[urlEnabled + x] = (a << 24) + (b << 16) + (c << 8) + d;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid packed ARGB colour blended hard-light style into packed 32-bit destination pixels.
        /// The colour's alpha and channels are scaled by coverage.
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
                    // In this overload childSyncObject is the coverage array, pathMap is its start
                    // index, and propStoreHeader is the single packed colour applied to every
                    // pixel.
                    if (childSyncObject[pathMap + x] != 0)
                    {
                        // The colour is unpacked again for each pixel because the coverage scaling
                        // overwrites sa, sr, sg and sb. Unpacking once before the loop would carry
                        // one pixel's scaled values into the next.
                        sa = (byte)((propStoreHeader >> 24) & 0xff);
                        sr = (byte)((propStoreHeader >> 16) & 0xff);
                        sg = (byte)((propStoreHeader >> 8) & 0xff);
                        sb = (byte)((propStoreHeader) & 0xff);

                        if (childSyncObject[pathMap + x] < 255)
                        {
                            sa = (byte)(((sa * childSyncObject[pathMap + x]) + 0xff) >> 8);
                            sr = (byte)(((sr * childSyncObject[pathMap + x]) + 0xff) >> 8);
                            sg = (byte)(((sg * childSyncObject[pathMap + x]) + 0xff) >> 8);
                            sb = (byte)(((sb * childSyncObject[pathMap + x]) + 0xff) >> 8);
                        }

                        // sa becomes zero here only when the colour's own alpha is zero, in which
                        // case every pixel of the run is skipped.
                        if (sa != 0)
                        {
                            a = (byte)((parentUserData[urlEnabled + x] >> 24) & 0xff);
                            b = (byte)((parentUserData[urlEnabled + x] >> 16) & 0xff);
                            c = (byte)((parentUserData[urlEnabled + x] >> 8) & 0xff);
                            d = (byte)((parentUserData[urlEnabled + x]) & 0xff);

                            byte y = (byte)(255 - a);
                            byte z = (byte)(255 - sa);
                            int multAcc = (sa * a);


                            // Same per-channel branch and arithmetic as the per-pixel overload;
                            // only where sr, sg and sb come from differs.
                            b = (byte)((((2 * sr)<sa ?((2 * sr * b) + (sr * y) + (b * z)): multAcc - (2*(a-b)*(sa-sr))+(sr * y) + (b * z)+0xff))>>8);
                            c = (byte)((((2 * sg)<sa ?((2 * sg * c) + (sg * y) + (c * z)): multAcc - (2*(a-c)*(sa-sg))+(sg * y) + (c * z)+0xff))>>8);
                            d = (byte)((((2 * sb)<sa ?((2 * sb * d) + (sb * y) + (d * z)): multAcc - (2*(a-d)*(sa-sb))+(sb * y) + (d * z)+0xff))>>8);
                            // Updated after the channels for the same reason as above: the channel
                            // lines need the old destination alpha.
                            a = (byte)((sa + a) - (((sa * a) + 0xff) >> 8));

                            parentUserData[urlEnabled + x] = (a << 24) + (b << 16) + (c << 8) + d;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Four bytes per pixel in source and destination, from byte offsets childSyncObject and
        /// urlEnabled with a stride of 4; bytes 0-2 are channels and byte 3 is alpha. Coverage
        /// stays one byte per pixel from propStoreSet, so it is indexed by x rather than 4 * x.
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
                        // Byte 0 pairs with sr here and with b below, the channel that sits in
                        // bits 16-23 in the packed overloads; byte 3 is alpha.
                        sr = propStoreHeader[childSyncObject + 4 * x];
                        sg = propStoreHeader[childSyncObject + 4 * x + 1];
                        sb = propStoreHeader[childSyncObject + 4 * x + 2];
                        sa = propStoreHeader[childSyncObject + 4 * x + 3];

                        if (pathMap[propStoreSet + x] < 255)
                        {
                            sa = (byte)(((sa * pathMap[propStoreSet + x]) + 0xff) >> 8);
                            sr = (byte)(((sr * pathMap[propStoreSet + x]) + 0xff) >> 8);
                            sg = (byte)(((sg * pathMap[propStoreSet + x]) + 0xff) >> 8);
                            sb = (byte)(((sb * pathMap[propStoreSet + x]) + 0xff) >> 8);
                        }

                        if (sa != 0)
                        {
                            // Destination bytes are read in the same order as the source bytes, so
                            // each channel is blended with its counterpart.
                            b = parentUserData[urlEnabled + 4 * x];
                            c = parentUserData[urlEnabled + 4 * x + 1];
                            d = parentUserData[urlEnabled + 4 * x + 2];
                            a = parentUserData[urlEnabled + 4 * x + 3];

                            byte y = (byte)(255 - a);
                            byte z = (byte)(255 - sa);
                            int multAcc = (sa * a);

                            // The arithmetic matches the packed overloads exactly; only the loads
                            // and stores around it change.
                            b = (byte)((((2 * sr)<sa ?((2 * sr * b) + (sr * y) + (b * z)): multAcc - (2*(a-b)*(sa-sr))+(sr * y) + (b * z)+0xff))>>8);
                            c = (byte)((((2 * sg)<sa ?((2 * sg * c) + (sg * y) + (c * z)): multAcc - (2*(a-c)*(sa-sg))+(sg * y) + (c * z)+0xff))>>8);
                            d = (byte)((((2 * sb)<sa ?((2 * sb * d) + (sb * y) + (d * z)): multAcc - (2*(a-d)*(sa-sb))+(sb * y) + (d * z)+0xff))>>8);
                            // Alpha is computed last because the three lines above still depend on
                            // the old value of a.
                            a = (byte)((sa + a) - (((sa * a) + 0xff) >> 8));

                            // Four byte stores take the place of the single packed store, in the
                            // same order as the loads.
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
        /// The colour here is a packed int with alpha in bits 24-31, while the destination keeps
        /// alpha in its fourth byte. childSyncObject is the coverage array and pathMap is its start
        /// index.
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
                        // Unpacked inside the loop because the coverage scaling below overwrites
                        // these locals for each pixel.
                        sa = (byte)((propStoreHeader >> 24) & 0xff);
                        sr = (byte)((propStoreHeader >> 16) & 0xff);
                        sg = (byte)((propStoreHeader >> 8) & 0xff);
                        sb = (byte)((propStoreHeader) & 0xff);

                        if (childSyncObject[pathMap + x] < 255)
                        {
                            sa = (byte)(((sa * childSyncObject[pathMap + x]) + 0xff) >> 8);
                            sr = (byte)(((sr * childSyncObject[pathMap + x]) + 0xff) >> 8);
                            sg = (byte)(((sg * childSyncObject[pathMap + x]) + 0xff) >> 8);
                            sb = (byte)(((sb * childSyncObject[pathMap + x]) + 0xff) >> 8);
                        }

                        if (sa != 0)
                        {
                            // Stride 4 from byte offset urlEnabled; the coverage index, by
                            // contrast, advances one byte per pixel.
                            b = parentUserData[urlEnabled + 4 * x];
                            c = parentUserData[urlEnabled + 4 * x + 1];
                            d = parentUserData[urlEnabled + 4 * x + 2];
                            a = parentUserData[urlEnabled + 4 * x + 3];

                            byte y = (byte)(255 - a);
                            byte z = (byte)(255 - sa);
                            int multAcc = (sa * a);

                            b = (byte)((((2 * sr)<sa ?((2 * sr * b) + (sr * y) + (b * z)): multAcc - (2*(a-b)*(sa-sr))+(sr * y) + (b * z)+0xff))>>8);
                            c = (byte)((((2 * sg)<sa ?((2 * sg * c) + (sg * y) + (c * z)): multAcc - (2*(a-c)*(sa-sg))+(sg * y) + (c * z)+0xff))>>8);
                            d = (byte)((((2 * sb)<sa ?((2 * sb * d) + (sb * y) + (d * z)): multAcc - (2*(a-d)*(sa-sb))+(sb * y) + (d * z)+0xff))>>8);
                            // Alpha follows the channels so that y and multAcc above were built
                            // from the old destination alpha.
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

        /// <summary>
        /// Four-byte source pixels blended into three-byte destination pixels that have no alpha
        /// byte and are handled as fully opaque. The source stride is 4 from childSyncObject and
        /// the destination stride is 3 from urlEnabled. The source alpha byte weights the blend,
        /// but no alpha is written back.
        /// </summary>
        internal override void RegisterAspect(byte[] parentUserData, int urlEnabled, int categoryHeader, byte[] propStoreHeader, int childSyncObject, byte[] pathMap, int propStoreSet)
        {
            unchecked
            {
                // With the destination alpha fixed at 255, y becomes 0 and multAcc becomes sa *
                // 255. The s * y terms vanish, and the first form reduces to 2*s*d + d*(255 - sa).
                const byte a = 255;
                for (int x = 0; x < categoryHeader; x++)
                {
                    if (pathMap[propStoreSet + x] != 0)
                    {

                        byte sr;
                        byte sg;
                        byte sb;
                        byte sa;
                        sr = propStoreHeader[childSyncObject + 4 * x];
                        sg = propStoreHeader[childSyncObject + 4 * x + 1];
                        sb = propStoreHeader[childSyncObject + 4 * x + 2];
                        // The fourth source byte is alpha; the destination has no matching byte.
                        sa = propStoreHeader[childSyncObject + 4 * x + 3];

                        if (pathMap[propStoreSet + x] < 255)
                        {
                            sa = (byte)(((sa * pathMap[propStoreSet + x]) + 0xff) >> 8);
                            sr = (byte)(((sr * pathMap[propStoreSet + x]) + 0xff) >> 8);
                            sg = (byte)(((sg * pathMap[propStoreSet + x]) + 0xff) >> 8);
                            sb = (byte)(((sb * pathMap[propStoreSet + x]) + 0xff) >> 8);
                        }

                        if (sa != 0)
                        {
                            byte b;
                            byte c;
                            byte d;
                            // Three bytes per destination pixel, hence 3 * x, while the source
                            // uses 4 * x.
                            b = parentUserData[urlEnabled + 3 * x];
                            c = parentUserData[urlEnabled + 3 * x + 1];
                            d = parentUserData[urlEnabled + 3 * x + 2];

                            byte y = (byte)(255 - a);
                            byte z = (byte)(255 - sa);
                            int multAcc = (sa * a);

                            // Worked case with sa = 128, sr = 50, b = 200: 100 < 128 takes the
                            // first form, 2*50*200 + 200*127 = 45400, and 45400 >> 8 = 177.
                            b = (byte)((2 * sr < sa ? ((2 * sr * b) + (sr * y) + (b * z)) : multAcc - (2 * (a - b) * (sa - sr)) + (sr * y) + (b * z) + 0xff) >> 8);
                            c = (byte)((2 * sg < sa ? ((2 * sg * c) + (sg * y) + (c * z)) : multAcc - (2 * (a - c) * (sa - sg)) + (sg * y) + (c * z) + 0xff) >> 8);
                            d = (byte)((2 * sb < sa ? ((2 * sb * d) + (sb * y) + (d * z)) : multAcc - (2 * (a - d) * (sa - sb)) + (sb * y) + (d * z) + 0xff) >> 8);

                            // Only the three channel bytes are stored; the destination is treated
                            // as opaque both before and after.
                            parentUserData[urlEnabled + 3 * x] = b;
                            parentUserData[urlEnabled + 3 * x + 1] = c;
                            parentUserData[urlEnabled + 3 * x + 2] = d;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid packed ARGB colour blended hard-light style into 3-byte opaque R, G, B pixels.
        /// The colour's alpha and channels are scaled by coverage.
        /// </summary>
        internal override void RegisterAspect(byte[] parentUserData, int urlEnabled, int categoryHeader, int propStoreHeader, byte[] childSyncObject, int pathMap)
        {
            unchecked
            {
                // The three-byte destination is opaque, so its alpha is the constant 255 exactly
                // as in the per-pixel form.
                const byte a = 255;
                for (int x = 0; x < categoryHeader; x++)
                {
                    if (childSyncObject[pathMap + x] != 0)
                    {
                        byte sr;
                        byte sg;
                        byte sb;
                        byte sa;
                        
                        // Re-unpacked per pixel since the coverage scaling below replaces these
                        // values.
                        sa = (byte)((propStoreHeader >> 24) & 0xff);
                        sr = (byte)((propStoreHeader >> 16) & 0xff);
                        sg = (byte)((propStoreHeader >> 8) & 0xff);
                        sb = (byte)((propStoreHeader) & 0xff);

                        if (childSyncObject[pathMap + x] < 255)
                        {
                            sa = (byte)(((sa * childSyncObject[pathMap + x]) + 0xff) >> 8);
                            sr = (byte)(((sr * childSyncObject[pathMap + x]) + 0xff) >> 8);
                            sg = (byte)(((sg * childSyncObject[pathMap + x]) + 0xff) >> 8);
                            sb = (byte)(((sb * childSyncObject[pathMap + x]) + 0xff) >> 8);
                        }

                        if (sa != 0)
                        {
                            byte b;
                            byte c;
                            byte d;
                            // Destination stride 3 from urlEnabled; coverage in childSyncObject
                            // advances one byte per pixel from pathMap.
                            b = parentUserData[urlEnabled + 3 * x];
                            c = parentUserData[urlEnabled + 3 * x + 1];
                            d = parentUserData[urlEnabled + 3 * x + 2];

                            byte y = (byte)(255 - a);
                            byte z = (byte)(255 - sa);
                            int multAcc = (sa * a);

                            // With full coverage and an opaque colour where sr = sa = 255, the
                            // second form gives 65025 - 0 + 0 + 0 + 255 = 65280, so the channel
                            // becomes 255 whatever b was.
                            b = (byte)((2 * sr < sa ? ((2 * sr * b) + (sr * y) + (b * z)) : multAcc - (2 * (a - b) * (sa - sr)) + (sr * y) + (b * z) + 0xff) >> 8);
                            c = (byte)((2 * sg < sa ? ((2 * sg * c) + (sg * y) + (c * z)) : multAcc - (2 * (a - c) * (sa - sg)) + (sg * y) + (c * z) + 0xff) >> 8);
                            d = (byte)((2 * sb < sa ? ((2 * sb * d) + (sb * y) + (d * z)) : multAcc - (2 * (a - d) * (sa - sb)) + (sb * y) + (d * z) + 0xff) >> 8);

                            parentUserData[urlEnabled + 3 * x] = b;
                            parentUserData[urlEnabled + 3 * x + 1] = c;
                            parentUserData[urlEnabled + 3 * x + 2] = d;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Two-byte source pixels, a grey value then its alpha, blended into one-byte grey
        /// destination pixels handled as opaque. The source stride is 2 from childSyncObject; the
        /// destination stride is 1 from urlEnabled, the same as coverage.
        /// </summary>
        internal override void PrintGroup(byte[] parentUserData, int urlEnabled, int categoryHeader, byte[] propStoreHeader, int childSyncObject, byte[] pathMap, int propStoreSet)
        {
            unchecked
            {
                // Destination alpha is fixed at 255, so y is 0 here as in the three-byte forms.
                const byte a = 255;
                for (int x = 0; x < categoryHeader; x++)
                {
                    if (pathMap[propStoreSet + x] != 0)
                    {

                        byte sr;
                        byte sa;
                        // Byte 0 of each source pair is the grey value and byte 1 is its alpha.
                        sr = propStoreHeader[childSyncObject + 2 * x];
                        sa = propStoreHeader[childSyncObject + 2 * x + 1];

                        if (pathMap[propStoreSet + x] < 255)
                        {
                            sa = (byte)(((sa * pathMap[propStoreSet + x]) + 0xff) >> 8);
                            sr = (byte)(((sr * pathMap[propStoreSet + x]) + 0xff) >> 8);
                        }

                        if (sa != 0)
                        {
                            byte b;
                            b = parentUserData[urlEnabled + x];

                            byte y = (byte)(255 - a);
                            byte z = (byte)(255 - sa);
                            int multAcc = (sa * a);

                            // Worked case with sa = 255, sr = 200, b = 100: 400 is not below 255,
                            // so 65025 - 2*155*55 + 255 = 48230, and 48230 >> 8 = 188.
                            b = (byte)((2 * sr < sa ? ((2 * sr * b) + (sr * y) + (b * z)) : multAcc - (2 * (a - b) * (sa - sr)) + (sr * y) + (b * z) + 0xff) >> 8);

                            parentUserData[urlEnabled + x] = b;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One grey value with alpha, packed into the low 16 bits of propStoreHeader: alpha in bits
        /// 8-15 and value in bits 0-7. Higher bits are never read, and coverage comes from
        /// childSyncObject starting at pathMap.
        /// </summary>
        internal override void PrintGroup(byte[] parentUserData, int urlEnabled, int categoryHeader, int propStoreHeader, byte[] childSyncObject, int pathMap)
        {
            unchecked
            {
                const byte a = 255;

                for (int x = 0; x < categoryHeader; x++)
                {
                    if (childSyncObject[pathMap + x] != 0)
                    {
                        byte sr;
                        byte sa;

                        // Unpacked for each pixel because the coverage scaling overwrites sa and
                        // sr.
                        sa = (byte)((propStoreHeader >> 8) & 0xff);
                        sr = (byte)((propStoreHeader) & 0xff);

                        if (childSyncObject[pathMap + x] < 255)
                        {
                            sa = (byte)(((sa * childSyncObject[pathMap + x]) + 0xff) >> 8);
                            sr = (byte)(((sr * childSyncObject[pathMap + x]) + 0xff) >> 8);
                        }

                        // When the packed alpha is zero, every pixel of the run is skipped.
                        if (sa != 0)
                        {
                            byte b;
                            b = parentUserData[urlEnabled + x];

                            byte y = (byte)(255 - a);
                            byte z = (byte)(255 - sa);
                            int multAcc = (sa * a);

                            b = (byte)((2 * sr < sa ? ((2 * sr * b) + (sr * y) + (b * z)) : multAcc - (2 * (a - b) * (sa - sr)) + (sr * y) + (b * z) + 0xff) >> 8);

                            // Only the grey byte is written back; the destination holds no alpha.
                            parentUserData[urlEnabled + x] = b;
                        }
                    }
                }
            }
        }
    }
}
