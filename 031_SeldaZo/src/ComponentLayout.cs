using System;
using System.Runtime.CompilerServices;

namespace SeldaZo
{
    /// <summary>
    /// Overrides the blend hooks of DomainStack and adds no fields of its own, so each overload
    /// reads and writes only the arrays and values passed to it.
    /// </summary>
    internal class ComponentLayout : DomainStack
    {
        public ComponentLayout()
        {
        }

        /// <summary>
        /// Blends count packed ARGB source pixels into packed ARGB destination pixels, pairing
        /// source[sourceOffset + i], destination[destinationOffset + i] and mask[maskOffset + i].
        /// All three ranges must hold count entries past their offsets, or indexing throws
        /// IndexOutOfRangeException. The destination alpha becomes the union of both alphas, and
        /// the color is stored back unpremultiplied.
        /// </summary>
        internal override void FreeVector(
            int[] destination,
            int destinationOffset,
            int count,
            int[] source,
            int sourceOffset,
            byte[] mask,
            int maskOffset
        )
        {
            byte pixelAlpha;
            byte dstR, dstG, dstB;
            byte dstPremR, dstPremG, dstPremB;
            byte srcA, srcR, srcG, srcB;
            byte premR, premG, premB;
            // A pixel with mask 0 is skipped entirely, so the destination there is left exactly as
            // it was.
            for (int step = 0; step < count; step++)
                if (mask[maskOffset + step] != 0)
                {
                    // The channels are unpacked from the packed int with alpha in bits 24-31, red
                    // in 16-23, green in 8-15 and blue in 0-7.
                    srcA = (byte)(source[sourceOffset + step] >> 24 & 255);
                    srcR = (byte)(source[sourceOffset + step] >> 16 & 255);
                    srcG = (byte)(source[sourceOffset + step] >> 8 & 255);
                    srcB = (byte)(source[sourceOffset + step] >> 0 & 255);
                    // A full mask of 255 skips the scaling. Below 255, every channel, alpha
                    // included, is multiplied by roughly mask/255 with the rounding shift. For
                    // example, srcR 200 with mask 128 gives (25600 + 255) >> 8 = 100.
                    if (mask[maskOffset + step] < 255)
                    {
                        srcR = (byte)(srcR * mask[maskOffset + step] + 255 >> 8);
                        srcG = (byte)(srcG * mask[maskOffset + step] + 255 >> 8);
                        srcB = (byte)(srcB * mask[maskOffset + step] + 255 >> 8);
                        srcA = (byte)(srcA * mask[maskOffset + step] + 255 >> 8);
                    }
                    // A source alpha that is 0, whether stored or produced by the mask scaling,
                    // leaves the pixel untouched. A nonzero srcA also keeps the union alpha below
                    // at least 1, which is what keeps the later division by pixelAlpha from
                    // dividing by zero.
                    if (srcA != 0)
                    {
                        // Premultiplies each channel by srcA, which already includes the mask
                        // factor. The shift form is exact at the ends: 255*255 gives (65025 + 255)
                        // >> 8 = 255, and 0 times anything gives 255 >> 8 = 0.
                        premR = (byte)(srcR * srcA + 255 >> 8);
                        premG = (byte)(srcG * srcA + 255 >> 8);
                        premB = (byte)(srcB * srcA + 255 >> 8);
                        // The destination is unpacked with the same bit layout as the source.
                        pixelAlpha = (byte)(destination[destinationOffset + step] >> 24 & 255);
                        dstR = (byte)(destination[destinationOffset + step] >> 16 & 255);
                        dstG = (byte)(destination[destinationOffset + step] >> 8 & 255);
                        dstB = (byte)(destination[destinationOffset + step] >> 0 & 255);
                        // The destination is stored unpremultiplied and is premultiplied here for
                        // the blend; the result is divided by the new alpha and then written back.
                        dstPremR = (byte)(dstR * pixelAlpha + 255 >> 8);
                        dstPremG = (byte)(dstG * pixelAlpha + 255 >> 8);
                        dstPremB = (byte)(dstB * pixelAlpha + 255 >> 8);
                        // Screen of the premultiplied values: p + q - p*q/255. The subtracted term
                        // is at most the smaller of p and q, so the result is never below either
                        // input. For example, premR 128 over dstPremR 0 stays 128, and over 255 it
                        // gives 128 + 255 - 128 = 255.
                        dstR = (byte)(premR + dstPremR - (premR * dstPremR + 255 >> 8));
                        dstG = (byte)(premG + dstPremG - (premG * dstPremG + 255 >> 8));
                        dstB = (byte)(premB + dstPremB - (premB * dstPremB + 255 >> 8));
                        // The new alpha is the union srcA + a - srcA*a/255. When srcA is at least
                        // 1, the subtracted term is at most a, so the result is at least srcA. For
                        // example, srcA 128 over alpha 255 gives 128 + 255 - 128 = 255, and over
                        // alpha 0 it gives 128.
                        pixelAlpha = (byte)(srcA + pixelAlpha - (srcA * pixelAlpha + 255 >> 8));
                        // Dividing by the new alpha turns the screened result back into
                        // unpremultiplied storage. The quotient exceeds 255 when a channel is
                        // larger than the alpha, so it is clamped; a channel of 200 under alpha
                        // 100 would give 510 and is stored as 255. Traced pixel: source 0x80FF0000
                        // over 0xFF000080 with a full mask gives premR 128, screened channels 128,
                        // 0 and 128, and alpha 255, stored as 0xFF800080.
                        dstR = (byte)Math.Min(255, dstR * 255 / pixelAlpha);
                        dstG = (byte)Math.Min(255, dstG * 255 / pixelAlpha);
                        dstB = (byte)Math.Min(255, dstB * 255 / pixelAlpha);
                        // The pixel is repacked in the ARGB layout it was read from. An alpha of
                        // 128 or more sets the sign bit of the int, and that bit pattern is
                        // exactly what the unpacking above expects.
                        destination[destinationOffset + step] = (pixelAlpha << 24) + (dstR << 16) + (dstG << 8) + dstB;
                    }
                }
        }

