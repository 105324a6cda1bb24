/*
 * Declares a void callback signature taking an extensible path, the rendering graphics state, a
 * fill mode and a text-path flag.
 */
using CoreAnimation;
using CoreFoundation;
using CoreGraphics;
using Foundation;
using Security;
using UIKit;

using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
    internal delegate void ToolbarSet(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
