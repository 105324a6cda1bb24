using MivaFen.Win;
using System.Collections.Generic;

namespace MivaFen.Graphics.Text
{
	/// <summary>
	/// The collection of strongly-typed PdfTextLine objects.
	/// </summary>
	public class PdfTextLineCollection : System.Collections.ObjectModel.ReadOnlyCollection<PdfTextLine>
	{
		/// <summary>
		/// ReadOnlyCollection wraps the given list instead of copying it, so changes to that list
		/// show through.
		/// </summary>
		internal PdfTextLineCollection(System.Collections.Generic.IList<PdfTextLine> lines)
			: base(lines)
		{
		}
	}
}
