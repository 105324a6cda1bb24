/*
 * Multiplies a mask colour into pixel buffers in place, working on premultiplied channels, with a
 * coverage byte per pixel scaling the mask's alpha. Every operation has a variant that reads one
 * mask colour per pixel from a buffer and a variant that takes one packed colour for the whole
 * span. DisableToolbox blends four-channel pixels, either packed into ints or stored as four
 * bytes. ViewPath blends opaque three-byte pixels, CleanServer opaque one-byte pixels, and
 * SortActivator two-byte pixels of a value and an alpha. Every method handles each pixel in the
 * same order: skip on zero coverage, scale alpha by coverage, skip on zero alpha, premultiply the
 * mask, blend, then write back.
 */
#region Using directives


#endregion

namespace MivaFen.Render.Mono
{
	#region DockingPaneContext Categories

	/// <summary>
	/// Declares no fields; each override works only on the arrays and offsets it is given and
	/// writes its results back into categoryList at the positions it read.
	/// </summary>
	internal class DockingPaneContext : TreeNodeHelper
	{
		#region Constructors

		public DockingPaneContext()
			: base()
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// Multiplies a per-pixel mask colour into packed 32-bit pixels. categoryList from
		/// parentValues holds nodeCache destination pixels, variableID from syncObjectEnabled holds
		/// one packed mask colour per pixel, and pathCache from childAddress holds one coverage
		/// byte per pixel. Alpha is the top byte, and the other three bytes go through the same
		/// formula independently, so their names do not affect the result. A count of zero
		/// processes nothing.
		/// </summary>
		internal override void DisableToolbox(int[] categoryList, int parentValues, int nodeCache, int[] variableID, int syncObjectEnabled, byte[] pathCache, int childAddress)
		{
			byte srcA, srcB, srcG, srcR, inverseMask;
			byte tempPreR, tempPreB, tempPreG;
			byte maskA, maskPreR, maskPreB, maskPreG;

			for (int i = 0; i < nodeCache; i++)
			{
				// Zero coverage leaves the pixel untouched without even reading its mask colour.
				if (pathCache[childAddress + i] != 0)
				{
					maskA = (byte)((variableID[syncObjectEnabled + i] >> 24) & 0xFF);
					maskPreR = (byte)((variableID[syncObjectEnabled + i] >> 16) & 0xFF);
					maskPreB = (byte)((variableID[syncObjectEnabled + i] >> 8) & 0xFF);
					maskPreG = (byte)(variableID[syncObjectEnabled + i] & 0xFF);

					// Full coverage (255) uses the mask alpha as it is; lower coverage scales it,
					// e.g. alpha 200 at coverage 128 gives (200*128+255)>>8 = 100.
					if (pathCache[childAddress + i] < 255)
					{
						// (a*b+255)>>8 is the rounding used throughout to approximate a*b/255:
						// 255*255 maps to 255 and anything times 0 maps to 0, so full and empty
						// values survive exactly.
						maskA = (byte)((maskA * pathCache[childAddress + i] + 255) >> 8);
					}

					// A mask alpha that rounds down to zero could not change the pixel, so the
					// pixel is skipped.
					if (maskA != 0)
					{
						// Premultiplies the mask channels by the coverage-scaled alpha; since
						// (255*maskA+255)>>8 equals maskA, each result stays at or below maskA.
						tempPreR = (byte)((maskPreR * maskA + 255) >> 8);
						tempPreB = (byte)((maskPreB * maskA + 255) >> 8);
						tempPreG = (byte)((maskPreG * maskA + 255) >> 8);

						srcA = (byte)((categoryList[parentValues + i] >> 24) & 0xFF);
						srcR = (byte)((categoryList[parentValues + i] >> 16) & 0xFF);
						srcB = (byte)((categoryList[parentValues + i] >> 8) & 0xFF);
						srcG = (byte)(categoryList[parentValues + i] & 0xFF);

						// A transparent destination contributes nothing, so the else branch copies
						// the mask colour and alpha straight in instead of blending.
						if (srcA != 0)
						{
							inverseMask = (byte)(255 - maskA);
							byte inverseOriginal = (byte)(255 - srcA);
							// Premultiplies the destination channels by their own alpha so both
							// operands of the blend are premultiplied.
							byte preR = (byte)((srcR * srcA + 255) >> 8);
							byte preB = (byte)((srcB * srcA + 255) >> 8);
							byte preG = (byte)((srcG * srcA + 255) >> 8);

							// Premultiplied multiply: mask*dest + mask*(255-destAlpha) +
							// dest*(255-maskAlpha), brought back from the 0..65025 range to 0..255
							// by +255 >> 8. With both alphas 255, only the first term remains,
							// e.g. 128 and 200 give (128*200+255)>>8 = 100.
							srcR = (byte)((tempPreR * preR + tempPreR * inverseOriginal + preR * inverseMask +
								255) >> 8);
							srcB = (byte)((tempPreB * preB + tempPreB * inverseOriginal + preB * inverseMask +
								255) >> 8);
							srcG = (byte)((tempPreG * preG + tempPreG * inverseOriginal + preG * inverseMask +
								255) >> 8);

							// The result alpha is the union of both alphas, a+b-ab; 128 and 128
							// give 128+128-64 = 192.
							srcA = (byte)(maskA + srcA - ((maskA * srcA + 255) >> 8));
						}
						else
						{
							// The channels copied here are the mask's unpremultiplied values, not
							// tempPreR and its siblings.
							srcR = maskPreR;
							srcB = maskPreB;
							srcG = maskPreG;
							srcA = maskA;
						}
						// Puts alpha back in the top byte. For alpha 128 or more the int is
						// negative, and the >>24 & 0xFF unpacking still reads it back correctly.
						// The four fields do not overlap, so + acts as a bitwise or.
						categoryList[parentValues + i] = (srcA << 24) + (srcR << 16) + (srcB << 8) + srcG;
					}
				}
			}
		}

