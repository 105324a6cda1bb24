using System.Collections.ObjectModel;

namespace MivaFen.Graphics.Operators
{
	/// <summary>
	/// Represents the collection of PDF content stream operators.
	/// </summary>
	public class PdfContentStreamOperatorCollection : Collection<PdfContentStreamOperator>
	{
		/// <summary>
		/// Creates an instance of PdfContentStreamOperatorCollection class.
		/// </summary>
		public PdfContentStreamOperatorCollection()
		{

		}
	}

}
