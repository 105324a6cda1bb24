/*
 * Overlays a mask colour onto pixel buffers in place, choosing per channel between a multiply-like
 * and a screen-like formula depending on whether the destination channel is below half its alpha.
 * Each operation has a variant that reads one mask colour per pixel and a variant that takes a
 * single packed colour, with a coverage byte per pixel scaling the mask. Zero coverage, or a mask
 * alpha that becomes zero, leaves a pixel untouched. DisableToolbox handles four-channel pixels,
 * packed in ints or stored as four bytes, and also merges alphas; ViewPath handles opaque
 * three-byte pixels; CleanServer handles opaque one-byte pixels. Every formula works on
 * premultiplied values, so operands are premultiplied first.
 */
#region Using directives


#endregion

namespace MivaFen.Render.Mono
{
	#region LineType Categories

	/// <summary>
	/// Declares no fields; each override reads its inputs from the arrays passed in and writes
	/// results back in place at the positions it read.
	/// </summary>
	internal class LineType : TreeNodeHelper
	{
		#region Constructors

		public LineType()
			: base()
		{
		}
		#endregion

		#region Methods

		/// <summary>
		/// Overlay of a per-pixel packed mask colour onto packed 32-bit pixels: variableID from
		/// syncObjectEnabled holds the mask colours, and pathCache from childAddress holds the
		/// coverage bytes. There is no separate transparent-destination case. Destination alpha 0
		/// makes every premultiplied channel 0, so the test 0 &lt; 0 fails, and the second branch
		/// reduces to the premultiplied mask channel.
		/// </summary>
		internal override void DisableToolbox(int[] categoryList, int parentValues, int nodeCache, int[] variableID, int syncObjectEnabled, byte[] pathCache, int childAddress)
		{
			byte srcA, srcB, srcG, srcR, inverseMask;
			byte tempPreR, tempPreB, tempPreG;

			byte maskA, maskPreR, maskPreB, maskPreG;

			for (int i = 0; i < nodeCache; i++)
			{
				if (pathCache[childAddress + i] != 0)
				{
					maskA = (byte)((variableID[syncObjectEnabled + i] >> 24) & 0xFF);
					maskPreR = (byte)((variableID[syncObjectEnabled + i] >> 16) & 0xFF);
					maskPreB = (byte)((variableID[syncObjectEnabled + i] >> 8) & 0xFF);
					maskPreG = (byte)(variableID[syncObjectEnabled + i] & 0xFF);

					// Coverage below 255 scales only the mask alpha here; the mask colour is
					// premultiplied by that scaled alpha just after.
					if (pathCache[childAddress + i] < 255)
					{
						maskA = (byte)((maskA * pathCache[childAddress + i] + 255) >> 8);
					}

					if (maskA != 0)
					{
						tempPreR = (byte)((maskPreR * maskA + 255) >> 8);
						tempPreB = (byte)((maskPreB * maskA + 255) >> 8);
						tempPreG = (byte)((maskPreG * maskA + 255) >> 8);

						srcA = (byte)((categoryList[parentValues + i] >> 24) & 0xFF);
						srcR = (byte)((categoryList[parentValues + i] >> 16) & 0xFF);
						srcB = (byte)((categoryList[parentValues + i] >> 8) & 0xFF);
						srcG = (byte)(categoryList[parentValues + i] & 0xFF);

						// Destination channels are premultiplied so that the comparison with srcA
						// below is the overlay test dest < destAlpha/2.
						byte preR = (byte)((srcR * srcA + 255) >> 8);
						byte preB = (byte)((srcB * srcA + 255) >> 8);
						byte preG = (byte)((srcG * srcA + 255) >> 8);

						// inverseMask holds 255 minus the destination alpha and inverseOriginal
						// holds 255 minus the mask alpha; the formulas below pair them that way.
						inverseMask = (byte)(255 - srcA);
						byte inverseOriginal = (byte)(255 - maskA);

						// When 2*dest < destAlpha the result is 2*mask*dest + mask*(255-destAlpha)
						// + dest*(255-maskAlpha); otherwise it is the screen form
						// mask*(255+destAlpha) + dest*(255+maskAlpha) - 2*dest*mask -
						// destAlpha*maskAlpha, both scaled back by +255 >> 8. E.g. an opaque mask
						// 200 over an opaque 100: since 200 < 255, the result is
						// (2*200*100+255)>>8 = 157.
						srcR = (byte)((2 * preR < srcA
							? 2 * tempPreR * preR + tempPreR * inverseMask + preR * inverseOriginal
							: tempPreR * (255 + srcA) + preR * (255 + maskA) - 2 * preR * tempPreR -
							  srcA * maskA + 255) >> 8);
						srcB = (byte)((2 * preB < srcA
							? 2 * tempPreB * preB + tempPreB * inverseMask + preB * inverseOriginal
							: tempPreB * (255 + srcA) + preB * (255 + maskA) - 2 * preB * tempPreB -
							  srcA * maskA + 255) >> 8);
						srcG = (byte)((2 * preG < srcA
							? 2 * tempPreG * preG + tempPreG * inverseMask + preG * inverseOriginal
							: tempPreG * (255 + srcA) + preG * (255 + maskA) - 2 * preG * tempPreG -
							  srcA * maskA + 255) >> 8);

						// Alpha union, a+b-ab, computed only after the colour step because both
						// overlay branches need the original destination alpha.
						srcA = (byte)(maskA + srcA - ((maskA * srcA + 255) >> 8));

						// Puts alpha back in the top byte; the three colour channels return to the
						// bit positions they were unpacked from.
						categoryList[parentValues + i] = (srcA << 24) + (srcR << 16) + (srcB << 8) + srcG;
					}
				}
			}
		}