		/// <summary>
		/// Same multiply blend as the overload above, but one packed colour, variableID, serves
		/// every pixel, and the coverage bytes come from syncObjectEnabled starting at pathCache.
		/// </summary>
		internal override void DisableToolbox(int[] categoryList, int parentValues, int nodeCache, int variableID, byte[] syncObjectEnabled, int pathCache)
		{
			byte srcA, srcB, srcG, srcR, inverseMask;
			byte tempPreR, tempPreB, tempPreG, maskA;
			byte maskPreR, maskPreB, maskPreG;

			// The colour channels do not depend on the pixel, so they are unpacked once, before
			// the loop.
			maskPreR = (byte)((variableID >> 16) & 0xFF);
			maskPreB = (byte)((variableID >> 8) & 0xFF);
			maskPreG = (byte)(variableID & 0xFF);

			for (int i = 0; i < nodeCache; i++)
			{
				if (syncObjectEnabled[pathCache + i] != 0)
				{
					// Alpha is re-read from variableID for every pixel because the coverage step
					// below overwrites maskA; reading it once would compound the scaling across
					// pixels.
					maskA = (byte)((variableID >> 24) & 0xFF);

					if (syncObjectEnabled[pathCache + i] < 255)
					{
						maskA = (byte)((maskA * syncObjectEnabled[pathCache + i] + 255) >> 8);
					}

					if (maskA != 0)
					{
						//premult-ing mask
						tempPreR = (byte)((maskPreR * maskA + 255) >> 8);
						tempPreB = (byte)((maskPreB * maskA + 255) >> 8);
						tempPreG = (byte)((maskPreG * maskA + 255) >> 8);

						srcA = (byte)((categoryList[parentValues + i] >> 24) & 0xFF);
						srcR = (byte)((categoryList[parentValues + i] >> 16) & 0xFF);
						srcB = (byte)((categoryList[parentValues + i] >> 8) & 0xFF);
						srcG = (byte)(categoryList[parentValues + i] & 0xFF);

						if (srcA != 0)
						{
							inverseMask = (byte)(255 - maskA);
							byte inverseOriginal = (byte)(255 - srcA);
							byte preR = (byte)((srcR * srcA + 255) >> 8);
							byte preB = (byte)((srcB * srcA + 255) >> 8);
							byte preG = (byte)((srcG * srcA + 255) >> 8);

							srcR = (byte)((tempPreR * preR + tempPreR * inverseOriginal + preR * inverseMask +
								255) >> 8);
							srcB = (byte)((tempPreB * preB + tempPreB * inverseOriginal + preB * inverseMask +
								255) >> 8);
							srcG = (byte)((tempPreG * preG + tempPreG * inverseOriginal + preG * inverseMask +
								255) >> 8);

							srcA = (byte)(maskA + srcA - ((maskA * srcA + 255) >> 8));
						}
						else
						{
							srcR = (byte)maskPreR;
							srcB = (byte)maskPreB;
							srcG = (byte)maskPreG;
							srcA = maskA;
						}
						categoryList[parentValues + i] = (srcA << 24) + (srcR << 16) + (srcB << 8) + srcG;
					}
				}
			}
		}

