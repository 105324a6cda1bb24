/*
 * Composites a source layer onto a destination buffer in place, one pixel at a time. The source
 * opacity is halved before use and weighted by a per-pixel mask byte. Overloads cover packed
 * 32-bit ints and 4-, 3-, 2- and 1-byte pixels, each once with a per-pixel source array and once
 * with a single packed colour applied through the mask. Layouts that carry a destination alpha
 * combine the two opacities and rescale the source weight, while layouts without one use a plain
 * linear mix. The methods override base members, keep no state between calls, and write only
 * within offset plus count times the pixel stride.
 */
namespace SeldaZo
{
	/// <summary>
	/// Представляет класс, предоставляющий для растровых изображений функции смешения цветов слоя и слоя основания для каждого пикселя с учетом непрозрачности.
	/// </summary>
	internal class Network : SolutionSettings
	{
		public Network()
		{
		}

		/// <summary>
		/// Применяет функцию смешения цветов для каждого пикселя между двумя областями памяти с учетом сниженной непрозрачности.
		/// </summary>
		internal override void OrderMemory(
			int[] valuesEnabled, int optionsCollection, int currentMessage,
			int[] currentLog, int firstId,
			byte[] parentFilter, int colorHandle)
		{
			// The unchecked block makes the narrowing casts to byte and the packed-int arithmetic
			// truncate rather than throw if the project is compiled with overflow checking on.
			unchecked
			{
				byte transparentCheck, color, centerBoard, light;
				byte alpha, outBoard, location, textBoard;
				double matchbox, innerPath1, innerPath2;

				// valuesEnabled is the destination of packed pixels starting at optionsCollection,
				// and currentLog is the source starting at firstId. parentFilter holds one mask
				// byte per pixel starting at colorHandle. currentMessage pixels are processed, so
				// a count of zero or less does nothing.
				for (int center = 0; center < currentMessage; center++)
				{
					// Source alpha (bits 24–31) times the mask byte, plus 255, then shifted right
					// by 8, approximates a·m/255 in integers: a=200, m=255 gives (51000+255)>>8 =
					// 200, and m=0 gives 0.
					alpha =
						(byte)((((currentLog[firstId + center] >> 24) & 0xFF) * parentFilter[colorHandle + center] + 0xFF) >> 8);

					// Opacity is halved after masking, so 200 becomes 100 and at most 127 reaches
					// the blend.
					alpha >>= 1;

					// A zero result leaves the destination pixel untouched.
					if (alpha == 0) continue;
					if (alpha == 0xFF)
					{
						valuesEnabled[optionsCollection + center] = currentLog[firstId + center];
						continue;
					}

					// Source channels come from bits 16–23, 8–15 and 0–7, and each is mixed with
					// the destination channel at the same bit position.
					outBoard = (byte)((currentLog[firstId + center] >> 16) & 0xFF);
					location = (byte)((currentLog[firstId + center] >> 8) & 0xFF);
					textBoard = (byte)((currentLog[firstId + center]) & 0xFF);

					transparentCheck = (byte)((valuesEnabled[optionsCollection + center] >> 24) & 0xFF);

					color = (byte)((valuesEnabled[optionsCollection + center] >> 16) & 0xFF);
					centerBoard = (byte)((valuesEnabled[optionsCollection + center] >> 8) & 0xFF);
					light = (byte)((valuesEnabled[optionsCollection + center]) & 0xFF);

					// matchbox is the source weight in 0..1; an alpha of 100 gives about 0.392.
					matchbox = alpha / (double)0xFF;

					// An opaque destination keeps alpha 255 and uses the weight as is. Otherwise
					// the alphas combine as d + s − d·s, and the weight is divided by that result,
					// so a fully transparent destination makes the weight 1. Example: d=128, s=100
					// gives 0.502+0.392−0.197 = 0.697, stored alpha 177 (truncated), and weight
					// 0.562.
					if (transparentCheck != 0xFF)
					{
						innerPath1 = transparentCheck / (double)0xFF;
						innerPath1 = innerPath1 + matchbox - innerPath1 * matchbox;
						transparentCheck = (byte)(innerPath1 * 255.0);
						matchbox /= innerPath1;
					}

					// Each channel becomes dst·(1−w) + src·w, truncated to a byte by the cast.
					innerPath2 = 1.0 - matchbox;

					light = (byte)(light * innerPath2 + textBoard * matchbox);
					centerBoard = (byte)(centerBoard * innerPath2 + location * matchbox);
					color = (byte)(color * innerPath2 + outBoard * matchbox);

					// Repacks with the result alpha in the top byte; an alpha of 128 or more makes
					// the packed int negative without affecting the other bytes.
					valuesEnabled[optionsCollection + center] =
						(transparentCheck << 24) + (color << 16) + (centerBoard << 8) + light;
				}
			}
		}

