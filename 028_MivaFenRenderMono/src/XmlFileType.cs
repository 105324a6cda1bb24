/*
 * Fills a span from a 4-bytes-per-pixel image by nearest-neighbor sampling. Each source point
 * comes from ProcessFactory; its 8 fraction bits are truncated and it is clamped into the image
 * before the row-major data is read bottom-up.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
	internal class XmlFileType : TreeNodeContext
	{
		internal XmlFileType(MivaFen.Content.PdfVisualImage imageWrapper, ProcessFactory filterManager, byte flagSet) : base(imageWrapper, filterManager, flagSet)
		{
			nextFilter = 4;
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

				// The stride is nextFilter, set to 4 in the constructor.
				index = ((currentWrapper.Height - cy - 1) * imageWidth + cx) * nextFilter;

				if (index >= 0 && index + 3 < imageData.Length)
				{
					// Byte 3 of each pixel becomes the top byte and bytes 0 to 2 the next three,
					// the same packing DockingPaneSettings uses for palette entries.
					targetBuffer[startPosition] = (imageData[index + 3] << 24) | (imageData[index + 0] << 16) | (imageData[index + 1] << 8) | (imageData[index + 2]);
				}
				else
				{
					// Pixels past the first strip write 0.
					targetBuffer[startPosition] = 0;
				}

				startPosition++;

				addressList = ProcessFactory.EnablePath(addressList);

				replacementLength--;
			}
			while (replacementLength > 0);
		}
	}
}
