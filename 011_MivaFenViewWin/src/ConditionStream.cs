/*
 * Passes a PdfVisualRubberStampAnnotation to MenuTree; ExtractDialog gives 0 when locked,
 * otherwise 170 or 255.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
	internal class ConditionStream : MenuTree
	{
		internal ConditionStream (PdfVisualRubberStampAnnotation namesList, SymbolLayout nextUri) : base (namesList, nextUri)
		{
		}

		protected override int ExtractDialog ()
		{
			int id = 255;
			// The Locked check runs after this, so a locked annotation still gives 0 even with
			// UncheckResource set.
			if (cancelID.UncheckResource) {
				id = 170;
			}
			return cancelID.Annotation.Locked ? 0 : id;
		}
	}
}
