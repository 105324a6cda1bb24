namespace MivaFen.View.Win
{
    // represents the class that handles the PdfFreeTextAnnotation moving with the arrow tool
    class MenuItem : ToolboxTree
    {
        // initialize new instance of MenuItem class
        internal MenuItem(MivaFen.View.Annotations.PdfVisualFreeTextAnnotation annotation, ActivatorStream pageHost)
            : base(annotation, pageHost)
        {
        }

        // returns the opacity, which depends on the lock state
        protected override int DeleteAddin()
        {
            // Unlocked gives 0xFF (opaque); locked gives 0.
            if (childVersion.Annotation.Locked == false)
            {
                return 0xFF;
            }

            return 0;
        }
    }
}
