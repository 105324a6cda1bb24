using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Content
{
	/// <summary>
	/// Collection of PdfTextLine objects.
	/// </summary>
	public sealed class PdfTextLineCollection : ReadOnlyCollection<PdfTextLine>
	{
		#region Internal Constructors

		/// <summary>
		/// Creates instance of PdfTextLineCollection class.
		/// </summary>
		internal PdfTextLineCollection(IList<PdfTextLine> textLines) : base(textLines)
		{
		}

		#endregion Internal constructors
	}
}
