/*
 * Declares a void callback taking a path, its graphics state and a text-path flag, without
 * ToolbarSet's fill mode.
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
    internal delegate void FileOptions(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);
}
