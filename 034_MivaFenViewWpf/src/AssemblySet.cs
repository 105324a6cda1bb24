namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Kind of a document change notice (DocumentChange.ChangeType). No file of this part
    /// declares the type; its members are the ones the callers use. PdfVisualDocument.ProcessDocumentChange
    /// sends codes below 200 (page, annotation and field changes) to the views and codes 200 to 299
    /// (outline changes) to the outline views.
    /// </summary>
    internal enum AssemblySet
    {
        /// <summary>A rectangle change that is a move or a resize, decided by the sizes.</summary>
        handlerHeader = 0,
        /// <summary>A page was inserted.</summary>
        timerID = 101,
        /// <summary>A page was removed.</summary>
        reasonHeader = 102,
        /// <summary>A field widget replaced its annotation on a page.</summary>
        uriHeader = 103,
        /// <summary>A page is to be redrawn.</summary>
        messageToken = 104,
        /// <summary>Pages were moved.</summary>
        uriMap = 105,
        /// <summary>The page content changed.</summary>
        firstVersion = 106,
        /// <summary>The page content changed.</summary>
        outputInstance = 107,
        /// <summary>Annotations were added.</summary>
        currentLine = 108,
        /// <summary>Annotations were moved.</summary>
        rootLog = 109,
        /// <summary>Annotations were resized.</summary>
        lastOutput = 110,
        /// <summary>Annotations were changed.</summary>
        rootUserData = 111,
        /// <summary>The state of a form field changed.</summary>
        urlList = 112,
        /// <summary>Annotations were removed.</summary>
        urlHeader = 113,
        /// <summary>The page size or rotation changed.</summary>
        variableInstance = 114,
        /// <summary>An annotation property changed.</summary>
        rootGenerator = 115,
        /// <summary>An outline item was inserted.</summary>
        namesMap = 200,
        /// <summary>An outline item was removed.</summary>
        userDataHeader = 201,
        /// <summary>An outline item list was cleared.</summary>
        childHandler = 202,
    }
}
