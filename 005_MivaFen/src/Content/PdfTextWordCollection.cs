using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Content
{
	/// <summary>
	/// Represents an immutable collection of text words in a PDF Page or XObject Form.
	/// </summary>
	public sealed class PdfTextWordCollection : ReadOnlyCollection<PdfTextWord>
	{
		/// <summary>
		/// Wraps the given list without copying it.
		/// </summary>
		internal PdfTextWordCollection(IList<PdfTextWord> items)
			: base(items)
		{
		}
	}
}
