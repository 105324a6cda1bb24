/*
 * Blends source pixels into a destination buffer in place with a lighten rule on premultiplied
 * values, weighted per pixel by a coverage byte array. Each method takes a pixel count plus
 * offsets into the destination, into a source array or single packed color, and into the coverage
 * array. Pixels with zero coverage or zero effective alpha are left untouched. Coverage below 255
 * scales the source alpha by (alpha*coverage + 255) >> 8, and colors are premultiplied the same
 * way before the max-based combine. Layouts follow the signatures: packed ARGB ints, 4-byte
 * R,G,B,A, 3-byte R,G,B and 1-byte value (both treated as opaque), and 2-byte value+alpha, where a
 * merged alpha is computed and color is divided back to straight form.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Implements the ContextResolver blend entry points with the lighten combine. It keeps no
	/// fields, so results depend only on the arguments and the destination contents.
	/// </summary>
	class StubContext : ContextResolver
	{
        /// <summary>
        /// Lighten-blends packed ARGB source ints into packed ARGB destination ints; pixel i sits
        /// at each offset + i.
        /// </summary>
        internal override void ConnectComponent(Int32[] activeValues, Int32 urlDisposed, Int32 keywordsMap, Int32[] versionSet, Int32 valuesLength, Byte[] nextData, Int32 variable)
        {
            Byte a, r, g, b, a3, r3, g3, b3;
            Int32 ia, ir, ig, ib, ir2, ig2;
            for (Int32 i = 0; i < keywordsMap; i++)
            {
                if (nextData[variable + i] != 0)
                {
                    a3 = (Byte)((versionSet[valuesLength + i] >> 24) & 0xff);
                    r3 = (Byte)((versionSet[valuesLength + i] >> 16) & 0xff);
                    g3 = (Byte)((versionSet[valuesLength + i] >> 8) & 0xff);
                    b3 = (Byte)((versionSet[valuesLength + i] >> 0) & 0xff);
                    // Scales source alpha by coverage. For example, alpha 200 and coverage 128
                    // give (25600 + 255) >> 8 = 100; coverage 255 skips the step and keeps the
                    // alpha as read.
                    if (nextData[variable + i] < 255)
                    {
                        a3 = (Byte)((a3 * nextData[variable + i] + 255) >> 8);
                    }

                    if (a3 != 0)
                    {
                        // Premultiplies the source color by its effective alpha; for example, red
                        // 255 at alpha 128 gives (32640 + 255) >> 8 = 128.
                        ir = (Byte)((r3 * a3 + 255) >> 8);
                        ig = (Byte)((g3 * a3 + 255) >> 8);
                        ib = (Byte)((b3 * a3 + 255) >> 8);
                        a = (Byte)((activeValues[urlDisposed + i] >> 24) & 0xff);
                        r = (Byte)((activeValues[urlDisposed + i] >> 16) & 0xff);
                        g = (Byte)((activeValues[urlDisposed + i] >> 8) & 0xff);
                        b = (Byte)((activeValues[urlDisposed + i] >> 0) & 0xff);
                        // Premultiplied destination channels: ia holds red, ir2 green and ig2
                        // blue, each multiplied by destination alpha and scaled back to byte
                        // range.
                        ia = (Byte)((r * a + 255) >> 8);
                        ir2 = (Byte)((g * a + 255) >> 8);
                        ig2 = (Byte)((b * a + 255) >> 8);
                        // tmp3 and tmp4 are the complements (1 - destination alpha) and (1 -
                        // source alpha) in byte units, used by the combine below.
                        Byte tmp3 = (Byte)(255 - a);
                        Byte tmp4 = (Byte)(255 - a3);
                        // Lighten combine: max(Cs*ad, Cd*as) + Cs*(1-ad) + Cd*(1-as), in 0..65025
                        // units, then shifted back to a byte. The result is then divided back by the
                        // new alpha.
                        r = (Byte)(Math.Max(ir * a, ia * a3) + ir * tmp3 + ia * tmp4 + 255 >> 8);
                        g = (Byte)(Math.Max(ig * a, ir2 * a3) + ig * tmp3 + ir2 * tmp4 + 255 >> 8);
                        b = (Byte)(Math.Max(ib * a, ig2 * a3) + ib * tmp3 + ig2 * tmp4 + 255 >> 8);
                        // Merged alpha as + ad - as*ad, which is never below the nonzero source
                        // alpha, so the divisions that follow never divide by zero. For example,
                        // source 128 over destination 255 gives 128 + 255 - 128 = 255.
                        a = (Byte)((a3 + a) - ((a3 * a + 255) >> 8));
                        // Un-premultiplies with rounding (adding a/2) and clamps to 255. For an
                        // opaque black destination under red 255 at alpha 128, the combine gives
                        // 128, and (128*255 + 127) / 255 = 128.
                        r = (byte)System.Math.Min(255, (r * 255 + a / 2) / a);
                        g = (byte)System.Math.Min(255, (g * 255 + a / 2) / a);
                        b = (byte)System.Math.Min(255, (b * 255 + a / 2) / a);
                        // Repacked as ARGB; alphas of 128 or more land in the Int32 sign bit,
                        // which the unpacking shifts and masks read back unchanged.
                        activeValues[urlDisposed + i] = (a << 24) + (r << 16) + (g << 8) + b;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-color version: a4, b4 and c4 hold the packed color's red, green and blue, unpacked
        /// once before the loop.
        /// </summary>
        internal override void ConnectComponent(Int32[] activeValues, Int32 urlDisposed, Int32 keywordsMap, Int32 versionSet, Byte[] valuesLength, Int32 nextData)
        {
            Byte a, r, g, b, a3;
            Byte a4 = (Byte)((versionSet >> 16) & 0xff);
            Byte b4 = (Byte)((versionSet >> 8) & 0xff);
            Byte c4 = (Byte)((versionSet >> 0) & 0xff);
            Int32 ia, ir, ig, ib, ir2, ig2;
            for (Int32 i = 0; i < keywordsMap; i++)
            {
                if (valuesLength[nextData + i] != 0)
                {
                    // Alpha is reloaded for each pixel because the coverage scaling below
                    // overwrites a3.
                    a3 = (Byte)((versionSet >> 24) & 0xff);
                    if (valuesLength[nextData + i] < 255)
                    {
                        a3 = (Byte)((a3 * valuesLength[nextData + i] + 255) >> 8);
                    }

                    if (a3 != 0)
                    {
                        ir = (Byte)((a4 * a3 + 255) >> 8);
                        ig = (Byte)((b4 * a3 + 255) >> 8);
                        ib = (Byte)((c4 * a3 + 255) >> 8);
                        a = (Byte)((activeValues[urlDisposed + i] >> 24) & 0xff);
                        r = (Byte)((activeValues[urlDisposed + i] >> 16) & 0xff);
                        g = (Byte)((activeValues[urlDisposed + i] >> 8) & 0xff);
                        b = (Byte)((activeValues[urlDisposed + i] >> 0) & 0xff);
                        ia = (Byte)((r * a + 255) >> 8);
                        ir2 = (Byte)((g * a + 255) >> 8);
                        ig2 = (Byte)((b * a + 255) >> 8);
                        Byte tmp3 = (Byte)(255 - a);
                        Byte tmp4 = (Byte)(255 - a3);
                        // Same lighten combine, merged alpha and rounded un-premultiply as the
                        // array overload.
                        r = (Byte)(Math.Max(ir * a, ia * a3) + ir * tmp3 + ia * tmp4 + 255 >> 8);
                        g = (Byte)(Math.Max(ig * a, ir2 * a3) + ig * tmp3 + ir2 * tmp4 + 255 >> 8);
                        b = (Byte)(Math.Max(ib * a, ig2 * a3) + ib * tmp3 + ig2 * tmp4 + 255 >> 8);
                        a = (Byte)((a3 + a) - ((a3 * a + 255) >> 8));
                        r = (byte)System.Math.Min(255, (r * 255 + a / 2) / a);
                        g = (byte)System.Math.Min(255, (g * 255 + a / 2) / a);
                        b = (byte)System.Math.Min(255, (b * 255 + a / 2) / a);
                        activeValues[urlDisposed + i] = (a << 24) + (r << 16) + (g << 8) + b;
                    }
                }
            }
        }

        /// <summary>
        /// Lighten blend for 4-byte R,G,B,A source and destination pixels. Pixel i starts at offset
        /// + 4*i in both arrays, with one coverage byte per pixel.
        /// </summary>
        internal override void ConnectComponent(Byte[] activeValues, Int32 urlDisposed, Int32 keywordsMap, Byte[] versionSet, Int32 valuesLength, Byte[] nextData, Int32 variable)
        {
            Byte a, r, g, b, a3;
            Int32 ia, ir, ig, ib, ir2, ig2;
            Byte r4, g4, b4;
            for (Int32 i = 0; i < keywordsMap; i++)
            {
                if (nextData[variable + i] != 0)
                {
                    r4 = versionSet[valuesLength + 4 * i];
                    g4 = versionSet[valuesLength + 4 * i + 1];
                    b4 = versionSet[valuesLength + 4 * i + 2];
                    a3 = versionSet[valuesLength + 4 * i + 3];
                    if (nextData[variable + i] < 255)
                    {
                        a3 = (Byte)((a3 * nextData[variable + i] + 255) >> 8);
                    }

                    if (a3 != 0)
                    {
                        ir = (Byte)((r4 * a3 + 255) >> 8);
                        ig = (Byte)((g4 * a3 + 255) >> 8);
                        ib = (Byte)((b4 * a3 + 255) >> 8);
                        r = activeValues[urlDisposed + 4 * i];
                        g = activeValues[urlDisposed + 4 * i + 1];
                        b = activeValues[urlDisposed + 4 * i + 2];
                        a = activeValues[urlDisposed + 4 * i + 3];
                        ia = (Byte)((r * a + 255) >> 8);
                        ir2 = (Byte)((g * a + 255) >> 8);
                        ig2 = (Byte)((b * a + 255) >> 8);
                        Byte tmp3 = (Byte)(255 - a);
                        Byte tmp4 = (Byte)(255 - a3);
                        r = (Byte)(Math.Max(ir * a, ia * a3) + ir * tmp3 + ia * tmp4 + 255 >> 8);
                        g = (Byte)(Math.Max(ig * a, ir2 * a3) + ig * tmp3 + ir2 * tmp4 + 255 >> 8);
                        b = (Byte)(Math.Max(ib * a, ig2 * a3) + ib * tmp3 + ig2 * tmp4 + 255 >> 8);
                        // The merged alpha is at least a3, which is nonzero inside this branch, so
                        // a is never zero in the divisions below.
                        a = (Byte)((a3 + a) - ((a3 * a + 255) >> 8));
                        r = (byte)System.Math.Min(255, (r * 255 + a / 2) / a);
                        g = (byte)System.Math.Min(255, (g * 255 + a / 2) / a);
                        b = (byte)System.Math.Min(255, (b * 255 + a / 2) / a);
                        // Channels are written back in the same R,G,B,A order they were read.
                        activeValues[urlDisposed + 4 * i] = r;
                        activeValues[urlDisposed + 4 * i + 1] = g;
                        activeValues[urlDisposed + 4 * i + 2] = b;
                        activeValues[urlDisposed + 4 * i + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Solid packed ARGB color into 4-byte R,G,B,A destinations. r1, g1 and b1 are unpacked
        /// once, while alpha is re-read and coverage-scaled for each pixel.
        /// </summary>
        internal override void ConnectComponent(Byte[] activeValues, Int32 urlDisposed, Int32 keywordsMap, Int32 versionSet, Byte[] valuesLength, Int32 nextData)
        {
            Byte a, r, g, b, a3;
            Byte r1 = (Byte)((versionSet >> 16) & 0xff);
            Byte g1 = (Byte)((versionSet >> 8) & 0xff);
            Byte b1 = (Byte)((versionSet >> 0) & 0xff);
            Int32 ia, ir, ig, ib, ir2, ig2;
            for (Int32 i = 0; i < keywordsMap; i++)
            {
                if (valuesLength[nextData + i] != 0)
                {
                    a3 = (Byte)((versionSet >> 24) & 0xff);
                    if (valuesLength[nextData + i] < 255)
                    {
                        a3 = (Byte)((a3 * valuesLength[nextData + i] + 255) >> 8);
                    }

                    if (a3 != 0)
                    {
                        ir = (Byte)((r1 * a3 + 255) >> 8);
                        ig = (Byte)((g1 * a3 + 255) >> 8);
                        ib = (Byte)((b1 * a3 + 255) >> 8);
                        r = activeValues[urlDisposed + 4 * i];
                        g = activeValues[urlDisposed + 4 * i + 1];
                        b = activeValues[urlDisposed + 4 * i + 2];
                        a = activeValues[urlDisposed + 4 * i + 3];
                        ia = (Byte)((r * a + 255) >> 8);
                        ir2 = (Byte)((g * a + 255) >> 8);
                        ig2 = (Byte)((b * a + 255) >> 8);
                        Byte tmp3 = (Byte)(255 - a);
                        Byte tmp4 = (Byte)(255 - a3);
                        r = (Byte)(Math.Max(ir * a, ia * a3) + ir * tmp3 + ia * tmp4 + 255 >> 8);
                        g = (Byte)(Math.Max(ig * a, ir2 * a3) + ig * tmp3 + ir2 * tmp4 + 255 >> 8);
                        b = (Byte)(Math.Max(ib * a, ig2 * a3) + ib * tmp3 + ig2 * tmp4 + 255 >> 8);
                        a = (Byte)((a3 + a) - ((a3 * a + 255) >> 8));
                        r = (byte)System.Math.Min(255, (r * 255 + a / 2) / a);
                        g = (byte)System.Math.Min(255, (g * 255 + a / 2) / a);
                        b = (byte)System.Math.Min(255, (b * 255 + a / 2) / a);
                        activeValues[urlDisposed + 4 * i] = r;
                        activeValues[urlDisposed + 4 * i + 1] = g;
                        activeValues[urlDisposed + 4 * i + 2] = b;
                        activeValues[urlDisposed + 4 * i + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Lighten blend of 4-byte R,G,B,A source pixels into 3-byte R,G,B destinations, which are
        /// treated as opaque by fixing a at 255 for the whole call.
        /// </summary>
        internal override void CopyPackage(Byte[] activeValues, Int32 urlDisposed, Int32 keywordsMap, Byte[] versionSet, Int32 valuesLength, Byte[] nextData, Int32 variable)
        {
            Byte r, g, b, a, a3;
            Int32 ia, ir, ig, ib, ir2, ig2;
            Byte r4, g4, b4;
            // With a fixed at 255, tmp3 is 0 so the Cs*(1-ad) term drops out, and no merged alpha
            // or un-premultiply step is needed. The result reduces to max(Cs*255, Cd*as) +
            // Cd*(1-as).
            a = 255;
            for (Int32 i = 0; i < keywordsMap; i++)
            {
                if (nextData[variable + i] != 0)
                {
                    r4 = versionSet[valuesLength + 4 * i];
                    g4 = versionSet[valuesLength + 4 * i + 1];
                    b4 = versionSet[valuesLength + 4 * i + 2];
                    a3 = versionSet[valuesLength + 4 * i + 3];
                    if (nextData[variable + i] < 255)
                    {
                        a3 = (Byte)((a3 * nextData[variable + i] + 255) >> 8);
                    }

                    if (a3 != 0)
                    {
                        ir = (Byte)((r4 * a3 + 255) >> 8);
                        ig = (Byte)((g4 * a3 + 255) >> 8);
                        ib = (Byte)((b4 * a3 + 255) >> 8);
                        // The destination stride is 3 while the source stride is 4.
                        r = activeValues[urlDisposed + 3 * i];
                        g = activeValues[urlDisposed + 3 * i + 1];
                        b = activeValues[urlDisposed + 3 * i + 2];
                        ia = (Byte)((r * a + 255) >> 8);
                        ir2 = (Byte)((g * a + 255) >> 8);
                        ig2 = (Byte)((b * a + 255) >> 8);
                        Byte tmp3 = (Byte)(255 - a);
                        Byte tmp4 = (Byte)(255 - a3);
                        // For example, destination red 100 and source red 50 at alpha 255 give ir
                        // = 50 and ia = 100, then (max(12750, 25500) + 255) >> 8 = 100, so the
                        // lighter destination wins.
                        r = (Byte)(Math.Max(ir * a, ia * a3) + ir * tmp3 + ia * tmp4 + 255 >> 8);
                        g = (Byte)(Math.Max(ig * a, ir2 * a3) + ig * tmp3 + ir2 * tmp4 + 255 >> 8);
                        b = (Byte)(Math.Max(ib * a, ig2 * a3) + ib * tmp3 + ig2 * tmp4 + 255 >> 8);
                        activeValues[urlDisposed + 3 * i] = r;
                        activeValues[urlDisposed + 3 * i + 1] = g;
                        activeValues[urlDisposed + 3 * i + 2] = b;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-color version for 3-byte destinations, with the same opaque-destination
        /// simplification of a fixed at 255.
        /// </summary>
        internal override void CopyPackage(Byte[] activeValues, Int32 urlDisposed, Int32 keywordsMap, Int32 versionSet, Byte[] valuesLength, Int32 nextData)
        {
            Byte a, r, g, b, a3;
            Int32 ia, ir, ig, ib, ir2, ig2;
            Byte r1 = (Byte)((versionSet >> 16) & 0xff);
            Byte g1 = (Byte)((versionSet >> 8) & 0xff);
            Byte b1 = (Byte)((versionSet >> 0) & 0xff);
            a = 255;
            for (Int32 i = 0; i < keywordsMap; i++)
            {
                if (valuesLength[nextData + i] != 0)
                {
                    a3 = (Byte)((versionSet >> 24) & 0xff);
                    if (valuesLength[nextData + i] < 255)
                    {
                        a3 = (Byte)((a3 * valuesLength[nextData + i] + 255) >> 8);
                    }

                    if (a3 != 0)
                    {
                        ir = (Byte)((r1 * a3 + 255) >> 8);
                        ig = (Byte)((g1 * a3 + 255) >> 8);
                        ib = (Byte)((b1 * a3 + 255) >> 8);
                        r = activeValues[urlDisposed + 3 * i];
                        g = activeValues[urlDisposed + 3 * i + 1];
                        b = activeValues[urlDisposed + 3 * i + 2];
                        ia = (Byte)((r * a + 255) >> 8);
                        ir2 = (Byte)((g * a + 255) >> 8);
                        ig2 = (Byte)((b * a + 255) >> 8);
                        Byte tmp3 = (Byte)(255 - a);
                        Byte tmp4 = (Byte)(255 - a3);
                        r = (Byte)(Math.Max(ir * a, ia * a3) + ir * tmp3 + ia * tmp4 + 255 >> 8);
                        g = (Byte)(Math.Max(ig * a, ir2 * a3) + ig * tmp3 + ir2 * tmp4 + 255 >> 8);
                        b = (Byte)(Math.Max(ib * a, ig2 * a3) + ib * tmp3 + ig2 * tmp4 + 255 >> 8);
                        activeValues[urlDisposed + 3 * i] = r;
                        activeValues[urlDisposed + 3 * i + 1] = g;
                        activeValues[urlDisposed + 3 * i + 2] = b;
                    }
                }
            }
        }

        /// <summary>
        /// Lighten blend of 2-byte (value, alpha) source pixels into a one-byte destination treated
        /// as opaque.
        /// </summary>
        internal override void TestLine(Byte[] activeValues, Int32 urlDisposed, Int32 keywordsMap, Byte[] versionSet, Int32 valuesLength, Byte[] nextData, Int32 variable)
        {
            Byte r, v, a;
            for (Int32 i = 0; i < keywordsMap; i++)
            {
                if (nextData[variable + i] != 0)
                {
                    r = versionSet[valuesLength + 2 * i];
                    v = versionSet[valuesLength + 2 * i + 1];
                    if (nextData[variable + i] < 255)
                    {
                        v = (Byte)((v * nextData[variable + i] + 255) >> 8);
                    }

                    if (v != 0)
                    {
                        // tmp2 is the premultiplied source value. tmp is the destination times 255
                        // scaled back, which equals the destination value. tmp3 is 0 because the
                        // destination alpha is taken as 255.
                        Byte tmp2 = (Byte)((r * v + 255) >> 8);
                        a = activeValues[urlDisposed + i];
                        Byte tmp = (Byte)((a * 255 + 255) >> 8);
                        Byte tmp3 = (Byte)(255 - 255);
                        Byte tmp4 = (Byte)(255 - v);
                        // Result = max(Cs*255, Cd*v) + Cd*(255 - v), shifted to a byte. For
                        // example, destination 100 and source 200 at alpha 255 give tmp2 = 200 and
                        // (51000 + 255) >> 8 = 200.
                        a = (Byte)(Math.Max(tmp2 * 255, tmp * v) + tmp2 * tmp3 + tmp * tmp4 + 255 >> 8);
                        activeValues[urlDisposed + i] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Solid version for one-byte destinations: the value is the low byte of `versionSet` and
        /// the alpha is bits 8–15, reloaded and coverage-scaled for each pixel.
        /// </summary>
        internal override void TestLine(Byte[] activeValues, Int32 urlDisposed, Int32 keywordsMap, Int32 versionSet, Byte[] valuesLength, Int32 nextData)
        {
            Byte g, z, a;
            Byte r = (Byte)(versionSet & 0xff);
            for (Int32 i = 0; i < keywordsMap; i++)
            {
                if (valuesLength[nextData + i] != 0)
                {
                    z = (Byte)((versionSet >> 8) & 0xff);
                    if (valuesLength[nextData + i] < 255)
                    {
                        z = (Byte)((z * valuesLength[nextData + i] + 255) >> 8);
                    }

                    if (z != 0)
                    {
                        Byte tmp2 = (Byte)((r * z + 255) >> 8);
                        a = activeValues[urlDisposed + i];
                        g = (Byte)((a * 255 + 255) >> 8);
                        Byte tmp3 = (Byte)(255 - 255);
                        Byte tmp4 = (Byte)(255 - z);
                        a = (Byte)(Math.Max(tmp2 * 255, g * z) + tmp2 * tmp3 + g * tmp4 + 255 >> 8);
                        activeValues[urlDisposed + i] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Lighten blend of 2-byte (value, alpha) source into a 2-byte (value, alpha) destination,
        /// with merged alpha and un-premultiply as in the ARGB overloads.
        /// </summary>
        internal override void CheckVector(Byte[] activeValues, Int32 urlDisposed, Int32 keywordsMap, Byte[] versionSet, Int32 valuesLength, Byte[] nextData, Int32 variable)
        {
            Byte r, v, a, a2;
            for (Int32 i = 0; i < keywordsMap; i++)
            {
                if (nextData[variable + i] != 0)
                {
                    r = versionSet[valuesLength + 2 * i];
                    v = versionSet[valuesLength + 2 * i + 1];
                    if (nextData[variable + i] < 255)
                    {
                        v = (Byte)((v * nextData[variable + i] + 255) >> 8);
                    }

                    if (v != 0)
                    {
                        Byte tmp2 = (Byte)((r * v + 255) >> 8);
                        a = activeValues[urlDisposed + 2 * i];
                        a2 = activeValues[urlDisposed + 2 * i + 1];
                        // Premultiplied destination value, so both sides enter the combine in the
                        // same premultiplied units.
                        Byte tmp = (Byte)((a * a2 + 255) >> 8);
                        Byte tmp3 = (Byte)(255 - a2);
                        Byte tmp4 = (Byte)(255 - v);
                        a = (Byte)(Math.Max(tmp2 * a2, tmp * v) + tmp2 * tmp3 + tmp * tmp4 + 255 >> 8);
                        // The merged alpha is at least v, which is nonzero here, so the rounded
                        // division below never divides by zero.
                        a2 = (Byte)((v + a2) - ((v * a2 + 255) >> 8));
                        a = (byte)System.Math.Min(255, (a * 255 + a2 / 2) / a2);
                        activeValues[urlDisposed + 2 * i] = a;
                        activeValues[urlDisposed + 2 * i + 1] = a2;
                    }
                }
            }
        }

        /// <summary>
        /// Solid version for value+alpha destinations: the value is the low byte and the alpha is
        /// bits 8–15. g1 becomes the premultiplied color value and ia the premultiplied destination
        /// value.
        /// </summary>
        internal override void CheckVector(Byte[] activeValues, Int32 urlDisposed, Int32 keywordsMap, Int32 versionSet, Byte[] valuesLength, Int32 nextData)
        {
            Byte a, a2;
            Int32 ia;
            Byte g1, z;
            Byte r1 = (Byte)(versionSet & 0xff);
            for (Int32 i = 0; i < keywordsMap; i++)
            {
                if (valuesLength[nextData + i] != 0)
                {
                    z = (Byte)((versionSet >> 8) & 0xff);
                    if (valuesLength[nextData + i] < 255)
                    {
                        z = (Byte)((z * valuesLength[nextData + i] + 255) >> 8);
                    }

                    if (z != 0)
                    {
                        g1 = (Byte)((r1 * z + 255) >> 8);
                        a = activeValues[urlDisposed + 2 * i];
                        a2 = activeValues[urlDisposed + 2 * i + 1];
                        ia = (Byte)((a * a2 + 255) >> 8);
                        Byte tmp3 = (Byte)(255 - a2);
                        Byte tmp4 = (Byte)(255 - z);
                        a = (Byte)(Math.Max(g1 * a2, ia * z) + g1 * tmp3 + ia * tmp4 + 255 >> 8);
                        // Merges alpha and then un-premultiplies with rounding and a clamp at 255,
                        // as in the array overload.
                        a2 = (Byte)((z + a2) - ((z * a2 + 255) >> 8));
                        a = (byte)System.Math.Min(255, (a * 255 + a2 / 2) / a2);
                        activeValues[urlDisposed + 2 * i] = a;
                        activeValues[urlDisposed + 2 * i + 1] = a2;
                    }
                }
            }
        }
	}
}
