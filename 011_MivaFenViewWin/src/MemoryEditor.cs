/*
 * Binds a square visual annotation to the ComponentLayout base, and its HideBookmark returns 0 for
 * locked annotations and 255 otherwise.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
    internal class MemoryEditor : ComponentLayout
	{
		
		internal MemoryEditor(PdfVisualSquareAnnotation activeMessage, PartitionSerializer nextReason)
			: base(activeMessage, nextReason)
		{
		}

		
		protected override int HideBookmark()
		{
			// Locked is read from the wrapped annotation behind rootMessage.
			if (this.rootMessage.Annotation.Locked)
			{
				return 0;
			}
			return 255;
		}
	}
}
