namespace MivaFen.NetCore {
    /// <summary>
    /// Values 0 to 30 run without gaps, but valuesList repeats 21, the value of MonotypeHeiMediumBold. The
    /// two compare equal, and a switch cannot list both as case labels.
    /// </summary>
    internal enum CjkStandardFontFace { 
        HeiseiKakuGothicW5 = 0,
        HeiseiKakuGothicW5Bold = 1,
        HeiseiKakuGothicW5Italic = 2,
        HeiseiKakuGothicW5BoldItalic = 3,
        HeiseiMinchoW3 = 4,
        HeiseiMinchoW3Bold = 5,
        HeiseiMinchoW3Italic = 6,
        HeiseiMinchoW3BoldItalic = 7,
        KozMinProVIRegular = 8,
        KozMinProVIRegularBold = 9,
        KozMinProVIRegularItalic = 10,
        KozMinProVIRegularBoldItalic = 11,
        HanyangSystemsGothicMedium = 12,
        HanyangSystemsGothicMediumBold = 13,
        HanyangSystemsGothicMediumItalic = 14,
        HanyangSystemsGothicMediumBoldItalic = 15,
        HanyangSystemsShinMyeongJoMedium = 16,
        HanyangSystemsShinMyeongJoMediumBold = 17,
        HanyangSystemsShinMyeongJoMediumItalic = 18,
        HanyangSystemsShinMyeongJoMediumBoldItalic = 19,
        MonotypeHeiMedium = 20,
        MonotypeHeiMediumBold = 21,
        MonotypeHeiMediumItalic = 22,
        MonotypeHeiMediumBoldItalic = 23,
        MonotypeSungLight = 24,
        MonotypeSungLightBold = 25,
        MonotypeSungLightItalic = 26,
        MonotypeSungLightBoldItalic = 27,
        SinoTypeSongLight = 28,
        SinoTypeSongLightBold = 29,
        SinoTypeSongLightItalic = 30,
        valuesList = 21,
    }
}
