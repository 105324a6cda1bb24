// ReSharper disable RedundantUsingDirective
using System;

#region [MivaFen.Render.Win.ColorBlending] 

namespace MivaFen.Render.Win
{
	/// <summary>
	/// Static integer helpers for blending colour channels in the 0 to 255 range and packed 32-bit
	/// ARGB values; weights are on a 0 to 256 scale, where 256 means full strength and each product
	/// is shifted right by 8.
	/// </summary>
	internal class ColorBlending
	{

		#region [MivaFen.Render.Win.ColorBlending] Methods : Internal

		/// <summary>
		/// Stretches a 0 to 255 alpha onto the 0 to 256 weight scale, so that 255 becomes 256 and
		/// ScaleComponent(v, 256) returns v unchanged; 127 stays 127, and 128 becomes 129.
		/// </summary>
		internal static int ExpandAlpha(int value)
		{
			return value + (value >> 7);
		}

		/// <summary>
		/// Example: 200 with factor 128 gives 25600 &gt;&gt; 8 = 100.
		/// </summary>
		internal static int ScaleComponent(int value, int factor)
		{
			return value * factor >> 8;
		}

		internal static int MixComponents(int value1, int factor1, int value2, int factor2)
		{
			return (value1 * factor1 >> 8) + (value2 * factor2 >> 8);
		}

		/// <summary>
		/// Weights each of the four 8-bit channels, starting from the alpha in the top byte, and
		/// adds them. The byte cast drops any carry above 255, so the two factors should keep each
		/// channel sum within range, for instance by adding up to 256.
		/// </summary>
		internal static int MixColors(int color1, int factor1, int color2, int factor2)
		{
			byte a = (byte)(((color1 >> 24 & 255) * factor1 >> 8) + ((color2 >> 24 & 255) * factor2 >> 8));
			byte r = (byte)(((color1 >> 16 & 255) * factor1 >> 8) + ((color2 >> 16 & 255) * factor2 >> 8));
			byte g = (byte)(((color1 >> 8 & 255) * factor1 >> 8) + ((color2 >> 8 & 255) * factor2 >> 8));
			byte b = (byte)(((color1 & 255) * factor1 >> 8) + ((color2 & 255) * factor2 >> 8));
			return (a << 24) + (r << 16) + (g << 8) + b;
		}

		/// <summary>
		/// Uses the same per-channel arithmetic as MixColors.
		/// </summary>
		internal static int CombineColors(int color1, int factor1, int color2, int factor2)
		{
			byte a = (byte)(((color1 >> 24 & 255) * factor1 >> 8) + ((color2 >> 24 & 255) * factor2 >> 8));
			byte r = (byte)(((color1 >> 16 & 255) * factor1 >> 8) + ((color2 >> 16 & 255) * factor2 >> 8));
			byte g = (byte)(((color1 >> 8 & 255) * factor1 >> 8) + ((color2 >> 8 & 255) * factor2 >> 8));
			byte b = (byte)(((color1 & 255) * factor1 >> 8) + ((color2 & 255) * factor2 >> 8));
			return (a << 24) + (r << 16) + (g << 8) + b;
		}

		/// <summary>
		/// Returns value2 plus (value1 - value2) * weight / 256, so weight 256 gives value1 and
		/// weight 0 gives value2; for example, 200, 100 and 128 give 38400 &gt;&gt; 8 = 150.
		/// </summary>
		internal static int Interpolate(int value1, int value2, int weight)
		{
			return ((value1 - value2) * weight + (value2 << 8)) >> 8;
		}

		/// <summary>
		/// Rounded backdrop * source / 255 without a division; 255 * 255 gives n = 65153 and (65153
		/// + 254) &gt;&gt; 8 = 255, and 128 * 255 gives 128.
		/// </summary>
		internal static int Multiply(int backdrop, int source)
		{
			int n = backdrop * source + 128;
			return (n + (n >> 8)) >> 8;
		}

		internal static int Screen(int backdrop, int source)
		{
			return backdrop + source - Multiply(backdrop, source);
		}

		/// <summary>
		/// A source up to 127 is doubled and multiplied. A higher source is doubled, reduced by 255
		/// and screened, so 200 becomes Screen(backdrop, 145).
		/// </summary>
		internal static int HardLight(int backdrop, int source)
		{
			int n = source << 1;

			if (source <= 127)
			{
				return Multiply(backdrop, n);
			}

			return Screen(backdrop, n - 255);
		}

