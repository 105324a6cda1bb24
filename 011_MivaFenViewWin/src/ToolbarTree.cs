/*
 * Passes a PdfVisualInkAnnotation to MenuTree; ExtractDialog gives 0 whatever the Locked state.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
	internal class ToolbarTree : MenuTree
	{
		internal ToolbarTree (PdfVisualInkAnnotation namesList, SymbolLayout nextUri) : base (namesList, nextUri)
		{
		}

		protected override int ExtractDialog ()
		{
			return 0;
		}
	}
}
