/*
 * Defines a void callback that receives a path, a graphics state and a flag marking text paths.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Text;

namespace MivaFen.Render.Xamarin.Mac
{
	internal delegate void DomainLayout(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, bool isTextPath);

}
