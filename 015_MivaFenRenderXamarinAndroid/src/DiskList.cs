/*
 * Works like the palette sampler, but reads three colour bytes per pixel straight from the image's
 * first strip. It clamps window rows and columns to the image so that cells outside repeat the
 * border. The output alpha does not depend on the image and comes only from nameLength.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class DiskList : ActivatorList
	{
		protected byte[] syncObjectCount;
		protected int categoryHeader;
		protected int lastName;
		protected int activeCaption = 14;
		internal DiskList(MivaFen.Content.PdfVisualImage image, DeviceDictionary mapping, SymbolStream filter, byte alpha) : base(image, mapping, filter, alpha)
		{
			this.nextName = 3;
			this.categoryHeader = image.Width;
			this.lastName = image.Height;
			this.syncObjectCount = (image.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
		}
		internal override void CleanTeltanex(int[] pixels, int offset, int x, int y, int count)
		{
			// The x and y parameters are reused for mapped fixed-point positions once the mapping
			// is set up.
			this.currentPropStore.DeleteAction((double)x + this.generatorInstance, (double)y + this.lineDisposed, count);
			int[] accum = new int[3];
			int index = 0;
			int scale = (int)this.uriToken.CopyResource;
			int limit = scale << 8;
			int offsetX = scale * this.currentWindow >> 1;
			int offsetY = scale * this.valuesDisposed >> 1;
			short[] weights = this.uriToken.QuoteDisk;
			do
			{
				this.currentPropStore.CopyAddin(ref x, ref y);
				x += this.filterList - offsetX;
				y += this.activeOptions - offsetY;
				accum[0] = (accum[1] = (accum[2] = 8192));
				int startRow = y >> 8;
				int weightY = (255 - (y & 255)) * this.parentFont >> 8;
				int weightSum = 0;
				int startColumn = x >> 8;
				int weightX = (255 - (x & 255)) * this.wrapperInitialized >> 8;
				int startWeightX = weightX;
				int column = startColumn;
				int row = startRow;
				while (true)
				{
					// Clamping happens per cell, so a window hanging over an edge weights the
					// border pixel several times.
					int clampedRow = row;
					if (clampedRow < 0)
					{
						clampedRow = 0;
					}
					else
					{
						if (clampedRow >= this.lastName)
						{
							clampedRow = this.lastName - 1;
						}
					}
					int rowWeight = (int)weights[weightY];
					weightX = startWeightX;
					while (true)
					{
						int clampedColumn = column;
						if (clampedColumn < 0)
						{
							clampedColumn = 0;
						}
						else
						{
							if (clampedColumn >= this.categoryHeader)
							{
								clampedColumn = this.categoryHeader - 1;
							}
						}
						// Row order is flipped; with width 10, height 5, row 0 and column 2, the
						// index is ((4 * 10) + 2) * 3 = 126.
						index = ((this.lastName - clampedRow - 1) * this.categoryHeader + clampedColumn) * this.nextName;
						// Row and column table entries are multiplied, rounded, and shifted down
						// by activeCaption (14) bits.
						int weight = rowWeight * (int)weights[weightX] + 8192 >> this.activeCaption;
						accum[0] += (int)this.syncObjectCount[index] * weight;
						accum[1] += (int)this.syncObjectCount[index + 1] * weight;
						accum[2] += (int)this.syncObjectCount[index + 2] * weight;
						weightSum += weight;
						weightX += this.wrapperInitialized;
						if (weightX >= limit)
						{
							break;
						}
						column++;
					}
					weightY += this.parentFont;
					if (weightY >= limit)
					{
						break;
					}
					column = startColumn;
					row++;
				}
				// Dividing by the summed weights normalises each channel before it is clamped to
				// 0..255.
				accum[0] /= weightSum;
				accum[1] /= weightSum;
				accum[2] /= weightSum;
				if (accum[0] < 0)
				{
					accum[0] = 0;
				}
				if (accum[1] < 0)
				{
					accum[1] = 0;
				}
				if (accum[2] < 0)
				{
					accum[2] = 0;
				}
				if (accum[0] > 255)
				{
					accum[0] = 255;
				}
				if (accum[1] > 255)
				{
					accum[1] = 255;
				}
				if (accum[2] > 255)
				{
					accum[2] = 255;
				}
				// Alpha is fixed per call: nameLength 255 gives (65025 + 255) >> 8 = 255, and
				// nameLength 0 gives 0.
				pixels[offset] = (255 * this.nameLength + 255 >> 8 << 24) + (accum[0] << 16) + (accum[1] << 8) + accum[2];
				offset++;
				this.currentPropStore = DeviceDictionary.QuotePath(this.currentPropStore);
				count--;
			}
			while (count > 0);
		}
	}
}
