/*
 * Composites a span of lineCount pixels into a destination buffer in place. A per-pixel coverage
 * byte weakens the source alpha, and each color channel then takes the larger of the two
 * alpha-weighted products plus each layer's uncovered remainder, which is the premultiplied form
 * of a lighten blend. The overloads differ mainly in pixel layout: packed 32-bit ints with alpha
 * in the top byte, 4-byte pixels with alpha last, 3-byte pixels with no alpha, 1-byte pixels, and
 * 2-byte value-plus-alpha pixels. Each layout has one form taking a source array and one taking a
 * single packed color. The class keeps no state, so calls are independent and need no order; every
 * product of two 0–255 values is divided by 255 through (x*y + 255) >> 8.
 */
using System;

using MivaFen.Wpf;

namespace SeldaZo
{
    /// <summary>
    /// Each overload overrides a BuilderService member and reads and writes the destination array
    /// in place. The offsets messageSet, nameInstance and parentName are added to the loop index,
    /// scaled by the pixel size for byte buffers, so a call can address any span inside a larger
    /// buffer. Each array must hold the whole span past its offset.
    /// </summary>
    internal class DeviceFactory : BuilderService
    {
        public DeviceFactory()
        {

        }

        //1
        internal override void ConnectCommand(int[] nextValues, int messageSet, int lineCount, int[] optionsToken, int nameInstance, byte[] windowInstance, int parentName)
        {
            {
                // Source pixel i is optionsToken[nameInstance + i], destination pixel i is
                // nextValues[messageSet + i] and its coverage is windowInstance[parentName + i].
                // The unpacked locals are bytes, but the arithmetic on them runs in int, so
                // products up to 255*255 cannot overflow before the shift.
                byte next1, next2, next3, next4, value2, value3, value4, next5, next6, next7, value1, value5, value6, value7;
                for (int i = 0; i < lineCount; i++)
                {
                    // Zero coverage leaves the destination pixel untouched, so a masked-out pixel
                    // costs only this test.
                    if (windowInstance[parentName + i] != 0)
                    {
                        // Bits 24–31 are alpha and the three lower bytes are color channels.
                        value1 = (byte)((optionsToken[nameInstance + i] >> 24) & 0xff);
                        value5 = (byte)((optionsToken[nameInstance + i] >> 16) & 0xff);
                        value6 = (byte)((optionsToken[nameInstance + i] >> 8) & 0xff);
                        value7 = (byte)((optionsToken[nameInstance + i] >> 0) & 0xff);
                        // Partial coverage scales the source alpha, e.g. alpha 200 at coverage 128
                        // gives (25600 + 255) >> 8 = 100. Full coverage skips the multiply, since
                        // (a*255 + 255) >> 8 returns a anyway.
                        if (windowInstance[parentName + i] < 255)
                        {
                            value1 = (byte)((value1 * windowInstance[parentName + i] + 255) >> 8);
                        }
                        // An effective alpha of zero would add nothing, so the destination is kept
                        // as is.
                        if (value1 != 0)
                        {
                            // Premultiply the source channels by the effective alpha, e.g. channel
                            // 200 at alpha 128 gives (25600 + 255) >> 8 = 100.
                            value2 = (byte)((value5 * value1 + 255) >> 8);
                            value3 = (byte)((value6 * value1 + 255) >> 8);
                            value4 = (byte)((value7 * value1 + 255) >> 8);
                            // Unpack the destination the same way; next5–next7 are its channels
                            // premultiplied by its own alpha next1.
                            next1 = (byte)((nextValues[messageSet + i] >> 24) & 0xff);
                            next2 = (byte)((nextValues[messageSet + i] >> 16) & 0xff);
                            next3 = (byte)((nextValues[messageSet + i] >> 8) & 0xff);
                            next4 = (byte)((nextValues[messageSet + i] >> 0) & 0xff);
                            next5 = (byte)((next2 * next1 + 255) >> 8);
                            next6 = (byte)((next3 * next1 + 255) >> 8);
                            next7 = (byte)((next4 * next1 + 255) >> 8);
                            const int ean1 = 255;
                            // v1 is 255 − Da and v2 is 255 − Sa, the parts of each layer that the
                            // other layer does not cover.
                            byte v1 = (byte)(ean1 - next1);
                            const int v10 = 255;
                            byte v2 = (byte)(v10 - value1);
                            // Per channel the result is (max(Sc·Da, Dc·Sa) + Sc·(255−Da) +
                            // Dc·(255−Sa) + 255) >> 8. With both alphas 255, source 200 and
                            // destination 100, this gives (51000 + 255) >> 8 = 200, the larger
                            // channel. With destination alpha 0 it reduces to the premultiplied
                            // source channel.
                            next2 = (byte)((Math.Max(value2 * next1, next5 * value1) + value2 * v1 + next5 * v2 + 255) >> 8);
                            next3 = (byte)((Math.Max(value3 * next1, next6 * value1) + value3 * v1 + next6 * v2 + 255) >> 8);
                            next4 = (byte)((Math.Max(value4 * next1, next7 * value1) + value4 * v1 + next7 * v2 + 255) >> 8);
                            // Result alpha is Sa + Da − Sa·Da/255, e.g. 128 and 128 give 256 − 64
                            // = 192, and 255 with anything stays 255. It is computed last because
                            // the channel lines above still read the old next1.
                            next1 = (byte)((value1 + next1 - ((value1 * next1 + 255) >> 8)));
                            // Repack with alpha on top. The shifted bytes do not overlap, so
                            // adding them equals OR-ing them, and an alpha of 128 or more gives a
                            // negative int with the intended bit pattern.
                            nextValues[messageSet + i] = ((next1 << 24) + (next2 << 16) + (next3 << 8) + (next4 << 0));
                        }
                    }
                }
            }
        }

