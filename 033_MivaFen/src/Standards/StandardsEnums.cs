/*
 * Lists the PDF/A conformance problems a check can report, the PDF/A formats, and the one PDF/UA
 * format. Each enum starts at 0, so an unset value is InvalidPdfADocument, PdfA1b or PdfUA1.
 */
namespace MivaFen.Standards {
    /// <summary>
    /// The 50 members run 0 to 49 with no gaps. They are grouped by what they concern: the
    /// document, form fields and widgets, annotations, XObjects and extended graphics states,
    /// images, fonts, and output colour.
    /// </summary>
    public enum PdfAError
    {
        InvalidPdfADocument = 0,
        DocumentAttachmentsAreNotAllowed = 1,
        OptionalContentIsNotAllowed = 2,
        DocumentAdditionalActionsAreNotAllowed = 3,
        DocumentOpenActionTypeIsNotAllowed = 4,
        DocumentMetadataIsMissing = 5,
        DocumentAcroFormNeedAppearancesKeyIsNotAllowed = 6,
        FieldWidgetActionIsNotAllowed = 7,
        FieldWidgetAdditionalActionsAreNotAllowed = 8,
        FieldWidgetAppearanceIsMissing = 9,
        FieldAdditionalActionsAreNotAllowed = 10,
        AnnotationTypeIsNotAllowed = 11,
        AnnotationAdditionalActionsAreNotAllowed = 12,
        AnnotationOpacityIsNotAllowed = 13,
        AnnotationFKeyIsMissing = 14,
        AnnotationIsNotVisible = 15,
        AnnotationIsHidden = 16,
        AnnotationIsNotPrintable = 17,
        TextAnnotationCanBeZoomed = 18,
        TextAnnotationCanBeRotated = 19,
        AnnotationColorIsNotRgb = 20,
        AnnotationInteriorColorIsNotRgb = 21,
        AnnotationNormalAppearanceIsMissing = 22,
        AnnotationAppearancesAreNotAllowed = 23,
        AnnotationAppearanceIsInvalid = 24,
        AnnotationActionTypeIsNotAllowed = 25,
        XObjectSoftMaskIsNotAllowed = 26,
        XObjectTransparencyGroupIsNotAllowed = 27,
        ExtendedGraphicStateSoftMaskIsNotAllowed = 28,
        ExtendedGraphicStateBlendModeIsNotAllowed = 29,
        ExtendedGraphicStateAlphaChannelIsNotAllowed = 30,
        ExtendedGraphicStateTRKeyIsNotAllowed = 31,
        ExtendedGraphicStateTR2KeyIsNotAllowed = 32,
        ExtendedGraphicStateRenderingIntentIsNotAllowed = 33,
        ImageAlternatesKeyIsNotAllowed = 34,
        ImageOPIKeyIsNotAllowed = 35,
        ImageInterpolateKeyIsNotAllowed = 36,
        ImageRenderingIntentIsNotAllowed = 37,
        XObjectOPIKeyIsNotAllowed = 38,
        XObjectSubtype2KeyIsNotAllowed = 39,
        XObjectPSKeyIsNotAllowed = 40,
        XObjectRefKeyIsNotAllowed = 41,
        PostScriptFormXObjectIsNotAllowed = 42,
        StandardPdfFontIsNotAllowed = 43,
        Type1FontIsNotEmbedded = 44,
        TrueTypeFontIsNotEmbedded = 45,
        Type0FontIsNotEmbedded = 46,
        RgbCmykMixIsNotAllowed = 47,
        RgbOutputProfileDoesNotMatchDocumentContent = 48,
        CmykOutputProfileDoesNotMatchDocumentContent = 49,
    }
    /// <summary>
    /// Each member pairs a PDF/A part with a conformance level. Part 1 appears only with level b,
    /// and parts 2 and 3 with levels a, b and u, ordered by part and then by level.
    /// </summary>
    public enum PdfAFormat
    {
        PdfA1b = 0,
        PdfA2a = 1,
        PdfA2b = 2,
        PdfA2u = 3,
        PdfA3a = 4,
        PdfA3b = 5,
        PdfA3u = 6,
    }
    /// <summary>
    /// PdfUA1 is the only member.
    /// </summary>
    public enum PdfUAFormat
    {
        PdfUA1 = 0,
    }
}
