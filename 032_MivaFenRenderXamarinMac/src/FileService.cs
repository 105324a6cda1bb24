/*
 * Composites a source colour onto destination pixels under a per-pixel coverage mask, combining
 * each colour channel with a two-branch formula in 8-bit fixed point. Overloads differ by pixel
 * layout: packed 32-bit ARGB ints and 4-byte pixels in AttachStore, 3-byte pixels without alpha in
 * UpdateDomain, and 1-byte destinations fed by 2-byte sources in ListControl. Each layout has one
 * overload that reads a source array and one that applies a single packed colour. Every method
 * walks len pixels, skips any pixel whose coverage byte or coverage-scaled source alpha is 0, and
 * rewrites data in place. Byte products use (a*b + 255) >> 8 to approximate a*b/255.
 */
using System.Runtime.CompilerServices;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Every override applies the same per-channel branch formula. UpdateDomain and ListControl fix
    /// the destination alpha at 255, so they treat the destination as opaque and store no alpha.
    /// </summary>
    internal class FileService : MenuItemInfo
    {
        /// <summary>
        /// Blends len packed source pixels, selected_data[selected_offset + i], into data[target +
        /// i], with alpha in bits 24-31 and red, green and blue below it. Pixel i takes its
        /// coverage from maskPixels[maskOffset + i]. All three ranges must hold len entries, or the
        /// indexing throws IndexOutOfRangeException partway through, after earlier pixels were
        /// already written.
        /// </summary>
        internal override void AttachStore(
           int[] data, int target, int len, int[] selected_data, int selected_offset, byte[] maskPixels, int maskOffset)
        {
            for (int i = 0; i < len; i++)
            {
                byte maskAlpha;
                byte antiMaskAlpha;
                byte sResult;
                byte srcR;
                byte srcG;
                byte srcB;
                byte dstA;
                byte dstR;
                byte dstG;
                byte dstB;
                byte fgProductAlpha;
                byte bgProductAlpha;
                byte resultProductR;
                byte resultProductG;

                // A coverage of 0 leaves the destination pixel exactly as it was. A coverage of
                // 255 skips the scaling step and uses the source alpha unchanged.
                byte coverage = maskPixels[maskOffset + i];
                if (coverage != 0)
                {
                    var mask = selected_data[selected_offset + i];
                    sResult = (byte)((mask >> 24) & 0x0ff);
                    srcR = (byte)((mask >> 16) & 0x0ff);
                    srcG = (byte)((mask >> 8) & 0x0ff);
                    srcB = (byte)((mask) & 0x0ff);

                    if (coverage < 255)
                    {
                        // Coverage 128 on alpha 255 gives (32640 + 255) >> 8 = 128. Because two
                        // nonzero bytes always give at least (1 + 255) >> 8 = 1, a nonzero
                        // coverage never scales a nonzero alpha down to 0.
                        sResult = (byte)(((sResult * coverage) + 0x0ff) >> 8);
                    }

                    // Given the rounding above, this guard only skips pixels whose stored source
                    // alpha byte is 0.
                    if (sResult != 0)
                    {
                        // maskAlpha, antiMaskAlpha and fgProductAlpha hold the source red, green
                        // and blue, premultiplied by the coverage-scaled alpha. The blend below
                        // works on premultiplied values.
                        maskAlpha = (byte)(((srcR * sResult) + 0x0ff) >> 8);
                        antiMaskAlpha = (byte)(((srcG * sResult) + 0x0ff) >> 8);
                        fgProductAlpha = (byte)(((srcB * sResult) + 0x0ff) >> 8);

                        var value = data[target + i];
                        dstA = (byte)((value >> 24) & 0x0ff);
                        dstR = (byte)((value >> 16) & 0x0ff);
                        dstG = (byte)((value >> 8) & 0x0ff);
                        dstB = (byte)((value) & 0x0ff);

                        // bgProductAlpha, resultProductR and resultProductG are the destination
                        // red, green and blue premultiplied by destination alpha. They pair, in
                        // that order, with the three source products above.
                        bgProductAlpha = (byte)(((dstR * dstA) + 0x0ff) >> 8);
                        resultProductR = (byte)(((dstG * dstA) + 0x0ff) >> 8);
                        resultProductG = (byte)(((dstB * dstA) + 0x0ff) >> 8);

                        // dstColorRedAlpha is 255 minus destination alpha and dstColorAlpha is 255
                        // minus source alpha. These complement weights appear only in the first
                        // branch of each channel formula.
                        byte dstColorRedAlpha = (byte)(0xff - dstA);
                        byte dstColorAlpha = (byte)(0xff - sResult);

                        // Each channel picks a branch by comparing twice the destination channel
                        // as read with the destination alpha. The first branch is 2*S*D + S*(255 -
                        // Da) + D*(255 - Sa); the second is S*(255 + Da) + D*(255 + Sa) - 2*S*D -
                        // Da*Sa + 255. Together they are the two halves of the overlay formula for
                        // premultiplied colour. Example with opaque pixels, source red 255 and
                        // destination red 200: 400 is not below 255, so the result is (130050 +
                        // 102000 - 102000 - 65025 + 255) >> 8 = 255.
                        dstR = (byte)((((2 * dstR) < dstA) ? ((2 * maskAlpha * bgProductAlpha) + (maskAlpha * dstColorRedAlpha) + (bgProductAlpha * dstColorAlpha)) : ((maskAlpha * (0xff + dstA)) + (bgProductAlpha * (0xff + sResult)) - (2 * bgProductAlpha * maskAlpha) - (dstA * sResult) + 0xff)) >> 8);
                        // Green uses antiMaskAlpha and resultProductR. Example with opaque pixels,
                        // destination green 100 and source green 255: resultProductR = (25500 +
                        // 255) >> 8 = 100, and 200 is below 255, so the first branch gives
                        // (2*255*100) >> 8 = 199.
                        dstG = (byte)((((2 * dstG) < dstA) ? ((2 * antiMaskAlpha * resultProductR) + (antiMaskAlpha * dstColorRedAlpha) + (resultProductR * dstColorAlpha)) : ((antiMaskAlpha * (0xff + dstA)) + (resultProductR * (0xff + sResult)) - (2 * resultProductR * antiMaskAlpha) - (dstA * sResult) + 0xff)) >> 8);
                        // All three channel lines read dstA and sResult, so they must run before
                        // dstA is replaced on the next line.
                        dstB = (byte)((((2 * dstB) < dstA) ? ((2 * fgProductAlpha * resultProductG) + (fgProductAlpha * dstColorRedAlpha) + (resultProductG * dstColorAlpha)) : ((fgProductAlpha * (0xff + dstA)) + (resultProductG * (0xff + sResult)) - (2 * resultProductG * fgProductAlpha) - (dstA * sResult) + 0xff)) >> 8);

                        // The new alpha is Sa + Da - Sa*Da/255 and never falls below either input.
                        // For Sa = Da = 128 it is 256 - ((16384 + 255) >> 8) = 256 - 64 = 192.
                        dstA = (byte)(sResult + dstA - ((sResult * dstA + 0xff) >> 8));

                        // The channels are repacked into the bit positions they were read from. An
                        // alpha of 128 or more sets the sign bit of the int, which keeps the same
                        // bits.
                        data[target + i] = (dstA << 24) | (dstR << 16) | (dstG << 8) | dstB;
                    }
                }
            }
        }

        /// <summary>
        /// Same blend as the overload above, but every covered pixel receives the single packed
        /// ARGB colour selected_data.
        /// </summary>
        internal override void AttachStore(
           int[] data, int target, int len, int selected_data, byte[] maskPixels, int maskOffset)
        {
            // The colour channels do not change inside the loop, so they are unpacked once here.
            byte srcR = (byte)((selected_data >> 16) & 0x0ff);
            byte srcG = (byte)((selected_data >> 8) & 0x0ff);
            byte srcB = (byte)((selected_data) & 0x0ff);
            byte sResult = (byte)((selected_data >> 24) & 0x0ff);

            for (int i = 0; i < len; i++)
            {
                byte maskAlpha;
                byte antiMaskAlpha;
                byte fgProductAlpha;
                byte dstA;
                byte dstR;
                byte dstG;
                byte dstB;
                byte bgProductAlpha;
                byte resultProductR;
                byte resultProductG;

                byte coverage = maskPixels[maskOffset + i];
                if (coverage != 0)
                {
                    // sResult is reloaded on every covered pixel because the coverage scaling
                    // below overwrites it. Without the reload, partial coverage would compound
                    // from one pixel to the next.
                    sResult = (byte)((selected_data >> 24) & 0x0ff);
                    if (coverage < 255)
                    {
                        sResult = (byte)(((sResult * coverage) + 0x0ff) >> 8);
                    }

                    if (sResult != 0)
                    {
                        maskAlpha = (byte)(((srcR * sResult) + 0x0ff) >> 8);
                        antiMaskAlpha = (byte)(((srcG * sResult) + 0x0ff) >> 8);
                        fgProductAlpha = (byte)(((srcB * sResult) + 0x0ff) >> 8);

                        // From here each pixel goes through the same steps as the array overload,
                        // reading the packed destination word at target + i.
                        var value = data[target + i];
                        dstA = (byte)((value >> 24) & 0x0ff);
                        dstR = (byte)((value >> 16) & 0x0ff);
                        dstG = (byte)((value >> 8) & 0x0ff);
                        dstB = (byte)((value) & 0x0ff);

                        bgProductAlpha = (byte)(((dstR * dstA) + 0x0ff) >> 8);
                        resultProductR = (byte)(((dstG * dstA) + 0x0ff) >> 8);
                        resultProductG = (byte)(((dstB * dstA) + 0x0ff) >> 8);

                        byte dstColorRedAlpha = (byte)(0xff - dstA);
                        byte dstColorAlpha = (byte)(0xff - sResult);

                        dstR = (byte)((((2 * dstR) < dstA) ? ((2 * maskAlpha * bgProductAlpha) + (maskAlpha * dstColorRedAlpha) + (bgProductAlpha * dstColorAlpha)) : ((maskAlpha * (0xff + dstA)) + (bgProductAlpha * (0xff + sResult)) - (2 * bgProductAlpha * maskAlpha) - (dstA * sResult) + 0xff)) >> 8);
                        dstG = (byte)((((2 * dstG) < dstA) ? ((2 * antiMaskAlpha * resultProductR) + (antiMaskAlpha * dstColorRedAlpha) + (resultProductR * dstColorAlpha)) : ((antiMaskAlpha * (0xff + dstA)) + (resultProductR * (0xff + sResult)) - (2 * resultProductR * antiMaskAlpha) - (dstA * sResult) + 0xff)) >> 8);
                        dstB = (byte)((((2 * dstB) < dstA) ? ((2 * fgProductAlpha * resultProductG) + (fgProductAlpha * dstColorRedAlpha) + (resultProductG * dstColorAlpha)) : ((fgProductAlpha * (0xff + dstA)) + (resultProductG * (0xff + sResult)) - (2 * resultProductG * fgProductAlpha) - (dstA * sResult) + 0xff)) >> 8);

                        dstA = (byte)(sResult + dstA - ((sResult * dstA + 0xff) >> 8));

                        data[target + i] = (dstA << 24) | (dstR << 16) | (dstG << 8) | dstB;
                    }
                }
            }
        }

        /// <summary>
        /// Works on 4 bytes per pixel in both arrays. Pixel i starts at selected_offset + i*4 in
        /// the source and at target + i*4 in data, so both offsets count bytes while len counts
        /// pixels.
        /// </summary>
        internal override void AttachStore(
            byte[] data, int target, int len, byte[] selected_data, int selected_offset, byte[] maskPixels, int maskOffset)
        {
            byte srcR;
            byte srcG;
            byte srcB;
            byte sResult;
            byte maskAlpha;
            byte antiMaskAlpha;
            byte fgProductAlpha;

            for (int i = 0; i < len; i++)
            {
                byte coverage = maskPixels[maskOffset + i];
                if (coverage != 0)
                {
                    // The reads take blue, red, green and alpha from offsets 0 to 3. The writes at
                    // the end put each channel back at the offset it came from.
                    int src = selected_offset + i * 4;
                    srcB = selected_data[src];
                    srcR = selected_data[src + 1];
                    srcG = selected_data[src + 2];
                    sResult = selected_data[src + 3];

                    if (coverage < 255)
                    {
                        sResult = (byte)(((sResult * coverage) + 0xff) >> 8);
                    }

                    if (sResult != 0)
                    {
                        // Premultiplication, the branch formula and the alpha combine are the same
                        // as in the packed overloads; only unpacking and repacking differ.
                        maskAlpha = (byte)(((srcR * sResult) + 0xff) >> 8);
                        antiMaskAlpha = (byte)(((srcG * sResult) + 0xff) >> 8);
                        fgProductAlpha = (byte)(((srcB * sResult) + 0xff) >> 8);

                        int dst = target + i * 4;
                        byte dstB = data[dst];
                        byte dstR = data[dst + 1];
                        byte dstG = data[dst + 2];
                        byte dstA = data[dst + 3];

                        byte bgProductAlpha = (byte)(((dstR * dstA) + 0xff) >> 8);
                        byte resultProductR = (byte)(((dstG * dstA) + 0xff) >> 8);
                        byte resultProductG = (byte)(((dstB * dstA) + 0xff) >> 8);

                        byte dstColorRedAlpha = (byte)(0xff - dstA);
                        byte dstColorAlpha = (byte)(0xff - sResult);

                        dstR = (byte)((((2 * dstR) < dstA) ? ((2 * maskAlpha * bgProductAlpha) + (maskAlpha * dstColorRedAlpha) + (bgProductAlpha * dstColorAlpha)) : ((maskAlpha * (0xff + dstA)) + (bgProductAlpha * (0xff + sResult)) - (2 * bgProductAlpha * maskAlpha) - (dstA * sResult) + 0xff)) >> 8);
                        dstG = (byte)((((2 * dstG) < dstA) ? ((2 * antiMaskAlpha * resultProductR) + (antiMaskAlpha * dstColorRedAlpha) + (resultProductR * dstColorAlpha)) : ((antiMaskAlpha * (0xff + dstA)) + (resultProductR * (0xff + sResult)) - (2 * resultProductR * antiMaskAlpha) - (dstA * sResult) + 0xff)) >> 8);
                        dstB = (byte)((((2 * dstB) < dstA) ? ((2 * fgProductAlpha * resultProductG) + (fgProductAlpha * dstColorRedAlpha) + (resultProductG * dstColorAlpha)) : ((fgProductAlpha * (0xff + dstA)) + (resultProductG * (0xff + sResult)) - (2 * resultProductG * fgProductAlpha) - (dstA * sResult) + 0xff)) >> 8);

                        dstA = (byte)(sResult + dstA - ((sResult * dstA + 0xff) >> 8));

                        data[dst] = dstB;
                        data[dst + 1] = dstR;
                        data[dst + 2] = dstG;
                        data[dst + 3] = dstA;
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte destination pixels receive one packed ARGB colour. Unlike the byte-array
        /// overload above, here the destination bytes are read and written as red, green, blue and
        /// alpha at offsets 0 to 3.
        /// </summary>
        internal override void AttachStore(
            byte[] data, int target, int len, int selected_data, byte[] maskPixels, int maskOffset)
        {
            byte srcR = (byte)((selected_data >> 16) & 0x0ff);
            byte srcG = (byte)((selected_data >> 8) & 0x0ff);
            byte srcB = (byte)((selected_data) & 0x0ff);
            byte sResult = (byte)((selected_data >> 24) & 0x0ff);

            byte maskAlpha;
            byte antiMaskAlpha;
            byte fgProductAlpha;

            for (int i = 0; i < len; i++)
            {
                byte coverage = maskPixels[maskOffset + i];
                if (coverage != 0)
                {
                    // Reloaded per covered pixel for the same reason as in the packed solid-colour
                    // overload: coverage scaling overwrites sResult.
                    sResult = (byte)((selected_data >> 24) & 0x0ff);
                    if (coverage < 255)
                    {
                        sResult = (byte)(((sResult * coverage) + 0xff) >> 8);
                    }

                    if (sResult != 0)
                    {
                        maskAlpha = (byte)(((srcR * sResult) + 0xff) >> 8);
                        antiMaskAlpha = (byte)(((srcG * sResult) + 0xff) >> 8);
                        fgProductAlpha = (byte)(((srcB * sResult) + 0xff) >> 8);

                        // target counts bytes, and each destination pixel is 4 bytes wide.
                        int dst = target + i * 4;
                        byte dstR = data[dst];
                        byte dstG = data[dst + 1];
                        byte dstB = data[dst + 2];
                        byte dstA = data[dst + 3];

                        byte bgProductAlpha = (byte)(((dstR * dstA) + 0xff) >> 8);
                        byte resultProductR = (byte)(((dstG * dstA) + 0xff) >> 8);
                        byte resultProductG = (byte)(((dstB * dstA) + 0xff) >> 8);

                        byte dstColorRedAlpha = (byte)(0xff - dstA);
                        byte dstColorAlpha = (byte)(0xff - sResult);

                        dstR = (byte)((((2 * dstR) < dstA) ? ((2 * maskAlpha * bgProductAlpha) + (maskAlpha * dstColorRedAlpha) + (bgProductAlpha * dstColorAlpha)) : ((maskAlpha * (0xff + dstA)) + (bgProductAlpha * (0xff + sResult)) - (2 * bgProductAlpha * maskAlpha) - (dstA * sResult) + 0xff)) >> 8);
                        dstG = (byte)((((2 * dstG) < dstA) ? ((2 * antiMaskAlpha * resultProductR) + (antiMaskAlpha * dstColorRedAlpha) + (resultProductR * dstColorAlpha)) : ((antiMaskAlpha * (0xff + dstA)) + (resultProductR * (0xff + sResult)) - (2 * resultProductR * antiMaskAlpha) - (dstA * sResult) + 0xff)) >> 8);
                        dstB = (byte)((((2 * dstB) < dstA) ? ((2 * fgProductAlpha * resultProductG) + (fgProductAlpha * dstColorRedAlpha) + (resultProductG * dstColorAlpha)) : ((fgProductAlpha * (0xff + dstA)) + (resultProductG * (0xff + sResult)) - (2 * resultProductG * fgProductAlpha) - (dstA * sResult) + 0xff)) >> 8);

                        dstA = (byte)(sResult + dstA - ((sResult * dstA + 0xff) >> 8));

                        data[dst] = dstR;
                        data[dst + 1] = dstG;
                        data[dst + 2] = dstB;
                        data[dst + 3] = dstA;
                    }
                }
            }
        }

        /// <summary>
        /// Blends 4-byte source pixels into 3-byte destination pixels that have no alpha byte.
        /// alpha is fixed at 255, so the destination counts as fully opaque, and only the three
        /// colour bytes of each pixel are written.
        /// </summary>
        internal override void UpdateDomain(
            byte[] data, int target, int len, byte[] selected_data, int selected_offset, byte[] maskPixels, int maskOffset)
        {
            var alpha = (byte)255;
            byte srcR;
            byte srcG;
            byte srcB;
            byte sResult;

            for (int i = 0; i < len; i++)
            {
                byte coverage = maskPixels[maskOffset + i];
                if (coverage != 0)
                {
                    // Source bytes run blue, red, green, alpha. The destination below uses blue,
                    // red and green at offsets 0 to 2, with a 3-byte stride.
                    int src = selected_offset + i * 4;
                    srcB = selected_data[src];
                    srcR = selected_data[src + 1];
                    srcG = selected_data[src + 2];
                    sResult = selected_data[src + 3];
                    // Because (c*a + 255) >> 8 never exceeds a, and coverage then scales colour
                    // and alpha alike, each premultiplied channel stays at or below sResult. That
                    // keeps sResult - srcR in the formula from going negative.
                    srcR = (byte)(((srcR * sResult) + 0xff) >> 8);
                    srcG = (byte)(((srcG * sResult) + 0xff) >> 8);
                    srcB = (byte)(((srcB * sResult) + 0xff) >> 8);
                    // The colour is premultiplied by its alpha, and here coverage scales the
                    // colour channels as well as the alpha before the blend.
                    if (coverage < 255)
                    {
                        srcB = (byte)(((srcB * coverage) + 0xff) >> 8);
                        srcR = (byte)(((srcR * coverage) + 0xff) >> 8);
                        srcG = (byte)(((srcG * coverage) + 0xff) >> 8);
                        sResult = (byte)(((sResult * coverage) + 0xff) >> 8);
                    }

                    // Coverage is nonzero here, so this guard only skips pixels whose source alpha
                    // byte is 0.
                    if (sResult != 0)
                    {
                        int dst = target + i * 3;
                        byte dstB = data[dst];
                        byte dstR = data[dst + 1];
                        byte dstG = data[dst + 2];

                        // With alpha fixed at 255, dstColorAlpha is 0 and every term multiplied by
                        // it drops out. temp is 255 times the source alpha.
                        byte dstColorRedAlpha = (byte)(0xff - sResult);
                        byte dstColorAlpha = (byte)(0xff - alpha);
                        var temp = alpha * sResult;
                        // The second branch, Sa*Da - 2*(Da - D)*(Sa - S) plus the complement
                        // terms, expands to the same overlay second half used by AttachStore.
                        // Example with an opaque source, source red 255 and destination red 200:
                        // 400 is not below 255, so the result is (65025 - 2*55*0 + 0 + 0 + 255) >>
                        // 8 = 255. With destination red 100, the first branch gives (2*255*100) >>
                        // 8 = 199.
                        dstR = (byte)((((2 * dstR) < alpha) ? ((2 * srcR * dstR) + (srcR * dstColorAlpha) + (dstR * dstColorRedAlpha)) : (temp - (2 * (alpha - dstR) * (sResult - srcR)) + (srcR * dstColorAlpha) + (dstR * dstColorRedAlpha) + 0xff)) >> 8);
                        dstG = (byte)((((2 * dstG) < alpha) ? ((2 * srcG * dstG) + (srcG * dstColorAlpha) + (dstG * dstColorRedAlpha)) : (temp - (2 * (alpha - dstG) * (sResult - srcG)) + (srcG * dstColorAlpha) + (dstG * dstColorRedAlpha) + 0xff)) >> 8);
                        dstB = (byte)((((2 * dstB) < alpha) ? ((2 * srcB * dstB) + (srcB * dstColorAlpha) + (dstB * dstColorRedAlpha)) : (temp - (2 * (alpha - dstB) * (sResult - srcB)) + (srcB * dstColorAlpha) + (dstB * dstColorRedAlpha) + 0xff)) >> 8);

                        // The byte at dst + 3 belongs to the next pixel and is not touched.
                        data[dst] = dstB;
                        data[dst + 1] = dstR;
                        data[dst + 2] = dstG;
                    }
                }
            }
        }

        /// <summary>
        /// Three-byte destination pixels receive one packed ARGB colour. Here the destination bytes
        /// are red, green and blue at offsets 0 to 2.
        /// </summary>
        internal override void UpdateDomain(
            byte[] data, int target, int len, int selected_data, byte[] maskPixels, int maskOffset)
        {
            var alpha = (byte)255;
            byte srcR;
            byte srcG;
            byte srcB;
            byte sResult;

            for (int i = 0; i < len; i++)
            {
                byte coverage = maskPixels[maskOffset + i];
                if (coverage != 0)
                {
                    // The whole colour is unpacked and premultiplied again on each covered pixel,
                    // because coverage scaling overwrites all four source values.
                    srcR = (byte)((selected_data >> 16) & 0x0ff);
                    srcG = (byte)((selected_data >> 8) & 0x0ff);
                    srcB = (byte)((selected_data) & 0x0ff);
                    sResult = (byte)((selected_data >> 24) & 0x0ff);
                    srcR = (byte)(((srcR * sResult) + 0xff) >> 8);
                    srcG = (byte)(((srcG * sResult) + 0xff) >> 8);
                    srcB = (byte)(((srcB * sResult) + 0xff) >> 8);
                    if (coverage < 255)
                    {
                        srcB = (byte)(((srcB * coverage) + 0xff) >> 8);
                        srcR = (byte)(((srcR * coverage) + 0xff) >> 8);
                        srcG = (byte)(((srcG * coverage) + 0xff) >> 8);
                        sResult = (byte)(((sResult * coverage) + 0xff) >> 8);
                    }

                    if (sResult != 0)
                    {
                        int dst = target + i * 3;
                        byte dstR = data[dst];
                        byte dstG = data[dst + 1];
                        byte dstB = data[dst + 2];

                        byte dstColorRedAlpha = (byte)(0xff - sResult);
                        byte dstColorAlpha = (byte)(0xff - alpha);
                        var temp = alpha * sResult;
                        dstR = (byte)((((2 * dstR) < alpha) ? ((2 * srcR * dstR) + (srcR * dstColorAlpha) + (dstR * dstColorRedAlpha)) : (temp - (2 * (alpha - dstR) * (sResult - srcR)) + (srcR * dstColorAlpha) + (dstR * dstColorRedAlpha) + 0xff)) >> 8);
                        dstG = (byte)((((2 * dstG) < alpha) ? ((2 * srcG * dstG) + (srcG * dstColorAlpha) + (dstG * dstColorRedAlpha)) : (temp - (2 * (alpha - dstG) * (sResult - srcG)) + (srcG * dstColorAlpha) + (dstG * dstColorRedAlpha) + 0xff)) >> 8);
                        dstB = (byte)((((2 * dstB) < alpha) ? ((2 * srcB * dstB) + (srcB * dstColorAlpha) + (dstB * dstColorRedAlpha)) : (temp - (2 * (alpha - dstB) * (sResult - srcB)) + (srcB * dstColorAlpha) + (dstB * dstColorRedAlpha) + 0xff)) >> 8);

                        data[dst] = dstR;
                        data[dst + 1] = dstG;
                        data[dst + 2] = dstB;
                    }
                }
            }
        }

        /// <summary>
        /// Blends 2-byte source pixels into 1-byte destination pixels, again with the destination
        /// alpha fixed at 255. In each source pair, byte 0 goes into srcA and byte 1 into srcG.
        /// srcG acts as the weight: it is multiplied into srcA, tested for zero, and used where the
        /// colour overloads use source alpha.
        /// </summary>
        internal override void ListControl(
        byte[] data, int target, int len, byte[] selected_data, int selected_offset, byte[] maskPixels, int maskOffset)
        {
            var alpha = (byte)255;
            byte srcG;
            byte srcA;

            for (int i = 0; i < len; i++)
            {
                byte coverage = maskPixels[maskOffset + i];
                if (coverage != 0)
                {
                    srcA = selected_data[selected_offset + i * 2];
                    srcG = selected_data[selected_offset + i * 2 + 1];
                    // srcA is premultiplied by srcG before coverage is applied, which keeps srcA
                    // at or below srcG. That keeps srcG - srcA in the second branch non-negative.
                    srcA = (byte)(((srcA * srcG) + 0xff) >> 8);
                    if (coverage < 255)
                    {
                        srcA = (byte)(((srcA * coverage) + 0xff) >> 8);
                        srcG = (byte)(((srcG * coverage) + 0xff) >> 8);
                    }

                    // Coverage is nonzero, so only a stored srcG of 0 skips the pixel.
                    if (srcG != 0)
                    {
                        byte dstB = data[target + i];
                        byte dstColorRedAlpha = (byte)(0xff - srcG);
                        byte dstColorAlpha = (byte)(0xff - alpha);
                        var temp = alpha * srcG;
                        // This is the UpdateDomain formula on a single channel. Example with srcG
                        // 255, srcA 255 (still 255 after premultiplying) and a destination of 60:
                        // 120 is below 255, so the result is (2*255*60) >> 8 = 30600 >> 8 = 119.
                        dstB = (byte)((((2 * dstB) < alpha) ? ((2 * srcA * dstB) + (srcA * dstColorAlpha) + (dstB * dstColorRedAlpha)) : (temp - (2 * (alpha - dstB) * (srcG - srcA)) + (srcA * dstColorAlpha) + (dstB * dstColorRedAlpha) + 0xff)) >> 8);

                        data[target + i] = dstB;
                    }
                }
            }
        }

        /// <summary>
        /// Packed variant: srcG comes from bits 8-15 and srcA from bits 0-7 of selected_data, and
        /// higher bits are ignored.
        /// </summary>
        internal override void ListControl(
            byte[] data, int target, int len, int selected_data, byte[] maskPixels, int maskOffset)
        {
            var alpha = (byte)255;
            byte srcG;
            byte srcA;

            for (int i = 0; i < len; i++)
            {
                byte coverage = maskPixels[maskOffset + i];
                if (coverage != 0)
                {
                    // Both values are re-read on every covered pixel because the coverage step
                    // overwrites them.
                    srcG = (byte)((selected_data >> 8) & 0x0ff);
                    srcA = (byte)((selected_data) & 0x0ff);
                    srcA = (byte)(((srcA * srcG) + 0xff) >> 8);
                    if (coverage < 255)
                    {
                        srcA = (byte)(((srcA * coverage) + 0xff) >> 8);
                        srcG = (byte)(((srcG * coverage) + 0xff) >> 8);
                    }

                    if (srcG != 0)
                    {
                        byte dstB = data[target + i];
                        byte dstColorRedAlpha = (byte)(0xff - srcG);
                        byte dstColorAlpha = (byte)(0xff - alpha);
                        var temp = alpha * srcG;
                        dstB = (byte)((((2 * dstB) < alpha) ? ((2 * srcA * dstB) + (srcA * dstColorAlpha) + (dstB * dstColorRedAlpha)) : (temp - (2 * (alpha - dstB) * (srcG - srcA)) + (srcA * dstColorAlpha) + (dstB * dstColorRedAlpha) + 0xff)) >> 8);

                        data[target + i] = dstB;
                    }
                }
            }
        }
    }
}
