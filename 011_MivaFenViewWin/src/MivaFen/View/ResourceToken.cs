/*
 * A collection of editors bound to one visual document. Inserting an editor reassigns it to that
 * document, and inserting an editor that is already present is ignored.
 */
using System.Collections.ObjectModel;

namespace MivaFen.View
{
	class ResourceToken : Collection<OutlineEditor>
	{
		PdfVisualDocument document;

		internal ResourceToken(PdfVisualDocument document)
		{
			this.document = document;
		}

		protected override void InsertItem(int index, OutlineEditor item)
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
