/*
 * Declares the library's shared vocabulary as enums, with a few callback delegates and two small
 * interfaces. The areas covered are annotations, page content, COS objects, encodings, filters,
 * security, destinations, signatures, forms, graphics, barcodes, optional content, text, TIFF,
 * logical structure, functions, portfolios, redaction, measurement and conformance. None of it
 * holds logic or state, so the meaning lives in each member's numeric value. Many members carry
 * explicit numbers that mirror codes in the formats they describe, such as content stream operator
 * spellings, annotation flag bits, TIFF compression codes and orientation codes, and renumbering
 * them breaks that match. Members without a number count up from zero in declaration order, so
 * inserting one in the middle shifts every value after it.
 */
using System;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Instantiated is 0 and Live is 1 here, but Pdf3DDeactivationState puts Uninstantiated first,
    /// so the same names sit one higher there. A numeric cast from this enum would turn
    /// Instantiated into Uninstantiated, so convert by name.
    /// </summary>
    public enum Pdf3DActivationState
    {
        Instantiated,
        Live
    }

    public enum Pdf3DAnimationStyle
    {
        None,
        Linear,
        Oscillating
    }

    /// <summary>
    /// PageClose is 0 here, while PdfRichMediaDeactivationCondition lists ExplicitDeactivation
    /// first. A numeric cast therefore turns PageClose (0) into ExplicitDeactivation.
    /// </summary>
    public enum Pdf3DDeactivationMode
    {
        PageClose,
        PageInvisible,
        ExplicitDeactivation
    }

    public enum Pdf3DDeactivationState
    {
        Uninstantiated,
        Instantiated,
        Live
    }

    public enum Pdf3DLightingStyle
    {
        Artwork,
        None,
        White,
        Day,
        Night,
        Hard,
        Primary,
        Blue,
        Red,
        Cube,
        CAD,
        Headlamp
    }

    public enum Pdf3DProjectionClippingStyle
    {
        ExplicitNearFar,
        AutomaticNearFar
    }

    public enum Pdf3DProjectionOrthoScaleStrategy
    {
        Width,
        Height,
        Min,
        Max,
        Absolute
    }

    public enum Pdf3DProjectionType
    {
        Orthographic,
        Perspective
    }

    /// <summary>
    /// The fifteen modes are numbered 0 to 14 in declaration order, so default(Pdf3DRenderingMode)
    /// is Solid.
    /// </summary>
    public enum Pdf3DRenderingMode
    {
        Solid,
        SolidWireframe,
        Transparent,
        TransparentWireframe,
        BoundingBox,
        TransparentBoundingBox,
        TransparentBoundingBoxOutline,
        Wireframe,
        ShadedWireframe,
        HiddenWireframe,
        Vertices,
        ShadedVertices,
        Illustration,
        SolidOutline,
        ShadedIllustration
    }

    /// <summary>
    /// Unknown is 0 here, so an unset value reads as Unknown.
    /// </summary>
    public enum Pdf3DStreamFormat
    {
        Unknown,
        U3D,
        PRC
    }

    public enum PdfAnnotationBorderStyle
    {
        Solid,
        Dashed,
        Beveled,
        Inset,
        Underline
    }

    /// <summary>
    /// Unknown is 0, so an unset annotation type reads as Unknown. Cloud variants of squares and
    /// polygons are members of their own rather than a modifier on Square or Polygon.
    /// </summary>
    public enum PdfAnnotationType
    {
        Unknown,
        Text,
        FreeText,
        RubberStamp,
        FileAttachment,
        Square,
        CloudSquare,
        Circle,
        Line,
        Link,
        Ink,
        TextMarkup,
        Widget,
        /// <summary>
        /// A C# identifier cannot start with a digit, so this member takes a leading underscore;
        /// its value is 13.
        /// </summary>
        _3D,
        Screen,
        RichMedia,
        Polyline,
        Polygon,
        CloudPolygon,
        Sound,
        Redaction,
        Popup
    }

    /// <summary>
    /// None is last, with value 3, so default(PdfLineEndSymbol) is Circle, not None.
    /// </summary>
    public enum PdfLineEndSymbol
    {
        Circle,
        OpenArrow,
        ClosedArrow,
        None
    }

    /// <summary>
    /// The values 0 to 3 run in the same order as PdfPushButtonHighlightMode, so numbers carry over
    /// between the two.
    /// </summary>
    public enum PdfLinkAnnotationHighlightStyle
    {
        None,
        Invert,
        Outline,
        Push
    }

    public enum PdfRichMediaActivationCondition
    {
        ExplicitActivation,
        PageOpen,
        PageVisible
    }

    public enum PdfRichMediaDeactivationCondition
    {
        ExplicitDeactivation,
        PageClose,
        PageInvisible
    }

    /// <summary>
    /// Unlike Pdf3DStreamFormat, Unknown is last here (4), so an unset value reads as ThreeD.
    /// </summary>
    public enum PdfRichMediaType
    {
        ThreeD,
        Flash,
        Sound,
        Video,
        Unknown
    }

    public enum PdfSoundAnnotationDataEncoding
    {
        Raw,
        Signed,
        MuLaw,
        ALaw
    }

    /// <summary>
    /// NoState is 0 and None is 7. They are different values, so comparing against one never
    /// matches the other.
    /// </summary>
    public enum PdfTextAnnotationState
    {
        NoState,
        Marked,
        Unmarked,
        Accepted,
        Rejected,
        Cancelled,
        Completed,
        None
    }

    public enum PdfTextMarkupAnnotationType
    {
        Highlight,
        Underline,
        Squiggly,
        StrikeOut
    }
}


