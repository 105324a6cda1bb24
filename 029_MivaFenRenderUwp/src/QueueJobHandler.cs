/*
 * Declares a callback that takes only the graphics state, and it is a delegate type distinct from
 * the others with that same signature.
 */
using System.Collections.Concurrent;

namespace MivaFen.Render.Uwp
{
	internal delegate void QueueSettings(MivaFen.Rendering.PdfRenderingGraphicsState gs);
}
