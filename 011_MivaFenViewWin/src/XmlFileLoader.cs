/*
 * Binds a rubber stamp annotation to the ComponentLayout base. Its HideBookmark starts from 255,
 * lowers that to 170 when ChangeAddin is set, and returns 0 for any locked annotation.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
    internal class XmlFileLoader : ComponentLayout
	{
		
		internal XmlFileLoader(PdfVisualRubberStampAnnotation activeMessage, PartitionSerializer nextReason)
			: base(activeMessage, nextReason)
		{
		}

		
		protected override int HideBookmark()
		{
			int result = 255;
			if (this.rootMessage.ChangeAddin)
			{
				result = 170;
			}
			// Although it is checked last, Locked overrides ChangeAddin, so a locked stamp with
			// ChangeAddin set still yields 0 rather than 170.
			if (this.rootMessage.Annotation.Locked)
			{
				return 0;
			}
			return result;
		}
	}
}
