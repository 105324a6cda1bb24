/*
 * Declares an internal void callback taking a path, a graphics state, a fill mode and a text-path
 * flag.
 */
namespace MivaFen.Render.Xamarin.iOS {
	internal delegate void XmlFileStack (MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, MivaFen.Graphics.PdfFillMode fillMode, bool isTextPath);
}
