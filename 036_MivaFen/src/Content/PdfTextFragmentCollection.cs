using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

using MivaFen.Graphics;

namespace MivaFen.Content
{
	/// <summary>
	/// class PdfTextFragmentCollection.
	/// Represent immutable collection of PdfTextFragment objects.
	/// </summary>
	public class PdfTextFragmentCollection: ReadOnlyCollection<PdfTextFragment>
	{
		/// <summary>
		/// Creates a new instance of PdfTextFragmentCollection class.
		/// </summary>
		/// <param name="fragments">The instance of the IList interface, a List for example, which contains elements to wrap.</param>
		public PdfTextFragmentCollection(IList<PdfTextFragment> fragments): base(fragments)
		{	

		}
	}
}
