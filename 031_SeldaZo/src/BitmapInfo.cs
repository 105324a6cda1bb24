/*
 * Integer pixel arithmetic on 0–255 channels: scaling where 256 means 1.0, blends of packed 32-bit
 * colors, and per-channel and luma-based blend formulas. The per-channel modes build on
 * RegisterSymbol, a rounded a*b/255, and RemoveStream, its screen complement. The RGB modes share
 * CleanServer, which moves a color to a target luma, and HideSolution, which rescales a color's
 * channel spread. Both pull overflowing channels back toward the luma. All members are static and
 * hold no state.
 */
using System;

namespace SeldaZo
{
    internal class BitmapInfo
    {
        public BitmapInfo() { }

        /// <summary>
        /// Maps 0–255 onto the 0–256 factor scale used by the &gt;&gt;8 helpers, so 255 becomes 256
        /// and 127 stays 127.
        /// </summary>
        internal static int PrintForm(int value)
        {
            return value + (value >> 7);
        }

        internal static int ShowStub(int value, int factor)
        {
            return (value * factor) >> 8;
        }

        internal static int ConnectPath(int value1, int factor1, int value2, int factor2)
        {
            return ((value1 * factor1) >> 8) + ((value2 * factor2) >> 8);
        }

        /// <summary>
        /// For the bytes at bits 24, 16, 8 and 0, each channel becomes c1*f1/256 + c2*f2/256, each
        /// product truncated. The byte cast wraps any sum above 255, which cannot happen while
        /// factor1 + factor2 is at most 256.
        /// </summary>
        internal static int SortImage(int color1, int factor1, int color2, int factor2)
        {
            byte v1 = (byte)(((((color1 >> 24) & 0xff) * factor1) >> 8) + ((((color2 >> 24) & 0xff) * factor2) >> 8));
            byte v2 = (byte)(((((color1 >> 16) & 0xff) * factor1) >> 8) + ((((color2 >> 16) & 0xff) * factor2) >> 8));
            byte v3 = (byte)(((((color1 >> 8) & 0xff) * factor1) >> 8) + ((((color2 >> 8) & 0xff) * factor2) >> 8));
            byte v4 = (byte)(((((color1 >> 0) & 0xff) * factor1) >> 8) + ((((color2 >> 0) & 0xff) * factor2) >> 8));
            return (v1 << 24) + (v2 << 16) + (v3 << 8) + (v4 << 0);
        }

        /// <summary>
        /// Same per-channel computation as SortImage.
        /// </summary>
        internal static int FindVector(int color1, int factor1, int color2, int factor2)
        {
            byte v1 = (byte)(((((color1 >> 24) & 0xff) * factor1) >> 8) + ((((color2 >> 24) & 0xff) * factor2) >> 8));
            byte v2 = (byte)(((((color1 >> 16) & 0xff) * factor1) >> 8) + ((((color2 >> 16) & 0xff) * factor2) >> 8));
            byte v3 = (byte)(((((color1 >> 8) & 0xff) * factor1) >> 8) + ((((color2 >> 8) & 0xff) * factor2) >> 8));
            byte v4 = (byte)(((((color1 >> 0) & 0xff) * factor1) >> 8) + ((((color2 >> 0) & 0xff) * factor2) >> 8));
            return (v1 << 24) + (v2 << 16) + (v3 << 8) + (v4 << 0);
        }

        /// <summary>
        /// Linear interpolation by alpha/256: source 200, backdrop 100 and alpha 128 give (12800 +
        /// 25600) &gt;&gt; 8 = 150.
        /// </summary>
        internal static int OpenAssistant(int source, int backdrop, int alpha)
        {
            return ((source - backdrop) * alpha + (backdrop << 8)) >> 8;
        }

        /// <summary>
        /// Rounded a*b/255 without a division: 255*255 gives v = 65153 and (65153 + 254) &gt;&gt; 8
        /// = 255; 128*255 gives v = 32768 and (32768 + 128) &gt;&gt; 8 = 128.
        /// </summary>
        internal static int RegisterSymbol(int value1, int value2)
        {
            int v = value1 * value2 + (int)128;
            return (v + (v >> 8)) >> 8;
        }

