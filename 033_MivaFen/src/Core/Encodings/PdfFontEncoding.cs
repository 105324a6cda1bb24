/*
 * Lists fourteen font encodings, with None as value 0.
 */
namespace MivaFen.Core.Encodings
{
	public enum PdfFontEncoding
	{
		None,
		MicrosoftSymbol,
		Unicode,
		ShiftJis,
		GB2312,
		Big5,
		Wansung,
		Johab,
		AdobeStandard,
		AdobeExpert,
		AdobeCustom,
		AdobeLatin1,
		AdobeLatin2,
		MacRoman
	}
}
