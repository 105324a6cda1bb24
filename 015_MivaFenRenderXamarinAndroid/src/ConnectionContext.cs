/*
 * Declares four internal delegate signatures that receive the rendering graphics state; two take
 * only that state, and two also take a path and a text-path flag, the last adding a fill mode.
 */
using System;

using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Resources;
using MivaFen.Content;
using MivaFen.Functions;

namespace MivaFen.Render.Xamarin.Android
{
	internal delegate void PartitionDictionary(PdfRenderingGraphicsState gs);
	internal delegate void PaneConverter(PdfRenderingGraphicsState gs);
	internal delegate void ContextManager(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, Boolean isTextPath);
	internal delegate void ConnectionContext(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, Boolean isTextPath);
}
