/*
 * Samples palette images. The virtual OpenBuilder looks up an index and returns 0 unless
 * overridden, and DeployEmulator turns each index into a packed 32-bit pixel through a palette of
 * 4 bytes per entry.
 */
namespace MivaFen.Render.Win
{
	using MivaFen.Content;

	class ProcessList : XmlFileOptions
	{
		private byte[] m_palette;

		internal ProcessList(PdfVisualImage image, PackageResolver control, byte[] palette, byte dbsPalatte)
			: base(image, control, dbsPalatte)
		{
			this.optionsInstance = 1 ;
			this.m_palette = palette;
		}

		internal virtual int OpenBuilder(int srcX, int srcY)
		{
			return 0;
		}

		internal override void DeployEmulator(int[] dstARGB, int dstOffset, int dstX, int dstY, int numberOfPixels)
		{
			this.namesToken.RebuildXmlFile(dstX + this.lastOutput, (dstY + this.previousContainer), numberOfPixels);

			int originWidth = this.idHeader.Width;
			int originHeight = this.idHeader.Height;

			// The do-while writes a pixel before checking the count, so numberOfPixels of 0 still
			// writes one.
			do
			{
				int rasterIndex;
				var rasterX = 0;
				var rasterY = 0;
				this.namesToken.QuoteRegistry(ref rasterX, ref rasterY);

				int srcX = (rasterX >> 8);
				int srcY = (rasterY >> 8);

				if (srcX < 0) srcX = 0;
				if (srcX >= originWidth) srcX = originWidth - 1;
				if (srcY < 0) srcY = 0;
				if (srcY >= originHeight) srcY = originHeight - 1;

				// The flipped row goes to OpenBuilder because rows are stored bottom-up.
				rasterIndex = this.OpenBuilder(srcX, (this.idHeader.Height - srcY - 1));

				// Entry bytes 3, 0, 1 and 2 go to bits 24, 16, 8 and 0, so index 5 reads palette
				// bytes 20 to 23.
				dstARGB[dstOffset] = (this.m_palette[4 * rasterIndex + 3] << 24) |
					(this.m_palette[4 * rasterIndex + 0] << 16) |
					(this.m_palette[4 * rasterIndex + 1] << 8) |
					(this.m_palette[4 * rasterIndex + 2] << 0);
				dstOffset++;

				this.namesToken = PackageResolver.BuildSelection(this.namesToken);
				numberOfPixels--;
			}
			while (numberOfPixels > 0);
		}
	}
}
