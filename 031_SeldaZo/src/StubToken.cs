/*
 * Provides integer colour arithmetic on 8-bit channels, all in static, stateless methods. It
 * covers scaling by factors in 256ths, rounded products over 255, and per-channel dodge, burn,
 * hard-light and soft-light formulas. It also adjusts luminosity and saturation, measuring
 * luminosity with the weights 77, 151 and 28 (which sum to 256) and using 16.16 fixed-point
 * ratios.
 */
using System;


namespace SeldaZo
{
	class StubToken
	{



		internal static int DisableSolution(int value)
		{
			// Stretches 0..255 to 0..256, so later >> 8 scaling keeps full values: 255 becomes
			// 256, and 128 becomes 129.
			return (value + (value >> 7));

		}







		internal static int EnableMenuItem(int value, int factor)
		{
			return (value * factor) >> 8;

		}

		internal static int CloseAssistant(int first, int firstFactor, int second, int secondFactor)
		{
			return ((first * firstFactor) >> 8) + ((second * secondFactor) >> 8); 

		}





		internal static int LoadImage(int firstColor, int firstFactor, int secondColor, int secondFactor)
		{
			// Each channel is truncated to a byte, so a sum above 255 wraps around instead of
			// saturating.
			byte alpha = (byte)(((((firstColor >> 24) & 0xff) * firstFactor) >> 8) + ((((secondColor >> 24) & 0xff) * secondFactor) >> 8));
			byte red = (byte)(((((firstColor >> 16) & 0xff) * firstFactor) >> 8) + ((((secondColor >> 16) & 0xff) * secondFactor) >> 8));
			byte green = (byte)(((((firstColor >> 8) & 0xff) * firstFactor) >> 8) + ((((secondColor >> 8) & 0xff) * secondFactor) >> 8));
			byte blue = (byte)((((firstColor & 0xff) * firstFactor) >> 8) + (((secondColor & 0xff) * secondFactor) >> 8));

			return (alpha << 24) | (red<<16) | (green<<8) | (blue);

		}

		internal static int ResolveNode(int firstColor, int firstFactor, int secondColor, int secondFactor)
		{

			byte alpha = (byte)(((((firstColor >> 24) & 0xff) * firstFactor) >> 8) + ((((secondColor >> 24) & 0xff) * secondFactor) >> 8));
			byte red = (byte)(((((firstColor >> 16) & 0xff) * firstFactor) >> 8) + ((((secondColor >> 16) & 0xff) * secondFactor) >> 8));
			byte green = (byte)(((((firstColor >> 8) & 0xff) * firstFactor) >> 8) + ((((secondColor >> 8) & 0xff) * secondFactor) >> 8));
			byte blue = (byte)((((firstColor & 0xff) * firstFactor) >> 8) + (((secondColor & 0xff) * secondFactor) >> 8));

			return (alpha << 24) | (red << 16) | (green << 8) | (blue);

		}


		internal static int ProcessReference(int source, int backdrop, int factor)
		{
			// Interpolates from backdrop toward source: source = 200, backdrop = 100 and factor =
			// 128 give (12800 + 25600) >> 8 = 150.
			return ((source - backdrop) * factor + (backdrop<<8)) >> 8;

		}

		internal static int RebuildStore(int first, int second)
		{
			// Computes first * second / 255, rounded: 128 * 128 gives 16512, then (16512 + 64) >>
			// 8 = 64, and 255 * 255 stays 255.
			int product = first * second + 128;

			return (product + (product >> 8)) >> 8; 
		}

		internal static int ExtractReference(int backdrop, int source)
		{

			// Screen: 128 and 128 give 256 - 64 = 192.
			return backdrop + source - RebuildStore(backdrop, source);
		}




		/// <summary>
		/// Hard light: multiply with the doubled source for dark sources, and screen with the
		/// doubled source less 255 for light ones.
		/// </summary>
		internal static int ProcessMemory(int backdrop, int source)
		{
			int doubled = source << 1;

			if (source <= 127)
			{
				return RebuildStore(backdrop, doubled);
			}
			else
			{
				return ExtractReference(backdrop, doubled - 255);
			}
		}

		internal static int EnableQueue(int backdrop, int source)
		{
			source = 255 - source;

			// Dodge divides backdrop by the inverted source, and both early returns prevent a
			// division by zero when source is 255. For backdrop = 100 and source = 55, the result
			// is (51000 + 200) / 400 = 128.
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
				return ((510 * backdrop + source) / (source << 1));
			}
		}


