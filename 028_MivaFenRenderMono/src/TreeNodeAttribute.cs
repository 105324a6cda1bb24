/*
 * Fills a span from a 3-bytes-per-pixel image by bilinear filtering. For each output pixel, the
 * ProcessFactory source point is shifted by activeMessage and rootColor, then split into an
 * integer pixel and an 8-bit fraction. The four neighboring pixels are clamped into the image,
 * weighted by the fraction and summed per channel. Rows are addressed bottom-up as in the
 * nearest-neighbor samplers, and managerInstance fills the top byte.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
	internal class TreeNodeAttribute : TreeNodeContext
	{
		internal TreeNodeAttribute(MivaFen.Content.PdfVisualImage imageWrapper, ProcessFactory filterManager, byte flagSet) : base(imageWrapper, filterManager, flagSet)
		{
			nextFilter = 3;
		}

		internal override void ReplaceTextFile(int[] targetBuffer, int startPosition, int offsetColumn, int offsetLine, int replacementLength)
		{
			addressList.ClearBitmap(offsetColumn + categorySet, offsetLine + parentQuery, replacementLength);

			byte[] imageData = (currentWrapper.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
			int imageWidth = currentWrapper.Width;
			int imageHeight = currentWrapper.Height;
			// Per-channel sums, reused across pixels and reset on each iteration.
			int[] colorComponents = new int[3];

			do
			{
				int bufferIndex;

				int coordinateX = 0;
				int coordinateY = 0;

				addressList.UpdateTreeNode(ref coordinateX, ref coordinateY);

				coordinateX -= activeMessage;
				coordinateY -= rootColor;

				// The arithmetic shift also floors negative points: -1 stays -1 rather than
				// becoming 0, before clamping.
				int floor_x = coordinateX >> 8;
				int floor_y = coordinateY >> 8;

				// bilinear interpolation
				colorComponents[0] = colorComponents[1] = colorComponents[2] = 0x8000;

				// Keeps the fraction 0..255; for example, 1360 gives pixel 5 and fraction 80.
				coordinateX &= 255;
				coordinateY &= 255;

				int cx = floor_x;
				if (cx < 0)
				{
					cx = 0;
				}

				if (cx >= imageWidth)
				{
					cx = imageWidth - 1;
				}

				int cy = floor_y;
				if (cy < 0)
				{
					cy = 0;
				}

				if (cy >= imageHeight)
				{
					cy = imageHeight - 1;
				}

				bufferIndex = ((currentWrapper.Height - cy - 1) * imageWidth + cx) * nextFilter;

				// Top-left weight; the other three neighbors use coordinateX, coordinateY and
				// their complements to lockInstance in the same way.
				int weight = (lockInstance - coordinateX) * (lockInstance - coordinateY);
				// A neighbor outside the first strip adds nothing to the sums.
				if (bufferIndex >= 0 && bufferIndex + 2 < imageData.Length)
				{
					colorComponents[0] += weight * imageData[bufferIndex++];
					colorComponents[1] += weight * imageData[bufferIndex++];
					colorComponents[2] += weight * imageData[bufferIndex++];
				}

				// Clamping floor_x+1 at the right edge reuses the last column, so edge pixels are
				// replicated rather than blended with anything outside the image.
				cx = floor_x + 1;
				if (cx < 0)
				{
					cx = 0;
				}

				if (cx >= imageWidth)
				{
					cx = imageWidth - 1;
				}

				bufferIndex = ((currentWrapper.Height - cy - 1) * imageWidth + cx) * nextFilter;

				weight = coordinateX * (lockInstance - coordinateY);
				if (bufferIndex >= 0 && bufferIndex + 2 < imageData.Length)
				{
					colorComponents[0] += weight * imageData[bufferIndex++];
					colorComponents[1] += weight * imageData[bufferIndex++];
					colorComponents[2] += weight * imageData[bufferIndex++];
				}

				cx = floor_x;
				if (cx < 0)
				{
					cx = 0;
				}

				if (cx >= imageWidth)
				{
					cx = imageWidth - 1;
				}

				// Second row of the 2x2 block (floor_y+1); cx is re-clamped from floor_x because
				// the previous step moved it.
				cy = floor_y + 1;
				if (cy < 0)
				{
					cy = 0;
				}

				if (cy >= imageHeight)
				{
					cy = imageHeight - 1;
				}

				if (cy >= imageHeight)
				{
					cy = imageHeight - 1;
				}

				bufferIndex = ((currentWrapper.Height - cy - 1) * imageWidth + cx) * nextFilter;

				weight = (lockInstance - coordinateX) * coordinateY;
				if (bufferIndex >= 0 && bufferIndex + 2 < imageData.Length)
				{
					colorComponents[0] += weight * imageData[bufferIndex++];
					colorComponents[1] += weight * imageData[bufferIndex++];
					colorComponents[2] += weight * imageData[bufferIndex++];
				}

				cx = floor_x + 1;
				if (cx < 0)
				{
					cx = 0;
				}

				if (cx >= imageWidth)
				{
					cx = imageWidth - 1;
				}

				bufferIndex = ((currentWrapper.Height - cy - 1) * imageWidth + cx) * nextFilter;

				weight = coordinateX * coordinateY;
				if (bufferIndex >= 0 && bufferIndex + 2 < imageData.Length)
				{
					colorComponents[0] += weight * imageData[bufferIndex++];
					colorComponents[1] += weight * imageData[bufferIndex++];
					colorComponents[2] += weight * imageData[bufferIndex];
				}

				// Starting the sums at 0x8000 makes the shift by 16 round to nearest instead of
				// truncating.
				targetBuffer[startPosition] = (managerInstance << 24) + ((colorComponents[0] >> 16) << 16) + ((colorComponents[1] >> 16) << 8) + (colorComponents[2] >> 16);

				startPosition++;

				addressList = ProcessFactory.EnablePath(addressList);

				replacementLength--;
			}
			while (replacementLength > 0);
		}
	}
}