        /// <summary>
        /// Same blend as the array overload, except that every pixel uses the one packed ARGB
        /// color. Only the destination and the mask are indexed per pixel.
        /// </summary>
        internal override void FreeVector(
            int[] destination,
            int destinationOffset,
            int count,
            int color,
            byte[] mask,
            int maskOffset
        )
        {
            byte pixelAlpha;
            byte dstR, dstG, dstB;
            byte dstPremR, dstPremG, dstPremB;
            byte srcA, srcR, srcG, srcB;
            byte premR, premG, premB;
            for (int step = 0; step < count; step++)
                if (mask[maskOffset + step] != 0)
                {
                    // The color is unpacked again for every pixel because the mask scaling below
                    // overwrites these locals. Unpacking once before the loop would let one
                    // pixel's scaling carry over into the next.
                    srcA = (byte)(color >> 24 & 255);
                    srcR = (byte)(color >> 16 & 255);
                    srcG = (byte)(color >> 8 & 255);
                    srcB = (byte)(color >> 0 & 255);
                    if (mask[maskOffset + step] < 255)
                    {
                        srcR = (byte)(srcR * mask[maskOffset + step] + 255 >> 8);
                        srcG = (byte)(srcG * mask[maskOffset + step] + 255 >> 8);
                        srcB = (byte)(srcB * mask[maskOffset + step] + 255 >> 8);
                        srcA = (byte)(srcA * mask[maskOffset + step] + 255 >> 8);
                    }
                    if (srcA != 0)
                    {
                        premR = (byte)(srcR * srcA + 255 >> 8);
                        premG = (byte)(srcG * srcA + 255 >> 8);
                        premB = (byte)(srcB * srcA + 255 >> 8);
                        // From here on the arithmetic matches the source-array overload above. A
                        // change to the blend made here has to be repeated in the other overloads
                        // to keep them consistent.
                        pixelAlpha = (byte)(destination[destinationOffset + step] >> 24 & 255);
                        dstR = (byte)(destination[destinationOffset + step] >> 16 & 255);
                        dstG = (byte)(destination[destinationOffset + step] >> 8 & 255);
                        dstB = (byte)(destination[destinationOffset + step] >> 0 & 255);
                        dstPremR = (byte)(dstR * pixelAlpha + 255 >> 8);
                        dstPremG = (byte)(dstG * pixelAlpha + 255 >> 8);
                        dstPremB = (byte)(dstB * pixelAlpha + 255 >> 8);
                        dstR = (byte)(premR + dstPremR - (premR * dstPremR + 255 >> 8));
                        dstG = (byte)(premG + dstPremG - (premG * dstPremG + 255 >> 8));
                        dstB = (byte)(premB + dstPremB - (premB * dstPremB + 255 >> 8));
                        pixelAlpha = (byte)(srcA + pixelAlpha - (srcA * pixelAlpha + 255 >> 8));
                        dstR = (byte)Math.Min(255, dstR * 255 / pixelAlpha);
                        dstG = (byte)Math.Min(255, dstG * 255 / pixelAlpha);
                        dstB = (byte)Math.Min(255, dstB * 255 / pixelAlpha);
                        destination[destinationOffset + step] = (pixelAlpha << 24) + (dstR << 16) + (dstG << 8) + dstB;
                    }
                }
        }

