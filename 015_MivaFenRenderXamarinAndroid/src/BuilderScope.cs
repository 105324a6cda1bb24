/*
 * Integer colour arithmetic on 0–255 channel values, with division by 256 done as >>8 and a
 * rounded divide-by-255 in CleanMenuItem. The blend formulas are built on those helpers.
 * IncreasePackage and JoinPath work on RGB triples, moving luma or channel spread from one colour
 * to another and pulling the result back into 0–255 around the luma. All members are static and
 * keep no state.
 */
namespace MivaFen.Render.Xamarin.Android
{
    using System;


    internal class BuilderScope
    {
        /// <summary>
        /// Maps 0–255 onto 0–256 so that a later &gt;&gt;8 divides by 255: 255 becomes 256, 128
        /// becomes 129, 0 stays 0.
        /// </summary>
        internal static int InsertBuilder(int value)
        {
            return value + (value >> 7);
        }

        internal static int EditServer(int value1, int value2)
        {
            return (value1 * value2) >> 8;
        }

        internal static int SearchSelection(int a, int r, int g, int b)
        {
            return ((a * r) >> 8) + ((g * b) >> 8);
        }

        /// <summary>
        /// Mixes two packed ARGB colours channel by channel. Each channel of f is weighted by
        /// ba/256 and the matching channel of bf by fr/256, and each sum is truncated to a byte
        /// before repacking.
        /// </summary>
        internal static int SaveGroup(int f, int ba, int bf, int fr)
        {
            byte a = (byte)((((f >> 24) & 0xFF) * ba >> 8) + (((bf >> 24) & 0xFF) * fr >> 8));
            byte r = (byte)((((f >> 16) & 0xFF) * ba >> 8) + (((bf >> 16) & 0xFF) * fr >> 8));
            byte g = (byte)((((f >> 8) & 0xFF) * ba >> 8) + (((bf >> 8) & 0xFF) * fr >> 8));
            byte b = (byte)(((f & 0xFF) * ba >> 8) + ((bf & 0xFF) * fr >> 8));
            return (a << 24) + (r << 16) + (g << 8) + b;
        }

        internal static int ConnectToolbox(int c0, int c1, int a0, int a1)
        {
            byte a = (byte)((((c0 >> 24) & 0xFF) * c1 >> 8) + (((a0 >> 24) & 0xFF) * a1 >> 8));
            byte r = (byte)((((c0 >> 16) & 0xFF) * c1 >> 8) + (((a0 >> 16) & 0xFF) * a1 >> 8));
            byte g = (byte)((((c0 >> 8) & 0xFF) * c1 >> 8) + (((a0 >> 8) & 0xFF) * a1 >> 8));
            byte b = (byte)(((c0 & 0xFF) * c1 >> 8) + ((a0 & 0xFF) * a1 >> 8));
            return (a << 24) + (r << 16) + (g << 8) + b;
        }

        /// <summary>
        /// Moves c0 toward s by c1/256: s=200, c0=100, c1=128 gives (12800+25600)&gt;&gt;8 = 150.
        /// </summary>
        internal static int SearchDeployment(int s, int c0, int c1)
        {
            return (s - c0) * c1 + (c0 << 8) >> 8;
        }

        /// <summary>
        /// Rounded a*b/255 without a division: 255,255 gives 65153, then 65407, then 255; 128,255
        /// gives 128.
        /// </summary>
        internal static int CleanMenuItem(int a, int b)
        {
            int temp = a * b + 128;
            temp += temp >> 8;
            return temp >> 8;
        }

        /// <summary>
        /// Computes m + d − m·d/255: 128 and 128 give 256 − 64 = 192.
        /// </summary>
        internal static int InsertNetwork(int m, int d)
        {
            return m + d - CleanMenuItem(m, d);
        }

        /// <summary>
        /// For dx up to 127, size is multiplied by 2·dx; above that, InsertNetwork is applied with
        /// 2·dx − 255, so dx=200 uses 145.
        /// </summary>
        internal static int RemoveToolbox(int size, int dx)
        {
            int i = dx << 1;
            if (dx <= 127)
            {
                return CleanMenuItem(size, i);
            }

            return InsertNetwork(size, i - 255);
        }

        /// <summary>
        /// rZ is inverted first. A zero rA gives 0, and rA at or above the inverted rZ gives 255,
        /// which also covers an inverted rZ of 0. Otherwise the result is the rounded
        /// rA·255/(255−rZ): rA=50, rZ=155 gives 25600/200 = 128.
        /// </summary>
        internal static int FormatBookmark(int rA, int rZ)
        {
            rZ = 0xFF - rZ;
            if (rA == 0)
            {
                return 0;
            }

            if (rA >= rZ)
            {
                return 255;
            }

            return (510 * rA + rZ) / (rZ + rZ);
        }

        /// <summary>
        /// Mirror of FormatBookmark on the inverted dA. An inverted dA of 0 gives 255, and one at
        /// or above dZ gives 0, so dZ=0 never reaches the division. Otherwise the result is 255
        /// minus the rounded quotient: dA=205, dZ=100 gives 255 − 128 = 127.
        /// </summary>
        internal static int ProcessContext(int dA, int dZ)
        {
            dA = 0xFF - dA;
            if (dA == 0)
            {
                return 255;
            }

            if (dA >= dZ)
            {
                return 0;
            }

            return 255 - ((510 * dA + dZ) / (dZ + dZ));
        }


