/*
 * Declares a void callback signature whose only input is the rendering graphics state.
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
    internal delegate void DomainOptions(PdfRenderingGraphicsState gs);
}
