/*
 * Integer colour arithmetic on 8-bit channels (0..255) and packed 32-bit ARGB values, using
 * scaling by 256 and 16.16 fixed point. The single-channel blends build on GenerateResource, a
 * rounded multiply by 1/255. The RGB functions go through CloneClient, which moves a colour to a
 * target luminosity, and ProcessClient, which gives it a target channel spread; luminosity is
 * weighted 77:151:28 out of 256. The 255 maximum comes from ProcessToken.containerAvailable and
 * the 128 and 64 thresholds from ProcessToken.nameEnabled.
 */
using System;
using System.Linq;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ActivityAttribute
	{
		/// <summary>
		/// Maps 0..255 onto 0..256 so that a later &gt;&gt; 8 treats 255 as full weight: 255 gives
		/// 256 and 128 gives 129, while 127 and below are unchanged.
		/// </summary>
		internal static int DisableClient(int value)
		{
			return value + (value >> 7);
		}
		
		/// <summary>
		/// Scales value by factor/256 and truncates: factor 256 returns value, and factor 128 turns
		/// 200 into 100.
		/// </summary>
		internal static int OpenDisk(int value, int factor)
		{
			return (value * factor) >> 8;
		}

		internal static int SplitDirectory(int value1, int factor1, int value2, int factor2)
		{
			// Each term is truncated on its own, so 200 at weight 192 plus 100 at weight 64 gives
			// 150 + 25 = 175.
			return ((value1 * factor1) >> 8) + ((value2 * factor2) >> 8);
		}

		/// <summary>
		/// Mixes two packed colours field by field: each 8-bit field is extracted, scaled by its
		/// weight/256 and summed, and the byte cast keeps only the low 8 bits, so weights totalling
		/// more than 256 can wrap. With equal weights of 128, channels 200 and 100 give 100 + 50 =
		/// 150.
		/// </summary>
		internal static int FreeConfig(int color1, int weight1, int color2, int weight2)
		{
			// The & 0xFF after >> 24 strips the sign bits that the arithmetic shift copies in when
			// the alpha field's top bit is set.
			byte alpha = (byte)((((color1 >> 24) & 0xFF) * weight1 >> 8) + (((color2 >> 24) & 0xFF) * weight2 >> 8));
			byte red = (byte)((((color1 >> 16) & 0xFF) * weight1 >> 8) + (((color2 >> 16) & 0xFF) * weight2 >> 8));
			byte green = (byte)((((color1 >> 8) & 0xFF) * weight1 >> 8) + (((color2 >> 8) & 0xFF) * weight2 >> 8));
			byte blue = (byte)(((color1 & 0xFF) * weight1 >> 8) + ((color2 & 0xFF) * weight2 >> 8));
			return ((alpha << 24) | (red << 16) | (green << 8) | blue);
		} 
			
		/// <summary>
		/// Same channel mix as FreeConfig, with the 255 mask taken from
		/// ProcessToken.containerAvailable.
		/// </summary>
		internal static int QuoteDockingPane(int color1, int weight1, int color2, int weight2)
		{
			byte alpha = (byte)((((color1 >> 24) & ProcessToken.containerAvailable) * weight1 >> 8) + (((color2 >> 24) & ProcessToken.containerAvailable) * weight2 >> 8));
			byte red = (byte)((((color1 >> 16) & ProcessToken.containerAvailable) * weight1 >> 8) + (((color2 >> 16) & ProcessToken.containerAvailable) * weight2 >> 8));
			byte green = (byte)((((color1 >> 8) & ProcessToken.containerAvailable) * weight1 >> 8) + (((color2 >> 8) & ProcessToken.containerAvailable) * weight2 >> 8));
			byte blue = (byte)(((color1 & ProcessToken.containerAvailable) * weight1 >> 8) + ((color2 & ProcessToken.containerAvailable) * weight2 >> 8));
			return ((alpha << 24) | (red << 16) | (green << 8) | blue);
		} 

		/// <summary>
		/// Interpolates from backdrop towards source by alpha/256. Source 200, backdrop 100 and
		/// alpha 128 give (100 * 128 + 25600) &gt;&gt; 8 = 150, and alpha 0 returns backdrop
		/// exactly.
		/// </summary>
		internal static int OpenPath(int source, int backdrop, int alpha) 
		{
			return ((source - backdrop) * alpha + (backdrop << 8)) >> 8;
		} 

		/// <summary>
		/// Approximates x / 255 with rounding and without a division. For 255 * 255 the steps give
		/// 65153, then 65407, then 255; for 128 * 128 they give 16512, then 16576, then 64.
		/// </summary>
		internal static int GenerateResource(int value1, int value2)
		{
			int product = (value1 * value2) + 0x80;
			product += (product >> 8);
			return product >> 8;
		} 

		internal static int TogglePane(int backdrop, int source)
		{
			// Screen: an input of 255 yields 255, and an input of 0 leaves the other value
			// unchanged.
			return backdrop + source - GenerateResource(backdrop, source);
		} 

		/// <summary>
		/// Hard light: multiply with 2s below the midpoint, screen with 2s - 255 above it. Here
		/// doubled minus 255 is passed to screen, so the second branch receives values 1..255.
		/// </summary>
		internal static int OpenTextFile(int backdrop, int source)
		{
			int doubled = source << 1;
			if (source <= 127)
			{
				return GenerateResource(backdrop, doubled);
			}
			// Source 200 doubles to 400, so screen receives 145; source 100 sends 200 to the
			// multiply instead.
			return TogglePane(backdrop, doubled - ProcessToken.containerAvailable);
		} 

		internal static int HidePackage(int backdrop, int source)
		{
			// Colour dodge against the inverted source. A zero backdrop returns first, and source
			// 255 then always takes the >= branch, so the divisor below is never zero.
			source = ProcessToken.containerAvailable - source;
			if (backdrop == 0) { return 0; }
			if (backdrop >= source) { return ProcessToken.containerAvailable; }
			// Rounded 255 * backdrop / inverted source: backdrop 50 with source 155 gives (25500 +
			// 100) / 200 = 128.
			return (510 * backdrop + source) / (source << 1);
		}

		internal static  int DisconnectBookmark(int backdrop, int source)
		{
			// Colour burn on the inverted backdrop. Backdrop 255 returns 255, and source 0 always
			// takes the >= branch, so the division never sees zero. Backdrop 205 with source 100
			// gives 255 - 25600 / 200 = 127.
			backdrop = ProcessToken.containerAvailable - backdrop;
			if (backdrop == 0) { return ProcessToken.containerAvailable; }
			if (backdrop >= source) { return 0; }
			return ProcessToken.containerAvailable - (510 * backdrop + source) / (source << 1);
		}

		internal static int PrintFile(int backdrop, int source)
		{
			// Soft light is split at source 128, which is nameEnabled >> 1. Darker sources
			// subtract a term built from two rounded multiplies. Lighter sources push the backdrop
			// towards root: a cubic polynomial when the backdrop is below 64, and the square root
			// of 255 * backdrop from 64 up.
			if (source < (ProcessToken.nameEnabled >> 1))
			{
				return backdrop - GenerateResource(GenerateResource(ProcessToken.containerAvailable - (source << 1), backdrop), ProcessToken.containerAvailable - backdrop);
			}
			else
			{
				int root;
				if (backdrop < (ProcessToken.nameEnabled >> 2))
				{
					root = GenerateResource(GenerateResource((backdrop << 4) - 12 * ProcessToken.containerAvailable, backdrop) + 4 * ProcessToken.containerAvailable, backdrop);
				}
				else
				{ 
					root = (int)Math.Sqrt(ProcessToken.containerAvailable*backdrop);
				} 
				// Backdrop 255 gives root 255, so the multiply receives 0 and the backdrop comes
				// back unchanged.
				return backdrop + GenerateResource((source << 1) - ProcessToken.containerAvailable, root - backdrop);
			}
		} 
			
		/// <summary>
		/// Source colour carrying the backdrop luminosity: the colour blend in this argument order,
		/// and the luminosity blend when a caller passes the two colours the other way round.
		/// </summary>
		internal static void InsertDatabase(int backdropRed, int backdropGreen, int backdropBlue, int sourceRed, int sourceGreen, int sourceBlue, out int resultRed, out int resultGreen, out int resultBlue)
		{
			CloneClient(sourceRed, sourceGreen, sourceBlue, backdropRed, backdropGreen, backdropBlue, out resultRed, out resultGreen, out resultBlue);
		}

		/// <summary>
		/// First moves the source to the backdrop luminosity, then rescales that result's channel
		/// spread to the backdrop's max minus min.
		/// </summary>
		internal static void EnablePackage(int backdropRed, int backdropGreen, int backdropBlue, int sourceRed, int sourceGreen, int sourceBlue, out int resultRed, out int resultGreen, out int resultBlue)
		{
			int red, green, blue;
			CloneClient(sourceRed, sourceGreen, sourceBlue, backdropRed, backdropGreen, backdropBlue, out red, out green, out blue);
			ProcessClient(red, green, blue, backdropRed, backdropGreen, backdropBlue, out resultRed, out resultGreen, out resultBlue);
		} 

		internal static void CloneClient(int red, int green, int blue, int lumRed, int lumGreen, int lumBlue, out int resultRed, out int resultGreen, out int resultBlue)
		{
			// Rounded luminosity difference, added to every channel. Inputs in 0..255 keep the
			// sums within -255..510, and in that range bit 8 is set exactly for values outside
			// 0..255, which is what the test below detects.
			int delta = ((lumRed - red) * 77 + (lumGreen - green) * 151 + (lumBlue - blue) * 28 + 128) >> 8;

			int r, g, b;

			r = red + delta;
			g = green + delta;
			b = blue + delta;

			if (((r | g | b) & 256) != 0)
			{
				int luminosity = (lumRed * 77 + lumGreen * 151 + lumBlue * 28 + 128) >> 8;

				int w;

				// A positive shift scales the channels around the luminosity so the largest lands
				// on 255; a negative shift scales them so the smallest lands on 0. The factor w is
				// in 16.16 fixed point.
				if (delta > 0)
				{
					int maxValue = Math.Max(r, Math.Max(g, b));
					w = ((ProcessToken.containerAvailable - luminosity) << 16) / (maxValue - luminosity);
				}
				else
				{
					int minValue = Math.Min(r, Math.Min(g, b));
					w = (luminosity << 16) / (luminosity - minValue);
				}

				r = (luminosity + (((r - luminosity) * w + (1 << 15)) >> 16));
				g = (luminosity + (((g - luminosity) * w + (1 << 15)) >> 16));
				b = (luminosity + (((b - luminosity) * w + (1 << 15)) >> 16));
			}

			resultRed = r;
			resultGreen = g;
			resultBlue = b;
		} 

		/// <summary>
		/// A grey input has no spread to stretch and returns green in all three outputs. Otherwise
		/// f is target spread / current spread in 16.16, applied around the colour's own luminosity
		/// a. For example, (200,100,0) with target (150,100,50) gives f = 32768, a = 119 and the
		/// result (160,110,60), a spread of 100.
		/// </summary>
		internal static void ProcessClient(int red, int green, int blue, int satRed, int satGreen, int satBlue, out int resultRed, out int resultGreen, out int resultBlue)
		{
			int minValue, maxValue;
			minValue = Math.Min(red, Math.Min(green, blue));
			maxValue = Math.Max(red, Math.Max(green, blue));

			if (minValue == maxValue)
			{
				resultRed = green;
				resultGreen = green;
				resultBlue = green;
				return;
			}

			int satMin = Math.Min(satRed, Math.Min(satGreen, satBlue));
			int satMax = Math.Max(satRed, Math.Max(satGreen, satBlue));

			int r, g, bd;

			int f = ((satMax - satMin) << 16) / (maxValue - minValue);

			int a;

			a = (red * 77 + green * 151 + blue * 28 + 128) >> 8;

			r = (a + (((red - a) * f + 32768) >> 16));
			g = (a + (((green - a) * f + 32768) >> 16));
			bd = (a + (((blue - a) * f + 32768) >> 16));

			// When a scaled channel leaves 0..255, the smaller of the factors that bring min to 0
			// and max to 255 rescales the scaled channels around a again; 65536 means no change on
			// that side.
			if (((r | g | bd) & 256) != 0)
			{
				int minValue2 = Math.Min(r, Math.Min(g, bd));
				int maxValue2 = Math.Max(r, Math.Max(g, bd));

				int d;

				if (minValue2 < 0) { d = (a << 16) / (a - minValue2); } else { d = 65536; }

				int e2;

				if (maxValue2 > 255) { e2 = ((255 - a) << 16) / (maxValue2 - a); } else { e2 = 65536; }

				f = Math.Min(d, e2);

				r = (a + (((r - a) * f + (1 << 15)) >> 16));
				g = (a + (((g - a) * f + (1 << 15)) >> 16));
				bd = (a + (((bd - a) * f + (1 << 15)) >> 16));
			}

			resultRed = r;
			resultGreen = g;
			resultBlue = bd;
		} 
	}
}