		/// <summary>
		/// Byte-per-channel version: destination and mask pixels are four consecutive bytes, three
		/// colour bytes followed by alpha, so pixel i starts at offset + i*4. The coverage, blend
		/// and alpha rules match the packed overload.
		/// </summary>
		internal override void DisableToolbox(byte[] categoryList, int parentValues, int nodeCache, byte[] variableID, int syncObjectEnabled, byte[] pathCache, int childAddress)
		{
			byte srcA, srcB, srcG, srcR, inverseMask;
			byte tempPreR, tempPreB, tempPreG;
			byte maskA, maskPreR, maskPreB, maskPreG;

			for (int i = 0; i < nodeCache; i++)
			{
				if (pathCache[childAddress + i] != 0)
				{
					maskPreR = variableID[syncObjectEnabled + i * 4];
					maskPreB = variableID[syncObjectEnabled + i * 4 + 1];
					maskPreG = variableID[syncObjectEnabled + i * 4 + 2];
					maskA = variableID[syncObjectEnabled + i * 4 + 3];

					if (pathCache[childAddress + i] < 255)
					{
						maskA = (byte)((maskA * pathCache[childAddress + i] + 255) >> 8);
					}

					if (maskA != 0)
					{
						tempPreR = (byte)((maskPreR * maskA + 255) >> 8);
						tempPreB = (byte)((maskPreB * maskA + 255) >> 8);
						tempPreG = (byte)((maskPreG * maskA + 255) >> 8);

						// Destination bytes are read in the same order as the mask bytes, so each
						// mask byte is paired with the destination byte at the same position.
						srcR = categoryList[parentValues + i * 4];
						srcB = categoryList[parentValues + i * 4 + 1];
						srcG = categoryList[parentValues + i * 4 + 2];
						srcA = categoryList[parentValues + i * 4 + 3];

						if (srcA != 0)
						{
							inverseMask = (byte)(255 - maskA);
							byte inverseOriginal = (byte)(255 - srcA);
							byte preR = (byte)((srcR * srcA + 255) >> 8);
							byte preB = (byte)((srcB * srcA + 255) >> 8);
							byte preG = (byte)((srcG * srcA + 255) >> 8);

							srcR = (byte)(
								(tempPreR * preR + tempPreR * inverseOriginal + preR * inverseMask + 255) >> 8);
							srcB = (byte)(
								(tempPreB * preB + tempPreB * inverseOriginal + preB * inverseMask + 255) >> 8);
							srcG = (byte)(
								(tempPreG * preG + tempPreG * inverseOriginal + preG * inverseMask + 255) >> 8);

							srcA = (byte)(maskA + srcA - ((maskA * srcA + 255) >> 8));
						}
						else
						{
							srcR = maskPreR;
							srcB = maskPreB;
							srcG = maskPreG;
							srcA = maskA;
						}
						// Written back in the order they were read, so the byte layout of the row
						// is unchanged.
						categoryList[parentValues + i * 4] = srcR;
						categoryList[parentValues + i * 4 + 1] = srcB;
						categoryList[parentValues + i * 4 + 2] = srcG;
						categoryList[parentValues + i * 4 + 3] = srcA;
					}
				}
			}
		}

