/*
 * Blends a source into a run of destination pixels, one pixel per loop step, and writes the
 * results in place. Each source pixel's alpha is scaled by a coverage byte for that pixel and then
 * halved, so no source pixel lands at more than half opacity. Each overload pairs one destination
 * layout (packed 32-bit ARGB ints, 4-byte R,G,B,A, 1-byte gray, 2-byte gray+alpha, or 3-byte
 * R,G,B) with a source, which is either an array read from an offset or one packed colour reused
 * for every pixel. Where the destination stores alpha and isn't opaque, the new alpha follows d +
 * s − d·s and the source weight is rescaled by it. Destinations without alpha get a plain weighted
 * mix, and pixels whose effective alpha is zero are left untouched.
 */
namespace MivaFen.Render.Mono
{
    /// <summary>
    /// ImageStack declares no fields, so every method works only on its arguments and the arrays
    /// they point to.
    /// </summary>
    internal class ImageStack : IconAttribute
    {
        public ImageStack()
        {
        }

        /// <summary>
        /// Blends packed ARGB ints (alpha in bits 24–31, red 16–23, green 8–15, blue 0–7) from a
        /// source array into a destination array. Source pixel i is at childSyncObject + i, its
        /// coverage byte at propStoreSet + i, and its destination at urlEnabled + i.
        /// </summary>
        internal override void PublishDisk(int[] parentUserData, int urlEnabled, int categoryHeader, int[] propStoreHeader, int childSyncObject, byte[] pathMap, int propStoreSet)
        {
            var index = 0;
            while (index < categoryHeader)
            {
                // Coverage scaling rounds by adding 0xff before the shift. Alpha 255 at coverage
                // 255 gives (65025 + 255) >> 8 = 255, while coverage 0 gives 255 >> 8 = 0, so an
                // uncovered pixel ends at zero and is skipped.
                var srcAlpha = (byte)((((propStoreHeader[childSyncObject + index] >> 24) & 0xff)*pathMap[propStoreSet + index] + 0xff) >> 8);
                // Halving caps the effective alpha at 127: a fully opaque, fully covered source
                // pixel blends with weight 127/255 ≈ 0.498.
                srcAlpha /= 2;
                if (srcAlpha != 0)
                {
                    if (srcAlpha == 0xff)
                    {
                        parentUserData[urlEnabled + index] = propStoreHeader[childSyncObject + index];
                    }
                    else
                    {
                        var srcRed = (byte)((propStoreHeader[childSyncObject + index] >> 0x10) & 0xff);
                        var srcGreen = (byte)((propStoreHeader[childSyncObject + index] >> 8) & 0xff);
                        var srcBlue = (byte)(propStoreHeader[childSyncObject + index] & 0xff);
                        // The destination alpha is read before the channel mix because it decides
                        // whether the weight must be rescaled below.
                        var dstAlpha = (byte)((parentUserData[urlEnabled + index] >> 24) & 0xff);
                        var dstRed = (byte)((parentUserData[urlEnabled + index] >> 0x10) & 0xff);
                        var dstGreen = (byte)((parentUserData[urlEnabled + index] >> 8) & 0xff);
                        var dstBlue = (byte)(parentUserData[urlEnabled + index] & 0xff);
                        // For an opaque destination this weight is used as is, and the stored
                        // alpha stays 0xff.
                        var srcWeight = srcAlpha/255.0;
                        // For a translucent destination the new alpha is d + s − d·s, and dividing
                        // by it gives the source's share of the result. With d = 0, outAlpha
                        // equals s and the weight becomes 1, so the source colour replaces the
                        // destination. Since s > 0 here, outAlpha > 0 and the division is defined.
                        if (dstAlpha != 0xff)
                        {
                            var outAlpha = dstAlpha/255.0;
                            outAlpha = (outAlpha + srcWeight) - (outAlpha*srcWeight);
                            // The byte cast truncates, so 0.5·255 = 127.5 is stored as 127.
                            dstAlpha = (byte)(outAlpha*255.0);
                            srcWeight /= outAlpha;
                        }
                        var dstWeight = 1.0 - srcWeight;
                        // Channels are mixed in doubles and then truncated. For an opaque
                        // destination with blue 0, a source blue of 200 and weight 127/255 give
                        // 200·0.498 = 99.6, stored as 99.
                        dstBlue = (byte)((dstBlue*dstWeight) + (srcBlue*srcWeight));
                        dstGreen = (byte)((dstGreen*dstWeight) + (srcGreen*srcWeight));
                        dstRed = (byte)((dstRed*dstWeight) + (srcRed*srcWeight));
                        // Repacks into the same ARGB bit layout the channels were read from.
                        parentUserData[urlEnabled + index] = (dstAlpha << 24) + (dstRed << 0x10) + (dstGreen << 8) + dstBlue;
                    }
                }
                index++;
            }
        }

