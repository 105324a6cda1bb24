/*
 * Integer arithmetic for blending 8-bit color channels, where 0..255 stands for 0..1 and weights
 * come in 1/256 steps. The single-channel helpers do fixed-point scaling, rounded x * y / 255
 * products and separable blend curves, and several are built on RemoveFunction and FindFunction.
 * The nonseparable helpers work on RGB triples through a luminosity with weights 77, 151 and 28,
 * which sum to 256. ProcessTeltanex sets a color's luminosity, UpdateBitmap sets its channel
 * spread, and ExitStub and ViewFunction chain the two. Every method is static and none keeps
 * state.
 */
using System;
namespace MivaFen.Render.Win
{
    internal class DiskType
    {

        /// <summary>
        /// Maps 0..255 onto 0..256 so that a later &gt;&gt; 8 treats 255 as full weight: 255 gives
        /// 256, 128 gives 129, and values up to 127 pass unchanged.
        /// </summary>
        internal static int CleanFunction(int value)
        {
            return value + (value >> 7);
        }

        /// <summary>
        /// Scales by a 1/256 factor and truncates, so 200 with factor 128 gives 100.
        /// </summary>
        internal static int GenerateActivity(int value, int factor)
        {
            return value * factor >> 8;
        }

        /// <summary>
        /// Each product truncates on its own, so the sum can fall one below the exact weighted mix.
        /// </summary>
        internal static int HideConnection(int first, int firstWeight, int second, int secondWeight)
        {
            return (first * firstWeight >> 8) + (second * secondWeight >> 8);
        }

        /// <summary>
        /// Blends two packed ARGB colors channel by channel. The mask after each shift isolates the
        /// channel even when alpha sets the sign bit. The byte cast keeps only the low 8 bits of
        /// each channel sum, so a channel stays in range only when the two weights total 256 or
        /// less.
        /// </summary>
        internal static int CloseView(int firstColor, int firstWeight, int secondColor, int secondWeight)
        {
            byte alpha = (byte)(((firstColor >> 24 & 255) * firstWeight >> 8) + ((secondColor >> 24 & 255) * secondWeight >> 8));
            byte red = (byte)(((firstColor >> 16 & 255) * firstWeight >> 8) + ((secondColor >> 16 & 255) * secondWeight >> 8));
            byte green = (byte)(((firstColor >> 8 & 255) * firstWeight >> 8) + ((secondColor >> 8 & 255) * secondWeight >> 8));
            byte blue = (byte)(((firstColor & 255) * firstWeight >> 8) + ((secondColor & 255) * secondWeight >> 8));
            return (alpha << 24) + ((int)red << 16) + ((int)green << 8) + (int)blue;
        }

        /// <summary>
        /// Runs the same per-channel arithmetic as CloseView and returns the same value for the
        /// same arguments.
        /// </summary>
        internal static int CheckPath(int firstColor, int firstWeight, int secondColor, int secondWeight)
        {
            byte alpha = (byte)(((firstColor >> 24 & 255) * firstWeight >> 8) + ((secondColor >> 24 & 255) * secondWeight >> 8));
            byte red = (byte)(((firstColor >> 16 & 255) * firstWeight >> 8) + ((secondColor >> 16 & 255) * secondWeight >> 8));
            byte green = (byte)(((firstColor >> 8 & 255) * firstWeight >> 8) + ((secondColor >> 8 & 255) * secondWeight >> 8));
            byte blue = (byte)(((firstColor & 255) * firstWeight >> 8) + ((secondColor & 255) * secondWeight >> 8));
            return (alpha << 24) + ((int)red << 16) + ((int)green << 8) + (int)blue;
        }

        /// <summary>
        /// Linear interpolation d + (s - d) * a / 256 with floor rounding: source 200, destination
        /// 100 and alpha 128 give (12800 + 25600) &gt;&gt; 8 = 150.
        /// </summary>
        internal static int GeneratePane(int source, int destination, int alpha)
        {
            return ((source - destination) * alpha + (destination << 8) >> 8);
        }

        /// <summary>
        /// Gives a rounded first * second / 255 without a division: adding 128, then the product's
        /// own high byte, turns the final &gt;&gt; 8 into a divide by 255. For 255 * 255 the
        /// product becomes 65153, and 65153 + 254 &gt;&gt; 8 = 255; 128 * 128 gives 64.
        /// </summary>
        internal static int RemoveFunction(int first, int second)
        {
            int product = first * second + 128;
            return product + (product >> 8) >> 8;
        }

        /// <summary>
        /// Screen: the sum minus the scaled product, so 128 and 128 give 256 - 64 = 192, and 0
        /// returns the other input unchanged.
        /// </summary>
        internal static int FindFunction(int first, int second)
        {
            return first + second - RemoveFunction(first, second);
        }

