/*
 * Lists the font encodings the library can name; None is 0, so an unset value reads as no encoding
 * rather than as any listed set.
 */
namespace MivaFen.Core.Encodings {

    public enum PdfFontEncoding {
        None = 0,
        MicrosoftSymbol = 1,
        Unicode = 2,
        ShiftJis = 3,
        GB2312 = 4,
        Big5 = 5,
        Wansung = 6,
        Johab = 7,
        AdobeStandard = 8,
        AdobeExpert = 9,
        AdobeCustom = 10,
        AdobeLatin1 = 11,
        AdobeLatin2 = 12,
        MacRoman = 13,
    }
}
