/*
 * Blends spans of count pixels into a destination buffer under a per-pixel coverage mask, with one
 * overload pair per pixel layout: packed ARGB ints, 4-byte R,G,B,A, 1-byte gray, 2-byte gray plus
 * alpha, and 3-byte R,G,B. In each pair, one overload reads a source span and the other a single
 * packed color. Offsets into byte buffers count bytes and the pixel index is scaled by the
 * layout's width, while the mask is read one byte per pixel. Every overload skips pixels of zero
 * weight and mixes each channel as dest·(1−w)+src·w, truncating to a byte.
 */
namespace MivaFen.Render.Mono {
	using System;
	
	internal class MemoryStack : VectorInvoker {
		public MemoryStack() {
		}
		
		/// <summary>
		/// Source and destination are packed ints with alpha in bits 24 to 31, then red, green and
		/// blue. Coverage is (alpha·mask+255)&gt;&gt;8, which maps full coverage exactly to 255
		/// (255·255+255 = 65280, &gt;&gt;8 = 255); mask 128 with alpha 255 gives 32895&gt;&gt;8 =
		/// 128. Full coverage copies the source pixel whole, and zero leaves the destination as it
		/// is.
		/// </summary>
		internal override void CloseDevice(Int32[] destination, Int32 destinationOffset, Int32 count, Int32[] source, Int32 sourceOffset, Byte[] mask, Int32 maskOffset) {
			{
			Byte destAlpha;
Byte destRed;
Byte destGreen;
Byte destBlue;
Byte srcAlpha;
Byte srcRed;
Byte srcGreen;
Byte srcBlue;
double srcWeight;
double destWeight;
double combinedAlpha;
			for(
			int index = 0;
			index < count;
			index++
			) {
				srcAlpha = (Byte)((((Byte)((source[sourceOffset + index] >> 24) & 255)) * mask[maskOffset + index] + 255) >> 8);
				if (srcAlpha == 0) {
					continue;
				}
				if (srcAlpha == 255) {
					destination[destinationOffset + index] = source[sourceOffset + index];
					continue;
				}
				srcRed = (Byte)((source[sourceOffset + index] >> 16) & 255);
				srcGreen = (Byte)((source[sourceOffset + index] >> 8) & 255);
				srcBlue = (Byte)(source[sourceOffset + index] & 255);
				destAlpha = (Byte)((destination[destinationOffset + index] >> 24) & 255);
				destRed = (Byte)((destination[destinationOffset + index] >> 16) & 255);
				destGreen = (Byte)((destination[destinationOffset + index] >> 8) & 255);
				destBlue = (Byte)(destination[destinationOffset + index] & 255);
				srcWeight = srcAlpha / 255.0;
				// A translucent destination gets the alpha a_d + a_s − a_d·a_s, and the source
				// weight is rescaled by that sum. Example: a_d = a_s = 128/255 ≈ 0.502 gives
				// 0.752, stored as (Byte)191.75 = 191, and the weight becomes 0.502/0.752 ≈ 0.668.
				// A fully transparent destination gives weight 1, so the source color replaces it;
				// an opaque one keeps alpha 255 and the plain weight.
				if (destAlpha != 255) {
					combinedAlpha = destAlpha / 255.0;
					combinedAlpha = combinedAlpha + srcWeight - combinedAlpha * srcWeight;
					destAlpha = (Byte)(combinedAlpha * 255);
					srcWeight /= combinedAlpha;
				}
				destWeight = 1.0 - srcWeight;
				destBlue = (Byte)(destBlue * destWeight + srcBlue * srcWeight);
				destGreen = (Byte)(destGreen * destWeight + srcGreen * srcWeight);
				destRed = (Byte)(destRed * destWeight + srcRed * srcWeight);
				// The channels are put back into one int by shifting and adding; each is a byte,
				// so their bit fields don't overlap.
				destination[destinationOffset + index] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
			}}
		}
		