		/// <summary>
		/// Single-colour version of the four-byte blend: the top byte of variableID is the mask
		/// alpha, and bits 16, 8 and 0 are paired with bytes 0, 1 and 2 of each destination pixel.
		/// </summary>
		internal override void DisableToolbox(byte[] categoryList, int parentValues, int nodeCache, int variableID, byte[] syncObjectEnabled,
			int pathCache)
		{
			byte srcA, srcB, srcG, srcR, inverseMask;
			byte tempPreR, tempPreB, tempPreG, maskA;
			byte maskPreR, maskPreB, maskPreG;

			maskPreR = (byte)((variableID >> 16) & 0xFF);
			maskPreB = (byte)((variableID >> 8) & 0xFF);
			maskPreG = (byte)(variableID & 0xFF);

			for (int i = 0; i < nodeCache; i++)
			{
				if (syncObjectEnabled[pathCache + i] != 0)
				{
					// Re-read for every pixel because the coverage scaling just below overwrites
					// maskA.
					maskA = (byte)((variableID >> 24) & 0xFF);

					if (syncObjectEnabled[pathCache + i] < 255)
					{
						maskA = (byte)((maskA * syncObjectEnabled[pathCache + i] + 255) >> 8);
					}

					if (maskA != 0)
					{
						tempPreR = (byte)((maskPreR * maskA + 255) >> 8);
						tempPreB = (byte)((maskPreB * maskA + 255) >> 8);
						tempPreG = (byte)((maskPreG * maskA + 255) >> 8);

						srcR = categoryList[parentValues + i * 4];
						srcB = categoryList[parentValues + i * 4 + 1];
						srcG = categoryList[parentValues + i * 4 + 2];
						srcA = categoryList[parentValues + i * 4 + 3];

						if (srcA != 0)
						{
							inverseMask = (byte)(255 - maskA);
							byte inverseOriginal = (byte)(255 - srcA);
							byte preR = (byte)((srcR * srcA + 255) >> 8);
							byte preB = (byte)((srcB * srcA + 255) >> 8);
							byte preG = (byte)((srcG * srcA + 255) >> 8);

							srcR = (byte)(
								(tempPreR * preR + tempPreR * inverseOriginal + preR * inverseMask + 255) >> 8);
							srcB = (byte)(
								(tempPreB * preB + tempPreB * inverseOriginal + preB * inverseMask + 255) >> 8);
							srcG = (byte)(
								(tempPreG * preG + tempPreG * inverseOriginal + preG * inverseMask + 255) >> 8);

							srcA = (byte)(maskA + srcA - ((maskA * srcA + 255) >> 8));
						}
						else
						{
							srcR = maskPreR;
							srcB = maskPreB;
							srcG = maskPreG;
							srcA = maskA;
						}
						categoryList[parentValues + i * 4] = srcR;
						categoryList[parentValues + i * 4 + 1] = srcB;
						categoryList[parentValues + i * 4 + 2] = srcG;
						categoryList[parentValues + i * 4 + 3] = srcA;
					}
				}
			}
		}

