/*
 * Binds a file attachment visual annotation to the shared ComponentLayout base, and its
 * HideBookmark always returns 0.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
    internal class BuilderStream : ComponentLayout
	{
		
		internal BuilderStream(PdfVisualFileAttachmentAnnotation activeMessage, PartitionSerializer nextReason)
			: base(activeMessage, nextReason)
		{
		}

		
		protected override int HideBookmark()
		{
			// Unlike the shape annotations, this does not depend on the Locked flag.
			return 0;
		}
	}
}