		/// <summary>
		/// Same blend for one packed ARGB color across the span: the channels are split once before
		/// the loop and only the coverage varies per pixel, so full coverage writes the color
		/// itself.
		/// </summary>
		internal override void CloseDevice(Int32[] destination, Int32 destinationOffset, Int32 count, Int32 color, Byte[] mask, Int32 maskOffset) {
			Byte destAlpha;
Byte destRed;
Byte destGreen;
Byte destBlue;
Byte colorAlpha = (Byte)((color >> 24) & 255);
Byte alpha;
Byte colorRed = (Byte)((color >> 16) & 255);
Byte colorGreen = (Byte)((color >> 8) & 255);
Byte colorBlue = (Byte)(color & 255);
			{
double srcWeight;
double destWeight;
double combinedAlpha;
			for(
			int index = 0;
			index < count;
			index++
			) {
				alpha = (Byte)((colorAlpha * mask[maskOffset + index] + 255) >> 8);
				if (alpha == 0) {
					continue;
				}
				if (alpha == 255) {
					destination[destinationOffset + index] = color;
					continue;
				}
				destAlpha = (Byte)((destination[destinationOffset + index] >> 24) & 255);
				destRed = (Byte)((destination[destinationOffset + index] >> 16) & 255);
				destGreen = (Byte)((destination[destinationOffset + index] >> 8) & 255);
				destBlue = (Byte)(destination[destinationOffset + index] & 255);
				srcWeight = alpha / 255.0;
				if (destAlpha != 255) {
					combinedAlpha = destAlpha / 255.0;
					combinedAlpha = combinedAlpha + srcWeight - combinedAlpha * srcWeight;
					destAlpha = (Byte)(combinedAlpha * 255);
					srcWeight /= combinedAlpha;
				}
				destWeight = 1.0 - srcWeight;
				destBlue = (Byte)(destBlue * destWeight + colorBlue * srcWeight);
				destGreen = (Byte)(destGreen * destWeight + colorGreen * srcWeight);
				destRed = (Byte)(destRed * destWeight + colorRed * srcWeight);
				destination[destinationOffset + index] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
			}}
		}
		
		/// <summary>
		/// Byte buffers with four bytes per pixel in R, G, B, A order. Here the weight is
		/// mask·alpha/255/255 in doubles rather than the shifted integer, so mask 255 with alpha
		/// 255 gives 1.0 and mask 128 with alpha 255 about 0.502. There is no full-coverage
		/// shortcut; every covered pixel goes through the blend.
		/// </summary>
		internal override void CloseDevice(Byte[] destination, Int32 destinationOffset, Int32 count, Byte[] source, Int32 sourceOffset, Byte[] mask, Int32 maskOffset) {
			{
			Byte destAlpha;
Byte destRed;
Byte destGreen;
Byte destBlue;
Byte srcAlpha;
Byte srcRed;
Byte srcGreen;
Byte srcBlue;
Double srcWeight;
Double destWeight;
Double combinedAlpha;
			for(
			Int32 index = 0;
			index < count;
			index++
			) {
				if (mask[maskOffset + index] == 0) {
					continue;
				}
				srcAlpha = source[sourceOffset + (4 * index) + 3];
				if (srcAlpha == 0) {
					continue;
				}
				srcRed = source[sourceOffset + (4 * index)];
				srcGreen = source[sourceOffset + (4 * index) + 1];
				srcBlue = source[sourceOffset + (4 * index) + 2];
				destRed = destination[destinationOffset + (4 * index)];
				destGreen = destination[destinationOffset + (4 * index) + 1];
				destBlue = destination[destinationOffset + (4 * index) + 2];
				destAlpha = destination[destinationOffset + (4 * index) + 3];
				srcWeight = mask[maskOffset + index] * srcAlpha / 255.0 / 255.0;
				if (destAlpha != 255) {
					combinedAlpha = destAlpha / 255.0;
					combinedAlpha = combinedAlpha + srcWeight - combinedAlpha * srcWeight;
					destAlpha = (Byte)(combinedAlpha * 255);
					srcWeight /= combinedAlpha;
				}
				destWeight = 1 - srcWeight;
				destBlue = (Byte)(destBlue * destWeight + srcBlue * srcWeight);
				destGreen = (Byte)(destGreen * destWeight + srcGreen * srcWeight);
				destRed = (Byte)(destRed * destWeight + srcRed * srcWeight);
				destination[destinationOffset + (4 * index)] = destRed;
				destination[destinationOffset + (4 * index) + 1] = destGreen;
				destination[destinationOffset + (4 * index) + 2] = destBlue;
				destination[destinationOffset + (4 * index) + 3] = destAlpha;
			}}
		}
		
