/*
 * Defines the value sets for graphics: barcode sizes, encodings and error correction levels; blend
 * modes and color space kinds; fill, line and flip settings; image orientation; standard font
 * faces; and string alignment. Several enums use -1 for an Auto, None or similar member. Because
 * default(T) is 0, an unset field lands on a concrete member rather than that -1 member. Other
 * enums start at 1 or skip 0, so an unset value matches no name.
 */
using System;

namespace MivaFen.Graphics {

    /// <summary>
    /// Auto is -1, so default(DataMatrixBarcodeSize) is Rows10Columns10, not Auto; automatic sizing
    /// must be set explicitly. Square sizes run from 0 to 23 in growing order, and rectangular
    /// sizes run from 24 to 29.
    /// </summary>
    public enum DataMatrixBarcodeSize {
        Auto = -1,
        Rows10Columns10 = 0,
        Rows12Columns12 = 1,
        Rows14Columns14 = 2,
        Rows16Columns16 = 3,
        Rows18Columns18 = 4,
        Rows20Columns20 = 5,
        Rows22Columns22 = 6,
        Rows24Columns24 = 7,
        Rows26Columns26 = 8,
        Rows32Columns32 = 9,
        Rows36Columns36 = 10,
        Rows40Columns40 = 11,
        Rows44Columns44 = 12,
        Rows48Columns48 = 13,
        Rows52Columns52 = 14,
        Rows64Columns64 = 15,
        Rows72Columns72 = 16,
        Rows80Columns80 = 17,
        Rows88Columns88 = 18,
        Rows96Columns96 = 19,
        Rows104Columns104 = 20,
        Rows120Columns120 = 21,
        Rows132Columns132 = 22,
        Rows144Columns144 = 23,
        Rows8Columns18 = 24,
        Rows8Columns32 = 25,
        Rows12Columns26 = 26,
        Rows12Columns36 = 27,
        Rows16Columns36 = 28,
        Rows16Columns48 = 29,
    }

    /// <summary>
    /// Auto is 0, so an unset encoding chooses automatically.
    /// </summary>
    public enum DataMatrixEncoding {
        Auto = 0,
        ASCII = 1,
        Base256 = 2,
        Numeric = 3,
    }

    public enum Pdf417DataCompactionMode {
        Text = 0,
        Numeric = 1,
        Byte = 2,
    }

    /// <summary>
    /// Each level's value equals its number, so a cast from an int such as
    /// (Pdf417ErrorCorrectionLevel)5 gives Level5.
    /// </summary>
    public enum Pdf417ErrorCorrectionLevel {
        Level0 = 0,
        Level1 = 1,
        Level2 = 2,
        Level3 = 3,
        Level4 = 4,
        Level5 = 5,
        Level6 = 6,
        Level7 = 7,
        Level8 = 8,
    }

    /// <summary>
    /// As with the Data Matrix size, Auto is -1 and an unset value is Rows11Columns1. Members are
    /// grouped by column count from 1 to 4, with rows rising within each group.
    /// </summary>
    public enum Pdf417MicroBarcodeSize {
        Auto = -1,
        Rows11Columns1 = 0,
        Rows14Columns1 = 1,
        Rows17Columns1 = 2,
        Rows20Columns1 = 3,
        Rows24Columns1 = 4,
        Rows28Columns1 = 5,
        Rows8Columns2 = 6,
        Rows11Columns2 = 7,
        Rows14Columns2 = 8,
        Rows17Columns2 = 9,
        Rows20Columns2 = 10,
        Rows23Columns2 = 11,
        Rows26Columns2 = 12,
        Rows6Columns3 = 13,
        Rows8Columns3 = 14,
        Rows10Columns3 = 15,
        Rows12Columns3 = 16,
        Rows15Columns3 = 17,
        Rows20Columns3 = 18,
        Rows26Columns3 = 19,
        Rows32Columns3 = 20,
        Rows38Columns3 = 21,
        Rows44Columns3 = 22,
        Rows4Columns4 = 23,
        Rows6Columns4 = 24,
        Rows8Columns4 = 25,
        Rows10Columns4 = 26,
        Rows12Columns4 = 27,
        Rows15Columns4 = 28,
        Rows20Columns4 = 29,
        Rows26Columns4 = 30,
        Rows32Columns4 = 31,
        Rows38Columns4 = 32,
        Rows44Columns4 = 33,
    }

