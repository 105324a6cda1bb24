/*
 * Blends spans of count pixels into a destination with integer arithmetic, covering the same
 * layouts and overloads its base class declares. For each pixel, a mask below 255 scales the
 * source alpha, and a zero result skips the pixel. Each channel compares srcC*dA+dC*sA with sA*dA.
 * At or below it, the result is srcC*(255-dA)+dC*(255-sA); above it, sA*(excess)/srcC and a
 * rounding 255 are added. That total is shifted right by 8. Destinations holding alpha take
 * sA+dA-sA*dA/255; 3-byte RGB and 1-byte gray destinations are treated as opaque, with dA fixed at
 * 255.
 */
namespace MivaFen.Render.Uwp;
internal class SolutionDictionary : NodeDesigner
{
    public SolutionDictionary()
    {
    }

    /// <summary>
    /// Packed ARGB source over packed ARGB destination, alpha in bits 24-31. Source, destination
    /// and mask must hold count entries from their offsets.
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
        int  i;
        for (i = 0; i < count; i++)
        {
            if (mask[maskOffset + i] != 0)
            {
                srcA = (byte)((source[sourceOffset + i] >> 24) & 0xFF);
                srcR = (byte)((source[sourceOffset + i] >> 16) & 0xFF);
                srcG = (byte)((source[sourceOffset + i] >> 8) & 0xFF);
                srcB = (byte)(source[sourceOffset + i] & 0xFF);
                // Scaling is skipped at mask 255 because (a*255+255)>>8 equals a for every a in
                // 0..255, so it would change nothing.
                if (mask[maskOffset + i] < 0xFF)
                {
                    srcA = (byte)((srcA * (int)mask[maskOffset + i] + 255) >> 8);
                }

                // A zero effective alpha leaves the destination pixel untouched.
                if (srcA != 0)
                {
                    dstA = (byte)((destination[destinationOffset + i] >> 24) & 0xFF);
                    dstR = (byte)((destination[destinationOffset + i] >> 16) & 0xFF);
                    dstG = (byte)((destination[destinationOffset + i] >> 8) & 0xFF);
                    dstB = (byte)(destination[destinationOffset + i] & 0xFF);

                    // These products are at most 65025 each, so every intermediate below fits
                    // easily in an int.
                    int invDstA = 255 - dstA;
                    int invSrcA = 255 - srcA;
                    int dstRSrcA = dstR * srcA;
                    int dstGSrcA = dstG * srcA;
                    int dstBSrcA = dstB * srcA;
                    int srcRDstA = srcR * dstA;
                    int srcGDstA = srcG * dstA;
                    int srcBDstA = srcB * dstA;
                    int srcADstA = srcA * dstA;

                    // The srcR==0 test keeps the division branch away from a zero divisor, and Min
                    // caps the sum at 0xffff so the shifted value fits a byte. Traced with both
                    // alphas 255: srcR 128 with dstR 200 gives 145; srcR 128 with dstR 100 falls
                    // in the first branch and gives 0; srcR 255 with dstR 128 leaves 128.
                    dstR = (byte)((srcR == 0 || srcRDstA + dstRSrcA <= srcADstA ? srcR * invDstA + dstR * invSrcA : System.Math.Min(srcA * (srcRDstA + dstRSrcA - srcADstA) / srcR + srcR * invDstA + dstR * invSrcA + 255, 0xffff)) >> 8);
                    dstG = (byte)((srcG == 0 || srcGDstA + dstGSrcA <= srcADstA ? srcG * invDstA + dstG * invSrcA : System.Math.Min(srcA * (srcGDstA + dstGSrcA - srcADstA) / srcG + srcG * invDstA + dstG * invSrcA + 255, 0xffff)) >> 8);
                    dstB = (byte)((srcB == 0 || srcBDstA + dstBSrcA <= srcADstA ? srcB * invDstA + dstB * invSrcA : System.Math.Min(srcA * (srcBDstA + dstBSrcA - srcADstA) / srcB + srcB * invDstA + dstB * invSrcA + 255, 0xffff)) >> 8);
                    // Union alpha with integer rounding: 128 over 128 gives 128+128-64 = 192. If
                    // either alpha is 255 the result is 255, since (255*x+255)>>8 equals x.
                    dstA = (byte)(srcA + dstA - ((srcA * dstA + 255) >> 8));

                    // Fields occupy separate bits, so + acts as OR; an alpha of 128 or more only
                    // sets the sign bit.
                    destination[destinationOffset + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
                }
            }
        }
    }

