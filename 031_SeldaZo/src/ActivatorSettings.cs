/*
 * Blends source colours into a pixel buffer in place, one pixel at a time, under a per-pixel mask
 * byte, using one per-channel formula shared by every overload. Each method walks lineCount pixels
 * from messageSet in nextValues. For each pixel it reads the matching mask byte, scales the
 * incoming alpha by it, and leaves the pixel untouched when the mask or the scaled alpha is zero.
 * The overloads differ only in memory layout: packed ARGB ints, 4-byte R,G,B,A, 3-byte R,G,B
 * treated as opaque, or single-byte values. Each layout has a per-pixel source form and a single
 * packed-colour form, and no state is kept between calls.
 */
namespace SeldaZo
{
    /// <summary>
    /// Stateless blender: every override reads its inputs from the arguments and writes only into
    /// nextValues, so one instance can serve any number of calls.
    /// </summary>
    internal class ActivatorSettings : BuilderService
    {
        public ActivatorSettings()
        {
        }

        /// <summary>
        /// Blends one packed ARGB colour per pixel, read from optionsToken at nameInstance, into
        /// the packed ARGB pixels of nextValues at messageSet, with mask bytes from windowInstance
        /// at parentName. All three arrays share the same index, so each must hold lineCount
        /// entries past its start offset. Only nextValues is written.
        /// </summary>
        internal override void ConnectCommand(int[] nextValues, int messageSet, int lineCount, int[] optionsToken,
            int nameInstance, byte[] windowInstance, int parentName)
        {
            // Despite their names, red, green, blue and alpha hold the incoming colour from
            // optionsToken. srcA, srcR, srcG and srcB hold the pixel already in nextValues and are
            // reused to carry the blended result.
            byte srcA, srcR, srcG, srcB, alpha, red, green, blue;
            // A lineCount of zero or less runs no iterations and leaves the buffer unchanged.
            for (var index = 0; index < lineCount; ++index)
                if (windowInstance[parentName + index] != 0)
                {
                    // Bits 24-31 are alpha, 16-23 red, 8-15 green and 0-7 blue, the same layout
                    // used when the result is packed back.
                    alpha = (byte)(optionsToken[nameInstance + index] >> 24 & 0xFF);
                    red = (byte)(optionsToken[nameInstance + index] >> 16 & 0xFF);
                    green = (byte)(optionsToken[nameInstance + index] >> 8 & 0xFF);
                    blue = (byte)(optionsToken[nameInstance + index] & 0xFF);
                    // A mask below 255 scales alpha by about mask/255 with add-255-then-shift
                    // rounding: alpha 200 and mask 128 give (25600 + 255) >> 8 = 100. A mask of
                    // 255 skips the multiply and keeps alpha as it is.
                    if (windowInstance[parentName + index] < 255)
                        alpha = (byte)(alpha * windowInstance[parentName + index] + 255 >> 8);
                    // Scaled alpha can still be zero when the colour's own alpha is zero. Skipping
                    // here keeps zero out of the divisor (red << 8) / alpha used below.
                    if (alpha != 0)
                    {
                        srcA = (byte)(nextValues[messageSet + index] >> 24 & 0xFF);
                        srcR = (byte)(nextValues[messageSet + index] >> 16 & 0xFF);
                        srcG = (byte)(nextValues[messageSet + index] >> 8 & 0xFF);
                        srcB = (byte)(nextValues[messageSet + index] & 0xFF);
                        // num1 and num2 are the complements 255 - srcA and 255 - alpha, the
                        // weights for each colour's part not covered by the other.
                        var num1 = (byte)(byte.MaxValue - srcA);
                        var num2 = (byte)(byte.MaxValue - alpha);
                        // num3-num5 weight the existing channels by the incoming alpha, num6-num8
                        // weight the incoming channels by the existing alpha, and num9 is the
                        // product of both alphas. Each is at most 65025, so int arithmetic here
                        // cannot overflow.
                        var num3 = srcR * alpha;
                        var num4 = srcG * alpha;
                        var num5 = srcB * alpha;
                        var num6 = red * srcA;
                        var num7 = green * srcA;
                        var num8 = blue * srcA;
                        var num9 = alpha * srcA;
                        // When red*srcA + srcR*alpha reaches alpha*srcA, the channel becomes
                        // alpha*srcA plus both uncovered parts. Otherwise srcR*alpha is divided by
                        // 255 - (red*256)/alpha and the uncovered parts are added. With both
                        // alphas at 255, red 200 and srcR 100 give 76500 >= 65025, so (65025 +
                        // 255) >> 8 = 255. Red 50 and srcR 40 give 22950 < 65025; 12800/255 = 50,
                        // 10200/205 = 49, and (255 >> 8) adds 0, so the result is 49.
                        srcR = (byte)(num6 + num3 >= num9
                                          ? num9 + red * num1 + srcR * num2 + 255 >> 8
                                          : num3 / (byte.MaxValue - (red << 8) / alpha) +
                                            (red * num1 + srcR * num2 + 255 >> 8));
                        // The division branch is reached only when srcA > 0 and green < alpha,
                        // since its test needs green*srcA < alpha*srcA. So (green << 8) / alpha is
                        // at most 254 and the divisor stays at least 1. The same holds for red and
                        // blue.
                        srcG = (byte)(num7 + num4 >= num9
                                          ? num9 + green * num1 + srcG * num2 + 255 >> 8
                                          : num4 / (byte.MaxValue - (green << 8) / alpha) +
                                            (green * num1 + srcG * num2 + 255 >> 8));
                        srcB = (byte)(num8 + num5 >= num9
                                          ? num9 + blue * num1 + srcB * num2 + 255 >> 8
                                          : num5 / (byte.MaxValue - (blue << 8) / alpha) +
                                            (blue * num1 + srcB * num2 + 255 >> 8));
                        // The resulting alpha is the union of both alphas, a + b - a*b/255. For
                        // 128 and 128 this is 128 + 128 - ((16384 + 255) >> 8) = 192.
                        srcA = (byte)(alpha + srcA - ((alpha * srcA + 255) >> 8));
                        // Repacks into A,R,G,B order. An alpha of 128 or more sets the sign bit,
                        // so the stored int is negative, which the >> 24 & 0xFF reads above undo.
                        nextValues[messageSet + index] = (srcA << 24) + (srcR << 16) + (srcG << 8) + srcB;
                    }
                }
        }

