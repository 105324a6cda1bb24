/*
 * Integer colour arithmetic on 0..255 channel values. It covers factor scaling with 256 as full
 * weight, linear interpolation, and a rounded multiply that divides by 255. Per-channel blend
 * formulas are built on that multiply. It also moves luminance and saturation between RGB triples
 * using weights 77, 151 and 28 in 16.16 fixed point.
 */
using System;

namespace MivaFen.Render.Mono
{
	internal class NodeSite
	{
		public NodeSite()
		{
		}

		#region Methods

		internal static int BatchBuildLine(int value)
		{
			// Maps 0..255 to 0..256, so the >> 8 helpers give full weight at 255. For example, 255
			// becomes 256 and 128 becomes 129.
			return value + (value >> 7);
		}

		internal static int ExitXmlFile(int value, int factor)
		{
			return (value * factor) >> 8;
		}

		internal static int ShowEditor(int value1, int factor1, int value2, int factor2)
		{
			return ((value1 * factor1) >> 8) + ((value2 * factor2) >> 8);
		}

		/// <summary>
		/// Scales each ARGB channel of both colours and adds them. Each sum is cut to a byte, so
		/// factors summing past 256 can wrap. Factors 128 and 128 give the channel average.
		/// </summary>
		internal static int ReduceSelection(int color1, int factor1, int color2, int factor2)
		{
			byte alpha = (byte)((((color1 >> 24) & 0xff) * factor1 >> 8) + (((color2 >> 24) & 0xff) * factor2 >> 8));
			byte red = (byte)((((color1 >> 16) & 0xff) * factor1 >> 8) + (((color2 >> 16) & 0xff) * factor2 >> 8));
			byte green = (byte)((((color1 >> 8) & 0xff) * factor1 >> 8) + (((color2 >> 8) & 0xff) * factor2 >> 8));
			byte blue = (byte)((((color1) & 0xff) * factor1 >> 8) + (((color2) & 0xff) * factor2 >> 8));

			return (alpha << 24) + (red << 16) + (green << 8) + blue;
		}

		/// <summary>
		/// Same per-channel sum as ReduceSelection.
		/// </summary>
		internal static int UnregisterIcon(int color1, int factor1, int color2, int factor2)
		{
			byte alpha = (byte)((((color1 >> 24) & 0xff) * factor1 >> 8) + (((color2 >> 24) & 0xff) * factor2 >> 8));
			byte red = (byte)((((color1 >> 16) & 0xff) * factor1 >> 8) + (((color2 >> 16) & 0xff) * factor2 >> 8));
			byte green = (byte)((((color1 >> 8) & 0xff) * factor1 >> 8) + (((color2 >> 8) & 0xff) * factor2 >> 8));
			byte blue = (byte)((((color1) & 0xff) * factor1 >> 8) + (((color2) & 0xff) * factor2 >> 8));

			return (alpha << 24) + (red << 16) + (green << 8) + blue;
		}

		/// <summary>
		/// Interpolates from value2 to value1: factor 0 gives value2 and 256 gives value1. For
		/// example, 200, 100 and 128 give (12800 + 25600) &gt;&gt; 8 = 150.
		/// </summary>
		internal static int GenerateMenuItem(int value1, int value2, int factor)
		{ return (((value1 - value2) * factor) + (value2 << 8)) >> 8; }

		/// <summary>
		/// Rounded a * b / 255. For 255 * 255, v = 65153 and (65153 + 254) &gt;&gt; 8 = 255; 128 *
		/// 255 gives 128.
		/// </summary>
		internal static int FindDevice(int value1, int value2)
		{ int v = (value1 * value2) + 128; return (v + (v >> 8)) >> 8; }

		/// <summary>
		/// Returns a + b minus their product, so an input of 0 returns the other input and an input
		/// of 255 returns 255.
		/// </summary>
		internal static int TestActivator(int value1, int value2)
		{ return value1 + value2 - FindDevice(value1, value2); }

		/// <summary>
		/// Sources up to 127 multiply the backdrop by 2 * source. Higher sources use the screen
		/// formula with 2 * source - 255.
		/// </summary>
		internal static int ToggleContext(int backdrop, int source)
		{ int doubledSource = source << 1; if (source <= 127) return FindDevice(backdrop, doubledSource); else return TestActivator(backdrop, doubledSource - 255); }

		internal static int SelectPage(int backdrop, int source)
		{
			// Works on the inverted source, and a backdrop at or above it gives 255. For backdrop
			// 50 and source 155, s = 100 and (25500 + 100) / 200 = 128. For backdrops in 0..255,
			// the early returns keep s = 0 away from the division.
			source = 255 - source;
			if (backdrop == 0) return 0;
			if (backdrop >= source) return 255;
			else return ((510 * backdrop) + source) / (source << 1);
		}

		internal static int QuoteMenu(int backdrop, int source)
		{
			// Mirrors SelectPage on the inverted backdrop. An inverted 0 gives 255 and an inverted
			// value at or above source gives 0, so source 0 never reaches the division.
			backdrop = 255 - backdrop;
			if (backdrop == 0) return 255;
			if (backdrop >= source) return 0;
			else return 255 - ((510 * backdrop) + source) / (source << 1);
		}

