/*
 * Passes a PdfVisualTextAnnotation to MenuTree; ExtractDialog gives 0 whatever the annotation's
 * Locked state.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
	internal class TreeNodeResolver : MenuTree
	{
		internal TreeNodeResolver (PdfVisualTextAnnotation namesList, SymbolLayout nextUri) : base (namesList, nextUri)
		{
		}

		protected override int ExtractDialog ()
		{
			return 0;
		}
	}
}
