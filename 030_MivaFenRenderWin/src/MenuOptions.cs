/*
 * Samples an image with four bytes per pixel into packed 32-bit pixels, taking alpha from each
 * pixel's fourth byte. namesToken is placed at the destination start and advanced one pixel per
 * step.
 */
namespace MivaFen.Render.Win
{
	using MivaFen.Core;
	using MivaFen.Content;

	class MenuOptions : XmlFileOptions
	{
		internal MenuOptions(PdfVisualImage image, PackageResolver control, byte dbsPalatte)
			: base(image, control, dbsPalatte)
		{
			this.optionsInstance = 4;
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

				// Dropping 8 fraction bits gives whole pixels, and out-of-range results are
				// clamped to the image edge.
				int srcX = (rasterX >> 8);
				int srcY = (rasterY >> 8);

				if (srcX < 0) srcX = 0;
				if (srcX >= originWidth) srcX = originWidth - 1;
				if (srcY < 0) srcY = 0;
				if (srcY >= originHeight) srcY = originHeight - 1;

				// Rows are bottom-up at 4 bytes per pixel. With Width 50 and Height 40, srcY 0 and
				// srcX 2 give (39*50+2)*4 = 7808.
				rasterOffset = ((this.idHeader.Height - srcY - 1) * originWidth + srcX) * this.optionsInstance;

				dstARGB[dstOffset] = (strip[rasterOffset + 3] << 24) | (strip[rasterOffset] << 16) | (strip[rasterOffset + 1] << 8) | (strip[rasterOffset + 2]);
				dstOffset++;

				this.namesToken = PackageResolver.BuildSelection(this.namesToken);
				numberOfPixels--;
			}
			while (numberOfPixels > 0);
		}
	}
}
