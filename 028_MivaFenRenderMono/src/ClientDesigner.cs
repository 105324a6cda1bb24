/*
 * Declares a void callback taking a path, graphics state, fill mode and text-path flag.
 */
namespace MivaFen.Render.Mono
{
	delegate void ClientDesigner(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, MivaFen.Graphics.PdfFillMode fillMode, bool isTextPath);
}
