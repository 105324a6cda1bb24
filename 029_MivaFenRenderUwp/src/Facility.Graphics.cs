/*
 * Blends a run of pixels onto an existing pixel buffer in place, with a per-pixel byte mask that
 * either skips each incoming pixel or fades it. TemplateInvoker and ActionContext both override
 * DialogManager's blending entry points, and they differ only in the colour formula.
 * TemplateInvoker keeps the smaller of the two alpha-weighted channel products. ActionContext adds
 * both weighted channels and subtracts twice their product. Each overload loops over
 * containerInstance pixels, reads the incoming pixel from a second buffer or from one packed
 * colour, scales it by the mask, and writes the blended result back into nameMap, using packed
 * 32-bit ints, four bytes per pixel, three alpha-less bytes, or one grey byte.
 */
namespace MivaFen.Render.Uwp
{
	using System;

	/// <summary>
	/// Blends each channel as Math.Min(incoming · existing alpha, existing · incoming alpha), plus
	/// each side weighted by the other's missing coverage. It covers four SplitResource layouts,
	/// two CleanSymbol layouts that write three-byte buffers, and two DisconnectActivity layouts
	/// that write one-byte grey buffers.
	/// </summary>
	internal class TemplateInvoker : DialogManager
	{
		public TemplateInvoker()
		{
		}

		/// <summary>
		/// Blends packed 32-bit pixels from pathMap, starting at handlerList, onto nameMap starting
		/// at currentHandler, using one mask byte per pixel from timerList starting at
		/// currentOutput. The dst-named locals hold the incoming pixel; the src-named locals and
		/// dstA hold the pixel already in nameMap, which the result replaces. A containerInstance
		/// of zero or less leaves nameMap unchanged.
		/// </summary>
		internal override void SplitResource(
			int[] nameMap,
			int currentHandler,
			int containerInstance,
			int[] pathMap,
			int handlerList,
			byte[] timerList,
			int currentOutput)
		{
			for (var i = 0; i < containerInstance; i++)
			{
				// A zero mask byte skips the pixel before anything is read, so that nameMap entry
				// keeps its old value.
				if (timerList[currentOutput + i] == 0)
				{
					// nothing to blit
					continue;
				}

				byte srcA;
				byte dstA;
				byte srcR;
				byte dstR;
				byte srcG;
				byte dstG;
				byte srcB;
				byte dstB;

				// The & 0xff after each shift matters: a pixel with alpha of 128 or more is a
				// negative int, and >> copies its sign bit into the upper bits.
				var dstApre = (byte)((pathMap[handlerList + i] >> 24) & 0xff);
				dstR = (byte)((pathMap[handlerList + i] >> 16) & 0xff);
				dstG = (byte)((pathMap[handlerList + i] >> 8) & 0xff);
				dstB = (byte)(pathMap[handlerList + i] & 0xff);

				// Fade effect on source is easy: just multiply each component.
				if (timerList[currentOutput + i] < 255)
				{
					// Skipping this at a mask of 255 changes nothing, because (v * 255 + 0xff) >>
					// 8 returns v for every byte v. For v = 200 and a mask of 128, (25600 + 255)
					// >> 8 = 100.
					dstR = (byte)((dstR * timerList[currentOutput + i] + 0xff) >> 8);
					dstG = (byte)((dstG * timerList[currentOutput + i] + 0xff) >> 8);
					dstB = (byte)((dstB * timerList[currentOutput + i] + 0xff) >> 8);
					dstApre = (byte)((dstApre * timerList[currentOutput + i] + 0xff) >> 8);
				}

				// The + 0xff rounding keeps any nonzero product nonzero, for example (1 * 1 + 255)
				// >> 8 = 1. After a nonzero mask, this therefore skips only pixels whose incoming
				// alpha was already zero.
				if (dstApre == 0)
				{
					// no source to blend
					continue;
				}

				dstA = (byte)((nameMap[currentHandler + i] >> 24) & 0xff);
				srcR = (byte)((nameMap[currentHandler + i] >> 16) & 0xff);
				srcG = (byte)((nameMap[currentHandler + i] >> 8) & 0xff);
				srcB = (byte)(nameMap[currentHandler + i] & 0xff);

				// These are the missing coverage of the existing and incoming pixel. Each weights
				// the part of one side that the other side does not cover.
				var srcNA = (byte)(0xff - dstA);
				var dstNA = (byte)(0xff - dstApre);

				// Precedence makes this (sum + 0xff) >> 8, a rounded division by 256. With both
				// alphas at 255 both weights are zero and only Math.Min remains: incoming red 100
				// over existing red 200 gives (25500 + 255) >> 8 = 100. The result fits a byte
				// when each channel is no greater than its own pixel's alpha.
				srcR = (byte)((Math.Min(dstR * dstA, srcR * dstApre) + ((dstR * srcNA) + (srcR * dstNA))) + 0xff >> 8);
				srcG = (byte)((Math.Min(dstG * dstA, srcG * dstApre) + ((dstG * srcNA) + (srcG * dstNA))) + 0xff >> 8);
				srcB = (byte)((Math.Min(dstB * dstA, srcB * dstApre) + ((dstB * srcNA) + (srcB * dstNA))) + 0xff >> 8);

				// Combined coverage is a + b − a·b/255, rounded. Two alphas of 128 give 128 + 128
				// − ((16384 + 255) >> 8) = 192, and two alphas of 255 stay 255.
				srcA = (byte)(dstApre + dstA - ((dstApre * dstA) + 0xff >> 8));

				// Repacks in the same alpha, red, green, blue order. An alpha of 128 or more
				// yields a negative int, which the masked reads above handle.
				nameMap[currentHandler + i] = (srcA << 24) + (srcR << 16) + (srcG << 8) + srcB;
			}
		}

