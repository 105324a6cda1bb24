/*
 * Resamples a three-byte-per-pixel bitmap through a filter footprint. For each output pixel it
 * moves back by half the footprint and walks a rectangle of source pixels. It weights each pixel
 * by the product of two entries from the nextCaption table, divides by the total weight, and
 * clamps each channel to 0–255. The pixel bytes, width and height are cached in the constructor.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Resources;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class ReferenceStack : SymbolContext
	{

		protected byte[] captionPosition;

		protected int userDataAvailable;

		protected int generatorCollection;

		/// <summary>
		/// Shift applied to the product of two table weights; the product is rounded by adding
		/// 8192, which is 1 &lt;&lt; 13.
		/// </summary>
		protected int cancelHandle = 14;

		internal ReferenceStack(PdfVisualImage wrapperMap, AddinOptions rootLog, ToolboxSite nextPath, byte windowPosition)
			: base(wrapperMap, rootLog, nextPath, windowPosition)
		{
			timerHeader = 3;
			userDataAvailable = wrapperMap.Width;
			generatorCollection = wrapperMap.Height;
			captionPosition = (wrapperMap.ImageStream as PdfImageStream).Strips[0];
		}

		internal override void ConnectAssistant(int[] wrapperMap, int rootLog, int nextPath, int windowPosition, int managerPosition)
		{
			lineCollection.ShowMenu(nextPath + currentHandler, windowPosition + nextLog, managerPosition);
			int[] sum = new int[3];
			int offset = 0;
			// scale << 8 is the table position at which a row or column walk stops.
			uint scale = nextCaption.ExitTreeNode;
			int limit = (int)scale << 8;
			int stepX = (int)scale * containerToken >> 1;
			int stepY = (int)scale * previousTimer >> 1;
			short[] weights = nextCaption.GeneratePage;
			do
			{
				// nextPath and windowPosition are reused as the fixed-point sample position once
				// ShowMenu has used them.
				lineCollection.SplitComponent(ref nextPath, ref windowPosition);
				nextPath += previousPath - stepX;
				windowPosition += addressInitialized - stepY;
				sum[0] = (sum[1] = (sum[2] = 8192));
				int startY = windowPosition >> 8;
				// Starting table positions come from the inverted fraction: a fraction of 0 gives
				// 255 * step >> 8.
				int weightY = (255 - (windowPosition & 0xFF)) * activeKeywords >> 8;
				int totalWeight = 0;
				int startX = nextPath >> 8;
				int weightX = (255 - (nextPath & 0xFF)) * rootName >> 8;
				int startWeightX = weightX;
				int x = startX;
				int y = startY;
				while (true)
				{
					int clampedY = y;
					if (clampedY < 0)
					{
						clampedY = 0;
					}
					else if (clampedY >= generatorCollection)
					{
						clampedY = generatorCollection - 1;
					}
					// The row weight is looked up once per row; the column walk restarts from
					// startWeightX for each row.
					int rowWeight = weights[weightY];
					weightX = startWeightX;
					while (true)
					{
						int clampedX = x;
						if (clampedX < 0)
						{
							clampedX = 0;
						}
						else if (clampedX >= userDataAvailable)
						{
							clampedX = userDataAvailable - 1;
						}
						offset = ((generatorCollection - clampedY - 1) * userDataAvailable + clampedX) * timerHeader;
						// Rounded product: two weights of 16384 give (2^28 + 8192) >> 14 = 16384.
						int weight = rowWeight * weights[weightX] + 8192 >> cancelHandle;
						sum[0] += captionPosition[offset] * weight;
						sum[1] += captionPosition[offset + 1] * weight;
						sum[2] += captionPosition[offset + 2] * weight;
						totalWeight += weight;
						weightX += rootName;
						if (weightX >= limit)
						{
							break;
						}
						x++;
					}
					weightY += activeKeywords;
					if (weightY >= limit)
					{
						break;
					}
					x = startX;
					y++;
				}
				sum[0] /= totalWeight;
				sum[1] /= totalWeight;
				sum[2] /= totalWeight;
				// The table holds shorts, and negative weights can push a channel outside 0–255,
				// so it is clamped on both sides.
				if (sum[0] < 0)
				{
					sum[0] = 0;
				}
				if (sum[1] < 0)
				{
					sum[1] = 0;
				}
				if (sum[2] < 0)
				{
					sum[2] = 0;
				}
				if (sum[0] > 255)
				{
					sum[0] = 255;
				}
				if (sum[1] > 255)
				{
					sum[1] = 255;
				}
				if (sum[2] > 255)
				{
					sum[2] = 255;
				}
				// Alpha is (255 * currentVariable + 255) >> 8: 255 stays 255 and 0 stays 0.
				wrapperMap[rootLog] = ((255 * currentVariable + 255 >> 8 << 24) + (sum[0] << 16) + (sum[1] << 8) + sum[2]);
				rootLog++;
				lineCollection = AddinOptions.CheckXmlFile(lineCollection);
				managerPosition--;
			}
			while (managerPosition > 0);
		}
	}
}