		internal static int ColorDodge(int backdrop, int source)
		{
			// After inversion, a source of 255 gives 0. Any non-negative backdrop then takes the
			// 255 branch before the division can run.
			source = 255 - source;

			if (backdrop == 0)
			{
				return 0;
			}

			if (backdrop >= source)
			{
				return 255;
			}

			// Rounded 255 * backdrop / source, where the added source supplies the half for
			// rounding; backdrop 100 with an inverted source of 200 gives 51200 / 400 = 128.
			return (510 * backdrop + source) / (source << 1);
		}

		internal static int ColorBurn(int backdrop, int source)
		{
			backdrop = 255 - backdrop;

			if (backdrop == 0)
			{
				return 255;
			}

			// This branch also catches source 0, which keeps the division below from dividing by
			// zero.
			if (backdrop >= source)
			{
				return 0;
			}

			// Example: backdrop 200 inverts to 55, and with source 110 the result is 255 - 28160 /
			// 220 = 127.
			return 255 - ((510 * backdrop + source) / (source << 1));
		}

		internal static int SoftLight(int backdrop, int source)
		{
			if (source < 128)
			{
				// Below 128, the backdrop is darkened by (255 - 2 * source) * backdrop * (255 -
				// backdrop), with each product scaled back by Multiply.
				return backdrop - Multiply(Multiply(255 - (source << 1), backdrop), 255 - backdrop);
			}

			int n;

			// A dark backdrop uses the polynomial ((16B - 12)B + 4)B, kept on the 0 to 255 scale.
			// A brighter one uses 255 * sqrt(backdrop / 255), which is computed as sqrt(255 *
			// backdrop).
			if (backdrop < 64)
			{
				n = Multiply(Multiply((backdrop << 4) - 12 * 255, backdrop) + 4 * 255, backdrop);
			}
			else
			{
				n = (int)Math.Sqrt(255.0 * backdrop);
			}

			return backdrop + Multiply((source << 1) - 255, n - backdrop);
		}

		/// <summary>
		/// Keeps the source colour's channel differences but moves its luminosity to the
		/// backdrop's.
		/// </summary>
		internal static void BlendColor(int backdropRed, int backdropGreen, int backdropBlue, int sourceRed, int sourceGreen, int sourceBlue, out int red, out int green, out int blue)
		{
			SetLuminosity(sourceRed, sourceGreen, sourceBlue, backdropRed, backdropGreen, backdropBlue, out red, out green, out blue);
		}

		internal static void BlendHue(int backdropRed, int backdropGreen, int backdropBlue, int sourceRed, int sourceGreen, int sourceBlue, out int red, out int green, out int blue)
		{
			// First gives the source the backdrop's luminosity, then gives that result the
			// backdrop's saturation.
			SetLuminosity(sourceRed, sourceGreen, sourceBlue, backdropRed, backdropGreen, backdropBlue, out int i, out int j, out int k);
			SetSaturation(i, j, k, backdropRed, backdropGreen, backdropBlue, out red, out green, out blue);
		}
		
		internal static void SetLuminosity(int red, int green, int blue, int lumRed, int lumGreen, int lumBlue, out int resultRed, out int resultGreen, out int resultBlue)
		{
			// Luma weights 77, 151 and 28 add up to 256, so b is the rounded luma difference that
			// gets added to every channel.
			int b = ((lumRed - red) * 77 + (lumGreen - green) * 151 + (lumBlue - blue) * 28 + 128) >> 8;
			int w;
			int r = red + b;
			int g = green + b;
			int c = blue + b;

			// For channel sums in -256 to 511, bit 8 is set exactly when the value lies outside 0
			// to 255.
			if (((r | g | c) & 256) != 0)
			{
				int h = (lumRed * 77 + lumGreen * 151 + lumBlue * 28 + 128) >> 8;

				if (b > 0)
				{
					int x = Math.Max(r, Math.Max(g, c));
					// w is a 16.16 factor that pulls the largest channel down to exactly 255
					// around the luma h, while smaller channels shrink toward h; a red of 375 with
					// h = 200 ends at 255.
					w = ((255 - h) << 16) / (x - h);
				}
				else // b is less than or equal to zero.
				{
					int m = Math.Min(r, Math.Min(g, c));
					w = (h << 16) / (h - m);
				}

				r = h + ((r - h) * w + 32768 >> 16);
				g = h + ((g - h) * w + 32768 >> 16);
				c = h + ((c - h) * w + 32768 >> 16);
			}

			resultRed = r;
			resultGreen = g;
			resultBlue = c;
		}

