namespace MivaFen.View.Win
{
    // represents the class that handles the PdfRubberStampAnnotation moving with the arrow tool
    class AssemblyResolver : ToolboxTree
    {
        // initialize new instance of AssemblyResolver design class
        internal AssemblyResolver(MivaFen.View.Annotations.PdfVisualRubberStampAnnotation annotation, ActivatorStream pageHost)
            : base(annotation, pageHost)
        {
        }

        // returns the opacity, which depends on the lock state
        protected override int DeleteAddin()
        {
            int opacity = 0xFF;

            // When ProcessDockingPane is set, an unlocked stamp gets 170 instead of 0xFF; a locked
            // stamp gets 0 either way.
            if (childVersion.ProcessDockingPane)
            {
                opacity = 170;
            }

            if (childVersion.Annotation.Locked == false)
            {
                return opacity;
            }

            return 0;
        }
    }
}