		/// <summary>
		/// Применяет функцию смешения цветов для каждого пикселя между двумя областями памяти с учетом сниженной непрозрачности.
		/// </summary>
		internal override void OrderMemory(
			int[] valuesEnabled, int optionsCollection, int currentMessage,
			int currentLog, byte[] firstId,
			int parentFilter)
		{
			unchecked
			{
				byte transparentCheck, color, centerBoard, light;
				// In this solid-colour variant, currentLog is one packed colour used for every
				// pixel, firstId is the mask array and parentFilter is its offset. The colour
				// channels are unpacked once, before the loop.
				byte colour = (byte)((currentLog >> 24) & 0xFF);
				byte alpha;
				byte outBoard1 = (byte)((currentLog >> 16) & 0xFF);
				byte location1 = (byte)((currentLog >> 8) & 0xFF);
				byte textBoard1 = (byte)((currentLog) & 0xFF);
				double matchbox, innerPath1, innerPath2;

				for (int center = 0; center < currentMessage; center++)
				{
					// Only the opacity varies per pixel: the colour alpha is scaled by that
					// pixel's mask byte and then halved, as in the array-source overload.
					alpha = (byte)((colour * firstId[parentFilter + center] + 0xFF) >> 8);

					alpha >>= 1;

					if (alpha == 0) continue;
					if (alpha == 0xFF)
					{
						valuesEnabled[optionsCollection + center] = currentLog;
						continue;
					}

					// From here on, the destination read, alpha combination, mix and repacking
					// repeat the overload above, with the fixed colour channels as the source.
					transparentCheck = (byte)((valuesEnabled[optionsCollection + center] >> 24) & 0xFF);

					color = (byte)((valuesEnabled[optionsCollection + center] >> 16) & 0xFF);
					centerBoard = (byte)((valuesEnabled[optionsCollection + center] >> 8) & 0xFF);
					light = (byte)((valuesEnabled[optionsCollection + center]) & 0xFF);

					matchbox = alpha / (double)0xFF;

					if (transparentCheck != 0xFF)
					{
						innerPath1 = transparentCheck / (double)0xFF;
						innerPath1 = innerPath1 + matchbox - innerPath1 * matchbox;
						transparentCheck = (byte)(innerPath1 * 255.0);
						matchbox /= innerPath1;
					}

					innerPath2 = 1.0 - matchbox;

					light = (byte)(light * innerPath2 + textBoard1 * matchbox);
					centerBoard = (byte)(centerBoard * innerPath2 + location1 * matchbox);
					color = (byte)(color * innerPath2 + outBoard1 * matchbox);

					valuesEnabled[optionsCollection + center] =
						(transparentCheck << 24) + (color << 16) + (centerBoard << 8) + light;
				}
			}
		}

