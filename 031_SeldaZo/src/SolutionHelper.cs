/*
 * Composites a source onto a destination under a per-pixel mask using a three-branch soft-light
 * style formula in double precision. Overloads cover packed ARGB ints and four-byte RGBA bytes,
 * each taking either a source array or a single packed ARGB color, plus a three-byte RGB
 * destination fed by an RGBA source. For each pixel with a nonzero mask, source channels are
 * scaled by the mask into 0..1 and destination channels are mapped to 0..1. Each color channel
 * then picks a branch by comparing source against source alpha and destination against destination
 * alpha, and is rounded back to a byte. Where an alpha is stored, it is updated in integer
 * arithmetic as the union of the masked source alpha and the old alpha.
 */
using System;
using System.Runtime.CompilerServices;

namespace SeldaZo
{
    /// <summary>
    /// Adds no fields, so each overload reads and writes only its arguments.
    /// </summary>
    internal class SolutionHelper : DomainStack
    {
        public SolutionHelper()
            : base()
        {
        }

        /// <summary>
        /// Blends count packed ARGB pixels, with alpha in bits 24-31, from source into destination,
        /// using one mask byte per pixel. Pixels with mask 0, or whose masked source alpha is 0,
        /// are left unchanged.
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
            byte srcA, srcR, srcG, srcB;
            for (int step = 0; step < count; step++)
                if (mask[maskOffset + step] != 0)
                {
                    srcA = (byte)(source[sourceOffset + step] >> 24 & 255);
                    srcR = (byte)(source[sourceOffset + step] >> 16 & 255);
                    srcG = (byte)(source[sourceOffset + step] >> 8 & 255);
                    srcB = (byte)(source[sourceOffset + step] >> 0 & 255);
                    // Dividing by 65025, which is 255*255, applies the mask factor and the 0..255
                    // to 0..1 mapping in one step. For example, srcR 255 with mask 255 gives 1.0,
                    // and with mask 128 about 0.502. The color is not multiplied by the source
                    // alpha here.
                    double sr = (srcR * mask[maskOffset + step]) / 65025.0;
                    double sg = (srcG * mask[maskOffset + step]) / 65025.0;
                    double sb = (srcB * mask[maskOffset + step]) / 65025.0;
                    double sa = (srcA * mask[maskOffset + step]) / 65025.0;
                    // Only a positive masked alpha changes the pixel; sa is 0 exactly when srcA or
                    // the mask is 0.
                    if (sa > 0)
                    {
                        pixelAlpha = (byte)(destination[destinationOffset + step] >> 24 & 255);
                        dstR = (byte)(destination[destinationOffset + step] >> 16 & 255);
                        dstG = (byte)(destination[destinationOffset + step] >> 8 & 255);
                        dstB = (byte)(destination[destinationOffset + step] >> 0 & 255);
                        // The destination color is mapped to 0..1 without being multiplied by its
                        // alpha.
                        double dr = (double)dstR / 255.0;
                        double dg = (double)dstG / 255.0;
                        double db = (double)dstB / 255.0;
                        // Alpha 0 is read as 1/255 so that the dr / da terms below never divide by
                        // zero. Any other alpha maps to alpha/255.
                        double da = (double)((pixelAlpha == 0) ? 1 : pixelAlpha) / 255.0;
                        // srcA is rescaled by the mask with integer rounding, for use in the alpha
                        // union below, separately from sa, which was computed in doubles. A mask
                        // of 255 keeps srcA as it is.
                        if (mask[maskOffset + step] < 255)
                            srcA = (byte)(srcA * mask[maskOffset + step] + 255 >> 8);
                        // Each channel picks one of three branches. When 2*sr < sa, the factor
                        // (2*sr - sa) is negative and the channel darkens; otherwise it lightens,
                        // through a cubic term while 8*dr <= da and a square-root term above that.
                        // With sa = da = 1, 2*sr equal to sa leaves dr unchanged. Example with sa
                        // = da = 1 and dr = 0.5: sr 0.2 gives 0.5*(1 + 0.5*(-0.6)) = 0.35, and sr
                        // 0.8 gives 0.5 + (0.7071 - 0.5)*0.6 ≈ 0.624.
                        if (2 * sr < sa)
                            dr = dr * (sa + (1 - dr / da) * (2 * sr - sa)) + sr * (1 - da) + dr * (1 - sa);
                        else if (8 * dr <= da)
                            dr = dr * (sa + (1 - dr / da) * (2 * sr - sa) * (3 - 8 * dr / da)) + sr * (1 - da) + dr * (1 - sa);
                        else
                            dr = dr * sa + (Math.Sqrt(dr / da) * da - dr) * (2 * sr - sa) + sr * (1 - da) + dr * (1 - sa);
                        // Same three-way choice for green. For example, with sa = da = 1, dg = 0.1
                        // and sg = 0.8, the cubic branch is taken since 0.8 <= 1, giving 0.1*(1 +
                        // 0.9*0.6*2.2) ≈ 0.219, which is stored as 56.
                        if (2 * sg < sa)
                            dg = dg * (sa + (1 - dg / da) * (2 * sg - sa)) + sg * (1 - da) + dg * (1 - sa);
                        else if (8 * dg <= da)
                            dg = dg * (sa + (1 - dg / da) * (2 * sg - sa) * (3 - 8 * dg / da)) + sg * (1 - da) + dg * (1 - sa);
                        else
                            dg = dg * sa + (Math.Sqrt(dg / da) * da - dg) * (2 * sg - sa) + sg * (1 - da) + dg * (1 - sa);
                        // Blue uses the same formula. The three channel blocks are independent, so
                        // one pixel's channels may take different branches.
                        if (2 * sb < sa)
                            db = db * (sa + (1 - db / da) * (2 * sb - sa)) + sb * (1 - da) + db * (1 - sa);
                        else if (8 * db <= da)
                            db = db * (sa + (1 - db / da) * (2 * sb - sa) * (3 - 8 * db / da)) + sb * (1 - da) + db * (1 - sa);
                        else
                            db = db * sa + (Math.Sqrt(db / da) * da - db) * (2 * sb - sa) + sb * (1 - da) + db * (1 - sa);
                        // Adding 0.5 before the byte cast rounds to nearest instead of truncating;
                        // for example, 0.624*255 = 159.1, plus 0.5, casts to 159.
                        dstR = (byte)(dr * 255 + 0.5);
                        dstG = (byte)(dg * 255 + 0.5);
                        dstB = (byte)(db * 255 + 0.5);
                        // Union of alphas in integer form, srcA + a - srcA*a/255; for example,
                        // srcA 128 over alpha 0 gives 128 and over alpha 255 gives 255. The color
                        // branches above used da, not this new alpha.
                        pixelAlpha = (byte)(srcA + pixelAlpha - (srcA * pixelAlpha + 255 >> 8));
                        // The pixel is repacked in the ARGB layout it was read from.
                        destination[destinationOffset + step] = (pixelAlpha << 24) + (dstR << 16) + (dstG << 8) + dstB;
                    }
                }
        }

