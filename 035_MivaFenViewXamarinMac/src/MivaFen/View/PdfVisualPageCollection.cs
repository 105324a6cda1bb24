/*
 * Holds a visual document's pages and mirrors inserts and removals into the underlying fixed
 * document and every attached view.
 */
using System;
using System.Collections.ObjectModel;

namespace MivaFen.View
{
	/// <summary>Represents a collection of the visual pages of the visual document.</summary>
	public class PdfVisualPageCollection : Collection<PdfVisualPage>
	{
		private int nextIndex;
		private PdfVisualDocument document;
		private bool isLoading;
		internal PdfVisualPageCollection(PdfVisualDocument document)
		{
			this.document = document;
			nextIndex = 0;
		}

		internal bool JoinPlugin
		{
			get
			{
				return isLoading;
			}
			set
			{
				isLoading = value;
			}
		}

		protected override void InsertItem(int index, PdfVisualPage item)
		{
			if (item == null)
			{
				throw new ArgumentNullException(MivaFen.View.Xamarin.Mac.StreamInvoker.DetachQueue(164));
			}
			base.InsertItem(index, item);
			// Each page gets the next sequential number, which is never reused and can differ from
			// its position.
			item.PrintDockingPane = nextIndex;
			item.JoinPlugin = document;
			nextIndex++;
			// While JoinPlugin is set, as during Load, the fixed document and the views are not
			// updated.
			if (!isLoading)
			{
				document.Document.Pages.Insert(index, item.Page);
				int i = 0;
				while (i < document.Viewers.Count)
				{
					document.Viewers[i].DeployConnection(index, item);
					i++;
				}
			}
		}

		protected override void RemoveItem(int index)
		{
			// Removing the only remaining page is silently ignored.
			if (base.Count == 1)
			{
				return;
			}
			PdfVisualPage visualPage = base[index];
			base.RemoveItem(index);
			visualPage.JoinPlugin = null;
			bool removed = document.Document.Pages.Remove(visualPage.Page);
			document.ProcessLine(visualPage.Page);
			int i = 0;
			while (i < document.Viewers.Count)
			{
				// Each view first drops its wait on the page's parse, then gets both the position
				// and the stored number.
				document.ConnectActivity(document.Viewers[i], visualPage.Page);
				document.Viewers[i].FreeDialog(index, visualPage.PrintDockingPane);
				i++;
			}
		}
	}
}
