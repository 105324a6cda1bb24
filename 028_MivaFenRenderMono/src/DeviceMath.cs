/*
 * Integer colour arithmetic on channel values from 0 to 255. It provides fixed-point multiplies
 * that shift by 8 bits, blends of colours packed into one int, separable blend-mode formulas
 * (screen, overlay, dodge, burn, soft light), and the luminosity and saturation transfers used by
 * non-separable modes. Screen, Overlay and SoftLight build on MultiplyDiv255. ApplyLuminosity and
 * ApplyLuminosityAndSaturation route through SetLuminosity and SetSaturation. Every member except
 * the empty constructor is static, and none keeps state, so they can be called in any order.
 */
using System;

namespace MivaFen.Render.Mono
{
	internal class DeviceMath
	{
		public DeviceMath()
		{
			
		}

		/// <summary>
		/// Maps 0..255 onto 0..256 so that a later shift by 8 can give back the full value: 255
		/// becomes 256, 128 becomes 129, and anything up to 127 is unchanged.
		/// </summary>
		internal static int Scale255To256(int firstValue)
		{
			return firstValue + (firstValue >> 7);
		}
		/// <summary>
		/// Multiplies, then divides by 256 with truncation; a secondValue of 256 returns firstValue
		/// unchanged.
		/// </summary>
		internal static int MultiplyShift(int firstValue, int secondValue)
		{
			return (firstValue * secondValue) >> 8;
		}

		/// <summary>
		/// Each product is shifted on its own, so each term truncates before the two are added.
		/// </summary>
		internal static int WeightedSum(int firstValue, int colorCode1, int secondValue, int colorCode2)
		{
			return ((firstValue * colorCode1) >> 8) + ((secondValue * colorCode2) >> 8);
		}

		/// <summary>
		/// Treats each int as four bytes, r, g, b, a from the top byte down, and weights each
		/// channel as in WeightedSum. The mask after each shift drops the sign bits that an
		/// arithmetic shift brings in for negative ints. The byte cast keeps only the low 8 bits,
		/// so a channel sum above 255 wraps rather than saturating; weights totalling at most 256
		/// keep every channel in range.
		/// </summary>
		internal static int BlendPackedColors(int firstValue, int colorCode1, int secondValue, int colorCode2)
		{
			byte r = (byte)(((((firstValue >> 24) & 0xff) * colorCode1) >> 8) + ((((secondValue >> 24) & 0xff) * colorCode2) >> 8));
			byte g = (byte)(((((firstValue >> 16) & 0xff) * colorCode1) >> 8) + ((((secondValue >> 16) & 0xff) * colorCode2) >> 8));
			byte b = (byte)(((((firstValue >> 8) & 0xff) * colorCode1) >> 8) + ((((secondValue >> 8) & 0xff) * colorCode2) >> 8));
			byte a = (byte)((((firstValue & 0xff) * colorCode1) >> 8) + (((secondValue & 0xff) * colorCode2) >> 8));
			return (((int)r << 24) + ((int)g << 16) + ((int)b << 8) + (int)a);
		}
		/// <summary>
		/// Computes the same per-channel weighted mix, with the same byte wrapping, as
		/// BlendPackedColors.
		/// </summary>
		internal static int MixPackedColors(int firstValue, int colorCode1,int secondValue, int colorCode2)
		{

			byte r = (byte)((((firstValue >> 24 & 0xff) * colorCode1) >> 8) + (((secondValue >> 24 & 0xff) * colorCode2) >> 8));
			byte g = (byte)((((firstValue >> 16 & 0xff) * colorCode1) >> 8) + (((secondValue >> 16 & 0xff) * colorCode2) >> 8));
			byte b = (byte)((((firstValue >> 8 & 0xff) * colorCode1) >> 8) + (((secondValue >> 8 & 0xff) * colorCode2) >> 8));
			byte a = (byte)((((firstValue & 0xff) * colorCode1) >> 8) + (((secondValue & 0xff) * colorCode2) >> 8));
			return ((r << 24) + (g << 16) + (b << 8) + a);
		}

		/// <summary>
		/// Moves firstValue toward value by secondValue/256: value 200, firstValue 100 and
		/// secondValue 128 give (12800 + 25600) &gt;&gt; 8 = 150.
		/// </summary>
		internal static int Interpolate(int value,int firstValue,int secondValue)
		{
			return (((value - firstValue) * secondValue) + (firstValue << 8)) >> 8;
		}

		/// <summary>
		/// Rounded a*b/255 without a division: adding 128, then adding v &gt;&gt; 8 before the
		/// final shift, approximates dividing by 255. 255*255 gives 255, and 128*128 gives 64.
		/// </summary>
		internal static int MultiplyDiv255(int firstValue, int secondValue)
		{
			int v = (firstValue * secondValue) + 0x80;
			return ((v + (v >> 8)) >> 8);
		}