		/// <summary>
		/// Same blend as the overload above, but one packed int, pathMap, supplies the incoming
		/// colour for every pixel of the run. Only the mask, read from handlerList starting at
		/// timerList, varies per pixel.
		/// </summary>
		internal override void SplitResource(
			int[] nameMap,
			int currentHandler,
			int containerInstance,
			int pathMap,
			byte[] handlerList,
			int timerList)
		{
			for (var i = 0; i < containerInstance; i++)
			{
				if (handlerList[timerList + i] == 0)
				{
					// nothing to blit
					continue;
				}

				byte srcA;
				byte dstA;
				byte srcR;
				byte dstR;
				byte srcG;
				byte dstG;
				byte srcB;
				byte dstB;

				// The colour is unpacked again on every pass because the fade below overwrites
				// these locals.
				var dstApre = (byte)((pathMap >> 24) & 0xff);
				dstR = (byte)((pathMap >> 16) & 0xff);
				dstG = (byte)((pathMap >> 8) & 0xff);
				dstB = (byte)(pathMap & 0xff);

				// Fade effect on source is easy: just multiply each component.
				if (handlerList[timerList + i] < 255)
				{
					dstR = (byte)((dstR * handlerList[timerList + i] + 0xff) >> 8);
					dstG = (byte)((dstG * handlerList[timerList + i] + 0xff) >> 8);
					dstB = (byte)((dstB * handlerList[timerList + i] + 0xff) >> 8);
					dstApre = (byte)((dstApre * handlerList[timerList + i] + 0xff) >> 8);
				}

				if (dstApre == 0)
				{
					// no source to blend
					continue;
				}

				dstA = (byte)((nameMap[currentHandler + i] >> 24) & 0xff);
				srcR = (byte)((nameMap[currentHandler + i] >> 16) & 0xff);
				srcG = (byte)((nameMap[currentHandler + i] >> 8) & 0xff);
				srcB = (byte)(nameMap[currentHandler + i] & 0xff);

				var srcNA = (byte)(0xff - dstA);
				var dstNA = (byte)(0xff - dstApre);

				srcR = (byte)((Math.Min(dstR * dstA, srcR * dstApre) + ((dstR * srcNA) + (srcR * dstNA))) + 0xff >> 8);
				srcG = (byte)((Math.Min(dstG * dstA, srcG * dstApre) + ((dstG * srcNA) + (srcG * dstNA))) + 0xff >> 8);
				srcB = (byte)((Math.Min(dstB * dstA, srcB * dstApre) + ((dstB * srcNA) + (srcB * dstNA))) + 0xff >> 8);

				srcA = (byte)(dstApre + dstA - ((dstApre * dstA) + 0xff >> 8));

				nameMap[currentHandler + i] = (srcA << 24) + (srcR << 16) + (srcG << 8) + srcB;
			}
		}

