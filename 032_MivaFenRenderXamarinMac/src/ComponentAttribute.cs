/*
 * Blends a run of source pixels into a destination run under a per-pixel byte mask, using one
 * two-branch formula in every overload. Each override walks `items` pixels from the given start
 * offsets and skips pixels whose mask byte is 0. When the mask is below 255 it scales the source
 * colour and alpha by the mask, and it skips pixels whose scaled alpha is 0. The overloads differ
 * only in layout: packed ARGB ints, RGBA bytes, 3-byte RGB with no alpha, or one byte per pixel.
 * The source is either a parallel array or one packed colour. Destination pixels are read and
 * rewritten in place.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// For each colour channel the formula compares twice the scaled source channel with the scaled
	/// source alpha. When the channel is below that, the result is 2·src·dst + src·(255 − dA) +
	/// dst·(255 − sA). Otherwise it is sA·dA − 2·(dA − dst)·(sA − src) + src·(255 − dA) + dst·(255
	/// − sA) + 255. Both branches are then shifted right by 8. Where the destination has alpha, the
	/// new alpha is sA + dA − ((sA·dA + 255) &gt;&gt; 8).
	/// </summary>
	internal class ComponentAttribute : VectorDesigner
	{
		public ComponentAttribute()
		{
		}

		/// <summary>
		/// Packed ARGB int destination and packed ARGB int source, one int per pixel, with alpha in
		/// bits 24–31, red 16–23, green 8–15 and blue 0–7. The mask, destination and source each
		/// advance one element per pixel from their own start index. Each array must therefore hold
		/// `items` elements past its start, or the indexing throws IndexOutOfRangeException; an
		/// `items` of 0 or less changes nothing.
		/// </summary>
		internal override void InsertComponent(
			int[] offsetPixels,
			int channelsInfo,
			int items,
			int[] tableOrder,
			int offset,
			byte[] definitionTemp,
			int optionsPropertyChoices)
		{
			Int32[] queueInfo = offsetPixels;
			Int32[] queueData = tableOrder;
			int queueIndex = channelsInfo;
			int queueValue;
			int dataIndex = offset;
			int dataValue;
			byte[] usedSegments = definitionTemp;
			int segmentsIndex = optionsPropertyChoices;
			byte segmentValue;
			int index = 0;

			while (index < items)
			{
				// A mask byte of 0 leaves the destination pixel untouched, and the source is not
				// even read.
				if (usedSegments[segmentsIndex + index] != 0x00)
				{

					queueValue = queueInfo[queueIndex + index];
					dataValue = queueData[dataIndex + index];

					// Scales the source alpha by the mask with (m·a + 255) >> 8; for example, mask
					// 128 and alpha 200 give (25600 + 255) >> 8 = 100. Any nonzero product plus
					// 255 reaches at least 256, so the result is 0 only when the source alpha is
					// 0. At mask 255 the formula would return `a` unchanged, so that case takes
					// `a` directly.
					segmentValue = (byte)((usedSegments[segmentsIndex + index] < 255) ? ((usedSegments[segmentsIndex + index] * (((dataValue >> 24) & 0xFF)) + 255) >> 8) : ((dataValue >> 24) & 0xFF));

					// A fully transparent scaled source leaves the destination as it is.
					if (segmentValue != 0x00)
					{
						// The colour channels get the same mask scaling as alpha, so the blend
						// below sees them at the mask's coverage.
						byte srcRed = (byte)((usedSegments[segmentsIndex + index] < 255) ? ((usedSegments[segmentsIndex + index] * ((dataValue >> 16) & 0xFF) + 255) >> 8) : ((dataValue >> 16) & 0xFF));
						byte srcGreen = (byte)((usedSegments[segmentsIndex + index] < 255) ? ((usedSegments[segmentsIndex + index] * ((dataValue >> 8) & 0xFF) + 255) >> 8) : ((dataValue >> 8) & 0xFF));
						byte srcBlue = (byte)((usedSegments[segmentsIndex + index] < 255) ? ((usedSegments[segmentsIndex + index] * ((dataValue >> 0) & 0xFF) + 255) >> 8) : ((dataValue >> 0) & 0xFF));

						byte destAlpha = (byte)((queueValue >> 24) & 0xFF);
						byte destRed = (byte)((queueValue >> 16) & 0xFF);
						byte destGreen = (byte)((queueValue >> 8) & 0xFF);
						byte destBlue = (byte)((queueValue >> 0) & 0xFF);

						// These hold 255 − dA, 255 − sA and sA·dA, which the three channel
						// formulas below share.
						int destAlphaInv = 255 - destAlpha;
						int segmentValueInv = 255 - segmentValue;
						int destAlphaxSegment = (segmentValue * destAlpha);

						// Opaque example, where sA = dA = 255 so both uncovered terms are 0.
						// Source 50 over destination 100 takes the first branch because 100 < 255,
						// giving 2·50·100 = 10000 >> 8 = 39. Source 200 over 100 takes the second
						// branch, giving 65025 − 2·155·55 + 255 = 48230 >> 8 = 188.
						destRed = (byte)(((2 * srcRed < segmentValue) ? (2 * srcRed * destRed + srcRed * destAlphaInv + destRed * segmentValueInv) : (destAlphaxSegment - 2 * (destAlpha - destRed) * (segmentValue - srcRed) + srcRed * destAlphaInv + destRed * segmentValueInv + 255)) >> 8);
						destGreen = (byte)(((2 * srcGreen < segmentValue) ? (2 * srcGreen * destGreen + srcGreen * destAlphaInv + destGreen * segmentValueInv) : (destAlphaxSegment - 2 * (destAlpha - destGreen) * (segmentValue - srcGreen) + srcGreen * destAlphaInv + destGreen * segmentValueInv + 255)) >> 8);
						destBlue = (byte)(((2 * srcBlue < segmentValue) ? (2 * srcBlue * destBlue + srcBlue * destAlphaInv + destBlue * segmentValueInv) : (destAlphaxSegment - 2 * (destAlpha - destBlue) * (segmentValue - srcBlue) + srcBlue * destAlphaInv + destBlue * segmentValueInv + 255)) >> 8);
						// Alpha union: sA 128 over dA 128 gives 256 − ((16384 + 255) >> 8) = 256 −
						// 64 = 192. With dA 255 the result stays 255: 383 − (32895 >> 8) = 383 −
						// 128.
						destAlpha = (byte)(segmentValue + destAlpha - ((segmentValue * destAlpha + 255) >> 8));

						// The channels are repacked in ARGB order. An alpha of 128 or more shifted
						// to bit 24 makes the int negative, which is the same bit pattern the
						// unpacking above reads back.
						queueInfo[queueIndex + index] = ((destAlpha << 24) | (destRed << 16) | (destGreen << 8) | destBlue);
					}
				}

				index++;
			}
		}

		/// <summary>
		/// Packed ARGB int destination with one packed ARGB colour applied to every pixel, so only
		/// the destination and the mask advance. The colour is unpacked again on each masked pixel
		/// because the mask scaling below overwrites these locals.
		/// </summary>
		internal override void InsertComponent(
			int[] offsetPixels,
			int channelsInfo,
			int items,
			int tableOrder,
			byte[] definitionTemp,
			int optionsPropertyChoices)
		{
			Int32[] queueInfo = offsetPixels;
			byte[] usedSegments = definitionTemp;
			int segmentsIndex = optionsPropertyChoices;
			int srcValue = tableOrder;
			int queueIndex = channelsInfo;
			int queueValue;
			byte segmentValue;
			int index = 0;

			while (index < items)
			{
				if (usedSegments[segmentsIndex + index] != 0x00)
				{
					segmentValue = (byte)((srcValue >> 24) & 0xFF);
					byte srcRed = (byte)((srcValue >> 16) & 0xFF);
					byte srcGreen = (byte)((srcValue >> 8) & 0xFF);
					byte srcBlue = (byte)((srcValue >> 0) & 0xFF);

					// Mask 255 skips the scaling. The formula would give the same values anyway,
					// since (c·255 + 255) >> 8 equals c for every c from 0 to 255.
					if (usedSegments[segmentsIndex + index] < 255)
					{
						segmentValue = (byte)((segmentValue * (usedSegments[segmentsIndex + index]) + 255) >> 8);
						srcRed = (byte)((srcRed * (usedSegments[segmentsIndex + index]) + 255) >> 8);
						srcGreen = (byte)((srcGreen * (usedSegments[segmentsIndex + index]) + 255) >> 8);
						srcBlue = (byte)((srcBlue * (usedSegments[segmentsIndex + index]) + 255) >> 8);
					}

					if (segmentValue != 0x00)
					{
						// The destination is read only when the scaled alpha is nonzero, so
						// masked-out or transparent pixels never touch it.
						queueValue = queueInfo[queueIndex + index];

						byte destAlpha = (byte)((queueValue >> 24) & 0xFF);
						byte destRed = (byte)((queueValue >> 16) & 0xFF);
						byte destGreen = (byte)((queueValue >> 8) & 0xFF);
						byte destBlue = (byte)((queueValue >> 0) & 0xFF);

						int destAlphaInv = 255 - destAlpha;
						int segmentValueInv = 255 - segmentValue;
						int destAlphaxSegment = (segmentValue * destAlpha);

						destRed = (byte)(((2 * srcRed < segmentValue) ? (2 * srcRed * destRed + srcRed * destAlphaInv + destRed * segmentValueInv) : (destAlphaxSegment - 2 * (destAlpha - destRed) * (segmentValue - srcRed) + srcRed * destAlphaInv + destRed * segmentValueInv + 255)) >> 8);
						destGreen = (byte)(((2 * srcGreen < segmentValue) ? (2 * srcGreen * destGreen + srcGreen * destAlphaInv + destGreen * segmentValueInv) : (destAlphaxSegment - 2 * (destAlpha - destGreen) * (segmentValue - srcGreen) + srcGreen * destAlphaInv + destGreen * segmentValueInv + 255)) >> 8);
						destBlue = (byte)(((2 * srcBlue < segmentValue) ? (2 * srcBlue * destBlue + srcBlue * destAlphaInv + destBlue * segmentValueInv) : (destAlphaxSegment - 2 * (destAlpha - destBlue) * (segmentValue - srcBlue) + srcBlue * destAlphaInv + destBlue * segmentValueInv + 255)) >> 8);
						destAlpha = (byte)(segmentValue + destAlpha - ((segmentValue * destAlpha + 255) >> 8));

						queueInfo[queueIndex + index] = ((destAlpha << 24) | (destRed << 16) | (destGreen << 8) | destBlue);
					}
				}

				index++;
			}
		}

		/// <summary>
		/// Byte-array destination and source at four bytes per pixel in R, G, B, A order, each
		/// starting at its own byte offset. The mask still advances one byte per pixel, so each
		/// colour array must hold 4·items bytes past its offset.
		/// </summary>
		internal override void InsertComponent(
			byte[] offsetPixels,
			int channelsInfo,
			int items,
			byte[] tableOrder,
			int offset,
			byte[] definitionTemp,
			int optionsPropertyChoices)
		{
			var queueInfo = offsetPixels;
			var queueData = tableOrder;
			var queueIndex = channelsInfo;
			var dataIndex = offset;
			var usedSegments = definitionTemp;
			var segmentsIndex = optionsPropertyChoices;
			byte segmentValue;
			int index = 0;

			while (index < items)
			{
				if (usedSegments[segmentsIndex + index] != 0x00)
				{
					// Source bytes for pixel i sit at offset + 4i + 0..3, with alpha last.
					byte srcRed = queueData[dataIndex + (index * 4) + 0];
					byte srcGreen = queueData[dataIndex + (index * 4) + 1];
					byte srcBlue = queueData[dataIndex + (index * 4) + 2];
					segmentValue = queueData[dataIndex + (index * 4) + 3];


					if (usedSegments[segmentsIndex + index] < 255)
					{
						segmentValue = (byte)((segmentValue * (usedSegments[segmentsIndex + index]) + 255) >> 8);
						srcRed = (byte)((srcRed * (usedSegments[segmentsIndex + index]) + 255) >> 8);
						srcGreen = (byte)((srcGreen * (usedSegments[segmentsIndex + index]) + 255) >> 8);
						srcBlue = (byte)((srcBlue * (usedSegments[segmentsIndex + index]) + 255) >> 8);
					}

					if (segmentValue != 0x00)
					{
						// Destination alpha is byte 3 of the pixel, matching the source layout.
						byte destAlpha = queueInfo[queueIndex + (index * 4) + 3];
						byte destRed = queueInfo[queueIndex + (index * 4) + 0];
						byte destGreen = queueInfo[queueIndex + (index * 4) + 1];
						byte destBlue = queueInfo[queueIndex + (index * 4) + 2];

						int destAlphaInv = 255 - destAlpha;
						int segmentValueInv = 255 - segmentValue;
						int destAlphaxSegment = (segmentValue * destAlpha);

						destRed = (byte)(((2 * srcRed < segmentValue) ? (2 * srcRed * destRed + srcRed * destAlphaInv + destRed * segmentValueInv) : (destAlphaxSegment - 2 * (destAlpha - destRed) * (segmentValue - srcRed) + srcRed * destAlphaInv + destRed * segmentValueInv + 255)) >> 8);
						destGreen = (byte)(((2 * srcGreen < segmentValue) ? (2 * srcGreen * destGreen + srcGreen * destAlphaInv + destGreen * segmentValueInv) : (destAlphaxSegment - 2 * (destAlpha - destGreen) * (segmentValue - srcGreen) + srcGreen * destAlphaInv + destGreen * segmentValueInv + 255)) >> 8);
						destBlue = (byte)(((2 * srcBlue < segmentValue) ? (2 * srcBlue * destBlue + srcBlue * destAlphaInv + destBlue * segmentValueInv) : (destAlphaxSegment - 2 * (destAlpha - destBlue) * (segmentValue - srcBlue) + srcBlue * destAlphaInv + destBlue * segmentValueInv + 255)) >> 8);
						destAlpha = (byte)(segmentValue + destAlpha - ((segmentValue * destAlpha + 255) >> 8));

						// The results are written back in R, G, B, A order to the same four bytes
						// they were read from.
						queueInfo[queueIndex + (index * 4) + 0] = destRed;
						queueInfo[queueIndex + (index * 4) + 1] = destGreen;
						queueInfo[queueIndex + (index * 4) + 2] = destBlue;
						queueInfo[queueIndex + (index * 4) + 3] = destAlpha;
					}
				}

				index++;
			}
		}

		/// <summary>
		/// Byte RGBA destination with one packed ARGB colour. The colour channels are unpacked for
		/// each pixel, because the mask scales them.
		/// </summary>
		internal override void InsertComponent(
			byte[] offsetPixels,
			int channelsInfo,
			int items,
			int tableOrder,
			byte[] definitionTemp,
			int optionsPropertyChoices)
		{
			var queueInfo = offsetPixels;
			var usedSegments = definitionTemp;
			var segmentsIndex = optionsPropertyChoices;
			var queueIndex = channelsInfo;
			byte segmentValue;
			int index = 0;

			while (index < items)
			{
				if (usedSegments[segmentsIndex + index] != 0x00)
				{
					segmentValue = (byte)((tableOrder >> 24) & 0xFF);
					byte srcRed = (byte)((tableOrder >> 16) & 0xFF);
					byte srcGreen = (byte)((tableOrder >> 8) & 0xFF);
					byte srcBlue = (byte)((tableOrder >> 0) & 0xFF);

					if (usedSegments[segmentsIndex + index] < 255)
					{
						segmentValue = (byte)((segmentValue * (usedSegments[segmentsIndex + index]) + 255) >> 8);
						srcRed = (byte)((srcRed * (usedSegments[segmentsIndex + index]) + 255) >> 8);
						srcGreen = (byte)((srcGreen * (usedSegments[segmentsIndex + index]) + 255) >> 8);
						srcBlue = (byte)((srcBlue * (usedSegments[segmentsIndex + index]) + 255) >> 8);
					}

					// Because a nonzero mask cannot scale a nonzero alpha down to 0, this fails
					// only when the packed colour's own alpha is 0. In that case no pixel of the
					// run changes.
					if (segmentValue != 0x00)
					{
						byte destAlpha = queueInfo[queueIndex + (index * 4) + 3];
						byte destRed = queueInfo[queueIndex + (index * 4) + 0];
						byte destGreen = queueInfo[queueIndex + (index * 4) + 1];
						byte destBlue = queueInfo[queueIndex + (index * 4) + 2];

						int destAlphaInv = 255 - destAlpha;
						int segmentValueInv = 255 - segmentValue;
						int destAlphaxSegment = (segmentValue * destAlpha);

						destRed = (byte)(((2 * srcRed < segmentValue) ? (2 * srcRed * destRed + srcRed * destAlphaInv + destRed * segmentValueInv) : (destAlphaxSegment - 2 * (destAlpha - destRed) * (segmentValue - srcRed) + srcRed * destAlphaInv + destRed * segmentValueInv + 255)) >> 8);
						destGreen = (byte)(((2 * srcGreen < segmentValue) ? (2 * srcGreen * destGreen + srcGreen * destAlphaInv + destGreen * segmentValueInv) : (destAlphaxSegment - 2 * (destAlpha - destGreen) * (segmentValue - srcGreen) + srcGreen * destAlphaInv + destGreen * segmentValueInv + 255)) >> 8);
						destBlue = (byte)(((2 * srcBlue < segmentValue) ? (2 * srcBlue * destBlue + srcBlue * destAlphaInv + destBlue * segmentValueInv) : (destAlphaxSegment - 2 * (destAlpha - destBlue) * (segmentValue - srcBlue) + srcBlue * destAlphaInv + destBlue * segmentValueInv + 255)) >> 8);
						destAlpha = (byte)(segmentValue + destAlpha - ((segmentValue * destAlpha + 255) >> 8));

						queueInfo[queueIndex + (index * 4) + 0] = destRed;
						queueInfo[queueIndex + (index * 4) + 1] = destGreen;
						queueInfo[queueIndex + (index * 4) + 2] = destBlue;
						queueInfo[queueIndex + (index * 4) + 3] = destAlpha;
					}
				}

				index++;
			}
		}


		/// <summary>
		/// Three-byte RGB destination with no alpha channel, blended from an RGBA byte source. The
		/// destination advances 3 bytes per pixel, the source 4 and the mask 1.
		/// </summary>
		internal override void LoadPlugin(
			byte[] offsetPixels,
			int channelsInfo,
			int items,
			byte[] tableOrder,
			int offset,
			byte[] definitionTemp,
			int optionsPropertyChoices)
		{
			// The destination is treated as opaque, and this fixed 255 fills the destination-alpha
			// role in the shared formula. As a result `srcAlphaInv` below is 0, the src·(255 − dA)
			// term drops out, and sA·dA becomes 255·sA.
			var srcAlpha = (byte)(0xFF);
			var queueInfo = offsetPixels;
			var queueData = tableOrder;
			var queueIndex = channelsInfo;
			var dataIndex = offset;
			var usedSegments = definitionTemp;
			var segmentsIndex = optionsPropertyChoices;
			byte segmentValue;
			int index = 0;

			while (index < items)
			{
				if (usedSegments[segmentsIndex + index] != 0x00)
				{
					byte srcRed = queueData[dataIndex + (index * 4) + 0];
					byte srcGreen = queueData[dataIndex + (index * 4) + 1];
					byte srcBlue = queueData[dataIndex + (index * 4) + 2];
					segmentValue = queueData[dataIndex + (index * 4) + 3];


					if (usedSegments[segmentsIndex + index] < 255)
					{
						segmentValue = (byte)((segmentValue * (usedSegments[segmentsIndex + index]) + 255) >> 8);
						srcRed = (byte)((srcRed * (usedSegments[segmentsIndex + index]) + 255) >> 8);
						srcGreen = (byte)((srcGreen * (usedSegments[segmentsIndex + index]) + 255) >> 8);
						srcBlue = (byte)((srcBlue * (usedSegments[segmentsIndex + index]) + 255) >> 8);
					}

					if (segmentValue != 0x00)
					{
						byte destRed = queueInfo[queueIndex + (index * 3) + 0];
						byte destGreen = queueInfo[queueIndex + (index * 3) + 1];
						byte destBlue = queueInfo[queueIndex + (index * 3) + 2];

						int srcAlphaInv = 255 - srcAlpha;
						int segmentValueInv = 255 - segmentValue;
						int srcAlphaxSegment = (segmentValue * srcAlpha);

						// Only colour is written back; with no alpha channel, no alpha union is
						// computed.
						destRed = (byte)(((2 * srcRed < segmentValue) ? (2 * srcRed * destRed + srcRed * srcAlphaInv + destRed * segmentValueInv) : (srcAlphaxSegment - 2 * (srcAlpha - destRed) * (segmentValue - srcRed) + srcRed * srcAlphaInv + destRed * segmentValueInv + 255)) >> 8);
						destGreen = (byte)(((2 * srcGreen < segmentValue) ? (2 * srcGreen * destGreen + srcGreen * srcAlphaInv + destGreen * segmentValueInv) : (srcAlphaxSegment - 2 * (srcAlpha - destGreen) * (segmentValue - srcGreen) + srcGreen * srcAlphaInv + destGreen * segmentValueInv + 255)) >> 8);
						destBlue = (byte)(((2 * srcBlue < segmentValue) ? (2 * srcBlue * destBlue + srcBlue * srcAlphaInv + destBlue * segmentValueInv) : (srcAlphaxSegment - 2 * (srcAlpha - destBlue) * (segmentValue - srcBlue) + srcBlue * srcAlphaInv + destBlue * segmentValueInv + 255)) >> 8);

						queueInfo[queueIndex + (index * 3) + 0] = destRed;
						queueInfo[queueIndex + (index * 3) + 1] = destGreen;
						queueInfo[queueIndex + (index * 3) + 2] = destBlue;
					}
				}

				index++;
			}
		}

		/// <summary>
		/// Same 3-byte RGB destination, with one packed ARGB colour for the whole run. The colour
		/// is unpacked on each masked pixel because the mask scaling overwrites the locals.
		/// </summary>
		internal override void LoadPlugin(
			byte[] offsetPixels,
			int channelsInfo,
			int items,
			int tableOrder,
			byte[] definitionTemp,
			int optionsPropertyChoices)
		{
			var srcAlpha = (byte)(0xFF);
			var queueInfo = offsetPixels;
			var usedSegments = definitionTemp;
			var segmentsIndex = optionsPropertyChoices;
			var queueIndex = channelsInfo;
			byte segmentValue;
			int index = 0;

			while (index < items)
			{
				if (usedSegments[segmentsIndex + index] != 0x00)
				{
					segmentValue = (byte)((tableOrder >> 24) & 0xFF);
					byte srcRed = (byte)((tableOrder >> 16) & 0xFF);
					byte srcGreen = (byte)((tableOrder >> 8) & 0xFF);
					byte srcBlue = (byte)((tableOrder >> 0) & 0xFF);

					if (usedSegments[segmentsIndex + index] < 255)
					{
						segmentValue = (byte)((segmentValue * (usedSegments[segmentsIndex + index]) + 255) >> 8);
						srcRed = (byte)((srcRed * (usedSegments[segmentsIndex + index]) + 255) >> 8);
						srcGreen = (byte)((srcGreen * (usedSegments[segmentsIndex + index]) + 255) >> 8);
						srcBlue = (byte)((srcBlue * (usedSegments[segmentsIndex + index]) + 255) >> 8);
					}

					if (segmentValue != 0x00)
					{
						byte destRed = queueInfo[queueIndex + (index * 3) + 0];
						byte destGreen = queueInfo[queueIndex + (index * 3) + 1];
						byte destBlue = queueInfo[queueIndex + (index * 3) + 2];

						int srcAlphaInv = 255 - srcAlpha;
						int segmentValueInv = 255 - segmentValue;
						int srcAlphaxSegment = (segmentValue * srcAlpha);

						destRed = (byte)(((2 * srcRed < segmentValue) ? (2 * srcRed * destRed + srcRed * srcAlphaInv + destRed * segmentValueInv) : (srcAlphaxSegment - 2 * (srcAlpha - destRed) * (segmentValue - srcRed) + srcRed * srcAlphaInv + destRed * segmentValueInv + 255)) >> 8);
						destGreen = (byte)(((2 * srcGreen < segmentValue) ? (2 * srcGreen * destGreen + srcGreen * srcAlphaInv + destGreen * segmentValueInv) : (srcAlphaxSegment - 2 * (srcAlpha - destGreen) * (segmentValue - srcGreen) + srcGreen * srcAlphaInv + destGreen * segmentValueInv + 255)) >> 8);
						destBlue = (byte)(((2 * srcBlue < segmentValue) ? (2 * srcBlue * destBlue + srcBlue * srcAlphaInv + destBlue * segmentValueInv) : (srcAlphaxSegment - 2 * (srcAlpha - destBlue) * (segmentValue - srcBlue) + srcBlue * srcAlphaInv + destBlue * segmentValueInv + 255)) >> 8);

						queueInfo[queueIndex + (index * 3) + 0] = destRed;
						queueInfo[queueIndex + (index * 3) + 1] = destGreen;
						queueInfo[queueIndex + (index * 3) + 2] = destBlue;
					}
				}

				index++;
			}
		}

		/// <summary>
		/// One-byte destination per pixel, blended from a two-byte source holding the value and
		/// then its alpha. As in the 3-byte RGB overloads, the fixed `srcAlpha` of 255 makes the
		/// destination count as opaque. Only the single value byte is rewritten.
		/// </summary>
		internal override void CleanContext(
			byte[] offsetPixels,
			int channelsInfo,
			int items,
			byte[] tableOrder,
			int offset,
			byte[] definitionTemp,
			int optionsPropertyChoices)
		{
			var srcAlpha = (byte)(0xFF);
			var queueBytes = offsetPixels;
			var srcBytes = tableOrder;
			var queueIndex = channelsInfo;
			var srcIndex = offset;
			var usedSegments = definitionTemp;
			var segmentsIndex = optionsPropertyChoices;
			byte srcValue;
			byte segmentValue;
			int index = 0;

			while (index < items)
			{
				if (usedSegments[segmentsIndex + index] != 0x00)
				{
					// Pixel i of the source is at offset + 2i (value) and offset + 2i + 1 (alpha).
					srcValue = srcBytes[srcIndex + (index * 2)];
					segmentValue = srcBytes[srcIndex + (index * 2) + 1];

					if (usedSegments[segmentsIndex + index] < 255)
					{
						segmentValue = (byte)((segmentValue * (usedSegments[segmentsIndex + index]) + 255) >> 8);
						srcValue = (byte)((srcValue * (usedSegments[segmentsIndex + index]) + 255) >> 8);
					}

					if (segmentValue != 0x00)
					{
						byte destRed = queueBytes[queueIndex + index];

						int srcAlphaInv = 255 - srcAlpha;
						int segmentValueInv = 255 - segmentValue;
						int srcAlphaxSegment = (segmentValue * srcAlpha);

						// The same two-branch formula as the colour channels in the other
						// overloads, applied to the single value.
						destRed = (byte)(((2 * srcValue < segmentValue) ? (2 * srcValue * destRed + srcValue * srcAlphaInv + destRed * segmentValueInv) : (srcAlphaxSegment - 2 * (srcAlpha - destRed) * (segmentValue - srcValue) + srcValue * srcAlphaInv + destRed * segmentValueInv + 255)) >> 8);

						queueBytes[queueIndex + index] = destRed;
					}
				}

				index++;
			}
		}

		/// <summary>
		/// Packed form of the one-byte blend. The colour int carries alpha in bits 8–15 and the
		/// value in bits 0–7, not the ARGB positions used by the other packed overloads.
		/// </summary>
		internal override void CleanContext(
			byte[] offsetPixels,
			int channelsInfo,
			int items,
			int tableOrder,
			byte[] definitionTemp,
			int optionsPropertyChoices)
		{
			var srcAlpha = (byte)(0xFF);
			var queueBytes = offsetPixels;
			var usedSegments = definitionTemp;
			var segmentsIndex = optionsPropertyChoices;
			var queueIndex = channelsInfo;
			byte segmentValue;
			int index = 0;

			while (index < items)
			{
				if (usedSegments[segmentsIndex + index] != 0x00)
				{
					// Both values are re-read on each masked pixel because the mask scaling
					// replaces these locals.
					segmentValue = (byte)((tableOrder >> 8) & 0xFF);
					var srcValue = (byte)((tableOrder >> 0) & 0xFF);

					if (usedSegments[segmentsIndex + index] < 255)
					{
						segmentValue = (byte)((segmentValue * (usedSegments[segmentsIndex + index]) + 255) >> 8);
						srcValue = (byte)((srcValue * (usedSegments[segmentsIndex + index]) + 255) >> 8);
					}

					if (segmentValue != 0x00)
					{
						byte destRed = queueBytes[queueIndex + index];

						int srcAlphaInv = 255 - srcAlpha;
						int segmentValueInv = 255 - segmentValue;
						int srcAlphaxSegment = (segmentValue * srcAlpha);

						destRed = (byte)(((2 * srcValue < segmentValue) ? (2 * srcValue * destRed + srcValue * srcAlphaInv + destRed * segmentValueInv) : (srcAlphaxSegment - 2 * (srcAlpha - destRed) * (segmentValue - srcValue) + srcValue * srcAlphaInv + destRed * segmentValueInv + 255)) >> 8);

						queueBytes[queueIndex + index] = destRed;
					}
				}

				index++;
			}
		}
	}
}
