/*
 * Declares a void callback type that receives a graphic path with its rendering graphics state,
 * fill mode, and whether the path comes from text.
 */
using Foundation;
using CoreText;
using CoreGraphics;
using UIKit;

using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using MivaFen.Rendering.Colors;
using MivaFen.Rendering.Functions;
using MivaFen.Rendering.Patterns;
using MivaFen.Rendering.Shadings;
using MivaFen.Graphics;
using MivaFen.Resources;

namespace MivaFen.Render.Xamarin.iOS
{
    delegate void PartitionList(GraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);

}
