/*
 * Composites a run of count pixels onto a destination buffer with ordinary source-over blending,
 * each pixel's source alpha first scaled by a coverage byte in 0..255. The overloads differ in
 * pixel layout: packed ints with alpha in bits 24-31, four-byte pixels with alpha at offset 3,
 * two-byte value-and-alpha pixels, one-byte pixels without alpha, and three-byte pixels without
 * alpha. Each layout takes either a source buffer read in step with the destination or one
 * constant color int. Where the destination has alpha, the output alpha is the union of both
 * alphas and the source weight is divided by it, so colors are mixed as non-premultiplied values.
 * Every override writes in place and keeps no state between calls.
 */
using System.Drawing.Drawing2D;

namespace MivaFen.Render.Win
{
	internal class CommandTree : MemoryToken
	{
		public CommandTree()
			: base()
		{ }

		/// <summary>
		/// Destination, source and coverage are indexed by their own offsets plus the same step l,
		/// so each must hold at least count entries past its offset.
		/// </summary>
		internal override void CloseOutline(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] coverage, int coverageOffset)
		{
			byte a, b, c, d, e, f, g, h;
			double i, j, k;
			for (int l = 0; l < count; l++)
			{
				// Effective alpha, rounded up by adding 0xff before the shift: source alpha 128 at
				// coverage 255 gives (32640 + 255) >> 8 = 128. Because both factors are at least 1
				// when non-zero, the result is 0 only when the source alpha or the coverage is 0.
				e = (byte)((((source[sourceOffset + l] >> 24) & 0xff) * coverage[coverageOffset + l] + 0xff) >> 8);
				if (e != 0)
				{
					if (e == 0xff)
					{
						// Full effective alpha replaces the pixel outright, alpha included, with
						// no floating-point work.
						destination[destinationOffset + l] = source[sourceOffset + l];
					}
					else
					{
						f = (byte)((source[sourceOffset + l] >> 16) & 0xff);
						g = (byte)((source[sourceOffset + l] >> 8) & 0xff);
						h = (byte)((source[sourceOffset + l]) & 0xff);
						a = (byte)((destination[destinationOffset + l] >> 24) & 0xff);
						b = (byte)((destination[destinationOffset + l] >> 16) & 0xff);
						c = (byte)((destination[destinationOffset + l] >> 8) & 0xff);
						d = (byte)((destination[destinationOffset + l]) & 0xff);
						i = ((double)e) / 255;
						// An opaque destination stays opaque and the weight i is used unchanged.
						// Otherwise, destination alpha 128 with i ≈ 0.502 gives k ≈ 0.502 + 0.502
						// − 0.252 ≈ 0.752, stored as (byte)191.8 = 191. Then i becomes 0.502 /
						// 0.752 ≈ 0.667, so the source makes up two thirds of the color. A fully
						// transparent destination gives k = i and i = 1, so the source color
						// replaces it; k cannot be 0 because i is above 0 here.
						if (a != 0xff)
						{
							k = ((double)a) / 255;
							k = k + i - k * i;
							a = (byte)(k * 255);
							i = i / k;
						}
						j = 1 - i;
						// Linear mix per channel; the byte casts truncate, so 127.9 is stored as
						// 127.
						d = (byte)(d * j + h * i);
						c = (byte)(c * j + g * i);
						b = (byte)(b * j + f * i);
						// Channels go back into the same bit positions they were taken from.
						destination[destinationOffset + l] = ((a << 24) + (b << 16) + (c << 8) + d);
					}
				}
			}
		}
		/// <summary>
		/// Same blend with one constant color, whose channels are unpacked once before the loop;
		/// only its alpha changes per pixel, through coverage.
		/// </summary>
		internal override void CloseOutline(int[] destination, int destinationOffset, int count, int color, byte[] coverage, int coverageOffset)
		{
			byte a, b, c, d;
			byte e = (byte)((color >> 24) & 0xff);
			byte f;
			byte g = (byte)((color >> 16) & 0xff);
			byte h = (byte)((color >> 8) & 0xff);
			byte i = (byte)((color) & 0xff);
			double j, k, l;
			for (int m = 0; m < count; m++)
			{
				f = (byte)((e * coverage[coverageOffset + m] + 0xff) >> 8);
				if (f != 0)
				{
					if (f == 0xff)
					{
						// Writes the whole color int, so the destination alpha becomes 0xff.
						destination[destinationOffset + m] = color;
					}
					else
					{
						a = (byte)((destination[destinationOffset + m] >> 24) & 0xff);
						b = (byte)((destination[destinationOffset + m] >> 16) & 0xff);
						c = (byte)((destination[destinationOffset + m] >> 8) & 0xff);
						d = (byte)((destination[destinationOffset + m]) & 0xff);
						j = ((double)f) / 255;
						if (a != 0xff)
						{
							l = ((double)a) / 255;
							l = l + j - l * j;
							a = (byte)(l * 255);
							j = j / l;
						}
						k = 1 - j;
						d = (byte)(d * k + i * j);
						c = (byte)(c * k + h * j);
						b = (byte)(b * k + g * j);
						destination[destinationOffset + m] = ((a << 24) + (b << 16) + (c << 8) + d);
					}
				}
			}
		}
		/// <summary>
		/// Four-byte pixels: offsets 0, 1 and 2 hold the channels that the int overloads keep in
		/// bits 16-23, 8-15 and 0-7, and offset 3 holds alpha.
		/// </summary>
		internal override void CloseOutline(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] coverage, int coverageOffset)
		{
			byte a, b, c, d, e, f, g, h;
			double i, j, k;
			for (int l = 0; l < count; l++)
			{
				// Zero coverage or zero source alpha skips the pixel. There is no copy path, and
				// the weight is formed in floating point as alpha/255 × coverage/255, so 255 and
				// 128 give about 0.502.
				if (coverage[coverageOffset + l] != 0)
				{
					e = source[sourceOffset + 4 * l + 3];
					if (e != 0)
					{
						f = source[sourceOffset + 4 * l];
						g = source[sourceOffset + 4 * l + 1];
						h = source[sourceOffset + 4 * l + 2];
						b = destination[destinationOffset + 4 * l];
						c = destination[destinationOffset + 4 * l + 1];
						d = destination[destinationOffset + 4 * l + 2];
						a = destination[destinationOffset + 4 * l + 3];
						i = (((double)e) / 255 * coverage[coverageOffset + l]) / 255;
						if (a != 0xff)
						{
							k = ((double)a) / 255;
							k = k + i - k * i;
							a = (byte)(k * 255);
							i = i / k;
						}
						j = 1 - i;
						d = (byte)(d * j + h * i);
						c = (byte)(c * j + g * i);
						b = (byte)(b * j + f * i);
						destination[destinationOffset + 4 * l] = b;
						destination[destinationOffset + 4 * l + 1] = c;
						destination[destinationOffset + 4 * l + 2] = d;
						destination[destinationOffset + 4 * l + 3] = a;
					}
				}
			}
		}
		/// <summary>
		/// Constant color into four-byte pixels, with the color's bits 16-23 going to offset 0 and
		/// bits 24-31 to offset 3.
		/// </summary>
		internal override void CloseOutline(byte[] destination, int destinationOffset, int count, int color, byte[] coverage, int coverageOffset)
		{
			byte a, b, c, d;
			byte e = (byte)((color >> 16) & 0xff);
			byte f = (byte)((color >> 8) & 0xff);
			byte g = (byte)((color) & 0xff);
			byte h;
			double i, j, k;
			for (int l = 0; l < count; l++)
			{
				if (coverage[coverageOffset + l] != 0)
				{
					h = (byte)((color >> 24) & 0xff);
					if (h != 0)
					{
						// This cannot reach 0 because both factors are non-zero. At 0xff the
						// color's channels and an alpha of 0xff are copied in.
						h = (byte)((h * coverage[coverageOffset + l] + 0xff) >> 8);
						if (h == 0xff)
						{
							destination[destinationOffset + 4 * l] = e;
							destination[destinationOffset + 4 * l + 1] = f;
							destination[destinationOffset + 4 * l + 2] = g;
							destination[destinationOffset + 4 * l + 3] = h;
						}
						else
						{
							b = destination[destinationOffset + 4 * l];
							c = destination[destinationOffset + 4 * l + 1];
							d = destination[destinationOffset + 4 * l + 2];
							a = destination[destinationOffset + 4 * l + 3];
							i = ((double)h) / 255;
							if (a != 0xff)
							{
								k = ((double)a) / 255;
								k = k + i - k * i;
								a = (byte)(k * 255);
								i = i / k;
							}
							j = 1 - i;
							d = (byte)(d * j + g * i);
							c = (byte)(c * j + f * i);
							b = (byte)(b * j + e * i);
							destination[destinationOffset + 4 * l] = b;
							destination[destinationOffset + 4 * l + 1] = c;
							destination[destinationOffset + 4 * l + 2] = d;
							destination[destinationOffset + 4 * l + 3] = a;
						}
					}
				}
			}
		}
		/// <summary>
		/// One-byte destination without alpha and two-byte source with the value at even offsets
		/// and its alpha at odd ones. The result is a plain mix weighted by source alpha times
		/// coverage, and no destination alpha is read or written.
		/// </summary>
		internal override void OrderActivator(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] coverage, int coverageOffset)
		{
			byte a, b, c;
			double d, e;
			for (int f = 0; f < count; f++)
			{
				if (coverage[coverageOffset + f] != 0)
				{
					b = source[sourceOffset + 2 * f + 1];
					if (b != 0)
					{
						c = source[sourceOffset + 2 * f];
						a = destination[destinationOffset + f];
						d = (((double)b) / 255 * coverage[coverageOffset + f]) / 255;
						e = 1 - d;
						a = (byte)(a * e + c * d);
						destination[destinationOffset + f] = a;
					}
				}

			}
		}
		/// <summary>
		/// The color's low byte is the value and bits 8-15 are its alpha; a zero alpha leaves every
		/// pixel of the run untouched.
		/// </summary>
		internal override void OrderActivator(byte[] destination, int destinationOffset, int count, int color, byte[] coverage, int coverageOffset)
		{
			byte a;
			byte b = (byte)((color >> 8) & 0xff);
			byte c = (byte)((color) & 0xff);
			double d, e;
			for (int f = 0; f < count; f++)
			{
				if (coverage[coverageOffset + f] != 0 && b != 0)
				{
					a = destination[destinationOffset + f];
					d = (((double)b) / 255 * coverage[coverageOffset + f]) / 255;
					e = 1 - d;
					a = (byte)(a * e + c * d);
					destination[destinationOffset + f] = a;
				}
			}
		}
		/// <summary>
		/// Two-byte destination (value, alpha), using the same alpha union and reweighting as the
		/// four-byte overloads on its single value channel.
		/// </summary>
		internal override void ListComponent(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] coverage, int coverageOffset)
		{
			byte a, b, c, d;
			double e, f, g;
			for (int h = 0; h < count; h++)
			{
				if (coverage[coverageOffset + h] != 0)
				{
					c = source[sourceOffset + 2 * h + 1];
					if (c != 0)
					{
						d = source[sourceOffset + 2 * h];
						b = destination[destinationOffset + 2 * h];
						a = destination[destinationOffset + 2 * h + 1];
						e = (((double)c) / 255 * coverage[coverageOffset + h]) / 255;
						if (a != 0xff)
						{
							g = ((double)a) / 255;
							g = g + e - g * e;
							a = (byte)(g * 255);
							e = e / g;
						}
						f = 1 - e;
						b = (byte)(b * f + d * e);
						destination[destinationOffset + 2 * h] = b;
						destination[destinationOffset + 2 * h + 1] = a;
					}
				}
			}
		}
		/// <summary>
		/// Constant color with the value in the low byte and alpha in bits 8-15, blended into
		/// value-and-alpha pixels.
		/// </summary>
		internal override void ListComponent(byte[] destination, int destinationOffset, int count, int color, byte[] coverage, int coverageOffset)
		{
			byte a, b;
			byte c = (byte)((color >> 8) & 0xff);
			byte d = (byte)((color) & 0xff);
			double e, f, g;
			for (int h = 0; h < count; h++)
			{
				if (coverage[coverageOffset + h] != 0 && c != 0)
				{
					b = destination[destinationOffset + 2 * h];
					a = destination[destinationOffset + 2 * h + 1];
					e = (((double)c) / 255 * coverage[coverageOffset + h]) / 255;
					if (a != 0xff)
					{
						g = ((double)a) / 255;
						g = g + e - g * e;
						a = (byte)(g * 255);
						e = e / g;
					}
					f = 1 - e;
					b = (byte)(b * f + d * e);
					destination[destinationOffset + 2 * h] = b;
					destination[destinationOffset + 2 * h + 1] = a;
				}
			}
		}
		/// <summary>
		/// Three-byte destination without alpha, four-byte source: the first three source bytes are
		/// mixed in, and the fourth only sets the weight.
		/// </summary>
		internal override void UncheckDockingPane(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] coverage, int coverageOffset)
		{
			byte a, b, c, d, e, f, g;
			double h, i;
			for (int j = 0; j < count; j++)
			{
				if (coverage[coverageOffset + j] != 0)
				{
					d = source[sourceOffset + 4 * j + 3];
					if (d != 0)
					{
						e = source[sourceOffset + 4 * j];
						f = source[sourceOffset + 4 * j + 1];
						g = source[sourceOffset + 4 * j + 2];
						a = destination[destinationOffset + 3 * j];
						b = destination[destinationOffset + 3 * j + 1];
						c = destination[destinationOffset + 3 * j + 2];
						h = (((double)d) / 255 * coverage[coverageOffset + j]) / 255;
						i = 1 - h;
						c = (byte)(c * i + g * h);
						b = (byte)(b * i + f * h);
						a = (byte)(a * i + e * h);
						destination[destinationOffset + 3 * j] = a;
						destination[destinationOffset + 3 * j + 1] = b;
						destination[destinationOffset + 3 * j + 2] = c;
					}
				}
			}
		}
		/// <summary>
		/// Constant color into three-byte pixels, with bits 24-31 as the alpha and bits 16-23
		/// written to offset 0.
		/// </summary>
		internal override void UncheckDockingPane(byte[] destination, int destinationOffset, int count, int color, byte[] coverage, int coverageOffset)
		{
			byte a, b, c;
			byte d = (byte)((color >> 24) & 0xff);
			byte e = (byte)((color >> 16) & 0xff);
			byte f = (byte)((color >> 8) & 0xff);
			byte g = (byte)((color) & 0xff);
			double h, i;
			for (int j = 0; j < count; j++)
			{
				if (coverage[coverageOffset + j] != 0 && d != 0)
				{
					a = destination[destinationOffset + 3 * j];
					b = destination[destinationOffset + 3 * j + 1];
					c = destination[destinationOffset + 3 * j + 2];
					h = (((double)d) / 255 * coverage[coverageOffset + j]) / 255;
					i = 1 - h;
					c = (byte)(c * i + g * h);
					b = (byte)(b * i + f * h);
					a = (byte)(a * i + e * h);
					destination[destinationOffset + 3 * j] = a;
					destination[destinationOffset + 3 * j + 1] = b;
					destination[destinationOffset + 3 * j + 2] = c;
				}
			}
		}
	}
}
