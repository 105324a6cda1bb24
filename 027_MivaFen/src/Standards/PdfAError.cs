using System;

namespace MivaFen.Standards
{
	/// <summary>
	/// Contains all possible PDF/A standard violations errors that correspond to rule numbers in PDF/A specification.
	/// </summary>
	public enum PdfAError
	{
		/// <summary>
		/// Document is not PDF/A conform.
		/// </summary>
		/// <remarks>
		/// Error code "EA".
		/// </remarks>
		InvalidPdfADocument = 0,

		#region Clause 6

		/*
		 * Clause 6.1
		 */

		#region Clause 6.1

		#region 6.1.2

		#region 6.1.12

		#region 6.1.12-1 test

		/// <summary>
		/// Document contains attachments, which are not allowed in PDF/A.
		/// </summary>
		/// <remarks>
		/// Error code "EE".
		/// </remarks>
		DocumentAttachmentsAreNotAllowed,

		#endregion

		#region 6.1.12-2

		/// <summary>
		/// Document contains one or more optional content groups in the catalog's OCProperties entry, which is not allowed in PDF/A-1.
		/// </summary>
		/// <remarks>
		/// Error code "EI".
		/// </remarks>
		OptionalContentIsNotAllowed,

		#endregion

		#endregion

		#region 6.1.2-1

		/// <summary>
		/// Document has an AA key in its document information dictionary.
		/// </summary>
		/// <remarks>
		/// Error code "EC".
		/// </remarks>
		DocumentAdditionalActionsAreNotAllowed,

		/// <summary>
		/// Document OpenAction entry action type is not allowed.
		/// </summary>
		/// <remarks>
		/// Error code "EC".
		/// </remarks>
		DocumentOpenActionTypeIsNotAllowed,

		#endregion

		#endregion

		#endregion

		/*
		 * Clause 6.2
		 */

		#region Clause 6.2

		#region 6.2.2

		#region 6.2.2-1

		/// <summary>
		/// Document catalog dictionary must contain the Metadata key that references to the document metadata stream associated with the document as a whole.
		/// </summary>
		/// <remarks>
		/// Error code "EF".
		/// </remarks>
		DocumentMetadataIsMissing,

		#endregion

		#endregion

		#region 6.2.4

		#region 6.2.4-1

		#region Annotations

		/// <summary>
		/// Document has AcroForm dictionary without NeedAppearances key or NeedAppearances value is set to true.
		/// </summary>
		/// <remarks>
		/// Error code "FB".
		/// </remarks>
		DocumentAcroFormNeedAppearancesKeyIsNotAllowed,

		#endregion

		#endregion

		#region 6.2.4.2

		/*
		 * 6.2.4.2.1
		 */

		#region 6.2.4.2.1

		#region 6.2.4.2.1-1

		/// <summary>
		/// Field or field associated widget annotation dictionary contains A key and/or the AA key as its entries or as the form action entry AA or A that has been inherited.
		/// </summary>
		/// <remarks>
		/// Error code "DF".
		/// </remarks>
		FieldWidgetActionIsNotAllowed,

		#endregion

		#region 6.2.4.2.1-2

		/// <summary>
		/// Field or field associated widget annotation dictionary contains the AA key as its entry or as the form action entry AA.
		/// </summary>
		/// <remarks>
		/// Error code "DG".
		/// </remarks>
		FieldWidgetAdditionalActionsAreNotAllowed,

		#endregion

		#region 6.2.4.2.1-3

		/// <summary>
		/// Field associated widget annotation dictionary does not contain the AP entry.
		/// </summary>
		/// <remarks>
		/// Error code "DH".
		/// </remarks>
		FieldWidgetAppearanceIsMissing,

		#endregion

		#endregion

		/*
		 * 6.2.4.2.3
		 */

		#region 6.2.4.2.3

		#region 6.2.4.2.3-1

		/// <summary>
		/// Field dictionary has an AA key as its entry or as the form action entry AA.
		/// </summary>
		/// <remarks>
		/// Error code "DJ".
		/// </remarks>
		FieldAdditionalActionsAreNotAllowed,

