/*
 * Composites spans of source pixels onto destination spans, using a per-pixel coverage mask and
 * one contrast blend. For each colour channel, that blend picks a multiply-like or a screen-like
 * formula by comparing twice the source channel with the source alpha. The overloads differ only
 * in pixel layout: packed ARGB ints, four-byte RGBA, three-byte RGB treated as opaque, and
 * one-byte gray fed from a two-byte gray-alpha source. Each layout takes either a source array or
 * one packed colour. Every overload scales the source by coverage, skips pixels whose scaled
 * source alpha is zero, blends in 8-bit integer arithmetic and writes the result back into the
 * destination in place.
 */
namespace MivaFen.Render.Xamarin.Android
{
	using MivaFen.Graphics;

	/// <summary>
	/// Class DockingPaneDesigner.
	/// </summary>
	internal class DockingPaneDesigner : DockingPaneOptions
    {
        public DockingPaneDesigner()
        {
		}

		/// <summary>
		/// Blends count packed ARGB ints from colors[srcOffset..] into destPixels[destOffset..],
		/// with antiAlias[antiAliasOffset + i] as the 0–255 coverage of pixel i; zero coverage
		/// leaves that pixel untouched. All three arrays need count entries past their offsets or
		/// indexing throws.
		/// </summary>
		internal override void EnableMenu(int[] destPixels, int destOffset, int count, int[] colors, int srcOffset 
			, byte[] antiAlias, int antiAliasOffset)
		{
			// Suffix 1 marks destination values and suffix 2 source values; na2 holds the source
			// alpha after coverage scaling.
			int color;
			byte a1, r1, g1, b1;
			byte r2, g2, b2;
			byte na2;

			for (int i = 0; i < count; i++)
			{
				if (antiAlias[antiAliasOffset + i] != 0)
				{
					color = colors[srcOffset + i];

					// Alpha sits in bits 24–31, then red, green and blue. The mask also clears the
					// sign bits that the arithmetic int shift copies in when alpha is 128 or more.
					na2 = (byte)((color >> 24) & 0xFF);
					r2 = (byte)((color >> 16) & 0xFF);
					g2 = (byte)((color >> 8) & 0xFF);
					b2 = (byte)(color & 0xFF);

					// Coverage scales alpha and colour alike, so the channels are handled as
					// premultiplied values. (x * c + 255) >> 8 approximates x * c / 255; for
					// example, x = 200 and c = 128 give 25855 >> 8 = 100. At c = 255 the
					// expression returns x unchanged, so it is skipped.
					if (antiAlias[antiAliasOffset + i] < 255)
					{
						na2 = (byte)((na2 * antiAlias[antiAliasOffset + i] + 0xFF) >> 8);
						r2 = (byte)((r2 * antiAlias[antiAliasOffset + i] + 0xFF) >> 8);
						g2 = (byte)((g2 * antiAlias[antiAliasOffset + i] + 0xFF) >> 8);
						b2 = (byte)((b2 * antiAlias[antiAliasOffset + i] + 0xFF) >> 8);
					}

					// The +255 bias keeps any nonzero product at 1 or more, so na2 is 0 here only
					// when the source alpha itself was 0, and the destination is then kept as is.
					if (na2 == 0)
					{
						continue;
					}

					color = destPixels[destOffset + i];

					a1 = (byte)((color >> 24) & 0xFF);
					r1 = (byte)((color >> 16) & 0xFF);
					g1 = (byte)((color >> 8) & 0xFF);
					b1 = (byte)(color & 0xFF);

					// Inverse alphas weight the part of each colour not covered by the other
					// layer; both are 0 when both pixels are opaque.
					byte na1Inv = (byte)(0xFF - a1);
					byte na2Inv = (byte)(0xFF - na2);

					// Source alpha times destination alpha, the leading term of the second branch.
					int mul = na2 * a1;

					// When 2 * s < Sa the doubled product 2*s*d is used; otherwise Sa*Da −
					// 2*(Da−d)*(Sa−s). Both branches add s*(255−Da) + d*(255−Sa), and >> 8
					// rescales the product back to a byte. With both alphas 255: s = 50, d = 200
					// gives 20000 >> 8 = 78; s = 200, d = 100 gives (65025 − 17050 + 255) >> 8 =
					// 188.
					r1 = (byte)((2 * r2 < na2 ? 2 * r2 * r1 + r2 * na1Inv + r1 * na2Inv
						: mul - 2 * (a1 - r1) * (na2 - r2)
						+ r2 * na1Inv + r1 * na2Inv + 0xFF) >> 8);

					g1 = (byte)((2 * g2 < na2 ? 2 * g2 * g1 + g2 * na1Inv + g1 * na2Inv
						: mul - 2 * (a1 - g1) * (na2 - g2)
						+ g2 * na1Inv + g1 * na2Inv + 0xFF) >> 8);

					b1 = (byte)((2 * b2 < na2 ? 2 * b2 * b1 + b2 * na1Inv + b1 * na2Inv
						: mul - 2 * (a1 - b1) * (na2 - b2)
						+ b2 * na1Inv + b1 * na2Inv + 0xFF) >> 8);

					// Alpha is updated after the three channels because they still need the old
					// Da. It is Sa + Da − Sa*Da/255; for example, both at 128 give 128 + 128 −
					// (16639 >> 8) = 192.
					a1 = (byte)(na2 + a1 - ((na2 * a1 + 0xFF) >> 8));

					// The shifted fields do not overlap, so adding them equals OR-ing them. Alpha
					// 128 or more sets the int sign bit, which the store keeps as the same bit
					// pattern.
					destPixels[destOffset + i] = (a1 << 24) + (r1 << 16) + (g1 << 8) + b1;
				}
			}
		}