namespace MivaFen.Content
{
    using System.ComponentModel;

    /// <summary>
    /// EditorBrowsable(Never) only keeps the interface out of editor completion lists; it stays
    /// public and usable.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IImageDataProvider
    {
        /// <summary>
        /// The method returns void, so line data reaches the caller only through buffer. Offset and
        /// count mark the slice of buffer in play, and y picks the line.
        /// </summary>
        void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count);
    }

    /// <summary>
    /// The names mirror the path operators m, l, re, c, v, y and h in PdfContentStreamOperatorType,
    /// but the values here run 0 to 6. A numeric cast between the two therefore lands on the wrong
    /// member: MoveTo is 0 here and 0x6D there.
    /// </summary>
    public enum PdfPathItemType
    {
        MoveTo,
        LineTo,
        Rectangle,
        CCurveTo,
        VCurveTo,
        YCurveTo,
        CloseSubpath,
    }

    [System.Flags]
    public enum PdfTextSearchOptions
    {
        /// <summary>
        /// This member is 0, so it means "the CaseSensitiveSearch bit is clear" and not a bit of
        /// its own. HasFlag(CaseInsensitiveSearch) is true for every value, so test (options &amp;
        /// CaseSensitiveSearch) == 0 instead. For example, CaseSensitiveSearch | WholeWordSearch is
        /// 0x9.
        /// </summary>
        CaseInsensitiveSearch = 0x0,
        CaseSensitiveSearch = 0x1,
        /// <summary>
        /// The two accent options are separate bits, 0x2 and 0x4, so each must be tested on its
        /// own.
        /// </summary>
        AccentInsensitiveSearch = 0x2,
        AccentSensitiveSearch = 0x4,
        WholeWordSearch = 0x8,
        RegExSearch = 0x10,
        IgnoreNewLineSpace = 0x20
    }

    public enum PdfVisualImageFormat
    {
        Raw,
        Jpeg,
        Jpeg2000
    }

    public enum PdfVisualImageSaveFormat
    {
        Tiff,
        TiffZipCompressed,
        TiffLzwCompressed,
        Png,
        Native,
        Raw
    }

    public enum PdfVisualObjectType
    {
        Path,
        Text,
        Image,
        FormXObject,
        Shading
    }
}


namespace MivaFen.Core.Cos
{
    public enum PdfCosObjectType
    {
        IndirectReference,
        CosContainer,
        Cos,
        Dictionary,
        Array,
        Number,
        String,
        Name,
        Bool,
        /// <summary>
        /// Bool falls on 8 by implicit numbering and Null is fixed at 10, so the value 9 has no
        /// member.
        /// </summary>
        Null = 10
    }
}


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


namespace MivaFen.Core.Filters
{
    public enum PdfFilterType
    {
        FlateDecode,
        LZWDecode
    }
}


namespace MivaFen.Core.Security
{
    public enum PdfEncryptionAlgorithm
    {
        None,
        RC4,
        AES,
        Unknown
    }
}

namespace MivaFen.Core.Xml
{
    /// <summary>
    /// Inside MivaFen.Core.Xml the simple name XmlNodeType binds to this internal type ahead of any
    /// imported type of the same name, such as System.Xml.XmlNodeType.
    /// </summary>
    internal enum XmlNodeType
    {
        Element,
        Text
    }
}


namespace MivaFen.Destinations
{
    public enum PdfDestinationType
    {
        PageDestination,
        PageNumberDestination,
        NamedDestination,
    }

    /// <summary>
    /// The names follow the PDF destination keywords. XYZ is 0, so an unset zoom mode reads as XYZ.
    /// </summary>
    public enum PdfDestinationZoomMode
    {
        XYZ,
        Fit,
        FitH,
        FitV,
        FitR,
        FitB,
        FitBH,
        FitBV
    }
}


namespace MivaFen.DigitalSignatures
{
    /// <summary>
    /// A handler returns nothing, so it can report back only through the signature and event data
    /// objects it receives.
    /// </summary>
    public delegate void ComputeSignature(PdfCmsDigitalSignature digitalSignature, PdfComputeSignatureEventData eventData);

    public delegate void CrlInformationNeeded(PdfCrlEventData eventData);

    public delegate void OcspInformationNeeded(PdfOcspEventData eventData);

