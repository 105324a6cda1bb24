/*
 * Integer color arithmetic on 0..255 channels and packed ARGB ints, covering scaling, weighted
 * mixes, interpolation, multiply, screen and several blend functions. The luminance-based helpers
 * weight red, green and blue by 77, 151 and 28, which sum to 256. They rescale colors around that
 * luminance in 16.16 fixed point, adding 32768 for rounding. Higher blends are built by composing
 * PublishPartition and QuoteEmulator.
 */
namespace SeldaZo
{
	using System;

	internal class ReferenceSet
	{
		internal static int AllocatePlugin(int value)
		{
			// Widens a 0..255 value to 0..256 so that a later >>8 can reproduce it; 255 becomes
			// 256 and 128 becomes 129.
			return value + (value >> 7);
		}

		internal static int RegisterTemplate(int value, int scale)
		{
			return value * scale >> 8;
		}

		internal static int UnregisterPane(int first, int firstScale, int second, int secondScale)
		{
			return (first * firstScale >> 8) + (second * secondScale >> 8);
		}

		internal static int DisposeMemory(int first, int firstScale, int second, int secondScale)
		{
			// Each channel is cast to byte, so a sum above 255 wraps instead of saturating. For
			// example, 200 and 200 at scale 256 give 144.
			byte alpha = (byte)(((first >> 24 & 255) * firstScale >> 8) + ((second >> 24 & 255) * secondScale >> 8));
			byte red = (byte)(((first >> 16 & 255) * firstScale >> 8) + ((second >> 16 & 255) * secondScale >> 8));
			byte green = (byte)(((first >> 8 & 255) * firstScale >> 8) + ((second >> 8 & 255) * secondScale >> 8));
			byte blue = (byte)(((first & 255) * firstScale >> 8) + ((second & 255) * secondScale >> 8));
			return (int)alpha << 24 | (int)red << 16 | (int)green << 8 | (int)blue;
		}

		internal static int CloseDomain(int first, int firstScale, int second, int secondScale)
		{
			// Computes exactly the same per-channel mix as DisposeMemory.
			byte alpha = (byte)(((first >> 24 & 255) * firstScale >> 8) + ((second >> 24 & 255) * secondScale >> 8));
			byte red = (byte)(((first >> 16 & 255) * firstScale >> 8) + ((second >> 16 & 255) * secondScale >> 8));
			byte green = (byte)(((first >> 8 & 255) * firstScale >> 8) + ((second >> 8 & 255) * secondScale >> 8));
			byte blue = (byte)(((first & 255) * firstScale >> 8) + ((second & 255) * secondScale >> 8));
			return (int)alpha << 24 | (int)red << 16 | (int)green << 8 | (int)blue;
		}

		internal static int SelectDatabase(int source, int backdrop, int weight)
		{
			// Interpolates by weight/256. Source 200, backdrop 100 and weight 128 give
			// (100*128+25600)>>8 = 150.
			return (source - backdrop) * weight + (backdrop << 8) >> 8;
		}

		internal static int PublishPartition(int first, int second)
		{
			// Computes a rounded a*b/255 without dividing; 255*255 gives 255 and 128*128 gives 64.
			int product = first * second + 128;
			return product + (product >> 8) >> 8;
		}

		internal static int QuoteEmulator(int first, int second)
		{
			// Screen, a+b-a*b/255; 128 and 128 give 192.
			return first + second - ReferenceSet.PublishPartition(first, second);
		}

		/// <summary>
		/// Hard light: a source at or below 127 multiplies by twice the source, otherwise it
		/// screens with 2*source-255, which is passed to QuoteEmulator.
		/// </summary>
		internal static int ClearView(int backdrop, int source)
		{
			// For example, source 200 doubles to 400, so the backdrop is screened with 145.
			int doubled = source << 1;
			if (source <= 127)
			{
				return ReferenceSet.PublishPartition(backdrop, doubled);
			}
			return ReferenceSet.QuoteEmulator(backdrop, doubled - 255);
		}

