/*
 * Resamples an RGB image stored three bytes per pixel with a separable weighted kernel and writes
 * packed ARGB values whose alpha comes from the opacity byte. For each destination pixel,
 * RegisterToolbox reads the fixed-point source position and shifts it back by fixed offsets. It
 * then walks rows and columns, stepping through a shared signed weight table and clamping each
 * sample to the image. Finally it divides the weighted channel sums by the total weight.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	class LineEditor : ContextEditor
	{
		protected byte[] outputLength;

		protected int logPosition;
		protected int firstPropStore;

		/// <summary>
		/// Right shift that brings the product of two table weights back to weight scale.
		/// </summary>
		protected int syncObject = 14;

		internal LineEditor (PdfVisualImage previousMessage, ActivatorInfo firstColor, ClientService generatorList, byte queryInstance)
			: base (previousMessage, firstColor, generatorList, queryInstance)
		{
			this.uriHeader = 3;
			this.logPosition = previousMessage.Width;
			this.firstPropStore = previousMessage.Height;
			this.outputLength = (previousMessage.ImageStream as PdfImageStream).Strips [0];
		}

		internal override void RegisterToolbox (int[] previousMessage, int firstColor, int generatorList, int queryInstance, int nextCategory)
		{
			this.childId.SearchClient (generatorList + currentQuery, queryInstance + uriDisposed, nextCategory);
			int[] sum = new int[3];
			int index = 0;
			uint radius = this.managerCollection.FindView;
			int limit = (int)radius << 8;
			int offsetX = ((int)radius * cancelHandle) >> 1;
			int offsetY = ((int)radius * addressID) >> 1;
			short[] weights = this.managerCollection.UncheckPlugin;
			do {
				this.childId.PrintCondition (ref generatorList, ref queryInstance);
				generatorList += parentPropStore - offsetX;
				queryInstance += currentTimer - offsetY;
				// Channels start at 1 << 13 rather than zero; that bias is divided by total along
				// with the samples.
				sum [0] = sum [1] = sum [2] = 1 << 13;
				int row = queryInstance >> 8;
				// Table indices start from the fraction's complement; fraction 0 with urlAvailable
				// 256 gives (255 * 256) >> 8 = 255.
				int rowWeight = ((255 - (queryInstance & 255)) * urlAvailable) >> 8;
				int total = 0;
				int column = generatorList >> 8;
				int columnWeight = ((255 - (generatorList & 255)) * reasonList) >> 8;
				int firstColumnWeight = columnWeight;
				int startColumn = column;
				int clampedColumn = startColumn;
				int clampedRow = row;
				for (; ; ) {
					clampedRow = row;
					// Clamping repeats edge pixels, so a kernel reaching past the border reads the
					// outermost row or column.
					if (clampedRow < 0) {
						clampedRow = 0;
					} else if (clampedRow >= this.firstPropStore) {
						clampedRow = this.firstPropStore - 1;
					}
					int rowFactor = weights [rowWeight];
					for (columnWeight = firstColumnWeight; ; ) {
						clampedColumn = column;
						if (clampedColumn < 0) {
							clampedColumn = 0;
						} else if (clampedColumn >= this.logPosition) {
							clampedColumn = this.logPosition - 1;
						}
						// Rows are read flipped, as Height - row - 1, at three bytes per pixel.
						index = ((((this.firstPropStore - clampedRow - 1) * this.logPosition) + clampedColumn) * this.uriHeader);

						int weight = (rowFactor * weights [columnWeight] + (1 << 13)) >> this.syncObject;
						sum [0] += outputLength [index] * weight;
						sum [1] += outputLength [index + 1] * weight;
						sum [2] += outputLength [index + 2] * weight;
						total += weight;

						columnWeight += reasonList;
						if (columnWeight >= limit) {
							break;
						}
						++column;
					}
					rowWeight += urlAvailable;
					if (rowWeight >= limit) {
						break;
					}
					column = startColumn;
					++row;
				}
				sum [0] /= total;
				sum [1] /= total;
				sum [2] /= total;
				// Signed weights can push averages outside 0..255, so each channel is clamped.
				if (sum [0] < 0) {
					sum [0] = 0;
				}
				if (sum [1] < 0) {
					sum [1] = 0;
				}
				if (sum [2] < 0) {
					sum [2] = 0;
				}
				if (sum [0] > 255) {
					sum [0] = 255;
				}
				if (sum [1] > 255) {
					sum [1] = 255;
				}
				if (sum [2] > 255) {
					sum [2] = 255;
				}
				// Opacity 255 gives (65025 + 255) >> 8 = 255, and opacity 128 gives 32895 >> 8 =
				// 128.
				int alpha = ((255 * this.containerEnabled + 255) >> 8) << 24;
				previousMessage [firstColor] = alpha + (sum [0] << 16) + (sum [1] << 8) + sum [2];
				++firstColor;
				this.childId = ActivatorInfo.AddConnection (this.childId);
			} while (--nextCategory > 0);
		}
	}
}
