/*
 * Composites spans of pixels into a destination in place with a difference-style blend. Each
 * channel becomes Sc + Dc − 2·min(Sc·Da, Dc·Sa)/255, and alpha becomes Sa + Da − Sa·Da/255.
 * Coverage scales all four source bytes together, and no channel is multiplied by alpha before
 * blending. Four overloads cover packed 32-bit pixels and 4-byte pixels, each with a per-pixel
 * source array or a single packed color; the class keeps no state, so calls need no order.
 */
using System;

using MivaFen.Wpf;

namespace SeldaZo
{
    /// <summary>
    /// Every overload skips pixels whose coverage byte is zero or whose scaled source alpha is
    /// zero, leaving them untouched.
    /// </summary>
    internal class OutlineStream : BuilderService
    {
        public OutlineStream()
        {

        }

        /// <summary>
        /// Source pixel i is optionsToken[nameInstance + i], destination pixel i is
        /// nextValues[messageSet + i] and coverage is windowInstance[parentName + i], all as packed
        /// ints with alpha in bits 24–31.
        /// </summary>
        internal override void ConnectCommand(int[] nextValues, int messageSet, int lineCount, int[] optionsToken, int nameInstance, byte[] windowInstance, int parentName)
        {
            {
                byte next, next3;
                byte value2, value4, value3, value1;

                for (int i = 0; i < lineCount; i++)
                {
                    if (windowInstance[parentName + i] != 0)
                    {
                        value2 = (byte)((optionsToken[nameInstance + i] >> 24) & 0xff);
                        value4 = (byte)((optionsToken[nameInstance + i] >> 16) & 0xff);
                        value3 = (byte)((optionsToken[nameInstance + i] >> 8) & 0xff);
                        value1 = (byte)((optionsToken[nameInstance + i] >> 0) & 0xff);

                        // Partial coverage scales the color bytes as well as alpha, keeping them
                        // in proportion, e.g. 200 at coverage 128 gives (25600 + 255) >> 8 = 100.
                        if (windowInstance[parentName + i] < 255)
                        {
                            value4 = (byte)((value4 * windowInstance[parentName + i] + 255) >> 8);
                            value3 = (byte)((value3 * windowInstance[parentName + i] + 255) >> 8);
                            value1 = (byte)((value1 * windowInstance[parentName + i] + 255) >> 8);
                            value2 = (byte)((value2 * windowInstance[parentName + i] + 255) >> 8);
                        }

                        if (value2 != 0)
                        {
                            // next is the destination alpha; next3, next2 and next4 are its
                            // channels from high byte to low.
                            next = (byte)((nextValues[messageSet + i] >> 24) & 0xff);
                            next3 = (byte)((nextValues[messageSet + i] >> 16) & 0xff);
                            var next2 = (byte)((nextValues[messageSet + i] >> 8) & 0xff);
                            var next4 = (byte)((nextValues[messageSet + i] >> 0) & 0xff);
                            // With both alphas 255, source 200 and destination 50: min(51000,
                            // 12750) = 12750, (25500 + 255) >> 8 = 100, and 200 + 50 − 100 = 150,
                            // the absolute difference.
                            next3 = (byte)((value4 + next3 - ((2 * Math.Min(value4 * next, next3 * value2) + 255) >> 8)));
                            next2 = (byte)((value3 + next2 - ((2 * Math.Min(value3 * next, next2 * value2) + 255) >> 8)));
                            next4 = (byte)((value1 + next4 - ((2 * Math.Min(value1 * next, next4 * value2) + 255) >> 8)));
                            // Alpha union, computed last because the channel lines read the old
                            // destination alpha next.
                            next = (byte)((value2 + next - ((value2 * next + 255) >> 8)));
                            // The shifted bytes do not overlap, so the sum equals an OR; an alpha
                            // of 128 or more gives a negative int with the intended bits.
                            nextValues[messageSet + i] = ((next << 24) + (next3 << 16) + (next2 << 8) + (next4 << 0));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Every pixel uses the single packed color optionsToken. All four bytes are unpacked
        /// inside the loop because coverage scaling overwrites them for each pixel.
        /// </summary>
        internal override void ConnectCommand(int[] nextValues, int messageSet, int lineCount, int optionsToken, byte[] nameInstance, int windowInstance)
        {
            {
                byte next, next3;
                byte value2, value4, value3, value1;
                for (int i = 0; i < lineCount; i++)
                {
                    if (nameInstance[windowInstance + i] != 0)
                    {
                        value2 = (byte)((optionsToken >> 24) & 0xff);
                        value4 = (byte)((optionsToken >> 16) & 0xff);
                        value3 = (byte)((optionsToken >> 8) & 0xff);
                        value1 = (byte)((optionsToken >> 0) & 0xff);
                        if (nameInstance[windowInstance + i] < 255)
                        {
                            value4 = (byte)((value4 * nameInstance[windowInstance + i] + 255) >> 8);
                            value3 = (byte)((value3 * nameInstance[windowInstance + i] + 255) >> 8);
                            value1 = (byte)((value1 * nameInstance[windowInstance + i] + 255) >> 8);
                            value2 = (byte)((value2 * nameInstance[windowInstance + i] + 255) >> 8);
                        }
                        if (value2 != 0)
                        {
                            next = (byte)((nextValues[messageSet + i] >> 24) & 0xff);
                            next3 = (byte)((nextValues[messageSet + i] >> 16) & 0xff);
                            var next2 = (byte)((nextValues[messageSet + i] >> 8) & 0xff);
                            var next4 = (byte)((nextValues[messageSet + i] >> 0) & 0xff);
                            // Same difference formula as the per-pixel overload, with next as
                            // destination alpha and value2 as source alpha.
                            next3 = (byte)((value4 + next3 - ((2 * Math.Min(value4 * next, next3 * value2) + 255) >> 8)));
                            next2 = (byte)((value3 + next2 - ((2 * Math.Min(value3 * next, next2 * value2) + 255) >> 8)));
                            next4 = (byte)((value1 + next4 - ((2 * Math.Min(value1 * next, next4 * value2) + 255) >> 8)));
                            next = (byte)((value2 + next - ((value2 * next + 255) >> 8)));
                            nextValues[messageSet + i] = ((next << 24) + (next3 << 16) + (next2 << 8) + (next4 << 0));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte pixels with channels at offsets 0–2 and alpha at offset 3. Pixel i starts 4*i
        /// past messageSet and nameInstance, while coverage is one byte at parentName + i.
        /// </summary>
        internal override void ConnectCommand(byte[] nextValues, int messageSet, int lineCount, byte[] optionsToken, int nameInstance, byte[] windowInstance, int parentName)
        {
            {
                byte next, next3;
                byte value2, value4, value3, value1;
                for (int i = 0; i < lineCount; i++)
                {
                    if (windowInstance[parentName + i] != 0)
                    {
                        value4 = optionsToken[nameInstance + 4 * i + 0];
                        value3 = optionsToken[nameInstance + 4 * i + 1];
                        value1 = optionsToken[nameInstance + 4 * i + 2];
                        value2 = optionsToken[nameInstance + 4 * i + 3];
                        if (windowInstance[parentName + i] < 255)
                        {
                            value4 = (byte)((value4 * windowInstance[parentName + i] + 255) >> 8);
                            value3 = (byte)((value3 * windowInstance[parentName + i] + 255) >> 8);
                            value1 = (byte)((value1 * windowInstance[parentName + i] + 255) >> 8);
                            value2 = (byte)((value2 * windowInstance[parentName + i] + 255) >> 8);
                        }
                        if (value2 != 0)
                        {
                            next = nextValues[messageSet + 4 * i + 0];
                            next3 = nextValues[messageSet + 4 * i + 1];
                            var next2 = nextValues[messageSet + 4 * i + 2];
                            var next4 = nextValues[messageSet + 4 * i + 3];
                            // In this layout next4 is the destination alpha and pairs with each
                            // source channel, while each destination channel pairs with the source
                            // alpha value2.
                            next = (byte)((value4 + next - ((2 * Math.Min(value4 * next4, next * value2) + 255) >> 8)));
                            next3 = (byte)((value3 + next3 - ((2 * Math.Min(value3 * next4, next3 * value2) + 255) >> 8)));
                            next2 = (byte)((value1 + next2 - ((2 * Math.Min(value1 * next4, next2 * value2) + 255) >> 8)));
                            // Alpha is updated after the channels, which still need its old value.
                            next4 = (byte)((value2 + next4 - ((value2 * next4 + 255) >> 8)));
                            nextValues[messageSet + 4 * i + 0] = next;
                            nextValues[messageSet + 4 * i + 1] = next3;
                            nextValues[messageSet + 4 * i + 2] = next2;
                            nextValues[messageSet + 4 * i + 3] = next4;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single-color 4-byte form. Bits 16–23, 8–15 and 0–7 of optionsToken blend into bytes 0, 1
        /// and 2, and bits 24–31 act as alpha for byte 3.
        /// </summary>
        internal override void ConnectCommand(byte[] nextValues, int messageSet, int lineCount, int optionsToken, byte[] nameInstance, int windowInstance)
        {
            {
                byte next, next3;
                byte value2, value4, value3, value1;
                for (int i = 0; i < lineCount; i++)
                {
                    if (nameInstance[windowInstance + i] != 0)
                    {
                        value2 = (byte)((optionsToken >> 24) & 0xff);
                        value4 = (byte)((optionsToken >> 16) & 0xff);
                        value3 = (byte)((optionsToken >> 8) & 0xff);
                        value1 = (byte)((optionsToken >> 0) & 0xff);
                        // Coverage below 255 scales all four unpacked bytes, which start from the
                        // packed color again on each pixel.
                        if (nameInstance[windowInstance + i] < 255)
                        {
                            value4 = (byte)((value4 * nameInstance[windowInstance + i] + 255) >> 8);
                            value3 = (byte)((value3 * nameInstance[windowInstance + i] + 255) >> 8);
                            value1 = (byte)((value1 * nameInstance[windowInstance + i] + 255) >> 8);
                            value2 = (byte)((value2 * nameInstance[windowInstance + i] + 255) >> 8);
                        }
                        if (value2 != 0)
                        {
                            next = nextValues[messageSet + 4 * i + 0];
                            next3 = nextValues[messageSet + 4 * i + 1];
                            var next2 = nextValues[messageSet + 4 * i + 2];
                            var next4 = nextValues[messageSet + 4 * i + 3];
                            // Same difference formula, with next4 as the destination alpha; it
                            // must stay unchanged until after the three channel lines.
                            next = (byte)((value4 + next - ((2 * Math.Min(value4 * next4, next * value2) + 255) >> 8)));
                            next3 = (byte)((value3 + next3 - ((2 * Math.Min(value3 * next4, next3 * value2) + 255) >> 8)));
                            next2 = (byte)((value1 + next2 - ((2 * Math.Min(value1 * next4, next2 * value2) + 255) >> 8)));
                            next4 = (byte)((value2 + next4 - ((value2 * next4 + 255) >> 8)));
                            nextValues[messageSet + 4 * i + 0] = next;
                            nextValues[messageSet + 4 * i + 1] = next3;
                            nextValues[messageSet + 4 * i + 2] = next2;
                            nextValues[messageSet + 4 * i + 3] = next4;
                        }
                    }
                }
            }
        }
    }
}
