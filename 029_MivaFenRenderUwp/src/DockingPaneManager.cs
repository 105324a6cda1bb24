using System.Collections.Concurrent;
using Windows.Foundation.Collections;
using Windows.Storage;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Callback that takes only the graphics state, for reacting to a state change.
	/// </summary>
	internal delegate void DockingPaneConverter(MivaFen.Rendering.PdfRenderingGraphicsState gs);
}
