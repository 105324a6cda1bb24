using System;
using System.Linq;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Provides integer color blending arithmetic.
	/// </summary>
	internal class PartitionOptions
	{
		/// <summary>
		/// Expands specified color value from [0..255] to [0..256] range.
		/// </summary>
		/// <param name="value">Color value to expand.</param>
		/// <returns>Expanded color value.</returns>
		internal static int RemoveDevice(int value)
		{
			// Adds 1 for values of 128 and above, so 255 maps to 256 and 0 stays 0. A coverage of
			// 256 then leaves a value unchanged under the >> 8 scaling.
			return value + (value >> 7);
		}

		/// <summary>
		/// Scales specified color value by coverage.
		/// </summary>
		/// <param name="value">Specified color value.</param>
		/// <param name="coverage">Specified coverage.</param>
		/// <returns>Scaled color value.</returns>
		internal static int SelectSymbol(int value, int coverage)
		{
			// Divides by 256, not 255. Full coverage must come in as 256 (see RemoveDevice) for
			// 255 to stay 255, e.g. 255 * 256 >> 8 = 255, while 255 * 255 >> 8 = 254.
			return (value * coverage) >> 8;
		}

		/// <summary>
		/// Combines two color values scaled by their coverages.
		/// </summary>
		/// <param name="value">First color value.</param>
		/// <param name="coverage">First color value coverage.</param>
		/// <param name="otherValue">Second color value.</param>
        /// <param name="otherCoverage">Second color value coverage.</param>
        /// <returns>Combined color value.</returns>
        internal static int ResolvePage(int value, int coverage, int otherValue, int otherCoverage)
        {
            // Each term is truncated on its own before the sum. When the two coverages add to 256
            // the result stays in [0..255] for byte inputs.
            return ((value * coverage) >> 8) + ((otherValue * otherCoverage) >> 8);
        }

        /// <summary>
        /// Combines two packed 4-component colors scaled by their coverages.
        /// </summary>
        /// <param name="color">First packed color.</param>
        /// <param name="coverage">First color coverage.</param>
        /// <param name="otherColor">Second packed color.</param>
        /// <param name="otherCoverage">Second color coverage.</param>
		/// <returns>Combined packed color.</returns>
		internal static int ViewConnection(int color, int coverage, int otherColor, int otherCoverage)
		{
            // Each channel sum is cast to byte, so sums above 255 wrap rather than clamp. The
            // coverages must keep each channel within range, e.g. by adding up to 256.
            byte alpha = (byte)(((((color >> 24) & 0xff) * coverage) >> 8) + ((((otherColor >> 24) & 0xff) * otherCoverage) >> 8));
            byte red = (byte)(((((color >> 16) & 0xff) * coverage) >> 8) + ((((otherColor >> 16) & 0xff) * otherCoverage) >> 8));
            byte green = (byte)(((((color >> 8) & 0xff) * coverage) >> 8) + ((((otherColor >> 8) & 0xff) * otherCoverage) >> 8));
            byte blue = (byte)((((color & 0xff) * coverage) >> 8) + (((otherColor & 0xff) * otherCoverage) >> 8));
            // The alpha byte is shifted into the sign bit, so an alpha of 128 or more gives a
            // negative int. Use + or | here; both are the same because the fields do not overlap.
            return (alpha << 24) + (red << 16) + (green << 8) + blue;
		}

        /// <summary>
        /// Combines two packed 4-component colors scaled by their coverages.
        /// </summary>
        /// <param name="color">First packed color.</param>
        /// <param name="coverage">First color coverage.</param>
        /// <param name="otherColor">Second packed color.</param>
        /// <param name="otherCoverage">Second color coverage.</param>
        /// <returns>Combined packed color.</returns>
        internal static int IncreaseControl(int color, int coverage, int otherColor, int otherCoverage)
        {
            // Same arithmetic as ViewConnection, so the same byte wrap applies when a channel sum
            // exceeds 255.
            byte alpha = (byte)(((((color >> 24) & 0xff) * coverage) >> 8) + ((((otherColor >> 24) & 0xff) * otherCoverage) >> 8));
            byte red = (byte)(((((color >> 16) & 0xff) * coverage) >> 8) + ((((otherColor >> 16) & 0xff) * otherCoverage) >> 8));
            byte green = (byte)(((((color >> 8) & 0xff) * coverage) >> 8) + ((((otherColor >> 8) & 0xff) * otherCoverage) >> 8));
            byte blue = (byte)((((color & 0xff) * coverage) >> 8) + (((otherColor & 0xff) * otherCoverage) >> 8));

            return (alpha << 24) + (red << 16) + (green << 8) + blue;
        }

		/// <summary>
		/// Interpolates between backdrop and source color values.
		/// </summary>
		/// <param name="source">Source color value.</param>
		/// <param name="backdrop">Backdrop color value.</param>
		/// <param name="alpha">Source coverage.</param>
		/// <returns>Interpolated color value.</returns>
		internal static int ViewQueue(int source, int backdrop, int alpha)
		{
			// Computes backdrop + (source - backdrop) * alpha / 256 with one shift. An alpha of 0
			// gives the backdrop, and 256 gives the source exactly. The difference may be
			// negative, and the arithmetic shift floors it.
			return ((((source - backdrop) * alpha) + (backdrop << 8)) >> 8);
		}

        /// <summary>
        /// Multiplies specified color value by factor, rounding to [0..255] range.
        /// </summary>
        /// <param name="value">Specified color value.</param>
        /// <param name="factor">Specified factor.</param>
        /// <returns>Multiplied color value.</returns>
        internal static int ConnectStub(int value, int factor)
        {
            // Rounded value * factor / 255: adding 128 and then product >> 8 approximates division
            // by 255 without a divide. For example 255 * 255 gives 65153, then 65407, then 255,
            // and 128 * 255 gives 128.
            int product = value * factor + 128;
            product += product >> 8;
            return product >> 8;
        }

        /// <summary>
        /// Screens specified color value with factor.
        /// </summary>
        /// <param name="value">Specified color value.</param>
        /// <param name="factor">Specified factor.</param>
        /// <returns>Screened color value.</returns>
        internal static int ToggleView(int value, int factor)
        {
            // Screen is a + b - a*b/255, e.g. value 100 and factor 200 give 100 + 200 - 78 = 222.
            return value + factor - ConnectStub(value, factor);
        }

        /// <summary>
        /// Multiplies or screens specified color value depending on factor.
        /// </summary>
        /// <param name="value">Specified color value.</param>
        /// <param name="factor">Factor to use.</param>
        /// <returns>Blended color value.</returns>
        internal static int CloneLine(int value, int factor)
        {
            // The factor is doubled, so 0..127 gives 0..254 for multiply, and 128..255 gives
            // 256..510, less 255, for screen.
            int length = factor << 1;
            if (factor <= 127)
            {
                return ConnectStub(value, length);
            }
            else
            {
                return ToggleView(value, length - 255);
            }
        }

		/// <summary>
		/// Brightens backdrop color value by source color value (color dodge).
		/// </summary>
		/// <param name="backdrop">Backdrop color value.</param>
		/// <param name="source">Source color value.</param>
		/// <returns>Blended color value.</returns>
		internal static int ReduceSymbol(int backdrop, int source)
		{
			// invert source
			source = 255 - source;

			// A black backdrop stays black even when source is 255 (inverted source 0). That also
			// keeps the division below from dividing by zero in that case.
			if (backdrop == 0)
			{
				return 0;
			}
			else if (backdrop >= source)
			{
				// After inversion, source <= backdrop means backdrop / (1 - source) >= 1, so the
				// result saturates to white. This also covers an inverted source of 0 with a
				// non-zero backdrop.
				return 255;
			}
			else
			{
				// Rounded backdrop * 255 / source: the +source term and the doubled divisor round
				// to nearest, e.g. backdrop 100 and inverted source 200 give 51200 / 400 = 128.
				return ((backdrop * 510) + source) / (source << 1);
			}
		}

		/// <summary>
		/// Darkens backdrop color value by source color value (color burn).
		/// </summary>
		/// <param name="backdrop">Backdrop color value.</param>
		/// <param name="source">Source color value.</param>
		/// <returns>Blended color value.</returns>
		internal static int HideDockingPane(int backdrop, int source)
		{
			// Works on the inverted backdrop so burn mirrors dodge. A white backdrop (inverted 0)
			// stays white.
			backdrop = 255 - backdrop;
			if (backdrop == 0)
			{
				return 255;
			}
			else if (backdrop >= source)
			{
				// This branch also catches source == 0 with a non-white backdrop, so the divisor
				// below is never zero.
				return 0;
			}
			else
			{
				// Mirror of the dodge formula: 255 - round(invBackdrop * 255 / source).
				return 255 - (((backdrop * 510) + source) / (source << 1));
			}
		}

		/// <summary>
		/// Darkens or lightens backdrop color value depending on source color value (soft light).
		/// </summary>
		/// <param name="backdrop">Backdrop color value.</param>
		/// <param name="source">Source color value.</param>
		/// <returns>Blended color value.</returns>
		internal static int SplitDomain(int backdrop, int source)
		{
			if (source < 128)
			{
				// Darkening branch: B - (1 - 2S) * B * (1 - B), built from two rounded /255
				// multiplies.
				return backdrop - ConnectStub(ConnectStub((255 - (source << 1)), backdrop), 255 - backdrop);
			}
			else
			{
				int adjusted;
				if (backdrop < 64)
				{
					// A polynomial stands in for sqrt at low backdrops. (16B - 12) * B + 4, times
					// B, scaled by /255 steps, tracks the soft-light D(B) curve where integer sqrt
					// is coarse.
					adjusted = ConnectStub(ConnectStub((backdrop << 4) - (12 * 255), backdrop) + (4 * 255), backdrop);
				}
				else
				{
					// sqrt(255 * B) is sqrt(B/255) scaled to 0..255, e.g. B = 64 gives sqrt(16320)
					// = 127.
					adjusted = (int)Math.Sqrt(255 * backdrop);
				}

				// Lightening branch: B + (2S - 1) * (D(B) - B). The second argument can be
				// negative, and ConnectStub then rounds toward the >> 8 floor.
				return backdrop + ConnectStub((source << 1) - 255, adjusted - backdrop);
			}
		}

		/// <summary>
		/// Calculates color with the hue and saturation of the second color and the luminosity of the first color.
		/// </summary>
		/// <param name="red">First color red value.</param>
		/// <param name="green">First color green value.</param>
		/// <param name="blue">First color blue value.</param>
		/// <param name="otherRed">Second color red value.</param>
		/// <param name="otherGreen">Second color green value.</param>
		/// <param name="otherBlue">Second color blue value.</param>
		/// <param name="resultRed">Resulting red value.</param>
		/// <param name="resultGreen">Resulting green value.</param>
		/// <param name="resultBlue">Resulting blue value.</param>
		internal static void ToggleStore(int red, int green, int blue, int otherRed, int otherGreen, int otherBlue, out int resultRed, out int resultGreen, out int resultBlue)
		{
			// The arguments are swapped on purpose: the other colour supplies hue and saturation,
			// and this colour supplies the luminance target.
			NavigateTextFile(otherRed, otherGreen, otherBlue, red, green, blue, out resultRed, out resultGreen, out resultBlue);
		}

        /// <summary>
        /// Calculates color with the hue of the second color and the saturation and luminosity of the first color.
        /// </summary>
        /// <param name="red">First color red value.</param>
        /// <param name="green">First color green value.</param>
        /// <param name="blue">First color blue value.</param>
        /// <param name="otherRed">Second color red value.</param>
        /// <param name="otherGreen">Second color green value.</param>
        /// <param name="otherBlue">Second color blue value.</param>
        /// <param name="resultRed">Resulting red value.</param>
        /// <param name="resultGreen">Resulting green value.</param>
        /// <param name="resultBlue">Resulting blue value.</param>
        internal static void TestDisk(int red, int green, int blue, int otherRed, int otherGreen, int otherBlue, out int resultRed, out int resultGreen, out int resultBlue)
        {
            int tempRed, tempGreen, tempBlue;
            // First sets the second colour to this colour's luminance. Then it takes this colour's
            // saturation, which gives the hue of the second colour only.
            NavigateTextFile(otherRed, otherGreen, otherBlue, red, green, blue, out tempRed, out tempGreen, out tempBlue);
            JoinFile(tempRed, tempGreen, tempBlue, red, green, blue, out resultRed, out resultGreen, out resultBlue);
        }

		/// <summary>
		/// Calculates color with the hue and saturation of the specified color and the luminance of the luminance source color.
		/// </summary>
		/// <param name="red">Color red value.</param>
		/// <param name="green">Color green value.</param>
		/// <param name="blue">Color blue value.</param>
		/// <param name="lumRed">Luminance source red value.</param>
		/// <param name="lumGreen">Luminance source green value.</param>
		/// <param name="lumBlue">Luminance source blue value.</param>
		/// <param name="resultRed">Resulting red value.</param>
		/// <param name="resultGreen">Resulting green value.</param>
		/// <param name="resultBlue">Resulting blue value.</param>
		internal static void NavigateTextFile(int red, int green, int blue, int lumRed, int lumGreen, int lumBlue, out int resultRed, out int resultGreen, out int resultBlue)
		{
			// luminance difference between the luminance source and the color
			int lum = (((lumRed - red) * 77) + ((lumGreen - green) * 151) + (lumBlue - blue) * 28 + 128) >> 8;
			// Shifting all three channels by the same amount changes luminance without changing
			// hue or chroma. Channels can leave [0..255] and are pulled back below.
			int newRed = red + lum;
			int newGreen = green + lum;
			int newBlue = blue + lum;

			int l, n, x;

			// Bit 0x100 is set for any value in 256..511 and for negative values in two's
			// complement, so this one test detects out-of-range channels. It misses 512 and above,
			// which byte inputs cannot reach.
			if (((newRed | newGreen | newBlue) & 0x100) != 0)
			{
				l = ((lumRed * 77) + (lumGreen * 151) + (lumBlue * 28) + 128) >> 8;
				if (lum > 0)
				{
					n = Math.Max(newRed, Math.Max(newGreen, newBlue));
					// 16.16 scale that shrinks the channel spread around luminance l so the
					// largest channel lands exactly on 255. n > l here because some channel
					// overflowed upward.
					x = ((255 - l) << 16) / (n - l);
				}
				else
				{
					n = Math.Min(newRed, Math.Min(newGreen, newBlue));
					// 16.16 scale that pulls the smallest channel up to 0 while keeping luminance
					// l. n < l because some channel went negative.
					x = (l << 16) / (l - n);
				}

				// 0x8000 rounds the 16.16 product to nearest before the shift.
				newRed = l + (((newRed - l) * x + 0x8000) >> 16);
				newGreen = l + (((newGreen - l) * x + 0x8000) >> 16);
				newBlue = l + (((newBlue - l) * x + 0x8000) >> 16);
			}

			resultRed = newRed;
			resultGreen = newGreen;
			resultBlue = newBlue;
		}

        /// <summary>
        /// Calculates color with the hue and luminance of the specified color and the saturation of the saturation source color.
        /// </summary>
        /// <param name="red">Color red value.</param>
        /// <param name="green">Color green value.</param>
        /// <param name="blue">Color blue value.</param>
        /// <param name="satRed">Saturation source red value.</param>
        /// <param name="satGreen">Saturation source green value.</param>
        /// <param name="satBlue">Saturation source blue value.</param>
        /// <param name="resultRed">Resulting red value.</param>
        /// <param name="resultGreen">Resulting green value.</param>
        /// <param name="resultBlue">Resulting blue value.</param>
        internal static void JoinFile(int red, int green, int blue, int satRed, int satGreen, int satBlue, out int resultRed, out int resultGreen, out int resultBlue)
        {
            int min = Math.Min(red, Math.Min(green, blue));
            int max = Math.Max(red, Math.Max(green, blue));

            // don't change gray
            if (min == max)
            {
                // A gray input has no hue to saturate, so it is returned unchanged. min == max
                // also guards the division by max - min below.
                resultRed = green;
                resultGreen = green;
                resultBlue = green;
                return;
            }
            int satMin = Math.Min(satRed, Math.Min(satGreen, satBlue));
            int satMax = Math.Max(satRed, Math.Max(satGreen, satBlue));

            // 16.16 ratio of the target chroma to the current chroma, e.g. target 128 and current
            // 64 give 0x20000 (2.0).
            int x = ((satMax - satMin) << 16) / (max - min);
            // The integer weights 77, 151 and 28 add to 256, so this is the luminance in 0..255
            // with rounding.
            int lmx = (red * 77 + green * 151 + blue * 28 + 128) >> 8;
            int r = lmx + (((red - lmx) * x + 0x8000) >> 16);
            int g = lmx + (((green - lmx) * x + 0x8000) >> 16);
            int b = lmx + (((blue - lmx) * x + 0x8000) >> 16);

            // Same out-of-range test as in NavigateTextFile: bit 0x100 flags negative values and
            // values of 256..511.
            if (((r | g | b) & 0x100) != 0)
            {
                int dmin = Math.Min(r, Math.Min(g, b));
                int dmax = Math.Max(r, Math.Max(g, b));

                int pos, neg;
                if (dmin < 0)
                {
                    pos = ((lmx << 16)) / (lmx - dmin);
                }
                else
                {
                    // 0x10000 is 1.0 in 16.16, meaning no scaling is needed on that side.
                    pos = 0x10000;
                }

                if (dmax > 255)
                {
                    neg = ((255 - lmx) << 16) / (dmax - lmx);
                }
                else
                {
                    neg = 0x10000;
                }

                // The smaller factor fixes both sides at once, keeping luminance and hue while
                // clipping chroma into [0..255].
                x = Math.Min(pos, neg);
                r = lmx + (((r - lmx) * x + 0x8000) >> 16);
                g = lmx + (((g - lmx) * x + 0x8000) >> 16);
                b = lmx + (((b - lmx) * x + 0x8000) >> 16);
            }

            resultRed = r;
            resultGreen = g;
            resultBlue = b;
        }
	}
}
