/*
 * Resamples a three-byte-per-pixel image through a separable filter kernel into packed 32-bit
 * pixels with constant alpha. For each output pixel the nested loops walk source rows and columns,
 * stepping table indices by generatorDisposed and lastKeywords until they reach size << 8. They
 * clamp texels to the edges and accumulate weighted bytes, which are then divided by the total
 * weight.
 */
using MivaFen.Content;
using MivaFen.Core;


namespace MivaFen.Render.Xamarin.Mac
{
	internal  class ToolbarTable : DriveList
	{
		#region Fields

		protected byte[] userDataMap;
		protected int lastContainer;
		protected int versionInitialized;
		/// <summary>
		/// Right shift applied to each product of two table weights, with 8192 added first for
		/// rounding.
		/// </summary>
		protected int fontInitialized = 14;

		#endregion // Fields


		#region Constructors and Destructor

		internal ToolbarTable (PdfVisualImage image, MenuEventArgs mapper, FunctionLoader kernel, byte alpha) : base (image, mapper, kernel, alpha)
		{
			lockAvailable = 3;

			lastContainer = image.Width;
			versionInitialized = image.Height;

			userDataMap = (image.ImageStream as PdfImageStream).Strips[0];
		}

		#endregion // Constructors and Destructor


		#region Methods

		internal override void ReduceAspect (int[] pixels, int offset, int x, int y, int count)
		{
			handlerID.ClearImage (x + lineLength, y + categoryPosition, count);
			int[] sum = new int[3];
			int index = 0;
			uint size = variableInitialized.ReplaceTemplate;
			// limit ends the weight walk; shiftX and shiftY move the start back by half of size
			// scaled by versionHeader and pathID.
			int limit = (int)size << 8, shiftX = ((int)size * versionHeader) >> 1, shiftY = ((int)size * pathID) >> 1;
			short[] weights = variableInitialized.FormatLine;
			do {
				int firstRow, rowWeightIndex, total, firstColumn, columnWeightIndex, firstColumnWeightIndex, column;
				int row, clampedColumn, clampedRow, rowWeight, weight;
				// The x and y parameters are overwritten with mapped positions, because ClearImage
				// has already used the span start.
				handlerID.ReplaceTemplate (ref x, ref y);
				x += idCache - shiftX;
				y += containerList - shiftY;
				sum [0] = sum [1] = sum [2] = 8192;
				firstRow = y >> 8;
				rowWeightIndex = ((255 - (y & 255)) * generatorDisposed) >> 8;
				total = 0;
				firstColumn = x >> 8;
				columnWeightIndex = ((255 - (x & 255)) * lastKeywords) >> 8;
				firstColumnWeightIndex = columnWeightIndex;
				column = firstColumn;
				row = firstRow;
				for (;;) {
					clampedRow = row;
					if (clampedRow < 0)
						clampedRow = 0;
					else if (clampedRow >= versionInitialized)
						clampedRow = versionInitialized - 1;
					rowWeight = weights [rowWeightIndex];
					columnWeightIndex = firstColumnWeightIndex;
					for (;;) {
						clampedColumn = column;
						if (clampedColumn < 0)
							clampedColumn = 0;
						else if (clampedColumn >= lastContainer)
							clampedColumn = lastContainer - 1;

						// The row is flipped so source row 0 reads the last stored row; each texel
						// takes three bytes.
						index = ((versionInitialized - clampedRow - 1) * lastContainer + clampedColumn) * lockAvailable;
						weight = ((rowWeight * weights [columnWeightIndex]) + 8192) >> fontInitialized;

						sum [0] += userDataMap [index] * weight;
						sum [1] += userDataMap [index + 1] * weight;
						sum [2] += userDataMap [index + 2] * weight;
						total += weight;

						columnWeightIndex += lastKeywords;
						if (columnWeightIndex >= limit)
							break;
						column++;
					}
					rowWeightIndex += generatorDisposed;
					if (rowWeightIndex >= limit)
						break;
					column = firstColumn;
					row++;
				}
				// Normalises by the summed weights, then clamps, since signed weights can push
				// values outside 0..255.
				sum [0] /= total;
				sum [1] /= total;
				sum [2] /= total;
				if (sum [0] < 0)
					sum [0] = 0;
				if (sum [1] < 0)
					sum [1] = 0;
				if (sum [2] < 0)
					sum [2] = 0;
				if (sum [0] > 255)
					sum [0] = 255;
				if (sum [1] > 255)
					sum [1] = 255;
				if (sum [2] > 255)
					sum [2] = 255;
				// Parses as ((255*generatorInitialized + 255) >> 8) << 24; a constant of 128 gives
				// 32895 >> 8 = 128.
				pixels [offset] = (255 * generatorInitialized + 255 >> 8 << 24) + (sum [0] << 16) + (sum [1] << 8) + sum [2];
				offset++;
				handlerID = MenuEventArgs.ResolveProcess (handlerID);
				count--;
			} while (count > 0);
		}

		#endregion // Methods
	}
}
