/*
 * Two ClientQueue subclasses composite a span of source pixels onto a destination span in place,
 * weighting each source pixel by one coverage byte. LineDictionary sets each channel to the
 * product of the alpha-weighted source and destination, plus each side weighted by the other's
 * transparency. FormSet picks one of two formulas per channel by testing whether the destination
 * channel is below half its alpha. The overload fixes the pixel layout: ResolveMemory works on
 * packed ARGB ints or four-byte RGBA pixels, SelectTeltanex on three-byte RGB destinations treated
 * as opaque, and DisposeSymbol on one-byte destinations treated as opaque; LineDictionary also
 * overrides HideMenu for two-byte value-plus-alpha destinations. Each comes as a per-pixel-colors
 * form and a single-color form, shares no state with the others, and leaves a pixel untouched when
 * its coverage or its coverage-adjusted alpha is zero.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Every LineDictionary overload computes each channel as (s*d + s*(255 - d_a) + d*(255 - s_a)
	/// + 255) &gt;&gt; 8 on alpha-weighted values. Where a destination alpha exists, it becomes the
	/// union s_a + d_a - s_a*d_a/255; with one layout per overload the formula itself never
	/// changes.
	/// </summary>
	internal class LineDictionary : ClientQueue
	{
		/// <summary>
		/// Passes nothing to ClientQueue; the class declares no fields, so one instance can serve
		/// any number of calls.
		/// </summary>
		public LineDictionary() : base () { }

		#region Methods

		/// <summary>
		/// Method for normal blending mode.
		/// </summary>
		/// <param name="dstPixels">Destination pixels.</param>
		/// <param name="dstOfs">Destionation offset.</param>
		/// <param name="depth">Width of areas.</param>
		/// <param name="colors">Colors of areas.</param>
		/// <param name="colorsOfs">Offset on initial colors array.</param>
		/// <param name="coverage">Coverage for pixels.</param>
		/// <param name="coverageOffset">Offset on coverage array.</param>
		internal override void ResolveMemory(int[] dstPixels, int dstOfs, int depth, int[] colors, int colorsOfs, byte[] coverage, int coverageOffset)
		{
			// Walks depth pixels. Coverage advances one byte per pixel and colors and dstPixels
			// one int per pixel, each from its own offset, so every array needs at least its
			// offset plus depth elements.
			for (var j = 0; j < depth; j++)
			{
				var cov = coverage[coverageOffset + j];
				// Zero coverage leaves the destination pixel exactly as it was, so uncovered
				// pixels cost only this single read.
				if (cov != 0)
				{
					// Source is packed ARGB: alpha in bits 24-31, red 16-23, green 8-15, blue 0-7.
					// The mask after each shift drops the sign bits that an alpha of 128 or more
					// spreads through the arithmetic shift.
					byte sa = unchecked((byte)(colors[colorsOfs + j] >> 24 & 0xff));
					byte sr = unchecked((byte)(colors[colorsOfs + j] >> 16 & 0xff));
					byte sg = unchecked((byte)(colors[colorsOfs + j] >> 8 & 0xff));
					byte sb = unchecked((byte)(colors[colorsOfs + j] & 0xff));

					// Partial coverage scales alpha by cov/255 using (x*y + 255) >> 8, e.g. sa 200
					// and cov 128 give (25600 + 255) >> 8 = 100. Coverage 255 is skipped because
					// (sa*255 + 255) >> 8 equals sa for every sa from 0 to 255.
					if (cov < 0xff)
					{
						sa = unchecked((byte)((sa * cov + 0xff) >> 8));
					}

					// With the +255 rounding, the scaled alpha is zero only when the source alpha
					// itself is zero, so this test skips fully transparent source pixels rather
					// than faint coverage.
					if (sa != 0)
					{
						// Weights source channels by the adjusted alpha; each result is at most
						// sa, e.g. sr 255 with sa 100 gives (25500 + 255) >> 8 = 100.
						byte ssr = unchecked((byte)((sr * sa + 0xff) >> 8));
						byte ssg = unchecked((byte)((sg * sa + 0xff) >> 8));
						byte ssb = unchecked((byte)((sb * sa + 0xff) >> 8));

						// Destination pixel is unpacked with the same ARGB bit layout as the
						// source.
						byte d_a = unchecked((byte)(dstPixels[dstOfs + j] >> 24 & 0xff));
						byte d_r = unchecked((byte)(dstPixels[dstOfs + j] >> 16 & 0xff));
						byte d_g = unchecked((byte)(dstPixels[dstOfs + j] >> 8 & 0xff));
						byte d_b = unchecked((byte)(dstPixels[dstOfs + j] & 0xff));

						// A destination alpha of zero leaves nothing to combine with, so the else
						// branch stores the unweighted source channels together with the
						// coverage-adjusted alpha.
						if (d_a != 0)
						{
							// Weights destination channels by destination alpha; like the source
							// side, each d_s value never exceeds d_a.
							byte d_sr = unchecked((byte)((d_r * d_a + 0xff) >> 8));
							byte d_sg = unchecked((byte)((d_g * d_a + 0xff) >> 8));
							byte d_sb = unchecked((byte)((d_b * d_a + 0xff) >> 8));

							// Since ssr <= sa and d_sr <= d_a, each channel sum is at most 255*sa
							// + 255*(255 - sa) + 255 = 65280, so the shift yields at most 255 and
							// the byte cast never wraps.
							byte invSa = unchecked((byte)(0xff - sa));
							byte invD_a = unchecked((byte)(0xff - d_a));
							d_r = unchecked((byte)((ssr * d_sr + ssr * invD_a + d_sr * invSa + 0xff) >> 8));
							d_g = unchecked((byte)((ssg * d_sg + ssg * invD_a + d_sg * invSa + 0xff) >> 8));
							d_b = unchecked((byte)((ssb * d_sb + ssb * invD_a + d_sb * invSa + 0xff) >> 8));
							// Alpha union, e.g. sa 128 over d_a 128 gives 128 + 128 - ((16384 +
							// 255) >> 8) = 256 - 64 = 192.
							d_a = unchecked((byte)(sa + d_a - ((sa * d_a + 0xff) >> 8)));
						}
						else
						{
							d_r = sr;
							d_g = sg;
							d_b = sb;
							d_a = sa;
						}

						// Repacks with alpha in the top byte; an alpha of 128 or more makes the
						// stored int negative, which the masked unpacking above reads back
						// correctly.
						dstPixels[dstOfs + j] = unchecked((d_a << 24) + (d_r << 16) + (d_g << 8) + d_b);
					}
				}
			}
		}

		/// <summary>
		/// Method for single color blending mode.
		/// </summary>
		/// <param name="dstPixels">Destination pixels.</param>
		/// <param name="dstOfs">Destionation offset.</param>
		/// <param name="pixelsWidth">Width of areas.</param>
		/// <param name="color">One color by blending with areas.</param>
		/// <param name="coverage">Coverage for pixels.</param>
		/// <param name="coverageOffset">Offset on coverage array.</param>
		internal override void ResolveMemory(int[] dstPixels, int dstOfs, int pixelsWidth, int color, byte[] coverage, int coverageOffset)
		{
			// The fixed color's red, green and blue are unpacked once before the loop, since they
			// are identical for every pixel.
			byte sr = unchecked((byte)(color >> 16 & 0xff));
			byte sg = unchecked((byte)(color >> 8 & 0xff));
			byte sb = unchecked((byte)(color & 0xff));

			for (int j = 0; j < pixelsWidth; j++)
			{
				var cov = coverage[coverageOffset + j];
				if (cov != 0)
				{
					// Alpha is reloaded on each pixel because the coverage step overwrites sa with
					// that pixel's scaled value.
					byte sa = unchecked((byte)(color >> 24 & 0xff));

					if (cov < 0xff)
					{
						sa = unchecked((byte)((sa * cov + 0xff) >> 8));
					}

					if (sa != 0)
					{
						// Weighting is redone per pixel even though the color is fixed, because sa
						// changes with each pixel's coverage.
						byte ssr = unchecked((byte)((sr * sa + 0xff) >> 8));
						byte ssg = unchecked((byte)((sg * sa + 0xff) >> 8));
						byte ssb = unchecked((byte)((sb * sa + 0xff) >> 8));

						// Same packed ARGB destination as the per-pixel overload, so both int
						// overloads can serve one buffer.
						byte d_a = unchecked((byte)(dstPixels[dstOfs + j] >> 24 & 0xff));
						byte d_r = unchecked((byte)(dstPixels[dstOfs + j] >> 16 & 0xff));
						byte d_g = unchecked((byte)(dstPixels[dstOfs + j] >> 8 & 0xff));
						byte d_b = unchecked((byte)(dstPixels[dstOfs + j] & 0xff));

						if (d_a != 0)
						{
							byte d_sr = unchecked((byte)((d_r * d_a + 0xff) >> 8));
							byte d_sg = unchecked((byte)((d_g * d_a + 0xff) >> 8));
							byte d_sb = unchecked((byte)((d_b * d_a + 0xff) >> 8));

							byte invSa = unchecked((byte)(0xff - sa));
							byte invD_a = unchecked((byte)(0xff - d_a));

							d_r = unchecked((byte)((ssr * d_sr + ssr * invD_a + d_sr * invSa + 0xff) >> 8));
							d_g = unchecked((byte)((ssg * d_sg + ssg * invD_a + d_sg * invSa + 0xff) >> 8));
							d_b = unchecked((byte)((ssb * d_sb + ssb * invD_a + d_sb * invSa + 0xff) >> 8));
							d_a = unchecked((byte)(sa + d_a - ((sa * d_a + 0xff) >> 8)));
						}
						else
						{
							// Transparent destination takes the fixed color's own channels, not
							// the weighted ones, with the coverage-reduced alpha.
							d_r = sr;
							d_g = sg;
							d_b = sb;
							d_a = sa;
						}

						dstPixels[dstOfs + j] = unchecked((d_a << 24) + (d_r << 16) + (d_g << 8) + d_b);
					}
				}
			}
		}

		/// <summary>
		/// Method for normal blending mode.
		/// </summary>
		/// <param name="dstPixels">Destination pixels.</param>
		/// <param name="dstOfs">Destionation offset.</param>
		/// <param name="pixelsWidth">Width of areas.</param>
		/// <param name="colors">Colors of areas.</param>
		/// <param name="colorsOfs">Offset on initial colors array.</param>
		/// <param name="coverage">Coverage for pixels.</param>
		/// <param name="coverageOffset">Offset on coverage array.</param>
		internal override void ResolveMemory(byte[] dstPixels, int dstOfs, int pixelsWidth, byte[] colors, int colorsOfs, byte[] coverage, int coverageOffset)
		{
			// Byte layout holds four bytes per pixel in red, green, blue, alpha order, so pixel j
			// starts at colorsOfs + 4*j and dstOfs + 4*j. Coverage still advances one byte per
			// pixel, and offsets count array elements, not pixels.
			for (var j = 0; j < pixelsWidth; j++)
			{
				var cov = coverage[coverageOffset + j];
				if (cov != 0)
				{
					// Alpha is the fourth byte of the pixel; the coverage scaling and the zero
					// test both depend on it.
					byte sa = colors[colorsOfs + 4 * j + 3];
					byte sr = colors[colorsOfs + 4 * j];
					byte sg = colors[colorsOfs + 4 * j + 1];
					byte sb = colors[colorsOfs + 4 * j + 2];

					if (cov < 0xff)
					{
						sa = unchecked((byte)((sa * cov + 0xff) >> 8));
					}

					if (sa != 0)
					{
						byte ssr = unchecked((byte)((sr * sa + 0xff) >> 8));
						byte ssg = unchecked((byte)((sg * sa + 0xff) >> 8));
						byte ssb = unchecked((byte)((sb * sa + 0xff) >> 8));

						// Destination uses the same RGBA byte order, with alpha at offset 3.
						byte d_a = dstPixels[dstOfs + 4 * j + 3];
						byte d_r = dstPixels[dstOfs + 4 * j];
						byte d_g = dstPixels[dstOfs + 4 * j + 1];
						byte d_b = dstPixels[dstOfs + 4 * j + 2];

						// Same transparent-destination shortcut as the int overload, so results
						// match for a buffer viewed either way.
						if (d_a != 0)
						{
							byte d_sr = unchecked((byte)((d_r * d_a + 0xff) >> 8));
							byte d_sg = unchecked((byte)((d_g * d_a + 0xff) >> 8));
							byte d_sb = unchecked((byte)((d_b * d_a + 0xff) >> 8));

							byte invSa = unchecked((byte)(0xff - sa));
							byte invD_a = unchecked((byte)(0xff - d_a));
							d_r = unchecked((byte)((ssr * d_sr + ssr * invD_a + d_sr * invSa + 0xff) >> 8));
							d_g = unchecked((byte)((ssg * d_sg + ssg * invD_a + d_sg * invSa + 0xff) >> 8));
							d_b = unchecked((byte)((ssb * d_sb + ssb * invD_a + d_sb * invSa + 0xff) >> 8));
							d_a = unchecked((byte)(sa + d_a - ((sa * d_a + 0xff) >> 8)));
						}
						else
						{
							d_r = sr;
							d_g = sg;
							d_b = sb;
							d_a = sa;
						}

						// All four bytes are rewritten; pixels skipped by the coverage or alpha
						// tests keep their old bytes.
						dstPixels[dstOfs + 4 * j + 3] = d_a;
						dstPixels[dstOfs + 4 * j] = d_r;
						dstPixels[dstOfs + 4 * j + 1] = d_g;
						dstPixels[dstOfs + 4 * j + 2] = d_b;
					}
				}
			}
		}

		/// <summary>
		/// Method for single color blending mode.
		/// </summary>
		/// <param name="dstPixels">Destination pixels.</param>
		/// <param name="dstOfs">Destionation offset.</param>
		/// <param name="pixelsWidth">Width of areas.</param>
		/// <param name="color">One color by blending with areas.</param>
		/// <param name="coverage">Coverage for pixels.</param>
		/// <param name="coverageOffset">Offset on coverage array.</param>
		internal override void ResolveMemory(byte[] dstPixels, int dstOfs, int pixelsWidth, int color, byte[] coverage, int coverageOffset)
		{
			// The color argument is packed ARGB while destination bytes are RGBA, so red from bits
			// 16-23 lands at offset 0 and blue from the low byte at offset 2.
			byte sr = unchecked((byte)(color >> 16 & 0xff));
			byte sg = unchecked((byte)(color >> 8 & 0xff));
			byte sb = unchecked((byte)(color & 0xff));

			for (int j = 0; j < pixelsWidth; j++)
			{
				var cov = coverage[coverageOffset + j];
				if (cov != 0)
				{
					// Alpha comes from the top byte of the color and is reread per pixel before
					// coverage scales it.
					byte sa = unchecked((byte)(color >> 24 & 0xff));

					if (cov < 0xff)
					{
						sa = unchecked((byte)((sa * cov + 0xff) >> 8));
					}

					if (sa != 0)
					{
						byte ssr = unchecked((byte)((sr * sa + 0xff) >> 8));
						byte ssg = unchecked((byte)((sg * sa + 0xff) >> 8));
						byte ssb = unchecked((byte)((sb * sa + 0xff) >> 8));

						// Destination bytes are read in RGBA order, alpha at offset 3.
						byte d_a = dstPixels[dstOfs + 4 * j + 3];
						byte d_r = dstPixels[dstOfs + 4 * j];
						byte d_g = dstPixels[dstOfs + 4 * j + 1];
						byte d_b = dstPixels[dstOfs + 4 * j + 2];

						if (d_a != 0)
						{
							byte d_sr = unchecked((byte)((d_r * d_a + 0xff) >> 8));
							byte d_sg = unchecked((byte)((d_g * d_a + 0xff) >> 8));
							byte d_sb = unchecked((byte)((d_b * d_a + 0xff) >> 8));

							byte invSa = unchecked((byte)(0xff - sa));
							byte invD_a = unchecked((byte)(0xff - d_a));
							d_r = unchecked((byte)((ssr * d_sr + ssr * invD_a + d_sr * invSa + 0xff) >> 8));
							d_g = unchecked((byte)((ssg * d_sg + ssg * invD_a + d_sg * invSa + 0xff) >> 8));
							d_b = unchecked((byte)((ssb * d_sb + ssb * invD_a + d_sb * invSa + 0xff) >> 8));
							d_a = unchecked((byte)(sa + d_a - ((sa * d_a + 0xff) >> 8)));
						}
						else
						{
							d_r = sr;
							d_g = sg;
							d_b = sb;
							d_a = sa;
						}

						// Bytes are stored back in RGBA order, matching how the per-pixel overload
						// writes them.
						dstPixels[dstOfs + 4 * j + 3] = d_a;
						dstPixels[dstOfs + 4 * j] = d_r;
						dstPixels[dstOfs + 4 * j + 1] = d_g;
						dstPixels[dstOfs + 4 * j + 2] = d_b;
					}
				}
			}
		}

		/// <summary>
		/// Method for normal blending mode with disabled 'alpha' channel.
		/// </summary>
		/// <param name="dstPixels">Destination pixels.</param>
		/// <param name="dstOfs">Destionation offset.</param>
		/// <param name="pixelsWidth">Width of areas.</param>
		/// <param name="colors">Colors of areas.</param>
		/// <param name="colorsOfs">Offset on initial colors array.</param>
		/// <param name="coverage">Coverage for pixels.</param>
		/// <param name="coverageOffset">Offset on coverage array.</param>
		internal override void SelectTeltanex(byte[] dstPixels, int dstOfs, int pixelsWidth, byte[] colors, int colorsOfs, byte[] coverage, int coverageOffset)
		{
			// A three-byte RGB destination has no alpha, so d_a is fixed at 255: invD_a becomes
			// zero, dropping the source*(255 - d_a) term, and destination channels need no
			// weighting.
			byte d_a = 0xff;

			for (var j = 0; j < pixelsWidth; j++)
			{
				var cov = coverage[coverageOffset + j];
				if (cov != 0)
				{
					// Source pixels are four RGBA bytes and destination pixels three RGB bytes, so
					// the two indexes advance at strides 4*j and 3*j.
					byte sa = colors[colorsOfs + 4 * j + 3];
					byte sr = colors[colorsOfs + 4 * j];
					byte sg = colors[colorsOfs + 4 * j + 1];
					byte sb = colors[colorsOfs + 4 * j + 2];

					if (cov < 0xff)
					{
						sa = unchecked((byte)((sa * cov + 0xff) >> 8));
					}

					if (sa != 0)
					{
						byte ssr = unchecked((byte)((sr * sa + 0xff) >> 8));
						byte ssg = unchecked((byte)((sg * sa + 0xff) >> 8));
						byte ssb = unchecked((byte)((sb * sa + 0xff) >> 8));

						byte d_r = dstPixels[dstOfs + 3 * j];
						byte d_g = dstPixels[dstOfs + 3 * j + 1];
						byte d_b = dstPixels[dstOfs + 3 * j + 2];

						// Weighting by an alpha of 255 would return the same value, since (d*255 +
						// 255) >> 8 equals d, so raw channels are used directly.
						byte d_sr = d_r;
						byte d_sg = d_g;
						byte d_sb = d_b;

						byte invSa = unchecked((byte)(0xff - sa));
						byte invD_a = unchecked((byte)(0xff - d_a));
						// With invD_a zero the sum reduces to ssr*d_r + d_r*invSa. Example: opaque
						// white (sa 255, sr 255) over d_r 100 gives ssr 255, invSa 0, and (25500 +
						// 255) >> 8 = 100.
						d_r = unchecked((byte)((ssr * d_sr + ssr * invD_a + d_sr * invSa + 0xff) >> 8));
						d_g = unchecked((byte)((ssg * d_sg + ssg * invD_a + d_sg * invSa + 0xff) >> 8));
						d_b = unchecked((byte)((ssb * d_sb + ssb * invD_a + d_sb * invSa + 0xff) >> 8));

						// Only the three color bytes are written; there is no alpha byte to
						// update.
						dstPixels[dstOfs + 3 * j] = d_r;
						dstPixels[dstOfs + 3 * j + 1] = d_g;
						dstPixels[dstOfs + 3 * j + 2] = d_b;
					}
				}
			}
		}

		/// <summary>
		/// Method for single color blending mode.
		/// </summary>
		/// <param name="dstPixels">Destination pixels.</param>
		/// <param name="dstOfs">Destionation offset.</param>
		/// <param name="pixelsWidth">Width of areas.</param>
		/// <param name="color">One color by blending with areas.</param>
		/// <param name="coverage">Coverage for pixels.</param>
		/// <param name="coverageOffset">Offset on coverage array.</param>
		internal override void SelectTeltanex(byte[] dstPixels, int dstOfs, int pixelsWidth, int color, byte[] coverage, int coverageOffset)
		{
			// Destination is again treated as opaque, with the fixed ARGB color's red, green and
			// blue unpacked once outside the loop.
			byte d_a = 0xff;

			byte sr = unchecked((byte)(color >> 16 & 0xff));
			byte sg = unchecked((byte)(color >> 8 & 0xff));
			byte sb = unchecked((byte)(color & 0xff));

			for (var j = 0; j < pixelsWidth; j++)
			{
				var cov = coverage[coverageOffset + j];
				if (cov != 0)
				{
					// Top byte of the color is reloaded per pixel since coverage rewrites sa.
					byte sa = unchecked((byte)(color >> 24 & 0xff));

					if (cov < 0xff)
					{
						sa = unchecked((byte)((sa * cov + 0xff) >> 8));
					}

					if (sa != 0)
					{
						byte ssr = unchecked((byte)((sr * sa + 0xff) >> 8));
						byte ssg = unchecked((byte)((sg * sa + 0xff) >> 8));
						byte ssb = unchecked((byte)((sb * sa + 0xff) >> 8));

						// Destination advances three bytes per pixel, independent of the four-byte
						// packing of the color argument.
						byte d_r = dstPixels[dstOfs + 3 * j];
						byte d_g = dstPixels[dstOfs + 3 * j + 1];
						byte d_b = dstPixels[dstOfs + 3 * j + 2];

						byte d_sr = d_r;
						byte d_sg = d_g;
						byte d_sb = d_b;

						byte invSa = unchecked((byte)(0xff - sa));
						byte invD_a = unchecked((byte)(0xff - d_a));
						// Same reduced formula as the per-pixel-colors RGB overload, with invD_a
						// zero.
						d_r = unchecked((byte)((ssr * d_sr + ssr * invD_a + d_sr * invSa + 0xff) >> 8));
						d_g = unchecked((byte)((ssg * d_sg + ssg * invD_a + d_sg * invSa + 0xff) >> 8));
						d_b = unchecked((byte)((ssb * d_sb + ssb * invD_a + d_sb * invSa + 0xff) >> 8));

						dstPixels[dstOfs + 3 * j] = d_r;
						dstPixels[dstOfs + 3 * j + 1] = d_g;
						dstPixels[dstOfs + 3 * j + 2] = d_b;
					}
				}
			}
		}

		/// <summary>
		/// Method for normal blending mode with disabled 'color' and 'alpha' channels.
		/// </summary>
		/// <param name="dstPixels">Destination pixels.</param>
		/// <param name="dstOfs">Destionation offset.</param>
		/// <param name="pixelsWidth">Width of areas.</param>
		/// <param name="colors">Colors of areas.</param>
		/// <param name="colorsOfs">Offset on initial colors array.</param>
		/// <param name="coverage">Coverage for pixels.</param>
		/// <param name="coverageOffset">Offset on coverage array.</param>
		internal override void DisposeSymbol(byte[] dstPixels, int dstOfs, int pixelsWidth, byte[] colors, int colorsOfs, byte[] coverage, int coverageOffset)
		{
			// One-byte destination with d_a fixed at 255. Source pixels are two bytes: the first
			// is the value, held in sa, and the second is its alpha, held in ssa.
			byte d_a = 0xff;

			for (var j = 0; j < pixelsWidth; j++)
			{
				var cov = coverage[coverageOffset + j];
				if (cov != 0)
				{
					byte sa = colors[colorsOfs + 2 * j];
					byte ssa = colors[colorsOfs + 2 * j + 1];

					// Coverage scales only the alpha byte; the value reaches the result through
					// ssv below.
					if (cov < 0xff)
					{
						ssa = unchecked((byte)((ssa * cov + 0xff) >> 8));
					}

					if (ssa != 0)
					{
						// ssv is the value weighted by its alpha, e.g. value 200 with alpha 128
						// gives (25600 + 255) >> 8 = 100.
						byte ssv = unchecked((byte)((sa * ssa + 0xff) >> 8));
						byte d_v = dstPixels[dstOfs + j];
						byte d_sv = d_v;

						byte invSa = unchecked((byte)(0xff - ssa));
						byte invD_a = unchecked((byte)(0xff - d_a));
						// Single-channel form of the class formula; with invD_a zero it is
						// (ssv*d_v + d_v*invSa + 255) >> 8.
						d_v = unchecked((byte)((ssv * d_sv + ssv * invD_a + d_sv * invSa + 0xff) >> 8));

						dstPixels[dstOfs + j] = d_v;
					}
				}
			}
		}

		/// <summary>
		/// Method for single color blending mode with disabled 'alpha' channel.
		/// </summary>
		/// <param name="dstPixels">Destination pixels.</param>
		/// <param name="dstOfs">Destionation offset.</param>
		/// <param name="pixelsWidth">Width of areas.</param>
		/// <param name="color">One color by blending with areas.</param>
		/// <param name="coverage">Coverage for pixels.</param>
		/// <param name="coverageOffset">Offset on coverage array.</param>
		internal override void DisposeSymbol(byte[] dstPixels, int dstOfs, int pixelsWidth, int color, byte[] coverage, int coverageOffset)
		{
			// Destination is one opaque byte per pixel; the fixed color's low byte is the value
			// and bits 8-15 its alpha, and higher bits are not read.
			byte d_a = 0xff;

			byte sa = unchecked((byte)(color & 0xff));

			for (var j = 0; j < pixelsWidth; j++)
			{
				var cov = coverage[coverageOffset + j];
				if (cov != 0)
				{
					// Alpha byte is reloaded per pixel because coverage overwrites ssa.
					byte ssa = unchecked((byte)(color >> 8 & 0xff));

					if (cov < 0xff)
					{
						ssa = unchecked((byte)((ssa * cov + 0xff) >> 8));
					}

					if (ssa != 0)
					{
						// Value is weighted by the coverage-adjusted alpha of this pixel.
						byte ssv = unchecked((byte)((sa * ssa + 0xff) >> 8));
						byte d_v = dstPixels[dstOfs + j];
						byte d_sv = d_v;

						byte invSa = unchecked((byte)(0xff - ssa));
						byte invD_a = unchecked((byte)(0xff - d_a));
						d_v = unchecked((byte)((ssv * d_sv + ssv * invD_a + d_sv * invSa + 0xff) >> 8));

						dstPixels[dstOfs + j] = d_v;
					}
				}
			}
		}

		/// <summary>
		/// Method for normal blending mode with disabled 'color' channel.
		/// </summary>
		/// <param name="dstPixels">Destination pixels.</param>
		/// <param name="dstOfs">Destionation offset.</param>
		/// <param name="pixelsWidth">Width of areas.</param>
		/// <param name="colors">Colors of areas.</param>
		/// <param name="colorsOfs">Offset on initial colors array.</param>
		/// <param name="coverage">Coverage for pixels.</param>
		/// <param name="coverageOffset">Offset on coverage array.</param>
		internal override void HideMenu(byte[] dstPixels, int dstOfs, int pixelsWidth, byte[] colors, int colorsOfs, byte[] coverage, int coverageOffset)
		{
			// Destination is two bytes per pixel, value then alpha. Unlike DisposeSymbol, the
			// destination alpha is read per pixel, used in the formula and updated.
			for (var j = 0; j < pixelsWidth; j++)
			{
				var cov = coverage[coverageOffset + j];
				if (cov != 0)
				{
					// Source uses the same two-byte value-then-alpha layout as the destination.
					byte sa = colors[colorsOfs + 2 * j];
					byte ssa = colors[colorsOfs + 2 * j + 1];

					if (cov < 0xff)
					{
						ssa = unchecked((byte)((ssa * cov + 0xff) >> 8));
					}

					if (ssa != 0)
					{
						byte ssv = unchecked((byte)((sa * ssa + 0xff) >> 8));
						// Destination value enters the formula as stored, without weighting by
						// d_a, while invD_a comes from the stored alpha.
						byte d_a = dstPixels[dstOfs + 2 * j + 1];
						byte d_v = dstPixels[dstOfs + 2 * j];
						byte d_sv = d_v;

						byte invSa = unchecked((byte)(0xff - ssa));
						byte invD_a = unchecked((byte)(0xff - d_a));
						d_v = unchecked((byte)((ssv * d_sv + ssv * invD_a + d_sv * invSa + 0xff) >> 8));
						// Alpha union; a fully opaque source alpha of 255 yields 255 for any d_a,
						// because (255*d_a + 255) >> 8 equals d_a.
						d_a = unchecked((byte)(ssa + d_a - ((ssa * d_a + 0xff) >> 8)));

						dstPixels[dstOfs + 2 * j] = d_v;
						dstPixels[dstOfs + 2 * j + 1] = d_a;
					}
				}
			}
		}

		/// <summary>
		/// Method for single color blending mode with disabled 'color' channel.
		/// </summary>
		/// <param name="dstPixels">Destination pixels.</param>
		/// <param name="dstOfs">Destionation offset.</param>
		/// <param name="pixelsWidth">Width of areas.</param>
		/// <param name="color">One color by blending with areas.</param>
		/// <param name="coverage">Coverage for pixels.</param>
		/// <param name="coverageOffset">Offset on coverage array.</param>
		internal override void HideMenu(byte[] dstPixels, int dstOfs, int pixelsWidth, int color, byte[] coverage, int coverageOffset)
		{
			// Low byte of the color is the value and bits 8-15 its alpha, the same layout the
			// one-byte DisposeSymbol overload reads.
			byte sa = unchecked((byte)(color & 0xff));

			for (var j = 0; j < pixelsWidth; j++)
			{
				var cov = coverage[coverageOffset + j];
				if (cov != 0)
				{
					byte ssa = unchecked((byte)(color >> 8 & 0xff));

					if (cov < 0xff)
					{
						ssa = unchecked((byte)((ssa * cov + 0xff) >> 8));
					}

					if (ssa != 0)
					{
						byte ssv = unchecked((byte)((sa * ssa + 0xff) >> 8));
						// Destination alpha is the second byte of each two-byte pixel.
						byte d_a = dstPixels[dstOfs + 2 * j + 1];
						byte d_v = dstPixels[dstOfs + 2 * j];
						byte d_sv = d_v;

						byte invSa = unchecked((byte)(0xff - ssa));
						byte invD_a = unchecked((byte)(0xff - d_a));
						d_v = unchecked((byte)((ssv * d_sv + ssv * invD_a + d_sv * invSa + 0xff) >> 8));
						d_a = unchecked((byte)(ssa + d_a - ((ssa * d_a + 0xff) >> 8)));

						dstPixels[dstOfs + 2 * j] = d_v;
						dstPixels[dstOfs + 2 * j + 1] = d_a;
					}
				}
			}
		}

		#endregion Methods
	}

	/// <summary>
	/// Each channel is chosen by testing 2*d &lt; d_a on the unweighted destination channel. Below
	/// that: 2*s*d + s*(255 - d_a) + d*(255 - sa); otherwise s*(255 + d_a) + d*(255 + sa) - 2*d*s -
	/// d_a*sa, both on weighted values and shifted right by 8.
	/// </summary>
	internal class FormSet : ClientQueue
	{
		/// <summary>
		/// Passes nothing to ClientQueue; no fields are declared, so calls share no state.
		/// </summary>
		public FormSet() : base () { }

		#region Methods

		/// <summary>
		/// Method for overlay blending mode.
		/// </summary>
		/// <param name="dstPixels">Destination pixels.</param>
		/// <param name="dstOfs">Destionation offset.</param>
		/// <param name="depth">Width of areas.</param>
		/// <param name="colors">Colors of areas.</param>
		/// <param name="colorsOfs">Offset on initial colors array.</param>
		/// <param name="coverage">Coverage for pixels.</param>
		/// <param name="coverageOffset">Offset on coverage array.</param>
		internal override void ResolveMemory(int[] dstPixels, int dstOfs, int depth, int[] colors, int colorsOfs, byte[] coverage, int coverageOffset)
		{
			// Unpacking and coverage scaling match LineDictionary. There is no
			// transparent-destination shortcut: with d_a 0, every d_s value is 0 and invD_a is
			// 255.
			for (var j = 0; j < depth; j++)
			{
				var cov = coverage[coverageOffset + j];
				if (cov != 0)
				{
					byte sa = unchecked((byte)(colors[colorsOfs + j] >> 24 & 0xff));
					byte sr = unchecked((byte)(colors[colorsOfs + j] >> 16 & 0xff));
					byte sg = unchecked((byte)(colors[colorsOfs + j] >> 8 & 0xff));
					byte sb = unchecked((byte)(colors[colorsOfs + j] & 0xff));

					if (cov < 0xff)
					{
						sa = unchecked((byte)((sa * cov + 0xff) >> 8));
					}

					if (sa != 0)
					{
						byte ssr = unchecked((byte)((sr * sa + 0xff) >> 8));
						byte ssg = unchecked((byte)((sg * sa + 0xff) >> 8));
						byte ssb = unchecked((byte)((sb * sa + 0xff) >> 8));

						byte d_a = unchecked((byte)(dstPixels[dstOfs + j] >> 24 & 0xff));
						byte d_r = unchecked((byte)(dstPixels[dstOfs + j] >> 16 & 0xff));
						byte d_g = unchecked((byte)(dstPixels[dstOfs + j] >> 8 & 0xff));
						byte d_b = unchecked((byte)(dstPixels[dstOfs + j] & 0xff));

						// Destination channels are weighted by destination alpha before entering
						// either branch.
						byte d_sr = unchecked((byte)((d_r * d_a + 0xff) >> 8));
						byte d_sg = unchecked((byte)((d_g * d_a + 0xff) >> 8));
						byte d_sb = unchecked((byte)((d_b * d_a + 0xff) >> 8));

						byte invSa = unchecked((byte)(0xff - sa));
						byte invD_a = unchecked((byte)(0xff - d_a));

						// The branch test compares the unweighted channel with its alpha, e.g. d_r
						// 60 with d_a 200 gives 120 < 200 and takes the first formula, while d_r
						// 120 takes the second.
						d_r = unchecked((byte)((((2 * d_r < d_a)
							   ? 2 * ssr * d_sr + ssr * invD_a + d_sr * invSa
							   : (ssr * (0xff + d_a)) + (d_sr * (0xff + sa)) - (2 * d_sr * ssr) - (d_a * sa) + 0xff)) >> 8));

						d_g = unchecked((byte)((((2 * d_g < d_a)
							   ? 2 * ssg * d_sg + ssg * invD_a + d_sg * invSa
							   : (ssg * (0xff + d_a)) + (d_sg * (0xff + sa)) - (2 * d_sg * ssg) - (d_a * sa) + 0xff)) >> 8));

						d_b = unchecked((byte)((((2 * d_b < d_a)
							   ? 2 * ssb * d_sb + ssb * invD_a + d_sb * invSa
							   : (ssb * (0xff + d_a)) + (d_sb * (0xff + sa)) - (2 * d_sb * ssb) - (d_a * sa) + 0xff)) >> 8));
						// Alpha uses the same union as LineDictionary, e.g. sa 128 over d_a 128
						// gives 192.
						d_a = unchecked((byte)(sa + d_a - ((sa * d_a + 0xff) >> 8)));

						dstPixels[dstOfs + j] = unchecked((d_a << 24) + (d_r << 16) + (d_g << 8) + d_b);
					}
				}
			}
		}

		/// <summary>
		/// Method for single color blending mode.
		/// </summary>
		/// <param name="dstPixels">Destination pixels.</param>
		/// <param name="dstOfs">Destionation offset.</param>
		/// <param name="pixelsWidth">Width of areas.</param>
		/// <param name="color">One color by blending with areas.</param>
		/// <param name="coverage">Coverage for pixels.</param>
		/// <param name="coverageOffset">Offset on coverage array.</param>
		internal override void ResolveMemory(int[] dstPixels, int dstOfs, int pixelsWidth, int color, byte[] coverage, int coverageOffset)
		{
			// Fixed ARGB color's red, green and blue are unpacked once; alpha is reread inside the
			// loop.
			byte sr = unchecked((byte)(color >> 16 & 0xff));
			byte sg = unchecked((byte)(color >> 8 & 0xff));
			byte sb = unchecked((byte)(color & 0xff));

			for (int j = 0; j < pixelsWidth; j++)
			{
				var cov = coverage[coverageOffset + j];
				if (cov != 0)
				{
					byte sa = unchecked((byte)(color >> 24 & 0xff));

					if (cov < 0xff)
					{
						sa = unchecked((byte)((sa * cov + 0xff) >> 8));
					}

					if (sa != 0)
					{
						byte ssr = unchecked((byte)((sr * sa + 0xff) >> 8));
						byte ssg = unchecked((byte)((sg * sa + 0xff) >> 8));
						byte ssb = unchecked((byte)((sb * sa + 0xff) >> 8));

						// Destination is packed ARGB, read per pixel.
						byte d_a = unchecked((byte)(dstPixels[dstOfs + j] >> 24 & 0xff));
						byte d_r = unchecked((byte)(dstPixels[dstOfs + j] >> 16 & 0xff));
						byte d_g = unchecked((byte)(dstPixels[dstOfs + j] >> 8 & 0xff));
						byte d_b = unchecked((byte)(dstPixels[dstOfs + j] & 0xff));

						byte d_sr = unchecked((byte)((d_r * d_a + 0xff) >> 8));
						byte d_sg = unchecked((byte)((d_g * d_a + 0xff) >> 8));
						byte d_sb = unchecked((byte)((d_b * d_a + 0xff) >> 8));

						byte invSa = unchecked((byte)(0xff - sa));
						byte invD_a = unchecked((byte)(0xff - d_a));

						// Same two-branch choice per channel as the per-pixel overload.
						d_r = unchecked((byte)((((2 * d_r < d_a)
							   ? 2 * ssr * d_sr + ssr * invD_a + d_sr * invSa
							   : (ssr * (0xff + d_a)) + (d_sr * (0xff + sa)) - (2 * d_sr * ssr) - (d_a * sa) + 0xff)) >> 8));

						d_g = unchecked((byte)((((2 * d_g < d_a)
							   ? 2 * ssg * d_sg + ssg * invD_a + d_sg * invSa
							   : (ssg * (0xff + d_a)) + (d_sg * (0xff + sa)) - (2 * d_sg * ssg) - (d_a * sa) + 0xff)) >> 8));

						d_b = unchecked((byte)((((2 * d_b < d_a)
							   ? 2 * ssb * d_sb + ssb * invD_a + d_sb * invSa
							   : (ssb * (0xff + d_a)) + (d_sb * (0xff + sa)) - (2 * d_sb * ssb) - (d_a * sa) + 0xff)) >> 8));

						d_a = unchecked((byte)(sa + d_a - ((sa * d_a + 0xff) >> 8)));

						dstPixels[dstOfs + j] = unchecked((d_a << 24) + (d_r << 16) + (d_g << 8) + d_b);
					}
				}
			}
		}

		/// <summary>
		/// Method for overlay blending mode.
		/// </summary>
		/// <param name="dstPixels">Destination pixels.</param>
		/// <param name="dstOfs">Destionation offset.</param>
		/// <param name="pixelsWidth">Width of areas.</param>
		/// <param name="colors">Colors of areas.</param>
		/// <param name="colorsOfs">Offset on initial colors array.</param>
		/// <param name="coverage">Coverage for pixels.</param>
		/// <param name="coverageOffset">Offset on coverage array.</param>
		internal override void ResolveMemory(byte[] dstPixels, int dstOfs, int pixelsWidth, byte[] colors, int colorsOfs, byte[] coverage, int coverageOffset)
		{
			// RGBA byte layout, four bytes per pixel, with coverage indexed one byte per pixel.
			for (var j = 0; j < pixelsWidth; j++)
			{
				var cov = coverage[coverageOffset + j];
				if (cov != 0)
				{
					byte sa = colors[colorsOfs + 4 * j + 3];
					byte sr = colors[colorsOfs + 4 * j];
					byte sg = colors[colorsOfs + 4 * j + 1];
					byte sb = colors[colorsOfs + 4 * j + 2];

					if (cov < 0xff)
					{
						sa = unchecked((byte)((sa * cov + 0xff) >> 8));
					}

					if (sa != 0)
					{
						byte ssr = unchecked((byte)((sr * sa + 0xff) >> 8));
						byte ssg = unchecked((byte)((sg * sa + 0xff) >> 8));
						byte ssb = unchecked((byte)((sb * sa + 0xff) >> 8));

						// Destination alpha at offset 3 drives both the weighting and the branch
						// test.
						byte d_a = dstPixels[dstOfs + 4 * j + 3];
						byte d_r = dstPixels[dstOfs + 4 * j];
						byte d_g = dstPixels[dstOfs + 4 * j + 1];
						byte d_b = dstPixels[dstOfs + 4 * j + 2];

						byte d_sr = unchecked((byte)((d_r * d_a + 0xff) >> 8));
						byte d_sg = unchecked((byte)((d_g * d_a + 0xff) >> 8));
						byte d_sb = unchecked((byte)((d_b * d_a + 0xff) >> 8));

						byte invSa = unchecked((byte)(0xff - sa));
						byte invD_a = unchecked((byte)(0xff - d_a));

						d_r = unchecked((byte)((((2 * d_r < d_a)
							   ? 2 * ssr * d_sr + ssr * invD_a + d_sr * invSa
							   : (ssr * (0xff + d_a)) + (d_sr * (0xff + sa)) - (2 * d_sr * ssr) - (d_a * sa) + 0xff)) >> 8));

						d_g = unchecked((byte)((((2 * d_g < d_a)
							   ? 2 * ssg * d_sg + ssg * invD_a + d_sg * invSa
							   : (ssg * (0xff + d_a)) + (d_sg * (0xff + sa)) - (2 * d_sg * ssg) - (d_a * sa) + 0xff)) >> 8));

						d_b = unchecked((byte)((((2 * d_b < d_a)
							   ? 2 * ssb * d_sb + ssb * invD_a + d_sb * invSa
							   : (ssb * (0xff + d_a)) + (d_sb * (0xff + sa)) - (2 * d_sb * ssb) - (d_a * sa) + 0xff)) >> 8));
						d_a = unchecked((byte)(sa + d_a - ((sa * d_a + 0xff) >> 8)));

						dstPixels[dstOfs + 4 * j + 3] = d_a;
						dstPixels[dstOfs + 4 * j] = d_r;
						dstPixels[dstOfs + 4 * j + 1] = d_g;
						dstPixels[dstOfs + 4 * j + 2] = d_b;
					}
				}
			}
		}

		/// <summary>
		/// Method for single color blending mode.
		/// </summary>
		/// <param name="dstPixels">Destination pixels.</param>
		/// <param name="dstOfs">Destionation offset.</param>
		/// <param name="pixelsWidth">Width of areas.</param>
		/// <param name="color">One color by blending with areas.</param>
		/// <param name="coverage">Coverage for pixels.</param>
		/// <param name="coverageOffset">Offset on coverage array.</param>
		internal override void ResolveMemory(byte[] dstPixels, int dstOfs, int pixelsWidth, int color, byte[] coverage, int coverageOffset)
		{
			// Fixed color is packed ARGB while the destination is RGBA bytes, so channels are
			// reordered on write.
			byte sr = unchecked((byte)(color >> 16 & 0xff));
			byte sg = unchecked((byte)(color >> 8 & 0xff));
			byte sb = unchecked((byte)(color & 0xff));

			for (int j = 0; j < pixelsWidth; j++)
			{
				var cov = coverage[coverageOffset + j];
				if (cov != 0)
				{
					byte sa = unchecked((byte)(color >> 24 & 0xff));

					if (cov < 0xff)
					{
						sa = unchecked((byte)((sa * cov + 0xff) >> 8));
					}

					if (sa != 0)
					{
						byte ssr = unchecked((byte)((sr * sa + 0xff) >> 8));
						byte ssg = unchecked((byte)((sg * sa + 0xff) >> 8));
						byte ssb = unchecked((byte)((sb * sa + 0xff) >> 8));

						// Destination read in RGBA order, alpha at offset 3.
						byte d_a = dstPixels[dstOfs + 4 * j + 3];
						byte d_r = dstPixels[dstOfs + 4 * j];
						byte d_g = dstPixels[dstOfs + 4 * j + 1];
						byte d_b = dstPixels[dstOfs + 4 * j + 2];

						byte d_sr = unchecked((byte)((d_r * d_a + 0xff) >> 8));
						byte d_sg = unchecked((byte)((d_g * d_a + 0xff) >> 8));
						byte d_sb = unchecked((byte)((d_b * d_a + 0xff) >> 8));

						byte invSa = unchecked((byte)(0xff - sa));
						byte invD_a = unchecked((byte)(0xff - d_a));

						d_r = unchecked((byte)((((2 * d_r < d_a)
							   ? 2 * ssr * d_sr + ssr * invD_a + d_sr * invSa
							   : (ssr * (0xff + d_a)) + (d_sr * (0xff + sa)) - (2 * d_sr * ssr) - (d_a * sa) + 0xff)) >> 8));

						d_g = unchecked((byte)((((2 * d_g < d_a)
							   ? 2 * ssg * d_sg + ssg * invD_a + d_sg * invSa
							   : (ssg * (0xff + d_a)) + (d_sg * (0xff + sa)) - (2 * d_sg * ssg) - (d_a * sa) + 0xff)) >> 8));

						d_b = unchecked((byte)((((2 * d_b < d_a)
							   ? 2 * ssb * d_sb + ssb * invD_a + d_sb * invSa
							   : (ssb * (0xff + d_a)) + (d_sb * (0xff + sa)) - (2 * d_sb * ssb) - (d_a * sa) + 0xff)) >> 8));

						d_a = unchecked((byte)(sa + d_a - ((sa * d_a + 0xff) >> 8)));

						dstPixels[dstOfs + 4 * j + 3] = d_a;
						dstPixels[dstOfs + 4 * j] = d_r;
						dstPixels[dstOfs + 4 * j + 1] = d_g;
						dstPixels[dstOfs + 4 * j + 2] = d_b;
					}
				}
			}
		}

		/// <summary>
		/// Method for overlay blending mode with disabled 'alpha' channel.
		/// </summary>
		/// <param name="dstPixels">Destination pixels.</param>
		/// <param name="dstOfs">Destionation offset.</param>
		/// <param name="pixelsWidth">Width of areas.</param>
		/// <param name="colors">Colors of areas.</param>
		/// <param name="colorsOfs">Offset on initial colors array.</param>
		/// <param name="coverage">Coverage for pixels.</param>
		/// <param name="coverageOffset">Offset on coverage array.</param>
		internal override void SelectTeltanex(byte[] dstPixels, int dstOfs, int pixelsWidth, byte[] colors, int colorsOfs, byte[] coverage, int coverageOffset)
		{
			// Opaque RGB destination with d_a fixed at 255. Here partial coverage scales all four
			// source channels rather than alpha alone, and source channels enter the formula
			// without being weighted by alpha.
			byte d_a = 0xff;
			for (var j = 0; j < pixelsWidth; j++)
			{
				var cov = coverage[coverageOffset + j];
				if (cov != 0)
				{
					byte sr = colors[colorsOfs + 4 * j];
					byte sg = colors[colorsOfs + 4 * j + 1];
					byte sb = colors[colorsOfs + 4 * j + 2];
					byte sa = colors[colorsOfs + 4 * j + 3];

					if (cov < 0xff)
					{
						// Example: sr 200 and cov 128 give (25600 + 255) >> 8 = 100, and sa 255
						// with cov 128 gives (32640 + 255) >> 8 = 128.
						sr = unchecked((byte)((sr * cov + 0xff) >> 8));
						sg = unchecked((byte)((sg * cov + 0xff) >> 8));
						sb = unchecked((byte)((sb * cov + 0xff) >> 8));
						sa = unchecked((byte)((sa * cov + 0xff) >> 8));
					}

					if (sa != 0)
					{
						byte d_r = dstPixels[dstOfs + 3 * j];
						byte d_g = dstPixels[dstOfs + 3 * j + 1];
						byte d_b = dstPixels[dstOfs + 3 * j + 2];

						// Destination channels are used unweighted, as the fixed alpha of 255
						// would leave them unchanged.
						byte d_sr = d_r;
						byte d_sg = d_g;
						byte d_sb = d_b;

						byte invSa = unchecked((byte)(0xff - sa));
						byte invD_a = unchecked((byte)(0xff - d_a));

						// w is sa*d_a, here sa*255, computed once and shared by all three
						// channels' second branch.
						int w = sa * d_a;
						// With d_a 255 the first branch covers d_r up to 127. In the second, the
						// uint factor times the int (sa - sr) is computed as long in C#, so sr
						// above sa gives a negative term rather than wrapping; the sum is shifted
						// as a long before the byte cast.
						d_r = unchecked((byte)((((2 * d_r < d_a)
							   ? 2 * sr * d_sr + sr * invD_a + d_sr * invSa
							   : (int)w - (2 * (uint)(d_a - d_r) * (sa - sr)) + sr * invD_a + d_sr * invSa + 0xff) >> 8)));

						d_g = unchecked((byte)((((2 * d_g < d_a)
							   ? 2 * sg * d_sg + sg * invD_a + d_sg * invSa
							   : (int)w - (2 * (uint)(d_a - d_g) * (sa - sg)) + sg * invD_a + d_sg * invSa + 0xff) >> 8)));

						d_b = unchecked((byte)((((2 * d_b < d_a)
							   ? 2 * sb * d_sb + sb * invD_a + d_sb * invSa
							   : (int)w - (2 * (uint)(d_a - d_b) * (sa - sb)) + sb * invD_a + d_sb * invSa + 0xff) >> 8)));

						// Only the three color bytes are written.
						dstPixels[dstOfs + 3 * j] = d_r;
						dstPixels[dstOfs + 3 * j + 1] = d_g;
						dstPixels[dstOfs + 3 * j + 2] = d_b;
					}
				}
			}
		}

		/// <summary>
		/// Method for single color blending mode.
		/// </summary>
		/// <param name="dstPixels">Destination pixels.</param>
		/// <param name="dstOfs">Destionation offset.</param>
		/// <param name="pixelsWidth">Width of areas.</param>
		/// <param name="color">One color by blending with areas.</param>
		/// <param name="coverage">Coverage for pixels.</param>
		/// <param name="coverageOffset">Offset on coverage array.</param>
		internal override void SelectTeltanex(byte[] dstPixels, int dstOfs, int pixelsWidth, int color, byte[] coverage, int coverageOffset)
		{
			// Destination treated as opaque, as in the per-pixel RGB overload.
			byte d_a = 0xff;
			for (var j = 0; j < pixelsWidth; j++)
			{
				var cov = coverage[coverageOffset + j];
				if (cov != 0)
				{
					// All four color channels are reloaded per pixel, since coverage rewrites each
					// of them, not only alpha.
					byte sa = unchecked((byte)(color >> 24 & 0xff));
					byte sr = unchecked((byte)(color >> 16 & 0xff));
					byte sg = unchecked((byte)(color >> 8 & 0xff));
					byte sb = unchecked((byte)(color & 0xff));

					if (cov < 0xff)
					{
						sr = unchecked((byte)((sr * cov + 0xff) >> 8));
						sg = unchecked((byte)((sg * cov + 0xff) >> 8));
						sb = unchecked((byte)((sb * cov + 0xff) >> 8));
						sa = unchecked((byte)((sa * cov + 0xff) >> 8));
					}

					if (sa != 0)
					{
						byte d_r = dstPixels[dstOfs + 3 * j];
						byte d_g = dstPixels[dstOfs + 3 * j + 1];
						byte d_b = dstPixels[dstOfs + 3 * j + 2];

						byte d_sr = d_r;
						byte d_sg = d_g;
						byte d_sb = d_b;

						byte invSa = unchecked((byte)(0xff - sa));
						byte invD_a = unchecked((byte)(0xff - d_a));

						// Shared sa*d_a product for the second branch of all three channels.
						int w = sa * d_a;
						// Same branch rule as the per-pixel-colors overload, with long arithmetic
						// in the second branch.
						d_r = unchecked((byte)((((2 * d_r < d_a)
							   ? 2 * sr * d_sr + sr * invD_a + d_sr * invSa
							   : (int)w - (2 * (uint)(d_a - d_r) * (sa - sr)) + sr * invD_a + d_sr * invSa + 0xff) >> 8)));

						d_g = unchecked((byte)((((2 * d_g < d_a)
							   ? 2 * sg * d_sg + sg * invD_a + d_sg * invSa
							   : (int)w - (2 * (uint)(d_a - d_g) * (sa - sg)) + sg * invD_a + d_sg * invSa + 0xff) >> 8)));

						d_b = unchecked((byte)((((2 * d_b < d_a)
							   ? 2 * sb * d_sb + sb * invD_a + d_sb * invSa
							   : (int)w - (2 * (uint)(d_a - d_b) * (sa - sb)) + sb * invD_a + d_sb * invSa + 0xff) >> 8)));

						dstPixels[dstOfs + 3 * j] = d_r;
						dstPixels[dstOfs + 3 * j + 1] = d_g;
						dstPixels[dstOfs + 3 * j + 2] = d_b;
					}
				}
			}
		}

		/// <summary>
		/// Method for overlay blending mode with disabled 'color' and 'alpha' channels.
		/// </summary>
		/// <param name="dstPixels">Destination pixels.</param>
		/// <param name="dstOfs">Destionation offset.</param>
		/// <param name="pixelsWidth">Width of areas.</param>
		/// <param name="colors">Colors of areas.</param>
		/// <param name="colorsOfs">Offset on initial colors array.</param>
		/// <param name="coverage">Coverage for pixels.</param>
		/// <param name="coverageOffset">Offset on coverage array.</param>
		internal override void DisposeSymbol(byte[] dstPixels, int dstOfs, int pixelsWidth, byte[] colors, int colorsOfs, byte[] coverage, int coverageOffset)
		{
			// One-byte destination with d_a fixed at 255. Source pixels are two bytes, value first
			// (held in sr) and alpha second (held in sa), and coverage scales both.
			byte d_a = 0xff;

			for (var j = 0; j < pixelsWidth; j++)
			{
				var cov = coverage[coverageOffset + j];
				if (cov != 0)
				{
					byte sr = colors[colorsOfs + 2 * j];
					byte sa = colors[colorsOfs + 2 * j + 1];

					if (cov < 0xff)
					{
						sr = unchecked((byte)((sr * cov + 0xff) >> 8));
						sa = unchecked((byte)((sa * cov + 0xff) >> 8));
					}

					if (sa != 0)
					{
						// Destination byte is used unweighted, since its alpha is taken as 255.
						byte d_v = dstPixels[dstOfs + j];
						byte d_sv = d_v;

						byte invSa = unchecked((byte)(0xff - sa));
						byte invD_a = unchecked((byte)(0xff - d_a));

						// w is sa*255 for the second branch.
						int w = sa * d_a;
						// Single-channel form of the overlay rule with d_a 255, e.g. d_v 100 gives
						// 200 < 255 and takes the first branch.
						d_v = unchecked((byte)((((2 * d_v < d_a)
							   ? 2 * sr * d_sv + sr * invD_a + d_sv * invSa
							   : (int)w - (2 * (uint)(d_a - d_v) * (sa - sr)) + sr * invD_a + d_sv * invSa + 0xff) >> 8)));

						dstPixels[dstOfs + j] = d_v;
					}
				}
			}
		}

		/// <summary>
		/// Method for single color blending mode with disabled 'alpha' channel.
		/// </summary>
		/// <param name="dstPixels">Destination pixels.</param>
		/// <param name="dstOfs">Destionation offset.</param>
		/// <param name="pixelsWidth">Width of areas.</param>
		/// <param name="color">One color by blending with areas.</param>
		/// <param name="coverage">Coverage for pixels.</param>
		/// <param name="coverageOffset">Offset on coverage array.</param>
		internal override void DisposeSymbol(byte[] dstPixels, int dstOfs, int pixelsWidth, int color, byte[] coverage, int coverageOffset)
		{
			// Same opaque one-byte destination; the fixed color's low byte is the value and bits
			// 8-15 its alpha.
			byte d_a = 0xff;

			for (var j = 0; j < pixelsWidth; j++)
			{
				var cov = coverage[coverageOffset + j];
				if (cov != 0)
				{
					// Both bytes are reloaded per pixel because coverage rewrites sr and sa.
					byte sa = unchecked((byte)(color >> 8 & 0xff));
					byte sr = unchecked((byte)(color & 0xff));

					if (cov < 0xff)
					{
						sr = unchecked((byte)((sr * cov + 0xff) >> 8));
						sa = unchecked((byte)((sa * cov + 0xff) >> 8));
					}

					if (sa != 0)
					{
						byte d_v = dstPixels[dstOfs + j];
						byte d_sv = d_v;

						byte invSa = unchecked((byte)(0xff - sa));
						byte invD_a = unchecked((byte)(0xff - d_a));

						int w = sa * d_a;
						// Same branch rule and long arithmetic as the per-pixel-colors overload.
						d_v = unchecked((byte)((((2 * d_v < d_a)
							   ? 2 * sr * d_sv + sr * invD_a + d_sv * invSa
							   : (int)w - (2 * (uint)(d_a - d_v) * (sa - sr)) + sr * invD_a + d_sv * invSa + 0xff) >> 8)));

						dstPixels[dstOfs + j] = d_v;
					}
				}
			}
		}

		#endregion Methods
	}
}
