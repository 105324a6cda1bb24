/*
 * Blends a source onto a destination pixel run with an overlay rule, weighting each pixel by a
 * coverage byte from a mask array. The methods come in three pairs of overloads: destinations with
 * alpha (packed ints or four bytes per pixel), three-byte destinations with no alpha, and one-byte
 * destinations. In each pair, one overload reads a source pixel array and the other blends one
 * packed colour into every pixel. Each call walks wrapperHandle pixels from the given offsets. A
 * mask byte of 0 leaves that pixel unwritten. The class has no fields, so each call depends only
 * on its arguments.
 */
using System;

namespace MivaFen.Render.Mono
{
	internal class PageDesigner : ConfigSerializer
	{
		#region Constructors and Destructor


		public PageDesigner()
		{

		}


		#endregion
		#region Methods
		#region Public Methods

		/// <summary>
		/// Packed-int variant: dataEnabled and wrapperList hold one ARGB int per pixel, read from
		/// wrapperDisposed and address. previousOutput holds one coverage byte per pixel from
		/// variableID. Results replace the destination ints in place.
		/// </summary>
		internal override void ReduceTreeNode(int[] dataEnabled, int wrapperDisposed, int wrapperHandle, int[] wrapperList, int address, byte[] previousOutput, int variableID)
		{
			byte c1, f1, i1, e1;
			byte a, r, g, b, a1, r1, g1, b1;
			byte k1, l1, m1, n1, o1, valA1;
			byte p1, q1;

			for (int ndx = 0; ndx < wrapperHandle; ndx++)
			{
				// Zero coverage skips the pixel before any arithmetic, so the destination keeps
				// its exact bits.
				if (previousOutput[variableID + ndx] == 0)
				{
					continue;
				}
				// Alpha comes from bits 24-31 and red, green and blue from the three lower bytes.
				a = (byte)((wrapperList[address + ndx] >> 24) & 0xff);
				r = (byte)((wrapperList[address + ndx] >> 16) & 0xff);
				g = (byte)((wrapperList[address + ndx] >> 8) & 0xff);
				b = (byte)(wrapperList[address + ndx] & 0xff);

				// Coverage scales only the alpha, because colour is premultiplied by that alpha
				// just below. Example: a = 255 with coverage 128 gives (32640 + 255) >> 8 = 128.
				// Full coverage (255) skips the multiply, so alpha is not rounded.
				if (previousOutput[variableID + ndx] < 255)
					a = (byte)((a * previousOutput[variableID + ndx] + 255) >> 8);

				// A source alpha of 0 changes nothing and is skipped. Skipping it also keeps the
				// result alpha e1 at least a, and so at least 1, which makes the later divisions
				// by e1 safe.
				if (a == 0)
				{
					continue;
				}
				// Premultiplying with (x * a + 255) >> 8 approximates x * a / 255. Example: r =
				// 200, a = 128 gives 25855 >> 8 = 100.
				k1 = (byte)((r * a + 255) >> 8);
				l1 = (byte)((g * a + 255) >> 8);
				m1 = (byte)((b * a + 255) >> 8);

				a1 = (byte)((dataEnabled[wrapperDisposed + ndx] >> 24) & 0xff);
				r1 = (byte)((dataEnabled[wrapperDisposed + ndx] >> 16) & 0xff);
				g1 = (byte)((dataEnabled[wrapperDisposed + ndx] >> 8) & 0xff);
				b1 = (byte)(dataEnabled[wrapperDisposed + ndx] & 0xff);

				n1 = (byte)((r1 * a1 + 255) >> 8);
				o1 = (byte)((g1 * a1 + 255) >> 8);
				valA1 = (byte)((b1 * a1 + 255) >> 8);
				// p1 and q1 are the parts left uncovered by the destination and the source. They
				// weight the terms that let each side show through where the other is transparent.
				p1 = (byte)(255 - a1);
				q1 = (byte)(255 - a);
				// Overlay chooses its branch on the destination: a premultiplied destination channel
				// below half its alpha (2*n1 < a1) multiplies, otherwise it screens. Both branches
				// work on premultiplied values and add the uncovered parts, k1*(255-a1) and
				// n1*(255-a), before the single >>8.
				c1 = (byte)((n1 * 2 < a1 ? 2 * k1 * n1 + k1 * p1 + n1 * q1 : k1 * (255 + a1) + n1 * (255 + a) - 2 * n1 * k1 - a1 * a + 255) >> 8);
				f1 = (byte)((o1 * 2 < a1 ? 2 * l1 * o1 + l1 * p1 + o1 * q1 : l1 * (255 + a1) + o1 * (255 + a) - 2 * o1 * l1 - a1 * a + 255) >> 8);
				i1 = (byte)((valA1 * 2 < a1 ? 2 * m1 * valA1 + m1 * p1 + valA1 * q1 : m1 * (255 + a1) + valA1 * (255 + a) - 2 * valA1 * m1 - a1 * a + 255) >> 8);
				// The result alpha is the union a + a1 - a*a1/255. Example: a = a1 = 128 gives 256
				// - (16639 >> 8) = 192. Both inputs at 255 give 255.
				e1 = (byte)(a + a1 - ((a * a1 + 255) >> 8));
				// The channels are computed premultiplied and are divided by the result alpha, so
				// they are stored as straight colour, the form in which they were read.
				dataEnabled[wrapperDisposed + ndx] = ((e1 << 24) + (Math.Min(255, c1 * 255 / e1) << 16) + (Math.Min(255, f1 * 255 / e1) << 8) + Math.Min(255, i1 * 255 / e1));
			}
		}

