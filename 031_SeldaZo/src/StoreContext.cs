/*
 * Blends a source colour into a destination pixel buffer with the screen formula S + D - S*D on
 * 8-bit values, for a run of previousVersion pixels. It overrides the same SymbolToken entry
 * points, with the same buffer layouts, as NetworkInvoker. AttachAssembly handles four-channel
 * packed-int or four-byte pixels, BatchBuildTemplate three-byte opaque pixels and CloseTeltanex
 * one-byte grey pixels, each with a per-pixel source or a constant int colour. A zero coverage
 * byte skips a pixel. A coverage below 255 scales the source channels and alpha before they are
 * premultiplied.
 */
using System;
using System.Windows;

namespace SeldaZo
{
    /// <summary>
    /// Holds no state, so every overload reads and writes only the buffers passed to it.
    /// </summary>
    internal class StoreContext : SymbolToken
    {
        /// <summary>
        /// Per-pixel packed-int overload: destination dataPosition[activeNode + n], source
        /// firstUserData[syncObjectHeader + n] and coverage parentLock[queryCache + n], with alpha
        /// in bits 24-31 of both ints.
        /// </summary>
        internal override void AttachAssembly(int[] dataPosition, int activeNode, int previousVersion, int[] firstUserData, int syncObjectHeader, byte[] parentLock, int queryCache)
        {
            {
                byte a, b, c, d, e, f, g, h, i, j, k, l, m, n;

                for (int i2 = 0; i2 < previousVersion; i2 += 1)
                {
                    if (parentLock[queryCache + i2] != 0)
                    {
                        {
                            // Alpha goes to h and the three channels to i, j, k; the Byte.MaxValue
                            // mask drops sign bits of negative ints.
                            h = (byte)(firstUserData[syncObjectHeader + i2] >> 24 & Byte.MaxValue);
                            i = (byte)(firstUserData[syncObjectHeader + i2] >> 16 & Byte.MaxValue);
                            j = (byte)(firstUserData[syncObjectHeader + i2] >> 8 & Byte.MaxValue);
                            k = (byte)(firstUserData[syncObjectHeader + i2] & Byte.MaxValue);
                            // Coverage scales the three source channels as well as the alpha, and
                            // the channels are then multiplied by that scaled alpha, so coverage
                            // enters the colour twice. Example: channel 200, alpha 255 and
                            // coverage 128 give channel 100 and alpha 128, then l = (100 * 128 +
                            // 255) >> 8 = 50.
                            if (parentLock[queryCache + i2] < 255)
                            {
                                i = (byte)(i * parentLock[queryCache + i2] + 255 >> 8);
                                j = (byte)(j * parentLock[queryCache + i2] + 255 >> 8);
                                k = (byte)(k * parentLock[queryCache + i2] + 255 >> 8);
                                h = (byte)(h * parentLock[queryCache + i2] + 255 >> 8);
                            }
                            // Zero effective alpha adds nothing, so the pixel is left as it was.
                            if (h != 0)
                            {
                                l = (byte)(i * h + 255 >> 8);
                                m = (byte)(j * h + 255 >> 8);
                                n = (byte)(k * h + 255 >> 8);
                                // Destination channels are unpacked and premultiplied by
                                // destination alpha a into e, f, g.
                                a = (byte)(dataPosition[activeNode + i2] >> 24 & Byte.MaxValue);
                                b = (byte)(dataPosition[activeNode + i2] >> 16 & Byte.MaxValue);
                                c = (byte)(dataPosition[activeNode + i2] >> 8 & Byte.MaxValue);
                                d = (byte)(dataPosition[activeNode + i2] & Byte.MaxValue);
                                e = (byte)(b * a + 255 >> 8);
                                f = (byte)(c * a + 255 >> 8);
                                g = (byte)(d * a + 255 >> 8);
                                // Screen per channel: S + D - S*D. Example: l = 128 and e = 128
                                // give 128 + 128 - ((16384 + 255) >> 8) = 192. A zero source
                                // leaves e unchanged, since the product term rounds to 0.
                                b = (byte)(l + e - (l * e + 255 >> 8));
                                c = (byte)(m + f - (m * f + 255 >> 8));
                                d = (byte)(n + g - (n * g + 255 >> 8));
                                // Alpha is combined with the same formula as the channels, giving
                                // Sa + Da - Sa*Da.
                                a = (byte)(h + a - (h * a + 255 >> 8));
                                // Repacked with alpha in the top byte, the layout the unpacking
                                // above reads on the next call.
                                dataPosition[activeNode + i2] = (a << 24) + (b << 16) + (c << 8) + d;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Constant-colour packed-int overload. firstUserData is one colour for the whole run and
        /// coverage is syncObjectHeader[parentLock + n]. The constant is unpacked again on each
        /// pixel because coverage overwrites h, i, j and k.
        /// </summary>
        internal override void AttachAssembly(int[] dataPosition, int activeNode, int previousVersion, int firstUserData, byte[] syncObjectHeader, int parentLock)
        {
            {
                byte a, b, c, d, e, f, g, h, i, j, k, l, m, n;

                for (int i10 = 0; i10 < previousVersion; i10 += 1)
                {
                    if (syncObjectHeader[parentLock + i10] != 0)
                    {
                        {
                            h = (byte)(firstUserData >> 24 & Byte.MaxValue);
                            i = (byte)(firstUserData >> 16 & Byte.MaxValue);
                            j = (byte)(firstUserData >> 8 & Byte.MaxValue);
                            k = (byte)(firstUserData & Byte.MaxValue);
                            if (syncObjectHeader[parentLock + i10] < 255)
                            {
                                i = (byte)(i * syncObjectHeader[parentLock + i10] + 255 >> 8);
                                j = (byte)(j * syncObjectHeader[parentLock + i10] + 255 >> 8);
                                k = (byte)(k * syncObjectHeader[parentLock + i10] + 255 >> 8);
                                h = (byte)(h * syncObjectHeader[parentLock + i10] + 255 >> 8);
                            }
                            if (h != 0)
                            {
                                // The channels are premultiplied by the coverage-scaled alpha,
                                // just as in the per-pixel overload.
                                l = (byte)(i * h + 255 >> 8);
                                m = (byte)(j * h + 255 >> 8);
                                n = (byte)(k * h + 255 >> 8);
                                a = (byte)(dataPosition[activeNode + i10] >> 24 & Byte.MaxValue);
                                b = (byte)(dataPosition[activeNode + i10] >> 16 & Byte.MaxValue);
                                c = (byte)(dataPosition[activeNode + i10] >> 8 & Byte.MaxValue);
                                d = (byte)(dataPosition[activeNode + i10] & Byte.MaxValue);
                                e = (byte)(b * a + 255 >> 8);
                                f = (byte)(c * a + 255 >> 8);
                                g = (byte)(d * a + 255 >> 8);
                                b = (byte)(l + e - (l * e + 255 >> 8));
                                c = (byte)(m + f - (m * f + 255 >> 8));
                                d = (byte)(n + g - (n * g + 255 >> 8));
                                a = (byte)(h + a - (h * a + 255 >> 8));
                                dataPosition[activeNode + i10] = (a << 24) + (b << 16) + (c << 8) + d;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Per-pixel four-byte overload: pixel n occupies four bytes starting at activeNode + 4 * n
        /// in the destination and at syncObjectHeader + 4 * n in the source, colour first and alpha
        /// at offset 3.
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
                            i = firstUserData[syncObjectHeader + 4 * index];
                            j = firstUserData[syncObjectHeader + 4 * index + 1];
                            k = firstUserData[syncObjectHeader + 4 * index + 2];
                            h = firstUserData[syncObjectHeader + 4 * index + 3];
                            // Coverage 255 skips the four multiplies; any value 1-254 scales
                            // channels and alpha alike.
                            if (parentLock[queryCache + index] < 255)
                            {
                                i = (byte)(i * parentLock[queryCache + index] + 255 >> 8);
                                j = (byte)(j * parentLock[queryCache + index] + 255 >> 8);
                                k = (byte)(k * parentLock[queryCache + index] + 255 >> 8);
                                h = (byte)(h * parentLock[queryCache + index] + 255 >> 8);
                            }
                            if (h != 0)
                            {
                                l = (byte)(i * h + 255 >> 8);
                                m = (byte)(j * h + 255 >> 8);
                                n = (byte)(k * h + 255 >> 8);
                                // Destination alpha is the fourth byte; e, f, g are the channels
                                // premultiplied by it.
                                b = dataPosition[activeNode + 4 * index];
                                c = dataPosition[activeNode + 4 * index + 1];
                                d = dataPosition[activeNode + 4 * index + 2];
                                a = dataPosition[activeNode + 4 * index + 3];
                                e = (byte)(b * a + 255 >> 8);
                                f = (byte)(c * a + 255 >> 8);
                                g = (byte)(d * a + 255 >> 8);
                                b = (byte)(l + e - (l * e + 255 >> 8));
                                c = (byte)(m + f - (m * f + 255 >> 8));
                                d = (byte)(n + g - (n * g + 255 >> 8));
                                a = (byte)(h + a - (h * a + 255 >> 8));
                                // Written back in place, in the same byte order as read, with the
                                // combined alpha at offset 3.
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
        /// Constant-colour four-byte overload. The int colour keeps alpha in bits 24-31, while
        /// destination alpha sits at byte offset 3.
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
                            h = (byte)(firstUserData >> 24 & Byte.MaxValue);
                            i = (byte)(firstUserData >> 16 & Byte.MaxValue);
                            j = (byte)(firstUserData >> 8 & Byte.MaxValue);
                            k = (byte)(firstUserData & Byte.MaxValue);
                            if (syncObjectHeader[parentLock + i12] < 255)
                            {
                                i = (byte)(i * syncObjectHeader[parentLock + i12] + 255 >> 8);
                                j = (byte)(j * syncObjectHeader[parentLock + i12] + 255 >> 8);
                                k = (byte)(k * syncObjectHeader[parentLock + i12] + 255 >> 8);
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
                                b = (byte)(l + e - (l * e + 255 >> 8));
                                c = (byte)(m + f - (m * f + 255 >> 8));
                                d = (byte)(n + g - (n * g + 255 >> 8));
                                a = (byte)(h + a - (h * a + 255 >> 8));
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
        /// Screen for three-byte destinations with no alpha byte. a is fixed at 255, the source is
        /// four bytes per pixel with alpha at offset 3, and only the three channel bytes are
        /// written back.
        /// </summary>
        internal override void BatchBuildTemplate(byte[] dataPosition, int activeNode, int previousVersion, byte[] firstUserData, int syncObjectHeader, byte[] parentLock, int queryCache)
        {
            byte a = 255;
            {
                byte b, c, d, e, f, g, h, i, j, k, l, m, n;

                for (int i14 = 0; i14 < previousVersion; i14 += 1)
                {
                    if (parentLock[queryCache + i14] != 0)
                    {
                        {
                            i = firstUserData[syncObjectHeader + 4 * i14];
                            j = firstUserData[syncObjectHeader + 4 * i14 + 1];
                            k = firstUserData[syncObjectHeader + 4 * i14 + 2];
                            h = firstUserData[syncObjectHeader + 4 * i14 + 3];

                            if (parentLock[queryCache + i14] < 255)
                            {
                                i = (byte)(i * parentLock[queryCache + i14] + 255 >> 8);
                                j = (byte)(j * parentLock[queryCache + i14] + 255 >> 8);
                                k = (byte)(k * parentLock[queryCache + i14] + 255 >> 8);
                                h = (byte)(h * parentLock[queryCache + i14] + 255 >> 8);
                            }
                            if (h != 0)
                            {
                                l = (byte)(i * h + 255 >> 8);
                                m = (byte)(j * h + 255 >> 8);
                                n = (byte)(k * h + 255 >> 8);
                                b = dataPosition[activeNode + 3 * i14];
                                c = dataPosition[activeNode + 3 * i14 + 1];
                                d = dataPosition[activeNode + 3 * i14 + 2];
                                // Multiplying by a = 255 nearly reproduces the value, e.g. (100 *
                                // 255 + 255) >> 8 = 100, so e-g are the destination channels taken
                                // as opaque.
                                e = (byte)(b * a + 255 >> 8);
                                f = (byte)(c * a + 255 >> 8);
                                g = (byte)(d * a + 255 >> 8);
                                b = (byte)(l + e - (l * e + 255 >> 8));
                                c = (byte)(m + f - (m * f + 255 >> 8));
                                d = (byte)(n + g - (n * g + 255 >> 8));
                                // This layout stores no alpha, so no result alpha is computed.
                                dataPosition[activeNode + 3 * i14] = b;
                                dataPosition[activeNode + 3 * i14 + 1] = c;
                                dataPosition[activeNode + 3 * i14 + 2] = d;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Constant-colour three-byte overload: firstUserData packs alpha in bits 24-31, and
        /// coverage is syncObjectHeader[parentLock + n].
        /// </summary>
        internal override void BatchBuildTemplate(byte[] dataPosition, int activeNode, int previousVersion, int firstUserData, byte[] syncObjectHeader, int parentLock)
        {
            byte a = 255;
            {
                byte b, c, d, e, f, g, h, i, j, k, l, m, n;

                for (int i16 = 0; i16 < previousVersion; i16 += 1)
                {
                    if (syncObjectHeader[parentLock + i16] != 0)
                    {
                        {
                            // Unpacked inside the loop because the coverage step rewrites these
                            // four values on each pixel.
                            h = (byte)(firstUserData >> 24 & Byte.MaxValue);
                            i = (byte)(firstUserData >> 16 & Byte.MaxValue);
                            j = (byte)(firstUserData >> 8 & Byte.MaxValue);
                            k = (byte)(firstUserData & Byte.MaxValue);
                            if (syncObjectHeader[parentLock + i16] < 255)
                            {
                                i = (byte)(i * syncObjectHeader[parentLock + i16] + 255 >> 8);
                                j = (byte)(j * syncObjectHeader[parentLock + i16] + 255 >> 8);
                                k = (byte)(k * syncObjectHeader[parentLock + i16] + 255 >> 8);
                                h = (byte)(h * syncObjectHeader[parentLock + i16] + 255 >> 8);
                            }
                            if (h != 0)
                            {
                                l = (byte)(i * h + 255 >> 8);
                                m = (byte)(j * h + 255 >> 8);
                                n = (byte)(k * h + 255 >> 8);
                                b = dataPosition[activeNode + 3 * i16];
                                c = dataPosition[activeNode + 3 * i16 + 1];
                                d = dataPosition[activeNode + 3 * i16 + 2];
                                e = (byte)(b * a + 255 >> 8);
                                f = (byte)(c * a + 255 >> 8);
                                g = (byte)(d * a + 255 >> 8);
                                b = (byte)(l + e - (l * e + 255 >> 8));
                                c = (byte)(m + f - (m * f + 255 >> 8));
                                d = (byte)(n + g - (n * g + 255 >> 8));
                                dataPosition[activeNode + 3 * i16] = b;
                                dataPosition[activeNode + 3 * i16 + 1] = c;
                                dataPosition[activeNode + 3 * i16 + 2] = d;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Screen for one-byte grey destinations. The source is two bytes per pixel, grey at
        /// syncObjectHeader + 2 * n and alpha right after it, and coverage is one byte at
        /// queryCache + n.
        /// </summary>
        internal override void CloseTeltanex(byte[] dataPosition, int activeNode, int previousVersion, byte[] firstUserData, int syncObjectHeader, byte[] parentLock, int queryCache)
        {
            // invP is a fixed 255 used as the destination alpha, so the grey destination counts as
            // opaque.
            byte invP = 255;
            {
                byte b, c, d, e, f;

                for (int i18 = 0; i18 < previousVersion; i18 += 1)
                {
                    if (parentLock[queryCache + i18] != 0)
                    {
                        {
                            e = firstUserData[syncObjectHeader + 2 * i18];
                            d = firstUserData[syncObjectHeader + 2 * i18 + 1];
                            // Coverage scales grey and alpha, and grey is then multiplied by the
                            // scaled alpha at f, so coverage enters the grey value twice.
                            if (parentLock[queryCache + i18] < 255)
                            {
                                e = (byte)(e * parentLock[queryCache + i18] + 255 >> 8);
                                d = (byte)(d * parentLock[queryCache + i18] + 255 >> 8);

                            }
                            if (d != 0)
                            {
                                // Example: grey e = 200 and alpha d = 255 give f = 200. With
                                // destination 100, c = 100 and the result is 200 + 100 - ((20000 +
                                // 255) >> 8) = 221.
                                f = (byte)(e * d + 255 >> 8);
                                b = dataPosition[activeNode + i18];
                                c = (byte)(b * invP + 255 >> 8);
                                b = (byte)(f + c - (f * c + 255 >> 8));
                                dataPosition[activeNode + i18] = b;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Constant-colour grey overload. Only the low 16 bits of firstUserData are read, alpha
        /// from bits 8-15 and grey from bits 0-7, with coverage from syncObjectHeader[parentLock +
        /// n].
        /// </summary>
        internal override void CloseTeltanex(byte[] dataPosition, int activeNode, int previousVersion, int firstUserData, byte[] syncObjectHeader, int parentLock)
        {
            byte invP = 255;
            {
                byte b, c, d, e, f;

                for (int i20 = 0; i20 < previousVersion; i20 += 1)
                {
                    if (syncObjectHeader[parentLock + i20] != 0)
                    {
                        {
                            d = (byte)(firstUserData >> 8 & Byte.MaxValue);
                            e = (byte)(firstUserData & Byte.MaxValue);
                            if (syncObjectHeader[parentLock + i20] < 255)
                            {
                                e = (byte)(e * syncObjectHeader[parentLock + i20] + 255 >> 8);
                                d = (byte)(d * syncObjectHeader[parentLock + i20] + 255 >> 8);

                            }
                            // Because (x * y + 255) >> 8 stays at least 1 when both factors are
                            // nonzero, this skips only pixels whose source alpha was zero;
                            // coverage 1 on alpha 255 still gives (255 + 255) >> 8 = 1.
                            if (d != 0)
                            {
                                f = (byte)(e * d + 255 >> 8);
                                b = dataPosition[activeNode + i20];
                                c = (byte)(b * invP + 255 >> 8);
                                // Only the grey byte is stored; the destination has no alpha to
                                // update.
                                b = (byte)(f + c - (f * c + 255 >> 8));
                                dataPosition[activeNode + i20] = b;
                            }
                        }
                    }
                }
            }

        }
    }
}
