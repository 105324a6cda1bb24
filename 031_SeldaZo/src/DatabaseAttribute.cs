/*
 * Static integer helpers for 8-bit channel arithmetic, where 255 or 256 is full intensity and
 * products are mostly rescaled by >> 8. The two-argument functions combine one channel with
 * another. SearchAspect, a rounded product divided by about 255, is reused by DisconnectPage,
 * AllocateStub and AllocateProject. The six-argument methods take two RGB triples and return a
 * third through out parameters; ChangeDialog and EditRegistry are composed from FormatRegistry and
 * EnablePath.
 */
using System;
using System.Linq;

namespace SeldaZo
{
	internal class DatabaseAttribute
	{
		internal static int EditEmulator(int source)
		{
			// Maps 0..255 onto 0..256 so a full value can multiply and then shift by 8: 255 gives
			// 256, 128 gives 129, and 127 stays 127.
			return source + (source >> 7);
		}

		internal static int TestPartition(int first, int second)
		{
			return first * second >> 8;
		}

		internal static int NavigateForm(int first, int second, int third, int fourth)
		{
			return (first * second >> 8) + (third * fourth >> 8);
		}

		internal static int ConnectOptions(int first, int second, int third, int fourth)
		{
			// Each byte of first and third is weighted by second and fourth and summed, and the
			// byte cast wraps any sum above 255; e.g. 200 at 128 plus 100 at 128 gives 100 + 50 =
			// 150.
			int num = (byte)(((first >> 24 & 255) * second >> 8) + ((third >> 24 & 255) * fourth >> 8));
			int num2 = (byte)(((first >> 16 & 255) * second >> 8) + ((third >> 16 & 255) * fourth >> 8));
			int num3 = (byte)(((first >> 8 & 255) * second >> 8) + ((third >> 8 & 255) * fourth >> 8));
			int num4 = (byte)(((first & 255) * second >> 8) + ((third & 255) * fourth >> 8));
			return (num << 24) + (num2 << 16) + (num3 << 8) + num4;
		}

		internal static int SortBookmark(int first, int second, int third, int fourth)
		{
			// Same per-byte weighted sum as ConnectOptions.
			int num = (byte)(((first >> 24 & 255) * second >> 8) + ((third >> 24 & 255) * fourth >> 8));
			int num2 = (byte)(((first >> 16 & 255) * second >> 8) + ((third >> 16 & 255) * fourth >> 8));
			int num3 = (byte)(((first >> 8 & 255) * second >> 8) + ((third >> 8 & 255) * fourth >> 8));
			int num4 = (byte)(((first & 255) * second >> 8) + ((third & 255) * fourth >> 8));
			return (num << 24) + (num2 << 16) + (num3 << 8) + num4;
		}

		internal static int ListBitmap(int first, int second, int third)
		{
			// Moves from second toward first by third/256: first 200, second 100 and third 128
			// give (12800 + 25600) >> 8 = 150.
			return ((first - second) * third + (second << 8)) >> 8;
		}

		internal static int SearchAspect(int source, int divisor)
		{
			// Adding 128 and then num >> 8 before the last shift rounds a*b/255: 255*255 gives
			// 65153, then (65153 + 254) >> 8 = 255.
			int num = source * divisor + 128;
			return (num + (num >> 8)) >> 8;
		}

		internal static int DisconnectPage(int source, int divisor)
		{
			// Computes a + b - a*b/255; 128 and 128 give 128 + 128 - 64 = 192.
			return source + divisor - SearchAspect(source, divisor);
		}

		internal static int AllocateStub(int source, int divisor)
		{
			// After doubling, inputs up to 127 use the plain product and inputs from 128 use
			// DisconnectPage with 2*divisor - 255.
			divisor <<= 1;
			if (divisor > 255)
			{
				return DisconnectPage(source, divisor - 255);
			}
			return SearchAspect(source, divisor);
		}

		internal static int UncheckPlugin(int source, int value)
		{
			// value is inverted first; a zero source gives 0, and a source at or above the
			// inverted value gives 255, which also covers an inverted value of 0 for non-negative
			// source.
			value = 255 - value;
			if (source == 0)
			{
				return 0;
			}
			if (source >= value)
			{
				return 255;
			}
			// Rounded 255*source/value: source 50 with an inverted value of 100 gives (25500 +
			// 100) / 200 = 128.
			return (510 * source + value) / (value << 1);
		}

		internal static int QuoteMethod(int source, int value)
		{
			// Mirror of UncheckPlugin: here source is inverted instead of value, and the rounded
			// quotient is subtracted from 255.
			source = 255 - source;
			if (source == 0)
			{
				return 255;
			}
			if (source >= value)
			{
				return 0;
			}
			return 255 - ((510 * source + value) / (value << 1));
		}