		/// <summary>
		/// Single color into R, G, B, A bytes. The color's alpha, from bits 24 to 31, is scaled by
		/// coverage with the same rounding shift as the int overloads. Full coverage writes the
		/// color bytes with alpha 255, anything less blends, and a color alpha of zero leaves the
		/// span untouched.
		/// </summary>
		internal override void CloseDevice(Byte[] destination, Int32 destinationOffset, Int32 count, Int32 color, Byte[] mask, Int32 maskOffset) {
			Byte destAlpha;
Byte destRed;
Byte destGreen;
Byte destBlue;
Byte alpha;
Byte colorRed = (Byte)((color >> 16) & 255);
Byte colorGreen = (Byte)((color >> 8) & 255);
Byte colorBlue = (Byte)(color & 255);
			{
double srcWeight;
double destWeight;
double combinedAlpha;
			for(
			int index = 0;
			index < count;
			index++
			) {
				if (mask[maskOffset + index] == 0) {
					continue;
				}
				alpha = (Byte)((color >> 24) & 255);
				if (alpha != 0) {
					alpha = (Byte)((alpha * mask[maskOffset + index] + 255) >> 8);
					if (alpha == 255) {
						destination[destinationOffset + 4 * index] = colorRed;
						destination[destinationOffset + 4 * index + 1] = colorGreen;
						destination[destinationOffset + 4 * index + 2] = colorBlue;
						destination[destinationOffset + 4 * index + 3] = alpha;
					} else {
						destRed = destination[destinationOffset + (4 * index)];
						destGreen = destination[destinationOffset + (4 * index) + 1];
						destBlue = destination[destinationOffset + (4 * index) + 2];
						destAlpha = destination[destinationOffset + (4 * index) + 3];
						srcWeight = alpha / 255.0;
						if (destAlpha != 255) {
							combinedAlpha = destAlpha / 255.0;
							combinedAlpha = combinedAlpha + srcWeight - combinedAlpha * srcWeight;
							destAlpha = (Byte)(combinedAlpha * 255);
							srcWeight /= combinedAlpha;
						}
						destWeight = 1 - srcWeight;
						destBlue = (Byte)(destBlue * destWeight + colorBlue * srcWeight);
						destGreen = (Byte)(destGreen * destWeight + colorGreen * srcWeight);
						destRed = (Byte)(destRed * destWeight + colorRed * srcWeight);
						destination[destinationOffset + (4 * index)] = destRed;
						destination[destinationOffset + (4 * index) + 1] = destGreen;
						destination[destinationOffset + (4 * index) + 2] = destBlue;
						destination[destinationOffset + (4 * index) + 3] = destAlpha;
					}
				}
			}}
		}
		
		/// <summary>
		/// Gray destination of one byte per pixel with no alpha, from a source of two bytes per
		/// pixel, gray then alpha. With no destination alpha there is no alpha union: gray mixes
		/// directly by mask·alpha/255/255, so destination 200 and source 100 at weight 0.2 give
		/// about 180 before truncation.
		/// </summary>
		internal override void OrderToolbar(Byte[] destination, Int32 destinationOffset, Int32 count, Byte[] source, Int32 sourceOffset, Byte[] mask, Int32 maskOffset) {
			{
			Byte destGray;
Byte srcAlpha;
Byte srcGray;
Double srcWeight;
Double destWeight;
			for(
			Int32 index = 0;
			index < count;
			index++
			) {
				if (mask[maskOffset + index] == 0) {
					continue;
				}
				srcAlpha = source[sourceOffset + (2 * index) + 1];
				if (srcAlpha == 0) {
					continue;
				}
				srcGray = source[sourceOffset + (2 * index)];
				destGray = destination[destinationOffset + index];
				srcWeight = mask[maskOffset + index] * srcAlpha / 255.0 / 255.0;
				destWeight = 1 - srcWeight;
				destGray = (Byte)(destGray * destWeight + srcGray * srcWeight);
				destination[destinationOffset + index] = destGray;
			}}
		}
		
