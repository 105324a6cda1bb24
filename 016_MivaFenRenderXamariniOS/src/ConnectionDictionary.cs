/*
 * Integer blend arithmetic for 8-bit color channels and packed 32-bit ARGB colors, where 255 means
 * full intensity. Most single-channel modes build on BatchBuildAction, a rounded multiply of two
 * channels divided by 255. LoadDialog, FindClient and NavigateNode all reach it. The three-channel
 * modes rest on two steps: NavigateEditor moves one color to another's luminosity, and
 * NavigateAction gives one color another's channel spread. CheckActivator and ReduceMenu reorder
 * and chain those two steps. Every method is static and keeps no state.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class ConnectionDictionary
    {
        /// <summary>
        /// Widens an alpha in 0..255 to 0..256 so a later &gt;&gt;8 can pass a value through
        /// unchanged: 255 becomes 256, 128 becomes 129, and 127 or less stays as is.
        /// </summary>
        internal static int PrintTeltanex(int alpha)
        {
            return alpha + (alpha >> 7);
        }

        /// <summary>
        /// Scales by an alpha out of 256 and truncates; with alpha 256 from PrintTeltanex, value
        /// 200 gives (200*256)&gt;&gt;8 = 200.
        /// </summary>
        internal static int SplitClient(int value, int alpha)
        {
            return (value*alpha) >> 8;
        }

        internal static int UncheckTemplate(int value1, int alpha1, int value2, int alpha2)
        {
            return ((value1*alpha1) >> 8) + ((value2*alpha2) >> 8);
        }

        /// <summary>
        /// Each channel of two packed ARGB colors (alpha in bits 24-31, then red, green and blue)
        /// is scaled by its color's alpha out of 256, and the two are summed. The byte cast keeps
        /// only the low 8 bits of a sum above 255.
        /// </summary>
        internal static int AttachServer(int color1, int alpha1, int color2, int alpha2)
        {
            var alpha =
                (byte) ((((color1 >> 24) & 0xFF)*alpha1 >> 8) +
                        ((((color2 >> 24) & 0xFF)*alpha2) >> 8));
            var red = (byte) ((((color1 >> 16) & 0xFF)*alpha1 >> 8) +
                              ((((color2 >> 16) & 0xFF)*alpha2) >> 8));
            var green =
                (byte) ((((color1 >> 8) & 0xFF)*alpha1 >> 8) +
                        ((((color2 >> 8) & 0xFF)*alpha2) >> 8));
            var blue = (byte) (((color1 & 0xFF)*alpha1 >> 8) +
                               (((color2 & 0xFF)*alpha2) >> 8));
            return (alpha << 24) + (red << 16) + (green << 8) + blue;
        }

        internal static int EnableToolbar(int color1, int alpha1, int color2, int alpha2)
        {
            var alpha =
                (byte) ((((color1 >> 24) & 0xFF)*alpha1 >> 8) +
                        ((((color2 >> 24) & 0xFF)*alpha2) >> 8));
            var red = (byte) ((((color1 >> 16) & 0xFF)*alpha1 >> 8) +
                              ((((color2 >> 16) & 0xFF)*alpha2) >> 8));
            var green =
                (byte) ((((color1 >> 8) & 0xFF)*alpha1 >> 8) +
                        ((((color2 >> 8) & 0xFF)*alpha2) >> 8));
            var blue = (byte) (((color1 & 0xFF)*alpha1 >> 8) +
                               (((color2 & 0xFF)*alpha2) >> 8));
            return (alpha << 24) + (red << 16) + (green << 8) + blue;
        }

        /// <summary>
        /// Interpolates from backdrop toward source by alpha out of 256: source 200, backdrop 100
        /// and alpha 128 give (100*128 + 25600)&gt;&gt;8 = 150, and alpha 0 returns the backdrop.
        /// </summary>
        internal static int DisposeDialog(int source, int backdrop, int alpha)
        {
            return ((source - backdrop)*alpha + (backdrop << 8)) >> 8;
        }

        /// <summary>
        /// Divides the product by 255 with rounding, using the product's high byte in place of a
        /// division: 255*255+128 = 65153, then (65153 + 254)&gt;&gt;8 = 255, and 128 with 128 gives
        /// 64.
        /// </summary>
        internal static int BatchBuildAction(int first, int second)
        {
            var product = (first*second) + 128;
            return (product + (product >> 8)) >> 8;
        }

        internal static int LoadDialog(int first, int second)
        {
            // Screen: a + b - a*b/255, so 255 with anything gives 255 and 0 returns the other
            // input.
            return first + second - BatchBuildAction(first, second);
        }

        /// <summary>
        /// Hard light: source up to 127 multiplies with twice the source, higher values screen with
        /// twice the source minus 255. Source 200 gives doubled 400, which the screen step receives
        /// as 145.
        /// </summary>
        internal static int FindClient(int backdrop, int source)
        {
            var doubled = source << 1;
            if (source <= 127) return BatchBuildAction(backdrop, doubled);
            return LoadDialog(backdrop, doubled - 255);
        }

        internal static int OpenAddin(int backdrop, int source)
        {
            // Color dodge against the inverted source. Backdrop 0 returns 0, and a backdrop at or
            // above the inverted source returns 255; that also covers source 255, where the
            // divisor would be zero.
            source = 255 - source;
            if (backdrop == 0) return 0;
            if (backdrop >= source) return 255;
            // Rounded backdrop*255/inverted source: backdrop 50 with source 155 gives (25500 +
            // 100)/200 = 128.
            return (510 * backdrop + source) / (source << 1);
        }

        internal static int EnableForm(int backdrop, int source)
        {
            // Color burn on the inverted backdrop. Backdrop 255 returns 255, and an inverted
            // backdrop at or above the source returns 0; that also covers source 0, so the
            // division never gets a zero divisor.
            backdrop = 255 - backdrop;
            if (backdrop == 0) return 255;
            if (backdrop >= source) return 0;
            return 255 - (510 * backdrop + source) / (source << 1);
        }

        internal static int NavigateNode(int backdrop, int source)
        {
            // Soft light: a source below 128 subtracts from the backdrop the product of (255 -
            // 2*source), backdrop and (255 - backdrop), taken in units of 255.
            if (source < 128)
                return backdrop -
                       BatchBuildAction(BatchBuildAction(255 - (source << 1), backdrop), 255 - backdrop);
            int adjusted;
            // For a light source the target is a curve of the backdrop: a cubic built from nested
            // BatchBuildAction calls below 64, otherwise sqrt(255*backdrop), which is 180 for
            // backdrop 128.
            if (backdrop < 64)
                adjusted = BatchBuildAction(BatchBuildAction((backdrop << 4) - 12 * 255, backdrop) + 4 * 255,
                    backdrop);
            else
                adjusted = (int) Math.Sqrt(255*backdrop);
            // The step toward the curve is scaled by 2*source - 255: source 255 with backdrop 128
            // gives 128 + 52 = 180.
            return backdrop + BatchBuildAction((source << 1) - 255, (adjusted - backdrop));
        }

        /// <summary>
        /// Passing the second color first keeps its hue and saturation and gives it the first
        /// color's luminosity.
        /// </summary>
        internal static void CheckActivator(int red1, int green1, int blue1, int red2,
            int green2, int blue2, out int red, out int green, out int blue)
        {
            NavigateEditor(red2, green2, blue2, red1, green1, blue1,
                out red, out green, out blue);
        }

        internal static void ReduceMenu(int red1, int green1, int blue1, int red2,
            int green2, int blue2, out int red, out int green, out int blue)
        {
            int tempRed;
            int tempGreen;
            int tempBlue;

            // First gives the second color the first color's luminosity, then widens or narrows
            // that result's channel spread to the first color's. The output has the second color's
            // hue with the first color's saturation and luminosity.
            NavigateEditor(red2, green2, blue2, red1, green1, blue1,
                out tempRed, out tempGreen, out tempBlue);
            NavigateAction(tempRed, tempGreen, tempBlue, red1, green1, blue1,
                out red, out green, out blue);
        }

        internal static void NavigateEditor(int red1, int green1, int blue1, int red2,
            int green2, int blue2, out int red, out int green, out int blue)
        {
            // Luminosity of the second color minus that of the first, weighted 77/151/28 (summing
            // to 256) with +128 for rounding. Adding it to every channel keeps the first color's
            // channel differences.
            var delta =
                ((((red2 - red1)*77) + ((green2 - green1)*151) +
                  ((blue2 - blue1)*28) + 128) >> 8);
            var newRed = red1 + delta;
            var newGreen = green1 + delta;
            var newBlue = blue1 + delta;
            // For channels in 0..255 the shifted values lie in -255..510, and each value in that
            // span outside 0..255 has bit 8 set, so one OR flags any channel out of range.
            if (((newRed | newGreen | newBlue) & 0x100) != 0)
            {
                var luminosity =
                    (((red2*77) + (green2*151) + (blue2*28) + 128) >> 8);
                // Overshooting channels are pulled toward the target luminosity by a 16.16 factor
                // that puts the extreme channel on 255 or on 0; +32768 rounds. (200,100,100) moved
                // to white becomes (325,225,225), the factor is 0, and every channel becomes 255.
                if (delta > 0)
                {
                    int max = Math.Max(newRed, Math.Max(newGreen, newBlue));
                    newRed = luminosity + (((newRed - luminosity)*(((255 - luminosity) << 16)/
                                                                   (max - luminosity)) +
                                            32768) >> 16);
                    newGreen = luminosity + (((newGreen - luminosity)*
                                              (((255 - luminosity) << 16)/
                                               (max - luminosity)) + 32768) >> 16);
                    newBlue = luminosity + (((newBlue - luminosity)*
                                             (((255 - luminosity) << 16)/
                                              (max - luminosity)) + 32768) >> 16);
                }
                else
                {
                    int min = Math.Min(newRed, Math.Min(newGreen, newBlue));
                    newRed = luminosity + (((newRed - luminosity)*
                                            ((luminosity << 16)/(luminosity - min)) +
                                            32768) >> 16);
                    newGreen = luminosity + (((newGreen - luminosity)*
                                              ((luminosity << 16)/
                                               (luminosity - min)) + 32768) >> 16);
                    newBlue = luminosity + (((newBlue - luminosity)*
                                             ((luminosity << 16)/
                                              (luminosity - min)) + 32768) >> 16);
                }
            }

            red = newRed;
            green = newGreen;
            blue = newBlue;
        }

        internal static void NavigateAction(int red1, int green1, int blue1, int red2,
            int green2, int blue2, out int red, out int green, out int blue)
        {
            // A gray first color has no hue to scale, so it comes back as its own gray.
            int min = Math.Min(red1, Math.Min(green1, blue1));
            int max = Math.Max(red1, Math.Max(green1, blue1));
            if (min == max)
            {
                red = green1;
                green = green1;
                blue = green1;
                return;
            }

            var saturationMin = Math.Min(red2, Math.Min(green2, blue2));
            // Ratio of the second spread to the first in 16.16 fixed point; a second spread of 0
            // collapses every channel to the first color's luminosity.
            int scale =
                ((Math.Max(red2, Math.Max(green2, blue2)) - saturationMin) << 16)/
                (max - min);
            var luminosity = ((((red1*77) + (green1*151) + (blue1*28) + 128) >> 8));
            var newRed =
                luminosity + ((((red1 - luminosity)*scale) + 32768) >> 16);
            var newGreen =
                luminosity + ((((green1 - luminosity)*scale) + 32768) >> 16);
            var newBlue =
                luminosity + ((((blue1 - luminosity)*scale) + 32768) >> 16);
            // lowScale would put the lowest channel on 0 and highScale the highest on 255, with
            // 65536 (1.0) for a side already in range. The smaller factor keeps both ends inside
            // 0..255.
            if (((newRed | newGreen | newBlue) & 0x100) != 0)
            {
                int lowest = Math.Min(newRed, Math.Min(newGreen, newBlue));
                int highest = Math.Max(newRed, Math.Max(newGreen, newBlue));
                int lowScale;
                if (lowest < 0)
                    lowScale = (luminosity << 16)/(luminosity - lowest);
                else
                    lowScale = 1 << 16;
                int highScale;
                if (highest > 0xFF)
                    highScale = (((255 - luminosity) << 16)/(highest - luminosity));
                else
                    highScale = 1 << 16;
                scale = Math.Min(lowScale, highScale);
                newRed = luminosity + ((((newRed - luminosity)*scale) + 32768) >> 16);
                newGreen = luminosity + ((((newGreen - luminosity)*scale) + 32768) >> 16);
                newBlue = luminosity + ((((newBlue - luminosity)*scale) + 32768) >> 16);
            }

            red = newRed;
            green = newGreen;
            blue = newBlue;
        }
    }
}