        /// <summary>
        /// Screen: 128 and 128 give 256 − 64 = 192.
        /// </summary>
        internal static int RemoveStream(int value1, int value2)
        {
            return value1 + value2 - RegisterSymbol(value1, value2);
        }

        /// <summary>
        /// Hard light: multiply for dark sources, screen for light ones, using a doubled source;
        /// above 127 the doubled value minus 255 is screened.
        /// </summary>
        internal static int SearchGroup(int backdrop, int source)
        {
            // Source 100 multiplies the backdrop by 200; source 200 screens it with 400 − 255 =
            // 145.
            int v = source << 1;
            if (source <= 127) return RegisterSymbol(backdrop, v);
            else return RemoveStream(backdrop, v - 255);
        }

        /// <summary>
        /// Color dodge, backdrop*255/(255−source) rounded and capped at 255. Source 255 inverts to
        /// 0 and is caught by the cap test, so the divisor is never zero. Backdrop 100 and source
        /// 100 give 51155 / 310 = 165.
        /// </summary>
        internal static int HideCommand(int backdrop, int source)
        {
            source = 255 - source;

            if (backdrop == 0) return 0;
            if (backdrop >= source) return 255;

            return (510 * backdrop + source) / (source << 1);
        }

        /// <summary>
        /// Color burn, the mirror of HideCommand. Source 0 is caught by the &gt;= test once the
        /// backdrop is below 255, so the division never sees zero. Backdrop 200 and source 100 give
        /// inverted 55, then 28150 / 200 = 140, result 115.
        /// </summary>
        internal static int SplitAddin(int backdrop, int source)
        {
            backdrop = 255 - backdrop;
            if (backdrop == 0) return 255;
            if (backdrop >= source) return 0;

            return 255 - (510 * backdrop + source) / (source << 1);
        }

        /// <summary>
        /// Soft light, with RegisterSymbol standing for products of fractions in 255 units. Below
        /// 128 the result is B − (1−2S)·B·(1−B); otherwise it is B + (2S−1)·(D−B). D is the cubic
        /// ((16B−12)B+4)B for B under 64 and √B above.
        /// </summary>
        internal static int ShowIcon(int backdrop, int source)
        {
            if (source < 128)
            {
                return backdrop - RegisterSymbol(RegisterSymbol(255 - (source << 1), backdrop), 255 - backdrop);
            }

            int d;
            if (backdrop < 64)
            {
                d = RegisterSymbol(RegisterSymbol((backdrop << 4) - 12 * 255, backdrop) + 4 * 255, backdrop);
            }
            else
            {
                d = (int)Math.Sqrt(255.0d * backdrop);
            }

            return backdrop + RegisterSymbol((source << 1) - 255, d - backdrop);
        }

        /// <summary>
        /// Returns the second color's channels moved to the first color's luma.
        /// </summary>
        internal static void ConnectVector(int red1, int green1, int blue1, int red2, int green2, int blue2, out int red, out int green, out int blue)
        {
            CleanServer(red2, green2, blue2, red1, green1, blue1, out red, out green, out blue);
        }

        /// <summary>
        /// Moves the second color to the first color's luma, then rescales its channel spread to
        /// the first color's spread. The result keeps the second color's channel ordering with
        /// roughly the first color's luma and spread.
        /// </summary>
        internal static void ResolveProject(int red1, int green1, int blue1, int red2, int green2, int blue2, out int red, out int green, out int blue)
        {
            int v1, v2, v3;

            CleanServer(red2, green2, blue2, red1, green1, blue1, out v1, out v2, out v3);
            HideSolution(v1, v2, v3, red1, green1, blue1, out red, out green, out blue);
        }