		/// <summary>
		/// Single-colour version: one packed colour, variableID, for every pixel, with coverage
		/// from syncObjectEnabled starting at pathCache. All four mask bytes are unpacked inside
		/// the loop, so coverage scaling of maskA never carries over to the next pixel.
		/// </summary>
		internal override void DisableToolbox(int[] categoryList, int parentValues, int nodeCache, int variableID, byte[] syncObjectEnabled, int pathCache)
		{
			byte srcA, srcB, srcG, srcR, inverseMask;
			byte tempPreR, tempPreB, tempPreG, maskA;
			byte maskPreR, maskPreB, maskPreG;

			for (int i = 0; i < nodeCache; i++)
			{
				if (syncObjectEnabled[pathCache + i] != 0)
				{
					maskA = (byte)((variableID >> 24) & 0xFF);
					maskPreR = (byte)((variableID >> 16) & 0xFF);
					maskPreB = (byte)((variableID >> 8) & 0xFF);
					maskPreG = (byte)(variableID & 0xFF);

					if (syncObjectEnabled[pathCache + i] < 255)
					{
						maskA = (byte)((maskA * syncObjectEnabled[pathCache + i] + 255) >> 8);
					}

					if (maskA != 0)
					{
						tempPreR = (byte)((maskPreR * maskA + 255) >> 8);
						tempPreB = (byte)((maskPreB * maskA + 255) >> 8);
						tempPreG = (byte)((maskPreG * maskA + 255) >> 8);

						srcA = (byte)((categoryList[parentValues + i] >> 24) & 0xFF);
						srcR = (byte)((categoryList[parentValues + i] >> 16) & 0xFF);
						srcB = (byte)((categoryList[parentValues + i] >> 8) & 0xFF);
						srcG = (byte)(categoryList[parentValues + i] & 0xFF);

						byte preR = (byte)((srcR * srcA + 255) >> 8);
						byte preB = (byte)((srcB * srcA + 255) >> 8);
						byte preG = (byte)((srcG * srcA + 255) >> 8);

						inverseMask = (byte)(255 - srcA);
						byte inverseOriginal = (byte)(255 - maskA);

						srcR = (byte)((2 * preR < srcA
							? 2 * tempPreR * preR + tempPreR * inverseMask + preR * inverseOriginal
							: tempPreR * (255 + srcA) + preR * (255 + maskA) - 2 * preR * tempPreR -
							  srcA * maskA + 255) >> 8);
						srcB = (byte)((2 * preB < srcA
							? 2 * tempPreB * preB + tempPreB * inverseMask + preB * inverseOriginal
							: tempPreB * (255 + srcA) + preB * (255 + maskA) - 2 * preB * tempPreB -
							  srcA * maskA + 255) >> 8);
						srcG = (byte)((2 * preG < srcA
							? 2 * tempPreG * preG + tempPreG * inverseMask + preG * inverseOriginal
							: tempPreG * (255 + srcA) + preG * (255 + maskA) - 2 * preG * tempPreG -
							  srcA * maskA + 255) >> 8);

						srcA = (byte)(maskA + srcA - ((maskA * srcA + 255) >> 8));

						categoryList[parentValues + i] = (srcA << 24) + (srcR << 16) + (srcB << 8) + srcG;
					}
				}
			}
		}

