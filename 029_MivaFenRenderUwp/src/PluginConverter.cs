/*
 * Declares a callback with the same parameters as DockingPaneConverter, but as a separate delegate
 * type it cannot be assigned to one directly.
 */
using System.Collections.Concurrent;

namespace MivaFen.Render.Uwp
{
	internal delegate void PluginConverter(MivaFen.Rendering.PdfRenderingGraphicsState gs);
}
