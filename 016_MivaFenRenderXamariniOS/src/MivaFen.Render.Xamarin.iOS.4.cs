/*
 * Blends a span of source pixels onto a span of destination pixels in place, one row at a time,
 * under a per-pixel coverage mask. BitmapAttribute and DatabaseStream override the same eight
 * ContextResolver kernels. BitmapAttribute combines channels in the darken form min(Sc·Da, Dc·Sa)
 * + Sc·(1−Da) + Dc·(1−Sa), and DatabaseStream uses a two-branch color-dodge form. Each kernel
 * exists for packed ARGB ints, four-byte pixels, three-byte pixels with an implied alpha of 255,
 * and one-byte gray, and takes either a source array or one packed color. Every kernel walks
 * maskPitch pixels, skips zero coverage, scales the source alpha by coverage, skips a zero result
 * and writes the blend back. No state is kept between calls, but every array must hold maskPitch
 * pixels from its offset.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Darken kernels: per channel, the smaller of Sc·Da and Dc·Sa is kept, then the source part
    /// not covered by destination alpha and the destination part not covered by source alpha are
    /// added. Coverage below 255 scales the source color channels as well as its alpha, which keeps
    /// the premultiplied shape of the formula.
    /// </summary>
    internal class BitmapAttribute : ContextResolver
    {
        public BitmapAttribute()
        {
        }

        /// <summary>
        /// Blends maskPitch packed ARGB ints from src, starting at dx, onto sources, starting at
        /// xa, one int per pixel. sources is overwritten in place, and mask supplies one coverage
        /// byte per pixel starting at maskOffset.
        /// </summary>
        internal override void ConnectComponent(int[] sources, int xa, int maskPitch, int[] src, int dx, byte[] mask, int maskOffset)
        {
            int alpha; int srcAlpha; int srcRed; int srcGreen; int srcBlue; byte red; byte green; byte blue; byte srcAlphaComplement; byte alphaComplement;
            for (int i = 0; i < maskPitch; ++i)
            {
                // Zero coverage leaves the destination pixel untouched and skips the source read
                // entirely.
                if (mask[maskOffset + i] == 0) { continue; }
                // Shifting and then masking with 0xFF removes the sign extension an int carries
                // when its alpha is 128 or more, so every channel lands in 0..255.
                srcAlpha = ((src[dx + i] >> 24) & 0xFF);
                srcRed = ((src[dx + i] >> 16) & 0xFF);
                srcGreen = ((src[dx + i] >> 8) & 0xFF);
                srcBlue = ((src[dx + i] >> 0) & 0xFF);

                // (x·m + 255) >> 8 approximates x·m/255. For m = 255 it returns x exactly, because
                // 255·(x+1) falls between 256·x and 256·x + 255, so this branch only saves work.
                // Example: x = 200, m = 128 gives (25600 + 255) >> 8 = 100.
                if (mask[maskOffset + i] < 255)
                {
                    srcRed = ((srcRed * mask[maskOffset + i] + 255) >> 8);
                    srcGreen = ((srcGreen * mask[maskOffset + i] + 255) >> 8);
                    srcBlue = ((srcBlue * mask[maskOffset + i] + 255) >> 8);
                    srcAlpha = ((srcAlpha * mask[maskOffset + i] + 255) >> 8);
                }

                // A pixel with no source alpha left is skipped, so the destination stays
                // bit-for-bit the same. Running the formula anyway would still add Sc·(255−Da),
                // which could change a destination whose alpha is below 255.
                if (srcAlpha == 0) { continue; }
                {
                    alpha = (int)((sources[xa + i] >> 24) & 0xFF);
                    red = (byte)((sources[xa + i] >> 16) & 0xFF);
                    green = (byte)((sources[xa + i] >> 8) & 0xFF);
                    blue = (byte)((sources[xa + i] >> 0) & 0xFF);
                    // srcAlphaComplement holds 255 − Da and weights the source channel, while
                    // alphaComplement holds 255 − Sa and weights the destination channel.
                    srcAlphaComplement = (byte)(255 - alpha);
                    alphaComplement = (byte)(255 - srcAlpha);
                    // In C#, + binds tighter than >>, so the whole sum plus 255 is shifted right
                    // by 8. Example with Sa = Da = 255, Sc = 200, Dc = 100: min(51000, 25500) + 0
                    // + 0 + 255 = 25755, and >> 8 gives 100, so the darker value wins. The sum
                    // stays below 2^18, well inside int.
                    red = (byte)(Math.Min(srcRed * alpha, red * srcAlpha) + (srcRed * srcAlphaComplement) + (red * alphaComplement) + 255 >> 8);
                    green = (byte)(Math.Min(srcGreen * alpha, green * srcAlpha) + (srcGreen * srcAlphaComplement) + (green * alphaComplement) + 255 >> 8);
                    blue = (byte)(Math.Min(srcBlue * alpha, blue * srcAlpha) + (srcBlue * srcAlphaComplement) + (blue * alphaComplement) + 255 >> 8);
                    // Union of the two alphas, Sa + Da − Sa·Da/255, with rounding. Example: Sa =
                    // Da = 128 gives 256 − ((16384 + 255) >> 8) = 256 − 64 = 192. This line must
                    // stay after the channel lines, because they read the old destination alpha.
                    alpha = (int)(srcAlpha + alpha - (srcAlpha * alpha + 255 >> 8));
                    // Alpha goes back into bits 24..31. For alpha above 127 the stored int is
                    // negative, which the masked extraction undoes on the next read.
                    sources[xa + i] = (alpha << 24) | (red << 16) | (green << 8) | (blue << 0);
                }
            }
        }

        /// <summary>
        /// Same darken blend as the overload above, but every pixel takes its color from the single
        /// packed ARGB value maskValue, so only the coverage byte varies along the row.
        /// </summary>
        internal override void ConnectComponent(int[] sources, int xa, int maskPitch, int maskValue, byte[] mask, int maskOffset)
        {
            int alpha; int srcAlpha; int srcRed; int srcGreen; int srcBlue; byte red; byte green; byte blue; byte srcAlphaComplement; byte alphaComplement;

            for (int i = 0; i < maskPitch; ++i)
            {
                if (mask[maskOffset + i] == 0) { continue; }
                // The color is unpacked again for each pixel because the coverage step below
                // overwrites these locals.
                srcAlpha = ((maskValue >> 24) & 0xFF);
                srcRed = ((maskValue >> 16) & 0xFF);
                srcGreen = ((maskValue >> 8) & 0xFF);
                srcBlue = ((maskValue >> 0) & 0xFF);
                if (mask[maskOffset + i] < 255)
                {
                    srcRed = ((srcRed * mask[maskOffset + i] + 255) >> 8);
                    srcGreen = ((srcGreen * mask[maskOffset + i] + 255) >> 8);
                    srcBlue = ((srcBlue * mask[maskOffset + i] + 255) >> 8);
                    srcAlpha = ((srcAlpha * mask[maskOffset + i] + 255) >> 8);
                }

                if (srcAlpha == 0) { continue; }
                {
                    alpha = (int)((sources[xa + i] >> 24) & 0xFF);
                    red = (byte)((sources[xa + i] >> 16) & 0xFF);
                    green = (byte)((sources[xa + i] >> 8) & 0xFF);
                    blue = (byte)((sources[xa + i] >> 0) & 0xFF);
                    srcAlphaComplement = (byte)(255 - alpha);
                    alphaComplement = (byte)(255 - srcAlpha);

                    red = (byte)(Math.Min(srcRed * alpha, red * srcAlpha) + (srcRed * srcAlphaComplement) + (red * alphaComplement) + 255 >> 8);
                    green = (byte)(Math.Min(srcGreen * alpha, green * srcAlpha) + (srcGreen * srcAlphaComplement) + (green * alphaComplement) + 255 >> 8);
                    blue = (byte)(Math.Min(srcBlue * alpha, blue * srcAlpha) + (srcBlue * srcAlphaComplement) + (blue * alphaComplement) + 255 >> 8);
                    alpha = (int)(srcAlpha + alpha - (srcAlpha * alpha + 255 >> 8));
                    sources[xa + i] = (alpha << 24) | (red << 16) | (green << 8) | (blue << 0);
                }
            }
        }

        /// <summary>
        /// Byte-array version with four bytes per pixel in both arrays, read and written as blue at
        /// +0, green at +1, red at +2 and alpha at +3. xa and dx are byte offsets, while maskOffset
        /// + i counts pixels.
        /// </summary>
        internal override void ConnectComponent(byte[] sources, int xa, int maskPitch, byte[] src, int dx, byte[] mask, int maskOffset)
        {
            int alpha; int srcAlpha; int srcRed; int srcGreen; int srcBlue; byte red; byte green; byte blue; byte srcAlphaComplement; byte alphaComplement;
            for (int i = 0; i < maskPitch; ++i)
            {
                if (mask[maskOffset + i] == 0) { continue; }
                srcAlpha = src[dx + i * 4 + 3];
                srcRed = src[dx + i * 4 + 2];
                srcGreen = src[dx + i * 4 + 1];
                srcBlue = src[dx + i * 4 + 0];

                if (mask[maskOffset + i] < 255)
                {
                    srcRed = ((srcRed * mask[maskOffset + i] + 255) >> 8);
                    srcGreen = ((srcGreen * mask[maskOffset + i] + 255) >> 8);
                    srcBlue = ((srcBlue * mask[maskOffset + i] + 255) >> 8);
                    srcAlpha = ((srcAlpha * mask[maskOffset + i] + 255) >> 8);
                }

                if (srcAlpha == 0) { continue; }
                {
                    // alpha is an int and the channels are bytes, but byte operands widen to int
                    // in the products, so nothing wraps before the final shift and the byte cast.
                    alpha = sources[xa + i * 4 + 3];
                    red = sources[xa + i * 4 + 2];
                    green = sources[xa + i * 4 + 1];
                    blue = sources[xa + i * 4 + 0];
                    srcAlphaComplement = (byte)(255 - alpha);
                    alphaComplement = (byte)(255 - srcAlpha);
                    red = (byte)(Math.Min(srcRed * alpha, red * srcAlpha) + (srcRed * srcAlphaComplement) + (red * alphaComplement) + 255 >> 8);
                    green = (byte)(Math.Min(srcGreen * alpha, green * srcAlpha) + (srcGreen * srcAlphaComplement) + (green * alphaComplement) + 255 >> 8);
                    blue = (byte)(Math.Min(srcBlue * alpha, blue * srcAlpha) + (srcBlue * srcAlphaComplement) + (blue * alphaComplement) + 255 >> 8);
                    alpha = (int)(srcAlpha + alpha - (srcAlpha * alpha + 255 >> 8));
                    // Each result goes back into the slot it was read from, which keeps the row's
                    // byte order.
                    sources[xa + i * 4 + 3] = (byte)alpha;
                    sources[xa + i * 4 + 2] = red;
                    sources[xa + i * 4 + 1] = green;
                    sources[xa + i * 4 + 0] = blue;
                }
            }
        }

        /// <summary>
        /// Constant-color version for four-byte pixels. maskValue is ARGB-packed as in the int
        /// overloads, but here the destination is read and written with red at +0 and blue at +2,
        /// the reverse of the array-source overload above.
        /// </summary>
        internal override void ConnectComponent(byte[] sources, int xa, int maskPitch, int maskValue, byte[] mask, int maskOffset)
        {
            int alpha; int srcAlpha; int srcRed; int srcGreen; int srcBlue; byte red; byte green; byte blue; byte srcAlphaComplement; byte alphaComplement;

            for (int i = 0; i < maskPitch; ++i)
            {
                if (mask[maskOffset + i] == 0) { continue; }
                srcAlpha = ((maskValue >> 24) & 0xFF);
                srcRed = ((maskValue >> 16) & 0xFF);
                srcGreen = ((maskValue >> 8) & 0xFF);
                srcBlue = ((maskValue >> 0) & 0xFF);
                if (mask[maskOffset + i] < 255)
                {
                    srcRed = ((srcRed * mask[maskOffset + i] + 255) >> 8);
                    srcGreen = ((srcGreen * mask[maskOffset + i] + 255) >> 8);
                    srcBlue = ((srcBlue * mask[maskOffset + i] + 255) >> 8);
                    srcAlpha = ((srcAlpha * mask[maskOffset + i] + 255) >> 8);
                }

                if (srcAlpha == 0) { continue; }
                {
                    alpha = sources[xa + i * 4 + 3];
                    red = sources[xa + i * 4 + 0];
                    green = sources[xa + i * 4 + 1];
                    blue = sources[xa + i * 4 + 2];
                    srcAlphaComplement = (byte)(255 - alpha);
                    alphaComplement = (byte)(255 - srcAlpha);
                    red = (byte)(Math.Min(srcRed * alpha, red * srcAlpha) + (srcRed * srcAlphaComplement) + (red * alphaComplement) + 255 >> 8);
                    green = (byte)(Math.Min(srcGreen * alpha, green * srcAlpha) + (srcGreen * srcAlphaComplement) + (green * alphaComplement) + 255 >> 8);
                    blue = (byte)(Math.Min(srcBlue * alpha, blue * srcAlpha) + (srcBlue * srcAlphaComplement) + (blue * alphaComplement) + 255 >> 8);
                    alpha = (int)(srcAlpha + alpha - (srcAlpha * alpha + 255 >> 8));
                    sources[xa + i * 4 + 3] = (byte)alpha;
                    sources[xa + i * 4 + 0] = red;
                    sources[xa + i * 4 + 1] = green;
                    sources[xa + i * 4 + 2] = blue;
                }
            }
        }

        /// <summary>
        /// Three-byte destination with no alpha byte: it is treated as opaque (Da = 255) and only
        /// its three color bytes change. The source has four bytes per pixel, read as red +0, green
        /// +1, blue +2 and alpha +3, so the source index advances by 4 per pixel and the
        /// destination index by 3.
        /// </summary>
        internal override void CopyPackage(byte[] sources, int xa, int maskPitch, byte[] src, int dx, byte[] mask, int maskOffset)
        {
            int alpha; int srcAlpha; int srcRed; int srcGreen; int srcBlue; byte red; byte green; byte blue; byte srcAlphaComplement; byte alphaComplement;
            for (int i = 0; i < maskPitch; ++i)
            {
                if (mask[maskOffset + i] == 0) { continue; }
                srcAlpha = src[dx + i * 4 + 3];
                srcRed = src[dx + i * 4 + 0];
                srcGreen = src[dx + i * 4 + 1];
                srcBlue = src[dx + i * 4 + 2];

                if (mask[maskOffset + i] < 255)
                {
                    srcRed = ((srcRed * mask[maskOffset + i] + 255) >> 8);
                    srcGreen = ((srcGreen * mask[maskOffset + i] + 255) >> 8);
                    srcBlue = ((srcBlue * mask[maskOffset + i] + 255) >> 8);
                    srcAlpha = ((srcAlpha * mask[maskOffset + i] + 255) >> 8);
                }
                
                if (srcAlpha == 0) { continue; }
                {
                    // With Da fixed at 255, srcAlphaComplement becomes 0 and the Sc·(1−Da) term
                    // vanishes, so the result is (min(Sc·255, Dc·Sa) + Dc·(255−Sa) + 255) >> 8.
                    // Example: Sc = 50, Sa = 128, Dc = 200 gives 12750 + 25400 + 255 = 38405, and
                    // >> 8 gives 150.
                    alpha = 255;
                    red = sources[xa + i * 3 + 0];
                    green = sources[xa + i * 3 + 1];
                    blue = sources[xa + i * 3 + 2];
                    srcAlphaComplement = (byte)(255 - alpha);
                    alphaComplement = (byte)(255 - srcAlpha);
                    red = (byte)(Math.Min(srcRed * alpha, red * srcAlpha) + (srcRed * srcAlphaComplement) + (red * alphaComplement) + 255 >> 8);
                    green = (byte)(Math.Min(srcGreen * alpha, green * srcAlpha) + (srcGreen * srcAlphaComplement) + (green * alphaComplement) + 255 >> 8);
                    blue = (byte)(Math.Min(srcBlue * alpha, blue * srcAlpha) + (srcBlue * srcAlphaComplement) + (blue * alphaComplement) + 255 >> 8);
                    // No alpha is stored, because the destination has no alpha slot, and the union
                    // of alphas is never computed in this kernel.
                    sources[xa + i * 3 + 0] = (byte)red;
                    sources[xa + i * 3 + 1] = (byte)green;
                    sources[xa + i * 3 + 2] = (byte)blue;
                }
            }
        }

        /// <summary>
        /// Constant-color version for the three-byte opaque destination. maskValue is ARGB-packed,
        /// and the destination keeps red at +0, green at +1 and blue at +2.
        /// </summary>
        internal override void CopyPackage(byte[] sources, int xa, int maskPitch, int maskValue, byte[] mask, int maskOffset)
        {
            int alpha; int srcAlpha; int srcRed; int srcGreen; int srcBlue; byte red; byte green; byte blue; byte srcAlphaComplement; byte alphaComplement;

            for (int i = 0; i < maskPitch; ++i)
            {
                if (mask[maskOffset + i] == 0) { continue; }
                srcAlpha = ((maskValue >> 24) & 0xFF);
                srcRed = ((maskValue >> 16) & 0xFF);
                srcGreen = ((maskValue >> 8) & 0xFF);
                srcBlue = ((maskValue >> 0) & 0xFF);
                if (mask[maskOffset + i] < 255)
                {
                    srcRed = ((srcRed * mask[maskOffset + i] + 255) >> 8);
                    srcGreen = ((srcGreen * mask[maskOffset + i] + 255) >> 8);
                    srcBlue = ((srcBlue * mask[maskOffset + i] + 255) >> 8);
                    srcAlpha = ((srcAlpha * mask[maskOffset + i] + 255) >> 8);
                }
                
                if (srcAlpha == 0) { continue; }
                {
                    alpha = 255;
                    red = sources[xa + i * 3 + 0];
                    green = sources[xa + i * 3 + 1];
                    blue = sources[xa + i * 3 + 2];
                    srcAlphaComplement = (byte)(255 - alpha);
                    alphaComplement = (byte)(255 - srcAlpha);

                    red = (byte)(Math.Min(srcRed * alpha, red * srcAlpha) + (srcRed * srcAlphaComplement) + (red * alphaComplement) + 255 >> 8);
                    green = (byte)(Math.Min(srcGreen * alpha, green * srcAlpha) + (srcGreen * srcAlphaComplement) + (green * alphaComplement) + 255 >> 8);
                    blue = (byte)(Math.Min(srcBlue * alpha, blue * srcAlpha) + (srcBlue * srcAlphaComplement) + (blue * alphaComplement) + 255 >> 8);
                    sources[xa + i * 3 + 0] = (byte)red;
                    sources[xa + i * 3 + 1] = (byte)green;
                    sources[xa + i * 3 + 2] = (byte)blue;
                }
            }
        }

        /// <summary>
        /// Two-byte gray-plus-alpha source row (gray at +0, alpha at +1) darkened into a one-byte
        /// gray destination with an implied alpha of 255. Coverage scales the gray value and the
        /// source alpha alike. With Da=255, the gray value is weighted only inside the min term.
        /// </summary>
        internal override void TestLine(byte[] sources, int xa, int maskPitch, byte[] src, int dx, byte[] mask, int maskOffset)
        {
            byte alpha = 255;
            int targetIx; int value; int srcValue; int srcAlpha; byte alphaComplement; byte srcAlphaComplement;
            for (int i = 0; i < maskPitch; ++i)
            {
                if (mask[maskOffset + i] == 0) { continue; }
                // The two-byte stride makes dx a byte offset into src, while xa + i indexes the
                // one-byte destination directly.
                srcValue = src[dx + i * 2];
                srcAlpha = src[dx + i * 2 + 1];

                if (mask[maskOffset + i] < 255)
                {
                    srcValue = ((srcValue * mask[maskOffset + i] + 255) >> 8);
                    srcAlpha = ((srcAlpha * mask[maskOffset + i] + 255) >> 8);
                }

                // A pixel whose coverage-scaled alpha is 0 keeps its gray byte unchanged.
                if (srcAlpha == 0) { continue; }
                targetIx = xa + i;
                {
                    value = sources[targetIx];
                    srcAlphaComplement = (byte)(255 - alpha);
                    alphaComplement = (byte)(255 - srcAlpha);
                    // Example: source gray 180 at full alpha and full coverage over destination
                    // gray 90 gives min(45900, 22950) + 0 + 0 + 255 = 23205, and >> 8 gives 90, so
                    // the darker destination is kept.
                    value = (byte)(Math.Min(srcValue * alpha, value * srcAlpha) + (srcValue * srcAlphaComplement) + (value * alphaComplement) + 255 >> 8);
                    sources[targetIx] = (byte)value;
                }
            }
        }

        /// <summary>
        /// Constant gray-plus-alpha source: sourceValue holds gray in bits 0..7 and alpha in bits
        /// 8..15, and higher bits are ignored. The blend is the same darken into one-byte gray with
        /// implied alpha 255.
        /// </summary>
        internal override void TestLine(byte[] sources, int xa, int maskPitch, int sourceValue, byte[] mask, int maskOffset)
        {
            byte alpha = 255;
            int targetIx; int value; int srcValue; int srcAlpha; byte alphaComplement; byte srcAlphaComplement;

            for (int i = 0; i < maskPitch; ++i)
            {
                if (mask[maskOffset + i] == 0) { continue; }
                // Unpacked on every pixel, since the coverage scaling below overwrites srcValue
                // and srcAlpha.
                srcAlpha = ((sourceValue >> 8) & 0xFF);
                srcValue = (sourceValue & 0xFF);
                if (mask[maskOffset + i] < 255)
                {
                    srcValue = ((srcValue * mask[maskOffset + i] + 255) >> 8);
                    srcAlpha = ((srcAlpha * mask[maskOffset + i] + 255) >> 8);
                }

                if (srcAlpha == 0) { continue; }
                targetIx = xa + i;
                {
                    value = sources[targetIx];
                    srcAlphaComplement = (byte)(255 - alpha);
                    alphaComplement = (byte)(255 - srcAlpha);
                    value = (byte)(Math.Min(srcValue * alpha, value * srcAlpha) + (srcValue * srcAlphaComplement) + (value * alphaComplement) + 255 >> 8);
                    sources[targetIx] = (byte)value;
                }
            }
        }

    }

    /// <summary>
    /// Color-dodge kernels with the same overloads, byte layouts and skip rules as BitmapAttribute.
    /// Per channel, when Sc·Da + Dc·Sa reaches Sa·Da, the result saturates to Sa·Da plus the
    /// uncovered terms; otherwise Dc·Sa is divided by 1 − Sc/Sa and the uncovered terms are added.
    /// Unlike BitmapAttribute, coverage here reduces only the source alpha and leaves the source
    /// color channels at full value.
    /// </summary>
    internal class DatabaseStream : ContextResolver
    {
        public DatabaseStream()
        {
        }

        /// <summary>
        /// Packed ARGB ints in both src and sources, one per pixel, with the blend written back
        /// into sources.
        /// </summary>
        internal override void ConnectComponent(int[] sources, int xa, int maskPitch, int[] src, int dx, byte[] mask, int maskOffset)
        {
            int alpha; int srcAlpha; int srcRed; int srcGreen; int srcBlue; byte red; byte green; byte blue; byte srcAlphaComplement; byte alphaComplement;
            // Per-channel products shared by the branch test and the results: redScaled = Dc·Sa,
            // srcRedScaled = Sc·Da and alphaProduct = Sa·Da, each at most 65025.
            int redScaled; int greenScaled; int blueScaled; int srcRedScaled; int srcGreenScaled; int srcBlueScaled; int alphaProduct;
            for (int i = 0; i < maskPitch; ++i)
            {
                if (mask[maskOffset + i] == 0) { continue; }
                srcAlpha = ((src[dx + i] >> 24) & 0xFF);
                srcRed = ((src[dx + i] >> 16) & 0xFF);
                srcGreen = ((src[dx + i] >> 8) & 0xFF);
                srcBlue = ((src[dx + i] >> 0) & 0xFF);

                // Only alpha is reduced by coverage here, so srcRed, srcGreen and srcBlue enter
                // the formula at their full packed values even on partly covered pixels.
                if (mask[maskOffset + i] < 255)
                {
                    srcAlpha = ((srcAlpha * mask[maskOffset + i] + 255) >> 8);
                }

                // Besides leaving the pixel untouched, this skip keeps srcAlpha nonzero for the
                // integer divisions by srcAlpha in the channel formulas below.
                if (srcAlpha == 0) { continue; }
                {
                    alpha = (int)((sources[xa + i] >> 24) & 0xFF);
                    red = (byte)((sources[xa + i] >> 16) & 0xFF);
                    green = (byte)((sources[xa + i] >> 8) & 0xFF);
                    blue = (byte)((sources[xa + i] >> 0) & 0xFF);
                    srcAlphaComplement = (byte)(255 - alpha);
                    alphaComplement = (byte)(255 - srcAlpha);
                    redScaled = red * srcAlpha;
                    greenScaled = green * srcAlpha;
                    blueScaled = blue * srcAlpha;
                    srcRedScaled = srcRed * alpha;
                    srcGreenScaled = srcGreen * alpha;
                    srcBlueScaled = srcBlue * alpha;
                    alphaProduct = srcAlpha * alpha;
                    // Saturating case: (Sa·Da + Sc·(255−Da) + Dc·(255−Sa) + 255) >> 8. With Sa =
                    // Da = 255, Sc = 200, Dc = 100, the test gives 51000 + 25500 ≥ 65025, so the
                    // result is (65025 + 255) >> 8 = 255. Otherwise the result is Dc·Sa / (255 −
                    // Sc·256/Sa) plus the rounded uncovered terms. With Sc = Dc = 100 at full
                    // alpha, 25600/255 = 100, and 25500/155 gives 164, plus 0.
                    red = (byte)(srcRedScaled + redScaled >= alphaProduct ? alphaProduct + srcRed * srcAlphaComplement + red * alphaComplement + 255 >> 8 : redScaled / (255 - (srcRed << 8) / srcAlpha) + (srcRed * srcAlphaComplement + red * alphaComplement + 255 >> 8));
                    green = (byte)(srcGreenScaled + greenScaled >= alphaProduct ? alphaProduct + srcGreen * srcAlphaComplement + green * alphaComplement + 255 >> 8 : greenScaled / (255 - (srcGreen << 8) / srcAlpha) + (srcGreen * srcAlphaComplement + green * alphaComplement + 255 >> 8));
                    blue = (byte)(srcBlueScaled + blueScaled >= alphaProduct ? alphaProduct + srcBlue * srcAlphaComplement + blue * alphaComplement + 255 >> 8 : blueScaled / (255 - (srcBlue << 8) / srcAlpha) + (srcBlue * srcAlphaComplement + blue * alphaComplement + 255 >> 8));
                    // Same alpha union as the darken kernels. It has to follow the complements and
                    // products above, because they read the old destination alpha.
                    alpha = (int)(srcAlpha + alpha - (srcAlpha * alpha + 255 >> 8));
                    sources[xa + i] = (alpha << 24) | (red << 16) | (green << 8) | (blue << 0);
                }
            }
        }

        /// <summary>
        /// One packed ARGB color for the whole row, dodged into packed ARGB destination pixels
        /// under per-pixel coverage.
        /// </summary>
        internal override void ConnectComponent(int[] sources, int xa, int maskPitch, int maskValue, byte[] mask, int maskOffset)
        {
            int alpha; int srcAlpha; int srcRed; int srcGreen; int srcBlue; byte red; byte green; byte blue; byte srcAlphaComplement; byte alphaComplement;
            int redScaled; int greenScaled; int blueScaled; int srcRedScaled; int srcGreenScaled; int srcBlueScaled; int alphaProduct;

            for (int i = 0; i < maskPitch; ++i)
            {
                if (mask[maskOffset + i] == 0) { continue; }
                srcAlpha = ((maskValue >> 24) & 0xFF);
                srcRed = ((maskValue >> 16) & 0xFF);
                srcGreen = ((maskValue >> 8) & 0xFF);
                srcBlue = ((maskValue >> 0) & 0xFF);
                if (mask[maskOffset + i] < 255)
                {
                    srcAlpha = ((srcAlpha * mask[maskOffset + i] + 255) >> 8);
                }

                if (srcAlpha == 0) { continue; }
                {
                    alpha = (int)((sources[xa + i] >> 24) & 0xFF);
                    red = (byte)((sources[xa + i] >> 16) & 0xFF);
                    green = (byte)((sources[xa + i] >> 8) & 0xFF);
                    blue = (byte)((sources[xa + i] >> 0) & 0xFF);
                    srcAlphaComplement = (byte)(255 - alpha);
                    alphaComplement = (byte)(255 - srcAlpha);

                    redScaled = red * srcAlpha;
                    greenScaled = green * srcAlpha;
                    blueScaled = blue * srcAlpha;
                    srcRedScaled = srcRed * alpha;
                    srcGreenScaled = srcGreen * alpha;
                    srcBlueScaled = srcBlue * alpha;
                    alphaProduct = srcAlpha * alpha;
                    red = (byte)(srcRedScaled + redScaled >= alphaProduct ? alphaProduct + srcRed * srcAlphaComplement + red * alphaComplement + 255 >> 8 : redScaled / (255 - (srcRed << 8) / srcAlpha) + (srcRed * srcAlphaComplement + red * alphaComplement + 255 >> 8));
                    green = (byte)(srcGreenScaled + greenScaled >= alphaProduct ? alphaProduct + srcGreen * srcAlphaComplement + green * alphaComplement + 255 >> 8 : greenScaled / (255 - (srcGreen << 8) / srcAlpha) + (srcGreen * srcAlphaComplement + green * alphaComplement + 255 >> 8));
                    blue = (byte)(srcBlueScaled + blueScaled >= alphaProduct ? alphaProduct + srcBlue * srcAlphaComplement + blue * alphaComplement + 255 >> 8 : blueScaled / (255 - (srcBlue << 8) / srcAlpha) + (srcBlue * srcAlphaComplement + blue * alphaComplement + 255 >> 8));
                    alpha = (int)(srcAlpha + alpha - (srcAlpha * alpha + 255 >> 8));
                    sources[xa + i] = (alpha << 24) | (red << 16) | (green << 8) | (blue << 0);
                }
            }
        }

        /// <summary>
        /// Four-byte pixels on both sides, in blue, green, red, alpha byte order. xa and dx are
        /// byte offsets, and maskOffset + i is a pixel index.
        /// </summary>
        internal override void ConnectComponent(byte[] sources, int xa, int maskPitch, byte[] src, int dx, byte[] mask, int maskOffset)
        {
            int alpha; int srcAlpha; int srcRed; int srcGreen; int srcBlue; byte red; byte green; byte blue; byte srcAlphaComplement; byte alphaComplement;
            int redScaled; int greenScaled; int blueScaled; int srcRedScaled; int srcGreenScaled; int srcBlueScaled; int alphaProduct;
            for (int i = 0; i < maskPitch; ++i)
            {
                if (mask[maskOffset + i] == 0) { continue; }
                srcAlpha = src[dx + i * 4 + 3];
                srcRed = src[dx + i * 4 + 2];
                srcGreen = src[dx + i * 4 + 1];
                srcBlue = src[dx + i * 4 + 0];

                if (mask[maskOffset + i] < 255)
                {
                    srcAlpha = ((srcAlpha * mask[maskOffset + i] + 255) >> 8);
                }

                if (srcAlpha == 0) { continue; }
                {
                    alpha = sources[xa + i * 4 + 3];
                    red = sources[xa + i * 4 + 2];
                    green = sources[xa + i * 4 + 1];
                    blue = sources[xa + i * 4 + 0];
                    srcAlphaComplement = (byte)(255 - alpha);
                    alphaComplement = (byte)(255 - srcAlpha);
                    redScaled = red * srcAlpha;
                    greenScaled = green * srcAlpha;
                    blueScaled = blue * srcAlpha;
                    srcRedScaled = srcRed * alpha;
                    srcGreenScaled = srcGreen * alpha;
                    srcBlueScaled = srcBlue * alpha;
                    alphaProduct = srcAlpha * alpha;
                    red = (byte)(srcRedScaled + redScaled >= alphaProduct ? alphaProduct + srcRed * srcAlphaComplement + red * alphaComplement + 255 >> 8 : redScaled / (255 - (srcRed << 8) / srcAlpha) + (srcRed * srcAlphaComplement + red * alphaComplement + 255 >> 8));
                    green = (byte)(srcGreenScaled + greenScaled >= alphaProduct ? alphaProduct + srcGreen * srcAlphaComplement + green * alphaComplement + 255 >> 8 : greenScaled / (255 - (srcGreen << 8) / srcAlpha) + (srcGreen * srcAlphaComplement + green * alphaComplement + 255 >> 8));
                    blue = (byte)(srcBlueScaled + blueScaled >= alphaProduct ? alphaProduct + srcBlue * srcAlphaComplement + blue * alphaComplement + 255 >> 8 : blueScaled / (255 - (srcBlue << 8) / srcAlpha) + (srcBlue * srcAlphaComplement + blue * alphaComplement + 255 >> 8));
                    alpha = (int)(srcAlpha + alpha - (srcAlpha * alpha + 255 >> 8));
                    sources[xa + i * 4 + 3] = (byte)alpha;
                    sources[xa + i * 4 + 2] = red;
                    sources[xa + i * 4 + 1] = green;
                    sources[xa + i * 4 + 0] = blue;
                }
            }
        }

        /// <summary>
        /// Constant ARGB color dodged into four-byte pixels that are read and written with red at
        /// +0 and blue at +2, the same layout as the matching BitmapAttribute overload.
        /// </summary>
        internal override void ConnectComponent(byte[] sources, int xa, int maskPitch, int maskValue, byte[] mask, int maskOffset)
        {
            int alpha; int srcAlpha; int srcRed; int srcGreen; int srcBlue; byte red; byte green; byte blue; byte srcAlphaComplement; byte alphaComplement;
            int redScaled; int greenScaled; int blueScaled; int srcRedScaled; int srcGreenScaled; int srcBlueScaled; int alphaProduct;

            for (int i = 0; i < maskPitch; ++i)
            {
                if (mask[maskOffset + i] == 0) { continue; }
                srcAlpha = ((maskValue >> 24) & 0xFF);
                srcRed = ((maskValue >> 16) & 0xFF);
                srcGreen = ((maskValue >> 8) & 0xFF);
                srcBlue = ((maskValue >> 0) & 0xFF);
                if (mask[maskOffset + i] < 255)
                {
                    srcAlpha = ((srcAlpha * mask[maskOffset + i] + 255) >> 8);
                }

                if (srcAlpha == 0) { continue; }
                {
                    alpha = sources[xa + i * 4 + 3];
                    red = sources[xa + i * 4 + 0];
                    green = sources[xa + i * 4 + 1];
                    blue = sources[xa + i * 4 + 2];
                    srcAlphaComplement = (byte)(255 - alpha);
                    alphaComplement = (byte)(255 - srcAlpha);

                    redScaled = red * srcAlpha;
                    greenScaled = green * srcAlpha;
                    blueScaled = blue * srcAlpha;
                    srcRedScaled = srcRed * alpha;
                    srcGreenScaled = srcGreen * alpha;
                    srcBlueScaled = srcBlue * alpha;
                    alphaProduct = srcAlpha * alpha;
                    red = (byte)(srcRedScaled + redScaled >= alphaProduct ? alphaProduct + srcRed * srcAlphaComplement + red * alphaComplement + 255 >> 8 : redScaled / (255 - (srcRed << 8) / srcAlpha) + (srcRed * srcAlphaComplement + red * alphaComplement + 255 >> 8));
                    green = (byte)(srcGreenScaled + greenScaled >= alphaProduct ? alphaProduct + srcGreen * srcAlphaComplement + green * alphaComplement + 255 >> 8 : greenScaled / (255 - (srcGreen << 8) / srcAlpha) + (srcGreen * srcAlphaComplement + green * alphaComplement + 255 >> 8));
                    blue = (byte)(srcBlueScaled + blueScaled >= alphaProduct ? alphaProduct + srcBlue * srcAlphaComplement + blue * alphaComplement + 255 >> 8 : blueScaled / (255 - (srcBlue << 8) / srcAlpha) + (srcBlue * srcAlphaComplement + blue * alphaComplement + 255 >> 8));
                    alpha = (int)(srcAlpha + alpha - (srcAlpha * alpha + 255 >> 8));
                    sources[xa + i * 4 + 3] = (byte)alpha;
                    sources[xa + i * 4 + 0] = red;
                    sources[xa + i * 4 + 1] = green;
                    sources[xa + i * 4 + 2] = blue;
                }
            }
        }

        /// <summary>
        /// Dodge into a three-byte destination treated as opaque. The source has four bytes per
        /// pixel, with red at +0 and alpha at +3.
        /// </summary>
        internal override void CopyPackage(byte[] sources, int xa, int maskPitch, byte[] src, int dx, byte[] mask, int maskOffset)
        {
            // With Da fixed at 255, alphaProduct is 255·Sa, srcAlphaComplement is 0, and the
            // Sc·(1−Da) term drops out of both branches.
            byte alpha = 255;
            int srcAlpha; int srcRed; int srcGreen; int srcBlue; byte red; byte green; byte blue; byte srcAlphaComplement; byte alphaComplement;
            int redScaled; int greenScaled; int blueScaled; int srcRedScaled; int srcGreenScaled; int srcBlueScaled; int alphaProduct;
            for (int i = 0; i < maskPitch; ++i)
            {
                if (mask[maskOffset + i] == 0) { continue; }
                srcRed = src[dx + i * 4 + 0];
                srcGreen = src[dx + i * 4 + 1];
                srcBlue = src[dx + i * 4 + 2];
                srcAlpha = src[dx + i * 4 + 3];

                if (mask[maskOffset + i] < 255)
                {
                    srcAlpha = ((srcAlpha * mask[maskOffset + i] + 255) >> 8);
                }

                if (srcAlpha == 0) { continue; }
                {
                    red = sources[xa + i * 3 + 0];
                    green = sources[xa + i * 3 + 1];
                    blue = sources[xa + i * 3 + 2];
                    srcAlphaComplement = (byte)(255 - alpha);
                    alphaComplement = (byte)(255 - srcAlpha);
                    redScaled = red * srcAlpha;
                    greenScaled = green * srcAlpha;
                    blueScaled = blue * srcAlpha;
                    srcRedScaled = srcRed * alpha;
                    srcGreenScaled = srcGreen * alpha;
                    srcBlueScaled = srcBlue * alpha;
                    alphaProduct = srcAlpha * alpha;
                    // Example: Sa = 128, Sc = 64, Dc = 100 gives 16320 + 12800 = 29120, which is
                    // below 32640, so the division branch runs. 12800 / (255 − 128) gives 100, and
                    // (100·127 + 255) >> 8 gives 50, for 150 in total.
                    red = (byte)(srcRedScaled + redScaled >= alphaProduct ? alphaProduct + srcRed * srcAlphaComplement + red * alphaComplement + 255 >> 8 : redScaled / (255 - (srcRed << 8) / srcAlpha) + (srcRed * srcAlphaComplement + red * alphaComplement + 255 >> 8));
                    green = (byte)(srcGreenScaled + greenScaled >= alphaProduct ? alphaProduct + srcGreen * srcAlphaComplement + green * alphaComplement + 255 >> 8 : greenScaled / (255 - (srcGreen << 8) / srcAlpha) + (srcGreen * srcAlphaComplement + green * alphaComplement + 255 >> 8));
                    blue = (byte)(srcBlueScaled + blueScaled >= alphaProduct ? alphaProduct + srcBlue * srcAlphaComplement + blue * alphaComplement + 255 >> 8 : blueScaled / (255 - (srcBlue << 8) / srcAlpha) + (srcBlue * srcAlphaComplement + blue * alphaComplement + 255 >> 8));
                    // Only the three color bytes are stored; no alpha is written back.
                    sources[xa + i * 3 + 0] = (byte)red;
                    sources[xa + i * 3 + 1] = (byte)green;
                    sources[xa + i * 3 + 2] = (byte)blue;
                }
            }
        }

        /// <summary>
        /// Constant ARGB color dodged into the three-byte opaque destination, with red at +0 and
        /// blue at +2.
        /// </summary>
        internal override void CopyPackage(byte[] sources, int xa, int maskPitch, int maskValue, byte[] mask, int maskOffset)
        {
            byte alpha = 255;
            int srcAlpha; int srcRed; int srcGreen; int srcBlue; byte red; byte green; byte blue; byte srcAlphaComplement; byte alphaComplement;
            int redScaled; int greenScaled; int blueScaled; int srcRedScaled; int srcGreenScaled; int srcBlueScaled; int alphaProduct;

            for (int i = 0; i < maskPitch; ++i)
            {
                if (mask[maskOffset + i] == 0) { continue; }
                srcAlpha = ((maskValue >> 24) & 0xFF);
                srcRed = ((maskValue >> 16) & 0xFF);
                srcGreen = ((maskValue >> 8) & 0xFF);
                srcBlue = ((maskValue >> 0) & 0xFF);
                if (mask[maskOffset + i] < 255)
                {
                    srcAlpha = ((srcAlpha * mask[maskOffset + i] + 255) >> 8);
                }

                if (srcAlpha == 0) { continue; }
                {
                    red = sources[xa + i * 3 + 0];
                    green = sources[xa + i * 3 + 1];
                    blue = sources[xa + i * 3 + 2];
                    srcAlphaComplement = (byte)(255 - alpha);
                    alphaComplement = (byte)(255 - srcAlpha);

                    redScaled = red * srcAlpha;
                    greenScaled = green * srcAlpha;
                    blueScaled = blue * srcAlpha;
                    srcRedScaled = srcRed * alpha;
                    srcGreenScaled = srcGreen * alpha;
                    srcBlueScaled = srcBlue * alpha;
                    alphaProduct = srcAlpha * alpha;
                    red = (byte)(srcRedScaled + redScaled >= alphaProduct ? alphaProduct + srcRed * srcAlphaComplement + red * alphaComplement + 255 >> 8 : redScaled / (255 - (srcRed << 8) / srcAlpha) + (srcRed * srcAlphaComplement + red * alphaComplement + 255 >> 8));
                    green = (byte)(srcGreenScaled + greenScaled >= alphaProduct ? alphaProduct + srcGreen * srcAlphaComplement + green * alphaComplement + 255 >> 8 : greenScaled / (255 - (srcGreen << 8) / srcAlpha) + (srcGreen * srcAlphaComplement + green * alphaComplement + 255 >> 8));
                    blue = (byte)(srcBlueScaled + blueScaled >= alphaProduct ? alphaProduct + srcBlue * srcAlphaComplement + blue * alphaComplement + 255 >> 8 : blueScaled / (255 - (srcBlue << 8) / srcAlpha) + (srcBlue * srcAlphaComplement + blue * alphaComplement + 255 >> 8));
                    sources[xa + i * 3 + 0] = (byte)red;
                    sources[xa + i * 3 + 1] = (byte)green;
                    sources[xa + i * 3 + 2] = (byte)blue;
                }
            }
        }

        /// <summary>
        /// Two-byte gray-plus-alpha source (gray at +0, alpha at +1) dodged into a one-byte gray
        /// destination with an implied alpha of 255. Coverage scales only the source alpha, not the
        /// gray value.
        /// </summary>
        internal override void TestLine(byte[] sources, int xa, int maskPitch, byte[] src, int dx, byte[] mask, int maskOffset)
        {
            byte alpha = 255;
            int targetIx; int value; int srcValue; int srcAlpha; byte alphaComplement; byte srcAlphaComplement;
            int valueScaled; int srcValueScaled; int alphaProduct;
            for (int i = 0; i < maskPitch; ++i)
            {
                if (mask[maskOffset + i] == 0) { continue; }
                srcValue = src[dx + i * 2];
                srcAlpha = src[dx + i * 2 + 1];

                if (mask[maskOffset + i] < 255)
                {
                    srcAlpha = ((srcAlpha * mask[maskOffset + i] + 255) >> 8);
                }

                if (srcAlpha == 0) { continue; }
                targetIx = xa + i;
                {
                    value = sources[targetIx];
                    srcAlphaComplement = (byte)(255 - alpha);
                    alphaComplement = (byte)(255 - srcAlpha);
                    valueScaled = value * srcAlpha;
                    srcValueScaled = srcValue * alpha;
                    alphaProduct = srcAlpha * alpha;
                    // Example: source gray 0 at full alpha over destination 100 takes the division
                    // branch, 25500 / (255 − 0) = 100, plus (0 + 255) >> 8 = 0, so a black source
                    // leaves the gray unchanged.
                    value = (byte)(srcValueScaled + valueScaled >= alphaProduct ? alphaProduct + srcValue * srcAlphaComplement + value * alphaComplement + 255 >> 8 : valueScaled / (255 - (srcValue << 8) / srcAlpha) + (srcValue * srcAlphaComplement + value * alphaComplement + 255 >> 8));
                    sources[targetIx] = (byte)value;
                }
            }
        }

        /// <summary>
        /// Constant source with gray in bits 0..7 and alpha in bits 8..15 of sourceValue, dodged
        /// into one-byte gray with an implied alpha of 255.
        /// </summary>
        internal override void TestLine(byte[] sources, int xa, int maskPitch, int sourceValue, byte[] mask, int maskOffset)
        {
            byte alpha = 255;
            int targetIx; int value; int srcValue; int srcAlpha; byte alphaComplement; byte srcAlphaComplement;
            int valueScaled; int srcValueScaled; int alphaProduct;

            for (int i = 0; i < maskPitch; ++i)
            {
                if (mask[maskOffset + i] == 0) { continue; }
                // Re-read on each pixel because the coverage step below overwrites srcAlpha.
                srcAlpha = ((sourceValue >> 8) & 0xFF);
                srcValue = (sourceValue & 0xFF);

                if (mask[maskOffset + i] < 255)
                {
                    srcAlpha = ((srcAlpha * mask[maskOffset + i] + 255) >> 8);
                }

                if (srcAlpha == 0) { continue; }
                targetIx = xa + i;
                {
                    value = sources[targetIx];
                    srcAlphaComplement = (byte)(255 - alpha);
                    alphaComplement = (byte)(255 - srcAlpha);
                    valueScaled = value * srcAlpha;
                    srcValueScaled = srcValue * alpha;
                    alphaProduct = srcAlpha * alpha;
                    // Same branch test and formulas as the per-pixel gray overload, with Da fixed
                    // at 255, so alphaProduct is 255·Sa and the source's uncovered term is always
                    // 0.
                    value = (byte)(srcValueScaled + valueScaled >= alphaProduct ? alphaProduct + srcValue * srcAlphaComplement + value * alphaComplement + 255 >> 8 : valueScaled / (255 - (srcValue << 8) / srcAlpha) + (srcValue * srcAlphaComplement + value * alphaComplement + 255 >> 8));
                    sources[targetIx] = (byte)value;
                }
            }
        }

    }
}
