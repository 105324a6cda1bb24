/*
 * Blends a run of source pixels into a destination run with a darken formula. Each channel takes
 * the smaller of the two alpha-weighted cross products, plus the parts where either side is
 * transparent, and alpha becomes the union of both. Every override walks currentUrl pixels, reads
 * one coverage byte per pixel and scales all source channels, not only alpha, by that coverage
 * before blending in place. The eight overloads cover packed ARGB ints, four-byte RGBA, opaque
 * three-byte RGB and one-byte grey, each with a per-pixel source or one packed fill.
 */
namespace MivaFen.Render.Uwp
{
	using System;

	internal class TextFileQueue : RegistryLayout
	{
		/// <summary>
		/// Packed-ARGB destination and source, one int per pixel each, with coverage bytes from
		/// nextReason[optionsCache]. Pixels with zero coverage or zero scaled alpha are left
		/// unchanged.
		/// </summary>
		internal override void ChangeGroup(int[] parentLine, int childLock, int currentUrl, int[] filterSet, int nextName, byte[] nextReason, int optionsCache)
		{
			byte dstA, dstR, dstG, dstB;

			for (int i = 0; i < currentUrl; i++)
			{
				byte mask = nextReason[optionsCache + i];
				if (mask != 0)
				{
					byte fillA = (byte)((filterSet[nextName + i] >> 24) & 0xff);
					byte fillR = (byte)((filterSet[nextName + i] >> 16) & 0xff);
					byte fillG = (byte)((filterSet[nextName + i] >> 8) & 0xff);
					byte fillB = (byte)(filterSet[nextName + i] & 0xff);

					// Coverage scales every source channel by (c*m+255)>>8, so red 200 and alpha
					// 255 at coverage 128 become 100 and 128. Full coverage skips the step and
					// leaves the bytes exact.
					if (mask < 255)
					{
						fillR = (byte)((fillR * mask + 255) >> 8);
						fillG = (byte)((fillG * mask + 255) >> 8);
						fillB = (byte)((fillB * mask + 255) >> 8);
						fillA = (byte)((fillA * mask + 255) >> 8);
					}

					if (fillA != 0)
					{
						dstA = (byte)((parentLine[childLock + i] >> 24) & 0xff);
						dstR = (byte)((parentLine[childLock + i] >> 16) & 0xff);
						dstG = (byte)((parentLine[childLock + i] >> 8) & 0xff);
						dstB = (byte)(parentLine[childLock + i] & 0xff);

						byte iA = (byte)(255 - dstA);
						byte iFill = (byte)(255 - fillA);

						// C# binds + tighter than >>, so the whole sum plus 255 is shifted. With
						// both alphas 255, fillR 200 and dstR 100 give min(51000, 25500) + 0 + 0 +
						// 255 = 25755, which shifts to 100, so the darker value wins.
						dstR = (byte)(System.Math.Min(fillR * dstA, dstR * fillA) + fillR * iA + dstR * iFill + 255 >> 8);
						dstG = (byte)(System.Math.Min(fillG * dstA, dstG * fillA) + fillG * iA + dstG * iFill + 255 >> 8);
						dstB = (byte)(System.Math.Min(fillB * dstA, dstB * fillA) + fillB * iA + dstB * iFill + 255 >> 8);

						// Union alpha is computed after the channels, because they must use the
						// old dstA.
						dstA = (byte)(fillA + dstA - ((fillA * dstA + 255) >> 8));
						parentLine[childLock + i] = ((dstA << 24) + (dstR << 16) + (dstG << 8) + dstB);
					}
				}
			}
		}