        /// <summary>
        /// Below 128, size is darkened by CleanMenuItem(CleanMenuItem(255−2dx, size), 255−size).
        /// Otherwise it moves toward r by (2dx−255)/255, where r is Math.Sqrt(255·size) or, for
        /// size under 64, a polynomial built from CleanMenuItem.
        /// </summary>
        internal static int DisableDeployment(int size, int dx)
        {
            int i;
            if (dx < 128)
            {
                i = CleanMenuItem(255 - (dx << 1), size);
                return size - CleanMenuItem(i, 255 - size);
            }

            int r;
            if (size < 64)
            {
                r = (size << 4) - 12;
                r = CleanMenuItem(r, size) + 4;
                r = CleanMenuItem(r, size);
            }
            else
            {
                r = (int)Math.Sqrt(255d * size);
            }

            return size + CleanMenuItem((dx << 1) - 255, r - size);
        }

        internal static void ReplaceResource(
            int startR, int s, int c0, int c1, int a0, int a1, out int r, out int g, out int b)
        {
            IncreasePackage(c1, a0, a1, startR, s, c0, out r, out g, out b);
        }

        /// <summary>
        /// Gives (c1, a0, a1) the luma of (startR, s, c0), then JoinPath stretches that result's
        /// max−min spread to the spread of (startR, s, c0).
        /// </summary>
        internal static void InsertIcon(int startR,
            int s,
            int c0,
            int c1,
            int a0,
            int a1,
            out int r,
            out int g,
            out int b)
        {
            int ra, ga, ba;

            IncreasePackage(c1, a0, a1, startR, s, c0, out ra, out ga, out ba);
            JoinPath(ra, ga, ba, startR, s, c0, out r, out g, out b);
        }

        internal static void IncreasePackage(
            int a0, int a1, int a2, int b0, int b1, int b2, out int ra, out int ga, out int ba)
        {
            // va is the luma of b minus the luma of a, with weights 77, 151 and 28 that sum to
            // 256. Adding va to every channel of a carries b's luma over to a.
            int va = ((b0 - a0) * 77 + (b1 - a1) * 151 + (b2 - a2) * 28 + 128) >> 8;
            int scale;
            int r = a0 + va;
            int g = a1 + va;
            int b = a2 + va;

            // With inputs in 0–255 the sums span −255..510, and bit 0x100 is set exactly for the
            // values outside 0–255.
            if (((r | g | b) & 0x100) != 0) // out of range, clip
            {
                int vb = (b0 * 77 + b1 * 151 + b2 * 28 + 128) >> 8;

                if (va > 0)
                {
                    int m = System.Math.Max(r, System.Math.Max(g, b));
                    // This 16.16 scale brings the largest channel down to 255 around the luma vb.
                    // Example: a=(250,100,100) moved to white's luma gives vb=255 and scale 0, so
                    // every channel becomes 255.
                    scale = ((255 - vb) << 16) / (m - vb);
                }
                else
                {
                    int m = System.Math.Min(r, System.Math.Min(g, b));
                    scale = (vb << 16) / (vb - m);
                }

                r = vb + (((r - vb) * scale + 0x8000) >> 16);
                g = vb + (((g - vb) * scale + 0x8000) >> 16);
                b = vb + (((b - vb) * scale + 0x8000) >> 16);
            }

            ra = r;
            ga = g;
            ba = b;
        }

        internal static void JoinPath(
            int a0, int a1, int a2, int b0, int b1, int b2, out int ra, out int ga, out int ba)
        {
            int a = System.Math.Min(a0, System.Math.Min(a1, a2));
            int b = System.Math.Max(a0, System.Math.Max(a1, a2));
            if (a == b)
            {
                ra = a1;
                ga = a1;
                ba = a1;
                return;
            }

            int m = System.Math.Min(b0, System.Math.Min(b1, b2));
            int n = System.Math.Max(b0, System.Math.Max(b1, b2));
            // Gives the 16.16 ratio of b's spread to a's spread. Example: a=(100,150,200) with a b
            // spread of 50 gives 0.5 and luma 140, so the result is (120,145,170).
            int scale = ((n - m) << 16) / (b - a);

            int va = (a0 * 77 + a1 * 151 + a2 * 28 + 128) >> 8;

            int r = va + (((a0 - va) * scale + 0x8000) >> 16);
            int g = va + (((a1 - va) * scale + 0x8000) >> 16);
            int bb = va + (((a2 - va) * scale + 0x8000) >> 16);

            if (((r | g | bb) & 0x100) != 0)
            {
                int scale1, scale2;
                int x = System.Math.Min(r, System.Math.Min(g, bb));
                int y = System.Math.Max(r, System.Math.Max(g, bb));
                if (x < 0)
                {
                    scale1 = (va << 16) / (va - x);
                }
                else
                {
                    scale1 = 65536;
                }

                if (y > 255)
                {
                    scale2 = ((255 - va) << 16) / (y - va);
                }
                else
                {
                    scale2 = 65536;
                }

                scale = System.Math.Min(scale1, scale2);

                r = va + (((r - va) * scale + 0x8000) >> 16);
                g = va + (((g - va) * scale + 0x8000) >> 16);
                bb = va + (((bb - va) * scale + 0x8000) >> 16);
            }

            ra = r;
            ga = g;
            ba = bb;
        }
    }
}
