/*
 * Fills a run of destination pixels from an image stored as three bytes per pixel. For each pixel
 * it asks timerHandle for a source position, clamps it to the image and packs the colour into one
 * int. It then advances timerHandle with TextFileManager.SearchBitmap.
 */
using MivaFen.Content;
using MivaFen.Core;
namespace MivaFen.Render.Mono;

internal class ComponentSite : StoreAttribute
{
	internal ComponentSite(PdfVisualImage image, TextFileManager interpolator, byte alpha)
		: base(image, interpolator, alpha)
	{
		cancelHeader = 3;
	}

	internal override void IncreaseDevice(int[] span, int offset, int x, int y, int length)
	{
		timerHandle.CloneView(x + lastLog, y + managerAvailable, length);
		byte[] data = (outputHandle.ImageStream as PdfImageStream).Strips[0];
		int width = outputHandle.Width;
		int height = outputHandle.Height;
		// The do-while body always runs at least once, even when length is zero or less.
		do
		{
			int sourceX = 0;
			int sourceY = 0;
			timerHandle.AllocateProject(ref sourceX, ref sourceY);
			// Source coordinates are fixed point with 8 fractional bits, so a sourceX of 1280
			// gives column 5.
			int column = sourceX >> 8;
			int row = sourceY >> 8;
			if (column < 0)
			{
				column = 0;
			}
			if (column >= width)
			{
				column = width - 1;
			}
			if (row < 0)
			{
				row = 0;
			}
			if (row >= height)
			{
				row = height - 1;
			}
			// Rows are read bottom-up: row 0 maps to the last stored row of the strip.
			int index = ((outputHandle.Height - row - 1) * width + column) * cancelHeader;
			// The top byte comes from activeCategory, and the three bytes at index, index+1 and
			// index+2 fill the lower bytes.
			span[offset] = (activeCategory << 24) + (data[index] << 16) + (data[index + 1] << 8) + data[index + 2];
			offset++;
			timerHandle = TextFileManager.SearchBitmap(timerHandle);
		}
		while (--length > 0);
	}
}