		/// <summary>
		/// Same overlay as the packed-int overload, but wrapperList is a single ARGB colour used
		/// for every pixel. address is the mask array and previousOutput its offset.
		/// </summary>
		internal override void ReduceTreeNode(int[] dataEnabled, int wrapperDisposed, int wrapperHandle, int wrapperList, byte[] address, int previousOutput)
		{
			byte a, r, g, b, a1, r1, g1, b1, c1, f1, i1, e1, k1, l1, m1, n1, o1, valA1, p1, q1;

			for (int ndx = 0; ndx < wrapperHandle; ndx++)
			{
				if (address[previousOutput + ndx] == 0)
				{
					continue;
				}
				// The colour is unpacked again on each pass because the coverage step below
				// overwrites a with a per-pixel value.
				a = (byte)((wrapperList >> 24) & 0xff);
				r = (byte)((wrapperList >> 16) & 0xff);
				g = (byte)((wrapperList >> 8) & 0xff);
				b = (byte)(wrapperList & 0xff);

				if (address[previousOutput + ndx] < 255)
					a = (byte)((a * address[previousOutput + ndx] + 255) >> 8);

				if (a == 0)
				{
					continue;
				}
				k1 = (byte)((r * a + 255) >> 8);
				l1 = (byte)((g * a + 255) >> 8);
				m1 = (byte)((b * a + 255) >> 8);

				a1 = (byte)((dataEnabled[wrapperDisposed + ndx] >> 24) & 0xff);
				r1 = (byte)((dataEnabled[wrapperDisposed + ndx] >> 16) & 0xff);
				g1 = (byte)((dataEnabled[wrapperDisposed + ndx] >> 8) & 0xff);
				b1 = (byte)(dataEnabled[wrapperDisposed + ndx] & 0xff);

				n1 = (byte)((r1 * a1 + 255) >> 8);
				o1 = (byte)((g1 * a1 + 255) >> 8);
				valA1 = (byte)((b1 * a1 + 255) >> 8);
				p1 = (byte)(255 - a1);
				q1 = (byte)(255 - a);
				c1 = (byte)((n1 * 2 < a1 ? 2 * k1 * n1 + k1 * p1 + n1 * q1 : k1 * (255 + a1) + n1 * (255 + a) - 2 * n1 * k1 - a1 * a + 255) >> 8);
				f1 = (byte)((o1 * 2 < a1 ? 2 * l1 * o1 + l1 * p1 + o1 * q1 : l1 * (255 + a1) + o1 * (255 + a) - 2 * o1 * l1 - a1 * a + 255) >> 8);
				i1 = (byte)((valA1 * 2 < a1 ? 2 * m1 * valA1 + m1 * p1 + valA1 * q1 : m1 * (255 + a1) + valA1 * (255 + a) - 2 * valA1 * m1 - a1 * a + 255) >> 8);
				e1 = (byte)(a + a1 - ((a * a1 + 255) >> 8));
				dataEnabled[wrapperDisposed + ndx] = ((e1 << 24) + (Math.Min(255, c1 * 255 / e1) << 16) + (Math.Min(255, f1 * 255 / e1) << 8) + Math.Min(255, i1 * 255 / e1));
			}
		}