		#endregion

		#endregion

		#endregion

		/*
		 * 6.2.4.3
		 */

		#region 6.2.4.3

		#region 6.2.4.3-1

		/// <summary>
		/// Annotation of type is not allowed.
		/// </summary>
		/// <remarks>
		/// Error code "DA".
		/// </remarks>
		AnnotationTypeIsNotAllowed,

		/// <summary>
		/// Annotation dictionary has an AA key as its entry.
		/// </summary>
		/// <remarks>
		/// Error code "DA".
		/// </remarks>
		AnnotationAdditionalActionsAreNotAllowed,

		/// <summary>
		/// Annotation dictionary has the CA key with a value less than 255.
		/// </summary>
		/// <remarks>
		/// Error code "DA".
		/// </remarks>
		AnnotationOpacityIsNotAllowed,

		#endregion

		#region 6.2.4.3-2

		/// <summary>
		/// Annotation dictionary does not have F key.
		/// </summary>
		/// <remarks>
		/// Error code "DC".
		/// </remarks>
		AnnotationFKeyIsMissing,

		#endregion

		#region 6.2.4.3-3

		/// <summary>
		/// The annotation is outside of the document's CropBox, or is hidden or does not have a normal appearance.
		/// </summary>
		/// <remarks>
		/// Error code "DD".
		/// </remarks>
		AnnotationIsNotVisible,

		/// <summary>
		/// The annotation is set as hidden.
		/// </summary>
		/// <remarks>
		/// Error code "DD".
		/// </remarks>
		AnnotationIsHidden,

		/// <summary>
		/// The annotation is not printable.
		/// </summary>
		/// <remarks>
		/// Error code "DD".
		/// </remarks>
		AnnotationIsNotPrintable,

		#endregion

		#region 6.2.4.3-4

		/// <summary>
		/// Text annotation that can be zoomed does not have NoZoom flag set.
		/// </summary>
		/// <remarks>
		/// Error code "DE".
		/// </remarks>
		TextAnnotationCanBeZoomed,

		/// <summary>
		/// Text annotation that can be rotated does not have NoRotate flag set.
		/// </summary>
		/// <remarks>
		/// Error code "DE".
		/// </remarks>
		TextAnnotationCanBeRotated,

		#endregion

		#region 6.2.4.3-5

		/// <summary>
		/// Annotation color (C key) is not in DeviceRGB color space.
		/// </summary>
		/// <remarks>
		/// Error code "DF".
		/// </remarks>
		AnnotationColorIsNotRgb,
		
		/// <summary>
		/// Annotation interior color (IC key) is not in DeviceRGB color space.
		/// </summary>
		/// <remarks>
		/// Error code "DF".
		/// </remarks>
		AnnotationInteriorColorIsNotRgb,

		#endregion

		#region 6.2.4.3-6

		/// <summary>
		/// Annotation dictionary does not follow the rules in clause 6.2.4.3:
		/// - Has the value Form for the key Subtype in its appearance stream dictionary;
		/// - Has the value N for the key S in its appearance state dictionary.
		/// If using appearance state dictionaries, then the annotation also has the AS key, whose value is also N.
		/// </summary>
		/// <remarks>
		/// Error code "DG".
		/// </remarks>
		AnnotationAppearanceIsInvalid = 24,

		/// <summary>
		/// Annotation is missing normal appearance entry.
		/// </summary>
		/// <remarks>
		/// Error code "DG".
		/// </remarks>
		AnnotationNormalAppearanceIsMissing = 22,

		#endregion
		
		#endregion

		#region 6.2.4.4

		#region 6.2.4.4-1

		/// <summary>
		/// Annotation dictionary contains an A key whose value is an action dictionary that has an S key whose value is not allowed in PDF/A-1.
		/// </summary>
		/// <remarks>
		/// Error code "DJ".
		/// </remarks>
		AnnotationActionTypeIsNotAllowed = 25,

		#endregion

		#region 6.2.4.4-2

