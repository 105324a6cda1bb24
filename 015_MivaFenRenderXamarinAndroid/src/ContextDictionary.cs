/*
 * Integer 8-bit colour arithmetic for blending. Per-channel modes take a backdrop and a source in
 * 0..255, and RGB helpers move luminance and channel range from one colour to another. Factors on
 * a 0..256 scale multiply with a shift by 8, while UpdateDomain gives a rounded product over 255
 * that the screen and soft-light helpers build on. SortPane and CheckDisk chain AddAssembly and
 * CopyActivity, which pull out-of-range results back toward luminance. No member keeps any state.
 */
namespace MivaFen.Render.Xamarin.Android;
using System;

internal class ContextDictionary
{
    public ContextDictionary() { }

	/// <summary>
	/// Stretches a 0..255 alpha onto the 0..256 factor scale used by the &gt;&gt; 8 helpers: 255
	/// becomes 256, so full alpha keeps a value unchanged, 127 stays 127 and 128 becomes 129.
	/// </summary>
	internal static int CheckMenu(int alpha)
	{
		return alpha + (alpha >> 7);
	}

	internal static int IncreaseToolbox(int value, int factor)
	{
		return (value * factor) >> 8;
	}

	internal static int ListActivity(int first, int firstFactor, int second, int secondFactor)
	{
		return ((first * firstFactor) >> 8) + ((second * secondFactor) >> 8);
	}

	internal static int ResolvePage(int firstColor, int firstFactor, int secondColor, int secondFactor)
	{
		// Each byte of the packed ARGB values is scaled by its factor and the two results are
		// added. The masks keep only the low byte of each sum, so the factors must hold every
		// channel sum within 0..255.
		int channelA = ((firstColor >> 24 & 255) * firstFactor >> 8) + ((secondColor >> 24 & 255) * secondFactor >> 8);
		int channelB = ((firstColor >> 16 & 255) * firstFactor >> 8) + ((secondColor >> 16 & 255) * secondFactor >> 8);
		int channelC = ((firstColor >> 8 & 255) * firstFactor >> 8) + ((secondColor >> 8 & 255) * secondFactor >> 8);
		int channelD = ((firstColor & 255) * firstFactor >> 8) + ((secondColor & 255) * secondFactor >> 8);
		return (channelA << 24 & -16777216) + (channelB << 16 & 16711680) + (channelC << 8 & 65280) + (channelD & 255);
	}

	internal static int InsertDomain(int firstColor, int firstFactor, int secondColor, int secondFactor)
	{
		// Computes exactly what ResolvePage computes.
		int channelA = ((firstColor >> 24 & 255) * firstFactor >> 8) + ((secondColor >> 24 & 255) * secondFactor >> 8);
		int channelB = ((firstColor >> 16 & 255) * firstFactor >> 8) + ((secondColor >> 16 & 255) * secondFactor >> 8);
		int channelC = ((firstColor >> 8 & 255) * firstFactor >> 8) + ((secondColor >> 8 & 255) * secondFactor >> 8);
		int channelD = ((firstColor & 255) * firstFactor >> 8) + ((secondColor & 255) * secondFactor >> 8);
		return (channelA << 24 & -16777216) + (channelB << 16 & 16711680) + (channelC << 8 & 65280) + (channelD & 255);
	}

	internal static int AttachCondition(int source, int backdrop, int alpha)
	{
		// Interpolates with alpha on 0..256, where 0 gives backdrop and 256 gives source. Source
		// 200, backdrop 100 and alpha 128 give (12800 + 25600) >> 8 = 150.
		return ((source - backdrop) * alpha + (backdrop << 8)) >> 8;
	}

	internal static int UpdateDomain(int first, int second)
	{
		// Approximates first * second / 255 with rounding. Adding 128 and folding in product >> 8
		// make 255 * 255 give 255 and 128 * 255 give 128.
		int product = first * second + 128;
		product += product >> 8;
		return product >> 8;
	}