        /// <summary>
        /// Same blend, but one packed ARGB colour in optionsToken is applied to every pixel. Here
        /// nameInstance is the mask array and windowInstance its start offset, a different role
        /// from the same names in the per-pixel overload.
        /// </summary>
        internal override void ConnectCommand(int[] nextValues, int messageSet, int lineCount, int optionsToken,
            byte[] nameInstance, int windowInstance)
        {
            byte srcA, srcR, srcG, srcB, alpha, red, green, blue;
            // Pixels with a mask of zero are skipped before any unpacking, so fully masked spans
            // cost only the mask read.
            for (var index = 0; index < lineCount; ++index)
                if (nameInstance[windowInstance + index] != 0)
                {
                    // The colour is unpacked again each iteration because the mask scaling below
                    // overwrites alpha for the current pixel.
                    alpha = (byte)(optionsToken >> 24 & 0xFF);
                    red = (byte)(optionsToken >> 16 & 0xFF);
                    green = (byte)(optionsToken >> 8 & 0xFF);
                    blue = (byte)(optionsToken & 0xFF);
                    if (nameInstance[windowInstance + index] < 255)
                        alpha = (byte)(alpha * nameInstance[windowInstance + index] + 255 >> 8);
                    if (alpha != 0)
                    {
                        srcA = (byte)(nextValues[messageSet + index] >> 24 & 0xFF);
                        srcR = (byte)(nextValues[messageSet + index] >> 16 & 0xFF);
                        srcG = (byte)(nextValues[messageSet + index] >> 8 & 0xFF);
                        srcB = (byte)(nextValues[messageSet + index] & 0xFF);
                        var num1 = (byte)(byte.MaxValue - srcA);
                        var num2 = (byte)(byte.MaxValue - alpha);
                        var num3 = srcR * alpha;
                        var num4 = srcG * alpha;
                        var num5 = srcB * alpha;
                        var num6 = red * srcA;
                        var num7 = green * srcA;
                        var num8 = blue * srcA;
                        var num9 = alpha * srcA;
                        srcR = (byte)(num6 + num3 >= num9
                                          ? num9 + red * num1 + srcR * num2 + 255 >> 8
                                          : num3 / (byte.MaxValue - (red << 8) / alpha) +
                                            (red * num1 + srcR * num2 + 255 >> 8));
                        srcG = (byte)(num7 + num4 >= num9
                                          ? num9 + green * num1 + srcG * num2 + 255 >> 8
                                          : num4 / (byte.MaxValue - (green << 8) / alpha) +
                                            (green * num1 + srcG * num2 + 255 >> 8));
                        srcB = (byte)(num8 + num5 >= num9
                                          ? num9 + blue * num1 + srcB * num2 + 255 >> 8
                                          : num5 / (byte.MaxValue - (blue << 8) / alpha) +
                                            (blue * num1 + srcB * num2 + 255 >> 8));
                        srcA = (byte)(alpha + srcA - ((alpha * srcA + 255) >> 8));
                        nextValues[messageSet + index] = (srcA << 24) + (srcR << 16) + (srcG << 8) + srcB;
                    }
                }
        }

