/*
 * Adapts a file attachment annotation to MenuSite; its SaveLine returns 0 regardless of the
 * annotation's lock state.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
	internal class Directory : MenuSite
	{
		internal Directory(PdfVisualFileAttachmentAnnotation visualAnnotation, ProcessTree processTree)
			: base(visualAnnotation, processTree)
		{
		}

		protected override int SaveLine()
		{
			return 0;
		}
	}
}
