/*
 * Composites a run of source pixels onto destination pixels in place with the difference blend.
 * Each channel becomes source plus destination minus twice the smaller of source times destination
 * alpha and destination times source alpha. Four ChangeGroup overloads cover packed 32-bit ints
 * and four-byte red, green, blue, alpha arrays, each with either a per-pixel source array or one
 * repeated packed colour. Every pixel goes through the same steps: skip on a zero mask byte, scale
 * colour and alpha by the mask, skip on zero alpha, blend, and write back with alpha sa + a - sa *
 * a / 255.
 */
using System;
using System.Linq;

namespace MivaFen.Render.Uwp
{
    internal class StoreQueue : RegistryLayout
    {
        /// <summary>
        /// Packed-int form: childLock, nextName and optionsCache index the destination, source and
        /// mask in pixels, one element each, for currentUrl pixels; a count of zero or less does
        /// nothing.
        /// </summary>
        internal override void ChangeGroup(int[] parentLine, int childLock, int currentUrl, int[] filterSet, int nextName, byte[] nextReason, int optionsCache)
        {
            byte cr, cg, cb, sa, a, b, g, r;
            for (var loop = 0; loop < currentUrl; loop++)
            {
                if (nextReason[optionsCache + loop] != 0)
                {
                    // Alpha is in bits 24-31, then red, green and blue. The mask scaling below
                    // uses (x * m + 255) >> 8, so mask 128 turns a channel of 200 into 100.
                    sa = (byte)((filterSet[nextName + loop] >> 24) & 0xff);
                    r = (byte)((filterSet[nextName + loop] >> 16) & 0xff);
                    g = (byte)((filterSet[nextName + loop] >> 8) & 0xff);
                    b = (byte)(filterSet[nextName + loop] & 0xff);

                    if (nextReason[optionsCache + loop] < 255)                //0 - do not draw, 255 - Normal
                    {
                        r = (byte)((r * nextReason[optionsCache + loop] + 255) >> 8);
                        g = (byte)((g * nextReason[optionsCache + loop] + 255) >> 8);
                        b = (byte)((b * nextReason[optionsCache + loop] + 255) >> 8);
                        sa = (byte)((sa * nextReason[optionsCache + loop] + 255) >> 8);
                    }

                    // A scaled alpha of zero, possible only if the source alpha was already zero,
                    // leaves the destination pixel unchanged.
                    if (sa != 0)
                    {
                        a = (byte)((parentLine[childLock + loop] >> 24) & 0xff);
                        cr = (byte)((parentLine[childLock + loop] >> 16) & 0xff);
                        cg = (byte)((parentLine[childLock + loop] >> 8) & 0xff);
                        cb = (byte)(parentLine[childLock + loop] & 0xff);

                        // Math.Min picks the smaller of r * a and cr * sa, both int products up to
                        // 65025. With both alphas 255, r 200 and cr 50 give min 12750, (25500 +
                        // 255) >> 8 = 100, and 200 + 50 - 100 = 150. Equal channels cancel: r 80
                        // and cr 80 give 160 - ((40800 + 255) >> 8) = 0.
                        cr = (byte)(r + cr - (((2 * Math.Min(r * a, cr * sa)) + 255) >> 8));
                        cg = (byte)(g + cg - (((2 * Math.Min(g * a, cg * sa)) + 255) >> 8));
                        cb = (byte)(b + cb - (((2 * Math.Min(b * a, cb * sa)) + 255) >> 8));
                        // Alpha is combined after the colours because they still need the old
                        // destination alpha a; sa 128 over a 128 gives 192.
                        a = (byte)(sa + a - ((sa * a + 255) >> 8));

                        parentLine[childLock + loop] = ((int)a << 24) + ((int)cr << 16) + ((int)cg << 8) + (int)cb;
                    }
                }
            }
        }

