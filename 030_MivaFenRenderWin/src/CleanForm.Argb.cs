/*
 * Composites source pixels onto destination buffers in place with a lighten blend: each colour
 * channel keeps the larger of the two premultiplied contributions, plus the parts of each layer
 * the other does not cover. Every override walks addressDisposed pixels and reads one coverage
 * byte per pixel from a mask. It skips the pixel when that byte is 0 and otherwise scales the
 * source alpha by it. The overloads differ only in pixel layout (packed ARGB ints, four-byte
 * R,G,B,A, opaque three-byte R,G,B, opaque one-byte gray, or two-byte gray plus alpha) and in the
 * source, which is either a second buffer or one packed colour used for every pixel.
 */
using System;
using System.Security;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// Overrides ConnectionToken's blend entry points and declares no fields, so calls share no
	/// state through the instance.
	/// </summary>
	internal class AspectScope : ConnectionToken
	{
		public AspectScope()
		{ }

		/// <summary>
		/// Blends captionToken[filterPosition + i] onto firstName[querySet + i] for i from 0 to
		/// addressDisposed - 1, with coverage from managerPosition[nextSession + i]. Both pixel
		/// arrays hold ints with alpha in bits 24–31, red in 16–23, green in 8–15 and blue in 0–7.
		/// Each array must have addressDisposed entries past its offset, or indexing throws.
		/// </summary>
		internal override void CleanForm(int[] firstName, int querySet, int addressDisposed, int[] captionToken, int filterPosition, byte[] managerPosition, int nextSession)
		{
			byte alpha, red, green, blue;
			byte srcA, srcR, srcG, srcB;
			byte preSrcR, preSrcG, preSrcB;

			for (int i = 0; i < addressDisposed; ++i)
			{
				// Zero coverage leaves the destination pixel untouched, and full coverage (255)
				// skips the scaling step so the source alpha is used as read.
				if (managerPosition[nextSession + i] != 0)
				{
					srcA = (byte)((captionToken[filterPosition + i] >> 24) & 0xff);
					srcR = (byte)((captionToken[filterPosition + i] >> 16) & 0xff);
					srcG = (byte)((captionToken[filterPosition + i] >> 8) & 0xff);
					srcB = (byte)((captionToken[filterPosition + i]) & 0xff);

					if (managerPosition[nextSession + i] < 255)
					{
						// (x * y + 255) >> 8 is the byte product used throughout: it approximates
						// x * y / 255 while mapping 0 to 0 and 255 * 255 to 255. For srcA 200 and
						// coverage 128 it gives (25600 + 255) >> 8 = 100.
						srcA = (byte)((srcA * managerPosition[nextSession + i] + 255) >> 8);
					}

					if (srcA != 0)
					{
						// Source channels are premultiplied by the coverage-scaled alpha so the
						// blend works on premultiplied values.
						preSrcR = (byte)((srcR * srcA + 255) >> 8);
						preSrcG = (byte)((srcG * srcA + 255) >> 8);
						preSrcB = (byte)((srcB * srcA + 255) >> 8);

						// The destination colour is treated as straight (not premultiplied) and is
						// premultiplied by its own alpha below in the same byte form.
						alpha = (byte)((firstName[querySet + i] >> 24) & 0xff);
						red = (byte)((firstName[querySet + i] >> 16) & 0xff);
						green = (byte)((firstName[querySet + i] >> 8) & 0xff);
						blue = (byte)((firstName[querySet + i]) & 0xff);

						byte preRed = (byte)((red * alpha + 255) >> 8);
						byte preGreen = (byte)((green * alpha + 255) >> 8);
						byte preBlue = (byte)((blue * alpha + 255) >> 8);

						// With both layers opaque, both inverse alphas are 0 and only the max term
						// is left. For example, premultiplied reds 200 and 100 give (max(200 *
						// 255, 100 * 255) + 255) >> 8 = 200, so the lighter value wins.
						byte invAlpha = (byte)(255 - alpha);
						byte invSrcA = (byte)(255 - srcA);

						// Separable lighten in premultiplied form: max(Sc * Da, Dc * Sa) + Sc * (1
						// - Da) + Dc * (1 - Sa), all scaled by 255 and brought back to a byte by
						// the shift. The result is divided by the new alpha before it is written
						// back.
						red = (byte)((Math.Max(preSrcR * alpha, preRed * srcA) + preSrcR * invAlpha + preRed * invSrcA + 255) >> 8);
						green = (byte)((Math.Max(preSrcG * alpha, preGreen * srcA) + preSrcG * invAlpha + preGreen * invSrcA + 255) >> 8);
						blue = (byte)((Math.Max(preSrcB * alpha, preBlue * srcA) + preSrcB * invAlpha + preBlue * invSrcA + 255) >> 8);

						// This is the source-over alpha, srcA + alpha - srcA * alpha / 255 in byte
						// form. Because (srcA * alpha + 255) >> 8 never exceeds alpha, the result
						// is at least srcA, which the check above keeps at 1 or more, so the
						// divisions below never divide by zero.
						alpha = (byte)(srcA + alpha - ((srcA * alpha + 255) >> 8));
						// Un-premultiplies by the new alpha, and Math.Min clamps values that
						// rounding pushes past 255 before the byte cast.
						red = (byte)Math.Min(255, red * 255 / alpha);
						green = (byte)Math.Min(255, green * 255 / alpha);
						blue = (byte)Math.Min(255, blue * 255 / alpha);
						// Repacks the pixel as alpha, red, green, blue. An alpha of 128 or more
						// sets the int's sign bit, which leaves the bit pattern unchanged.
						firstName[querySet + i] = (alpha << 24) + (red << 16) + (green << 8) + blue;
					}
				}
			}
		}

		/// <summary>
		/// Same blend, but the single packed ARGB colour in captionToken is the source for every
		/// pixel, with coverage from filterPosition[managerPosition + i].
		/// </summary>
		internal override void CleanForm(int[] firstName, int querySet, int addressDisposed, int captionToken, byte[] filterPosition, int managerPosition)
		{
			byte alpha, red, green, blue;
			byte srcA, srcR, srcG, srcB;
			byte preSrcR, preSrcG, preSrcB;
			// The colour channels are the same for every pixel, so they are decoded once before
			// the loop.
			srcR = (byte)((captionToken >> 16) & 0xff);
			srcG = (byte)((captionToken >> 8) & 0xff);
			srcB = (byte)((captionToken) & 0xff);

			for (int i = 0; i < addressDisposed; ++i)
			{
				if (filterPosition[managerPosition + i] != 0)
				{
					// Alpha is re-read from the colour on each pixel because the coverage scaling
					// below overwrites srcA.
					srcA = (byte)((captionToken >> 24) & 0xff);

					if (filterPosition[managerPosition + i] < 255)
					{
						srcA = (byte)((srcA * filterPosition[managerPosition + i] + 255) >> 8);
					}

					if (srcA != 0)
					{
						preSrcR = (byte)((srcR * srcA + 255) >> 8);
						preSrcG = (byte)((srcG * srcA + 255) >> 8);
						preSrcB = (byte)((srcB * srcA + 255) >> 8);

						alpha = (byte)((firstName[querySet + i] >> 24) & 0xff);
						red = (byte)((firstName[querySet + i] >> 16) & 0xff);
						green = (byte)((firstName[querySet + i] >> 8) & 0xff);
						blue = (byte)((firstName[querySet + i]) & 0xff);

						byte preRed = (byte)((red * alpha + 255) >> 8);
						byte preGreen = (byte)((green * alpha + 255) >> 8);
						byte preBlue = (byte)((blue * alpha + 255) >> 8);

						byte invAlpha = (byte)(255 - alpha);
						byte invSrcA = (byte)(255 - srcA);

						red = (byte)((Math.Max(preSrcR * alpha, preRed * srcA) + preSrcR * invAlpha + preRed * invSrcA + 255) >> 8);
						green = (byte)((Math.Max(preSrcG * alpha, preGreen * srcA) + preSrcG * invAlpha + preGreen * invSrcA + 255) >> 8);
						blue = (byte)((Math.Max(preSrcB * alpha, preBlue * srcA) + preSrcB * invAlpha + preBlue * invSrcA + 255) >> 8);

						alpha = (byte)(srcA + alpha - ((srcA * alpha + 255) >> 8));
						red = (byte)Math.Min(255, red * 255 / alpha);
						green = (byte)Math.Min(255, green * 255 / alpha);
						blue = (byte)Math.Min(255, blue * 255 / alpha);
						firstName[querySet + i] = (alpha << 24) + (red << 16) + (green << 8) + blue;
					}
				}
			}
		}

		/// <summary>
		/// Byte-buffer form with four bytes per pixel in R, G, B, A order. Pixel i starts at
		/// querySet + i * 4 in firstName and at filterPosition + i * 4 in captionToken, with
		/// offsets counted in bytes, while the mask still has one byte per pixel at nextSession +
		/// i.
		/// </summary>
		internal override void CleanForm(byte[] firstName, int querySet, int addressDisposed, byte[] captionToken, int filterPosition, byte[] managerPosition, int nextSession)
		{
			byte alpha, red, green, blue;
			byte srcA, srcR, srcG, srcB;
			byte preSrcR, preSrcG, preSrcB;

			for (int i = 0; i < addressDisposed; ++i)
			{
				if (managerPosition[nextSession + i] != 0)
				{
					srcR = captionToken[filterPosition + i * 4];
					srcG = captionToken[filterPosition + i * 4 + 1];
					srcB = captionToken[filterPosition + i * 4 + 2];
					srcA = captionToken[filterPosition + i * 4 + 3];

					if (managerPosition[nextSession + i] < 255)
					{
						srcA = (byte)((srcA * managerPosition[nextSession + i] + 255) >> 8);
					}

					if (srcA != 0)
					{
						preSrcR = (byte)((srcR * srcA + 255) >> 8);
						preSrcG = (byte)((srcG * srcA + 255) >> 8);
						preSrcB = (byte)((srcB * srcA + 255) >> 8);

						red = firstName[querySet + i * 4];
						green = firstName[querySet + i * 4 + 1];
						blue = firstName[querySet + i * 4 + 2];
						alpha = firstName[querySet + i * 4 + 3];

						byte preRed = (byte)((red * alpha + 255) >> 8);
						byte preGreen = (byte)((green * alpha + 255) >> 8);
						byte preBlue = (byte)((blue * alpha + 255) >> 8);

						byte invAlpha = (byte)(255 - alpha);
						byte invSrcA = (byte)(255 - srcA);

						red = (byte)((Math.Max(preSrcR * alpha, preRed * srcA) + preSrcR * invAlpha + preRed * invSrcA + 255) >> 8);
						green = (byte)((Math.Max(preSrcG * alpha, preGreen * srcA) + preSrcG * invAlpha + preGreen * invSrcA + 255) >> 8);
						blue = (byte)((Math.Max(preSrcB * alpha, preBlue * srcA) + preSrcB * invAlpha + preBlue * invSrcA + 255) >> 8);

						alpha = (byte)(srcA + alpha - ((srcA * alpha + 255) >> 8));
						red = (byte)Math.Min(255, red * 255 / alpha);
						green = (byte)Math.Min(255, green * 255 / alpha);
						blue = (byte)Math.Min(255, blue * 255 / alpha);
						// Channels are written back in the same R, G, B, A order they were read.
						firstName[querySet + i * 4] = red;
						firstName[querySet + i * 4 + 1] = green;
						firstName[querySet + i * 4 + 2] = blue;
						firstName[querySet + i * 4 + 3] = alpha;
					}
				}
			}
		}

		/// <summary>
		/// Four-byte R, G, B, A destination with one packed ARGB colour as the source (alpha in the
		/// top byte) and a mask byte per pixel at filterPosition[managerPosition + i].
		/// </summary>
		internal override void CleanForm(byte[] firstName, int querySet, int addressDisposed, int captionToken, byte[] filterPosition, int managerPosition)
		{
			byte alpha, red, green, blue;
			byte srcA, srcR, srcG, srcB;
			byte preSrcR, preSrcG, preSrcB;
			srcR = (byte)((captionToken >> 16) & 0xff);
			srcG = (byte)((captionToken >> 8) & 0xff);
			srcB = (byte)((captionToken) & 0xff);

			for (int i = 0; i < addressDisposed; ++i)
			{
				if (filterPosition[managerPosition + i] != 0)
				{
					srcA = (byte)((captionToken >> 24) & 0xff);

					if (filterPosition[managerPosition + i] < 255)
					{
						srcA = (byte)((srcA * filterPosition[managerPosition + i] + 255) >> 8);
					}

					if (srcA != 0)
					{
						preSrcR = (byte)((srcR * srcA + 255) >> 8);
						preSrcG = (byte)((srcG * srcA + 255) >> 8);
						preSrcB = (byte)((srcB * srcA + 255) >> 8);

						red = firstName[querySet + i * 4];
						green = firstName[querySet + i * 4 + 1];
						blue = firstName[querySet + i * 4 + 2];
						alpha = firstName[querySet + i * 4 + 3];

						byte preRed = (byte)((red * alpha + 255) >> 8);
						byte preGreen = (byte)((green * alpha + 255) >> 8);
						byte preBlue = (byte)((blue * alpha + 255) >> 8);

						byte invAlpha = (byte)(255 - alpha);
						byte invSrcA = (byte)(255 - srcA);

						red = (byte)((Math.Max(preSrcR * alpha, preRed * srcA) + preSrcR * invAlpha + preRed * invSrcA + 255) >> 8);
						green = (byte)((Math.Max(preSrcG * alpha, preGreen * srcA) + preSrcG * invAlpha + preGreen * invSrcA + 255) >> 8);
						blue = (byte)((Math.Max(preSrcB * alpha, preBlue * srcA) + preSrcB * invAlpha + preBlue * invSrcA + 255) >> 8);

						alpha = (byte)(srcA + alpha - ((srcA * alpha + 255) >> 8));
						red = (byte)Math.Min(255, red * 255 / alpha);
						green = (byte)Math.Min(255, green * 255 / alpha);
						blue = (byte)Math.Min(255, blue * 255 / alpha);
						firstName[querySet + i * 4] = red;
						firstName[querySet + i * 4 + 1] = green;
						firstName[querySet + i * 4 + 2] = blue;
						firstName[querySet + i * 4 + 3] = alpha;
					}
				}
			}
		}

		/// <summary>
		/// Three-byte R, G, B destination with no alpha byte, treated as opaque by fixing alpha at
		/// 255. The source is still read as four bytes per pixel while the destination advances by
		/// three.
		/// </summary>
		internal override void DetachPackage(byte[] firstName, int querySet, int addressDisposed, byte[] captionToken, int filterPosition, byte[] managerPosition, int nextSession)
		{
			const int alpha = 255;
			byte red, green, blue;
			byte srcA, srcR, srcG, srcB;
			byte preSrcR, preSrcG, preSrcB;

			for (int i = 0; i < addressDisposed; ++i)
			{
				if (managerPosition[nextSession + i] != 0)
				{
					srcR = captionToken[filterPosition + i * 4];
					srcG = captionToken[filterPosition + i * 4 + 1];
					srcB = captionToken[filterPosition + i * 4 + 2];
					srcA = captionToken[filterPosition + i * 4 + 3];

					if (managerPosition[nextSession + i] < 255)
					{
						srcA = (byte)((srcA * managerPosition[nextSession + i] + 255) >> 8);
					}

					if (srcA != 0)
					{
						preSrcR = (byte)((srcR * srcA + 255) >> 8);
						preSrcG = (byte)((srcG * srcA + 255) >> 8);
						preSrcB = (byte)((srcB * srcA + 255) >> 8);

						red = firstName[querySet + i * 3];
						green = firstName[querySet + i * 3 + 1];
						blue = firstName[querySet + i * 3 + 2];

						// With alpha 255, (c * 255 + 255) >> 8 returns c for every byte c, so
						// these premultiplied values equal the stored ones.
						byte preRed = (byte)((red * alpha + 255) >> 8);
						byte preGreen = (byte)((green * alpha + 255) >> 8);
						byte preBlue = (byte)((blue * alpha + 255) >> 8);

						// invAlpha is 0 here, so the source term scaled by it drops out, and the
						// results are stored directly without the division by alpha used in the
						// four-channel forms.
						byte invAlpha = (byte)(255 - alpha);
						byte invSrcA = (byte)(255 - srcA);

						red = (byte)((Math.Max(preSrcR * alpha, preRed * srcA) + preSrcR * invAlpha + preRed * invSrcA + 255) >> 8);
						green = (byte)((Math.Max(preSrcG * alpha, preGreen * srcA) + preSrcG * invAlpha + preGreen * invSrcA + 255) >> 8);
						blue = (byte)((Math.Max(preSrcB * alpha, preBlue * srcA) + preSrcB * invAlpha + preBlue * invSrcA + 255) >> 8);

						firstName[querySet + i * 3] = red;
						firstName[querySet + i * 3 + 1] = green;
						firstName[querySet + i * 3 + 2] = blue;
					}
				}
			}
		}

		/// <summary>
		/// Opaque three-byte destination with a packed ARGB source colour: the colour is decoded
		/// once and the alpha is re-read per pixel before coverage scaling.
		/// </summary>
		internal override void DetachPackage(byte[] firstName, int querySet, int addressDisposed, int captionToken, byte[] filterPosition, int managerPosition)
		{
			const int alpha = 255;
			byte red, green, blue;
			byte srcA, srcR, srcG, srcB;
			byte preSrcR, preSrcG, preSrcB;
			srcR = (byte)((captionToken >> 16) & 0xff);
			srcG = (byte)((captionToken >> 8) & 0xff);
			srcB = (byte)((captionToken) & 0xff);

			for (int i = 0; i < addressDisposed; ++i)
			{
				if (filterPosition[managerPosition + i] != 0)
				{
					srcA = (byte)((captionToken >> 24) & 0xff);

					if (filterPosition[managerPosition + i] < 255)
					{
						srcA = (byte)((srcA * filterPosition[managerPosition + i] + 255) >> 8);
					}

					if (srcA != 0)
					{
						preSrcR = (byte)((srcR * srcA + 255) >> 8);
						preSrcG = (byte)((srcG * srcA + 255) >> 8);
						preSrcB = (byte)((srcB * srcA + 255) >> 8);

						red = firstName[querySet + i * 3];
						green = firstName[querySet + i * 3 + 1];
						blue = firstName[querySet + i * 3 + 2];

						byte preRed = (byte)((red * alpha + 255) >> 8);
						byte preGreen = (byte)((green * alpha + 255) >> 8);
						byte preBlue = (byte)((blue * alpha + 255) >> 8);

						byte invAlpha = (byte)(255 - alpha);
						byte invSrcA = (byte)(255 - srcA);

						red = (byte)((Math.Max(preSrcR * alpha, preRed * srcA) + preSrcR * invAlpha + preRed * invSrcA + 255) >> 8);
						green = (byte)((Math.Max(preSrcG * alpha, preGreen * srcA) + preSrcG * invAlpha + preGreen * invSrcA + 255) >> 8);
						blue = (byte)((Math.Max(preSrcB * alpha, preBlue * srcA) + preSrcB * invAlpha + preBlue * invSrcA + 255) >> 8);

						firstName[querySet + i * 3] = red;
						firstName[querySet + i * 3 + 1] = green;
						firstName[querySet + i * 3 + 2] = blue;
					}
				}
			}
		}

		/// <summary>
		/// Single-byte gray destination treated as opaque. Source pixels are two bytes, gray then
		/// alpha, at filterPosition + i * 2, and only the destination gray byte is rewritten.
		/// </summary>
		internal override void RebuildWindow(byte[] firstName, int querySet, int addressDisposed, byte[] captionToken, int filterPosition, byte[] managerPosition, int nextSession)
		{
			const byte alpha = 255;
			byte iAlpha, srcA, srcI, preSrcI;
			for (int i = 0; i < addressDisposed; ++i)
			{
				if (managerPosition[nextSession + i] != 0)
				{
					srcI = captionToken[filterPosition + i * 2];
					srcA = captionToken[filterPosition + i * 2 + 1];

					if (managerPosition[nextSession + i] < 255)
					{
						srcA = (byte)((srcA * managerPosition[nextSession + i] + 255) >> 8);
					}

					if (srcA != 0)
					{
						// Without inner parentheses this still parses as (srcI * srcA + 255) >> 8,
						// because + binds tighter than >> in C#.
						preSrcI = (byte)(srcI * srcA + 255 >> 8);
						iAlpha = firstName[querySet + i];

						byte preIAlpha = (byte)((iAlpha * alpha + 255) >> 8);
						byte invAlpha = (byte)(255 - alpha);
						byte invSrcA = (byte)(255 - srcA);

						// With the destination opaque this is (max(preSrcI * 255, gray * srcA) +
						// gray * (255 - srcA) + 255) >> 8. For example, source gray 100 at alpha
						// 128 (preSrcI 50) over gray 100 gives (12800 + 12700 + 255) >> 8 = 100.
						iAlpha = (byte)((Math.Max(preSrcI * alpha, preIAlpha * srcA) + preSrcI * invAlpha + preIAlpha * invSrcA + 255) >> 8);

						firstName[querySet + i] = iAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Opaque gray destination with a packed source that holds gray in bits 0–7 and alpha in
		/// bits 8–15.
		/// </summary>
		internal override void RebuildWindow(byte[] firstName, int querySet, int addressDisposed, int captionToken, byte[] filterPosition, int managerPosition)
		{
			const byte alpha = 255;
			byte iAlpha, srcA, srcI, preSrcI;
			srcI = (byte)((captionToken) & 0xff);

			for (int i = 0; i < addressDisposed; ++i)
			{
				if (filterPosition[managerPosition + i] != 0)
				{
					srcA = (byte)((captionToken >> 8) & 0xff);

					if (filterPosition[managerPosition + i] < 255)
					{
						srcA = (byte)((srcA * filterPosition[managerPosition + i] + 255) >> 8);
					}

					if (srcA != 0)
					{
						preSrcI = (byte)(srcI * srcA + 255 >> 8);
						iAlpha = firstName[querySet + i];

						byte preIAlpha = (byte)((iAlpha * alpha + 255) >> 8);
						byte invAlpha = (byte)(255 - alpha);
						byte invSrcA = (byte)(255 - srcA);

						iAlpha = (byte)((Math.Max(preSrcI * alpha, preIAlpha * srcA) + preSrcI * invAlpha + preIAlpha * invSrcA + 255) >> 8);
						firstName[querySet + i] = iAlpha;
					}
				}
			}
		}

		/// <summary>
		/// Two-byte gray-plus-alpha destination at querySet + i * 2, blended with a two-byte
		/// gray-plus-alpha source. Unlike the opaque gray form, it computes the new alpha and
		/// un-premultiplies the gray before writing both bytes.
		/// </summary>
		internal override void SaveDialog(byte[] firstName, int querySet, int addressDisposed, byte[] captionToken, int filterPosition, byte[] managerPosition, int nextSession)
		{
			byte alpha, iAlpha, srcA, srcI, preSrcI;
			for (int i = 0; i < addressDisposed; ++i)
			{
				if (managerPosition[nextSession + i] != 0)
				{
					srcI = captionToken[filterPosition + i * 2];
					srcA = captionToken[filterPosition + i * 2 + 1];

					if (managerPosition[nextSession + i] < 255)
					{
						srcA = (byte)((srcA * managerPosition[nextSession + i] + 255) >> 8);
					}

					if (srcA != 0)
					{
						preSrcI = (byte)(srcI * srcA + 255 >> 8);
						iAlpha = firstName[querySet + i * 2];
						alpha = firstName[querySet + i * 2 + 1];
						byte preIAlpha = (byte)((iAlpha * alpha + 255) >> 8);

						byte invAlpha = (byte)(255 - alpha);
						byte invSrcA = (byte)(255 - srcA);

						iAlpha = (byte)((Math.Max(preSrcI * alpha, preIAlpha * srcA) + preSrcI * invAlpha + preIAlpha * invSrcA + 255) >> 8);
						alpha = (byte)(srcA + alpha - ((srcA * alpha + 255) >> 8));
						// Same clamp as in the colour forms, and alpha is at least srcA here, so
						// the divisor is non-zero.
						iAlpha = (byte)Math.Min(255, iAlpha * 255 / alpha);

						firstName[querySet + i * 2] = iAlpha;
						firstName[querySet + i * 2 + 1] = alpha;
					}
				}
			}
		}

		/// <summary>
		/// Gray-plus-alpha destination with a packed source: gray is decoded once from bits 0–7,
		/// and alpha is re-read from bits 8–15 per pixel before coverage scaling.
		/// </summary>
		internal override void SaveDialog(byte[] firstName, int querySet, int addressDisposed, int captionToken, byte[] filterPosition, int managerPosition)
		{
			byte alpha, iAlpha, srcA, srcI, preSrcI;
			srcI = (byte)((captionToken) & 0xff);
			for (int i = 0; i < addressDisposed; ++i)
			{
				if (filterPosition[managerPosition + i] != 0)
				{
					srcA = (byte)((captionToken >> 8) & 0xff);

					if (filterPosition[managerPosition + i] < 255)
					{
						srcA = (byte)((srcA * filterPosition[managerPosition + i] + 255) >> 8);
					}

					if (srcA != 0)
					{
						preSrcI = (byte)(srcI * srcA + 255 >> 8);
						iAlpha = firstName[querySet + i * 2];
						alpha = firstName[querySet + i * 2 + 1];
						byte preIAlpha = (byte)((iAlpha * alpha + 255) >> 8);

						byte invAlpha = (byte)(255 - alpha);
						byte invSrcA = (byte)(255 - srcA);

						iAlpha = (byte)((Math.Max(preSrcI * alpha, preIAlpha * srcA) + preSrcI * invAlpha + preIAlpha * invSrcA + 255) >> 8);
						alpha = (byte)(srcA + alpha - ((srcA * alpha + 255) >> 8));
						iAlpha = (byte)Math.Min(255, iAlpha * 255 / alpha);

						firstName[querySet + i * 2] = iAlpha;
						firstName[querySet + i * 2 + 1] = alpha;
					}
				}
			}
		}
	}
}
