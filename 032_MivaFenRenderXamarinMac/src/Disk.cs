/*
 * Declares two void delegates over a graphic path, the rendering graphics state and a text-path
 * flag; the first also takes a fill mode.
 */
using System;
using Foundation;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using CoreGraphics;
using ObjCRuntime;

namespace MivaFen.Render.Xamarin.Mac {
	internal delegate void Disk(GraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, Boolean isTextPath);
	internal delegate void SymbolFactory(GraphicPath path, PdfRenderingGraphicsState gs, Boolean isTextPath);
}