        /// <summary>
        /// Byte-buffer form of the per-pixel blend. nextValues and optionsToken hold 4 bytes per
        /// pixel, so a pixel sits at offset + 4*index, while the mask still has one byte per pixel.
        /// </summary>
        internal override void ConnectCommand(byte[] nextValues, int messageSet, int lineCount, byte[] optionsToken,
            int nameInstance, byte[] windowInstance, int parentName)
        {
            byte srcA, srcR, srcG, srcB, red, green, blue, alpha;
            for (var index = 0; index < lineCount; ++index)
                if (windowInstance[parentName + index] != 0)
                {
                    // The byte order here is R, G, B, A, unlike the alpha-first bit order of the
                    // packed int overloads.
                    red = optionsToken[nameInstance + 4 * index];
                    green = optionsToken[nameInstance + 4 * index + 1];
                    blue = optionsToken[nameInstance + 4 * index + 2];
                    alpha = optionsToken[nameInstance + 4 * index + 3];
                    if (windowInstance[parentName + index] < 255)
                        alpha = (byte)(alpha * windowInstance[parentName + index] + 255 >> 8);
                    if (alpha != 0)
                    {
                        // The destination pixel is read only after the alpha check, so skipped
                        // pixels are never read or written.
                        srcR = nextValues[messageSet + 4 * index];
                        srcG = nextValues[messageSet + 4 * index + 1];
                        srcB = nextValues[messageSet + 4 * index + 2];
                        srcA = nextValues[messageSet + 4 * index + 3];
                        var num1 = (byte)(byte.MaxValue - srcA);
                        var num2 = (byte)(byte.MaxValue - alpha);
                        var num3 = srcR * alpha;
                        var num4 = srcG * alpha;
                        var num5 = srcB * alpha;
                        var num6 = red * srcA;
                        var num7 = green * srcA;
                        var num8 = blue * srcA;
                        var num9 = alpha * srcA;
                        srcR = (byte)(num6 + num3 >= num9
                                          ? num9 + red * num1 + srcR * num2 + 255 >> 8
                                          : num3 / (byte.MaxValue - (red << 8) / alpha) +
                                            (red * num1 + srcR * num2 + 255 >> 8));
                        srcG = (byte)(num7 + num4 >= num9
                                          ? num9 + green * num1 + srcG * num2 + 255 >> 8
                                          : num4 / (byte.MaxValue - (green << 8) / alpha) +
                                            (green * num1 + srcG * num2 + 255 >> 8));
                        srcB = (byte)(num8 + num5 >= num9
                                          ? num9 + blue * num1 + srcB * num2 + 255 >> 8
                                          : num5 / (byte.MaxValue - (blue << 8) / alpha) +
                                            (blue * num1 + srcB * num2 + 255 >> 8));
                        srcA = (byte)(alpha + srcA - ((alpha * srcA + 255) >> 8));
                        // All four bytes are stored, including the union alpha computed just
                        // above.
                        nextValues[messageSet + 4 * index] = srcR;
                        nextValues[messageSet + 4 * index + 1] = srcG;
                        nextValues[messageSet + 4 * index + 2] = srcB;
                        nextValues[messageSet + 4 * index + 3] = srcA;
                    }
                }
        }

