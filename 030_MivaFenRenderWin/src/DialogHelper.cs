/*
 * Applies the blend described on the class to three destination layouts. Each layout has a
 * per-pixel source form and a solid-colour form, and all of them are weighted by a byte coverage
 * mask. InsertMethod writes four-channel pixels, either packed ARGB ints or bytes in R, G, B, A
 * order, and combines alpha as Sa + Da - Sa * Da. OrderDockingPane writes three-byte RGB pixels
 * and ConnectActivity writes one-byte gray pixels; both fix the destination alpha at 255 and never
 * store an alpha. Every method works in place over wrapperCount pixels, skipping pixels with zero
 * coverage or zero scaled source alpha.
 */
namespace MivaFen.Render.Win
{
	/// <summary>
	/// Hard light blend. Coverage scales the source alpha and colour channels together. The
	/// formulas branch on 2*s &lt; Sa, so each colour channel must stay no greater than its alpha.
	/// </summary>
	internal class DialogHelper : ToolboxCollection
	{
		public DialogHelper()
		{
		}

		/// <summary>
		/// Per-pixel form on packed ARGB ints: source at handlerHandle + i, destination at lastPath
		/// + i, coverage at wrapperMap[rootUrl + i].
		/// </summary>
		internal override void InsertMethod(int[] lastFont, int lastPath, int wrapperCount, int[] propStoreHeader, int handlerHandle, byte[] wrapperMap, int rootUrl)
		{

			int i = 0;
			// Pixels are visited in order with no early exit, so a wrapperCount of zero or less
			// changes nothing.
			while (i < wrapperCount)
			{
				if (wrapperMap[rootUrl + i] != 0)
				{
					byte srcA = (byte)(propStoreHeader[handlerHandle + i] >> 24 & 255);
					byte srcR = (byte)(propStoreHeader[handlerHandle + i] >> 16 & 255);
					byte srcG = (byte)(propStoreHeader[handlerHandle + i] >> 8 & 255);
					byte srcB = (byte)(propStoreHeader[handlerHandle + i] & 255);
					// Coverage 255 leaves the source channels unscaled.
					if (wrapperMap[rootUrl + i] < 255)
					{
						// Alpha and colour are scaled alike; for example alpha 255 at coverage 64
						// gives (16320 + 255) >> 8 = 64.
						srcA = (byte)(srcA * wrapperMap[rootUrl + i] + 255 >> 8);
						srcR = (byte)(srcR * wrapperMap[rootUrl + i] + 255 >> 8);
						srcG = (byte)(srcG * wrapperMap[rootUrl + i] + 255 >> 8);
						srcB = (byte)(srcB * wrapperMap[rootUrl + i] + 255 >> 8);
					}
					// Pixels whose scaled source alpha is zero are skipped, leaving the
					// destination as it was.
					if (srcA != 0)
					{
						// Destination channels are read only after the source passes both checks,
						// so skipped pixels are never read or written.
						byte dstA = (byte)(lastFont[lastPath + i] >> 24 & 255);
						byte dstR = (byte)(lastFont[lastPath + i] >> 16 & 255);
						byte dstG = (byte)(lastFont[lastPath + i] >> 8 & 255);
						byte dstB = (byte)(lastFont[lastPath + i] & 255);
						byte invDstA = (byte)(255 - dstA);
						byte invSrcA = (byte)(255 - srcA);
						// alphaProduct is Sa * Da on a 0 to 65025 scale and is shared by the three
						// channel formulas.
						int alphaProduct = srcA * dstA;

						// Dark source channels, where 2 * s < Sa, take the multiply branch; with
						// both alphas 255, s = 50 over d = 200 gives 20000 >> 8 = 78. Light
						// channels take the screen branch; s = 200 over d = 100 gives (65025 - 2 *
						// 155 * 55 + 255) >> 8 = 188.
						dstR = (byte)(((2 * srcR < srcA) ? (2 * srcR * dstR + srcR * invDstA + dstR * invSrcA) : (alphaProduct - 2 * (dstA - dstR) * (srcA - srcR) + srcR * invDstA + dstR * invSrcA + 255)) >> 8);
						dstG = (byte)(((2 * srcG < srcA) ? (2 * srcG * dstG + srcG * invDstA + dstG * invSrcA) : (alphaProduct - 2 * (dstA - dstG) * (srcA - srcG) + srcG * invDstA + dstG * invSrcA + 255)) >> 8);
						dstB = (byte)(((2 * srcB < srcA) ? (2 * srcB * dstB + srcB * invDstA + dstB * invSrcA) : (alphaProduct - 2 * (dstA - dstB) * (srcA - srcB) + srcB * invDstA + dstB * invSrcA + 255)) >> 8);
						// Alpha union with rounding: Sa = 255 and Da = 40 give 295 - ((10200 +
						// 255) >> 8) = 255, so a full alpha on either side stays full.
						dstA = (byte)(srcA + dstA - (srcA * dstA + 255 >> 8));
						// Repacks with alpha in the top byte, the same layout it was read from.
						lastFont[lastPath + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
					}
				}
				i++;
			}
		}

		/// <summary>
		/// Solid-colour form: propStoreHeader is one packed ARGB colour and handlerHandle holds the
		/// coverage bytes, read at wrapperMap + i.
		/// </summary>
		internal override void InsertMethod(int[] lastFont, int lastPath, int wrapperCount, int propStoreHeader, byte[] handlerHandle, int wrapperMap)
		{

			int i = 0;
			while (i < wrapperCount)
			{
				if (handlerHandle[wrapperMap + i] != 0)
				{
					// The colour is unpacked inside the loop because the coverage step overwrites
					// these locals for each pixel.
					byte srcA = (byte)(propStoreHeader >> 24 & 255);
					byte srcR = (byte)(propStoreHeader >> 16 & 255);
					byte srcG = (byte)(propStoreHeader >> 8 & 255);
					byte srcB = (byte)(propStoreHeader & 255);
					if (handlerHandle[wrapperMap + i] < 255)
					{
						srcA = (byte)(srcA * handlerHandle[wrapperMap + i] + 255 >> 8);
						srcR = (byte)(srcR * handlerHandle[wrapperMap + i] + 255 >> 8);
						srcG = (byte)(srcG * handlerHandle[wrapperMap + i] + 255 >> 8);
						srcB = (byte)(srcB * handlerHandle[wrapperMap + i] + 255 >> 8);
					}
					if (srcA != 0)
					{
						byte dstA = (byte)(lastFont[lastPath + i] >> 24 & 255);
						byte dstR = (byte)(lastFont[lastPath + i] >> 16 & 255);
						byte dstG = (byte)(lastFont[lastPath + i] >> 8 & 255);
						byte dstB = (byte)(lastFont[lastPath + i] & 255);
						byte invDstA = (byte)(255 - dstA);
						byte invSrcA = (byte)(255 - srcA);
						int alphaProduct = srcA * dstA;

						dstR = (byte)(((2 * srcR < srcA) ? (2 * srcR * dstR + srcR * invDstA + dstR * invSrcA) : (alphaProduct - 2 * (dstA - dstR) * (srcA - srcR) + srcR * invDstA + dstR * invSrcA + 255)) >> 8);
						dstG = (byte)(((2 * srcG < srcA) ? (2 * srcG * dstG + srcG * invDstA + dstG * invSrcA) : (alphaProduct - 2 * (dstA - dstG) * (srcA - srcG) + srcG * invDstA + dstG * invSrcA + 255)) >> 8);
						dstB = (byte)(((2 * srcB < srcA) ? (2 * srcB * dstB + srcB * invDstA + dstB * invSrcA) : (alphaProduct - 2 * (dstA - dstB) * (srcA - srcB) + srcB * invDstA + dstB * invSrcA + 255)) >> 8);
						dstA = (byte)(srcA + dstA - (srcA * dstA + 255 >> 8));
						lastFont[lastPath + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
					}
				}
				i++;
			}
		}

		/// <summary>
		/// Four-byte buffers in R, G, B, A order: pixel i occupies lastPath + 4 * i in the
		/// destination and handlerHandle + 4 * i in the source, while coverage stays one byte per
		/// pixel.
		/// </summary>
		internal override void InsertMethod(byte[] lastFont, int lastPath, int wrapperCount, byte[] propStoreHeader, int handlerHandle, byte[] wrapperMap, int rootUrl)
		{

			int i = 0;
			while (i < wrapperCount)
			{
				if (wrapperMap[rootUrl + i] != 0)
				{
					byte srcR = propStoreHeader[handlerHandle + 4 * i];
					byte srcG = propStoreHeader[handlerHandle + 4 * i + 1];
					byte srcB = propStoreHeader[handlerHandle + 4 * i + 2];
					byte srcA = propStoreHeader[handlerHandle + 4 * i + 3];
					if (wrapperMap[rootUrl + i] < 255)
					{
						srcA = (byte)(srcA * wrapperMap[rootUrl + i] + 255 >> 8);
						srcR = (byte)(srcR * wrapperMap[rootUrl + i] + 255 >> 8);
						srcG = (byte)(srcG * wrapperMap[rootUrl + i] + 255 >> 8);
						srcB = (byte)(srcB * wrapperMap[rootUrl + i] + 255 >> 8);
					}
					if (srcA != 0)
					{
						byte dstR = lastFont[lastPath + 4 * i];
						byte dstG = lastFont[lastPath + 4 * i + 1];
						byte dstB = lastFont[lastPath + 4 * i + 2];
						// Alpha is the fourth byte here, whereas in the packed ints it is the top
						// byte.
						byte dstA = lastFont[lastPath + 4 * i + 3];
						byte invDstA = (byte)(255 - dstA);
						byte invSrcA = (byte)(255 - srcA);
						int alphaProduct = srcA * dstA;

						dstR = (byte)(((2 * srcR < srcA) ? (2 * srcR * dstR + srcR * invDstA + dstR * invSrcA) : (alphaProduct - 2 * (dstA - dstR) * (srcA - srcR) + srcR * invDstA + dstR * invSrcA + 255)) >> 8);
						dstG = (byte)(((2 * srcG < srcA) ? (2 * srcG * dstG + srcG * invDstA + dstG * invSrcA) : (alphaProduct - 2 * (dstA - dstG) * (srcA - srcG) + srcG * invDstA + dstG * invSrcA + 255)) >> 8);
						dstB = (byte)(((2 * srcB < srcA) ? (2 * srcB * dstB + srcB * invDstA + dstB * invSrcA) : (alphaProduct - 2 * (dstA - dstB) * (srcA - srcB) + srcB * invDstA + dstB * invSrcA + 255)) >> 8);
						dstA = (byte)(srcA + dstA - (srcA * dstA + 255 >> 8));
						lastFont[lastPath + 4 * i] = dstR;
						lastFont[lastPath + 4 * i + 1] = dstG;
						lastFont[lastPath + 4 * i + 2] = dstB;
						lastFont[lastPath + 4 * i + 3] = dstA;
					}
				}
				i++;
			}
		}

		/// <summary>
		/// Solid ARGB colour into a four-byte R, G, B, A buffer; only the unpacking differs from
		/// the per-pixel byte form.
		/// </summary>
		internal override void InsertMethod(byte[] lastFont, int lastPath, int wrapperCount, int propStoreHeader, byte[] handlerHandle, int wrapperMap)
		{

			int i = 0;
			while (i < wrapperCount)
			{
				if (handlerHandle[wrapperMap + i] != 0)
				{
					byte srcA = (byte)(propStoreHeader >> 24 & 255);
					byte srcR = (byte)(propStoreHeader >> 16 & 255);
					byte srcG = (byte)(propStoreHeader >> 8 & 255);
					byte srcB = (byte)(propStoreHeader & 255);
					if (handlerHandle[wrapperMap + i] < 255)
					{
						srcA = (byte)(srcA * handlerHandle[wrapperMap + i] + 255 >> 8);
						srcR = (byte)(srcR * handlerHandle[wrapperMap + i] + 255 >> 8);
						srcG = (byte)(srcG * handlerHandle[wrapperMap + i] + 255 >> 8);
						srcB = (byte)(srcB * handlerHandle[wrapperMap + i] + 255 >> 8);
					}
					if (srcA != 0)
					{
						byte dstR = lastFont[lastPath + 4 * i];
						byte dstG = lastFont[lastPath + 4 * i + 1];
						byte dstB = lastFont[lastPath + 4 * i + 2];
						byte dstA = lastFont[lastPath + 4 * i + 3];
						byte invDstA = (byte)(255 - dstA);
						byte invSrcA = (byte)(255 - srcA);
						int alphaProduct = srcA * dstA;

						dstR = (byte)(((2 * srcR < srcA) ? (2 * srcR * dstR + srcR * invDstA + dstR * invSrcA) : (alphaProduct - 2 * (dstA - dstR) * (srcA - srcR) + srcR * invDstA + dstR * invSrcA + 255)) >> 8);
						dstG = (byte)(((2 * srcG < srcA) ? (2 * srcG * dstG + srcG * invDstA + dstG * invSrcA) : (alphaProduct - 2 * (dstA - dstG) * (srcA - srcG) + srcG * invDstA + dstG * invSrcA + 255)) >> 8);
						dstB = (byte)(((2 * srcB < srcA) ? (2 * srcB * dstB + srcB * invDstA + dstB * invSrcA) : (alphaProduct - 2 * (dstA - dstB) * (srcA - srcB) + srcB * invDstA + dstB * invSrcA + 255)) >> 8);
						dstA = (byte)(srcA + dstA - (srcA * dstA + 255 >> 8));
						lastFont[lastPath + 4 * i] = dstR;
						lastFont[lastPath + 4 * i + 1] = dstG;
						lastFont[lastPath + 4 * i + 2] = dstB;
						lastFont[lastPath + 4 * i + 3] = dstA;
					}
				}
				i++;
			}
		}

		/// <summary>
		/// Three-byte destination: pixel i is stored at lastPath + 3 * i as R, G, B with no alpha,
		/// while the source keeps four bytes per pixel in R, G, B, A order.
		/// </summary>
		internal override void OrderDockingPane(byte[] lastFont, int lastPath, int wrapperCount, byte[] propStoreHeader, int handlerHandle, byte[] wrapperMap, int rootUrl)
		{
			// The destination is treated as fully opaque, so invDstA is 0 and the s * (1 - Da)
			// terms drop out; this value stays fixed for the whole loop.
			byte dstA = byte.MaxValue;

			int i = 0;
			while (i < wrapperCount)
			{
				if (wrapperMap[rootUrl + i] != 0)
				{
					byte srcR = propStoreHeader[handlerHandle + 4 * i];
					byte srcG = propStoreHeader[handlerHandle + 4 * i + 1];
					byte srcB = propStoreHeader[handlerHandle + 4 * i + 2];
					byte srcA = propStoreHeader[handlerHandle + 4 * i + 3];
					if (wrapperMap[rootUrl + i] < 255)
					{
						srcA = (byte)(srcA * wrapperMap[rootUrl + i] + 255 >> 8);
						srcR = (byte)(srcR * wrapperMap[rootUrl + i] + 255 >> 8);
						srcG = (byte)(srcG * wrapperMap[rootUrl + i] + 255 >> 8);
						srcB = (byte)(srcB * wrapperMap[rootUrl + i] + 255 >> 8);
					}
					if (srcA != 0)
					{
						byte dstR = lastFont[lastPath + 3 * i];
						byte dstG = lastFont[lastPath + 3 * i + 1];
						byte dstB = lastFont[lastPath + 3 * i + 2];
						byte invDstA = (byte)(255 - dstA);
						byte invSrcA = (byte)(255 - srcA);
						// With dstA fixed at 255, alphaProduct is srcA * 255.
						int alphaProduct = srcA * dstA;

						// For srcA = 128, s = 100 and d = 60, 2 * s is not below Sa, so the screen
						// branch gives (32640 - 2 * 195 * 28 + 60 * 127 + 255) >> 8 = 115.
						dstR = (byte)(((2 * srcR < srcA) ? (2 * srcR * dstR + srcR * invDstA + dstR * invSrcA) : (alphaProduct - 2 * (dstA - dstR) * (srcA - srcR) + srcR * invDstA + dstR * invSrcA + 255)) >> 8);
						dstG = (byte)(((2 * srcG < srcA) ? (2 * srcG * dstG + srcG * invDstA + dstG * invSrcA) : (alphaProduct - 2 * (dstA - dstG) * (srcA - srcG) + srcG * invDstA + dstG * invSrcA + 255)) >> 8);
						dstB = (byte)(((2 * srcB < srcA) ? (2 * srcB * dstB + srcB * invDstA + dstB * invSrcA) : (alphaProduct - 2 * (dstA - dstB) * (srcA - srcB) + srcB * invDstA + dstB * invSrcA + 255)) >> 8);
						// No alpha byte is written, so the buffer keeps its three-byte stride.
						lastFont[lastPath + 3 * i] = dstR;
						lastFont[lastPath + 3 * i + 1] = dstG;
						lastFont[lastPath + 3 * i + 2] = dstB;
					}
				}
				i++;
			}
		}

		/// <summary>
		/// Solid packed ARGB colour into the three-byte RGB buffer, with coverage read from
		/// handlerHandle at wrapperMap + i.
		/// </summary>
		internal override void OrderDockingPane(byte[] lastFont, int lastPath, int wrapperCount, int propStoreHeader, byte[] handlerHandle, int wrapperMap)
		{
			byte dstA = byte.MaxValue;

			int i = 0;
			while (i < wrapperCount)
			{
				if (handlerHandle[wrapperMap + i] != 0)
				{
					byte srcA = (byte)(propStoreHeader >> 24 & 255);
					byte srcR = (byte)(propStoreHeader >> 16 & 255);
					byte srcG = (byte)(propStoreHeader >> 8 & 255);
					byte srcB = (byte)(propStoreHeader & 255);
					if (handlerHandle[wrapperMap + i] < 255)
					{
						srcA = (byte)(srcA * handlerHandle[wrapperMap + i] + 255 >> 8);
						srcR = (byte)(srcR * handlerHandle[wrapperMap + i] + 255 >> 8);
						srcG = (byte)(srcG * handlerHandle[wrapperMap + i] + 255 >> 8);
						srcB = (byte)(srcB * handlerHandle[wrapperMap + i] + 255 >> 8);
					}
					if (srcA != 0)
					{
						// Same three-byte stride as the per-pixel form, with dstA still fixed at
						// 255.
						byte dstR = lastFont[lastPath + 3 * i];
						byte dstG = lastFont[lastPath + 3 * i + 1];
						byte dstB = lastFont[lastPath + 3 * i + 2];
						byte invDstA = (byte)(255 - dstA);
						byte invSrcA = (byte)(255 - srcA);
						int alphaProduct = srcA * dstA;

						dstR = (byte)(((2 * srcR < srcA) ? (2 * srcR * dstR + srcR * invDstA + dstR * invSrcA) : (alphaProduct - 2 * (dstA - dstR) * (srcA - srcR) + srcR * invDstA + dstR * invSrcA + 255)) >> 8);
						dstG = (byte)(((2 * srcG < srcA) ? (2 * srcG * dstG + srcG * invDstA + dstG * invSrcA) : (alphaProduct - 2 * (dstA - dstG) * (srcA - srcG) + srcG * invDstA + dstG * invSrcA + 255)) >> 8);
						dstB = (byte)(((2 * srcB < srcA) ? (2 * srcB * dstB + srcB * invDstA + dstB * invSrcA) : (alphaProduct - 2 * (dstA - dstB) * (srcA - srcB) + srcB * invDstA + dstB * invSrcA + 255)) >> 8);
						lastFont[lastPath + 3 * i] = dstR;
						lastFont[lastPath + 3 * i + 1] = dstG;
						lastFont[lastPath + 3 * i + 2] = dstB;
					}
				}
				i++;
			}
		}

		/// <summary>
		/// Gray destination: the source holds two bytes per pixel, gray then alpha, at
		/// handlerHandle + 2 * i, and the destination holds one byte at lastPath + i.
		/// </summary>
		internal override void ConnectActivity(byte[] lastFont, int lastPath, int wrapperCount, byte[] propStoreHeader, int handlerHandle, byte[] wrapperMap, int rootUrl)
		{
			// The gray destination is also treated as opaque, so only the source alpha shapes the
			// result.
			byte dstA = byte.MaxValue;

			int i = 0;
			while (i < wrapperCount)
			{
				if (wrapperMap[rootUrl + i] != 0)
				{
					byte srcGray = propStoreHeader[handlerHandle + 2 * i];
					byte srcA = propStoreHeader[handlerHandle + 2 * i + 1];
					if (wrapperMap[rootUrl + i] < 255)
					{
						srcA = (byte)(srcA * wrapperMap[rootUrl + i] + 255 >> 8);
						srcGray = (byte)(srcGray * wrapperMap[rootUrl + i] + 255 >> 8);
					}
					if (srcA != 0)
					{
						// The gray buffer has one byte per pixel with no alpha, so pixel i is
						// simply lastPath + i.
						byte dstGray = lastFont[lastPath + i];
						byte invDstA = (byte)(255 - dstA);
						byte invSrcA = (byte)(255 - srcA);
						int alphaProduct = srcA * dstA;

						// Same two-branch rule as the colour channels, applied once; with srcA =
						// 255, gray 50 over 200 gives 78 and gray 200 over 100 gives 188.
						dstGray = (byte)(((2 * srcGray < srcA) ? (2 * srcGray * dstGray + srcGray * invDstA + dstGray * invSrcA) : (alphaProduct - 2 * (dstA - dstGray) * (srcA - srcGray) + srcGray * invDstA + dstGray * invSrcA + 255)) >> 8);
						lastFont[lastPath + i] = dstGray;
					}
				}
				i++;
			}
		}

		/// <summary>
		/// Solid gray form: propStoreHeader carries alpha in bits 8 to 15 and gray in the low byte;
		/// bits above 15 are ignored.
		/// </summary>
		internal override void ConnectActivity(byte[] lastFont, int lastPath, int wrapperCount, int propStoreHeader, byte[] handlerHandle, int wrapperMap)
		{
			byte dstA = byte.MaxValue;

			int i = 0;
			while (i < wrapperCount)
			{
				if (handlerHandle[wrapperMap + i] != 0)
				{
					// Alpha comes from the second byte and gray from the lowest byte, unlike the
					// ARGB colours unpacked elsewhere.
					byte srcA = (byte)(propStoreHeader >> 8 & 255);
					byte srcGray = (byte)(propStoreHeader & 255);
					if (handlerHandle[wrapperMap + i] < 255)
					{
						srcA = (byte)(srcA * handlerHandle[wrapperMap + i] + 255 >> 8);
						srcGray = (byte)(srcGray * handlerHandle[wrapperMap + i] + 255 >> 8);
					}
					if (srcA != 0)
					{
						byte dstGray = lastFont[lastPath + i];
						byte invDstA = (byte)(255 - dstA);
						byte invSrcA = (byte)(255 - srcA);
						int alphaProduct = srcA * dstA;

						dstGray = (byte)(((2 * srcGray < srcA) ? (2 * srcGray * dstGray + srcGray * invDstA + dstGray * invSrcA) : (alphaProduct - 2 * (dstA - dstGray) * (srcA - srcGray) + srcGray * invDstA + dstGray * invSrcA + 255)) >> 8);
						lastFont[lastPath + i] = dstGray;
					}
				}
				i++;
			}
		}


	}
}