        /// <summary>
        /// Same blend with one packed colour for every pixel; the mask now comes from nextName at
        /// offset nextReason. The colour is unpacked afresh per pixel because the scaling
        /// overwrites the locals.
        /// </summary>
        internal override void ChangeGroup(int[] parentLine, int childLock, int currentUrl, int filterSet, byte[] nextName, int nextReason)
        {
            byte cr, cg, cb, sa, a, b, g, r;
            for (var loop = 0; loop < currentUrl; loop++)
            {
                if (nextName[nextReason + loop] != 0)
                {
                    sa = (byte)((filterSet >> 24) & 0xff);
                    r = (byte)((filterSet >> 16) & 0xff);
                    g = (byte)((filterSet >> 8) & 0xff);
                    b = (byte)(filterSet & 0xff);

                    if (nextName[nextReason + loop] < 255)                //0 - do not draw, 255 - Normal
                    {
                        r = (byte)((r * nextName[nextReason + loop] + 255) >> 8);
                        g = (byte)((g * nextName[nextReason + loop] + 255) >> 8);
                        b = (byte)((b * nextName[nextReason + loop] + 255) >> 8);
                        sa = (byte)((sa * nextName[nextReason + loop] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        a = (byte)((parentLine[childLock + loop] >> 24) & 0xff);
                        cr = (byte)((parentLine[childLock + loop] >> 16) & 0xff);
                        cg = (byte)((parentLine[childLock + loop] >> 8) & 0xff);
                        cb = (byte)(parentLine[childLock + loop] & 0xff);

                        cr = (byte)(r + cr - (((2 * Math.Min(r * a, cr * sa)) + 255) >> 8));
                        cg = (byte)(g + cg - (((2 * Math.Min(g * a, cg * sa)) + 255) >> 8));
                        cb = (byte)(b + cb - (((2 * Math.Min(b * a, cb * sa)) + 255) >> 8));
                        a = (byte)(sa + a - ((sa * a + 255) >> 8));

                        parentLine[childLock + loop] = ((int)a << 24) + ((int)cr << 16) + ((int)cg << 8) + (int)cb;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-array form: four bytes per pixel in red, green, blue, alpha order, so childLock and
        /// nextName are byte offsets stepped by 4 per pixel while the mask offset steps by 1.
        /// </summary>
        internal override void ChangeGroup(byte[] parentLine, int childLock, int currentUrl, byte[] filterSet, int nextName, byte[] nextReason, int optionsCache)
        {
            byte cr, cg, cb, sa, a, b, g, r;
            for (var loop = 0; loop < currentUrl; loop++)
            {
                if (nextReason[optionsCache + loop] != 0)
                {
                    r = filterSet[nextName + 4 * loop];
                    g = filterSet[nextName + 4 * loop + 1];
                    b = filterSet[nextName + 4 * loop + 2];
                    sa = filterSet[nextName + 4 * loop + 3];
                    if (nextReason[optionsCache + loop] < 255)                //0 - do not draw, 255 - Normal
                    {
                        r = (byte)((r * nextReason[optionsCache + loop] + 255) >> 8);
                        g = (byte)((g * nextReason[optionsCache + loop] + 255) >> 8);
                        b = (byte)((b * nextReason[optionsCache + loop] + 255) >> 8);
                        sa = (byte)((sa * nextReason[optionsCache + loop] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        cr = parentLine[childLock + 4 * loop];
                        cg = parentLine[childLock + 4 * loop + 1];
                        cb = parentLine[childLock + 4 * loop + 2];
                        a = parentLine[childLock + 4 * loop + 3];

                        cr = (byte)(r + cr - (((2 * Math.Min(r * a, cr * sa)) + 255) >> 8));
                        cg = (byte)(g + cg - (((2 * Math.Min(g * a, cg * sa)) + 255) >> 8));
                        cb = (byte)(b + cb - (((2 * Math.Min(b * a, cb * sa)) + 255) >> 8));
                        a = (byte)(sa + a - ((sa * a + 255) >> 8));

                        // All four bytes are written back in the order they were read.
                        parentLine[childLock + 4 * loop] = cr;
                        parentLine[childLock + 4 * loop + 1] = cg;
                        parentLine[childLock + 4 * loop + 2] = cb;
                        parentLine[childLock + 4 * loop + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// The packed colour is unpacked from alpha-high int order into the red, green, blue, alpha
        /// byte layout of the destination.
        /// </summary>
        internal override void ChangeGroup(byte[] parentLine, int childLock, int currentUrl, int filterSet, byte[] nextName, int nextReason)
        {
            byte cr, cg, cb, sa, a, b, g, r;

            for (var loop = 0; loop < currentUrl; loop++)
            {
                if (nextName[nextReason + loop] != 0)
                {
                    sa = (byte)((filterSet >> 24) & 0xff);
                    r = (byte)((filterSet >> 16) & 0xff);
                    g = (byte)((filterSet >> 8) & 0xff);
                    b = (byte)(filterSet & 0xff);

                    if (nextName[nextReason + loop] < 255)                //0 - do not draw, 255 - Normal
                    {
                        r = (byte)((r * nextName[nextReason + loop] + 255) >> 8);
                        g = (byte)((g * nextName[nextReason + loop] + 255) >> 8);
                        b = (byte)((b * nextName[nextReason + loop] + 255) >> 8);
                        sa = (byte)((sa * nextName[nextReason + loop] + 255) >> 8);
                    }

                    if (sa != 0)
                    {
                        cr = parentLine[childLock + 4 * loop];
                        cg = parentLine[childLock + 4 * loop + 1];
                        cb = parentLine[childLock + 4 * loop + 2];
                        a = parentLine[childLock + 4 * loop + 3];

                        cr = (byte)(r + cr - (((2 * Math.Min(r * a, cr * sa)) + 255) >> 8));
                        cg = (byte)(g + cg - (((2 * Math.Min(g * a, cg * sa)) + 255) >> 8));
                        cb = (byte)(b + cb - (((2 * Math.Min(b * a, cb * sa)) + 255) >> 8));
                        a = (byte)(sa + a - ((sa * a + 255) >> 8));

                        parentLine[childLock + 4 * loop] = cr;
                        parentLine[childLock + 4 * loop + 1] = cg;
                        parentLine[childLock + 4 * loop + 2] = cb;
                        parentLine[childLock + 4 * loop + 3] = a;
                    }
                }
            }
        }
    }
}