		/// <summary>
		/// Byte variant with four bytes per pixel in both arrays. The three colour bytes come first
		/// and alpha is at offset +3. Pixel ndx starts at 4 * ndx past the given offset.
		/// </summary>
		internal override void ReduceTreeNode(byte[] dataEnabled, int wrapperDisposed, int wrapperHandle, byte[] wrapperList, int address, byte[] previousOutput, int variableID)
		{
			byte a, b, c, d, a1, r1, g1, b1, c1, f1, i1, e1, k1, l1, m1, n1, o1, valA1, p1, q1;

			for (int ndx = 0; ndx < wrapperHandle; ndx++)
			{
				if (previousOutput[variableID + ndx] == 0)
				{
					continue;
				}
				// a, b and c are the source colour bytes and d is the source alpha, so d takes the
				// role that a has in the int overloads.
				a = wrapperList[address + 4 * ndx];
				b = wrapperList[address + 4 * ndx + 1];
				c = wrapperList[address + 4 * ndx + 2];
				d = wrapperList[address + 4 * ndx + 3];

				if (previousOutput[variableID + ndx] < 255)
					d = (byte)((d * previousOutput[variableID + ndx] + 255) >> 8);

				if (d == 0)
				{
					continue;
				}
				k1 = (byte)((a * d + 255) >> 8);
				l1 = (byte)((b * d + 255) >> 8);
				m1 = (byte)((c * d + 255) >> 8);
				// The destination uses the same byte order, with alpha last.
				r1 = (dataEnabled[wrapperDisposed + 4 * ndx]);
				g1 = (dataEnabled[wrapperDisposed + 4 * ndx + 1]);
				b1 = (dataEnabled[wrapperDisposed + 4 * ndx + 2]);
				a1 = (dataEnabled[wrapperDisposed + 4 * ndx + 3]);

				n1 = (byte)((r1 * a1 + 255) >> 8);
				o1 = (byte)((g1 * a1 + 255) >> 8);
				valA1 = (byte)((b1 * a1 + 255) >> 8);
				p1 = (byte)(255 - a1);
				q1 = (byte)(255 - d);
				c1 = (byte)((n1 * 2 < a1 ? 2 * k1 * n1 + k1 * p1 + n1 * q1 : k1 * (255 + a1) + n1 * (255 + d) - 2 * n1 * k1 - a1 * d + 255) >> 8);
				f1 = (byte)((o1 * 2 < a1 ? 2 * l1 * o1 + l1 * p1 + o1 * q1 : l1 * (255 + a1) + o1 * (255 + d) - 2 * o1 * l1 - a1 * d + 255) >> 8);
				i1 = (byte)((valA1 * 2 < a1 ? 2 * m1 * valA1 + m1 * p1 + valA1 * q1 : m1 * (255 + a1) + valA1 * (255 + d) - 2 * valA1 * m1 - a1 * d + 255) >> 8);
				e1 = (byte)(d + a1 - ((d * a1 + 255) >> 8));
				// Straight colour is written back after dividing by e1, and the alpha byte at +3
				// is written last.
				dataEnabled[wrapperDisposed + 4 * ndx] = (byte)Math.Min(255, c1 * 255 / e1);
				dataEnabled[wrapperDisposed + 4 * ndx + 1] = (byte)Math.Min(255, f1 * 255 / e1);
				dataEnabled[wrapperDisposed + 4 * ndx + 2] = (byte)Math.Min(255, i1 * 255 / e1);
				dataEnabled[wrapperDisposed + 4 * ndx + 3] = e1;
			}
		}