        /// <summary>
        /// Same blend as the array overload, but the single packed ARGB colour in propStoreHeader
        /// is applied to every pixel, and only the coverage at pathMap + i varies. The colour
        /// channels are unpacked once before the loop.
        /// </summary>
        internal override void PublishDisk(int[] parentUserData, int urlEnabled, int categoryHeader, int propStoreHeader, byte[] childSyncObject, int pathMap)
        {
            var srcAlpha = (byte)((propStoreHeader >> 24)&0xff);
            var srcRed = (byte)((propStoreHeader >> 0x10)&0xff);
            var srcGreen = (byte)((propStoreHeader >> 8)&0xff);
            var srcBlue = (byte)(propStoreHeader&0xff);
            byte alpha;
            var index = 0;
            while (index < categoryHeader)
            {
                // Alpha is recomputed for each pixel from the fixed colour alpha and that pixel's
                // coverage, then halved as in the array overload.
                alpha = (byte)(((srcAlpha*childSyncObject[pathMap + index]) + 0xff) >> 8);
                alpha /= 2;
                if (alpha != 0)
                {
                    if (alpha == 0xff)
                    {
                        parentUserData[urlEnabled + index] = propStoreHeader;
                    }
                    else
                    {
                        var dstAlpha = (byte)((parentUserData[urlEnabled + index] >> 24)&0xff);
                        var dstRed = (byte)((parentUserData[urlEnabled + index] >> 0x10)&0xff);
                        var dstGreen = (byte)((parentUserData[urlEnabled + index] >> 8)&0xff);
                        var dstBlue = (byte)(parentUserData[urlEnabled + index]&0xff);
                        var srcWeight = alpha/255.0;
                        if (dstAlpha != 0xff)
                        {
                            var outAlpha = dstAlpha/255.0;
                            outAlpha = (outAlpha + srcWeight) - (outAlpha*srcWeight);
                            dstAlpha = (byte)(outAlpha*255.0);
                            srcWeight /= outAlpha;
                        }
                        var dstWeight = 1.0 - srcWeight;
                        dstBlue = (byte)((dstBlue*dstWeight) + (srcBlue*srcWeight));
                        dstGreen = (byte)((dstGreen*dstWeight) + (srcGreen*srcWeight));
                        dstRed = (byte)((dstRed*dstWeight) + (srcRed*srcWeight));
                        parentUserData[urlEnabled + index] = (dstAlpha << 24) + (dstRed << 0x10) + (dstGreen << 8) + dstBlue;
                    }
                }
                index++;
            }
        }