		/// <summary>
		/// Annotation dictionary contains AP key value and it is not allowed.
		/// </summary>
		/// <remarks>
		/// Error code "DK".
		/// </remarks>
		AnnotationAppearancesAreNotAllowed = 23,

		#endregion

		#endregion
		#endregion

		#endregion

		/*
		 * Clause 6.3
		 */

		#region Clause 6.3

		#region 6.3.2

		#region 6.3.2-1

		/// <summary>
		/// Appearance stream dictionary or image XObject dictionary or group attributes dictionary contains an SMask entry.
		/// </summary>
		/// <remarks>
		/// Error code "FC".
		/// </remarks>
		XObjectSoftMaskIsNotAllowed = 26,

		#endregion

		#endregion

		#region 6.3.4

		#region 6.3.4-1

		/// <summary>
		/// Appearance stream dictionary or group attributes dictionary contains a Group dictionary with the S key whose value is not Transparency.
		/// </summary>
		/// <remarks>
		/// Error code "FD".
		/// </remarks>
		XObjectTransparencyGroupIsNotAllowed,

		#endregion

		#region 6.3.4-2

		/// <summary>
		/// Extended graphics state dictionary contains an SMask entry whose value is not None.
		/// </summary>
		/// <remarks>
		/// Error code "FD".
		/// </remarks>
		ExtendedGraphicStateSoftMaskIsNotAllowed,
		
		/// <summary>
		/// Extended graphics state dictionary contains the BM key whose value is not Normal or Compatible as an entry or as an element in the array.
		/// </summary>
		/// <remarks>
		/// Error code "FD".
		/// </remarks>
		ExtendedGraphicStateBlendModeIsNotAllowed,

		/// <summary>
		/// Extended graphics state dictionary contains the CA whose value is not 1.0.
		/// </summary>
		/// <remarks>
		/// Error code "FD".
		/// </remarks>
		ExtendedGraphicStateAlphaChannelIsNotAllowed,

		/// <summary>
		/// Extended graphics state dictionary contains the TR key with the value other than Identity or missing, which refers to an external graphics state, is not allowed.
		/// </summary>
		/// <remarks>
		/// Error code "FD".
		/// </remarks>
		ExtendedGraphicStateTRKeyIsNotAllowed,

		/// <summary>
		/// Extended graphics state dictionary contains a TR2 entry with value other than Default, which refers to an external graphics state, is not allowed.
		/// </summary>
		/// <remarks>
		/// Error code "FD".
		/// </remarks>
		ExtendedGraphicStateTR2KeyIsNotAllowed,

		/// <summary>
		/// Extended graphics state dictionary contains the RI key.
		/// </summary>
		/// <remarks>
		/// Error code "FD".
		/// </remarks>
		ExtendedGraphicStateRenderingIntentIsNotAllowed,

		#endregion

		#endregion

		#region 6.3.5

		#region 6.3.5-1

		/// <summary>
		/// Image dictionary contains an Alternates key.
		/// </summary>
		/// <remarks>
		/// Error code "FE".
		/// </remarks>
		ImageAlternatesKeyIsNotAllowed,

		#endregion

		#region 6.3.5-2

		/// <summary>
		/// Image dictionary or XObject dictionary contains OPI key and/or image OPI dictionaries.
		/// </summary>
		/// <remarks>
		/// Error code "9K".
		/// </remarks>
		ImageOPIKeyIsNotAllowed,

		#endregion

		#region 6.3.5-3

		/// <summary>
		/// Image dictionary contains an Interpolate key with the value true.
		/// </summary>
		/// <remarks>
		/// Error code "FE".
		/// </remarks>
		ImageInterpolateKeyIsNotAllowed,

		#endregion

		#region 6.3.5-4

		/// <summary>
		/// Image dictionary contains an Intent entry and an RI entry in the graphics state dictionary with a value that is not RelativeColorimetric.
		/// </summary>
		/// <remarks>
		/// Error code "FE".
		/// </remarks>
		ImageRenderingIntentIsNotAllowed,
		
		#endregion
		
		#endregion

		#region 6.3.7

		#region 6.3.7-1

