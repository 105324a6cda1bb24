/*
 * Blends a run of pixels from a source into a destination buffer in place, weighting each pixel by
 * one coverage byte. The source is either a per-pixel buffer or a single packed color. Each
 * overload walks the run index by index. A zero coverage skips the pixel, a coverage below 255
 * scales the source alpha, and a source alpha of zero leaves the destination untouched. Surviving
 * pixels are combined channel by channel through one dodge-style formula that picks one of two
 * branches per channel; the overloads differ in pixel layout and in where the source comes from.
 */
namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Overrides the SelectionFactory blend hooks with no fields of its own, so every method works
	/// only on the arrays and offsets passed to it.
	/// </summary>
	internal class TextFileOptions : SelectionFactory
	{
		public TextFileOptions()
		{
		}

		/// <summary>
		/// Per-pixel source over a packed-int destination. For each index, the pixel of lineSet is
		/// at colorInitialized+index, the pixel of generatorAvailable at firstNames+index, and its
		/// coverage in categoryID at colorHandle+index. Both int buffers hold alpha in bits 24-31,
		/// then red, green and blue.
		/// </summary>
		internal override void SplitBuilder(int[] lineSet, int colorInitialized, int cancelInitialized, int[] generatorAvailable, int firstNames, byte[] categoryID, int colorHandle)
		{
			int index = 0;
			// The loop runs cancelInitialized times, so a count of zero or less changes nothing.
			// No lengths are checked, so each offset plus the count must fit its array, or
			// indexing throws.
			while (index < cancelInitialized)
			{
				// Coverage 0 means the pixel gets nothing, so neither buffer is read for it.
				if (categoryID[colorHandle + index] != 0)
				{
					// Only alpha is later scaled by coverage; the color channels are used exactly
					// as stored.
					byte srcAlpha = (byte)(generatorAvailable[firstNames + index] >> 24 & 255);
					byte srcRed = (byte)(generatorAvailable[firstNames + index] >> 16 & 255);
					byte srcGreen = (byte)(generatorAvailable[firstNames + index] >> 8 & 255);
					byte srcBlue = (byte)(generatorAvailable[firstNames + index] & 255);
					// Full coverage 255 keeps the source alpha unchanged. Otherwise (a*c+255)>>8
					// approximates a*c/255; e.g. alpha 200 at coverage 128 gives (25600+255)>>8 =
					// 100.
					if (categoryID[colorHandle + index] < 255)
					{
						srcAlpha = (byte)(srcAlpha * categoryID[colorHandle + index] + 255 >> 8);
					}
					// Because (a*c+255)>>8 is at least 1 whenever a and c are both nonzero, only a
					// source alpha that was already 0 is skipped here. The skip also keeps the
					// divisions by srcAlpha below from dividing by zero.
					if (srcAlpha != 0)
					{
						byte dstAlpha = (byte)(lineSet[colorInitialized + index] >> 24 & 255);
						byte dstRed = (byte)(lineSet[colorInitialized + index] >> 16 & 255);
						byte dstGreen = (byte)(lineSet[colorInitialized + index] >> 8 & 255);
						byte dstBlue = (byte)(lineSet[colorInitialized + index] & 255);
						// The inverse alphas weight the part of each color that the other layer
						// leaves uncovered.
						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						// Each channel tests src*da + dst*sa against sa*da; all three values are
						// in units of 255*255, so the range is 0 to 65025.
						int dstRedScaled = dstRed * srcAlpha;
						int dstGreenScaled = dstGreen * srcAlpha;
						int dstBlueScaled = dstBlue * srcAlpha;
						int srcRedScaled = srcRed * dstAlpha;
						int srcGreenScaled = srcGreen * dstAlpha;
						int srcBlueScaled = srcBlue * dstAlpha;
						int alphaProduct = srcAlpha * dstAlpha;
						// If the sum reaches sa*da, the channel saturates to sa*da plus the
						// uncovered terms. Otherwise dst*sa is divided by 255 minus src*256/sa, a
						// divisor that shrinks as the source channel nears its alpha. Example with
						// both alphas 255, src 64, dst 100: 16320+25500 = 41820 < 65025, so
						// 25500/(255-16384/255) = 25500/191 = 133, plus (0+0+255)>>8 = 0, giving
						// 133.
						dstRed = (byte)((srcRedScaled + dstRedScaled >= alphaProduct) ? (alphaProduct + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255 >> 8) : (dstRedScaled / (255 - (srcRed << 8) / srcAlpha) + (srcRed * invDstAlpha + dstRed * invSrcAlpha + 255 >> 8)));
						// First-branch example with both alphas 255, src 100, dst 200: 25500+51000
						// >= 65025, so (65025+0+0+255)>>8 = 255, full brightness.
						dstGreen = (byte)((srcGreenScaled + dstGreenScaled >= alphaProduct) ? (alphaProduct + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255 >> 8) : (dstGreenScaled / (255 - (srcGreen << 8) / srcAlpha) + (srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255 >> 8)));
						dstBlue = (byte)((srcBlueScaled + dstBlueScaled >= alphaProduct) ? (alphaProduct + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255 >> 8) : (dstBlueScaled / (255 - (srcBlue << 8) / srcAlpha) + (srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255 >> 8)));
						// Result alpha is sa + da - sa*da/255, the union of both coverages; e.g.
						// 128 and 128 give 128+128-((16384+255)>>8) = 192. It is computed after
						// the channels because their formulas need the old dstAlpha.
						dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
						// Repacks in the same ARGB bit order it was read in, overwriting the
						// destination pixel.
						lineSet[colorInitialized + index] = dstAlpha << 24 | dstRed << 16 | dstGreen << 8 | dstBlue;
					}
				}
				index++;
			}
		}

		/// <summary>
		/// Same blend into a packed-int destination, but the source is one ARGB color in
		/// generatorAvailable applied to every pixel; here firstNames is the coverage array and
		/// categoryID its start offset.
		/// </summary>
		internal override void SplitBuilder(int[] lineSet, int colorInitialized, int cancelInitialized, int generatorAvailable, byte[] firstNames, int categoryID)
		{
			int index = 0;
			while (index < cancelInitialized)
			{
				if (firstNames[categoryID + index] != 0)
				{
					// The color is unpacked inside the loop, so each pixel starts again from the
					// unscaled alpha. Hoisting it out would let the coverage scaling below
					// compound from pixel to pixel.
					byte srcAlpha = (byte)(generatorAvailable >> 24 & 255);
					byte srcRed = (byte)(generatorAvailable >> 16 & 255);
					byte srcGreen = (byte)(generatorAvailable >> 8 & 255);
					byte srcBlue = (byte)(generatorAvailable & 255);
					if (firstNames[categoryID + index] < byte.MaxValue)
					{
						srcAlpha = (byte)(srcAlpha * firstNames[categoryID + index] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						byte dstAlpha = (byte)(lineSet[colorInitialized + index] >> 24 & 255);
						byte dstRed = (byte)(lineSet[colorInitialized + index] >> 16 & 255);
						byte dstGreen = (byte)(lineSet[colorInitialized + index] >> 8 & 255);
						byte dstBlue = (byte)(lineSet[colorInitialized + index] & 255);
						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						int dstRedScaled = dstRed * srcAlpha;
						int dstGreenScaled = dstGreen * srcAlpha;
						int dstBlueScaled = dstBlue * srcAlpha;
						int srcRedScaled = srcRed * dstAlpha;
						int srcGreenScaled = srcGreen * dstAlpha;
						int srcBlueScaled = srcBlue * dstAlpha;
						int alphaProduct = srcAlpha * dstAlpha;
						dstRed = (byte)((srcRedScaled + dstRedScaled >= alphaProduct) ? (alphaProduct + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255 >> 8) : (dstRedScaled / (255 - (srcRed << 8) / srcAlpha) + (srcRed * invDstAlpha + dstRed * invSrcAlpha + 255 >> 8)));
						dstGreen = (byte)((srcGreenScaled + dstGreenScaled >= alphaProduct) ? (alphaProduct + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255 >> 8) : (dstGreenScaled / (255 - (srcGreen << 8) / srcAlpha) + (srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255 >> 8)));
						dstBlue = (byte)((srcBlueScaled + dstBlueScaled >= alphaProduct) ? (alphaProduct + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255 >> 8) : (dstBlueScaled / (255 - (srcBlue << 8) / srcAlpha) + (srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255 >> 8)));
						dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
						lineSet[colorInitialized + index] = dstAlpha << 24 | dstRed << 16 | dstGreen << 8 | dstBlue;
					}
				}
				index++;
			}
		}

		/// <summary>
		/// Byte-buffer version: each pixel takes 4 bytes in red, green, blue, alpha order in both
		/// lineSet and generatorAvailable. Pixel positions therefore step by 4 from
		/// colorInitialized and firstNames, while the coverage array still steps by 1 from
		/// colorHandle.
		/// </summary>
		internal override void SplitBuilder(byte[] lineSet, int colorInitialized, int cancelInitialized, byte[] generatorAvailable, int firstNames, byte[] categoryID, int colorHandle)
		{
			int index = 0;
			while (index < cancelInitialized)
			{
				if (categoryID[colorHandle + index] != 0)
				{
					byte srcRed = generatorAvailable[firstNames + 4 * index];
					byte srcGreen = generatorAvailable[firstNames + 4 * index + 1];
					byte srcBlue = generatorAvailable[firstNames + 4 * index + 2];
					byte srcAlpha = generatorAvailable[firstNames + 4 * index + 3];
					if (categoryID[colorHandle + index] < byte.MaxValue)
					{
						srcAlpha = (byte)(srcAlpha * categoryID[colorHandle + index] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						byte dstRed = lineSet[colorInitialized + 4 * index];
						byte dstGreen = lineSet[colorInitialized + 4 * index + 1];
						byte dstBlue = lineSet[colorInitialized + 4 * index + 2];
						byte dstAlpha = lineSet[colorInitialized + 4 * index + 3];
						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						int dstRedScaled = dstRed * srcAlpha;
						int dstGreenScaled = dstGreen * srcAlpha;
						int dstBlueScaled = dstBlue * srcAlpha;
						int srcRedScaled = srcRed * dstAlpha;
						int srcGreenScaled = srcGreen * dstAlpha;
						int srcBlueScaled = srcBlue * dstAlpha;
						int alphaProduct = srcAlpha * dstAlpha;
						dstRed = (byte)((srcRedScaled + dstRedScaled >= alphaProduct) ? (alphaProduct + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255 >> 8) : (dstRedScaled / (255 - (srcRed << 8) / srcAlpha) + (srcRed * invDstAlpha + dstRed * invSrcAlpha + 255 >> 8)));
						dstGreen = (byte)((srcGreenScaled + dstGreenScaled >= alphaProduct) ? (alphaProduct + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255 >> 8) : (dstGreenScaled / (255 - (srcGreen << 8) / srcAlpha) + (srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255 >> 8)));
						dstBlue = (byte)((srcBlueScaled + dstBlueScaled >= alphaProduct) ? (alphaProduct + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255 >> 8) : (dstBlueScaled / (255 - (srcBlue << 8) / srcAlpha) + (srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255 >> 8)));
						dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
						// Channels are written back in the same red, green, blue, alpha byte order
						// they were read in.
						lineSet[colorInitialized + 4 * index] = dstRed;
						lineSet[colorInitialized + 4 * index + 1] = dstGreen;
						lineSet[colorInitialized + 4 * index + 2] = dstBlue;
						lineSet[colorInitialized + 4 * index + 3] = dstAlpha;
					}
				}
				index++;
			}
		}

		/// <summary>
		/// Solid-color version for a 4-byte RGBA destination. The color still arrives packed as
		/// ARGB in an int, so its unpacking differs from the buffer's byte order.
		/// </summary>
		internal override void SplitBuilder(byte[] lineSet, int colorInitialized, int cancelInitialized, int generatorAvailable, byte[] firstNames, int categoryID)
		{
			int index = 0;
			while (index < cancelInitialized)
			{
				if (firstNames[categoryID + index] != 0)
				{
					byte srcAlpha = (byte)(generatorAvailable >> 24 & 255);
					byte srcRed = (byte)(generatorAvailable >> 16 & 255);
					byte srcGreen = (byte)(generatorAvailable >> 8 & 255);
					byte srcBlue = (byte)(generatorAvailable & 255);
					if (firstNames[categoryID + index] < byte.MaxValue)
					{
						srcAlpha = (byte)(srcAlpha * firstNames[categoryID + index] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						byte dstRed = lineSet[colorInitialized + 4 * index];
						byte dstGreen = lineSet[colorInitialized + 4 * index + 1];
						byte dstBlue = lineSet[colorInitialized + 4 * index + 2];
						byte dstAlpha = lineSet[colorInitialized + 4 * index + 3];
						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						int dstRedScaled = dstRed * srcAlpha;
						int dstGreenScaled = dstGreen * srcAlpha;
						int dstBlueScaled = dstBlue * srcAlpha;
						int srcRedScaled = srcRed * dstAlpha;
						int srcGreenScaled = srcGreen * dstAlpha;
						int srcBlueScaled = srcBlue * dstAlpha;
						int alphaProduct = srcAlpha * dstAlpha;
						dstRed = (byte)((srcRedScaled + dstRedScaled >= alphaProduct) ? (alphaProduct + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255 >> 8) : (dstRedScaled / (255 - (srcRed << 8) / srcAlpha) + (srcRed * invDstAlpha + dstRed * invSrcAlpha + 255 >> 8)));
						dstGreen = (byte)((srcGreenScaled + dstGreenScaled >= alphaProduct) ? (alphaProduct + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255 >> 8) : (dstGreenScaled / (255 - (srcGreen << 8) / srcAlpha) + (srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255 >> 8)));
						dstBlue = (byte)((srcBlueScaled + dstBlueScaled >= alphaProduct) ? (alphaProduct + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255 >> 8) : (dstBlueScaled / (255 - (srcBlue << 8) / srcAlpha) + (srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255 >> 8)));
						dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));
						lineSet[colorInitialized + 4 * index] = dstRed;
						lineSet[colorInitialized + 4 * index + 1] = dstGreen;
						lineSet[colorInitialized + 4 * index + 2] = dstBlue;
						lineSet[colorInitialized + 4 * index + 3] = dstAlpha;
					}
				}
				index++;
			}
		}

		/// <summary>
		/// Blends a 4-byte RGBA source into a 3-byte RGB destination. The destination has no alpha
		/// byte, so it is treated as fully opaque and only its three color bytes are written.
		/// </summary>
		internal override void CloseLine(byte[] lineSet, int colorInitialized, int cancelInitialized, byte[] generatorAvailable, int firstNames, byte[] categoryID, int colorHandle)
		{
			// With dstAlpha fixed at 255, invDstAlpha is 0, so the src*(1-da) term drops out. The
			// union alpha would also stay 255 (sa+255-((255*(sa+1))>>8) = 255 for any sa), which
			// is why none is computed.
			byte dstAlpha = byte.MaxValue;
			int index = 0;
			while (index < cancelInitialized)
			{
				if (categoryID[colorHandle + index] != 0)
				{
					byte srcRed = generatorAvailable[firstNames + 4 * index];
					byte srcGreen = generatorAvailable[firstNames + 4 * index + 1];
					byte srcBlue = generatorAvailable[firstNames + 4 * index + 2];
					byte srcAlpha = generatorAvailable[firstNames + 4 * index + 3];
					if (categoryID[colorHandle + index] < byte.MaxValue)
					{
						srcAlpha = (byte)(srcAlpha * categoryID[colorHandle + index] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						// Destination pixels step by 3 bytes while source pixels step by 4, so the
						// two offsets advance at different rates.
						byte dstRed = lineSet[colorInitialized + 3 * index];
						byte dstGreen = lineSet[colorInitialized + 3 * index + 1];
						byte dstBlue = lineSet[colorInitialized + 3 * index + 2];
						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						int dstRedScaled = dstRed * srcAlpha;
						int dstGreenScaled = dstGreen * srcAlpha;
						int dstBlueScaled = dstBlue * srcAlpha;
						int srcRedScaled = srcRed * dstAlpha;
						int srcGreenScaled = srcGreen * dstAlpha;
						int srcBlueScaled = srcBlue * dstAlpha;
						int alphaProduct = srcAlpha * dstAlpha;
						dstRed = (byte)((srcRedScaled + dstRedScaled >= alphaProduct) ? (alphaProduct + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255 >> 8) : (dstRedScaled / (255 - (srcRed << 8) / srcAlpha) + (srcRed * invDstAlpha + dstRed * invSrcAlpha + 255 >> 8)));
						dstGreen = (byte)((srcGreenScaled + dstGreenScaled >= alphaProduct) ? (alphaProduct + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255 >> 8) : (dstGreenScaled / (255 - (srcGreen << 8) / srcAlpha) + (srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255 >> 8)));
						dstBlue = (byte)((srcBlueScaled + dstBlueScaled >= alphaProduct) ? (alphaProduct + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255 >> 8) : (dstBlueScaled / (255 - (srcBlue << 8) / srcAlpha) + (srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255 >> 8)));
						lineSet[colorInitialized + 3 * index] = dstRed;
						lineSet[colorInitialized + 3 * index + 1] = dstGreen;
						lineSet[colorInitialized + 3 * index + 2] = dstBlue;
					}
				}
				index++;
			}
		}

		/// <summary>
		/// Solid ARGB color over the 3-byte RGB destination, with firstNames as coverage read from
		/// offset categoryID; as above, the destination counts as opaque.
		/// </summary>
		internal override void CloseLine(byte[] lineSet, int colorInitialized, int cancelInitialized, int generatorAvailable, byte[] firstNames, int categoryID)
		{
			byte dstAlpha = byte.MaxValue;
			int index = 0;
			while (index < cancelInitialized)
			{
				if (firstNames[categoryID + index] != 0)
				{
					byte srcAlpha = (byte)(generatorAvailable >> 24 & 255);
					byte srcRed = (byte)(generatorAvailable >> 16 & 255);
					byte srcGreen = (byte)(generatorAvailable >> 8 & 255);
					byte srcBlue = (byte)(generatorAvailable & 255);
					if (firstNames[categoryID + index] < byte.MaxValue)
					{
						srcAlpha = (byte)(srcAlpha * firstNames[categoryID + index] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						byte dstRed = lineSet[colorInitialized + 3 * index];
						byte dstGreen = lineSet[colorInitialized + 3 * index + 1];
						byte dstBlue = lineSet[colorInitialized + 3 * index + 2];
						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						int dstRedScaled = dstRed * srcAlpha;
						int dstGreenScaled = dstGreen * srcAlpha;
						int dstBlueScaled = dstBlue * srcAlpha;
						int srcRedScaled = srcRed * dstAlpha;
						int srcGreenScaled = srcGreen * dstAlpha;
						int srcBlueScaled = srcBlue * dstAlpha;
						int alphaProduct = srcAlpha * dstAlpha;
						dstRed = (byte)((srcRedScaled + dstRedScaled >= alphaProduct) ? (alphaProduct + srcRed * invDstAlpha + dstRed * invSrcAlpha + 255 >> 8) : (dstRedScaled / (255 - (srcRed << 8) / srcAlpha) + (srcRed * invDstAlpha + dstRed * invSrcAlpha + 255 >> 8)));
						dstGreen = (byte)((srcGreenScaled + dstGreenScaled >= alphaProduct) ? (alphaProduct + srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255 >> 8) : (dstGreenScaled / (255 - (srcGreen << 8) / srcAlpha) + (srcGreen * invDstAlpha + dstGreen * invSrcAlpha + 255 >> 8)));
						dstBlue = (byte)((srcBlueScaled + dstBlueScaled >= alphaProduct) ? (alphaProduct + srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255 >> 8) : (dstBlueScaled / (255 - (srcBlue << 8) / srcAlpha) + (srcBlue * invDstAlpha + dstBlue * invSrcAlpha + 255 >> 8)));
						lineSet[colorInitialized + 3 * index] = dstRed;
						lineSet[colorInitialized + 3 * index + 1] = dstGreen;
						lineSet[colorInitialized + 3 * index + 2] = dstBlue;
					}
				}
				index++;
			}
		}

		/// <summary>
		/// Gray destination with one byte per pixel at colorInitialized+index, blended from a
		/// 2-byte gray-then-alpha source at firstNames+2*index. The destination is treated as
		/// opaque and only its gray byte changes.
		/// </summary>
		internal override void OrderTextFile(byte[] lineSet, int colorInitialized, int cancelInitialized, byte[] generatorAvailable, int firstNames, byte[] categoryID, int colorHandle)
		{
			byte dstAlpha = byte.MaxValue;
			int index = 0;
			while (index < cancelInitialized)
			{
				if (categoryID[colorHandle + index] != 0)
				{
					byte srcGray = generatorAvailable[firstNames + 2 * index];
					byte srcAlpha = generatorAvailable[firstNames + 2 * index + 1];
					if (categoryID[colorHandle + index] < byte.MaxValue)
					{
						srcAlpha = (byte)(srcAlpha * categoryID[colorHandle + index] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						byte dstGray = lineSet[colorInitialized + index];
						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						int dstGrayScaled = dstGray * srcAlpha;
						int srcGrayScaled = srcGray * dstAlpha;
						int alphaProduct = srcAlpha * dstAlpha;
						// Same two-branch formula on the single gray channel. A black source
						// leaves gray unchanged: with sa 255 and dstGray 100, 25500/(255-0) = 100
						// plus (0+0+255)>>8 = 0.
						dstGray = (byte)((srcGrayScaled + dstGrayScaled >= alphaProduct) ? (alphaProduct + srcGray * invDstAlpha + dstGray * invSrcAlpha + 255 >> 8) : (dstGrayScaled / (255 - (srcGray << 8) / srcAlpha) + (srcGray * invDstAlpha + dstGray * invSrcAlpha + 255 >> 8)));
						lineSet[colorInitialized + index] = dstGray;
					}
				}
				index++;
			}
		}

		/// <summary>
		/// Solid-color gray version: the int holds alpha in bits 8-15 and gray in bits 0-7, unlike
		/// the ARGB layout of the other solid-color overloads. Bits above 15 are never read.
		/// </summary>
		internal override void OrderTextFile(byte[] lineSet, int colorInitialized, int cancelInitialized, int generatorAvailable, byte[] firstNames, int categoryID)
		{
			byte dstAlpha = byte.MaxValue;
			int index = 0;
			while (index < cancelInitialized)
			{
				if (firstNames[categoryID + index] != 0)
				{
					byte srcAlpha = (byte)(generatorAvailable >> 8 & 255);
					byte srcGray = (byte)(generatorAvailable & 255);
					if (firstNames[categoryID + index] < byte.MaxValue)
					{
						srcAlpha = (byte)(srcAlpha * firstNames[categoryID + index] + 255 >> 8);
					}
					if (srcAlpha != 0)
					{
						byte dstGray = lineSet[colorInitialized + index];
						byte invDstAlpha = (byte)(255 - dstAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						int dstGrayScaled = dstGray * srcAlpha;
						int srcGrayScaled = srcGray * dstAlpha;
						int alphaProduct = srcAlpha * dstAlpha;
						dstGray = (byte)((srcGrayScaled + dstGrayScaled >= alphaProduct) ? (alphaProduct + srcGray * invDstAlpha + dstGray * invSrcAlpha + 255 >> 8) : (dstGrayScaled / (255 - (srcGray << 8) / srcAlpha) + (srcGray * invDstAlpha + dstGray * invSrcAlpha + 255 >> 8)));
						lineSet[colorInitialized + index] = dstGray;
					}
				}
				index++;
			}
		}
	}
}
