/*
 * Blends source pixels into a destination buffer in place, through a per-pixel byte coverage mask,
 * using source-over compositing. TeltanexSettings declares five operations, each with two
 * overloads: one reads a source array at its own offset, the other spreads one packed color across
 * the run. DiskInfo overrides all ten for packed ARGB ints, 4-byte color-plus-alpha, 2-byte
 * value-plus-alpha, 1-byte value and 3-byte color layouts. Arguments come in a fixed order:
 * destination, destination offset, pixel count, then the source and the mask with their offsets. A
 * zero mask byte or zero source alpha leaves a pixel untouched. EditorProvider separately holds a
 * blend mode.
 */
using System;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Pairs a RegistryService with a PdfBlendMode; the parameterless constructor sets only the
    /// blend mode, so handlerInstance stays null until assigned.
    /// </summary>
    internal class EditorProvider
    {
        internal string keywordsSet;
        internal RegistryService handlerInstance;
        internal MivaFen.Graphics.PdfBlendMode wrapperCollection;

        internal EditorProvider()
        {
            this.wrapperCollection = MivaFen.Graphics.PdfBlendMode.Normal;
        }

        /// <summary>
        /// Builds a new RegistryService from the other instance's handlerInstance and copies its
        /// blend mode; the string field keywordsSet is not carried over and starts null.
        /// </summary>
        internal EditorProvider(EditorProvider keywordsSet)
        {
            this.handlerInstance = new RegistryService(keywordsSet.handlerInstance);
            this.wrapperCollection = keywordsSet.wrapperCollection;
        }
    }

    /// <summary>
    /// Supplies every compositing overload from TeltanexSettings, so none of them throws on this
    /// type. Each loop handles wrapperCollection pixels starting at the given offsets, and the
    /// caller must make sure every indexed element, including the per-pixel stride, lies inside its
    /// array.
    /// </summary>
    internal class DiskInfo : TeltanexSettings
    {
        /// <summary>
        /// Source and destination are packed ints with alpha in bits 24 to 31, then red, green and
        /// blue; offsets count whole pixels, not bytes.
        /// </summary>
        internal override void SaveAddin(int[] keywordsSet, int handlerInstance, int wrapperCollection, int[] pathInitialized, int sessionLength, byte[] messageList, int nextAddress)
        {
            byte a, b, c, d;
            byte sA, sR, sG, sB;

            double alpha;
            double temp;

            for (int i = 0; i < wrapperCollection; i++)
            {
                // Scales source alpha by the mask with (x + 255) >> 8 as a cheap division by 255,
                // since + binds tighter than >>. Source alpha 255 with mask 128 gives (32640 +
                // 255) >> 8 = 128; mask 0 gives 255 >> 8 = 0; both at 255 give 255.
                sA = (byte)(((pathInitialized[sessionLength + i] >> 24) & 0xFF) * messageList[nextAddress + i] + 255 >> 8);

                if (sA != 0)
                {
                    // An effective alpha of 255 needs both source alpha and mask at 255, so the
                    // source int, already opaque, replaces the destination as is.
                    if (sA == 0xFF)
                    {
                        keywordsSet[handlerInstance + i] = pathInitialized[sessionLength + i];
                    }
                    else
                    {
                        sR = (byte)((pathInitialized[sessionLength + i] >> 16) & 0xFF);
                        sG = (byte)((pathInitialized[sessionLength + i] >> 8) & 0xFF);
                        sB = (byte)((pathInitialized[sessionLength + i]) & 0xFF);

                        a = (byte)((keywordsSet[handlerInstance + i] >> 24) & 0xFF);
                        b = (byte)((keywordsSet[handlerInstance + i] >> 16) & 0xFF);
                        c = (byte)((keywordsSet[handlerInstance + i] >> 8) & 0xFF);
                        d = (byte)(keywordsSet[handlerInstance + i] & 0xFF);

                        alpha = sA / 255.0;

                        // An opaque destination keeps alpha 255 and the plain weight; otherwise
                        // the new alpha is the union da + sa - da*sa. Destination alpha 128
                        // (0.502) with source weight 0.5 gives 0.751, stored as 191.
                        if (a != 255)
                        {
                            temp = a / 255.0;
                            temp = temp + alpha - (temp * alpha);
                            a = (byte)(temp * 255);

                            // Rescales the source weight by the new alpha, so a fully clear
                            // destination (temp equal to alpha) takes the source color exactly;
                            // with the numbers above the weight becomes about 0.666.
                            alpha /= temp;
                        }

                        temp = 1 - alpha;

                        // Linear mix of each channel; the double result stays within 0 to 255 and
                        // the byte cast truncates rather than rounds.
                        d = (byte)((d * temp) + (sB * alpha));
                        c = (byte)((c * temp) + (sG * alpha));
                        b = (byte)((b * temp) + (sR * alpha));

                        // Channels sit in disjoint bits, so adding the shifted parts equals OR-ing
                        // them; an alpha of 128 or more sets the sign bit and makes the int
                        // negative without changing its bytes.
                        keywordsSet[handlerInstance + i] = (a << 24) + (b << 16) + (c << 8) + d;
                    }
                }
            }
        }

        /// <summary>
        /// Fills the run with one packed ARGB color; its four channels are split out once before
        /// the loop, and only the mask varies per pixel.
        /// </summary>
        internal override void SaveAddin(int[] keywordsSet, int handlerInstance, int wrapperCollection, int pathInitialized, byte[] sessionLength, int messageList)
        {
            byte dA, dR, dG, dB;
            byte sA = (byte)((pathInitialized >> 24) & 0xFF), sR = (byte)((pathInitialized >> 16) & 0xFF), sG = (byte)((pathInitialized >> 8) & 0xFF), sB = (byte)((pathInitialized) & 0xFF);

            byte resultA;

            double alpha;
            double temp;

            for (int i = 0; i < wrapperCollection; i++)
            {
                // Same (x + 255) >> 8 scaling as the per-pixel overload, using the color's fixed
                // alpha.
                resultA = (byte)(sA * sessionLength[messageList + i] + 255 >> 8);

                if (resultA != 0)
                {
                    if (resultA == 0xFF)
                    {
                        // Reached only when the color's alpha and the mask byte are both 255, so
                        // the opaque color is stored directly.
                        keywordsSet[handlerInstance + i] = pathInitialized;
                    }
                    else
                    {
                        dA = (byte)((keywordsSet[handlerInstance + i] >> 24) & 0xFF);
                        dR = (byte)((keywordsSet[handlerInstance + i] >> 16) & 0xFF);
                        dG = (byte)((keywordsSet[handlerInstance + i] >> 8) & 0xFF);
                        dB = (byte)(keywordsSet[handlerInstance + i] & 0xFF);

                        alpha = resultA / 255.0;

                        if (dA != 255)
                        {
                            temp = dA / 255.0;
                            temp = temp + alpha - (temp * alpha);
                            dA = (byte)(temp * 255);

                            alpha /= temp;
                        }

                        temp = 1 - alpha;

                        dB = (byte)((dB * temp) + (sB * alpha));
                        dG = (byte)((dG * temp) + (sG * alpha));
                        dR = (byte)((dR * temp) + (sR * alpha));

                        keywordsSet[handlerInstance + i] = (dA << 24) + (dR << 16) + (dG << 8) + dB;
                    }
                }
            }
        }

        /// <summary>
        /// Byte buffers with four bytes per pixel, alpha at byte 3 and color channels at 0, 1 and
        /// 2; offsets are in bytes, while i counts pixels and is multiplied by 4.
        /// </summary>
        internal override void SaveAddin(byte[] keywordsSet, int handlerInstance, int wrapperCollection, byte[] pathInitialized, int sessionLength, byte[] messageList, int nextAddress)
        {
            byte a, b, c, d, sA, sR, sG, sB;

            double alpha;
            double temp;

            for (int i = 0; i < wrapperCollection; i++)
            {
                // Checking the mask first skips reading the source for uncovered pixels.
                if (messageList[nextAddress + i] != 0)
                {
                    sA = (byte)(pathInitialized[sessionLength + i * 4 + 3]);

                    if (sA != 0)
                    {
                        sR = (byte)(pathInitialized[sessionLength + i * 4]);
                        sG = (byte)(pathInitialized[sessionLength + i * 4 + 1]);
                        sB = (byte)(pathInitialized[sessionLength + i * 4 + 2]);

                        b = (byte)(keywordsSet[handlerInstance + i * 4]);
                        c = (byte)(keywordsSet[handlerInstance + i * 4 + 1]);
                        d = (byte)(keywordsSet[handlerInstance + i * 4 + 2]);
                        a = (byte)(keywordsSet[handlerInstance + i * 4 + 3]);

                        // Divides the product exactly by 65025 rather than shifting, giving a
                        // weight from 0 to 1; mask 128 with source alpha 255 gives about 0.502.
                        // There is no opaque shortcut here, but an opaque destination with weight
                        // 1.0 still ends up with the source color.
                        alpha = ((messageList[nextAddress + i] * sA) / 255.0) / 255;

                        if (a != 255)
                        {
                            temp = a / 255.0;
                            temp = temp + alpha - (temp * alpha);
                            a = (byte)(temp * 255);

                            alpha /= temp;
                        }

                        temp = 1 - alpha;

                        d = (byte)((d * temp) + (sB * alpha));
                        c = (byte)((c * temp) + (sG * alpha));
                        b = (byte)((b * temp) + (sR * alpha));

                        // Each channel goes back to the byte it came from, so the layout of the
                        // buffer is preserved.
                        keywordsSet[handlerInstance + i * 4] = b;
                        keywordsSet[handlerInstance + i * 4 + 1] = c;
                        keywordsSet[handlerInstance + i * 4 + 2] = d;
                        keywordsSet[handlerInstance + i * 4 + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Packed ARGB color into a 4-byte buffer; red, green and blue are extracted once, and the
        /// alpha is read again on each pixel.
        /// </summary>
        internal override void SaveAddin(byte[] keywordsSet, int handlerInstance, int wrapperCollection, int pathInitialized, byte[] sessionLength, int messageList)
        {
            byte a, b, c, d, resultA;
            byte sR = (byte)((pathInitialized >> 16) & 0xFF), sG = (byte)((pathInitialized >> 8) & 0xFF), sB = (byte)(pathInitialized & 0xFF);

            double alpha;
            double temp;

            for (int i = 0; i < wrapperCollection; i++)
            {
                if (sessionLength[messageList + i] != 0)
                {
                    resultA = (byte)((pathInitialized >> 24) & 0xFF);

                    if (resultA != 0)
                    {
                        // Shift scaling as above; only a full-alpha color under a full mask
                        // reaches 255.
                        resultA = (byte)(resultA * sessionLength[messageList + i] + 255 >> 8);

                        if (resultA == 0xFF)
                        {
                            keywordsSet[handlerInstance + i * 4] = sR;
                            keywordsSet[handlerInstance + i * 4 + 1] = sG;
                            keywordsSet[handlerInstance + i * 4 + 2] = sB;
                            // resultA is 255 here, so the pixel becomes the opaque color and the
                            // blending step is skipped.
                            keywordsSet[handlerInstance + i * 4 + 3] = resultA;
                        }
                        else
                        {
                            b = (byte)(keywordsSet[handlerInstance + i * 4]);
                            c = (byte)(keywordsSet[handlerInstance + i * 4 + 1]);
                            d = (byte)(keywordsSet[handlerInstance + i * 4 + 2]);
                            a = (byte)(keywordsSet[handlerInstance + i * 4 + 3]);

                            alpha = resultA / 255.0;

                            if (a != 255)
                            {
                                temp = a / 255.0;
                                temp = temp + alpha - (temp * alpha);
                                a = (byte)(temp * 255);

                                alpha /= temp;
                            }

                            temp = 1 - alpha;

                            d = (byte)((d * temp) + (sB * alpha));
                            c = (byte)((c * temp) + (sG * alpha));
                            b = (byte)((b * temp) + (sR * alpha));

                            keywordsSet[handlerInstance + i * 4] = b;
                            keywordsSet[handlerInstance + i * 4 + 1] = c;
                            keywordsSet[handlerInstance + i * 4 + 2] = d;
                            keywordsSet[handlerInstance + i * 4 + 3] = a;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Destination holds one byte per pixel and no alpha, while the source holds two-byte pairs
        /// of value then alpha, so its index steps by 2.
        /// </summary>
        internal override void JoinDeployment(byte[] keywordsSet, int handlerInstance, int wrapperCollection, byte[] pathInitialized, int sessionLength, byte[] messageList, int nextAddress)
        {
            byte a, sA, sC;

            double alphaMask;
            double unionMask;

            for (int i = 0; i < wrapperCollection; i++)
            {
                if (messageList[nextAddress + i] != 0)
                {
                    sA = (byte)(pathInitialized[sessionLength + i * 2 + 1]);

                    if (sA != 0)
                    {
                        sC = (byte)(pathInitialized[sessionLength + i * 2]);
                        a = (byte)(keywordsSet[handlerInstance + i]);

                        // Weight is mask times source alpha over 65025; there is no destination
                        // alpha to merge, so this is a plain linear mix.
                        alphaMask = (messageList[nextAddress + i] * sA) / 255.0 / 255;

                        unionMask = 1 - alphaMask;

                        // Destination 100, source 200 and weight 0.5 give 100*0.5 + 200*0.5 = 150.
                        a = (byte)((a * unionMask) + (sC * alphaMask));

                        keywordsSet[handlerInstance + i] = a;
                    }
                }
            }
        }

        /// <summary>
        /// The packed color keeps its value in the low byte and its alpha in the next byte; higher
        /// bits are ignored.
        /// </summary>
        internal override void JoinDeployment(byte[] keywordsSet, int handlerInstance, int wrapperCollection, int pathInitialized, byte[] sessionLength, int messageList)
        {
            byte a;

            byte sA = (byte)((pathInitialized >> 8) & 0xFF);
            byte sC = (byte)(pathInitialized & 0xFF);

            double alphaMask;
            double unionMask;

            for (int i = 0; i < wrapperCollection; i++)
            {
                // The constant alpha is tested on every pixel; when it is zero the loop still runs
                // but writes nothing.
                if (sessionLength[messageList + i] != 0 && sA != 0)
                {
                    a = (byte)(keywordsSet[handlerInstance + i]);

                    alphaMask = (sessionLength[messageList + i] * sA) / 255.0 / 255;

                    unionMask = 1 - alphaMask;

                    a = (byte)((a * unionMask) + (sC * alphaMask));

                    keywordsSet[handlerInstance + i] = a;
                }
            }
        }

        /// <summary>
        /// Destination and source both use two-byte pairs of value then alpha, and the destination
        /// alpha is merged with the same union and rescaling as the 4-byte overloads.
        /// </summary>
        internal override void OrderPane(byte[] keywordsSet, int handlerInstance, int wrapperCollection, byte[] pathInitialized, int sessionLength, byte[] messageList, int nextAddress)
        {
            byte a, b, sA, sC;

            double mask;
            double temp;
            double invMask;

            for (int i = 0; i < wrapperCollection; i++)
            {
                if (messageList[nextAddress + i] != 0)
                {
                    sA = (byte)(pathInitialized[sessionLength + i * 2 + 1]);

                    if (sA != 0)
                    {
                        sC = (byte)(pathInitialized[sessionLength + i * 2]);
                        b = (byte)(keywordsSet[handlerInstance + i * 2]);
                        a = (byte)(keywordsSet[handlerInstance + i * 2 + 1]);

                        mask = (messageList[nextAddress + i] * sA) / 255.0 / 255;

                        // An opaque destination keeps 255; otherwise alpha grows by the union rule
                        // and the weight is divided by it, so a clear destination takes the source
                        // value exactly.
                        if (a != 255)
                        {
                            temp = a / 255.0;
                            temp = temp + mask - temp * mask;
                            a = (byte)(temp * 255);

                            mask /= temp;
                        }

                        invMask = 1 - mask;

                        b = (byte)((b * invMask) + (sC * mask));

                        keywordsSet[handlerInstance + i * 2] = b;
                        keywordsSet[handlerInstance + i * 2 + 1] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Constant two-byte color (value in the low byte, alpha in the next) composited into
        /// value-then-alpha pairs under the mask.
        /// </summary>
        internal override void OrderPane(byte[] keywordsSet, int handlerInstance, int wrapperCollection, int pathInitialized, byte[] sessionLength, int messageList)
        {
            byte a, b;
            byte sA = (byte)((pathInitialized >> 8) & 0xFF);
            byte sC = (byte)(pathInitialized & 0xFF);

            double mask;
            double temp;
            double invMask;

            for (int i = 0; i < wrapperCollection; i++)
            {
                if (sessionLength[messageList + i] != 0 && sA != 0)
                {
                    b = (byte)(keywordsSet[handlerInstance + i * 2]);
                    a = (byte)(keywordsSet[handlerInstance + i * 2 + 1]);

                    mask = (sessionLength[messageList + i] * sA) / 255.0 / 255;

                    if (a != 255)
                    {
                        temp = a / 255.0;
                        temp = temp + mask - temp * mask;
                        a = (byte)(temp * 255);

                        mask /= temp;
                    }

                    invMask = 1 - mask;

                    b = (byte)((b * invMask) + (sC * mask));

                    keywordsSet[handlerInstance + i * 2] = b;
                    keywordsSet[handlerInstance + i * 2 + 1] = a;
                }
            }
        }

        /// <summary>
        /// Destination has three bytes per pixel and no alpha, source has four with alpha at byte
        /// 3; the differing strides, i*3 and i*4, must stay matched to those layouts.
        /// </summary>
        internal override void CloseConfig(byte[] keywordsSet, int handlerInstance, int wrapperCollection, byte[] pathInitialized, int sessionLength, byte[] messageList, int nextAddress)
        {
            byte a, b, c, sA, sR, sG, sB;

            double mask;
            double invMask;

            for (int i = 0; i < wrapperCollection; i++)
            {
                if (messageList[nextAddress + i] != 0)
                {
                    sA = pathInitialized[sessionLength + i * 4 + 3];

                    if (sA != 0)
                    {
                        sR = (byte)(pathInitialized[sessionLength + i * 4]);
                        sG = (byte)(pathInitialized[sessionLength + i * 4 + 1]);
                        sB = (byte)(pathInitialized[sessionLength + i * 4 + 2]);

                        a = (byte)(keywordsSet[handlerInstance + i * 3]);
                        b = (byte)(keywordsSet[handlerInstance + i * 3 + 1]);
                        c = (byte)(keywordsSet[handlerInstance + i * 3 + 2]);

                        // Exact weight, mask times source alpha over 65025; without destination
                        // alpha each channel is a straight mix and nothing extra is written.
                        mask = (messageList[nextAddress + i] * sA) / 255.0 / 255;

                        invMask = 1 - mask;

                        c = (byte)((c * invMask) + (sB * mask));
                        b = (byte)((b * invMask) + (sG * mask));
                        a = (byte)((a * invMask) + (sR * mask));

                        keywordsSet[handlerInstance + i * 3] = a;
                        keywordsSet[handlerInstance + i * 3 + 1] = b;
                        keywordsSet[handlerInstance + i * 3 + 2] = c;
                    }
                }
            }
        }

        /// <summary>
        /// Constant ARGB color into a 3-byte buffer; the alpha byte only scales the mask, and red,
        /// green and blue go to bytes 0, 1 and 2.
        /// </summary>
        internal override void CloseConfig(byte[] keywordsSet, int handlerInstance, int wrapperCollection, int pathInitialized, byte[] sessionLength, int messageList)
        {
            byte a, b, c;

            byte alpha = (byte)((pathInitialized >> 24) & 0xFF);
            byte red = (byte)((pathInitialized >> 16) & 0xFF);
            byte green = (byte)((pathInitialized >> 8) & 0xFF);
            byte blue = (byte)(pathInitialized & 0xFF);

            double mask;
            double invMask;

            for (int i = 0; i < wrapperCollection; i++)
            {
                if (sessionLength[messageList + i] != 0 && alpha != 0)
                {
                    a = (byte)(keywordsSet[handlerInstance + i * 3]);
                    b = (byte)(keywordsSet[handlerInstance + i * 3 + 1]);
                    c = (byte)(keywordsSet[handlerInstance + i * 3 + 2]);

                    mask = (sessionLength[messageList + i] * alpha) / 255.0 / 255;

                    invMask = 1 - mask;

                    c = (byte)((c * invMask) + (blue * mask));
                    b = (byte)((b * invMask) + (green * mask));
                    a = (byte)((a * invMask) + (red * mask));

                    keywordsSet[handlerInstance + i * 3] = a;
                    keywordsSet[handlerInstance + i * 3 + 1] = b;
                    keywordsSet[handlerInstance + i * 3 + 2] = c;
                }
            }
        }
    }

    /// <summary>
    /// Base for the compositing routines; each overload either throws NotSupportedException or does
    /// nothing until a subclass overrides it, so a caller must pick an implementation that covers
    /// the layout it needs.
    /// </summary>
    internal class TeltanexSettings
    {

        /// <summary>
        /// Throws unless overridden, so an unsupported pixel layout fails at the call instead of
        /// silently leaving the buffer unchanged.
        /// </summary>
        internal virtual void SaveAddin(int[] keywordsSet, int handlerInstance, int wrapperCollection, int[] pathInitialized, int sessionLength, byte[] messageList, int nextAddress)
        {
            throw new System.NotSupportedException();
        }

        internal virtual void SaveAddin(int[] keywordsSet, int handlerInstance, int wrapperCollection, int pathInitialized, byte[] sessionLength, int messageList)
        {
            throw new System.NotSupportedException();
        }

        internal virtual void SaveAddin(byte[] keywordsSet, int handlerInstance, int wrapperCollection, byte[] pathInitialized, int sessionLength, byte[] messageList, int nextAddress)
        {
            throw new System.NotSupportedException();
        }

        internal virtual void SaveAddin(byte[] keywordsSet, int handlerInstance, int wrapperCollection, int pathInitialized, byte[] sessionLength, int messageList)
        {
            throw new System.NotSupportedException();
        }

        internal virtual void JoinDeployment(byte[] keywordsSet, int handlerInstance, int wrapperCollection, byte[] pathInitialized, int sessionLength, byte[] messageList, int nextAddress)
        {
            throw new System.NotSupportedException();
        }

        internal virtual void JoinDeployment(byte[] keywordsSet, int handlerInstance, int wrapperCollection, int pathInitialized, byte[] sessionLength, int messageList)
        {
            throw new System.NotSupportedException();
        }

        internal virtual void OrderPane(byte[] keywordsSet, int handlerInstance, int wrapperCollection, byte[] pathInitialized, int sessionLength, byte[] messageList, int nextAddress)
        {
            throw new System.NotSupportedException();
        }

        internal virtual void OrderPane(byte[] keywordsSet, int handlerInstance, int wrapperCollection, int pathInitialized, byte[] sessionLength, int messageList)
        {
            throw new System.NotSupportedException();
        }

        internal virtual void CloseConfig(byte[] keywordsSet, int handlerInstance, int wrapperCollection, byte[] pathInitialized, int sessionLength, byte[] messageList, int nextAddress)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Unlike the other nine, this overload has an empty body, so an instance that does not
        /// override it leaves the destination unchanged and raises no exception.
        /// </summary>
        internal virtual void CloseConfig(byte[] keywordsSet, int handlerInstance, int wrapperCollection, int pathInitialized, byte[] sessionLength, int messageList)
        {
        }
    }
}
