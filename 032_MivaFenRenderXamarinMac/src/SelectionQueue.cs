/*
 * Mixes 8-bit colour channels with integer arithmetic: weights of 0..256 are divided out by a
 * shift of 8, and weights of 0..255 by a rounded divide-by-255 in RemoveEditor, which several
 * helpers reuse. Two helpers apply one weighted sum to each byte of a packed 32-bit colour. The
 * out-parameter methods shift or rescale an RGB triple around its luminance, weighted 77, 151 and
 * 28 (sum 256).
 */
using System;
using MivaFen.Rendering;
using System.Collections.Concurrent;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class SelectionQueue
    {
        /// <summary>
        /// Stretches 0..255 to a 0..256 weight: 255 gives 256, and 127 stays 127.
        /// </summary>
        internal static int ReplaceSelection(int v)
        {
            return v + (v >> 7);
        }

        internal static int RegisterOutline(int x, int v)
        {
            return (x * v) >> 8;
        }

        internal static int PrintTextFile(int v1, int v2, int u1, int u2)
        {
            return ((v1 * v2) >> 8) + ((u1 * u2) >> 8);
        }

        /// <summary>
        /// Each byte is weighted separately, and a channel sum above 255 keeps only its low 8 bits.
        /// Bytes 200 and 100 at weights 128 give 150.
        /// </summary>
        internal static int OpenDrive(int v1, int v2, int u1, int u2)
        {
            byte v1r = (byte)(((v1 >> 24 & 0xff) * v2 >> 8) + ((u1 >> 24 & 0xff) * u2 >> 8));
            byte v1g = (byte)(((v1 >> 16 & 0xff) * v2 >> 8) + ((u1 >> 16 & 0xff) * u2 >> 8));
            byte v1b = (byte)(((v1 >> 8 & 0xff) * v2 >> 8) + ((u1 >> 8 & 0xff) * u2 >> 8));
            byte v1a = (byte)(((v1 & 0xff) * v2 >> 8) + ((u1 & 0xff) * u2 >> 8));
            return (v1r << 24) + (v1g << 16) + (v1b << 8) + v1a;
        }

        /// <summary>
        /// Same per-byte computation as OpenDrive.
        /// </summary>
        internal static int PrintBookmark(int x, int v, int u, int uv)
        {
            byte xr = (byte)(((x >> 24 & 0xff) * v >> 8) + ((u >> 24 & 0xff) * uv >> 8));
            byte xg = (byte)(((x >> 16 & 0xff) * v >> 8) + ((u >> 16 & 0xff) * uv >> 8));
            byte xb = (byte)(((x >> 8 & 0xff) * v >> 8) + ((u >> 8 & 0xff) * uv >> 8));
            byte xa = (byte)(((x & 0xff) * v >> 8) + ((u & 0xff) * uv >> 8));
            return (xr << 24) + (xg << 16) + (xb << 8) + xa;
        }

        /// <summary>
        /// Interpolates from v toward x by uv/256: 200, 100 and 128 give 150.
        /// </summary>
        internal static int RebuildRegistry(int x, int v, int uv)
        {
            return (((x - v) * uv) + (v << 8)) >> 8;
        }

        /// <summary>
        /// Rounded x*v/255 without division: 255*255 gives tmp 65153, then (65153+254)&gt;&gt;8 =
        /// 255.
        /// </summary>
        internal static int RemoveEditor(int x, int v)
        {
            int tmpValue = x * v + 0x80;
            return ((tmpValue + (tmpValue >> 8)) >> 8);
        }

        /// <summary>
        /// Computes x + v - x*v/255: 128 and 128 give 256 - 64 = 192.
        /// </summary>
        internal static int ReplaceDockingPane(int x, int v)
        {
            return ((x + v) - RemoveEditor(x, v));
        }

        internal static int OrderBuilder(int x, int v)
        {
            int uv = v << 1;
            // Below the midpoint v is doubled and multiplied; above it the doubled value less 255
            // goes through the complement form, so the result stays in 0..255.
            if (v <= 0x7F)
            {
                return RemoveEditor(x, uv);
            }
            // For example, v=200 gives ReplaceDockingPane(x, 145).
            return ReplaceDockingPane(x, uv - 255);
        }

        internal static int DeleteProcess(int x, int v)
        {
            // Returns 255x/(255-v) rounded and clamped to 255; when v is 255 the checks below
            // return before dividing by zero. x=50 and v=155 give 128.
            v = 255 - v;
            if (x == 0)
            {
                return 0;
            }
            if (x >= v)
            {
                return 255;
            }
            return (510 * x + v) / (v << 1);
        }

        internal static int ToggleNode(int x, int v)
        {
            // Mirror of DeleteProcess on the inverted x: x=205 and v=100 give 255 - 128 = 127, and
            // v=0 returns before dividing.
            x = 255 - x;
            if (x == 0)
            {
                return 0xff;
            }
            if (x >= v)
            {
                return 0;
            }
            return 255 - (510 * x + v) / (v << 1);
        }

        internal static int QuoteBookmark(int x, int v)
        {
            if (v < 128)
            {
                return x - RemoveEditor(RemoveEditor(255 - (v << 1), x), 255 - x);
            }

            int uv;
            if (x < 64)
            {
                // uv approximates sqrt(255x), using a polynomial below 64. x=128 and v=255 give
                // uv=180 and a result of 128 + 52 = 180.
                uv = RemoveEditor(RemoveEditor((x << 4) - 12 * 255, x) + 4 * 255, x);
            }
            else
            {
                uv = (int)Math.Sqrt(255.0 * x);
            }
            return x + RemoveEditor((v << 1) - 0xff, uv - x);
        }

        internal static void EditDomain(int x, int v, int u, int uv, int xv, int vu, out int vx, out int ux, out int uvx)
        {
            // The second triple is passed first, so it is shifted to the first triple's luminance.
            LoadDevice(uv, xv, vu, x, v, u, out vx, out ux, out uvx);
        }

        internal static void DeleteOptions(int x, int v, int u, int uv, int xv, int vu, out int vx, out int ux, out int uvx)
        {
            int ux1, ux2, ux3;
            LoadDevice(uv, xv, vu, x, v, u, out ux1, out ux2, out ux3);
            // Then matches that result's max-min spread to the spread of x, v and u.
            OrderView(ux1, ux2, ux3, x, v, u, out vx, out ux, out uvx);
        }

        /// <summary>
        /// Adds the second triple's luminance minus the first's to each channel of the first. If
        /// any channel leaves 0..255 (bit 0x100 catches -256..-1 and 256..511), the channels are
        /// scaled toward Y in 16.16 fixed point until the extreme one hits 0 or 255. For example,
        /// (255,0,0) with white gives dev 178, red 433 and scale 0, so the result is white.
        /// </summary>
        internal static void LoadDevice(int x, int v, int u, int uv, int xv, int vu, out int vx, out int ux, out int uvx)
        {
            int dev = ((uv - x) * 77 + (xv - v) * 151 + (vu - u) * 28 + 128) >> 8;

            int r1 = x + dev;
            int g1 = v + dev;
            int b1 = u + dev;
            if (((r1 | g1 | b1) & 0x100) != 0)
            {
                int Y = (uv * 77 + xv * 151 + vu * 28 + 128) >> 8;
                int scale;
                if (dev > 0)
                {
                    int max = Math.Max(r1, Math.Max(g1, b1));
                    scale = ((0xff - Y) << 16) / (max - Y);
                }
                else
                {
                    int min = Math.Min(r1, Math.Min(g1, b1));
                    scale = (Y << 16) / (Y - min);
                }

                r1 = Y + (((r1 - Y) * scale + 0x8000) >> 16);
                g1 = Y + (((g1 - Y) * scale + 0x8000) >> 16);
                b1 = Y + (((b1 - Y) * scale + 0x8000) >> 16);
            }

            vx = r1;
            ux = g1;
            uvx = b1;
        }

        /// <summary>
        /// Scales each channel's distance from the first triple's luminance by the ratio of the two
        /// spreads, and a flat first triple returns its value in all three outputs. (100,50,50)
        /// with (0,0,200) gives scale 4, Y=65 and (205,5,5).
        /// </summary>
        internal static void OrderView(int x, int v, int u, int uv, int xv, int vu, out int vx, out int ux, out int uvx)
        {
            int minL = Math.Min(x, Math.Min(v, u));
            int maxL = Math.Max(x, Math.Max(v, u));
            if (minL == maxL)
            {
                vx = v;
                ux = v;
                uvx = v;
                return;
            }

            int minS = Math.Min(uv, Math.Min(xv, vu));
            int maxS = Math.Max(uv, Math.Max(xv, vu));

            int scale = ((maxS - minS) << 16) / (maxL - minL);
            int Y = (x * 77 + v * 151 + u * 28 + 128) >> 8;
            int r1 = Y + (((x - Y) * scale + 0x8000) >> 16);
            int g1 = Y + (((v - Y) * scale + 0x8000) >> 16);
            int b1 = Y + (((u - Y) * scale + 0x8000) >> 16);
            if (((r1 | g1 | b1) & 0x100) != 0)
            {
                int minY = Math.Min(r1, Math.Min(g1, b1));
                int maxY = Math.Max(r1, Math.Max(g1, b1));

                int sr, sg;
                if (minY < 0)
                {
                    sr = (Y << 16) / (Y - minY);
                }
                else
                {
                    sr = 0x10000;
                }

                if (maxY > 0xff)
                {
                    sg = ((0xff - Y) << 16) / (maxY - Y);
                }
                else
                {
                    sg = 0x10000;
                }

                // The smaller fit factor brings both ends inside 0..255.
                scale = Math.Min(sr, sg);
                r1 = Y + (((r1 - Y) * scale + 0x8000) >> 16);
                g1 = Y + (((g1 - Y) * scale + 0x8000) >> 16);
                b1 = Y + (((b1 - Y) * scale + 0x8000) >> 16);
            }

            vx = r1;
            ux = g1;
            uvx = b1;
        }
    }
}
