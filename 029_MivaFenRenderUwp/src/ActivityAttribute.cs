/*
 * Composites source pixels onto a destination buffer at half the source's own opacity, with each
 * pixel's coverage further scaled by a per-pixel mask byte. The overloads differ only in pixel
 * layout: packed 32-bit ARGB ints, four-byte pixels with alpha last, three-byte pixels without
 * alpha, one-byte values, and two-byte value-plus-alpha pairs. Each layout takes either a source
 * array with its start index or one packed colour. Every overload walks the pixel count from the
 * given destination, source and mask offsets and writes only into the destination array. A pixel
 * whose effective alpha is zero is left untouched, and where the destination carries alpha the new
 * alpha is the union of both coverages.
 */
namespace MivaFen.Render.Uwp
{
	internal class ActivityAttribute : NodeDesigner
	{
		public ActivityAttribute() : base()
		{
		}

		/// <summary>
		/// Packed ARGB on both sides, alpha in bits 24-31. activeCategory and nextLine are the
		/// destination and its start index, and manager is the pixel count. idToken and
		/// userDataToken are the source and its start index, and lastReason and captionMap are the
		/// mask and its start index, one mask byte per pixel.
		/// </summary>
		internal override void JoinTemplate(int[] activeCategory, int nextLine, int manager, int[] idToken, int userDataToken, byte[] lastReason, int captionMap)
		{
			byte a, b, c, d, src, src2, src3, src4;

			double alpha, oneMinusAlpha, dstA;

			for (int i = 0; i < manager; i++)
			{
				// Source alpha times mask, with (x*y+255)>>8 standing in for division by 255: 255
				// and 255 give (65025+255)>>8 = 255, and a zero in either gives 0, so a zero mask
				// skips the pixel.
				src = (byte)((((((idToken[(int)(userDataToken + i)] >> 24) & (byte.MaxValue))) * (lastReason[(int)(captionMap + i)])) + (byte.MaxValue)) >> 8);
				// Halving caps the effective source alpha at 127, so even an opaque source under a
				// full mask covers only about half of the destination.
				src /= 2;
				if (src != 0)
				{
					if (src == byte.MaxValue)
					{
						activeCategory[(int)(nextLine + i)] = idToken[(int)(userDataToken + i)];
					}
					else
					{
						src2 = ((byte)((idToken[(int)(userDataToken + i)] >> 16) & (byte.MaxValue)));
						src3 = ((byte)((idToken[(int)(userDataToken + i)] >> 8) & (byte.MaxValue)));
						src4 = ((byte)(idToken[(int)(userDataToken + i)] & (byte.MaxValue)));
						a = ((byte)((activeCategory[(int)(nextLine + i)] >> 24) & (byte.MaxValue)));
						b = ((byte)((activeCategory[(int)(nextLine + i)] >> 16) & (byte.MaxValue)));
						c = ((byte)((activeCategory[(int)(nextLine + i)] >> 8) & (byte.MaxValue)));
						d = ((byte)(activeCategory[(int)(nextLine + i)] & (byte.MaxValue)));
						alpha = src / (double)byte.MaxValue;
						// For a destination that is not fully opaque, the result alpha becomes the
						// union da + sa - da*sa. The source weight is then renormalised to its
						// share of that union, so with da = 0 the union equals sa, alpha becomes 1
						// and the colour comes wholly from the source. An opaque destination keeps
						// 255 and plain sa weighting.
						if (a != byte.MaxValue)
						{
							dstA = a / (double)byte.MaxValue;
							dstA = dstA + alpha - (dstA * alpha);
							a = (byte)(dstA * byte.MaxValue);
							alpha /= dstA;
						}

						// The union is never smaller than the source coverage, so alpha stays
						// within 0..1 and each channel is a convex mix that the truncating byte
						// cast keeps in 0..255. Example, opaque destination with source alpha 127
						// (about 0.498): destination 0 and source 200 give about 99.6, stored as
						// 99.
						oneMinusAlpha = 1 - alpha;
						d = ((byte)((d * oneMinusAlpha) + (src4 * alpha)));
						c = ((byte)((c * oneMinusAlpha) + (src3 * alpha)));
						b = ((byte)((b * oneMinusAlpha) + (src2 * alpha)));
						// The four fields sit in separate bytes, so adding the shifted values
						// gives the same bits as OR; an alpha of 128 or more makes the int
						// negative.
						activeCategory[(int)(nextLine + i)] = (a << 24) + (b << 16) + (c << 8) + d;
					}
				}
			}
		}

