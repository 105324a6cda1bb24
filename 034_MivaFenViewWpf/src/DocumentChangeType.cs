namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Kind of a document change notice (DocumentChange.ChangeType). No file of this part
    /// declares the type; its members are the ones the callers use. PdfVisualDocument.ProcessDocumentChange
    /// sends codes below 200 (page, annotation and field changes) to the views and codes 200 to 299
    /// (outline changes) to the outline views.
    /// </summary>
    internal enum DocumentChangeType
    {
        /// <summary>A rectangle change that is a move or a resize, decided by the sizes.</summary>
        RectangleChanged = 0,
        /// <summary>A page was inserted.</summary>
        PageInserted = 101,
        /// <summary>A page was removed.</summary>
        PageRemoved = 102,
        /// <summary>A field widget replaced its annotation on a page.</summary>
        WidgetReplaced = 103,
        /// <summary>A page is to be redrawn.</summary>
        PageRedraw = 104,
        /// <summary>Pages were moved.</summary>
        PagesMoved = 105,
        /// <summary>The page content changed.</summary>
        firstVersion = 106,
        /// <summary>The page content changed.</summary>
        outputInstance = 107,
        /// <summary>Annotations were added.</summary>
        AnnotationsAdded = 108,
        /// <summary>Annotations were moved.</summary>
        AnnotationsMoved = 109,
        /// <summary>Annotations were resized.</summary>
        AnnotationsResized = 110,
        /// <summary>Annotations were changed.</summary>
        AnnotationsChanged = 111,
        /// <summary>The state of a form field changed.</summary>
        FieldStateChanged = 112,
        /// <summary>Annotations were removed.</summary>
        AnnotationsRemoved = 113,
        /// <summary>The page size or rotation changed.</summary>
        PageSizeChanged = 114,
        /// <summary>An annotation property changed.</summary>
        AnnotationPropertyChanged = 115,
        /// <summary>An outline item was inserted.</summary>
        OutlineItemInserted = 200,
        /// <summary>An outline item was removed.</summary>
        OutlineItemRemoved = 201,
        /// <summary>An outline item list was cleared.</summary>
        OutlineItemsCleared = 202,
    }
}