        /// <summary>
        /// Adds the luma difference l to each channel of the first color so that its luma becomes
        /// n, the second color's luma. The weights 77/151/28 sum to 256, and +128 rounds.
        /// </summary>
        internal static void CleanServer(int red1, int green1, int blue1, int red2, int green2, int blue2, out int red, out int green, out int blue)
        {
            int l = ((red2 - red1) * 77 + (green2 - green1) * 151 + (blue2 - blue1) * 28 + 128) >> 8;
            int v1 = red1 + l;
            int v2 = green1 + l;
            int v3 = blue1 + l;

            // Bit 8 is set for 256–511 and, in two's complement, for −256 to −1. For values from
            // −256 to 511 this flags exactly those outside 0–255.
            if (((v1 | v2 | v3) & 256) != 0)
            {
                int n = (red2 * 77 + green2 * 151 + blue2 * 28 + 128) >> 8;

                // With in-range inputs a positive l can only overflow upward, so the top channel
                // is scaled to 255 around n; otherwise the bottom channel is scaled to 0. The
                // scale is 16.16 fixed point: n 200 and max 300 give scale 36044, which maps 300
                // to 255.
                if (l > 0)
                {
                    int max = Math.Max(v1, Math.Max(v2, v3));
                    int scale = ((255 - n) << 16) / (int)(max - n);
                    v1 = (int)(n + (((v1 - n) * scale + (int)0x8000) >> 16));
                    v2 = (int)(n + (((v2 - n) * scale + (int)0x8000) >> 16));
                    v3 = (int)(n + (((v3 - n) * scale + (int)0x8000) >> 16));
                }
                else
                {
                    int min = Math.Min(v1, Math.Min(v2, v3));
                    int scale = (n << 16) / (n - min);
                    v1 = (int)(n + (((v1 - n) * scale + (int)0x8000) >> 16));
                    v2 = (int)(n + (((v2 - n) * scale + (int)0x8000) >> 16));
                    v3 = (int)(n + (((v3 - n) * scale + (int)0x8000) >> 16));
                }
            }

            red = v1;
            green = v2;
            blue = v3;
        }

        /// <summary>
        /// Rescales the first color's channels about its own luma so that max−min matches the
        /// second color's max−min, then clips the way CleanServer does.
        /// </summary>
        internal static void HideSolution(int red1, int green1, int blue1, int red2, int green2, int blue2, out int red, out int green, out int blue)
        {
            int minInput, maxInput;

            int minOutput = Math.Min(red1, Math.Min(green1, blue1));
            int maxOutput = Math.Max(red1, Math.Max(green1, blue1));

            // A gray first color has no spread to scale and would divide by zero below, so it
            // comes back as that same gray.
            if (minOutput == maxOutput)
            {
                red = green1;
                green = green1;
                blue = green1;
                return;
            }

            minInput = Math.Min(red2, Math.Min(green2, blue2));
            maxInput = Math.Max(red2, Math.Max(green2, blue2));

            int scale = ((maxInput - minInput) << 16) / (int)(maxOutput - minOutput);

            int n = (red1 * 77 + green1 * 151 + blue1 * 28 + 128) >> 8;
            int v1 = n + (((red1 - n) * scale + (int)0x8000) >> 16);
            int v2 = n + (((green1 - n) * scale + (int)0x8000) >> 16);
            int v3 = n + (((blue1 - n) * scale + (int)0x8000) >> 16);

            if (((v1 | v2 | v3) & 256) != 0)
            {
                int componentMin = Math.Min(v1, Math.Min(v2, v3));
                int componentMax = Math.Max(v1, Math.Max(v2, v3));

                int maxScale;
                if (componentMin < 0)
                {
                    maxScale = (n << 16) / (n - componentMin);
                }
                else
                {
                    maxScale = (1 << 16);
                }

                int minScale;
                if (componentMax > 255)
                {
                    minScale = ((255 - n) << 16) / (int)(componentMax - n);
                }
                else
                {
                    minScale = (1 << 16);
                }

                // The smaller scale meets both bounds at once, lifting the lowest channel to 0 and
                // lowering the highest to 255 where needed.
                scale = Math.Min(maxScale, minScale);

                v1 = (int)(n + (((v1 - n) * scale + (int)0x8000) >> 16));
                v2 = (int)(n + (((v2 - n) * scale + (int)0x8000) >> 16));
                v3 = (int)(n + (((v3 - n) * scale + (int)0x8000) >> 16));
            }

            red = v1;
            green = v2;
            blue = v3;
        }
    }
}
