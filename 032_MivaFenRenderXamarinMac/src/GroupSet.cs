/*
 * Produces packed 32-bit pixels for a run of output positions by bilinearly sampling an image
 * strip with three bytes per pixel. For each pixel, CopyAssistant asks syncObjectID for the source
 * position in 8.8 fixed point. It clamps the four neighbouring pixels to the image edges and
 * weights each by its fractional distance. It then writes the packed colour into the output array
 * and advances syncObjectID through TextFileSettings.InsertActivator before the next pixel.
 */
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class GroupSet : QueueSet
	{
		internal GroupSet(PdfVisualImage nextData, TextFileSettings pathCache, byte managerAvailable)
		 : base(nextData, pathCache, managerAvailable)
		{
			activeReason = 3;
		}

		internal override void CopyAssistant(int[] nextData, int pathCache, int managerAvailable, int namesAvailable, int messageToken)
		{
			syncObjectID.DisableDevice(managerAvailable + lastValues, namesAvailable + filterInstance, messageToken);
			byte[] pixels = (byte[])((PdfImageStream) valuesHandle.ImageStream).Strips[0];
			int width = valuesHandle.Width;
			int height = valuesHandle.Height;
			int[] sums = new int[3];
			do
			{
				int sourceX = 0;
				int sourceY = 0;
				syncObjectID.SelectNode(ref sourceX, ref sourceY);
				sourceX -= previousAddress;
				sourceY -= parentName;
				// Source coordinates are fixed point: the bits above 8 pick the pixel, and the low
				// 8 bits, kept by the masks below, are the fraction used for the weights.
				int column = sourceX >> 8;
				int row = sourceY >> 8;
				// Each sum starts at 32768, half of 1 << 16, so the final >> 16 rounds to nearest
				// instead of truncating.
				sums[0] = (sums[1] = (sums[2] = 32768));
				sourceX &= 255;
				sourceY &= 255;
				int x = column;
				if (x < 0)
				{
					x = 0;
				}
				if (x >= width)
				{
					x = width - 1;
				}
				int y = row;
				if (y < 0)
				{
					y = 0;
				}
				if (y >= height)
				{
					y = height - 1;
				}
				// Rows are read bottom-up: image row y sits at strip row Height-y-1, with
				// activeReason (3) bytes per pixel.
				int offset = ((valuesHandle.Height - y - 1) * width + x) * activeReason;
				int weight = (activeId - sourceX) * (activeId - sourceY);
				sums[0] += weight * pixels[offset++];
				sums[1] += weight * pixels[offset++];
				sums[2] += weight * pixels[offset];
				x = column + 1;
				if (x < 0)
				{
					x = 0;
				}
				if (x >= width)
				{
					x = width - 1;
				}
				offset = ((valuesHandle.Height - y - 1) * width + x) * activeReason;
				weight = sourceX * (activeId - sourceY);
				sums[0] += weight * pixels[offset++];
				sums[1] += weight * pixels[offset++];
				sums[2] += weight * pixels[offset];
				x = column;
				if (x < 0)
				{
					x = 0;
				}
				if (x >= width)
				{
					x = width - 1;
				}
				y = row + 1;
				if (y < 0)
				{
					y = 0;
				}
				if (y >= height)
				{
					y = height - 1;
				}
				offset = ((valuesHandle.Height - y - 1) * width + x) * activeReason;
				weight = (activeId - sourceX) * sourceY;
				sums[0] += weight * pixels[offset++];
				sums[1] += weight * pixels[offset++];
				sums[2] += weight * pixels[offset];
				x = column + 1;
				if (x < 0)
				{
					x = 0;
				}
				if (x >= width)
				{
					x = width - 1;
				}
				offset = ((valuesHandle.Height - y - 1) * width + x) * activeReason;
				weight = sourceX * sourceY;
				sums[0] += weight * pixels[offset++];
				sums[1] += weight * pixels[offset++];
				sums[2] += weight * pixels[offset];
				// The top byte comes from idAvailable, and each colour channel is its weighted sum
				// shifted down 16 bits.
				nextData[pathCache] = (idAvailable << 24) + ((sums[0] >> 16) << 16) + ((sums[1] >> 16) << 8) + (sums[2] >> 16);
				pathCache++;
				syncObjectID = TextFileSettings.InsertActivator(syncObjectID);
				messageToken--;
			}
			while (messageToken > 0);
		}
	}
}
