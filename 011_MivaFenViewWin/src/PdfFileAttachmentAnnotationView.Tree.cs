namespace MivaFen.View.Win
{
    // represents the class that handles the PdfFileAttachmentAnnotation selecting with the arrow tool
    class SelectionAttribute : ToolboxTree
    {
        // initialize new instance of SelectionAttribute class
        internal SelectionAttribute(MivaFen.View.Annotations.PdfVisualFileAttachmentAnnotation annotation, ActivatorStream pageHost)
            : base(annotation, pageHost)
        {
        }

        // returns the opacity
        protected override int DeleteAddin()
        {
            // Always 0, whatever the lock state.
            return 0;
        }
    }
}
