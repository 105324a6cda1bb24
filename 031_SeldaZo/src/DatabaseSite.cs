/*
 * Blends source colours into a pixel buffer in place using a second per-channel formula, over the
 * same layouts and mask handling as ActivatorSettings. A channel whose weighted sum red*srcA +
 * srcR*alpha is at or below alpha*srcA keeps only the uncovered parts. Otherwise alpha times the
 * excess, divided by the incoming channel, is added. Each method walks lineCount pixels from
 * messageSet, scales the incoming alpha by a mask byte, and skips pixels whose mask or scaled
 * alpha is zero. Beyond the shared layouts it adds IncreaseConfig for 2-byte value/alpha pixels.
 */
namespace SeldaZo
{
    /// <summary>
    /// Stateless blender; every override writes only into nextValues and reads everything else from
    /// its arguments.
    /// </summary>
    internal class DatabaseSite : BuilderService
    {
        public DatabaseSite()
        {
        }

        /// <summary>
        /// Per-pixel packed ARGB form: colours come from optionsToken at nameInstance, masks from
        /// windowInstance at parentName, and results replace the ints in nextValues at messageSet.
        /// </summary>
        internal override void ConnectCommand(int[] nextValues, int messageSet, int lineCount, int[] optionsToken,
            int nameInstance, byte[] windowInstance, int parentName)
        {
            byte srcA, srcR, srcG, srcB, alpha, red, green, blue;
            for (var index = 0; index < lineCount; ++index)
                if (windowInstance[parentName + index] != 0)
                {
                    // Unpacks the incoming colour with alpha in bits 24-31, then red, green and
                    // blue in descending bytes.
                    alpha = (byte)(optionsToken[nameInstance + index] >> 24 & 0xFF);
                    red = (byte)(optionsToken[nameInstance + index] >> 16 & 0xFF);
                    green = (byte)(optionsToken[nameInstance + index] >> 8 & 0xFF);
                    blue = (byte)(optionsToken[nameInstance + index] & 0xFF);
                    // A mask below 255 scales alpha with (alpha*mask + 255) >> 8; alpha 255 with
                    // mask 64 gives 64.
                    if (windowInstance[parentName + index] < 255)
                        alpha = (byte)(alpha * windowInstance[parentName + index] + 255 >> 8);
                    if (alpha != 0)
                    {
                        srcA = (byte)(nextValues[messageSet + index] >> 24 & 0xFF);
                        srcR = (byte)(nextValues[messageSet + index] >> 16 & 0xFF);
                        srcG = (byte)(nextValues[messageSet + index] >> 8 & 0xFF);
                        srcB = (byte)(nextValues[messageSet + index] & 0xFF);
                        // num1 and num2 are the uncovered weights 255 - srcA and 255 - alpha.
                        // num3-num9 are the cross products compared below, each at most 65025.
                        var num1 = (byte)(byte.MaxValue - srcA);
                        var num2 = (byte)(byte.MaxValue - alpha);
                        var num3 = srcR * alpha;
                        var num4 = srcG * alpha;
                        var num5 = srcB * alpha;
                        var num6 = red * srcA;
                        var num7 = green * srcA;
                        var num8 = blue * srcA;
                        var num9 = alpha * srcA;
                        // Testing red == 0 first short-circuits the division by red. Min caps the
                        // sum at 0xffff so the shifted value fits a byte. The first branch adds no
                        // +255 rounding, unlike the second. With both alphas at 255, red 200 and
                        // srcR 100 give an excess of 76500 - 65025 = 11475; 255*11475/200 = 14630,
                        // plus 255 = 14885, and >> 8 = 58. Red 50 and srcR 40 give 22950 <= 65025,
                        // so the channel is 0.
                        srcR = (byte)((red == 0 || num6 + num3 <= num9
                                          ? red * num1 + srcR * num2
                                          : System.Math.Min(alpha * (num6 + num3 - num9) / red + red * num1 + srcR * num2 + 255, 0xffff)) >> 8);
                        srcG = (byte)((green == 0 || num7 + num4 <= num9
                                          ? green * num1 + srcG * num2
                                          : System.Math.Min(alpha * (num7 + num4 - num9) / green + green * num1 + srcG * num2 + 255, 0xffff)) >> 8);
                        srcB = (byte)((blue == 0 || num8 + num5 <= num9
                                          ? blue * num1 + srcB * num2
                                          : System.Math.Min(alpha * (num8 + num5 - num9) / blue + blue * num1 + srcB * num2 + 255, 0xffff)) >> 8);
                        // The resulting alpha is the union a + b - a*b/255; for 128 and 128 this
                        // is 192.
                        srcA = (byte)(alpha + srcA - ((alpha * srcA + 255) >> 8));
                        nextValues[messageSet + index] = (srcA << 24) + (srcR << 16) + (srcG << 8) + srcB;
                    }
                }
        }