		// Multiply, screen, and Overlay
		internal static int Screen(int firstValue, int secondValue)
		{
			// a + b - ab/255, so either input at 255 gives 255, and either input at 0 gives the
			// other input.
			return firstValue + secondValue - MultiplyDiv255(firstValue, secondValue);
		}
		internal static int Overlay(int firstValue, int secondValue)
		{
			// The doubled value can reach 510; the screen branch subtracts 255, bringing inputs
			// 128..255 to 1..255.
			int tmp =  secondValue << 1;
			// Doubles the second value and multiplies when it is low, or screens with the doubled
			// value less 255 when it is high.
			return (secondValue <= 127 ? MultiplyDiv255(firstValue, tmp) : Screen(firstValue, tmp - 255));
		}

		internal static int ColorDodge(int firstValue, int secondValue)
		{
			// Works on the complement of secondValue. The result is 255*firstValue/complement,
			// rounded, and it saturates at 255 once firstValue reaches the complement, which also
			// avoids dividing by zero when secondValue is 255. For example, firstValue 50 and
			// secondValue 155 give (25500 + 100) / 200 = 128.
			secondValue = 0xff - secondValue;
			if (firstValue == 0) return (0);
			return (firstValue >= secondValue ? 0xff : (510 * firstValue + secondValue) / (secondValue << 1));
		}
		internal static int ColorBurn(int firstValue, int secondValue)
		{
			// Mirrors ColorDodge on the complement of firstValue. A white firstValue returns 255,
			// and a complement at or above secondValue returns 0, which also covers secondValue 0
			// before the division. For example, firstValue 205 and secondValue 100 give 255 -
			// (25500 + 100) / 200 = 127.
			firstValue = 0xff - firstValue;
			if (firstValue == 0) return 0xff;
			return (firstValue >= secondValue ? 0 : 0xff - ((510 * firstValue + secondValue) / (secondValue << 1)));
		}
		internal static int SoftLight(int firstValue, int secondValue)
		{
			// With secondValue below 128, firstValue is darkened by a term proportional to (255 -
			// 2*secondValue) and (255 - firstValue). Otherwise it is lightened toward a curve: a
			// nested MultiplyDiv255 polynomial when firstValue is below 64, and
			// sqrt(255*firstValue) above. A firstValue of 0 or 255 comes back unchanged in every
			// branch.
			return (secondValue<128 ?(firstValue - MultiplyDiv255(MultiplyDiv255(0xff - (secondValue << 1), firstValue), 0xff - firstValue)) : ((firstValue<64) ? firstValue + MultiplyDiv255((secondValue << 1) - 0xff, MultiplyDiv255(MultiplyDiv255((firstValue << 4) - 12, firstValue) + 4, firstValue) - firstValue) : firstValue + MultiplyDiv255((secondValue << 1) - 0xff, (int)Math.Sqrt(255 * firstValue) - firstValue)));
		}

		#region CONVERT ROUTINES
		/// <summary>
		/// Calls SetLuminosity with the two colours swapped, so the result is the second colour
		/// shifted to the first colour's luminosity.
		/// </summary>
		internal static void ApplyLuminosity(int red1, int green1,
			int blue1, int red2, int green2, int blue2,
			out int red, out int green, out int blue)
		{
			SetLuminosity(red2, green2, blue2,
				red1, green1, blue1, out red, out green, out blue);
		}

		/// <summary>
		/// First gives the second colour the first colour's luminosity, then rescales it to the
		/// first colour's max-minus-min spread. SetSaturation scales around the luminosity of the
		/// colour it is given, so running it second keeps that luminosity, up to rounding.
		/// </summary>
		internal static void ApplyLuminosityAndSaturation(int red1, int green1,
			int blue1, int red2, int green2, int blue2,
			out int red, out int green, out int blue)
		{
			int rr, gg, bb;
			SetLuminosity(red2, green2, blue2, red1,
				green1, blue1, out rr, out gg, out bb);
			SetSaturation(rr, gg, bb, red1, green1, blue1, out red,
				out green, out blue);
		}