		internal static int Find(int backdrop, int source)
		{
			int v;
			// Below 128 the backdrop is darkened by a product term. From 128 up, it moves toward v
			// by weight 2 * source - 255, where v is a cubic of the backdrop under 64 and sqrt(255
			// * backdrop) from 64 up.
			if (source < 128)
			{
				v = FindDevice(255 - (source << 1), backdrop);
				return backdrop - FindDevice(v, 255 - backdrop);
			}
			else
			{
				if (backdrop < 64)
				{
					v = FindDevice(FindDevice((backdrop << 4) - 12, backdrop) + 4, backdrop);
				}
				else
				{
					v = (int)Math.Sqrt(255.0 * backdrop);
				}
				return backdrop + FindDevice((source << 1) - 255, v - backdrop);
			}
		}

		internal static void SelectMenu(int red1, int green1, int blue1, int red2, int green2, int blue2, out int resultRed, out int resultGreen, out int resultBlue)
		{
			PrintAssistant(red2, green2, blue2, red1, green1, blue1, out resultRed, out resultGreen, out resultBlue);
		}

		internal static void CopyEmulator(int red1, int green1, int blue1, int red2, int green2, int blue2, out int resultRed, out int resultGreen, out int resultBlue)
		{
			int min0, min1, min2;
			// First gives colour 2 the luminance of colour 1, then rescales its channel spread to
			// colour 1's max minus min.
			PrintAssistant(red2, green2, blue2, red1, green1, blue1, out min0, out min1, out min2);
			RegisterFile(min0, min1, min2, red1, green1, blue1, out resultRed, out resultGreen, out resultBlue);
		}

		internal static void PrintAssistant(int sourceRed, int sourceGreen, int sourceBlue, int lumRed, int lumGreen, int lumBlue, out int resultRed, out int resultGreen, out int resultBlue)
		{
			int luminanceDiff = ((lumRed - sourceRed) * 77 + (lumGreen - sourceGreen) * 151 + (lumBlue - sourceBlue) * 28 + 128) >> 8;
			int red = sourceRed + luminanceDiff, green = sourceGreen + luminanceDiff, blue = sourceBlue + luminanceDiff;

			// Bit 8 is set for 256..511 and for negatives down to -256, so this catches any
			// channel outside 0..255.
			if (((red | green | blue) & 0x100) != 0)
			{
				int middleLuminance = (lumRed * 77 + lumGreen * 151 + lumBlue * 28 + 128) >> 8;
				int alpha;
				// Pulls the channels toward the luminance so the largest lands on 255, or the
				// smallest on 0 when the shift was downward.
				if (luminanceDiff > 0)
				{
					int max = Math.Max(red, Math.Max(green, blue));
					alpha = ((255 - middleLuminance) << 16) / (max - middleLuminance);
				}
				else
				{
					int min = Math.Min(red, Math.Min(green, blue));
					alpha = (middleLuminance << 16) / (middleLuminance - min);
				}
				red = middleLuminance + (((red - middleLuminance) * alpha + 32768) >> 16);
				green = middleLuminance + (((green - middleLuminance) * alpha + 32768) >> 16);
				blue = middleLuminance + (((blue - middleLuminance) * alpha + 32768) >> 16);
			}

			resultRed = red;
			resultGreen = green;
			resultBlue = blue;

			return;
		}

		internal static void RegisterFile(int sourceRed, int sourceGreen, int sourceBlue, int satRed, int satGreen, int satBlue, out int resultRed, out int resultGreen, out int resultBlue)
		{
			var min = Math.Min(sourceRed, Math.Min(sourceGreen, sourceBlue));
			var max = Math.Max(sourceRed, Math.Max(sourceGreen, sourceBlue));

			// A grey source keeps its grey level in all three channels.
			if (min == max)
			{
				resultRed = sourceGreen;
				resultGreen = sourceGreen;
				resultBlue = sourceGreen;
				return;
			}

			var middleLuminance2 = Math.Min(satRed, Math.Min(satGreen, satBlue));
			// The target spread divided by the source spread in 16.16. Channels are then scaled
			// around the source's luminance.
			var alpha = (Math.Max(satRed, Math.Max(satGreen, satBlue)) - middleLuminance2 << 16) / (max - min);
			int middleLuminance = (sourceRed * 77 + sourceGreen * 151 + sourceBlue * 28 + 128) >> 8;
			int red = middleLuminance + (((sourceRed - middleLuminance) * alpha + 32768) >> 16);
			int green = middleLuminance + (((sourceGreen - middleLuminance) * alpha + 32768) >> 16);
			int blue = middleLuminance + (((sourceBlue - middleLuminance) * alpha + 32768) >> 16);
			if (((red | green | blue) & 0x100) != 0)
			{
				int alpha2, alpha3;
				var min2 = Math.Min(red, Math.Min(green, blue));
				var max2 = Math.Max(red, Math.Max(green, blue));
				if (min2 < 0)
				{
					alpha2 = (middleLuminance << 16) / (middleLuminance - min2);
				}
				else
				{
					alpha2 = 65536;
				}
				if (max2 > 255)
				{
					alpha3 = ((255 - middleLuminance) << 16) / (max2 - middleLuminance);
				}
				else
				{
					alpha3 = 65536;
				}
				// The smaller factor brings both the low end and the high end back inside 0..255.
				alpha = Math.Min(alpha2, alpha3);
				red = middleLuminance + (((red - middleLuminance) * alpha + 32768) >> 16);
				green = middleLuminance + (((green - middleLuminance) * alpha + 32768) >> 16);
				blue = middleLuminance + (((blue - middleLuminance) * alpha + 32768) >> 16);
			}

			resultRed = red;
			resultGreen = green;
			resultBlue = blue;
		}
		#endregion
	}
}
