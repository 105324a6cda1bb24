/*
 * Box-filters an RGB image stored as three bytes per pixel in the first strip, producing packed
 * ARGB values for a run of w output pixels. The window walk, tap weighting, clamping of taps to
 * the image edges and normalisation match the RGBA box filter, minus the fourth channel. The
 * source has no alpha, so every output pixel gets the same alpha, derived from the opacity byte
 * alone.
 */
using MivaFen.Content;
using MivaFen.Core;



namespace MivaFen.Render.Uwp;

internal class NodeQueue : ProcessAttribute
{
	/// <summary>
	/// Construtor of the box filter for RGB images.
	/// </summary>
	/// <param name="paletteStream">The source image</param>
	/// <param name="context">The sampling context</param>
	/// <param name="pathAvailable">The filter window.</param>
	/// <param name="bitsPerComponent">Opacity applied to the output.</param>
	internal NodeQueue(PdfVisualImage paletteStream, FileScope context, WindowContext pathAvailable, byte bitsPerComponent)
	  : base(paletteStream, context, pathAvailable, bitsPerComponent)
	{
		// Three bytes per pixel. The source offset below multiplies by this.
		this.pathInstance = 3;
		this.previousUri = paletteStream.Width;
		this.colorList = paletteStream.Height;
		this.previousManager = (paletteStream.ImageStream as PdfImageStream).Strips[0];
	}

	internal override void SortBookmark(int[] outputBuffer, int outputOffset, int x, int y, int w)
	{
		this.childPropStore.PublishFile(x + this.keywordsID, y + this.firstName, w);

		var sample = new int[3];

		var srcOffset = 0;

		var xmax = ((int)this.wrapperAvailable.CopyAction) << 8;

		var xIncrement = ((int)this.wrapperAvailable.CopyAction*this.childGenerator) >> 1;
		var yIncrement = ((int)this.wrapperAvailable.CopyAction*this.filterCollection) >> 1;

		var lutWX = this.wrapperAvailable.ProcessCondition;

		do
		{
			childPropStore.ViewSelection(ref x, ref y);

			// This moves from the sample point to the window's top-left corner in 8.8 fixed point.
			// The +128 is half a source pixel, and the increment is half the scaled window span.
			x = x + colorSet - xIncrement;
			y = y + addressCache - yIncrement;

			sample[0] = sample[1] = sample[2] = 128 << 6;

			int actualRow = y >> 8;
			int wY = (255 - (y & 0xff))*rootCategory >> 8;

			var weightFactor = 0;

			int actualColumn = x >> 8;
			// For example, with optionsList 128 (scale 2) and fraction 0, wX starts at 127. With
			// xmax 512 it then takes 255, 383 and 511 before stopping, which gives four taps per
			// row.
			var wX = (255 - (x & 0xff))*optionsList >> 8;
			var wX1 = wX;

			int actualColumn0 = actualColumn;
			var actualRow0 = actualRow;

			var row = actualRow0;
			var xtemp = actualColumn0;

			int targetRow, targetColumn;

			do
			{
				targetRow = row;
				if (targetRow < 0)
					targetRow = 0;
				else if (targetRow >= this.colorList)
					targetRow = this.colorList - 1;

				wX = wX1;

				var wXWY = lutWX[wY];

				do
				{
					targetColumn = actualColumn0;
					if (targetColumn < 0)
						targetColumn = 0;
					else if (targetColumn >= this.previousUri)
						targetColumn = this.previousUri - 1;

					// Rows are read in reverse, so grid row 0 maps to stored row height-1.
					srcOffset = (((this.colorList - targetRow - 1)*this.previousUri) + targetColumn)*this.pathInstance;

					// Operator precedence makes this ((wXWY*lutWX[wX]) + 8192) >> 14, the same
					// weight as in the other box filters.
					var wXWYWZ = wXWY*lutWX[wX] + 8192 >> currentUrl;

					sample[0] += this.previousManager[srcOffset]*wXWYWZ;
					sample[1] += this.previousManager[srcOffset + 1]*wXWYWZ;
					sample[2] += this.previousManager[srcOffset + 2]*wXWYWZ;

					weightFactor += wXWYWZ;

					wX += optionsList;

					if (wX >= xmax)
						break;

					actualColumn0++;
				}
				while (true);

				wY += rootCategory;

				// The row loop ends on the same bound as the column loop, so both axes use
				// CopyAction << 8.
				if (wY >= xmax)
					break;

				actualColumn0 = actualColumn;
				actualRow0++;
				row = actualRow0;
			}
			while (true);

			// weightFactor must be positive here, because integer division by zero throws.
			sample[0] /= weightFactor;
			sample[1] /= weightFactor;
			sample[2] /= weightFactor;

			if (sample[0] < 0)
				sample[0] = 0;

			if (sample[1] < 0)
				sample[1] = 0;

			if (sample[2] < 0)
				sample[2] = 0;

			if (sample[0] > 255)
				sample[0] = 255;

			if (sample[1] > 255)
				sample[1] = 255;

			if (sample[2] > 255)
				sample[2] = 255;

			// Alpha is constant for the whole run. Opacity 255 gives (65025 + 255) >> 8 = 255, and
			// opacity 0 gives 0.
			outputBuffer[outputOffset] = ((255*this.lastWrapper + 255 >> 8) << 24) + (sample[0] << 16) + (sample[1] << 8) + sample[2];

			outputOffset++;

			childPropStore = FileScope.PrintActivity(childPropStore);
			w--;
		}
		while (w > 0);
	}

	protected byte[] previousManager; 
	protected int previousUri;
	protected int colorList;
	protected int currentUrl = 14;
}
