/*
 * Samples an image with three bytes per pixel into a row of packed 32-bit pixels. namesToken is
 * placed at the destination start. Each step then reads a source coordinate, clamps it into the
 * image, reads three bytes from strip 0 and advances the token.
 */
namespace MivaFen.Render.Win
{
	using MivaFen.Content;
	using MivaFen.Core;

	class ActivityProvider : XmlFileOptions
	{
		internal ActivityProvider(PdfVisualImage image, PackageResolver control, byte dbsPalatte)
			: base(image, control, dbsPalatte)
		{
			this.optionsInstance = 3;
		}

		internal override void DeployEmulator(int[] dstARGB, int dstOffset, int dstX, int dstY, int numberOfPixels)
		{
			this.namesToken.RebuildXmlFile(dstX + this.lastOutput, (dstY + this.previousContainer), numberOfPixels);

			byte[] strip = (this.idHeader.ImageStream as PdfImageStream).Strips[0];
			int originWidth = this.idHeader.Width;
			int originHeight = this.idHeader.Height;

			do
			{
				int rasterOffset;
				var rasterX = 0;
				var rasterY = 0;
				this.namesToken.QuoteRegistry(ref rasterX, ref rasterY);

				// Coordinates carry 8 fraction bits, so rasterX 0x0A80 gives column 10.
				int srcX = (rasterX >> 8);
				int srcY = (rasterY >> 8);

				if (srcX < 0) srcX = 0;
				if (srcX >= originWidth) srcX = originWidth - 1;
				if (srcY < 0) srcY = 0;
				if (srcY >= originHeight) srcY = originHeight - 1;

				// Rows are stored bottom-up. With Height 100, srcY 10 reads stored row 89, and
				// each pixel spans 3 bytes.
				rasterOffset = ((this.idHeader.Height - srcY - 1) * originWidth + srcX) * this.optionsInstance;

				// Alpha comes from previousSession for every pixel, and stored bytes 0, 1 and 2
				// fill bits 16, 8 and 0.
				dstARGB[dstOffset] = (this.previousSession << 24) | (strip[rasterOffset] << 16) | (strip[rasterOffset + 1] << 8) | (strip[rasterOffset + 2]);
				dstOffset++;

				this.namesToken = PackageResolver.BuildSelection(this.namesToken);
				numberOfPixels--;
			}
			while (numberOfPixels > 0);
		}
	}
}
