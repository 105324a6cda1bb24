using System.Collections.ObjectModel;

namespace MivaFen.Core.Encodings
{
	/// <summary>
	/// The collection of <see cref="PdfEncoding"/> class instances.
	/// </summary>
	public class PdfEncodingCollection : Collection<PdfEncoding>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfEncodingCollection"/> class.
		/// </summary>
		internal PdfEncodingCollection() : base()
		{
		}
	}
}