		/// <summary>
		/// Single gray color packed with alpha in bits 8 to 15 and gray in bits 0 to 7; a color
		/// alpha of zero skips every pixel.
		/// </summary>
		internal override void OrderToolbar(Byte[] destination, Int32 destinationOffset, Int32 count, Int32 color, Byte[] mask, Int32 maskOffset) {
			Byte destGray;
Byte colorAlpha = (Byte)((color >> 8) & 255);
Byte colorGray = (Byte)(color & 255);
			{
double srcWeight;
double destWeight;
			for(
			int index = 0;
			index < count;
			index++
			) {
				if (mask[maskOffset + index] == 0 || colorAlpha == 0) {
					continue;
				}
				destGray = destination[destinationOffset + index];
				srcWeight = mask[maskOffset + index] * colorAlpha / 255.0 / 255.0;
				destWeight = 1.0 - srcWeight;
				destGray = (Byte)(destGray * destWeight + colorGray * srcWeight);
				destination[destinationOffset + index] = destGray;
			}}
		}
		
		/// <summary>
		/// Gray-plus-alpha destination and source, two bytes per pixel with gray first. The weight
		/// is mask·alpha/255/255, and a translucent destination gets the same alpha union and
		/// weight rescaling as the ARGB overloads before the gray is mixed.
		/// </summary>
		internal override void BatchBuildTemplate(Byte[] destination, Int32 destinationOffset, Int32 count, Byte[] source, Int32 sourceOffset, Byte[] mask, Int32 maskOffset) {
			{
			Byte destAlpha;
Byte destGray;
Byte srcAlpha;
Byte srcGray;
double srcWeight;
double destWeight;
double combinedAlpha;
			for(
			Int32 index = 0;
			index < count;
			index++
			) {
				if (mask[maskOffset + index] == 0) {
					continue;
				}
				srcAlpha = source[sourceOffset + (2 * index) + 1];
				if (srcAlpha == 0) {
					continue;
				}
				srcGray = source[sourceOffset + (2 * index)];
				destGray = destination[destinationOffset + (2 * index)];
				destAlpha = destination[destinationOffset + (2 * index) + 1];
				srcWeight = mask[maskOffset + index] * srcAlpha / 255.0 / 255.0;
				if (destAlpha != 255) {
					combinedAlpha = destAlpha / 255.0;
					combinedAlpha = combinedAlpha + srcWeight - combinedAlpha * srcWeight;
					destAlpha = (Byte)(combinedAlpha * 255);
					srcWeight /= combinedAlpha;
				}
				destWeight = 1 - srcWeight;
				destGray = (Byte)(destGray * destWeight + srcGray * srcWeight);
				destination[destinationOffset + (2 * index)] = destGray;
				destination[destinationOffset + (2 * index) + 1] = destAlpha;
			}}
		}
		
		/// <summary>
		/// Same as above for one gray color packed as alpha in bits 8 to 15 and gray below; with no
		/// full-coverage shortcut, every covered pixel is blended.
		/// </summary>
		internal override void BatchBuildTemplate(Byte[] destination, Int32 destinationOffset, Int32 count, Int32 color, Byte[] mask, Int32 maskOffset) {
			Byte destAlpha;
Byte destGray;
Byte colorAlpha = (Byte)((color >> 8) & 255);
Byte colorGray = (Byte)(color & 255);
			{
Double srcWeight;
Double destWeight;
Double combinedAlpha;
			for(
			Int32 index = 0;
			index < count;
			index++
			) {
				if (mask[maskOffset + index] == 0 || colorAlpha == 0) {
					continue;
				}
				destGray = destination[destinationOffset + (2 * index)];
				destAlpha = destination[destinationOffset + (2 * index) + 1];
				srcWeight = mask[maskOffset + index] * colorAlpha / 255.0 / 255.0;
				if (destAlpha != 255) {
					combinedAlpha = destAlpha / 255.0;
					combinedAlpha = combinedAlpha + srcWeight - combinedAlpha * srcWeight;
					destAlpha = (Byte)(combinedAlpha * 255);
					srcWeight /= combinedAlpha;
				}
				destWeight = 1 - srcWeight;
				destGray = (Byte)(destGray * destWeight + colorGray * srcWeight);
				destination[destinationOffset + (2 * index)] = destGray;
				destination[destinationOffset + (2 * index) + 1] = destAlpha;
			}}
		}
		
