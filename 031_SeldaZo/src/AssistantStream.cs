/*
 * Integer blend arithmetic on 0..255 channel values and packed ARGB ints. It covers scaling by
 * factors in 256ths, interpolation, a rounded divide-by-255 product, separable backdrop/source
 * blend curves, and luminosity and saturation transfers between RGB triples. The separable
 * functions use SortOutline as their multiply, and the two composite entry points chain
 * DetachProcess and FindPlugin. Luminosity weights are 77, 151 and 28, which sum to 256; rescaling
 * uses 16.16 fixed point with 32768 added for rounding.
 */
using System;
namespace SeldaZo
{
	internal class AssistantStream
	{
		/// <summary>
		/// Maps 0..255 onto 0..256 so a full value scales exactly: 255 gives 256, 128 gives 129,
		/// and 127 stays 127.
		/// </summary>
		internal static int UpdateTextFile(int value)
		{
			return value + (value >> 7);
		}

		internal static int ListVector(int value, int factor)
		{
			// Scales value by factor/256, truncating.
			return value * factor >> 8;
		}

		internal static int RebuildOptions(int value1, int factor1, int value2, int factor2)
		{
			return (value1 * factor1 >> 8) + (value2 * factor2 >> 8);
		}

		/// <summary>
		/// Mixes each of the four 8-bit fields of two ARGB ints by its own factor in 256ths. Each
		/// channel sum is cut to a byte, so factors totalling more than 256 can wrap.
		/// </summary>
		internal static int AddOutline(int color1, int factor1, int color2, int factor2)
		{
			byte alpha = (byte)(((color1 >> 24 & 0xFF) * factor1 >> 8) + ((color2 >> 24 & 0xFF) * factor2 >> 8));
			byte red = (byte)(((color1 >> 16 & 0xFF) * factor1 >> 8) + ((color2 >> 16 & 0xFF) * factor2 >> 8));
			byte green = (byte)(((color1 >> 8 & 0xFF) * factor1 >> 8) + ((color2 >> 8 & 0xFF) * factor2 >> 8));
			byte blue = (byte)(((color1 & 0xFF) * factor1 >> 8) + ((color2 & 0xFF) * factor2 >> 8));
			return (alpha << 24) + (red << 16) + (green << 8) + blue;
		}

		/// <summary>
		/// Same per-channel mix as AddOutline.
		/// </summary>
		internal static int CheckTeltanex(int color1, int factor1, int color2, int factor2)
		{
			byte alpha = (byte)(((color1 >> 24 & 0xFF) * factor1 >> 8) + ((color2 >> 24 & 0xFF) * factor2 >> 8));
			byte red = (byte)(((color1 >> 16 & 0xFF) * factor1 >> 8) + ((color2 >> 16 & 0xFF) * factor2 >> 8));
			byte green = (byte)(((color1 >> 8 & 0xFF) * factor1 >> 8) + ((color2 >> 8 & 0xFF) * factor2 >> 8));
			byte blue = (byte)(((color1 & 0xFF) * factor1 >> 8) + ((color2 & 0xFF) * factor2 >> 8));
			return (alpha << 24) + (red << 16) + (green << 8) + blue;
		}

		internal static int DeleteClient(int target, int origin, int factor)
		{
			// Moves from origin toward target by factor/256: target 200, origin 100 and factor 128
			// give (100*128 + 25600) >> 8 = 150.
			return (target - origin) * factor + (origin << 8) >> 8;
		}

		internal static int SortOutline(int value1, int value2)
		{
			// Rounded a*b/255 without a division. For 255 and 255 the product is 65153, 65153 >> 8
			// is 254, and (65153 + 254) >> 8 is 255; 128 and 128 give 64.
			int product = value1 * value2 + 128;
			return product + (product >> 8) >> 8;
		}

		internal static int PrintDevice(int backdrop, int source)
		{
			// Screen curve a + b - a*b/255, which is never below either input.
			return backdrop + source - SortOutline(backdrop, source);
		}

		internal static int UnregisterToolbar(int backdrop, int source)
		{
			// Below the midpoint the doubled source is multiplied in; above it, the doubled source
			// minus 255 is screened. So 127 multiplies by 254 and 128 screens with 1.
			int doubledSource = source << 1;
			if (source <= 127)
			{
				return SortOutline(backdrop, doubledSource);
			}
			return PrintDevice(backdrop, doubledSource - 255);
		}

		internal static int UncheckDeployment(int backdrop, int source)
		{
			// Divides the backdrop by the inverted source, rounding by adding half the divisor.
			// Backdrop 0 stays 0, and the 255 cap also covers an inverted source of 0, so no
			// division by zero occurs. Backdrop 50 with source 155 gives (25500 + 100) / 200 =
			// 128.
			source = 255 - source;
			if (backdrop == 0)
			{
				return 0;
			}
			if (backdrop >= source)
			{
				return 255;
			}
			return (510 * backdrop + source) / (source << 1);
		}

		internal static int PublishFunction(int backdrop, int source)
		{
			// Mirror of UncheckDeployment: a backdrop of 255 stays 255, and a source no larger
			// than the inverted backdrop, including 0, gives 0 before any division.
			backdrop = 255 - backdrop;
			if (backdrop == 0)
			{
				return 255;
			}
			if (backdrop >= source)
			{
				return 0;
			}
			return 255 - (510 * backdrop + source) / (source << 1);
		}

