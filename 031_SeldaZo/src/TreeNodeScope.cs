/*
 * Blends a source layer onto a destination buffer in place using a contrast formula evaluated per
 * channel in integer arithmetic on 0..255 values. When the mask byte is below 255, it scales the
 * source alpha and all of its channels by the same factor, which matches colour stored
 * premultiplied by alpha. Each channel uses one of two expressions, chosen by comparing twice the
 * source channel with the source alpha, and adds terms for the parts left uncovered by each side's
 * alpha. Overloads cover packed 32-bit, 4-byte, 3-byte and 1-byte destinations, each with a
 * per-pixel source array or a single packed colour. Destinations without an alpha byte are treated
 * as fully opaque.
 */
namespace SeldaZo
{
	using System.Windows;

	/// <summary>
	/// The class has no fields; each override reads its arguments, rewrites the destination range
	/// and keeps nothing between calls.
	/// </summary>
	internal class TreeNodeScope : SolutionSettings
	{
		public TreeNodeScope()
		{
		}

		/// <summary>
		/// Реализует логику смешивания по принципу overlay.
		/// </summary>
		internal override void OrderMemory(int[] valuesEnabled,
			int optionsCollection, int currentMessage,
			int[] currentLog, int firstId,
			byte[] parentFilter, int colorHandle)
		{
			unchecked
			{
				byte transparentCheck, color, centerBoard, light;
				byte alpha, outBoard, location, textBoard;

				// Arguments follow the same pattern as the other blend overloads: destination
				// array and offset, pixel count, source array and offset, then mask array and
				// offset. A zero mask byte skips the pixel before anything is read.
				for (int center = 0; center < currentMessage; center++)
				{
					if (parentFilter[colorHandle + center] == 0) continue;
					alpha = (byte)((currentLog[firstId + center] >> 24) & 0xFF);
					outBoard = (byte)((currentLog[firstId + center] >> 16) & 0xFF);
					location = (byte)((currentLog[firstId + center] >> 8) & 0xFF);
					textBoard = (byte)((currentLog[firstId + center]) & 0xFF);

					// A mask of 255 leaves the source unchanged. Below that, alpha and each
					// channel are scaled by (x·m+255)>>8; for example, channel 200 with mask 128
					// gives (25600+255)>>8 = 100.
					if (parentFilter[colorHandle + center] < 0xFF)
					{
						alpha = (byte)((alpha * parentFilter[colorHandle + center] + 0xFF) >> 8);
						outBoard = (byte)((outBoard * parentFilter[colorHandle + center] + 0xFF) >> 8);
						location = (byte)((location * parentFilter[colorHandle + center] + 0xFF) >> 8);
						textBoard = (byte)((textBoard * parentFilter[colorHandle + center] + 0xFF) >> 8);
					}

					// Only a zero source alpha gets here, because the +255 rounding in the mask
					// step keeps any non-zero alpha at 1 or more.
					if (alpha == 0) continue;

					transparentCheck =
						(byte)((valuesEnabled[optionsCollection + center] >> 24)
						& 0xFF);
					color =
						(byte)((valuesEnabled[optionsCollection + center] >> 16)
						& 0xFF);
					centerBoard =
						(byte)((valuesEnabled[optionsCollection + center] >> 8)
						& 0xFF);
					light =
						(byte)((valuesEnabled[optionsCollection + center])
						& 0xFF);

					// shadowLog and alignLog are the uncovered parts of the destination and source
					// (255 minus each alpha), used in the trailing terms. valueDelay, the product
					// of both alphas, scales the second expression.
					byte shadowLog = (byte)(0xFF - transparentCheck);
					byte alignLog = (byte)(0xFF - alpha);
					int valueDelay = alpha * transparentCheck;

					// When 2·src < srcAlpha the core term is 2·src·dst; otherwise it is
					// srcAlpha·dstAlpha − 2·(dstAlpha−dst)·(srcAlpha−src). Both add
					// src·(255−dstAlpha) + dst·(255−srcAlpha), and >>8 returns the result to byte
					// range. Example with both alphas 255: src 100 and dst 100 give 20000>>8 = 78,
					// while src 200 and dst 100 give (65025−17050+255)>>8 = 188.
					color =
						(byte)((
						2 * outBoard < alpha
						? 2 * outBoard * color + outBoard * shadowLog + color * alignLog
						: valueDelay - 2 * (transparentCheck - color) * (alpha - outBoard) + outBoard * shadowLog +
						  color * alignLog + 0xFF) >> 8);

					centerBoard =
						(byte)((
						2 * location < alpha
						? 2 * location * centerBoard + location * shadowLog + centerBoard * alignLog
						: valueDelay - 2 * (transparentCheck - centerBoard) * (alpha - location) + location * shadowLog +
						  centerBoard * alignLog + 0xFF) >> 8);

					light =
						(byte)((
						2 * textBoard < alpha
						? 2 * textBoard * light + textBoard * shadowLog + light * alignLog
						: valueDelay - 2 * (transparentCheck - light) * (alpha - textBoard) + textBoard * shadowLog + light * alignLog +
						  0xFF) >> 8);

					// The result alpha is s + d − (s·d+255)>>8; for example, 128 and 128 give 256
					// − 64 = 192.
					transparentCheck = (byte)(alpha + transparentCheck - ((alpha * transparentCheck + 0xFF) >> 8));
					// Repacked in the layout it was read from, with the result alpha in the top
					// byte.
					valuesEnabled[optionsCollection + center] = (transparentCheck << 24) + (color << 16) + (centerBoard << 8) + light;
				}
			}
		}

