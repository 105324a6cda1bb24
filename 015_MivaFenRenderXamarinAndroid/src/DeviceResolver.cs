/*
 * Void delegate with the same parameter list as DialogConverter and StubProvider: path, graphics
 * state, fill mode and text-path flag.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
	internal delegate void DeviceResolver(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