		/// <summary>
		/// Same darken blend with one packed ARGB fill for the whole run; nextName holds the
		/// coverage bytes from index nextReason.
		/// </summary>
		internal override void ChangeGroup(int[] parentLine, int childLock, int currentUrl, int filterSet, byte[] nextName, int nextReason)
		{
			byte dstA, dstR, dstG, dstB;

			for (int i = 0; i < currentUrl; i++)
			{
				byte mask = nextName[nextReason + i];
				if (mask != 0)
				{
					// The fill is unpacked afresh for each pixel because the coverage step
					// overwrites these locals.
					byte fillA = (byte)((filterSet >> 24) & 0xff);
					byte fillR = (byte)((filterSet >> 16) & 0xff);
					byte fillG = (byte)((filterSet >> 8) & 0xff);
					byte fillB = (byte)(filterSet & 0xff);

					if (mask < 255)
					{
						fillR = (byte)((fillR * mask + 255) >> 8);
						fillG = (byte)((fillG * mask + 255) >> 8);
						fillB = (byte)((fillB * mask + 255) >> 8);
						fillA = (byte)((fillA * mask + 255) >> 8);
					}

					if (fillA != 0)
					{
						dstA = (byte)((parentLine[childLock + i] >> 24) & 0xff);
						dstR = (byte)((parentLine[childLock + i] >> 16) & 0xff);
						dstG = (byte)((parentLine[childLock + i] >> 8) & 0xff);
						dstB = (byte)(parentLine[childLock + i] & 0xff);

						byte iA = (byte)(255 - dstA);
						byte iFill = (byte)(255 - fillA);

						dstR = (byte)(System.Math.Min(fillR * dstA, dstR * fillA) + fillR * iA + dstR * iFill + 255 >> 8);
						dstG = (byte)(System.Math.Min(fillG * dstA, dstG * fillA) + fillG * iA + dstG * iFill + 255 >> 8);
						dstB = (byte)(System.Math.Min(fillB * dstA, dstB * fillA) + fillB * iA + dstB * iFill + 255 >> 8);

						dstA = (byte)(fillA + dstA - ((fillA * dstA + 255) >> 8));
						parentLine[childLock + i] = ((dstA << 24) + (dstR << 16) + (dstG << 8) + dstB);
					}
				}
			}
		}

		/// <summary>
		/// Four-byte R, G, B, A destination and source; pixel i is at offset i&lt;&lt;2 in both,
		/// and its coverage is at optionsCache + i.
		/// </summary>
		internal override void ChangeGroup(byte[] parentLine, int childLock, int currentUrl, byte[] filterSet, int nextName, byte[] nextReason, int optionsCache)
		{
			byte dstA, dstR, dstG, dstB;

			for (int i = 0; i < currentUrl; i++)
			{
				byte mask = nextReason[optionsCache + i];
				if (mask != 0)
				{
					byte fillR = filterSet[nextName + (i << 2)];
					byte fillG = filterSet[nextName + (i << 2) + 1];
					byte fillB = filterSet[nextName + (i << 2) + 2];
					byte fillA = filterSet[nextName + (i << 2) + 3];

					if (mask < 255)
					{
						fillR = (byte)((fillR * mask + 255) >> 8);
						fillG = (byte)((fillG * mask + 255) >> 8);
						fillB = (byte)((fillB * mask + 255) >> 8);
						fillA = (byte)((fillA * mask + 255) >> 8);
					}

					if (fillA != 0)
					{
						dstR = parentLine[childLock + (i << 2)];
						dstG = parentLine[childLock + (i << 2) + 1];
						dstB = parentLine[childLock + (i << 2) + 2];
						dstA = parentLine[childLock + (i << 2) + 3];

						byte iA = (byte)(255 - dstA);
						byte iFill = (byte)(255 - fillA);

						dstR = (byte)(System.Math.Min(fillR * dstA, dstR * fillA) + fillR * iA + dstR * iFill + 255 >> 8);
						dstG = (byte)(System.Math.Min(fillG * dstA, dstG * fillA) + fillG * iA + dstG * iFill + 255 >> 8);
						dstB = (byte)(System.Math.Min(fillB * dstA, dstB * fillA) + fillB * iA + dstB * iFill + 255 >> 8);

						// The four bytes go back in the R, G, B, A order they were read.
						dstA = (byte)(fillA + dstA - ((fillA * dstA + 255) >> 8));
						parentLine[childLock + (i << 2)] = dstR;
						parentLine[childLock + (i << 2) + 1] = dstG;
						parentLine[childLock + (i << 2) + 2] = dstB;
						parentLine[childLock + (i << 2) + 3] = dstA;
					}
				}
			}
		}

