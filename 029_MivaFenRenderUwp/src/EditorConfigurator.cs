/*
 * Declares a void callback that receives a graphic path, the graphics state and a text-path flag.
 */
using System.Collections.Concurrent;

namespace MivaFen.Render.Uwp
{
	internal delegate void Editor(MivaFen.Rendering.Core.ExtensibleGraphicPath path, MivaFen.Rendering.PdfRenderingGraphicsState gs, bool isTextPath);
}