		/// <summary>
		/// Writes an ARGB colour into four-byte pixels. Bits 16-23 go to byte +0, bits 8-15 to +1,
		/// bits 0-7 to +2, and alpha to +3.
		/// </summary>
		internal override void ReduceTreeNode(byte[] dataEnabled, int wrapperDisposed, int wrapperHandle, int wrapperList, byte[] address, int previousOutput)
		{
			byte a, b, c, d, a1, r1, g1, b1, c1, f1, i1, e1, k1, l1, m1, n1, o1, valA1, p1, q1;

			for (int ndx = 0; ndx < wrapperHandle; ndx++)
			{
				if (address[previousOutput + ndx] == 0)
				{
					continue;
				}
				// d receives alpha from the top byte, and a, b and c receive the colour bytes in
				// order.
				d = (byte)((wrapperList >> 24) & 0xff);
				a = (byte)((wrapperList >> 16) & 0xff);
				b = (byte)((wrapperList >> 8) & 0xff);
				c = (byte)(wrapperList & 0xff);

				if (address[previousOutput + ndx] < 255)
					d = (byte)((d * address[previousOutput + ndx] + 255) >> 8);

				if (d == 0)
				{
					continue;
				}
				k1 = (byte)((a * d + 255) >> 8);
				l1 = (byte)((b * d + 255) >> 8);
				m1 = (byte)((c * d + 255) >> 8);
				r1 = (dataEnabled[wrapperDisposed + 4 * ndx]);
				g1 = (dataEnabled[wrapperDisposed + 4 * ndx + 1]);
				b1 = (dataEnabled[wrapperDisposed + 4 * ndx + 2]);
				a1 = (dataEnabled[wrapperDisposed + 4 * ndx + 3]);

				n1 = (byte)((r1 * a1 + 255) >> 8);
				o1 = (byte)((g1 * a1 + 255) >> 8);
				valA1 = (byte)((b1 * a1 + 255) >> 8);
				p1 = (byte)(255 - a1);
				q1 = (byte)(255 - d);
				c1 = (byte)((n1 * 2 < a1 ? 2 * k1 * n1 + k1 * p1 + n1 * q1 : k1 * (255 + a1) + n1 * (255 + d) - 2 * n1 * k1 - a1 * d + 255) >> 8);
				f1 = (byte)((o1 * 2 < a1 ? 2 * l1 * o1 + l1 * p1 + o1 * q1 : l1 * (255 + a1) + o1 * (255 + d) - 2 * o1 * l1 - a1 * d + 255) >> 8);
				i1 = (byte)((valA1 * 2 < a1 ? 2 * m1 * valA1 + m1 * p1 + valA1 * q1 : m1 * (255 + a1) + valA1 * (255 + d) - 2 * valA1 * m1 - a1 * d + 255) >> 8);
				e1 = (byte)(d + a1 - ((d * a1 + 255) >> 8));
				dataEnabled[wrapperDisposed + 4 * ndx] = (byte)Math.Min(255, c1 * 255 / e1);
				dataEnabled[wrapperDisposed + 4 * ndx + 1] = (byte)Math.Min(255, f1 * 255 / e1);
				dataEnabled[wrapperDisposed + 4 * ndx + 2] = (byte)Math.Min(255, i1 * 255 / e1);
				dataEnabled[wrapperDisposed + 4 * ndx + 3] = e1;
			}
		}

		/// <summary>
		/// Three-byte destination with no alpha channel, blended from a four-byte source whose
		/// alpha is at +3. The destination is treated as fully opaque.
		/// </summary>
		internal override void BatchBuildStub(byte[] dataEnabled, int wrapperDisposed, int wrapperHandle, byte[] wrapperList, int address, byte[] previousOutput, int variableID)
		{
			// valB is the fixed destination alpha. It makes var255MinusA zero, so every rR *
			// var255MinusA term adds nothing.
			byte valB = 255;

			byte r, g, b, aR, rR, gR, bR, c1, f1, i1;
			byte var255MinusA, var255MinusRev;
			int values;

			for (int ndx = 0; ndx < wrapperHandle; ndx++)
			{
				if (previousOutput[variableID + ndx] == 0)
				{
					continue;
				}
				rR = wrapperList[address + 4 * ndx];
				gR = wrapperList[address + 4 * ndx + 1];
				bR = wrapperList[address + 4 * ndx + 2];
				aR = wrapperList[address + 4 * ndx + 3];
				// The source colour is premultiplied by its own alpha before coverage is applied.
				rR = (byte)((rR * aR + 255) >> 8);
				gR = (byte)((gR * aR + 255) >> 8);
				bR = (byte)((bR * aR + 255) >> 8);

				// The source colour is premultiplied by its alpha above. Unlike the
				// alpha-destination overloads, coverage here then scales colour and alpha together.
				if (previousOutput[variableID + ndx] < 255)
				{
					rR = (byte)((rR * previousOutput[variableID + ndx] + 255) >> 8);
					gR = (byte)((gR * previousOutput[variableID + ndx] + 255) >> 8);
					bR = (byte)((bR * previousOutput[variableID + ndx] + 255) >> 8);
					aR = (byte)((aR * previousOutput[variableID + ndx] + 255) >> 8);
				}
				// Checked after coverage scaling, so a small coverage that rounds alpha down to 0
				// also skips the pixel.
				if (aR == 0)
				{
					continue;
				}
				// The destination steps 3 bytes per pixel while the source steps 4.
				r = (dataEnabled[wrapperDisposed + 3 * ndx]);
				g = (dataEnabled[wrapperDisposed + 3 * ndx + 1]);
				b = (dataEnabled[wrapperDisposed + 3 * ndx + 2]);
				//Alpha.
				var255MinusA = (byte)(255 - valB);
				var255MinusRev = (byte)(255 - aR);
				// values is the premultiplied white level, aR * 255, used by the screen branch.
				values = aR * valB;
				// 2 * r < 255 sends r = 0..127 to the multiply branch. Example with aR = 255, rR =
				// 200, r = 100: 40000 >> 8 = 156. With rR = 100, r = 200: 65025 - 2*55*155 + 255 =
				// 48230, and 48230 >> 8 = 188.
				c1 = (byte)((2 * r < valB ? 2 * rR * r + rR * var255MinusA + r * var255MinusRev : (values - 2 * (valB - r) * (aR - rR) + rR * var255MinusA + r * var255MinusRev + 255)) >> 8);
				f1 = (byte)((2 * g < valB ? 2 * gR * g + gR * var255MinusA + g * var255MinusRev : (values - 2 * (valB - g) * (aR - gR) + gR * var255MinusA + g * var255MinusRev + 255)) >> 8);
				i1 = (byte)((2 * b < valB ? 2 * bR * b + bR * var255MinusA + b * var255MinusRev : (values - 2 * (valB - b) * (aR - bR) + bR * var255MinusA + b * var255MinusRev + 255)) >> 8);
				// An opaque destination stays opaque, so the channels are stored without the
				// divide-by-alpha step the alpha overloads need.
				dataEnabled[wrapperDisposed + 3 * ndx] = c1;
				dataEnabled[wrapperDisposed + 3 * ndx + 1] = f1;
				dataEnabled[wrapperDisposed + 3 * ndx + 2] = i1;
			}
		}

