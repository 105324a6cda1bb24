/*
 * Stores a one-bit-per-pixel mask as row-major bytes, with the leftmost pixel of each byte in its
 * high bit, and combines such masks. ReduceActivity creates a zeroed mask and SelectDevice resizes
 * one in place, and both derive the byte stride from the width. SortDevice and LoadToolbox read
 * and write single bits and do nothing outside the bounds. ReduceDeployment composites a source
 * onto a destination pixel by pixel with one of five TemplateEditor operators, and FormatSolution
 * ORs whole bytes for a non-negative offset, passing every other case to ReduceDeployment.
 */
using System;

namespace MivaFen.Xamarin.iOS {
	class DeploymentStream {
		internal int managerCache;

		internal int uriCache;

		/// <summary>
		/// Bytes per row, equal to width / 8 rounded up; row y starts at y times this.
		/// </summary>
		internal int handlerInitialized;

		internal byte[] cancelPosition;

		internal static DeploymentStream ReduceActivity (DomainAttribute context, int width, int height) {
			DeploymentStream mask = new DeploymentStream ();

			// Ceiling of width / 8 without a division: width 10 gives (9 >> 3) + 1 = 2 bytes, and
			// width 0 gives -1 + 1 = 0.
			int stride = ((width - 1) >> 3) + 1;
			mask.cancelPosition = new byte[stride * height];
			mask.managerCache = width;
			mask.uriCache = height;
			mask.handlerInitialized = stride;

			return mask;
		}

		internal static DeploymentStream SelectDevice (DomainAttribute context, DeploymentStream mask, int width, int height) {
			int newStride = ((width - 1) >> 3) + 1;
			byte[] newMask = new byte[newStride * height];
			// Copies each kept row; bytes past the old row or old height stay zero.
			for (int row = 0; row < Math.Min (mask.uriCache, height); row++)
				Buffer.BlockCopy (mask.cancelPosition, row * mask.handlerInitialized, newMask, row * newStride, Math.Min (mask.handlerInitialized, newStride));
			// The fields change only after the copy, because the loop still reads the old stride
			// and height.
			mask.cancelPosition = newMask;
			mask.managerCache = width;
			mask.uriCache = height;
			mask.handlerInitialized = newStride;

			return mask;
		}

		internal static int ReduceDeployment (DomainAttribute context, DeploymentStream dest, DeploymentStream src, int x, int y, TemplateEditor op) {
			int width = src.managerCache;
			int height = src.uriCache;

			int srcX = 0;
			int srcY = 0;

			// A negative offset skips source columns: x = -3 on a 10-wide source gives srcX 3,
			// width 7 and x 0.
			if (x < 0) {
				srcX = -x;

				width -= -x;

				x = 0;
			}

			if (y < 0) {
				srcY = -y;
				height -= -y;
				y = 0;
			}

			// Clips to the destination: with destination width 20, x 15 and width 10, width
			// becomes 5; a width of zero or less runs no loop.
			if ((x + width) >= dest.managerCache) {
				width = dest.managerCache - x;
			}

			if ((y + height) >= dest.uriCache) {
				height = dest.uriCache - y;
			}

			// managerCache is OR, uriCache AND, handlerInitialized XOR, cancelPosition XNOR and
			// idCache a plain copy; any other value leaves dest unchanged.
			switch (op) {
			case (TemplateEditor.managerCache):
				for (int j = 0; j < height; j++) {
					for (int i = 0; i < width; i++) {
						int q = LoadToolbox (dest, i + x, j + y, SortDevice (src, i + srcX, j + srcY) | SortDevice (dest, i + x, j + y));
					}
				}
				break;
			case (TemplateEditor.uriCache):
				for (int j = 0; j < height; j++) {
					for (int i = 0; i < width; i++) {
						int q = LoadToolbox (dest, i + x, j + y, SortDevice (src, i + srcX, j + srcY) & SortDevice (dest, i + x, j + y));
					}
				}
				break;
			case (TemplateEditor.handlerInitialized):
				for (int j = 0; j < height; j++) {
					for (int i = 0; i < width; i++) {
						int q = LoadToolbox (dest, i + x, j + y, SortDevice (src, i + srcX, j + srcY) ^ SortDevice (dest, i + x, j + y));
					}
				}
				break;
			case (TemplateEditor.cancelPosition):
				for (int j = 0; j < height; j++) {
					for (int i = 0; i < width; i++) {
						// ~ flips every bit of the int, so & 1 keeps only the pixel bit and
						// LoadToolbox gets 0 or 1.
						int r = LoadToolbox (dest, i + x, j + y, ~(SortDevice (src, i + srcX, j + srcY) ^ SortDevice (dest, i + x, j + y)) & 1);
					}
				}
				break;
			case (TemplateEditor.idCache):
				for (int j = 0; j < height; j++) {
					for (int i = 0; i < width; i++) {
						int s = LoadToolbox (dest, i + x, j + y, SortDevice (src, i + srcX, j + srcY));
					}
				}
				break;
			}
			return 0;
		}