        //2
        internal override void ConnectCommand(int[] nextValues, int messageSet, int lineCount, int optionsToken, byte[] nameInstance, int windowInstance)
        {
            // Same blend as the per-pixel int overload, but every pixel uses the single packed
            // color optionsToken, so its three color bytes are unpacked once before the loop.
            byte next1, next2, next3, next4, value1, next5, next6, next7;
            byte v2, v3, v4;
            v2 = (byte)((optionsToken >> 16) & 0xff);
            v3 = (byte)((optionsToken >> 8) & 0xff);
            v4 = (byte)((optionsToken >> 0) & 0xff);
            {
                byte value5, value6, value7;
                // nameInstance2 is 255 and serves as the full-coverage bound, the base of the
                // complements and the rounding term.
                var nameInstance2 = 255;
                for (int i = 0; i < lineCount; i++)
                {
                    if (nameInstance[windowInstance + i] != 0)
                    {
                        // Alpha is re-read for each pixel because the coverage scaling below
                        // overwrites value1 and must start again from the color's own alpha.
                        value1 = (byte)((optionsToken >> 24) & 0xff);
                        if (nameInstance[windowInstance + i] < nameInstance2)
                        {
                            value1 = (byte)((value1 * nameInstance[windowInstance + i] + 255) >> 8);
                        }
                        if (value1 != 0)
                        {
                            value5 = (byte)((v2 * value1 + 255) >> 8);
                            value6 = (byte)((v3 * value1 + 255) >> 8);
                            value7 = (byte)((v4 * value1 + 255) >> 8);
                            next1 = (byte)((nextValues[messageSet + i] >> 24) & 0xff);
                            next2 = (byte)((nextValues[messageSet + i] >> 16) & 0xff);
                            next3 = (byte)((nextValues[messageSet + i] >> 8) & 0xff);
                            next4 = (byte)((nextValues[messageSet + i] >> 0) & 0xff);
                            next5 = (byte)((next2 * next1 + 255) >> 8);
                            next6 = (byte)((next3 * next1 + 255) >> 8);
                            next7 = (byte)((next4 * next1 + 255) >> 8);
                            // v5 is 255 − Da and v6 is 255 − Sa.
                            byte v5 = (byte)(nameInstance2 - next1);
                            byte v6 = (byte)(nameInstance2 - value1);
                            // Same per-channel max-plus-remainders formula as the per-pixel int
                            // overload, with nameInstance2 as the rounding term.
                            next2 = (byte)((Math.Max(value5 * next1, next5 * value1) + value5 * v5 + next5 * v6 + nameInstance2) >> 8);
                            next3 = (byte)((Math.Max(value6 * next1, next6 * value1) + value6 * v5 + next6 * v6 + nameInstance2) >> 8);
                            next4 = (byte)((Math.Max(value7 * next1, next7 * value1) + value7 * v5 + next7 * v6 + nameInstance2) >> 8);
                            // The alpha union is computed after the channels, which still need the
                            // old destination alpha.
                            next1 = (byte)((value1 + next1 - ((value1 * next1 + 255) >> 8)));
                            // The alpha goes back into the top byte and the channels into the
                            // lower three in their original order.
                            nextValues[messageSet + i] = ((next1 << 24) + (next2 << 16) + (next3 << 8) + (next4 << 0));
                        }
                    }
                }
            }
        }

