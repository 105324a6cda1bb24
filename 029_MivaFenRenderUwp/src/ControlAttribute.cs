/*
 * Integer colour arithmetic for compositing and PDF blend modes on 0 to 255 channels. It covers
 * alpha scaling and separable blends built on a rounded divide-by-255. It also transfers
 * luminosity and saturation between RGB triples, using 77/151/28 luma weights that sum to 256 and
 * 16.16 fixed-point scaling. All methods are static and do not range-check their inputs.
 */
using System;

namespace MivaFen.Render.Uwp
{
    internal class ControlAttribute
    {
        /// <summary>
        /// Maps an alpha of 0..255 onto 0..256 so a later &gt;&gt; 8 divides exactly: 255 becomes
        /// 256, 128 becomes 129 and 0 stays 0.
        /// </summary>
        internal static int ConnectPlugin(int value)
        {
            return value + (value >> 7);
        }

        /// <summary>
        /// Scales value by alpha / 256; with alpha ConnectPlugin(255) = 256, Disable(200, 256)
        /// returns 200 unchanged.
        /// </summary>
        internal static int Disable(int value, int alpha)
        {
            return value * alpha >> 8;
        }

        internal static int ResolveSymbol(int value1, int alpha1, int value2, int alpha2)
        {
            return ((value1 * alpha1) >> 8) + ((value2 * alpha2) >> 8);
        }

        /// <summary>
        /// Blends two packed ARGB colours channel by channel as c1 * a1 / 256 + c2 * a2 / 256, each
        /// product truncated, then repacks the four bytes.
        /// </summary>
        internal static int CheckLine(int color1, int alpha1, int color2, int alpha2)
        {
            byte a = (byte)((((color1 >> 24) & 0xFF) * alpha1 >> 8) + ((((color2 >> 24) & 0xFF) * alpha2) >> 8));
            byte r = (byte)((((color1 >> 16) & 0xFF) * alpha1 >> 8) + ((((color2 >> 16) & 0xFF) * alpha2) >> 8));
            byte g = (byte)((((color1 >> 8) & 0xFF) * alpha1 >> 8) + ((((color2 >> 8) & 0xFF) * alpha2) >> 8));
            byte b = (byte)(((color1 & 0xFF) * alpha1 >> 8) + (((color2 & 0xFF) * alpha2) >> 8));

            return (a << 24) + (r << 16) + (g << 8) + b;
        }

        internal static int GenerateServer(int color1, int alpha1, int color2, int alpha2)
        {
            byte a = (byte)((((color1 >> 24) & 0xFF) * alpha1 >> 8) + ((((color2 >> 24) & 0xFF) * alpha2) >> 8));
            byte r = (byte)((((color1 >> 16) & 0xFF) * alpha1 >> 8) + ((((color2 >> 16) & 0xFF) * alpha2) >> 8));
            byte g = (byte)((((color1 >> 8) & 0xFF) * alpha1 >> 8) + ((((color2 >> 8) & 0xFF) * alpha2) >> 8));
            byte b = (byte)(((color1 & 0xFF) * alpha1 >> 8) + (((color2 & 0xFF) * alpha2) >> 8));

            return (a << 24) + (r << 16) + (g << 8) + b;
        }

        /// <summary>
        /// Linear interpolation value2 + (value1 - value2) * alpha / 256: alpha 256 gives value1
        /// and alpha 0 gives value2.
        /// </summary>
        internal static int ExitAssembly(int value1, int value2, int alpha)
        {
            return (((value1 - value2) * alpha) + (value2 << 8)) >> 8;
        }

        /// <summary>
        /// Rounded x * y / 255 without division: 128 * 128 gives 64 and 255 * 255 gives 255.
        /// </summary>
        internal static int PublishFile(int x, int y)
        {
            int t = x * y + 0x80;
            return ((t >> 8) + t) >> 8;
        }

        /// <summary>
        /// Screen, b + s - b * s / 255: backdrop 100 and source 200 give 100 + 200 - 78 = 222.
        /// </summary>
        internal static int ShowCommand(int backdrop, int source)
        {
            return backdrop + source - PublishFile(backdrop, source);
        }

        /// <summary>
        /// Hard light: multiply below the midpoint and screen above it, with the source doubled;
        /// above the midpoint 255 is taken off, e.g. a source of 200 screens with 145.
        /// </summary>
        internal static int PrintActivity(int backdrop, int source)
        {
            int m = source << 1;
            return source <= 127 ? PublishFile(backdrop, m) : ShowCommand(backdrop, m - 255);
        }

        /// <summary>
        /// Colour dodge, rounded backdrop * 255 / (255 - source): a backdrop of 0 stays 0 and
        /// anything reaching 255 is clamped to it. Backdrop 50 with source 155 gives (25500 + 100)
        /// / 200 = 128.
        /// </summary>
        internal static int ViewSelection(int backdrop, int source)
        {
            source = 255 - source;

            if (backdrop == 0)
            {
                return 0;
            }
            if (backdrop >= source)
            {
                return 255;
            }

            return ((backdrop * 510) + source) / (source << 1);
        }

        /// <summary>
        /// Colour burn mirrors the dodge on the inverted backdrop: backdrop 200 and source 100 give
        /// 255 - (55 * 510 + 100) / 200 = 115, and a backdrop of 255 stays 255.
        /// </summary>
        internal static int CopyAction(int backdrop, int source)
        {
            backdrop = 255 - backdrop;

            if (backdrop == 0)
            {
                return 255;
            }
            if (backdrop >= source)
            {
                return 0;
            }

            return 255 - (((backdrop * 510) + source) / (source << 1));
        }

