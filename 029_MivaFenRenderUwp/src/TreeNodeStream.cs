/*
 * Scales a palette image by bilinear interpolation between the four source pixels around each
 * sample point, producing packed ARGB values for a run of w output pixels. Palette indices come
 * from ViewBuilder, whose base version returns index 0, and each index selects four bytes in the
 * color table passed to the constructor. The sampling context supplies each position in 8.8 fixed
 * point. After every pixel the context is replaced by the result of PrintActivity.
 */
using MivaFen.Content;
using MivaFen.Core;



namespace MivaFen.Render.Uwp;
/// <summary>
/// The transformation filter performs a simple bilinear interpolation on palette images.
/// </summary>
internal class TreeNodeStream : OutlineLayout
{
	/// <summary>
	/// Construtor of the bilinear stretch image processing filter.
	/// </summary>
	/// <param name="paletteStream">The source image</param>
	/// <param name="context">The sampling context</param>
	/// <param name="pathAvailable">Array of colors.</param>
	/// <param name="bitsPerComponent">Opacity applied to the output.</param>
	internal TreeNodeStream(PdfVisualImage paletteStream, FileScope context, byte[] pathAvailable, byte bitsPerComponent)
	  : base(paletteStream, context, bitsPerComponent)
	{
		this.pathInstance = 1;
		this.childUri = pathAvailable;
	}

	internal virtual int ViewBuilder(int column, int row)
	{
		return 0;
	}

	internal override void SortBookmark(int[] outputBuffer, int outputOffset, int x, int y, int w)
	{
		this.childPropStore.PublishFile(x + this.keywordsID, y + this.firstName, w);

		var containerWidth = containerMap.Width;
		var containerHeight = containerMap.Height;

		var sample = new int[4];

		do
		{
			var actualColumn = 0;
			var actualRow = 0;

			// The position is read into zeroed variables, so x and y serve only the PublishFile
			// call above.
			childPropStore.ViewSelection(ref actualColumn, ref actualRow);

			// Subtracting half a pixel (128) makes the integer part the upper-left neighbour and
			// the low byte the weight toward the next one.
			actualColumn = actualColumn - colorSet;
			actualRow = actualRow - addressCache;

			// actualRow0 receives the integer column and actualColumn0 the integer row.
			int actualRow0 = actualColumn >> 8;
			var actualColumn0 = actualRow >> 8;

			// Each channel starts at 32768, half of 65536. The four weights always sum to 256*256
			// = 65536, so the final >> 16 rounds the weighted average. The result can never exceed
			// the largest input, so no clamp to 255 is needed.
			sample[0] = sample[1] = sample[2] = sample[3] = 1 << 15;

			actualColumn &= 0xff;
			actualRow &= 0xff;

			int column;
			// Neighbours outside the image are clamped, which repeats the edge pixels.
			if ((column = actualRow0) < 0)
				column = 0;
			else if (column >= containerWidth)
				column = containerWidth - 1;

			int row;
			if ((row = actualColumn0) < 0)
				row = 0;
			else if (row >= containerHeight)
				row = containerHeight - 1;

			// Rows are read flipped, so grid row 0 maps to stored row height-1.
			var offset = this.ViewBuilder(column, this.containerMap.Height - row - 1);
			var weight = (valuesHandle - actualColumn)*(valuesHandle - actualRow);

			sample[0] += weight*childUri[4*offset];
			sample[1] += weight*childUri[(4*offset) + 1];
			sample[2] += weight*childUri[(4*offset) + 2];
			sample[3] += weight*childUri[(4*offset) + 3];

			column = actualRow0 + 1;
			if (column < 0)
				column = 0;
			else if (column >= containerWidth)
				column = containerWidth - 1;

			offset = this.ViewBuilder(column, this.containerMap.Height - row - 1);
			// For example, with fraction 64 in x and 0 in y, the upper neighbours get 49152 and
			// 16384 and the lower ones 0. Values 100 and 200 give (4915200 + 3276800 + 32768) >>
			// 16 = 125.
			weight = actualColumn*(valuesHandle - actualRow);

			sample[0] += weight*childUri[4*offset];
			sample[1] += weight*childUri[(4*offset) + 1];
			sample[2] += weight*childUri[(4*offset) + 2];
			sample[3] += weight*childUri[(4*offset) + 3];

			column = actualRow0;
			if (column < 0)
				column = 0;
			else if (column >= containerWidth)
				column = containerWidth - 1;

			row = actualColumn0 + 1;
			if (row < 0)
				row = 0;
			else if (row >= containerHeight)
				row = containerHeight - 1;

			if (row >= containerHeight)
				row = containerHeight - 1;

			offset = this.ViewBuilder(column, this.containerMap.Height - row - 1);
			weight = (valuesHandle - actualColumn)*actualRow;

			sample[0] += weight*childUri[4*offset];
			sample[1] += weight*childUri[(4*offset) + 1];
			sample[2] += weight*childUri[(4*offset) + 2];
			sample[3] += weight*childUri[(4*offset) + 3];

			column = actualRow0 + 1;
			if (column < 0)
				column = 0;
			else if (column >= containerWidth)
				column = containerWidth - 1;

			offset = this.ViewBuilder(column, this.containerMap.Height - row - 1);
			weight = actualColumn*actualRow;

			sample[0] += weight*childUri[4*offset];
			sample[1] += weight*childUri[(4*offset) + 1];
			sample[2] += weight*childUri[(4*offset) + 2];
			sample[3] += weight*childUri[(4*offset) + 3];

			// Alpha is the interpolated palette alpha scaled by opacity. For example, 255 with
			// opacity 255 gives (255 + 65025) >> 8 = 255.
			outputBuffer[outputOffset] = (((255 + (sample[3] >> 16)*this.lastWrapper) >> 8) << 24) + ((sample[0] >> 16) << 16) + ((sample[1] >> 16) << 8) + (sample[2] >> 16);
			outputOffset++;

			// The do-while writes at least one pixel even for w of 0 or less.
			childPropStore = FileScope.PrintActivity(childPropStore);
			w--;
		}
		while (w > 0);
	}

	/// <summary>
	/// This is the color table, four bytes per palette entry indexed by ViewBuilder's result times
	/// 4.
	/// </summary>
	byte[] childUri;
}
