/*
 * Blends a source colour layer into a pixel span held in timerList, overwriting it in place, using
 * a per-channel maximum. For each covered pixel, both colours are scaled by their own alpha. Each
 * channel keeps the larger of the two, each scaled by the other layer's alpha, and the uncovered
 * parts of both are added. Where the layout stores alpha, the sum is divided back by the combined
 * alpha. Overloads differ by timerList layout (packed int, or four, three, one or two bytes) and
 * by whether the source is a per-pixel array or one packed colour.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// The coverage step is the same in each overload. A coverage byte of 0 skips the pixel, a byte
	/// below 0xFF scales the source alpha by (alpha·coverage + 0xFF) &gt;&gt; 8, and a resulting
	/// alpha of 0 also skips the pixel.
	/// </summary>
	class PluginSerializer : NetworkLayout
	{
		public PluginSerializer()
		{
		}

		/// <summary>
		/// timerList and nameSet hold 0xAARRGGBB ints, and messageCollection holds one coverage
		/// byte per pixel. Pixel i of each sits at its own offset plus i.
		/// </summary>
		internal override void SaveCommand(int[] timerList, int reasonLength, int categoryAvailable, int[] nameSet, int previousUri, byte[] messageCollection, int categoryCount)
		{
			int i;

			byte a, b, c, d, e, f, g;
			byte dstA, dstR, dstG, dstB;
			byte srcR, srcG, srcB;

			for (i = 0; i < categoryAvailable; ++i)
			{
				if (messageCollection[categoryCount + i] != 0)
				{
					dstA = (byte)((nameSet[previousUri + i] >> 24) & 0xFF);
					dstR = (byte)((nameSet[previousUri + i] >> 16) & 0xFF);
					dstG = (byte)((nameSet[previousUri + i] >> 8) & 0xFF);
					dstB = (byte)((nameSet[previousUri + i]) & 0xFF);

					if (messageCollection[categoryCount + i] < 0xFF)
					{
						dstA = (byte)((dstA * messageCollection[categoryCount + i] + 0xFF) >> 8);
					}

					if (dstA != 0)
					{
						// The source channels are scaled by the coverage-adjusted alpha with +0xFF
						// rounding, so 200 at alpha 128 gives (25600 + 255) >> 8 = 100.
						srcR = (byte)((dstR * dstA + 0xFF) >> 8);
						srcG = (byte)((dstG * dstA + 0xFF) >> 8);
						srcB = (byte)((dstB * dstA + 0xFF) >> 8);

						a = (byte)((timerList[reasonLength + i] >> 24) & 0xFF);
						b = (byte)((timerList[reasonLength + i] >> 16) & 0xFF);
						c = (byte)((timerList[reasonLength + i] >> 8) & 0xFF);
						d = (byte)((timerList[reasonLength + i]) & 0xFF);

						// The timerList channels are scaled the same way by their own alpha a, so
						// both sides enter the mix on one scale. An a of 0 makes e, f and g all 0.
						e = (byte)((b * a + 0xFF) >> 8);
						f = (byte)((c * a + 0xFF) >> 8);
						g = (byte)((d * a + 0xFF) >> 8);

						byte negatedAlpha = (byte)(0xFF - a);
						byte negatedInvertAlpha = (byte)(0xFF - dstA);

						// Each channel is the larger of source·a and timerList·dstA, plus the
						// uncovered parts, rounded back to 0..255. Over a fully transparent
						// timerList pixel this reduces to (srcR·255 + 255) >> 8 = srcR.
						b = (byte)((Math.Max(srcR * a, e * dstA) + srcR * negatedAlpha + e * negatedInvertAlpha + 0xFF) >> 8);
						c = (byte)((Math.Max(srcG * a, f * dstA) + srcG * negatedAlpha + f * negatedInvertAlpha + 0xFF) >> 8);
						d = (byte)((Math.Max(srcB * a, g * dstA) + srcB * negatedAlpha + g * negatedInvertAlpha + 0xFF) >> 8);
						// The combined alpha must exist before the divides below. It is never
						// below dstA (with a = 0 it is dstA − (255 >> 8) = dstA), and dstA is
						// nonzero here, so no divisor is 0.
						a = (byte)(dstA + a - ((dstA * a + 0xFF) >> 8));
						// Undoes the scaling by dividing by the new alpha with half-alpha
						// rounding, clamped at 0xFF. 100 at alpha 128 gives (25500 + 64) / 128 =
						// 199, so the 200 above comes back as 199 over a transparent pixel.
						b = (byte)Math.Min(0xFF, (b * 0xFF + a / 2) / a);
						c = (byte)Math.Min(0xFF, (c * 0xFF + a / 2) / a);
						d = (byte)Math.Min(0xFF, (d * 0xFF + a / 2) / a);

						// Repacked in 0xAARRGGBB order, with the new alpha in the top byte.
						timerList[reasonLength + i] = (a << 24) + (b << 16) + (c << 8) + d;
					}
				}
			}
		}

		/// <summary>
		/// One packed 0xAARRGGBB colour for the whole span, with coverage from
		/// previousUri[messageCollection + i]. The colour channels never change, so they are
		/// unpacked once before the loop. dstA is reloaded per pixel because coverage scaling
		/// overwrites it.
		/// </summary>
		internal override void SaveCommand(int[] timerList, int reasonLength, int categoryAvailable, int nameSet, byte[] previousUri, int messageCollection)
		{
			byte a, b, c, d, e, f, g;
			byte dstA, dstR, dstG, dstB;
			byte srcR, srcG, srcB;

			dstR = (byte)((nameSet >> 16) & 0xFF);
			dstG = (byte)((nameSet >> 8) & 0xFF);
			dstB = (byte)((nameSet) & 0xFF);

			int i;
			for (i = 0; i < categoryAvailable; ++i)
			{
				if (previousUri[messageCollection + i] != 0)
				{
					dstA = (byte)((nameSet >> 24) & 0xFF);

					if (previousUri[messageCollection + i] < 0xFF)
					{
						dstA = (byte)((dstA * previousUri[messageCollection + i] + 0xFF) >> 8);
					}

					if (dstA != 0)
					{
						// Rescaled for every pixel because dstA depends on that pixel's coverage.
						srcR = (byte)((dstR * dstA + 0xFF) >> 8);
						srcG = (byte)((dstG * dstA + 0xFF) >> 8);
						srcB = (byte)((dstB * dstA + 0xFF) >> 8);

						a = (byte)((timerList[reasonLength + i] >> 24) & 0xFF);
						b = (byte)((timerList[reasonLength + i] >> 16) & 0xFF);
						c = (byte)((timerList[reasonLength + i] >> 8) & 0xFF);
						d = (byte)((timerList[reasonLength + i]) & 0xFF);

						e = (byte)((b * a + 0xFF) >> 8);
						f = (byte)((c * a + 0xFF) >> 8);
						g = (byte)((d * a + 0xFF) >> 8);

						byte negatedAlpha = (byte)(0xFF - a);
						byte negatedInvertAlpha = (byte)(0xFF - dstA);

						b = (byte)((Math.Max(srcR * a, e * dstA) + srcR * negatedAlpha + e * negatedInvertAlpha + 0xFF) >> 8);
						c = (byte)((Math.Max(srcG * a, f * dstA) + srcG * negatedAlpha + f * negatedInvertAlpha + 0xFF) >> 8);
						d = (byte)((Math.Max(srcB * a, g * dstA) + srcB * negatedAlpha + g * negatedInvertAlpha + 0xFF) >> 8);
						a = (byte)(dstA + a - ((dstA * a + 0xFF) >> 8));
						b = (byte)Math.Min(0xFF, (b * 0xFF + a / 2) / a);
						c = (byte)Math.Min(0xFF, (c * 0xFF + a / 2) / a);
						d = (byte)Math.Min(0xFF, (d * 0xFF + a / 2) / a);

						timerList[reasonLength + i] = (a << 24) + (b << 16) + (c << 8) + d;
					}
				}
			}
		}

		/// <summary>
		/// Four bytes per pixel in both timerList and nameSet, three channels then alpha at +3,
		/// with pixel i at 4·i past its offset. The divided-back channels and the new alpha replace
		/// the same four bytes.
		/// </summary>
		internal override void SaveCommand(byte[] timerList, int reasonLength, int categoryAvailable, byte[] nameSet, int previousUri, byte[] messageCollection, int categoryCount)
		{
			int i;

			byte a, b, c, d, e, f, g;
			byte dstA, dstR, dstG, dstB;
			byte srcR, srcG, srcB;

			for (i = 0; i < categoryAvailable; ++i)
			{
				if (messageCollection[categoryCount + i] != 0)
				{
					dstR = nameSet[previousUri + 4 * i];
					dstG = nameSet[previousUri + 4 * i + 1];
					dstB = nameSet[previousUri + 4 * i + 2];
					dstA = nameSet[previousUri + 4 * i + 3];

					if (messageCollection[categoryCount + i] < 0xFF)
					{
						dstA = (byte)((dstA * messageCollection[categoryCount + i] + 0xFF) >> 8);
					}

					if (dstA != 0)
					{
						srcR = (byte)((dstR * dstA + 0xFF) >> 8);
						srcG = (byte)((dstG * dstA + 0xFF) >> 8);
						srcB = (byte)((dstB * dstA + 0xFF) >> 8);

						b = timerList[reasonLength + 4 * i];
						c = timerList[reasonLength + 4 * i + 1];
						d = timerList[reasonLength + 4 * i + 2];
						a = timerList[reasonLength + 4 * i + 3];

						e = (byte)((b * a + 0xFF) >> 8);
						f = (byte)((c * a + 0xFF) >> 8);
						g = (byte)((d * a + 0xFF) >> 8);

						byte negatedAlpha = (byte)(0xFF - a);
						byte negatedInvertAlpha = (byte)(0xFF - dstA);

						b = (byte)((Math.Max(srcR * a, e * dstA) + srcR * negatedAlpha + e * negatedInvertAlpha + 0xFF) >> 8);
						c = (byte)((Math.Max(srcG * a, f * dstA) + srcG * negatedAlpha + f * negatedInvertAlpha + 0xFF) >> 8);
						d = (byte)((Math.Max(srcB * a, g * dstA) + srcB * negatedAlpha + g * negatedInvertAlpha + 0xFF) >> 8);
						a = (byte)(dstA + a - ((dstA * a + 0xFF) >> 8));
						b = (byte)Math.Min(0xFF, (b * 0xFF + a / 2) / a);
						c = (byte)Math.Min(0xFF, (c * 0xFF + a / 2) / a);
						d = (byte)Math.Min(0xFF, (d * 0xFF + a / 2) / a);

						timerList[reasonLength + 4 * i] = b;
						timerList[reasonLength + 4 * i + 1] = c;
						timerList[reasonLength + 4 * i + 2] = d;
						timerList[reasonLength + 4 * i + 3] = a;
					}
				}
			}
		}

		/// <summary>
		/// The packed colour is split by shifts with alpha in the top byte, while timerList pixels
		/// are four separate bytes ending in alpha.
		/// </summary>
		internal override void SaveCommand(byte[] timerList, int reasonLength, int categoryAvailable, int nameSet, byte[] previousUri, int messageCollection)
		{
			byte a, b, c, d, e, f, g;
			byte dstA, dstR, dstG, dstB;
			byte srcR, srcG, srcB;

			dstR = (byte)((nameSet >> 16) & 0xFF);
			dstG = (byte)((nameSet >> 8) & 0xFF);
			dstB = (byte)((nameSet) & 0xFF);

			int i;
			for (i = 0; i < categoryAvailable; ++i)
			{
				if (previousUri[messageCollection + i] != 0)
				{
					dstA = (byte)((nameSet >> 24) & 0xFF);

					if (previousUri[messageCollection + i] < 0xFF)
					{
						dstA = (byte)((dstA * previousUri[messageCollection + i] + 0xFF) >> 8);
					}

					if (dstA != 0)
					{
						srcR = (byte)((dstR * dstA + 0xFF) >> 8);
						srcG = (byte)((dstG * dstA + 0xFF) >> 8);
						srcB = (byte)((dstB * dstA + 0xFF) >> 8);

						b = timerList[reasonLength + 4 * i];
						c = timerList[reasonLength + 4 * i + 1];
						d = timerList[reasonLength + 4 * i + 2];
						a = timerList[reasonLength + 4 * i + 3];

						e = (byte)((b * a + 0xFF) >> 8);
						f = (byte)((c * a + 0xFF) >> 8);
						g = (byte)((d * a + 0xFF) >> 8);

						byte negatedAlpha = (byte)(0xFF - a);
						byte negatedInvertAlpha = (byte)(0xFF - dstA);

						b = (byte)((Math.Max(srcR * a, e * dstA) + srcR * negatedAlpha + e * negatedInvertAlpha + 0xFF) >> 8);
						c = (byte)((Math.Max(srcG * a, f * dstA) + srcG * negatedAlpha + f * negatedInvertAlpha + 0xFF) >> 8);
						d = (byte)((Math.Max(srcB * a, g * dstA) + srcB * negatedAlpha + g * negatedInvertAlpha + 0xFF) >> 8);
						a = (byte)(dstA + a - ((dstA * a + 0xFF) >> 8));
						b = (byte)Math.Min(0xFF, (b * 0xFF + a / 2) / a);
						c = (byte)Math.Min(0xFF, (c * 0xFF + a / 2) / a);
						d = (byte)Math.Min(0xFF, (d * 0xFF + a / 2) / a);

						timerList[reasonLength + 4 * i] = b;
						timerList[reasonLength + 4 * i + 1] = c;
						timerList[reasonLength + 4 * i + 2] = d;
						timerList[reasonLength + 4 * i + 3] = a;
					}
				}
			}
		}

		/// <summary>
		/// timerList pixels are three bytes with a fixed at 0xFF. The scaling by a then gives back
		/// b exactly for every byte value (100 gives (25500 + 255) &gt;&gt; 8 = 100) and
		/// negatedAlpha is 0. With no alpha to store, the mix is written without the divide.
		/// </summary>
		internal override void EditAction(byte[] timerList, int reasonLength, int categoryAvailable, byte[] nameSet, int previousUri, byte[] messageCollection, int categoryCount)
		{
			byte a = 0xFF;

			int i;

			byte b, c, d, e, f, g;
			byte dstA, dstR, dstG, dstB;
			byte srcR, srcG, srcB;

			for (i = 0; i < categoryAvailable; ++i)
			{
				if (messageCollection[categoryCount + i] != 0)
				{
					dstR = nameSet[previousUri + 4 * i];
					dstG = nameSet[previousUri + 4 * i + 1];
					dstB = nameSet[previousUri + 4 * i + 2];
					dstA = nameSet[previousUri + 4 * i + 3];

					if (messageCollection[categoryCount + i] < 0xFF)
					{
						dstA = (byte)((dstA * messageCollection[categoryCount + i] + 0xFF) >> 8);
					}

					if (dstA != 0)
					{
						srcR = (byte)((dstR * dstA + 0xFF) >> 8);
						srcG = (byte)((dstG * dstA + 0xFF) >> 8);
						srcB = (byte)((dstB * dstA + 0xFF) >> 8);

						b = timerList[reasonLength + 3 * i];
						c = timerList[reasonLength + 3 * i + 1];
						d = timerList[reasonLength + 3 * i + 2];

						e = (byte)((b * a + 0xFF) >> 8);
						f = (byte)((c * a + 0xFF) >> 8);
						g = (byte)((d * a + 0xFF) >> 8);

						byte negatedAlpha = (byte)(0xFF - a);
						byte negatedInvertAlpha = (byte)(0xFF - dstA);

						// For an opaque source, srcR equals dstR, and each channel comes out as
						// max(dstR, b), so the source replaces b only where it is larger.
						b = (byte)((Math.Max(srcR * a, e * dstA) + srcR * negatedAlpha + e * negatedInvertAlpha + 0xFF) >> 8);
						c = (byte)((Math.Max(srcG * a, f * dstA) + srcG * negatedAlpha + f * negatedInvertAlpha + 0xFF) >> 8);
						d = (byte)((Math.Max(srcB * a, g * dstA) + srcB * negatedAlpha + g * negatedInvertAlpha + 0xFF) >> 8);

						timerList[reasonLength + 3 * i] = b;
						timerList[reasonLength + 3 * i + 1] = c;
						timerList[reasonLength + 3 * i + 2] = d;
					}
				}
			}
		}

		/// <summary>
		/// Same mix over three-byte pixels from one packed colour. Its channels are unpacked once,
		/// and its alpha is reloaded and coverage-scaled per pixel.
		/// </summary>
		internal override void EditAction(byte[] timerList, int reasonLength, int categoryAvailable, int nameSet, byte[] previousUri, int messageCollection)
		{
			byte a = 0xFF;
			byte b, c, d, e, f, g;
			byte dstA, dstR, dstG, dstB;
			byte srcR, srcG, srcB;

			dstR = (byte)((nameSet >> 16) & 0xFF);
			dstG = (byte)((nameSet >> 8) & 0xFF);
			dstB = (byte)((nameSet) & 0xFF);

			int i;
			for (i = 0; i < categoryAvailable; ++i)
			{
				if (previousUri[messageCollection + i] != 0)
				{
					dstA = (byte)((nameSet >> 24) & 0xFF);

					if (previousUri[messageCollection + i] < 0xFF)
					{
						dstA = (byte)((dstA * previousUri[messageCollection + i] + 0xFF) >> 8);
					}

					if (dstA != 0)
					{
						srcR = (byte)((dstR * dstA + 0xFF) >> 8);
						srcG = (byte)((dstG * dstA + 0xFF) >> 8);
						srcB = (byte)((dstB * dstA + 0xFF) >> 8);

						b = timerList[reasonLength + 3 * i];
						c = timerList[reasonLength + 3 * i + 1];
						d = timerList[reasonLength + 3 * i + 2];

						e = (byte)((b * a + 0xFF) >> 8);
						f = (byte)((c * a + 0xFF) >> 8);
						g = (byte)((d * a + 0xFF) >> 8);

						byte negatedAlpha = (byte)(0xFF - a);
						byte negatedInvertAlpha = (byte)(0xFF - dstA);

						b = (byte)((Math.Max(srcR * a, e * dstA) + srcR * negatedAlpha + e * negatedInvertAlpha + 0xFF) >> 8);
						c = (byte)((Math.Max(srcG * a, f * dstA) + srcG * negatedAlpha + f * negatedInvertAlpha + 0xFF) >> 8);
						d = (byte)((Math.Max(srcB * a, g * dstA) + srcB * negatedAlpha + g * negatedInvertAlpha + 0xFF) >> 8);

						timerList[reasonLength + 3 * i] = b;
						timerList[reasonLength + 3 * i + 1] = c;
						timerList[reasonLength + 3 * i + 2] = d;
					}
				}
			}
		}

		/// <summary>
		/// One-byte timerList pixels with a fixed at 0xFF, and source pairs (value then alpha) at
		/// previousUri + 2·i. A single channel is mixed and written without a divide.
		/// </summary>
		internal override void AttachNetwork(byte[] timerList, int reasonLength, int categoryAvailable, byte[] nameSet, int previousUri, byte[] messageCollection, int categoryCount)
		{
			byte a = 0xFF;

			int i;

			byte b, c;
			byte dstA, dstR;
			byte srcR;

			for (i = 0; i < categoryAvailable; ++i)
			{
				if (messageCollection[categoryCount + i] != 0)
				{
					dstR = nameSet[previousUri + 2 * i];
					dstA = nameSet[previousUri + 2 * i + 1];

					if (messageCollection[categoryCount + i] < 0xFF)
					{
						dstA = (byte)((dstA * messageCollection[categoryCount + i] + 0xFF) >> 8);
					}

					if (dstA != 0)
					{
						srcR = (byte)((dstR * dstA + 0xFF) >> 8);

						b = timerList[reasonLength + i];
						c = (byte)((b * a + 0xFF) >> 8);

						byte negatedAlpha = (byte)(0xFF - a);
						byte negatedInvertAlpha = (byte)(0xFF - dstA);

						// A source value of 0 at full alpha leaves the byte alone: b = 100 gives
						// (max(0, 25500) + 0 + 0 + 255) >> 8 = 100.
						b = (byte)((Math.Max(srcR * a, c * dstA) + srcR * negatedAlpha + c * negatedInvertAlpha + 0xFF) >> 8);

						timerList[reasonLength + i] = b;
					}
				}
			}
		}

		/// <summary>
		/// nameSet holds the value in its low byte and alpha in bits 8 to 15.
		/// </summary>
		internal override void AttachNetwork(byte[] timerList, int reasonLength, int categoryAvailable, int nameSet, byte[] previousUri, int messageCollection)
		{
			byte a = 0xFF;
			byte b, c;
			byte dstA, dstR;
			byte srcR;

			dstR = (byte)((nameSet) & 0xFF);

			int i;
			for (i = 0; i < categoryAvailable; ++i)
			{
				if (previousUri[messageCollection + i] != 0)
				{
					dstA = (byte)((nameSet >> 8) & 0xFF);

					if (previousUri[messageCollection + i] < 0xFF)
					{
						dstA = (byte)((dstA * previousUri[messageCollection + i] + 0xFF) >> 8);
					}

					if (dstA != 0)
					{
						srcR = (byte)((dstR * dstA + 0xFF) >> 8);

						b = timerList[reasonLength + i];
						c = (byte)((b * a + 0xFF) >> 8);

						byte negatedAlpha = (byte)(0xFF - a);
						byte negatedInvertAlpha = (byte)(0xFF - dstA);

						b = (byte)((Math.Max(srcR * a, c * dstA) + srcR * negatedAlpha + c * negatedInvertAlpha + 0xFF) >> 8);

						timerList[reasonLength + i] = b;
					}
				}
			}
		}

		/// <summary>
		/// Two-byte timerList pixels (value then alpha) against two-byte source pairs at
		/// previousUri + 2·i. The value is scaled by its alpha, mixed with Math.Max and divided
		/// back by the combined alpha, and both bytes are written.
		/// </summary>
		internal override void ExtractPlugin(byte[] timerList, int reasonLength, int categoryAvailable, byte[] nameSet, int previousUri, byte[] messageCollection, int categoryCount)
		{
			int i;

			byte a, b, c;
			byte dstA, dstR;
			byte srcR;

			for (i = 0; i < categoryAvailable; ++i)
			{
				if (messageCollection[categoryCount + i] != 0)
				{
					dstR = nameSet[previousUri + 2 * i];
					dstA = nameSet[previousUri + 2 * i + 1];

					if (messageCollection[categoryCount + i] < 0xFF)
					{
						dstA = (byte)((dstA * messageCollection[categoryCount + i] + 0xFF) >> 8);
					}

					if (dstA != 0)
					{
						srcR = (byte)((dstR * dstA + 0xFF) >> 8);

						b = timerList[reasonLength + 2 * i];
						a = timerList[reasonLength + 2 * i + 1];
						c = (byte)((b * a + 0xFF) >> 8);

						byte negatedAlpha = (byte)(0xFF - a);
						byte negatedInvertAlpha = (byte)(0xFF - dstA);

						b = (byte)((Math.Max(srcR * a, c * dstA) + srcR * negatedAlpha + c * negatedInvertAlpha + 0xFF) >> 8);
						// This is at least dstA and so nonzero, which the divide on the next line
						// depends on.
						a = (byte)(dstA + a - ((dstA * a + 0xFF) >> 8));
						b = (byte)Math.Min(0xFF, (b * 0xFF + a / 2) / a);

						timerList[reasonLength + 2 * i] = b;
						timerList[reasonLength + 2 * i + 1] = a;
					}
				}
			}
		}

		/// <summary>
		/// The value is in the low byte of nameSet and the alpha in bits 8 to 15. The value is
		/// unpacked once before the loop, and the alpha for each covered pixel.
		/// </summary>
		internal override void ExtractPlugin(byte[] timerList, int reasonLength, int categoryAvailable, int nameSet, byte[] previousUri, int messageCollection)
		{
			byte a, b, c;
			byte dstA, dstR;
			byte srcR;

			dstR = (byte)((nameSet) & 0xFF);

			int i;
			for (i = 0; i < categoryAvailable; ++i)
			{
				if (previousUri[messageCollection + i] != 0)
				{
					dstA = (byte)((nameSet >> 8) & 0xFF);

					if (previousUri[messageCollection + i] < 0xFF)
					{
						dstA = (byte)((dstA * previousUri[messageCollection + i] + 0xFF) >> 8);
					}

					if (dstA != 0)
					{
						srcR = (byte)((dstR * dstA + 0xFF) >> 8);

						b = timerList[reasonLength + 2 * i];
						a = timerList[reasonLength + 2 * i + 1];
						c = (byte)((b * a + 0xFF) >> 8);

						byte negatedAlpha = (byte)(0xFF - a);
						byte negatedInvertAlpha = (byte)(0xFF - dstA);

						b = (byte)((Math.Max(srcR * a, c * dstA) + srcR * negatedAlpha + c * negatedInvertAlpha + 0xFF) >> 8);
						a = (byte)(dstA + a - ((dstA * a + 0xFF) >> 8));
						b = (byte)Math.Min(0xFF, (b * 0xFF + a / 2) / a);

						timerList[reasonLength + 2 * i] = b;
						timerList[reasonLength + 2 * i + 1] = a;
					}
				}
			}
		}
	}
}