		/// <summary>
		/// Byte-buffer form: each pixel takes four bytes in red, green, blue, alpha order, so pixel
		/// i starts at offset + 4 * i in both nameMap and pathMap. The mask still holds one byte
		/// per pixel at currentOutput + i.
		/// </summary>
		internal override void SplitResource(
			byte[] nameMap,
			int currentHandler,
			int containerInstance,
			byte[] pathMap,
			int handlerList,
			byte[] timerList,
			int currentOutput)
		{
			for (var i = 0; i < containerInstance; i++)
			{
				if (timerList[currentOutput + i] == 0)
				{
					// nothing to blit
					continue;
				}

				byte srcA;
				byte dstA;
				byte srcR;
				byte dstR;
				byte srcG;
				byte dstG;
				byte srcB;
				byte dstB;

				dstR = pathMap[handlerList + (4 * i)];
				dstG = pathMap[handlerList + (4 * i) + 1];
				dstB = pathMap[handlerList + (4 * i) + 2];
				var dstApre = pathMap[handlerList + (4 * i) + 3];

				// Fade effect on source is easy: just multiply each component.
				if (timerList[currentOutput + i] < 255)
				{
					dstR = (byte)((dstR * timerList[currentOutput + i] + 0xff) >> 8);
					dstG = (byte)((dstG * timerList[currentOutput + i] + 0xff) >> 8);
					dstB = (byte)((dstB * timerList[currentOutput + i] + 0xff) >> 8);
					dstApre = (byte)((dstApre * timerList[currentOutput + i] + 0xff) >> 8);
				}

				if (dstApre == 0)
				{
					// no source to blend
					continue;
				}

				// dstA here is the existing pixel's alpha from nameMap, not an incoming value. It
				// feeds both the blend weight and the combined alpha.
				srcR = nameMap[currentHandler + (4 * i)];
				srcG = nameMap[currentHandler + (4 * i) + 1];
				srcB = nameMap[currentHandler + (4 * i) + 2];
				dstA = nameMap[currentHandler + (4 * i) + 3];

				var srcNA = (byte)(0xff - dstA);
				var dstNA = (byte)(0xff - dstApre);

				srcR = (byte)((Math.Min(dstR * dstA, srcR * dstApre) + ((dstR * srcNA) + (srcR * dstNA))) + 0xff >> 8);
				srcG = (byte)((Math.Min(dstG * dstA, srcG * dstApre) + ((dstG * srcNA) + (srcG * dstNA))) + 0xff >> 8);
				srcB = (byte)((Math.Min(dstB * dstA, srcB * dstApre) + ((dstB * srcNA) + (srcB * dstNA))) + 0xff >> 8);

				srcA = (byte)(dstApre + dstA - ((dstApre * dstA) + 0xff >> 8));

				// All four bytes are written back, alpha last, at the offsets they were read from.
				nameMap[currentHandler + (4 * i)] = srcR;
				nameMap[currentHandler + (4 * i) + 1] = srcG;
				nameMap[currentHandler + (4 * i) + 2] = srcB;
				nameMap[currentHandler + (4 * i) + 3] = srcA;
			}
		}

		/// <summary>
		/// A four-byte buffer blended with one packed colour. The int is still unpacked as alpha,
		/// red, green, blue from high to low bits, while the buffer stores red, green, blue, alpha
		/// in byte order.
		/// </summary>
		internal override void SplitResource(
			byte[] nameMap,
			int currentHandler,
			int containerInstance,
			int pathMap,
			byte[] handlerList,
			int timerList)
		{
			for (var i = 0; i < containerInstance; i++)
			{
				if (handlerList[timerList + i] == 0)
				{
					// nothing to blit
					continue;
				}

				byte srcA;
				byte dstA;
				byte srcR;
				byte dstR;
				byte srcG;
				byte dstG;
				byte srcB;
				byte dstB;

				var dstApre = (byte)((pathMap >> 24) & 0xff);
				dstR = (byte)((pathMap >> 16) & 0xff);
				dstG = (byte)((pathMap >> 8) & 0xff);
				dstB = (byte)(pathMap & 0xff);

				// Fade effect on source is easy: just multiply each component.
				if (handlerList[timerList + i] < 255)
				{
					dstR = (byte)((dstR * handlerList[timerList + i] + 0xff) >> 8);
					dstG = (byte)((dstG * handlerList[timerList + i] + 0xff) >> 8);
					dstB = (byte)((dstB * handlerList[timerList + i] + 0xff) >> 8);
					dstApre = (byte)((dstApre * handlerList[timerList + i] + 0xff) >> 8);
				}

				if (dstApre == 0)
				{
					// no source to blend
					continue;
				}

				srcR = nameMap[currentHandler + (4 * i)];
				srcG = nameMap[currentHandler + (4 * i) + 1];
				srcB = nameMap[currentHandler + (4 * i) + 2];
				dstA = nameMap[currentHandler + (4 * i) + 3];

				var srcNA = (byte)(0xff - dstA);
				var dstNA = (byte)(0xff - dstApre);

				srcR = (byte)((Math.Min(dstR * dstA, srcR * dstApre) + ((dstR * srcNA) + (srcR * dstNA))) + 0xff >> 8);
				srcG = (byte)((Math.Min(dstG * dstA, srcG * dstApre) + ((dstG * srcNA) + (srcG * dstNA))) + 0xff >> 8);
				srcB = (byte)((Math.Min(dstB * dstA, srcB * dstApre) + ((dstB * srcNA) + (srcB * dstNA))) + 0xff >> 8);

				srcA = (byte)(dstApre + dstA - ((dstApre * dstA) + 0xff >> 8));

				nameMap[currentHandler + (4 * i)] = srcR;
				nameMap[currentHandler + (4 * i) + 1] = srcG;
				nameMap[currentHandler + (4 * i) + 2] = srcB;
				nameMap[currentHandler + (4 * i) + 3] = srcA;
			}
		}

