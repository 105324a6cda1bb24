/*
 * Composites scanline runs through the same FileScope entry points with a different per-channel
 * rule. Take source channel s, destination channel d and alphas Sa and Da, all in 0..255. The
 * result is (s(255−Da) + d(255−Sa)) >> 8 when s·Da + d·Sa ≤ Sa·Da; otherwise Sa(s·Da + d·Sa −
 * Sa·Da)/s and 255 are added before the shift. Coverage is folded into source alpha with integer
 * math, and zero coverage or zero effective alpha leaves the pixel as is. All ten overloads are
 * overridden, and destinations without alpha use Da = 255.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Keeps no state: each overload reads mask, source or color and destination for count pixels,
    /// and writes back only the pixels that pass the skips.
    /// </summary>
    internal class ResourceService : FileScope
    {
        #region Public Methods and Operators
        public ResourceService()
        {
        }
        #endregion Public Methods and Operators
        #region Internal Methods and Operators
        /// <summary>
        /// Both buffers hold packed ARGB ints, with alpha in the top byte and blue in the lowest.
        /// </summary>
        internal override void BatchBuildLine(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            {
                byte destAlpha, destRed, destGreen, destBlue, srcAlpha, srcRed, srcGreen, srcBlue;
                int index = 0;
                for (; index < count; index++)
                {
                    // Zero coverage skips the pixel before any unpacking.
                    if (mask[maskOffset + index] != 0)
                    {
                        srcAlpha = (byte)((source[sourceOffset + index] >> 24) & 255);
                        srcRed = (byte)((source[sourceOffset + index] >> 16) & 255);
                        srcGreen = (byte)((source[sourceOffset + index] >> 8) & 255);
                        srcBlue = (byte)((source[sourceOffset + index] >> 0) & 255);
                        // Partial coverage scales source alpha by (alpha * mask + 255) >> 8. Full
                        // coverage skips the step, which gives the same value, since that formula
                        // returns alpha unchanged at mask 255. Example: alpha 200 and mask 128
                        // give (25600 + 255) >> 8 = 100; the color channels keep their full
                        // values.
                        if (mask[maskOffset + index] < 255)
                        {
                            srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
                        }
                        if (srcAlpha != 0)
                        {
                            // Destination channels are unpacked only once a pixel has passed both
                            // skips.
                            destAlpha = (byte)((destination[destinationOffset + index] >> 24) & 255);
                            destRed = (byte)((destination[destinationOffset + index] >> 16) & 255);
                            destGreen = (byte)((destination[destinationOffset + index] >> 8) & 255);
                            destBlue = (byte)((destination[destinationOffset + index] >> 0) & 255);
                            // The 255 − alpha factors weight each side by the other side's missing
                            // coverage. Both fit a byte, since the alphas are 0..255.
                            byte invDestAlpha = (byte)(255 - destAlpha);
                            byte invSrcAlpha = (byte)(255 - srcAlpha);
                            // Cross products s·Da and d·Sa, each at most 65025, are compared
                            // against Sa·Da to choose the branch below.
                            int destRedScaled = destRed * srcAlpha;
                            int destGreenScaled = destGreen * srcAlpha;
                            int destBlueScaled = destBlue * srcAlpha;
                            int srcRedScaled = srcRed * destAlpha;
                            int srcGreenScaled = srcGreen * destAlpha;
                            int srcBlueScaled = srcBlue * destAlpha;
                            int alphaProduct = srcAlpha * destAlpha;
                            // Example with both pixels opaque, s = 100 and d = 200. The sum 25500
                            // + 51000 = 76500 exceeds 65025, so the second branch gives
                            // 255·11475/100 = 29261, plus 0 + 0 + 255 = 29516, and >> 8 gives 115.
                            // With s = d = 50, the sum 25500 is below 65025, and the first branch
                            // gives 0. A zero source channel takes the first branch before any
                            // division, and Math.Min caps the value so the shift yields at most
                            // 255.
                            destRed = (byte)(srcRed == 0 || srcRedScaled + destRedScaled <= alphaProduct ? srcRed * invDestAlpha + destRed * invSrcAlpha >> 8 : System.Math.Min(srcAlpha * (srcRedScaled + destRedScaled - alphaProduct) / srcRed + srcRed * invDestAlpha + destRed * invSrcAlpha + 255, 0xffff) >> 8);
                            destGreen = (byte)(srcGreen == 0 || srcGreenScaled + destGreenScaled <= alphaProduct ? srcGreen * invDestAlpha + destGreen * invSrcAlpha >> 8 : System.Math.Min(srcAlpha * (srcGreenScaled + destGreenScaled - alphaProduct) / srcGreen + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255, 0xffff) >> 8);
                            destBlue = (byte)(srcBlue == 0 || srcBlueScaled + destBlueScaled <= alphaProduct ? srcBlue * invDestAlpha + destBlue * invSrcAlpha >> 8 : System.Math.Min(srcAlpha * (srcBlueScaled + destBlueScaled - alphaProduct) / srcBlue + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255, 0xffff) >> 8);
                            // Alpha union Sa + Da minus Sa·Da/256 rounded up. For example, Sa = Da
                            // = 128 gives 256 − ((16384 + 255) >> 8) = 256 − 64 = 192.
                            destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha * destAlpha + 255 >> 8));
                            // Packed back in the ARGB order the channels were read.
                            destination[destinationOffset + index] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// One packed ARGB color for every pixel. Red, green and blue are unpacked once, while
        /// alpha is set per pixel.
        /// </summary>
        internal override void BatchBuildLine(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte destAlpha, destRed, destGreen, destBlue, srcAlpha;
            byte srcRed = (byte)((color >> 16) & 255);
            byte srcGreen = (byte)((color >> 8) & 255);
            byte srcBlue = (byte)((color >> 0) & 255);
            for (int index = 0; index < count; index++)
            {
                if (mask[maskOffset + index] != 0)
                {
                    // Reset from the color for each pixel because the coverage scaling below
                    // overwrites srcAlpha.
                    srcAlpha = (byte)((color >> 24) & 255);
                    if (mask[maskOffset + index] < 255)
                    {
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        destAlpha = (byte)((destination[destinationOffset + index] >> 24) & 255);
                        destRed = (byte)((destination[destinationOffset + index] >> 16) & 255);
                        destGreen = (byte)((destination[destinationOffset + index] >> 8) & 255);
                        destBlue = (byte)((destination[destinationOffset + index] >> 0) & 255);
                        byte invDestAlpha = (byte)(255 - destAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        int destRedScaled = destRed * srcAlpha;
                        int destGreenScaled = destGreen * srcAlpha;
                        int destBlueScaled = destBlue * srcAlpha;
                        int srcRedScaled = srcRed * destAlpha;
                        int srcGreenScaled = srcGreen * destAlpha;
                        int srcBlueScaled = srcBlue * destAlpha;
                        int alphaProduct = srcAlpha * destAlpha;
                        destRed = (byte)(srcRed == 0 || srcRedScaled + destRedScaled <= alphaProduct ? srcRed * invDestAlpha + destRed * invSrcAlpha >> 8 : System.Math.Min(srcAlpha * (srcRedScaled + destRedScaled - alphaProduct) / srcRed + srcRed * invDestAlpha + destRed * invSrcAlpha + 255, 0xffff) >> 8);
                        destGreen = (byte)(srcGreen == 0 || srcGreenScaled + destGreenScaled <= alphaProduct ? srcGreen * invDestAlpha + destGreen * invSrcAlpha >> 8 : System.Math.Min(srcAlpha * (srcGreenScaled + destGreenScaled - alphaProduct) / srcGreen + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255, 0xffff) >> 8);
                        destBlue = (byte)(srcBlue == 0 || srcBlueScaled + destBlueScaled <= alphaProduct ? srcBlue * invDestAlpha + destBlue * invSrcAlpha >> 8 : System.Math.Min(srcAlpha * (srcBlueScaled + destBlueScaled - alphaProduct) / srcBlue + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255, 0xffff) >> 8);
                        destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha * destAlpha + 255 >> 8));
                        destination[destinationOffset + index] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
                    }
                }
            }
        }
        /// <summary>
        /// Byte buffers with 4 bytes per pixel in R, G, B, A order; pixel i starts at offset + 4·i
        /// in both arrays.
        /// </summary>
        internal override void BatchBuildLine(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            {
                byte destAlpha, destRed, destGreen, destBlue, srcAlpha, srcRed, srcGreen, srcBlue;
                int index = 0;
                for (; index < count; index++)
                {
                    if (mask[maskOffset + index] != 0)
                    {
                        srcRed = source[sourceOffset + 4 * index + 0];
                        srcGreen = source[sourceOffset + 4 * index + 1];
                        srcBlue = source[sourceOffset + 4 * index + 2];
                        srcAlpha = source[sourceOffset + 4 * index + 3];
                        // Only alpha takes the coverage; the source color channels keep their full
                        // values.
                        if (mask[maskOffset + index] < 255)
                        {
                            srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
                        }
                        if (srcAlpha != 0)
                        {
                            destRed = destination[destinationOffset + 4 * index + 0];
                            destGreen = destination[destinationOffset + 4 * index + 1];
                            destBlue = destination[destinationOffset + 4 * index + 2];
                            destAlpha = destination[destinationOffset + 4 * index + 3];
                            byte invDestAlpha = (byte)(255 - destAlpha);
                            byte invSrcAlpha = (byte)(255 - srcAlpha);
                            int destRedScaled = destRed * srcAlpha;
                            int destGreenScaled = destGreen * srcAlpha;
                            int destBlueScaled = destBlue * srcAlpha;
                            int srcRedScaled = srcRed * destAlpha;
                            int srcGreenScaled = srcGreen * destAlpha;
                            int srcBlueScaled = srcBlue * destAlpha;
                            int alphaProduct = srcAlpha * destAlpha;
                            // Same guarded and capped branch rule as the packed-int overload,
                            // applied per channel to the byte layout.
                            destRed = (byte)(srcRed == 0 || srcRedScaled + destRedScaled <= alphaProduct ? srcRed * invDestAlpha + destRed * invSrcAlpha >> 8 : System.Math.Min(srcAlpha * (srcRedScaled + destRedScaled - alphaProduct) / srcRed + srcRed * invDestAlpha + destRed * invSrcAlpha + 255, 0xffff) >> 8);
                            destGreen = (byte)(srcGreen == 0 || srcGreenScaled + destGreenScaled <= alphaProduct ? srcGreen * invDestAlpha + destGreen * invSrcAlpha >> 8 : System.Math.Min(srcAlpha * (srcGreenScaled + destGreenScaled - alphaProduct) / srcGreen + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255, 0xffff) >> 8);
                            destBlue = (byte)(srcBlue == 0 || srcBlueScaled + destBlueScaled <= alphaProduct ? srcBlue * invDestAlpha + destBlue * invSrcAlpha >> 8 : System.Math.Min(srcAlpha * (srcBlueScaled + destBlueScaled - alphaProduct) / srcBlue + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255, 0xffff) >> 8);
                            destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha * destAlpha + 255 >> 8));
                            // Written back in the R, G, B, A order the channels were read.
                            destination[destinationOffset + 4 * index + 0] = destRed;
                            destination[destinationOffset + 4 * index + 1] = destGreen;
                            destination[destinationOffset + 4 * index + 2] = destBlue;
                            destination[destinationOffset + 4 * index + 3] = destAlpha;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Blends a packed ARGB color into 4-byte R, G, B, A pixels, reordering its channels to
        /// match.
        /// </summary>
        internal override void BatchBuildLine(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte destAlpha, destRed, destGreen, destBlue, srcAlpha;
            byte srcRed = (byte)((color >> 16) & 255);
            byte srcGreen = (byte)((color >> 8) & 255);
            byte srcBlue = (byte)((color >> 0) & 255);
            for (int index = 0; index < count; index++)
            {
                if (mask[maskOffset + index] != 0)
                {
                    // Reset from the color for each pixel because the coverage scaling below
                    // overwrites srcAlpha.
                    srcAlpha = (byte)((color >> 24) & 255);
                    if (mask[maskOffset + index] < 255)
                    {
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        // Destination alpha comes from each pixel, so the zero guard and the cap
                        // in the formulas below are both in play.
                        destRed = destination[destinationOffset + 4 * index + 0];
                        destGreen = destination[destinationOffset + 4 * index + 1];
                        destBlue = destination[destinationOffset + 4 * index + 2];
                        destAlpha = destination[destinationOffset + 4 * index + 3];
                        byte invDestAlpha = (byte)(255 - destAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        int destRedScaled = destRed * srcAlpha;
                        int destGreenScaled = destGreen * srcAlpha;
                        int destBlueScaled = destBlue * srcAlpha;
                        int srcRedScaled = srcRed * destAlpha;
                        int srcGreenScaled = srcGreen * destAlpha;
                        int srcBlueScaled = srcBlue * destAlpha;
                        int alphaProduct = srcAlpha * destAlpha;
                        destRed = (byte)(srcRed == 0 || srcRedScaled + destRedScaled <= alphaProduct ? srcRed * invDestAlpha + destRed * invSrcAlpha >> 8 : System.Math.Min(srcAlpha * (srcRedScaled + destRedScaled - alphaProduct) / srcRed + srcRed * invDestAlpha + destRed * invSrcAlpha + 255, 0xffff) >> 8);
                        destGreen = (byte)(srcGreen == 0 || srcGreenScaled + destGreenScaled <= alphaProduct ? srcGreen * invDestAlpha + destGreen * invSrcAlpha >> 8 : System.Math.Min(srcAlpha * (srcGreenScaled + destGreenScaled - alphaProduct) / srcGreen + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255, 0xffff) >> 8);
                        destBlue = (byte)(srcBlue == 0 || srcBlueScaled + destBlueScaled <= alphaProduct ? srcBlue * invDestAlpha + destBlue * invSrcAlpha >> 8 : System.Math.Min(srcAlpha * (srcBlueScaled + destBlueScaled - alphaProduct) / srcBlue + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255, 0xffff) >> 8);
                        destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha * destAlpha + 255 >> 8));
                        destination[destinationOffset + 4 * index + 0] = destRed;
                        destination[destinationOffset + 4 * index + 1] = destGreen;
                        destination[destinationOffset + 4 * index + 2] = destBlue;
                        destination[destinationOffset + 4 * index + 3] = destAlpha;
                    }
                }
            }
        }
        /// <summary>
        /// RGBA source onto a 3-byte RGB destination that has no alpha. Da is held at 255, so 255 −
        /// Da is 0 and the first branch reduces to d(255 − Sa) &gt;&gt; 8. No alpha is written.
        /// </summary>
        internal override void ResolveServer(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // Constant destination alpha for a layout without an alpha channel.
            byte destAlpha = 255;
            {
                byte destRed, destGreen, destBlue, srcAlpha, srcRed, srcGreen, srcBlue;
                int index = 0;
                for (; index < count; index++)
                {
                    if (mask[maskOffset + index] != 0)
                    {
                        srcRed = source[sourceOffset + 4 * index + 0];
                        srcGreen = source[sourceOffset + 4 * index + 1];
                        srcBlue = source[sourceOffset + 4 * index + 2];
                        srcAlpha = source[sourceOffset + 4 * index + 3];
                        if (mask[maskOffset + index] < 255)
                        {
                            srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
                        }
                        if (srcAlpha != 0)
                        {
                            destRed = destination[destinationOffset + 3 * index + 0];
                            destGreen = destination[destinationOffset + 3 * index + 1];
                            destBlue = destination[destinationOffset + 3 * index + 2];
                            byte invDestAlpha = (byte)(255 - destAlpha);
                            byte invSrcAlpha = (byte)(255 - srcAlpha);
                            int destRedScaled = destRed * srcAlpha;
                            int destGreenScaled = destGreen * srcAlpha;
                            int destBlueScaled = destBlue * srcAlpha;
                            int srcRedScaled = srcRed * destAlpha;
                            int srcGreenScaled = srcGreen * destAlpha;
                            int srcBlueScaled = srcBlue * destAlpha;
                            int alphaProduct = srcAlpha * destAlpha;
                            // No zero guard or Math.Min cap appears here, and with Da = 255
                            // neither is reached. When s = 0, d·Sa ≤ 255·Sa selects the first
                            // branch. The second branch is bounded by 255·Sa + d(255 − Sa) + 255 ≤
                            // 65280, so the shift yields at most 255.
                            destRed = (byte)(srcRedScaled + destRedScaled <= alphaProduct ? srcRed * invDestAlpha + destRed * invSrcAlpha >> 8 : srcAlpha * (srcRedScaled + destRedScaled - alphaProduct) / srcRed + srcRed * invDestAlpha + destRed * invSrcAlpha + 255 >> 8);
                            destGreen = (byte)(srcGreenScaled + destGreenScaled <= alphaProduct ? srcGreen * invDestAlpha + destGreen * invSrcAlpha >> 8 : srcAlpha * (srcGreenScaled + destGreenScaled - alphaProduct) / srcGreen + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255 >> 8);
                            destBlue = (byte)(srcBlueScaled + destBlueScaled <= alphaProduct ? srcBlue * invDestAlpha + destBlue * invSrcAlpha >> 8 : srcAlpha * (srcBlueScaled + destBlueScaled - alphaProduct) / srcBlue + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255 >> 8);
                            destination[destinationOffset + 3 * index + 0] = destRed;
                            destination[destinationOffset + 3 * index + 1] = destGreen;
                            destination[destinationOffset + 3 * index + 2] = destBlue;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Color variant that scales red, green and blue by the coverage as well as alpha, so
        /// partial coverage lowers the channels before the blend. For example, red 200 at mask 128
        /// becomes (25600 + 255) &gt;&gt; 8 = 100.
        /// </summary>
        internal override void ResolveServer(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte destAlpha = 255;
            byte destRed, destGreen, destBlue, srcAlpha, srcRed, srcGreen, srcBlue;
            byte colorRed = (byte)((color >> 16) & 255);
            byte colorGreen = (byte)((color >> 8) & 255);
            byte colorBlue = (byte)((color >> 0) & 255);
            for (int index = 0; index < count; index++)
            {
                if (mask[maskOffset + index] != 0)
                {
                    srcAlpha = (byte)((color >> 24) & 255);
                    srcRed = colorRed;
                    srcGreen = colorGreen;
                    srcBlue = colorBlue;
                    // Full coverage leaves the channels and alpha exactly as packed.
                    if (mask[maskOffset + index] < 255)
                    {
                        srcRed = (byte)(srcRed * mask[maskOffset + index] + 255 >> 8);
                        srcGreen = (byte)(srcGreen * mask[maskOffset + index] + 255 >> 8);
                        srcBlue = (byte)(srcBlue * mask[maskOffset + index] + 255 >> 8);
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        destRed = destination[destinationOffset + 3 * index + 0];
                        destGreen = destination[destinationOffset + 3 * index + 1];
                        destBlue = destination[destinationOffset + 3 * index + 2];
                        byte invDestAlpha = (byte)(255 - destAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        int destRedScaled = destRed * srcAlpha;
                        int destGreenScaled = destGreen * srcAlpha;
                        int destBlueScaled = destBlue * srcAlpha;
                        int srcRedScaled = srcRed * destAlpha;
                        int srcGreenScaled = srcGreen * destAlpha;
                        int srcBlueScaled = srcBlue * destAlpha;
                        int alphaProduct = srcAlpha * destAlpha;
                        // With Da fixed at 255, the same bounds as the source overload keep the
                        // divisor nonzero and the result within a byte, even when scaling has
                        // turned a channel to 0.
                        destRed = (byte)(srcRedScaled + destRedScaled <= alphaProduct ? srcRed * invDestAlpha + destRed * invSrcAlpha >> 8 : srcAlpha * (srcRedScaled + destRedScaled - alphaProduct) / srcRed + srcRed * invDestAlpha + destRed * invSrcAlpha + 255 >> 8);
                        destGreen = (byte)(srcGreenScaled + destGreenScaled <= alphaProduct ? srcGreen * invDestAlpha + destGreen * invSrcAlpha >> 8 : srcAlpha * (srcGreenScaled + destGreenScaled - alphaProduct) / srcGreen + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255 >> 8);
                        destBlue = (byte)(srcBlueScaled + destBlueScaled <= alphaProduct ? srcBlue * invDestAlpha + destBlue * invSrcAlpha >> 8 : srcAlpha * (srcBlueScaled + destBlueScaled - alphaProduct) / srcBlue + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255 >> 8);
                        destination[destinationOffset + 3 * index + 0] = destRed;
                        destination[destinationOffset + 3 * index + 1] = destGreen;
                        destination[destinationOffset + 3 * index + 2] = destBlue;
                    }
                }
            }
        }
        /// <summary>
        /// Gray-plus-alpha source (gray first) onto a 1-byte gray destination. Da is held at 255
        /// because the destination has no alpha channel.
        /// </summary>
        internal override void NavigateProcess(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // Constant destination alpha; with it, 255 − Da is 0 and the division and cap need no
            // guard.
            byte destAlpha = 255;
            {
                byte destGray, srcAlpha, srcGray;
                int index = 0;
                for (; index < count; index++)
                {
                    if (mask[maskOffset + index] != 0)
                    {
                        srcGray = source[sourceOffset + 2 * index + 0];
                        srcAlpha = source[sourceOffset + 2 * index + 1];
                        if (mask[maskOffset + index] < 255)
                        {
                            srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
                        }
                        if (srcAlpha != 0)
                        {
                            destGray = destination[destinationOffset + index];
                            byte invDestAlpha = (byte)(255 - destAlpha);
                            byte invSrcAlpha = (byte)(255 - srcAlpha);
                            int destGrayScaled = destGray * srcAlpha;
                            int srcGrayScaled = srcGray * destAlpha;
                            int alphaProduct = srcAlpha * destAlpha;
                            // Single-channel form of the rule. Example: opaque source gray 128
                            // over gray 192 gives 32640 + 48960 = 81600 > 65025. The second branch
                            // gives 255·16575/128 = 33020, plus 255 = 33275, and >> 8 gives 129.
                            destGray = (byte)(srcGrayScaled + destGrayScaled <= alphaProduct ? srcGray * invDestAlpha + destGray * invSrcAlpha >> 8 : srcAlpha * (srcGrayScaled + destGrayScaled - alphaProduct) / srcGray + srcGray * invDestAlpha + destGray * invSrcAlpha + 255 >> 8);
                            destination[destinationOffset + index] = destGray;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The color holds gray in the low byte and alpha in bits 8 to 15. The destination is
        /// 1-byte gray with Da = 255.
        /// </summary>
        internal override void NavigateProcess(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte destAlpha = 255;
            byte destGray, srcAlpha;
            byte colorAlpha = (byte)((color >> 8) & 255);
            byte srcGray = (byte)((color >> 0) & 255);
            for (int index = 0; index < count; index++)
            {
                if (mask[maskOffset + index] != 0)
                {
                    // Reset from the color for each pixel because the coverage scaling below
                    // overwrites srcAlpha.
                    srcAlpha = colorAlpha;
                    if (mask[maskOffset + index] < 255)
                    {
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        destGray = destination[destinationOffset + index];
                        byte invDestAlpha = (byte)(255 - destAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        int destGrayScaled = destGray * srcAlpha;
                        int srcGrayScaled = srcGray * destAlpha;
                        int alphaProduct = srcAlpha * destAlpha;
                        destGray = (byte)(srcGrayScaled + destGrayScaled <= alphaProduct ? srcGray * invDestAlpha + destGray * invSrcAlpha >> 8 : srcAlpha * (srcGrayScaled + destGrayScaled - alphaProduct) / srcGray + srcGray * invDestAlpha + destGray * invSrcAlpha + 255 >> 8);
                        destination[destinationOffset + index] = destGray;
                    }
                }
            }
        }
        /// <summary>
        /// Both buffers are gray plus alpha, 2 bytes per pixel, so Da is read per pixel and the
        /// zero guard and Math.Min cap are in play. The new alpha follows the same union rule as
        /// the RGBA overloads.
        /// </summary>
        internal override void DisconnectForm(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            {
                byte destAlpha, destGray, srcAlpha, srcGray;
                int index = 0;
                for (; index < count; index++)
                {
                    if (mask[maskOffset + index] != 0)
                    {
                        srcGray = source[sourceOffset + 2 * index + 0];
                        srcAlpha = source[sourceOffset + 2 * index + 1];
                        if (mask[maskOffset + index] < 255)
                        {
                            srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
                        }
                        if (srcAlpha != 0)
                        {
                            destGray = destination[destinationOffset + 2 * index + 0];
                            destAlpha = destination[destinationOffset + 2 * index + 1];
                            byte invDestAlpha = (byte)(255 - destAlpha);
                            byte invSrcAlpha = (byte)(255 - srcAlpha);
                            int destGrayScaled = destGray * srcAlpha;
                            int srcGrayScaled = srcGray * destAlpha;
                            int alphaProduct = srcAlpha * destAlpha;
                            // Example: source gray 0 always takes the first branch, giving d(255 −
                            // Sa) >> 8, which is 0 under an opaque source.
                            destGray = (byte)(srcGray == 0 || srcGrayScaled + destGrayScaled <= alphaProduct ? srcGray * invDestAlpha + destGray * invSrcAlpha >> 8 : System.Math.Min(srcAlpha * (srcGrayScaled + destGrayScaled - alphaProduct) / srcGray + srcGray * invDestAlpha + destGray * invSrcAlpha + 255, 0xffff) >> 8);
                            // Example: Sa = 255 over Da = 0 gives 255 + 0 − ((0 + 255) >> 8) =
                            // 255.
                            destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha * destAlpha + 255 >> 8));
                            destination[destinationOffset + 2 * index + 0] = destGray;
                            destination[destinationOffset + 2 * index + 1] = destAlpha;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Color variant for 2-byte gray plus alpha, with gray in the low byte and alpha in bits 8
        /// to 15.
        /// </summary>
        internal override void DisconnectForm(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte destAlpha = 255;
            byte destGray, srcAlpha;
            byte colorAlpha = (byte)((color >> 8) & 255);
            byte srcGray = (byte)((color >> 0) & 255);
            for (int index = 0; index < count; index++)
            {
                if (mask[maskOffset + index] != 0)
                {
                    srcAlpha = colorAlpha;
                    if (mask[maskOffset + index] < 255)
                    {
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        destGray = destination[destinationOffset + 2 * index + 0];
                        // Destination alpha is read from each pixel, replacing the initial 255.
                        destAlpha = destination[destinationOffset + 2 * index + 1];
                        byte invDestAlpha = (byte)(255 - destAlpha);
                        byte invSrcAlpha = (byte)(255 - srcAlpha);
                        int destGrayScaled = destGray * srcAlpha;
                        int srcGrayScaled = srcGray * destAlpha;
                        int alphaProduct = srcAlpha * destAlpha;
                        // Same guarded, capped rule as the source overload, with the color's gray
                        // as s.
                        destGray = (byte)(srcGray == 0 || srcGrayScaled + destGrayScaled <= alphaProduct ? srcGray * invDestAlpha + destGray * invSrcAlpha >> 8 : System.Math.Min(srcAlpha * (srcGrayScaled + destGrayScaled - alphaProduct) / srcGray + srcGray * invDestAlpha + destGray * invSrcAlpha + 255, 0xffff) >> 8);
                        destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha * destAlpha + 255 >> 8));
                        destination[destinationOffset + 2 * index + 0] = destGray;
                        destination[destinationOffset + 2 * index + 1] = destAlpha;
                    }
                }
            }
        }
        #endregion Internal Methods and Operators
    }
}
