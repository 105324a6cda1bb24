/*
 * Fills a run of ARGB pixels from a palette-indexed image, taking a weighted sum of source cells
 * per pixel. The inherited mapping supplies fixed-point positions with 8 fraction bits, and the
 * uriToken table supplies the weights. Colour bytes come from the four-byte colour table at the
 * index RebuildStub returns; here that is 0, so derived classes supply the lookup.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class ConnectionCollection : ActivatorList
	{
		protected byte[] syncObjectCount;
		protected int categoryHeader;
		protected int lastName;
		protected byte[] previousId;
		protected int activeCaption = 14;
		internal ConnectionCollection(MivaFen.Content.PdfVisualImage image, DeviceDictionary mapping, SymbolStream filter, byte[] colorTable, byte alpha) : base(image, mapping, filter, alpha)
		{
			this.nextName = 1;
			this.previousId = colorTable;
			this.categoryHeader = image.Width;
			this.lastName = image.Height;
			this.syncObjectCount = (image.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
		}
		internal virtual int RebuildStub(int column, int row)
		{
			return 0;
		}
		internal virtual void CloneVector(int first, int second, int third, int fourth, byte[] data)
		{
		}
		/// <summary>
		/// Only the mapping setup reads the incoming x and y; after that, both hold mapped
		/// fixed-point positions.
		/// </summary>
		internal override void CleanTeltanex(int[] pixels, int offset, int x, int y, int count)
		{
			this.currentPropStore.DeleteAction((double)x + this.generatorInstance, (double)y + this.lineDisposed, count);
			int[] accum = new int[4];
			int index = 0;
			int scale = (int)this.uriToken.CopyResource;
			// The weight-table index stops the window once it reaches scale << 8.
			int limit = scale << 8;
			int offsetX = scale * this.currentWindow >> 1;
			int offsetY = scale * this.valuesDisposed >> 1;
			short[] weights = this.uriToken.QuoteDisk;
			do
			{
				this.currentPropStore.CopyAddin(ref x, ref y);
				x += this.filterList - offsetX;
				y += this.activeOptions - offsetY;
				accum[0] = (accum[1] = (accum[2] = (accum[3] = 8192)));
				int startRow = y >> 8;
				// The first weight index comes from the fraction byte: with y & 255 at 64 and
				// parentFont 256, it is (191 * 256) >> 8 = 191.
				int weightY = (255 - (y & 255)) * this.parentFont >> 8;
				int weightSum = 0;
				int startColumn = x >> 8;
				int weightX = (255 - (x & 255)) * this.wrapperInitialized >> 8;
				int startWeightX = weightX;
				// Rows are flipped, so source row r is looked up as lastName - r - 1, and row 0
				// reads the last stored row.
				index = this.RebuildStub(startColumn, this.lastName - startRow - 1);
				int column = startColumn;
				int row = startRow;
				while (true)
				{
					int rowWeight = (int)weights[weightY];
					weightX = startWeightX;
					while (true)
					{
						// A cell's weight is the row entry times the column entry, rounded and
						// shifted down by activeCaption (14) bits.
						int weight = rowWeight * (int)weights[weightX] + 8192 >> this.activeCaption;
						accum[0] += (int)this.previousId[index * 4] * weight;
						accum[1] += (int)this.previousId[index * 4 + 1] * weight;
						accum[2] += (int)this.previousId[index * 4 + 2] * weight;
						accum[3] += (int)this.previousId[index * 4 + 3] * weight;
						weightSum += weight;
						weightX += this.wrapperInitialized;
						if (weightX >= limit)
						{
							break;
						}
						column++;
						index = this.RebuildStub(column, this.lastName - row - 1);
					}
					weightY += this.parentFont;
					if (weightY >= limit)
					{
						break;
					}
					column = startColumn;
					row++;
					index = this.RebuildStub(column, this.lastName - row - 1);
				}
				// Dividing by the summed weights normalises each channel before it is clamped to
				// 0..255.
				accum[0] /= weightSum;
				accum[1] /= weightSum;
				accum[2] /= weightSum;
				accum[3] /= weightSum;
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
				if (accum[3] < 0)
				{
					accum[3] = 0;
				}
				if (accum[3] > 255)
				{
					accum[3] = 255;
				}
				// Alpha is scaled by nameLength: with alpha 255 and nameLength 128, (32640 + 255)
				// >> 8 gives 128.
				accum[3] = accum[3] * this.nameLength + 255 >> 8;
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
				pixels[offset] = (accum[3] << 24) + (accum[0] << 16) + (accum[1] << 8) + accum[2];
				offset++;
				// Advances the mapping to the next output pixel.
				this.currentPropStore = DeviceDictionary.QuotePath(this.currentPropStore);
				count--;
			}
			while (count > 0);
		}
	}
}