		/// <summary>
		/// Same overlay blend with one packed colour for every pixel. The colour is re-read on each
		/// pass, because coverage scales it per pixel.
		/// </summary>
		internal override void EnableMenu(int[] destPixels, int destOffset, int count, int rgba, byte[] antiAlias, int antiAliasOffset)
		{
			// Same blend as the array overload, but the source is one packed ARGB colour.
			int destColor;
			byte a1, r1, g1, b1;
			byte na2;

			for (int i = 0; i < count; i++)
			{
				if (antiAlias[antiAliasOffset + i] != 0)
				{
					na2 = (byte)((rgba >> 24) & 0xFF);
					byte r2 = (byte)((rgba >> 16) & 0xFF);
					byte g2 = (byte)((rgba >> 8) & 0xFF);
					byte b2 = (byte)(rgba & 0xFF);

					if (antiAlias[antiAliasOffset + i] < 255)
					{
						na2 = (byte)((na2 * antiAlias[antiAliasOffset + i] + 0xFF) >> 8);
						r2 = (byte)((r2 * antiAlias[antiAliasOffset + i] + 0xFF) >> 8);
						g2 = (byte)((g2 * antiAlias[antiAliasOffset + i] + 0xFF) >> 8);
						b2 = (byte)((b2 * antiAlias[antiAliasOffset + i] + 0xFF) >> 8);
					}

					if (na2 == 0)
					{
						continue;
					}

					// Only the destination is read per pixel; unpacking and the formulas match the
					// array overload.
					destColor = destPixels[destOffset + i];

					a1 = (byte)((destColor >> 24) & 0xFF);
					r1 = (byte)((destColor >> 16) & 0xFF);
					g1 = (byte)((destColor >> 8) & 0xFF);
					b1 = (byte)(destColor & 0xFF);

					byte na1Inv = (byte)(0xFF - a1);
					byte na2Inv = (byte)(0xFF - na2);

					int mul = na2 * a1;

					r1 = (byte)((2 * r2 < na2 ? 2 * r2 * r1 + r2 * na1Inv + r1 * na2Inv
						: mul - 2 * (a1 - r1) * (na2 - r2)
						+ r2 * na1Inv + r1 * na2Inv + 0xFF) >> 8);

					g1 = (byte)((2 * g2 < na2 ? 2 * g2 * g1 + g2 * na1Inv + g1 * na2Inv
						: mul - 2 * (a1 - g1) * (na2 - g2)
						+ g2 * na1Inv + g1 * na2Inv + 0xFF) >> 8);

					b1 = (byte)((2 * b2 < na2 ? 2 * b2 * b1 + b2 * na1Inv + b1 * na2Inv
						: mul - 2 * (a1 - b1) * (na2 - b2)
						+ b2 * na1Inv + b1 * na2Inv + 0xFF) >> 8);

					a1 = (byte)(na2 + a1 - ((na2 * a1 + 0xFF) >> 8));

					destPixels[destOffset + i] = (a1 << 24) + (r1 << 16) + (g1 << 8) + b1;
				}
			}
		}

