/*
 * Blends a run of source pixels, or one solid color, into a run of destination pixels under a
 * coverage mask that holds one byte per pixel. It handles several layouts: packed 32-bit ARGB
 * ints, four-byte RGBA, three-byte RGB, two-byte gray plus alpha, and one-byte gray. Every method
 * walks count pixels and skips a pixel whose mask byte is zero. It then scales the source alpha by
 * the mask and skips again if that alpha is zero, so those destination pixels are never read or
 * written. Each color channel follows the same two-branch formula, built from the destination
 * channel times the source alpha, the source channel times the destination alpha, and the product
 * of both alphas. Layouts without a destination alpha act as fully opaque through a fixed alpha of
 * 255, and the methods share no state.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Overrides the blending entry points of TemplateStream. Each name has overloads that take
	/// either a source pixel array read from sourceOffset or a single packed color. The arithmetic
	/// is repeated in every body, so a change to the formula must be copied into each overload.
	/// </summary>
	internal class ContextScope : TemplateStream
	{
		public ContextScope()
			: base()
		{
		}

		/// <summary>
		/// Destination and source are packed ints with alpha in bits 24 to 31, then red, green and
		/// blue, so destinationOffset and sourceOffset count pixels. The mask is read at maskOffset
		/// + i.
		/// </summary>
		internal override void ToggleControl(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			// The previous_ values hold the destination pixel being replaced and the current_
			// values hold the incoming source pixel, each channel 0 to 255.
			byte previous_a, previous_r, previous_g, previous_b;
			byte current_a, current_r, current_g, current_b;

			for (var i = 0; i < count; i++)
			{
				// A zero mask byte means no coverage, so neither the source nor the destination is
				// read for this pixel.
				if (mask[maskOffset + i] != 0)
				{
					current_a = (byte)((source[sourceOffset + i] >> 24) & 0xFF);
					current_r = (byte)((source[sourceOffset + i] >> 16) & 0xFF);
					current_g = (byte)((source[sourceOffset + i] >> 8) & 0xFF);
					current_b = (byte)((source[sourceOffset + i]) & 0xFF);

					// Partial coverage scales alpha by the mask as (a*m+255)>>8, so alpha 200 with
					// mask 100 gives (20000+255)>>8 = 79. Because a*m+255 is at least 256 whenever
					// both are at least 1, the result is zero only when the source alpha was zero.
					// A full mask of 255 leaves alpha unchanged.
					if (mask[maskOffset + i] < 255)
					{
						current_a = (byte)(((current_a * mask[maskOffset + i]) + 255) >> 8);
					}

					// A transparent source would change nothing, so the destination is left as it
					// is.
					if (current_a != 0)
					{
						previous_a = (byte)((destination[destinationOffset + i] >> 24) & 0xFF);
						previous_r = (byte)((destination[destinationOffset + i] >> 16) & 0xFF);
						previous_g = (byte)((destination[destinationOffset + i] >> 8) & 0xFF);
						previous_b = (byte)((destination[destinationOffset + i]) & 0xFF);

						// compBgRed is 255 minus the destination alpha and compSrcAlpha is 255
						// minus the mask-scaled source alpha. They weight the source color where
						// the destination is uncovered and the destination color where the source
						// is uncovered.
						var compBgRed = unchecked((byte)(0xFF - previous_a));
						var compSrcAlpha = unchecked((byte)(0xFF - current_a));

						// preMult* values are the destination channel times the source alpha,
						// preMultBg* values are the source channel times the destination alpha,
						// and preMultBgAlpha is the product of both alphas, all on a 0 to 65025
						// scale.
						var preMultRed = previous_r * current_a;
						var preMultGreen = previous_g * current_a;
						var preMultBlue = previous_b * current_a;
						var preMultBgRed = current_r * previous_a;
						var preMultBgGreen = current_g * previous_a;
						var preMultBgBlue = current_b * previous_a;
						var preMultBgAlpha = current_a * previous_a;

						// When source*Da plus dest*Sa exceeds Sa*Da, the channel becomes Sa times
						// that excess divided by the source channel, plus both uncovered terms,
						// then +0xFF and >>8. The current_r != 0 test sends a zero source channel
						// to the other branch instead of dividing by it. Example: opaque red 128
						// over opaque red 200 gives 32640+51000 = 83640, which is 18615 over
						// 65025; 255*18615/128 = 37084, plus 255 is 37339, and >>8 gives 145.
						if (current_r != 0 && preMultBgRed + preMultRed > preMultBgAlpha)
						{
							// Math.Min caps the sum at 0xffff so the shifted value fits a byte.
							// Example: destination alpha 128 and red 255 under opaque source red 1
							// gives 255*32513/1 + 127 + 255 = 8291197. That caps to 65535 and
							// yields 255, where the byte cast alone would keep only the low eight
							// bits.
							previous_r = unchecked((byte)(System.Math.Min((current_a * (preMultBgRed + preMultRed - preMultBgAlpha) / current_r) +
								(current_r * compBgRed) +
								(previous_r * compSrcAlpha) +
								0x00FF, 0xffff) >> 8));
						}
						else
						{
							// Otherwise only the uncovered terms remain, truncated by >>8 without
							// the +0xFF. With both pixels opaque both weights are 0, so opaque red
							// 128 over opaque red 50 (sum 45390, below 65025) gives 0.
							previous_r = unchecked((byte)(((current_r * compBgRed) + (previous_r * compSrcAlpha)) >> 8));
						}

						// Green repeats the red rule with its own products, including the
						// zero-channel test and the cap.
						if (current_g != 0 && preMultBgGreen + preMultGreen > preMultBgAlpha)
						{
							previous_g = unchecked((byte)(System.Math.Min((current_a * (preMultBgGreen + preMultGreen - preMultBgAlpha) / current_g) +
								(current_g * compBgRed) +
								(previous_g * compSrcAlpha) +
								0x00FF, 0xffff) >> 8));
						}
						else
						{
							previous_g = unchecked((byte)(((current_g * compBgRed) + (previous_g * compSrcAlpha)) >> 8));
						}

						// Blue follows the same rule as red and green.
						if (current_b != 0 && preMultBgBlue + preMultBlue > preMultBgAlpha)
						{
							previous_b = unchecked((byte)(System.Math.Min((current_a * (preMultBgBlue + preMultBlue - preMultBgAlpha) / current_b) +
								(current_b * compBgRed) +
								(previous_b * compSrcAlpha) +
								0x00FF, 0xffff) >> 8));
						}
						else
						{
							previous_b = unchecked((byte)(((current_b * compBgRed) + (previous_b * compSrcAlpha)) >> 8));
						}

						// Result alpha is Sa + Da minus their product rounded by +0xFF>>8. For
						// example, 128 and 128 give 256 - 64 = 192, and 255 and 255 give 510 - 255
						// = 255.
						previous_a = unchecked((byte)(current_a +
							previous_a -
							((current_a * previous_a +
							0x00FF) >> 8)));

						// Repacks in the same ARGB order. An alpha of 128 or more lands in the
						// sign bit, so the stored int is negative, which is only its bit pattern.
						destination[destinationOffset + i] = ((previous_a << 24) |
							(previous_r << 16) |
							(previous_g << 8) |
							(previous_b));
					}
				}
			}
		}

		/// <summary>
		/// The color is packed like the int pixels. Its red, green and blue are unpacked once
		/// before the loop because they never change per pixel.
		/// </summary>
		internal override void ToggleControl(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte previous_a, previous_r, previous_g, previous_b, current_a;
			var current_r = (byte)((color >> 16) & 0xFF);
			var current_g = (byte)((color >> 8) & 0xFF);
			var current_b = (byte)((color) & 0xFF);

			for (var i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					// Alpha is re-read from the color on every pixel because the mask scaling
					// below overwrites current_a.
					current_a = (byte)((color >> 24) & 0xFF);

					if (mask[maskOffset + i] < 255)
					{
						current_a = (byte)(((current_a * mask[maskOffset + i]) + 255) >> 8);
					}

					// From here on the arithmetic matches the array overload, with the same
					// branches, cap and alpha union.
					if (current_a != 0)
					{
						previous_a = (byte)((destination[destinationOffset + i] >> 24) & 0xFF);
						previous_r = (byte)((destination[destinationOffset + i] >> 16) & 0xFF);
						previous_g = (byte)((destination[destinationOffset + i] >> 8) & 0xFF);
						previous_b = (byte)((destination[destinationOffset + i]) & 0xFF);

						var compBgRed = unchecked((byte)(0xFF - previous_a));
						var compSrcAlpha = unchecked((byte)(0xFF - current_a));

						var preMultRed = previous_r * current_a;
						var preMultGreen = previous_g * current_a;
						var preMultBlue = previous_b * current_a;
						var preMultBgRed = current_r * previous_a;
						var preMultBgGreen = current_g * previous_a;
						var preMultBgBlue = current_b * previous_a;
						var preMultBgAlpha = current_a * previous_a;

						if (current_r != 0 && preMultBgRed + preMultRed > preMultBgAlpha)
						{
							previous_r = unchecked((byte)(System.Math.Min((current_a * (preMultBgRed + preMultRed - preMultBgAlpha) / current_r) +
								(current_r * compBgRed) +
								(previous_r * compSrcAlpha) +
								0x00FF, 0xffff) >> 8));
						}
						else
						{
							previous_r = unchecked((byte)(((current_r * compBgRed) + (previous_r * compSrcAlpha)) >> 8));
						}

						if (current_g != 0 && preMultBgGreen + preMultGreen > preMultBgAlpha)
						{
							previous_g = unchecked((byte)(System.Math.Min((current_a * (preMultBgGreen + preMultGreen - preMultBgAlpha) / current_g) +
								(current_g * compBgRed) +
								(previous_g * compSrcAlpha) +
								0x00FF, 0xffff) >> 8));
						}
						else
						{
							previous_g = unchecked((byte)(((current_g * compBgRed) + (previous_g * compSrcAlpha)) >> 8));
						}

						if (current_b != 0 && preMultBgBlue + preMultBlue > preMultBgAlpha)
						{
							previous_b = unchecked((byte)(System.Math.Min((current_a * (preMultBgBlue + preMultBlue - preMultBgAlpha) / current_b) +
								(current_b * compBgRed) +
								(previous_b * compSrcAlpha) +
								0x00FF, 0xffff) >> 8));
						}
						else
						{
							previous_b = unchecked((byte)(((current_b * compBgRed) + (previous_b * compSrcAlpha)) >> 8));
						}

						previous_a = unchecked((byte)(current_a +
							previous_a -
							((current_a * previous_a +
							0x00FF) >> 8)));

						destination[destinationOffset + i] = ((previous_a << 24) |
							(previous_r << 16) |
							(previous_g << 8) |
							(previous_b));
					}
				}
			}
		}

		/// <summary>
		/// Both arrays hold four bytes per pixel in red, green, blue, alpha order, so pixel i
		/// starts at offset + 4*i and the offsets count bytes. The mask stays one byte per pixel at
		/// maskOffset + i.
		/// </summary>
		internal override void ToggleControl(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte previous_a, previous_r, previous_g, previous_b;
			byte current_a, current_r, current_g, current_b;

			for (var i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					// The byte order here differs from the packed int layout, where alpha is the
					// top byte.
					current_r = source[sourceOffset + (4 * i)];
					current_g = source[sourceOffset + (4 * i) + 1];
					current_b = source[sourceOffset + (4 * i) + 2];
					current_a = source[sourceOffset + (4 * i) + 3];

					if (mask[maskOffset + i] < 255)
					{
						current_a = (byte)(((current_a * mask[maskOffset + i]) + 255) >> 8);
					}

					if (current_a != 0)
					{
						previous_r = destination[destinationOffset + (4 * i)];
						previous_g = destination[destinationOffset + (4 * i) + 1];
						previous_b = destination[destinationOffset + (4 * i) + 2];
						previous_a = destination[destinationOffset + (4 * i) + 3];

						var compBgRed = unchecked((byte)(0xFF - previous_a));
						var compSrcAlpha = unchecked((byte)(0xFF - current_a));

						var preMultRed = previous_r * current_a;
						var preMultGreen = previous_g * current_a;
						var preMultBlue = previous_b * current_a;
						var preMultBgRed = current_r * previous_a;
						var preMultBgGreen = current_g * previous_a;
						var preMultBgBlue = current_b * previous_a;
						var preMultBgAlpha = current_a * previous_a;

						if (current_r != 0 && preMultBgRed + preMultRed > preMultBgAlpha)
						{
							previous_r = unchecked((byte)(System.Math.Min((current_a * (preMultBgRed + preMultRed - preMultBgAlpha) / current_r) +
								(current_r * compBgRed) +
								(previous_r * compSrcAlpha) +
								0x00FF, 0xffff) >> 8));
						}
						else
						{
							previous_r = unchecked((byte)(((current_r * compBgRed) + (previous_r * compSrcAlpha)) >> 8));
						}

						if (current_g != 0 && preMultBgGreen + preMultGreen > preMultBgAlpha)
						{
							previous_g = unchecked((byte)(System.Math.Min((current_a * (preMultBgGreen + preMultGreen - preMultBgAlpha) / current_g) +
								(current_g * compBgRed) +
								(previous_g * compSrcAlpha) +
								0x00FF, 0xffff) >> 8));
						}
						else
						{
							previous_g = unchecked((byte)(((current_g * compBgRed) + (previous_g * compSrcAlpha)) >> 8));
						}

						if (current_b != 0 && preMultBgBlue + preMultBlue > preMultBgAlpha)
						{
							previous_b = unchecked((byte)(System.Math.Min((current_a * (preMultBgBlue + preMultBlue - preMultBgAlpha) / current_b) +
								(current_b * compBgRed) +
								(previous_b * compSrcAlpha) +
								0x00FF, 0xffff) >> 8));
						}
						else
						{
							previous_b = unchecked((byte)(((current_b * compBgRed) + (previous_b * compSrcAlpha)) >> 8));
						}

						previous_a = unchecked((byte)(current_a +
							previous_a -
							((current_a * previous_a +
							0x00FF) >> 8)));

						// Writes back in the same red, green, blue, alpha byte order that was
						// read.
						destination[destinationOffset + (4 * i)] = previous_r;
						destination[destinationOffset + (4 * i) + 1] = previous_g;
						destination[destinationOffset + (4 * i) + 2] = previous_b;
						destination[destinationOffset + (4 * i) + 3] = previous_a;
					}
				}
			}
		}

		/// <summary>
		/// The color is still a packed ARGB int even though the destination bytes are in RGBA
		/// order.
		/// </summary>
		internal override void ToggleControl(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte previous_a, previous_r, previous_g, previous_b, current_a;
			var current_r = (byte)((color >> 16) & 0xFF);
			var current_g = (byte)((color >> 8) & 0xFF);
			var current_b = (byte)((color) & 0xFF);

			for (var i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					// Alpha is reset from the color each pixel before the mask scales it.
					current_a = (byte)((color >> 24) & 0xFF);

					if (mask[maskOffset + i] < 255)
					{
						current_a = (byte)(((current_a * mask[maskOffset + i]) + 255) >> 8);
					}

					if (current_a != 0)
					{
						previous_r = destination[destinationOffset + (4 * i)];
						previous_g = destination[destinationOffset + (4 * i) + 1];
						previous_b = destination[destinationOffset + (4 * i) + 2];
						previous_a = destination[destinationOffset + (4 * i) + 3];

						var compBgRed = unchecked((byte)(0xFF - previous_a));
						var compSrcAlpha = unchecked((byte)(0xFF - current_a));

						var preMultRed = previous_r * current_a;
						var preMultGreen = previous_g * current_a;
						var preMultBlue = previous_b * current_a;
						var preMultBgRed = current_r * previous_a;
						var preMultBgGreen = current_g * previous_a;
						var preMultBgBlue = current_b * previous_a;
						var preMultBgAlpha = current_a * previous_a;

						if (current_r != 0 && preMultBgRed + preMultRed > preMultBgAlpha)
						{
							previous_r = unchecked((byte)(System.Math.Min((current_a * (preMultBgRed + preMultRed - preMultBgAlpha) / current_r) +
								(current_r * compBgRed) +
								(previous_r * compSrcAlpha) +
								0x00FF, 0xffff) >> 8));
						}
						else
						{
							previous_r = unchecked((byte)(((current_r * compBgRed) + (previous_r * compSrcAlpha)) >> 8));
						}

						if (current_g != 0 && preMultBgGreen + preMultGreen > preMultBgAlpha)
						{
							previous_g = unchecked((byte)(System.Math.Min((current_a * (preMultBgGreen + preMultGreen - preMultBgAlpha) / current_g) +
								(current_g * compBgRed) +
								(previous_g * compSrcAlpha) +
								0x00FF, 0xffff) >> 8));
						}
						else
						{
							previous_g = unchecked((byte)(((current_g * compBgRed) + (previous_g * compSrcAlpha)) >> 8));
						}

						if (current_b != 0 && preMultBgBlue + preMultBlue > preMultBgAlpha)
						{
							previous_b = unchecked((byte)(System.Math.Min((current_a * (preMultBgBlue + preMultBlue - preMultBgAlpha) / current_b) +
								(current_b * compBgRed) +
								(previous_b * compSrcAlpha) +
								0x00FF, 0xffff) >> 8));
						}
						else
						{
							previous_b = unchecked((byte)(((current_b * compBgRed) + (previous_b * compSrcAlpha)) >> 8));
						}

						previous_a = unchecked((byte)(current_a +
							previous_a -
							((current_a * previous_a +
							0x00FF) >> 8)));

						destination[destinationOffset + (4 * i)] = previous_r;
						destination[destinationOffset + (4 * i) + 1] = previous_g;
						destination[destinationOffset + (4 * i) + 2] = previous_b;
						destination[destinationOffset + (4 * i) + 3] = previous_a;
					}
				}
			}
		}

		/// <summary>
		/// The source has four RGBA bytes per pixel and the destination three RGB bytes, addressed
		/// at offset + 3*i. Since the destination has no alpha, it is treated as opaque through
		/// max_a and no alpha is written.
		/// </summary>
		internal override void BuildXmlFile(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte previous_r, previous_g, previous_b;
			byte current_a, current_r, current_g, current_b;
			byte max_a = 255;

			for (var i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					current_r = source[sourceOffset + (4 * i)];
					current_g = source[sourceOffset + (4 * i) + 1];
					current_b = source[sourceOffset + (4 * i) + 2];
					current_a = source[sourceOffset + (4 * i) + 3];

					if (mask[maskOffset + i] < 255)
					{
						current_a = (byte)(((current_a * mask[maskOffset + i]) + 255) >> 8);
					}

					if (current_a != 0)
					{
						previous_r = destination[destinationOffset + (3 * i)];
						previous_g = destination[destinationOffset + (3 * i) + 1];
						previous_b = destination[destinationOffset + (3 * i) + 2];

						// With max_a at 255, compBgRed is 0, so the
						// source-over-uncovered-destination term drops out. The branch test
						// becomes Sc*255 + Dc*Sa > Sa*255.
						var compBgRed = unchecked((byte)(0xFF - max_a));
						var compSrcAlpha = unchecked((byte)(0xFF - current_a));

						var preMultRed = previous_r * current_a;
						var preMultGreen = previous_g * current_a;
						var preMultBlue = previous_b * current_a;
						var preMultBgRed = current_r * max_a;
						var preMultBgGreen = current_g * max_a;
						var preMultBgBlue = current_b * max_a;
						var preMultBgAlpha = current_a * max_a;

						if (preMultBgRed + preMultRed > preMultBgAlpha)
						{
							previous_r = unchecked((byte)(((current_a * (preMultBgRed + preMultRed - preMultBgAlpha) / current_r) +
								(current_r * compBgRed) +
								(previous_r * compSrcAlpha) +
								0x00FF) >> 8));
						}
						else
						{
							// Only the destination weighted by 255 minus the source alpha remains
							// here. An opaque source therefore gives 0.
							previous_r = unchecked((byte)(((current_r * compBgRed) + (previous_r * compSrcAlpha)) >> 8));
						}

						if (preMultBgGreen + preMultGreen > preMultBgAlpha)
						{
							previous_g = unchecked((byte)(((current_a * (preMultBgGreen + preMultGreen - preMultBgAlpha) / current_g) +
								(current_g * compBgRed) +
								(previous_g * compSrcAlpha) +
								0x00FF) >> 8));
						}
						else
						{
							previous_g = unchecked((byte)(((current_g * compBgRed) + (previous_g * compSrcAlpha)) >> 8));
						}

						if (preMultBgBlue + preMultBlue > preMultBgAlpha)
						{
							previous_b = unchecked((byte)(((current_a * (preMultBgBlue + preMultBlue - preMultBgAlpha) / current_b) +
								(current_b * compBgRed) +
								(previous_b * compSrcAlpha) +
								0x00FF) >> 8));
						}
						else
						{
							previous_b = unchecked((byte)(((current_b * compBgRed) + (previous_b * compSrcAlpha)) >> 8));
						}

						// Only the three color bytes are stored, keeping the three-byte stride.
						destination[destinationOffset + (3 * i)] = previous_r;
						destination[destinationOffset + (3 * i) + 1] = previous_g;
						destination[destinationOffset + (3 * i) + 2] = previous_b;
					}
				}
			}
		}

		/// <summary>
		/// Blends one packed ARGB color into three-byte RGB pixels, treated as opaque through
		/// max_a.
		/// </summary>
		internal override void BuildXmlFile(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte max_a = 255;
			byte previous_r, previous_g, previous_b, current_a;
			byte current_r, current_g, current_b;

			for (var i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					// All four channels are unpacked inside the loop because the mask scaling
					// below can overwrite each of them.
					current_r = (byte)((color >> 16) & 0xFF);
					current_g = (byte)((color >> 8) & 0xFF);
					current_b = (byte)((color) & 0xFF);
					current_a = (byte)((color >> 24) & 0xFF);

					// In this overload partial coverage scales red, green and blue by the mask as
					// well as alpha, each as (c*m+255)>>8. For example, red 200 under mask 128
					// becomes (25600+255)>>8 = 100.
					if (mask[maskOffset + i] < 255)
					{
						current_r = (byte)(((current_r * mask[maskOffset + i]) + 255) >> 8);
						current_g = (byte)(((current_g * mask[maskOffset + i]) + 255) >> 8);
						current_b = (byte)(((current_b * mask[maskOffset + i]) + 255) >> 8);
						current_a = (byte)(((current_a * mask[maskOffset + i]) + 255) >> 8);
					}

					if (current_a != 0)
					{
						previous_r = destination[destinationOffset + (3 * i)];
						previous_g = destination[destinationOffset + (3 * i) + 1];
						previous_b = destination[destinationOffset + (3 * i) + 2];

						// compBgRed is again 0 because max_a is 255, so only the destination term
						// stays in the uncovered part.
						var compBgRed = unchecked((byte)(0xFF - max_a));
						var compSrcAlpha = unchecked((byte)(0xFF - current_a));

						var preMultRed = previous_r * current_a;
						var preMultGreen = previous_g * current_a;
						var preMultBlue = previous_b * current_a;
						var preMultBgRed = current_r * max_a;
						var preMultBgGreen = current_g * max_a;
						var preMultBgBlue = current_b * max_a;
						var preMultBgAlpha = current_a * max_a;

						if (preMultBgRed + preMultRed > preMultBgAlpha)
						{
							previous_r = unchecked((byte)(((current_a * (preMultBgRed + preMultRed - preMultBgAlpha) / current_r) +
								(current_r * compBgRed) +
								(previous_r * compSrcAlpha) +
								0x00FF) >> 8));
						}
						else
						{
							previous_r = unchecked((byte)(((current_r * compBgRed) + (previous_r * compSrcAlpha)) >> 8));
						}

						if (preMultBgGreen + preMultGreen > preMultBgAlpha)
						{
							previous_g = unchecked((byte)(((current_a * (preMultBgGreen + preMultGreen - preMultBgAlpha) / current_g) +
								(current_g * compBgRed) +
								(previous_g * compSrcAlpha) +
								0x00FF) >> 8));
						}
						else
						{
							previous_g = unchecked((byte)(((current_g * compBgRed) + (previous_g * compSrcAlpha)) >> 8));
						}

						if (preMultBgBlue + preMultBlue > preMultBgAlpha)
						{
							previous_b = unchecked((byte)(((current_a * (preMultBgBlue + preMultBlue - preMultBgAlpha) / current_b) +
								(current_b * compBgRed) +
								(previous_b * compSrcAlpha) +
								0x00FF) >> 8));
						}
						else
						{
							previous_b = unchecked((byte)(((current_b * compBgRed) + (previous_b * compSrcAlpha)) >> 8));
						}

						// Writes the three color bytes; there is no alpha byte to update.
						destination[destinationOffset + (3 * i)] = previous_r;
						destination[destinationOffset + (3 * i) + 1] = previous_g;
						destination[destinationOffset + (3 * i) + 2] = previous_b;
					}
				}
			}
		}

		/// <summary>
		/// The source has two bytes per pixel, gray then alpha, read at offset + 2*i. The
		/// destination has one gray byte per pixel at offset + i and is treated as opaque through
		/// max_a.
		/// </summary>
		internal override void AddConnection(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte max_a = 255;
			byte current_a, current_gray;
			byte previous_gray;

			for (var i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					current_gray = source[sourceOffset + (2 * i)];
					current_a = source[sourceOffset + (2 * i) + 1];

					if (mask[maskOffset + i] < 255)
					{
						// Mask scaling uses the same (a*m+255)>>8 rounding as the color layouts.
						current_a = (byte)(((current_a * mask[maskOffset + i]) + 255) >> 8);
					}

					if (current_a != 0)
					{
						previous_gray = destination[destinationOffset + i];

						// With max_a at 255, compBgRed is 0, as in the RGB overloads.
						var compBgRed = unchecked((byte)(0xFF - max_a));
						var compSrcAlpha = unchecked((byte)(0xFF - current_a));

						var preMultGray = previous_gray * current_a;
						var preMultBgGray = current_gray * max_a;
						var preMultBgAlpha = current_a * max_a;

						// A single gray channel goes through the two-branch rule, with the
						// threshold Sg*255 + Dg*Sa > Sa*255.
						if (preMultBgGray + preMultGray > preMultBgAlpha)
						{
							previous_gray = unchecked((byte)(((current_a * (preMultBgGray + preMultGray - preMultBgAlpha) / current_gray) +
								(current_gray * compBgRed) +
								(previous_gray * compSrcAlpha) +
								0x00FF) >> 8));
						}
						else
						{
							previous_gray = unchecked((byte)(((current_gray * compBgRed) + (previous_gray * compSrcAlpha)) >> 8));
						}

						// Only gray is stored, since this destination has no alpha byte.
						destination[destinationOffset + i] = previous_gray;
					}
				}
			}
		}

		/// <summary>
		/// Gray comes from the low byte of color and alpha from bits 8 to 15. Gray is unpacked once
		/// since it is fixed for the run.
		/// </summary>
		internal override void AddConnection(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte max_a = 255;
			byte current_a;
			var current_gray = (byte)((color) & 0xFF);
			byte previous_gray;

			for (var i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					// Alpha is restored from the color every pixel because mask scaling overwrites
					// it.
					current_a = (byte)((color >> 8) & 0xFF);

					if (mask[maskOffset + i] < 255)
					{
						current_a = (byte)(((current_a * mask[maskOffset + i]) + 255) >> 8);
					}

					if (current_a != 0)
					{
						previous_gray = destination[destinationOffset + i];

						var compBgRed = unchecked((byte)(0xFF - max_a));
						var compSrcAlpha = unchecked((byte)(0xFF - current_a));

						var preMultGray = previous_gray * current_a;
						var preMultBgGray = current_gray * max_a;
						var preMultBgAlpha = current_a * max_a;

						// Same single-channel rule as the array overload, with the gray taken from
						// the color.
						if (preMultBgGray + preMultGray > preMultBgAlpha)
						{
							previous_gray = unchecked((byte)(((current_a * (preMultBgGray + preMultGray - preMultBgAlpha) / current_gray) +
								(current_gray * compBgRed) +
								(previous_gray * compSrcAlpha) +
								0x00FF) >> 8));
						}
						else
						{
							previous_gray = unchecked((byte)(((current_gray * compBgRed) + (previous_gray * compSrcAlpha)) >> 8));
						}

						destination[destinationOffset + i] = previous_gray;
					}
				}
			}
		}

		/// <summary>
		/// Source and destination both hold two bytes per pixel, gray then alpha, at offset + 2*i.
		/// The destination alpha takes part in the blend and is updated, as in ToggleControl with
		/// one channel.
		/// </summary>
		internal override void ViewProject(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte previous_a;
			byte current_a, current_gray;
			byte previous_gray;

			for (var i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					current_gray = source[sourceOffset + (2 * i)];
					current_a = source[sourceOffset + (2 * i) + 1];

					if (mask[maskOffset + i] < 255)
					{
						current_a = (byte)(((current_a * mask[maskOffset + i]) + 255) >> 8);
					}

					if (current_a != 0)
					{
						previous_gray = destination[destinationOffset + (2 * i)];
						previous_a = destination[destinationOffset + (2 * i) + 1];

						// Here compBgRed is 255 minus the real destination alpha, so a partly
						// transparent destination lets the source gray show through.
						var compBgRed = unchecked((byte)(0xFF - previous_a));
						var compSrcAlpha = unchecked((byte)(0xFF - current_a));

						var preMultGray = previous_gray * current_a;
						var preMultBgGray = current_gray * previous_a;
						var preMultBgAlpha = current_a * previous_a;

						// As in ToggleControl, a zero source gray takes the other branch, and
						// Math.Min keeps the shifted sum within a byte.
						if (current_gray != 0 && preMultBgGray + preMultGray > preMultBgAlpha)
						{
							previous_gray = unchecked((byte)(System.Math.Min((current_a * (preMultBgGray + preMultGray - preMultBgAlpha) / current_gray) +
								(current_gray * compBgRed) +
								(previous_gray * compSrcAlpha) +
								0x00FF, 0xffff) >> 8));
						}
						else
						{
							previous_gray = unchecked((byte)(((current_gray * compBgRed) + (previous_gray * compSrcAlpha)) >> 8));
						}

						// Union alpha, for example 128 over 128 giving 192.
						previous_a = unchecked((byte)(current_a +
							previous_a -
							((current_a * previous_a +
							0x00FF) >> 8)));

						destination[destinationOffset + (2 * i)] = previous_gray;
						destination[destinationOffset + (2 * i) + 1] = previous_a;
					}
				}
			}
		}

		/// <summary>
		/// Gray comes from the low byte of color and alpha from bits 8 to 15, blended into
		/// gray-plus-alpha pixel pairs.
		/// </summary>
		internal override void ViewProject(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte previous_a;
			byte current_a;
			var current_gray = (byte)((color) & 0xFF);
			byte previous_gray;

			for (var i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					// Reset per pixel because the partial-mask scaling replaces current_a.
					current_a = (byte)((color >> 8) & 0xFF);

					if (mask[maskOffset + i] < 255)
					{
						current_a = (byte)(((current_a * mask[maskOffset + i]) + 255) >> 8);
					}

					if (current_a != 0)
					{
						previous_gray = destination[destinationOffset + (2 * i)];
						previous_a = destination[destinationOffset + (2 * i) + 1];

						var compBgRed = unchecked((byte)(0xFF - previous_a));
						var compSrcAlpha = unchecked((byte)(0xFF - current_a));

						var preMultGray = previous_gray * current_a;
						var preMultBgGray = current_gray * previous_a;
						var preMultBgAlpha = current_a * previous_a;

						// Zero-gray test and 0xffff cap as in the array overload.
						if (current_gray != 0 && preMultBgGray + preMultGray > preMultBgAlpha)
						{
							previous_gray = unchecked((byte)(System.Math.Min((current_a * (preMultBgGray + preMultGray - preMultBgAlpha) / current_gray) +
								(current_gray * compBgRed) +
								(previous_gray * compSrcAlpha) +
								0x00FF, 0xffff) >> 8));
						}
						else
						{
							previous_gray = unchecked((byte)(((current_gray * compBgRed) + (previous_gray * compSrcAlpha)) >> 8));
						}

						// Alpha union as in the array overload, then both bytes are written back.
						previous_a = unchecked((byte)(current_a +
							previous_a -
							((current_a * previous_a +
							0x00FF) >> 8)));

						destination[destinationOffset + (2 * i)] = previous_gray;
						destination[destinationOffset + (2 * i) + 1] = previous_a;
					}
				}
			}
		}
	}
}
