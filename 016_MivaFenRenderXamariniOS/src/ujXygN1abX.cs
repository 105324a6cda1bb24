/*
 * Declares a void callback signature that receives an image together with the rendering graphics
 * state.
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
    internal delegate void ProjectOptions(GraphicImage img, PdfRenderingGraphicsState gs);
}
