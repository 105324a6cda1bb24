/*
 * Composites masked spans with straight, non-premultiplied source-over blending across several
 * pixel layouts. The source weight w is the source alpha times the mask, over 255*255. When the
 * destination alpha is below 255, the output alpha becomes da + w - da*w and w is divided by it,
 * so a fully transparent destination takes the source color outright; colors then move toward the
 * source by w. UnregisterSolution handles packed ARGB ints and 4-byte pixels. UpdateCommand blends
 * 2-byte value-plus-alpha pixels into 1-byte pixels, RemoveAddin blends into 2-byte
 * value-plus-alpha pixels, and UpdateEmulator blends 4-byte pixels into 3-byte pixels that have no
 * alpha.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal class VectorEditor : MethodStack
	{
		/// <summary>
		/// Source and destination are packed ints with alpha in bits 24–31; b is the mask-scaled
		/// source alpha, (sa*m + 255)&gt;&gt;8, because + binds tighter than &gt;&gt;.
		/// </summary>
		internal override void UnregisterSolution(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i++)
			{
				byte b = (byte)((((source[sourceOffset + i] >> 24) & 255) * (int)mask[maskOffset + i]) + 255 >> 8);
				if (b != 0)
				{
					// Only sa = m = 255 reaches 255, since (sa*m + 255)>>8 >= 255 needs sa*m >=
					// 65025; in that case the source int is copied whole, alpha included.
					if (b == 255)
					{
						destination[destinationOffset + i] = source[sourceOffset + i];
					}
					else
					{
						byte b2 = (byte)((source[sourceOffset + i] >> 16) & 255);
						byte b3 = (byte)((source[sourceOffset + i] >> 8) & 255);
						byte b4 = (byte)((source[sourceOffset + i] >> 0) & 255);
						byte b5 = (byte)((destination[destinationOffset + i] >> 24) & 255);
						byte b6 = (byte)((destination[destinationOffset + i] >> 16) & 255);
						byte b7 = (byte)((destination[destinationOffset + i] >> 8) & 255);
						byte b8 = (byte)((destination[destinationOffset + i] >> 0) & 255);
						double num = (double)b / 255.0;
						// An opaque destination stays opaque and w is unchanged. Otherwise, w=0.2
						// over da=102 (0.4) gives alpha 0.4 + 0.2 - 0.08 = 0.52, stored truncated
						// as 132, and w becomes 0.2/0.52 ≈ 0.385; the divisor is never zero
						// because b is nonzero here.
						if (b5 != 255)
						{
							double num2 = (double)b5 / 255.0;
							num2 = num2 + num - num2 * num;
							b5 = (byte)(num2 * 255.0);
							num /= num2;
						}
						// Each color channel is a linear mix, d*(1-w) + s*w, truncated to a byte
						// by the cast.
						double num3 = 1.0 - num;
						b8 = (byte)((int)b8 * num3 + (int)b4 * num);
						b7 = (byte)((int)b7 * num3 + (int)b3 * num);
						b6 = (byte)((int)b6 * num3 + (int)b2 * num);
						destination[destinationOffset + i] = (b5 << 24) + (b6 << 16) + (b7 << 8) + b8;
					}
				}
			}
		}

		/// <summary>
		/// Same blend with one packed ARGB color; its channels are unpacked once before the loop,
		/// and only the scaled alpha b2 changes per pixel. A zero mask gives (0+255)&gt;&gt;8 = 0,
		/// so those pixels are skipped.
		/// </summary>
		internal override void UnregisterSolution(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte b = (byte)((color >> 24) & 255);
			byte b2;
			byte b3 = (byte)((color >> 16) & 255);
			byte b4 = (byte)((color >> 8) & 255);
			byte b5 = (byte)((color >> 0) & 255);
			for (int i = 0; i < count; i++)
			{
				b2 = (byte)((int)(b * mask[maskOffset + i]) + 255 >> 8);
				if (b2 != 0)
				{
					if (b2 == 255)
					{
						// Full coverage of a fully opaque color writes the color int unchanged.
						destination[destinationOffset + i] = color;
						continue;
					}
					byte b6 = (byte)((destination[destinationOffset + i] >> 24) & 255);
					byte b7 = (byte)((destination[destinationOffset + i] >> 16) & 255);
					byte b8 = (byte)((destination[destinationOffset + i] >> 8) & 255);
					byte b9 = (byte)((destination[destinationOffset + i] >> 0) & 255);
					double num = (double)b2 / 255.0;
					if (b6 != 255)
					{
						double num2 = (double)b6 / 255.0;
						num2 = num2 + num - num2 * num;
						b6 = (byte)(num2 * 255.0);
						num /= num2;
					}
					double num3 = 1.0 - num;
					b9 = (byte)((int)b9 * num3 + (int)b5 * num);
					b8 = (byte)((int)b8 * num3 + (int)b4 * num);
					b7 = (byte)((int)b7 * num3 + (int)b3 * num);
					destination[destinationOffset + i] = (b6 << 24) + (b7 << 16) + (b8 << 8) + b9;
				}
			}
		}

		/// <summary>
		/// Both buffers hold four bytes per pixel with alpha in byte 3. Unlike the int overload,
		/// the weight is mask*alpha/65025 in double without first rounding to a byte, and there is
		/// no shortcut for full coverage.
		/// </summary>
		internal override void UnregisterSolution(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] == 0)
					continue;
				byte b = source[sourceOffset + 4 * i + 3];
				if (b != 0)
				{
					byte b2 = source[sourceOffset + 4 * i + 0];
					byte b3 = source[sourceOffset + 4 * i + 1];
					byte b4 = source[sourceOffset + 4 * i + 2];
					byte b5 = destination[destinationOffset + 4 * i + 0];
					byte b6 = destination[destinationOffset + 4 * i + 1];
					byte b7 = destination[destinationOffset + 4 * i + 2];
					byte b8 = destination[destinationOffset + 4 * i + 3];
					var num = (double)(mask[maskOffset + i] * b) / 255.0 / 255.0;
					if (b8 != 255)
					{
						var num2 = (double)b8 / 255.0;
						num2 = num2 + num - num2 * num;
						b8 = (byte)(num2 * 255.0);
						num /= num2;
					}
					double num3 = 1.0 - num;
					b7 = (byte)((int)b7 * num3 + (int)b4 * num);
					b6 = (byte)((int)b6 * num3 + (int)b3 * num);
					b5 = (byte)((int)b5 * num3 + (int)b2 * num);
					destination[destinationOffset + 4 * i + 0] = b5;
					destination[destinationOffset + 4 * i + 1] = b6;
					destination[destinationOffset + 4 * i + 2] = b7;
					destination[destinationOffset + 4 * i + 3] = b8;
				}
			}
		}

		/// <summary>
		/// The packed color's bits 16–23, 8–15 and 0–7 go into bytes 0, 1 and 2, and its scaled
		/// alpha into byte 3.
		/// </summary>
		internal override void UnregisterSolution(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte b;
			byte b2 = (byte)((color >> 16) & 255);
			byte b3 = (byte)((color >> 8) & 255);
			byte b4 = (byte)((color >> 0) & 255);
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] == 0)
					continue;
				// Alpha is reloaded from the color on every pixel because b is overwritten with
				// the mask-scaled value below.
				b = (byte)((color >> 24) & 255);
				if (b != 0)
				{
					b = (byte)((int)(b * mask[maskOffset + i]) + 255 >> 8);
					// At full scaled alpha the color bytes are written directly, with b = 255 as
					// the alpha.
					if (b == 255)
					{
						destination[destinationOffset + 4 * i + 0] = b2;
						destination[destinationOffset + 4 * i + 1] = b3;
						destination[destinationOffset + 4 * i + 2] = b4;
						destination[destinationOffset + 4 * i + 3] = b;
					}
					else
					{
						byte b5 = destination[destinationOffset + 4 * i + 0];
						byte b6 = destination[destinationOffset + 4 * i + 1];
						byte b7 = destination[destinationOffset + 4 * i + 2];
						byte b8 = destination[destinationOffset + 4 * i + 3];
						double num = (double)b / 255.0;
						if (b8 != 255)
						{
							double num2 = (double)b8 / 255.0;
							num2 = num2 + num - num2 * num;
							b8 = (byte)(num2 * 255.0);
							num /= num2;
						}
						double num3 = 1.0 - num;
						b7 = (byte)((int)b7 * num3 + (int)b4 * num);
						b6 = (byte)((int)b6 * num3 + (int)b3 * num);
						b5 = (byte)((int)b5 * num3 + (int)b2 * num);
						destination[destinationOffset + 4 * i + 0] = b5;
						destination[destinationOffset + 4 * i + 1] = b6;
						destination[destinationOffset + 4 * i + 2] = b7;
						destination[destinationOffset + 4 * i + 3] = b8;
					}
				}
			}
		}

		/// <summary>
		/// Source pixels are two bytes, value then alpha, and are blended into a 1-byte destination
		/// that has no alpha, so the result is a plain mix with weight mask*alpha/65025; e.g. mask
		/// 255 and alpha 51 give w = 0.2, and a value of 101 over 200 yields 160 + 20.2, truncated
		/// to 180.
		/// </summary>
		internal override void UpdateCommand(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] == 0)
					continue;
				byte b = source[sourceOffset + 2 * i + 1];
				if (b != 0)
				{
					byte b2 = source[sourceOffset + 2 * i];
					byte b3 = destination[destinationOffset + i];
					double num = (double)(mask[maskOffset + i] * b) / 255.0 / 255.0;
					double num2 = 1.0 - num;
					b3 = (byte)((int)b3 * num2 + (int)b2 * num);
					destination[destinationOffset + i] = b3;
				}
			}
		}

		/// <summary>
		/// The packed color carries the value in bits 0–7 and the alpha in bits 8–15; a zero alpha
		/// leaves the span untouched.
		/// </summary>
		internal override void UpdateCommand(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte b = (byte)((color >> 8) & 255);
			byte b2 = (byte)((color >> 0) & 255);
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0 && b != 0)
				{
					byte b3 = destination[destinationOffset + i];
					double num = (double)(mask[maskOffset + i] * b) / 255.0 / 255.0;
					double num2 = 1.0 - num;
					b3 = (byte)((int)b3 * num2 + (int)b2 * num);
					destination[destinationOffset + i] = b3;
				}
			}
		}

		/// <summary>
		/// Source and destination are both two bytes per pixel, value then alpha. The destination
		/// alpha is accumulated as in the 4-byte case, so a transparent destination pixel takes the
		/// source value and an alpha of w*255.
		/// </summary>
		internal override void RemoveAddin(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] == 0)
					continue;
				byte b = source[sourceOffset + 2 * i + 1];
				if (b != 0)
				{
					byte b2 = source[sourceOffset + 2 * i];
					byte b3 = destination[destinationOffset + 2 * i + 0];
					byte b4 = destination[destinationOffset + 2 * i + 1];
					double num = (double)(mask[maskOffset + i] * b) / 255.0 / 255.0;
					if (b4 != 255)
					{
						double num2 = (double)b4 / 255.0;
						num2 = num2 + num - num2 * num;
						b4 = (byte)(num2 * 255.0);
						num /= num2;
					}
					double num3 = 1.0 - num;
					b3 = (byte)((int)b3 * num3 + (int)b2 * num);
					destination[destinationOffset + 2 * i + 0] = b3;
					destination[destinationOffset + 2 * i + 1] = b4;
				}
			}
		}

		/// <summary>
		/// Same layout, with one color packed as the value in bits 0–7 and the alpha in bits 8–15.
		/// </summary>
		internal override void RemoveAddin(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte b;
			byte b2 = (byte)((color >> 8) & 255);
			byte b3 = (byte)((color >> 0) & 255);
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0 && b2 != 0)
				{
					b = destination[destinationOffset + 2 * i + 0];
					byte b4 = destination[destinationOffset + 2 * i + 1];
					double num = (double)(mask[maskOffset + i] * b2) / 255.0 / 255.0;
					if (b4 != 255)
					{
						double num2 = (double)b4 / 255.0;
						num2 = num2 + num - num2 * num;
						b4 = (byte)(num2 * 255.0);
						num /= num2;
					}
					double num3 = 1.0 - num;
					b = (byte)((int)b * num3 + (int)b3 * num);
					destination[destinationOffset + 2 * i + 0] = b;
					destination[destinationOffset + 2 * i + 1] = b4;
				}
			}
		}

		/// <summary>
		/// Source pixels are four bytes with alpha in byte 3. Destination pixels are three bytes
		/// with no alpha, so pixel i starts at offset + 3*i and only the color mix is done.
		/// </summary>
		internal override void UpdateEmulator(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] == 0)
					continue;
				byte b = source[sourceOffset + 4 * i + 3];
				if (b != 0)
				{
					byte b2 = source[sourceOffset + 4 * i + 0];
					byte b3 = source[sourceOffset + 4 * i + 1];
					byte b4 = source[sourceOffset + 4 * i + 2];
					byte b5 = destination[destinationOffset + 3 * i + 0];
					byte b6 = destination[destinationOffset + 3 * i + 1];
					byte b7 = destination[destinationOffset + 3 * i + 2];
					var num = (double)(mask[maskOffset + i] * b) / 255.0 / 255.0;
					double num2 = 1.0 - num;
					b7 = (byte)((int)b7 * num2 + (int)b4 * num);
					b6 = (byte)((int)b6 * num2 + (int)b3 * num);
					b5 = (byte)((int)b5 * num2 + (int)b2 * num);
					destination[destinationOffset + 3 * i + 0] = b5;
					destination[destinationOffset + 3 * i + 1] = b6;
					destination[destinationOffset + 3 * i + 2] = b7;
				}
			}
		}

		/// <summary>
		/// The packed color's alpha in bits 24–31 sets the weight, and its bits 16–23, 8–15 and 0–7
		/// go into bytes 0, 1 and 2 of each 3-byte pixel.
		/// </summary>
		internal override void UpdateEmulator(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte b = (byte)((color >> 24) & 255);
			byte b2 = (byte)((color >> 16) & 255);
			byte b3 = (byte)((color >> 8) & 255);
			byte b4 = (byte)((color >> 0) & 255);
			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0 && b != 0)
				{
					byte b5 = destination[destinationOffset + 3 * i + 0];
					byte b6 = destination[destinationOffset + 3 * i + 1];
					byte b7 = destination[destinationOffset + 3 * i + 2];
					var num = (double)(mask[maskOffset + i] * b) / 255.0 / 255.0;
					double num2 = 1.0 - num;
					b7 = (byte)((int)b7 * num2 + (int)b4 * num);
					b6 = (byte)((int)b6 * num2 + (int)b3 * num);
					b5 = (byte)((int)b5 * num2 + (int)b2 * num);
					destination[destinationOffset + 3 * i + 0] = b5;
					destination[destinationOffset + 3 * i + 1] = b6;
					destination[destinationOffset + 3 * i + 2] = b7;
				}
			}
		}
	}
}