    /// <summary>
    /// Values start at 1, matching the PDF DocMDP permission levels 1 to 3. A zero value, as from
    /// default initialization, matches no member.
    /// </summary>
    public enum PdfDigitalSignatureAllowedChanges
    {
        NoChangesAllowed = 1,
        AllowFormFilling = 2,
        AllowFormFillingAndAnnotations = 3,
    }

    /// <summary>
    /// Unknown is 0, so an unset digest reads as Unknown.
    /// </summary>
    public enum PdfDigitalSignatureDigestAlgorithm
    {
        Unknown,
        Sha1,
        Sha256,
        Sha384,
        Sha512
    }

    /// <summary>
    /// The options run from the fewest certificates (0) to the full chain (2).
    /// </summary>
    public enum PdfX509CertificateIncludeOption
    {
        EndCertOnly,
        ExcludeRoot,
        WholeChain
    }

    public delegate void SignatureTimestampNeeded(PdfTimeStampEventData eventData);
}


namespace MivaFen.DigitalSignatures.Asn1
{
    /// <summary>
    /// These are universal tag numbers without the class and constructed bits that an encoded
    /// identifier octet also carries. An encoded SEQUENCE identifier is 0x30, and 0x30 &amp; 0x1F
    /// gives 0x10, which is Sequence.
    /// </summary>
    public enum Asn1Tag : int
    {
        EndOfContent = 0x0,
        Boolean = 0x1,
        Integer = 0x2,
        BitString = 0x3,
        OctetString = 0x4,
        Null = 0x5,
        ObjectIdentifier = 0x6,
        Utf8String = 0xC,
        Sequence = 0x10,
        Set = 0x11,
        PrintableString = 0x13,
        IA5String = 0x16,
        UtcTime = 0x17,
        GeneralizedTime = 0x18,
        /// <summary>
        /// Under X.690, five low bits that are all set mean the tag number continues in the
        /// following octets instead of fitting in this one.
        /// </summary>
        LongFormTag = 0x1F
    }
}


namespace MivaFen.FlowDocument
{
    public enum PdfFlowTableStringCellOverflowMode
    {
        NoOverflow,
        AbsoluteOverflow
    }
}


namespace MivaFen.Forms
{
    public enum PdfCheckStyle
    {
        Unknown,
        Check,
        Circle,
        Cross,
        Diamond,
        Square,
        Star
    }

    public enum PdfFieldType
    {
        TextBox,
        PushButton,
        CheckBox,
        RadioButton,
        ComboBox,
        ListBox,
        Signature,
        Unknown
    }

    /// <summary>
    /// The values are combinations of the PDF annotation flag bits Hidden 0x2, Print 0x4 and NoView
    /// 0x20. Visible is Print alone, Hidden is 0x2 | 0x4 = 0x6, VisibleNonPrintable sets no bits,
    /// and HiddenPrintable is 0x20 | 0x4 = 0x24. The enum is not marked Flags, so only these four
    /// combinations are named, and the default 0 is VisibleNonPrintable.
    /// </summary>
    public enum PdfFieldWidgetVisibility
    {
        Visible = 0x4,
        Hidden = 0x6,

        VisibleNonPrintable = 0x0,
        HiddenPrintable = 0x24,
    }

    public enum PdfFormDataFormat
    {
        FDF,
        XFDF,
        XML
    }

    /// <summary>
    /// FormData | Annotations is 0x3 and selects both; no member stands for 0.
    /// </summary>
    [Flags]
    public enum PdfFormDataOptions
    {
        FormData = 0x1,
        Annotations = 0x2
    }

    public enum PdfPushButtonHighlightMode
    {
        None,
        Invert,
        Outline,
        Push
    }

    public enum PdfPushButtonIconLayout
    {
        NoIcon,
        IconOnly,
        IconTop,
        IconBottom,
        IconLeft,
        IconRight,
        IconOverlay
    }

    public enum PdfSignatureLockType
    {
        All,
        Include,
        Exclude
    }
}


namespace MivaFen.Graphics
{
    /// <summary>
    /// Auto is -1. The 24 square sizes fill 0x0 to 0x17 in rising order and the 6 rectangular sizes
    /// fill 0x18 to 0x1D. Because 0 is Rows10Columns10, an unset value means that size, not Auto.
    /// </summary>
    public enum DataMatrixBarcodeSize
    {
        Auto = -0x1,
        Rows10Columns10 = 0x0,
        Rows12Columns12 = 0x1,
        Rows14Columns14 = 0x2,
        Rows16Columns16 = 0x3,
        Rows18Columns18 = 0x4,
        Rows20Columns20 = 0x5,
        Rows22Columns22 = 0x6,
        Rows24Columns24 = 0x7,
        Rows26Columns26 = 0x8,
        Rows32Columns32 = 0x9,
        Rows36Columns36 = 0xA,
        Rows40Columns40 = 0xB,
        Rows44Columns44 = 0xC,
        Rows48Columns48 = 0xD,
        Rows52Columns52 = 0xE,
        Rows64Columns64 = 0xF,
        Rows72Columns72 = 0x10,
        Rows80Columns80 = 0x11,
        Rows88Columns88 = 0x12,
        Rows96Columns96 = 0x13,
        Rows104Columns104 = 0x14,
        Rows120Columns120 = 0x15,
        Rows132Columns132 = 0x16,
        Rows144Columns144 = 0x17,
        Rows8Columns18 = 0x18,
        Rows8Columns32 = 0x19,
        Rows12Columns26 = 0x1A,
        Rows12Columns36 = 0x1B,
        Rows16Columns36 = 0x1C,
        Rows16Columns48 = 0x1D,
    }

