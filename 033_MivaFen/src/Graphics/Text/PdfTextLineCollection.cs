using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Graphics.Text
{
	/// <summary>
	/// Represents a collection of PdfTextLine objects.
	/// </summary>
	public class PdfTextLineCollection : ReadOnlyCollection<PdfTextLine>
	{
		/// <summary>
		/// Wraps the given list and does not copy it, so later changes to that list show through.
		/// </summary>
		internal PdfTextLineCollection(IList<PdfTextLine> lines)
			: base(lines)
		{
		}
	}
}