		/// <summary>
		/// Single-colour form of the three-byte blend. wrapperList is an ARGB int applied to every
		/// pixel, and address is the mask array indexed from previousOutput.
		/// </summary>
		internal override void BatchBuildStub(byte[] dataEnabled, int wrapperDisposed, int wrapperHandle, int wrapperList, byte[] address, int previousOutput)
		{
			byte valB = 255;

			byte r, g, b, aR, rR, gR, bR, c1, f1, i1;
			byte var255MinusA, var255MinusRev;
			int values;

			for (int ndx = 0; ndx < wrapperHandle; ndx++)
			{
				if (address[previousOutput + ndx] == 0)
				{
					continue;
				}
				// Unpacked inside the loop because the coverage step rescales all four values per
				// pixel.
				aR = (byte)((wrapperList >> 24) & 0xff);
				rR = (byte)((wrapperList >> 16) & 0xff);
				gR = (byte)((wrapperList >> 8) & 0xff);
				bR = (byte)(wrapperList & 0xff);
				rR = (byte)((rR * aR + 255) >> 8);
				gR = (byte)((gR * aR + 255) >> 8);
				bR = (byte)((bR * aR + 255) >> 8);

				// Colour and alpha are scaled together, keeping the source premultiplied for the
				// formulas below.
				if (address[previousOutput + ndx] < 255)
				{
					rR = (byte)((rR * address[previousOutput + ndx] + 255) >> 8);
					gR = (byte)((gR * address[previousOutput + ndx] + 255) >> 8);
					bR = (byte)((bR * address[previousOutput + ndx] + 255) >> 8);
					aR = (byte)((aR * address[previousOutput + ndx] + 255) >> 8);
				}
				if (aR == 0)
				{
					continue;
				}
				r = (dataEnabled[wrapperDisposed + 3 * ndx]);
				g = (dataEnabled[wrapperDisposed + 3 * ndx + 1]);
				b = (dataEnabled[wrapperDisposed + 3 * ndx + 2]);
				//Alpha.
				var255MinusA = (byte)(255 - valB);
				var255MinusRev = (byte)(255 - aR);
				values = aR * valB;
				c1 = (byte)((2 * r < valB ? 2 * rR * r + rR * var255MinusA + r * var255MinusRev : (values - 2 * (valB - r) * (aR - rR) + rR * var255MinusA + r * var255MinusRev + 255)) >> 8);
				f1 = (byte)((2 * g < valB ? 2 * gR * g + gR * var255MinusA + g * var255MinusRev : (values - 2 * (valB - g) * (aR - gR) + gR * var255MinusA + g * var255MinusRev + 255)) >> 8);
				i1 = (byte)((2 * b < valB ? 2 * bR * b + bR * var255MinusA + b * var255MinusRev : (values - 2 * (valB - b) * (aR - bR) + bR * var255MinusA + b * var255MinusRev + 255)) >> 8);
				dataEnabled[wrapperDisposed + 3 * ndx] = c1;
				dataEnabled[wrapperDisposed + 3 * ndx + 1] = f1;
				dataEnabled[wrapperDisposed + 3 * ndx + 2] = i1;
			}
		}