		/// <summary>
		/// Returns the first colour shifted so that its luminosity, weighted 77/151/28 out of 256
		/// for red/green/blue, matches the second colour's; the same offset is added to all three
		/// channels.
		/// </summary>
		internal static void SetLuminosity(int red1, int green1,
			int blue1, int red2, int green2, int blue2,
			out int red, out int green, out int blue)
		{
			int tmp;
			int rtmp, gtmp, btmp;

			// Difference of the two luminosities, rounded by adding 0x80 before the shift.
			tmp = (((red2 - red1) * 77 + (green2 - green1) * 151 +
				(blue2 - blue1) * 28) + 0x80) >> 8;

			rtmp = red1 + +tmp;
			gtmp = green1 + +tmp;
			btmp = blue1 + +tmp;

			//if the resultant color is not in cube renormalize it
			if (((rtmp | gtmp | btmp) & 0x100) != 0)
			{
				// For channels in 0..255 the offset lies within ±255, so each out-of-range value
				// from -255 to 510 has bit 8 set and each value in range has it clear; the test
				// above therefore catches exactly the overflow. ogs is the target luminosity, and
				// channels are scaled toward it in 16.16 fixed point until the offending channel
				// lands on 255 or 0.
				int ogs = (red2 * 77 + green2 * 151 + blue2 * 28 + 0x80) >> 8;
				int scale;
				if (tmp > 0)
				{
					//color has been brightened
					int max = Math.Max(rtmp, Math.Max(gtmp, btmp));
					// Example: (250,100,100) taking the luminosity of (200,200,200) gets offset
					// 55, giving (305,155,155). 305 trips the test, ogs is 200, and scale is (55
					// << 16) / 105 = 34328, so red lands on 255 and green and blue on 176.
					scale = ((0xff - ogs)<<16) / (max - ogs);
				}
				else
				{
					//color has been darkened
					int min = Math.Min(rtmp, Math.Min(gtmp, btmp));
					scale = (ogs<<16) / (ogs - min);
				}
				// 0x8000 is one half in 16.16, so each scaled offset is rounded.
				rtmp = ogs + (((rtmp - ogs) * scale + 0x8000) >> 16);
				gtmp = ogs + (((gtmp - ogs) * scale + 0x8000) >> 16);
				btmp = ogs + (((btmp - ogs) * scale + 0x8000) >> 16);
			}
			red = rtmp;
			green = gtmp;
			blue = btmp;
		}

		/// <summary>
		/// Returns the first colour with its channels' distances from its own luminosity scaled so
		/// that its max-minus-min range matches the second colour's.
		/// </summary>
		internal static void SetSaturation(int red1, int green1,
			int blue1, int red2, int green2, int blue2,
			out int red, out int green, out int blue)
		{
			int min = Math.Min(red1, Math.Min(green1, blue1));
			int max = Math.Max(red1, Math.Max(green1, blue1));
			int tmp;
			// A grey input has no spread to scale, and the division below would be by zero, so its
			// value comes back as is (green1 equals the other two here).
			if (min == max)
			{
				red = green1;
				green = green1;
				blue = green1;
				return;
			}
			int mi = Math.Min(red2, Math.Min(green2, blue2));
			// 16.16 ratio of the second range to the first: a target range of 50 against a current
			// range of 100 gives 32768, halving every distance from the luminosity.
			int scale = ((Math.Max(red2, Math.Max(green2, blue2)) - mi) << 16) / (max - min);
			tmp = (red1 * 77 + green1 * 151 + blue1 * 28 + 0x80) >> 8;
			int rtmp = tmp + ((((red1 - tmp) * scale + 0x8000) >> 16));
			int gtmp = tmp + ((((green1 - tmp) * scale + 0x8000) >> 16));
			int btmp = tmp + ((((blue1 - tmp) * scale + 0x8000) >> 16));

			//desaturate if a new r,g,b value is outside of the cube
			if (((rtmp | gtmp | btmp) & 0x100) != 0)
			{
				int smin = Math.Min(rtmp, Math.Min(gtmp, btmp));
				int smax = Math.Max(rtmp, Math.Max(gtmp, btmp));
				int scale1, scale2;
				// scale1 would bring the lowest channel to exactly 0 and scale2 the highest to
				// 255; the smaller is used so both fit. 0xff - tmp << 16 parses as (0xff - tmp) <<
				// 16, because shift binds more loosely than subtraction.
				if (smin < 0) scale1 = ((tmp  << 16) / (tmp - smin));
				else scale1 = 0x10000;
				if (smax > 0xff) scale2 = ((0xff - tmp << 16) / (smax - tmp));
				else scale2 = 0x10000;
				scale = Math.Min(scale1, scale2);
				rtmp = tmp + (((rtmp - tmp) * scale + 0x8000) >> 16);
				gtmp = tmp + (((gtmp - tmp) * scale + 0x8000) >> 16);
				btmp = tmp + (((btmp - tmp) * scale + 0x8000) >> 16);
			}
			red = rtmp;
			green = gtmp;
			blue = btmp;
		}
		#endregion
	}
}