		/// <summary>
		/// Source and destination both use four bytes per pixel in R, G, B, A order, so pixel i
		/// starts at offset + 4 * i. The blend and alpha rule match the int overloads.
		/// </summary>
		internal override void EnableMenu(byte[] destPixels, int destOffset, int count, byte[] srcPixels, int srcOffset, byte[] antiAlias, int antiAliasOffset)
		{
			byte r1, g1, b1;
			byte na2, r2, g2, b2;
			byte na1;

			for (int i = 0; i < count; i++)
			{
				if (antiAlias[antiAliasOffset + i] != 0)
				{
					r2 = srcPixels[srcOffset + 4 * i];
					g2 = srcPixels[srcOffset + 4 * i + 1];
					b2 = srcPixels[srcOffset + 4 * i + 2];

					na2 = srcPixels[srcOffset + 4 * i + 3];

					if (antiAlias[antiAliasOffset + i] < 255)
					{
						na2 = (byte)((na2 * antiAlias[antiAliasOffset + i] + 0xFF) >> 8);
						r2 = (byte)((r2 * antiAlias[antiAliasOffset + i] + 0xFF) >> 8);
						g2 = (byte)((g2 * antiAlias[antiAliasOffset + i] + 0xFF) >> 8);
						b2 = (byte)((b2 * antiAlias[antiAliasOffset + i] + 0xFF) >> 8);
					}

					if (na2 == 0)
					{
						continue;
					}

					r1 = destPixels[destOffset + 4 * i];
					g1 = destPixels[destOffset + 4 * i + 1];
					b1 = destPixels[destOffset + 4 * i + 2];

					// Destination alpha comes from byte 3 of the pixel.
					na1 = destPixels[destOffset + 4 * i + 3];

					byte na1Inv = (byte)(0xFF - na1);
					byte na2Inv = (byte)(0xFF - na2);

					int mul = na2 * na1;

					r1 = (byte)((2 * r2 < na2 ? 2 * r2 * r1 + r2 * na1Inv + r1 * na2Inv
						: mul - 2 * (na1 - r1) * (na2 - r2)
						+ r2 * na1Inv + r1 * na2Inv + 0xFF) >> 8);

					g1 = (byte)((2 * g2 < na2 ? 2 * g2 * g1 + g2 * na1Inv + g1 * na2Inv
						: mul - 2 * (na1 - g1) * (na2 - g2)
						+ g2 * na1Inv + g1 * na2Inv + 0xFF) >> 8);

					b1 = (byte)((2 * b2 < na2 ? 2 * b2 * b1 + b2 * na1Inv + b1 * na2Inv
						: mul - 2 * (na1 - b1) * (na2 - b2)
						+ b2 * na1Inv + b1 * na2Inv + 0xFF) >> 8);

					// Written last among the values, because the three channel formulas above read
					// the old destination alpha.
					na1 = (byte)(na2 + na1 - ((na2 * na1 + 0xFF) >> 8));

					destPixels[destOffset + 4 * i] = r1;
					destPixels[destOffset + 4 * i + 1] = g1;
					destPixels[destOffset + 4 * i + 2] = b1;
					destPixels[destOffset + 4 * i + 3] = na1;
				}
			}
		}
	
