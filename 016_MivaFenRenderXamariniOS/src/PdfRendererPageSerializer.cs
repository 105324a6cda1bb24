/*
 * Defines an internal callback that receives one path with its graphics state, fill mode and
 * text-path flag.
 */
using UIKit;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

using CoreText;
using Foundation;

namespace MivaFen.Render.Xamarin.iOS
{
	internal delegate void PageSerializer(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