		/// <summary>
		/// Реализует логику смешивания по принципу overlay.
		/// </summary>
		internal override void OrderMemory(int[] valuesEnabled,
			int optionsCollection, int currentMessage,
			int currentLog, byte[] firstId,
			int parentFilter)
		{
			unchecked
			{
				byte transparentCheck, color, centerBoard, light;
				byte alpha, outBoard, location, textBoard;

				for (int center = 0; center < currentMessage; center++)
				{
					// In this solid-colour variant, currentLog is a packed colour, firstId is the
					// mask array and parentFilter is its offset. The colour is unpacked again for
					// every pixel because the mask step overwrites the locals in place.
					if (firstId[parentFilter + center] == 0) continue;
					alpha = (byte)((currentLog >> 24) & 0xFF);
					outBoard = (byte)((currentLog >> 16) & 0xFF);
					location = (byte)((currentLog >> 8) & 0xFF);
					textBoard = (byte)((currentLog) & 0xFF);

					if (firstId[parentFilter + center] < 0xFF)
					{
						alpha = (byte)((alpha * firstId[parentFilter + center] + 0xFF) >> 8);
						outBoard = (byte)((outBoard * firstId[parentFilter + center] + 0xFF) >> 8);
						location = (byte)((location * firstId[parentFilter + center] + 0xFF) >> 8);
						textBoard = (byte)((textBoard * firstId[parentFilter + center] + 0xFF) >> 8);
					}

					if (alpha == 0) continue;

					transparentCheck =
						(byte)((valuesEnabled[optionsCollection + center] >> 24)
						& 0xFF);
					color =
						(byte)((valuesEnabled[optionsCollection + center] >> 16)
						& 0xFF);
					centerBoard =
						(byte)((valuesEnabled[optionsCollection + center] >> 8)
						& 0xFF);
					light =
						(byte)((valuesEnabled[optionsCollection + center])
						& 0xFF);

					byte shadowLog = (byte)(0xFF - transparentCheck);
					byte alignLog = (byte)(0xFF - alpha);
					int valueDelay = alpha * transparentCheck;

					// The channel formula, alpha update and packing are the same as in the
					// array-source overload.
					color =
						(byte)((
						2 * outBoard < alpha
						? 2 * outBoard * color + outBoard * shadowLog + color * alignLog
						: valueDelay - 2 * (transparentCheck - color) * (alpha - outBoard) + outBoard * shadowLog +
						  color * alignLog + 0xFF) >> 8);

					centerBoard =
						(byte)((
						2 * location < alpha
						? 2 * location * centerBoard + location * shadowLog + centerBoard * alignLog
						: valueDelay - 2 * (transparentCheck - centerBoard) * (alpha - location) + location * shadowLog +
						  centerBoard * alignLog + 0xFF) >> 8);

					light =
						(byte)((
						2 * textBoard < alpha
						? 2 * textBoard * light + textBoard * shadowLog + light * alignLog
						: valueDelay - 2 * (transparentCheck - light) * (alpha - textBoard) + textBoard * shadowLog + light * alignLog +
						  0xFF) >> 8);

					transparentCheck = (byte)(alpha + transparentCheck - ((alpha * transparentCheck + 0xFF) >> 8));
					valuesEnabled[optionsCollection + center] = (transparentCheck << 24) + (color << 16) + (centerBoard << 8) + light;
				}
			}
		}