        /// <summary>
        /// Applies one packed ARGB colour to every pixel of a 4-byte R,G,B,A buffer. The int is
        /// unpacked alpha-first, while the buffer bytes are read and written red-first.
        /// </summary>
        internal override void ConnectCommand(byte[] nextValues, int messageSet, int lineCount, int optionsToken,
            byte[] nameInstance, int windowInstance)
        {
            byte srcA, srcR, srcG, srcB, alpha, red, green, blue;
            for (var index = 0; index < lineCount; ++index)
                if (nameInstance[windowInstance + index] != 0)
                {
                    // The colour is unpacked per pixel because the mask scaling replaces alpha.
                    alpha = (byte)(optionsToken >> 24 & 0xFF);
                    red = (byte)(optionsToken >> 16 & 0xFF);
                    green = (byte)(optionsToken >> 8 & 0xFF);
                    blue = (byte)(optionsToken & 0xFF);
                    if (nameInstance[windowInstance + index] < 255)
                        alpha = (byte)(alpha * nameInstance[windowInstance + index] + 255 >> 8);
                    if (alpha != 0)
                    {
                        // Destination bytes follow R, G, B, A at messageSet + 4*index.
                        srcR = nextValues[messageSet + 4 * index];
                        srcG = nextValues[messageSet + 4 * index + 1];
                        srcB = nextValues[messageSet + 4 * index + 2];
                        srcA = nextValues[messageSet + 4 * index + 3];
                        var num1 = (byte)(byte.MaxValue - srcA);
                        var num2 = (byte)(byte.MaxValue - alpha);
                        var num3 = srcR * alpha;
                        var num4 = srcG * alpha;
                        var num5 = srcB * alpha;
                        var num6 = red * srcA;
                        var num7 = green * srcA;
                        var num8 = blue * srcA;
                        var num9 = alpha * srcA;
                        srcR = (byte)(num6 + num3 >= num9
                                          ? num9 + red * num1 + srcR * num2 + 255 >> 8
                                          : num3 / (byte.MaxValue - (red << 8) / alpha) +
                                            (red * num1 + srcR * num2 + 255 >> 8));
                        srcG = (byte)(num7 + num4 >= num9
                                          ? num9 + green * num1 + srcG * num2 + 255 >> 8
                                          : num4 / (byte.MaxValue - (green << 8) / alpha) +
                                            (green * num1 + srcG * num2 + 255 >> 8));
                        srcB = (byte)(num8 + num5 >= num9
                                          ? num9 + blue * num1 + srcB * num2 + 255 >> 8
                                          : num5 / (byte.MaxValue - (blue << 8) / alpha) +
                                            (blue * num1 + srcB * num2 + 255 >> 8));
                        srcA = (byte)(alpha + srcA - ((alpha * srcA + 255) >> 8));
                        nextValues[messageSet + 4 * index] = srcR;
                        nextValues[messageSet + 4 * index + 1] = srcG;
                        nextValues[messageSet + 4 * index + 2] = srcB;
                        nextValues[messageSet + 4 * index + 3] = srcA;
                    }
                }
        }