		/// <summary>
		/// Применяет функцию смешения цветов для каждого пикселя между двумя областями памяти с учетом сниженной непрозрачности.
		/// </summary>
		internal override void OrderMemory(
			byte[] valuesEnabled, int optionsCollection, int currentMessage,
			byte[] currentLog, int firstId,
			byte[] parentFilter, int colorHandle)
		{
			unchecked
			{
				byte transparentCheck, color, centerBoard, light;
				byte alpha, outBoard, textBoard, location;

				for (int center = 0; center < currentMessage; center++)
				{
					// Pixels are 4 bytes each at 4·center, with byte 3 as alpha and bytes 0–2 as
					// channels. A zero mask byte skips the pixel before the source is read.
					if (parentFilter[colorHandle + center] == 0) continue;
					alpha = currentLog[firstId + 4 * center + 3];
					// Only the source alpha is halved here; the mask is applied afterwards in
					// floating point rather than by the integer shift used for packed pixels.
					alpha >>= 1;
					if (alpha == 0) continue;

					outBoard = currentLog[firstId + 4 * center];
					location = currentLog[firstId + 4 * center + 1];
					textBoard = currentLog[firstId + 4 * center + 2];

					color = valuesEnabled[optionsCollection + 4 * center];
					centerBoard = valuesEnabled[optionsCollection + 4 * center + 1];
					light = valuesEnabled[optionsCollection + 4 * center + 2];
					transparentCheck = valuesEnabled[optionsCollection + 4 * center + 3];

					// The weight is mask·alpha/255/255: mask 255 with halved alpha 100 gives
					// 0.392, and mask 128 gives about 0.197. The int product is formed first and
					// then divided as double.
					double value = (parentFilter[colorHandle + center] * alpha / (double)0xFF) / (double)0xFF;

					// This is the same alpha combination and rescaling as the packed overload,
					// with the destination alpha read from byte 3.
					if (transparentCheck != 0xFF)
					{
						double innerPath2 = transparentCheck / (double)0xFF;
						innerPath2 = innerPath2 + value - innerPath2 * value;
						transparentCheck = (byte)(innerPath2 * 255.0);
						value /= innerPath2;
					}

					double innerPath1 = 1.0 - value;

					light = (byte)(light * innerPath1 + textBoard * value);
					centerBoard = (byte)(centerBoard * innerPath1 + location * value);
					color = (byte)(color * innerPath1 + outBoard * value);

					// Channels and alpha are written back in the byte order they were read.
					valuesEnabled[optionsCollection + 4 * center] = color;
					valuesEnabled[optionsCollection + 4 * center + 1] = centerBoard;
					valuesEnabled[optionsCollection + 4 * center + 2] = light;
					valuesEnabled[optionsCollection + 4 * center + 3] = transparentCheck;
				}
			}
		}

		/// <summary>
		/// Применяет функцию смешения цветов для каждого пикселя между двумя областями памяти с учетом сниженной непрозрачности.
		/// </summary>
		internal override void OrderMemory(
			byte[] valuesEnabled, int optionsCollection, int currentMessage,
			int currentLog, byte[] firstId,
			int parentFilter)
		{
			unchecked
			{
				byte transparentCheck, color, centerBoard, light;
				byte alpha;
				// The fixed colour's channel bytes are unpacked once; its alpha is unpacked inside
				// the loop.
				byte out1 = (byte)((currentLog >> 16) & 0xFF);
				byte location1 = (byte)((currentLog >> 8) & 0xFF);
				byte text1 = (byte)((currentLog) & 0xFF);

				for (int center = 0; center < currentMessage; center++)
				{
					if (firstId[parentFilter + center] == 0) continue;
					alpha = (byte)((currentLog >> 24) & 0xFF);
					alpha >>= 1;
					if (alpha == 0) continue;
					// The halved colour alpha is scaled by the mask with integer rounding: colour
					// alpha 255 becomes 127, and with mask 255 (127·255+255)>>8 = 127.
					alpha = (byte)((alpha * firstId[parentFilter + center] + 0xFF) >> 8);

					if (alpha == 0xFF)
					{
						valuesEnabled[optionsCollection + 4 * center] = out1;
						valuesEnabled[optionsCollection + 4 * center + 1] = location1;
						valuesEnabled[optionsCollection + 4 * center + 2] = text1;
						valuesEnabled[optionsCollection + 4 * center + 3] = alpha;
						continue;
					}

					color = valuesEnabled[optionsCollection + 4 * center];
					centerBoard = valuesEnabled[optionsCollection + 4 * center + 1];
					light = valuesEnabled[optionsCollection + 4 * center + 2];
					transparentCheck = valuesEnabled[optionsCollection + 4 * center + 3];

					// The remaining steps mirror the 4-byte array-source overload, using this
					// integer-derived alpha as the weight.
					double innerPath1 = alpha / (double)0xFF;

					if (transparentCheck != 0xFF)
					{
						double innerPath2 = transparentCheck / (double)0xFF;
						innerPath2 = innerPath2 + innerPath1 - innerPath2 * innerPath1;
						transparentCheck = (byte)(innerPath2 * 255.0);
						innerPath1 /= innerPath2;
					}

					double matchbox = 1.0 - innerPath1;

					light = (byte)(light * matchbox + text1 * innerPath1);
					centerBoard = (byte)(centerBoard * matchbox + location1 * innerPath1);
					color = (byte)(color * matchbox + out1 * innerPath1);

					valuesEnabled[optionsCollection + 4 * center] = color;
					valuesEnabled[optionsCollection + 4 * center + 1] = centerBoard;
					valuesEnabled[optionsCollection + 4 * center + 2] = light;
					valuesEnabled[optionsCollection + 4 * center + 3] = transparentCheck;
				}
			}
		}

