/*
 * Blends a source into a destination pixel run in place using the exclusion formula Sc·Da + Dc·Sa
 * − 2·Sc·Dc + Sc·(1−Da) + Dc·(1−Sa), with each product scaled back by (x + 255) >> 8. Colors are
 * taken as already premultiplied, so no channel is multiplied by its own alpha before blending.
 * Four overrides cover packed ARGB int and 4-byte R,G,B,A destinations, each in a per-pixel form
 * that reads a source array and a single-color form that applies one packed ARGB value. One
 * coverage byte per pixel skips the pixel at 0, leaves the source as read at 255, and otherwise
 * scales all four source channels together, which keeps the colors in step with the reduced alpha.
 */
namespace SeldaZo
{
    internal class IconSettings : ResourceTable
    {
        public IconSettings()
        {
        }

		/// <summary>
		/// Per-pixel overload for packed ARGB ints: the source is nextTimer[activeValues + index],
		/// the destination is queryToken[dataInitialized + index] and the coverage is
		/// parentNames[queryCount + index].
		/// </summary>
		internal override void EnableTextFile(int[] queryToken, int dataInitialized, int currentNames, int[] nextTimer, int activeValues, byte[] parentNames, int queryCount)
		{
			byte destAlpha;
			byte destRed;
			byte destGreen;
			byte destBlue;
			byte srcAlpha;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;
			int index = 0;
			while (index < currentNames)
			{
				if (parentNames[queryCount + index] != 0)
				{
					srcAlpha = (byte)(nextTimer[activeValues + index] >> 24 & 255);
					srcRed = (byte)(nextTimer[activeValues + index] >> 16 & 255);
					srcGreen = (byte)(nextTimer[activeValues + index] >> 8 & 255);
					srcBlue = (byte)(nextTimer[activeValues + index] & 255);
					// Coverage below 255 scales red, green, blue and alpha together: coverage 128
					// turns a source channel of 200 into (25600 + 255) >> 8 = 100.
					if (parentNames[queryCount + index] < 255)
					{
						srcRed = (byte)((srcRed * parentNames[queryCount + index] + 255) >> 8);
						srcGreen = (byte)((srcGreen * parentNames[queryCount + index] + 255) >> 8);
						srcBlue = (byte)((srcBlue * parentNames[queryCount + index] + 255) >> 8);
						srcAlpha = (byte)((srcAlpha * parentNames[queryCount + index] + 255) >> 8);
					}
					// A scaled alpha of 0 skips the pixel, leaving the destination word as stored.
					if (srcAlpha != 0)
					{
						destAlpha = (byte)(queryToken[dataInitialized + index] >> 24 & 255);
						destRed = (byte)(queryToken[dataInitialized + index] >> 16 & 255);
						destGreen = (byte)(queryToken[dataInitialized + index] >> 8 & 255);
						destBlue = (byte)(queryToken[dataInitialized + index] & 255);
						// The destination channels go into the formula as stored, without
						// premultiplying.
						byte invDestAlpha = (byte)(255 - destAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						// Exclusion per channel: with both opaque, source 255 over destination 255
						// gives (65025 + 65025 − 130050 + 0 + 0 + 255) >> 8 = 0, and source 255
						// over 0 gives (65025 + 255) >> 8 = 255.
						destRed = (byte)((srcRed * destAlpha + destRed * srcAlpha - 2 * srcRed * destRed + srcRed * invDestAlpha + destRed * invSrcAlpha + 255) >> 8);
						destGreen = (byte)((srcGreen * destAlpha + destGreen * srcAlpha - 2 * srcGreen * destGreen + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255) >> 8);
						destBlue = (byte)((srcBlue * destAlpha + destBlue * srcAlpha - 2 * srcBlue * destBlue + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255) >> 8);
						// The combined alpha is Sa + Da − Sa·Da/255, the same as for the other
						// blend formulas.
						destAlpha = (byte)(srcAlpha + destAlpha - ((srcAlpha * destAlpha + 255) >> 8));
						queryToken[dataInitialized + index] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
					}
				}
				index++;
			}
		}

		/// <summary>
		/// Single-color overload for packed ARGB ints: all four channels are unpacked from
		/// nextTimer inside the loop, because each pixel's coverage scaling overwrites them.
		/// </summary>
		internal override void EnableTextFile(int[] queryToken, int dataInitialized, int currentNames, int nextTimer, byte[] activeValues, int parentNames)
		{
			byte destAlpha;
			byte destRed;
			byte destGreen;
			byte destBlue;
			byte srcAlpha;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;
			int index = 0;
			while (index < currentNames)
			{
				// Coverage is read from activeValues at parentNames + index, one byte per pixel.
				if (activeValues[parentNames + index] != 0)
				{
					srcAlpha = (byte)(nextTimer >> 24 & 255);
					srcRed = (byte)(nextTimer >> 16 & 255);
					srcGreen = (byte)(nextTimer >> 8 & 255);
					srcBlue = (byte)(nextTimer & 255);
					if (activeValues[parentNames + index] < 255)
					{
						srcRed = (byte)((srcRed * activeValues[parentNames + index] + 255) >> 8);
						srcGreen = (byte)((srcGreen * activeValues[parentNames + index] + 255) >> 8);
						srcBlue = (byte)((srcBlue * activeValues[parentNames + index] + 255) >> 8);
						srcAlpha = (byte)((srcAlpha * activeValues[parentNames + index] + 255) >> 8);
					}
					if (srcAlpha != 0)
					{
						destAlpha = (byte)(queryToken[dataInitialized + index] >> 24 & 255);
						destRed = (byte)(queryToken[dataInitialized + index] >> 16 & 255);
						destGreen = (byte)(queryToken[dataInitialized + index] >> 8 & 255);
						destBlue = (byte)(queryToken[dataInitialized + index] & 255);
						byte invDestAlpha = (byte)(255 - destAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						destRed = (byte)((srcRed * destAlpha + destRed * srcAlpha - 2 * srcRed * destRed + srcRed * invDestAlpha + destRed * invSrcAlpha + 255) >> 8);
						destGreen = (byte)((srcGreen * destAlpha + destGreen * srcAlpha - 2 * srcGreen * destGreen + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255) >> 8);
						destBlue = (byte)((srcBlue * destAlpha + destBlue * srcAlpha - 2 * srcBlue * destBlue + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255) >> 8);
						destAlpha = (byte)(srcAlpha + destAlpha - ((srcAlpha * destAlpha + 255) >> 8));
						queryToken[dataInitialized + index] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
					}
				}
				index++;
			}
		}

		/// <summary>
		/// Per-pixel overload for 4-byte pixels in R, G, B, A order; the pixel index is multiplied
		/// by 4 on both sides, while coverage stays one byte per pixel.
		/// </summary>
		internal override void EnableTextFile(byte[] queryToken, int dataInitialized, int currentNames, byte[] nextTimer, int activeValues, byte[] parentNames, int queryCount)
		{
			byte destAlpha;
			byte destRed;
			byte destGreen;
			byte destBlue;
			byte srcAlpha;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;
			int index = 0;
			while (index < currentNames)
			{
				if (parentNames[queryCount + index] != 0)
				{
					srcRed = nextTimer[activeValues + 4 * index];
					srcGreen = nextTimer[activeValues + 4 * index + 1];
					srcBlue = nextTimer[activeValues + 4 * index + 2];
					srcAlpha = nextTimer[activeValues + 4 * index + 3];
					if (parentNames[queryCount + index] < 255)
					{
						srcRed = (byte)((srcRed * parentNames[queryCount + index] + 255) >> 8);
						srcGreen = (byte)((srcGreen * parentNames[queryCount + index] + 255) >> 8);
						srcBlue = (byte)((srcBlue * parentNames[queryCount + index] + 255) >> 8);
						srcAlpha = (byte)((srcAlpha * parentNames[queryCount + index] + 255) >> 8);
					}
					// If the coverage-scaled alpha is 0, the four destination bytes are left as
					// they are.
					if (srcAlpha != 0)
					{
						destRed = queryToken[dataInitialized + 4 * index];
						destGreen = queryToken[dataInitialized + 4 * index + 1];
						destBlue = queryToken[dataInitialized + 4 * index + 2];
						destAlpha = queryToken[dataInitialized + 4 * index + 3];
						byte invDestAlpha = (byte)(255 - destAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						// With both opaque, source 100 over destination 200 gives (25500 + 51000 −
						// 40000 + 255) >> 8 = 143.
						destRed = (byte)((srcRed * destAlpha + destRed * srcAlpha - 2 * srcRed * destRed + srcRed * invDestAlpha + destRed * invSrcAlpha + 255) >> 8);
						destGreen = (byte)((srcGreen * destAlpha + destGreen * srcAlpha - 2 * srcGreen * destGreen + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255) >> 8);
						destBlue = (byte)((srcBlue * destAlpha + destBlue * srcAlpha - 2 * srcBlue * destBlue + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255) >> 8);
						destAlpha = (byte)(srcAlpha + destAlpha - ((srcAlpha * destAlpha + 255) >> 8));
						// Writes all four bytes back in R, G, B, A order, including the combined
						// alpha.
						queryToken[dataInitialized + 4 * index] = destRed;
						queryToken[dataInitialized + 4 * index + 1] = destGreen;
						queryToken[dataInitialized + 4 * index + 2] = destBlue;
						queryToken[dataInitialized + 4 * index + 3] = destAlpha;
					}
				}
				index++;
			}
		}

		/// <summary>
		/// Single-color overload for 4-byte R,G,B,A destinations; nextTimer is a packed ARGB int
		/// that is unpacked again for each pixel before the coverage scaling.
		/// </summary>
		internal override void EnableTextFile(byte[] queryToken, int dataInitialized, int currentNames, int nextTimer, byte[] activeValues, int parentNames)
		{
			byte destAlpha;
			byte destRed;
			byte destGreen;
			byte destBlue;
			byte srcAlpha;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;
			int index = 0;
			while (index < currentNames)
			{
				if (activeValues[parentNames + index] != 0)
				{
					srcAlpha = (byte)(nextTimer >> 24 & 255);
					srcRed = (byte)(nextTimer >> 16 & 255);
					srcGreen = (byte)(nextTimer >> 8 & 255);
					srcBlue = (byte)(nextTimer & 255);
					if (activeValues[parentNames + index] < 255)
					{
						srcRed = (byte)((srcRed * activeValues[parentNames + index] + 255) >> 8);
						srcGreen = (byte)((srcGreen * activeValues[parentNames + index] + 255) >> 8);
						srcBlue = (byte)((srcBlue * activeValues[parentNames + index] + 255) >> 8);
						srcAlpha = (byte)((srcAlpha * activeValues[parentNames + index] + 255) >> 8);
					}
					// The destination is read and written byte by byte at dataInitialized +
					// 4·index, although the source color arrives packed.
					if (srcAlpha != 0)
					{
						destRed = queryToken[dataInitialized + 4 * index];
						destGreen = queryToken[dataInitialized + 4 * index + 1];
						destBlue = queryToken[dataInitialized + 4 * index + 2];
						destAlpha = queryToken[dataInitialized + 4 * index + 3];
						byte invDestAlpha = (byte)(255 - destAlpha);
						byte invSrcAlpha = (byte)(255 - srcAlpha);
						destRed = (byte)((srcRed * destAlpha + destRed * srcAlpha - 2 * srcRed * destRed + srcRed * invDestAlpha + destRed * invSrcAlpha + 255) >> 8);
						destGreen = (byte)((srcGreen * destAlpha + destGreen * srcAlpha - 2 * srcGreen * destGreen + srcGreen * invDestAlpha + destGreen * invSrcAlpha + 255) >> 8);
						destBlue = (byte)((srcBlue * destAlpha + destBlue * srcAlpha - 2 * srcBlue * destBlue + srcBlue * invDestAlpha + destBlue * invSrcAlpha + 255) >> 8);
						destAlpha = (byte)(srcAlpha + destAlpha - ((srcAlpha * destAlpha + 255) >> 8));
						queryToken[dataInitialized + 4 * index] = destRed;
						queryToken[dataInitialized + 4 * index + 1] = destGreen;
						queryToken[dataInitialized + 4 * index + 2] = destBlue;
						queryToken[dataInitialized + 4 * index + 3] = destAlpha;
					}
				}
				index++;
			}
		}
    }
}