		/// <summary>
		/// RGBA destination with one packed ARGB fill. The fill's alpha is its top byte, while the
		/// destination's alpha is its fourth byte.
		/// </summary>
		internal override void ChangeGroup(byte[] parentLine, int childLock, int currentUrl, int filterSet, byte[] nextName, int nextReason)
		{
			byte dstA, dstR, dstG, dstB;

			for (int i = 0; i < currentUrl; i++)
			{
				byte mask = nextName[nextReason + i];
				if (mask != 0)
				{
					byte fillA = (byte)((filterSet >> 24) & 0xff);
					byte fillR = (byte)((filterSet >> 16) & 0xff);
					byte fillG = (byte)((filterSet >> 8) & 0xff);
					byte fillB = (byte)(filterSet & 0xff);

					if (mask < 255)
					{
						fillR = (byte)((fillR * mask + 255) >> 8);
						fillG = (byte)((fillG * mask + 255) >> 8);
						fillB = (byte)((fillB * mask + 255) >> 8);
						fillA = (byte)((fillA * mask + 255) >> 8);
					}

					if (fillA != 0)
					{
						dstR = parentLine[childLock + (i << 2)];
						dstG = parentLine[childLock + (i << 2) + 1];
						dstB = parentLine[childLock + (i << 2) + 2];
						dstA = parentLine[childLock + (i << 2) + 3];

						byte iA = (byte)(255 - dstA);
						byte iFill = (byte)(255 - fillA);

						dstR = (byte)(System.Math.Min(fillR * dstA, dstR * fillA) + fillR * iA + dstR * iFill + 255 >> 8);
						dstG = (byte)(System.Math.Min(fillG * dstA, dstG * fillA) + fillG * iA + dstG * iFill + 255 >> 8);
						dstB = (byte)(System.Math.Min(fillB * dstA, dstB * fillA) + fillB * iA + dstB * iFill + 255 >> 8);

						dstA = (byte)(fillA + dstA - ((fillA * dstA + 255) >> 8));
						parentLine[childLock + (i << 2)] = dstR;
						parentLine[childLock + (i << 2) + 1] = dstG;
						parentLine[childLock + (i << 2) + 2] = dstB;
						parentLine[childLock + (i << 2) + 3] = dstA;
					}
				}
			}
		}


		/// <summary>
		/// Three-byte RGB destination taken as opaque, so dstA is 255, iA is 0 and the fillR*iA
		/// term vanishes. The RGBA source advances four bytes per pixel.
		/// </summary>
		internal override void QuotePlugin(byte[] parentLine, int childLock, int currentUrl, byte[] filterSet, int nextName, byte[] nextReason, int optionsCache)
		{
			byte dstA = 255;
			for (int i = 0; i < currentUrl; i++)
			{
				byte mask = nextReason[optionsCache + i];
				if (mask != 0)
				{
					byte fillR = filterSet[nextName + (i << 2)];
					byte fillG = filterSet[nextName + (i << 2) + 1];
					byte fillB = filterSet[nextName + (i << 2) + 2];
					byte fillA = filterSet[nextName + (i << 2) + 3];

					if (mask < 255)
					{
						fillR = (byte)((fillR * mask + 255) >> 8);
						fillG = (byte)((fillG * mask + 255) >> 8);
						fillB = (byte)((fillB * mask + 255) >> 8);
						fillA = (byte)((fillA * mask + 255) >> 8);
					}

					if (fillA != 0)
					{
						byte dstR = parentLine[childLock + (i * 3)];
						byte dstG = parentLine[childLock + (i * 3) + 1];
						byte dstB = parentLine[childLock + (i * 3) + 2];

						byte iA = (byte)(255 - dstA);
						byte iFill = (byte)(255 - fillA);

						dstR = (byte)(System.Math.Min(fillR * dstA, dstR * fillA) + fillR * iA + dstR * iFill + 255 >> 8);
						dstG = (byte)(System.Math.Min(fillG * dstA, dstG * fillA) + fillG * iA + dstG * iFill + 255 >> 8);
						dstB = (byte)(System.Math.Min(fillB * dstA, dstB * fillA) + fillB * iA + dstB * iFill + 255 >> 8);

						// No alpha is stored for the three-byte destination.
						parentLine[childLock + (i * 3)] = dstR;
						parentLine[childLock + (i * 3) + 1] = dstG;
						parentLine[childLock + (i * 3) + 2] = dstB;
					}
				}
			}
		}

