/*
 * Resamples 8-bit indexed images through the image's own palette by supplying the index lookup to
 * the inherited bilinear loop.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Mono
{
	internal class BuilderHelper : ContextContext
	{
		internal BuilderHelper(PdfVisualImage image, MenuTree mapper, byte opacity)
			: base(image, mapper, image.Palette, opacity)
		{
			this.sessionMap = 1;

		}

		/// Resolves the Indexed color from the image indexes..
		internal override int ResolveAspect(int x, int y)
		{
			byte[] imgData = (this.nextGenerator.ImageStream as PdfImageStream).Strips[0];
			// One byte per index and width bytes per row; y arrives already flipped by the caller.
			return imgData[y * this.nextGenerator.Width + x];
		}
	}
}