		/// <summary>
		/// Реализует логику смешивания по принципу overlay.
		/// </summary>
		internal override void OrderMemory(
			byte[] valuesEnabled, int optionsCollection, int currentMessage,
			byte[] currentLog, int firstId,
			byte[] parentFilter, int colorHandle)
		{
			unchecked
			{
				byte transparentCheck, color, centerBoard, light;
				byte alpha, outBoard, location, textBoard;

				for (int center = 0; center < currentMessage; center++)
				{
					// Both source and destination have four bytes per pixel at 4·center, with
					// alpha in byte 3. Masking, the channel formula and the alpha update match the
					// packed-int overload.
					if (parentFilter[colorHandle + center] == 0) continue;

					outBoard = currentLog[firstId + 4 * center];
					location = currentLog[firstId + 4 * center + 1];
					textBoard = currentLog[firstId + 4 * center + 2];
					alpha = currentLog[firstId + 4 * center + 3];

					if (parentFilter[colorHandle + center] < 0xFF)
					{
						alpha = (byte)((alpha * parentFilter[colorHandle + center] + 0xFF) >> 8);
						outBoard = (byte)((outBoard * parentFilter[colorHandle + center] + 0xFF) >> 8);
						location = (byte)((location * parentFilter[colorHandle + center] + 0xFF) >> 8);
						textBoard = (byte)((textBoard * parentFilter[colorHandle + center] + 0xFF) >> 8);
					}

					if (alpha == 0) continue;

					color = valuesEnabled[optionsCollection + 4 * center];
					centerBoard = valuesEnabled[optionsCollection + 4 * center + 1];
					light = valuesEnabled[optionsCollection + 4 * center + 2];
					transparentCheck = valuesEnabled[optionsCollection + 4 * center + 3];

					byte shadowLog = (byte)(0xFF - transparentCheck);
					byte alignLog = (byte)(0xFF - alpha);
					int valueDelay = alpha * transparentCheck;

					color =
						(byte)((
						2 * outBoard < alpha
						? 2 * outBoard * color + outBoard * shadowLog + color * alignLog
						: valueDelay - 2 * (transparentCheck - color) * (alpha - outBoard) + outBoard * shadowLog +
						  color * alignLog + 0xFF) >> 8);

					centerBoard =
						(byte)((
						2 * location < alpha
						? 2 * location * centerBoard + location * shadowLog + centerBoard * alignLog
						: valueDelay - 2 * (transparentCheck - centerBoard) * (alpha - location) + location * shadowLog +
						  centerBoard * alignLog + 0xFF) >> 8);

					light =
						(byte)((
						2 * textBoard < alpha
						? 2 * textBoard * light + textBoard * shadowLog + light * alignLog
						: valueDelay - 2 * (transparentCheck - light) * (alpha - textBoard) + textBoard * shadowLog + light * alignLog +
						  0xFF) >> 8);

					transparentCheck = (byte)(alpha + transparentCheck - ((alpha * transparentCheck + 0xFF) >> 8));
					// Written back in the byte order it was read, with the combined alpha in byte
					// 3.
					valuesEnabled[optionsCollection + 4 * center] = color;
					valuesEnabled[optionsCollection + 4 * center + 1] = centerBoard;
					valuesEnabled[optionsCollection + 4 * center + 2] = light;
					valuesEnabled[optionsCollection + 4 * center + 3] = transparentCheck;
				}
			}
		}