        //3
        internal override void ConnectCommand(byte[] nextValues, int messageSet, int lineCount, byte[] optionsToken, int nameInstance, byte[] windowInstance, int parentName)
        {
            {
                // Each pixel is four bytes, with three channels at offsets 0–2 and alpha at offset
                // 3. messageSet and nameInstance are byte offsets and pixel i starts 4*i past
                // them, while the coverage mask stays at one byte per pixel.
                byte next1, next2, next3, next4, value5, value6, value7, value1, value2, value3, value4;
                byte next5, next6, next7;
                for (int i = 0; i < lineCount; i++)
                {
                    if (windowInstance[parentName + i] != 0)
                    {
                        value5 = optionsToken[nameInstance + 4 * i + 0];
                        value6 = optionsToken[nameInstance + 4 * i + 1];
                        value7 = optionsToken[nameInstance + 4 * i + 2];
                        value1 = optionsToken[nameInstance + 4 * i + 3];
                        // Coverage below 255 scales only the source alpha, taken from byte 3.
                        if (windowInstance[parentName + i] < 255)
                        {
                            value1 = (byte)((value1 * windowInstance[parentName + i] + 255) >> 8);
                        }
                        if (value1 != 0)
                        {
                            // Premultiply the three source channels by the effective alpha.
                            value2 = (byte)((value5 * value1 + 255) >> 8);
                            value3 = (byte)((value6 * value1 + 255) >> 8);
                            value4 = (byte)((value7 * value1 + 255) >> 8);
                            // Destination alpha comes from byte 3 and is read last, then used to
                            // premultiply the destination channels.
                            next2 = nextValues[messageSet + 4 * i + 0];
                            next3 = nextValues[messageSet + 4 * i + 1];
                            next4 = nextValues[messageSet + 4 * i + 2];
                            next1 = nextValues[messageSet + 4 * i + 3];
                            next5 = (byte)((next2 * next1 + 255) >> 8);
                            next6 = (byte)((next3 * next1 + 255) >> 8);
                            next7 = (byte)((next4 * next1 + 255) >> 8);
                            const int ean3 = 255;
                            // v7 is 255 − Da and v8 is 255 − Sa.
                            byte v7 = (byte)(ean3 - next1);
                            const int v16 = 255;
                            byte v8 = (byte)(v16 - value1);
                            // Per channel: (max(Sc·Da, Dc·Sa) + Sc·(255−Da) + Dc·(255−Sa) + 255)
                            // >> 8, as in the packed overloads.
                            next2 = (byte)((Math.Max(value2 * next1, next5 * value1) + value2 * v7 + next5 * v8 + 255) >> 8);
                            next3 = (byte)((Math.Max(value3 * next1, next6 * value1) + value3 * v7 + next6 * v8 + 255) >> 8);
                            next4 = (byte)((Math.Max(value4 * next1, next7 * value1) + value4 * v7 + next7 * v8 + 255) >> 8);
                            // The alpha union must follow the channel lines because they read the
                            // old next1.
                            next1 = (byte)((value1 + next1 - ((value1 * next1 + 255) >> 8)));
                            // Write back in the same byte order it was read, with alpha at offset
                            // 3.
                            nextValues[messageSet + 4 * i + 0] = next2;
                            nextValues[messageSet + 4 * i + 1] = next3;
                            nextValues[messageSet + 4 * i + 2] = next4;
                            nextValues[messageSet + 4 * i + 3] = next1;
                        }
                    }
                }
            }
        }

