/*
 * Keeps the viewers of one document. An inserted viewer is attached to this document even if it is
 * already listed, but a viewer already in the list is not added a second time.
 */
using MivaFen.View.Xamarin.Android;

namespace MivaFen.View
{
	public class PdfCoreViewCollection : System.Collections.ObjectModel.Collection<PdfCoreView>
	{
		#region Private members

		private PdfVisualDocument document;

		#endregion

		#region Construction

		internal PdfCoreViewCollection(PdfVisualDocument document)
		{
			this.document = document;
		}

		#endregion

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
