using System.Collections.ObjectModel;

namespace MivaFen.Core.Encodings
{
	/// <summary>
	/// List of <see cref="PdfEncoding" />.
	/// </summary>
	public class PdfEncodingCollection : Collection<PdfEncoding>
	{
		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		internal PdfEncodingCollection()
		{
		}

		#endregion Constructors
	}
}