    public enum DataMatrixEncoding
    {
        /// <summary>
        /// Auto is explicitly 0, so an unset value here does mean Auto, unlike
        /// DataMatrixBarcodeSize.
        /// </summary>
        Auto = 0x0,
        ASCII = 0x1,
        Base256 = 0x2,
        Numeric = 0x3,
    }

    public enum Pdf417DataCompactionMode
    {
        Text,
        Numeric,
        Byte,
    }

    /// <summary>
    /// The levels are numbered 0 to 8, so each member's value equals the digit in its name.
    /// </summary>
    public enum Pdf417ErrorCorrectionLevel
    {
        Level0,
        Level1,
        Level2,
        Level3,
        Level4,
        Level5,
        Level6,
        Level7,
        Level8,
    }

    /// <summary>
    /// Auto is -1. The sizes are grouped by column count, with rows rising inside each group: one
    /// column at 0x0 to 0x5, two at 0x6 to 0xC, three at 0xD to 0x16 and four at 0x17 to 0x21.
    /// </summary>
    public enum Pdf417MicroBarcodeSize
    {
        Auto = -0x1,
        Rows11Columns1 = 0x0,
        Rows14Columns1 = 0x1,
        Rows17Columns1 = 0x2,
        Rows20Columns1 = 0x3,
        Rows24Columns1 = 0x4,
        Rows28Columns1 = 0x5,
        Rows8Columns2 = 0x6,
        Rows11Columns2 = 0x7,
        Rows14Columns2 = 0x8,
        Rows17Columns2 = 0x9,
        Rows20Columns2 = 0xA,
        Rows23Columns2 = 0xB,
        Rows26Columns2 = 0xC,
        Rows6Columns3 = 0xD,
        Rows8Columns3 = 0xE,
        Rows10Columns3 = 0xF,
        Rows12Columns3 = 0x10,
        Rows15Columns3 = 0x11,
        Rows20Columns3 = 0x12,
        Rows26Columns3 = 0x13,
        Rows32Columns3 = 0x14,
        Rows38Columns3 = 0x15,
        Rows44Columns3 = 0x16,
        Rows4Columns4 = 0x17,
        Rows6Columns4 = 0x18,
        Rows8Columns4 = 0x19,
        Rows10Columns4 = 0x1A,
        Rows12Columns4 = 0x1B,
        Rows15Columns4 = 0x1C,
        Rows20Columns4 = 0x1D,
        Rows26Columns4 = 0x1E,
        Rows32Columns4 = 0x1F,
        Rows38Columns4 = 0x20,
        Rows44Columns4 = 0x21,
    }

    public enum PdfBarcodeTextPosition
    {
        None,
        Top,
        TopEmbedded,
        Bottom,
        BottomEmbedded
    }

    /// <summary>
    /// None is -1, so Normal is 0 and default(PdfBlendMode) is Normal. Normal through Exclusion
    /// take 0 to 11 and Hue through Luminosity take 12 to 15; the blank lines split the separable
    /// modes from the non-separable ones.
    /// </summary>
    public enum PdfBlendMode
    {
        None = -1,
        Normal,

        Multiply,
        Screen,
        Overlay,
        Darken,
        Lighten,
        ColorDodge,
        ColorBurn,
        HardLight,
        SoftLight,
        Difference,
        Exclusion,

        Hue,
        Saturation,
        Color,
        Luminosity
    }

    public enum PdfColorSpaceType
    {
        Unknown,
        Rgb,
        Cmyk,
        Gray,
        CalGray,
        CalRgb,
        Lab,
        IccBased,
        Indexed,
        Separation,
        DeviceN,
        Pattern
    }

    /// <summary>
    /// NonZeroWinding is 2 and EvenOdd is 1, so the default 0 matches neither member.
    /// </summary>
    public enum PdfFillMode
    {
        NonZeroWinding = 0x02,
        EvenOdd = 0x01
    }

    /// <summary>
    /// VerticalFlip | HorizontalFlip is 0x3 and flips both ways, while NoFlip is the empty set.
    /// </summary>
    [Flags]
    public enum PdfFlipDirection
    {
        NoFlip = 0x0,
        VerticalFlip = 0x1,
        HorizontalFlip = 0x2
    }

    public enum PdfGraphicAlign
    {
        Near,
        Center,
        Far,
    }

