using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Graphics.Text
{
	/// <summary> Collection of PdfTextLine objects. </summary>
    public class PdfTextLineCollection : ReadOnlyCollection<PdfTextLine>
	{
		/// <summary> Constructor. </summary>
		///
		/// <param name="list"> The list. </param>
		internal PdfTextLineCollection(IList<PdfTextLine> list)
			: base(list)
		{
		}
	}
}