		/// <summary>
		/// Four-byte version of the per-pixel overlay: destination and mask pixels are three colour
		/// bytes followed by alpha at offset + i*4, and each mask byte is paired with the
		/// destination byte at the same position.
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

						srcR = categoryList[parentValues + i * 4];
						srcB = categoryList[parentValues + i * 4 + 1];
						srcG = categoryList[parentValues + i * 4 + 2];
						srcA = categoryList[parentValues + i * 4 + 3];

						byte preR = (byte)((srcR * srcA + 255) >> 8);
						byte preB = (byte)((srcB * srcA + 255) >> 8);
						byte preG = (byte)((srcG * srcA + 255) >> 8);

						inverseMask = (byte)(255 - srcA);
						byte inverseOriginal = (byte)(255 - maskA);

						srcR = (byte)((2 * preR < srcA
							? 2 * tempPreR * preR + tempPreR * inverseMask + preR * inverseOriginal
							: tempPreR * (255 + srcA) + preR * (255 + maskA) - 2 * preR * tempPreR -
							  srcA * maskA + 255) >> 8);
						srcB = (byte)((2 * preB < srcA
							? 2 * tempPreB * preB + tempPreB * inverseMask + preB * inverseOriginal
							: tempPreB * (255 + srcA) + preB * (255 + maskA) - 2 * preB * tempPreB -
							  srcA * maskA + 255) >> 8);
						srcG = (byte)((2 * preG < srcA
							? 2 * tempPreG * preG + tempPreG * inverseMask + preG * inverseOriginal
							: tempPreG * (255 + srcA) + preG * (255 + maskA) - 2 * preG * tempPreG -
							  srcA * maskA + 255) >> 8);

						srcA = (byte)(maskA + srcA - ((maskA * srcA + 255) >> 8));

