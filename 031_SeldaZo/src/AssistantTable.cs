/*
 * Integer helpers for 8-bit colour arithmetic: weighted mixing of packed ARGB values, per-channel
 * blend formulas that take a backdrop and a source channel in 0..255, and functions that move an
 * RGB colour to another colour's luminosity or spread. All scaling is fixed point: weights are out
 * of 256 and divided with shifts, and the colour-space helpers use 16.16 factors rounded by adding
 * 32768. FreeConnection is the rounded multiply that the blend formulas build on. ShowReference
 * and ViewImage chain FormatPane and PrintProcess. Every method is static and keeps no state.
 */
using System;
using System.Linq;

namespace SeldaZo
{
	internal class AssistantTable
	{
        /// <summary>
        /// Stretches a 0..255 value onto 0..256 so it can serve as a weight out of 256 with the
        /// &gt;&gt;8 helpers. 255 maps to 256 and 128 to 129, while 0..127 are unchanged.
        /// </summary>
        internal static int ShowDatabase(int value)
        {
            return (value + (value >> 7));
        }

        /// <summary>
        /// Scales value by weight/256, truncating. With weight 256 the value comes back unchanged,
        /// e.g. 200*256&gt;&gt;8 = 200.
        /// </summary>
        internal static int SearchPackage(int value, int weight)
        {
            int product;
            product = value * weight;
            return (product >> 8);
        }

        /// <summary>
        /// Weighted sum of two values, each term truncated on its own before adding, so inputs 1
        /// and 1 with weights 128 and 128 give 0.
        /// </summary>
        internal static int OrderActivity(int value1, int weight1, int value2, int weight2)
        {
            int first;
            first = (value1 * weight1) >> 8;
            int second;
            second = (value2 * weight2) >> 8;
            int sum;
            sum = first + second;
            return sum;
        }

        /// <summary>
        /// Mixes two packed ARGB colours channel by channel as c1*w1/256 + c2*w2/256. The byte
        /// casts keep only the low 8 bits of each channel sum, so weights adding up to more than
        /// 256 can wrap a channel. ShowSymbol below computes the same result.
        /// </summary>
        internal static int OpenPackage(int color1, int weight1, int color2, int weight2)
        {
            byte alpha;
            byte red; byte green; byte blue;
            alpha = (byte)(((color1 >> 24 & 255) * weight1 >> 8) + ((color2 >> 24 & 255) * weight2 >> 8));
            red = (byte)(((color1 >> 16 & 255) * weight1 >> 8) + ((color2 >> 16 & 255) * weight2 >> 8));
            green = (byte)(((color1 >> 8 & 255) * weight1 >> 8) + ((color2 >> 8 & 255) * weight2 >> 8));
            blue = (byte)(((color1 & 255) * weight1 >> 8) + ((color2 & 255) * weight2 >> 8));
            return ((alpha << 24) + (red << 16) + (green << 8) + blue);
        }

        internal static int ShowSymbol(int color1, int weight1, int color2, int weight2)
        {
            byte alpha = (byte)(((color1 >> 24 & 255) * weight1 >> 8) + ((color2 >> 24 & 255) * weight2 >> 8));
            byte red = (byte)(((color1 >> 16 & 255) * weight1 >> 8) + ((color2 >> 16 & 255) * weight2 >> 8));
            byte green = (byte)(((color1 >> 8 & 255) * weight1 >> 8) + ((color2 >> 8 & 255) * weight2 >> 8));
            byte blue = (byte)(((color1 & 255) * weight1 >> 8) + ((color2 & 255) * weight2 >> 8));
            return (alpha << 24) + (red << 16) + (green << 8) + blue;
        }

        internal static int CleanResource(int source, int destination, int alpha)
        {
            // Moves destination toward source by alpha/256: (s-d)*a/256 + d. For source 200,
            // destination 100 and alpha 128 this gives (12800 + 25600) >> 8 = 150. The shift
            // floors, so negative differences round down.
            return (((source - destination) * alpha) + (destination << 8)) >> 8;
        }

        /// <summary>
        /// Rounded x*y/255 without a division: adding 128, then p&gt;&gt;8 before the final shift,
        /// corrects the /256 toward /255. For 255*255, p = 65153, p&gt;&gt;8 = 254 and
        /// (65153+254)&gt;&gt;8 = 255, so full intensity stays full.
        /// </summary>
        internal static int FreeConnection(int x, int y)
        {
            int product;
            product = x * y + 128;
            return (product + (product >> 8)) >> 8;
        }

