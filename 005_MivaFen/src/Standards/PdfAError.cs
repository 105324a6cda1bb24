namespace MivaFen.Standards
{
    /// <summary>
    /// Represents PDF/A error.
    /// </summary>
    public enum PdfAError
    {
        /// <summary>
        /// Document has invalid PDF/A format.
        /// </summary>
        InvalidPdfADocument,

        /// <summary>
        /// Document catalog dictionary containes 'Names' key with 'EmbeddedFiles' that is not allowed in PDF/A document.
        /// </summary>
        DocumentAttachmentsAreNotAllowed,

        /// <summary>
        /// Document catalog dictionary containes 'OC' key that is not allowed in PDF/A document.
        /// </summary>
        OptionalContentIsNotAllowed,

        /// <summary>
        /// Document catalog dictionary or page dictionary containes 'AA' key that is not allowed in PDF/A document.
        /// </summary>
        DocumentAdditionalActionsAreNotAllowed,

        /// <summary>
        /// Document catalog dictionary containes 'OpenAction' key with value different from null obect, dictionary or array.
        /// </summary>
        DocumentOpenActionTypeIsNotAllowed,

        /// <summary>
        /// Document catalog dictionary doesn't contain Metadata key that is required in a PDF/A document.
        /// </summary>
        DocumentMetadataIsMissing,

        /// <summary>
        /// Document catalog dictionary containes AcroForm key with dictionary containing 'NeedAppearances' key that is not allowed in PDF/A document.
        /// </summary>
        DocumentAcroFormNeedAppearancesKeyIsNotAllowed,

        /// <summary>
        /// Form field widget annotation containes 'A' key that is not allowed in PDF/A document.
        /// </summary>
        FieldWidgetActionIsNotAllowed,

        /// <summary>
        /// Form field widget annotation containes 'AA' key that is not allowed in PDF/A document.
        /// </summary>
        FieldWidgetAdditionalActionsAreNotAllowed,

        /// <summary>
        /// Form field widget annotation doesn't contain appearance stream.
        /// </summary>
        FieldWidgetAppearanceIsMissing,

        /// <summary>
        /// Form field dictionary containes 'AA' key that is not allowed in PDF/A document.
        /// </summary>
        FieldAdditionalActionsAreNotAllowed,

        /// <summary>
        /// Annotation subtype is not allowed in PDF/A document.
        /// </summary>
        AnnotationTypeIsNotAllowed,

        /// <summary>
        /// Annotation dictionary containes 'AA' key that is not allowed in PDF/A document.
        /// </summary>
        AnnotationAdditionalActionsAreNotAllowed,

        /// <summary>
        /// Annotation dictionary containes 'CA' key with value less than 1.0 that is not allowed in PDF/A document.
        /// </summary>
        AnnotationOpacityIsNotAllowed,

        /// <summary>
        /// Annotation dictionary doesn't contain 'F' key that is required in PDF/A document.
        /// </summary>
        AnnotationFKeyIsMissing,

        /// <summary>
        /// Annotation dictionary containes 'F' key with value NoView set ON.
        /// </summary>
        AnnotationIsNotVisible,

        /// <summary>
        /// Annotation dictionary containes 'F' key with value Hidden set ON.
        /// </summary>
        AnnotationIsHidden,

        /// <summary>
        /// Annotation dictionary containes 'F' key with Print set OFF.
        /// </summary>
        AnnotationIsNotPrintable,

        /// <summary>
        /// Text annotation dictionary containes 'F' key with NoZoom set OFF.
        /// </summary>
        TextAnnotationCanBeZoomed,

        /// <summary>
        /// Text annotation dictionary containes 'F' key with NoRotate set OFF.
        /// </summary>
        TextAnnotationCanBeRotated,

        /// <summary>
        /// Annotation dictionary containes 'C' key with array not having DeviceRGB color components count (3)
        /// </summary>
        AnnotationColorIsNotRgb,

        /// <summary>
        /// Annotation dictionary containes 'IC' key with array not having DeviceRGB color components count (3)
        /// </summary>
        AnnotationInteriorColorIsNotRgb,

        /// <summary>
        /// Annotation dictionary doesn't contain normal apearance that is required in PDF/A file with AcroForm that NeedAppearance set OFF.
        /// </summary>
        AnnotationNormalAppearanceIsMissing,

        /// <summary>
        /// Annotation dictionary containes 'AP' key and contains appearance stream.
        /// </summary>
        AnnotationAppearancesAreNotAllowed,

        /// <summary>
        /// Annotation containes invalid appearance stream type.
        /// </summary>
        AnnotationAppearanceIsInvalid,

        /// <summary>
        /// Annotation containes 'A' key with unsupported action type.
        /// </summary>
        AnnotationActionTypeIsNotAllowed,

        /// <summary>
        /// XObject dictionary containes 'SMask' key that is not allowed in PDF/A document.
        /// </summary>
        XObjectSoftMaskIsNotAllowed,

        /// <summary>
        /// XObject dictionary containes 'Group' key with 'S' key set to 'Transparency' that is not allowed in PDF/A document.
        /// </summary>
        XObjectTransparencyGroupIsNotAllowed,

        /// <summary>
        /// ExtGState dictionary containes 'SMask' key with value other than 'None' that is not allowed in PDF/A document.
        /// </summary>
        ExtendedGraphicStateSoftMaskIsNotAllowed,

        /// <summary>
        /// ExtGState dictionary containes 'BM' key with value other than 'Normal' or 'Compatible' that is not allowed in PDF/A document.
        /// </summary>
        ExtendedGraphicStateBlendModeIsNotAllowed,

        /// <summary>
        /// ExtGState dictionary containes 'CA' or 'ca' key that is not allowed in PDF/A document.
        /// </summary>
        ExtendedGraphicStateAlphaChannelIsNotAllowed,

        /// <summary>
        /// ExtGState dictionary containes 'TR' key that is not allowed in PDF/A document.
        /// </summary>
        ExtendedGraphicStateTRKeyIsNotAllowed,

        /// <summary>
        /// ExtGState dictionary containes 'TR2' key that is not allowed in PDF/A-1 document.
        /// </summary>
        ExtendedGraphicStateTR2KeyIsNotAllowed,

        /// <summary>
        /// ExtGState dictionary containes 'RI' key that is not allowed in PDF/A document.
        /// </summary>
        ExtendedGraphicStateRenderingIntentIsNotAllowed,

        /// <summary>
        /// Image dictionary containes 'Alternates' key that is not allowed in PDF/A document.
        /// </summary>
        ImageAlternatesKeyIsNotAllowed,

        /// <summary>
        /// Image dictionary containes 'OPI' key that is not allowed in PDF/A document.
        /// </summary>
        ImageOPIKeyIsNotAllowed,

        /// <summary>
        /// Image dictionary containes 'Interpolate' key with value 'true'.
        /// </summary>
        ImageInterpolateKeyIsNotAllowed,

        /// <summary>
        /// Image dictionary containes 'Intent' key that is not allowed in PDF/A document.
        /// </summary>
        ImageRenderingIntentIsNotAllowed,

        /// <summary>
        /// XObject dictionary containes 'OPI' key that is not allowed in PDF/A document.
        /// </summary>
        XObjectOPIKeyIsNotAllowed,

        /// <summary>
        /// XObject dictionary containes 'Subtype2' key that is not allowed in PDF/A document.
        /// </summary>
        XObjectSubtype2KeyIsNotAllowed,

        /// <summary>
        /// XObject dictionary containes 'PS' key that is not allowed in PDF/A document.
        /// </summary>
        XObjectPSKeyIsNotAllowed,

        /// <summary>
        /// XObject dictionary containes 'Ref' key that is not allowed in PDF/A document.
        /// </summary>
        XObjectRefKeyIsNotAllowed,

        /// <summary>
        /// XObject dictionary containes 'Subtype' key with value 'PS' that is not allowed in PDF/A document.
        /// </summary>
        PostScriptFormXObjectIsNotAllowed,

        /// <summary>
        /// Font dictionary containes 'BaseName' key with font names that are one the standard 14 PDF fonts.
        /// </summary>
        StandardPdfFontIsNotAllowed,

        /// <summary>
        /// Type1 type font dictionary containes not embedded font file.
        /// </summary>
        Type1FontIsNotEmbedded,

        /// <summary>
        /// TrueType type font dictionary containes not embedded font file.
        /// </summary>
        TrueTypeFontIsNotEmbedded,

        /// <summary>
        /// Type IS0 type font dictionary containes not embedded font file of subtype OpenType.
        /// </summary>
        Type0FontIsNotEmbedded,

        /// <summary>
        /// Document containes content in RGB and CMYK color spaces.
        /// </summary>
        RgbCmykMixIsNotAllowed,

        /// <summary>
        /// Document containes RGB content does but not contain RGB output intent color profile.
        /// </summary>
        RgbOutputProfileDoesNotMatchDocumentContent,

        /// <summary>
        /// Document containes CMYK content does but not contain CMYK output intent color profile.
        /// </summary>
        CmykOutputProfileDoesNotMatchDocumentContent,
    }
}