	internal static int PrintComponent(int first, int second)
	{
		// Screen is a + b - ab/255, so 0 leaves the other operand and 255 gives 255.
		return first + second - UpdateDomain(first, second);
	}

	/// <summary>
	/// Hard light: multiply with twice the source below 128, otherwise screen with twice the
	/// source less 255. The source decides the branch.
	/// </summary>
	internal static int RebuildAddin(int backdrop, int source)
	{
		int doubledSource = source << 1;
		// Source 127 doubles to 254 and still multiplies; from source 128 the screen operand
		// starts at 1.
		return (((source <= 127) ? UpdateDomain(backdrop, doubledSource) : PrintComponent(backdrop, doubledSource - 255)));
	}

	internal static int ReduceActivator(int backdrop, int source)
	{
		// The zero-backdrop test comes first and the >= test catches an inverted source of 0, so
		// the division only runs with a nonzero divisor.
		source = 255 - source;

		if (backdrop == 0)
		{
			return 0;
		}
		else if (backdrop >= source)
		{
			return 255;
		}
		else
		{
			// Backdrop 50 and source 155 (inverted to 100) give (25500 + 100) / 200 = 128, which
			// is 127.5 rounded.
			return (510 * backdrop + source) / (source << 1);// Round.
		}
	}

	internal static int ViewPartition(int backdrop, int source)
	{
		// An inverted backdrop of 0 gives 255, and an inverted backdrop not below source,
		// including source 0, gives 0, so the division never sees zero.
		backdrop = 255 - backdrop;

		if (backdrop == 0)
		{
			return 255;
		}
		else if (backdrop >= source)
		{
			return 0;
		}
		else
		{
			return 255 - (510 * backdrop + source) / (source << 1);// Round.
		}
	}

	internal static int RegisterOptions(int backdrop, int source)
	{
		// Below 128 the backdrop is lowered by (255 - 2 * source) * backdrop * (255 - backdrop) on
		// the 255 scale.
		if (source < 128)
		{
			return backdrop - UpdateDomain(UpdateDomain(255 - (source << 1), backdrop), 255 - backdrop);
		}
		else
		{
			int adjusted;

			// 64 is a quarter of 0..255. Below it, the cubic ((16b - 12) b + 4) b in 255 units
			// replaces the square root used above, where Math.Sqrt(255 * backdrop) is sqrt(b)
			// rescaled to 0..255.
			if (backdrop < 64)
			{
				int intermediate = UpdateDomain((backdrop << 4) - 12 * 255, backdrop) + 4 * 255;
				adjusted = UpdateDomain(intermediate, backdrop);
			}
			else
			{
				adjusted = (int)Math.Sqrt(255d * backdrop);
			}

			return backdrop + UpdateDomain((source << 1) - 255, adjusted - backdrop);
		}
	}

	internal static void CheckDisk(int red, int green, int blue, int otherRed, int otherGreen, int otherBlue, out int resultRed, out int resultGreen, out int resultBlue)
	{
		// The other colour is moved to the luminance of red, green and blue.
		AddAssembly(otherRed, otherGreen, otherBlue, red, green, blue, out resultRed, out resultGreen, out resultBlue);
	}

	internal static void SortPane(int red, int green, int blue, int otherRed, int otherGreen, int otherBlue, out int resultRed, out int resultGreen, out int resultBlue)
	{
		int tempRed, tempGreen, tempBlue;
		// The other colour first takes this colour's luminance, then CopyActivity gives it this
		// colour's channel range around its own lightness.
		AddAssembly(otherRed, otherGreen, otherBlue, red, green, blue, out tempRed, out tempGreen, out tempBlue);
		CopyActivity(tempRed, tempGreen, tempBlue, red, green, blue, out resultRed, out resultGreen, out resultBlue);
	}

