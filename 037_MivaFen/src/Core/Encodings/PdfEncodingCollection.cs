/*
 * A list of PdfEncoding objects that only this assembly can create.
 */
using System.Collections.ObjectModel;

namespace MivaFen.Core.Encodings
{
	public class PdfEncodingCollection : Collection<PdfEncoding>
	{
		internal PdfEncodingCollection() { }
	}
}
