/*
 * Resamples a three-byte-per-pixel image, stored bottom row first, through the filter kernel set
 * up by LineCollection. For each output pixel it walks the rows and columns of the footprint,
 * weighting each clamped sample by the product of a row weight and a column weight from the table.
 * It then divides by the total weight, clamps to 0..255 and packs the result under a constant
 * alpha.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class RegistryCollection : LineCollection
	{
		internal RegistryCollection(PdfVisualImage image, AssistantAttribute transformation, DialogList filter, byte alpha) : base(image, transformation, filter, alpha)
		{
			this.lockCount = 3;
			this.previousNames = image.Width;
			this.firstPropStore = image.Height;
			this.currentValues = ((PdfImageStream)image.ImageStream).Strips[0];
		}

		internal override void ReplaceGroup(int[] pixels, int offset, int x, int y, int count)
		{
			// ResolvePlugin must have run first. Until then lineCache and valuesAvailable are
			// zero, and the index walks below would never reach limit.
			this.logMap.ToggleBuilder((double)x + this.variablePosition, (double)y + this.nodeDisposed, count);
			int[] sums = new int[3];
			uint support = this.variableDisposed.DisconnectPartition;
			// Table indices run from their start up to limit (support << 8). offsetX and offsetY
			// move the position back by half of support times the step.
			int limit = (int)support << 8;
			int offsetX = (int)support * this.urlPosition >> 1;
			int offsetY = (int)support * this.parentPropStore >> 1;
			short[] weights = this.variableDisposed.DisposeMenuItem;
			do
			{
				// The x and y parameters are reused to hold the fixed-point source position.
				this.logMap.ClonePackage(ref x, ref y);
				x += this.nameLength - offsetX;
				y += this.outputLength - offsetY;
				sums[0] = (sums[1] = (sums[2] = 8192));
				int firstRow = y >> 8;
				// The starting index comes from the fractional position. With lineCache 256,
				// fraction 0 and support 2, the rows use indices 255 and 511, and then 767 reaches
				// limit 512.
				int weightY = (255 - (y & 255)) * this.lineCache >> 8;
				int weightSum = 0;
				int firstColumn = x >> 8;
				int firstWeightX = (255 - (x & 255)) * this.valuesAvailable >> 8;
				int sourceRow = firstRow;
				int sourceColumn = firstColumn;
				while (true)
				{
					int row = sourceRow;
					if (row < 0)
					{
						row = 0;
					}
					else if (row >= this.firstPropStore)
					{
						row = this.firstPropStore - 1;
					}
					int rowWeight = (int)weights[weightY];
					int weightX = firstWeightX;
					while (true)
					{
						int column = sourceColumn;
						if (column < 0)
						{
							column = 0;
						}
						else if (column >= this.previousNames)
						{
							column = this.previousNames - 1;
						}
						int index = ((this.firstPropStore - row - 1) * this.previousNames + column) * this.lockCount;
						// Multiplies the row and column entries, then shifts the product down by
						// activeSession (14) bits with rounding.
						int weight = rowWeight * (int)weights[weightX] + 8192 >> this.activeSession;
						sums[0] += (int)this.currentValues[index] * weight;
						sums[1] += (int)this.currentValues[index + 1] * weight;
						sums[2] += (int)this.currentValues[index + 2] * weight;
						weightSum += weight;
						weightX += this.valuesAvailable;
						// The first column is always sampled, and the walk stops once the next
						// index would reach limit.
						if (weightX >= limit)
						{
							break;
						}
						sourceColumn++;
					}
					weightY += this.lineCache;
					if (weightY >= limit)
					{
						break;
					}
					sourceColumn = firstColumn;
					sourceRow++;
				}
				// Normalises by the total weight; the clamps below keep each channel within a
				// byte.
				sums[0] = sums[0] / weightSum;
				sums[1] = sums[1] / weightSum;
				sums[2] = sums[2] / weightSum;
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
				// Alpha is (255 * colorDisposed + 255) >> 8, which equals colorDisposed for every
				// byte value; for example, 128 gives 32895 >> 8 = 128.
				pixels[offset] = (255 * (int)this.colorDisposed + 255 >> 8 << 24) + (sums[0] << 16) + (sums[1] << 8) + sums[2];
				offset++;
				this.logMap = AssistantAttribute.SearchDeployment(this.logMap);
				count--;
			}
			while (count > 0);
		}

		protected byte[] currentValues;

		protected int previousNames;

		protected int firstPropStore;

		protected int activeSession = 14;
	}
}
