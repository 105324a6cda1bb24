/*
 * Composites masked spans with the premultiplied difference blend: each color channel becomes s +
 * d - 2*min(s*da, d*sa)/255, and alpha becomes sa + da - sa*da/255. Only the four
 * UnregisterSolution overloads are overridden. They cover packed ARGB ints and 4-byte pixels with
 * alpha in the last byte, each taking either a source buffer or a single color; every other method
 * falls through to MethodStack. Pixels with a zero mask, or whose mask-scaled alpha rounds to
 * zero, are left untouched.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class Node : MethodStack
	{
		/// <summary>
		/// Reads source and destination as packed ints with alpha in bits 24–31 and color in bits
		/// 16–23, 8–15 and 0–7, and writes the blended pixel back in place.
		/// </summary>
		internal override void UnregisterSolution(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					var src_a = (byte)(source[sourceOffset + i] >> 24);
					var src = (byte)(source[sourceOffset + i] >> 16);
					var src2 = (byte)(source[sourceOffset + i] >> 8);
					var src3 = (byte)source[sourceOffset + i];
					// Partial coverage scales all four source channels alike, which keeps them
					// premultiplied; e.g. mask 128 turns a channel of 200 into (200*128+255)>>8 =
					// 25855>>8 = 100. At mask 255 the scaling is skipped.
					if (mask[maskOffset + i] < 255)
					{
						src = (byte)((src * (uint)mask[maskOffset + i] + 255) >> 8);
						src2 = (byte)((src2 * (uint)mask[maskOffset + i] + 255) >> 8);
						src3 = (byte)((src3 * (uint)mask[maskOffset + i] + 255) >> 8);
						src_a = (byte)((src_a * (uint)mask[maskOffset + i] + 255) >> 8);
					}
					if (src_a != 0)
					{
						byte b = (byte)(destination[destinationOffset + i] >> 24);
						byte b2 = (byte)(destination[destinationOffset + i] >> 16);
						byte b3 = (byte)(destination[destinationOffset + i] >> 8);
						byte b4 = (byte)destination[destinationOffset + i];
						// Because + binds tighter than >>, this computes s + d - ((2*min +
						// 255)>>8); e.g. s=100, sa=128, d=200, da=255 gives min(25500, 25600) =
						// 25500, then 51255>>8 = 200, so the channel becomes 100.
						b2 = (byte)(src + b2 - ((2 * Math.Min((uint)(src * b), (uint)(b2 * src_a)) + 255 >> 8)));
						b3 = (byte)(src2 + b3 - ((2 * Math.Min((uint)(src2 * b), (uint)(b3 * src_a)) + 255 >> 8)));
						b4 = (byte)(src3 + b4 - ((2 * Math.Min((uint)(src3 * b), (uint)(b4 * src_a)) + 255 >> 8)));
						// Alpha is updated after the color channels because they still need the
						// old destination alpha b; with sa=128 and b=255 the result is 383 - 128 =
						// 255.
						b = (byte)(src_a + b - ((src_a * (uint)b + 255) >> 8));
						// The four fields do not overlap, so the additions act as bitwise ORs even
						// when b<<24 is negative.
						destination[destinationOffset + i] = (b << 24) + (b2 << 16) + (b3 << 8) + b4;
					}
				}
			}
		}

		/// <summary>
		/// Same blend with one packed ARGB color for every pixel; the color is unpacked again
		/// inside the loop, so each pixel's mask scaling starts from the unscaled channels.
		/// </summary>
		internal override void UnregisterSolution(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					var src_a = (byte)(color >> 24);
					var src = (byte)(color >> 16);
					var src2 = (byte)(color >> 8);
					var src3 = (byte)color;
					if (mask[maskOffset + i] < 255)
					{
						src = (byte)((src * (uint)mask[maskOffset + i] + 255) >> 8);
						src2 = (byte)((src2 * (uint)mask[maskOffset + i] + 255) >> 8);
						src3 = (byte)((src3 * (uint)mask[maskOffset + i] + 255) >> 8);
						src_a = (byte)((src_a * (uint)mask[maskOffset + i] + 255) >> 8);
					}
					if (src_a != 0)
					{
						byte b = (byte)(destination[destinationOffset + i] >> 24);
						byte b2 = (byte)(destination[destinationOffset + i] >> 16);
						byte b3 = (byte)(destination[destinationOffset + i] >> 8);
						byte b4 = (byte)destination[destinationOffset + i];
						b2 = (byte)(src + b2 - ((2 * Math.Min((uint)(src * b), (uint)(b2 * src_a)) + 255 >> 8)));
						b3 = (byte)(src2 + b3 - ((2 * Math.Min((uint)(src2 * b), (uint)(b3 * src_a)) + 255 >> 8)));
						b4 = (byte)(src3 + b4 - ((2 * Math.Min((uint)(src3 * b), (uint)(b4 * src_a)) + 255 >> 8)));
						b = (byte)(src_a + b - ((src_a * (uint)b + 255) >> 8));
						destination[destinationOffset + i] = (b << 24) + (b2 << 16) + (b3 << 8) + b4;
					}
				}
			}
		}

		/// <summary>
		/// Both buffers hold four bytes per pixel, with color in bytes 0–2 and alpha in byte 3, so
		/// pixel i starts at offset + 4*i.
		/// </summary>
		internal override void UnregisterSolution(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					var src = source[sourceOffset + 4 * i];
					var src2 = source[sourceOffset + 4 * i + 1];
					var src3 = source[sourceOffset + 4 * i + 2];
					var src_a = source[sourceOffset + 4 * i + 3];
					if (mask[maskOffset + i] < 255)
					{
						src = (byte)((src * (uint)mask[maskOffset + i] + 255) >> 8);
						src2 = (byte)((src2 * (uint)mask[maskOffset + i] + 255) >> 8);
						src3 = (byte)((src3 * (uint)mask[maskOffset + i] + 255) >> 8);
						src_a = (byte)((src_a * (uint)mask[maskOffset + i] + 255) >> 8);
					}
					if (src_a != 0)
					{
						byte b = destination[destinationOffset + 4 * i + 0];
						byte b2 = destination[destinationOffset + 4 * i + 1];
						byte b3 = destination[destinationOffset + 4 * i + 2];
						byte b4 = destination[destinationOffset + 4 * i + 3];
						// Here b4 is the destination alpha and b is the first color byte, the
						// reverse of the int overload's naming, but the formula is the same.
						b = (byte)(src + b - ((2 * Math.Min((uint)(src * b4), (uint)(b * src_a)) + 255) >> 8));
						b2 = (byte)(src2 + b2 - ((2 * Math.Min((uint)(src2 * b4), (uint)(b2 * src_a)) + 255) >> 8));
						b3 = (byte)(src3 + b3 - ((2 * Math.Min((uint)(src3 * b4), (uint)(b3 * src_a)) + 255) >> 8));
						b4 = (byte)(src_a + b4 - ((src_a * (uint)b4 + 255) >> 8));
						destination[destinationOffset + 4 * i + 0] = b;
						destination[destinationOffset + 4 * i + 1] = b2;
						destination[destinationOffset + 4 * i + 2] = b3;
						destination[destinationOffset + 4 * i + 3] = b4;
					}
				}
			}
		}

		/// <summary>
		/// The packed color's bits 16–23, 8–15 and 0–7 are blended into bytes 0, 1 and 2, and bits
		/// 24–31 into byte 3, of each 4-byte destination pixel.
		/// </summary>
		internal override void UnregisterSolution(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					var src_a = (byte)(color >> 24);
					var src = (byte)(color >> 16);
					var src2 = (byte)(color >> 8);
					var src3 = (byte)color;
					if (mask[maskOffset + i] < 255)
					{
						src = (byte)((src * (uint)mask[maskOffset + i] + 255) >> 8);
						src2 = (byte)((src2 * (uint)mask[maskOffset + i] + 255) >> 8);
						src3 = (byte)((src3 * (uint)mask[maskOffset + i] + 255) >> 8);
						src_a = (byte)((src_a * (uint)mask[maskOffset + i] + 255) >> 8);
					}
					if (src_a != 0)
					{
						byte b = destination[destinationOffset + 4 * i];
						byte b2 = destination[destinationOffset + 4 * i + 1];
						byte b3 = destination[destinationOffset + 4 * i + 2];
						byte b4 = destination[destinationOffset + 4 * i + 3];
						b = (byte)(src + b - ((2 * Math.Min((uint)(src * b4), (uint)(b * src_a)) + 255) >> 8));
						b2 = (byte)(src2 + b2 - ((2 * Math.Min((uint)(src2 * b4), (uint)(b2 * src_a)) + 255) >> 8));
						b3 = (byte)(src3 + b3 - ((2 * Math.Min((uint)(src3 * b4), (uint)(b3 * src_a)) + 255) >> 8));
						b4 = (byte)(src_a + b4 - ((src_a * (uint)b4 + 255) >> 8));
						destination[destinationOffset + 4 * i] = b;
						destination[destinationOffset + 4 * i + 1] = b2;
						destination[destinationOffset + 4 * i + 2] = b3;
						destination[destinationOffset + 4 * i + 3] = b4;
					}
				}
			}
		}
	}
}