		/// <summary>
		/// Blends four-byte incoming pixels into a buffer of three bytes per pixel that has no
		/// alpha, so nameMap uses 3 * i offsets while pathMap uses 4 * i.
		/// </summary>
		internal override void CleanSymbol(
			byte[] nameMap,
			int currentHandler,
			int containerInstance,
			byte[] pathMap,
			int handlerList,
			byte[] timerList,
			int currentOutput)
		{
			for (var i = 0; i < containerInstance; i++)
			{
				if (timerList[currentOutput + i] == 0)
				{
					// nothing to blit
					continue;
				}

				byte dstA;
				byte srcR;
				byte dstR;
				byte srcG;
				byte dstG;
				byte srcB;
				byte dstB;

				dstR = pathMap[handlerList + (4 * i)];
				dstG = pathMap[handlerList + (4 * i) + 1];
				dstB = pathMap[handlerList + (4 * i) + 2];
				var dstApre = pathMap[handlerList + (4 * i) + 3];

				// Fade effect on source is easy: just multiply each component.
				if (timerList[currentOutput + i] < 255)
				{
					dstR = (byte)((dstR * timerList[currentOutput + i] + 0xff) >> 8);
					dstG = (byte)((dstG * timerList[currentOutput + i] + 0xff) >> 8);
					dstB = (byte)((dstB * timerList[currentOutput + i] + 0xff) >> 8);
					dstApre = (byte)((dstApre * timerList[currentOutput + i] + 0xff) >> 8);
				}

				if (dstApre == 0)
				{
					// no source to blend
					continue;
				}

				// Pixel i starts at 3 * i here; there is no fourth byte to read.
				srcR = nameMap[currentHandler + (3 * i)];
				srcG = nameMap[currentHandler + (3 * i) + 1];
				srcB = nameMap[currentHandler + (3 * i) + 2];
				// With no stored alpha the existing pixel counts as opaque, which makes srcNA zero
				// and drops the incoming term weighted by existing missing coverage. Each channel
				// then becomes Math.Min(incoming · 255, existing · alpha) plus existing · (255 −
				// alpha), and no alpha is written back.
				dstA = 0xff;

				var srcNA = (byte)(0xff - dstA);
				var dstNA = (byte)(0xff - dstApre);

				srcR = (byte)((Math.Min(dstR * dstA, srcR * dstApre) + ((dstR * srcNA) + (srcR * dstNA))) + 0xff >> 8);
				srcG = (byte)((Math.Min(dstG * dstA, srcG * dstApre) + ((dstG * srcNA) + (srcG * dstNA))) + 0xff >> 8);
				srcB = (byte)((Math.Min(dstB * dstA, srcB * dstApre) + ((dstB * srcNA) + (srcB * dstNA))) + 0xff >> 8);

				nameMap[currentHandler + (3 * i)] = srcR;
				nameMap[currentHandler + (3 * i) + 1] = srcG;
				nameMap[currentHandler + (3 * i) + 2] = srcB;
			}
		}