		internal static int FormatSolution (DomainAttribute context, DeploymentStream dest, DeploymentStream src, int x, int y, TemplateEditor op) {
			// Only OR at non-negative x and y has a byte-wise path; the rest go per pixel.
			if (op != TemplateEditor.managerCache || x < 0 || y < 0) {
				return ReduceDeployment (context, dest, src, x, y, op);
			}
			// Width in bits
			int width = src.managerCache;
			// How many rows
			int height = src.uriCache;
			
			byte[] srcData = src.cancelPosition;
			
			// Correcting offset, if the X or Y Position is negative
			if (x < 0) {
				width += x;
				x = 0;
			}
			if (y < 0) {
				height += y;
				y = 0;
			}
			
			// If bits would run outside the right of the dest image, cap it off 
			width = (x + width) < dest.managerCache ? width : dest.managerCache - x;
			// If bits would run outside the bottom of the dest image, cap it off 
			height = (y + height) < dest.uriCache ? height : dest.uriCache - y;
			
			// Example x 13, width 6: firstByte 1, lastByte 18 >> 3 = 2, shift 5.
			int firstByte = x >> 3;
			// Last destination byte touched on each row
			int lastByte = ((x + width - 1) >> 3);
			int shift = x & 7;
			
			// Where the start pointer for the bit mask is
			byte[] srcBytes = srcData;
				
			// The source starts at pixel (0, 0) because x and y are non-negative here.
			int srcIndex = 0;
			int srcLineStart = 0;
			
			byte[] destData = dest.cancelPosition;
			int destLineStart = y * dest.handlerInitialized + firstByte;
			int destIndex = y * dest.handlerInitialized + firstByte;
			// for each line that we have to process
			if (firstByte == lastByte) {
				// leftMask keeps the top width bits of the source byte: width 3 gives 256 - 32 =
				// 224, and width 8 gives 255.
				byte leftMask = (byte) (256 - (256 >> width));
				for (int row = 0; row < height; row++) {
					destData[destIndex] = (byte) (destData[destIndex] | ((srcBytes[srcIndex] & leftMask) >> shift));
					destIndex += dest.handlerInitialized;
					srcIndex += src.handlerInitialized;
				}
			} else {
				if (shift == 0) {
					// start at byte boundary
					byte rightMask = (byte) (((width & 7) != 0) ? 256 - (1 << 8 - (width & 7)) : 255);
					for (int row = 0; row < height; row++) {
						for (int col = firstByte; col < lastByte; col++) {
							destData[destIndex] = (byte) (destData[destIndex] | srcBytes[srcIndex]);
							destIndex++;
							srcIndex++;
						}
						// & binds tighter than |, so only the masked source bits are ORed in.
						destData[destIndex] = (byte) (destData[destIndex] | srcBytes[srcIndex] & rightMask);
						// Both indices restart from the row-start counters, so the column stepping
						// never carries over into the next row.
						destIndex = destLineStart += dest.handlerInitialized;
						srcIndex = srcLineStart += src.handlerInitialized;
					}
				} else {
					// True when the destination run covers one more byte than the source: x 5,
					// width 6 gives 1 source byte but (18 >> 3) - 0 = 2 destination bytes.
					bool spansExtraByte = ((width + 7) >> 3) < (((x + width + 7) >> 3) - (x >> 3));
					// Keeps the top 8 - shift source bits, which land in the low bits of the first
					// destination byte: shift 5 gives 224, which is three bits.
					byte leftMask = (byte) (256 - (1 << shift));
					
					byte rightMask;
					if (spansExtraByte) {
						rightMask = (byte) ((256 - (256 >> ((x + width) & 7))) >> 8 - shift);
					} else {
						rightMask = (byte) (256 - (256 >> (width & 7)));
					}
					
					for (int row = 0; row < height; row++) {
						destData[destIndex] = (byte) (destData[destIndex] | ((srcBytes[srcIndex] & leftMask) >> shift));
						destIndex++;
						for (int col = firstByte; col < lastByte - 1; col++) {
							// Each middle byte takes the low shift bits of one source byte moved
							// up and the top bits of the next moved down; the byte cast drops
							// anything pushed past bit 7.
							destData[destIndex] = (byte) (destData[destIndex] | ((srcBytes[srcIndex++] & ~leftMask) << 8 - shift));
							destData[destIndex] = (byte) (destData[destIndex] | ((srcBytes[srcIndex] & leftMask) >> shift));
							destIndex++;
						}
						
						if (spansExtraByte) {
							destData[destIndex] = (byte) (destData[destIndex] | ((srcBytes[srcIndex] & rightMask) << 8 - shift));
						} else {
							destData[destIndex] = (byte) (destData[destIndex] | (((srcBytes[srcIndex] & ~leftMask) << 8 - shift) | ((srcBytes[srcIndex + 1] & rightMask) >> shift)));
						}
						destIndex = destLineStart += dest.handlerInitialized;
						srcIndex = srcLineStart += src.handlerInitialized;
					}
				}
			}
			return 0;
		}