		/// <summary>
		/// RGB destination with one packed ARGB fill, with coverage read from nextName at
		/// nextReason onward.
		/// </summary>
		internal override void QuotePlugin(byte[] parentLine, int childLock, int currentUrl, int filterSet, byte[] nextName, int nextReason)
		{
			byte dstA = 255;
			for (int i = 0; i < currentUrl; i++)
			{
				byte mask = nextName[nextReason + i];
				if (mask != 0)
				{
					byte fillA = (byte)((filterSet >> 24) & 0xff);
					byte fillR = (byte)((filterSet >> 16) & 0xff);
					byte fillG = (byte)((filterSet >> 8) & 0xff);
					byte fillB = (byte)(filterSet & 0xff);

					if (mask < 255)
					{
						fillR = (byte)((fillR * mask + 255) >> 8);
						fillG = (byte)((fillG * mask + 255) >> 8);
						fillB = (byte)((fillB * mask + 255) >> 8);
						fillA = (byte)((fillA * mask + 255) >> 8); 
					}

					if (fillA != 0)
					{
						byte dstR = parentLine[childLock + (i * 3)];
						byte dstG = parentLine[childLock + (i * 3) + 1];
						byte dstB = parentLine[childLock + (i * 3) + 2];

						byte iA = (byte)(255 - dstA);
						byte iFill = (byte)(255 - fillA);

						// With dstA fixed at 255, the min compares fillR*255 with dstR*fillA.
						dstR = (byte)(System.Math.Min(fillR * dstA, dstR * fillA) + fillR * iA + dstR * iFill + 255 >> 8);
						dstG = (byte)(System.Math.Min(fillG * dstA, dstG * fillA) + fillG * iA + dstG * iFill + 255 >> 8);
						dstB = (byte)(System.Math.Min(fillB * dstA, dstB * fillA) + fillB * iA + dstB * iFill + 255 >> 8);

						parentLine[childLock + (i * 3)] = dstR;
						parentLine[childLock + (i * 3) + 1] = dstG;
						parentLine[childLock + (i * 3) + 2] = dstB;
					}
				}
			}
		}


		/// <summary>
		/// Grey destination with a grey-alpha source, two bytes per pixel. Here coverage scales
		/// the grey value and the alpha byte.
		/// </summary>
		internal override void ConnectView(byte[] parentLine, int childLock, int currentUrl, byte[] filterSet, int nextName, byte[] nextReason, int optionsCache)
		{
			// dstA is fixed at 255, so the grey destination counts as opaque and iA is 0.
			byte dstA = 255;
			for (int i = 0; i < currentUrl; i++)
			{
				byte mask = nextReason[optionsCache + i];
				if (mask != 0)
				{
					// Source pixel i is grey at nextName + 2i and alpha at nextName + 2i + 1;
					// destination pixel i is the single byte at childLock + i.
					byte fillR = filterSet[nextName + (i << 1)];
					byte fillA = filterSet[nextName + (i << 1) + 1];

					if (mask < 255)
					{
						fillR = (byte)((fillR * mask + 255) >> 8);
						fillA = (byte)((fillA * mask + 255) >> 8);
					}

					if (fillA != 0)
					{
						byte dstR = parentLine[childLock + i];

						byte iA = (byte)(255 - dstA);
						byte iFill = (byte)(255 - fillA);

						// Same darken step as the colour overloads, on the grey channel alone; the
						// result is stored without any alpha.
						dstR = (byte)(Math.Min(fillR * dstA, dstR * fillA) + fillR * iA + dstR * iFill + 255 >> 8);
						parentLine[childLock + i] = dstR;
					}
				}
			}
		}

		/// <summary>
		/// Grey destination with one fill: alpha in bits 8..15, grey in bits 0..7; both are
		/// scaled by coverage.
		/// </summary>
		internal override void ConnectView(byte[] parentLine, int childLock, int currentUrl, int filterSet, byte[] nextName, int nextReason)
		{
			// As in the per-pixel grey overload, the destination is treated as opaque.
			byte dstA = 255;
			for (int i = 0; i < currentUrl; i++)
			{
				byte mask = nextName[nextReason + i];
				if (mask != 0)
				{
					// Bits above 15 of filterSet are dropped by the masks.
					byte fillA = (byte)((filterSet >> 8) & 0xff);
					byte fillR = (byte)(filterSet & 0xff);

					if (mask < 255)
					{
						fillR = (byte)((fillR * mask + 255) >> 8);
						fillA = (byte)((fillA * mask + 255) >> 8);
					}

					if (fillA != 0)
					{
						byte dstR = parentLine[childLock + i];

						byte iA = (byte)(255 - dstA);
						byte iFill = (byte)(255 - fillA);

						// With iA at 0, the result is min(fillR*255, dstR*fillA) plus
						// dstR*(255-fillA), with 255 added before the shift by 8.
						dstR = (byte)(Math.Min(fillR * dstA, dstR * fillA) + fillR * iA + dstR * iFill + 255 >> 8);
						parentLine[childLock + i] = dstR;
					}
				}
			}
		}
	}
}
