using MivaFen.Content;
using MivaFen.Core;



namespace MivaFen.Render.Uwp;
/// <summary>
/// Bilinear filter for palette images whose indices are packed into 1, 2 or 4 bits.
/// </summary>
internal class SelectionType : TreeNodeStream
{
	/// <summary>
	/// Creates the filter for a packed palette image.
	/// </summary>
	/// <param name="paletteStream">The source image</param>
	/// <param name="context">The sampling context</param>
	/// <param name="triangle">Array of colors.</param>
	/// <param name="bitsPerComponent">Opacity applied to the output.</param>
	internal SelectionType(PdfVisualImage paletteStream, FileScope context, byte[] triangle, byte bitsPerComponent)
	  : base(paletteStream, context, triangle, bitsPerComponent)
	{
		// Each packed value is a palette index with 4 bytes per colour.
		this.pathInstance = 1;
		this.nodeMap = paletteStream.BitsPerComponent;
		this.idInitialized = 8/nodeMap;

		switch (this.nodeMap)
		{
			case 1:
				keywordsToken = 0x01;
				// Packed rows are padded to whole bytes, matching the layout used by the box
				// filter.
				pathAvailable = (paletteStream.Width + 7)/8;
				break;

			case 2:
				keywordsToken = 0x03;
				pathAvailable = (paletteStream.Width + 3)/4;
				break;

			case 4:
				keywordsToken = 0x0f;
				pathAvailable = (paletteStream.Width + 1)/2;
				break;

			default:
				keywordsToken = 0xff;
				pathAvailable = paletteStream.Width;
				break;
		}
	}

	internal override int ViewBuilder(int column, int row)
	{
		// The strip is fetched again on every call. No bounds clamping happens here, because the
		// caller clamps.
		var imageData = (this.containerMap.ImageStream as PdfImageStream).Strips[0];
		var index = (row*this.pathAvailable) + (column/this.idInitialized);

		var offset = (column%this.idInitialized);
		var shift = (this.idInitialized - 1 - offset)*this.nodeMap;

		return (imageData[index] >> shift)&keywordsToken;
	}

	int keywordsToken;
	int idInitialized;
	int pathAvailable;
	int nodeMap;
}
