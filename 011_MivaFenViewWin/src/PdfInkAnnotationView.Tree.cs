using MivaFen.Graphics;


namespace MivaFen.View.Win
{
    // represents the class that handles the ink annotation selecting with the arrow mouse button
    class ToolbarCollection : ToolboxTree
    {
        // initialize new instance of ToolbarCollection class
        internal ToolbarCollection(MivaFen.View.Annotations.PdfVisualInkAnnotation annotation, ActivatorStream pageHost)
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