    public enum PdfHatchBrushStyle
    {
        BackwardDiagonal,
        ForwardDiagonal,
        Horizontal,
        Vertical,
        Cross,
        DiagonalCross,
        CheckerBoard,
        LargeDiamond,
        SmallDiamond,
        LargeDisc,
        SmallDisc,
        LargeCircle,
        SmallCircle
    }

    /// <summary>
    /// The values 1 to 8 are the EXIF/TIFF Orientation codes, where TopLeft (1) means stored as
    /// shown. No member has value 0.
    /// </summary>
    public enum PdfImageOrientation
    {
        TopLeft = 0x1,
        TopRight = 0x2,
        BottomRight = 0x3,
        BottomLeft = 0x4,
        LeftTop = 0x5,
        RightTop = 0x6,
        RightBottom = 0x7,
        LeftBottom = 0x8,
    }

    /// <summary>
    /// The values 0 to 2 equal the operands of the J operator.
    /// </summary>
    public enum PdfLineCap
    {
        Flat,
        Round,
        Square
    }

    /// <summary>
    /// The values 0 to 2 equal the operands of the j operator.
    /// </summary>
    public enum PdfLineJoin
    {
        Miter,
        Round,
        Bevel
    }

    public enum PdfPageGraphicsPosition
    {
        UnderExistingPageContent,
        OverExistingPageContent
    }

    public enum PdfQrBarcodeCharacterSet
    {
        Cp437,
        ShiftJIS,
        ISO88591,
        UTF8
    }

    /// <summary>
    /// L through H are 0 to 3, in order of increasing error recovery, so a higher value means more
    /// redundancy.
    /// </summary>
    public enum PdfQrBarcodeErrorCorrectionLevel
    {
        L,
        M,
        Q,
        H
    }

    /// <summary>
    /// The fourteen standard faces take 0 to 13. The CJK families start at 0x64 (100) in blocks of
    /// four: regular, bold, italic, bold italic. So (value - 100) % 4 gives the style; for example,
    /// HeiseiMinchoW3Italic is 106 and 6 % 4 = 2, the italic slot.
    /// </summary>
    public enum PdfStandardFontFace
    {
        Helvetica,
        HelveticaBold,
        HelveticaItalic,
        HelveticaBoldItalic,
        TimesRoman,
        TimesRomanBold,
        TimesRomanItalic,
        TimesRomanBoldItalic,
        Courier,
        CourierBold,
        CourierItalic,
        CourierBoldItalic,
        Symbol,
        ZapfDingbats,

        HeiseiKakuGothicW5 = 0x64,
        HeiseiKakuGothicW5Bold,
        HeiseiKakuGothicW5Italic,
        HeiseiKakuGothicW5BoldItalic,

        HeiseiMinchoW3,
        HeiseiMinchoW3Bold,
        HeiseiMinchoW3Italic,
        HeiseiMinchoW3BoldItalic,

        KozMinProVIRegular,
        KozMinProVIRegularBold,
        KozMinProVIRegularItalic,
        KozMinProVIRegularBoldItalic,

        HanyangSystemsGothicMedium,
        HanyangSystemsGothicMediumBold,
        HanyangSystemsGothicMediumItalic,
        HanyangSystemsGothicMediumBoldItalic,

        HanyangSystemsShinMyeongJoMedium,
        HanyangSystemsShinMyeongJoMediumBold,
        HanyangSystemsShinMyeongJoMediumItalic,
        HanyangSystemsShinMyeongJoMediumBoldItalic,

        MonotypeHeiMedium,
        MonotypeHeiMediumBold,
        MonotypeHeiMediumItalic,
        MonotypeHeiMediumBoldItalic,

        MonotypeSungLight,
        MonotypeSungLightBold,
        MonotypeSungLightItalic,
        MonotypeSungLightBoldItalic,

        SinoTypeSongLight,
        SinoTypeSongLightBold,
        SinoTypeSongLightItalic,
        SinoTypeSongLightBoldItalic,
    }

    public enum PdfStringHorizontalAlign
    {
        Left,
        Center,
        Right,
        Justified
    }

    public enum PdfStringVerticalAlign
    {
        Top,
        Middle,
        Bottom
    }
}


namespace MivaFen.Graphics.FormattedContent
{
    public enum PdfFormattedParagraphLineSpacing
    {
        Single,
        Exact,
        Multiple,
    }
}


namespace MivaFen.Graphics.Operators
{
    public enum PdfContentStreamOperatorType
    {
        /// <summary>
        /// Each value is the ASCII bytes of the operator in its trailing comment, packed
        /// big-endian. For example, BDC is 0x42 0x44 0x43, giving 0x424443, and b* is 0x62 0x2A,
        /// giving 0x622A. Accumulating value = value * 256 + byte over an operator's bytes yields
        /// its member. Letter case matters, as f (0x66) and F (0x46) differ, and ShowText3 and
        /// ShowText4 are the quote operators 0x27 and 0x22.
        /// </summary>
        CloseFillNonZeroStroke = 0x62,
        //b,
        FillNonZeroStroke = 0x42,
        //B,
        CloseFillEvenOddStroke = 0x622A,
        //b*,
        FillEvenOddStroke = 0x422A,
        //B*,

