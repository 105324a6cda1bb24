using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Content
{
	/// <summary>
	/// Represents an immutable collection of text lines in a PDF Page or XObject Form.
	/// </summary>
	public sealed class PdfTextLineCollection : ReadOnlyCollection<PdfTextLine>
	{
		/// <summary>
		/// The list is wrapped, not copied, by ReadOnlyCollection, so later changes to it are
		/// visible through this collection.
		/// </summary>
		internal PdfTextLineCollection(IList<PdfTextLine> items)
			: base(items)
		{
		}
	}
}
