/*
 * A collection of document views tied to one PdfVisualDocument. Inserting a view first points it
 * at that document, then skips the add if the same view is already listed, so each view appears
 * once.
 */
using System;
using System.Collections.ObjectModel;

namespace MivaFen.View.Win
{
	internal class MenuItemQueue : Collection<PdfDocumentView>
	{
		private PdfVisualDocument document;

		#region Internal constructors

		internal MenuItemQueue(PdfVisualDocument document)
		{
			this.document = document;
		}

		#endregion

		#region Protected methods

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

		#endregion
	}
}
