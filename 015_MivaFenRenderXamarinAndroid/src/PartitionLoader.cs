/*
 * Blends a source into a destination pixel buffer in place, one run of containerCache pixels at a
 * time, through a coverage byte per pixel. Each override reads a source pixel from a per-pixel
 * buffer or from one packed colour shared by the run. It scales the pixel by the coverage byte,
 * weights the colour channels by alpha, and combines them with the destination as s + d − s·d, the
 * screen formula. The overloads differ only in pixel layout: packed 32-bit ints, 4-byte B,G,R,A,
 * 3-byte B,G,R with no alpha, and one byte per pixel. Every product uses (x·y + 255) >> 8 as an
 * integer approximation of x·y/255.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Callback signature taking a form XObject stream, the rendering graphics state, a flag for
	/// Type 3 glyphs and a set of dictionaries passed as ancestors.
	/// </summary>
	internal delegate void AddinFactory(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph, HashSet<PdfCosDictionary> ancestors);

	/// <summary>
	/// Screen-style blend overrides of AspectQueue members; the class declares no fields, so each
	/// call depends only on the buffers and offsets passed in.
	/// </summary>
	internal class PartitionLoader : AspectQueue
	{
		public PartitionLoader()
		{
		}

		/// <summary>
		/// Packed-int destination with a packed-int source per pixel: pixel i reads
		/// versionCache[rootContainer + i], cancelEnabled[outputList + i] and the coverage byte
		/// activeCancel[optionsMap + i]. Bits 24–31 hold alpha, 16–23 the channel named B, 8–15 G
		/// and 0–7 R.
		/// </summary>
		internal override void FreeDialog(int[] versionCache, int rootContainer, int containerCache, int[] cancelEnabled, int outputList, byte[] activeCancel, int optionsMap)
		{

			int index = 0;
			while (index < containerCache)
			{
				// A coverage byte of 0 leaves the destination pixel untouched.
				if (activeCancel[optionsMap + index] != 0)
				{
					var srcA = cancelEnabled[outputList + index] >> 24 & 0xFF;
					var srcB = cancelEnabled[outputList + index] >> 16 & 0xFF;
					var srcG = cancelEnabled[outputList + index] >> 8 & 0xFF;
					var srcR = cancelEnabled[outputList + index] & 0xFF;

					// src covIndex adj.
					if (activeCancel[optionsMap + index] < 0xFF)
					{
						// Every channel, alpha included, is scaled by the coverage byte; at 0xFF
						// this is skipped so fully covered pixels keep the exact source. Example:
						// channel 200 at coverage 128 gives (25600 + 255) >> 8 = 100.
						srcB = (byte)((srcB * activeCancel[optionsMap + index] + 0xFF) >> 8);
						srcG = (byte)((srcG * activeCancel[optionsMap + index] + 0xFF) >> 8);
						srcR = (byte)((srcR * activeCancel[optionsMap + index] + 0xFF) >> 8);
						srcA = (byte)((srcA * activeCancel[optionsMap + index] + 0xFF) >> 8);
					}

					// A source whose alpha ends at 0 after coverage scaling would change nothing,
					// so the pixel is skipped.
					if (srcA != 0)
					{
						// src alpha adj.
						var srcBA = (byte)((srcB * srcA + 0xFF) >> 8);
						var srcGA = (byte)((srcG * srcA + 0xFF) >> 8);
						var srcRA = (byte)((srcR * srcA + 0xFF) >> 8);

						// The destination is unpacked with the same bit layout as the source.
						var dstA = (byte)(versionCache[rootContainer + index] >> 24 & 0xFF);
						var dstB = (byte)(versionCache[rootContainer + index] >> 16 & 0xFF);
						var dstG = (byte)(versionCache[rootContainer + index] >> 8 & 0xFF);
						var dstR = (byte)(versionCache[rootContainer + index] & 0xFF);



						// dst alpha adj.
						var dstBS = (byte)((dstB * dstA + 0xFF) >> 8);
						// At dstA 255, (d·255 + 255) >> 8 returns d itself, e.g. 100 gives 25755
						// >> 8 = 100, so opaque destinations keep their channels here.
						var dstGS = (byte)((dstG * dstA + 0xFF) >> 8);
						var dstRS = (byte)((dstR * dstA + 0xFF) >> 8);

						// Combines as s + d − s·d/255, which never darkens: s = 100 and d = 100
						// give 200 − (10255 >> 8) = 200 − 40 = 160. Alpha combines the same way,
						// so if either alpha is 255 the result alpha is 255.
						dstB = (byte)(srcBA + dstBS - ((srcBA * dstBS + 0xFF) >> 8));
						dstG = (byte)(srcGA + dstGS - ((srcGA * dstGS + 0xFF) >> 8));
						dstR = (byte)(srcRA + dstRS - ((srcRA * dstRS + 0xFF) >> 8));
						dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xFF) >> 8));

						// Repacked with alpha in the top byte; each part is 0–255 and the fields
						// do not overlap, so the sum equals a bitwise OR. The stored colour is the
						// alpha-weighted result.
						versionCache[rootContainer + index] = (dstA << 24) + (dstB << 16) + (dstG << 8) + dstR;

					}
				}
				index++;
			}
		}

		/// <summary>
		/// Packed-int destination filled from one packed colour cancelEnabled, with the same bit
		/// layout, through the coverage bytes outputList[activeCancel + i].
		/// </summary>
		internal override void FreeDialog(int[] versionCache, int rootContainer, int containerCache, int cancelEnabled, byte[] outputList, int activeCancel)
		{
			// The shared colour is unpacked once, before the loop.
			var srcA = cancelEnabled >> 24 & 0xFF;
			var srcB = cancelEnabled >> 16 & 0xFF;
			var srcG = cancelEnabled >> 8 & 0xFF;
			var srcR = cancelEnabled & 0xFF;

			int index = 0;
			while (index < containerCache)
			{
				if (outputList[activeCancel + index] != 0)
				{
					// Fresh copies per pixel, so the coverage scaling of one pixel does not carry
					// into the next.
					var localSrcA = srcA;
					var localSrcB = srcB;
					var localSrcG = srcG;
					var localSrcR = srcR;

					// src covIndex adj.
					if (outputList[activeCancel + index] < 0xFF)
					{
						// Same coverage scaling as the per-pixel variant; coverage 255 keeps the
						// colour exact.
						localSrcB = (byte)((localSrcB * outputList[activeCancel + index] + 0xFF) >> 8);
						localSrcG = (byte)((localSrcG * outputList[activeCancel + index] + 0xFF) >> 8);
						localSrcR = (byte)((localSrcR * outputList[activeCancel + index] + 0xFF) >> 8);
						localSrcA = (byte)((localSrcA * outputList[activeCancel + index] + 0xFF) >> 8);
					}

					if (localSrcA != 0)
					{
						// src alpha adj.
						var srcBA = (byte)((localSrcB * localSrcA + 0xFF) >> 8);
						var srcGA = (byte)((localSrcG * localSrcA + 0xFF) >> 8);
						var srcRA = (byte)((localSrcR * localSrcA + 0xFF) >> 8);

						var dstA = (byte)(versionCache[rootContainer + index] >> 24 & 0xFF);
						var dstB = (byte)(versionCache[rootContainer + index] >> 16 & 0xFF);
						var dstG = (byte)(versionCache[rootContainer + index] >> 8 & 0xFF);
						var dstR = (byte)(versionCache[rootContainer + index] & 0xFF);



						// dst alpha adj.
						var dstBS = (byte)((dstB * dstA + 0xFF) >> 8);
						var dstGS = (byte)((dstG * dstA + 0xFF) >> 8);
						var dstRS = (byte)((dstR * dstA + 0xFF) >> 8);

						dstB = (byte)(srcBA + dstBS - ((srcBA * dstBS + 0xFF) >> 8));
						dstG = (byte)(srcGA + dstGS - ((srcGA * dstGS + 0xFF) >> 8));
						dstR = (byte)(srcRA + dstRS - ((srcRA * dstRS + 0xFF) >> 8));
						dstA = (byte)(localSrcA + dstA - ((localSrcA * dstA + 0xFF) >> 8));
						// Same s + d − s·d combine and packing as the per-pixel packed-int
						// variant.
						versionCache[rootContainer + index] = (dstA << 24) + (dstB << 16) + (dstG << 8) + dstR;

					}
				}
				index++;
			}
		}

		/// <summary>
		/// Byte destination and source with 4 bytes per pixel in B, G, R, A order; pixel i starts
		/// at rootContainer + 4·i and outputList + 4·i, while the coverage index advances one byte
		/// per pixel.
		/// </summary>
		internal override void FreeDialog(byte[] versionCache, int rootContainer, int containerCache, byte[] cancelEnabled, int outputList, byte[] activeCancel, int optionsMap)
		{
			int index = 0;
			while (index < containerCache)
			{
				if (activeCancel[optionsMap + index] != 0)
				{
					var srcA = cancelEnabled[outputList + 4 * index + 3];
					var srcB = cancelEnabled[outputList + 4 * index];
					var srcG = cancelEnabled[outputList + 4 * index + 1];
					var srcR = cancelEnabled[outputList + 4 * index + 2];

					// src covIndex adj.
					if (activeCancel[optionsMap + index] < 0xFF)
					{
						srcB = (byte)((srcB * activeCancel[optionsMap + index] + 0xFF) >> 8);
						srcG = (byte)((srcG * activeCancel[optionsMap + index] + 0xFF) >> 8);
						srcR = (byte)((srcR * activeCancel[optionsMap + index] + 0xFF) >> 8);
						srcA = (byte)((srcA * activeCancel[optionsMap + index] + 0xFF) >> 8);
					}

					if (srcA != 0)
					{
						// src alpha adj.
						var srcBA = (byte)((srcB * srcA + 0xFF) >> 8);
						var srcGA = (byte)((srcG * srcA + 0xFF) >> 8);
						var srcRA = (byte)((srcR * srcA + 0xFF) >> 8);

						// The destination is read in the same 4-byte order, with alpha in the last
						// byte.
						var dstB = versionCache[rootContainer + 4 * index];
						var dstG = versionCache[rootContainer + 4 * index + 1];
						var dstR = versionCache[rootContainer + 4 * index + 2];
						var dstA = versionCache[rootContainer + 4 * index + 3];



						// dst alpha adj.
						var dstBS = (byte)((dstB * dstA + 0xFF) >> 8);
						var dstGS = (byte)((dstG * dstA + 0xFF) >> 8);
						var dstRS = (byte)((dstR * dstA + 0xFF) >> 8);

						dstB = (byte)(srcBA + dstBS - ((srcBA * dstBS + 0xFF) >> 8));
						dstG = (byte)(srcGA + dstGS - ((srcGA * dstGS + 0xFF) >> 8));
						dstR = (byte)(srcRA + dstRS - ((srcRA * dstRS + 0xFF) >> 8));
						dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xFF) >> 8));

						// Results are written back in place in B, G, R, A order.
						versionCache[rootContainer + 4 * index] = dstB;
						versionCache[rootContainer + 4 * index + 1] = dstG;
						versionCache[rootContainer + 4 * index + 2] = dstR;
						versionCache[rootContainer + 4 * index + 3] = dstA;

					}
				}
				index++;
			}
		}

		/// <summary>
		/// 4-byte B, G, R, A destination filled from one packed int colour; the colour is unpacked
		/// from bits as in the packed-int overloads and then written as separate bytes.
		/// </summary>
		internal override void FreeDialog(byte[] versionCache, int rootContainer, int containerCache, int cancelEnabled, byte[] outputList, int activeCancel)
		{
			var srcA = cancelEnabled >> 24 & 0xFF;
			var srcB = cancelEnabled >> 16 & 0xFF;
			var srcG = cancelEnabled >> 8 & 0xFF;
			var srcR = cancelEnabled & 0xFF;

			int index = 0;
			while (index < containerCache)
			{
				if (outputList[activeCancel + index] != 0)
				{
					// Per-pixel copies keep the shared colour unscaled across iterations.
					var localSrcA = srcA;
					var localSrcB = srcB;
					var localSrcG = srcG;
					var localSrcR = srcR;

					// src covIndex adj.
					if (outputList[activeCancel + index] < 0xFF)
					{
						localSrcB = (byte)((localSrcB * outputList[activeCancel + index] + 0xFF) >> 8);
						localSrcG = (byte)((localSrcG * outputList[activeCancel + index] + 0xFF) >> 8);
						localSrcR = (byte)((localSrcR * outputList[activeCancel + index] + 0xFF) >> 8);
						localSrcA = (byte)((localSrcA * outputList[activeCancel + index] + 0xFF) >> 8);
					}

					if (localSrcA != 0)
					{
						// src alpha adj.
						var srcBA = (byte)((localSrcB * localSrcA + 0xFF) >> 8);
						var srcGA = (byte)((localSrcG * localSrcA + 0xFF) >> 8);
						var srcRA = (byte)((localSrcR * localSrcA + 0xFF) >> 8);

						var dstB = versionCache[rootContainer + 4 * index];
						var dstG = versionCache[rootContainer + 4 * index + 1];
						var dstR = versionCache[rootContainer + 4 * index + 2];
						var dstA = versionCache[rootContainer + 4 * index + 3];



						// dst alpha adj.
						var dstBS = (byte)((dstB * dstA + 0xFF) >> 8);
						var dstGS = (byte)((dstG * dstA + 0xFF) >> 8);
						var dstRS = (byte)((dstR * dstA + 0xFF) >> 8);

						dstB = (byte)(srcBA + dstBS - ((srcBA * dstBS + 0xFF) >> 8));
						dstG = (byte)(srcGA + dstGS - ((srcGA * dstGS + 0xFF) >> 8));
						dstR = (byte)(srcRA + dstRS - ((srcRA * dstRS + 0xFF) >> 8));
						dstA = (byte)(localSrcA + dstA - ((localSrcA * dstA + 0xFF) >> 8));
						versionCache[rootContainer + 4 * index] = dstB;
						versionCache[rootContainer + 4 * index + 1] = dstG;
						versionCache[rootContainer + 4 * index + 2] = dstR;
						versionCache[rootContainer + 4 * index + 3] = dstA;
					}
				}
				index++;
			}
		}

		/// <summary>
		/// Three-byte B, G, R destination with no alpha channel, fed by a 4-byte source; dstA is
		/// fixed at 0xFF so the destination counts as opaque.
		/// </summary>
		internal override void OrderMenuItem(byte[] versionCache, int rootContainer, int containerCache, byte[] cancelEnabled, int outputList, byte[] activeCancel, int optionsMap)
		{
			byte dstA = 0xFF;
			int index = 0;
			while (index < containerCache)
			{
				if (activeCancel[optionsMap + index] != 0)
				{
					var srcA = cancelEnabled[outputList + 4 * index + 3];
					var srcB = cancelEnabled[outputList + 4 * index];
					var srcG = cancelEnabled[outputList + 4 * index + 1];
					var srcR = cancelEnabled[outputList + 4 * index + 2];

					// src covIndex adj.
					if (activeCancel[optionsMap + index] < 0xFF)
					{
						srcB = (byte)((srcB * activeCancel[optionsMap + index] + 0xFF) >> 8);
						srcG = (byte)((srcG * activeCancel[optionsMap + index] + 0xFF) >> 8);
						srcR = (byte)((srcR * activeCancel[optionsMap + index] + 0xFF) >> 8);
						srcA = (byte)((srcA * activeCancel[optionsMap + index] + 0xFF) >> 8);
					}

					if (srcA != 0)
					{
						// src alpha adj.
						var srcBA = (byte)((srcB * srcA + 0xFF) >> 8);
						var srcGA = (byte)((srcG * srcA + 0xFF) >> 8);
						var srcRA = (byte)((srcR * srcA + 0xFF) >> 8);

						// The destination index steps by 3 per pixel while the source steps by 4.
						var dstB = versionCache[rootContainer + 3 * index];
						var dstG = versionCache[rootContainer + 3 * index + 1];
						var dstR = versionCache[rootContainer + 3 * index + 2];



						// dst alpha adj.
						var dstBS = (byte)((dstB * dstA + 0xFF) >> 8);
						var dstGS = (byte)((dstG * dstA + 0xFF) >> 8);
						var dstRS = (byte)((dstR * dstA + 0xFF) >> 8);

						// No alpha is combined or stored here; only the three colour channels are
						// written back.
						dstB = (byte)(srcBA + dstBS - ((srcBA * dstBS + 0xFF) >> 8));
						dstG = (byte)(srcGA + dstGS - ((srcGA * dstGS + 0xFF) >> 8));
						dstR = (byte)(srcRA + dstRS - ((srcRA * dstRS + 0xFF) >> 8));

						versionCache[rootContainer + 3 * index] = dstB;
						versionCache[rootContainer + 3 * index + 1] = dstG;
						versionCache[rootContainer + 3 * index + 2] = dstR;

					}
				}
				index++;
			}
		}

		/// <summary>
		/// Three-byte destination filled from one packed int colour, under the same
		/// opaque-destination rule.
		/// </summary>
		internal override void OrderMenuItem(byte[] versionCache, int rootContainer, int containerCache, int cancelEnabled, byte[] outputList, int activeCancel)
		{
			byte dstA = 0xFF;
			var srcA = cancelEnabled >> 24 & 0xFF;
			var srcB = cancelEnabled >> 16 & 0xFF;
			var srcG = cancelEnabled >> 8 & 0xFF;
			var srcR = cancelEnabled & 0xFF;

			int index = 0;
			while (index < containerCache)
			{
				if (outputList[activeCancel + index] != 0)
				{
					var localSrcA = srcA;
					var localSrcB = srcB;
					var localSrcG = srcG;
					var localSrcR = srcR;

					// src covIndex adj.
					if (outputList[activeCancel + index] < 0xFF)
					{
						localSrcB = (byte)((localSrcB * outputList[activeCancel + index] + 0xFF) >> 8);
						localSrcG = (byte)((localSrcG * outputList[activeCancel + index] + 0xFF) >> 8);
						localSrcR = (byte)((localSrcR * outputList[activeCancel + index] + 0xFF) >> 8);
						localSrcA = (byte)((localSrcA * outputList[activeCancel + index] + 0xFF) >> 8);
					}

					if (localSrcA != 0)
					{
						// src alpha adj.
						var srcBA = (byte)((localSrcB * localSrcA + 0xFF) >> 8);
						var srcGA = (byte)((localSrcG * localSrcA + 0xFF) >> 8);
						var srcRA = (byte)((localSrcR * localSrcA + 0xFF) >> 8);

						var dstB = versionCache[rootContainer + 3 * index];
						var dstG = versionCache[rootContainer + 3 * index + 1];
						var dstR = versionCache[rootContainer + 3 * index + 2];



						// dst alpha adj.
						var dstBS = (byte)((dstB * dstA + 0xFF) >> 8);
						var dstGS = (byte)((dstG * dstA + 0xFF) >> 8);
						var dstRS = (byte)((dstR * dstA + 0xFF) >> 8);

						dstB = (byte)(srcBA + dstBS - ((srcBA * dstBS + 0xFF) >> 8));
						dstG = (byte)(srcGA + dstGS - ((srcGA * dstGS + 0xFF) >> 8));
						dstR = (byte)(srcRA + dstRS - ((srcRA * dstRS + 0xFF) >> 8));

						versionCache[rootContainer + 3 * index] = dstB;
						versionCache[rootContainer + 3 * index + 1] = dstG;
						versionCache[rootContainer + 3 * index + 2] = dstR;

					}
				}
				index++;
			}
		}

		/// <summary>
		/// One-byte-per-pixel destination with a 2-byte source: the first source byte is the
		/// blended value and the second acts as its alpha. The destination is treated as opaque
		/// through dstA = 0xFF, so its byte passes unchanged into the combine.
		/// </summary>
		internal override void OpenNode(byte[] versionCache, int rootContainer, int containerCache, byte[] cancelEnabled, int outputList, byte[] activeCancel, int optionsMap)
		{
			byte dstA = 0xFF;
			int index = 0;
			while (index < containerCache)
			{
				if (activeCancel[optionsMap + index] != 0)
				{
					var srcA = cancelEnabled[outputList + 2 * index];
					var srcB = cancelEnabled[outputList + 2 * index + 1];

					// src covIndex adj.
					if (activeCancel[optionsMap + index] < 0xFF)
					{
						srcA = (byte)((srcA * activeCancel[optionsMap + index] + 0xFF) >> 8);
						srcB = (byte)((srcB * activeCancel[optionsMap + index] + 0xFF) >> 8);
					}

					// The second source byte gates the blend; when it is 0 after coverage scaling,
					// the pixel is skipped.
					if (srcB != 0)
					{
						// src alpha adj.
						var srcBA = (byte)((srcA * srcB + 0xFF) >> 8);

						var dstB1 = versionCache[rootContainer + index];



						// dst alpha adj.
						var dstBS = (byte)((dstB1 * dstA + 0xFF) >> 8);

						// Only the single value is combined; the destination keeps no alpha byte.
						dstB1 = (byte)(srcBA + dstBS - ((srcBA * dstBS + 0xFF) >> 8));

						versionCache[rootContainer + index] = dstB1;

					}
				}
				index++;
			}
		}

		/// <summary>
		/// Single-byte destination from one packed colour: bits 0–7 give the blended value and bits
		/// 8–15 its alpha.
		/// </summary>
		internal override void OpenNode(byte[] versionCache, int rootContainer, int containerCache, int cancelEnabled, byte[] outputList, int activeCancel)
		{
			byte dstA = 0xFF;
			int index = 0;
			while (index < containerCache)
			{
				if (outputList[activeCancel + index] != 0)
				{
					// Extracted again for every covered pixel, so coverage scaling from the
					// previous pixel never carries over.
					var srcB = cancelEnabled >> 8 & 0xFF;
					var srcA = cancelEnabled & 0xFF;

					// src covIndex adj.
					if (outputList[activeCancel + index] < 0xFF)
					{
						srcA = (byte)((srcA * outputList[activeCancel + index] + 0xFF) >> 8);
						srcB = (byte)((srcB * outputList[activeCancel + index] + 0xFF) >> 8);
					}

					if (srcB != 0)
					{
						// src alpha adj.
						var srcBA = (byte)((srcA * srcB + 0xFF) >> 8);

						var dstB1 = versionCache[rootContainer + index];

						// dst alpha adj.
						var dstBS = (byte)((dstB1 * dstA + 0xFF) >> 8);

						dstB1 = (byte)(srcBA + dstBS - ((srcBA * dstBS + 0xFF) >> 8));
						versionCache[rootContainer + index] = dstB1;

					}
				}
				index++;
			}
		}
	}
}
