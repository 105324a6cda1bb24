/*
 * Resamples palette-indexed images with the separable kernel from nextCategory.BatchBuildMethod:
 * each tap gets its index from CloseContext, looks up four R, G, B, A bytes in the palette, and
 * adds them weighted by the product of its row and column table entries. The sums are divided by
 * the total weight, clamped and packed as ARGB with alpha scaled by opacity. CloseContext returns
 * 0 here, so the palette's first entry is read unless a subclass overrides it.
 */
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class MenuScope : ProjectService
	{
		protected byte[] logHeader;

		protected int syncObjectDisposed;

		protected int currentQuery;

		protected byte[] nameAvailable;

		protected int nextLock = 14;

		internal MenuScope(Content.PdfVisualImage previousOutput, DriveInvoker activeLock, StubInfo lastNames, byte[] firstColor, byte rootSession)
			: base(previousOutput, activeLock,lastNames, rootSession)
		{
			propStorePosition = 1;
			nameAvailable =firstColor;
			syncObjectDisposed = previousOutput.Width;
			currentQuery = previousOutput.Height;
			logHeader = ((previousOutput.ImageStream as PdfImageStream).Strips[0]);
		}

		/// <summary>
		/// Receives the column and the flipped row without clamping, so overrides must keep the
		/// indices inside the image.
		/// </summary>
		internal virtual int CloseContext(int previousOutput, int activeLock)
		{
			return 0;
		}

		internal virtual void PrintDatabase(int previousOutput, int activeLock, int lastNames, int firstColor, byte[] rootSession)
		{
		}

		internal override void ClearSymbol(int[] previousOutput, int activeLock, int lastNames, int firstColor, int rootSession)
		{
			variableHeader.ShowQueue(lastNames + logCache, firstColor + parentReason, rootSession);
			int[] sums = new int[4];
			int paletteIndex = 0;
			uint freeDisk = nextCategory.FreeDisk;
			int kernelLimit = (int)freeDisk << 8;
			int offsetX = ((int)freeDisk * lastPath) >> 1;
			int offsetY = ((int)freeDisk * childGenerator) >> 1;
			short[] batchBuildMethod = nextCategory.BatchBuildMethod;
			do
			{
				variableHeader.RegisterAssembly(ref lastNames, ref firstColor);
				lastNames += windowMap - offsetX;
				firstColor += previousFont - offsetY;
				sums[0] = (sums[1] = (sums[2] = (sums[3] = 8192)));
				int row = firstColor >> 8;
				// Table indices start from the fractional coordinate, e.g. fraction 0 with
				// pathCache 256 gives 255, and step by pathCache per row and uriID per column
				// until they reach FreeDisk << 8.
				int weightY = ((255 - (firstColor & 255)) * pathCache) >> 8;
				int weightTotal = 0;
				int column = lastNames >> 8;
				int weightX = ((255 - (lastNames & 255)) * uriID) >> 8;
				int startWeightX = weightX;
				// Each tap's index is fetched before its weight is used, and fetched again after
				// the column or row advances.
				paletteIndex = CloseContext(column, currentQuery - row - 1);
				int currentColumn = column;
				int currentRow = row;
				while (true)
				{
					int rowWeight = batchBuildMethod[weightY];
					weightX = startWeightX;
					while (true)
					{
						// Adding 8192 before shifting by 14 rounds the product of the two table
						// entries divided by 16384.
						int weight = (rowWeight * batchBuildMethod[weightX] + 8192) >> nextLock;
						sums[0] += nameAvailable[paletteIndex * 4] * weight;
						sums[1] += nameAvailable[paletteIndex * 4 + 1] * weight;
						sums[2] += nameAvailable[paletteIndex * 4 + 2] * weight;
						sums[3] += nameAvailable[paletteIndex * 4 + 3] * weight;
						weightTotal += weight;
						weightX += uriID;
						if (weightX >= kernelLimit)
						{
							break;
						}
						currentColumn++;
						paletteIndex = CloseContext(currentColumn, currentQuery - currentRow - 1);
					}
					weightY += pathCache;
					if (weightY >= kernelLimit)
					{
						break;
					}
					currentColumn = column;
					currentRow++;
					paletteIndex = CloseContext(currentColumn, currentQuery - currentRow - 1);
				}
				sums[0] /= weightTotal;
				sums[1] /= weightTotal;
				sums[2] /= weightTotal;
				sums[3] /= weightTotal;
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
				// Alpha is clamped first, then scaled: opacity 128 turns 255 into (255 * 128 +
				// 255) >> 8 = 128.
				sums[3] = sums[3] * outputInstance + 255 >> 8;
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
				previousOutput[activeLock] = (sums[3] << 24) + (sums[0] << 16) + (sums[1] << 8) + sums[2];
				activeLock++;
				variableHeader = DriveInvoker.RebuildTextFile(variableHeader);
				rootSession--;
			}
			while (rootSession > 0);
		}
	}
}
