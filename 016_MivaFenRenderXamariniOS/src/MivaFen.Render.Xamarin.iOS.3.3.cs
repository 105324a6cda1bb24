/*
 * Blends a run of source pixels into a destination row in place, pixel by pixel, with the multiply
 * blend formula in 8-bit integer arithmetic. An 8-bit coverage mask gates each pixel. Each
 * override of DiskConverter handles one layout pair: the destination is packed 32-bit ARGB ints,
 * 4-byte RGBA, 3-byte opaque RGB, 1-byte opaque gray or 2-byte gray plus alpha, and the source is
 * either a per-pixel array or one solid colour. Every variant premultiplies the source and
 * combines it with the backdrop. Where the destination carries alpha, it also takes the union of
 * the two alphas and divides the colour back out through Unpremultiply. Calls share no state and
 * touch only the categoryToken pixels that start at the given offsets.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Holds no fields; every method writes only into its first array argument and leaves the
    /// source and mask arrays as they were.
    /// </summary>
    internal class RegistryResolver : DiskConverter
    {
        public RegistryResolver() { }

        /// <summary>
        /// Turns a premultiplied channel back into a straight one by computing c * 255 / a, rounded
        /// to nearest by adding a / 2 before the integer division, and clamping any result above
        /// 255. Example: c = 100, a = 128 gives (25500 + 64) / 128 = 199. Every call site passes a
        /// union alpha built from a nonzero source alpha, which is at least 1, so a is never zero
        /// here.
        /// </summary>
        private static byte Unpremultiply(byte c, byte a)
        {
            int v = (c * 0xff + (a >> 1)) / a;
            return (byte)(v > 0xff ? 0xff : v);
        }

        /// <summary>
        /// Blends categoryToken packed ARGB source ints (from optionsInstance in userDataEnabled)
        /// into the packed ARGB ints of syncObjectCollection (from nodeInitialized). Alpha sits in
        /// bits 24 to 31 and blue in the low byte. nextVersion holds one coverage byte per pixel
        /// from idCollection: 0 leaves the pixel untouched, 255 uses the source alpha as it is, and
        /// any value between scales it.
        /// </summary>
        internal override void ResolveLine(int[] syncObjectCollection, int nodeInitialized, int categoryToken, int[] userDataEnabled, int optionsInstance, byte[] nextVersion, int idCollection)
        {
            int i;
            for (i = 0; i < categoryToken; i++)
            {
                if (nextVersion[idCollection + i] != 0)
                {
                    byte srcA = (byte)((userDataEnabled[optionsInstance + i] >> 24) & 0xff);
                    byte srcR = (byte)((userDataEnabled[optionsInstance + i] >> 16) & 0xff);
                    byte srcG = (byte)((userDataEnabled[optionsInstance + i] >> 8) & 0xff);
                    byte srcB = (byte)((userDataEnabled[optionsInstance + i]) & 0xff);
                    // Only partial coverage rescales alpha. Throughout, (x * y + 255) >> 8 stands
                    // in for x * y / 255, mapping 255 * 255 back to 255 and 0 to 0. Example: srcA
                    // 200 under coverage 128 gives (25600 + 255) >> 8 = 100.
                    if (nextVersion[idCollection + i] < 0xff)
                    {
                        srcA = (byte)((srcA * nextVersion[idCollection + i] + 0xff) >> 8);
                    }
                    // A source whose alpha is zero after masking cannot change the pixel, so both
                    // the blend and the write-back are skipped.
                    if (srcA != 0)
                    {
                        byte preR, preG, preB;
                        // Premultiplies the source colour by its masked alpha. Example: R 200 at
                        // alpha 255 gives (51000 + 255) >> 8 = 200.
                        preR = (byte)((srcR * srcA + 0xff) >> 8);
                        preG = (byte)((srcG * srcA + 0xff) >> 8);
                        preB = (byte)((srcB * srcA + 0xff) >> 8);
                        byte dstA = (byte)((syncObjectCollection[nodeInitialized + i] >> 24) & 0xff);
                        byte dstR = (byte)((syncObjectCollection[nodeInitialized + i] >> 16) & 0xff);
                        byte dstG = (byte)((syncObjectCollection[nodeInitialized + i] >> 8) & 0xff);
                        byte dstB = (byte)((syncObjectCollection[nodeInitialized + i]) & 0xff);
                        // A destination with alpha zero has no colour to blend with, so the else
                        // branch copies the straight source colour and masked alpha unchanged.
                        if (dstA != 0)
                        {
                            byte bkR, bkG, bkB;
                            // The packed ints hold straight colour, so the backdrop is
                            // premultiplied the same way as the source before blending.
                            bkR = (byte)((dstR * dstA + 0xff) >> 8);
                            bkG = (byte)((dstG * dstA + 0xff) >> 8);
                            bkB = (byte)((dstB * dstA + 0xff) >> 8);
                            // The complements weight each side over the area the other side does
                            // not cover.
                            byte invSrcA = (byte)(0xff - srcA);
                            byte invDstA = (byte)(0xff - dstA);
                            // Multiply in premultiplied form: source times backdrop, plus source
                            // where the backdrop is empty, plus backdrop where the source is
                            // empty. Example with both opaque, source R 200 and backdrop R 100:
                            // both complements are 0, and (200 * 100 + 255) >> 8 = 79, which
                            // unpremultiplies at alpha 255 to 79.
                            dstR = (byte)((preR * bkR + preR * invDstA + bkR * invSrcA + 0xff) >> 8);
                            dstG = (byte)((preG * bkG + preG * invDstA + bkG * invSrcA + 0xff) >> 8);
                            dstB = (byte)((preB * bkB + preB * invDstA + bkB * invSrcA + 0xff) >> 8);
                            // Union of the two alphas, a + b - a * b / 255. It is at least 1 here
                            // because both inputs are, and it is exactly 255 when either input is
                            // 255.
                            dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xff) >> 8));
                            // Divides the premultiplied result by the new alpha so that straight
                            // colour is stored, matching how the destination was read.
                            dstR = Unpremultiply(dstR, dstA);
                            dstG = Unpremultiply(dstG, dstA);
                            dstB = Unpremultiply(dstB, dstA);
                        }
                        else
                        {
                            // The masked srcA is stored, so a half-covered pixel on a transparent
                            // destination ends up half transparent.
                            dstR = srcR;
                            dstG = srcG;
                            dstB = srcB;
                            dstA = srcA;
                        }
                        // Repacks the pixel as alpha, red, green, blue from the high byte down; an
                        // alpha of 128 or more sets the sign bit of the int.
                        syncObjectCollection[nodeInitialized + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
                    }
                }
            }
        }

        /// <summary>
        /// Same blend, but with one solid colour packed as ARGB in userDataEnabled in place of a
        /// source array. Here optionsInstance is the coverage mask and nextVersion is its starting
        /// offset.
        /// </summary>
        internal override void ResolveLine(int[] syncObjectCollection, int nodeInitialized, int categoryToken, int userDataEnabled, byte[] optionsInstance, int nextVersion)
        {
            byte srcA;
            // The colour channels are the same for every pixel, so they are unpacked once before
            // the loop.
            byte srcR = (byte)((userDataEnabled >> 16) & 0xff); byte srcG = (byte)((userDataEnabled >> 8) & 0xff); byte srcB = (byte)((userDataEnabled) & 0xff);
            int i;
            for (i = 0; i < categoryToken; i++)
            {
                if (optionsInstance[nextVersion + i] != 0)
                {
                    // Alpha is reloaded for each pixel because the masking step below overwrites
                    // srcA. Without this reload, each pixel would also be scaled by the coverage
                    // of every earlier one.
                    srcA = (byte)((userDataEnabled >> 24) & 0xff);
                    if (optionsInstance[nextVersion + i] < 0xff)
                    {
                        srcA = (byte)((srcA * optionsInstance[nextVersion + i] + 0xff) >> 8);
                    }
                    if (srcA != 0)
                    {
                        byte preR, preG, preB;
                        preR = (byte)((srcR * srcA + 0xff) >> 8);
                        preG = (byte)((srcG * srcA + 0xff) >> 8);
                        preB = (byte)((srcB * srcA + 0xff) >> 8);
                        byte dstA = (byte)((syncObjectCollection[nodeInitialized + i] >> 24) & 0xff);
                        byte dstR = (byte)((syncObjectCollection[nodeInitialized + i] >> 16) & 0xff);
                        byte dstG = (byte)((syncObjectCollection[nodeInitialized + i] >> 8) & 0xff);
                        byte dstB = (byte)((syncObjectCollection[nodeInitialized + i]) & 0xff);
                        if (dstA != 0)
                        {
                            byte bkR, bkG, bkB, invSrcA, invDstA;
                            bkR = (byte)((dstR * dstA + 0xff) >> 8);
                            bkG = (byte)((dstG * dstA + 0xff) >> 8);
                            bkB = (byte)((dstB * dstA + 0xff) >> 8);
                            invSrcA = (byte)(0xff - srcA);
                            invDstA = (byte)(0xff - dstA);
                            dstR = (byte)((preR * bkR + preR * invDstA + bkR * invSrcA + 0xff) >> 8);
                            dstG = (byte)((preG * bkG + preG * invDstA + bkG * invSrcA + 0xff) >> 8); dstB = (byte)((preB * bkB + preB * invDstA + bkB * invSrcA + 0xff) >> 8);
                            dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xff) >> 8));
                            dstR = Unpremultiply(dstR, dstA);
                            dstG = Unpremultiply(dstG, dstA);
                            dstB = Unpremultiply(dstB, dstA);
                        }
                        else
                        {
                            dstR = srcR; dstG = srcG; dstB = srcB; dstA = srcA;
                        }
                        syncObjectCollection[nodeInitialized + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
                    }
                }
            }
        }

        /// <summary>
        /// RGBA byte overload: both sides use four bytes per pixel in red, green, blue, alpha
        /// order, so pixel i starts 4 * i bytes after each offset, while the mask still has one
        /// byte per pixel.
        /// </summary>
        internal override void ResolveLine(byte[] syncObjectCollection, int nodeInitialized, int categoryToken, byte[] userDataEnabled, int optionsInstance, byte[] nextVersion, int idCollection)
        {
            int i;
            for (i = 0; i < categoryToken; i++)
            {
                if (nextVersion[idCollection + i] != 0)
                {
                    byte srcR = userDataEnabled[optionsInstance + (4 * i) + 0];
                    byte srcG = userDataEnabled[optionsInstance + (4 * i) + 1];
                    byte srcB = userDataEnabled[optionsInstance + (4 * i) + 2];
                    byte srcA = userDataEnabled[optionsInstance + (4 * i) + 3];
                    if (nextVersion[idCollection + i] < 0xff)
                    {
                        srcA = (byte)((srcA * nextVersion[idCollection + i] + 0xff) >> 8);
                    }
                    if (srcA != 0)
                    {
                        byte preR, preG, preB;
                        preR = (byte)((srcR * srcA + 0xff) >> 8);
                        preG = (byte)((srcG * srcA + 0xff) >> 8);
                        preB = (byte)((srcB * srcA + 0xff) >> 8);
                        // Reads destination pixel i at the same 4 * i stride as the source.
                        byte dstR = syncObjectCollection[nodeInitialized + (4 * i) + 0];
                        byte dstG = syncObjectCollection[nodeInitialized + (4 * i) + 1];
                        byte dstB = syncObjectCollection[nodeInitialized + (4 * i) + 2];
                        byte dstA = syncObjectCollection[nodeInitialized + (4 * i) + 3];
                        if (dstA != 0)
                        {
                            byte bkR, bkG, bkB;
                            bkR = (byte)((dstR * dstA + 0xff) >> 8);
                            bkG = (byte)((dstG * dstA + 0xff) >> 8);
                            bkB = (byte)((dstB * dstA + 0xff) >> 8);
                            byte invSrcA = (byte)(0xff - srcA);
                            byte invDstA = (byte)(0xff - dstA);
                            dstR = (byte)((preR * bkR + preR * invDstA + bkR * invSrcA + 0xff) >> 8);
                            dstG = (byte)((preG * bkG + preG * invDstA + bkG * invSrcA + 0xff) >> 8);
                            dstB = (byte)((preB * bkB + preB * invDstA + bkB * invSrcA + 0xff) >> 8);
                            dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xff) >> 8));
                            dstR = Unpremultiply(dstR, dstA);
                            dstG = Unpremultiply(dstG, dstA);
                            dstB = Unpremultiply(dstB, dstA);
                        }
                        else
                        {
                            dstR = srcR;
                            dstG = srcG;
                            dstB = srcB;
                            dstA = srcA;
                        }
                        // Writes straight RGBA back in the order it was read, with the union alpha
                        // last.
                        syncObjectCollection[nodeInitialized + (4 * i) + 0] = dstR;
                        syncObjectCollection[nodeInitialized + (4 * i) + 1] = dstG;
                        syncObjectCollection[nodeInitialized + (4 * i) + 2] = dstB;
                        syncObjectCollection[nodeInitialized + (4 * i) + 3] = dstA;
                    }
                }
            }
        }

        /// <summary>
        /// Puts a solid ARGB colour onto RGBA bytes. The colour is unpacked by bit position while
        /// the destination is read in byte order, so the two layouts differ.
        /// </summary>
        internal override void ResolveLine(byte[] syncObjectCollection, int nodeInitialized, int categoryToken, int userDataEnabled, byte[] optionsInstance, int nextVersion)
        {
            byte srcA;
            byte srcR = (byte)((userDataEnabled >> 16) & 0xff); byte srcG = (byte)((userDataEnabled >> 8) & 0xff); byte srcB = (byte)((userDataEnabled) & 0xff);
            int i;
            for (i = 0; i < categoryToken; i++)
            {
                if (optionsInstance[nextVersion + i] != 0)
                {
                    // Reset for each pixel for the same reason as in the packed overload: the
                    // masking step below overwrites it.
                    srcA = (byte)((userDataEnabled >> 24) & 0xff);
                    if (optionsInstance[nextVersion + i] < 0xff)
                    {
                        srcA = (byte)((srcA * optionsInstance[nextVersion + i] + 0xff) >> 8);
                    }
                    if (srcA != 0)
                    {
                        byte preR, preG, preB;
                        preR = (byte)((srcR * srcA + 0xff) >> 8);
                        preG = (byte)((srcG * srcA + 0xff) >> 8);
                        preB = (byte)((srcB * srcA + 0xff) >> 8);
                        // Destination pixels advance four bytes each, while the mask advances one
                        // byte per pixel.
                        byte dstR = syncObjectCollection[nodeInitialized + (4 * i) + 0];
                        byte dstG = syncObjectCollection[nodeInitialized + (4 * i) + 1];
                        byte dstB = syncObjectCollection[nodeInitialized + (4 * i) + 2];
                        byte dstA = syncObjectCollection[nodeInitialized + (4 * i) + 3];
                        if (dstA != 0)
                        {
                            byte bkR, bkG, bkB;
                            bkR = (byte)((dstR * dstA + 0xff) >> 8);
                            bkG = (byte)((dstG * dstA + 0xff) >> 8);
                            bkB = (byte)((dstB * dstA + 0xff) >> 8);
                            byte invSrcA = (byte)(0xff - srcA);
                            byte invDstA = (byte)(0xff - dstA);
                            dstR = (byte)((preR * bkR + preR * invDstA + bkR * invSrcA + 0xff) >> 8);
                            dstG = (byte)((preG * bkG + preG * invDstA + bkG * invSrcA + 0xff) >> 8);
                            dstB = (byte)((preB * bkB + preB * invDstA + bkB * invSrcA + 0xff) >> 8);
                            dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xff) >> 8));
                            dstR = Unpremultiply(dstR, dstA);
                            dstG = Unpremultiply(dstG, dstA);
                            dstB = Unpremultiply(dstB, dstA);
                        }
                        else
                        {
                            dstR = srcR;
                            dstG = srcG;
                            dstB = srcB;
                            dstA = srcA;
                        }
                        syncObjectCollection[nodeInitialized + (4 * i) + 0] = dstR;
                        syncObjectCollection[nodeInitialized + (4 * i) + 1] = dstG;
                        syncObjectCollection[nodeInitialized + (4 * i) + 2] = dstB;
                        syncObjectCollection[nodeInitialized + (4 * i) + 3] = dstA;
                    }
                }
            }
        }

        /// <summary>
        /// Blends RGBA source pixels into a 3-byte RGB destination that has no alpha channel and is
        /// treated as fully opaque. Pixel i starts at 4 * i in the source and at 3 * i in the
        /// destination.
        /// </summary>
        internal override void ResolveCommand(byte[] syncObjectCollection, int nodeInitialized, int categoryToken, byte[] userDataEnabled, int optionsInstance, byte[] nextVersion, int idCollection)
        {
            // The fixed opaque alpha makes invDstA 0, which drops the source-only term. It also
            // means the backdrop needs no premultiplying, so bk is simply the stored colour.
            byte dstA = 0xff;
            int i;
            for (i = 0; i < categoryToken; i++)
            {
                if (nextVersion[idCollection + i] != 0)
                {
                    byte srcR = userDataEnabled[optionsInstance + (4 * i) + 0];
                    byte srcG = userDataEnabled[optionsInstance + (4 * i) + 1];
                    byte srcB = userDataEnabled[optionsInstance + (4 * i) + 2];
                    byte srcA = userDataEnabled[optionsInstance + (4 * i) + 3];
                    if (nextVersion[idCollection + i] < 0xff)
                    {
                        srcA = (byte)((srcA * nextVersion[idCollection + i] + 0xff) >> 8);
                    }
                    if (srcA != 0)
                    {
                        byte preR, preG, preB;
                        preR = (byte)((srcR * srcA + 0xff) >> 8);
                        preG = (byte)((srcG * srcA + 0xff) >> 8);
                        preB = (byte)((srcB * srcA + 0xff) >> 8);
                        // The destination stride is three bytes, so this indexing must not be
                        // shared with the 4-byte source indexing.
                        byte dstR = syncObjectCollection[nodeInitialized + (3 * i) + 0];
                        byte dstG = syncObjectCollection[nodeInitialized + (3 * i) + 1];
                        byte dstB = syncObjectCollection[nodeInitialized + (3 * i) + 2];
                        byte bkR = dstR;
                        byte bkG, bkB;
                        bkG = dstG;
                        bkB = dstB;
                        byte invSrcA = (byte)(0xff - srcA);
                        byte invDstA = (byte)(0xff - dstA);
                        // With invDstA at 0, this reduces to source times backdrop plus backdrop
                        // times (255 - srcA). Example: a white source at alpha 128 gives pre 128;
                        // over backdrop R 200 the sum is (25600 + 25400 + 255) >> 8 = 200, so
                        // white leaves the backdrop unchanged.
                        dstR = (byte)((preR * bkR + preR * invDstA + bkR * invSrcA + 0xff) >> 8);
                        dstG = (byte)((preG * bkG + preG * invDstA + bkG * invSrcA + 0xff) >> 8);
                        dstB = (byte)((preB * bkB + preB * invDstA + bkB * invSrcA + 0xff) >> 8);
                        // Only colour is written back; the destination stores no alpha, so no
                        // union or unpremultiply step follows.
                        syncObjectCollection[nodeInitialized + (3 * i) + 0] = dstR;
                        syncObjectCollection[nodeInitialized + (3 * i) + 1] = dstG;
                        syncObjectCollection[nodeInitialized + (3 * i) + 2] = dstB;
                    }
                }
            }
        }

        /// <summary>
        /// Puts a solid ARGB colour onto the same 3-byte opaque RGB layout, unpacking the colour
        /// channels once outside the loop.
        /// </summary>
        internal override void ResolveCommand(byte[] syncObjectCollection, int nodeInitialized, int categoryToken, int userDataEnabled, byte[] optionsInstance, int nextVersion)
        {
            byte dstA = 0xff;
            byte srcR = (byte)((userDataEnabled >> 16) & 0xff); byte srcG = (byte)((userDataEnabled >> 8) & 0xff); byte srcB = (byte)((userDataEnabled) & 0xff);
            int i;
            for (i = 0; i < categoryToken; i++)
            {
                if (optionsInstance[nextVersion + i] != 0)
                {
                    byte srcA;
                    // Reloaded for each pixel, since the masking step overwrites it.
                    srcA = (byte)((userDataEnabled >> 24) & 0xff);
                    if (optionsInstance[nextVersion + i] < 0xff)
                    {
                        srcA = (byte)((srcA * optionsInstance[nextVersion + i] + 0xff) >> 8);
                    }
                    if (srcA != 0)
                    {
                        byte preR, preG, preB;
                        preR = (byte)((srcR * srcA + 0xff) >> 8);
                        preG = (byte)((srcG * srcA + 0xff) >> 8);
                        preB = (byte)((srcB * srcA + 0xff) >> 8);
                        byte dstR = syncObjectCollection[nodeInitialized + (3 * i) + 0];
                        byte dstG = syncObjectCollection[nodeInitialized + (3 * i) + 1];
                        byte dstB = syncObjectCollection[nodeInitialized + (3 * i) + 2];
                        byte bkR = dstR;
                        byte bkB, bkG;
                        bkG = dstG;
                        bkB = dstB;
                        byte invSrcA = (byte)(0xff - srcA);
                        byte invDstA = (byte)(0xff - dstA);
                        dstR = (byte)((preR * bkR + preR * invDstA + bkR * invSrcA + 0xff) >> 8);
                        dstG = (byte)((preG * bkG + preG * invDstA + bkG * invSrcA + 0xff) >> 8);
                        dstB = (byte)((preB * bkB + preB * invDstA + bkB * invSrcA + 0xff) >> 8);
                        syncObjectCollection[nodeInitialized + (3 * i) + 0] = dstR;
                        syncObjectCollection[nodeInitialized + (3 * i) + 1] = dstG;
                        syncObjectCollection[nodeInitialized + (3 * i) + 2] = dstB;
                    }
                }
            }
        }

        /// <summary>
        /// Gray form of the opaque case: the source has two bytes per pixel (gray, then alpha), and
        /// the destination has one gray byte per pixel, treated as fully opaque.
        /// </summary>
        internal override void ToggleOptions(byte[] syncObjectCollection, int nodeInitialized, int categoryToken, byte[] userDataEnabled, int optionsInstance, byte[] nextVersion, int idCollection)
        {
            byte dstA = 0xff;
            int i;
            for (i = 0; i < categoryToken; i++)
            {
                if (nextVersion[idCollection + i] != 0)
                {
                    // Pixel i of the source starts 2 * i bytes after optionsInstance.
                    byte srcGray = userDataEnabled[optionsInstance + (2 * i) + 0];
                    byte srcA = userDataEnabled[optionsInstance + (2 * i) + 1];
                    if (nextVersion[idCollection + i] < 0xff)
                    {
                        srcA = (byte)((srcA * nextVersion[idCollection + i] + 0xff) >> 8);
                    }
                    if (srcA != 0)
                    {
                        byte preGray;
                        preGray = (byte)((srcGray * srcA + 0xff) >> 8);
                        // The destination stride is one byte. The stored gray is used directly as
                        // the backdrop because an alpha of 255 needs no premultiplying.
                        byte dstGray = syncObjectCollection[nodeInitialized + (i * 1) + 0]; byte bkGray = dstGray;
                        byte invSrcA = (byte)(0xff - srcA);
                        byte invDstA = (byte)(0xff - dstA);
                        // The same multiply formula as the colour variants, applied to the single
                        // gray channel; the middle term is always zero here.
                        dstGray = (byte)((preGray * bkGray + preGray * invDstA + bkGray * invSrcA + 0xff) >> 8);
                        syncObjectCollection[nodeInitialized + (i * 1) + 0] = dstGray;
                    }
                }
            }
        }

        /// <summary>
        /// Solid gray colour: gray comes from the low byte of userDataEnabled and alpha from the
        /// next byte up, not from bits 24 to 31 as in the ARGB overloads.
        /// </summary>
        internal override void ToggleOptions(byte[] syncObjectCollection, int nodeInitialized, int categoryToken, int userDataEnabled, byte[] optionsInstance, int nextVersion)
        {
            byte dstA = 0xff;
            byte srcA;
            byte srcGray = (byte)((userDataEnabled) & 0xff);
            int i;
            for (i = 0; i < categoryToken; i++)
            {
                if (optionsInstance[nextVersion + i] != 0)
                {
                    // Reloaded for each pixel, since the masking step overwrites it.
                    srcA = (byte)((userDataEnabled >> 8) & 0xff);
                    if (optionsInstance[nextVersion + i] < 0xff)
                    {
                        srcA = (byte)((srcA * optionsInstance[nextVersion + i] + 0xff) >> 8);
                    }
                    if (srcA != 0)
                    {
                        byte preGray;
                        preGray = (byte)((srcGray * srcA + 0xff) >> 8);
                        byte dstGray = syncObjectCollection[nodeInitialized + (i * 1) + 0]; byte bkGray = dstGray;
                        byte invSrcA = (byte)(0xff - srcA);
                        byte invDstA = (byte)(0xff - dstA);
                        dstGray = (byte)((preGray * bkGray + preGray * invDstA + bkGray * invSrcA + 0xff) >> 8);
                        syncObjectCollection[nodeInitialized + (i * 1) + 0] = dstGray;
                    }
                }
            }
        }

        /// <summary>
        /// Gray with alpha on both sides, two bytes per pixel (gray, then alpha), so unlike
        /// ToggleOptions this path keeps and updates destination alpha.
        /// </summary>
        internal override void AllocateDirectory(byte[] syncObjectCollection, int nodeInitialized, int categoryToken, byte[] userDataEnabled, int optionsInstance, byte[] nextVersion, int idCollection)
        {
            int i;
            for (i = 0; i < categoryToken; i++)
            {
                if (nextVersion[idCollection + i] != 0)
                {
                    byte srcGray = userDataEnabled[optionsInstance + (2 * i) + 0];
                    byte srcA = userDataEnabled[optionsInstance + (2 * i) + 1];
                    if (nextVersion[idCollection + i] < 0xff)
                    {
                        srcA = (byte)((srcA * nextVersion[idCollection + i] + 0xff) >> 8);
                    }
                    if (srcA != 0)
                    {
                        byte preGray;
                        preGray = (byte)((srcGray * srcA + 0xff) >> 8);
                        // Pixel i of the destination starts 2 * i bytes after nodeInitialized, the
                        // same stride as the source.
                        byte dstGray = syncObjectCollection[nodeInitialized + (i * 2) + 0];
                        byte dstA = syncObjectCollection[nodeInitialized + (i * 2) + 1];
                        // There is no zero-alpha branch here. With dstA 0 the backdrop becomes 0
                        // and invDstA becomes 255, so the blend yields about preGray and the union
                        // alpha equals srcA; Unpremultiply then recovers about the source gray.
                        byte bkGray = (byte)((dstGray * dstA + 0xff) >> 8);
                        byte invSrcA = (byte)(0xff - srcA);
                        byte invDstA = (byte)(0xff - dstA);
                        dstGray = (byte)((preGray * bkGray + preGray * invDstA + bkGray * invSrcA + 0xff) >> 8);
                        // The union alpha is never below srcA, so it is never zero when
                        // Unpremultiply divides by it.
                        dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xff) >> 8));
                        dstGray = Unpremultiply(dstGray, dstA);
                        syncObjectCollection[nodeInitialized + (i * 2) + 0] = dstGray;
                        syncObjectCollection[nodeInitialized + (i * 2) + 1] = dstA;
                    }
                }
            }
        }

        /// <summary>
        /// Puts a solid gray-with-alpha colour onto gray-plus-alpha bytes; gray and alpha come from
        /// the low two bytes of userDataEnabled.
        /// </summary>
        internal override void AllocateDirectory(byte[] syncObjectCollection, int nodeInitialized, int categoryToken, int userDataEnabled, byte[] optionsInstance, int nextVersion)
        {
            byte srcA;
            // Gray is fixed for the whole row, so it is unpacked once; alpha is reloaded per pixel
            // below because masking overwrites it.
            byte srcGray = (byte)((userDataEnabled) & 0xff);
            int i;
            for (i = 0; i < categoryToken; i++)
            {
                if (optionsInstance[nextVersion + i] != 0)
                {
                    srcA = (byte)((userDataEnabled >> 8) & 0xff);
                    if (optionsInstance[nextVersion + i] < 0xff)
                    {
                        srcA = (byte)((srcA * optionsInstance[nextVersion + i] + 0xff) >> 8);
                    }
                    if (srcA != 0)
                    {
                        byte preGray;
                        preGray = (byte)((srcGray * srcA + 0xff) >> 8);
                        byte dstGray = syncObjectCollection[nodeInitialized + (i * 2) + 0];
                        byte dstA = syncObjectCollection[nodeInitialized + (i * 2) + 1];
                        byte bkGray = (byte)((dstGray * dstA + 0xff) >> 8);
                        byte invSrcA = (byte)(0xff - srcA);
                        byte invDstA = (byte)(0xff - dstA);
                        dstGray = (byte)((preGray * bkGray + preGray * invDstA + bkGray * invSrcA + 0xff) >> 8);
                        dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xff) >> 8));
                        dstGray = Unpremultiply(dstGray, dstA);
                        syncObjectCollection[nodeInitialized + (i * 2) + 0] = dstGray;
                        syncObjectCollection[nodeInitialized + (i * 2) + 1] = dstA;
                    }
                }
            }
        }
    }
}