		/// <summary>
		/// The packed colour is unpacked in ARGB bit order, but the destination bytes are read and
		/// written as R, G, B, A.
		/// </summary>
		internal override void EnableMenu(byte[] destPixels, int destOffset, int count, int rgba, byte[] antiAlias, int antiAliasOffset)
		{
			byte na2;

			byte r1, g1, b1;
			byte na1;

			for (int i = 0; i < count; i++)
			{
				if (antiAlias[antiAliasOffset + i] != 0)
				{
					na2 = (byte)((rgba >> 24) & 0xFF);
					byte r2 = (byte)((rgba >> 16) & 0xFF);
					byte g2 = (byte)((rgba >> 8) & 0xFF);
					byte b2 = (byte)(rgba & 0xFF);

					if (antiAlias[antiAliasOffset + i] < 255)
					{
						na2 = (byte)((na2 * antiAlias[antiAliasOffset + i] + 0xFF) >> 8);
						r2 = (byte)((r2 * antiAlias[antiAliasOffset + i] + 0xFF) >> 8);
						g2 = (byte)((g2 * antiAlias[antiAliasOffset + i] + 0xFF) >> 8);
						b2 = (byte)((b2 * antiAlias[antiAliasOffset + i] + 0xFF) >> 8);
					}

					if (na2 == 0)
					{
						continue;
					}

					r1 = destPixels[destOffset + 4 * i];
					g1 = destPixels[destOffset + 4 * i + 1];
					b1 = destPixels[destOffset + 4 * i + 2];

					na1 = destPixels[destOffset + 4 * i + 3];

					byte na1Inv = (byte)(0xFF - na1);
					byte na2Inv = (byte)(0xFF - na2);

					int mul = na2 * na1;

					r1 = (byte)((2 * r2 < na2 ? 2 * r2 * r1 + r2 * na1Inv + r1 * na2Inv
						: mul - 2 * (na1 - r1) * (na2 - r2)
						+ r2 * na1Inv + r1 * na2Inv + 0xFF) >> 8);

					g1 = (byte)((2 * g2 < na2 ? 2 * g2 * g1 + g2 * na1Inv + g1 * na2Inv
						: mul - 2 * (na1 - g1) * (na2 - g2)
						+ g2 * na1Inv + g1 * na2Inv + 0xFF) >> 8);

					b1 = (byte)((2 * b2 < na2 ? 2 * b2 * b1 + b2 * na1Inv + b1 * na2Inv
						: mul - 2 * (na1 - b1) * (na2 - b2)
						+ b2 * na1Inv + b1 * na2Inv + 0xFF) >> 8);

					na1 = (byte)(na2 + na1 - ((na2 * na1 + 0xFF) >> 8));

					destPixels[destOffset + 4 * i] = r1;
					destPixels[destOffset + 4 * i + 1] = g1;
					destPixels[destOffset + 4 * i + 2] = b1;
					destPixels[destOffset + 4 * i + 3] = na1;
				}
			}
		}

