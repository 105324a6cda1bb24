/*
 * A collection of document views bound to one visual document. Inserting a view reassigns it to
 * that document, and inserting a view that is already present is ignored.
 */
using System;
using System.Collections.ObjectModel;

namespace MivaFen.View.Win
{
	class EmulatorSet : Collection<PdfDocumentView>
	{
		PdfVisualDocument document;

		internal EmulatorSet(PdfVisualDocument document)
		{
			this.document = document;
		}

		protected override void InsertItem(int index, PdfDocumentView item)
		{
			if (this.document != item.Document)
			{
				item.Document = this.document;
			}
			if (this.IndexOf(item) == -1)
			{
				base.InsertItem(index, item);
			}
		}
	}
}
