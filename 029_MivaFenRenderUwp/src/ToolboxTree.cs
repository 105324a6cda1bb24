/*
 * Decodes palette indices packed 1, 2 or 4 bits per pixel, or one byte for any other depth, for
 * the palette box filter in Aspect. The constructor derives the indices per byte, the mask and the
 * bytes per row from the bit depth. ViewBuilder and InsertPackage then share the same
 * most-significant-bits-first addressing, with coordinates clamped to the image. ViewBuilder
 * serves one tap at a time during SortBookmark, while InsertPackage unpacks a whole rectangle of
 * indices into a caller's array.
 */
using MivaFen.Content;



namespace MivaFen.Render.Uwp;
/// <summary>
/// Box filter for palette images whose indices are packed into 1, 2 or 4 bits.
/// </summary>
internal class ToolboxTree : Aspect
{
	/// <summary>
	/// Creates the filter for a packed palette image.
	/// </summary>
	/// <param name="paletteStream">The source image</param>
	/// <param name="context">The sampling context</param>
	/// <param name="watermarkValue">The filter window.</param>
	/// <param name="triangle">Array of colors.</param>
	/// <param name="bitsPerComponent">Opacity applied to the output.</param>
	internal ToolboxTree(PdfVisualImage paletteStream, FileScope context, WindowContext watermarkValue, byte[] triangle, byte bitsPerComponent)
	  : base(paletteStream, context, watermarkValue, triangle, bitsPerComponent)
	{
		this.pathInstance = 1;
		// The bit depth comes from the image. Dividing 8 by it gives the number of indices per
		// byte.
		this.nodeMap = paletteStream.BitsPerComponent;
		this.idInitialized = 8/nodeMap;

		switch (this.nodeMap)
		{
			case 1:
				keywordsToken = 0x01;
				// Rows are padded to whole bytes, so width 10 at 1 bit needs (10+7)/8 = 2 bytes.
				// previousUri is already set because the Aspect constructor runs first.
				pathAvailable = (this.previousUri + 7)/8;
				break;

			case 2:
				keywordsToken = 0x03;
				pathAvailable = (this.previousUri + 3)/4;
				break;

			case 4:
				keywordsToken = 0x0f;
				pathAvailable = (this.previousUri + 1)/2;
				break;

			default:
				// Any other depth is read as one whole byte per index.
				keywordsToken = 0xff;
				pathAvailable = this.previousUri;
				break;
		}
	}

	internal override int ViewBuilder(int column, int row)
	{
		if (column < 0)
			column = 0;

		if (column >= this.previousUri)
			column = this.previousUri - 1;

		if (row < 0)
			row = 0;

		if (row >= this.colorList)
			row = this.colorList - 1;

		// For example, at 2 bits column 5 sits in byte 5/4 = 1 of its row at position 1. The shift
		// is (4-1-1)*2 = 4, so bits 5..4 hold the index.
		int index = (row*this.pathAvailable) + (column/this.idInitialized);

		int station = (column%this.idInitialized);
		int shift = (this.idInitialized - 1 - station)*this.nodeMap;

		return (this.previousManager[index] >> shift)&keywordsToken;
	}

	internal override void InsertPackage(int columnOffset, int rowOffset, int columnCount, int rowCount, byte[] imageData)
	{
		for (int row = 0; row < rowCount; row++)
		{
			int sourceRow = rowOffset + row;
			if (sourceRow < 0)
				sourceRow = 0;

			if (sourceRow >= this.colorList)
				sourceRow = this.colorList - 1;

			for (int column = 0; column < columnCount; column++)
			{
				int sourceColumn = columnOffset + column;
				if (sourceColumn < 0)
					sourceColumn = 0;

				if (sourceColumn >= this.previousUri)
					sourceColumn = this.previousUri - 1;

				int index = (sourceRow*this.pathAvailable) + (sourceColumn/this.idInitialized);

				int station = (sourceColumn%this.idInitialized);
				int shift = (this.idInitialized - 1 - station)*this.nodeMap;

				// The output is row-major with columnCount as the stride. Source rows are used as
				// given, without the flip SortBookmark applies, and out-of-range positions repeat
				// edge indices.
				imageData[(row*columnCount) + column] = (byte)((this.previousManager[index] >> shift)&keywordsToken);
			}
		}
	}

	int keywordsToken;
	int idInitialized;
	int pathAvailable;
	int nodeMap;
}