		/// <summary>
		/// Multiply blend onto three-byte pixels that have no alpha byte and are treated as opaque
		/// (resA = 255). The mask buffer still holds four bytes per pixel with alpha last, so mask
		/// and destination use different strides, i*4 and i*3.
		/// </summary>
		internal override void ViewPath(byte[] categoryList, int parentValues, int nodeCache, byte[] variableID, int syncObjectEnabled, byte[] pathCache, int childAddress)
		{
			byte resA = 255;
			byte srcR, srcB, srcG, dstR, dstG, dstB, maskA, inverseOriginalAlpha;
			byte tempPreR, tempPreB, tempPreG, maskPreR, maskPreB, maskPreG;

			for (int i = 0; i < nodeCache; i++)
			{
				if (pathCache[childAddress + i] != 0)
				{
					maskPreR = variableID[syncObjectEnabled + i * 4];
					maskPreG = variableID[syncObjectEnabled + i * 4 + 1];
					maskPreB = variableID[syncObjectEnabled + i * 4 + 2];
					maskA = variableID[syncObjectEnabled + i * 4 + 3];

					if (pathCache[childAddress + i] < 255)
					{
						maskA = (byte)((maskA * pathCache[childAddress + i] + 255) >> 8);
					}

					if (maskA != 0)
					{
						//premult-ing mask
						tempPreR = (byte)((maskPreR * maskA + 255) >> 8);
						tempPreB = (byte)((maskPreB * maskA + 255) >> 8);
						tempPreG = (byte)((maskPreG * maskA + 255) >> 8);


						dstR = categoryList[parentValues + i * 3];
						dstG = categoryList[parentValues + i * 3 + 1];
						dstB = categoryList[parentValues + i * 3 + 2];
						srcR = dstR;
						srcG = dstG;
						srcB = dstB;

						// Since resA is fixed at 255, this is always 0, which removes the
						// mask*(255-destAlpha) term below; no alpha is written back.
						inverseOriginalAlpha = (byte)(255 - resA);
						byte inverseMask = (byte)(255 - maskA);

						// This reduces to mask*dest + dest*(255-maskA); e.g. a premultiplied mask
						// of 128 at alpha 255 over 200 gives (25600+255)>>8 = 100.
						dstR = (byte)((tempPreR * srcR + tempPreR * inverseOriginalAlpha + srcR * inverseMask +
							255) >> 8);
						dstG = (byte)((tempPreG * srcG + tempPreG * inverseOriginalAlpha + srcG * inverseMask +
							255) >> 8);
						dstB = (byte)((tempPreB * srcB + tempPreB * inverseOriginalAlpha + srcB * inverseMask +
							255) >> 8);

						categoryList[parentValues + i * 3] = dstR;
						categoryList[parentValues + i * 3 + 1] = dstG;
						categoryList[parentValues + i * 3 + 2] = dstB;
					}
				}
			}
		}

		/// <summary>
		/// Single-colour version for opaque three-byte pixels: bits 16, 8 and 0 of variableID feed
		/// bytes 0, 1 and 2, and the top byte is the mask alpha, re-read for every pixel because
		/// the coverage scaling overwrites it.
		/// </summary>
		internal override void ViewPath(byte[] categoryList, int parentValues, int nodeCache, int variableID, byte[] syncObjectEnabled, int pathCache)
		{
			byte resA = 255;
			byte srcR, srcB, srcG, dstR, dstG, dstB, inverseOriginalAlpha;
			byte tempPreR, tempPreB, tempPreG, maskA;
			byte maskPreR, maskPreB, maskPreG;

			maskPreR = (byte)((variableID >> 16) & 0xFF);
			maskPreG = (byte)((variableID >> 8) & 0xFF);
			maskPreB = (byte)(variableID & 0xFF);

			for (int i = 0; i < nodeCache; i++)
			{
				if (syncObjectEnabled[pathCache + i] != 0)
				{
					maskA = (byte)((variableID >> 24) & 0xFF);

					if (syncObjectEnabled[pathCache + i] < 255)
					{
						maskA = (byte)((maskA * syncObjectEnabled[pathCache + i] + 255) >> 8);
					}

					if (maskA != 0)
					{
						//premult-ing mask
						tempPreR = (byte)((maskPreR * maskA + 255) >> 8);
						tempPreB = (byte)((maskPreB * maskA + 255) >> 8);
						tempPreG = (byte)((maskPreG * maskA + 255) >> 8);

						dstR = categoryList[parentValues + i * 3];
						dstG = categoryList[parentValues + i * 3 + 1];
						dstB = categoryList[parentValues + i * 3 + 2];
						srcR = dstR;
						srcG = dstG;
						srcB = dstB;

						inverseOriginalAlpha = (byte)(255 - resA);
						byte inverseMask = (byte)(255 - maskA);

						dstR = (byte)((tempPreR * srcR + tempPreR * inverseOriginalAlpha + srcR * inverseMask +
							255) >> 8);
						dstG = (byte)((tempPreG * srcG + tempPreG * inverseOriginalAlpha + srcG * inverseMask +
							255) >> 8);
						dstB = (byte)((tempPreB * srcB + tempPreB * inverseOriginalAlpha + srcB * inverseMask +
							255) >> 8);

						categoryList[parentValues + i * 3] = dstR;
						categoryList[parentValues + i * 3 + 1] = dstG;
						categoryList[parentValues + i * 3 + 2] = dstB;
					}
				}
			}
		}