		/// <summary>
		/// One-byte destination blended from a two-byte source pixel, with the value at +0 and its
		/// alpha at +1. The source steps 2 bytes per pixel and the destination 1.
		/// </summary>
		internal override void FreeRegistry(byte[] dataEnabled, int wrapperDisposed, int wrapperHandle, byte[] wrapperList, int address, byte[] previousOutput, int variableID)
		{
			byte valB = 255;

			byte r, rR, gR, c1;
			byte var255MinusA, var255MinusRev;
			int values;

			for (int ndx = 0; ndx < wrapperHandle; ndx++)
			{
				if (previousOutput[variableID + ndx] == 0)
				{
					continue;
				}
				rR = wrapperList[address + 2 * ndx];
				gR = wrapperList[address + 2 * ndx + 1];
				// rR becomes the premultiplied value, and gR keeps the alpha for coverage and the
				// blend.
				rR = (byte)((rR * gR + 255) >> 8);

				if (previousOutput[variableID + ndx] < 255)
				{
					rR = (byte)((rR * previousOutput[variableID + ndx] + 255) >> 8);
					gR = (byte)((gR * previousOutput[variableID + ndx] + 255) >> 8);
				}
				// Zero alpha after coverage leaves the destination byte unchanged.
				if (gR == 0)
				{
					continue;
				}
				r = dataEnabled[wrapperDisposed + ndx];
				//Alpha.
				var255MinusA = (byte)(255 - valB);
				var255MinusRev = (byte)(255 - gR);
				values = gR * valB;
				// Same overlay as the three-byte case on a single channel. Example with gR = 255,
				// rR = 60, r = 50: 2*60*50 = 6000, and 6000 >> 8 = 23.
				c1 = (byte)((2 * r < valB ? 2 * rR * r + rR * var255MinusA + r * var255MinusRev : values - 2 * (valB - r) * (gR - rR) + rR * var255MinusA + r * var255MinusRev + 255) >> 8);
				dataEnabled[wrapperDisposed + ndx] = c1;
			}
		}

		/// <summary>
		/// Single-colour form of the one-byte blend. The low byte of wrapperList is the value, bits
		/// 8-15 are its alpha, and higher bits are ignored.
		/// </summary>
		internal override void FreeRegistry(byte[] dataEnabled, int wrapperDisposed, int wrapperHandle, int wrapperList, byte[] address, int previousOutput)
		{
			byte valB = 255;

			byte r, rR, gR, c1;
			byte var255MinusA, var255MinusRev;
			int values;

			for (int ndx = 0; ndx < wrapperHandle; ndx++)
			{
				if (address[previousOutput + ndx] == 0)
				{
					continue;
				}
				// Reading gR first lets rR be premultiplied by it on the next line.
				gR = (byte)((wrapperList >> 8) & 0xff);
				rR = (byte)(wrapperList & 0xff);
				rR = (byte)((rR * gR + 255) >> 8);

				if (address[previousOutput + ndx] < 255)
				{
					rR = (byte)((rR * address[previousOutput + ndx] + 255) >> 8);
					gR = (byte)((gR * address[previousOutput + ndx] + 255) >> 8);
				}
				if (gR == 0)
				{
					continue;
				}
				r = dataEnabled[wrapperDisposed + ndx];

				//Alpha.
				var255MinusA = (byte)(255 - valB);
				var255MinusRev = (byte)(255 - gR);
				values = gR * valB;

				// The destination is again taken as opaque through valB, so the blended byte is
				// stored directly.
				c1 = (byte)((2 * r < valB ? 2 * rR * r + rR * var255MinusA + r * var255MinusRev : values - 2 * (valB - r) * (gR - rR) + rR * var255MinusA + r * var255MinusRev + 255) >> 8);
				dataEnabled[wrapperDisposed + ndx] = c1;
			}
		}


		#endregion
		#endregion
	}
}
