/*
 * Samples a 4-byte-per-pixel image with a separable weight table, so that reduced images are
 * averaged over several source pixels, and writes packed ARGB values. RegisterCondition in
 * ProcessLoader must run first to set the tap steps. The caller's Project must map destination
 * pixels to image space in 1/256 units. When a mask sampler is given, it is run over the same span
 * first, and its low byte, scaled by the opacity, then replaces each output alpha.
 */
using global::MivaFen.Content;
using global::MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class BitmapFactory : global::MivaFen.Render.Xamarin.Mac.ProcessLoader
	{
		private global::MivaFen.Render.Xamarin.Mac.WindowInvoker maskSampler;

		protected byte[] uriToken;

		protected int pathPosition;

		protected int variableCollection;

		protected int managerCount = 14;

		internal BitmapFactory(global::MivaFen.Content.PdfVisualImage image, global::MivaFen.Render.Xamarin.Mac.Project transform, global::MivaFen.Render.Xamarin.Mac.WindowEditor filter, byte opacity, global::MivaFen.Render.Xamarin.Mac.WindowInvoker mask)
			: base(image, transform, filter, opacity)
		{
			base.versionDisposed = 4;
			pathPosition = image.Width;
			variableCollection = image.Height;
			maskSampler = mask;
			// Samples come straight from the first strip; rows are read bottom-up by the index
			// computed below.
			uriToken = ((PdfImageStream)image.ImageStream).Strips[0];
		}

		internal override void ToggleXmlFile(int[] pixels, int offset, int x, int y, int count)
		{
			base.idPosition.PrintServer((double)x + base.childTimer, (double)y + nodeCache, count);
			int[] sum = new int[4];
			int startOffset = offset;
			uint filterSize = base.parentManager.DisconnectCommand;
			int weightLimit = (int)filterSize << 8;
			// halfWidth and halfHeight are half the filter span in 1/256 pixel units, subtracted
			// so the window is centred on the sample point; if DisconnectCommand were 2 and xScale
			// 2, halfWidth would be 2 * 512 >> 1 = 512, two source pixels.
			int halfWidth = (int)filterSize * logHandle >> 1;
			int halfHeight = (int)filterSize * activeUrl >> 1;
			short[] weights = base.parentManager.DisconnectPlugin;
			int[] maskPixels = new int[count];
			if (maskSampler != null)
			{
				maskSampler.ToggleXmlFile(maskPixels, 0, x, y, count);
			}
			do
			{
				base.idPosition.BuildActivity(ref x, ref y);
				x += base.currentQuery - halfWidth;
				y += base.firstLine - halfHeight;
				// Each channel starts at 8192, and that start value is divided by totalWeight
				// along with the taps.
				sum[0] = sum[1] = sum[2] = sum[3] = 8192;
				int startRow = y >> 8;
				// weightY is the position of the first row inside the weight table and steps by
				// nextWindow (256 / yScale) per source row until it reaches weightLimit; with
				// nextWindow 128 and weightLimit 512 that gives four rows.
				int weightY = (255 - (y & 0xFF)) * nextWindow >> 8;
				int totalWeight = 0;
				int startColumn = x >> 8;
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
						// The row is flipped so sampling row 0 reads the last stored row, and
						// versionDisposed (4) is the byte stride per pixel.
						int index = ((variableCollection - clampedRow - 1) * pathPosition + clampedColumn) * versionDisposed;
						// Adding 8192 before the shift by managerCount (14) rounds the product of
						// the two table weights.
						int weight = (rowWeight * weights[weightX] + 8192) >> managerCount;
						sum[0] += uriToken[index] * weight;
						sum[1] += uriToken[index + 1] * weight;
						sum[2] += uriToken[index + 2] * weight;
						sum[3] += uriToken[index + 3] * weight;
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
				sum[0] /= totalWeight;
				sum[1] /= totalWeight;
				sum[2] /= totalWeight;
				sum[3] /= totalWeight;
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
				if (sum[3] < 0)
				{
					sum[3] = 0;
				}
				if (sum[3] > 255)
				{
					sum[3] = 255;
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
				// Channels 0 to 2 land in bits 16, 8 and 0. Alpha is scaled by opacity, so 255
				// with rootFont 128 gives (32640 + 255) >> 8 = 128.
				pixels[offset] = ((sum[3] * rootFont + 255 >> 8) << 24) + (sum[0] << 16) + (sum[1] << 8) + sum[2];
				offset++;
				base.idPosition = global::MivaFen.Render.Xamarin.Mac.Project.ProcessLine(base.idPosition);
				count--;
			}
			while (count > 0);
			if (maskSampler == null)
			{
				return;
			}
			for (int i = 0; i < maskPixels.Length; i++)
			{
				// Only the alpha byte is replaced; the colour bits are kept.
				pixels[startOffset + i] = (pixels[startOffset + i] & 0xFFFFFF) + ((maskPixels[i] & 0xFF) * rootFont + 255 >> 8 << 24);
			}
		}
	}
}
