namespace MivaFen.View.Win
{
    // represents the class that handles the PdfTextAnnotation selecting with the arrow tool
    class ComponentService : ToolboxTree
    {
        // initialize new instance of ComponentService class
        internal ComponentService(MivaFen.View.Annotations.PdfVisualTextAnnotation annotation, ActivatorStream pageHost)
            : base(annotation, pageHost)
        {
        }

        // returns the opacity
        protected override int DeleteAddin()
        {
            // Always 0, with no lock check.
            return 0;
        }
    }
}