	internal static void AddAssembly(int red, int green, int blue, int lumRed, int lumGreen, int lumBlue, out int resultRed, out int resultGreen, out int resultBlue)
	{

		// The weights 77, 151 and 28 sum to 256, so delta is the rounded luminance difference.
		// Grey 100 moved toward grey 200 gives delta 100, so each channel becomes 200.
		int delta = (((lumRed - red) * 77 + (lumGreen - green) * 151 + (lumBlue - blue) * 28 + 128) >> 8);

		int newRed = red + delta, newGreen = green + delta, newBlue = blue + delta;

		// Channels here lie in -255..510, where bit 256 is set exactly for negatives and values
		// above 255, so one test finds any channel out of range.
		if (((newRed | newGreen | newBlue) & 256) != 0)
		{
			int luminance = ((lumRed * 77) + (lumGreen * 151) + (lumBlue * 28) + 128 >> 8);

			int scale;

			// A positive delta can only pass 255 and a negative one only 0. A 16.16 scale toward
			// luminance then puts the extreme channel at 255 or 0.
			if (delta > 0)
			{
				int max = Math.Max(newRed, Math.Max(newGreen, newBlue));
				scale = (((255 - luminance) << 16) / (max - luminance));
			}
			else
			{
				int min = Math.Min(newRed, Math.Min(newGreen, newBlue));
				scale = ((luminance << 16) / (luminance - min));
			}

			newRed = luminance + (((newRed - luminance) * scale) + 32768 >> 16);
			newGreen = luminance + (((newGreen - luminance) * scale) + 32768 >> 16);
			newBlue = luminance + (((newBlue - luminance) * scale) + 32768 >> 16);
		}

		resultRed = newRed;
		resultGreen = newGreen;
		resultBlue = newBlue;
	}

	internal static void CopyActivity(int red, int green, int blue, int satRed, int satGreen, int satBlue, out int resultRed, out int resultGreen, out int resultBlue)
	{
		int colorMin = Math.Min(red, Math.Min(green, blue)), colorMax = Math.Max(red, Math.Max(green, blue));


		// A grey has no range to scale and would divide by zero, so it is returned as is.
		if (colorMin == colorMax)
		{
			resultRed = green;
			resultGreen = green;
			resultBlue = green;
			return;
		}

		int min2 = Math.Min(satRed, Math.Min(satGreen, satBlue));
		int max2 = Math.Max(satRed, Math.Max(satGreen, satBlue));

		// This 16.16 ratio of the target range to this colour's range spreads the channels around
		// lightness l.
		int scale2 = ((max2 - min2) << 16) / (colorMax - colorMin);

		int l;// Lightness.
		l = (red * 77 + green * 151 + blue * 28 + 128) >> 8;

		int newRed = l + ((red - l) * scale2 + 32768 >> 16);
		int newGreen = l + ((green - l) * scale2 + 32768 >> 16);
		int newBlue = l + ((blue - l) * scale2 + 32768 >> 16);

		// Either end may overflow here, so each bound gets its own scale, and the smaller one is
		// applied to all three channels.
		if (((newRed | newGreen | newBlue) & 256) != 0)
		{
			int min = Math.Min(newRed, Math.Min(newGreen, newBlue));
			int max = Math.Max(newRed, Math.Max(newGreen, newBlue));

			int scaleNeg;

			if (min < 0)
			{
				scaleNeg = ((l << 16) / (l - min));
			}
			else
			{
				scaleNeg = 65536;
			}

			int scalePos;

			if (max > 255)
			{
				scalePos = (((255 - l) << 16) / (max - l));
			}
			else
			{
				scalePos = 65536;
			}

			scale2 = Math.Min(scaleNeg, scalePos);

			newRed = l + ((newRed - l) * scale2 + 32768 >> 16);
			newGreen = l + ((newGreen - l) * scale2 + 32768 >> 16);
			newBlue = l + ((newBlue - l) * scale2 + 32768 >> 16);
		}

		resultRed = newRed;
		resultGreen = newGreen;
		resultBlue = newBlue;
	}
}
