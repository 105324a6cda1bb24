/*
 * Samples an image through a transform into packed 32-bit pixels, taking each pixel's four bytes
 * from the mask table at the entry CloseAddin picks for the sample position.
 */
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Android
{
    class AssistantDesigner : DatabaseDictionary
	{
		private byte[] firstVersion;

		internal AssistantDesigner(PdfVisualImage image, ReferenceQueue transform, byte[] mask, byte alpha)
			: base(image, transform, alpha)
		{
			this.pathPosition = 1;
			this.firstVersion = mask;
		}

		/// <summary>
		/// Receives a clamped column and an already flipped row; this base always picks entry 0.
		/// </summary>
		internal virtual int CloseAddin(int xPosIndex, int yPosIndex)
		{
			return 0;
		}

		internal override void QuoteMenuItem(int[] target, int targetOffset, int width, int xOffset, int yOffset)
		{
			this.keywordsPosition.UpdateView(xOffset + this.versionMap, yOffset + this.childUrl, width);

			int imageWidth = this.valuesCache.Width;
			int imageHeight = this.valuesCache.Height;

			// Writes at least one pixel even for width 0. Positions carry 8 fraction bits, so x of
			// 0x380 gives column 3. The transform is advanced after each pixel.
			do
			{
				int sourcePixel;

				int x = 0;
				int y = 0;

				this.keywordsPosition.QuoteComponent(ref x, ref y);
				int xPosIndex = (x >> 8);
				int yPosIndex = (y >> 8); //throw away fractional part

				if (xPosIndex < 0)
				{
					xPosIndex = 0;
				}
				if (xPosIndex >= imageWidth)
				{
					xPosIndex = imageWidth - 1;
				}
				if (yPosIndex < 0)
				{
					yPosIndex = 0;
				}
				if (yPosIndex >= imageHeight)
				{
					yPosIndex = imageHeight - 1;
				}

				sourcePixel = CloseAddin(xPosIndex, this.valuesCache.Height - yPosIndex - 1);

				// Entry byte 3 lands in bits 24-31, and bytes 0, 1 and 2 fill the three lower
				// bytes in order.
				target[targetOffset] = (this.firstVersion[sourcePixel * 4 + 3] << 24) |
					(this.firstVersion[sourcePixel * 4 + 0] << 16) |
					(this.firstVersion[sourcePixel * 4 + 1] << 8) |
					(this.firstVersion[sourcePixel * 4 + 2]);

				targetOffset++;
				this.keywordsPosition = ReferenceQueue.AttachEmulator(this.keywordsPosition);
				width--;

			} while (width > 0);
		}
	}
}
