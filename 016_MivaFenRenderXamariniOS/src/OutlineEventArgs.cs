/*
 * Blends source pixels into a destination buffer in place with a three-branch soft-light formula
 * computed in doubles, for packed int pixels, four-byte pixels with alpha last, and three-byte
 * pixels without alpha. Each source channel and alpha is weighted by the pixel's mask byte and
 * mapped to 0-1. Each colour channel then picks a branch by comparing twice the source channel
 * with source alpha, and eight times the destination channel with destination alpha. Results are
 * rounded back to bytes, and where the destination stores alpha, it is merged separately as an
 * integer union.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Holds no fields; every override works only on the arrays and values passed in.
    /// </summary>
    internal class OutlineEventArgs : ContextResolver
    {
        /// <summary>
        /// Packed int pixels with alpha in bits 24-31: pixel p uses source versionSet[valuesLength
        /// + p], mask byte nextData[variable + p] and destination activeValues[urlDisposed + p].
        /// </summary>
        internal override void ConnectComponent(int[] activeValues, int urlDisposed, int keywordsMap, int[] versionSet, int valuesLength, byte[] nextData, int variable)
        {
            byte a, b, c, d, e, f, g;
            for (var p = 0; p < keywordsMap; p++)
            {
                if (nextData[variable + p] == 0)
                    continue;
                e = (byte)((versionSet[valuesLength + p] >> 24) & 0xff);
                var i = (byte)((versionSet[valuesLength + p] >> 16) & 0xff);
                f = (byte)((versionSet[valuesLength + p] >> 8) & 0xff);
                g = (byte)((versionSet[valuesLength + p]) & 0xff);

                // Dividing by 65025 (255 * 255) applies the mask and maps to 0-1 in one step. A
                // channel of 255 under a mask of 255 gives exactly 1.0, and under a mask of 128 it
                // gives 32640 / 65025, about 0.502.
                var h = i * nextData[variable + p] / 65025.0;
                var j = f * nextData[variable + p] / 65025.0;
                var k = g * nextData[variable + p] / 65025.0;
                var l = e * nextData[variable + p] / 65025.0;

                // l is the weighted source alpha; when it is zero, the destination pixel is not
                // read or written.
                if (l <= 0)
                    continue;

                a = (byte)((activeValues[urlDisposed + p] >> 24) & 0xff);
                b = (byte)((activeValues[urlDisposed + p] >> 16) & 0xff);
                c = (byte)((activeValues[urlDisposed + p] >> 8) & 0xff);
                d = (byte)((activeValues[urlDisposed + p] >> 0) & 0xff);
                var m = b / 255.0;
                var n = c / 255.0;
                var o = d / 255.0;
                // A destination alpha of zero is read as 1 only for the divisions by p1 below, so
                // they never divide by zero; the alpha union at the end still uses the real value.
                var q = a == 0 ? 1 : a;
                var p1 = q / 255.0;

                // e is scaled by the mask only now, after l was built from its unscaled value;
                // moving this above the computation of l would apply the mask twice to the blend
                // alpha.
                if (nextData[variable + p] < 255)
                    e = (byte)(e * nextData[variable + p] + 0xff >> 8);

                // The first branch applies when the source channel is below half its alpha.
                // Example with l = 1, p1 = 1, h = 0.25 and m = 0.5: 0.5 * (1 + 0.5 * (0.5 - 1)) =
                // 0.375. The trailing terms h * (1 - p1) and m * (1 - l) add the part of each side
                // not covered by the other, and both vanish when both alphas are 1.
                if (2 * h < l)
                    m = m * (l + (1 - m / p1) * (2 * h - l)) + h * (1 - p1) + m * (1 - l);
                else if (8 * m <= p1)
                    m = m * (l + (1 - m / p1) * (2 * h - l) * (3 - 8 * m / p1)) + h * (1 - p1) + m * (1 - l);
                else
                    m = m * l + (Math.Sqrt(m / p1) * p1 - m) * (2 * h - l) + h * (1 - p1) + m * (1 - l);

                // The second branch applies when the source is at least half its alpha and the
                // destination channel is at most an eighth of its alpha. The third branch uses a
                // square root, e.g. h = 0.75 and m = 0.5 with both alphas 1 give 0.5 + (0.7071 -
                // 0.5) * 0.5 ≈ 0.6036.
                if (2 * j < l)
                    n = n * (l + (1 - n / p1) * (2 * j - l)) + j * (1 - p1) + n * (1 - l);
                else if (8 * n <= p1)
                    n = n * (l + (1 - n / p1) * (2 * j - l) * (3 - 8 * n / p1)) + j * (1 - p1) + n * (1 - l);
                else
                    n = n * l + (Math.Sqrt(n / p1) * p1 - n) * (2 * j - l) + j * (1 - p1) + n * (1 - l);

                if (2 * k < l)
                    o = o * (l + (1 - o / p1) * (2 * k - l)) + k * (1 - p1) + o * (1 - l);
                else if (8 * o <= p1)
                    o = o * (l + (1 - o / p1) * (2 * k - l) * (3 - 8 * o / p1)) + k * (1 - p1) + o * (1 - l);
                else
                    o = o * l + (Math.Sqrt(o / p1) * p1 - o) * (2 * k - l) + k * (1 - p1) + o * (1 - l);

                // Conversion back to bytes rounds half up: 0.6036 * 255 + 0.5 = 154.4, stored as
                // 154.
                b = (byte)(m * 0xff + 0.5);
                c = (byte)(n * 0xff + 0.5);
                d = (byte)(o * 0xff + 0.5);
                // Example union: 128 over 128 gives 256 - ((16384 + 255) >> 8) = 256 - 64 = 192.
                a = (byte)(e + a - (e * a + 0xff >> 8));
                activeValues[urlDisposed + p] = (a << 24) + (b << 16) + (c << 8) + (d << 0);
            }
        }

        /// <summary>
        /// One packed colour is unpacked into e-h once before the loop, and valuesLength[nextData +
        /// p] is the mask byte of pixel p.
        /// </summary>
        internal override void ConnectComponent(int[] activeValues, int urlDisposed, int keywordsMap, int versionSet, byte[] valuesLength, int nextData)
        {
            byte a, b, c, d;
            var e = (byte)((versionSet >> 24) & 0xff);
            var f = (byte)((versionSet >> 16) & 0xff);
            var g = (byte)((versionSet >> 8) & 0xff);
            var h = (byte)((versionSet >> 0) & 0xff);
            for (var p = 0; p < keywordsMap; p++)
            {
                if (valuesLength[nextData + p] == 0)
                    continue;
                // Here f, g and h are the channels and e the alpha, so i-k are the weighted
                // channels and l the weighted alpha.
                var i = f * valuesLength[nextData + p] / 65025.0;
                var j = g * valuesLength[nextData + p] / 65025.0;
                var k = h * valuesLength[nextData + p] / 65025.0;
                var l = e * valuesLength[nextData + p] / 65025.0;
                if (l <= 0)
                    continue;
                a = (byte)((activeValues[urlDisposed + p] >> 24) & 0xff);
                b = (byte)((activeValues[urlDisposed + p] >> 16) & 0xff);
                c = (byte)((activeValues[urlDisposed + p] >> 8) & 0xff);
                d = (byte)((activeValues[urlDisposed + p] >> 0) & 0xff);
                var m = b / 255.0;
                var n = c / 255.0;
                var o = d / 255.0;
                var q = a == 0 ? 1 : a;
                var p1 = q / 255.0;

                // The mask-scaled alpha goes into s, so e keeps the unscaled alpha shared by every
                // pixel; scaling e itself would compound the mask from one pixel to the next.
                var s = e;
                if (valuesLength[nextData + p] < 255)
                    s = (byte)(s * valuesLength[nextData + p] + 0xff >> 8);

                if (2 * i < l)
                    m = m * (l + (1 - m / p1) * (2 * i - l)) + i * (1 - p1) + m * (1 - l);
                else if (8 * m <= p1)
                    m = m * (l + (1 - m / p1) * (2 * i - l) * (3 - 8 * m / p1)) + i * (1 - p1) + m * (1 - l);
                else
                    m = m * l + (Math.Sqrt(m / p1) * p1 - m) * (2 * i - l) + i * (1 - p1) + m * (1 - l);

                if (2 * j < l)
                    n = n * (l + (1 - n / p1) * (2 * j - l)) + j * (1 - p1) + n * (1 - l);
                else if (8 * n <= p1)
                    n = n * (l + (1 - n / p1) * (2 * j - l) * (3 - 8 * n / p1)) + j * (1 - p1) + n * (1 - l);
                else
                    n = n * l + (Math.Sqrt(n / p1) * p1 - n) * (2 * j - l) + j * (1 - p1) + n * (1 - l);

                if (2 * k < l)
                    o = o * (l + (1 - o / p1) * (2 * k - l)) + k * (1 - p1) + o * (1 - l);
                else if (8 * o <= p1)
                    o = o * (l + (1 - o / p1) * (2 * k - l) * (3 - 8 * o / p1)) + k * (1 - p1) + o * (1 - l);
                else
                    o = o * l + (Math.Sqrt(o / p1) * p1 - o) * (2 * k - l) + k * (1 - p1) + o * (1 - l);

                b = (byte)(m * 0xff + 0.5);
                c = (byte)(n * 0xff + 0.5);
                d = (byte)(o * 0xff + 0.5);
                a = (byte)(s + a - (s * a + 0xff >> 8));
                activeValues[urlDisposed + p] = (a << 24) + (b << 16) + (c << 8) + (d << 0);
            }
        }

        /// <summary>
        /// Four-byte pixels with colour in bytes 0-2 and alpha in byte 3, for both source and
        /// destination: pixel p sits at offset + 4 * p, and the mask stays one byte per pixel.
        /// </summary>
        internal override void ConnectComponent(byte[] activeValues, int urlDisposed, int keywordsMap, byte[] versionSet, int valuesLength, byte[] nextData, int variable)
        {
            byte a, b, c, d, e, f, g;
            for (var p = 0; p < keywordsMap; p++)
            {
                if (nextData[variable + p] == 0)
                    continue;
                // q, f and g are the source channels and e the source alpha here.
                var q = versionSet[valuesLength + 4 * p + 0];
                f = versionSet[valuesLength + 4 * p + 1];
                g = versionSet[valuesLength + 4 * p + 2];
                e = versionSet[valuesLength + 4 * p + 3];

                var i = q * nextData[variable + p] / 65025.0;
                var j = f * nextData[variable + p] / 65025.0;
                var k = g * nextData[variable + p] / 65025.0;
                var l = e * nextData[variable + p] / 65025.0;

                if (l <= 0)
                    continue;

                b = activeValues[urlDisposed + 4 * p + 0];
                c = activeValues[urlDisposed + 4 * p + 1];
                d = activeValues[urlDisposed + 4 * p + 2];
                a = activeValues[urlDisposed + 4 * p + 3];
                var m = b / 255.0;
                var n = c / 255.0;
                var o = d / 255.0;
                var r = a == 0 ? 1 : a;
                var p1 = r / 255.0;

                if (nextData[variable + p] < 255)
                    e = (byte)(e * nextData[variable + p] + 0xff >> 8);

                if (2 * i < l)
                    m = m * (l + (1 - m / p1) * (2 * i - l)) + i * (1 - p1) + m * (1 - l);
                else if (8 * m <= p1)
                    m = m * (l + (1 - m / p1) * (2 * i - l) * (3 - 8 * m / p1)) + i * (1 - p1) + m * (1 - l);
                else
                    m = m * l + (Math.Sqrt(m / p1) * p1 - m) * (2 * i - l) + i * (1 - p1) + m * (1 - l);

                if (2 * j < l)
                    n = n * (l + (1 - n / p1) * (2 * j - l)) + j * (1 - p1) + n * (1 - l);
                else if (8 * n <= p1)
                    n = n * (l + (1 - n / p1) * (2 * j - l) * (3 - 8 * n / p1)) + j * (1 - p1) + n * (1 - l);
                else
                    n = n * l + (Math.Sqrt(n / p1) * p1 - n) * (2 * j - l) + j * (1 - p1) + n * (1 - l);

                if (2 * k < l)
                    o = o * (l + (1 - o / p1) * (2 * k - l)) + k * (1 - p1) + o * (1 - l);
                else if (8 * o <= p1)
                    o = o * (l + (1 - o / p1) * (2 * k - l) * (3 - 8 * o / p1)) + k * (1 - p1) + o * (1 - l);
                else
                    o = o * l + (Math.Sqrt(o / p1) * p1 - o) * (2 * k - l) + k * (1 - p1) + o * (1 - l);

                b = (byte)(m * 0xff + 0.5);
                c = (byte)(n * 0xff + 0.5);
                d = (byte)(o * 0xff + 0.5);
                // Alpha goes back into byte 3 after the three blended channels, keeping the
                // colour-then-alpha layout.
                a = (byte)(e + a - (e * a + 0xff >> 8));
                activeValues[urlDisposed + 4 * p + 0] = b;
                activeValues[urlDisposed + 4 * p + 1] = c;
                activeValues[urlDisposed + 4 * p + 2] = d;
                activeValues[urlDisposed + 4 * p + 3] = a;
            }
        }

        /// <summary>
        /// Alpha comes from bits 24-31 and the channels from the lower three bytes into destination
        /// bytes 0-2; s again carries the per-pixel scaled alpha so that e stays fixed across the
        /// loop.
        /// </summary>
        internal override void ConnectComponent(byte[] activeValues, int urlDisposed, int keywordsMap, int versionSet, byte[] valuesLength, int nextData)
        {
            byte a, b, c, d;
            var e = (byte)((versionSet >> 24) & 0xff);
            var f = (byte)((versionSet >> 16) & 0xff);
            var g = (byte)((versionSet >> 8) & 0xff);
            var h = (byte)((versionSet >> 0) & 0xff);
            for (var p = 0; p < keywordsMap; p++)
            {
                if (valuesLength[nextData + p] == 0)
                    continue;
                var i = f * valuesLength[nextData + p] / 65025.0;
                var j = g * valuesLength[nextData + p] / 65025.0;
                var k = h * valuesLength[nextData + p] / 65025.0;
                var l = e * valuesLength[nextData + p] / 65025.0;
                if (l <= 0)
                    continue;
                b = activeValues[urlDisposed + 4 * p + 0];
                c = activeValues[urlDisposed + 4 * p + 1];
                d = activeValues[urlDisposed + 4 * p + 2];
                a = activeValues[urlDisposed + 4 * p + 3];
                var m = b / 255.0;
                var n = c / 255.0;
                var o = d / 255.0;
                var q = a == 0 ? 1 : a;
                var p1 = q / 255.0;

                var s = e;
                if (valuesLength[nextData + p] < 255)
                    s = (byte)(s * valuesLength[nextData + p] + 0xff >> 8);

                if (2 * i < l)
                    m = m * (l + (1 - m / p1) * (2 * i - l)) + i * (1 - p1) + m * (1 - l);
                else if (8 * m <= p1)
                    m = m * (l + (1 - m / p1) * (2 * i - l) * (3 - 8 * m / p1)) + i * (1 - p1) + m * (1 - l);
                else
                    m = m * l + (Math.Sqrt(m / p1) * p1 - m) * (2 * i - l) + i * (1 - p1) + m * (1 - l);

                if (2 * j < l)
                    n = n * (l + (1 - n / p1) * (2 * j - l)) + j * (1 - p1) + n * (1 - l);
                else if (8 * n <= p1)
                    n = n * (l + (1 - n / p1) * (2 * j - l) * (3 - 8 * n / p1)) + j * (1 - p1) + n * (1 - l);
                else
                    n = n * l + (Math.Sqrt(n / p1) * p1 - n) * (2 * j - l) + j * (1 - p1) + n * (1 - l);

                if (2 * k < l)
                    o = o * (l + (1 - o / p1) * (2 * k - l)) + k * (1 - p1) + o * (1 - l);
                else if (8 * o <= p1)
                    o = o * (l + (1 - o / p1) * (2 * k - l) * (3 - 8 * o / p1)) + k * (1 - p1) + o * (1 - l);
                else
                    o = o * l + (Math.Sqrt(o / p1) * p1 - o) * (2 * k - l) + k * (1 - p1) + o * (1 - l);

                b = (byte)(m * 0xff + 0.5);
                c = (byte)(n * 0xff + 0.5);
                d = (byte)(o * 0xff + 0.5);
                a = (byte)(s + a - (s * a + 0xff >> 8));
                activeValues[urlDisposed + 4 * p + 0] = b;
                activeValues[urlDisposed + 4 * p + 1] = c;
                activeValues[urlDisposed + 4 * p + 2] = d;
                activeValues[urlDisposed + 4 * p + 3] = a;
            }
        }

        /// <summary>
        /// The destination has three bytes per pixel and no alpha, while the source is still four
        /// bytes per pixel with alpha last. The destination is taken as opaque, and only its three
        /// colour bytes are written.
        /// </summary>
        internal override void CopyPackage(byte[] activeValues, int urlDisposed, int keywordsMap, byte[] versionSet, int valuesLength, byte[] nextData, int variable)
        {
            byte a, b, c, d, e, f, g;
            for (var p = 0; p < keywordsMap; p++)
            {
                if (nextData[variable + p] == 0)
                    continue;
                var q = versionSet[valuesLength + 4 * p + 0];
                f = versionSet[valuesLength + 4 * p + 1];
                g = versionSet[valuesLength + 4 * p + 2];
                e = versionSet[valuesLength + 4 * p + 3];

                var i = q * nextData[variable + p] / 65025.0;
                var j = f * nextData[variable + p] / 65025.0;
                var k = g * nextData[variable + p] / 65025.0;
                var l = e * nextData[variable + p] / 65025.0;

                if (l <= 0)
                    continue;

                b = activeValues[urlDisposed + 3 * p + 0];
                c = activeValues[urlDisposed + 3 * p + 1];
                d = activeValues[urlDisposed + 3 * p + 2];
                // With a fixed at 255, p1 is 1, so m / p1 is just m and each source term times (1
                // - p1) drops out; only the destination term times (1 - l) brings back the
                // uncovered part.
                a = 0xff;
                var m = b / 255.0;
                var n = c / 255.0;
                var o = d / 255.0;
                var r = a == 0 ? 1 : a;
                var p1 = r / 255.0;

                if (nextData[variable + p] < 255)
                    e = (byte)(e * nextData[variable + p] + 0xff >> 8);

                // With destination alpha 1, the first branch reduces to m * (l + (1 - m) * (2 * i
                // - l)) + m * (1 - l).
                if (2 * i < l)
                    m = m * (l + (1 - m / p1) * (2 * i - l)) + i * (1 - p1) + m * (1 - l);
                else if (8 * m <= p1)
                    m = m * (l + (1 - m / p1) * (2 * i - l) * (3 - 8 * m / p1)) + i * (1 - p1) + m * (1 - l);
                else
                    m = m * l + (Math.Sqrt(m / p1) * p1 - m) * (2 * i - l) + i * (1 - p1) + m * (1 - l);

                if (2 * j < l)
                    n = n * (l + (1 - n / p1) * (2 * j - l)) + j * (1 - p1) + n * (1 - l);
                else if (8 * n <= p1)
                    n = n * (l + (1 - n / p1) * (2 * j - l) * (3 - 8 * n / p1)) + j * (1 - p1) + n * (1 - l);
                else
                    n = n * l + (Math.Sqrt(n / p1) * p1 - n) * (2 * j - l) + j * (1 - p1) + n * (1 - l);

                if (2 * k < l)
                    o = o * (l + (1 - o / p1) * (2 * k - l)) + k * (1 - p1) + o * (1 - l);
                else if (8 * o <= p1)
                    o = o * (l + (1 - o / p1) * (2 * k - l) * (3 - 8 * o / p1)) + k * (1 - p1) + o * (1 - l);
                else
                    o = o * l + (Math.Sqrt(o / p1) * p1 - o) * (2 * k - l) + k * (1 - p1) + o * (1 - l);

                b = (byte)(m * 0xff + 0.5);
                c = (byte)(n * 0xff + 0.5);
                d = (byte)(o * 0xff + 0.5);
                activeValues[urlDisposed + 3 * p + 0] = b;
                activeValues[urlDisposed + 3 * p + 1] = c;
                activeValues[urlDisposed + 3 * p + 2] = d;
            }
        }
    }
}
