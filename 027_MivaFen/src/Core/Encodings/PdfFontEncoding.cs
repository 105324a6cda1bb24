/*
 * Fourteen font encodings, with None at 0 and MacRoman at 13.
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
MacRoman,
}
}
