/*
 * Fills a run of count packed pixels by nearest-pixel sampling of a 3-byte-per-pixel image. Each
 * coordinate from lastFont is clamped into the image, and the first strip is read bottom-up.
 */
namespace MivaFen.Render.Win
{
	class DialogResolver : ActivatorSet
	{
		internal DialogResolver (MivaFen.Content.PdfVisualImage image, PartitionInvoker clipPath, byte imageMask)
			: base(image, clipPath, imageMask)
		{
			reasonCount = 3;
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
				// Width 5, Height 10, tmpx 2 and tmpy 0 give ((10-0-1)*5+2)*3 = 141. The three
				// bytes fill the low 24 bits, and the top byte comes from versionInstance.
				imageOffset = (((this.managerSet.Height - tmpy - 1) * tmpWidth + tmpx) * reasonCount);
				pixels[pixelOffset] = (versionInstance << 24) | ((imageStream[imageOffset + 0]) << 16) | ((imageStream[imageOffset + 1]) << 8) | (imageStream[imageOffset + 2]);
				pixelOffset += 1;
				lastFont = PartitionInvoker.DetachPane(lastFont);
				--count;

			} while (count > 0);
		}
	}
}
