/*
 * Blends a source into a destination pixel buffer in place with the soft-light formula, evaluated
 * in double precision on values scaled to 0–1. Each override reads a source colour from a
 * per-pixel buffer or from one packed int shared by the run. It multiplies the colour's channels
 * by an 8-bit coverage byte and picks one of three branches per channel, depending on source and
 * destination values. Colour results are rounded back to bytes, while alpha uses the integer
 * combine s + d − ((s·d + 255) >> 8). The overloads cover packed 32-bit ints, 4-byte B,G,R,A bytes
 * and 3-byte B,G,R with no alpha.
 */
using System;

using MivaFen.Core;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

using Math = System.Math;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Callback signature taking a shading and the rendering graphics state.
	/// </summary>
	internal delegate void ActivatorDesigner(GraphicShading sh, PdfRenderingGraphicsState gs);
	/// <summary>
	/// Callback signature taking a path, the graphics state and a flag for text paths.
	/// </summary>
	internal delegate void DeploymentTree(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);
	/// <summary>
	/// Callback signature taking only the graphics state.
	/// </summary>
	internal delegate void AspectSet(PdfRenderingGraphicsState gs);

	/// <summary>
	/// Soft-light overrides of AspectQueue members; the class declares no fields, so each call
	/// depends only on its arguments.
	/// </summary>
	internal class StubSet : AspectQueue
	{
		public StubSet()
		{
		}

		/// <summary>
		/// Packed-int destination, packed-int source per pixel and a coverage byte per pixel; bits
		/// 24–31 are alpha, then B, G and R, for containerCache pixels from the given offsets.
		/// </summary>
		internal override void FreeDialog(int[] versionCache, int rootContainer, int containerCache, int[] cancelEnabled, int outputList, byte[] activeCancel, int optionsMap)
		{
			int index = 0;
			// Declared outside the loop but assigned fresh for every blended pixel.
			byte dstA;
			byte dstB;
			byte dstG;
			byte dstR;
			while (index < containerCache)
			{
				if (activeCancel[optionsMap + index] != 0)
				{
					var srcA = (cancelEnabled[outputList + index] >> 24) & 0xFF;
					var srcB = (cancelEnabled[outputList + index] >> 16) & 0xFF;
					var srcG = (cancelEnabled[outputList + index] >> 8) & 0xFF;
					var srcR = (cancelEnabled[outputList + index] & 0xFF);

					// Dividing by 65025 = 255·255 maps channel × coverage to 0–1 in one step:
					// channel 255 at coverage 255 gives 1.0, and channel 128 at coverage 128 gives
					// about 0.252. Unlike the screen blenders, colour is not multiplied by source
					// alpha here.
					var srcBA = (srcB * activeCancel[optionsMap + index]) / 65025.0;
					var srcGA = (srcG * activeCancel[optionsMap + index]) / 65025.0;
					var srcRA = (srcR * activeCancel[optionsMap + index]) / 65025.0;
					var srcAA = (srcA * activeCancel[optionsMap + index]) / 65025.0;

					// A zero source alpha or zero coverage leaves the pixel as it is.
					if (srcAA > 0)
					{
						dstA = (byte)((versionCache[rootContainer + index] >> 24) & 0xFF);
						dstB = (byte)((versionCache[rootContainer + index] >> 16) & 0xFF);
						dstG = (byte)((versionCache[rootContainer + index] >> 8) & 0xFF);
						dstR = (byte)((versionCache[rootContainer + index] & 0xFF));

						// Destination channels are only divided by 255, not weighted by
						// destination alpha.
						var dstBA = dstB / 255.0;
						var dstGA = dstG / 255.0;
						var dstRA = dstR / 255.0;
						// Zero alpha is replaced by 1 so the ratios dstBA / dstAA below never
						// divide by zero.
						var dstAA = (dstA == 0 ? 1 : dstA) / 255.0;

						if (activeCancel[optionsMap + index] < 0xFF)
						{
							// Integer coverage scaling of the alpha byte, used only for the result
							// alpha; the colour branches use the double srcAA.
							srcA = (byte)((srcA * activeCancel[optionsMap + index] + 0xFF) >> 8);
						}

						// First branch, for a source channel below half its alpha: srcBA 0.2,
						// srcAA 1, dstBA 0.5 and dstAA 1 give 0.5·(1 + 0.5·(−0.6)) = 0.35.
						if (2 * srcBA < srcAA)
						{
							dstBA = dstBA * (srcAA + (1 - dstBA / dstAA) * (2 * srcBA - srcAA)) + srcBA * (1 - dstAA) + dstBA * (1 - srcAA);
						}
						else if (8 * dstBA <= dstAA)
						{
							// Second branch, for a source at least half its alpha over a
							// destination no more than an eighth of its alpha: srcBA 0.8, dstBA
							// 0.1 and both alphas 1 give 0.1·(1 + 0.9·0.6·2.2) ≈ 0.219.
							dstBA = dstBA * (srcAA + (1 - dstBA / dstAA) * (2 * srcBA - srcAA) * (3 - 8 * dstBA / dstAA)) + srcBA * (1 - dstAA) + dstBA * (1 - srcAA);
						}
						else
						{
							// Third branch, using the square root of destination over its alpha:
							// srcBA 0.8, dstBA 0.25 and both alphas 1 give 0.25 + (0.5 − 0.25)·0.6
							// = 0.4.
							dstBA = dstBA * srcAA + (Math.Sqrt(dstBA / dstAA) * dstAA - dstBA) * (2 * srcBA - srcAA) + srcBA * (1 - dstAA) + dstBA * (1 - srcAA);
						}

						// G and R repeat the same three branches with their own values.
						if (2 * srcGA < srcAA)
						{
							dstGA = dstGA * (srcAA + (1 - dstGA / dstAA) * (2 * srcGA - srcAA)) + srcGA * (1 - dstAA) + dstGA * (1 - srcAA);
						}
						else if (8 * dstGA <= dstAA)
						{
							dstGA = dstGA * (srcAA + (1 - dstGA / dstAA) * (2 * srcGA - srcAA) * (3 - 8 * dstGA / dstAA)) + srcGA * (1 - dstAA) + dstGA * (1 - srcAA);
						}
						else
						{
							dstGA = dstGA * srcAA + (Math.Sqrt(dstGA / dstAA) * dstAA - dstGA) * (2 * srcGA - srcAA) + srcGA * (1 - dstAA) + dstGA * (1 - srcAA);
						}
						if (2 * srcRA < srcAA)
						{
							dstRA = dstRA * (srcAA + (1 - dstRA / dstAA) * (2 * srcRA - srcAA)) + srcRA * (1 - dstAA) + dstRA * (1 - srcAA);
						}
						else if (8 * dstRA <= dstAA)
						{
							dstRA = dstRA * (srcAA + (1 - dstRA / dstAA) * (2 * srcRA - srcAA) * (3 - 8 * dstRA / dstAA)) + srcRA * (1 - dstAA) + dstRA * (1 - srcAA);
						}
						else
						{
							dstRA = dstRA * srcAA + (Math.Sqrt(dstRA / dstAA) * dstAA - dstRA) * (2 * srcRA - srcAA) + srcRA * (1 - dstAA) + dstRA * (1 - srcAA);
						}
						// Rounds to the nearest byte: 0.5 maps to 0.5·255 + 0.5 = 128.
						dstB = (byte)(dstBA * 255.0 + 0.5);
						dstG = (byte)(dstGA * 255.0 + 0.5);
						dstR = (byte)(dstRA * 255.0 + 0.5);

						// Alpha combines as s + d − s·d/255 in integers, so a fully opaque source
						// or destination keeps alpha 255.
						dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xFF) >> 8));

						// Repacked in the same bit layout; each part is 0–255, so the sum equals a
						// bitwise OR.
						versionCache[rootContainer + index] = (dstA << 24) + (dstB << 16) + (dstG << 8) + dstR;

					}
				}
				index++;
			}
		}

		/// <summary>
		/// Packed-int destination filled from one packed colour through the coverage bytes
		/// outputList[activeCancel + j].
		/// </summary>
		internal override void FreeDialog(int[] versionCache, int rootContainer, int containerCache, int cancelEnabled, byte[] outputList, int activeCancel)
		{
			byte dstA;
			byte dstB;
			byte dstG;
			byte dstR;
			// The shared colour is unpacked once; the per-pixel work below reads these values
			// without changing them.
			var srcA = (cancelEnabled >> 24) & 0xFF;
			var srcB = (cancelEnabled >> 16) & 0xFF;
			var srcG = (cancelEnabled >> 8) & 0xFF;
			var srcR = (cancelEnabled & 0xFF);
			for (var j = 0; j < containerCache; j++)
			{
				if (outputList[activeCancel + j] != 0)
				{
					var srcBA = (srcB * outputList[activeCancel + j]) / 65025.0;
					var srcGA = (srcG * outputList[activeCancel + j]) / 65025.0;
					var srcRA = (srcR * outputList[activeCancel + j]) / 65025.0;
					var srcAA = (srcA * outputList[activeCancel + j]) / 65025.0;

					if (srcAA > 0)
					{
						dstA = (byte)((versionCache[rootContainer + j] >> 24) & 0xFF);
						dstB = (byte)((versionCache[rootContainer + j] >> 16) & 0xFF);
						dstG = (byte)((versionCache[rootContainer + j] >> 8) & 0xFF);
						dstR = (byte)((versionCache[rootContainer + j] & 0xFF));

						var dstBA = dstB / 255.0;
						var dstGA = dstG / 255.0;
						var dstRA = dstR / 255.0;
						var dstAA = (dstA == 0 ? 1 : dstA) / 255.0;

						// A local copy, so the integer coverage scaling of one pixel's alpha does
						// not build up over the run.
						var localSrcA = srcA;
						if (outputList[activeCancel + j] < 0xFF)
						{
							localSrcA = (byte)((localSrcA * outputList[activeCancel + j] + 0xFF) >> 8);
						}

						if (2 * srcBA < srcAA)
						{
							dstBA = dstBA * (srcAA + (1 - dstBA / dstAA) * (2 * srcBA - srcAA)) + srcBA * (1 - dstAA) + dstBA * (1 - srcAA);
						}
						else if (8 * dstBA <= dstAA)
						{
							dstBA = dstBA * (srcAA + (1 - dstBA / dstAA) * (2 * srcBA - srcAA) * (3 - 8 * dstBA / dstAA)) + srcBA * (1 - dstAA) + dstBA * (1 - srcAA);
						}
						else
						{
							dstBA = dstBA * srcAA + (Math.Sqrt(dstBA / dstAA) * dstAA - dstBA) * (2 * srcBA - srcAA) + srcBA * (1 - dstAA) + dstBA * (1 - srcAA);
						}

						if (2 * srcGA < srcAA)
						{
							dstGA = dstGA * (srcAA + (1 - dstGA / dstAA) * (2 * srcGA - srcAA)) + srcGA * (1 - dstAA) + dstGA * (1 - srcAA);
						}
						else if (8 * dstGA <= dstAA)
						{
							dstGA = dstGA * (srcAA + (1 - dstGA / dstAA) * (2 * srcGA - srcAA) * (3 - 8 * dstGA / dstAA)) + srcGA * (1 - dstAA) + dstGA * (1 - srcAA);
						}
						else
						{
							dstGA = dstGA * srcAA + (Math.Sqrt(dstGA / dstAA) * dstAA - dstGA) * (2 * srcGA - srcAA) + srcGA * (1 - dstAA) + dstGA * (1 - srcAA);
						}
						if (2 * srcRA < srcAA)
						{
							dstRA = dstRA * (srcAA + (1 - dstRA / dstAA) * (2 * srcRA - srcAA)) + srcRA * (1 - dstAA) + dstRA * (1 - srcAA);
						}
						else if (8 * dstRA <= dstAA)
						{
							dstRA = dstRA * (srcAA + (1 - dstRA / dstAA) * (2 * srcRA - srcAA) * (3 - 8 * dstRA / dstAA)) + srcRA * (1 - dstAA) + dstRA * (1 - srcAA);
						}
						else
						{
							dstRA = dstRA * srcAA + (Math.Sqrt(dstRA / dstAA) * dstAA - dstRA) * (2 * srcRA - srcAA) + srcRA * (1 - dstAA) + dstRA * (1 - srcAA);
						}

						dstB = (byte)(dstBA * 255.0 + 0.5);
						dstG = (byte)(dstGA * 255.0 + 0.5);
						dstR = (byte)(dstRA * 255.0 + 0.5);

						// Result alpha comes from the coverage-scaled copy, as in the per-pixel
						// variant.
						dstA = (byte)(localSrcA + dstA - ((localSrcA * dstA + 0xFF) >> 8));
						versionCache[rootContainer + j] = (dstA << 24) + (dstB << 16) + (dstG << 8) + dstR;

					}
				}
			}
		}

		/// <summary>
		/// Byte destination and source with 4 bytes per pixel in B, G, R, A order; the coverage
		/// index advances one byte per pixel.
		/// </summary>
		internal override void FreeDialog(byte[] versionCache, int rootContainer, int containerCache, byte[] cancelEnabled, int outputList, byte[] activeCancel, int optionsMap)
		{
			int index = 0;
			byte dstA;
			byte dstB;
			byte dstG;
			byte dstR;
			while (index < containerCache)
			{
				if (activeCancel[optionsMap + index] != 0)
				{
					var srcB = (cancelEnabled[outputList + 4 * index]);
					var srcG = (cancelEnabled[outputList + 4 * index + 1]);
					var srcR = (cancelEnabled[outputList + 4 * index + 2]);
					var srcA = (cancelEnabled[outputList + 4 * index + 3]);

					var srcBA = (srcB * activeCancel[optionsMap + index]) / 65025.0;
					var srcGA = (srcG * activeCancel[optionsMap + index]) / 65025.0;
					var srcRA = (srcR * activeCancel[optionsMap + index]) / 65025.0;
					var srcAA = (srcA * activeCancel[optionsMap + index]) / 65025.0;

					if (srcAA > 0)
					{
						dstB = versionCache[rootContainer + 4 * index];
						dstG = versionCache[rootContainer + 4 * index + 1];
						dstR = versionCache[rootContainer + 4 * index + 2];
						dstA = versionCache[rootContainer + 4 * index + 3];

						var dstBA = dstB / 255.0;
						var dstGA = dstG / 255.0;
						var dstRA = dstR / 255.0;
						// The same zero-alpha guard applies before the ratios.
						var dstAA = (dstA == 0 ? 1 : dstA) / 255.0;

						if (activeCancel[optionsMap + index] < 0xFF)
						{
							srcA = (byte)((srcA * activeCancel[optionsMap + index] + 0xFF) >> 8);
						}

						if (2 * srcBA < srcAA)
						{
							dstBA = dstBA * (srcAA + (1 - dstBA / dstAA) * (2 * srcBA - srcAA)) + srcBA * (1 - dstAA) + dstBA * (1 - srcAA);
						}
						else if (8 * dstBA <= dstAA)
						{
							dstBA = dstBA * (srcAA + (1 - dstBA / dstAA) * (2 * srcBA - srcAA) * (3 - 8 * dstBA / dstAA)) + srcBA * (1 - dstAA) + dstBA * (1 - srcAA);
						}
						else
						{
							dstBA = dstBA * srcAA + (Math.Sqrt(dstBA / dstAA) * dstAA - dstBA) * (2 * srcBA - srcAA) + srcBA * (1 - dstAA) + dstBA * (1 - srcAA);
						}

						if (2 * srcGA < srcAA)
						{
							dstGA = dstGA * (srcAA + (1 - dstGA / dstAA) * (2 * srcGA - srcAA)) + srcGA * (1 - dstAA) + dstGA * (1 - srcAA);
						}
						else if (8 * dstGA <= dstAA)
						{
							dstGA = dstGA * (srcAA + (1 - dstGA / dstAA) * (2 * srcGA - srcAA) * (3 - 8 * dstGA / dstAA)) + srcGA * (1 - dstAA) + dstGA * (1 - srcAA);
						}
						else
						{
							dstGA = dstGA * srcAA + (Math.Sqrt(dstGA / dstAA) * dstAA - dstGA) * (2 * srcGA - srcAA) + srcGA * (1 - dstAA) + dstGA * (1 - srcAA);
						}
						if (2 * srcRA < srcAA)
						{
							dstRA = dstRA * (srcAA + (1 - dstRA / dstAA) * (2 * srcRA - srcAA)) + srcRA * (1 - dstAA) + dstRA * (1 - srcAA);
						}
						else if (8 * dstRA <= dstAA)
						{
							dstRA = dstRA * (srcAA + (1 - dstRA / dstAA) * (2 * srcRA - srcAA) * (3 - 8 * dstRA / dstAA)) + srcRA * (1 - dstAA) + dstRA * (1 - srcAA);
						}
						else
						{
							dstRA = dstRA * srcAA + (Math.Sqrt(dstRA / dstAA) * dstAA - dstRA) * (2 * srcRA - srcAA) + srcRA * (1 - dstAA) + dstRA * (1 - srcAA);
						}
						dstB = (byte)(dstBA * 255.0 + 0.5);
						dstG = (byte)(dstGA * 255.0 + 0.5);
						dstR = (byte)(dstRA * 255.0 + 0.5);

						// Alpha is written as the fourth byte after the colour channels are
						// rounded.
						dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xFF) >> 8));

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
		/// 4-byte destination from one packed int colour; the colour is unpacked from bits as in
		/// the packed-int variants and written back as separate bytes.
		/// </summary>
		internal override void FreeDialog(byte[] versionCache, int rootContainer, int containerCache, int cancelEnabled, byte[] outputList, int activeCancel)
		{
			byte dstA;
			byte dstB;
			byte dstG;
			byte dstR;
			var srcA = (cancelEnabled >> 24) & 0xFF;
			var srcB = (cancelEnabled >> 16) & 0xFF;
			var srcG = (cancelEnabled >> 8) & 0xFF;
			var srcR = (cancelEnabled & 0xFF);
			for (var j = 0; j < containerCache; j++)
			{
				if (outputList[activeCancel + j] != 0)
				{
					var srcBA = (srcB * outputList[activeCancel + j]) / 65025.0;
					var srcGA = (srcG * outputList[activeCancel + j]) / 65025.0;
					var srcRA = (srcR * outputList[activeCancel + j]) / 65025.0;
					var srcAA = (srcA * outputList[activeCancel + j]) / 65025.0;

					if (srcAA > 0)
					{
						dstB = versionCache[rootContainer + 4 * j];
						dstG = versionCache[rootContainer + 4 * j + 1];
						dstR = versionCache[rootContainer + 4 * j + 2];
						dstA = versionCache[rootContainer + 4 * j + 3];

						var dstBA = dstB / 255.0;
						var dstGA = dstG / 255.0;
						var dstRA = dstR / 255.0;
						var dstAA = (dstA == 0 ? 1 : dstA) / 255.0;

						// Per-pixel copy of the alpha for integer coverage scaling, leaving the
						// shared value intact.
						var localSrcA = srcA;
						if (outputList[activeCancel + j] < 0xFF)
						{
							localSrcA = (byte)((localSrcA * outputList[activeCancel + j] + 0xFF) >> 8);
						}

						if (2 * srcBA < srcAA)
						{
							dstBA = dstBA * (srcAA + (1 - dstBA / dstAA) * (2 * srcBA - srcAA)) + srcBA * (1 - dstAA) + dstBA * (1 - srcAA);
						}
						else if (8 * dstBA <= dstAA)
						{
							dstBA = dstBA * (srcAA + (1 - dstBA / dstAA) * (2 * srcBA - srcAA) * (3 - 8 * dstBA / dstAA)) + srcBA * (1 - dstAA) + dstBA * (1 - srcAA);
						}
						else
						{
							dstBA = dstBA * srcAA + (Math.Sqrt(dstBA / dstAA) * dstAA - dstBA) * (2 * srcBA - srcAA) + srcBA * (1 - dstAA) + dstBA * (1 - srcAA);
						}

						if (2 * srcGA < srcAA)
						{
							dstGA = dstGA * (srcAA + (1 - dstGA / dstAA) * (2 * srcGA - srcAA)) + srcGA * (1 - dstAA) + dstGA * (1 - srcAA);
						}
						else if (8 * dstGA <= dstAA)
						{
							dstGA = dstGA * (srcAA + (1 - dstGA / dstAA) * (2 * srcGA - srcAA) * (3 - 8 * dstGA / dstAA)) + srcGA * (1 - dstAA) + dstGA * (1 - srcAA);
						}
						else
						{
							dstGA = dstGA * srcAA + (Math.Sqrt(dstGA / dstAA) * dstAA - dstGA) * (2 * srcGA - srcAA) + srcGA * (1 - dstAA) + dstGA * (1 - srcAA);
						}
						if (2 * srcRA < srcAA)
						{
							dstRA = dstRA * (srcAA + (1 - dstRA / dstAA) * (2 * srcRA - srcAA)) + srcRA * (1 - dstAA) + dstRA * (1 - srcAA);
						}
						else if (8 * dstRA <= dstAA)
						{
							dstRA = dstRA * (srcAA + (1 - dstRA / dstAA) * (2 * srcRA - srcAA) * (3 - 8 * dstRA / dstAA)) + srcRA * (1 - dstAA) + dstRA * (1 - srcAA);
						}
						else
						{
							dstRA = dstRA * srcAA + (Math.Sqrt(dstRA / dstAA) * dstAA - dstRA) * (2 * srcRA - srcAA) + srcRA * (1 - dstAA) + dstRA * (1 - srcAA);
						}

						dstB = (byte)(dstBA * 255.0 + 0.5);
						dstG = (byte)(dstGA * 255.0 + 0.5);
						dstR = (byte)(dstRA * 255.0 + 0.5);

						// Result alpha from the scaled copy, stored in the fourth byte below.
						dstA = (byte)(localSrcA + dstA - ((localSrcA * dstA + 0xFF) >> 8));
						versionCache[rootContainer + 4 * j] = dstB;
						versionCache[rootContainer + 4 * j + 1] = dstG;
						versionCache[rootContainer + 4 * j + 2] = dstR;
						versionCache[rootContainer + 4 * j + 3] = dstA;

					}
				}
			}
		}

		/// <summary>
		/// Three-byte B, G, R destination with a 4-byte source; the destination is treated as
		/// opaque with dstA 255, so dstAA is 1 and every (1 − dstAA) term drops out.
		/// </summary>
		internal override void OrderMenuItem(byte[] versionCache, int rootContainer, int containerCache, byte[] cancelEnabled, int outputList, byte[] activeCancel, int optionsMap)
		{
			int index = 0;
			byte dstA;
			byte dstB;
			byte dstG;
			byte dstR;
			while (index < containerCache)
			{
				if (activeCancel[optionsMap + index] != 0)
				{
					var srcB = (cancelEnabled[outputList + 4 * index]);
					var srcG = (cancelEnabled[outputList + 4 * index + 1]);
					var srcR = (cancelEnabled[outputList + 4 * index + 2]);
					var srcA = (cancelEnabled[outputList + 4 * index + 3]);

					var srcBA = (srcB * activeCancel[optionsMap + index]) / 65025.0;
					var srcGA = (srcG * activeCancel[optionsMap + index]) / 65025.0;
					var srcRA = (srcR * activeCancel[optionsMap + index]) / 65025.0;
					var srcAA = (srcA * activeCancel[optionsMap + index]) / 65025.0;

					if (srcAA > 0)
					{
						// The destination steps by 3 bytes per pixel, the source by 4.
						dstB = versionCache[rootContainer + 3 * index];
						dstG = versionCache[rootContainer + 3 * index + 1];
						dstR = versionCache[rootContainer + 3 * index + 2];
						dstA = 255;

						var dstBA = dstB / 255.0;
						var dstGA = dstG / 255.0;
						var dstRA = dstR / 255.0;
						// No zero guard is needed because alpha is fixed at 255.
						var dstAA = dstA / 255.0;

						if (activeCancel[optionsMap + index] < 0xFF)
						{
							srcA = (byte)((srcA * activeCancel[optionsMap + index] + 0xFF) >> 8);
						}

						if (2 * srcBA < srcAA)
						{
							dstBA = dstBA * (srcAA + (1 - dstBA / dstAA) * (2 * srcBA - srcAA)) + srcBA * (1 - dstAA) + dstBA * (1 - srcAA);
						}
						else if (8 * dstBA <= dstAA)
						{
							dstBA = dstBA * (srcAA + (1 - dstBA / dstAA) * (2 * srcBA - srcAA) * (3 - 8 * dstBA / dstAA)) + srcBA * (1 - dstAA) + dstBA * (1 - srcAA);
						}
						else
						{
							dstBA = dstBA * srcAA + (Math.Sqrt(dstBA / dstAA) * dstAA - dstBA) * (2 * srcBA - srcAA) + srcBA * (1 - dstAA) + dstBA * (1 - srcAA);
						}

						if (2 * srcGA < srcAA)
						{
							dstGA = dstGA * (srcAA + (1 - dstGA / dstAA) * (2 * srcGA - srcAA)) + srcGA * (1 - dstAA) + dstGA * (1 - srcAA);
						}
						else if (8 * dstGA <= dstAA)
						{
							dstGA = dstGA * (srcAA + (1 - dstGA / dstAA) * (2 * srcGA - srcAA) * (3 - 8 * dstGA / dstAA)) + srcGA * (1 - dstAA) + dstGA * (1 - srcAA);
						}
						else
						{
							dstGA = dstGA * srcAA + (Math.Sqrt(dstGA / dstAA) * dstAA - dstGA) * (2 * srcGA - srcAA) + srcGA * (1 - dstAA) + dstGA * (1 - srcAA);
						}
						if (2 * srcRA < srcAA)
						{
							dstRA = dstRA * (srcAA + (1 - dstRA / dstAA) * (2 * srcRA - srcAA)) + srcRA * (1 - dstAA) + dstRA * (1 - srcAA);
						}
						else if (8 * dstRA <= dstAA)
						{
							dstRA = dstRA * (srcAA + (1 - dstRA / dstAA) * (2 * srcRA - srcAA) * (3 - 8 * dstRA / dstAA)) + srcRA * (1 - dstAA) + dstRA * (1 - srcAA);
						}
						else
						{
							dstRA = dstRA * srcAA + (Math.Sqrt(dstRA / dstAA) * dstAA - dstRA) * (2 * srcRA - srcAA) + srcRA * (1 - dstAA) + dstRA * (1 - srcAA);
						}
						// Only colour is written back, since the 3-byte layout has no alpha to
						// update.
						dstB = (byte)(dstBA * 255.0 + 0.5);
						dstG = (byte)(dstGA * 255.0 + 0.5);
						dstR = (byte)(dstRA * 255.0 + 0.5);


						versionCache[rootContainer + 3 * index] = dstB;
						versionCache[rootContainer + 3 * index + 1] = dstG;
						versionCache[rootContainer + 3 * index + 2] = dstR;
					}
				}
				index++;
			}
		}
	}
}