        /// <summary>
        /// Byte-per-channel form: source and destination both hold 4 bytes per pixel in R, G, B, A
        /// order, so pixel i starts at offset + 4·i, while coverage stays one byte per pixel.
        /// </summary>
        internal override void PublishDisk(byte[] parentUserData, int urlEnabled, int categoryHeader, byte[] propStoreHeader, int childSyncObject, byte[] pathMap, int propStoreSet)
        {
            var index = 0;
            while (index < categoryHeader)
            {
                // A pixel with zero coverage is skipped before any source bytes are read.
                if (pathMap[propStoreSet + index] != 0)
                {
                    var srcAlpha = propStoreHeader[childSyncObject + (4*index) + 3];
                    // Here the raw source alpha is halved, and coverage enters later through the
                    // weight rather than through a rounded byte.
                    srcAlpha /= 2;
                    if (srcAlpha != 0)
                    {
                        var srcRed = propStoreHeader[childSyncObject + (4*index)];
                        var srcGreen = propStoreHeader[childSyncObject + (4*index) + 1];
                        var srcBlue = propStoreHeader[childSyncObject + (4*index) + 2];
                        var dstRed = parentUserData[urlEnabled + (4*index)];
                        var dstGreen = parentUserData[urlEnabled + (4*index) + 1];
                        var dstBlue = parentUserData[urlEnabled + (4*index) + 2];
                        var dstAlpha = parentUserData[urlEnabled + (4*index) + 3];
                        // Weight = coverage · halved alpha / 255². With coverage 255 and alpha 255
                        // (halved to 127), 255·127/65025 ≈ 0.498. Both factors are nonzero here,
                        // so the weight is positive and the division by outAlpha below cannot be
                        // by zero.
                        var srcWeight = ((pathMap[propStoreSet + index]*srcAlpha)/255.0)/255.0;
                        if (dstAlpha != 0xff)
                        {
                            var outAlpha = dstAlpha/255.0;
                            outAlpha = (outAlpha + srcWeight) - (outAlpha*srcWeight);
                            dstAlpha = (byte)(outAlpha*255.0);
                            srcWeight /= outAlpha;
                        }
                        var dstWeight = 1.0 - srcWeight;
                        dstBlue = (byte)((dstBlue*dstWeight) + (srcBlue*srcWeight));
                        dstGreen = (byte)((dstGreen*dstWeight) + (srcGreen*srcWeight));
                        dstRed = (byte)((dstRed*dstWeight) + (srcRed*srcWeight));
                        // The channels are written back in the same R, G, B, A byte order they
                        // were read in, with the updated alpha last.
                        parentUserData[urlEnabled + (4*index)] = dstRed;
                        parentUserData[urlEnabled + (4*index) + 1] = dstGreen;
                        parentUserData[urlEnabled + (4*index) + 2] = dstBlue;
                        parentUserData[urlEnabled + (4*index) + 3] = dstAlpha;
                    }
                }
                index++;
            }
        }

