/*
 * Blends a run of pixels into a destination buffer in place, for four destination layouts: packed
 * ints with alpha in bits 24-31, four bytes per pixel with alpha last, three bytes per pixel
 * without alpha, and one byte per pixel. Each layout has one overload that reads a source value
 * per pixel and one that applies a single packed colour to every pixel. Each pixel is weighted by
 * its own mask byte and left alone when that byte or the weighted source alpha is zero. No state
 * survives between calls.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Screen-mode compositing (slot 2 of the blend table): each pixel is the screen union of source
    /// and destination after both are multiplied by their own alpha.
    /// </summary>
    internal class ComponentContext : ContextResolver
    {
        /// <summary>
        /// Pixel p reads versionSet[valuesLength + p] and mask byte nextData[variable + p], and
        /// rewrites activeValues[urlDisposed + p]. Each array must hold keywordsMap entries from
        /// its offset, and a keywordsMap of zero or less changes nothing.
        /// </summary>
        internal override void ConnectComponent(int[] activeValues, int urlDisposed, int keywordsMap, int[] versionSet, int valuesLength, byte[] nextData, int variable)
        {
            // a-d hold the destination alpha and channels and e-g its premultiplied channels; h-k
            // hold the source alpha and channels and l-n its premultiplied channels.
            byte a, b, c, d, e, f, g, h, i, j, k, l, m, n;
            for (var p = 0; p < keywordsMap; p++)
            {
                // With a zero mask byte, neither the source nor the destination of that pixel is
                // read.
                if (nextData[variable + p] == 0)
                    continue;
                h = (byte)((versionSet[valuesLength + p] >> 24) & 0xff);
                i = (byte)((versionSet[valuesLength + p] >> 16) & 0xff);
                j = (byte)((versionSet[valuesLength + p] >> 8) & 0xff);
                k = (byte)((versionSet[valuesLength + p]) & 0xff);

                // Partial coverage scales alpha and colour alike with (x * mask + 255) >> 8, a
                // rounded integer form of x * mask / 255. For example, a source alpha of 255 under
                // a mask of 128 gives (32640 + 255) >> 8 = 128. A mask of 255 is skipped because
                // at that value the formula returns x unchanged.
                if (nextData[variable + p] < 255)
                {
                    i = (byte)(i * nextData[variable + p] + 0xff >> 8);
                    j = (byte)(j * nextData[variable + p] + 0xff >> 8);
                    k = (byte)(k * nextData[variable + p] + 0xff >> 8);
                    h = (byte)(h * nextData[variable + p] + 0xff >> 8);
                }

                // A source alpha of zero, whether stored or produced by mask scaling, leaves the
                // pixel as it was. It also keeps the later division from seeing zero: with h at
                // least 1, the union h + a - (h * a + 255 >> 8) is never below h.
                if (h != 0)
                {
                    // Multiplying by an alpha of 255 is exact here, because (x * 255 + 255) >> 8
                    // equals x for every byte x.
                    l = (byte)(i * h + 0xff >> 8);
                    m = (byte)(j * h + 0xff >> 8);
                    n = (byte)(k * h + 0xff >> 8);
                    // The destination colour is premultiplied by its own alpha before the blend,
                    // as the source colour was.
                    a = (byte)((activeValues[urlDisposed + p] >> 24) & 0xff);
                    b = (byte)((activeValues[urlDisposed + p] >> 16) & 0xff);
                    c = (byte)((activeValues[urlDisposed + p] >> 8) & 0xff);
                    d = (byte)((activeValues[urlDisposed + p] >> 0) & 0xff);
                    e = (byte)(b * a + 0xff >> 8);
                    f = (byte)(c * a + 0xff >> 8);
                    g = (byte)(d * a + 0xff >> 8);

                    // Worked example, opaque grey 128 over opaque grey 64: 128 + 64 - ((8192 +
                    // 255) >> 8) = 192 - 32 = 160, lighter than either input.
                    b = (byte)(l + e - (l * e + 0xff >> 8));
                    c = (byte)(m + f - (m * f + 0xff >> 8));
                    d = (byte)(n + g - (n * g + 0xff >> 8));
                    // The alpha union keeps 255 over 255 at 255, and turns 128 over 0 into 128 + 0
                    // - 0 = 128.
                    a = (byte)(h + a - (h * a + 0xff >> 8));
                    // Adding a / 2 rounds the division, and Min caps the result at 255. In the
                    // grey example (160 * 255 + 127) / 255 = 160, so the pixel becomes alpha 255
                    // with all channels 160.
                    b = (byte)System.Math.Min(0xff, (b * 0xff + a / 2) / a);
                    c = (byte)System.Math.Min(0xff, (c * 0xff + a / 2) / a);
                    d = (byte)System.Math.Min(0xff, (d * 0xff + a / 2) / a);
                    // The stored colour is divided back by the new alpha.
                    activeValues[urlDisposed + p] = (a << 24) + (b << 16) + (c << 8) + (d << 0);
                }
            }
        }

        /// <summary>
        /// Uses the same blend as the overload above, but versionSet is one packed colour for all
        /// pixels and valuesLength[nextData + p] is the mask byte of pixel p.
        /// </summary>
        internal override void ConnectComponent(int[] activeValues, int urlDisposed, int keywordsMap, int versionSet, byte[] valuesLength, int nextData)
        {
            byte a, b, c, d, e, f, g, h, i, j, k, l, m, n;

            for (var p = 0; p < keywordsMap; p++)
            {
                if (valuesLength[nextData + p] == 0)
                    continue;
                // The colour is unpacked again for each pixel because the mask scaling below
                // overwrites h-k; unpacking it once before the loop would carry one pixel's
                // scaling into the next.
                h = (byte)((versionSet >> 24) & 0xff);
                i = (byte)((versionSet >> 16) & 0xff);
                j = (byte)((versionSet >> 8) & 0xff);
                k = (byte)((versionSet) & 0xff);

                if (valuesLength[nextData + p] < 255)
                {
                    i = (byte)(i * valuesLength[nextData + p] + 0xff >> 8);
                    j = (byte)(j * valuesLength[nextData + p] + 0xff >> 8);
                    k = (byte)(k * valuesLength[nextData + p] + 0xff >> 8);
                    h = (byte)(h * valuesLength[nextData + p] + 0xff >> 8);
                }

                if (h != 0)
                {
                    l = (byte)(i * h + 0xff >> 8);
                    m = (byte)(j * h + 0xff >> 8);
                    n = (byte)(k * h + 0xff >> 8);
                    a = (byte)((activeValues[urlDisposed + p] >> 24) & 0xff);
                    b = (byte)((activeValues[urlDisposed + p] >> 16) & 0xff);
                    c = (byte)((activeValues[urlDisposed + p] >> 8) & 0xff);
                    d = (byte)((activeValues[urlDisposed + p] >> 0) & 0xff);
                    e = (byte)(b * a + 0xff >> 8);
                    f = (byte)(c * a + 0xff >> 8);
                    g = (byte)(d * a + 0xff >> 8);

                    b = (byte)(l + e - (l * e + 0xff >> 8));
                    c = (byte)(m + f - (m * f + 0xff >> 8));
                    d = (byte)(n + g - (n * g + 0xff >> 8));
                    a = (byte)(h + a - (h * a + 0xff >> 8));
                    b = (byte)System.Math.Min(0xff, (b * 0xff + a / 2) / a);
                    c = (byte)System.Math.Min(0xff, (c * 0xff + a / 2) / a);
                    d = (byte)System.Math.Min(0xff, (d * 0xff + a / 2) / a);
                    activeValues[urlDisposed + p] = (a << 24) + (b << 16) + (c << 8) + (d << 0);
                }
            }
        }

        /// <summary>
        /// Works on byte buffers with four bytes per pixel, colour in bytes 0-2 and alpha in byte
        /// 3, for both the source (versionSet from valuesLength) and the destination (activeValues
        /// from urlDisposed). Pixel p sits at offset + 4 * p, while the mask advances one byte per
        /// pixel.
        /// </summary>
        internal override void ConnectComponent(byte[] activeValues, int urlDisposed, int keywordsMap, byte[] versionSet, int valuesLength, byte[] nextData, int variable)
        {
            byte a, b, c, d, e, f, g, h, i, j, k, l, m, n;
            for (var p = 0; p < keywordsMap; p++)
            {
                if (nextData[variable + p] == 0)
                    continue;
                // Alpha comes from byte 3 here, where the int overloads take it from the top byte;
                // h-k keep the same roles.
                i = versionSet[valuesLength + 4 * p + 0];
                j = versionSet[valuesLength + 4 * p + 1];
                k = versionSet[valuesLength + 4 * p + 2];
                h = versionSet[valuesLength + 4 * p + 3];
                if (nextData[variable + p] < 255)
                {
                    i = (byte)(i * nextData[variable + p] + 0xff >> 8);
                    j = (byte)(j * nextData[variable + p] + 0xff >> 8);
                    k = (byte)(k * nextData[variable + p] + 0xff >> 8);
                    h = (byte)(h * nextData[variable + p] + 0xff >> 8);
                }
                if (h != 0)
                {
                    l = (byte)(i * h + 0xff >> 8);
                    m = (byte)(j * h + 0xff >> 8);
                    n = (byte)(k * h + 0xff >> 8);
                    b = activeValues[urlDisposed + 4 * p + 0];
                    c = activeValues[urlDisposed + 4 * p + 1];
                    d = activeValues[urlDisposed + 4 * p + 2];
                    a = activeValues[urlDisposed + 4 * p + 3];
                    e = (byte)(b * a + 0xff >> 8);
                    f = (byte)(c * a + 0xff >> 8);
                    g = (byte)(d * a + 0xff >> 8);

                    b = (byte)(l + e - (l * e + 0xff >> 8));
                    c = (byte)(m + f - (m * f + 0xff >> 8));
                    d = (byte)(n + g - (n * g + 0xff >> 8));
                    a = (byte)(h + a - (h * a + 0xff >> 8));
                    b = (byte)System.Math.Min(0xff, (b * 0xff + a / 2) / a);
                    c = (byte)System.Math.Min(0xff, (c * 0xff + a / 2) / a);
                    d = (byte)System.Math.Min(0xff, (d * 0xff + a / 2) / a);
                    activeValues[urlDisposed + 4 * p + 0] = b;
                    activeValues[urlDisposed + 4 * p + 1] = c;
                    activeValues[urlDisposed + 4 * p + 2] = d;
                    activeValues[urlDisposed + 4 * p + 3] = a;
                }
            }
        }

        /// <summary>
        /// The packed colour gives alpha from bits 24-31, and its three lower bytes go to
        /// destination bytes 0, 1 and 2 in order. It is unpacked inside the loop so that mask
        /// scaling does not carry over between pixels.
        /// </summary>
        internal override void ConnectComponent(byte[] activeValues, int urlDisposed, int keywordsMap, int versionSet, byte[] valuesLength, int nextData)
        {
            byte a, b, c, d, e, f, g, h, i, j, k, l, m, n;
            for (var p = 0; p < keywordsMap; p++)
            {
                if (valuesLength[nextData + p] == 0)
                    continue;
                h = (byte)((versionSet >> 24) & 0xff);
                i = (byte)((versionSet >> 16) & 0xff);
                j = (byte)((versionSet >> 8) & 0xff);
                k = (byte)((versionSet >> 0) & 0xff);
                if (valuesLength[nextData + p] < 255)
                {
                    i = (byte)(i * valuesLength[nextData + p] + 0xff >> 8);
                    j = (byte)(j * valuesLength[nextData + p] + 0xff >> 8);
                    k = (byte)(k * valuesLength[nextData + p] + 0xff >> 8);
                    h = (byte)(h * valuesLength[nextData + p] + 0xff >> 8);
                }
                if (h != 0)
                {
                    l = (byte)(i * h + 0xff >> 8);
                    m = (byte)(j * h + 0xff >> 8);
                    n = (byte)(k * h + 0xff >> 8);
                    b = activeValues[urlDisposed + 4 * p + 0];
                    c = activeValues[urlDisposed + 4 * p + 1];
                    d = activeValues[urlDisposed + 4 * p + 2];
                    a = activeValues[urlDisposed + 4 * p + 3];
                    e = (byte)(b * a + 0xff >> 8);
                    f = (byte)(c * a + 0xff >> 8);
                    g = (byte)(d * a + 0xff >> 8);

                    b = (byte)(l + e - (l * e + 0xff >> 8));
                    c = (byte)(m + f - (m * f + 0xff >> 8));
                    d = (byte)(n + g - (n * g + 0xff >> 8));
                    a = (byte)(h + a - (h * a + 0xff >> 8));
                    b = (byte)System.Math.Min(0xff, (b * 0xff + a / 2) / a);
                    c = (byte)System.Math.Min(0xff, (c * 0xff + a / 2) / a);
                    d = (byte)System.Math.Min(0xff, (d * 0xff + a / 2) / a);
                    activeValues[urlDisposed + 4 * p + 0] = b;
                    activeValues[urlDisposed + 4 * p + 1] = c;
                    activeValues[urlDisposed + 4 * p + 2] = d;
                    activeValues[urlDisposed + 4 * p + 3] = a;
                }
            }
        }

        /// <summary>
        /// The destination has three bytes per pixel and no alpha, addressed at urlDisposed + 3 *
        /// p; the source is still four bytes per pixel with alpha last. The destination counts as
        /// opaque, so a stays 255 and only the colour bytes are written.
        /// </summary>
        internal override void CopyPackage(byte[] activeValues, int urlDisposed, int keywordsMap, byte[] versionSet, int valuesLength, byte[] nextData, int variable)
        {
            var a = (byte)255;
            byte b, c, d, e, f, g, h, i, j, k, l, m, n;

            for (var p = 0; p < keywordsMap; p++)
            {
                if (nextData[variable + p] == 0)
                    continue;
                i = versionSet[valuesLength + 4 * p + 0];
                j = versionSet[valuesLength + 4 * p + 1];
                k = versionSet[valuesLength + 4 * p + 2];
                h = versionSet[valuesLength + 4 * p + 3];
                if (nextData[variable + p] < 255)
                {
                    i = (byte)(i * nextData[variable + p] + 0xff >> 8);
                    j = (byte)(j * nextData[variable + p] + 0xff >> 8);
                    k = (byte)(k * nextData[variable + p] + 0xff >> 8);
                    h = (byte)(h * nextData[variable + p] + 0xff >> 8);
                }
                if (h != 0)
                {
                    l = (byte)(i * h + 0xff >> 8);
                    m = (byte)(j * h + 0xff >> 8);
                    n = (byte)(k * h + 0xff >> 8);
                    b = activeValues[urlDisposed + 3 * p + 0];
                    c = activeValues[urlDisposed + 3 * p + 1];
                    d = activeValues[urlDisposed + 3 * p + 2];
                    // With a at 255 this leaves b-d unchanged, e.g. (100 * 255 + 255) >> 8 = 100.
                    e = (byte)(b * a + 0xff >> 8);
                    f = (byte)(c * a + 0xff >> 8);
                    g = (byte)(d * a + 0xff >> 8);

                    // The result is stored without a division because with an opaque destination
                    // the union alpha is 255, and dividing by 255 with rounding would return the
                    // same bytes.
                    b = (byte)(l + e - (l * e + 0xff >> 8));
                    c = (byte)(m + f - (m * f + 0xff >> 8));
                    d = (byte)(n + g - (n * g + 0xff >> 8));
                    activeValues[urlDisposed + 3 * p + 0] = b;
                    activeValues[urlDisposed + 3 * p + 1] = c;
                    activeValues[urlDisposed + 3 * p + 2] = d;
                }
            }
        }

        /// <summary>
        /// Same three-byte blend, with one packed colour for every pixel and valuesLength[nextData
        /// + p] as the mask byte of pixel p.
        /// </summary>
        internal override void CopyPackage(byte[] activeValues, int urlDisposed, int keywordsMap, int versionSet, byte[] valuesLength, int nextData)
        {
            var a = (byte)255;
            byte b, c, d, e, f, g, h, i, j, k, l, m, n;

            for (var p = 0; p < keywordsMap; p++)
            {
                if (valuesLength[nextData + p] == 0)
                    continue;
                h = (byte)((versionSet >> 24) & 0xff);
                i = (byte)((versionSet >> 16) & 0xff);
                j = (byte)((versionSet >> 8) & 0xff);
                k = (byte)((versionSet) & 0xff);
                if (valuesLength[nextData + p] < 255)
                {
                    i = (byte)(i * valuesLength[nextData + p] + 0xff >> 8);
                    j = (byte)(j * valuesLength[nextData + p] + 0xff >> 8);
                    k = (byte)(k * valuesLength[nextData + p] + 0xff >> 8);
                    h = (byte)(h * valuesLength[nextData + p] + 0xff >> 8);
                }
                if (h != 0)
                {
                    l = (byte)(i * h + 0xff >> 8);
                    m = (byte)(j * h + 0xff >> 8);
                    n = (byte)(k * h + 0xff >> 8);
                    b = activeValues[urlDisposed + 3 * p + 0];
                    c = activeValues[urlDisposed + 3 * p + 1];
                    d = activeValues[urlDisposed + 3 * p + 2];
                    e = (byte)(b * a + 0xff >> 8);
                    f = (byte)(c * a + 0xff >> 8);
                    g = (byte)(d * a + 0xff >> 8);

                    b = (byte)(l + e - (l * e + 0xff >> 8));
                    c = (byte)(m + f - (m * f + 0xff >> 8));
                    d = (byte)(n + g - (n * g + 0xff >> 8));
                    activeValues[urlDisposed + 3 * p + 0] = b;
                    activeValues[urlDisposed + 3 * p + 1] = c;
                    activeValues[urlDisposed + 3 * p + 2] = d;
                }
            }
        }

        /// <summary>
        /// The destination has one opaque byte per pixel at activeValues[urlDisposed + p]. The
        /// source has two bytes per pixel at versionSet[valuesLength + 2 * p]: a value followed by
        /// its alpha.
        /// </summary>
        internal override void TestLine(byte[] activeValues, int urlDisposed, int keywordsMap, byte[] versionSet, int valuesLength, byte[] nextData, int variable)
        {
            var a = (byte)255;
            byte b, c, d, e, f;

            for (var p = 0; p < keywordsMap; p++)
            {
                if (nextData[variable + p] == 0)
                    continue;
                // Here e is the source value and d its alpha; the letters differ from those in the
                // colour overloads.
                e = versionSet[valuesLength + 2 * p + 0];
                d = versionSet[valuesLength + 2 * p + 1];
                if (nextData[variable + p] < 255)
                {
                    e = (byte)(e * nextData[variable + p] + 0xff >> 8);
                    d = (byte)(d * nextData[variable + p] + 0xff >> 8);
                }
                if (d != 0)
                {
                    // Example: value 200 at alpha 128 premultiplies to (25600 + 255) >> 8 = 100,
                    // and over a destination of 100 that gives 100 + 100 - ((10000 + 255) >> 8) =
                    // 200 - 40 = 160.
                    f = (byte)(e * d + 0xff >> 8);
                    b = activeValues[urlDisposed + p];
                    c = (byte)(b * a + 0xff >> 8);
                    b = (byte)(f + c - (f * c + 0xff >> 8));
                    activeValues[urlDisposed + p] = b;
                }
            }
        }

        /// <summary>
        /// Alpha comes from bits 8-15 of versionSet and the value from bits 0-7, and higher bits
        /// are ignored. Both are extracted per pixel so that mask scaling does not carry across
        /// pixels.
        /// </summary>
        internal override void TestLine(byte[] activeValues, int urlDisposed, int keywordsMap, int versionSet, byte[] valuesLength, int nextData)
        {
            var a = (byte)255;
            byte b, c, d, e, f;
            for (var p = 0; p < keywordsMap; p++)
            {
                if (valuesLength[nextData + p] == 0)
                    continue;
                d = (byte)((versionSet >> 8) & 0xff);
                e = (byte)((versionSet) & 0xff);
                if (valuesLength[nextData + p] < 255)
                {
                    e = (byte)(e * valuesLength[nextData + p] + 0xff >> 8);
                    d = (byte)(d * valuesLength[nextData + p] + 0xff >> 8);
                }
                if (d != 0)
                {
                    f = (byte)(e * d + 0xff >> 8);
                    b = activeValues[urlDisposed + p];
                    c = (byte)(b * a + 0xff >> 8);
                    b = (byte)(f + c - (f * c + 0xff >> 8));
                    activeValues[urlDisposed + p] = b;
                }
            }
        }
    }
}
