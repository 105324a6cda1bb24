/*
 * Declares shared pixel-format and operation enumerations, plus two callback signatures: one takes
 * a path with graphics state and fill mode, the other a pattern dictionary with a stroke flag.
 */
namespace MivaFen.Render.Mono
{
	using System;
	using MivaFen.Graphics;
	using MivaFen.Core.Cos;
	using MivaFen.Rendering;
	using MivaFen.Rendering.Core;

	internal enum ImageType : int
	{
		Gray8bpp = 0,
		Gray16bpp = 1,
		RGB24bppIndexed = 2,
		RGB32bppARGB = 3
	}

	internal enum PluginList : int
	{
		drawPath = 0,
		drwPattern = 1,
		resolveBookmarks = 2,
		drawBitmap = 3,
		paintBitmap = 4,
	}

	internal delegate void AddinService(MivaFen.Rendering.Core.GraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, Boolean isTextPath);

	internal delegate void BookmarkResolver(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, Boolean isStroke);
}