		/// <summary>
		/// Реализует логику смешивания по принципу overlay.
		/// </summary>
		internal override void OrderMemory(
			byte[] valuesEnabled, int optionsCollection, int currentMessage,
			int currentLog, byte[] firstId,
			int parentFilter)
		{
			unchecked
			{
				byte transparentCheck, color, centerBoard, light;
				byte alpha, outBoard, location, textBoard;

				for (int center = 0; center < currentMessage; center++)
				{
					// The colour bytes are re-read from the packed int on each iteration, since
					// masking scales the locals in place.
					if (firstId[parentFilter + center] == 0) continue;
					alpha = (byte)((currentLog >> 24) & 0xFF);
					outBoard = (byte)((currentLog >> 16) & 0xFF);
					location = (byte)((currentLog >> 8) & 0xFF);
					textBoard = (byte)((currentLog) & 0xFF);

					if (firstId[parentFilter + center] < 0xFF)
					{
						alpha = (byte)((alpha * firstId[parentFilter + center] + 0xFF) >> 8);
						outBoard = (byte)((outBoard * firstId[parentFilter + center] + 0xFF) >> 8);
						location = (byte)((location * firstId[parentFilter + center] + 0xFF) >> 8);
						textBoard = (byte)((textBoard * firstId[parentFilter + center] + 0xFF) >> 8);
					}

					if (alpha == 0) continue;

					color = valuesEnabled[optionsCollection + 4 * center];
					centerBoard = valuesEnabled[optionsCollection + 4 * center + 1];
					light = valuesEnabled[optionsCollection + 4 * center + 2];
					transparentCheck = valuesEnabled[optionsCollection + 4 * center + 3];

					byte shadowLog = (byte)(0xFF - transparentCheck);
					byte alignLog = (byte)(0xFF - alpha);
					int valueDelay = alpha * transparentCheck;

					color =
						(byte)((
						2 * outBoard < alpha
						? 2 * outBoard * color + outBoard * shadowLog + color * alignLog
						: valueDelay - 2 * (transparentCheck - color) * (alpha - outBoard) + outBoard * shadowLog +
						  color * alignLog + 0xFF) >> 8);

					centerBoard =
						(byte)((
						2 * location < alpha
						? 2 * location * centerBoard + location * shadowLog + centerBoard * alignLog
						: valueDelay - 2 * (transparentCheck - centerBoard) * (alpha - location) + location * shadowLog +
						  centerBoard * alignLog + 0xFF) >> 8);

					light =
						(byte)((
						2 * textBoard < alpha
						? 2 * textBoard * light + textBoard * shadowLog + light * alignLog
						: valueDelay - 2 * (transparentCheck - light) * (alpha - textBoard) + textBoard * shadowLog + light * alignLog +
						  0xFF) >> 8);

					transparentCheck = (byte)(alpha + transparentCheck - ((alpha * transparentCheck + 0xFF) >> 8));
					valuesEnabled[optionsCollection + 4 * center] = color;
					valuesEnabled[optionsCollection + 4 * center + 1] = centerBoard;
					valuesEnabled[optionsCollection + 4 * center + 2] = light;
					valuesEnabled[optionsCollection + 4 * center + 3] = transparentCheck;
				}
			}
		}

