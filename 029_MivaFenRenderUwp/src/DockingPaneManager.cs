/*
 * Declares a void callback whose only parameter is the rendering graphics state.
 */
using System.Collections.Concurrent;

namespace MivaFen.Render.Uwp
{
	internal delegate void DockingPaneConverter(MivaFen.Rendering.PdfRenderingGraphicsState gs);
}
