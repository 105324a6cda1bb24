/*
 * Holds an ordered list of PdfEncoding values; only this assembly can create one.
 */
using System.Collections.ObjectModel;

namespace MivaFen.Core.Encodings
{
	public class PdfEncodingCollection : Collection<PdfEncoding>
	{
		internal  PdfEncodingCollection()
		{
		}
	}
}
