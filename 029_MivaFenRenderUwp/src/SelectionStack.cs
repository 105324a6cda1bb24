/*
 * Integer blend helpers for 8-bit channels in 0..255. Products return to channel range with >> 8,
 * either plainly or after rounding that makes it an exact divide by 255. The last two helpers
 * rebuild a channel triple around a luminance weighted 77, 151 and 28, weights that sum to 256.
 */
using System;
using System.Linq;
using MivaFen.Core.Cos;
using MivaFen.Core.Xfa;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;
using System.Collections.Concurrent;

namespace MivaFen.Render.Uwp
{
    internal class SelectionStack
    {
        internal static int LoadPath(int a)
        {
            // Stretches 0..255 onto 0..256: 255 becomes 256 and 128 becomes 129, while 127 and
            // below are unchanged.
            return a + (a >> 7);
        }

        internal static int CopyDrive(int a, int b)
        {
            return a * b >> 8;
        }

        internal static int OrderDevice(int a, int b, int c, int d)
        {
            return (a * b >> 8) + (c * d >> 8);
        }

        internal static int DisableProject(int a, int b, int c, int d)
        {
            // For each byte of the packed ARGB integers, weights the channel of a by b and the
            // channel of c by d, each over 256. The cast keeps only the low 8 bits, so b + d above
            // 256 can wrap. Channels 200 and 100 with b = d = 128 give 150.
            byte alpha = (byte)(((((a >> 24) & 0xFF) * b) >> 8) + ((((c >> 24) & 0xFF) * d) >> 8));
            byte red = (byte)(((((a >> 16) & 0xFF) * b) >> 8) + ((((c >> 16) & 0xFF) * d) >> 8));
            byte green = (byte)(((((a >> 8) & 0xFF) * b) >> 8) + ((((c >> 8) & 0xFF) * d) >> 8));
            byte blue = (byte)((((a & 0xFF) * b) >> 8) + (((c & 0xFF) * d) >> 8));

            return (alpha << 24) + (red << 16) + (green << 8) + blue;
        }

        internal static int CopyTemplate(int a, int b, int c, int d)
        {
            byte alpha = (byte)(((((a >> 24) & 0xFF) * b) >> 8) + ((((c >> 24) & 0xFF) * d) >> 8));
            byte red = (byte)(((((a >> 16) & 0xFF) * b) >> 8) + ((((c >> 16) & 0xFF) * d) >> 8));
            byte green = (byte)(((((a >> 8) & 0xFF) * b) >> 8) + ((((c >> 8) & 0xFF) * d) >> 8));
            byte blue = (byte)((((a & 0xFF) * b) >> 8) + (((c & 0xFF) * d) >> 8));

            return (alpha << 24) + (red << 16) + (green << 8) + blue;
        }

        internal static int BuildXmlFile(int a, int b, int c)
        {
            // Linear mix of a and b by c out of 256. For a = 200, b = 100 and c = 128, the result
            // is (12800 + 25600) >> 8 = 150.
            return ((a - b) * c + (b << 8)) >> 8;
        }

        internal static int IncreaseTreeNode(int a, int b)
        {
            // Returns a * b / 255, rounded. For 255 * 255, t = 65153 and (65153 + 254) >> 8 = 255;
            // 128 * 128 gives 64.
            int t = a * b + 0x80;

            return ((t + (t >> 8)) >> 8);
        }

        internal static int ProcessPath(int a, int b)
        {
            return a + b - IncreaseTreeNode(a, b);
        }

        /// <summary>
        /// Hard-light style blend. A b up to 127 multiplies with 2b, and a higher b screens with
        /// 2b - 255.
        /// </summary>
        internal static int ListDisk(int a, int b)
        {
            int n = b << 1;

            if (b <= 127)
            {
                return IncreaseTreeNode(a, n);
            }
            else
            {
                return ProcessPath(a, n - 255);
            }
        }

        internal static int QuoteContext(int a, int b)
        {
            // b is inverted first. A zero a stays 0, an a at or above the inverted b saturates to
            // 255, and otherwise the result is a * 255 / b rounded. For example, a = 50 and b =
            // 155 give 128.
            b = 255 - b;

            if (a == 0)
            {
                return 0;
            }
            else if (a >= b)
            {
                return 255;
            }
            else
            {
                return (510 * a + b) / (b << 1);
            }
        }

        internal static int AllocateMenu(int a, int b)
        {
            // Mirrors QuoteContext on an inverted a. With a = 205 and b = 200, a becomes 50 and
            // the result is 255 - (25500 + 200) / 400 = 191. An input a of 255 always gives 255.
            a = 255 - a;

            if (a == 0)
            {
                return 255;
            }
            else if (a >= b)
            {
                return 0;
            }
            else
            {
                return 255 - (510 * a + b) / (b << 1);
            }
        }

        internal static int ReplaceMethod(int a, int b)
        {
            // For b below 0x80, a is darkened by a * (255 - 2b) / 255 * (255 - a) / 255. With b =
            // 0 and a = 128, the result is 128 - 64 = 64.
            if (b < 0x80)
            {
                return a - IncreaseTreeNode(IncreaseTreeNode(255 - (b << 1), a), 255 - a);
            }
            else
            {
                int a1;

                // Otherwise a1 is 255 * ((16x - 12)x + 4)x with x = a / 255 when a is below 0x40,
                // and 255 * sqrt(x) from 0x40 up. Then a moves toward a1 by (2b - 255) / 255, so a
                // = 100 and b = 255 give 159.
                if (a < 0x40)
                {
                    a1 = IncreaseTreeNode(IncreaseTreeNode((a << 4) - 12 * 255, a) + 4 * 255, a);
                }
                else
                {
                    a1 = (int)System.Math.Sqrt(255 * a);
                }

                return a + IncreaseTreeNode((b << 1) - 255, a1 - a);
            }
        }

