/*
 * Samples a three-byte-per-pixel image into packed ARGB ints. handlerHeader supplies one source
 * coordinate per output pixel, and the coordinate is clamped to the image. The bytes at that spot
 * are then combined with the fixed alpha logCollection.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Win
{
    internal class MemoryCollection : PartitionSerializer{
		internal MemoryCollection(PdfVisualImage dataSet, MemorySite keywordsList, byte lineList) : base(dataSet, keywordsList, lineList) {
			messageLength = 3;
		}
		internal override void TestMemory(int[] dataSet, int keywordsList, int lineList, int valuesHandle, int previousQuery) {
			handlerHeader.LoadRegistry(lineList + activeSyncObject, valuesHandle + pathMap, previousQuery);
			byte[] strip = ((PdfImageStream)variableMap.ImageStream).Strips[0];
			var width = variableMap.Width;
			var height = variableMap.Height;

			// This is a do-while, so one pixel is written even when previousQuery is 0 or less.
			do {
				int offset;
				int fromx = 0;
				int fromy = 0;

				handlerHeader.JoinBuilder(ref fromx, ref fromy);

				// Drops the low eight bits: fromx 2688 gives column 10, while -1 stays -1 until it
				// is clamped to 0.
				int fromxRounded = fromx >> 8;
			   	int fromyRounded = fromy >> 8;

                if (fromxRounded < 0)
				{
				    fromxRounded = 0;
				}
                if (fromxRounded >= width)
				{
				    fromxRounded = width - 1;
				}
                if (fromyRounded < 0)
				{
				    fromyRounded = 0;
				}
                if (fromyRounded >= height)
				{
				    fromyRounded = height - 1;
				}

				// Rows are read bottom-up: with Height 4, fromyRounded 0 reads stored row 3.
				offset = ((variableMap.Height - fromyRounded - 1) * width + fromxRounded) * messageLength;

				dataSet[keywordsList] = 
					(int)((logCollection << 24) + 
					(strip[offset] << 16) + 
					(strip[offset + 1] << 8) + 
					strip[offset + 2]);

				keywordsList++;
				handlerHeader = MemorySite.ReduceMemory(handlerHeader);
				previousQuery--;
			}
			while (previousQuery > 0);
		}
    }
}