		internal static void SetSaturation(int red, int green, int blue, int satRed, int satGreen, int satBlue, out int resultRed, out int resultGreen, out int resultBlue)
		{
			int m = Math.Min(red, Math.Min(green, blue));
			int x = Math.Max(red, Math.Max(green, blue));

			if (m == x) // grayscale.
			{
				resultRed = green;
				resultGreen = green;
				resultBlue = green;
				return;
			}
			
			int f = Math.Min(satRed, Math.Min(satGreen, satBlue));

			// w is the target range (max - min of the sat colour) over the current range, in 16.16
			// form. The grayscale return above keeps x - m positive.
			int w = ((Math.Max(satRed, Math.Max(satGreen, satBlue)) - f) << 16) / (x - m);
			int b = (red * 77 + green * 151 + blue * 28 + 128) >> 8;

			int r = b + ((red - b) * w + 32768 >> 16);
			int g = b + ((green - b) * w + 32768 >> 16);
			int c = b + ((blue - b) * w + 32768 >> 16);

			if (((r | g | c) & 256) != 0) // out of range 0 to 255.
			{
				int x2, x3;

				int k = Math.Min(r, Math.Min(g, c));
				int x1 = Math.Max(r, Math.Max(g, c));

				// x2 scales the lowest channel up to 0, and x3 scales the highest down to 255.
				// Taking the smaller factor satisfies both limits.
				if (k < 0)
				{
					x2 = (b << 16) / (b - k);
				}
				else
				{
					x2 = (1 << 16);
				}

				if (x1 > 255)
				{
					x3 = ((255 - b) << 16) / (x1 - b);
				}
				else
				{
					x3 = (1 << 16);
				}

				w = Math.Min(x2, x3);
				r = b + ((r - b) * w + 32768 >> 16);
				g = b + ((g - b) * w + 32768 >> 16);
				c = b + ((c - b) * w + 32768 >> 16);
			}

			resultRed = r;
			resultGreen = g;
			resultBlue = c;
		}

		#endregion


		#region [MivaFen.Render.Win.ColorBlending] Constructors

		public ColorBlending()
		{
			// Default Constructor.
		}

		#endregion

	}
}

#endregion


#region [MivaFen.Render.Win.RenderConstants] 

namespace MivaFen.Render.Win
{
	internal class RenderConstants
	{

		#region [MivaFen.Render.Win.RenderConstants] | Fields : Internal 

		/// <summary>
		/// Bounds of ±1048576 (2^20).
		/// </summary>
		internal const int MinFixedValue = -(1 << 20); // -2^20
		internal const int MaxFixedValue = 1 << 20;
		internal const double DoubleEpsilon = 2.220446049250313e-16; // 2^-52
		internal const double SquareRootOfTwo = 1.4142135623730951;
		internal const int WordBits = 32;
		internal const float Pi = (float)Math.PI;
		internal const int UpperLimit = 17;
		internal const int LowerLimit = 15;
		internal const int ColorLevels = 1 << 8;
		internal const int ColorShift = 1 << 3;
		internal const int ColorScale = 1 << 8;
		internal const int ColorMax = (1 << 8) - 1; // 0xFF 
		/// <summary>
		/// Twelve fractional bits, with FractionScale = 1 &lt;&lt; FractionShift and FractionMask =
		/// FractionScale - 1. A raw value of 6144 splits into 6144 &gt;&gt; 12 = 1 and 6144 &amp;
		/// 4095 = 2048, which is half of 4096.
		/// </summary>
		internal const int FractionShift = (1 << 2) * 3; // 0xC
		internal const int FractionScale = 1 << 12; // 0x1000
		internal const int FractionMask = (1 << 12) - 1; // 0xFFF

		#endregion

	}
}

#endregion
