/*
 * Blends a source colour into a destination pixel buffer with an overlay-style formula on 8-bit
 * values, for a run of previousVersion pixels. Each overload reads one coverage byte per pixel
 * first. A zero byte leaves the pixel untouched, a value below 255 scales the source, and 255
 * passes it unchanged. The AttachAssembly overloads target four-channel pixels, either packed ints
 * with alpha in the top byte or byte runs with alpha at offset 3. BatchBuildTemplate targets
 * three-byte pixels treated as opaque, and CloseTeltanex one-byte grey pixels. Overloads with an
 * int firstUserData use one constant colour for the whole run instead of a per-pixel source.
 */
using System;
using System.Windows;

namespace SeldaZo
{
    /// <summary>
    /// Keeps no fields, so each override works only on the arrays and offsets passed to it, and the
    /// overloads may be called in any order.
    /// </summary>
    internal class NetworkInvoker: SymbolToken
    {
        /// <summary>
        /// Per-pixel packed-int overload. For n from 0 to previousVersion - 1,
        /// dataPosition[activeNode + n] is the destination, firstUserData[syncObjectHeader + n] the
        /// source and parentLock[queryCache + n] the coverage. Both ints keep alpha in bits 24-31
        /// and the three colour channels in the lower bytes. A previousVersion of zero or less
        /// writes nothing, and an offset past an array end throws IndexOutOfRangeException.
        /// </summary>
        internal override void AttachAssembly(int[] dataPosition, int activeNode, int previousVersion, int[] firstUserData, int syncObjectHeader, byte[] parentLock, int queryCache)
        {
            {
                // a-d hold destination alpha and channels, e-g the destination channels
                // premultiplied, h-k source alpha and channels, and l-n the source channels
                // premultiplied; every overload in this class uses the letters in these roles.
                byte a, b, c, d, e, f, g, h, i, j, k, l, m, n;

                for (int i2 = 0; i2 < previousVersion; i2 += 1)
                {
                    // Zero coverage skips the pixel entirely, so neither its colour nor its alpha
                    // changes.
                    if (parentLock[queryCache + i2] != 0)
                    {
                        {
                            // Shift-and-mask splits the packed source into alpha h and three
                            // channels; masking with Byte.MaxValue keeps the sign bits of a
                            // negative int out of each byte.
                            h = (byte)(firstUserData[syncObjectHeader + i2] >> 24 & Byte.MaxValue);
                            i = (byte)(firstUserData[syncObjectHeader + i2] >> 16 & Byte.MaxValue);
                            j = (byte)(firstUserData[syncObjectHeader + i2] >> 8 & Byte.MaxValue);
                            k = (byte)(firstUserData[syncObjectHeader + i2] & Byte.MaxValue);

                            // At full coverage the multiply is skipped. Otherwise (x * y + 255) >>
                            // 8 approximates x * y / 255: h = 200 with coverage 128 gives (25600 +
                            // 255) >> 8 = 100, 255 * 255 gives exactly 255, and a zero factor
                            // gives 0.
                            if (parentLock[queryCache + i2] < 255)
                            {
                                h = (byte)(h * parentLock[queryCache + i2] + 255 >> 8);
                            }
                            // Because (x * y + 255) >> 8 stays at least 1 when both factors are at
                            // least 1, h is zero here only when the source alpha itself was zero,
                            // and then the blend and write-back are skipped.
                            if (h != 0)
                            {
                                // Only the alpha was scaled by coverage; the source channels pick
                                // up coverage here, through being premultiplied by that scaled
                                // alpha.
                                l = (byte)(i * h + 255 >> 8);
                                m = (byte)(j * h + 255 >> 8);
                                n = (byte)(k * h + 255 >> 8);

                                // The destination is unpacked the same way, and e-g premultiply
                                // its channels by its alpha a for the blend terms.
                                a = (byte)(dataPosition[activeNode + i2] >> 24 & Byte.MaxValue);
                                b = (byte)(dataPosition[activeNode + i2] >> 16 & Byte.MaxValue);
                                c = (byte)(dataPosition[activeNode + i2] >> 8 & Byte.MaxValue);
                                d = (byte)(dataPosition[activeNode + i2] & Byte.MaxValue);
                                e = (byte)(b * a + 255 >> 8);
                                f = (byte)(c * a + 255 >> 8);
                                g = (byte)(d * a + 255 >> 8);

                                // invSA and invP are 255 minus destination and source alpha, the
                                // byte form of the (1 - alpha) factors.
                                byte invSA = (byte)(Byte.MaxValue - a);
                                byte invP = (byte)(Byte.MaxValue - h);
                                // Each channel picks a branch by comparing twice the stored
                                // destination channel with destination alpha. The dark branch is
                                // 2*S*D + S*(1-Da) + D*(1-Sa); the light branch is S*(1+Da) +
                                // D*(1+Sa) - 2*S*D - Da*Sa. Example with both alphas 255, source
                                // channel 200 and destination 64: e = 64, both (1 - alpha) terms
                                // are 0, 2*64 < 255 picks the dark branch, and (2*200*64) >> 8 =
                                // 100.
                                b = (byte) (((2 * b < a) ? (2 * l * e + l * invSA + e * invP) : (l * (255 + a) + e * (255 + h) - 2 * e * l - a * h + 255)) >> 8);
                                c = (byte) (((2 * c < a) ? (2 * m * f + m * invSA + f * invP) : (m * (255 + a) + f * (255 + h) - 2 * f * m - a * h + 255)) >> 8);
                                d = (byte) (((2 * d < a) ? (2 * n * g + n * invSA + g * invP) : (n * (255 + a) + g * (255 + h) - 2 * g * n - a * h + 255)) >> 8);
                                // Result alpha is Sa + Da - Sa*Da, so 128 and 128 give 128 + 128 -
                                // 64 = 192. It is computed after the channels because they still
                                // read the old destination alpha a.
                                a = (byte) (h + a - (h * a + 255 >> 8));

                                // Alpha goes back into the top byte. For a of 128 or more the
                                // shift sets the sign bit and the int is negative, which is the
                                // same bit pattern the unpacking above reads.
                                dataPosition[activeNode + i2] = (a << 24) + (b << 16) + (c << 8) + (d);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Constant-colour packed-int overload. firstUserData is one packed colour for every pixel,
        /// and coverage comes from syncObjectHeader[parentLock + n]. The blend steps copy the
        /// per-pixel overload, so each overload carries its own copy of the formula.
        /// </summary>
        internal override void AttachAssembly(int[] dataPosition, int activeNode, int previousVersion, int firstUserData, byte[] syncObjectHeader, int parentLock)
        {
            {
                byte a, b, c, d, e, f, g, h, i, j, k, l, m, n;

                // Runs previousVersion times; pixels outside activeNode to activeNode +
                // previousVersion - 1 are never touched.
                for (int i10 = 0; i10 < previousVersion; i10 += 1)
                {
                    if (syncObjectHeader[parentLock + i10] != 0)
                    {
                        {
                            // The constant is unpacked inside the loop, so h starts from the
                            // colour's own alpha on each pixel before that pixel's coverage scales
                            // it.
                            h = (byte)(firstUserData >> 24 & Byte.MaxValue);
                            i = (byte)(firstUserData >> 16 & Byte.MaxValue);
                            j = (byte)(firstUserData >> 8 & Byte.MaxValue);
                            k = (byte)(firstUserData & Byte.MaxValue);
                            // Below 255, coverage scales only the alpha; the colour channels are
                            // premultiplied afterwards by that scaled value.
                            if (syncObjectHeader[parentLock + i10] < 255)
                            {
                                h = (byte)(h * syncObjectHeader[parentLock + i10] + 255 >> 8);
                            }
                            if (h != 0)
                            {
                                l = (byte)(i * h + 255 >> 8);
                                m = (byte)(j * h + 255 >> 8);
                                n = (byte)(k * h + 255 >> 8);
                                // Destination alpha sits in bits 24-31 and channels in the three
                                // lower bytes, as in the per-pixel int overload.
                                a = (byte)(dataPosition[activeNode + i10] >> 24 & Byte.MaxValue);
                                b = (byte)(dataPosition[activeNode + i10] >> 16 & Byte.MaxValue);
                                c = (byte)(dataPosition[activeNode + i10] >> 8 & Byte.MaxValue);
                                d = (byte)(dataPosition[activeNode + i10] & Byte.MaxValue);
                                e = (byte)(b * a + 255 >> 8);
                                f = (byte)(c * a + 255 >> 8);
                                g = (byte)(d * a + 255 >> 8);

                                byte invSA = (byte)(Byte.MaxValue - a);
                                byte invP = (byte)(Byte.MaxValue - h);
                                // The branch is chosen per channel, so one pixel can mix
                                // dark-branch and light-branch results.
                                b = (byte)(((2 * b < a) ? (2 * l * e + l * invSA + e * invP) : (l * (255 + a) + e * (255 + h) - 2 * e * l - a * h + 255)) >> 8);
                                c = (byte)(((2 * c < a) ? (2 * m * f + m * invSA + f * invP) : (m * (255 + a) + f * (255 + h) - 2 * f * m - a * h + 255)) >> 8);
                                d = (byte)(((2 * d < a) ? (2 * n * g + n * invSA + g * invP) : (n * (255 + a) + g * (255 + h) - 2 * g * n - a * h + 255)) >> 8);
                                // Computed last so the three channel lines above still see the
                                // destination's old alpha.
                                a = (byte)(h + a - (h * a + 255 >> 8));

                                dataPosition[activeNode + i10] = (a << 24) + (b << 16) + (c << 8) + (d);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Per-pixel four-byte overload. Pixel n starts at activeNode + 4 * n in dataPosition and
        /// at syncObjectHeader + 4 * n in firstUserData, with colour at offsets 0-2 and alpha at
        /// offset 3. Coverage is one byte per pixel at queryCache + n.
        /// </summary>
        internal override void AttachAssembly(byte[] dataPosition, int activeNode, int previousVersion, byte[] firstUserData, int syncObjectHeader, byte[] parentLock, int queryCache)
        {
            {
                byte a, b, c, d, e, f, g, h, i, j, k, l, m, n;

                for (int index = 0; index < previousVersion; index += 1)
                {
                    if (parentLock[queryCache + index] != 0)
                    {
                        {
                            // Source channels go to i, j, k and alpha to h, so the blend below
                            // uses the same roles as the packed-int overloads.
                            i = firstUserData[syncObjectHeader + 4 * index];
                            j = firstUserData[syncObjectHeader + 4 * index + 1];
                            k = firstUserData[syncObjectHeader + 4 * index + 2];
                            h = firstUserData[syncObjectHeader + 4 * index + 3];

                            if (parentLock[queryCache + index] < 255)
                            {
                                h = (byte)(h * parentLock[queryCache + index] + 255 >> 8);
                            }
                            if (h != 0)
                            {
                                l = (byte)(i * h + 255 >> 8);
                                m = (byte)(j * h + 255 >> 8);
                                n = (byte)(k * h + 255 >> 8);
                                // Destination bytes are read in the same order, with alpha last at
                                // offset 3.
                                b = dataPosition[activeNode + 4 * index];
                                c = dataPosition[activeNode + 4 * index + 1];
                                d = dataPosition[activeNode + 4 * index + 2];
                                a = dataPosition[activeNode + 4 * index + 3];
                                e = (byte)(b * a + 255 >> 8);
                                f = (byte)(c * a + 255 >> 8);
                                g = (byte)(d * a + 255 >> 8);
                                
                                // At destination and source alphas of 255, invSA and invP are both
                                // 0 and only the product terms of each branch remain.
                                byte invSA = (byte)(Byte.MaxValue - a);
                                byte invP = (byte)(Byte.MaxValue - h);
                                b = (byte)(((2 * b < a) ? (2 * l * e + l * invSA + e * invP) : (l * (255 + a) + e * (255 + h) - 2 * e * l - a * h + 255)) >> 8);
                                c = (byte)(((2 * c < a) ? (2 * m * f + m * invSA + f * invP) : (m * (255 + a) + f * (255 + h) - 2 * f * m - a * h + 255)) >> 8);
                                d = (byte)(((2 * d < a) ? (2 * n * g + n * invSA + g * invP) : (n * (255 + a) + g * (255 + h) - 2 * g * n - a * h + 255)) >> 8);
                                a = (byte)(h + a - (h * a + 255 >> 8));
                                // Results overwrite the pixel in place: channels at offsets 0-2
                                // and the combined alpha at offset 3.
                                dataPosition[activeNode + 4 * index] = b;
                                dataPosition[activeNode + 4 * index + 1] = c;
                                dataPosition[activeNode + 4 * index + 2] = d;
                                dataPosition[activeNode + 4 * index + 3] = a;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Constant-colour four-byte overload. The int colour keeps alpha in bits 24-31, while the
        /// destination keeps alpha at byte offset 3.
        /// </summary>
        internal override void AttachAssembly(byte[] dataPosition, int activeNode, int previousVersion, int firstUserData, byte[] syncObjectHeader, int parentLock)
        {
            {
                byte a, b, c, d, e, f, g, h, i, j, k, l, m, n;

                for (int i12 = 0; i12 < previousVersion; i12 += 1)
                {
                    if (syncObjectHeader[parentLock + i12] != 0)
                    {
                        {
                            // The constant is unpacked again on each pixel because the coverage
                            // step overwrites h.
                            h = (byte)(firstUserData >> 24 & Byte.MaxValue);
                            i = (byte)(firstUserData >> 16 & Byte.MaxValue);
                            j = (byte)(firstUserData >> 8 & Byte.MaxValue);
                            k = (byte)(firstUserData & Byte.MaxValue);

                            if (syncObjectHeader[parentLock + i12] < 255)
                            {
                                h = (byte)(h * syncObjectHeader[parentLock + i12] + 255 >> 8);
                            }
                            if (h != 0)
                            {
                                l = (byte)(i * h + 255 >> 8);
                                m = (byte)(j * h + 255 >> 8);
                                n = (byte)(k * h + 255 >> 8);
                                b = dataPosition[activeNode + 4 * i12];
                                c = dataPosition[activeNode + 4 * i12 + 1];
                                d = dataPosition[activeNode + 4 * i12 + 2];
                                a = dataPosition[activeNode + 4 * i12 + 3];
                                e = (byte)(b * a + 255 >> 8);
                                f = (byte)(c * a + 255 >> 8);
                                g = (byte)(d * a + 255 >> 8);

                                byte invSA = (byte)(Byte.MaxValue - a);
                                byte invP = (byte)(Byte.MaxValue - h);
                                // Light-branch example with both alphas 255, source channel 200
                                // and destination 200: l = e = 200, and (102000 + 102000 - 80000 -
                                // 65025 + 255) >> 8 = 59230 >> 8 = 231.
                                b = (byte)(((2 * b < a) ? (2 * l * e + l * invSA + e * invP) : (l * (255 + a) + e * (255 + h) - 2 * e * l - a * h + 255)) >> 8);
                                c = (byte)(((2 * c < a) ? (2 * m * f + m * invSA + f * invP) : (m * (255 + a) + f * (255 + h) - 2 * f * m - a * h + 255)) >> 8);
                                d = (byte)(((2 * d < a) ? (2 * n * g + n * invSA + g * invP) : (n * (255 + a) + g * (255 + h) - 2 * g * n - a * h + 255)) >> 8);
                                a = (byte)(h + a - (h * a + 255 >> 8));
                                // The same four offsets that were read are written, so the byte
                                // order of the pixel is kept.
                                dataPosition[activeNode + 4 * i12] = b;
                                dataPosition[activeNode + 4 * i12 + 1] = c;
                                dataPosition[activeNode + 4 * i12 + 2] = d;
                                dataPosition[activeNode + 4 * i12 + 3] = a;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Overlay for three-byte destinations with no alpha byte: pixel n uses dataPosition bytes
        /// activeNode + 3 * n to + 2. The source is still four bytes per pixel with alpha at offset
        /// 3, and coverage one byte at queryCache + n.
        /// </summary>
        internal override void BatchBuildTemplate(byte[] dataPosition, int activeNode, int previousVersion, byte[] firstUserData, int syncObjectHeader, byte[] parentLock, int queryCache)
        {
            // With destination alpha fixed at 255, invSA is 0 and the destination channels serve
            // directly as premultiplied values.
            byte a = 255;
            {
                byte b, c, d, e, f, g, h;

                for (int i4 = 0; i4 < previousVersion; i4 += 1)
                {
                    if (parentLock[queryCache + i4] != 0)
                    {
                        {
                            f = firstUserData[syncObjectHeader + 4 * i4];
                            g = firstUserData[syncObjectHeader + 4 * i4 + 1];
                            h = firstUserData[syncObjectHeader + 4 * i4 + 2];
                            e = firstUserData[syncObjectHeader + 4 * i4 + 3];
                            // Source channel 200 at alpha 128 becomes (25600 + 255) >> 8 = 100.
                            f = (byte)(f * e + 255 >> 8);
                            g = (byte)(g * e + 255 >> 8);
                            h = (byte)(h * e + 255 >> 8);

                            if (parentLock[queryCache + i4] < 255)
                            {
                                // In this layout coverage scales all four source channels, after the
                                // source colour has been premultiplied by its alpha.
                                f = (byte)(f * parentLock[queryCache + i4] + 255 >> 8);
                                g = (byte)(g * parentLock[queryCache + i4] + 255 >> 8);
                                h = (byte)(h * parentLock[queryCache + i4] + 255 >> 8);
                                e = (byte)(e * parentLock[queryCache + i4] + 255 >> 8);
                            }
                            // e is zero only when the source alpha was zero, since a nonzero
                            // coverage cannot round a nonzero alpha down to 0.
                            if (e != 0)
                            {
                                // Only three bytes are read per destination pixel; no alpha is
                                // read or written.
                                b = dataPosition[activeNode + 3 * i4];
                                c = dataPosition[activeNode + 3 * i4 + 1];
                                d = dataPosition[activeNode + 3 * i4 + 2];

                                byte invSA = (byte)(Byte.MaxValue - a);
                                byte invP = (byte)(Byte.MaxValue - e);
                                // an1 is Sa*Da, and the light branch uses the form Sa*Da - 2*(Da -
                                // D)*(Sa - S) + S*(1-Da) + D*(1-Sa). Example with source alpha
                                // 255, source channel 255 and destination 200: 2*200 >= 255 picks
                                // it, (a - b)*(e - f) = 55 * 0 = 0, and (65025 + 255) >> 8 = 255.
                                int an1 = e * a;
                                // With a fixed at 255, destination values 0-127 take the dark
                                // branch and 128-255 the light one. The + 255 appears only in the
                                // light branch, so the dark branch rounds down.
                                b = (byte)(((2 * b < a) ? (2 * f * b + f * invSA + b * invP) : (an1 - 2 * (a - b) * (e - f) + f * invSA + b * invP + 255)) >> 8);
                                c = (byte)(((2 * c < a) ? (2 * g * c + g * invSA + c * invP) : (an1 - 2 * (a - c) * (e - g) + g * invSA + c * invP + 255)) >> 8);
                                d = (byte)(((2 * d < a) ? (2 * h * d + h * invSA + d * invP) : (an1 - 2 * (a - d) * (e - h) + h * invSA + d * invP + 255)) >> 8);

                                // Only the three blended channels are stored; no result alpha is
                                // computed because the layout has none.
                                dataPosition[activeNode + 3 * i4] = b;
                                dataPosition[activeNode + 3 * i4 + 1] = c;
                                dataPosition[activeNode + 3 * i4 + 2] = d;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Constant-colour three-byte overload. firstUserData packs alpha in bits 24-31 with the
        /// channels below it, and coverage is syncObjectHeader[parentLock + n].
        /// </summary>
        internal override void BatchBuildTemplate(byte[] dataPosition, int activeNode, int previousVersion, int firstUserData, byte[] syncObjectHeader, int parentLock)
        {
            byte a = 255;
            {
                byte b, c, d, e, f, g, h;

                for (int i6 = 0; i6 < previousVersion; i6 += 1)
                {
                    if (syncObjectHeader[parentLock + i6] != 0)
                    {
                        {
                            // Unpacked and premultiplied again on each pixel, since the coverage
                            // step below overwrites e, f, g and h.
                            e = (byte)(firstUserData >> 24 & Byte.MaxValue);
                            f = (byte)(firstUserData >> 16 & Byte.MaxValue);
                            g = (byte)(firstUserData >> 8 & Byte.MaxValue);
                            h = (byte)(firstUserData & Byte.MaxValue);
                            f = (byte)(f * e + 255 >> 8);
                            g = (byte)(g * e + 255 >> 8);
                            h = (byte)(h * e + 255 >> 8);

                            // Coverage scales all four premultiplied values, so colour and alpha
                            // shrink by about the same factor.
                            if (syncObjectHeader[parentLock + i6] < 255)
                            {
                                f = (byte)(f * syncObjectHeader[parentLock + i6] + 255 >> 8);
                                g = (byte)(g * syncObjectHeader[parentLock + i6] + 255 >> 8);
                                h = (byte)(h * syncObjectHeader[parentLock + i6] + 255 >> 8);
                                e = (byte)(e * syncObjectHeader[parentLock + i6] + 255 >> 8);
                            }
                            if (e != 0)
                            {
                                b = dataPosition[activeNode + 3 * i6];
                                c = dataPosition[activeNode + 3 * i6 + 1];
                                d = dataPosition[activeNode + 3 * i6 + 2];

                                byte invSA = (byte)(Byte.MaxValue - a);
                                byte invP = (byte)(Byte.MaxValue - e);
                                int an1 = e * a;
                                b = (byte)(((2 * b < a) ? (2 * f * b + f * invSA + b * invP) : (an1 - 2 * (a - b) * (e - f) + f * invSA + b * invP + 255)) >> 8);
                                c = (byte)(((2 * c < a) ? (2 * g * c + g * invSA + c * invP) : (an1 - 2 * (a - c) * (e - g) + g * invSA + c * invP + 255)) >> 8);
                                d = (byte)(((2 * d < a) ? (2 * h * d + h * invSA + d * invP) : (an1 - 2 * (a - d) * (e - h) + h * invSA + d * invP + 255)) >> 8);

                                dataPosition[activeNode + 3 * i6] = b;
                                dataPosition[activeNode + 3 * i6 + 1] = c;
                                dataPosition[activeNode + 3 * i6 + 2] = d;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Overlay for one-byte grey destinations, treated as opaque with a fixed at 255. The
        /// source is two bytes per pixel starting at syncObjectHeader + 2 * n, and coverage is one
        /// byte at queryCache + n.
        /// </summary>
        internal override void CloseTeltanex(byte[] dataPosition, int activeNode, int previousVersion, byte[] firstUserData, int syncObjectHeader, byte[] parentLock, int queryCache)
        {
            byte a = 255;
            {
                byte b, c, d;

                for (int i8 = 0; i8 < previousVersion; i8 += 1)
                {
                    if (parentLock[queryCache + i8] != 0)
                    {
                        {
                            // Grey comes at even offsets and alpha at odd ones; grey is premultiplied
                            // by alpha, and both are scaled by coverage.
                            d = firstUserData[syncObjectHeader + 2 * i8];
                            c = firstUserData[syncObjectHeader + 2 * i8 + 1];
                            d = (byte)(d * c + 255 >> 8);

                            if (parentLock[queryCache + i8] < 255)
                            {
                                d = (byte)(d * parentLock[queryCache + i8] + 255 >> 8);
                                c = (byte)(c * parentLock[queryCache + i8] + 255 >> 8);
                            }
                            // Zero alpha after coverage leaves the grey byte unchanged.
                            if (c != 0)
                            {
                                // The destination is one byte per pixel at activeNode + n, with no
                                // alpha.
                                b = dataPosition[activeNode + i8];

                                byte invSA = (byte)(Byte.MaxValue - a);
                                byte invP = (byte)(Byte.MaxValue - c);
                                // Same two-branch overlay as the three-byte overload, on one
                                // channel: d is the premultiplied source grey, c its alpha and b
                                // the destination. Example with c = 255, d = 100 and b = 50: 2*50
                                // < 255 picks the dark branch and (2*100*50) >> 8 = 39.
                                int an3 = c * a;
                                b = (byte)(((2 * b < a) ? (2 * d * b + d * invSA + b * invP) : (an3 - 2 * (a - b) * (c - d) + d * invSA + b * invP + 255)) >> 8);
                                dataPosition[activeNode + i8] = b;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Constant-colour grey overload. Only the low 16 bits of firstUserData are read, alpha
        /// from bits 8-15 and grey from bits 0-7, and coverage comes from
        /// syncObjectHeader[parentLock + n].
        /// </summary>
        internal override void CloseTeltanex(byte[] dataPosition, int activeNode, int previousVersion, int firstUserData, byte[] syncObjectHeader, int parentLock)
        {
            byte a = 255;
            {
                byte b, c, d;

                for (int i10 = 0; i10 < previousVersion; i10 += 1)
                {
                    if (syncObjectHeader[parentLock + i10] != 0)
                    {
                        {
                            c = (byte)(firstUserData >> 8 & Byte.MaxValue);
                            d = (byte)(firstUserData & Byte.MaxValue);
                            // Grey is premultiplied by alpha before coverage scales both, in the
                            // same order as the per-pixel grey overload.
                            d = (byte)(d * c + 255 >> 8);
                            if (syncObjectHeader[parentLock + i10] < 255)
                            {
                                d = (byte)(d * syncObjectHeader[parentLock + i10] + 255 >> 8);
                                c = (byte)(c * syncObjectHeader[parentLock + i10] + 255 >> 8);
                            }
                            if (c != 0)
                            {
                                b = dataPosition[activeNode + i10];

                                byte invSA = (byte)(Byte.MaxValue - a);
                                byte invP = (byte)(Byte.MaxValue - c);
                                int an3 = c * a;
                                b = (byte)(((2 * b < a) ? (2 * d * b + d * invSA + b * invP) : (an3 - 2 * (a - b) * (c - d) + d * invSA + b * invP + 255)) >> 8);
                                // Only the grey byte is written; there is no destination alpha to
                                // update.
                                dataPosition[activeNode + i10] = b;
                            }
                        }
                    }
                }
            }

        }
    }
}
