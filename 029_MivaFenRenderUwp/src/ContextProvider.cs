/*
 * Box-filters an RGBA image whose first strip holds four bytes per pixel, producing packed ARGB
 * values for a run of w output pixels. Bytes are read straight from that strip, and every tap is
 * clamped to the image bounds, so windows hanging over an edge repeat the edge pixels. When an
 * OutlineLayout handler is given, it first renders the same run into a scratch array. Its values
 * then replace the alpha of every pixel written by the main loop.
 */
using MivaFen.Content;
using MivaFen.Core;



namespace MivaFen.Render.Uwp;

internal class ContextProvider : ProcessAttribute
{
	/// <summary>
	/// Construtor of the box filter for RGBA images.
	/// </summary>
	/// <param name="paletteStream">The source image</param>
	/// <param name="context">The sampling context</param>
	/// <param name="pathAvailable">The filter window.</param>
	/// <param name="bitsPerComponent">Opacity applied to the output.</param>
	/// <param name="handler">Optional filter that supplies the alpha channel.</param>
	internal ContextProvider(PdfVisualImage paletteStream, FileScope context, WindowContext pathAvailable, byte bitsPerComponent, OutlineLayout handler)
	  : base(paletteStream, context, pathAvailable, bitsPerComponent)
	{
		// Bytes per pixel, used as the stride in the offset computation below.
		this.pathInstance = 4;
		this.previousUri = paletteStream.Width;
		this.colorList = paletteStream.Height;
		this.userDataCache = handler;
		this.previousManager = (paletteStream.ImageStream as PdfImageStream).Strips[0];
	}

	internal override void SortBookmark(int[] outputBuffer, int outputOffset, int x, int y, int w)
	{
		this.childPropStore.PublishFile(x + this.keywordsID, y + this.firstName, w);

		var sample = new int[4];

		var srcOffset = 0;

		// This is saved because outputOffset advances per pixel, and the alpha pass afterwards has
		// to revisit the same run.
		var destinationOffset = outputOffset;

		var xmax = ((int)this.wrapperAvailable.CopyAction) << 8;

		var xIncrement = ((int)this.wrapperAvailable.CopyAction*this.childGenerator) >> 1;
		var yIncrement = ((int)this.wrapperAvailable.CopyAction*this.filterCollection) >> 1;

		var lutWX = this.wrapperAvailable.ProcessCondition;

		var alpha = new int[w];

		// The handler runs before the loop because ViewSelection overwrites x and y inside it.
		// After the loop they no longer describe the start of the run.
		if (this.userDataCache != null)
			this.userDataCache.SortBookmark(alpha, 0, x, y, w);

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
			var wX = (255 - (x & 0xff))*optionsList >> 8;
			var wX1 = wX;

			var actualRow0 = actualRow;
			int actualColumn0 = actualColumn;
			var row = actualRow0;
			var xTemp = actualColumn0;
			int aa;

			do
			{
				aa = row;

				// Rows are clamped to 0..height-1, so a window reaching row -1 reads row 0 again.
				if (aa < 0)
					aa = 0;
				else if (aa >= this.colorList)
					aa = this.colorList - 1;

				wX = wX1;

				var wXWY = lutWX[wY];

				do
				{
					// actualColumn0 keeps counting past the edge while xTemp is its clamped copy,
					// so the window keeps its width at the border.
					xTemp = actualColumn0;

					if (xTemp < 0)
						xTemp = 0;
					else if (xTemp >= this.previousUri)
						xTemp = this.previousUri - 1;

					// Rows are addressed in reverse. For example, with height 10, width 4, grid
					// row 0 and column 2, the offset is ((10-0-1)*4+2)*4 = 152.
					srcOffset = (((this.colorList - aa - 1)*this.previousUri) + xTemp)*this.pathInstance;

					var wXWYWZ = ((wXWY*lutWX[wX]) + 8192) >> currentUrl;

					sample[0] += this.previousManager[srcOffset]*wXWYWZ;
					sample[1] += this.previousManager[srcOffset + 1]*wXWYWZ;
					sample[2] += this.previousManager[srcOffset + 2]*wXWYWZ;
					sample[3] += this.previousManager[srcOffset + 3]*wXWYWZ;

					weightFactor += wXWYWZ;

					wX += optionsList;

					if (wX >= xmax)
						break;

					actualColumn0++;
				}
				while (true);

				wY += rootCategory;

				if (wY >= xmax)
					break;

				actualColumn0 = actualColumn;
				// Each new row restarts the column walk at the window's left edge.
				actualRow0++;
				row = actualRow0;
			}
			while (true);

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

			if (sample[0] > 255)
				sample[0] = 255;

			if (sample[1] > 255)
				sample[1] = 255;

			if (sample[2] > 255)
				sample[2] = 255;

			// The colour channels were already clamped to 0..255, so the shifted fields cannot
			// overlap. Alpha gets the opacity scaling, as in the other filters.
			outputBuffer[outputOffset] = (((sample[3]*this.lastWrapper + 255) >> 8) << 24) + (sample[0] << 16) + (sample[1] << 8) + sample[2];

			outputOffset++;

			childPropStore = FileScope.PrintActivity(childPropStore);
			w--;
		}
		while (w > 0);

		if (this.userDataCache != null)
		{
			// Each pixel keeps its RGB and takes as alpha the lowest byte of the handler's value,
			// scaled by opacity. A handler that writes nothing leaves 0, which gives (0 + 255) >>
			// 8 = 0.
			for (var i = 0; i < alpha.Length; i++)
				outputBuffer[destinationOffset + i] = (outputBuffer[destinationOffset + i]&0x00ffffff) + ((((alpha[i]&255)*this.lastWrapper + 255) >> 8) << 24);
		}
	}

	protected byte[] previousManager; 
	protected int previousUri;
	protected int colorList;

	protected int currentUrl = 14;
	/// <summary>
	/// Optional second filter. When it is null, alpha comes from the image's own fourth byte.
	/// </summary>
	OutlineLayout userDataCache;
}
