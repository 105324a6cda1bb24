/*
 * Integer helpers for compositing 8-bit channels: weighted sums with alphas scaled to 0..256, the
 * separable blend modes, and luminosity and saturation mixing. The non-separable routines use
 * 16.16 fixed point and weight luminosity as 77, 151 and 28, which sum to 256. BlendLuminosity and
 * BlendLuminositySaturation chain SetLuminosity and SetSaturation, and the other methods are
 * independent static functions.
 */
using System;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class BlendMath
	{
		public BlendMath()
		{
		}

		/// <summary>
		/// Maps 0..255 onto 0..256 so that a shift by 8 can replace division by 255. For example,
		/// 255 becomes 256 and 127 stays 127.
		/// </summary>
		internal static int ToAlpha256(int alpha)
		{
			return alpha + (alpha >> 7);
		}

		internal static int Multiply(int value, int alpha)
		{
			return value * alpha >> 8;
		}

		internal static int MultiplyAdd(int value1, int alpha1, int value2, int alpha2)
		{
			return (value1 * alpha1 >> 8) + (value2 * alpha2 >> 8);
		}

		/// <summary>
		/// Each of the four bytes is weighted and summed separately. The byte cast keeps only the
		/// low 8 bits, so results stay in range only when alpha1 plus alpha2 is at most 256.
		/// </summary>
		internal static int MultiplyAddColor(int color1, int alpha1, int color2, int alpha2)
		{
			byte channel1 = (byte)(((color1 >> 24 & 255) * alpha1 >> 8) + ((color2 >> 24 & 255) * alpha2 >> 8));
			byte channel2 = (byte)(((color1 >> 16 & 255) * alpha1 >> 8) + ((color2 >> 16 & 255) * alpha2 >> 8));
			byte channel3 = (byte)(((color1 >> 8 & 255) * alpha1 >> 8) + ((color2 >> 8 & 255) * alpha2 >> 8));
			byte channel4 = (byte)(((color1 & 255) * alpha1 >> 8) + ((color2 & 255) * alpha2 >> 8));
			return ((int)channel1 << 24) + ((int)channel2 << 16) + ((int)channel3 << 8) + (int)channel4;
		}

		internal static int MultiplyAddPackedColor(int color1, int alpha1, int color2, int alpha2)
		{
			byte channel1 = (byte)(((color1 >> 24 & 255) * alpha1 >> 8) + ((color2 >> 24 & 255) * alpha2 >> 8));
			byte channel2 = (byte)(((color1 >> 16 & 255) * alpha1 >> 8) + ((color2 >> 16 & 255) * alpha2 >> 8));
			byte channel3 = (byte)(((color1 >> 8 & 255) * alpha1 >> 8) + ((color2 >> 8 & 255) * alpha2 >> 8));
			byte channel4 = (byte)(((color1 & 255) * alpha1 >> 8) + ((color2 & 255) * alpha2 >> 8));
			return ((int)channel1 << 24) + ((int)channel2 << 16) + ((int)channel3 << 8) + (int)channel4;
		}

		/// <summary>
		/// Mixes linearly from backdrop toward source by alpha/256. Source 200, backdrop 100 and
		/// alpha 128 give 150.
		/// </summary>
		internal static int Interpolate(int source, int backdrop, int alpha)
		{
			return ((source - backdrop) * alpha + (backdrop << 8) >> 8);
		}

		/// <summary>
		/// Computes a*b/255 rounded, without division. 255 and 255 give 255, and 128 and 128 give
		/// 64.
		/// </summary>
		internal static int MultiplyChannel(int source, int backdrop)
		{
			int product = source * backdrop + 128;
			return product + (product >> 8) >> 8;
		}

		internal static int Screen(int source, int backdrop)
		{
			return source + backdrop - BlendMath.MultiplyChannel(source, backdrop);
		}

		/// <summary>
		/// Doubling the source picks multiply or screen; for the upper half the doubled value
		/// less 255 is screened.
		/// </summary>
		internal static int HardLight(int backdrop, int source)
		{
			int doubled = source << 1;
			if (source <= 127)
			{
				return BlendMath.MultiplyChannel(backdrop, doubled);
			}
			// A source of 200 doubles to 400, so the backdrop is screened with 145.
			return BlendMath.Screen(backdrop, doubled - 255);
		}

		/// <summary>
		/// The source is inverted first. A zero backdrop stays 0, and a backdrop at or above the
		/// inverted source saturates to 255. Otherwise the result is backdrop*255/inverted,
		/// rounded, so backdrop 50 with source 155 gives 128.
		/// </summary>
		internal static int ColorDodge(int backdrop, int source)
		{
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

		/// <summary>
		/// Mirrors ColorDodge on the inverted backdrop. A white backdrop stays 255, and an inverted
		/// backdrop at or above the source gives 0, which covers every source of 0. Otherwise the
		/// result is 255 minus the rounded quotient.
		/// </summary>
		internal static int ColorBurn(int backdrop, int source)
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
			return 255 - (510 * backdrop + source) / (source << 1);
		}

		/// <summary>
		/// Sources below 128 darken the backdrop by (255-2s)*backdrop*(255-backdrop)/255². Lighter
		/// sources move the backdrop toward a factor that is a cubic in the backdrop below 64 and
		/// sqrt(255*backdrop) from 64 up.
		/// </summary>
		internal static int SoftLight(int backdrop, int source)
		{
			if (source < 128)
			{
				return backdrop - BlendMath.MultiplyChannel(BlendMath.MultiplyChannel(255 - (source << 1), backdrop), 255 - backdrop);
			}
			int factor;
			if (backdrop < 64)
			{
				factor = BlendMath.MultiplyChannel(BlendMath.MultiplyChannel((backdrop << 4) - 3060, backdrop) + 1020, backdrop);
			}
			else
			{
				factor = (int)Math.Sqrt(255.0 * (double)backdrop);
			}
			return backdrop + BlendMath.MultiplyChannel((source << 1) - 255, factor - backdrop);
		}

		/// <summary>
		/// Keeps the backdrop's hue and saturation and gives it the source's luminosity.
		/// </summary>
		internal static void BlendLuminosity(int sourceRed, int sourceGreen, int sourceBlue, int backdropRed, int backdropGreen, int backdropBlue, out int red, out int green, out int blue)
		{
			BlendMath.SetLuminosity(backdropRed, backdropGreen, backdropBlue, sourceRed, sourceGreen, sourceBlue, out red, out green, out blue);
		}

		internal static void BlendLuminositySaturation(int sourceRed, int sourceGreen, int sourceBlue, int backdropRed, int backdropGreen, int backdropBlue, out int red, out int green, out int blue)
		{
			BlendMath.SetLuminosity(backdropRed, backdropGreen, backdropBlue, sourceRed, sourceGreen, sourceBlue, out red, out green, out blue);
			// Then stretches the result to the spread between the source's largest and smallest
			// channels.
			BlendMath.SetSaturation(red, green, blue, sourceRed, sourceGreen, sourceBlue, out red, out green, out blue);
		}

		internal static void SetLuminosity(int red, int green, int blue, int luminosityRed, int luminosityGreen, int luminosityBlue, out int resultRed, out int resultGreen, out int resultBlue)
		{
			// The difference in weighted luminosity, rounded by the added 128, is added to every
			// channel.
			int delta = ((luminosityRed - red) * 77 + (luminosityGreen - green) * 151 + (luminosityBlue - blue) * 28 + 128 >> 8);
			int newRed = red + delta;
			int newGreen = green + delta;
			int newBlue = blue + delta;
			// Bit 8 is set for any value from 256 to 511 and for negatives down to -256, so this
			// test flags a channel pushed out of range.
			if (((newRed | newGreen | newBlue) & 256) != 0)
			{
				int luminosity = luminosityRed * 77 + luminosityGreen * 151 + luminosityBlue * 28 + 128 >> 8;
				int scale;
				// Rescales the channels about the target luminosity so the largest lands on 255 or
				// the smallest on 0. For example, backdrop (250, 100, 100) with a source gray of
				// 200 gives delta 55, red 305 and scale 34328, and red returns to 255.
				if (delta > 0)
				{
					int max = Math.Max(newRed, Math.Max(newGreen, newBlue));
					scale = (255 - luminosity << 16) / (max - luminosity);
				}
				else
				{
					int min = Math.Min(newRed, Math.Min(newGreen, newBlue));
					scale = (luminosity << 16) / (luminosity - min);
				}
				newRed = luminosity + ((newRed - luminosity) * scale + 32768 >> 16);
				newGreen = luminosity + ((newGreen - luminosity) * scale + 32768 >> 16);
				newBlue = luminosity + ((newBlue - luminosity) * scale + 32768 >> 16);
			}
			resultRed = newRed;
			resultGreen = newGreen;
			resultBlue = newBlue;
		}

		internal static void SetSaturation(int red, int green, int blue, int saturationRed, int saturationGreen, int saturationBlue, out int resultRed, out int resultGreen, out int resultBlue)
		{
			int min = Math.Min(red, Math.Min(green, blue));
			int max = Math.Max(red, Math.Max(green, blue));
			// A gray input has no hue to stretch, so all three outputs take its value.
			if (min == max)
			{
				resultRed = green;
				resultGreen = green;
				resultBlue = green;
				return;
			}
			int saturationMin = Math.Min(saturationRed, Math.Min(saturationGreen, saturationBlue));
			int luminosity;
			// Takes the ratio of the source's channel spread to this color's spread in 16.16 fixed
			// point, then stretches the channels about this color's luminosity.
			int scale = (Math.Max(saturationRed, Math.Max(saturationGreen, saturationBlue)) - saturationMin << 16) / (max - min);
			luminosity = (red * 77 + green * 151 + blue * 28 + 128 >> 8);
			int newRed = luminosity + ((red - luminosity) * scale + 32768 >> 16);
			int newGreen = luminosity + ((green - luminosity) * scale + 32768 >> 16);
			int newBlue = luminosity + ((blue - luminosity) * scale + 32768 >> 16);
			if (((newRed | newGreen | newBlue) & 256) != 0)
			{
				int newMin = Math.Min(newRed, Math.Min(newGreen, newBlue));
				int newMax = Math.Max(newRed, Math.Max(newGreen, newBlue));
				int lowScale;
				if (newMin < 0)
				{
					lowScale = (luminosity << 16) / (luminosity - newMin);
				}
				else
				{
					lowScale = 65536;
				}
				int highScale;
				if (newMax > 255)
				{
					highScale = (255 - luminosity << 16) / (newMax - luminosity);
				}
				else
				{
					highScale = 65536;
				}
				// The smaller of the two factors brings both ends back into range at once; 65536
				// leaves that side unchanged.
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
