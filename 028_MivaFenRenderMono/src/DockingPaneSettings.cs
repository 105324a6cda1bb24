/*
 * Fills a span with colors from a palette-indexed image. ProcessFactory gives each output pixel a
 * source point with 8 fraction bits, which is truncated, clamped into the image and passed
 * y-flipped to FormatAssembly, which subclasses override to read the stored index.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
	internal class DockingPaneSettings : TreeNodeContext
	{
		byte[] palette;
		internal DockingPaneSettings(MivaFen.Content.PdfVisualImage imageWrapper, ProcessFactory filterManager, byte[] tableView, byte restoreType) : base(imageWrapper, filterManager, restoreType)
		{
			nextFilter = 1;
			palette = tableView;
		}

		internal virtual int FormatAssembly(int x, int y)
		{
			return 0;
		}

		internal override void ReplaceTextFile(int[] targetBuffer, int startPosition, int offsetColumn, int offsetLine, int replacementLength)
		{
			addressList.ClearBitmap(offsetColumn + categorySet, offsetLine + parentQuery, replacementLength);

			int imageWidth = currentWrapper.Width;
			int imageHeight = currentWrapper.Height;

			// The do-while writes at least one pixel even when replacementLength is zero or
			// negative.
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

				index = FormatAssembly(cx, currentWrapper.Height - cy - 1);

				if (palette != null && index >= 0 && 4 * index + 3 < palette.Length)
				{
					// Byte 3 of the entry becomes the top byte and bytes 0 to 2 the next three; a
					// null palette or an out-of-range index writes 0.
					targetBuffer[startPosition] = (palette[4 * index + 3] << 24) | (palette[4 * index + 0] << 16) | (palette[4 * index + 1] << 8) | (palette[4 * index + 2]);
				}
				else
				{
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
