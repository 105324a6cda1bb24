/*
 * Samples a four-byte-per-pixel image into packed ARGB ints. It walks handlerHeader one source
 * coordinate per output pixel, clamps each coordinate into the image and reads rows bottom-up.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Win
{
    internal class StubConverter : PartitionSerializer {
		internal StubConverter(PdfVisualImage dataSet, MemorySite keywordsList, byte lineList)
			: base(dataSet, keywordsList, lineList) {
			messageLength = 4;
		}
		internal override void TestMemory(int[] dataSet, int keywordsList, int lineList, int valuesHandle, int previousQuery) {
			handlerHeader.LoadRegistry(lineList + activeSyncObject, valuesHandle + pathMap, previousQuery);
			// Only the first strip is read, so every clamped offset must fall inside it.
			byte[] strip = ((PdfImageStream)variableMap.ImageStream).Strips[0];
			var width = variableMap.Width;
			var height = variableMap.Height;
			
			do {
				int offset;
				int fromx = 0;
				int fromy = 0;
				handlerHeader.JoinBuilder(ref fromx, ref fromy);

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
			
				offset = ((variableMap.Height - fromyRounded - 1) * width + fromxRounded) * messageLength;
				// The fourth byte becomes alpha and the first three become red, green and blue, so
				// bytes 10 20 30 FF give 0xFF102030.
				dataSet[keywordsList] = (int)((strip[offset + 3] << 24) + (strip[offset] << 16) + (strip[offset + 1] << 8) +
					strip[offset + 2]);
				keywordsList++;
				// The result replaces handlerHeader, so the next JoinBuilder call reads from it.
				handlerHeader = MemorySite.ReduceMemory(handlerHeader);
				previousQuery--;
			}
			while (previousQuery > 0);
		}
    }
}
