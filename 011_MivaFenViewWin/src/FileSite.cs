/*
 * Wraps a file attachment annotation; TestPage returns 0 whether or not it is locked.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
	internal class FileSite : AssistantToken
	{
		internal FileSite(PdfVisualFileAttachmentAnnotation annotation, PathTable layer)
			: base(annotation, layer)
		{
		}

		protected override int TestPage()
		{
			return 0;
		}
	}
}
