/*
 * Resamples a 3-byte RGB strip with the separable kernel from nextCategory.BatchBuildMethod: for
 * each coordinate it sums clamped taps weighted by row and column table entries, divides by the
 * total weight, clamps each channel to 0..255, and writes packed ARGB with alpha taken from
 * opacity alone.
 */
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class EmulatorScope : ProjectService
	{
		protected byte[] logHeader;

		protected int syncObjectDisposed;

		protected int currentQuery;

		protected int nextLock = 14;

		internal EmulatorScope(Content.PdfVisualImage previousOutput, DriveInvoker activeLock, StubInfo lastNames, byte firstColor)
			: base(previousOutput, activeLock,lastNames, firstColor)
		{
			propStorePosition = 3;
			syncObjectDisposed = previousOutput.Width;
			currentQuery = previousOutput.Height;
			logHeader = ((previousOutput.ImageStream as PdfImageStream).Strips[0]);
		}

		internal override void ClearSymbol(int[] previousOutput, int activeLock, int lastNames, int firstColor, int rootSession)
		{
			variableHeader.ShowQueue(lastNames + logCache, firstColor + parentReason, rootSession);
			int[] sums = new int[3];
			int offset = 0;
			uint freeDisk = nextCategory.FreeDisk;
			int kernelLimit = (int)freeDisk << 8;
			// The window starts at the coordinate plus 128, less half of FreeDisk times lastPath
			// for columns or childGenerator for rows; taps stop when the table index reaches
			// FreeDisk << 8.
			int offsetX = ((int)freeDisk * lastPath) >> 1;
			int offsetY = ((int)freeDisk * childGenerator) >> 1;
			short[] batchBuildMethod = nextCategory.BatchBuildMethod;
			do
			{
				variableHeader.RegisterAssembly(ref lastNames, ref firstColor);
				lastNames += windowMap - offsetX;
				firstColor += previousFont - offsetY;
				sums[0] = (sums[1] = (sums[2] = 8192));
				int row = firstColor >> 8;
				int weightY = ((255 - (firstColor & 255)) * pathCache) >> 8;
				int weightTotal = 0;
				int column = lastNames >> 8;
				// The starting column index is (255 - fraction) * uriID >> 8; fraction 0 with
				// uriID 256 gives 255, and each next column adds uriID.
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
						// Rows are read bottom-up, and a clamped tap still adds its weight, so
						// edge pixels repeat outward.
						offset = ((((currentQuery - clampedRow - 1) * syncObjectDisposed + clampedColumn) * propStorePosition));
						// Adding 8192 before shifting by 14 rounds the product of the row and
						// column table entries divided by 16384.
						int weight = (rowWeight * batchBuildMethod[weightX] + 8192) >> nextLock;
						sums[0] += ((logHeader[offset]) * weight);
						sums[1] += ((logHeader[offset + 1]) * weight);
						sums[2] += ((logHeader[offset + 2]) * weight);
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
				// Table entries may be negative, so the averaged channels are clamped to 0..255
				// below.
				sums[0] /= weightTotal;
				sums[1] /= weightTotal;
				sums[2] /= weightTotal;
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
				// Alpha depends only on opacity: 255 gives (255 * 255 + 255) >> 8 = 255.
				previousOutput[activeLock] = ((255 * outputInstance + 255 >> 8 << 24) + (sums[0] << 16) + (sums[1] << 8) + sums[2]);
				activeLock++;
				variableHeader = DriveInvoker.RebuildTextFile(variableHeader);
				rootSession--;
			}
			while (rootSession > 0);
		}
	}
}