        internal static int ClearDeployment(int x, int y)
        {
            // x + y - x*y/255: the inverse of multiplying the inverted values, never darker than
            // either input within 0..255.
            return x + y - FreeConnection(x, y);
        }

        /// <summary>
        /// Chooses by source. At or below 127 it multiplies the backdrop by twice the source; above
        /// that it applies ClearDeployment with 2*source-255. Example: backdrop 100 and source 200
        /// give ClearDeployment(100, 145) = 245 - 57 = 188.
        /// </summary>
        internal static int FormatStub(int backdrop, int source)
        {
            int doubled;
            doubled = source << 1;
            if (source <= 127)
            {
                return FreeConnection(backdrop, doubled);
            }
            return ClearDeployment(backdrop, doubled - 255);
        }

        /// <summary>
        /// Divides the backdrop by the inverted source, round(255*b/(255-s)). It returns 0 for a
        /// zero backdrop and 255 once the quotient would reach or pass 255. The two checks leave
        /// the division only for inverted source &gt; backdrop &gt;= 1, so it never divides by
        /// zero. Example: b 50 and s 155 give (25500+100)/200 = 128.
        /// </summary>
        internal static int DisableDevice(int backdrop, int source)
        {
            source = 255 - source;
            if (backdrop == 0)
                return 0;
            if (backdrop >= source)
                return 255;
            return (510 * backdrop + source) / (source << 1);
        }

        /// <summary>
        /// Mirror of DisableDevice on the inverted backdrop: 255 - round(255*(255-b)/s). It returns
        /// 255 for a full backdrop and 0 when 255-b reaches s. The checks leave the division only
        /// for s &gt; 255-b &gt;= 1.
        /// </summary>
        internal static int DetachBitmap(int backdrop, int source)
        {
            backdrop = 255 - backdrop;
            if (backdrop == 0)
                return 255;
            if (backdrop >= source)
                return 0;
            return 255 - ((510 * backdrop + source) / (source << 1));
        }

        /// <summary>
        /// Two branches on source. Below 128 the backdrop is darkened by (255-2s)*b*(255-b)/255².
        /// From 128 up it is lightened toward a curve: sqrt(255*b) for b &gt;= 64, and for darker
        /// backdrops the cubic ((16b-12*255)b/255 + 4*255)b/255. Example: source 0 and backdrop 128
        /// give FreeConnection(255,128) = 128, then 128 - FreeConnection(128,127) = 128 - 64 = 64.
        /// </summary>
        internal static int BatchBuildActivator(int backdrop, int source)
        {
            int product;
            if (source < 128)
            {
                product = FreeConnection(255 - (source << 1), backdrop);
                return backdrop - FreeConnection(product, 255 - backdrop);
            }
            int root;
            if (backdrop < 64)
            {
                int inner;
                product = ((backdrop << 4) - 12 * 255);
                inner = FreeConnection(product, backdrop) + 4 * 255;
                root = FreeConnection(inner, backdrop);
            }
            else
            {
                root = (int)Math.Sqrt(255.0 * backdrop);
            }
            // For s 255 and b 100, root is 159 and the result is 100 + FreeConnection(255, 59) =
            // 159.
            return backdrop + FreeConnection((source << 1) - 255, root - backdrop);
        }

        /// <summary>
        /// Passes the backdrop as the colour and the source as the luminosity reference. The result
        /// keeps the backdrop's channel differences at the source's luminosity.
        /// </summary>
        internal static void ShowReference(int sourceRed, int sourceGreen, int sourceBlue, int backdropRed, int backdropGreen, int backdropBlue, out int red, out int green, out int blue)
        {
            FormatPane(backdropRed, backdropGreen, backdropBlue, sourceRed, sourceGreen, sourceBlue, out red, out green, out blue);
        }

        /// <summary>
        /// Runs in two steps. The backdrop is first moved to the source's luminosity, then
        /// PrintProcess rescales that intermediate to the source's spread between largest and
        /// smallest channel. The order matters because PrintProcess keeps the luminosity of its
        /// first colour.
        /// </summary>
        internal static void ViewImage(int sourceRed, int sourceGreen, int sourceBlue, int backdropRed, int backdropGreen, int backdropBlue, out int red, out int green, out int blue)
        {
            int tempRed;
            int tempGreen;
            int tempBlue;
            FormatPane(backdropRed, backdropGreen, backdropBlue, sourceRed, sourceGreen, sourceBlue, out tempRed, out tempGreen, out tempBlue);
            PrintProcess(tempRed, tempGreen, tempBlue, sourceRed, sourceGreen, sourceBlue, out red, out green, out blue);
        }