						// Stored back in the order read, keeping the four-byte layout.
						categoryList[parentValues + i * 4] = srcR;
						categoryList[parentValues + i * 4 + 1] = srcB;
						categoryList[parentValues + i * 4 + 2] = srcG;
						categoryList[parentValues + i * 4 + 3] = srcA;
					}
				}
			}
		}

		/// <summary>
		/// Four-byte destination with one packed colour: bits 16, 8 and 0 of variableID are paired
		/// with bytes 0, 1 and 2, and the top byte is the mask alpha.
		/// </summary>
		internal override void DisableToolbox(byte[] categoryList, int parentValues, int nodeCache, int variableID, byte[] syncObjectEnabled,
			int pathCache)
		{
			byte srcA, srcB, srcG, srcR, inverseMask;
			byte tempPreR, tempPreB, tempPreG, maskA;
			byte maskPreR, maskPreB, maskPreG;

			for (int i = 0; i < nodeCache; i++)
			{
				if (syncObjectEnabled[pathCache + i] != 0)
				{
					maskA = (byte)((variableID >> 24) & 0xFF);
					maskPreR = (byte)((variableID >> 16) & 0xFF);
					maskPreB = (byte)((variableID >> 8) & 0xFF);
					maskPreG = (byte)(variableID & 0xFF);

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

						byte preR = (byte)((srcR * srcA + 255) >> 8);
						byte preB = (byte)((srcB * srcA + 255) >> 8);
						byte preG = (byte)((srcG * srcA + 255) >> 8);

						inverseMask = (byte)(255 - srcA);
						byte inverseOriginal = (byte)(255 - maskA);

						srcR = (byte)((2 * preR < srcA
							? 2 * tempPreR * preR + tempPreR * inverseMask + preR * inverseOriginal
							: tempPreR * (255 + srcA) + preR * (255 + maskA) - 2 * preR * tempPreR -
							  srcA * maskA + 255) >> 8);
						srcB = (byte)((2 * preB < srcA
							? 2 * tempPreB * preB + tempPreB * inverseMask + preB * inverseOriginal
							: tempPreB * (255 + srcA) + preB * (255 + maskA) - 2 * preB * tempPreB -
							  srcA * maskA + 255) >> 8);
						srcG = (byte)((2 * preG < srcA
							? 2 * tempPreG * preG + tempPreG * inverseMask + preG * inverseOriginal
							: tempPreG * (255 + srcA) + preG * (255 + maskA) - 2 * preG * tempPreG -
							  srcA * maskA + 255) >> 8);

						// As in the other overloads, the destination alpha is replaced only after
						// the three colour channels have used its old value.
						srcA = (byte)(maskA + srcA - ((maskA * srcA + 255) >> 8));

						categoryList[parentValues + i * 4] = srcR;
						categoryList[parentValues + i * 4 + 1] = srcB;
						categoryList[parentValues + i * 4 + 2] = srcG;
						categoryList[parentValues + i * 4 + 3] = srcA;
					}
				}
			}
		}

		/// <summary>
		/// Overlay onto an opaque three-byte row; the source buffer's colour channels are
		/// premultiplied by their alpha first.
		/// </summary>
		internal override void ViewPath(byte[] categoryList, int parentValues, int nodeCache, byte[] variableID, int syncObjectEnabled, byte[] pathCache, int childAddress)
		{
			// Fixed at 255 because the three-byte destination has no alpha byte and counts as
			// opaque; this makes inverseOriginalAlpha 0 below.
			byte resA = 255;
			byte srcR, srcB, srcG, dstR, dstG, dstB, maskA;
			byte maskPreR, maskPreB, maskPreG;

			for (int i = 0; i < nodeCache; i++)
			{
				if (pathCache[childAddress + i] != 0)
				{
					maskPreR = variableID[syncObjectEnabled + i * 4];
					maskPreG = variableID[syncObjectEnabled + i * 4 + 1];
					maskPreB = variableID[syncObjectEnabled + i * 4 + 2];
					maskA = variableID[syncObjectEnabled + i * 4 + 3];
					// The mask colour is premultiplied before coverage is applied, and coverage
					// then scales colour and alpha alike, so each channel stays at or below maskA.
					maskPreR = (byte)((maskPreR * maskA + 255) >> 8);
					maskPreG = (byte)((maskPreG * maskA + 255) >> 8);
					maskPreB = (byte)((maskPreB * maskA + 255) >> 8);

					if (pathCache[childAddress + i] < 255)
					{
						// E.g. coverage 128 turns a premultiplied channel of 200 into
						// (25600+255)>>8 = 100 and an alpha of 255 into 128, so colour and alpha
						// shrink together.
						maskPreR = (byte)((maskPreR * pathCache[childAddress + i] + 255) >> 8);
						maskPreB = (byte)((maskPreB * pathCache[childAddress + i] + 255) >> 8);
						maskPreG = (byte)((maskPreG * pathCache[childAddress + i] + 255) >> 8);
						maskA = (byte)((maskA * pathCache[childAddress + i] + 255) >> 8);
					}

					// A mask alpha of zero after coverage leaves the pixel unchanged.
					if (maskA != 0)
					{
						dstR = categoryList[parentValues + i * 3];
						dstG = categoryList[parentValues + i * 3 + 1];
						dstB = categoryList[parentValues + i * 3 + 2];
						srcR = dstR;
						srcG = dstG;
						srcB = dstB;

						byte inverseOriginalAlpha = (byte)(255 - resA);
						byte inverseMask = (byte)(255 - maskA);

						// temp is maskA times the destination alpha, the last term of the screen
						// branch; because resA is 255 it is maskA*255.
						int temp = maskA * resA;

						// The premultiplied source colour never exceeds its alpha, so the screen
						// branch stays within range.
						dstR = (byte)((2 * srcR < resA
							? 2 * maskPreR * srcR + maskPreR * inverseOriginalAlpha + srcR * inverseMask
							: temp - 2 * (resA - srcR) * (maskA - maskPreR) + maskPreR * inverseOriginalAlpha +
							  srcR * inverseMask + 255) >> 8);
						// A destination below 128 (2*dest < 255) takes the multiply-like branch,
						// anything else the screen branch. Screen example: mask 128 at alpha 255
						// over 200 gives (65025 - 2*55*127 + 255)>>8 = 51310>>8 = 200.
						dstG = (byte)((2 * srcG < resA
							? 2 * maskPreG * srcG + maskPreG * inverseOriginalAlpha + srcG * inverseMask
							: temp - 2 * (resA - srcG) * (maskA - maskPreG) + maskPreG * inverseOriginalAlpha +
							  srcG * inverseMask + 255) >> 8);
						dstB = (byte)((2 * srcB < resA
							? 2 * maskPreB * srcB + maskPreB * inverseOriginalAlpha + srcB * inverseMask
							: temp - 2 * (resA - srcB) * (maskA - maskPreB) + maskPreB * inverseOriginalAlpha +
							  srcB * inverseMask + 255) >> 8);

						// Only the three colour bytes are written; the row has no alpha to update.
						categoryList[parentValues + i * 3] = dstR;
						categoryList[parentValues + i * 3 + 1] = dstG;
						categoryList[parentValues + i * 3 + 2] = dstB;
					}
				}
			}
		}

		/// <summary>
		/// Single-colour version: variableID holds the mask alpha in the top byte and the colours
		/// for bytes 0, 1 and 2 in bits 16, 8 and 0. Every mask value is rebuilt inside the loop
		/// because the premultiply and coverage steps overwrite it for each pixel.
		/// </summary>
		internal override void ViewPath(byte[] categoryList, int parentValues, int nodeCache, int variableID, byte[] syncObjectEnabled,
			int pathCache)
		{
			byte resA = 255;
			byte srcR, srcB, srcG, dstR, dstG, dstB;
			byte maskA;
			byte maskPreR, maskPreB, maskPreG;

			for (int i = 0; i < nodeCache; i++)
			{
				if (syncObjectEnabled[pathCache + i] != 0)
				{
					maskA = (byte)((variableID >> 24) & 0xFF);
					maskPreR = (byte)((variableID >> 16) & 0xFF);
					maskPreG = (byte)((variableID >> 8) & 0xFF);
					maskPreB = (byte)(variableID & 0xFF);
					// Premultiplied before the coverage step, as in the per-pixel overload, so
					// each mask channel stays at or below maskA.
					maskPreR = (byte)((maskPreR * maskA + 255) >> 8);
					maskPreG = (byte)((maskPreG * maskA + 255) >> 8);
					maskPreB = (byte)((maskPreB * maskA + 255) >> 8);

					if (syncObjectEnabled[pathCache + i] < 255)
					{
						maskPreR = (byte)((maskPreR * syncObjectEnabled[pathCache + i] + 255) >> 8);
						maskPreB = (byte)((maskPreB * syncObjectEnabled[pathCache + i] + 255) >> 8);
						maskPreG = (byte)((maskPreG * syncObjectEnabled[pathCache + i] + 255) >> 8);
						maskA = (byte)((maskA * syncObjectEnabled[pathCache + i] + 255) >> 8);
					}

					if (maskA != 0)
					{
						dstR = categoryList[parentValues + i * 3];
						dstG = categoryList[parentValues + i * 3 + 1];
						dstB = categoryList[parentValues + i * 3 + 2];
						srcR = dstR;
						srcG = dstG;
						srcB = dstB;

						byte inverseOriginalAlpha = (byte)(255 - resA);
						byte inverseMask = (byte)(255 - maskA);

						int temp = maskA * resA;

						dstR = (byte)((2 * srcR < resA
							? 2 * maskPreR * srcR + maskPreR * inverseOriginalAlpha + srcR * inverseMask
							: temp - 2 * (resA - srcR) * (maskA - maskPreR) + maskPreR * inverseOriginalAlpha +
							  srcR * inverseMask + 255) >> 8);
						dstG = (byte)((2 * srcG < resA
							? 2 * maskPreG * srcG + maskPreG * inverseOriginalAlpha + srcG * inverseMask
							: temp - 2 * (resA - srcG) * (maskA - maskPreG) + maskPreG * inverseOriginalAlpha +
							  srcG * inverseMask + 255) >> 8);
						dstB = (byte)((2 * srcB < resA
							? 2 * maskPreB * srcB + maskPreB * inverseOriginalAlpha + srcB * inverseMask
							: temp - 2 * (resA - srcB) * (maskA - maskPreB) + maskPreB * inverseOriginalAlpha +
							  srcB * inverseMask + 255) >> 8);

						categoryList[parentValues + i * 3] = dstR;
						categoryList[parentValues + i * 3 + 1] = dstG;
						categoryList[parentValues + i * 3 + 2] = dstB;
					}
				}
			}
		}

		/// <summary>
		/// Gray overlay from a two-byte buffer of gray followed by alpha; the gray value is
		/// premultiplied by its alpha and scaled by coverage too, keeping it premultiplied.
		/// </summary>
		internal override void CleanServer(byte[] categoryList, int parentValues, int nodeCache, byte[] variableID, int syncObjectEnabled, byte[] pathCache, int childAddress)
		{
			// Fixed at 255 because one-byte destination pixels carry no alpha; this zeroes
			// inverseOriginalAlpha and makes temp equal maskA*255.
			const byte resA = 255;
			byte srcR, dstR;
			byte maskA, tempPreA;

			for (int i = 0; i < nodeCache; i++)
			{
				if (pathCache[childAddress + i] != 0)
				{
					tempPreA = variableID[syncObjectEnabled + i * 2];
					maskA = variableID[syncObjectEnabled + i * 2 + 1];
					// The value is premultiplied before coverage, and coverage then scales value
					// and alpha together, keeping tempPreA at or below maskA as the screen branch
					// expects.
					tempPreA = (byte)((tempPreA * maskA + 255) >> 8);

					if (pathCache[childAddress + i] < 255)
					{
						tempPreA = (byte)((tempPreA * pathCache[childAddress + i] + 255) >> 8);
						maskA = (byte)((maskA * pathCache[childAddress + i] + 255) >> 8);
					}

					if (maskA != 0)
					{
						srcR = categoryList[parentValues + i];

						byte inverseOriginalAlpha = (byte)(255 - resA);
						byte inverseMask = (byte)(255 - maskA);

						int temp = maskA * resA;
						// The overlay test is on the destination byte alone. Below 128 the result
						// is 2*value*dest + dest*(255-maskA); otherwise the screen form applies.
						// E.g. value 255 at alpha 255 over 100 gives (2*255*100+255)>>8 = 200.
						dstR = (byte)((2 * srcR < resA
							? 2 * tempPreA * srcR + tempPreA * inverseOriginalAlpha + srcR * inverseMask
							: temp - 2 * (resA - srcR) * (maskA - tempPreA) + tempPreA * inverseOriginalAlpha +
							  srcR * inverseMask + 255) >> 8);

						categoryList[parentValues + i] = dstR;
					}
				}
			}
		}

		/// <summary>
		/// Single-value variant: the low byte of variableID is the value and the next byte is its
		/// alpha. Both are re-read for every pixel so that premultiplying and coverage scaling do
		/// not accumulate across pixels.
		/// </summary>
		internal override void CleanServer(byte[] categoryList, int parentValues, int nodeCache, int variableID, byte[] syncObjectEnabled,
			int pathCache)
		{
			const byte resA = 255;
			byte srcR, dstR;
			byte maskA, tempPreA;

			for (int i = 0; i < nodeCache; i++)
			{
				if (syncObjectEnabled[pathCache + i] != 0)
				{
					tempPreA = (byte)(variableID & 0xFF);
					maskA = (byte)((variableID >> 8) & 0xFF);
					tempPreA = (byte)((tempPreA * maskA + 255) >> 8);

					if (syncObjectEnabled[pathCache + i] < 255)
					{
						// Value and alpha are scaled by the same coverage; neither line reads the
						// other's result, so their order does not matter.
						maskA = (byte)((maskA * syncObjectEnabled[pathCache + i] + 255) >> 8);
						tempPreA = (byte)((tempPreA * syncObjectEnabled[pathCache + i] + 255) >> 8);
					}

					if (maskA != 0)
					{
						srcR = categoryList[parentValues + i];

						byte inverseOriginalAlpha = (byte)(255 - resA);
						byte inverseMask = (byte)(255 - maskA);

						int temp = maskA * resA;
						dstR = (byte)((2 * srcR < resA
							? 2 * tempPreA * srcR + tempPreA * inverseOriginalAlpha + srcR * inverseMask
							: temp - 2 * (resA - srcR) * (maskA - tempPreA) + tempPreA * inverseOriginalAlpha +
							  srcR * inverseMask + 255) >> 8);

						// Only the value byte is stored; the destination stays opaque.
						categoryList[parentValues + i] = dstR;
					}
				}
			}
		}

		#endregion
	}

	#endregion
}