        internal static void BatchBuildMemory(int srcR, int srcG, int srcB, int dstR, int dstG, int dstB, out int rslt0, out int rslt1, out int rslt2)
        {
            // Passes dst as the color and src as the luminosity source.
            ResolveRegistry(dstR, dstG, dstB, srcR, srcG, srcB, out rslt0, out rslt1, out rslt2);
        }

        internal static void QuoteQueue(int srcR, int srcG, int srcB, int dstR, int dstG, int dstB, out int r, out int g, out int bb)
        {
            int tempR, tempG, tempB;

            // First gives dst the luminosity of src, then ExitToolbar rescales that result around
            // its luminance to the max-minus-min spread of src.
            ResolveRegistry(dstR, dstG, dstB, srcR, srcG, srcB, out tempR, out tempG, out tempB);

            ExitToolbar(tempR, tempG, tempB, srcR, srcG, srcB, out r, out g, out bb);
        }

        // Gives the color the luminosity of the second color, clipping into range.
        internal static void ResolveRegistry(int red, int green, int blue, int lumRed, int lumGreen, int lumBlue, out int r, out int g, out int b)
        {
            // delta is the weighted luminance gap, rounded by 0x80. Bit 0x100 is set for any value
            // from -256 to -1 and from 256 to 511, so the test catches a channel pushed out of
            // range.
            int delta = ((lumRed - red) * 77 + (lumGreen - green) * 151 + (lumBlue - blue) * 28 + 0x80) >> 8;
            int scale;
            int newR = red + delta;
            int newG = green + delta;
            int newB = blue + delta;

            if (((newR | newG | newB) & 0x100) != 0)
            {
                int lum = (lumRed * 77 + lumGreen * 151 + lumBlue * 28 + 0x80) >> 8;

                if (delta > 0)
                {
                    int max = System.Math.Max(newR, System.Math.Max(newG, newB));
                    // The scale pulls the extreme channel back to 255 or 0 about lum, in 16.16
                    // fixed point. For 250, 10, 10 moved toward white, delta 173 gives 423, 183,
                    // 183 with lum 255 and scale 0, so the result is white.
                    scale = (255 - lum << 16) / (max - lum);
                }
                else
                {
                    int min = System.Math.Min(newR, System.Math.Min(newG, newB));
                    scale = (lum << 16) / (lum - min);
                }

                newR = lum + ((newR - lum) * scale + (1 << 15) >> 16);
                newG = lum + ((newG - lum) * scale + (1 << 15) >> 16);
                newB = lum + ((newB - lum) * scale + (1 << 15) >> 16);
            }

            r = newR;
            g = newG;
            b = newB;
        }

        internal static void ExitToolbar(int src0, int src1, int src2, int dstR, int dstG, int dstB, out int rslt0, out int rslt1, out int rslt2)
        {
            int minrgb, maxrgb;

            // maxrgb receives the smallest of src0..2 and minrgb the largest. When all three are
            // equal, each output is src1.
            maxrgb = System.Math.Min(src0, System.Math.Min(src1, src2));
            minrgb = System.Math.Max(src0, System.Math.Max(src1, src2));
            if (maxrgb == minrgb)
            {
                rslt0 = src1;
                rslt1 = src1;
                rslt2 = src1;
            }
            else
            {
                int lum, q, r0, r1, r2;

                r0 = System.Math.Max(dstR, System.Math.Max(dstG, dstB)) - System.Math.Min(dstR, System.Math.Min(dstG, dstB));
                // q is the dst spread over the src spread, in 16.16 fixed point. src 100, 150, 200
                // with a dst spread of 50 gives q = 0x8000, lum 140 and the result 120, 145, 170.
                q = ((r0 << 16) / (minrgb - maxrgb));
                lum = (src0 * 77 + src1 * 151 + src2 * 28 + 0x80) >> 8;
                r0 = lum + ((src0 - lum) * q + (1 << 15) >> 16);
                r1 = lum + ((src1 - lum) * q + (1 << 15) >> 16);
                r2 = lum + ((src2 - lum) * q + (1 << 15) >> 16);
                if (((r0 | r1 | r2) & 0x100) != 0)
                {
                    int scaleDown, scaleUp;

                    int newMin = System.Math.Min(r0, System.Math.Min(r1, r2));
                    int newMax = System.Math.Max(r0, System.Math.Max(r1, r2));

                    // If the rescale left the range, the smaller of the factors that bring the low
                    // end to 0 and the high end to 255 is applied about lum.
                    if (newMin < 0)
                    {
                        scaleDown = (lum << 16) / (lum - newMin);
                    }
                    else
                    {
                        scaleDown = 0x10000;
                    }

                    if (newMax > 255)
                    {
                        scaleUp = (255 - lum << 16) / (newMax - lum);
                    }
                    else
                    {
                        scaleUp = 0x10000;
                    }

                    q = System.Math.Min(scaleDown, scaleUp);
                    r0 = lum + ((r0 - lum) * q + (1 << 15) >> 16);
                    r1 = lum + ((r1 - lum) * q + (1 << 15) >> 16);
                    r2 = lum + ((r2 - lum) * q + (1 << 15) >> 16);
                }
                rslt0 = r0;
                rslt1 = r1;
                rslt2 = r2;
            }
        }
    }
}