        /// <summary>
        /// Solid form: one packed ARGB colour in optionsToken is blended into every pixel.
        /// nameInstance is the mask array and windowInstance its start offset.
        /// </summary>
        internal override void ConnectCommand(int[] nextValues, int messageSet, int lineCount, int optionsToken,
            byte[] nameInstance, int windowInstance)
        {
            byte srcA, srcR, srcG, srcB, alpha;
            // The colour channels are unpacked once before the loop because only alpha is changed
            // per pixel. storedArgument is red, num1 green and num2 blue.
            var storedArgument = (byte)(optionsToken >> 16 & 0xFF);
            var num1 = (byte)(optionsToken >> 8 & 0xFF);
            var num2 = (byte)(optionsToken & 0xFF);
            for (var index = 0; index < lineCount; ++index)
                if (nameInstance[windowInstance + index] != 0)
                {
                    // Alpha is re-read each iteration because the mask scaling overwrites it.
                    alpha = (byte)(optionsToken >> 24 & 0xFF);
                    if (nameInstance[windowInstance + index] < 255)
                        alpha = (byte)(alpha * nameInstance[windowInstance + index] + 255 >> 8);
                    if (alpha != 0)
                    {
                        srcA = (byte)(nextValues[messageSet + index] >> 24 & 0xFF);
                        srcR = (byte)(nextValues[messageSet + index] >> 16 & 0xFF);
                        srcG = (byte)(nextValues[messageSet + index] >> 8 & 0xFF);
                        srcB = (byte)(nextValues[messageSet + index] & 0xFF);
                        var num3 = (byte)(byte.MaxValue - srcA);
                        var num4 = (byte)(byte.MaxValue - alpha);
                        var num5 = srcR * alpha;
                        var num6 = srcG * alpha;
                        var num7 = srcB * alpha;
                        var num8 = storedArgument * srcA;
                        var num9 = num1 * srcA;
                        var num10 = num2 * srcA;
                        var num11 = alpha * srcA;
                        // Same formula as the per-pixel overload, with storedArgument, num1 and
                        // num2 in place of red, green and blue. Each zero test guards its own
                        // divisor.
                        srcR = (byte)((storedArgument == 0 || num8 + num5 <= num11
                                          ? storedArgument * num3 + srcR * num4
                                          : System.Math.Min(alpha * (num8 + num5 - num11) / storedArgument + storedArgument * num3 +
                                            srcR * num4 + 255, 0xffff)) >> 8);
                        srcG = (byte)((num1 == 0 || num9 + num6 <= num11
                                          ? num1 * num3 + srcG * num4
                                          : System.Math.Min(alpha * (num9 + num6 - num11) / num1 + num1 * num3 + srcG * num4 + 255, 0xffff)) >> 8);
                        srcB = (byte)((num2 == 0 || num10 + num7 <= num11
                                          ? num2 * num3 + srcB * num4
                                          : System.Math.Min(alpha * (num10 + num7 - num11) / num2 + num2 * num3 + srcB * num4 + 255, 0xffff)) >>
                                     8);
                        srcA = (byte)(alpha + srcA - ((alpha * srcA + 255) >> 8));
                        nextValues[messageSet + index] = (srcA << 24) + (srcR << 16) + (srcG << 8) + srcB;
                    }
                }
        }

