/*
 * Public viewer enums: the interaction mode, numbered 0 to 28 in declaration order, plus the zoom
 * mode and the resize handle shape.
 */
namespace MivaFen.View
{
    /// <summary>
    /// None is zero, so it is the default of any uninitialised field of this type.
    /// </summary>
    public enum PdfUserInteractionMode
    {
        None = 0,
        PanAndScan = 1,
        EditAnnotations = 2,
        AddTextAnnotation = 3,
        AddFileAttachmentAnnotation = 4,
        AddCircleAnnotation = 5,
        AddSquareAnnotation = 6,
        AddCloudSquareAnnotation = 7,
        AddLinkAnnotation = 8,
        AddRubberStampAnnotation = 9,
        AddLineAnnotation = 10,
        AddInkAnnotation = 11,
        AddPolylineAnnotation = 12,
        AddPolygonAnnotation = 13,
        AddCloudPolygonAnnotation = 14,
        AddFreeTextAnnotation = 15,
        EditFormFields = 16,
        AddTextBoxField = 17,
        AddCheckBoxField = 18,
        AddRadioButtonField = 19,
        AddComboBoxField = 20,
        AddListBoxField = 21,
        AddPushButtonField = 22,
        AddSignatureField = 23,
        SelectContent = 24,
        HighlightText = 25,
        FlatUnderlineText = 26,
        SquigglyUnderlineText = 27,
        StrikeoutText = 28
    }

    /// <summary>
    /// Two zoom modes; Custom is zero and so the default value of the type.
    /// </summary>
    public enum PdfZoomMode
    {
        Custom = 0,
        FitWidth = 1
    }

    public enum ResizeHandleStyle
    {
        /// <summary>
        /// Round is zero and therefore the default handle style.
        /// </summary>
        Round = 0,
        Square = 1,
        Diamond = 2
    }
}