		/// <summary>
		/// The destination is three bytes per pixel (R, G, B) with no alpha slot, while the source
		/// is four-byte RGBA.
		/// </summary>
		internal override void SelectQueue(byte[] destPixels, int destOffset, int count, byte[] srcPixelsRGBA, int srcOffset, byte[] antiAlias, int antiAliasOffset)
		{
			// The destination counts as fully opaque, so na1Inv is 0, the s*(255−Da) term drops
			// out, and the result needs no stored alpha.
			byte na1 = 255;
			byte na2;
			byte r1, g1, b1;
			byte r2, g2, b2;

			for (int i = 0; i < count; i++)
			{
				if (antiAlias[antiAliasOffset + i] != 0)
				{
					r2 = srcPixelsRGBA[srcOffset + 4 * i];
					g2 = srcPixelsRGBA[srcOffset + 4 * i + 1];
					b2 = srcPixelsRGBA[srcOffset + 4 * i + 2];

					na2 = srcPixelsRGBA[srcOffset + 4 * i + 3];

					if (antiAlias[antiAliasOffset + i] < 255)
					{
						na2 = (byte)((na2 * antiAlias[antiAliasOffset + i] + 0xFF) >> 8);
						r2 = (byte)((r2 * antiAlias[antiAliasOffset + i] + 0xFF) >> 8);
						g2 = (byte)((g2 * antiAlias[antiAliasOffset + i] + 0xFF) >> 8);
						b2 = (byte)((b2 * antiAlias[antiAliasOffset + i] + 0xFF) >> 8);
					}

					if (na2 == 0)
					{
						continue;
					}

					r1 = destPixels[destOffset + 3 * i];
					g1 = destPixels[destOffset + 3 * i + 1];
					b1 = destPixels[destOffset + 3 * i + 2];

					byte na1Inv = (byte)(0xFF - na1);
					byte na2Inv = (byte)(0xFF - na2);

					int mul = na2 * na1;

					r1 = (byte)((2 * r2 < na2 ? 2 * r2 * r1 + r2 * na1Inv + r1 * na2Inv
						: mul - 2 * (na1 - r1) * (na2 - r2)
						+ r2 * na1Inv + r1 * na2Inv + 0xFF) >> 8);

					g1 = (byte)((2 * g2 < na2 ? 2 * g2 * g1 + g2 * na1Inv + g1 * na2Inv
						: mul - 2 * (na1 - g1) * (na2 - g2)
						+ g2 * na1Inv + g1 * na2Inv + 0xFF) >> 8);

					b1 = (byte)((2 * b2 < na2 ? 2 * b2 * b1 + b2 * na1Inv + b1 * na2Inv
						: mul - 2 * (na1 - b1) * (na2 - b2)
						+ b2 * na1Inv + b1 * na2Inv + 0xFF) >> 8);

					// Only the three colour bytes are written; the source alpha affects the colour
					// but is never stored.
					destPixels[destOffset + 3 * i] = r1;
					destPixels[destOffset + 3 * i + 1] = g1;
					destPixels[destOffset + 3 * i + 2] = b1;
				}
			}
		}
		
		/// <summary>
		/// Packed ARGB colour onto a three-byte RGB span, using the same opaque-destination rule as
		/// the array overload.
		/// </summary>
		internal override void SelectQueue(byte[] destPixels, int destOffset, int count, int rgba, byte[] antiAlias, int antiAliasOffset)
		{
			byte na1 = 255;
			byte na2;

			byte r1, g1, b1;

			for (int i = 0; i < count; i++)
			{
				if (antiAlias[antiAliasOffset + i] != 0)
				{
					na2 = (byte)((rgba >> 24) & 0xFF);
					byte r2 = (byte)((rgba >> 16) & 0xFF);
					byte g2 = (byte)((rgba >> 8) & 0xFF);
					byte b2 = (byte)(rgba & 0xFF);

					if (antiAlias[antiAliasOffset + i] < 255)
					{
						na2 = (byte)((na2 * antiAlias[antiAliasOffset + i] + 0xFF) >> 8);
						r2 = (byte)((r2 * antiAlias[antiAliasOffset + i] + 0xFF) >> 8);
						g2 = (byte)((g2 * antiAlias[antiAliasOffset + i] + 0xFF) >> 8);
						b2 = (byte)((b2 * antiAlias[antiAliasOffset + i] + 0xFF) >> 8);
					}

					if (na2 == 0)
					{
						continue;
					}

					r1 = destPixels[destOffset + 3 * i];
					g1 = destPixels[destOffset + 3 * i + 1];
					b1 = destPixels[destOffset + 3 * i + 2];

					byte na1Inv = (byte)(0xFF - na1);
					byte na2Inv = (byte)(0xFF - na2);

					int mul = na2 * na1;

					r1 = (byte)((2 * r2 < na2 ? 2 * r2 * r1 + r2 * na1Inv + r1 * na2Inv
						: mul - 2 * (na1 - r1) * (na2 - r2)
						+ r2 * na1Inv + r1 * na2Inv + 0xFF) >> 8);

					g1 = (byte)((2 * g2 < na2 ? 2 * g2 * g1 + g2 * na1Inv + g1 * na2Inv
						: mul - 2 * (na1 - g1) * (na2 - g2)
						+ g2 * na1Inv + g1 * na2Inv + 0xFF) >> 8);

					b1 = (byte)((2 * b2 < na2 ? 2 * b2 * b1 + b2 * na1Inv + b1 * na2Inv
						: mul - 2 * (na1 - b1) * (na2 - b2)
						+ b2 * na1Inv + b1 * na2Inv + 0xFF) >> 8);

					destPixels[destOffset + 3 * i] = r1;
					destPixels[destOffset + 3 * i + 1] = g1;
					destPixels[destOffset + 3 * i + 2] = b1;
				}
			}
		}