		/// <summary>
		/// Same blend with one packed ARGB colour for every pixel; the colour is unpacked once
		/// before the loop and only the mask byte at lastReason + i varies.
		/// </summary>
		internal override void JoinTemplate(int[] activeCategory, int nextLine, int manager, int idToken, byte[] userDataToken, int lastReason)
		{
			byte a, b, c, d;
			byte src = ((byte)((idToken >> 24) & (byte.MaxValue)));
			byte src2 = ((byte)((idToken >> 16) & (byte.MaxValue)));
			byte src3 = ((byte)((idToken >> 8) & (byte.MaxValue)));
			byte src4 = ((byte)(idToken & (byte.MaxValue)));
			double alpha, oneMinusAlpha, dstA;
			byte srcA;
			for (int i = 0; i < manager; i++)
			{
				// Colour alpha scaled by this pixel's mask, then halved as in the array overload.
				srcA = ((byte)(((src * userDataToken[(int)(lastReason + i)]) + (byte.MaxValue)) >> 8));
				srcA /= 2;
				if (srcA != 0)
				{
					if (srcA == byte.MaxValue)
					{
						activeCategory[(int)(nextLine + i)] = idToken;
					}
					else
					{
						a = ((byte)((activeCategory[(int)(nextLine + i)] >> 24) & (byte.MaxValue)));
						b = ((byte)((activeCategory[(int)(nextLine + i)] >> 16) & (byte.MaxValue)));
						c = ((byte)((activeCategory[(int)(nextLine + i)] >> 8) & (byte.MaxValue)));
						d = ((byte)(activeCategory[(int)(nextLine + i)] & (byte.MaxValue)));
						alpha = srcA / (double)byte.MaxValue;
						if (a != byte.MaxValue)
						{
							dstA = a / (double)byte.MaxValue;
							dstA = dstA + alpha - (dstA * alpha);
							a = ((byte)(dstA * byte.MaxValue));
							alpha /= dstA;
						}

						oneMinusAlpha = 1 - alpha;
						d = ((byte)((d * oneMinusAlpha) + (src4 * alpha)));
						c = ((byte)((c * oneMinusAlpha) + (src3 * alpha)));
						b = ((byte)((b * oneMinusAlpha) + (src2 * alpha)));
						activeCategory[(int)(nextLine + i)] = (a << 24) + (b << 16) + (c << 8) + d;
					}
				}
			}
		}

		/// <summary>
		/// Four bytes per pixel on both sides: offsets 0, 1 and 2 hold the colour channels and
		/// offset 3 the alpha. The mask still has one byte per pixel, hence the 4 * i stride beside
		/// the plain i for the mask.
		/// </summary>
		internal override void JoinTemplate(byte[] activeCategory, int nextLine, int manager, byte[] idToken, int userDataToken, byte[] lastReason, int captionMap)
		{
			byte a, b, c, d, src, src2, src3, src4;

			double alpha, oneMinusAlpha, dstA;

			for (int i = 0; i < manager; i++)
			{
				// A zero mask byte skips the pixel before any source bytes are read.
				if (lastReason[(int)(captionMap + i)] != 0)
				{
					src = (idToken[(int)(userDataToken + (4 * i) + 3)]);
					src /= 2;
					if (src != 0)
					{
						src2 = ((idToken[(int)(userDataToken + (4 * i))]));
						src3 = ((idToken[(int)(userDataToken + (4 * i) + 1)]));
						src4 = ((idToken[(int)(userDataToken + (4 * i) + 2)]));
						b = ((activeCategory[(int)(nextLine + (4 * i))]));
						c = ((activeCategory[(int)(nextLine + (4 * i) + 1)]));
						d = ((activeCategory[(int)(nextLine + (4 * i) + 2)]));
						a = ((activeCategory[(int)(nextLine + (4 * i) + 3)]));
						// Unlike the int overloads, mask and halved source alpha are combined in
						// floating point: mask 255 and source alpha 127 give 255*127/255/255,
						// about 0.498.
						alpha = ((lastReason[(int)(captionMap + i)]) * src / (double)byte.MaxValue) / (double)byte.MaxValue;
						if (a != byte.MaxValue)
						{
							dstA = a / (double)byte.MaxValue;
							dstA = dstA + alpha - (dstA * alpha);
							a = ((byte)(dstA * byte.MaxValue));
							alpha /= dstA;
						}

						oneMinusAlpha = 1 - alpha;
						d = ((byte)((d * oneMinusAlpha) + (src4 * alpha)));
						c = ((byte)((c * oneMinusAlpha) + (src3 * alpha)));
						b = ((byte)((b * oneMinusAlpha) + (src2 * alpha)));
						activeCategory[(int)(nextLine + (4 * i))] = b;
						activeCategory[(int)(nextLine + (4 * i) + 1)] = c;
						activeCategory[(int)(nextLine + (4 * i) + 2)] = d;
						activeCategory[(int)(nextLine + (4 * i) + 3)] = a;
					}
				}
			}
		}

