/*
 * Lists two stream filters, Flate and LZW decoding, with FlateDecode as value 0.
 */
namespace MivaFen.Core.Filters
{
	public enum PdfFilterType
	{
		FlateDecode,
		LZWDecode
	}
}
