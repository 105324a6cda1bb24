/*
 * Passes a PdfVisualFreeTextAnnotation to MenuTree; ExtractDialog gives 0 while
 * cancelID.Annotation is locked, otherwise 255.
 */
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
	internal class DriveLoader : MenuTree
	{
		internal DriveLoader (PdfVisualFreeTextAnnotation namesList, SymbolLayout nextUri) : base (namesList, nextUri)
		{
		}

		protected override int ExtractDialog ()
		{
			return cancelID.Annotation.Locked ? 0 : 255;
		}
	}
}