        BeginMarkedContentPropertyList = 0x424443,
        //BDC,
        BeginImage = 0x4249,
        //BI,
        BeginMarkedContent = 0x424D43,
        //BMC,
        BeginText = 0x4254,
        //BT,
        BeginCompatibilitySection = 0x4258,
        //BX,

        CCurveTo = 0x63,
        //c,
        ConcatenateMatrix = 0x636D,
        //cm,
        SetFillColorSpace = 0x6373,
        //cs,

        SetStrokeColorSpace = 0x4353,
        //CS,

        SetLineDashPattern = 0x64,
        //d,
        SetType3GlyphWidth = 0x6430,
        //d0,
        SetType3GlyphWidthAndBoundingBox = 0x6431,
        //d1,

        DisplayXObject = 0x446F,
        //Do,
        DefineMarkedContentPropertyList = 0x4450,
        //DP,

        EndImage = 0x4549,
        //EI,
        EndMarkedContent = 0x454D43,
        //EMC,
        EndText = 0x4554,
        //ET,
        EndCompatibilitySection = 0x4558,
        //EX,

        FillNonZero = 0x66,
        //f,
        FillNonZero2 = 0x46,
        //F,
        FillOddEven = 0x662A,
        //f*,

        SetGrayFill = 0x67,
        //g,
        SetGrayStroke = 0x47,
        //G,
        SetGraphicsState = 0x6773,
        //gs,

        CloseSubpath = 0x68,
        //h,
        SetFlatnessTolerance = 0x69,
        //i,
        BeginImageData = 0x4944,
        //ID,

        SetLineJoin = 0x6A,
        //j,
        SetLineCap = 0x4A,
        //J,
        SetCmykFill = 0x6B,
        //k,
        SetCmykStroke = 0x4B,
        //K,
        LineTo = 0x6C,
        //l,
        MoveTo = 0x6D,
        //m,
        SetMiterLimit = 0x4D,
        //M,

        DefineMarkedContent = 0x4D50,
        //MP,

        EndPath = 0x6E,
        //n,

        SaveGraphicsState = 0x71,
        //q,
        SaveGraphicsState2 = 0x7171,
        //qq,
        RestoreGraphicsState = 0x51,
        //Q,
        Rectangle = 0x7265,
        //re,
        SetRgbFill = 0x7267,
        //rg,
        SetRgbStroke = 0x5247,
        //RG,
        SetRenderingIntent = 0x7269,
        //ri,
        CloseStroke = 0x73,
        //s,
        Stroke = 0x53,
        //S,
        SetFillColor = 0x7363,
        //sc,
        SetStrokeColor = 0x5343,
        //SC,
        SetFillColorN = 0x73636E,
        //scn,
        SetStrokeColorN = 0x53434E,
        //SCN,
        SetShading = 0x7368,
        //sh,

        MoveStartNextTextLine = 0x542A,
        //T*,
        SetCharacterSpacing = 0x5463,
        //Tc,
        MoveTextPosition = 0x5464,
        //Td,
        MoveTextPositionSetLeading = 0x5444,
        //TD,
        SetTextFontAndSize = 0x5466,
        //Tf,
        ShowText = 0x546A,
        //Tj,
        ShowText2 = 0x544A,
        //TJ,
        SetTextLeading = 0x544C,
        //TL,
        SetTextMatrix = 0x546D,
        //Tm,
        SetTextRendering = 0x5472,
        //Tr,
        SetTextRise = 0x5473,
        //Ts,
        SetWordSpacing = 0x5477,
        //Tw,
        SetTextHorizontalScaling = 0x547A,
        //Tz,

        VCurveTo = 0x76,
        //v,
        SetLineWidth = 0x77,
        //w,
        SetClipNonZero = 0x57,
        //W,
        SetClipEvenOdd = 0x572A,
        //W*,
        YCurveTo = 0x79,
        //y,

        ShowText3 = 0x27,
        //' ,
        ShowText4 = 0x22 //" ,
    }
}


namespace MivaFen.Graphics.OptionalContent
{
    /// <summary>
    /// None is last (2), so an unset default state reads as On.
    /// </summary>
    public enum PdfOptionalContentGroupDefaultState
    {
        On,
        Off,
        None
    }

    public enum PdfOptionalContentGroupExportState
    {
        ExportWhenVisible,
        AlwaysExport,
        NeverExport
    }

    public enum PdfOptionalContentGroupPrintState
    {
        PrintWhenVisible,
        AlwaysPrint,
        NeverPrint
    }

    public enum PdfOptionalContentGroupVisibilityState
    {
        VisibleWhenOn,
        AlwaysVisible,
        NeverVisible
    }

    /// <summary>
    /// The four policies are numbered 0 to 3, so an unset policy reads as AllOn.
    /// </summary>
    public enum PdfOptionalContentVisibilityPolicy
    {
        AllOn,
        AnyOn,
        AnyOff,
        AllOff
    }
}


