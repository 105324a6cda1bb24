/*
 * Samples a 4-byte-per-pixel image through a transform into packed 32-bit pixels, reading the
 * first strip of the image stream directly.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Android
{
    class ConditionToken : DatabaseDictionary
	{
		internal ConditionToken(PdfVisualImage image, ReferenceQueue transform, byte alpha) : base(image, transform, alpha)
		{
		    // Bytes per source pixel, used as the stride in the offset below.
		    this.pathPosition = 4;
		}

		internal override void QuoteMenuItem(int[] target, int targetOffset, int width, int xOffset, int yOffset)
		{
			this.keywordsPosition.UpdateView(xOffset + this.versionMap, yOffset + this.childUrl, width);

			byte[] sourceStrip = ((this.valuesCache.ImageStream) as PdfImageStream).Strips[0];
			int imageWidth = this.valuesCache.Width;
			int imageHeight = this.valuesCache.Height;

			// Runs at least once, so one pixel is written even for width 0; sample positions carry
			// 8 fraction bits, which the shift drops.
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

				// Rows are flipped: for width 10, height 5, column 2 and row 1 the offset is
				// ((5-1-1)*10+2)*4 = 128.
				sourcePixel = ((this.valuesCache.Height - yPosIndex - 1) * imageWidth + xPosIndex) * this.pathPosition;

				// Pixel byte 3 becomes bits 24-31, and bytes 0 to 2 become the lower three bytes
				// in order.
				target[targetOffset] = (sourceStrip[sourcePixel + 3] << 24) |
						(sourceStrip[sourcePixel] << 16) |
						(sourceStrip[sourcePixel + 1] << 8) |
						(sourceStrip[sourcePixel + 2]);

				targetOffset++;
				this.keywordsPosition = ReferenceQueue.AttachEmulator(this.keywordsPosition);
				width--;

			} while (width > 0);
		}
	}
}