		/// <summary>
		/// XObject dictionary contains an OPI key or PostScript XObject dictionaries.
		/// </summary>
		/// <remarks>
		/// Error code "9K".
		/// </remarks>
		XObjectOPIKeyIsNotAllowed,

		#endregion

		#region 6.3.7-2

		/// <summary>
		/// XObject dictionary contains an Alternates key, which is not allowed in PDF/A-1.
		/// </summary>
		/// <remarks>
		/// Error code "FG".
		/// </remarks>
		XObjectSubtype2KeyIsNotAllowed,

		#endregion

		#region 6.3.7-3

		/// <summary>
		/// XObject dictionary contains the Subtype2 key with the value PS.
		/// </summary>
		/// <remarks>
		/// Error code "FG".
		/// </remarks>
		XObjectPSKeyIsNotAllowed,

		#endregion

		#region 6.3.7-4

		/// <summary>
		/// XObject dictionary contains a Ref key, which is not allowed in PDF/A-1.
		/// </summary>
		/// <remarks>
		/// Error code "9K".
		/// </remarks>
		XObjectRefKeyIsNotAllowed,

		#endregion

		#region 6.3.7-5

		/// <summary>
		/// PostScript XObject appeared, which are not allowed in PDF/A-1.
		/// </summary>
		/// <remarks>
		/// Error code "FH".
		/// </remarks>
		PostScriptFormXObjectIsNotAllowed,

		#endregion

		#endregion

		#region 6.3.8
		
		#region 6.3.8-1

		/// <summary>
		/// File used one of the standard 14 PDF fonts.
		/// </summary>
		/// <remarks>
		/// Error code "FH".
		/// </remarks>
		StandardPdfFontIsNotAllowed,

		#endregion

		#region 6.3.8-2

		/// <summary>
		/// Every Type 1 font dictionary that is not a standard font shall have a FontFile entry that references a Type 1 section.
		/// </summary>
		/// <remarks>
		/// Error code "FI".
		/// </remarks>
		Type1FontIsNotEmbedded,

		#endregion

		#region 6.3.8-3

		/// <summary>
		/// Every TrueType font dictionary shall have a FontFile2 entry that shall reference a TrueType embedded font program.
		/// </summary>
		/// <remarks>
		/// Error code "FI".
		/// </remarks>
		TrueTypeFontIsNotEmbedded,

		#endregion

		#region 6.3.8-4

		/// <summary>
		/// Every Type 0 font dictionary shall have a FontFile3 entry that shall reference a OpenType font program.
		/// </summary>
		/// <remarks>
		/// Error code "FI".
		/// </remarks>
		Type0FontIsNotEmbedded,

		#endregion

		#endregion

		#region 6.3.11

		#region 6.3.11-1

		/// <summary>
		/// In both device-independent and device-dependent color spaces, the same colour specification cannot use component values, defined in device-independent colour space, and colour values defined in device-dependent colour model.
		/// Since both RGB and CMYK are device-independent, RGB and CMYK colour spaces cannot be mixed in the same file.
		/// </summary>
		/// <remarks>
		/// Error code "IA".
		/// </remarks>
		RgbCmykMixIsNotAllowed,

		#endregion

		#region 6.3.11-2

		/// <summary>
		/// Documents with the OutputIntent set to RGB requires an associated ICC profile and shall have all RGB colour specifications. Every colour specification shall use DeviceRGB or ICCBased RGB colour space whose profile matches an OutputIntent profile.
		/// </summary>
		/// <remarks>
		/// Error code "IE".
		/// </remarks>
		RgbOutputProfileDoesNotMatchDocumentContent,

		#endregion

		#region 6.3.11-3

		/// <summary>
		/// Documents with the OutputIntent set to CMYK requires an associated ICC profile and shall have all CMYK colour specifications. Every colour specification shall use DeviceCMYK or ICCBased CMYK colour space whose profile matches an OutputIntent profile.
		/// </summary>
		/// <remarks>
		/// Error code "IG".
		/// </remarks>
		CmykOutputProfileDoesNotMatchDocumentContent,

		#endregion

		#endregion
		#endregion

		#endregion
	}
}
