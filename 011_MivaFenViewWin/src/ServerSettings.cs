/*
 * Binds an ink visual annotation to the ComponentLayout base, and its HideBookmark always returns
 * 0.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
    internal class ServerSettings : ComponentLayout
	{
		
		internal ServerSettings(PdfVisualInkAnnotation activeMessage, PartitionSerializer nextReason)
			: base(activeMessage, nextReason)
		{
		}

		
		protected override int HideBookmark()
		{
			// Locked is never consulted for ink annotations.
			return 0;
		}
	}
}