        /// <summary>
        /// Solid-colour form of the 4-byte blend: the colour uses the packed ARGB bit layout, and
        /// its red, green and blue are unpacked once and stored in R, G, B, A byte order.
        /// </summary>
        internal override void PublishDisk(byte[] parentUserData, int urlEnabled, int categoryHeader, int propStoreHeader, byte[] childSyncObject, int pathMap)
        {
            var srcRed = (byte)((propStoreHeader >> 0x10)&0xff);
            var srcGreen = (byte)((propStoreHeader >> 8)&0xff);
            var srcBlue = (byte)(propStoreHeader&0xff);
            byte alpha;
            var index = 0;
            while (index < categoryHeader)
            {
                if (childSyncObject[pathMap + index] != 0)
                {
                    // In this overload the colour alpha is halved before the coverage multiply.
                    // Colour alpha 200 becomes 100, and coverage 255 then gives (25500 + 255) >> 8
                    // = 100.
                    alpha = (byte)((propStoreHeader >> 24)&0xff);
                    alpha /= 2;
                    if (alpha != 0)
                    {
                        // The coverage-scaled alpha becomes the blend weight directly, as in the
                        // int overloads.
                        alpha = (byte)(((alpha*childSyncObject[pathMap + index]) + 0xff) >> 8);
                        if (alpha == 0xff)
                        {
                            parentUserData[urlEnabled + (4*index)] = srcRed;
                            parentUserData[urlEnabled + (4*index) + 1] = srcGreen;
                            parentUserData[urlEnabled + (4*index) + 2] = srcBlue;
                            parentUserData[urlEnabled + (4*index) + 3] = alpha;
                        }
                        else
                        {
                            var dstRed = parentUserData[urlEnabled + (4*index)];
                            var dstGreen = parentUserData[urlEnabled + (4*index) + 1];
                            var dstBlue = parentUserData[urlEnabled + (4*index) + 2];
                            var dstAlpha = parentUserData[urlEnabled + (4*index) + 3];
                            var srcWeight = alpha/255.0;
                            if (dstAlpha != 0xff)
                            {
                                var outAlpha = dstAlpha/255.0;
                                outAlpha = (outAlpha + srcWeight) - (outAlpha*srcWeight);
                                dstAlpha = (byte)(outAlpha*255.0);
                                srcWeight /= outAlpha;
                            }
                            var dstWeight = 1.0 - srcWeight;
                            dstBlue = (byte)((dstBlue*dstWeight) + (srcBlue*srcWeight));
                            dstGreen = (byte)((dstGreen*dstWeight) + (srcGreen*srcWeight));
                            dstRed = (byte)((dstRed*dstWeight) + (srcRed*srcWeight));
                            parentUserData[urlEnabled + (4*index)] = dstRed;
                            parentUserData[urlEnabled + (4*index) + 1] = dstGreen;
                            parentUserData[urlEnabled + (4*index) + 2] = dstBlue;
                            parentUserData[urlEnabled + (4*index) + 3] = dstAlpha;
                        }
                    }
                }
                index++;
            }
        }

        /// <summary>
        /// Blends a 2-byte gray+alpha source (gray at 2·i, alpha at 2·i + 1) into a 1-byte gray
        /// destination. The destination has no alpha, so no alpha is accumulated and the gray is a
        /// straight weighted mix.
        /// </summary>
        internal override void PrintGroup(byte[] parentUserData, int urlEnabled, int categoryHeader, byte[] propStoreHeader, int childSyncObject, byte[] pathMap, int propStoreSet)
        {
            var index = 0;
            while (index < categoryHeader)
            {
                if (pathMap[propStoreSet + index] != 0)
                {
                    var srcAlpha = propStoreHeader[childSyncObject + (2*index) + 1];
                    srcAlpha /= 2;
                    if (srcAlpha != 0)
                    {
                        var srcGray = propStoreHeader[childSyncObject + (2*index)];
                        var dstGray = parentUserData[urlEnabled + index];
                        // With coverage 128 and halved alpha 100, 12800/65025 ≈ 0.197. Destination
                        // gray 50 and source gray 250 then give 50·0.803 + 250·0.197 = 89.4,
                        // stored as 89.
                        var srcWeight = (pathMap[propStoreSet + index]*srcAlpha)/255.0/255.0;
                        var dstWeight = 1.0 - srcWeight;
                        dstGray = (byte)((dstGray*dstWeight) + (srcGray*srcWeight));
                        parentUserData[urlEnabled + index] = dstGray;
                    }
                }
                index++;
            }
        }

        /// <summary>
        /// Solid-colour gray form: propStoreHeader holds gray in bits 0–7 and alpha in bits 8–15.
        /// The alpha is halved once before the loop because it doesn't vary per pixel.
        /// </summary>
        internal override void PrintGroup(byte[] parentUserData, int urlEnabled, int categoryHeader, int propStoreHeader, byte[] childSyncObject, int pathMap)
        {
            var srcAlpha = (byte)((propStoreHeader >> 8)&0xff);
            var srcGray = (byte)(propStoreHeader&0xff);
            srcAlpha /= 2;
            byte dstGray;
            var index = 0;
            while (index < categoryHeader)
            {
                if (childSyncObject[pathMap + index] != 0)
                {
                    // This check doesn't depend on the pixel: when the halved alpha is 0 (colour
                    // alpha 0 or 1), no pixel changes.
                    if (srcAlpha != 0)
                    {
                        dstGray = parentUserData[urlEnabled + index];
                        var srcWeight = ((childSyncObject[pathMap + index]*srcAlpha)/255.0)/255.0;
                        var dstWeight = 1.0 - srcWeight;
                        dstGray = (byte)((dstGray*dstWeight) + (srcGray*srcWeight));
                        parentUserData[urlEnabled + index] = dstGray;
                    }
                }
                index++;
            }
        }