		internal static int FormatAssistant(int backdrop, int source)
		{
			backdrop = 255 - backdrop;

			// Burn mirrors dodge: source = 0 falls into the backdrop >= source branch, so there is
			// no division by zero; backdrop = 155 and source = 200 give 255 - 128 = 127.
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
				return 255 - ((510 * backdrop + source) / (source << 1));
			}

		}



		internal static int UnregisterBitmap(int backdrop, int source)
		{
			// In the darkening branch, the result is backdrop minus backdrop * (255 - 2 * source)
			// * (255 - backdrop), with each product rounded over 255.
			if (source < 128)
			{

				return backdrop - (RebuildStore(RebuildStore((255 - (source << 1)), backdrop), 255 - backdrop));

			}
			else
			{
				int d;

				// d follows a polynomial curve below 64 and sqrt(255 * backdrop) from 64 up;
				// backdrop = 100 gives d = 159.
				if (backdrop < 64)
				{
					d = RebuildStore(RebuildStore((backdrop << 4) - 3060, backdrop) + 1020, backdrop);
				}
				else
				{
					d = (int)(Math.Sqrt(255 * backdrop));
				}

				return backdrop + RebuildStore((source << 1) - 255, d - backdrop);
			}


		}

		internal static void PrintBuilder(int backdropRed, int backdropGreen, int backdropBlue, int sourceRed, int sourceGreen, int sourceBlue, out int red, out int green, out int blue)
		{
			// Keeps the source colour and takes the backdrop's luminosity.
			CleanSymbol(sourceRed, sourceGreen, sourceBlue, backdropRed, backdropGreen, backdropBlue, out red, out green, out blue);

		}

		internal static void IncreaseMenu(int backdropRed, int backdropGreen, int backdropBlue, int sourceRed, int sourceGreen, int sourceBlue, out int red, out int green, out int blue)
		{
			int r, g, b;

			CleanSymbol(sourceRed, sourceGreen, sourceBlue, backdropRed, backdropGreen, backdropBlue, out r, out g, out b);



			// SelectWindow then scales the spread of the luminosity-adjusted colour to the
			// backdrop's max minus min.
			SelectWindow(r, g, b, backdropRed, backdropGreen, backdropBlue, out red, out green, out blue);
			
		}

		internal static void CleanSymbol(int red, int green, int blue, int lumRed, int lumGreen, int lumBlue, out int outRed, out int outGreen, out int outBlue)
		{

			// delta is the luminosity gap between the target and the colour, and it is added to
			// every channel.
			int delta = ((lumRed - red) * 77 + (lumGreen - green) * 151 + (lumBlue - blue) * 28 + 128) >> 8;


			int r, g, b;
			int ratio;
			r = red + delta;
			g = green + delta;
			b = blue + delta;
			// Bit 8 is set for any channel in 256..511 and for any in -256..-1, so this one test
			// catches overflow in either direction.
			if (((r | g | b) & 256) != 0)
			{
				int lum = lumRed * 77 + lumGreen * 151 + lumBlue * 28 + 128 >> 8;

				if (delta > 0)
				{

					int max = Math.Max(r, Math.Max(g, b));
					// Pulls the channels toward lum so the largest lands on 255; the 16.16 ratio
					// is applied below with +32768 rounding.
					ratio = ((255 - lum) << 16) / (max - lum);

				}
				else
				{
					int min = Math.Min(r, Math.Min(g, b));
					ratio = (lum << 16) / (lum - min);
				}

				r = lum + (((r - lum) * ratio + 32768) >> 16);
				g = lum + (((g - lum) * ratio + 32768) >> 16);
				b = lum + (((b - lum) * ratio + 32768) >> 16);
			}


			outRed = r;
			outGreen = g;
			outBlue = b;


		}

		internal static void SelectWindow(int red, int green, int blue, int satRed, int satGreen, int satBlue, out int outRed, out int outGreen, out int outBlue)
		{
			int lum, r, g, b;

			r = red;
			g = green;
			b = blue;


			int pc = Math.Min(r, Math.Min(g, b));
			int nc = Math.Max(r, Math.Max(g, b));

			if (pc == nc)
			{
				outRed = green;
				outGreen = green;
				outBlue = green;

				return;
			}


			int pm = Math.Min(satRed, Math.Min(satGreen, satBlue));
			int nm = Math.Max(satRed, Math.Max(satGreen, satBlue));

			// ratio is the wanted spread over the current spread, in 16.16 fixed point.
			int ratio = ((nm - pm) << 16) / (nc - pc);

			lum = red * 77 + green * 151 + blue * 28 + 128 >> 8;

			r = lum + (((red - lum) * ratio + 32768) >> 16);
			g = lum + (((green - lum) * ratio + 32768) >> 16);
			b = lum + (((blue - lum) * ratio + 32768) >> 16);


			if (((r | g | b) & 256) != 0)
			{
				int pl_ratio;
				int nl_ratio;
				int min_l = Math.Min(r, Math.Min(g, b));
				int max_l = Math.Max(r, Math.Max(g, b));

				if (min_l < 0)
				{
					pl_ratio = (lum << 16) / (lum - min_l);

				}
				else
				{
					pl_ratio = 1 << 16;
				}

				if (max_l > 255)
				{
					nl_ratio = ((255 - lum) << 16) / (max_l - lum);

				}
				else
				{
					nl_ratio = 1 << 16;
				}



				ratio = Math.Min(pl_ratio, nl_ratio);

				r = lum + (((r - lum) * ratio + 32768) >> 16);
				g = lum + (((g - lum) * ratio + 32768) >> 16);
				b = lum + (((b - lum) * ratio + 32768) >> 16);
			}

			outRed = r;
			outGreen = g;
			outBlue = b;
			return;


		}
	}
}
