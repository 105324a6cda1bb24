/*
 * Composites a source onto a destination buffer in place, for packed ARGB ints, four-byte R, G, B,
 * A, three-byte R, G, B, one-byte, and two-byte value-plus-alpha layouts. Premultiplied colours
 * are combined with a multiply-style formula, and the four-channel results are converted back to
 * straight colour. The soft-mask byte scales only the source alpha, never the source colours. A
 * zero mask byte or a zero scaled source alpha leaves the pixel untouched. A transparent
 * four-channel destination pixel is simply overwritten with the source colour and the scaled
 * alpha.
 */
using System;
using System.Drawing.Imaging;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// Each blend here computes t*d + t*(255 - destAlpha) + d*(255 - srcAlpha) on premultiplied
	/// channels, then &gt;&gt; 8, which is the premultiplied form of a multiply blend. The two
	/// extra terms let whichever side is uncovered by the other show through.
	/// </summary>
	internal class DockingPane : BitmapManager
	{
		public DockingPane()
		{
		}

		/// <summary>
		/// Packed ARGB ints on both sides, one int and one mask byte per pixel from the given
		/// offsets. Each array needs pixelCount entries past its offset.
		/// </summary>
		internal override void AllocateTextFile(int[] destination, int destinationOffset, int pixelCount, int[] source, int sourceOffset, byte[] sourceSoftMask, int sourceSoftMaskOffset)
		{
			byte sA, sR, sG, sB;
			byte dR, dG, dB;
			byte tR, tG, tB;
			byte sSA, sSR, sSG, sSB;

			for (int i = 0; i < pixelCount; i++)
			{
				if (sourceSoftMask[sourceSoftMaskOffset + i] != 0) // soft mask (opacity)
				{
					sSA = (byte)((source[sourceOffset + i] >> 24) & 255);
					sSR = (byte)((source[sourceOffset + i] >> 16) & 255);
					sSG = (byte)((source[sourceOffset + i] >> 8) & 255);
					sSB = (byte)((source[sourceOffset + i]) & 255);

					// Only alpha is scaled by the mask here; colours stay straight and are
					// premultiplied once below. For example, alpha 255 under mask 64 becomes
					// (16320 + 255) >> 8 = 64.
					if (sourceSoftMask[sourceSoftMaskOffset + i] < 255)
					{
						sSA = (byte)((sSA * sourceSoftMask[sourceSoftMaskOffset + i] + 255) >> 8);
					}

					if (sSA != 0) // pixel is not transparent
					{
						// Premultiplied source colour, using the mask-scaled alpha.
						tR = (byte)((sSR * sSA + 255) >> 8);
						tG = (byte)((sSG * sSA + 255) >> 8);
						tB = (byte)((sSB * sSA + 255) >> 8);

						sA = (byte)((destination[destinationOffset + i] >> 24) & 255);
						sR = (byte)((destination[destinationOffset + i] >> 16) & 255);
						sG = (byte)((destination[destinationOffset + i] >> 8) & 255);
						sB = (byte)((destination[destinationOffset + i]) & 255);

						// When the destination pixel has alpha 0 there is nothing to blend with,
						// so the else branch takes over and writes the source instead.
						if (sA != 0) // destination pixel is not transparent
						{
							dR = (byte)((sR * sA + 255) >> 8);
							dG = (byte)((sG * sA + 255) >> 8);
							dB = (byte)((sB * sA + 255) >> 8);

							// The complements of the two alphas weight each colour by how much of
							// it the other side leaves uncovered.
							byte convSA = (byte)(255 - sSA);
							byte convDA = (byte)(255 - sA);

							// Worked with both sides opaque (convSA = convDA = 0): red 255 over
							// red 128 gives (255 * 128 + 255) >> 8 = 128, a plain product. Over
							// white (255), the source colour comes through unchanged.
							sR = (byte)((tR * dR + tR * convDA + dR * convSA + 255) >> 8);
							sG = (byte)((tG * dG + tG * convDA + dG * convSA + 255) >> 8);
							sB = (byte)((tB * dB + tB * convDA + dB * convSA + 255) >> 8);
							// Alpha union: 128 with 128 gives 192, and any opaque side keeps the
							// result at 255.
							sA = (byte)(sSA + sA - ((sSA * sA + 255) >> 8));
							// Converts the premultiplied colour back to straight colour for the new
							// alpha.
							sR = (byte)Math.Min(255, (sR * 255 + sA / 2) / sA);
							// Adding sA / 2 before dividing rounds to nearest, and Math.Min caps
							// anything above 255. For example, a premultiplied 100 at alpha 200
							// gives (25500 + 100) / 200 = 128.
							sG = (byte)Math.Min(255, (sG * 255 + sA / 2) / sA);
							sB = (byte)Math.Min(255, (sB * 255 + sA / 2) / sA);
						}
						else
						{
							// With a transparent destination, the result is the source's straight
							// colour with its mask-scaled alpha.
							sR = sSR;
							sG = sSG;
							sB = sSB;
							sA = sSA;
						}

						// Repacks the straight result into ARGB bit positions, alpha in the top
						// byte.
						destination[destinationOffset + i] = (sA << 24) + (sR << 16) + (sG << 8) + sB;
					}
				}
			}
		}

		/// <summary>
		/// Single packed ARGB colour over packed ARGB ints. The colour channels never change, so
		/// they are unpacked once before the loop, while alpha is reread each pixel because the
		/// mask scales it per pixel.
		/// </summary>
		internal override void AllocateTextFile(int[] destination, int destinationOffset, int pixelCount, int source, byte[] sourceSoftMask, int sourceSoftMaskOffset)
		{
			byte gR = (byte)((source >> 16) & 255);
			byte gG = (byte)((source >> 8) & 255);
			byte gB = (byte)(source & 255);

			byte sA, sR, sG, sB;
			byte dR, dG, dB;
			byte tR, tG, tB;
			byte sSA;

			for (int i = 0; i < pixelCount; i++)
			{
				if (sourceSoftMask[sourceSoftMaskOffset + i] != 0) // soft mask (opacity)
				{
					// Reread from source on every iteration so that one pixel's mask scaling does
					// not carry into the next.
					sSA = (byte)((source >> 24) & 255);

					if (sourceSoftMask[sourceSoftMaskOffset + i] < 255)
					{
						sSA = (byte)((sSA * sourceSoftMask[sourceSoftMaskOffset + i] + 255) >> 8);
					}

					if (sSA != 0) // pixel is not transparent
					{
						tR = (byte)((gR * sSA + 255) >> 8);
						tG = (byte)((gG * sSA + 255) >> 8);
						tB = (byte)((gB * sSA + 255) >> 8);

						sA = (byte)((destination[destinationOffset + i] >> 24) & 255);
						sR = (byte)((destination[destinationOffset + i] >> 16) & 255);
						sG = (byte)((destination[destinationOffset + i] >> 8) & 255);
						sB = (byte)((destination[destinationOffset + i]) & 255);

						// Same transparent-destination shortcut as the array overload, copying the
						// fixed colour.
						if (sA != 0) // destination pixel is not transparent
						{
							dR = (byte)((sR * sA + 255) >> 8);
							dG = (byte)((sG * sA + 255) >> 8);
							dB = (byte)((sB * sA + 255) >> 8);

							byte convSA = (byte)(255 - sSA);
							byte convDA = (byte)(255 - sA);

							sR = (byte)((tR * dR + tR * convDA + dR * convSA + 255) >> 8);
							sG = (byte)((tG * dG + tG * convDA + dG * convSA + 255) >> 8);
							sB = (byte)((tB * dB + tB * convDA + dB * convSA + 255) >> 8);
							sA = (byte)(sSA + sA - ((sSA * sA + 255) >> 8));
							// Same round-to-nearest conversion back to straight colour as the
							// per-pixel overload.
							sR = (byte)Math.Min(255, (sR * 255 + sA / 2) / sA);
							sG = (byte)Math.Min(255, (sG * 255 + sA / 2) / sA);
							sB = (byte)Math.Min(255, (sB * 255 + sA / 2) / sA);
						}
						else
						{
							sR = gR;
							sG = gG;
							sB = gB;
							sA = sSA;
						}

						destination[destinationOffset + i] = (sA << 24) + (sR << 16) + (sG << 8) + sB;
					}
				}
			}
		}

		/// <summary>
		/// Four-byte R, G, B, A arrays on both sides at offset + 4 * i, with the mask advancing one
		/// byte per pixel. The blend and the conversion back to straight colour match the int
		/// overloads.
		/// </summary>
		internal override void AllocateTextFile(byte[] destination, int destinationOffset, int pixelCount, byte[] source, int sourceOffset, byte[] sourceSoftMask, int sourceSoftMaskOffset)
		{
			byte sA, sR, sG, sB;
			byte dR, dG, dB;
			byte tR, tG, tB;
			byte sSA, sSR, sSG, sSB;

			for (int i = 0; i < pixelCount; i++)
			{
				if (sourceSoftMask[sourceSoftMaskOffset + i] != 0) // soft mask (opacity)
				{
					sSR = source[sourceOffset + 4 * i];
					sSG = source[sourceOffset + 4 * i + 1];
					sSB = source[sourceOffset + 4 * i + 2];
					// Alpha is the fourth byte of each source pixel in this layout.
					sSA = source[sourceOffset + 4 * i + 3];

					if (sourceSoftMask[sourceSoftMaskOffset + i] < 255)
					{
						sSA = (byte)((sSA * sourceSoftMask[sourceSoftMaskOffset + i] + 255) >> 8);
					}

					if (sSA != 0) // pixel is not transparent
					{
						tR = (byte)((sSR * sSA + 255) >> 8);
						tG = (byte)((sSG * sSA + 255) >> 8);
						tB = (byte)((sSB * sSA + 255) >> 8);

						sR = destination[destinationOffset + 4 * i];
						sG = destination[destinationOffset + 4 * i + 1];
						sB = destination[destinationOffset + 4 * i + 2];
						sA = destination[destinationOffset + 4 * i + 3];

						// A destination alpha byte of 0 routes to the plain copy of the source.
						if (sA != 0) // destination pixel is not transparent
						{
							dR = (byte)((sR * sA + 255) >> 8);
							dG = (byte)((sG * sA + 255) >> 8);
							dB = (byte)((sB * sA + 255) >> 8);

							byte convSA = (byte)(255 - sSA);
							byte convDA = (byte)(255 - sA);

							sR = (byte)((tR * dR + tR * convDA + dR * convSA + 255) >> 8);
							sG = (byte)((tG * dG + tG * convDA + dG * convSA + 255) >> 8);
							sB = (byte)((tB * dB + tB * convDA + dB * convSA + 255) >> 8);
							sA = (byte)(sSA + sA - ((sSA * sA + 255) >> 8));
							sR = (byte)Math.Min(255, (sR * 255 + sA / 2) / sA);
							sG = (byte)Math.Min(255, (sG * 255 + sA / 2) / sA);
							sB = (byte)Math.Min(255, (sB * 255 + sA / 2) / sA);
						}
						else
						{
							sR = sSR;
							sG = sSG;
							sB = sSB;
							sA = sSA;
						}

						// The write order matches the read order, so skipped pixels keep all four
						// of their bytes.
						destination[destinationOffset + 4 * i] = sR;
						destination[destinationOffset + 4 * i + 1] = sG;
						destination[destinationOffset + 4 * i + 2] = sB;
						destination[destinationOffset + 4 * i + 3] = sA;
					}
				}
			}
		}

		/// <summary>
		/// Packed ARGB colour onto a four-byte R, G, B, A destination. Colour is unpacked once, as
		/// in the int-array overload.
		/// </summary>
		internal override void AllocateTextFile(byte[] destination, int destinationOffset, int pixelCount, int source, byte[] sourceSoftMask, int sourceSoftMaskOffset)
		{
			byte gR = (byte)((source >> 16) & 255);
			byte gG = (byte)((source >> 8) & 255);
			byte gB = (byte)(source & 255);

			byte sA, sR, sG, sB;
			byte dR, dG, dB;
			byte tR, tG, tB;
			byte sSA;

			for (int i = 0; i < pixelCount; i++)
			{
				if (sourceSoftMask[sourceSoftMaskOffset + i] != 0) // soft mask (opacity)
				{
					sSA = (byte)((source >> 24) & 255);

					if (sourceSoftMask[sourceSoftMaskOffset + i] < 255)
					{
						sSA = (byte)((sSA * sourceSoftMask[sourceSoftMaskOffset + i] + 255) >> 8);
					}

					if (sSA != 0) // pixel is not transparent
					{
						tR = (byte)((gR * sSA + 255) >> 8);
						tG = (byte)((gG * sSA + 255) >> 8);
						tB = (byte)((gB * sSA + 255) >> 8);

						sR = destination[destinationOffset + 4 * i];
						sG = destination[destinationOffset + 4 * i + 1];
						sB = destination[destinationOffset + 4 * i + 2];
						sA = destination[destinationOffset + 4 * i + 3];

						// Otherwise the fixed colour and the scaled alpha are written as they are.
						if (sA != 0) // destination pixel is not transparent
						{
							dR = (byte)((sR * sA + 255) >> 8);
							dG = (byte)((sG * sA + 255) >> 8);
							dB = (byte)((sB * sA + 255) >> 8);

							byte convSA = (byte)(255 - sSA);
							byte convDA = (byte)(255 - sA);

							sR = (byte)((tR * dR + tR * convDA + dR * convSA + 255) >> 8);
							sG = (byte)((tG * dG + tG * convDA + dG * convSA + 255) >> 8);
							sB = (byte)((tB * dB + tB * convDA + dB * convSA + 255) >> 8);
							sA = (byte)(sSA + sA - ((sSA * sA + 255) >> 8));
							sR = (byte)Math.Min(255, (sR * 255 + sA / 2) / sA);
							sG = (byte)Math.Min(255, (sG * 255 + sA / 2) / sA);
							sB = (byte)Math.Min(255, (sB * 255 + sA / 2) / sA);
						}
						else
						{
							sR = gR;
							sG = gG;
							sB = gB;
							sA = sSA;
						}

						destination[destinationOffset + 4 * i] = sR;
						destination[destinationOffset + 4 * i + 1] = sG;
						destination[destinationOffset + 4 * i + 2] = sB;
						destination[destinationOffset + 4 * i + 3] = sA;
					}
				}
			}
		}

		/// <summary>
		/// Three-byte R, G, B destination with no alpha, treated as opaque through f = 255. convF
		/// is then 0, so the formula reduces to (t * r + r * (255 - srcAlpha) + 255) &gt;&gt; 8,
		/// and the destination colour is used without premultiplying.
		/// </summary>
		internal override void CopyEmulator(byte[] destination, int destinationOffset, int pixelCount, byte[] source, int sourceOffset, byte[] sourceSoftMask, int sourceSoftMaskOffset)
		{
			byte f = 255;
			byte sSA, sSR, sSG, sSB;
			byte tR, tG, tB;
			byte r, g, b;

			for (int i = 0; i < pixelCount; i++)
			{
				if (sourceSoftMask[sourceSoftMaskOffset + i] != 0) // soft mask present
				{
					sSR = source[sourceOffset + 4 * i];
					sSG = source[sourceOffset + 4 * i + 1];
					sSB = source[sourceOffset + 4 * i + 2];
					sSA = source[sourceOffset + 4 * i + 3];

					if (sourceSoftMask[sourceSoftMaskOffset + i] < 255)
					{
						// As elsewhere in this class, the mask only reduces alpha, and a nonzero
						// alpha stays at least 1 after scaling.
						sSA = (byte)((sSA * sourceSoftMask[sourceSoftMaskOffset + i] + 255) >> 8);
					}

					if (sSA != 0) // not fully transparent, perform blending
					{
						tR = (byte)((sSR * sSA + 255) >> 8);
						tG = (byte)((sSG * sSA + 255) >> 8);
						tB = (byte)((sSB * sSA + 255) >> 8);

						r = destination[destinationOffset + 3 * i];
						g = destination[destinationOffset + 3 * i + 1];
						b = destination[destinationOffset + 3 * i + 2];

						byte convSA = (byte)(255 - sSA);
						byte convF = (byte)(255 - f);

						// Example: a black source at alpha 128 over r = 200 gives (0 + 200 * 127 +
						// 255) >> 8 = 100, so the destination is halved.
						r = (byte)((tR * r + tR * convF + r * convSA + 255) >> 8);
						g = (byte)((tG * g + tG * convF + g * convSA + 255) >> 8);
						b = (byte)((tB * b + tB * convF + b * convSA + 255) >> 8);

						// Only colour is stored, because the layout has no alpha byte.
						destination[destinationOffset + 3 * i] = r;
						destination[destinationOffset + 3 * i + 1] = g;
						destination[destinationOffset + 3 * i + 2] = b;
					}
				}
			}
		}

		/// <summary>
		/// Packed ARGB colour over a three-byte destination. Colour is unpacked once before the
		/// loop, and only alpha is rescaled per pixel.
		/// </summary>
		internal override void CopyEmulator(byte[] destination, int destinationOffset, int pixelCount, int source, byte[] sourceSoftMask, int sourceSoftMaskOffset)
		{
			byte f = 255;
			byte sSA;
			byte tR, tG, tB;
			byte r, g, b;

			byte ssR = (byte)(0xFF & (source >> 16));
			byte ssG = (byte)(0xFF & (source >> 8));
			byte ssB = (byte)(0xFF & source);

			for (int i = 0; i < pixelCount; i++)
			{
				if (sourceSoftMask[sourceSoftMaskOffset + i] != 0) // soft mask present
				{
					sSA = (byte)(0xFF & (source >> 24));

					if (sourceSoftMask[sourceSoftMaskOffset + i] < 255)
					{
						sSA = (byte)((sSA * sourceSoftMask[sourceSoftMaskOffset + i] + 255) >> 8);
					}

					if (sSA != 0) // not fully transparent, perform blending
					{
						tR = (byte)((ssR * sSA + 255) >> 8);
						tG = (byte)((ssG * sSA + 255) >> 8);
						tB = (byte)((ssB * sSA + 255) >> 8);

						r = destination[destinationOffset + 3 * i];
						g = destination[destinationOffset + 3 * i + 1];
						b = destination[destinationOffset + 3 * i + 2];

						byte convSA = (byte)(255 - sSA);
						// Zero because f is 255, so the term that would let the source show
						// through a transparent destination drops out.
						byte convF = (byte)(255 - f);

						r = (byte)((tR * r + tR * convF + r * convSA + 255) >> 8);
						g = (byte)((tG * g + tG * convF + g * convSA + 255) >> 8);
						b = (byte)((tB * b + tB * convF + b * convSA + 255) >> 8);

						destination[destinationOffset + 3 * i] = r;
						destination[destinationOffset + 3 * i + 1] = g;
						destination[destinationOffset + 3 * i + 2] = b;
					}
				}
			}
		}

		/// <summary>
		/// One-channel blend: the source is value then alpha, two bytes per pixel, and the
		/// destination is one byte per pixel. It uses the same opaque-destination reduction as
		/// CopyEmulator.
		/// </summary>
		internal override void RebuildEmulator(byte[] destination, int destinationOffset, int pixelCount, byte[] source, int sourceOffset, byte[] sourceSoftMask, int sourceSoftMaskOffset)
		{
			byte f = 255;
			byte sA, sX, tX;
			byte r;

			for (int i = 0; i < pixelCount; i++)
			{
				if (sourceSoftMask[sourceSoftMaskOffset + i] != 0) // soft mask present
				{
					sX = source[sourceOffset + 2 * i];
					sA = source[sourceOffset + 2 * i + 1];

					if (sourceSoftMask[sourceSoftMaskOffset + i] < 255)
					{
						sA = (byte)((sA * sourceSoftMask[sourceSoftMaskOffset + i] + 255) >> 8);
					}

					if (sA != 0) // not fully transparent, perform blending
					{
						tX = (byte)((sX * sA + 255) >> 8);
						r = destination[destinationOffset + i];

						byte convSA = (byte)(255 - sA);
						byte convF = (byte)(255 - f);
						// With convF = 0 and a fully opaque source (sA = 255), this is (tX * r +
						// 255) >> 8, the product of the two values.
						r = (byte)((tX * r + tX * convF + r * convSA + 255) >> 8);

						destination[destinationOffset + i] = r;
					}
				}
			}
		}

		/// <summary>
		/// Packed one-channel source: the value is in bits 0-7 and read once as w, and alpha is in
		/// bits 8-15 and rescaled per pixel.
		/// </summary>
		internal override void RebuildEmulator(byte[] destination, int destinationOffset, int pixelCount, int source, byte[] sourceSoftMask, int sourceSoftMaskOffset)
		{
			byte f = 255;
			byte sA, tX;
			byte r;

			byte w = (byte)(source & 255);

			for (int i = 0; i < pixelCount; i++)
			{
				if (sourceSoftMask[sourceSoftMaskOffset + i] != 0) // soft mask present
				{
					sA = (byte)((source >> 8) & 255);

					if (sourceSoftMask[sourceSoftMaskOffset + i] < 255)
					{
						sA = (byte)((sA * sourceSoftMask[sourceSoftMaskOffset + i] + 255) >> 8);
					}

					if (sA != 0) // not fully transparent, perform blending
					{
						// Premultiplied value, recomputed per pixel because sA depends on that
						// pixel's mask byte.
						tX = (byte)((w * sA + 255) >> 8);
						r = destination[destinationOffset + i];

						byte convSA = (byte)(255 - sA);
						byte convF = (byte)(255 - f);
						r = (byte)((tX * r + tX * convF + r * convSA + 255) >> 8);

						destination[destinationOffset + i] = r;
					}
				}
			}
		}

		/// <summary>
		/// Blends a value-plus-alpha source into a value-plus-alpha destination, both two bytes per
		/// pixel at offset + 2 * i. Unlike RebuildEmulator, the destination's own alpha y weights
		/// the source term and is itself updated.
		/// </summary>
		internal override void ReplaceReference(byte[] destination, int destinationOffset, int pixelCount, byte[] source, int sourceOffset, byte[] sourceSoftMask, int sourceSoftMaskOffset)
		{
			byte sA, sX, tX;
			byte r;
			byte y;

			for (int i = 0; i < pixelCount; i++)
			{
				if (sourceSoftMask[sourceSoftMaskOffset + i] != 0) // soft mask present
				{
					sX = source[sourceOffset + 2 * i];
					sA = source[sourceOffset + 2 * i + 1];

					if (sourceSoftMask[sourceSoftMaskOffset + i] < 255)
					{
						sA = (byte)((sA * sourceSoftMask[sourceSoftMaskOffset + i] + 255) >> 8);
					}

					if (sA != 0) // not fully transparent, perform blending
					{
						tX = (byte)((sX * sA + 255) >> 8);
						// The destination value and its alpha are read together, since both feed
						// the blend and both are rewritten.
						r = destination[destinationOffset + 2 * i];
						y = destination[destinationOffset + 2 * i + 1];

						byte convSA = (byte)(255 - sA);
						byte convY = (byte)(255 - y);
						// With an opaque destination (y = 255, convY = 0), this matches
						// RebuildEmulator: (tX * r + r * (255 - sA) + 255) >> 8.
						r = (byte)((tX * r + tX * convY + r * convSA + 255) >> 8);
						// Destination alpha becomes the union of the two alphas. The value above
						// needs y from before this update, which is why it is computed first.
						y = (byte)(sA + y - ((sA * y + 255) >> 8));

						destination[destinationOffset + 2 * i] = r;
						destination[destinationOffset + 2 * i + 1] = y;
					}
				}
			}
		}

		/// <summary>
		/// Packed form of ReplaceReference: the value w in bits 0-7 is read once, and the alpha in
		/// bits 8-15 is rescaled by each mask byte.
		/// </summary>
		internal override void ReplaceReference(byte[] destination, int destinationOffset, int pixelCount, int source, byte[] sourceSoftMask, int sourceSoftMaskOffset)
		{
			byte sA, tX;
			byte r;
			byte y;

			byte w = (byte)(source & 255);

			for (int i = 0; i < pixelCount; i++)
			{
				if (sourceSoftMask[sourceSoftMaskOffset + i] != 0) // soft mask present
				{
					sA = (byte)((source >> 8) & 255);

					if (sourceSoftMask[sourceSoftMaskOffset + i] < 255)
					{
						sA = (byte)((sA * sourceSoftMask[sourceSoftMaskOffset + i] + 255) >> 8);
					}

					if (sA != 0) // not fully transparent, perform blending
					{
						tX = (byte)((w * sA + 255) >> 8);
						r = destination[destinationOffset + 2 * i];
						y = destination[destinationOffset + 2 * i + 1];

						byte convSA = (byte)(255 - sA);
						byte convY = (byte)(255 - y);
						// Same order as the array overload: the value is blended with the old
						// alpha y before y is replaced.
						r = (byte)((tX * r + tX * convY + r * convSA + 255) >> 8);
						y = (byte)(sA + y - ((sA * y + 255) >> 8));

						destination[destinationOffset + 2 * i] = r;
						destination[destinationOffset + 2 * i + 1] = y;
					}
				}
			}
		}

	}
}