		/// <summary>
		/// One packed colour into four-byte pixels: bits 16-23 go to byte offset 0, bits 8-15 to
		/// offset 1, bits 0-7 to offset 2, and the blended alpha to offset 3.
		/// </summary>
		internal override void JoinTemplate(byte[] activeCategory, int nextLine, int manager, int idToken, byte[] userDataToken, int lastReason)
		{
			byte a, b, c, d, e;
			byte src2 = ((byte)((idToken >> 16) & (byte.MaxValue)));
			byte src3 = ((byte)((idToken >> 8) & (byte.MaxValue)));
			byte src4 = ((byte)(idToken & (byte.MaxValue)));
			double alpha, oneMinusAlpha, dstA;

			for (int i = 0; i < manager; i++)
			{
				if (userDataToken[(int)(lastReason + i)] != 0)
				{
					// e is reloaded from the colour for each pixel because the mask scaling below
					// overwrites it. Here halving comes before the mask is applied.
					e = ((byte)(idToken >> 24));
					e /= 2;
					if (e != 0)
					{
						// Halved alpha 127 under mask 255 gives (32385+255)>>8 = 127.
						e = ((byte)((e * userDataToken[(int)(lastReason + i)] + (byte.MaxValue)) >> 8));
						if (e == byte.MaxValue)
						{
							activeCategory[(int)(nextLine + (4 * i))] = src2;
							activeCategory[(int)(nextLine + (4 * i) + 1)] = src3;
							activeCategory[(int)(nextLine + (4 * i) + 2)] = src4;
							activeCategory[(int)(nextLine + (4 * i) + 3)] = e;
						}
						else
						{
							b = ((activeCategory[(int)(nextLine + (4 * i))]));
							c = ((activeCategory[(int)(nextLine + (4 * i) + 1)]));
							d = ((activeCategory[(int)(nextLine + (4 * i) + 2)]));
							a = ((activeCategory[(int)(nextLine + (4 * i) + 3)]));
							alpha = (e / (double)byte.MaxValue);
							if (a != byte.MaxValue)
							{
								dstA = a / (double)byte.MaxValue;
								dstA = dstA + alpha - (dstA * alpha);
								a = ((byte)(dstA * byte.MaxValue));
								alpha /= dstA;
							}

							oneMinusAlpha = 1 - alpha;
							d = ((byte)((d * oneMinusAlpha) + (src4 * alpha)));
							c = ((byte)((c * oneMinusAlpha) + (src3 * alpha)));
							b = ((byte)((b * oneMinusAlpha) + (src2 * alpha)));
							activeCategory[(int)(nextLine + (4 * i))] = b;
							activeCategory[(int)(nextLine + (4 * i) + 1)] = c;
							activeCategory[(int)(nextLine + (4 * i) + 2)] = d;
							activeCategory[(int)(nextLine + (4 * i) + 3)] = a;
						}
					}
				}
			}
		}

		/// <summary>
		/// One-byte destination with no alpha, fed from two-byte source pixels that hold the value
		/// at offset 0 and its alpha at offset 1, hence the i &lt;&lt; 1 source stride. With no
		/// destination alpha the blend is a plain mix of old and new values.
		/// </summary>
		internal override void LoadDrive(byte[] activeCategory, int nextLine, int manager, byte[] idToken, int userDataToken, byte[] lastReason, int captionMap)
		{
			byte a, src, src2;

			double alpha, oneMinusAlpha;

			for (int i = 0; i < manager; i++)
			{
				if (lastReason[(int)(captionMap + i)] != 0)
				{
					src = (idToken[(int)(userDataToken + (i << 1) + 1)]);
					src /= 2;
					if (src != 0)
					{
						src2 = (idToken[(int)(userDataToken + (i << 1))]);
						a = (activeCategory[(int)(nextLine + i)]);
						// Example: mask 128 and halved source alpha 100 give 128*100/255/255,
						// about 0.197. A destination of 50 under a source of 250 then becomes
						// about 50*0.803 + 250*0.197 = 89.4, stored as 89.
						alpha = ((lastReason[(int)(captionMap + i)] * src) / (double)byte.MaxValue) / (double)byte.MaxValue;
						oneMinusAlpha = 1 - alpha;
						a = ((byte)((a * oneMinusAlpha) + (src2 * alpha)));
						activeCategory[(int)(nextLine + i)] = a;
					}
				}
			}
		}