		/// <summary>
		/// Применяет функцию смешения цветов для каждого пикселя между двумя областями памяти с учетом сниженной непрозрачности.
		/// </summary>
		internal override void ViewDomain(
			byte[] valuesEnabled, int optionsCollection, int currentMessage,
			byte[] currentLog, int firstId,
			byte[] parentFilter, int colorHandle)
		{
			unchecked
			{
				byte color;
				byte alpha, outBoard;
				double value;

				// The destination is single-channel, one byte per pixel at offset + center. The
				// source has two bytes per pixel: value at 2·center and alpha at 2·center+1.
				for (int center = 0; center < currentMessage; center++)
				{
					if (parentFilter[colorHandle + center] == 0) continue;
					alpha = currentLog[firstId + 2 * center + 1];
					alpha >>= 1;
					if (alpha == 0) continue;

					outBoard = currentLog[firstId + 2 * center];
					color = valuesEnabled[optionsCollection + center];

					// With no destination alpha, the weight is used directly. Example: mask 255
					// and alpha 200 halved to 100 give w=0.392, so destination 0 and source 200
					// yield 78.
					value = (parentFilter[colorHandle + center] * alpha / (double)0xFF) / (double)0xFF;

					double matchbox = 1.0 - value;

					color = (byte)(color * matchbox + outBoard * value);

					valuesEnabled[optionsCollection + center] = color;
				}
			}
		}

		/// <summary>
		/// Применяет функцию смешения цветов для каждого пикселя между двумя областями памяти с учетом сниженной непрозрачности.
		/// </summary>
		internal override void ViewDomain(
			byte[] valuesEnabled, int optionsCollection, int currentMessage,
			int currentLog, byte[] firstId,
			int parentFilter)
		{
			unchecked
			{
				byte color;
				// The fixed colour carries alpha in bits 8–15 and its value in bits 0–7. Alpha is
				// halved once, outside the loop, because it does not vary per pixel.
				byte alpha = (byte)((currentLog >> 8) & 0xFF);
				byte text1 = (byte)((currentLog) & 0xFF);
				double value;

				alpha >>= 1;

				for (int center = 0; center < currentMessage; center++)
				{
					if (firstId[parentFilter + center] == 0) continue;
					// A zero colour alpha makes every pixel skip, since the check's outcome is the
					// same on each iteration.
					if (alpha == 0) continue;
					color = valuesEnabled[optionsCollection + center];

					// The weight uses this pixel's mask byte with the same formula as the
					// array-source overload.
					value = (firstId[parentFilter + center] * alpha / (double)0xFF) / (double)0xFF;
					double matchbox = 1.0 - value;

					color = (byte)(color * matchbox + text1 * value);

					valuesEnabled[optionsCollection + center] = color;
				}
			}
		}

