/*
 * Binds a circle visual annotation to the ComponentLayout base, and its HideBookmark gives 0 when
 * the annotation is locked and 255 when it is not.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
    internal class ResourceDictionary : ComponentLayout
	{
		
		internal ResourceDictionary(PdfVisualCircleAnnotation activeMessage, PartitionSerializer nextReason)
			: base(activeMessage, nextReason)
		{
		}

		
		protected override int HideBookmark()
		{
			// Only the Locked flag decides the result here.
			if (this.rootMessage.Annotation.Locked)
			{
				return 0;
			}
			return 255;
		}
	}
}
