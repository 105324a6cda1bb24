/*
 * Integer blend arithmetic on 0–255 channels, using factors where 256 means 1. The single-channel
 * modes build on BatchBuildQueue, which computes x·y/255, and ChangeDomain, which screens. The RGB
 * modes go through ChangeStore, which moves a color to another color's luminosity, and
 * ViewDatabase, which gives it another color's channel spread. Both pull any out-of-range result
 * back toward the luminosity.
 */
using System;

namespace MivaFen.Render.Xamarin.Android;
internal class ToolbarInvoker
{
	public ToolbarInvoker()
	{
	}

	internal static int ResolveTemplate(int value)
	{
		// Stretches 0–255 to 0–256 so that 255 becomes a full factor: 255 gives 256, 127 stays
		// 127, and 128 gives 129.
		return value + (value >> 7);
	}

	internal static int SelectIcon(int value, int factor)
	{
		return (value * factor) >> 8;
	}

	internal static int SplitAction(int value1, int factor1, int value2, int factor2)
	{
		return SelectIcon(value1, factor1) + SelectIcon(value2, factor2);
	}

	internal static int CleanImage(int color1, int factor1, int color2, int factor2)
	{
		// Works on each byte of the packed colors in turn. Each channel sum is cast to byte, so a
		// sum above 255 wraps around.
		byte byte3 = (byte)(((((color1 >> 24) & 0xFF) * factor1) >> 8) + ((((color2 >> 24) & 0xFF) * factor2) >> 8));
		byte byte2 = (byte)(((((color1 >> 16) & 0xFF) * factor1) >> 8) + ((((color2 >> 16) & 0xFF) * factor2) >> 8));
		byte byte1 = (byte)(((((color1 >> 8) & 0xFF) * factor1) >> 8) + ((((color2 >> 8) & 0xFF) * factor2) >> 8));
		byte byte0 = (byte)((((color1 & 0xFF) * factor1) >> 8) + (((color2 & 0xFF) * factor2) >> 8));
		return (byte3 << 24) + (byte2 << 16) + (byte1 << 8) + byte0;
	}

	internal static int ConnectToolbar(int color1, int factor1, int color2, int factor2)
	{
		byte byte3 = (byte)(((((color1 >> 24) & 0xFF) * factor1) >> 8) + ((((color2 >> 24) & 0xFF) * factor2) >> 8));
		byte byte2 = (byte)(((((color1 >> 16) & 0xFF) * factor1) >> 8) + ((((color2 >> 16) & 0xFF) * factor2) >> 8));
		byte byte1 = (byte)(((((color1 >> 8) & 0xFF) * factor1) >> 8) + ((((color2 >> 8) & 0xFF) * factor2) >> 8));
		byte byte0 = (byte)((((color1 & 0xFF) * factor1) >> 8) + (((color2 & 0xFF) * factor2) >> 8));
		return (byte3 << 24) + (byte2 << 16) + (byte1 << 8) + byte0;
	}

	internal static int TestProcess(int source, int backdrop, int alpha)
	{
		// Moves backdrop toward source by alpha/256: source 200, backdrop 100 and alpha 128 give
		// (12800 + 25600) >> 8 = 150.
		return ((source - backdrop) * alpha + (backdrop << 8)) >> 8;
	}

	internal static int BatchBuildQueue(int x, int y)
	{
		// Divides the product by 255 with rounding, using only shifts: 255·255 gives 255 and
		// 128·128 gives 64.
		int product = x * y + 128;
		return (product + (product >> 8)) >> 8;
	}

	internal static int ChangeDomain(int x, int y)
	{
		// Computes x + y − x·y/255, so 128 and 128 give 256 − 64 = 192.
		return x + y - BatchBuildQueue(x, y);
	}

	/// <summary>
	/// Source of 127 or less multiplies by twice the source; above that it screens with twice the
	/// source minus 255.
	/// </summary>
	internal static int DisposeConnection(int backdrop, int source)
	{
		// Backdrop 100 with source 200: doubled is 400, so the result is ChangeDomain(100, 145) =
		// 245 − 57 = 188.
		int doubled = source << 1;
		if (source <= 127)
		{
			return BatchBuildQueue(backdrop, doubled);
		}
		return ChangeDomain(backdrop, doubled - 255);
	}

	internal static int OpenMethod(int backdrop, int source)
	{
		source = 255 - source;
		if (backdrop == 0)
		{
			return 0;
		}
		// For backdrops in 0–255, the division below only runs when the inverted source exceeds
		// backdrop, so its divisor is positive.
		if (backdrop >= source)
		{
			return 255;
		}
		// Rounds 255·backdrop/source: backdrop 100 with source 55 inverts the source to 200, and
		// (51000 + 200) / 400 = 128.
		return (510 * backdrop + source) / (source << 1);
	}

