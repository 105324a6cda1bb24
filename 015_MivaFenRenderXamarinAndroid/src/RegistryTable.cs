/*
 * Integer arithmetic on 0–255 color channels, mostly with weights where 256 stands for one and
 * products are scaled back by shifting right 8. The ARGB helpers unpack 32-bit colors, blend each
 * byte and repack. The RGB helpers at the end measure luminance with weights 77, 151 and 28, which
 * sum to 256, and pull channels back toward it when a result leaves 0–255.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
    internal class RegistryTable
    {
        public RegistryTable()
        {
        }

        /// <summary>
        /// Maps 0–255 onto 0–256 so the result can serve as such a weight: 255 becomes 256, and 127
        /// stays 127.
        /// </summary>
        internal static int IncreaseControl(int c)
        {
            return c + (c >> 7);
        }

        internal static int AttachSelection(int c, int cm)
        {
            return c * cm >> 8;
        }

        internal static int UpdateForm(int c1, int cm1, int c2, int cm2)
        {
            return (c1 * cm1 >> 8) + (c2 * cm2 >> 8);
        }

        /// <summary>
        /// Each channel of s1 is weighted by m1 and each channel of s2 by m2, over 256, and the two
        /// results are added.
        /// </summary>
        internal static int PrintTeltanex(int s1, int m1, int s2, int m2)
        {
            byte a = (byte)(((s1 >> 24 & 0xff) * m1 >> 8) + ((s2 >> 24 & 0xff) * m2 >> 8));
            byte r = (byte)(((s1 >> 16 & 0xff) * m1 >> 8) + ((s2 >> 16 & 0xff) * m2 >> 8));
            byte g = (byte)(((s1 >> 8 & 0xff) * m1 >> 8) + ((s2 >> 8 & 0xff) * m2 >> 8));
            byte b = (byte)(((s1 & 0xff) * m1 >> 8) + ((s2 & 0xff) * m2 >> 8));

            return (a << 24) + (r << 16) + (g << 8) + b;
        }

        internal static int ToggleReference(int s1, int m1, int s2, int m2)
        {
            byte a = (byte)(((s1 >> 24 & 0xff) * m1 >> 8) + ((s2 >> 24 & 0xff) * m2 >> 8));
            byte r = (byte)(((s1 >> 16 & 0xff) * m1 >> 8) + ((s2 >> 16 & 0xff) * m2 >> 8));
            byte g = (byte)(((s1 >> 8 & 0xff) * m1 >> 8) + ((s2 >> 8 & 0xff) * m2 >> 8));
            byte b = (byte)(((s1 & 0xff) * m1 >> 8) + ((s2 & 0xff) * m2 >> 8));

            return (a << 24) + (r << 16) + (g << 8) + b;
        }

        /// <summary>
        /// Moves from c2 toward c1 by m/256: c1 200, c2 100 and m 128 give (12800 + 25600) &gt;&gt;
        /// 8 = 150.
        /// </summary>
        internal static int TogglePath(int c1, int c2, int m)
        {
            int c = ((c1 - c2) * m + (c2 << 8)) >> 8;

            return c;
        }

        /// <summary>
        /// Gives a rounded c*m/255 without division. Adding 128, and then the high byte, before the
        /// last shift turns 255*255 into 255 and 128*128 into 64.
        /// </summary>
        internal static int SaveReference(int c, int m)
        {
            int m_result = c * m + 128;
            m_result += m_result >> 8;
            m_result = m_result >> 8;
            return m_result;
        }

        /// <summary>
        /// Screen: for c 255 the result is 255 whatever m is.
        /// </summary>
        internal static int DisableQueue(int c, int m)
        {
            return c + m - SaveReference(c, m);
        }

        /// <summary>
        /// m is doubled, so m up to 127 multiplies and above 127 screens by 2m - 255.
        /// </summary>
        internal static int UpdateStream(int c, int m)
        {
            int m2 = m << 1;

            if (m <= 127)
            {
                return SaveReference(c, m2);
            }
            else
            {
                // For m 200, the doubled 400 becomes a screen value of 145.
                return DisableQueue(c, m2 - 255);
            }
        }

        /// <summary>
        /// m is inverted first, and c at or above it gives 255, so m 255 never reaches the
        /// division. Otherwise the result is 255c/m rounded: c 50 with m 155 gives (25500 + 100) /
        /// 200 = 128.
        /// </summary>
        internal static int SaveView(int c, int m)
        {
            m = 255 - m;

            if (c == 0)
            {
                return 0;
            }

            if (c >= m)
            {
                return 255;
            }

            return (510 * c + m) / (m << 1);
        }

        /// <summary>
        /// Mirrors SaveView on an inverted c, and c &gt;= m also catches m 0. For example, c 205
        /// with m 100 gives 255 - 128 = 127.
        /// </summary>
        internal static int ReduceAssistant(int c, int m)
        {
            c = 255 - c;

            if (c == 0)
            {
                return 255;
            }

            if (c >= m)
            {
                return 0;
            }

            return 255 - ((510 * c + m) / (m << 1));
        }

        /// <summary>
        /// Below 128, a darkens c: a 0 with c 128 gives 128 - 64 = 64. From 128 up, c moves toward
        /// ma by (2a - 255)/255. Here ma is a polynomial below 64 and sqrt(255c) from 64 up.
        /// </summary>
        internal static int DisableDisk(int c, int a)
        {
            if (a < 128)
            {
                return c - SaveReference(SaveReference(255 - (a << 1), c), 255 - c);
            }

            else
            {
                int ma;

                if (c < 64)
                {
                    ma = SaveReference(SaveReference((c << 4) - 3060, c) + 1020, c);
                }
                else
                {
                    ma = (int)Math.Sqrt(255.0 * c);
                }

                return c + SaveReference((a << 1) - 255, ma - c);
            }
        }

        /// <summary>
        /// Swaps the triples, so the second color's offsets are kept at the first color's
        /// luminance.
        /// </summary>
        internal static void FindControl(int r1, int g1, int b1, int r2, int g2, int b2, out int d, out int e, out int f)
        {
            SortResource(r2, g2, b2, r1, g1, b1, out d, out e, out f);
        }

        /// <summary>
        /// Puts the second color at the first's luminance, then rescales its max - min spread to
        /// the first color's spread.
        /// </summary>
        internal static void DisableForm(int r, int g, int b, int r2, int g2, int b2, out int d, out int e, out int f)
        {
            int r1;
            int g1;
            int b1;

            SortResource(r2, g2, b2, r, g, b, out r1, out g1, out b1);

            CloneTeltanex(r1, g1, b1, r, g, b, out d, out e, out f);
        }

        /// <summary>
        /// Adds the luminance difference to each channel. For inputs in 0–255 the sums lie in
        /// -255..510, where bit 8 is set exactly when a value leaves range. Channels are then
        /// scaled about Y2 in 16.16 so the highest reaches 255 or the lowest 0. (200,100,0) toward
        /// white gives Y 136, sums (336,236,136), factor 0, and all 255.
        /// </summary>
        internal static void SortResource(int r, int g, int b, int r2, int g2, int b2, out int R1, out int G1, out int B1)
        {
            int Y1;
            int Y2 = r2 * 77 + g2 * 151 + b2 * 28 + 128 >> 8;

            int Y = (r2 - r) * 77 + (g2 - g) * 151 + (b2 - b) * 28 + 128 >> 8;

            int r1 = r + Y;
            int g1 = g + Y;
            int b1 = b + Y;

            if (((r1 | g1 | b1) & 256) != 0)
            {
                if (Y > 0)
                {
                    int Max = Math.Max(r1, Math.Max(g1, b1));

                    Y1 = (255 - Y2 << 16) / (Max - Y2);
                }
                else
                {
                    int Min = Math.Min(r1, Math.Min(g1, b1));

                    Y1 = (Y2 << 16) / (Y2 - Min);
                }

                r1 = Y2 + ((r1 - Y2) * Y1 + 32768 >> 16);
                g1 = Y2 + ((g1 - Y2) * Y1 + 32768 >> 16);
                b1 = Y2 + ((b1 - Y2) * Y1 + 32768 >> 16);
            }

            R1 = r1;
            G1 = g1;
            B1 = b1;
        }

        /// <summary>
        /// mid holds the smallest channel. A gray input returns G1 three times, which avoids
        /// dividing by zero. Otherwise distances from Y2 are scaled by the ratio of spreads:
        /// (200,100,0) with (150,100,50) gives factor 0.5, Y2 119 and (160,110,60). On overflow the
        /// smaller of the factors pinning 0 and 255 applies.
        /// </summary>
        internal static void CloneTeltanex(int R1, int G1, int B1, int r, int g, int b, out int R2, out int G2, out int B2)
        {
            int mid = Math.Min(R1, Math.Min(G1, B1));
            int max = Math.Max(R1, Math.Max(G1, B1));

            if (mid == max)
            {
                R2 = G1;
                G2 = G1;
                B2 = G1;

                return;
            }

            int mid1 = Math.Min(r, Math.Min(g, b));
            int max1 = Math.Max(r, Math.Max(g, b));

            int Y1;

            Y1 = ((max1 - mid1) << 16) / (max - mid);

            int Y2 = R1 * 77 + G1 * 151 + B1 * 28 + 128 >> 8;

            int r1 = Y2 + ((R1 - Y2) * Y1 + 32768 >> 16);
            int g1 = Y2 + ((G1 - Y2) * Y1 + 32768 >> 16);
            int b1 = Y2 + ((B1 - Y2) * Y1 + 32768 >> 16);

            if (((r1 | g1 | b1) & 256) != 0)
            {
                int Y3 = Math.Min(r1, Math.Min(g1, b1));
                int Y4 = Math.Max(r1, Math.Max(g1, b1));

                int Y5;
                int Y6;

                if (Y3 < 0)
                {
                    Y5 = (Y2 << 16) / (Y2 - Y3);
                }
                else
                {
                    Y5 = 65536;
                }

                if (Y4 > 255)
                {
                    Y6 = (255 - Y2 << 16) / (Y4 - Y2);
                }
                else
                {
                    Y6 = 65536;
                }

                Y1 = Math.Min(Y5, Y6);

                r1 = Y2 + ((r1 - Y2) * Y1 + 32768 >> 16);
                g1 = Y2 + ((g1 - Y2) * Y1 + 32768 >> 16);
                b1 = Y2 + ((b1 - Y2) * Y1 + 32768 >> 16);
            }

            R2 = r1;
            G2 = g1;
            B2 = b1;

            return;
        }

    }
}