		/// <summary>
		/// Single-value blend with one colour: value in bits 0-7, alpha in bits 8-15, higher bits
		/// ignored.
		/// </summary>
		internal override void LoadDrive(byte[] activeCategory, int nextLine, int manager, int idToken, byte[] userDataToken, int lastReason)
		{
			byte a;
			byte src = ((byte)((idToken >> 8) & (byte.MaxValue)));
			byte src2 = ((byte)(idToken & byte.MaxValue));
			double alpha, oneMinusAlpha;
			byte srcA;

			for (int i = 0; i < manager; i++)
			{
				if (userDataToken[(int)(lastReason + i)] != 0)
				{
					// The halved alpha does not depend on i; only the mask factor in alpha changes
					// per pixel.
					srcA = (byte)(src / 2);
					if (srcA != 0)
					{
						a = ((activeCategory[(int)(nextLine + i)]));
						alpha = ((userDataToken[(int)(lastReason + i)] * srcA) / (double)byte.MaxValue) / (double)byte.MaxValue;
						oneMinusAlpha = 1 - alpha;
						a = ((byte)((a * oneMinusAlpha) + (src2 * alpha)));
						activeCategory[(int)(nextLine + i)] = a;
					}
				}
			}
		}

		/// <summary>
		/// Two-byte pixels on both sides, value at even offsets and alpha at odd ones. The value is
		/// mixed as in the four-byte form, and the destination alpha goes through the same union
		/// and renormalisation.
		/// </summary>
		internal override void IncreaseFunction(byte[] activeCategory, int nextLine, int manager, byte[] idToken, int userDataToken, byte[] lastReason, int captionMap)
		{
			byte a, b, src, src2;

			double alpha, oneMinusAlpha, dstA;

			for (int i = 0; i < manager; i++)
			{
				if (lastReason[(int)(captionMap + i)] != 0)
				{
					src = (idToken[(int)(userDataToken + (i << 1) + 1)]);
					src /= 2;
					if (src != 0)
					{
						src2 = (idToken[(int)(userDataToken + (i << 1))]);
						b = (activeCategory[(int)(nextLine + (i << 1))]);
						a = (activeCategory[(int)(nextLine + (i << 1) + 1)]);
						alpha = ((lastReason[(int)(captionMap + i)] * src) / (double)byte.MaxValue) / (double)byte.MaxValue;
						if (a != byte.MaxValue)
						{
							dstA = a / (double)byte.MaxValue;
							dstA = dstA + alpha - (dstA * alpha);
							a = ((byte)(dstA * byte.MaxValue));
							alpha /= dstA;
						}

						oneMinusAlpha = 1 - alpha;
						b = ((byte)((b * oneMinusAlpha) + (src2 * alpha)));
						activeCategory[(int)(nextLine + (i << 1))] = b;
						activeCategory[(int)(nextLine + (i << 1) + 1)] = a;
					}
				}
			}
		}

		/// <summary>
		/// Solid-colour variant of the two-byte blend, value from bits 0-7 and alpha from bits
		/// 8-15.
		/// </summary>
		internal override void IncreaseFunction(byte[] activeCategory, int nextLine, int manager, int idToken, byte[] userDataToken, int lastReason)
		{
			byte a, b;
			byte src = ((byte)((idToken >> 8) & (byte.MaxValue)));
			byte src2 = ((byte)(idToken & (byte.MaxValue)));
			double alpha, oneMinusAlpha, dstA;
			byte srcA;

			for (int i = 0; i < manager; i++)
			{
				if (userDataToken[(int)(lastReason + i)] != 0)
				{
					srcA = (byte)(src / 2);
					if (srcA != 0)
					{
						b = ((activeCategory[(int)(nextLine + (i << 1))]));
						a = ((activeCategory[(int)(nextLine + (i << 1) + 1)]));
						alpha = ((userDataToken[(int)(lastReason + i)] * srcA) / (double)byte.MaxValue) / (double)byte.MaxValue;
						if (a != byte.MaxValue)
						{
							dstA = a / (double)byte.MaxValue;
							dstA = dstA + alpha - (dstA * alpha);
							a = ((byte)(dstA * byte.MaxValue));
							alpha /= dstA;
						}

						oneMinusAlpha = 1 - alpha;
						b = ((byte)((b * oneMinusAlpha) + (src2 * alpha)));
						activeCategory[(int)(nextLine + (i << 1))] = b;
						activeCategory[(int)(nextLine + (i << 1) + 1)] = a;
					}
				}
			}
		}

