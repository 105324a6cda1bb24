/*
 * Resamples a 4-byte RGBA strip with a separable kernel read from nextCategory.BatchBuildMethod,
 * clamping taps to the image edge and dividing by the summed weights. When an AddinTable is given,
 * it first fills an alpha mask for the same span, and each output pixel's alpha is afterwards
 * replaced with that mask value scaled by opacity. The span is written as packed ARGB ints
 * starting at activeLock.
 */
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class DockingPaneQueue : ProjectService
	{
		private AddinTable firstUserData;

		protected byte[] logHeader;

		protected int syncObjectDisposed;

		protected int currentQuery;

		protected int nextLock = 14;

		internal DockingPaneQueue(Content.PdfVisualImage previousOutput, DriveInvoker activeLock, StubInfo lastNames, byte firstColor, AddinTable rootSession)
			: base(previousOutput, activeLock,lastNames, firstColor)
		{
			propStorePosition = 4;
			syncObjectDisposed = previousOutput.Width;
			currentQuery = previousOutput.Height;
			firstUserData = rootSession;
			logHeader = ((previousOutput.ImageStream as PdfImageStream).Strips[0]);
		}

		internal override void ClearSymbol(int[] previousOutput, int activeLock, int lastNames, int firstColor, int rootSession)
		{
			variableHeader.ShowQueue(lastNames + logCache, firstColor + parentReason, rootSession);
			int[] sums = new int[4];
			int offset = 0;
			int startIndex = activeLock;
			uint freeDisk = nextCategory.FreeDisk;
			// Taps stop once a table index reaches FreeDisk << 8; offsetX and offsetY are half of
			// FreeDisk times lastPath and childGenerator, and they move the window start back.
			int kernelLimit = (int)freeDisk << 8;
			int offsetX = ((int)freeDisk * lastPath) >> 1;
			int offsetY = ((int)freeDisk * childGenerator) >> 1;
			short[] batchBuildMethod = nextCategory.BatchBuildMethod;
			int[] alphaMask = new int[rootSession];
			// The mask is sampled before the loop because RegisterAssembly overwrites lastNames
			// and firstColor through ref.
			if (firstUserData != null)
			{
				firstUserData.ClearSymbol(alphaMask, 0, lastNames, firstColor, rootSession);
			}
			do
			{
				variableHeader.RegisterAssembly(ref lastNames, ref firstColor);
				lastNames += windowMap - offsetX;
				firstColor += previousFont - offsetY;
				sums[0] = (sums[1] = (sums[2] = (sums[3] = 8192)));
				int row = firstColor >> 8;
				// The first row's table index comes from the fractional part: fraction 0 with
				// pathCache 256 gives 255, and each further row adds pathCache until kernelLimit;
				// e.g. FreeDisk 2 gives a limit of 512, so rows at indices 255 and 511 are used.
				int weightY = ((255 - (firstColor & 255)) * pathCache) >> 8;
				int weightTotal = 0;
				int column = lastNames >> 8;
				int weightX = ((255 - (lastNames & 255)) * uriID) >> 8;
				int startWeightX = weightX;
				int currentColumn = column;
				int currentRow = row;
				int clampedColumn = currentColumn;
				int clampedRow = currentRow;
				while (true)
				{
					clampedRow = currentRow;
					if (clampedRow < 0)
					{
						clampedRow = 0;
					}
					else if (clampedRow >= currentQuery)
					{
						clampedRow = currentQuery - 1;
					}
					int rowWeight = batchBuildMethod[weightY];
					weightX = startWeightX;
					while (true)
					{
						clampedColumn = currentColumn;
						if (clampedColumn < 0)
						{
							clampedColumn = 0;
						}
						else if (clampedColumn >= syncObjectDisposed)
						{
							clampedColumn = syncObjectDisposed - 1;
						}
						offset = ((((currentQuery - clampedRow - 1) * syncObjectDisposed + clampedColumn) * propStorePosition));
						// Adding 8192 before shifting by 14 rounds the product of the row and
						// column table entries divided by 16384.
						int weight = (rowWeight * batchBuildMethod[weightX] + 8192) >> nextLock;
						sums[0] += ((logHeader[offset]) * weight);
						sums[1] += ((logHeader[offset + 1]) * weight);
						sums[2] += ((logHeader[offset + 2]) * weight);
						sums[3] += ((logHeader[offset + 3]) * weight);
						weightTotal += weight;
						weightX += uriID;
						if (weightX >= kernelLimit)
						{
							break;
						}
						currentColumn++;
					}
					weightY += pathCache;
					if (weightY >= kernelLimit)
					{
						break;
					}
					currentColumn = column;
					currentRow++;
				}
				sums[0] /= weightTotal;
				sums[1] /= weightTotal;
				sums[2] /= weightTotal;
				sums[3] /= weightTotal;
				// Table entries are signed shorts, so negative weights can push a channel outside
				// 0 to 255; it is clamped before packing.
				if (sums[0] < 0)
				{
					sums[0] = 0;
				}
				if (sums[1] < 0)
				{
					sums[1] = 0;
				}
				if (sums[2] < 0)
				{
					sums[2] = 0;
				}
				if (sums[3] < 0)
				{
					sums[3] = 0;
				}
				if (sums[3] > 255)
				{
					sums[3] = 255;
				}
				if (sums[0] > 255)
				{
					sums[0] = 255;
				}
				if (sums[1] > 255)
				{
					sums[1] = 255;
				}
				if (sums[2] > 255)
				{
					sums[2] = 255;
				}
				// Opacity 128 on alpha 255 gives (255 * 128 + 255) >> 8 = 128.
				sums[3] = (sums[3] * outputInstance + 255 >> 8);
				previousOutput[activeLock] = (sums[3] << 24) + (sums[0] << 16) + (sums[1] << 8) + sums[2];
				activeLock++;
				variableHeader = DriveInvoker.RebuildTextFile(variableHeader);
				rootSession--;
			}
			while (rootSession > 0);
			if (firstUserData != null)
			{
				for (int i = 0; i < alphaMask.Length; i++)
				{
					// The mask's low byte replaces the alpha, scaled the same way, while 16777215
					// keeps the RGB bits.
					previousOutput[startIndex + i] = (((previousOutput[startIndex + i]) & 16777215) + ((((alphaMask[i]) & 255) * outputInstance + 255 >> 8) << 24));
				}
			}
		}
	}
}
