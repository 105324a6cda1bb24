/*
 * Lists the ways a document can break PDF/A rules, grouped by where the fault lies: the whole
 * document, form fields and widgets, annotations, graphics state, images and XObjects, fonts, and
 * colour.
 */
namespace MivaFen.Standards
{
  public enum PdfAError
  {
    /// <summary>
    /// Members take implicit values from 0 to 49 in declaration order, so inserting one renumbers
    /// every later member; this one is 0 and so is the default.
    /// </summary>
    InvalidPdfADocument,
    DocumentAttachmentsAreNotAllowed,
    OptionalContentIsNotAllowed,
    DocumentAdditionalActionsAreNotAllowed,
    DocumentOpenActionTypeIsNotAllowed,
    DocumentMetadataIsMissing,
    DocumentAcroFormNeedAppearancesKeyIsNotAllowed,
    /// <summary>
    /// Field and widget problems start here.
    /// </summary>
    FieldWidgetActionIsNotAllowed,
    FieldWidgetAdditionalActionsAreNotAllowed,
    FieldWidgetAppearanceIsMissing,
    FieldAdditionalActionsAreNotAllowed,
    /// <summary>
    /// Annotation problems run from here through AnnotationActionTypeIsNotAllowed.
    /// </summary>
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
    /// <summary>
    /// Font problems cover the use of standard fonts and fonts that are not embedded.
    /// </summary>
    StandardPdfFontIsNotAllowed,
    Type1FontIsNotEmbedded,
    TrueTypeFontIsNotEmbedded,
    Type0FontIsNotEmbedded,
    /// <summary>
    /// Colour problems come last; the final member has the value 49.
    /// </summary>
    RgbCmykMixIsNotAllowed,
    RgbOutputProfileDoesNotMatchDocumentContent,
    CmykOutputProfileDoesNotMatchDocumentContent
  }

}
