/*
 * Collects integer math for blending 8-bit channel values, with 255 or 256 standing for full
 * intensity. The helpers cover fixed-point scaling, multiply, screen, hard light, color dodge,
 * color burn and soft light, plus luminosity and saturation transfer between RGB colors.
 * UpdateBuilder is the shared rounding multiply that the other blends build on. Results can go
 * outside 0 to 255 where noted, and clipping is left to the caller except in the two
 * color-transfer routines.
 */
namespace MivaFen.Render.Mono
{
    using System;

    internal class PluginSettings
    {
        public PluginSettings()
        { }

        /// <summary>
        /// Maps 0 to 255 onto 0 to 256 so that a later &gt;&gt; 8 keeps full intensity: 255 becomes
        /// 256, 128 becomes 129 and 127 stays 127.
        /// </summary>
        internal static int BuildFile(int value)
        {
            return value + (value >> 7);
        }

        /// <summary>
        /// Scales value by alpha / 256. For example, 200 with alpha 256 stays 200, while alpha 255
        /// gives 199.
        /// </summary>
        internal static int AllocateControl(int value, int alpha)
        {
            return (value * alpha) >> 8;
        }

        internal static int BuildMemory(int value1, int alpha1, int value2, int alpha2)
        {
            return ((value1 * alpha1) >> 8) + ((value2 * alpha2) >> 8);
        }

        /// <summary>
        /// Blends two packed colors one byte at a time, from bits 24–31 down to 0–7. A channel
        /// whose sum exceeds 255 wraps when cast to byte. For example, 200 × 128 and 100 × 128 give
        /// 100 + 50 = 150.
        /// </summary>
        internal static int JoinCommand(int color1, int alpha1, int color2, int alpha2)
        {
            byte r, g, b, a;

            r = (byte)((((color1 >> 24) & 0xFF) * alpha1 >> 8) + (((color2 >> 24) & 0xFF) * alpha2 >> 8));
            g = (byte)((((color1 >> 16) & 0xFF) * alpha1 >> 8) + (((color2 >> 16) & 0xFF) * alpha2 >> 8));
            b = (byte)((((color1 >> 8) & 0xFF) * alpha1 >> 8) + (((color2 >> 8) & 0xFF) * alpha2 >> 8));
            a = (byte)(((color1 & 0xFF) * alpha1 >> 8) + ((color2 & 0xFF) * alpha2 >> 8));

            return (r << 24) + (g << 16) + (b << 8) + a;
        }

        /// <summary>
        /// Performs exactly the same per-byte weighted sum as JoinCommand.
        /// </summary>
        internal static int BatchBuildGroup(int color1, int alpha1, int color2, int alpha2)
        {
            byte r, g, b, a;

            r = (byte)((((color1 >> 24) & 0xFF) * alpha1 >> 8) + (((color2 >> 24) & 0xFF) * alpha2 >> 8));
            g = (byte)((((color1 >> 16) & 0xFF) * alpha1 >> 8) + (((color2 >> 16) & 0xFF) * alpha2 >> 8));
            b = (byte)((((color1 >> 8) & 0xFF) * alpha1 >> 8) + (((color2 >> 8) & 0xFF) * alpha2 >> 8));
            a = (byte)(((color1 & 0xFF) * alpha1 >> 8) + ((color2 & 0xFF) * alpha2 >> 8));

            return (r << 24) + (g << 16) + (b << 8) + a;
        }

        /// <summary>
        /// Interpolates from value2 toward value1 by alpha / 256. For example, (200, 100, 128)
        /// gives (12800 + 25600) &gt;&gt; 8 = 150.
        /// </summary>
        internal static int RebuildIcon(int value1, int value2, int alpha)
        {
            return ((value1 - value2) * alpha + (value2 << 8)) >> 8;
        }

        /// <summary>
        /// Rounded multiply of two 0 to 255 values, close to a × b / 255. For example, 255 × 255
        /// gives 255 and 128 × 128 gives 64.
        /// </summary>
        internal static int UpdateBuilder(int value1, int value2)
        {
            int temp = value1 * value2 + 128;
            return (temp + (temp >> 8)) >> 8;
        }

