/*
 * Groups the drawing options: whether new graphics go under or over existing page content, the QR
 * barcode character set and error correction level, the standard font faces, and horizontal and
 * vertical string alignment. Every enum here starts at 0, so an unset field reads as its first
 * member.
 */
namespace MivaFen.Graphics {
    public enum PdfPageGraphicsPosition
    {
        UnderExistingPageContent = 0,
        OverExistingPageContent = 1,
    }
    public enum PdfQrBarcodeCharacterSet
    {
        Cp437 = 0,
        ShiftJIS = 1,
        ISO88591 = 2,
        UTF8 = 3,
    }
    /// <summary>
    /// Levels run from L, the least recovery capacity, to H, the most. A higher level leaves less
    /// room for data in a symbol of a given size.
    /// </summary>
    public enum PdfQrBarcodeErrorCorrectionLevel
    {
        L = 0,
        M = 1,
        Q = 2,
        H = 3,
    }
    /// <summary>
    /// Values 0 to 11 form three families of four, in the order regular, bold, italic, bold italic,
    /// and 100 to 131 repeat that order for eight more families, so (value − 100) % 4 gives the
    /// style: HeiseiMinchoW3Italic is 106, and 6 % 4 = 2, italic. Symbol and ZapfDingbats, 12 and
    /// 13, stand alone.
    /// </summary>
    public enum PdfStandardFontFace
    {
        Helvetica = 0,
        HelveticaBold = 1,
        HelveticaItalic = 2,
        HelveticaBoldItalic = 3,
        TimesRoman = 4,
        TimesRomanBold = 5,
        TimesRomanItalic = 6,
        TimesRomanBoldItalic = 7,
        Courier = 8,
        CourierBold = 9,
        CourierItalic = 10,
        CourierBoldItalic = 11,
        Symbol = 12,
        ZapfDingbats = 13,
        HeiseiKakuGothicW5 = 100,
        HeiseiKakuGothicW5Bold = 101,
        HeiseiKakuGothicW5Italic = 102,
        HeiseiKakuGothicW5BoldItalic = 103,
        HeiseiMinchoW3 = 104,
        HeiseiMinchoW3Bold = 105,
        HeiseiMinchoW3Italic = 106,
        HeiseiMinchoW3BoldItalic = 107,
        KozMinProVIRegular = 108,
        KozMinProVIRegularBold = 109,
        KozMinProVIRegularItalic = 110,
        KozMinProVIRegularBoldItalic = 111,
        HanyangSystemsGothicMedium = 112,
        HanyangSystemsGothicMediumBold = 113,
        HanyangSystemsGothicMediumItalic = 114,
        HanyangSystemsGothicMediumBoldItalic = 115,
        HanyangSystemsShinMyeongJoMedium = 116,
        HanyangSystemsShinMyeongJoMediumBold = 117,
        HanyangSystemsShinMyeongJoMediumItalic = 118,
        HanyangSystemsShinMyeongJoMediumBoldItalic = 119,
        MonotypeHeiMedium = 120,
        MonotypeHeiMediumBold = 121,
        MonotypeHeiMediumItalic = 122,
        MonotypeHeiMediumBoldItalic = 123,
        MonotypeSungLight = 124,
        MonotypeSungLightBold = 125,
        MonotypeSungLightItalic = 126,
        MonotypeSungLightBoldItalic = 127,
        SinoTypeSongLight = 128,
        SinoTypeSongLightBold = 129,
        SinoTypeSongLightItalic = 130,
        SinoTypeSongLightBoldItalic = 131,
    }
    public enum PdfStringHorizontalAlign
    {
        Left = 0,
        Center = 1,
        Right = 2,
        Justified = 3,
    }
    public enum PdfStringVerticalAlign
    {
        Top = 0,
        Middle = 1,
        Bottom = 2,
    }
}