        /// <summary>
        /// Multiplies for source up to 127 and screens above it, using twice the source. Above 127
        /// the doubled source has 255 taken off so it stays within 0..255.
        /// </summary>
        internal static int ExtractOutline(int backdrop, int source)
        {
            int doubled = source << 1;
            // Source 100 doubles to 200 and multiplies; source 200 gives 400 - 255 = 145 and
            // screens.
            if (source <= 127)
            {
                return RemoveFunction(backdrop, doubled);
            }
            return FindFunction(backdrop, doubled - 255);
        }

        /// <summary>
        /// Divides the backdrop by the inverted source with rounding: (510b + s) / 2s equals 255b /
        /// s plus one half. Backdrop 50 with source 155 inverts the source to 100 and gives 25600 /
        /// 200 = 128.
        /// </summary>
        internal static int ConnectToolbox(int backdrop, int source)
        {
            source = 255 - source;
            if (backdrop == 0)
            {
                return 0;
            }
            // This test also catches an inverted source of 0 (source 255), because the backdrop is
            // nonzero here, so the division below never sees a zero divisor.
            if (backdrop >= source)
            {
                return 255;
            }
            return (510 * backdrop + source) / (source << 1);
        }

        /// <summary>
        /// Mirrors ConnectToolbox on the inverted backdrop: backdrop 205 becomes 50, and with
        /// source 100 the result is 255 - 128 = 127.
        /// </summary>
        internal static int DisconnectControl(int backdrop, int source)
        {
            backdrop = 255 - backdrop;
            if (backdrop == 0)
            {
                return 255;
            }
            // A source of 0 always lands here because the inverted backdrop is positive at this
            // point, which keeps the divisor below nonzero.
            if (backdrop >= source)
            {
                return 0;
            }
            return 255 - (510 * backdrop + source) / (source << 1);
        }

        /// <summary>
        /// Soft-light style curve: darker sources pull the backdrop down by a term in backdrop *
        /// (255 - backdrop), and lighter ones push it toward a target computed below.
        /// </summary>
        internal static int TestProcess(int backdrop, int source)
        {
            if (source < 128)
            {
                // With source 0 the factor is 255, so the backdrop drops by b(255 - b)/255. At
                // source 127 the factor is 1, which leaves the backdrop almost unchanged.
                return backdrop - RemoveFunction(RemoveFunction(255 - (source << 1), backdrop), 255 - backdrop);
            }
            int adjusted;
            // Below 64 the target is a cubic in the backdrop built from nested RemoveFunction
            // calls; 16b - 3060 and 1020 are 16x - 12 and 4 scaled by 255. From 64 up the target
            // is the geometric mean of the backdrop and 255, so backdrop 100 gives sqrt(25500)
            // truncated to 159.
            if (backdrop < 64)
            {
                adjusted = RemoveFunction(RemoveFunction((backdrop << 4) - 12 * 255, backdrop) + 4 * 255, backdrop);
            }
            else
            {
                adjusted = (int)Math.Sqrt(255.0 * (double)backdrop);
            }
            // Moves the backdrop toward the target by (2s - 255)/255 of the gap, so source 255
            // reaches the target fully.
            return backdrop + RemoveFunction((source << 1) - 255, adjusted - backdrop);
        }

        /// <summary>
        /// Gives the source color the backdrop's luminosity by passing the source as the color and
        /// the backdrop as the luminosity reference.
        /// </summary>
        internal static void ExitStub(int backdropRed, int backdropGreen, int backdropBlue, int sourceRed, int sourceGreen, int sourceBlue, out int resultRed, out int resultGreen, out int resultBlue)
        {
            ProcessTeltanex(sourceRed, sourceGreen, sourceBlue, backdropRed, backdropGreen, backdropBlue, out resultRed, out resultGreen, out resultBlue);
        }

        /// <summary>
        /// The source first takes the backdrop's luminosity. UpdateBitmap then stretches that
        /// result to the backdrop's max-minus-min spread, which keeps the luminosity it already
        /// has.
        /// </summary>
        internal static void ViewFunction(int backdropRed, int backdropGreen, int backdropBlue, int sourceRed, int sourceGreen, int sourceBlue, out int resultRed, out int resultGreen, out int resultBlue)
        {
            int red;
            int green;
            int blue;
            ProcessTeltanex(sourceRed, sourceGreen, sourceBlue, backdropRed, backdropGreen, backdropBlue, out red, out green, out blue);
            UpdateBitmap(red, green, blue, backdropRed, backdropGreen, backdropBlue, out resultRed, out resultGreen, out resultBlue);
        }