		/// <summary>
		/// Any non-zero value sets every byte to 255, including the padding bits past the width in
		/// the last byte of each row.
		/// </summary>
		internal static void ListNetwork (DeploymentStream mask, int value) {
			if (value == 0) {
				Array.Clear (mask.cancelPosition, 0, mask.cancelPosition.Length);
			} else {
				for (int i = 0; i < mask.cancelPosition.Length; i++)
					mask.cancelPosition[i] = 255;
			}
		}
		
		/// <summary>
		/// Pixels out of range read as 0, so compositing near the edges treats them as clear.
		/// Example x 10: byte 1, bitShift 5.
		/// </summary>
		internal static int SortDevice (DeploymentStream mask, int x, int y) {
			int width = mask.managerCache;
			int height = mask.uriCache;

			int index =	(x >> 3) + y * mask.handlerInitialized;
			int bitShift = 7 - (x & 7);

			if ((x < 0) || (x >= width))
				return 0;
			if ((y < 0) || (y >= height))
				return 0;

			return (int) ((mask.cancelPosition[index] >> bitShift) & 1);
		}

		/// <summary>
		/// Returns 1 after a write and 0 for an out-of-range coordinate, which leaves the buffer
		/// untouched. value is shifted unmasked, so it must be 0 or 1.
		/// </summary>
		internal static int LoadToolbox (DeploymentStream mask, int x, int y, int value) {
			int width = mask.managerCache;
			int height = mask.uriCache;

			if ((x < 0) || (x >= width))
				return 0;

			if ((y < 0) || (y >= height))
				return 0;

			int kept, clearMask, bitShift;

			int index =	(x >> 3) + y * mask.handlerInitialized;
			bitShift = 7 - (x & 7);
			// Example x 10: bitShift 5 and clearMask 32 ^ 255 = 223, which clears only that pixel
			// before the OR.
			clearMask = (1 << bitShift) ^ 255;
			kept = mask.cancelPosition[index] & clearMask;
			mask.cancelPosition[index] = (byte) (kept | (value << bitShift));

			return 1;
		}
	}
}