		/// <summary>
		/// Multiply blend for one-byte pixels treated as opaque (bResA = 255). The mask has two
		/// bytes per pixel, a value followed by its alpha, so pixel i's mask is at
		/// syncObjectEnabled + i*2 while its destination byte is at parentValues + i.
		/// </summary>
		internal override void CleanServer(byte[] categoryList, int parentValues, int nodeCache, byte[] variableID, int syncObjectEnabled, byte[] pathCache, int childAddress)
		{
			const byte bResA = 255;
			byte bDstR, bSrcR, bInverseOriginalAlpha;
			byte maskA, tempPreA;

			for (int i = 0; i < nodeCache; i++)
			{
				if (pathCache[childAddress + i] != 0)
				{
					tempPreA = variableID[syncObjectEnabled + i * 2];
					maskA = variableID[syncObjectEnabled + i * 2 + 1];

					if (pathCache[childAddress + i] < 255)
					{
						maskA = (byte)((maskA * pathCache[childAddress + i] + 255) >> 8);
					}

					if (maskA != 0)
					{
						//premult-ing mask
						tempPreA = (byte)((tempPreA * maskA + 255) >> 8);

						bSrcR = categoryList[parentValues + i];
						bDstR = bSrcR;
						// Always 0 because bResA is 255, so the term weighted by it below
						// contributes nothing.
						bInverseOriginalAlpha = (byte)(255 - bResA);
						byte bInverseMask = (byte)(255 - maskA);

						// Reduces to value*dest + dest*(255-maskA), scaled back by +255 >> 8; e.g.
						// value 255 at alpha 255 over 200 gives (51000+255)>>8 = 200, leaving the
						// pixel unchanged.
						bDstR = (byte)(
							(tempPreA * bSrcR + tempPreA * bInverseOriginalAlpha + bSrcR * bInverseMask + 255) >> 8);


						categoryList[parentValues + i] = bDstR;
					}
				}
			}
		}

		/// <summary>
		/// Single-value variant: the low byte of variableID is the value and the next byte is its
		/// alpha; coverage comes from syncObjectEnabled starting at pathCache.
		/// </summary>
		internal override void CleanServer(byte[] categoryList, int parentValues, int nodeCache, int variableID, byte[] syncObjectEnabled,
			int pathCache)
		{
			const byte bResA = 255;
			byte bDstR, bSrcR, bInverseOriginalAlpha;
			byte tempPreA, maskA;

			tempPreA = (byte)(variableID & 0xFF);

			for (int i = 0; i < nodeCache; i++)
			{
				if (syncObjectEnabled[pathCache + i] != 0)
				{
					// Re-read for every pixel because the coverage scaling below changes maskA.
					maskA = (byte)((variableID >> 8) & 0xFF);

					if (syncObjectEnabled[pathCache + i] < 255)
					{
						maskA = (byte)((maskA * syncObjectEnabled[pathCache + i] + 255) >> 8);
					}

					// The premultiplied value goes into a new local, preA, rather than into
					// tempPreA: tempPreA is set once before the loop, and overwriting it would
					// compound the scaling on every later pixel.
					if (maskA != 0)
					{
						//premult-ing mask
						byte preA = (byte)((tempPreA * maskA + 255) >> 8);

						bSrcR = categoryList[parentValues + i];
						bDstR = bSrcR;
						bInverseOriginalAlpha = (byte)(255 - bResA);
						byte bInverseMask = (byte)(255 - maskA);

						bDstR = (byte)(
							(preA * bSrcR + preA * bInverseOriginalAlpha + bSrcR * bInverseMask + 255) >> 8);
						// Only the value byte is stored; one-byte pixels have no alpha to update.
						categoryList[parentValues + i] = bDstR;
					}
				}
			}
		}

