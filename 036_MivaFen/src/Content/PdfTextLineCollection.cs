using System.Collections.Generic;

namespace MivaFen.Content
{
	/// <summary>
	/// The list of <see cref="PdfTextLine"/> objects on the PDF file page.
	/// </summary>
	public sealed class PdfTextLineCollection : System.Collections.ObjectModel.ReadOnlyCollection<PdfTextLine>
	{
		/// <summary>
		/// Initializes a new instance of <see cref="PdfTextLineCollection"/> class.
		/// </summary>
		/// <param name="list">The list of lines.</param>
		internal PdfTextLineCollection(IList<PdfTextLine> list)
			: base(list)
		{
		}
	}
}