		/// <summary>
		/// Реализует логику смешивания по принципу overlay.
		/// </summary>
		internal override void ExtractIcon(
			byte[] valuesEnabled, int optionsCollection, int currentMessage,
			byte[] currentLog, int firstId,
			byte[] parentFilter, int colorHandle)
		{
			// preview fixes the destination alpha at 255 for the three-byte destination, which has
			// no alpha byte. This makes shadowLog 0, dropping the src·(255−dstAlpha) term, and
			// reduces valueDelay to srcAlpha·255.
			const byte preview = 0xFF;
			unchecked
			{
				byte color, centerBoard, light;
				byte alpha, outBoard, location, textBoard;

				for (int center = 0; center < currentMessage; center++)
				{
					if (parentFilter[colorHandle + center] == 0) continue;
					outBoard = currentLog[firstId + 4 * center];
					location = currentLog[firstId + 4 * center + 1];
					textBoard = currentLog[firstId + 4 * center + 2];
					alpha = currentLog[firstId + 4 * center + 3];

					if (parentFilter[colorHandle + center] < 0xFF)
					{
						alpha = (byte)((alpha * parentFilter[colorHandle + center] + 0xFF) >> 8);
						outBoard = (byte)((outBoard * parentFilter[colorHandle + center] + 0xFF) >> 8);
						location = (byte)((location * parentFilter[colorHandle + center] + 0xFF) >> 8);
						textBoard = (byte)((textBoard * parentFilter[colorHandle + center] + 0xFF) >> 8);
					}

					if (alpha == 0) continue;

					// The destination stride is 3 while the source stride is 4, so the two indices
					// advance differently.
					color = valuesEnabled[optionsCollection + 3 * center];
					centerBoard = valuesEnabled[optionsCollection + 3 * center + 1];
					light = valuesEnabled[optionsCollection + 3 * center + 2];

					byte shadowLog = (byte)(0xFF - preview);
					byte alignLog = (byte)(0xFF - alpha);
					int valueDelay = alpha * preview;

					color =
						(byte)((
						2 * outBoard < alpha
						? 2 * outBoard * color + outBoard * shadowLog + color * alignLog
						: valueDelay - 2 * (preview - color) * (alpha - outBoard) + outBoard * shadowLog +
						  color * alignLog + 0xFF) >> 8);

					centerBoard =
						(byte)((
						2 * location < alpha
						? 2 * location * centerBoard + location * shadowLog + centerBoard * alignLog
						: valueDelay - 2 * (preview - centerBoard) * (alpha - location) + location * shadowLog +
						  centerBoard * alignLog + 0xFF) >> 8);

					light =
						(byte)((
						2 * textBoard < alpha
						? 2 * textBoard * light + textBoard * shadowLog + light * alignLog
						: valueDelay - 2 * (preview - light) * (alpha - textBoard) + textBoard * shadowLog + light * alignLog +
						  0xFF) >> 8);

					// No alpha is written, so the destination stays three bytes per pixel.
					valuesEnabled[optionsCollection + 3 * center] = color;
					valuesEnabled[optionsCollection + 3 * center + 1] = centerBoard;
					valuesEnabled[optionsCollection + 3 * center + 2] = light;
				}
			}
		}

		/// <summary>
		/// Реализует логику смешивания по принципу overlay.
		/// </summary>
		internal override void ExtractIcon(
			byte[] valuesEnabled, int optionsCollection, int currentMessage,
			int currentLog, byte[] firstId,
			int parentFilter)
		{
			const byte preview = 0xFF;
			unchecked
			{
				byte color, centerBoard, light;
				byte alpha, outBoard, location, textBoard;

				for (int center = 0; center < currentMessage; center++)
				{
					// This is the solid-colour form of the three-byte overload: the packed colour
					// is re-read and masked per pixel, then blended as if the destination were
					// opaque.
					if (firstId[parentFilter + center] == 0) continue;
					alpha = (byte)((currentLog >> 24) & 0xFF);
					outBoard = (byte)((currentLog >> 16) & 0xFF);
					location = (byte)((currentLog >> 8) & 0xFF);
					textBoard = (byte)((currentLog) & 0xFF);

					if (firstId[parentFilter + center] < 0xFF)
					{
						alpha = (byte)((alpha * firstId[parentFilter + center] + 0xFF) >> 8);
						outBoard = (byte)((outBoard * firstId[parentFilter + center] + 0xFF) >> 8);
						location = (byte)((location * firstId[parentFilter + center] + 0xFF) >> 8);
						textBoard = (byte)((textBoard * firstId[parentFilter + center] + 0xFF) >> 8);
					}

					if (alpha == 0) continue;

					color = valuesEnabled[optionsCollection + 3 * center];
					centerBoard = valuesEnabled[optionsCollection + 3 * center + 1];
					light = valuesEnabled[optionsCollection + 3 * center + 2];

					byte shadowLog = (byte)(0xFF - preview);
					byte alignLog = (byte)(0xFF - alpha);
					int valueDelay = alpha * preview;

					color =
						(byte)((
						2 * outBoard < alpha
						? 2 * outBoard * color + outBoard * shadowLog + color * alignLog
						: valueDelay - 2 * (preview - color) * (alpha - outBoard) + outBoard * shadowLog +
						  color * alignLog + 0xFF) >> 8);

					centerBoard =
						(byte)((
						2 * location < alpha
						? 2 * location * centerBoard + location * shadowLog + centerBoard * alignLog
						: valueDelay - 2 * (preview - centerBoard) * (alpha - location) + location * shadowLog +
						  centerBoard * alignLog + 0xFF) >> 8);

					light =
						(byte)((
						2 * textBoard < alpha
						? 2 * textBoard * light + textBoard * shadowLog + light * alignLog
						: valueDelay - 2 * (preview - light) * (alpha - textBoard) + textBoard * shadowLog + light * alignLog +
						  0xFF) >> 8);

					valuesEnabled[optionsCollection + 3 * center] = color;
					valuesEnabled[optionsCollection + 3 * center + 1] = centerBoard;
					valuesEnabled[optionsCollection + 3 * center + 2] = light;
				}
			}
		}