        /// <summary>
        /// Byte-array variant with four bytes per pixel, in R, G, B, A order, for both source and
        /// destination. Pixel i starts at offset + 4*i, while the mask still has one byte per
        /// pixel. Both arrays must hold 4*count bytes past their offsets.
        /// </summary>
        internal override void FreeVector(
            byte[] destination,
            int destinationOffset,
            int count,
            byte[] source,
            int sourceOffset,
            byte[] mask,
            int maskOffset
        )
        {
            byte pixelAlpha;
            byte dstR, dstG, dstB;
            byte dstPremR, dstPremG, dstPremB;
            byte srcA, srcR, srcG, srcB;
            byte premR, premG, premB;
            for (int step = 0; step < count; step++)
                if (mask[maskOffset + step] != 0)
                {
                    // Byte order here is R, G, B, A, unlike the packed int, where alpha is the top
                    // byte.
                    srcR = source[sourceOffset + 4 * step];
                    srcG = source[sourceOffset + 4 * step + 1];
                    srcB = source[sourceOffset + 4 * step + 2];
                    srcA = source[sourceOffset + 4 * step + 3];
                    if (mask[maskOffset + step] < 255)
                    {
                        srcR = (byte)(srcR * mask[maskOffset + step] + 255 >> 8);
                        srcG = (byte)(srcG * mask[maskOffset + step] + 255 >> 8);
                        srcB = (byte)(srcB * mask[maskOffset + step] + 255 >> 8);
                        srcA = (byte)(srcA * mask[maskOffset + step] + 255 >> 8);
                    }
                    if (srcA != 0)
                    {
                        premR = (byte)(srcR * srcA + 255 >> 8);
                        premG = (byte)(srcG * srcA + 255 >> 8);
                        premB = (byte)(srcB * srcA + 255 >> 8);
                        dstR = destination[destinationOffset + 4 * step];
                        dstG = destination[destinationOffset + 4 * step + 1];
                        dstB = destination[destinationOffset + 4 * step + 2];
                        // The destination alpha is the fourth byte of the pixel. It is
                        // premultiplied into the color below and then replaced by the union alpha.
                        pixelAlpha = destination[destinationOffset + 4 * step + 3];
                        dstPremR = (byte)(dstR * pixelAlpha + 255 >> 8);
                        dstPremG = (byte)(dstG * pixelAlpha + 255 >> 8);
                        dstPremB = (byte)(dstB * pixelAlpha + 255 >> 8);
                        dstR = (byte)(premR + dstPremR - (premR * dstPremR + 255 >> 8));
                        dstG = (byte)(premG + dstPremG - (premG * dstPremG + 255 >> 8));
                        dstB = (byte)(premB + dstPremB - (premB * dstPremB + 255 >> 8));
                        // As in the packed overload, a nonzero srcA keeps this union at least 1,
                        // so the three divisions that follow are defined.
                        pixelAlpha = (byte)(srcA + pixelAlpha - (srcA * pixelAlpha + 255 >> 8));
                        dstR = (byte)Math.Min(255, dstR * 255 / pixelAlpha);
                        dstG = (byte)Math.Min(255, dstG * 255 / pixelAlpha);
                        dstB = (byte)Math.Min(255, dstB * 255 / pixelAlpha);
                        // All four bytes are written back, with alpha last in the pixel, matching
                        // the read order.
                        destination[destinationOffset + 4 * step] = dstR;
                        destination[destinationOffset + 4 * step + 1] = dstG;
                        destination[destinationOffset + 4 * step + 2] = dstB;
                        destination[destinationOffset + 4 * step + 3] = pixelAlpha;
                    }
                }
        }

