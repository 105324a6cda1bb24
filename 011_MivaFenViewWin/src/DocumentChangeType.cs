/*
 * Names the kinds of document edit a change notification can carry; PdfVisualAnnotation passes
 * these when it reports edits to its annotation.
 */
namespace MivaFen.View.Win
{
    internal enum DocumentChangeType
    {
        /// <summary>
        /// Default is a request, not a result: ChangeVisualRectangle replaces it with
        /// MoveAnnotation or ResizeAnnotation.
        /// </summary>
        Default = 0,
        Add = 101,
        Delete = 102,
        ChangeFormField = 103,
        ChangeAnnotation = 104,
        MoveContent = 105,
        ChangeTextContent = 106,
        Composite = 107,
        AddAnnotation = 108,
        MoveAnnotation = 109,
        ResizeAnnotation = 110,
        UpdateAnnotation = 111,
        RemoveFormField = 112,
        RemoveAnnotation = 113,
        AddImage = 114,
        ChangeAnnotationProperty = 115,
        AddFieldAppearance = 200,
        RemoveFieldAppearance = 201,
        ChangeFieldAppearance = 202,
        UpdateFormField = 203,
        ChangeFormFieldProperty = 204,
        AddSignature = 205,
        Other = 300
    }
}
