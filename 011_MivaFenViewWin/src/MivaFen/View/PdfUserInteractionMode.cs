namespace MivaFen.View
{
    /// <summary>
    /// Specifies PDF viewer's user interaction mode.
    /// </summary>
    public enum PdfUserInteractionMode
    {
        /// <summary>
        /// No interaction mode. This might be used when different view or edit mode required.
        /// </summary>
        None = 0,

        /// <summary>
        /// Pan and scan mode.
        /// </summary>
        PanAndScan = 1,

        /// <summary>
        /// Edit annotations mode.
        /// </summary>
        EditAnnotations = 2,

        /// <summary>
        /// Add text annotation mode.
        /// </summary>
        AddTextAnnotation = 3,

        /// <summary>
        /// Add file attachment annotation mode.
        /// </summary>
        AddFileAttachmentAnnotation = 4,

        /// <summary>
        /// Add circle annotation mode.
        /// </summary>
        AddCircleAnnotation = 5,

        /// <summary>
        /// Add square annotation mode.
        /// </summary>
        AddSquareAnnotation = 6,

        /// <summary>
        /// Add cloud square annotation mode.
        /// </summary>
        AddCloudSquareAnnotation = 7,

        /// <summary>
        /// Add link annotation mode.
        /// </summary>
        AddLinkAnnotation = 8,

        /// <summary>
        /// Add rubber stamp annotation mode.
        /// </summary>
        AddRubberStampAnnotation = 9,

        /// <summary>
        /// Add line annotation mode.
        /// </summary>
        AddLineAnnotation = 10,

        /// <summary>
        /// Add ink annotation mode.
        /// </summary>
        AddInkAnnotation = 11,

        /// <summary>
        /// Add polyline annotation mode.
        /// </summary>
        AddPolylineAnnotation = 12,

        /// <summary>
        /// Add polygon annotation mode.
        /// </summary>
        AddPolygonAnnotation = 13,

        /// <summary>
        /// Add cloud polygon annotation mode.
        /// </summary>
        AddCloudPolygonAnnotation = 14,

        /// <summary>
        /// Add free text annotation mode.
        /// </summary>
        AddFreeTextAnnotation = 15,

        /// <summary>
        /// Edit form fields mode.
        /// </summary>
        EditFormFields = 16,

        /// <summary>
        /// Add text box field mode.
        /// </summary>
        AddTextBoxField = 17,

        /// <summary>
        /// Add check box field mode.
        /// </summary>
        AddCheckBoxField = 18,

        /// <summary>
        /// Add radio button field mode.
        /// </summary>
        AddRadioButtonField = 19,

        /// <summary>
        /// Add combo box field mode.
        /// </summary>
        AddComboBoxField = 20,

        /// <summary>
        /// Add list box field mode.
        /// </summary>
        AddListBoxField = 21,

        /// <summary>
        /// Add push button field mode.
        /// </summary>
        AddPushButtonField = 22,

        /// <summary>
        /// Add signature field mode.
        /// </summary>
        AddSignatureField = 23,

        /// <summary>
        /// Text content selection.
        /// </summary>
        SelectContent = 24,

        /// <summary>
        /// Text highlight.
        /// </summary>
        HighlightText = 25,
        
        /// <summary>
        /// Underline text.
        /// </summary>
        FlatUnderlineText = 26,
        
        /// <summary>
        /// Squiggly-underline text.
        /// </summary>
        SquigglyUnderlineText = 27,
        
        /// <summary>
        /// Strikeout text.
        /// </summary>
        StrikeoutText = 28,
    }
}
