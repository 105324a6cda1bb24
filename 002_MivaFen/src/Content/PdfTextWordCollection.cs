using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Content
{
	/// <summary>
	/// Collection of PdfTextWord objects.
	/// </summary>
	public sealed class PdfTextWordCollection : ReadOnlyCollection<PdfTextWord>
	{
		#region Internal Constructors

		/// <summary>
		/// Creates instance of PdfTextWordCollection class.
		/// </summary>
		internal PdfTextWordCollection(IList<PdfTextWord> words) : base(words)
		{
		}

		#endregion Internal constructors
	}
}