        //4
        internal override void ConnectCommand(byte[] nextValues, int messageSet, int lineCount, int optionsToken, byte[] nameInstance, int windowInstance)
        {
            // Single-color form for 4-byte pixels. Bits 16–23, 8–15 and 0–7 of optionsToken blend
            // into bytes 0, 1 and 2, and bits 24–31 act as alpha for byte 3.
            byte next1, next2, next3, next4, value5, value6, value7, value1, next5, next6, next7;
            {
                byte value8, value9, value10;
                for (int i = 0; i < lineCount; i++)
                {
                    if (nameInstance[windowInstance + i] != 0)
                    {
                        // All four color bytes are unpacked inside the loop, so each pixel's alpha
                        // starts unscaled.
                        value5 = (byte)((optionsToken >> 24) & 0xff);
                        value8 = (byte)((optionsToken >> 16) & 0xff);
                        value9 = (byte)((optionsToken >> 8) & 0xff);
                        value10 = (byte)((optionsToken >> 0) & 0xff);
                        // Only alpha is scaled by partial coverage; the channels follow through
                        // the premultiply below.
                        if (nameInstance[windowInstance + i] < 255)
                        {
                            value5 = (byte)((value5 * nameInstance[windowInstance + i] + 255) >> 8);
                        }
                        if (value5 != 0)
                        {
                            // Premultiplied source channels, e.g. 255 at alpha 128 gives (32640 +
                            // 255) >> 8 = 128.
                            value6 = (byte)((value8 * value5 + 255) >> 8);
                            value7 = (byte)((value9 * value5 + 255) >> 8);
                            value1 = (byte)((value10 * value5 + 255) >> 8);
                            next2 = nextValues[messageSet + 4 * i + 0];
                            next3 = nextValues[messageSet + 4 * i + 1];
                            next4 = nextValues[messageSet + 4 * i + 2];
                            next1 = nextValues[messageSet + 4 * i + 3];
                            next5 = (byte)((next2 * next1 + 255) >> 8);
                            next6 = (byte)((next3 * next1 + 255) >> 8);
                            next7 = (byte)((next4 * next1 + 255) >> 8);
                            const int ean4 = 255;
                            byte v8 = (byte)(ean4 - next1);
                            const int v18 = 255;
                            byte v9 = (byte)(v18 - value5);
                            // Same max-plus-remainders formula, with value5 as the effective
                            // source alpha.
                            next2 = (byte)((Math.Max(value6 * next1, next5 * value5) + value6 * v8 + next5 * v9 + 255) >> 8);
                            next3 = (byte)((Math.Max(value7 * next1, next6 * value5) + value7 * v8 + next6 * v9 + 255) >> 8);
                            next4 = (byte)((Math.Max(value1 * next1, next7 * value5) + value1 * v8 + next7 * v9 + 255) >> 8);
                            // Alpha union, computed after the channels so they see the old
                            // destination alpha.
                            next1 = (byte)((value5 + next1 - ((value5 * next1 + 255) >> 8)));
                            nextValues[messageSet + 4 * i + 0] = next2;
                            nextValues[messageSet + 4 * i + 1] = next3;
                            nextValues[messageSet + 4 * i + 2] = next4;
                            nextValues[messageSet + 4 * i + 3] = next1;
                        }
                    }
                }
            }
        }