        /// <summary>
        /// Blends per-pixel R,G,B,A source bytes into a destination of 3 bytes per pixel with no
        /// alpha byte. The destination is treated as fully opaque, and no alpha is read or written.
        /// </summary>
        internal override void EnableDrive(byte[] nextValues, int messageSet, int lineCount, byte[] optionsToken,
            int nameInstance, byte[] windowInstance, int parentName)
        {
            // With srcA fixed at 255, num1 is 0 so the red*num1 terms vanish and num9 becomes
            // alpha*255. The saturating branch then gives (alpha*255 + srcR*(255 - alpha) + 255)
            // >> 8.
            var srcA = byte.MaxValue;
            byte srcR, srcG, srcB, red, green, blue, alpha;
            for (var index = 0; index < lineCount; ++index)
                if (windowInstance[parentName + index] != 0)
                {
                    red = optionsToken[nameInstance + 4 * index];
                    green = optionsToken[nameInstance + 4 * index + 1];
                    blue = optionsToken[nameInstance + 4 * index + 2];
                    alpha = optionsToken[nameInstance + 4 * index + 3];
                    if (windowInstance[parentName + index] < 255)
                        alpha = (byte)(alpha * windowInstance[parentName + index] + 255 >> 8);
                    if (alpha != 0)
                    {
                        // The destination steps by 3 bytes per pixel while the source steps by 4,
                        // so the two offsets advance at different rates.
                        srcR = nextValues[messageSet + 3 * index];
                        srcG = nextValues[messageSet + 3 * index + 1];
                        srcB = nextValues[messageSet + 3 * index + 2];
                        var num1 = (byte)(byte.MaxValue - srcA);
                        var num2 = (byte)(byte.MaxValue - alpha);
                        var num3 = srcR * alpha;
                        var num4 = srcG * alpha;
                        var num5 = srcB * alpha;
                        var num6 = red * srcA;
                        var num7 = green * srcA;
                        var num8 = blue * srcA;
                        var num9 = alpha * srcA;
                        srcR = (byte)(num6 + num3 >= num9
                                          ? num9 + red * num1 + srcR * num2 + 255 >> 8
                                          : num3 / (byte.MaxValue - (red << 8) / alpha) +
                                            (red * num1 + srcR * num2 + 255 >> 8));
                        srcG = (byte)(num7 + num4 >= num9
                                          ? num9 + green * num1 + srcG * num2 + 255 >> 8
                                          : num4 / (byte.MaxValue - (green << 8) / alpha) +
                                            (green * num1 + srcG * num2 + 255 >> 8));
                        srcB = (byte)(num8 + num5 >= num9
                                          ? num9 + blue * num1 + srcB * num2 + 255 >> 8
                                          : num5 / (byte.MaxValue - (blue << 8) / alpha) +
                                            (blue * num1 + srcB * num2 + 255 >> 8));
                        // Only the three colour bytes are stored; no alpha union is formed because
                        // there is no destination alpha byte.
                        nextValues[messageSet + 3 * index] = srcR;
                        nextValues[messageSet + 3 * index + 1] = srcG;
                        nextValues[messageSet + 3 * index + 2] = srcB;
                    }
                }
        }

        /// <summary>
        /// Solid-colour form for the 3-byte opaque destination: one packed ARGB int is blended into
        /// every pixel whose mask is nonzero.
        /// </summary>
        internal override void EnableDrive(byte[] nextValues, int messageSet, int lineCount, int optionsToken,
            byte[] nameInstance, int windowInstance)
        {
            var srcA = byte.MaxValue;
            byte srcR, srcG, srcB, alpha, red, green, blue;
            for (var index = 0; index < lineCount; ++index)
                if (nameInstance[windowInstance + index] != 0)
                {
                    // The colour is unpacked per pixel because alpha is overwritten by the mask
                    // scaling.
                    alpha = (byte)(optionsToken >> 24 & 0xFF);
                    red = (byte)(optionsToken >> 16 & 0xFF);
                    green = (byte)(optionsToken >> 8 & 0xFF);
                    blue = (byte)(optionsToken & 0xFF);
                    if (nameInstance[windowInstance + index] < 255)
                        alpha = (byte)(alpha * nameInstance[windowInstance + index] + 255 >> 8);
                    if (alpha != 0)
                    {
                        // Destination pixels are 3 bytes each, so pixel index starts at messageSet
                        // + 3*index.
                        srcR = nextValues[messageSet + 3 * index];
                        srcG = nextValues[messageSet + 3 * index + 1];
                        srcB = nextValues[messageSet + 3 * index + 2];
                        var num1 = (byte)(byte.MaxValue - srcA);
                        var num2 = (byte)(byte.MaxValue - alpha);
                        var num3 = srcR * alpha;
                        var num4 = srcG * alpha;
                        var num5 = srcB * alpha;
                        var num6 = red * srcA;
                        var num7 = green * srcA;
                        var num8 = blue * srcA;
                        var num9 = alpha * srcA;
                        srcR = (byte)(num6 + num3 >= num9
                                          ? num9 + red * num1 + srcR * num2 + 255 >> 8
                                          : num3 / (byte.MaxValue - (red << 8) / alpha) +
                                            (red * num1 + srcR * num2 + 255 >> 8));
                        srcG = (byte)(num7 + num4 >= num9
                                          ? num9 + green * num1 + srcG * num2 + 255 >> 8
                                          : num4 / (byte.MaxValue - (green << 8) / alpha) +
                                            (green * num1 + srcG * num2 + 255 >> 8));
                        srcB = (byte)(num8 + num5 >= num9
                                          ? num9 + blue * num1 + srcB * num2 + 255 >> 8
                                          : num5 / (byte.MaxValue - (blue << 8) / alpha) +
                                            (blue * num1 + srcB * num2 + 255 >> 8));
                        nextValues[messageSet + 3 * index] = srcR;
                        nextValues[messageSet + 3 * index + 1] = srcG;
                        nextValues[messageSet + 3 * index + 2] = srcB;
                    }
                }
        }

