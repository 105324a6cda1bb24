/*
 * Integer colour maths on 0–255 channels with 256 or 255 as 1.0. It covers fixed-point products
 * and lerps, per-channel blends of packed ARGB ints, and separable blend modes (multiply, screen,
 * dodge, burn, soft light). It also has colour moves that give one colour another's luminance
 * (weights 77, 151 and 28) or another's max-minus-min spread. Many formulas reuse RegisterResource
 * as a rounded x * y / 255, and no state is kept.
 */
namespace MivaFen.Render.Xamarin.Android
{
    using System;

    internal class BuilderSettings
    {
        public BuilderSettings()
        {
        }

        /// <summary>
        /// Maps 255 to 256 and 128 to 129, so (v * ResolveClient(255)) &gt;&gt; 8 returns v
        /// exactly.
        /// </summary>
        internal static int ResolveClient(int x) => x + (x >> 7);

        /// <summary>
        /// Product with 256 as 1.0: 200 * 128 &gt;&gt; 8 = 100.
        /// </summary>
        internal static int QuoteStub(int a, int b) => (a * b) >> 8;

        internal static int AllocateToolbox(int a, int al, int b, int bl) =>
            ((a * al) >> 8) + ((b * bl) >> 8);

        /// <summary>
        /// Mixes two packed ARGB ints per channel with weights on the 256 scale: channels 200 and
        /// 100 at weight 128 each give 150. The byte casts keep only eight bits, so al + bl must
        /// not exceed 256.
        /// </summary>
        internal static int QuoteTreeNode(int a, int al, int b, int bl)
        {
            byte alp = (byte)(((((a >> 24) & 0xFF) * al) >> 8) + ((((b >> 24) & 0xFF) * bl) >> 8));
            byte red = (byte)(((((a >> 16) & 0xFF) * al) >> 8) + ((((b >> 16) & 0xFF) * bl) >> 8));
            byte gre = (byte)(((((a >> 8) & 0xFF) * al) >> 8) + ((((b >> 8) & 0xFF) * bl) >> 8));
            byte blu = (byte)((((a & 0xFF) * al) >> 8) + (((b & 0xFF) * bl) >> 8));

            return (alp << 24) + (red << 16) + (gre << 8) + blu;
        }

        internal static int PublishDeployment(int a, int al, int b, int bl)
        {
            byte alp = (byte)(((((a >> 24) & 0xFF) * al) >> 8) + ((((b >> 24) & 0xFF) * bl) >> 8));
            byte red = (byte)(((((a >> 16) & 0xFF) * al) >> 8) + ((((b >> 16) & 0xFF) * bl) >> 8));
            byte gre = (byte)(((((a >> 8) & 0xFF) * al) >> 8) + ((((b >> 8) & 0xFF) * bl) >> 8));
            byte blu = (byte)((((a & 0xFF) * al) >> 8) + (((b & 0xFF) * bl) >> 8));

            return (alp << 24) + (red << 16) + (gre << 8) + blu;
        }

        /// <summary>
        /// Lerp from b (al = 0) to a (al = 256): a = 200, b = 100, al = 128 gives 38400 &gt;&gt; 8
        /// = 150.
        /// </summary>
        internal static int DeployMenuItem(int a, int b, int al) => ((((a - b) * al) + (b << 8)) >> 8);

        /// <summary>
        /// Rounded x * y / 255 using shifts only, with the added t &gt;&gt; 8 standing in for the
        /// division, so 255 * 255 gives 255 and 128 * 128 gives 64.
        /// </summary>
        internal static int RegisterResource(int x, int y)
        {
            int t = (x * y) + 0x80;
            t += t >> 8;
            return t >> 8;
        }

        /// <summary>
        /// Screen: 100 and 100 give 200 - 39 = 161.
        /// </summary>
        internal static int ReduceSymbol(int x, int y) => (x + y) - RegisterResource(x, y);

        /// <summary>
        /// Overlay-style split: below 128, multiply with 2y; otherwise screen with 2y - 255. For
        /// y = 200, the screen operand is 145, so screen pushes the result above x.
        /// </summary>
        internal static int RebuildView(int x, int y)
        {
            int t = y << 1;
            if (y <= 127)
            {
                return RegisterResource(x, t);
            }
            else
            {
                return ReduceSymbol(x, t - 0xFF);
            }
        }

        /// <summary>
        /// Colour dodge, x * 255 / (255 - y) rounded and capped at 255; the early returns also
        /// cover y = 255, where the divisor would be zero. Example: x = 50, y = 155 gives 25600 /
        /// 200 = 128.
        /// </summary>
        internal static int DisableDockingPane(int x, int y)
        {
            y = 0xFF - y;
            if (x == 0)
            {
                return 0;
            }
            else
            {
                if (x >= y)
                {
                    return 0xFF;
                }
                else
                {
                    return ((510 * x) + y) / (y << 1);
                }
            }
        }

        /// <summary>
        /// Colour burn, dodge mirrored; the early returns leave the division only cases where y
        /// exceeds 255 - x, which is then at least 1. Example: x = 200, y = 110 gives 255 - 28160 /
        /// 220 = 127.
        /// </summary>
        internal static int CloseDisk(int x, int y)
        {
            x = 0xFF - x;
            if (x == 0)
            {
                return 0xFF;
            }
            else
            {
                if (x >= y)
                {
                    return 0;
                }
                else
                {
                    return 0xFF - (((510 * x) + y) / (y << 1));
                }
            }
        }