        //5
        internal override void EnableDrive(byte[] nextValues, int messageSet, int lineCount, byte[] optionsToken, int nameInstance, byte[] windowInstance, int parentName)
        {
            // Destination pixels are three bytes with no alpha, so next1 fixes the destination
            // alpha at 255 and treats the destination as opaque. Source pixels are four bytes with
            // alpha at offset 3.
            byte next1 = 255;
            {
                byte next8, next9, next10, v10, v11, v12, value11, value12, value13, v13, v14, v15, v16;
                for (int i = 0; i < lineCount; i++)
                {
                    if (windowInstance[parentName + i] != 0)
                    {
                        v10 = optionsToken[nameInstance + 4 * i + 0];
                        v11 = optionsToken[nameInstance + 4 * i + 1];
                        v12 = optionsToken[nameInstance + 4 * i + 2];
                        value11 = optionsToken[nameInstance + 4 * i + 3];
                        if (windowInstance[parentName + i] < 255)
                        {
                            value11 = (byte)((value11 * windowInstance[parentName + i] + 255) >> 8);
                        }
                        if (value11 != 0)
                        {
                            value12 = (byte)((v10 * value11 + 255) >> 8);
                            value13 = (byte)((v11 * value11 + 255) >> 8);
                            v13 = (byte)((v12 * value11 + 255) >> 8);
                            // Destination pixel i starts at 3*i past messageSet, while the source
                            // pixel starts at 4*i past nameInstance.
                            next8 = nextValues[messageSet + 3 * i + 0];
                            next9 = nextValues[messageSet + 3 * i + 1];
                            next10 = nextValues[messageSet + 3 * i + 2];
                            // Premultiplying by 255 leaves each destination byte unchanged, e.g.
                            // (50*255 + 255) >> 8 = 50.
                            v14 = (byte)((next8 * next1 + 255) >> 8);
                            v15 = (byte)((next9 * next1 + 255) >> 8);
                            v16 = (byte)((next10 * next1 + 255) >> 8);
                            const int ean5 = 0;
                            // With destination alpha 255 the Sc·(255−Da) term is zero, leaving
                            // max(Sc·255, Dc·Sa) + Dc·(255−Sa). For source 200 at alpha 128
                            // (premultiplied 100) over 50, this gives (25500 + 6350 + 255) >> 8 =
                            // 125. No alpha is written, because the layout has none.
                            nextValues[messageSet + 3 * i + ean5] = (byte)((Math.Max(value12 * next1, v14 * value11) + value12 * (255 - next1) + v14 * (255 - value11) + 255) >> 8);
                            nextValues[messageSet + 3 * i + 1] = (byte)((Math.Max(value13 * next1, v15 * value11) + value13 * (255 - next1) + v15 * (255 - value11) + 255) >> 8);
                            nextValues[messageSet + 3 * i + 2] = (byte)((Math.Max(v13 * next1, v16 * value11) + v13 * (255 - next1) + v16 * (255 - value11) + 255) >> 8);
                        }
                    }
                }
            }
        }

        //6
        internal override void EnableDrive(byte[] nextValues, int messageSet, int lineCount, int optionsToken, byte[] nameInstance, int windowInstance)
        {
            // Single-color form of the 3-byte blend. Bits 16–23, 8–15 and 0–7 of optionsToken go
            // to bytes 0, 1 and 2, and next1 fixes the destination alpha at 255.
            byte next1 = 255;
            byte next8, next9, next10, value11, value12, value13, value14, v13, v14, v15;
            byte v17, v18, v19;
            v17 = (byte)((optionsToken >> 16) & 0xff);
            v18 = (byte)((optionsToken >> 8) & 0xff);
            v19 = (byte)((optionsToken >> 0) & 0xff);
            {
                // value15 is 255 and is used both for the complements and as the rounding term.
                var value15 = 255;
                for (int i = 0; i < lineCount; i++)
                {
                    if (nameInstance[windowInstance + i] != 0)
                    {
                        // Alpha is re-read per pixel because coverage scaling overwrites value11.
                        value11 = (byte)((optionsToken >> 24) & 0xff);
                        if (nameInstance[windowInstance + i] < 255)
                        {
                            value11 = (byte)((value11 * nameInstance[windowInstance + i] + 255) >> 8);
                        }
                        if (value11 != 0)
                        {
                            value12 = (byte)((v17 * value11 + 255) >> 8);
                            value13 = (byte)((v18 * value11 + 255) >> 8);
                            value14 = (byte)((v19 * value11 + 255) >> 8);
                            next8 = nextValues[messageSet + 3 * i + 0];
                            next9 = nextValues[messageSet + 3 * i + 1];
                            next10 = nextValues[messageSet + 3 * i + 2];
                            v13 = (byte)((next8 * next1 + 255) >> 8);
                            v14 = (byte)((next9 * next1 + 255) >> 8);
                            v15 = (byte)((next10 * next1 + 255) >> 8);
                            // Same formula as the array overload; value15 − next1 is zero, so only
                            // the max term and the destination's remainder remain.
                            nextValues[messageSet + 3 * i + 0] = (byte)((Math.Max(value12 * next1, v13 * value11) + value12 * (value15 - next1) + v13 * (value15 - value11) + value15) >> 8);
                            nextValues[messageSet + 3 * i + 1] = (byte)((Math.Max(value13 * next1, v14 * value11) + value13 * (value15 - next1) + v14 * (value15 - value11) + value15) >> 8);
                            nextValues[messageSet + 3 * i + 2] = (byte)((Math.Max(value14 * next1, v15 * value11) + value14 * (value15 - next1) + v15 * (value15 - value11) + value15) >> 8);
                        }
                    }
                }
            }
        }

