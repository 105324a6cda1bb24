/*
 * Callback signature taking a graphic path, rendering graphics state and text-path flag, without
 * fill mode.
 */
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
	internal delegate void TeltanexToken(ExtensibleGraphicPath path, Rendering.PdfRenderingGraphicsState gs, bool isTextPath);

}
