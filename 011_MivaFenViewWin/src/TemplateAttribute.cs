/*
 * Passes a PdfVisualFileAttachmentAnnotation to MenuTree; ExtractDialog gives 0 whatever the
 * annotation's Locked state.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
	internal class TemplateAttribute : MenuTree
	{
		internal TemplateAttribute (PdfVisualFileAttachmentAnnotation namesList, SymbolLayout nextUri) : base (namesList, nextUri)
		{
		}

		protected override int ExtractDialog ()
		{
			return 0;
		}
	}
}
