/*
 * Blends a source into a destination pixel run in place using the difference formula Sc + Dc −
 * 2·min(Sc·Da, Dc·Sa)/255, with colors taken as already premultiplied. Four overrides cover packed
 * ARGB int and 4-byte R,G,B,A destinations, each in a per-pixel form that reads a source array and
 * a single-color form that applies one packed ARGB value. Each method walks currentNames pixels,
 * skips any pixel whose coverage byte or scaled source alpha is 0, and scales all four source
 * channels when coverage is below 255. Alpha combines as Sa + Da − Sa·Da/255 in every overload.
 */
using System;

namespace SeldaZo
{
    internal class ToolbarOptions : ResourceTable
    {
        public ToolbarOptions()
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
					// Coverage below 255 scales all four source channels with (v·c + 255) >> 8, so
					// the premultiplied colors shrink together with alpha.
					if (parentNames[queryCount + index] < 255)
					{
						srcRed = (byte)((srcRed * parentNames[queryCount + index] + 255) >> 8);
						srcGreen = (byte)((srcGreen * parentNames[queryCount + index] + 255) >> 8);
						srcBlue = (byte)((srcBlue * parentNames[queryCount + index] + 255) >> 8);
						srcAlpha = (byte)((srcAlpha * parentNames[queryCount + index] + 255) >> 8);
					}
					if (srcAlpha != 0)
					{
						destAlpha = (byte)(queryToken[dataInitialized + index] >> 24 & 255);
						destRed = (byte)(queryToken[dataInitialized + index] >> 16 & 255);
						destGreen = (byte)(queryToken[dataInitialized + index] >> 8 & 255);
						destBlue = (byte)(queryToken[dataInitialized + index] & 255);
						// With both opaque, source red 200 over destination 50 gives min(51000,
						// 12750) = 12750, then 200 + 50 − ((25500 + 255) >> 8) = 250 − 100 = 150,
						// the absolute difference.
						destRed = (byte)(srcRed + destRed - ((2 * Math.Min(srcRed * destAlpha, destRed * srcAlpha) + 255) >> 8));
						destGreen = (byte)(srcGreen + destGreen - ((2 * Math.Min(srcGreen * destAlpha, destGreen * srcAlpha) + 255) >> 8));
						destBlue = (byte)(srcBlue + destBlue - ((2 * Math.Min(srcBlue * destAlpha, destBlue * srcAlpha) + 255) >> 8));
						// The alpha union Sa + Da − Sa·Da/255 keeps the result at least as opaque
						// as either side.
						destAlpha = (byte)(srcAlpha + destAlpha - ((srcAlpha * destAlpha + 255) >> 8));
						queryToken[dataInitialized + index] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
					}
				}
				index++;
			}
		}

		/// <summary>
		/// Single-color overload for packed ARGB ints; the channels are reread from nextTimer for
		/// each pixel, because the coverage scaling overwrites them.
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
						destRed = (byte)(srcRed + destRed - ((2 * Math.Min(srcRed * destAlpha, destRed * srcAlpha) + 255) >> 8));
						destGreen = (byte)(srcGreen + destGreen - ((2 * Math.Min(srcGreen * destAlpha, destGreen * srcAlpha) + 255) >> 8));
						destBlue = (byte)(srcBlue + destBlue - ((2 * Math.Min(srcBlue * destAlpha, destBlue * srcAlpha) + 255) >> 8));
						destAlpha = (byte)(srcAlpha + destAlpha - ((srcAlpha * destAlpha + 255) >> 8));
						queryToken[dataInitialized + index] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
					}
				}
				index++;
			}
		}

		/// <summary>
		/// Per-pixel overload for 4-byte pixels in R, G, B, A order; both source and destination
		/// step 4 bytes per pixel, while coverage steps 1.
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
					if (srcAlpha != 0)
					{
						destRed = queryToken[dataInitialized + 4 * index];
						destGreen = queryToken[dataInitialized + 4 * index + 1];
						destBlue = queryToken[dataInitialized + 4 * index + 2];
						destAlpha = queryToken[dataInitialized + 4 * index + 3];
						// Only the smaller cross-weighted product is subtracted, twice, so a
						// part-transparent side reduces it: source red 100 at alpha 128 over
						// opaque red 50 gives min(25500, 6400) = 6400, then 150 − ((12800 + 255)
						// >> 8) = 150 − 50 = 100.
						destRed = (byte)(srcRed + destRed - ((2 * Math.Min(srcRed * destAlpha, destRed * srcAlpha) + 255) >> 8));
						destGreen = (byte)(srcGreen + destGreen - ((2 * Math.Min(srcGreen * destAlpha, destGreen * srcAlpha) + 255) >> 8));
						destBlue = (byte)(srcBlue + destBlue - ((2 * Math.Min(srcBlue * destAlpha, destBlue * srcAlpha) + 255) >> 8));
						destAlpha = (byte)(srcAlpha + destAlpha - ((srcAlpha * destAlpha + 255) >> 8));
						// Writes all four bytes back in R, G, B, A order.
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
		/// Single-color overload for 4-byte R,G,B,A destinations, with coverage read from
		/// activeValues at parentNames + index.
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
					// The packed color is unpacked again for each pixel, because the previous
					// pixel's coverage scaling overwrote the channel variables.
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
						destRed = queryToken[dataInitialized + 4 * index];
						destGreen = queryToken[dataInitialized + 4 * index + 1];
						destBlue = queryToken[dataInitialized + 4 * index + 2];
						destAlpha = queryToken[dataInitialized + 4 * index + 3];
						destRed = (byte)(srcRed + destRed - ((2 * Math.Min(srcRed * destAlpha, destRed * srcAlpha) + 255) >> 8));
						destGreen = (byte)(srcGreen + destGreen - ((2 * Math.Min(srcGreen * destAlpha, destGreen * srcAlpha) + 255) >> 8));
						destBlue = (byte)(srcBlue + destBlue - ((2 * Math.Min(srcBlue * destAlpha, destBlue * srcAlpha) + 255) >> 8));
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
