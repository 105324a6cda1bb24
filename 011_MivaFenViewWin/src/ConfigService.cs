/*
 * Wraps a polyline annotation; TestPage returns 0 whether or not the annotation is locked.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
	internal class ConfigService : AssistantToken
	{
		internal ConfigService(PdfVisualPolylineAnnotation widget, PathTable layer)
			: base(widget, layer)
		{

		}

		protected override int TestPage()
		{
			return 0;
		}
	}
}