		internal static int AddPackage(int backdrop, int source)
		{
			// A backdrop of 0 stays 0, and a backdrop at or above the inverted source saturates.
			// The division therefore runs only when the inverted source exceeds a nonzero
			// backdrop. Backdrop 100 and source 100 give (51000+155)/310 = 165.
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

		internal static int PublishTreeNode(int backdrop, int source)
		{
			// Mirrors the dodge on the inverted backdrop. A source of 0 with any backdrop below
			// 255 returns 0 before the division is reached.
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

		internal static int IncreaseFile(int backdrop, int source)
		{
			// Soft light: sources below 128 darken by B*(1-2S)*(1-B). Brighter sources move toward
			// root, which is a cubic of B below 64 and sqrt(255*B) from 64 up.
			if (source < 128)
			{
				return backdrop - ReferenceSet.PublishPartition(ReferenceSet.PublishPartition(255 - (source << 1), backdrop), 255 - backdrop);
			}
			int root;
			if (backdrop < 64)
			{
				root = ReferenceSet.PublishPartition(ReferenceSet.PublishPartition((backdrop << 4) - 3060, backdrop) + 1020, backdrop);
			}
			else
			{
				root = (int)Math.Sqrt((double)(255 * backdrop));
			}
			return backdrop + ReferenceSet.PublishPartition((source << 1) - 255, root - backdrop);
		}

		internal static void CloneView(int firstRed, int firstGreen, int firstBlue, int secondRed, int secondGreen, int secondBlue, out int red, out int green, out int blue)
		{
			// Returns the second color's channels shifted to the first color's luminance.
			ReferenceSet.UnregisterActivator(secondRed, secondGreen, secondBlue, firstRed, firstGreen, firstBlue, out red, out green, out blue);
		}

		internal static void UncheckPage(int firstRed, int firstGreen, int firstBlue, int secondRed, int secondGreen, int secondBlue, out int red, out int green, out int blue)
		{
			int lumRed;
			int lumGreen;
			int lumBlue;
			// First moves the second color to the first color's luminance. It then stretches that
			// result around its own luminance to the first color's channel range.
			ReferenceSet.UnregisterActivator(secondRed, secondGreen, secondBlue, firstRed, firstGreen, firstBlue, out lumRed, out lumGreen, out lumBlue);
			ReferenceSet.UnregisterMethod(lumRed, lumGreen, lumBlue, firstRed, firstGreen, firstBlue, out red, out green, out blue);
		}

		internal static void UnregisterActivator(int red, int green, int blue, int lumRed, int lumGreen, int lumBlue, out int resultRed, out int resultGreen, out int resultBlue)
		{
			int delta = ((lumRed - red) * 77 + (lumGreen - green) * 151 + (lumBlue - blue) * 28 + 128 >> 8);
			resultRed = red + delta;
			resultGreen = green + delta;
			resultBlue = blue + delta;
			// Bit 8 flags any channel outside 0..255 within -256..511, and it catches negatives
			// through two's complement.
			if (((resultRed | resultGreen | resultBlue) & 256) != 0)
			{
				int luminosity = lumRed * 77 + lumGreen * 151 + lumBlue * 28 + 128 >> 8;
				int scale;
				if (delta > 0)
				{
					int maximum = Math.Max(resultRed, Math.Max(resultGreen, resultBlue));
					// Only the side the shift pushed past is pulled back: the maximum is scaled
					// toward luminosity until it lands on 255.
					scale = (255 - luminosity << 16) / (maximum - luminosity);
				}
				else
				{
					int minimum = Math.Min(resultRed, Math.Min(resultGreen, resultBlue));
					scale = (luminosity << 16) / (luminosity - minimum);
				}
				resultRed = luminosity + ((resultRed - luminosity) * scale + 32768 >> 16);
				resultGreen = luminosity + ((resultGreen - luminosity) * scale + 32768 >> 16);
				resultBlue = luminosity + ((resultBlue - luminosity) * scale + 32768 >> 16);
			}
		}

		internal static void UnregisterMethod(int red, int green, int blue, int satRed, int satGreen, int satBlue, out int resultRed, out int resultGreen, out int resultBlue)
		{
			int minimum = Math.Min(red, Math.Min(green, blue));
			int maximum = Math.Max(red, Math.Max(green, blue));
			if (minimum == maximum)
			{
				// A gray input has no spread to scale, so it stays gray.
				resultRed = green;
				resultGreen = green;
				resultBlue = green;
				return;
			}
			int satMinimum = Math.Min(satRed, Math.Min(satGreen, satBlue));
			// This is the 16.16 ratio of the target spread to this color's spread. Spreads of 50
			// and 100 give 32768, which halves every offset from luminosity.
			int scale = (Math.Max(satRed, Math.Max(satGreen, satBlue)) - satMinimum << 16) / (maximum - minimum);
			int luminosity = red * 77 + green * 151 + blue * 28 + 128 >> 8;
			int newRed = luminosity + ((red - luminosity) * scale + 32768 >> 16);
			int newGreen = luminosity + ((green - luminosity) * scale + 32768 >> 16);
			int newBlue = luminosity + ((blue - luminosity) * scale + 32768 >> 16);
			if (((newRed | newGreen | newBlue) & 256) != 0)
			{
				int clipMinimum = Math.Min(newRed, Math.Min(newGreen, newBlue));
				int clipMaximum = Math.Max(newRed, Math.Max(newGreen, newBlue));
				int lowScale;
				if (clipMinimum < 0)
				{
					lowScale = (luminosity << 16) / (luminosity - clipMinimum);
				}
				else
				{
					lowScale = 65536;
				}
				int highScale;
				if (clipMaximum > 255)
				{
					highScale = (255 - luminosity << 16) / (clipMaximum - luminosity);
				}
				else
				{
					highScale = 65536;
				}
				// The smaller factor brings both the low and the high channel back inside 0..255.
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
