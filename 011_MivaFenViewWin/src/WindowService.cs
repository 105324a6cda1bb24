/*
 * Adapts a text annotation to MenuSite; its SaveLine returns 0 regardless of the annotation's lock
 * state.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
	internal class WindowService : MenuSite
	{
		internal WindowService(PdfVisualTextAnnotation visualAnnotation, ProcessTree processTree)
			: base(visualAnnotation, processTree)
		{
		}

		protected override int SaveLine()
		{
			return 0;
		}
	}
}
