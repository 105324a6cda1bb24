/*
 * Composites spans of pixels through a per-pixel coverage mask, overriding the SolutionSettings
 * blend operations for five layouts: packed 32-bit ints with alpha in the top byte, four-byte
 * pixels with alpha last, three-byte pixels without alpha, gray-plus-alpha pairs and lone gray
 * bytes. Each layout has one overload that reads a source span and one that paints a single packed
 * colour. Where the destination keeps alpha, the result alpha grows by a + s - a*s and the source
 * weight is divided by it. No state is kept between calls.
 */
namespace SeldaZo {
	internal class ProjectQueue : SolutionSettings {
		public ProjectQueue() {
		}
		/// <summary>
		/// Blends count packed ints from source over destination, pixel by pixel from each offset;
		/// bits 24-31 are alpha and the three lower bytes are channels blended alike. Arrays are
		/// indexed directly, so a short array throws IndexOutOfRangeException after earlier pixels
		/// were already written.
		/// </summary>
		internal override void OrderMemory(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset) {
			byte destAlpha;
			byte destRed;
			byte destGreen;
			byte destBlue;
			byte srcAlpha;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;
			double srcWeight;
			double destWeight;
			double outAlpha;
			for (int index = 0; index < count; index++) {
				// (alpha * mask + 255) >> 8 approximates alpha * mask / 255 in integers: 255 and
				// 255 give 65280 >> 8 = 255, 128 and 255 give 32895 >> 8 = 128, and a zero in
				// either gives 0, leaving the pixel untouched.
				srcAlpha = (byte)((((source[sourceOffset + index] >> 24) & 0xFF) * mask[maskOffset + index] + 0xFF) >> 8);
				if (srcAlpha != 0) {
					// Only alpha and mask both 255 reach 255, so copying the whole source int,
					// alpha included, equals the blend result.
					if (srcAlpha == 0xFF) {
						destination[destinationOffset + index] = source[sourceOffset + index];
					}
					else {
						srcRed = (byte)((source[sourceOffset + index] >> 16) & 0xFF);
						srcGreen = (byte)((source[sourceOffset + index] >> 8) & 0xFF);
						srcBlue = (byte)((source[sourceOffset + index]) & 0xFF);
						destAlpha = (byte)((destination[destinationOffset + index] >> 24) & 0xFF);
						destRed = (byte)((destination[destinationOffset + index] >> 16) & 0xFF);
						destGreen = (byte)((destination[destinationOffset + index] >> 8) & 0xFF);
						destBlue = (byte)((destination[destinationOffset + index]) & 0xFF);
						srcWeight = srcAlpha / 255.0;
						// An opaque destination stays opaque and its channels are a plain weighted
						// mix. Otherwise alpha becomes a + s - a*s and the source weight is
						// rescaled by it: destination alpha 0 and source 0.5 give alpha 0.5 and
						// weight 1, so the invisible destination colour drops out.
						if (destAlpha != 0xFF) {
							outAlpha = destAlpha / 255.0;
							outAlpha = outAlpha + srcWeight - outAlpha * srcWeight;
							// The byte cast truncates, so 0.75195 * 255 = 191.75 is stored as 191.
							destAlpha = (byte)(outAlpha * 255.0);
							srcWeight /= outAlpha;
						}
						destWeight = 1.0 - srcWeight;
						destBlue = (byte)(destBlue * destWeight + srcBlue * srcWeight);
						destGreen = (byte)(destGreen * destWeight + srcGreen * srcWeight);
						destRed = (byte)(destRed * destWeight + srcRed * srcWeight);
						// Each byte is promoted to int before shifting, and since the four fields
						// never overlap, adding them gives the same bits as OR-ing them.
						destination[destinationOffset + index] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
					}
				}
			}
		}
		/// <summary>
		/// Same blend as the span overload, but every pixel takes one packed colour, so its
		/// channels are unpacked once and only its alpha is rescaled by each mask byte.
		/// </summary>
		internal override void OrderMemory(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset) {
			byte destAlpha;
			byte destRed;
			byte destGreen;
			byte destBlue;
			byte colorAlpha = (byte)((color >> 24) & 0xFF);
			byte srcAlpha;
			byte colorRed = (byte)((color >> 16) & 0xFF);
			byte colorGreen = (byte)((color >> 8) & 0xFF);
			byte colorBlue = (byte)((color) & 0xFF);
			double srcWeight;
			double destWeight;
			double outAlpha;
			for (int index = 0; index < count; index++) {
				srcAlpha = (byte)((colorAlpha * mask[maskOffset + index] + 0xFF) >> 8);
				if (srcAlpha != 0) {
					if (srcAlpha == 0xFF) {
						// The colour is written unchanged at full coverage; it can only get here
						// with alpha 255.
						destination[destinationOffset + index] = color;
					}
					else {
						destAlpha = (byte)((destination[destinationOffset + index] >> 24) & 0xFF);
						destRed = (byte)((destination[destinationOffset + index] >> 16) & 0xFF);
						destGreen = (byte)((destination[destinationOffset + index] >> 8) & 0xFF);
						destBlue = (byte)((destination[destinationOffset + index]) & 0xFF);
						srcWeight = srcAlpha / 255.0;
						if (destAlpha != 0xFF) {
							outAlpha = destAlpha / 255.0;
							outAlpha = outAlpha + srcWeight - outAlpha * srcWeight;
							destAlpha = (byte)(outAlpha * 255.0);
							srcWeight /= outAlpha;
						}
						destWeight = 1.0 - srcWeight;
						destBlue = (byte)(destBlue * destWeight + colorBlue * srcWeight);
						destGreen = (byte)(destGreen * destWeight + colorGreen * srcWeight);
						destRed = (byte)(destRed * destWeight + colorRed * srcWeight);
						destination[destinationOffset + index] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
					}
				}
			}
		}
		/// <summary>
		/// Both spans hold four bytes per pixel with alpha in the fourth, while the mask holds one
		/// byte per pixel, so pixel index reads bytes at offset + 4 * index. The first three bytes
		/// are blended alike whatever channels they hold.
		/// </summary>
		internal override void OrderMemory(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset) {
			byte destAlpha;
			byte destFirst;
			byte destSecond;
			byte destThird;
			byte srcAlpha;
			byte srcFirst;
			byte srcSecond;
			byte srcThird;
			double srcWeight;
			double destWeight;
			double outAlpha;
			for (int index = 0; index < count; index++) {
				if (mask[maskOffset + index] != 0) {
					srcAlpha = source[sourceOffset + 4 * index + 3];
					if (srcAlpha != 0) {
						srcFirst = source[sourceOffset + 4 * index];
						srcSecond = source[sourceOffset + 4 * index + 1];
						srcThird = source[sourceOffset + 4 * index + 2];
						destFirst = destination[destinationOffset + 4 * index];
						destSecond = destination[destinationOffset + 4 * index + 1];
						destThird = destination[destinationOffset + 4 * index + 2];
						destAlpha = destination[destinationOffset + 4 * index + 3];
						// Unlike the int overloads, the weight is the exact mask * alpha / 65025
						// with no opaque shortcut; mask 255 and alpha 128 give 0.50196. With both
						// at 255 the weight is 1, so the source channels are copied anyway.
						srcWeight = (mask[maskOffset + index] * srcAlpha) / 255.0 / 255.0;
						if (destAlpha != 0xFF) {
							outAlpha = destAlpha / 255.0;
							outAlpha = outAlpha + srcWeight - outAlpha * srcWeight;
							destAlpha = (byte)(outAlpha * 255.0);
							srcWeight /= outAlpha;
						}
						destWeight = 1.0 - srcWeight;
						destThird = (byte)(destThird * destWeight + srcThird * srcWeight);
						destSecond = (byte)(destSecond * destWeight + srcSecond * srcWeight);
						destFirst = (byte)(destFirst * destWeight + srcFirst * srcWeight);
						destination[destinationOffset + 4 * index] = destFirst;
						destination[destinationOffset + 4 * index + 1] = destSecond;
						destination[destinationOffset + 4 * index + 2] = destThird;
						destination[destinationOffset + 4 * index + 3] = destAlpha;
					}
				}
			}
		}
		/// <summary>
		/// Bits 16-23, 8-15 and 0-7 of the colour go to the first, second and third bytes; its
		/// alpha in bits 24-31 is scaled per mask byte with the same integer rounding as the int
		/// overloads.
		/// </summary>
		internal override void OrderMemory(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset) {
			byte destAlpha;
			byte destFirst;
			byte destSecond;
			byte destThird;
			byte srcAlpha;
			byte colorFirst = (byte)((color >> 16) & 0xFF);
			byte colorSecond = (byte)((color >> 8) & 0xFF);
			byte colorThird = (byte)((color) & 0xFF);
			double srcWeight;
			double destWeight;
			double outAlpha;
			for (int index = 0; index < count; index++) {
				if (mask[maskOffset + index] != 0) {
					srcAlpha = (byte)((color >> 24) & 0xFF);
					if (srcAlpha != 0) {
						srcAlpha = (byte)((srcAlpha * mask[maskOffset + index] + 0xFF) >> 8);
						// Full coverage overwrites the pixel and sets its alpha byte to 255.
						if (srcAlpha == 0xFF) {
							destination[destinationOffset + 4 * index] = colorFirst;
							destination[destinationOffset + 4 * index + 1] = colorSecond;
							destination[destinationOffset + 4 * index + 2] = colorThird;
							destination[destinationOffset + 4 * index + 3] = srcAlpha;
						}
						else {
							destFirst = destination[destinationOffset + 4 * index];
							destSecond = destination[destinationOffset + 4 * index + 1];
							destThird = destination[destinationOffset + 4 * index + 2];
							destAlpha = destination[destinationOffset + 4 * index + 3];
							srcWeight = srcAlpha / 255.0;
							if (destAlpha != 0xFF) {
								outAlpha = destAlpha / 255.0;
								outAlpha = outAlpha + srcWeight - outAlpha * srcWeight;
								destAlpha = (byte)(outAlpha * 255.0);
								srcWeight /= outAlpha;
							}
							destWeight = 1.0 - srcWeight;
							destThird = (byte)(destThird * destWeight + colorThird * srcWeight);
							destSecond = (byte)(destSecond * destWeight + colorSecond * srcWeight);
							destFirst = (byte)(destFirst * destWeight + colorFirst * srcWeight);
							destination[destinationOffset + 4 * index] = destFirst;
							destination[destinationOffset + 4 * index + 1] = destSecond;
							destination[destinationOffset + 4 * index + 2] = destThird;
							destination[destinationOffset + 4 * index + 3] = destAlpha;
						}
					}
				}
			}
		}
		/// <summary>
		/// Two-byte gray-plus-alpha source onto one-byte gray destination with no alpha, so the
		/// source is indexed by 2 * index and the destination by index. It is a straight mix:
		/// destination 200, source 100, mask 255 and alpha 128 give 200 * 0.49804 + 100 * 0.50196 =
		/// 149.80, stored as 149.
		/// </summary>
		internal override void ViewDomain(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset) {
			byte destGray;
			byte srcAlpha;
			byte srcGray;
			double srcWeight;
			double destWeight;
			for (int index = 0; index < count; index++) {
				if (mask[maskOffset + index] != 0) {
					srcAlpha = source[sourceOffset + 2 * index + 1];
					if (srcAlpha != 0) {
						srcGray = source[sourceOffset + 2 * index];
						destGray = destination[destinationOffset + index];
						srcWeight = (mask[maskOffset + index] * srcAlpha) / 255.0 / 255.0;
						destWeight = 1.0 - srcWeight;
						destGray = (byte)(destGray * destWeight + srcGray * srcWeight);
						destination[destinationOffset + index] = (destGray);
					}
				}
			}
		}
		/// <summary>
		/// The colour packs alpha in bits 8-15 and gray in bits 0-7; a colour alpha of 0 leaves
		/// every pixel unchanged.
		/// </summary>
		internal override void ViewDomain(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset) {
			byte destGray;
			byte colorAlpha = (byte)((color >> 8) & 0xFF);
			byte colorGray = (byte)((color) & 0xFF);
			double srcWeight;
			double destWeight;
			for (int index = 0; index < count; index++) {
				if (mask[maskOffset + index] != 0 && colorAlpha != 0) {
					destGray = destination[destinationOffset + index];
					srcWeight = (mask[maskOffset + index] * colorAlpha) / 255.0 / 255.0;
					destWeight = 1.0 - srcWeight;
					destGray = (byte)(destGray * destWeight + colorGray * srcWeight);
					destination[destinationOffset + index] = (destGray);
				}
			}
		}
		/// <summary>
		/// Both spans hold gray-plus-alpha pairs, and the destination alpha accumulates as in the
		/// four-byte overloads. Destination alpha 128 with weight 0.50196 gives 0.75195, stored as
		/// 191, and the gray weight becomes 0.50196 / 0.75195 = 0.66755.
		/// </summary>
		internal override void SearchTextFile(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset) {
			byte destAlpha;
			byte destGray;
			byte srcAlpha;
			byte srcGray;
			double srcWeight;
			double destWeight;
			double outAlpha;
			for (int index = 0; index < count; index++) {
				if (mask[maskOffset + index] != 0) {
					srcAlpha = source[sourceOffset + 2 * index + 1];
					if (srcAlpha != 0) {
						srcGray = source[sourceOffset + 2 * index];
						destGray = destination[destinationOffset + 2 * index];
						destAlpha = destination[destinationOffset + 2 * index + 1];
						srcWeight = (mask[maskOffset + index] * srcAlpha) / 255.0 / 255.0;
						if (destAlpha != 0xFF) {
							outAlpha = destAlpha / 255.0;
							outAlpha = outAlpha + srcWeight - outAlpha * srcWeight;
							destAlpha = (byte)(outAlpha * 255.0);
							srcWeight /= outAlpha;
						}
						destWeight = 1.0 - srcWeight;
						destGray = (byte)(destGray * destWeight + srcGray * srcWeight);
						destination[destinationOffset + 2 * index] = destGray;
						destination[destinationOffset + 2 * index + 1] = destAlpha;
					}
				}
			}
		}
		/// <summary>
		/// Single-colour form of the gray-plus-alpha blend, taking alpha from bits 8-15 and gray
		/// from bits 0-7 of the colour.
		/// </summary>
		internal override void SearchTextFile(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset) {
			byte destAlpha;
			byte destGray;
			byte colorAlpha = (byte)((color >> 8) & 0xFF);
			byte colorGray = (byte)((color) & 0xFF);
			double srcWeight;
			double destWeight;
			double outAlpha;
			for (int index = 0; index < count; index++) {
				if (mask[maskOffset + index] != 0 && colorAlpha != 0) {
					destGray = destination[destinationOffset + 2 * index];
					destAlpha = destination[destinationOffset + 2 * index + 1];
					srcWeight = (mask[maskOffset + index] * colorAlpha) / 255.0 / 255.0;
					if (destAlpha != 0xFF) {
						outAlpha = destAlpha / 255.0;
						outAlpha = outAlpha + srcWeight - outAlpha * srcWeight;
						destAlpha = (byte)(outAlpha * 255.0);
						srcWeight /= outAlpha;
					}
					destWeight = 1.0 - srcWeight;
					destGray = (byte)(destGray * destWeight + colorGray * srcWeight);
					destination[destinationOffset + 2 * index] = destGray;
					destination[destinationOffset + 2 * index + 1] = destAlpha;
				}
			}
		}
		/// <summary>
		/// Four-byte source pixels with alpha last go onto three-byte destination pixels, indexed
		/// by 4 * index and 3 * index. With no destination alpha the mix is a plain weighted
		/// average, and the source alpha is only used as a weight.
		/// </summary>
		internal override void ExtractIcon(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset) {
			byte destFirst;
			byte destSecond;
			byte destThird;
			byte srcAlpha;
			byte srcFirst;
			byte srcSecond;
			byte srcThird;
			double srcWeight;
			double destWeight;
			for (int index = 0; index < count; index++) {
				if (mask[maskOffset + index] != 0) {
					srcAlpha = source[sourceOffset + 4 * index + 3];
					if (srcAlpha != 0) {
						srcFirst = source[sourceOffset + 4 * index];
						srcSecond = source[sourceOffset + 4 * index + 1];
						srcThird = source[sourceOffset + 4 * index + 2];
						destFirst = destination[destinationOffset + 3 * index];
						destSecond = destination[destinationOffset + 3 * index + 1];
						destThird = destination[destinationOffset + 3 * index + 2];
						srcWeight = (mask[maskOffset + index] * srcAlpha) / 255.0 / 255.0;
						destWeight = 1.0 - srcWeight;
						destThird = (byte)(destThird * destWeight + srcThird * srcWeight);
						destSecond = (byte)(destSecond * destWeight + srcSecond * srcWeight);
						destFirst = (byte)(destFirst * destWeight + srcFirst * srcWeight);
						destination[destinationOffset + 3 * index] = destFirst;
						destination[destinationOffset + 3 * index + 1] = destSecond;
						destination[destinationOffset + 3 * index + 2] = destThird;
					}
				}
			}
		}
		/// <summary>
		/// Bits 24-31 of the colour are the alpha scaled by the mask, and bits 16-23, 8-15 and 0-7
		/// go to the first, second and third bytes.
		/// </summary>
		internal override void ExtractIcon(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset) {
			byte destFirst;
			byte destSecond;
			byte destThird;
			byte colorAlpha = (byte)((color >> 24) & 0xFF);
			byte colorFirst = (byte)((color >> 16) & 0xFF);
			byte colorSecond = (byte)((color >> 8) & 0xFF);
			byte colorThird = (byte)((color) & 0xFF);
			double srcWeight;
			double destWeight;
			for (int index = 0; index < count; index++) {
				if (mask[maskOffset + index] != 0 && colorAlpha != 0) {
					destFirst = destination[destinationOffset + 3 * index];
					destSecond = destination[destinationOffset + 3 * index + 1];
					destThird = destination[destinationOffset + 3 * index + 2];
					srcWeight = (mask[maskOffset + index] * colorAlpha) / 255.0 / 255.0;
					destWeight = 1.0 - srcWeight;
					destThird = (byte)(destThird * destWeight + colorThird * srcWeight);
					destSecond = (byte)(destSecond * destWeight + colorSecond * srcWeight);
					destFirst = (byte)(destFirst * destWeight + colorFirst * srcWeight);
					destination[destinationOffset + 3 * index] = destFirst;
					destination[destinationOffset + 3 * index + 1] = destSecond;
					destination[destinationOffset + 3 * index + 2] = destThird;
				}
			}
		}
	}
}
