/*
 * Draws a three-byte-per-pixel image through the weight-table filter shared with BitmapFactory, so
 * scaled-down images are averaged over several source pixels. RegisterCondition in ProcessLoader
 * must run first to set the tap steps used here. Output is packed ARGB with a constant alpha
 * derived from the opacity alone.
 */
using global::MivaFen.Content;
using global::MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class ImageType : global::MivaFen.Render.Xamarin.Mac.ProcessLoader
	{
		protected byte[] uriToken;

		protected int pathPosition;

		protected int variableCollection;

		protected int managerCount = 14;

		internal ImageType(global::MivaFen.Content.PdfVisualImage image, global::MivaFen.Render.Xamarin.Mac.Project transform, global::MivaFen.Render.Xamarin.Mac.WindowEditor filter, byte opacity)
			: base(image, transform, filter, opacity)
		{
			base.versionDisposed = 3;
			pathPosition = image.Width;
			variableCollection = image.Height;
			uriToken = ((PdfImageStream)image.ImageStream).Strips[0];
		}

		internal override void ToggleXmlFile(int[] pixels, int offset, int x, int y, int count)
		{
			base.idPosition.PrintServer((double)x + base.childTimer, (double)y + nodeCache, count);
			int[] sum = new int[3];
			uint filterSize = base.parentManager.DisconnectCommand;
			// weightLimit is the end of the weight table's span in 1/256 units; taps stop once the
			// table position reaches it.
			int weightLimit = (int)filterSize << 8;
			int halfWidth = (int)filterSize * logHandle >> 1;
			int halfHeight = (int)filterSize * activeUrl >> 1;
			short[] weights = base.parentManager.DisconnectPlugin;
			do
			{
				// x and y are overwritten with the current fixed-point position, then shifted by
				// the half-pixel offset and back by half the filter span.
				base.idPosition.BuildActivity(ref x, ref y);
				x += base.currentQuery - halfWidth;
				y += base.firstLine - halfHeight;
				sum[0] = (sum[1] = (sum[2] = 8192));
				int startRow = y >> 8;
				int weightY = (255 - (y & 0xFF)) * nextWindow >> 8;
				int totalWeight = 0;
				int startColumn = x >> 8;
				// startWeightX is the table position of the first column tap; for example,
				// fraction 0 with namesCount 64 gives 255 * 64 >> 8 = 63.
				int startWeightX = (255 - (x & 0xFF)) * namesCount >> 8;
				int column = startColumn;
				int row = startRow;
				while (true)
				{
					int clampedRow = row;
					if (clampedRow < 0)
					{
						clampedRow = 0;
					}
					else if (clampedRow >= variableCollection)
					{
						clampedRow = variableCollection - 1;
					}
					int rowWeight = weights[weightY];
					int weightX = startWeightX;
					while (true)
					{
						int clampedColumn = column;
						if (clampedColumn < 0)
						{
							clampedColumn = 0;
						}
						else if (clampedColumn >= pathPosition)
						{
							clampedColumn = pathPosition - 1;
						}
						// Three bytes per pixel, with the clamped row flipped.
						int index = ((variableCollection - clampedRow - 1) * pathPosition + clampedColumn) * versionDisposed;
						int weight = (rowWeight * weights[weightX] + 8192) >> managerCount;
						sum[0] += uriToken[index] * weight;
						sum[1] += uriToken[index + 1] * weight;
						sum[2] += uriToken[index + 2] * weight;
						totalWeight += weight;
						weightX += namesCount;
						if (weightX >= weightLimit)
						{
							break;
						}
						column++;
					}
					weightY += nextWindow;
					if (weightY >= weightLimit)
					{
						break;
					}
					column = startColumn;
					row++;
				}
				// Dividing by the summed tap weights turns the channel sums into a weighted mean.
				sum[0] /= totalWeight;
				sum[1] /= totalWeight;
				sum[2] /= totalWeight;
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
				// Alpha ignores the image data: (255 * rootFont + 255) >> 8 gives 255 for rootFont
				// 255 and 0 for rootFont 0.
				pixels[offset] = ((255 * rootFont + 255 >> 8) << 24) + (sum[0] << 16) + (sum[1] << 8) + sum[2];
				offset++;
				base.idPosition = global::MivaFen.Render.Xamarin.Mac.Project.ProcessLine(base.idPosition);
				count--;
			}
			while (count > 0);
		}
	}
}
