/*
 * Blends source pixels into a destination buffer in place using the lighten blend, one pixel per
 * loop step. It covers the same layouts as the multiply class in this namespace: packed ints,
 * four-byte and three-byte colour, single grey bytes, and grey-alpha pairs. Each layout has a
 * source-buffer overload and a single-colour overload. Each pixel's coverage byte scales the
 * source alpha, and pixels with zero coverage or zero scaled alpha are left unchanged. Layouts
 * with a destination alpha combine the two alphas after blending.
 */
using System;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Overrides the same DialogManager methods as ConditionStack. None of these overloads branch
    /// on a zero destination alpha; the general formula reduces to the source in that case, as
    /// traced in the packed-int buffer overload.
    /// </summary>
    internal class ViewProvider : DialogManager
    {
        public ViewProvider()
        {
        }

        /// <summary>
        /// Lighten
        /// </summary>
        internal override void SplitResource(int[] nameMap, int currentHandler, int containerInstance, int[] pathMap, int handlerList, byte[] timerList, int currentOutput)
        {
            // Packed-int overload with a source buffer, laid out like the matching multiply
            // overload. The destination nameMap is at currentHandler + index, the source pathMap
            // at handlerList + index, and the coverage timerList at currentOutput + index, for
            // containerInstance pixels.
            byte r1, g1, b1, a1;
            byte r2, g2, b2, a2;
            byte r3, g3, b3;

            byte a3;
            int index;

            for (index = 0; index < containerInstance; index++)
            {
                if (timerList[currentOutput + index] != 0)
                {
                    // The source channels are read into r3, g3 and b3 and then premultiplied in
                    // place below, so their straight values are not kept.
                    a3 = (byte)((pathMap[handlerList + index] >> 24) & 0xff);
                    r3 = (byte)((pathMap[handlerList + index] >> 16) & 0xff);
                    g3 = (byte)((pathMap[handlerList + index] >> 8) & 0xff);
                    b3 = (byte)((pathMap[handlerList + index] >> 0) & 0xff);

                    // Coverage 255 skips the scaling. For nonzero coverage and alpha the product
                    // is at least 256 before the shift, so the result is at least 1; for example,
                    // coverage 1 on alpha 255 gives (255 + 255) >> 8 = 1. The zero check below
                    // therefore fails only for a zero source alpha.
                    if (timerList[currentOutput + index] < 255)
                    {
                        a3 = (byte)((a3 * timerList[currentOutput + index] + 0xff) >> 8);
                    }

                    if (a3 != 0)
                    {
                        r3 = (byte)((r3 * a3 + 0xff) >> 8);
                        g3 = (byte)((g3 * a3 + 0xff) >> 8);
                        b3 = (byte)((b3 * a3 + 0xff) >> 8);

                        a1 = (byte)((nameMap[currentHandler + index] >> 24) & 0xff);
                        r1 = (byte)((nameMap[currentHandler + index] >> 16) & 0xff);
                        g1 = (byte)((nameMap[currentHandler + index] >> 8) & 0xff);
                        b1 = (byte)((nameMap[currentHandler + index] >> 0) & 0xff);

                        // The destination is premultiplied even when a1 is 0. That makes r2, g2
                        // and b2 zero, which reduces the formula below to the source term alone.
                        r2 = (byte)((r1 * a1 + 0xff) >> 8);
                        g2 = (byte)((g1 * a1 + 0xff) >> 8);
                        b2 = (byte)((b1 * a1 + 0xff) >> 8);

                        var ia = (byte)(0xff - a1);
                        var ia3 = (byte)(0xff - a3);

                        // This is premultiplied Lighten: max(Cs*ad, Cd*as) + Cs*(1-ad) +
                        // Cd*(1-as). Where the destination is opaque (ia=0), only the max term and
                        // the source-uncovered term remain. The result is divided by the new alpha
                        // before it is written back.
                        r1 = (byte)(((Math.Max((r3 * a1), (r2 * a3)) + (r3 * ia) + (r2 * ia3) + 0xff) >> 8));
                        g1 = (byte)(((Math.Max((g3 * a1), (g2 * a3)) + (g3 * ia) + (g2 * ia3) + 0xff) >> 8));
                        b1 = (byte)(((Math.Max((b3 * a1), (b2 * a3)) + (b3 * ia) + (b2 * ia3) + 0xff) >> 8));


                        // The combined alpha is at least a3, which is nonzero here, so the divide
                        // below has a divisor of at least 1 whatever the destination alpha.
                        a1 = (byte)(a3 + a1 - ((a3 * a1 + 0xff) >> 8));
                        // Tracing an empty destination (a1 = 0) with source red 200 at alpha 128:
                        // r3 = 100, and the blend gives (0 + 25500 + 0 + 255) >> 8 = 100. a1
                        // becomes 128, and 100 * 255 / 128 = 199, close to the source's 200.
                        r1 = (byte)System.Math.Min(0xff, r1 * 0xff / a1);
                        g1 = (byte)System.Math.Min(0xff, g1 * 0xff / a1);
                        b1 = (byte)System.Math.Min(0xff, b1 * 0xff / a1);

                        // Stored in the packed order it was read. An alpha of 128 or more makes
                        // the int negative, and the masked reads still recover each byte.
                        nameMap[currentHandler + index] = (a1 << 24) + (r1 << 16) + (g1 << 8) + b1;
                    }
                }
            }
        }


        /// <summary>
        /// Lighten
        /// </summary>
        internal override void SplitResource(int[] nameMap, int currentHandler, int containerInstance, int pathMap, byte[] handlerList, int timerList)
        {
            // Single-colour packed-int overload: pathMap is the colour, and handlerList is the
            // coverage read at timerList + index. Colour channels are unpacked once, while alpha
            // is restored from pathMap on every pixel because coverage scaling overwrites a3.
            byte r1, g1, b1, a1;
            byte r2, g2, b2, a2;
            byte r3, g3, b3;
            byte r0, g0, b0;

            byte a3;

            r0 = (byte)((pathMap >> 16) & 0xff);
            g0 = (byte)((pathMap >> 8) & 0xff);
            b0 = (byte)((pathMap >> 0) & 0xff);

            for (int index = 0; index < containerInstance; index++)
            {
                // Zero coverage leaves the destination pixel as it was.
                if (handlerList[timerList + index] != 0)
                {
                    a3 = (byte)((pathMap >> 24) & 0xff);

                    if (handlerList[timerList + index] < 255)
                    {
                        a3 = (byte)((a3 * handlerList[timerList + index] + 0xff) >> 8);
                    }

                    if (a3 != 0)
                    {
                        r3 = (byte)((r0 * a3 + 0xff) >> 8);
                        g3 = (byte)((g0 * a3 + 0xff) >> 8);
                        b3 = (byte)((b0 * a3 + 0xff) >> 8);

                        a1 = (byte)((nameMap[currentHandler + index] >> 24) & 0xff);
                        r1 = (byte)((nameMap[currentHandler + index] >> 16) & 0xff);
                        g1 = (byte)((nameMap[currentHandler + index] >> 8) & 0xff);
                        b1 = (byte)((nameMap[currentHandler + index] >> 0) & 0xff);

                        r2 = (byte)((r1 * a1 + 0xff) >> 8);
                        g2 = (byte)((g1 * a1 + 0xff) >> 8);
                        b2 = (byte)((b1 * a1 + 0xff) >> 8);

                        var ia = (byte)(0xff - a1);
                        var ia3 = (byte)(0xff - a3);

                        r1 = (byte)(((Math.Max((r3 * a1), (r2 * a3)) + (r3 * ia) + (r2 * ia3) + 0xff) >> 8));
                        g1 = (byte)(((Math.Max((g3 * a1), (g2 * a3)) + (g3 * ia) + (g2 * ia3) + 0xff) >> 8));
                        b1 = (byte)(((Math.Max((b3 * a1), (b2 * a3)) + (b3 * ia) + (b2 * ia3) + 0xff) >> 8));

                        a1 = (byte)(a3 + a1 - ((a3 * a1 + 0xff) >> 8));
                        r1 = (byte)System.Math.Min(0xff, r1 * 0xff / a1);
                        g1 = (byte)System.Math.Min(0xff, g1 * 0xff / a1);
                        b1 = (byte)System.Math.Min(0xff, b1 * 0xff / a1);

                        nameMap[currentHandler + index] = (a1 << 24) + (r1 << 16) + (g1 << 8) + b1;
                    }
                }
            }
        }


        /// <summary>
        /// Lighten
        /// </summary>
        internal override void SplitResource(byte[] nameMap, int currentHandler, int containerInstance, byte[] pathMap, int handlerList, byte[] timerList, int currentOutput)
        {
            // Four bytes per pixel (red, green, blue, alpha) in both nameMap and pathMap, at
            // offset + 4 * index. The coverage array stays one byte per pixel.
            byte r1, g1, b1, a1;
            byte r2, g2, b2, a2;
            byte r3, g3, b3;

            byte a3;
            int index;

            for (index = 0; index < containerInstance; index++)
            {
                if (timerList[currentOutput + index] != 0)
                {
                    r3 = pathMap[handlerList + 4 * index];
                    g3 = pathMap[handlerList + 4 * index + 1];
                    b3 = pathMap[handlerList + 4 * index + 2];
                    a3 = pathMap[handlerList + 4 * index + 3];

                    if (timerList[currentOutput + index] < 255)
                    {
                        a3 = (byte)((a3 * timerList[currentOutput + index] + 0xff) >> 8);
                    }

                    if (a3 != 0)
                    {
                        r3 = (byte)((r3 * a3 + 0xff) >> 8);
                        g3 = (byte)((g3 * a3 + 0xff) >> 8);
                        b3 = (byte)((b3 * a3 + 0xff) >> 8);

                        r1 = nameMap[currentHandler + 4 * index];
                        g1 = nameMap[currentHandler + 4 * index + 1];
                        b1 = nameMap[currentHandler + 4 * index + 2];
                        a1 = nameMap[currentHandler + 4 * index + 3];

                        r2 = (byte)((r1 * a1 + 0xff) >> 8);
                        g2 = (byte)((g1 * a1 + 0xff) >> 8);
                        b2 = (byte)((b1 * a1 + 0xff) >> 8);

                        // ia comes from the destination alpha and weights the source-only term.
                        // ia3 comes from the scaled source alpha and weights the destination-only
                        // term.
                        var ia = (byte)(0xff - a1);
                        var ia3 = (byte)(0xff - a3);

                        r1 = (byte)(((Math.Max((r3 * a1), (r2 * a3)) + (r3 * ia) + (r2 * ia3) + 0xff) >> 8));
                        g1 = (byte)(((Math.Max((g3 * a1), (g2 * a3)) + (g3 * ia) + (g2 * ia3) + 0xff) >> 8));
                        b1 = (byte)(((Math.Max((b3 * a1), (b2 * a3)) + (b3 * ia) + (b2 * ia3) + 0xff) >> 8));

                        a1 = (byte)(a3 + a1 - ((a3 * a1 + 0xff) >> 8));
                        r1 = (byte)System.Math.Min(0xff, r1 * 0xff / a1);
                        g1 = (byte)System.Math.Min(0xff, g1 * 0xff / a1);
                        b1 = (byte)System.Math.Min(0xff, b1 * 0xff / a1);

                        nameMap[currentHandler + 4 * index] = r1;
                        nameMap[currentHandler + 4 * index + 1] = g1;
                        nameMap[currentHandler + 4 * index + 2] = b1;
                        nameMap[currentHandler + 4 * index + 3] = a1;
                    }
                }
            }
        }


        /// <summary>
        /// Lighten
        /// </summary>
        internal override void SplitResource(byte[] nameMap, int currentHandler, int containerInstance, int pathMap, byte[] handlerList, int timerList)
        {
            // Single packed colour over four-byte pixels. The colour int keeps alpha in its top
            // byte, while the destination stores alpha as the fourth byte.
            byte r1, g1, b1, a1;
            byte r2, g2, b2, a2;
            byte r3, g3, b3;
            byte r0, g0, b0;

            byte a3;

            r0 = (byte)((pathMap >> 16) & 0xff);
            g0 = (byte)((pathMap >> 8) & 0xff);
            b0 = (byte)((pathMap >> 0) & 0xff);

            for (int index = 0; index < containerInstance; index++)
            {
                if (handlerList[timerList + index] != 0)
                {
                    a3 = (byte)((pathMap >> 24) & 0xff);

                    if (handlerList[timerList + index] < 255)
                    {
                        a3 = (byte)((a3 * handlerList[timerList + index] + 0xff) >> 8);
                    }

                    if (a3 != 0)
                    {
                        r3 = (byte)((r0 * a3 + 0xff) >> 8);
                        g3 = (byte)((g0 * a3 + 0xff) >> 8);
                        b3 = (byte)((b0 * a3 + 0xff) >> 8);

                        r1 = nameMap[currentHandler + 4 * index];
                        g1 = nameMap[currentHandler + 4 * index + 1];
                        b1 = nameMap[currentHandler + 4 * index + 2];
                        a1 = nameMap[currentHandler + 4 * index + 3];

                        r2 = (byte)((r1 * a1 + 0xff) >> 8);
                        g2 = (byte)((g1 * a1 + 0xff) >> 8);
                        b2 = (byte)((b1 * a1 + 0xff) >> 8);

                        var ia = (byte)(0xff - a1);
                        var ia3 = (byte)(0xff - a3);

                        r1 = (byte)(((Math.Max((r3 * a1), (r2 * a3)) + (r3 * ia) + (r2 * ia3) + 0xff) >> 8));
                        g1 = (byte)(((Math.Max((g3 * a1), (g2 * a3)) + (g3 * ia) + (g2 * ia3) + 0xff) >> 8));
                        b1 = (byte)(((Math.Max((b3 * a1), (b2 * a3)) + (b3 * ia) + (b2 * ia3) + 0xff) >> 8));

                        a1 = (byte)(a3 + a1 - ((a3 * a1 + 0xff) >> 8));
                        r1 = (byte)System.Math.Min(0xff, r1 * 0xff / a1);
                        g1 = (byte)System.Math.Min(0xff, g1 * 0xff / a1);
                        b1 = (byte)System.Math.Min(0xff, b1 * 0xff / a1);

                        nameMap[currentHandler + 4 * index] = r1;
                        nameMap[currentHandler + 4 * index + 1] = g1;
                        nameMap[currentHandler + 4 * index + 2] = b1;
                        nameMap[currentHandler + 4 * index + 3] = a1;
                    }
                }
            }
        }


        /// <summary>
        /// Lighten
        /// </summary>
        internal override void CleanSymbol(byte[] nameMap, int currentHandler, int containerInstance, byte[] pathMap, int handlerList, byte[] timerList, int currentOutput)
        {
            // Three-byte destination pixels (red, green, blue) against four-byte source pixels,
            // indexed at 3 * index and 4 * index. a1 fixed at 0xff treats each destination pixel
            // as opaque.
            byte r1, g1, b1, a1 = 0xff;
            byte r2, g2, b2, a2;
            byte r3, g3, b3;

            byte a3;
            int index;

            for (index = 0; index < containerInstance; index++)
            {
                if (timerList[currentOutput + index] != 0)
                {
                    r3 = pathMap[handlerList + 4 * index];
                    g3 = pathMap[handlerList + 4 * index + 1];
                    b3 = pathMap[handlerList + 4 * index + 2];
                    a3 = pathMap[handlerList + 4 * index + 3];

                    if (timerList[currentOutput + index] < 255)
                    {
                        a3 = (byte)((a3 * timerList[currentOutput + index] + 0xff) >> 8);
                    }

                    if (a3 != 0)
                    {
                        r3 = (byte)((r3 * a3 + 0xff) >> 8);
                        g3 = (byte)((g3 * a3 + 0xff) >> 8);
                        b3 = (byte)((b3 * a3 + 0xff) >> 8);

                        r1 = nameMap[currentHandler + 3 * index];
                        g1 = nameMap[currentHandler + 3 * index + 1];
                        b1 = nameMap[currentHandler + 3 * index + 2];

                        // With a1 = 255 this premultiply returns r1 unchanged for every byte
                        // value, so r2 is the destination channel itself.
                        r2 = (byte)((r1 * a1 + 0xff) >> 8);
                        g2 = (byte)((g1 * a1 + 0xff) >> 8);
                        b2 = (byte)((b1 * a1 + 0xff) >> 8);

                        var ia = (byte)(0xff - a1);
                        var ia3 = (byte)(0xff - a3);

                        // Since ia is 0, each channel reduces to max(Cs * 255, Cd * as) + Cd * (1
                        // - as). For example, source red 100 at alpha 255 over destination red 50
                        // gives max(25500, 12750) = 25500, which shifts to (25500 + 255) >> 8 =
                        // 100.
                        r1 = (byte)(((Math.Max((r3 * a1), (r2 * a3)) + (r3 * ia) + (r2 * ia3) + 0xff) >> 8));
                        g1 = (byte)(((Math.Max((g3 * a1), (g2 * a3)) + (g3 * ia) + (g2 * ia3) + 0xff) >> 8));
                        b1 = (byte)(((Math.Max((b3 * a1), (b2 * a3)) + (b3 * ia) + (b2 * ia3) + 0xff) >> 8));

                        // No alpha is stored or divided out, because the destination has no alpha
                        // byte and stays opaque.
                        nameMap[currentHandler + 3 * index] = r1;
                        nameMap[currentHandler + 3 * index + 1] = g1;
                        nameMap[currentHandler + 3 * index + 2] = b1;
                    }
                }
            }
        }


        /// <summary>
        /// Lighten
        /// </summary>
        internal override void CleanSymbol(byte[] nameMap, int currentHandler, int containerInstance, int pathMap, byte[] handlerList, int timerList)
        {
            // Single-colour form of the three-byte overload. Colour channels are unpacked from
            // pathMap once, its alpha byte is restored and scaled by coverage on each pixel, and
            // the destination counts as opaque.
            byte r1, g1, b1, a1 = 0xff;
            byte r2, g2, b2, a2;
            byte r3, g3, b3;
            byte r0, g0, b0;

            byte a3;

            r0 = (byte)((pathMap >> 16) & 0xff);
            g0 = (byte)((pathMap >> 8) & 0xff);
            b0 = (byte)((pathMap >> 0) & 0xff);

            for (int index = 0; index < containerInstance; index++)
            {
                if (handlerList[timerList + index] != 0)
                {
                    a3 = (byte)((pathMap >> 24) & 0xff);

                    if (handlerList[timerList + index] < 255)
                    {
                        a3 = (byte)((a3 * handlerList[timerList + index] + 0xff) >> 8);
                    }

                    if (a3 != 0)
                    {
                        r3 = (byte)((r0 * a3 + 0xff) >> 8);
                        g3 = (byte)((g0 * a3 + 0xff) >> 8);
                        b3 = (byte)((b0 * a3 + 0xff) >> 8);

                        r1 = nameMap[currentHandler + 3 * index];
                        g1 = nameMap[currentHandler + 3 * index + 1];
                        b1 = nameMap[currentHandler + 3 * index + 2];

                        r2 = (byte)((r1 * a1 + 0xff) >> 8);
                        g2 = (byte)((g1 * a1 + 0xff) >> 8);
                        b2 = (byte)((b1 * a1 + 0xff) >> 8);

                        var ia = (byte)(0xff - a1);
                        var ia3 = (byte)(0xff - a3);

                        r1 = (byte)(((Math.Max((r3 * a1), (r2 * a3)) + (r3 * ia) + (r2 * ia3) + 0xff) >> 8));
                        g1 = (byte)(((Math.Max((g3 * a1), (g2 * a3)) + (g3 * ia) + (g2 * ia3) + 0xff) >> 8));
                        b1 = (byte)(((Math.Max((b3 * a1), (b2 * a3)) + (b3 * ia) + (b2 * ia3) + 0xff) >> 8));

                        nameMap[currentHandler + 3 * index] = r1;
                        nameMap[currentHandler + 3 * index + 1] = g1;
                        nameMap[currentHandler + 3 * index + 2] = b1;
                    }
                }
            }
        }


        /// <summary>
        /// Lighten
        /// </summary>
        internal override void DisconnectActivity(byte[] nameMap, int currentHandler, int containerInstance, byte[] pathMap, int handlerList, byte[] timerList, int currentOutput)
        {
            // One grey byte per destination pixel against grey-alpha source pairs at handlerList +
            // 2 * index. a1 = 0xff treats the destination as opaque, so ia is 0 and only the grey
            // is written.
            byte r1, a1 = 0xff;
            byte r2, a2;
            byte r3;

            byte a3;
            int index;

            for (index = 0; index < containerInstance; index++)
            {
                if (timerList[currentOutput + index] != 0)
                {
                    r3 = pathMap[handlerList + 2 * index];
                    a3 = pathMap[handlerList + 2 * index + 1];

                    if (timerList[currentOutput + index] < 255)
                    {
                        a3 = (byte)((a3 * timerList[currentOutput + index] + 0xff) >> 8);
                    }

                    if (a3 != 0)
                    {
                        r3 = (byte)((r3 * a3 + 0xff) >> 8);

                        r1 = nameMap[currentHandler + index];
                        r2 = (byte)((r1 * a1 + 0xff) >> 8);

                        var ia = (byte)(0xff - a1);
                        var ia3 = (byte)(0xff - a3);

                        r1 = (byte)(((Math.Max((r3 * a1), (r2 * a3)) + (r3 * ia) + (r2 * ia3) + 0xff) >> 8));

                        nameMap[currentHandler + index] = r1;
                    }
                }
            }
        }


        /// <summary>
        /// Lighten
        /// </summary>
        internal override void DisconnectActivity(byte[] nameMap, int currentHandler, int containerInstance, int pathMap, byte[] handlerList, int timerList)
        {
            // pathMap holds grey in bits 0-7 and alpha in bits 8-15. In this overload a2 is the
            // scaled source alpha, r2 the premultiplied source grey and r4 the destination grey,
            // so the max compares r2 * a1 with r4 * a2.
            byte r1, a1 = 0xff;
            byte r2, a2;
            byte r3, r4;

            r3 = (byte)((pathMap >> 0) & 0xff);

            for (int index = 0; index < containerInstance; index++)
            {
                if (handlerList[timerList + index] != 0)
                {
                    a2 = (byte)((pathMap >> 8) & 0xff);

                    if (handlerList[timerList + index] < 255)
                    {
                        a2 = (byte)((a2 * handlerList[timerList + index] + 0xff) >> 8);
                    }

                    // A zero scaled alpha means the source contributes nothing, so the pixel is
                    // skipped.
                    if (a2 != 0)
                    {
                        r2 = (byte)((r3 * a2 + 0xff) >> 8);

                        r1 = nameMap[currentHandler + index];
                        r4 = (byte)((r1 * a1 + 0xff) >> 8);

                        var ia = (byte)(0xff - a1);
                        var ia3 = (byte)(0xff - a2);

                        r1 = (byte)(((Math.Max((r2 * a1), (r4 * a2)) + (r2 * ia) + (r4 * ia3) + 0xff) >> 8));

                        nameMap[currentHandler + index] = r1;
                    }
                }
            }
        }


        /// <summary>
        /// Lighten
        /// </summary>
        internal override void ShowDirectory(byte[] nameMap, int currentHandler, int containerInstance, byte[] pathMap, int handlerList, byte[] timerList, int currentOutput)
        {
            // Grey-alpha byte pairs in both buffers at offset + 2 * index. The destination alpha
            // is read, combined with the source alpha and written back.
            byte r1, a1;
            byte r2, a2;
            byte r3;

            byte a3;
            int index;

            for (index = 0; index < containerInstance; index++)
            {
                if (timerList[currentOutput + index] != 0)
                {
                    r3 = pathMap[handlerList + 2 * index];
                    a3 = pathMap[handlerList + 2 * index + 1];

                    if (timerList[currentOutput + index] < 255)
                    {
                        a3 = (byte)((a3 * timerList[currentOutput + index] + 0xff) >> 8);
                    }

                    if (a3 != 0)
                    {
                        r3 = (byte)((r3 * a3 + 0xff) >> 8);

                        r1 = nameMap[currentHandler + 2 * index];
                        a1 = nameMap[currentHandler + 2 * index + 1];

                        r2 = (byte)((r1 * a1 + 0xff) >> 8);

                        var ia = (byte)(0xff - a1);
                        var ia3 = (byte)(0xff - a3);

                        // When a1 is 0, r2 and the first argument of the max are 0 and ia is 255,
                        // so r1 becomes the premultiplied source grey r3.
                        r1 = (byte)(((Math.Max((r3 * a1), (r2 * a3)) + (r3 * ia) + (r2 * ia3) + 0xff) >> 8));

                        // The combined alpha uses the same as + ad - as*ad rounding as the
                        // four-channel overloads. For example, both alphas at 255 give 510 - 255 =
                        // 255.
                        a1 = (byte)(a3 + a1 - ((a3 * a1 + 0xff) >> 8));

                        nameMap[currentHandler + 2 * index] = r1;
                        nameMap[currentHandler + 2 * index + 1] = a1;
                    }
                }
            }
        }


        /// <summary>
        /// Lighten
        /// </summary>
        internal override void ShowDirectory(byte[] nameMap, int currentHandler, int containerInstance, int pathMap, byte[] handlerList, int timerList)
        {
            // Single-colour grey-alpha overload: grey comes from bits 0-7 of pathMap and alpha
            // from bits 8-15. r2 is the premultiplied source grey, r4 the premultiplied
            // destination grey, and a2 the per-pixel scaled source alpha.
            byte r1, a1;
            byte r2, a2;
            byte r3, r4;

            r3 = (byte)((pathMap >> 0) & 0xff);

            for (int index = 0; index < containerInstance; index++)
            {
                if (handlerList[timerList + index] != 0)
                {
                    // Re-read on every pixel, because the coverage scaling below overwrites a2.
                    a2 = (byte)((pathMap >> 8) & 0xff);

                    if (handlerList[timerList + index] < 255)
                    {
                        a2 = (byte)((a2 * handlerList[timerList + index] + 0xff) >> 8);
                    }

                    if (a2 != 0)
                    {
                        r2 = (byte)((r3 * a2 + 0xff) >> 8);

                        r1 = nameMap[currentHandler + 2 * index];
                        a1 = nameMap[currentHandler + 2 * index + 1];

                        r4 = (byte)((r1 * a1 + 0xff) >> 8);

                        var ia = (byte)(0xff - a1);
                        var ia3 = (byte)(0xff - a2);

                        r1 = (byte)(((Math.Max((r2 * a1), (r4 * a2)) + (r2 * ia) + (r4 * ia3) + 0xff) >> 8));

                        a1 = (byte)(a2 + a1 - ((a2 * a1 + 0xff) >> 8));

                        nameMap[currentHandler + 2 * index] = r1;
                        nameMap[currentHandler + 2 * index + 1] = a1;
                    }
                }
            }
        }

    }
}
