/*
 * Collects antialiased coverage for one scanline at a time. Callers size it for a column range
 * with DisableAddin, then write single pixels or runs through FormatDialog and DetachProcess. Each
 * coverage byte is stored, and adjacent writes are merged into spans held in previousNode from
 * index 1 up to ShowBitmap(). Coverage goes into valuesMap, or straight into the mask surface's
 * line when a mask is given. FindPlugin then multiplies the row's coverage by the clip values of
 * valuesInitialized, and ExitDrive clears the spans so the next row can start.
 */
using MivaFen.Rendering.RenderingSurfaces;
namespace SeldaZo
{
	internal class ActivityCollection
	{
		private int minX;

		private int capacity;

		/// <summary>
		/// Column, relative to minX, of the last written pixel. The large sentinel makes the
		/// contiguity test fail after a reset, so the next write opens a new span.
		/// </summary>
		private int lastX;

		private int currentY;

		private int spanCount;

		private int coverageOffset;

		private IMaskRenderingSurface maskSurface;

		/// <summary>
		/// When set, every written coverage is forced to 255.
		/// </summary>
		internal bool nodeToken;

		internal PathFactory valuesInitialized;

		internal byte[] valuesMap;

		internal SolutionList[] previousNode;

		internal int colorCollection;

		internal int ProcessForm => currentY;

		internal ActivityCollection()
		{
			minX = 0;
			capacity = 0;
			lastX = 2147483632;
			valuesMap = null;
			previousNode = null;
			spanCount = 0;
			coverageOffset = 0;
		}

		internal void DisableAddin(int startX, int endX, IMaskRenderingSurface mask)
		{
			maskSurface = mask;
			coverageOffset = 0;
			// Room for one span per column, plus the unused slot 0 and one spare; columns 10..19
			// give 12 entries.
			int length = endX - startX + 2;
			if (length > capacity)
			{
				// With a mask, coverage is written into the mask and no byte buffer is kept.
				valuesMap = ((mask == null) ? new byte[length] : null);
				SolutionList[] spans = new SolutionList[length];
				// The array only grows. Existing SolutionList objects are copied over and new ones
				// are created only for the added slots, so spans keep their instances across
				// calls.
				if (previousNode == null)
				{
					previousNode = spans;
				}
				else
				{
					System.Array.Copy(previousNode, spans, previousNode.Length);
					previousNode = spans;
				}
				for (int i = capacity; i < length; i++)
				{
					previousNode[i] = new SolutionList();
				}
				capacity = length;
			}
			else if (valuesMap == null && mask == null)
			{
				// Capacity is already enough, but an earlier mask call left no buffer, so one is
				// made for unmasked writes.
				valuesMap = new byte[capacity];
			}
			// Resets the per-row span state; minX makes later x values relative to startX.
			lastX = 2147483632;
			minX = startX;
			spanCount = 0;
		}

		internal void FormatDialog(int x, int coverage)
		{
			if (nodeToken)
			{
				coverage = 255;
			}
			// x becomes relative to minX, which is both the buffer index and the currentData
			// stored in the span.
			x -= minX;
			if (maskSurface != null)
			{
				// The mask X1 is shifted by minX because x is already relative.
				int indexForPixel = maskSurface.GetIndexForPixel(x, currentY, maskSurface.MaskBounds.X1 - minX, maskSurface.MaskBounds.Y1, maskSurface.MaskBounds.Width);
				maskSurface.GetMaskLine(x, currentY)[indexForPixel] = (byte)coverage;
			}
			else
			{
				valuesMap[coverageOffset + x] = (byte)coverage;
			}
			// A pixel right after the previous one lengthens the current span. Otherwise spanCount
			// is raised first, so spans start at index 1; messageInitialized keeps the absolute
			// column.
			if (x == lastX + 1)
			{
				previousNode[spanCount].userDataCache++;
			}
			else
			{
				spanCount++;
				previousNode[spanCount].messageInitialized = x + minX;
				previousNode[spanCount].userDataCache = 1;
				previousNode[spanCount].currentData = x;
			}
			lastX = x;
		}

		internal void DetachProcess(int x, int length, int coverage)
		{
			if (nodeToken)
			{
				coverage = 255;
			}
			x -= minX;
			if (maskSurface != null)
			{
				int indexForPixel = maskSurface.GetIndexForPixel(x, currentY, maskSurface.MaskBounds.X1 - minX, maskSurface.MaskBounds.Y1, maskSurface.MaskBounds.Width);
				ProjectDictionary.UpdateTextFile(maskSurface.GetMaskLine(x, currentY), indexForPixel, (byte)coverage, length);
			}
			else
			{
				ProjectDictionary.UpdateTextFile(valuesMap, coverageOffset + x, (byte)coverage, length);
			}
			if (x == lastX + 1)
			{
				previousNode[spanCount].userDataCache += length;
			}
			else
			{
				spanCount++;
				previousNode[spanCount].messageInitialized = x + minX;
				previousNode[spanCount].userDataCache = length;
				previousNode[spanCount].currentData = x;
			}
			// The last covered column is the run's end, so x 5 with length 3 leaves lastX at 7.
			lastX = x + length - 1;
		}

		internal void FindPlugin(int y)
		{
			currentY = y;
			// Without a clip, only the row is recorded.
			if (valuesInitialized == null)
			{
				return;
			}
			int spanIndex;
			byte[] clipValues;
			int maskIndex;
			byte[] maskLine;
			int clipIndex;
			int i;
			if (maskSurface != null)
			{
				spanIndex = 1;
				while (spanIndex <= ShowBitmap())
				{
					// Here messageInitialized is absolute, so the mask X1 is used unshifted.
					maskIndex = maskSurface.GetIndexForPixel(previousNode[spanIndex].messageInitialized, y, maskSurface.MaskBounds.X1, maskSurface.MaskBounds.Y1, maskSurface.MaskBounds.Width);
					maskLine = maskSurface.GetMaskLine(previousNode[spanIndex].messageInitialized, y);
					clipIndex = valuesInitialized.DeleteClient(previousNode[spanIndex].messageInitialized, y);
					clipValues = valuesInitialized.SortOutline(y);
					for (i = 0; i < previousNode[spanIndex].userDataCache; i++)
					{
						// Computes (255 + a*b) >> 8: 255 and 255 give 255, and 128 with 255 gives
						// (32640 + 255) >> 8 = 128.
						maskLine[maskIndex + i] = (byte)(255 + maskLine[maskIndex + i] * clipValues[clipIndex + i] >> 8);
					}
					spanIndex++;
				}
			}
			else
			{
				spanIndex = 1;
				while (spanIndex <= ShowBitmap())
				{
					clipIndex = valuesInitialized.DeleteClient(previousNode[spanIndex].messageInitialized, y);
					clipValues = valuesInitialized.SortOutline(y);
					for (i = 0; i < previousNode[spanIndex].userDataCache; i++)
					{
						// currentData is the span's column relative to minX.
						int valueIndex = coverageOffset + previousNode[spanIndex].currentData + i;
						valuesMap[valueIndex] = (byte)(255 + valuesMap[valueIndex] * clipValues[clipIndex + i] >> 8);
					}
					spanIndex++;
				}
			}
		}

		internal void ExitDrive(int y)
		{
			// Starts a fresh row without touching the stored coverage bytes.
			lastX = 2147483632;
			spanCount = 0;
			currentY = y;
		}

		internal int ShowBitmap()
		{
			return spanCount;
		}
	}
}
