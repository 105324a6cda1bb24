/*
 * Integer helpers for 8-bit colour maths and blend modes, where channels run 0..255. The separable
 * blends work one channel at a time, while BlendColor and BlendHue chain SetLuminosity and
 * SetSaturation, which shift or rescale a colour around its weighted luminance and pull
 * overflowing results back into range.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class BitmapFactory
	{
		internal static int FastRound (int value)
		{
			// Adds value/128, so 255 becomes 256 and 128 becomes 129.
			return value + (value >> 7);
		}

		internal static int FastMul (int u, int v)
		{
			return (u * v) >> 8;
		}

		internal static int FastMadd (int u, int v, int w, int t)
		{
			return ((u * v) >> 8) + ((w * t) >> 8);
		}

		internal static int FastByteMadd (int u, int v, int w, int t)
		{
			// Each byte lane of u and w is weighted by v and t separately, and the byte cast keeps
			// only the low eight bits of each lane's sum.
			byte u3 = (byte)(((u >> 24 & 0xff) * v >> 8) + ((w >> 24 & 0xff) * t >> 8));
			byte u2 = (byte)(((u >> 16 & 0xff) * v >> 8) + ((w >> 16 & 0xff) * t >> 8));
			byte u1 = (byte)(((u >> 8 & 0xff) * v >> 8) + ((w >> 8 & 0xff) * t >> 8));
			byte u0 = (byte)(((u & 0xff) * v >> 8) + ((w & 0xff) * t >> 8));

			return (u3 << 24) + (u2 << 16) + (u1 << 8) + u0;
		}

		internal static int FastColorMadd (int u, int v, int w, int t)
		{
			byte u3 = (byte)(((u >> 24 & 0xff) * v >> 8) + ((w >> 24 & 0xff) * t >> 8));
			byte u2 = (byte)(((u >> 16 & 0xff) * v >> 8) + ((w >> 16 & 0xff) * t >> 8));
			byte u1 = (byte)(((u >> 8 & 0xff) * v >> 8) + ((w >> 8 & 0xff) * t >> 8));
			byte u0 = (byte)(((u & 0xff) * v >> 8) + ((w & 0xff) * t >> 8));

			return (u3 << 24) + (u2 << 16) + (u1 << 8) + u0;
		}

		// linear interpolation: v + (u - v) * t / 256
		internal static int FastLerp (int u, int v, int t)
		{
			// Example: u=200, v=100, t=128 gives (12800 + 25600) >> 8 = 150.
			return ((u - v) * t + (v << 8)) >> 8;
		}

		// rounded u * v / 255
		internal static int FastMul255 (int u, int v)
		{
			// Adding 128 rounds, and adding l_UV >> 8 before the last shift approximates division
			// by 255: 255 × 255 gives 65153, then (65153 + 254) >> 8 = 255.
			var l_UV = u * v + 128;
			return (l_UV + (l_UV >> 8)) >> 8;
		}

		internal static int BlendScreen (int b, int s)
		{
			return b + s - FastMul255 (b, s);
		}

		internal static int BlendHardLight (int b, int s)
		{
			// Below the midpoint the doubled source multiplies the backdrop; above it the backdrop
			// is screened with 2s − 255, so s=200 screens with 145.
			int l_Double = s << 1;
			if (s <= 127)
				return FastMul255 (b, l_Double);

			return BlendScreen (b, l_Double - 255);
		}

		internal static int BlendColorDodge (int b, int s)
		{
			// With the inverted source s', b=0 stays 0 and b ≥ s' saturates, so the division never
			// sees s' = 0; b=50, s=155 gives (25500 + 100) / 200 = 128.
			s = 255 - s;
			if (b == 0)
				return 0;
			if (b >= s)
				return 255;

			return (510 * b + s) / (s << 1);
		}

		internal static int BlendColorBurn (int b, int s)
		{
			// Mirrors the dodge on the inverted backdrop; s=0 always returns before the division.
			b = 255 - b;
			if (b == 0)
				return 255;
			if (b >= s)
				return 0;

			return 255 - (510 * b + s) / (s << 1);
		}

		internal static int BlendSoftLight (int b, int s)
		{
			// For a dark source the backdrop is lowered by (255 − 2s)·b·(255 − b), scaled twice by
			// 1/255.
			if (s < 128)
				return b - FastMul255 (FastMul255 (255 - (s << 1), b), 255 - b);

			int l_Value;
			// The target is a polynomial in b below 64 and √(255·b) otherwise, and the result
			// moves b toward it by (2s − 255)/255.
			if (b < 64)
				l_Value = FastMul255 (FastMul255 ((b << 4) - 12 * 255, b) + 4 * 255, b);
			else
				l_Value = (int)Math.Sqrt (255.0 * b);

			return b + FastMul255 ((s << 1) - 255, l_Value - b);
		}

		internal static void BlendColor (int br, int bg, int bb, int sr, int sg, int sb, out int red_out, out int green_out, out int blue_out)
		{
			SetLuminosity (sr, sg, sb, br, bg, bb, out red_out, out green_out, out blue_out);
		}

		internal static void BlendHue (int br, int bg, int bb, int sr, int sg, int sb, out int red_out, out int green_out, out int blue_out)
		{
			int l_Red, l_Green, l_Blue;
			// The source first takes the backdrop's luminance, then its spread is rescaled to the
			// backdrop's max − min.
			SetLuminosity (sr, sg, sb, br, bg, bb, out l_Red, out l_Green, out l_Blue);
			SetSaturation (l_Red, l_Green, l_Blue, br, bg, bb, out red_out, out green_out, out blue_out);
		}

		internal static void SetLuminosity (int red, int green, int blue, int lum_red, int lum_green, int lum_blue, out int red_out, out int green_out, out int blue_out)
		{
			// Weights 77, 151 and 28 sum to 256, so this is a rounded luminance difference added
			// equally to every channel.
			int l_Delta = ((lum_red - red) * 77 + (lum_green - green) * 151 + (lum_blue - blue) * 28 + 128) >> 8;
			int l_Scale;
			int l_Red = red + l_Delta;
			int l_Green = green + l_Delta;
			int l_Blue = blue + l_Delta;

			// Bit 8 is set for any value in −256..−1 or 256..511, flagging channels pushed outside
			// 0..255.
			if (((l_Red | l_Green | l_Blue) & 256) != 0) {
				int l_Lum = (lum_red * 77 + lum_green * 151 + lum_blue * 28 + 128) >> 8;
				if (l_Delta > 0) {
					int l_Max = Math.Max (l_Red, Math.Max (l_Green, l_Blue));
					// A 16.16 scale toward the target luminance that lands the brightest channel
					// on 255, or for a negative delta the darkest on 0.
					l_Scale = ((255 - l_Lum) << 16) / (l_Max - l_Lum);
				} else {
					int l_Min = Math.Min (l_Red, Math.Min (l_Green, l_Blue));
					l_Scale = (l_Lum << 16) / (l_Lum - l_Min);
				}
				l_Red = l_Lum + (((l_Red - l_Lum) * l_Scale + 32768) >> 16);
				l_Green = l_Lum + (((l_Green - l_Lum) * l_Scale + 32768) >> 16);
				l_Blue = l_Lum + (((l_Blue - l_Lum) * l_Scale + 32768) >> 16);
			}

			red_out = l_Red;
			green_out = l_Green;
			blue_out = l_Blue;
		}

		internal static void SetSaturation (int red, int green, int blue, int sat_red, int sat_green, int sat_blue, out int red_out, out int green_out, out int blue_out)
		{
			int l_Min = Math.Min (red, Math.Min (green, blue));
			int l_Max = Math.Max (red, Math.Max (green, blue));
			if (l_Min == l_Max) {
				red_out = green;
				green_out = green;
				blue_out = green;
				return;
			}

			int l_SatMin = Math.Min (sat_red, Math.Min (sat_green, sat_blue));
			int l_SatMax = Math.Max (sat_red, Math.Max (sat_green, sat_blue));
			// Target spread over current spread in 16.16: a spread of 40 against a target of 80
			// gives 131072, doubling each channel's distance from the luminance.
			int l_Scale = ((l_SatMax - l_SatMin) << 16) / (l_Max - l_Min);
			int l_Lum = (red * 77 + green * 151 + blue * 28 + 128) >> 8;
			int l_Red = l_Lum + (((red - l_Lum) * l_Scale + 32768) >> 16);
			int l_Green = l_Lum + (((green - l_Lum) * l_Scale + 32768) >> 16);
			int l_Blue = l_Lum + (((blue - l_Lum) * l_Scale + 32768) >> 16);

			if (((l_Red | l_Green | l_Blue) & 256) != 0) {
				int l_LowScale, l_HighScale;
				int l_NewMin = Math.Min (l_Red, Math.Min (l_Green, l_Blue));
				int l_NewMax = Math.Max (l_Red, Math.Max (l_Green, l_Blue));
				// On overflow, the smaller of the scales that bring the minimum to 0 and the
				// maximum to 255 is reapplied around the same luminance.
				if (l_NewMin < 0)
					l_LowScale = (l_Lum << 16) / (l_Lum - l_NewMin);
				else
					l_LowScale = 65536;
				if (l_NewMax > 255)
					l_HighScale = ((255 - l_Lum) << 16) / (l_NewMax - l_Lum);
				else
					l_HighScale = 65536;

				l_Scale = Math.Min (l_LowScale, l_HighScale);
				l_Red = l_Lum + (((l_Red - l_Lum) * l_Scale + 32768) >> 16);
				l_Green = l_Lum + (((l_Green - l_Lum) * l_Scale + 32768) >> 16);
				l_Blue = l_Lum + (((l_Blue - l_Lum) * l_Scale + 32768) >> 16);
			}

			red_out = l_Red;
			green_out = l_Green;
			blue_out = l_Blue;
		}
	}
}
