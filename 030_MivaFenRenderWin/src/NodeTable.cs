/*
 * Blends source pixels into a destination in place, using the difference blend on premultiplied
 * colour: each channel becomes s + d - 2 * min(s * Da, d * Sa), and alpha becomes Sa + Da - Sa *
 * Da. The four InsertMethod overloads pair a destination of packed ARGB ints or of bytes in R, G,
 * B, A order with either a per-pixel source in the same layout or one packed ARGB colour. Each
 * overload walks wrapperCount pixels, scales the source by a byte coverage mask, and skips pixels
 * whose coverage or scaled alpha is zero.
 */
using System;

namespace MivaFen.Render.Win
{
	internal class NodeTable : ToolboxCollection
	{
		public NodeTable()
		{
		}

		/// <summary>
		/// Per-pixel form on packed ARGB ints: source at handlerHandle + i, destination at lastPath
		/// + i, coverage at wrapperMap[rootUrl + i].
		/// </summary>
		internal override void InsertMethod(int[] lastFont, int lastPath, int wrapperCount, int[] propStoreHeader, int handlerHandle, byte[] wrapperMap, int rootUrl)
		{

			int i = 0;
			while (i < wrapperCount)
			{
				if (wrapperMap[rootUrl + i] != 0)
				{
					byte srcA = (byte)(propStoreHeader[handlerHandle + i] >> 24 & 255);
					byte srcR = (byte)(propStoreHeader[handlerHandle + i] >> 16 & 255);
					byte srcG = (byte)(propStoreHeader[handlerHandle + i] >> 8 & 255);
					byte srcB = (byte)(propStoreHeader[handlerHandle + i] & 255);
					// Coverage below 255 scales all four channels; for example 200 at coverage 128
					// becomes (25600 + 255) >> 8 = 100.
					if (wrapperMap[rootUrl + i] < 255)
					{
						srcR = (byte)(srcR * wrapperMap[rootUrl + i] + 255 >> 8);
						srcG = (byte)(srcG * wrapperMap[rootUrl + i] + 255 >> 8);
						srcB = (byte)(srcB * wrapperMap[rootUrl + i] + 255 >> 8);
						srcA = (byte)(srcA * wrapperMap[rootUrl + i] + 255 >> 8);
					}
					// A zero alpha after scaling leaves the destination pixel untouched.
					if (srcA != 0)
					{
						byte dstA = (byte)(lastFont[lastPath + i] >> 24 & 255);
						byte dstR = (byte)(lastFont[lastPath + i] >> 16 & 255);
						byte dstG = (byte)(lastFont[lastPath + i] >> 8 & 255);
						byte dstB = (byte)(lastFont[lastPath + i] & 255);

						// With both alphas 255, s = 200 and d = 50 give 250 - ((2 * 12750 + 255)
						// >> 8) = 250 - 100 = 150, their absolute difference. Because 2 * min is
						// at most 255 * (s + d), the result never falls below zero.
						dstR = (byte)(srcR + dstR - (2 * Math.Min(srcR * dstA, dstR * srcA) + 255 >> 8));
						dstG = (byte)(srcG + dstG - (2 * Math.Min(srcG * dstA, dstG * srcA) + 255 >> 8));
						dstB = (byte)(srcB + dstB - (2 * Math.Min(srcB * dstA, dstB * srcA) + 255 >> 8));
						// Alpha union with rounding: Sa = 255 and Da = 40 give 295 - ((10200 +
						// 255) >> 8) = 255.
						dstA = (byte)(srcA + dstA - (srcA * dstA + 255 >> 8));
						lastFont[lastPath + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;



					}
				}
				i++;
			}
		}

		/// <summary>
		/// Solid packed ARGB colour, unpacked for each pixel, with coverage read from handlerHandle
		/// at wrapperMap + i.
		/// </summary>
		internal override void InsertMethod(int[] lastFont, int lastPath, int wrapperCount, int propStoreHeader, byte[] handlerHandle, int wrapperMap)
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
						byte dstA = (byte)(lastFont[lastPath + i] >> 24 & 255);
						byte dstR = (byte)(lastFont[lastPath + i] >> 16 & 255);
						byte dstG = (byte)(lastFont[lastPath + i] >> 8 & 255);
						byte dstB = (byte)(lastFont[lastPath + i] & 255);

						dstR = (byte)(srcR + dstR - (2 * Math.Min(srcR * dstA, dstR * srcA) + 255 >> 8));
						dstG = (byte)(srcG + dstG - (2 * Math.Min(srcG * dstA, dstG * srcA) + 255 >> 8));
						dstB = (byte)(srcB + dstB - (2 * Math.Min(srcB * dstA, dstB * srcA) + 255 >> 8));
						dstA = (byte)(srcA + dstA - (srcA * dstA + 255 >> 8));
						lastFont[lastPath + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;



					}
				}
				i++;
			}
		}

		/// <summary>
		/// Four bytes per pixel in R, G, B, A order for both buffers, at lastPath + 4 * i and
		/// handlerHandle + 4 * i; coverage stays one byte per pixel at rootUrl + i.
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
						
						// Same difference formula as the packed form, applied to the byte
						// channels.
						dstR = (byte)(srcR + dstR - (2 * Math.Min(srcR * dstA, dstR * srcA) + 255 >> 8));
						dstG = (byte)(srcG + dstG - (2 * Math.Min(srcG * dstA, dstG * srcA) + 255 >> 8));
						dstB = (byte)(srcB + dstB - (2 * Math.Min(srcB * dstA, dstB * srcA) + 255 >> 8));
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
		/// Solid colour into the byte buffer: the int is unpacked as ARGB and the destination is
		/// read and written in R, G, B, A byte order.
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

						dstR = (byte)(srcR + dstR - (2 * Math.Min(srcR * dstA, dstR * srcA) + 255 >> 8));
						dstG = (byte)(srcG + dstG - (2 * Math.Min(srcG * dstA, dstG * srcA) + 255 >> 8));
						dstB = (byte)(srcB + dstB - (2 * Math.Min(srcB * dstA, dstB * srcA) + 255 >> 8));
						// Alpha union as in the other overloads, stored in the fourth byte below.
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