	internal static int IncreaseDevice(int backdrop, int source)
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
		// Backdrop 155 with source 200: the inverted backdrop is 100, (51000 + 200) / 400 = 128,
		// and the result is 127. A backdrop of 255 returns 255 before any division.
		return 255 - ((510 * backdrop + source) / (source << 1));
	}

	internal static int InsertSolution(int backdrop, int source)
	{
		// Below source 128, the backdrop is darkened by (255 − 2s)·b·(255 − b)/255², computed as
		// two scaled products.
		if (source < 128)
		{
			return backdrop - BatchBuildQueue(BatchBuildQueue(255 - (source << 1), backdrop), 255 - backdrop);
		}
		int d;
		if (backdrop < 64)
		{
			d = BatchBuildQueue(BatchBuildQueue((backdrop << 4) - 3060, backdrop) + 1020, backdrop);
		}
		else
		{
			d = (int)Math.Sqrt(255.0 * backdrop);
		}
		// Moves backdrop toward d by (2s − 255)/255. Backdrop 64 with source 255 gives d = 127
		// from the square root, so the result is 64 + 63 = 127.
		return backdrop + BatchBuildQueue((source << 1) - 255, d - backdrop);
	}

	internal static void DisposeResource(int red1, int green1, int blue1, int red2, int green2, int blue2, out int resultRed, out int resultGreen, out int resultBlue)
	{
		// Swaps the colors so the result keeps color2's channels shifted to color1's luminosity.
		ChangeStore(red2, green2, blue2, red1, green1, blue1, out resultRed, out resultGreen, out resultBlue);
	}

	internal static void UnregisterDockingPane(int red1, int green1, int blue1, int red2, int green2, int blue2, out int resultRed, out int resultGreen, out int resultBlue)
	{
		// color2 first takes color1's luminosity. ViewDatabase then rescales the spread around
		// that luminosity to match color1's max − min.
		ChangeStore(red2, green2, blue2, red1, green1, blue1, out var lumRed, out var lumGreen, out var lumBlue);
		ViewDatabase(lumRed, lumGreen, lumBlue, red1, green1, blue1, out resultRed, out resultGreen, out resultBlue);
	}

	internal static void ChangeStore(int red, int green, int blue, int lumRed, int lumGreen, int lumBlue, out int resultRed, out int resultGreen, out int resultBlue)
	{
		// The weights 77, 151 and 28 sum to 256, so >> 8 divides by their total and + 128 rounds.
		// delta is the luminosity gap, and it is added to every channel.
		int delta = ((lumRed - red) * 77 + (lumGreen - green) * 151 + (lumBlue - blue) * 28 + 128) >> 8;
		int newRed = red + delta;
		int newGreen = green + delta;
		int newBlue = blue + delta;
		// Bit 0x100 is set for 256–511 and, in two's complement, for −256 to −1, so this catches
		// any channel that delta pushed out of 0–255.
		if (((newRed | newGreen | newBlue) & 0x100) != 0)
		{
			int luminosity = (lumRed * 77 + lumGreen * 151 + lumBlue * 28 + 128) >> 8;
			int scale;
			if (delta > 0)
			{
				int max = Math.Max(newRed, Math.Max(newGreen, newBlue));
				// 16.16 fixed-point ratio that brings the largest channel to 255 while the
				// luminosity stays fixed. For example, (250,100,100) aimed at white gets
				// luminosity 255 and scale 0, so every channel becomes 255.
				scale = ((255 - luminosity) << 16) / (max - luminosity);
			}
			else
			{
				int min = Math.Min(newRed, Math.Min(newGreen, newBlue));
				scale = (luminosity << 16) / (luminosity - min);
			}
			newRed = luminosity + (((newRed - luminosity) * scale + 32768) >> 16);
			newGreen = luminosity + (((newGreen - luminosity) * scale + 32768) >> 16);
			newBlue = luminosity + (((newBlue - luminosity) * scale + 32768) >> 16);
		}
		resultRed = newRed;
		resultGreen = newGreen;
		resultBlue = newBlue;
	}

	internal static void ViewDatabase(int red, int green, int blue, int satRed, int satGreen, int satBlue, out int resultRed, out int resultGreen, out int resultBlue)
	{
		int min = Math.Min(red, Math.Min(green, blue));
		int max = Math.Max(red, Math.Max(green, blue));
		// A grey input has no spread to scale, and since all three channels are equal, returning
		// green returns that grey.
		if (min == max)
		{
			resultRed = green;
			resultGreen = green;
			resultBlue = green;
			return;
		}
		int satMin = Math.Min(satRed, Math.Min(satGreen, satBlue));
		int scale = ((Math.Max(satRed, Math.Max(satGreen, satBlue)) - satMin) << 16) / (max - min);
		int luminosity = (red * 77 + green * 151 + blue * 28 + 128) >> 8;
		int newRed = luminosity + (((red - luminosity) * scale + 32768) >> 16);
		int newGreen = luminosity + (((green - luminosity) * scale + 32768) >> 16);
		int newBlue = luminosity + (((blue - luminosity) * scale + 32768) >> 16);
		if (((newRed | newGreen | newBlue) & 0x100) != 0)
		{
			int lowest = Math.Min(newRed, Math.Min(newGreen, newBlue));
			int highest = Math.Max(newRed, Math.Max(newGreen, newBlue));
			int lowScale;
			if (lowest < 0)
			{
				lowScale = (luminosity << 16) / (luminosity - lowest);
			}
			else
			{
				lowScale = 65536;
			}
			int highScale;
			if (highest > 255)
			{
				highScale = ((255 - luminosity) << 16) / (highest - luminosity);
			}
			else
			{
				highScale = 65536;
			}
			// The smaller ratio fixes both a channel below 0 and a channel above 255 in one
			// rescale.
			scale = Math.Min(lowScale, highScale);
			newRed = luminosity + (((newRed - luminosity) * scale + 32768) >> 16);
			newGreen = luminosity + (((newGreen - luminosity) * scale + 32768) >> 16);
			newBlue = luminosity + (((newBlue - luminosity) * scale + 32768) >> 16);
		}
		resultRed = newRed;
		resultGreen = newGreen;
		resultBlue = newBlue;
	}
}