namespace MivaFen.Graphics.Text
{
    public enum PdfTextDirection
    {
        LeftToRight,
        RightToLeft
    }

    /// <summary>
    /// Default is -1. FillText through ClipText take 0 to 7, which equal the operands of the Tr
    /// operator, so default(PdfTextRenderingMode) is FillText, not Default.
    /// </summary>
    public enum PdfTextRenderingMode
    {
        Default = -1,
        FillText,
        StrokeText,
        FillStrokeText,
        NoFillNoStrokeText,
        FillAndClipText,
        StrokeAndClipText,
        FillStrokeAndClipText,
        ClipText
    }
}


namespace MivaFen.Imaging.Tiff
{
    using System.ComponentModel;

    /// <summary>
    /// The values are TIFF Compression tag codes. 0x80B2 is 32946 and 0x8005 is 32773, both above
    /// the low range used by the others.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum TiffCompression
    {
        Uncompressed = 0x1,
        CCITT1D = 0x2,
        Group3Fax = 0x3,
        Group4Fax = 0x4,
        LZW = 0x5,
        JPEG = 0x6,
        JPEG2 = 0x7,
        AdobeDeflate = 0x8,
        Zip = 0x80B2,
        PackBits = 0x8005
    }
}


namespace MivaFen.LogicalStructure
{
    public interface IPdfStructureElementContent
    {
        Core.Cos.PdfCosObject CosContent { get; }
    }

    /// <summary>
    /// Unknown is 0, so an unset subtype reads as Unknown.
    /// </summary>
    public enum PdfStandardArtifactSubtype
    {
        Unknown,
        Header,
        Footer,
        Watermark,
        PageNum,
        Bates,
        LineNum,
        Redaction
    }

    public enum PdfStandardArtifactType
    {
        Pagination,
        Layout,
        Page,
        Inline
    }

    public enum PdfStandardLayoutBlockAlign
    {
        Before,
        Middle,
        After,
        Justify
    }

    public enum PdfStandardLayoutBorderStyle
    {
        None,
        Hidden,
        Dotted,
        Dashed,
        Solid,
        Double,
        Groove,
        Ridge,
        Inset,
        Outset
    }

    public enum PdfStandardLayoutInlineAlign
    {
        Start,
        Center,
        End
    }

    public enum PdfStandardLayoutPlacement
    {
        Block,
        Inline,
        Before,
        Start,
        End
    }

    public enum PdfStandardLayoutRubyAlign
    {
        Start,
        Center,
        End,
        Justify,
        Distribute
    }

    public enum PdfStandardLayoutRubyPosition
    {
        Before,
        After,
        Warichu,
        Inline
    }

    public enum PdfStandardLayoutTextAlign
    {
        Start,
        Center,
        End,
        Justify
    }

    public enum PdfStandardLayoutTextDecorationType
    {
        None,
        Underline,
        Overline,
        LineThrough
    }

    public enum PdfStandardLayoutTextPosition
    {
        Superscript,
        Subscript,
        Normal
    }

    /// <summary>
    /// The eight members cover each pairing of a primary and a secondary direction, numbered 0 to
    /// 7.
    /// </summary>
    public enum PdfStandardLayoutWritingMode
    {
        LeftToRightTopToBottom,
        RightToLeftTopToBottom,
        TopToBottomLeftToRight,
        TopToBottomRightToLeft,
        LeftToRightBottomToTop,
        RightToLeftBottomToTop,
        BottomToTopRightToLeft,
        BottomToTopLeftToRight,
    }

    /// <summary>
    /// The generic Unordered and Ordered sit beside specific styles such as Disc and Decimal as
    /// separate values.
    /// </summary>
    public enum PdfStandardListNumbering
    {
        None,
        Unordered,
        Disc,
        Circle,
        Square,
        Ordered,
        Decimal,
        UpperRoman,
        LowerRoman,
        UpperAlpha,
        LowerAlpha,
    }

    public enum PdfStandardPrintFieldChecked
    {
        Off,
        On,
        Neutral
    }

    public enum PdfStandardPrintFieldRole
    {
        NotSet,
        Radiobutton,
        Checkbox,
        Pushbutton,
        Textbox,
        Listbox
    }

    public enum PdfStandardTableScope
    {
        Row,
        Column,
        Both
    }
}


namespace MivaFen.PdfFunctions
{
    /// <summary>
    /// The values 1 and 3 equal the sampled-function Order values. No member has 0 or 2, so an
    /// unset value matches nothing.
    /// </summary>
    public enum PdfFunctionInterpolationMode
    {
        Linear = 1,
        CubicSpline = 3
    }
}


namespace MivaFen.Portfolios
{
    /// <summary>
    /// NoType is -2 and Unknown is -1, so String is 0 and Size is 7; an unset value reads as
    /// String.
    /// </summary>
    public enum PdfPortfolioAttributeDefinitionType
    {
        NoType = -2,
        Unknown,
        String,
        Date,
        Number,
        FileName,
        Description,
        ModDate,
        CreationDate,
        Size
    }

