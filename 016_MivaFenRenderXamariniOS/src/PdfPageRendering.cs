/*
 * Declares callback signatures for page-rendering steps and two enums listing path and state
 * operations. The path callbacks take a path, a graphics state, a fill mode and a text flag; the
 * other callbacks take a graphics state, plus an image, shading or pattern dictionary where
 * needed.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Color;
using MivaFen.Core.Cos;
using MivaFen.Core.Functions;
using MivaFen.Core.Resources;
using MivaFen.Core.Shading;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using UIKit;
using CoreGraphics;

#pragma warning disable 1591

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Fill, stroke and clip handlers share one parameter list, so one method can be bound to any
	/// of the three delegate types.
	/// </summary>
	internal delegate void FillPathHandler(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
	internal delegate void DrawImageHandler(GraphicImage img, PdfRenderingGraphicsState gs);
	internal delegate void SaveStateHandler(PdfRenderingGraphicsState gs);
	/// <summary>
	/// The ancestors set lets a handler see which pattern dictionaries enclose the current one.
	/// </summary>
	internal delegate void SetPatternHandler(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke, HashSet<PdfCosDictionary> ancestors);
	internal enum PathOperation
	{
		Fill,
		Stroke,
		Clip
	}
	internal delegate void RestoreStateHandler(PdfRenderingGraphicsState gs);
	internal delegate void BeginTextHandler(PdfRenderingGraphicsState gs);
	internal enum StateOperation
	{
		SaveState,
		RestoreState,
		BeginText,
		EndText,
		UpdateState
	}
	internal delegate void StrokePathHandler(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
	internal delegate void DrawShadingHandler(GraphicShading sh, PdfRenderingGraphicsState gs);
	internal delegate void EndTextHandler(PdfRenderingGraphicsState gs);
	internal delegate void UpdateStateHandler(PdfRenderingGraphicsState gs);
	internal delegate void ClipPathHandler(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
