/*
 * Declares internal delegate signatures for callbacks that take a graphics state, alone or with a
 * path and fill mode, a shading, or an image, plus two int-backed enums.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
	internal delegate void ActivatorInfo(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, Graphics.PdfFillMode fillMode, bool isTextPath);
	internal delegate void AspectDesigner(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, Graphics.PdfFillMode fillMode, bool isTextPath);
	internal delegate void DirectoryProvider(GraphicShading sh, PdfRenderingGraphicsState gs);
	internal delegate void DomainProvider(PdfRenderingGraphicsState gs);
	internal delegate void DriveTable(PdfRenderingGraphicsState gs);
	internal delegate void ImageEventArgs(PdfRenderingGraphicsState gs);
	internal delegate void MemoryEditor(GraphicImage img, PdfRenderingGraphicsState gs);
	internal enum NodeToken : int
	{
		currentWindow,
		managerLength,
		currentMessage
	}
	/// <summary>
	/// Its first three members share NodeToken's names and values 0 to 2, and caption and colorSet
	/// follow as 3 and 4; crossing between the two enums needs a cast.
	/// </summary>
	internal enum DiskSet : int
	{
		currentWindow,
		managerLength,
		currentMessage,
		caption,
		colorSet
	}
}