        /// <summary>
        /// Byte form: both buffers hold 4 bytes per pixel in R, G, B, A order at offset + 4*index.
        /// The mask has one byte per pixel.
        /// </summary>
        internal override void ConnectCommand(byte[] nextValues, int messageSet, int lineCount, byte[] optionsToken,
            int nameInstance, byte[] windowInstance, int parentName)
        {
            byte srcA, srcR, srcG, srcB, red, green, blue, alpha;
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
                        // Same guarded, clamped formula. The red == 0 test matters because srcA
                        // can be 0, making num9 0 while srcR*alpha is still positive.
                        srcR = (byte)((red == 0 || num6 + num3 <= num9
                                          ? red * num1 + srcR * num2
                                          : System.Math.Min(alpha * (num6 + num3 - num9) / red + red * num1 + srcR * num2 + 255, 0xffff)) >> 8);
                        srcG = (byte)((green == 0 || num7 + num4 <= num9
                                          ? green * num1 + srcG * num2
                                          : System.Math.Min(alpha * (num7 + num4 - num9) / green + green * num1 + srcG * num2 + 255, 0xffff)) >> 8);
                        srcB = (byte)((blue == 0 || num8 + num5 <= num9
                                          ? blue * num1 + srcB * num2
                                          : System.Math.Min(alpha * (num8 + num5 - num9) / blue + blue * num1 + srcB * num2 + 255, 0xffff)) >> 8);
                        // The union alpha is written back as the fourth byte together with the
                        // three channels.
                        srcA = (byte)(alpha + srcA - ((alpha * srcA + 255) >> 8));
                        nextValues[messageSet + 4 * index] = srcR;
                        nextValues[messageSet + 4 * index + 1] = srcG;
                        nextValues[messageSet + 4 * index + 2] = srcB;
                        nextValues[messageSet + 4 * index + 3] = srcA;
                    }
                }
        }

        /// <summary>
        /// Solid colour into a 4-byte R,G,B,A buffer. The int is unpacked alpha-first, while the
        /// buffer is addressed red-first.
        /// </summary>
        internal override void ConnectCommand(byte[] nextValues, int messageSet, int lineCount, int optionsToken,
            byte[] nameInstance, int windowInstance)
        {
            byte srcA, srcR, srcG, srcB, alpha;
            var storedArgument = (byte)(optionsToken >> 16 & 0xFF);
            var num1 = (byte)(optionsToken >> 8 & 0xFF);
            var num2 = (byte)(optionsToken & 0xFF);
            for (var index = 0; index < lineCount; ++index)
                if (nameInstance[windowInstance + index] != 0)
                {
                    alpha = (byte)(optionsToken >> 24 & 0xFF);
                    if (nameInstance[windowInstance + index] < 255)
                        alpha = (byte)(alpha * nameInstance[windowInstance + index] + 255 >> 8);
                    if (alpha != 0)
                    {
                        srcR = nextValues[messageSet + 4 * index];
                        srcG = nextValues[messageSet + 4 * index + 1];
                        srcB = nextValues[messageSet + 4 * index + 2];
                        srcA = nextValues[messageSet + 4 * index + 3];
                        var num3 = (byte)(byte.MaxValue - srcA);
                        var num4 = (byte)(byte.MaxValue - alpha);
                        var num5 = srcR * alpha;
                        var num6 = srcG * alpha;
                        var num7 = srcB * alpha;
                        var num8 = storedArgument * srcA;
                        var num9 = num1 * srcA;
                        var num10 = num2 * srcA;
                        var num11 = alpha * srcA;
                        srcR = (byte)((storedArgument == 0 || num8 + num5 <= num11
                                          ? storedArgument * num3 + srcR * num4
                                          : System.Math.Min(alpha * (num8 + num5 - num11) / storedArgument + storedArgument * num3 +
                                            srcR * num4 + 255, 0xffff)) >> 8);
                        srcG = (byte)((num1 == 0 || num9 + num6 <= num11
                                          ? num1 * num3 + srcG * num4
                                          : System.Math.Min(alpha * (num9 + num6 - num11) / num1 + num1 * num3 + srcG * num4 + 255, 0xffff)) >> 8);
                        srcB = (byte)((num2 == 0 || num10 + num7 <= num11
                                          ? num2 * num3 + srcB * num4
                                          : System.Math.Min(alpha * (num10 + num7 - num11) / num2 + num2 * num3 + srcB * num4 + 255, 0xffff)) >>
                                     8);
                        srcA = (byte)(alpha + srcA - ((alpha * srcA + 255) >> 8));
                        nextValues[messageSet + 4 * index] = srcR;
                        nextValues[messageSet + 4 * index + 1] = srcG;
                        nextValues[messageSet + 4 * index + 2] = srcB;
                        nextValues[messageSet + 4 * index + 3] = srcA;
                    }
                }
        }

        /// <summary>
        /// Blends per-pixel R,G,B,A sources into a 3-byte destination treated as opaque (srcA 255).
        /// No destination alpha is read or written.
        /// </summary>
        internal override void EnableDrive(byte[] nextValues, int messageSet, int lineCount, byte[] optionsToken,
            int nameInstance, byte[] windowInstance, int parentName)
        {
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
                        // This overload has no zero test or Min. With srcA at 255, red 0 makes
                        // num6 0, and srcR*alpha <= alpha*255 always holds, so the first branch is
                        // taken and red is never a zero divisor.
                        srcR = (byte)((num6 + num3 <= num9
                                          ? red * num1 + srcR * num2
                                          : alpha * (num6 + num3 - num9) / red + red * num1 + srcR * num2 + 255) >> 8);
                        srcG = (byte)((num7 + num4 <= num9
                                          ? green * num1 + srcG * num2
                                          : alpha * (num7 + num4 - num9) / green + green * num1 + srcG * num2 + 255) >> 8);
                        srcB = (byte)((num8 + num5 <= num9
                                          ? blue * num1 + srcB * num2
                                          : alpha * (num8 + num5 - num9) / blue + blue * num1 + srcB * num2 + 255) >> 8);
                        // Only the three colour bytes are stored, at messageSet + 3*index.
                        nextValues[messageSet + 3 * index] = srcR;
                        nextValues[messageSet + 3 * index + 1] = srcG;
                        nextValues[messageSet + 3 * index + 2] = srcB;
                    }
                }
        }

        /// <summary>
        /// Solid colour into the 3-byte opaque destination. Unlike the other overloads, a partial
        /// mask here scales red, green and blue along with alpha.
        /// </summary>
        internal override void EnableDrive(byte[] nextValues, int messageSet, int lineCount, int optionsToken,
            byte[] nameInstance, int windowInstance)
        {
            var srcA = byte.MaxValue;
            byte srcR, srcG, srcB, alpha, red, green, blue;
            for (var index = 0; index < lineCount; ++index)
                if (nameInstance[windowInstance + index] != 0)
                {
                    alpha = (byte)(optionsToken >> 24 & 0xFF);
                    red = (byte)(optionsToken >> 16 & 0xFF);
                    green = (byte)(optionsToken >> 8 & 0xFF);
                    blue = (byte)(optionsToken & 0xFF);
                    if (nameInstance[windowInstance + index] < 255)
                    {
                        // Each channel uses the same (x*mask + 255) >> 8 rule: red 200 with mask
                        // 128 becomes 100. A channel scaled to 0 still takes the first branch
                        // below, so the unguarded divisions stay nonzero.
                        red = (byte)(red * nameInstance[windowInstance + index] + 255 >> 8);
                        green = (byte)(green * nameInstance[windowInstance + index] + 255 >> 8);
                        blue = (byte)(blue * nameInstance[windowInstance + index] + 255 >> 8);
                        alpha = (byte)(alpha * nameInstance[windowInstance + index] + 255 >> 8);
                    }

                    if (alpha != 0)
                    {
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
                        // Same unclamped formula as the per-pixel 3-byte overload. With srcA at
                        // 255, num1 is 0 and the red*num1 terms drop out.
                        srcR = (byte)((num6 + num3 <= num9
                                          ? red * num1 + srcR * num2
                                          : alpha * (num6 + num3 - num9) / red + red * num1 + srcR * num2 + 255) >> 8);
                        srcG = (byte)((num7 + num4 <= num9
                                          ? green * num1 + srcG * num2
                                          : alpha * (num7 + num4 - num9) / green + green * num1 + srcG * num2 + 255) >> 8);
                        srcB = (byte)((num8 + num5 <= num9
                                          ? blue * num1 + srcB * num2
                                          : alpha * (num8 + num5 - num9) / blue + blue * num1 + srcB * num2 + 255) >> 8);
                        nextValues[messageSet + 3 * index] = srcR;
                        nextValues[messageSet + 3 * index + 1] = srcG;
                        nextValues[messageSet + 3 * index + 2] = srcB;
                    }
                }
        }

        /// <summary>
        /// Single-channel opaque destination of one byte per pixel, with a source of 2 bytes per
        /// pixel, value then alpha.
        /// </summary>
        internal override void ResolveXmlFile(byte[] nextValues, int messageSet, int lineCount, byte[] optionsToken,
            int nameInstance, byte[] windowInstance, int parentName)
        {
            var srcA = byte.MaxValue;
            byte srcR, alpha, red;
            for (var index = 0; index < lineCount; ++index)
                if (windowInstance[parentName + index] != 0)
                {
                    red = optionsToken[nameInstance + 2 * index];
                    alpha = optionsToken[nameInstance + 2 * index + 1];
                    if (windowInstance[parentName + index] < 255)
                        alpha = (byte)(alpha * windowInstance[parentName + index] + 255 >> 8);
                    if (alpha != 0)
                    {
                        srcR = nextValues[messageSet + index];
                        var num1 = (byte)(byte.MaxValue - srcA);
                        var num2 = (byte)(byte.MaxValue - alpha);
                        var num3 = srcR * alpha;
                        var num4 = red * srcA;
                        var num5 = alpha * srcA;
                        // No zero guard is needed: with srcA 255, red 0 gives num4 0, and
                        // srcR*alpha <= alpha*255 holds, so the first branch avoids the division.
                        srcR = (byte)((num4 + num3 <= num5
                                          ? red * num1 + srcR * num2
                                          : alpha * (num4 + num3 - num5) / red + red * num1 + srcR * num2 + 255) >> 8);
                        nextValues[messageSet + index] = srcR;
                    }
                }
        }

        /// <summary>
        /// Solid single-channel form. num1 is the value from bits 0-7, unpacked once. red holds the
        /// alpha from bits 8-15 and is re-read per pixel because the mask scales it.
        /// </summary>
        internal override void ResolveXmlFile(byte[] nextValues, int messageSet, int lineCount, int optionsToken,
            byte[] nameInstance, int windowInstance)
        {
            var srcA = byte.MaxValue;
            byte srcR;
            byte red;
            var num1 = (byte)(optionsToken & 0xFF);
            for (var index = 0; index < lineCount; ++index)
                if (nameInstance[windowInstance + index] != 0)
                {
                    red = (byte)(optionsToken >> 8 & 0xFF);
                    if (nameInstance[windowInstance + index] < 255)
                        red = (byte)(red * nameInstance[windowInstance + index] + 255 >> 8);
                    if (red != 0)
                    {
                        srcR = nextValues[messageSet + index];
                        var num2 = (byte)(byte.MaxValue - srcA);
                        var num3 = (byte)(byte.MaxValue - red);
                        var num4 = srcR * red;
                        var num5 = num1 * srcA;
                        var num6 = red * srcA;
                        // num1 is the divisor here. If it is 0, num5 is 0 and srcR*red <= red*255,
                        // so the first branch is taken.
                        srcR = (byte)((num5 + num4 <= num6
                                          ? num1 * num2 + srcR * num3
                                          : red * (num5 + num4 - num6) / num1 + num1 * num2 + srcR * num3 + 255) >> 8);
                        nextValues[messageSet + index] = srcR;
                    }
                }
        }

        /// <summary>
        /// Blends 2-byte value/alpha sources into a destination that also holds 2 bytes per pixel,
        /// value then alpha. Both bytes of each touched pixel are updated.
        /// </summary>
        internal override void IncreaseConfig(byte[] nextValues, int messageSet, int lineCount, byte[] optionsToken,
            int nameInstance, byte[] windowInstance, int parentName)
        {
            byte srcA, srcR, red, alpha;
            for (var index = 0; index < lineCount; ++index)
                if (windowInstance[parentName + index] != 0)
                {
                    red = optionsToken[nameInstance + 2 * index];
                    alpha = optionsToken[nameInstance + 2 * index + 1];
                    if (windowInstance[parentName + index] < 255)
                        alpha = (byte)(alpha * windowInstance[parentName + index] + 255 >> 8);
                    if (alpha != 0)
                    {
                        // The destination alpha comes from the buffer here rather than being fixed
                        // at 255, so srcA can be anywhere in 0-255.
                        srcR = nextValues[messageSet + 2 * index];
                        srcA = nextValues[messageSet + 2 * index + 1];
                        var num1 = (byte)(byte.MaxValue - srcA);
                        var num2 = (byte)(byte.MaxValue - alpha);
                        var num3 = srcR * alpha;
                        var num4 = red * srcA;
                        var num5 = alpha * srcA;
                        // The red == 0 guard is needed here. With srcA 0, num5 is 0 and any
                        // positive srcR*alpha exceeds it, which would otherwise divide by red. Min
                        // keeps the shifted result within a byte.
                        srcR = (byte)((red == 0 || num4 + num3 <= num5
                                          ? red * num1 + srcR * num2
                                          : System.Math.Min(alpha * (num4 + num3 - num5) / red + red * num1 + srcR * num2 + 255, 0xffff)) >> 8);
                        // Union alpha: alpha 255 over any srcA gives 255 + srcA - ((255*srcA +
                        // 255) >> 8) = 255.
                        srcA = (byte)(alpha + srcA - ((alpha * srcA + 255) >> 8));
                        nextValues[messageSet + 2 * index] = srcR;
                        nextValues[messageSet + 2 * index + 1] = srcA;
                    }
                }
        }

        /// <summary>
        /// Solid form for 2-byte value/alpha pixels. The low byte of optionsToken is the value and
        /// bits 8-15 the alpha; bits 16-31 are not read.
        /// </summary>
        internal override void IncreaseConfig(byte[] nextValues, int messageSet, int lineCount, int optionsToken,
            byte[] nameInstance, int windowInstance)
        {
            var srcA = byte.MaxValue;
            byte srcR;
            byte red;
            // num1 is the incoming value, unpacked once because the mask only scales the alpha.
            var num1 = (byte)(optionsToken & 0xFF);
            for (var index = 0; index < lineCount; ++index)
                if (nameInstance[windowInstance + index] != 0)
                {
                    // red holds the incoming alpha, re-read per pixel because the mask scaling
                    // overwrites it.
                    red = (byte)(optionsToken >> 8 & 0xFF);
                    if (nameInstance[windowInstance + index] < 255)
                        red = (byte)(red * nameInstance[windowInstance + index] + 255 >> 8);
                    if (red != 0)
                    {
                        srcR = nextValues[messageSet + 2 * index];
                        // srcA is replaced by the stored destination alpha for each pixel before
                        // any use.
                        srcA = nextValues[messageSet + 2 * index + 1];
                        var num2 = (byte)(byte.MaxValue - srcA);
                        var num3 = (byte)(byte.MaxValue - red);
                        var num4 = srcR * red;
                        var num5 = num1 * srcA;
                        var num6 = red * srcA;
                        // num1 == 0 short-circuits ahead of the division by num1. As in the
                        // per-pixel form, Min caps the sum at 0xffff.
                        srcR = (byte)((num1 == 0 || num5 + num4 <= num6
                                          ? num1 * num2 + srcR * num3
                                          : System.Math.Min(red * (num5 + num4 - num6) / num1 + num1 * num2 + srcR * num3 + 255, 0xffff)) >> 8);
                        // The union alpha uses red as the incoming alpha; for red 128 and srcA 128
                        // the result is 192.
                        srcA = (byte)(red + srcA - ((red * srcA + 255) >> 8));
                        nextValues[messageSet + 2 * index] = srcR;
                        nextValues[messageSet + 2 * index + 1] = srcA;
                    }
                }
        }
    }
}
