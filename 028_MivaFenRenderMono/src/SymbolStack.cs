/*
 * Returns the raw byte at a pixel of a one-byte-per-sample strip and passes the image palette to
 * the base class.
 */
using MivaFen.Content;
using MivaFen.Core;
namespace MivaFen.Render.Mono;

internal class SymbolStack : ResourceTree
{
	internal SymbolStack(PdfVisualImage image, TextFileManager interpolator, byte alpha)
		: base(image, interpolator, image.Palette, alpha)
	{
		cancelHeader = 1;
	}

	internal override int SplitProcess(int x, int y)
	{
		byte[] data = (outputHandle.ImageStream as PdfImageStream).Strips[0];
		// There is no clamping, so x and y must already lie inside the image, whose rows are
		// stored top-down with stride Width.
		return data[y * outputHandle.Width + x];
	}
}
