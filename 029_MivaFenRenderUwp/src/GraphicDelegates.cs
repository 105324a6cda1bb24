/*
 * Defines the callback signatures through which path filling, stroking and clipping, pattern and
 * image painting, and graphics-state save and restore are handed off. Every handler receives the
 * current PdfRenderingGraphicsState along with its own path, pattern dictionary or image.
 */
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Render.Uwp
{
	internal delegate void FillPathHandler(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, MivaFen.Graphics.PdfFillMode fillMode, bool isTextPath);

	internal delegate void SaveGraphicsStateHandler(MivaFen.Rendering.PdfRenderingGraphicsState gs);

	/// <summary>
	/// The isStroke flag says whether the pattern is meant for the stroke or the fill side of the
	/// painting.
	/// </summary>
	internal delegate void PatternHandler(MivaFen.Core.Cos.PdfCosDictionary cosPattern, MivaFen.Rendering.PdfRenderingGraphicsState gs, bool isStroke);

	internal delegate void ClipPathHandler(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, MivaFen.Graphics.PdfFillMode fillMode, bool isTextPath);

	internal delegate void ImageHandler(MivaFen.Rendering.Core.GraphicImage img, MivaFen.Rendering.PdfRenderingGraphicsState gs);

	internal delegate void StrokePathHandler(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, bool isTextPath);

	internal delegate void RestoreGraphicsStateHandler(MivaFen.Rendering.PdfRenderingGraphicsState gs);
}