        //7
        internal override void ResolveXmlFile(byte[] nextValues, int messageSet, int lineCount, byte[] optionsToken, int nameInstance, byte[] windowInstance, int parentName)
        {
            // value12 is the fixed destination alpha. Destination pixels are one byte with no
            // alpha, and source pixels are two bytes: a value, then its alpha.
            const int value12 = 255;
            {
                byte next8, value9, value1, v9;
                for (int i = 0; i < lineCount; i++)
                {
                    if (windowInstance[parentName + i] != 0)
                    {
                        // Source pixel i starts 2*i past nameInstance, while destination pixel i
                        // is the single byte at messageSet + i.
                        value9 = optionsToken[nameInstance + 2 * i + 0];
                        value1 = optionsToken[nameInstance + 2 * i + 1];
                        if (windowInstance[parentName + i] < 255)
                        {
                            value1 = (byte)((value1 * windowInstance[parentName + i] + 255) >> 8);
                        }
                        if (value1 != 0)
                        {
                            // Premultiply the source value by its effective alpha.
                            v9 = (byte)((value9 * value1 + 255) >> 8);
                            next8 = nextValues[messageSet + i];
                            // Multiplying by 255 keeps the destination byte as it is.
                            var v7 = (byte)((next8 * value12 + 255) >> 8);
                            // 255 − value12 is zero, so this is (max(S·255, D·Sa) + D·(255−Sa) +
                            // 255) >> 8. For example, S = 0 at alpha 255 over D = 90 gives (max(0,
                            // 22950) + 255) >> 8 = 90.
                            nextValues[messageSet + i] = (byte)((Math.Max(v9 * value12, v7 * value1) + v9 * (255 - value12) + v7 * (255 - value1) + 255) >> 8);
                        }
                    }
                }
            }
        }

        //8
        internal override void ResolveXmlFile(byte[] nextValues, int messageSet, int lineCount, int optionsToken, byte[] nameInstance, int windowInstance)
        {
            const int value12 = 255;
            byte v9, v8, value9;
            // Single packed color for one-byte pixels. The value comes from bits 0–7 and is read
            // once, alpha comes from bits 8–15, and the higher bits are not used.
            byte v7 = (byte)((optionsToken >> 0) & 0xff);
            {
                byte next8;
                for (int i = 0; i < lineCount; i++)
                {
                    if (nameInstance[windowInstance + i] != 0)
                    {
                        // Alpha is re-read per pixel because coverage scaling overwrites value9.
                        value9 = (byte)((optionsToken >> 8) & 0xff);
                        if (nameInstance[windowInstance + i] < 255)
                        {
                            value9 = (byte)((value9 * nameInstance[windowInstance + i] + 255) >> 8);
                        }
                        if (value9 != 0)
                        {
                            v9 = (byte)((v7 * value9 + 255) >> 8);
                            next8 = nextValues[messageSet + i];
                            v8 = (byte)((next8 * value12 + 255) >> 8);
                            // Same opaque-destination formula as the array overload.
                            nextValues[messageSet + i] = (byte)((Math.Max(v9 * value12, v8 * value9) + v9 * (255 - value12) + v8 * (255 - value9) + 255) >> 8);
                        }
                    }
                }
            }
        }

