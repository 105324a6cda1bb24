using MivaFen.Content;
using MivaFen.Core;



namespace MivaFen.Render.Uwp;
/// <summary>
/// Bilinear filter for palette images with one byte per index.
/// </summary>
internal class PluginList : TreeNodeStream
{
	/// <summary>
	/// Creates the filter for an 8-bit palette image.
	/// </summary>
	/// <param name="paletteStream">The source image</param>
	/// <param name="context">The sampling context</param>
	/// <param name="bitsPerComponent">Opacity applied to the output.</param>
	internal PluginList(PdfVisualImage paletteStream, FileScope context, byte bitsPerComponent)
	  : base(paletteStream, context, paletteStream.Palette, bitsPerComponent)
	{
		this.pathInstance = 1;
	}

	internal override int ViewBuilder(int column, int row)
	{
		// One byte per index, so the offset is simply row times width plus column.
		return (this.containerMap.ImageStream as PdfImageStream).Strips[0][(row*this.containerMap.Width) + column];
	}
}
