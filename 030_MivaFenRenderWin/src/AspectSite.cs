/*
 * Fills a run of count packed pixels by nearest-pixel sampling of a 4-byte-per-pixel image.
 * lastFont is set to the run's start; each step reads a coordinate from it, clamps the coordinate
 * into the image, reads that pixel from the first strip and then advances lastFont.
 */
namespace MivaFen.Render.Win
{
	class AspectSite : ActivatorSet
	{
		internal AspectSite (MivaFen.Content.PdfVisualImage image, PartitionInvoker clipPath, byte imageMask)
			: base(image, clipPath, imageMask)
		{
			reasonCount = 4;
		}

		internal override void PrintMenu (int[] pixels, int pixelOffset, int startX, int startY, int count)
		{
			int tmpWidth;
			int tmpHeight;
			byte[] imageStream;
			lastFont.IncreaseStream(startX + lastNode, startY + childVersion, count);
			imageStream = (this.managerSet.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
			tmpWidth = this.managerSet.Width;
			tmpHeight = this.managerSet.Height;

			do {
				int imageOffset;
				int x = 0;
				int y = 0;
				lastFont.ReplaceEmulator(ref x, ref y);
				// Dropping the low 8 bits turns the coordinate into a pixel index, so 896 (0x380)
				// gives 3. Values off the image are clamped, so the edge pixel repeats.
				int tmpx = (x >> 8);
				int tmpy = (y >> 8);
				if (tmpx < 0) {
					tmpx = 0;
				}
				if (tmpx >= tmpWidth) {
					tmpx = tmpWidth - 1;
				}
				if (tmpy < 0) {
					tmpy = 0;
				}
				if (tmpy >= tmpHeight) {
					tmpy = tmpHeight - 1;
				}
				// Rows are read bottom-up. With Height 10, Width 5, tmpx 2 and tmpy 0 the offset
				// is ((10-0-1)*5+2)*4 = 188.
				imageOffset = (((this.managerSet.Height - tmpy - 1) * tmpWidth + tmpx) * reasonCount);
				pixels[pixelOffset] = (((imageStream[imageOffset + 3]) << 24) | ((imageStream[imageOffset + 0]) << 16) | ((imageStream[imageOffset + 1]) << 8) | (imageStream[imageOffset + 2]));
				pixelOffset += 1;
				lastFont = PartitionInvoker.DetachPane(lastFont);
				--count;

			} while (count > 0);
		}
	}
}
