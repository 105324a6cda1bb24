/*
 * Resamples a palette image with a box filter and writes one packed ARGB value per output pixel
 * for a run of w pixels. Colors are not read from the image directly. ViewBuilder turns a source
 * column and row into a palette index, and that index selects four bytes in the color table. The
 * base ViewBuilder returns index 0 and InsertPackage does nothing, so a subclass supplies the real
 * decoding. The step fields childGenerator, filterCollection, optionsList and rootCategory are set
 * by QuotePlugin in ProcessAttribute, which must run first: while optionsList and rootCategory are
 * still zero, the tap loops never advance.
 */
using MivaFen.Content;
using MivaFen.Core;



namespace MivaFen.Render.Uwp;

internal class Aspect : ProcessAttribute
{
	/// <summary>
	/// Construtor of the box filter for palette images.
	/// </summary>
	/// <param name="paletteStream">The source image</param>
	/// <param name="context">The sampling context</param>
	/// <param name="pathAvailable">The filter window.</param>
	/// <param name="triangle">Array of colors.</param>
	/// <param name="bitsPerComponent">Opacity applied to the output.</param>
	internal Aspect(PdfVisualImage paletteStream, FileScope context, WindowContext pathAvailable, byte[] triangle, byte bitsPerComponent)
	  : base(paletteStream, context, pathAvailable, bitsPerComponent)
	{
		this.pathInstance = 1;
		this.childUri = triangle;
		this.previousUri = paletteStream.Width;
		this.colorList = paletteStream.Height;
		this.previousManager = (paletteStream.ImageStream as PdfImageStream).Strips[0];
	}

	internal virtual int ViewBuilder(int column, int row)
	{
		return 0;
	}

	internal virtual void InsertPackage(int columnOffset, int rowOffset, int columnCount, int rowCount, byte[] imageData)
	{
	}

	internal override void SortBookmark(int[] outputBuffer, int outputOffset, int x, int y, int w)
	{
		this.childPropStore.PublishFile(x + this.keywordsID, y + this.firstName, w);

		var sample = new int[4];

		var srcOffset = 0;

		// The tap loops stop once a table index reaches CopyAction in 8.8 fixed point. With
		// CopyAction 2, xmax is 512.
		var xmax = ((int)this.wrapperAvailable.CopyAction) << 8;

		// This is half the window span in source units. It moves the sample point back to the
		// window's top-left corner.
		var xIncrement = ((int)this.wrapperAvailable.CopyAction*this.childGenerator) >> 1;
		var yIncrement = ((int)this.wrapperAvailable.CopyAction*this.filterCollection) >> 1;

		var lutWX = this.wrapperAvailable.ProcessCondition;

		do
		{
			childPropStore.ViewSelection(ref x, ref y);

			x = x + colorSet - xIncrement;
			y = y + addressCache - yIncrement;

			sample[0] = sample[1] = sample[2] = sample[3] = 128 << 6;

			int actualRow = y >> 8;
			int wY = (255 - (y & 0xff))*rootCategory >> 8;

			var weightFactor = 0;

			int actualColumn = x >> 8;
			// This is the starting table index for the first column. With optionsList 256 and
			// fraction 0, wX runs 255, then 511, and 767 >= 512 ends the row after two taps.
			var wX = (255 - (x & 0xff))*optionsList >> 8;
			var wX1 = wX;

			// Rows are flipped, so grid row 0 reads the last stored row.
			srcOffset = this.ViewBuilder(actualColumn, this.colorList - actualRow - 1);

			var xTemp = actualColumn;
			int row = actualRow;

			do
			{
				wX = wX1;

				var wXWY = lutWX[wY];

				do
				{
					// The two table entries are multiplied, and the product is brought back down
					// by 2^14 with rounding.
					var wXWYWZ = ((wXWY*lutWX[wX]) + 8192) >> currentUrl;

					sample[0] += childUri[srcOffset*4]*wXWYWZ;
					sample[1] += childUri[(srcOffset*4) + 1]*wXWYWZ;
					sample[2] += childUri[(srcOffset*4) + 2]*wXWYWZ;
					sample[3] += childUri[(srcOffset*4) + 3]*wXWYWZ;

					weightFactor += wXWYWZ;

					wX += optionsList;

					if (wX >= xmax)
						break;

					xTemp++;

					srcOffset = this.ViewBuilder(xTemp, this.colorList - row - 1);
				}
				while (true);

				wY += rootCategory;

				if (wY >= xmax)
					break;

				xTemp = actualColumn;

				row++;

				srcOffset = this.ViewBuilder(xTemp, this.colorList - row - 1);
			}
			while (true);

			// This normalises by the summed tap weights. weightFactor must be positive here,
			// because integer division by zero throws.
			sample[0] /= weightFactor;
			sample[1] /= weightFactor;
			sample[2] /= weightFactor;
			sample[3] /= weightFactor;

			if (sample[0] < 0)
				sample[0] = 0;

			if (sample[1] < 0)
				sample[1] = 0;

			if (sample[2] < 0)
				sample[2] = 0;

			if (sample[3] < 0)
				sample[3] = 0;

			if (sample[3] > 255)
				sample[3] = 255;

			// The clamped alpha is scaled by the opacity byte. For example, 255 with opacity 128
			// gives (32640 + 255) >> 8 = 128.
			sample[3] = sample[3]*this.lastWrapper + 255 >> 8;

			if (sample[0] > 255)
				sample[0] = 255;

			if (sample[1] > 255)
				sample[1] = 255;

			if (sample[2] > 255)
				sample[2] = 255;

			outputBuffer[outputOffset] = (sample[3] << 24) + (sample[0] << 16) + (sample[1] << 8) + sample[2];

			outputOffset++;

			// The next pixel uses whatever context PrintActivity returns. The do-while writes at
			// least one pixel even when w is 0 or less.
			childPropStore = FileScope.PrintActivity(childPropStore);
			w--;
		}
		while (w > 0);
	}

	protected byte[] previousManager; 
	protected int previousUri;
	protected int colorList;
	/// <summary>
	/// This is the color table, four bytes per palette entry. Byte 3 becomes alpha, and bytes 0 to
	/// 2 land in bits 16, 8 and 0.
	/// </summary>
	protected byte[] childUri;
	/// <summary>
	/// This shift brings the product of two table entries back to a tap weight.
	/// </summary>
	protected int currentUrl = 14;
}
