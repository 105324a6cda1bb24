/*
 * Resamples a three-byte-per-pixel image into packed ARGB integers, using the raw bytes of the
 * image stream's first strip. For each output pixel, ShowMenuItem maps the position through the
 * parentTimer transform and sums weighted samples over a filter window. The weights come from the
 * activeManager table. It then divides by the total weight, clamps each channel and adds a
 * constant alpha. Rows are read bottom-up, and samples outside the image repeat the nearest edge
 * pixel.
 */
using MivaFen.Content;
using MivaFen.Core;
namespace MivaFen.Render.Win
{
	internal class AspectToken : ConfigLayout
	{
		internal AspectToken(PdfVisualImage image, WindowEditor matrix, ConditionSite clippingBbox, byte alpha) : base(image, matrix, clippingBbox, alpha)
		{
			this.currentCategory = 3;
			this.outputDisposed = image.Width;
			this.dataList = image.Height;
			this.variableHeader = (image.ImageStream as PdfImageStream).Strips[0];
		}

		internal override void ShowMenuItem(int[] buffer, int offset, int x, int y, int count)
		{
			this.parentTimer.EditMethod(x + this.childOutput, y + this.rootLog, count);
			int[] sums = new int[3];
			int sourceIndex = 0;
			// Positions use 8 fractional bits, so weightLimit is the filter size in those same
			// units. Both weight indexes stop once they reach it.
			uint filterSize = this.activeManager.ResolveStore;
			int weightLimit = (int)filterSize << 8;
			// Half the filter extent, subtracted from the mapped position so the window is centred
			// on it.
			int xOffset = (int)filterSize * this.previousNode >> 1;
			int yOffset = (int)filterSize * this.urlHandle >> 1;
			short[] weights = this.activeManager.PrintFile;
			// A do-while loop, so at least one pixel is written even when count is 0 or less.
			do
			{
				this.parentTimer.BuildReference(ref x, ref y);
				x += this.wrapperMap - xOffset;
				y += this.colorInstance - yOffset;
				// Each channel sum starts at 8192 before the weighted samples are added and the
				// total is divided.
				sums[0] = (sums[1] = (sums[2] = 8192));
				int row = y >> 8;
				// The index starts at the complement of y's fractional byte. For a fraction of 64,
				// it is 191*syncObjectLength>>8.
				int rowWeight = (255 - (y & 255)) * this.syncObjectLength >> 8;
				int weightSum = 0;
				int firstColumn = x >> 8;
				int firstColumnWeight = (255 - (x & 255)) * this.keywords >> 8;
				int column = firstColumn;
				while (true)
				{
					int sourceRow = row;
					if (sourceRow < 0)
					{
						sourceRow = 0;
					}
					else if (sourceRow >= this.dataList)
					{
						sourceRow = this.dataList - 1;
					}
					int rowFactor = (int)weights[rowWeight];
					int columnWeight = firstColumnWeight;
					while (true)
					{
						int sourceColumn = column;
						if (sourceColumn < 0)
						{
							sourceColumn = 0;
						}
						else if (sourceColumn >= this.outputDisposed)
						{
							sourceColumn = this.outputDisposed - 1;
						}
						// Row 0 maps to the last stored row. With width 10 and height 4, row 0 and
						// column 2 give ((4-0-1)*10+2)*3=96.
						sourceIndex = ((this.dataList - sourceRow - 1) * this.outputDisposed + sourceColumn) * this.currentCategory;
						// The 8192 rounds the product before the shift, which is 14 by default.
						int weight = rowFactor * (int)weights[columnWeight] + 8192 >> this.nodeAvailable;
						sums[0] += (int)this.variableHeader[sourceIndex] * weight;
						sums[1] += (int)this.variableHeader[sourceIndex + 1] * weight;
						sums[2] += (int)this.variableHeader[sourceIndex + 2] * weight;
						weightSum += weight;
						columnWeight += this.keywords;
						if (columnWeight >= weightLimit)
						{
							break;
						}
						column++;
					}
					rowWeight += this.syncObjectLength;
					if (rowWeight >= weightLimit)
					{
						break;
					}
					column = firstColumn;
					row++;
				}
				// If every weight rounds to zero, weightSum is 0 and this division throws
				// DivideByZeroException.
				sums[0] /= weightSum;
				sums[1] /= weightSum;
				sums[2] /= weightSum;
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
				if (sums[0] >= 255)
				{
					sums[0] = 255;
				}
				if (sums[1] >= 255)
				{
					sums[1] = 255;
				}
				if (sums[2] >= 255)
				{
					sums[2] = 255;
				}
				// Alpha is (255*generatorEnabled+255)>>8: 255 gives 255 and 0 gives 0, in the top
				// byte above R, G, B.
				buffer[offset] = ((255 * this.generatorEnabled + 255 >> 8 << 24) + (sums[0] << 16) + (sums[1] << 8) + sums[2]);
				offset++;
				this.parentTimer = WindowEditor.DisposeDrive(this.parentTimer);
				count--;
			}
			while (count > 0);
		}

		/// <summary>
		/// Pixel bytes of the first strip, three per pixel.
		/// </summary>
		protected byte[] variableHeader;

		/// <summary>
		/// Image width in pixels, used both to clamp columns and as the row stride.
		/// </summary>
		protected int outputDisposed;

		/// <summary>
		/// Image height, used to clamp rows and to flip the row order.
		/// </summary>
		protected int dataList;

		/// <summary>
		/// Right shift applied to each row-times-column weight product.
		/// </summary>
		protected int nodeAvailable = 14;
	}
}
