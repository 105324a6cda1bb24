using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Content
{
	/// <summary>
	/// Represents an inmutable collection of text fragments in a PDF Page or XObject Form.
	/// </summary>
	public class PdfTextFragmentCollection : ReadOnlyCollection<PdfTextFragment>
	{
		/// <summary>
		/// Initializes new instance of the <see cref="PdfTextFragmentCollection"/> class.
		/// </summary>
		/// <param name="fragments">Fragments.</param>
		public PdfTextFragmentCollection(IList<PdfTextFragment> fragments)
			: base(fragments)
		{
		}
	}
}