		/// <summary>
		/// Применяет функцию смешения цветов для каждого пикселя между двумя областями памяти с учетом сниженной непрозрачности.
		/// </summary>
		internal override void SearchTextFile(
			byte[] valuesEnabled, int optionsCollection, int currentMessage,
			byte[] currentLog, int firstId,
			byte[] parentFilter, int colorHandle)
		{
			unchecked
			{
				byte transparentCheck, color;
				byte alpha, outBoard;
				double alphaValue, alphaBase;

				// Destination and source both have two bytes per pixel: value at 2·center and
				// alpha at 2·center+1. Unlike the one-byte overloads, the destination alpha takes
				// part in the blend.
				for (int center = 0; center < currentMessage; center++)
				{
					if (parentFilter[colorHandle + center] == 0) continue;
					alpha = currentLog[firstId + 2 * center + 1];
					alpha >>= 1;
					if (alpha == 0) continue;

					outBoard = currentLog[firstId + 2 * center];

					color = valuesEnabled[optionsCollection + 2 * center];
					transparentCheck = valuesEnabled[optionsCollection + 2 * center + 1];

					alphaValue = (parentFilter[colorHandle + center] * alpha / (double)0xFF) / (double)0xFF;

					// If the destination alpha is 0, alphaBase equals alphaValue, so the weight
					// becomes 1 and the stored alpha is the source weight times 255, truncated.
					if (transparentCheck != 0xFF)
					{
						alphaBase = transparentCheck / (double)0xFF;
						alphaBase = alphaBase + alphaValue - alphaBase * alphaValue;
						transparentCheck = (byte)(alphaBase * 255.0);
						alphaValue /= alphaBase;
					}

					double matchbox = 1.0 - alphaValue;

					color = (byte)(color * matchbox + outBoard * alphaValue);

					// Alpha is written back as well; it is unchanged when the destination was
					// already opaque.
					valuesEnabled[optionsCollection + 2 * center] = color;
					valuesEnabled[optionsCollection + 2 * center + 1] = transparentCheck;
				}
			}
		}

		/// <summary>
		/// Применяет функцию смешения цветов для каждого пикселя между двумя областями памяти с учетом сниженной непрозрачности.
		/// </summary>
		internal override void SearchTextFile(
			byte[] valuesEnabled, int optionsCollection, int currentMessage,
			int currentLog, byte[] firstId,
			int parentFilter)
		{
			unchecked
			{
				byte transparentCheck, color;
				// The fixed colour packs alpha in bits 8–15 and its value in bits 0–7, as in the
				// single-channel ViewDomain variant, and its alpha is halved once here.
				byte alpha1 = (byte)((currentLog >> 8) & 0xFF);
				byte outBoard1 = (byte)((currentLog) & 0xFF);
				double alphaValue, alphaBase;

				alpha1 >>= 1;

				for (int center = 0; center < currentMessage; center++)
				{
					if (firstId[parentFilter + center] == 0) continue;

					if (alpha1 == 0) continue;

					color = valuesEnabled[optionsCollection + 2 * center];
					transparentCheck = valuesEnabled[optionsCollection + 2 * center + 1];

					// The per-pixel mask byte scales the halved colour alpha exactly as in the
					// array-source overload.
					alphaValue = (firstId[parentFilter + center] * alpha1 / (double)0xFF) / (double)0xFF;

					if (transparentCheck != 0xFF)
					{
						alphaBase = transparentCheck / (double)0xFF;
						alphaBase = alphaBase + alphaValue - alphaBase * alphaValue;
						transparentCheck = (byte)(alphaBase * 255.0);
						alphaValue /= alphaBase;
					}

					double matchbox = 1.0 - alphaValue;

					color = (byte)(color * matchbox + outBoard1 * alphaValue);

					valuesEnabled[optionsCollection + 2 * center] = color;
					valuesEnabled[optionsCollection + 2 * center + 1] = transparentCheck;
				}
			}
		}