        /// <summary>
        /// Gray+alpha source into a gray+alpha destination, 2 bytes per pixel with gray first.
        /// Unlike PrintGroup, the destination alpha is updated by the same d + s − d·s rule as the
        /// 4-channel blends and written after the gray.
        /// </summary>
        internal override void SplitEmulator(byte[] parentUserData, int urlEnabled, int categoryHeader, byte[] propStoreHeader, int childSyncObject, byte[] pathMap, int propStoreSet)
        {
            byte dstGray;
            byte srcAlpha;
            var index = 0;
            while (index < categoryHeader)
            {
                if (pathMap[propStoreSet + index] != 0)
                {
                    srcAlpha = propStoreHeader[childSyncObject + (2*index) + 1];
                    srcAlpha /= 2;
                    if (srcAlpha != 0)
                    {
                        var srcGray = propStoreHeader[childSyncObject + (2*index)];
                        dstGray = parentUserData[urlEnabled + (2*index)];
                        var dstAlpha = parentUserData[urlEnabled + (2*index) + 1];
                        var srcWeight = ((pathMap[propStoreSet + index]*srcAlpha)/255.0)/255.0;
                        if (dstAlpha != 0xff)
                        {
                            var outAlpha = dstAlpha/255.0;
                            outAlpha = (outAlpha + srcWeight) - (outAlpha*srcWeight);
                            dstAlpha = (byte)(outAlpha*255.0);
                            srcWeight /= outAlpha;
                        }
                        var dstWeight = 1.0 - srcWeight;
                        dstGray = (byte)((dstGray*dstWeight) + (srcGray*srcWeight));
                        parentUserData[urlEnabled + (2*index)] = dstGray;
                        parentUserData[urlEnabled + (2*index) + 1] = dstAlpha;
                    }
                }
                index++;
            }
        }

        /// <summary>
        /// Solid-colour gray+alpha form: gray and alpha come from bits 0–7 and 8–15 of
        /// propStoreHeader, and the alpha is halved once up front.
        /// </summary>
        internal override void SplitEmulator(byte[] parentUserData, int urlEnabled, int categoryHeader, int propStoreHeader, byte[] childSyncObject, int pathMap)
        {
            var srcAlpha = (byte)((propStoreHeader >> 8)&0xff);
            var srcGray = (byte)(propStoreHeader&0xff);
            srcAlpha /= 2;
            byte dstGray;
            byte dstAlpha;
            var index = 0;
            while (index < categoryHeader)
            {
                if (childSyncObject[pathMap + index] != 0)
                {
                    if (srcAlpha != 0)
                    {
                        dstGray = parentUserData[urlEnabled + (2*index)];
                        dstAlpha = parentUserData[urlEnabled + (2*index) + 1];
                        var srcWeight = (childSyncObject[pathMap + index]*srcAlpha)/255.0/255.0;
                        if (dstAlpha != 0xff)
                        {
                            var outAlpha = dstAlpha/255.0;
                            outAlpha = (outAlpha + srcWeight) - (outAlpha*srcWeight);
                            dstAlpha = (byte)(outAlpha*255.0);
                            srcWeight /= outAlpha;
                        }
                        var dstWeight = 1.0 - srcWeight;
                        dstGray = (byte)((dstGray*dstWeight) + (srcGray*srcWeight));
                        parentUserData[urlEnabled + (2*index)] = dstGray;
                        parentUserData[urlEnabled + (2*index) + 1] = dstAlpha;
                    }
                }
                index++;
            }
        }

