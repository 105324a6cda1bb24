/*
 * Exposes a list of PdfVisualImage objects as a read-only collection.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Content
{
	public class PdfVisualImageCollection : ReadOnlyCollection<PdfVisualImage>
	{
		internal PdfVisualImageCollection(IList<PdfVisualImage> list)
			: base(list)
		{
		}
	}
}
