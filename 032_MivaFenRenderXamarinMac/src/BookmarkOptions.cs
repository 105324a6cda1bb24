/*
 * Declares a delegate that takes a form XObject stream, the rendering graphics state and a Boolean
 * isType3Glyph flag, and returns nothing.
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
	internal delegate void BookmarkOptions(PdfCosStream formXObject, PdfRenderingGraphicsState gs, Boolean isType3Glyph);
}