		/// <summary>
		/// Применяет функцию смешения цветов для каждого пикселя между двумя областями памяти с учетом сниженной непрозрачности.
		/// </summary>
		internal override void ExtractIcon(
			byte[] valuesEnabled, int optionsCollection, int currentMessage,
			byte[] currentLog, int firstId,
			byte[] parentFilter, int colorHandle)
		{
			unchecked
			{
				byte color, centerBoard, light;
				byte alpha, outBoard, textBoard, location;

				// The destination has three bytes per pixel at 3·center with no alpha, while the
				// source keeps four bytes per pixel, so the two indices advance with different
				// strides.
				for (int center = 0; center < currentMessage; center++)
				{
					if (parentFilter[colorHandle + center] == 0) continue;
					alpha = currentLog[firstId + 4 * center + 3];
					alpha >>= 1;
					if (alpha == 0) continue;

					outBoard = currentLog[firstId + 4 * center];
					location = currentLog[firstId + 4 * center + 1];
					textBoard = currentLog[firstId + 4 * center + 2];

					color = valuesEnabled[optionsCollection + 3 * center];
					centerBoard = valuesEnabled[optionsCollection + 3 * center + 1];
					light = valuesEnabled[optionsCollection + 3 * center + 2];

					// With no destination alpha there is no rescaling: the weight is mask·halved
					// alpha/255/255, and the channels are mixed linearly.
					double value = (parentFilter[colorHandle + center] * alpha / (double)0xFF) / (double)0xFF;
					double innerPath1 = 1.0 - value;

					light = (byte)(light * innerPath1 + textBoard * value);
					centerBoard = (byte)(centerBoard * innerPath1 + location * value);
					color = (byte)(color * innerPath1 + outBoard * value);

					valuesEnabled[optionsCollection + 3 * center] = color;
					valuesEnabled[optionsCollection + 3 * center + 1] = centerBoard;
					valuesEnabled[optionsCollection + 3 * center + 2] = light;
				}
			}
		}

		/// <summary>
		/// Применяет функцию смешения цветов для каждого пикселя между двумя областями памяти с учетом сниженной непрозрачности.
		/// </summary>
		internal override void ExtractIcon(
			byte[] valuesEnabled, int optionsCollection, int currentMessage,
			int currentLog, byte[] firstId,
			int parentFilter)
		{
			unchecked
			{
				byte color, centerBoard, light;
				// All four bytes of the fixed colour are unpacked once. Alpha is halved here, and
				// a zero result makes every iteration skip.
				byte preview = (byte)((currentLog >> 24) & 0xFF);
				byte out1 = (byte)((currentLog >> 16) & 0xFF);
				byte location1 = (byte)((currentLog >> 8) & 0xFF);
				byte text1 = (byte)((currentLog) & 0xFF);

				preview >>= 1;

				for (int center = 0; center < currentMessage; center++)
				{
					if (firstId[parentFilter + center] == 0) continue;

					if (preview == 0) continue;

					color = valuesEnabled[optionsCollection + 3 * center];
					centerBoard = valuesEnabled[optionsCollection + 3 * center + 1];
					light = valuesEnabled[optionsCollection + 3 * center + 2];

					// The weight follows the array-source overload with this pixel's mask byte.
					double value = (firstId[parentFilter + center] * preview / (double)0xFF) / (double)0xFF;
					double innerPath1 = 1.0 - value;

					light = (byte)(light * innerPath1 + text1 * value);
					centerBoard = (byte)(centerBoard * innerPath1 + location1 * value);
					color = (byte)(color * innerPath1 + out1 * value);

					valuesEnabled[optionsCollection + 3 * center] = color;
					valuesEnabled[optionsCollection + 3 * center + 1] = centerBoard;
					valuesEnabled[optionsCollection + 3 * center + 2] = light;
				}
			}
		}
	}
}