		/// <summary>
		/// Solid-colour variant of the CleanSymbol above: one packed int, with alpha in its top
		/// byte, supplies the incoming colour for the whole run. The buffer still holds three bytes
		/// per pixel.
		/// </summary>
		internal override void CleanSymbol(
			byte[] nameMap,
			int currentHandler,
			int containerInstance,
			int pathMap,
			byte[] handlerList,
			int timerList)
		{
			for (var i = 0; i < containerInstance; i++)
			{
				if (handlerList[timerList + i] == 0)
				{
					// nothing to blit
					continue;
				}

				byte dstA;
				byte srcR;
				byte dstR;
				byte srcG;
				byte dstG;
				byte srcB;
				byte dstB;

				var dstApre = (byte)((pathMap >> 24) & 0xff);
				dstR = (byte)((pathMap >> 16) & 0xff);
				dstG = (byte)((pathMap >> 8) & 0xff);
				dstB = (byte)(pathMap & 0xff);

				// Fade effect on source is easy: just multiply each component.
				if (handlerList[timerList + i] < 255)
				{
					dstR = (byte)((dstR * handlerList[timerList + i] + 0xff) >> 8);
					dstG = (byte)((dstG * handlerList[timerList + i] + 0xff) >> 8);
					dstB = (byte)((dstB * handlerList[timerList + i] + 0xff) >> 8);
					dstApre = (byte)((dstApre * handlerList[timerList + i] + 0xff) >> 8);
				}

				if (dstApre == 0)
				{
					// no source to blend
					continue;
				}

				srcR = nameMap[currentHandler + (3 * i)];
				srcG = nameMap[currentHandler + (3 * i) + 1];
				srcB = nameMap[currentHandler + (3 * i) + 2];
				dstA = 0xff;

				var srcNA = (byte)(0xff - dstA);
				var dstNA = (byte)(0xff - dstApre);

				srcR = (byte)((Math.Min(dstR * dstA, srcR * dstApre) + ((dstR * srcNA) + (srcR * dstNA))) + 0xff >> 8);
				srcG = (byte)((Math.Min(dstG * dstA, srcG * dstApre) + ((dstG * srcNA) + (srcG * dstNA))) + 0xff >> 8);
				srcB = (byte)((Math.Min(dstB * dstA, srcB * dstApre) + ((dstB * srcNA) + (srcB * dstNA))) + 0xff >> 8);

				nameMap[currentHandler + (3 * i)] = srcR;
				nameMap[currentHandler + (3 * i) + 1] = srcG;
				nameMap[currentHandler + (3 * i) + 2] = srcB;
			}
		}

		/// <summary>
		/// Blends grey-and-alpha pairs, two bytes per incoming pixel at handlerList + 2 * i, into a
		/// buffer of one grey byte per pixel in nameMap.
		/// </summary>
		internal override void DisconnectActivity(
			byte[] nameMap,
			int currentHandler,
			int containerInstance,
			byte[] pathMap,
			int handlerList,
			byte[] timerList,
			int currentOutput)
		{
			// Here srcA is the existing grey pixel's alpha, fixed at opaque because the buffer
			// stores none. Unlike in the other methods, srcA is never a result.
			const byte srcA = 0xff;

			for (var i = 0; i < containerInstance; i++)
			{
				if (timerList[currentOutput + i] == 0)
				{
					// nothing to blit
					continue;
				}

				byte srcR;
				byte dstR;
				byte dstAPre;

				// Each two-byte pair holds the incoming grey first and its alpha second.
				dstR = pathMap[handlerList + (2 * i)];
				dstAPre = pathMap[handlerList + (2 * i) + 1];

				// Fade effect on source is easy: just multiply each component.
				if (timerList[currentOutput + i] < 255)
				{
					// The grey value and the source alpha are scaled by the mask here; the alpha
					// gates the zero check and weights the blend.
					dstR = (byte)((dstR * timerList[currentOutput + i] + 0xff) >> 8);
					dstAPre = (byte)((dstAPre * timerList[currentOutput + i] + 0xff) >> 8);
				}

				if (dstAPre == 0)
				{
					// no source to blend
					continue;
				}

				srcR = nameMap[currentHandler + i];

				// srcNA is always zero since srcA is 0xff, so the incoming grey contributes only
				// through Math.Min.
				var srcNA = (byte)(0xff - srcA);
				var dstNA = (byte)(0xff - dstAPre);

				// Incoming grey 100 at alpha 128 over existing 200 gives Math.Min(25500, 25600) +
				// 200 · 127 = 50900, and (50900 + 255) >> 8 = 199.
				srcR = (byte)((Math.Min(dstR * srcA, srcR * dstAPre) + ((dstR * srcNA) + (srcR * dstNA))) + 0xff >> 8);

				nameMap[currentHandler + i] = srcR;
			}
		}