		/// <summary>
		/// Four-byte source pixels (channels at 0-2, alpha at 3) into three-byte destination pixels
		/// without alpha, hence the 3 * i stride. Channels map in order, and the destination counts
		/// as opaque, so there is no union step.
		/// </summary>
		internal override void DisconnectProject(byte[] activeCategory, int nextLine, int manager, byte[] idToken, int userDataToken, byte[] lastReason, int captionMap)
		{
			byte a, b, c, src, src2, src3, src4;

			double alpha, oneMinusAlpha;

			for (int i = 0; i < manager; i++)
			{
				if (lastReason[(int)(captionMap + i)] != 0)
				{
					src = (idToken[(int)(userDataToken + (4 * i) + 3)]);
					src /= 2;
					if (src != 0)
					{
						src2 = (idToken[(int)(userDataToken + (4 * i))]);
						src3 = (idToken[(int)(userDataToken + (4 * i) + 1)]);
						src4 = (idToken[(int)(userDataToken + (4 * i) + 2)]);
						a = (activeCategory[(int)(nextLine + (3 * i))]);
						b = (activeCategory[(int)(nextLine + (3 * i) + 1)]);
						c = (activeCategory[(int)(nextLine + (3 * i) + 2)]);

						alpha = ((lastReason[(int)(captionMap + i)]) * src / (double)byte.MaxValue) / (double)byte.MaxValue;
						oneMinusAlpha = 1 - alpha;

						c = ((byte)((c * oneMinusAlpha) + (src4 * alpha)));
						b = ((byte)((b * oneMinusAlpha) + (src3 * alpha)));
						a = ((byte)((a * oneMinusAlpha) + (src2 * alpha)));
						activeCategory[(int)(nextLine + (3 * i))] = a;
						activeCategory[(int)(nextLine + (3 * i) + 1)] = b;
						activeCategory[(int)(nextLine + (3 * i) + 2)] = c;
					}
				}
			}
		}

		/// <summary>
		/// One packed colour into three-byte pixels: bits 16-23, 8-15 and 0-7 go to offsets 0, 1
		/// and 2, and bits 24-31 supply the alpha that is halved.
		/// </summary>
		internal override void DisconnectProject(byte[] activeCategory, int nextLine, int manager, int idToken, byte[] userDataToken, int lastReason)
		{
			byte a, b, c;
			byte src = ((byte)((idToken >> 24) & (byte.MaxValue)));
			byte src2 = ((byte)((idToken >> 16) & (byte.MaxValue)));
			byte src3 = ((byte)((idToken >> 8) & (byte.MaxValue)));
			byte src4 = ((byte)(idToken & (byte.MaxValue)));
			double alpha, oneMinusAlpha;
			byte srcA;

			for (int i = 0; i < manager; i++)
			{
				if (userDataToken[(int)(lastReason + i)] != 0)
				{
					srcA = (byte)(src / 2);
					if (srcA != 0)
					{
						a = ((activeCategory[(int)(nextLine + (3 * i))]));
						b = ((activeCategory[(int)(nextLine + (3 * i) + 1)]));
						c = ((activeCategory[(int)(nextLine + (3 * i) + 2)]));
						alpha = ((userDataToken[(int)(lastReason + i)]) * srcA / (double)byte.MaxValue) / (double)byte.MaxValue;
						oneMinusAlpha = 1 - alpha;

						c = ((byte)((c * oneMinusAlpha) + (src4 * alpha)));
						b = ((byte)((b * oneMinusAlpha) + (src3 * alpha)));
						a = ((byte)((a * oneMinusAlpha) + (src2 * alpha)));
						activeCategory[(int)(nextLine + (3 * i))] = a;
						activeCategory[(int)(nextLine + (3 * i) + 1)] = b;
						activeCategory[(int)(nextLine + (3 * i) + 2)] = c;
					}
				}
			}
		}
	}
}
