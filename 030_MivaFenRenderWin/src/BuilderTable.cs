/*
 * Composites a source onto a destination pixel buffer in place, using a screen-style combine, for
 * several destination layouts: packed ARGB ints, four bytes R, G, B, A per pixel, three bytes R,
 * G, B with no alpha, and one byte per pixel. The source is either an array with one entry per
 * pixel or one packed colour shared by every pixel. Every overload walks pixelCount pixels and
 * skips a pixel whose soft-mask byte is zero. It scales the source by a mask byte below 255, skips
 * again if the scaled source alpha is zero, and otherwise premultiplies both sides and writes the
 * screened result back. No state is kept between calls.
 */
using System.Drawing.Imaging;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// Each override here combines premultiplied channels as t + d - t*d/255 and alphas as the
	/// union a + b - a*b/255. The division by 255 is done as (x * y + 255) &gt;&gt; 8, which gives
	/// 255 for 255 * 255 and 0 whenever either factor is 0.
	/// </summary>
	internal class BuilderTable : BitmapManager
	{
		public BuilderTable()
		{

		}

		/// <summary>
		/// Blends packed ARGB ints from source onto destination, one int and one mask byte per
		/// pixel, starting at the given offsets. Alpha sits in bits 24-31, red in 16-23, green in
		/// 8-15 and blue in 0-7, and each array must hold pixelCount entries past its offset.
		/// </summary>
		internal override void AllocateTextFile(int[] destination, int destinationOffset, int pixelCount, int[] source, int sourceOffset, byte[] sourceSoftMask, int sourceSoftMaskOffset)
		{
			byte sA, sR, sG, sB;
			byte dR, dG, dB;
			byte tR, tG, tB;
			byte sSA, sSR, sSG, sSB;

			for (int i = 0; i < pixelCount; i++)
			{
				// A zero mask byte leaves the destination pixel exactly as it was.
				if (sourceSoftMask[sourceSoftMaskOffset + i] != 0) // soft mask (opacity)
				{
					sSA = (byte)((source[sourceOffset + i] >> 24) & 255);
					sSR = (byte)((source[sourceOffset + i] >> 16) & 255);
					sSG = (byte)((source[sourceOffset + i] >> 8) & 255);
					sSB = (byte)((source[sourceOffset + i]) & 255);

					// A mask of 255 means full opacity, so scaling is skipped. Below that, alpha
					// and all three colours are scaled, e.g. alpha 200 under mask 128 gives (25600
					// + 255) >> 8 = 100. Because of the +255, a nonzero value times a nonzero mask
					// stays at least 1, so only an alpha that was already 0 reaches the skip
					// below.
					if (sourceSoftMask[sourceSoftMaskOffset + i] < 255)
					{
						sSA = (byte)((sSA * sourceSoftMask[sourceSoftMaskOffset + i] + 255) >> 8);

						sSR = (byte)((sSR * sourceSoftMask[sourceSoftMaskOffset + i] + 255) >> 8);
						sSG = (byte)((sSG * sourceSoftMask[sourceSoftMaskOffset + i] + 255) >> 8);
						sSB = (byte)((sSB * sourceSoftMask[sourceSoftMaskOffset + i] + 255) >> 8);
					}

					if (sSA != 0) // pixel is not transparent
					{
						// Premultiplies the mask-scaled colour by the mask-scaled alpha, so the
						// mask affects colour twice. For example, red 255 at alpha 128 becomes
						// (32640 + 255) >> 8 = 128.
						tR = (byte)((sSR * sSA + 255) >> 8);
						tG = (byte)((sSG * sSA + 255) >> 8);
						tB = (byte)((sSB * sSA + 255) >> 8);

						// The destination is read in the same packed layout and premultiplied by
						// its own alpha before combining.
						sA = (byte)((destination[destinationOffset + i] >> 24) & 255);
						sR = (byte)((destination[destinationOffset + i] >> 16) & 255);
						sG = (byte)((destination[destinationOffset + i] >> 8) & 255);
						sB = (byte)((destination[destinationOffset + i]) & 255);

						dR = (byte)((sR * sA + 255) >> 8);
						dG = (byte)((sG * sA + 255) >> 8);
						dB = (byte)((sB * sA + 255) >> 8);

						// Screen combine per channel: t = 128 and d = 128 give 128 + 128 - 64 =
						// 192, and when either side is 0 the other passes through unchanged.
						sR = (byte)(tR + dR - ((tR * dR + 255) >> 8));
						sG = (byte)(tG + dG - ((tG * dG + 255) >> 8));
						sB = (byte)(tB + dB - ((tB * dB + 255) >> 8));
						// Alpha union: 128 with 128 gives 192, and if either side is 255 the
						// result stays 255, because (255 * x + 255) >> 8 equals x.
						sA = (byte)(sSA + sA - ((sSA * sA + 255) >> 8));

						// Reassembles ARGB with shifts. An alpha of 128 or more lands in the int's
						// sign bit, and later reads with shift-and-mask still recover it.
						destination[destinationOffset + i] = (sA << 24) + (sR << 16) + (sG << 8) + sB;
					}
				}
			}
		}

		/// <summary>
		/// Same blend as the array overload, but every pixel uses the single packed ARGB colour in
		/// source. Only the mask byte varies per pixel, so the channels are re-extracted from
		/// source at the top of each iteration before the mask scales them.
		/// </summary>
		internal override void AllocateTextFile(int[] destination, int destinationOffset, int pixelCount, int source, byte[] sourceSoftMask, int sourceSoftMaskOffset)
		{
			byte sA, sR, sG, sB;
			byte dR, dG, dB;
			byte tR, tG, tB;
			byte sSA, sSR, sSG, sSB;

			for (int i = 0; i < pixelCount; i++)
			{
				// Pixels with a zero mask byte are left untouched, exactly as in the array
				// overload.
				if (sourceSoftMask[sourceSoftMaskOffset + i] != 0) // soft mask (opacity)
				{
					sSA = (byte)((source >> 24) & 255);
					sSR = (byte)((source >> 16) & 255);
					sSG = (byte)((source >> 8) & 255);
					sSB = (byte)(source & 255);

					if (sourceSoftMask[sourceSoftMaskOffset + i] < 255)
					{
						sSA = (byte)((sSA * sourceSoftMask[sourceSoftMaskOffset + i] + 255) >> 8);

						sSR = (byte)((sSR * sourceSoftMask[sourceSoftMaskOffset + i] + 255) >> 8);
						sSG = (byte)((sSG * sourceSoftMask[sourceSoftMaskOffset + i] + 255) >> 8);
						sSB = (byte)((sSB * sourceSoftMask[sourceSoftMaskOffset + i] + 255) >> 8);
					}

					if (sSA != 0) // pixel is not transparent
					{
						// Premultiplied source colour, computed per pixel because the mask-scaled
						// alpha can differ from pixel to pixel.
						tR = (byte)((sSR * sSA + 255) >> 8);
						tG = (byte)((sSG * sSA + 255) >> 8);
						tB = (byte)((sSB * sSA + 255) >> 8);

						sA = (byte)((destination[destinationOffset + i] >> 24) & 255);
						sR = (byte)((destination[destinationOffset + i] >> 16) & 255);
						sG = (byte)((destination[destinationOffset + i] >> 8) & 255);
						sB = (byte)((destination[destinationOffset + i]) & 255);

						dR = (byte)((sR * sA + 255) >> 8);
						dG = (byte)((sG * sA + 255) >> 8);
						dB = (byte)((sB * sA + 255) >> 8);

						sR = (byte)(tR + dR - ((tR * dR + 255) >> 8));
						sG = (byte)(tG + dG - ((tG * dG + 255) >> 8));
						sB = (byte)(tB + dB - ((tB * dB + 255) >> 8));
						sA = (byte)(sSA + sA - ((sSA * sA + 255) >> 8));

						destination[destinationOffset + i] = (sA << 24) + (sR << 16) + (sG << 8) + sB;
					}
				}
			}
		}

		/// <summary>
		/// Byte-array form: each pixel is four consecutive bytes in R, G, B, A order at offset + 4
		/// * i in both source and destination, while the mask still advances one byte per pixel.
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
					// The byte order differs from the packed int: here alpha is the fourth byte of
					// the pixel, not the first.
					sSR = source[sourceOffset + 4 * i];
					sSG = source[sourceOffset + 4 * i + 1];
					sSB = source[sourceOffset + 4 * i + 2];
					sSA = source[sourceOffset + 4 * i + 3];

					if (sourceSoftMask[sourceSoftMaskOffset + i] < 255)
					{
						sSA = (byte)((sSA * sourceSoftMask[sourceSoftMaskOffset + i] + 255) >> 8);

						sSR = (byte)((sSR * sourceSoftMask[sourceSoftMaskOffset + i] + 255) >> 8);
						sSG = (byte)((sSG * sourceSoftMask[sourceSoftMaskOffset + i] + 255) >> 8);
						sSB = (byte)((sSB * sourceSoftMask[sourceSoftMaskOffset + i] + 255) >> 8);
					}

					if (sSA != 0) // pixel is not transparent
					{
						tR = (byte)((sSR * sSA + 255) >> 8);
						tG = (byte)((sSG * sSA + 255) >> 8);
						tB = (byte)((sSB * sSA + 255) >> 8);

						// Destination channels are read with the same four-byte stride and
						// premultiplied by their own alpha below.
						sR = destination[destinationOffset + 4 * i];
						sG = destination[destinationOffset + 4 * i + 1];
						sB = destination[destinationOffset + 4 * i + 2];
						sA = destination[destinationOffset + 4 * i + 3];

						dR = (byte)((sR * sA + 255) >> 8);
						dG = (byte)((sG * sA + 255) >> 8);
						dB = (byte)((sB * sA + 255) >> 8);

						sR = (byte)(tR + dR - ((tR * dR + 255) >> 8));
						sG = (byte)(tG + dG - ((tG * dG + 255) >> 8));
						sB = (byte)(tB + dB - ((tB * dB + 255) >> 8));
						sA = (byte)(sSA + sA - ((sSA * sA + 255) >> 8));

						// Writes back in the same R, G, B, A order, so a pixel skipped by either
						// test keeps all four of its original bytes.
						destination[destinationOffset + 4 * i] = sR;
						destination[destinationOffset + 4 * i + 1] = sG;
						destination[destinationOffset + 4 * i + 2] = sB;
						destination[destinationOffset + 4 * i + 3] = sA;
					}
				}
			}
		}

		/// <summary>
		/// Packs one ARGB colour over a four-byte R, G, B, A destination. The int is split with the
		/// same shifts as the int-array overloads, and the bytes are written in array order.
		/// </summary>
		internal override void AllocateTextFile(byte[] destination, int destinationOffset, int pixelCount, int source, byte[] sourceSoftMask, int sourceSoftMaskOffset)
		{
			byte sA, sR, sG, sB;
			byte dR, dG, dB;
			byte tR, tG, tB;
			byte sSA, sSR, sSG, sSB;

			for (int i = 0; i < pixelCount; i++)
			{
				if (sourceSoftMask[sourceSoftMaskOffset + i] != 0) // soft mask (opacity)
				{
					sSA = (byte)((source >> 24) & 255);
					sSR = (byte)((source >> 16) & 255);
					sSG = (byte)((source >> 8) & 255);
					sSB = (byte)(source & 255);

					if (sourceSoftMask[sourceSoftMaskOffset + i] < 255)
					{
						sSA = (byte)((sSA * sourceSoftMask[sourceSoftMaskOffset + i] + 255) >> 8);

						sSR = (byte)((sSR * sourceSoftMask[sourceSoftMaskOffset + i] + 255) >> 8);
						sSG = (byte)((sSG * sourceSoftMask[sourceSoftMaskOffset + i] + 255) >> 8);
						sSB = (byte)((sSB * sourceSoftMask[sourceSoftMaskOffset + i] + 255) >> 8);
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

						dR = (byte)((sR * sA + 255) >> 8);
						dG = (byte)((sG * sA + 255) >> 8);
						dB = (byte)((sB * sA + 255) >> 8);

						sR = (byte)(tR + dR - ((tR * dR + 255) >> 8));
						sG = (byte)(tG + dG - ((tG * dG + 255) >> 8));
						sB = (byte)(tB + dB - ((tB * dB + 255) >> 8));
						sA = (byte)(sSA + sA - ((sSA * sA + 255) >> 8));

						destination[destinationOffset + 4 * i] = sR;
						destination[destinationOffset + 4 * i + 1] = sG;
						destination[destinationOffset + 4 * i + 2] = sB;
						destination[destinationOffset + 4 * i + 3] = sA;
					}
				}
			}
		}

		/// <summary>
		/// Three-byte destination with no alpha: pixel i lives at destinationOffset + 3 * i as R,
		/// G, B, while the source keeps four bytes R, G, B, A per pixel. All four source bytes,
		/// alpha included, are scaled by the mask.
		/// </summary>
		internal override void CopyEmulator(byte[] destination, int destinationOffset, int pixelCount, byte[] source, int sourceOffset, byte[] sourceSoftMask, int sourceSoftMaskOffset)
		{
			// f is a constant 255 used as the destination's alpha, since this layout stores none.
			byte f = 255;
			byte sSA, sSR, sSG, sSB;
			byte tR, tG, tB;
			byte dR, dG, dB;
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
						sSR = (byte)((sSR * sourceSoftMask[sourceSoftMaskOffset + i] + 255) >> 8);
						sSG = (byte)((sSG * sourceSoftMask[sourceSoftMaskOffset + i] + 255) >> 8);
						sSB = (byte)((sSB * sourceSoftMask[sourceSoftMaskOffset + i] + 255) >> 8);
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

						// Multiplying by f = 255 with the +255 rounding returns the byte
						// unchanged: (r * 255 + 255) >> 8 equals r for every r from 0 to 255. For
						// example, 100 gives 25755 >> 8 = 100.
						dR = (byte)((r * f + 255) >> 8);
						dG = (byte)((g * f + 255) >> 8);
						dB = (byte)((b * f + 255) >> 8);

						// http://www.pdfa.org/norm-refs/Blend.pdf
						// CoS = CoDst + CoSrc - CoDst x CoSrc

						r = (byte)(tR + dR - ((tR * dR + 255) >> 8));
						g = (byte)(tG + dG - ((tG * dG + 255) >> 8));
						b = (byte)(tB + dB - ((tB * dB + 255) >> 8));

						// Only colour is written, since the destination has no alpha byte to
						// update.
						destination[destinationOffset + 3 * i] = r;
						destination[destinationOffset + 3 * i + 1] = g;
						destination[destinationOffset + 3 * i + 2] = b;
					}
				}
			}
		}

		/// <summary>
		/// Packed ARGB colour over a three-byte destination. The colour is unpacked inside the loop
		/// with 0xFF masks and then scaled by each pixel's mask byte.
		/// </summary>
		internal override void CopyEmulator(byte[] destination, int destinationOffset, int pixelCount, int source, byte[] sourceSoftMask, int sourceSoftMaskOffset)
		{
			byte f = 255;
			byte sSA, sSR, sSG, sSB;
			byte tR, tG, tB;
			byte dR, dG, dB;
			byte r, g, b;

			for (int i = 0; i < pixelCount; i++)
			{
				if (sourceSoftMask[sourceSoftMaskOffset + i] != 0) // soft mask present
				{
					sSA = (byte)(0xFF & (source >> 24));
					sSR = (byte)(0xFF & (source >> 16));
					sSG = (byte)(0xFF & (source >> 8));
					sSB = (byte)(0xFF & source);

					if (sourceSoftMask[sourceSoftMaskOffset + i] < 255)
					{
						sSR = (byte)((sSR * sourceSoftMask[sourceSoftMaskOffset + i] + 255) >> 8);
						sSG = (byte)((sSG * sourceSoftMask[sourceSoftMaskOffset + i] + 255) >> 8);
						sSB = (byte)((sSB * sourceSoftMask[sourceSoftMaskOffset + i] + 255) >> 8);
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

						dR = (byte)((r * f + 255) >> 8);
						dG = (byte)((g * f + 255) >> 8);
						dB = (byte)((b * f + 255) >> 8);

						// http://www.pdfa.org/norm-refs/Blend.pdf
						// CoS = CoDst + CoSrc - CoDst x CoSrc

						r = (byte)(tR + dR - ((tR * dR + 255) >> 8));
						g = (byte)(tG + dG - ((tG * dG + 255) >> 8));
						b = (byte)(tB + dB - ((tB * dB + 255) >> 8));

						destination[destinationOffset + 3 * i] = r;
						destination[destinationOffset + 3 * i + 1] = g;
						destination[destinationOffset + 3 * i + 2] = b;
					}
				}
			}
		}

		/// <summary>
		/// One-channel blend: source pixels are two bytes, value then alpha, at sourceOffset + 2 *
		/// i, and destination pixels are one byte at destinationOffset + i. Both source bytes are
		/// scaled by the mask, then the value is premultiplied and screened onto the destination
		/// byte.
		/// </summary>
		internal override void RebuildEmulator(byte[] destination, int destinationOffset, int pixelCount, byte[] source, int sourceOffset, byte[] sourceSoftMask, int sourceSoftMaskOffset)
		{
			byte f = 255;
			byte sA, sX, tX;
			byte r;
			byte x;

			for (int i = 0; i < pixelCount; i++)
			{
				if (sourceSoftMask[sourceSoftMaskOffset + i] != 0) // soft mask present
				{
					sX = source[sourceOffset + 2 * i];
					sA = source[sourceOffset + 2 * i + 1];

					if (sourceSoftMask[sourceSoftMaskOffset + i] < 255)
					{
						sX = (byte)((sX * sourceSoftMask[sourceSoftMaskOffset + i] + 255) >> 8);
						sA = (byte)((sA * sourceSoftMask[sourceSoftMaskOffset + i] + 255) >> 8);
					}

					if (sA != 0) // not fully transparent, perform blending
					{
						// Premultiplied source value; for example, a value of 255 at alpha 128
						// gives 128.
						tX = (byte)((sX * sA + 255) >> 8);
						r = destination[destinationOffset + i];
						// Same identity multiply as in CopyEmulator, so x equals the destination
						// byte.
						x = (byte)((r * f + 255) >> 8);

						// Screening a premultiplied value of 0 leaves the destination as it was,
						// and a premultiplied 255 turns it to 255.
						r = (byte)(tX + x - ((tX * x + 255) >> 8));

						destination[destinationOffset + i] = r;
					}
				}
			}
		}

		/// <summary>
		/// Packed form of the one-channel source: alpha comes from bits 8-15 and the value from
		/// bits 0-7, and higher bits are ignored.
		/// </summary>
		internal override void RebuildEmulator(byte[] destination, int destinationOffset, int pixelCount, int source, byte[] sourceSoftMask, int sourceSoftMaskOffset)
		{
			byte f = 255;
			byte sA, sX, tX;
			byte r;
			byte x;

			for (int i = 0; i < pixelCount; i++)
			{
				if (sourceSoftMask[sourceSoftMaskOffset + i] != 0) // soft mask present
				{
					// Unpacked on every iteration before the mask rescales it, so the original
					// packed values are never overwritten.
					sA = (byte)((source >> 8) & 255);
					sX = (byte)(source & 255);

					if (sourceSoftMask[sourceSoftMaskOffset + i] < 255)
					{
						sX = (byte)((sX * sourceSoftMask[sourceSoftMaskOffset + i] + 255) >> 8);
						sA = (byte)((sA * sourceSoftMask[sourceSoftMaskOffset + i] + 255) >> 8);
					}

					if (sA != 0) // not fully transparent, perform blending
					{
						tX = (byte)((sX * sA + 255) >> 8);
						r = destination[destinationOffset + i];
						x = (byte)((r * f + 255) >> 8);

						r = (byte)(tX + x - ((tX * x + 255) >> 8));

						destination[destinationOffset + i] = r;
					}
				}
			}
		}
	}
}
