/*
 * Keeps the views attached to one visual document and points each inserted view at that document.
 */
using System;
using System.Collections.ObjectModel;

namespace MivaFen.View
{
	/// <summary>Represents collection of the PdfCoreView objects.</summary>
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
			// A view already in the collection is not added twice, though its Document is still
			// set.
			if (base.IndexOf(item) == -1)
			{
				base.InsertItem(index, item);
			}
		}
	}
}