		/// <summary>
		/// Multiply blend for two-byte pixels of a value followed by its alpha, with a two-byte
		/// mask of the same layout per pixel. There is no separate branch for a transparent
		/// destination: destination alpha 0 makes inverseOriginalAlpha 255, so the premultiplied
		/// mask value enters at full weight. The destination value is used as read, without
		/// premultiplying it by its alpha.
		/// </summary>
		internal override void SortActivator(byte[] categoryList, int parentValues, int nodeCache, byte[] variableID, int syncObjectEnabled, byte[] pathCache, int childAddress)
		{
			byte srcR, srcB, dstR, inverseOriginalAlpha;
			byte tempPreA, maskA, srcA;

			for (int i = 0; i < nodeCache; i++)
			{
				if (pathCache[childAddress + i] != 0)
				{
					tempPreA = variableID[syncObjectEnabled + i * 2];
					maskA = variableID[syncObjectEnabled + i * 2 + 1];

					if (pathCache[childAddress + i] < 255)
					{
						maskA = (byte)((maskA * pathCache[childAddress + i] + 255) >> 8);
					}

					if (maskA != 0)
					{
						//premult-ing mask
						tempPreA = (byte)((tempPreA * maskA + 255) >> 8);

						dstR = categoryList[parentValues + i * 2];
						srcA = categoryList[parentValues + i * 2 + 1];
						srcR = dstR;
						// srcB keeps the original destination alpha for the alpha step, because
						// srcA gets overwritten with the result alpha.
						srcB = srcA;

						inverseOriginalAlpha = (byte)(255 - srcA);
						byte inverseMask = (byte)(255 - maskA);

						dstR = (byte)(
							(tempPreA * srcR + tempPreA * inverseOriginalAlpha + srcR * inverseMask + 255) >> 8);

						// Union of the two alphas, computed from the original destination alpha
						// after the value has been blended.
						srcA = (byte)(maskA + srcB - ((maskA * srcB + 255) >> 8));

						categoryList[parentValues + i * 2] = dstR;
						categoryList[parentValues + i * 2 + 1] = srcA;
					}
				}
			}
		}

		/// <summary>
		/// Single-value variant: the low byte of variableID is the value and the next byte is its
		/// alpha; the alpha is re-read for every pixel because coverage scaling overwrites it.
		/// </summary>
		internal override void SortActivator(byte[] categoryList, int parentValues, int nodeCache, int variableID, byte[] syncObjectEnabled,
			int pathCache)
		{
			byte srcR, srcB, dstR, inverseOriginalAlpha;
			byte tempPreA, maskA, srcA;

			tempPreA = (byte)(variableID & 0xFF);

			for (int i = 0; i < nodeCache; i++)
			{
				if (syncObjectEnabled[pathCache + i] != 0)
				{
					maskA = (byte)((variableID >> 8) & 0xFF);

					if (syncObjectEnabled[pathCache + i] < 255)
					{
						maskA = (byte)((maskA * syncObjectEnabled[pathCache + i] + 255) >> 8);
					}

					// Premultiplies into preA instead of tempPreA, because tempPreA is read once
					// before the loop and overwriting it would compound the scaling across pixels.
					if (maskA != 0)
					{
						//premult-ing mask
						byte preA = (byte)((tempPreA * maskA + 255) >> 8);

						dstR = categoryList[parentValues + i * 2];
						srcA = categoryList[parentValues + i * 2 + 1];
						srcR = dstR;
						srcB = srcA;

						inverseOriginalAlpha = (byte)(255 - srcA);
						byte inverseMask = (byte)(255 - maskA);

						dstR = (byte)(
							(preA * srcR + preA * inverseOriginalAlpha + srcR * inverseMask + 255) >> 8);

						srcA = (byte)(maskA + srcB - ((maskA * srcB + 255) >> 8));

						categoryList[parentValues + i * 2] = dstR;
						categoryList[parentValues + i * 2 + 1] = srcA;
					}
				}
			}
		}

		#endregion
	}

	#endregion
}
