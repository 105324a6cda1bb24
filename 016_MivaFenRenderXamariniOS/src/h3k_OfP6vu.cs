/*
 * Declares a void callback over the rendering graphics state; same parameters as DomainOptions,
 * yet a separate, non-convertible delegate type.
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
    internal delegate void RegistryManager(PdfRenderingGraphicsState gs);
}
