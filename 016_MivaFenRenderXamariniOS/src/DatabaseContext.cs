/*
 * Resamples a palette-indexed image with a separable weighted kernel and writes one packed ARGB
 * value per destination pixel. For each pixel, RegisterToolbox reads the fixed-point source
 * position from the coordinate mapper. It walks a grid of rows and columns, stepping through a
 * shared weight table, adds up the four palette channels of each sample and divides by the total
 * weight. Palette indices come from the overridable RegisterToolbar, which returns 0 here.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	class DatabaseContext : ContextEditor
	{
		protected byte[] outputLength;

		protected int logPosition;
		protected int firstPropStore;

		protected byte[] keywordsID;

		/// <summary>
		/// Right shift that brings the product of two table weights back to weight scale; with 14,
		/// the added 1 &lt;&lt; 13 rounds to nearest.
		/// </summary>
		protected int syncObject = 14;

		internal DatabaseContext (PdfVisualImage previousMessage, ActivatorInfo firstColor, ClientService generatorList, byte[] queryInstance, byte nextCategory)
			: base (previousMessage, firstColor, generatorList, nextCategory)
		{
			this.uriHeader = 1;
			this.keywordsID = queryInstance;
			this.logPosition = previousMessage.Width;
			this.firstPropStore = previousMessage.Height;
			this.outputLength = (previousMessage.ImageStream as PdfImageStream).Strips [0];
		}

		internal virtual int RegisterToolbar (int previousMessage, int firstColor)
		{
			return 0;
		}

		internal virtual void DetachDomain (int previousMessage, int firstColor, int generatorList, int queryInstance, byte[] nextCategory)
		{
		}

		internal override void RegisterToolbox (int[] previousMessage, int firstColor, int generatorList, int queryInstance, int nextCategory)
		{
			this.childId.SearchClient (generatorList + this.currentQuery, queryInstance + this.uriDisposed, nextCategory);
			int[] sum = new int[4];
			int index = 0;
			uint radius = this.managerCollection.FindView;
			int limit = (int)radius << 8;
			int offsetX = ((int)radius * cancelHandle) >> 1;
			int offsetY = ((int)radius * addressID) >> 1;
			short[] weights = this.managerCollection.UncheckPlugin;
			do {
				this.childId.PrintCondition (ref generatorList, ref queryInstance);
				// Both coordinates move back by the offsets above before the grid's first row and
				// column are taken.
				generatorList += parentPropStore - offsetX;
				queryInstance += currentTimer - offsetY;
				// Each channel starts from 1 << 13 instead of zero, and that bias is divided by
				// total along with the samples.
				sum [0] = sum [1] = sum [2] = sum [3] = 1 << 13;
				int startRow = queryInstance >> 8;
				// Table indices start from the complement of the fraction. With urlAvailable 256,
				// radius 2 and fraction 128, the row index runs 127 and then 383, and 639 ends the
				// loop, so two rows are read.
				int rowWeight = ((255 - (queryInstance & 255)) * urlAvailable) >> 8;
				int total = 0;
				int startColumn = generatorList >> 8;
				int columnWeight = ((255 - (generatorList & 255)) * reasonList) >> 8;
				int firstColumnWeight = columnWeight;
				index = RegisterToolbar (startColumn, this.firstPropStore - startRow - 1);
				int column, row;
				for (column = startColumn, row = startRow; ; ) {
					int rowFactor = weights [rowWeight];
					for (columnWeight = firstColumnWeight; ; ) {
						int weight = (rowFactor * weights [columnWeight] + (1 << 13)) >> this.syncObject;
						sum [0] += keywordsID [index * 4] * weight;
						sum [1] += keywordsID [index * 4 + 1] * weight;
						sum [2] += keywordsID [index * 4 + 2] * weight;
						sum [3] += keywordsID [index * 4 + 3] * weight;
						total += weight;

						columnWeight += reasonList;
						if (columnWeight >= limit) {
							break;
						}
						++column;
						index = RegisterToolbar (column, this.firstPropStore - row - 1);
					}
					rowWeight += urlAvailable;
					if (rowWeight >= limit) {
						break;
					}
					column = startColumn;
					++row;
					index = RegisterToolbar (column, this.firstPropStore - row - 1);
				}
				sum [0] /= total;
				sum [1] /= total;
				sum [2] /= total;
				sum [3] /= total;
				// Table weights are signed shorts, so averages can fall outside 0..255 and are
				// clamped.
				if (sum [0] < 0) {
					sum [0] = 0;
				}
				if (sum [1] < 0) {
					sum [1] = 0;
				}
				if (sum [2] < 0) {
					sum [2] = 0;
				}
				if (sum [3] < 0) {
					sum [3] = 0;
				}
				if (sum [3] > 255) {
					sum [3] = 255;
				}
				// Alpha is scaled by the opacity byte; 255 and 255 give (65025 + 255) >> 8 = 255,
				// and alpha 0 stays 0.
				sum [3] = ((sum [3] * this.containerEnabled) + 255) >> 8;
				if (sum [0] > 255) {
					sum [0] = 255;
				}
				if (sum [1] > 255) {
					sum [1] = 255;
				}
				if (sum [2] > 255) {
					sum [2] = 255;
				}
				previousMessage [firstColor] = (sum [3] << 24) + (sum [0] << 16) + (sum [1] << 8) + sum [2];
				++firstColor;
				this.childId = ActivatorInfo.AddConnection (this.childId);
			} while (--nextCategory > 0);
		}
	}
}
