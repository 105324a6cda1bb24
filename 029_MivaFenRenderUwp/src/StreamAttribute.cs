/*
 * Composites source pixels through a per-pixel coverage mask using the premultiplied darken rule.
 * Each colour channel becomes min(source·dstAlpha, destination·srcAlpha) + source·(255 − dstAlpha)
 * + destination·(255 − srcAlpha), scaled back by 256 with rounding, and alpha merges as e + a −
 * e·a/255. The ViewAddin overrides cover packed-int and four-byte destinations, each fed by either
 * a per-pixel source or one repeated packed colour. DisconnectCommand applies the same rule to a
 * three-byte destination with no alpha, and BuildMemory to a one-byte grey destination fed by
 * grey-with-alpha input. Every method edits its destination in place and skips pixels whose mask
 * or scaled source alpha is zero.
 */
using System;
using System.Linq;

namespace MivaFen.Render.Uwp
{
    internal class StreamAttribute : RegistrySerializer
    {
        public StreamAttribute()
        {
        }
        /// <summary>
        /// Packed ints on both sides with alpha in bits 24–31; destination, source and mask are
        /// indexed at generatorToken + i, generatorPosition + i and childName + i.
        /// </summary>
        internal override void ViewAddin(int[] dataDisposed, int generatorToken, int messageEnabled, int[] 
            lockList, int generatorPosition, byte[] childValues, int childName)
        {
            {
                byte a;
                byte b;
                byte c;
                byte d;

                byte e;
                byte f;
                byte g;
                byte h;

                int i = 0;

                for (; i < messageEnabled; i++)
                {
                    // Zero coverage leaves the pixel exactly as it was.
                    if (childValues[childName + i] != 0)
                    {
                        e = (byte)((lockList[generatorPosition + i] >> 24) & 0XFF);
                        f = (byte)((lockList[generatorPosition + i] >> 16) & 0XFF);
                        g = (byte)((lockList[generatorPosition + i] >> 8) & 0XFF);
                        h = (byte)(lockList[generatorPosition + i] & 0XFF);

                        // A mask below 255 scales source colour and alpha by (x·m + 255) >> 8; at
                        // 255 the source passes through unscaled.
                        if (childValues[childName + i] < 255)
                        {
                            f = (byte)((f * childValues[childName + i] + 255) >> 8);
                            g = (byte)((g * childValues[childName + i] + 255) >> 8);
                            h = (byte)((h * childValues[childName + i] + 255) >> 8);
                            e = (byte)((e * childValues[childName + i] + 255) >> 8);
                        }

                        // A scaled source alpha of zero would leave the destination unchanged, so
                        // the pixel is skipped.
                        if (e != 0)
                        {
                            a = (byte)((dataDisposed[generatorToken + i] >> 24) & 0XFF);
                            b = (byte)((dataDisposed[generatorToken + i] >> 16) & 0XFF);
                            c = (byte)((dataDisposed[generatorToken + i] >> 8) & 0XFF);
                            d = (byte)(dataDisposed[generatorToken + i] & 0XFF);

                            // Complements of destination and source alpha, weighting the part of
                            // each colour not covered by the other layer.
                            var aa = (byte)(255 - a);
                            var ee = (byte)(255 - e);

                            // Addition binds tighter than >>, so the whole sum plus 255 is
                            // shifted. With both alphas 255 the complements are 0 and the smaller
                            // channel wins: f = 200, b = 100 gives (25500 + 255) >> 8 = 100. With
                            // a = 0 and b = 0 only f·255 remains, so f = 200 gives (51000 + 255)
                            // >> 8 = 200.
                            b = (byte)(System.Math.Min(f * a, b * e) + f * aa + b * ee + 255 >> 8);
                            c = (byte)(System.Math.Min(g * a, c * e) + g * aa + c * ee + 255 >> 8);
                            d = (byte)(System.Math.Min(h * a, d * e) + h * aa + d * ee + 255 >> 8);

                            // The channel lines above read the old a, so alpha is updated only
                            // after them; an opaque source keeps the result opaque, since 255 + a
                            // − ((255·a + 255) >> 8) = 255 for any a.
                            a = (byte)(e + a - ((e * a + 255) >> 8));

                            // Repacked in the alpha-high order it was read in.
                            dataDisposed[generatorToken + i] = ((a << 24) + (b << 16) + (c << 8) + d);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// One packed colour lockList is used for every pixel; the mask comes from
        /// generatorPosition starting at childValues.
        /// </summary>
        internal override void ViewAddin(int[] dataDisposed, int generatorToken, int messageEnabled, int lockList, 
            byte[] generatorPosition, int childValues)
        {
            {
                byte a;
                byte b;
                byte c;
                byte d;

                byte e;
                byte f;
                byte g;
                byte h;

                int i = 0;

                for (; i < messageEnabled; i++)
                {
                    if (generatorPosition[childValues + i] != 0)
                    {
                        // Unpacked afresh on each pass because the mask scaling below overwrites
                        // these bytes.
                        e = (byte)((lockList >> 24) & 0XFF);
                        f = (byte)((lockList >> 16) & 0XFF);
                        g = (byte)((lockList >> 8) & 0XFF);
                        h = (byte)(lockList & 0XFF);

                        if (generatorPosition[childValues + i] < 255)
                        {
                            f = (byte)((f * generatorPosition[childValues + i] + 255) >> 8);
                            g = (byte)((g * generatorPosition[childValues + i] + 255) >> 8);
                            h = (byte)((h * generatorPosition[childValues + i] + 255) >> 8);
                            e = (byte)((e * generatorPosition[childValues + i] + 255) >> 8);
                        }

                        if (e != 0)
                        {
                            a = (byte)((dataDisposed[generatorToken + i] >> 24) & 0XFF);
                            b = (byte)((dataDisposed[generatorToken + i] >> 16) & 0XFF);
                            c = (byte)((dataDisposed[generatorToken + i] >> 8) & 0XFF);
                            d = (byte)(dataDisposed[generatorToken + i] & 0XFF);

                            var aa = (byte)(255 - a);
                            var ee = (byte)(255 - e);

                            b = (byte)(System.Math.Min(f * a, b * e) + f * aa + b * ee + 255 >> 8);
                            c = (byte)(System.Math.Min(g * a, c * e) + g * aa + c * ee + 255 >> 8);
                            d = (byte)(System.Math.Min(h * a, d * e) + h * aa + d * ee + 255 >> 8);

                            a = (byte)(e + a - ((e * a + 255) >> 8));

                            dataDisposed[generatorToken + i] = ((a << 24) + (b << 16) + (c << 8) + d);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Four bytes per pixel with colour at offsets 0–2 and alpha at 3, so both arrays are
        /// indexed at offset + 4·i while the mask advances by one.
        /// </summary>
        internal override void ViewAddin(byte[] dataDisposed, int generatorToken, int messageEnabled, byte[] 
            lockList, int generatorPosition, byte[] childValues, int childName)
        {
            {
                byte a;
                byte b;
                byte c;
                byte d;

                byte e;
                byte f;
                byte g;
                byte h;

                int i = 0;

                for (; i < messageEnabled; i++)
                {
                    if (childValues[childName + i] != 0)
                    {
                        f = lockList[generatorPosition + (4 * i)];
                        g = lockList[generatorPosition + (4 * i + 1)];
                        h = lockList[generatorPosition + (4 * i + 2)];
                        e = lockList[generatorPosition + (4 * i + 3)];

                        if (childValues[childName + i] < 255)
                        {
                            f = (byte)((f * childValues[childName + i] + 255) >> 8);
                            g = (byte)((g * childValues[childName + i] + 255) >> 8);
                            h = (byte)((h * childValues[childName + i] + 255) >> 8);
                            e = (byte)((e * childValues[childName + i] + 255) >> 8);
                        }

                        if (e != 0)
                        {
                            b = dataDisposed[generatorToken + (4 * i)];
                            c = dataDisposed[generatorToken + (4 * i + 1)];
                            d = dataDisposed[generatorToken + (4 * i + 2)];
                            a = dataDisposed[generatorToken + (4 * i + 3)];

                            var aa = (byte)(255 - a);
                            var ee = (byte)(255 - e);

                            b = (byte)(System.Math.Min(f * a, b * e) + f * aa + b * ee + 255 >> 8);
                            c = (byte)(System.Math.Min(g * a, c * e) + g * aa + c * ee + 255 >> 8);
                            d = (byte)(System.Math.Min(h * a, d * e) + h * aa + d * ee + 255 >> 8);

                            a = (byte)(e + a - ((e * a + 255) >> 8));

                            dataDisposed[generatorToken + (4 * i)] = b;
                            dataDisposed[generatorToken + (4 * i + 1)] = c;
                            dataDisposed[generatorToken + (4 * i + 2)] = d;
                            dataDisposed[generatorToken + (4 * i + 3)] = a;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Byte destination with one packed-int colour whose alpha is taken from bits 24–31, though
        /// the destination keeps alpha in its fourth byte.
        /// </summary>
        internal override void ViewAddin(byte[] dataDisposed, int generatorToken, int messageEnabled, int lockList, 
            byte[] generatorPosition, int childValues)
        {
            {
                byte a;
                byte b;
                byte c;
                byte d;

                byte e;
                byte f;
                byte g;
                byte h;

                int i = 0;

                for (; i < messageEnabled; i++)
                {
                    if (generatorPosition[childValues + i] != 0)
                    {
                        e = (byte)((lockList >> 24) & 0XFF);
                        f = (byte)((lockList >> 16) & 0XFF);
                        g = (byte)((lockList >> 8) & 0XFF);
                        h = (byte)(lockList & 0XFF);

                        if (generatorPosition[childValues + i] < 255)
                        {
                            f = (byte)((f * generatorPosition[childValues + i] + 255) >> 8);
                            g = (byte)((g * generatorPosition[childValues + i] + 255) >> 8);
                            h = (byte)((h * generatorPosition[childValues + i] + 255) >> 8);
                            e = (byte)((e * generatorPosition[childValues + i] + 255) >> 8);
                        }

                        if (e != 0)
                        {
                            b = dataDisposed[generatorToken + (4 * i)];
                            c = dataDisposed[generatorToken + (4 * i + 1)];
                            d = dataDisposed[generatorToken + (4 * i + 2)];
                            a = dataDisposed[generatorToken + (4 * i + 3)];

                            var aa = (byte)(255 - a);
                            var ee = (byte)(255 - e);

                            b = (byte)(System.Math.Min(f * a, b * e) + f * aa + b * ee + 255 >> 8);
                            c = (byte)(System.Math.Min(g * a, c * e) + g * aa + c * ee + 255 >> 8);
                            d = (byte)(System.Math.Min(h * a, d * e) + h * aa + d * ee + 255 >> 8);

                            a = (byte)(e + a - ((e * a + 255) >> 8));

                            dataDisposed[generatorToken + (4 * i)] = b;
                            dataDisposed[generatorToken + (4 * i + 1)] = c;
                            dataDisposed[generatorToken + (4 * i + 2)] = d;
                            dataDisposed[generatorToken + (4 * i + 3)] = a;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The destination has three bytes per pixel and no alpha, while the source keeps its
        /// four-byte layout, so the two arrays advance by different strides, 3·i and 4·i.
        /// </summary>
        internal override void DisconnectCommand(byte[] dataDisposed, int generatorToken, int messageEnabled, byte[] 
            lockList, int generatorPosition, byte[] childValues, int childName)
        {
            {
                byte a;
                byte b;
                byte c;
                // The destination alpha is fixed at 255 because the target has no alpha byte; it
                // is never read from or written to the array.
                var d = (byte)255;

                byte e;
                byte f;
                byte g;
                byte h;

                int i = 0;

                for (; i < messageEnabled; i++)
                {
                    if (childValues[childName + i] != 0)
                    {
                        f = lockList[generatorPosition + (4 * i)];
                        g = lockList[generatorPosition + (4 * i + 1)];
                        h = lockList[generatorPosition + (4 * i + 2)];
                        e = lockList[generatorPosition + (4 * i + 3)];

                        if (childValues[childName + i] < 255)
                        {
                            f = (byte)((f * childValues[childName + i] + 255) >> 8);
                            g = (byte)((g * childValues[childName + i] + 255) >> 8);
                            h = (byte)((h * childValues[childName + i] + 255) >> 8);
                            e = (byte)((e * childValues[childName + i] + 255) >> 8);
                        }

                        if (e != 0)
                        {
                            // Here a holds the third colour byte, not an alpha, since there is no
                            // alpha byte to read.
                            b = dataDisposed[generatorToken + (3 * i)];
                            c = dataDisposed[generatorToken + (3 * i + 1)];
                            a = dataDisposed[generatorToken + (3 * i + 2)];

                            // aa is always 0 because d is 255, so the f·aa terms drop out and each
                            // channel reduces to min(f·255, b·e) + b·(255 − e), rounded and
                            // shifted by 8.
                            var aa = (byte)(255 - d);
                            var ee = (byte)(255 - e);

                            // f = 200, b = 100, e = 255: min(51000, 25500) = 25500, and (25500 +
                            // 255) >> 8 = 100. With a scaled f = 100, e = 128 and b = 200:
                            // min(25500, 25600) + 200·127 = 50900, and (50900 + 255) >> 8 = 199.
                            b = (byte)(System.Math.Min(f * d, b * e) + f * aa + b * ee + 255 >> 8);
                            c = (byte)(System.Math.Min(g * d, c * e) + g * aa + c * ee + 255 >> 8);
                            a = (byte)(System.Math.Min(h * d, a * e) + h * aa + a * ee + 255 >> 8);

                            // No alpha is stored, so only the three colour bytes are written back.
                            dataDisposed[generatorToken + (3 * i)] = b;
                            dataDisposed[generatorToken + (3 * i + 1)] = c;
                            dataDisposed[generatorToken + (3 * i + 2)] = a;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Three-byte destination with no alpha, fed by one packed colour for every pixel; the mask
        /// is read from generatorPosition starting at childValues.
        /// </summary>
        internal override void DisconnectCommand(byte[] dataDisposed, int generatorToken, int messageEnabled, int lockList,
            byte[] generatorPosition, int childValues)
        {
            {
                byte a;
                byte b;
                byte c;
                var d = (byte)255;

                byte e;
                byte f;
                byte g;
                byte h;

                int i = 0;

                for (; i < messageEnabled; i++)
                {
                    if (generatorPosition[childValues + i] != 0)
                    {
                        // Unpacked per pixel because scaling by the mask overwrites these bytes.
                        e = (byte)((lockList >> 24) & 0XFF);
                        f = (byte)((lockList >> 16) & 0XFF);
                        g = (byte)((lockList >> 8) & 0XFF);
                        h = (byte)(lockList & 0XFF);

                        if (generatorPosition[childValues + i] < 255)
                        {
                            f = (byte)((f * generatorPosition[childValues + i] + 255) >> 8);
                            g = (byte)((g * generatorPosition[childValues + i] + 255) >> 8);
                            h = (byte)((h * generatorPosition[childValues + i] + 255) >> 8);
                            e = (byte)((e * generatorPosition[childValues + i] + 255) >> 8);
                        }

                        if (e != 0)
                        {
                            b = dataDisposed[generatorToken + (3 * i)];
                            c = dataDisposed[generatorToken + (3 * i + 1)];
                            a = dataDisposed[generatorToken + (3 * i + 2)];

                            var aa = (byte)(255 - d);
                            var ee = (byte)(255 - e);

                            b = (byte)(System.Math.Min(f * d, b * e) + f * aa + b * ee + 255 >> 8);
                            c = (byte)(System.Math.Min(g * d, c * e) + g * aa + c * ee + 255 >> 8);
                            a = (byte)(System.Math.Min(h * d, a * e) + h * aa + a * ee + 255 >> 8);

                            dataDisposed[generatorToken + (3 * i)] = b;
                            dataDisposed[generatorToken + (3 * i + 1)] = c;
                            dataDisposed[generatorToken + (3 * i + 2)] = a;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Grey with alpha, two bytes per source pixel (value, then alpha), onto a one-byte opaque
        /// grey destination. The grey value and the alpha are both scaled by the mask.
        /// </summary>
        internal override void BuildMemory(byte[] dataDisposed, int generatorToken, int messageEnabled, byte[] lockList,
            int generatorPosition, byte[] childValues, int childName)
        {
            // Because a never changes, t1 below is always 0.
            var a = (byte)255;

            {
                byte b;
                byte c;
                byte d;

                int e = 0;

                for (; e < messageEnabled; e++)
                {
                    if (childValues[childName + e] != 0)
                    {
                        // The source stride is two bytes, grey at 2·e and alpha at 2·e + 1, while
                        // destination and mask advance one byte per pixel.
                        d = lockList[generatorPosition + (2 * e)];
                        c = lockList[generatorPosition + (2 * e + 1)];


                        // Scaling uses (x·m + 255) >> 8, e.g. grey 255 with mask 64 gives (16320 +
                        // 255) >> 8 = 64.
                        if (childValues[childName + e] < 255)
                        {
                            d = (byte)((d * childValues[childName + e] + 255) >> 8);
                            c = (byte)((c * childValues[childName + e] + 255) >> 8);
                        }

                        // A zero alpha after scaling contributes nothing, so the destination byte
                        // is left as is.
                        if (c != 0)
                        {
                            b = dataDisposed[generatorToken + e];

                            var t1 = (byte)(255 - a);
                            var t2 = (byte)(255 - c);

                            // With t1 = 0 this is min(d·255, b·c) + b·(255 − c), rounded and
                            // shifted by 8; d = 50, c = 255, b = 120 gives (12750 + 255) >> 8 =
                            // 50, the darker value.
                            b = (byte)(System.Math.Min(d * a, b * c) + d * t1 + b * t2 + 255 >> 8);

                            dataDisposed[generatorToken + e] = b;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One packed colour for every pixel, of which only the low two bytes are used: bits 8–15
        /// as alpha and bits 0–7 as grey. The mask comes from generatorPosition starting at
        /// childValues.
        /// </summary>
        internal override void BuildMemory(byte[] dataDisposed, int generatorToken, int messageEnabled, int lockList, 
            byte[] generatorPosition, int childValues)
        {
            var a = (byte)255;

            {
                byte b;
                byte c;
                byte d;

                int e = 0;

                for (; e < messageEnabled; e++)
                {
                    if (generatorPosition[childValues + e] != 0)
                    {
                        // Read inside the loop because the mask scaling below overwrites c and d
                        // on each pixel.
                        c = (byte)((lockList >> 8) & 0XFF);
                        d = (byte)(lockList & 0XFF);


                        if (generatorPosition[childValues + e] < 255)
                        {
                            d = (byte)((d * generatorPosition[childValues + e] + 255) >> 8);
                            c = (byte)((c * generatorPosition[childValues + e] + 255) >> 8);
                        }

                        if (c != 0)
                        {
                            b = dataDisposed[generatorToken + e];

                            var t1 = (byte)(255 - a);
                            var t2 = (byte)(255 - c);

                            b = (byte)(System.Math.Min(d * a, b * c) + d * t1 + b * t2 + 255 >> 8);

                            // Only the grey byte is written, since the destination stores no
                            // alpha.
                            dataDisposed[generatorToken + e] = b;
                        }
                    }
                }
            }
        }
    }
}
