/*
 * Declares six delegate types, all taking a PDF rendering graphics state; three take only that,
 * and the others add a path with fill mode, a shading, or a form XObject stream.
 */
using MivaFen.Core.Cos;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System;
using MivaFen.Graphics;

namespace SeldaZo
{
	#region types

	delegate void CommandOptions(PdfRenderingGraphicsState gs);
	delegate void AssemblyStack(PdfRenderingGraphicsState gs);
	delegate void ActivitySet(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, Boolean isTextPath);
	delegate void PartitionConverter(GraphicShading sh, PdfRenderingGraphicsState gs);
	delegate void BitmapLoader(PdfCosStream formXObject, PdfRenderingGraphicsState gs, Boolean isType3Glyph);
	delegate void DeploymentSite(PdfRenderingGraphicsState gs);
	#endregion
}