        /// <summary>
        /// Single-color variant for four-byte RGBA destinations. The color argument is still packed
        /// as ARGB in an int, so its alpha comes from the top byte even though the destination
        /// keeps alpha in the fourth byte of each pixel.
        /// </summary>
        internal override void FreeVector(
            byte[] destination,
            int destinationOffset,
            int count,
            int color,
            byte[] mask,
            int maskOffset
        )
        {
            byte pixelAlpha;
            byte dstR, dstG, dstB;
            byte dstPremR, dstPremG, dstPremB;
            byte srcA, srcR, srcG, srcB;
            byte premR, premG, premB;
            for (int step = 0; step < count; step++)
                if (mask[maskOffset + step] != 0)
                {
                    // The color is re-read every pixel because the mask scaling below overwrites
                    // these locals.
                    srcA = (byte)(color >> 24 & 255);
                    srcR = (byte)(color >> 16 & 255);
                    srcG = (byte)(color >> 8 & 255);
                    srcB = (byte)(color >> 0 & 255);
                    if (mask[maskOffset + step] < 255)
                    {
                        srcR = (byte)(srcR * mask[maskOffset + step] + 255 >> 8);
                        srcG = (byte)(srcG * mask[maskOffset + step] + 255 >> 8);
                        srcB = (byte)(srcB * mask[maskOffset + step] + 255 >> 8);
                        srcA = (byte)(srcA * mask[maskOffset + step] + 255 >> 8);
                    }
                    if (srcA != 0)
                    {
                        premR = (byte)(srcR * srcA + 255 >> 8);
                        premG = (byte)(srcG * srcA + 255 >> 8);
                        premB = (byte)(srcB * srcA + 255 >> 8);
                        dstR = destination[destinationOffset + 4 * step];
                        dstG = destination[destinationOffset + 4 * step + 1];
                        dstB = destination[destinationOffset + 4 * step + 2];
                        pixelAlpha = destination[destinationOffset + 4 * step + 3];
                        dstPremR = (byte)(dstR * pixelAlpha + 255 >> 8);
                        dstPremG = (byte)(dstG * pixelAlpha + 255 >> 8);
                        dstPremB = (byte)(dstB * pixelAlpha + 255 >> 8);
                        dstR = (byte)(premR + dstPremR - (premR * dstPremR + 255 >> 8));
                        dstG = (byte)(premG + dstPremG - (premG * dstPremG + 255 >> 8));
                        dstB = (byte)(premB + dstPremB - (premB * dstPremB + 255 >> 8));
                        pixelAlpha = (byte)(srcA + pixelAlpha - (srcA * pixelAlpha + 255 >> 8));
                        dstR = (byte)Math.Min(255, dstR * 255 / pixelAlpha);
                        dstG = (byte)Math.Min(255, dstG * 255 / pixelAlpha);
                        dstB = (byte)Math.Min(255, dstB * 255 / pixelAlpha);
                        destination[destinationOffset + 4 * step] = dstR;
                        destination[destinationOffset + 4 * step + 1] = dstG;
                        destination[destinationOffset + 4 * step + 2] = dstB;
                        destination[destinationOffset + 4 * step + 3] = pixelAlpha;
                    }
                }
        }