		/// <summary>
		/// RGB destination of three bytes per pixel with no alpha, from an R, G, B, A source. As
		/// with gray, the colors mix directly by mask·alpha/255/255, and the source alpha is never
		/// written.
		/// </summary>
		internal override void OpenToolbar(Byte[] destination, Int32 destinationOffset, Int32 count, Byte[] source, Int32 sourceOffset, Byte[] mask, Int32 maskOffset) {
			{
Byte destRed;
Byte destGreen;
Byte destBlue;
Byte srcAlpha;
Byte srcRed;
Byte srcGreen;
Byte srcBlue;
double srcWeight;
double destWeight;
			for(
			int index = 0;
			index < count;
			index++
			) {
				if (mask[maskOffset + index] == 0) {
					continue;
				}
				srcAlpha = source[sourceOffset + (4 * index) + 3];
				if (srcAlpha == 0) {
					continue;
				}
				srcRed = source[sourceOffset + (4 * index)];
				srcGreen = source[sourceOffset + (4 * index) + 1];
				srcBlue = source[sourceOffset + (4 * index) + 2];
				destRed = destination[destinationOffset + (3 * index)];
				destGreen = destination[destinationOffset + (3 * index) + 1];
				destBlue = destination[destinationOffset + (3 * index) + 2];
				srcWeight = mask[maskOffset + index] * srcAlpha / 255.0 / 255.0;
				destWeight = 1.0 - srcWeight;
				destBlue = (Byte)(destBlue * destWeight + srcBlue * srcWeight);
				destGreen = (Byte)(destGreen * destWeight + srcGreen * srcWeight);
				destRed = (Byte)(destRed * destWeight + srcRed * srcWeight);
				destination[destinationOffset + (3 * index)] = destRed;
				destination[destinationOffset + (3 * index) + 1] = destGreen;
				destination[destinationOffset + (3 * index) + 2] = destBlue;
			}}
		}
		
		/// <summary>
		/// Single packed ARGB color into three-byte RGB pixels; the color's alpha gates the whole
		/// span, and each covered pixel mixes by mask·alpha/255/255.
		/// </summary>
		internal override void OpenToolbar(Byte[] destination, Int32 destinationOffset, Int32 count, Int32 color, Byte[] mask, Int32 maskOffset) {
			Byte destRed;
Byte destGreen;
Byte destBlue;
Byte colorAlpha = (Byte)((color >> 24) & 255);
Byte colorRed = (Byte)((color >> 16) & 255);
Byte colorGreen = (Byte)((color >> 8) & 255);
Byte colorBlue = (Byte)(color & 255);
			{
double srcWeight;
double destWeight;
			for(
			int index = 0;
			index < count;
			index++
			) {
				if (mask[maskOffset + index] == 0 || colorAlpha == 0) {
					continue;
				}
				destRed = destination[destinationOffset + (3 * index)];
				destGreen = destination[destinationOffset + (3 * index) + 1];
				destBlue = destination[destinationOffset + (3 * index) + 2];
				srcWeight = mask[maskOffset + index] * colorAlpha / 255.0 / 255.0;
				destWeight = 1.0 - srcWeight;
				destBlue = (Byte)(destBlue * destWeight + colorBlue * srcWeight);
				destGreen = (Byte)(destGreen * destWeight + colorGreen * srcWeight);
				destRed = (Byte)(destRed * destWeight + colorRed * srcWeight);
				destination[destinationOffset + (3 * index)] = destRed;
				destination[destinationOffset + (3 * index) + 1] = destGreen;
				destination[destinationOffset + (3 * index) + 2] = destBlue;
			}}
		}
	}
}