		/// <summary>
		/// The destination is one gray byte per pixel and treated as opaque; the source is two
		/// bytes per pixel, gray then alpha. Source index 2 * i and destination index i therefore
		/// advance at different strides.
		/// </summary>
		internal override void UpdateCondition(byte[] destPixels, int destOffset, int count, byte[] srcPixelsGrayAlpha, int srcOffset, byte[] antiAlias, int antiAliasOffset)
		{
			byte na1 = 255;
			byte na2, v1, v2;

			for (int i = 0; i < count; i++)
			{
				if (antiAlias[antiAliasOffset + i] != 0)
				{
					v2 = srcPixelsGrayAlpha[srcOffset + 2 * i];

					na2 = srcPixelsGrayAlpha[srcOffset + 2 * i + 1];

					if (antiAlias[antiAliasOffset + i] < 255)
					{
						na2 = (byte)((na2 * antiAlias[antiAliasOffset + i] + 0xFF) >> 8);
						v2 = (byte)((v2 * antiAlias[antiAliasOffset + i] + 0xFF) >> 8);
					}

					if (na2 == 0)
					{
						continue;
					}

					v1 = destPixels[destOffset + i];

					byte na1Inv = (byte)(0xFF - na1);
					byte na2Inv = (byte)(0xFF - na2);

					int mul = na2 * na1;

					// The same two-branch rule as the colour overloads, applied to the single gray
					// channel.
					v1 = (byte)((2 * v2 < na2 ? 2 * v2 * v1 + v2 * na1Inv + v1 * na2Inv
						: mul - 2 * (na1 - v1) * (na2 - v2)
						+ v2 * na1Inv + v1 * na2Inv + 0xFF) >> 8);
					
					destPixels[destOffset + i] = v1;
				}
			}
		}

		/// <summary>
		/// Alpha comes from bits 8–15 of grayAlpha and gray from bits 0–7; the masks ignore any
		/// higher bits.
		/// </summary>
		internal override void UpdateCondition(byte[] destPixels, int destOffset, int count, int grayAlpha, byte[] antiAlias, int antiAliasOffset)
		{
			byte na1 = 255;
			byte na2, v1;

			for (int i = 0; i < count; i++)
			{
				if (antiAlias[antiAliasOffset + i] != 0)
				{
					na2 = (byte)((grayAlpha >> 8) & 0xFF);
					byte v2 = (byte)(grayAlpha & 0xFF);

					if (antiAlias[antiAliasOffset + i] < 255)
					{
						na2 = (byte)((na2 * antiAlias[antiAliasOffset + i] + 0xFF) >> 8);
						v2 = (byte)((v2 * antiAlias[antiAliasOffset + i] + 0xFF) >> 8);
					}

					if (na2 == 0)
					{
						continue;
					}

					v1 = destPixels[destOffset + i];

					byte na1Inv = (byte)(0xFF - na1);
					byte na2Inv = (byte)(0xFF - na2);

					int mul = na2 * na1;

					v1 = (byte)((2 * v2 < na2 ? 2 * v2 * v1 + v2 * na1Inv + v1 * na2Inv
						: mul - 2 * (na1 - v1) * (na2 - v2)
						+ v2 * na1Inv + v1 * na2Inv + 0xFF) >> 8);
					
					// Only the gray byte changes; with no destination alpha, nothing else is
					// stored.
					destPixels[destOffset + i] = v1;
				}
			}
		}
	}
}