        /// <summary>
        /// Screen: a + b - a × b / 255, so 128 and 128 give 256 - 64 = 192.
        /// </summary>
        internal static int ExitTreeNode(int value1, int value2)
        {
            return value1 + value2 - UpdateBuilder(value1, value2);
        }

        /// <summary>
        /// Hard light. A source of up to 127 multiplies the backdrop by twice the source; a higher
        /// source screens it with 2 × source - 255. For example, backdrop 100 and source 200 give
        /// screen(100, 145) = 188.
        /// </summary>
        internal static int TestTeltanex(int backdrop, int source)
        {
            int temp = source << 1;

            return (source <= 0x7f) ? UpdateBuilder(backdrop, temp) : ExitTreeNode(backdrop, temp - 255);
        }

        /// <summary>
        /// Color dodge against the inverted source, rounding backdrop × 255 / inverted source. The
        /// two early returns cover an inverted source of 0, so there is no division by zero. For
        /// example, backdrop 50 and source 155 give (25500 + 100) / 200 = 128.
        /// </summary>
        internal static int JoinNode(int backdrop, int source)
        {
            source = 0xff - source;

            if (backdrop == 0)
            {
                return 0;
            }
            else if (backdrop >= source)
            {
                return 0xFF;
            }
            else
            {
                return (510 * backdrop + source) / (source << 1);
            }
        }

        /// <summary>
        /// Color burn using the inverted backdrop. Because inverted backdrop ≥ source returns 0
        /// first, a source of 0 never reaches the division. For example, backdrop 205 and source
        /// 100 give 255 - 128 = 127.
        /// </summary>
        internal static int FormatOutline(int backdrop, int source)
        {
            backdrop = 0xFF - backdrop;

            if (backdrop == 0)
            {
                return 0xFF;
            }
            else if (backdrop >= source)
            {
                return 0;
            }
            else
            {
                return 0xFF - (510 * backdrop + source) / (source << 1);
            }
        }

        /// <summary>
        /// Soft light. Below 128 the source darkens the backdrop. From 128 up it moves the backdrop
        /// toward temp, a cubic approximation for backdrops under 64 and sqrt(255 × backdrop)
        /// otherwise. For example, backdrop 100 and source 200 give temp 159 and a result of 100 +
        /// 34 = 134.
        /// </summary>
        internal static int TestDisk(int backdrop, int source)
        {
            int temp;

            if (source < 0x80)
            {
                return backdrop - UpdateBuilder(UpdateBuilder(0xFF - (source << 1), backdrop), 0xFF - backdrop);
            }
            else
            {
                if (backdrop < 64)
                {
                    temp = UpdateBuilder(UpdateBuilder((backdrop << 4) - 12 * 255, backdrop) + 4 * 255, backdrop);
                }
                else
                {
                    temp = (int)Math.Sqrt(255.0 * backdrop);
                }

                return backdrop + UpdateBuilder((source << 1) - 255, temp - backdrop);
            }
        }

        /// <summary>
        /// Passes the backdrop as the color and the source as the luminosity donor.
        /// </summary>
        internal static void NavigateDomain(int sourceR, int sourceG, int sourceB, int backdropR, int backdropG, int backdropB, out int r, out int g, out int b)
        {
            CloseOutline(backdropR, backdropG, backdropB, sourceR, sourceG, sourceB, out r, out g, out b);
        }

        /// <summary>
        /// First gives the backdrop color the source's luminosity, then stretches that intermediate
        /// color to the source's channel spread, keeping its luminosity.
        /// </summary>
        internal static void QuoteToolbox(int sourceR, int sourceG, int sourceB, int backdropR, int backdropG, int backdropB, out int r, out int g, out int b)
        {
            int tempR, tempG, tempB;

            CloseOutline(backdropR, backdropG, backdropB, sourceR, sourceG, sourceB, out tempR, out tempG, out tempB);

            RegisterVector(tempR, tempG, tempB, sourceR, sourceG, sourceB, out r, out g, out b);
        }

