/*
 * Blends source pixels into a destination buffer in place, using the exclusion blend on
 * premultiplied colour and weighting each pixel by a byte coverage mask. The four InsertMethod
 * overloads cover two destination layouts: one int per pixel packed as ARGB, or four bytes per
 * pixel in R, G, B, A order. Each layout takes either a per-pixel source in the same layout or one
 * packed ARGB colour. Every overload walks wrapperCount pixels from its start indices, skips
 * pixels whose coverage or scaled source alpha is zero, and writes each result back into the
 * destination array it read from.
 */
namespace MivaFen.Render.Win
{
	internal class Builder : ToolboxCollection
	{
		public Builder()
		{
		}

		/// <summary>
		/// Per-pixel form on packed ARGB ints: destination at lastFont[lastPath + i], source at
		/// propStoreHeader[handlerHandle + i], coverage at wrapperMap[rootUrl + i]; each array must
		/// hold wrapperCount entries past its offset or indexing throws.
		/// </summary>
		internal override void InsertMethod(int[] lastFont, int lastPath, int wrapperCount, int[] propStoreHeader, int handlerHandle, byte[] wrapperMap, int rootUrl)
		{

			int i = 0;
			// Pixels are visited in order with no early exit, so a wrapperCount of zero or less
			// leaves the buffer unchanged.
			while (i < wrapperCount)
			{
				// Zero coverage leaves the destination pixel untouched without reading the source.
				if (wrapperMap[rootUrl + i] != 0)
				{
					// Shifting and then masking with 255 extracts each byte even when the int is
					// negative because alpha fills the top byte.
					byte srcA = (byte)(propStoreHeader[handlerHandle + i] >> 24 & 255);
					byte srcR = (byte)(propStoreHeader[handlerHandle + i] >> 16 & 255);
					byte srcG = (byte)(propStoreHeader[handlerHandle + i] >> 8 & 255);
					byte srcB = (byte)(propStoreHeader[handlerHandle + i] & 255);
					// Full coverage uses the source as it is; lower coverage scales all four
					// channels by (c * coverage + 255) >> 8, so 200 at coverage 128 becomes (25600
					// + 255) >> 8 = 100.
					if (wrapperMap[rootUrl + i] < 255)
					{
						srcR = (byte)(srcR * wrapperMap[rootUrl + i] + 255 >> 8);
						srcG = (byte)(srcG * wrapperMap[rootUrl + i] + 255 >> 8);
						srcB = (byte)(srcB * wrapperMap[rootUrl + i] + 255 >> 8);
						srcA = (byte)(srcA * wrapperMap[rootUrl + i] + 255 >> 8);
					}
					// A source alpha of zero after scaling contributes nothing, so the pixel is
					// skipped.
					if (srcA != 0)
					{
						byte dstA = (byte)(lastFont[lastPath + i] >> 24 & 255);
						byte dstR = (byte)(lastFont[lastPath + i] >> 16 & 255);
						byte dstG = (byte)(lastFont[lastPath + i] >> 8 & 255);
						byte dstB = (byte)(lastFont[lastPath + i] & 255);
						byte invDstA = (byte)(255 - dstA);
						byte invSrcA = (byte)(255 - srcA);

						// The alpha terms cancel, leaving 255 * (s + d) - 2 * s * d, which lies
						// between 0 and 65025, so the byte cast cannot wrap; s = 255 over d = 100
						// gives (90525 - 51000 + 255) >> 8 = 155.
						dstR = (byte)((srcR * dstA + dstR * srcA - 2 * srcR * dstR + srcR * invDstA + dstR * invSrcA + 255 >> 8));
						dstG = (byte)((srcG * dstA + dstG * srcA - 2 * srcG * dstG + srcG * invDstA + dstG * invSrcA + 255 >> 8));
						dstB = (byte)((srcB * dstA + dstB * srcA - 2 * srcB * dstB + srcB * invDstA + dstB * invSrcA + 255 >> 8));
						// Alpha is combined as Sa + Da - Sa * Da, so two alphas of 128 give 256 -
						// ((16384 + 255) >> 8) = 192.
						dstA = (byte)(srcA + dstA - (srcA * dstA + 255 >> 8));
						// Packs the result with alpha in the top byte, the same layout it was read
						// from.
						lastFont[lastPath + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;



					}
				}
				i++;
			}
		}

		/// <summary>
		/// Solid-colour form: propStoreHeader is one packed ARGB colour used for every pixel, and
		/// handlerHandle is the coverage array, read at wrapperMap + i.
		/// </summary>
		internal override void InsertMethod(int[] lastFont, int lastPath, int wrapperCount, int propStoreHeader, byte[] handlerHandle, int wrapperMap)
		{

			int i = 0;
			while (i < wrapperCount)
			{
				if (handlerHandle[wrapperMap + i] != 0)
				{
					// The colour is unpacked again for each pixel because the coverage step below
					// overwrites these locals.
					byte srcA = (byte)(propStoreHeader >> 24 & 255);
					byte srcR = (byte)(propStoreHeader >> 16 & 255);
					byte srcG = (byte)(propStoreHeader >> 8 & 255);
					byte srcB = (byte)(propStoreHeader & 255);
					if (handlerHandle[wrapperMap + i] < 255)
					{
						srcR = (byte)(srcR * handlerHandle[wrapperMap + i] + 255 >> 8);
						srcG = (byte)(srcG * handlerHandle[wrapperMap + i] + 255 >> 8);
						srcB = (byte)(srcB * handlerHandle[wrapperMap + i] + 255 >> 8);
						srcA = (byte)(srcA * handlerHandle[wrapperMap + i] + 255 >> 8);
					}
					if (srcA != 0)
					{
						byte dstA = (byte)(lastFont[lastPath + i] >> 24 & 255);
						byte dstR = (byte)(lastFont[lastPath + i] >> 16 & 255);
						byte dstG = (byte)(lastFont[lastPath + i] >> 8 & 255);
						byte dstB = (byte)(lastFont[lastPath + i] & 255);
						byte invDstA = (byte)(255 - dstA);
						byte invSrcA = (byte)(255 - srcA);

						dstR = (byte)((srcR * dstA + dstR * srcA - 2 * srcR * dstR + srcR * invDstA + dstR * invSrcA + 255 >> 8));
						dstG = (byte)((srcG * dstA + dstG * srcA - 2 * srcG * dstG + srcG * invDstA + dstG * invSrcA + 255 >> 8));
						dstB = (byte)((srcB * dstA + dstB * srcA - 2 * srcB * dstB + srcB * invDstA + dstB * invSrcA + 255 >> 8));
						dstA = (byte)(srcA + dstA - (srcA * dstA + 255 >> 8));
						lastFont[lastPath + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;



					}
				}
				i++;
			}
		}

		/// <summary>
		/// Byte form with four bytes per pixel: destination and source are read at lastPath + 4 * i
		/// and handlerHandle + 4 * i in R, G, B, A order, while coverage stays one byte per pixel
		/// at rootUrl + i.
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
						srcR = (byte)(srcR * wrapperMap[rootUrl + i] + 255 >> 8);
						srcG = (byte)(srcG * wrapperMap[rootUrl + i] + 255 >> 8);
						srcB = (byte)(srcB * wrapperMap[rootUrl + i] + 255 >> 8);
						srcA = (byte)(srcA * wrapperMap[rootUrl + i] + 255 >> 8);
					}
					if (srcA != 0)
					{
						byte dstR = lastFont[lastPath + 4 * i];
						byte dstG = lastFont[lastPath + 4 * i + 1];
						byte dstB = lastFont[lastPath + 4 * i + 2];
						byte dstA = lastFont[lastPath + 4 * i + 3];
						byte invDstA = (byte)(255 - dstA);
						byte invSrcA = (byte)(255 - srcA);

						dstR = (byte)((srcR * dstA + dstR * srcA - 2 * srcR * dstR + srcR * invDstA + dstR * invSrcA + 255 >> 8));
						dstG = (byte)((srcG * dstA + dstG * srcA - 2 * srcG * dstG + srcG * invDstA + dstG * invSrcA + 255 >> 8));
						dstB = (byte)((srcB * dstA + dstB * srcA - 2 * srcB * dstB + srcB * invDstA + dstB * invSrcA + 255 >> 8));
						dstA = (byte)(srcA + dstA - (srcA * dstA + 255 >> 8));
						// Channels go back into the same four bytes in R, G, B, A order.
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
		/// Solid colour into a four-byte buffer: propStoreHeader is unpacked as ARGB, but the
		/// destination is read and written in R, G, B, A byte order.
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
						srcR = (byte)(srcR * handlerHandle[wrapperMap + i] + 255 >> 8);
						srcG = (byte)(srcG * handlerHandle[wrapperMap + i] + 255 >> 8);
						srcB = (byte)(srcB * handlerHandle[wrapperMap + i] + 255 >> 8);
						srcA = (byte)(srcA * handlerHandle[wrapperMap + i] + 255 >> 8);
					}
					if (srcA != 0)
					{
						byte dstR = lastFont[lastPath + 4 * i];
						byte dstG = lastFont[lastPath + 4 * i + 1];
						byte dstB = lastFont[lastPath + 4 * i + 2];
						byte dstA = lastFont[lastPath + 4 * i + 3];
						byte invDstA = (byte)(255 - dstA);
						byte invSrcA = (byte)(255 - srcA);

						dstR = (byte)((srcR * dstA + dstR * srcA - 2 * srcR * dstR + srcR * invDstA + dstR * invSrcA + 255 >> 8));
						dstG = (byte)((srcG * dstA + dstG * srcA - 2 * srcG * dstG + srcG * invDstA + dstG * invSrcA + 255 >> 8));
						dstB = (byte)((srcB * dstA + dstB * srcA - 2 * srcB * dstB + srcB * invDstA + dstB * invSrcA + 255 >> 8));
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
	}
}