    public enum PdfPortfolioDisplayMode
    {
        Details,
        Tile,
        Hidden
    }
}


namespace MivaFen.Redaction
{
    /// <summary>
    /// Text | Image is 0x3 and selects both; no member stands for 0.
    /// </summary>
    [Flags]
    public enum PdfContentRedactType
    {
        Text = 0x1,
        Image = 0x2
    }
}


namespace MivaFen.Spatial
{
    public enum PdfFractionDisplay
    {
        Decimal,
        Fraction,
        Round,
        Truncate
    }

    public enum PdfPointDataType
    {
        Latitude,
        Longitude,
        Altitude
    }

    /// <summary>
    /// The units are grouped by hundreds: lengths at 1 to 6, areas at 101 to 106 and angles at 201
    /// to 202. Integer division by 100 gives the kind; for example, Hectare is 0x66 = 102, and 102
    /// / 100 = 1, so it is an area.
    /// </summary>
    public enum PdfPreferredDisplayUnit
    {
        Metre = 0x01,
        Kilometre = 0x02,
        Foot = 0x03,
        USFoot = 0x04,
        Mile = 0x05,
        NauticalMile = 0x06,

        SquareMetre = 0x65,
        Hectare = 0x66,
        SquareKilometre = 0x67,
        SquareUSFoot = 0x68,
        Acre = 0x69,
        SquareMile = 0x6A,

        Degree = 0xC9,
        Grad = 0xCA,
    }
}


namespace MivaFen.Standards
{
    /// <summary>
    /// InvalidPdfADocument is 0, so an unset error reads as that general case rather than any
    /// specific rule.
    /// </summary>
    public enum PdfAError
    {
        InvalidPdfADocument,
        DocumentAttachmentsAreNotAllowed,
        OptionalContentIsNotAllowed,
        DocumentAdditionalActionsAreNotAllowed,
        DocumentOpenActionTypeIsNotAllowed,
        DocumentMetadataIsMissing,
        DocumentAcroFormNeedAppearancesKeyIsNotAllowed,
        FieldWidgetActionIsNotAllowed,
        FieldWidgetAdditionalActionsAreNotAllowed,
        FieldWidgetAppearanceIsMissing,
        FieldAdditionalActionsAreNotAllowed,
        AnnotationTypeIsNotAllowed,
        AnnotationAdditionalActionsAreNotAllowed,
        AnnotationOpacityIsNotAllowed,
        AnnotationFKeyIsMissing,
        AnnotationIsNotVisible,
        AnnotationIsHidden,
        AnnotationIsNotPrintable,
        TextAnnotationCanBeZoomed,
        TextAnnotationCanBeRotated,
        AnnotationColorIsNotRgb,
        AnnotationInteriorColorIsNotRgb,
        AnnotationNormalAppearanceIsMissing,
        AnnotationAppearancesAreNotAllowed,
        AnnotationAppearanceIsInvalid,
        AnnotationActionTypeIsNotAllowed,
        XObjectSoftMaskIsNotAllowed,
        XObjectTransparencyGroupIsNotAllowed,
        ExtendedGraphicStateSoftMaskIsNotAllowed,
        ExtendedGraphicStateBlendModeIsNotAllowed,
        ExtendedGraphicStateAlphaChannelIsNotAllowed,
        ExtendedGraphicStateTRKeyIsNotAllowed,
        ExtendedGraphicStateTR2KeyIsNotAllowed,
        ExtendedGraphicStateRenderingIntentIsNotAllowed,
        ImageAlternatesKeyIsNotAllowed,
        ImageOPIKeyIsNotAllowed,
        ImageInterpolateKeyIsNotAllowed,
        ImageRenderingIntentIsNotAllowed,
        XObjectOPIKeyIsNotAllowed,
        XObjectSubtype2KeyIsNotAllowed,
        XObjectPSKeyIsNotAllowed,
        XObjectRefKeyIsNotAllowed,
        PostScriptFormXObjectIsNotAllowed,
        StandardPdfFontIsNotAllowed,
        Type1FontIsNotEmbedded,
        TrueTypeFontIsNotEmbedded,
        Type0FontIsNotEmbedded,
        RgbCmykMixIsNotAllowed,
        RgbOutputProfileDoesNotMatchDocumentContent,
        CmykOutputProfileDoesNotMatchDocumentContent
    }

    /// <summary>
    /// Part 1 has only the b level here, while parts 2 and 3 each list a, b and u. PdfA1b is 0 and
    /// is the default.
    /// </summary>
    public enum PdfAFormat
    {
        PdfA1b,
        PdfA2a,
        PdfA2b,
        PdfA2u,
        PdfA3a,
        PdfA3b,
        PdfA3u
    }

    /// <summary>
    /// The only member is 0, so every unset value reads as PdfUA1.
    /// </summary>
    public enum PdfUAFormat
    {
        PdfUA1
    }
}
