/*
 * Resamples a four-byte-per-pixel image, stored bottom row first, through the filter kernel set up
 * by LineCollection, blending all four bytes with the same weights. For each output pixel it walks
 * the footprint rows and columns from the weight-table indices, normalises by the total weight,
 * clamps each channel to 0..255 and scales the fourth by the constant alpha. When a soft mask is
 * present, it renders the run before resampling, and its low bytes replace every pixel's alpha
 * afterwards.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class StubToken : LineCollection
	{
		internal StubToken(PdfVisualImage image, AssistantAttribute transformation, DialogList filter, byte alpha, MethodEditor softMask) : base(image, transformation, filter, alpha)
		{
			this.lockCount = 4;
			this.previousNames = image.Width;
			this.firstPropStore = image.Height;
			this.softMask = softMask;
			this.currentValues = ((PdfImageStream)image.ImageStream).Strips[0];
		}

		internal override void ReplaceGroup(int[] pixels, int offset, int x, int y, int count)
		{
			// ResolvePlugin must have run first, because the step sizes stay zero until it does.
			this.logMap.ToggleBuilder((double)x + this.variablePosition, (double)y + this.nodeDisposed, count);
			int[] sums = new int[4];
			int startOffset = offset;
			uint support = this.variableDisposed.DisconnectPartition;
			int limit = (int)support << 8;
			int offsetX = (int)support * this.urlPosition >> 1;
			int offsetY = (int)support * this.parentPropStore >> 1;
			short[] weights = this.variableDisposed.DisposeMenuItem;
			// The soft mask renders from the original x and y before the loop overwrites them with
			// source positions.
			int[] maskValues = new int[count];
			if (this.softMask != null)
			{
				this.softMask.ReplaceGroup(maskValues, 0, x, y, count);
			}
			do
			{
				this.logMap.ClonePackage(ref x, ref y);
				// Adds nameLength (128) and subtracts half the footprint on each axis.
				x += this.nameLength - offsetX;
				y += this.outputLength - offsetY;
				sums[0] = (sums[1] = (sums[2] = (sums[3] = 8192)));
				int firstRow = y >> 8;
				// For example, with lineCache 256, fraction 128 and support 2, the rows use
				// indices 127 and 383, and then 639 reaches limit 512.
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
						// Forms the rounded product of the row and column weights, shifted down by
						// activeSession (14) bits.
						int weight = rowWeight * (int)weights[weightX] + 8192 >> this.activeSession;
						sums[0] += (int)this.currentValues[index] * weight;
						sums[1] += (int)this.currentValues[index + 1] * weight;
						sums[2] += (int)this.currentValues[index + 2] * weight;
						sums[3] += (int)this.currentValues[index + 3] * weight;
						weightSum += weight;
						weightX += this.valuesAvailable;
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
				// Normalises by the total weight before each channel is clamped to 0..255.
				sums[0] = sums[0] / weightSum;
				sums[1] = sums[1] / weightSum;
				sums[2] = sums[2] / weightSum;
				sums[3] = sums[3] / weightSum;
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
				// Alpha is (sums[3] * colorDisposed + 255) >> 8, so a blended 200 with
				// colorDisposed 255 gives (51000 + 255) >> 8 = 200.
				pixels[offset] = (sums[3] * (int)this.colorDisposed + 255 >> 8 << 24) + (sums[0] << 16) + (sums[1] << 8) + sums[2];
				offset++;
				this.logMap = AssistantAttribute.SearchDeployment(this.logMap);
				count--;
			}
			while (count > 0);
			if (this.softMask != null)
			{
				for (int i = 0; i < maskValues.Length; i++)
				{
					// Keeps the low 24 bits. The mask's low byte, scaled by colorDisposed,
					// replaces the resampled alpha.
					pixels[startOffset + i] = (pixels[startOffset + i] & 16777215) + ((maskValues[i] & 255) * (int)this.colorDisposed + 255 >> 8 << 24);
				}
			}
		}

		protected byte[] currentValues;

		protected int previousNames;

		protected int firstPropStore;

		private MethodEditor softMask;

		protected int activeSession = 14;
	}
}
