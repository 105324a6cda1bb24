/*
 * Declares delegate signatures for handling patterns, paths, form XObjects and graphics states,
 * each of which receives a PdfRenderingGraphicsState, plus a small int-backed enum.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal delegate void PatternHandler(MivaFen.Core.Cos.PdfCosDictionary cosPattern, MivaFen.Rendering.PdfRenderingGraphicsState gs, bool isStroke);

	internal delegate void PathHandler(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, MivaFen.Graphics.PdfFillMode fillMode, bool isTextPath);

	internal delegate void FormXObjectHandler(MivaFen.Core.Cos.PdfCosStream formXObject, MivaFen.Rendering.PdfRenderingGraphicsState gs, bool isType3Glyph);

	/// <summary>
	/// Explicit values 0 to 2 keep each integer tied to the same member even if members are
	/// reordered.
	/// </summary>
	internal enum ImageLayout : int
	{
		messageAvailable = 0,
		fontAvailable = 1,
		rootPath = 2,
	}

	internal delegate void GraphicsStateHandler(MivaFen.Rendering.PdfRenderingGraphicsState gs);
}
