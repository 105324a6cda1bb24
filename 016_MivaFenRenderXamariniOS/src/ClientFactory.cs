/*
 * Blends a source over a destination pixel span in place, one pixel per loop step, for five
 * destination layouts: RGBA packed in ints, RGBA bytes, RGB bytes, one-byte gray, and
 * gray-plus-alpha bytes. Each layout has two overloads: one reads a source color per pixel from an
 * array, and the other applies one packed color to every pixel. In every overload a coverage byte
 * gates each pixel: zero skips the pixel, values below 255 scale the source alpha, and 255 leaves
 * it whole. Colors are premultiplied with (x * y + 255) >> 8 and combined as a product term plus
 * each layer's share where the other is absent. Where the destination stores alpha, the result is
 * then divided back by the union alpha.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    using MivaFen.Graphics;
    using MivaFen.Graphics.Colors;
    using CLR;

    /// <summary>
    /// Overrides of the ContextResolver per-pixel blend hooks; the class holds no fields, so no
    /// state carries over between calls.
    /// </summary>
    internal class ClientFactory : ContextResolver
    {
        public ClientFactory()
        {
        }

        /// <summary>
        /// Per-pixel source form: versionSet[valuesLength + i] and activeValues[urlDisposed + i]
        /// are ints with alpha in bits 24-31, then red, green and blue, and nextData[variable + i]
        /// is the coverage byte for pixel i.
        /// </summary>
        internal override void ConnectComponent(int[] activeValues, int urlDisposed, int keywordsMap, int[] versionSet, int valuesLength, byte[] nextData, int variable)
        {
            byte r;
            byte g;
            byte b;
            byte a;

            byte sR;
            byte sG;
            byte sB;

            byte backR;
            byte backG;
            byte backB;

            byte vR;
            byte vG;
            byte vB;
            byte vA;

            // keywordsMap is the pixel count, and the three offsets let each array start
            // mid-buffer; only the arrays' own bounds checks apply.
            for (int i = 0; i < keywordsMap; i++)
            {
                // Zero coverage leaves the destination pixel untouched.
                if (nextData[variable + i] != 0)
                {
                    vA = (byte)((versionSet[valuesLength + i] >> 24) & 0xFF);
                    vR = (byte)((versionSet[valuesLength + i] >> 16) & 0xFF);
                    vG = (byte)((versionSet[valuesLength + i] >> 8) & 0xFF);
                    vB = (byte)(versionSet[valuesLength + i] & 0xFF);

                    // Full coverage skips the multiply; (x * 255 + 255) >> 8 returns x anyway, so
                    // this only saves work. For example, alpha 200 at coverage 128 becomes (25600
                    // + 255) >> 8 = 100.
                    if (nextData[variable + i] < 0xFF)
                    {
                        vA = (byte)((vA * nextData[variable + i] + 0xFF) >> 8);
                    }

                    // A source left with zero alpha after coverage cannot change anything, so the
                    // destination pixel is not rewritten.
                    if (vA != 0)
                    {

                        // Premultiply the source color; adding 255 before the shift makes 255 *
                        // 255 come back as 255, while 0 stays 0.
                        sR = (byte)((vR * vA + 0xFF) >> 8);
                        sG = (byte)((vG * vA + 0xFF) >> 8);
                        sB = (byte)((vB * vA + 0xFF) >> 8);

                        // The destination is stored straight, not premultiplied, in the same
                        // packing as the source.
                        a = (byte)((activeValues[urlDisposed + i] >> 24) & 0xFF);
                        r = (byte)((activeValues[urlDisposed + i] >> 16) & 0xFF);
                        g = (byte)((activeValues[urlDisposed + i] >> 8) & 0xFF);
                        b = (byte)(activeValues[urlDisposed + i] & 0xFF);


                        // An empty destination takes the straight source color and the
                        // coverage-scaled alpha as they are, which also keeps the later division
                        // by a away from zero.
                        if (a != 0)
                        {
                            backR = (byte)((r * a + 0xFF) >> 8);
                            backG = (byte)((g * a + 0xFF) >> 8);
                            backB = (byte)((b * a + 0xFF) >> 8);

                            // hideVA and vendSource are the inverse alphas of source and
                            // destination; they weight each color where the other layer does not
                            // cover it.
                            var hideVA = (byte)(0xFF - vA);
                            var vendSource = (byte)(0xFF - a);

                            // Premultiplied result: the product of both colors, plus the source
                            // over the uncovered part of the destination, plus the destination
                            // under the uncovered part of the source. At full alphas both inverse
                            // terms vanish, so sR 128 over backR 200 gives (25600 + 255) >> 8 =
                            // 100.
                            r = (byte)(((sR * backR + sR * vendSource + backR * hideVA + 0xFF) >> 8) & 0xFF);
                            g = (byte)(((sG * backG + sG * vendSource + backG * hideVA + 0xFF) >> 8) & 0xFF);
                            b = (byte)(((sB * backB + sB * vendSource + backB * hideVA + 0xFF) >> 8) & 0xFF);

                            // Union alpha, vA + a - vA * a / 255 rounded. The subtracted term
                            // never exceeds either alpha, so the result is at least a and is
                            // nonzero in this branch.
                            a = (byte)((vA + a - ((vA * a + 0xFF) >> 8)) & 0xFF);
                            // Divide out the union alpha, adding a / 2 first to round, and clamp
                            // at 255 so the byte cast cannot wrap.
                            r = (byte)System.Math.Min(0xFF, (r * 0xFF + a / 2) / a);
                            g = (byte)System.Math.Min(0xFF, (g * 0xFF + a / 2) / a);
                            b = (byte)System.Math.Min(0xFF, (b * 0xFF + a / 2) / a);
                        }
                        else
                        {
                            r = vR;
                            g = vG;
                            b = vB;
                            a = vA;
                        }

                        // Repack as alpha, red, green, blue; an alpha of 128 or more lands in the
                        // sign bit of the int.
                        activeValues[urlDisposed + i] = (((a << 24) + (r << 16) + (g << 8) + b));
                    }
                }
            }
        }

        /// <summary>
        /// Single-color form: versionSet is one packed alpha-red-green-blue int applied to every
        /// pixel, and valuesLength is the coverage array read from offset nextData. Otherwise it
        /// matches the per-pixel int overload.
        /// </summary>
        internal override void ConnectComponent(int[] activeValues, int urlDisposed, int keywordsMap, int versionSet, byte[] valuesLength, int nextData)
        {
            byte r;
            byte g;
            byte b;
            byte a;

            byte sR;
            byte sG;
            byte sB;

            byte backR;
            byte backG;
            byte backB;

            // The color channels are unpacked once, before the loop, because they do not change
            // from pixel to pixel.
            byte vR = (byte)((versionSet >> 16) & 0xFF);
            byte vG = (byte)((versionSet >> 8) & 0xFF);
            byte vB = (byte)(versionSet & 0xFF);
            byte vA;

            for (int i = 0; i < keywordsMap; i++)
            {
                if (valuesLength[nextData + i] != 0)
                {
                    // Alpha is reloaded on every iteration because the coverage scaling below
                    // overwrites vA.
                    vA = (byte)((versionSet >> 24) & 0xFF);

                    if (valuesLength[nextData + i] < 0xFF)
                    {
                        vA = (byte)((vA * valuesLength[nextData + i] + 0xFF) >> 8);
                    }

                    if (vA != 0)
                    {

                        sR = (byte)((vR * vA + 0xFF) >> 8);
                        sG = (byte)((vG * vA + 0xFF) >> 8);
                        sB = (byte)((vB * vA + 0xFF) >> 8);

                        a = (byte)((activeValues[urlDisposed + i] >> 24) & 0xFF);
                        r = (byte)((activeValues[urlDisposed + i] >> 16) & 0xFF);
                        g = (byte)((activeValues[urlDisposed + i] >> 8) & 0xFF);
                        b = (byte)(activeValues[urlDisposed + i] & 0xFF);

                        if (a != 0)
                        {
                            backR = (byte)((r * a + 0xFF) >> 8);
                            backG = (byte)((g * a + 0xFF) >> 8);
                            backB = (byte)((b * a + 0xFF) >> 8);

                            var hideVA = (byte)(0xFF - vA);
                            var vendSource = (byte)(0xFF - a);

                            r = (byte)(((sR * backR + sR * vendSource + backR * hideVA + 0xFF) >> 8) & 0xFF);
                            g = (byte)(((sG * backG + sG * vendSource + backG * hideVA + 0xFF) >> 8) & 0xFF);
                            b = (byte)(((sB * backB + sB * vendSource + backB * hideVA + 0xFF) >> 8) & 0xFF);

                            a = (byte)((vA + a - ((vA * a + 0xFF) >> 8)) & 0xFF);
                            r = (byte)System.Math.Min(0xFF, (r * 0xFF + a / 2) / a);
                            g = (byte)System.Math.Min(0xFF, (g * 0xFF + a / 2) / a);
                            b = (byte)System.Math.Min(0xFF, (b * 0xFF + a / 2) / a);
                        }
                        else
                        {
                            r = vR;
                            g = vG;
                            b = vB;
                            a = vA;
                        }

                        activeValues[urlDisposed + i] = (((a << 24) + (r << 16) + (g << 8) + b));
                    }
                }
            }
        }

        /// <summary>
        /// Byte RGBA form: source and destination are four bytes per pixel in red, green, blue,
        /// alpha order, so pixel i starts at valuesLength + 4 * i and at urlDisposed + 4 * i.
        /// </summary>
        internal override void ConnectComponent(byte[] activeValues, int urlDisposed, int keywordsMap, byte[] versionSet, int valuesLength, byte[] nextData, int variable)
        {
            byte r;
            byte g;
            byte b;
            byte a;

            byte sR;
            byte sG;
            byte sB;

            byte backR;
            byte backG;
            byte backB;

            byte vR;
            byte vG;
            byte vB;
            byte vA;

            for (int i = 0; i < keywordsMap; i++)
            {
                if (nextData[variable + i] != 0)
                {

                    vR = versionSet[valuesLength + 4 * i];
                    vG = versionSet[valuesLength + 4 * i + 1];
                    vB = versionSet[valuesLength + 4 * i + 2];
                    vA = versionSet[valuesLength + 4 * i + 3];

                    if (nextData[variable + i] < 0xFF)
                    {
                        vA = (byte)((vA * nextData[variable + i] + 0xFF) >> 8);
                    }

                    if (vA != 0)
                    {
                        sR = (byte)((vR * vA + 0xFF) >> 8);
                        sG = (byte)((vG * vA + 0xFF) >> 8);
                        sB = (byte)((vB * vA + 0xFF) >> 8);

                        r = activeValues[urlDisposed + 4 * i];
                        g = activeValues[urlDisposed + 4 * i + 1];
                        b = activeValues[urlDisposed + 4 * i + 2];
                        a = activeValues[urlDisposed + 4 * i + 3];

                        // The same empty-destination shortcut as in the packed-int form.
                        if (a != 0)
                        {
                            backR = (byte)((r * a + 0xFF) >> 8);
                            backG = (byte)((g * a + 0xFF) >> 8);
                            backB = (byte)((b * a + 0xFF) >> 8);

                            var hideVA = (byte)(0xFF - vA);
                            var vendSource = (byte)(0xFF - a);

                            r = (byte)(((sR * backR + sR * vendSource + backR * hideVA + 0xFF) >> 8) & 0xFF);
                            g = (byte)(((sG * backG + sG * vendSource + backG * hideVA + 0xFF) >> 8) & 0xFF);
                            b = (byte)(((sB * backB + sB * vendSource + backB * hideVA + 0xFF) >> 8) & 0xFF);

                            a = (byte)((vA + a - ((vA * a + 0xFF) >> 8)) & 0xFF);
                            r = (byte)System.Math.Min(0xFF, (r * 0xFF + a / 2) / a);
                            g = (byte)System.Math.Min(0xFF, (g * 0xFF + a / 2) / a);
                            b = (byte)System.Math.Min(0xFF, (b * 0xFF + a / 2) / a);
                        }
                        else
                        {
                            r = vR;
                            g = vG;
                            b = vB;
                            a = vA;
                        }

                        // Written back in the same red, green, blue, alpha byte order in which it
                        // was read.
                        activeValues[urlDisposed + 4 * i] = r;
                        activeValues[urlDisposed + 4 * i + 1] = g;
                        activeValues[urlDisposed + 4 * i + 2] = b;
                        activeValues[urlDisposed + 4 * i + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Byte RGBA destination with one packed alpha-red-green-blue int as the source; the source
        /// packing differs from the destination's byte order.
        /// </summary>
        internal override void ConnectComponent(byte[] activeValues, int urlDisposed, int keywordsMap, int versionSet, byte[] valuesLength, int nextData)
        {
            byte r;
            byte g;
            byte b;
            byte a;

            byte sR;
            byte sG;
            byte sB;

            byte backR;
            byte backG;
            byte backB;

            byte vR = (byte)((versionSet >> 16) & 0xFF);
            byte vG = (byte)((versionSet >> 8) & 0xFF);
            byte vB = (byte)(versionSet & 0xFF);
            byte vA;

            for (int i = 0; i < keywordsMap; i++)
            {
                if (valuesLength[nextData + i] != 0)
                {
                    // Reloaded on every pixel because coverage scaling overwrites vA.
                    vA = (byte)((versionSet >> 24) & 0xFF);

                    if (valuesLength[nextData + i] < 0xFF)
                    {
                        vA = (byte)((vA * valuesLength[nextData + i] + 0xFF) >> 8);
                    }

                    if (vA != 0)
                    {
                        sR = (byte)((vR * vA + 0xFF) >> 8);
                        sG = (byte)((vG * vA + 0xFF) >> 8);
                        sB = (byte)((vB * vA + 0xFF) >> 8);

                        r = activeValues[urlDisposed + 4 * i];
                        g = activeValues[urlDisposed + 4 * i + 1];
                        b = activeValues[urlDisposed + 4 * i + 2];
                        a = activeValues[urlDisposed + 4 * i + 3];

                        if (a != 0)
                        {
                            backR = (byte)((r * a + 0xFF) >> 8);
                            backG = (byte)((g * a + 0xFF) >> 8);
                            backB = (byte)((b * a + 0xFF) >> 8);

                            var hideVA = (byte)(0xFF - vA);
                            var vendSource = (byte)(0xFF - a);

                            r = (byte)(((sR * backR + sR * vendSource + backR * hideVA + 0xFF) >> 8) & 0xFF);
                            g = (byte)(((sG * backG + sG * vendSource + backG * hideVA + 0xFF) >> 8) & 0xFF);
                            b = (byte)(((sB * backB + sB * vendSource + backB * hideVA + 0xFF) >> 8) & 0xFF);

                            a = (byte)((vA + a - ((vA * a + 0xFF) >> 8)) & 0xFF);
                            r = (byte)System.Math.Min(0xFF, (r * 0xFF + a / 2) / a);
                            g = (byte)System.Math.Min(0xFF, (g * 0xFF + a / 2) / a);
                            b = (byte)System.Math.Min(0xFF, (b * 0xFF + a / 2) / a);
                        }
                        else
                        {
                            r = vR;
                            g = vG;
                            b = vB;
                            a = vA;
                        }

                        activeValues[urlDisposed + 4 * i] = r;
                        activeValues[urlDisposed + 4 * i + 1] = g;
                        activeValues[urlDisposed + 4 * i + 2] = b;
                        activeValues[urlDisposed + 4 * i + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// RGB destination with three bytes per pixel and no stored alpha. Because a is fixed at
        /// 255, the destination is treated as opaque and nothing is divided back.
        /// </summary>
        internal override void CopyPackage(byte[] activeValues, int urlDisposed, int keywordsMap, byte[] versionSet, int valuesLength, byte[] nextData, int variable)
        {
            byte a = 255;

            byte r;
            byte g;
            byte b;

            byte sR;
            byte sG;
            byte sB;

            byte backR;
            byte backG;
            byte backB;

            byte vR;
            byte vG;
            byte vB;
            byte vA;


            // Coverage is still read one byte per pixel, while color offsets step by three.
            for (int i = 0; i < keywordsMap; i++)
            {
                if (nextData[variable + i] != 0)
                {
                    vR = versionSet[valuesLength + 4 * i];
                    vG = versionSet[valuesLength + 4 * i + 1];
                    vB = versionSet[valuesLength + 4 * i + 2];
                    vA = versionSet[valuesLength + 4 * i + 3];

                    if (nextData[variable + i] < 0xFF)
                    {
                        vA = (byte)((vA * nextData[variable + i] + 0xFF) >> 8);
                    }

                    if (vA != 0)
                    {
                        sR = (byte)((vR * vA + 0xFF) >> 8);
                        sG = (byte)((vG * vA + 0xFF) >> 8);
                        sB = (byte)((vB * vA + 0xFF) >> 8);

                        r = activeValues[urlDisposed + 3 * i];
                        g = activeValues[urlDisposed + 3 * i + 1];
                        b = activeValues[urlDisposed + 3 * i + 2];

                        // The destination needs no premultiply because its alpha is taken as 255.
                        backR = r;
                        backG = g;
                        backB = b;

                        var hideVA = (byte)(0xFF - vA);
                        // vendSource is 0 here, so the sR * vendSource term drops out. A white
                        // opaque source gives (255 * backR + 255) >> 8 = backR and leaves the
                        // pixel unchanged; a black opaque source gives 0.
                        var vendSource = (byte)(0xFF - a);

                        r = (byte)(((sR * backR + sR * vendSource + backR * hideVA + 0xFF) >> 8) & 0xFF);
                        g = (byte)(((sG * backG + sG * vendSource + backG * hideVA + 0xFF) >> 8) & 0xFF);
                        b = (byte)(((sB * backB + sB * vendSource + backB * hideVA + 0xFF) >> 8) & 0xFF);

                        // Only the three color bytes are written, since there is no alpha byte to
                        // update.
                        activeValues[urlDisposed + 3 * i] = r;
                        activeValues[urlDisposed + 3 * i + 1] = g;
                        activeValues[urlDisposed + 3 * i + 2] = b;
                    }
                }
            }
        }

        /// <summary>
        /// Single-color RGB form: versionSet is one packed alpha-red-green-blue int, and
        /// valuesLength is the coverage array read from nextData.
        /// </summary>
        internal override void CopyPackage(byte[] activeValues, int urlDisposed, int keywordsMap, int versionSet, byte[] valuesLength, int nextData)
        {
            byte a = 255;

            byte r;
            byte g;
            byte b;

            byte sR;
            byte sG;
            byte sB;

            byte backR;
            byte backG;
            byte backB;

            byte vA;

            // Read once outside the loop; sVR, sVG and sVB are straight values that are
            // premultiplied per pixel after coverage.
            byte sVR = (byte)((versionSet >> 16) & 0xFF);
            byte sVG = (byte)((versionSet >> 8) & 0xFF);
            byte sVB = (byte)(versionSet & 0xFF);

            for (int i = 0; i < keywordsMap; i++)
            {
                if (valuesLength[nextData + i] != 0)
                {
                    vA = (byte)((versionSet >> 24) & 0xFF);

                    if (valuesLength[nextData + i] < 0xFF)
                    {
                        vA = (byte)((vA * valuesLength[nextData + i] + 0xFF) >> 8);
                    }

                    if (vA != 0)
                    {
                        sR = (byte)((sVR * vA + 0xFF) >> 8);
                        sG = (byte)((sVG * vA + 0xFF) >> 8);
                        sB = (byte)((sVB * vA + 0xFF) >> 8);

                        r = activeValues[urlDisposed + 3 * i];
                        g = activeValues[urlDisposed + 3 * i + 1];
                        b = activeValues[urlDisposed + 3 * i + 2];

                        backR = r;
                        backG = g;
                        backB = b;

                        var hideVA = (byte)(0xFF - vA);
                        var vendSource = (byte)(0xFF - a);

                        r = (byte)(((sR * backR + sR * vendSource + backR * hideVA + 0xFF) >> 8) & 0xFF);
                        g = (byte)(((sG * backG + sG * vendSource + backG * hideVA + 0xFF) >> 8) & 0xFF);
                        b = (byte)(((sB * backB + sB * vendSource + backB * hideVA + 0xFF) >> 8) & 0xFF);

                        activeValues[urlDisposed + 3 * i] = r;
                        activeValues[urlDisposed + 3 * i + 1] = g;
                        activeValues[urlDisposed + 3 * i + 2] = b;
                    }
                }
            }
        }

        /// <summary>
        /// One-byte gray destination, taken as opaque. The source is two bytes per pixel, with gray
        /// at 2 * i and alpha at 2 * i + 1, and the destination byte is at urlDisposed + i.
        /// </summary>
        internal override void TestLine(byte[] activeValues, int urlDisposed, int keywordsMap, byte[] versionSet, int valuesLength, byte[] nextData, int variable)
        {
            byte a = 255;

            byte r;

            byte sR;
            byte sVA;

            byte vR;
            byte vA;

            for (int i = 0; i < keywordsMap; i++)
            {

                if (nextData[variable + i] != 0)
                {
                    vR = versionSet[valuesLength + 2 * i];
                    vA = versionSet[valuesLength + 2 * i + 1];

                    if (nextData[variable + i] < 0xFF)
                    {
                        vA = (byte)((vA * nextData[variable + i] + 0xFF) >> 8);
                    }

                    if (vA != 0)
                    {
                        sR = (byte)((vR * vA + 0xFF) >> 8);
                        r = activeValues[urlDisposed + i];
                        // sVA holds the destination gray, which needs no premultiply because the
                        // destination alpha is taken as 255.
                        sVA = r;

                        var hideVA = (byte)(0xFF - vA);
                        var vendSource = (byte)(0xFF - a);

                        // The same product formula as the RGB path, on one channel; with a at 255
                        // the vendSource term is zero.
                        r = (byte)(((sR * sVA + sR * vendSource + sVA * hideVA + 0xFF) >> 8) & 0xFF);

                        activeValues[urlDisposed + i] = r;
                    }
                }
            }
        }

        /// <summary>
        /// Single-color gray form: the low byte of versionSet is the gray and bits 8-15 are the
        /// alpha; higher bits are not read.
        /// </summary>
        internal override void TestLine(byte[] activeValues, int urlDisposed, int keywordsMap, int versionSet, byte[] valuesLength, int nextData)
        {
            byte a = 255;

            byte r;

            byte sR;
            byte sVA;

            byte vR = (byte)(versionSet & 0xFF);
            byte vA;

            for (int i = 0; i < keywordsMap; i++)
            {
                if (valuesLength[nextData + i] != 0)
                {
                    vA = (byte)((versionSet >> 8) & 0xFF);

                    if (valuesLength[nextData + i] < 0xFF)
                    {
                        vA = (byte)((vA * valuesLength[nextData + i] + 0xFF) >> 8);
                    }

                    if (vA != 0)
                    {
                        sR = (byte)((vR * vA + 0xFF) >> 8);
                        r = activeValues[urlDisposed + i];
                        sVA = r;

                        var hideVA = (byte)(0xFF - vA);
                        var vendSource = (byte)(0xFF - a);

                        r = (byte)(((sR * sVA + sR * vendSource + sVA * hideVA + 0xFF) >> 8) & 0xFF);

                        activeValues[urlDisposed + i] = r;
                    }
                }
            }
        }

        /// <summary>
        /// Gray-plus-alpha destination: two bytes per pixel, gray then alpha, for both source and
        /// destination. It follows the RGBA steps on one channel, including the union alpha and the
        /// division back to straight gray.
        /// </summary>
        internal override void CheckVector(byte[] activeValues, int urlDisposed, int keywordsMap, byte[] versionSet, int valuesLength, byte[] nextData, int variable)
        {
            byte r;
            byte a;

            byte sR;
            byte sVA;

            byte vR;
            byte vA;

            for (int i = 0; i < keywordsMap; i++)
            {
                if (nextData[variable + i] != 0)
                {
                    vR = versionSet[valuesLength + 2 * i];
                    vA = versionSet[valuesLength + 2 * i + 1];

                    if (nextData[variable + i] < 0xFF)
                    {
                        vA = (byte)((vA * nextData[variable + i] + 0xFF) >> 8);
                    }

                    if (vA != 0)
                    {
                        sR = (byte)((vR * vA + 0xFF) >> 8);
                        r = activeValues[urlDisposed + 2 * i];
                        a = activeValues[urlDisposed + 2 * i + 1];
                        // An empty destination pixel copies the straight source gray and the
                        // scaled alpha.
                        if (a != 0)
                        {
                            sVA = (byte)((r * a + 0xFF) >> 8);

                            var hideVA = (byte)(0xFF - vA);
                            // The backdrop gray is premultiplied by the stored backdrop alpha, as in
                            // the RGBA paths.
                            var vendSource = (byte)(0xFF - a);

                            r = (byte)(((sR * sVA + sR * vendSource + sVA * hideVA + 0xFF) >> 8) & 0xFF);
                            // Union alpha, at least the larger of vA and a, so the division on the
                            // next line has a nonzero divisor.
                            a = (byte)((vA + a - ((vA * a + 0xFF) >> 8)) & 0xFF);
                            // Back to straight gray, rounded and clamped at 255.
                            r = (byte)System.Math.Min(0xFF, (r * 0xFF + a / 2) / a);
                        }
                        else
                        {
                            r = vR;
                            a = vA;
                        }

                        activeValues[urlDisposed + 2 * i] = r;
                        activeValues[urlDisposed + 2 * i + 1] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Single-color gray-plus-alpha form, with gray in the low byte of versionSet and alpha in
        /// bits 8-15, the same packing as the gray TestLine overload.
        /// </summary>
        internal override void CheckVector(byte[] activeValues, int urlDisposed, int keywordsMap, int versionSet, byte[] valuesLength, int nextData)
        {
            byte r;
            byte a;

            byte sR;
            byte sVA;
            byte vR = (byte)(versionSet & 0xFF);
            byte vA;

            for (int i = 0; i < keywordsMap; i++)
            {
                if (valuesLength[nextData + i] != 0)
                {
                    vA = (byte)((versionSet >> 8) & 0xFF);

                    if (valuesLength[nextData + i] < 0xFF)
                    {
                        vA = (byte)((vA * valuesLength[nextData + i] + 0xFF) >> 8);
                    }

                    if (vA != 0)
                    {
                        sR = (byte)((vR * vA + 0xFF) >> 8);
                        r = activeValues[urlDisposed + 2 * i];
                        a = activeValues[urlDisposed + 2 * i + 1];
                        if (a != 0)
                        {
                            sVA = (byte)((r * a + 0xFF) >> 8);

                            var hideVA = (byte)(0xFF - vA);
                            var vendSource = (byte)(0xFF - a);

                            // At full alphas, sR 255 over gray 100 gives (25500 + 255) >> 8 = 100,
                            // and the division returns 100, so white leaves the gray unchanged.
                            r = (byte)(((sR * sVA + sR * vendSource + sVA * hideVA + 0xFF) >> 8) & 0xFF);
                            a = (byte)((vA + a - ((vA * a + 0xFF) >> 8)) & 0xFF);
                            r = (byte)System.Math.Min(0xFF, (r * 0xFF + a / 2) / a);
                        }
                        else
                        {
                            r = vR;
                            a = vA;
                        }

                        activeValues[urlDisposed + 2 * i] = r;
                        activeValues[urlDisposed + 2 * i + 1] = a;
                    }
                }
            }
        }
    }
}
