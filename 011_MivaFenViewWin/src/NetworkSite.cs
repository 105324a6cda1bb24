/*
 * A collection of bookmarks tied to one PdfVisualDocument. Inserting a bookmark first points it at
 * that document, then skips the add if the same bookmark is already listed, so each bookmark
 * appears once.
 */
using System;
using System.Collections.ObjectModel;

namespace MivaFen.View.Win
{
	internal class NetworkSite : Collection<Bookmark>
	{
		private PdfVisualDocument document;

		#region Internal constructors

		internal NetworkSite(PdfVisualDocument document)
		{
			this.document = document;
		}

		#endregion

		#region Protected methods

		protected override void InsertItem(int index, Bookmark item)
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
