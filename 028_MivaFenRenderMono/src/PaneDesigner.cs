/*
 * Fills a span from a 3-bytes-per-pixel image by nearest-neighbor sampling. Each output pixel
 * takes its source point from ProcessFactory, drops the 8 fraction bits, clamps the point into the
 * image and copies three bytes, with managerInstance in the top byte.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
	internal class PaneDesigner : TreeNodeContext
	{
		internal PaneDesigner(MivaFen.Content.PdfVisualImage imageWrapper, ProcessFactory filterManager, byte flagSet) : base(imageWrapper, filterManager, flagSet)
		{
			nextFilter = 3;
		}

		internal override void ReplaceTextFile(int[] targetBuffer, int startPosition, int offsetColumn, int offsetLine, int replacementLength)
		{
			addressList.ClearBitmap(offsetColumn + categorySet, offsetLine + parentQuery, replacementLength);

			byte[] imageData = (currentWrapper.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
			int imageWidth = currentWrapper.Width;
			int imageHeight = currentWrapper.Height;

			do
			{
				int index;

				int coordinateX = 0;
				int coordinateY = 0;

				addressList.UpdateTreeNode(ref coordinateX, ref coordinateY);

				int cx = coordinateX >> 8;
				int cy = coordinateY >> 8;

				if (cx < 0)
				{
					cx = 0;
				}
				if (cx >= imageWidth)
				{
					cx = imageWidth - 1;
				}

				if (cy < 0)
				{
					cy = 0;
				}
				if (cy >= imageHeight)
				{
					cy = imageHeight - 1;
				}

				// Rows are stored bottom-up relative to cy, so row Height-cy-1 is read; for
				// example width 4, height 3, cx 1 and cy 0 give ((2*4)+1)*3 = 27.
				index = ((currentWrapper.Height - cy - 1) * imageWidth + cx) * nextFilter;

				if (index >= 0 && index + 2 < imageData.Length)
				{
					targetBuffer[startPosition] = (managerInstance << 24) + (imageData[index] << 16) + (imageData[index + 1] << 8) + (imageData[index + 2]);
				}
				else
				{
					// Samples outside the first strip keep only managerInstance.
					targetBuffer[startPosition] = managerInstance << 24;
				}

				startPosition++;

				addressList = ProcessFactory.EnablePath(addressList);

				replacementLength--;
			}
			while (replacementLength > 0);
		}
	}
}
