/*
 * Holds the visual pages of a document. When pages are added or removed outside loading, it keeps
 * the fixed document and every viewer in step.
 */
using System;
using System.Collections.ObjectModel;

namespace MivaFen.View
{
	public class PdfVisualPageCollection : Collection<PdfVisualPage>
	{
		private int currentPageID;
		private PdfVisualDocument visualDocument;
		private bool isLoading;

		internal PdfVisualPageCollection(PdfVisualDocument visualDocument)
		{
			this.visualDocument = visualDocument;
			this.currentPageID = 0;
		}

		internal bool IsLoading
		{
			get
			{
				return this.isLoading;
			}
			set
			{
				this.isLoading = value;
			}
		}

		protected override void InsertItem(int index, PdfVisualPage item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}

			base.InsertItem(index, item);
			// Each inserted page gets the next ID from a counter that only grows, so IDs are not
			// reused after removal.
			item.PageID = this.currentPageID;
			item.VisualDocument = this.visualDocument;
			this.currentPageID++;

			if (!this.isLoading)
			{
				this.visualDocument.Document.Pages.Insert(index, item.Page);

				for (int i = 0; i < this.visualDocument.Viewers.Count; i++)
				{
					this.visualDocument.Viewers[i].AddPage(index, item);
				}
			}
		}

		protected override void RemoveItem(int index)
		{	
			// Removing the only remaining page is ignored, so Remove or RemoveAt never empties the
			// collection.
			if (this.Count == 1)
			{
				return;
			}

			PdfVisualPage visualPage = this[index];
			base.RemoveItem(index);
			visualPage.VisualDocument = null;

			this.visualDocument.Document.Pages.Remove(visualPage.Page);
			this.visualDocument.RemovePageFromCache(visualPage.Page);

			// For each viewer, any processing of the page is cancelled first, then the viewer is
			// told the removed index and page ID.
			for (int i = 0; i < this.visualDocument.Viewers.Count; i++)
			{
				this.visualDocument.StopPageProcessing(this.visualDocument.Viewers[i], visualPage.Page);
				this.visualDocument.Viewers[i].RemovePage(index, visualPage.PageID);
			}
		}
	}
}