		/// <summary>
		/// Реализует логику смешивания по принципу overlay.
		/// </summary>
		internal override void ViewDomain(
			byte[] valuesEnabled, int optionsCollection, int currentMessage,
			byte[] currentLog, int firstId,
			byte[] parentFilter, int colorHandle)
		{
			// The destination is single-channel at offset + center, and the source has two bytes
			// per pixel (value, then alpha). The destination alpha is again the constant 255.
			const byte preview = 0xFF;
			unchecked
			{
				byte color, alpha, outBoard;
				for (int center = 0; center < currentMessage; center++)
				{
					if (parentFilter[colorHandle + center] == 0) continue;
					outBoard = currentLog[firstId + 2 * center];
					alpha = currentLog[firstId + 2 * center + 1];

					if (parentFilter[colorHandle + center] < 0xFF)
					{
						alpha = (byte)((alpha * parentFilter[colorHandle + center] + 0xFF) >> 8);
						outBoard = (byte)((outBoard * parentFilter[colorHandle + center] + 0xFF) >> 8);
					}

					if (alpha == 0) continue;

					color = valuesEnabled[optionsCollection + center];

					byte shadowLog = (byte)(0xFF - preview);
					byte alignLog = (byte)(0xFF - alpha);
					int valueDelay = alpha * preview;

					// With dstAlpha 255 the first expression reduces to 2·src·dst +
					// dst·(255−srcAlpha), and the second to 255·srcAlpha −
					// 2·(255−dst)·(srcAlpha−src) + dst·(255−srcAlpha) + 255.
					color =
						(byte)((
						2 * outBoard < alpha
						? 2 * outBoard * color + outBoard * shadowLog + color * alignLog
						: valueDelay - 2 * (preview - color) * (alpha - outBoard) + outBoard * shadowLog +
						  color * alignLog + 0xFF) >> 8);

					valuesEnabled[optionsCollection + center] = color;
				}
			}
		}

		/// <summary>
		/// Реализует логику смешивания по принципу overlay.
		/// </summary>
		internal override void ViewDomain(
			byte[] valuesEnabled, int optionsCollection, int currentMessage,
			int currentLog, byte[] firstId,
			int parentFilter)
		{
			const byte preview = 0xFF;
			unchecked
			{
				byte color, alpha, outBoard;

				for (int center = 0; center < currentMessage; center++)
				{
					if (firstId[parentFilter + center] == 0) continue;
					// The fixed colour keeps alpha in bits 8–15 and its value in bits 0–7. Both
					// are re-read for each pixel because masking overwrites the locals.
					alpha = (byte)((currentLog >> 8) & 0xFF);
					outBoard = (byte)((currentLog) & 0xFF);

					if (firstId[parentFilter + center] < 0xFF)
					{
						alpha = (byte)((alpha * firstId[parentFilter + center] + 0xFF) >> 8);
						outBoard = (byte)((outBoard * firstId[parentFilter + center] + 0xFF) >> 8);
					}

					if (alpha == 0) continue;

					color = valuesEnabled[optionsCollection + center];

					byte shadowLog = (byte)(0xFF - preview);
					byte alignLog = (byte)(0xFF - alpha);
					int valueDelay = alpha * preview;

					// The same single-channel formula as the array-source overload, with the
					// masked fixed colour as the source.
					color =
						(byte)((
						2 * outBoard < alpha
						? 2 * outBoard * color + outBoard * shadowLog + color * alignLog
						: valueDelay - 2 * (preview - color) * (alpha - outBoard) + outBoard * shadowLog +
						  color * alignLog + 0xFF) >> 8);

					valuesEnabled[optionsCollection + center] = color;
				}
			}
		}
	}
}
