/*
 * Holds the viewers of one visual document. Inserting a viewer points its Document at that owner,
 * and a viewer already in the list is skipped, so there are no duplicates.
 */
using System.Collections.ObjectModel;

namespace MivaFen.View
{
	public class PdfCoreViewCollection : Collection<PdfCoreView>
	{
		private PdfVisualDocument document;

		internal PdfCoreViewCollection(PdfVisualDocument document)
		{
			this.document = document;
		}

		protected override void InsertItem(int index, PdfCoreView item)
		{	
			if (document != item.Document)
			{
				item.Document = document;
			}

			if (IndexOf(item) == -1)
			{
				base.InsertItem(index, item);
			}
		}
	}
}
