/*
 * Declares six delegate types whose callbacks each receive a PdfRenderingGraphicsState, some
 * alongside an image, path, fill mode or text-path flag.
 */
using Foundation;
using UIKit;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using CoreGraphics;
using XfaNativeFont = UIKit.UIFont;

namespace MivaFen.Render.Xamarin.iOS 
{
    delegate void ActionContext(PdfRenderingGraphicsState gs);

    /// <summary>
    /// Shares ActionContext's signature yet is a distinct type, so instances don't convert between
    /// them.
    /// </summary>
    delegate void ContextQueue(PdfRenderingGraphicsState gs);

    delegate void PackageCollection(GraphicImage img, PdfRenderingGraphicsState gs);

    delegate void TextFileAttribute(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);

    delegate void ViewSite(PdfRenderingGraphicsState gs);

    /// <summary>
    /// Extends TextFileAttribute's parameters with a PdfFillMode.
    /// </summary>
    delegate void ViewType(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);


}
