using System.Collections.Generic;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;
using MivaFen.Core.Cos;

namespace MivaFen.Rendering.Core
{
	/// <summary>
	/// Represents delegate for modifying context info before rendering.
	/// </summary>
	/// <param name="gs">Graphics state.</param>
	internal delegate void BeforeRenderContextModifier(PdfRenderingGraphicsState gs);

	/// <summary>
	/// Represents delegate for modifying context for imaging.
	/// </summary>
	/// <param name="gs">Graphics state.</param>
	internal delegate void ImagingContextModifier(PdfRenderingGraphicsState gs);

	/// <summary>
	/// Represents delegate for modifying context for generic graphical operations.
	/// </summary>
	/// <param name="path">Graphical path.</param>
	/// <param name="gs">Graphics state.</param>
	/// <param name="fillMode">Fill mode.</param>
	/// <param name="isTextPath">Flag indicating that path is text path.</param>
	internal delegate void GraphicOperationContextModifier(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);

	/// <summary>
	/// Represents delegate for modifying context for path fill operation.
	/// </summary>
	/// <param name="img">Image instance.</param>
	/// <param name="gs">Graphics state.</param>
	internal delegate void ImageFillContextModifier(GraphicImage img, PdfRenderingGraphicsState gs);

	/// <summary>
	/// Represents delegate for modifying context for stroke operation.
	/// </summary>
	/// <param name="path">Stroke graphical path.</param>
	/// <param name="gs">Graphics state.</param>
	/// <param name="isTextPath">Flag indicating that path is text path.</param>
	internal delegate void StrokeContextModifier(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);

	/// <summary>
	/// Represents delegate for modifying context for device specific operations.
	/// </summary>
	/// <param name="path">Graphical path.</param>
	/// <param name="gs">Graphics state.</param>
	/// <param name="fillMode">Fill mode.</param>
	/// <param name="isTextPath">Flag indicating that path is text path.</param>
	internal delegate void DeviceContextModifier(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);

	/// <summary>
	/// Represents delegate for modifying context for shading path fill operation.
	/// </summary>
	/// <param name="sh">Shading instance.</param>
	/// <param name="gs">Graphics state.</param>
	internal delegate void ShadingFillContextModifier(GraphicShading sh, PdfRenderingGraphicsState gs);

	/// <summary>
	/// Represents delegate for modifying context for image mask fill operation.
	/// </summary>
	/// <param name="gs">Graphics state.</param>
	internal delegate void ImageMaskFillContextModifier(PdfRenderingGraphicsState gs);

	/// <summary>
	/// Represents delegate for modifying context for path clip.
	/// </summary>
	/// <param name="gs">Graphics state.</param>
	internal delegate void PathClipContextModifier(PdfRenderingGraphicsState gs);

	/// <summary>
	/// Represents delegate for modifying context for stroke clip.
	/// </summary>
	/// <param name="gs">Graphics state.</param>
	internal delegate void StrokeClipContextModifier(PdfRenderingGraphicsState gs);

	/// <summary>
	/// Represents delegate for modifying context for render pattern operation.
	/// </summary>
	/// <param name="cosPattern">Pdf pattern dictionary.</param>
	/// <param name="gs">Graphics state info</param>
	/// <param name="isStroke">Flag indicating that pattern is fill color.</param>
	/// <param name="ancestors">Cos ancestor patterns collection.</param>
	internal delegate void PatternContextModifier(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke, HashSet<PdfCosDictionary> ancestors);
}