		/// <summary>
		/// Solid-grey variant: the int holds grey in bits 0–7 and alpha in bits 8–15, unlike the
		/// 32-bit colour overloads, which keep alpha in the top byte.
		/// </summary>
		internal override void DisconnectActivity(
			byte[] nameMap,
			int currentHandler,
			int containerInstance,
			int pathMap,
			byte[] handlerList,
			int timerList)
		{
			const byte srcA = 0xff;

			for (var i = 0; i < containerInstance; i++)
			{
				if (handlerList[timerList + i] == 0)
				{
					// nothing to blit
					continue;
				}

				byte srcR;
				byte dstR;
				byte dstAPre;

				dstR = (byte)(pathMap & 0xff);
				dstAPre = (byte)((pathMap >> 8) & 0xff);

				// Fade effect on source is easy: just multiply each component.
				if (handlerList[timerList + i] < 255)
				{
					dstR = (byte)((dstR * handlerList[timerList + i] + 0xff) >> 8);
					dstAPre = (byte)((dstAPre * handlerList[timerList + i] + 0xff) >> 8);
				}

				if (dstAPre == 0)
				{
					// no source to blend
					continue;
				}

				// Each buffer pixel is one byte, so the offset uses i directly.
				srcR = nameMap[currentHandler + i];

				var srcNA = (byte)(0xff - srcA);
				var dstNA = (byte)(0xff - dstAPre);

				srcR = (byte)((Math.Min(dstR * srcA, srcR * dstAPre) + ((dstR * srcNA) + (srcR * dstNA))) + 0xff >> 8);

				nameMap[currentHandler + i] = srcR;
			}
		}
	}

	/// <summary>
	/// Uses the same loops, layouts, skips and alpha handling as TemplateInvoker's SplitResource
	/// overloads. Each channel instead becomes existing · incoming alpha + incoming · existing
	/// alpha − 2 · incoming · existing, plus the uncovered-part terms. Only the four SplitResource
	/// overloads are overridden here.
	/// </summary>
	internal class ActionContext : DialogManager
	{
		public ActionContext()
		{
		}

		/// <summary>
		/// Packed 32-bit layout with a per-pixel source, as in TemplateInvoker; only the colour
		/// lines differ.
		/// </summary>
		internal override void SplitResource(
			int[] nameMap,
			int currentHandler,
			int containerInstance,
			int[] pathMap,
			int handlerList,
			byte[] timerList,
			int currentOutput)
		{
			for (var i = 0; i < containerInstance; i++)
			{
				if (timerList[currentOutput + i] == 0)
				{
					// nothing to blit
					continue;
				}

				byte srcA;
				byte dstA;
				byte srcR;
				byte dstR;
				byte srcG;
				byte dstG;
				byte srcB;
				byte dstB;

				var dstApre = (byte)((pathMap[handlerList + i] >> 24) & 0xff);
				dstR = (byte)((pathMap[handlerList + i] >> 16) & 0xff);
				dstG = (byte)((pathMap[handlerList + i] >> 8) & 0xff);
				dstB = (byte)(pathMap[handlerList + i] & 0xff);

				// Fade effect on source is easy: just multiply each component.
				if (timerList[currentOutput + i] < 255)
				{
					dstR = (byte)((dstR * timerList[currentOutput + i] + 0xff) >> 8);
					dstG = (byte)((dstG * timerList[currentOutput + i] + 0xff) >> 8);
					dstB = (byte)((dstB * timerList[currentOutput + i] + 0xff) >> 8);
					dstApre = (byte)((dstApre * timerList[currentOutput + i] + 0xff) >> 8);
				}

				if (dstApre == 0)
				{
					// no source to blend
					continue;
				}

				dstA = (byte)((nameMap[currentHandler + i] >> 24) & 0xff);
				srcR = (byte)((nameMap[currentHandler + i] >> 16) & 0xff);
				srcG = (byte)((nameMap[currentHandler + i] >> 8) & 0xff);
				srcB = (byte)(nameMap[currentHandler + i] & 0xff);

				var srcNA = (byte)(0xff - dstA);
				var dstNA = (byte)(0xff - dstApre);

				// Expanded, the alpha terms cancel, since dstR · dstA + dstR · srcNA is 255 ·
				// dstR. Each channel becomes (255 · incoming + 255 · existing − 2 · incoming ·
				// existing + 255) >> 8, which stays within 0..255 for any byte inputs. Incoming
				// 100 over existing 200 gives (25500 + 51000 − 40000 + 255) >> 8 = 143.
				srcR = (byte)((((dstR * dstA + srcR * dstApre - 2 * dstR * srcR) + ((dstR * srcNA) + (srcR * dstNA))) + 0xff) >> 8);
				srcG = (byte)((((dstG * dstA + srcG * dstApre - 2 * dstG * srcG) + ((dstG * srcNA) + (srcG * dstNA))) + 0xff) >> 8);
				srcB = (byte)((((dstB * dstA + srcB * dstApre - 2 * dstB * srcB) + ((dstB * srcNA) + (srcB * dstNA))) + 0xff) >> 8);

				// Alpha combines exactly as in TemplateInvoker, so coverage grows the same way
				// under both formulas.
				srcA = (byte)(dstApre + dstA - ((dstApre * dstA) + 0xff >> 8));

				nameMap[currentHandler + i] = (srcA << 24) + (srcR << 16) + (srcG << 8) + srcB;
			}
		}

