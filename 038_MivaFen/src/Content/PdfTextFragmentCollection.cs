using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Content
{
#if !WPF && !SILVERLIGHT
	/// <summary>
	/// A collection of text fragments.
	/// </summary>
#else
	/// <summary>
	/// A collection of text fragments.
	/// </summary>
#endif
	public class PdfTextFragmentCollection : ReadOnlyCollection<PdfTextFragment>
	{
		/// <summary>
		/// Creates <see cref="PdfTextFragmentCollection" /> instance.
		/// </summary>
		/// <param name="fragments">Fragments collection.</param>
		public PdfTextFragmentCollection(IList<PdfTextFragment> fragments) : base(fragments)
		{
		}		
	}
}