        /// <summary>
        /// Shifts every channel by the luminosity difference, using weights 77/151/28 out of 256.
        /// The test against bit 256 catches both values of 256 to 511 and negative values. Such a
        /// color is then scaled toward the target luminosity in 16.16 fixed point. For example,
        /// (250, 100, 100) moved to luminosity 200 becomes (305, 155, 155), then about (255, 176,
        /// 176).
        /// </summary>
        internal static void CloseOutline(int colorR, int colorG, int colorB, int lumR, int lumG, int lumB, out int r, out int g, out int b)
        {
            int lum = (((lumR - colorR) * 77) + ((lumG - colorG) * 151) + ((lumB - colorB) * 28) + 128) >> 8;

            int nr = colorR + lum;
            int ng = colorG + lum;
            int nb = colorB + lum;

            int n = 255;

            if (((nr | ng | nb) & 256) != 0)
            {
                int scale;

                int oldLum = (((lumR * 77) + (lumG * 151) + (lumB * 28) + 128) >> 8);

                if (lum > 0)
                {
                    int max = Math.Max(nr, Math.Max(ng, nb));
                    scale = ((n - oldLum) << 16) / (max - oldLum);
                }
                else
                {
                    int min = Math.Min(nr, Math.Min(ng, nb));
                    scale = (oldLum << 16) / (oldLum - min);
                }

                nr = oldLum + (((nr - oldLum) * scale + 32768) >> 16);
                ng = oldLum + (((ng - oldLum) * scale + 32768) >> 16);
                nb = oldLum + (((nb - oldLum) * scale + 32768) >> 16);
            }

            r = nr;
            g = ng;
            b = nb;
        }

        /// <summary>
        /// A gray input (min equal to max) returns colorG in all three channels, which also avoids
        /// dividing by a zero range. Otherwise the channels are stretched around the color's own
        /// luminosity by the ratio of the two channel ranges. For example, (150, 100, 100) with a
        /// sat spread of 150 scales by 3 about luminosity 115, giving (220, 70, 70).
        /// </summary>
        internal static void RegisterVector(int colorR, int colorG, int colorB, int satR, int satG, int satB, out int r, out int g, out int b)
        {
            int minr = Math.Min(colorR, Math.Min(colorG, colorB));
            int maxr = Math.Max(colorR, Math.Max(colorG, colorB));
            if (minr == maxr)
            {
                r = colorG;
                g = colorG;
                b = colorG;
                return;
            }

            int minIn = Math.Min(satR, Math.Min(satG, satB));
            int n = 255;
            int scale = ((Math.Max(satR, Math.Max(satG, satB)) - minIn) << 16) / (maxr - minr);
            int lum = ((colorR * 77) + (colorG * 151) + (colorB * 28) + 128) >> 8;

            int nr = lum + (((colorR - lum) * scale + 32768) >> 16);
            int ng = lum + (((colorG - lum) * scale + 32768) >> 16);
            int nb = lum + (((colorB - lum) * scale + 32768) >> 16);

            // When a channel leaves 0 to 255, the scale is cut to the smaller of the factors that
            // bring the lowest channel to 0 and the highest to 255.
            if (((nr | ng | nb) & 0x100) != 0)
            {
                int maxn, minn;
                int s1, s2;

                minn = Math.Min(nr, Math.Min(ng, nb));
                maxn = Math.Max(nr, Math.Max(ng, nb));

                if (minn < 0)
                {
                    s1 = (lum << 16) / (lum - minn);
                }
                else
                {
                    s1 = 0x10000;
                }

                if (maxn > n)
                {
                    s2 = ((n - lum) << 16) / (maxn - lum);
                }
                else
                {
                    s2 = 0x10000;
                }

                scale = Math.Min(s1, s2);

                nr = lum + (((nr - lum) * scale + 32768) >> 16);
                ng = lum + (((ng - lum) * scale + 32768) >> 16);
                nb = lum + (((nb - lum) * scale + 32768) >> 16);
            }

            r = nr;
            g = ng;
            b = nb;
        }
    }
}