        //9
        internal override void IncreaseConfig(byte[] nextValues, int messageSet, int lineCount, byte[] optionsToken, int nameInstance, byte[] windowInstance, int parentName)
        {
            {
                // Both sides use two-byte pixels (value, then alpha), so unlike the one-byte form
                // the destination keeps its own alpha, which is updated as in the four-channel
                // versions.
                byte next8, next9, value9, value1, v9;
                for (int i = 0; i < lineCount; i++)
                {
                    if (windowInstance[parentName + i] != 0)
                    {
                        value9 = optionsToken[nameInstance + 2 * i + 0];
                        value1 = optionsToken[nameInstance + 2 * i + 1];
                        if (windowInstance[parentName + i] < 255)
                        {
                            value1 = (byte)((value1 * windowInstance[parentName + i] + 255) >> 8);
                        }
                        if (value1 != 0)
                        {
                            v9 = (byte)((value9 * value1 + 255) >> 8);
                            next8 = nextValues[messageSet + 2 * i + 0];
                            next9 = nextValues[messageSet + 2 * i + 1];
                            // Premultiplies the destination value by its alpha next9.
                            var v7 = (byte)((next8 * next9 + 255) >> 8);
                            // (max(S·Da, D·Sa) + S·(255−Da) + D·(255−Sa) + 255) >> 8 with the
                            // premultiplied S and D.
                            next8 = (byte)((Math.Max(v9 * next9, v7 * value1) + v9 * (255 - next9) + v7 * (255 - value1) + 255) >> 8);
                            // The alpha union comes after the value line, which still needs the
                            // old next9; an alpha of 255 on either side stays 255.
                            next9 = (byte)((value1 + next9 - ((value1 * next9 + 255) >> 8)));
                            nextValues[messageSet + 2 * i + 0] = next8;
                            nextValues[messageSet + 2 * i + 1] = next9;
                        }
                    }
                }
            }
        }

        //10
        internal override void IncreaseConfig(byte[] nextValues, int messageSet, int lineCount, int optionsToken, byte[] nameInstance, int windowInstance)
        {
            // Single-color form of the two-byte blend: the value comes from bits 0–7 of
            // optionsToken and alpha from bits 8–15.
            byte value1, v9, v8, value9;
            byte v7 = (byte)((optionsToken >> 0) & 0xff);
            {
                byte next8;
                for (int i = 0; i < lineCount; i++)
                {
                    if (nameInstance[windowInstance + i] != 0)
                    {
                        // Alpha is re-read per pixel because coverage scaling overwrites value9.
                        value9 = (byte)((optionsToken >> 8) & 0xff);
                        if (nameInstance[windowInstance + i] < 255)
                        {
                            value9 = (byte)((value9 * nameInstance[windowInstance + i] + 255) >> 8);
                        }
                        if (value9 != 0)
                        {
                            v9 = (byte)((v7 * value9 + 255) >> 8);
                            next8 = nextValues[messageSet + 2 * i + 0];
                            // value1 holds the destination's alpha here, not the source's.
                            value1 = nextValues[messageSet + 2 * i + 1];
                            v8 = (byte)((next8 * value1 + 255) >> 8);
                            next8 = (byte)((Math.Max(v9 * value1, v8 * value9) + v9 * (255 - value1) + v8 * (255 - value9) + 255) >> 8);
                            // Alpha union, computed after the value line so that line sees the old
                            // destination alpha.
                            value1 = (byte)((value9 + value1 - ((value9 * value1 + 255) >> 8)));
                            nextValues[messageSet + 2 * i + 0] = next8;
                            nextValues[messageSet + 2 * i + 1] = value1;
                        }
                    }
                }
            }
        }
    }
}