        /// <summary>
        /// Single-channel form: each destination pixel is one byte, and the source holds 2 bytes
        /// per pixel, value then alpha. The destination is taken as opaque (srcA 255), and only the
        /// value byte changes.
        /// </summary>
        internal override void ResolveXmlFile(byte[] nextValues, int messageSet, int lineCount, byte[] optionsToken,
            int nameInstance, byte[] windowInstance, int parentName)
        {
            var srcA = byte.MaxValue;
            byte srcR, alpha, red;
            for (var index = 0; index < lineCount; ++index)
                if (windowInstance[parentName + index] != 0)
                {
                    // Source pairs sit at nameInstance + 2*index, with the value first and its
                    // alpha second.
                    red = optionsToken[nameInstance + 2 * index];
                    alpha = optionsToken[nameInstance + 2 * index + 1];
                    if (windowInstance[parentName + index] < 255)
                        alpha = (byte)(alpha * windowInstance[parentName + index] + 255 >> 8);
                    if (alpha != 0)
                    {
                        // Destination values are packed one byte per pixel, so the destination
                        // index is plain messageSet + index.
                        srcR = nextValues[messageSet + index];
                        var num1 = (byte)(byte.MaxValue - srcA);
                        var num2 = (byte)(byte.MaxValue - alpha);
                        var num3 = srcR * alpha;
                        var num4 = red * srcA;
                        var num5 = alpha * srcA;
                        // Same formula with a single channel. With alpha 255, red 50 and srcR 40
                        // give 22950 < 65025, so the division branch yields 49, as in the colour
                        // overloads.
                        srcR = (byte)(num4 + num3 >= num5
                                          ? num5 + red * num1 + srcR * num2 + 255 >> 8
                                          : num3 / (byte.MaxValue - (red << 8) / alpha) +
                                            (red * num1 + srcR * num2 + 255 >> 8));
                        nextValues[messageSet + index] = srcR;
                    }
                }
        }

        /// <summary>
        /// Solid form of the single-channel blend. Bits 8-15 of optionsToken are the alpha, held in
        /// the variable red, and bits 0-7 are the value, held in num1; bits 16-31 are not read.
        /// </summary>
        internal override void ResolveXmlFile(byte[] nextValues, int messageSet, int lineCount, int optionsToken,
            byte[] nameInstance, int windowInstance)
        {
            var srcA = byte.MaxValue;
            byte srcR;
            byte red;
            byte num1;
            for (var index = 0; index < lineCount; ++index)
                if (nameInstance[windowInstance + index] != 0)
                {
                    // red is read again per pixel because the mask scaling overwrites it.
                    red = (byte)(optionsToken >> 8 & 0xFF);
                    num1 = (byte)(optionsToken & 0xFF);
                    if (nameInstance[windowInstance + index] < 255)
                        red = (byte)(red * nameInstance[windowInstance + index] + 255 >> 8);
                    // This zero check on the scaled alpha keeps the division by red below from
                    // being reached with 0.
                    if (red != 0)
                    {
                        srcR = nextValues[messageSet + index];
                        var num2 = (byte)(byte.MaxValue - srcA);
                        var num3 = (byte)(byte.MaxValue - red);
                        var num4 = srcR * red;
                        var num5 = num1 * srcA;
                        var num6 = red * srcA;
                        // Same formula as the other overloads, with num1 as the incoming value and
                        // red as its alpha. num2 is 0 because srcA is 255.
                        srcR = (byte)(num5 + num4 >= num6
                                          ? num6 + num1 * num2 + srcR * num3 + 255 >> 8
                                          : num4 / (byte.MaxValue - (num1 << 8) / red) +
                                            (num1 * num2 + srcR * num3 + 255 >> 8));
                        nextValues[messageSet + index] = srcR;
                    }
                }
        }
    }
}