		/// <summary>
		/// One packed colour for the whole run, masked per pixel from handlerList starting at
		/// timerList.
		/// </summary>
		internal override void SplitResource(
			int[] nameMap,
			int currentHandler,
			int containerInstance,
			int pathMap,
			byte[] handlerList,
			int timerList)
		{
			for (var i = 0; i < containerInstance; i++)
			{
				if (handlerList[timerList + i] == 0)
				{
					// nothing to blit
					continue;
				}

				byte srcA;
				byte dstA;
				byte srcR;
				byte dstR;
				byte srcG;
				byte dstG;
				byte srcB;
				byte dstB;

				var dstApre = (byte)((pathMap >> 24) & 0xff);
				dstR = (byte)((pathMap >> 16) & 0xff);
				dstG = (byte)((pathMap >> 8) & 0xff);
				dstB = (byte)(pathMap & 0xff);

				// Fade effect on source is easy: just multiply each component.
				if (handlerList[timerList + i] < 255)
				{
					dstR = (byte)((dstR * handlerList[timerList + i] + 0xff) >> 8);
					dstG = (byte)((dstG * handlerList[timerList + i] + 0xff) >> 8);
					dstB = (byte)((dstB * handlerList[timerList + i] + 0xff) >> 8);
					dstApre = (byte)((dstApre * handlerList[timerList + i] + 0xff) >> 8);
				}

				if (dstApre == 0)
				{
					// no source to blend
					continue;
				}

				dstA = (byte)((nameMap[currentHandler + i] >> 24) & 0xff);
				srcR = (byte)((nameMap[currentHandler + i] >> 16) & 0xff);
				srcG = (byte)((nameMap[currentHandler + i] >> 8) & 0xff);
				srcB = (byte)(nameMap[currentHandler + i] & 0xff);

				var srcNA = (byte)(0xff - dstA);
				var dstNA = (byte)(0xff - dstApre);

				// Under the cancelled form, an incoming channel of 0 leaves the existing value,
				// since (255 · existing + 255) >> 8 = existing. An incoming channel of 255 turns
				// it into 255 − existing.
				srcR = (byte)((((dstR * dstA + srcR * dstApre - 2 * dstR * srcR) + ((dstR * srcNA) + (srcR * dstNA))) + 0xff) >> 8);
				srcG = (byte)((((dstG * dstA + srcG * dstApre - 2 * dstG * srcG) + ((dstG * srcNA) + (srcG * dstNA))) + 0xff) >> 8);
				srcB = (byte)((((dstB * dstA + srcB * dstApre - 2 * dstB * srcB) + ((dstB * srcNA) + (srcB * dstNA))) + 0xff) >> 8);

				srcA = (byte)(dstApre + dstA - ((dstApre * dstA) + 0xff >> 8));

				nameMap[currentHandler + i] = (srcA << 24) + (srcR << 16) + (srcG << 8) + srcB;
			}
		}

