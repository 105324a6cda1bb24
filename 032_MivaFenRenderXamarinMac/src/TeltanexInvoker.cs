/*
 * Blends a run of source pixels into a destination run under a per-pixel byte mask by multiplying
 * colours. Each result channel is the product of source and destination, plus whatever of each
 * side the other side's alpha leaves uncovered. Every override walks `items` pixels from its start
 * offsets and skips mask bytes of 0. It then scales only the source alpha by the mask and skips
 * pixels whose scaled alpha is 0. Destinations are packed ARGB ints, RGBA bytes, 3-byte RGB,
 * one-byte values or two-byte value-plus-alpha pairs. Each takes either a parallel source array or
 * one packed colour and is rewritten in place.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Unlike `ComponentAttribute`, these overloads scale only alpha by the mask. Colour channels
	/// are then premultiplied by that scaled alpha, which already carries the mask.
	/// </summary>
	internal class TeltanexInvoker : VectorDesigner
	{
		public TeltanexInvoker()
		{
		}

		/// <summary>
		/// Packed ARGB int destination and source, one int per pixel from their own start indices.
		/// The mask advances one byte per pixel, and every array must cover `items` elements past
		/// its start.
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
				if (usedSegments[segmentsIndex + index] != 0x00)
				{
					queueValue = queueInfo[queueIndex + index];
					dataValue = queueData[dataIndex + index];

					// Mask-scaled source alpha; for example, mask 128 and alpha 255 give (32640 +
					// 255) >> 8 = 128. It is 0 only when the source alpha is 0.
					segmentValue = (byte)((usedSegments[segmentsIndex + index] < 255) ? ((usedSegments[segmentsIndex + index] * (((dataValue >> 24) & 0xFF)) + 255) >> 8) : ((dataValue >> 24) & 0xFF));

					if (segmentValue != 0x00)
					{
						byte srcRed = (byte)((dataValue >> 16) & 0xFF);
						byte srcGreen = (byte)((dataValue >> 8) & 0xFF);
						byte srcBlue = (byte)((dataValue >> 0) & 0xFF);

						byte destAlpha = (byte)((queueValue >> 24) & 0xFF);
						byte destRed = (byte)((queueValue >> 16) & 0xFF);
						byte destGreen = (byte)((queueValue >> 8) & 0xFF);
						byte destBlue = (byte)((queueValue >> 0) & 0xFF);

						// Source colour is premultiplied by the scaled alpha with the same (x·a +
						// 255) >> 8 rounding; for example, red 200 at alpha 128 gives (25600 +
						// 255) >> 8 = 100.
						byte redPart = (byte)((srcRed * segmentValue + 255) >> 8);
						byte greenPart = (byte)((srcGreen * segmentValue + 255) >> 8);
						byte bluePart = (byte)((srcBlue * segmentValue + 255) >> 8);

						// An empty destination takes the source colour straight, without
						// premultiplying, together with the scaled alpha. The product blend is
						// used only where the destination already has some alpha.
						if (destAlpha != 0x00)
						{
							// Destination colour is premultiplied by its own alpha, so both
							// operands of the product are alpha-weighted.
							byte desRedPart = (byte)((destRed * destAlpha + 255) >> 8);
							byte desGreenPart = (byte)((destGreen * destAlpha + 255) >> 8);
							byte desBluePart = (byte)((destBlue * destAlpha + 255) >> 8);

							// `srcAlphaInv` holds 255 minus the scaled source alpha, and
							// `segmentValueInv` holds 255 minus the destination alpha. The formula
							// below pairs each one with the other side's colour.
							var srcAlphaInv = 255 - segmentValue;
							var segmentValueInv = 255 - destAlpha;

							// The result is the product of both colours, plus source colour where
							// the destination is uncovered, plus destination colour where the
							// source is uncovered. Example with both opaque: parts 255 and 100
							// give (25500 + 0 + 0 + 255) >> 8 = 100, so white leaves the
							// destination unchanged.
							destRed = (byte)((redPart * desRedPart + redPart * segmentValueInv + desRedPart * srcAlphaInv + 255) >> 8);
							destGreen = (byte)((greenPart * desGreenPart + greenPart * segmentValueInv + desGreenPart * srcAlphaInv + 255) >> 8);
							destBlue = (byte)((bluePart * desBluePart + bluePart * segmentValueInv + desBluePart * srcAlphaInv + 255) >> 8);

							// Alpha union sA + dA − ((sA·dA + 255) >> 8); for example, 128 over
							// 128 gives 192.
							destAlpha = (byte)(segmentValue + destAlpha - ((segmentValue * destAlpha + 255) >> 8));
						}
						else
						{
							destRed = srcRed;
							destGreen = srcGreen;
							destBlue = srcBlue;
							destAlpha = segmentValue;
						}

						queueInfo[queueIndex + index] = ((destAlpha << 24) | (destRed << 16) | (destGreen << 8) | destBlue);
					}
				}

				index++;
			}
		}


		/// <summary>
		/// Packed ARGB int destination with one packed ARGB colour for the whole run. The colour
		/// channels never change, so they are unpacked once here. The alpha is re-read from the
		/// colour on each masked pixel because the mask scaling overwrites it.
		/// </summary>
		internal override void InsertComponent(
			int[] offsetPixels,
			int channelsInfo,
			int items,
			int tableOrder,
			byte[] definitionTemp,
			int optionsPropertyChoices)
		{
			byte srcRed = (byte)((tableOrder >> 16) & 0xFF);
			byte srcGreen = (byte)((tableOrder >> 8) & 0xFF);
			byte srcBlue = (byte)((tableOrder >> 0) & 0xFF);
			Int32[] queueInfo = offsetPixels;
			byte[] usedSegments = definitionTemp;
			int segmentsIndex = optionsPropertyChoices;
			int queueIndex = channelsInfo;
			int queueValue;
			byte segmentValue;
			int index = 0;

			while (index < items)
			{
				if (usedSegments[segmentsIndex + index] != 0x00)
				{
					segmentValue = (byte)((tableOrder >> 24) & 0xFF);

					if (usedSegments[segmentsIndex + index] < 255)
					{
						segmentValue = (byte)((segmentValue * (usedSegments[segmentsIndex + index]) + 255) >> 8);
					}

					// If the colour's own alpha is 0, this test fails for every pixel and the run
					// is left unchanged.
					if (segmentValue != 0x00)
					{
						queueValue = queueInfo[queueIndex + index];

						byte destAlpha = (byte)((queueValue >> 24) & 0xFF);
						byte destRed = (byte)((queueValue >> 16) & 0xFF);
						byte destGreen = (byte)((queueValue >> 8) & 0xFF);
						byte destBlue = (byte)((queueValue >> 0) & 0xFF);

						byte redPart = (byte)((srcRed * segmentValue + 255) >> 8);
						byte greenPart = (byte)((srcGreen * segmentValue + 255) >> 8);
						byte bluePart = (byte)((srcBlue * segmentValue + 255) >> 8);

						if (destAlpha != 0x00)
						{
							byte desRedPart = (byte)((destRed * destAlpha + 255) >> 8);
							byte desGreenPart = (byte)((destGreen * destAlpha + 255) >> 8);
							byte desBluePart = (byte)((destBlue * destAlpha + 255) >> 8);

							var srcAlphaInv = 255 - segmentValue;
							var segmentValueInv = 255 - destAlpha;

							destRed = (byte)((redPart * desRedPart + redPart * segmentValueInv + desRedPart * srcAlphaInv + 255) >> 8);
							destGreen = (byte)((greenPart * desGreenPart + greenPart * segmentValueInv + desGreenPart * srcAlphaInv + 255) >> 8);
							destBlue = (byte)((bluePart * desBluePart + bluePart * segmentValueInv + desBluePart * srcAlphaInv + 255) >> 8);

							destAlpha = (byte)(segmentValue + destAlpha - ((segmentValue * destAlpha + 255) >> 8));
						}
						else
						{
							destRed = srcRed;
							destGreen = srcGreen;
							destBlue = srcBlue;
							destAlpha = segmentValue;
						}

						queueInfo[queueIndex + index] = ((destAlpha << 24) | (destRed << 16) | (destGreen << 8) | destBlue);
					}
				}

				index++;
			}
		}

		/// <summary>
		/// RGBA byte destination and source at four bytes per pixel, with alpha at byte 3. Both
		/// byte arrays need 4·items bytes past their offsets.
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
			byte[] queueInfo = offsetPixels;
			byte[] queueData = tableOrder;
			int queueIndex = channelsInfo;
			int dataIndex = offset;
			byte[] usedSegments = definitionTemp;
			int segmentsIndex = optionsPropertyChoices;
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
					}

					if (segmentValue != 0x00)
					{
						byte destAlpha = queueInfo[queueIndex + (index * 4) + 3];
						byte destRed = queueInfo[queueIndex + (index * 4) + 0];
						byte destGreen = queueInfo[queueIndex + (index * 4) + 1];
						byte destBlue = queueInfo[queueIndex + (index * 4) + 2];

						byte redPart = (byte)((srcRed * segmentValue + 255) >> 8);
						byte greenPart = (byte)((srcGreen * segmentValue + 255) >> 8);
						byte bluePart = (byte)((srcBlue * segmentValue + 255) >> 8);

						if (destAlpha != 0x00)
						{
							byte desRedPart = (byte)((destRed * destAlpha + 255) >> 8);
							byte desGreenPart = (byte)((destGreen * destAlpha + 255) >> 8);
							byte desBluePart = (byte)((destBlue * destAlpha + 255) >> 8);

							var srcAlphaInv = 255 - segmentValue;
							var segmentValueInv = 255 - destAlpha;

							destRed = (byte)((redPart * desRedPart + redPart * segmentValueInv + desRedPart * srcAlphaInv + 255) >> 8);
							destGreen = (byte)((greenPart * desGreenPart + greenPart * segmentValueInv + desGreenPart * srcAlphaInv + 255) >> 8);
							destBlue = (byte)((bluePart * desBluePart + bluePart * segmentValueInv + desBluePart * srcAlphaInv + 255) >> 8);

							destAlpha = (byte)(segmentValue + destAlpha - ((segmentValue * destAlpha + 255) >> 8));
						}
						else
						{
							destRed = srcRed;
							destGreen = srcGreen;
							destBlue = srcBlue;
							destAlpha = segmentValue;
						}

						// The result goes back in R, G, B, A order. In the empty-destination case
						// that is the raw source colour and the scaled alpha.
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
		/// RGBA byte destination with one packed ARGB colour. As in the packed int form, the colour
		/// channels are unpacked once before the loop, and only alpha is recomputed per pixel.
		/// </summary>
		internal override void InsertComponent(
			byte[] offsetPixels,
			int channelsInfo,
			int items,
			int tableOrder,
			byte[] definitionTemp,
			int optionsPropertyChoices)
		{
			byte[] queueInfo = offsetPixels;
			byte[] usedSegments = definitionTemp;
			int segmentsIndex = optionsPropertyChoices;
			int queueIndex = channelsInfo;
			byte segmentValue;
			byte srcRed = (byte)((tableOrder >> 16) & 0xFF);
			byte srcGreen = (byte)((tableOrder >> 8) & 0xFF);
			byte srcBlue = (byte)((tableOrder >> 0) & 0xFF);

			int index = 0;

			while (index < items)
			{
				if (usedSegments[segmentsIndex + index] != 0x00)
				{
					segmentValue = (byte)((tableOrder >> 24) & 0xFF);

					if (usedSegments[segmentsIndex + index] < 255)
					{
						segmentValue = (byte)((segmentValue * (usedSegments[segmentsIndex + index]) + 255) >> 8);
					}

					if (segmentValue != 0x00)
					{
						byte destAlpha = queueInfo[queueIndex + (index * 4) + 3];
						byte destRed = queueInfo[queueIndex + (index * 4) + 0];
						byte destGreen = queueInfo[queueIndex + (index * 4) + 1];
						byte destBlue = queueInfo[queueIndex + (index * 4) + 2];


						byte redPart = (byte)((srcRed * segmentValue + 255) >> 8);
						byte greenPart = (byte)((srcGreen * segmentValue + 255) >> 8);
						byte bluePart = (byte)((srcBlue * segmentValue + 255) >> 8);

						if (destAlpha != 0x00)
						{
							byte desRedPart = (byte)((destRed * destAlpha + 255) >> 8);
							byte desGreenPart = (byte)((destGreen * destAlpha + 255) >> 8);
							byte desBluePart = (byte)((destBlue * destAlpha + 255) >> 8);

							var srcAlphaInv = 255 - segmentValue;
							var segmentValueInv = 255 - destAlpha;

							destRed = (byte)((redPart * desRedPart + redPart * segmentValueInv + desRedPart * srcAlphaInv + 255) >> 8);
							destGreen = (byte)((greenPart * desGreenPart + greenPart * segmentValueInv + desGreenPart * srcAlphaInv + 255) >> 8);
							destBlue = (byte)((bluePart * desBluePart + bluePart * segmentValueInv + desBluePart * srcAlphaInv + 255) >> 8);

							destAlpha = (byte)(segmentValue + destAlpha - ((segmentValue * destAlpha + 255) >> 8));
						}
						else
						{
							destRed = srcRed;
							destGreen = srcGreen;
							destBlue = srcBlue;
							destAlpha = segmentValue;
						}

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
		/// Three-byte RGB destination with no alpha, blended from an RGBA byte source. The fixed
		/// `srcAlpha` of 255 makes the destination count as opaque, so there is no
		/// empty-destination shortcut and no alpha result.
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
			byte srcAlpha = (byte)(0xFF);
			byte[] queueInfo = offsetPixels;
			byte[] queueData = tableOrder;
			int queueIndex = channelsInfo;
			int dataIndex = offset;
			byte[] usedSegments = definitionTemp;
			int segmentsIndex = optionsPropertyChoices;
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
					}

					if (segmentValue != 0x00)
					{

						byte destRed = queueInfo[queueIndex + (index * 3) + 0];
						byte destGreen = queueInfo[queueIndex + (index * 3) + 1];
						byte destBlue = queueInfo[queueIndex + (index * 3) + 2];

						byte redPart = (byte)((srcRed * segmentValue + 255) >> 8);
						byte greenPart = (byte)((srcGreen * segmentValue + 255) >> 8);
						byte bluePart = (byte)((srcBlue * segmentValue + 255) >> 8);

						// With alpha 255 this premultiply returns the byte unchanged, since (d·255
						// + 255) >> 8 = d for every d from 0 to 255; for example, 100 gives 25755
						// >> 8 = 100.
						byte desRedPart = (byte)((destRed * srcAlpha + 255) >> 8);
						byte desGreenPart = (byte)((destGreen * srcAlpha + 255) >> 8);
						byte desBluePart = (byte)((destBlue * srcAlpha + 255) >> 8);

						// `srcAlphaInv` is 255 − 255 = 0, which removes the
						// source-times-uncovered-destination term, and `segmentValueInv` is 255
						// minus the scaled source alpha. Example: source red 200 at alpha 128
						// (part 100) over destination 200 gives (20000 + 200·127 + 255) >> 8 =
						// 45655 >> 8 = 178.
						var srcAlphaInv = 255 - srcAlpha;
						var segmentValueInv = 255 - segmentValue;

						destRed = (byte)((redPart * desRedPart + redPart * srcAlphaInv + desRedPart * segmentValueInv + 255) >> 8);
						destGreen = (byte)((greenPart * desGreenPart + greenPart * srcAlphaInv + desGreenPart * segmentValueInv + 255) >> 8);
						destBlue = (byte)((bluePart * desBluePart + bluePart * srcAlphaInv + desBluePart * segmentValueInv + 255) >> 8);

						queueInfo[queueIndex + (index * 3) + 0] = destRed;
						queueInfo[queueIndex + (index * 3) + 1] = destGreen;
						queueInfo[queueIndex + (index * 3) + 2] = destBlue;
					}
				}

				index++;
			}
		}

		/// <summary>
		/// Three-byte RGB destination with one packed ARGB colour, unpacked once before the loop.
		/// Only the alpha is recomputed for each masked pixel.
		/// </summary>
		internal override void LoadPlugin(
			byte[] offsetPixels,
			int channelsInfo,
			int items,
			int tableOrder,
			byte[] definitionTemp,
			int optionsPropertyChoices)
		{
			byte srcAlpha = (byte)(0xFF);
			byte srcRed = (byte)((tableOrder >> 16) & 0xFF);
			byte srcGreen = (byte)((tableOrder >> 8) & 0xFF);
			byte srcBlue = (byte)((tableOrder >> 0) & 0xFF);
			byte[] queueInfo = offsetPixels;
			byte[] usedSegments = definitionTemp;
			int segmentsIndex = optionsPropertyChoices;
			int queueIndex = channelsInfo;
			byte segmentValue;
			int index = 0;

			while (index < items)
			{
				if (usedSegments[segmentsIndex + index] != 0x00)
				{
					segmentValue = (byte)((tableOrder >> 24) & 0xFF);

					if (usedSegments[segmentsIndex + index] < 255)
					{
						segmentValue = (byte)((segmentValue * (usedSegments[segmentsIndex + index]) + 255) >> 8);
					}

					if (segmentValue != 0x00)
					{
						byte destRed = queueInfo[queueIndex + (index * 3) + 0];
						byte destGreen = queueInfo[queueIndex + (index * 3) + 1];
						byte destBlue = queueInfo[queueIndex + (index * 3) + 2];

						byte redPart = (byte)((srcRed * segmentValue + 255) >> 8);
						byte greenPart = (byte)((srcGreen * segmentValue + 255) >> 8);
						byte bluePart = (byte)((srcBlue * segmentValue + 255) >> 8);

						byte desRedPart = (byte)((destRed * srcAlpha + 255) >> 8);
						byte desGreenPart = (byte)((destGreen * srcAlpha + 255) >> 8);
						byte desBluePart = (byte)((destBlue * srcAlpha + 255) >> 8);

						var srcAlphaInv = 255 - srcAlpha;
						var segmentValueInv = 255 - segmentValue;

						destRed = (byte)((redPart * desRedPart + redPart * srcAlphaInv + desRedPart * segmentValueInv + 255) >> 8);
						destGreen = (byte)((greenPart * desGreenPart + greenPart * srcAlphaInv + desGreenPart * segmentValueInv + 255) >> 8);
						destBlue = (byte)((bluePart * desBluePart + bluePart * srcAlphaInv + desBluePart * segmentValueInv + 255) >> 8);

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
		/// then its alpha. It works like the 3-byte form with the destination taken as opaque, and
		/// only the value byte is rewritten.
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
			byte[] queueBytes = offsetPixels;
			byte[] srcBytes = tableOrder;
			int queueIndex = channelsInfo;
			int srcIndex = offset;
			byte[] usedSegments = definitionTemp;
			int segmentsIndex = optionsPropertyChoices;
			byte segmentValue;
			int index = 0;

			while (index < items)
			{
				if (usedSegments[segmentsIndex + index] != 0x00)
				{
					byte srcValue = srcBytes[srcIndex + (index * 2)];
					segmentValue = srcBytes[srcIndex + (index * 2) + 1];

					if (usedSegments[segmentsIndex + index] < 255)
					{
						segmentValue = (byte)((segmentValue * (usedSegments[segmentsIndex + index]) + 255) >> 8);
					}

					if (segmentValue != 0x00)
					{
						// The source value is premultiplied by its scaled alpha. `desRedPart`
						// below equals `destRed`, because the fixed 255 leaves it unchanged.
						byte redPart = (byte)((srcValue * segmentValue + 255) >> 8);

						byte destRed = queueBytes[queueIndex + index];
						byte desRedPart = (byte)((destRed * srcAlpha + 255) >> 8);

						var srcAlphaInv = 255 - srcAlpha;
						var segmentValueInv = 255 - segmentValue;

						destRed = (byte)((redPart * desRedPart + redPart * srcAlphaInv + desRedPart * segmentValueInv + 255) >> 8);

						queueBytes[queueIndex + index] = destRed;
					}
				}

				index++;
			}
		}

		/// <summary>
		/// Packed form of the one-byte blend: the int holds the value in bits 0–7 and alpha in bits
		/// 8–15. The value is extracted once before the loop.
		/// </summary>
		internal override void CleanContext(
			byte[] offsetPixels,
			int channelsInfo,
			int items,
			int tableOrder,
			byte[] definitionTemp,
			int optionsPropertyChoices)
		{
			byte srcAlpha = (byte)(0xFF);
			byte[] queueBytes = offsetPixels;
			byte[] usedSegments = definitionTemp;
			int segmentsIndex = optionsPropertyChoices;
			int queueIndex = channelsInfo;
			byte srcValue = (byte)((tableOrder >> 0) & 0xFF);
			byte segmentValue;

			int index = 0;

			while (index < items)
			{
				if (usedSegments[segmentsIndex + index] != 0x00)
				{
					segmentValue = (byte)((tableOrder >> 8) & 0xFF);

					if (usedSegments[segmentsIndex + index] < 255)
					{
						segmentValue = (byte)((segmentValue * (usedSegments[segmentsIndex + index]) + 255) >> 8);
					}

					if (segmentValue != 0x00)
					{

						byte redPart = (byte)((srcValue * segmentValue + 255) >> 8);

						byte destRed = queueBytes[queueIndex + index];
						byte desRedPart = (byte)((destRed * srcAlpha + 255) >> 8);

						var srcAlphaInv = 255 - srcAlpha;
						var segmentValueInv = 255 - segmentValue;

						destRed = (byte)((redPart * desRedPart + redPart * srcAlphaInv + desRedPart * segmentValueInv + 255) >> 8);

						queueBytes[queueIndex + index] = destRed;
					}
				}

				index++;
			}
		}

		/// <summary>
		/// Two-byte destination per pixel (value, then alpha) from a two-byte source with the same
		/// layout. Unlike the other overloads, it reads the destination alpha and updates it, and
		/// it has no empty-destination shortcut.
		/// </summary>
		internal override void AttachForm(
			byte[] offsetPixels,
			int channelsInfo,
			int items,
			byte[] tableOrder,
			int offset,
			byte[] definitionTemp,
			int optionsPropertyChoices)
		{
			byte[] queueBytes = offsetPixels;
			byte[] srcBytes = tableOrder;
			int queueIndex = channelsInfo;
			int srcIndex = offset;
			byte[] usedSegments = definitionTemp;
			int segmentsIndex = optionsPropertyChoices;
			byte segmentValue;
			int index = 0;

			while (index < items)
			{
				if (usedSegments[segmentsIndex + index] != 0x00)
				{
					byte srcValue = srcBytes[srcIndex + (index * 2) + 0];
					segmentValue = srcBytes[srcIndex + (index * 2) + 1];

					if (usedSegments[segmentsIndex + index] < 255)
					{
						segmentValue = (byte)((segmentValue * (usedSegments[segmentsIndex + index]) + 255) >> 8);
					}

					if (segmentValue != 0x00)
					{
						// Byte 1 of the destination pixel is alpha and byte 0 is the value.
						byte destAlpha = queueBytes[queueIndex + (index * 2) + 1];
						byte destRed = queueBytes[queueIndex + (index * 2) + 0];

						// `srcAlpha` here holds the destination alpha, so `srcAlphaInv` below is
						// 255 minus the destination alpha and multiplies the source part.
						var srcAlpha = destAlpha;

						byte redPart = (byte)((srcValue * segmentValue + 255) >> 8);
						// The destination value enters the product as stored, without the
						// premultiply by alpha used in the RGBA overloads. Example with source 255
						// at alpha 255 over value 80 at alpha 255: (255·80 + 0 + 0 + 255) >> 8 =
						// 20655 >> 8 = 80.
						byte desRedPart = destRed;

						var srcAlphaInv = 255 - srcAlpha;
						var segmentValueInv = 255 - segmentValue;

						destRed = (byte)((redPart * desRedPart + redPart * srcAlphaInv + desRedPart * segmentValueInv + 255) >> 8);
						// Alpha union; for example, source alpha 128 over destination alpha 0
						// gives 128 + 0 − (255 >> 8) = 128.
						destAlpha = (byte)(segmentValue + destAlpha - ((segmentValue * destAlpha + 255) >> 8));

						queueBytes[queueIndex + (index * 2) + 0] = destRed;
						queueBytes[queueIndex + (index * 2) + 1] = destAlpha;
					}
				}

				index++;
			}
		}

		/// <summary>
		/// Packed form of the two-byte blend: the value is in bits 0–7 and alpha in bits 8–15. The
		/// value is extracted once before the loop, and alpha is recomputed for each masked pixel.
		/// </summary>
		internal override void AttachForm(
			byte[] offsetPixels,
			int channelsInfo,
			int items,
			int tableOrder,
			byte[] definitionTemp,
			int optionsPropertyChoices)
		{
			byte srcRed = (byte)((tableOrder >> 0) & 0xFF);
			byte[] queueBytes = offsetPixels;
			byte[] usedSegments = definitionTemp;
			int segmentsIndex = optionsPropertyChoices;
			int queueIndex = channelsInfo;
			byte segmentValue;
			int index = 0;

			while (index < items)
			{
				if (usedSegments[segmentsIndex + index] != 0x00)
				{
					segmentValue = (byte)((tableOrder >> 8) & 0xFF);

					if (usedSegments[segmentsIndex + index] < 255)
					{
						segmentValue = (byte)((segmentValue * (usedSegments[segmentsIndex + index]) + 255) >> 8);
					}

					if (segmentValue != 0x00)
					{
						byte destAlpha = queueBytes[queueIndex + (index * 2) + 1];
						byte destRed = queueBytes[queueIndex + (index * 2) + 0];


						var srcAlpha = destAlpha;

						byte redPart = (byte)((srcRed * segmentValue + 255) >> 8);
						byte desRedPart = destRed;

						var srcAlphaInv = 255 - srcAlpha;
						var segmentValueInv = 255 - segmentValue;

						destRed = (byte)((redPart * desRedPart + redPart * srcAlphaInv + desRedPart * segmentValueInv + 255) >> 8);
						destAlpha = (byte)(segmentValue + destAlpha - ((segmentValue * destAlpha + 255) >> 8));

						queueBytes[queueIndex + (index * 2) + 0] = destRed;
						queueBytes[queueIndex + (index * 2) + 1] = destAlpha;
					}
				}

				index++;
			}
		}
	}
}