        /// <summary>
        /// Soft light: a darker source pulls the backdrop down by (255 - 2s) * b * (255 - b),
        /// scaled twice by 1/255. Source 64 on backdrop 128 gives 128 - 32 = 96.
        /// </summary>
        internal static int ProcessCondition(int backdrop, int source)
        {
            if (source < 128)
            {
                return backdrop - PublishFile(PublishFile(255 - (source << 1), backdrop), 255 - backdrop);
            }
            else
            {
                int t;

                // A lighter source moves the backdrop toward t by (2s - 255) / 255 of the gap.
                // Below 64, t is a cubic in the backdrop; from 64 up it is sqrt(255 * backdrop).
                if (backdrop < 64)
                {
                    t = PublishFile(PublishFile((backdrop << 4) - 12 * 255, backdrop) + 4 * 255, backdrop);
                }
                else
                {
                    t = (int)Math.Sqrt(255.0 * backdrop);
                }

                return backdrop + PublishFile((source << 1) - 255, t - backdrop);
            }
        }

        /// <summary>
        /// Returns the second colour carrying the first one's luminosity, by swapping the argument
        /// order into DeleteGroup.
        /// </summary>
        internal static void FormatBitmap(int r1, int g1, int b1, int r2, int g2, int b2,
            out int red, out int green, out int blue)
        {
            DeleteGroup(r2, g2, b2, r1, g1, b1, out red, out green, out blue);
        }

        /// <summary>
        /// The second colour first takes the first colour's luminosity. RegisterOutline then
        /// rescales its channel spread to the first colour's range.
        /// </summary>
        internal static void EditOptions(int r1, int g1, int b1, int r2, int g2, int b2, 
            out int red, out int green, out int blue)
        {
            int t1, t2, t3;

            DeleteGroup(r2, g2, b2, r1, g1, b1,
                out t1, out t2, out t3);

            RegisterOutline(t1, t2, t3,
                            r1, g1, b1,
                            out red, out green, out blue);
        }

        /// <summary>
        /// Shifts the first colour by the luma difference so it takes the second's luminosity; e.g.
        /// (250, 100, 100) toward gray 200 first gives (305, 155, 155).
        /// </summary>
        internal static void DeleteGroup(int r1, int g1, int b1, int r2, int g2, int b2,
            out int red, out int green, out int blue)
        {
            int dl = ((r2 - r1) * 77 + (g2 - g1) * 151 + (b2 - b1) * 28 + 128) >> 8;

            int r, g, b;

            r = r1 + dl;
            g = g1 + dl;
            b = b1 + dl;

            // Bit 8 is set for any channel from 256 to 511 or from -256 to -1, so this catches
            // results out of range. Channels are then pulled toward luma l by a 16.16 factor that
            // puts the largest on 255 when lightening, or the smallest on 0. This turns (305, 155,
            // 155) into (255, 176, 176).
            if (((r | g | b) & 0x100) != 0)
            {
                int l = (r2 * 77 + g2 * 151 + b2 * 28 + 128) >> 8;

                int t;
                if (dl > 0)
                {
                    int max = Math.Max(r, Math.Max(g, b));
                    t = (((255 - l) << 16) / (max - l));
                }
                else
                {
                    int min = Math.Min(r, Math.Min(g, b));
                    t = ((l << 16) / (l - min));
                }

                r = l + (((r - l) * t + 0x8000) >> 16);
                g = l + (((g - l) * t + 0x8000) >> 16);
                b = l + (((b - l) * t + 0x8000) >> 16);
            }

            red = r;
            green = g;
            blue = b;
        }

        /// <summary>
        /// Gives the first colour the channel range (max minus min) of the second by scaling its
        /// offsets from its own luma by a 16.16 factor. A gray first colour has no range to scale
        /// and comes back as gray.
        /// </summary>
        internal static void RegisterOutline(int r1, int g1, int b1, int r2, int g2, int b2,
            out int red, out int green, out int blue)
        {
            int min = Math.Min(r1, Math.Min(g1, b1));
            int max = Math.Max(r1, Math.Max(g1, b1));

            if (min == max)
            {
                red = g1;
                green = g1;
                blue = g1;
                return;
            }

            int lMin = Math.Min(r2, Math.Min(g2, b2));
            int saturationFactor = ((Math.Max(r2, Math.Max(g2, b2)) - lMin) << 16) / (max - min);

            int l = (int)(((r1 * 77) + (g1 * 151) + (b1 * 28) + 128) >> 8);

            int r, g, b;

            r = l + ((((r1 - l) * saturationFactor) + 0x8000) >> 16);
            g = l + ((((g1 - l) * saturationFactor) + 0x8000) >> 16);
            b = l + ((((b1 - l) * saturationFactor) + 0x8000) >> 16);

            // If scaling pushed a channel past 0 or 255, the smaller of the two limiting factors
            // is applied again around l, pulling the channels back toward l.
            if (((r | g | b) & 0x100) != 0)
            {
                int minOverflow, maxOverflow;

                int overflowMin = Math.Min(r, Math.Min(g, b));
                int overflowMax = Math.Max(r, Math.Max(g, b));

                if (overflowMin < 0)
                {
                    minOverflow = ((l << 16) / (l - overflowMin));
                }
                else
                {
                    minOverflow = (1 << 16);
                }

                if (overflowMax > 255)
                {
                    maxOverflow = (((255 - l) << 16) / (overflowMax - l));
                }
                else
                {
                    maxOverflow = (1 << 16);
                }

                saturationFactor = Math.Min(minOverflow, maxOverflow);

                r = l + (((r - l) * saturationFactor + 0x8000) >> 16);
                g = l + (((g - l) * saturationFactor + 0x8000) >> 16);
                b = l + (((b - l) * saturationFactor + 0x8000) >> 16);
            }

            red = r;
            green = g;
            blue = b;
        }
    }
}
