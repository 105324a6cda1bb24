/*
 * Composites source pixels, or one solid color, onto a destination buffer with a lightening blend:
 * each channel keeps the larger of the two premultiplied contributions, plus what each layer adds
 * where the other is transparent. The overrides cover the same pixel layouts as AddinSite: packed
 * ARGB ints, four-byte RGBA, three-byte RGB destinations, and gray or gray-plus-alpha. For each
 * pixel the mask scales the source alpha, the source color is premultiplied by it, and the
 * destination color is premultiplied by its own alpha, or by a fixed 255 where the destination has
 * no alpha channel. All arithmetic stays in integers, dividing by 255 through the (x + 0xff) >> 8
 * approximation, and results are written back in place.
 */
using MivaFen.Graphics.Image;
using MivaFen.Renderers;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace SeldaZo
{
	internal class AssemblyResolver : PackageStream
	{
		public AssemblyResolver()
		{
		}

		/// <summary>
		/// Both arrays hold packed ARGB pixels, and pixels with a zero mask are skipped before any
		/// arithmetic.
		/// </summary>
		internal override void QuoteAction(int[] destination, int destinationOffset,
			int count, int[] source, int sourceOffset,
			byte[] mask, int maskOffset)
		{
			byte aR, aG, aB;
			byte srcA, srcR, srcG, srcB;
			byte dstA, dstR, dstG, dstB;

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					srcA = (byte)((source[sourceOffset + i] >> 24) & 0xff);
					srcR = (byte)((source[sourceOffset + i] >> 16) & 0xff);
					srcG = (byte)((source[sourceOffset + i] >> 8) & 0xff);
					srcB = (byte)((source[sourceOffset + i]) & 0xff);

					// allow overall alpha to modulate source alpha
					if (mask[maskOffset + i] < 0xff)
					{
						// The < 0xff test only saves work, since with mask 255 the rounded product
						// returns srcA unchanged, e.g. (128 × 255 + 255) >> 8 = 128.
						srcA = (byte)((srcA * mask[maskOffset + i] + 0xff) >> 8);
					}

					// An alpha of zero after masking leaves the destination pixel as it was.
					if (srcA != 0)
					{
						srcR = (byte)((srcR * srcA + 0xff) >> 8);    // premultiply rgb values
						srcG = (byte)((srcG * srcA + 0xff) >> 8);
						srcB = (byte)((srcB * srcA + 0xff) >> 8);

						dstA = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
						dstR = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
						dstG = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
						dstB = (byte)((destination[destinationOffset + i]) & 0xff);

						// The destination channels are premultiplied by their own alpha, so both
						// layers enter the blend in the same form.
						aR = (byte)((dstR * dstA + 0xff) >> 8);
						aG = (byte)((dstG * dstA + 0xff) >> 8);
						aB = (byte)((dstB * dstA + 0xff) >> 8);

						byte dstAComp = (byte)(0xff - dstA);
						byte srcAComp = (byte)(0xff - srcA);

						// Per channel this is max(Sc·Da, Dc·Sa) + Sc·(255 − Da) + Dc·(255 − Sa),
						// divided by about 255. With both layers opaque the side terms vanish and
						// the lighter value wins: source 200 over destination 100 gives
						// (max(51000, 25500) + 255) >> 8 = 200.
						dstR = (byte)((Math.Max(srcR * dstA, aR * srcA) + (srcR * dstAComp) + (aR * srcAComp) + 0xff) >> 8);
						dstG = (byte)((Math.Max(srcG * dstA, aG * srcA) + (srcG * dstAComp) + (aG * srcAComp) + 0xff) >> 8);
						dstB = (byte)((Math.Max(srcB * dstA, aB * srcA) + (srcB * dstAComp) + (aB * srcAComp) + 0xff) >> 8);
						// Output alpha is the union s + d − s·d/255: 128 over 128 gives 128 + 128
						// − ((16384 + 255) >> 8) = 192.
						dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xff) >> 8));

						destination[destinationOffset + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
					}
				}
			}
		}

		/// <summary>
		/// One packed ARGB color for every pixel. cutR, cutG and cutB stay unpremultiplied because
		/// the masked alpha can differ per pixel, so the premultiplied values go into tmpR, tmpG
		/// and tmpB for each pixel instead.
		/// </summary>
		internal override void QuoteAction(int[] destination, int destinationOffset,
			int count, int color, byte[] mask,
			int maskOffset)
		{
			byte aR, aG, aB;
			byte tmpR, tmpG, tmpB;
			byte srcA;
			byte dstA, dstR, dstG, dstB;

			byte cutR = (byte)((color >> 16) & 0xff);
			byte cutG = (byte)((color >> 8) & 0xff);
			byte cutB = (byte)((color) & 0xff);

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					// Alpha is read again from the color for each pixel, because the mask step
					// below overwrites srcA.
					srcA = (byte)((color >> 24) & 0xff);

					// allow overall alpha to modulate source alpha
					if (mask[maskOffset + i] < 0xff)
					{
						srcA = (byte)((srcA * mask[maskOffset + i] + 0xff) >> 8);
					}

					if (srcA != 0)
					{
						tmpR = (byte)((cutR * srcA + 0xff) >> 8);    // premultiply rgb values
						tmpG = (byte)((cutG * srcA + 0xff) >> 8);
						tmpB = (byte)((cutB * srcA + 0xff) >> 8);

						dstA = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
						dstR = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
						dstG = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
						dstB = (byte)((destination[destinationOffset + i]) & 0xff);

						aR = (byte)((dstR * dstA + 0xff) >> 8);
						aG = (byte)((dstG * dstA + 0xff) >> 8);
						aB = (byte)((dstB * dstA + 0xff) >> 8);

						byte dstAComp = (byte)(0xff - dstA);
						byte srcAComp = (byte)(0xff - srcA);

						dstR = (byte)((Math.Max(tmpR * dstA, aR * srcA) + (tmpR * dstAComp) + (aR * srcAComp) + 0xff) >> 8);
						dstG = (byte)((Math.Max(tmpG * dstA, aG * srcA) + (tmpG * dstAComp) + (aG * srcAComp) + 0xff) >> 8);
						dstB = (byte)((Math.Max(tmpB * dstA, aB * srcA) + (tmpB * dstAComp) + (aB * srcAComp) + 0xff) >> 8);
						dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xff) >> 8));

						destination[destinationOffset + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
					}
				}
			}
		}

		/// <summary>
		/// Both arrays hold four bytes per pixel in R, G, B, A order; the steps match the
		/// packed-int overload.
		/// </summary>
		internal override void QuoteAction(byte[] destination, int destinationOffset,
			int count, byte[] source, int sourceOffset,
			byte[] mask, int maskOffset)
		{
			byte aR, aG, aB;
			byte srcA, srcR, srcG, srcB;
			byte dstA, dstR, dstG, dstB;

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					srcR = source[sourceOffset + 4 * i];
					srcG = source[sourceOffset + 4 * i + 1];
					srcB = source[sourceOffset + 4 * i + 2];
					srcA = source[sourceOffset + 4 * i + 3];

					// allow overall alpha to modulate source alpha
					if (mask[maskOffset + i] < 0xff)
					{
						srcA = (byte)((srcA * mask[maskOffset + i] + 0xff) >> 8);
					}

					if (srcA != 0)
					{
						srcR = (byte)((srcR * srcA + 0xff) >> 8);    // premultiply rgb values
						srcG = (byte)((srcG * srcA + 0xff) >> 8);
						srcB = (byte)((srcB * srcA + 0xff) >> 8);

						dstR = destination[destinationOffset + 4 * i];
						dstG = destination[destinationOffset + 4 * i + 1];
						dstB = destination[destinationOffset + 4 * i + 2];
						dstA = destination[destinationOffset + 4 * i + 3];

						aR = (byte)((dstR * dstA + 0xff) >> 8);
						aG = (byte)((dstG * dstA + 0xff) >> 8);
						aB = (byte)((dstB * dstA + 0xff) >> 8);

						byte dstAComp = (byte)(0xff - dstA);
						byte srcAComp = (byte)(0xff - srcA);

						dstR = (byte)((Math.Max(srcR * dstA, aR * srcA) + (srcR * dstAComp) + (aR * srcAComp) + 0xff) >> 8);
						dstG = (byte)((Math.Max(srcG * dstA, aG * srcA) + (srcG * dstAComp) + (aG * srcAComp) + 0xff) >> 8);
						dstB = (byte)((Math.Max(srcB * dstA, aB * srcA) + (srcB * dstAComp) + (aB * srcAComp) + 0xff) >> 8);
						dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xff) >> 8));

						destination[destinationOffset + 4 * i] = dstR;
						destination[destinationOffset + 4 * i + 1] = dstG;
						destination[destinationOffset + 4 * i + 2] = dstB;
						destination[destinationOffset + 4 * i + 3] = dstA;
					}
				}
			}
		}

		/// <summary>
		/// Packed ARGB color onto a four-byte RGBA buffer, with the per-pixel premultiply kept in
		/// tmpR, tmpG and tmpB.
		/// </summary>
		internal override void QuoteAction(byte[] destination, int destinationOffset,
			int count, int color, byte[] mask,
			int maskOffset)
		{
			byte aR, aG, aB;
			byte tmpR, tmpG, tmpB;
			byte srcA;
			byte dstA, dstR, dstG, dstB;

			byte cutR = (byte)((color >> 16) & 0xff);
			byte cutG = (byte)((color >> 8) & 0xff);
			byte cutB = (byte)((color) & 0xff);

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					srcA = (byte)((color >> 24) & 0xff);

					// allow overall alpha to modulate source alpha
					if (mask[maskOffset + i] < 0xff)
					{
						srcA = (byte)((srcA * mask[maskOffset + i] + 0xff) >> 8);
					}

					if (srcA != 0)
					{
						tmpR = (byte)((cutR * srcA + 0xff) >> 8);    // premultiply rgb values
						tmpG = (byte)((cutG * srcA + 0xff) >> 8);
						tmpB = (byte)((cutB * srcA + 0xff) >> 8);

						dstR = destination[destinationOffset + 4 * i];
						dstG = destination[destinationOffset + 4 * i + 1];
						dstB = destination[destinationOffset + 4 * i + 2];
						dstA = destination[destinationOffset + 4 * i + 3];

						aR = (byte)((dstR * dstA + 0xff) >> 8);
						aG = (byte)((dstG * dstA + 0xff) >> 8);
						aB = (byte)((dstB * dstA + 0xff) >> 8);

						byte dstAComp = (byte)(0xff - dstA);
						byte srcAComp = (byte)(0xff - srcA);

						dstR = (byte)((Math.Max(tmpR * dstA, aR * srcA) + (tmpR * dstAComp) + (aR * srcAComp) + 0xff) >> 8);
						dstG = (byte)((Math.Max(tmpG * dstA, aG * srcA) + (tmpG * dstAComp) + (aG * srcAComp) + 0xff) >> 8);
						dstB = (byte)((Math.Max(tmpB * dstA, aB * srcA) + (tmpB * dstAComp) + (aB * srcAComp) + 0xff) >> 8);
						dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xff) >> 8));

						destination[destinationOffset + 4 * i] = dstR;
						destination[destinationOffset + 4 * i + 1] = dstG;
						destination[destinationOffset + 4 * i + 2] = dstB;
						destination[destinationOffset + 4 * i + 3] = dstA;
					}
				}
			}
		}

		/// <summary>
		/// The three-byte RGB destination has no alpha, so aA fixes it at 255: dstAComp is then 0,
		/// aR equals dstR, and no output alpha is computed.
		/// </summary>
		internal override void CopyAddin(byte[] destination, int destinationOffset,
			int count, byte[] source, int sourceOffset,
			byte[] mask, int maskOffset)
		{
			byte aA = 0xff;
			byte aR, aG, aB;
			byte srcA, srcR, srcG, srcB;
			byte dstR, dstG, dstB;

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					srcR = source[sourceOffset + 4 * i];
					srcG = source[sourceOffset + 4 * i + 1];
					srcB = source[sourceOffset + 4 * i + 2];
					srcA = source[sourceOffset + 4 * i + 3];

					// allow overall alpha to modulate source alpha
					if (mask[maskOffset + i] < 0xff)
					{
						srcA = (byte)((srcA * mask[maskOffset + i] + 0xff) >> 8);
					}

					if (srcA != 0)
					{
						srcR = (byte)((srcR * srcA + 0xff) >> 8);    // premultiply rgb values
						srcG = (byte)((srcG * srcA + 0xff) >> 8);
						srcB = (byte)((srcB * srcA + 0xff) >> 8);

						dstR = destination[destinationOffset + 3 * i];
						dstG = destination[destinationOffset + 3 * i + 1];
						dstB = destination[destinationOffset + 3 * i + 2];

						aR = (byte)((dstR * aA + 0xff) >> 8);
						aG = (byte)((dstG * aA + 0xff) >> 8);
						aB = (byte)((dstB * aA + 0xff) >> 8);

						byte dstAComp = (byte)(0xff - aA);
						byte srcAComp = (byte)(0xff - srcA);

						// This reduces to (max(Sc·255, Dc·Sa) + Dc·(255 − Sa) + 0xff) >> 8.
						// Example: destination 200 under an opaque source 100 gives max(25500,
						// 51000) = 51000, so the channel stays 200.
						dstR = (byte)((Math.Max(srcR * aA, aR * srcA) + (srcR * dstAComp) + (aR * srcAComp) + 0xff) >> 8);
						dstG = (byte)((Math.Max(srcG * aA, aG * srcA) + (srcG * dstAComp) + (aG * srcAComp) + 0xff) >> 8);
						dstB = (byte)((Math.Max(srcB * aA, aB * srcA) + (srcB * dstAComp) + (aB * srcAComp) + 0xff) >> 8);

						destination[destinationOffset + 3 * i] = dstR;
						destination[destinationOffset + 3 * i + 1] = dstG;
						destination[destinationOffset + 3 * i + 2] = dstB;
					}
				}
			}
		}

		/// <summary>
		/// Packed ARGB color onto a three-byte RGB destination, treated as opaque in the same way
		/// as the byte-source overload.
		/// </summary>
		internal override void CopyAddin(byte[] destination, int destinationOffset,
			int count, int color, byte[] mask,
			int maskOffset)
		{
			byte aA = 0xff;
			byte aR, aG, aB;
			byte tmpR, tmpG, tmpB;
			byte srcA;
			byte dstR, dstG, dstB;

			byte cutR = (byte)((color >> 16) & 0xff);
			byte cutG = (byte)((color >> 8) & 0xff);
			byte cutB = (byte)((color) & 0xff);

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					srcA = (byte)((color >> 24) & 0xff);

					// allow overall alpha to modulate source alpha
					if (mask[maskOffset + i] < 0xff)
					{
						srcA = (byte)((srcA * mask[maskOffset + i] + 0xff) >> 8);
					}

					if (srcA != 0)
					{
						tmpR = (byte)((cutR * srcA + 0xff) >> 8);    // premultiply rgb values
						tmpG = (byte)((cutG * srcA + 0xff) >> 8);
						tmpB = (byte)((cutB * srcA + 0xff) >> 8);

						dstR = destination[destinationOffset + 3 * i];
						dstG = destination[destinationOffset + 3 * i + 1];
						dstB = destination[destinationOffset + 3 * i + 2];

						aR = (byte)((dstR * aA + 0xff) >> 8);
						aG = (byte)((dstG * aA + 0xff) >> 8);
						aB = (byte)((dstB * aA + 0xff) >> 8);

						byte dstAComp = (byte)(0xff - aA);
						byte srcAComp = (byte)(0xff - srcA);

						dstR = (byte)((Math.Max(tmpR * aA, aR * srcA) + (tmpR * dstAComp) + (aR * srcAComp) + 0xff) >> 8);
						dstG = (byte)((Math.Max(tmpG * aA, aG * srcA) + (tmpG * dstAComp) + (aG * srcAComp) + 0xff) >> 8);
						dstB = (byte)((Math.Max(tmpB * aA, aB * srcA) + (tmpB * dstAComp) + (aB * srcAComp) + 0xff) >> 8);

						destination[destinationOffset + 3 * i] = dstR;
						destination[destinationOffset + 3 * i + 1] = dstG;
						destination[destinationOffset + 3 * i + 2] = dstB;
					}
				}
			}
		}

		/// <summary>
		/// Gray-plus-alpha source, two bytes per pixel, onto a one-byte gray destination that aA =
		/// 255 treats as opaque.
		/// </summary>
		internal override void SearchEditor(byte[] destination, int destinationOffset,
			int count, byte[] source, int sourceOffset,
			byte[] mask, int maskOffset)
		{
			byte aA = 0xff;
			byte srcA, srcGray, tmpGray;
			byte dstGray, aGray;

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					srcGray = source[sourceOffset + 2 * i];
					srcA = source[sourceOffset + 2 * i + 1];

					// allow overall alpha to modulate source alpha
					if (mask[maskOffset + i] < 0xff)
					{
						srcA = (byte)((srcA * mask[maskOffset + i] + 0xff) >> 8);
					}

					if (srcA != 0)
					{
						tmpGray = (byte)((srcGray * srcA + 0xff) >> 8);

						dstGray = destination[destinationOffset + i];
						aGray = (byte)((dstGray * aA + 0xff) >> 8);

						byte dstAComp = (byte)(0xff - aA);
						byte srcAComp = (byte)(0xff - srcA);

						dstGray = (byte)((Math.Max(tmpGray * aA, aGray * srcA) + (tmpGray * dstAComp) + (aGray * srcAComp) + 0xff) >> 8);

						destination[destinationOffset + i] = dstGray;
					}
				}
			}
		}

		/// <summary>
		/// This color holds gray in its low byte (read into cutB) and alpha in bits 8–15, unlike
		/// the ARGB layout of the RGB overloads.
		/// </summary>
		internal override void SearchEditor(byte[] destination, int destinationOffset,
			int count, int color, byte[] mask,
			int maskOffset)
		{
			byte aA = 0xff;
			byte srcA, tmpGray;
			byte dstGray, aGray;
			byte cutB = (byte)((color) & 0xff);

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					srcA = (byte)((color >> 8) & 0xff);

					// allow overall alpha to modulate source alpha
					if (mask[maskOffset + i] < 0xff)
					{
						srcA = (byte)((srcA * mask[maskOffset + i] + 0xff) >> 8);
					}

					if (srcA != 0)
					{
						tmpGray = (byte)((cutB * srcA + 0xff) >> 8);

						dstGray = destination[destinationOffset + i];
						aGray = (byte)((dstGray * aA + 0xff) >> 8);

						byte dstAComp = (byte)(0xff - aA);
						byte srcAComp = (byte)(0xff - srcA);

						dstGray = (byte)((Math.Max(tmpGray * aA, aGray * srcA) + (tmpGray * dstAComp) + (aGray * srcAComp) + 0xff) >> 8);

						destination[destinationOffset + i] = dstGray;
					}
				}
			}
		}

		/// <summary>
		/// Two bytes per pixel (gray, then alpha) on both sides; the destination alpha takes part
		/// in the blend and is updated by the same union rule.
		/// </summary>
		internal override void SortAddin(byte[] destination, int destinationOffset,
			int count, byte[] source, int sourceOffset,
			byte[] mask, int maskOffset)
		{
			byte srcA, srcGray, tmpGray;
			byte dstA, dstGray, aGray;

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					srcGray = source[sourceOffset + 2 * i];
					srcA = source[sourceOffset + 2 * i + 1];

					// allow overall alpha to modulate source alpha
					if (mask[maskOffset + i] < 0xff)
					{
						srcA = (byte)((srcA * mask[maskOffset + i] + 0xff) >> 8);
					}

					if (srcA != 0)
					{
						tmpGray = (byte)((srcGray * srcA + 0xff) >> 8);

						dstGray = destination[destinationOffset + 2 * i];
						dstA = destination[destinationOffset + 2 * i + 1];
						aGray = (byte)((dstGray * dstA + 0xff) >> 8);

						byte dstAComp = (byte)(0xff - dstA);
						byte srcAComp = (byte)(0xff - srcA);

						dstGray = (byte)((Math.Max(tmpGray * dstA, aGray * srcA) + (tmpGray * dstAComp) + (aGray * srcAComp) + 0xff) >> 8);
						dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xff) >> 8));

						destination[destinationOffset + 2 * i] = dstGray;
						destination[destinationOffset + 2 * i + 1] = dstA;
					}
				}
			}
		}

		/// <summary>
		/// Gray color packed as in the gray SearchEditor overload, blended onto a gray-plus-alpha
		/// destination whose alpha is updated too.
		/// </summary>
		internal override void SortAddin(byte[] destination, int destinationOffset,
			int count, int color, byte[] mask,
			int maskOffset)
		{
			byte srcA, tmpGray;
			byte dstA, dstGray, aGray;
			byte cutB = (byte)((color) & 0xff);

			for (int i = 0; i < count; i++)
			{
				if (mask[maskOffset + i] != 0)
				{
					srcA = (byte)((color >> 8) & 0xff);

					// allow overall alpha to modulate source alpha
					if (mask[maskOffset + i] < 0xff)
					{
						srcA = (byte)((srcA * mask[maskOffset + i] + 0xff) >> 8);
					}

					if (srcA != 0)
					{
						tmpGray = (byte)((cutB * srcA + 0xff) >> 8);

						dstGray = destination[destinationOffset + 2 * i];
						dstA = destination[destinationOffset + 2 * i + 1];
						aGray = (byte)((dstGray * dstA + 0xff) >> 8);

						byte dstAComp = (byte)(0xff - dstA);
						byte srcAComp = (byte)(0xff - srcA);

						dstGray = (byte)((Math.Max(tmpGray * dstA, aGray * srcA) + (tmpGray * dstAComp) + (aGray * srcAComp) + 0xff) >> 8);
						dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xff) >> 8));

						destination[destinationOffset + 2 * i] = dstGray;
						destination[destinationOffset + 2 * i + 1] = dstA;
					}
				}
			}
		}
	}
}