        /// <summary>
        /// Blends four-byte RGBA source pixels onto a three-byte RGB destination, where pixel i
        /// starts at destinationOffset + 3*i. The destination has no alpha of its own and is
        /// treated as fully opaque.
        /// </summary>
        internal override void CloseIcon(
            byte[] destination,
            int destinationOffset,
            int count,
            byte[] source,
            int sourceOffset,
            byte[] mask,
            int maskOffset
        )
        {
            // Fixed at 255 because the destination stores no alpha. (d*255 + 255) >> 8 equals d
            // for every byte d, so the premultiply below leaves the destination unchanged; for
            // example, d = 1 gives 510 >> 8 = 1.
            byte pixelAlpha = 255;
            byte dstR, dstG, dstB;
            byte dstPremR, dstPremG, dstPremB;
            byte srcA, srcR, srcG, srcB;
            byte premR, premG, premB;
            for (int step = 0; step < count; step++)
                if (mask[maskOffset + step] != 0)
                {
                    srcR = source[sourceOffset + 4 * step];
                    srcG = source[sourceOffset + 4 * step + 1];
                    srcB = source[sourceOffset + 4 * step + 2];
                    srcA = source[sourceOffset + 4 * step + 3];
                    if (mask[maskOffset + step] < 255)
                    {
                        srcR = (byte)(srcR * mask[maskOffset + step] + 255 >> 8);
                        srcG = (byte)(srcG * mask[maskOffset + step] + 255 >> 8);
                        srcB = (byte)(srcB * mask[maskOffset + step] + 255 >> 8);
                        srcA = (byte)(srcA * mask[maskOffset + step] + 255 >> 8);
                    }
                    if (srcA != 0)
                    {
                        premR = (byte)(srcR * srcA + 255 >> 8);
                        premG = (byte)(srcG * srcA + 255 >> 8);
                        premB = (byte)(srcB * srcA + 255 >> 8);
                        // The destination stride is 3 while the source stride is 4, so the two
                        // offsets advance at different rates.
                        dstR = destination[destinationOffset + 3 * step];
                        dstG = destination[destinationOffset + 3 * step + 1];
                        dstB = destination[destinationOffset + 3 * step + 2];
                        dstPremR = (byte)(dstR * pixelAlpha + 255 >> 8);
                        dstPremG = (byte)(dstG * pixelAlpha + 255 >> 8);
                        dstPremB = (byte)(dstB * pixelAlpha + 255 >> 8);
                        // The screened values are stored directly. With an opaque destination, no
                        // alpha is updated and no division follows, unlike the four-channel
                        // overloads.
                        dstR = (byte)(premR + dstPremR - (premR * dstPremR + 255 >> 8));
                        dstG = (byte)(premG + dstPremG - (premG * dstPremG + 255 >> 8));
                        dstB = (byte)(premB + dstPremB - (premB * dstPremB + 255 >> 8));
                        destination[destinationOffset + 3 * step] = dstR;
                        destination[destinationOffset + 3 * step + 1] = dstG;
                        destination[destinationOffset + 3 * step + 2] = dstB;
                    }
                }
        }

        /// <summary>
        /// Screens a single packed ARGB color onto the three-byte RGB destination under the mask,
        /// with the same opaque treatment as the overload above.
        /// </summary>
        internal override void CloseIcon(
            byte[] destination,
            int destinationOffset,
            int count,
            int color,
            byte[] mask,
            int maskOffset
        )
        {
            byte pixelAlpha = 255;
            byte dstR, dstG, dstB;
            byte dstPremR, dstPremG, dstPremB;
            byte srcA, srcR, srcG, srcB;
            byte premR, premG, premB;
            for (int step = 0; step < count; step++)
                if (mask[maskOffset + step] != 0)
                {
                    // The color is reloaded every pixel since the mask scaling overwrites these
                    // locals.
                    srcA = (byte)(color >> 24 & 255);
                    srcR = (byte)(color >> 16 & 255);
                    srcG = (byte)(color >> 8 & 255);
                    srcB = (byte)(color >> 0 & 255);
                    if (mask[maskOffset + step] < 255)
                    {
                        srcR = (byte)(srcR * mask[maskOffset + step] + 255 >> 8);
                        srcG = (byte)(srcG * mask[maskOffset + step] + 255 >> 8);
                        srcB = (byte)(srcB * mask[maskOffset + step] + 255 >> 8);
                        srcA = (byte)(srcA * mask[maskOffset + step] + 255 >> 8);
                    }
                    if (srcA != 0)
                    {
                        premR = (byte)(srcR * srcA + 255 >> 8);
                        premG = (byte)(srcG * srcA + 255 >> 8);
                        premB = (byte)(srcB * srcA + 255 >> 8);
                        dstR = destination[destinationOffset + 3 * step];
                        dstG = destination[destinationOffset + 3 * step + 1];
                        dstB = destination[destinationOffset + 3 * step + 2];
                        dstPremR = (byte)(dstR * pixelAlpha + 255 >> 8);
                        dstPremG = (byte)(dstG * pixelAlpha + 255 >> 8);
                        dstPremB = (byte)(dstB * pixelAlpha + 255 >> 8);
                        dstR = (byte)(premR + dstPremR - (premR * dstPremR + 255 >> 8));
                        dstG = (byte)(premG + dstPremG - (premG * dstPremG + 255 >> 8));
                        dstB = (byte)(premB + dstPremB - (premB * dstPremB + 255 >> 8));
                        // Only three bytes are written. This stride of 3 must match the reads
                        // above.
                        destination[destinationOffset + 3 * step] = dstR;
                        destination[destinationOffset + 3 * step + 1] = dstG;
                        destination[destinationOffset + 3 * step + 2] = dstB;
                    }
                }
        }

