/*
 * Looks up one-byte samples in timerCount and passes the image palette to the base class.
 */
using MivaFen.Content;
namespace MivaFen.Render.Mono;

internal class ProjectLayout : XmlFileToken
{
	internal ProjectLayout(PdfVisualImage image, TextFileManager interpolator, EditorAttribute sampler, byte alpha)
		: base(image, interpolator, sampler, image.Palette, alpha)
	{
		cancelHeader = 1;
	}

	internal override int SplitProcess(int x, int y)
	{
		// Coordinates are clamped to the edges, with colorSet as the width and generatorDisposed
		// as the height. The index still uses outputHandle.Width as the row stride.
		if (x < 0)
		{
			x = 0;
		}
		if (x >= colorSet)
		{
			x = colorSet - 1;
		}
		if (y < 0)
		{
			y = 0;
		}
		if (y >= generatorDisposed)
		{
			y = generatorDisposed - 1;
		}
		return timerCount[y * outputHandle.Width + x];
	}
}