    /// <summary>
    /// Packed ARGB color over packed ARGB destination. The color channels are unpacked once, but
    /// alpha is re-read for each pixel because mask scaling overwrites srcA.
    /// </summary>
    internal override void JoinTemplate(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
    {
        byte dstA;
        byte dstR;
        byte dstG;
        byte dstB;
        byte srcA;
        byte srcR = (byte)((color >> 16) & 0xFF);
        byte srcG = (byte)((color >> 8) & 0xFF);
        byte srcB = (byte)(color & 0xFF);
        for (int i = 0; i < count; i++)
        {
            if (mask[maskOffset + i] != 0)
            {
                srcA = (byte)((color >> 24) & 0xFF);
                if (mask[maskOffset + i] < 0xFF)
                {
                    srcA = (byte)((srcA * (int)mask[maskOffset + i] + 255) >> 8);
                }

                if (srcA != 0)
                {
                    dstA = (byte)((destination[destinationOffset + i] >> 24) & 0xFF);
                    dstR = (byte)((destination[destinationOffset + i] >> 16) & 0xFF);
                    dstG = (byte)((destination[destinationOffset + i] >> 8) & 0xFF);
                    dstB = (byte)(destination[destinationOffset + i] & 0xFF);

                    int invDstA = 255 - dstA;
                    int invSrcA = 255 - srcA;
                    int dstRSrcA = dstR * srcA;
                    int dstGSrcA = dstG * srcA;
                    int dstBSrcA = dstB * srcA;
                    int srcRDstA = srcR * dstA;
                    int srcGDstA = srcG * dstA;
                    int srcBDstA = srcB * dstA;
                    int srcADstA = srcA * dstA;

                    dstR = (byte)((srcR == 0 || srcRDstA + dstRSrcA <= srcADstA ? srcR * invDstA + dstR * invSrcA : System.Math.Min(srcA * (srcRDstA + dstRSrcA - srcADstA) / srcR + srcR * invDstA + dstR * invSrcA + 255, 0xffff)) >> 8);
                    dstG = (byte)((srcG == 0 || srcGDstA + dstGSrcA <= srcADstA ? srcG * invDstA + dstG * invSrcA : System.Math.Min(srcA * (srcGDstA + dstGSrcA - srcADstA) / srcG + srcG * invDstA + dstG * invSrcA + 255, 0xffff)) >> 8);
                    dstB = (byte)((srcB == 0 || srcBDstA + dstBSrcA <= srcADstA ? srcB * invDstA + dstB * invSrcA : System.Math.Min(srcA * (srcBDstA + dstBSrcA - srcADstA) / srcB + srcB * invDstA + dstB * invSrcA + 255, 0xffff)) >> 8);
                    dstA = (byte)(srcA + dstA - ((srcA * dstA + 255) >> 8));

                    destination[destinationOffset + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
                }
            }
        }
    }

    /// <summary>
    /// Both arrays hold 4 bytes per pixel in R,G,B,A order, at offset + 4*i.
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
        int  i;
        for (i = 0; i < count; i++)
        {
            if (mask[maskOffset + i] != 0)
            {
                srcR = source[sourceOffset + 4 * i];
                srcG = source[sourceOffset + 4 * i + 1];
                srcB = source[sourceOffset + 4 * i + 2];
                srcA = source[sourceOffset + 4 * i + 3];
                // Only alpha is scaled by a partial mask; R, G and B enter the formula unscaled.
                if (mask[maskOffset + i] < 0xFF)
                {
                    srcA = (byte)((srcA * (int)mask[maskOffset + i] + 255) >> 8);
                }

                if (srcA != 0)
                {
                    dstR = destination[destinationOffset + 4 * i];
                    dstG = destination[destinationOffset + 4 * i + 1];
                    dstB = destination[destinationOffset + 4 * i + 2];
                    dstA = destination[destinationOffset + 4 * i + 3];

                    int invDstA = 255 - dstA;
                    int invSrcA = 255 - srcA;
                    int dstRSrcA = dstR * srcA;
                    int dstGSrcA = dstG * srcA;
                    int dstBSrcA = dstB * srcA;
                    int srcRDstA = srcR * dstA;
                    int srcGDstA = srcG * dstA;
                    int srcBDstA = srcB * dstA;
                    int srcADstA = srcA * dstA;

                    dstR = (byte)((srcR == 0 || srcRDstA + dstRSrcA <= srcADstA ? srcR * invDstA + dstR * invSrcA : System.Math.Min(srcA * (srcRDstA + dstRSrcA - srcADstA) / srcR + srcR * invDstA + dstR * invSrcA + 255, 0xffff)) >> 8);
                    dstG = (byte)((srcG == 0 || srcGDstA + dstGSrcA <= srcADstA ? srcG * invDstA + dstG * invSrcA : System.Math.Min(srcA * (srcGDstA + dstGSrcA - srcADstA) / srcG + srcG * invDstA + dstG * invSrcA + 255, 0xffff)) >> 8);
                    dstB = (byte)((srcB == 0 || srcBDstA + dstBSrcA <= srcADstA ? srcB * invDstA + dstB * invSrcA : System.Math.Min(srcA * (srcBDstA + dstBSrcA - srcADstA) / srcB + srcB * invDstA + dstB * invSrcA + 255, 0xffff)) >> 8);
                    dstA = (byte)(srcA + dstA - ((srcA * dstA + 255) >> 8));

                    destination[destinationOffset + 4 * i] = dstR;
                    destination[destinationOffset + 4 * i + 1] = dstG;
                    destination[destinationOffset + 4 * i + 2] = dstB;
                    destination[destinationOffset + 4 * i + 3] = dstA;
                }
            }
        }
    }

    /// <summary>
    /// Packed ARGB color over a 4-byte R,G,B,A span. srcA starts from the color alpha for each
    /// pixel and is then scaled by the mask.
    /// </summary>
    internal override void JoinTemplate(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
    {
        byte dstA;
        byte dstR;
        byte dstG;
        byte dstB;
        byte srcA;
        byte srcR = (byte)((color >> 16) & 0xFF);
        byte srcG = (byte)((color >> 8) & 0xFF);
        byte srcB = (byte)(color & 0xFF);
        for (int i = 0; i < count; i++)
        {
            if (mask[maskOffset + i] != 0)
            {
                srcA = (byte)((color >> 24) & 0xFF);
                if (mask[maskOffset + i] < 0xFF)
                {
                    srcA = (byte)((srcA * (int)mask[maskOffset + i] + 255) >> 8);
                }

                if (srcA != 0)
                {
                    dstR = destination[destinationOffset + 4 * i];
                    dstG = destination[destinationOffset + 4 * i + 1];
                    dstB = destination[destinationOffset + 4 * i + 2];
                    dstA = destination[destinationOffset + 4 * i + 3];

                    int invDstA = 255 - dstA;
                    int invSrcA = 255 - srcA;
                    int dstRSrcA = dstR * srcA;
                    int dstGSrcA = dstG * srcA;
                    int dstBSrcA = dstB * srcA;
                    int srcRDstA = srcR * dstA;
                    int srcGDstA = srcG * dstA;
                    int srcBDstA = srcB * dstA;
                    int srcADstA = srcA * dstA;

                    dstR = (byte)((srcR == 0 || srcRDstA + dstRSrcA <= srcADstA ? srcR * invDstA + dstR * invSrcA : System.Math.Min(srcA * (srcRDstA + dstRSrcA - srcADstA) / srcR + srcR * invDstA + dstR * invSrcA + 255, 0xffff)) >> 8);
                    dstG = (byte)((srcG == 0 || srcGDstA + dstGSrcA <= srcADstA ? srcG * invDstA + dstG * invSrcA : System.Math.Min(srcA * (srcGDstA + dstGSrcA - srcADstA) / srcG + srcG * invDstA + dstG * invSrcA + 255, 0xffff)) >> 8);
                    dstB = (byte)((srcB == 0 || srcBDstA + dstBSrcA <= srcADstA ? srcB * invDstA + dstB * invSrcA : System.Math.Min(srcA * (srcBDstA + dstBSrcA - srcADstA) / srcB + srcB * invDstA + dstB * invSrcA + 255, 0xffff)) >> 8);
                    dstA = (byte)(srcA + dstA - ((srcA * dstA + 255) >> 8));

                    destination[destinationOffset + 4 * i] = dstR;
                    destination[destinationOffset + 4 * i + 1] = dstG;
                    destination[destinationOffset + 4 * i + 2] = dstB;
                    destination[destinationOffset + 4 * i + 3] = dstA;
                }
            }
        }
    }

    /// <summary>
    /// 4-byte R,G,B,A source into a 3-byte R,G,B destination. The destination has no alpha byte, so
    /// dstA is fixed at 255; this makes invDstA zero, and no alpha is written.
    /// </summary>
    internal override void DisconnectProject(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
    {
        const byte dstA = 255;
        byte dstR;
        byte dstG;
        byte dstB;
        byte srcA;
        byte srcR;
        byte srcG;
        byte srcB;
        int  i;
        for (i = 0; i < count; i++)
        {
            if (mask[maskOffset + i] != 0)
            {
                srcR = source[sourceOffset + 4 * i];
                srcG = source[sourceOffset + 4 * i + 1];
                srcB = source[sourceOffset + 4 * i + 2];
                srcA = source[sourceOffset + 4 * i + 3];
                if (mask[maskOffset + i] < 0xFF)
                {
                    srcA = (byte)((srcA * (int)mask[maskOffset + i] + 255) >> 8);
                }

                // Effective alpha is zero only when the source alpha is zero or scaling rounds it
                // down, as with alpha 1 and mask 0; (1*0+255)>>8 is 0.
                if (srcA != 0)
                {
                    dstR = destination[destinationOffset + 3 * i];
                    dstG = destination[destinationOffset + 3 * i + 1];
                    dstB = destination[destinationOffset + 3 * i + 2];

                    int invDstA = 255 - dstA;
                    int invSrcA = 255 - srcA;
                    int dstRSrcA = dstR * srcA;
                    int dstGSrcA = dstG * srcA;
                    int dstBSrcA = dstB * srcA;
                    int srcRDstA = srcR * dstA;
                    int srcGDstA = srcG * dstA;
                    int srcBDstA = srcB * dstA;
                    int srcADstA = srcA * dstA;

                    // No srcR==0 test is needed here: with dstA 255, srcR 0 gives 0+dstR*srcA,
                    // which is at most 255*srcA, so the first branch is always taken. For example,
                    // srcA 128, srcR 0 and dstR 200 give 200*127 >> 8 = 99.
                    dstR = (byte)((srcRDstA + dstRSrcA <= srcADstA ? srcR * invDstA + dstR * invSrcA : srcA * (srcRDstA + dstRSrcA - srcADstA) / srcR + srcR * invDstA + dstR * invSrcA + 255) >> 8);
                    dstG = (byte)((srcGDstA + dstGSrcA <= srcADstA ? srcG * invDstA + dstG * invSrcA : srcA * (srcGDstA + dstGSrcA - srcADstA) / srcG + srcG * invDstA + dstG * invSrcA + 255) >> 8);
                    dstB = (byte)((srcBDstA + dstBSrcA <= srcADstA ? srcB * invDstA + dstB * invSrcA : srcA * (srcBDstA + dstBSrcA - srcADstA) / srcB + srcB * invDstA + dstB * invSrcA + 255) >> 8);

                    destination[destinationOffset + 3 * i] = dstR;
                    destination[destinationOffset + 3 * i + 1] = dstG;
                    destination[destinationOffset + 3 * i + 2] = dstB;
                }
            }
        }
    }

    /// <summary>
    /// Packed ARGB color into a 3-byte R,G,B destination taken as opaque. The color is unpacked
    /// inside the loop because a partial mask rescales it per pixel.
    /// </summary>
    internal override void DisconnectProject(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
    {
        const byte dstA = 255;
        byte dstR;
        byte dstG;
        byte dstB;
        byte srcA;
        byte srcR;
        byte srcG;
        byte srcB;
        for (int i = 0; i < count; i++)
        {
            if (mask[maskOffset + i] != 0)
            {
                srcR = (byte)((color >> 16) & 0xFF);
                srcG = (byte)((color >> 8) & 0xFF);
                srcB = (byte)(color & 0xFF);
                srcA = (byte)((color >> 24) & 0xFF);
                // Here a partial mask scales R, G and B as well as alpha. For example, mask 128
                // turns a channel of 200 into (25600+255)>>8 = 100.
                if (mask[maskOffset + i] < 0xFF)
                {
                    srcR = (byte)((srcR * (int)mask[maskOffset + i] + 255) >> 8);
                    srcG = (byte)((srcG * (int)mask[maskOffset + i] + 255) >> 8);
                    srcB = (byte)((srcB * (int)mask[maskOffset + i] + 255) >> 8);
                    srcA = (byte)((srcA * (int)mask[maskOffset + i] + 255) >> 8);
                }

                if (srcA != 0)
                {
                    dstR = destination[destinationOffset + 3 * i];
                    dstG = destination[destinationOffset + 3 * i + 1];
                    dstB = destination[destinationOffset + 3 * i + 2];

                    int invDstA = 255 - dstA;
                    int invSrcA = 255 - srcA;
                    int dstRSrcA = dstR * srcA;
                    int dstGSrcA = dstG * srcA;
                    int dstBSrcA = dstB * srcA;
                    int srcRDstA = srcR * dstA;
                    int srcGDstA = srcG * dstA;
                    int srcBDstA = srcB * dstA;
                    int srcADstA = srcA * dstA;

                    dstR = (byte)((srcRDstA + dstRSrcA <= srcADstA ? srcR * invDstA + dstR * invSrcA : srcA * (srcRDstA + dstRSrcA - srcADstA) / srcR + srcR * invDstA + dstR * invSrcA + 255) >> 8);
                    dstG = (byte)((srcGDstA + dstGSrcA <= srcADstA ? srcG * invDstA + dstG * invSrcA : srcA * (srcGDstA + dstGSrcA - srcADstA) / srcG + srcG * invDstA + dstG * invSrcA + 255) >> 8);
                    dstB = (byte)((srcBDstA + dstBSrcA <= srcADstA ? srcB * invDstA + dstB * invSrcA : srcA * (srcBDstA + dstBSrcA - srcADstA) / srcB + srcB * invDstA + dstB * invSrcA + 255) >> 8);

                    destination[destinationOffset + 3 * i] = dstR;
                    destination[destinationOffset + 3 * i + 1] = dstG;
                    destination[destinationOffset + 3 * i + 2] = dstB;
                }
            }
        }
    }

    /// <summary>
    /// A gray,alpha source (2 bytes per pixel) into a 1-byte gray destination taken as opaque, with
    /// dstA fixed at 255.
    /// </summary>
    internal override void LoadDrive(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
    {
        const byte dstA = 255;
        byte dstGray;
        byte srcA;
        byte srcGray;
        int  i;
        for (i = 0; i < count; i++)
        {
            if (mask[maskOffset + i] != 0)
            {
                srcGray = source[sourceOffset + 2 * i];
                srcA = source[sourceOffset + 2 * i + 1];
                if (mask[maskOffset + i] < 0xFF)
                {
                    srcA = (byte)((srcA * (int)mask[maskOffset + i] + 255) >> 8);
                }

                if (srcA != 0)
                {
                    dstGray = destination[destinationOffset + i];

                    int invDstA = 255 - dstA;
                    int invSrcA = 255 - srcA;
                    int dstGraySrcA = dstGray * srcA;
                    int srcGrayDstA = srcGray * dstA;
                    int srcADstA = srcA * dstA;

                    // With dstA 255, srcGray 0 always satisfies the first condition, so the
                    // division by srcGray is never reached with a zero divisor. When both are
                    // opaque, srcGray 128 with dstGray 200 gives 145, the same trace as the RGB
                    // channels.
                    dstGray = (byte)((srcGrayDstA + dstGraySrcA <= srcADstA ? srcGray * invDstA + dstGray * invSrcA : srcA * (srcGrayDstA + dstGraySrcA - srcADstA) / srcGray + srcGray * invDstA + dstGray * invSrcA + 255) >> 8);

                    destination[destinationOffset + i] = dstGray;
                }
            }
        }
    }

    /// <summary>
    /// Gray color into a 1-byte gray destination. The color packs alpha in bits 8-15 and gray in
    /// bits 0-7, and alpha is re-read for each pixel before mask scaling.
    /// </summary>
    internal override void LoadDrive(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
    {
        const byte dstA = 255;
        byte dstGray;
        byte srcA;
        byte srcGray = (byte)(color & 0xFF);
        for (int i = 0; i < count; i++)
        {
            if (mask[maskOffset + i] != 0)
            {
                srcA = (byte)((color >> 8) & 0xFF);
                if (mask[maskOffset + i] < 0xFF)
                {
                    srcA = (byte)((srcA * (int)mask[maskOffset + i] + 255) >> 8);
                }

                if (srcA != 0)
                {
                    dstGray = destination[destinationOffset + i];

                    int invDstA = 255 - dstA;
                    int invSrcA = 255 - srcA;
                    int dstGraySrcA = dstGray * srcA;
                    int srcGrayDstA = srcGray * dstA;
                    int srcADstA = srcA * dstA;

                    dstGray = (byte)((srcGrayDstA + dstGraySrcA <= srcADstA ? srcGray * invDstA + dstGray * invSrcA : srcA * (srcGrayDstA + dstGraySrcA - srcADstA) / srcGray + srcGray * invDstA + dstGray * invSrcA + 255) >> 8);

                    destination[destinationOffset + i] = dstGray;
                }
            }
        }
    }

    /// <summary>
    /// Gray,alpha pairs on both sides with destination alpha tracked. Because dstA varies, the
    /// srcGray==0 test and the Min cap are needed here, as in the RGBA overloads.
    /// </summary>
    internal override void IncreaseFunction(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
    {
        byte dstA;
        byte dstGray;
        byte srcA;
        byte srcGray;
        int  i;
        for (i = 0; i < count; i++)
        {
            if (mask[maskOffset + i] != 0)
            {
                srcGray = source[sourceOffset + 2 * i];
                srcA = source[sourceOffset + 2 * i + 1];
                if (mask[maskOffset + i] < 0xFF)
                {
                    srcA = (byte)((srcA * (int)mask[maskOffset + i] + 255) >> 8);
                }

                if (srcA != 0)
                {
                    dstGray = destination[destinationOffset + 2 * i];
                    dstA = destination[destinationOffset + 2 * i + 1];

                    int invDstA = 255 - dstA;
                    int invSrcA = 255 - srcA;
                    int dstGraySrcA = dstGray * srcA;
                    int srcGrayDstA = srcGray * dstA;
                    int srcADstA = srcA * dstA;

                    dstGray = (byte)((srcGray == 0 || srcGrayDstA + dstGraySrcA <= srcADstA ? srcGray * invDstA + dstGray * invSrcA : System.Math.Min(srcA * (srcGrayDstA + dstGraySrcA - srcADstA) / srcGray + srcGray * invDstA + dstGray * invSrcA + 255, 0xffff)) >> 8);
                    // Union alpha is computed after the gray, because the gray formula needs the
                    // old dstA.
                    dstA = (byte)(srcA + dstA - ((srcA * dstA + 255) >> 8));

                    destination[destinationOffset + 2 * i] = dstGray;
                    destination[destinationOffset + 2 * i + 1] = dstA;
                }
            }
        }
    }

    /// <summary>
    /// Gray color (alpha in bits 8-15, gray in bits 0-7) over gray,alpha pairs. srcGray is unpacked
    /// once, while srcA is re-read for each pixel because scaling overwrites it.
    /// </summary>
    internal override void IncreaseFunction(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
    {
        byte dstA;
        byte dstGray;
        byte srcA;
        byte srcGray = (byte)(color & 0xFF);
        for (int i = 0; i < count; i++)
        {
            if (mask[maskOffset + i] != 0)
            {
                srcA = (byte)((color >> 8) & 0xFF);
                if (mask[maskOffset + i] < 0xFF)
                {
                    srcA = (byte)((srcA * (int)mask[maskOffset + i] + 255) >> 8);
                }

                if (srcA != 0)
                {
                    dstGray = destination[destinationOffset + 2 * i];
                    dstA = destination[destinationOffset + 2 * i + 1];

                    int invDstA = 255 - dstA;
                    int invSrcA = 255 - srcA;
                    int dstGraySrcA = dstGray * srcA;
                    int srcGrayDstA = srcGray * dstA;
                    int srcADstA = srcA * dstA;

                    dstGray = (byte)((srcGray == 0 || srcGrayDstA + dstGraySrcA <= srcADstA ? srcGray * invDstA + dstGray * invSrcA : System.Math.Min(srcA * (srcGrayDstA + dstGraySrcA - srcADstA) / srcGray + srcGray * invDstA + dstGray * invSrcA + 255, 0xffff)) >> 8);
                    // Destination alpha grows by union; for example, an empty destination (dstA 0)
                    // takes the scaled source alpha unchanged.
                    dstA = (byte)(srcA + dstA - ((srcA * dstA + 255) >> 8));

                    destination[destinationOffset + 2 * i] = dstGray;
                    destination[destinationOffset + 2 * i + 1] = dstA;
                }
            }
        }
    }
}