		/// <summary>
		/// Four-byte red, green, blue, alpha layout at 4 * i offsets in both buffers, with the mask
		/// at currentOutput + i.
		/// </summary>
		internal override void SplitResource(
			byte[] nameMap,
			int currentHandler,
			int containerInstance,
			byte[] pathMap,
			int handlerList,
			byte[] timerList,
			int currentOutput)
		{
			for (var i = 0; i < containerInstance; i++)
			{
				if (timerList[currentOutput + i] == 0)
				{
					// nothing to blit
					continue;
				}

				byte srcA;
				byte dstA;
				byte srcR;
				byte dstR;
				byte srcG;
				byte dstG;
				byte srcB;
				byte dstB;

				dstR = pathMap[handlerList + (4 * i)];
				dstG = pathMap[handlerList + (4 * i) + 1];
				dstB = pathMap[handlerList + (4 * i) + 2];
				var dstApre = pathMap[handlerList + (4 * i) + 3];

				// Fade effect on source is easy: just multiply each component.
				if (timerList[currentOutput + i] < 255)
				{
					dstR = (byte)((dstR * timerList[currentOutput + i] + 0xff) >> 8);
					dstG = (byte)((dstG * timerList[currentOutput + i] + 0xff) >> 8);
					dstB = (byte)((dstB * timerList[currentOutput + i] + 0xff) >> 8);
					dstApre = (byte)((dstApre * timerList[currentOutput + i] + 0xff) >> 8);
				}

				if (dstApre == 0)
				{
					// no source to blend
					continue;
				}

				srcR = nameMap[currentHandler + (4 * i)];
				srcG = nameMap[currentHandler + (4 * i) + 1];
				srcB = nameMap[currentHandler + (4 * i) + 2];
				dstA = nameMap[currentHandler + (4 * i) + 3];

				var srcNA = (byte)(0xff - dstA);
				var dstNA = (byte)(0xff - dstApre);

				// Same cancelled form as the packed overloads; the stored alpha byte dstA drops
				// out of the colour and only affects the combined alpha below.
				srcR = (byte)((((dstR * dstA + srcR * dstApre - 2 * dstR * srcR) + ((dstR * srcNA) + (srcR * dstNA))) + 0xff) >> 8);
				srcG = (byte)((((dstG * dstA + srcG * dstApre - 2 * dstG * srcG) + ((dstG * srcNA) + (srcG * dstNA))) + 0xff) >> 8);
				srcB = (byte)((((dstB * dstA + srcB * dstApre - 2 * dstB * srcB) + ((dstB * srcNA) + (srcB * dstNA))) + 0xff) >> 8);

				srcA = (byte)(dstApre + dstA - ((dstApre * dstA) + 0xff >> 8));

				nameMap[currentHandler + (4 * i)] = srcR;
				nameMap[currentHandler + (4 * i) + 1] = srcG;
				nameMap[currentHandler + (4 * i) + 2] = srcB;
				nameMap[currentHandler + (4 * i) + 3] = srcA;
			}
		}

		/// <summary>
		/// Four-byte buffer blended with one packed colour, unpacked from high to low bits as
		/// alpha, red, green, blue.
		/// </summary>
		internal override void SplitResource(
			byte[] nameMap,
			int currentHandler,
			int containerInstance,
			int pathMap,
			byte[] handlerList,
			int timerList)
		{
			for (var i = 0; i < containerInstance; i++)
			{
				if (handlerList[timerList + i] == 0)
				{
					// nothing to blit
					continue;
				}

				byte srcA;
				byte dstA;
				byte srcR;
				byte dstR;
				byte srcG;
				byte dstG;
				byte srcB;
				byte dstB;

				var dstApre = (byte)((pathMap >> 24) & 0xff);
				dstR = (byte)((pathMap >> 16) & 0xff);
				dstG = (byte)((pathMap >> 8) & 0xff);
				dstB = (byte)(pathMap & 0xff);

				// Fade effect on source is easy: just multiply each component.
				if (handlerList[timerList + i] < 255)
				{
					dstR = (byte)((dstR * handlerList[timerList + i] + 0xff) >> 8);
					dstG = (byte)((dstG * handlerList[timerList + i] + 0xff) >> 8);
					dstB = (byte)((dstB * handlerList[timerList + i] + 0xff) >> 8);
					dstApre = (byte)((dstApre * handlerList[timerList + i] + 0xff) >> 8);
				}

				if (dstApre == 0)
				{
					// no source to blend
					continue;
				}

				srcR = nameMap[currentHandler + (4 * i)];
				srcG = nameMap[currentHandler + (4 * i) + 1];
				srcB = nameMap[currentHandler + (4 * i) + 2];
				dstA = nameMap[currentHandler + (4 * i) + 3];

				var srcNA = (byte)(0xff - dstA);
				var dstNA = (byte)(0xff - dstApre);

				// The fade above has already scaled the incoming channels: a mask of 128 turns an
				// incoming 255 into (32640 + 255) >> 8 = 128 before this formula runs.
				srcR = (byte)((((dstR * dstA + srcR * dstApre - 2 * dstR * srcR) + ((dstR * srcNA) + (srcR * dstNA))) + 0xff) >> 8);
				srcG = (byte)((((dstG * dstA + srcG * dstApre - 2 * dstG * srcG) + ((dstG * srcNA) + (srcG * dstNA))) + 0xff) >> 8);
				srcB = (byte)((((dstB * dstA + srcB * dstApre - 2 * dstB * srcB) + ((dstB * srcNA) + (srcB * dstNA))) + 0xff) >> 8);

				srcA = (byte)(dstApre + dstA - ((dstApre * dstA) + 0xff >> 8));

				nameMap[currentHandler + (4 * i)] = srcR;
				nameMap[currentHandler + (4 * i) + 1] = srcG;
				nameMap[currentHandler + (4 * i) + 2] = srcB;
				nameMap[currentHandler + (4 * i) + 3] = srcA;
			}
		}
	}
}
