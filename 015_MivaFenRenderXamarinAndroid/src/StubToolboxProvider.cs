/*
 * Void delegate type with the same path, graphics state, fill mode and text-path flag parameters
 * as DialogConverter and DeviceResolver.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
	internal delegate void StubProvider(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);
}
