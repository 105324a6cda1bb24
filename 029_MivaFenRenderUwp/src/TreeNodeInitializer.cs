/*
 * Declares a callback that takes only the graphics state, and it cannot be assigned directly to
 * any other delegate with that same signature.
 */
using System.Collections.Concurrent;

namespace MivaFen.Render.Uwp
{
	internal delegate void TreeNodeHelper(MivaFen.Rendering.PdfRenderingGraphicsState gs);
}