		internal static int AllocateProject(int source, int value)
		{
			// Below 128 the result lowers source by a nested product. From 128 it moves source
			// toward root, computed by nested SearchAspect products below 64 and by Math.Sqrt(255
			// * source) otherwise.
			if (value < 128)
			{
				return source - SearchAspect(SearchAspect(255 - (value << 1), source), 255 - source);
			}
			int root;
			if (source < 64)
			{
				root = SearchAspect(SearchAspect((source << 4) - 12 * 255, source) + 4 * 255, source);
			}
			else
			{
				root = (int)Math.Sqrt(255.0 * source);
			}
			return source + SearchAspect((value << 1) - 255, root - source);
		}

		internal static void ChangeDialog(int first, int second, int third, int fourth, int fifth, int sixth, out int firstOut, out int fourthOut, out int fifthOut)
		{
			// Shifts the second input triple to the weighted value of the first triple.
			FormatRegistry(fourth, fifth, sixth, first, second, third, out firstOut, out fourthOut, out fifthOut);
		}

		internal static void EditRegistry(int first, int second, int third, int fourth, int fifth, int sixth, out int firstOut, out int secondOut, out int thirdOut)
		{
			int num;
			int num2;
			int num3;
			// Gives the second triple the first's weighted value, then EnablePath rescales that
			// result's channel spread to the first triple's spread.
			FormatRegistry(fourth, fifth, sixth, first, second, third, out num, out num2, out num3);
			EnablePath(num, num2, num3, first, second, third, out firstOut, out secondOut, out thirdOut);
		}

		internal static void FormatRegistry(int first, int second, int third, int fourth, int fifth, int sixth, out int firstOut, out int secondOut, out int thirdOut)
		{
			// num is the weighted difference of the triples, using weights 77, 151 and 28, which
			// sum to 256; it is added to each channel of the first triple.
			int num = ((fourth - first) * 77 + (fifth - second) * 151 + (sixth - third) * 28 + 128) >> 8;
			int num2 = first + num;
			int num3 = second + num;
			int num4 = third + num;
			// Bit 8 is set for values 256..511 and, in two's complement, for -1..-256, so this
			// catches channels pushed out of range.
			if (((num2 | num3 | num4) & 256) != 0)
			{
				int num5 = (fourth * 77 + fifth * 151 + sixth * 28 + 128) >> 8;
				int num6;
				if (num > 0)
				{
					int num7 = Math.Max(num2, Math.Max(num3, num4));
					// 16.16 factor that brings the extreme channel back to the bound while keeping
					// num5, the second triple's weighted value, fixed.
					num6 = ((255 - num5 << 16) / (num7 - num5));
				}
				else
				{
					int num8 = Math.Min(num2, Math.Min(num3, num4));
					num6 = (num5 << 16) / (num5 - num8);
				}
				num2 = num5 + ((num2 - num5) * num6 + 32768 >> 16);
				num3 = num5 + ((num3 - num5) * num6 + 32768 >> 16);
				num4 = num5 + ((num4 - num5) * num6 + 32768 >> 16);
			}
			firstOut = num2;
			secondOut = num3;
			thirdOut = num4;
		}

		internal static void EnablePath(int first, int second, int third, int fourth, int fifth, int sixth, out int firstOut, out int secondOut, out int thirdOut)
		{
			int num = Math.Min(first, Math.Min(second, third));
			int num2 = Math.Max(first, Math.Max(second, third));
			// A flat triple has no spread to scale, so all three outputs take its value.
			if (num == num2)
			{
				firstOut = second;
				secondOut = second;
				thirdOut = second;
				return;
			}
			int num3 = Math.Min(fourth, Math.Min(fifth, sixth));
			// Ratio of the second triple's spread to the first triple's spread, in 16.16, applied
			// around the weighted value num5.
			int num4 = (Math.Max(fourth, Math.Max(fifth, sixth)) - num3 << 16) / (num2 - num);
			int num5 = first * 77 + second * 151 + third * 28 + 128 >> 8;
			int num6 = num5 + ((first - num5) * num4 + 32768 >> 16);
			int num7 = num5 + ((second - num5) * num4 + 32768 >> 16);
			int num8 = num5 + ((third - num5) * num4 + 32768 >> 16);
			if (((num6 | num7 | num8) & 256) != 0)
			{
				int num9 = Math.Min(num6, Math.Min(num7, num8));
				int num10 = Math.Max(num6, Math.Max(num7, num8));
				int num11;
				if (num9 < 0)
				{
					num11 = (num5 << 16) / (num5 - num9);
				}
				else
				{
					num11 = 65536;
				}
				int num12;
				if (num10 > 255)
				{
					num12 = ((255 - num5 << 16) / (num10 - num5));
				}
				else
				{
					num12 = 65536;
				}
				// Takes the smaller of the factors that keep the lowest channel at or above 0 and
				// the highest at or below 255.
				num4 = Math.Min(num11, num12);
				num6 = num5 + ((num6 - num5) * num4 + 32768 >> 16);
				num7 = num5 + ((num7 - num5) * num4 + 32768 >> 16);
				num8 = num5 + ((num8 - num5) * num4 + 32768 >> 16);
			}
			firstOut = num6;
			secondOut = num7;
			thirdOut = num8;
		}
	}
}
