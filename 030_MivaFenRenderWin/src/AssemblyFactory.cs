/*
 * Resamples a 4-byte-per-pixel image into packed 32-bit pixels for a run of destination entries.
 * For each output pixel, optionsSet supplies a position in 8.8 fixed point. That position selects
 * a block of source pixels, weighted by entries of parentCategory.AllocateDisk. The weighted sums
 * are divided by the total weight and clamped to 0–255, then packed with alpha in the top byte.
 */
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.SupportClasses;
using MivaFen.Rendering.Image;
using MivaFen.Content;

namespace MivaFen.Render.Win
{
	internal class AssemblyFactory : DatabaseInvoker
	{
		/// <summary>
		/// Optional second source; when set, its value for each pixel replaces the alpha byte after
		/// resampling.
		/// </summary>
		private DiskSet alphaFilter;

		protected byte[] filterCollection;
		protected int firstVariable;
		protected int handlerToken;
		/// <summary>
		/// Evaluates to 14, the shift applied to each row weight times column weight; adding 8192
		/// (half of 1 &lt;&lt; 14) first rounds to nearest.
		/// </summary>
		protected int idEnabled = 16 - 2;

		internal AssemblyFactory(PdfVisualImage image, TreeNodeSite mapping, StreamService filter, byte mode, DiskSet alphaFilter)
			: base(image, mapping, filter, mode)
		{
			captionHandle = 4;

			firstVariable = image.Width;
			handlerToken = image.Height;
			this.alphaFilter = alphaFilter;
			// Pixel bytes come from the first strip only, at captionHandle (4) bytes per pixel.
			filterCollection = ((object)image.ImageStream as Core.PdfImageStream).Strips[0];
		}

		internal override void SelectDeployment(int[] destination, int index, int x, int y, int count)
		{
			optionsSet.ChangeSolution((x + propStoreHandle), y + keywordsCount, count);

			int[] color = new int[4];

			int sourceOffset = 0, startIndex = index;

			uint scale = parentCategory.SaveTeltanex;
			// Each weight loop stops once its index reaches scale * 256.
			int limit = (int)scale << 8;
			int offsetX = ((int)scale * activePath) >> 1;
			int offsetY = ((int)scale * keywordsToken) >> 1;

			short[] weights = parentCategory.AllocateDisk;

			int[] alphaValues = new int[count];
			if (alphaFilter != null)
			{
				alphaFilter.SelectDeployment(alphaValues, 0, x, y, count);
			}

			do
			{
				optionsSet.ResolvePane(ref x, ref y);

				x += fontPosition - offsetX;
				y += managerMap - offsetY;

				color[0] = color[1] = color[2] = color[3] = 8192;

				// The integer part picks the first source row and the fraction picks the starting
				// weight index, e.g. y = 0x0340 gives row 3 and index ((255 - 64) *
				// containerHeader) >> 8.
				int startRow = y >> 8;
				int weightY = ((255 - (y & 255)) * containerHeader) >> 8;

				int weightSum = 0;

				int startColumn = x >> 8;
				int weightX = ((255 - (x & 255)) * variableCollection) >> 8;

				int firstWeightX = weightX;
				int column = startColumn;

				int row = startRow;

				int clampedColumn = column;
				int clampedRow = row;
				do
				{
					clampedRow = row;
					// Rows outside the image repeat the edge row; columns are clamped the same
					// way.
					if (clampedRow < 0)
					{
						clampedRow = 0;
					}
					else if (clampedRow >= handlerToken)
					{
						clampedRow = handlerToken - 1;
					}

					int rowWeight = weights[weightY];

					weightX = firstWeightX;
					do
					{
						clampedColumn = column;
						if (clampedColumn < 0)
						{
							clampedColumn = 0;
						}
						else if (clampedColumn >= firstVariable)
						{
							clampedColumn = firstVariable - 1;
						}

						// Rows are read bottom-up: with height 10, row 0 maps to stored row 9.
						sourceOffset = ((handlerToken - clampedRow - 1) * firstVariable + clampedColumn) * captionHandle;

						int weight = ((rowWeight * weights[weightX]) + 8192) >> idEnabled;

						color[0] += filterCollection[sourceOffset] * weight;
						color[1] += filterCollection[sourceOffset + 1] * weight;
						color[2] += filterCollection[sourceOffset + 2] * weight;
						color[3] += filterCollection[sourceOffset + 3] * weight;

						weightSum += weight;

						weightX += variableCollection;
						column += 1;
					}
					while (weightX < limit);

					weightY += containerHeader;
					if (weightY >= limit)
					{
						break;
					}

					column = startColumn;
					row += 1;
				}
				while (true);

				color[0] /= weightSum;
				color[1] /= weightSum;
				color[2] /= weightSum;
				color[3] /= weightSum;

				if (color[0] < 0)
				{
					color[0] = 0;
				}
				if (color[1] < 0)
				{
					color[1] = 0;
				}
				if (color[2] < 0)
				{
					color[2] = 0;
				}
				if (color[3] < 0)
				{
					color[3] = 0;
				}

				if (color[3] > 255)
				{
					color[3] = 255;
				}
				if (color[0] > 255)
				{
					color[0] = 255;
				}
				if (color[1] > 255)
				{
					color[1] = 255;
				}
				if (color[2] > 255)
				{
					color[2] = 255;
				}

				// Alpha is scaled by firstWindow, adding 255 before >> 8, and goes in the top byte
				// with channels 0–2 below it.
				destination[index] = (((color[3] * firstWindow + 255) >> 8) << 24) + (color[0] << 16) + (color[1] << 8) + color[2];

				++index;

				optionsSet = TreeNodeSite.OrderStore(optionsSet);
				count--;
			}
			while (count > 0);

			if (alphaFilter != null)
			{
				for (int i = 0; i < alphaValues.Length; i++)
				{
					// Keeps the RGB bytes and swaps in the filter's low byte as alpha, scaled the
					// same way.
					destination[startIndex + i] = (destination[startIndex + i] & 0xffffff) + ((((alphaValues[i] & 0xff) * firstWindow + 255) >> 8) << 24);
				}
			}
		}
	}
}