        /// <summary>
        /// Single-color version of the packed ARGB overload. Every pixel uses the same color and
        /// differs only by its mask byte and its destination value.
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
            byte srcA;
            // The color is unpacked once before the loop. These four locals are never written
            // inside the loop, so they stay valid for every pixel.
            byte colorA = (byte)(color >> 24 & 255);
            byte colorR = (byte)(color >> 16 & 255);
            byte colorG = (byte)(color >> 8 & 255);
            byte colorB = (byte)(color >> 0 & 255);
            for (int step = 0; step < count; step++)
                if (mask[maskOffset + step] != 0)
                {
                    double sr = (double)(colorR * mask[maskOffset + step]) / 65025.0;
                    double sg = (double)(colorG * mask[maskOffset + step]) / 65025.0;
                    double sb = (double)(colorB * mask[maskOffset + step]) / 65025.0;
                    double sa = (double)(colorA * mask[maskOffset + step]) / 65025.0;
                    if (sa > 0)
                    {
                        pixelAlpha = (byte)(destination[destinationOffset + step] >> 24 & 255);
                        dstR = (byte)(destination[destinationOffset + step] >> 16 & 255);
                        dstG = (byte)(destination[destinationOffset + step] >> 8 & 255);
                        dstB = (byte)(destination[destinationOffset + step] >> 0 & 255);
                        double dr = (double)dstR / 255.0;
                        double dg = (double)dstG / 255.0;
                        double db = (double)dstB / 255.0;
                        double da = (double)((pixelAlpha == 0) ? 1 : pixelAlpha) / 255.0;
                        // srcA is reset from colorA on each pixel because the mask scaling on the
                        // next line overwrites it. Without the reset, the scaling would compound
                        // from pixel to pixel.
                        srcA = colorA;
                        if (mask[maskOffset + step] < 255)
                            srcA = (byte)(srcA * mask[maskOffset + step] + 255 >> 8);
                        if (2 * sr < sa)
                            dr = dr * (sa + (1 - dr / da) * (2 * sr - sa)) + sr * (1 - da) + dr * (1 - sa);
                        else if (8 * dr <= da)
                            dr = dr * (sa + (1 - dr / da) * (2 * sr - sa) * (3 - 8 * dr / da)) + sr * (1 - da) + dr * (1 - sa);
                        else
                            dr = dr * sa + (Math.Sqrt(dr / da) * da - dr) * (2 * sr - sa) + sr * (1 - da) + dr * (1 - sa);
                        if (2 * sg < sa)
                            dg = dg * (sa + (1 - dg / da) * (2 * sg - sa)) + sg * (1 - da) + dg * (1 - sa);
                        else if (8 * dg <= da)
                            dg = dg * (sa + (1 - dg / da) * (2 * sg - sa) * (3 - 8 * dg / da)) + sg * (1 - da) + dg * (1 - sa);
                        else
                            dg = dg * sa + (Math.Sqrt(dg / da) * da - dg) * (2 * sg - sa) + sg * (1 - da) + dg * (1 - sa);
                        if (2 * sb < sa)
                            db = db * (sa + (1 - db / da) * (2 * sb - sa)) + sb * (1 - da) + db * (1 - sa);
                        else if (8 * db <= da)
                            db = db * (sa + (1 - db / da) * (2 * sb - sa) * (3 - 8 * db / da)) + sb * (1 - da) + db * (1 - sa);
                        else
                            db = db * sa + (Math.Sqrt(db / da) * da - db) * (2 * sb - sa) + sb * (1 - da) + db * (1 - sa);
                        dstR = (byte)(dr * 255 + 0.5);
                        dstG = (byte)(dg * 255 + 0.5);
                        dstB = (byte)(db * 255 + 0.5);
                        pixelAlpha = (byte)(srcA + pixelAlpha - (srcA * pixelAlpha + 255 >> 8));
                        destination[destinationOffset + step] = (pixelAlpha << 24) + (dstR << 16) + (dstG << 8) + dstB;
                    }
                }
        }

        /// <summary>
        /// Four-byte RGBA variant: pixel i starts at offset + 4*i in both arrays, in R, G, B, A
        /// order, while the mask has one byte per pixel.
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
            byte srcA, srcR, srcG, srcB;
            for (int step = 0; step < count; step++)
                if (mask[maskOffset + step] != 0)
                {
                    srcR = source[sourceOffset + 4 * step];
                    srcG = source[sourceOffset + 4 * step + 1];
                    srcB = source[sourceOffset + 4 * step + 2];
                    srcA = source[sourceOffset + 4 * step + 3];
                    double sr = (double)(srcR * mask[maskOffset + step]) / 65025.0;
                    double sg = (double)(srcG * mask[maskOffset + step]) / 65025.0;
                    double sb = (double)(srcB * mask[maskOffset + step]) / 65025.0;
                    double sa = (double)(srcA * mask[maskOffset + step]) / 65025.0;
                    if (sa > 0)
                    {
                        dstR = destination[destinationOffset + 4 * step];
                        dstG = destination[destinationOffset + 4 * step + 1];
                        dstB = destination[destinationOffset + 4 * step + 2];
                        // The alpha is the fourth byte of the destination pixel.
                        pixelAlpha = destination[destinationOffset + 4 * step + 3];
                        double dr = (double)dstR / 255.0;
                        double dg = (double)dstG / 255.0;
                        double db = (double)dstB / 255.0;
                        double da = (double)((pixelAlpha == 0) ? 1 : pixelAlpha) / 255.0;
                        if (mask[maskOffset + step] < 255)
                            srcA = (byte)(srcA * mask[maskOffset + step] + 255 >> 8);
                        if (2 * sr < sa)
                            dr = dr * (sa + (1 - dr / da) * (2 * sr - sa)) + sr * (1 - da) + dr * (1 - sa);
                        else if (8 * dr <= da)
                            dr = dr * (sa + (1 - dr / da) * (2 * sr - sa) * (3 - 8 * dr / da)) + sr * (1 - da) + dr * (1 - sa);
                        else
                            dr = dr * sa + (Math.Sqrt(dr / da) * da - dr) * (2 * sr - sa) + sr * (1 - da) + dr * (1 - sa);
                        if (2 * sg < sa)
                            dg = dg * (sa + (1 - dg / da) * (2 * sg - sa)) + sg * (1 - da) + dg * (1 - sa);
                        else if (8 * dg <= da)
                            dg = dg * (sa + (1 - dg / da) * (2 * sg - sa) * (3 - 8 * dg / da)) + sg * (1 - da) + dg * (1 - sa);
                        else
                            dg = dg * sa + (Math.Sqrt(dg / da) * da - dg) * (2 * sg - sa) + sg * (1 - da) + dg * (1 - sa);
                        if (2 * sb < sa)
                            db = db * (sa + (1 - db / da) * (2 * sb - sa)) + sb * (1 - da) + db * (1 - sa);
                        else if (8 * db <= da)
                            db = db * (sa + (1 - db / da) * (2 * sb - sa) * (3 - 8 * db / da)) + sb * (1 - da) + db * (1 - sa);
                        else
                            db = db * sa + (Math.Sqrt(db / da) * da - db) * (2 * sb - sa) + sb * (1 - da) + db * (1 - sa);
                        dstR = (byte)(dr * 255 + 0.5);
                        dstG = (byte)(dg * 255 + 0.5);
                        dstB = (byte)(db * 255 + 0.5);
                        // The union alpha is computed from the pixel's old alpha before the
                        // write-back, and goes into the fourth byte after the three color bytes.
                        pixelAlpha = (byte)(srcA + pixelAlpha - (srcA * pixelAlpha + 255 >> 8));
                        destination[destinationOffset + 4 * step] = dstR;
                        destination[destinationOffset + 4 * step + 1] = dstG;
                        destination[destinationOffset + 4 * step + 2] = dstB;
                        destination[destinationOffset + 4 * step + 3] = pixelAlpha;
                    }
                }
        }

        /// <summary>
        /// Blends a single packed ARGB color onto four-byte RGBA bytes. The color's alpha is its
        /// top byte, while the destination keeps alpha in byte 3 of each pixel.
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
            byte srcA;
            byte colorA = (byte)(color >> 24 & 255);
            byte colorR = (byte)(color >> 16 & 255);
            byte colorG = (byte)(color >> 8 & 255);
            byte colorB = (byte)(color >> 0 & 255);
            for (int step = 0; step < count; step++)
                if (mask[maskOffset + step] != 0)
                {
                    double sr = (double)(colorR * mask[maskOffset + step]) / 65025.0;
                    double sg = (double)(colorG * mask[maskOffset + step]) / 65025.0;
                    double sb = (double)(colorB * mask[maskOffset + step]) / 65025.0;
                    double sa = (double)(colorA * mask[maskOffset + step]) / 65025.0;
                    if (sa > 0)
                    {
                        dstR = destination[destinationOffset + 4 * step];
                        dstG = destination[destinationOffset + 4 * step + 1];
                        dstB = destination[destinationOffset + 4 * step + 2];
                        pixelAlpha = destination[destinationOffset + 4 * step + 3];
                        double dr = (double)dstR / 255.0;
                        double dg = (double)dstG / 255.0;
                        double db = (double)dstB / 255.0;
                        double da = (double)((pixelAlpha == 0) ? 1 : pixelAlpha) / 255.0;
                        // Reset per pixel because the mask scaling on the next line overwrites
                        // srcA.
                        srcA = colorA;
                        if (mask[maskOffset + step] < 255)
                            srcA = (byte)(srcA * mask[maskOffset + step] + 255 >> 8);
                        if (2 * sr < sa)
                            dr = dr * (sa + (1 - dr / da) * (2 * sr - sa)) + sr * (1 - da) + dr * (1 - sa);
                        else if (8 * dr <= da)
                            dr = dr * (sa + (1 - dr / da) * (2 * sr - sa) * (3 - 8 * dr / da)) + sr * (1 - da) + dr * (1 - sa);
                        else
                            dr = dr * sa + (Math.Sqrt(dr / da) * da - dr) * (2 * sr - sa) + sr * (1 - da) + dr * (1 - sa);
                        if (2 * sg < sa)
                            dg = dg * (sa + (1 - dg / da) * (2 * sg - sa)) + sg * (1 - da) + dg * (1 - sa);
                        else if (8 * dg <= da)
                            dg = dg * (sa + (1 - dg / da) * (2 * sg - sa) * (3 - 8 * dg / da)) + sg * (1 - da) + dg * (1 - sa);
                        else
                            dg = dg * sa + (Math.Sqrt(dg / da) * da - dg) * (2 * sg - sa) + sg * (1 - da) + dg * (1 - sa);
                        if (2 * sb < sa)
                            db = db * (sa + (1 - db / da) * (2 * sb - sa)) + sb * (1 - da) + db * (1 - sa);
                        else if (8 * db <= da)
                            db = db * (sa + (1 - db / da) * (2 * sb - sa) * (3 - 8 * db / da)) + sb * (1 - da) + db * (1 - sa);
                        else
                            db = db * sa + (Math.Sqrt(db / da) * da - db) * (2 * sb - sa) + sb * (1 - da) + db * (1 - sa);
                        dstR = (byte)(dr * 255 + 0.5);
                        dstG = (byte)(dg * 255 + 0.5);
                        dstB = (byte)(db * 255 + 0.5);
                        pixelAlpha = (byte)(srcA + pixelAlpha - (srcA * pixelAlpha + 255 >> 8));
                        destination[destinationOffset + 4 * step] = dstR;
                        destination[destinationOffset + 4 * step + 1] = dstG;
                        destination[destinationOffset + 4 * step + 2] = dstB;
                        destination[destinationOffset + 4 * step + 3] = pixelAlpha;
                    }
                }
        }

        /// <summary>
        /// Blends an RGBA source onto a three-byte RGB destination with no alpha channel; pixel i
        /// of the destination starts at destinationOffset + 3*i.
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
            // Fixed at 0xFF because the destination stores no alpha. As a result, da is always 1,
            // the (1 - da) terms vanish, and the pixelAlpha == 0 guard below never applies here.
            byte pixelAlpha = 0xFF;
            byte dstR, dstG, dstB;
            byte srcA, srcR, srcG, srcB;
            for (int step = 0; step < count; step++)
                if (mask[maskOffset + step] != 0)
                {
                    srcR = source[sourceOffset + 4 * step];
                    srcG = source[sourceOffset + 4 * step + 1];
                    srcB = source[sourceOffset + 4 * step + 2];
                    srcA = source[sourceOffset + 4 * step + 3];
                    double sr = (double)(srcR * mask[maskOffset + step]) / 65025.0;
                    double sg = (double)(srcG * mask[maskOffset + step]) / 65025.0;
                    double sb = (double)(srcB * mask[maskOffset + step]) / 65025.0;
                    double sa = (double)(srcA * mask[maskOffset + step]) / 65025.0;
                    if (sa > 0)
                    {
                        dstR = destination[destinationOffset + 3 * step];
                        dstG = destination[destinationOffset + 3 * step + 1];
                        dstB = destination[destinationOffset + 3 * step + 2];
                        double dr = (double)dstR / 255.0;
                        double dg = (double)dstG / 255.0;
                        double db = (double)dstB / 255.0;
                        double da = (double)((pixelAlpha == 0) ? 1 : pixelAlpha) / 255.0;
                        // With da = 1, the first branch reduces to dr*(sa + (1 - dr)*(2*sr - sa))
                        // + dr*(1 - sa).
                        if (2 * sr < sa)
                            dr = dr * (sa + (1 - dr / da) * (2 * sr - sa)) + sr * (1 - da) + dr * (1 - sa);
                        else if (8 * dr <= da)
                            dr = dr * (sa + (1 - dr / da) * (2 * sr - sa) * (3 - 8 * dr / da)) + sr * (1 - da) + dr * (1 - sa);
                        else
                            dr = dr * sa + (Math.Sqrt(dr / da) * da - dr) * (2 * sr - sa) + sr * (1 - da) + dr * (1 - sa);
                        if (2 * sg < sa)
                            dg = dg * (sa + (1 - dg / da) * (2 * sg - sa)) + sg * (1 - da) + dg * (1 - sa);
                        else if (8 * dg <= da)
                            dg = dg * (sa + (1 - dg / da) * (2 * sg - sa) * (3 - 8 * dg / da)) + sg * (1 - da) + dg * (1 - sa);
                        else
                            dg = dg * sa + (Math.Sqrt(dg / da) * da - dg) * (2 * sg - sa) + sg * (1 - da) + dg * (1 - sa);
                        if (2 * sb < sa)
                            db = db * (sa + (1 - db / da) * (2 * sb - sa)) + sb * (1 - da) + db * (1 - sa);
                        else if (8 * db <= da)
                            db = db * (sa + (1 - db / da) * (2 * sb - sa) * (3 - 8 * db / da)) + sb * (1 - da) + db * (1 - sa);
                        else
                            db = db * sa + (Math.Sqrt(db / da) * da - db) * (2 * sb - sa) + sb * (1 - da) + db * (1 - sa);
                        // No alpha is updated or written for this layout. Only the three color
                        // bytes are stored, with the same stride of 3 used for the reads.
                        dstR = (byte)(dr * 255 + 0.5);
                        dstG = (byte)(dg * 255 + 0.5);
                        dstB = (byte)(db * 255 + 0.5);
                        destination[destinationOffset + 3 * step] = dstR;
                        destination[destinationOffset + 3 * step + 1] = dstG;
                        destination[destinationOffset + 3 * step + 2] = dstB;
                    }
                }
        }
    }
}
