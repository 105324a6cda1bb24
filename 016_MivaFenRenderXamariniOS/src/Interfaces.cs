using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

// put all "interface" type declarations here since these may be reference by
// one or more classes.
namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Callback for drawing a form XObject stream under a graphics state; the flag marks a Type 3
	/// glyph.
	/// </summary>
	internal delegate void BitmapOptions(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph);
	/// <summary>
	/// Callback for filling or stroking a path; the flag marks a path built from text.
	/// </summary>
	internal delegate void ConnectionInvoker(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
	/// <summary>
	/// Callback for painting a pattern dictionary; the flag tells whether it is for stroking rather
	/// than filling.
	/// </summary>
	internal delegate void ActivatorStack(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke);
	internal delegate void AddinTree(GraphicImage img, PdfRenderingGraphicsState gs);
	internal delegate void ConfigType(PdfRenderingGraphicsState gs);

	internal enum PathTable { managerCache, uriCache, handlerInitialized };
}
