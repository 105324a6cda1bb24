/*
 * Declares a void delegate that takes a graphic path, a graphics state, a fill mode and a
 * text-path flag.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	internal delegate void XmlFileConverter(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