        /// <summary>
        /// Grayscale variant. The source has two bytes per pixel, gray then alpha, starting at
        /// sourceOffset + 2*i. The destination has one gray byte per pixel and is treated as
        /// opaque, like the RGB overloads.
        /// </summary>
        internal override void OrderProcess(
            byte[] destination,
            int destinationOffset,
            int count,
            byte[] source,
            int sourceOffset,
            byte[] mask,
            int maskOffset
        )
        {
            // Fixed at 255 because the destination carries no alpha, which makes dstPrem equal to
            // dstGray.
            byte pixelAlpha = 255;
            byte dstGray, dstPrem;
            byte srcGray, srcA, premGray;
            for (int step = 0; step < count; step++)
                if (mask[maskOffset + step] != 0)
                {
                    srcGray = source[sourceOffset + 2 * step];
                    srcA = source[sourceOffset + 2 * step + 1];
                    if (mask[maskOffset + step] < 255)
                    {
                        srcGray = (byte)(srcGray * mask[maskOffset + step] + 255 >> 8);
                        srcA = (byte)(srcA * mask[maskOffset + step] + 255 >> 8);
                    }
                    // A masked alpha of 0 leaves the gray byte untouched.
                    if (srcA != 0)
                    {
                        premGray = (byte)(srcGray * srcA + 255 >> 8);
                        dstGray = destination[destinationOffset + step];
                        dstPrem = (byte)(dstGray * pixelAlpha + 255 >> 8);
                        // Screen on the single channel. For example, premGray 100 over dstGray 100
                        // gives 100 + 100 - ((10000 + 255) >> 8 = 40) = 160.
                        dstGray = (byte)(premGray + dstPrem - (premGray * dstPrem + 255 >> 8));
                        destination[destinationOffset + step] = dstGray;
                    }
                }
        }

        /// <summary>
        /// Single-color grayscale variant. Only the low 16 bits of color are read, with gray in
        /// bits 0-7 and alpha in bits 8-15, unlike the ARGB layout the other color overloads read.
        /// </summary>
        internal override void OrderProcess(
            byte[] destination,
            int destinationOffset,
            int count,
            int color,
            byte[] mask,
            int maskOffset
        )
        {
            byte pixelAlpha = 255;
            byte dstGray, dstPrem;
            byte srcGray, srcA, premGray;
            for (int step = 0; step < count; step++)
                if (mask[maskOffset + step] != 0)
                {
                    // Reloaded every pixel, since the mask scaling below overwrites both locals.
                    srcA = (byte)(color >> 8 & 255);
                    srcGray = (byte)(color >> 0 & 255);
                    if (mask[maskOffset + step] < 255)
                    {
                        srcGray = (byte)(srcGray * mask[maskOffset + step] + 255 >> 8);
                        srcA = (byte)(srcA * mask[maskOffset + step] + 255 >> 8);
                    }
                    if (srcA != 0)
                    {
                        premGray = (byte)(srcGray * srcA + 255 >> 8);
                        dstGray = destination[destinationOffset + step];
                        dstPrem = (byte)(dstGray * pixelAlpha + 255 >> 8);
                        dstGray = (byte)(premGray + dstPrem - (premGray * dstPrem + 255 >> 8));
                        destination[destinationOffset + step] = dstGray;
                    }
                }
        }
    }
}