        /// <summary>
        /// Soft light: inp below 128 darkens x by a product term, and from 128 up x moves toward k,
        /// which is sqrt(255x) or, below 64, a polynomial. inp = 128 leaves x unchanged; x = 128
        /// with inp = 255 gives k = 180 and the result 180.
        /// </summary>
        internal static int RemoveStore(int x, int inp)
        {
            if (inp < 128)
            {
                return x - RegisterResource(RegisterResource(0xFF - (inp << 1), x), 0xFF - x);
            }
            else
            {
                int k;
                if (x < 64)
                {
                    k = RegisterResource(RegisterResource((x << 4) - 0xC, x) + 4, x);
                }
                else
                {
                    k = (int)Math.Sqrt(255 * x);
                }

                return x + RegisterResource((inp << 1) - 0xFF, k - x);
            }
        }

        /// <summary>
        /// Gives the to colour the cen colour's luminance, since ConnectBuilder receives to as the
        /// base and cen as the luminance source.
        /// </summary>
        internal static void SaveRegistry(
            int cenR,
            int cenG,
            int cenB,
            int toR,
            int toG,
            int toB,
            out int toga,
            out int togr,
            out int togb)
        {
            ConnectBuilder(toR, toG, toB, cenR, cenG, cenB, out toga, out togr, out togb);
        }

        /// <summary>
        /// Applies the cen luminance as SaveRegistry does, then QuoteDialog matches the
        /// intermediate's spread to the cen colour's.
        /// </summary>
        internal static void FormatDisk(
            int cenR,
            int cenG,
            int cenB,
            int toR,
            int toG,
            int toB,
            out int toga,
            out int togr,
            out int togb)
        {
            int ga = 0, gr = 0, gb = 0;
            ConnectBuilder(toR, toG, toB, cenR, cenG, cenB, out ga, out gr, out gb);
            QuoteDialog(ga, gr, gb, cenR, cenG, cenB, out toga, out togr, out togb);
        }

        /// <summary>
        /// Adds the luminance difference y to each channel; 077 is decimal 77, as C# has no octal
        /// literals. Base (255, 0, 0) toward gray 150 gives y = 73 and channels (328, 73, 73).
        /// </summary>
        internal static void ConnectBuilder(
           int cenR,
           int cenG,
           int cenB,
           int toA,
           int toR,
           int toG,
           out int toga,
           out int togr,
           out int togb)
        {
            int y = (((toA - cenR) * 077) + ((toR - cenG) * 151) + ((toG - cenB) * 28) + 128) >> 8;
            int k;

            int nr = cenR + y;
            int ng = cenG + y;
            int nb = cenB + y;

            // For values from −256 to 511, bit 0x100 marks exactly those outside 0..255. Channels
            // are then scaled about Y by a 16.16 factor that puts the largest at 255 or the
            // smallest at 0, so the example becomes (255, 105, 105).
            if (((nr | ng | nb) & 0x100) != 0)
            {
                int Y = (((toA * 077) + (toR * 151) + (toG * 28)) + 128) >> 8;
                if (y > 0)
                {
                    int ma = Math.Max(nr, Math.Max(ng, nb));
                    k = ((0xFF - Y) << 16) / (ma - Y);
                }
                else
                {
                    int mi = Math.Min(nr, Math.Min(ng, nb));
                    k = (Y << 16) / (Y - mi);
                }

                nr = Y + (((nr - Y) * k + 0x8000) >> 16);
                ng = Y + (((ng - Y) * k + 0x8000) >> 16);
                nb = Y + (((nb - Y) * k + 0x8000) >> 16);
            }

            toga = nr;
            togr = ng;
            togb = nb;
        }

        /// <summary>
        /// Scales each channel's distance from the first colour's luminance by the second colour's
        /// spread over the first's. A gray first colour is returned unchanged, which avoids a zero
        /// divisor.
        /// </summary>
        internal static void QuoteDialog(
            int cenA,
            int cenR,
            int cenG,
            int toA,
            int toR,
            int toG,
            out int toga,
            out int togr,
            out int togb)
        {
            int mn = Math.Min(cenA, Math.Min(cenR, cenG));
            int mx = Math.Max(cenA, Math.Max(cenR, cenG));
            if (mn == mx)
            {
                toga = cenR;
                togr = cenR;
                togb = cenR;
                return;
            }

            int mn2 = Math.Min(toA, Math.Min(toR, toG));
            int mx2 = Math.Max(toA, Math.Max(toR, toG));
            int x;
            int otot;
            int k;
            int ntot;
            k = ((mx2 - mn2) << 16) / (mx - mn);

            otot = (((cenA * 077) + (cenR * 151) + (cenG * 28)) + 128) >> 8;
            ntot = otot + ((((cenA - otot) * k) + 0x8000) >> 16);
            x = otot + ((((cenR - otot) * k) + 0x8000) >> 16);
            int z = otot + ((((cenG - otot) * k) + 0x8000) >> 16);

            // Results outside 0..255 get the smaller of two 16.16 factors, one putting the lowest
            // channel at 0 and one the highest at 255.
            if (((ntot | x | z) & 0x100) != 0)
            {
                int mno = Math.Min(ntot, Math.Min(x, z));
                int mxo = Math.Max(ntot, Math.Max(x, z));
                int scaleN;
                if (mno < 0)
                {
                    scaleN = (otot << 16) / (otot - mno);
                }
                else
                {
                    scaleN = 1 << 16;
                }

                int scaleX;
                if (mxo > 0xFF)
                {
                    scaleX = ((0xFF - otot) << 16) / (mxo - otot);
                }
                else
                {
                    scaleX = 1 << 16;
                }

                k = Math.Min(scaleN, scaleX);

                ntot = otot + ((((ntot - otot) * k) + 0x8000) >> 16);
                x = otot + ((((x - otot) * k) + 0x8000) >> 16);
                z = otot + ((((z - otot) * k) + 0x8000) >> 16);
            }

            toga = ntot;
            togr = x;
            togb = z;
        }
    }
}