        /// <summary>
        /// Shifts all three channels by the luminosity difference; the weights 77, 151 and 28 sum
        /// to 256, so &gt;&gt;8 is the division. With 0..255 inputs the shifted channels fall in
        /// -255..510, where bit 8 is set exactly for the out-of-range values. In that case channels
        /// are pulled toward the target luminosity by a 16.16 factor that puts the highest channel
        /// on 255 when brightening or the lowest on 0 when darkening.
        /// </summary>
        internal static void FormatPane(int red, int green, int blue, int lumRed, int lumGreen, int lumBlue, out int resultRed, out int resultGreen, out int resultBlue)
        {
            int delta;
            int newRed, newGreen, newBlue;
            delta = (lumRed - red) * 77 + (lumGreen - green) * 151 + (lumBlue - blue) * 28 + 128 >> 8; // 77 : 151 : 28 ~= 0.3 : 0.59 : 0.11
            newRed = red + delta;
            newGreen = green + delta;
            newBlue = blue + delta;
            if (((newRed | newGreen | newBlue) & 256) != 0)
            {
                int luminosity;
                luminosity = lumRed * 77 + lumGreen * 151 + lumBlue * 28 + 128 >> 8;
                int scale;
                if (delta > 0)
                {
                    int highest;
                    highest = Math.Max(newRed, Math.Max(newGreen, newBlue));
                    // Example: colour (250,100,100) taken to white's luminosity gets delta 110 and
                    // channels (360,210,210). Luminosity is 255, so scale is 0 and every channel
                    // becomes 255.
                    scale = (255 - luminosity << 16) / (highest - luminosity);
                }
                else
                {
                    int lowest;
                    lowest = Math.Min(newRed, Math.Min(newGreen, newBlue));
                    scale = (luminosity << 16) / (luminosity - lowest);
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
        /// Rescales a colour about its own luminosity so that its max-minus-min spread matches the
        /// sat colour's, using a 16.16 ratio. A colour with all channels equal has no spread to
        /// scale and comes back as is. If scaling pushes a channel out of range, the already scaled
        /// channels are shrunk back toward the luminosity by a second factor.
        /// </summary>
        internal static void PrintProcess(int red, int green, int blue, int satRed, int satGreen, int satBlue, out int resultRed, out int resultGreen, out int resultBlue)
        {
            int min;
            int max; //max
            min = Math.Min(red, Math.Min(green, blue));
            max = Math.Max(red, Math.Max(green, blue));
            if (min == max)
            {
                resultRed = green;
                resultGreen = green;
                resultBlue = green;
                return;
            }
            int satMin;
            int scale;
            satMin = Math.Min(satRed, Math.Min(satGreen, satBlue));
            scale = (Math.Max(satRed, Math.Max(satGreen, satBlue)) - satMin << 16) / (max - min);
            int luminosity;
            luminosity = red * 77 + green * 151 + blue * 28 + 128 >> 8;
            int newRed;
            newRed = luminosity + ((red - luminosity) * scale + 32768 >> 16);
            int newGreen;
            newGreen = luminosity + ((green - luminosity) * scale + 32768 >> 16);
            int newBlue;
            newBlue = luminosity + ((blue - luminosity) * scale + 32768 >> 16);
            if (((newRed | newGreen | newBlue) & 256) != 0) // intensity is below 0 or above 255
            {
                int highest;
                int lowest;
                lowest = Math.Min(newRed, Math.Min(newGreen, newBlue));
                highest = Math.Max(newRed, Math.Max(newGreen, newBlue));
                int lowScale;
                if (lowest < 0)
                    lowScale = (luminosity << 16) / (luminosity - lowest);
                else
                    lowScale = 65536;
                int highScale;
                if (highest > 255)
                {
                    highScale = (255 - luminosity << 16) / (highest - luminosity);
                }
                else
                    highScale = 65536;
                // Taking the smaller factor fixes both ends in one pass; a side that is in range
                // contributes 65536, i.e. 1.0.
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