        /// <summary>
        /// Blends a 4-byte R, G, B, A source into a 3-byte R, G, B destination, so the source
        /// advances by 4·i and the destination by 3·i. With no destination alpha, this is a plain
        /// weighted mix as in PrintGroup.
        /// </summary>
        internal override void RegisterAspect(byte[] parentUserData, int urlEnabled, int categoryHeader, byte[] propStoreHeader, int childSyncObject, byte[] pathMap, int propStoreSet)
        {
            var index = 0;
            while (index < categoryHeader)
            {
                if (pathMap[propStoreSet + index] != 0)
                {
                    var srcAlpha = propStoreHeader[childSyncObject + (4*index) + 3];
                    srcAlpha /= 2;
                    if (srcAlpha != 0)
                    {
                        var srcRed = propStoreHeader[childSyncObject + (4*index)];
                        var srcGreen = propStoreHeader[childSyncObject + (4*index) + 1];
                        var srcBlue = propStoreHeader[childSyncObject + (4*index) + 2];
                        var dstRed = parentUserData[urlEnabled + (3*index)];
                        var dstGreen = parentUserData[urlEnabled + (3*index) + 1];
                        var dstBlue = parentUserData[urlEnabled + (3*index) + 2];
                        var srcWeight = ((pathMap[propStoreSet + index]*srcAlpha)/255.0)/255.0;
                        var dstWeight = 1.0 - srcWeight;
                        dstBlue = (byte)((dstBlue*dstWeight) + (srcBlue*srcWeight));
                        dstGreen = (byte)((dstGreen*dstWeight) + (srcGreen*srcWeight));
                        dstRed = (byte)((dstRed*dstWeight) + (srcRed*srcWeight));
                        parentUserData[urlEnabled + (3*index)] = dstRed;
                        parentUserData[urlEnabled + (3*index) + 1] = dstGreen;
                        parentUserData[urlEnabled + (3*index) + 2] = dstBlue;
                    }
                }
                index++;
            }
        }

        /// <summary>
        /// Solid-colour form of the R, G, B blend: the colour uses the packed ARGB bit layout, and
        /// its alpha is halved once before the loop.
        /// </summary>
        internal override void RegisterAspect(byte[] parentUserData, int urlEnabled, int categoryHeader, int propStoreHeader, byte[] childSyncObject, int pathMap)
        {
            var srcAlpha = (byte)((propStoreHeader >> 24)&0xff);
            var srcRed = (byte)((propStoreHeader >> 0x10)&0xff);
            var srcGreen = (byte)((propStoreHeader >> 8)&0xff);
            var srcBlue = (byte)(propStoreHeader&0xff);
            srcAlpha /= 2;
            var index = 0;
            while (index < categoryHeader)
            {
                if (childSyncObject[pathMap + index] != 0)
                {
                    if (srcAlpha != 0)
                    {
                        var dstRed = parentUserData[urlEnabled + (3*index)];
                        var dstGreen = parentUserData[urlEnabled + (3*index) + 1];
                        var dstBlue = parentUserData[urlEnabled + (3*index) + 2];
                        var srcWeight = ((childSyncObject[pathMap + index]*srcAlpha)/255.0)/255.0;
                        var dstWeight = 1.0 - srcWeight;
                        dstBlue = (byte)((dstBlue*dstWeight) + (srcBlue*srcWeight));
                        dstGreen = (byte)((dstGreen*dstWeight) + (srcGreen*srcWeight));
                        dstRed = (byte)((dstRed*dstWeight) + (srcRed*srcWeight));
                        parentUserData[urlEnabled + (3*index)] = dstRed;
                        parentUserData[urlEnabled + (3*index) + 1] = dstGreen;
                        parentUserData[urlEnabled + (3*index) + 2] = dstBlue;
                    }
                }
                index++;
            }
        }
    }
}