    public enum PdfBarcodeTextPosition {
        None = 0,
        Top = 1,
        TopEmbedded = 2,
        Bottom = 3,
        BottomEmbedded = 4,
    }

    /// <summary>
    /// None is -1, so an unset blend mode is Normal, not None.
    /// </summary>
    public enum PdfBlendMode {
        None = -1,
        Normal = 0,
        Multiply = 1,
        Screen = 2,
        Overlay = 3,
        Darken = 4,
        Lighten = 5,
        ColorDodge = 6,
        ColorBurn = 7,
        HardLight = 8,
        SoftLight = 9,
        Difference = 10,
        Exclusion = 11,
        Hue = 12,
        Saturation = 13,
        Color = 14,
        Luminosity = 15,
    }

    /// <summary>
    /// Unknown is 0, so an unset color space type reads as Unknown.
    /// </summary>
    public enum PdfColorSpaceType {
        Unknown = 0,
        Rgb = 1,
        Cmyk = 2,
        Gray = 3,
        CalGray = 4,
        CalRgb = 5,
        Lab = 6,
        IccBased = 7,
        Indexed = 8,
        Separation = 9,
        DeviceN = 10,
        Pattern = 11,
    }

    /// <summary>
    /// Neither member is 0, so default(PdfFillMode) matches no name; NonZeroWinding is 2 and
    /// EvenOdd is 1.
    /// </summary>
    public enum PdfFillMode {
        NonZeroWinding = 2,
        EvenOdd = 1,
    }

    /// <summary>
    /// Flags combine by OR: VerticalFlip | HorizontalFlip is 3 and flips both ways, while NoFlip is
    /// 0, the empty set.
    /// </summary>
    [Flags]
    public enum PdfFlipDirection {
        NoFlip = 0,
        VerticalFlip = 1,
        HorizontalFlip = 2,
    }

    public enum PdfGraphicAlign {
        Near = 0,
        Center = 1,
        Far = 2,
    }

    public enum PdfHatchBrushStyle {
        BackwardDiagonal = 0,
        ForwardDiagonal = 1,
        Horizontal = 2,
        Vertical = 3,
        Cross = 4,
        DiagonalCross = 5,
        CheckerBoard = 6,
        LargeDiamond = 7,
        SmallDiamond = 8,
        LargeDisc = 9,
        SmallDisc = 10,
        LargeCircle = 11,
        SmallCircle = 12,
    }

    /// <summary>
    /// Members run from 1 to 8, so an unset orientation is 0 and has no name.
    /// </summary>
    public enum PdfImageOrientation {
        TopLeft = 1,
        TopRight = 2,
        BottomRight = 3,
        BottomLeft = 4,
        LeftTop = 5,
        RightTop = 6,
        RightBottom = 7,
        LeftBottom = 8,
    }

    public enum PdfLineCap {
        Flat = 0,
        Round = 1,
        Square = 2,
    }

    public enum PdfLineJoin {
        Miter = 0,
        Round = 1,
        Bevel = 2,
    }

    /// <summary>
    /// An unset position places graphics under the existing page content, because that member is 0.
    /// </summary>
    public enum PdfPageGraphicsPosition {
        UnderExistingPageContent = 0,
        OverExistingPageContent = 1,
    }

    public enum PdfQrBarcodeCharacterSet {
        Cp437 = 0,
        ShiftJIS = 1,
        ISO88591 = 2,
        UTF8 = 3,
    }

    /// <summary>
    /// Values rise from L (0) to H (3), and an unset level is L.
    /// </summary>
    public enum PdfQrBarcodeErrorCorrectionLevel {
        L = 0,
        M = 1,
        Q = 2,
        H = 3,
    }

    /// <summary>
    /// Faces 0 to 11 and the faces from 100 upward come in runs of four: plain, Bold, Italic,
    /// BoldItalic. For example, 105 is 100 + 4 + 1, the Bold face of the second run from 100,
    /// HeiseiMinchoW3Bold. Symbol (12) and ZapfDingbats (13) have no style variants.
    /// </summary>
    public enum PdfStandardFontFace {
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

    /// <summary>
    /// Justified exists only in the horizontal set; the vertical set has three members.
    /// </summary>
    public enum PdfStringHorizontalAlign {
        Left = 0,
        Center = 1,
        Right = 2,
        Justified = 3,
    }

    public enum PdfStringVerticalAlign {
        Top = 0,
        Middle = 1,
        Bottom = 2,
    }
}