        /// <summary>
        /// Shifts all three channels by the rounded luminosity difference, so the first triple ends
        /// up with roughly the luminosity of the second.
        /// </summary>
        internal static void ProcessTeltanex(int red, int green, int blue, int lumRed, int lumGreen, int lumBlue, out int resultRed, out int resultGreen, out int resultBlue)
        {
            int delta = (lumRed - red) * 77 + (lumGreen - green) * 151 + (lumBlue - blue) * 28 + 128 >> 8;
            int newRed = red + delta;
            int newGreen = green + delta;
            int newBlue = blue + delta;
            // Bit 8 flags a channel outside 0..255 for any value from -256 to 511: negatives have
            // it set in two's complement, and 256..511 have it directly. For example, (0,0,255)
            // moved to luminosity 200 gets delta 172 and blue 427.
            if (((newRed | newGreen | newBlue) & 256) != 0)
            {
                // The luminosity is taken from the reference color, which the shifted color
                // matches up to rounding.
                int luminosity = lumRed * 77 + lumGreen * 151 + lumBlue * 28 + 128 >> 8;
                int scale;
                // When brightening, the channels are pulled toward the luminosity until the
                // largest lands at 255; when darkening, until the smallest lands at 0. The scale
                // is 16.16 fixed point, and + 32768 rounds each product.
                if (delta > 0)
                {
                    int maximum = Math.Max(newRed, Math.Max(newGreen, newBlue));
                    scale = (255 - luminosity << 16) / (maximum - luminosity);
                }
                else
                {
                    int minimum = Math.Min(newRed, Math.Min(newGreen, newBlue));
                    scale = (luminosity << 16) / (luminosity - minimum);
                }
                newRed = luminosity + ((newRed - luminosity) * scale + 32768 >> 16);
                newGreen = luminosity + ((newGreen - luminosity) * scale + 32768 >> 16);
                newBlue = luminosity + ((newBlue - luminosity) * scale + 32768 >> 16);
            }
            resultRed = newRed;
            resultGreen = newGreen;
            resultBlue = newBlue;
        }

        /// <summary>
        /// Rescales the first triple around its own luminosity so that its max-minus-min range
        /// equals that of the sat triple, keeping channel order and luminosity.
        /// </summary>
        internal static void UpdateBitmap(int red, int green, int blue, int satRed, int satGreen, int satBlue, out int resultRed, out int resultGreen, out int resultBlue)
        {
            int minimum = Math.Min(red, Math.Min(green, blue));
            int maximum = Math.Max(red, Math.Max(green, blue));
            // A gray input has no spread to scale, and returning early keeps maximum - minimum
            // below from being zero.
            if (minimum == maximum)
            {
                resultRed = green;
                resultGreen = green;
                resultBlue = green;
                return;
            }

            int satMinimum = Math.Min(satRed, Math.Min(satGreen, satBlue));

            // Ratio of the target range to the current range in 16.16: a target spread of 100
            // against a current 200 gives 32768, which halves each channel's distance from the
            // luminosity.
            int scale = (Math.Max(satRed, Math.Max(satGreen, satBlue)) - satMinimum << 16) / (maximum - minimum);
            int luminosity = red * 77 + green * 151 + blue * 28 + 128 >> 8;
            int newRed = luminosity + ((red - luminosity) * scale + 32768 >> 16);
            int newGreen = luminosity + ((green - luminosity) * scale + 32768 >> 16);
            int newBlue = luminosity + ((blue - luminosity) * scale + 32768 >> 16);
            // Both ends may overflow here, so a separate factor is found for the low side and the
            // high side. The smaller one pulls every channel back inside 0..255 without moving the
            // luminosity, and a side that stayed in range contributes 65536, meaning no change.
            if (((newRed | newGreen | newBlue) & 256) != 0)
            {
                int newMinimum = Math.Min(newRed, Math.Min(newGreen, newBlue));
                int newMaximum = Math.Max(newRed, Math.Max(newGreen, newBlue));
                int lowScale;
                if (newMinimum < 0)
                {
                    lowScale = (luminosity << 16) / (luminosity - newMinimum);
                }
                else
                {
                    lowScale = 65536;
                }
                int highScale;
                if (newMaximum > 255)
                {
                    highScale = (255 - luminosity << 16) / (newMaximum - luminosity);
                }
                else
                {
                    highScale = 65536;
                }
                scale = Math.Min(lowScale, highScale);
                newRed = luminosity + ((newRed - luminosity) * scale + 32768 >> 16);
                newGreen = luminosity + ((newGreen - luminosity) * scale + 32768 >> 16);
                newBlue = luminosity + ((newBlue - luminosity) * scale + 32768 >> 16);
            }
            resultRed = newRed;
            resultGreen = newGreen;
            resultBlue = newBlue;
        }
    }
}
