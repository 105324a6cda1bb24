/*
 * Blends spans of count pixels into a destination by weighted averaging in doubles, with one
 * override per pixel layout: packed ARGB ints, 4-byte R,G,B,A, 3-byte R,G,B, 1-byte gray, and
 * 2-byte gray then alpha. Each pixel's mask byte scales the source alpha, and a zero result leaves
 * that pixel unchanged. Each channel becomes dst*(1-w)+src*w, truncated to a byte. Where the
 * destination stores alpha, alpha becomes dA+s-dA*s and w is divided by it; RGB and 1-byte gray
 * destinations keep no alpha. Overloads taking an int color blend that one color across the span
 * instead of reading a source array.
 */
namespace MivaFen.Render.Uwp;
internal class OptionsDesigner : NodeDesigner
{
    public OptionsDesigner()
    {
    }

    /// <summary>
    /// Packed ARGB source span over a packed ARGB destination: alpha is in bits 24-31, then R, G,
    /// B. Source, destination and mask must each hold count entries from their offsets; otherwise
    /// the array access throws partway through, after earlier pixels are already written.
    /// </summary>
    internal override void JoinTemplate(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
    {
        byte dstA;
        byte dstR;
        byte dstG;
        byte dstB;
        byte srcA;
        byte srcR;
        byte srcG;
        byte srcB;
        double srcWeight;
        double dstWeight;
        double outA;
        int  i;
        for (i = 0; i < count; i++)
        {
            // (a*m+255)>>8 approximates a*m/255 without a division. It gives 0 when either factor
            // is 0 and 255 only when both are 255; for example, a=128 and m=128 give 16639>>8 =
            // 64.
            srcA = (byte)((((source[sourceOffset + i] >> 24) & 0xFF) * (int)mask[maskOffset + i] + 255) >> 8);
            // A zero effective alpha, from a transparent source or a zero mask, leaves the
            // destination pixel as it is.
            if (srcA != 0)
            {
                if (srcA == 255)
                {
                    // An opaque source under full coverage replaces the pixel whole, alpha
                    // included, and skips the floating-point work.
                    destination[destinationOffset + i] = source[sourceOffset + i];
                }
                else
                {
                    srcR = (byte)((source[sourceOffset + i] >> 16) & 0xFF);
                    srcG = (byte)((source[sourceOffset + i] >> 8) & 0xFF);
                    srcB = (byte)(source[sourceOffset + i] & 0xFF);
                    dstA = (byte)((destination[destinationOffset + i] >> 24) & 0xFF);
                    dstR = (byte)((destination[destinationOffset + i] >> 16) & 0xFF);
                    dstG = (byte)((destination[destinationOffset + i] >> 8) & 0xFF);
                    dstB = (byte)(destination[destinationOffset + i] & 0xFF);
                    // srcWeight is in (0,1) here because srcA is neither 0 nor 255. A nonzero
                    // weight keeps outA above zero, so the division below is defined.
                    srcWeight = srcA / 255.0;
                    // A non-opaque destination gets union alpha dA+s-dA*s, and the weight is
                    // divided by it so the color reflects the source's share of the result. For
                    // example, dstA=128 and srcA=128 give outA≈0.752, a stored alpha of 191 after
                    // truncation, and a weight of ≈0.668. With dstA=0 the weight becomes exactly
                    // 1, so the source color is taken whole.
                    if (dstA != 255)
                    {
                        outA = dstA / 255.0;
                        outA = outA + srcWeight - outA * srcWeight;
                        dstA = (byte)(outA * 255.0);
                        srcWeight /= outA;
                    }

                    // The two weights sum to 1 and srcWeight never exceeds 1, because outA is at
                    // least srcWeight. Each mixed channel therefore stays within 0..255 before the
                    // byte cast truncates it; for example, dst 200, src 100 and weight 0.5 give
                    // 150.
                    dstWeight = 1.0 - srcWeight;
                    dstB = (byte)(dstB * dstWeight + srcB * srcWeight);
                    dstG = (byte)(dstG * dstWeight + srcG * srcWeight);
                    dstR = (byte)(dstR * dstWeight + srcR * srcWeight);
                    // The four fields occupy separate bits, so + acts as bitwise OR. A dstA of 128
                    // or more only sets the sign bit of the int.
                    destination[destinationOffset + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
                }
            }
        }
    }

    /// <summary>
    /// One packed ARGB color over a packed ARGB span; the color's channels are unpacked once before
    /// the loop.
    /// </summary>
    internal override void JoinTemplate(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
    {
        byte dstA;
        byte dstR;
        byte dstG;
        byte dstB;
        byte colorA = (byte)((color >> 24) & 0xFF);
        byte srcA;
        byte colorR = (byte)((color >> 16) & 0xFF);
        byte colorG = (byte)((color >> 8) & 0xFF);
        byte colorB = (byte)(color & 0xFF);
        double srcWeight;
        double dstWeight;
        double outA;
        int  i;
        for (i = 0; i < count; i++)
        {
            // Here the color's alpha is scaled by the mask; for example, alpha 255 and mask 128
            // give (32640+255)>>8 = 128.
            srcA = (byte)((colorA * (int)mask[maskOffset + i] + 255) >> 8);
            if (srcA != 0)
            {
                if (srcA == 255)
                {
                    // Reached only when both the color alpha and the mask are 255, so the whole
                    // color is written unchanged.
                    destination[destinationOffset + i] = color;
                }
                else
                {
                    dstA = (byte)((destination[destinationOffset + i] >> 24) & 0xFF);
                    dstR = (byte)((destination[destinationOffset + i] >> 16) & 0xFF);
                    dstG = (byte)((destination[destinationOffset + i] >> 8) & 0xFF);
                    dstB = (byte)(destination[destinationOffset + i] & 0xFF);
                    srcWeight = srcA / 255.0;
                    if (dstA != 255)
                    {
                        outA = dstA / 255.0;
                        outA = outA + srcWeight - outA * srcWeight;
                        dstA = (byte)(outA * 255.0);
                        srcWeight /= outA;
                    }

                    dstWeight = 1.0 - srcWeight;
                    dstB = (byte)(dstB * dstWeight + colorB * srcWeight);
                    dstG = (byte)(dstG * dstWeight + colorG * srcWeight);
                    dstR = (byte)(dstR * dstWeight + colorR * srcWeight);
                    destination[destinationOffset + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
                }
            }
        }
    }

    /// <summary>
    /// Both arrays use 4 bytes per pixel in R,G,B,A order, so pixel i starts at offset + 4*i.
    /// </summary>
    internal override void JoinTemplate(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
    {
        byte dstA;
        byte dstR;
        byte dstG;
        byte dstB;
        byte srcA;
        byte srcR;
        byte srcG;
        byte srcB;
        double srcWeight;
        double dstWeight;
        double outA;
        int  i;
        for (i = 0; i < count; i++)
        {
            // A zero mask skips the pixel. This overload has no opaque shortcut, so even full
            // coverage goes through the double arithmetic.
            if (mask[maskOffset + i] != 0)
            {
                srcA = source[sourceOffset + 4 * i + 3];
                if (srcA != 0)
                {
                    srcR = source[sourceOffset + 4 * i];
                    srcG = source[sourceOffset + 4 * i + 1];
                    srcB = source[sourceOffset + 4 * i + 2];
                    dstR = destination[destinationOffset + 4 * i];
                    dstG = destination[destinationOffset + 4 * i + 1];
                    dstB = destination[destinationOffset + 4 * i + 2];
                    dstA = destination[destinationOffset + 4 * i + 3];
                    // The weight is mask*srcA/65025; the int product is formed first and then
                    // divided as a double. For example, mask 255 and srcA 51 give 0.2. Both
                    // factors are nonzero here, so the weight is positive and outA cannot be zero.
                    srcWeight = mask[maskOffset + i] * srcA / 255.0 / 255.0;
                    if (dstA != 255)
                    {
                        outA = dstA / 255.0;
                        outA = outA + srcWeight - outA * srcWeight;
                        dstA = (byte)(outA * 255.0);
                        srcWeight /= outA;
                    }

                    dstWeight = 1.0 - srcWeight;
                    dstB = (byte)(dstB * dstWeight + srcB * srcWeight);
                    dstG = (byte)(dstG * dstWeight + srcG * srcWeight);
                    dstR = (byte)(dstR * dstWeight + srcR * srcWeight);
                    destination[destinationOffset + 4 * i] = dstR;
                    destination[destinationOffset + 4 * i + 1] = dstG;
                    destination[destinationOffset + 4 * i + 2] = dstB;
                    destination[destinationOffset + 4 * i + 3] = dstA;
                }
            }
        }
    }

    /// <summary>
    /// Packed ARGB color over a 4-byte R,G,B,A span. Only R, G and B are unpacked before the loop.
    /// </summary>
    internal override void JoinTemplate(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
    {
        byte dstA;
        byte dstR;
        byte dstG;
        byte dstB;
        byte srcA;
        byte colorR = (byte)((color >> 16) & 0xFF);
        byte colorG = (byte)((color >> 8) & 0xFF);
        byte colorB = (byte)(color & 0xFF);
        double srcWeight;
        double dstWeight;
        double outA;
        int  i;
        for (i = 0; i < count; i++)
        {
            if (mask[maskOffset + i] != 0)
            {
                // The color alpha is re-read for each pixel because the next step overwrites srcA
                // with its mask-scaled value.
                srcA = (byte)((color >> 24) & 0xFF);
                if (srcA != 0)
                {
                    // After scaling, srcA is 255 only when both the color alpha and the mask are
                    // 255, which selects the plain-copy branch.
                    srcA = (byte)((srcA * (int)mask[maskOffset + i] + 255) >> 8);
                    if (srcA == 255)
                    {
                        destination[destinationOffset + 4 * i] = colorR;
                        destination[destinationOffset + 4 * i + 1] = colorG;
                        destination[destinationOffset + 4 * i + 2] = colorB;
                        // srcA is 255 in this branch, so the pixel becomes fully opaque.
                        destination[destinationOffset + 4 * i + 3] = srcA;
                    }
                    else
                    {
                        dstR = destination[destinationOffset + 4 * i];
                        dstG = destination[destinationOffset + 4 * i + 1];
                        dstB = destination[destinationOffset + 4 * i + 2];
                        dstA = destination[destinationOffset + 4 * i + 3];
                        srcWeight = srcA / 255.0;
                        if (dstA != 255)
                        {
                            outA = dstA / 255.0;
                            outA = outA + srcWeight - outA * srcWeight;
                            dstA = (byte)(outA * 255.0);
                            srcWeight /= outA;
                        }

                        dstWeight = 1.0 - srcWeight;
                        dstB = (byte)(dstB * dstWeight + colorB * srcWeight);
                        dstG = (byte)(dstG * dstWeight + colorG * srcWeight);
                        dstR = (byte)(dstR * dstWeight + colorR * srcWeight);
                        destination[destinationOffset + 4 * i] = dstR;
                        destination[destinationOffset + 4 * i + 1] = dstG;
                        destination[destinationOffset + 4 * i + 2] = dstB;
                        destination[destinationOffset + 4 * i + 3] = dstA;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The source has 2 bytes per pixel, gray then alpha, at offset + 2*i. The destination has 1
    /// gray byte per pixel and no alpha, so it is treated as opaque and only its gray is mixed.
    /// </summary>
    internal override void LoadDrive(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
    {
        byte dstGray;
        byte srcA;
        byte srcGray;
        double srcWeight;
        double dstWeight;
        int  i;
        for (i = 0; i < count; i++)
        {
            if (mask[maskOffset + i] != 0)
            {
                srcA = source[sourceOffset + 2 * i + 1];
                if (srcA != 0)
                {
                    srcGray = source[sourceOffset + 2 * i];
                    dstGray = destination[destinationOffset + i];
                    // Mask 255 with source alpha 255 gives a weight of exactly 1, so the source
                    // gray replaces the destination gray.
                    srcWeight = mask[maskOffset + i] * srcA / 255.0 / 255.0;
                    dstWeight = 1.0 - srcWeight;
                    dstGray = (byte)(dstGray * dstWeight + srcGray * srcWeight);
                    destination[destinationOffset + i] = dstGray;
                }
            }
        }
    }

    /// <summary>
    /// A gray color packs alpha in bits 8-15 and gray in bits 0-7; higher bits are ignored.
    /// </summary>
    internal override void LoadDrive(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
    {
        byte dstGray;
        byte colorA = (byte)((color >> 8) & 0xFF);
        byte colorGray = (byte)(color & 0xFF);
        double srcWeight;
        double dstWeight;
        int  i;
        for (i = 0; i < count; i++)
        {
            // colorA never changes inside the loop, so a zero color alpha leaves the whole span
            // unchanged.
            if (mask[maskOffset + i] != 0 && colorA != 0)
            {
                dstGray = destination[destinationOffset + i];
                srcWeight = mask[maskOffset + i] * colorA / 255.0 / 255.0;
                dstWeight = 1.0 - srcWeight;
                dstGray = (byte)(dstGray * dstWeight + colorGray * srcWeight);
                destination[destinationOffset + i] = dstGray;
            }
        }
    }

    /// <summary>
    /// Gray,alpha byte pairs on both sides. Destination alpha is tracked the same way as in the
    /// RGBA overloads, with union alpha and a weight divided by it.
    /// </summary>
    internal override void IncreaseFunction(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
    {
        byte dstA;
        byte dstGray;
        byte srcA;
        byte srcGray;
        double srcWeight;
        double dstWeight;
        double outA;
        int  i;
        for (i = 0; i < count; i++)
        {
            if (mask[maskOffset + i] != 0)
            {
                srcA = source[sourceOffset + 2 * i + 1];
                if (srcA != 0)
                {
                    srcGray = source[sourceOffset + 2 * i];
                    dstGray = destination[destinationOffset + 2 * i];
                    dstA = destination[destinationOffset + 2 * i + 1];
                    // Both factors are nonzero here, so the weight is positive and outA below
                    // cannot be zero.
                    srcWeight = mask[maskOffset + i] * srcA / 255.0 / 255.0;
                    if (dstA != 255)
                    {
                        outA = dstA / 255.0;
                        outA = outA + srcWeight - outA * srcWeight;
                        dstA = (byte)(outA * 255.0);
                        srcWeight /= outA;
                    }

                    dstWeight = 1.0 - srcWeight;
                    dstGray = (byte)(dstGray * dstWeight + srcGray * srcWeight);
                    destination[destinationOffset + 2 * i] = dstGray;
                    destination[destinationOffset + 2 * i + 1] = dstA;
                }
            }
        }
    }

    /// <summary>
    /// Gray color (alpha in bits 8-15, gray in bits 0-7) over a span of gray,alpha byte pairs.
    /// </summary>
    internal override void IncreaseFunction(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
    {
        byte dstA;
        byte dstGray;
        byte colorA = (byte)((color >> 8) & 0xFF);
        byte colorGray = (byte)(color & 0xFF);
        double srcWeight;
        double dstWeight;
        double outA;
        int  i;
        for (i = 0; i < count; i++)
        {
            if (mask[maskOffset + i] != 0 && colorA != 0)
            {
                dstGray = destination[destinationOffset + 2 * i];
                dstA = destination[destinationOffset + 2 * i + 1];
                // The weight is mask*colorA/65025; for example, mask 255 and colorA 255 give 1,
                // which overwrites the gray and, through outA=1, sets alpha to 255.
                srcWeight = mask[maskOffset + i] * colorA / 255.0 / 255.0;
                if (dstA != 255)
                {
                    outA = dstA / 255.0;
                    outA = outA + srcWeight - outA * srcWeight;
                    dstA = (byte)(outA * 255.0);
                    srcWeight /= outA;
                }

                dstWeight = 1.0 - srcWeight;
                dstGray = (byte)(dstGray * dstWeight + colorGray * srcWeight);
                destination[destinationOffset + 2 * i] = dstGray;
                destination[destinationOffset + 2 * i + 1] = dstA;
            }
        }
    }

    /// <summary>
    /// A 4-byte R,G,B,A source blended into a 3-byte R,G,B destination at offset + 3*i. The
    /// destination has no alpha, so colors mix directly by weight and no alpha byte is written.
    /// </summary>
    internal override void DisconnectProject(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
    {
        byte dstR;
        byte dstG;
        byte dstB;
        byte srcA;
        byte srcR;
        byte srcG;
        byte srcB;
        double srcWeight;
        double dstWeight;
        int  i;
        for (i = 0; i < count; i++)
        {
            if (mask[maskOffset + i] != 0)
            {
                srcA = source[sourceOffset + 4 * i + 3];
                if (srcA != 0)
                {
                    srcR = source[sourceOffset + 4 * i];
                    srcG = source[sourceOffset + 4 * i + 1];
                    srcB = source[sourceOffset + 4 * i + 2];
                    dstR = destination[destinationOffset + 3 * i];
                    dstG = destination[destinationOffset + 3 * i + 1];
                    dstB = destination[destinationOffset + 3 * i + 2];
                    // The weight is mask*srcA/65025. It is never divided by an output alpha here
                    // because the destination is taken as opaque.
                    srcWeight = mask[maskOffset + i] * srcA / 255.0 / 255.0;
                    dstWeight = 1.0 - srcWeight;
                    dstB = (byte)(dstB * dstWeight + srcB * srcWeight);
                    dstG = (byte)(dstG * dstWeight + srcG * srcWeight);
                    dstR = (byte)(dstR * dstWeight + srcR * srcWeight);
                    destination[destinationOffset + 3 * i] = dstR;
                    destination[destinationOffset + 3 * i + 1] = dstG;
                    destination[destinationOffset + 3 * i + 2] = dstB;
                }
            }
        }
    }

    /// <summary>
    /// Packed ARGB color into a 3-byte R,G,B destination; the weight comes from the color alpha and
    /// the mask, and no alpha is written.
    /// </summary>
    internal override void DisconnectProject(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
    {
        byte dstR;
        byte dstG;
        byte dstB;
        byte colorA = (byte)((color >> 24) & 0xFF);
        byte colorR = (byte)((color >> 16) & 0xFF);
        byte colorG = (byte)((color >> 8) & 0xFF);
        byte colorB = (byte)(color & 0xFF);
        double srcWeight;
        double dstWeight;
        int  i;
        for (i = 0; i < count; i++)
        {
            if (mask[maskOffset + i] != 0 && colorA != 0)
            {
                dstR = destination[destinationOffset + 3 * i];
                dstG = destination[destinationOffset + 3 * i + 1];
                dstB = destination[destinationOffset + 3 * i + 2];
                srcWeight = mask[maskOffset + i] * colorA / 255.0 / 255.0;
                dstWeight = 1.0 - srcWeight;
                dstB = (byte)(dstB * dstWeight + colorB * srcWeight);
                dstG = (byte)(dstG * dstWeight + colorG * srcWeight);
                dstR = (byte)(dstR * dstWeight + colorR * srcWeight);
                destination[destinationOffset + 3 * i] = dstR;
                destination[destinationOffset + 3 * i + 1] = dstG;
                destination[destinationOffset + 3 * i + 2] = dstB;
            }
        }
    }
}