		internal static int DetachVector(int backdrop, int source)
		{
			int root;
			if (source < 128)
			{
				// Darkening branch: backdrop minus (255 - 2*source) * backdrop * (255 - backdrop),
				// with each product scaled by SortOutline.
				return backdrop - SortOutline(SortOutline(255 - (source << 1), backdrop), 255 - backdrop);
			}
			// The lightening target is the square root of backdrop/255 on the 0..255 scale from 64
			// up; below that it is the polynomial ((16b - 12)b + 4)b written in 255ths. The result
			// moves toward it by 2*source - 255.
			root = ((backdrop >= 64) ? ((int)Math.Sqrt(255.0 * backdrop)) : SortOutline(SortOutline((backdrop << 4) - 12 * 255, backdrop) + 4 * 255, backdrop));
			return backdrop + SortOutline((source << 1) - 255, root - backdrop);
		}

		internal static void DisableAddin(int sourceRed, int sourceGreen, int sourceBlue, int backdropRed, int backdropGreen, int backdropBlue, out int red, out int green, out int blue)
		{
			// Gives the backdrop color the source's luminosity.
			DetachProcess(backdropRed, backdropGreen, backdropBlue, sourceRed, sourceGreen, sourceBlue, out red, out green, out blue);
		}

		internal static void FormatDialog(int sourceRed, int sourceGreen, int sourceBlue, int backdropRed, int backdropGreen, int backdropBlue, out int red, out int green, out int blue)
		{
			// Takes the backdrop with the source luminosity, then gives it the source's spread
			// between its largest and smallest channel.
			DetachProcess(backdropRed, backdropGreen, backdropBlue, sourceRed, sourceGreen, sourceBlue, out var lumRed, out var lumGreen, out var lumBlue);
			FindPlugin(lumRed, lumGreen, lumBlue, sourceRed, sourceGreen, sourceBlue, out red, out green, out blue);
		}

		internal static void DetachProcess(int red, int green, int blue, int lumRed, int lumGreen, int lumBlue, out int resultRed, out int resultGreen, out int resultBlue)
		{
			// Luminosity difference between the target lum* color and the input color, added
			// equally to all three channels.
			int delta = ((lumRed - red) * 77 + (lumGreen - green) * 151 + (lumBlue - blue) * 28 + 128) >> 8;
			int newRed = red + delta;
			int newGreen = green + delta;
			int newBlue = blue + delta;
			int scale;
			// For inputs in 0..255, any channel pushed to -255..-1 or 256..510 has bit 8 set, so
			// this test finds out-of-range results.
			if (((newRed | newGreen | newBlue) & 0x100) != 0)
			{
				int luminosity = lumRed * 77 + lumGreen * 151 + lumBlue * 28 + 128 >> 8;
				// Compresses the channels toward the target luminosity in 16.16 fixed point. It
				// works from the smallest channel when the shift was down and the largest when it
				// was up, so that channel lands on 0 or 255.
				scale = ((delta <= 0) ? (luminosity << 16) / (luminosity - Math.Min(newRed, Math.Min(newGreen, newBlue))) : ((255 - luminosity << 16) / (Math.Max(newRed, Math.Max(newGreen, newBlue)) - luminosity)));
				newRed = luminosity + ((newRed - luminosity) * scale + 32768 >> 16);
				newGreen = luminosity + ((newGreen - luminosity) * scale + 32768 >> 16);
				newBlue = luminosity + ((newBlue - luminosity) * scale + 32768 >> 16);
			}
			resultRed = newRed;
			resultGreen = newGreen;
			resultBlue = newBlue;
		}

		internal static void FindPlugin(int red, int green, int blue, int satRed, int satGreen, int satBlue, out int resultRed, out int resultGreen, out int resultBlue)
		{
			int min = Math.Min(red, Math.Min(green, blue));
			int max = Math.Max(red, Math.Max(green, blue));
			// All channels are equal, so there is no spread to rescale and the input gray is
			// returned.
			if (min == max)
			{
				resultRed = green;
				resultGreen = green;
				resultBlue = green;
				return;
			}
			int satMin = Math.Min(satRed, Math.Min(satGreen, satBlue));
			int luminosity;
			// Ratio, in 16.16, of the sat color's channel range to this color's range, applied
			// around this color's own luminosity.
			int scale = (Math.Max(satRed, Math.Max(satGreen, satBlue)) - satMin << 16) / (max - min);
			luminosity = red * 77 + green * 151 + blue * 28 + 128 >> 8;
			int newRed = luminosity + ((red - luminosity) * scale + 32768 >> 16);
			int newGreen = luminosity + ((green - luminosity) * scale + 32768 >> 16);
			int newBlue = luminosity + ((blue - luminosity) * scale + 32768 >> 16);
			if (((newRed | newGreen | newBlue) & 0x100) != 0)
			{
				int newMin = Math.Min(newRed, Math.Min(newGreen, newBlue));
				int newMax = Math.Max(newRed, Math.Max(newGreen, newBlue));
				// If a channel leaves 0..255, the smaller of the two scales that bring the low or
				// high end back into range is used, keeping luminosity.
				int lowScale = ((newMin >= 0) ? 65536 : ((luminosity << 16) / (luminosity - newMin)));
				int highScale = ((newMax <= 255) ? 65536 : ((255 - luminosity << 16) / (newMax - luminosity)));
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
