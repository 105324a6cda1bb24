/*
 * Blends source pixels or one solid color into destination pixel rows, with one mask byte per
 * pixel and the same per-channel formula in every overload. Each method skips pixels whose mask
 * byte is zero and scales the source alpha by partial mask values. It then either saturates a
 * channel or divides it by a complement of the source-to-alpha ratio. The overloads differ only in
 * pixel layout: packed 32-bit ints, four bytes per pixel, three bytes per pixel over an opaque
 * destination, or one gray byte from a two-byte source. FreePath is not overridden, so the base
 * class throws for it.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Offsets are raw array indices added before the per-pixel stride, so a byte-array offset
	/// counts bytes, not pixels, while the mask offset always counts pixels.
	/// </summary>
	internal class MenuCollection : SolutionDesigner
	{
		/// <summary>
		/// Packed variant: alpha sits in bits 24–31 and the three color channels in bits 16–23,
		/// 8–15 and 0–7 of each int, for both source and destination.
		/// </summary>
		internal override void ChangeStream(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte a, b, c, d;
			byte a1, b1, c1, d1;
			unchecked
			{
				for (int i = 0; i < count; i++)
				{
					// A zero mask byte leaves the destination pixel untouched, so masked-out
					// pixels cost no arithmetic.
					if (mask[maskOffset + i] != 0)
					{
						a1 = (byte)((source[sourceOffset + i] >> 24) & 0xff);
						b1 = (byte)((source[sourceOffset + i] >> 16) & 0xff);
						c1 = (byte)((source[sourceOffset + i] >> 8) & 0xff);
						d1 = (byte)(source[sourceOffset + i] & 0xff);

						// Partial coverage scales only the source alpha, using (x*m + 255) >> 8 as
						// a cheap divide by 255; for alpha 255 and mask 128, (32640 + 255) >> 8
						// gives 128. The result is at least 1 whenever both inputs are nonzero.
						if (mask[maskOffset + i] < 255)
							a1 = (byte)((a1 * mask[maskOffset + i] + 0x00ff) >> 8);

						// Only a source alpha that was already zero reaches here as zero; skipping
						// it leaves the pixel unchanged and keeps the later division by a1 from
						// dividing by zero.
						if (a1 != 0)
						{
							a = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
							b = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
							c = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
							d = (byte)(destination[destinationOffset + i] & 0xff);

							// a2 is one minus destination alpha and a1_a2 one minus source alpha,
							// in 0..255 units; they weight the part of each color that the other
							// layer does not cover.
							byte a2 = (byte)(byte.MaxValue - a);
							byte a1_a2 = (byte)((byte.MaxValue - a1));

							int a1b = b * a1;
							int a1c = c * a1;
							int a1d = d * a1;
							int ab = b1 * a;
							int ac = c1 * a;
							int ad = d1 * a;
							int aa1 = a1 * a;
							// When source*destAlpha + dest*srcAlpha reaches srcAlpha*destAlpha the
							// channel saturates to the covered product plus the uncovered parts;
							// otherwise the destination term is divided by 255 minus about
							// 256*source/srcAlpha. That branch is reached only with a nonzero
							// destination alpha and a source channel below the source alpha, so
							// the divisor stays at least 1. The >> 8 applies to the whole sum
							// because shift binds looser than addition.
							b = (byte)((ab + a1b >= aa1) ? aa1 + b1 * a2 + b * a1_a2 + 0x00ff >> 8 : ((a1b) / (255 - ((b1 << 8) / a1)) + (b1 * a2 + b * a1_a2 + 0x00ff >> 8)));
							c = (byte)((ac + a1c >= aa1) ? aa1 + c1 * a2 + c * a1_a2 + 0x00ff >> 8 : ((a1c) / (255 - ((c1 << 8) / a1)) + (c1 * a2 + c * a1_a2 + 0x00ff >> 8)));
							d = (byte)((ad + a1d >= aa1) ? aa1 + d1 * a2 + d * a1_a2 + 0x00ff >> 8 : ((a1d) / (255 - ((d1 << 8) / a1)) + (d1 * a2 + d * a1_a2 + 0x00ff >> 8)));
							// Resulting alpha is the union a1 + a - a1*a/255; for a1 = 128 and a =
							// 128 this gives 128 + 128 - 64 = 192.
							a = (byte)(a1 + a - ((a1 * a + 0x00ff) >> 8));

							// Bytes are repacked into the same bit positions they were read from,
							// so an alpha of 128 or more makes the stored int negative.
							destination[destinationOffset + i] = (a << 24) + (b << 16) + (c << 8) + d;
						}

					}
				}
			}
		}

		/// <summary>
		/// Same blend with one packed color for every pixel; each pixel's mask byte still scales
		/// that color's alpha separately.
		/// </summary>
		internal override void ChangeStream(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte a, b, c, d;
			byte a1, b1, c1, d1;

			unchecked
			{
				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						a1 = (byte)((color >> 24) & 0xff);
						b1 = (byte)((color >> 16) & 0xff);
						c1 = (byte)((color >> 8) & 0xff);
						d1 = (byte)(color & 0xff);

						if (mask[maskOffset + i] < 255)
							a1 = (byte)((a1 * mask[maskOffset + i] + 0x00ff) >> 8);

						if (a1 != 0)
						{
							a = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
							b = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
							c = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
							d = (byte)(destination[destinationOffset + i] & 0xff);

							byte a2 = (byte)(byte.MaxValue - a);
							byte a1_a2 = (byte)((byte.MaxValue - a1));

							int a1b = b * a1;
							int a1c = c * a1;
							int a1d = d * a1;
							int ab = b1 * a;
							int ac = c1 * a;
							int ad = d1 * a;
							int aa1 = a1 * a;
							b = (byte)((ab + a1b >= aa1) ? aa1 + b1 * a2 + b * a1_a2 + 0x00ff >> 8 : ((a1b) / (255 - ((b1 << 8) / a1)) + (b1 * a2 + b * a1_a2 + 0x00ff >> 8)));
							c = (byte)((ac + a1c >= aa1) ? aa1 + c1 * a2 + c * a1_a2 + 0x00ff >> 8 : ((a1c) / (255 - ((c1 << 8) / a1)) + (c1 * a2 + c * a1_a2 + 0x00ff >> 8)));
							d = (byte)((ad + a1d >= aa1) ? aa1 + d1 * a2 + d * a1_a2 + 0x00ff >> 8 : ((a1d) / (255 - ((d1 << 8) / a1)) + (d1 * a2 + d * a1_a2 + 0x00ff >> 8)));
							a = (byte)(a1 + a - ((a1 * a + 0x00ff) >> 8));

							destination[destinationOffset + i] = (a << 24) + (b << 16) + (c << 8) + d;
						}

					}
				}
			}
		}

		/// <summary>
		/// Each pixel spans four bytes, color channels at positions 0, 1 and 2 and alpha at 3, so
		/// pixel i starts at offset + 4*i in both arrays while the mask advances one byte per
		/// pixel.
		/// </summary>
		internal override void ChangeStream(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte a, b, c, d;
			byte a1, b1, c1, d1;


			unchecked
			{
				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						b1 = source[sourceOffset + 4 * i];
						c1 = source[sourceOffset + 4 * i + 1];
						d1 = source[sourceOffset + 4 * i + 2];
						a1 = source[sourceOffset + 4 * i + 3];

						if (mask[maskOffset + i] < 255)
							a1 = (byte)((a1 * mask[maskOffset + i] + 0x00ff) >> 8);

						if (a1 != 0)
						{
							b = destination[destinationOffset + 4 * i];
							c = destination[destinationOffset + 4 * i + 1];
							d = destination[destinationOffset + 4 * i + 2];
							a = destination[destinationOffset + 4 * i + 3];

							byte a2 = (byte)(byte.MaxValue - a);
							byte a1_a2 = (byte)((byte.MaxValue - a1));

							int a1b = b * a1;
							int a1c = c * a1;
							int a1d = d * a1;
							int ab = b1 * a;
							int ac = c1 * a;
							int ad = d1 * a;
							int aa1 = a1 * a;
							b = (byte)((ab + a1b >= aa1) ? aa1 + b1 * a2 + b * a1_a2 + 0x00ff >> 8 : ((a1b) / (255 - ((b1 << 8) / a1)) + (b1 * a2 + b * a1_a2 + 0x00ff >> 8)));
							c = (byte)((ac + a1c >= aa1) ? aa1 + c1 * a2 + c * a1_a2 + 0x00ff >> 8 : ((a1c) / (255 - ((c1 << 8) / a1)) + (c1 * a2 + c * a1_a2 + 0x00ff >> 8)));
							d = (byte)((ad + a1d >= aa1) ? aa1 + d1 * a2 + d * a1_a2 + 0x00ff >> 8 : ((a1d) / (255 - ((d1 << 8) / a1)) + (d1 * a2 + d * a1_a2 + 0x00ff >> 8)));
							a = (byte)(a1 + a - ((a1 * a + 0x00ff) >> 8));

							destination[destinationOffset + 4 * i] = b;
							destination[destinationOffset + 4 * i + 1] = c;
							destination[destinationOffset + 4 * i + 2] = d;
							destination[destinationOffset + 4 * i + 3] = a;
						}

					}
				}
			}
		}

		/// <summary>
		/// Solid-color form of the four-byte layout: bits 16–23 of color go to byte 0, bits 8–15 to
		/// byte 1, bits 0–7 to byte 2, and the top byte is the source alpha.
		/// </summary>
		internal override void ChangeStream(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte a, b, c, d;
			byte a1, b1, c1, d1;


			unchecked
			{
				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						a1 = (byte)((color >> 24) & 0xff);
						b1 = (byte)((color >> 16) & 0xff);
						c1 = (byte)((color >> 8) & 0xff);
						d1 = (byte)(color & 0xff);

						if (mask[maskOffset + i] < 255)
							a1 = (byte)((a1 * mask[maskOffset + i] + 0x00ff) >> 8);

						if (a1 != 0)
						{
							b = destination[destinationOffset + 4 * i];
							c = destination[destinationOffset + 4 * i + 1];
							d = destination[destinationOffset + 4 * i + 2];
							a = destination[destinationOffset + 4 * i + 3];

							byte a2 = (byte)(byte.MaxValue - a);
							byte a1_a2 = (byte)((byte.MaxValue - a1));

							int a1b = b * a1;
							int a1c = c * a1;
							int a1d = d * a1;
							int ab = b1 * a;
							int ac = c1 * a;
							int ad = d1 * a;
							int aa1 = a1 * a;
							b = (byte)((ab + a1b >= aa1) ? aa1 + b1 * a2 + b * a1_a2 + 0x00ff >> 8 : ((a1b) / (255 - ((b1 << 8) / a1)) + (b1 * a2 + b * a1_a2 + 0x00ff >> 8)));
							c = (byte)((ac + a1c >= aa1) ? aa1 + c1 * a2 + c * a1_a2 + 0x00ff >> 8 : ((a1c) / (255 - ((c1 << 8) / a1)) + (c1 * a2 + c * a1_a2 + 0x00ff >> 8)));
							d = (byte)((ad + a1d >= aa1) ? aa1 + d1 * a2 + d * a1_a2 + 0x00ff >> 8 : ((a1d) / (255 - ((d1 << 8) / a1)) + (d1 * a2 + d * a1_a2 + 0x00ff >> 8)));
							a = (byte)(a1 + a - ((a1 * a + 0x00ff) >> 8));

							destination[destinationOffset + 4 * i] = b;
							destination[destinationOffset + 4 * i + 1] = c;
							destination[destinationOffset + 4 * i + 2] = d;
							destination[destinationOffset + 4 * i + 3] = a;
						}

					}
				}
			}
		}

		/// <summary>
		/// Three-byte destination without alpha, fed from a four-byte source; the destination is
		/// treated as fully opaque and only its three color bytes are rewritten.
		/// </summary>
		internal override void ExtractControl(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			// Fixing destination alpha at 255 makes a2 zero, so the source-only term drops out of
			// every channel.
			byte a = 255;
			byte b, c, d;
			byte a1, b1, c1, d1;

			unchecked
			{
				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						b1 = source[sourceOffset + 4 * i];
						c1 = source[sourceOffset + 4 * i + 1];
						d1 = source[sourceOffset + 4 * i + 2];
						a1 = source[sourceOffset + 4 * i + 3];

						if (mask[maskOffset + i] < 255)
							a1 = (byte)((a1 * mask[maskOffset + i] + 0x00ff) >> 8);

						if (a1 != 0)
						{
							b = destination[destinationOffset + 3 * i];
							c = destination[destinationOffset + 3 * i + 1];
							d = destination[destinationOffset + 3 * i + 2];

							byte a2 = (byte)(byte.MaxValue - a);
							byte a1_a2 = (byte)((byte.MaxValue - a1));

							int a1b = b * a1;
							int a1c = c * a1;
							int a1d = d * a1;
							int ab = b1 * a;
							int ac = c1 * a;
							int ad = d1 * a;
							int aa1 = a1 * a;
							// Worked case, opaque source and destination: source 100 over
							// destination 100 gives 25500 + 25500 < 65025, so the division branch
							// runs; 25600/255 = 100, 255 - 100 = 155, 25500/155 = 164, plus (0 + 0
							// + 255) >> 8 = 0, giving 164. A source of 200 instead saturates to
							// (65025 + 255) >> 8 = 255.
							b = (byte)((ab + a1b >= aa1) ? aa1 + b1 * a2 + b * a1_a2 + 0x00ff >> 8 : ((a1b) / (255 - ((b1 << 8) / a1)) + (b1 * a2 + b * a1_a2 + 0x00ff >> 8)));
							c = (byte)((ac + a1c >= aa1) ? aa1 + c1 * a2 + c * a1_a2 + 0x00ff >> 8 : ((a1c) / (255 - ((c1 << 8) / a1)) + (c1 * a2 + c * a1_a2 + 0x00ff >> 8)));
							d = (byte)((ad + a1d >= aa1) ? aa1 + d1 * a2 + d * a1_a2 + 0x00ff >> 8 : ((a1d) / (255 - ((d1 << 8) / a1)) + (d1 * a2 + d * a1_a2 + 0x00ff >> 8)));

							destination[destinationOffset + 3 * i] = b;
							destination[destinationOffset + 3 * i + 1] = c;
							destination[destinationOffset + 3 * i + 2] = d;
						}

					}
				}
			}
		}

		/// <summary>
		/// Solid-color form of the three-byte blend; the color's top byte is its alpha and its
		/// lower three bytes map to destination bytes 0, 1 and 2 in that order.
		/// </summary>
		internal override void ExtractControl(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte a = 255;
			byte b, c, d;
			byte a1, b1, c1, d1;

			unchecked
			{
				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						a1 = (byte)((color >> 24) & 0xff);
						b1 = (byte)((color >> 16) & 0xff);
						c1 = (byte)((color >> 8) & 0xff);
						d1 = (byte)(color & 0xff);

						if (mask[maskOffset + i] < 255)
							a1 = (byte)((a1 * mask[maskOffset + i] + 0x00ff) >> 8);

						if (a1 != 0)
						{
							b = destination[destinationOffset + 3 * i];
							c = destination[destinationOffset + 3 * i + 1];
							d = destination[destinationOffset + 3 * i + 2];

							byte a2 = (byte)(byte.MaxValue - a);
							byte a1_a2 = (byte)((byte.MaxValue - a1));

							int a1b = b * a1;
							int a1c = c * a1;
							int a1d = d * a1;
							int ab = b1 * a;
							int ac = c1 * a;
							int ad = d1 * a;
							int aa1 = a1 * a;
							b = (byte)((ab + a1b >= aa1) ? aa1 + b1 * a2 + b * a1_a2 + 0x00ff >> 8 : ((a1b) / (255 - ((b1 << 8) / a1)) + (b1 * a2 + b * a1_a2 + 0x00ff >> 8)));
							c = (byte)((ac + a1c >= aa1) ? aa1 + c1 * a2 + c * a1_a2 + 0x00ff >> 8 : ((a1c) / (255 - ((c1 << 8) / a1)) + (c1 * a2 + c * a1_a2 + 0x00ff >> 8)));
							d = (byte)((ad + a1d >= aa1) ? aa1 + d1 * a2 + d * a1_a2 + 0x00ff >> 8 : ((a1d) / (255 - ((d1 << 8) / a1)) + (d1 * a2 + d * a1_a2 + 0x00ff >> 8)));

							destination[destinationOffset + 3 * i] = b;
							destination[destinationOffset + 3 * i + 1] = c;
							destination[destinationOffset + 3 * i + 2] = d;
						}

					}
				}
			}
		}

		/// <summary>
		/// Single-channel blend: the source holds a value byte then an alpha byte per pixel, and
		/// the destination is one byte per pixel treated as opaque.
		/// </summary>
		internal override void AllocateOptions(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte a = 255;
			byte b;
			byte a1, b1;
			unchecked
			{
				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						b1 = source[sourceOffset + 2 * i];
						a1 = source[sourceOffset + 2 * i + 1];

						if (mask[maskOffset + i] < 255)
							a1 = (byte)((a1 * mask[maskOffset + i] + 0x00ff) >> 8);

						if (a1 != 0)
						{
							b = destination[destinationOffset + i];
							byte a2 = (byte)(byte.MaxValue - a);
							byte a1_a2 = (byte)((byte.MaxValue - a1));

							// Names differ from the multi-channel overloads, since ab is
							// destination times source alpha and aa1 is source times destination
							// alpha, but the comparison and both branches are the same.
							int ab = b * a1;
							int aa1 = b1 * a;
							int a1_m = a1 * a;
							b = (byte)((aa1 + ab >= a1_m) ? a1_m + b1 * a2 + b * a1_a2 + 0x00ff >> 8 : (ab) / (255 - ((b1 << 8) / a1)) + (b1 * a2 + b * a1_a2 + 0x00ff >> 8));

							destination[destinationOffset + i] = b;
						}

					}
				}
			}
		}

		/// <summary>
		/// Solid-color gray form: bits 8–15 of color are the alpha and bits 0–7 the value; the
		/// upper 16 bits are ignored.
		/// </summary>
		internal override void AllocateOptions(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
		{
			byte a = 255;
			byte b;
			byte a1, b1;
			unchecked
			{
				for (int i = 0; i < count; i++)
				{
					if (mask[maskOffset + i] != 0)
					{
						a1 = (byte)((color >> 8) & 0xff);
						b1 = (byte)(color & 0xff);

						if (mask[maskOffset + i] < 255)
							a1 = (byte)((a1 * mask[maskOffset + i] + 0x00ff) >> 8);

						if (a1 != 0)
						{
							b = destination[destinationOffset + i];
							byte a2 = (byte)(byte.MaxValue - a);
							byte a1_a2 = (byte)((byte.MaxValue - a1));

							int ab = b * a1;
							int aa1 = b1 * a;
							int a1_m = a1 * a;
							b = (byte)((aa1 + ab >= a1_m) ? a1_m + b1 * a2 + b * a1_a2 + 0x00ff >> 8 : (ab) / (255 - ((b1 << 8) / a1)) + (b1 * a2 + b * a1_a2 + 0x00ff >> 8));

							destination[destinationOffset + i] = b;
						}

					}
				}
			}
		}
	}
}
